using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace C1.ZenraFen
{
	/// <summary>
	/// Represents a font used for <see cref="XLStyle"/>.
	/// </summary>
    internal class XLFont
	{
		string _fontName;
		float _fontSize;
		XLFontFlags _flags;
		byte _fontCharSet;
		Color _color;
		XLUnderlineStyle _underline;
		XLFontScript _script;

		/// <summary>
		/// Cached drawing font built from the current properties. The Font getter rebuilds it when
		/// any property changes.
		/// </summary>
		Font _font;

        /// <summary>
        /// Creates an instance.
        /// </summary>
		public XLFont(string fontName, float fontSize)
			: this(fontName, fontSize, false, false, false, 0, 0, Color.FromArgb(255, 0, 0, 0), 0)
			{}

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public XLFont(string fontName, float fontSize, Color color)
            : this(fontName, fontSize, false, false, false, 0, 0, color, 0)
        { }

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public XLFont(string fontName, float fontSize, bool bold, bool italic)
			: this(fontName, fontSize, bold, italic, false, 0, 0, Color.FromArgb(255, 0, 0, 0), 0)
			{}

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public XLFont(string fontName, float fontSize, bool bold, bool italic, Color color)
            : this(fontName, fontSize, bold, italic, false, 0, 0, color, 0)
        { }

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public XLFont(string fontName, float fontSize, bool bold, bool italic, bool strikeout, XLFontScript fs, XLUnderlineStyle us, Color color)
            : this(fontName, fontSize, bold, italic, strikeout, fs, us, color, 0)
        {}

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public XLFont(string fontName, float fontSize, bool bold, bool italic, bool strikeout, XLFontScript fs, XLUnderlineStyle us, Color color, byte charSet)
		{
			_fontName = fontName;
			_fontSize = fontSize;
			if (bold)
				_flags |= XLFontFlags.Bold;
			if (italic)
				_flags |= XLFontFlags.Italic;
			if (strikeout)
				_flags |= XLFontFlags.Strikeout;
			_script = fs;
			_underline = us;
			_color = color;
			_fontCharSet = charSet;
		}


		internal XLFont(BiffReader br)
		{
			// Sizes are stored in twentieths of a point, so 220 means 11 pt.
			short dy = br.ReadInt16();
			short grbit1 = br.ReadInt16();
			short cl = br.ReadInt16();
			short grbit2 = br.ReadInt16();
			short script = br.ReadInt16();
			byte underline = br.ReadByte();
			br.ReadByte();
			byte charSet = br.ReadByte();
			br.ReadByte();
			string str = br.ReadString(true);

			if ((grbit1 & 1) != 0)
				_flags |= XLFontFlags.Bold;
			if ((grbit1 & 2) != 0)
				_flags |= XLFontFlags.Italic;
			if ((grbit1 & 4) != 0)
				_underline = XLUnderlineStyle.Single;
			if ((grbit1 & 8) != 0)
				_flags |= XLFontFlags.Strikeout;
			// A weight of 700 or more also counts as bold, even when the bold flag bit is clear.
			if (grbit2 >= 700)
				_flags |= XLFontFlags.Bold;

			switch (underline)
			{
				case 2:
				case 3:
					_underline = XLUnderlineStyle.Double;
					break;
				case 4:
					_underline = XLUnderlineStyle.SingleAccounting;
					break;
				case 8:
					_underline = XLUnderlineStyle.DoubleAccounting;
					break;
				case 0:
					break;
				default:
					// Any underline code that is not recognised falls back to a single underline.
					_underline = XLUnderlineStyle.Single;
					break;
			}

			_script = (XLFontScript)(byte)script;
			_color = XLStyle.ColorFromIndex(cl);
			// The size is clamped to at least 0.1 so that a zero or negative stored size can still
			// produce a valid drawing font.
			_fontSize = Math.Max(0.1f, ((float)dy) / 20);
			_fontCharSet = charSet;
			_fontName = str;
		}


		/// <summary>
		/// Gets the name of the font.
		/// </summary>
		public string FontName
		{
			get { return _fontName; }
		}

		/// <summary>
		/// Gets the size of the font in points.
		/// </summary>
		public float FontSize
		{
			get { return _fontSize; }
		}

		/// <summary>
		/// Gets a value indicating whether the font is bold.
		/// </summary>
		public bool Bold
		{
			get { return (_flags & XLFontFlags.Bold) != 0; }
		}

		/// <summary>
		/// Gets a value indicating whether the font is italic.
		/// </summary>
		public bool Italic
		{
			get { return (_flags & XLFontFlags.Italic) != 0; }
		}

		/// <summary>
		/// Gets a value indicating whether the font is strikethrough.
		/// </summary>
		public bool Strikeout
		{
			get { return (_flags & XLFontFlags.Strikeout) != 0; }
		}

		/// <summary>
		/// Gets the underline type.
		/// </summary>
		public XLUnderlineStyle Underline
		{
			get { return _underline; }
		}

		/// <summary>
		/// Gets the script type.
		/// </summary>
		public XLFontScript Script
		{
			get { return _script; }
		}

		/// <summary>
		/// Gets the color of the font.
		/// </summary>
		public Color Color
		{
			get { return _color; }
			internal set { _color = value; }
		}

		/// <summary>
		/// Gets the font's character set.
		/// </summary>
		public byte CharSet
		{
			get { return _fontCharSet; }
			internal set { _fontCharSet = value; }
		}

        /// <summary>
        /// Gets the size of the font in points.
        /// </summary>
        public float SizeInPoints
        {
            get { return _fontSize; }
        }

        /// <summary>
        /// Serves as hash function.
        /// </summary>
        /// <returns>A hash code.</returns>
        public override int GetHashCode()
        {
            // Combines the same values that Equals compares, so equal fonts share a hash code.
            int h = _fontName != null ? _fontName.GetHashCode() : 0;
            h = h * 31 + _fontSize.GetHashCode();
            h = h * 31 + _flags.GetHashCode();
            h = h * 31 + _underline.GetHashCode();
            h = h * 31 + _script.GetHashCode();
            h = h * 31 + _color.GetHashCode();
            return h;
        }

        /// <summary>
		/// See <see cref="object.Equals"/>.
		/// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is XLFont)) return false;

            // Character set is not compared. A null FontName on this side throws.
            if (!FontName.Equals(((XLFont)obj).FontName)) return false;
            if (FontSize != ((XLFont)obj).FontSize) return false;
            if (Bold != ((XLFont)obj).Bold) return false;
            if (Italic != ((XLFont)obj).Italic) return false;
            if (Strikeout != ((XLFont)obj).Strikeout) return false;
            if (Underline != ((XLFont)obj).Underline) return false;
            if (Script != ((XLFont)obj).Script) return false;
            if (Color != ((XLFont)obj).Color) return false;

            return true;
        }

		internal void Save(BiffWriter bw, C1XLBook book)
		{
			// Converts points back to twentieths, so 11 pt becomes 220. Any fraction is truncated.
			short y = (short)(_fontSize * 20);
			int f = 0;
			if (Bold)
				f |= 1;
			if (Italic)
				f |= 2;
			if (Underline != 0)
				f |= 4;
			if (Strikeout)
				f |= 8;
			short grbit = (short)f;
			short cl = book.IndexFromColor(_color);
			short weight = Bold ? (short)700 : (short)400;
			short script = (byte)Script;
			byte underline = (byte)Underline;
			byte family = 0; // unknown
			// The character set is always written as 1, whatever CharSet holds.
			byte charSet = 1;

			bw.Open(BiffCode.FONT);

			bw.Write(y);
			bw.Write(grbit);
			bw.Write(cl);
			bw.Write(weight);
			bw.Write(script);
			bw.Write(underline);
			bw.Write(family);
			bw.Write(charSet);
			bw.Write((byte)0);
			bw.WriteShortString(_fontName);

			bw.Close();
		}

		internal Font Font
		{
			get
			{
				if (_font != null)
				{
					// Any difference from the current properties throws the cached font away so
					// the block below rebuilds it.
					if (!_font.Name.Equals(FontName))
						_font = null;
					else if (_font.Size != FontSize)
						_font = null;
					else if (_font.Italic != Italic)
						_font = null;
					else if (_font.Bold != Bold)
						_font = null;
					else if (_font.Underline != (Underline != 0))
						_font = null;
					else if (_font.Strikeout != Strikeout)
						_font = null;
				}

				if (_font == null)
				{
					FontStyle fs = FontStyle.Regular;
					if (Bold)
						fs |= FontStyle.Bold;
					if (Italic)
						fs |= FontStyle.Italic;
					if (Strikeout)
						fs |= FontStyle.Strikeout;
					if (Underline != 0)
						fs |= FontStyle.Underline;
					_font = new Font(FontName, FontSize, fs);
				}

				return _font;
			}
		}

		internal static XLFont Create(Font font, Color clr)
		{
			if (font == null)
				return null;

			// A leading @ marks a vertical font, and the name keeps that prefix. Script is always
			// 0 and the character set defaults to 0.
			return new XLFont((font.GdiVerticalFont ? "@" : string.Empty) + font.Name,
				font.Size,
				font.Bold,
				font.Italic,
				font.Strikeout,
				0,
				font.Underline ? XLUnderlineStyle.Single : XLUnderlineStyle.None,
				clr);
		}

        /// <summary>
        /// Clones the current instance.
        /// </summary>
        /// <returns>A reference to a clone.</returns>
        internal XLFont Clone()
        {
            // The cached drawing font is shared with the clone, and each copy rebuilds it on its
            // own when its properties change.
            return (XLFont)this.MemberwiseClone();
        }

        /// <summary>
        /// Clones the current instance with new color
        /// </summary>
        /// <param name="clr">New font color</param>
        internal XLFont Clone(Color clr)
        {
            var clone = Clone();
            clone._color = clr;
            return clone;
        }
    }
}
