/*
 * Continues mouse drags on each timer tick (panning, extending a selection, rubber-band zoom and
 * margin resizing), hit-tests and measures the gaps between rows and columns of pages, picks the
 * next zoom factor, and fills the pane's tooltip table. It also replaces the shown document. The
 * Document setter applies a value at once, or while the pane is busy parks it and polls on a 200
 * ms timer until it can be applied. Applying a document saves the state of the current visited
 * document, swaps _docHandler through SetDocument, then records a new visited-document entry. The
 * visited-document list is capped by HistoryOptions.MaxVisitedDocuments, and virtual hooks let
 * event subscribers cancel additions or supply saved documents. The drag code shares
 * _mouseOpInProgress, _mouseOpStartPos, _mouseOpCurrPos and _scrollPosition, and the gap code
 * reads the _pageDescs row-by-column grid.
 */
using System;
using System.Windows.Forms;
namespace C1.Win.FenleVel
{
    using System.Reflection;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.ComponentModel.Design;
    using System.Threading;
    using System.Collections.Generic;
    using System.Media;
    using C1.FenleVel;
    using C1.Win.C1DX;
    using C1.Win.FenleVel.AreaModel;
    using C1.Win.FenleVel.Design;
    using C1.Win.C1Themes.Shared;
    using C1.Util.Licensing;

