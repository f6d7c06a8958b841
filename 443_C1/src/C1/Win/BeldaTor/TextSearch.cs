// Written from the callers (268's viewer pane keeps a C1TextSearchManager for its document source: whether it found
// anything, the found positions it highlights and walks; the pane's core half follows 422's UWP pane) with 446's XAML
// C1TextSearchManager as the spec: the text of a document source's pages searched page by page from a start page,
// wrapping at either end (one page with matches at a time, or every page), each page's matches kept with their place
// on the page, the next and previous match, the matches of a fragment as highlights, the search on a task that can be
// cancelled. The text is that of the report's text fragments (RenderTextFragment), measured as they are drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using C1.Win.BeldaTor.Util;
using C1.Win.Interop;

namespace C1.Win.BeldaTor
{
    /// <summary>What to search for: the text, whether only whole words match, whether the case must match.</summary>
    public class C1FindTextParams
    {
        public C1FindTextParams(string text, bool wholeWord, bool matchCase)
        {
            if (string.IsNullOrEmpty(text)) throw new ArgumentException("The text to find is empty.", "text");
            Text = text;
            WholeWord = wholeWord;
            MatchCase = matchCase;
        }

        public string Text { get; private set; }
        public bool WholeWord { get; private set; }
        public bool MatchCase { get; private set; }
    }

    /// <summary>Which search ended.</summary>
    public enum C1FindTextAction
    {
        Start,
        Next,
        Previous,
    }

    /// <summary>A search that ended: which one and what it found (null for nothing).</summary>
    public class FindActionCompletedEventArgs : AsyncCompletedEventArgs
    {
        public FindActionCompletedEventArgs(C1FindTextAction action, C1FoundPosition position, Exception error, bool cancelled)
            : base(error, cancelled, null)
        {
            Action = action;
            Position = position;
        }

        public C1FindTextAction Action { get; private set; }
        public C1FoundPosition Position { get; private set; }
    }

    /// <summary>A match in a text fragment: its first character and length in the fragment's text, its carets on the page.</summary>
    internal sealed class C1TextFoundPosition : C1FoundPosition
    {
        readonly C1Page _page;
        readonly C1TextFragmentTextPosition _start, _end;
        readonly string _nearText;
        readonly int _positionInNearText;

        public C1TextFoundPosition(C1Page page, C1TextFragmentTextPosition start, C1TextFragmentTextPosition end, string nearText, int positionInNearText)
        {
            _page = page;
            _start = start;
            _end = end;
            _nearText = nearText;
            _positionInNearText = positionInNearText;
        }

        public RenderTextFragment Fragment { get { return _start.Fragment; } }
        public int Index { get { return _start.Index; } }
        public int Length { get { return _end.Index - _start.Index; } }

        public override C1Page GetPage() { return _page; }
        public override BeldaTorTextPosition GetStart() { return _start; }
        public override BeldaTorTextPosition GetEnd() { return _end; }
        public override string NearText { get { return _nearText; } }
        public override int PositionInNearText { get { return _positionInNearText; } }

        public override object GetFragmentRange(RenderFragment fragment)
        {
            return fragment == _start.Fragment ? (object)new C1TextRange(Index, Length) : null;
        }
    }

    /// <summary>The matches on one page, in the order of its text fragments.</summary>
    internal sealed class C1FoundPageRange
    {
        const int NearChars = 20;

        public C1FoundPageRange(C1Page page, IList<C1FoundPosition> positions)
        {
            Page = page;
            Positions = new List<C1FoundPosition>(positions ?? new C1FoundPosition[0]);
        }

