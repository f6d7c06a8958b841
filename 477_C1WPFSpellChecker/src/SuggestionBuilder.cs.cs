/*
 * Builds spelling suggestions for a word by making small edits to it: capitalizing, swapping,
 * inserting, dropping and replacing characters, and splitting it in two. It keeps each candidate
 * that the owning LandeRoChecker accepts through CheckWord. GetSuggestions first sets the per-call
 * fields (lowercased word, casing, buffer, character set, limit) that every edit step reads, then
 * runs the steps in a fixed order, and each step stops once the list reaches the limit. Candidates
 * are re-cased to follow the original word, so "Teh" can yield "The", and a second pass with a
 * larger character set runs only when the first leaves room.
 */
using System;
using System.Collections.Generic;

namespace C1.WPF.SpellChecker
{
    internal class SuggestionBuilder
    {
        /// <summary>
        /// Casing class of the original word, used to re-case each candidate; Mixed also covers
        /// words with no letters.
        /// </summary>
        private enum WordCasing
        {
            Upper,
            Lower,
            Proper,
            Mixed
        }

        private const string COMMON_CHARS = "'abcdefghijklmnopqrstuvwxyz";
        private const string SPECIAL_CHARS = "åàáâäçèéêëíîïñóôöõùúûüœæлидерыкпфгаютвянйзоьсмбучхцжшщёэ";

        private static char[] _commonChars;
        private static char[] _specialChars;

        private LandeRoChecker _spell;
        private string _word;
        private int _len;
        private int _maxCount;
        /// <summary>
        /// Scratch buffer of word length plus one, enough for the one-character-longer candidates
        /// built by AddChar.
        /// </summary>
        private char[] _buffer;
        private WordCasing _casing;
        private char[] _validChars;
        private List<string> _list;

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
            // Edits run on the lowercase form, and TryWord compares each candidate against it to
            // keep the unchanged word out of the results.
            _word = _casing == WordCasing.Lower ? word : word.ToLower();
            _validChars = GetCommonChars();

            // Order matters: earlier steps fill the list first, and once it holds maxCount entries
            // the later steps add nothing.
            CapitalizeChar();
            SwapChar();
            AddChar();
            DropChar();
            ChangeChar();
            SplitWord();

            // Example: if the common-set steps found 2 of 5 wanted suggestions, AddChar and
            // ChangeChar run again with the special set and may append up to 3 more.
            if (_list.Count < _maxCount)
            {
                _validChars = GetSpecialChars();
                AddChar();
                ChangeChar();
            }

            // The list is copied out and then emptied, so the instance holds no words between
            // calls.
            string[] ret = _list.ToArray();
            _list.Clear();
            return ret;
        }

        /// <summary>
        /// Runs only for all-lowercase input and tries the word with its first letter upper-cased,
        /// e.g. "paris" gives "Paris"; keepCasing stops the capital from being undone.
        /// </summary>
        private void CapitalizeChar()
        {
            if (_casing == WordCasing.Lower)
            {
                _word.CopyTo(0, _buffer, 0, _len);
                _buffer[0] = Char.ToUpper(_buffer[0]);
                TryWord(_buffer, _len, true);
            }
        }

        private void SwapChar()
        {
            // Swaps each adjacent pair whose characters agree in IsLower, so a letter is never
            // swapped with an apostrophe; "teh" tries "eth" and then "the".
            for (int i = 0; i < _len - 1; i++)
            {
                _word.CopyTo(0, _buffer, 0, _len);
                if (Char.IsLower(_buffer[i]) == Char.IsLower(_buffer[i + 1]))
                {
                    char tmp = _buffer[i];
                    _buffer[i] = _buffer[i + 1];
                    _buffer[i + 1] = tmp;
                    TryWord(_buffer, _len, false);
                    if (_list.Count >= _maxCount)
                    {
                        return;
                    }
                }
            }
        }

        private void DropChar()
        {
            // Applies only to words of three or more characters and removes one character at a
            // time from the last position back to the first, e.g. "helllo" tries "helll" and then
            // "hello".
            if (_len > 2)
            {
                for (int i = _len - 1; i >= 0; i--)
                {
                    _word.CopyTo(0, _buffer, 0, i);
                    _word.CopyTo(i + 1, _buffer, i, _len - i - 1);
                    TryWord(_buffer, _len - 1, false);
                    if (_list.Count >= _maxCount)
                    {
                        return;
                    }
                }
            }
        }

