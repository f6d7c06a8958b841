// Written from its callers (PdfTextPage, PdfTextline, PdfWord, CharObjectT, CharObjectF, PdfFont, TextState): the reader's base for one
// character of page text, with its code, Unicode text, metrics and box on the page. No part declares it for this library.
using C1.Win.Interop;

namespace C1.TorveRex.Reader
{
    /// <summary>
    /// One character read from a page: its text, its box on the page and the text state values that word and line
    /// splitting use.
    /// </summary>
    internal class CharObject
    {
        private double _descent;
        private string _unicodeString;

        public virtual bool IsSpaceChar
        {
            get { return UnicodeString == " "; }
        }

        public virtual int CharID
        {
            get { return 0; }
        }

        public virtual string UnicodeString
        {
            get { return _unicodeString; }
            set { _unicodeString = value; }
        }

        public double Width { get; set; }

        /// <summary>The character spacing (Tc) in force when the character was shown.</summary>
        public double Tc { get; set; }

        public double Tw { get; set; }

        /// <summary>
        /// Horizontal scaling in percent (100: none).
        /// </summary>
        public double Th { get; set; }

        public double FontSize { get; set; }

        /// <summary>
        /// The glyph of the font program that draws the character, and its advance width per unit of font size.
        /// </summary>
        public ushort GlyphIndex { get; set; }

        public double AdvancedWidth { get; set; }

        public double Ascent { get; set; }

        /// <summary>Kept at zero or below: 200 and -200 are both stored as -200.</summary>
        public double Descent
        {
            get { return _descent; }
            set { _descent = value > 0 ? -value : value; }
        }

        public Rect BoundingRect { get; set; }

        /// <summary>The length of the Unicode text; none counts as 0.</summary>
        public int Length
        {
            get { return UnicodeString != null ? UnicodeString.Length : 0; }
        }

        public override string ToString()
        {
            return UnicodeString;
        }

        /// <summary>
        /// The gap from the previous character's right edge, less its Tc, is over 1 unit, or the two overlap by more
        /// than half the previous width. No previous character is never far.
        /// </summary>
        public bool IsFarawayFromlastChar(CharObject lastChar)
        {
            if (lastChar == null)
            {
                return false;
            }
            double dif = BoundingRect.Left - lastChar.BoundingRect.Right - lastChar.Tc;
            return dif > 1.0 || dif < -lastChar.BoundingRect.Width / 2;
        }
    }
}
