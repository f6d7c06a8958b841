// Written from the callers (268's C1PageHolder asks for a page not loaded yet, PageGridPanel builds the selection between
// two text positions; the viewer's pane follows 422's UWP pane: the word under a point, the whole document's or a page's
// text, a link's target, a custom action, whether an asynchronous operation runs, whether the source is disposed) with
// 572's XAML BeldaTorSource as the spec: the pages on request, the text ranges of the document (C1FreeLayoutDocumentRange
// across fragments and pages), link targets and actions. A document kind overrides the virtual ones (476's report, the
// PDF source).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using C1.Win.BeldaTor.Util;

namespace C1.Win.BeldaTor
{
    /// <summary>The result of an action a document source executed: the action and the position it leads to, if any.</summary>
    public class ExecuteActionCompletedEventArgs : AsyncCompletedEventArgs
    {
        public ExecuteActionCompletedEventArgs(BeldaTorAction action, C1BookmarkPosition position, Exception error, bool cancelled)
            : base(error, cancelled, null)
        {
            Action = action;
            Position = position;
        }

        public BeldaTorAction Action { get; private set; }
        public C1BookmarkPosition Position { get; private set; }
    }

    partial class BeldaTorSource
    {
        bool _isDisposed;
        Task _mainTask;
        readonly Dictionary<int, Task<C1Page>> _pageTasks = new Dictionary<int, Task<C1Page>>();

        /// <summary>Raised when ExecuteAction ends.</summary>
        public event EventHandler<ExecuteActionCompletedEventArgs> ExecuteActionCompleted;

        /// <summary>Whether the source was disposed (its events are no longer raised to the viewer).</summary>
        [Browsable(false)]
        public bool IsDisposed { get { return _isDisposed; } }

        protected override void Dispose(bool disposing)
        {
            lock (_syncObject)
                _isDisposed = true;
            base.Dispose(disposing);
        }

        /// <summary>Whether a generation or an export started by an asynchronous method still runs.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsAsyncOperationActive()
        {
            var t = _mainTask;
            return t != null && !t.IsCompleted;
        }

        /// <summary>The page, generated or read now if it is not loaded yet.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1Page GetPage(int pageIndex)
        {
            if (_isDisposed) throw new ObjectDisposedException(GetType().Name);
            return GetLoadedPage(pageIndex) ?? InternalGetPage(pageIndex, this);
        }

        /// <summary>
        /// The page, on a task when it is not loaded yet; a page that the request loads is announced through PagesLoaded.
        /// Requests for a page being loaded share one task.
        /// </summary>
        public virtual Task<C1Page> GetPageAsync(int pageIndex)
        {
            if (_isDisposed) throw new ObjectDisposedException(GetType().Name);
            var loaded = GetLoadedPage(pageIndex);
            if (loaded != null)
                return Task.FromResult(loaded);
            lock (_pageTasks)
            {
                Task<C1Page> task;
                if (_pageTasks.TryGetValue(pageIndex, out task))
                    return task;
                task = Task.Run(() =>
                {
                    try
                    {
                        var page = InternalGetPage(pageIndex, this);
                        if (page != null && !_isDisposed)
                            OnPagesLoaded(pageIndex, 1);
                        return page;
                    }
                    finally
                    {
                        lock (_pageTasks)
                            _pageTasks.Remove(pageIndex);
                    }
                });
                _pageTasks[pageIndex] = task;
                return task;
            }
        }

        /// <summary>Where a link leads in this document (a bookmark's page and bounds), or null.</summary>
        public virtual C1BookmarkPosition GetLinkTargetPosition(C1LinkTargetBase linkTarget)
        {
            if (_isDisposed) throw new ObjectDisposedException(GetType().Name);
            return InternalGetLinkTargetPosition(linkTarget, this);
        }

        /// <summary>What the document does for an action (a report regenerates for its script or drill-through).</summary>
        internal virtual C1BookmarkPosition InternalExecuteAction(BeldaTorAction action, IExecutionContext context)
        {
            throw new NotSupportedException(string.Format("{0} executes no {1}.", GetType().Name, action == null ? "action" : action.GetType().Name));
        }

