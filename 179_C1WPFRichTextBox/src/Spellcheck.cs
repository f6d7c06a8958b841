using C1.WPF.RichTextBox.Documents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;

namespace C1.WPF.RichTextBox {
    internal class AsYouTypeSpellCheck {
        ISpellChecker _spellChecker;
        C1RichTextBox _rtb;

        bool _firstSpellCheck = true;

        bool _isEnabledSpellChecker = true;
        /// <summary>
        /// Gets or sets a value indicating whether the values with misspellings are marked.
        /// </summary>
        internal bool IsEnabledSpellChecker {
            get { return _isEnabledSpellChecker; }
            set {
                _isEnabledSpellChecker = value;
                // Turning marking on re-checks everything, and turning it off removes every mark
                // in the document.
                if (value)
                    SpellCheck(_rtb.Document.ContentRange, null);
                else
                    _errors.Remove(_rtb.Document.ContentRange);
            }
        }

        const int _wordContextSize = 3; // how many words with to take into account when performing spell checking

        /// <summary>
        /// Initializes a new instance of <see cref="AsYouTypeSpellCheck"/> class.
        /// </summary>
        /// <param name="rtb"><see cref="C1RichTextBox"/> to perform spell check for.</param>
        /// <param name="spellChecker">Spell checker engine.</param>
        public AsYouTypeSpellCheck(C1RichTextBox rtb, ISpellChecker spellChecker) {
            _rtb = rtb;
            _spellChecker = spellChecker;
            _errors = new SeparateRangeStyleOverride(new C1TextElementStyle() { { C1TextElement.TextDecorationsProperty, C1TextDecorations.ErrorUnderline } });
            _rtb.StyleOverrides.Add(_errors);

            _rtb.TextChanged += OnTextChanged;
            _rtb.SelectionChanged += OnSelectionChanged;
            _rtb.DocumentChanged += OnDocumentChanged;
            _rtb.MouseRightButtonDown += ShowContextMenu;
            SpellCheck(_rtb.Document.ContentRange, null);

            _spellChecker.DictionaryChanged += DictionaryChanged;
        }

        void DictionaryChanged(object sender, EventArgs e) {
            SpellCheck(_rtb.Document.ContentRange, null);
        }
        
        /// <summary>
        /// Undoes every subscription and the style override added in the constructor.
        /// </summary>
        public void Detach() {
            _rtb.StyleOverrides.Remove(_errors);
            _rtb.MouseRightButtonDown -= ShowContextMenu;
            _rtb.TextChanged -= OnTextChanged;
            _rtb.SelectionChanged -= OnSelectionChanged;
            _rtb.DocumentChanged -= OnDocumentChanged;
            _spellChecker.DictionaryChanged -= DictionaryChanged;
        }
        /// <summary>
        /// Gets the <see cref="ISpellChecker"/> used.
        /// </summary>
        public ISpellChecker SpellChecker {
            get { return _spellChecker; }
        }

        void OnDocumentChanged(object sender, EventArgs e) {
            // The old marks point into the previous document, so they are cleared before the new
            // one is checked.
            _errors.Clear();
            SpellCheck(_rtb.Document.ContentRange, null);
        }
        private void OnSelectionChanged(object sender, EventArgs e) {
            // We postpone spell check of a previously edited word to till the Dispatcher becomes idle
            // since at the moment of SelectionChanged the Selection points to a wrong place. Once
            // the Selection location is updated, the Dispatcher is invoked and the _editWord is spell checked
            PlatformIndependent.BeginInvoke(_rtb.Dispatcher, () => {
                // An edit word that belongs to a replaced document is dropped, so no pointers into
                // the old tree are spell checked.
                if (_editWord != null && _editWord.Start.Element.Root != _rtb.Document.Root)
                    _editWord = null;
                // The pending word is checked once the caret has left it or a selection has been
                // made, and is then cleared so it is checked only once.
                if (_editWord != null &&
                    (!_rtb.Selection.IsEmpty || !_rtb.Selection.Intersects(_editWord))) {
                        SpellCheck(_editWord, null);
                        _editWord = null;
                }
            });
        }

        void OnTextChanged(object sender, C1TextChangedEventArgs e) {
            // Style-only changes leave the text alone, so nothing is re-checked for them.
            if (e.Action != TextChangedAction.StyleChange) {
                // The edit word is kept only for a plain caret, since a non-empty selection has no
                // single word being typed.
                _editWord = _rtb.Selection.IsEmpty ? ExpandToWords(_rtb.Selection) : null;
                SpellCheck(e.Range, _editWord);
            }
        }

