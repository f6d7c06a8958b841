using System;

namespace C1.Xaml.SpellChecker
{
    /// <summary>
    /// Represents a word and its location within a string.
    /// </summary>
    public class CharRange : ICharRange
    {
        // added '’' along with '`'
        internal const char QUOTE = '\'';
        internal const char QUOTE_REV = '`';
        internal const char QUOTE_CURLY = '’';
        /// <summary>
        /// Characters that may join word runs into one URL or file path; a word followed by one of
        /// these is a URL or path candidate.
        /// </summary>
        internal const string URL_FILE_CHARS = ":\\/.?=@";

        int _start;
        string _text;
        bool _duplicate;

        /// <summary>
        /// Creates a new instance of the <see cref="CharRange"/> class.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="start"></param>
        /// <param name="duplicate"></param>
        public CharRange(string text, int start, bool duplicate)
        {
            _text = text;
            _start = start;
            _duplicate = duplicate;
        }

        /// <summary>
        /// Gets the text of this portion of text.
        /// </summary>
        public string Text
        {
            get { return _text; }
        }

        /// <summary>
        /// Gets the start of this portion in the text.
        /// </summary>
        public int Start
        {
            get { return _start; }
        }

        /// <summary>
        /// Gets the length of this portion, which is equals to the length of the <see cref="Text"/> property.
        /// </summary>
        public int Length
        {
            get
            {
                // A null text gives a length of zero, so End equals Start for an empty range.
                if (!string.IsNullOrEmpty(_text))
                    return _text.Length;

                return 0;
            }
        }

        /// <summary>
        /// Gets the start + length of thus portion.
        /// </summary>
        public int End
        {
            get { return _start + Length; }
        }

        /// <summary>
        /// Gets a value to indicate if this portion contains a duplicate word.
        /// </summary>
        public bool Duplicate
        {
            get { return _duplicate; }
        }

        /// <summary>
        /// Compares this instance to the specified object.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            CharRange r = obj as CharRange;
            // Equality compares start, duplicate flag and text, but the hash comes from the base
            // object, so equal ranges can hash differently and should not be used as dictionary
            // keys.
            return (r != null && r.Start == Start && r.Duplicate == Duplicate && r.Text == Text);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode ();
        }

        /// <summary>
        /// Extend the specified range to include a leading and trailing whitespace characters.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        public static CharRange ExpandOverWhitespace(string text, CharRange error)
        {
            // Swallows trailing whitespace; leading whitespace is taken only when the range is not
            // directly followed by a non-space character. For "a bad word" with "bad" at 2, the
            // result is "bad " at 2, so deleting it leaves single spacing.
            int start = error.Start;
            int length = error.Text.Length;
            int pos = start;
            pos += length;

            // When the range ends the text or is followed by whitespace, only the trailing run is
            // added; preceding spaces stay put.
            if (pos < text.Length && !char.IsWhiteSpace(text, pos))
            {
                for (int i = start - 1; i >= 0 && char.IsWhiteSpace(text, i); i--, start--, length++)
                { }
            }

            for (; pos < text.Length && char.IsWhiteSpace(text, pos); pos++, length++)
            { }

            return new CharRange(text.Substring(start, length), start, false);
        }

        /// <summary>
        /// Determines if the specified character is a word character.
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static bool IsWordCharacter(char c)
        {
            // Apostrophes and backquotes count as word characters so contractions stay one word; a
            // leading quote is never a word start because scanning begins on a letter or digit.
            return char.IsLetterOrDigit(c) || (c == QUOTE) || (c == QUOTE_REV) || (c == QUOTE_CURLY);
        }

