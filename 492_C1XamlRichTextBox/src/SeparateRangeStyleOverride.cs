/*
 * Keeps a list of text ranges and exposes them as style overrides, joining the override style's
 * text decorations with the decorations already on the text. Add inserts each range at the index
 * Find gives for its start, so the list follows the order Find searches in. GetStyles walks every
 * stored range that overlaps the requested range, one position at a time, and yields a separate
 * style piece each time the element's decorations change. Add and Remove raise StylesChanged with
 * the span that was affected.
 */
using C1.Xaml.RichTextBox.Documents;
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Xaml.RichTextBox
{
    class SeparateRangeStyleOverride : IStyleOverride
    {
        public C1TextElementStyle Style { get; set; }
        List<C1TextRange> _errors = new List<C1TextRange>();

        public SeparateRangeStyleOverride(C1TextElementStyle style)
        {
            Style = style;
        }
        
        public IEnumerable<C1RangeStyle> GetStyles(C1TextRange range)
        {
            int start, end;
            GetErrorsRange(range, out start, out end);
            for(int i = start; i < end; i++)
            {
                var error = _errors[i];
                var current = error.Start;
                var paragraphStart = current;
                // Each piece runs from the last split point to the current position, so a range
                // whose text has decorations A, A, B gives one piece over the two A positions,
                // then starts the next piece at B.
                while (current != null && current <= error.End)
                {
                    if (!(current.Element.TextDecorations == paragraphStart.Element.TextDecorations) || current == error.End)
                    {
                        var style = new C1TextElementStyle(Style);
                        object obj;
                        style.TryGetValue(C1TextElement.TextDecorationsProperty, out obj);
                        style[C1TextElement.TextDecorationsProperty] = Join(paragraphStart.Element.TextDecorations, obj as Documents.C1TextDecorationCollection);
                        yield return new C1RangeStyle(new C1TextRange(paragraphStart, current), style);
                        paragraphStart = current;
                    }
                    current = current.GetPositionAtOffset(1);
                }
            }
        }

        /// <summary>
        /// If either collection is null, the other is returned as the same instance. Otherwise a
        /// new collection holds td's items and then td2's, and duplicates are kept.
        /// </summary>
        static C1TextDecorationCollection Join(C1TextDecorationCollection td, C1TextDecorationCollection td2)
        {
            if (td == null)
                return td2;
            if (td2 == null)
                return td;
            var result = new C1TextDecorationCollection();
            foreach (var item in td)
                result.Add(item);
            foreach (var item in td2)
                result.Add(item);
            return result;
        }

        public void Add(C1TextRange range)
        {
            int index = Find(range.Start);
            // An index of -1 from Find inserts at the front, and Math.Min keeps the insert index
            // within the list.
            _errors.Insert(Math.Min(index + 1, _errors.Count), range);
            OnStylesChanged(range);
        }

        public void Remove(C1TextRange range)
        {
            int start, end;
            GetErrorsRange(range, out start, out end);
            // This removes every stored range that GetErrorsRange selects as overlapping, not only
            // one equal to range, and the event covers the span from the first removed start to
            // the last removed end.
            if (end > start)
            {
                var updated = new C1TextRange(_errors[start].Start, _errors[end - 1].End);
                _errors.RemoveRange(start, end - start);
                OnStylesChanged(updated);
            }
        }

        /// <summary>
        /// Gives the half-open index span [start, end) of stored ranges to visit. A negative result
        /// from Find for the end yields the empty span 0..0. If the range at the start index does
        /// not intersect, it is skipped. End becomes one past the end index, clamped to the list
        /// size and never below start.
        /// </summary>
        public void GetErrorsRange(C1TextRange range, out int start, out int end)
        {
            start = Find(range.Start);
            end = Find(range.End);
            if (end < 0)
            {
                start = end = 0;
                return;
            }
            if (start < 0)
                start = 0;
            else if (start < _errors.Count && !range.Intersects(_errors[start]))
                start++;
            end = Math.Max(Math.Min(end + 1, _errors.Count), start);
        }

        public int Find(C1TextPointer pos)
        {
            return Algorithms.FindValue(_errors, r => r.Start, r => r.End, pos);
        }

        public C1TextRange FindContaining(C1TextPointer position)
        {
            var index = Find(position);
            // The index from Find is only a candidate, so the range is returned only when it
            // actually contains the position.
            if (index < 0 || index >= _errors.Count || !_errors[index].Contains(position))
                return null;
            else
                return _errors[index];
        }

        public void Clear()
        {
            _errors.Clear();
        }

        public event EventHandler<StyleOverrideChangeEventArgs> StylesChanged;
        private void OnStylesChanged(C1TextRange range)
        {
            if (StylesChanged != null)
                StylesChanged(this, new StyleOverrideChangeEventArgs(range));
        }
    }
}
