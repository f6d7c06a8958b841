using System;
using System.Windows.Forms;

using C1.Win.LandeRoChecker;
using C1.MellaTro;


namespace C1.MellaTro
{
	/// <summary>
	/// Base class for programming language parsers.
	/// </summary>
    internal abstract class BaseCustomParser : C1.Win.LandeRoChecker.ISpellParser
	{
		#region ** private and protected fields
		/// <summary>
		/// Text being parsed; set by BuildCheckRanges and read by every helper.
		/// </summary>
		protected string _text;
		protected Aborter _aborter;
		protected CharRangeList _list;
        private IgnoreOptions _ignoreOptions;
		private bool _breakMixedCase;
		private bool _breakUnderscores;
        protected bool _suspend;
        /// <summary>
        /// True when the next word may be flagged as a repeat of the last one added.
        /// </summary>
        protected bool _checkDuplicates;
        private string[] _wildcards;
        private string[] _htmlEntities = { "&lt;", "&gt;", "&amp;", "&apos;", "&quot;", "&nbsp;" };
        private bool _isInitialized;
        /// <summary>
        /// Index of the next range GetNextWord hands out.
        /// </summary>
        private int _lastRangeIdx;
        #endregion

		#region ** ctor
		public BaseCustomParser(Aborter aborter)
		{
            _aborter = aborter;
		}
		#endregion

		#region ** public interface
        /// <summary>
        /// Indicates whether mixed case words are split into separate ranges.
        /// </summary>
        public bool BreakMixedCase
        {
            get { return _breakMixedCase; }
            set { _breakMixedCase = value; }
        }

        /// <summary>
        /// Indicates whether words with embedded underscores are split into separate ranges.
        /// </summary>
        public bool BreakUnderscores
        {
            get { return _breakUnderscores; }
            set { _breakUnderscores = value; }
        }

        /// <summary>
		/// Array of strings potentially containing wildcards that filter out words to be ignored by the spell checker.
		/// </summary>
		public string[] Wildcards
		{
			get { return _wildcards; }
			set { _wildcards = value; }
		}
		#endregion

        #region Implementation of ISpellParser.GetNextWord.

        /// <summary>
        /// Returns a <see cref="CharRange"/> object that specifies the next word to spell check in a
        /// parsable text.
        /// </summary>
        /// <param name="text">The text to parse.</param>
        /// <param name="start">The starting position for parsing in the text.</param>
        /// <param name="ignore">An enumeration that specifies what if any words to ignore and/or break apart
        /// during the spell checking process.</param>
        /// <param name="previousWord">The word previously spell checked.</param>
        /// <returns>
        /// A <see cref="CharRange"/> that specifies the next word to spell check in a
        /// parsable text.
        /// </returns>
        public CharRange GetNextWord(string text, int start, IgnoreOptions ignore, string previousWord)
        {
            // The aborter is polled on every call, so parsing can be cancelled between words.
            if (_aborter != null && _aborter.Invoke())  // Dev12 #37625
            {
                return null;
            }
            else if (!_isInitialized)
            {
                _isInitialized = true;
                _ignoreOptions = ignore;
                _text = text;
                _list = BuildCheckRanges(_text);
            }

            // Returns null once every range has been handed out.
            if (_lastRangeIdx < _list.Count)
                return _list[_lastRangeIdx++];

            return null;
        }
        #endregion

        #region ** Methods overridden in derived classes

        /// <summary>
        /// Filters a word returned by the spell checker. Generally used to decide to ignore certain words
        /// during the spell check session. The default implementation returns the word as valid, which
        /// causes the spell checker to use it as if no filtering has been performed. In a derived class, 
        /// the method could return null if a particular word should be filtered out. If a modified
        /// copy of the word should be used for further spell checking, FilterWord should return
        /// the modified word.
        /// </summary>
        /// <param name="word">The word proposed for spell checking. Return null if the word should be 
        /// skipped or return the original word if the word is acceptable.</param>
        /// <returns>Returns the filtered word, or null if the word should be filtered out. To modify
        /// the word during spell checking, return a modified version of the original word.</returns>
        public virtual string FilterWord(string word)
        {
            // Any matching wildcard pattern drops the word.
            if (_wildcards != null)
                for (int i = 0; i < _wildcards.Length; i++)
                    if (C1.MellaTro.Wildcards.Validator.Validate(word, _wildcards[i]))
                        return null;

            return word;
        }

		#endregion

		#region ** Methods overridable in derived classes
		// return true if chars at pos are find
		public bool StringAt(int pos, string find)
		{
			// Case-insensitive; a null pattern never matches.
			if (find != null && string.Compare(_text, pos, find, 0, find.Length, true) == 0)
				return true;
			return false;
		}

		// return position in ignoreList of string at pos; -1 if not found
		// length has returned length of word in ignoreList
		protected bool StringsAt(int pos, string[] finds, out int length)
		{
			length = -1;
			bool found = false;
			if (finds != null)
				for (int i = 0, n = finds.Length; i < n && !found; i++)
				{
					string find = finds[i];
					if (string.Compare(_text, pos, find, 0, find.Length, true) == 0)
					{
						length = find.Length;
						found = true;
					}
				}
			return found;
		}

