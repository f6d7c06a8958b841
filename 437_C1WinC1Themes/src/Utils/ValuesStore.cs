using System;
using System.ComponentModel;
using System.Text;

namespace C1.Win.C1Themes.Utils
{
    /// <summary>
    /// Stores multiple C1Theme values and allows to iterate among them.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ValuesStore
    {
        /// <summary>
        /// Values are separated by '\r', so a value containing '\r' splits into two on reading.
        /// </summary>
        private StringBuilder _data;
        private string _currentComponent;
        /// <summary>
        /// -1 means before the first value; Next adds one to step past the separator.
        /// </summary>
        private int _currentPos = -1;
        private bool _hasValues;

        /// <summary>
        /// Constructs a new instance of <see cref="ValuesStore"/>.
        /// </summary>
        public ValuesStore()
        {
            _data = new StringBuilder();
        }

        /// <summary>
        /// Constructs a new instance of <see cref="ValuesStore"/>.
        /// </summary>
        /// <param name="data">Comma-separated string with values.</param>
        public ValuesStore(string data)
        {
            _data = new StringBuilder(data);
        }

        /// <summary>
        /// Gets a string with all previously saved data.
        /// </summary>
        /// <returns></returns>
        public string GetData()
        {
            return _data.ToString();
        }

        /// <summary>
        /// Appends a new value to the store.
        /// </summary>
        /// <param name="s"></param>
        public void Add(string s)
        {
            // The separator is added even for a null value, so null is stored as an empty entry
            // and reads back as "", also when it is the first value.
            if (_data.Length > 0 || _hasValues)
                _data.Append("\r");
            _hasValues = true;
            if (s != null)
                _data.Append(s);
        }

        /// <summary>
        /// Advances to the next value.
        /// </summary>
        /// <returns></returns>
        public bool Next()
        {
            // Examples: "a\r\rb" yields "a", "", "b". Empty data yields one "" and then false.
            if (_currentPos >= _data.Length)
            {
                _currentComponent = null;
                return false;
            }

            _currentPos++;

            int startPos = _currentPos;
            while (_currentPos < _data.Length &&
                _data[_currentPos] != '\r')
                _currentPos++;

            if (startPos == _currentPos)
            {
                _currentComponent = String.Empty;
                return true;
            }

            _currentComponent = _data.ToString(startPos, _currentPos - startPos);
            return true;
        }

        /// <summary>
        /// Gets the current value.
        /// </summary>
        public string Value
        {
            get { return _currentComponent; }
        }
    }
}
