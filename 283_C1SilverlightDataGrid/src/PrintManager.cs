/*
 * Turns a C1DataGrid into printable page visuals by laying out hidden clones of the grid under a
 * canvas attached to the live grid's root element. PreparePrinting splits the sorted columns into
 * horizontal subpages, each with its own clone, and splits the rows into vertical pages. Together
 * these two lists define the physical pages. GetPage then builds one page at a time by cloning a
 * subpage grid, scrolling it to the page's first row and wrapping it with margins, an optional
 * zoom and a footer. Print drives GetPage through PrintDocument events until the last page and
 * cleans up on EndPrint. GetPageImages prepares, builds every page and unprepares in one call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Reflection;
using System.Windows.Controls.Primitives;
using System.Windows.Printing;

namespace C1.Silverlight.DataGrid
{
  /// <summary>
  /// Holds the layout state shared by preparation and page building: the subpage and vertical page
  /// lists, the content area and the zoom factor stay valid only between PreparePrinting and
  /// UnpreparePrinting.
  /// </summary>
  internal class PrintManager
  {
    /// <summary>
    /// One entry per column block, each owning a cloned grid that is attached under the printing
    /// canvas.
    /// </summary>
    private readonly List<HorzSubpageInfo> _subPages = new List<HorzSubpageInfo>();
    /// <summary>
    /// Row ranges shared by every column block; the physical page count is this count multiplied by
    /// the subpage count.
    /// </summary>
    private readonly List<VertPageInfo> _vertPages = new List<VertPageInfo>();

    private readonly C1DataGrid _dataGrid;
    private readonly PrintDocument _printDoc;
    /// <summary>
    /// Page size in layout units. The print flow takes it from each PrintPage event, while
    /// GetPageImages relies on the value set through PrintableArea beforehand.
    /// </summary>
    private Size _printableArea = new Size();
    /// <summary>
    /// Printable area minus margins, header and footer, computed once per preparation.
    /// </summary>
    private Size _contentAreaSize = new Size();

    /// <summary>
    /// Index of the next page that GetNextPage will emit during a print job.
    /// </summary>
    private int _physicalPageIdx;
    private int _physicalPageCount;
    /// <summary>
    /// Uniform shrink factor for the page content, used only when _needsZoom is set.
    /// </summary>
    private double _scale = 1;
    private bool _isPrepared;
    /// <summary>
    /// Canvas that hosts the clones while printing is prepared. It is recreated on each
    /// preparation.
    /// </summary>
    private Canvas _printingRoot;
    private Thickness _pageMargin = new Thickness(20);
    private ScaleMode _scaleMode;
    private int _maxPages = 100;
    private PrinterFallbackSettings _fallBackSettings;
    private bool _useDefaultPrinter;

    /// <summary>
    /// True when the content is wider or taller than the content area and must be wrapped in a
    /// Viewbox.
    /// </summary>
    private bool _needsZoom;
    /// <summary>
    /// Most recently built page visual. It is detached before the next page is built, so at most
    /// one page stays under the printing canvas.
    /// </summary>
    private UIElement _prevPrintedLayout;

    /// <summary>
    /// Page numbers are shown by default.
    /// </summary>
    public PrintManager(C1DataGrid dataGrid)
    {
      _dataGrid = dataGrid;
      ShowPageInfo = true;
      _printDoc = new PrintDocument();
    }

    #region Properties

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

    public PrinterFallbackSettings FallBackSettings
    {
      get { return _fallBackSettings; }
      set { _fallBackSettings = value; }
    }

    public bool UseDefaultPrinter
    {
      get { return _useDefaultPrinter; }
      set { _useDefaultPrinter = value; }
    }

    public bool ShowPageInfo
    {
      get;
      set;
    }
    #endregion

    #region private members

    private C1DataGrid DataGrid
    {
      get { return _dataGrid; }
    }

    private PrintDocument PrintDoc
    {
      get { return _printDoc; }
    }

    internal bool IsPrepared
    {
      get { return _isPrepared; }
    }

    internal Size PrintableArea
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

    /// <summary>
    /// Height reserved above the grid on each page; the page grid always creates this row, even at
    /// zero height.
    /// </summary>
    private double PageHeaderHeight
    {
      get { return 0; }
    }

    /// <summary>
    /// Fixed footer band for the page number text. It is subtracted from the content height whether
    /// or not ShowPageInfo is set.
    /// </summary>
    private double PageFooterHeight
    {
      get { return 40; }
    }

    private Canvas PrintingRoot
    {
      get { return _printingRoot; }
    }

    #endregion

    #region Printing methods

    /// <summary>
    /// Handlers are attached here, and preparation happens lazily on the first PrintPage through
    /// GetPage, after that event has supplied the real printable area. The fallback overload is
    /// used only when FallBackSettings is set.
    /// </summary>
    public void Print(string documentName)
    {
      PrintDoc.PrintPage += PrintDoc_PrintPage;
      PrintDoc.EndPrint += PrintDoc_EndPrint;

      if (FallBackSettings != null)
      {
        PrintDoc.Print(documentName, FallBackSettings, UseDefaultPrinter);
      }
      else
      {
        PrintDoc.Print(documentName);
      }
    }

    /// <summary>
    /// Builds every page up front. Each call to GetPage detaches the previous page from the
    /// printing canvas, so the returned elements are free to be placed elsewhere. The finally block
    /// removes the clones even if building a page throws. logicalPageCount is the number of
    /// vertical pages, not physical pages.
    /// </summary>
    public List<FrameworkElement> GetPageImages(out int logicalPageCount)
    {
      PreparePrinting();

      logicalPageCount = VertPages.Count;
      List<FrameworkElement> pages = new List<FrameworkElement>(PhysicalPageCount);
      try
      {
        for (int i = 0; i < PhysicalPageCount; i++)
        {
          FrameworkElement pageCanvas = (FrameworkElement)GetPage(i);
          pageCanvas.IsHitTestVisible = false;
          pages.Add(pageCanvas);
        }
      }
      finally
      {
        UnpreparePrinting();
      }

      return pages;
    }

    /// <summary>
    /// Stores the printable area before GetNextPage, because the first call prepares the layout
    /// from it.
    /// </summary>
    private void PrintDoc_PrintPage(object sender, PrintPageEventArgs e)
    {
      _printableArea = e.PrintableArea;
      bool hasMorePages;
      e.PageVisual = GetNextPage(out hasMorePages);
      e.HasMorePages = hasMorePages;
    }
    
    private void PrintDoc_EndPrint(object sender, EndPrintEventArgs e)
    {
      UnpreparePrinting();
    }

    /// <summary>
    /// Recomputes all layout state from the current grid, ScaleMode and PrintableArea, and leaves
    /// the clones attached until UnpreparePrinting runs.
    /// </summary>
    private void PreparePrinting()
    {
      SubPages.Clear();
      VertPages.Clear();

      Grid elementRoot = DataGrid._elementRoot;
      _printingRoot = new Canvas();
      // An empty clip keeps the print clones from being drawn inside the live grid while they are
      // laid out.
      _printingRoot.Clip = Geometry.Empty;
      // The canvas joins the live grid's tree so that clones get templates and real layout.
      elementRoot.Children.Add(_printingRoot);

      _physicalPageIdx = 0;
      _physicalPageCount = 0;
      // Example: a printable area of 800 by 1000 with 20 margins gives 760 by 1000 - 40 - 0 - 40 =
      // 920. Negative results clamp to zero.
      _contentAreaSize = new Size(
        Math.Max(0, PrintableArea.Width - PageMargin.Left - PageMargin.Right),
        Math.Max(0, PrintableArea.Height - PageMargin.Top - PageMargin.Bottom - PageHeaderHeight - PageFooterHeight)
        );

      // In ActualSize mode columns are split into width-sized blocks. Any other mode keeps all
      // columns in one block and shrinks it to the page width.
      bool horzSplit = ScaleMode != ScaleMode.ActualSize;
      // SinglePage mode keeps every row on one vertical page and shrinks it to fit the height
      // instead.
      bool vertSplit = ScaleMode == ScaleMode.SinglePage;

      // Columns are processed in DisplayIndex order, so block indices refer to this sorted list.
      var sortedColumns = new List<DataGridColumn>(this.DataGrid.Columns);
      sortedColumns.Sort(CompareColumnOrder);

      double leftDecorationsWidth = GetLeftDecorationsWidth(this.DataGrid);
      C1DataGrid printGrid = null;

      // frozen columns are shown in every column block; we calc total width of them first

      int frozenColsCount = Math.Max(0, Math.Min(this.DataGrid.FrozenColumnCount, sortedColumns.Count));
      // Frozen columns are repeated in each block as part of its left decoration width, which is
      // why their width is summed before blocks are formed.
      bool frozenColsEnabled = frozenColsCount > 0;
      double frozenColsWidth = 0;
      int j;
      for (j = 0; j < frozenColsCount; j++)
      {
        var col = sortedColumns[j];
        if (col.Visibility != Visibility.Collapsed)
          frozenColsWidth += col.ActualWidth;
      }

      double contentAreaWidthWithFrozenCols = _contentAreaSize.Width - leftDecorationsWidth - frozenColsWidth;
      // If the frozen columns would leave 15 units or less for other columns, freezing is dropped.
      // Example: width 600, decorations 40, frozen 550 leaves 10, so the frozen count becomes 0
      // and those columns are paged like any others.
      if(contentAreaWidthWithFrozenCols <= 15)
      {
        frozenColsEnabled = false;
      }
      if (frozenColsEnabled)
      {
        leftDecorationsWidth += frozenColsWidth;
      }
      else frozenColsCount = 0;

      // calc column subpages

      double curWidth = leftDecorationsWidth;
      // Block column ranges start after the frozen columns, which every block shows anyway.
      int subpageStartColumnIdx = frozenColsCount;
      int colIdx = frozenColsCount;
      // Each pass either adds the column to the open block or closes the block without advancing,
      // so the same column starts the next block.
      while (colIdx < sortedColumns.Count)
      {
        var col = sortedColumns[colIdx];

        // A new clone holding all sorted columns is created lazily for each block. Columns outside
        // the block are collapsed later.
        if (printGrid == null)
        {
          printGrid = CloneDataGrid(this.DataGrid, sortedColumns);
          PrintingRoot.Children.Add(printGrid);
          printGrid.FrozenColumnCount = frozenColsCount;
        }

        double colWidth = col.Visibility != Visibility.Collapsed 
          ? col.ActualWidth
          : 0;
        double newWidth = curWidth + colWidth;
        // Blocks close on width only in ActualSize mode. Otherwise this is always false, and only
        // the last column closes the single block.
        bool closeBlock = !horzSplit && newWidth > _contentAreaSize.Width;
      
        if (closeBlock)
        {
          // A column wider than an empty block still gets placed, alone in its own block, so the
          // loop always advances.
          if (colIdx == subpageStartColumnIdx)
          {
            colIdx++;
            curWidth = newWidth;
          }
        }
        else
        {
          curWidth = newWidth;
          ++colIdx;
          closeBlock = colIdx == sortedColumns.Count; // close the last column block to store printing subpage
        }

        // Example with a content width of 300, decorations 40 and column widths 100, 100, 100: the
        // third column gives 340 > 300, so columns 0 to 1 form a block of width 240 and column 2
        // opens the next block at 140.
        if (closeBlock)
        {
          // close column block and store printing subpage
          int subpageFinalColumnIdx = colIdx - 1;
          SubPages.Add(new HorzSubpageInfo(printGrid, subpageStartColumnIdx, subpageFinalColumnIdx));
          subpageStartColumnIdx = subpageFinalColumnIdx + 1;
          
          // The clone's width is the block width, which later sets the zoom ratio and the page
          // width.
          printGrid.Width = curWidth;
          printGrid.UpdateLayout();

          printGrid = null;
          curWidth = leftDecorationsWidth;
        }
      }

      // with no non-frozen columns, a single block holds whatever columns exist
      if (SubPages.Count == 0)
      {
        printGrid = CloneDataGrid(this.DataGrid, sortedColumns);
        PrintingRoot.Children.Add(printGrid);
        printGrid.FrozenColumnCount = frozenColsCount;
        SubPages.Add(new HorzSubpageInfo(printGrid, frozenColsCount, sortedColumns.Count - 1));
        printGrid.Width = curWidth;
        printGrid.UpdateLayout();
        printGrid = null;
      }

      // hide not printable columns in column blocks

      if(SubPages.Count > 0)
      for (int i = 0; i < SubPages.Count; i++)
      {
        var sp = SubPages[i];
        var grid = sp.PrintGrid;
        var cols = grid.Columns;
        // Frozen columns stay visible in every block. Any other column outside the block's
        // inclusive range is collapsed.
        for (var cIdx = 0; cIdx < cols.Count; cIdx++)
        {
          if (cIdx < frozenColsCount)
          {
            continue;
          }

          if (cIdx >= sp.FirstColumnIdx && cIdx <= sp.LastColumnIdx)
          {
            continue;
          }
          cols[cIdx].Visibility = Visibility.Collapsed;
        }
        ApplyLayout(sp.PrintGrid);
      }

      // vertical splitting handling

      // subpartition vertically - by frozen rows count and by horzGridPartWidth
      C1DataGrid firstPrintGridPart = SubPages[0].PrintGrid;
      // Row paging is measured on the first block only, and its row ranges are reused for every
      // block.
      double pageTopDecorationHeight = GetTopDecorationsHeight(firstPrintGridPart);
      double vertSplitPageContentHeight = _contentAreaSize.Height;
      double vertSplitPageRowsAreaHeight = vertSplitPageContentHeight - pageTopDecorationHeight;
      // The clone starts only a few units tall, and this height lets it create rows to measure.
      firstPrintGridPart.Height = vertSplitPageContentHeight; // provides rows creation
      ApplyLayout(firstPrintGridPart);
      var rows = firstPrintGridPart.Rows;

      int totRowsCount = rows.Count;

      // get top frozen rows height
      int topFrozenStartRowIdx = Math.Max(0, Math.Min(firstPrintGridPart.FrozenTopRowsCount, totRowsCount));
      double topFrozenRowsHeight = 0;
      int i_;
      for (i_ = 0; i_ < topFrozenStartRowIdx; i_++)
      {
        topFrozenRowsHeight += firstPrintGridPart.Rows[i_].ActualHeight;
      }

      // get bottom frozen rows height
      int bottomFrozenRowsCount = firstPrintGridPart.FrozenBottomRowsCount;
      int bottomFrozenEndRowIdx = Math.Max(0, Math.Min(bottomFrozenRowsCount, totRowsCount));
      // Index just past the last non-frozen row; the bottom frozen rows follow it.
      int pageLastRealRowIdx = totRowsCount - bottomFrozenEndRowIdx;
      double bottomFrozenRowsHeight = 0;
      for (i_ = pageLastRealRowIdx; i_ < totRowsCount; i_++)
      {
        bottomFrozenRowsHeight += firstPrintGridPart.Rows[i_].ActualHeight;
      }

      double totalFrozenRowsHeight = topFrozenRowsHeight + bottomFrozenRowsHeight;
      double eps = 15;

      // frozen enable/disable handling wrt free available page height
      if (totalFrozenRowsHeight + eps < vertSplitPageRowsAreaHeight)
      {
        pageTopDecorationHeight += totalFrozenRowsHeight; // get decreased height for real rows
      }
      else
      {
        // disable frozen rows - simulate their zero heights
        topFrozenStartRowIdx = 0;
        bottomFrozenEndRowIdx = 0;
        pageLastRealRowIdx = totRowsCount;

        // simulate 0 frozen rows heights
        foreach (var grid in SubPages)
        {
          grid.PrintGrid.FrozenTopRowsCount = 0;
          grid.PrintGrid.FrozenBottomRowsCount = 0;
          ApplyLayout(grid.PrintGrid);
        }
      }

      double maxPageWidthRatio = 1;
      // When the single block is wider than the page, the usable height is enlarged by the same
      // ratio, since the page will be shrunk by that ratio. Example: width 1200 on 600 gives ratio
      // 2, so 920 units of content height take 1840 units of rows.
      if (horzSplit && firstPrintGridPart.Width > _contentAreaSize.Width)
      {
        maxPageWidthRatio = firstPrintGridPart.Width/_contentAreaSize.Width;
        vertSplitPageContentHeight *= maxPageWidthRatio;
      }

      // enum rows block
      int pageFirstRowIdx = 0;
      double curPageHeight = pageTopDecorationHeight;
      // Scrolling past the top frozen rows puts the first pageable row next to them.
      if (topFrozenStartRowIdx != 0)
      {
        firstPrintGridPart.View.ScrollManager.ScrollVertically(topFrozenStartRowIdx);
        ApplyLayout(firstPrintGridPart);
      }
      if (totRowsCount > 0)
      {
        // Rows are read in order until the bottom frozen rows or until MaxPages pages exist. Rows
        // past that limit are left without a page.
        for (int i = topFrozenStartRowIdx; i < pageLastRealRowIdx && VertPages.Count < MaxPages; i++)
        {
          double rowHeight = firstPrintGridPart.Rows[i].ActualHeight;
          double newPageHeight = curPageHeight + rowHeight;
          // Example with height 300, decoration 50 and rows of 100: row 0 gives 150 and row 1
          // gives 250, then row 2 gives 350, which closes page 0 to 1 at 250. Row 2 starts the
          // next page at 150.
          if (!vertSplit && newPageHeight > vertSplitPageContentHeight)
          {
            var pageInfo = new VertPageInfo { FirstRowIdx = pageFirstRowIdx };
            // An oversized first row becomes a page by itself, with a height greater than the
            // content area.
            if (i == pageFirstRowIdx) // row height greater than page height
            {
              pageInfo.LastRowIdx = i;
              pageInfo.PageHeight = newPageHeight;
              curPageHeight = pageTopDecorationHeight; // reset for next page
            }
            else
            {
              pageInfo.LastRowIdx = i - 1; // close previous page with last printed row
              pageInfo.PageHeight = curPageHeight;
              curPageHeight = pageTopDecorationHeight + rowHeight; // init next page with the row
            }
            pageFirstRowIdx = pageInfo.LastRowIdx + 1;
            VertPages.Add(pageInfo);
          }
          else
          {
            curPageHeight = newPageHeight;
          }

          // Row heights are read only from laid-out rows, so the clone is scrolled whenever the
          // loop reaches the last visible one.
          if (i == firstPrintGridPart.Viewport.LastVisibleRow && i + 1 < totRowsCount)
          {
            firstPrintGridPart.View.ScrollManager.ScrollVertically(i + 1); // bring invisible rows into visible state
            ApplyLayout(firstPrintGridPart);
          }

        }

        // close last row block with rest content
        if (pageFirstRowIdx < totRowsCount 
          && VertPages.Count < MaxPages)
        {
          VertPages.Add(new VertPageInfo
          {
            FirstRowIdx = pageFirstRowIdx,
            LastRowIdx = totRowsCount - 1,
            PageHeight = curPageHeight
          });
        }
      } // if (rows.Count > 0)
      else
      {
        // An empty grid still gets one page, with -1 row indices, that shows only headers.
        VertPages.Add(new VertPageInfo { FirstRowIdx = -1, LastRowIdx = -1, PageHeight = curPageHeight });
      }
      // The clone is scrolled back to the top so that later clones of it start from row 0.
      firstPrintGridPart.View.ScrollManager.ScrollVertically(0);
      ApplyLayout(firstPrintGridPart);

      _physicalPageCount = VertPages.Count*SubPages.Count;

      // The scale must satisfy both width and height. Example: ratio 2 and height 460 on 920 gives
      // 1 / max(2, 0.5) = 0.5. In SinglePage mode, curPageHeight is the height of the only page.
      _needsZoom = maxPageWidthRatio > 1 || vertSplit && curPageHeight > _contentAreaSize.Height;
      if (_needsZoom)
        _scale = 1 / Math.Max(maxPageWidthRatio, curPageHeight / _contentAreaSize.Height);
      else
        _scale = 1;

      _isPrepared = true;
    }

    /// <summary>
    /// Detaches the current page, every block clone and the printing canvas, then clears the lists,
    /// so the next GetPage prepares again.
    /// </summary>
    private void UnpreparePrinting()
    {
      if (_prevPrintedLayout != null)
      {
        PrintingRoot.Children.Remove(_prevPrintedLayout);
        _prevPrintedLayout = null;
      }
      foreach (HorzSubpageInfo pagePart in SubPages)
      {
        PrintingRoot.Children.Remove(pagePart.PrintGrid);
      }
      {
        Grid elementRoot = DataGrid._elementRoot;
        elementRoot.Children.Remove(PrintingRoot);

        SubPages.Clear();
        VertPages.Clear();
        _isPrepared = false;
      }
    }

    /// <summary>
    /// Physical pages are numbered row-first across blocks. Example: with 3 blocks, index 7 gives
    /// vertical page 2 and block 1.
    /// </summary>
    internal UIElement GetPage(int physicalPageIdx)
    {
      if (!_isPrepared)
        PreparePrinting();

      if (_prevPrintedLayout != null)
      {
        PrintingRoot.Children.Remove(_prevPrintedLayout);
        _prevPrintedLayout = null;
      }
      int vertPageIdx = physicalPageIdx/SubPages.Count;
      int columnBlocksIdx = physicalPageIdx%SubPages.Count;
      var vPage = VertPages[vertPageIdx];
      var pgPart = SubPages[columnBlocksIdx];

      // clone page part to provide different vertical scroll position and own part width
      var printGridPart = CloneDataGrid(pgPart.PrintGrid, null);
      FrameworkElement layoutElement = GetPageLayoutElement(printGridPart, vertPageIdx, columnBlocksIdx, vPage.PageHeight);
      PrintingRoot.Children.Add(layoutElement); // neccessary to apply layout before height setting
      ApplyLayout(layoutElement);
      // Scrolling puts the page's first row at the top. The height then cuts the view off after
      // the page's last row.
      printGridPart.View.ScrollManager.ScrollVertically(vPage.FirstRowIdx);
      printGridPart.Height = vPage.PageHeight;
      ApplyLayout(layoutElement);
      _prevPrintedLayout = layoutElement;
      return layoutElement;
    }

    /// <summary>
    /// Sequential access for PrintPage. The flag turns false after the page at PhysicalPageCount -
    /// 1 has been built.
    /// </summary>
    private UIElement GetNextPage(out bool hasMorePages)
    {
      UIElement res = GetPage(_physicalPageIdx);
      _physicalPageIdx++;
      hasMorePages = _physicalPageIdx < PhysicalPageCount;
      return res;
    }
    #endregion

    #region Page Layout methods

    /// <summary>
    /// Width that a grid spends left of its data columns. Example: row headers of 20, two grouped
    /// columns with indent 15 and a border of 1 on each side give 20 + 30 + 2 = 52.
    /// </summary>
    private static double GetLeftDecorationsWidth(C1DataGrid dataGrid)
    {
      var headerVisibility = dataGrid.HeadersVisibility;
      var border = dataGrid.BorderThickness;
      return
        (headerVisibility == DataGridHeadersVisibility.All || headerVisibility == DataGridHeadersVisibility.Row
          ? dataGrid.RowHeaderWidth
          : 0)
        + dataGrid.GroupedColumns.Length*Math.Max(0, dataGrid.IndentWidth)
        + (dataGrid.ShowVerticalFreezingSeparator == DataGridColumnFreezing.Left
          ? dataGrid.VerticalFreezingSeparatorWidth
          : 0)
        + border.Left + border.Right;
    }

    /// <summary>
    /// Height above the rows: the column header when shown, plus the top and bottom borders.
    /// </summary>
    private static double GetTopDecorationsHeight(C1DataGrid dataGrid)
    {
      var headerVisibility = dataGrid.HeadersVisibility;
      var border = dataGrid.BorderThickness;
      return
        (headerVisibility == DataGridHeadersVisibility.All || headerVisibility == DataGridHeadersVisibility.Column
          ? dataGrid.ColumnHeaderHeight
          : 0)
        + border.Top + border.Bottom;
    }

    /// <summary>
    /// Builds one page as a three-row grid of header, content and footer inside padding equal to
    /// PageMargin, sized to the printable area.
    /// </summary>
    private FrameworkElement GetPageLayoutElement(C1DataGrid printGrid, int pageIdx, int subpageIdx,
      double printGridHeight)
    {
      Border resultGrid = new Border { Padding = PageMargin };
      resultGrid.Width = PrintableArea.Width;
      resultGrid.Height = PrintableArea.Height; // required to calc printGrid metrics
      resultGrid.Background = new SolidColorBrush(Colors.Transparent); // required to be always hit visible

      var pageGrid = new Grid();
      resultGrid.Child = pageGrid;

      // create header row
      pageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(PageHeaderHeight) });

      // create print grid part row
      pageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(_contentAreaSize.Height) });
      int printGridRowIdx = pageGrid.RowDefinitions.Count - 1;

      // create footer row
      pageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(PageFooterHeight) });
      int footerRowIdx = pageGrid.RowDefinitions.Count - 1;

      // add print grid part
      if (printGrid != null)
      {
        // The Viewbox width is the full content width, and its height is the page's row height
        // scaled. Uniform stretch then shrinks the grid by the same factor in both directions.
        if (_needsZoom)
        {
          var zoom = new Viewbox();
          Grid.SetRow(zoom, printGridRowIdx);
          zoom.Width = _contentAreaSize.Width;
          zoom.Height = printGridHeight*_scale;
          zoom.Stretch = Stretch.Uniform;
          zoom.HorizontalAlignment = HorizontalAlignment.Left;
          zoom.VerticalAlignment = VerticalAlignment.Top;
          zoom.Child = printGrid;
          pageGrid.Children.Add(zoom);
        }
        else
        {
          Grid.SetRow(printGrid, printGridRowIdx);
          printGrid.HorizontalAlignment = HorizontalAlignment.Left;
          printGrid.VerticalAlignment = VerticalAlignment.Top;
          pageGrid.Children.Add(printGrid);
        }
      }
      // add footer with page info
      if (ShowPageInfo)
      {
        // Example: vertical page 2, block 3 of several and 5 vertical pages gives "2-3 / 5". With
        // one block it gives "2 / 5". The total counts vertical pages only.
        string pageInfoText = (pageIdx + 1).ToString();
        if (SubPages.Count > 1)
          pageInfoText += string.Format("-{0}", subpageIdx + 1);
        pageInfoText += string.Format(" / {0}", VertPages.Count);
        TextBlock footerText = new TextBlock
        {
          VerticalAlignment = VerticalAlignment.Center,
          HorizontalAlignment = HorizontalAlignment.Center,
          TextAlignment = TextAlignment.Center,
          Text = pageInfoText
        };
        Grid.SetRow(footerText, footerRowIdx);
        pageGrid.Children.Add(footerText);
      }
      return resultGrid;
    }

    /// <summary>
    /// Forces a synchronous layout pass at the element's own Width and Height, so sizes and rows
    /// are available at once.
    /// </summary>
    private void ApplyLayout(FrameworkElement element)
    {
      if (element == null)
        return;

      element.Measure(new Size(element.Width, element.Height));
      element.Arrange(new Rect(0, 0, element.Width, element.Height));
      element.UpdateLayout();
    }
    #endregion

    #region Cloning of objects' properties
    /// <summary>
    /// Builds a detached copy of a grid with the same data, columns and row settings, but with no
    /// scrollbars and no editing or grouping interaction. When columns is null, the grid's own
    /// column collection is copied.
    /// </summary>
    private static C1DataGrid CloneDataGrid(C1DataGrid dataGrid, IList<DataGridColumn> columns)
    {
      var printGrid = (C1DataGrid)CloneObject(dataGrid);
      printGrid.Margin = new Thickness(0);
      printGrid.AutoGenerateColumns = false;
      // The clone starts just tall enough for its headers. Callers then set the height they need.
      printGrid.Height = GetTopDecorationsHeight(dataGrid) + 5;
      // The excluded names include Height, Margin and AutoGenerateColumns, so the values set above
      // survive the bulk copy.
      CopyProperties(printGrid, dataGrid, new[]
      {
        "Name", "Resources", "SelectedIndex", "SelectedItem", "AutoGenerateColumns", "Height", "Margin", "CurrentColumn",
        "ItemsSource", "CurrentCell"
      });
      // Each clone gets a name based on its hash code instead of the source grid's name.
      printGrid.Name = "C1DataGridPrintClone" + printGrid.GetHashCode();
      printGrid.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
      printGrid.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
      printGrid.ShowGroupingPanel = false;
      printGrid.CanUserAddRows = false;
      printGrid.CanUserFilter = false;
      printGrid.CanUserGroup = false;
      IList<DataGridColumn> sourceColumns = columns ?? dataGrid.Columns;

      // remember the horizontal scroll offset to restore it after the columns are measured
      double sc = dataGrid.View.ScrollManager.HorizontalOffset;
      foreach (DataGridColumn col in sourceColumns)
      {
        // Column properties are copied except order, sort, filter, group and header state. The
        // header is handled below.
        var newColumn = (DataGridColumn)CloneObject(col, true, "DisplayIndex", "SortState", "FilterState", "GroupState", "IsAutoGenerated", "Header");

        if (col.Header is string)
          newColumn.Header = col.Header;
        // A TextBlock instance can sit in only one visual tree, so a new one is built from its
        // text and layout settings.
        if (col.Header is TextBlock)
        {
          var txt = col.Header as TextBlock;
          newColumn.Header = new TextBlock
          {
            Text = txt.Text,
            TextAlignment = txt.TextAlignment,
            HorizontalAlignment = txt.HorizontalAlignment,
            VerticalAlignment = txt.VerticalAlignment,
            Margin = txt.Margin,
            FontFamily = txt.FontFamily,
            FontSize = txt.FontSize,
          };
        }

        dataGrid.View.ScrollManager.ScrollHorizontally(col.DisplayIndex, 0, GeneratorDirection.Backward); // bring into visible state before actual width capturing
        dataGrid.UpdateLayout();
        // A fixed width stops the clone from resizing columns, so block widths computed from
        // ActualWidth stay valid.
        newColumn.Width = new DataGridLength(col.ActualWidth);

        printGrid.Columns.Add(newColumn);
      }
      dataGrid.View.ScrollManager.ScrollHorizontally(sc); // restore original state

      // set datasource
      printGrid.ItemsSource = dataGrid.DataSourceView;

      // copy rows properties
      foreach (DataGridRow row in dataGrid.Rows)
      {
        // Only explicitly sized rows are copied, matched by index. Other rows keep their automatic
        // height.
        if (row.Height.IsAbsolute) // preserve changed rows height
          printGrid.Rows[row.Index].Height = row.Height;
      }

      // Collapsed group rows are mirrored by index, within the rows both grids have.
      if (dataGrid.GroupedColumns.Length > 0)
      {
        int realDataGridItemsCount = Math.Min(dataGrid.Rows.Count, printGrid.Rows.Count);
        for (int i = 0; i < realDataGridItemsCount; i++)
        {
          var gr = dataGrid.Rows[i] as DataGridGroupRow;
          if (gr == null || gr.GroupRowsVisibility == Visibility.Visible) continue;
          var printGroupRow = printGrid.Rows[i] as DataGridGroupRow;
          if (printGroupRow != null)
            printGroupRow.GroupRowsVisibility = gr.GroupRowsVisibility;
        }
      } // if (dataGrid.GroupedColumns.Length > 0
      return printGrid;
    } // CloneDataGrid()

    /// <summary>
    /// Returns a new instance of the object's runtime type, which needs a public parameterless
    /// constructor. Controls get their template applied first. Properties are copied only when
    /// asked.
    /// </summary>
    private static object CloneObject(object sourceObj, bool copyProperties = false,
      params string[] excludeProperties)
    {
      if (sourceObj == null)
        return null;
      Type objType = sourceObj.GetType();
      object newObj = Activator.CreateInstance(objType);
      Control ctlr = newObj as Control;
      if (ctlr != null)
      {
        ctlr.ApplyTemplate(); // needed to provide creation of template-derived parts
      }
      if (copyProperties)
        CopyProperties(newObj, sourceObj, excludeProperties);
      return newObj;
    }

    /// <summary>
    /// Copies every public settable, non-indexed property of the source's runtime type. The exclude
    /// flag is true when no exclusion names were given. A property whose get or set throws is
    /// skipped silently.
    /// </summary>
    private static void CopyProperties(object targetObj, object sourceObj, params string[] excludeProperties)
    {
      if (targetObj == null || sourceObj == null)
        return;
      bool exclude = excludeProperties == null || excludeProperties.Length == 0;
      IList<string> excludedProperties = exclude ? null : excludeProperties;
      Type type = sourceObj.GetType();
      foreach (PropertyInfo pi in type.GetProperties())
      {
        if (pi.GetSetMethod(false) != null // public property
            && pi.GetIndexParameters().Length == 0) // not indexer
        {
          if (exclude || !excludedProperties.Contains(pi.Name))
          {
            try
            {
              pi.SetValue(targetObj, pi.GetValue(sourceObj, null), null);
            }
            catch
            {
            }
          }
        }
      }
    }

    /// <summary>
    /// Pairs each source column with the first target column of the same Name. First throws if a
    /// name has no match. A null list returns null.
    /// </summary>
    private static DataGridColumn[] GetMappedColumns(
      IList<DataGridColumn> sourceColumns, IList<DataGridColumn> targetColumns)
    {
      if (sourceColumns == null || targetColumns == null)
        return null;
      var res = new DataGridColumn[sourceColumns.Count];
      for (int i = 0; i < sourceColumns.Count; i++)
      {
        string colName = sourceColumns[i].Name;
        res[i] = targetColumns.First(parColumn => parColumn.Name == colName);
      }
      return res;
    }

    #endregion

    /// <summary>
    /// Orders columns by ascending DisplayIndex.
    /// </summary>
    private static int CompareColumnOrder(DataGridColumn x, DataGridColumn y)
    {
      return x.DisplayIndex - y.DisplayIndex;
    }
  }

  /// <summary>
  /// A column block: the clone grid that prints it and the inclusive range of sorted column indices
  /// it shows next to the frozen columns.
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
  /// A vertical page: an inclusive row range and the height that its headers, frozen rows and rows
  /// take up. Both indices are -1 for a grid without rows.
  /// </summary>
  internal class VertPageInfo
  {
    public int FirstRowIdx { get; set; }
    public int LastRowIdx { get; set; }
    public double PageHeight { get; set; }
  }
}
