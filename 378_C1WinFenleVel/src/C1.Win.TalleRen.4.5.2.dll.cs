/*
 * Handles the preview pane's mouse and keyboard input, paints its pages, and builds a print
 * document from the pane's page settings. When RplMode is on, every mouse and paint handler hands
 * off to the Rpl* methods and returns early. Otherwise a mouse press records the running gesture
 * in _mouseOpInProgress and captures the mouse, mouse moves advance that gesture from
 * _mouseOpCurrPos, and a release or another button ends it through _finishMouseOp. Page-collection
 * events keep the _inPageLayout counter, which OnPaint checks so it skips painting during nested
 * page changes. OnPaint sets a zoom and scroll transform, then calls _paintPage,
 * _paintNonPrintableArea and _paintPageFrame for each visible page descriptor.
 */
namespace C1.Win.FenleVel {
public partial class FenleVelPane : 
    System.Windows.Forms.Panel, System.ComponentModel.INotifyPropertyChanged, 
    System.ComponentModel.ISupportInitialize, C1.FenleVel.ICollectionOwner, 
    C1.Win.FenleVel.Design.IC1WmComponentChanged, C1.Win.C1Themes.Shared.IC1ThemeControl {
    /// <summary>
    /// Draws XOR marker lines on the rulers at the mouse position, so a second call at the same
    /// point erases them. The points are converted to screen coordinates because
    /// ControlPaint.DrawReversibleLine draws in screen space. For a vertical ruler spanning X 0..20
    /// and p.Y = 100, it draws one line from (0,100) to (20,100), then two half-length lines from
    /// (0,101) to (10,101) and from (0,99) to (10,99). The strict comparisons skip points that lie
    /// exactly on the ruler's edge.
    /// </summary>
    private void _drawMousePosTracks(System.Drawing.Point p) {
        if ((this.ShowRulers & C1.Win.FenleVel.ShowRulersFlags.Vertical) != 0) {
            var vertRect = this.VertPageRulerRectangle;
            if (p.Y > vertRect.Top && p.Y < vertRect.Bottom) {
                var ptBegin = this.PointToScreen(new System.Drawing.Point(vertRect.Left, p.Y));
                var ptEnd = this.PointToScreen(new System.Drawing.Point(vertRect.Right, p.Y));
                System.Windows.Forms.ControlPaint.DrawReversibleLine(ptBegin, ptEnd, this.c_invertColor);
                // Shortens the next two lines to the half of the ruler nearest its left edge,
                // making a thicker mark there.
                ptEnd.X -= vertRect.Width / 2;
                ptBegin.Offset(0, 1);
                ptEnd.Offset(0, 1);
                System.Windows.Forms.ControlPaint.DrawReversibleLine(ptBegin, ptEnd, this.c_invertColor);
                // Moves from one pixel below the mouse row to one pixel above it, so the three
                // lines are symmetric around the centre line.
                ptBegin.Offset(0, -2);
                ptEnd.Offset(0, -2);
                System.Windows.Forms.ControlPaint.DrawReversibleLine(ptBegin, ptEnd, this.c_invertColor);
            }
        }
        if ((this.ShowRulers & C1.Win.FenleVel.ShowRulersFlags.Horizontal) != 0) {
            var horzRect = this.HorzPageRulerRectangle;
            if (p.X > horzRect.Left && p.X < horzRect.Right) {
                var ptBegin = this.PointToScreen(new System.Drawing.Point(p.X, horzRect.Top));
                var ptEnd = this.PointToScreen(new System.Drawing.Point(p.X, horzRect.Bottom));
                System.Windows.Forms.ControlPaint.DrawReversibleLine(ptBegin, ptEnd, this.c_invertColor);
                // Shortens the side lines to the half of the horizontal ruler nearest its top
                // edge, mirroring the vertical case.
                ptEnd.Y -= horzRect.Height / 2;
                ptBegin.Offset(1, 0);
                ptEnd.Offset(1, 0);
                System.Windows.Forms.ControlPaint.DrawReversibleLine(ptBegin, ptEnd, this.c_invertColor);
                // Moves from one pixel right of the mouse column to one pixel left of it.
                ptBegin.Offset(-2, 0);
                ptEnd.Offset(-2, 0);
                System.Windows.Forms.ControlPaint.DrawReversibleLine(ptBegin, ptEnd, this.c_invertColor);
            }
        }
    }
    protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e) {
        // Takes focus before any other work, so key handling such as ProcessDialogKey reaches this
        // pane after a click even when the click starts no gesture.
        this.Focus();
        // In RplMode only a left press on a loaded page is handled. Hand and None share one
        // handler, and a flag tells it which of the two modes is active. The method then returns,
        // so none of the gesture logic below runs.
        if (this.RplMode) {
            if (this.RplPage != null && e.Button == System.Windows.Forms.MouseButtons.Left) {
                switch (this.MouseMode) {
                case C1.Win.FenleVel.MouseModeEnum.Select: this.RplSelectMouseDown(e); break;
                case C1.Win.FenleVel.MouseModeEnum.Hand:
                case C1.Win.FenleVel.MouseModeEnum.None: this.RplMouseDown(e, this.MouseMode == C1.Win.FenleVel.MouseModeEnum.None); break;
                }
            }
            base.OnMouseDown(e);
            return;
        }
        // While the pane is busy, presses are passed to the base class but start no gesture.
        if (this.BusyInternal) {
            base.OnMouseDown(e);
            return;
        }
        var pos = new System.Drawing.Point(e.X, e.Y);
        if (e.Button == System.Windows.Forms.MouseButtons.Left) {
            // if the mouse is in the preview area
            if (!this._finishMouseOp(true) && !this._execCursorOp(pos) && this.PreviewRectangle.Contains(pos)) {
                this.DoHyperlinkMouseDown(e);
                switch (this.MouseMode) {
                case C1.Win.FenleVel.MouseModeEnum.Hand: // start scrolling
                    // A drag starts only if the current view can actually scroll. History is
                    // locked for the whole drag.
                    if (this._canScrollCurrentView(true, true)) {
                        this._mouseOpInProgress = C1.Win.FenleVel.MouseOpEnum.Drag;
                        this.LockHistory();
                    }
                    break;
                case C1.Win.FenleVel.MouseModeEnum.Select: // start selection
                    // A single click begins a selection and a double click selects the word under
                    // the pointer. Higher click counts do nothing.
                    if (e.Clicks == 1) this._mouseSelectionStart(pos);
                    else if (e.Clicks == 2) this.SelectWord(pos);
                    break;
                case C1.Win.FenleVel.MouseModeEnum.Zoom: // zoom in
                    this._mouseOpInProgress = C1.Win.FenleVel.MouseOpEnum.ZoomIn;
                    // Zoom gestures start the mouse timer and then follow the rubber rectangle
                    // that OnMouseMove draws.
                    this._mouseTimer.Start();
                    break;
                case C1.Win.FenleVel.MouseModeEnum.ZoomOut:
                    this._mouseOpInProgress = C1.Win.FenleVel.MouseOpEnum.ZoomOut;
                    this._mouseTimer.Start();
                    break;
                }
            }
        } else if (e.Button == System.Windows.Forms.MouseButtons.Middle) {
            // A middle press toggles panning: if a pan is already running, this press ends it.
            if (this._mouseOpInProgress == C1.Win.FenleVel.MouseOpEnum.Pan) this._finishMouseOp(true);
            else {
                // Panning starts only inside the preview and only if at least one scrollbar is
                // enabled, because otherwise there is nothing to move.
                if (this.PreviewRectangle.Contains(pos) && (this._hscrollbar.Enabled || this._vscrollbar.Enabled)) {
                    this.LockHistory();
                    this._mouseOpInProgress = C1.Win.FenleVel.MouseOpEnum.Pan;
                    this._setCursor();
                    // Positions the marker rectangle so the cursor's hot spot sits exactly on the
                    // press point.
                    this._panMarkerRect = new System.Drawing.Rectangle(pos, this.Cursor.Size);
                    this._panMarkerRect.Offset(-this.Cursor.HotSpot.X, -this.Cursor.HotSpot.Y);
                    this._drawPanMarker();
                    this._mouseTimer.Start();
                }
            }
        } else if (e.Button == System.Windows.Forms.MouseButtons.Right) {
            this._finishMouseOp(true);
        }
        // Any gesture started above records its start and current position and captures the mouse.
        // Capture keeps moves and the release arriving here even after the pointer leaves the
        // control.
        if (this._mouseOpInProgress != C1.Win.FenleVel.MouseOpEnum.None) {
            this._mouseOpStartPos = this._mouseOpCurrPos = pos;
            this._setCursor();
            this.Capture = true;
        }
        base.OnMouseDown(e);
    }
    protected override void OnMouseClick(System.Windows.Forms.MouseEventArgs e) {
        // In RplMode a click in Zoom or ZoomOut mode zooms in or out around the click location.
        // The flag is true only for Zoom.
        if (this.RplMode) {
            var mm = this.MouseMode;
            if (mm == C1.Win.FenleVel.MouseModeEnum.Zoom || mm == C1.Win.FenleVel.MouseModeEnum.ZoomOut) {
                if (this.RplPage != null) {
                    this.RplZoomInOut(mm == C1.Win.FenleVel.MouseModeEnum.Zoom, true, e.Location);
                }
            }
            base.OnMouseClick(e);
            return;
        }
        // The back and forward extra mouse buttons navigate history. They return without calling
        // the base class, so MouseClick is not raised for them.
        if (e.Button == System.Windows.Forms.MouseButtons.XButton1) {
            this.DoGoHistoryBack();
            return;
        } else if (e.Button == System.Windows.Forms.MouseButtons.XButton2) {
            this.DoGoHistoryForward();
            return;
        }
        base.OnMouseClick(e);
    }
    protected override void OnMouseDoubleClick(System.Windows.Forms.MouseEventArgs e) {
        if (this.RplMode) {
            var mm = this.MouseMode;
            if (mm == C1.Win.FenleVel.MouseModeEnum.Zoom || mm == C1.Win.FenleVel.MouseModeEnum.ZoomOut) {
                if (this.RplPage != null) {
                    this.RplZoomInOut(mm == C1.Win.FenleVel.MouseModeEnum.Zoom, true, e.Location);
                }
            }
            base.OnMouseDoubleClick(e);
            return;
        }
        // A left double click toggles the hidden-margins state, but only when the pane is not busy
        // and HideMarginsOnSingleClick is off.
        if (!this._busy && !this.CompatibilityOptions.HideMarginsOnSingleClick && e.Button == System.Windows.Forms.MouseButtons.Left) {
            this._updateHideMarginsState();
        }
        base.OnMouseDoubleClick(e);
    }
    protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e) {
        // RplMode mirrors OnMouseDown: only left releases on a loaded page are handled, and Hand
        // and None share one handler.
        if (this.RplMode) {
            if (this.RplPage != null && e.Button == System.Windows.Forms.MouseButtons.Left) {
                switch (this.MouseMode) {
                case C1.Win.FenleVel.MouseModeEnum.Select: this.RplSelectMouseUp(e); break;
                case C1.Win.FenleVel.MouseModeEnum.Hand:
                case C1.Win.FenleVel.MouseModeEnum.None: this.RplMouseUp(e, this.MouseMode == C1.Win.FenleVel.MouseModeEnum.None); break;
                }
            }
            base.OnMouseUp(e);
            return;
        }
        // Releasing the middle button does not end a pan, because panning is toggled by middle
        // presses in OnMouseDown. Releasing any other button ends it.
        if (this._mouseOpInProgress == C1.Win.FenleVel.MouseOpEnum.Pan) {
            if (e.Button != System.Windows.Forms.MouseButtons.Middle) this._finishMouseOp(true);
        } else {
            bool hyperlinkNavigated = false;
            if (e.Button == System.Windows.Forms.MouseButtons.Left) {
                // Only a left release can follow a hyperlink. The result decides the flag passed
                // next.
                hyperlinkNavigated = this.DoHyperlinkMouseUp(e);
            }
            // The flag is false only for a plain left release that did not navigate a hyperlink. A
            // navigating release or a release of any other button passes true.
            this._finishMouseOp(hyperlinkNavigated || e.Button != System.Windows.Forms.MouseButtons.Left);
        }
        base.OnMouseUp(e);
    }
    protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e) {
        // RplMode moves are dispatched whatever button is held. Select and Hand/None are handled
        // separately, as in OnMouseDown.
        if (this.RplMode) {
            if (this.RplPage != null) {
                switch (this.MouseMode) {
                case C1.Win.FenleVel.MouseModeEnum.Select: this.RplSelectMouseMove(e); break;
                case C1.Win.FenleVel.MouseModeEnum.Hand:
                case C1.Win.FenleVel.MouseModeEnum.None: this.RplMouseMove(e, this.MouseMode == C1.Win.FenleVel.MouseModeEnum.None); break;
                }
            }
            base.OnMouseMove(e);
            return;
        }
        // The legacy mode redraws the XOR tracks directly. Otherwise the visible rulers are
        // invalidated so they repaint the mouse position themselves.
        if (this.CompatibilityOptions.LegacyMouseTrack) {
            this._drawMousePosTracks(this._mouseOpInProgress != C1.Win.FenleVel.MouseOpEnum.MarginResize);
        }
        else if (this.TrackMousePosition) {
            if ((this.ShowRulers & C1.Win.FenleVel.ShowRulersFlags.Vertical) != 0) this._vertRuler.Invalidate();
            if ((this.ShowRulers & C1.Win.FenleVel.ShowRulersFlags.Horizontal) != 0) this._horzRuler.Invalidate();
        }
        switch (this._mouseOpInProgress) {
        case C1.Win.FenleVel.MouseOpEnum.Drag: {
            // A drag continues only while the left button is down. A move without it, for example
            // after the release happened outside the capture, ends the drag.
            if (e.Button != System.Windows.Forms.MouseButtons.Left) this._finishMouseOp(true);
            else {
                // Converts the pointer movement from screen pixels into page units. Dragging 20
                // pixels left at zoom 2 gives dx = 10. The current position is stored after
                // scrolling, so each move scrolls only by the distance since the previous move.
                double dx = (this._mouseOpCurrPos.X - e.X) / this.ZoomFactor;
                double dy = (this._mouseOpCurrPos.Y - e.Y) / this.ZoomFactor;
                this._scroll(dx, dy, false);
                this._mouseOpCurrPos = new System.Drawing.Point(e.X, e.Y);
            }
        }
        break;
        case C1.Win.FenleVel.MouseOpEnum.Pan: {
            // Pan movement only records the pointer. The started mouse timer is what applies the
            // offset from _panMarkerRect.
            this._mouseOpCurrPos = new System.Drawing.Point(e.X, e.Y);
        }
        break;
        case C1.Win.FenleVel.MouseOpEnum.Select: {
            // background updates for any reason must be prevented during selection,
            // because coordinate translations required for selection calculations is based on visible range and scroll position
            this._mouseTimerBlock = true;
            this._mouseOpCurrPos = new System.Drawing.Point(e.X, e.Y);
            if (this._selection.Selecting) {
                if (this._mouseOpInProgress != C1.Win.FenleVel.MouseOpEnum.Select) {
                    this._selection.Stop();
                    this.Capture = false;
                } else {
                    this._extendSelectionToPoint(this._mouseOpCurrPos);
                }
            }
            this._mouseTimerBlock = false;
        }
        break;
        case C1.Win.FenleVel.MouseOpEnum.ZoomIn:
        case C1.Win.FenleVel.MouseOpEnum.ZoomOut: {
            this._mouseTimerBlock = true;
            // The old rectangle must be erased while _mouseOpCurrPos still holds the previous
            // point, because the XOR erase has to repeat the earlier draw exactly.
            this._drawZoomRect(C1.Win.FenleVel.RubberDrawOp.Erase);
            // prevent erase/draw to occur at the same time
            this._mouseOpCurrPos = new System.Drawing.Point(e.X, e.Y);
            this._drawZoomRect(C1.Win.FenleVel.RubberDrawOp.Draw);
            this._mouseTimerBlock = false;
        }
        break;
        case C1.Win.FenleVel.MouseOpEnum.MarginResize: {
            this._mouseTimerBlock = true;
            // Same erase-update-draw order as the zoom rectangle, so the previous resize line is
            // removed before the new one appears.
            this._drawMarginResizeLine(C1.Win.FenleVel.RubberDrawOp.Erase);
            // prevent erase/draw to occur at the same time
            this._mouseOpCurrPos = new System.Drawing.Point(e.X, e.Y);
            this._drawMarginResizeLine(C1.Win.FenleVel.RubberDrawOp.Draw);
            this._mouseTimerBlock = false;
        }
        break;
        case C1.Win.FenleVel.MouseOpEnum.None:
            break;
        }
        // Hyperlink hover tracking runs for every non-Rpl move, whatever gesture is active.
        this.DoHyperlinkMouseMove(e, true);
        base.OnMouseMove(e);
    }
    protected override void OnMouseWheel(System.Windows.Forms.MouseEventArgs e) {
        // While busy, wheel input is dropped without reaching the base class.
        if (this.BusyInternal) return;
        if (this.RplMode) {
            if (this.RplPage != null) this.RplMouseWheel(e);
            base.OnMouseWheel(e);
            return;
        }
        // Any running gesture ends before the wheel zooms or scrolls, so the two never mix.
        this._finishMouseOp(true);
        // Only Ctrl held alone zooms. Ctrl combined with another modifier scrolls instead.
        if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control) {
            int zoom = (int)System.Math.Round(this.ZoomFactor * 100), mz = (int)System.Math.Round(this.MinZoomFactor * 100);
            int cz = (int)System.Math.Round(this.MaxZoomFactor * 100);
            // Zoom moves in steps of 10, 25, 40 … percent. The loop finds the first step above the
            // minimum that is at or above the current zoom. At 100% that step is 100, so the zoom
            // becomes 115 or 85. At 93% the step is 100, so the zoom snaps to 100 when zooming in
            // or 85 when zooming out. If the current zoom is above every step, nothing changes.
            for (int z = 10; z < cz + 15; z += 15) {
                if (z > mz && z >= zoom) {
                    zoom = z == zoom ? (e.Delta > 0 ? z + 15 : z - 15) : (e.Delta > 0 ? z : z - 15);
                    this.ZoomFactor = zoom / 100.0;
                    break;
                }
            }
        } else {
            // Wheel delta is passed as a vertical scroll amount. The last argument lets the scroll
            // cross page boundaries in continuous mode or when scrolling is not restricted to a
            // page.
            this._scroll(0, -e.Delta, (this.Continuous || !this.RestrictScrollToPage));
        }
        base.OnMouseWheel(e);
    }
    /// <summary>
    /// Creates the page collection and connects the handlers that keep _inPageLayout balanced
    /// around each change.
    /// </summary>
    private void _initPages() {
        this._pages = new C1.Win.FenleVel.PreviewPages();
        this._pages.PagesChanging += new C1.FenleVel.PagesChangeEventHandler(this._pages_PagesChanging);
        this._pages.PagesChanged += new C1.FenleVel.PagesChangeEventHandler(this._pages_PagesChanged);
    }
    private void _pages_PagesChanging(object sender, C1.FenleVel.PagesChangeEventArgs e) {
        // The counter is raised before the change, so nested changes raise it above 1. OnPaint
        // skips painting while it is above 1.
        this._inPageLayout++;
        this._testDetachDocument();
    }
    private void _pages_PagesChanged(object sender, C1.FenleVel.PagesChangeEventArgs e) {
        // Only the outermost change, with the counter at 1, updates the layout. Appended pages use
        // the second flag set to true, a single changed page is refreshed alone, and structural
        // changes rebuild the whole layout.
        if (this._inPageLayout == 1) {
            switch (e.PagesChangeType) {
            case C1.FenleVel.PagesChangeTypeEnum.PageAppended:
                this._updatePreviewLayout(true, true);
                break;
            case C1.FenleVel.PagesChangeTypeEnum.PageChanged:
                this._updateSinglePagePreview(e.NewIndex);
                break;
            case C1.FenleVel.PagesChangeTypeEnum.PageAdded:
            case C1.FenleVel.PagesChangeTypeEnum.PageDeleted:
            case C1.FenleVel.PagesChangeTypeEnum.PageMoved:
            case C1.FenleVel.PagesChangeTypeEnum.Reset:
                this._updatePreviewLayout(true, false);
                break;
            }
        }
        // The decrement runs for every change type, balancing the increment in
        // _pages_PagesChanging.
        this._inPageLayout--;
    }
    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
        if (this.RplMode) {
            this.OnRplPanePaint(e.Graphics);
            base.OnPaint(e);
            return;
        }
        // Painting is skipped during nested page changes, when page descriptors may be half
        // rebuilt.
        if (this._inPageLayout > 1) return;
        if (this.CompatibilityOptions.LegacyMouseTrack) this._drawMousePosTracks(false);
        // The graphics state is saved so the clip and transforms set below do not leak into the
        // base class paint.
        var initialState = e.Graphics.Save();
        try {
            // if the control's client region needs to be updated entirely (like at loading time), exclude any exceptional area
            var oldClip = e.Graphics.Clip;
            // Clears only the area outside the preview and the scrollbars, so background filling
            // does not flicker over the pages.
            e.Graphics.SetClip(this.PreviewRectangle, System.Drawing.Drawing2D.CombineMode.Exclude);
            e.Graphics.SetClip(this._hscrollbar.Bounds, System.Drawing.Drawing2D.CombineMode.Exclude);
            e.Graphics.SetClip(this._vscrollbar.Bounds, System.Drawing.Drawing2D.CombineMode.Exclude);
            e.Graphics.FillRectangle(System.Drawing.SystemBrushes.Control, e.ClipRectangle);
            e.Graphics.SetClip(oldClip, System.Drawing.Drawing2D.CombineMode.Replace);
            // Setup the transformation matrix
            e.Graphics.SetClip(this.PreviewRectangle, System.Drawing.Drawing2D.CombineMode.Intersect);
            // GDI+ prepends these transforms, so a page point is first shifted by scroll and page
            // offset, then scaled, then moved to the preview origin. With zoom 2, preview at
            // (10,20), scroll (-100,0) and offset (5,5), page point (100,0) becomes (5,5), then
            // (10,10), then (20,30) on screen.
            e.Graphics.TranslateTransform(this.PreviewRectangle.X, this.PreviewRectangle.Y);
            e.Graphics.ScaleTransform((float)this.ZoomFactor, (float)this.ZoomFactor);
            e.Graphics.TranslateTransform(this._scrollPosition.X + this._pagesOffset.X, this._scrollPosition.Y + this._pagesOffset.Y);
            int start = this._visibleRowIdx, count = this._visibleRowCount;
            // _pageDescs is laid out as [row, column]. Empty cells are null and skipped.
            int columnCount = this._pageDescs.GetLength(1);
            bool hasDrawOutput = false;
            for (int i = start; i < start + count; i++) {
                bool drawOutputInPrevRow = hasDrawOutput;
                hasDrawOutput = false;
                for (int j = 0; j < columnCount; j++) {
                    var pd = this._pageDescs[i, j];
                    if (pd == null) continue;
                    // Frame and non-printable shading are drawn only for pages that _paintPage
                    // actually rendered inside the clip.
                    if (this._paintPage(e.Graphics, pd)) {
                        // careful ordering these two calls. Print page extension should be drawn later
                        // or non printable area will cover the page extension image
                        this._paintNonPrintableArea(e.Graphics, pd);
                        // paint the frame around
                        this._paintPageFrame(e.Graphics, pd.PreviewRect);
                        if (!hasDrawOutput) {
                            hasDrawOutput = true;
                        }
                    }
                }
                // no points in drawing rows that are below the second incomplete one
                if (drawOutputInPrevRow && !hasDrawOutput)
                    break;
            }
            // update the rulers
            var pdv = this._pageDescOfVisiblePage(this.StartPageIdx);
            if (pdv != null) {
                if ((this.ShowRulers & C1.Win.FenleVel.ShowRulersFlags.Vertical) != 0) {
                    this._vertRuler.PageDesc = pdv;
                    this._vertRuler.Invalidate();
                }
                if ((this.ShowRulers & C1.Win.FenleVel.ShowRulersFlags.Horizontal) != 0) {
                    this._horzRuler.PageDesc = pdv;
                    this._horzRuler.Invalidate();
                }
            }
            oldClip.Dispose();
        } finally { e.Graphics.Restore(initialState); }
        base.OnPaint(e);
    }
    /// <summary>
    /// Draws the pan marker straight onto the control, outside a paint cycle. The four-way marker
    /// is used when both scrollbars are enabled, the east-west one when only the horizontal bar is,
    /// and the north-south one otherwise.
    /// </summary>
    void _drawPanMarker() {
        if (this._mouseOpInProgress == C1.Win.FenleVel.MouseOpEnum.Pan) {
            System.Windows.Forms.Cursor cur = null;
            if (this._hscrollbar.Enabled && this._vscrollbar.Enabled) cur = this._cursors.PanMarker;
            else if (this._hscrollbar.Enabled) cur = this._cursors.PanMarkerEW;
            else cur = this._cursors.PanMarkerNS;

            using (var g = this.CreateGraphics())
                cur.Draw(g, this._panMarkerRect);
        }
    }

    /// <summary>
    /// Returns false without drawing when the page rectangle misses the clip bounds, which tells
    /// OnPaint to skip that page's frame and shading as well.
    /// </summary>
    private bool _paintPage(System.Drawing.Graphics g, PageDesc pd) {
        // don't bother rendering anything if the rect of the page
        // does not even intersect the clipping region
        if (!pd.PreviewRect.IntersectsWith(g.ClipBounds)) return false;
        var initialState = g.Save();
        try {
            g.SetClip(pd.PreviewRect, System.Drawing.Drawing2D.CombineMode.Intersect);
            g.TranslateTransform(pd.PreviewRect.Location.X, pd.PreviewRect.Location.Y);
            // In printing layout the whole paper cell is first filled, and the page is then placed
            // at LocInPreview and scaled by PageZoom inside it.
            if (this.PrintingLayout) g.FillRegion(System.Drawing.Brushes.WhiteSmoke, g.Clip);
            g.TranslateTransform(pd.LocInPreview.X, pd.LocInPreview.Y);
            if (this.PrintingLayout) g.ScaleTransform((float)pd.PageZoom, (float)pd.PageZoom);
            // apply optional page background color to make them more visible
            if (!this.PagesFillColor.IsEmpty) {
                using (var brush = new System.Drawing.SolidBrush(this.PagesFillColor))
                    g.FillRectangle(brush, 0, 0, pd.PageSize.Width, pd.PageSize.Height);
            }
            // A descriptor can refer to a page index outside the current collection. The image is
            // drawn only for existing pages and is stretched to PageSize.
            if (pd.PageIdx < this.Pages.Count) g.DrawImage(this.Pages[pd.PageIdx].GetImage(false), 0, 0, pd.PageSize.Width, pd.PageSize.Height);
            // draw the outline to better indicate page extents
            if (!this.PagesFitPaper && this.ShowPageOutline) {
                var r = new System.Drawing.RectangleF(System.Drawing.PointF.Empty, pd.PageSize);
                // The inset is divided by ZoomFactor so it cancels the pane's zoom and stays about
                // 2 screen pixels. At zoom 0.5 it is 4 page units.
                r.Inflate((float)(-2 / this.ZoomFactor), (float)(-2 / this.ZoomFactor));
                g.DrawRectangles(this._pageOutlinePen, new System.Drawing.RectangleF[] { r });
            }
            // The selection is drawn last, so it appears above the page image and the outline.
            this._drawSelection(g, pd);
            return true;
        } finally { g.Restore(initialState); }
    }

    private void _paintNonPrintableArea(System.Drawing.Graphics g, PageDesc pd) {
        // Shading is drawn only when the printable area should be shown and the printing layout is
        // active.
        if (!this.ShowPrintableArea || !this.PrintingLayout) {
            return;
        }
        // Starts from the whole preview cell and removes the printable area, leaving only the
        // margin strips to fill.
        using (var reg = new System.Drawing.Region(pd.PreviewRect)) {
            System.Drawing.RectangleF imageableArea;
            if (this._printOptions.AutoPaperSource) {
                // printing with autopapersource - hard to predict page size/printable area
                // start with the case when there is no need to rotate
                bool printerCanPrint;
                // With automatic paper source the area is requested for the page size first. Only
                // if no paper fits and auto-rotate is on is the rotated size tried, and then the
                // area is rotated by the printer's landscape angle.
                imageableArea = this._getPrintableArea(pd.PageSize, out printerCanPrint);
                if (!printerCanPrint && this._printOptions.AutoRotate) {
                    // hmm, printer does not even support the (possibly) rotated size and RAW kind
                    // EXACTLY, that means that there is at least one printer having 
                    // in the list of its paper sources the paper of NOT exact size (possibly higher)
                    var sizeRotated = C1.FenleVel.DrawingUtil.RotateSize(pd.PageSize);
                    imageableArea = this._getPrintableArea(sizeRotated, out printerCanPrint);
                    if (printerCanPrint)
                        C1.FenleVel.PrintingUtil.RotatePaper(
                            C1.FenleVel.PrintingUtil.PaperRotationAngle(
                                C1.FenleVel.PrintingUtil.LandscapeAngle(this._getPrinterSettings(false))),
                            ref sizeRotated, ref imageableArea);
                }
            } else {
                // Otherwise the cached printable area is used, rotated when auto-rotate is on and
                // the printer page and the document page have different orientations.
                imageableArea = this._printableArea;
                // should the paper have to be rotated?
                if ((this._printOptions.AutoRotate) &&
                    C1.FenleVel.PrintingUtil.ShouldRotate(this._printerPageSize, pd.PageSize)) {
                    var paperSize = this._printerPageSize;
                    C1.FenleVel.PrintingUtil.RotatePaper(
                        C1.FenleVel.PrintingUtil.PaperRotationAngle(
                            C1.FenleVel.PrintingUtil.LandscapeAngle(this._getPrinterSettings(false))),
                        ref paperSize, ref imageableArea);
                }
            }
            // Converts the area from paper coordinates to preview coordinates. With PreviewRect at
            // (50,50), LocInPreview (10,10), LocInPaper (0,0) and an area starting at (25,25), the
            // area moves to (85,85).
            imageableArea.Offset(
                pd.PreviewRect.Location.X - pd.LocInPaper.X + pd.LocInPreview.X,
                pd.PreviewRect.Location.Y - pd.LocInPaper.Y + pd.LocInPreview.Y);
            reg.Exclude(imageableArea);
            g.FillRegion(this._printerMarginsBrush, reg);
        }
    }

    /// <summary>
    /// Draws the page border and shadow in page units. Line widths are divided by ZoomFactor so
    /// they stay constant on screen.
    /// </summary>
    private void _paintPageFrame(System.Drawing.Graphics g, System.Drawing.RectangleF r) {
        // draw a shadow
        if (!this.CompatibilityOptions.LegacyPageBorder) {
            // make shadow a little bigger than the page (for subpixel precision)
            float gribbleWidth = (float)(def_maxZoomFactor / this.ZoomFactor);
            using (var path = new System.Drawing.Drawing2D.GraphicsPath()) {
                path.AddLine(new System.Drawing.PointF(r.Left, r.Top - gribbleWidth), new System.Drawing.PointF(r.Right, r.Top - gribbleWidth));
                path.AddArc(new System.Drawing.RectangleF(r.Right - gribbleWidth, r.Top - gribbleWidth, gribbleWidth * 2, gribbleWidth * 2), 270, 90);
                path.AddLine(new System.Drawing.PointF(r.Right + gribbleWidth, r.Top), new System.Drawing.PointF(r.Right + gribbleWidth, r.Bottom));
                path.AddArc(new System.Drawing.RectangleF(r.Right - gribbleWidth, r.Bottom - gribbleWidth, gribbleWidth * 2, gribbleWidth * 2), 0, 90);
                path.AddLine(new System.Drawing.PointF(r.Right, r.Bottom + gribbleWidth), new System.Drawing.PointF(r.Left, r.Bottom + gribbleWidth));
                path.AddArc(new System.Drawing.RectangleF(r.Left - gribbleWidth, r.Bottom - gribbleWidth, gribbleWidth * 2, gribbleWidth * 2), 90, 90);
                path.AddLine(new System.Drawing.PointF(r.Left - gribbleWidth, r.Bottom), new System.Drawing.PointF(r.Left - gribbleWidth, r.Top));
                path.AddArc(new System.Drawing.RectangleF(r.Left - gribbleWidth, r.Top - gribbleWidth, gribbleWidth * 2, gribbleWidth * 2), 180, 90);
                path.CloseFigure();
                using (var br = new System.Drawing.Drawing2D.PathGradientBrush(path)) {
                    // The gradient darkens toward a centre point placed 60% across and 80% down
                    // the page, so the shadow is heaviest near the lower right.
                    br.CenterPoint = new System.Drawing.PointF(r.Left + r.Width * 0.6f, r.Top + r.Height * 0.8f);
                    br.CenterColor = System.Drawing.Color.Black;
                    br.SurroundColors = new System.Drawing.Color[] { System.Drawing.Color.Transparent };
                    br.SetBlendTriangularShape(System.Math.Min((float)(0.09 / this.ZoomFactor), 1.0f), 1.0f);
                    // The page rectangle is added after the brush is built. With the path's
                    // default alternate fill mode it cuts a hole, so only the ring around the page
                    // is filled.
                    path.AddRectangle(r);
                    g.FillPath(br, path);
                }
                using (var pen = new System.Drawing.Pen(System.Drawing.Color.Black, (float)(1 / this.ZoomFactor))) {
                    g.DrawRectangle(pen, System.Drawing.Rectangle.Round(r));
                }
            }
        } else {
            // The legacy frame is a plain outline plus a shadow line along the right and bottom
            // edges, offset by one screen pixel.
            g.DrawRectangle(this._previewOutlinePen, System.Drawing.Rectangle.Round(r));
            {
                var r2 = new System.Drawing.PointF[3];
                float offset = (float)(1 / this.ZoomFactor);
                r2[0] = new System.Drawing.PointF(r.Right + offset, r.Top + offset);
                r2[1] = new System.Drawing.PointF(r2[0].X, r.Bottom + offset);
                r2[2] = new System.Drawing.PointF(r.X + offset, r2[1].Y);
                g.DrawLines(this._previewShadowPen, r2);
            }
        }
    }

    /// <summary>
    /// Inverts a rectangle through GDI and honours the current GDI+ clip by converting it to a
    /// region handle selected into the device context. An empty clip is not selected.
    /// </summary>
    private void _invertRect(System.Drawing.Graphics g, System.Drawing.Rectangle r) {
        var regn = g.Clip;
        System.IntPtr hrgn = System.IntPtr.Zero;
        if (!regn.IsEmpty(g)) hrgn = regn.GetHrgn(g);
        System.IntPtr hdc = g.GetHdc();
        if (hrgn != System.IntPtr.Zero)
            C1.Util.Win.Win32.SelectClipRgn(hdc, hrgn);
        try {
            var rt = new C1.Util.Win.Win32.RECT();
            rt.CopyFrom(r);
            C1.Util.Win.Win32.InvertRect(hdc, ref rt);
        } finally {
            g.ReleaseHdc(hdc);
            if (hrgn != System.IntPtr.Zero) C1.Util.Win.Win32.DeleteObject(hrgn);
            regn.Dispose();
        }
    }
    /// <summary>
    /// Creates each pen on first use, then resets its transform and scales it by 1/ZoomFactor so
    /// widths and the 8-on/5-off dash stay constant in screen pixels. The pens keep the zoom in
    /// effect at the time of this call.
    /// </summary>
    private void _refreshPens() {
        if (this._previewOutlinePen == null) this._previewOutlinePen = new System.Drawing.Pen(System.Drawing.Color.Black, 1.0f);
        this._previewOutlinePen.ResetTransform();
        this._previewOutlinePen.ScaleTransform((float)(1 / this.ZoomFactor), (float)(1 / this.ZoomFactor));
        if (this._previewShadowPen == null) this._previewShadowPen = new System.Drawing.Pen(System.Drawing.Color.Black, 3.0f);
        this._previewShadowPen.ResetTransform();
        this._previewShadowPen.ScaleTransform((float)(1 / this.ZoomFactor), (float)(1 / this.ZoomFactor));
        if (this._pageOutlinePen == null) this._pageOutlinePen = new System.Drawing.Pen(System.Drawing.Color.Violet, 1.0f);
        this._pageOutlinePen.ResetTransform();
        this._pageOutlinePen.ScaleTransform((float)(1 / this.ZoomFactor), (float)(1 / this.ZoomFactor));
        this._pageOutlinePen.DashPattern = new float[] { (float)(8 / this.ZoomFactor), (float)(5 / this.ZoomFactor) };
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected virtual void OnDocumentAction(C1.FenleVel.ActionHandlerBase actionHandler, ref bool handled) {
        if (this._documentAction != null) {
            DocumentActionEventArgs e = new DocumentActionEventArgs(actionHandler);
            this._documentAction(this, e);
            handled = e.Handled;
        }
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal virtual void OnFormsUserAction(C1.FenleVel.RenderInputBase ro, C1.FenleVel.UserActionEnum userAction, 
        C1.FenleVel.InputAction inputAction, out bool handled) {
        // handled is cleared first because it is an out parameter and must be set even when nobody
        // subscribes.
        handled = false;
        if (this._formsUserAction != null) {
            FormsUserActionEventArgs e = new FormsUserActionEventArgs(ro, userAction, inputAction);
            this._formsUserAction(this, e);
            handled = e.Handled;
        }
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected override bool ProcessDialogKey(System.Windows.Forms.Keys keyData) {
        // Tab, Shift+Tab and Enter go to the document handler first. When it consumes the key,
        // true stops the default focus navigation. ProcessEnter may rewrite keyData before the
        // base class sees it.
        if (this._docHandler != null) {
            switch (keyData) {
            case System.Windows.Forms.Keys.Tab:
                if (this._docHandler.ProcessTab(true)) return true;
                break;
            case System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Tab:
                if (this._docHandler.ProcessTab(false)) return true;
                break;
            case System.Windows.Forms.Keys.Enter:
                if (this._docHandler.ProcessEnter(ref keyData)) return true;
                break;
            }
        }
        return base.ProcessDialogKey(keyData);
    }
    internal System.Drawing.Rectangle PreviewFormsClientRectangle { get { return this.ClientRectangle; } }
    public void SetFocus(C1.FenleVel.RenderInputFragment inputFragment) {
        // Focus can be moved to an input fragment only when the document handler is a
        // DocumentHandlerC1Doc. Otherwise the call does nothing.
        var d = this._docHandler as DocumentHandlerC1Doc;
        if (d != null) d.SetFocus(inputFragment);
    }
    public event FormsUserActionEventHandler FormsUserAction { add { this._formsUserAction += value; } remove { this._formsUserAction -= value; } }
    public event DocumentActionEventHandler PreviewAction { add { this._documentAction += value; } remove { this._documentAction -= value; } }

    /// <summary>
    /// Builds a new PrintDocument for the device in printerSettings and copies the pane's page
    /// settings onto it. The caller owns the returned document.
    /// </summary>
    System.Drawing.Printing.PrintDocument _makePageSettingsPrintDocument(System.Drawing.Printing.PrinterSettings printerSettings) {
        var ret = new System.Drawing.Printing.PrintDocument();
        // Copying DEVNAMES and DEVMODE selects the same device and driver settings before any page
        // setting is applied.
        ret.PrinterSettings.SetHdevnames(printerSettings.GetHdevnames());
        ret.PrinterSettings.SetHdevmode(printerSettings.GetHdevmode());
        var pageSettings = this.PageSettings;
        // set all aspects of the doc's printer settings
        ret.DefaultPageSettings.Color = pageSettings.Color;
        ret.DefaultPageSettings.Landscape = pageSettings.Landscape;
        ret.DefaultPageSettings.Margins.Left = pageSettings.Margins.Left;
        ret.DefaultPageSettings.Margins.Right = pageSettings.Margins.Right;
        ret.DefaultPageSettings.Margins.Top = pageSettings.Margins.Top;
        ret.DefaultPageSettings.Margins.Bottom = pageSettings.Margins.Bottom;
        // need to find paper source equal to the wanted
        System.Drawing.Printing.PaperSource paperSource = null;
        // Custom paper sources are matched by RawKind, other sources by Kind. If the printer has
        // no match, a new source carrying the wanted name and RawKind is used.
        if (pageSettings.PaperSource.Kind == System.Drawing.Printing.PaperSourceKind.Custom) {
            foreach (System.Drawing.Printing.PaperSource ps in ret.PrinterSettings.PaperSources) {
                if (ps.Kind == System.Drawing.Printing.PaperSourceKind.Custom && ps.RawKind == pageSettings.PaperSource.RawKind) {
                    paperSource = ps; break;
                }
            }
        } else {
            foreach (System.Drawing.Printing.PaperSource ps in ret.PrinterSettings.PaperSources) {
                if (ps.Kind == pageSettings.PaperSource.Kind) {
                    paperSource = ps;
                    break;
                }
            }
        }
        if (paperSource == null) {
            paperSource = new System.Drawing.Printing.PaperSource();
            paperSource.SourceName = pageSettings.PaperSource.SourceName;
            paperSource.RawKind = pageSettings.PaperSource.RawKind;
        }
        ret.DefaultPageSettings.PaperSource = paperSource;
        // for papersize and printer resolution, only Custom are not very predictable (their RawKind and so on...)
        if (pageSettings.PrinterResolution != null && pageSettings.PrinterResolution.Kind == System.Drawing.Printing.PrinterResolutionKind.Custom) {
            var pr = new System.Drawing.Printing.PrinterResolution();
            pr.Kind = pageSettings.PrinterResolution.Kind;
            pr.X = pageSettings.PrinterResolution.X; pr.Y = pageSettings.PrinterResolution.Y;
            ret.DefaultPageSettings.PrinterResolution = pr;
        } else {
            foreach (System.Drawing.Printing.PrinterResolution pr in ret.PrinterSettings.PrinterResolutions) {
                if (pr.Kind == pageSettings.PrinterResolution.Kind) {
                    ret.DefaultPageSettings.PrinterResolution = pr; break;
                }
            }
        }
        // Custom paper sizes keep the device default. A standard size is applied only when the
        // printer lists that kind and the current default differs from it.
        if (pageSettings.PaperSize.Kind != System.Drawing.Printing.PaperKind.Custom) {
            foreach (System.Drawing.Printing.PaperSize p in ret.PrinterSettings.PaperSizes) {
                if (p.Kind == pageSettings.PaperSize.Kind && ret.DefaultPageSettings.PaperSize.Kind != pageSettings.PaperSize.Kind) {
                    ret.DefaultPageSettings.PaperSize = pageSettings.PaperSize; break;
                }
            }
        }
        return ret;
    }
}
}
