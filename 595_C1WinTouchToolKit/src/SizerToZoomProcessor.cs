/*
 * Couples a top-level, non-MDI form's size to a pinch-zoom processor in both directions. When the
 * user drags the form edges (ResizeBegin, Resize, ResizeEnd) or the client size changes any other
 * way, it opens a bitmap preview of the zoom panel. It rescales the zoom factor by the larger
 * relative change in width or height, centres the preview image, and commits the preview. In the
 * other direction, when the preview panel's image moves, resizes or hides, the form's bounds are
 * set to wrap that image plus the window border, clamped to the form's size limits and the screen
 * working area. The _scaling and _needRerset flags keep the two directions from feeding each
 * other: while either is set, a size change only records the new client size. Attach must run
 * first, because the PreviewPanel setter does nothing until a form is attached.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel.Design;
using GrapeCity.Manipulation.Container;

namespace C1.Win.TouchToolKit
{
    internal class SizerToZoomProcessor
    {
        /// <summary>
        /// Client size at the start of the current sizing session; RefreshBound measures each
        /// resize ratio against it.
        /// </summary>
        Size _formSize = Size.Empty;
        /// <summary>
        /// Last client size acted on; ClientSizeChanged compares against it to skip changes of
        /// three pixels or less.
        /// </summary>
        Size _originalClientSize = Size.Empty;

        Form _form;
        PinchZoomProcessor _processor;
        bool _allowZoomByResize = true;
        /// <summary>
        /// True while a preview session is open, between attachSizerInternal and
        /// detachSizerInternal.
        /// </summary>
        bool _scaling;
        /// <summary>
        /// _sourceFactor is the zoom factor when the session was anchored; _targetFactorByPinch is
        /// the resize ratio last applied, starting at 1, and decides whether a step counts as
        /// growing or shrinking.
        /// </summary>
        float _targetFactorByPinch, _sourceFactor;

        /// <summary>
        /// While set, ClientSizeChanged ignores the change completely, not even recording the size;
        /// FullScreenModeChanged clears it and replays the event once.
        /// </summary>
        bool _fullScreenModeChanging;
        PreviewPanel _previewPanel;
        /// <summary>
        /// Set only while changeFormSizeByZoomInternal runs, so the resize it causes is recorded
        /// rather than turned back into a zoom.
        /// </summary>
        bool _needRerset;
        bool _allowResizeByZoom;

        public SizerToZoomProcessor()
        {
        }

        /// <summary>
        /// Only non-MDI forms are used; any other control leaves _form null, so Detach and
        /// FullScreenModeChanged do nothing and PreviewPanel cannot be set.
        /// </summary>
        public void Attach(Control control, PinchZoomProcessor processor)
        {
            Form form = control as Form;
            if (form != null && !form.IsMdiContainer)
            {
                _form = form;
                _originalClientSize = _form.ClientSize;
                this._processor = processor;
                _form.ClientSizeChanged += new EventHandler(_form_ClientSizeChanged);
                _form.ResizeBegin += new EventHandler(_form_ResizeBegin);
                _form.ResizeEnd += new EventHandler(_form_ResizeEnd);
                _form.Resize += new EventHandler(_form_Resize);
            }
        }

        /// <summary>
        /// Removing a freshly built delegate works because delegates compare equal by target and
        /// method.
        /// </summary>
        public void Detach()
        {
            if (_form != null)
            {
                _form.ClientSizeChanged -= new EventHandler(_form_ClientSizeChanged);
                _form.ResizeBegin -= new EventHandler(_form_ResizeBegin);
                _form.ResizeEnd -= new EventHandler(_form_ResizeEnd);
                _form.Resize -= new EventHandler(_form_Resize);
            }

            if (_previewPanel != null)
            {
                _previewPanel.ImageBoundsLocationChanged -= new EventHandler<ScrollLocationChangedEventArgs>(_previewPanel_ImageBoundsLocationChanged);
                _previewPanel.VisibleChanged -= new EventHandler(_previewPanel_VisibleChanged);
            }
        }

        public bool AllowZoomByResize
        {
            get { return _allowZoomByResize; }
            set { _allowZoomByResize = value; }
        }

        /// <summary>
        /// Handles size changes that arrive without a ResizeBegin, such as maximise or a
        /// programmatic resize, by running a whole preview session in one call with animation.
        /// During a drag, _scaling is already true, so this only records the size.
        /// </summary>
        void _form_ClientSizeChanged(object sender, EventArgs e)
        {
            if (_fullScreenModeChanging)
                return;
            if (!AllowZoomByResize || _scaling || _needRerset)
            {
                _originalClientSize = _form.ClientSize;
                return;
            }

            if (_form.WindowState == FormWindowState.Minimized)
                return;

            // The stored size is not updated on a small change, so several small steps add up
            // until one axis differs from it by more than three pixels.
            if (Math.Abs(_originalClientSize.Width - _form.ClientSize.Width) <= 3&&
                Math.Abs(_originalClientSize.Height - _form.ClientSize.Height) <= 3)
                return;

            // Layout modes other than MiddleCenter only record the new size.
            if (_processor.InnerPanelLayoutMode == InnerPanelLayoutMode.MiddleCenter)
            {
                _scaling = true;
                // Anchors at the size before the change, so RefreshBound sees the full ratio
                // between the old and new client size.
                attachSizerInternal(_originalClientSize);
                RefreshBound(true);                
                RefreshPreviewImageBounds();

                detachSizerInternal();
                _scaling = false;
            }
            _originalClientSize = _form.ClientSize;
        }

        /// <summary>
        /// During a drag, each Resize rescales against the size anchored at ResizeBegin, or at the
        /// last re-anchor made inside RefreshBound.
        /// </summary>
        void _form_Resize(object sender, EventArgs e)
        {
            if (AllowZoomByResize && _scaling)
            {
                RefreshBound(false);
                RefreshPreviewImageBounds();
            }
        }

        /// <summary>
        /// Commits the preview opened at ResizeBegin.
        /// </summary>
        private void _form_ResizeEnd(object sender, EventArgs e)
        {
            if (AllowZoomByResize && _scaling)
            {
                detachSizerInternal();
                _scaling = false;
            }
        }

        /// <summary>
        /// Starts a drag session anchored at the current client size, unless one is open or a
        /// zoom-driven resize is running.
        /// </summary>
        void _form_ResizeBegin(object sender, EventArgs e)
        {
            if (!AllowZoomByResize || _scaling || _needRerset)
                return;
            if (_processor.InnerPanelLayoutMode == InnerPanelLayoutMode.MiddleCenter)
            {
                _scaling = true;
                attachSizerInternal(_form.ClientSize);
            }
        }

        /// <summary>
        /// Opens a preview of the zoom panel and resets the anchors. RefreshBound also calls it
        /// mid-session to re-anchor at the current size, which calls StartPreview again.
        /// </summary>
        private void attachSizerInternal(Size startSize)
        {
            _processor.StartPreview(_processor.ZoomPanel, Point.Empty, true);
            _formSize = startSize;
            if (this.PreviewPanel != null)
            {
                // The preview's own factor is used when present, since it can differ from the
                // processor's committed factor while a preview is open.
                _sourceFactor = this.PreviewPanel.CurrentFactor;
            }
            else
            {
                _sourceFactor = _processor.ZoomFactor;
            }
            _targetFactorByPinch = 1f;
        }

        /// <summary>
        /// Zooms by whichever axis changed more in relative terms; a ratio below 1 is inverted only
        /// for the comparison. Example: anchor 1000x600, client 800x600 gives widthRatio 0.8 and
        /// heightRatio 1, widthChange 1.25 beats 1, so resizeFactor is 0.8, and with _sourceFactor
        /// 2 the wanted factor is 1.6.
        /// </summary>
        void RefreshBound(bool animate = false)
        {
            Size clientSize = this._form.ClientSize;
            float widthRatio = ((float)clientSize.Width) / ((float)this._formSize.Width);
            float heightRatio = ((float)clientSize.Height) / ((float)this._formSize.Height);
            float widthChange = (widthRatio < 1f) ? (1f / widthRatio) : widthRatio;
            float heightChange = (heightRatio < 1f) ? (1f / heightRatio) : heightRatio;
            float resizeFactor = (widthChange > heightChange) ? widthRatio : heightRatio;
            float needZoomFactor = resizeFactor * _sourceFactor;

            float factor = _processor.ZoomFactor;
            float currentFactor = factor;
            if (this.PreviewPanel != null)
            {
                currentFactor = this.PreviewPanel.CurrentFactor;
            }

            Size zoomSize = ZoomSizeHelper.Zoom(
                _processor.ZoomPanel.Size,
                factor, 1f);

            // The smaller of the two client-to-zoomSize ratios, i.e. the factor at which zoomSize
            // would just fit the tighter client dimension.
            float maxZoom = Math.Min(clientSize.Width / (float)zoomSize.Width,
                clientSize.Height / (float)zoomSize.Height);

            // When growing past the last applied ratio, a factor already at or beyond the fit
            // point re-anchors at the current size without zooming; otherwise the wanted factor is
            // capped at the fit point. Shrinking mirrors this, with maxZoom as a floor instead.
            if (resizeFactor > _targetFactorByPinch)
            {
                if (currentFactor >= maxZoom)
                {
                    attachSizerInternal(_form.ClientSize);
                    return;
                }
                else if (needZoomFactor > maxZoom)
                    needZoomFactor = maxZoom;
            }
            else
            {
                if (currentFactor <= maxZoom)
                {
                    attachSizerInternal(_form.ClientSize);
                    return;
                }
                else if (needZoomFactor < maxZoom)
                    needZoomFactor = maxZoom;
            }

            // Clamped to the range 1 to MaxZoomFactor; a null snap list means no snapping.
            needZoomFactor = VisualFeedBackAlgorithm.GetAdjustedFactor(needZoomFactor, _processor.MaxZoomFactor, null, 0);
            if (this.PreviewPanel != null)
                this.PreviewPanel.Zoom(needZoomFactor, this.queryZoomCenter(needZoomFactor, animate),
                Point.Empty, _processor.MaxZoomFactor, false);
            else
                _processor.ZoomFactor = needZoomFactor;
            _targetFactorByPinch = resizeFactor;
        }
        /// <summary>
        /// Returns Point.Empty when not animating. Otherwise, each axis where the client is wider
        /// or taller than the image, now or after the zoom, gets the client midpoint as its centre,
        /// and the other axis stays 0. It reads _previewPanel, which RefreshBound only passes
        /// through when one is set.
        /// </summary>
        private Point queryZoomCenter(float needZoomFactor, bool animate)
        {
            Point newCenter = Point.Empty;
            if (animate)
            {
                if ((_form.ClientSize.Width > this._previewPanel.ImageBounds.Width) || (_form.ClientSize.Width > ZoomSizeHelper.Zoom(_previewPanel.ImageBounds.Width, _previewPanel.CurrentFactor, needZoomFactor)))
                    newCenter.X = _form.ClientSize.Width / 2;
                if ((_form.ClientSize.Height > this._previewPanel.ImageBounds.Height) || (_form.ClientSize.Height > ZoomSizeHelper.Zoom(_previewPanel.ImageBounds.Height, _previewPanel.CurrentFactor, needZoomFactor)))
                    newCenter.Y = _form.ClientSize.Height / 2;
            }
            return newCenter;
        }
        /// <summary>
        /// Without a preview panel there is nothing to commit, because RefreshBound then wrote the
        /// factor straight to the processor.
        /// </summary>
        private void detachSizerInternal()
        {
            if (_previewPanel != null)
            {
                _processor.EndBitmapPreview(
                    this.PreviewPanel.CurrentFactor, this.PreviewPanel.ImageBounds, true, false);
            }
        }

        /// <summary>
        /// Re-centres the image in the new client area, keeping its size.
        /// </summary>
        private void RefreshPreviewImageBounds()
        {
            if (this.PreviewPanel != null && this.PreviewPanel.Visible)
            {
                this.PreviewPanel.ImageBounds = new Rectangle(
                    VisualFeedBackAlgorithm.GetAdjustedLocation(this.PreviewPanel.ImageBounds, _form.ClientSize,
                        InnerPanelLayoutMode.MiddleCenter),
                        this.PreviewPanel.ImageBounds.Size);
            }
        }

        internal void FullScreenModeChanging()
        {
            _fullScreenModeChanging = true;
        }

        /// <summary>
        /// Replays the client size change that was suppressed during the switch, so it is handled
        /// once at the final size.
        /// </summary>
        internal void FullScreenModeChanged()
        {
            _fullScreenModeChanging = false;
            if (_form != null)
            {
                _form_ClientSizeChanged(_form, EventArgs.Empty);
            }
        }
        public bool AllowResizeByZoom
        {
            get
            {
                return _allowResizeByZoom;
            }
            set
            {
                _allowResizeByZoom = value;
            }
        }
        /// <summary>
        /// Changes take effect only while a form is attached and the value differs; event
        /// subscriptions move from the old panel to the new one.
        /// </summary>
        public PreviewPanel PreviewPanel
        {
            get
            {
                return _previewPanel;
            }
            set
            {
                if (_form != null && _previewPanel != value)
                {
                    if (_previewPanel != null)
                    {
                        _previewPanel.ImageBoundsLocationChanged -= new EventHandler<ScrollLocationChangedEventArgs>(_previewPanel_ImageBoundsLocationChanged);
                        _previewPanel.VisibleChanged -= new EventHandler(_previewPanel_VisibleChanged);
                    }
                    _previewPanel = value;
                    if (_previewPanel != null)
                    {
                        _previewPanel.ImageBoundsLocationChanged += new EventHandler<ScrollLocationChangedEventArgs>(_previewPanel_ImageBoundsLocationChanged);
                        _previewPanel.VisibleChanged += new EventHandler(_previewPanel_VisibleChanged);
                    }
                }
            }
        }

        /// <summary>
        /// When the preview hides and is not showing alternative content, the form is fitted to the
        /// zoom panel's size at the client origin.
        /// </summary>
        void _previewPanel_VisibleChanged(object sender, EventArgs e)
        {
            if (!_previewPanel.Visible && !_previewPanel.UseAlternativeContent)
            {
                Rectangle zoomPanelSize = new Rectangle(
                    _form.PointToScreen(Point.Empty), _processor.ZoomPanel.Size);
                changeFormSizeByZoomInternal(zoomPanelSize);
            }
        }

        void _previewPanel_ImageBoundsLocationChanged(object sender, ScrollLocationChangedEventArgs e)
        {
            // e.NewLocation is in client coordinates; it is converted to screen coordinates to
            // match the form's Bounds.
            Rectangle screenBounds = new Rectangle(
                    _form.PointToScreen(e.NewLocation), e.NewSize);
            changeFormSizeByZoomInternal(screenBounds);
        }

        private void changeFormSizeByZoomInternal(Rectangle targetBounds)
        {
            // Skipped while a form-driven zoom is running, in full screen, or when the form is
            // maximised.
            if (!AllowResizeByZoom || _scaling
                || _processor.FullScreenMode != FullScreenMode.None
                || _form.WindowState == FormWindowState.Maximized)
                return;

            // The flag is reset in finally, so an exception cannot leave later resizes stuck in
            // record-only mode.
            _needRerset = true;
            try
            {
                if (_processor.InnerPanelLayoutMode == InnerPanelLayoutMode.MiddleCenter)
                    ChangeFormSizeByZoom(targetBounds);
            }
            finally
            {
                _needRerset = false;
            }
        }

        /// <summary>
        /// targetBounds is the screen rectangle the client area should occupy. It is widened by the
        /// border so it becomes window bounds, then clamped, then applied; the preview image is
        /// shifted so it stays put on screen.
        /// </summary>
        internal void ChangeFormSizeByZoom(Rectangle targetBounds)
        {
            Padding border = this.getFormBorderSize();
            targetBounds = new Rectangle(
                targetBounds.X - border.Left, targetBounds.Y - border.Top,
                targetBounds.Width + border.Horizontal, targetBounds.Height + border.Vertical);
            bool widthAdjusted = false;
            bool heightAdjusted = false;

            // An empty MinimumSize means no lower limit.
            if ((_form.MinimumSize != Size.Empty))
            {
                if (targetBounds.Width < _form.MinimumSize.Width)
                {
                    targetBounds.Width = _form.MinimumSize.Width;
                    widthAdjusted = true;
                }
                if (targetBounds.Height < _form.MinimumSize.Height)
                {
                    targetBounds.Height = _form.MinimumSize.Height;
                    heightAdjusted = true;
                }
            }
            if ((_form.MaximumSize != Size.Empty))
            {
                // A zero component of MaximumSize leaves that axis unbounded.
                if (_form.MaximumSize.Width > 0 && targetBounds.Width > _form.MaximumSize.Width)
                {
                    targetBounds.Width = _form.MaximumSize.Width;
                    widthAdjusted = true;
                }
                if (_form.MaximumSize.Height > 0 && targetBounds.Height > _form.MaximumSize.Height)
                {
                    targetBounds.Height = _form.MaximumSize.Height;
                    heightAdjusted = true;
                }
            }

            // When a limit changed the size, the window is placed so the zoom centre keeps its
            // relative position. Example: form X 100, centre X 200, client 400 clamped to 300
            // gives 100 + 200 - 150 = 150.
            if (this._previewPanel != null)
            {
                if (_previewPanel.ZoomCenter != null)
                {
                    Point center = _previewPanel.ZoomCenter.Value;
                    if (widthAdjusted)
                    {
                        targetBounds.X = _form.Location.X + center.X - (int)Math.Round(
                            center.X * (targetBounds.Width - border.Horizontal) / ((float)_form.ClientSize.Width)
                            , MidpointRounding.AwayFromZero);
                    }
                    if (heightAdjusted)
                    {
                        targetBounds.Y = _form.Location.Y + center.Y - (int)Math.Round(
                            center.Y * (targetBounds.Height - border.Vertical) / ((float)_form.ClientSize.Height)
                            , MidpointRounding.AwayFromZero);
                    }
                }
            }

            // Fits the window into the working area of its screen: the origin is clamped first,
            // then the size, then the window is shifted back if its right or bottom edge still
            // overhangs.
            var size = Screen.GetWorkingArea(_form);
            if (targetBounds.X < size.X)
            {
                targetBounds.X = size.X;
            }
            if (targetBounds.Y < size.Y)
            {
                targetBounds.Y = size.Y;
            }
            if (targetBounds.Width > size.Width)
            {
                targetBounds.Width = size.Width;
            }
            if (targetBounds.Height > size.Height)
            {
                targetBounds.Height = size.Height;
            }
            if (targetBounds.Right > size.Right)
            {
                targetBounds.X -= targetBounds.Right - size.Right;
            }
            if (targetBounds.Bottom > size.Bottom)
            {
                targetBounds.Y -= targetBounds.Bottom - (size.Bottom);
            }            

            // delta is old minus new position, so adding it to the image's client coordinates
            // keeps the image fixed on screen. Example: the form moves right by 10, deltaX is -10,
            // and the image moves 10 left in client space.
            int deltaX = _form.Location.X - targetBounds.X;
            int deltaY = _form.Location.Y - targetBounds.Y;
            Rectangle oldBounds = _form.Bounds;

            _form.Bounds = targetBounds;

            if (_previewPanel != null && _previewPanel.Visible)
            {
                Rectangle newBounds = new Rectangle(
                    this.PreviewPanel.ImageBounds.X + deltaX, this.PreviewPanel.ImageBounds.Y + deltaY,
                    this.PreviewPanel.ImageBounds.Width, this.PreviewPanel.ImageBounds.Height);

                Point adjustedLocation = VisualFeedBackAlgorithm.GetAdjustedLocation(
                    newBounds, _form.ClientSize, InnerPanelLayoutMode.MiddleCenter);
                // Only axes whose position or size changed are re-centred; the others keep the
                // shifted position.
                if (deltaX != 0 || targetBounds.Width != oldBounds.Width)
                    newBounds.X = adjustedLocation.X;
                if (deltaY != 0 || targetBounds.Height != oldBounds.Height)
                    newBounds.Y = adjustedLocation.Y;

                _previewPanel.ImageBounds = newBounds;
            }
        }

        /// <summary>
        /// Measures the non-client thickness on each side, including the title bar on top, as the
        /// difference between the client area on screen and the window bounds.
        /// </summary>
        private Padding getFormBorderSize()
        {
            Rectangle clientScreen = _form.RectangleToScreen(_form.ClientRectangle);
            Rectangle window = _form.Bounds;
            return new Padding(
                clientScreen.X - window.X, clientScreen.Y - window.Y,
                window.Right - clientScreen.Right, window.Bottom - clientScreen.Bottom);
        }
    }
}