        /// <summary>The matches in the page's text fragments (RenderTextFragment), in the order of the fragments.</summary>
        internal static IList<C1FoundPosition> FindInTextFragments(C1Page page, C1FindTextParams findParams, IC1TextMeasurementContext tmc)
        {
            var positions = new List<C1FoundPosition>();
            page.EnumerateFragments<RenderTextFragment>((fragment, offsX, offsY) =>
            {
                string text = fragment.GetText();
                C1FragmentTextLayout layout = null;
                foreach (int i in FindAll(text, findParams))
                {
                    if (layout == null)
                        layout = fragment.GetTextLayout(tmc, offsX, offsY);
                    if (layout == null)
                        break;
                    int e = i + findParams.Text.Length, ns = Math.Max(0, i - NearChars), ne = Math.Min(text.Length, e + NearChars);
                    positions.Add(new C1TextFoundPosition(page,
                        new C1TextFragmentTextPosition(fragment, i, layout.GetCaret(i)),
                        new C1TextFragmentTextPosition(fragment, e, layout.GetCaret(e)),
                        text.Substring(ns, ne - ns), i - ns));
                }
                return true;
            });
            return positions;
        }

        public C1Page Page { get; private set; }
        public List<C1FoundPosition> Positions { get; private set; }

        /// <summary>Where the text occurs: each start, not overlapping; whole words only when asked.</summary>
        internal static IEnumerable<int> FindAll(string text, C1FindTextParams p)
        {
            if (string.IsNullOrEmpty(text))
                yield break;
            var cmp = p.MatchCase ? StringComparison.Ordinal : StringComparison.CurrentCultureIgnoreCase;
            int len = p.Text.Length, i = 0;
            while (i <= text.Length - len)
            {
                int k = text.IndexOf(p.Text, i, cmp);
                if (k < 0)
                    yield break;
                bool whole = (k == 0 || !RenderTextFragment.IsWordChar(text[k - 1])) &&
                    (k + len == text.Length || !RenderTextFragment.IsWordChar(text[k + len]));
                if (!p.WholeWord || whole)
                {
                    yield return k;
                    i = k + len;
                }
                else
                    i = k + 1;
            }
        }
    }

    /// <summary>
    /// Searches the text of a document source's pages: FindStart from a page (the first page with matches, or every page
    /// with wholeDocument), then FindNext and FindPrevious from a match, wrapping at the document's ends. The matches
    /// found are kept by page (pages loaded meanwhile are searched as they come) and drawn through GetFragmentHighligh.
    /// One search runs at a time.
    /// </summary>
    public class C1TextSearchManager : IDisposable
    {
        BeldaTorSource _documentSource;
        readonly object _sync = new object();
        SortedDictionary<int, C1FoundPageRange> _foundRange;
        C1FindTextParams _params;
        bool _wholeDocument;
        C1FoundPosition _active;
        SearchContext _activity;
        // the positions' places are measured as the screen draws (96 dpi), in document units
        System.Drawing.Bitmap _measureBitmap;
        C1GdiGraphics _measure;

        public C1TextSearchManager(BeldaTorSource documentSource)
        {
            if (documentSource == null) throw new ArgumentNullException("documentSource");
            _documentSource = documentSource;
            _documentSource.PageCountChanged += DocumentSourcePageCountChanged;
            _documentSource.PagesLoaded += DocumentSourcePagesLoaded;
            _measureBitmap = new System.Drawing.Bitmap(1, 1);
            _measureBitmap.SetResolution(96, 96);
            _measure = new C1GdiGraphics(System.Drawing.Graphics.FromImage(_measureBitmap));
        }

        public BeldaTorSource DocumentSource { get { return _documentSource; } }
        public C1FindTextParams Params { get { return _params; } }
        public bool WholeDocument { get { return _wholeDocument; } }

        public event LongOperationEventHandler LongOperation;
        public event EventHandler FoundPositionsChanged;
        public event EventHandler<FindActionCompletedEventArgs> FindActionCompleted;

        /// <summary>Every match found so far, page by page.</summary>
        public IList<C1FoundPosition> FoundPositions
        {
            get
            {
                var list = new List<C1FoundPosition>();
                lock (_sync)
                    if (_foundRange != null)
                        foreach (var r in _foundRange.Values)
                            list.AddRange(r.Positions);
                return new ReadOnlyCollection<C1FoundPosition>(list);
            }
        }

