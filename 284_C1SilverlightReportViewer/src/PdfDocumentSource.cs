/*
 * Parses a PDF stream into pages and shows them in a scrolling panel, one wrapper per page,
 * loading each page's visual content only when layout finds it visible. On each layout pass,
 * visible pages get either a live page element or, below IMAGE_ZOOM, a rasterized bitmap, while
 * pages that have scrolled out are disposed and a collection is forced. A nested loader steps
 * queued pages through header, command and annotation stages in time-boxed slices on a dispatcher
 * timer. Selection uses one document-wide character index formed by concatenating every page's
 * text: clicks, drags and double taps map points into that index, and highlights are painted back
 * page by page. Printing builds separate page elements for each printed page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using C1.Silverlight.Pdf;
using System.IO;
using Windows = System.Windows;
using System.Security;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Printing;
using System.Collections;

namespace C1.Silverlight.ReportViewer
{
    class PdfDocumentSource : DocumentSource
    {
        /// <summary>
        /// Zoom threshold: below 0.25 pages are shown as bitmaps, at or above it as live page
        /// elements. Layout, the loader and OnZoomChanged all test against it.
        /// </summary>
        public const double IMAGE_ZOOM = 0.25;

        internal PdfParser _pdfParser;

        /// <summary>
        /// Single loader shared by every page wrapper; it owns the queue of pages still being
        /// built.
        /// </summary>
        private PdfPageLoader _loader;

        /// <summary>
        /// Current on-screen selection, as offsets into the concatenated Text.
        /// </summary>
        int _selectionStart = 0;
        int _selectionLength = 0;
        /// <summary>
        /// Which end of the selection is fixed when extending: Forward means the start is the
        /// anchor, Backward means the end is.
        /// </summary>
        LogicalDirection _selectionExtend = LogicalDirection.Forward;

        /// <summary>
        /// Selection made against a separate PdfPagesList passed to Select, kept apart so it never
        /// disturbs the on-screen selection.
        /// </summary>
        int _selectionStartOfPages = 0;
        int _selectionLengthOfPages = 0;

        /// <summary>
        /// Entries are null for pages that were never loaded or have been disposed.
        /// </summary>
        internal List<PdfPageElement> GetAllPageElements()
        {
            return _pagesWrappers.Select(wrapper => wrapper.PageElement).ToList();
        }

        public event EventHandler<PreparingPageEventArgs> PreparingPage;

        /// <summary>
        /// Raised from the layout handler the first time a visible page has no content;
        /// HasStartedPreparing then stops further raises.
        /// </summary>
        private void OnPreparingPage(object sender, PreparingPageEventArgs e)
        {
            if (PreparingPage != null)
                PreparingPage(this, e);
        }

        public event EventHandler<PreparedPageEventArgs> PreparedPage;

        /// <summary>
        /// Forwards a wrapper's event with this source as the sender instead of the wrapper.
        /// </summary>
        private void OnPreparedPage(object sender, PreparedPageEventArgs e)
        {
            if (PreparedPage != null)
                PreparedPage(this, e);                        
        }

        /// <summary>
        /// Index of the last page UpdateSelection painted; Select resets it to -1 when the
        /// page-list selection changes.
        /// </summary>
        internal int PageIndexOfSelection { get; set; }

        public PdfDocumentSource(Stream stream)
            : this(stream, null, null)
        {
        }

        public PdfDocumentSource(Stream stream, string password)
            : this(stream, password, null)
        {
        }

        /// <summary>
        /// One wrapper per parsed page in page order, so index i here matches _pdfParser.Pages[i]
        /// and the i-th templated page in PagesPanel.
        /// </summary>
        List<PdfPageElementWrapper> _pagesWrappers = new List<PdfPageElementWrapper>();

        private PdfTextSelection _selectionHighlights = new PdfTextSelection();
        private PdfTextSelection _selectionHighlightsOfPages = new PdfTextSelection();

        /// <summary>
        /// The loader is created first because every wrapper built below keeps a reference to it.
        /// The whole stream is parsed up front, and action receives parsing errors.
        /// </summary>
        public PdfDocumentSource(Stream stream, string password, Action<object, ParsingErrorEventArgs> action, bool fastMode = true)
        {
            _loader = new PdfPageLoader()
            {
                IsSuspended = false,
                Source = this
            };

            if (_pdfParser != null)
            {
                _pdfParser.Dispose();
            }

            _pdfParser = new PdfParser(password, action);
            _pdfParser.Parse(stream);

            PageCount = _pdfParser.Pages.Count;

            foreach (var page in _pdfParser.Pages)
            {
                Rect rect = page.PageRectangle;
                // Page rectangle scaled by the platform DPI factor; for example, a width of 8.5
                // with a factor of 96 gives 816.
                Size pageSize = new Size(rect.Width * PlatformIndependent.DPI, rect.Height * PlatformIndependent.DPI);

                var wrapper = new PdfPageElementWrapper()
                {
                    Page = page,
                    Width = pageSize.Width,
                    Height = pageSize.Height,
                    Loader = _loader,
                    RemoveFromVisualTree = Application.Current.Host.Settings.EnableGPUAcceleration
                };

                wrapper.PreparedPage += OnPreparedPage;

                _pagesWrappers.Add(wrapper);
            }

            // The loader gets this same list instance, so its preload lookups see these wrappers.
            _loader.PageWrappers = _pagesWrappers;

            ScrollPresenter.Children.Add(PagesPanel);

            Content = ScrollPresenter;
            // LayoutUpdated drives all lazy loading and unloading of pages.
            ScrollPresenter.LayoutUpdated += ScrollPresenter_LayoutUpdated;

            // Double tap selects a word, a left click places or extends the caret, and dragging
            // extends the selection.
            var helper = new C1TapHelper(Content, false);
            Content.MouseLeftButtonDown += OnMouseLeftButtonDown;
            helper.DoubleTapped += OnDoubleTapped;

            var dragHelper = new C1DragHelper(Content, C1DragHelperMode.TranslateXY, 1, false, false, false, false);
            dragHelper.DragDelta += OnDragDelta;

            {
                var parser = _pdfParser;

                // Link handler: ignored while layout is suspended. For /URI or /GoTo, an external
                // address is parsed into a Uri (a malformed one is swallowed and leaves it null),
                // while an internal target schedules a jump to its page; RequestNavigate is raised
                // in both cases.
                parser.NavigateLink += (s, e) =>
                {
                    try
                    {
                        if (_loader.IsSuspended)
                            return;

                        if (e.ActionType == "/URI" || e.ActionType == "/GoTo")
                        {
                            Uri uri = null;

                            if (!string.IsNullOrEmpty(e.Uri))
                            {
                                try
                                {
                                    uri = new Uri(e.Uri);
                                }
                                catch { }
                            }
                            else if (e.PageIndex > -1)
                            {
                                // Deferred through the dispatcher so the jump runs after the
                                // parser callback returns; the +1 turns the zero-based PageIndex
                                // into the numbering GoToDestination receives, as GoToPage(1) is
                                // used for the first page.
                                Dispatcher.BeginInvoke(() =>
                                {
                                    GoToDestination(e.PageIndex + 1, e.TopOffset);
                                });
                            }

                            // Raised for internal jumps too, with a null Uri.
                            OnRequestNavigate(new RequestNavigateEventArgs(string.Empty, uri));
                        }
                    }
                    catch { }
                };
            }
        }

        /// <summary>
        /// Does nothing while the loader is suspended or before a page template has filled
        /// PagesPanel. Each wrapper in the visual tree gets its visible clip from GetClip; a
        /// non-empty clip renders the page, an empty one releases it.
        /// </summary>
        private void ScrollPresenter_LayoutUpdated(object sender, EventArgs e)
        {
            if (!_loader.IsSuspended)
            {
                if (PagesPanel.Children.Count == 0 || !PagesPanel.IsInVisualTree())
                    return;

                bool garbageCollect = false;

                for (int i = 0; i < _pagesWrappers.Count; i++)
                {
                    var wrapper = _pagesWrappers[i];
                    if (wrapper.IsInVisualTree())
                    {
                        _pagesWrappers[i].LayoutClip = GetClip(i);

                        if (!_pagesWrappers[i].LayoutClip.IsEmpty)
                        {
                            // For example, at zoom 0.2 the page becomes an image; at 0.25 or above
                            // it stays a live element.
                            if (Zoom < IMAGE_ZOOM)
                            {
                                // Index 0 puts a newly queued page at the front, so the page that
                                // became visible most recently is built first.
                                RenderImage(wrapper, 0);
                            }
                            else
                            {
                                RenderPageElement(wrapper, 0);
                            }
                        }
                        else // remove the content out of the clip, release memory
                        {
                            // The pending load is cancelled before disposal so the loader stops
                            // building an element that is being dropped.
                            _loader.CancelLoadingPage(wrapper);

                            if (wrapper.Content != null || wrapper.PageElement != null)
                            {
                                wrapper.DisposePage();
                                wrapper.Content = null;
                                garbageCollect = true;
                            }
                        }
                    }
                }

                // A collection is forced only when some page actually released content.
                if (garbageCollect)
                    GC.Collect();

                if (!_loader.HasStartedPreparing)
                {
                    // Any visible page still without content means pages are being prepared.
                    if (_pagesWrappers.Where(wrapper => wrapper.LayoutClip != Rect.Empty && wrapper.Content == null).Count() > 0)
                    {
                        OnPreparingPage(this, new PreparingPageEventArgs());

                        _loader.HasStartedPreparing = true;
                    }
                }
            }
        }

        /// <summary>
        /// If a live element is showing, it is rasterized at the current zoom and then disposed; if
        /// nothing is showing, the page is queued. An existing Image is left as it is.
        /// </summary>
        private void RenderImage(PdfPageElementWrapper wrapper, int index = -1)
        {
            if (wrapper.Content is PdfPageElement)
            {
                // The element is detached from the presenter before it is rasterized.
                wrapper.Content = null;

                Image image = wrapper.PageElementToImage(wrapper.PageElement, Zoom);

                wrapper.Content = image;

                wrapper.DisposePage();
            }
            else if (wrapper.Content == null)
            {
                StartLoad(wrapper, index);
            }
        }

        /// <summary>
        /// Always queues at the end of the loader's list, whatever index is passed. After StartLoad
        /// creates the element, the next layout pass shows it while it is still loading, so the
        /// page fills in as the loader works.
        /// </summary>
        private void RenderPageElement(PdfPageElementWrapper wrapper, int index = -1)
        {
            if (wrapper.PageElement == null)
            {
                StartLoad(wrapper, -1);
                return;
            }

            if (wrapper.Content == null)
                wrapper.Content = wrapper.PageElement;
        }

        /// <summary>
        /// An already queued page only gets an element if it has none. Otherwise a fresh element
        /// replaces any old one, is queued at index, and arrange is invalidated; ArrangeOverride
        /// then calls Loader.Continue, which starts the timer.
        /// </summary>
        private void StartLoad(PdfPageElementWrapper wrapper, int index = -1)
        {
            if (_loader.IsLoading(wrapper))
            {
                if (wrapper.PageElement == null)
                {
                    wrapper.ResetPageElement();
                }

                return;
            }
            else
            {
                wrapper.ResetPageElement();
                _loader.Add(wrapper, index);
                wrapper.InvalidateArrange();
            }
        }

        /// <summary>
        /// Stops the loader's timer work and gives each visible page a bitmap cache matched to the
        /// current zoom.
        /// </summary>
        internal override void SuspendLayout()
        {
            base.SuspendLayout();
            _loader.IsSuspended = true;

            foreach (var wrapper in _pagesWrappers)
            {
                if (!wrapper.LayoutClip.IsEmpty)
                    wrapper.UpdateBitmapCache(Zoom);
            }
        }

        /// <summary>
        /// Restarts the timer if pages are pending. Pages showing a live element get their cache
        /// refreshed, and all others have it removed.
        /// </summary>
        internal override void ContinueLayout()
        {
            base.ContinueLayout();
            _loader.IsSuspended = false;
            _loader.Continue();

            foreach (var wrapper in _pagesWrappers)
            {
                if (wrapper.Content != null && wrapper.Content is PdfPageElement)
                    wrapper.UpdateBitmapCache(Zoom);
                else
                    wrapper.RemoveBitmapCache();
            }
        }

        /// <summary>
        /// Below the image threshold the view returns to the first page and the top.
        /// </summary>
        internal override void OnZoomChanged(double old)
        {
            if (Zoom < IMAGE_ZOOM)
            {
                GoToPage(1);
                VerticalOffset = 0;
            }
        }

        /// <summary>
        /// Rebuilds the panel with one templated element per page, whose DataContext carries the
        /// matching wrapper. A null template leaves the panel empty, so the layout handler returns
        /// early.
        /// </summary>
        internal override void OnPageTemplateChanged(DataTemplate old)
        {
            PageCount = _pdfParser.Pages.Count;

            PagesPanel.Children.Clear();
            if (PageTemplate == null)
                return;

            for (int i = 0; i < _pdfParser.Pages.Count; i++)
            {
                var pageFE = (FrameworkElement)PageTemplate.LoadContent();
                pageFE.DataContext = new PageContext()
                {
                    Source = this,
                    Content = _pagesWrappers[i]
                };

                PagesPanel.Children.Add(pageFE);
            }
        }

        string _text;

        /// <summary>
        /// Built once and cached. It defines the global index space: with pages of 120 and 80
        /// characters, index 150 is character 30 of the second page.
        /// </summary>
        internal override string Text
        {
            get
            {
                if (_text == null)
                {
                    var sb = new StringBuilder();
                    foreach (var p in _pdfParser.Pages)
                    {
                        sb.Append(p.PageText);
                    }

                    _text = sb.ToString();
                }

                return _text;
            }
        }

        internal override int SelectionStart
        {
            get { return _selectionStart; }
        }

        internal override int SelectionLength
        {
            get { return _selectionLength; }
        }

        /// <summary>
        /// With no page list, the on-screen selection is repainted only when it changes, and it
        /// scrolls to its start unless extend is given, as during shift-click or drag. With a page
        /// list, the separate selection is updated and painted on those pages instead.
        /// </summary>
        internal override void Select(int start, int length, PdfPagesList pages = null, object extend = null)
        {
            if (pages == null)
            {
                if (start != _selectionStart || length != _selectionLength)
                {
                    _selectionStart = start;
                    _selectionLength = length;
                    UpdateSelection();

                    if (extend == null)
                        ScrollIntoView(_selectionStart);
                }
            }
            else
            {
                if (start != _selectionStartOfPages || length != _selectionLengthOfPages)
                {
                    _selectionStartOfPages = start;
                    _selectionLengthOfPages = length;
                    PageIndexOfSelection = -1;
                    UpdateSelection(pages);
                }
            }
        }

        /// <summary>
        /// Global index of the first character whose top is at or below the viewport top. Lengths
        /// of pages not shown add up in count. On the first shown page, the character objects are
        /// scanned in their stored order. For example, with a disposed first page of 100 characters
        /// and a first visible key of 40, the result is 140. A transform failure returns the page's
        /// start, no match returns the next page's start, and 0 is returned when nothing is shown.
        /// </summary>
        internal override int ViewportStart
        {
            get
            {
                int count = 0;

                foreach (var pageWrapper in _pagesWrappers)
                {
                    if (pageWrapper.Content != null && pageWrapper.IsInVisualTree())
                    {
                        if (pageWrapper.PageElement != null && pageWrapper.PageElement.IsInVisualTree())
                        {
                            foreach (var keyValuePair in pageWrapper.PageElement.TextPage.CharObjects)
                            {
                                try
                                {
                                    if (keyValuePair.Value.UIElement != null)
                                    {
                                        var uiElement = keyValuePair.Value.UIElement;

                                        if (uiElement.TransformToVisual(ScrollPresenter).Transform(new Point()).Y >= 0)
                                        {
                                            return count + keyValuePair.Key;
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                    return count;
                                }
                            }
                        }

                        return count + pageWrapper.Page.PageText.ToString().Length;
                    }
                    else
                        count += pageWrapper.Page.PageText.ToString().Length;
                }

                return 0;
            }
        }

        #region Document

        internal override string FileExtension
        {
            get { return "pdf"; }
        }

        internal override void SaveDocument(Stream stream)
        {
            // Rewound so the whole retained document is copied, whatever earlier reads left its
            // position at.
            var memoryStream = _pdfParser.DocumentStream;
            memoryStream.Position = 0;

            Util.CopyTo(memoryStream, stream);
        }

        /// <summary>
        /// Does nothing for an empty document. Each page is printed from a new page element loaded
        /// in full inside the handler, separate from the on-screen wrappers.
        /// </summary>
        internal override void PrintDocument(string documentName)
        {
            if (_pdfParser.Pages.Count == 0)
            {
                return;
            }
            var pd = new PrintDocument();
            // Captured by the handler below and advanced once per printed page.
            int page = 0;

            pd.PrintPage += (s, e) =>
            {
                var pageElement = new PdfPageElement(_pdfParser.Pages[page]);
                pageElement.LoadHeader();
                pageElement.ContinueLoadingCommands(TimeSpan.Zero);
                pageElement.LoadAnnotations();

                var size = e.PrintableArea;
                var pageVisual = new PrintPageVisual(pageElement, size, AutoContentRotation);

                e.PageVisual = pageVisual;
                // With 3 pages, page becomes 1, 2, then 3, so the third call reports no more
                // pages.
                e.HasMorePages = ++page < _pdfParser.Pages.Count;
            };

            // Fallback settings print with those settings and the default-printer flag; otherwise
            // the plain Print overload is used.
            if (FallBackSettings != null)
            {
                pd.Print(documentName, FallBackSettings, UseDefaultPrinter);
            }
            else
            {
                pd.Print(documentName);
            }
        }

        internal override Size ActualPageSize
        {
            get
            {
                // Taken from the first page only, with the same DPI scaling as the constructor.
                var rect = _pdfParser.Pages[0].PageRectangle;
                return new Size(rect.Width * PlatformIndependent.DPI, rect.Height * PlatformIndependent.DPI);
            }
        }

        /// <summary>
        /// Clears the matching highlight set, then converts the global start and length into
        /// per-page ranges. For pages of 100 characters, start 90 and length 30 paint (90, 30) on
        /// page 0, leaving length 20, and then (0, 20) on page 1. The loop stops once length is no
        /// longer positive.
        /// </summary>
        private void UpdateSelection(PdfPagesList pages = null)
        {
        	ClearHighlights(pages != null);

			int start = this.SelectionStart;
			int length = this.SelectionLength;

			if (pages != null)
			{ 
				start = _selectionStartOfPages;
				length = _selectionLengthOfPages;
			}

			int count = 0;

			for (int i = 0; i < _pdfParser.Pages.Count && length > 0; i++)
			{
				int pageLength = _pdfParser.Pages[i].PageText.ToString().Length;

				if (start < pageLength)
				{
					var pageElement = pages == null ? _pagesWrappers[i].PageElement : pages[i] as PdfPageElement;

				    // In on-screen mode, a page with no element gets a fresh, unloaded one so
				    // there is something to paint on.
				    if (pageElement == null && pages == null)
				    {
                        _pagesWrappers[i].ResetPageElement();
				        pageElement = _pagesWrappers[i].PageElement;
				    }

                    this.PageIndexOfSelection = i;
					PaintHighlights(pageElement, start, length, this.PageIndexOfSelection, pages != null);
					length -= pageLength - start;
				}

				// Later pages are painted from their own start.
				start = Math.Max(start - pageLength, 0);
				count += pageLength;
			}
        }

        /// <summary>
        /// Without extend, the selection collapses to a caret at tail. With extend, the anchor
        /// stays fixed: for start 10 and length 5 going forward, tail 20 selects (10, 10), and tail
        /// 4 then selects (4, 6) backward, whose end 10 stays the anchor. Passing extend also stops
        /// Select from scrolling.
        /// </summary>
        void MoveSelection(int tail, bool extend)
        {
            if (!extend)
            {
                Select(tail, 0);
            }
            else
            {
                int anchor = _selectionExtend == LogicalDirection.Forward ?
                    _selectionStart : _selectionStart + _selectionLength;

                if (tail > anchor)
                {
                    Select(anchor, tail - anchor, null, extend);
                    _selectionExtend = LogicalDirection.Forward;
                }
                else
                {
                    Select(tail, anchor - tail, null, extend);
                    _selectionExtend = LogicalDirection.Backward;
                }
            }
        }

        /// <summary>
        /// Text length minus every Run whose font size differs from the TextBlock's. For example,
        /// 10 characters with one 3-character Run at another size give 7. It only applies when
        /// there is more than one inline.
        /// </summary>
        int GetSpacingTextblockLength(TextBlock txt)
        {
            var length = txt.Text.Length;
            if (txt.Inlines.Count > 1)
            {
                var inlines = txt.Inlines.ToArray();
                for (int i = 0; i < inlines.Length; i++)
                    if (inlines[i] is System.Windows.Documents.Run)
                    {
                        var inline = inlines[i] as System.Windows.Documents.Run;

                        if (inline.FontSize != txt.FontSize)
                            length -= inline.Text.Length;
                    }
            }
            return length;
        }

        /// <summary>
        /// Lengths of earlier pages are subtracted until index falls inside a page. For pages of
        /// 100 characters, index 130 becomes key 30 on the second page. Once that page is handled,
        /// the index goes negative and the loop ends. An unloaded page or a missing key scrolls
        /// nothing.
        /// </summary>
        private void ScrollIntoView(int index)
        {
            foreach (var pageWrapper in _pagesWrappers)
            {
                if (index < 0)
                    break;

                if (index < pageWrapper.Page.PageText.ToString().Length)
                {
                    if (pageWrapper.PageElement == null)
                    {
                        index -= pageWrapper.Page.PageText.ToString().Length;
                        continue;
                    }

                    if (pageWrapper.PageElement.TextPage.CharObjects.ContainsKey(index))
                    {
                        var rect = pageWrapper.PageElement.TextPage.CharObjects[index].BoundingRect;
                        ScrollIntoView(pageWrapper, rect);
                    }
                }

                index -= pageWrapper.Page.PageText.ToString().Length;
            }
        }

        private void ScrollIntoView(PdfPageElementWrapper pageWrapper, Rect rect)
        {
            // Maps the page-local rectangle into PagesPanel coordinates, the space ScrollPresenter
            // scrolls.
            var rect2 = pageWrapper.C1TransformToVisual(PagesPanel).TransformBounds(rect);
            ScrollPresenter.ScrollIntoView(rect2);
        }

        #endregion

        #region Region of Mouse-click and Mouse-move

        #region GetIndex

        /// <summary>
        /// Reads the on-screen highlight collection, not a substring of Text.
        /// </summary>
        internal override string GetSelectedText()
        {
            if (_selectionHighlights != null)
            {
                return _selectionHighlights.GetSelectionString();
            }

            return string.Empty;
        }

        internal override void ClipboardCopy()
        {
            // Clipboard access can throw SecurityException in Silverlight, for example when the
            // user denies it; copying is then skipped silently.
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

        internal override IList<FrameworkElement> GetPages()
        {
            // Each call builds a new list over the parser, separate from the on-screen wrappers;
            // this is the kind of list Select accepts for page-list selections.
            return new PdfPagesList(_pdfParser);
        }

        #endregion

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point point = e.GetPosition(ScrollPresenter);
            // Shift extends the selection from its anchor; GetIndexFromPoint returns -1 when the
            // nearest page is not loaded.
            MoveSelection(GetIndexFromPoint(point), KeyboardUtil.Shift);
        }

        private void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            Point point = e.GetPosition(ScrollPresenter);

            // A drag always extends, and scrolls once the pointer leaves the viewport.
            MoveSelection(GetIndexFromPoint(point), true);
            MoveScrollViewer(point);
        }

        /// <summary>
        /// Steps are 1% of the viewport, so a 600-pixel viewport gives 6. With the pointer below
        /// the bottom edge and content left below, a rectangle 6 pixels taller than the viewport is
        /// scrolled into view, moving down 6. Scrolling up needs VerticalOffset minus the step to
        /// stay positive. The horizontal axis is checked on its own, so both axes can move in one
        /// call.
        /// </summary>
        private bool MoveScrollViewer(Point point)
        {
            bool moved = false;

            double yStep = (ScrollPresenter.ViewportHeight * 1 / 100.0);
            double xStep = (ScrollPresenter.ViewportWidth * 1 / 100.0);

            if (ScrollPresenter.ViewportHeight <= point.Y && ExtentHeight > ScrollPresenter.ViewportHeight + ScrollPresenter.VerticalOffset)
            {
                Rect rect = new Rect();
                rect.Y = ScrollPresenter.VerticalOffset;
                rect.X = ScrollPresenter.HorizontalOffset;
                rect.Height = ScrollPresenter.ViewportHeight + yStep;
                rect.Width = ScrollPresenter.ViewportWidth;
                moved = true;
                ScrollPresenter.ScrollIntoView(rect);
            }
            else if (point.Y <= 0 && ScrollPresenter.VerticalOffset - yStep > 0)
            {
                Rect rect = new Rect();
                rect.Y = ScrollPresenter.VerticalOffset - yStep;
                rect.X = ScrollPresenter.HorizontalOffset;
                rect.Height = ScrollPresenter.ViewportHeight;
                rect.Width = ScrollPresenter.ViewportWidth;

                moved = true;
                ScrollPresenter.ScrollIntoView(rect);
            }

            if (ScrollPresenter.ViewportWidth <= point.X && ExtentWidth > ScrollPresenter.ViewportWidth + ScrollPresenter.HorizontalOffset)
            {
                Rect rect = new Rect();
                rect.Y = ScrollPresenter.VerticalOffset;
                rect.X = ScrollPresenter.HorizontalOffset;
                rect.Height = ScrollPresenter.ViewportHeight;
                rect.Width = ScrollPresenter.ViewportWidth + xStep;

                moved = true;
                ScrollPresenter.ScrollIntoView(rect);
            }
            else if (point.X <= 0 && ScrollPresenter.HorizontalOffset - xStep > 0)
            {
                Rect rect = new Rect();
                rect.Y = ScrollPresenter.VerticalOffset;
                rect.X = ScrollPresenter.HorizontalOffset - xStep;
                rect.Height = ScrollPresenter.ViewportHeight;
                rect.Width = ScrollPresenter.ViewportWidth;

                moved = true;
                ScrollPresenter.ScrollIntoView(rect);
            }

            return moved;
        }

        /// <summary>
        /// Selects the word under the point on the nearest loaded page.
        /// </summary>
        private void OnDoubleTapped(object sender, C1TappedEventArgs e)
        {
            e.Handled = true;
            Point point = e.GetPosition(ScrollPresenter);
            var pageWrapper = GetPageFromPoint(point);

            if (pageWrapper.PageElement == null)
                return;

            point = ScrollPresenter.C1TransformToVisual(pageWrapper).Transform(point);

            var pageElement = pageWrapper.PageElement as PdfPageElement;

            // The selection path must exist before the selection is painted.
            InitializeSelectionPath(pageElement);

            var word = pageWrapper.PageElement.TextPage.GetWordFromPosition(point);

            if (word != null)
            {
                // The page's global start is worked out once and cached on its text page: with
                // earlier pages of 120 and 80 characters it is 200, so a word at 5 selects from
                // 205.
                if (pageWrapper.PageElement.TextPage.PageStartIndex == -1)
                {
                    int pageIndex = _pagesWrappers.IndexOf(pageWrapper);
                    int count = 0;

                    for (int i = 0; i < pageIndex; i++)
                        count += _pdfParser.Pages[i].PageText.ToString().Length;

                    pageWrapper.PageElement.TextPage.PageStartIndex = count;
                }

                Select(word.FirstIndex + pageWrapper.PageElement.TextPage.PageStartIndex, word.Length);
            }
        }

        /// <summary>
        /// One highlight Path per page element, created once, drawn above page content at z-index
        /// 100 with no stroke.
        /// </summary>
        private void InitializeSelectionPath(PdfPageElement pageElement)
        {
            if (pageElement.selectionPath == null)
            {
                pageElement.selectionPath = new System.Windows.Shapes.Path();
                pageElement.selectionPath.Fill = SelectionBackground;
                Canvas.SetZIndex(pageElement.selectionPath, 100);
                pageElement.selectionPath.StrokeThickness = 0;
                pageElement.Children.Add(pageElement.selectionPath);
            }
        }

        private bool IsSplitChar(char c)
        {
            return char.IsWhiteSpace(c) || char.IsPunctuation(c);
        }

        /// <summary>
        /// Clears only the set that belongs to the chosen selection mode.
        /// </summary>
        private void ClearHighlights(bool isSpecializedPages = false)
        {
            var selectionHighlights = isSpecializedPages ? _selectionHighlightsOfPages : _selectionHighlights;

            selectionHighlights.ClearSelection();
        }

        /// <summary>
        /// selectionStart is page-local. Each non-empty geometry is stored with its page index and
        /// the element's selection path.
        /// </summary>
        private void PaintHighlights(PdfPageElement pageElement, int selectionStart, int selectionLength, int pageIndex, bool isSpecializedPages = false)
        {
            InitializeSelectionPath(pageElement);

            var textPage = pageElement.TextPage;
            var selectionHighlights = isSpecializedPages ? _selectionHighlightsOfPages : _selectionHighlights;

            foreach (var path in textPage.GetTextSelections(selectionStart, selectionLength, SelectionBackground, pageElement))
            {
                if (!path.IsEmpty())
                {
                    selectionHighlights.AddSelection(pageIndex, path, pageElement.selectionPath);
                }
            }
        }

        /// <summary>
        /// Sums the text lengths of the pages before the nearest page, then adds the page-local
        /// index under the point. Returns -1 when that page is not loaded and 0 when there are no
        /// pages.
        /// </summary>
        private int GetIndexFromPoint(Point point)
        {
            PdfPageElementWrapper wrapper = GetPageFromPoint(point);
            if (wrapper != null && wrapper.PageElement == null)
                return -1;

            if (wrapper != null)
            {
                int count = 0;
                int i = 0;
                for (; i < _pagesWrappers.Count && _pagesWrappers[i] != wrapper; i++)
                {
                    count += _pagesWrappers[i].Page.PageText.ToString().Length;
                }

                point = ScrollPresenter.C1TransformToVisual(wrapper).Transform(point);
                int index = wrapper.PageElement.TextPage.GetIndexFromPage(point);
                return count + index;
            }

            return 0;
        }

        /// <summary>
        /// Picks the wrapper at the smallest Distance from the point. Ties go to the earlier page
        /// because the comparison is strict, and the result is null only when there are no
        /// wrappers.
        /// </summary>
        private PdfPageElementWrapper GetPageFromPoint(Point point)
        {
            PdfPageElementWrapper nearestChild = null;
            double minDistance = double.PositiveInfinity;
            foreach (PdfPageElementWrapper wrapper in _pagesWrappers)
            {
                Point relativePoint = ScrollPresenter.C1TransformToVisual(wrapper).Transform(point);
                double distance = Distance(relativePoint, new Size(wrapper.ActualWidth, wrapper.ActualHeight));
                if (distance < minDistance)
                {
                    minDistance = distance;
                    nearestChild = wrapper;
                }
            }

            return nearestChild;
        }

        /// <summary>
        /// Sum of horizontal and vertical distance outside the box, or 0 inside it. For a 100×200
        /// box, point (-10, 250) gives 10 + 50 = 60.
        /// </summary>
        private static double Distance(Point point, Size size)
        {
            return (point.X < 0 ? -point.X : Math.Max(point.X - size.Width, 0)) + (point.Y < 0 ? -point.Y : Math.Max(point.Y - size.Height, 0));
        }

        private static Size GetSize(TextBlock textBlock)
        {
            return new Size(textBlock.ActualWidth, textBlock.ActualHeight);
        }

        #endregion

        /// <summary>
        /// Timer-driven page builder. Every 100 ms one pending item, preferring a visible page,
        /// advances through its stages for up to 100 ms.
        /// </summary>
        class PdfPageLoader
        {
            /// <summary>
            /// Replaced by the constructor with the source's own wrapper list.
            /// </summary>
            public List<PdfPageElementWrapper> PageWrappers = new List<PdfPageElementWrapper>();

            DispatcherTimer timer = new DispatcherTimer();
            List<ItemToLoad> _pending = new List<ItemToLoad>();
            private Dispatcher _uiDispatcher;

            /// <summary>
            /// Used as the timer interval, the time budget of each slice, and the slice passed to
            /// ContinueLoadingCommands.
            /// </summary>
            const int MAX_MILLISECONDS_TO_RUN = 100;
            /// <summary>
            /// Number of neighbours on each side that GetPreloadPages includes.
            /// </summary>
            internal const int PRELOAD_PAGES = 1;

            public PdfPageLoader()
            {
                timer.Interval = TimeSpan.FromMilliseconds(MAX_MILLISECONDS_TO_RUN);
                timer.Tick += timer_Tick;
            }

            /// <summary>
            /// Linear search by reference through the pending items.
            /// </summary>
            public bool IsLoading(PdfPageElementWrapper wrapper)
            {
                var item = _pending.FirstOrDefault(x => x.PageWrapper == wrapper);
                return item != null;
            }

            /// <summary>
            /// The stages run in this order: Header, then Commands, then Annotations, then Done.
            /// </summary>
            enum PdfPageLoadingState
            {
                Header,
                Commands,
                Annotations,
                Done
            }

            /// <summary>
            /// Cancel is set by CancelLoadingPage and checked in every iteration of a slice, so a
            /// removed item does no more work.
            /// </summary>
            class ItemToLoad
            {
                public PdfPageElementWrapper PageWrapper { get; set; }
                public PdfPageLoadingState State { get; set; }
                public bool Cancel { get; set; }
            }

            public PdfDocumentSource Source { get; set; }

            /// <summary>
            /// While true, ticks and Load return at once.
            /// </summary>
            public bool IsSuspended { get; set; }

            public bool HasStartedPreparing { get; set; }

            /// <summary>
            /// Counts only pending items whose page is visible.
            /// </summary>
            public int Count
            {
                get
                {
                    return _pending.Where(item => !item.PageWrapper.LayoutClip.IsEmpty).Count();
                }
            }

            /// <summary>
            /// Called from each wrapper's ArrangeOverride, from ContinueLayout and after Load. The
            /// tick handler never stops the timer itself, so it keeps ticking until a call here
            /// finds the queue empty.
            /// </summary>
            public void Continue()
            {
                if (_pending.Count > 0)
                    timer.Start();
                else
                    timer.Stop();
            }

            /// <summary>
            /// Contiguous range of one page on each side, clamped to the list: with 5 pages, index
            /// 0 gives pages 0 and 1, and index 4 gives pages 3 and 4.
            /// </summary>
            public PdfPageElementWrapper[] GetPreloadPages(int currentIndex)
            {
                int firstIndex = Math.Max(currentIndex - PRELOAD_PAGES, 0);
                int lastIndex = Math.Min(currentIndex + PRELOAD_PAGES, Source._pagesWrappers.Count - 1);

                var result = new List<PdfPageElementWrapper>();

                for (int i = firstIndex; i < currentIndex; i++)
                    result.Add(Source._pagesWrappers[i]);

                for (int i = currentIndex; i <= lastIndex; i++)
                    result.Add(Source._pagesWrappers[i]);

                return result.ToArray();
            }

            /// <summary>
            /// Items start at Header. A negative index appends; any other index inserts, and
            /// List.Insert throws if the index is above the count. Duplicates are not checked here.
            /// </summary>
            public void Add(PdfPageElementWrapper pageWrapper, int index = -1)
            {
                if (_uiDispatcher == null)
                    _uiDispatcher = pageWrapper.Dispatcher;

                var item = new ItemToLoad()
                {
                    State = PdfPageLoadingState.Header,
                    PageWrapper = pageWrapper
                };

                if (index < 0)
                    _pending.Add(item);
                else
                    _pending.Insert(index, item);
            }

            public void CancelLoadingPage(PdfPageElementWrapper pageWrapper)
            {
                var item = _pending.FirstOrDefault(x => x.PageWrapper == pageWrapper);
                if (item != null)
                {
                    item.Cancel = true;
                    _pending.Remove(item);
                }
            }

            /// <summary>
            /// Builds the first pending item that is visible, or else the first pending item.
            /// Header is read once; Commands repeats until ContinueLoadingCommands returns true;
            /// Annotations then finishes the text page and removes the item from the queue. If the
            /// item was not cancelled, its cache is updated and the wrapper shows a bitmap (below
            /// IMAGE_ZOOM, the element then being disposed) or the live element.
            /// </summary>
            void timer_Tick(object sender, EventArgs e)
            {
                if (IsSuspended)
                    return;

                var item = _pending.Where(item2 => !item2.PageWrapper.LayoutClip.IsEmpty).FirstOrDefault();

                if (item == null)
                    item = _pending.FirstOrDefault();

                if (item != null)
                {
                    var start = DateTime.Now;
                    while ((DateTime.Now - start).TotalMilliseconds < MAX_MILLISECONDS_TO_RUN)
                    {
                        if (!item.Cancel)
                        {
                            switch (item.State)
                            {
                                case PdfPageLoadingState.Header:
                                    item.PageWrapper.PageElement.LoadHeader();
                                    item.State = PdfPageLoadingState.Commands;
                                    break;
                                case PdfPageLoadingState.Commands:
                                    if (item.PageWrapper.PageElement.ContinueLoadingCommands(TimeSpan.FromMilliseconds(MAX_MILLISECONDS_TO_RUN)))
                                    {
                                        item.State = PdfPageLoadingState.Annotations;
                                    }
                                    break;
                                case PdfPageLoadingState.Annotations:
                                    item.PageWrapper.PageElement.LoadAnnotations();

                                    item.State = PdfPageLoadingState.Done;
                                    item.PageWrapper.PageElement.FinishTextPage();

                                    // Removed before the content swap, so the CancelLoadingPage
                                    // inside DisposePage finds nothing left to cancel.
                                    _pending.Remove(item);
                                    if (!item.Cancel)
                                    {
                                        item.PageWrapper.UpdateBitmapCache(Source.Zoom);

                                        if (Source.Zoom < IMAGE_ZOOM)
                                        {
                                            Image image = item.PageWrapper.PageElementToImage(item.PageWrapper.PageElement, Source.Zoom);

                                            item.PageWrapper.Content = image;

                                            item.PageWrapper.DisposePage();

                                            // The element was just dropped, so its memory is
                                            // reclaimed right away.
                                            GC.Collect();
                                        }
                                        else
                                        {
                                            item.PageWrapper.Content = item.PageWrapper.PageElement;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Runs one slice exactly like the tick handler, then calls Continue so the timer runs
            /// only while items remain.
            /// </summary>
            public void Load()
            {
                if (IsSuspended)
                    return;

                var item = _pending.Where(item2 => !item2.PageWrapper.LayoutClip.IsEmpty).FirstOrDefault();

                if (item == null)
                    item = _pending.FirstOrDefault();

                if (item != null)
                {
                    var start = DateTime.Now;
                    while ((DateTime.Now - start).TotalMilliseconds < MAX_MILLISECONDS_TO_RUN)
                    {
                        if (!item.Cancel)
                        {
                            switch (item.State)
                            {
                                case PdfPageLoadingState.Header:
                                    item.PageWrapper.PageElement.LoadHeader();
                                    item.State = PdfPageLoadingState.Commands;
                                    break;
                                case PdfPageLoadingState.Commands:
                                    if (item.PageWrapper.PageElement.ContinueLoadingCommands(TimeSpan.FromMilliseconds(MAX_MILLISECONDS_TO_RUN)))
                                    {
                                        item.State = PdfPageLoadingState.Annotations;
                                    }
                                    break;
                                case PdfPageLoadingState.Annotations:
                                    item.PageWrapper.PageElement.LoadAnnotations();

                                    item.State = PdfPageLoadingState.Done;
                                    item.PageWrapper.PageElement.FinishTextPage();

                                    _pending.Remove(item);
                                    if (!item.Cancel)
                                    {
                                        item.PageWrapper.UpdateBitmapCache(Source.Zoom);

                                        if (Source.Zoom < IMAGE_ZOOM)
                                        {
                                            Image image = item.PageWrapper.PageElementToImage(item.PageWrapper.PageElement, Source.Zoom);

                                            item.PageWrapper.Content = image;

                                            item.PageWrapper.DisposePage();

                                            GC.Collect();
                                        }
                                        else
                                        {
                                            item.PageWrapper.Content = item.PageWrapper.PageElement;
                                        }
                                    }
                                    break;
                            }
                        }
                    }

                    Continue();
                }
            }

            internal void MakeFirst(PdfPageElementWrapper wrapper)
            {
            }

            internal void ClearCache(PdfPageElementWrapper wrapper)
            {
            }
        }

        /// <summary>
        /// Presenter for one page: its Content is a live PdfPageElement, a rasterized Image or
        /// null. An empty LayoutClip means the page is off-screen.
        /// </summary>
        class PdfPageElementWrapper : ContentPresenter
        {
            private Rect _clip = Rect.Empty; // PDF page visible area
            private bool _addedInthisLayoutPass = false;

            public Rect LayoutClip
            {
                get
                {
                    return _clip;
                }
                set
                {
                    if (_clip != value)
                    {
                        _clip = value;
                    }
                }
            }
            public PdfPage Page
            {
                get;
                set;
            }
            /// <summary>
            /// Null before a page is first queued and after DisposePage.
            /// </summary>
            public PdfPageElement PageElement { get; set; }

            public bool RemoveFromVisualTree { get; set; }

            public PdfPageLoader Loader { get; set; }

            public event EventHandler<PreparedPageEventArgs> PreparedPage;

            private void OnPreparedPage(object sender, PreparedPageEventArgs e)
            {
                if (PreparedPage != null)
                    PreparedPage(this, e);
            }

            /// <summary>
            /// Fresh, unloaded element for Page; any previous element is dropped.
            /// </summary>
            public void ResetPageElement()
            {
                PageElement = new PdfPageElement(Page);
            }

            /// <summary>
            /// Divides the element's own Width and Height by dpi in place, so the element should
            /// not be shown again afterwards; callers dispose it. The matrix scales by dpi × zoom
            /// and flips vertically within the bitmap height. With a factor of 96, a height of 1056
            /// becomes 11; at zoom 0.2 the scale is 19.2, so y = 0 lands at 211.2 and y = 11 lands
            /// at 0.
            /// </summary>
            public Image PageElementToImage(PdfPageElement pageElement, double zoom)
            {
                var imageZoom = zoom;
                var dpi = PlatformIndependent.DPI;

                (pageElement as FrameworkElement).Width /= dpi;
                (pageElement as FrameworkElement).Height /= dpi;

                var resultPageMT = new MatrixTransform()
                {
                    Matrix = new Matrix(dpi * imageZoom, 0, 0, -dpi * imageZoom, 0, pageElement.Height * dpi * imageZoom),
                };

                var bitmap = new WriteableBitmap(pageElement, resultPageMT);
                Image image = new Image()
                {
                    Source = bitmap,
                };

                return image;
            }

            /// <summary>
            /// Queues the page at the end of the list only when nothing is shown.
            /// </summary>
            private void InitialPage()
            {
                _addedInthisLayoutPass = false;

                if (Content == null)
                {
                    ResetPageElement();
                    Loader.Add(this);
                }
            }

            /// <summary>
            /// Content is left alone here; the layout handler clears it and the image paths replace
            /// it.
            /// </summary>
            public void DisposePage()
            {
                PageElement = null;

                Loader.CancelLoadingPage(this);
            }

            /// <summary>
            /// Each arrange kicks the loader, which is how StartLoad's InvalidateArrange starts
            /// loading. Content fills the whole final size.
            /// </summary>
            protected override Size ArrangeOverride(Size finalSize)
            {
                Loader.Continue();

                if (Content != null)
                {
                    (Content as FrameworkElement).Arrange(new Rect(new Point(0, 0), finalSize));
                }

                return finalSize;
            }

            /// <summary>
            /// Last RenderAtScale applied; -1 after removal forces the next update to apply a cache
            /// again.
            /// </summary>
            double _zoom;
            /// <summary>
            /// Snaps the zoom to the first fixed cache level, in array order, that is at least
            /// newZoom; FirstOrDefault gives 0 when none is, and the last level is used instead.
            /// With levels {0.5, 1, 2}, zoom 0.8 uses 1 and zoom 3 uses 2. CacheMode is replaced
            /// only when the level changes.
            /// </summary>
            internal void UpdateBitmapCache(double newZoom)
            {
                if (RemoveFromVisualTree || PageElement == null)
                    return;

                var cacheLevels = TalleRenViewer.FixedZoomCacheValues;
                var calcZoom = cacheLevels.Where(z => z >= newZoom).FirstOrDefault();
                if (calcZoom == 0)
                    calcZoom = cacheLevels[cacheLevels.Length - 1];

                if (calcZoom != _zoom)
                {
                    PageElement.CacheMode = new BitmapCache()
                    {
                        RenderAtScale = calcZoom
                    };

                    _zoom = calcZoom;
                }
            }

            /// <summary>
            /// Skipped when GPU acceleration is on, matching UpdateBitmapCache.
            /// </summary>
            internal void RemoveBitmapCache()
            {
                if (RemoveFromVisualTree)
                    return;

                _zoom = -1;

                if (PageElement != null)
                    PageElement.CacheMode = null;
            }
        }
    }
}
