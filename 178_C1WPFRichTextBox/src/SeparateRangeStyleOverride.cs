/*
 * Keeps a list of text ranges ordered by start position and supplies a style for each to the rich
 * text box, so every range is drawn with the override's decorations added to those already on the
 * text. Add and Remove keep that order and raise StylesChanged for the affected span so the box
 * can redraw it. Lookups go through Find, a search over range starts and ends in Algorithms, and
 * GetErrorsRange turns two such lookups into an index window.
 */
using C1.WPF.RichTextBox.Documents;
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.WPF.RichTextBox
{
    internal class SeparateRangeStyleOverride : IStyleOverride
    {
        public C1TextElementStyle Style { get; set; }

        public SeparateRangeStyleOverride(C1TextElementStyle style)
        {
            Style = style;
        }

        public IEnumerable<C1RangeStyle> GetStyles(C1TextRange range)
        {
            int start, end;
            GetErrorsRange(range, out start, out end);
            // Only errors overlapping the requested range are styled.
            for (int i = start; i < end; i++)
            {
                var error = _errors[i];
                var start2 = error.Start;
                // Walks one position at a time and cuts a piece wherever the element's decorations
                // differ from those at the piece start, and at the error end, so each piece keeps
                // its own underlying decorations.
                for (var pos = start2; pos != null && pos <= error.End; pos = pos.GetPositionAtOffset(1))
                {
                    var etd = pos.Element.TextDecorations;
                    var start1 = start2.Element.TextDecorations;
                    if (etd != start1 || pos == error.End)
                    {
                        var style = new C1TextElementStyle(Style);
                        style.TryGetValue(C1TextElement.TextDecorationsProperty, out var err);
                        // Each piece gets a copy of Style whose decoration value joins the text's
                        // existing decorations with the override's.
                        style[C1TextElement.TextDecorationsProperty] = Join(start1, err as C1TextDecorationCollection);
                        yield return new C1RangeStyle(new C1TextRange(start2, pos), style);
                        start2 = pos;

                    }
                }
            }
        }

        /// <summary>
        /// A null argument returns the other one; otherwise a new collection holds td's entries
        /// followed by td2's, leaving both inputs unmodified.
        /// </summary>
        private static C1TextDecorationCollection Join(C1TextDecorationCollection td, C1TextDecorationCollection td2)
        {
            if (td == null)
                return td2;
            if (td2 == null)
                return td;
            var result = new C1TextDecorationCollection();
            foreach (var i in td)
            {
                result.Add(i);
            }
            foreach (var i in td2)
            {
                result.Add(i);
            }

            return result;
        }

        public void Add(C1TextRange range)
        {
            var index = Find(range.Start);
            // Inserts after the entry Find returns; -1 inserts at the front, and Math.Min keeps
            // the index within the list.
            _errors.Insert(Math.Min(index + 1, _errors.Count), range);
            OnStylesChanged(range);
        }

        public void Remove(C1TextRange range)
        {
            int start, end;
            GetErrorsRange(range, out start, out end);
            if (end > start)
            {
                // The change event spans from the first removed error's start to the last one's
                // end.
                var changed = new C1TextRange(_errors[start].Start, _errors[end - 1].End);
                _errors.RemoveRange(start, end - start);
                OnStylesChanged(changed);
            }
        }

        //Returns limits of spell check errors found in specified range.
        //Natively search is performed with error limit positions but those are positions before the last position and after the first. That's why:
        //1) if the error encloses the range, then include it.
        //2) if the range includes the error end but the start is after the error, then don't include.
        public void GetErrorsRange(C1TextRange range, out int start, out int end)
        {
            start = Find(range.Start);
            end = Find(range.End);
            if (end < 0)
            {
                //empty range
                start = end = 0;
                return;
            }
            if (start < 0)
                start = 0;
            else if (start < _errors.Count && !range.Intersects(_errors[start]))
                start++;
            // end becomes one past the last index, limited to the list size and never below start,
            // so a loop from start to end stays valid.
            end = Math.Max(Math.Min(end + 1, _errors.Count), start);
        }

        public int Find(C1TextPointer pos)
        {
            return Algorithms.FindValue(_errors, r => r.Start, r => r.End, pos);
        }

        public C1TextRange FindContaining(C1TextPointer position)
        {
            var index = Find(position);
            // Returns null unless the found error actually contains the position.
            if (index < 0 || index >= _errors.Count || !_errors[index].Contains(position))
                return null;
            return _errors[index];
        }

        public void Clear()
        {
            // Raises no StylesChanged.
            _errors.Clear();
        }
        List<C1TextRange> _errors = new List<C1TextRange>();

        public event EventHandler<StyleOverrideChangeEventArgs> StylesChanged;

        private void OnStylesChanged(C1TextRange range)
        {
            if (StylesChanged != null)
                StylesChanged(this, new StyleOverrideChangeEventArgs(range));
        }
    }
}
