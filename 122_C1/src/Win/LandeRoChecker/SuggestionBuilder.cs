using System;
using System.Collections.Generic;

namespace C1.Win.LandeRoChecker
{
    // an internal class to build suggestions for a word
    internal class SuggestionBuilder
    {
        private LandeRoChecker _spell;
        private string _word; // the original word that needs suggestion
        private int _wordLen; // length of the original word
        private int _maxCount; // max count of suggestions
        private char[] _buffer; // a buffer to prepare any combination
        private WordCasing _casing; // the casing format of the original word
        private enum WordCasing { Upper, Lower, Proper, Mixed }
        private char[] _charSequence; // a sequence of common used chars that will be inserted, to make suggestions
        private List<string> _list; // staging a list of suggetsions after suggestion building

        internal SuggestionBuilder(LandeRoChecker spell)
        {
            _spell = spell;
            _list = new List<string>();
        }

        // interface that gets suggestions for a given word
        public string[] GetSuggestions(string word, int maxCount, List<string> list)
        {
            // caching common used suggestion data
            _casing = GetCasing(word);
            _wordLen = word.Length;
            _maxCount = maxCount;
            // The buffer is one character longer than the word, to leave room for an inserted
            // character.
            _buffer = new char[word.Length + 1];

            _list.Clear();// clear cache

            // work on the lowercase form of the word
            _word = (_casing == WordCasing.Lower) ? word : word.ToLower();
            _charSequence = GetCantoneseEnglishCharSequence();

            // try with most common letter combination first, at preset of building
            GetFixForWrongCase();
            GetFixForProperCase();
            GetFixByTransposingLetters();
            GetFixByInsertingCharacter();
            GetFixByRemovingCharacter();
            GetFixByChangingCharacter();
            GetFixByBiWord();

            // total fail, expand the list of common used char to special used chars and retry building
            if (_list.Count < _maxCount)
            {
                // 3. then try special chars with name, #, etc
                _charSequence = GetAmericanEnglishCharSequence(); // replacing the map with special English chars
                GetFixByInsertingCharacter();
                GetFixByChangingCharacter();
            }

            string[] suggestions = _list.ToArray();
            // The results are copied before the shared list is cleared.
            if (list != null)
                list.AddRange(_list);
            _list.Clear();

            // return collected suggestions
            return suggestions;
        }

        // fixes that may lead to match, by removing ending 's;
        // see DE31888
        private void GetFixForWrongCase()
        { 
            if(_word.EndsWith("s's"))
            {
                // "boss's" (6 characters) is cut to "boss". If that word checks, "boss'" is
                // suggested.
                string wordFixed = _word.Substring(0, _word.Length - 2);
                if (!_list.Contains(wordFixed) && _spell.CheckWord(wordFixed))
                {// the word may be matched after lousy implicit testing
                    wordFixed = GetCasedWord(wordFixed);
                    _list.Add( wordFixed + "'");
                }
            }
        }

        // fixes that may lead to match, by matching 'Proper' word to 'upper', 'lower';
        // see DE31888
        private void GetFixForProperCase()
        {
            // try the capitalized form of a lowercase word
            if (_casing == WordCasing.Lower)
            {
                // The first letter is capitalized, and passing true keeps that casing in place.
                _word.CopyTo(0,_buffer,0,_wordLen);
                _buffer[0] = char.ToUpper(_buffer[0]);
                AddWordIfOk(_buffer, _wordLen, true);
            }
        }

        // try to fix by transposing two letters
        private void GetFixByTransposingLetters()
        {
            for (int i = 0; i < _wordLen - 1; i++)
            {
                // do this on a buffer since the result word get cached sometimes
                _word.CopyTo(0, _buffer, 0, _wordLen);

                // only swap letters of the same case
                if (char.IsLower(_buffer[i]) == char.IsLower(_buffer[i + 1]))
                {
                    char ch = _buffer[i];
                    _buffer[i] = _buffer[i + 1];
                    _buffer[i + 1] = ch;

                    AddWordIfOk(_buffer, _wordLen, false);
                    if (_list.Count >= _maxCount)
                        return;
                }
            }
        }

        // try to fix by removing a character from the word
        private void GetFixByRemovingCharacter()
        {
            // Words of two characters or fewer are not shortened.
            if (_wordLen <= 2)
                return;

            for (int i = _wordLen - 1; i >= 0; i--)
            {
                // do this on a buffer since the result word get cached sometimes

                // copy a part, remove the i-th character, copy the rest part
                _word.CopyTo(0, _buffer, 0, i);
                // For example, "catt" with i = 3 copies "cat" and nothing after it, giving "cat".
                _word.CopyTo(i + 1, _buffer, i, _wordLen - i - 1);

                AddWordIfOk(_buffer, _wordLen - 1, false);
                if (_list.Count >= _maxCount)
                    return;
            }
        }

