/*
 * Holds a fixed set of text-search options: the text or pattern, whole-word and case flags,
 * resolution on each axis, error tolerance and a regex flag, all set once by the constructor.
 */
namespace GrapeCity.Documents.Pdf
{
    internal class FindTextParams
    {
        private string _text;
        private bool _wholeWord;
        private bool _matchCase;
        private float _dpiX;
        private float _dpiY;
        private bool _ignoreErrors;
        private bool _regex;

        /// <summary>
        /// Unless given, resolution is 72 on both axes, errors are ignored and the text is matched
        /// literally.
        /// </summary>
        public FindTextParams(string text, bool wholeWord, bool matchCase, float dpiX = 72f, float dpiY = 72f, bool ignoreErrors = true, bool regex = false )
        {
            _text = text;
            _wholeWord = wholeWord;
            _matchCase = matchCase;
            _dpiX = dpiX;
            _dpiY = dpiY;
            _ignoreErrors = ignoreErrors;
            _regex = regex;
        }

        public bool Regex => _regex;
        public bool IgnoreErrors => _ignoreErrors;

        public string Text => _text;

        public bool WholeWord => _wholeWord;

        public bool MatchCase => _matchCase;

        public float DpiX => _dpiX;

        public float DpiY => _dpiY;

        /// <summary>
        /// Marks the pattern as a regular expression and always turns whole-word matching off.
        /// </summary>
        public static FindTextParams CreatRegex(string pattern, bool matchCase = false, float dpiX = 72f, float dpiY = 72f, bool ignoreErrors = true)
        {
            return new FindTextParams(pattern, false, matchCase, dpiX, dpiY, ignoreErrors, true);
        }
    }
}
