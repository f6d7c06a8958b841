/*
 * Adds a fixed text style over a list of text ranges, and merges the style's text decorations with
 * the decorations already on the text. Add, Remove and Clear change the list, and Add and Remove
 * raise StylesChanged with the range that is affected. GetStyles uses GetErrorsRange to pick the
 * entries that overlap a range and cuts each entry into pieces wherever the underlying decorations
 * change. Find and FindContaining locate entries by position through the list's FindValue helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml;

namespace C1.Xaml.RichTextBox
{
    class SeparateRangeStyleOverride : IStyleOverride
    {
        public C1TextElementStyle Style{ get; set; }

        public SeparateRangeStyleOverride(C1TextElementStyle style)
        {
            Style = style;
        }

        /// <summary>
        /// Entries are placed at the index Add computes, and Find and GetErrorsRange search the
        /// list by each entry's Start and End.
        /// </summary>
        private List<C1TextRange> _errors = new List<C1TextRange>();

        public IEnumerable<C1RangeStyle> GetStyles(C1TextRange range)
        {
            int start, end;
            GetErrorsRange(range, out start, out end);

            for (int i = start; i < end; i++)
            {
                C1TextRange r = _errors[i];
                C1TextPointer prev = r.Start;
                // The loop moves one offset at a time. It emits a piece each time the element's
                // decorations change and a last piece that ends at r.End, and each new piece
                // starts where the previous one ended.
                for (C1TextPointer pos = prev; pos != null && pos <= r.End; pos = pos.GetPositionAtOffset(1))
                {
                    if (pos.Element.TextDecorations != prev.Element.TextDecorations || pos == r.End)
                    {
                        // The copy leaves the shared Style unchanged for later pieces.
                        C1TextElementStyle style = new C1TextElementStyle(Style);

                        object styleValue;
                        style.TryGetValue(C1TextElement.TextDecorationsProperty, out styleValue);
                        style[C1TextElement.TextDecorationsProperty] = Join(prev.Element.TextDecorations, styleValue as C1TextDecorationCollection);

                        yield return new C1RangeStyle(new C1TextRange(prev, pos), style);
                        prev = pos;
                    }
                }
            }
        }

        private static C1.Xaml.RichTextBox.Documents.C1TextDecorationCollection Join(C1.Xaml.RichTextBox.Documents.C1TextDecorationCollection td, C1.Xaml.RichTextBox.Documents.C1TextDecorationCollection td2)
        {
            // When one side is null, the other collection is returned as it is. Otherwise a new
            // collection receives td's items and then td2's.
            if (td == null)
            {
                return td2;
            }
            if (td2 == null)
            {
                return td;
            }

            C1TextDecorationCollection tds = new C1TextDecorationCollection();
            foreach (var tdc in td)
            {
                tds.Add(tdc);
            }
            foreach(var tdc in td2)
            {
                tds.Add(tdc);
            }

            return tds;
        }

        public void Add(C1TextRange range)
        {
            int start = Find(range.Start);
            // The range is inserted just after the entry Find returns. A result of -1 places it at
            // index 0, and the index is capped at Count.
            _errors.Insert(Math.Min(start + 1, _errors.Count), range);
            OnStylesChanged(range);
        }

        public void Remove(C1TextRange range)
        {
            int start, end;
            GetErrorsRange(range, out start, out end);

            if (end > start)
            {
                // This span is taken before the removal. It runs from the first removed entry to
                // the last, so listeners get the whole affected span.
                C1TextRange outer = new C1TextRange(_errors[start].Start, _errors[end - 1].End);
                _errors.RemoveRange(start, end - start);
                OnStylesChanged(outer);
            }
        }

        public void GetErrorsRange(C1TextRange range, out int start, out int end)
        {
            start = Find(range.Start);
            end = Find(range.End);

            // When Find returns a negative index for the end, the result is the empty span 0..0.
            if (end < 0)
            {
                start = end = 0;
                return;
            }

            if (start < 0)
            {
                start = 0;
            }
            else if (start < _errors.Count && !range.Intersects(_errors[start]))
            {
                // The entry Find returns for the start is skipped when it does not overlap the
                // range.
                start++;
            }

            // end becomes exclusive and never falls below start. For example, with 6 entries Find
            // might return 2 and 4, and _errors[2] might not overlap. Then start is 3 and end is
            // min(5,6)=5, which selects indices 3 and 4.
            end = Math.Max(Math.Min(end + 1, _errors.Count), start);
        }

        public int Find(C1TextPointer pos)
        {
            return _errors.FindValue(r => r.Start, r => r.End, pos);
        }

        public C1TextRange FindContaining(C1TextPointer position)
        {
            int i = Find(position);
            // The method returns null when Find gives no valid index or when the entry it finds
            // does not cover the position.
            if (i < 0 || i >= _errors.Count || !_errors[i].Contains(position))
            {
                return null;
            }

            return _errors[i];
        }

        public void Clear()
        {
            // The list is emptied without raising StylesChanged.
            _errors.Clear();
        }

        public event EventHandler<StyleOverrideChangeEventArgs> StylesChanged;

        private void OnStylesChanged(C1TextRange range)
        {
            if (StylesChanged != null)
            {
                StylesChanged(this, new StyleOverrideChangeEventArgs(range));
            }
        }
    }
}
