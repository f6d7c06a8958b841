#pragma warning disable
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Windows.UI;

namespace C1.Xaml.Excel
{
	/// <summary>
	/// XLStyle objects define formatting attributes for fonts, cell patterns, and borders.
	/// It lets you set the background color and fill pattern of a cell, the font parameters,
	/// and the cell border styles and colors.
	/// Styles are attached to <see cref="C1XLBook.Sheets"/>,
	/// single <see cref="XLSheet"/> objects, to <see cref="XLRow"/>,
	/// <see cref="XLColumn"/>, or <see cref="XLCell"/>. Later, the formatting
	/// defined in the style object is applied when the book is saved.
	/// </summary>
	public class XLStyle : ICloneable
	{
		internal const int CLR_WINDOW = 64;
		internal const int CLR_WINDOWFRAME = 65;
		internal const int CLR_WINDOWINFO = 80;
		internal const int CLR_WINDOWTEXT = 0x7FFF;
		C1XLBook _book;
		internal XLFont _font;
		Color _backColor;
		Color _patternColor;
		string _format;
		short _indentLevel;
		internal bool _isDateFormat;
		short _ifnt;
		short _ifmt;
		short _flocked;
		byte _rot;
		byte _used;

		#region Colors

		/// <summary>
		/// Colours with alpha exactly 254 mark system colours, so an opaque user colour with the
		/// same RGB is never mistaken for one.
		/// </summary>
		internal static bool IsSysColor(Color clr, Color system)
		{
			return clr.A == 254 &&
				clr.R == system.R &&
				clr.G == system.G &&
				clr.B == system.B;
		}

		internal static Color GetSysColor(Color system)
		{
			return Color.FromArgb(254, system.R, system.G, system.B);
		}

		/// <summary>
		/// Turns a palette index into a colour. The special system indexes come back with alpha
		/// 254, index 0 is transparent white, and an index past the table is opaque black.
		/// </summary>
		internal static Color ColorFromIndex(int index)
		{
			if (index == CLR_WINDOW) // background
				return GetSysColor(Color.FromArgb(255, 0, 0x41, 0x7F));
			if (index == CLR_WINDOWFRAME) // background
				return GetSysColor(Color.FromArgb(255, 0xff, 0xff, 0xff));
			if (index == CLR_WINDOWTEXT) // foreground
				return GetSysColor(Color.FromArgb(255, 0, 0, 0));
			if (index == CLR_WINDOWINFO) // background
				return GetSysColor(Color.FromArgb(255, 0xff, 0xff, 0xE0));
			if (index == 0)
				return Color.FromArgb(0, 255, 255, 255);
			if (index >= _palette.Length)
				return Color.FromArgb(255, 0, 0, 0);

			int clr = _palette[index];
			// Palette entries are stored as 0x00BBGGRR, so red is in the low byte. For 0x000000ff
			// the result is opaque red (255, 0, 0).
			return Color.FromArgb(255, (byte)(clr & 0xFF), (byte)((clr & 0xFF00) >> 8), (byte)((clr & 0xFF0000) >> 16));
		}

		static int[] _palette = new int[]{
			0x00000000, 0x00ffffff, 0x000000ff, 0x0000ff00, 0x00ff0000, 0x0000ffff, 0x00ff00ff, 0x00ffff00,
			0x00000000, 0x00ffffff, 0x000000ff, 0x0000ff00, 0x00ff0000, 0x0000ffff, 0x00ff00ff, 0x00ffff00,
			0x00000084, 0x00008600, 0x00840000, 0x00008684, 0x00840084, 0x00848600, 0x00c6c7c6, 0x00848684,
			0x00ff9e9c, 0x0063289c, 0x00ceffff, 0x00ffffce, 0x00630063, 0x008486ff, 0x00ce6100, 0x00ffcfce,
			0x00840000, 0x00ff00ff, 0x0000ffff, 0x00ffff00, 0x00840084, 0x00000084, 0x00848600, 0x00ff0000,
			0x00ffcf00, 0x00ffffce, 0x00ceffce, 0x009cffff, 0x00ffcf9c, 0x00ce9eff, 0x00ff9ece, 0x009ccfff,
			0x00ff6131, 0x00cecf31, 0x0000cf9c, 0x0000cfff, 0x00009eff, 0x000061ff, 0x009c6163, 0x00949694,
			0x00632800, 0x00639e31, 0x00002800, 0x00002831, 0x0001289c, 0x0063289c, 0x009c2831, 0x00312831,
			0x00ffffff, 0x00ffffff, 0x00000000, 0x00deedef, 0x00000000, 0x00ffffff, 0x0099a8ac, 0x00c56a31,
			0x00000000, 0x00c8d0d4, 0x00000000, 0x00ffffff, 0x00000000, 0x00000000, 0x00ffffff, 0x00000000
		};

		/// <summary>
		/// Default color schema: white, black - two colors for text and background; blue, red, green - three accent colors;
		/// gray - used for different purpose second light, second dark,  hyperlink text & followed hyperlink.
		/// </summary>
		internal static Color[] DefaultColorSchema = new Color[] {
			Color.FromArgb(255, 0xFF, 0xFF, 0xFF),//0-background white
			Color.FromArgb(255, 0, 0, 0),//1-foreground black
			Color.FromArgb(255, 0xef, 0xef, 0xe7),//2-EEECE8 second light
			Color.FromArgb(255, 0x18, 0x49, 0x7b),//3-17415E second dark
			Color.FromArgb(255, 0x4a, 0x82, 0xbd),//4-39839E hyperlink
			Color.FromArgb(255, 0xc6, 0x51, 0x4a),//5-BA312B accent1
			Color.FromArgb(255, 0x9c, 0xba, 0x5a),//6-9BBA59 accent2
			Color.FromArgb(255, 0x84, 0x65, 0xa5),//7-8065A5 accent3
			Color.FromArgb(255, 0x4a, 0xae, 0xc6),//8-48AEC6 folowed
			Color.FromArgb(255, 0xf7, 0x96, 0x42),//9-F69642 accent4
			Color.FromArgb(255, 0x18, 0x0c, 0xbd),//10-1800B7 accent5
			Color.FromArgb(255, 0x63, 0x00, 0x9c)//11-63009C accent6
		};

		internal static string GetHexColor(Color clr)
		{
			return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", clr.A, clr.R, clr.G, clr.B);
		}

		/// <summary>
		/// Turns a colour into text for output: the names of the system indexes, a "#rrggbb" value
		/// for opaque colours, and infoBackground for any other alpha.
		/// </summary>
		internal static string GetColorToText(Color clr)
		{
			int iclr = IndexFromColor(clr);
			if (clr == ColorFromIndex(iclr))
			{
				switch (iclr)
				{
					case CLR_WINDOWFRAME:
						return "window [65]";
					case CLR_WINDOWTEXT:
						return "windowText [64]";
					case CLR_WINDOWINFO:
						return "infoBackground [80]";
				}
			}
			if (IsSysColor(clr, Colors.DarkBlue))
				return "buttonFace [67]";

			if (clr.A == 255)
				return string.Format("#{0:X2}{1:X2}{2:X2}", clr.R, clr.G, clr.B).ToLower();

			return "infoBackground [80]";
		}

