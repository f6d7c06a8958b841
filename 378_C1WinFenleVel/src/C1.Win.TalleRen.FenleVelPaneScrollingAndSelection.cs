using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using C1.FenleVel;
#if FENLEVEL_DIRECT2D // Direct2D drawing (C1.Util.DX, in no net48 part)
using C1.Util.DX;
using C1.Util.DX.Direct2D;
#endif

namespace C1.Win.FenleVel
{
    /// <summary>
    /// Represents the barebones control showing the preview of the document.
    /// </summary>
    /// <remarks>
    /// Every other control for showing real-time preview of generated paginated document is based on this class.
    /// </remarks>
#if FENLEVEL_DIRECT2D // the later pane's theme and design interfaces
    public partial class FenleVelPane : 
        Panel, INotifyPropertyChanged, ISupportInitialize, ICollectionOwner, Design.IC1WmComponentChanged, C1.Win.C1Themes.Shared.IC1ThemeControl
#else
    public partial class FenleVelPane
#endif
    {
#if FENLEVEL_DIRECT2D // Direct2D drawing and the RPL pane
        #region Drawing

        // rendering
        private void Render(IntPtr hdc)
        {
            const int SRCCOPY = 0x00CC0020;

            // Device resources are discarded after render failures and created again on demand
            // here.
            DeviceContext dc = _d2dContext;
            if (dc == null)
            {
                CreateDeviceResources();
                dc = _d2dContext;
            }
            // The size-dependent output is discarded on resize and recreated here before drawing.
            if (_output == null)
			    CreateSizeDependentResources();

            // center the pages when the viewport is bigger than the scrollable area
            int shiftX = 0;
            int shiftY = 0;
            RectL targetRect = new RectL(0, 0, _vpWidth, _vpHeight);
            // Pages are centered when the viewport is wider or taller than the scrollable size.
            // For example, a 1000 wide viewport and _maxScrollX 800 give shiftX 100 and a source
            // width of 800.
            if (_vpWidth <= _maxScrollX)
                targetRect.X = _hScroll.Value;
            else
            {
                shiftX = (_vpWidth - _maxScrollX) / 2;
                targetRect.Width = _maxScrollX;
            }
            if (_vpHeight <= _maxScrollY)
                targetRect.Y = _vScroll.Value;
            else
            {
                shiftY = (_vpHeight - _maxScrollY) / 2;
                targetRect.Height = _maxScrollY;
            }

            int leftM = targetRect.X;
            int rightM = targetRect.Right;
            int topM = targetRect.Y;
            int bottomM = targetRect.Bottom;

			// Sprites cover _spRect, so they are rebuilt only when the visible part leaves it. If
			// rebuilding fails, every device resource is dropped and the repaint is retried with
			// fresh ones.
			if (!_spRect.Contains(targetRect) && !PrepareSprites(ref targetRect))
			{
				DiscardDeviceResources();
				Invalidate();
				return;
			}

			// draw
			dc.SetTarget(_output);
            dc.BeginDraw();

            // translate DeviceContext to let pages background be filled in control full size
            if ((shiftX == 0) && (shiftY == 0))
                dc.Transform = C1.Util.DX.Matrix3x2.Identity;
            else
            {
                dc.Transform = C1.Util.DX.Matrix3x2.Translation(shiftX, shiftY);
                dc.Clear(new C1.Util.DX.ColorF(this.PagesFillColor));
            }

            C1.Util.DX.RectF drawRect = C1.Util.DX.RectF.Empty;
			int yTarget = 0;
			for (int y = 0; y < _spYCount; y++)
			{
				// Tiles are SpSize squares laid out from the _spRect origin. drawRect is the
				// source area inside one tile. For example, with SpSize 256, topM 300 and topS
				// 256, the copy starts 44 pixels into the tile and is 212 high.
				int topS = y * SpSize + _spRect.Y;
				if (topS >= bottomM)
					break;
				int bottomS = topS + SpSize;
				if (bottomS > topM)
				{
					int hS = SpSize;	// height of source
					if (topS >= topM)
						drawRect.Y = 0;
					else
					{
						drawRect.Y = topM - topS;
						hS -= topM - topS;
					}
					// From here bottomS is the overhang of this tile past the bottom edge, so only
					// the part above that edge is copied.
					bottomS -= bottomM;
					if (bottomS > 0)
						hS -= bottomS;

					drawRect.Height = hS;

					int xTarget = 0;
					for (int x = 0; x < _spXCount; x++)
					{
						int leftS = x * SpSize + _spRect.X;
						if (leftS >= rightM)
							break;
						int rightS = leftS + SpSize;        // coordinates of sprite

						if (rightS > leftM)
						{
							int wS = SpSize;	// width of source
							if (leftS >= leftM)
								drawRect.X = 0;
							else
							{
								drawRect.X = leftM - leftS;
								wS -= leftM - leftS;
							}
							rightS -= rightM;
							if (rightS > 0)
								wS -= rightS;

							drawRect.Width = wS;

							dc.DrawBitmap(
								_map[y][x],
								new C1.Util.DX.RectF(xTarget, yTarget, wS, hS),
								1f,
								C1.Util.DX.Direct2D.BitmapInterpolationMode.NearestNeighbor,
								drawRect);

							// Destination offsets grow by the clipped sizes only, so partial tiles
							// butt up against each other starting at 0,0 of the output.
							xTarget += wS;
						}
					}
					yTarget += hS;
				}
			}

            // copy the rendered image to the target device context
            GdiInteropRenderTarget gdiTarget = dc.QueryGdiInterop();
            try
            {
                // Copy mode gives the GDI DC the content drawn so far, which BitBlt then puts on
                // screen. ReleaseDC runs even when the copy throws, and before EndDraw.
                IntPtr srcHdc = gdiTarget.GetDC(DeviceContextInitializeMode.Copy);
                BitBlt(hdc, 0, 0, _vpWidth, _vpHeight, srcHdc, 0, 0, SRCCOPY);
            }
            catch (Exception)
            {
            }
            gdiTarget.ReleaseDC(null);
            gdiTarget.Dispose();

			// A false result from EndDraw drops all device resources, and the invalidate rebuilds
			// them on the next paint.
			if (dc.EndDraw(true))
			{
				dc.SetTarget(null);
			}
			else
			{
				DiscardDeviceResources();
				Invalidate();	// to recreate all resources
			}

            // clean up managed objects that are pointed to by unmanaged memory
            C1.Util.DX.DXUtil.FreeDisposedShadowPointers();
		}

		#endregion

        #region RPL methods

        private void OnRplPaneSizeChanged()
        {
            // A zero size, such as a minimized window, is ignored.
            if (Width > 0 && Height > 0)
            {
                DiscardSizeDependentResources();

                UpdateScrollLocation();
                bool resized = false;
                if (_rplToPageWidth)
                    resized = RplZoomToPageWidth();
                else if (_rplToWholePage)
                    resized = RplZoomToWholePage();
                // The range is updated here only when no zoom mode changed the size.
                if (!resized)
                    UpdateScrollRange(false);
            }
        }

        private void OnRplPanePaint(Graphics g)
        {
            if (_rplPage != null)
            {
                var hdc = g.GetHdc();
                try
                {
                    Render(hdc);
                }
                finally
                {
                    // The HDC is released in finally because the Graphics can't be used while it
                    // is held.
                    g.ReleaseHdc();
                }
            }
            using (var brush = new SolidBrush(base.BackColor))
            {
                if (_rplPage == null)
                    g.FillRectangle(brush, new Rectangle(0, 0, _vpWidth, _vpHeight));
                // The corner between the scrollbars is always filled, and the viewport only when
                // there is no page.
                g.FillRectangle(brush, _sbCornerRect);
            }
        }
        #endregion
#endif

        MarginResizer _makeVertMarginResizer(int y)
        {
            // A resizer is offered only with the ruler flag set, a visible row, zoom at least
            // 0.05, and pages that fit the paper and can reflow.
            if (_hidingHorzMargins || _visibleRowIdx == -1 || ZoomFactor < 0.05
                || (ShowRulers & ShowRulersFlags.Horizontal) == 0 || !PagesFitPaper || !Reflowable)
                return null;

            PageDesc pd = _pageDescOfVisiblePage(StartPageIdx);
            if (pd != null)
            {
                System.Drawing.Point pt;
                pt = System.Drawing.Point.Round(_documentToClient(pd, new System.Drawing.PointF(0, pd.Margins.Top)));
                // The hit zone is under 6 pixels from the margin line. The top margin is tested
                // before the bottom, so it wins when both are in reach.
                if (Math.Abs(pt.Y - y) < 6)
                    return new MarginResizer(pd, MarginIndexEnum.Top, VertPageRulerRectangle, ZoomFactor,
                        (RegionInfo.CurrentRegion.IsMetric));
                pt = System.Drawing.Point.Round(_documentToClient(pd, new System.Drawing.PointF(0,
                    pd.PreviewRect.Height - pd.Margins.Bottom)));
                if (Math.Abs(pt.Y - y) < 6)
                    return new MarginResizer(pd, MarginIndexEnum.Bottom, VertPageRulerRectangle,
                        ZoomFactor, (RegionInfo.CurrentRegion.IsMetric));
            }
            return null;
        }

        MarginResizer _makeHorzMarginResizer(int x)
        {
            if (_hidingVertMargins || _visibleRowIdx == -1 || ZoomFactor < 0.05
                || (ShowRulers & ShowRulersFlags.Vertical) == 0 || !PagesFitPaper || !Reflowable)
                return null;

            PageDesc pd = _pageDescOfVisiblePage(StartPageIdx);
            if (pd != null)
            {
                System.Drawing.Point pt;
                pt = System.Drawing.Point.Round(_documentToClient(pd, new System.Drawing.PointF(pd.Margins.Left, 0)));
                // The left margin is tested before the right, so it wins when both are within 6
                // pixels.
                if (Math.Abs(pt.X - x) < 6)
                    return new MarginResizer(pd, MarginIndexEnum.Left, HorzPageRulerRectangle, ZoomFactor,
                        (RegionInfo.CurrentRegion.IsMetric));
                pt = System.Drawing.Point.Round(_documentToClient(pd, new System.Drawing.PointF(pd.PreviewRect.Width -
                    pd.Margins.Right, 0)));
                if (Math.Abs(pt.X - x) < 6)
                    return new MarginResizer(pd, MarginIndexEnum.Right,
                        HorzPageRulerRectangle, ZoomFactor, (RegionInfo.CurrentRegion.IsMetric));
            }
            return null;
        }

        private void _adjustVertScrollPos()
        {
            if (Continuous)
                return;
            int page_height;
            int rows_height;
            _calcShowableRowsTopHeight(out page_height, out rows_height);
            if (rows_height > 0)
            {
                // delta is the spare view height in document units. For example, 800 px at zoom
                // 0.5 is 1600 units, and rows of 1200 leave 400, so the rows are moved down 200 to
                // center them.
                double delta = (PreviewRectangle.Height / ZoomFactor) - rows_height;
                if (delta > 0)
                    _updateScrollPosition(0, delta / 2, false);
            }
        }

        private void _setScrollSize(bool adjustScrollPos)
        {
            System.Drawing.Rectangle preview_rectangle = PreviewRectangle;
            if (preview_rectangle.Width <= 0 || preview_rectangle.Height <= 0)
                return;
            if (Continuous || RestrictScrollToPage == false)
            {
                // With continuous or unrestricted scrolling the vertical range is the whole
                // document. Otherwise it is only the visible rows plus padding on both sides. For
                // example, rows of 1000 with padding 20 at zoom 1.5 give 1560.
                int height = (int)Math.Round(_maxSize.Height * ZoomFactor);
                s_setScrollSize(_vscrollbar, preview_rectangle.Height, height, 10);
            }
            else
            {
                int page_height;
                int rows_height;
                _calcShowableRowsTopHeight(out page_height, out rows_height);
                rows_height += SidesPadding.Height * 2;
                rows_height = (int)Math.Round(rows_height * ZoomFactor);
                s_setScrollSize(_vscrollbar, preview_rectangle.Height, rows_height, 10);
            }
            int width = (int)Math.Round(_maxSize.Width * ZoomFactor);
            s_setScrollSize(_hscrollbar, preview_rectangle.Width, width, 4);
            if (adjustScrollPos)
                _updateScrollPosition(-_hscrollbar.Value / ZoomFactor, -_vscrollbar.Value / ZoomFactor, true);
        }

        static void s_setScrollSize(ScrollBar sb, int size, int vsize, int schange)
        {
            sb.Minimum = 0;
            if (vsize - size > 0)
            {
                if (sb.Maximum != vsize)
                {
                    // When the range changes, the thumb keeps its relative place. For example,
                    // value 300 of maximum 1200 becomes 600 of maximum 2400. Maximum is set before
                    // Value so the new value is always in range.
                    int new_val = sb.Maximum > 0 ? (int)Math.Round((double)sb.Value * vsize / sb.Maximum) : 0;
                    sb.Maximum = vsize;
                    sb.Value = new_val;
                }
                sb.LargeChange = size;
                sb.SmallChange = schange;
                sb.Enabled = true;
            }
            else
            {
                // When the content fits, the bar is reset to zero and disabled, and callers skip
                // it while it is disabled.
                sb.Maximum = 0;
                sb.Value = 0;
                sb.Enabled = false;
            }
        }

        private void _layoutScrollbars()
        {
            // The horizontal bar starts right of the tools area and stops before the vertical bar,
            // and the vertical bar starts below the tools area.
            _hscrollbar.Location = new System.Drawing.Point(_toolsArea.Width,
                Height - SystemInformation.HorizontalScrollBarHeight);
            _hscrollbar.Width = Width - SystemInformation.VerticalScrollBarWidth - _toolsArea.Width;
            _vscrollbar.Location = new System.Drawing.Point(Width - SystemInformation.VerticalScrollBarWidth, _toolsArea.Height);
            _vscrollbar.Height = Height - SystemInformation.HorizontalScrollBarHeight - _toolsArea.Height;
        }

        private void _hscrollbar_Scroll(object sender, ScrollEventArgs e)
        {
            // A thumb drag locks history so the whole drag is saved as one Scroll entry when any
            // other event type arrives.
            if (e.Type == ScrollEventType.ThumbTrack && IsHistoryLocked == false)
                LockHistory();
            _scrollSimple((e.NewValue - e.OldValue) / ZoomFactor, 0);
            if (e.Type != ScrollEventType.ThumbTrack && IsHistoryLocked)
                UnlockHistory(HistorySavedActionsEnum.Scroll, Strings.History.Scroll);
            // NewValue is replaced by the clamped position so the thumb shows where the view
            // actually landed.
            e.NewValue = (int)Math.Round(-_scrollPosition.X * ZoomFactor);
        }

        private void _vscrollbar_Scroll(object sender, ScrollEventArgs e)
        {
            bool horz_scroll = Continuous || RestrictScrollToPage == false;
            switch (e.Type)
            {
                case ScrollEventType.First:
                    // Extreme values stand for the very top and the very bottom, and the scroll
                    // code clamps them into range.
                    _setScrollPosition(int.MaxValue, int.MaxValue);
                    break;
                case ScrollEventType.Last:
                    _setScrollPosition(int.MinValue, int.MinValue);
                    break;
                case ScrollEventType.LargeDecrement:
                    _scroll(0, -_vscrollbar.LargeChange / ZoomFactor, horz_scroll);
                    break;
                case ScrollEventType.LargeIncrement:
                    _scroll(0, _vscrollbar.LargeChange / ZoomFactor, horz_scroll);
                    break;
                case ScrollEventType.SmallDecrement:
                    _scroll(0, -_vscrollbar.SmallChange / ZoomFactor, horz_scroll);
                    break;
                case ScrollEventType.SmallIncrement:
                    _scroll(0, _vscrollbar.SmallChange / ZoomFactor, horz_scroll);
                    break;
                case ScrollEventType.ThumbPosition:
                    if (Continuous || RestrictScrollToPage)
                        _scroll(0, (e.NewValue - e.OldValue) / ZoomFactor, horz_scroll);
                    else
                        _scrollThumbPosition(e);
                    break;
                case ScrollEventType.ThumbTrack:
                    if (IsHistoryLocked == false)
                        LockHistory();
                    if (Continuous || RestrictScrollToPage)
                        _scroll(0, (e.NewValue - e.OldValue) / ZoomFactor, horz_scroll);
                    else
                        _scrollThumbTrack(e);
                    break;
                case ScrollEventType.EndScroll:
                    break;
            }
            if (e.Type != ScrollEventType.ThumbTrack && IsHistoryLocked)
                UnlockHistory(HistorySavedActionsEnum.Scroll, Strings.History.Scroll);
            // NewValue is rewritten only under the same condition that allows row changes.
            if (horz_scroll)
                e.NewValue = (int)Math.Round(-_scrollPosition.Y * ZoomFactor);
        }

        private void _scrollThumbTrack(ScrollEventArgs se)
        {
            if (Continuous || se.ScrollOrientation != ScrollOrientation.VerticalScroll || _pageDescs.GetLength(0) == 0)
                return;
            // The width is measured once with the widest text (count of count) so the tooltip does
            // not shift while dragging.
            if (_scrollingToolTipWidth == 0)
            {
                string toolTip = string.Format(Strings.PreviewPane.ScrollPageOfPagesFmt, Pages.Count, Pages.Count);
                _scrollingToolTipWidth = _toolTip.FindSize(toolTip).Width;
            }
            double scrollValue = se.OldValue;
            // A downward drag uses the bottom of the thumb so the last row can be reached. For
            // example, with 10 rows, a maximum of 1000, NewValue 400 and LargeChange 200, the
            // result is 600 and then row 6.
            if (se.NewValue > se.OldValue)
                scrollValue = se.NewValue + _vscrollbar.LargeChange;
            else if (se.NewValue < se.OldValue)
                scrollValue = se.NewValue;
            int row = (int)Math.Round(_pageDescs.GetLength(0) * scrollValue / _vscrollbar.Maximum);
            row = Math.Max(0, Math.Min(_pageDescs.GetLength(0) - 1, row));
            int col = -1;
            for (col = 0; col < _pageDescs.GetLength(1); col++)
            {
                if (_pageDescs[row, col] != null)
                    break;
            }
            if (row >= 0 && col >= 0)
            {
                // Dragging only previews the target page in a tooltip. The jump to
                // _scrollingToPageIdx happens on ThumbPosition.
                _scrollingToPageIdx = _pageDescs[row, col].PageIdx;
                string tt = string.Format(Strings.PreviewPane.ScrollPageOfPagesFmt, _scrollingToPageIdx + 1, Pages.Count);
                _toolTip.Show(tt, this, Width - _scrollingToolTipWidth - SystemInformation.VerticalScrollBarWidth,
                    Height / 2);
            }
            Invalidate();
        }

        private void _scrollThumbPosition(ScrollEventArgs se)
        {
            _toolTip.Hide(this);
            PageDesc pd = _pageDescByPageIdx(_scrollingToPageIdx);
            if (pd != null)
                _vscrollToPage(pd);
        }

        private void _vscrollToPage(PageDesc pd)
        {
            _setStartPageIdx(pd.PageIdx);
            // The page top is aligned below the smaller of the side padding and the page padding.
            _updateScrollPosition(_scrollPosition.X,
                -pd.PreviewRect.Y - _pagesOffset.Y + Math.Min(SidesPadding.Height, PagesPaddingCurr.Height), true);
        }

        private void _scroll(double dx, double dy, bool allowRowChange)
        {
            if (Continuous)
            {
                _scrollSimple(dx, dy);
                return;
            }
            // In page mode, when the view can't move further within the current rows, it jumps a
            // full screen of Rows rows in the direction of dy.
            if (_scrollSimple(dx, dy) == false && allowRowChange && dy != 0 && _scrollRows(Math.Sign(dy) * Rows))
            {
                // if we actually went to the beginning of the current page, we want to see the whole page, not to skip its first row.
                if (dy < 0)
                {
                    int height;
                    int page_height;
                    _calcShowableRowsTopHeight(out height, out page_height);
                    _updateScrollPosition(0, -page_height, false);
                }
            }
        }

        private bool _scrollRows(int nrows)
        {
            int row, col;
            if (!_pageDescByPageIdx(StartPageIdx, out row, out col))
                return false;
            int new_row = row + nrows;
            // The target row is clamped. Staying on the same row, an unknown start page, or a row
            // with no pages returns false, and nothing scrolls in those cases.
            new_row = Math.Max(0, Math.Min(new_row, _pageDescs.GetLength(0) - 1));
            if (new_row == row)
                return false;
            PageDesc p = null;
            for (col = 0; col < _pageDescs.GetLength(1); col++)
            {
                if (_pageDescs[new_row, col] != null)
                {
                    p = _pageDescs[new_row, col];
                    break;
                }
            }
            if (p == null)
                return false;
            _vscrollToPage(p);
            return true;
        }

        private bool _scrollSimple(double dx, double dy)
        {
            // A zero move counts as success. When the content fits in the tested directions, false
            // is returned so callers may change rows instead.
            if (dx == 0 && dy == 0)
                return true;
            if (_canScrollCurrentView(dx != 0, dy != 0) == false)
                return false;
            bool cbr = _updateScrollPosition(-dx, -dy, false);
            // Update repaints at once so dragging and auto-scroll stay responsive.
            this.Invalidate();
            this.Update();
            return cbr;
        }

        private void _setScrollPosition(double x, double y)
        {
            if (Continuous == false)
            {
                double dy = _scrollPosition.Y - y;
                // rh is the average row height. The distance is turned into whole rows, for
                // example 2500 over rows of 1000 gives 2. Whole rows are jumped first and then the
                // exact position is applied. Smaller moves scroll normally.
                double rh = _pageDescs.GetLength(0) > 0 ? _maxSize.Height / _pageDescs.GetLength(0) : 0;
                int rows = (int)(Math.Abs(dy) / rh) * Math.Sign(dy);
                if (rows != 0)
                {
                    _scrollRows(rows);
                    _updateScrollPosition(x, y, true);
                }
                else
                    _scroll(_scrollPosition.X - x, dy, true);
            }
            else
                _updateScrollPosition(x, y, true);
        }

        private bool _updateScrollPosition(double x, double y, bool absolute)
        {
            bool cbr = true;
            int back_offset = 0;
            if (absolute == false)
            {
                x = _scrollPosition.X + x;
                y = _scrollPosition.Y + y;
            }
            System.Drawing.Rectangle preview_rectangle = PreviewRectangle;
            // Scroll positions are zero or negative document offsets. The lower bound lines the
            // document's far edge up with the view's far edge. For example, a 800 px view at zoom
            // 2 is 400 units, so a 1000-unit document gives a minimum x of -600.
            if (x < (preview_rectangle.Width / ZoomFactor) - _maxSize.Width)
                x = (preview_rectangle.Width / ZoomFactor) - _maxSize.Width;
            if (Continuous)
            {
                if (y < (preview_rectangle.Height / ZoomFactor) - _maxSize.Height)
                {
                    y = (preview_rectangle.Height / ZoomFactor) - _maxSize.Height;
                    cbr = Math.Round((y - _scrollPosition.Y) / ZoomFactor) != 0;
                }
            }
            else
            {
                int page_height;
                int rows_height;
                _calcShowableRowsTopHeight(out page_height, out rows_height);
                // In page mode y is kept between the top of the current rows and the point where
                // their bottom meets the view bottom. back_offset is kept so the scrollbar value
                // can be taken relative to those rows.
                back_offset = page_height;
                int new_scroll = SidesPadding.Height + _pagesOffset.Y;
                if (y > new_scroll - page_height)
                {
                    y = new_scroll - page_height;
                    // cbr is false when the clamped move is under one rounded unit. In that case
                    // the visible-row refresh is skipped.
                    cbr = Math.Round((y - _scrollPosition.Y) / ZoomFactor) != 0;
                }
                else if (y < (preview_rectangle.Height / ZoomFactor) - page_height - rows_height - new_scroll)
                {
                    y = (preview_rectangle.Height / ZoomFactor) - page_height - rows_height - new_scroll;
                    cbr = Math.Round((y - _scrollPosition.Y) / ZoomFactor) != 0;
                }
            }
            float my = _scrollPosition.Y;
            _scrollPosition.X = (float)Math.Min(0, x);
            _scrollPosition.Y = (float)Math.Min(0, y);
            // The scrollbar value is clamped to its range because ScrollBar throws when Value is
            // outside Minimum..Maximum.
            if (_hscrollbar.Enabled)
                _hscrollbar.Value = 
                    (int)Math.Min(_hscrollbar.Maximum, Math.Max(_hscrollbar.Minimum, Math.Round(-_scrollPosition.X * ZoomFactor)));
            if (_vscrollbar.Enabled)
            {
                double vsb_vval = -_scrollPosition.Y;
                if (Continuous == false && RestrictScrollToPage)
                    vsb_vval += -back_offset + SidesPadding.Height;
                _vscrollbar.Value = 
                    (int)Math.Min(_vscrollbar.Maximum, Math.Max(_vscrollbar.Minimum, Math.Round(vsb_vval * ZoomFactor)));
            }
            if (cbr)
                _updateVisibleRowsInterval(true);
            Invalidate();
            OnPropertyChanged("PreviewScrollPosition");
            // History is recorded only outside page layout.
            if (_inPageLayout == 0)
                AddCurrentViewStateToHistory(
                    HistorySavedActionsEnum.Scroll, Strings.History.Scroll, false);
            // Returns true only if the position moved by more than one document unit.
            return Math.Abs(my - _scrollPosition.Y) > 1;
        }

        private void _updateVisibleRowsInterval(bool resetVisibleRowIdx)
        {
            bool found_visible_rows = false;
            // On a tie in visibility the current start page wins, so the start page doesn't flip
            // between equally visible pages.
            int new_start_pageidx = StartPageIdx;        // 'cause we may be in midle of page and shouldn't
            // change start page on scroll without scroll(-1,-1)
            double max_visibility = 0;
            if (Continuous)
            {
                if (resetVisibleRowIdx)
                    _visibleRowIdx = 0;
                _visibleRowCount = 0;
                // Continuous mode counts consecutive rows with any visible page and stops at the
                // first hidden row after them.
                for (int row = _visibleRowIdx; row < _pageDescs.GetLength(0); row++)
                {
                    bool row_visible = false;
                    for (int col = 0; col < _pageDescs.GetLength(1); col++)
                    {
                        PageDesc pd = _pageDescs[row, col];
                        if (pd != null)
                        {
                            double vis = _getPageVisibility(pd);
                            if (vis == max_visibility)
                            {
                                if (pd.PageIdx == StartPageIdx)					// restore current page
                                    new_start_pageidx = pd.PageIdx;
                            }
                            else if (vis > max_visibility)
                            {
                                max_visibility = vis;
                                new_start_pageidx = pd.PageIdx;
                            }
                            row_visible = (row_visible || vis > 0);
                        }
                    }
                    if (row_visible)
                    {
                        if (found_visible_rows == false)
                        {
                            _visibleRowIdx = row;
                            found_visible_rows = true;
                        }
                        _visibleRowCount++;
                    }
                    else if (found_visible_rows)
                        break;
                }
                _setStartPageIdx(new_start_pageidx);
            }
            else
            {
                if (resetVisibleRowIdx)
                {
                    int row, col;
                    _pageDescByPageIdx(StartPageIdx, out row, out col);
                    _visibleRowIdx = row >= 0 ? row : 0;
                }
                // In page mode the visible rows are Rows rows from the start page's row, cut at
                // the last row.
                _visibleRowCount = Math.Min(Rows, _pageDescs.GetLength(0) - _visibleRowIdx);
                for (int row = _visibleRowIdx; row < _visibleRowIdx + _visibleRowCount; row++)
                {
                    for (int col = 0; col < _pageDescs.GetLength(1); col++)
                    {
                        PageDesc pd = _pageDescs[row, col];
                        if (pd != null)
                        {
                            double vis = _getPageVisibility(pd);
                            if (vis == max_visibility)
                            {
                                if (pd.PageIdx == StartPageIdx)					// restore current page
                                    new_start_pageidx = pd.PageIdx;
                            }
                            else if (vis > max_visibility)
                            {
                                max_visibility = vis;
                                new_start_pageidx = pd.PageIdx;
                            }
                        }
                    }
                }
                _setStartPageIdx(new_start_pageidx);
                found_visible_rows = true;
            }
            // When nothing is visible, all rows are treated as visible.
            if (found_visible_rows == false)
            {
                _visibleRowIdx = 0;
                _visibleRowCount = _pageDescs.GetLength(0);
            }
        }

        private bool _canScrollCurrentView(bool testX, bool testY)
        {
            if (testX)
            {
                System.Drawing.Rectangle prec = PreviewRectangle;
                // Scrolling is possible only where the scaled content plus padding on both sides
                // exceeds the view.
                if (_maxSize.Width * ZoomFactor + SidesPadding.Width * 2 > prec.Width)
                    return true;
            }
            if (testY)
            {
                int ph, th;
                _calcShowableRowsTopHeight(out ph, out th);
                if (th * ZoomFactor + SidesPadding.Height * 2 > PreviewRectangle.Height)
                    return true;
            }
            return false;
        }

        private void _scrollToOutsideMouse(System.Drawing.Point mousePos, bool allowRowChange)
        {
            System.Drawing.Rectangle prect = PreviewRectangle;
            if (prect.Contains(mousePos) || _canScrollCurrentView(true, true) == false)
                return;
            int dx = 0;
            // The delta is the distance of the mouse outside the preview, so auto-scroll speeds up
            // the farther the mouse is dragged out.
            if (mousePos.X < prect.Left)
                dx = mousePos.X - prect.Left;
            else if (mousePos.X > prect.Right)
                dx = mousePos.X - prect.Right;
            int dy = 0;
            if (mousePos.Y < prect.Top)
                dy = mousePos.Y - prect.Top;
            else if (mousePos.Y > prect.Bottom)
                dy = mousePos.Y - prect.Bottom;
            _scroll(dx, dy, allowRowChange);
        }

#if FENLEVEL_DIRECT2D // the later pane's selection (106's FenleVelPane files build the same members)
        // invalidate _only_ the region of interest.
        // returns a Region containing the visible selected areas.
        private System.Drawing.Region _selectedVisibleRegion()
        {
            // Returns an empty region when nothing is selected. Only pages with some visibility
            // add rectangles. The caller disposes the region.
            System.Drawing.Region r = new System.Drawing.Region();
            r.MakeEmpty();
            if (_selection == null)
                return r;
            int fp = _selection.FirstPageIdx;
            int cp = _selection.PageCount;
            for (int i = fp; i < fp + cp; i++)
            {
                if (GetPageVisibility(i) > 0)
                {
                    List<System.Drawing.Rectangle> lSel = _selection.SelectedRects(i);
                    foreach (System.Drawing.Rectangle rSel in lSel)
                        r.Union(DocumentToClient(i, rSel));
                }
            }
            return r;
        }

        private void _extendSelectionToPoint(System.Drawing.Point ptClient)
        {
            if (!_selection.Selecting)
                return;
            using (System.Drawing.Region rInvalidSel = _selectedVisibleRegion())
            {
                _selection.Add(ptClient);
                // XOR of the regions before and after the change leaves only the cells that
                // changed, so only they are repainted.
                rInvalidSel.Xor(_selectedVisibleRegion());
                Invalidate(rInvalidSel, false);
            }
        }

        private void _mouseSelectionStart(System.Drawing.Point ptClient)
        {
            LockHistory();
            _mouseOpInProgress = MouseOpEnum.Select;
            if (!_selection.IsEmpty)
            {
                // The old selection is repainted away before Start replaces it. History stays
                // locked for the whole mouse operation.
                using (System.Drawing.Region r = _selectedVisibleRegion())
                    Invalidate(r, false);
            }
            _selection.Start(ptClient);
            // The timer runs only while a selection is in progress.
            if (_selection.Selecting)
                _mouseTimer.Start();
        }

        private void _drawSelection(Graphics g, PageDesc pd)
        {
            if (!_selection.IsEmpty)
            {
                List<System.Drawing.Rectangle> lr = _selection.SelectedRects(pd.PageIdx);
                foreach (System.Drawing.Rectangle r in lr)
                {
                    System.Drawing.PointF ptTL = _documentToClient(pd, r.Location);
                    System.Drawing.PointF ptBR = _documentToClient(pd, new System.Drawing.PointF(r.Right, r.Bottom));
                    // Corners are rounded separately, so adjacent rectangles share edges after
                    // inversion.
                    _invertRect(g, C1.FenleVel.DrawingUtil.RectFromCorners(System.Drawing.Point.Round(ptTL),
                        System.Drawing.Point.Round(ptBR)));
                }
            }
        }

        /// <summary>
        /// Selects all the text that is displayed in the control.
        /// </summary>
        public void SelectAll()
        {
            if (RplMode)
                return;
            using (System.Drawing.Region rInvalidSel = _selectedVisibleRegion())
            {
                _selection.SelectAll();
                rInvalidSel.Xor(_selectedVisibleRegion());
                Invalidate(rInvalidSel, false);
            }
        }

        /// <summary>
        /// Selects all the text that is displayed on the specified page.
        /// </summary>
        /// <param name="pageIdx">
        /// The zero-based index of the page.
        /// </param>
        public void SelectPage(int pageIdx)
        {
            if (RplMode)
                return;
            using (System.Drawing.Region rInvalidSel = _selectedVisibleRegion())
            {
                _selection.SelectPage(pageIdx);
                rInvalidSel.Xor(_selectedVisibleRegion());
                Invalidate(rInvalidSel, false);
            }
        }

        /// <summary>
        /// Clears the selection.
        /// </summary>
        public void SelectionClear()
        {
            if (RplMode)
                ClearRplSelection();
            else
            {
                using (System.Drawing.Region r1 = _selectedVisibleRegion())
                {
                    _selection.Clear();
                    using (System.Drawing.Region r2 = _selectedVisibleRegion())
                    {
                        r1.Xor(r2);
                        Invalidate(r1, false);
                    }
                }
            }
        }

        public void SelectWord(System.Drawing.Point ptClient)
        {
            if (RplMode)
                RplSelectWord(ptClient);
            else
            {
                using (System.Drawing.Region rInvalidSel = _selectedVisibleRegion())
                {
                    _selection.SelectWord(ptClient);
                    rInvalidSel.Xor(_selectedVisibleRegion());
                    Invalidate(rInvalidSel, false);
                }
            }
        }

        /// <summary>
        /// Copies the selected text to clipboard.
        /// </summary>
        public void CopySelectionToClipboard()
        {
            if (RplMode)
            {
                // RPL mode copies plain text only, and only once generation is done and a range
                // exists.
                if (RplGenerated && _selectedRange != null)
                    Clipboard.SetText(_selectedRange.GetText(), TextDataFormat.UnicodeText);
                return;
            }
            if (_selection.IsEmpty)
                return;
            SelectionToCopy stc = new SelectionToCopy(_selection);
            DataObject obj = new DataObject();
            obj.SetData(DataFormats.UnicodeText, stc.GetText());
            if (CompatibilityOptions.ClipboardHtmlSupport)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    new C1.FenleVel.Export.EmfTextToHtmlExporter(stc.GetPages()).Export(ms);
                    // The stream is rewound because the exporter leaves it at the end.
                    ms.Seek(0, SeekOrigin.Begin);
                    var html = new StreamReader(ms).ReadToEnd();
                    // HTML must be wrapped in the clipboard HTML format before it is set.
                    html = C1.FenleVel.Export.ClipboardFormatter.HtmlToClipboard(html);
                    obj.SetData(DataFormats.Html, html);
                }
            }
            // The second argument keeps the data on the clipboard after the application exits.
            Clipboard.SetDataObject(obj, true);
        }

        /// <summary>
        /// Gets the selected text.
        /// </summary>
        /// <returns>
        /// A string with the selected text.
        /// </returns>
        /// <remarks>
        /// The new lines will be represented with \r\n.
        /// </remarks>
        public string GetSelectedText()
        {
            if (RplMode)
            {
                string res = string.Empty;
                if (RplGenerated && _selectedRange != null)
                    res = _selectedRange.GetText();
                return res;
            }
            // Returns an empty string, never null, when nothing is selected.
            if (_selection.IsEmpty)
                return string.Empty;
            return new SelectionToCopy(_selection).GetText();
        }
