// Written from their callers (PageGridPanel, PressedPointInfo, C1PageHolder, the pane's halves; no Windows Forms part
// holds them), with s422b's UWP PageElements.cs as the spec for the page's frame and element (plan268 P4):
// - PageFrameElement: a cell of the page grid, a content element whose content is the page's PageElement;
// - PageElement: a page holder's element, sized as its (rotated) page at zoom 1 and drawn by the holder through the
//   host's device context, scaled by the zoom and turned by the view's rotation;
// - TouchGripElement: one of the two handles of a text selection, drawn over the pages by PageGridPanel's top layer and
//   dragged to move its end of the selection;
// - ThumbFlowPanel and ThumbElement: the thumbnails view, a flow panel of one element per page (its number beside its
//   preview) with a selected, a hot and a pressed thumbnail, the keyboard and the mouse moving the selection and
//   showing the page; the preview draws the image the pane's worker thread renders (ThumbPagePreview.UpdateThumbImage).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Win.DxToolkit;

namespace C1.Win.FlexViewer
{
    /// <summary>A cell of the page grid: holds the page's element.</summary>
    internal class PageFrameElement : DxContentElement
    {
        internal PageFrameElement(C1PageHolder pageHolder)
        {
            Content = new PageElement(pageHolder);
        }

        internal PageElement PageElement
        {
            get { return Content as PageElement; }
        }
    }

    /// <summary>A page on the screen: the element of a page holder, drawn by it.</summary>
    internal class PageElement : DxElement
    {
        private readonly C1PageHolder _pageHolder;

        /// <summary>Links the holder to its element (the holder sizes it and the pane finds the page's bounds by it).
        /// </summary>
        internal PageElement(C1PageHolder pageHolder)
        {
            _pageHolder = pageHolder;
            pageHolder.PageElement = this;
        }

        internal C1PageHolder PageHolder
        {
            get { return _pageHolder; }
        }

        internal override bool HitTestable
        {
            get { return true; }
        }

        /// <summary>The transformation from the page (zoom 1, unrotated, origin at its top left) to the element's
        /// pixels at its place: the view's rotation, then the zoom, then the move.</summary>
        internal static Matrix3x2 PageTransform(FlexViewerRotateView rotation, float pageWidth, float pageHeight, float zoom, float x, float y)
        {
            Matrix3x2 r;
            switch (rotation)
            {
                case FlexViewerRotateView.Rotation90Clockwise:
                    // the page's left edge comes to the top: (px, py) -> (H - py, px)
                    r = new Matrix3x2(0, 1, -1, 0, pageHeight, 0);
                    break;
                case FlexViewerRotateView.Rotation90CounterClockwise:
                    // (px, py) -> (py, W - px)
                    r = new Matrix3x2(0, -1, 1, 0, 0, pageWidth);
                    break;
                case FlexViewerRotateView.Rotation180:
                    r = new Matrix3x2(-1, 0, 0, -1, pageWidth, pageHeight);
                    break;
                default:
                    r = Matrix3x2.Identity;
                    break;
            }
            return r * Matrix3x2.Scaling(zoom, zoom) * Matrix3x2.Translation(x, y);
        }

        /// <summary>A rectangle of the element (its pixels at zoom 1, from its top left) in the page's coordinates.
        /// </summary>
        internal static RectF ViewToPage(FlexViewerRotateView rotation, float pageWidth, float pageHeight, RectF r)
        {
            float l, t, rr, b;
            switch (rotation)
            {
                case FlexViewerRotateView.Rotation90Clockwise:
                    // page x = view y, page y = H - view x
                    l = r.Top; rr = r.Bottom; t = pageHeight - r.Right; b = pageHeight - r.Left;
                    break;
                case FlexViewerRotateView.Rotation90CounterClockwise:
                    // page x = W - view y, page y = view x
                    l = pageWidth - r.Bottom; rr = pageWidth - r.Top; t = r.Left; b = r.Right;
                    break;
                case FlexViewerRotateView.Rotation180:
                    l = pageWidth - r.Right; rr = pageWidth - r.Left; t = pageHeight - r.Bottom; b = pageHeight - r.Top;
                    break;
                default:
                    return r;
            }
            return RectF.FromLTRB(l, t, rr, b);
        }

