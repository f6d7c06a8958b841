/*
 * Tokenizer for RTF text that callers pull one token at a time. GetToken skips line breaks, tabs
 * and NUL characters between tokens and turns braces into group tokens while tracking the nesting
 * Level. It hands backslash sequences to GetKeyword and anything else to GetText. PeekToken reads
 * the next token and then restores position and level, so it can be called repeatedly before the
 * matching GetToken. Each result is an RtfToken with a type, a text value and an optional integer
 * parameter.
 */
using System;
using System.Text;

namespace C1.WPF.RichTextBox.Documents
{
    internal class RtfParser
    {
        #region PROPERTIES

        private string _rtf;
        /// <summary>
        /// _index is the position of the next unread character. _level is the brace depth: each {
        /// raises it and each } lowers it.
        /// </summary>
        private int _index;
        private int _level;

        public string Rtf { get { return _rtf; } }
        public int Index { get { return _index; } }

        #endregion

        #region CONSTRUCTORS

        public RtfParser(string rtf)
        {
            _rtf = rtf;
        }

        #endregion

        #region PUBLIC METHODS

        public RtfToken GetToken()
        {
            // Separator characters are consumed one at a time and the loop runs again, so input
            // made only of them ends in Eof.
            while (_index < _rtf.Length)
            {
                char c = _rtf[_index];
                switch (c)
                {
                    case '{':
                        {
                            _index++;
                            _level++;
                            return new RtfToken(RtfTokenType.GroupStart);
                        }
                    case '}':
                        {
                            _index++;
                            _level--;
                            return new RtfToken(RtfTokenType.GroupEnd);
                        }
                    case '\0':
                    case '\r':
                    case '\n':
                    case '\t':
                        {
                            _index++;
                            break;
                        }
                    case '\\':
                        return GetKeyword();
                    default:
                        return GetText();
                }
            }

            return new RtfToken(RtfTokenType.Eof);
        }

        public RtfToken PeekToken()
        {
            int prevIndex = _index;
            int prevLevel = _level;

            RtfToken token = GetToken();

            _index = prevIndex;
            _level = prevLevel;

            return token;
        }

        #endregion

        #region EXTRA PROPERTIES 

        public int Level
        {
            get { return _level; }
        }

        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Called with _index on the backslash. An escaped \\, { or } becomes a Text token of that
        /// character. Any other non-letter except * becomes a one-character Control token. A letter
        /// run, or a * followed by letters, becomes a Keyword with an optional signed decimal
        /// parameter.
        /// </summary>
        private RtfToken GetKeyword()
        {
            _index++;

            RtfToken token;
            char c = _rtf[_index];
            if (!char.IsLetter(c) && c != '*')
            {
                switch (c)
                {
                    case '\\':
                    case '{':
                    case '}':
                        {
                            _index++;
                            token = new RtfToken(RtfTokenType.Text, c.ToString());
                            break;
                        }
                    default:
                        {
                            token = new RtfToken(RtfTokenType.Control, c.ToString());
                            // A \' control symbol carries two hex digits, which are parsed as its
                            // parameter and skipped along with the quote. Example: \'e9 gives a
                            // Control token with Value ' and Parameter 233.
                            if (token.Value == "'")
                            {
                                string hh = _rtf.Substring(_index + 1, 2);
                                token.HasParameter = true;
                                token.Parameter = Convert.ToInt32(hh, 16);
                                _index += 3;
                            }
                            else
                            {
                                _index++;
                            }
                            break;
                        }
                }

                return token;
            }
            else
            {
                int startIndex = _index;

                _index++;
                while (_index < _rtf.Length)
                {
                    if (!char.IsLetter(_rtf, _index))
                        break;

                    _index++;
                }

                token = new RtfToken(RtfTokenType.Keyword, _rtf.Substring(startIndex, _index - startIndex));

                if (_index < _rtf.Length)
                {
                    c = _rtf[_index];
                    // Example: \fs24 yields Keyword fs with Parameter 24, and \li-360 yields li
                    // with -360, since the minus sign is part of the substring given to int.Parse.
                    if (char.IsDigit(c) || (c == '-'))
                    {
                        token.HasParameter = true;

                        startIndex = _index;

                        _index++;
                        while (_index < _rtf.Length)
                        {
                            if (!char.IsDigit(_rtf, _index))
                                break;

                            _index++;
                        }

                        token.Parameter = int.Parse(_rtf.Substring(startIndex, _index - startIndex));

                        if (((_index - startIndex) == 5) && (_rtf[_index] == '\n'))
                        {
                            _index++;
                        }
                    }
                }

                // One whitespace character after a control word is its delimiter and is consumed,
                // so it never appears as text.
                if ((_index < _rtf.Length) && (char.IsWhiteSpace(_rtf, _index)))
                {
                    _index++;
                }

                // The fallback character of \u follows its delimiter.
                if ((token.Value == "u") && (_index < _rtf.Length))
                {
                    if (_rtf[_index] == '\\')
                    {
                        GetToken();
                    }
                    else
                        _index++;
                }
            }

            return token;
        }

        /// <summary>
        /// Collects characters up to the next brace or backslash, dropping CR and LF inside the
        /// run. Tabs and NULs after the first character are kept. When called from GetToken, the
        /// first character is always appended, so the text is never empty.
        /// </summary>
        private RtfToken GetText()
        {
            StringBuilder sb = new StringBuilder();

            while (_index < _rtf.Length)
            {
                char c = _rtf[_index];

                if ((c == '}') || (c == '{') || (c == '\\'))
                {
                    break;
                }

                switch (c)
                {
                    case '\r':
                    case '\n':
                        {
                            //Ignore these
                            break;
                        }
                    default:
                        {
                            sb.Append(c);
                            break;
                        }
                }

                _index++;
            }

            return new RtfToken(RtfTokenType.Text, sb.ToString());
        }

        #endregion
    }

    /// <summary>
    /// Data record filled by the parser. Value holds the keyword name or text, and Parameter is
    /// meaningful only when HasParameter is set.
    /// </summary>
    internal class RtfToken
    {
        #region PROPERTIES

        public RtfTokenType Type;
        public string Value;
        public bool HasParameter;
        public int Parameter;

        #endregion

        #region CONSTRUCTORS

        public RtfToken(RtfTokenType type, string value)
        {
            this.Type = type;
            this.Value = value;
        }

        public RtfToken(RtfTokenType type)
            : this(type, null)
        {
        }

        /// <summary>
        /// A token built without arguments is Eof with a null Value.
        /// </summary>
        public RtfToken()
            : this(RtfTokenType.Eof, null)
        {
        }

        #endregion
    }
}
