/*
 * Splits a C1DataGrid into printable pages by cloning it into hidden grids attached under the
 * grid's own root element. PreparePrinting sorts columns by display order and groups them into
 * horizontal column sets, one clone per set, with frozen columns repeated on each. It then walks
 * the first clone's rows to cut them into vertical row ranges. GetPage combines one row range with
 * one column set, clones that set's grid again, scrolls it to the range's first row and wraps it
 * in a page layout with margins and a footer. The clones, the page lists and the last built page
 * stay in the manager's fields until UnpreparePrinting detaches them; GetPage prepares lazily if
 * needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;

namespace C1.WPF.DataGrid
{
	#region PrintManager

	internal class PrintManager
	{
		#region Private fields ==========================================================

		private readonly C1DataGrid _dataGrid;
		private readonly PrintDialog _printDialog;

		/// <summary>
		/// One entry per column set, in left-to-right order; each holds its own cloned grid.
		/// </summary>
		private readonly List<HorzSubpageInfo> _subPages = new List<HorzSubpageInfo>();
		/// <summary>
		/// Row ranges in top-to-bottom order, shared by every column set.
		/// </summary>
		private readonly List<VertPageInfo> _vertPages = new List<VertPageInfo>();

		/// <summary>
		/// Printer page size; it must be set before preparing, since the content area and the page
		/// border size come from it.
		/// </summary>
		private Size _printableArea = new Size();
		/// <summary>
		/// Printable area minus margins and the header and footer bands, clamped to zero.
		/// </summary>
		private Size _contentAreaSize = new Size();

		private int _physicalPageCount;
		/// <summary>
		/// Factor applied through a Viewbox when _needsZoom is set; 1 otherwise.
		/// </summary>
		private double _scale = 1;
		private Thickness _pageMargin = new Thickness(20);
		/// <summary>
		/// Upper bound on the number of row ranges; rows beyond the last allowed range are not
		/// printed.
		/// </summary>
		private int _maxPages = 100;

		private bool _isPrepared;
		/// <summary>
		/// Canvas added to the grid's root while preparing, with an empty clip; it hosts the clones
		/// and the current page layout.
		/// </summary>
		private Canvas _printingRoot;

		private ScaleMode _scaleMode;
		private bool _needsZoom;

		/// <summary>
		/// Page built by the latest GetPage call; it stays attached until the next page is
		/// requested or printing is unprepared.
		/// </summary>
		private UIElement _prevPrintedLayout = null;

		#endregion
		#region Constructors ============================================================

		public PrintManager(C1DataGrid dataGrid)
		{
			_dataGrid = dataGrid;
			ShowPageInfo = true;
			_printDialog = new PrintDialog();
		}

		#endregion
		#region Public properties =======================================================

		public ScaleMode ScaleMode
		{
			get { return _scaleMode; }
			set { _scaleMode = value; }
		}

		public Thickness PageMargin
		{
			get { return _pageMargin; }
			set { _pageMargin = value; }
		}

		public int MaxPages
		{
			get { return _maxPages; }
			set { _maxPages = value; }
		}

		public bool ShowPageInfo { get; set; }

		#endregion
		#region Internal API ============================================================


		private C1DataGrid DataGrid
		{
			get { return _dataGrid; }
		}

		private PrintDialog PrintDialog
		{
			get { return _printDialog; }
		}

		internal bool IsPrepared
		{
			get { return _isPrepared; }
		}

		internal System.Windows.Size PrintableArea
		{
			get { return _printableArea; }
			set { _printableArea = value; }
		}

		private List<HorzSubpageInfo> SubPages
		{
			get { return _subPages; }
		}

		private List<VertPageInfo> VertPages
		{
			get { return _vertPages; }
		}

		internal int PhysicalPageCount
		{
			get { return _physicalPageCount; }
		}

		private double PageHeaderHeight
		{
			// Fixed band heights: nothing above the grid and 40 units below it for the page number
			// text.
			get { return 0; }
		}

		private double PageFooterHeight
		{
			get { return 40; }
		}

		private Canvas PrintingRoot
		{
			get { return _printingRoot; }
		}

		#endregion
		#region Public API ==============================================================

		/// <summary>
		/// Asks the user for a printer, sizes pages to its printable area and hands a paginator
		/// built over this manager to PrintDocument; cancelling the dialog prints nothing. The
		/// clones are detached afterward.
		/// </summary>
		public void Print(string documentName)
		{
			PrintDialog pd = new PrintDialog();
			if (pd.ShowDialog() == true)
			{
				PrintableArea = new Size(pd.PrintableAreaWidth, pd.PrintableAreaHeight);
				pd.PrintDocument(new GridDocumentPaginator(this), documentName);
				UnpreparePrinting();
			}
		}

		/// <summary>
		/// Builds every physical page as a non-interactive element and returns them in page order.
		/// logicalPageCount receives the number of row ranges, which is smaller than the list
		/// length when columns span several sets. Unpreparing runs even if building a page throws.
		/// </summary>
		public List<FrameworkElement> GetPageImages(out int logicalPageCount)
		{
			PreparePrinting();
			logicalPageCount = VertPages.Count;
			List<FrameworkElement> images = new List<FrameworkElement>(PhysicalPageCount);
			try
			{
				for (int i = 0; i < PhysicalPageCount; i++)
				{
					FrameworkElement layout = (FrameworkElement)GetPage(i);
					layout.IsHitTestVisible = false;
					images.Add(layout);
				}
			}
			finally
			{
				UnpreparePrinting();
			}
			return images;
		}

		#endregion
		#region Implementation ==========================================================

		/// <summary>
		/// Fills SubPages and VertPages, then derives the physical page count and the scale from
		/// them and from the content area.
		/// </summary>
		private void PreparePrinting()
		{
			SubPages.Clear();
			VertPages.Clear();

			Grid root = _dataGrid._elementRoot;

			_printingRoot = new Canvas();	// prepare root element for printing.
			_printingRoot.Clip = Geometry.Empty;
			root.Children.Add(_printingRoot);
			_physicalPageCount = 0;

			// Example: an area of 800 by 1100 with the default margin of 20 gives 760 wide and
			// 1100 - 40 - 0 - 40 = 1020 high.
			_contentAreaSize = new Size(
				Math.Max(0, PrintableArea.Width - PageMargin.Left - PageMargin.Right),
				Math.Max(0, PrintableArea.Height - PageMargin.Top - PageMargin.Bottom - PageHeaderHeight - PageFooterHeight));

			// horzSplit is true for every mode except ActualSize. While it is true no horizontal
			// break is made below, so all columns land in one set, which is shrunk later if it is
			// too wide.
			bool horzSplit = ScaleMode != ScaleMode.ActualSize;
			// In SinglePage mode all rows are kept on one page and squeezed vertically when
			// they exceed the content area.
			bool vertSinglePage = ScaleMode == ScaleMode.SinglePage;

			// prepare columns
			List<DataGridColumn> columns = new List<DataGridColumn>(this.DataGrid.Columns);
			// Sorting by DisplayIndex makes list positions follow the on-screen order; the column
			// ranges stored in subpages index into this sorted order.
			columns.Sort(CompareColumnOrder);

			// Row header, group indents, left freezing separator and borders, repeated at the left
			// of every set.
			double leftDecorationsWidth = GetLeftDecorationsWidth(this.DataGrid);

			// create frozen column set
			C1DataGrid printGrid = null;
			// Frozen columns are repeated only when both frozen and nonfrozen columns exist; the
			// count is clamped to the column count.
			int onPageFreezingCount = Math.Max(0, Math.Min(this.DataGrid.FrozenColumnCount, columns.Count));
			bool hasNonfrozenColumns = onPageFreezingCount > 0 && onPageFreezingCount < columns.Count;
			double frozenColumnsWidth = 0;
			for (int i = 0; i < onPageFreezingCount; i++)
			{
				DataGridColumn dataGridCol = columns[i];
				if (dataGridCol.Visibility != Visibility.Collapsed)
					frozenColumnsWidth += dataGridCol.ActualWidth;
			}

			// If 15 units or less remain beside the repeated frozen block, freezing is dropped and
			// the frozen columns are paginated like the others.
			double availableForNonfrozenWidth = _contentAreaSize.Width - leftDecorationsWidth - frozenColumnsWidth;
			if (availableForNonfrozenWidth <= 15)
				hasNonfrozenColumns = false; // not enough space for nonfrozen columns, so let them to fit with frozen again

			if (hasNonfrozenColumns)
			{
				leftDecorationsWidth += frozenColumnsWidth;	// move frozen columns width to be a part of left margins
			}
			else
				onPageFreezingCount = 0;

			// lineWidth is the width of the current set so far, starting with the repeated left
			// part; lineStartColIdx is the set's first column.
			double lineWidth = leftDecorationsWidth;
			int lineStartColIdx = onPageFreezingCount;

			// prepare pages
			for (int i = onPageFreezingCount; i < columns.Count; )
			{
				// i only advances when a column is placed, so a column that overflows a set which
				// already has columns is retried as the first column of a new set. Example:
				// content 500, left part 50, widths 200, 200, 200 give columns 0-1 (width 450) and
				// column 2 (width 250).
				DataGridColumn column = columns[i];

				if (printGrid == null)
				{
					// Each set gets a fresh clone holding all sorted columns; columns outside the
					// set are collapsed afterward.
					printGrid = CloneDataGrid(this.DataGrid, columns);
					PrintingRoot.Children.Add(printGrid);
					printGrid.FrozenColumnCount = onPageFreezingCount;
				}

				// Collapsed columns take no width but still belong to the set that contains them.
				double width = (column.Visibility != Visibility.Collapsed ? column.ActualWidth : 0);
				double resultWidth = lineWidth + width;

				// Breaks happen only in ActualSize mode, and only when the set would grow wider
				// than the content area.
				bool pageBreak = !horzSplit && resultWidth > _contentAreaSize.Width;

				if (pageBreak)
				{
					if (i == lineStartColIdx)
					{	// very wide column: need to be placed even if overflows page.
						// The column stays in this set, which then exceeds the page width.
						++i; // skip it to placing on next page
						lineWidth = resultWidth;
					}
				}
				else
				{	// append column to the current page
					lineWidth = resultWidth;
					++i;
					pageBreak = (i == columns.Count);	// (page break after completing columns)
				}

				if (pageBreak)
				{
					// The set covers lineStartColIdx through the last placed column, inclusive.
					int lineLastColIdx = i - 1;
					SubPages.Add(new HorzSubpageInfo(printGrid, lineStartColIdx, lineLastColIdx));
					lineStartColIdx = lineLastColIdx + 1;

					// The clone is sized to its set's width, which the zoom check below reads;
					// clearing the reference forces a new clone for the next set.
					printGrid.Width = lineWidth;
					printGrid.UpdateLayout();
					printGrid = null;
					lineWidth = leftDecorationsWidth;
				}
			}

			// hide columns that is not part of the page
			if (SubPages.Count > 0)
			{
				for (int idx = 0; idx < SubPages.Count; idx++)
				{
					HorzSubpageInfo subpage = SubPages[idx];

					// in every _nongrouped_ subpage all columns except current pageful should be hidden.
					DataGridColumnCollection pageColumns = subpage.PrintGrid.Columns;
					// Frozen positions are never collapsed, so each set shows them ahead of its
					// own range.
					for (int iCol = 0; iCol < pageColumns.Count; iCol++)
					{
						if (iCol >= onPageFreezingCount)
						{
							if (iCol < subpage.FirstColumnIdx || iCol > subpage.LastColumnIdx)
								pageColumns[iCol].Visibility = Visibility.Collapsed;
						}
					}

					ApplyLayout(subpage.PrintGrid);
				}
			}

			// prepare vertical pagination
			C1DataGrid firstSubpage = SubPages[0].PrintGrid;
			// Rows are measured once, on the first set's clone; the resulting row ranges are
			// reused for all sets because every set shows the same rows.
			double printGridHeight = GetTopDecorationsHeight(firstSubpage);	// top margins - with column headers replicated on each page.
			double pageHeight = _contentAreaSize.Height;
			double minPageDataHeight = pageHeight - printGridHeight;
			// Making the clone a page tall gets the frozen rows and the first screenful laid out
			// and measurable.
			firstSubpage.Height = pageHeight;
			ApplyLayout(firstSubpage);

			int rowCount = firstSubpage.Rows.Count;
			int frozenTop = Math.Max(0, Math.Min(firstSubpage.FrozenTopRowsCount, rowCount));
			double frozenTopHeight = 0;
			for (int i = 0; i < frozenTop; i++)
				frozenTopHeight += firstSubpage.Rows[i].ActualHeight;
			int frozenBottom = Math.Max(0, Math.Min(firstSubpage.FrozenBottomRowsCount, rowCount));
			// Index of the first frozen bottom row; only rows before it are paginated in the loop.
			int firstCornCol = rowCount - frozenBottom;
			double frozenBottomHeight = 0;
			for (int i = firstCornCol; i < rowCount; i++)
				frozenBottomHeight += firstSubpage.Rows[i].ActualHeight;

			double rebuildFrozenHeight = frozenTopHeight + frozenBottomHeight;
			// Frozen rows are repeated on every page only if they leave more than 15 units for
			// data. Example: a data height of 900 keeps 100 units of frozen rows (115 < 900) but
			// drops 890 (905 is not < 900).
			if (rebuildFrozenHeight + 15 < minPageDataHeight)
				printGridHeight += rebuildFrozenHeight;
			else
			{	// page height is enough for data only, so disable re-building corners as unreliable
				// With freezing dropped, rows are paginated from index 0, and each clone is laid
				// out again without frozen rows.
				frozenTop = 0; frozenBottom = 0;
				firstCornCol = rowCount;
				foreach (HorzSubpageInfo subpage in SubPages)
				{
					subpage.PrintGrid.FrozenTopRowsCount = 0;
					subpage.PrintGrid.FrozenBottomRowsCount = 0;
					ApplyLayout(subpage.PrintGrid);
				}
			}

			double minPageHeight = printGridHeight;	// header height with fixed rows only (freezings)
			double zoom = 1;
			// Example: a set 1000 wide in a content area 500 wide gives zoom 2, so rows are
			// paginated against 2040 instead of 1020; the page is then shrunk by half.
			if (horzSplit && firstSubpage.Width > _contentAreaSize.Width)
			{	// vert header do not fit to horz space available: re-calculate height from zoom
				zoom = firstSubpage.Width / _contentAreaSize.Width;
				pageHeight *= zoom;
			}

			// First row of the page being filled.
			int limitedByPagesVertPageBreakRow = 0;
			// Height of the page being filled, starting from the repeated header and frozen rows.
			double vertPageHeight = printGridHeight;

			if (frozenTop != 0)
			{
				// Scrolling past the frozen top rows brings the first paginated rows into the
				// laid-out area.
				firstSubpage.View.ScrollManager.ScrollVertically(frozenTop);
				ApplyLayout(firstSubpage);
			}

			// add vertical page breaking
			if (rowCount > 0)
			{
				// Stops once MaxPages ranges exist; any remaining rows get no page.
				for (int i = frozenTop; i < firstCornCol && VertPages.Count < MaxPages; i++)
				{
					DataGridRow row = firstSubpage.Rows[i];
					double rowHeight = row.ActualHeight;

					double resultHeight = vertPageHeight + rowHeight;
					// In SinglePage mode no break is made and the height keeps growing; that total
					// drives the scale below.
					if (!vertSinglePage && resultHeight > pageHeight)
					{   // do vertical page break
						VertPageInfo page = new VertPageInfo() { FirstRowIdx = limitedByPagesVertPageBreakRow };
						if (i == limitedByPagesVertPageBreakRow)
						{   // very high row: wouldn't fit to page, anyway.
							page.LastRowIdx = i;
							page.PageHeight = resultHeight;
							vertPageHeight = printGridHeight;
						}
						else
						{
							page.LastRowIdx = i - 1;
							page.PageHeight = vertPageHeight;
							// The row that did not fit opens the next page, so that page starts
							// with its height.
							vertPageHeight = printGridHeight + rowHeight;
						}
						limitedByPagesVertPageBreakRow = page.LastRowIdx + 1;
						VertPages.Add(page);
					}
					else
						vertPageHeight = resultHeight;

					// On reaching the last row shown in the clone's viewport, the clone is
					// scrolled on so the following rows are laid out before their heights are
					// read.
					if (i == firstSubpage.Viewport.LastVisibleRow && (i + 1) < rowCount)
					{	// too many rows odd to fit on one page, so page flushing needed...
						firstSubpage.View.ScrollManager.ScrollVertically(i + 1);// scroll after flush
						ApplyLayout(firstSubpage);
					}
				}

				// The remaining rows, including frozen bottom rows, form a final page unless
				// MaxPages is reached. An empty grid gets one page with both row indexes set to
				// -1.
				if (limitedByPagesVertPageBreakRow < rowCount && VertPages.Count < MaxPages)
					VertPages.Add(new VertPageInfo()
					{
						FirstRowIdx = limitedByPagesVertPageBreakRow,
						LastRowIdx = rowCount - 1,
						PageHeight = vertPageHeight
					});
			}
			else
				VertPages.Add(new VertPageInfo() { FirstRowIdx = -1, LastRowIdx = -1, PageHeight = vertPageHeight });

			// restore original column set
			firstSubpage.View.ScrollManager.ScrollVertically(0);

			ApplyLayout(firstSubpage);

			// Every row range is printed once per column set. Example: 3 row ranges and 2 column
			// sets give 6 physical pages.
			_physicalPageCount = VertPages.Count * SubPages.Count;
			// Scaling is needed when the set overflows the width or a single-page print overflows
			// the height, and the larger ratio wins. Example: vertPageHeight 2040 with a content
			// height of 1020 and zoom 1 gives scale 0.5.
			_needsZoom = zoom > 1 || (vertSinglePage && vertPageHeight > _contentAreaSize.Height);
			if (_needsZoom)
				_scale = 1 / Math.Max(zoom, vertPageHeight / _contentAreaSize.Height);
			else
				_scale = 1;

			_isPrepared = true;
		}

		/// <summary>
		/// Detaches everything PreparePrinting and GetPage added to the grid's root and clears the
		/// page lists, so the next print or preview prepares again from the grid's current state.
		/// </summary>
		private void UnpreparePrinting()
		{
			if (_prevPrintedLayout != null)
			{
				PrintingRoot.Children.Remove(_prevPrintedLayout);
				_prevPrintedLayout = null;
			}

			foreach (HorzSubpageInfo subpage in SubPages)
				PrintingRoot.Children.Remove(subpage.PrintGrid);

			Grid root = _dataGrid._elementRoot;
			root.Children.Remove(PrintingRoot);
			SubPages.Clear();
			VertPages.Clear();
			_isPrepared = false;
		}

		/// <summary>
		/// The quotient of the index by the set count picks the row range and the remainder picks
		/// the column set. Pages therefore run through every set of one row range before the next
		/// range. Example: with 2 sets, index 3 gives row range 1 and set 1.
		/// </summary>
		internal UIElement GetPage(int physicalPageIdx)
		{
			if (!_isPrepared)
				PreparePrinting();

			// Only one built page is kept in the printing root at a time.
			if (_prevPrintedLayout != null)
			{
				PrintingRoot.Children.Remove(_prevPrintedLayout);
				_prevPrintedLayout = null;
			}

			int horzIdx = physicalPageIdx / SubPages.Count;
			int vertIdx = physicalPageIdx % SubPages.Count;

			VertPageInfo vertPageInfo = VertPages[horzIdx];

			C1DataGrid srcGrid = SubPages[vertIdx].PrintGrid;
			// A fresh clone per page leaves the set's own clone unscrolled for later pages.
			C1DataGrid printGrid = CloneDataGrid(srcGrid, null);

			FrameworkElement pageLayout = GetPageLayoutElement(printGrid, horzIdx, vertIdx, vertPageInfo.PageHeight);

			PrintingRoot.Children.Add(pageLayout);
			// The first layout pass realizes the clone before it is scrolled; the second applies
			// the scroll and the page height.
			ApplyLayout(pageLayout);

			printGrid.View.ScrollManager.ScrollVertically(vertPageInfo.FirstRowIdx);
			printGrid.Height = vertPageInfo.PageHeight;
			ApplyLayout(pageLayout);

			// Pushing a nested dispatcher frame that a Loaded-priority callback ends lets queued
			// work of higher priority, such as data binding and rendering, finish before the page
			// is returned.
			DispatcherFrame frame = new DispatcherFrame();
			Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Loaded,
				new DispatcherOperationCallback(EndFrame),
				frame);
			Dispatcher.PushFrame(frame);

			_prevPrintedLayout = pageLayout;
			return pageLayout;
		}

		/// <summary>
		/// Ends the nested frame pushed by GetPage, which returns control from PushFrame.
		/// </summary>
		private object EndFrame(object f)
		{
			((DispatcherFrame)f).Continue = false;
			return null;
		}

		#endregion
		#region Page layout helpers

		/// <summary>
		/// Example: a row header of 20, two grouped columns with indent 15, no left separator and
		/// borders of 1 and 1 give 20 + 30 + 0 + 2 = 52. A negative indent counts as 0.
		/// </summary>
		private static double GetLeftDecorationsWidth(C1DataGrid dataGrid)
		{
			DataGridHeadersVisibility hdrs = dataGrid.HeadersVisibility;
			Thickness bdr = dataGrid.BorderThickness;
			return ((hdrs == DataGridHeadersVisibility.All || hdrs == DataGridHeadersVisibility.Row) ? dataGrid.RowHeaderWidth : 0) +
				dataGrid.GroupedColumns.Length * System.Math.Max(0, dataGrid.IndentWidth) +
				(dataGrid.ShowVerticalFreezingSeparator == DataGridColumnFreezing.Left ? dataGrid.VerticalFreezingSeparatorWidth : 0) +	// separator can be on either side only!
				bdr.Left + bdr.Right;
		}

		/// <summary>
		/// Height repeated at the top of each page: the column header height when column headers
		/// are shown, plus the top and bottom borders.
		/// </summary>
		private static double GetTopDecorationsHeight(C1DataGrid dataGrid)
		{
			DataGridHeadersVisibility hdrs = dataGrid.HeadersVisibility;
			Thickness bdr = dataGrid.BorderThickness;
			return ((hdrs == DataGridHeadersVisibility.All || hdrs == DataGridHeadersVisibility.Column) ? dataGrid.ColumnHeaderHeight : 0) +
				bdr.Top + bdr.Bottom;
		}

		/// <summary>
		/// Wraps a grid in a page-sized border whose padding is the margin, with three rows: header
		/// band, content area and footer band. pageIdx is the row range, subpageIdx is the column
		/// set, and printGridHeight is the unscaled height of the grid on this page.
		/// </summary>
		private FrameworkElement GetPageLayoutElement(C1DataGrid printGrid, int pageIdx, int subpageIdx, double printGridHeight)
		{
			Border border = new Border
			              	{
			              		Padding = PageMargin
			              	};
			border.Width = PrintableArea.Width;
			border.Height = PrintableArea.Height;
			border.Background = new SolidColorBrush(Colors.Transparent);

			Grid mainGrid = new Grid();
			border.Child = mainGrid;

			mainGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(PageHeaderHeight) });
			mainGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(_contentAreaSize.Height) });
			int printGridRowIdx = mainGrid.RowDefinitions.Count - 1;
			mainGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(PageFooterHeight) });
			int footerRowIdx = mainGrid.RowDefinitions.Count - 1;

			if (printGrid != null)
			{
				// The Viewbox height is the grid height times the scale, and Uniform stretch
				// within the content width shrinks the grid proportionally to whichever fit is
				// tighter.
				if (_needsZoom)
				{
					Viewbox resizeHost = new Viewbox();
					Grid.SetRow(resizeHost, printGridRowIdx);
					resizeHost.Width = _contentAreaSize.Width;
					resizeHost.Height = printGridHeight * _scale;
					resizeHost.Stretch = Stretch.Uniform;
					// position left, expand height and use Uniform to avoid/reduce blur.
					resizeHost.HorizontalAlignment = HorizontalAlignment.Left;
					resizeHost.VerticalAlignment = VerticalAlignment.Top;

					resizeHost.Child = printGrid;
					mainGrid.Children.Add(resizeHost);
				}
				else
				{
					Grid.SetRow(printGrid, printGridRowIdx);
					printGrid.HorizontalAlignment = HorizontalAlignment.Left;
					printGrid.VerticalAlignment = VerticalAlignment.Top;

					mainGrid.Children.Add(printGrid);
				}
			}

			// The footer shows the row page number, then the set number if there is more than one
			// set, then the total of row pages. Example: the second row range, first of three
			// sets, five ranges gives "2-1 / 5".
			if (ShowPageInfo)
			{
				int pageFirstIdx = pageIdx + 1;
				string str = pageFirstIdx.ToString();
				if (SubPages.Count > 1)
					str += "-" + (subpageIdx + 1);

				str += " / " + VertPages.Count;

				TextBlock tb = new TextBlock
				               	{
				               		VerticalAlignment = VerticalAlignment.Center,
				               		HorizontalAlignment = HorizontalAlignment.Center,
				               		TextAlignment = TextAlignment.Center,
				               		Text = str
				               	};
				Grid.SetRow(tb, footerRowIdx);

				mainGrid.Children.Add(tb);
			}

			return border;
		}

		#endregion
		#region Grid copying

		/// <summary>
		/// Forces a synchronous layout pass at the element's own Width and Height, so those should
		/// be set before calling; null is ignored.
		/// </summary>
		private void ApplyLayout(FrameworkElement element)
		{
			if (element == null) return;
			// applying layout is co complex because it uses both Measure and Arrange.
			element.Measure(new Size(element.Width, element.Height));
			element.Arrange(new Rect(0, 0, element.Width, element.Height));
			element.UpdateLayout();
		}

		/// <summary>
		/// Builds a print clone: a new instance gets the source's settings except identity,
		/// selection, data source and the values set here, then its columns and data source are
		/// rebuilt. When columns is given it fixes the clone's column order; otherwise the source's
		/// own collection is used.
		/// </summary>
		private static C1DataGrid CloneDataGrid(C1DataGrid dataGrid, IList<DataGridColumn> columns)
		{
			C1DataGrid printGrid = (C1DataGrid)CloneObject(dataGrid, false);

			printGrid.Margin = new Thickness(0);
			printGrid.AutoGenerateColumns = false;
			// A minimal height of the header part plus 5; callers resize the clone later.
			printGrid.Height = GetTopDecorationsHeight(dataGrid) + 5;

			CopyProperties(printGrid, dataGrid, "Name", "Resources", "SelectedIndex", "SelectedItem", "AutoGenerateColumns",
											"Height", "Margin", "CurrentColumn", "ItemsSource", "CurrentCell");
			// The hash-based name gives each clone its own name.
			printGrid.Name = "C1DataGridPrintClone" + printGrid.GetHashCode();

			printGrid.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
			printGrid.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;

			printGrid.ShowGroupingPanel = false;
			printGrid.CanUserAddRows = false;
			printGrid.CanUserFilter = false;
			printGrid.CanUserGroup = false;

			// first clone all columns (so they don't copy the sample's cells)
			IList<DataGridColumn> dgColumns = columns ?? dataGrid.Columns;
			// The source's horizontal scroll position is saved because measuring columns below may
			// scroll it; it is restored after the loop.
			double horzOffset = dataGrid.View.ScrollManager.HorizontalOffset;
			foreach (DataGridColumn column in dgColumns)
			{
				// Header is excluded so that string headers are shared and TextBlock headers are
				// rebuilt, since one UI element cannot have two parents; other header kinds stay
				// unset.
				DataGridColumn copyColumn = (DataGridColumn)CloneObject(column, true, "DisplayIndex", "SortState", "FilterState", "GroupState", "IsAutoGenerated", "Header");
				if (column.Header is string)
					copyColumn.Header = column.Header;
				if (column.Header is TextBlock)
				{
					TextBlock headerTB = column.Header as TextBlock;
					copyColumn.Header = new TextBlock()
					                    	{
					                    		Text = headerTB.Text,
					                    		TextAlignment = headerTB.TextAlignment,
					                    		HorizontalAlignment = headerTB.HorizontalAlignment,
					                    		VerticalAlignment = headerTB.VerticalAlignment,
					                    		Margin = headerTB.Margin,
					                    		FontFamily = headerTB.FontFamily,
					                    		FontSize = headerTB.FontSize
					                    	};
				}

				// otherwise, if column has not width assigned and thus generated by scrolling view,
				// accessing a generator for clone element may throw exception since VirtualizingManager
				// has not applied column display index to a generator.
				if (!column.ViewColumn.HasRenderWidth)
				{
					dataGrid.View.ScrollManager.ScrollHorizontally(column.DisplayIndex, 0, GeneratorDirection.Backward);
					dataGrid.UpdateLayout();
				}
				// Every clone column gets a fixed width equal to the source column's rendered
				// width, so clones lay out like the screen regardless of star or auto sizing.
				copyColumn.Width = new DataGridLength(column.ActualWidth);
				printGrid.Columns.Add(copyColumn);
			}

			dataGrid.View.ScrollManager.ScrollHorizontally(horzOffset);
			printGrid.ItemsSource = dataGrid.DataSourceView; // Set ItemsSource after all columns have been generated.

			// Only absolute row heights are copied, matched by row index; other rows size
			// themselves in the clone.
			foreach (DataGridRow row in dataGrid.Rows)
			{
				if (row.Height.IsAbsolute)
					printGrid.Rows[row.Index].Height = row.Height;
			}

			if (dataGrid.GroupedColumns.Length > 0)
			{ // copy 'GroupRowsVisibility' property settings of group rows
				// Only rows present in both grids are visited.
				int minRowCount = System.Math.Min(dataGrid.Rows.Count, printGrid.Rows.Count);
				for (int i = 0 ; i < minRowCount ; ++i)
				{
					DataGridGroupRow groupRow = dataGrid.Rows[i] as DataGridGroupRow;
					if (groupRow != null && groupRow.GroupRowsVisibility != GroupRowVisibiltity.Auto)
					{
						DataGridGroupRow printGroupRow = printGrid.Rows[i] as DataGridGroupRow;
						if (printGroupRow != null)
							printGroupRow.GroupRowsVisibility = groupRow.GroupRowsVisibility;
					}
				}
			}

			return printGrid;
		}

		/// <summary>
		/// Creates a new instance of the object's runtime type through its public parameterless
		/// constructor, applies its template if it is a control, and copies public properties when
		/// asked. A null source gives null.
		/// </summary>
		private static object CloneObject(object sourceObj, bool copyProperties, params string[] excludeProperties)
		{
			if (sourceObj == null) return null;

			Type sourceType = sourceObj.GetType();
			object targetObj = Activator.CreateInstance(sourceType);
			Control targetControl = targetObj as Control;
			if (targetControl != null) targetControl.ApplyTemplate();

			if (copyProperties)
			{
				CopyProperties(targetObj, sourceObj, excludeProperties);
			}

			return targetObj;
		}

		/// <summary>
		/// Copies by reflection each public, non-indexed, publicly settable property of the
		/// source's runtime type onto the target, skipping excluded names. A property whose get or
		/// set throws is left unchanged, and null or empty exclusions copy everything. Values are
		/// assigned as read, so reference-typed values end up shared.
		/// </summary>
		private static void CopyProperties(object targetObj, object sourceObj, params string[] excludeProperties)
		{
			if (targetObj == null || sourceObj == null) return;
			bool doNotExclude = excludeProperties == null || excludeProperties.Length == 0;
			IList<string> ex = doNotExclude ? null : excludeProperties;
			Type sourceType = sourceObj.GetType();

			foreach (PropertyInfo propInfo in sourceType.GetProperties())
			{
				// Check that it has public setter and no arguments
				if (propInfo.GetSetMethod(false) != null && propInfo.GetIndexParameters().Length == 0)
				{
					if (doNotExclude || !ex.Contains(propInfo.Name))
					{
						try
						{
							propInfo.SetValue(targetObj, propInfo.GetValue(sourceObj, null), null);
						}
						catch
						{// Properties cannot be copied are just skipped.
						}
					}
				}
			}
		}

		/// <summary>
		/// For each source column, finds the first target column with the same Name. Null lists
		/// give null, and a name with no match makes First throw InvalidOperationException.
		/// </summary>
		private static DataGridColumn[] GetMappedColumns(IList<DataGridColumn> sourceColumns, IList<DataGridColumn> targetColumns)
		{
			if (sourceColumns == null || targetColumns == null) return null;
			DataGridColumn[] map = new DataGridColumn[sourceColumns.Count];
			for (int i = 0; i < sourceColumns.Count; i++)
			{
				string colName = sourceColumns[i].Name;
				map[i] = targetColumns.First(parColumn => parColumn.Name == colName);
			}
			return map;
		}

		/// <summary>
		/// Orders columns by ascending DisplayIndex.
		/// </summary>
		private static int CompareColumnOrder(DataGridColumn x, DataGridColumn y)
		{
			return x.DisplayIndex - y.DisplayIndex;
		}

		#endregion
	}

	/// <summary>
	/// One column set: its grid clone and the inclusive range of positions in the display-sorted
	/// column list that it shows besides the repeated frozen columns.
	/// </summary>
	internal class HorzSubpageInfo
	{
		private readonly C1DataGrid _printGrid;
		private readonly int _firstColumnIdx;
		private readonly int _lastColumnIdx;

		public HorzSubpageInfo(C1DataGrid printGrid, int firstColumnIdx, int lastColumnIdx)
		{
			_printGrid = printGrid;
			_firstColumnIdx = firstColumnIdx;
			_lastColumnIdx = lastColumnIdx;
		}

		public C1DataGrid PrintGrid
		{
			get { return _printGrid; }
		}

		public int FirstColumnIdx
		{
			get { return _firstColumnIdx; }
		}

		public int LastColumnIdx
		{
			get { return _lastColumnIdx; }
		}
	}

	/// <summary>
	/// One row range: inclusive first and last row indexes, both -1 when the grid has no rows, and
	/// its unscaled height including the repeated header and frozen rows.
	/// </summary>
	internal class VertPageInfo
	{
		public int FirstRowIdx { get; set; }
		public int LastRowIdx { get; set; }
		public double PageHeight { get; set; }
	}

	#endregion
}