        /// <summary>Draws the visible part of the page: the page's fill (paginated), then the holder draws the page
        /// (or its loading text) through the device context, turned, scaled by the zoom and moved to the page's place.
        /// </summary>
        internal override void Render(float offsetX, float offsetY, RectF clipRect)
        {
            IDxHostControl hc = HostControl;
            C1FlexViewerPane fvp = _pageHolder.Pane;
            DeviceContext rt = hc == null ? null : hc.DeviceContext;
            if (rt == null || EmptyBounds)
                return;
            RectF b = Bounds;
            b.Offset(offsetX, offsetY);
            clipRect.IntersectFast(ref b);
            if (!clipRect.HasSpace)
                return;
            float k = ActualZoom;
            FlexViewerRotateView rotation = fvp.Paginated ? fvp.EffectiveRotateView : FlexViewerRotateView.NoRotation;
            if (fvp.Paginated)
            {
                SolidColorBrush brush = hc.SolidBrush;
                brush.SetColor(new ColorF(fvp.PageFillColor));
                rt.FillRectangle(clipRect, brush);
            }
            var view = new RectF((clipRect.Left - b.Left) / k, (clipRect.Top - b.Top) / k, clipRect.Width / k, clipRect.Height / k);
            RectF pageClip = ViewToPage(rotation, _pageHolder.PageWidth, _pageHolder.PageHeight, view);
            Matrix3x2 old = rt.Transform;
            rt.Transform = PageTransform(rotation, _pageHolder.PageWidth, _pageHolder.PageHeight, k, b.Left, b.Top) * old;
            try
            {
                _pageHolder.DrawPage(false, rt, hc, ref pageClip, 0f, 0f);
            }
            finally
            {
                rt.Transform = old;
            }
        }

        public override void Dispose()
        {
            if (_pageHolder.PageElement == this)
                _pageHolder.PageElement = null;
            base.Dispose();
        }
    }

    /// <summary>A handle of a touch text selection: a stem from the selection's end down to a round grip. Its bounds
    /// are in the page grid's parent's pixels (PageGridPanel places and draws it over its pages); dragging it moves its
    /// end of the selection.</summary>
    internal class TouchGripElement : DxElement
    {
        private bool _isGrip2;
        private PointF _grab;
        private bool _dragging;

        /// <summary>isGrip2: the handle of the selection's end (else of its start).</summary>
        internal TouchGripElement(bool isGrip2)
        {
            _isGrip2 = isGrip2;
        }

        internal bool IsGrip2
        {
            get { return _isGrip2; }
            set { _isGrip2 = value; }
        }

        internal override bool HitTestable
        {
            get { return true; }
        }

        internal override bool CanCapture
        {
            get { return true; }
        }

        // the pointer in the page grid's parent's pixels (where the grip's bounds are)
        private bool GetContainerPoint(DxPointerEventArgs e, out PointF pt)
        {
            pt = PointF.Empty;
            var panel = Parent as PageGridPanel;
            DxControl host = Host;
            RectF pb;
            if (panel == null || host == null || !host.GetClientBounds(panel, out pb))
                return false;
            pt = new PointF(e.ClientX - (pb.Left - panel.PixelLeft), e.ClientY - (pb.Top - panel.PixelTop));
            return true;
        }