        void SpellCheck(C1TextRange range, C1TextRange ignoreWord) {
            if (!_spellChecker.Enabled || !_isEnabledSpellChecker)
                return;
            
            // The first check always covers the whole document, whatever range was passed in,
            // because no marks exist yet to update piecemeal.
            if (this._firstSpellCheck) {
                range = this._rtb.Document.ContentRange;
                this._firstSpellCheck = false;
            }
            else
                range = ExpandToContext(range);

            // Old marks in the expanded range are dropped first, so a word that was corrected in
            // this area loses its underline before the range is checked again.
            _errors.Remove(range);
            // The offsets the checker returns are character offsets into range.Text, so each is
            // mapped back to a document position starting from range.Start; the filter skips tag
            // symbols so those offsets match the text.
            foreach (var word in _spellChecker.CheckText(range.Text)) { // needs ordered output
                C1TextPointer s = range.Start.GetPositionAtOffset(word.Start, C1TextRange.TextTagFilter);
                C1TextPointer e = s.GetPositionAtOffset(word.Length, C1TextRange.TextTagFilter);
                // snap to around, since the text could be batched into
                // multiple runs in rtb runs tend not to cross paragraph boundary, need to snap to sensible boundry.
                s = new[] { s }.Concat(s.Enumerate()).FirstOrDefault(p => !(p.Symbol is Tag) || !C1TextRange.TextTagFilter(p.Symbol as Tag)) ?? s;
                // Pulls the end back over trailing tags so the underline stops at the last
                // character of the word rather than past a closing run or paragraph tag. Without
                // this snap, a word at the end of a run would carry its error range into the next
                // element.
                e = new[] { e }.Concat(e.Enumerate(LogicalDirection.Backward)).FirstOrDefault(p => !(p.PreviousSymbol is Tag) || !C1TextRange.TextTagFilter(p.PreviousSymbol as Tag)) ?? e;
                // The word under the caret is skipped only when both ends match exactly, so a word
                // is not flagged while it is still being typed. A misspelling elsewhere in the
                // same context is still added.
                if (ignoreWord == null || s.DistanceTo(ignoreWord.Start) != 0 || e.DistanceTo(ignoreWord.End) != 0) { // ignore current word

                    _errors.Add(new C1TextRange(s, e));
                }
            }
        }

        /// <summary>
        /// Selects a maximum range containing <paramref name="range"/> so that it does not intersect words.
        /// </summary>
        C1TextRange ExpandToWords(C1TextRange range) {
            // Walks back to the nearest whitespace or block tag. The separator itself is then
            // stepped over so the word starts after it.
            C1TextPointer start = range.Start.Enumerate(LogicalDirection.Backward).FirstOrDefault(IsWordSeparator);
            if (start != null)
                start = start.GetPositionAtOffset(1); // skip separator
            // The end of the range is tested first, so a caret that sits right on a separator ends
            // the word there.
            C1TextPointer end = new[] { range.End }.Concat(range.End.Enumerate()).FirstOrDefault(IsWordSeparator);

            return new C1TextRange(start ?? _rtb.Document.ContentStart, end ?? _rtb.Document.ContentEnd);
        }

        /// <summary>
        /// Expands the given range to <see cref="_wordContextSize"/> number of words around for spell checking.
        /// </summary>
        C1TextRange ExpandToContext(C1TextRange range) {
            // Each pass widens the range by one more word on each side, so the loop gives
            // _wordContextSize words of context. Any side with no word boundary falls back to the
            // document start or end.
            for (int i = 0; i < _wordContextSize; ++i) {
                var start = range.Start.Enumerate(LogicalDirection.Backward)
                    .Where(p => p.Element is C1Run && !(p.Symbol is EndTag))
                    .FirstOrDefault(p => p.IsWordStart);
                var end = range.End.Enumerate() // start from symbol *after* end and skips paragraph end char
                    .Where(p => p.Element is C1Run && !(p.Symbol is StartTag) && p.Offset > 0) // skip paragraph end char unless we're at one already
                    .FirstOrDefault(p => p.IsWordEnd);
                range = new C1TextRange(start ?? _rtb.Document.ContentStart, end ?? _rtb.Document.ContentEnd);
            }
            return range;
        }

        void ShowContextMenu(object sender, MouseButtonEventArgs args) {

            C1TextPointer p = _rtb.GetPositionFromPoint(args.GetPosition(_rtb));
            var errorRange = _errors.FindContaining(p);
            if (errorRange == null)
                return;
            // The click is marked handled only when it falls on a misspelling, so other
            // right-clicks keep their normal behavior.
            args.Handled = true;
            // The caret moves to the click point. The chosen suggestion replaces the text of the
            // error range.
            _rtb.Selection = new C1TextRange(p);
            _spellChecker.ShowSuggestionsMenu(_rtb, args.GetPosition(null), errorRange.Text, s => errorRange.Text = s);
        }
        private static bool IsWordSeparator(C1TextPointer pos) {
            object symb = pos.Symbol;
            // Block tags count as separators, so a word never spans paragraphs.
            return (symb is Tag && (symb as Tag).Element is C1Block)
                || (symb is char && char.IsWhiteSpace((char)symb));
        }
        /// <summary>
        /// Currently edited word. While it is edited we ignore spell checking.
        /// </summary>
        C1TextRange _editWord;