		// Find closest palleted color index.
		internal static short IndexFromColor(Color color)
		{
			try
			{
				if (IsSysColor(color, Colors.Indigo))
					return CLR_WINDOW;
				if (IsSysColor(color, Colors.White))
					return CLR_WINDOWFRAME;
				if (IsSysColor(color, Colors.Black))
					return CLR_WINDOWTEXT;
				if (IsSysColor(color, Colors.LightYellow))
					return CLR_WINDOWINFO;
			}
			catch (UnauthorizedAccessException)
			{ }
			if (IsTransparent(color))
				return CLR_WINDOW;
			int iclr = 0;
			int minDeltaClr = int.MaxValue;
			int min = CLR_WINDOW, max = 8;

			int d;
			Color clr;
			int dr, dg, db;
			// The range starts at 8 and ends at CLR_WINDOW, so this search never returns indexes 0
			// to 7. The first index at the minimum distance wins, because ties do not replace it.
			for (d = max; d <= min && minDeltaClr > 0; d++)
			{
				clr = ColorFromIndex(d);
				dr = color.R - clr.R;
				dg = color.G - clr.G;
				db = color.B - clr.B;
				int deltaClr = dr * dr + dg * dg + db * db;
				if (deltaClr < minDeltaClr)
				{
					minDeltaClr = deltaClr;
					iclr = d;
				}
			}
			return (short)iclr;
		}

		/// <summary>
		/// Parses "#RRGGBB", "#RGB", "#AARRGGBB"-style hex, or one of a set of names; only the
		/// first space-separated word is used. Text that does not parse falls back to the
		/// infoBackground system colour.
		/// </summary>
		internal static Color GetColorFromText(string text)
		{
			string atext = text.Split(new char[] { ' ' })[0];
			if (atext.StartsWith("#"))
			{
				try
				{
					// #RRGGBB
					if (atext.Length == 7)
						return Color.FromArgb(255, (byte)int.Parse(atext.Substring(1, 2), NumberStyles.HexNumber), (byte)int.Parse(atext.Substring(3, 2), NumberStyles.HexNumber), (byte)int.Parse(atext.Substring(5, 2), NumberStyles.HexNumber));
					// #RGB
					if (atext.Length == 4)
						return Color.FromArgb(255, (byte)(255 * int.Parse(atext.Substring(1, 1)) / 9), (byte)(255 * int.Parse(atext.Substring(2, 1)) / 9), (byte)(255 * int.Parse(atext.Substring(3, 1)) / 9));
				}
				catch
				{
				}
			}

			switch (atext)
			{
				case "white":
					return Color.FromArgb(255, 255, 255, 255);
				case "red":
					return Color.FromArgb(255, 255, 0, 0);
				case "blue":
					return Color.FromArgb(255, 0, 0, 255);
				case "yellow":
					return Color.FromArgb(255, 255, 255, 0);
				case "fuchsia":
					return Color.FromArgb(255, 255, 0, 255);
				case "aqua":
					return Color.FromArgb(255, 0, 255, 255);
				case "green":
					return Color.FromArgb(255, 0, 255, 0);
				case "gray":
					return Color.FromArgb(255, 128, 128, 128);
				case "window":
					return GetSysColor(Color.FromArgb(255, 255, 255, 255));
				case "windowText":
					return GetSysColor(Color.FromArgb(255, 0, 0, 0));
				case "infoBackground":
					return GetSysColor(Color.FromArgb(255, 255, 255, 224));
				case "buttonFace":
					return GetSysColor(Color.FromArgb(255, 0, 0, 224));
			}
			int argb;
			// Any alpha byte in the hex value is ignored; the result is always opaque.
			if (text.StartsWith("#") && int.TryParse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out argb))
			{
				return Color.FromArgb(255, (byte)((argb & 0x00FF0000) >> 16), (byte)((argb & 0x0000FF00) >> 8), (byte)(argb & 0x000000FF));
			}
			return GetSysColor(Color.FromArgb(255, 255, 255, 224));

		}

		internal static Color GetThemeColor(int theme)
		{
			return GetThemeColor(theme, DefaultColorSchema);
		}

		internal static Color GetThemeColor(int theme, Color[] colors)
		{
			Color clr;
			if (theme >= 0 && theme < colors.Length)
				clr = colors[theme];
			else
				clr = Color.FromArgb(255, 255, 255, 255);
			return clr;
		}

		/// <summary>
		/// Lightens toward white for positive tints and darkens toward black for negative ones; the
		/// factor is rounded to two decimals. Tint 0.4 on r=100 gives 100*0.6+255*0.4=162. Tint
		/// -0.25 gives factor 0.75, and alpha is scaled as well, so 255 becomes 191.
		/// </summary>
		internal static Color GetTintColor(Color baseColor, double tint)
		{
			if (tint == 0 || double.IsNaN(tint))
				return baseColor;
			
			byte a = baseColor.A;
			byte r = baseColor.R;
			byte g = baseColor.G;
			byte b = baseColor.B;

			if (tint > 0) 
			{
				// positive tints are applied to clr+(1-clr)%
				double tintPercent = Math.Round(1 - tint, 2);

				r = (byte)Math.Round(r * tintPercent + 255 * (1 - tintPercent));
				g = (byte)Math.Round(g * tintPercent + 255 * (1 - tintPercent));
				b = (byte)Math.Round(b * tintPercent + 255 * (1 - tintPercent));
			}
			else
			{
				// negative tints are applied to clr*tint%
				var tintFactor = Math.Round(1 + tint, 2);

				a = (byte)Math.Round(a * tintFactor);
				r = (byte)Math.Round(r * tintFactor);
				g = (byte)Math.Round(g * tintFactor);
				b = (byte)Math.Round(b * tintFactor);
			}

			return Color.FromArgb(a, r, g, b);
		}

		#endregion Colors

		#region Init
		/// <summary>
		/// Creates a new style and attaches it to the book's <see cref="C1XLBook.DefaultStyle"/>.
		/// </summary>
		/// <param name="book"><see cref="C1XLBook"/> style belongs to.</param>
		public XLStyle(C1XLBook book)
		{
			if (book == null)
				throw new ArgumentException(Strings.BadParamInStyleCtor);
			_book = book;
			Locked = true;
			_used = 1;
			_font = _book._defaultFont;
			Init();
		}

		/// <summary>
		/// Builds a style from stored indexes. A font index past the book's font list falls back to
		/// the default font. A format index that the book does not know leaves the format empty and
		/// the date flag false.
		/// </summary>
		internal XLStyle(C1XLBook book, int ifnt, int ifmt, int flocked, int used)
		{
			_book = book;
			_flocked = (short)flocked;
			_ifmt = (short)ifmt;
			_ifnt = (short)ifnt;
			_used = (byte)used;
			XLFont font = (_ifnt < _book._fonts.Count) ? _book._fonts[_ifnt] : _book._defaultFont;
			if (font != null)
				_font = font;
			if (_book._formats.ContainsKey((short)ifmt))
			{
				_format = _book._formats[(short)ifmt];
				// A format counts as a date only if it has no unquoted "0" or "#" and at least one
				// unquoted d, m, y or s in either case.
				_isDateFormat = (IndexOfAnyUnquoted(_format, _numberChars) < 0 && IndexOfAnyUnquoted(_format, _dateTimeChars) > -1);
			}
			Init();
		}

		private void Init()
		{
			// Init is called after the font and format are set, and it resets back and pattern
			// colours to transparent. Through the BackColor setter, this also sets BackPattern to
			// None.
			BackColor = Color.FromArgb(0, 255, 255, 255);
			PatternColor = Color.FromArgb(0, 255, 255, 255);
			AlignVert = XLAlignVertEnum.Undefined;
			AlignHorz = XLAlignHorzEnum.Undefined;
		}
		#endregion Init

