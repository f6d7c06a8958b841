/*
 * Part of the FenleVelPane preview control: it hooks a document into the pane, turns client points
 * into page hits and page points into client points, and works out the zoom, scroll and layout of
 * the page grid. The mouse layer runs pan, drag-select, rubber-band zoom and margin-resize
 * operations, and a timer drives them between mouse events. Most routines read the same state: the
 * _pageDescs row-by-column grid, the visible row window (_visibleRowIdx/_visibleRowCount),
 * _scrollPosition, _pagesOffset and ZoomFactor. Layout must run in order: build page descriptions,
 * then settle the zoom, then compute the offsets and scroll values that depend on both.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using C1.Win.FenleVel.Design;
using C1.FenleVel;
using C1.FenleVel.Localization;

namespace C1.Win.FenleVel
{
	#region Misc

	/// <summary>
	/// A control used to display document pages.
	/// </summary>
	/// <seealso cref="DocumentHandlerBase"/>
	public partial class FenleVelPane : Panel, INotifyPropertyChanged, ISupportInitialize, ICollectionOwner, IC1RuntimeSupport, IC1LibrarySupport
	{
		#region Public

		#region Documents Source Handling

		[C1Description(typeof(Strings), "FenleVelPane.Document", "Gets or sets the document shown by the preview.")]
		[TypeConverter(typeof(DocumentTypeConverter))]
		[DefaultValue((string)null), C1Category(typeof(Strings), "Preview")]
		public object Document
		{
			get { return _docHandler.Document; }
			// The order matters: the outgoing document is saved to history before it is replaced,
			// and the new one is recorded as a DocumentOpen only after SetDocument has built its
			// handler.
			set {
				SaveCurrentVisitedDocument();
				SetDocument(value);
				AddVisitedDocument(HistorySavedActionsEnum.DocumentOpen);
			}
		}

		internal bool CanSetPageSettings
		{
			get { return _docHandler.CanSetPageSettings; }
		}
		#endregion

		#endregion
		
		#region Service

		/// <summary>
		/// Finds the page description under the specified client point.
		/// </summary>
		/// <param name="clientPt">The point in client coordinates.</param>
		/// <param name="row">The row of the found page, or of the nearest page above the point.</param>
		/// <param name="col">The column of the found page, or of the nearest page above the point.</param>
		/// <returns>Whether the point lies within a page.</returns>
		bool _pageDescByClientCoords(Point clientPt, out int row, out int col)
		{
			// Both outputs start at -1, so a caller that gets false from an empty grid can tell
			// that no row or column was found.
			row = col = -1;
			if (_pageDescs.GetLength(0) == 0 || _pageDescs.GetLength(1) == 0)
				return false;

			// Page rectangles are held in page-view coordinates, so the client point is converted
			// once before any tests.
			clientPt = _clientToPageView(clientPt);
			// The nearest page starts as row 0, column -1; if no visible page lies above the
			// point, that is what the caller gets back.
			int nearestRow = 0, nearestCol = -1;
			int rowTop = 0;
			int firstRow = _visibleRowIdx, rowCount = _visibleRowCount;
			for (row = firstRow; row < firstRow + rowCount; ++row)
			{
				for (col = 0; col < _pageDescs.GetLength(1); ++col)
				{
					PageDesc pd = _pageDescs[row, col];
					if (pd != null)
					{
						if (pd.PreviewRect.Contains(clientPt))
							return true;
						// Each page whose top is above the point replaces the earlier candidate,
						// so the last such page in scan order becomes the nearest page.
						if (clientPt.Y > pd.PreviewRect.Y)
						{
							nearestRow = row;
							nearestCol = col;
						}
						rowTop = col == 0 ? rowTop : (int)Math.Min((float)rowTop, pd.PreviewRect.Y);
					}
				}
				// Rows are scanned top to bottom, so once the point is above a row's top no later
				// row can hold it and the scan stops.
				if (clientPt.Y < rowTop)
					break;
				rowTop = 0;
			}
			row = nearestRow;
			col = nearestCol;
			return false;
		}

		/// <summary>
		/// Translates page coordinates to client.
		/// </summary>
		/// <param name="pd">The page decription.</param>
		/// <param name="ptPage">The point in page coordinates.</param>
		/// <returns>The result point in client coordinates.</returns>
		PointF _documentToClient(PageDesc pd, PointF ptPage)
		{
			// page to paperX/Y
			ptPage.X = (float)(ptPage.X * pd.PageZoom);
			// Each step adds one layer: first scale by the page's own zoom, then shift by its
			// place in the preview, its location within the back buffer, and the scroll and
			// centring offsets. Only after that is the total scaled by ZoomFactor and moved to the
			// preview rectangle's origin. Example: PageZoom 0.5 turns (100,200) into (50,100)
			// before any offset is added.
			ptPage.Y = (float)(ptPage.Y * pd.PageZoom);
			// paperX/Y to view
			ptPage.X += pd.PreviewRect.X;
			ptPage.Y += pd.PreviewRect.Y;
			// view to backbuf
			ptPage.X += pd.LocInPreview.X;
			ptPage.Y += pd.LocInPreview.Y;
			// backbuf to preview coords
			ptPage.X += _scrollPosition.X + _pagesOffset.X;
			ptPage.Y += _scrollPosition.Y + _pagesOffset.Y;
			// preview coords to client
			return new PointF((float)(ptPage.X * ZoomFactor) + PreviewRectangle.X, (float)(ptPage.Y * ZoomFactor) + PreviewRectangle.Y);
		}

		#endregion

		#region Layout Engine
		
		/// <summary>
		/// Gets the page visibility percent for the specified PageDesc.
		/// </summary>
		/// <param name="pd">The PageDesc to calculate visibility.</param>
		/// <returns>Visibility.</returns>
		double _getPageVisibility(PageDesc pd)
		{
			// Pages that are missing or not showable count as fully hidden.
			if (pd == null || _isPageShowable(pd.PageIdx) == false)
				return 0.0;

			// The visible window is built in preview units: the viewport size is divided by
			// ZoomFactor and shifted by the scroll position. Its overlap with the page gives the
			// visible share of the page area, rounded to two decimals. Example: a 200x300 page
			// with its lower half off screen gives 30000/60000, which is 50.0.
			RectangleF rc = new RectangleF(PointF.Empty, PreviewRectangle.Size);
			rc = DrawingUtil.ZoomRect(rc, 1.0 / ZoomFactor);
			rc.Offset(-_scrollPosition.X, -_scrollPosition.Y);
			rc.Intersect(pd.PreviewRect);
			return Math.Round(rc.Width * rc.Height * 100.0 / (pd.PreviewRect.Width * pd.PreviewRect.Height), 2);
		}

		void _calcShowableRowsTopHeight(out int top, out int height)
		{
			// In continuous mode every page is showable, so the whole laid-out height is used.
			if (Continuous)
			{
				top = 0;
				height = _maxSize.Height;
				return;
			}
			int showableRowsStart, showableRowsCount;
			_getNonContShowableRows(out showableRowsStart, out showableRowsCount);

			int clmns = _pageDescs.GetLength(1);
			// If no row is showable, top stays int.MaxValue and height stays 0.
			top = int.MaxValue;
			height = 0;
			if (showableRowsStart != -1)
			{
				for (var row = showableRowsStart; row < showableRowsStart + showableRowsCount; ++row)
				{
					// A row is as tall as its tallest page, and the rows' heights are added up to
					// get the total.
					var cheight = 0;
					for (int clmn = 0; clmn < clmns; ++clmn)
					{
						var pd = _pageDescs[row, clmn];
						if (pd != null)
						{
							top = (int)Math.Min(top, _pageDescs[row, clmn].PreviewRect.Y);
							cheight = (int)Math.Max(cheight, _pageDescs[row, clmn].PreviewRect.Height);
						}
					}
					height += cheight;
				}
				// Tops come from page rectangles, so the centring offset is added to bring them to
				// preview coordinates.
				top += (int)_pagesOffset.Y;
			}
		}

		void _updateZoomFactor()
		{
			var ptZoomFactor = ZoomFactor;
			float fTextOffset = 0;
			switch (_zoomMode)
			{
				case ZoomModeEnum.ActualSize:
					ptZoomFactor = 1;
					break;
				case ZoomModeEnum.PageWidth:
				case ZoomModeEnum.TextWidth:
				case ZoomModeEnum.WholePage:
					// The width-fit modes divide by _maxSize.Width, so the page descriptions are
					// built first when the layout is still empty and no layout is already in
					// progress.
					if (_maxSize.IsEmpty && _inPageLayout == 0)
						_updatePageDescs();
					if (Pages.Count == 0)
						break;
					// With no pages, or a start page out of range, the current factor is kept.
					if (StartPageIdx < 0 || StartPageIdx >= Pages.Count)
						break;

					if (_zoomMode == ZoomModeEnum.TextWidth && _hidingVertMargins == false)
					{
						// TextWidth fits the span from the left text margin of the leftmost page
						// to the right text margin of the rightmost page, plus 2% padding on each
						// side. Example: a 500-unit span gets 10 units of padding per side, and a
						// 780-pixel preview gives 780/520 = 1.5.
						float fNewWidth = _findTextWidth(out fTextOffset);
						float fPadding = fNewWidth * 0.02f; // 2% padding
						var previewRectangle = PreviewRectangle;
						ptZoomFactor = ((double)previewRectangle.Width / (fNewWidth + fPadding * 2f));
						// The padding is subtracted from the offset so the later scroll leaves the
						// padding visible at the left edge.
						fTextOffset -= fPadding;
					}
					else
					{
						Rectangle rc = PreviewRectangle;
						ptZoomFactor = ((double)rc.Width / (double)_maxSize.Width);
						if (_zoomMode == ZoomModeEnum.WholePage)
						{
							Size padding = SidesPadding;
							// WholePage also fits the height: outer padding twice, plus row gaps
							// when not continuous, plus one page height per row (only one page
							// height in continuous mode). The smaller of the width fit and the
							// height fit wins.
							double height = padding.Height * 2 + (Continuous ? 0 : PagesPaddingCurr.Height * (Rows - 1));
							var pd = _pageDescByPageIdx(StartPageIdx);
							if (pd != null)
								height += pd.PreviewRect.Height * (Continuous ? 1 : Rows);

							ptZoomFactor = Math.Min(ptZoomFactor, PreviewRectangle.Height / height);
						}
					}
					break;
				case ZoomModeEnum.Custom:
					break;
			}

			// Differences that round to zero at three decimals are ignored, so tiny drift does not
			// set ZoomFactor again. While the counter is raised, handlers that check _inPageLayout
			// for zero, such as the print-options handler, skip a nested relayout.
			if (Math.Round(ptZoomFactor - ZoomFactor, 3) != 0)
			{
				_inPageLayout++;
				ZoomFactor = ptZoomFactor;
				_inPageLayout--;
			}

			if (fTextOffset != 0)
			{
				// Text-width fitting also scrolls horizontally so the text span starts at the left
				// edge. Scroll size and page offsets have to be current before that scroll
				// position is set.
				_setScrollSize(true);
				_calcPagesOffset();
				_updateScrollPosition(-fTextOffset, _scrollPosition.Y, true);
			}
		}

		void _updatePreviewLayout(bool updatePageDescs, bool append)
		{
			if (updatePageDescs)
				_updatePageDescs(append);
			// The old factor is captured before _updateZoomFactor runs, so a zoom change can be
			// detected afterwards and passed on to the scroll-size update.
			var oldZoomFactor = ZoomFactor;
			_updateZoomFactor();
			_calcPagesOffset();
			_adjustVertScrollPos();
			bool zoomFactorChanged = oldZoomFactor != ZoomFactor;
			_setScrollSize(zoomFactorChanged);
			// When the zoom did not change, the current scroll position is applied again, forced,
			// against the new scroll size.
			if (zoomFactorChanged == false)
				_updateScrollPosition(_scrollPosition.X, _scrollPosition.Y, true);
			Invalidate();
		}

		void _updatePreviewLayout()
		{
			_updatePreviewLayout(true, false);
		}

		void _updateSinglePagePreview(int pageIdx)
		{
			// A cheap single-page update is tried first; it repaints only if that page sits in a
			// visible row. If the update is refused, the whole layout is rebuilt.
			if (_updateSinglePageDesc(pageIdx))
			{
				if (_isPageInVisibleRows(pageIdx))
					Invalidate();
			}
			else
				_updatePreviewLayout(true, false);
		}

		bool _isPageInVisibleRows(int pageIdx)
		{
			// The row window is clamped to the grid, so a stale visible range cannot index past
			// the array.
			var rows = Math.Min(_visibleRowIdx + _visibleRowCount, _pageDescs.GetLength(0));
			for (int row = _visibleRowIdx; row < rows; ++row)
				for (int clmn = 0; clmn < _pageDescs.GetLength(1); ++clmn)
					if (_pageDescs[row, clmn] != null && _pageDescs[row, clmn].PageIdx == pageIdx)
						return true;
			return false;
		}

		float _findTextWidth(out float offset)
		{
			// Only the first page found in each column is used, as tracked by ticks. The smallest
			// column seen supplies the left text edge, and the largest column supplies the right
			// edge (page width times PageZoom, minus the right margin). With no visible pages both
			// edges stay 0, so the offset is 0 and the width is 0.
			var ticks = new bool[Cols];
			float result, firstLoc = 0, lastLoc = 0; 
			int lastColIdx = int.MaxValue, maxColIdx = int.MinValue;
			for (int row = _visibleRowIdx; row < _visibleRowIdx + _visibleRowCount; ++row)
			{
				for (var clmn = 0; clmn < Cols; clmn++)
				{
					if (!ticks[clmn] && _pageDescs[row, clmn] != null)
					{
						ticks[clmn] = true;
						PageDesc pd = _pageDescs[row, clmn];
						if (lastColIdx > clmn)
						{
							firstLoc = pd.PreviewRect.Left + pd.LocInPreview.X + pd.Margins.Left;
							lastColIdx = clmn;
						}
						if (maxColIdx < clmn)
						{
							lastLoc = (float)(pd.PreviewRect.Left + pd.LocInPreview.X + pd.PageSize.Width * pd.PageZoom - pd.Margins.Right);
							maxColIdx = clmn;
						}
					}
				}
			}
			offset = firstLoc;
			result = lastLoc - firstLoc;
			return result;
		}

		#endregion

		#region Mouse Interaction Layer

		bool _hidingHorzMargins { get { return (_hideMarginsState & HideMarginsFlags.Horizontal) != 0; } }
		bool _hidingVertMargins { get { return (_hideMarginsState & HideMarginsFlags.Vertical) != 0; } }

		/// <summary>
		/// A mouse operation in progress decides the cursor first; only when none is running does
		/// the mouse mode pick it.
		/// </summary>
		void _setCursor()
		{
			bool cursorSet = false;

			switch (_mouseOpInProgress)
			{
				case MouseOpEnum.Pan:
					switch (_panWorldDir)
					{
						case WorldDirectionFlags.None:
							// In the undirected pan state the marker shows which axes can scroll.
							// When neither scrollbar is enabled the cursor is left as it is.
							if (_hscrollbar.Enabled && _vscrollbar.Enabled)
								this.Cursor = _cursors.PanMarker;
							else if (_hscrollbar.Enabled)
								this.Cursor = _cursors.PanMarkerEW;
							else if (_vscrollbar.Enabled)
								this.Cursor = _cursors.PanMarkerNS;
							break;
						case WorldDirectionFlags.North:
							this.Cursor = _cursors.PanMarkerN;
							break;
						case WorldDirectionFlags.NorthEast:
							this.Cursor = _cursors.PanMarkerNE;
							break;
						case WorldDirectionFlags.East:
							this.Cursor = _cursors.PanMarkerE;
							break;
						case WorldDirectionFlags.SouthEast:
							this.Cursor = _cursors.PanMarkerSE;
							break;
						case WorldDirectionFlags.South:
							this.Cursor = _cursors.PanMarkerS;
							break;
						case WorldDirectionFlags.SouthWest:
							this.Cursor = _cursors.PanMarkerSW;
							break;
						case WorldDirectionFlags.West:
							this.Cursor = _cursors.PanMarkerW;
							break;
						case WorldDirectionFlags.NorthWest:
							this.Cursor = _cursors.PanMarkerNW;
							break;
					}
					cursorSet = true;
					break;
				case MouseOpEnum.Drag:
					this.Cursor = _cursors.HandGrab;
					cursorSet = true;
					break;
			}

			if (cursorSet == false)
			{
				switch (_mouseMode)
				{
					case MouseModeEnum.Hand:
						this.Cursor = _cursors.HandHover;
						break;
					case MouseModeEnum.Select:
						this.Cursor = Cursors.IBeam;
						break;
					case MouseModeEnum.Zoom:
						this.Cursor = _cursors.ZoomIn;
						break;
					case MouseModeEnum.ZoomOut:
						this.Cursor = _cursors.ZoomOut;
						break;
					default:
						this.Cursor = Cursors.Default;
						break;
				}
			}
		}

		void _zoomToRect(Rectangle zr, bool zoomIn)
		{
			// Nothing happens while the pane is busy. The whole zoom runs inside a LayoutSection
			// tagged with the ZoomFactor history action.
			if (BusyInternal)
				return;
			using (new LayoutSection(this, HistorySavedActionsEnum.ZoomFactor))
			{
				Rectangle rc = this.PreviewRectangle;
				double oldzf = ZoomFactor;
				// x and y are how far the rectangle's centre lies from the preview's centre. They
				// are turned into preview units and then reduced by the page offset.
				double x = zr.X + zr.Width /2 - rc.X - rc.Width / 2;
				double y = zr.Y + zr.Height / 2 - rc.Y - rc.Height / 2;
				x /= ZoomFactor;
				y /= ZoomFactor;
				x -= _pagesOffset.X;
				y -= _pagesOffset.Y;
				// Zooming to a rectangle always leaves any fitted zoom mode for Custom.
				ZoomMode = ZoomModeEnum.Custom;
				if (zoomIn)
				{
					// A zero-size rectangle is a plain click: zooming in moves to the next zoom
					// step and zooming out divides by 1.2. Otherwise the factor changes by the
					// smaller of the two size ratios. Example: a 200x100 rectangle in an 800x600
					// preview gives min(4, 6), so the zoom is multiplied by 4.
					if (zr.Width == 0 || zr.Height == 0)
						ZoomFactor = _nextZoomFactor(zoomIn);
					else
						ZoomFactor *= Math.Min(
							Math.Abs((double)rc.Width / (double)zr.Width),
							Math.Abs((double)rc.Height / (double)zr.Height)
						);
				}
				else
				{
					if (zr.Width == 0 || zr.Height == 0)
						ZoomFactor /= 1.2;
					else
						ZoomFactor /= Math.Min(
							Math.Abs((double)rc.Width / (double)zr.Width),
							Math.Abs((double)rc.Height / (double)zr.Height)
						);
				}
				// This term accounts for how far the preview's half-size grows or shrinks at the
				// new zoom, converted to the new zoom's units, before the view is scrolled to -x,
				// -y.
				x += (int)Math.Round((rc.Width * (ZoomFactor / oldzf) - rc.Width) / 2 / ZoomFactor);
				y += (int)Math.Round((rc.Height * (ZoomFactor / oldzf) - rc.Height) / 2/ ZoomFactor);
				_updateScrollPosition(-x, -y, false);
			}
		}

		/// <summary>
		/// Ends mouse interaction in progress.
		/// </summary>
		/// <param name="cancel">Cancel indicator.</param>
		/// <returns>Whether there had been a mouse interaction to end.</returns>
		bool _finishMouseOp(bool cancel)
		{
			if (_mouseOpInProgress == MouseOpEnum.None)
				return false;

			var oldMouseOpInProgress = _mouseOpInProgress;
			// The operation is marked finished before cleanup, so code called during cleanup
			// already sees no operation in progress.
			_mouseOpInProgress = MouseOpEnum.None;

			MarginIndexEnum marginIndex = MarginIndexEnum.None;
			float marginValue = 0;

			_mouseTimer.Stop();
			switch (oldMouseOpInProgress)
			{
				case MouseOpEnum.Drag:
					// Drag, pan and select each unlock history under a single Scroll entry.
					UnlockHistory(HistorySavedActionsEnum.Scroll, Strings.History.Scroll);
					break;
				case MouseOpEnum.Pan:
					Invalidate(_panMarkerRect);
					_panMarkerRect = Rectangle.Empty;
					UnlockHistory(HistorySavedActionsEnum.Scroll, Strings.History.Scroll);
					break;
				case MouseOpEnum.Select:
					_selection.Stop();
					UnlockHistory(HistorySavedActionsEnum.Scroll, Strings.History.Scroll);
					break;
				case MouseOpEnum.ZoomIn:
				case MouseOpEnum.ZoomOut:
					_drawZoomRect(RubberDrawOp.End);
					// A cancelled rubber-band zoom is only erased; it is not applied.
					if (cancel == false)
					{
						Rectangle rc = DrawingUtil.RectFromCorners(_mouseOpStartPos, _mouseOpCurrPos);
						_zoomToRect(rc, oldMouseOpInProgress == MouseOpEnum.ZoomIn);
					}
					break;
				case MouseOpEnum.MarginResize:
					_drawMarginResizeLine(RubberDrawOp.End);
					if (cancel == false)
					{
						marginIndex = _marginResizer.MarginIndex;
						marginValue = _marginResizer.MarginValue;
					}
					_marginResizer = null;
					break;
			}
			_panWorldDir = WorldDirectionFlags.None;
			_mouseOpStartPos = _mouseOpCurrPos = Point.Empty;
			_mouseOpAltMode = false;
			_setCursor();
            // The margin is applied last, after all mouse state is reset, and only when the resize
            // was not cancelled and the pane is not busy.
            if (BusyInternal == false && marginIndex != MarginIndexEnum.None) _setPageMargin(marginIndex, marginValue);

			return true;
		}

		void _mouseTimer_Tick(object sender, EventArgs e)
		{
			// The flag keeps a tick from running again while the previous tick is still working.
			if (_mouseTimerBlock)
				return;
			_mouseTimerBlock = true;

			// If focus is lost outside design mode, the current operation is cancelled.
			if (Focused == false && DesignMode == false)
				_finishMouseOp(true);
			else
			{
				var scrollSize = 0;
				var scrollSizeV = 0;

				switch (_mouseOpInProgress)
				{
					case MouseOpEnum.Pan:
						WorldDirectionFlags wd = _panWorldDir;
						_panWorldDir = WorldDirectionFlags.None;

						if (_vscrollbar.Enabled)
						{
							// Pan speed per tick is half the cursor's distance from the start
							// point on each enabled axis. Inside c_mouseMarkerRadius that axis
							// does not scroll. Example: 40 pixels below the start, outside the
							// radius, scrolls 20 per tick and points South.
							scrollSizeV = (_mouseOpCurrPos.Y - _mouseOpStartPos.Y) / 2;

							if (_mouseOpCurrPos.Y < _mouseOpStartPos.Y - c_mouseMarkerRadius)
								_panWorldDir = WorldDirectionFlags.North;
							else if (_mouseOpCurrPos.Y > _mouseOpStartPos.Y + c_mouseMarkerRadius)
								_panWorldDir = WorldDirectionFlags.South;
							else
								scrollSizeV = 0;
						}

						if (_hscrollbar.Enabled)
						{
							scrollSize = (_mouseOpCurrPos.X - _mouseOpStartPos.X) / 2;

							if (_mouseOpCurrPos.X < _mouseOpStartPos.X - c_mouseMarkerRadius)
								_panWorldDir |= WorldDirectionFlags.West;
							else if (_mouseOpCurrPos.X > _mouseOpStartPos.X + c_mouseMarkerRadius)
								_panWorldDir |= WorldDirectionFlags.East;
							else
								scrollSize = 0;
						}

						// The cursor is changed only when the pan direction changes.
						if (_panWorldDir != wd)
							_setCursor();
						_scroll(scrollSize, scrollSizeV, true);
						_drawPanMarker();
						break;
					case MouseOpEnum.Select:
						_scrollToOutsideMouse(_mouseOpCurrPos, true);
						_extendSelectionToPoint(_mouseOpCurrPos);
						break;
					case MouseOpEnum.ZoomIn:
					case MouseOpEnum.ZoomOut:
						_drawZoomRect(RubberDrawOp.Erase);

						PointF oldScrollPos = _scrollPosition;
						_scrollToOutsideMouse(_mouseOpCurrPos, false);

						// The scroll change is turned into client pixels and moved into the start
						// point, so the rubber band stays fixed to the same content while the view
						// auto-scrolls.
						scrollSize = (int)Math.Round((_scrollPosition.X - oldScrollPos.X) * ZoomFactor);
						scrollSizeV = (int)Math.Round((_scrollPosition.Y - oldScrollPos.Y) * ZoomFactor);
						_mouseOpStartPos.Offset(scrollSize, scrollSizeV);

						_drawZoomRect(RubberDrawOp.Draw);
						break;
					case MouseOpEnum.MarginResize:
						_drawMarginResizeLine(RubberDrawOp.Erase);

						var oldScrollPos_ = _scrollPosition;
						// Margin resizing auto-scrolls along one axis only. The other coordinate
						// is pinned to the preview's origin, and the resizer is shifted by
						// whichever delta is non-zero.
						Point ptScrollToOutside = _marginResizer.TopBottom ?
							new Point(PreviewRectangle.X, _mouseOpCurrPos.Y) :
							new Point(_mouseOpCurrPos.X, PreviewRectangle.Y);
						_scrollToOutsideMouse(ptScrollToOutside, false);

						scrollSize = (int)Math.Round((_scrollPosition.X - oldScrollPos_.X) * ZoomFactor);
						scrollSizeV = (int)Math.Round((_scrollPosition.Y - oldScrollPos_.Y) * ZoomFactor);
						_mouseOpStartPos.Offset(scrollSize, scrollSizeV);

						_marginResizer.Offset(scrollSize != 0 ? scrollSize : scrollSizeV);

						_mouseOpAltMode = ModifierKeys == Keys.Alt;
						_drawMarginResizeLine(RubberDrawOp.Draw);
						break;
				}
			}

			_mouseTimerBlock = false;
		}


		HideMarginsFlags _testClientPointInGap(Point p, HideMarginsFlags test)
		{
			// The hit zone is 6 screen pixels expressed in preview units; at zoom 2 it is 3. Gaps
			// thinner than this are widened by half of it on each side, using integer division.
			int deadzone = (int)(6 / ZoomFactor);
			var rv = HideMarginsFlags.None;

			if (PreviewRectangle.Contains(p) == false)
				return rv;

			p = _clientToPageView(p);
			var rows = Math.Min(_visibleRowIdx + _visibleRowCount, _pageDescs.GetLength(0));

			// test for hide horiz
			if ((test & HideMarginsFlags.Horizontal) != 0)
			{
				// Horizontal gaps are full-width bands between one visible row's bottom and the
				// next row's top. The first row's band reaches up into the top offset, and the
				// band under the last visible row reaches far downward. A row with no page ends
				// the test with None.
				float topY = _visibleRowIdx == 0 ? -(int)_pagesOffset.Y : 0;
				for (int row = _visibleRowIdx; row < rows; ++row)
				{
					PageDesc pdrow = null;
					// find any pd in row
					for (var clmn = 0; clmn < _pageDescs.GetLength(1); clmn++)
					{
						pdrow = _pageDescs[row, clmn];
						if (pdrow != null)
							break;
					}
					if (pdrow == null)
						return HideMarginsFlags.None;

					RectangleF gap = new RectangleF(-(int)_pagesOffset.X, topY, _maxSize.Width + (int)_pagesOffset.X * 2, pdrow.PreviewRect.Top - topY);
					if (gap.Height < deadzone)
						gap.Inflate(0, deadzone / 2);
					if (gap.Contains(p))
					{
						rv |= HideMarginsFlags.Horizontal;
						break;
					}
					topY = pdrow.PreviewRect.Bottom;

					if (row + 1 == rows) // under last row
					{
						gap = new RectangleF(-(int)_pagesOffset.X, pdrow.PreviewRect.Bottom, _maxSize.Width + (int)_pagesOffset.X * 2, int.MaxValue / 2);
						if (gap.Height < deadzone)
							gap.Inflate(0, deadzone / 2);
						if (gap.Contains(p))
						{
							rv |= HideMarginsFlags.Horizontal;
							break;
						}
					}
				}
			}

			// test for hide vert
			if ((test & HideMarginsFlags.Vertical) != 0)
			{
				// Vertical gaps work the same way across columns. Each column is represented by
				// its first non-null page, searched over all rows rather than only the visible
				// ones.
				var leftYZero = _visibleRowIdx == 0 ? (int)_pagesOffset.Y : 0;
				float leftX = - (int)_pagesOffset.X;
				for (int clmn = 0; clmn < _pageDescs.GetLength(1); clmn++)
				{
					PageDesc pdclmn = null; 
					// find any pd in clmn
					for (int row = 0; row < _pageDescs.GetLength(0); row++)
					{
						pdclmn = _pageDescs[row, clmn];
						if (pdclmn != null)
							break;
					}
					if (pdclmn == null)
						return HideMarginsFlags.None;

					RectangleF gap = new RectangleF(leftX, -leftYZero, pdclmn.PreviewRect.Left - leftX, _maxSize.Height + leftYZero * 2);
					if (gap.Width < deadzone)
						gap.Inflate(deadzone / 2, 0);
					if (gap.Contains(p))
					{
						rv |= HideMarginsFlags.Vertical;
						break;
					}
					leftX = pdclmn.PreviewRect.Right;

					if (clmn + 1 == _pageDescs.GetLength(1)) // after last clmn
					{
						gap = new RectangleF(pdclmn.PreviewRect.Right, -leftYZero, int.MaxValue / 2, _maxSize.Height + leftYZero * 2);
						if (gap.Width < deadzone)
							gap.Inflate(deadzone / 2, 0);
						if (gap.Contains(p))
						{
							rv |= HideMarginsFlags.Vertical;
							break;
						}
					}
				}
			}

			return rv;
		}


		void _drawZoomRect(RubberDrawOp rdo)
		{
			var clientBegin = PointToScreen(_mouseOpStartPos);
			var clientEnd = PointToScreen(_mouseOpCurrPos);

			if (_useReversibleDraw)
			{
				// The corners are put in order, each edge is clipped to the preview in screen
				// coordinates, and each is drawn as an XOR line. Drawing the same lines a second
				// time removes them, so rdo is not used on this path.
				if (clientBegin.X > clientEnd.X)
				{
					var tmp = clientBegin.X;
					clientBegin.X = clientEnd.X;
					clientEnd.X = tmp;
				}

				if (clientBegin.Y > clientEnd.Y)
				{
					var tmp = clientBegin.Y;
					clientBegin.Y = clientEnd.Y;
					clientEnd.Y = tmp;
				}

				// top, right, left, bottom
				Rectangle zr1 = new Rectangle(clientBegin.X, clientBegin.Y, clientEnd.X - clientBegin.X, 0);
				Rectangle zr2 = new Rectangle(clientEnd.X, clientBegin.Y, 0, clientEnd.Y - clientBegin.Y);
				Rectangle zr3 = new Rectangle(clientBegin.X, clientBegin.Y, 0, clientEnd.Y - clientBegin.Y);
				Rectangle zr4 = new Rectangle(clientBegin.X, clientEnd.Y, clientEnd.X - clientBegin.X, 0);

				Rectangle zrbounds = RectangleToScreen(PreviewRectangle);
				zr1.Intersect(zrbounds); zr2.Intersect(zrbounds);
				zr3.Intersect(zrbounds); zr4.Intersect(zrbounds);

				ControlPaint.DrawReversibleLine(zr1.Location, new Point(zr1.Right, zr1.Y), c_invertColor);
				ControlPaint.DrawReversibleLine(zr2.Location, new Point(zr2.X, zr2.Bottom), c_invertColor);
				ControlPaint.DrawReversibleLine(zr3.Location, new Point(zr3.X, zr3.Bottom), c_invertColor);
				ControlPaint.DrawReversibleLine(zr4.Location, new Point(zr4.Right, zr4.Y), c_invertColor);

				return;
			}
			else
			{
				if (rdo == RubberDrawOp.Start || rdo == RubberDrawOp.Draw)
				{
					// Otherwise a RubberPainter is created on the first Start or Draw and disposed
					// on End. Erase does nothing on this path.
					if (_rubberPainter == null)
					{
						_rubberPainter = new Util.RubberPainter();
						_rubberPainter.DrawBegin(RectangleToScreen(PreviewRectangle));
					}
					_rubberPainter.DrawRectangle(clientBegin, clientEnd);
				}
				else if (rdo == RubberDrawOp.End && _rubberPainter != null)
				{
					_rubberPainter.Dispose();
					_rubberPainter = null;
				}
			}
		}

		double _nextZoomFactor(bool zoomIn)
		{
			if (ZoomSteps != null)
			{
				// Steps are walked in list order: curmin ends as the last step below the current
				// factor, and curmax is the first step above it. If no step lies on a side, the
				// current factor is returned for that direction.
				double cur = ZoomFactor, curmin = cur, curmax = cur;
				foreach (float f in ZoomSteps)
				{
					var z = f;
					if (cur > z)
						curmin = z;
					else if (cur < z)
					{
						curmax = z;
						break;
					}
				}
				return zoomIn ? curmax : curmin;
			}
			else
			{
				// With no steps the zoom changes by 10%, kept between MinZoomFactor and
				// MaxZoomFactor; for example 1.0 becomes 1.1 or 0.9.
				var f = ZoomFactor * (zoomIn ? 1.1 : 0.9);
				return Math.Min(Math.Max(f, MinZoomFactor), MaxZoomFactor);
			}
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Event - PreviewOptions object touched by user. Forwarded from the PreviewState.
		/// </summary>
		void _historyOptions_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.OnPropertyChanged("HistoryOptions");
		}

		void _printOptions_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Print option changes rebuild the layout only when no layout pass is already running.
			if (_inPageLayout == 0)
				_updatePreviewLayout();
		}

		void _toolTip_GetToolTips(object sender, PreviewToolTip.GetToolTipsEventArgs e)
		{
			// The hide and show margin tips depend on whether a single click or a double click
			// toggles margins. The resize tips are the same in both cases.
			if (CompatibilityOptions.HideMarginsOnSingleClick == false)
			{
				e.ToolTips[CursorOpEnum.HideMarginsHorz] = Strings.PreviewPaneToolTips.DoubleClickToHideMarginsHorz;
				e.ToolTips[CursorOpEnum.HideMarginsVert] = Strings.PreviewPaneToolTips.DoubleClickToHideMarginsVert;
				e.ToolTips[CursorOpEnum.HideMarginsAll] = Strings.PreviewPaneToolTips.DoubleClickToHideMarginsAll;
				e.ToolTips[CursorOpEnum.ShowMarginsHorz] = Strings.PreviewPaneToolTips.DoubleClickToShowMarginsHorz;
				e.ToolTips[CursorOpEnum.ShowMarginsVert] = Strings.PreviewPaneToolTips.DoubleClickToShowMarginsVert;
				e.ToolTips[CursorOpEnum.ShowMarginsAll] = Strings.PreviewPaneToolTips.DoubleClickToShowMarginsAll;
			}
			else
			{
				e.ToolTips[CursorOpEnum.HideMarginsHorz] = Strings.PreviewPaneToolTips.HideMarginsHorz;
				e.ToolTips[CursorOpEnum.HideMarginsVert] = Strings.PreviewPaneToolTips.HideMarginsVert;
				e.ToolTips[CursorOpEnum.HideMarginsAll] = Strings.PreviewPaneToolTips.HideMarginsAll;
				e.ToolTips[CursorOpEnum.ShowMarginsHorz] = Strings.PreviewPaneToolTips.ShowMarginsHorz;
				e.ToolTips[CursorOpEnum.ShowMarginsVert] = Strings.PreviewPaneToolTips.ShowMarginsVert;
				e.ToolTips[CursorOpEnum.ShowMarginsAll] = Strings.PreviewPaneToolTips.ShowMarginsAll;
			}
			e.ToolTips[CursorOpEnum.ResizeMarginTop] = Strings.PreviewPaneToolTips.ResizeMarginTop;
			e.ToolTips[CursorOpEnum.ResizeMarginBottom] = Strings.PreviewPaneToolTips.ResizeMarginBottom;
			e.ToolTips[CursorOpEnum.ResizeMarginLeft] = Strings.PreviewPaneToolTips.ResizeMarginLeft;
			e.ToolTips[CursorOpEnum.ResizeMarginRight] = Strings.PreviewPaneToolTips.ResizeMarginRight;
		}

		#endregion
		
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

		#region SetDocument(object document)

		internal void SetDocument(object value)
		{
            // While this flag is set, _testDetachDocument returns at once, so page changes made
            // here do not start a detach.
            _internalPagesChange = true;
			// add some overhead to handle exception cases properly
			_docHandler.Dispose();
			// The old handler is disposed and the empty handler is put in place before anything
			// else. If building the new handler throws, the pane is left holding the empty
			// handler.
			_docHandler = DocumentHandlerEmpty.Empty;
			try
			{
				if ((ShowRulers & ShowRulersFlags.Vertical) != 0) _vertRuler.PageDesc = null;
				if ((ShowRulers & ShowRulersFlags.Horizontal) != 0) _horzRuler.PageDesc = null;

				// When detaching, the current pages are kept and not refreshed, because the new
				// detached document is built from this pane.
				if (_detachingDocument == false) Pages.Clear();
				_docHandler = DocumentHandlerBase.NewPreviewDocHandler(this, value);
				if (_detachingDocument == false)
					_docHandler.RefreshPreview();
			}
			catch { throw; }
			finally { _internalPagesChange = false; }

			_previewFileActions.Document = this.Document;
			OnPropertyChanged("Document");
		}

		#endregion

		#region _testDetachDocument
		void _testDetachDocument()
		{
            if (_internalPagesChange || _docHandler.IsDocumentChanging)
                return;
            // Pages changed from outside wrap the pane in a DetachedPreviewDoc through the
            // Document setter, which also records history. Changes made during SetDocument or
            // while the handler is changing the document are skipped, as are changes to a document
            // that is already detached.
            if (Document is DetachedPreviewDoc)
                return;

			_detachingDocument = true;
			try { Document = new DetachedPreviewDoc(this); }
			finally { _detachingDocument = false; }
		}
		#endregion

		#region SetPageMargin
		void _setPageMargin(MarginIndexEnum marginIndex, float value)
		{
			if (BusyInternal) return;
			// Nothing happens while busy. The margin change runs inside a LayoutSection tagged for
			// history, and design mode gets changing and changed events around it.
			using (new LayoutSection(this, HistorySavedActionsEnum.DocumentChangeMargins))
			{
				try
				{
					var oldScrollPos = _scrollPosition;
					if (DesignMode == true) OnDesignEvent(DesignEventIdEnum.DocumentPageSettingsChanging);
					bool newScrollPos = _docHandler.SetPageMargin(marginIndex, value);
					// If the handler reports a new scroll position and the scroll was reset to the
					// origin, the previous scroll position is put back.
					if (newScrollPos && _scrollPosition.IsEmpty)
						_updateScrollPosition(oldScrollPos.X, oldScrollPos.Y, true);
					if (DesignMode == true) OnDesignEvent(DesignEventIdEnum.DocumentPageSettingsChanged);
					OnPropertyChanged("PageSettings");
				}
				catch { }
			}
		}
		#endregion
		
		#region Design interaction

		void _updatePageDescs()
		{
			// The parameterless overload passes append = false, so it does a full rebuild of the
			// page descriptions.
			_updatePageDescs(false);
		}

		#endregion
	}
	#endregion
}
