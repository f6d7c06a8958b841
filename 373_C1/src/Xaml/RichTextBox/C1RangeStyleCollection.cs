using System;
using System.Collections.Generic;
using System.Linq;
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Represents a collection of ranges with associated styles and provides facilities to maintain a sequence of such ranges.
    /// </summary>
    public class C1RangeStyleCollection : System.Collections.ObjectModel.Collection<C1RangeStyle>, IStyleOverride
    {
        /// <summary>
        /// Flat list of every start and end edge, kept in position order by FindEdge so that
        /// GetStyles can sweep it once; each edge also links to its successor through Next.
        /// </summary>
        private List<RangeStyleEdge> _edges = new List<RangeStyleEdge>();

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RangeStyleCollection" /> class.
        /// </summary>
        public C1RangeStyleCollection()
        {
        }

        /// <summary>
        /// NOT A PUBLIC API. Represents a point of a RangeStyle indicating its start or end.
        /// </summary>
        private class RangeStyleEdge
        {
            /// <summary>
            /// Reference to <see cref="C1RangeStyle"/>.
            /// </summary>
            public C1RangeStyle RangeStyle;

            /// <summary>
            /// Indicates if this point corresponds to a start point.
            /// </summary>
            public bool IsStart;

            /// <summary>
            /// Gets or sets the position in document of the edge.
            /// </summary>
            public C1TextPointer Position { get; set; }

            /// <summary>
            /// Gets or sets the next edge in the sequence of <c>RangeStyle</c>s.
            /// </summary>
            public RangeStyleEdge Next { get; set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="C1RangeStyleCollection.RangeStyleEdge"/> class.
            /// </summary>
            /// <param name="rangeStyle">The <see cref="C1RangeStyle"/> corresponding to this edge.</param>
            /// <param name="isStart">A value indicating if this edge represents a start or end point.</param>
            public RangeStyleEdge(C1RangeStyle rangeStyle, bool isStart)
            {
                RangeStyle = rangeStyle;
                IsStart = isStart;
                // The position is read once here, so the edge keeps the range bound it had when
                // the item was added.
                Position = IsStart ? RangeStyle.Range.Start : RangeStyle.Range.End;
            }
        }

        /// <summary>
        /// Removes all the elemenst of this sequence that intersect the specified range.
        /// </summary>
        /// <param name="range">The range that will define elements to be romved.</param>
        public void RemoveRange(C1TextRange range)
        {
            // Records styles whose start lies at or before range.End; a later end edge at or after
            // range.Start then proves that style overlaps the range.
            Dictionary<C1RangeStyle, bool> started = new Dictionary<C1RangeStyle, bool>();
            // Iterates a copy because Remove drops this style's edges from _edges during the loop.
            foreach (var edge in _edges.ToList())
            {
                if (edge.IsStart)
                {
                    // Starts past range.End are never recorded, so styles lying wholly after the
                    // range survive; touching bounds count as intersecting.
                    if (edge.Position <= range.End)
                    {
                        started[edge.RangeStyle] = true;
                    }
                }
                else if (edge.Position >= range.Start && started.ContainsKey(edge.RangeStyle))
                {
                    Remove(edge.RangeStyle);
                }
            }
        }

        /// <summary>
        /// Iterates through the merged styles of this sequence that intersect the specified range.
        /// </summary>
        /// <param name="range">The range that will define elements to be returned.</param>
        /// <returns>A sequence of <see cref="C1RangeStyle"/>.</returns>
        public IEnumerable<C1RangeStyle> GetStyles(C1TextRange range)
        {
            // With no edges the sweep below would index _edges[0], so an empty collection yields
            // nothing.
            if (_edges.Count == 0) yield break;

            List<C1RangeStyle> openStyles = new List<C1RangeStyle>();
            C1TextPointer start = _edges[0].Position;
            // The sweep stops once a piece would begin at or after range.End; pieces ending at or
            // before range.Start are skipped by the check below.
            for (int i = 0; i < _edges.Count && start < range.End; i++)
            {
                C1TextPointer current = _edges[i].Position;
                // A piece is emitted only when at least one style is open, the span is non-empty
                // and it reaches past range.Start. The piece is not clipped to the range, so its
                // start may lie before range.Start.
                if (openStyles.Count > 0 && start != current && current > range.Start)
                {
                    C1TextElementStyle style = new C1TextElementStyle();
                    // Overlapping styles are combined in the order they were opened; for example,
                    // edges A[0,10) and B[5,15) give pieces [0,5) A, [5,10) A+B and [10,15) B.
                    openStyles.ForEach(s => style.Add(s.Style));
                    if (style.Count > 0)
                    {
                        yield return new C1RangeStyle(new C1TextRange(start, current), style);
                    }
                }
                if (_edges[i].IsStart)
                {
                    openStyles.Add(_edges[i].RangeStyle);
                }
                else
                {
                    openStyles.Remove(_edges[i].RangeStyle);
                }
                // The piece boundary moves to this edge whether or not a piece was emitted.
                start = current;
            }
        }

        /// <summary>
        /// Occurs when styles change.
        /// </summary>
        public event EventHandler<StyleOverrideChangeEventArgs> StylesChanged;

        private void OnStylesChanged(C1TextRange range)
        {
            if (StylesChanged != null)
            {
                StylesChanged(this, new StyleOverrideChangeEventArgs(range));
            }
        }

        /// <summary>
        /// Clears the items.
        /// </summary>
        protected override void ClearItems()
        {
            // determine the range to be invalidated
            C1TextRange range = null;
            // Edges are sorted, so the first and last positions bound every style that is about to
            // be cleared; an empty collection raises no event.
            if (_edges.Count > 0)
            {
                range = new C1TextRange(_edges.First().Position, _edges.Last().Position);
            }

            base.ClearItems();
            _edges.Clear();

            if (range != null)
            {
                OnStylesChanged(range);
            }
        }

        /// <summary>
        /// Inserts an element into the <see cref="C1RangeStyleCollection" /> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which <paramref name="item" /> should be inserted.</param>
        /// <param name="item">The object to insert.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// <paramref name="index" /> is less than zero.-or-<paramref name="index" /> is greater than <see cref="P:System.Collections.ObjectModel.Collection`1.Count" />. </exception>
        protected override void InsertItem(int index, C1RangeStyle item)
        {
            // InsertItem raises StylesChanged twice for the same range, once from AddEdges and
            // once here.
            base.InsertItem(index, item);
            AddEdges(item);
            OnStylesChanged(item.Range);
        }

        /// <summary>
        /// Removes the element at the specified index of the <see cref="T:System.Collections.ObjectModel.Collection`1" />.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// <paramref name="index" /> is less than zero.-or-<paramref name="index" /> is equal to or greater than <see cref="P:System.Collections.ObjectModel.Collection`1.Count" />. </exception>
        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            RemoveEdges(item);
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="item">The new value for the element at the specified index.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// <paramref name="index" /> is less than zero.-or-<paramref name="index" /> is greater than <see cref="P:System.Collections.ObjectModel.Collection`1.Count" />. </exception>
        protected override void SetItem(int index, C1RangeStyle item)
        {
            var rng = this[index];
            base.SetItem(index, item);
            // The old item's edges go before the new ones are added, so each removal and addition
            // reports its own range.
            RemoveEdges(rng);
            AddEdges(item);
        }

        private void AddEdges(C1RangeStyle item)
        {
            int startIndex = FindEdge(item.Range.Start);
            AddEdge(startIndex, new RangeStyleEdge(item, true));
            AddEdge(System.Math.Max(FindEdge(item.Range.End), startIndex + 1), new RangeStyleEdge(item, false));
            OnStylesChanged(item.Range);
        }

        private void AddEdge(int index, RangeStyleEdge edge)
        {
            // Keeps the Next chain intact around the insertion point; appending at the end leaves
            // the new edge's Next null.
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
            C1TextPointer start = null;
            C1TextPointer end = null;
            // The index advances only when nothing was removed, because RemoveEdge shifts the
            // following edges down.
            for (int i = 0; i < _edges.Count; )
            {
                if (_edges[i].RangeStyle == item)
                {
                    if (_edges[i].IsStart)
                    {
                        start = _edges[i].Position;
                    }
                    else
                    {
                        end = _edges[i].Position;
                    }
                    RemoveEdge(i);
                }
                else
                {
                    i++;
                }
            }
            // The event is raised only when both a start and an end edge were found for the item.
            if (start != null && end != null)
            {
                OnStylesChanged(new C1TextRange(start, end));
            }
        }

        private void RemoveEdge(int index)
        {
            if (index > 0)
            {
                // The predecessor is relinked to the successor before removal, so the Next chain
                // skips the removed edge.
                _edges[index - 1].Next = index + 1 < _edges.Count ? _edges[index + 1] : null;
            }
            _edges.RemoveAt(index);
        }

        private int FindEdge(C1TextPointer position)
        {
            if (_edges.Count == 0)
            {
                return 0;
            }
            // The lookup keys each edge on its own position and its successor's position to find
            // where the given position falls; the last edge uses its own position for both.
            int edge = Algorithms.FindValue(_edges, e => e.Position, e => e.Next != null ? e.Next.Position : e.Position, position);
            if (edge < 0) return 0;
            if (edge == _edges.Count) return _edges.Count;
            // An exact match inserts in front of the equal edge; otherwise the new edge goes after
            // the edge found.
            return _edges[edge].Position == position ? edge : edge + 1;
        }
    }
}
