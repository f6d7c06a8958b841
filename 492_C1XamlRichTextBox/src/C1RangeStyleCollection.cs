/*
 * Keeps a collection of styled text ranges and serves merged styles for any queried range.
 * Alongside the items, it maintains a list of start and end edges ordered by position, each linked
 * to the next one. Every insert, replace, remove or clear goes through the overridden modification
 * methods, which keep the edges in step with the items and raise StylesChanged. GetStyles then
 * walks the edges in a single pass.
 */
using C1.Xaml.RichTextBox.Documents;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace C1.Xaml.RichTextBox
{
    public class C1RangeStyleCollection : Collection<C1RangeStyle>, IStyleOverride
    {
        /// <summary>
        /// One boundary of a stored range style. Next points to the following edge in _edges, or is
        /// null on the last edge.
        /// </summary>
        private class RangeStyleEdge
        {
            public C1TextPointer Position { get; set; }
            public RangeStyleEdge Next { get; set; }
            public C1RangeStyle RangeStyle;
            public bool IsStart;

            public RangeStyleEdge(C1RangeStyle rangeStyle, bool isStart)
            {
                RangeStyle = rangeStyle;
                IsStart = isStart;
                Position = IsStart ? RangeStyle.Range.Start : RangeStyle.Range.End;
            }
        }

        /// <summary>
        /// Edges sorted by position. Each item contributes one start edge followed later by its end
        /// edge.
        /// </summary>
        private List<RangeStyleEdge> _edges = new List<RangeStyleEdge>();

        /// <summary>
        /// Removes every style whose start is at or before range.End and whose end is at or after
        /// range.Start, so ranges that only touch the boundaries count as overlapping.
        /// </summary>
        public void RemoveRange(C1TextRange range)
        {
            var containsStart = new Dictionary<C1RangeStyle, bool>();
            // Iterates over a copy because Remove reaches RemoveEdges, which deletes entries from
            // _edges.
            foreach (var edge in _edges.ToList())
            {
                if (edge.IsStart)
                {
                    if (edge.Position <= range.End)
                        containsStart[edge.RangeStyle] = true;
                }
                else
                {
                    if (edge.Position >= range.Start)
                        if (containsStart.ContainsKey(edge.RangeStyle))
                            Remove(edge.RangeStyle);
                }
            }
        }

        #region Get styles
        /// <summary>
        /// Example: A on [2,8], B on [5,10] and a query of [0,10] yield [2,5] A, [5,8] A+B and
        /// [8,10] B. Segments are not clipped to the query, so the first one can start before
        /// range.Start.
        /// </summary>
        public IEnumerable<C1RangeStyle> GetStyles(C1TextRange range)
        {
            if (_edges.Count == 0)
                yield break;

            var openStyles = new List<C1RangeStyle>();
            var providedTo = _edges[0].Position;
            for (var edgeIndex = 0; edgeIndex < _edges.Count && providedTo < range.End; edgeIndex++)
            {
                var edgePosition = _edges[edgeIndex].Position; // next edge in collection
                // Nothing is yielded for zero-width gaps between edges at equal positions, or for
                // gaps that end at or before range.Start.
                if (openStyles.Count > 0 && (providedTo != edgePosition) && (edgePosition > range.Start))
                {
                    var style = new C1TextElementStyle();
                    openStyles.ForEach(s => style.Add(s.Style));

                    if (style.Count > 0)
                    {
                        yield return new C1RangeStyle(new C1TextRange(providedTo, edgePosition), style);
                    }
                }

                if (_edges[edgeIndex].IsStart)
                    openStyles.Add(_edges[edgeIndex].RangeStyle);
                else
                    openStyles.Remove(_edges[edgeIndex].RangeStyle);
                providedTo = edgePosition;
            }
        }
        #endregion

        #region Changed event
        public event EventHandler<StyleOverrideChangeEventArgs> StylesChanged;

        private void OnStylesChanged(C1TextRange range)
        {
            if (StylesChanged != null)
                StylesChanged(this, new StyleOverrideChangeEventArgs(range));
        }
        #endregion

        #region Modification methods

        protected override void ClearItems()
        {
            base.ClearItems();
            C1TextRange range = null;
            if (_edges.Count > 0)
            {
                // The affected range has to be captured before the edges are cleared.
                range = new C1TextRange(_edges.First().Position, _edges.Last().Position);
            }
            _edges.Clear();
            if (range != null)
                OnStylesChanged(range);
        }

        protected override void InsertItem(int index, C1RangeStyle item)
        {
            base.InsertItem(index, item);
            AddEdges(item);
            OnStylesChanged(item.Range);
        }

        protected override void RemoveItem(int index)
        {
            // The item is read before removal so that its edges can still be matched afterwards.
            C1RangeStyle item = this[index];
            base.RemoveItem(index);
            RemoveEdges(item);
        }

        protected override void SetItem(int index, C1RangeStyle item)
        {
            C1RangeStyle prevItem = this[index];
            base.SetItem(index, item);
            RemoveEdges(prevItem);
            AddEdges(item);
        }

        private void AddEdges(C1RangeStyle item)
        {
            int startIndex = FindEdge(item.Range.Start);
            AddEdge(startIndex, new RangeStyleEdge(item, true));
            // FindEdge is called again after the start edge has been inserted. Taking the maximum
            // keeps the end edge after its own start, even for an empty range.
            AddEdge(System.Math.Max(FindEdge(item.Range.End), startIndex + 1), new RangeStyleEdge(item, false));
            OnStylesChanged(item.Range);
        }

        /// <summary>
        /// Inserts the edge and relinks its neighbours, so Next always matches list order.
        /// </summary>
        private void AddEdge(int index, RangeStyleEdge edge)
        {
            if (index < _edges.Count)
            {
                edge.Next = _edges[index];
            }
            if (index > 0)
            {
                _edges[index - 1].Next = edge;
            }
            _edges.Insert(index, edge);
        }

        private void RemoveEdges(C1RangeStyle item)
        {
            C1TextPointer start = null, end = null;
            // The index advances only when nothing is removed, because removal shifts the later
            // edges down by one.
            for (var i = 0; i < _edges.Count; )
            {
                if (_edges[i].RangeStyle == item)
                {
                    if (_edges[i].IsStart)
                        start = _edges[i].Position;
                    else
                        end = _edges[i].Position;
                    RemoveEdge(i);
                }
                else
                    i++;
            }
            if ((start != null) && (end != null))
                OnStylesChanged(new C1TextRange(start, end));
        }

        private void RemoveEdge(int index)
        {
            if (index > 0)
            {
                // Links the predecessor to the successor, or to null when the removed edge was
                // last.
                _edges[index - 1].Next = (index + 1 < _edges.Count) ? _edges[index + 1] : null;
            }
            _edges.RemoveAt(index);
        }

        /// <summary>
        /// Returns the insertion index for position. An exact match returns that edge's index, and
        /// otherwise the index after the located edge. Each edge's Next position serves as the
        /// upper bound of its interval.
        /// </summary>
        private int FindEdge(C1TextPointer position)
        {
            if (_edges.Count == 0)
                return 0;
            var index = Algorithms.FindValue(_edges, e => e.Position, e => (e.Next != null) ? e.Next.Position : e.Position, position);
            if (index < 0)
                return 0;
            if (index == _edges.Count)
                return _edges.Count;
            return (_edges[index].Position == position) ? index : (index + 1);
        }
        #endregion
    }
}
