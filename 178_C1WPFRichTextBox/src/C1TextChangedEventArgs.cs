/*
 * Describes one text change: the acting element, the kind of action, the range, and the style
 * property or transform involved, plus undo and redo callbacks. The private constructor snapshots
 * the elements whose start tags lie in the range. OldElements later compares that snapshot with
 * the range's current elements to find the ones no longer present. NewElements reads the range's
 * start tags afresh on each access, and OnChanged runs an action once on the source's next
 * TextChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Contains arguments of the <see cref="C1RichTextBox.C1TextChanged"/> event.
    /// </summary>
    public class C1TextChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Elements that had a start tag in the range when these arguments were constructed.
        /// </summary>
        private List<C1TextElement> _oldRangeElements;

        internal TextTransform TextTransform => _transform;

        private TextTransform _transform;

        /// <summary>
        /// Gets changed element.
        /// </summary>
        public C1TextElement Source { get; private set; }

        /// <summary>
        /// Gets perfomed action.
        /// </summary>
        public TextChangedAction Action { get; private set; }

        /// <summary>
        /// Gets text range where action was performed.
        /// </summary>
        public C1TextRange Range { get; private set; }

        /// <summary>
        /// Gets changed property.
        /// </summary>
        public StyleProperty StyleProperty { get; private set; }

        internal List<C1TextElement> _oldElements;

        internal IEnumerable<C1TextElement> OldElements
        {
            get
            {
                // Computed on the first read and then cached, so the result reflects the range as
                // it stands at that first read.
                if (_oldElements == null)
                {
                    // The dictionary serves as a set of the range's current elements, giving
                    // constant-time lookups in the filter below.
                    Dictionary<C1TextElement, bool> newElements = new Dictionary<C1TextElement, bool>();
                    foreach (var item in Range.Elements)
                    {
                        newElements[item] = true;
                    }

                    _oldElements = _oldRangeElements.Where(el => !newElements.ContainsKey(el)).ToList();
                }

                return _oldElements;
            }
        }

        internal IEnumerable<C1TextElement> NewElements
        {
            get
            {
                // Not cached: each read lists the elements whose start tags are in the range at
                // that moment.
                return Range.Symbols.Where(sym => sym is StartTag).Select(sym => (sym as StartTag).Element);
            }
        }

        private C1TextChangedEventArgs(C1TextElement source, TextChangedAction change, C1TextRange range, StyleProperty styleProperty, TextTransform transform, Action<C1TextPointer> undo, Action<C1TextPointer> redo)
        {
            _oldRangeElements = range.Symbols.Where(sym => sym is StartTag).Select(sym => (sym as StartTag).Element).ToList();

            Source = source;
            Action = change;
            Range = range;
            StyleProperty = styleProperty;
            _transform = transform;

            Redo = redo;
            Undo = undo;
        }

        /// <summary>
        /// Style-change form: the range is the source's whole content range and there is no
        /// transform.
        /// </summary>
        internal C1TextChangedEventArgs(C1TextElement source, StyleProperty styleProperty, Action<C1TextPointer> undo, Action<C1TextPointer> redo) : this(source, TextChangedAction.StyleChange, source.ContentRange, styleProperty, null, undo, redo)
        {
        }

        internal C1TextChangedEventArgs(C1TextElement source, TextChangedAction change, C1TextRange range, TextTransform transform, Action<C1TextPointer> undo, Action<C1TextPointer> redo) : this(source, change, range, null, transform, undo, redo)
        {
        }

        internal Action<C1TextPointer> Undo { get; private set; }
        internal Action<C1TextPointer>  Redo { get; private set; }

        internal void OnChanged(Action a)
        {
            EventHandler<C1TextChangedEventArgs> onChanged = null;
            // The variable is declared as null first so that the lambda can refer to itself when
            // unsubscribing.
            onChanged = (s, e) =>
            {
                // Removing the handler before calling a makes the action run once, even if a
                // raises TextChanged again.
                Source.TextChanged -= onChanged;

                a();
            };

            Source.TextChanged += onChanged;
        }
    }
}
