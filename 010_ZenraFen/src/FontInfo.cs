/*
 * Describes one cell font (name, size, style bits, underline style, escapement, color, charset,
 * family) and converts it between a BIFF FONT record, a GDI+ Font and a string key. The internal
 * setters mark _isDirty so that CacheKey rebuilds the key on its next read; FontCollection indexes
 * fonts by that key. WriteFont emits the FONT record, and Font builds and caches a
 * System.Drawing.Font. MeasureString sizes text in points through the GDI calls declared near the
 * end.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.ZenraFen;

// wrapper around the GDI Font class
internal class FontInfo
{
	// fields
	private string _name;
	private float _size;
	private byte _charSet;
	internal Color color;
	private XLFontScript _fontScript;
	private XLUnderlineStyle _underlineStyle;
	private StyleFlags _styles;
	private string _key;
	private int _family;
	private string _scheme;
	private Font _font;
	/// <summary>
	/// Starts true so the first read of CacheKey builds the key.
	/// </summary>
	private bool _isDirty = true;
	/// <summary>
	/// These are the GetDeviceCaps indices for the display's pixels per logical inch, horizontally
	/// and vertically.
	/// </summary>
	internal const int LogPixelsX = 88;
	internal const int LogPixelsY = 90;

	// constructors
	public FontInfo(string name, float size)
		: this(name, size, false, false, false, XLFontScript.None, XLUnderlineStyle.None, Color.FromArgb(0, 0, 0, 0))
	{ }
	public FontInfo(string name, float size, Color color)
		: this(name, size, false, false, false, XLFontScript.None, XLUnderlineStyle.None, color)
	{ }
	public FontInfo(string name, float size, bool bold, bool italic)
		: this(name, size, bold, italic, false, XLFontScript.None, XLUnderlineStyle.None, Color.FromArgb(0, 0, 0, 0))
	{ }
	public FontInfo(string name, float size, bool bold, bool italic, Color color)
		: this(name, size, bold, italic, false, XLFontScript.None, XLUnderlineStyle.None, color)
	{ }
	public FontInfo(string name, float size, bool bold, bool italic, bool strike, XLFontScript fontScript, XLUnderlineStyle underlineStyle, Color color)
		: this(name, size, bold, italic, strike, fontScript, underlineStyle, color, 0)
	{ }
	/// <summary>
	/// Family starts at 0 and Scheme at null. The shorter constructors pass a color with ARGB value
	/// 0, which the Color getter reports as opaque black.
	/// </summary>
	public FontInfo(string name, float size, bool bold, bool italic, bool strike, XLFontScript fontScript, XLUnderlineStyle underlineStyle, Color color, byte charSet)
	{
		_name = name;
		_size = size;
		if (bold) _styles |= StyleFlags.Bold;
		if (italic) _styles |= StyleFlags.Italic;
		if (strike) _styles |= StyleFlags.Strike;
		_fontScript = fontScript;
		_underlineStyle = underlineStyle;
		this.color = color;
		_charSet = charSet;
	}

	/// <summary>
	/// Reads a FONT record in this order: height in twentieths of a point, option bits, color
	/// index, weight, escapement, underline kind, family, charset, a reserved byte, then the name.
	/// </summary>
	internal FontInfo(RecordReader rd)
	{
		short dyHeight = rd.ReadInt16();
		short grbit = rd.ReadInt16();
		short icv = rd.ReadInt16();
		short bls = rd.ReadInt16();
		short sss = rd.ReadInt16();
		byte uls = rd.ReadByte();
		byte bFamily = rd.ReadByte();
		byte bCharSet = rd.ReadByte();
		rd.ReadByte(); // Reserved = 0;
		string fName = rd.ReadString(true);
		// Option bits 0x01, 0x02, 0x04 and 0x08 set bold, italic, single underline and strikeout.
		// A weight of 700 or more also sets bold.
		if ((grbit & 0x0001) != 0) _styles |= StyleFlags.Bold;
		if ((grbit & 0x0002) != 0) _styles |= StyleFlags.Italic;
		if ((grbit & 0x0004) != 0) _underlineStyle = XLUnderlineStyle.Single;
		if ((grbit & 0x0008) != 0) _styles |= StyleFlags.Strike;
		if (bls >= 0x02BC) _styles |= StyleFlags.Bold;
		// A non-zero underline kind overrides the option bit: 2 or 3 map to Double, 4 to
		// SingleAccounting, 8 to DoubleAccounting, and any other non-zero value to Single. A kind
		// of 0 keeps whatever the option bit set.
		switch (uls)
		{
			case 0x00:
				break;
			case 0x02:
			case 0x03:
				_underlineStyle = XLUnderlineStyle.Double;
				break;
			case 0x04:
				_underlineStyle = XLUnderlineStyle.SingleAccounting;
				break;
			case 0x08:
				_underlineStyle = XLUnderlineStyle.DoubleAccounting;
				break;
			default:
				_underlineStyle = XLUnderlineStyle.Single;
				break;
		}

		_fontScript = (XLFontScript)(byte)sss;

		color = XLStyle.ColorFromIndex(icv);
		// A height of 200 gives 10 points. Zero or negative heights are clamped to 0.1 point.
		_size = Math.Max(0.1f, (float)dyHeight / 20f);
		Family = bFamily;
		_charSet = bCharSet;
		_name = fName;
	}

	// properties
	public string FontName
	{
		get { return _name; }
	}
	internal int Family
	{
		get { return _family; }
		set { _family = value; }
	}
	internal string Scheme
	{
		get { return _scheme; }
		set { _scheme = value; }
	}
	public float FontSize
	{
		get { return _size; }
		internal set { _size = value; _isDirty = true; }
	}
	public bool Bold
	{
		get { return (_styles & StyleFlags.Bold) != 0; }
		internal set
		{
			if (value) _styles |= StyleFlags.Bold;
			else _styles &= ~StyleFlags.Bold;
			_isDirty = true;
		}
	}
	public bool Italic
	{
		get { return (_styles & StyleFlags.Italic) != 0; }
		internal set
		{
			if (value) _styles |= StyleFlags.Italic;
			else _styles &= ~StyleFlags.Italic;
			_isDirty = true;
		}
	}
	public bool Strikeout
	{
		get { return (_styles & StyleFlags.Strike) != 0; }
		internal set
		{
			if (value) _styles |= StyleFlags.Strike;
			else _styles &= ~StyleFlags.Strike;
			_isDirty = true;
		}
	}
	public XLUnderlineStyle Underline
	{
		get { return _underlineStyle; }
		internal set { _underlineStyle = value; _isDirty = true; }
	}
	public XLFontScript Escapement
	{
		get { return _fontScript; }
		internal set { _fontScript = value; _isDirty = true; }
	}
	public Color Color
	{
		// An ARGB value of 0 reads as opaque black, so a default color and explicit black look the
		// same to callers, to Equals and to the cache key.
		get { return (color.ToArgb() != 0) ? color : Color.FromArgb(255, 0, 0, 0); }
		internal set
		{
			// A color change marks the cache key for rebuilding.
			if (color != value)
			{
				color = value;
				_isDirty = true;
			}
		}
	}

	public byte CharSet
	{
		get { return _charSet; }
		internal set
		{
			if (_charSet != value)
			{
				_charSet = value;
				_isDirty = true;
			}
		}
	}

	public float PointSize
	{
		get { return _size; }
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	// override Equals to compare with other FontInfo objects
	public override bool Equals(object obj)
	{
		// Compares name, size, family, style bits, underline, escapement, charset and effective
		// color, returning false at the first difference.
		if (!(obj is FontInfo)) return false;
		if (!this.FontName.Equals(((FontInfo)obj).FontName)) return false;
		if (this.FontSize != ((FontInfo)obj).FontSize) return false;
		if (this.Family != ((FontInfo)obj).Family) return false;
		if (this.Bold != ((FontInfo)obj).Bold) return false;
		if (this.Italic != ((FontInfo)obj).Italic) return false;
		if (this.Strikeout != ((FontInfo)obj).Strikeout) return false;
		if (this.Underline != ((FontInfo)obj).Underline) return false;
		if (this.Escapement != ((FontInfo)obj).Escapement) return false;
		// Charsets 0 and 1 count as equal to each other. A difference involving any charset above
		// 1 makes the fonts unequal.
		if (this.CharSet != ((FontInfo)obj).CharSet)
		{
			if (this.CharSet > 1 || ((FontInfo)obj).CharSet > 1) 
			return false;
		}
		if (XLStyle.ColorToUInt(this.Color) != XLStyle.ColorToUInt(((FontInfo)obj).Color)) return false;
		return true;
	}

	/// <summary>
	/// Used for dictionary storage
	/// </summary>
	internal string CacheKey
	{
		get
		{
			// The key is rebuilt lazily, only after a setter has marked the font dirty.
			if (_isDirty) UpdateKey();
			return _key;
		}
	}
	/// <summary>
	/// Concatenates, with no separators: the name, the family (only when positive), the size in
	/// twips, the color hex, the charset as two hex digits, and a flags word. For a bold font with
	/// an Underline value of 1 and escapement 0, the word is (1 &lt;&lt; 8) | 0x01 = 257.
	/// </summary>
	private void UpdateKey()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder(FontName);
		if (this.Family > 0)
			sb.Append(this.Family);
		sb.Append((int)(20.0f * this.FontSize)); // to twips
		sb.Append(XLStyle.ColorToHex(this.Color));
		sb.Append(this.CharSet.ToString("x2"));
		ushort tempUshort = (byte)this.Underline;
		tempUshort = (ushort)(tempUshort  << 8);
		tempUshort |= (ushort)((byte)this.Escapement << 4);
		if (Bold)
		{
			tempUshort |= 0x01;
		}
		if (Italic)
		{
			tempUshort |= 0x02;
		}
		if (Strikeout)
		{
			tempUshort |= 0x04;
		}

		sb.Append(tempUshort);
		_key = sb.ToString();
		_isDirty = false;
	}
	/// <summary>
	/// Emits a FONT record in the layout the RecordReader constructor reads. A size of 11 becomes
	/// 220. The 0x04 option bit is set for any underline style, and the weight is 700 or 400 from
	/// Bold. The color index comes from the book for the raw color field, and the charset byte is
	/// always written as 1.
	/// </summary>
	internal void WriteFont(RecordWriter wr, C1XLBook book)
	{
		short sc;
		sc = (short)(this._size * 20); // _height in 1/20 point.
		int tempUInt = 0;
		if (Bold)
		{
			tempUInt |= 0x01;
		}
		if (Italic)
		{
			tempUInt |= 0x02;
		}
		if ((byte)this.Underline != 0)
		{
			tempUInt |= 0x04;
		}
		if (Strikeout)
		{
			tempUInt |= 0x08;
		}
		short grbit = (short)tempUInt;
		short icv;
		icv = book.GetColorIndex(this.color);
		short bls;
		bls = (short)(Bold ? 700 : 400);
		short ss;
		ss = (byte)this.Escapement;
		byte uls = (byte)this._underlineStyle;
		byte bFamily = (byte)this.Family;

		byte bCharset = 1;
		byte Reserved = 0;
		string FontName = this._name;
		// For the minor scheme, family 1 writes the name Cambria and family 2 or 3 writes Calibri.
		// Other families keep the stored name.
		if (_scheme != null && _scheme.Equals("minor"))
		{
			switch (Family)
			{
				case 1:
					FontName = "Cambria";
					break;
				case 2:
				case 3:
					FontName = "Calibri";
					break;
				default:
					break;
			}
		}
		wr.StartRecord(BiffFormat.FONT);
		wr.Write(sc);
		wr.Write(grbit);
		wr.Write(icv);
		wr.Write(bls);
		wr.Write(ss);
		wr.Write(uls);
		wr.Write(bFamily);
		wr.Write(bCharset);
		wr.Write(Reserved);
		wr.WriteShortString(FontName);
		wr.CloseRecord();
	}
	/// <summary>
	/// Returns a cached GDI+ Font, rebuilding it when the name, size, italic, bold, underlined
	/// state or strikeout no longer match. Escapement, color and charset do not affect the cached
	/// font.
	/// </summary>
	internal Font Font
	{
		get
		{
			if (_font != null)
			{
				if (!_font.Name.Equals(FontName))
				{
					_font = null; // font has changed
				}
				else if (_font.Size != FontSize)
				{
					_font = null; // font has changed
				}
				else if (_font.Italic != Italic)
				{
					_font = null; // font has changed
				}
				else if (_font.Bold != Bold)
				{
					_font = null; // font has changed
				}
				else if (_font.Underline != (this.Underline != XLUnderlineStyle.None))
				{
					_font = null; // font has changed
				}
				else if (_font.Strikeout != Strikeout)
				{
					_font = null; // font has changed
				}
			}

			if (_font == null)
			{
				FontStyle fs = FontStyle.Regular;
				if (Bold) fs |= FontStyle.Bold;
				if (Italic) fs |= FontStyle.Italic;
				if (Strikeout) fs |= FontStyle.Strikeout;
				if (this.Underline != XLUnderlineStyle.None) fs |= FontStyle.Underline;
				_font = new Font(FontName, FontSize, fs);
			}
			return _font;
		}
	}

	/// <summary>
	/// Returns null for a null font. A GDI vertical font gets an @ prefix, but a non-empty
	/// OriginalFontName replaces the whole name, prefix included. Any underline maps to Single, and
	/// escapement is None.
	/// </summary>
	internal static FontInfo FromFont(Font font, Color color)
	{
		if (font == null) return null;
		string fontName = (font.GdiVerticalFont ? "@" : string.Empty) + font.Name;
		if (!string.IsNullOrEmpty(font.OriginalFontName))
		{
			fontName = font.OriginalFontName;
		}

		return new FontInfo(fontName,
			font.Size, font.Bold, font.Italic, font.Strikeout, XLFontScript.None, font.Underline ? XLUnderlineStyle.Single : XLUnderlineStyle.None, color);
	}

	#region ** internal
	// methods
	internal FontInfo Clone()
	{
		// Shallow copy: the clone shares the cached Font and keeps the same key and dirty state.
		return (FontInfo)this.MemberwiseClone();
	}

	/// <summary>
	/// The Color setter marks the copy dirty only when the color actually differs, so the key is
	/// rebuilt only if needed.
	/// </summary>
	internal FontInfo WithColor(Color color)
	{
		FontInfo style = this.Clone();
		style.Color = color;
		return style;
	}
	/// <summary>
	/// Builds a fresh instance, so family, scheme and charset return to their defaults. The color
	/// passed is the effective one, which turns an ARGB-0 color into opaque black.
	/// </summary>
	internal FontInfo WithName(string fontName)
	{
		return new FontInfo(fontName, this.FontSize, this.Bold, this.Italic, this.Strikeout, this.Escapement, this.Underline, this.Color);
	}
	/// <summary>
	/// Builds a temporary Font from the current attributes and disposes it after measuring, leaving
	/// the cached Font untouched.
	/// </summary>
	public SizeF MeasureString(string str)
	{
		FontStyle style = FontStyle.Regular;
		if (Italic) style |= FontStyle.Italic;
		if (Bold) style |= FontStyle.Bold;
		if (Strikeout) style |= FontStyle.Strikeout;
		if (this.Underline != XLUnderlineStyle.None) style |= FontStyle.Underline;

		using (Font font = new Font(FontName, FontSize, style))
		{
			return MeasureString(font, str);
		}
	}
	/// <summary>
	/// Opens an information context for the display, reads its horizontal and vertical DPI, then
	/// deletes the context.
	/// </summary>
	internal static PointF GetScreenDpi()
	{
		IntPtr hDC = CreateIC("DISPLAY", IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
		int dpix = GetDeviceCaps(hDC, LogPixelsX);
		int dpiy = GetDeviceCaps(hDC, LogPixelsY);
		DeleteDC(hDC);
		return new PointF(dpix, dpiy);
	}
	[DllImport("user32.dll")]
	static extern IntPtr GetDC(IntPtr hWnd);
	[DllImport("user32.dll")]
	static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

	/// <summary>
	/// Sequential layout matching the Win32 LOGFONT structure, with FaceName marshaled inline as 32
	/// characters.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
	internal class LogFont
	{
		public Int32 Height = 0;
		public Int32 Width = 0;
		public Int32 Escapement = 0;
		public Int32 Orientation = 0;
		public Int32 Weight = 0;
		public byte Italic;
		public byte Underline;
		public byte StrikeOut;
		public byte CharSet;
		public byte OutPrecision;
		public byte ClipPrecision;
		public byte Quality;
		public byte PitchAndFamily;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string FaceName = null; 

	}

	[DllImport("Gdi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
	internal static extern IntPtr CreateFontIndirect(LogFont lf);
	[DllImport("gdi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
	internal static extern bool GetTextExtentPoint32(IntPtr hdc, string str, int c, ref Size size);
	[DllImport("gdi32.dll")]
	internal static extern IntPtr SelectObject(IntPtr hdc, IntPtr obj);
	[DllImport("gdi32.dll")]
	internal static extern int DeleteObject(IntPtr obj);
	[DllImport("gdi32.dll", EntryPoint = "CreateIC")]    
	internal static extern IntPtr CreateIC(
		string lpszDriver, IntPtr lpszDevice, IntPtr lpszOutput,
		IntPtr lpInitData);

	[DllImport("gdi32.dll")]
	internal static extern int GetDeviceCaps(
		IntPtr hdc, // handle to DC
		int nIndex // index of capability
		);
	[DllImport("gdi32.dll")]
	internal static extern IntPtr DeleteDC(IntPtr dc);
	/// <summary>
	/// Selects a GDI version of the font into a control's device context and gets the text extent
	/// in pixels. It converts that to points with the DPI from C1XLBook.GetScreenDpi, so 96 pixels
	/// at 96 DPI become 72 points. If GetTextExtentPoint32 fails, SizeF.Empty is returned.
	/// </summary>
	private static SizeF MeasureString(Font font, string str)
	{
		SizeF size = SizeF.Empty;
		PointF dpi = C1XLBook.GetScreenDpi();
		using (Control ctl = new Control())
		{
			using (Graphics gr = ctl.CreateGraphics())
			{
				IntPtr hDC = gr.GetHdc();
				// create and select font into DC
				IntPtr hFont = CreateFontIndirect(font);
				IntPtr hOldFont = SelectObject(hDC, hFont);

				// calculate the size
				Size sizeT = new Size();
				if (GetTextExtentPoint32(hDC, str, str.Length, ref sizeT))
				{
					size = new SizeF(sizeT.Width * 72 / dpi.X, sizeT.Height * 72 / dpi.Y);
				}

				// clean-up
				SelectObject(hDC, hOldFont);
				// The previous font is selected back before this step, because a GDI font should
				// not be deleted while it is still selected into a device context.
				DeleteObject(hFont);
				gr.ReleaseHdc(hDC);
			}
		}
		return size;
	}
	/// <summary>
	/// Font.ToLogFont needs a Graphics, which a 1×1 bitmap provides. The returned handle belongs to
	/// the caller, who deletes it with DeleteObject.
	/// </summary>
	private static IntPtr CreateFontIndirect(Font font)
	{
		LogFont logFont = new LogFont();
		using (Bitmap bmp = new Bitmap(1, 1))
		{
			using (Graphics gr = Graphics.FromImage(bmp))
			{
				font.ToLogFont(logFont, gr);
			}
		}
		return CreateFontIndirect(logFont);
	}
	#endregion
}
