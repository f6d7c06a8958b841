/*
 * Packs a sequence of strings into one carriage-return-separated string and reads them back in
 * order. Add appends entries to the shared StringBuilder, GetData returns the packed text, and the
 * string constructor loads such text for reading. Next walks that text forward with _pos and
 * leaves each entry in Value until it returns false.
 */
using System.Linq;
using System.Text;

namespace C1.Win.C1Themes.Shared.Utils
{
    internal class ValuesStore
    {
        private StringBuilder _sb;
        private string _value;
        /// <summary>
        /// Index of the separator before the next entry. -1 lets the first Next start reading at
        /// index 0.
        /// </summary>
        private int _pos = -1;
        private bool _hasEntries;

        public ValuesStore()
        {
            _sb = new StringBuilder();
        }

        public ValuesStore(string data)
        {
            _sb = new StringBuilder(data);
        }

        public string GetData()
        {
            return _sb.ToString();
        }

        public void Add(string s)
        {
            // No separator before the first entry. Every later entry gets one, even when the
            // earlier entries were empty, so an empty or null first entry keeps its place.
            if (_sb.Length > 0 || _hasEntries)
            {
                _sb.Append("\r");
            }
            _hasEntries = true;
            if (s != null)
            {
                _sb.Append(s);
            }
        }

        public bool Next()
        {
            if (_pos >= _sb.Length)
            {
                _value = null;
                return false;
            }

            _pos++;
            int valStart = _pos;
            while (_pos < _sb.Length && _sb[_pos] != '\r')
            {
                _pos++;
            }

            // Adjacent separators or an empty store give an empty entry: for "a\r\rb", Next yields
            // "a", "", "b" and then false.
            if (valStart == _pos)
            {
                _value = string.Empty;
                return true;
            }

            _value = _sb.ToString(valStart, _pos - valStart);
            return true;
        }

        public string Value
        {
            get
            {
                return _value;
            }
        }
    }
}