        /// <summary>
        /// Range styles indicating spelling mistakes.
        /// </summary>
        SeparateRangeStyleOverride _errors;
    }

    /// <summary>
    /// Keeps error ranges sorted by position, so Find can binary search them. Add inserts by start
    /// position to keep that order.
    /// </summary>
    internal class SeparateRangeStyleOverride : IStyleOverride {
        /// <summary>
        /// Gets or sets the style override for the given range.
        /// </summary>
        public C1TextElementStyle Style { get; set; }

        /// <summary>
        /// Sorted list of C1TextPointer ranges
        /// </summary>
        List<C1TextRange> _errors = new List<C1TextRange>();

        /// <summary>
        /// Creates a new <see cref="SeparateRangeStyleOverride"/>.
        /// </summary>
        /// <param name="style">Style to override.</param>
        public SeparateRangeStyleOverride(C1TextElementStyle style) {
            this.Style = style;
        }

        /// <summary>
        /// Gets the collection of range styles using binary search.
        /// </summary>
        /// <param name="range">Range to get the style override for.</param>
        /// <returns>The collection of range styles that intersect with the range.</returns>
        public IEnumerable<C1RangeStyle> GetStyles(C1TextRange range) {
            int starti, endi;
            GetErrorsRange(range, out starti, out endi);
            for (int i = starti; i < endi; i++) {
                var error = _errors[i];
                var start = error.Start;
                var pos = start;
                // Splits each error range wherever the element's own decorations change. Each
                // piece then keeps its existing decorations together with the error underline.
                while (pos != null && pos <= error.End) {
                    if (pos.Element.TextDecorations != start.Element.TextDecorations || pos == error.End) {
                        var style = new C1TextElementStyle(Style);
                        object prop;
                        style.TryGetValue(C1TextElement.TextDecorationsProperty, out prop);
                        style[C1TextElement.TextDecorationsProperty] = Join(start.Element.TextDecorations, prop as C1TextDecorationCollection);
                        yield return new C1RangeStyle(new C1TextRange(start, pos), style);
                        start = pos;
                    }
                    pos = pos.GetPositionAtOffset(1);
                }
            }
        }

        /// <summary>
        /// When either side is null the other is returned as it is, and a new collection is built
        /// only when both sides have entries.
        /// </summary>
        static C1TextDecorationCollection Join(C1TextDecorationCollection td, C1TextDecorationCollection td2) {
            if (td == null)
                return td2;
            if (td2 == null)
                return td;
            var td3 = new C1TextDecorationCollection();
            foreach (var d in td)
                td3.Add(d);
            foreach (var d in td2)
                td3.Add(d);
            return td3;
        }

        public void Add(C1TextRange range) {
            int start = Find(range.Start);
            // Inserts after the range found at or before the start. A result of -1 gives index 0,
            // and the index never goes past Count.
            _errors.Insert(Math.Min(start + 1, _errors.Count), range);
            OnStylesChanged(range);
        }
        public void Remove(C1TextRange range) {
            int start, end;
            GetErrorsRange(range, out start, out end);
            // The StylesChanged event is raised only when something was removed, and it covers the
            // whole span of the removed ranges.
            if (end > start) {
                var range2 = new C1TextRange(_errors[start].Start, _errors[end - 1].End);
                _errors.RemoveRange(start, end - start);
                OnStylesChanged(range2);
            }
        }

        /// <summary>
        /// Gets the start and end indexes into <see cref="_errors"/> that adjustent to <paramref name="range"/> argument.
        /// </summary>
        public void GetErrorsRange(C1TextRange range, out int start, out int end) {
            start = Find(range.Start);
            end = Find(range.End);
            // When even the end lies before every error, nothing intersects, and the result is an
            // empty range 0..0.
            if (end < 0) {
                start = end = 0;
                return;
            }
            if (start < 0)
                start = 0;
            else if (start < _errors.Count && !range.Intersects(_errors[start]))
                start++;
            // The end is exclusive and is held between start and Count, so callers can loop
            // start..end safely.
            end = Math.Max(Math.Min(end + 1, _errors.Count), start);
        }

        /// <summary>
        /// Performs binary search of <see cref="_errors"/>.
        /// </summary>
        /// <param name="pos">An item to match.</param>
        /// <returns>Found index or <c>-1</c> if not found.</returns>
        public int Find(C1TextPointer pos) {
            return Algorithms.FindValue(_errors, r => r.Start, r => r.End, pos);
        }

