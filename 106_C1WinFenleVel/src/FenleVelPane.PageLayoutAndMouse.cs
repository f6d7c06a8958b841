/*
 * Lays out the preview pages of a document into a grid of page descriptors and handles the mouse
 * and cursor interaction over that preview. The page grid comes from the document handler's page
 * matrix, and each page gets a preview rectangle centred in its column-width by row-height cell;
 * those cells also give the total scrollable size and the cached column widths used for quick
 * appends. The Cursor getter hit-tests the mouse against hyperlinks, margin gaps and the rulers,
 * and records in _possibleCursorOp, _ctxtMenuContext and _marginResizer what a click there would
 * do; OnMouseDown and _execCursorOp then act on those fields. Mouse operations (drag, pan, select,
 * zoom, margin resize) are kept in _mouseOpInProgress, moved along by OnMouseMove and ended
 * through _finishMouseOp. The _inPageLayout counter is raised around nested layout work, and full
 * preview relayout runs only when it equals 1, meaning no outer layout call is still in progress.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Resources;
using System.ComponentModel.Design.Serialization;
using C1.Util;
using C1.Util.Localization;
using C1.FenleVel;
using C1.FenleVel.Localization;
using Win=System.Windows.Forms;

namespace C1.Win.FenleVel
{
	public partial class FenleVelPane : System.Windows.Forms.Panel, INotifyPropertyChanged, ISupportInitialize, ICollectionOwner,
		IC1RuntimeSupport, IC1LibrarySupport
	{
		#region Layout pages

		/// <summary>
		/// Rebuilds _pageDescs from the document handler's page matrix, whose Width is the column
		/// count and whose Height is the row count. With append set it keeps every row except the
		/// last old one and recomputes from that row on. Otherwise it rebuilds the whole grid and
		/// sets SidesPadding as the top edge. The method does two passes: the first measures each
		/// cell and finds the column widths and row heights, and the second places the centred
		/// preview rectangles. It then updates _maxSize and _maxPreviewWidths.
		/// </summary>
		private void _updatePageDescs(bool append)
		{
			_inPageLayout++;

			// Test page matrix size
			if (PageLayout == PageLayoutEnum.Continuous)
			{
				// Cols is assigned before the matrix size is queried. For Continuous it is then
				// replaced by the returned width, with a minimum of 1.
				Cols = 1;
			}
			else if (PageLayout == PageLayoutEnum.Facing)
			{
				Cols = 2;
			}

			Size size = _docHandler.GetPageMatrixSize();

			if (PageLayout == PageLayoutEnum.Continuous)
			{
				Cols = Math.Max(1, size.Width);
			}

			// An append needs the same column count as the existing grid and at least two old
			// rows, because the row above firstRow is read below to find where to continue.
			if ((_pageDescs.GetLength(1) != size.Width) || (_pageDescs.GetLength(0) < 2))
			{
				append = false;
			}

			// The last old row is rebuilt because it may have been only partly filled. Example: an
			// old grid of 5 rows gives firstRow 4, so rows 0 to 3 are kept.
			int firstRow = append ? _pageDescs.GetLength(0) - 1 : 0;

			// Prepare to append, update preview layout
			int basePageIdx = 0;
			int baseYCoord = 0;
			if (append)
			{
				// The next page index is one past the last page found in the kept bottom row. The
				// next top edge is the lowest bottom in that row plus page padding. Example: pages
				// 6 and 7 with bottoms 400.4 and 398 give basePageIdx 8 and baseYCoord 400 plus
				// PagesPaddingCurr.Height.
				for (int j = 0; j < Cols; j++)
				{
					PageDesc last = _pageDescs[firstRow - 1, j];
					if (last != null)
					{
						basePageIdx = last.PageIdx;
						baseYCoord = (int)Math.Round(Math.Max(baseYCoord, last.PreviewRect.Bottom));
					}
				}
				basePageIdx++;
				baseYCoord += PagesPaddingCurr.Height;
			}
			else
			{
				baseYCoord = SidesPadding.Height;
			}

			// Update cached preview page sizes, get new preview rows
			// and columns sizes and total preview size
			SizeF[,] previewSizes = new SizeF[size.Height - firstRow, size.Width];
			int pageIdx = basePageIdx;
			// The first pass measures every cell from firstRow down. An empty matrix cell gets
			// SizeF.Empty, which the placement pass treats as having no page. pageIdx advances
			// only for occupied cells, so page numbers follow the cell order.
			for (int row = firstRow; row < size.Height; row++)
			{
				for (int col = 0; col < size.Width; col++)
				{
					if (_docHandler.TestPageAtMatrixPos(this, new Point(col, row), size))
					{
						previewSizes[row - firstRow, col] = _calcPreviewSize(pageIdx++);
					}
					else
					{
						previewSizes[row - firstRow, col] = SizeF.Empty;
					}
				}
			}

			int[] rowHeights = new int[size.Height - firstRow];
			// In append mode the cached widths array is reused and widened in place, so a column
			// can only grow beyond the widths of the kept rows.
			int[] colWidths = append ? _maxPreviewWidths : new int[size.Width];

			// if append, test if max width has changed
			bool colWidthChanged = false;

			for (int row = 0; row < rowHeights.Length; row++)
			{
				for (int col = 0; col < colWidths.Length; col++)
				{
					// colWidthChanged becomes true at the first new cell whose width differs from
					// its column's width before that column is widened. Once it is true, the kept
					// rows are re-centred below.
					if (!colWidthChanged)
					{
						if (append)
							colWidthChanged = colWidths[col] != previewSizes[row, col].Width;
					}

					colWidths[col] = (int)Math.Max(colWidths[col], previewSizes[row, col].Width);
					rowHeights[row] = (int)Math.Max(rowHeights[row], previewSizes[row, col].Height);
				}
			}


			// Now updated cached sizes and fill the array
			PageDesc[,] newArray;
			// A full rebuild starts both flags as true. Only later pages can clear them.
			if (!append)
			{
				_pagesFitPaper = true;
				_allPagesSameSize = true;
				_pageDescs = new PageDesc[size.Height, size.Width];
			}
			else
			{
				newArray = _pageDescs;
				_pageDescs = new PageDesc[size.Height, size.Width];
				// Array.Copy walks a rectangular array in row-major order, so firstRow *
				// size.Width elements are exactly the kept rows.
				Array.Copy(newArray, 0, _pageDescs, 0, firstRow * size.Width);
			}

			// If column widths have changed, update all page desc's preview locations
			if (colWidthChanged)
			{
				// Kept pages are re-centred horizontally in the possibly wider columns. Their Y
				// positions do not change.
				for (int row = 0; row < firstRow; row++)
				{
					int baseX = SidesPadding.Width;
					for (int col = 0; col < size.Width; col++)
					{
						PageDesc prevDesc = _pageDescs[row, col];
						if (prevDesc != null)
						{
							// Example: baseX 20, column width 600 and page width 500 give X = 20 +
							// (600 - 500) / 2 = 70.
							prevDesc.PreviewRect.X = (float)(baseX + (colWidths[col] - prevDesc.PreviewRect.Width) / 2);
						}
						baseX += colWidths[col] + PagesPaddingCurr.Width;
					}
				}
			}


			// Create all pages record, fill _pageDescs as we update the descs
			pageIdx = basePageIdx;
			// The second pass starts each row at the left side padding and moves right by column
			// width plus page padding.
			int locY = baseYCoord;
			Size newMaxPageSize = Size.Empty;
			for (int row = firstRow; row < size.Height; row++)
			{
				int locX = SidesPadding.Width;
				for (int col = 0; col < size.Width; col++)
				{
					PageDesc desc = null;
					if (!previewSizes[row - firstRow, col].IsEmpty)
					{
						// The cell spans the full column width and row height. The page's own
						// preview size is centred inside it, so smaller pages get even borders.
						Rectangle previewRect = new Rectangle(locX, locY, colWidths[col], rowHeights[row - firstRow]);
						desc = _makePageDesc(pageIdx++);

						// center preview rect
						desc.PreviewRect = DrawingUtil.CenterRect(previewSizes[row-firstRow, col], previewRect);

						// Update _allPagesSameSize
						if (_allPagesSameSize)
						{
							// compare to the new one just created
							Size pageSize = Size.Round(desc.PageSize);
							// if last wasn't empty, compare them
							if (!newMaxPageSize.IsEmpty)
								_allPagesSameSize = (newMaxPageSize == pageSize);
							// Each page is compared only with the page placed just before it in
							// this pass. In append mode the first new page has nothing before it
							// to compare with.
							newMaxPageSize = pageSize;
						}

						// Update _pagesFitPaper
						if (PrintingLayout)
						{
							// A page counts as not fitting the paper if it is printed at any zoom
							// other than 1, or if its size does not match the printer paper size
							// chosen for it.
							if ((desc.PageZoom != 1) || (!PrintingUtil.SamePaperSizes(desc.PageSize, _getPrinterPageSize(desc.PageSize))))
							{
								_pagesFitPaper = false;
							}
						}
					}
					_pageDescs[row, col] = desc;
					locX += colWidths[col] + PagesPaddingCurr.Width;
				}
				// The last row is followed by side padding instead of page padding, so locY ends
				// as the total content height.
				locY += rowHeights[row - firstRow] + (((row + 1) == size.Height) ? SidesPadding.Height : PagesPaddingCurr.Height);
			}

			_maxSize.Height = locY;
			// The total width is the column widths plus padding between columns and at both sides.
			// Example: two 600-pixel columns, page padding 10 and side padding 20 give 10 + 40 +
			// 1200 = 1250.
			_maxSize.Width = PagesPaddingCurr.Width * (colWidths.Length - 1) + SidesPadding.Width * 2;
			for (int n = 0; n < colWidths.Length; n++)
			{
				_maxSize.Width += colWidths[n];
			}

			// Cache column widths for quick append
			_maxPreviewWidths = colWidths;

			// if layout appended to the old state, pass false
			// to _updateVisibleRowsInterval()
			_updateVisibleRowsInterval(!append);
			_inPageLayout--;
		}

		/// <summary>
		/// Replaces one page's descriptor in place, keeping its place in the grid. It returns false
		/// when the page is not in the grid or when its preview size has changed, since a size
		/// change cannot be patched without moving other pages.
		/// </summary>
		private bool _updateSinglePageDesc(int pageIdx)
		{
			int row, col;
			if (!_pageDescByPageIdx(pageIdx, out row, out col))
				return false;

			PageDesc oldPageDesc = _pageDescs[row, col];

			SizeF currSize = oldPageDesc.PreviewRect.Size;
			SizeF size = _calcPreviewSize(pageIdx);

			if (currSize != size)
				return false;

			PageDesc desc = _makePageDesc(pageIdx);

			// center preview rect to the old rect
			desc.PreviewRect = DrawingUtil.CenterRect(size, oldPageDesc.PreviewRect);

			// update _allPagesSameSize
			if (_allPagesSameSize)
			{
				// This can only clear the flag. The new page is compared only with the descriptor
				// it replaces.
				_allPagesSameSize = (Size.Round(oldPageDesc.PageSize) == Size.Round(desc.PageSize));
			}

			// update descriptor
			_pageDescs[row, col] = desc;
			return true;
		}

		/// <summary>
		/// In printing layout without automatic paper source, the preview size is the printer
		/// sheet, rotated if the print layout says so. Hidden margins shrink that size to the page
		/// content scaled by the print zoom. In any other mode the document handler supplies the
		/// page bounds with the hidden margins already left out.
		/// </summary>
		private SizeF _calcPreviewSize(int pageIdx)
		{
			SizeF size;
			if (PrintingLayout && !PrintOptions.AutoPaperSource)
			{
				size = _printerPageSize;
				if (PrintOptions.AutoRotate || _hidingHorzMargins || _hidingVertMargins)
				{
					SizeF pgSize;
					RectangleF pgContent;
					float continuedBottom, continuedTop;
					_docHandler.GetPageLayout(pageIdx, out pgSize, out pgContent, out continuedBottom, out continuedTop);
					PointF pgLoc;
					double pgZoom;
					bool rotate;
					_layoutPrintPage(pgSize, pgContent, out pgLoc, out pgZoom, out rotate);
					if (rotate)
					{
						size = DrawingUtil.RotateSize(size);
					}

					if (_hidingHorzMargins)
					{
						// The continuation strips at the top and bottom are cut off as well.
						// Example: content height 900, continuedTop 20, continuedBottom 30 and
						// zoom 0.5 give 425.
						size.Height = ((float)((pgContent.Height - continuedBottom - continuedTop) * pgZoom));
					}
					if (_hidingVertMargins)
					{
						size.Width = ((float)(pgContent.Width * pgZoom));
					}
				}
			}
			else
			{
				size = _docHandler.GetPageBounds(pageIdx, _hidingHorzMargins, _hidingVertMargins).Size;
			}
			return size;
		}

		/// <summary>
		/// Builds a descriptor for one page. It holds the page size, the page margins taken from
		/// the content rectangle, and the offset at which the page is drawn inside its preview
		/// rectangle. In printing layout it also holds the sheet location and the print zoom.
		/// </summary>
		private PageDesc _makePageDesc(int pageIdx)
		{
			PageDesc desc = new PageDesc();

			desc.PageIdx = pageIdx;

			SizeF pgSize;
			RectangleF pgContent;
			float continuedBottom, continuedTop;
			_docHandler.GetPageLayout(desc.PageIdx, out pgSize, out pgContent, out continuedBottom, out continuedTop);

			desc.PageSize = pgSize;
			if (PrintingLayout && !PrintOptions.AutoPaperSource)
			{
				PointF pgLoc;
				double pgZoom;
				bool rotate;
				_layoutPrintPage(pgSize, pgContent, out pgLoc, out pgZoom, out rotate);
				desc.LocInPreview = pgLoc;
				if (_hidingHorzMargins)
				{
					// The negative offset shifts the page up so that the content top, below the
					// continuation strip, lines up with the top of the preview.
					desc.LocInPreview.Y = (float)((-pgContent.Y - continuedTop) * pgZoom);
				}
				if (_hidingVertMargins)
				{
					desc.LocInPreview.X = (float)(-pgContent.X * pgZoom);
				}
				desc.LocInPaper = pgLoc;
				desc.PageZoom = pgZoom;
			}
			else
			{
				desc.LocInPreview = new PointF(_hidingVertMargins ? -pgContent.X : 0,
					_hidingHorzMargins ? -pgContent.Y - continuedTop : 0);
			}

			// Page margins
			desc.Margins.Top = pgContent.Y;
			// The margins are the gaps between the content rectangle and the page edges, measured
			// in page units.
			desc.Margins.Bottom = pgSize.Height - pgContent.Bottom;
			desc.Margins.Left = pgContent.X;
			desc.Margins.Right = pgSize.Width - pgContent.Right;

			return desc;
		}

		// fills pageLocation in pixel coordinates on sheet of _printerPageSize, returns the print page zoom
		// pageLocation approximately like in DrawPageToGraphics
		private void _layoutPrintPage(SizeF pageSize, RectangleF pageContent,
			out PointF pageLocation, out double pageZoom, out bool rotate)
		{
			// Get printer settings
			if ((PrintOptions.AutoRotate && PrintingUtil.ShouldRotate(_printerPageSize, pageSize))
				|| (PrintOptions.PageScaling != PageScalingEnum.None))
				_getPrinterSettings(false);

			// Printer settings are re-read first only when auto-rotation could apply or page
			// scaling is on. The layout itself is done in PrintingUtil from the sheet size, the
			// printable area and the landscape angle.
			PrintingUtil.LayoutPrintPage(_printerPageSize, _printableArea,
				PrintingUtil.LandscapeAngle(_printerSettings), pageSize, pageContent, PrintOptions,
				out pageLocation, out pageZoom, out rotate);
		}

		#endregion

		#region Overrides

		#region Size

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override Size DefaultSize => new Size(200, 260);

		#endregion

		#region Cursor

		/// <summary>
		/// The cursor is computed again on every read. While that runs, _inCursorGet returns the
		/// last cursor to any nested read. OnCursorChanged is raised only when the computed cursor
		/// differs from the previous one, and the tooltip is updated with the operation just
		/// detected.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Cursor Cursor
		{
			get
			{
				if (_inCursorGet)
					return _lastCursor;
				_inCursorGet = true;
				try
				{
					Cursor curs;
					if (BusyInternal)
					{
						curs = Cursors.WaitCursor;
					}
					else
					{
						curs = _testCursor();
						_toolTip.Update(_possibleCursorOp);
					}
					if (curs != _lastCursor)
						base.OnCursorChanged(EventArgs.Empty);
					_lastCursor = curs;
					return curs;
				}
				finally
				{
					_inCursorGet = false;
				}
			}
		}

		/// <summary>
		/// Hit-tests the current mouse position and, as side effects, sets _ctxtMenuContext,
		/// _possibleCursorOp and _marginResizer for the click and context-menu handling that
		/// follows.
		/// </summary>
		private Cursor _testCursor()
		{
			_ctxtMenuContext = CtxtMenuContext.Default;
			if (Parent == null)
				return base.Cursor;

			// Picking cursor is inside Cursor property (clear stale stuff)
			if (_mouseOpInProgress == MouseOpEnum.MarginResize)
				return (_possibleCursorOp & CursorOpEnum.ResizeMarginVert) != 0 ? Cursors.SizeWE : Cursors.SizeNS;
			// While another mouse operation runs, _possibleCursorOp is not cleared, because the
			// running operation still reads it.
			if (_mouseOpInProgress != MouseOpEnum.None)
				return base.Cursor;
			_possibleCursorOp = CursorOpEnum.None;

			Point pt = PointToClient(System.Windows.Forms.Control.MousePosition);

			// Test over preview rect
			Rectangle previewRect = PreviewRectangle;
			if (previewRect.Contains(pt))
			{
				// over preview
				if (_hyperlinkInfoUnderMouse != null)
					return Cursors.Hand;

				// hyperlinks not hit, now test margins handling
				HideMarginsFlags hideMargins = _hideMargins & HideMarginsAvail;
				if (hideMargins != HideMarginsFlags.None)
				{
					// The gap test narrows the allowed margin directions to the one the point
					// actually lies in, or to None.
					hideMargins = _testClientPointInGap(pt, hideMargins);
					if (hideMargins == HideMarginsFlags.Horizontal)
					{
						_ctxtMenuContext = CtxtMenuContext.MarginHorz;
						if (_hidingHorzMargins)
						{
							_possibleCursorOp = CursorOpEnum.ShowMarginsHorz;
							return _cursors.MarginsShowH;
						}
						_possibleCursorOp = CursorOpEnum.HideMarginsHorz;
						return _cursors.MarginsHideH;
					}
					if (hideMargins == HideMarginsFlags.Vertical)
					{
						_ctxtMenuContext = CtxtMenuContext.MarginVert;
						if (_hidingVertMargins)
						{
							_possibleCursorOp = CursorOpEnum.ShowMarginsVert;
							return _cursors.MarginsShowV;
						}
						_possibleCursorOp = CursorOpEnum.HideMarginsVert;
						return _cursors.MarginsHideV;
					}
					// The combined toggle is offered only when both directions are in the same
					// state. A mixed state falls through to the default cursor.
					if (hideMargins == HideMarginsFlags.All && _hidingHorzMargins == _hidingVertMargins)
					{
						_ctxtMenuContext = CtxtMenuContext.MarginAll;
						if (_hidingVertMargins)
						{
							_possibleCursorOp = CursorOpEnum.ShowMarginsAll;
							return _cursors.MarginsShow;
						}
						_possibleCursorOp = CursorOpEnum.HideMarginsAll;
						return _cursors.MarginsHide;
					}
				}
				return base.Cursor;
			}
			else
			{
				// Test over rulers:
				// Vertical ruler page boundaries
				Rectangle vertRulerRect = VertPageRulerRectangle;
				if (vertRulerRect.Contains(pt))
				{
					_ctxtMenuContext = CtxtMenuContext.RulerVert;
					// A null resizer means the point is not on a margin boundary of the ruler, and
					// the default cursor is returned below.
					_marginResizer = _makeVertMarginResizer(pt.Y);
					if (_marginResizer != null)
					{
						_possibleCursorOp = _marginResizer.CursorOp;
						return _marginResizer.Cursor;
					}
				}
				// horz ruler
				else if (HorzPageRulerRectangle.Contains(pt))
				{
					_ctxtMenuContext = CtxtMenuContext.RulerHorz;
					_marginResizer = _makeHorzMarginResizer(pt.X);
					if (_marginResizer != null)
					{
						_possibleCursorOp = _marginResizer.CursorOp;
						return _marginResizer.Cursor;
					}
				}
			}

			// Reset cursor - overriding doc cursor (arrow)
			// Gets to here only if parent thinks cursor is not busy
			return System.Windows.Forms.Cursors.Default;
		}

		#endregion

		#region Backcolor

		[C1Description(typeof(Strings), "FenleVelPane.BackColor",
		 "Gets or sets the background color for the control.")]
		[C1Category(typeof(Strings), "Appearance")]
		public override Color BackColor
		{
			get
			{
				return _backColor;
			}
			set
			{
				_backColor = value;
				base.OnBackColorChanged(EventArgs.Empty);
			}
		}
		
		#region serialize
		/// <summary>
		/// Determines whether the <see cref="P:BackColor"/> property value should be loaded and saved at run time.
		/// </summary>
		/// <returns>
		/// true  if the property value is not the default value; otherwise, false.
		/// </returns>
		protected internal bool ShouldSerializeBackColor()
		{
			// ControlDark is the same default that ResetBackColor restores.
			return (BackColor != SystemColors.ControlDark);
		}

		/// <summary>
		/// Sets the <see cref="BackColor"/> property to its default value.
		/// </summary>
		public override void ResetBackColor()
		{
			_backColor = SystemColors.ControlDark;
		}
		#endregion
		#endregion

		#region Wndproc
		
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// 0x400 is WM_USER, so this is a private message. It is consumed here without passing
			// it to the base handler.
			const int _ACTIONS = 0x400 + 100;
			if (m.Msg == _ACTIONS)
			{
				// Execute cached actions asynchronously
				if (_docHandler is DocumentHandlerC1Doc)
					((DocumentHandlerC1Doc)_docHandler).ExecuteActions();
				return;
			}

			base.WndProc(ref m);
		}

		#endregion

		#region OnEvents

		/// <summary>
		/// Handles the <see cref="ParentChanged"/> event.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			// Any pending mouse operation is ended before the parent changes. Layout runs only
			// when a parent exists and no outer layout call is active.
			_finishMouseOp(true);
			base.OnParentChanged(e);
			if (Parent != null)
			{
				_inPageLayout++;
				try
				{
					_layoutScrollbars();

					if (_inPageLayout == 1)
					{
						_updatePreviewLayout();
					}
				}
				finally
				{
					_inPageLayout--;
				}
			}
		}
		
		/// <summary>
		/// Handles the <see cref="OnSizeChanged"/> event. 
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			_finishMouseOp(true);

			_inOnSizeChanged = true;

			_inPageLayout++;
			try
			{
				_layoutScrollbars();
				if (_inPageLayout == 1)
				{
					// Both flags are false here, while OnParentChanged and UpdatePreview use the
					// overload without arguments.
					_updatePreviewLayout(false, false);
				}
			}
			finally
			{
				_inPageLayout--;
				_inOnSizeChanged = false;
			}

			base.OnSizeChanged(e);
		}

		#endregion

		#region UpdatePreview

		/// <summary>
		/// Updates the displayed preview, used when relevant preview properties
		/// are changed outside their appropriate property setters.
		/// </summary>
		public void UpdatePreview()
		{
			_finishMouseOp(true);

			_inPageLayout++;
			try
			{
				_layoutScrollbars();
				_updatePreviewLayout();
			}
			finally
			{
				_inPageLayout--;
			}
		}

		#endregion

		#region MouseEvents

		#region Hide/show margins

		/// <summary>
		/// Turns the margin operation detected by the cursor test into a change of
		/// HideMarginsState. It returns false when the detected operation is not a hide or show
		/// margins operation.
		/// </summary>
		private bool _updateHideMarginsState()
		{
			switch (_possibleCursorOp)
			{
				case CursorOpEnum.HideMarginsHorz: HideMarginsState |= HideMarginsFlags.Horizontal; return true;
				case CursorOpEnum.HideMarginsVert: HideMarginsState |= HideMarginsFlags.Vertical; return true;
				case CursorOpEnum.HideMarginsAll: HideMarginsState = HideMarginsFlags.All; return true;
				case CursorOpEnum.ShowMarginsHorz: HideMarginsState &= ~HideMarginsFlags.Horizontal; return true;
				case CursorOpEnum.ShowMarginsVert: HideMarginsState &= ~HideMarginsFlags.Vertical; return true;
				case CursorOpEnum.ShowMarginsAll: HideMarginsState = HideMarginsFlags.None; return true;
			}
			return false;
		}
		
		/// <summary>
		/// Returns true when the click changed the hidden-margin flags or started a margin drag.
		/// OnMouseDown takes true to mean the click was used up.
		/// </summary>
		private bool _execCursorOp(Point pt)
		{
			HideMarginsFlags oldFlags = HideMarginsState;
			bool dragging = false;
			if ((_possibleCursorOp & CursorOpEnum.HideShowMargins) != 0)
			{
				// User Option: hiding margins when header is clicked
				if (CompatibilityOptions.HideMarginsOnSingleClick)
					_updateHideMarginsState();
			}
			else if ((_possibleCursorOp & CursorOpEnum.ResizeMargins) != 0)
			{
				// drag margin line
				_mouseOpInProgress = MouseOpEnum.MarginResize;
				_mouseOpCurrPos = pt;
				// Whether Alt was held when the drag began is recorded once. It is passed inverted
				// to UpdateCoord for the rest of the drag.
				_mouseOpAltMode = (System.Windows.Forms.Control.ModifierKeys == Keys.Alt);
				_drawMarginResizeLine(RubberDrawOp.Begin);
				dragging = true;
				_mouseTimer.Start();
			}

			return (oldFlags != HideMarginsState) || dragging;
		}

		#endregion

		#region Resizing margins

		/// <summary>
		/// Computes the screen-spanning guide line for a margin drag. The coordinate is adjusted by
		/// the resizer and clamped to where the resizer's ruler area overlaps the current ruler.
		/// Top and bottom margins give a horizontal line from the vertical ruler to the right edge
		/// of the preview; left and right margins give a vertical line from the horizontal ruler to
		/// the bottom edge of the preview.
		/// </summary>
		private bool _mouseMarginResizeLine(out Point p1, out Point p2)
		{
			p1 = p2 = Point.Empty;
			if (_mouseOpInProgress != MouseOpEnum.MarginResize)
				return false;

			Point currPt = _mouseOpCurrPos;
			Rectangle rulerRect = _marginResizer.RulerRect;

			switch (_possibleCursorOp)
			{
				case CursorOpEnum.ResizeMarginTop:
				case CursorOpEnum.ResizeMarginBottom:
					currPt.Y = _marginResizer.UpdateCoord(currPt.Y, DpiY, !_mouseOpAltMode);
					rulerRect.Intersect(VertPageRulerRectangle);
					currPt.Y = Math.Max(rulerRect.Top, Math.Min(rulerRect.Bottom, currPt.Y));
					p1 = new Point(VertPageRulerRectangle.X, currPt.Y);
					p2 = new Point(PreviewRectangle.Right, currPt.Y);
					return true;
				case CursorOpEnum.ResizeMarginLeft:
				case CursorOpEnum.ResizeMarginRight:
					currPt.X = _marginResizer.UpdateCoord(currPt.X, DpiX, !_mouseOpAltMode);
					rulerRect.Intersect(HorzPageRulerRectangle);
					currPt.X = Math.Max(rulerRect.Left, Math.Min(rulerRect.Right, currPt.X));
					p1 = new Point(currPt.X, HorzPageRulerRectangle.Y);
					p2 = new Point(currPt.X, PreviewRectangle.Bottom);
					return true;
			}

			return false;
		}

		private void _drawMarginResizeLine(RubberDrawOp rdo)
		{
			Point p1, p2;

			bool go = _mouseMarginResizeLine(out p1, out p2);

			// Reversible lines cancel when drawn twice at the same place, so Begin, Erase and Draw
			// all draw the line at its current position. In painter mode only Begin and Draw draw,
			// and End disposes the painter.
			if (_useReversibleDraw)
			{
				if (go)
				{
					p1 = this.PointToScreen(p1);
					p2 = this.PointToScreen(p2);

					ControlPaint.DrawReversibleLine(p1, p2, c_invertColor);
				}
			}
			else
			{
				if (rdo == RubberDrawOp.Begin)
				{
					_rubberPainter = new Util.RubberPainter();
					_rubberPainter.DrawBegin(this.RectangleToScreen(PreviewRectangle));
				}
				if (_rubberPainter != null)
				{
					if (rdo == RubberDrawOp.Begin || rdo == RubberDrawOp.Draw)
					{
						p1 = this.PointToScreen(p1);
						p2 = this.PointToScreen(p2);

						_rubberPainter.DrawLine(p1, p2);
					}
					else if (rdo == RubberDrawOp.End)
					{
						_rubberPainter.Dispose();
						_rubberPainter = null;
					}
				}
			}
		}

		private void _drawMousePosTracks(bool draw)
		{
			// Point.Empty marks "no track drawn". The previous track is erased by drawing it again
			// in reversible mode before a new one is drawn.
			if (_lastTrackPos != Point.Empty)
			{
				_drawMousePosTracks(_lastTrackPos);
				_lastTrackPos = Point.Empty;
			}
			if (draw && _trackMousePosition)
			{
				_lastTrackPos = PointToClient(System.Windows.Forms.Cursor.Position);
				_drawMousePosTracks(_lastTrackPos);
			}
		}

		private void _drawMousePosTracks(Point p)
		{
			// Vertical
			if ((ShowRulers & ShowRulersFlags.Vertical) != 0)
			{
				Rectangle vr = VertPageRulerRectangle;	// on the ruler
				if (p.Y > vr.Top && p.Y < vr.Bottom)
				{
					Point p1 = this.PointToScreen(new Point(vr.Left, p.Y));
					Point p2 = this.PointToScreen(new Point(vr.Right, p.Y));
					ControlPaint.DrawReversibleLine(p1, p2, c_invertColor);
					// The two extra lines are half the ruler width and one pixel on either side,
					// which gives a thicker arrow-like mark at the outer end.
					p2.X -= vr.Width / 2;	// half of arrow width
					p1.Offset(0, 1);
					p2.Offset(0, 1);				// draw thicker
					ControlPaint.DrawReversibleLine(p1, p2, c_invertColor);
					p1.Offset(0, -2);
					p2.Offset(0, -2);
					ControlPaint.DrawReversibleLine(p1, p2, c_invertColor);
				}
			}
			if ((ShowRulers & ShowRulersFlags.Horizontal) != 0)
			{
				Rectangle hr = HorzPageRulerRectangle;	// on the ruler
				if (p.X > hr.Left && p.X < hr.Right)
				{
					Point p1 = this.PointToScreen(new Point(p.X, hr.Top));
					Point p2 = this.PointToScreen(new Point(p.X, hr.Bottom));
					ControlPaint.DrawReversibleLine(p1, p2, c_invertColor);
					p2.Y -= hr.Height / 2;	// half of arrow height
					p1.Offset(1, 0);
					p2.Offset(1, 0);				// draw thicker
					ControlPaint.DrawReversibleLine(p1, p2, c_invertColor);
					p1.Offset(-2, 0);
					p2.Offset(-2, 0);
					ControlPaint.DrawReversibleLine(p1, p2, c_invertColor);
				}
			}
		}

		#endregion
		
		protected override void OnMouseDown(MouseEventArgs e)
		{
			this.Focus();			
			if (BusyInternal)
			{
				base.OnMouseDown(e);
				return;
			}

			Point pt = new Point(e.X, e.Y);
			
			// For the left button, a click that ends a pending operation or runs a detected cursor
			// operation goes no further. Otherwise the click is handled according to MouseMode,
			// and only inside the preview.
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// A. Clicked one of cursor ops
				if (!_finishMouseOp(true) && !_execCursorOp(pt))
				{
					// B. Clicked over a page
					Rectangle previewRect = this.PreviewRectangle;
					if (previewRect.Contains(pt))
					{
						// Test hyperlinks
						DoHyperlinkMouseDown(e);

						switch (MouseMode)
						{
							case MouseModeEnum.Hand:
								// Allow dragging in case user starts from hyperlink
								if (_canScrollCurrentView(true, true))
								{
									_mouseOpInProgress = MouseOpEnum.Drag;
									// High likely that scrolling will be done in a drag, so lock
									// history
									LockHistory();
								}
								break;

							case MouseModeEnum.Select:
								// single click begins selection by letters
								if (e.Clicks == 1)
								{
									_mouseSelectionStart(pt);
								}
								// double click begins selection by words
								else if (e.Clicks == 2)
								{
									SelectWord(pt);
								}
								// ignore triple', quadro', xxx-clicks
								break;

							case MouseModeEnum.Zoom:
								_mouseOpInProgress = MouseOpEnum.ZoomIn;
								_mouseTimer.Start();
								break;

							case MouseModeEnum.ZoomOut:
								_mouseOpInProgress = MouseOpEnum.ZoomOut;
								_mouseTimer.Start();
								break;
						}
					}
				}
			}
			else if (e.Button == System.Windows.Forms.MouseButtons.Middle)
			{
				// The middle button toggles panning. The first press starts it only over the
				// preview when at least one scrollbar is enabled, and a second press ends it.
				if (_mouseOpInProgress == MouseOpEnum.Pan)
				{
					// Second middle-click finishes operation
					_finishMouseOp(true);
				}
				else if (this.PreviewRectangle.Contains(pt) && (_hscrollbar.Enabled || _vscrollbar.Enabled))
				{
					// First press of middle-button: locking view to allow panning around it
					LockHistory();

					// Initiate panning mouse op
					_mouseOpInProgress = MouseOpEnum.Pan;
					_setCursor();

					// Draw marker
					_panMarkerRect = new Rectangle(pt, Cursor.Size);
					// The pan marker is placed so that the cursor hotspot falls on the clicked
					// point.
					_panMarkerRect.Offset(-Cursor.HotSpot.X, -Cursor.HotSpot.Y);
					_drawPanMarker();

					_mouseTimer.Start();
				}
			}
			else if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				// Unlock history if locked
				_finishMouseOp(true);
			}

			// Any operation started above records its start and current points and captures the
			// mouse, so moves outside the control still arrive.
			if (_mouseOpInProgress != MouseOpEnum.None)
			{
				// Hook mouse supervising
				_mouseOpStartPos = _mouseOpCurrPos = pt;

				// Force cursor immediately
				_setCursor();

				// Capture mouse
				Capture = true;
			}

			base.OnMouseDown(e);
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.XButton1)
			{
				DoGoHistoryBack();
				return;
			}
			else if (e.Button == System.Windows.Forms.MouseButtons.XButton2)
			{
				DoGoHistoryForward();
				return;
			}
			base.OnMouseClick(e);
		}
		
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			// User Option: showing margins when double-clicked
			if (!CompatibilityOptions.HideMarginsOnSingleClick && e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				_updateHideMarginsState();
			}

			base.OnMouseDoubleClick(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Panning survives the release of the middle button, and only the release of another
			// button ends it.
			if (_mouseOpInProgress == MouseOpEnum.Pan)
			{
				if (e.Button != System.Windows.Forms.MouseButtons.Middle)
					_finishMouseOp(true);
			}
			else
			{
				// A left-button release that the hyperlink code does not handle passes false to
				// _finishMouseOp. A release of any other button passes true.
				bool handled = false;
				if (e.Button == System.Windows.Forms.MouseButtons.Left)
				{
					// hyperlinks: left button
					handled = DoHyperlinkMouseUp(e);
				}
				// stop mouse op in progress
				_finishMouseOp(handled || e.Button != System.Windows.Forms.MouseButtons.Left);
			}
			base.OnMouseUp(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Erase last mouse track drawings if any
			if (CompatibilityOptions.LegacyMouseTrack)
				_drawMousePosTracks(_mouseOpInProgress != MouseOpEnum.MarginResize);
			else if (TrackMousePosition)
			{
				// Outside legacy mode, the rulers are only invalidated so that they repaint the
				// position marker themselves.
				if ((ShowRulers & ShowRulersFlags.Vertical) != 0)
					_vertRuler.Invalidate();
				if ((ShowRulers & ShowRulersFlags.Horizontal) != 0)
					_horzRuler.Invalidate();
			}

			switch (_mouseOpInProgress)
			{
				case MouseOpEnum.Drag:
					if (e.Button != System.Windows.Forms.MouseButtons.Left)
						_finishMouseOp(true);
					else
					{
						// The mouse movement is divided by ZoomFactor and then scrolled in the
						// opposite direction. Example: moving 30 pixels left at factor 2 scrolls
						// by 15.
						_scroll((_mouseOpCurrPos.X - e.X) / ZoomFactor, (_mouseOpCurrPos.Y - e.Y) / ZoomFactor, false);
						_mouseOpCurrPos = new Point(e.X, e.Y);
					}
					break;

				case MouseOpEnum.Pan:
					// Test middle button activity: drag area ("Pan")
					_mouseOpCurrPos = new Point(e.X, e.Y);
					break;

				case MouseOpEnum.Select:
					// Mousetimer and this procedure have to see the same points
					// to end up with the same "current character"
					// if Tick occurs while this proc is changing them (the points)
					// random selection lengths may appear on some selection changes
					_mouseTimerBlock = true;
					// _mouseTimerBlock is raised while the shared points change, so the timer tick
					// never sees half-updated positions.
					_mouseOpCurrPos = new Point(e.X, e.Y);

					// Are we dragging?
					if (_selection.Selecting)
					{
						if (_mouseOpInProgress != MouseOpEnum.Select)
						{
							_selection.Stop();
							Capture = false;
						}
						else _extendSelectionToPoint(_mouseOpCurrPos);
					}
					_mouseTimerBlock = false;
					break;

				case MouseOpEnum.ZoomIn:
				case MouseOpEnum.ZoomOut:
					// Mouse zooming: rubber effects
					_mouseTimerBlock = true;
					// The rubber rectangle is erased at the old point and redrawn at the new one,
					// so that only one rectangle is ever shown.
					_drawZoomRect(RubberDrawOp.Erase);
					_mouseOpCurrPos = new Point(e.X, e.Y);
					_drawZoomRect(RubberDrawOp.Draw);
					_mouseTimerBlock = false;
					break;

				case MouseOpEnum.MarginResize:
					_mouseTimerBlock = true;
					_drawMarginResizeLine(RubberDrawOp.Erase);
					_mouseOpCurrPos = new Point(e.X, e.Y);
					_drawMarginResizeLine(RubberDrawOp.Draw);
					_mouseTimerBlock = false;
					break;
			}

			// This is this control's OnMouseMove responsibility
			DoHyperlinkMouseMove(e, true);

			base.OnMouseMove(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// May not allow to do mouse op in progress (e.g. a huge scrolling control
			// currently visible). Finish busy mouse op before scrolling
			_finishMouseOp(true);
			// The wheel delta is negated, so turning the wheel toward the user (a negative delta
			// such as -120) scrolls down by 120.
			_scroll(0, -e.Delta, true);
			base.OnMouseWheel(e);
		}
		#endregion

		#endregion
		
		#region pages management

		private void _initPages()
		{
			_pages = new PreviewPages();
			_pages.PagesChanging += new PagesChangeEventHandler(_pages_PagesChanging);
			_pages.PagesChanged += new PagesChangeEventHandler(_pages_PagesChanged);
		}
		
		private void _pages_PagesChanging(object sender, PagesChangeEventArgs e)
		{
			// PagesChanging raises _inPageLayout and PagesChanged lowers it. Layout in
			// PagesChanged runs only when this pair is the outermost one.
			_inPageLayout++;
			_testDetachDocument();
		}

		private void _pages_PagesChanged(object sender, PagesChangeEventArgs e)
		{
			if (_inPageLayout == 1)
			{
				switch (e.PagesChangeType)
				{
					case PagesChangeTypeEnum.Reset:
					case PagesChangeTypeEnum.PageAdded:
					case PagesChangeTypeEnum.PageDeleted:
					case PagesChangeTypeEnum.PageMoved:
						// Structural changes relayout the whole grid. An appended page uses append
						// mode, and a changed page is updated alone.
						_updatePreviewLayout(true, false);
						break;
					case PagesChangeTypeEnum.PageAppended:
						_updatePreviewLayout(true, true);
						break;
					case PagesChangeTypeEnum.PageChanged:	// Preview
						_updateSinglePagePreview(e.NewIndex);	// new index is old index
						break;
				}
			}
			_inPageLayout--;
		}

		#endregion
	}
}
