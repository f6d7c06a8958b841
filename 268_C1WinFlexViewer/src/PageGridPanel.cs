/*
 * Turns pointer, touch and key input on the viewer's page area into panning, mouse or touch text
 * selection, hyperlink clicks, history navigation and panel toggles, forwarding most actions to
 * the owning pane. Each pointer event is first resolved to the page under it by GetPageElement,
 * then handled by event type and by the pane's current mode (select, link cursor or drag panning).
 * A tap on a word starts a touch selection: both grip page holders are set, then every top-layer
 * render runs UpdateGripBounds to place the two grips at the range ends. OnGripMoved turns a grip
 * drag back into text positions and a new selected range.
 */
using System;
using C1.Win.DxToolkit;
using C1.Win.BeldaTor;
using C1.Util.DX;
using C1.Win.Touch;
using System.Drawing;
using C1.Win.BeldaTor.Util;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Grid of page frames that also owns the two touch selection grips and the drag-panning state
    /// shared across pointer events.
    /// </summary>
    internal class PageGridPanel : DxGridPanel
    {
        // architecture note: grips are not placed in the elements collection of this
        // container, but are rendered separately to be always on top

        private C1FlexViewerPane _fvp;
        /// <summary>
        /// Grip radius before DPI scaling; the grip box is twice this wide and twice this tall.
        /// </summary>
        private const float GripOuterRadius = 12.5f;
        /// <summary>
        /// Scroll offsets and pointer position captured when a drag-pan starts; each move scrolls
        /// relative to these.
        /// </summary>
        private float _baseScrollX;
        private float _baseScrollY;
        private int _clickedX;
        private int _clickedY;
        /// <summary>
        /// Non-null only while a left-button drag-pan is in progress; it also selects the Cursor
        /// value.
        /// </summary>
        private DxScrollViewer _sv;
        /// <summary>
        /// Zoom recorded when press-and-hold is allowed, so a later touch right-click can be
        /// ignored if the zoom changed meanwhile.
        /// </summary>
        private float _lastZoom;
        /// <summary>
        /// Offset, in page units, subtracted from a grip drag point so the hit test lands inside a
        /// character rather than on its maximum corner.
        /// </summary>
        private double _touchOffsetX;
        private double _touchOffsetY;
        private TouchGripElement _grip1;
        private TouchGripElement _grip2;
        /// <summary>
        /// Text positions currently at grip1 and grip2; compared by reference with the range ends
        /// to detect crossed grips.
        /// </summary>
        private BeldaTorTextPosition _pos1;
        private BeldaTorTextPosition _pos2;
        /// <summary>
        /// Page holders of the pages showing each grip; read only while _gripPHSet is true, which
        /// is set together with both holders.
        /// </summary>
        private C1PageHolder _phGrip1;
        private C1PageHolder _phGrip2;
        private bool _gripPHSet;
        /// <summary>
        /// True while a grip is being dragged; UpdateGripBounds then leaves that grip's bounds and
        /// position untouched.
        /// </summary>
        private bool _movingGrip1;
        private bool _movingGrip2;
        private string _tooltip = String.Empty;

        internal PageGridPanel(C1FlexViewerPane fvp)
        {
            _fvp = fvp;
            // The grips are children of this panel but not of Elements, so HitTest and
            // RenderTopLayer handle them separately.
            _grip1 = new TouchGripElement(false);
            _grip2 = new TouchGripElement(true);
            _grip1.SetParent(this);
            _grip2.SetParent(this);
        }

        public override void Dispose()
        {
            // Page holders are dropped first so no later render tries to position the grips being
            // disposed.
            base.Dispose();
            ClearSelPageHolders();
            TouchGripElement grip = _grip1;
            // Both grips are created together and nulled together, so checking _grip1 covers
            // _grip2 as well.
            if (grip != null)
            {
                _grip1 = null;
                grip.SetParent(null);
                grip.Dispose();
                grip = _grip2;
                _grip2 = null;
                grip.SetParent(null);
                grip.Dispose();
            }
        }

        /// <summary>
        /// Hides both grips: HasTopLayer, HitTest and RenderTopLayer all ignore the grips until a
        /// new touch word selection sets the holders again.
        /// </summary>
        internal void ClearSelPageHolders()
        {
            _gripPHSet = false;
            _phGrip1 = null;
            _phGrip2 = null;
        }

        internal bool MovingGrip1
        {
            get { return _movingGrip1; }
            set { _movingGrip1 = value; }
        }

        internal bool MovingGrip2
        {
            get { return _movingGrip2; }
            set { _movingGrip2 = value; }
        }

        internal override bool Focusable
        {
            get { return true; }
        }

        internal override bool HitTestable
        {
            get { return true; }
        }

        internal override bool CanCapture
        {
            get { return true; }
        }

        internal override int Cursor
        {
            get
            {
                // Precedence is select mode, then link cursor mode, then an active drag-pan, then
                // the default value.
                if (_fvp.SelectMouseMode)
                    return 4;
                else if (_fvp.LinkCursorMode)
                    return 1;
                else if (_sv != null)
                    return 3;
                else
                    return 2;
            }
        }

        internal override bool HasTopLayer
        {
            // A top layer is needed only when at least one grip's page is currently realized as a
            // page element.
            get { return _gripPHSet && (_phGrip1.PageElement != null || _phGrip2.PageElement != null); }
        }

        internal override bool SupportsPanning
        {
            get { return true; }
        }

        internal override string ToolTipText
        {
            get { return _tooltip; }
        }

        internal override void OnIsInputKey(DxKeyEventArgs e)
        {
            // Claims keys as input keys so that OnKeyDown receives them; each case mirrors a
            // condition in OnKeyDown.
            switch (e.CombinedKey)
            {
                case DxKeys.Tab:
                // Tab and Escape are claimed only while the outline panel is shown, otherwise they
                // keep their usual focus and dialog behavior.
                case DxKeys.Escape:
                    e.Handled = _fvp.OutlinePanelVisible;
                    break;
                case DxKeys.Control | DxKeys.A:
                    if (_fvp.HasPages && _fvp.SelectMouseMode)
                    {
                        var ds = _fvp.DocumentSource;
                        // Select-all is claimed only when the document can select text in its
                        // current mode.
                        if (!ds.Paginated || ds.Features.SupportsTextSelectionInPaginatedMode)
                            e.Handled = true;
                    }
                    break;
                case DxKeys.Control | DxKeys.E:
                    if (_fvp.CanShowOutlines)
                        e.Handled = true;
                    break;
                case DxKeys.Control | DxKeys.T:
                    if (_fvp.CanShowThumbnails)
                        e.Handled = true;
                    break;
                case DxKeys.Apps:
                case DxKeys.GoBack:
                case DxKeys.GoForward:
                // Combined keys made of button, Alt and Space flags are claimed as they stand so
                // OnKeyDown can map them to history navigation.
                case DxKeys.Alt | DxKeys.Space | DxKeys.MiddleButton | DxKeys.LeftButton:
                case DxKeys.Alt | DxKeys.Space | DxKeys.MiddleButton | DxKeys.LeftButton | DxKeys.RightButton:
                    e.Handled = true;
                    break;
            }
            base.OnIsInputKey(e);
        }

        internal override void OnKeyDown(DxKeyEventArgs e)
        {
            switch (e.CombinedKey)
            {
                case DxKeys.Tab:
                    if (_fvp.OutlinePanelVisible)
                    {
                        // Tab moves focus from the pages to the visible outline panel.
                        _fvp.OutlinePanel.Focus();
                        e.Handled = true;
                    }
                    break;
                case DxKeys.Escape:
                    if (_fvp.OutlinePanelVisible)
                    {
                        _fvp.ShowOutlines = false;
                        e.Handled = true;
                    }
                    break;
                case DxKeys.Control | DxKeys.A:
                    if (_fvp.SelectMouseMode)
                    {
                        _fvp.SelectAll();
                        e.Handled = true;
                    }
                    break;
                case DxKeys.Control | DxKeys.E:
                    if (_fvp.CanShowOutlines)
                    {
                        // The key is consumed even when there are no outlines, so the shortcut
                        // does nothing rather than passing through.
                        if (_fvp.HasOutlines)
                            _fvp.ShowOutlines = !_fvp.ShowOutlines;
                        e.Handled = true;
                    }
                    break;
                case DxKeys.Control | DxKeys.T:
                    if (_fvp.CanShowThumbnails)
                    {
                        // Thumbnails toggle only for paginated documents that have pages, yet the
                        // key is consumed either way.
                        if (_fvp.HasPages && _fvp.Paginated)
                            _fvp.ShowThumbnails = !_fvp.ShowThumbnails;
                        e.Handled = true;
                    }
                    break;
                case DxKeys.Apps:
                case DxKeys.Shift | DxKeys.F10:
                    // Keyboard context menu request; the true flag and zero coordinates come from
                    // the keyboard rather than a pointer location.
                    _fvp.OnContextMenuPopup(true, 0, 0);
                    e.Handled = true;
                    break;

                case DxKeys.GoBack:
                    GoBack(e);
                    break;
                case DxKeys.LeftButton | DxKeys.Alt | DxKeys.Space | DxKeys.MiddleButton:
                    // In right-to-left layout the two button combinations swap back and forward
                    // navigation.
                    if (!RightToLeft)
                        GoBack(e);
                    else
                        GoForward(e);
                    break;
                case DxKeys.GoForward:
                    GoForward(e);
                    break;
                case DxKeys.RightButton | DxKeys.LeftButton | DxKeys.Alt | DxKeys.Space | DxKeys.MiddleButton:
                    if (!RightToLeft)
                        GoForward(e);
                    else
                        GoBack(e);
                    break;
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Consumes the key even when there is no history, so the shortcut has no other effect.
        /// </summary>
        void GoBack(DxKeyEventArgs e)
        {
            if (_fvp.HasBackwardHistory)
                _fvp.NavigateBackward();
            e.Handled = true;
        }

        void GoForward(DxKeyEventArgs e)
        {
            if (_fvp.HasForwardHistory)
                _fvp.NavigateForward();
            e.Handled = true;
        }

        internal override void SetHostControl(IDxHostControl hostControl)
        {
            // The grips sit outside Elements, so they are given the host control explicitly; both
            // grips are checked through _grip1 because they exist together.
            if (_grip1 != null)
            {
                _grip1.SetHostControl(hostControl);
                _grip2.SetHostControl(hostControl);
            }
            base.SetHostControl(hostControl);
        }

        internal override DxElement HitTest(float x, float y)
        {
            if (IsVisible && !EmptyBounds)
            {
                // Grips are tested before pages so a grip lying over text takes the pointer; a
                // grip on an unrealized page is skipped.
                if (_gripPHSet)
                {
                    if (_phGrip1.PageElement != null)
                    {
                        if (_grip1.Bounds.Contains(x, y))
                            return _grip1;
                    }
                    if (_phGrip2.PageElement != null)
                    {
                        if (_grip2.Bounds.Contains(x, y))
                            return _grip2;
                    }
                }

                return base.HitTest(x, y);
            }
            return null;
        }

        /// <summary>
        /// Finds the visible page under a point in panel coordinates, scanning from the last frame
        /// so the topmost frame wins. The point is made frame-local first: with pgpX 300 and a
        /// frame at PixelLeft 120, x becomes 180. Every element is assumed to be a PageFrameElement
        /// holding a PageElement. Returns null when no page contains the point.
        /// </summary>
        PageElement GetPageElement(float pgpX, float pgpY)
        {
            var list = Elements.InnerList;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                var pf = (PageFrameElement)list[i];
                var pe = (PageElement)pf.Content;
                if (pe.IsVisible && !pe.EmptyBounds) // something may have changed since the hit test
                {
                    float x = pgpX - pf.PixelLeft;
                    float y = pgpY - pf.PixelTop;
                    if (pe.Bounds.Contains(x, y))
                        return pe;
                }
            }
            return null;
        }

        internal override void OnPointerEvent(DxPointerEventArgs e)
        {
            var fvp = _fvp;
            // Resolved once per event and shared by all branches; the link click branch resolves
            // it again after handling the link.
            var pageElement = GetPageElement(e.X, e.Y);
            switch (e.EventType)
            {
                case DxPointerEventType.Moved:
                    // With no button down, hovering only refreshes the link cursor and tooltip.
                    if (!e.AnyButton)
                        UpdateLinkMode(fvp, pageElement, e);
                    else if (e.LeftButton)
                    {
                        if (fvp.SelectMouseMode)
                        {
                            RectF bounds;
                            // auto scroll while selecting
                            if (fvp.GetElementBounds(this, true, out bounds))
                            {
                                float hOffset = 0f;
                                float vOffset = 0f;
                                bool hit = false;
                                if (e.ClientX < bounds.Left)
                                {
                                    hOffset = -10;
                                    hit = true;
                                }
                                else if (e.ClientX > bounds.Right)
                                {
                                    hOffset = 10;
                                    hit = true;
                                }
                                if (e.ClientY < bounds.Top)
                                {
                                    vOffset = -10;
                                    hit = true;
                                }
                                else if (e.ClientY > bounds.Bottom)
                                {
                                    vOffset = 10;
                                    hit = true;
                                }
                                if (hit)
                                {
                                    // Horizontal scrolling is mirrored in right-to-left layout.
                                    if (RightToLeft)
                                        hOffset = -hOffset;
                                    var sv = fvp.PageViewer;
                                    sv.SetPixelScrollOffset(sv.PixelHorizontalOffset + hOffset, sv.PixelVerticalOffset + vOffset);
                                }
                            }

                            // Extends the selection from the point stored at press time to the
                            // current point.
                            var pointInfo = PressedPointInfo.Prepare(this, pageElement, e);
                            if (pointInfo != null)
                                fvp.UpdateSelection(pointInfo);

                            e.Handled = true;
                        }
                        else if (fvp.LinkCursorMode)
                        {
                            var info = fvp.PressedInfo;
                            // Movement beyond the click tolerance turns the press into a drag, so
                            // the pending link click is cancelled.
                            if (Math.Abs(e.ClientX - info.ClientX) > Const.MaxClickOffsetX ||
                                Math.Abs(e.ClientY - info.ClientY) > Const.MaxClickOffsetY)
                                fvp.StopLinkCursorMode();
                        }
                        else if (_sv != null)
                        {
                            // Content follows the pointer: with base offset 500, pressed at x 100
                            // and now at x 60, the offset becomes 540; in right-to-left layout it
                            // becomes 460.
                            if (!RightToLeft)
                                _sv.SetPixelScrollOffset(_baseScrollX + _clickedX - e.ClientX, _baseScrollY + _clickedY - e.ClientY);
                            else
                                _sv.SetPixelScrollOffset(_baseScrollX + e.ClientX - _clickedX, _baseScrollY + _clickedY - e.ClientY);
                            e.Handled = true;
                        }
                    }
                    break;

                case DxPointerEventType.Pressed:
                    Focus();
                    if (e.LeftButton)
                    {
                        // Mouse in select mode: a double click selects a word, a single press
                        // clears the selection and stores the anchor point used by later moves.
                        if (fvp.SelectMouseMode && !e.FromTouch)
                        {
                            var info = PressedPointInfo.Prepare(this, pageElement, e);
                            if (info == null)
                                fvp.ClearSelection();
                            else if (e.Clicks == 2)
                                fvp.SelectWord(info);
                            else
                            {
                                fvp.ClearSelection();
                                fvp.PressedInfo = info;
                            }
                            e.Handled = true;
                        }
                        else
                        {
                            // On this touch path the link mode is refreshed at press; otherwise
                            // QueryStatus does it.
                            if (e.FromTouch && TouchProcessor.IsWindows8)
                                UpdateLinkMode(fvp, pageElement, e);
                            if (fvp.LinkCursorMode)
                            {
                                var info = PressedPointInfo.Prepare(this, pageElement, e);
                                if (info != null)
                                    fvp.PressedInfo = info;
                                e.Handled = true;
                            }
                            else if (!e.FromTouch && e.NoKeyModifiers)
                            {
                                _sv = fvp.PageViewer;
                                _clickedX = e.ClientX;
                                _clickedY = e.ClientY;
                                _baseScrollX = _sv.PixelHorizontalOffset;
                                _baseScrollY = _sv.PixelVerticalOffset;
                                e.Handled = true;
                            }
                        }
                    }
                    break;

                case DxPointerEventType.Released:
                    if (e.LeftButton)
                    {
                        if (fvp.SelectMouseMode && !e.FromTouch)
                        {
                            fvp.StopSelection();
                            e.Handled = true;
                        }
                        else if (_sv != null)
                        {
                            // Ending the drag also resets the Cursor value.
                            _sv = null;
                            e.Handled = true;
                        }
                    }
                    break;

                case DxPointerEventType.QueryStatus:
                    // Touch on other systems refreshes link mode here instead of at press.
                    if (e.FromTouch && !TouchProcessor.IsWindows8)
                        UpdateLinkMode(fvp, pageElement, e);
                    if (!fvp.LinkCursorMode)
                    {
                        // Press-and-hold is offered for pen, or for touch when a selection exists,
                        // and only if a context menu handler is present.
                        if (e.FromPen || (e.FromTouch && fvp.HasSelection))
                        {
                            if (fvp.HasContextMenuHandler())
                            {
                                _lastZoom = ActualZoom;
                                e.AllowPressAndHold = true;
                            }
                        }
                    }
                    // QueryStatus is always consumed.
                    e.Handled = true;
                    break;

                case DxPointerEventType.Clicked:
                    if (e.RightButton)
                    {
                        // A touch right-click is dropped if the zoom changed since press-and-hold
                        // was allowed, as after a pinch.
                        if (!e.FromTouch || _lastZoom == ActualZoom)
                        {
                            var pt = new Point(e.ClientX, e.ClientY);
                            // The context menu takes screen coordinates.
                            pt = fvp.PointToScreen(pt);
                            fvp.OnContextMenuPopup(false, pt.X, pt.Y);
                        }
                        e.Handled = true;
                    }
                    else if (e.LeftButton)
                    {
                        if (fvp.LinkCursorMode)
                        {
                            var info = PressedPointInfo.Prepare(this, pageElement, e);
                            if (info != null)
                            {
                                // A link opens only if press and release hit the same area;
                                // handlers of HyperlinkClicked can cancel opening the target.
                                if (fvp.PressedInfo != null && info.Hti.IsSameArea(fvp.PressedInfo.Hti))
                                {
                                    var link = info.Hti.Hyperlink;
                                    if (link != null)
                                    {
                                        var ea = new HyperlinkClickedEventArgs(link);
                                        fvp.OnHyperlinkClicked(ea);
                                        if (!ea.Cancel)
                                            fvp.OpenLinkTarget(link.LinkTarget);
                                    }
                                }
                                // The page and hit info are resolved again after link handling so
                                // the cursor mode matches what is now under the pointer; nothing
                                // hit ends link cursor mode.
                                pageElement = GetPageElement(e.X, e.Y);
                                info = PressedPointInfo.Prepare(this, pageElement, e);
                                if (info != null)
                                    fvp.UpdateCursorMode(info.Hti);
                                else
                                    fvp.StopLinkCursorMode();
                                e.Handled = true;
                            }
                        }
                        else if (e.FromTouch)
                        {
                            // A tap clears an existing selection; otherwise it selects the tapped
                            // word and, if a range results, anchors both grips on that page.
                            if (fvp.HasSelection)
                                fvp.ClearSelection();
                            else if (fvp.HasPages)
                            {
                                var info = PressedPointInfo.Prepare(this, pageElement, e);
                                if (info != null)
                                {
                                    fvp.SelectWord(info);
                                    if (fvp.SelectedRange != null)
                                    {
                                        _phGrip1 = pageElement.PageHolder;
                                        _phGrip2 = pageElement.PageHolder;
                                        _gripPHSet = true;
                                    }
                                }
                            }
                            e.Handled = true;
                        }
                    }
                    break;
            }

            base.OnPointerEvent(e);
        }

        internal override void RenderTopLayer(float offsetX, float offsetY, RectF clipRect)
        {
            // Grip bounds are recomputed on every render so they follow scrolling, zoom and
            // rotation; a grip whose page is not realized is not drawn.
            if (_gripPHSet)
            {
                UpdateGripBounds();
                if (_phGrip1.PageElement != null)
                    _grip1.Render(offsetX, offsetY, clipRect);
                if (_phGrip2.PageElement != null)
                    _grip2.Render(offsetX, offsetY, clipRect);
            }
        }

        internal void UpdateToolTip(string tt)
        {
            _tooltip = tt;
        }

        // isGrip2: true for dragging the tip of right (last) grip
        internal void OnGripMoved(bool isGrip2, float x, float y)
        {
            x -= PixelLeft;
            y -= PixelTop;

            RectF rect;
            var pageElement = GetPageElement(x, y);
            if (pageElement != null && GetChildBounds(pageElement, false, out rect))
            {
                var ph = pageElement.PageHolder;
                x = (x - rect.Left) / ActualZoom - (float)_touchOffsetX;
                y = (y - rect.Top) / ActualZoom - (float)_touchOffsetY;
                var pos = ph.HitTest(x, y).TextPosition;
                if (pos != null)
                {
                    var fvp = (C1FlexViewerPane)HostControl;
                    var r = fvp.DocumentSource.GetDocumentRange(isGrip2 ? _pos1 : pos, isGrip2 ? pos : _pos2, fvp.Graphics);

                    if (r != null)
                    {
                        if (!isGrip2)
                        {
                            // The grip is re-anchored to the page holding its new position, so it
                            // can move across pages.
                            _phGrip1 = ph;
                            _pos1 = pos;
                        }
                        else
                        {
                            _phGrip2 = ph;
                            _pos2 = pos;
                        }
                        fvp.SelectedRange = r;
                    }
                }
            }
        }

        /// <summary>
        /// Places both grips at the maximum corners of the selection's start and end characters,
        /// converted to device pixels. Requires both page holders to be non-null, which holds
        /// whenever _gripPHSet is true. With no selected range it hides the grips.
        /// </summary>
        private void UpdateGripBounds()
        {
            const float gripOuterRadius = GripOuterRadius;

            // assume _phGrip1 and _phGrip2 are not null

            var fvp = (C1FlexViewerPane)HostControl;
            var selRange = fvp.SelectedRange;
            BeldaTorTextPosition start = null;
            BeldaTorTextPosition end = null;

            if (selRange != null)
                selRange.GetPositions(out start, out end);
            if (start == null || end == null)
            {
                ClearSelPageHolders();
                return;
            }

            // When a drag carries one grip past the other, its position becomes the opposite range
            // end; all per-grip state is swapped so grip1 again marks the start.
            if (_pos1 == end || _pos2 == start)
            {
                // swap grips
                var g = _grip2;
                _grip2 = _grip1;
                _grip1 = g;
                _grip1.IsGrip2 = false;
                _grip2.IsGrip2 = true;
                var m = _movingGrip2;
                _movingGrip2 = _movingGrip1;
                _movingGrip1 = m;
                var pos = _pos2;
                _pos2 = _pos1;
                _pos1 = pos;
                var ph = _phGrip2;
                _phGrip2 = _phGrip1;
                _phGrip1 = ph;
            }

            var c = start.PageCoords;
            var cx = c.Max.X;
            var cy = c.Max.Y;
            // The touch offset is the average of a third of the start and end character sizes:
            // widths 6 and 9 give (2 + 3) / 2 = 2.5.
            _touchOffsetX = (c.Max.X - c.Min.X) / 3;
            _touchOffsetY = (c.Max.Y - c.Min.Y) / 3;
            c = end.PageCoords;
            var dx = c.Max.X;
            var dy = c.Max.Y;
            _touchOffsetX += (c.Max.X - c.Min.X) / 3;
            _touchOffsetY += (c.Max.Y - c.Min.Y) / 3;
            _touchOffsetX *= 0.5;
            _touchOffsetY *= 0.5;
            // treat the units
            var u = _phGrip1.Page.Document.MeasurementUnits;
            // Character coordinates are converted to Dip before scaling by zoom; the document
            // units are read from grip1's page.
            if (u != UnitTypeEnum.Dip)
            {
                _touchOffsetX = Unit.Convert(_touchOffsetX, u, UnitTypeEnum.Dip);
                _touchOffsetY = Unit.Convert(_touchOffsetY, u, UnitTypeEnum.Dip);
                cx = Unit.Convert(cx, u, UnitTypeEnum.Dip);
                cy = Unit.Convert(cy, u, UnitTypeEnum.Dip);
                dx = Unit.Convert(dx, u, UnitTypeEnum.Dip);
                dy = Unit.Convert(dy, u, UnitTypeEnum.Dip);
            }
            var z = ActualZoom;
            // The radius is scaled by DxConst.DpiK: 12.5 * 1.5 gives 18.75, a 37.5-pixel grip box.
            var gor = gripOuterRadius * DxConst.DpiK;
            RectF rect;
            if (!_movingGrip1 && _phGrip1.PageElement != null && GetChildBounds(_phGrip1.PageElement, false, out rect))
            {
                // Child bounds are moved to the coordinate space used by the grips, which
                // OnGripMoved undoes.
                rect.Offset(PixelLeft, PixelTop);
                switch (fvp.EffectiveRotateView)
                {
                    case FlexViewerRotateView.Rotation90Clockwise:
                        // 90 degrees clockwise maps (x, y) to (height - y, x): on an 800-high page
                        // (100, 50) becomes (750, 100).
                        double temp = _phGrip1.PageHeight - cy;
                        cy = cx;
                        cx = temp;
                        break;
                    case FlexViewerRotateView.Rotation90CounterClockwise:
                        double right1 = _phGrip1.PageWidth - cx;
                        cx = cy;
                        cy = right1;
                        break;
                    case FlexViewerRotateView.Rotation180:
                        cx = _phGrip1.PageWidth - cx;
                        cy = _phGrip1.PageHeight - cy;
                        break;
                }
                cx = cx * z + rect.Left;
                cy = cy * z + rect.Top;
                // The grip box is centered horizontally on the point and hangs below it by twice
                // the radius.
                _grip1.Bounds = new RectF
                {
                    Left = (float)cx - gor,
                    Top = (float)cy,
                    Right = (float)cx + gor,
                    Bottom = (float)cy + gor + gor,
                };
                // _pos1 is refreshed here only for a grip not being dragged; a dragged grip keeps
                // the position set by OnGripMoved.
                _pos1 = start;
            }
            // Same placement for grip2 at the range end, using its own page holder and rotation.
            if (!_movingGrip2 && _phGrip2.PageElement != null && GetChildBounds(_phGrip2.PageElement, false, out rect))
            {
                rect.Offset(PixelLeft, PixelTop);
                switch (fvp.EffectiveRotateView)
                {
                    case FlexViewerRotateView.Rotation90Clockwise:
                        double temp = _phGrip2.PageHeight - dy;
                        dy = dx;
                        dx = temp;
                        break;
                    case FlexViewerRotateView.Rotation90CounterClockwise:
                        double right1 = _phGrip2.PageWidth - dx;
                        dx = dy;
                        dy = right1;
                        break;
                    case FlexViewerRotateView.Rotation180:
                        dx = _phGrip2.PageWidth - dx;
                        dy = _phGrip2.PageHeight - dy;
                        break;
                }
                dx = dx * z + rect.Left;
                dy = dy * z + rect.Top;
                _grip2.Bounds = new RectF
                {
                    Left = (float)dx - gor,
                    Top = (float)dy,
                    Right = (float)dx + gor,
                    Bottom = (float)dy + gor + gor,
                };
                _pos2 = end;
            }
        }

        /// <summary>
        /// Refreshes the tooltip and link cursor mode from what lies under the pointer; it does
        /// nothing while there is no document or it is busy.
        /// </summary>
        private void UpdateLinkMode(C1FlexViewerPane fvp, PageElement pageElement, DxPointerEventArgs e)
        {
            var doc = fvp.DocumentSource;
            if (doc != null && !doc.IsBusy)
            {
                var info = PressedPointInfo.Prepare(this, pageElement, e);
                // No hit, a busy pane or no pages all end link cursor mode.
                if (info == null || fvp.BusyInternal || !fvp.HasPages)
                {
                    fvp.StopLinkCursorMode();
                    return;
                }
                UpdateToolTip(info.Hti.ToolTip);
                fvp.UpdateCursorMode(info.Hti);
            }
        }
    }
}
