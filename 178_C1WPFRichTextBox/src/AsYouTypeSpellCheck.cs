/*
 * Underlines misspelled words in a C1RichTextBox while the user types, by keeping a
 * SeparateRangeStyleOverride of error ranges registered on the box. Each text edit re-runs the
 * checker on the changed range widened by surrounding words; errors inside that range are dropped
 * and re-added from ISpellChecker.CheckText. The word under a collapsed caret is stored in
 * _editWord and left unmarked until the selection moves away, when OnSelectionChanged checks it.
 * Document and dictionary changes recheck the whole content, and a right-click on an underlined
 * range opens the checker's suggestion menu. Detach undoes every registration the constructor
 * makes.
 */
using C1.WPF.Core;
using C1.WPF.RichTextBox.Documents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

namespace C1.WPF.RichTextBox
{
    internal class AsYouTypeSpellCheck
    {
        public AsYouTypeSpellCheck(C1RichTextBox rtb, ISpellChecker spellChecker)
        {
            _rtb = rtb;
            _spellChecker = spellChecker;

            // The override's style carries only the error underline; SeparateRangeStyleOverride
            // merges it with each run's own decorations when styles are requested.
            _errors = new SeparateRangeStyleOverride(new C1TextElementStyle() { { C1TextElement.TextDecorationsProperty, C1TextDecorations.ErrorUnderline } });
            _rtb.StyleOverrides.Add(_errors);

            _rtb.TextChanged += new EventHandler<C1TextChangedEventArgs>(OnTextChanged);
            _rtb.SelectionChanged += new EventHandler(OnSelectionChanged);
            _rtb.DocumentChanged += new EventHandler(OnDocumentChanged);

            _rtb.MouseRightButtonDown += ShowContextMenu;

            // The whole document is checked once here, so text that was loaded before attaching is
            // marked as well.
            SpellCheck(_rtb.Document.ContentRange, null);
            _spellChecker.DictionaryChanged += DictionaryChanged;
        }

        private void DictionaryChanged(object sender, EventArgs e)
        {
            SpellCheck(_rtb.Document.ContentRange, null);
        }

        internal bool IsEnabledSpellChecker
        {
            get { return _isEnabledSpellChecker; }

            set
            {
                _isEnabledSpellChecker = value;
                // Enabling checks the whole content again, because edits made while disabled were
                // never checked; disabling drops every underline at once.
                if (value)
                {
                    SpellCheck(_rtb.Document.ContentRange, null);
                }
                else
                {
                    _errors.Remove(_rtb.Document.ContentRange);
                }
            }
        }

        public void Detach()
        {
            _rtb.StyleOverrides.Remove(_errors);
            _rtb.MouseRightButtonDown -= ShowContextMenu;
            // Delegate equality compares target and method, so these newly created delegates
            // remove the ones added in the constructor.
            _rtb.TextChanged -= new EventHandler<C1TextChangedEventArgs>(OnTextChanged);
            _rtb.SelectionChanged -= new EventHandler(OnSelectionChanged);
            _rtb.DocumentChanged -= new EventHandler(OnDocumentChanged);
            _spellChecker.DictionaryChanged -= DictionaryChanged;
        }

        public ISpellChecker SpellChecker
        {
            get { return _spellChecker; }
        }

        private void OnDocumentChanged(object sender, EventArgs e)
        {
            // A new document makes every stored range stale, so the list is emptied before the
            // full recheck.
            _errors.Clear();
            SpellCheck(_rtb.Document.ContentRange, null);
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            // Queued on the dispatcher, so the work runs after the current event handling returns
            // rather than inside it.
            _rtb.Dispatcher.BeginInvoke(new Action(() =>
            {
                // An edited word left over from a replaced document no longer belongs to the
                // current root and is dropped without being checked.
                if (_editWord != null && _editWord.Start.Element.Root != _rtb.Document.Root)
                    _editWord = null;

                if (_editWord != null)
                {
                    // The word is checked only once the caret has left it or a selection was made;
                    // while the caret stays inside, the word is still being typed.
                    if (!_rtb.Selection.IsEmpty || !_rtb.Selection.Intersects(_editWord))
                    {
                        SpellCheck(_editWord, null); //check previously edited word
                        _editWord = null;
                    }
                }
            }));
        }

        private void OnTextChanged(object sender, C1TextChangedEventArgs e)
        {
            // Style-only changes leave the text as it was, so no recheck is needed.
            if (e.Action != TextChangedAction.StyleChange)
            {
                // With a collapsed caret the surrounding word is the one being typed; it is passed
                // as ignoreWord so a half-typed word is not underlined.
                _editWord = _rtb.Selection.IsEmpty ? this.ExpandToWords(_rtb.Selection) : null;
                SpellCheck(e.Range, _editWord);
            }
        }