        /// <summary>
        /// Gets the next word in the specified string.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="start"></param>
        /// <param name="ignore"></param>
        /// <param name="previousWord"></param>
        /// <returns></returns>
        public static CharRange GetNextWord(string text, int start, IgnoreOptions ignore, string previousWord)
        {
            bool ignoreHTML = ((ignore & IgnoreOptions.HtmlTags) != 0);
            bool ignoreUrls = ((ignore & IgnoreOptions.Urls) != 0);

            int iStart;
            string wd;
            int textLength = text.Length;

            // skip tags and urls
            while (start < textLength && !char.IsLetterOrDigit(text, start))
            {
                if (ignoreHTML)
                {
                    if (text[start] == '<')
                    {
                        // A tag with no closing '>' (or an HTML comment, which returns -1) is not
                        // skipped, and its characters are treated as ordinary text.
                        int iEnd = SkipHtmlTag(text, start);
                        if (iEnd > -1)
                            return GetNextWord(text, iEnd + 1, ignore, null);
                    }
                    else if (text[start] == '&')
                    {
                        int iEnd = text.IndexOf(';', start);
                        if (iEnd > -1)
                        {
                            // An entity such as "&amp;" is skipped only if it holds no whitespace,
                            // so a stray '&' followed later by ';' in prose is not treated as an
                            // entity.
                            iStart = (iEnd - start) + 1;
                            wd = text.Substring(start, iStart);
                            if (!ContainsWhiteSpace(wd))
                                return GetNextWord(text, iEnd + 1, ignore, null);
                        }
                    }
                }
                // Anything between two words other than a plain space breaks the repeat chain, so
                // "the, the" is not a duplicate but "the the" is.
                if (text[start] != ' ')
                    previousWord = null;
                start++;
            }

            if (start >= textLength)
                return null;

            // found the start of a word
            int iLast = start;
            // Extends the word over letters, digits and quote characters; iLast is the last
            // character included.
            while (iLast < textLength - 1 && IsWordCharacter(text[iLast + 1]))
                iLast++;

            // check URLs and file names
            if (ignoreUrls && iLast < textLength - 1 && URL_FILE_CHARS.IndexOf(text[iLast + 1]) > -1)
            {
                int iEnd = SkipUrlFile(text, textLength, iLast + 1);
                if (iEnd > -1)
                {
                    iStart = (iEnd - start) + 1;
                    wd = text.Substring(start, iStart);
                    return new CharRange(wd, start, false);
                }
            }

            // remove garbage at the start/end
            int i = iLast;
            // Trims trailing quotes so "dogs'" becomes "dogs"; the loop stops at start, which is
            // known to be a letter or digit.
            while (i > start && !char.IsLetterOrDigit(text, i))
                i--;

            // return the word
            iStart = (i - start) + 1;
            wd = text.Substring(start, iStart);
            // Repeats are matched without regard to case, so "The the" is flagged.
            bool dup = (previousWord != null && string.Compare(wd, previousWord, StringComparison.OrdinalIgnoreCase) == 0);
            return new CharRange(wd, start, dup);
        }

        /// <summary>
        /// Gets the word at the specified position in the specified string.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="pos"></param>
        /// <param name="ignore"></param>
        /// <returns></returns>
        public static CharRange GetWordAt(string text, int pos, IgnoreOptions ignore)
        {
            // Positions outside the text return null rather than throwing.
            if (pos < 0 || pos >= text.Length)
                return null;

            // search until we find the closest word
            int start = pos;

            // be smart: make sure we start at the beginning of the sentence
            while (start > 0 && text[start] != '\r' && text[start] != '\n')
            {
                start--;
            }

            while (true)
            {
                // if the position is after the word, return null
                CharRange r = GetNextWord(text, start, ignore, null);
                if (r == null || r.Start > pos)
                    return null;

                // if the position is inside, we found the word
                start = r.End;
                // A position equal to a word's End still selects that word, so a caret just after
                // the last letter finds it.
                if (start >= pos) return r;
            }
        }

        #region ** Implementation

        // checks whether the specified 'word' contains whitespace characters
        static private bool ContainsWhiteSpace(string word)
        {
            for (int i = 0; i < word.Length; i++)
            {
                if (char.IsWhiteSpace(word, i))
                    return true;
            }
            return false;
        }

        // searches for closing tag
        static private int SkipHtmlTag(string text, int start)
        {
            // Script content is skipped up to the start of its closing tag; the remaining
            // "</script>" is then skipped as an ordinary tag on the next pass.
            if (string.Compare(text, start, "<script>", 0, 8, StringComparison.OrdinalIgnoreCase) == 0)
                return text.IndexOf("</script>", start, StringComparison.OrdinalIgnoreCase);

            if (string.Compare(text, start, "<!--", 0, 4, StringComparison.OrdinalIgnoreCase) == 0)
            {
                int commentEnd = text.IndexOf("-->", start + 4, StringComparison.Ordinal);
                return commentEnd > -1 ? commentEnd + 2 : -1;
            }

            return text.IndexOf(">", start, StringComparison.OrdinalIgnoreCase);
        }

        static private int SkipUrlFile(string text, int textLength, int start)
        {
            int iEnd = -1;
            // Only the last word character is recorded, so trailing separators such as a final '.'
            // or '/' are left out of the range.
            for (int i = start; i < textLength; i++)
            {
                char c = text[i];
                if (IsWordCharacter(c))
                {
                    iEnd = i;
                }
                else if (URL_FILE_CHARS.IndexOf(c) < 0)
                {
                    // Any other character, including whitespace, ends the URL or path.
                    break;
                }
            }
            return iEnd;
        }
        #endregion
    }
}