        private void AddChar()
        {
            // Inserts each character of the current set at every position from the end back to the
            // start; for "helo" with the 27 common characters that is 5 positions × 27 = 135
            // candidates before the limit applies.
            for (int i = _len; i >= 0; i--)
            {
                for (int j = 0; j < _validChars.Length; j++)
                {
                    _word.CopyTo(0, _buffer, 0, i);
                    _buffer[i] = _validChars[j];
                    _word.CopyTo(i, _buffer, i + 1, _len - i);
                    TryWord(_buffer, _len + 1, false);
                    if (_list.Count >= _maxCount)
                    {
                        return;
                    }
                }
            }
        }

        private void ChangeChar()
        {
            // Replaces each position, last first, with every set character that differs from the
            // one already there, so the unchanged word is never rebuilt.
            for (int i = _len - 1; i >= 0; i--)
            {
                for (int j = 0; j < _validChars.Length; j++)
                {
                    if (_validChars[j] != _word[i])
                    {
                        _word.CopyTo(0, _buffer, 0, _len);
                        _buffer[i] = _validChars[j];
                        TryWord(_buffer, _len, false);
                        if (_list.Count >= _maxCount)
                        {
                            return;
                        }
                    }
                }
            }
        }

        private void SplitWord()
        {
            // Needs four or more characters. Split points run from 2 to length minus 2, so each
            // part has at least two characters: "inthe" tries "in"+"the" and then "int"+"he". The
            // pair is added directly without the duplicate check in TryWord.
            if (_len >= 4 && _list.Count < _maxCount)
            {
                for (int i = 2; i < _len - 1; i++)
                {
                    string word1 = _word.Substring(0, i);
                    if (_spell.CheckWord(word1))
                    {
                        string word2 = _word.Substring(i);
                        if (_spell.CheckWord(word2))
                        {
                            // Both halves are re-cased separately, so a Proper original gives "In
                            // The" and an Upper one gives "IN THE".
                            string ok = String.Format("{0} {1}", FixSuggestionCasing(word1), FixSuggestionCasing(word2));
                            _list.Add(ok);
                            if (_list.Count >= _maxCount)
                            {
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Filters candidates: it does nothing once the limit is reached, drops the unchanged word,
        /// re-cases unless keepCasing is set, skips duplicates and adds only words that CheckWord
        /// accepts.
        /// </summary>
        private void TryWord(char[] buffer, int length, bool keepCasing)
        {
            if (_list.Count < _maxCount)
            {
                string word = new string(buffer, 0, length);
                if (word != _word)
                {
                    if (!keepCasing)
                    {
                        word = FixSuggestionCasing(word);
                    }
                    if (!_list.Contains(word))
                    {
                        if (_spell.CheckWord(word))
                        {
                            _list.Add(word);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts letters and upper-case letters. All upper is Upper ("ABC", and also "A"), none
        /// upper is Lower, and a single capital on the first letter is Proper ("Abc"). Everything
        /// else, including "aBc" and text with no letters such as "123", is Mixed.
        /// </summary>
        private static WordCasing GetWordCasing(string word)
        {
            int letters = 0;
            int upper = 0;
            bool proper = false;
            foreach (char c in word)
            {
                if (Char.IsLetter(c))
                {
                    letters++;
                    if (Char.IsUpper(c))
                    {
                        upper++;
                        if (letters == 1)
                        {
                            proper = true;
                        }
                    }
                }
            }
            WordCasing casing = WordCasing.Mixed;
            if (letters > 0)
            {
                if (upper == letters)
                {
                    casing = WordCasing.Upper;
                }
                else if (upper == 0)
                {
                    casing = WordCasing.Lower;
                }
                else if (upper == 1 && proper == true)
                {
                    casing = WordCasing.Proper;
                }
            }
            return casing;
        }

        /// <summary>
        /// Lower and Mixed fall through, leaving the candidate in lowercase.
        /// </summary>
        private string FixSuggestionCasing(string word)
        {
            // fix suggestion casing to match original word casing
            switch (_casing)
            {
                case WordCasing.Upper:
                    word = word.ToUpper();
                    break;
                case WordCasing.Proper:
                    word = Char.ToUpper(word[0]).ToString() + word.Substring(1);
                    break;
            }
            return word;
        }

        /// <summary>
        /// Built once on first use and cached in a static field, so all builders share the same
        /// array.
        /// </summary>
        private static char[] GetCommonChars()
        {
            if (_commonChars == null)
            {
                _commonChars = ("'abcdefghijklmnopqrstuvwxyz").ToCharArray();
            }
            return _commonChars;
        }

        private static char[] GetSpecialChars()
        {
            if (_specialChars == null)
            {
                _specialChars = ("åàáâäçèéêëíîïñóôöõùúûüœæлидерыкпфгаютвянйзоьсмбучхцжшщёэ").ToCharArray();
            }
            return _specialChars;
        }
    }
}
