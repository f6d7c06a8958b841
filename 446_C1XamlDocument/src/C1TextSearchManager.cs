/*
 * Runs text searches over the pages of a BeldaTorSource. It keeps the matches of each page in a
 * C1FoundDocumentRange and steps through them as start, next and previous results. A find start
 * replaces the results with an empty range and scans pages through FindPageRange, which loads
 * missing pages, turns each into a C1FoundPageRange and adds it. FindNext and FindPrevious move
 * within one page's positions and otherwise scan onward with wrap-around, while pages the document
 * loads by itself are searched in the PagesLoaded handler. The range and the active match are
 * shared by the caller, at most one background find and rendering code, and are guarded by
 * _foundRangeSync.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Windows.Foundation;
using System.Threading;
using Windows.Foundation.Collections;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Acts as its own IExecutionContext for synchronous finds, whose only way to stop is the
    /// LongOperation event. Async finds use a FindActivity as context instead.
    /// </summary>
    internal class C1TextSearchManager : IDisposable, IExecutionContext
    {
        BeldaTorSource _documentSource;
        /// <summary>
        /// Flat read-only view over _foundRange. FoundPositions returns this same instance for the
        /// manager's lifetime.
        /// </summary>
        C1FoundPositions _foundPositions;
        /// <summary>
        /// When true, a scan visits every page to collect all matches before returning the first
        /// one. When false, it stops at the first page with a match.
        /// </summary>
        bool _wholeDocument;
        /// <summary>
        /// Search options handed to each new C1FoundPageRange. Each find start replaces them and
        /// Reset clears them.
        /// </summary>
        C1FindTextParams _params;
        /// <summary>
        /// Matches of the current search, or null before any find start, after Reset or after the
        /// document is emptied. It is read and updated from several threads under _foundRangeSync.
        /// </summary>
        C1FoundDocumentRange _foundRange;
        /// <summary>
        /// Together with _activePositionIndex this identifies the active match. A null range or a
        /// negative index means there is no active match.
        /// </summary>
        C1FoundPageRange _activePageRange;
        int _activePositionIndex;
        /// <summary>
        /// Lock for _foundRange and the active-match fields, taken by GetFragmentHighligh, the
        /// PagesLoaded handler, the scan and the FoundPositions list.
        /// </summary>
        object _foundRangeSync;
        /// <summary>
        /// Page index that a scan is loading through InternalGetPage, or -1 when none. It is
        /// written with Interlocked because the PagesLoaded handler reads it from another thread.
        /// </summary>
        int _requestedPageIndex;
        /// <summary>
        /// The running async find, or null. While it is set, every Begin check throws
        /// InvalidOperationException, and CancelAsync waits until it is null again.
        /// </summary>
        FindActivity _activity;

        /// <summary>
        /// Subscribes to the source so that page loads add matches and an emptied document drops
        /// the results. Dispose removes both handlers.
        /// </summary>
        public C1TextSearchManager(BeldaTorSource documentSource)
        {
            _documentSource = documentSource;
            _documentSource.PageCountChanged += DocumentSourcePageCountChanged;
            _documentSource.PagesLoaded += DocumentSourcePagesLoaded;
            _foundPositions = new C1FoundPositions(this);
            _foundRangeSync = new object();
            _requestedPageIndex = -1;
        }
        ~C1TextSearchManager()
        {
            Dispose();
        }

        /// <summary>
        /// Searches pages that the document loads outside a scan while a search exists, so matches
        /// can appear on pages the scan has not reached. For each page in the loaded block, a range
        /// is added only if none exists yet and the page is available.
        /// </summary>
        private void DocumentSourcePagesLoaded(object sender, PagesLoadedEventArgs e)
        {
            bool foundChanged = false;
            lock (_foundRangeSync)
            {
                if (_foundRange != null)
                {
                    for (int i = 0; i < e.Count; i++)
                    {
                        int pageIndex = e.StartIndex + i;
                        // FindPageRange builds and adds the range for the page it is loading
                        // itself once InternalGetPage returns. Skipping that page here keeps a
                        // single range per page index.
                        if (_requestedPageIndex != pageIndex)
                        {
                            C1FoundPageRange pageRange = _foundRange.GetPageRangeByPageIndex(pageIndex);
                            if (pageRange == null)
                            {
                                C1Page page = DocumentSource.GetLoadedPage(pageIndex);
                                if (page != null)
                                {
                                    pageRange = new C1FoundPageRange(page, _params);
                                    _foundRange.AddPageRange(pageRange);
                                    if (pageRange.Positions.Count > 0)
                                        foundChanged = true;
                                }
                            }
                        }
                    }
                }
            }
            // Raised after the lock is released, and only when a newly searched page has matches,
            // so handlers never run while _foundRangeSync is held here.
            if (foundChanged)
                OnFoundPositionsChanged();
        }

        /// <summary>
        /// Only a page count of zero resets the search; other page-count changes keep the existing
        /// results. Any background find is stopped before the range is cleared, so it cannot add to
        /// a range that no longer exists.
        /// </summary>
        private void DocumentSourcePageCountChanged(object sender, EventArgs e)
        {
            if (DocumentSource.PageCount == 0)
            {
                CancelAsync();
                lock (_foundRangeSync)
                    _foundRange = null;
                OnFoundPositionsChanged();
            }
        }

        /// <summary>
        /// Scans from startPageIndex in the given direction with wrap-around until the start page
        /// comes round again. It returns the first page range in scan order that has at least one
        /// match, or null if none does. For example, forward from page 2 of 4 visits pages 2, 3, 0
        /// and 1.
        /// </summary>
        private C1FoundPageRange FindPageRange(int startPageIndex, bool forward, IExecutionContext context)
        {
            int pageIndex = startPageIndex;
            C1FoundPageRange foundRange = null;
            int scanned = 0;
            do
            {
                bool foundChanged = false;
                C1FoundPageRange pageRange;
                lock (_foundRangeSync)
                {
                    // A page that was already searched is reused as is and does not count as a
                    // change of found positions.
                    pageRange = _foundRange.GetPageRangeByPageIndex(pageIndex);
                }
                if (pageRange == null)
                {
                    C1Page page = DocumentSource.GetLoadedPage(pageIndex);
                    if (page == null)
                    {
                        // A page that is not yet loaded is requested from the source with this
                        // scan's context. _requestedPageIndex marks it during that call so the
                        // PagesLoaded handler leaves it alone.
                        if (_wholeDocument || foundRange == null)
                        {
                            Interlocked.Exchange(ref _requestedPageIndex, pageIndex);
                            page = DocumentSource.InternalGetPage(pageIndex, context);
                            Interlocked.Exchange(ref _requestedPageIndex, -1);
                        }
                        else
                        {
                            pageIndex = pageIndex + 1;
                        }
                    }
                    if (page != null)
                    {
                        pageRange = new C1FoundPageRange(page, _params);
                        lock (_foundRangeSync)
                        {
                            _foundRange.AddPageRange(pageRange);
                        }
                        // Listeners are told only when the new page actually has matches. A page
                        // without matches still gets a range, so it is not searched again.
                        foundChanged = pageRange.Positions.Count > 0;
                    }
                }
                // Progress is the number of visited pages over PageCount, so after 3 of 4 pages
                // the value is 0.75. A false return, such as a LongOperation handler setting
                // Cancel, aborts the scan with OperationCanceledException.
                scanned++;
                if (!context.OnLongOperation((double)scanned / DocumentSource.PageCount, true))
                {
                    throw new OperationCanceledException();
                }
                if (foundChanged)
                    OnFoundPositionsChanged();
                // A LongOperation or FoundPositionsChanged handler above that resets the search runs
                // on this task, where CancelAsync only cancels. The scan ends here, before it reads
                // the cleared _foundRange or keeps a match of the reset search.
                context.CancellationToken.ThrowIfCancellationRequested();
                // Only the first page with matches is kept as the result, even when the whole
                // document is scanned.
                if ((pageRange != null) && (pageRange.Positions.Count > 0) && (foundRange == null))
                {
                    foundRange = pageRange;
                }
                if (!_wholeDocument && foundRange != null)
                {
                    break;
                }
                // Forward past the last page goes to page 0, and backward before page 0 goes to
                // the last page. The do-while ends when the index is back at startPageIndex.
                if (forward)
                {
                    pageIndex = pageIndex + 1;
                    if (pageIndex >= DocumentSource.PageCount)
                        pageIndex = 0;
                }
                else
                {
                    pageIndex = pageIndex - 1;
                    if (pageIndex < 0)
                        pageIndex = DocumentSource.PageCount - 1;
                }
            } while (pageIndex != startPageIndex);
            return foundRange;
        }

        /// <summary>
        /// Returns false only when a handler is attached, canCancel is true and the handler set
        /// Cancel. With no handler the operation always continues.
        /// </summary>
        protected bool OnLongOperation(double complete, bool canCancel)
        {
            if (LongOperation != null)
            {
                var e = new LongOperationEventArgs(complete, canCancel);
                LongOperation(this, e);
                if (canCancel)
                    return !e.Cancel;
                return true;
            }
            return true;
        }

        /// <summary>
        /// Copies the delegate before the null check, so a handler removed on another thread
        /// between the check and the call cannot cause a null invoke.
        /// </summary>
        protected void OnFoundPositionsChanged()
        {
            var foundPositionsChanged = FoundPositionsChanged;
            if (foundPositionsChanged != null)
                foundPositionsChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Finishes the running async find. It clears _activity first, which ends CancelAsync's
        /// wait and lets a completion handler start a new find. A null error maps to Completed,
        /// OperationCanceledException to Canceled, and anything else to Error with the exception
        /// kept. It then signals completion, raises FindActionCompleted and disposes the activity.
        /// </summary>
        protected void OnFindActionCompleted(C1FindTextAction action, C1FoundPosition position, Exception error)
        {
            var findActivity = _activity;
            _activity = null;
            if (error == null)
            {
                findActivity.Status = AsyncStatus.Completed;
                findActivity.Exception = null;
            }
            else if (error is OperationCanceledException)
            {
                findActivity.Status = AsyncStatus.Canceled;
                findActivity.Exception = null;
            }
            else
            {
                findActivity.Status = AsyncStatus.Error;
                findActivity.Exception = error;
            }
            findActivity.OnCompleted();
            var completedHandler = FindActionCompleted;
            if (completedHandler != null)
                completedHandler(this, new FindActionCompletedEventArgs(action, position, findActivity.Exception, findActivity.Status == AsyncStatus.Canceled));
            findActivity.Dispose();
        }

        /// <summary>
        /// Adds to highlight the match ranges of the fragment's page that fall in fragment, styled
        /// with findMatchHighlight, followed by the active match styled with
        /// activeFindMatchHighlight. Nothing is added when no search exists or the fragment's page
        /// has not been searched.
        /// </summary>
        public void GetFragmentHighligh(IList<C1FragmentHighlight> highlight, RenderTextFragment fragment, C1HighlightAttrs findMatchHighlight, C1HighlightAttrs activeFindMatchHighlight)
        {
            lock (_foundRangeSync)
            {
                if (_foundRange != null)
                {
                    C1FoundPageRange pageRange = _foundRange.GetPageRangeByPageIndex(fragment.Page.PageIndex);
                    if (pageRange != null)
                    {
                        C1TextBlockRange paragraphRange = pageRange.FindParagraphRange(fragment);
                        if (paragraphRange != null)
                            highlight.Add(new C1FragmentHighlight(paragraphRange, findMatchHighlight));
                        // The active match is highlighted only when both of its ends lie in this
                        // fragment. The length is end minus start, so a match from index 5 to 9
                        // becomes a range starting at 5 with length 4.
                        if ((_activePositionIndex >= 0) && (_activePageRange != null))
                        {
                            C1FoundPosition position = _activePageRange.Positions[_activePositionIndex];
                            C1TextFragmentTextPosition start = position.GetStart() as C1TextFragmentTextPosition;
                            C1TextFragmentTextPosition end = position.GetEnd() as C1TextFragmentTextPosition;
                            if ((start != null) && (end != null) && (start.Fragment == fragment) && (end.Fragment == fragment))
                            {
                                highlight.Add(new C1FragmentHighlight(
                                    new C1TextBlockRange(new C1TextRange[] { new C1TextRange(start.Index, end.Index - start.Index) }),
                                    activeFindMatchHighlight));
                            }
                        }
                    }
                }
            }
        }
        #region IDisposable Members

        /// <summary>
        /// Cancels any background find and waits for it before detaching, so no scan keeps running
        /// against the source. Afterwards DocumentSource is null.
        /// </summary>
        public void Dispose()
        {
            CancelAsync();
            if (_documentSource != null)
            {
                _documentSource.PageCountChanged -= DocumentSourcePageCountChanged;
                _documentSource.PagesLoaded -= DocumentSourcePagesLoaded;
                _documentSource = null;
            }
        }

        #endregion
        #region Find

        /// <summary>
        /// Preconditions for a find start: the source is not disposed, no async find is running,
        /// and the start index is between 0 and PageCount - 1. An empty document therefore always
        /// fails here with ArgumentException.
        /// </summary>
        private void BeginFindStart(int startPageIndex)
        {
            if (DocumentSource.IsDisposed)
                throw new InvalidOperationException();
            if (_activity != null)
                throw new InvalidOperationException();
            if ((startPageIndex < 0) || (startPageIndex >= DocumentSource.PageCount))
                throw new ArgumentException();
        }
        
        /// <summary>
        /// Returns the first match of the first page with matches found scanning forward from
        /// startPageIndex, or null when no page has one.
        /// </summary>
        private C1FoundPosition InternalFindStart(int startPageIndex, IExecutionContext context)
        {
            C1FoundPageRange pageRange = FindPageRange(startPageIndex, true, context);
            if (pageRange != null)
                return pageRange.Positions[0];
            return null;
        }
        
        /// <summary>
        /// Body of the background task. Its parameters come from _activity, which is assigned under
        /// the same lock before the task is started. Errors, including cancellation, are reported
        /// through OnFindActionCompleted. They are rethrown from the task only when ThrowException
        /// was requested; otherwise the task returns the position found so far.
        /// </summary>
        private C1FoundPosition InternalFindStartAsync(object data)
        {
            C1FoundPosition foundPosition = null;
            FindStartActivity findActivity = (FindStartActivity)_activity;
            try
            {
                foundPosition = InternalFindStart(findActivity.StartPageIndex, findActivity);
                OnFindActionCompleted(C1FindTextAction.Start, foundPosition, null);
                return foundPosition;
            }
            catch (Exception e)
            {
                OnFindActionCompleted(C1FindTextAction.Start, foundPosition, e);
                if (findActivity.ThrowException)
                    throw;
                return foundPosition;
            }
        }

        /// <summary>
        /// Finds the first document page to go to starting at the specified page index.
        /// </summary>
        public C1FoundPosition FindStart(int startPageIndex, bool wholeDocument, C1FindTextParams findParams)
        {
            // Starts a new search on the calling thread. Old results are replaced by an empty
            // range and listeners are told before the scan runs, with the manager itself as
            // context.
            lock (this)
            {
                BeginFindStart(startPageIndex);
                _foundRange = new C1FoundDocumentRange();
                _wholeDocument = wholeDocument;
                _params = findParams;
            }
            // Listeners first see the emptied range, then get notified again each time a scanned
            // page brings matches.
            OnFoundPositionsChanged();
            return InternalFindStart(startPageIndex, this);
        }

        /// <summary>
        /// Starts finding the first document page to go to starting at the specified page index.
        /// </summary>
        public IAsyncOperationWithProgress<C1FoundPosition, double> FindStartAsyncEx(int startPageIndex, bool wholeDocument, C1FindTextParams findParams, bool throwException)
        {
            FindActivity task;
            // Same set-up as FindStart, except the range is swapped under _foundRangeSync, the
            // lock that GetFragmentHighligh and the PagesLoaded handler take. The scan then runs
            // on a new task, and the returned object is the activity itself, which also holds that
            // task.
            lock (this)
            {
                BeginFindStart(startPageIndex);
                lock (_foundRangeSync)
                {
                    _foundRange = new C1FoundDocumentRange();
                    _wholeDocument = wholeDocument;
                    _params = findParams;
                }
                OnFoundPositionsChanged();
                _activity = new FindStartActivity()
                {
                    Owner = this,
                    StartPageIndex = startPageIndex,
                    ThrowException = throwException
                };
                task = _activity;
                // The task always runs, so a cancel made before it starts still ends in
                // OnFindActionCompleted, which clears _activity.
                task.Task = new Task<C1FoundPosition>(InternalFindStartAsync, null);
                task.Task.Start();
                return task;
            }
        }
        /// <summary>
        /// Starts finding the first document page to go to starting at the specified page index.
        /// </summary>
        public Task<C1FoundPosition> FindStartAsync(int startPageIndex, bool wholeDocument, C1FindTextParams findParams, bool throwException)
        {
            // Unwraps the activity returned by FindStartAsyncEx into its task.
            return ((FindActivity)FindStartAsyncEx(startPageIndex, wholeDocument, findParams, throwException)).Task;
        }

        #endregion
        #region FindNext

        /// <summary>
        /// Next requires an existing search and a non-null position. The position need not belong
        /// to the current results; InternalFindNext then returns null.
        /// </summary>
        private void BeginFindNext(C1FoundPosition foundPosition)
        {
            if (DocumentSource.IsDisposed)
                throw new InvalidOperationException();
            if (_activity != null)
                throw new InvalidOperationException();
            if ((_foundRange == null) || (foundPosition == null))
                throw new InvalidOperationException();
        }

        /// <summary>
        /// Steps to the next match on the same page, or otherwise scans forward from the following
        /// page, wrapping after the last one. With 3 pages and the last match of page 1, the scan
        /// visits pages 2, 0 and then 1. A search whose only matches are on page 1 therefore wraps
        /// back to its first match.
        /// </summary>
        private C1FoundPosition InternalFindNext(C1FoundPosition initialPosition, IExecutionContext context)
        {
            C1FoundPageRange pageRange;
            int index;
            // A position that is not in the current results, for example one kept from an earlier
            // search, yields null.
            if (!_foundPositions.GetFoundPositionInfo(initialPosition, out pageRange, out index))
                return null;
            if (index < (pageRange.Positions.Count - 1))
                return pageRange.Positions[index + 1];
            int pageIndex = (pageRange.Page.PageIndex >= DocumentSource.PageCount - 1) ? 0 : pageRange.Page.PageIndex + 1;
            pageRange = FindPageRange(pageIndex, true, context);
            if (pageRange != null)
                return pageRange.Positions[0];
            return null;
        }

        /// <summary>
        /// Same completion and error handling as InternalFindStartAsync, reported as
        /// C1FindTextAction.Next.
        /// </summary>
        private C1FoundPosition InternalFindNextAsync(object data)
        {
            C1FoundPosition foundPosition = null;
            FindNextPreviousActivity findActivity = (FindNextPreviousActivity)_activity;
            try
            {
                foundPosition = InternalFindNext(findActivity.InitialPosition, findActivity);
                OnFindActionCompleted(C1FindTextAction.Next, foundPosition, null);
                return foundPosition;
            }
            catch (Exception e)
            {
                OnFindActionCompleted(C1FindTextAction.Next, foundPosition, e);
                if (findActivity.ThrowException)
                    throw;
                return foundPosition;
            }
        }

        /// <summary>
        /// Finds next document page to go to.
        /// </summary>
        public C1FoundPosition FindNext(C1FoundPosition initialPosition)
        {
            // Only the preconditions are checked under the lock. The step itself runs on the
            // caller's thread with the manager as context.
            lock (this)
            {
                BeginFindNext(initialPosition);
            }
            return InternalFindNext(initialPosition, this);
        }

        /// <summary>
        /// Starts finding next search result to go to.
        /// </summary>
        public IAsyncOperationWithProgress<C1FoundPosition, double> FindNextAsyncEx(C1FoundPosition initialPosition, bool throwException)
        {
            // Reserving _activity under the lock makes a second async find fail in its Begin check
            // until this one completes.
            FindActivity task;
            lock (this)
            {
                BeginFindNext(initialPosition);
                _activity = new FindNextPreviousActivity()
                {
                    Owner = this,
                    InitialPosition = initialPosition,
                    ThrowException = throwException
                };
                task = _activity;
                task.Task = new Task<C1FoundPosition>(InternalFindNextAsync, null);
                task.Task.Start();
                return task;
            }
        }
        /// <summary>
        /// Starts finding next search result to go to.
        /// </summary>
        public Task<C1FoundPosition> FindNextAsync(C1FoundPosition foundPosition, bool throwException)
        {
            return ((FindActivity)FindNextAsyncEx(foundPosition, throwException)).Task;
        }

        #endregion
        #region FindPrevious

        private void BeginFindPrevious(C1FoundPosition foundPosition)
        {
            if (DocumentSource.IsDisposed)
                throw new InvalidOperationException();
            if (_activity != null)
                throw new InvalidOperationException();
            if ((_foundRange == null) || (foundPosition == null))
                throw new InvalidOperationException();
        }

        /// <summary>
        /// Mirror of InternalFindNext. It returns the previous match on the same page, or else the
        /// last match of the first page with matches found scanning backward from the page before,
        /// wrapping from page 0 to the last page.
        /// </summary>
        private C1FoundPosition InternalFindPrevious(C1FoundPosition foundPosition, IExecutionContext context)
        {
            C1FoundPageRange pageRange;
            int index;
            if (!_foundPositions.GetFoundPositionInfo(foundPosition, out pageRange, out index))
                return null;
            if (index > 0)
                return pageRange.Positions[index - 1];
            int pageIndex = (pageRange.Page.PageIndex <= 0) ? DocumentSource.PageCount - 1 : pageRange.Page.PageIndex - 1;
            pageRange = FindPageRange(pageIndex, false, context);
            if (pageRange != null)
                return pageRange.Positions[pageRange.Positions.Count - 1];
            return null;
        }

        /// <summary>
        /// Background body for FindPreviousAsyncEx, with the same error handling, reported as
        /// C1FindTextAction.Previous.
        /// </summary>
        private C1FoundPosition InternalFindPreviousAsync(object data)
        {
            C1FoundPosition foundPosition = null;
            FindNextPreviousActivity findActivity = (FindNextPreviousActivity)_activity;
            try
            {
                foundPosition = InternalFindPrevious(findActivity.InitialPosition, findActivity);
                OnFindActionCompleted(C1FindTextAction.Previous, foundPosition, null);
                return foundPosition;
            }
            catch (Exception e)
            {
                OnFindActionCompleted(C1FindTextAction.Previous, foundPosition, e);
                if (findActivity.ThrowException)
                    throw;
                return foundPosition;
            }
        }

        /// <summary>
        /// Finds previous document page to go to.
        /// </summary>
        public C1FoundPosition FindPrevious(C1FoundPosition foundPosition)
        {
            lock (this)
            {
                BeginFindPrevious(foundPosition);
            }
            return InternalFindPrevious(foundPosition, this);
        }

        /// <summary>
        /// Starts finding previous search result to go to.
        /// </summary>
        public IAsyncOperationWithProgress<C1FoundPosition, double> FindPreviousAsyncEx(C1FoundPosition initialPosition, bool throwException)
        {
            FindActivity task;
            lock (this)
            {
                BeginFindPrevious(initialPosition);
                _activity = new FindNextPreviousActivity()
                {
                    Owner = this,
                    InitialPosition = initialPosition,
                    ThrowException = throwException
                };
                task = _activity;
                task.Task = new Task<C1FoundPosition>(InternalFindPreviousAsync, null);
                task.Task.Start();
                return task;
            }
        }
        /// <summary>
        /// Starts finding previous search result to go to.
        /// </summary>
        public Task<C1FoundPosition> FindPreviousAsync(C1FoundPosition foundPosition, bool throwException)
        {
            return ((FindActivity)FindPreviousAsyncEx(foundPosition, throwException)).Task;
        }

        #endregion

        /// <summary>
        /// Drops the current search entirely. Background work is cancelled first so it cannot add
        /// pages to the cleared range; then results, options and the active match are cleared and
        /// listeners are notified. FindNext and FindPrevious throw until a new find start.
        /// </summary>
        public void Reset()
        {
            CancelAsync();
            lock (_foundRangeSync)
            {
                _foundRange = null;
                _params = null;
                _activePageRange = null;
                _activePositionIndex = -1;
            }
            OnFoundPositionsChanged();
        }

        /// <summary>
        /// Cancels all pending asynchronous find activity.
        /// </summary>
        public void CancelAsync()
        {
            // Signals the running activity to stop. Unless the call comes from that activity's own
            // task, it then waits until the activity has completed.
            lock (this)
            {
                if (_activity != null)
                {
                    _activity.Cancel();
                    // A handler running on the worker task cannot wait for that same task.
                    if (_activity.Task.Id == Task.CurrentId)
                        return;
                }
            }
            // Returns only after the background find has reached OnFindActionCompleted, which sets
            // _activity to null. Callers on other threads can then rely on no worker thread
            // touching _foundRange afterwards.
            var spinner = new SpinWait();
            // Volatile.Read makes the null written by the finishing task visible to this loop.
            while (Volatile.Read(ref _activity) != null)
            {
                spinner.SpinOnce();
            }
        }

        /// <summary>
        /// True when a search exists and at least one searched page has a match.
        /// </summary>
        public bool HasFoundPositions()
        {
            lock (_foundRangeSync)
            {
                return (_foundRange != null) && (!_foundRange.IsEmpty());
            }
        }

        /// <summary>
        /// The active match used by GetFragmentHighligh. Reading returns null when there is no
        /// search or no active match.
        /// </summary>
        public C1FoundPosition ActiveFoundPosition
        {
            get
            {
                lock (_foundRangeSync)
                {
                    return (_foundRange != null) && (_activePageRange != null) && (_activePositionIndex >= 0)
                        ? _activePageRange.Positions[_activePositionIndex] : null;
                }
            }
            set
            {
                // Setting requires a search and accepts null to clear the active match.
                // GetFoundPositionInfo writes straight into the active fields, so a failed lookup
                // leaves them cleared before ArgumentException is thrown. Its nested lock on
                // _foundRangeSync is re-entered by the same thread.
                lock (_foundRangeSync)
                {
                    if (_foundRange == null)
                        throw new InvalidOperationException();
                    if (value == null)
                    {
                        _activePageRange = null;
                        _activePositionIndex = -1;
                    }
                    else if (!_foundPositions.GetFoundPositionInfo(value, out _activePageRange, out _activePositionIndex))
                        throw new ArgumentException();
                }
            }
        }

        public BeldaTorSource DocumentSource { get { return _documentSource; } }

        /// <summary>
        /// Read without a lock; these reflect the last find start or Reset.
        /// </summary>
        public C1FindTextParams Params { get { return _params; } }

        public bool WholeDocument { get { return _wholeDocument; } }

        /// <summary>
        /// Returns the field directly, without taking _foundRangeSync.
        /// </summary>
        internal C1FoundDocumentRange FoundRange { get { return _foundRange; } }

        public IList<C1FoundPosition> FoundPositions { get { return _foundPositions; } }

        /// <summary>
        /// Raised on the scanning thread, which is a task thread for async finds. Setting Cancel
        /// stops the scan.
        /// </summary>
        public event LongOperationEventHandler LongOperation;
        public event EventHandler FoundPositionsChanged;
        public event EventHandler<FindActionCompletedEventArgs> FindActionCompleted;

        /// <summary>
        /// Live read-only list over _foundRange. Each member walks the page ranges in
        /// GetPageRangeByIndex order under _foundRangeSync, so a flat index counts positions across
        /// pages. Members that change the list, and enumeration, throw NotSupportedException, so
        /// callers use Count and the indexer.
        /// </summary>
        private class C1FoundPositions : IList<C1FoundPosition>
        {
            C1TextSearchManager _owner;

            internal C1FoundPositions(C1TextSearchManager owner)
            {
                _owner = owner;
            }

            /// <summary>
            /// Finds the page range that holds foundPosition and its index there, comparing with
            /// ==. It returns false, with null and -1, when there is no search or no match.
            /// </summary>
            public bool GetFoundPositionInfo(C1FoundPosition foundPosition, out C1FoundPageRange foundPageRange, out int foundPositionIndex)
            {
                foundPageRange = null;
                foundPositionIndex = -1;
                lock (_owner._foundRangeSync)
                {
                    if (_owner._foundRange == null)
                        return false;
                    for (int i = 0; i < _owner._foundRange.PageCount; i++)
                    {
                        C1FoundPageRange pageRange = _owner._foundRange.GetPageRangeByIndex(i);
                        for (int j = 0; j < pageRange.Positions.Count; j++)
                        {
                            if (pageRange.Positions[j] == foundPosition)
                            {
                                foundPageRange = pageRange;
                                foundPositionIndex = j;
                                return true;
                            }
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// Flat index of item, counting all positions of earlier page ranges. Returns -1 when
            /// the item is absent or there is no search.
            /// </summary>
            public int IndexOf(C1FoundPosition item)
            {
                lock (_owner._foundRangeSync)
                {
                    if (_owner._foundRange == null)
                        return -1;
                    int foundIndex = 0;
                    for (int i = 0; i < _owner._foundRange.PageCount; i++)
                    {
                        C1FoundPageRange pageRange = _owner._foundRange.GetPageRangeByIndex(i);
                        for (int j = 0; j < pageRange.Positions.Count; j++)
                        {
                            if (pageRange.Positions[j] == item)
                                return foundIndex;
                            foundIndex++;
                        }
                    }
                }
                return -1;
            }

            public bool IsEmpty()
            {
                lock (_owner._foundRangeSync)
                {
                    return (_owner._foundRange != null) ? _owner._foundRange.IsEmpty() : true;
                }
            }
            #region IList<C1FoundPosition> Members

            int IList<C1FoundPosition>.IndexOf(C1FoundPosition item)
            {
                return IndexOf(item);
            }

            void IList<C1FoundPosition>.Insert(int index, C1FoundPosition item)
            {
                throw new NotSupportedException();
            }

            void IList<C1FoundPosition>.RemoveAt(int index)
            {
                throw new NotSupportedException();
            }

            public int Count
            {
                get
                {
                    lock (_owner._foundRangeSync)
                    {
                        if (_owner._foundRange == null)
                            return 0;
                        int foundCount = 0;
                        for (int i = 0; i < _owner._foundRange.PageCount; i++)
                        {
                            C1FoundPageRange pageRange = _owner._foundRange.GetPageRangeByIndex(i);
                            foundCount += pageRange.Positions.Count;
                        }
                        return foundCount;
                    }
                }
            }

            /// <summary>
            /// Finds the page range containing the flat index by keeping a running total. With
            /// ranges of 2 and 3 positions, index 3 skips the first range because 0 + 2 is not
            /// above 3, then 2 + 3 exceeds 3, giving Positions[1] of the second range. An index
            /// past the end, or no search at all, throws ArgumentException.
            /// </summary>
            public C1FoundPosition this[int index]
            {
                get
                {
                    lock (_owner._foundRangeSync)
                    {
                        if (_owner._foundRange == null)
                            throw new ArgumentException();
                        int foundIndex = 0;
                        for (int i = 0; i < _owner._foundRange.PageCount; i++)
                        {
                            C1FoundPageRange pageRange = _owner._foundRange.GetPageRangeByIndex(i);
                            if (foundIndex + pageRange.Positions.Count > index)
                            {
                                return pageRange.Positions[index - foundIndex];
                            }
                            foundIndex += pageRange.Positions.Count;
                        }
                        throw new ArgumentException();
                    }
                }
            }

            C1FoundPosition IList<C1FoundPosition>.this[int index]
            {
                get
                {
                    return this[index];
                }
                set
                {
                    throw new NotSupportedException();
                }
            }

            #endregion
            #region ICollection<C1FoundPosition> Members

            void ICollection<C1FoundPosition>.Add(C1FoundPosition item)
            {
                throw new NotSupportedException();
            }

            void ICollection<C1FoundPosition>.Clear()
            {
                throw new NotSupportedException();
            }

            bool ICollection<C1FoundPosition>.Contains(C1FoundPosition item)
            {
                return IndexOf(item) >= 0;
            }

            /// <summary>
            /// Copies all positions in flat order starting at arrayIndex. Throws ArgumentException
            /// when there is no search.
            /// </summary>
            void ICollection<C1FoundPosition>.CopyTo(C1FoundPosition[] array, int arrayIndex)
            {
                lock (_owner._foundRangeSync)
                {
                    if (_owner._foundRange == null)
                        throw new ArgumentException();
                    for (int i = 0; i < _owner._foundRange.PageCount; i++)
                    {
                        C1FoundPageRange pageRange = _owner._foundRange.GetPageRangeByIndex(i);
                        for (int j = 0; j < pageRange.Positions.Count; j++)
                        {
                            array[arrayIndex] = pageRange.Positions[j];
                            arrayIndex++;
                        }
                    }
                }
            }

            int ICollection<C1FoundPosition>.Count
            {
                get { return Count; }
            }

            bool ICollection<C1FoundPosition>.IsReadOnly
            {
                get { return true; }
            }

            bool ICollection<C1FoundPosition>.Remove(C1FoundPosition item)
            {
                throw new NotSupportedException();
            }

            #endregion
            #region IEnumerable<C1FoundPosition> Members

            /// <summary>
            /// Enumeration is not supported, so a foreach over FoundPositions throws.
            /// </summary>
            IEnumerator<C1FoundPosition> IEnumerable<C1FoundPosition>.GetEnumerator()
            {
                throw new NotSupportedException();
            }

            #endregion
            #region IEnumerable Members

            IEnumerator IEnumerable.GetEnumerator()
            {
                throw new NotSupportedException();
            }

            #endregion
        }
        /// <summary>
        /// Execution context of one async find. It combines the activity's own cancellation with
        /// the owner's LongOperation event.
        /// </summary>
        private abstract class FindActivity : Activity<C1FoundPosition>
        {
            public C1TextSearchManager Owner;
            public bool ThrowException;

            /// <summary>
            /// Checks the base activity first and asks the owner only if the base allows
            /// continuing, so either one can stop the scan.
            /// </summary>
            public override bool OnLongOperation(double complete, bool canCancel)
            {
                if (!base.OnLongOperation(complete, canCancel))
                    return false;
                return Owner.OnLongOperation(complete, canCancel);
            }
        }
        private class FindStartActivity : FindActivity
        {
            public int StartPageIndex;
        }
        private class FindNextPreviousActivity : FindActivity
        {
            public C1FoundPosition InitialPosition;
        }
        #region IExecutionContext Members

        /// <summary>
        /// Synchronous finds use the manager as context and have no cancellation token. Only a
        /// LongOperation handler setting Cancel can stop them.
        /// </summary>
        CancellationToken IExecutionContext.CancellationToken
        {
            get { return CancellationToken.None; }
        }

        bool IExecutionContext.OnLongOperation(double complete, bool canCancel)
        {
            return OnLongOperation(complete, canCancel);
        }

        #endregion
    }
}
