/*
 * Describes an edit to a text element: the action, the affected range, an optional style property
 * and transform, and undo and redo callbacks that DocumentHistory stores. At construction it
 * records which elements start inside the range, so OldElements can later report those no longer
 * in it and NewElements those now in it. OnChanged lets a listener defer work until the source
 * raises its next TextChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Xaml.RichTextBox.Documents
{
    /// <summary>
    /// Provides information about changes to the text.
    /// </summary>
    public class C1TextChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the <see cref="C1TextElement"/> that the text change occurred within.
        /// </summary>
        public C1TextElement Source { get; private set; }

        /// <summary>
        /// Gets the <see cref="TextChangedAction"/> that occurred.
        /// </summary>
        public TextChangedAction Action { get; private set; }

        /// <summary>
        /// Gets a <see cref="C1TextRange"/> whose <see cref="C1TextRange.Start"/> 
        /// and <see cref="C1TextRange.End"/> property define the range of text changes.
        /// </summary>
        public C1TextRange Range { get; private set; }

        /// <summary>
        /// Gets a <see cref="StyleProperty"/> that changed.
        /// </summary>
        public StyleProperty StyleProperty { get; private set; }

        /// <summary>
        /// The callbacks receive a pointer resolved from a recorded document offset; the run edit
        /// methods act on that pointer's Element.
        /// </summary>
        internal Action<C1TextPointer> Undo { get; private set; }

        internal Action<C1TextPointer> Redo { get; private set; }

        /// <summary>
        /// Style changes cover the source's whole ContentRange and carry no transform.
        /// </summary>
        internal C1TextChangedEventArgs(C1TextElement source, StyleProperty styleProperty,
                                        Action<C1TextPointer> undo, Action<C1TextPointer> redo)
            : this(source, TextChangedAction.StyleChange, source.ContentRange, styleProperty, null, undo, redo)
        {
        }

        internal C1TextChangedEventArgs(C1TextElement source, TextChangedAction change, C1TextRange range,
                                        TextTransform transform, Action<C1TextPointer> undo, Action<C1TextPointer> redo)
            : this(source, change, range, null, transform, undo, redo)
        {
        }

        private C1TextChangedEventArgs(C1TextElement source, TextChangedAction change, C1TextRange range,
                                       StyleProperty styleProperty, TextTransform transform, Action<C1TextPointer> undo, Action<C1TextPointer> redo)
        {
            // This snapshot is taken once, here, and later compared against the range's current
            // elements.
            this._oldRangeElements = range.Symbols.Where(sym => sym is StartTag)
                                       .Select(sym => (sym as StartTag).Element).ToList();
            Source = source;
            Action = change;
            Range = range;
            StyleProperty = styleProperty;
            _transform = transform;
            Redo = redo;
            Undo = undo;
        }

        private List<C1TextElement> _oldRangeElements;
        private TextTransform _transform;
        
        internal TextTransform TextTransform
        {
            get { return _transform; }
        }

        private List<C1TextElement> _oldElements;

        internal IEnumerable<C1TextElement> OldElements
        {
            get
            {
                if (_oldElements == null)
                {
                    // Computed on first read and then cached: elements in the snapshot but absent
                    // from the current Range.Elements. The dictionary gives constant-time
                    // membership checks. A read made before the edit completes caches a result
                    // that is not refreshed.
                    var newElements = new Dictionary<C1TextElement, bool>();
                    foreach (var e in Range.Elements)
                    {
                        newElements[e] = true;
                    }
                    _oldElements =
                        _oldRangeElements.Where(el => !newElements.ContainsKey(el)).ToList();
                }
                return _oldElements;
            }
        }

        internal IEnumerable<C1TextElement> NewElements
        {
            // Not cached: each enumeration walks the range's current symbols, so it reflects the
            // document when read.
            get { return Range.Symbols.Where(sym => sym is StartTag).Select(sym => (sym as StartTag).Element); }
        }

        internal void OnChanged(Action a)
        {
            EventHandler<C1TextChangedEventArgs> onChanged = null;
            // The handler unsubscribes itself before running the action, so the action runs at
            // most once, on the next TextChanged of Source; DocumentHistory uses this to record
            // the selection after an edit.
            onChanged = (s, e) =>
            {
                Source.TextChanged -= onChanged;
                a();
            };
            Source.TextChanged += onChanged;
        }
    }
}
