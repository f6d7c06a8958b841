using System;
using  C1.Win.Localization;

namespace C1.Win.LandeRoChecker
{
    /// <summary>
	///  Represents a duplicated word or misspelled word.
	/// </summary>
	public class CharRange
	{
		/// <summary>
		/// These fields are set only in the constructor, so a CharRange never changes after it is
		/// built.
		/// </summary>
		private int _start;
		private string _text;
		private bool _duplicate;

		internal const char QUOTE = '\'';
		internal const char QUOTE_REV = '`';
		internal const char QUOTE_CURLY = '\u2019';
		internal const char CATALAN_HYPHEN_BIG = '\u2022';
        internal const char CATALAN_HYPHEN_SMALL = '\u00b7';
		/// <summary>
		/// Characters that may carry a word on into a web address or file path. They decide where a
		/// URL check starts, and they bridge the gaps in GetUrlIndex.
		/// </summary>
		internal const string URL_FILE_CHARS = ":\\/.?=@";	
		//------------------------------------------------------------------------
		#region ** object model

		/// <summary>
		/// Initializes a new instance of a CharRange object.
		/// </summary>
		/// <param name="text">Text of the <see cref="CharRange"/>.</param>
		/// <param name="start">The start position of <see cref="CharRange"/>.</param>
		/// <param name="duplicate">True if <see cref="CharRange"/> is duplicated word.</param>
		public CharRange(string text, int start, bool duplicate)
		{
			_text = text;
			_start = start;
			_duplicate = duplicate;
		}

		/// <summary>
        /// Gets a text of the <see cref="CharRange"/>.
		/// </summary>
		public string Text
		{
			get { return _text; }
		}

		/// <summary>
        /// Gets the start position of <see cref="CharRange"/>.
		/// </summary>
		public int Start
		{
			get { return _start; }
		}

		/// <summary>
        /// Gets the length of <see cref="CharRange"/>.
		/// </summary>
		public int Length
		{
			get 
			{
                // Null or empty text gives length zero, so End then equals Start.
                if (!string.IsNullOrEmpty(_text))
				    return _text.Length;
                return 0;
			}
		}

		/// <summary>
		/// Gets the character position immediately following the error.
		/// </summary>
		public int End
		{
			get 
			{ 
				// This is one past the last character. For example, start 4 with text "cat" gives
				// 7.
				return _start + Length; 
			}
		}

		/// <summary>
		/// True if the word appears twice as thecurrent word.
		/// </summary>
		public bool Duplicate
		{
			get { return _duplicate; }
		}

		#endregion

		//------------------------------------------------------------------------
		#region ** overrides

		/// <summary>
        /// Checks on if two <see cref="CharRange"/> are equal.
		/// </summary>
		/// <param name="obj">Another <see cref="CharRange"/>.</param>
        /// <returns>True if two <see cref="CharRange"/> are equal.</returns>
		public override bool Equals(object obj)
		{
			CharRange other = obj as CharRange;
			return 
				other != null && 
				other.Start == Start &&
				other.Duplicate == Duplicate &&
                other.Text == Text;
		}

		/// <summary>
		/// Gets hash-code.
		/// </summary>
		/// <returns>Hash-code.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion

		//------------------------------------------------------------------------
		#region ** static methods

		/// <summary>
		/// Expands an error at the specified position to include whitespace to the 
		/// left or to the right.
		/// </summary>
		/// <param name="text">Text that contains the error.</param>
		/// <param name="error">Reference to the error range.</param>
		/// <returns>A new range of chars containing the error and whitespace.</returns>
		public static CharRange ExpandOverWhitespace(string text, CharRange error)
		{
			// This reads error.Text directly, so the error's text must not be null here.
			int start = error.Start, len = error.Text.Length;
			int end = start + len; // character right of the error text
			// If a non-blank character follows the word, the whitespace before it is taken;
			// otherwise the whitespace after it is. Removing the range then leaves one separator.
			// For example, in "the the cat" the second "the" at 4 becomes "the " at 4, length 4,
			// and removing it gives "the cat".
			if (end < text.Length && !IsWhitespace(text, end))
			{
				// expand to the left
				for (int i = start - 1; i >= 0 && IsWhitespace(text, i); i--, start--, len++)
					;
			}
			else
			{
				// expand to the right
				for (int i = end; i < text.Length && IsWhitespace(text, i); i++, len++)
					;
			}

			// build new range
			return new CharRange(text.Substring(start, len), start, false);
		}
		static bool IsWhitespace(string text, int i)
		{
			char ch = text[i];
			// Only space and tab count, so line breaks are never absorbed into the range.
			return ch == ' ' || ch == '\t';
		}

