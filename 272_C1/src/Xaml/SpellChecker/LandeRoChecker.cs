using C1.Silverlight.SpellChecker.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Windows.Foundation;
using Windows.UI.Popups;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.SpellChecker
{
    /// <summary>
    /// Represents a spell checker.
    /// </summary>
    public class LandeRoChecker : ISpellChecker
    {
        private SpellDictionary _mainDict;
        private UserDictionary _userDict;
        private ISpellDictionary _customDict;
        private ISpellParser _customParser;
        private SpellOptions _spellOptions;
        private SuggestionBuilder _suggestionBuilder;

        private WordList _ignoreList;

        private static char[] _urlFileChars;
        private bool _hasShownContextMenu;

        /// <summary>
        /// Initializes a new instance of the <see cref="LandeRoChecker"/> class.
        /// </summary>
        public LandeRoChecker()
        {
            if (_urlFileChars == null)
            {
                _urlFileChars = ":\\/.?=@".ToCharArray();
            }

            _ignoreList = new WordList(this);

            _spellOptions = new SpellOptions(this);
            _suggestionBuilder = new SuggestionBuilder(this);
            _mainDict = new SpellDictionary(this);
            _userDict = new UserDictionary(this);
        }

        /// <summary>
        /// Gets a value indicating whether the spell checker is enabled.
        /// </summary>
        /// <value>True if the spell checker is enabled.</value>
        public bool Enabled
        {
            get { return _mainDict.EnsureLoaded(); }
        }

        /// <summary>
        /// Gets an object that defines options for the spell checker.
        /// </summary>
        public SpellOptions Options
        {
            get { return _spellOptions; }
        }

        /// <summary>
        /// Gets the main dictionary.
        /// </summary>
        /// <value>The main dictionary.</value>
        public SpellDictionary MainDictionary
        {
            get { return _mainDict; }
        }

        /// <summary>
        /// Gets the user dictionary.
        /// </summary>
        /// <value>The user dictionary.</value>
        public UserDictionary UserDictionary
        {
            get { return _userDict; }
        }


        /// <summary>
        /// Gets or sets a spell dictionary that runs in addition to the <see cref="MainDictionary"/> 
        /// and <see cref="UserDictionary"/>.
        /// </summary>
        public ISpellDictionary CustomDictionary
        {
            get { return _customDict; }
            set
            {
                if (_customDict != value)
                {
                    _customDict = value;
                    RefreshAllMonitors(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets a parser that adjusts the spell checking logic to specific requirements and technologies.
        /// </summary>
        public ISpellParser CustomParser
        {
            get { return _customParser; }
            set
            {
                if (_customParser != value)
                {
                    _customParser = value;
                    RefreshAllMonitors(true);
                }
            }
        }

        /// <summary>
        /// Gets a list of words to be ignored in the current spell check session.
        /// </summary>
        /// <value>
        /// The ignore list. 
        /// A list of words that are to be ignored in the current spell check session.
        /// </value>
        public WordList IgnoreList
        {
            get { return _ignoreList; }
        }

        /// <summary>
        /// Checks a text and returns a list of bad words.
        /// </summary>
        /// <param name="text">Text to check.</param>
        /// <param name="start">Position in the text to start checking at.</param>
        /// <param name="length">Number of characters to check.</param>
        /// <returns>A <see cref="CharRangeList"/> object representing the bad words in the given text.</returns>
        public CharRangeList CheckText(string text, int start, int length)
        {
            // Scanning always begins at offset 0, not at the caller's start. This way each word's
            // predecessor (prev) is known. Words that end before the anchor are parsed but not
            // reported.
            CharRangeList list = new CharRangeList();

            Int32 anchorStart = start;
            start = 0;

            if (Enabled)
            {
                String prev = null;
                // endPos is measured from anchorStart, so with anchorStart 10 and length 20 the
                // scan stops at 30. The two-argument overload passes text.Length, so the rest of
                // the text is covered.
                int endPos = anchorStart + length;

                // The loop ends only when the parser returns null or a range past endPos. A range
                // with empty Text would not advance start and would loop forever.
                while (start <= endPos)
                {
                    CharRange range = this._customParser != null
                        ? _customParser.GetNextWord(text, start, Options.Ignore, prev)
                        : CharRange.GetNextWord(text, start, Options.Ignore, prev);

                    // A null range means no more words. A range starting past endPos is outside
                    // the requested window.
                    if (range == null || range.Start > endPos)
                    {
                        break;
                    }

                    // This keeps words that overlap the anchor. A word spanning position
                    // anchorStart is reported even though it started earlier.
                    if (range.End >= anchorStart)
                    {
                        // Repeated words flagged by the parser are reported as errors without a
                        // dictionary lookup.
                        if (range.Duplicate)
                        {
                            list.Add(range);
                        }
                        else
                        {
                            // normal spell check
                            if (!CheckWord(range.Text))
                            {
                                bool exclude = false;

                                // check for abbreviations
                                int posAfterWord = range.Start + range.Text.Length;
                                // An unknown word followed by '.' is accepted when "word." is in a
                                // dictionary, for example "etc" followed by '.' when "etc." is
                                // listed.
                                if (posAfterWord < text.Length &&
                                    text[posAfterWord] == '.' &&
                                    CheckWord(range.Text + '.'))
                                {
                                    exclude = true;
                                }

                                // check for single i's corrected to capital I's
                                if (!exclude && range.Text == "i" && posAfterWord < text.Length)
                                {
                                    // A lone lowercase "i" before '.' or ')' is not reported. It
                                    // is treated as a list marker, such as "i)", rather than the
                                    // pronoun.
                                    if (text[posAfterWord] == '.' || text[posAfterWord] == ')')
                                    {
                                        exclude = true;
                                    }
                                }

                                // found a bad word, add it to the list
                                if (!exclude)
                                {
                                    list.Add(range);
                                }
                            }
                        }
                    }

                    // advance
                    start = range.Start + range.Text.Length;
                    // prev is the text of the last parsed word, including words before the anchor
                    // and words that were reported.
                    prev = range.Text;
                }
            }

            return list;
        }


        /// <summary>
        /// Checks a portion of a text and returns a list of bad words.
        /// </summary>
        /// <param name="start">Position in the text to start checking at.</param>
        /// <param name="text">Text to check.</param>
        /// <returns>A <see cref="CharRangeList"/> object representing the bad words in the given text.</returns>
        public CharRangeList CheckText(string text, int start)
        {
            return CheckText(text, start, text.Length);
        }

        /// <summary>
        /// Checks a text and returns a list of bad words.
        /// </summary>
        /// <param name="text">Text to check.</param>
        /// <returns>A <see cref="CharRangeList"/> object representing the bad words in the given <paramref name="text"/>.</returns>
        public CharRangeList CheckText(string text)
        {
            return CheckText(text, 0, text.Length);
        }

        /// <summary>
        /// Checks whether a given word is present in the dictionary.
        /// </summary>
        /// <param name="word">Word to check for.</param>
        /// <returns>Returns <c>true</c> if the word is found in any of the <c>dictionaries</c>.</returns>
        public virtual bool CheckWord(string word)
        {
            // The custom parser may strip markup or punctuation first. If the filter returns null
            // or empty, the word counts as correct.
            if (CustomParser != null)
            {
                word = CustomParser.FilterWord(word);
            }

            if (String.IsNullOrEmpty(word))
            {
                return true;
            }
            // Lookup order: main, user, custom, session ignore list, then the rule-based ignores.
            // The first match wins, and the rules run last because they are the broadest.
            if (_mainDict.Contains(word))
            {
                return true;
            }
            if (_userDict.Contains(word))
            {
                return true;
            }
            if (_customDict != null && _customDict.Contains(word))
            {
                return true;
            }
            if (_ignoreList.Contains(word))
            {
                return true;
            }
            if (IgnoreWord(word))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns a list of corrections for one <paramref name="word"/>.
        /// </summary>
        /// <param name="word">Word to appear corrected.</param>
        /// <param name="maxCount">Maximum number of suggestions to return.</param>
        /// <returns>Possible corrections found in the dictionary.</returns>
        public string[] GetSuggestions(string word, int maxCount)
        {
            return _suggestionBuilder.GetSuggestions(word, maxCount);
        }

        /// <summary>
        /// Returns a list of corrections for one <paramref name="word"/>.
        /// </summary>
        /// <param name="word">Word to appear corrected.</param>
        /// <returns>Possible corrections found in the dictionary.</returns>
        public string[] GetSuggestions(string word)
        {
            return GetSuggestions(word, 15);
        }

        /// <summary>
        /// Checks the spelling of an editor <see cref="Control"/>.
        /// </summary>
        /// <param name="editor">Control that implements <see cref="ISpellCheckableEditor"/> interface.</param>
        /// <param name="fromCursor">A value indicating whether the check should start from the current cursor position.</param>
        /// <param name="dlg">Spell dialog.</param>
        public void CheckControlAsync(object editor, bool fromCursor, ISpellDialog dlg)
        {
            // Plain Controls such as TextBox are wrapped. Any other object is rejected with
            // ArgumentException before BeginSpell is called.
            var spellableEditor = GetSpellCheckableEditor(editor);
            if (spellableEditor == null)
                throw new ArgumentException("This control does not implement the ISpellCheckableEditor interface.");

            spellableEditor.BeginSpell();

            // With fromCursor, checking starts at the selection start. Otherwise it starts at 0.
            var start = fromCursor ? spellableEditor.SelectionStart : 0;
            var bad = CheckText(spellableEditor.Text, start);
            // The editor may expose its content in chunks. The loop keeps pulling the next chunk
            // while the current one is clean.
            while (bad.Count == 0 && spellableEditor.HasMoreText())
                bad = CheckText(spellableEditor.Text);

            // EndSpell and CheckControlCompleted run only when no bad word was found. When errors
            // exist, the editor stays in spell mode, and dlg is not used here.
            if (bad.Count == 0)
            {
                spellableEditor.EndSpell();
                var e = new CheckControlCompletedEventArgs(null, spellableEditor, false);
                OnCheckControlCompleted(e);
            }
        }

        /// <summary>
        /// Returns null for objects that are neither ISpellCheckableEditor nor Control.
        /// </summary>
        private ISpellCheckableEditor GetSpellCheckableEditor(object editor)
        {
            var spellableEditor = editor as ISpellCheckableEditor;
            if (spellableEditor == null)
            {
                var control = editor as Control;
                if (control != null)
                    spellableEditor = SpellCheckableWrapper.CreateWrapper(control);
            }
            return spellableEditor;
        }

        /// <summary>
        /// Checks the spelling of an editor <see cref="Control"/>.
        /// </summary>
        /// <param name="editor">Control that implements <see cref="ISpellCheckableEditor"/> interface.</param>
        /// <remarks>
        /// Supported controls:
        /// <list type="bullet">
        /// <item><see cref="TextBox"/>.</item>
        /// <item><see cref="RichEditBox"/>.</item>
        /// <item><see cref="RichTextBox"/>.</item>
        /// <item>Custom controls that implement the <see cref="ISpellCheckableEditor"/> interface.</item>
        /// </list>
        /// </remarks>
        public void CheckControlAsync(object editor)
        {
            CheckControlAsync(editor, false, null);
        }

        /// <summary>
        /// Checks the spelling of an editor <see cref="Control"/>.
        /// </summary>
        /// <param name="editor">Control that implements <see cref="ISpellCheckableEditor"/> interface.</param>
        /// <param name="fromCursor">A value indicating whether the check should start from the current cursor position.</param>
        /// <remarks>
        /// Supported controls:
        /// <list type="bullet">
        /// <item><see cref="TextBox"/>.</item>
        /// <item><see cref="RichEditBox"/>.</item>
        /// <item><see cref="RichTextBox"/>.</item>
        /// <item>Custom controls that implement the <see cref="ISpellCheckableEditor"/> interface.</item>
        /// </list>
        /// </remarks>
        public void CheckControlAsync(object editor, bool fromCursor)
        {
            CheckControlAsync(editor, fromCursor, null);
        }

        /// <summary>
        /// The generators run in a fixed order, and each stops adding once list holds maxCount
        /// items. Earlier strategies therefore take priority: capitalization, then deletion,
        /// insertion, substitution, transposition and splitting.
        /// </summary>
        private void GetSuggestions(string word, List<string> list, int maxCount)
        {
            CapitalizeChar(word, list, maxCount);
            DropChar(word, list, maxCount);
            AddChar(word, list, maxCount);
            ChangeChar(word, list, maxCount);
            SwapChar(word, list, maxCount);
            SplitWord(word, list, maxCount);
        }

        private void CapitalizeChar(string word, List<string> list, int maxCount)
        {
            // make word start with upper case
            if (Char.IsLower(word, 0))
            {
                string newWord = Char.ToUpper(word[0]) + word.Substring(1);
                TryWord(newWord, list, maxCount);
            }
        }

        private void SwapChar(string word, List<string> list, int maxCount)
        {
            int len = word.Length;
            var arr = new Char[len];
            word.CopyTo(0, arr, 0, len);

            for (int i = 0; i < len - 1; i++)
            {
                // Only neighbours of the same case are swapped. This avoids candidates like
                // "hEllo" from "Hello".
                if (Char.IsLower(arr[i]) == Char.IsLower(arr[i + 1]))
                {
                    // swap position i with i + 1
                    var ch = arr[i];
                    arr[i] = arr[i + 1];
                    arr[i + 1] = ch;
                    // test
                    TryWord(new string(arr), list, maxCount);
                    // undo
                    ch = arr[i];
                    arr[i] = arr[i + 1];
                    arr[i + 1] = ch;
                }
            }
        }

        private void DropChar(string word, List<string> list, int maxCount)
        {
            int len = word.Length;
            // Words of two characters or fewer get no deletion candidates, since one-letter
            // results would match too easily.
            if (len > 2)
            {
                for (int i = 0; i < len; i++)
                {
                    // drop char in position i
                    StringBuilder sb = new StringBuilder(len);
                    sb.Append(word.Substring(0, i));
                    sb.Append(word.Substring(i + 1));

                    TryWord(sb.ToString(), list, maxCount);
                }
            }
        }

        private void AddChar(string word, List<string> list, int maxCount)
        {
            int len = word.Length;
            // i runs to len inclusive, so insertion at the end is tried too. A 5-letter word
            // yields 6 positions times 27 candidates, 162 lookups.
            for (int i = 0; i <= len; i++)
            {
                // add ' in position i
                StringBuilder sb = new StringBuilder(len + 1);
                sb.Append(word.Substring(0, i));
                sb.Append('\'');
                sb.Append(word.Substring(i));

                TryWord(sb.ToString(), list, maxCount);

                // add each letter in position i
                for (Char ch = 'a'; ch <= 'z'; ch++)
                {
                    sb = new StringBuilder(len + 1);
                    sb.Append(word.Substring(0, i));
                    sb.Append(ch);
                    sb.Append(word.Substring(i));

                    TryWord(sb.ToString(), list, maxCount);
                }
            }
        }

        private void ChangeChar(string word, List<string> list, int maxCount)
        {
            int len = word.Length;
            var arr = new Char[len];
            word.CopyTo(0, arr, 0, len);

            // change one letter at a time
            for (int i = 0; i < len; i++)
            {
                var ch = arr[i];
                // For an uppercase letter the replacement is shifted to uppercase ('a' - 0x20 =
                // 'A'), which keeps the original case. The comparison against ch uses the
                // lowercase candidate, so an uppercase letter also gets tried against itself.
                var diff = Char.IsLetter(ch) && Char.IsUpper(ch) ? -0x20 : 0;

                for (char newChar = 'a'; newChar <= 'z'; newChar++)
                {
                    if (newChar != ch)
                    {
                        arr[i] = (char)(newChar + diff);
                        TryWord(new string(arr), list, maxCount);
                    }
                }

                // restore i-th position
                arr[i] = ch;
            }
        }

        private void SplitWord(string word, List<string> list, int maxCount)
        {
            int len = word.Length;
            // Only words longer than 4 are split. Both halves are at least one character long,
            // because i goes from 1 to len-2.
            if (len > 4)
            {
                for (int i = 1; i < len - 1; i++)
                {
                    string word1 = word.Substring(0, i);
                    if (CheckWord(word1))
                    {
                        string word2 = word.Substring(i);
                        if (CheckWord(word2))
                        {
                            // A split is offered as two words joined by a single space, for
                            // example "alot" becomes "a lot".
                            string res = String.Format("{0} {1}", word1, word2);
                            if (list.Count < maxCount && !list.Contains(res))
                            {
                                list.Add(res);
                            }
                        }
                    }
                }
            }
        }

        private void TryWord(string word, List<string> list, int maxCount)
        {
            // CheckWord is called last, so the dictionary lookup is skipped once the list is full
            // or already holds the candidate.
            if (list.Count < maxCount && !list.Contains(word) && CheckWord(word))
            {
                list.Add(word);
            }
        }

        /// <summary>
        /// dictChanged is not used here. Every refresh just raises DictionaryChanged.
        /// </summary>
        internal void RefreshAllMonitors(bool dictChanged)
        {
            OnDictionaryChanged(EventArgs.Empty);
        }

        /// <summary>
        /// word must be non-empty, because word[0] is read. CheckWord filters out empty words
        /// before calling this.
        /// </summary>
        internal bool IgnoreWord(string word)
        {
            IgnoreOptions ignore = Options.Ignore;

            // ignore words that start with < (HTML tag)
            if ((ignore & IgnoreOptions.HtmlTags) != 0 && word[0] == '<')
            {
                return true;
            }

            // ignore words that look like URL's or filenames
            int pos;
            if ((ignore & IgnoreOptions.Urls) != 0)
            {
                pos = word.IndexOfAny(_urlFileChars);
                // A URL or path character counts only when it is not the last character. "end." is
                // still checked, while "a.b" or "x@y" is ignored.
                if (pos > -1 && pos < word.Length - 1)
                {
                    return true;
                }
            }

            // count different kinds of characters
            int cDigits = 0, cUpper = 0, cLower = 0, cOther = 0;
            int len = word.Length;
            for (int i = 0; i < len; i++)
            {
                if (Char.IsDigit(word, i))
                {
                    cDigits++;
                }
                else if (Char.IsUpper(word, i))
                {
                    cUpper++;
                }
                else if (Char.IsLower(word, i))
                {
                    cLower++;
                }
                else
                {
                    cOther++;
                }

            }

            // all symbols, no letters
            if (cDigits + cOther == len)
            {
                return true;
            }
            // numbers (contains numbers)
            if ((ignore & IgnoreOptions.Numbers) != 0 && cDigits > 0)
            {
                return true;
            }
            // all caps (ODP, ODBC, etc)
            if ((ignore & IgnoreOptions.UpperCase) != 0 && cUpper + cOther == len)
            {
                return true;
            }
            // mixed case (camelCase of LikeThis) excluding start-caps (Hello)
            if ((ignore & IgnoreOptions.MixedCase) != 0 && cUpper > 0 && cLower > 0)
            {
                // "Hello" has one uppercase letter at position 0 and is still checked. "camelCase"
                // and "LikeThis" are ignored.
                if (Char.IsLower(word, 0) || cUpper > 1)
                {
                    return true;
                }
            }

            // all clear, cannot ignore
            return false;
        }

        /// <summary>
        /// Occurs when a misspelled word is found.
        /// </summary>
        public event BadWordEventHandler BadWordFound;

        /// <summary>
        /// Raises the <see cref="BadWordFound"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        public virtual void OnBadWordFound(BadWordEventArgs e)
        {
            if (BadWordFound != null)
            {
                BadWordFound(this, e);
            }
        }

        /// <summary>
        /// Occurs when the context menu is created.
        /// </summary>
        public event ContextMenuEventHandler ContextMenuCreated;

        /// <summary>
        /// Raises the <see cref="ContextMenuCreated"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        public virtual void OnContextMenuCreated(ContextMenuEventArgs e)
        {
            if (ContextMenuCreated != null)
            {
                ContextMenuCreated(this, e);
            }
        }

        /// <summary>
        /// Occurs when <see cref="LandeRoChecker.CheckControlAsync(object)"/> has finished the control content spell checking,
        /// after <see cref="ISpellCheckableEditor.EndSpell"/> has run.
        /// </summary>
        public event CheckControlCompletedEventHandler CheckControlCompleted;

        /// <summary>
        /// Raises the <see cref="CheckControlCompleted"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        public virtual void OnCheckControlCompleted(CheckControlCompletedEventArgs e)
        {
            if (CheckControlCompleted != null)
            {
                CheckControlCompleted(this, e);
            }
        }

        /// <summary>
        /// Occurs when a dictionary is changed (<see cref="CustomDictionary"/>, <see cref="MainDictionary"/>,
        /// <see cref="UserDictionary"/>, <see cref="CustomParser"/>).
        /// </summary>
        public event EventHandler DictionaryChanged;
        /// <summary>
        /// Raises the <see cref="DictionaryChanged"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnDictionaryChanged(EventArgs e)
        {
            if(DictionaryChanged != null)
            {
                DictionaryChanged(this, e);
            }
        }

        /// <summary>
        /// The explicit ISpellChecker members return the same objects as the public members, viewed
        /// through the interface types.
        /// </summary>
        IEnumerable<ICharRange> ISpellChecker.CheckText(string text)
        {
            return CheckText(text).Cast<ICharRange>();
        }

        IEnumerable<string> ISpellChecker.GetSuggestions(string word, int maxSuggestions)
        {
            return GetSuggestions(word, maxSuggestions);
        }

        ICollection<string> ISpellChecker.IgnoreList
        {
            get { return IgnoreList; }
        }

        ICollection<string> ISpellChecker.UserDictionary
        {
            get { return this.UserDictionary; }
        }

        void ISpellChecker.ShowSuggestionsMenu(object editor, Point position, string word, Action<string> correctCallback)
        {
            var spellableEditor = GetSpellCheckableEditor(editor);
            // control is null for non-Control editors. The menu is then shown at the unconverted
            // position, and focus is not restored.
            var menu = new PopupMenu();

            // the editor is refocused after a menu command was executed
            var control = editor as Control;

            Func<string, Action, UICommand> createCommand = (header, action) =>
            {
                var command = new UICommand
                {
                    Label = header,
                    Invoked = e =>
                    {
                        action();

                        // return focus to the editor
                        if (control != null)
                            control.Focus(Windows.UI.Xaml.FocusState.Programmatic);
                    },
                };
                menu.Commands.Add(command);
                return command;
            };

            // This fixed count is used here rather than Options.MaxSuggestionsInContextMenu.
            var maxSuggestions = 3;

            // For a correctly spelled word, the menu offers deletion through correctCallback("")
            // instead of suggestions.
            if (CheckWord(word))
            {
                createCommand(C1_Silverlight_SpellChecker.delete, () => correctCallback(""));
            }
            else
            {
                // display menu with suggestions, if any suggestions are available 
                var suggestions = GetSuggestions(word, maxSuggestions);

                // The separator is added only when suggestions exist, so the menu never starts
                // with a separator.
                if (suggestions.Count() > 0)
                {
                    foreach (var suggestion in suggestions)
                    {
                        createCommand(suggestion, () => correctCallback(suggestion));
                    }

                    menu.Commands.Add(new UICommandSeparator());
                }
            }

            // create ignore and add-to-dictionary commands
            createCommand(C1_Silverlight_SpellChecker.ignoreAll, () => IgnoreList.Add(word));
            createCommand(C1_Silverlight_SpellChecker.addHead, () => this.UserDictionary.AddWord(word));

            // PopupMenu.ShowAsync needs absolute coordinates, convert them from editor coordinates
            if (control != null)
                position = control.TransformToVisual(null).TransformPoint(position);

            // show only one menu at a time
            if (!_hasShownContextMenu)
            {
                _hasShownContextMenu = true;
                var showMenuTask = menu.ShowAsync(position);
                showMenuTask.Completed += (s, e) => { _hasShownContextMenu = false; };
            }

            // ContextMenuCreated is raised even when the menu was not shown.
            OnContextMenuCreated(new ContextMenuEventArgs(menu));
        }
    }
}
