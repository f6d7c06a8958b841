/*
 * Per-character data for PDF text rendering. CharObject holds metrics, paint, transform and
 * bounds, CharObjectF keys a character by its raw code bytes, and CharObjectT keys it by a CID
 * with a Unicode sequence. Descent is always stored as zero or negative. IsFarawayFromlastChar
 * uses bounding rectangles and character spacing to decide whether two adjacent characters are
 * separated.
 */
using System.Windows;
using System.Windows.Media;
using C1.Font;
using C1.Font.OpenType;

namespace C1.WPF.PdfViewer
{
    internal class CharObject : GlyphObject
    {
        private double descent;

        public virtual bool IsSpaceChar
        {
            get;
            set;
        }

        public virtual int CharID
        {
            get;
            set;
        }

        public virtual string UnicodeString
        {
            get;
            set;
        }

        public UIElement UIElement
        {
            get;
            set;
        }

        public double Width
        {
            get;
            set;
        }

        public double Tc
        {
            get;
            set;
        }

        public double Tw
        {
            get;
            set;
        }

        public double Ascent
        {
            get;
            set;
        }

        public double Descent
        {
            get
            {
                return this.descent;
            }
            set
            {
                // A positive descent is flipped, so both 200 and -200 are stored as -200, and
                // subtracting Descent later always adds height.
                if (value > 0)
                {
                    this.descent = -value;
                }
                else
                {
                    this.descent = value;
                }
            }
        }

        public bool IsFilled
        {
            get;
            set;
        }

        public bool IsStroked
        {
            get;
            set;
        }

        public Brush Stroke
        {
            get;
            set;
        }

        public double StrokeThickness
        {
            get;
            set;
        }

        public Brush Fill
        {
            get;
            set;
        }

        public Matrix TransformMatrix
        {
            get;
            set;
        }

        public double Trise
        {
            get;
            set;
        }

        public double Th
        {
            get;
            set;
        }

        public double AdvancedWidth
        {
            get;
            set;
        }

        public Rect BoundingRect
        {
            get;
            set;
        }

        public int Length
        {
            get
            {
                // A null UnicodeString counts as length 0.
                if (this.UnicodeString != null)
                {
                    return this.UnicodeString.Length;
                }
                return 0;
            }
        }

        public override string ToString()
        {
            return UnicodeString;
        }

        public bool IsFarawayFromlastChar(CharObject lastChar)
        {
            if (lastChar == null)
            {
                // With no previous char, nothing counts as faraway.
                return false;
            }
            double dif = 0;
            bool ret = false;
            
            // The gap is this char's left edge minus the previous char's right edge, less the
            // previous char's spacing Tc. A char is faraway when the gap exceeds 1.0 or when it
            // overlaps more than half the previous width: with previous right 10, Tc 0.2 and this
            // left 11.5, the gap is 1.3 and counts; with previous width 4, a gap of -2.5 is below
            // -2 and also counts.
            dif = this.BoundingRect.Left - lastChar.BoundingRect.Right;
            dif -= lastChar.Tc;
            ret = (dif > 1.0 || dif < (-lastChar.BoundingRect.Width / 2));
            
            return ret;
        }
    }

    internal class CharObjectF : CharObject
    {
        public CharIndex CharId
        {
            get;
            set;
        }

        public bool GlyphIndexFromCmap
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public override bool IsSpaceChar
        {
            get
            {
                // A char index with no bytes is never a space; otherwise only the single byte 32
                // counts as one.
                if(this.CharId.Bytes == null)
                {
                    return false;
                }
                return this.CharId.Bytes.Length == 1 && this.CharId.Bytes[0] == 32;
            }
        }

        public override int CharID
        {
            get { return CharId.ID; }
        }

        public override string UnicodeString
        {
            get { return base.UnicodeString; }
            set { base.UnicodeString = value; }
        }
    }

    internal class CharObjectT : CharObject
    {
        int _charID;
        string _unicodeString;

        public bool HasParseError { get; set; }
        public Matrix TransformMatrixForTextBlock { get; set; }
        public ushort[] Unicodes { get; set; }
        public char[] Chars { get; private set; }

        public override int CharID
        {
            get { return this._charID; }
        }

        public override string UnicodeString
        {
            get
            {
                // The string is built from Chars on the first read and cached; the constructor
                // resets it to empty after converting, so the first read does the build.
                if (string.IsNullOrEmpty(this._unicodeString))
                {
                    for (int i = 0; i < Chars.Length; i++)
                    {
                        this._unicodeString += Chars[i].ToString();
                    }
                }

                return this._unicodeString;
            }
        }

        public override bool IsSpaceChar
        {
            get {
                // Exactly one code unit equal to 32 counts as a space, unless the character failed
                // to parse.
                return (this.Unicodes.Length == 1 && this.Unicodes[0] == 32) && !HasParseError;
            }
        }

        public CharObjectT(int cid, ushort[] unicodes, bool hasParseError = false)
        {
            this._charID = cid;
            this.Unicodes = unicodes;
            this.HasParseError = hasParseError;
            this.UnicodesToChars();
            // Defaults are width 1, ascent 1000 and descent 0 until the font descriptor or width
            // table overrides them.
            this.Width = 1;
            this._unicodeString = "";
            this.Descent = 0.0;
            this.Ascent = 1000.0;
        }

        private void UnicodesToChars()
        {
            if (this.Unicodes == null)
            {
                return;
            }

            this.Chars = new char[this.Unicodes.Length];
            for (int i = 0; i < Unicodes.Length; i++)
            {
                // Any Hebrew letter (U+05D0 to U+05EA) in the sequence marks the whole char
                // right-to-left; this flag is never cleared here.
                SetIsRightToLeft(Unicodes[i]);

                // A carriage return leaves Chars[i] as '\0'; when it directly follows a tab (9),
                // its Unicodes entry is also rewritten to 32.
                if (this.Unicodes[i] == 13)
                {
                    int pre = i - 1;
                    if (pre > -1 && this.Unicodes[pre] == 9)
                    {
                        this.Unicodes[i] = 32;
                    } 
                }
                else
                {
                    Chars[i] = (char)this.Unicodes[i];
                }
            }
        }

        private void SetIsRightToLeft(int i)
        {
            if (0x05D0 <= i && i <= 0x05EA)
            {
                this.IsRightToLeft = true;
                return;
            }
        }

        public bool IsRightToLeft { get; set; }
    }
}
