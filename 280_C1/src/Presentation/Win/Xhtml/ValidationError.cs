using System;
using System.Text.RegularExpressions;

namespace Presentation.Win.Xhtml
{
    internal class ValidationError
    {
        private const string errorResourceNamePrefix = "C1ValidateError_";

        public readonly ParseMode Severity;
        public readonly string Message;
        public readonly int ErrorCode;
        public readonly int Column;
        public readonly string Id;

        private object userData;

        public object GetTag()
        {
            return userData;
        }

        public void SetTag(object value)
        {
            userData = value;
        }

        static private readonly Regex strippedErrorMessageRE = new Regex(@"(?<message>.*)\s+Line\s+\d+\s*,\s*position\s+\d+", RegexOptions.Compiled);
        /// <summary>
        /// Shared across all instances and never reset, so each error gets the next number in the
        /// process, e.g. C1ValidateError_1, C1ValidateError_2; the increment is not thread-safe.
        /// </summary>
        static int errorsCount = 1;

        public ValidationError(ParseMode error, string message, int nLine, int nCol, int nOffset)
        {
            // Generate the resource name. 
            // This helps specific product to add the error explanation and resolution.
            Id = errorResourceNamePrefix + errorsCount;
            errorsCount++;

            // Error type
            this.Severity = error;

            // Remove any earning and trailing quote characters if any.
            message = Sgml.Sgml.StripQuotes(message);

            string s = message;
            // If the message contains Sgml message files lineinfo in it remove that lineinfo so that
            // we can be sure that we don't show invalid error line info.
            if (nLine > 0)
            {
                // Strips a trailing "Line n, position m" from the text, since line and column are
                // carried in separate fields.
                Match m = strippedErrorMessageRE.Match(message);
                if (m.Success)
                {
                    s = m.Groups["message"].Value.Trim();
                }
            }
            this.Message = s;

            // Line and column info 
            this.ErrorCode = nLine;
            // Only on the first line is the offset subtracted; if that goes negative, e.g. nCol 3
            // and nOffset 5, the raw column 3 is kept.
            int npos = nLine == 1 ? nCol - nOffset : nCol;
            if (npos < 0)
                npos = nCol;
            this.Column = npos;
        }
    }

}