		#region Public properties
		internal XLStyle Parent
		{
			get
			{
				// Bits 4 to 15 of _flocked hold the parent style index; 0x0fff means there is
				// none, and an index outside the style list also gives null.
				int ixfe = (_flocked >> 4) & 0x0fff;
				return (ixfe != 0x0fff && ixfe < _book._styles.Count) ? _book._styles[ixfe] : null;
			}
		}

		internal bool IsStyleXF
		{
			get
			{
				// Bit 2 of _flocked marks this record as a style XF rather than a cell XF.
				return ((_flocked & 0x4) != 0);
			}
		}

		#endregion Public properties

		internal C1XLBook Book
		{
			get
			{
				return _book;
			}
		}

		internal short GetFormatIndex()
		{
			return _ifmt;
		}
		internal short GetFontIndex()
		{
			return _ifnt;
		}
		/// <summary>
		/// Re-targets the style at a book and finds, or adds, the format and font entries it needs
		/// there.
		/// </summary>
		internal void UpdateIndexes(C1XLBook book)
		{
			_book = book;
			_used = 1;

			UpdateFormatIndex();
			UpdateFontIndex();
		}

		private void UpdateFormatIndex()
		{
			short ifmt = -1;

			string fmt = Format;
			if (string.IsNullOrEmpty(fmt))
				return;

			short maxId = 0;
			foreach (short key in _book._formats.Keys)
			{
				maxId = Math.Max(maxId, key);
				// Outside the en-US UI culture, only formats with key 14 or key 176 and above are
				// matched by text, because the built-in strings for other keys may not be what
				// that culture shows.
				if (key == 14 ||  key >= 176 || System.Globalization.CultureInfo.CurrentUICulture.Name.ToLower().Equals("en-us"))
				{
					string f = _book._formats[key];
					if (f.Equals(fmt))
					{
						ifmt = key;
						break;
					}
				}
			}

			if (ifmt < 0)
			{
				// New custom formats take ids from 176 up, one above the highest key already in
				// use.
				ifmt = (short)Math.Max(176, maxId + 1);
				_book._formats[ifmt] = fmt;
			}
			// An index of 0 is never written back, so a match at key 0 leaves the current _ifmt in
			// place.
			if (ifmt > 0 && _ifmt != ifmt)
				_ifmt = ifmt;
		}

		private void UpdateFontIndex()
		{
			short ifnt = -1;

			Color clr = ForeColor;
			XLFont font = _font;
			if (font == null)
				font = _book.DefaultFont;
			// A transparent text colour is replaced before the font lookup: by the back colour
			// when that is also transparent, otherwise by the Indigo system marker, which
			// IndexFromColor maps to CLR_WINDOW.
			if (IsTransparent(clr))
			{
				if (IsTransparent(BackColor))
					clr = BackColor;
				else
					clr = GetSysColor(Colors.Indigo);
			}
			// This writes the colour onto the font object itself, which may be shared with the
			// book's default font or with other styles.
			font.Color = clr;

			for (int i = 0; i < _book._fonts.Count; i++)
			{
				XLFont f = _book._fonts[i];
				if (f.Equals(font))
				{
					ifnt = (short)i;
					break;
				}
			}

			if (ifnt < 0)
			{
				XLFont clone = font.Clone(clr);
				ifnt = (short)_book._fonts.Count;
				_book._fonts.Add(clone);
			}
			// As with formats, font index 0 is never written back.
			if (ifnt > 0 && _ifnt != ifnt)
				_ifnt = ifnt;
		}

		/// <summary>
		/// Flag changes take effect only when the Internal bit is already set in _used; otherwise
		/// the call does nothing.
		/// </summary>
		internal void SetAttribute(AttributeFlags att, bool value)
		{
			if (IsDefined(AttributeFlags.Internal))
			{
				if (value)
					_used |= (byte)att;
				else
					_used &= (byte)~(byte)att;
			}
		}

		internal bool IsDefined(AttributeFlags att)
		{
			return (_used & (byte)att) != 0;
		}

		object ICloneable.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// Creates a new style which is a copy of this one.
		/// </summary>
		/// <returns>A new instane of the same style.</returns>
		public XLStyle Clone()
		{
			return Clone(_book);
		}

		/// <summary>
		/// The copy is shallow, so the clone shares the XLFont instance with the original. The font
		/// is never copied here.
		/// </summary>
		internal XLStyle Clone(C1XLBook book)
		{
			XLStyle clone = (XLStyle)MemberwiseClone();
			clone._book = book;
			return clone;
		}

		/// <summary>
		/// Returns an <see cref="XLFont"/> object that defines font formatting.
		/// </summary>
		/// <remarks>The font formatting must be enabled with <see cref="XLStyle"/>
		/// object.</remarks>
		public XLFont Font
		{
			get
			{
				return _font;
			}
			set
			{
				_font = value;
			}
		}