        public bool HasFoundPositions()
        {
            lock (_sync)
            {
                if (_foundRange != null)
                    foreach (var r in _foundRange.Values)
                        if (r.Positions.Count > 0)
                            return true;
                return false;
            }
        }

        /// <summary>The match shown as the current one (drawn in the active highlight).</summary>
        public C1FoundPosition ActiveFoundPosition
        {
            get { return _active; }
            set { _active = value; }
        }

        void DocumentSourcePagesLoaded(object sender, PagesLoadedEventArgs e)
        {
            bool changed = false;
            lock (_sync)
            {
                if (_foundRange == null || _activity != null)
                    return;
                for (int i = e.StartIndex; i < e.StartIndex + e.Count; i++)
                {
                    if (_foundRange.ContainsKey(i))
                        continue;
                    var page = _documentSource.GetLoadedPage(i);
                    if (page == null)
                        continue;
                    var r = new C1FoundPageRange(page, _documentSource.InternalFindText(page, _params, _measure));
                    _foundRange.Add(i, r);
                    changed |= r.Positions.Count > 0;
                }
            }
            if (changed)
                OnFoundPositionsChanged();
        }

        void DocumentSourcePageCountChanged(object sender, EventArgs e)
        {
            if (_documentSource.PageCount != 0)
                return;
            CancelAsync();
            lock (_sync)
            {
                _foundRange = null;
                _active = null;
            }
            OnFoundPositionsChanged();
        }

        C1FoundPageRange GetPageRange(int pageIndex, bool load, IExecutionContext context)
        {
            lock (_sync)
            {
                C1FoundPageRange r;
                if (_foundRange.TryGetValue(pageIndex, out r))
                    return r;
            }
            var page = _documentSource.GetLoadedPage(pageIndex);
            if (page == null && load)
                page = _documentSource.InternalGetPage(pageIndex, context);
            if (page == null)
                return null;
            var range = new C1FoundPageRange(page, _documentSource.InternalFindText(page, _params, _measure));
            lock (_sync)
                _foundRange[pageIndex] = range;
            if (range.Positions.Count > 0)
                OnFoundPositionsChanged();
            return range;
        }

        /// <summary>
        /// Looks at the pages from startPageIndex on (forward or back, wrapping), each once; returns the first page with
        /// matches. Unless the whole document is searched, it stops there, and pages not loaded are not loaded once a
        /// match is found.
        /// </summary>
        C1FoundPageRange FindPageRange(int startPageIndex, bool forward, IExecutionContext context)
        {
            int count = _documentSource.PageCount, pageIndex = startPageIndex, scanned = 0;
            C1FoundPageRange found = null;
            if (count == 0)
                return null;
            do
            {
                context.CancellationToken.ThrowIfCancellationRequested();
                var r = GetPageRange(pageIndex, _wholeDocument || found == null, context);
                scanned++;
                if (!context.OnLongOperation((double)scanned / count, true))
                    throw new OperationCanceledException();
                // a LongOperation handler that reset the search ran on this task, where CancelAsync only cancels: it ends here
                context.CancellationToken.ThrowIfCancellationRequested();
                if (found == null && r != null && r.Positions.Count > 0)
                    found = r;
                if (found != null && !_wholeDocument)
                    break;
                pageIndex = forward ? (pageIndex + 1) % count : (pageIndex + count - 1) % count;
            } while (pageIndex != startPageIndex);
            return found;
        }

        bool Locate(C1FoundPosition position, out C1FoundPageRange range, out int index)
        {
            range = null;
            index = -1;
            if (position == null || position.GetPage() == null)
                return false;
            lock (_sync)
            {
                if (_foundRange == null || !_foundRange.TryGetValue(position.GetPage().PageIndex, out range))
                    return false;
                index = range.Positions.IndexOf(position);
                return index >= 0;
            }
        }

        void BeginFind(bool start, C1FoundPosition from)
        {
            if (_documentSource == null || _documentSource.IsDisposed) throw new InvalidOperationException();
            if (_activity != null) throw new InvalidOperationException("A search is running.");
            if (!start && (_foundRange == null || from == null)) throw new InvalidOperationException("No search was started.");
        }