        /// <summary>
        /// Gets the corresponding <c>C1TextRange</c> if any for the given <paramref name="position"/>
        /// </summary>
        /// <param name="position">Position to test.</param>
        /// <returns><c>C1TextRange</c> containing <paramref name="position"/> if any, otherwise <c>null</c></returns>
        public C1TextRange FindContaining(C1TextPointer position) {
            int index = Find(position);
            if (index < 0 || index >= _errors.Count)
                return null;
            if (!_errors[index].Contains(position))
                return null;
            return _errors[index];
        }

        /// <summary>
        /// Clears all field.
        /// </summary>
        public void Clear() {
            _errors.Clear();
        }

        #region IStyleOverride Members
        public event EventHandler<StyleOverrideChangeEventArgs> StylesChanged;

        void OnStylesChanged(C1TextRange range) {
            if (StylesChanged != null)
                StylesChanged(this, new StyleOverrideChangeEventArgs(range));
        }

        #endregion
    }

    /// <summary>
    /// Helper class incorporating calculated dependency properties logic, see <see cref="Register{Property, Owner}(string, Action{Owner, Property}, Func{Owner, Property})"/>.
    /// </summary>
    internal static class CalculatedDependencyProperty {
        class Metadata {
            public Func<object, object> Calculate;
        }

        static Dictionary<DependencyProperty, Metadata> _metadata = new Dictionary<DependencyProperty, Metadata>();

        class UpdateKey {
            public object Object { get; set; }
            public DependencyProperty Property { get; set; }
            public UpdateKey(object obj, DependencyProperty property) {
                this.Object = obj;
                this.Property = property;
            }
            public override bool Equals(object obj) {
                UpdateKey key = obj as UpdateKey;
                return key != null && key.Object == Object && key.Property == Property;
            }
            public override int GetHashCode() {
                // The hash uses only the object. Equals compares both the object and the property
                // by reference.
                return Object.GetHashCode();
            }
        }
        static Dictionary<UpdateKey, bool> _updating = new Dictionary<UpdateKey, bool>();

        /// <summary>
        /// Registers an attached property at the time of construction.
        /// </summary>
        /// <param name="name">The name of the property to register.</param>
        /// <param name="onChanged">A callback to initiate when a new value is reported for the property.</param>
        /// <param name="calculate">Callback that calculates the property value.</param>
        /// <typeparam name="Property">The type of the property being registered.</typeparam>
        /// <typeparam name="Owner">The type of the owner that is registering the DependencyProperty.</typeparam>
        /// <returns>A <see cref="DependencyProperty"/> token that should be stored in a call to the <see cref="DependencyObject.SetValue(DependencyProperty,object)"/> 
        /// method.</returns>
        public static DependencyProperty Register<Property, Owner>(string name, Action<Owner, Property> onChanged, Func<Owner, Property> calculate)
            where Owner : DependencyObject {
            var metadata = new Metadata() { Calculate = o => calculate((Owner)o), };
            var p = DependencyProperty.Register(name, typeof(Property), typeof(Owner), 
                new PropertyMetadata((s, e) => {
                    // The change callback is suppressed while Update writes a calculated value, so
                    // only outside changes reach onChanged.
                    if (!_updating.ContainsKey(new UpdateKey(s, e.Property)))
                        onChanged((Owner)s, (Property)e.NewValue);
                }));
            _metadata[p] = metadata;
            return p;
        }
        /// <summary>
        /// Updates the value of the property if it is dependent as long as it hasn't been set by user.
        /// </summary>
        /// <param name="obj">Instance of <see cref="DependencyObject"/> to operate on.</param>
        /// <param name="property">Calculated dependency property to update</param>
        public static void Update(DependencyObject obj, DependencyProperty property) {
            Update(obj, property, false);
        }

        public static void Update(DependencyObject obj, DependencyProperty property, bool force) {
            // Without force, the value is recalculated only when the local value is a binding
            // expression.
            if (force || obj.ReadLocalValue(property) is System.Windows.Data.BindingExpressionBase) {
                var metadata = _metadata[property];
                UpdateKey key = new UpdateKey(obj, property);
                // The key is set before SetValue and removed after it, so the change callback sees
                // the update in progress. If Calculate throws, the key is left in the dictionary.
                _updating[key] = true;
                obj.SetValue(property, metadata.Calculate(obj));
                _updating.Remove(key);
            }
        }
        public static Property GetValue<Property>(DependencyObject obj, DependencyProperty property) {
            // Reading always forces a recalculation first, so the value returned is current.
            Update(obj, property, true);
            return (Property)obj.GetValue(property);
        }
    }
}
