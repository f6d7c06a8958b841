using System;

namespace C1.Win.LandeRoChecker
{
    /// <summary>
    /// Provides information about a character range corresponding to a single
    /// word in the editor.
    /// </summary>
    public class CharRange
    {
        /// <summary>
        /// These characters count as part of a word, so contractions and bullet-joined tokens are
        /// read as one word.
        /// </summary>
        internal const char ApostropheChar = '\'';
        internal const char BacktickChar = '`';
        internal const char RightSingleQuote = '\u2019';
        internal const char BulletChar = '\u2022';
        internal const char MiddleDotChar = '\u00B7';
        /// <summary>
        /// A word followed by one of these characters may be the start of a URL or email address,
        /// which is then returned whole when URLs are ignored.
        /// </summary>
        internal const string UrlDelimiters = ":\\/.?=@";

        private int start;
        private string text;
        private bool duplicate;

        /// <summary>
        /// Gets the word.
        /// </summary>
        public string Text
        {
            get{return text;}
        }

        /// <summary>
        /// Gets the range start position.
        /// </summary>
        public int Start
		{
			get{return start;}
		}

        /// <summary>
        /// Gets the range length.
        /// </summary>
        public int Length
        {
            get
            {
                if (!string.IsNullOrEmpty(text))
                    return text.Length;
                return 0;
            }
        }

        /// <summary>
        /// Gets end of the character range.
        /// </summary>
        public int End
        {
			get {return start + Length;}
        }

        /// <summary>
        /// Gets a value indicating whether the word is a duplicate.
        /// </summary>
        public bool Duplicate
        {
            get {return duplicate;}
        }

