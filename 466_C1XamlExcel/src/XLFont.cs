using System;
using System.Text;
using W = Windows.UI.Xaml.Media;
using Windows.UI;

namespace C1.Xaml.Excel
{
	/// <summary>
	/// Contains the font name, size, and style—bold, italic, underline, strikethrough, superscript/subscript.
	/// </summary>
	public class XLFont
	{
		string _name;
		float _size;
		byte _charSet;
		Color _clr;
		XLFontScript _fs;
		XLUnderlineStyle _us;
		XLFontFlags _ff;
		string _uCode;

        /// <summary>
		/// Initializes a new instance of the <see cref="XLFont"/> class.
		/// </summary>
		/// <param name="fontName">The name of the font. This must be the name of an installed font.</param>
		/// <param name="fontSize">The size, in points, of the new font.</param>
		public XLFont(string fontName, float fontSize)
			: this(fontName, fontSize, false, false, false, XLFontScript.None, XLUnderlineStyle.None, Color.FromArgb(255, 0, 0, 0), 0)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XLFont"/> class.
		/// </summary>
		/// <param name="fontName">The name of the font. This must be the name of an installed font.</param>
		/// <param name="fontSize">The size, in points, of the new font.</param>
		/// <param name="color">Represents the <see cref="Color"/> value associated with the XLFont.</param>
		public XLFont(string fontName, float fontSize, Color color)
			: this(fontName, fontSize, false, false, false, XLFontScript.None, XLUnderlineStyle.None, color, 0)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XLFont"/> class.
		/// </summary>
		/// <param name="fontName">The name of the font. This must be the name of an installed font.</param>
		/// <param name="fontSize">The size, in points, of the new font.</param>
		/// <param name="bold">Indicates whether to use the Bold font format.</param>
		/// <param name="italic">Indicates whether to use the Italic font format.</param>
		public XLFont(string fontName, float fontSize, bool bold, bool italic)
			: this(fontName, fontSize, bold, italic, false, XLFontScript.None, XLUnderlineStyle.None, Color.FromArgb(255, 0, 0, 0), 0)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XLFont"/> class.
		/// </summary>
		/// <param name="fontName">The name of the font. This must be the name of an installed font.</param>
		/// <param name="fontSize">The size, in points, of the new font.</param>
		/// <param name="bold">Indicates whether to use the Bold font format.</param>
		/// <param name="italic">Indicates whether to use the Italic font format.</param>
		/// <param name="color">Represents the <see cref="Color"/> value associated with the XLFont.</param>
		public XLFont(string fontName, float fontSize, bool bold, bool italic, Color color)
			: this(fontName, fontSize, bold, italic, false, XLFontScript.None, XLUnderlineStyle.None, color, 0)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XLFont"/> class.
		/// </summary>
		/// <param name="fontName">The name of the font. This must be the name of an installed font.</param>
		/// <param name="fontSize">The size, in points, of the new font.</param>
		/// <param name="bold">Indicates whether to use the Bold font format.</param>
		/// <param name="italic">Indicates whether to use the Italic font format.</param>
		/// <param name="strikeout">Indicates whether to use the font with strikeout style.</param>
		/// <param name="fs">Indicates whether to use the font with superscript/subscript style.</param>
		/// <param name="us">Indicates the style of the underline formatting.</param>
		public XLFont(string fontName, float fontSize, bool bold, bool italic, bool strikeout, XLFontScript fs, XLUnderlineStyle us, Color color)
			: this(fontName, fontSize, bold, italic, strikeout, fs, us, color, 0)
		{
		}

		/// <summary>
		/// Starts true so the first read of UniqueCode builds the code.
		/// </summary>
		private bool _changed = true;

		/// <summary>
		/// Initialize a new instance of a <see cref="XLFont"/>.
		/// </summary>
		public XLFont(string fontName, float fontSize, bool bold, bool italic, bool strikeout, XLFontScript fs, XLUnderlineStyle us, Color color, byte charSet)
		{
			_name = fontName;
			_size = fontSize;
			// Style flags are combined into one field; the getters below test individual bits.
			if (bold)
				_ff |= XLFontFlags.Bold;
			if (italic)
				_ff |= XLFontFlags.Italic;
			if (strikeout)
				_ff |= XLFontFlags.Strikeout;

			_fs = fs;
			_us = us;
			_clr = color;
			_charSet = charSet;
		}

		/// <summary>
		/// Gets a value indicating the name of the font.
		/// </summary>
		public string FontName { get { return _name; } }
		internal int FontFamily { get; set; }
		internal string Scheme { get; set; }

		/// <summary>
		/// Gets a value indicating the size, in points, of the font.
		/// </summary>
		public float FontSize { get { return _size; } }

		/// <summary>
		/// Gets a value indicating whether the font has Bold style applied.
		/// </summary>
		public bool Bold { get { return (_ff & XLFontFlags.Bold) != 0; } }

