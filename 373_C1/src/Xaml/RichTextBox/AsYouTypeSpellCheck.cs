/*
 * Keeps error underlines in a rich text box in step with its text through a style override that
 * holds the misspelled ranges. Text, selection, document and dictionary events run the checker
 * again over the affected text. An edit re-checks the changed range, widened by three words on
 * each side, but leaves the word at the caret unmarked. Once the selection leaves that word, the
 * selection handler checks it. Detach removes the override and unhooks all four handlers.
 */
using C1.Xaml.RichTextBox.Documents;
using System.Linq;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Documents;

namespace C1.Xaml.RichTextBox
{
    internal class AsYouTypeSpellCheck
    {
        const int _wordContextSize = 3;

        private ISpellChecker _spellChecker;

        private C1RichTextBox _rtb;

        private SeparateRangeStyleOverride _errors;

        private C1TextRange _editWord;

        internal bool IsEnabledSpellChecker
        {
            get
            {
                return _isEnabledSpellChecker;
            }
            set
            {
                _isEnabledSpellChecker = value;
                if (value)
                {
                    SpellCheck(_rtb.Document.ContentRange,null);
                }
                else
                {
                    _errors.Remove(_rtb.Document.ContentRange);
                }
            }
        }

        /// <summary>
        /// Stays true until the first check that actually runs, so a checker that is disabled at
        /// construction still gets a full-document pass later.
        /// </summary>
        private bool _firstSpellCheck = true;

        private bool _isEnabledSpellChecker = true;

        

        public AsYouTypeSpellCheck(C1RichTextBox rtb, ISpellChecker spellChecker)
        {
            _rtb = rtb;
            _spellChecker = spellChecker;
            _errors = new SeparateRangeStyleOverride(new C1TextElementStyle { { C1TextElement.TextDecorationsProperty, C1TextDecorations.ErrorUnderline } });
            _rtb.StyleOverrides.Add(_errors);
            _rtb.TextChanged += OnTextChanged;
            _rtb.SelectionChanged += OnSelectionChanged;
            _rtb.DocumentChanged += OnDocumentChanged;
            SpellCheck(_rtb.Document.ContentRange,null);
            _spellChecker.DictionaryChanged += DictionaryChanged;
        }

        private void DictionaryChanged(object sender, System.EventArgs e)
        {
            _rtb.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () => SpellCheck(_rtb.Document.ContentRange, null));
        }

        public void Detach()
        {
            _rtb.StyleOverrides.Remove(_errors);
            _rtb.TextChanged -= OnTextChanged;
            _rtb.SelectionChanged -= OnSelectionChanged;
            _rtb.DocumentChanged -= OnDocumentChanged;
            _spellChecker.DictionaryChanged -= DictionaryChanged;
        }

        public ISpellChecker SpellChecker
        {
            get
            {
                return _spellChecker;
            }
        }

        private void OnDocumentChanged(object sender, System.EventArgs e)
        {
            _errors.Clear();
            SpellCheck(_rtb.Document.ContentRange,null);
        }