        internal override void OnPointerEvent(DxPointerEventArgs e)
        {
            var panel = Parent as PageGridPanel;
            PointF pt;
            if (panel == null || !e.LeftButton || !GetContainerPoint(e, out pt))
            {
                base.OnPointerEvent(e);
                return;
            }
            RectF b = Bounds;
            switch (e.EventType)
            {
                case DxPointerEventType.Pressed:
                    // where the grip was taken, from the selection's end (the stem's top)
                    _grab = new PointF(pt.X - (b.Left + b.Right) / 2f, pt.Y - b.Top);
                    _dragging = true;
                    SetMoving(panel, true);
                    e.Handled = true;
                    break;
                case DxPointerEventType.Moved:
                    if (_dragging)
                    {
                        // the grip follows the pointer; its tip picks the new end of the selection
                        float tipX = pt.X - _grab.X, tipY = pt.Y - _grab.Y;
                        float half = b.Width / 2f;
                        Bounds = RectF.FromLTRB(tipX - half, tipY, tipX + half, tipY + b.Height);
                        panel.OnGripMoved(_isGrip2, tipX, tipY);
                        DxControl host = Host;
                        if (host != null)
                            host.Invalidate();
                        e.Handled = true;
                    }
                    break;
                case DxPointerEventType.Released:
                case DxPointerEventType.Clicked:
                    if (_dragging)
                    {
                        _dragging = false;
                        SetMoving(panel, false);
                        DxControl host = Host;
                        if (host != null)
                            host.Invalidate();
                    }
                    e.Handled = true;
                    break;
            }
            if (!e.Handled)
                base.OnPointerEvent(e);
        }

        private void SetMoving(PageGridPanel panel, bool value)
        {
            if (_isGrip2)
                panel.MovingGrip2 = value;
            else
                panel.MovingGrip1 = value;
        }

        /// <summary>Draws the stem and the round grip in the pane's touch grip colours.</summary>
        internal override void Render(float offsetX, float offsetY, RectF clipRect)
        {
            IDxHostControl hc = HostControl;
            var fvp = hc as C1FlexViewerPane;
            DeviceContext rt = hc == null ? null : hc.DeviceContext;
            if (rt == null || fvp == null || EmptyBounds)
                return;
            RectF b = Bounds;
            b.Offset(offsetX, offsetY);
            RectF test = b;
            test.IntersectFast(ref clipRect);
            if (!test.HasSpace)
                return;
            float r = b.Width / 2f;
            float cx = b.Left + r;
            var center = new Point2F(cx, b.Bottom - r);
            float radius = r * 0.8f;
            SolidColorBrush brush = hc.SolidBrush;
            brush.SetColor(new ColorF(fvp.TouchGripBorderColor));
            rt.DrawLine(new Point2F(cx, b.Top), new Point2F(cx, center.Y - radius), brush);
            brush.SetColor(new ColorF(fvp.TouchGripBackColor));
            rt.FillEllipse(new Ellipse(center, radius, radius), brush);
            brush.SetColor(new ColorF(fvp.TouchGripBorderColor));
            rt.DrawEllipse(new Ellipse(center, radius, radius), brush, 1.5f);
        }
    }

    /// <summary>The thumbnails: one ThumbElement per page, flowing in rows or columns; one is selected (the page the
    /// view shows), the one under the mouse is hot and the pressed one is drawn pressed. A click selects a thumbnail and
    /// goes to its page; a double click, Enter or Space also goes back to the pages; the arrows, Home, End, Page Up and
    /// Page Down move the selection.</summary>
    internal class ThumbFlowPanel : DxFlowPanel
    {
        private readonly C1FlexViewerPane _pane;
        private int _selectedIndex = -1;
        private ThumbElement _hot, _pressed;

        internal ThumbFlowPanel(C1FlexViewerPane pane)
        {
            _pane = pane;
        }

        internal C1FlexViewerPane Pane
        {
            get { return _pane; }
        }