        void StartRange(int startPageIndex, bool wholeDocument, C1FindTextParams findParams)
        {
            if (findParams == null) throw new ArgumentNullException("findParams");
            if (startPageIndex < 0 || startPageIndex >= _documentSource.PageCount) throw new ArgumentOutOfRangeException("startPageIndex");
            lock (_sync)
            {
                _foundRange = new SortedDictionary<int, C1FoundPageRange>();
                _params = findParams;
                _wholeDocument = wholeDocument;
                _active = null;
            }
            OnFoundPositionsChanged();
        }

        C1FoundPosition InternalFindStart(int startPageIndex, IExecutionContext context)
        {
            var r = FindPageRange(startPageIndex, true, context);
            return r == null ? null : r.Positions[0];
        }

        C1FoundPosition InternalFindNext(C1FoundPosition from, IExecutionContext context) { return InternalFindStep(from, true, context); }

        C1FoundPosition InternalFindPrevious(C1FoundPosition from, IExecutionContext context) { return InternalFindStep(from, false, context); }

        // the match after (forward) or before a found one: on its page, else on the next page with matches that way
        C1FoundPosition InternalFindStep(C1FoundPosition from, bool forward, IExecutionContext context)
        {
            C1FoundPageRange r;
            int i;
            if (!Locate(from, out r, out i))
                return null;
            int step = forward ? 1 : -1;
            if (i + step >= 0 && i + step < r.Positions.Count)
                return r.Positions[i + step];
            int count = _documentSource.PageCount;
            r = FindPageRange((r.Page.PageIndex + step + count) % count, forward, context);
            return r == null ? null : r.Positions[forward ? 0 : r.Positions.Count - 1];
        }

        /// <summary>Starts a search at a page: the first match from there on, or null.</summary>
        public C1FoundPosition FindStart(int startPageIndex, bool wholeDocument, C1FindTextParams findParams)
        {
            lock (this)
            {
                BeginFind(true, null);
                StartRange(startPageIndex, wholeDocument, findParams);
            }
            return InternalFindStart(startPageIndex, new SearchContext(this));
        }

        /// <summary>The match after a found one (on a later page, wrapping), or null.</summary>
        public C1FoundPosition FindNext(C1FoundPosition initialPosition)
        {
            lock (this)
                BeginFind(false, initialPosition);
            return InternalFindNext(initialPosition, new SearchContext(this));
        }

        /// <summary>The match before a found one (on an earlier page, wrapping), or null.</summary>
        public C1FoundPosition FindPrevious(C1FoundPosition foundPosition)
        {
            lock (this)
                BeginFind(false, foundPosition);
            return InternalFindPrevious(foundPosition, new SearchContext(this));
        }

        public Task<C1FoundPosition> FindStartAsync(int startPageIndex, bool wholeDocument, C1FindTextParams findParams, bool throwException)
        {
            lock (this)
            {
                BeginFind(true, null);
                StartRange(startPageIndex, wholeDocument, findParams);
                return RunAsync(C1FindTextAction.Start, c => InternalFindStart(startPageIndex, c), throwException);
            }
        }

        public Task<C1FoundPosition> FindNextAsync(C1FoundPosition foundPosition, bool throwException)
        {
            return RunFromAsync(C1FindTextAction.Next, foundPosition, InternalFindNext, throwException);
        }

        public Task<C1FoundPosition> FindPreviousAsync(C1FoundPosition foundPosition, bool throwException)
        {
            return RunFromAsync(C1FindTextAction.Previous, foundPosition, InternalFindPrevious, throwException);
        }

        Task<C1FoundPosition> RunFromAsync(C1FindTextAction action, C1FoundPosition from, Func<C1FoundPosition, IExecutionContext, C1FoundPosition> find, bool throwException)
        {
            lock (this)
            {
                BeginFind(false, from);
                return RunAsync(action, c => find(from, c), throwException);
            }
        }

