/*
 * Exposes a parsed PDF as a read-only list of page contexts and adds text selection, keyboard and
 * pointer selection helpers, blackout of text, saving, printing and teardown. The constructor
 * parses the stream, creates three page loaders that forward their events, hooks link navigation
 * and builds one wrapper per parsed page. A wrapper gets its UI element only when the indexer's
 * context initializes it. Selection works on document-wide character offsets, counted over page
 * texts in page order. Select and PaintHighlights record the highlight rectangles and the start
 * and end page indexes, which ScrollIntoView then reads. Close must come last.
 */
using System.Windows.Documents;

namespace C1.Silverlight.PdfViewer
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Linq;
  using System.IO;
  using System.Text;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Markup;
  using System.Windows.Media;
  using System.Windows.Printing;

  internal class TorveRexDocument : IList<TorveRexPageContext>
  {
    #region ctor

    /// <summary>
    /// Initializes a new instance of PdfDocument.
    /// </summary>
    /// <param name="stream">Stream which represent document content.</param>
    /// <param name="password">Password to open document.</param>
    public TorveRexDocument(Stream stream, string password, RenderMode renderMode, Func<int, bool> isPageInViewport = null, bool fastMode = true, Action<int, double, bool, ViewMode?> goToDestinationAction = null)
    {
      // The parser reports errors through OnParsingError, so errors raised during Parse reach this
      // document's ParsingError event. FastMode is assigned before Parse runs, and RenderMode only
      // after it.
      _pdfParser = new PdfParser(password, this.OnParsingError);
      _pdfParser.FastMode = fastMode;
      _pdfParser.Parse(stream);
      _pdfParser.RenderMode = renderMode;

      // All three loaders share the same viewport predicate. _loader forwards both events and is
      // the one the indexer hands to page contexts. _operationLoader forwards only PreparingPage,
      // and _parsePageLoader forwards only PreparedPage. Close detaches these handlers and cancels
      // all three loaders.
      _loader = new PdfPageLoader(isPageInViewport);
      _loader.PreparingPage += OnPreparingPage;
      _loader.PreparedPage += OnPreparedPage;
      _operationLoader = new PdfPageLoader(isPageInViewport);
      _operationLoader.PreparingPage += OnPreparingPage;
      _parsePageLoader = new PdfPageLoader(isPageInViewport);
      _parsePageLoader.PreparedPage += OnPreparedPage;

      // Handles link activation from the parser and ignores it while layout is suspended. A
      // non-empty URI is tried as absolute first, then as relative; if both fail, uri stays null.
      // Any exception in the handler is swallowed.
      this._pdfParser.NavigateLink += (s, e) =>
      {
        try
        {
          if (this._loader.IsSuspended)
          {
            return;
          }

          Uri uri = null;
          if (!string.IsNullOrEmpty(e.Uri))
          {
            try
            {
              uri = new Uri(e.Uri);
            }
            catch
            {
              try
              {
                uri = new Uri(e.Uri, UriKind.Relative);
              }
              catch
              {
              }
            }
          }
          else
          {
            // With no URI, a page index of 0 or more is passed to goToDestinationAction as a
            // 1-based page number, so index 2 becomes page 3.
            if (e.PageIndex > -1)
            {
              goToDestinationAction(e.PageIndex + 1, e.TopOffset, false, e.PageViewMode);
            }
          }

          // This is raised for internal jumps as well, in which case uri is null.
          OnRequestNavigate(new RequestNavigateEventArgs(string.Empty, uri));
        }
        catch
        {
        }
      };

      // Wrappers are added in page order, so a wrapper's list index equals its page index.
      // PageElement stays null until the indexer's AfterPdfPageElementInit callback fills it,
      // which is why the wrapper loops check it for null.
      for (int i = 0; i < _pdfParser.Pages.Count; i++)
      {
        PdfPageWrapper wrapper = new PdfPageWrapper();
        wrapper.PdfPage = _pdfParser.Pages[i];
        _PageWrappers.Add(wrapper);
      }
    }
    #endregion ctor

    #region IDocumentRenderer

    /// <summary>
    /// Nudges the scroll viewer while the pointer is at or past a viewport edge, using a point in
    /// viewport coordinates. The step is 1% of the viewport size; a 600-high viewport gives 6. Past
    /// the bottom, it asks ScrollIntoView for a rectangle 6 taller than the viewport at the current
    /// offset. Above the top, it asks for one starting 6 higher, but only while the offset exceeds
    /// the step. The horizontal axis is handled independently, so a diagonal drag can scroll both
    /// ways.
    /// </summary>
    internal void MoveScrollViewer(Point point, ScrollViewer scrollViewer)
    {
      double offsetY = scrollViewer.ViewportHeight * 1 / 100;
      double offsetX = scrollViewer.ViewportWidth * 1 / 100;

      if (scrollViewer.ViewportHeight <= point.Y)
      {
        Rect rect = new Rect()
        {
          Y = scrollViewer.VerticalOffset,
          X = scrollViewer.HorizontalOffset,
          Height = scrollViewer.ViewportHeight + offsetY,
          Width = scrollViewer.ViewportWidth
        };

        scrollViewer.ScrollIntoView(rect);
      }
      else if (point.Y <= 0 && scrollViewer.VerticalOffset - offsetY > 0)
      {
        Rect rect = new Rect()
        {
          Y = scrollViewer.VerticalOffset - offsetY,
          X = scrollViewer.HorizontalOffset,
          Height = scrollViewer.ViewportHeight,
          Width = scrollViewer.ViewportWidth
        };

        scrollViewer.ScrollIntoView(rect);
      }

      if (scrollViewer.ViewportWidth <= point.X)
      {
        Rect rect = new Rect()
        {
          Y = scrollViewer.VerticalOffset,
          X = scrollViewer.HorizontalOffset,
          Height = scrollViewer.ViewportHeight,
          Width = scrollViewer.ViewportWidth + offsetX
        };

        scrollViewer.ScrollIntoView(rect);
      }
      else if (point.X <= 0 && scrollViewer.HorizontalOffset - offsetX > 0)
      {
        Rect rect = new Rect()
        {
          Y = scrollViewer.VerticalOffset,
          X = scrollViewer.HorizontalOffset - offsetX,
          Height = scrollViewer.ViewportHeight,
          Width = scrollViewer.ViewportWidth
        };

        scrollViewer.ScrollIntoView(rect);
      }
    }
    /// <summary>
    /// Selects the single word under a point. It takes the nearest attached page, converts the
    /// point into the coordinates of that page element's parent and finds the word there.
    /// </summary>
    internal void SelectSingleTextBlock(Point point, bool isTouch, C1ListViewerPanel scrollPanel)
    {
      PdfPageWrapper pageWrapper = GetPageFromPoint(point, scrollPanel);
      if (pageWrapper == null)
      {
        return;
      }

      //translate device point to logical point
      point = scrollPanel.C1TransformToVisual(pageWrapper.PageElement.Parent as UIElement).Transform(point);

      var pageElement = pageWrapper.PageElement;

      InitializeSelectionPath(pageElement);

      PdfWord outerWord = pageWrapper.PageElement.TextPage.GetWordFromPosition(point);

      //select the word
      if (outerWord != null)
      {
        // Touch replaces the earlier highlights, while mouse input adds this word to them.
        if (isTouch)
        {
          this.ClearHighlights();
        }

        int pageNumber = this._PageWrappers.IndexOf(pageWrapper);
        // Only the length is set here; _selectionStart keeps its earlier value.
        _selectionLength = outerWord.Length;
        // The word bounds are mapped back through the inverse render transform before being stored
        // with the selection.
        Rect rect = pageElement.RenderTransform.Inverse.TransformBounds(outerWord.BoundingRect);
        _selectionHighlights.AddSelection(
          pageNumber,
          new TextSelection(outerWord.Chars, rect), pageElement.selectionPath);


        // Resetting _first lets the next PaintHighlights record a new start area.
        _first = true;
        if (pageNumber > -1)
        {
          this._endPageIndex = pageNumber;
          this._startPageIndex = pageNumber;
        }
      }
    }

    /// <summary>
    /// Keeps the moving end of the selection visible. It returns early when the length is 0 or
    /// either end page's element is detached.
    /// </summary>
    private void ScrollIntoView(ScrollViewer scrollViewer)
    {
      //if nothing is selected then return
      if (_selectionLength == 0 || ((FrameworkElement)this._PageWrappers[_startPageIndex].PageElement).Parent == null ||
          ((FrameworkElement)this._PageWrappers[_endPageIndex].PageElement).Parent == null)
      {
        return;
      }

      //find the location of the selection
      Point selectionLocation = new Point();
      selectionLocation.X = _endHighlightArea.Right;

      // When extending forward, the bottom of the end area, mapped through the end page's parent,
      // must stay in view. With a bottom at 650 in a 600-high viewport at offset 1000, the new
      // offset is 1050.
      if (_selectionExtend == LogicalDirection.Forward)
      {
        selectionLocation.Y = _endHighlightArea.Bottom;

        //convert the selection location to scroll viewer space
        selectionLocation = (((FrameworkElement)this._PageWrappers[_endPageIndex].PageElement).Parent as UIElement).C1TransformToVisual(scrollViewer).Transform(selectionLocation);

        //if the selection extend down, we adjust the scroll viewer based on the location of the endPoint of selection:
        //the bottom of the selection should be in the viewport
        if (selectionLocation.Y > scrollViewer.ViewportHeight)
        {
          scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + selectionLocation.Y - scrollViewer.ViewportHeight);
        }
      }
      else
      {
        // When extending backward, the top of the start area is used instead. A top at -40 lowers
        // the offset by 40. X is still taken from the end area.
        selectionLocation.Y = _startHighlightArea.Top;

        //convert the selection location to scroll viewer space
        selectionLocation = (((FrameworkElement)this._PageWrappers[_startPageIndex].PageElement).Parent as UIElement).C1TransformToVisual(scrollViewer).Transform(selectionLocation);

        //if the selection extend up, we adjust the scroll viewer based on the location of the endPoint of selection:
        //the top of the selection should be in the viewport
        if (selectionLocation.Y < 0)
        {
          scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + selectionLocation.Y);
        }
      }
    }
    /// <summary>
    /// This method is used to support SelectByKeyBoard
    /// </summary>
    internal void MoveSelection(int tail, bool extend, ScrollViewer scrollViewer)
    {
      int pageNumber;
      Rect highlightedArea;

      if (!extend)
      {
        this.Select(tail, 0, out pageNumber, out highlightedArea, null);
      }
      else
      {
        int start = (_selectionExtend == LogicalDirection.Forward) ? _selectionStart : _selectionStart + _selectionLength;
        if (tail > start)
        {
          this.Select(start, tail - start, out pageNumber, out highlightedArea, null);

          _selectionExtend = LogicalDirection.Forward;
        }
        else
        {
          this.Select(tail, start - tail, out pageNumber, out highlightedArea, null);

          _selectionExtend = LogicalDirection.Backward;
        }
      }

      this.ScrollIntoView(scrollViewer);
    }
    /// <summary>
    /// Find page by point.
    /// </summary>
    private PdfPageWrapper GetPageFromPoint(Point point, C1ListViewerPanel scrollPanel)
    {
      PdfPageWrapper resultPage = null;
      double minDist = double.PositiveInfinity;

      foreach (var item in this._PageWrappers)
      {
        if (item.PageElement != null && item.PageElement.Parent != null)
        {
          //convert the current point from scroll viewer space to the page space
          var returnPoint = scrollPanel.C1TransformToVisual(item.PageElement).Transform(point);

          double dist = Distance(returnPoint, new Size(item.Width, item.Height));

          if (dist < minDist)
          {
            minDist = dist;
            resultPage = item;
          }
        }
      }

      return resultPage;
    }
    /// <summary>
    /// Get the character index in the sequence of all the characters of the document base on the point.
    /// </summary>
    internal int GetIndexFromPoint(Point point, C1ListViewerPanel scrollPanel)
    {
      PdfPageWrapper pageWrapper = GetPageFromPoint(point, scrollPanel);

      if (pageWrapper != null)
      {
        int startIndex = 0;

        for (int i = 0; i < _PageWrappers.Count && _PageWrappers[i].PageElement != pageWrapper.PageElement; i++)
        {
          startIndex += _PageWrappers[i].PdfPage.PageText.ToString().Length;
        }

        //convert the current point from scroll viewer space to the page space
        point = scrollPanel.C1TransformToVisual(pageWrapper.PageElement.Parent as UIElement).Transform(point);

        return startIndex + pageWrapper.PageElement.TextPage.GetIndexFromPage(point);
      }

      return 0;
    }
    /// <summary>
    /// Sums how far the point lies outside a size-sized rectangle at the origin on each axis. With
    /// point (-5, 130) and size 100×120, the result is 5 + 10 = 15; inside, it is 0.
    /// </summary>
    private static double Distance(Point point, Size size)
    {
      double x = point.X < 0 ? -point.X : Math.Max(point.X - size.Width, 0);
      double y = point.Y < 0 ? -point.Y : Math.Max(point.Y - size.Height, 0);

      return x + y;
    }
    #endregion IDocumentRenderer

    #region ClipBoard
    /// <summary>
    /// copy the selected text data to clipboard
    /// </summary>
    internal void ClipboardCopy()
    {
      // A null or empty selection is never put on the clipboard.
      try
      {
        string selectedText = this.GetSelectedText();
        if (!string.IsNullOrEmpty(selectedText))
        {
          Clipboard.SetText(selectedText);
        }
      }
      catch (System.Security.SecurityException)
      {
        //Collected those kinds of exceptions which are out of our control: If the Clipboard Text changes to null
      }
    }

    /// <summary>
    /// Reads only the main selection set, not the one kept for caller-supplied page lists.
    /// </summary>
    internal string GetSelectedText()
    {
      if (this._selectionHighlights != null)
      {
        return this._selectionHighlights.GetSelectionString();
      }

      return string.Empty;
    }

    #endregion ClipBoard

    /// <summary>
    /// The first set holds selections made on the document's own pages. The second holds selections
    /// made through Select with an explicit pages list, whose start and length are tracked
    /// separately.
    /// </summary>
    private PdfTextSelection _selectionHighlights = new PdfTextSelection();
    private PdfTextSelection _selectionHighlightsOfPages = new PdfTextSelection();

    internal List<PdfPageWrapper> _PageWrappers = new List<PdfPageWrapper>();
    /// <summary>
    /// _startHighlightArea and _endHighlightArea are mapped through a page's render transform by
    /// PaintHighlights. _startArea is the unmapped bounds of the first painted piece.
    /// </summary>
    private Rect _startHighlightArea = Rect.Empty;
    private Rect _endHighlightArea = Rect.Empty;
    private Rect _startArea = Rect.Empty;
    internal bool AutoContentRotation{get;set;}
    internal bool _contextMenuIsCompleted = true;
    private bool _isMouseInput = true;
    /// <summary>
    /// While true, the next non-empty painted piece becomes the start area and start page.
    /// </summary>
    private bool _first = true;

    #region own

    public Brush SelectionBackground { get; set; }

    public event EventHandler<RequestNavigateEventArgs> RequestNavigate;

    /// <summary>
    /// Suspending affects only the main loader, and clearing it resumes that loader through
    /// Continue. The link handler also checks this state.
    /// </summary>
    public bool IsLayoutSuspended
    {
      get { return _loader.IsSuspended; }
      set
      {
        _loader.IsSuspended = value;
        if (value == false)
        {
          _loader.Continue();
        }
      }
    }

    /// <summary>
    /// Holds contexts by page index. The indexer creates them on demand and nothing shown removes
    /// them.
    /// </summary>
    internal Dictionary<int, TorveRexPageContext> _cache = new Dictionary<int, TorveRexPageContext>();

    #endregion own

    #region IList<PdfPageContext> Members

    public int Count
    {
      get
      {
        // Becomes 0 once Close has set the parser to null.
        if (null == this._pdfParser)
          return 0;
        else
          return this._pdfParser.Pages.Count;
      }
    }

    public bool IsReadOnly
    {
      get { return true; }
    }

    /// <summary>
    /// Creates a context on first access, shares _loader with it and caches it. The callback finds
    /// the wrapper whose PdfPage is this same page object and stores the element there, which is
    /// how hit testing and selection reach rendered pages.
    /// </summary>
    public TorveRexPageContext this[int index]
    {
      get
      {
        TorveRexPageContext result;
        if (!this._cache.TryGetValue(index, out result))
        {
          var page = this._pdfParser.Pages[index];
          result = new TorveRexPageContext(page, this._loader);
          result.AfterPdfPageElementInit = pageElement =>
          {
            var pw = _PageWrappers.FirstOrDefault(x => x.PdfPage == page);
            pw.PageElement = pageElement;
          };
          this._cache[index] = result;
        }
        return result;
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    #endregion IList<PdfPageContext> Members

    #region TextContainer
    public string Text
    {
      get
      {
        // Built once by concatenating every page's text in page order. All document-wide offsets
        // in this class count into this string. Setting null makes the next read rebuild it.
        if (this._text == null)
        {
          StringBuilder sb = new StringBuilder();
          foreach (var page in this._pdfParser.Pages)
          {
            sb.Append(page.PageText);
          }
          this._text = sb.ToString();
        }
        return this._text;
      }
      set
      {
        _text = value;      
      }
    }

    /// <summary>
    /// Gets an index of starting highlihgted text.
    /// </summary>
    /// <remarks>To select text use Select method.</remarks>
    /// <see cref="Select"/>
    public int SelectionStart
    {
      get
      {
        return this._selectionStart;
      }
    }

    /// <summary>
    /// Gets length of highlihgted text.
    /// </summary>
    /// <remarks>To select text use Select method.</remarks>
    /// <see cref="Select"/>
    public int SelectionLength
    {
      get
      {
        return this._selectionLength;
      }
    }
    
    /// <summary>
    /// After construction this only forwards to the parser.
    /// </summary>
    public bool FastMode { set { this._pdfParser.FastMode = value; } }

    #endregion TextContainer

    public event EventHandler<PreparingPageEventArgs> PreparingPage;

    private void OnPreparingPage(object sender, PreparingPageEventArgs e)
    {
      if (null != this.PreparingPage)
      {
        // Re-raised with this document as sender rather than the loader.
        this.PreparingPage(this, e);
      }
    }

    public event EventHandler<PreparedPageEventArgs> PreparedPage;

    private void OnPreparedPage(object sender, PreparedPageEventArgs e)
    {
      if (null != this.PreparedPage)
      {
        this.PreparedPage(this, e);
      }
    }

    private string _text;
    private int _selectionStart;
    private int _selectionLength;
    private int _selectionStartOfPages;
    private int _selectionLengthOfPages;

    public event EventHandler<ParsingErrorEventArgs> ParsingError;

    internal void OnParsingError(object sender, ParsingErrorEventArgs e)
    {
      if (null != this.ParsingError)
      {
        this.ParsingError(this, e);
      }
    }

    internal PdfParser _pdfParser;
    internal PdfPageLoader _loader;
    internal PdfPageLoader _operationLoader;
    internal PdfPageLoader _parsePageLoader;

    /// <summary>
    /// Clears the target set and stores start and length in the pair that matches it. Each page's
    /// text length is subtracted from start until start falls inside a page. That page is painted
    /// and length drops by the characters left on it. With page lengths 100, 50 and 80, Select(130,
    /// 60) shifts to 30 on page 1, paints it, leaves 40, then paints 40 on page 2. pageNumber is
    /// the last page reached.
    /// </summary>
    public void Select(int start, int length, out int pageNumber, out Rect highlightedArea, IList<FrameworkElement> pages = null)
    {
      this.ClearHighlights(pages != null);

      if (pages == null)
      {
        this._selectionStart = start;
        this._selectionLength = length;
      }
      else
      {
        this._selectionStartOfPages = start;
        this._selectionLengthOfPages = length;
      }

      pageNumber = -1;
      highlightedArea = Rect.Empty;
      int startPage = 0;
      PdfPageElement currentPageElement = null;

      // pages, when given, are walked in their own order and count.
      for (int i = 0; i < (pages == null ? _pdfParser.Pages.Count : pages.Count) && length > 0; i++)
      {
        PdfPage p = pages == null ? this._pdfParser.Pages[i] : (pages[i] as PdfPageElement)._page;

        int pageLength = p.PageText.ToString().Length;

        if (start < pageLength)
        {
          // A page context with no element yet is not painted, but its characters still count
          // against length.
          currentPageElement = pages == null ? this[i].Page as PdfPageElement : pages[i] as PdfPageElement;
          pageNumber = i;

          if (currentPageElement != null)
          {
            PaintHighlights(currentPageElement, start, length, pageNumber, out highlightedArea, pages != null);
          }

          length -= pageLength - start;
        }

        start = Math.Max(start - pageLength, 0);
        startPage += pageLength;
      }
      if (pageNumber > -1)
      {
        this._endPageIndex = pageNumber;
      }
      // Because every Select ends here, the first piece painted by the next call becomes its start
      // area.
      this._first = true;
    }

    private void ClearHighlights(bool isSpecializedPages = false)
    {
      // The flag chooses between the document set and the caller-pages set, the same way
      // PaintHighlights does.
      var pageHighlights = isSpecializedPages ? this._selectionHighlightsOfPages : this._selectionHighlights;
      pageHighlights.ClearSelection();
    }

    /// <summary>
    /// Adds one path per page element, filled with the current SelectionBackground and placed at
    /// z-index 100 above the page content. Later changes to SelectionBackground do not touch paths
    /// that already exist.
    /// </summary>
    private void InitializeSelectionPath(PdfPageElement pageElement)
    {
      if (pageElement.selectionPath == null)
      {
        pageElement.selectionPath = new System.Windows.Shapes.Path();
        pageElement.selectionPath.Fill = this.SelectionBackground;
        Canvas.SetZIndex(pageElement.selectionPath, 100);
        pageElement.selectionPath.StrokeThickness = 0;
        pageElement.Children.Add(pageElement.selectionPath);
      }
    }

    /// <summary>
    /// Adds each non-empty piece of the page range to the chosen set while tracking its horizontal
    /// extent. The last piece, mapped through the render transform, becomes _endHighlightArea. The
    /// returned area runs from minLeft to maxRight across, and from the start area's top to the
    /// last piece's bottom down.
    /// </summary>
    private void PaintHighlights(PdfPageElement pageElement, int selectionStart, int selectionLength, int pageIndex, out Rect highlightedArea, bool isSpecializedPages = false)
    {
      InitializeSelectionPath(pageElement);
      Rect currentHighlightedArea = Rect.Empty;
      highlightedArea = new Rect();
      double maxRight = 0;
      double minLeft = 0;
      PdfTextPage textPage = pageElement.TextPage;
      var pageHighlights = isSpecializedPages ? this._selectionHighlightsOfPages : this._selectionHighlights;

      foreach (var selection in textPage.GetTextSelections(selectionStart, selectionLength, this.SelectionBackground, pageElement))
      {
        if (!selection.IsEmpty())
        {
          currentHighlightedArea = selection.GetSelectionBoundingRect();
          pageHighlights.AddSelection(pageIndex, selection, pageElement.selectionPath);
          // Only the first piece since _first was reset seeds _startArea, _startPageIndex and
          // minLeft. Otherwise minLeft begins at 0.
          if (_first)
          {
            this._startArea = currentHighlightedArea;
            this._startPageIndex = pageIndex;
            minLeft = currentHighlightedArea.Left;
            this._first = false;
          }
          if (currentHighlightedArea.Right > maxRight)
          {
            maxRight = currentHighlightedArea.Right;
          }
          if (currentHighlightedArea.Left < minLeft)
          {
            minLeft = currentHighlightedArea.Left;
          }
        }
      }

      if (!currentHighlightedArea.IsEmpty)
      {
        highlightedArea = pageElement.RenderTransform.TransformBounds(currentHighlightedArea);
        this._startHighlightArea = pageElement.RenderTransform.TransformBounds(this._startArea);
        this._endHighlightArea = highlightedArea;
        Point endPoint = pageElement.RenderTransform.Transform(new Point(maxRight, 0));
        Point endStartPoint = pageElement.RenderTransform.Transform(new Point(minLeft, 0));
        highlightedArea = new Rect(new Point(endStartPoint.X, this._startHighlightArea.Y), new Point(endPoint.X, highlightedArea.Bottom));
      }
      else
      {
        highlightedArea = new Rect();
      }
    }

    private int _startPageIndex = 0;
    private int _endPageIndex = 0;
    internal LogicalDirection _selectionExtend = LogicalDirection.Forward;
    private void OnRequestNavigate(RequestNavigateEventArgs requestNavigateEventArgs)
    {
      if (null != this.RequestNavigate)
      {
        this.RequestNavigate(this, requestNavigateEventArgs);
      }
    }

    /// <summary>
    /// With no number, it returns the full page list; otherwise it returns a one-element list taken
    /// from a new PdfPagesList at that index.
    /// </summary>
    public IList<FrameworkElement> GetPages(int? pageNumber)
    {
      if (pageNumber == null)
      {
        return new PdfPagesList(_pdfParser);
      }
      else
      {
        return new List<FrameworkElement>() { new PdfPagesList(_pdfParser)[pageNumber.Value] };
      }
    }

    #region BlackOut Blackout Actions.
    /// <summary>
    /// Finds every case-insensitive occurrence of each word in Text. Because start advances by only
    /// 1, overlapping matches are found too. Each document offset is split across pages the same
    /// way Select does it, and characters are blanked only on pages whose context reports loaded.
    /// Text itself is not changed.
    /// </summary>
    internal void ReplaceBlackoutwords(string[] blackoutWords)
    {
      string pdfText = Text;
      for (int i = 0; i < blackoutWords.Length; i++)
      {
        string blackoutWord = blackoutWords[i];
        int start = 0;

        while ((start = pdfText.IndexOf(blackoutWord, start, StringComparison.OrdinalIgnoreCase)) > -1)
        {
          //Replace here
          int selectionStart = start;

          //Replace all the occurrences in all the pages.
          for (int selectionLength = blackoutWord.Length, j = 0; j < _pdfParser.Pages.Count && selectionLength > 0; j++)
          {
            // For the word "abc" with page lengths 100 and 50, a match at 98 blanks local 98 and
            // 99 on page 0, leaving length 1, then local 0 on page 1.
            int nextPageStart = _pdfParser.Pages[j].PageText.Length;

            // Each page walked gets a context created and cached by the indexer, whether or not it
            // is loaded.
            var currentPage = this[j];
            if (selectionStart < nextPageStart)
            {
              if (currentPage.IsPageLoaded)
              {
                PdfPageElement currentPageElement = this[j].Page as PdfPageElement;
                this.ReplaceBlackoutWordsCore(currentPageElement, selectionStart, selectionLength);
              }

              selectionLength -= (nextPageStart - selectionStart);
            }

            selectionStart = Math.Max(selectionStart - nextPageStart, 0);
          }

          start++;
        }
      }
    }

    /// <summary>
    /// TextBlockIndex maps each TextBlock to its starting offset in the page text, and its key
    /// order is taken as block order. A block ends where the next one starts, or at its own start
    /// plus its text length if it is the last.
    /// </summary>
    internal void ReplaceBlackoutWordsCore(PdfPageElement pageElement, int selectionStart, int selectionLength)
    {
      var textBlockIndex = pageElement.TextBlockIndex;
      var indexKeys = textBlockIndex.Keys.ToList();

      foreach (KeyValuePair<TextBlock, int> tbPair in textBlockIndex)
      {
        TextBlock tb = tbPair.Key;
        int tbStartPosition = tbPair.Value;
        string text = tb.Text;
        int nextIndex = indexKeys.IndexOf(tb) == indexKeys.Count - 1 ?
                          tbStartPosition + text.Length : textBlockIndex[indexKeys[indexKeys.IndexOf(tb) + 1]]; //next index or end of text

        if (tbStartPosition < selectionStart + selectionLength && (selectionStart < nextIndex))
        {
          // Clips the selection to this block. For a block at 40 with 11 characters and a
          // selection of 45 with length 4, it blanks block characters 5 to 8.
          int toHighlight = Math.Max(selectionStart - tbStartPosition, 0);
          int toHighlightLength = Math.Min(selectionStart + selectionLength - tbStartPosition, text.Length) - toHighlight;

          if (toHighlight >= 0)
          {
            this.BlackoutTextBlock(tb, toHighlight, toHighlightLength);
          }
        }

        // Blocks are visited in offset order, so the loop stops once a block starts past the
        // selection end.
        if (tbStartPosition > selectionStart + selectionLength)
        {
          break;
        }
      }
    }

    /// <summary>
    /// Replaces up to count characters from start with spaces and stops at the end of the text. The
    /// length is kept, so the offsets of later blocks stay valid. A count of 0 or less changes
    /// nothing.
    /// </summary>
    private void BlackoutTextBlock(TextBlock textBlock, int start, int count)
    {
      char[] chars = textBlock.Text.ToCharArray();
      for (int i = start; i < start + count; i++)
      {
        if (i == chars.Length)
          break;
        chars[i] = ' ';
      }

      textBlock.Text = new String(chars);
    }
    #endregion

    #region IList<PdfPageContext> Members

    /// <summary>
    /// Only Count, the indexer getter and enumeration are supported. Every other IList member
    /// throws.
    /// </summary>
    public int IndexOf(TorveRexPageContext item)
    {
      throw new NotSupportedException();
    }

    public void Insert(int index, TorveRexPageContext item)
    {
      throw new NotSupportedException();
    }

    public void Add(TorveRexPageContext item)
    {
      throw new NotSupportedException();
    }

    public bool Contains(TorveRexPageContext item)
    {
      throw new NotSupportedException();
    }

    public void CopyTo(TorveRexPageContext[] array, int arrayIndex)
    {
      throw new NotSupportedException();
    }

    public bool Remove(TorveRexPageContext item)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Creates every missing context and returns an enumerator over a snapshot list. The
    /// non-generic enumerator yields them lazily instead.
    /// </summary>
    IEnumerator<TorveRexPageContext> IEnumerable<TorveRexPageContext>.GetEnumerator()
    {
      var result = new List<TorveRexPageContext>();
      for (int i = 0; i < this.Count; i++)
      {
        result.Add(this[i]);
      }

      return result.GetEnumerator();
    }

    public void RemoveAt(int index)
    {
      throw new NotSupportedException();
    }

    public void Clear()
    {
      throw new NotSupportedException();
    }

    #endregion IList<PdfPageContext> Members

    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator()
    {
      for (int i = 0; i < this.Count; i++)
      {
        yield return this[i];
      }
    }

    #endregion IEnumerable Members

    /// <summary>
    /// Print settings read by PrintDocument to choose the Print overload.
    /// </summary>
    private PrinterFallbackSettings _fallBackSettings;
    private bool _useDefaultPrinter;
    internal PrinterFallbackSettings FallBackSettings
    {
      get
      {
        return _fallBackSettings;
      }
      set
      {
        _fallBackSettings = value;
      }
    }
    internal bool UseDefaultPrinter
    {
      get
      {
        return _useDefaultPrinter;
      }
      set
      {
        _useDefaultPrinter = value;
      }
    }

    /// <summary>
    /// Gets the character index in the sequence of all the characters of the document base on the viewport start.
    /// </summary>
    internal int GetViewportStart(ScrollViewer scrollViewer)
    {
      int startIndex = 0;

      foreach (PdfPageWrapper pageWrapper in _PageWrappers)
      {
        if (pageWrapper.PageElement != null)
        {
          try
          {
            if (pageWrapper.PageElement.Parent != null)
            {
              //get the highlited area in scrollViewer space
              Rect highlitedArea = pageWrapper.PageElement.TransformToVisual(scrollViewer).TransformBounds(new Rect(new Point(0, 0), pageWrapper.PageElement.RenderSize));
              highlitedArea.Intersect(new Rect(new Point(0, 0), scrollViewer.RenderSize));

              //if the page located in viewport
              if (!highlitedArea.IsEmpty)
              {
                foreach (var kvPair in pageWrapper.PdfPage.PdfTextPage.CharObjects)
                {
                  if (kvPair.Value.UIElement != null)
                  {
                    //note that the result of transforming an empty Point is the translation for the transform. 
                    var point = kvPair.Value.UIElement.TransformToVisual(scrollViewer).Transform(new Point());
                    if (point.Y >= 0)
                    {
                      return startIndex + kvPair.Key;
                    }
                  }
                }
              }
            }
          }
          catch (Exception)
          {
            return startIndex;
          }
        }

        startIndex += pageWrapper.PdfPage.PageText.ToString().Length;
      }

      return 0;
    }
    internal void SaveDocument(Stream stream)
    {
      //save always original doc stram {it can be blackouted},
      //because new doc stream creates new content stream and copy all other (fonts, images) by creating of new xref-tables
      var memoryStream = this._pdfParser.DocumentStream;
      // Rewound so the copy starts from the beginning whatever earlier reads left the position at.
      memoryStream.Position = 0;

      Util.CopyTo(memoryStream, stream);
    }
    internal void PrintDocument(string documentName)
    {
      // Nothing is printed for a document with zero pages.
      if (this._pdfParser.Pages.Count == 0)
      {
        return;
      }

      PrintDocument pd = new PrintDocument();
      int page = 0;

      // Each callback builds a fresh element for the current page and loads it fully. It presents
      // the element at the printable size, honouring AutoContentRotation. The captured page
      // counter is advanced on each call, and HasMorePages turns false after the last page.
      pd.PrintPage += (s, e) =>
      {
        PdfPageElement p = new PdfPageElement(this._pdfParser.Pages[page]);
        p.LoadHeader();
        p.ContinueLoadingCommands(TimeSpan.Zero);
        p.LoadAnnotations();

        Size printableSize = e.PrintableArea;
        PrintPageVisual presenter = new PrintPageVisual(p, printableSize, this.AutoContentRotation);

        e.PageVisual = presenter;
        e.HasMorePages = (page = page + 1) < this._pdfParser.Pages.Count;
      };
      // The three-argument Print is used only when fallback settings are present.
      if (FallBackSettings != null)
      {
        pd.Print(documentName, FallBackSettings, UseDefaultPrinter);
      }
      else
      {
        pd.Print(documentName);
      }
    }
    /// <summary>
    /// Releases the parser's page list, then every wrapper's page and element, then every context.
    /// After that it detaches the loader handlers, cancels the loaders, disposes the parser and
    /// sets it to null. Members that use _pdfParser cannot be used afterwards.
    /// </summary>
    public void Close()
    {
      if (this._pdfParser._pages != null)
      {
        this._pdfParser._pages.Clear();
      }

      foreach (var item in this._PageWrappers)
      {
        if (item.PdfPage != null)
        {
          item.PdfPage.Close();
          item.PdfPage = null;
        }
        if (item.PageElement != null)
        {
          item.PageElement.Close();
          item.PageElement.Children.Clear();
          item.PageElement = null;
        }
      }
      this._PageWrappers.Clear();

      foreach (TorveRexPageContext item in this)
      {
        item.Close();
      }

      this._loader.PreparedPage -= OnPreparedPage;
      this._loader.PreparingPage -= OnPreparingPage;
      this._loader.Cancel();

      this._operationLoader.PreparingPage -= OnPreparingPage;
      this._operationLoader.Cancel();
      this._parsePageLoader.PreparedPage -= OnPreparedPage;
      this._parsePageLoader.Cancel();

      this._pdfParser.Dispose();
      this._pdfParser = null;
    }
  }
}
