/*
 * Spell checks words against a main dictionary file, up to five user word lists held in memory as
 * sorted collections, and an optional built-in common-word table. Initialize must succeed before
 * any check, since IsKnownWord ends by querying the main dictionary. CheckWord first lets words
 * pass that the ignore options exclude, then asks IsKnownWord. For an unknown word, if suggestions
 * are enabled, it builds candidates by swapping, splitting, replacing, inserting and removing
 * characters. Every candidate goes through IsKnownWord, is adapted to the input's case with
 * MatchCase, and is added to BadWords, which raises Suggestion once per new entry.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;

namespace Win.LandeRo.LandeRoBase
{
    /// <summary>
    /// Does the spell checking.
    /// </summary>
    internal class SpellEngine
    {
        #region  Private Field

        /// <summary>
        /// Chooses which built-in common-word table IsKnownWord consults first. Other values skip
        /// that step.
        /// </summary>
        private CommonWordCacheEnum m_CommonWordCache;

        private String[] m_UserDictionaryArray = null;
        /// <summary>
        /// One sorted word list per user dictionary path, with the same index as DictionaryPaths.
        /// Only the first five paths are used, and slots that fail to load stay null.
        /// </summary>
        private StringCollection[] m_Cache = new StringCollection[5];
        private string m_MainDict = string.Empty;
        /// <summary>
        /// Null until Initialize runs, and set back to null when opening fails. IsKnownWord and the
        /// suggestion methods use it directly.
        /// </summary>
        private MainDictionary m_MainDictObject = null;
        private bool m_AutoSuggest = true;
        private bool m_IgnoreUpperCaseWords = false;
        private bool m_IgnoreMixedCase = false;
        private bool m_IgnoreDigitWords = false;
        /// <summary>
        /// Checked before each candidate in the suggestion loops, so setting it during a run, for
        /// example from a Suggestion handler, stops generation at the next check.
        /// </summary>
        private bool m_CancelSuggestions = false;
        /// <summary>
        /// The 26 capitals and the apostrophe, tried by insertion and replacement. Capitals are
        /// enough because the main-dictionary and user-list lookups here ignore case, and MatchCase
        /// restores the input's case afterwards.
        /// </summary>
        private int[] m_BasicLetters = new int[] { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z', '\'' };
        /// <summary>
        /// Uppercase letters that the default encoding places above the ASCII letters. They are
        /// tried only when the dictionary language is not English.
        /// </summary>
        private ArrayList m_ExtendedUpperCaseLetters = new ArrayList();
        private int m_ExtendedLetterCount = 0;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SpellEngine class.
        /// </summary>
        internal SpellEngine()
        {
            // The loop covers codes 123 to 254. A to Z lie below this range and are already in
            // m_BasicLetters.
            char lowerLimit = '{'; // first code after 'z'
            byte upperLimit = (byte)255;
            byte[] byteBuff = new byte[1];

            for (char lowAlpha = lowerLimit; lowAlpha < (char)upperLimit; lowAlpha++)
            {
                byteBuff[0] = (byte)lowAlpha;
                // Each code is decoded as a single byte, so the letters found depend on the
                // process's default encoding.
                char testChar = Encoding.Default.GetChars(byteBuff)[0];
                if (Char.GetUnicodeCategory(testChar) == UnicodeCategory.UppercaseLetter)
                {
                    m_ExtendedUpperCaseLetters.Add(testChar);
                }
            }
            m_ExtendedLetterCount = m_ExtendedUpperCaseLetters.Count;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the common word cache.
        /// </summary>
        internal CommonWordCacheEnum CommonCache
        {
            get { return m_CommonWordCache; }
            set { m_CommonWordCache = value; }
        }

        /// <summary>
        /// Gets or sets the user dictionary paths.
        /// </summary>
        internal string[] DictionaryPaths
        {
            get { return m_UserDictionaryArray; }
            set { m_UserDictionaryArray = value; }
        }

        /// <summary>
        /// Gets whether the main dictionary is accent sensitive.
        /// </summary>
        internal bool AccentSensitive
        {
            get
            {
                bool result;
                // False when no dictionary is open.
                result =
                   ((m_MainDictObject != null) && (m_MainDictObject.accentSensitive == true));
                return result;
            }
        }
        /// <summary>
        /// Gets the language of the main dictionary.
        /// </summary>
        internal LanguageEnum Language
        {
            get
            {
                if (m_MainDictObject != null)
                {
                    return m_MainDictObject.language;
                }
                // English is reported when no dictionary is open.
                return LanguageEnum.LangEnglish;
            }
        }
        /// <summary>
        /// Gets the version number of the main dictionary.
        /// </summary>
        internal int DictionaryVersion
        {
            get
            {
                if (m_MainDictObject != null)
                {
                    return m_MainDictObject.version;
                }
                // 2 is also the only version that Initialize accepts.
                return 2;
            }
        }
        /// <summary>
        /// Gets or sets whether suggestions are made after a spelling check.
        /// </summary>
        internal bool AutoSuggest
        {
            get { return m_AutoSuggest; }
            set { m_AutoSuggest = value; }
        }
        /// <summary>
        /// Gets or sets whether words in mixed case are ignored.
        /// </summary>
        internal bool IgnoreMixedCase
        {
            get
            {
                return m_IgnoreMixedCase;
            }
            set
            {
                m_IgnoreMixedCase = value;
            }
        }
        /// <summary>
        /// Gets or sets whether words containing digits are ignored.
        /// </summary>
        internal bool IgnoreDigitWords
        {
            get { return m_IgnoreDigitWords; }
            set { m_IgnoreDigitWords = value; }
        }
        /// <summary>
        /// Gets or sets whether words without lowercase letters are ignored.
        /// </summary>
        internal bool IgnoreUpperCaseWords
        {
            get { return m_IgnoreUpperCaseWords; }
            set { m_IgnoreUpperCaseWords = value; }
        }

        /// <summary>
        /// Gets or sets the main dictionary path.
        /// </summary>
        internal string MainDictionaryPath
        {
            get { return m_MainDict; }
            set { m_MainDict = value; }
        }
        /// <summary>
        /// Gets or sets whether making suggestions is cancelled.
        /// </summary>
        internal bool CancelSuggestions
        {
            get { return m_CancelSuggestions; }
            set { m_CancelSuggestions = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Closes the main dictionary.
        /// </summary>
        internal void CloseDictionary()
        {
            if (m_MainDictObject != null)
            {
                m_MainDictObject.m_Dispose();
            }
        }
        /// <summary>
        /// Opens the main dictionary and loads the user dictionaries.
        /// </summary>
        /// <returns>Error that occurred while opening.</returns>
        internal ErrorTypeEnum Initialize()
        {
            ErrorTypeEnum result = ErrorTypeEnum.NoErrors;
            // A blank or whitespace-only path falls back to a fixed default file name.
            if (m_MainDict.Trim().Length > 0)
            {
                m_MainDictObject = new MainDictionary(m_MainDict);
            }
            else
            {
                m_MainDictObject = new MainDictionary("C1SP_AE.dct");
            }
            ScanScope tmp = m_MainDictObject.Open();
            // ScopeWords means success. ScopeLine maps to CanNotFindMainDict and ScopeDocument to
            // CanNotOpenMainDict.
            if (ScanScope.ScopeWords != tmp)
            {
                switch (tmp)
                {
                    case ScanScope.ScopeLine:
                        result = ErrorTypeEnum.CanNotFindMainDict;
                        break;
                    case ScanScope.ScopeDocument:
                        result = ErrorTypeEnum.CanNotOpenMainDict;
                        break;
                }
            }
            if (result == ErrorTypeEnum.NoErrors)
            {
                // Any other version is reported, and the user lists are not loaded.
                if (m_MainDictObject.version != 2)
                {
                    result = ErrorTypeEnum.WrongDictVersion;
                }
                else
                {
                    LoadWordLists();
                }
            }
            else
            {
                // After a failed open the object is disposed and dropped, so the properties return
                // their defaults.
                m_MainDictObject.m_Dispose();
                m_MainDictObject = null;
            }
            return result;
        }

        /// <summary>
        /// Adds a word to the user dictionary with the given index.
        /// </summary>
        /// <param name="dictionaryIndex">User dictionary index.</param>
        /// <param name="inputWord">Word to add to the user dictionary.</param>
        /// <returns>Boolean value of whether the word was added without error.</returns>
        internal bool AddUserWord(int dictionaryIndex, string inputWord)
        {
            // Only indices 0 to 4 whose path is set and not blank are handled.
            if (dictionaryIndex >= 0 && dictionaryIndex < 5 && m_UserDictionaryArray != null && dictionaryIndex < m_UserDictionaryArray.Length &&
                m_UserDictionaryArray[dictionaryIndex] != null && m_UserDictionaryArray[dictionaryIndex].Trim().Length > 0)
            {
                // Loads the list on the first add if LoadWordLists did not, so the cache starts
                // from the file's contents before the new word goes in.
                if (m_Cache[dictionaryIndex] == null)
                {
                    WordListFile skipDict = new WordListFile(m_UserDictionaryArray[dictionaryIndex].Trim());
                    if (!skipDict.TryLoad())
                    {
                        return false;
                    }
                    m_Cache[dictionaryIndex] = skipDict.ReadWords();
                    skipDict.m_Dispose();
                }
                int insertIndex;
                // The binary search keeps the cache sorted for later lookups, and insertIndex is
                // where the word belongs. A word already present, ignoring case, is neither
                // inserted nor written.
                if (!TextHelper.BinarySearchWord(m_Cache[dictionaryIndex], inputWord, true, out insertIndex))
                {
                    m_Cache[dictionaryIndex].Insert(insertIndex, inputWord);

                    // The file is opened again for writing, and the trimmed word is written
                    // through AddWord.
                    WordListFile skipDict = new WordListFile(m_UserDictionaryArray[dictionaryIndex].Trim());
                    if (!skipDict.TryCreate())
                    {
                        return false;
                    }
                    skipDict.AddWord(inputWord);
                    skipDict.m_Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// Loads user dictionaries to fill the cache.
        /// </summary>
        internal void LoadWordLists()
        {
            SpellEngine t = this;
            StringCollection[] tmpCache = new StringCollection[5];
            // Replaces the whole cache with five empty slots, so every list is read again from its
            // file. A path whose file fails to load leaves its slot null.
            t.m_Cache = tmpCache;

            if (m_UserDictionaryArray != null)
            {
                for (int i = 0; i < m_UserDictionaryArray.GetLength(0) && i < 5; i++)
                {
                    if ((m_UserDictionaryArray[i] != null) && m_UserDictionaryArray[i].Trim().Length > 0)
                    {
                        WordListFile skipDict = new WordListFile(m_UserDictionaryArray[i].Trim());
                        if (skipDict.TryLoad())
                        {
                            m_Cache[i] = skipDict.ReadWords();
                        }
                        skipDict.m_Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Checks a dictionary to determine if an input word is in that dictionary.
        /// </summary>
        /// <param name="inputString">Input dictionary word to check.</param>
        /// <param name="BadWords">Collection of suggested words to replace the misspelled input word.</param>
        /// <param name="MakeSuggestions">Boolean value indicating whether to make suggestions.</param>
        /// <returns>Boolean value of whether the input word is in one of the dictionaries.</returns>
        internal bool CheckWord(string inputString, StringCollection BadWords, bool MakeSuggestions)
        {
            string validateString = inputString.Trim();

            // The collection is emptied so that it ends up holding only this word's suggestions.
            if (BadWords == null) { BadWords = new StringCollection(); }
            else { BadWords.Clear(); }

            WordCase inputStringFlags = TextHelper.GetWordCase(validateString);
            // Words the options exclude count as correct: digit-only words always, and words with
            // digits, with no lowercase letters, or in mixed case when the matching option is on.
            // E.g. "NASA" has no lowercase, so it passes when IgnoreUpperCaseWords is true.
            if ((inputStringFlags & WordCase.DigitsOnly) != 0 ||
                (m_IgnoreDigitWords && ((inputStringFlags & WordCase.HasDigits) != 0)) ||
                (m_IgnoreUpperCaseWords && ((inputStringFlags & WordCase.HasLowerCase) == 0))
                || (m_IgnoreMixedCase && (inputStringFlags & WordCase.MixedCase) != 0))
            {
                return true;
            }
            if (IsKnownWord(validateString))
            {
                return true;
            }
            // Suggestions need the per-call flag, AutoSuggest, and no pending cancel.
            if (MakeSuggestions && m_AutoSuggest && !m_CancelSuggestions)
            {
                SuggestWords(validateString, BadWords);
            }
            return false;
        }

        /// <summary>
        /// Determines whether the word is in the common words, the user dictionaries or the main dictionary.
        /// </summary>
        /// <param name="wordToCheck">Word to check.</param>
        /// <returns>True if the word is known.</returns>
        internal bool IsKnownWord(string wordToCheck)
        {
            // An empty word counts as known.
            if (wordToCheck.Length == 0)
            {
                return true;
            }

            CommonWordCacheEnum commonWordCacheTecm = m_CommonWordCache;
            // The selected common-word table is checked first, and the user lists and main
            // dictionary only when it misses.
            switch (commonWordCacheTecm)
            {
                case CommonWordCacheEnum.EnglishCommonCache:
                    {
                        if (TextHelper.ContainsSorted(SpellDictionary.EnglishWords, 1284, wordToCheck))
                        {
                            return true;
                        }
                        break;
                    }
                case CommonWordCacheEnum.SpanishCommonCache:
                    {
                        if (TextHelper.ContainsSorted(SpellDictionary.SpanishWords, 26, wordToCheck))
                        {
                            return true;
                        }
                        break;
                    }
            }
            if (m_Cache != null)
            {
                foreach (StringCollection cache in m_Cache)
                {
                    int tmp;
                    // Searches each user list ignoring case, stopping at the first hit.
                    if (TextHelper.BinarySearchWord(cache, wordToCheck, true, out tmp))
                    {
                        return true;
                    }
                }
            }
            // Reached only when no other source knows the word. This call needs a main dictionary
            // that opened successfully.
            if (m_MainDictObject.Contains(wordToCheck))
            {
                return true;
            }
            return false;
        }

        #endregion

        #region Make suggestions
        /// <summary>
        /// Runs the four strategies in a fixed order, which also sets the order of suggestions in
        /// BadWords. A cancel between stages skips the rest.
        /// </summary>
        private void SuggestWords(string wordToCheck, StringCollection BadWords)
        {
            if (!m_CancelSuggestions)
            {
                CompleteWords(wordToCheck, BadWords);
            }
            if (!m_CancelSuggestions)
            {
                ReplaceCharInWord(wordToCheck, BadWords);
            }
            if (!m_CancelSuggestions)
            {
                InsertCharInWord(wordToCheck, BadWords);
            }
            if (!m_CancelSuggestions)
            {
                RemoveCharInWord(wordToCheck, BadWords);
            }
        }
        public event SuggestionEventHandler Suggestion;

        private void OnSuggestionEvent(SuggestionEventArgs e)
        {
            // Raised only when at least one handler is attached.
            if (Suggestion != null)
            {
                Suggestion(this, e);
            }
        }
        /// <summary>
        /// Adds correct word to BadWords collection
        /// </summary>
        /// <param name="BadWords">StringCollection to hold bad words</param>
        /// <param name="wordToCheck">Word for check</param>
        private void AddGoodWord(StringCollection BadWords, string wordToCheck)
        {
            // Blank candidates are dropped, and AddUnique with ignoreCase true keeps out
            // duplicates that differ only in case, so the event fires once per new suggestion.
            if (wordToCheck.Trim().Length > 0 && TextHelper.AddUnique(BadWords, wordToCheck, true))
            {
                bool cancel = false;
                // Index is the last position in BadWords after the add.
                SuggestionEventArgs suggestionArg = new SuggestionEventArgs(BadWords.Count - 1, cancel);
                OnSuggestionEvent(suggestionArg);
            }
        }
        /// <summary>
        /// Swaps neighbouring characters and splits the word in two, checking the results.
        /// </summary>
        /// <param name="wordToCheck"></param>
        /// <param name="BadWords"></param>
        private void CompleteWords(string wordToCheck, StringCollection BadWords)
        {
            // For each adjacent pair it tests the word with the two characters swapped. Past the
            // second position it also tests splitting the word in two at that point.
            int wordCount = wordToCheck.Length;
            char[] charBuff = new char[wordCount];
            for (int i = 0; i < wordCount - 1 && !m_CancelSuggestions; i++)
            {
                // The buffer is refilled from the word on every pass, so each candidate differs
                // from the input by exactly one swap.
                wordToCheck.CopyTo(0, charBuff, 0, wordCount);
                char swpBuff = charBuff[i];
                charBuff[i] = charBuff[i + 1];
                charBuff[i + 1] = swpBuff;
                // Example: "teh" at i = 1 swaps 'e' and 'h' into "the".
                string testString = new String(charBuff);
                if (IsKnownWord(testString))
                {
                    testString = TextHelper.MatchCase(testString, wordToCheck);
                    AddGoodWord(BadWords, testString);
                }
                // With i > 1 and i < wordCount - 1, both halves have at least two characters.
                // Example: "thecat" tries "th ecat", "the cat" and "thec at", and only a split
                // where both halves are known is suggested.
                if (i > 1)
                {
                    string word1 = wordToCheck.Substring(0, i);
                    string word2 = wordToCheck.Substring(i, wordCount - i);
                    if (IsKnownWord(word1) && IsKnownWord(word2))
                    {
                        AddGoodWord(BadWords, TextHelper.MatchCase(word1, wordToCheck) + " " + TextHelper.MatchCase(word2, wordToCheck));
                    }
                }

            }
        }

        /// <summary>
        /// Removes character from word and check result word.
        /// </summary>
        /// <param name="wordToCheck"></param>
        /// <param name="BadWords"></param>
        private void RemoveCharInWord(string wordToCheck, StringCollection BadWords)
        {
            string s;
            int wordCount = wordToCheck.Length;
            // Words shorter than three characters get no deletion candidates.
            if (wordCount < 3)
            {
                return;
            }

            for (int i = wordCount - 1; i >= 0 && !m_CancelSuggestions; i--)
            {
                // ss is the suffix starting at i. Suffixes of different lengths never compare
                // equal, so below only position j == i is left out.
                string ss = wordToCheck.Substring(i);

                char[] testchr = new char[wordCount - 1];
                int iCharCount = 0;
                for (int j = 0; j < wordCount && !m_CancelSuggestions; j++)
                {
                    s = wordToCheck.Substring(j);
                    if (s != ss)
                    {
                        testchr[iCharCount] = wordToCheck[j];
                        iCharCount++;
                    }
                }
                // Example: "heello" at i = 2 gives "hello". Every candidate has wordCount - 1
                // characters.
                s = new string(testchr, 0, testchr.Length);
                if (IsKnownWord(s))
                {
                    s = TextHelper.MatchCase(s, wordToCheck);
                    AddGoodWord(BadWords, s);
                }
            }
        }
        /// <summary>
        /// Insert charater in word and check result word.
        /// </summary>
        /// <param name="wordToCheck"></param>
        /// <param name="BadWords"></param>
        private void InsertCharInWord(string wordToCheck, StringCollection BadWords)
        {
            // Tries every letter at every gap, from before the first character to after the last.
            int wordIndex = 0, curCode, numLetters, hiddenIndex;
            int wordCount = wordToCheck.Length;
            string testword;
            char[] charbuff = new char[wordCount + 1];

            for (int i = 0; i <= wordCount && !m_CancelSuggestions; i++)
            {
                wordToCheck.CopyTo(0, charbuff, 0, i);
                // Copies the first i characters and moves the rest one place right, freeing
                // charbuff[i]. Example: "helo" with i = 3 becomes h, e, l, gap, o.
                wordToCheck.CopyTo(i, charbuff, i + 1, wordCount - i);

                numLetters = m_BasicLetters.Length;
                for (hiddenIndex = 0; hiddenIndex < numLetters && !m_CancelSuggestions; hiddenIndex++)
                {
                    curCode = m_BasicLetters[hiddenIndex];
                    charbuff[i] = (char)curCode;
                    testword = new string(charbuff);
                    // Example: 'L' in that gap gives "helLo", which the lookup accepts ignoring
                    // case; MatchCase turns it into "hello".
                    if (IsKnownWord(testword))
                    {
                        testword = TextHelper.MatchCase(testword, wordToCheck);
                        AddGoodWord(BadWords, testword);
                    }
                }


                // Extended capitals are tried only when the dictionary language is not English, so
                // English checks make no extra lookups.
                if (m_MainDictObject.language != LanguageEnum.LangEnglish)
                {
                    for (wordIndex = 0; wordIndex < m_ExtendedLetterCount && !m_CancelSuggestions; wordIndex++)
                    {
                        charbuff[i] = (char)m_ExtendedUpperCaseLetters[wordIndex];
                        testword = new String(charbuff);
                        if (IsKnownWord(testword))
                        {
                            testword = TextHelper.MatchCase(testword, wordToCheck);
                            AddGoodWord(BadWords, testword);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Changes character in word and check result word.
        /// </summary>
        /// <param name="wordToCheck"></param>
        /// <param name="BadWords"></param>
        private void ReplaceCharInWord(string wordToCheck, StringCollection BadWords)
        {
            int wordIndex = 0, curCode, numLetters, hiddenIndex;
            int wordCount = wordToCheck.Length;
            string testword;
            char[] charbuff = new char[wordCount];

            numLetters = m_BasicLetters.Length;
            // Works from the last position back to the first, trying every letter at each one.
            for (int i = wordCount - 1; i >= 0 && !m_CancelSuggestions; i--)
            {
                // Restores the original word before each position, so each candidate changes
                // exactly one character.
                wordToCheck.CopyTo(0, charbuff, 0, wordCount);
                for (hiddenIndex = 0; hiddenIndex < numLetters && !m_CancelSuggestions; hiddenIndex++)
                {
                    curCode = m_BasicLetters[hiddenIndex];
                    charbuff[i] = (char)curCode;
                    testword = new string(charbuff);
                    if (IsKnownWord(testword))
                    {
                        testword = TextHelper.MatchCase(testword, wordToCheck);
                        AddGoodWord(BadWords, testword);
                    }
                }

                // As with insertion, extended capitals are tried only when the dictionary language
                // is not English.
                if (m_MainDictObject.language != LanguageEnum.LangEnglish)
                {
                    for (wordIndex = 0; wordIndex < m_ExtendedLetterCount && !m_CancelSuggestions; wordIndex++)
                    {
                        charbuff[i] = (char)m_ExtendedUpperCaseLetters[wordIndex];
                        testword = new String(charbuff);
                        if (IsKnownWord(testword))
                        {
                            testword = TextHelper.MatchCase(testword, wordToCheck);
                            AddGoodWord(BadWords, testword);
                        }
                    }
                }
            }
        }
        #endregion

    }
}