        // the search on a task; FindActionCompleted tells its end (cancelled, failed or with what it found)
        Task<C1FoundPosition> RunAsync(C1FindTextAction action, Func<IExecutionContext, C1FoundPosition> find, bool throwException)
        {
            var context = new SearchContext(this);
            _activity = context;
            context.Task = Task.Run(() =>
            {
                C1FoundPosition found = null;
                Exception error = null;
                try
                {
                    found = find(context);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                _activity = null;
                OnFindActionCompleted(action, found, error);
                if (error != null && throwException)
                    throw error is OperationCanceledException ? error : new BeldaTorSourceException(error.Message, error);
                return found;
            });
            return context.Task;
        }

        /// <summary>Stops the running search and waits for it to end; on the search's own task (from its handlers) it only cancels it.</summary>
        public void CancelAsync()
        {
            var a = _activity;
            if (a == null)
                return;
            a.Cancel.Cancel();
            try
            {
                // a handler running on the search's own task cannot wait for that task
                if (a.Task != null && a.Task.Id != Task.CurrentId)
                    a.Task.Wait();
            }
            catch (AggregateException)
            {
            }
        }

        /// <summary>Forgets the search: no matches, no parameters.</summary>
        public void Reset()
        {
            CancelAsync();
            lock (_sync)
            {
                _foundRange = null;
                _params = null;
                _active = null;
            }
            OnFoundPositionsChanged();
        }

        /// <summary>Adds the matches in a fragment as highlights: each match, and the active one in its own colours.</summary>
        public void GetFragmentHighligh(IList<C1FragmentHighlight> highlight, RenderFragment fragment, C1HighlightAttrs findMatchHighlight, C1HighlightAttrs activeFindMatchHighlight)
        {
            var page = fragment.Page;
            if (page == null)
                return;
            lock (_sync)
            {
                C1FoundPageRange r;
                if (_foundRange == null || !_foundRange.TryGetValue(page.PageIndex, out r))
                    return;
                foreach (var p in r.Positions)
                {
                    var range = p.GetFragmentRange(fragment);
                    if (range != null)
                        highlight.Add(new C1FragmentHighlight(range, p == _active ? activeFindMatchHighlight : findMatchHighlight));
                }
            }
        }

        protected virtual bool OnLongOperation(double complete, bool canCancel)
        {
            var h = LongOperation;
            if (h == null)
                return true;
            var e = new LongOperationEventArgs(complete, canCancel);
            h(this, e);
            return !canCancel || !e.Cancel;
        }

        protected virtual void OnFoundPositionsChanged()
        {
            var h = FoundPositionsChanged;
            if (h != null) h(this, EventArgs.Empty);
        }

        protected virtual void OnFindActionCompleted(C1FindTextAction action, C1FoundPosition position, Exception error)
        {
            var h = FindActionCompleted;
            bool cancelled = error is OperationCanceledException;
            if (h != null) h(this, new FindActionCompletedEventArgs(action, position, cancelled ? null : error, cancelled));
        }

        public void Dispose()
        {
            CancelAsync();
            if (_documentSource != null)
            {
                _documentSource.PageCountChanged -= DocumentSourcePageCountChanged;
                _documentSource.PagesLoaded -= DocumentSourcePagesLoaded;
                _documentSource = null;
            }
            if (_measure != null)
            {
                _measure.Graphics.Dispose();
                _measureBitmap.Dispose();
                _measure = null;
            }
        }

        /// <summary>A search's cancellation and progress (the LongOperation event).</summary>
        sealed class SearchContext : IExecutionContext
        {
            readonly C1TextSearchManager _owner;
            public readonly CancellationTokenSource Cancel = new CancellationTokenSource();
            public Task<C1FoundPosition> Task;

            public SearchContext(C1TextSearchManager owner) { _owner = owner; }

            public CancellationToken CancellationToken { get { return Cancel.Token; } }

            public bool OnLongOperation(double complete, bool canCancel)
            {
                return !(canCancel && Cancel.IsCancellationRequested) && _owner.OnLongOperation(complete, canCancel);
            }
        }
    }
}