        private void OnSelectionChanged(object sender, System.EventArgs e)
        {
            // Runs later on the dispatcher. A pending word whose root is no longer the document
            // root is dropped; otherwise the word is checked once the selection is non-empty or no
            // longer touches it.
            _rtb.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
            {
                if (_editWord != null && _editWord.Start.Element.Root != _rtb.Document.Root)
                {
                    _editWord = null;
                }
                if (_editWord != null)
                {
                    if (!_rtb.Selection.IsEmpty || !_rtb.Selection.Intersects(_editWord))
                    {
                        SpellCheck(_editWord, null);
                        _editWord = null;
                    }
                }
            });
        }

        private void OnTextChanged(object sender, C1TextChangedEventArgs e)
        {
            if (e.Action != TextChangedAction.StyleChange)
            {
                // Only a caret gets a protected word: ExpandToWords widens it to the nearest
                // separators so the word being typed stays unmarked.
                _editWord = _rtb.Selection.IsEmpty ? ExpandToWords(_rtb.Selection) : null;
                SpellCheck(e.Range,_editWord);
            }
        }

        private void SpellCheck(C1TextRange range, C1TextRange ignoreWord)
        {
            if (!_spellChecker.Enabled || ! _isEnabledSpellChecker)
            {
                return;
            }
            // The first run ignores the requested range and checks everything; later runs widen it
            // by _wordContextSize words each way.
            if (_firstSpellCheck)
            {
                range = _rtb.Document.ContentRange;
                _firstSpellCheck = false;
            }
            else
            {
                range = ExpandToContext(range);
            }
            // Old marks in the range go first, so corrected words lose their underline; CheckText
            // offsets are relative to range.Text and are mapped back to pointers through
            // TextTagFilter.
            _errors.Remove(range);
            foreach (var charRange in _spellChecker.CheckText(range.Text))
            {
                var start = range.Start.GetPositionAtOffset(charRange.Start, C1TextRange.TextTagFilter);
                var end = start.GetPositionAtOffset(charRange.Length, C1TextRange.TextTagFilter);
                // Start moves forward past tags the filter accepts and end moves backward past
                // them, so the mark hugs the characters; each keeps its unmoved pointer if the
                // walk finds nothing.
                start = new C1TextPointer[] { start }.Concat(start.Enumerate()).FirstOrDefault(p => !(p.Symbol is Tag) || !C1TextRange.TextTagFilter(p.Symbol as Tag)) ?? start;
                end = new C1TextPointer[] { end }.Concat(end.Enumerate(LogicalDirection.Backward)).FirstOrDefault(p => !(p.PreviousSymbol is Tag) || !C1TextRange.TextTagFilter(p.PreviousSymbol as Tag)) ?? end;
                // Only a hit matching the protected word exactly, with both ends at distance zero,
                // is skipped; a hit that merely overlaps it is still marked.
                if (ignoreWord == null || start.DistanceTo(ignoreWord.Start) != 0 || end.DistanceTo(ignoreWord.End) != 0)
                {
                    _errors.Add(new C1TextRange(start, end));
                }
            }
        }

        /// <summary>
        /// For text "a helo b" with the caret after "he", the backward walk stops at the space
        /// before "helo" and moves one position on, and the forward walk stops at the next space,
        /// giving "helo". Document edges serve as fallbacks.
        /// </summary>
        private C1TextRange ExpandToWords(C1TextRange range)
        {
            var start = range.Start.Enumerate(LogicalDirection.Backward).FirstOrDefault(IsWordSeparator);
            if (start != null)
                start = start.GetPositionAtOffset(1);
            var end = new[] { range.End }.Concat(range.End.Enumerate(LogicalDirection.Forward)).FirstOrDefault(IsWordSeparator);
            return new C1TextRange(start ?? _rtb.Document.ContentStart, end ?? _rtb.Document.ContentEnd);
        }

        /// <summary>
        /// Each of the three passes moves start back to the previous word start inside a run and
        /// end forward to the next word end, skipping tag positions; a side with no match snaps to
        /// the document edge.
        /// </summary>
        private C1TextRange ExpandToContext(C1TextRange range)
        {
            for (int i = 0; i < _wordContextSize; ++i)
            {
                var start = range.Start.Enumerate(LogicalDirection.Backward).Where(p => p.Element is C1Run && !(p.Symbol is EndTag)).FirstOrDefault(p => p.IsWordStart);
                var end = range.End.Enumerate(LogicalDirection.Forward).Where(p => p.Element is C1Run && !(p.Symbol is StartTag) && p.Offset > 0).FirstOrDefault(p => p.IsWordEnd);
                if (start == null)
                    start = _rtb.Document.ContentStart;
                range = new C1TextRange(start, end ?? _rtb.Document.ContentEnd);
            }
            return range;
        }

        /// <summary>
        /// Returns true so the default menu opens when the selection isn't a caret or the caret's
        /// word has no mark. Otherwise it marks the event handled and shows suggestions, and a
        /// chosen one replaces the error range's text.
        /// </summary>
        internal bool ShowContextMenu(ContextMenuOpeningEventArgs args)
        {
            if (!args.Selection.IsEmpty)
            {
                return true;
            }
            var p = C1RichTextBox.GetWord(args.Selection.Start).Start;
            var errorRange = _errors.FindContaining(p);
            if (errorRange == null)
            {
                return true;
            }
            args.Handled = true;
            if (args.OriginalEventArgs != null)
            {
                (args.OriginalEventArgs as Windows.UI.Xaml.Input.RightTappedRoutedEventArgs).Handled = true;
            }
            _spellChecker.ShowSuggestionsMenu(_rtb, args.Position, errorRange.Text, s => errorRange.Text = s);
            return false;
        }

        private static bool IsWordSeparator(C1TextPointer pos)
        {
            var symbol = pos.Symbol;
            return (symbol is Tag && (symbol as Tag).Element is C1Block) || (symbol is char && char.IsWhiteSpace((char)symbol));
        }
    }
}