        // try to fix by inserting the approprate letter at the error index
        private void GetFixByInsertingCharacter()
        {
            for (int i = _wordLen; i >= 0; i--)
            {
                foreach (char c in _charSequence)
                {
                    // do this on a buffer since the result word get cached sometimes

                    _word.CopyTo(0, _buffer, 0, i);
                    // For example, "ct" with i = 1 and c = 'a' gives "cat".
                    _buffer[i] = c;
                    _word.CopyTo(i, _buffer, i + 1, _wordLen - i);

                    AddWordIfOk(_buffer, _wordLen + 1, false);
                    if (_list.Count >= _maxCount)
                        return;
                }
            }
        }

        private void GetFixByChangingCharacter()
        {
            for (int i = _wordLen - 1; i >= 0; i--)
            {
                foreach (char c in _charSequence)
                {
                    if (c == _word[i])
                        continue; // skip same char

                    // do this on a buffer since the result word get cached sometimes

                    _word.CopyTo(0, _buffer, 0, _wordLen);
                    _buffer[i] = c;

                    AddWordIfOk(_buffer, _wordLen, false);
                    if (_list.Count >= _maxCount)
                        return;
                }
            }
        }

        // try break word into two words as fixes
        private void GetFixByBiWord()
        {
            if (_wordLen < 4 || _list.Count >= _maxCount)
                return;
            // Both parts are at least two characters long. For example, "abcd" is tried only as
            // "ab cd".
            for (int i = 2; i < _wordLen - 1; i++)
            {
                string leftWord = _word.Substring(0, i);
                if (_spell.CheckWord(leftWord))
                {// get the left part first, if the left part is spelled, then search for the right part
                    string rightWord = _word.Substring(i);
                    if (_spell.CheckWord(rightWord))
                    { // find a fix, plus capitalization and save to result list
                        string fix = String.Format("{0} {1}", GetCasedWord(leftWord), GetCasedWord(rightWord));
                        _list.Add(fix);
                        if (_list.Count >= _maxCount)
                            return;
                    }
                }
            }
        }

        // add the string buffer content, if not duplicated, not old version and spelled correctly by LandeRoChcker Object
        private void AddWordIfOk(char[] buf, int len, bool firstLetterUpperCase)
        {
            if (_list.Count >= _maxCount)
                return; // if already more than max list limit, return

            string newWord = new string(buf, 0, len);
            // The unchanged word is never suggested.
            if (newWord == _word)
                return;

            if (!firstLetterUpperCase)
            {
                // Casing is applied before the dictionary check, so the cased form is what gets
                // checked and stored.
                newWord = GetCasedWord(newWord);
            }
            if (!_list.Contains(newWord) && _spell.CheckWord(newWord))
            {
                _list.Add(newWord);
            }
        }

        // casing methods according to the unique casing of platform Microsoft Word
        private WordCasing GetCasing(string word)
        {
            int letterCount = 0, upperCount = 0;
            bool firstWordUpper = false;
            foreach (char c in word)
            {
                if (char.IsLetter(c))
                {
                    letterCount++;
                    if (char.IsUpper(c))
                    {
                        upperCount++;
                        if (letterCount == 1)
                            firstWordUpper = true;
                    }
                }
            }

            // casing check
            WordCasing casing = WordCasing.Mixed;
            if (letterCount > 0)
            {
                // A word with no letters counts as Mixed and is left as it is. For example, "NASA"
                // is Upper, "Paris" is Proper and "iPhone" is Mixed.
                if(upperCount == letterCount)
                    casing = WordCasing.Upper;
                else if (upperCount == 0)
                    casing = WordCasing.Lower;
                else if (upperCount == 1 && firstWordUpper)
                    casing = WordCasing.Proper;
            }
            return casing;
        }
        // process the word with the capitalization of the original word
        private string GetCasedWord(string word)
        {
            switch (_casing)
            {
                case WordCasing.Upper:
                    word = word.ToUpper();
                    break;
                case WordCasing.Proper:
                    // This needs a non-empty word.
                    word = char.ToUpper(word[0]) + word.Substring(1);
                    break;
            }
            return word;
        }

        #region ** top common used letter and symbol sequence for English

        // common letters in English, no uppercase, no numbers
        private static char[] _commonChars = Properties.Resources.commonChars.ToCharArray();

        // sequence of some special chat used in English, no uppercase
        // might waste some building, but change the percent of guessing chars
        private static char[] _specialChars = Properties.Resources.specialChars.ToCharArray();

        //Cantonese English word
        private char[] GetCantoneseEnglishCharSequence()
        {
            return _commonChars; // we don't have special cantonese char set
        }

        private char[] GetAmericanEnglishCharSequence()
        {
            return _specialChars;
        }

        #endregion
    }
}
