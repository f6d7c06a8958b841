/*
 * Gives the VB Razor parser its character-level reading. A subclass sets Reader, then steps
 * through it with Peek and Read. ReadIgnoreCharacter skips whitespace, ReadText takes quoted
 * literals, and TryGetCorrectType turns argument text into typed values. The comment character and
 * the boolean spelling come from the abstract members.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;

namespace C1.Web.Mvc
{
    internal abstract class BaseMvcHtmlParser
    {
        /// <summary>
        /// Must be set before any read method runs; every helper here advances this same reader.
        /// </summary>
        protected TextReader Reader { get; set; }

        public virtual MVCControl GetControlSetting(string textHtml)
        {
            return null;
        }

        protected virtual void ReadIgnoreCharacter()
        {
            while (this.Reader.Peek() == '\t' || this.Reader.Peek() == '\n' || this.Reader.Peek() == '\r' || this.Reader.Peek() == ' ')
            {
                this.Reader.Read();
            }
        }

        protected virtual string ReadText(bool supportConnect = true)
        {
            // The first character read is taken as the quote, and seeing it again ends the
            // literal; the result keeps both quotes.
            var c = (char)this.Reader.Read();
            var resultBuilder = new StringBuilder();
            resultBuilder.Append(c);
            var quote = c;
            while (quote != this.Reader.Peek() && '\0' != c && this.Reader.Peek() != -1)
            {
                c = (char)this.Reader.Read();
                resultBuilder.Append(c);
                // A comment character aborts the literal: the rest of the line is consumed and an
                // empty string is returned.
                if (IsStartCommentLine(c))
                {
                    this.Reader.ReadLine();
                    return "";
                }
            }
            if (this.Reader.Peek() == quote)
            {
                resultBuilder.Append((char)this.Reader.Read());
            }
            if (supportConnect)
            {
                //for Html.Partial("a" + "b"), identify the " + " 
                if (this.Reader.Peek() == '+')
                {
                    this.Reader.Read();
                    return resultBuilder.Append(ReadText(supportConnect)).Append('"').ToString();
                }
            }
            return resultBuilder.ToString();
        }

        protected virtual dynamic TryGetCorrectType(string value)
        {

            if (value == null)
            {
                return string.Empty;
            }

            bool boolValue;
            // Booleans are tried before numbers, so "12" becomes 12.0 and text that is neither a
            // boolean nor a number stays a string.
            if (TryGetBoolean(value, out boolValue))
            {
                return boolValue;
            }

            double r;
            if (double.TryParse(value, out r))
            {
                return r;
            }
            return value;
        }

        protected abstract bool IsStartCommentLine(char c);

        protected abstract bool TryGetBoolean(string value, out bool boolValue);
    }
}
