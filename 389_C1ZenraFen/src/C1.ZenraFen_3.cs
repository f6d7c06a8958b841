namespace C1.ZenraFen
{
    using System;
    using System.Drawing;

    internal partial class XLFont
    {
        #region Fields

        /// <summary>
        /// The font name.
        /// </summary>
        private string _name;

        /// <summary>
        /// The font size.
        /// </summary>
        private float _size;

        /// <summary>
        /// The character set.
        /// </summary>
        private byte _charSet;

        /// <summary>
        /// The font color.
        /// </summary>
        private Color _clr;

        /// <summary>
        /// The font script flags.
        /// </summary>
        private XLFontScript _fs;

        /// <summary>
        /// The underline style.
        /// </summary>
        private XLUnderlineStyle _us;

        /// <summary>
        /// The font flags.
        /// </summary>
        private XLFontFlags _ff;

        /// <summary>
        /// The unique code of current font.
        /// </summary>
        private string _uCode;

        /// <summary>
        /// The font used to test.
        /// </summary>
        private Font _font;

        /// <summary>
        /// Indicates whether the unique code must be recomputed.
        /// </summary>
        private bool _changed = true;

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="XLFont"/> class.
        /// </summary>
        /// <param name="fontName">
        /// The font name.
        /// </param>
        /// <param name="fontSize">
        /// The font size.
        /// </param>
        public XLFont(string fontName, float fontSize)
            : this(fontName, fontSize, false, false, false, XLFontScript.None, XLUnderlineStyle.None, Color.FromArgb(255, 0, 0, 0), 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XLFont"/> class.
        /// </summary>
        /// <param name="fontName">
        /// The font name.
        /// </param>
        /// <param name="fontSize">
        /// The font size.
        /// </param>
        /// <param name="color">
        /// The font color.
        /// </param>
        public XLFont(string fontName, float fontSize, Color color)
            : this(fontName, fontSize, false, false, false, XLFontScript.None, XLUnderlineStyle.None, color, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XLFont"/> class.
        /// </summary>
        /// <param name="fontName">
        /// The font name.
        /// </param>
        /// <param name="fontSize">
        /// The font size.
        /// </param>
        /// <param name="bold">
        /// The bold flag.
        /// </param>
        /// <param name="italic">
        /// The italic flag.
        /// </param>
        public XLFont(string fontName, float fontSize, bool bold, bool italic)
            : this(fontName, fontSize, bold, italic, false, XLFontScript.None, XLUnderlineStyle.None, Color.FromArgb(255, 0, 0, 0), 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XLFont"/> class.
        /// </summary>
        /// <param name="fontName">
        /// The font name.
        /// </param>
        /// <param name="fontSize">
        /// The font size.
        /// </param>
        /// <param name="bold">
        /// The bold flag.
        /// </param>
        /// <param name="italic">
        /// The italic flag.
        /// </param>
        /// <param name="color">
        /// The font color.
        /// </param>
        public XLFont(string fontName, float fontSize, bool bold, bool italic, Color color)
            : this(fontName, fontSize, bold, italic, false, XLFontScript.None, XLUnderlineStyle.None, color, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XLFont"/> class.
        /// </summary>
        /// <param name="fontName">
        /// The font name.
        /// </param>
        /// <param name="fontSize">
        /// The font size.
        /// </param>
        /// <param name="bold">
        /// The bold flag.
        /// </param>
        /// <param name="italic">
        /// The italic flag.
        /// </param>
        /// <param name="strikeout">
        /// The strikeout flag.
        /// </param>
        /// <param name="fs">
        /// The font script flags.
        /// </param>
        /// <param name="us">
        /// The underline style flags.
        /// </param>
        /// <param name="color">
        /// The font color.
        /// </param>
        public XLFont(string fontName, float fontSize, bool bold, bool italic, bool strikeout, XLFontScript fs, XLUnderlineStyle us, Color color)
            : this(fontName, fontSize, bold, italic, strikeout, fs, us, color, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XLFont"/> class.
        /// </summary>
        /// <param name="fontName">
        /// The font name.
        /// </param>
        /// <param name="fontSize">
        /// The font size.
        /// </param>
        /// <param name="bold">
        /// The bold flag.
        /// </param>
        /// <param name="italic">
        /// The italic flag.
        /// </param>
        /// <param name="strikeout">
        /// The strikeout flag.
        /// </param>
        /// <param name="fs">
        /// The font script flags.
        /// </param>
        /// <param name="us">
        /// The underline style flags.
        /// </param>
        /// <param name="color">
        /// The font color.
        /// </param>
        /// <param name="charSet">
        /// The font charset.
        /// </param>
        public XLFont(string fontName, float fontSize, bool bold, bool italic, bool strikeout, XLFontScript fs, XLUnderlineStyle us, Color color, byte charSet)
        {
            _name = fontName;
            _size = fontSize;

            if (bold)
            {
                _ff |= XLFontFlags.Bold;
            }

            if (italic)
            {
                _ff |= XLFontFlags.Italic;
            }

            if (strikeout)
            {
                _ff |= XLFontFlags.Strikeout;
            }

            _fs = fs;
            _us = us;
            _clr = color;
            _charSet = charSet;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XLFont"/> class.
        /// </summary>
        /// <param name="br">The BiffReader instance.</param>
        internal XLFont(BiffReader br)
        {
            short size = br.ReadInt16();
            short attr = br.ReadInt16();
            short colorIndex = br.ReadInt16();
            short weight = br.ReadInt16();
            short script = br.ReadInt16();
            byte underlineStyle = br.ReadByte();
            byte family = br.ReadByte();
            byte charSet = br.ReadByte();
            // One byte of the record is skipped here; Save writes 1 into the matching place.
            br.ReadByte();
            string fontName = br.ReadString(true);

            // Attribute bits: 1 bold, 2 italic, 4 underline, 8 strikeout.
            if ((attr & 1) != 0)
            {
                _ff |= XLFontFlags.Bold;
            }

            if ((attr & 2) != 0)
            {
                _ff |= XLFontFlags.Italic;
            }

            if ((attr & 4) != 0)
            {
                _us = XLUnderlineStyle.Single;
            }

            if ((attr & 8) != 0)
            {
                _ff |= XLFontFlags.Strikeout;
            }

            // A weight of 700 or more also counts as bold, even when attribute bit 1 is clear.
            if (weight >= 700)
            {
                _ff |= XLFontFlags.Bold;
            }

            // The underline byte overrides the underline attribute bit unless it is 0; codes 2 and
            // 3 both mean double, and any code without its own case is read as single.
            switch (underlineStyle)
            {
                case 2:
                case 3:
                    this._us = XLUnderlineStyle.Double;
                    break;
                case 4:
                    this._us = XLUnderlineStyle.SingleAccounting;
                    break;
                case 8:
                    this._us = XLUnderlineStyle.DoubleAccounting;
                    break;
                case 0:
                    break;
                default:
                    this._us = XLUnderlineStyle.Single;
                    break;
            }

            _fs = (XLFontScript)(byte)script;
            _clr = XLStyle.ColorFromIndex(colorIndex);
            // Size is stored in twentieths of a point, e.g. 220 gives 11 pt; it is clamped to at
            // least 0.1 so a zero or negative value still gives a usable size.
            _size = Math.Max(0.1f, (float)size / 20.0f);
            this.FontFamily = family;
            this._charSet = charSet;
            this._name = fontName;
        }

        #endregion

        #region ObjectModel

        /// <summary>
        /// Gets the font name.
        /// </summary>
        public string FontName
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Gets the font family. family = 4 the font is minor. family = 2 the font is roman.
        /// </summary>
        internal int FontFamily { get; set; }

        /// <summary>
        /// Gets the theme name. Normally it is "minor".
        /// </summary>
        internal string Scheme { get; set; }

        /// <summary>
        /// Gets the font size.
        /// </summary>
        public float FontSize
        {
            get
            {
                return _size;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the font is bold.
        /// </summary>
        public bool Bold
        {
            get
            {
                return (_ff & XLFontFlags.Bold) != 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the font is italic.
        /// </summary>
        public bool Italic
        {
            get
            {
                return (_ff & XLFontFlags.Italic) != 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the font is strikeout.
        /// </summary>
        public bool Strikeout
        {
            get
            {
                return (_ff & XLFontFlags.Strikeout) != 0;
            }
        }

        /// <summary>
        /// Gets the underline style.
        /// </summary>
        public XLUnderlineStyle Underline
        {
            get
            {
                return _us;
            }
        }

        /// <summary>
        /// Gets the font script.
        /// </summary>
        public XLFontScript Script
        {
            get
            {
                return _fs;
            }
        }

        /// <summary>
        /// Gets the font color.
        /// </summary>
        public Color Color
        {
            get
            {
                return _clr;
            }

            internal set
            {
                // _changed is set only when the value really changes, so UniqueCode is rebuilt
                // only after a real change.
                if (_clr != value)
                {
                    _clr = value;
                    _changed = true;
                }
            }
        }

        /// <summary>
        /// Gets the font charset.
        /// </summary>
        public byte CharSet
        {
            get
            {
                return _charSet;
            }

            internal set
            {
                if (_charSet != value)
                {
                    _charSet = value;
                    _changed = true;
                }
            }
        }

        /// <summary>
        /// Gets the size of the font in points.
        /// </summary>
        public float SizeInPoints
        {
            get
            {
                return _size;
            }
        }

        #endregion

        #region OverridenMethod

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Equality is overridden by value but the hash code is the reference hash, so two
            // equal fonts usually get different hash codes and should not be used as keys in a
            // hash-based collection.
            return base.GetHashCode();
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            if (!(obj is XLFont))
            {
                return false;
            }

            // A font with a null name throws NullReferenceException here.
            if (!this.FontName.Equals(((XLFont)obj).FontName))
            {
                return false;
            }

            if (this.FontSize != ((XLFont)obj).FontSize)
            {
                return false;
            }

            if (this.FontFamily != ((XLFont)obj).FontFamily)
            {
                return false;
            }

            if (this.Bold != ((XLFont)obj).Bold)
            {
                return false;
            }

            if (this.Italic != ((XLFont)obj).Italic)
            {
                return false;
            }

            if (this.Strikeout != ((XLFont)obj).Strikeout)
            {
                return false;
            }

            if (this.Underline != ((XLFont)obj).Underline)
            {
                return false;
            }

            if (this.Script != ((XLFont)obj).Script)
            {
                return false;
            }

            // Colors are compared by their integer form from GetColorInt, not as Color structs.
            if (XLStyle.GetColorInt(this.Color) != XLStyle.GetColorInt(((XLFont)obj).Color))
            {
                return false;
            }

            return true;
        }
        #endregion
    }
}
