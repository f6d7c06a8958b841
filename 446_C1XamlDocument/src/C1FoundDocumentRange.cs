/*
 * Searches each page's text fragments for a string, records where every match lies on the page
 * with a short snippet of surrounding text, and collects the per-page results in a document-level
 * range keyed by page index. A C1FoundPageRange does the whole search in its constructor. A
 * FindTextContext is fed every fragment through ProcessFragment and then turns the gathered
 * matches into positions in BuildPositions. The context owns a text measurement context that is
 * released when the constructor's using block ends. C1FoundDocumentRange only stores and looks up
 * finished page ranges.
 */
using System;
using System.Collections.Generic;
using Windows.Foundation;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Matches found on one page; GetKey returns the page index so a C1KeyedList can look the page
    /// up by that index.
    /// </summary>
    internal class C1FoundPageRange : IC1KeyedItem<int>
    {
        private C1Page _page;
        private List<C1FoundTextFragmentPosition> _positions = new List<C1FoundTextFragmentPosition>();
        /// <summary>
        /// Only fragments with at least one match get an entry, holding one C1TextRange per match.
        /// </summary>
        private Dictionary<RenderTextFragment, C1TextBlockRange> _fragmentRanges = new Dictionary<RenderTextFragment, C1TextBlockRange>();

        public C1FoundPageRange(C1Page page, C1FindTextParams findParams)
        {
            _page = page;
            // BuildPositions must run inside this block, because disposing the context frees the
            // measurement context that the bounds lookups use.
            using (FindTextContext ftc = new FindTextContext(this, findParams))
            {
				page.EnumerateTextFragments(page.Bounds, (p, xOffs, yOffs) => ftc.ProcessFragment(p, xOffs, yOffs));
                ftc.BuildPositions();
            }
        }

        /// <summary>
        /// Returns null when the fragment had no match on this page, since TryGetValue leaves the
        /// default value.
        /// </summary>
        public C1TextBlockRange FindParagraphRange(RenderTextFragment fragment)
        {
            C1TextBlockRange result;
            _fragmentRanges.TryGetValue(fragment, out result);
            return result;
        }

        public C1Page Page
        {
            get { return _page; }
        }

        public List<C1FoundTextFragmentPosition> Positions
        {
            get { return _positions; }
        }

        int IC1KeyedItem<int>.GetKey()
        {
            return _page.PageIndex;
        }

        class FindTextContext : IDisposable
        {
            /// <summary>
            /// Caps the number of characters FindNearPos may walk on each side of a match when
            /// building the context snippet.
            /// </summary>
            private const int c_MaxDistance = 20;

            private C1FoundPageRange _owner;
            private C1FindTextParams _findParams;
            private Util.C1DXTextMeasurementContext _textMeasurementContext;
            private BlockMap<FindPos> _positions = new BlockMap<FindPos>();

            public FindTextContext(C1FoundPageRange owner, C1FindTextParams findParams)
            {
                _owner = owner;
                _findParams = findParams;
                _textMeasurementContext = new Util.C1DXTextMeasurementContext();
            }

            public void Dispose()
            {
                if (_textMeasurementContext != null)
                {
                    _textMeasurementContext.Dispose();
                    _textMeasurementContext = null;
                }
            }

            /// <summary>
            /// Used as the enumeration callback and returns true on every path; empty fragments are
            /// skipped, and each match adds a FindPos plus a text range.
            /// </summary>
            public bool ProcessFragment(RenderTextFragment fragment, double xOffs, double yOffs)
            {
                String text = fragment.GetText();
                if (String.IsNullOrEmpty(text))
                    return true;

                var instances = Utils.FindTextInstances(_findParams.Text, text, 0, text.Length, Int32.MaxValue, true, _findParams.MatchCase, _findParams.WholeWord);
                if (instances != null && instances.Count > 0)
                {
                    C1TextBlockRange range = new C1TextBlockRange();
                    for (int i = 0; i < instances.Count; ++i)
                    {
                        Rect startPosBounds = fragment.GetTextPositionBounds(_textMeasurementContext, instances[i], false);
                        // The end position is the character just past the match; for example, a
                        // match at 4 of length 3 measures character 7. The flag is true when the
                        // match reaches the end of the text.
                        Rect endPosBounds = fragment.GetTextPositionBounds(_textMeasurementContext, instances[i] + _findParams.Text.Length, instances[i] + _findParams.Text.Length >= text.Length);

                        // The match rectangle is the union of the start and end character
                        // rectangles, still in fragment coordinates.
                        Rect posRect = new Rect();
                        posRect.X = Math.Min(startPosBounds.X, endPosBounds.X);
                        posRect.Y = Math.Min(startPosBounds.Y, endPosBounds.Y);
                        posRect.Width = Math.Max(startPosBounds.Right, endPosBounds.Right) - posRect.X;
                        posRect.Height = Math.Max(startPosBounds.Bottom, endPosBounds.Bottom) - posRect.Y;

                        // Shifts the rectangle into page coordinates by adding the enumeration
                        // offsets, the fragment's own position and its child offset.
                        Point childrenOffset = fragment.GetTopLeftChildrenOffset();
                        posRect.X = posRect.X + (xOffs + fragment.Bounds.X + childrenOffset.X);
                        posRect.Y = posRect.Y + (yOffs + fragment.Bounds.Y + childrenOffset.Y);

                        _positions.Add(new FindPos()
                        {
                            Fragment = fragment,
                            StartPosition = instances[i],
                            Bounds = posRect,
                            StartBounds = startPosBounds,
                            EndBounds = endPosBounds
                        });

                        range.Add(new C1TextRange(instances[i], _findParams.Text.Length));
                    }
                    _owner._fragmentRanges.Add(fragment, range);
                }

                return true;
            }

            /// <summary>
            /// Walks from pos in direction delta, first over non-letters and non-digits, then over
            /// letters and digits, for at most c_MaxDistance steps in total, and stops at 0 or
            /// s.Length-1. For "the cat sat", pos 4 and delta -1 gives 0, which takes in the
            /// previous word.
            /// </summary>
            private int FindNearPos(string s, int pos, int delta)
            {
                int distance = 0;
                while (pos > 0 && pos < s.Length - 1 && !Char.IsLetterOrDigit(s, pos + delta) && distance < c_MaxDistance)
                {
                    pos += delta;
                    distance++;
                }

                // Reaching a text boundary or the cap ends the walk before the second phase.
                if (pos <= 0 || pos >= s.Length - 1 || distance >= c_MaxDistance)
                    return pos;

                while (pos > 0 && pos < s.Length - 1 && Char.IsLetterOrDigit(s, pos + delta) && distance < c_MaxDistance)
                {
                    pos += delta;
                    distance++;
                }
                return pos;
            }

            public void BuildPositions()
            {
                // The gathered matches pass through the BlockMap's Build step before they are read
                // back out.
                _positions.Build();
                foreach (var pos in _positions)
                {
                    var sp = new C1TextFragmentTextPosition(pos.Fragment, pos.StartPosition, pos.StartBounds);
                    var ep = new C1TextFragmentTextPosition(pos.Fragment, pos.StartPosition + _findParams.Text.Length, pos.EndBounds);

                    String fragmentText = pos.Fragment.GetText();
                    int startOffset = FindNearPos(fragmentText, pos.StartPosition, -1);
                    int endOffset = FindNearPos(fragmentText, pos.StartPosition + _findParams.Text.Length, +1);
                    int posOffset = pos.StartPosition - startOffset;
                    // The snippet includes the character at endOffset unless endOffset equals the
                    // text length. For "sat" at 8 in "the cat sat", startOffset is 4 and endOffset
                    // is 11, which gives "cat sat" with posOffset 4.
                    string text = fragmentText.Substring(startOffset, endOffset < fragmentText.Length ? endOffset - startOffset + 1 : endOffset - startOffset);

                    _owner._positions.Add(new C1FoundTextFragmentPosition(sp, ep, text, posOffset));
                }
            }

            /// <summary>
            /// One match awaiting conversion. Bounds is inherited from Block, which lets the match
            /// be stored in the BlockMap.
            /// </summary>
            public class FindPos : Block
            {
                public RenderTextFragment Fragment;
                public int StartPosition;
                public Rect StartBounds;
                public Rect EndBounds;
            }
        }
    }

    /// <summary>
    /// Holds the page ranges of a search. GetText returns an empty string and GetPositions returns
    /// null for both start and end.
    /// </summary>
    internal class C1FoundDocumentRange : BeldaTorRange
    {
        private C1KeyedList<int, C1FoundPageRange> _pageRangeByIndex = new C1KeyedList<int, C1FoundPageRange>();

        public C1FoundDocumentRange()
        {
        }

        /// <summary>
        /// True when no page was added or when every added page has zero positions.
        /// </summary>
        public bool IsEmpty()
        {
            if (_pageRangeByIndex.Count == 0)
                return true;
            for (int i = 0; i < _pageRangeByIndex.Count; ++i)
            {
                if (_pageRangeByIndex.GetByIndex(i).Positions.Count > 0)
                    return false;
            }
            return true;
        }

        public void AddPageRange(C1FoundPageRange findPageRange)
        {
            _pageRangeByIndex.Add(findPageRange);
        }

        /// <summary>
        /// Indexes the list in storage order, whereas GetPageRangeByPageIndex looks up by page
        /// index and returns null when that page is absent.
        /// </summary>
        public C1FoundPageRange GetPageRangeByIndex(int index)
        {
            return _pageRangeByIndex.GetByIndex(index);
        }

        public C1FoundPageRange GetPageRangeByPageIndex(int pageIndex)
        {
            C1FoundPageRange result;
            _pageRangeByIndex.TryGetValue(pageIndex, out result);
            return result;
        }

        /// <summary>
        /// Returns null when the fragment's page has no range or the fragment had no match.
        /// </summary>
        public override C1TextBlockRange GetFragmentRange(RenderTextFragment fragment)
        {
            C1FoundPageRange range;
            if (_pageRangeByIndex.TryGetValue(fragment.Page.PageIndex, out range))
                return range.FindParagraphRange(fragment);
            return null;
        }

        public override string GetText()
        {
            return String.Empty;
        }

        public override void GetPositions(out BeldaTorTextPosition start, out BeldaTorTextPosition end)
        {
            start = null;
            end = null;
        }

        public int PageCount
        {
            get { return _pageRangeByIndex.Count; }
        }
    }
}