        /// <summary>
        /// Executes the action (no other operation may run): the source is busy meanwhile, and ExecuteActionCompleted tells
        /// the position it leads to; a cancelled action is logged and gives null.
        /// </summary>
        public C1BookmarkPosition ExecuteAction(BeldaTorAction action)
        {
            if (action == null) throw new ArgumentNullException("action");
            if (_isDisposed) throw new ObjectDisposedException(GetType().Name);
            if (!IsGenerateAllowed()) throw new InvalidOperationException();
            BusyState = BeldaTorSourceBusyState.Generating;
            C1BookmarkPosition position = null;
            return RunLongOperation(() => position = InternalExecuteAction(action, this), error => OnExecuteActionCompleted(action, position, error));
        }

        protected virtual void OnExecuteActionCompleted(BeldaTorAction action, C1BookmarkPosition position, Exception error)
        {
            var h = ExecuteActionCompleted;
            if (h != null && !_isDisposed)
            {
                bool cancelled = error is OperationCanceledException;
                h(this, new ExecuteActionCompletedEventArgs(action, position, cancelled ? null : error, cancelled));
            }
        }

        /// <summary>
        /// The matches of the text on a loaded page, in order, their places measured through the context (the text search
        /// manager's search of a page); those in the page's text fragments (RenderTextFragment) unless the kind of document
        /// finds its text itself.
        /// </summary>
        internal virtual IList<C1FoundPosition> InternalFindText(C1Page page, C1FindTextParams findParams, IC1TextMeasurementContext textMeasurementContext)
        {
            return C1FoundPageRange.FindInTextFragments(page, findParams, textMeasurementContext);
        }

        /// <summary>The word under a text position (a hit test's), or null where the position holds no text.</summary>
        public virtual BeldaTorRange GetWordDocumentRange(BeldaTorTextPosition position, IC1TextMeasurementContext textMeasurementContext)
        {
            var tp = position as C1TextFragmentTextPosition;
            if (tp == null)
                return null;
            C1TextFragmentTextPosition start, end;
            if (!tp.Fragment.GetWordPositions(textMeasurementContext, tp, out start, out end))
                return null;
            return C1FreeLayoutDocumentRange.Create(start, end, textMeasurementContext);
        }

        /// <summary>The text between two positions, on one page or across pages; null when they are the same or either is missing.</summary>
        public virtual BeldaTorRange GetDocumentRange(BeldaTorTextPosition startPosition, BeldaTorTextPosition endPosition, IC1TextMeasurementContext textMeasurementContext)
        {
            if (startPosition == null || endPosition == null || Equals(startPosition, endPosition))
                return null;
            if (startPosition.RenderFragment == null || endPosition.RenderFragment == null)
                return null;
            return C1FreeLayoutDocumentRange.Create(startPosition, endPosition, textMeasurementContext, this);
        }

        /// <summary>All the text of the document's pages, or null when no page holds text.</summary>
        public virtual BeldaTorRange GetWholeDocumentRange(IC1TextMeasurementContext textMeasurementContext)
        {
            return C1FreeLayoutDocumentRange.Create(textMeasurementContext, this);
        }

        /// <summary>All the text of one page, or null when it holds none.</summary>
        public virtual BeldaTorRange GetPageDocumentRange(C1Page page, IC1TextMeasurementContext textMeasurementContext)
        {
            return C1FreeLayoutDocumentRange.Create(textMeasurementContext, page);
        }
    }
}

namespace C1.Win.BeldaTor
{
    /// <summary>
    /// The first declared name of an enumeration value: Enum.ToString may give either name of a value that several names
    /// share (ParameterType's viewer names Bool, Text, Integer, Float, Time), so the XML writer names a value by this one;
    /// a value no single member names (a flag combination) as ToString writes it.
    /// </summary>
    internal static class EnumNames<T> where T : struct
    {
        static readonly Dictionary<T, string> s_names = Build();

        static Dictionary<T, string> Build()
        {
            var names = new Dictionary<T, string>();
            foreach (var f in typeof(T).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
            {
                var v = (T)f.GetValue(null);
                if (!names.ContainsKey(v))
                    names.Add(v, f.Name);
            }
            return names;
        }

        public static string GetName(T v)
        {
            string name;
            return s_names.TryGetValue(v, out name) ? name : v.ToString();
        }
    }
}
