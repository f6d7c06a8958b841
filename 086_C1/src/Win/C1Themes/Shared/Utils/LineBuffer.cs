using System;
using System.Text;

namespace C1.Win.C1Themes.Shared.Utils
{
    // Stores lines separated by CRs (\r) in a single StringBuilder and reads them back one at a time.
    // NOTE: This won't rebuild strings with embedded CRs (\r)
    // Doing it this way minimizes memory allocations
    internal class LineBuffer
    {
        private StringBuilder _builder;
        private string _current;
        /// <summary>
        /// Starts one before the first character so the first MoveNextLine increment lands on index
        /// 0; after each line it rests on the CR that ended it.
        /// </summary>
        private int _start = -1;

        public LineBuffer()
        {
            _builder = new StringBuilder();
        }

        public LineBuffer(string content)
        {
            _builder = new StringBuilder(content);
        }

        public string GetText()
        {
            return _builder.ToString();
        }

        public void AppendLine(string value)
        {
            // The separator goes before every line but the first, so the buffer never ends with a
            // CR; appending a null or empty first line leaves the buffer empty and the next
            // separator is skipped.
            if (_builder.Length > 0)
            {
                _builder.Append('\r');
            }
            if (value != null) // Handle nulls, append nothing, not the string "null"
            {
                _builder.Append(value);
            }
        }

        public bool MoveNextLine()
        {
            if (_start >= _builder.Length)
            {
                _current = null;
                return false;
            }

            // Steps past the CR that ended the previous line, or from -1 to 0 on the first call.
            _start++;

            int origStart = _start;

            while (_start < _builder.Length && _builder[_start] != '\r')
            {
                _start++;
            }

            // An empty line yields String.Empty rather than null, so callers can tell an empty
            // line from the end of the buffer.
            if (origStart == _start)
            {
                _current = String.Empty; // Just handle multiple consecutive CRs, don't return null
                return true;
            }

            _current = _builder.ToString(origStart, _start - origStart);
            return true;
        }

        public string Line
        {
            get { return _current; }
        }
    }
}
