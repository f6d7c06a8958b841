/*
 * Answers, for successive text positions, which style override applies and where the current run
 * ends. Range styles come lazily from the view manager's StyleOverride, enumerated once from the
 * first queried position to the document end. Styles already passed are cached in _previousStyles,
 * so a query at an earlier position can step back into the cache before resuming the live
 * enumerator.
 */
using System;
using System.Collections.Generic;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    class LayoutContext
    {
        /// <summary>
        /// Index into _previousStyles; when it equals Count, Current is the live enumerator's item.
        /// </summary>
        private int _previousIndex;
        private IEnumerator<C1RangeStyle> _styles;
        private bool _stylesHasValue;
        private List<C1RangeStyle> _previousStyles = new List<C1RangeStyle>();

        internal LayoutContext(C1RichTextViewManager viewManager)
        {
            ViewManager = viewManager;
        }
        public C1RichTextViewManager ViewManager { get; private set; }

        /// <summary>
        /// With no override applying, style is null and end is the document end; in a gap before
        /// the next style, end is that style's start and style stays null.
        /// </summary>
        internal void NextStyleOverride(C1TextPointer position, out C1TextPointer end, out C1TextElementStyle style)
        {
            end = position.Element.Root.ContentEnd;
            style = null;
            if (ViewManager.StyleOverride == null) return;
            if (_styles == null) InitStyles(position);
            RollBack(position);
            while (Current != null && position >= Current.Range.End) MoveNext();
            if (Current != null)
            {
                if (position < Current.Range.Start)
                    end = Current.Range.Start;
                else
                {
                    end = Current.Range.End;
                    style = Current.Style;
                }
            }
        }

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
                if (_previousIndex < _previousStyles.Count) return _previousStyles[_previousIndex];
                return _stylesHasValue ? _styles.Current : null;
            }
        }

        /// <summary>
        /// Scans the cache backwards while position lies before a style's end, leaving the index
        /// just after the last cached style ending at or before position.
        /// </summary>
        private void RollBack(C1TextPointer position)
        {
            _previousIndex = _previousStyles.Count - 1;
            while (_previousIndex >= 0 && position < Current.Range.End) _previousIndex--;
            _previousIndex++;
        }

        /// <summary>
        /// Steps through the cache first, otherwise caches the live item before advancing the
        /// enumerator.
        /// </summary>
        private void MoveNext()
        {
            if (_previousIndex < _previousStyles.Count)
                _previousIndex++;
            else if (_stylesHasValue)
            {
                _previousStyles.Add(_styles.Current);
                _stylesHasValue = _styles.MoveNext();
            }
        }
    }
}
