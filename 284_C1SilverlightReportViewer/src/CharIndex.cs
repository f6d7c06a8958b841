/*
 * Pairs an integer character ID with the text it stands for; the base type yields an empty string,
 * while the two-character index builds its text from a stored pair of chars.
 */
using System.Linq;

namespace C1.Silverlight.ReportViewer
{
    internal class CharIndexbase
    {
        public int CharID { get; set; }

        public virtual string UnicodeString
        {
            get
            {
                return string.Empty;
            }
        }
    }

    internal class DoubleCharsIndex : CharIndexbase
    {
        public DoubleChars DoubleChars { get; set; }

        public override string UnicodeString
        {
            get
            {
                // Joins the two chars in order, so Char1 'a' and Char2 'b' give "ab".
                return string.Concat(this.DoubleChars.Char1, this.DoubleChars.Char2);
            }
        }
    }

    internal struct DoubleChars
    {
        public char Char1 { get; set; }

        public char Char2 { get; set; }
    }
}
