/*
 * Models one decoded character of text. CharObject carries the metrics, brushes, matrix and
 * bounding box used to draw and place text, and tests whether it sits apart from the char before
 * it. CharObjectF identifies its char by a CharIndex of raw code bytes, while CharObjectT builds
 * its characters from a ushort array of code units given at construction. CharIndex keeps a char
 * code's bytes together with its integer ID.
 */
using System;
using System.Linq;
using Windows.UI;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using C1.Font;
using C1.Font.Shape;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media.Imaging;
using Media = Windows.UI.Xaml.Media;
using Windows.Foundation;
using Windows.Storage.Streams;
using Windows.Storage;
using System.Text;


namespace C1.Xaml.PdfViewer
{
    internal class CharObject : GlyphObject
    {
        double descent = 0;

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

        /// <summary>
        /// Stored as non-positive: the setter given 200 keeps -200, and -200 stays -200.
        /// </summary>
        public double Descent
        {
            get
            {
                return this.descent;
            }
            set
            {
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

        public Media.Brush Stroke
        {
            get;
            set;
        }

        public double StrokeThickness
        {
            get;
            set;
        }

        public Media.Brush Fill
        {
            get;
            set;
        }

        public Media.Matrix TransformMatrix
        {
            get;
            set;
        }

        public double Trise { get; set; }
        public double Th { get; set; }

        /// <summary>
        /// AdvancedWidth=Width+Tw+Tc 
        /// AdvancedWidth=base.x-Prev.x
        /// </summary>
        public double AdvancedWidth { get; set; }
        public Rect BoundingRect { get; set; }



        /// <summary>
        /// Counts the UTF-16 code units of UnicodeString, or 0 when it is null.
        /// </summary>
        public int Length
        {
            get
            {
                if (this.UnicodeString != null)
                    return this.UnicodeString.Length;
                return 0;
            }
        }

        public override string ToString()
        {
            return UnicodeString;
        }



        /// <summary>
        /// The gap is this char's left edge minus the last char's right edge and its Tc. Far means
        /// a gap over 1, or an overlap deeper than half the last char's width. E.g. last right 100,
        /// Tc 0.5, width 10: left 102 gives 1.5, far; left 96 gives -4.5, near; left 94 gives -6.5,
        /// far. A null last char is never far.
        /// </summary>
        public bool IsFarawayFromlastChar(CharObject lastChar)
        {
            if (lastChar == null)
                return false;
            
            var offset = this.BoundingRect.Left - lastChar.BoundingRect.Right;
            offset -= lastChar.Tc;

            var result = offset > 1
                || offset < (-lastChar.BoundingRect.Width / 2);
            return result;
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

        /// <summary>
        /// True only for a single code byte equal to 0x20; a CharIndex with no bytes is never a
        /// space.
        /// </summary>
        public override bool IsSpaceChar
        {
            get
            {
                if (CharId.Bytes == null)
                    return false;
                return CharId.Bytes.Length == 1 && CharId.Bytes[0] == 0x20;
            }
        }

        public override int CharID
        {
            get
            {
                return CharId.ID;
            }
        }

        public override string UnicodeString
        {
            get
            {
                return base.UnicodeString;
            }
            set
            {
                base.UnicodeString = value;
            }
        }
    }

    internal class CharObjectT : CharObject
    {
        int _charID;
        string _unicodeString;

        public bool HasParseError
        {
            get;
            set;
        }

        public Media.Matrix TransformMatrixForTextBlock { get; set; }

        public ushort[] Unicodes
        {
            get;
            set;
        }

        public char[] Chars
        {
            get;
            private set;
        }

        public override int CharID
        {
            get
            {
                return _charID;
            }
        }

        /// <summary>
        /// Built lazily from Chars on the first read while the cached string is empty, then reused.
        /// Each char is appended, so a '\0' left in Chars also adds a character.
        /// </summary>
        public override string UnicodeString
        {
            get
            {
                if (string.IsNullOrEmpty(_unicodeString))
                {
                    for (int i = 0; i < Chars.Length; i++)
                        _unicodeString += Chars[i].ToString();
                }

                return _unicodeString;
            }
        }


        /// <summary>
        /// With HasParseError set, even a lone 0x20 is not reported as a space.
        /// </summary>
        public override bool IsSpaceChar
        {
            get
            {
                return Unicodes.Length == 1
                    && Unicodes[0] == 0x0020
                    && !HasParseError; //出错时尽量转为实际字符
            }
        }

        /// <summary>
        /// Chars and IsRightToLeft are derived right here, before the default width of 1, ascent
        /// 1000 and descent 0 are set.
        /// </summary>
        public CharObjectT(int cid, ushort[] unicodes, bool hasParseError = false)
        {
            this._charID = cid;
            this.Unicodes = unicodes;
            this.HasParseError = hasParseError;
            this.UnicodesToChars();
            this.Width = 1;
            this._unicodeString = "";
            this.Descent = 0;
            this.Ascent = 1000;
        }

        /// <summary>
        /// A null Unicodes leaves Chars null. Code 13 is never copied, so its Chars slot stays
        /// '\0'. When the code before it is 9, that Unicodes entry becomes 32, and since the array
        /// is shared, the caller's array changes too. E.g. {9, 13} ends as Unicodes {9, 32} and
        /// Chars {'\t', '\0'}.
        /// </summary>
        private void UnicodesToChars() {
            if (Unicodes == null) {
                return;
            }
            Chars = new char[Unicodes.Length];
            for (int i = 0; i < Unicodes.Length; i++)
            {
                SetIsRightToLeft(Unicodes[i]);
                if (Unicodes[i] == 13)
                {
                    int next = i - 1;
                    if (next > -1 && Unicodes[next] == 9) {
                        Unicodes[i] = 32;
                    }
                    continue;
                }
                Chars[i] = (char)Unicodes[i];
            }


        }
        /// <summary>
        /// Only ever sets the flag, for code points 0x5D0 through 0x5EA; once one such code is
        /// seen, it stays true.
        /// </summary>
        void SetIsRightToLeft(int i) {
            if (0x5d0 <= i && i <= 0x5ea) {
                IsRightToLeft = true;
            }
        }
        public bool IsRightToLeft { get; set; }
    }



    /// <summary>
    /// 一个char code可能需要多个字节来表示该字符。
    /// </summary>
    internal class CharIndex
    {
        public CharIndex() { }
        /// <summary>
        /// ID comes from Util.GetInt over the same bytes.
        /// </summary>
        public CharIndex(byte[] bytes)
        {
            this.Bytes = bytes;
            this.ID = Util.GetInt(bytes);
        }
        public CharIndex(byte b)
        {
            this.Bytes = new byte[] { b };
            this.ID = b;
        }
        /// <summary>
        /// Bytes are always stored high byte first whatever the platform endianness, so 0x1234
        /// gives {0x12, 0x34}.
        /// </summary>
        public CharIndex(ushort us)
        {

            if (BitConverter.IsLittleEndian)
            {
                Bytes = BitConverter.GetBytes(us).Reverse().ToArray();
            }
            else
            {
                Bytes = BitConverter.GetBytes(us);
            }
            this.ID = us;
        }


        public byte[] Bytes
        {
            get;
            private set;
        }

        public int ID
        {
            get;
            private set;
        }

        /// <summary>
        /// True only when Bytes is null, as after the parameterless constructor.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return this.Bytes == null;
            }
        }
    }
}
