using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// A collection of <see cref="C1RangeStyle"/> objects.
    /// </summary>
    public class C1RangeStyleCollection : Collection<C1RangeStyle>, IStyleOverride
    {
        /// <summary>
        /// Each style contributes two edges, one at its range start and one at its range end, kept
        /// in a single list sorted by text position.
        /// </summary>
        private class RangeStyleEdge
        {
            public RangeStyleEdge(C1RangeStyle rangeStyle, bool isStart)
            {
                RangeStyle = rangeStyle;
                IsStart = isStart;
                Position = IsStart ? RangeStyle.Range.Start : RangeStyle.Range.End;
            }

            public C1TextPointer Position { get; set; }

            /// <summary>
            /// Links to the following edge in the list; FindEdge uses it to read the upper bound of
            /// the gap after an edge.
            /// </summary>
            public RangeStyleEdge Next { get; set; }

            public C1RangeStyle RangeStyle;

            public bool IsStart;
        }

        /// <summary>
        /// Called when range of text styles should be updated.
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
        /// Creates a new empty instance of C1RangeStyleCollection.
        /// </summary>
        public C1RangeStyleCollection()
        {
        }

        /// <summary>
        /// Returns all styles set in the specified range of text, order by position in text.
        /// </summary>
        /// <param name="range">Range of text to get styles.</param>
        /// <returns>All styles set in the specified range of text.</returns>
        public IEnumerable<C1RangeStyle> GetStyles(C1TextRange range)
        {
            // With no edges there is no style anywhere, so nothing is yielded.
            if (_edges.Count == 0)
            {
                yield break;
            }

            var activeStyles = new List<C1RangeStyle>();
            var start = _edges[0].Position;
            // Walks the edges in text order and keeps the styles whose start has been passed but
            // not their end; the walk stops once a segment would begin at or after the end of the
            // range.
            for (int i = 0; i < _edges.Count && start < range.End; i++)
            {
                var end = _edges[i].Position;
                // A segment is yielded only if some style is active, it is not empty, and it ends
                // after the range start. For example, with style A on 2..8 and B on 5..10, the
                // segments are 2..5 (A), 5..8 (A+B) and 8..10 (B).
                if (activeStyles.Count > 0 && start != end && end > range.Start)
                {
                    var style = new C1TextElementStyle();
                    activeStyles.ForEach(s => style.Add(s.Style));
                    // Styles that add no properties produce no segment.
                    if (style.Count > 0)
                    {
                        yield return new C1RangeStyle(new C1TextRange(start, end), style);
                    }
                }

                if (_edges[i].IsStart)
                {
                    activeStyles.Add(_edges[i].RangeStyle);
                }
                else
                {
                    activeStyles.Remove(_edges[i].RangeStyle);
                }

                // The next segment starts where this edge is, whether the edge opened or closed a
                // style.
                start = end;
            }
        }

        /// <summary>
        /// Removes all styles set in the specified range of text.
        /// </summary>
        /// <param name="range">Range of text to remove styles from.</param>
        public void RemoveRange(C1TextRange range)
        {
            // Keeps the styles whose start edge is at or before the range end; removal happens
            // only when an end edge at or after the range start is reached, so only styles that
            // touch the range are removed.
            var forDelete = new Dictionary<C1RangeStyle, bool>();
            // Iterates over a copy, because Remove changes _edges during the loop.
            foreach (var edge in _edges.ToList())
            {
                if (edge.IsStart)
                {
                    if (edge.Position <= range.End)
                    {
                        forDelete[edge.RangeStyle] = true;
                    }
                }
                else if (edge.Position >= range.Start)
                {
                    if (forDelete.ContainsKey(edge.RangeStyle))
                    {
                        Remove(edge.RangeStyle);
                    }
                }
            }
        }

        /// <summary>
        /// Removes all styles from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // The span covering all edges is read before the edges are cleared, so one change
            // event can report everything that was styled.
            base.ClearItems();
            C1TextRange changedRange = null;
            if (_edges.Count > 0)
            {
                changedRange = new C1TextRange(_edges.First().Position, _edges.Last().Position);
            }

            _edges.Clear();
            if (changedRange != null)
            {
                OnStylesChanged(changedRange);
            }
        }

        /// <summary>
        /// Inserts style to the collection at the specified index.
        /// </summary>
        /// <param name="index">The index at which item should be inserted.</param>
        /// <param name="item">The object to insert.</param>
        protected override void InsertItem(int index, C1RangeStyle item)
        {
            base.InsertItem(index, item);
            AddEdges(item);
            // AddEdges already raises a change for this range, so a single insert raises the event
            // twice.
            OnStylesChanged(item.Range);
        }

        /// <summary>
        /// Removes the style at the specified index of the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            C1RangeStyle item = this[index];
            base.RemoveItem(index);
            RemoveEdges(item);
        }

        /// <summary>
        /// Replaces the style at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="item">The new value for the element at the specified index.</param>
        protected override void SetItem(int index, C1RangeStyle item)
        {
            C1RangeStyle oldItem = this[index];
            base.SetItem(index, item);
            RemoveEdges(oldItem);
            AddEdges(item);
        }

        private void AddEdges(C1RangeStyle item)
        {
            // FindEdge runs separately for each edge; the start edge is placed first, so the end
            // edge's index is computed with the start edge already in the list.
            int startIndex = FindEdge(item.Range.Start);
            AddEdge(startIndex, new RangeStyleEdge(item, true));
            AddEdge(System.Math.Max(FindEdge(item.Range.End), startIndex + 1), new RangeStyleEdge(item, false));
            OnStylesChanged(item.Range);
        }

        private void AddEdge(int index, RangeStyleEdge edge)
        {
            // Fixes the Next links of the new edge and of its predecessor.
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
            // The index is not advanced after a removal, because the next edge shifts into the
            // same slot.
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

            // The event is raised only when both edges of the style were found.
            if (start != null && end != null)
            {
                OnStylesChanged(new C1TextRange(start, end));
            }
        }

        private void RemoveEdge(int index)
        {
            if (index > 0)
            {
                // Relinks the previous edge to the one after the removed edge, or to null when the
                // removed edge was last.
                _edges[index - 1].Next = index + 1 < _edges.Count ? _edges[index + 1] : null;
            }

            _edges.RemoveAt(index);
        }

        /// <summary>
        /// Returns the insertion index that keeps _edges sorted by position: 0 when the list is
        /// empty or the position falls before the search result, the count when it is past the end,
        /// and otherwise the index of an equal edge or the one after it.
        /// </summary>
        private int FindEdge(C1TextPointer position)
        {
            if (_edges.Count == 0)
            {
                return 0;
            }

            // Each edge is searched as the interval from its own position to the next edge's
            // position; the last edge is given a zero-length interval.
            int index = Algorithms.FindValue(_edges, e => e.Position, e => e.Next != null ? e.Next.Position : e.Position, position);
            if (index < 0)
            {
                return 0;
            }

            if (index == _edges.Count)
            {
                return _edges.Count;
            }

            return (_edges[index].Position == position) ? index : index + 1;
        }

        private List<RangeStyleEdge> _edges = new List<RangeStyleEdge>();

    }
}
