/*
 * Wraps a parsed PDF as a read-only list of page contexts for a viewer and adds text selection,
 * highlighting, link navigation, blackout, saving and printing on top of it. The constructor
 * parses the stream, creates three page loaders whose prepare events are re-raised by this object,
 * and builds one wrapper per page. The indexer creates page contexts lazily, and their init
 * callback stores each page element in its wrapper; selection and hit-testing only see pages whose
 * element has been stored and placed in the visual tree. Selection positions are global character
 * indexes into the page texts joined in page order, and each method maps them to pages by
 * subtracting page text lengths in turn. Input handling reads ScrollPanel and ScrollViewer from
 * the viewer, so AddEvents needs the viewer's page list to exist, and RemoveEvents needs AddEvents
 * to have run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Security;
using Clipboard = System.Windows.Clipboard;
using System.Windows.Interop;
using System.IO;

namespace C1.WPF.PdfViewer
{
    internal class TorveRexDocument : IList<TorveRexPageContext>
    {
        internal bool AutoContentRotation { get; set; }
        internal string CurrentDir { get; set; }
        /// <summary>
        /// Page contexts keyed by page index, filled on first indexer access; nothing in this class
        /// removes entries.
        /// </summary>
        private Dictionary<int, TorveRexPageContext> _cache = new Dictionary<int, TorveRexPageContext>();
        internal PdfParser _pdfParser;
        /// <summary>
        /// Main loader handed to every page context; its IsSuspended flag also blocks link
        /// navigation and backs IsLayoutSuspended.
        /// </summary>
        private PdfPageLoader _loader;
        /// <summary>
        /// Joined text of all pages, built lazily by Text; ReplaceBlackoutwords searches this
        /// string.
        /// </summary>
        private string _text;
        /// <summary>
        /// Global start and length of the viewer selection, written by Select when no page list is
        /// given.
        /// </summary>
        private int _selectionStart;
        private int _selectionLength;
        /// <summary>
        /// Same pair for selections made by Select over an explicit page list, kept apart from the
        /// viewer selection.
        /// </summary>
        private int _selectionStartOfPages;
        private int _selectionLengthOfPages;
        /// <summary>
        /// Re-raises only PreparingPage, while _parsePageLoader re-raises only PreparedPage.
        /// </summary>
        internal PdfPageLoader _operationLoader;
        internal PdfPageLoader _parsePageLoader;
        /// <summary>
        /// Highlight set of the viewer selection; GetSelectedText reads from this one only.
        /// </summary>
        private PdfTextSelection _selectionHighlights = new PdfTextSelection();
        private PdfTextSelection _selectionHighlightsOfPages = new PdfTextSelection();
        /// <summary>
        /// One wrapper per parser page in the same order, so a wrapper's list index equals its page
        /// index; PageElement stays null until the page element is initialised.
        /// </summary>
        private List<PdfPageWrapper> _PageWrappers = new List<PdfPageWrapper>();
        /// <summary>
        /// Start and end highlight rectangles after the page render transform, read by
        /// ScrollIntoView to find the selection ends.
        /// </summary>
        private Rect _startHighlightArea = Rect.Empty;
        private Rect _endHighlightArea = Rect.Empty;
        /// <summary>
        /// Which end of the selection moves: Forward keeps the anchor at _selectionStart, Backward
        /// keeps it at start plus length.
        /// </summary>
        private LogicalDirection _selectionExtend;
        /// <summary>
        /// First highlight rectangle of the current Select, before the render transform.
        /// </summary>
        private Rect _startArea = Rect.Empty;
        private TorveRexViewer _viewer;
        private int _startPageIndex = 0;
        private int _endPageIndex = 0;
        private C1TapHelper _tapHelper;
        private C1DragHelper _dragHelper;
        private C1DragHelper _thumbStartDragHelper;
        private C1DragHelper _thumbEndDragHelper;
        private bool _contextMenuIsCompleted = true;
        private bool _isMouseInput = true;
        /// <summary>
        /// True until PaintHighlights records the first highlighted portion; Select sets it back to
        /// true after every pass so the next one records a new start.
        /// </summary>
        private bool _first = true;

        public TorveRexDocument(Stream stream, string password, TorveRexViewer viewer, RenderMode renderMode, Action<object, ParsingErrorEventArgs> parsingErrorAction = null, Func<int, bool> isPageInViewport = null, bool fastMode = true, Action<int, double, bool, ViewMode?> goToDestinationAction = null)
        {
            _pdfParser = new PdfParser(password, parsingErrorAction);
            _pdfParser.FastMode = fastMode;
            // FastMode is assigned before Parse is called, so the parse runs with it set.
            _pdfParser.Parse(stream);
            _pdfParser.RenderMode = renderMode;
            _loader = new PdfPageLoader(isPageInViewport);
            // The main loader forwards both events; the other two forward one each.
            _loader.PreparingPage += OnPreparingPage;
            _loader.PreparedPage += OnPreparedPage;
            _operationLoader = new PdfPageLoader(isPageInViewport);
            _operationLoader.PreparingPage += OnPreparingPage;
            _parsePageLoader = new PdfPageLoader(isPageInViewport);
            _parsePageLoader.PreparedPage += OnPreparedPage;
            _viewer = viewer;
            // Handles link activation from the parser; nothing happens while the main loader is
            // suspended.
            _pdfParser.NavigateLink += (s, e) =>
            {
                // Any exception inside the handler is caught and dropped.
                try
                {
                    if (_loader.IsSuspended)
                    {
                        return;
                    }
                    Uri url = null;
                    if (!string.IsNullOrEmpty(e.Uri))
                    {
                        try
                        {
                            // An absolute URI string parses here; a relative one throws and falls
                            // to the catch.
                            url = new Uri(e.Uri);
                        }
                        catch
                        {
                            // Outside a browser host and with CurrentDir set, a relative URI is
                            // joined to CurrentDir as a file URI; otherwise url stays null.
                            if (BrowserInteropHelper.IsBrowserHosted == false && !string.IsNullOrEmpty(CurrentDir))
                            {
                                url = new Uri("file://" + CurrentDir + e.Uri);
                            }
                        }
                    }
                    else if (e.PageIndex > -1)
                    {
                        // An internal destination passes its zero-based page index plus one, with
                        // the target top offset and view mode.
                        goToDestinationAction.Invoke(e.PageIndex + 1, e.TopOffset, false, e.PageViewMode);
                    }
                    // Raised in every non-suspended case, with url null for internal links and for
                    // URIs that could not be built.
                    OnRequestNavigate(new RequestNavigateEventArgs(string.Empty, url));
                }
                catch
                { }
            };
            // Builds the wrappers in parser order so Select, the cache and _PageWrappers share one
            // page index.
            for (int i = 0; i < _pdfParser.Pages.Count; i++)
            {
                var wrapper = new PdfPageWrapper();
                wrapper.PdfPage = _pdfParser.Pages[i];
                this._PageWrappers.Add(wrapper);
            }
        }

        /// <summary>
        /// The helpers are created once and reused, but the handlers are added on every call, so
        /// calling AddEvents twice subscribes each handler twice.
        /// </summary>
        private void AttachEvents()
        {
            if (this._tapHelper == null)
            {
                this._tapHelper = new C1TapHelper(this.ScrollPanel, false);
            }
            this.ScrollPanel.MouseLeftButtonDown += ScrollViewer_MouseLeftButtonDown;
            this._tapHelper.DoubleTapped += OnDoubleTapped;
            if (this._dragHelper == null)
            {
                this._dragHelper = new C1DragHelper(this.ScrollPanel, C1DragHelperMode.TranslateXY, 1d, false, false, false, false);
            }
            this._dragHelper.DragDelta += OnDragDelta;
        }

        /// <summary>
        /// Needs AddEvents to have run first, since it dereferences the tap and drag helpers.
        /// </summary>
        public void RemoveEvents()
        {
            this.ScrollPanel.MouseLeftButtonDown -= ScrollViewer_MouseLeftButtonDown;
            this._tapHelper.DoubleTapped -= OnDoubleTapped;
            this._dragHelper.DragDelta -= OnDragDelta;
        }

        /// <summary>
        /// A left click puts a zero-length selection at the clicked character, or with Shift held
        /// extends the selection from its anchor to that character.
        /// </summary>
        private void ScrollViewer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var point = e.GetPosition(this.ScrollPanel);

            this.MoveSelection(GetIndexFromPoint(point), KeyboardUtil.Shift);
        }

        internal void AddEvents()
        {
            this.AttachEvents();
        }

        /// <summary>
        /// Only touch double taps react; the word under the finger is added to the current
        /// highlights without clearing them and without changing SelectionStart or SelectionLength.
        /// </summary>
        private void OnDoubleTapped(object sender, C1TappedEventArgs e)
        {
            if (e.PointerDeviceType == C1PointerDeviceType.Touch)
            {
                e.Handled = true;
                var point = e.GetPosition(this.ScrollPanel);
                SelectSingleTextBlock(point, false);
            }
        }

        /// <summary>
        /// A touch drag always extends the selection to the character under the finger, then
        /// scrolls when the finger is at or past a viewer edge.
        /// </summary>
        private void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            if (e.PointerDeviceType == C1PointerDeviceType.Touch)
            {
                var point = e.GetPosition(this.ScrollPanel);
                MoveSelection(GetIndexFromPoint(point), true);

                var containerPoint = e.GetPosition(this.ScrollViewer);
                this.MoveScrollViewer(containerPoint);
            }
        }

        /// <summary>
        /// Each step is 1% of the viewport: with a height of 800 the vertical step dy is 8.
        /// Vertical and horizontal checks run independently, so one call can scroll both ways.
        /// </summary>
        private void MoveScrollViewer(Point point)
        {
            var dy = this.ScrollViewer.ViewportHeight * 1 / 100;
            var dx = this.ScrollViewer.ViewportWidth * 1 / 100;

            // At or below the bottom edge, asks to show a rectangle from the current offset that
            // is one step taller than the viewport.
            if (this.ScrollViewer.ViewportHeight <= point.Y)
            {
                Rect rc = new Rect()
                {
                    Y = this.ScrollViewer.VerticalOffset,
                    X = this.ScrollViewer.HorizontalOffset,
                    Height = this.ScrollViewer.ViewportHeight + dy,
                    Width = this.ScrollViewer.ViewportWidth
                };

                this.ScrollViewer.ScrollIntoView(rc);
            }

            else if (point.Y <= 0 && this.ScrollViewer.VerticalOffset - dy > 0)
            {
                Rect rc = new Rect()
                {
                    Y = this.ScrollViewer.VerticalOffset - dy,
                    X = this.ScrollViewer.HorizontalOffset,
                    Height = this.ScrollViewer.ViewportHeight,
                    Width = this.ScrollViewer.ViewportWidth
                };

                this.ScrollViewer.ScrollIntoView(rc);
            }

            // At or past the right edge the rectangle is one step wider; at or left of the left
            // edge it starts one step further left.
            if (this.ScrollViewer.ViewportWidth <= point.X)
            {
                Rect rc = new Rect()
                {
                    Y = this.ScrollViewer.VerticalOffset,
                    X = this.ScrollViewer.HorizontalOffset,
                    Height = this.ScrollViewer.ViewportHeight,
                    Width = this.ScrollViewer.ViewportWidth+ dx
                };

                this.ScrollViewer.ScrollIntoView(rc);
            }

            else if (point.X <= 0 && this.ScrollViewer.HorizontalOffset - dx > 0)
            {
                Rect rc = new Rect()
                {
                    Y = this.ScrollViewer.VerticalOffset,
                    X = this.ScrollViewer.HorizontalOffset - dx,
                    Height = this.ScrollViewer.ViewportHeight,
                    Width = this.ScrollViewer.ViewportWidth
                };

                this.ScrollViewer.ScrollIntoView(rc);
            }
        }

        /// <summary>
        /// Word hit-test: finds the nearest realized page, moves the point into the space of the
        /// page element's parent, and makes sure the element has a selection path.
        /// </summary>
        private void SelectSingleTextBlock(Point point, bool isTouch)
        {
            var pageWrapper = GetPageFromPoint(point);
            if (pageWrapper == null)
            {
                return;
            }
            point = this.ScrollPanel.C1TransformToVisual(pageWrapper.PageElement.Parent as UIElement).Transform(point);
            var pageElement = pageWrapper.PageElement;
            // Must run before AddSelection, which draws into pageElement.selectionPath.
            InitializeSelectionPath(pageElement);

            var word = pageWrapper.PageElement.TextPage.GetWordFromPosition(point);

            if (word != null)
            {
                if (isTouch)
                {
                    ClearHighlights();
                }
                int pageIndex = this._PageWrappers.IndexOf(pageWrapper);
                // The word bounds go through the inverse render transform, the reverse of what
                // PaintHighlights applies to its rectangles, so both kinds of highlight share one
                // coordinate space.
                var highlightPortionRect = pageElement.RenderTransform.Inverse.TransformBounds(word.BoundingRect);
                this._selectionHighlights.AddSelection(pageIndex, new TextSelection(word.Chars, highlightPortionRect), pageElement.selectionPath);
            }
        }

        /// <summary>
        /// Scrolls vertically so the moving end of the selection is visible; it does nothing for an
        /// empty selection or when either end page is out of the visual tree.
        /// </summary>
        private void ScrollIntoView()
        {
            if ((_selectionLength == 0) || (_PageWrappers[_startPageIndex].PageElement.Parent == null) || (_PageWrappers[_endPageIndex].PageElement.Parent == null))
            {
                return;
            }
            Point p = new Point();
            // _endHighlightArea is already in the parent's space, so it is mapped once more from
            // the parent into ScrollViewer coordinates.
            p.X = _endHighlightArea.Right;
            if (_selectionExtend == LogicalDirection.Forward)
            {
                p.Y = _endHighlightArea.Bottom;
                p = (_PageWrappers[_endPageIndex].PageElement.Parent as UIElement).C1TransformToVisual(this.ScrollViewer).Transform(p);
                // Forward: if the bottom of the end highlight lies below the viewport, scroll down
                // by the overshoot. With a viewport of 600 and p.Y 650, the offset grows by 50.
                if (p.Y > this.ScrollViewer.ViewportHeight)
                {
                    this.ScrollViewer.ScrollToVerticalOffset(this.ScrollViewer.VerticalOffset + p.Y - this.ScrollViewer.ViewportHeight);
                }
            }
            else
            {
                p.Y = _startHighlightArea.Top;
                p = (_PageWrappers[_startPageIndex].PageElement.Parent as UIElement).C1TransformToVisual(this.ScrollViewer).Transform(p);
                // Backward: if the top of the start highlight lies above the viewport, scroll up
                // by that amount; p.Y -30 lowers the offset by 30.
                if (p.Y < 0)
                {
                    this.ScrollViewer.ScrollToVerticalOffset(this.ScrollViewer.VerticalOffset + p.Y);
                }
            }
        }

        /// <summary>
        /// tail is a global character index. Without extend it places a zero-length caret there;
        /// with extend it selects between tail and the anchor left by the previous move.
        /// </summary>
        private void MoveSelection(int tail, bool extend)
        {
            int start;
            Rect highlightArea;
            if (!extend)
            {
                Select(tail, 0, out start, out highlightArea);
            }
            else
            {
                // Anchor example: start 10, length 5, Forward gives anchor 10. Tail 20 selects
                // (10, 10) Forward; tail 4 selects (4, 6) Backward, whose anchor is again 4 + 6 =
                // 10. A tail equal to the anchor takes the Backward branch with length 0.
                int oldDownPoint = _selectionExtend == LogicalDirection.Forward ? _selectionStart : _selectionStart + _selectionLength;
                if (tail > oldDownPoint)
                {
                    this.Select(oldDownPoint, tail - oldDownPoint, out start, out highlightArea);
                    _selectionExtend = System.Windows.Documents.LogicalDirection.Forward;
                }
                else
                {
                    this.Select(tail, oldDownPoint - tail, out start, out highlightArea);
                    _selectionExtend = System.Windows.Documents.LogicalDirection.Backward;
                }
            }
            ScrollIntoView();
        }

        /// <summary>
        /// Returns the realized page nearest the point by the Distance metric, and null when no
        /// page element is in the visual tree. On a tie the earlier page wins, since only a
        /// strictly smaller distance replaces the result.
        /// </summary>
        private PdfPageWrapper GetPageFromPoint(Point point)
        {
            PdfPageWrapper result = null;
            var distance = double.PositiveInfinity;

            foreach (var pageWrapper in this._PageWrappers)
            {
                if (pageWrapper.PageElement != null && pageWrapper.PageElement.Parent != null)
                {
                    // Moves the point into the page element's own coordinates so it can be
                    // compared with the page's 0..Width and 0..Height box.
                    Point p = this.ScrollPanel.C1TransformToVisual(pageWrapper.PageElement).Transform(point);
                    var currentDistance = Distance(p, new Size(pageWrapper.Width, pageWrapper.Height));
                    if (currentDistance < distance)
                    {
                        distance = currentDistance;
                        result = pageWrapper;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Turns a panel point into a global character index: the text lengths of the pages before
        /// the hit page, plus the index inside that page. With page lengths 120 and 80 and in-page
        /// index 5 on the third page, the result is 205. Returns 0 when no page is realized.
        /// </summary>
        private int GetIndexFromPoint(Point point)
        {
            var page = GetPageFromPoint(point);

            if (page != null)
            {
                int index = 0;
                int count = this._PageWrappers.Count;
                // Stops at the first wrapper holding the same element as the hit page, adding up
                // the lengths of all earlier pages.
                for (int i = 0; i < count && this._PageWrappers[i].PageElement != page.PageElement; i++)
                {
                    index += this._PageWrappers[i].PdfPage.PageText.ToString().Length;
                }

                point = this.ScrollPanel.C1TransformToVisual(page.PageElement.Parent as UIElement).Transform(point);
                return index + page.PageElement.TextPage.GetIndexFromPage(point);
            }
            return 0;
        }

        /// <summary>
        /// How far the point lies outside a box from (0,0) to size, per axis, summed. It is 0
        /// inside the box. For size 100x200, (-10, 50) gives 10 and (150, 250) gives 50 + 50 = 100.
        /// </summary>
        private static double Distance(Point point, Size size)
        {
            var x = point.X < 0 ? -point.X : Math.Max(point.X - size.Width, 0);
            var y = point.Y < 0 ? -point.Y : Math.Max(point.Y - size.Height, 0);

            return x + y;
        }

        /// <summary>
        /// Copies only non-empty text; a SecurityException from the clipboard is caught, and the
        /// copy then does nothing.
        /// </summary>
        internal void ClipboardCopy()
        {
            try
            {
                string text = GetSelectedText();
                if (!string.IsNullOrEmpty(text))
                {
                    Clipboard.SetText(text);
                }
            }
            catch (SecurityException)
            {
            }
        }

        internal string GetSelectedText()
        {
            if (_selectionHighlights != null)
            {
                return _selectionHighlights.GetSelectionString();
            }
            return string.Empty;
        }

        public Brush SelectionBackground { get; set; }

        public event EventHandler<RequestNavigateEventArgs> RequestNavigate;

        /// <summary>
        /// Suspends or resumes the main loader; resuming also calls Continue, and while suspended,
        /// link clicks are ignored.
        /// </summary>
        public bool IsLayoutSuspended
        {
            get
            {
                return this._loader.IsSuspended;
            }
            set
            {
                this._loader.IsSuspended = value;
                if (!value)
                {
                    this._loader.Continue();
                }
            }
        }

        #region IList

        public int Count
        {
            get { return this._pdfParser.Pages.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// Creates and caches a context on first access. Its init callback finds the wrapper by
        /// PdfPage reference and stores the element there, which makes the page visible to
        /// hit-testing and selection.
        /// </summary>
        public TorveRexPageContext this[int index]
        {
            get
            {
                TorveRexPageContext ret;
                if (!this._cache.TryGetValue(index, out ret))
                {
                    var page = this._pdfParser.Pages[index];
                    ret = new TorveRexPageContext(page, this._loader);
                    ret.AfterPdfPageElementInit = (pageElement) => {
                        var pageWrapper = _PageWrappers.FirstOrDefault(x => x.PdfPage == page);
                        pageWrapper.PageElement = pageElement;
                    };

                    this._cache[index] = ret;
                }
                return ret;
            }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// The joined page texts, built once and then cached. The setter replaces the cache, and
        /// setting null makes the next read rebuild it. Global indexes elsewhere add up page text
        /// lengths in the same order.
        /// </summary>
        public string Text
        {
            get
            {
                if (this._text == null)
                {
                    var sb = new StringBuilder();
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
                this._text = value;
            }
        }

        /// <summary>
        /// Reflects only the viewer selection set by Select without a page list; MoveSelection
        /// reads it to find the anchor.
        /// </summary>
        public int SelectionStart
        {
            get
            {
                return _selectionStart;
            }
        }

        public int SelectionLength
        {
            get
            {
                return _selectionLength;
            }
        }

        public bool FastMode
        {
            set { _pdfParser.FastMode = value; }
        }

        /// <summary>
        /// Null until the viewer has its page list; the input handlers use it without a null check.
        /// </summary>
        public C1ListViewerPanel ScrollPanel 
        {
            get
            {
                if (_viewer._elementPageList != null)
                {
                    return _viewer._elementPageList.Panel;
                }
                return null;
            }
        }

        public ScrollViewer ScrollViewer
        {
            get
            {
                if (_viewer._elementPageList != null)
                {
                    return _viewer._elementPageList.ScrollViewer;
                }
                return null;
            }
        }

        /// <summary>
        /// Re-raised with this document as sender, from _loader and _operationLoader.
        /// </summary>
        public event EventHandler<PreparingPageEventArgs> PreparingPage;
        private void OnPreparingPage(object sender, PreparingPageEventArgs e)
        {
            if (PreparingPage != null)
            {
                PreparingPage(this, e);
            }
        }

        /// <summary>
        /// Re-raised with this document as sender, from _loader and _parsePageLoader.
        /// </summary>
        public event EventHandler<PreparedPageEventArgs> PreparedPage;
        private void OnPreparedPage(object sender, PreparedPageEventArgs e)
        {
            if (PreparedPage != null)
            {
                PreparedPage(this, e);
            }
        }

        #endregion IList

        #region Selection

        /// <summary>
        /// Maps a global range onto pages. With page lengths 100, 50 and 80, Select(130, 40) skips
        /// page 0 (start becomes 30), paints page 1 from 30 (length left 40 - 20 = 20, start 0),
        /// paints page 2 from 0 and stops once length is negative. pageNumber ends at 2, and
        /// highlightedArea comes from the last painted page.
        /// </summary>
        public void Select(int start, int length, out int pageNumber, out System.Windows.Rect highlightedArea, IList<FrameworkElement> pages = null)
        {
            // Only the highlight set of the chosen mode is cleared; the other selection stays as
            // it is.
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
            var totalLength = 0;
            PdfPageElement pdfpageElement = null;
            // A zero or negative length runs no pass, so the old highlights are cleared and
            // pageNumber stays -1.
            for (int i = 0; i < ((pages == null) ? this._pdfParser.Pages.Count : pages.Count) && length > 0; i++)
            {

                var pdfPage = (pages == null) ? this._pdfParser.Pages[i] : (pages[i] as PdfPageElement)._page;
                var pdfPageLegth = pdfPage.PageText.ToString().Length;
                if (start < pdfPageLegth)
                {
                    // Reading this[i] creates and caches the page context; if its Page is not a
                    // PdfPageElement, nothing is painted, but the length still shrinks.
                    pdfpageElement = (pages == null) ? this[i].Page as PdfPageElement : pages[i] as PdfPageElement;
                    pageNumber = i;

                    if (pdfpageElement != null)
                        PaintHighlights(pdfpageElement, start, length, pageNumber, out highlightedArea, pages != null);
                    length -= pdfPageLegth - start;
                }
                start = Math.Max(start - pdfPageLegth, 0);
                totalLength += pdfPageLegth;
            }

            // Resets the first-portion flag so the next Select records a new start area and start
            // page.
            this._first = true;
            if (pageNumber > -1) this._endPageIndex = pageNumber;
        }

        private void ClearHighlights(bool isSpecializedPages = false)
        {
            var highlights = isSpecializedPages ? this._selectionHighlightsOfPages : this._selectionHighlights;
            highlights.ClearSelection();
        }

        /// <summary>
        /// Creates the path once per page element. Its fill is taken from SelectionBackground at
        /// that time, so a later change does not reach existing paths. Z-index 100 stacks it above
        /// siblings with a lower z-index.
        /// </summary>
        private void InitializeSelectionPath(PdfPageElement pageElement)
        {
            if (pageElement.selectionPath == null)
            {
                pageElement.selectionPath = new System.Windows.Shapes.Path();
                pageElement.selectionPath.Fill = SelectionBackground;
                Panel.SetZIndex(pageElement.selectionPath, 100);
                pageElement.selectionPath.StrokeThickness = 0;
                pageElement.Children.Add(pageElement.selectionPath);
            }
        }

        /// <summary>
        /// paint highlights
        /// return highlightedArea;
        /// </summary>
        private void PaintHighlights(PdfPageElement pageElement, int selectionStart, int selectionLength, int pageIndex, out Rect highlightedArea, bool isSpecializedPages = false)
        {
            // Adds every non-empty portion to the chosen highlight set. Only the first portion of
            // a whole Select pass sets the start area and start page. maxX and minX track the
            // horizontal extent of the portions.
            this.InitializeSelectionPath(pageElement);
            var pageHighlightRect = Rect.Empty;
            highlightedArea = default(Rect);
            var textPage = pageElement.TextPage;

            var highlights = isSpecializedPages ? this._selectionHighlightsOfPages : this._selectionHighlights;
            var maxX = 0d;
            var minX = 0d;

            foreach (var highlightPortion in textPage.GetTextSelections(selectionStart, selectionLength, SelectionBackground, pageElement))
            {
                if (highlightPortion.IsEmpty())
                {
                    continue;
                }

                // After the loop this holds the rectangle of the last non-empty portion, which
                // becomes the end highlight.
                pageHighlightRect = highlightPortion.GetSelectionBoundingRect();
                highlights.AddSelection(pageIndex, highlightPortion, pageElement.selectionPath);
                if (this._first)
                {
                    this._startArea = pageHighlightRect;
                    this._startPageIndex = pageIndex;
                    minX = pageHighlightRect.Left;
                    this._first = false;
                }

                if (pageHighlightRect.Right > maxX)
                {
                    maxX = pageHighlightRect.Right;
                }

                if (pageHighlightRect.Left < minX)
                {
                    minX = pageHighlightRect.Left;
                }
            }

            // The returned area spans horizontally from minX to maxX and vertically from the top
            // of the start highlight to the bottom of the last portion, all mapped through the
            // page render transform.
            if (!pageHighlightRect.IsEmpty)
            {
                highlightedArea = pageElement.RenderTransform.TransformBounds(pageHighlightRect);
                this._startHighlightArea = pageElement.RenderTransform.TransformBounds(_startArea);
                this._endHighlightArea = highlightedArea;
                var lt = pageElement.RenderTransform.Transform(new Point(maxX, 0));
                var st = pageElement.RenderTransform.Transform(new Point(minX, 0));
                highlightedArea = new Rect(new Point(st.X, _startHighlightArea.Y), new Point(lt.X, highlightedArea.Bottom));
            }
            else
            {
                // When no portion was painted the result is the default zero rectangle, not
                // Rect.Empty.
                highlightedArea = default(Rect);
            }
        }

        private void OnRequestNavigate(RequestNavigateEventArgs requestNavigateEventArgs)
        {
            if (RequestNavigate != null)
            {
                RequestNavigate(this, requestNavigateEventArgs);
            }
        }

        /// <summary>
        /// Without a number, returns a list over all parser pages; with one, returns a one-item
        /// list holding that entry of a new PdfPagesList.
        /// </summary>
        public IList<FrameworkElement> GetPages(int? pageNumber)
        {
            if (!pageNumber.HasValue)
            {
                return new PdfPagesList(this._pdfParser);
            }
            else
            {
                return new List<FrameworkElement>() { new PdfPagesList(this._pdfParser)[pageNumber.Value] };
            }
        }


        #endregion

        #region Helpers

        /// <summary>
        /// Blanks every case-insensitive occurrence of each word in the displayed text blocks. The
        /// search resumes one character after each match, so overlapping matches also count: "aa"
        /// is found twice in "aaa". Text and the page texts stay unchanged, so global indexes
        /// remain valid.
        /// </summary>
        internal void ReplaceBlackoutwords(string[] blackoutWords)
        {
            var text = this.Text;

            for (int i = 0; i < blackoutWords.Length; i++)
            {
                var blackoutWord = blackoutWords[i];
                int index = 0;
                while ((index = text.IndexOf(blackoutWord, index, StringComparison.OrdinalIgnoreCase)) > -1)
                {
                    int currentSelectionStart = index;
                    int currentSelectionLength = blackoutWord.Length;
                    // Splits the match across pages the same way Select does, passing each page
                    // its local start and the remaining length.
                    for (int j = 0; j < this._pdfParser.Pages.Count && currentSelectionLength > 0; j++)
                    {
                        var pageLength = this._pdfParser.Pages[j].PageText.Length;
                        if (currentSelectionStart < pageLength)
                        {
                            var pdfpageElement = this[j].Page as PdfPageElement;
                            this.ReplaceBlackoutWordsCore(pdfpageElement, currentSelectionStart, currentSelectionLength);
                            currentSelectionLength -= pageLength - currentSelectionStart;
                        }
                        currentSelectionStart = Math.Max(currentSelectionStart - pageLength, 0);
                    }
                    index = index + 1;
                }
            }
        }

        /// <summary>
        /// TextBlockIndex maps each text block to its start offset in the page text. A block's
        /// range ends where the next block starts, or at the end of its own text for the last
        /// block.
        /// </summary>
        private void ReplaceBlackoutWordsCore(PdfPageElement pageElement, int selectionStart, int selectionLength)
        {
            var mapping = pageElement.TextBlockIndex;
            var textBlocks = mapping.Keys.ToList();
            foreach (var textBlockIndex in mapping)
            {
                var textBlock = textBlockIndex.Key;
                var startIndex = textBlockIndex.Value;
                var text = textBlock.Text;
                var maxLength = (textBlocks.IndexOf(textBlock) == textBlocks.Count - 1) ? startIndex + text.Length : mapping[textBlocks[textBlocks.IndexOf(textBlock) + 1]];
                // Overlap example: a block at 40 with 11 characters and the next block at 52, with
                // a selection of 45 and length 10. It overlaps, so characters 5 to 10 of the block
                // are blanked (tempStart 5, tempEnd min(15, 11) = 11).
                if (startIndex < selectionStart + selectionLength && selectionStart < maxLength)
                {
                    var tempStart = Math.Max(selectionStart - startIndex, 0);
                    var tempEnd = Math.Min(selectionStart + selectionLength - startIndex, text.Length);
                    if (tempStart >= 0)
                    {
                        this.BlackoutTextBlock(textBlock, tempStart, tempEnd - tempStart);
                    }
                }
                // The early exit assumes the blocks are enumerated in ascending start order.
                if (startIndex > selectionStart + selectionLength)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Replaces characters with spaces, so the text keeps its length and the stored offsets
        /// stay valid; the loop stops at the end of the text.
        /// </summary>
        private void BlackoutTextBlock(TextBlock textBlock, int start, int count)
        {
            var chars = textBlock.Text.ToCharArray();
            for (int i = start; i < start + count; i++)
            {
                if (i == chars.Length)
                {
                    break;
                }
                chars[i] = ' ';
            }
            textBlock.Text = new string(chars);
        }
        #endregion

        #region NotImplement

        public int IndexOf(TorveRexPageContext item)
        {
            throw new NotImplementedException();
        }

        public void Insert(int index, TorveRexPageContext item)
        {
            throw new NotImplementedException();
        }

        public void Add(TorveRexPageContext item)
        {
            throw new NotImplementedException();
        }

        public bool Contains(TorveRexPageContext item)
        {
            throw new NotImplementedException();
        }

        public void CopyTo(TorveRexPageContext[] array, int arrayIndex)
        {
            throw new NotImplementedException();
        }

        public bool Remove(TorveRexPageContext item)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Creates and caches every page context up front and then enumerates the copy; the
        /// non-generic enumerator below creates them one at a time as it goes.
        /// </summary>
        IEnumerator<TorveRexPageContext> IEnumerable<TorveRexPageContext>.GetEnumerator()
        {
            List<TorveRexPageContext> list = new List<TorveRexPageContext>();
            for (int i = 0; i < Count; i++)
            {
                list.Add(this[i]);
            }
            return list.GetEnumerator();
        }

        public void RemoveAt(int index)
        {
            throw new NotImplementedException();
        }

        public void Clear()
        {
            throw new NotImplementedException();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            for (int i = 0; i < this.Count; i++)
            {
                yield return this[i];
            }
        }

        #endregion

        /// <summary>
        /// Global index of the first character visible at the top of the viewer. It looks at
        /// realized pages that intersect the viewer, and within each at the first char object (in
        /// CharObjects order) whose element's top-left is at or below the viewer's top edge. The
        /// offset grows by every page's text length, realized or not. Returns 0 when nothing
        /// qualifies.
        /// </summary>
        internal int ViewportStart
        {
            get
            {
                var index = 0;
                for (int i = 0; i < this._PageWrappers.Count; i++)
                {
                    var pageWrapper = this._PageWrappers[i];
                    if (pageWrapper.PageElement != null && pageWrapper.PageElement.Parent != null)
                    {
                        var rectWithPageInfo = pageWrapper.PageElement.TransformToVisual(this.ScrollViewer).TransformBounds(new Rect(new Point(), pageWrapper.PageElement.RenderSize));
                        rectWithPageInfo.Intersect(new Rect(new Point(), this.ScrollViewer.RenderSize));
                        if (!rectWithPageInfo.IsEmpty)
                        {
                            foreach (var charObj in pageWrapper.PdfPage.PdfTextPage.CharObjects)
                            {
                                if (charObj.Value.UIElement != null && charObj.Value.UIElement.TransformToVisual(this.ScrollViewer).Transform(new Point()).Y >= 0)
                                { return index + charObj.Key; }
                            }
                        }
                    }
                    index += pageWrapper.PdfPage.PageText.ToString().Length;
                }
                return 0;
            }
        }

        /// <summary>
        /// Rewinds the parser's source stream and copies all of it out, leaving that stream's
        /// position at its end.
        /// </summary>
        internal void SaveDocument(Stream stream)
        {
            var documentStream = this._pdfParser.DocumentStream;
            documentStream.Position = 0;
            Util.CopyTo(documentStream, stream);
        }

        /// <summary>
        /// Prints only when the dialog is accepted and the first chosen page is within the page
        /// count; the paginator gets the chosen range, the rotation setting and the printable area
        /// as page size.
        /// </summary>
        internal void PrintDocument(string documentName)
        {
            var dialog = new PrintDialog();
            dialog.UserPageRangeEnabled = true;
            if (dialog.ShowDialog() == true)
            {
                if (dialog.PageRange.PageFrom <= this._pdfParser.Pages.Count)
                {
                    var paginator = new PdfPaginator(this._pdfParser, dialog.PageRange);
                    paginator.AutoContentRotation = this.AutoContentRotation;
                    paginator.PageSize = new Size(dialog.PrintableAreaWidth, dialog.PrintableAreaHeight);
                    dialog.PrintDocument(paginator, documentName);
                }
            }
        }
    }
}