        private void SpellCheck(C1TextRange range, C1TextRange ignoreWord)
        {            
            if (!_spellChecker.Enabled || !_isEnabledSpellChecker) return;

            if (_firstSpellCheck)
            {
                // smaller quantity of words will not be underlined properly,
                // must be completely re-checked for correct underlining:
                range = _rtb.Document.ContentRange;
                _firstSpellCheck = false;
            }
            else
            {
                // Later calls widen the range to whole words around it, so an edit in the middle
                // of a word rechecks the entire word and its neighbours.
                range = this.ExpandToContext(range);
            }

            // Errors inside the widened range are removed first, so only what CheckText reports
            // now stays marked.
            _errors.Remove(range);
            foreach (var error in _spellChecker.CheckText(range.Text))
            {
                // CheckText offsets count characters of range.Text; TextTagFilter makes the
                // pointer offsets skip the same tags that Text leaves out.
                var start = range.Start.GetPositionAtOffset(error.Start, C1TextRange.TextTagFilter);
                var end = start.GetPositionAtOffset(error.Length, C1TextRange.TextTagFilter);
                // Start moves forward and end moves backward past any filtered tags at the edges,
                // so the underline begins and ends on characters.
                start = new[]{start}.Concat(start.Enumerate()).FirstOrDefault(p => !(p.Symbol is Tag && C1TextRange.TextTagFilter(p.Symbol as Tag))) ?? start;
                end = new[] { end }.Concat(end.Enumerate(LogicalDirection.Backward)).FirstOrDefault(p => !(p.PreviousSymbol is Tag && C1TextRange.TextTagFilter(p.PreviousSymbol as Tag))) ?? end;
                // An error is skipped only when both of its ends coincide exactly with the word
                // still being typed.
                if (ignoreWord == null || start.DistanceTo(ignoreWord.Start) != 0 || end.DistanceTo(ignoreWord.End) != 0)
                {
                    _errors.Add(new C1TextRange(start, end));
                }
            }
        }

        private C1TextRange ExpandToWords(C1TextRange range)
        {
            // Scans back to the nearest separator and steps one position past it; the end is the
            // first separator at or after range.End, and a missing separator falls back to the
            // document start or end.
            var start = range.Start.Enumerate(LogicalDirection.Backward).FirstOrDefault(IsWordSeparator);
            if (start != null) start = start.GetPositionAtOffset(1);
            var end = new[] { range.End }.Concat(range.End.Enumerate(LogicalDirection.Forward)).FirstOrDefault(IsWordSeparator);
            return new C1TextRange(start ?? _rtb.Document.ContentStart, end ?? _rtb.Document.ContentEnd);
        }

        private C1TextRange ExpandToContext(C1TextRange range)
        {
            // Each pass moves start back to a word start inside a run and end forward to a word
            // end, repeated _wordContextSize times, with the document bounds as fallback.
            for (int i = 0; i < _wordContextSize; i++)
            {
                var start = range.Start.Enumerate(LogicalDirection.Backward).Where(p => p.Element is C1Run && !(p.Symbol is EndTag)).Where(p => p.IsWordStart).FirstOrDefault()
                    ?? _rtb.Document.ContentStart;
                var end = range.End.Enumerate(LogicalDirection.Forward).Where(p => p.Element is C1Run && !(p.Symbol is StartTag) && p.Offset > 0).Where(p => p.IsWordEnd).FirstOrDefault();
                range = new C1TextRange(start, end ?? _rtb.Document.ContentEnd);
            }
            return range;
        }

        private void ShowContextMenu(object sender, MouseButtonEventArgs args)
        {
            var position = _rtb.GetPositionFromPoint(args.GetPosition(_rtb));
            var errorRange = _errors.FindContaining(position);
            // Clicks outside an error are left to the box's default right-click handling.
            if (errorRange == null) return;
            // Marking the click handled stops further processing of it, and the caret collapses at
            // the click point before the menu opens.
            args.Handled = true;
            _rtb.Selection = new C1TextRange(position);

            // A chosen suggestion replaces the error range's text through this callback.
            _spellChecker.ShowSuggestionsMenu(_rtb, args.GetPosition(null), errorRange.Text, s => errorRange.Text = s);
        }

        private static bool IsWordSeparator(C1TextPointer pos)
        {
            // A block element's tag ends a word just as whitespace does.
            var symbol = pos.Symbol;
            return symbol is Tag && (symbol as Tag).Element is C1Block || symbol is char && char.IsWhiteSpace((char)symbol);
        }


        /// <summary>
        /// Stays true until the first SpellCheck call, which then checks the whole document instead
        /// of the given range.
        /// </summary>
        private bool _firstSpellCheck = true;
        private const int _wordContextSize = 3;
        private ISpellChecker _spellChecker;
        private C1RichTextBox _rtb;
        private bool _isEnabledSpellChecker = true;
        private SeparateRangeStyleOverride _errors;
        private C1TextRange _editWord; // to do not recheck edited word twice
    }
}