        /// <summary>The selected thumbnail's index among the elements (-1: none); kept within the elements.</summary>
        internal int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (value < -1 || value >= Elements.Count)
                    value = Elements.Count == 0 ? -1 : Math.Max(-1, Math.Min(value, Elements.Count - 1));
                if (_selectedIndex == value)
                    return;
                ThumbElement old = Thumb(_selectedIndex);
                _selectedIndex = value;
                if (old != null)
                    old.Invalidate();
                ThumbElement now = Thumb(value);
                if (now != null)
                    now.Invalidate();
            }
        }

        internal ThumbElement SelectedThumb
        {
            get { return Thumb(_selectedIndex); }
        }

        internal bool IsHot(ThumbElement te)
        {
            return te != null && te == _hot;
        }

        internal bool IsPressed(ThumbElement te)
        {
            return te != null && te == _pressed;
        }

        private ThumbElement Thumb(int index)
        {
            return index >= 0 && index < Elements.Count ? Elements[index] as ThumbElement : null;
        }

        internal override bool Focusable
        {
            get { return true; }
        }

        internal override bool HitTestable
        {
            get { return true; }
        }

        // the thumbnail under a point of the panel's own pixels
        private ThumbElement ThumbAt(float x, float y)
        {
            var list = Elements.InnerList;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                DxElement e = list[i];
                if (e.IsVisible && !e.EmptyBounds && e.Bounds.Contains(x, y))
                    return e as ThumbElement;
            }
            return null;
        }

        internal override void OnPointerEvent(DxPointerEventArgs e)
        {
            ThumbElement te = ThumbAt(e.X, e.Y);
            switch (e.EventType)
            {
                case DxPointerEventType.Moved:
                    if (te != _hot)
                    {
                        ThumbElement old = _hot;
                        _hot = te;
                        if (old != null)
                            old.Invalidate();
                        if (te != null)
                            te.Invalidate();
                    }
                    break;
                case DxPointerEventType.Pressed:
                    Focus();
                    if (e.LeftButton && te != null)
                    {
                        _pressed = te;
                        te.Invalidate();
                        e.Handled = true;
                    }
                    break;
                case DxPointerEventType.Released:
                    if (_pressed != null)
                    {
                        _pressed.Invalidate();
                        _pressed = null;
                    }
                    break;
                case DxPointerEventType.Clicked:
                    if (e.LeftButton && te != null)
                    {
                        Select(Elements.IndexOf(te), e.Clicks >= 2);
                        e.Handled = true;
                    }
                    break;
            }
            base.OnPointerEvent(e);
        }

        internal override void OnIsInputKey(DxKeyEventArgs e)
        {
            switch (e.CombinedKey & ~(DxKeys.Shift | DxKeys.Control | DxKeys.Alt))
            {
                case (DxKeys)Keys.Left:
                case (DxKeys)Keys.Right:
                case (DxKeys)Keys.Up:
                case (DxKeys)Keys.Down:
                case (DxKeys)Keys.Home:
                case (DxKeys)Keys.End:
                case (DxKeys)Keys.PageUp:
                case (DxKeys)Keys.PageDown:
                case (DxKeys)Keys.Enter:
                case DxKeys.Space:
                case DxKeys.Escape:
                    if ((e.CombinedKey & DxKeys.Alt) == 0)
                        e.Handled = true;
                    break;
            }
            base.OnIsInputKey(e);
        }

        internal override void OnKeyDown(DxKeyEventArgs e)
        {
            int n = Elements.Count;
            if (n > 0 && (e.CombinedKey & (DxKeys.Alt | DxKeys.Control)) == 0)
            {
                int i = _selectedIndex < 0 ? 0 : _selectedIndex;
                int next = NextIndex((Keys)(e.CombinedKey & ~DxKeys.Shift), i, n);
                if (next >= 0)
                {
                    Select(next, false);
                    e.Handled = true;
                }
                else if (e.CombinedKey == (DxKeys)Keys.Enter || e.CombinedKey == DxKeys.Space)
                {
                    Select(i, true);
                    e.Handled = true;
                }
                else if (e.CombinedKey == DxKeys.Escape)
                {
                    _pane.ThumbViewActive = false;
                    e.Handled = true;
                }
            }
            base.OnKeyDown(e);
        }

        /// <summary>The index a navigation key moves the selection to (-1: the key moves nothing). Across the flow
        /// (Up and Down in rows, Left and Right in columns) it moves by the thumbnails in a row (column).</summary>
        internal int NextIndex(Keys key, int index, int count)
        {
            bool rows = FlowDirection == DxFlowDirection.LeftToRight;
            int line = Math.Max(1, PerLine());
            bool rtl = RightToLeft;
            int step;
            switch (key)
            {
                case Keys.Left:
                    step = rows ? (rtl ? 1 : -1) : (rtl ? line : -line);
                    break;
                case Keys.Right:
                    step = rows ? (rtl ? -1 : 1) : (rtl ? -line : line);
                    break;
                case Keys.Up:
                    step = rows ? -line : -1;
                    break;
                case Keys.Down:
                    step = rows ? line : 1;
                    break;
                case Keys.PageUp:
                    step = -line * Math.Max(1, LinesPerView());
                    break;
                case Keys.PageDown:
                    step = line * Math.Max(1, LinesPerView());
                    break;
                case Keys.Home:
                    return 0;
                case Keys.End:
                    return count - 1;
                default:
                    return -1;
            }
            return Math.Max(0, Math.Min(count - 1, index + step));
        }

        // the thumbnails in the first row (column): those that share the first one's top (left)
        private int PerLine()
        {
            var list = Elements.InnerList;
            if (list.Count == 0 || list[0].EmptyBounds)
                return 1;
            bool rows = FlowDirection == DxFlowDirection.LeftToRight;
            float first = rows ? list[0].PixelTop : list[0].PixelLeft;
            int n = 0;
            foreach (DxElement e in list)
            {
                if (e.EmptyBounds || (rows ? e.PixelTop : e.PixelLeft) != first)
                    break;
                n++;
            }
            return n;
        }

        // the rows (columns) the viewer shows at once
        private int LinesPerView()
        {
            var viewer = Parent as DxScrollViewer;
            var list = Elements.InnerList;
            if (viewer == null || list.Count == 0 || list[0].EmptyBounds)
                return 1;
            bool rows = FlowDirection == DxFlowDirection.LeftToRight;
            float thick = rows ? list[0].PixelHeight + VerticalSpacing * ActualZoom : list[0].PixelWidth + HorizontalSpacing * ActualZoom;
            float view = rows ? viewer.ViewportHeight : viewer.ViewportWidth;
            return thick > 0 ? (int)(view / thick) : 1;
        }

        /// <summary>Selects a thumbnail, scrolls it into view and shows its page; show also leaves the thumbnails for
        /// the pages.</summary>
        internal void Select(int index, bool show)
        {
            SelectedIndex = index;
            ThumbElement te = SelectedThumb;
            if (te == null)
                return;
            var viewer = Parent as DxScrollViewer;
            if (viewer != null)
                viewer.ScrollIntoView(te, 0f, 0f, -1f, -1f);
            _pane.PageIndex = te.PageHolder.PageIndex;
            if (show)
                _pane.ThumbViewActive = false;
        }

        public override void Dispose()
        {
            _hot = _pressed = null;
            base.Dispose();
        }
    }

    /// <summary>A page's thumbnail: its number beside its preview, within the pane's thumbnail padding; its background
    /// shows whether it is selected, pressed or hot.</summary>
    internal class ThumbElement : DxStackPanel
    {
        private readonly C1FlexViewerPane _pane;
        private readonly C1PageHolder _pageHolder;
        private readonly ThumbPageNumElement _pageNum;
        private readonly ThumbPagePreview _preview;

        internal ThumbElement(C1FlexViewerPane pane, C1PageHolder pageHolder)
        {
            _pane = pane;
            _pageHolder = pageHolder;
            Orientation = DxOrientation.Horizontal;
            VerticalAlignment = DxAlignment.Center;
            _pageNum = new ThumbPageNumElement(this);
            _preview = new ThumbPagePreview(this);
            Elements.Add(_pageNum);
            Elements.Add(_preview);
            Padding p = pane.ThumbPadding;
            Padding.Update(p.Left, p.Top, p.Right, p.Bottom);
            HorizontalSpacing = pane.ThumbPageNumSpacing;
            UpdatePageNumSize(pane.ThumbPageNumSize.Width, pane.ThumbPageNumSize.Height);
            UpdatePagePreviewSize(pane.ThumbPagePreviewSize.Width, pane.ThumbPagePreviewSize.Height);
        }

        internal C1FlexViewerPane Pane
        {
            get { return _pane; }
        }

        internal C1PageHolder PageHolder
        {
            get { return _pageHolder; }
        }

        internal ThumbPagePreview PagePreview
        {
            get { return _preview; }
        }

        internal ThumbPageNumElement PageNum
        {
            get { return _pageNum; }
        }

        internal override bool HitTestable
        {
            get { return true; }
        }

        /// <summary>The room for the page's preview (device-independent units): the image fits in it.</summary>
        internal void UpdatePagePreviewSize(int width, int height)
        {
            _preview.TargetWidth = Math.Max(1, width);
            _preview.TargetHeight = Math.Max(1, height);
            Invalidate();
        }

        internal void UpdatePageNumSize(int width, int height)
        {
            _pageNum.TargetWidth = Math.Max(1, width);
            _pageNum.TargetHeight = Math.Max(1, height);
            Invalidate();
        }

        /// <summary>The pane's page number font changed: the number is drawn again with it.</summary>
        internal void ResetPageNumFont()
        {
            _pageNum.Invalidate();
        }

        private ThumbFlowPanel Panel
        {
            get { return Parent as ThumbFlowPanel; }
        }

        /// <summary>The background for the thumbnail's state: selected, pressed, hot (else none).</summary>
        internal Color StateBackColor
        {
            get
            {
                ThumbFlowPanel panel = Panel;
                if (panel == null)
                    return Color.Empty;
                if (panel.IsPressed(this))
                    return _pane.ThumbBackColorPressed;
                if (panel.SelectedThumb == this)
                    return _pane.ThumbBackColorSelected;
                if (panel.IsHot(this))
                    return _pane.ThumbBackColorHot;
                return Color.Empty;
            }
        }

        internal override void Render(float offsetX, float offsetY, RectF clipRect)
        {
            Color back = StateBackColor;
            IDxHostControl hc = HostControl;
            if (back.A != 0 && hc != null && hc.DeviceContext != null)
            {
                RectF b = Bounds;
                b.Offset(offsetX, offsetY);
                b.IntersectFast(ref clipRect);
                if (b.HasSpace)
                {
                    SolidColorBrush brush = hc.SolidBrush;
                    brush.SetColor(new ColorF(back));
                    hc.DeviceContext.FillRectangle(b, brush);
                }
            }
            base.Render(offsetX, offsetY, clipRect);
        }
    }

    /// <summary>A thumbnail's page number, in the pane's page number font and colours, centred.</summary>
    internal class ThumbPageNumElement : DxElement
    {
        private readonly ThumbElement _thumb;

        internal ThumbPageNumElement(ThumbElement thumb)
        {
            _thumb = thumb;
        }

        internal string Text
        {
            get { return (_thumb.PageHolder.PageIndex + 1).ToString(System.Globalization.CultureInfo.CurrentCulture); }
        }

        internal override void Render(Graphics g, float offsetX, float offsetY)
        {
            C1FlexViewerPane pane = _thumb.Pane;
            RectF b = Bounds;
            b.Offset(offsetX, offsetY);
            RectangleF r = b.ToRectangleF();
            Color back = pane.ThumbPageNumBackColor;
            if (back.A != 0)
                using (var brush = new SolidBrush(back))
                    g.FillRectangle(brush, r);
            using (var brush = new SolidBrush(pane.ThumbPageNumForeColor))
            using (var sf = new StringFormat())
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                if (RightToLeft)
                    sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                g.DrawString(Text, pane.GetThumbPageNumFont(), brush, r, sf);
            }
        }
    }

    /// <summary>A thumbnail's page preview: the page's image, fitted in the element and centred, which the pane's
    /// worker thread renders (UpdateThumbImage) after the element asks for it; the pane's page area colour until then.
    /// </summary>
    internal class ThumbPagePreview : DxElement
    {
        private readonly ThumbElement _thumb;

        internal ThumbPagePreview(ThumbElement thumb)
        {
            _thumb = thumb;
        }

        /// <summary>The image's size in pixels for the page in the preview's room (the page's proportions kept).
        /// </summary>
        internal static Size FitSize(float pageWidth, float pageHeight, float roomWidth, float roomHeight)
        {
            if (pageWidth <= 0 || pageHeight <= 0 || roomWidth <= 0 || roomHeight <= 0)
                return Size.Empty;
            float s = Math.Min(roomWidth / pageWidth, roomHeight / pageHeight);
            return new Size(Math.Max(1, (int)Math.Round(pageWidth * s)), Math.Max(1, (int)Math.Round(pageHeight * s)));
        }

        /// <summary>Renders the page into a new image of the preview's size and gives it to the page holder (on the
        /// pane's worker thread; the page must be loaded).</summary>
        internal void UpdateThumbImage()
        {
            C1PageHolder ph = _thumb.PageHolder;
            if (ph.Page == null)
                return;
            Size size = FitSize(ph.PageWidth, ph.PageHeight, TargetWidth * DxConst.DpiK, TargetHeight * DxConst.DpiK);
            if (size.IsEmpty)
                return;
            using (var bmp = new System.Drawing.Bitmap(size.Width, size.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    using (var rt = new DeviceContext(g))
                    {
                        rt.Transform = Matrix3x2.Scaling(size.Width / ph.PageWidth, size.Height / ph.PageHeight);
                        ph.DrawThumb(rt);
                    }
                }
                ph.SetThumbImage(ToC1Bitmap(bmp));
            }
        }

        // the pixels as the page holder keeps them (32-bit BGRA rows)
        internal static C1.Win.Bitmap.C1Bitmap ToC1Bitmap(System.Drawing.Bitmap bmp)
        {
            var rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
            BitmapData data = bmp.LockBits(rect, ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            try
            {
                int stride = Math.Abs(data.Stride);
                var pixels = new byte[stride * bmp.Height];
                for (int y = 0; y < bmp.Height; y++)
                    Marshal.Copy(data.Scan0 + y * data.Stride, pixels, y * stride, stride);
                var c1 = new C1.Win.Bitmap.C1Bitmap();
                c1.Import(pixels, stride, bmp.Width, bmp.Height, C1.Win.Bitmap.PixelFormat.Format32bppBgra);
                return c1;
            }
            finally
            {
                bmp.UnlockBits(data);
            }
        }

        internal override void Render(float offsetX, float offsetY, RectF clipRect)
        {
            IDxHostControl hc = HostControl;
            DeviceContext rt = hc == null ? null : hc.DeviceContext;
            if (rt == null || EmptyBounds)
                return;
            C1FlexViewerPane pane = _thumb.Pane;
            C1PageHolder ph = _thumb.PageHolder;
            RectF b = Bounds;
            b.Offset(offsetX, offsetY);
            if (ph.Page == null)
                ph.UpdatePage();
            Size fit = FitSize(ph.PageWidth, ph.PageHeight, b.Width, b.Height);
            RectF dest = fit.IsEmpty ? b : new RectF(b.Left + (b.Width - fit.Width) / 2f, b.Top + (b.Height - fit.Height) / 2f, fit.Width, fit.Height);
            Bitmap1 image = ph.GetD2DBitmap(rt);
            if (image == null)
            {
                SolidColorBrush brush = hc.SolidBrush;
                brush.SetColor(new ColorF(pane.ThumbPageAreaBackColor));
                rt.FillRectangle(dest, brush);
                if (ph.Page != null)
                    pane.EnqueueThumbToDraw(_thumb);
                return;
            }
            try
            {
                rt.DrawBitmap(image, dest, 1f, BitmapInterpolationMode.Linear);
            }
            finally
            {
                image.Dispose();
            }
        }
    }
}