        /// <summary>
        /// Two ranges are equal only when start, text and duplicate flag all match;
        /// CharRangeList.Equals compares lists item by item with this.
        /// </summary>
        public override bool Equals(object obj)
        {
            CharRange r = obj as CharRange;
            if (r != null 
				&& r.Start == this.Start
				&& r.Duplicate == this.Duplicate
				&& r.Text == this.Text )
				return true;
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public CharRange(string text, int start, bool duplicate)
        {
            this.text = text;
            this.start = start;
            this.duplicate = duplicate;
        }

        /// <summary>
        /// given a text and error CharRange, expand the CharRange over whitespace in a sensible way
        /// </summary>
        public static CharRange ExpandOverWhitespace(string text, CharRange error)
        {
            // Removes the word together with the spaces or tabs on one side, so deleting a
            // repeated word leaves single spacing. For "a b b c" with the second "b" at 4, the
            // space after it is taken, giving "b " at 4.
            int start = error.Start;
            int len = error.Text.Length;
            int end = start + len;

            // When the word ends the text or is followed by whitespace, trailing blanks are taken;
            // otherwise the blanks before the word are taken.
            if (end >= text.Length || IsWhitespace(text, end))
            {
                // expand to the right
                while (end < text.Length &&
                        IsWhitespace(text, end))
                {
                    ++end; ++len;
                }
            }
            else
            {
                // expand to the left
                int p = start - 1;
                while (p >= 0 &&
                        IsWhitespace(text, p))
                {
                    start--; len++;
                    p--;
                }
            }
            string newText = text.Substring(start, len);
            return new CharRange(newText, start, false);
        }

        private static bool IsWhitespace(string text, int pos)
        {
            char c = text[pos];
            return c == ' ' || c == '\t';
        }

        public static bool IsWordCharacter(char c)
        {
			return char.IsLetterOrDigit(c) || 
				c == '_' || c == ApostropheChar || c == BacktickChar || c == RightSingleQuote || c == BulletChar || c == MiddleDotChar ;
        }

        /// <summary>
        /// return next word
        /// </summary>
        public static CharRange GetNextWord(string text, int start, IgnoreOptions ignore, string previousWord)
        {
            // determine flags
            bool ignoreHtml = ((ignore & IgnoreOptions.HtmlTags) != 0);
            bool ignoreUrls = ((ignore & IgnoreOptions.Urls) != 0);

            string textToCheck;
            int textLength;

            // skip over whitespace/punctuation
            textLength = text.Length;
            // Skips to the first letter or digit. Characters such as apostrophes only count as
            // word characters after the word has started.
            while (start < textLength && !char.IsLetterOrDigit(text, start))
            {
                // process HTML
                if (ignoreHtml)
                {
                    if (text[start] == '<')
                    {
                        // look for end of HTML
                        int end = IndexOfHtmlMarkupEnd(text, start);
                        if (end > -1)
                        {
                            // The markup is skipped and the search starts again after it.
                            // previousWord is reset so a word is not flagged as a repeat across a
                            // tag.
                            return GetNextWord(text, end + 1, ignore, null);
                        }
                    }
                    else if (text[start] == '&')
                    {
                        // skip special characters: &nbsp ;
                        int len;
                        int end = text.IndexOf(';', start);
                        if (end > -1)
                        {
                            len = end - start + 1;
                            textToCheck = text.Substring(start, len);
                            // An entity such as "&nbsp;" is skipped only when no whitespace lies
                            // between '&' and ';', so a lone '&' in prose is left alone.
                            if (!ContainsWhitespace(textToCheck))
                            {
                                return GetNextWord(text, end + 1, ignore, null);
                            }
                        }
                    }
                }
                // Only plain spaces keep the repeat link; any other separator, such as punctuation
                // or a newline, breaks it.
                if (text[start] != ' ')
                    previousWord = null;
                start++;
            }

            // found contents
            if (start >= textLength)
                return null;

            // get word, but stop after first white space
            int end2 = start;
            // end2 stays on the last word character, so text[end2 + 1] is the first character
            // after the word.
            while (end2 < textLength - 1 && IsWordCharacter(text[end2 + 1]))
                end2++;

            // handle URLs/Emails
            if (ignoreUrls &&
                end2 + 1 < textLength && CharRange.UrlDelimiters.IndexOf(text[end2 + 1]) > -1)
            {
                int wordLast = GetUrlBoundaries(text, textLength, end2 + 1);
                if (wordLast > -1)
                {
                    int len = wordLast - start + 1;
                    textToCheck = text.Substring(start, len);
                    CharRange wr = new CharRange(textToCheck, start, false);
                    return wr; // url
                }
            }

            // trim leading/trailing non-letters
            int last = end2;
            // Drops trailing apostrophes and similar characters so "dogs'" is checked as "dogs".
            // The first character is always a letter or digit, so the loop stops at start.
            while (last > start && !char.IsLetterOrDigit(text, last))
                last--;
            int length = last - start + 1;
            textToCheck = text.Substring(start, length);
			int number;
            // A word is a duplicate only when it matches the previous word ignoring case and the
            // previous word is not an integer, so "10 10" is never flagged.
            bool duplicate =(previousWord != null) && !int.TryParse(previousWord, out number) && (string.Compare(textToCheck, previousWord, true) == 0); 
			
            // done, return word range
            return new CharRange(textToCheck, start, duplicate);
        }

        /// <summary>
        /// return word at given location in the text
        /// </summary>
        public static CharRange GetWordAt(string text, int pos, IgnoreOptions ignore)
        {
            if (pos < 0 || pos >= text.Length)
                return null;
            int word = pos;

            // go back to find the first word (make sure we do not move over \r in \r\n)
            while (word > 0 && text[word] != '\r' && text[word] != '\n')
                word--;

            // get the next word. check if the requested position falls over it.
            CharRange ret;
            do
            {
                ret = GetNextWord(text, word, ignore, null);
                // Returns null when pos lies in the gap before the next word.
                if (ret == null || ret.Start > pos) return null;
                word = ret.End;
            } while (word < pos);
            return ret;
        }

        static bool ContainsWhitespace(string token)
        {
            for (int i = 0; i < token.Length; i++)
            {
				if (char.IsWhiteSpace(token, i)) return true;
            }
            return false;
        }

        static private int IndexOfHtmlMarkupEnd(string text, int start)
        {
            // process scripts
            if (string.Compare(text, start, "<script>", 0, 8, true) == 0)
                return text.IndexOf("</script>", start, StringComparison.InvariantCultureIgnoreCase);

            // process comments
            if (string.Compare(text, start, "<!--", 0, 4, true) == 0)
            {
                int commentEnd = text.IndexOf("-->", start + 4, StringComparison.Ordinal);
                return commentEnd > -1 ? commentEnd + 2 : -1;
            }
            // look for closing bracket
            return text.IndexOf(">", start, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Returns the index of the last word character in a run of word characters and URL
        /// delimiters, or -1 when none follows start.
        /// </summary>
        static int GetUrlBoundaries(string text, int textLength, int start)
        {
            // determine end of URL/Email
            int last = -1;
            for (int i = start; i < textLength; i++)
            {
                char c = text[i];
                if (IsWordCharacter(c))
                {
                    // always set last to last character
                    last = i;
                }
                else if (UrlDelimiters.IndexOf(c) < 0)
                {
                    // terminate on non-boundary character
                    break;
                }
            }
            return last;
        }
	}
}
