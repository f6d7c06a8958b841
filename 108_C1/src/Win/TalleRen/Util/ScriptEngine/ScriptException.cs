/*
 * Builds the script error text once, at construction, and serves it through the overridden Message
 * property. Each constructor first passes its message through C1Localizer.GetString. One
 * constructor then fills the {0} placeholder with the token, and another appends a suffix giving
 * the token and its position.
 */
using System;
using Metafile.Util.Localization;

namespace C1.Win.TalleRen.Util.ScriptEngine
{
	/// <summary>
	/// Exceptions thrown by the script parser.
	/// </summary>
    internal class ScriptException : Exception
    {
        private string _message;

        public ScriptException(string message)
        {
            _message = C1Localizer.GetString(message);
        }
        public ScriptException(string message, string tok)
        {
            message = C1Localizer.GetString(message);
            _message = string.Format(message, tok);
        }
        public ScriptException(string message, string tok, int line, int col)
        {
            message = C1Localizer.GetString(message);
            // An empty token gets the shorter suffix, which reports only the line and column.
            if (tok.Length > 0)
            {
                string nearFormat = C1Localizer.GetString(" (near '{0}' at line {1}, column {2})");
                message += string.Format(nearFormat, tok, line, col);
            }
            else
            {
                string positionFormat = C1Localizer.GetString(" (at line {0}, column {1})");
                message += string.Format(positionFormat, line, col);
            }
            _message = message;
        }

        /// <summary>
        /// The base constructor receives no message, so this override supplies the text built
        /// above.
        /// </summary>
        public override string Message
        {
            get
            {
                return _message;
            }
        }
    }
}
