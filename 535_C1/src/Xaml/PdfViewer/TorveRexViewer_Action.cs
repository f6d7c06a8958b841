/*
 * Zoom stepping, two-way sync of zoom and scroll state with the page list, page render scheduling
 * and text search for the viewer. _updatingZoomAndViewMode stops the viewer from pushing values
 * back to the page list while it copies the list's own change into Zoom and ViewMode. In System
 * render mode, 100 ms dispatcher timers wait for offsets or zoom to settle; UpdatePages then
 * queues rendering for the pages near the viewport and clears the others. Search runs as
 * low-priority dispatcher jobs in two passes, and OnSearchCompleted selects the first hit and
 * updates counts between them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Silverlight;
using Windows.ApplicationModel;
using Windows.Foundation;
using Windows.UI.Core;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using C1.Silverlight.PdfViewer.Resources;

namespace C1.Xaml.PdfViewer
{
    partial class TorveRexViewer
    {
        #region Zoom
        /// <summary>
        /// Holds the target of a running zoom animation, so repeated zoom steps start from that
        /// target rather than from an intermediate value. The animation callback clears it.
        /// </summary>
        private double? _actualZoom;

        /// <summary>
        /// Picks the largest step below the current zoom, or the first step when none is lower, and
        /// animates to it around the viewport center. Example: at 1.1 the steps scanned from the
        /// top give 1.
        /// </summary>
        private void DecreaseZoom()
        {
            double zoom = FixedZooms.First();
            double z;

            foreach (var i in FixedZooms.Reverse())
            {
                z = i;
                if (z < ActualZoom)
                {
                    zoom = z;
                    break;
                }
            }

            if (_elementPageList != null)
            {
                Point midPoint = new Point(_elementPageList.ActualWidth / 2, _elementPageList.ActualHeight / 2);
                _actualZoom = zoom;
                _elementPageList.ZoomAnimation(zoom, midPoint, () =>
                {
                    _actualZoom = null;
                });
            }
        }

        /// <summary>
        /// Picks the smallest step above the current zoom, or the last step when none is higher.
        /// Example: at 1.1 it gives 1.25.
        /// </summary>
        private void IncreaseZoom()
        {
            double zoom = FixedZooms.Last();
            double z;

            foreach (var i in FixedZooms)
            {
                z = i;
                if (z > ActualZoom)
                {
                    zoom = z;
                    break;
                }
            }

            if (_elementPageList != null)
            {
                Point midPoint = new Point(_elementPageList.ActualWidth / 2, _elementPageList.ActualHeight / 2);
                _actualZoom = zoom;
                _elementPageList.ZoomAnimation(zoom, midPoint, () =>
                {
                    _actualZoom = null;
                });
            }
        }

        /// <summary>
        /// Changes the zoom factor of the <see cref="TorveRexViewer"/> to a specified value.
        /// </summary>
        /// <param name="targetZoom">The zoom factor that is smaller than or equal to 1 indicates zoom out, and larger than 1 indicates zoom in.</param>
        /// <param name="screenPoint">The zoom point position to the <see cref="Window"/>.</param>
        /// <param name="completed">The callback that is executed at the end of zooming.</param>
        public void ZoomAt(double targetZoom, Point screenPoint, Action completed)
        {
            // Before the template is applied nothing happens, and the completed callback is not
            // called.
            if (_elementPageList != null)
            {
                _actualZoom = targetZoom;
                _elementPageList.ZoomAnimation(targetZoom, screenPoint, () =>
                {
                    _actualZoom = null;
                    if (completed != null)
                    {
                        completed();
                    }
                });
            }
        }

        /// <summary>
        /// Rounding to two decimals makes a value like 0.999 compare equal to the step 1 instead of
        /// below it. Without a pending target this reads the page list, which must exist.
        /// </summary>
        private double ActualZoom
        {
            get
            {
                if (_actualZoom != null)
                {
                    return _actualZoom.Value;
                }

                return System.Math.Round(_elementPageList.ActualZoom, 2);
            }
        }

        /// <summary>
        /// Maps ViewMode to a page list zoom unit: Normal resets to 1, OnePage uses the one-item
        /// unit and Fitted uses the fill unit. Any other mode, such as FitWidth, leaves the zoom
        /// unchanged.
        /// </summary>
        private void UpdateZoom()
        {
            if (_elementPageList != null)
            {
                switch (ViewMode)
                {
                    case ViewMode.Normal:
                        _elementPageList.Zoom = new C1ZoomUnit(1);
                        break;
                    case ViewMode.OnePage:
                        _elementPageList.Zoom = C1ZoomUnit.OneItem;
                        break;
                    case ViewMode.Fitted:
                        _elementPageList.Zoom = C1ZoomUnit.Fill;
                        break;
                }
            }
        }

        private void OnViewModeChanged(ViewMode oldValue)
        {
            // Skipped while OnZoomChanged(object, EventArgs) copies the list's state into
            // ViewMode, so that copy does not reset the list's zoom.
            if (_elementPageList != null && !_updatingZoomAndViewMode)
            {
                UpdateZoom();
            }
        }

        /// <summary>
        /// Reading FixedZooms pushes the new range onto the page list; the commands then re-check
        /// their zoom limits.
        /// </summary>
        private void OnMaxZoomChanged(double oldValue)
        {
            var zooms = FixedZooms;
            UpdateCommands();
        }

        private void OnMinZoomChanged(double oldValue)
        {
            var zooms = FixedZooms;
            UpdateCommands();
        }
        #endregion Zoom

        #region ScrollBar with timer
        /// <summary>
        /// Last offsets and zoom seen by the System-mode settle timers. Each timer stops only when
        /// a tick sees the same value as the one before.
        /// </summary>
        private double _previousVerticalOffset;
        private DispatcherTimer _verticalTimer;
        private DispatcherTimer _zoomTimer;
        private double _previousZoom = -1;
        private DispatcherTimer _horizontalTimer;
        private double _previousHorizontalOffset;

        /// <summary>
        /// Document layout is suspended while the page list scrolls and resumed when scrolling
        /// ends.
        /// </summary>
        private void IsScrollingChanged(bool isScrolling)
        {
            if (Document != null)
            {
                Document.IsLayoutSuspended = isScrolling;
            }
        }

        private void IsZoomingChanged(bool isZooming)
        {
            if (Document != null)
            {
                Document.IsLayoutSuspended = isZooming;
            }
        }

        /// <summary>
        /// Scrolls the content to the specified horizontal offset.
        /// </summary>
        /// <param name="offset">The horizontal offset to scroll to.</param>
        public void ScrollToHorizontalOffset(double offset)
        {
            // Scrolls only when the target differs from the scroll viewer's offset. The round trip
            // through the page list event, HorizontalOffset and OnHorizontalOffsetChanged
            // therefore does not scroll again.
            if (_elementPageList != null && _elementPageList.ScrollViewer != null && _elementPageList.ScrollViewer.HorizontalOffset != offset)
            {
                _elementPageList.ScrollToHorizontalOffset(offset);
            }

            // In System mode one timer at a time ticks every 100 ms. It compares the offset passed
            // to the call that created it, so the first tick records that value, and the next tick
            // stops the timer and calls UpdatePages about 200 ms after the call.
            if (RenderMode == RenderMode.System && _horizontalTimer == null)
            {
                _horizontalTimer = new DispatcherTimer();
                _horizontalTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
                _horizontalTimer.Tick += (s, o) =>
                {
                    if (_previousHorizontalOffset != offset)
                    {
                        _previousHorizontalOffset = offset;
                        return;
                    }

                    _horizontalTimer.Stop();
                    _horizontalTimer = null;
                    UpdatePages();
                };
                _horizontalTimer.Start();
            }
        }

        /// <summary>
        /// Scrolls the content to the specified vertical offset.
        /// </summary>
        /// <param name="offset">The vertical offset to scroll to.</param>
        public void ScrollToVerticalOffset(double offset)
        {
            // Uses the same guard and System-mode timer as the horizontal case.
            if (_elementPageList != null && _elementPageList.ScrollViewer != null && _elementPageList.ScrollViewer.VerticalOffset != offset)
            {
                _elementPageList.ScrollToVerticalOffset(offset);
            }

            if (RenderMode == RenderMode.System && _verticalTimer == null)
            {
                _verticalTimer = new DispatcherTimer();
                _verticalTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
                _verticalTimer.Tick += (s, o) =>
                {
                    if (_previousVerticalOffset != offset)
                    {
                        _previousVerticalOffset = offset;
                        return;
                    }

                    _verticalTimer.Stop();
                    _verticalTimer = null;
                    UpdatePages();
                };
                _verticalTimer.Start();
            }
        }

        private void OnZoomChanged(double oldValue)
        {
            // Zoom is pushed into the page list unless the change came from the page list itself.
            if (_elementPageList != null && !_updatingZoomAndViewMode)
            {
                _elementPageList.Zoom = new C1ZoomUnit(Zoom);
            }

            // Cached documents are dropped on every Zoom change.
            if (_cacheDocument != null)
            {
                _cacheDocument.Clear();
            }

            // Unlike the offset timers, this one reads ScrollViewer.ZoomFactor on each tick. It
            // keeps waiting while the zoom is moving and renders once two ticks 100 ms apart see
            // the same factor.
            if (RenderMode == RenderMode.System && _zoomTimer == null)
            {
                _zoomTimer = new DispatcherTimer();
                _zoomTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
                _zoomTimer.Tick += (s, o) =>
                {
                    if (_previousZoom != ScrollViewer.ZoomFactor)
                    {
                        _previousZoom = ScrollViewer.ZoomFactor;
                        return;
                    }

                    _zoomTimer.Stop();
                    _zoomTimer = null;
                    UpdatePages();
                };
                _zoomTimer.Start();
            }
        }

        private void OnHorizontalOffsetChanged(double oldValue)
        {
            // Changes to the property, made by code or by the page list handlers, are forwarded to
            // the page list.
            ScrollToHorizontalOffset(HorizontalOffset);
        }

        private void OnVerticalOffsetChanged(double oldValue)
        {
            ScrollToVerticalOffset(VerticalOffset);
        }
        #endregion

        #region Update Pages
        internal void OnRenderModeChanged(RenderMode oldValue)
        {
            // Acts only on a real mode change with a parsed document. It hides the selection
            // thumbs, rewinds the source stream, and then either reuses the cached document for
            // the new mode or reparses through LoadDocument, which clears the cache.
            if (oldValue != RenderMode)
            {
                if (Document != null && Document._pdfParser != null)
                {
                    HideFrameworkElement(StartThumb);
                    HideFrameworkElement(EndThumb);
                    var documentStream = Document._pdfParser.DocumentStream;
                    var password = Document._pdfParser.Password;
                    if (documentStream != null)
                    {
                        // The stream is rewound so a reparse starts from the first byte.
                        documentStream.Position = 0;
                        if (_cacheDocument != null && _cacheDocument.Keys.Contains(RenderMode))
                        {
                            Document = _cacheDocument[RenderMode];
                            UpdateDocument();
                            UpdatePages();
                        }
                        else
                        {
                            LoadDocument(documentStream, password);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps rendered content only near the viewport. It finds the run of visible items and
        /// widens it by one page on each side. Page elements outside the range have their first
        /// Grid emptied; those inside are queued with the operation loader at the current zoom and
        /// offsets.
        /// </summary>
        private void UpdatePages()
        {
            if (_elementPageList == null)
                return;

            if (_previousViewMode != ViewMode)
            {
                _previousViewMode = ViewMode;
                UpdateZoom();
            }

            if (_elementPageList != null)
            {
                var panel = _elementPageList.ScrollViewer;

                int firstVisibleIndex = -1;
                int lastVisibleIndex = -1;

                // Scans from the top and stops at the first non-visible item after a visible run.
                // With one visible page lastVisibleIndex stays -1 and is raised to the first
                // index. With none both stay -1, and the range becomes index 0 alone. Example:
                // items 3 and 4 visible out of 10 gives the range 2 to 5.
                for (int i = 0; i < _elementPageList.Items.Count; i++)
                {
                    if (IsPageInViewport(i))
                    {
                        if (firstVisibleIndex == -1)
                            firstVisibleIndex = i;
                        else
                            lastVisibleIndex = i;
                    }
                    else
                    {
                        if (firstVisibleIndex != -1)
                            break;
                    }
                }

                if (lastVisibleIndex < firstVisibleIndex)
                    lastVisibleIndex = firstVisibleIndex;

                firstVisibleIndex = System.Math.Max(0, firstVisibleIndex - 1);
                lastVisibleIndex = System.Math.Min(lastVisibleIndex + 1, _elementPageList.Items.Count - 1);
                for (int i = 0; i < _elementPageList.Items.Count; i++)
                {
                    var item = _elementPageList.Items[i] as TorveRexPageContext;
                    var pe = item != null ? item.Page as PdfPageElement : null;
                    if (pe != null)
                    {
                        if (i < firstVisibleIndex || i > lastVisibleIndex)
                        {
                            // clear the visual pdf canvas
                            if (pe.Children.Count > 0)
                            {
                                var item3 = pe.Children[0] as Grid;
                                if (item3 != null)
                                {
                                    item3.Children.Clear();
                                }
                            }
                        }
                        else
                        {
                            Document._operationLoader.Add(pe, _elementPageList.ScrollViewer.ZoomFactor, VerticalOffset, HorizontalOffset, this);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any index between the item at the viewport's top-left corner and the item at its
        /// bottom-right corner counts as visible. Before the template is applied the result is
        /// false.
        /// </summary>
        private bool IsPageInViewport(int index)
        {
            if (_elementPageList != null)
            {
                int left = _elementPageList.GetIndexAt(new Point());
                int right = _elementPageList.GetIndexAt(new Point(_elementPageList.ActualWidth, _elementPageList.ActualHeight));

                return index >= left && index <= right;
            }

            return false;
        }

        private void UpdateDocument()
        {
            // Binds Document, possibly null, as the list's items and notifies PageCount and
            // PageNumber.
            if (_elementPageList != null)
            {
                _elementPageList.ItemsSource = Document;
                RaisePropertyChanged("PageCount");
                RaisePropertyChanged("PageNumber");
            }
        }

        private void OnPageListLoaded(object sender, RoutedEventArgs e)
        {
            // Reapplies the page and offsets once the list is loaded, and attaches input handling
            // if a document already exists.
            GoToPage(PageNumber);
            ScrollToVerticalOffset(VerticalOffset);
            ScrollToHorizontalOffset(HorizontalOffset);

            if (Document != null)
                AddEvents();
        }

        private void OnPageListItemContainerUnloaded(object sender, System.EventArgs e)
        {
            // When a container unloads, its loaded page element is detached from its parent
            // content control and the page context is closed.
            C1ListViewerItem item = sender as C1ListViewerItem;
            TorveRexPageContext context = item.Content as TorveRexPageContext;
            if (context != null && context.IsPageLoaded)
            {
                ContentControl oldParent = context.Page.Parent as ContentControl;
                if (oldParent != null)
                {
                    Util.CancelBindings(item);
                    oldParent.Content = null;
                    context.Close();
                }
            }
        }

        /// <summary>
        /// True while the page list's zoom is being copied into ViewMode and Zoom;
        /// OnViewModeChanged and OnZoomChanged(double) skip pushing values back then.
        /// </summary>
        private bool _updatingZoomAndViewMode = false;

        /// <summary>
        /// Derives ViewMode and Zoom from the list's zoom unit. A fill unit means Fitted unless the
        /// mode is already FitWidth, a one-item unit means OnePage, and anything else means Normal
        /// with the unit's own value. For fill and one-item units Zoom takes the computed
        /// ActualZoom.
        /// </summary>
        private void OnZoomChanged(object sender, System.EventArgs e)
        {
            if (_elementPageList != null)
            {
                _updatingZoomAndViewMode = true;
                var zoomUnit = _elementPageList.Zoom;
                var actualZoom = _elementPageList.ActualZoom;
                if (zoomUnit.IsFill)
                {
                    if (ViewMode != ViewMode.FitWidth && ViewMode != ViewMode.Fitted)
                    {
                        ViewMode = ViewMode.Fitted;
                    }
                    if (Zoom != actualZoom)
                    {
                        Zoom = actualZoom;
                    }
                }
                else if (zoomUnit.IsOneItem)
                {
                    if (ViewMode != ViewMode.OnePage)
                    {
                        ViewMode = ViewMode.OnePage;
                    }
                    if (Zoom != actualZoom)
                    {
                        Zoom = actualZoom;
                    }
                }
                else
                {
                    if (ViewMode != ViewMode.Normal)
                    {
                        ViewMode = ViewMode.Normal;
                    }
                    if (Zoom != zoomUnit.Value)
                    {
                        Zoom = zoomUnit.Value;
                    }
                }

                // In System mode the view mode is recorded here, so UpdatePages does not reapply
                // UpdateZoom for it.
                if (RenderMode == RenderMode.System)
                {
                    _previousViewMode = ViewMode;
                }
                _updatingZoomAndViewMode = false;
                // Marks PageNumber stale; raising the notification reads the property and so
                // recomputes it.
                _offsetOrZoomChanged = true;
                RaisePropertyChanged("PageNumber");
            }
        }

        private void OnHorizontalOffsetChanged(object sender, System.EventArgs e)
        {
            _offsetOrZoomChanged = true;
            // The resulting ScrollToHorizontalOffset call sees an equal offset and does not scroll
            // again.
            HorizontalOffset = _elementPageList.ScrollViewer.HorizontalOffset;
            RaisePropertyChanged("PageNumber");
        }

        private void OnVerticalOffsetChanged(object sender, System.EventArgs e)
        {
            _offsetOrZoomChanged = true;
            // The resulting ScrollToVerticalOffset call sees an equal offset and does not scroll
            // again.
            VerticalOffset = _elementPageList.ScrollViewer.VerticalOffset;
            RaisePropertyChanged("PageNumber");
        }

        private void OnBlackoutWordsChanged(string[] old)
        {
            // Only Extended mode with a document applies blackout words. The document replaces
            // them, and Document.Text has each word replaced by spaces of equal length, so
            // character positions stay the same. Each pass lower-cases the text.
            if (RenderMode != RenderMode.Extended)
                return;
            var pdfDocument = Document;
            if (pdfDocument == null)
                return;
            if (BlackoutWords != null)
            {
                pdfDocument.ReplaceBlackoutwords(BlackoutWords);
                for (int i = 0; i < BlackoutWords.Length; i++)
                {
                    pdfDocument.Text = pdfDocument.Text.ToLower().Replace(BlackoutWords[i].ToLower(), new string(' ', BlackoutWords[i].Length));
                }
            }
        }
        #endregion Update Pages

        #region Search
        /// <summary>
        /// _findIndexes holds match positions as offsets into the concatenated text of all pages.
        /// _findNumberOfPageList is the match cursor used by the Find overloads that take a page
        /// list.
        /// </summary>
        List<int> _findIndexes = new List<int>();
        private IAsyncAction _searchWorker;
        private int _findNumberOfPageList;

        private void OnFindTextChanged(string oldValue)
        {
            // No search is done without a document or in System render mode.
            if (Document == null)
                return;

            if (RenderMode == RenderMode.System)
                return;

            // An empty text, or one equal to a blackout word under StringEqualityComparer(true),
            // cancels any running search. It also zeroes both counters and collapses the selection
            // to zero length.
            if (string.IsNullOrEmpty(FindText) || (BlackoutWords != null && BlackoutWords.Contains(FindText, new StringEqualityComparer(true))))
            {
                _elementSearchIndicator.Visibility = Visibility.Collapsed;
                if (_searchWorker != null)
                {
                    _searchWorker.Cancel();
                }
                FindNumber = FindCount = 0;
                _findNumberOfPageList = 0;
                UpdateCommands();

                int index;
                Rect highlightedArea;
                Document.Select(Document.SelectionStart, 0, out index, out highlightedArea);
            }
            else
            {
                // Otherwise the search state is reset, and the text and blackout words are
                // captured so the worker uses the values from this moment. The old worker is
                // cancelled, and a low-priority dispatcher job runs the first pass.
                _findIndexes.Clear();
                _elementSearchIndicator.Visibility = Visibility.Visible;
                _hasFoundText = false;
                _findText = FindText;
                _blackoutWords = BlackoutWords;
                _searchForRest = false;
                if (_searchWorker != null)
                {
                    _searchWorker.Cancel();
                }
                _searchWorker = this.Dispatcher.RunAsync(CoreDispatcherPriority.Low, () => DoSearch(_searchWorker));
                _searchWorker.Completed += OnSearchWorkCompleted;
            }
        }

        private void OnSearchWorkCompleted(IAsyncAction asyncInfo, AsyncStatus asyncStatus)
        {
            OnSearchCompleted(_searchWorker);
        }

        private string _findText;
        private string[] _blackoutWords;
        bool _hasFoundText = false;
        int _firstPageNumber = 0;
        bool _searchForRest;

        /// <summary>
        /// Appends every match on one page to _findIndexes, offset by the total text length of
        /// earlier pages. Each search resumes one character after the previous hit, so overlaps are
        /// found: 'aa' in 'aaa' gives 0 and 1. Any exception is swallowed, and the matches added so
        /// far remain.
        /// </summary>
        private void Search(int pageindex)
        {
            try
            {
                string pageText;
                var stringComparison = StringComparison.CurrentCultureIgnoreCase;
                pageText = Document._pdfParser.Pages[pageindex].PageText;
                // Blackout words are blanked before the search, so no match reaches into one.
                if (_blackoutWords != null)
                {
                    for (int i = 0; i < _blackoutWords.Length; i++)
                    {
                        pageText = pageText.ToLower().Replace(_blackoutWords[i].ToLower(), new string(' ', _blackoutWords[i].Length));
                    }
                }

                int preindex = FindPreIndex(pageindex);
                int startIndex = pageText.IndexOf(_findText, 0, stringComparison);
                while (startIndex >= 0)
                {
                    _findIndexes.Add(startIndex + preindex);
                    startIndex = pageText.IndexOf(_findText, startIndex + 1, stringComparison);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Sums the text lengths of all earlier pages. Example: pages of 120 and 80 characters give
        /// 200 for page index 2.
        /// </summary>
        private int FindPreIndex(int pageindex)
        {
            int num = 0;
            for (int i = 0; i < pageindex; i++)
            {
                num += Document._pdfParser.Pages[i].PageText.Length;
            }
            return num;
        }

        /// <summary>
        /// First pass: scans from the current page to the end, then wraps to the start, stopping at
        /// the first page with any match and recording it in _firstPageNumber. Cancellation is
        /// checked before each page.
        /// </summary>
        private void DoSearch(IAsyncAction source)
        {
            if (_hasFoundText == false)
            {
                _findIndexes.Clear();
                var currentPage = _currentPageNumber - 1;
                for (int i = currentPage; i < PageCount; i++)
                {
                    if (source.Status == AsyncStatus.Canceled)
                    {
                        return;
                    }
                    Search(i);
                    if (_findIndexes.Count > 0)
                    {
                        _hasFoundText = true;
                        _firstPageNumber = i;
                        break;
                    }
                }

                if (_hasFoundText == false)
                {
                    for (int i = 0; i < currentPage; i++)
                    {
                        if (source.Status == AsyncStatus.Canceled)
                        {
                            return;
                        }
                        Search(i);
                        if (_findIndexes.Count > 0)
                        {
                            _hasFoundText = true;
                            _firstPageNumber = i;
                            return;
                        }
                    }
                }
            }
            else
            {
                // Second pass: searches the remaining pages. When the first hit came at or after
                // the current page, it covers pages after the hit, then pages before the current
                // one. When it wrapped, it covers pages after the hit up to the current one.
                // Example with 10 pages, current page 4 and a hit at index 6: indices 7 to 9, then
                // 0 to 2.
                int end = PageCount;
                int start = _currentPageNumber - 1;
                if (_firstPageNumber < _currentPageNumber - 1)
                {
                    end = _currentPageNumber;
                    start = 0;
                }

                for (int i = _firstPageNumber + 1; i < end; i++)
                {
                    if (source.Status == AsyncStatus.Canceled)
                    {
                        return;
                    }
                    Search(i);
                }

                for (int i = 0; i < start; i++)
                {
                    if (source.Status == AsyncStatus.Canceled)
                    {
                        return;
                    }
                    Search(i);
                }
                // Marks _findIndexes as complete, so OnSearchCompleted then only updates the
                // count.
                _searchForRest = true;
            }
        }

        /// <summary>
        /// Runs after each pass. After a first pass with a hit, it selects a match, scrolls it into
        /// view, publishes the partial count and starts the second pass. After the second pass, or
        /// a first pass without a hit, it only updates counts and commands.
        /// </summary>
        private void OnSearchCompleted(IAsyncAction source)
        {
            _elementSearchIndicator.Visibility = Visibility.Collapsed;
            // A cancelled pass is restarted as a new first pass.
            if (source.Status == AsyncStatus.Canceled)
            {
                _hasFoundText = false;
                _searchWorker = this.Dispatcher.RunAsync(CoreDispatcherPriority.Low, () => DoSearch(_searchWorker));
                _searchWorker.Completed += (s, e) => OnSearchCompleted(_searchWorker);
            }

            // An empty FindText stops any search and clears the count.
            if (FindText == string.Empty)
            {
                if (_searchWorker != null)
                {
                    _searchWorker.Cancel();
                }
                FindCount = 0;
                return;
            }

            var n = PageNumber;
            var startIndex = 0;

            // With an existing selection, the first match starting at or after it becomes current.
            // Example: selection at 150 with matches at 40, 160 and 300 picks 160, so FindNumber
            // is 2.
            if (Document.SelectionLength > 0)
            {
                var selectionStart = Document.SelectionStart;
                for (int i = 0; i < _findIndexes.Count; i++)
                {
                    if (_findIndexes[i] >= selectionStart)
                    {
                        startIndex = i;
                        break;
                    }
                }
            }

            if (_hasFoundText)
            {
                if (!_searchForRest)
                {
                    FindNumber = startIndex + 1;
                    int index;
                    Rect highlightedArea;
                    // Select reports the page index and highlighted rect, which is adjusted by
                    // ConvertToPageCoordinates before scrolling.
                    Document.Select(_findIndexes[startIndex], FindText.Length, out index, out highlightedArea);
                    _elementPageList.BringIndexIntoView(index, ConvertToPageCoordinates(highlightedArea), true);

                    FindCount = _findIndexes.Count;
                    _searchWorker = this.Dispatcher.RunAsync(CoreDispatcherPriority.Low, () => DoSearch(_searchWorker));
                    _searchWorker.Completed += (s, e) => OnSearchCompleted(_searchWorker);
                }
                else
                {
                    FindCount = _findIndexes.Count;
                    UpdateCommands();
                }
            }
            else
            {
                FindNumber = 0;
                int index;
                Rect highlightedArea;
                Document.Select(Document.SelectionStart, 0, out index, out highlightedArea);

                FindCount = _findIndexes.Count;
                UpdateCommands();
            }
        }

        /// <summary>
        /// Find the next match in a document.
        /// </summary>
        public void FindNext()
        {
            Find(true);
        }

        /// <summary>
        /// Find the nlast match to backward.
        /// </summary>
        public void FindPrevious()
        {
            Find(false);
        }

        /// <summary>
        /// Find the next match in the defined source.
        /// </summary>
        /// <param name="source">A list which is used for searching.</param>
        /// <returns>A <see cref="FindInfo"/> description the result.</returns>
        public FindInfo FindNext(IList<FrameworkElement> source)
        {
            return Find(true, source);
        }

        /// <summary>
        /// Find the last match in the defined source to backward.
        /// </summary>
        /// <param name="source">A list which is used for searching.</param>
        /// <returns>A <see cref="FindInfo"/> description the result.</returns>
        public FindInfo FindPrevious(IList<FrameworkElement> source)
        {
            return Find(false, source);
        }

        /// <summary>
        /// Moves a 1-based match cursor with wrap-around and selects that match. Without a source
        /// it uses FindNumber and scrolls the page list; with a source it uses its own cursor and
        /// returns a FindInfo instead. Example with 5 matches: next from 5 gives 1, previous from 1
        /// gives 5.
        /// </summary>
        private FindInfo Find(bool isNext, IList<FrameworkElement> source = null)
        {
            if (Document == null || _findIndexes.Count == 0)
            {
                return null;
            }

            if (source != null)
            {
                // A source must be non-empty and start with a PdfPageElement, otherwise null is
                // returned.
                if (source.Count == 0)
                    return null;

                if (!(source.First() is PdfPageElement))
                    return null;
            }

            var n = source == null ? FindNumber : _findNumberOfPageList;

            if (isNext)
            {
                n = (n >= _findIndexes.Count) ? 1 : n + 1;
            }
            else
            {
                n = (n <= 1) ? _findIndexes.Count : n - 1;
            }

            if (source == null)
            {
                FindNumber = n;
            }
            else
            {
                _findNumberOfPageList = n;
            }

            int index;
            Rect highlightedArea;
            Document.Select(_findIndexes[n - 1], FindText.Length, out index, out highlightedArea, source);

            // A negative index gives a null result without scrolling.
            if (index >= 0)
            {
                if (source == null)
                {
                    _elementPageList.BringIndexIntoView(index, ConvertToPageCoordinates(highlightedArea), true);
                }
                else
                {
                    return new FindInfo()
                    {
                        FindCount = _findIndexes.Count,
                        FindNumber = _findNumberOfPageList,
                        PageIndex = index
                    };
                }
            }

            return null;
        }

        /// <summary>
        /// Shifts the highlight by a fixed text margin and padding, and grows it by a focus margin
        /// on each side. Example: left 100, top 50, width 40, height 10 becomes 104, 51, 48, 18.
        /// </summary>
        private static Rect ConvertToPageCoordinates(Rect highlightedArea)
        {
            Thickness textMargin = new Thickness(6, 3, 6, 3);
            Thickness textPadding = new Thickness(2);
            Thickness focusVisualMargin = new Thickness(4);

            highlightedArea = new Rect(highlightedArea.Left + textMargin.Left + textPadding.Left - focusVisualMargin.Left,
                highlightedArea.Top + textMargin.Top + textPadding.Top - focusVisualMargin.Top,
                highlightedArea.Width + focusVisualMargin.Left + focusVisualMargin.Right,
                highlightedArea.Height + focusVisualMargin.Top + focusVisualMargin.Bottom);
            return highlightedArea;
        }
        #endregion Search
    }
}
