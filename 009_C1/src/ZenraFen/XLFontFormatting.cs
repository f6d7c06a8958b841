using System;
using System.Drawing;

namespace C1.ZenraFen
{
    /// <summary>
    /// Represents the formatting of the font for the result of a
    /// <see cref="XLConditionalFormattingRule"/>.
    /// </summary>
    public sealed class XLFontFormatting
    {
        #region Fields (12)

        /// <summary>
        /// Holds the raw 64-byte name block read from the file, kept apart from _name so that a
        /// save writes back the bytes that were loaded.
        /// </summary>
        private byte[] _fontName = null;
        private string _name;
        private int _height;
        private int _weight;
        private XLFontScript _script = XLFontScript.None;
        private XLFontScript _escapement = XLFontScript.None;
        private XLUnderlineStyle _underline = XLUnderlineStyle.None;
        private XLUnderlineStyle _underlineMod = XLUnderlineStyle.None;
        private int _weightMod = 0;
        private Color _fontColor;
        private cfFontOptions _options = 0;
        private cfOptionMarks _marks;

        #endregion

        #region ctors

        /// <summary>
        /// Creates a new instance of the <see cref="XLFontFormatting"/> class.
        /// </summary>
        public XLFontFormatting()
        {
            // A height of -1 is the default and is written to the file unchanged by Save.
            FontHeight = -1;
            FontWeight = 400;
            // Marks starts with these flags set and is then overwritten by Load from the file.
            Marks = cfOptionMarks.fontAlc |
                cfOptionMarks.fontBorder | cfOptionMarks.fontShadow |
                cfOptionMarks.fontData1 | cfOptionMarks.fontData2;
        }

        #endregion

        #region Properties (15)

