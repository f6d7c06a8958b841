/*
 * Builds spelling suggestions for a misspelled word by applying single edits to a lowercased copy
 * of it and keeping each candidate the owning checker's CheckWord accepts. The edits are
 * capitalizing, swapping adjacent characters, inserting, deleting and replacing a character, and
 * splitting into two words. GetSuggestions sets per-call state in the instance fields, which every
 * edit method then reads. All edits write into one shared scratch buffer and append to one shared
 * list. Each edit stops once the list reaches the requested maximum, so earlier edits take
 * precedence, and candidates are recased to match the original word.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Xaml.SpellChecker
{
    internal class SuggestionBuilder
    {
        const string COMMON_CHARS = "'abcdefghijklmnopqrstuvwxyz";
        const string SPECIAL_CHARS = "åàáâäçèéêëíîïñóôöõùúûüœæлидерыкпфгаютвянйзоьсмбучхцжшщёэ";

        LandeRoChecker _spell;
        string _word;
        /// <summary>
        /// _len is the original word's length; _maxCount caps how many suggestions are collected
        /// across all edit steps together.
        /// </summary>
        int _len, _maxCount;
        /// <summary>
        /// Scratch buffer reused by every edit; GetSuggestions sizes it one longer than the word so
        /// AddChar has room for the inserted character.
        /// </summary>
        char[] _buffer;
        WordCasing _casing;
        char[] _validChars;
        List<string> _list;

        static char[] _commonChars;
        static char[] _specialChars;

        internal SuggestionBuilder(LandeRoChecker spell)
        {
            _spell = spell;
            _list = new List<string>();
        }

        public string[] GetSuggestions(string word, int maxCount)
        {
            _casing = GetWordCasing(word);
            _len = word.Length;
            _maxCount = maxCount;
            _buffer = new char[word.Length + 1];
            _list.Clear();
            // Edits operate on lowercase text, and TryWord and SplitWord restore the original
            // casing afterwards, e.g. "TEH" is edited as "teh" and "THE" is suggested.
            _word = _casing == WordCasing.Lower ? word : word.ToLower();
            _validChars = GetCommonChars();

            CapitalizeChar();
            SwapChar();
            AddChar();
            DropChar();
            ChangeChar();
            SplitWord();
            // The second character set is tried, only for insertions and replacements, when the
            // common characters left room for more suggestions.
            if (_list.Count < _maxCount)
            {
                _validChars = GetSpecialChars();
                AddChar();
                ChangeChar();
            }

            // return suggestions
            var res = _list.ToArray();
            // The list is cleared so it keeps no strings between calls; the caller gets its own
            // array.
            _list.Clear();
            return res;
        }

        void CapitalizeChar()
        {
            if (_casing == WordCasing.Lower)
            {
                _word.CopyTo(0, _buffer, 0, _len);
                // keepCasing is passed true so the capitalized form is tested as built, e.g.
                // "paris" tries "Paris".
                _buffer[0] = char.ToUpper(_buffer[0]);
                TryWord(_buffer, _len, true);
            }
        }

        void SwapChar()
        {
            for (var i = 0; i < _len - 1; i++)
            {
                _word.CopyTo(0, _buffer, 0, _len);
                // Only characters with the same lowercase-ness are swapped, so an apostrophe is
                // never moved past a letter; for "teh", i = 1 gives "the".
                if (char.IsLower(_buffer[i]) == char.IsLower(_buffer[i + 1]))
                {
                    var c = _buffer[i];
                    _buffer[i] = _buffer[i + 1];
                    _buffer[i + 1] = c;
                    TryWord(_buffer, _len, false);
                    if (_list.Count >= _maxCount) return;
                }
            }
        }

        void DropChar()
        {
            // Words of two or fewer characters are not shortened; for "thee", i = 3 copies "the"
            // and skips the last "e".
            if (_len > 2)
            {
                for (var i = _len - 1; i >= 0; i--)
                {
                    _word.CopyTo(0, _buffer, 0, i);
                    _word.CopyTo(i + 1, _buffer, i, _len - i - 1);
                    TryWord(_buffer, _len - 1, false);
                    if (_list.Count >= _maxCount) return;
                }
            }
        }

        void AddChar()
        {
            // Positions run from the end (len) back to 0, so for "th" inserting 'e' at i = 2 gives
            // "the" before any earlier position is tried.
            for (var i = _len; i >= 0; i--)
            {
                foreach (var j in _validChars)
                {
                    _word.CopyTo(0, _buffer, 0, i);
                    _buffer[i] = j;
                    _word.CopyTo(i, _buffer, i + 1, _len - i);
                    TryWord(_buffer, _len + 1, false);
                    if (_list.Count >= _maxCount) return;
                }
            }
        }

        void ChangeChar()
        {
            for (var i = _len - 1; i >= 0; i--)
            {
                foreach (var j in _validChars)
                {
                    // Skipping the character already at this position avoids rebuilding the word
                    // itself.
                    if (j != _word[i])
                    {
                        _word.CopyTo(0, _buffer, 0, _len);
                        _buffer[i] = j;
                        TryWord(_buffer, _len, false);
                        if (_list.Count >= _maxCount) return;
                    }
                }
            }
        }

        void SplitWord()
        {
            // Split points run from 2 to len - 2, so each part has at least two characters;
            // "ofthe" splits at i = 2 into "of the". These splits bypass TryWord, so no duplicate
            // check is applied to them.
            if (_len >= 4 && _list.Count < _maxCount)
            {
                for (var i = 2; i < _len - 1; i++)
                {
                    var word1 = _word.Substring(0, i);
                    if (_spell.CheckWord(word1))
                    {
                        var word2 = _word.Substring(i);
                        if (_spell.CheckWord(word2))
                        {
                            var word = string.Format("{0} {1}", FixSuggestionCasing(word1), FixSuggestionCasing(word2));
                            _list.Add(word);
                            if (_list.Count >= _maxCount) return;
                        }
                    }
                }
            }
        }

        void TryWord(char[] buffer, int length, bool keepCasing)
        {
            var word = new string(buffer, 0, length);
            // The comparison happens before recasing, against the lowercased word, so an edit that
            // reproduces the input is dropped.
            if (_list.Count < _maxCount && word != _word)
            {
                if (!keepCasing) word = FixSuggestionCasing(word);
                if (!_list.Contains(word) && _spell.CheckWord(word))
                {
                    _list.Add(word);
                }
            }
        }

        #region WordCasing

        enum WordCasing
        {
            Upper,
            Lower,
            Proper,
            Mixed,
        }

        /// <summary>
        /// Counts letters only: all letters upper is Upper ("NASA"), none upper is Lower, a single
        /// upper that is the first letter is Proper ("Paris"), and anything else, including no
        /// letters at all, is Mixed ("iPhone").
        /// </summary>
        static WordCasing GetWordCasing(string word)
        {
            var count = 0;
            var upperCount = 0;
            var upperFirst = false;
            foreach (var ch in word)
            {
                if (char.IsLetter(ch))
                {
                    count++;
                    if (char.IsUpper(ch))
                    {
                        upperCount++;
                        if (count == 1)
                        {
                            upperFirst = true;
                        }
                    }
                }
            }

            var result = WordCasing.Mixed;
            if (count > 0)
            {
                if (upperCount == count)
                {
                    result = WordCasing.Upper;
                }
                else if (upperCount == 0)
                {
                    result = WordCasing.Lower;
                }
                else if (upperCount == 1)
                {
                    if (upperFirst)
                        result = WordCasing.Proper;
                }
            }

            return result;
        }

        /// <summary>
        /// Mixed and Lower words leave the suggestion lowercase; Proper uppercases only the first
        /// character.
        /// </summary>
        string FixSuggestionCasing(string word)
        {
            switch (_casing)
            {
                case WordCasing.Upper:
                    word = word.ToUpper();
                    break;
                case WordCasing.Proper:
                    word = char.ToUpper(word[0]) + word.Substring(1);
                    break;
            }
            return word;
        }

        #endregion

        #region Character Lists

        static char[] GetCommonChars()
        {
            // The array is built once and cached in a static field shared by all builders.
            if (_commonChars == null)
            {
                _commonChars = COMMON_CHARS.ToCharArray();
            }
            return _commonChars;
        }

        static char[] GetSpecialChars()
        {
            if (_specialChars == null)
            {
                _specialChars = SPECIAL_CHARS.ToCharArray();
            }
            return _specialChars;
        }

        #endregion
    }
}
