/*
 * Provides the shared reading steps for parsers that turn a control's builder text into MVCControl
 * settings. BaseHtmlParser holds the StringReader that every derived parser reads from, and it
 * converts raw argument tokens into int, double or bool values. BaseMvcHtmlParser adds helpers
 * that skip whitespace, read quoted literals and detect line comments. A derived parser must
 * assign Reader before it calls any helper, because all the helpers read from that one shared
 * position.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace C1.Web.Mvc
{
    internal abstract class BaseHtmlParser
    {
        /// <summary>
        /// Shared cursor over the text being parsed. Each helper below moves it forward, so helpers
        /// must be called in the order the tokens appear.
        /// </summary>
        public StringReader Reader;

        public abstract MVCControl GetControlSetting(string textHtml);

        /// <summary>
        /// Returns an int, a double, a bool or the original string. For example, "42" gives int 42,
        /// "1e3" gives 1000.0 and "3.5" gives 3.5. "true" gives a bool. "99999999999" overflows
        /// int.TryParse and "Model.X" is neither numeric nor boolean, so both come back as the same
        /// string. Null or empty input is returned unchanged.
        /// </summary>
        protected object TryGetCorrectType(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var ch = value[0];
                if (ch == '-' || ch == '.' || char.IsDigit(ch))
                {
                    // The view's code writes numbers in the invariant form.
                    if (value.Contains(".") || value.Contains("e") || value.Contains("E") || value.Contains("+"))
                    {
                        if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var dRs))
                        {
                            return dRs;
                        }
                    }
                    else if (int.TryParse(value, out var iRs))
                    {
                        return iRs;
                    }

                }
                else
                {
                    if (this.TryGetBoolean(value, out var boolValue))
                    {
                        return boolValue;
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Matching is ordinal and case-sensitive, so "True" or "FALSE" fails and stays a string in
        /// TryGetCorrectType.
        /// </summary>
        protected virtual bool TryGetBoolean(string value, out bool boolValue)
        {
            if (value.Equals("true", StringComparison.Ordinal))
            {
                boolValue = true;
                return true;
            }

            if (value.Equals("false", StringComparison.Ordinal))
            {
                boolValue = false;
                return true;
            }

            boolValue = false;
            return false;
        }
    }

    internal abstract class BaseMvcHtmlParser : BaseHtmlParser
    {
        protected void ReadIgnoreCharacter()
        {
            while (true)
            {
                // At end of input Peek returns -1, which casts to char 65535. That value is not
                // whitespace, so the loop stops there.
                var resChar = (char)Reader.Peek();
                if (resChar == ' ' || resChar == '\r' || resChar == '\n' || resChar == '\t')
                {
                    Reader.Read();
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Reads a literal whose first character, consumed here, is the delimiter, and returns it
        /// with both delimiters kept. With escaping on, \r, \n and \t become control characters and
        /// any other escaped character is copied as is, so an escaped quote is added without ending
        /// the literal. With shouldEscape false, a backslash is ordinary text.
        /// </summary>
        protected string ReadText(bool shouldEscape = true)
        {
            char temp;
            StringBuilder str = new StringBuilder();

            char section = (char)Reader.Read();
            bool isInEscapeMode = false;
            str.Append(section);

            while (true)
            {
                var read = Reader.Read();
                temp = (char)read;

                // An unterminated literal ends the input (Read returns -1).
                if (read == -1 || temp == '\0')
                {
                    throw new FormatException("Invalid setting text is input.");
                }

                if (isInEscapeMode)
                {
                    switch (temp)
                    {
                        case 'r':
                            str.Append('\r');
                            break;
                        case 'n':
                            str.Append('\n');
                            break;
                        case 't':
                            str.Append('\t');
                            break;
                        default:
                            str.Append(temp);
                            break;
                    }
                    isInEscapeMode = false;
                    continue;
                }

                if (temp == '\\' && shouldEscape)
                {
                    isInEscapeMode = true;
                }
                else
                {
                    if (temp == section)
                    {
                        str.Append(section);
                        break;
                    }
                    str.Append(temp);
                }
            }
            return str.ToString();
        }

        /// <summary>
        /// Takes the character just read and peeks at the next one. It reports true only for the
        /// pair // and does not consume the second slash.
        /// </summary>
        protected virtual bool IsStartCommentLine(char c)
        {
            var resChar = (char)Reader.Peek();
            if (c == '/' && resChar == '/')
            {
                return true;
            }

            return false;
        }
    }
}