		// parse the input out into words
        public C1.Win.LandeRoChecker.CharRangeList BuildCheckRanges(string text)
		{
            // Lets derived parsers reset their state before each pass.
            Initialize();

            _list = new C1.Win.LandeRoChecker.CharRangeList();
			_text = text;

			for (int i = 0; i < _text.Length; i++)
			{
                // speller off / speller on
                if (text[i] == '#')
                {
                    // Switch markers are honoured in every parser; "#landero(off)" is 13
                    // characters, so i += 12 lands on its last one before the loop increments.
                    if (StringAt(i, "#landero(off)"))
                    {
                        _suspend = true;
                        i += 12;
                        continue;
                    }
                    else if (StringAt(i, "#landero(on)"))
                    {
                        _suspend = false;
                        i += 11;
                        continue;
                    }
                }
				// While switched off nothing is added, but the markers are still looked for.
				if (!_suspend)
					i = AdvanceCursor(i);
			}
			return _list;
		}
		#endregion

		#region ** methods overridden in derived classes

        public virtual void Initialize()
        {
        }

		/// <summary>
		/// Overridden in derived classes to advance the cursor position to the next character to be
		/// analyzed by the parser.
		/// </summary>
		/// <param name="i">The current cursor position.</param>
		/// <returns>The new cursor position.</returns>
		public virtual int AdvanceCursor(int i)
		{
            int length;
            // Skips an HTML entity such as "&amp;" so it is not read as a word.
            if (_text[i] == '&' && StringsAt(i, _htmlEntities, out length))
            {
                _checkDuplicates = false;
                return i + length - 1;
            }
            else return i;
		}

		/// <summary>
		/// Overridden in derived classes to evaluate a character array for valid word characters.
		/// </summary>
		/// <param name="pos">The position in the array to look at.</param>
		/// <returns>A value indicating whether the specified character is a word character.</returns>
		public virtual bool IsWordCharacter(int pos)
		{
			char ch = _text[pos];
            if ((_ignoreOptions & IgnoreOptions.Urls) != 0)
                return char.IsLetterOrDigit(ch) || ":\\/.?=@&%'`_".IndexOf(ch) > -1;
            else
                return char.IsLetterOrDigit(ch) || "'`_".IndexOf(ch) > -1;
		}

		// add a range to the collection
		public virtual bool AddRangeToList(CharRange rg)
		{
			bool retVal = false;
			// Only ranges with at least one letter are added; numbers alone return false.
			if(rg != null)
				for (int i = 0; i < rg.Text.Length; i++)
				{
					if (char.IsLetter(rg.Text, i))
					{
						retVal = true;
						break;
					}
				}
			// too short or empty word is counted as valid too.
			if (retVal)
			{		
				int count = _list.Count;
                // A case-insensitive repeat of the previous range is added marked as a duplicate.
                if (_checkDuplicates && count > 0 && string.Compare(_list[count - 1].Text, rg.Text, true) == 0)
                    rg = new CharRange(rg.Text, rg.Start, true);
				_list.Add(rg);
			}
	
			return retVal;
		}

		/// <summary>
		/// Given a starting character position in the parse text, return a <see cref="CharRange"/> containing
		/// the text of the next word to be checked.
		/// </summary>
		/// <param name="pos">The position in the text being spell checked to begin checking.</param>
		/// <returns>A the next <see cref="CharRange"/> containing the text to be spell checked.</returns>
        public virtual C1.Win.LandeRoChecker.CharRange GetRangeAt(int pos)
		{
			int end = pos;
			// Moves the start onto the first letter or digit at or after pos.
			while (end < _text.Length && !char.IsLetterOrDigit(_text, end))
				end++;

			int start = end;
			// The start variable here is really the word's last index.
			while (start + 1 < _text.Length && IsWordCharacter(start + 1))
				start++;

            // Dev10 #38012/41262 cut out "XML" in "&lt;XML" (or "&amp;Store")
            int firstAmpIndex = _text.IndexOf('&', end, start - end + 1);
            int len;
            if (firstAmpIndex >= 0 && StringsAt(firstAmpIndex, _htmlEntities, out len))
            {
                // Cuts the word before an embedded entity, e.g. "XML&lt;" keeps only "XML".
                start = firstAmpIndex - 1;
            }
            // Trims trailing punctuation such as apostrophes.
            while (start > end && !char.IsLetterOrDigit(_text, start))
                start--;

			if (end >= _text.Length || !IsWordCharacter(end))
				return null;

			int length = start - end + 1;
			string s = _text.Substring(end, length);
			if (!string.IsNullOrEmpty(s))
			{
				if (_breakUnderscores)
				{
					int idx = s.IndexOf('_');
					if (idx > -1)
					{
						while (idx > 0 && !char.IsLetterOrDigit(s, idx - 1))
							idx--;
						// Keeps only the part before the first underscore, e.g. "foo_bar" gives
						// "foo".
						s = s.Substring(0, idx);
					}
				}
				if (_breakMixedCase && (_ignoreOptions & IgnoreOptions.MixedCase) == 0)
				{
					for (int i = 1; i < s.Length; i++)
					{
						if (char.IsUpper(s[i]) && char.IsLower(s[i - 1]))
							s = s.Substring(0, i);
					}
				}
			}

            // The start stays at end even when the text was shortened.
            return new C1.Win.LandeRoChecker.CharRange(s, end, false);
		}
		#endregion
    }
}
