using System.Drawing;

namespace C1.ZenraFen
{
	/// <summary>
	/// Specifies the font and pattern formatting to be used for display when the condition is met.
	/// </summary>
	public sealed class XLFontFormatting
	{
		private byte[] _fontName;
		private string _fontNameString;
		private XLFontScript _fontScript;
		private XLUnderlineStyle _underlineStyle;
		private int _family;
		private FontStyleBits _flag;
		private FontFamilyKind _changeOption;

		/// <summary>
		/// Initializes a new instance of the <see cref="XLFontFormatting"/> class.
		/// </summary>
		public XLFontFormatting()
		{
			// Defaults are height -1 and weight 400 (normal).
			FontHeight = -1;
			FontWeight = 400;
			_changeOption = FontFamilyKind.FontHeight | FontFamilyKind.FontWeight | FontFamilyKind.Escapement | FontFamilyKind.Underline | FontFamilyKind.FontColor;
		}

		internal string FontName
		{
			get { return _fontNameString; }
			set { _fontNameString = value; }
		}
		/// <summary>
		/// Height of the font.
		/// </summary>
		public int FontHeight { get; set; }
		public byte FontCharSet { get; set; }

		/// <summary>
		/// Style of the font script (super- or subscript).
		/// </summary>
		public XLFontScript Escapement { get; set; }

		/// <summary>
		/// Style of underlining (e.g. single underline, double underline, etc).
		/// </summary>
		public XLUnderlineStyle Underline { get; set; }

		internal XLFontScript FontScript
		{
			get { return _fontScript; }
			set { _fontScript = value; }
		}
		internal XLUnderlineStyle UnderlineStyle
		{
			get { return _underlineStyle; }
			set { _underlineStyle = value; }
		}

		/// <summary>
		/// Thickness of the font face.
		/// </summary>
		public int FontWeight { get; set; }
		internal int Family
		{
			get { return _family; }
			set { _family = value; }
		}

		/// <summary>
		/// Font color.
		/// </summary>
		public Color FontColor { get; set; }

		/// <summary>
		/// A value indicating whether font's face should have bold weight.
		/// </summary>
		public bool Bold
		{
			// A weight of 700 (0x2BC) or more reads as bold; setting it writes exactly 700 or 400.
			get { return FontWeight >= 0x02BC; }
			set
			{
				FontWeight = value ? 0x2BC : 400;
			}
		}

		/// <summary>
		/// A value indicating whether font's face should be italic.
		/// </summary>
		public bool Italic
		{
			get { return (_flag & FontStyleBits.Italic) != 0; }
			set
			{
				if (value) _flag |= FontStyleBits.Italic;
				else _flag &= ~FontStyleBits.Italic;
			}
		}

		/// <summary>
		/// A value indicating whether font's face should be striked out.
		/// </summary>
		public bool Strikeout
		{
			get { return (_flag & FontStyleBits.StrikeOut) != 0; }
			set
			{
				if (value) _flag |= FontStyleBits.StrikeOut;
				else _flag &= ~FontStyleBits.StrikeOut;
			}
		}

		#region ** internal
		private byte[] FontNameBytes
		{
			get
			{
				// The name block is always 64 bytes: shorter data is zero padded and longer data
				// is truncated.
				if (_fontName == null)
					return new byte[64];
				if (_fontName.Length != 64)
				{
					var newFontName = new byte[64];
					System.Array.Copy(_fontName, 0, newFontName, 0, System.Math.Min(64, _fontName.Length));
					_fontName = newFontName;
				}
				return _fontName;
			}

			set
			{
				_fontName = value;
			}
		}
		private FontStyleBits Flag
		{
			get { return _flag; }
			set { _flag = value; }
		}

		private FontFamilyKind ChangeOption
		{
			get { return _changeOption; }
			set { _changeOption = value; }
		}
		#endregion
		// -------------------------------------------------------- [internal]
		#region ** internal
		internal void Read(RecordReader rd)
		{
			this.FontNameBytes = rd.ReadBytes(64);
			FontHeight = rd.ReadInt32();
			// Only the low byte of the flag word is kept.
			this.Flag = (FontStyleBits)(byte)rd.ReadInt32();
			FontWeight = rd.ReadUInt16();
			int iUses = rd.ReadUInt16();
			int grbitUnd = rd.ReadInt32();
			int utmp;
			// Values outside 0..9 fall back to 0.
			if (iUses < 0 || iUses > 9)
			{
				utmp = 0;
			}
			else utmp = iUses;
			Escapement = (XLFontScript)(byte)utmp;
			int iUnd;
			if (grbitUnd < 0 || grbitUnd > 9)
			{
				iUnd = 0;
			}
			else iUnd = grbitUnd;
			Underline = (XLUnderlineStyle)(byte)iUnd;
			int fontColorIndex = rd.ReadInt32();
			rd.ReadInt32();
			ChangeOption = (FontFamilyKind)(byte)rd.ReadInt32();
			// A negative index means no color and is stored as transparent white.
			if (fontColorIndex >= 0)
			{
				FontColor = XLStyle.ColorFromIndex((int)fontColorIndex);
			}
			else
			{
				FontColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
			}
			FontScript = (XLFontScript)(byte)rd.ReadUInt32();
			UnderlineStyle = (XLUnderlineStyle)(byte)rd.ReadInt32();
			Family = rd.ReadInt32();
			rd.ReadInt32();
			rd.ReadInt32();
			rd.ReadInt32();
			rd.ReadUInt16();
		}

		internal void Write(RecordWriter wr)
		{
			wr.Write(FontNameBytes);
			wr.Write((int)FontHeight);
			wr.Write((int)(byte)this.Flag);
			wr.Write((ushort)FontWeight);
			// A zero escapement or underline is written as 0xFF. The 16-bit and 32-bit widths
			// match those read in Read.
			wr.Write((ushort)((byte)this.Escapement == 0 ? 0xFF : (byte)this.Escapement));
			wr.Write((int)((byte)this.Underline == 0 ? 0xFF : (byte)this.Underline));
			int val;
			// An empty color is written as index -1, which Read maps back to no color.
			if (!XLStyle.ColorIsEmpty(FontColor))
			{
				val = XLStyle.IndexFromColor(FontColor);
			}
			else
			{
				val = -1;
			}
			int fontColorIndex = val;
			wr.Write((int)fontColorIndex);
			wr.Write((int)0x00);
			// The change option is kept to its low byte and sign-extended to 32 bits.
			wr.Write((int)(sbyte)(byte)this.ChangeOption);
			wr.Write((int)(byte)this.FontScript);
			wr.Write((int)(byte)this.UnderlineStyle);
			wr.Write(this.Family);
			// These trailing constants fill the fields that Read skips.
			wr.Write((int)0x01);
			wr.Write((int)0x00);
			wr.Write((int)0x00);
			wr.Write((short)0x01);
		}
		#endregion
	}
}