#endif

#if FENLEVEL_SSRS // SSRS reports (C1.Win.BeldaTor)
        #region SSRS

        /// <summary>
        ///  Fires before FenleVelPane displays Report Parameters dialog when display SSRS report.
        /// </summary>
        [C1Description("FenleVelPane.InitializeSSRSParametersDialog", "Fired before the control displays the Report Parameters dialog when displaying SSRS report.")]
        public event InitializeSSRSParametersDialogEventHandler InitializeSSRSParametersDialog;

        /// <summary>
        /// Raise InitializeSSRSParametersDialog event.
        /// </summary>
        /// <param name="dialog">Report Parameters dialog.</param>
        /// <param name="userAction">Documents information for user.</param>
        /// <param name="documentSource">The source of document.</param>
        protected virtual bool OnInitializeSSRSParametersDialog(Form dialog, bool userAction, C1.Win.BeldaTor.BeldaTorSource documentSource)
        {
            if (InitializeSSRSParametersDialog != null)
            {
                InitializeSSRSParametersDialogEventArgs e = new InitializeSSRSParametersDialogEventArgs(dialog,
                                                                                                        userAction,
                                                                                                        documentSource);
                InitializeSSRSParametersDialog(this, e);
                // With no subscribers the dialog is shown.
                return e.ShowDialog;
            }
            return true;
        }

        /// <summary>
        /// Refreshes preview content. Requests new generation from source(if it's SSRS source, the preview will try to reload data from SSRS), clear and redraw visible pages.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RefreshSsrs()
        {
            // The refresh is ignored unless the source is ready.
            if (_ssrsSource != null && _ssrsSource.BusyState == C1.Win.BeldaTor.BeldaTorSourceBusyState.Ready)
                OnOpenSsrsSource(false);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ToggleRplMode()
        {
            if (_ssrsSource != null)
            {
                // Without RPL support the result is always paginated.
                _ssrsPaginated = !_ssrsPaginated || !RplModeSupported;
                if (_ssrsOpened)
                {
                    MouseMode = MouseModeEnum.Hand;
                    _parametersSet = true;
                    _ssrsSource.Paginated = _ssrsPaginated;
                    OnCheckSsrsDirty();
                }
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SsrsOpened
        {
            get { return _ssrsOpened; }
        }

        internal bool SsrsThumbnailShown
        {
            get { return _thumbnailShown; }
            set { _thumbnailShown = value; }
        }

        internal bool SsrsOutlineShown
        {
            get { return _outlineShown; }
            set { _outlineShown = value; }
        }

        #endregion
#endif
    }
}
