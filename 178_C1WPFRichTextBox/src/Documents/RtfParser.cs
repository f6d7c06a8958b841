/*
 * Splits an RTF string into tokens one at a time: group braces, control words with optional
 * integer parameters, control symbols, escaped characters and runs of plain text. _index is the
 * read position and _level is the brace depth, which goes up on '{' and down on '}'. Both fields
 * persist across calls, so callers pull tokens in order with GetToken and can look ahead with
 * PeekToken, which restores both fields afterwards. Once the string is used up, every call returns
 * Eof.
 */
namespace C1.WPF.RichTextBox.Documents
{
    using System;
    using System.Text;

    internal class RtfParser
    {
        private string _rtf;
        private int _index;
        private int _level;

        public string Rtf
        {
            get { return _rtf; }
        }

        public int Index
        {
            get { return _index; }
        }

        public RtfParser(string rtf)
        {
            this._rtf = rtf;
        }

        public RtfToken GetToken()
        {
            while (_index < _rtf.Length)
            {
                char c = _rtf[_index];
                // Line breaks, tabs and NUL between tokens are skipped, but once a text run
                // starts, GetText keeps tabs and NUL.
                if (c == '\r' || c == '\n' || c == '\t' || c == '\0')
                {
                    _index++;
                    continue;
                }

                switch (c)
                {
                    case '{':
                        _index++;
                        _level++;
                        return new RtfToken(RtfTokenType.GroupStart);

                    case '}':
                        _index++;
                        _level--;
                        return new RtfToken(RtfTokenType.GroupEnd);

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
            // Both fields are saved, because a peeked brace would otherwise leave the depth
            // changed.
            int index = _index;
            int level = _level;

            var token = GetToken();

            _index = index;
            _level = level;

            return token;
        }

        public int Level
        {
            get { return _level; }
        }

        private RtfToken GetKeyword()
        {
            // Steps past the backslash, so c is the first character of the word or symbol.
            _index++;

            RtfToken token;

            char c = _rtf[_index];

            // control word
            if (char.IsLetter(c) || c == '*')
            {
                // get keyword text
                int start = _index;
                // The first character, a letter or '*', is always taken, followed by any further
                // letters, so "\b" yields "b" and "\fs24" yields "fs".
                _index++;
                while (_index < _rtf.Length && char.IsLetter(_rtf, _index))
                {
                    _index++;
                }
                token = new RtfToken(RtfTokenType.Keyword, _rtf.Substring(start, _index - start));

                // get the parameter if any
                if (_index < _rtf.Length)
                {
                    c = _rtf[_index];
                    // A leading '-' makes the parameter negative: "\li-360" yields Parameter -360.
                    if (char.IsDigit(c) || c == '-')
                    {
                        token.HasParameter = true;
                        start = _index;
                        _index++;
                        while (_index < _rtf.Length && char.IsDigit(_rtf, _index))
                        {
                            _index++;
                        }
                        token.Parameter = int.Parse(_rtf.Substring(start, _index - start));
                        // After a parameter of exactly five characters, such as 12345 or -1234, a
                        // newline that follows at once is consumed as well.
                        if (_index - start == 5 && _rtf[_index] == '\n')
                        {
                            _index++;
                        }
                    }
                }

                // skip the separating whitespace
                if (_index < _rtf.Length && char.IsWhiteSpace(_rtf, _index))
                {
                    // Only one whitespace character is taken as the delimiter, so any further
                    // spaces are read as text.
                    _index++;
                }

                // skip unicode character, the fallback that follows the delimiter
                if (token.Value == "u" && _index < _rtf.Length)
                {
                    if (_rtf[_index] == '\\')
                    {
                        GetToken(); // \' - will consume the byte directly
                    }
                    else
                    {
                        _index++;
                    }
                }
            }

            // escaped character
            else if (c == '\\' || c == '{' || c == '}')
            {
                _index++;
                // An escaped brace or backslash comes back as one-character text and leaves _level
                // unchanged.
                token = new RtfToken(RtfTokenType.Text, c.ToString());
            }
            // control character
            else
            {
                // get control character (perhaps followed by a parameter)
                token = new RtfToken(RtfTokenType.Control, c.ToString());

                if (token.Value == "'")
                {
                    var value = _rtf.Substring(_index + 1, 2);
                    token.HasParameter = true;
                    // Reads the two hex digits after \', so "\'41" gives Parameter 65 and the
                    // index moves past all three characters.
                    token.Parameter = Convert.ToInt32(value, 16);
                    _index += 3;
                }
                else
                {
                    // Any other control symbol takes up only its own single character.
                    _index++;
                }
            }

            return token;
        }

        private RtfToken GetText()
        {
            // tokens are just plain text
            StringBuilder sb = new StringBuilder();

            while (_index < _rtf.Length)
            {
                char c = _rtf[_index];
                // Stops before a backslash or brace so the next GetToken handles it; CR and LF
                // inside a run are dropped.
                if (c == '\\' || c == '}' || c == '{')
                    break;
                if (c != '\r' && c != '\n')
                {
                    sb.Append(c);
                }
                _index++;
            }

            return new RtfToken(RtfTokenType.Text, sb.ToString());
        }
    }
}
