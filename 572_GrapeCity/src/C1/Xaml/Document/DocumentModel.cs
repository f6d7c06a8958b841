// Written from the callers (422's UWP FlexViewer: the pane follows a link's action, selects a word, a drag between two
// positions, a page's or the whole document's text, places the selection grippers at the ends' carets, scrolls to a
// found text, reads the pages-loaded block, the tools ask whether page settings apply, the string parameter's box takes
// its maximum length, the page holder fills a page) with the newer document model (572's file9.cs, C1Layout.cs,
// C1FoundPosition.cs, DrawAttrs.cs) as the spec, on 446's classes, which are built. The Windows Forms twin of these
// members is 443_C1/src/C1/Win/BeldaTor/BeldaTorSource.Ranges.cs and Graphics/TextPositions.cs.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Windows.Foundation;
using Windows.UI;
using C1.Xaml.Document.Util;

namespace C1.Xaml.Document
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
        /// <summary>Raised when ExecuteAction ends.</summary>
        public event EventHandler<ExecuteActionCompletedEventArgs> ExecuteActionCompleted;

        /// <summary>What the document does for an action (a report regenerates for its script or drill-through).</summary>
        internal virtual C1BookmarkPosition InternalExecuteAction(BeldaTorAction action, IExecutionContext context)
        {
            throw new NotSupportedException(string.Format("{0} executes no {1}.", GetType().Name, action.GetType().Name));
        }

        /// <summary>
        /// Executes the action (no other operation may run): the source is busy meanwhile and the action's position is
        /// returned; ExecuteActionCompleted tells the result. A cancelled action is logged and gives null.
        /// </summary>
        public C1BookmarkPosition ExecuteAction(BeldaTorAction action)
        {
            if (action == null)
                throw new ArgumentNullException("action");
            // the busy state, cancellation and log of the custom actions (the older name of these actions)
            BeginExecuteCustomAction(null);
            C1BookmarkPosition position = null;
            Exception error = null;
            try
            {
                LongOperationThrowIfCancelled(0);
                position = InternalExecuteAction(action, this);
                OnLongOperation(1, false);
                return position;
            }
            catch (Exception ex)
            {
                error = ex;
                AddToLog(ex);
                if (!(ex is OperationCanceledException))
                    throw;
                return null;
            }
            finally
            {
                if (!IsDisposed)
                    BusyState = BeldaTorSourceBusyState.Ready;
                OnExecuteActionCompleted(action, position, error);
            }
        }

        internal virtual void OnExecuteActionCompleted(BeldaTorAction action, C1BookmarkPosition position, Exception error)
        {
            var h = ExecuteActionCompleted;
            if (h != null && !IsDisposed)
            {
                bool cancelled = error is OperationCanceledException;
                h(this, new ExecuteActionCompletedEventArgs(action, position, cancelled ? null : error, cancelled));
            }
        }

        /// <summary>The word under a text position (a hit test's), or null where the position holds no text.</summary>
        public virtual BeldaTorRange GetWordDocumentRange(BeldaTorTextPosition position, IC1TextMeasurementContext textMeasurementContext)
        {
            return GetWordDocumentRange(position);
        }

        /// <summary>
        /// The text between two positions, on one page or across pages (then one range a page); null when either is
        /// missing or holds no text, or both are the same.
        /// </summary>
        public virtual BeldaTorRange GetDocumentRange(BeldaTorTextPosition startPosition, BeldaTorTextPosition endPosition, IC1TextMeasurementContext textMeasurementContext)
        {
            var tp1 = startPosition as C1TextFragmentTextPosition;
            var tp2 = endPosition as C1TextFragmentTextPosition;
            if (tp1 == null || tp2 == null || tp1 == tp2)
                return null;
            C1Page page1 = tp1.Fragment.Page, page2 = tp2.Fragment.Page;
            if (page1 == page2)
                return GetDocumentRange(tp1, tp2);

            // across pages: the first page from its position to its end, the pages between whole, the last page from its
            // start to its position
            bool down = page1.PageIndex < page2.PageIndex;
            var first = down ? tp1 : tp2;
            var last = down ? tp2 : tp1;
            var ranges = new List<BeldaTorRange>();
            AddRange(ranges, first, GetPageEnd(first.Fragment.Page, false));
            for (int i = first.Fragment.Page.PageIndex + 1; i < last.Fragment.Page.PageIndex; i++)
                AddRange(ranges, GetPageDocumentRange(GetPage(i), textMeasurementContext));
            AddRange(ranges, GetPageEnd(last.Fragment.Page, true), last);
            return ranges.Count == 0 ? null : new C1PagesDocumentRange(ranges, startPosition, endPosition);
        }

        /// <summary>All the text of one page, from its first to its last text position, or null when it holds none.</summary>
        public virtual BeldaTorRange GetPageDocumentRange(C1Page page, IC1TextMeasurementContext textMeasurementContext)
        {
            if (page == null)
                return null;
            var start = GetPageEnd(page, true);
            var end = GetPageEnd(page, false);
            if (start == null || end == null)
                return null;
            if (start == end)
                return GetWordDocumentRange(start);
            return GetDocumentRange(start, end);
        }

        /// <summary>All the text of the document's pages (one range a page that holds text), or null when no page holds text.</summary>
        public virtual BeldaTorRange GetWholeDocumentRange(IC1TextMeasurementContext textMeasurementContext)
        {
            var ranges = new List<BeldaTorRange>();
            int count = PageCount;
            for (int i = 0; i < count; i++)
                AddRange(ranges, GetPageDocumentRange(GetPage(i), textMeasurementContext));
            if (ranges.Count == 0)
                return null;
            BeldaTorTextPosition start, end, s, e;
            ranges[0].GetPositions(out start, out e);
            ranges[ranges.Count - 1].GetPositions(out s, out end);
            return ranges.Count == 1 ? ranges[0] : new C1PagesDocumentRange(ranges, start, end);
        }

        /// <summary>The text position nearest to a page's top left corner (first) or bottom right corner (last).</summary>
        static C1TextFragmentTextPosition GetPageEnd(C1Page page, bool first)
        {
            var pt = first ? new Point(0, 0) : new Point(page.FullWidth, page.FullHeight);
            return page.HitTest(pt).TextPosition as C1TextFragmentTextPosition;
        }

        void AddRange(List<BeldaTorRange> ranges, C1TextFragmentTextPosition start, C1TextFragmentTextPosition end)
        {
            if (start == null || end == null)
                return;
            AddRange(ranges, start == end ? null : GetDocumentRange(start, end));
        }

        static void AddRange(List<BeldaTorRange> ranges, BeldaTorRange range)
        {
            if (range != null)
                ranges.Add(range);
        }
    }

    /// <summary>A text range over several pages: one range a page, in page order; its text has a line a page.</summary>
    internal class C1PagesDocumentRange : BeldaTorRange
    {
        readonly List<BeldaTorRange> _ranges;
        readonly BeldaTorTextPosition _start, _end;

        public C1PagesDocumentRange(List<BeldaTorRange> ranges, BeldaTorTextPosition start, BeldaTorTextPosition end)
        {
            _ranges = ranges;
            _start = start;
            _end = end;
        }

        public override C1TextBlockRange GetFragmentRange(RenderTextFragment fragment)
        {
            foreach (var r in _ranges)
            {
                var fr = r.GetFragmentRange(fragment);
                if (fr != null)
                    return fr;
            }
            return null;
        }

        public override string GetText()
        {
            var sb = new StringBuilder();
            foreach (var r in _ranges)
            {
                var s = r.GetText();
                if (string.IsNullOrEmpty(s))
                    continue;
                sb.Append(s);
                sb.Append(Environment.NewLine);
            }
            return sb.ToString();
        }

        public override void GetPositions(out BeldaTorTextPosition start, out BeldaTorTextPosition end)
        {
            start = _start;
            end = _end;
        }
    }

    partial class BeldaTorTextPosition
    {
        /// <summary>The caret's top and bottom points on the page, in document units (the visual position's left edge).</summary>
        public virtual C1CaretCoords PageCoords
        {
            get
            {
                var r = GetVisualPosition();
                return new C1CaretCoords(new Point(r.Left, r.Top), new Point(r.Left, r.Bottom));
            }
        }
    }

    partial class C1FoundPosition
    {
        /// <summary>The found text's bounds on its page, from the start caret to the end caret.</summary>
        public Rect GetBounds()
        {
            return C1CaretCoords.GetBounds(GetStart().PageCoords, GetEnd().PageCoords);
        }
    }

    partial class PagesLoadedEventArgs
    {
        /// <summary>The index of the first page loaded.</summary>
        public int StartPageIndex { get { return StartIndex; } }

        /// <summary>How many pages were loaded.</summary>
        public int PageCount { get { return Count; } }
    }

    partial class BeldaTorSourceFeatures
    {
        /// <summary>Whether the document's page settings can be changed (the viewer's page settings tool); a source that lays out no pages of its own says not.</summary>
        public virtual bool SupportsPageSettings { get { return true; } }
    }

    partial class Parameter
    {
        int _maxLength;

        /// <summary>The maximum length of a string parameter's value (0: no limit).</summary>
        [DefaultValue(0)]
        public int MaxLength
        {
            get { return _maxLength; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                if (_maxLength == value)
                    return;
                _maxLength = value;
                OnPropertyChanged();
            }
        }
    }

    partial struct DrawAttrs
    {
        /// <summary>The colour a page is filled with before its content is drawn (transparent: none).</summary>
        public Color FillColor { get; set; }
    }

    partial class C1LinkTargetBase
    {
        /// <summary>The action the document source executes when the link is followed (null: none).</summary>
        public virtual BeldaTorAction DocumentAction { get { return null; } }
    }
}

namespace C1.Xaml.Document
{
    partial class C1Page
    {
        /// <summary>
        /// What lies at a point of the page (document units): its area, and the text position there or nearest to it. The
        /// page's text fragments measure their text themselves, so the viewer's measurement context is not needed.
        /// </summary>
        public HitTestInfo HitTest(IC1TextMeasurementContext textMeasurementContext, Point point)
        {
            return HitTest(point);
        }
    }
}