		/// <summary>
		/// Gets a value indicating whether the specified character may appear within a word.
		/// </summary>
		/// <returns>A value indicating whether the character may appear within a word.</returns>
		public static bool IsWordCharacter(char c)
		{
			// Quote marks and the middle dots count as word characters, so contractions and words
			// joined by a middle dot stay one word.
			return char.IsLetterOrDigit(c) || 
				c == '_' || 
				c == QUOTE ||
				c == QUOTE_REV || 
				c == QUOTE_CURLY || 
				c == CATALAN_HYPHEN_BIG || 
                c == CATALAN_HYPHEN_SMALL;
		}

		/// <summary>
		/// Returns a <see cref="CharRange"/> object containing the next 
		/// word in a text string, or null if there are no more words.
		/// </summary>
		/// <param name="text">String to parse.</param>
		/// <param name="start">Start position for the search.</param>
		/// <param name="ignore">Ignore options.</param>
		/// <param name="previousWord">The previous word, used to detect duplicated words.</param>
		/// <returns>Returns the next word.</returns>
        public static CharRange GetNextWord(string text, int start, IgnoreOptions ignore, string previousWord)
		{
			// make sure we have a word
			int end = text.Length;

			// skip characters that are neither letters nor digits
			bool ignoreHtmlTags = (ignore & IgnoreOptions.HtmlTags) != 0;
			bool ignoreUrls = (ignore & IgnoreOptions.Urls) != 0;
			// The scan stops at the first letter or digit, so leading quotes and underscores are
			// never part of a word.
			while (start < end && !char.IsLetterOrDigit(text, start))
			{
				// skip the whole tag or tag group
				if (ignoreHtmlTags)
				{
					if (text[start] == '<')
					{
						// Parsing restarts after the tag with no previous word, so a word repeated
						// across a tag is not flagged.
						int closeTagIndex = GetCloseTagIndex(text, start);
						if (closeTagIndex > -1)
							return GetNextWord(text, closeTagIndex + 1, ignore, null);
					}
					else if (text[start] == '&') // DE30464, skip the whole entity group
					{
						int entityCloseIndex = text.IndexOf(';', start);
						if (entityCloseIndex > -1) 
						{
							int length = entityCloseIndex - start + 1;
							string entityString = text.Substring(start, length); 
							// An '&' run that has whitespace before its ';' is not treated as an
							// entity and is skipped one character at a time.
							if (!ContainsWhiteSpace(entityString))
								return GetNextWord(text, entityCloseIndex + 1, ignore, null);
						}
					}
				}

                // Only a plain space keeps the previous word for the repeat check. Any other
                // separator, such as punctuation or a line break, resets it.
                if (text[start] != ' ')
                    previousWord = null;

				start++;
			}

			if (start >= end)
				return null;

			// look for the end of the word
			int i = start;
			// i ends on the last word character, the one before the first non-word character or
			// the end of the text.
			for (; i < end - 1 && IsWordCharacter(text[i + 1]); i++)
				; // DE30472, IsWordCharacter instead of IsLetterOrDigit

			// if this is a http://... or mailto:...
			if (ignoreUrls)
			{
				// The URL check runs only when a URL or path character follows the word directly,
				// such as the ':' after "http".
				if (i + 1 < end && URL_FILE_CHARS.IndexOf(text[i + 1]) > -1)
				{
					int urlEnd = GetUrlIndex(text, end, i + 1);
					if (urlEnd > -1)
					{
						// return the whole url as a single word
						int urlLength = urlEnd - start + 1;
						string urlToken = text.Substring(start, urlLength);
						return new CharRange(urlToken, start, false);
					}
				}
			}
			
			// skip trailing non-letters
			// DE30473, lagging chars, AAA5 case
			int j = i;
			// This trims trailing quotes and underscores, so "dogs'" yields "dogs". At least one
			// character stays, because start is a letter or digit.
			while (j > start && !char.IsLetterOrDigit(text, j)) // nonLetter
				j--;

			// found a word
			int wordLength = j - start + 1;
			string word = text.Substring(start, wordLength);
			
			// look for duplicated words
			bool isDuplicate = (previousWord != null && !int.TryParse(previousWord, out int dummy) && 
				string.Compare(word, previousWord, true) == 0);

			return new CharRange(word, start, isDuplicate);
		}