		/// <summary>
		/// Gets a value that indicates whether the font has the Italic style applied.
		/// </summary>
		public bool Italic { get { return (_ff & XLFontFlags.Italic) != 0; } }

		/// <summary>
		/// Gets a value that indicates whether the font has the Strikeout style applied.
		/// </summary>
		public bool Strikeout { get { return (_ff & XLFontFlags.Strikeout) != 0; } }

		/// <summary>
		/// Gets a value that indicates the effect that the XLFont has on the text its applied to.
		/// </summary>
		public XLUnderlineStyle Underline { get { return _us; } }

		/// <summary>
		/// Gets a value that defines whether the text is none, subscript, or superscript style.
		/// </summary>
		public XLFontScript Script { get { return _fs; } }

		/// <summary>
		/// Gets a value that defines the color of the XLFont.
		/// </summary>
		public Color Color
		{
			get
			{
				return _clr;
			}
			internal set
			{
				// Only a real change marks the unique code stale, avoiding a rebuild for equal
				// colors.
				if (_clr != value)
				{
					_clr = value;

					_changed = true;
				}
			}
		}

		/// <summary>
		/// Gets a value that indicates the destination language encoding type. Register.chs = 134, Western = 0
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
		/// Gets the font size in points.
		/// </summary>
		public float SizeInPoints
		{
			get
			{
				return _size;
			}
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>A hash code for the current XLFont.</returns>
		public override int GetHashCode()
		{
			// Kept as reference identity, so equal fonts can hash differently; lookups by value go
			// through UniqueCode instead.
			return base.GetHashCode();
		}

		/// <summary>
		/// Determines whether the specified Object is equal to the current Object.
		/// </summary>
		/// <param name="obj">The Object to compare with the current Object. </param>
		/// <returns>True if the specified Object is equal to the current Object; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			if (!(obj is XLFont))
				return false;

			// A null FontName on this instance throws here.
			if (!this.FontName.Equals(((XLFont)obj).FontName))
				return false;

			if (this.FontSize != ((XLFont)obj).FontSize)
				return false;

			if (this.FontFamily != ((XLFont)obj).FontFamily)
				return false;

			if (this.Bold != ((XLFont)obj).Bold)
				return false;

			if (this.Italic != ((XLFont)obj).Italic)
				return false;

			if (this.Strikeout != ((XLFont)obj).Strikeout)
				return false;

			if (this.Underline != ((XLFont)obj).Underline)
				return false;

			if (this.Script != ((XLFont)obj).Script)
				return false;

			if (this.CharSet != ((XLFont)obj).CharSet)
				return false;

			// Colors are compared via GetColorInt rather than the Color struct.
			if (XLStyle.GetColorInt(this.Color) != XLStyle.GetColorInt(((XLFont)obj).Color))
				return false;

			return true;
		}

		/// <summary>
		/// Builds the key used by XLFontList: name, family if positive, size in twentieths of a
		/// point, hex color, two-digit hex charset, then a packed style number. Example: size 11,
		/// bold and italic gives "220" for size and 3 for the style part.
		/// </summary>
		void UpdateUniqueCode()
		{
			var sb = new StringBuilder(this.FontName);
			// Family 0 or less adds nothing, so such fonts share a code with and without a family.
			if (this.FontFamily > 0)
				sb.Append(this.FontFamily);
			// Casting truncates, so sizes differing by less than a twentieth of a point give the
			// same code.
			sb.Append((int)(20 * this.FontSize));
			sb.Append(XLStyle.GetHexColor(this.Color));
			sb.Append(this.CharSet.ToString("x2"));

			// Underline sits in bits 8 and up, script in bits 4 to 7, and bold, italic, strikeout
			// in bits 0 to 2.
			ushort feb = (ushort)((byte)this.Underline << 8);
			feb |= (ushort)((byte)this.Script << 4);

			if (this.Bold)
				feb |= 0x0001;

			if (this.Italic)
				feb |= 0x0002;

			if (this.Strikeout)
				feb |= 0x0004;

			// The number is appended in decimal, with no separator from the preceding hex digits.
			sb.Append(feb);
			this._uCode = sb.ToString();

			// Only Color and CharSet setters set _changed again; FontFamily changes do not refresh
			// the code.
			this._changed = false;
		}

		internal string UniqueCode
		{
			get
			{
				if (_changed)
					this.UpdateUniqueCode();
				return _uCode;
			}
		}

		internal XLFont Clone()
		{
			// The clone keeps the cached code and _changed flag of the source.
			return (XLFont)this.MemberwiseClone();
		}

		internal XLFont Clone(Color clr)
		{
			var font = this.Clone();
			// Setting a different color marks the clone's code stale, so it is rebuilt on next
			// read.
			font.Color = clr;
			return font;
		}
	}
}
