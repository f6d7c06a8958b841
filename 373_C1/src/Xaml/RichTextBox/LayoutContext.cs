/*
 * Walks the view manager's style overrides alongside layout, telling the caller which override
 * style covers a position and where that run ends. The override enumerator is opened lazily at the
 * first position asked about. Styles already passed are cached, so a later call may move back to
 * an earlier position without restarting the enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    internal class LayoutContext
    {
        public C1RichTextViewManager ViewManager { get; private set; }

        internal LayoutContext(C1RichTextViewManager viewManager)
        {
            ViewManager = viewManager;
        }

        /// <summary>
        /// Returns end as the next boundary. That is the start of the next override if position
        /// lies before it, or the end of the current one together with its style. With no overrides
        /// left, end is the root's ContentEnd and style is null.
        /// </summary>
        internal void NextStyleOverride(C1TextPointer position, out C1TextPointer end, out C1TextElementStyle style)
        {
            end = position.Element.Root.ContentEnd;
            style = null;

            if (ViewManager.StyleOverride == null)
            {
                return;
            }

            if (_styles == null)
            {
                InitStyles(position);
            }

            RollBack(position);

            // Passes every cached or enumerated range that ends at or before position.
            while (Current != null && position >= Current.Range.End)
            {
                MoveNext();
            }

            if (Current != null)
            {
                if (position < Current.Range.Start)
                {
                    end = Current.Range.Start;
                }
                else
                {
                    end = Current.Range.End;
                    style = Current.Style;
                }
            }
        }

        /// <summary>
        /// Styles are requested only from this first position to the document end.
        /// </summary>
        private void InitStyles(C1TextPointer position)
        {
            C1TextRange range = new C1TextRange(position, ViewManager.Document.ContentEnd);
            _styles = ViewManager.StyleOverride.GetStyles(range).GetEnumerator();
            _stylesHasValue = _styles.MoveNext();
        }

        private C1RangeStyle Current
        {
            get
            {
                if (_previousIndex < _previousStyles.Count)
                {
                    return _previousStyles[_previousIndex];
                }

                return _stylesHasValue ? _styles.Current : null;
            }
        }

        /// <summary>
        /// Steps back from the last cached style while position is still before its end, leaving
        /// _previousIndex on the earliest cached range that is not yet over.
        /// </summary>
        private void RollBack(C1TextPointer position)
        {
            _previousIndex = _previousStyles.Count - 1;

            while (_previousIndex >= 0 && position < Current.Range.End)
            {
                _previousIndex--;
            }

            _previousIndex++;
        }

        /// <summary>
        /// Moving past an uncached style takes two calls. The first copies it into the cache at
        /// _previousIndex, so Current is unchanged; the second steps past it.
        /// </summary>
        private void MoveNext()
        {
            if (_previousIndex < _previousStyles.Count)
            {
                _previousIndex++;
            }
            else if (_stylesHasValue)
            {
                _previousStyles.Add(_styles.Current);
                _stylesHasValue = _styles.MoveNext();
            }
        }

        private int _previousIndex;
        private List<C1RangeStyle> _previousStyles = new List<C1RangeStyle>();
        private IEnumerator<C1RangeStyle> _styles;
        private bool _stylesHasValue;
    }
}