		/// <summary>
		/// Returns a <see cref="CharRange"/> object containing the current word at 
		/// the specified position (or null if there is no word at that location).
		/// </summary>
		/// <param name="text">Text that contains the error.</param>
		/// <param name="pos">Position of character to return.</param>
		/// <param name="ignore">Ignore options.</param>
		/// <returns>A <see cref="CharRange"/> object containing the current word at the specified position</returns>
		public static CharRange GetWordAt(string text, int pos, IgnoreOptions ignore)
		{
			// A position outside the text returns null.
			if (pos < 0 || pos >= text.Length)
				return null; // out of bounds
			
			// back to beginning of line
			int start = pos; 
			// Backing up to the start of the line makes parsing begin on a word boundary. The
			// line-break character is then skipped as a non-letter.
			while (start > 0 && !(text[start] == '\r' || text[start] == '\n'))
				start--;

			CharRange result;
			do
			{
                result = GetNextWord(text, start, ignore, null);
				// If the next word starts after pos, pos lies in a gap between words.
				if (result == null || result.Start > pos)
					return null; // no more words
				// The loop stops at the first word whose End is at or past pos, so a caret just
				// after a word still returns that word.
				start = result.End; // jump to end of word
			} while (start < pos);

			// return range, or null if not at the right position
			return result;
		}

		//------------------------------------------------------------------------
		#region ** local utilities
        private static bool ContainsWhiteSpace(string text)
		{
			int len = text.Length;
			for (int i = 0; i < len; i++)
			{
				if (char.IsWhiteSpace(text, i))
					return true;
			}
			return false;
		}

		private static int GetCloseTagIndex(string text, int pos)
		{
            // script tag
            const string tokenScript = "<script>";
            if (string.Compare(text, pos, tokenScript, 0, tokenScript.Length, true) == 0)
            {
                const string tokenScriptEnd = "</script>";
                int scriptEndIndex = text.IndexOf(tokenScriptEnd, pos, StringComparison.InvariantCultureIgnoreCase);
                // This returns the index of the final '>' of the closing script tag. It returns -1
                // when there is none, so only the '<' is skipped.
                return scriptEndIndex > -1 ? scriptEndIndex + tokenScriptEnd.Length - 1 : -1;
            }
            // comment tag
            const string tokenComment = "<!--";
            if (string.Compare(text, pos, tokenComment, 0, tokenComment.Length, true) == 0)
            {
                // The comment is skipped up to the '>' of its closing "-->"; with none, -1 makes the
                // caller skip only the '<' character.
                int commentEndIndex = text.IndexOf("-->", pos + tokenComment.Length, StringComparison.Ordinal);
                return commentEndIndex > -1 ? commentEndIndex + 2 : -1;
            }

            // simple tag
            return text.IndexOf(">", pos, StringComparison.InvariantCultureIgnoreCase);
		}

		// there is a bug DE26345 that redefines url file chars in the CharRangeCollection.IsWord()
		// that breaks the http://host stuff, and cuts some symbolic values like ? and =,
		// the work around is to border the end index of a word with these symbols
		private static int GetUrlIndex(string text, int end, int start)
		{
			// find the last word character wich is a letter or digit, not like 1.jpg?file=11
			// do not count ?&.:/@= in here
			int index = -1;
			// URL characters bridge runs of word characters. The index ends on the last word
			// character, so a trailing '.' or '?' is left out.
			for (int i = start; i < end; i++)
			{
				char c = text[i];
				if (IsWordCharacter(c))
					index = i;
				else
				{
					if (URL_FILE_CHARS.IndexOf(c) > -1)
						continue; // if this is a url char, skip it

					// Any other character, such as a space or comma, ends the address.
					break; // new round detection here
				}
			}
			return index;
		}

		#endregion
		#endregion
	}
}
