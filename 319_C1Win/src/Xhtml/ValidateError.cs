using System;
using System.Text.RegularExpressions;
using System.Xml.Schema;

namespace C1.Win.Xhtml
{
    /// <summary>
    /// Validate error type.
    /// </summary>
    internal class ValidateError
    {
        /// <summary>
        /// Prefix for ids that are unique within the process, e.g. "C1ValidateError_1", then
        /// "C1ValidateError_2".
        /// </summary>
        private const string _StartTag = "C1ValidateError_";
        private static int _ID = 1;

        /// <summary>
        /// Type of validation error.
        /// </summary>
        public readonly ValidateErrorType ErrorType;
        /// <summary>
        /// Error message of validation error.
        /// </summary>
        public readonly string Message;
        /// <summary>
        /// Line in text where error is found.
        /// </summary>
        public readonly int Line;
        /// <summary>
        /// Column in text where error is found.
        /// </summary>
        public readonly int Column;
        /// <summary>
        /// ID of validation error.
        /// </summary>
        public readonly string ID;

        private object _tag;
        /// <summary>
        /// Contains anything sets from outer code if needed.
        /// </summary>
        public object Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value;
            }
        }

        private static readonly Regex _expMessage =
            new Regex(@"(?<message>.*)\s+Line\s+\d+\s*,\s*position\s+\d+", RegexOptions.Compiled);

        /// <summary>
        /// Create a validate error snapshot instance.
        /// </summary>
        /// <param name="errorType">Type of validation error.</param>
        /// <param name="message">Error message of validation error.</param>
        /// <param name="line">Line in text where error is found.</param>
        /// <param name="column">Column in text where error is found.</param>
        /// <param name="dtdOffset">Offset of DTD tag before document start.</param>
        public ValidateError(ValidateErrorType errorType, string message, int line, int column, int dtdOffset)
        {
            ID = _StartTag + _ID.ToString();
            // The counter is static and is not synchronized, so errors created on several threads
            // at once may share an id.
            _ID++;
            ErrorType = errorType;

            message = Sgml.Entity.GetValidString(message);

            //remove line and column
            string validMsg = message;
            // The position suffix is stripped from the message only when a line is known; the
            // message must end in "Line n, position m" for it to be removed.
            if (line > 0)
            {
                Match match = _expMessage.Match(message);
                if (match.Success)
                    validMsg = match.Groups["message"].Value.Trim();
            }
            Message = validMsg;

            Line = line;
            // The DTD text comes before the document on its first line, so only first-line columns
            // are shifted: column 50 with offset 20 gives 30. A negative result keeps the original
            // column.
            int pos = (line == 1 ? column - dtdOffset : column);
            if (pos < 0)
                pos = column;
            Column = pos;
        }
    }
}
