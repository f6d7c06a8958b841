/*
 * Splits an RTF string into tokens one at a time. GetToken skips line breaks, tabs and NUL
 * characters, then returns a group start or end, a keyword or control symbol from GetKeyword, a
 * run of text from GetText, or Eof at the end of input. All methods share one read position and
 * one brace depth, which advance as tokens are read; PeekToken reads ahead and then restores both.
 */
namespace C1.Xaml.RichTextBox.Documents {

    class RtfParser {

        string _rtf;
        /// <summary>
        /// _index is the read position in _rtf; _level rises at each '{' and falls at each '}',
        /// giving the current group depth.
        /// </summary>
        int _index, _level;

        public string Rtf {
            get { return _rtf; }
        }

        public int Index {
            get { return _index; }
        }

        public RtfParser(string rtf) {
            _rtf = rtf;
        }

        public RtfToken GetToken() {
            while (_index < _rtf.Length) {
                var ch = _rtf[_index];
                if (ch != '\r' && ch != '\n' && ch != '\t' && ch != 0)
                    break;
                _index++;
            }
            if (_index >= _rtf.Length)
                return new RtfToken(RtfTokenType.Eof);
            switch (_rtf[_index]) {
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

        public RtfToken PeekToken() {
            var index = _index;
            var level = _level;
            var tok = GetToken();
            _index = index;
            _level = level;
            return tok;
        }

        public int Level {
            get { return _level; }
        }

        /// <summary>
        /// Called with _index on a backslash. For \fs24 followed by a space, Value is "fs",
        /// Parameter is 24 and the space is consumed as the delimiter. An escaped backslash or
        /// brace becomes a one-character Text token, and any other character becomes a Control
        /// token.
        /// </summary>
        RtfToken GetKeyword() {
            RtfToken tok;
            _index++;
            var ch = _rtf[_index];
            if (char.IsLetter(ch) || ch == '*') {
                var idx = _index;
                _index++;
                while (_index < _rtf.Length && char.IsLetter(_rtf, _index))
                    _index++;
                tok = new RtfToken(RtfTokenType.Keyword, _rtf.Substring(idx, _index - idx));
                if (_index < _rtf.Length) {
                    ch = _rtf[_index];
                    if (char.IsDigit(ch) || ch == '-') {
                        tok.HasParameter = true;
                        idx = _index;
                        _index++;
                        while (_index < _rtf.Length && char.IsDigit(_rtf, _index))
                            _index++;
                        // A leading '-' stays in the substring, so int.Parse yields a negative
                        // parameter, as in \li-360.
                        tok.Parameter = int.Parse(_rtf.Substring(idx, _index - idx));
                        if (_index - idx == 5 && _rtf[_index] == '\n')
                            _index++;
                    }
                }
                if (_index < _rtf.Length && char.IsWhiteSpace(_rtf, _index))
                    _index++;
                if (tok.Value == "u" && _index < _rtf.Length) {
                    // Unicode, continue processing the text/code (see '\uc' command): the
                    // fallback follows the delimiter.
                    if (_rtf[_index] == '\\') {
                        // The fallback token, such as a \' hex escape, is read and discarded.
                        GetToken();
                    } else {
                        _index++;
                    }
                }
            } else if (ch == '\\' || ch == '{' || ch == '}') {
                _index++;
                tok = new RtfToken(RtfTokenType.Text, ch.ToString());
            } else {
                tok = new RtfToken(RtfTokenType.Control, ch.ToString());
                // For \'41 the two hex digits give Parameter 65, and the index moves past the
                // quote and both digits.
                if (tok.Value == "'") {
                    var hex = _rtf.Substring(_index + 1, 2);
                    tok.HasParameter = true;
                    tok.Parameter = System.Convert.ToInt32(hex, 16);
                    _index += 3;
                } else {
                    _index++;
                }
            }
            return tok;
        }

        /// <summary>
        /// CR and LF inside the run are dropped but tabs are kept, since GetToken skips tabs only
        /// before a token starts.
        /// </summary>
        RtfToken GetText() {
            var sb = new System.Text.StringBuilder();
            while (_index < _rtf.Length) {
                var ch = _rtf[_index];
                if (ch == '\\' || ch == '{' || ch == '}')
                    break;
                if (ch != '\r' && ch != '\n')
                    sb.Append(ch);
                _index++;
            }
            return new RtfToken(RtfTokenType.Text, sb.ToString());
        }
    }
}