    /// <summary>
    /// Represents the basic FenleVel control.
    /// This control shows the preview of the associated document. To add functionality,
    /// other FenleVel components can be connected to this control.
    /// </summary>
    public partial class FenleVelPane : Panel,
    INotifyPropertyChanged,
    ISupportInitialize, C1.FenleVel.ICollectionOwner, IC1WmComponentChanged,
    IC1ThemeControl
    {
        #region Private Members

        /// <summary>
        /// Advances whatever drag is in progress by one step, so auto-scrolling and rubber-band
        /// redraws continue even when the mouse does not move; _mouseTimerBlock drops a tick that
        /// arrives while a previous one is still running.
        /// </summary>
        void _mouseTimer_Tick(object sender, EventArgs e)
        {
            if (_mouseTimerBlock)
                return;
            _mouseTimerBlock = true;

            // terminate current mouse operation if focus is not on preview
            // (desktop may be locked, mouse unplugged, etc.)
            if (!Focused && !DesignMode)
            {
                // Outside design mode, losing focus ends the drag instead of letting it keep
                // scrolling.
                _finishMouseOp(true);
            }
            else
            {
                int scrollX, scrollY;

                // Operation kinds without a case here do nothing on a tick.
                switch (_mouseOpInProgress)
                {
                    default:
                        break;

                    case MouseOpEnum.Pan:

                        // continues panning
                        WorldDirectionFlags oldWorlDir = _panWorldDir;
                        // Direction is rebuilt from scratch every tick; the cursor is only reset
                        // when the combined direction differs from the previous tick.
                        _panWorldDir = WorldDirectionFlags.None;

                        // The scroll step is half the pointer's offset from the drag start, so
                        // panning speeds up the farther the mouse is moved. For example, start Y
                        // 100 and current Y 140 give scrollY 20 and North/South set to South,
                        // provided c_mouseMarkerRadius is under 40; inside the radius the axis
                        // does not scroll.
                        scrollX = 0; scrollY = 0; // even if scrollbars are disabled
                        if (_vscrollbar.Enabled)
                        {
                            // Integer division truncates toward zero, so an offset of -3 gives -1
                            // and an offset of 1 gives 0.
                            scrollY = (_mouseOpCurrPos.Y - _mouseOpStartPos.Y) / 2;
                            if (_mouseOpCurrPos.Y < _mouseOpStartPos.Y - c_mouseMarkerRadius)
                                _panWorldDir = WorldDirectionFlags.North;
                            else if (_mouseOpCurrPos.Y > _mouseOpStartPos.Y + c_mouseMarkerRadius)
                                _panWorldDir = WorldDirectionFlags.South;
                            else
                                scrollY = 0;
                        }
                        if (_hscrollbar.Enabled)
                        {
                            scrollX = (_mouseOpCurrPos.X - _mouseOpStartPos.X) / 2;
                            // West and East are OR-ed onto North or South, so a diagonal drag
                            // yields a combined direction.
                            if (_mouseOpCurrPos.X < _mouseOpStartPos.X - c_mouseMarkerRadius)
                                _panWorldDir |= WorldDirectionFlags.West;
                            else if (_mouseOpCurrPos.X > _mouseOpStartPos.X + c_mouseMarkerRadius)
                                _panWorldDir |= WorldDirectionFlags.East;
                            else
                                scrollX = 0;
                        }

                        if (_panWorldDir != oldWorlDir)
                            _setCursor();

                        // Scroll happens before the marker is redrawn, so the marker is painted
                        // over the scrolled content.
                        _scroll(scrollX, scrollY, true);
                        _drawPanMarker();
                        break;

                    // Auto-scrolls when the pointer is outside the view, then grows the selection
                    // to the pointer.
                    case MouseOpEnum.Select:
                        _scrollToOutsideMouse(_mouseOpCurrPos, true);
                        _extendSelectionToPoint(_mouseOpCurrPos);
                        break;

                    case MouseOpEnum.ZoomIn:
                    case MouseOpEnum.ZoomOut:

                        // continues drawing of zoom rect (if any)
                        _drawZoomRect(RubberDrawOp.Erase);
                        PointF oldScrollPos = _scrollPosition;
                        _scrollToOutsideMouse(_mouseOpCurrPos, false);
                        // The change in scroll position is in document units and becomes pixels
                        // when multiplied by ZoomFactor. For example, a change of 12.5 at zoom 2
                        // gives 25 pixels, and the start point is shifted by that many pixels.
                        scrollX = (int)Math.Round((_scrollPosition.X - oldScrollPos.X) * ZoomFactor);
                        scrollY = (int)Math.Round((_scrollPosition.Y - oldScrollPos.Y) * ZoomFactor);
                        _mouseOpStartPos.Offset(scrollX, scrollY);
                        _drawZoomRect(RubberDrawOp.Draw);
                        break;

                    case MouseOpEnum.MarginResize:
                        // continues resizing of margins (if any)
                        _drawMarginResizeLine(RubberDrawOp.Erase);
                        oldScrollPos = _scrollPosition;
                        // Only the coordinate along the resize axis comes from the mouse; the
                        // other one is taken from the preview's origin, so only the resize axis
                        // feeds the auto-scroll.
                        _scrollToOutsideMouse(_marginResizer.TopBottom ? new Point(PreviewRectangle.X, _mouseOpCurrPos.Y)
                            : new Point(_mouseOpCurrPos.X, PreviewRectangle.Y), false);
                        scrollX = (int)Math.Round((_scrollPosition.X - oldScrollPos.X) * ZoomFactor);
                        scrollY = (int)Math.Round((_scrollPosition.Y - oldScrollPos.Y) * ZoomFactor);
                        _mouseOpStartPos.Offset(scrollX, scrollY);
                        // Uses whichever scroll delta is nonzero: X when the view scrolled
                        // sideways, otherwise Y.
                        _marginResizer.Offset(scrollX == 0 ? scrollY : scrollX);
                        // Equality with Keys.Alt means Alt alone sets the alternate mode; Alt
                        // combined with Shift or Ctrl does not.
                        _mouseOpAltMode = (ModifierKeys == Keys.Alt);
                        _drawMarginResizeLine(RubberDrawOp.Draw);
                        break;
                }
            }

            _mouseTimerBlock = false;
        }

        /// <summary>
        /// Reports which gap kinds, limited to the flags in test, contain the client point p. Gaps
        /// are the strips between page rows (Horizontal) and between page columns (Vertical),
        /// measured in page-view coordinates. Strips thinner than WIDE are widened so they stay
        /// easy to hit. WIDE is six screen pixels expressed in page-view units: at zoom 2 it is 3,
        /// at zoom 0.5 it is 12, and at zoom 4 the cast truncates 1.5 to 1.
        /// </summary>
        HideMarginsFlags _testClientPointInGap(Point p, HideMarginsFlags test)
        {
            int WIDE = (int)(6d / ZoomFactor);
            HideMarginsFlags res = HideMarginsFlags.None;
            // A point outside the preview rectangle never counts as a gap.
            if (!PreviewRectangle.Contains(p))
                return res;
            p = _clientToPageView(p);

            int firstRowIdx = _visibleRowIdx;
            // Clamps to the grid's row count, since the visible span can extend past the last row.
            int lastRowIdx = Math.Min(firstRowIdx + _visibleRowCount, _pageDescs.GetLength(0));

            if ((test & HideMarginsFlags.Horizontal) != 0)
            {
                // For the first row the strip starts at -_pagesOffset.Y so it covers the band
                // above the first page; for a later first visible row it starts at 0.
                float top = firstRowIdx == 0 ? -_pagesOffset.Y : 0;
                for (int r = firstRowIdx; r < lastRowIdx; r++)
                {
                    PageDesc pd = null;
                    // it is done this way for a reason: if each row had extra pages,
                    // we would find another pd, and would display gaps multiple times
                    for (int c = 0; c < _pageDescs.GetLength(1); c++)
                    {
                        pd = _pageDescs[r, c];
                        if (pd != null) break;
                    }
                    // A row with no page at all ends the test and returns None.
                    if (pd == null)
                        return HideMarginsFlags.None;
                    // The strip spans the whole page area plus _pagesOffset.X on each side, from
                    // the previous row's bottom down to this row's top.
                    RectangleF rowBetween = new RectangleF(-_pagesOffset.X, top, _maxSize.Width + _pagesOffset.X * 2, pd.PreviewRect.Top - top);
                    // Inflate(0, h) grows by h above and below; WIDE / 2 is integer division, so
                    // WIDE 5 adds 2 on each side.
                    if (rowBetween.Height < WIDE)
                        rowBetween.Inflate(0, (float)(WIDE / 2));
                    if (rowBetween.Contains(p))
                    {
                        res |= HideMarginsFlags.Horizontal;
                        break;
                    }
                    top = pd.PreviewRect.Bottom;
                    if (r + 1 == lastRowIdx)
                    {
                        // Below the last visible row a strip with a large fixed height catches
                        // every point under the pages.
                        rowBetween = new RectangleF(-_pagesOffset.X, pd.PreviewRect.Bottom, _maxSize.Width + _pagesOffset.X * 2, 0x40000000);
                        if (rowBetween.Height < WIDE)
                            rowBetween.Inflate(0, (float)(WIDE / 2));
                        if (rowBetween.Contains(p))
                        {
                            res |= HideMarginsFlags.Horizontal;
                            break;
                        }
                    }
                }
            }
            if ((test & HideMarginsFlags.Vertical) != 0)
            {
                // Unlike the row case, top is positive here, and the column strip runs from -top
                // with height _maxSize.Height + 2 * top.
                float top = firstRowIdx == 0 ? _pagesOffset.Y : 0;
                float left = -_pagesOffset.X;
                // Columns are scanned over all grid rows, not just the visible ones.
                for (int c = 0; c < _pageDescs.GetLength(1); c++)
                {
                    // it is done this way for a reason: if each column had extra pages,
                    // we would find another pd, and would display gaps multiple times
                    PageDesc pd = null;
                    for (int r = 0; r < _pageDescs.GetLength(0); r++)
                    {
                        pd = _pageDescs[r, c];
                        if (pd != null) break;
                    }
                    // A column with no page ends the test with None, which also discards a
                    // Horizontal flag found above.
                    if (pd == null)
                        return HideMarginsFlags.None;
                    RectangleF colBetween = new RectangleF(left, -top, pd.PreviewRect.Left - left, _maxSize.Height + top * 2);
                    if (colBetween.Width < WIDE)
                        colBetween.Inflate((float)(WIDE / 2), 0);
                    if (colBetween.Contains(p))
                    {
                        res |= HideMarginsFlags.Vertical;
                        break;
                    }
                    left = pd.PreviewRect.Right;
                    // After the last column, a strip reaching far to the right catches points
                    // beyond the pages.
                    if (c + 1 == _pageDescs.GetLength(1))
                    {
                        colBetween = new RectangleF(pd.PreviewRect.Right, -top, 0x40000000, _maxSize.Height + top * 2);
                        if (colBetween.Width < WIDE)
                            colBetween.Inflate((float)(WIDE / 2), 0);
                        if (colBetween.Contains(p))
                        {
                            res |= HideMarginsFlags.Vertical;
                            break;
                        }
                    }
                }
            }
            return res;
        }

        #region _drawZoomRect
        /// <summary>
        /// Draws, erases or ends the zoom rubber-band between _mouseOpStartPos and _mouseOpCurrPos
        /// in screen coordinates. With _useReversibleDraw the lines are inverted on screen, so Draw
        /// and Erase are the same call and rdo is ignored. Otherwise a RubberPainter is created on
        /// the first Draw or Erase and released on End. Either way, callers must erase with the
        /// same endpoints they drew with.
        /// </summary>
        void _drawZoomRect(RubberDrawOp rdo)
        {
            Point start = PointToScreen(_mouseOpStartPos);
            Point end = PointToScreen(_mouseOpCurrPos);
            if (_useReversibleDraw)
            {
                // Corners are normalised because the drag can go in any direction, and the edge
                // rectangles below need non-negative sizes.
                if (start.X > end.X)
                {
                    int tmp = start.X;
                    start.X = end.X;
                    end.X = tmp;
                }
                if (start.Y > end.Y)
                {
                    int tmp = start.Y;
                    start.Y = end.Y;
                    end.Y = tmp;
                }
                // Each edge is a zero-thickness rectangle, so intersecting it with the preview's
                // screen rectangle clips the line to the preview area.
                Rectangle rectTop = new Rectangle(start.X, start.Y, end.X - start.X, 0);
                Rectangle rectRight = new Rectangle(end.X, start.Y, 0, end.Y - start.Y);
                Rectangle rectLeft = new Rectangle(start.X, start.Y, 0, end.Y - start.Y);
                Rectangle rectBottom = new Rectangle(start.X, end.Y, end.X - start.X, 0);

                Rectangle client = RectangleToScreen(PreviewRectangle);
                rectTop.Intersect(client);
                rectRight.Intersect(client);
                rectLeft.Intersect(client);
                rectBottom.Intersect(client);

                // Inverted lines cancel out when drawn twice, which is what lets the same code
                // serve as Erase.
                ControlPaint.DrawReversibleLine(rectTop.Location
                            , new Point(rectTop.Right, rectTop.Y), c_invertColor);
                ControlPaint.DrawReversibleLine(rectRight.Location
                            , new Point(rectRight.X, rectRight.Bottom), c_invertColor);
                ControlPaint.DrawReversibleLine(rectLeft.Location
                            , new Point(rectLeft.X, rectLeft.Bottom), c_invertColor);
                ControlPaint.DrawReversibleLine(rectBottom.Location
                            , new Point(rectBottom.Right, rectBottom.Y), c_invertColor);
            }
            else
            {
                switch (rdo)
                {
                    case RubberDrawOp.Erase:
                    case RubberDrawOp.Draw:
                        if (_rubberPainter == null)
                        {
                            _rubberPainter = new Util.RubberPainter();
                            _rubberPainter.DrawBegin(RectangleToScreen(PreviewRectangle)); // clients moves, so rubber dc is tied to screen
                        }
                        _rubberPainter.DrawRectangle(start, end);
                        break;
                    // End releases the painter; the next Draw or Erase creates a fresh one tied to
                    // the preview's current screen position.
                    case RubberDrawOp.End:
                        if (_rubberPainter != null)
                        {
                            _rubberPainter.Dispose();
                            _rubberPainter = null;
                        }

                        break;
                }
            }
        }
        #endregion _drawZoomRect
        #region _nextZoomFactor
        /// <summary>
        /// Without ZoomSteps, the factor moves by 10% and is clamped to
        /// MinZoomFactor..MaxZoomFactor; for example, 1.0 becomes 1.1 or 0.9. With ZoomSteps, the
        /// scan expects ascending steps and returns the last step below the current factor or the
        /// first step above it. With steps {0.5, 1, 2}, a factor of 1.5 goes to 2 or 1. Beyond the
        /// last step, or below the first, the current factor is returned unchanged, and steps are
        /// not clamped.
        /// </summary>
        double _nextZoomFactor(bool zoomIn)
        {
            double cur = ZoomFactor;
            if (ZoomSteps == null)
            {
                return Math.Min(Math.Max(ZoomFactor * (zoomIn ? 1.1 : 0.9),
                    MinZoomFactor), MaxZoomFactor);
            }

            double downStep = cur;
            double upStep = cur;
            foreach (float step in ZoomSteps)
            {
                if (cur > step) downStep = step;
                else if (cur < step) { upStep = step; break;}
            }
            return zoomIn ? upStep : downStep;
        }
        #endregion _nextZoomFactor
        #region history event handlers

        /// <summary>
        /// Any change inside HistoryOptions is reported as a change of the HistoryOptions property
        /// itself.
        /// </summary>
        void _historyOptions_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("HistoryOptions");
        }
        #endregion history event handlers
        #region print options event handlers
        void _printOptions_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // While _inPageLayout is nonzero the relayout is skipped, so a batch of print-option
            // changes inside a layout section does not relayout on every change.
            if (_inPageLayout == 0)
                _updatePreviewLayout();
        }
        #endregion
        #region _toolTip_GetToolTips
        /// <summary>
        /// Fills the tooltip table keyed by cursor operation. In RplMode a single tooltip keyed by
        /// the pane replaces every per-cursor entry. Otherwise the hide and show margin texts
        /// depend on whether a single click or a double click toggles margins, and the four
        /// resize-margin texts are always added.
        /// </summary>
        void _toolTip_GetToolTips(object sender, PreviewToolTip.GetToolTipsEventArgs e)
        {
            if (RplMode)
            {
                e.ToolTips[this] = RplToolTip;
                return;
            }
            else if (CompatibilityOptions.HideMarginsOnSingleClick)
            {
                e.ToolTips[CursorOpEnum.HideMarginsHorz] = Strings.PreviewPaneToolTips.HideMarginsHorz;
                e.ToolTips[CursorOpEnum.HideMarginsVert] = Strings.PreviewPaneToolTips.HideMarginsVert;
                e.ToolTips[CursorOpEnum.HideMarginsAll] = Strings.PreviewPaneToolTips.HideMarginsAll;
                e.ToolTips[CursorOpEnum.ShowMarginsHorz] = Strings.PreviewPaneToolTips.ShowMarginsHorz;
                e.ToolTips[CursorOpEnum.ShowMarginsVert] = Strings.PreviewPaneToolTips.ShowMarginsVert;
                e.ToolTips[CursorOpEnum.ShowMarginsAll] = Strings.PreviewPaneToolTips.ShowMarginsAll;
            }
            else
            {
                e.ToolTips[CursorOpEnum.HideMarginsHorz] = Strings.PreviewPaneToolTips.DoubleClickToHideMarginsHorz;
                e.ToolTips[CursorOpEnum.HideMarginsVert] = Strings.PreviewPaneToolTips.DoubleClickToHideMarginsVert;
                e.ToolTips[CursorOpEnum.HideMarginsAll] = Strings.PreviewPaneToolTips.DoubleClickToHideMarginsAll;
                e.ToolTips[CursorOpEnum.ShowMarginsHorz] = Strings.PreviewPaneToolTips.DoubleClickToShowMarginsHorz;
                e.ToolTips[CursorOpEnum.ShowMarginsVert] = Strings.PreviewPaneToolTips.DoubleClickToShowMarginsVert;
                e.ToolTips[CursorOpEnum.ShowMarginsAll] = Strings.PreviewPaneToolTips.DoubleClickToShowMarginsAll;
            }
            e.ToolTips[CursorOpEnum.ResizeMarginTop] = Strings.PreviewPaneToolTips.ResizeMarginTop;
            e.ToolTips[CursorOpEnum.ResizeMarginBottom] = Strings.PreviewPaneToolTips.ResizeMarginBottom;
            e.ToolTips[CursorOpEnum.ResizeMarginLeft] = Strings.PreviewPaneToolTips.ResizeMarginLeft;
            e.ToolTips[CursorOpEnum.ResizeMarginRight] = Strings.PreviewPaneToolTips.ResizeMarginRight;
        }
        #endregion _toolTip_GetToolTips

        #endregion Private Members

        #region Events

        // the accessors are not obfuscated because Winforms compares event subscribers (Delegates) by their names
        private event C1WmComponentChangedHandler _c1wmComponentChangedHandler;

        /// <summary>
        /// Subscribers are kept in the private delegate field through Delegate.Combine and
        /// Delegate.Remove; DefWndProc invokes them.
        /// </summary>
        event C1WmComponentChangedHandler IC1WmComponentChanged.C1WmComponentChangedHandler
        {
            [Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            add
            {
                _c1wmComponentChangedHandler = (C1WmComponentChangedHandler)Delegate.Combine(_c1wmComponentChangedHandler, value);
            }

            [Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            remove
            {
                _c1wmComponentChangedHandler = (C1WmComponentChangedHandler)Delegate.Remove(_c1wmComponentChangedHandler, value);
            }
        }
        #endregion Events

        #region Methods

        #region IC1WmComponentChanged Members

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        object IC1WmComponentChanged.GetService(Type type)
        {
            // Forwards to the component's own GetService, so callers of the interface get the same
            // services as the site.
            return GetService(type);
        }

        #endregion

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void DefWndProc(ref Message m)
        {
            // Message 0x500 is handled entirely here: subscribers get the pane as both arguments,
            // and the message never reaches base.DefWndProc. Every other message gets default
            // processing.
            if (m.Msg == 0x500)
            {
                if (_c1wmComponentChangedHandler != null)
                    _c1wmComponentChangedHandler(this, this);
            }
            else
            {
                base.DefWndProc(ref m);
            }
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool MarginResizeHitTest(Point clientPtr)
        {
            // The vertical ruler is tested first; a hit on a ruler only counts if a margin resizer
            // can be built at that coordinate.
            if (VertPageRulerRectangle.Contains(clientPtr))
                return _makeVertMarginResizer(clientPtr.Y) != null;
            if (HorzPageRulerRectangle.Contains(clientPtr))
                return _makeHorzMarginResizer(clientPtr.X) != null;
            return false;
        }

        internal MouseOpEnum MouseOpInProgress
        {
            [Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            get { return _mouseOpInProgress; }
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal PageDesc PageDescOfVisiblePage(int pageIdx)
        {
            return _pageDescOfVisiblePage(pageIdx);
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal PointF DocumentToClient(PageDesc pageDesc, PointF ptPage)
        {
            return _documentToClient(pageDesc, ptPage);
        }

        /// <summary>
        /// Converts the two opposite corners separately and rebuilds the rectangle from them, so
        /// the result follows the point conversion exactly.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal RectangleF DocumentToClient(PageDesc pageDesc, RectangleF rcPage)
        {
            PointF p1 = _documentToClient(pageDesc, rcPage.Location);
            PointF p2 = _documentToClient(pageDesc, new PointF(rcPage.Right, rcPage.Bottom));
            return RectangleF.FromLTRB(p1.X, p1.Y, p2.X, p2.Y);
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void GetPageBody(int pageIdx, out RectangleF bounds)
        {
            SizeF pageSize;
            float topMargin, bottomMargin;
            // The layout's bounds are shrunk by the top and bottom margins. For example, Y 50,
            // height 700, topMargin 20 and bottomMargin 30 give Y 70 and height 650.
            _docHandler.GetPageLayout(pageIdx, out pageSize, out bounds, out topMargin, out bottomMargin);
            bounds.Y += topMargin;
            bounds.Height -= topMargin + bottomMargin;
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void GetPageMargins(int pageIdx, out RectangleF left, out RectangleF top, out RectangleF right, out RectangleF bottom)
        {
            SizeF pageSize;
            RectangleF bounds;
            float topMargin, bottomMargin;
            // Builds the four margin rectangles around the page body in page coordinates. For
            // example, a page of 850x1100 with bounds (75,100,700,900) and zero margins gives left
            // (0,0,75,1100), right (775,0,75,1100), top (75,0,700,100) and bottom
            // (75,1000,700,100).
            _docHandler.GetPageLayout(pageIdx, out pageSize, out bounds, out topMargin, out bottomMargin);

            // When _hidingHorzMargins is set, the left and right strips cover only the body's
            // vertical extent; otherwise they cover the full page height. The right strip copies
            // left's Y and height either way.
            if (_hidingHorzMargins)
            {
                left = new RectangleF(0, bounds.Top + topMargin, bounds.Left, bounds.Height - topMargin - bottomMargin);
            }
            else
            {
                left = new RectangleF(0, 0, bounds.Left, pageSize.Height);
            }
            right = new RectangleF(bounds.Right, left.Y, pageSize.Width - bounds.Right, left.Height);
            top = new RectangleF(bounds.Left, 0, bounds.Width, bounds.Top + topMargin);
            bottom = new RectangleF(bounds.Left, bounds.Bottom - bottomMargin, bounds.Width, pageSize.Height - bounds.Bottom + bottomMargin);
        }

        #region GetPageGaps

        /// <summary>
        /// Returns the gaps between visible page rows as client rectangles clipped to
        /// PreviewRectangle, or with vertical set, the pieces of the column gaps that lie between
        /// consecutive row gaps.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal Rectangle[] GetPageGaps(bool vertical)
        {
            List<Rectangle> rows = new List<Rectangle>();
            List<Rectangle> cols = new List<Rectangle>();

            // Row and column gaps are built in page-view coordinates, converted to client
            // coordinates, and dropped by _addGap when they miss the preview.
            Rectangle clientRc = PreviewRectangle;

            int firstRowIdx = _visibleRowIdx;
            int lastRowIdx = Math.Min(firstRowIdx + _visibleRowCount, _pageDescs.GetLength(0));
            int colCount = _pageDescs.GetLength(1);
            //
            float top = firstRowIdx == 0 ? -_pagesOffset.Y : 0;
            for (int r = firstRowIdx; r < lastRowIdx; r++)
            {
                PageDesc pd = null;
                // it is done this way for a reason: if each row had extra pages,
                // we would find another pd, and would display gaps multiple times
                for (int c = 0; c < colCount; c++)
                {
                    pd = _pageDescs[r, c];
                    if (pd != null) break;
                }
                // Unlike the hit test, an empty row only stops the scan and keeps the gaps already
                // found.
                if (pd == null)
                    break;
                // The strip is given a huge width so that, after clipping, it spans the whole
                // preview width.
                _addGap(rows, _pageViewToClient(new RectangleF(-0x40000000, top,
                    0x7fffffff, pd.PreviewRect.Top - top)), clientRc);
                top = pd.PreviewRect.Bottom;
                if (r + 1 == lastRowIdx)
                {
                    _addGap(rows, _pageViewToClient(new RectangleF(-0x40000000, pd.PreviewRect.Bottom,
                        0x7fffffff, 0x7fffffff)), clientRc);
                }
            }
            //
            float left = -_pagesOffset.X;
            for (int c = 0; c < colCount; c++)
            {
                PageDesc pd = null;
                // it is done this way for a reason: if each column had extra pages,
                // we would find another pd, and would display gaps multiple times
                for (int r = 0; r < lastRowIdx; r++)
                {
                    pd = _pageDescs[r, c];
                    if (pd != null) break;
                }
                if (pd == null)
                    break;
                _addGap(cols, _pageViewToClient(new RectangleF(left, -0x40000000, pd.PreviewRect.Left - left,
                    0x7fffffff)), clientRc);
                left = pd.PreviewRect.Right;
                if (c + 1 == colCount)
                {
                    _addGap(cols, _pageViewToClient(new RectangleF(left, -0x40000000,
                        0x7fffffff, 0x7fffffff)), clientRc);
                }
            }
            // intersect all
            for (int i = 0; i < rows.Count; i++)
                rows[i] = Rectangle.Intersect(rows[i], clientRc);
            for (int i = 0; i < cols.Count; i++)
                cols[i] = Rectangle.Intersect(cols[i], clientRc);
            // outcome
            if (vertical)
            {
                // For every row gap and every column gap, a piece is built in the column's X range
                // starting at the row gap's bottom. Its height reaches the next row gap's top, for
                // example a bottom at 40 and a next top at 300 give 260; for the last row gap the
                // column's own height is used.
                List<Rectangle> res = new List<Rectangle>();
                for (int r = 0; r < rows.Count; r++)
                {
                    Rectangle rrow = rows[r];
                    for (int c = 0; c < cols.Count; c++)
                    {
                        int thisHeight;
                        if (r + 1 < rows.Count)
                            thisHeight = rows[r + 1].Top - rows[r].Bottom;
                        else
                            thisHeight = cols[c].Height;

                        res.Add(new Rectangle(cols[c].Left, rrow.Bottom, cols[c].Width,
                                thisHeight));
                    }
                }
                return res.ToArray();
            }
            return rows.ToArray();
        }

        /// <summary>
        /// Rectangle.Intersect yields Rectangle.Empty when there is no overlap, and only such
        /// results are skipped; a strip that just touches the client edge may still be added with
        /// zero width or height.
        /// </summary>
        void _addGap(List<Rectangle> gaps, Rectangle gap, Rectangle client)
        {
            Rectangle rc = Rectangle.Intersect(gap, client);
            if (rc != Rectangle.Empty)
                gaps.Add(rc);
        }
        #endregion
        #endregion Methods

        #region VS designer support

        /// <summary>
        /// Only creates the components container.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

        // helper
        internal void SetDocument(object value)
        {
            // The rulers' page descriptions are cleared first, so they do not keep pointing at
            // pages of the document being replaced.
            if ((ShowRulers & ShowRulersFlags.Vertical) != 0)
                _vertRuler.PageDesc = null;
            if ((ShowRulers & ShowRulersFlags.Horizontal) != 0)
                _horzRuler.PageDesc = null;
            // A BeldaTorSource value is kept in SsrsSource and bypasses the handler replacement
            // below.
            SsrsSource = value as C1.Win.BeldaTor.BeldaTorSource;
            if (SsrsSource == null)
            {
                // _internalPagesChange makes _testDetachDocument ignore the page changes that
                // Pages.Clear and the new handler cause here.
                _internalPagesChange = true;

                // The old handler is disposed and the Empty handler put in place before the new
                // one is built, so if building or refreshing throws, the pane is left with the
                // Empty handler and the exception is rethrown.
                _docHandler.Dispose();
                _docHandler = DocumentHandlerEmpty.Empty;

                try
                {
                    // While a detach is in progress, the current pages stay as they are and no
                    // refresh runs.
                    if (!_detachingDocument)
                        Pages.Clear();
                    if (value != null)
                    {
                        _docHandler = DocumentHandlerBase.NewPreviewDocHandler(this, value);
                        if (!_detachingDocument)
                            _docHandler.RefreshPreview();
                    }
                }
                catch
                {
                    _docHandler.Dispose();
                    _docHandler = DocumentHandlerEmpty.Empty;
                    throw;
                }
                finally
                {
                    _internalPagesChange = false;
                }
            }
            // Runs for both the BeldaTorSource path and the handler path, so file actions and
            // listeners always see the new Document value.
            _previewFileActions.Document = Document;
            OnPropertyChanged("Document");
        }

        internal DocumentHandlerBase DocHandler { get { return _docHandler; } }

        /// <summary>
        /// Gets or sets the document shown by the preview.
        /// </summary>
        /// <remarks>
        /// If you want to set a document, that has not been set since an assignment was made to other properties
        /// (such as <see cref="PageSettings"/>), do <b>clone</b> the source document before you set it to <b>Document</b>
        /// property.
        /// </remarks>
        [
        C1Category("Preview"),
        TypeConverter(typeof(DocumentTypeConverter)),
        DefaultValue(null),
        C1Description("FenleVelPane.Document", "Gets or sets the document shown by the preview.")]
        public object Document
        {
            get { return SsrsSource ?? _docHandler.Document; }
            set
            {
                C1.Win.BeldaTor.C1SSRSDocumentSource ssrsSource = value as C1.Win.BeldaTor.C1SSRSDocumentSource;
                // Assigning the same C1SSRSDocumentSource again while it is not Dirty does
                // nothing, which avoids reloading an unchanged report.
                if (ssrsSource != null && ssrsSource == SsrsSource && !ssrsSource.Dirty)
                    return;
                if (!BusyInternal)
                    UpdateDocument(value);
                else
                {
                    // Only the latest value is kept: a second assignment while busy overwrites
                    // _nextDocument, and the single timer applies whichever value is there when
                    // the pane is no longer busy.
                    _nextDocument = value;
                    if (_timer == null)
                    {
                        _timer = new System.Windows.Forms.Timer();
                        _timer.Tick += new EventHandler(WaitTimer_Tick);
                        _timer.Interval = 200; // ms
                        _timer.Enabled = true;
                    }
                }
            }
        }

        private void WaitTimer_Tick(object sender, EventArgs e)
        {
            // Keeps polling while the pane is busy. Once it is not busy, or is disposed, the timer
            // is torn down; the pending document is applied only if the pane still exists.
            if (IsDisposed || !BusyInternal)
            {
                if (_timer != null)
                {
                    _timer.Dispose();
                    _timer = null;
                }
                if (!IsDisposed)
                {
                    object val = _nextDocument;
                    _nextDocument = null;
                    UpdateDocument(val);
                }
            }
        }

        private void UpdateDocument(object newDocument)
        {
            // State of the outgoing document is saved before it is replaced, and the new
            // visited-document entry is added only after SetDocument has built the new handler.
            SaveCurrentVisitedDocument();
            SetDocument(newDocument);
            AddVisitedDocument(HistorySavedActionsEnum.DocumentOpen);
        }

        #region CanSetPageSettings
        /// <summary>
        /// Gets a boolean value indicating whether the underlying document allows external modification
        /// of page settings (such as <see cref="PageSettings"/>).
        /// </summary>
        /// <value>
        /// True if underlying document source allows setting <see cref="PageSettings"/> property, otherwise
        /// false.
        /// </value>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
        ]
        public bool CanSetPageSettings
        {
            [Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            get { return _docHandler.CanSetPageSettings; }
        }
        #endregion
        #region _testDetachDocument

        void _testDetachDocument()
        {
            // Page changes made by SetDocument itself, or by the handler while its document is
            // changing, do not count as external edits, and an already detached document is kept.
            if (_internalPagesChange || _docHandler.IsDocumentChanging)
                return;
            if (Document is DetachedPreviewDoc)
                return;
            // _detachingDocument tells SetDocument to keep the current pages and skip the refresh
            // while the DetachedPreviewDoc, built from this pane, becomes the Document.
            _detachingDocument = true;
            try
            {
                DetachedPreviewDoc detachedDoc = new DetachedPreviewDoc(this);
                Document = detachedDoc;
            }
            finally
            {
                _detachingDocument = false;
            }
        }
        #endregion _testDetachDocument
        #region _setPageMargin
        void _setPageMargin(MarginIndexEnum marginIndex, float value)
        {
            // Margin changes are ignored while the pane is busy. The change runs inside a layout
            // section recorded under DocumentChangeMargins in history.
            if (BusyInternal)
                return;
            using (new FenleVelPane.LayoutSection(this, HistorySavedActionsEnum.DocumentChangeMargins))
            {
                try
                {
                    PointF oldScrollPage = _scrollPosition;
                    if (DesignMode)
                        OnDesignEvent(DesignEventIdEnum.DocumentPageSettingsChanging);
                    if (_docHandler.SetPageMargin(marginIndex, value))
                    {
                        // If the handler applied the change and the scroll position was reset to
                        // the origin, the old scroll position is put back.
                        if (_scrollPosition.IsEmpty)
                            _updateScrollPosition(oldScrollPage.X, oldScrollPage.Y, true);
                    }
                    if (DesignMode)
                        OnDesignEvent(DesignEventIdEnum.DocumentPageSettingsChanged);
                    OnPropertyChanged("PageSettings");
                }
                catch { }
            }
        }
        #endregion _setPageMargin
        #region CreateAndAddVisitedDocument
        /// <summary>
        /// Creates new instance of <see cref="VisitedDocument"/> class, sets 
        /// all necessary values (if none occur, using <see cref="DocumentHandlerBase.BuildVisitedDocumentCaption"/>)
        /// and adds it to <see cref="VisitedDocuments"/> collection.
        /// Before adding it calls the <see cref="OnVisitedDocumentAdding"/> method,
        /// giving a chance to cancel adding it.
        /// </summary>
        /// <returns>An instance of added <see cref="VisitedDocument"/> object if success,
        /// otherwise null.</returns>
        VisitedDocument CreateAndAddVisitedDocument(HistorySavedActionsEnum userAction)
        {
            // Builds and stores a VisitedDocument for the current document, returning null in
            // RplMode or when a subscriber cancels it.
            if (RplMode)
                return null;
            
            // prepare new VisitedDocument instance values
            bool hasAutoCaption = true;
            string caption;

            // A fresh numbered caption is made, with _unnamedDocumentNo advancing each time, when
            // there is no current visited document or the action includes DocumentOpen; the
            // handler may replace the caption and clear hasAutoCaption.
            if (_currentVisitedDocument == null || (userAction & HistorySavedActionsEnum.DocumentOpen) != 0)
            {
                // testing DocumentOpen because it assumes that a new custom loader
                // is set to a PreviewPane that had some other custom loader set
                // before.

                caption = string.Format(Strings.History.UnnamedDocumentCaption, _unnamedDocumentNo++);
                // let doc handler to change this value if possible
                _docHandler.BuildVisitedDocumentCaption(ref caption, ref hasAutoCaption);
            }
            else
            {
                caption = _currentVisitedDocument.DocumentCaption;
                // keep last saved values unchanged
            }

            VisitedDocument visitedDocument = new VisitedDocument();
            visitedDocument.DocumentCaption = caption;
            visitedDocument.HasAutoDocumentCaption = hasAutoCaption;
            visitedDocument.UserAction = userAction;

            if (OnVisitedDocumentAdding(visitedDocument))
            {
                // update VisitedDocuments
                while (_visitedDocuments.Count >= this.HistoryOptions.MaxVisitedDocuments)
                    _visitedDocuments.RemoveAt(0);
                _visitedDocuments.Add(visitedDocument);
            }
            else
            {
                visitedDocument = null;
            }
            return visitedDocument;
        }
        #endregion CreateAndAddVisitedDocument
        #region OnVisitedDocumentAdding
        /// <summary>
        /// This event is raised when preview control is going to add new visited document
        /// to the Document Browser.
        /// <seealso cref="HistoryOptions"/>
        /// </summary>
        /// <param name="visitedDocument">An instance of <see cref="VisitedDocument"></see>
        /// that is going to be added.</param>
        /// <returns>Return false if you want to cancel adding the <paramref name="visitedDocument"/>,
        /// otherwise return true.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool OnVisitedDocumentAdding(VisitedDocument visitedDocument)
        {
            // With no subscribers, every addition is accepted.
            if (_visitedDocumentAdding == null)
                return true;
			VisitedDocumentAddingEventArgs args = new VisitedDocumentAddingEventArgs(visitedDocument);
			_visitedDocumentAdding(this, args);
            return !args.Cancel;
        }
        #endregion OnVisitedDocumentAdding
        #region OnSaveVisitedDocument
        /// <summary>
        /// Raises <see cref="SaveVisitedDocument"/> event.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void OnSaveVisitedDocument(ref object userData)
        {
            // Saving needs a subscriber; without one this throws, and otherwise the handler's
            // UserData replaces the caller's value.
            if (_saveVisitedDocument == null)
                throw new WinPreviewException(Strings.PreviewPane.SaveVisitedDocEventNotDefined);
            SaveVisitedDocumentEventArgs eventArgs = new SaveVisitedDocumentEventArgs(userData);
            _saveVisitedDocument(this, eventArgs);
            userData = eventArgs.UserData;
        }
        #endregion OnSaveVisitedDocument
        #region OnLoadVisitedDocument
        /// <summary>
        /// Raises <see cref="LoadVisitedDocument"/> event.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void OnLoadVisitedDocument(object userData, ref object document)
        {
            // Loading needs a subscriber; without one this throws, and otherwise the handler's
            // Document is handed back to the caller.
            if (_loadVisitedDocument == null)
                throw new WinPreviewException(Strings.PreviewPane.LoadVisitedDocEventNotDefined);
            LoadVisitedDocumentEventArgs eventArgs = new LoadVisitedDocumentEventArgs(userData);
            _loadVisitedDocument(this, eventArgs);
            document = eventArgs.Document;
        }
        #endregion OnLoadVisitedDocument
        #region OnHistoryItemAdding
        /// <summary>
        /// This event is raised when preview control is going to add new history item
        /// to the history (Back/Forward serie).
        /// <seealso cref="HistoryOptions"/>
        /// </summary>
        /// <param name="historyItem">
        ///		This <see cref="ViewHistoryItem"/> instance is about to add.
        ///	</param>
        /// <returns>
        ///		True if the new history item may be added, otherwise false.
        ///	</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool OnHistoryItemAdding(ViewHistoryItem historyItem)
        {
            // With no subscribers, the history item is accepted; otherwise a subscriber can veto
            // it through Cancel.
            if (_historyItemAdding == null)
                return true;
            HistoryItemAddingEventArgs args = new HistoryItemAddingEventArgs(historyItem);
            _historyItemAdding(this, args);
            return !args.Cancel;
        }
        #endregion

        #region _setCurrentVisitedDocument
        internal void SetCurrentVisitedDocument(VisitedDocument value, bool goTop)
        {
            // No change in RplMode or when the value is already current; a VisitedDocument
            // belonging to another pane is rejected with ArgumentException.
            if (RplMode)
                return;
            if (_currentVisitedDocument == value)
                return;
            if (value != null && value.Pane != this)
                throw new ArgumentException();

            using (new FenleVelPane.LayoutSection(this, HistorySavedActionsEnum.None))
            {

                // save current document state
                SaveCurrentVisitedDocument();

                // A null value clears the document and both the current visited document and the
                // current history entry.
                if (value == null)
                {
                    SetDocument(null);
                    _currentVisitedDocument = null;
                    _currentHistoryEntry = null;
                }
                else
                {
                    // open the document 
                    SetDocument(value.Storage.CreateDocument());

                    _currentVisitedDocument = value; // it has to be set befere replacing it's state
                    // find VisitedDocument corresponding to current document
                    ViewHistoryItem currVisDoc = null;
                    // The first history item for this visited document is taken.
                    foreach (ViewHistoryItem visDoc in _viewHistory)
                    {
                        if (visDoc.VisitedDocument == _currentVisitedDocument)
                        {
                            currVisDoc = visDoc;
                            break;
                        }
                    }
                    // A new DocumentOpen history entry is added when no item exists, or when goTop
                    // is set and that item was scrolled at least one unit away from the origin on
                    // either axis. For example, a position of (0.4, 0.7) still counts as top and
                    // the item is reused.
                    if (currVisDoc == null
                         || (goTop && (Math.Abs(currVisDoc.ViewState.PreviewScrollPosition.X) >= 1
                                        || Math.Abs(currVisDoc.ViewState.PreviewScrollPosition.Y) >= 1)))
                    {
                        // if not found, go top
                        AddCurrentViewStateToHistory(HistorySavedActionsEnum.DocumentOpen,
                            string.Format(Strings.History.DocumentOpen, value.GetFullDocumentCaption()),
                            true);
                    }
                    else
                    {
                        _currentHistoryEntry = currVisDoc;
                    }
                }
            }

            // Raised after the layout section has been closed, so listeners see the completed
            // switch.
            OnPropertyChanged("CurrentVisitedDocument");
        }
        #endregion
    }
}