        /// <summary>
        /// Gets or sets the name of the font.
        /// </summary>
        internal string FontName
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets or sets the height of the font (in twips = 1/20 of a point).
        /// </summary>
        public int FontHeight
        {
            get { return _height; }
            set { _height = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the font is a subscript or superscript.
        /// </summary>
        public XLFontScript Escapement
        {
            get { return _script; }
            set { _script = value; }
        }

        /// <summary>
        /// Gets or sets the underline style for the font.
        /// </summary>
        public XLUnderlineStyle Underline
        {
            get { return _underline; }
            set { _underline = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the font is a subscript or superscript.
        /// </summary>
        internal XLFontScript EscapementModified
        {
            get { return _escapement; }
            set { _escapement = value; }
        }

        /// <summary>
        /// Gets or sets the underline style for the font.
        /// </summary>
        internal XLUnderlineStyle UnderlineModified
        {
            get { return _underlineMod; }
            set { _underlineMod = value; }
        }

        /// <summary>
        /// Gets or sets the weight of the font.
        /// </summary>
        public int FontWeight
        {
            get { return _weight; }
            set { _weight = value; }
        }

        /// <summary>
        /// Gets or sets the weight of the font.
        /// </summary>
        internal int FontWeightModified
        {
            get { return _weightMod; }
            set { _weightMod = value; }
        }
        
        /// <summary>
        /// Gets or sets the color of the font.
        /// </summary>
        public System.Drawing.Color FontColor
        {
            get { return _fontColor; }
            set { _fontColor = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the font should be bold.
        /// </summary>
        public bool Bold
        {
            // Any weight of 700 or more counts as bold, but setting the property stores exactly
            // 700 or 400, so a weight such as 900 becomes 400 once Bold is set to false.
            get { return FontWeight >= 700; }
            set { FontWeight = value ? 700 : 400; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the font should be italic.
        /// </summary>
        public bool Italic
        {
            get { return (Options & cfFontOptions.Posture) != 0; }
            set { Options = value ? Options | cfFontOptions.Posture : Options & ~cfFontOptions.Posture; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the font should be strikeout.
        /// </summary>
        public bool Strikeout
        {
            get { return (Options & cfFontOptions.Cancellation) != 0; }
            set { Options = value ? Options | cfFontOptions.Cancellation : Options & ~cfFontOptions.Cancellation; }
        }

        /// <summary>
        /// Always returns a 64-byte buffer. When nothing was loaded a fresh zeroed array is
        /// returned and not stored. A stored buffer of any other length is replaced by a copy cut
        /// or padded to 64 bytes.
        /// </summary>
        private byte[] NameBuffer
        {
            get
            {
                if (_fontName == null)
                    return new byte[64];
                if (_fontName.Length != 64)
                {
                    byte[] buf = _fontName;
                    _fontName = new byte[64];
                    Array.Copy(buf, 0, _fontName, 0, Math.Min(64, buf.Length));
                }
                return _fontName;
            }
            set { _fontName = value; }
        }
        
        private cfFontOptions Options
        {
            get { return _options; }
            set { _options = value; }
        }

        private cfOptionMarks Marks
        {
            get { return _marks; }
            set { _marks = value; }
        }
        
        #endregion
        
        internal void Load(BiffReader br)
        {
            // The read order here must match the write order in Save field for field, because the
            // record has no tags.
            NameBuffer = br.ReadBytes(64);
            FontHeight = br.ReadInt32();
            // Only the low byte of the 32-bit options field is kept, so any higher option bits are
            // dropped.
            Options = (cfFontOptions)(byte)br.ReadInt32();
            FontWeight = br.ReadUInt16();

            int escapement = br.ReadUInt16();
            int underline = br.ReadInt32();
            // Values outside 0..9, including the 0xFF that Save writes for None, fall back to
            // None.
            Escapement = (escapement < 0 || escapement > 9) ? XLFontScript.None : (XLFontScript)(byte)escapement;
            Underline = (underline < 0 || underline > 9) ? XLUnderlineStyle.None : (XLUnderlineStyle)(byte)underline;
            int rawColor = br.ReadInt32();
            br.ReadInt32(); // reserved
            
            Marks = (cfOptionMarks)(byte)br.ReadInt32();
            
            // A negative palette index stands for no color and becomes transparent white, which
            // Save turns back into -1 through IsTransparent.
            if (rawColor >= 0)
                FontColor = XLStyle.ColorFromIndex(rawColor);
            else
                FontColor = Color.FromArgb(0, 255, 255, 255);
            
            // The three modified fields are read without any range check, so unknown values pass
            // straight into the enums.
            EscapementModified = (XLFontScript)br.ReadUInt32();
            UnderlineModified = (XLUnderlineStyle)br.ReadInt32();
            FontWeightModified = br.ReadInt32();
            br.ReadInt32(); // reserved
            br.ReadInt32(); // reserved
            br.ReadInt32(); // reserved
            br.ReadUInt16(); // reserved
        }

        internal void Save(BiffWriter bw)
        {
            bw.Write(NameBuffer);
            bw.Write(FontHeight);
            bw.Write((int)Options);
            bw.Write((ushort)FontWeight);

            // A value of 0 (None) is written as 0xFF, and on Load that fails the 0..9 check and
            // comes back as None.
            bw.Write((ushort)((byte)Escapement == 0 ? 0xFF : (byte)Escapement));
            bw.Write((uint)((byte)Underline == 0 ? 0xFF : (byte)Underline));
            int rawColor = (XLStyle.IsTransparent(FontColor)) ? -1 : XLStyle.IndexFromColor(FontColor);
            bw.Write(rawColor);
            bw.Write((int)0); // reserved
            bw.Write((int)Marks);

            bw.Write((int)EscapementModified);
            bw.Write((int)UnderlineModified);
            bw.Write(FontWeightModified);
            // These reserved values differ from zero and are written as fixed constants; Load
            // reads and drops them.
            bw.Write((int)1); // reserved
            bw.Write((int)0); // reserved
            bw.Write((int)0); // reserved
            bw.Write((ushort)1); // reserved
        }
    }
}