		/// <summary>
		/// Gets or sets the foreground (text) color for this <see cref="XLStyle"/> object.
		/// </summary>
		public Color ForeColor
		{
			get
			{
				// An all-zero font colour means no colour was set, and the getter then reports the
				// black system colour with alpha 254.
				if (_font != null && (_font.Color.A != 0 || _font.Color.B != 0 || _font.Color.G != 0 || _font.Color.R != 0))
					return _font.Color;
				try
				{
					return GetSysColor(Colors.Black);
				}
				catch (UnauthorizedAccessException)
				{
				}
				return Color.FromArgb(255, 0, 0, 0);
			}
			set
			{
				// A value differs from the current one only when it does not equal the fallback
				// black. When there is no font, the value itself is dropped and the book's default
				// font is used instead. When there is one, the font is cloned with the value, so
				// fonts that are shared are left unchanged.
				if (ForeColor != value)
				{
					if (_font == null)
						_font = _book.DefaultFont;
					else
						_font = _font.Clone(value);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the background color for this <see cref="XLStyle"/> object.
		/// </summary>
		public Color BackColor
		{
			get
			{
				return _backColor;
			}
			set
			{
				// Setting BackColor also overwrites BackPattern: Solid for any colour that is not
				// transparent, None for a transparent one. Set BackPattern after BackColor to keep
				// a different pattern.
				if (IsTransparent(value))
				{
					_backColor = Color.FromArgb(0, 255, 255, 255);
					BackPattern = XLPatternEnum.None;
				}
				else
				{
					_backColor = value;
					BackPattern = XLPatternEnum.Solid;
				}
			}
		}

		/// <summary>
		/// Gets or sets the background fill pattern for this <see cref="XLStyle"/> object.
		/// Usually this property is set indirectly with setting <see cref="BackColor"/>
		/// property.
		/// </summary>
		public XLPatternEnum BackPattern { get; set; }

		/// <summary>
		/// Gets or sets the pattern color (the pattern fill color). This value is usually
		/// automatically set when the <see cref="BackColor"/> changes.
		/// </summary>
		public Color PatternColor
		{
			get
			{
				return _patternColor;
			}
			set
			{
				_patternColor = IsTransparent(value) ? Color.FromArgb(0, 255, 255, 255) : value;
			}
		}

		/// <summary>
		/// Gets or sets the cell format code. The format codes is basically several different
		/// formatting codes following each other (via semicolon).
		/// </summary>
		/// <remarks>
		/// <para>
		/// The full format code consists of up to four sections, separated by semicolons:
		/// </para>
		/// <para>
		/// "positive number format; negative number format; zero format; text format"
		/// </para>
		/// <para>
		/// If any of the sections is omitted, the section for positive numbers is used for all
		/// types of data. </para>
		/// <para>
		/// The built-in formats are mentioned in the Excel documentation. The most common
		/// formatting codes are (the examples below assume the positive/negative/zero/text format):
		/// </para>
		/// <table>
		/// <tr><th>Code</th><th>Description</th></tr>
		/// <tr><td><b>general</b></td><td>General number format.</td></tr>
		/// <tr><td><b>0</b></td><td>Zero's placeholder, specifies the number of mandatory digits to display.
		/// "0.00;;;" means two digits after the decimal separator.</td></tr>
		/// <tr><td><b>#</b></td><td>Placeholder for some digit. "#.##;;;" means two digits after the
		/// decimal separator.</td></tr>
		/// <tr><td><b>[CCC]</b></td><td>CCC is the currency code.</td></tr>
		/// <tr><td><b>@</b></td><td>Represents the text.</td></tr>
		/// <tr><td><b>_</b></td><td>The next character is not interpreted, but added as is.</td></tr>
		/// <tr><td><b>%</b></td><td>Denotes percent (as in "0.00%;0.00%;-;")</td></tr>
		/// <tr><td><b>/</b></td><td>Fractions ("# ?/?;;;"), displays the number as a fraction, right aligned.</td></tr>
		/// <tr><td><b>?</b></td><td>Displays space for an insignificant digit (insert space for zero).</td></tr>
		/// <tr><td><b>*</b></td><td>Repeats the next character.</td></tr>
		/// <tr><td><b>\n</b></td><td>Escape code (line break, quote mark etc.)</td></tr>
		/// </table>
		/// <para>
		/// Characters that are always displayed on the screen: <b>$, +, -, (, ), {, }, :, space</b>.
		/// </para>
		/// </remarks>
		public string Format
		{
			get
			{
				return (_format == null) ? string.Empty : _format;
			}
			set
			{
				_format = value;
				_isDateFormat = (IndexOfAnyUnquoted(_format, _numberChars) < 0 && IndexOfAnyUnquoted(_format, _dateTimeChars) > -1);
			}
		}

		/// <summary>
		/// Returns or sets the horizontal alignment of object.
		/// </summary>
		public XLAlignHorzEnum AlignHorz { get; set; }

		/// <summary>
		/// Returns or sets the vertical alignment of object.
		/// </summary>
		public XLAlignVertEnum AlignVert { get; set; }

		/// <summary>
		/// True if the cell has the "Shrink To Fit" property set.
		/// </summary>
		public bool ShrinkToFit { get; set; }

		/// <summary>
		/// Not used at the moment yet. 
		/// </summary>
		internal bool MergedCells { get; set; }

		/// <summary>
		/// True if the cell has the "Text Wrap" property set.
		/// </summary>
		public bool WordWrap { get; set; }

		/// <summary>
		/// Gets or sets the indentation of object from left and right
		/// boundaries by (0..15) (+ number - indent from left boundary, - number - indent from right boundary).
		/// Works in Microsoft Excel 2007 and higher. 
		/// </summary>
		public int Indent
		{
			get
			{
				switch (AlignHorz)
				{
					case XLAlignHorzEnum.Undefined:
					case XLAlignHorzEnum.Left:
					case XLAlignHorzEnum.Right:
						break;
					default:
						return 0;
				}

				// Indent reads as 0 unless horizontal alignment is Undefined, Left or Right. In
				// OpenXml mode it is capped at 15, while up to 255 is stored.
				if (_book.CompatibilityMode == CompatibilityMode.OpenXml)
				{
					return Math.Min(15, (int)_indentLevel);
				}
				return _indentLevel;
			}
			set
			{
				if (value < 0 || value > 255)	// this is actually checked by Excel when writing the spreadsheet, but resetting the value prevents any exceptions later
					value = 0;

				// A positive indent needs a side to indent from, so Undefined alignment becomes
				// Left.
				if (AlignHorz == XLAlignHorzEnum.Undefined && value > 0)
					AlignHorz = XLAlignHorzEnum.Left;

				_indentLevel = (short)value;
			}
		}

		/// <summary>
		/// Returns or sets the reading order of object.
		/// </summary>
		public XLReadingDirection Direction { get; set; }

		/// <summary>
		/// Returns or sets the rotation of object.
		/// </summary>
		public int Rotation
		{
			get
			{
				return _rot;
			}
			set
			{
				// Valid values are 0 to 180 and the special 255; anything else is reset to 0.
				if (value < 0 || (value > 180 && value != 255))
					value = 0;
				_rot = (byte)value;
				SetAttribute(AttributeFlags.Align, true);
			}
		}

		/// <summary>
		/// Returns or sets a value that indicates whether this object is locked,
		/// or whether it is not locked.
		/// </summary>
		public bool Locked
		{
			get
			{
				return ((_flocked & 1) != 0);
			}
			set
			{
				// Bit 0 of _flocked is the lock flag; the other bits, which hold the parent index
				// and the XF type, are kept.
				int lck = _flocked & ~1;
				if (value == true)
					lck |= 1;
				_flocked = (short)lck;
			}
		}

		/// <summary>
		/// Sets the same border line style for all four borders around a <see cref="XLStyle"/> object.
		/// </summary>
		/// <param name="style">Border line style.</param>
		public void SetBorderStyle(XLLineStyleEnum style)
		{
			BorderLeft = style;
			BorderTop = style;
			BorderRight = style;
			BorderBottom = style;
		}

		/// <summary>
		/// Sets the same border line color for all four borders around a <see cref="XLStyle"/> object.
		/// </summary>
		/// <param name="color">Border color.</param>
		public void SetBorderColor(Color color)
		{
			BorderColorLeft = color;
			BorderColorTop = color;
			BorderColorRight = color;
			BorderColorBottom = color;
		}

		/// <summary>
		/// The border flag is set when any of the four sides has a line style other than 0.
		/// </summary>
		private void SetBorderAttribute()
		{
			bool isBorderDefined = (BorderLeft != 0
				|| BorderRight != 0
				|| BorderTop != 0
				|| BorderBottom != 0);
			SetAttribute(AttributeFlags.Border, isBorderDefined);
		}

		/// <summary>
		/// Gets or sets the border line style for the left border of a <see cref="XLStyle"/> object.
		/// </summary>
		public XLLineStyleEnum BorderLeft { get; set; }
        
		/// <summary>
		/// Gets or sets the border line style for the right border of a <see cref="XLStyle"/> object.
		/// </summary>
		public XLLineStyleEnum BorderRight { get; set; }
        
		/// <summary>
		/// Gets or sets the border line style for the top border of a <see cref="XLStyle"/> object.
		/// </summary>
		public XLLineStyleEnum BorderTop { get; set; }
        
		/// <summary>
		/// Gets or sets the border line style for the bottom border of a <see cref="XLStyle"/> object.
		/// </summary>
		public XLLineStyleEnum BorderBottom { get; set; }
        
		/// <summary>
		/// Gets or sets the border line color for the left border of a <see cref="XLStyle"/> object.
		/// </summary>
		public Color BorderColorLeft { get; set; }

		/// <summary>
		/// Gets or sets the border line color for the right border of a <see cref="XLStyle"/> object.
		/// </summary>
		public Color BorderColorRight { get; set; }

		/// <summary>
		/// Gets or sets the border line color for the top border of a <see cref="XLStyle"/> object.
		/// </summary>
		public Color BorderColorTop { get; set; }

		/// <summary>
		/// Gets or sets the border line color for the bottom border of a <see cref="XLStyle"/> object.
		/// </summary>
		public Color BorderColorBottom { get; set; }

		/// <summary>
		/// Gets or sets the line border to be drawn diagonally through a the style.
		/// </summary>
		public XLDiagonalFlags Diagonal { get; set; }

		/// <summary>
		/// Gets or sets the line style of the diagonal line border (set with
		/// <see cref="Diagonal"/> flag).
		/// </summary>
		public XLLineStyleEnum DiagonalStyle { get; set; }
        
		/// <summary>
		/// Gets or sets the color of the diagonal line border (see the <see cref="Diagonal"/> flag).
		/// </summary>
		public Color DiagonalColor { get; set; }

		/// <summary>
		/// Converts a .NET string format (<see cref="String.Format"/>) to the Excel number format. 
		/// </summary>
		/// <param name="fmt">The .NET format string to convert.</param>
		/// <param name="dataType">The <see cref="Type"/> of data this format string applies to.</param>
		/// <returns>The Excel-compatible number format string.</returns>
		public static string FormatDotNetToXL(string fmt, Type dataType)
		{
			return FormatDotNetToXL(fmt, dataType, CultureInfo.CurrentCulture);
		}

	    /// <summary>
		/// Converts a .NET string format (<see cref="String.Format"/>) to the Excel number format for the desired <paramref name="culture"/>.
		/// </summary>
		/// <param name="fmt">The .NET format string to convert.</param>
		/// <param name="dataType">The <see cref="Type"/> of data this format string applies to.</param>
		/// <param name="culture">The <see cref="CultureInfo"/> to base the conversion on.</param>
		/// <returns>The Excel-compatible number format string.</returns>
		public static string FormatDotNetToXL(string fmt, Type dataType, CultureInfo culture)
		{
			fmt = FormatDotNetToXLInternal(fmt, dataType, culture);
			return fmt;
		}

		/// <summary>
		/// Converts a .NET string format (<see cref="String.Format"/>) to the Excel number format.
		/// </summary>
		/// <param name="fmt">The .NET format string to convert.</param>
		/// <remarks>
		/// This operation requires .NET source type be inferred from <paramref name="fmt"/>.
		/// If a specific type is not implied (e.g., if you specify <c>{0:g}</c> instead of <c>{0:yyyy-MM-dd}</c>),
		/// the conversion to the Excel number format will automatically apply the <see cref="CultureInfo.CurrentCulture"/>
		/// based on the <see cref="CultureInfo.DateTimeFormat"/> or the <see cref="CultureInfo.NumberFormat"/> <see cref="CultureInfo"/> objects
		/// according to the shortcut conventions specified in <paramref name="fmt"/> parameter.
		/// If you encounter a <see cref="FormatException"/>, you should use the <see cref="FormatDotNetToXL(string, Type)">override</see>
		/// that takes the explicit <see cref="Type"/> of source data.
		/// </remarks>
		/// <returns>The Excel-compatible number format string.</returns>
		public static string FormatDotNetToXL(string fmt)
		{
			return FormatDotNetToXLInternal(fmt, null, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Converts a .NET string format (<see cref="String.Format"/>) to the Excel number format for the desired <paramref name="culture"/>.
		/// </summary>
		/// <param name="fmt">The .NET format string to convert.</param>
		/// <param name="culture">The <see cref="CultureInfo"/> object the conversion will be based on.</param>
		/// <remarks>
		/// This operation requires .NET source type be inferred from <paramref name="fmt"/>.
		/// If a specific type is not implied (e.g., if you specify <c>{0:g}</c> instead of <c>{0:yyyy-MM-dd}</c>),
		/// the conversion to the Excel number format will automatically apply the <paramref name="culture"/>
		/// based on the <see cref="CultureInfo.DateTimeFormat"/> or the <see cref="CultureInfo.NumberFormat"/> <see cref="CultureInfo"/> objects
		/// according to the shortcut conventions specified in <paramref name="fmt"/> parameter.
		/// If you encounter a <see cref="FormatException"/>, you should use the <see cref="FormatDotNetToXL(string, Type)">override</see>
		/// that takes the explicit <see cref="Type"/> of source data.
		/// </remarks>
		/// <returns>The Excel-compatible number format string.</returns>
		public static string FormatDotNetToXL(string fmt, CultureInfo culture)
		{
			return FormatDotNetToXLInternal(fmt, null, culture);
		}

		/// <summary>
		/// Converts an Excel string format to the .NET string format (<see cref="string.Format"/>).
		/// </summary>
		/// <param name="fmt">The Excel format string.</param>
		/// <returns>
		/// The .NET format string.
		/// </returns>
		public static string FormatXLToDotNet(string fmt)
		{
			return FormatXLToDotNetInternal(fmt, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Converts an Excel string format to the .NET string format (<see cref="string.Format"/>) for the desired <paramref name="culture"/>.
		/// </summary>
		/// <param name="fmt">The Excel format string.</param>
		/// <param name="culture">The CultureInfo object for the conversion.</param>
		/// <returns>
		/// The .NET format.
		/// </returns>
		public static string FormatXLToDotNet(string fmt, CultureInfo culture)
		{
			return FormatXLToDotNetInternal(fmt, culture);
		}
        
		private static string AddEscapes(string fmt)
		{
			var sb = new StringBuilder(fmt);
			sb.Replace("\\", "\\\\");
			sb.Replace("/", "\\/");
			sb.Replace(" ", "\\ ");
			return sb.ToString();
		}

		private static char[] _dateTimeChars = new char[] { 'd', 'm', 'y', 's', 'D', 'M', 'Y', 'S' };
		private static char[] _numberChars = new char[] { '0', '#' };

		/// <summary>
		/// Turns a .NET format string into an Excel format. A type other than null, object or
		/// DateTime makes single letters such as "d", "f" and "g" numeric; otherwise they are
		/// treated as date patterns. Null or empty input gives "d" for DateTime and an empty string
		/// otherwise.
		/// </summary>
		private static string FormatDotNetToXLInternal(string fmt, Type dataType, CultureInfo culture)
		{
			if (fmt == null || fmt.Length == 0)
				return (dataType == typeof(DateTime)) ? "d" : string.Empty;

			bool isGenericOrNull = dataType == null || dataType == typeof(object) || dataType == typeof(DateTime);
			var nfi = culture.NumberFormat;
			var dfi = culture.DateTimeFormat;

			int decimals = nfi.NumberDecimalDigits;
			if (fmt.StartsWith("c") || fmt.StartsWith("C"))
				decimals = nfi.CurrencyDecimalDigits;

			// A letter followed by digits, such as "N3", sets decimals to 3 and cuts fmt down to
			// "N". It also forces numeric meaning, so "D5" becomes "00000" rather than a long
			// date.
			if (_rxCharDigits.Match(fmt).Success)
			{
				if (int.TryParse(fmt.Substring(1), out decimals))
				{
					fmt = fmt.Substring(0, 1);
					isGenericOrNull = false;
				}
			}
			string digits = string.Empty;
			// decimals 2 gives digits ".00", so "N2" becomes "#,##0.00" and "P0" becomes "0%".
			if (decimals > 0)
				digits = "." + new string('0', decimals);
			switch (fmt)
			{
				case "c":
				case "C":
					return GetCurrencyFormat(nfi, digits);
				case "n":
				case "N":
					return string.Format("#,##0{0}", digits);
				case "p":
				case "P":
					return string.Format("0{0}%", digits);
				case "e":
				case "E":
					if (digits.Length > 0)
						return string.Format("0{0}E+000", digits);
					return "000000E+000";
				case "x":
				case "X":
					// Excel has no hexadecimal number format, so "x" and "X" give an empty format.
					return string.Empty;
			}

			if (!isGenericOrNull)
			{
				switch (fmt)
				{
					case "D":
					case "d":
						return new string('0', Math.Max(1, decimals));
					case "f":
					case "F":
						return string.Format("0{0}", digits);
					case "g":
					case "G":
						return string.Empty;
				}
			}

			if (isGenericOrNull)
			{
				switch (fmt)
				{
					case "d":
						fmt = dfi.ShortDatePattern;
						break;
					case "D":
						fmt = dfi.LongDatePattern;
						break;
					case "t":
						fmt = dfi.ShortTimePattern;
						break;
					case "T":
						fmt = dfi.LongTimePattern;
						break;
					case "f":
						fmt = string.Format("{0} {1}", dfi.LongDatePattern, dfi.ShortTimePattern);
						break;
					case "F":
						fmt = string.Format("{0} {1}", dfi.LongDatePattern, dfi.LongTimePattern);
						break;
					case "g":
						fmt = string.Format("{0} {1}", dfi.ShortDatePattern, dfi.ShortTimePattern);
						break;
					case "G":
						fmt = string.Format("{0} {1}", dfi.ShortDatePattern, dfi.LongTimePattern);
						break;
					case "m":
					case "M":
						fmt = dfi.MonthDayPattern;
						break;
					case "y":
					case "Y":
						fmt = dfi.YearMonthPattern;
						break;
					case "r":
					case "R":
						fmt = dfi.RFC1123Pattern;
						break;
					case "s":
						fmt = dfi.SortableDateTimePattern;
						break;
					case "u":
						fmt = dfi.UniversalSortableDateTimePattern;
						break;
					case "U":
						fmt = dfi.FullDateTimePattern;
						break;
				}
				// Spaces, slashes and backslashes taken from culture patterns are escaped so Excel
				// shows them as literals. This runs for every format on this path, not only the
				// expanded patterns.
				fmt = AddEscapes(fmt);
			}

			if (isGenericOrNull)
			{
				var fmtNameString = fmt.ToLower();
				if (IndexOfAnyUnquoted(fmtNameString, _timeChars) > -1)
				{
					fmt = ReplaceUnquoted(fmt, ".ff", ".00");
					fmt = ReplaceUnquoted(fmt, ".f", ".0");
					// A 't' marker means a 12-hour clock, and here "h" is raised to "H". Excel
					// reads a plain "h" as 12-hour only when AM/PM is present, which the next
					// replacements add.
					if (fmt.IndexOf('t') > -1)
						fmt = ReplaceUnquoted(fmt, "h", "H");
				}

				if (IndexOfAnyUnquoted(fmtNameString, _dateChars) > -1)
				{
					fmt = ReplaceUnquoted(fmt, "M", "m");
					fmt = ReplaceUnquoted(fmt, "d", "D");
					fmt = ReplaceUnquoted(fmt, "y", "Y");
				}

				// "tt" must be replaced before the single "t", or each "t" would become "A/P" and
				// give "A/PA/P".
				fmt = ReplaceUnquoted(fmt, "tt", "AM/PM");
				fmt = ReplaceUnquoted(fmt, "t", "A/P");


				// Only the exact culture name "jp-jp" gets the Japanese locale prefix. Standard
				// .NET culture names are case-insensitive "ja-JP", so that value does not reach
				// this branch.
				if (culture.ToString().ToLower().Equals("jp-jp"))
				{
					fmt = "[$-411]" + fmt;
				}
			}

			// for all types, if we're here
			fmt = fmt.Replace("'", "\"");

			return fmt;
		}

		//Use the current culture
		private static string GetCurrencyFormat(NumberFormatInfo nfi, string strDigits)
		{
			string baseFormat = string.Empty;
			// Grouping "#,##0" is used only when the culture defines a positive first group size;
			// otherwise the result is plain "0".
			string result = nfi.CurrencyGroupSizes.Length > 0 && nfi.CurrencyGroupSizes[0] > 0 ? "#,##0" : "0";
			result += strDigits;

			switch (nfi.CurrencyPositivePattern)
			{
				case 1:
					baseFormat = result + "$;";
					break;
				case 2:
					baseFormat = "$ " + result + ";";
					break;
				case 3:
					baseFormat = result + " $;";
					break;
				default:
					baseFormat = "$" + result + ";";
					break;
			}
			switch (nfi.CurrencyNegativePattern)
			{
				case 1:
					baseFormat += "-$" + result;
					break;
				case 2:
					baseFormat += "$-" + result;
					break;
				case 3:
					baseFormat += "$" + result + "-";
					break;
				case 4:
					baseFormat += "(" + result + "$)";
					break;
				case 5:
					baseFormat += "-" + result + "$";
					break;
				case 6:
					baseFormat += result + "-$";
					break;
				case 7:
					baseFormat += result + "$-";
					break;
				case 8:
					baseFormat += "-" + result + " $";
					break;
				case 9:
					baseFormat += "-$ " + result;
					break;
				case 10:
					baseFormat += result + " $-";
					break;
				case 11:
					baseFormat += "$ " + result + "-";
					break;
				case 12:
					baseFormat += "$ -" + result;
					break;
				case 13:
					baseFormat += result + "- $";
					break;
				case 14:
					baseFormat += "($ " + result + ")";
					break;
				case 15:
					baseFormat += "(" + result + " $)";
					break;
				default:
					baseFormat += "($" + result + ")";
					break;
			}

			if (nfi.CurrencySymbol != "$")
			{
				// With CurrencySymbol "€", pattern 3 and digits ".00", "#,##0.00 $;-#,##0.00 $"
				// becomes "#,##0.00 \"€\";-#,##0.00 \"€\"".
				baseFormat = baseFormat.Replace("$", "\"" + nfi.CurrencySymbol + "\"");
			}

			return baseFormat;
		}

		/// <summary>
		/// Turns an Excel number format into a .NET one. Order matters: currency tags are rewritten
		/// to quoted literals before all other bracket sections are removed, then padding, escape,
		/// spacing and text markers are removed before the date and time letters are recased.
		/// </summary>
		private static string FormatXLToDotNetInternal(string fmt, CultureInfo culture)
		{
			if (string.IsNullOrEmpty(fmt))
				return string.Empty;

			// "[$€-407]" becomes "'€'"; the locale part after the dash is dropped. This must run
			// before _rxBrackets, which would otherwise delete the symbol along with the tag.
			fmt = _rxCurrency.Replace(fmt, "'$1'");
			fmt = _rxBrackets.Replace(fmt, string.Empty);
			// A trailing fraction such as " ?/?" has no .NET equivalent and is approximated by
			// four optional decimals.
			fmt = _rxFraction.Replace(fmt, ".####");

			fmt = ReplaceUnquoted(fmt, "*", string.Empty);
			fmt = ReplaceUnquoted(fmt, "\\", string.Empty);
			// The two-character "_(", "_)" and "_-" are removed before the lone "_", so the
			// character after the underscore goes with it.
			fmt = ReplaceUnquoted(fmt, "_(", string.Empty);
			fmt = ReplaceUnquoted(fmt, "_)", string.Empty);
			fmt = ReplaceUnquoted(fmt, "_-", string.Empty);
			fmt = ReplaceUnquoted(fmt, "_", string.Empty);
			fmt = ReplaceUnquoted(fmt, "@", string.Empty);

			// first check for times
			var fmtNameString = fmt.ToLower();
			if (IndexOfAnyUnquoted(fmtNameString, _timeChars) > -1)
			{
				fmt = ReplaceUnquoted(fmt, "h", "H");
				fmt = ReplaceUnquoted(fmt, "S", "s");
				fmt = ReplaceUnquoted(fmt, ".00", ".ff");
				fmt = ReplaceUnquoted(fmt, ".0", ".f");

				// With a date present, only minutes written after a colon stay lowercase; every
				// other "m" is turned into the month "M" further down.
				if (IndexOfAnyUnquoted(fmtNameString, _dateChars) > -1)
				{
					fmt = ReplaceUnquoted(fmt, ":MM", ":mm");
					fmt = ReplaceUnquoted(fmt, ":M", ":m");
				}
				else
				{
					// Excel uses "M" for months, mixed with h:mm -- .NET lowercase "m" is for minutes (i.e. "M" = "MM")
					fmt = ReplaceUnquoted(fmt, "M", "m");
				}
				fmt = ReplaceUnquoted(fmt, "am/pm", "tt", true);
				fmt = ReplaceUnquoted(fmt, "a/p", "t", true);
				// Once a 12-hour "t" marker is present, hours go back to lowercase "h"; "H" would
				// print 24-hour values next to AM/PM.
				if (fmt.IndexOf('t') > -1)
					fmt = ReplaceUnquoted(fmt, "H", "h");

				// trim off all but the first section
				int pos = fmt.IndexOf(';');
				if (pos > -1)
					fmt = fmt.Substring(0, pos);
			}

			if (IndexOfAnyUnquoted(fmtNameString, _dateChars) > -1)
			{
				// in .NET, upper case "M" is for month
				fmt = ReplaceUnquoted(fmt, "m", "M");

				// day
				fmt = ReplaceUnquoted(fmt, "D", "d");

				// and year
				fmt = ReplaceUnquoted(fmt, "Y", "y");

				// since this is a DateTime format, we have to use the MM's again to convert a "m:ss" timespan to ".NET"
				if (IndexOfAnyUnquoted(fmtNameString, _timeChars) > -1)
				{
					fmt = ReplaceUnquoted(fmt, ":MM", ":mm");
					fmt = ReplaceUnquoted(fmt, ":M", ":m");
				}

				int pos = fmt.IndexOf(';');
				if (pos > -1)
					fmt = fmt.Substring(0, pos);
			}

			fmt = fmt.Replace("\"", "'");

			return fmt;
		}

		internal static string ReplaceUnquoted(string s, string find, string replace)
		{
			return ReplaceUnquoted(s, find, replace, false);
		}

		/// <summary>
		/// Replaces each occurrence of find that starts outside single quotes, double quotes and a
		/// backslash escape; quoted literals pass through untouched. Matched text is skipped whole,
		/// so its characters never toggle the quote state. Without ignoreCase, a string with no
		/// ordinal match at all returns at once, unchanged.
		/// </summary>
		internal static string ReplaceUnquoted(string s, string find, string replace, bool ignoreCase)
		{
			if (!ignoreCase && s.IndexOf(find) < 0)
				return s;
			bool inDoubleQuotes = false, inSingleQuotes = false, escaped = false;
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				// in escape or quote?
				bool checkReplace = !inDoubleQuotes && !inSingleQuotes && !escaped;
				int compareLen = find.Length;

				// check for sub-string match!
				if (checkReplace &&
						string.Compare(s, i, find, 0, compareLen, ignoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture)
						== 0)
				{
					// jump ahead
					i += (compareLen - 1);

					// copy substitute string in
					sb.Append(replace);
				}
				else
				{
					// copy characters as-is
					sb.Append(c);

					// track quotes and escapes
					escaped = !escaped && c == '\\';
					if (c == '\'' && !inDoubleQuotes)
						inSingleQuotes = !inSingleQuotes;
					if (c == '\"' && !inSingleQuotes)
						inDoubleQuotes = !inDoubleQuotes;
				}
			}
			return sb.ToString();
		}

		// returns pos of match, excluding quotes and escapes
		internal static int IndexOfAnyUnquoted(string s, params char[] chars)
		{
			bool inDoubleQuotes = false, inSingleQuotes = false, escaped = false, inBrackets = false;
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				bool checkForMatch = !inDoubleQuotes && !inSingleQuotes && !escaped && !inBrackets;
				if (checkForMatch)
				{
					foreach (char q in chars)
					{
						if (c == q)
							return i;
					}
				}
				escaped = !escaped && c == '\\';
				if (c == '\'' && !inDoubleQuotes)
					inSingleQuotes = !inSingleQuotes;
				if (c == '\"' && !inSingleQuotes)
					inDoubleQuotes = !inDoubleQuotes;
				if (c == '[' && !inSingleQuotes && !inDoubleQuotes)
					inBrackets = true;
				else if (c == ']' && !inSingleQuotes && !inDoubleQuotes)
					inBrackets = false;
			}
			return -1;
		}

		/// <summary>
		/// Colors equal - opaque object.
		/// </summary>
		/// <param name="clr">Actual color.</param>
		/// <param name="r">Red component.</param>
		/// <param name="g">Green component.</param>
		/// <param name="b">Blue component.</param>
		/// <returns>True if actual colors same, otherwise false.</returns>
		internal static bool IsEqual(Color clr, byte r, byte g, byte b)
		{
			return clr.A >= 254 && clr.R == r && clr.G == g && clr.B == b;
		}

		/// <summary>
		/// Colors equal - transparent object.
		/// </summary>
		/// <param name="clr">Actual color.</param>
		/// <param name="a">Alpha component.</param>
		/// <param name="r">Red component.</param>
		/// <param name="g">Green component.</param>
		/// <param name="b">Blue component.</param>
		/// <returns>True if actual colors same, otherwise false.</returns>
		internal static bool IsEqual(Color clr, byte a, byte r, byte g, byte b)
		{
			return clr.A == a && clr.R == r && clr.G == g && clr.B == b;
		}

		/// <summary>
		/// Colors equal.
		/// </summary>
		/// <param name="clr1">First color.</param>
		/// <param name="clr2">Second color.</param>
		/// <returns>True if colors same, otherwise false.</returns>
		internal static bool IsEqual(Color clr1, Color clr2)
		{
			return clr1.A == clr2.A
				&& clr1.R == clr2.R
				&& clr1.G == clr2.G
				&& clr1.B == clr2.B;
		}

		/// <summary>
		/// Empty color
		/// </summary>
		/// <param name="clr">Actual color.</param>
		/// <returns>True if color is empty, otherwise false.</returns>
		internal static bool IsEmpty(Color clr)
		{
			return clr.A == 0 && clr.R == 0
				&& clr.G == 0 && clr.B == 0;
		}

		/// <summary>
		/// Auto color (finest color for current output exists).
		/// </summary>
		/// <param name="clr">Actual color.</param>
		/// <returns>True if color is auto, otherwise false.</returns>
		internal static bool IsAuto(Color clr)
		{
			return clr.A == 255 && clr.R == 255
					&& clr.G == 255 && clr.B == 255;
		}
		/// <summary>
		/// Transparent color.
		/// </summary>
		/// <param name="clr">Actual color.</param>
		/// <returns>True if colot transparent, otherwise false.</returns>
		internal static bool IsTransparent(Color clr)
		{
			return clr.A == 0;
		}

		/// <summary>
		/// Merges two <see cref="XLStyle"/>s into new object. This object remains unchanged.
		/// </summary>
		/// <param name="style">Another (existing) style.</param>
		/// <returns>New <see cref="XLStyle"/> with the merged data of both current
		/// and existing ones.</returns>
		internal XLStyle Merge(XLStyle style)
		{
			return Merge(style, true);
		}

		/// <summary>
		/// Copies the argument style and fills in only the values it leaves at their defaults, such
		/// as transparent, None, Undefined, empty or false, from this style. When full is false,
		/// only the font, border styles and border colours are merged. A null argument returns this
		/// style itself, not a copy.
		/// </summary>
		internal XLStyle Merge(XLStyle style, bool full)
		{
			if (style == null)
				return this;
			XLStyle clone = style.Clone();
			if (clone.Font == null && Font != null)
				clone.Font = Font;
			// ForeColor never reads back as transparent, because the getter falls back to the
			// system colour of alpha 254, so this branch does not take effect.
			if (full && IsTransparent(clone.ForeColor) && clone.ForeColor != ForeColor)
				clone.ForeColor = ForeColor;
			if (full && IsTransparent(clone.BackColor) && clone.BackColor != BackColor)
				clone.BackColor = BackColor;
			if (full && clone.Format == string.Empty && clone.Format != Format)
				clone.Format = Format;
			if (full && clone.AlignHorz == XLAlignHorzEnum.Undefined && clone.AlignHorz != AlignHorz)
				clone.AlignHorz = AlignHorz;
			if (full && clone.AlignVert == XLAlignVertEnum.Undefined && clone.AlignVert != AlignVert)
				clone.AlignVert = AlignVert;
			if (full && !clone.ShrinkToFit && clone.ShrinkToFit != ShrinkToFit)
				clone.ShrinkToFit = true;
			if (full && clone.Direction == XLReadingDirection.System && clone.Direction != Direction)
				clone.Direction = Direction;
			if (full && !clone.WordWrap && clone.WordWrap != WordWrap)
				clone.WordWrap = true;
			if (full && clone.Rotation == 0 && clone.Rotation != Rotation)
				clone.Rotation = Rotation;
			if (full && clone.Indent == 0 && clone.Indent != Indent)
				clone.Indent = Indent;

			if (clone.BorderLeft == XLLineStyleEnum.None && clone.BorderLeft != BorderLeft)
				clone.BorderLeft = BorderLeft;
			if (clone.BorderTop == XLLineStyleEnum.None && clone.BorderTop != BorderTop)
				clone.BorderTop = BorderTop;
			if (clone.BorderRight == XLLineStyleEnum.None && clone.BorderRight != BorderRight)
				clone.BorderRight = BorderRight;
			if (clone.BorderBottom == XLLineStyleEnum.None && clone.BorderBottom != BorderBottom)
				clone.BorderBottom = BorderBottom;

			if (IsTransparent(clone.BorderColorLeft) && clone.BorderColorLeft != BorderColorLeft)
				clone.BorderColorLeft = BorderColorLeft;
			if (IsTransparent(clone.BorderColorTop) && clone.BorderColorTop != BorderColorTop)
				clone.BorderColorTop = BorderColorTop;
			if (IsTransparent(clone.BorderColorRight) && clone.BorderColorRight != BorderColorRight)
				clone.BorderColorRight = BorderColorRight;
			if (IsTransparent(clone.BorderColorBottom) && clone.BorderColorBottom != BorderColorBottom)
				clone.BorderColorBottom = BorderColorBottom;

			if (full && clone.Diagonal == XLDiagonalFlags.None && clone.Diagonal != Diagonal)
				clone.Diagonal = Diagonal;
			if (full && clone.DiagonalStyle == XLLineStyleEnum.None && clone.DiagonalStyle != DiagonalStyle)
				clone.DiagonalStyle = DiagonalStyle;
			if (full && IsTransparent(clone.DiagonalColor) && clone.DiagonalColor != DiagonalColor)
				clone.DiagonalColor = DiagonalColor;

			if (full && clone.BackPattern == XLPatternEnum.Default && clone.BackPattern != BackPattern)
				clone.BackPattern = BackPattern;
			if (full && IsTransparent(clone.PatternColor) && clone.PatternColor != PatternColor)
				clone.PatternColor = PatternColor;

			if (full && !clone.Locked && clone.Locked != Locked)
				clone.Locked = true;

			return clone;
		}

		/// <summary>
		/// Returns a value indicating whether this instance is equal to a specified object.
		/// </summary>
		/// <param name="obj">Object to compare with this instance.</param>
		/// <returns>True if the specified object is equal to this instance, otherwise False.</returns>
		public override bool Equals(object obj)
		{
			XLStyle pattern = obj as XLStyle;
			if (pattern == null)
				return false;
			if (pattern.Font == null && Font != null)
				return false;
			if (pattern.Font != null && Font == null)
				return false;
			if (pattern.Font != null && !pattern.Font.Equals(Font))
				return false;
			if (pattern.ForeColor != ForeColor)
				return false;
			if (pattern.BackColor != BackColor)
				return false;
			if (pattern.Format != Format)
				return false;
			if (pattern.AlignHorz != AlignHorz)
				return false;
			if (pattern.AlignVert != AlignVert)
				return false;
			if (pattern.ShrinkToFit != ShrinkToFit)
				return false;
			if (pattern.Direction != Direction)
				return false;
			if (pattern.WordWrap != WordWrap)
				return false;
			if (pattern.Rotation != Rotation)
				return false;
			if (pattern.Indent != Indent)
				return false;
			if (pattern.BorderLeft != BorderLeft)
				return false;
			if (pattern.BorderTop != BorderTop)
				return false;
			if (pattern.BorderRight != BorderRight)
				return false;
			if (pattern.BorderBottom != BorderBottom)
				return false;
			if (pattern.BorderColorLeft != BorderColorLeft)
				return false;
			if (pattern.BorderColorTop != BorderColorTop)
				return false;
			if (pattern.BorderColorRight != BorderColorRight)
				return false;
			if (pattern.BorderColorBottom != BorderColorBottom)
				return false;
			if (pattern.Diagonal != Diagonal)
				return false;
			if (pattern.DiagonalStyle != DiagonalStyle)
				return false;
			if (pattern.DiagonalColor != DiagonalColor)
				return false;
			if (pattern.BackPattern != BackPattern)
				return false;
			if (pattern.PatternColor != PatternColor)
				return false;
			if (pattern.Locked != Locked)
				return false;
			return true;
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <remarks>Implicit implemetation.</remarks>
		/// <returns>A 32-bit signed integer hash code.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Matches "[$symbol-locale]" and captures the symbol part up to the first '-' or ']'.
		/// </summary>
		static Regex _rxCurrency = new Regex(@"\[\$([^\-\]]+)[^\]]*\]", RegexOptions.Singleline);
		static Regex _rxCharDigits = new Regex("^[A-Za-z][0-9]+$", RegexOptions.Singleline);
		static Regex _rxBrackets = new Regex(@"\[[^\]]*\]", RegexOptions.Singleline);
		/// <summary>
		/// Matches a fraction such as " ?/?" or " ??/16" only at the end of the format.
		/// </summary>
		static Regex _rxFraction = new Regex(@" \?+/[0-9\?]+$", RegexOptions.Singleline);
		static char[] _timeChars = new char[] { 's', 'a', ':' };
		static char[] _dateChars = new char[] { 'd', 'y', '/' };
	}
}
