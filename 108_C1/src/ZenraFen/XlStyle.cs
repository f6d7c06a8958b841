using System;
using System.Globalization;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Metafile.Util.Localization;

namespace C1.ZenraFen
{
	/// <summary>
	/// Represents the style of an Excel cell.
	/// </summary>
	internal class XlStyle : System.ICloneable
	{
		const int FORECOLOR_AUTOMATIC = 64;
		const int BACKCOLOR_AUTOMATIC = 65;
		const int UNDEFINED_COLOR = 0x7fff;

		static int[] _excelPalette;

		Workbook _book;

		private System.Drawing.Font _font;
		private System.Drawing.Color _fontColor;
		private System.Drawing.Color _fillColor;
		private System.Drawing.Color _patternColor;
		private string _formatString;
		private SortOrder _horAlignment;
		private RecordType _verAlignment;
		private bool _wrapText;

		internal bool isCustomFormat;
		internal short fontIndex;
		internal short formatIndex;
		internal short protectionFlags;
		internal byte alignmentByte;
		internal byte indentLevel;
		internal byte rotationByte;
		internal byte attributeFlags;
		internal int borderData;
		internal int colorData;
		internal short miscFlags;

		private static char[] _dateTimeChars;
		private static char[] _numberChars;
		static int _UICultureId = -1;
		private static char[] _ms;
		private static char[] _ds;
		private static Regex _quoteReplace;
		private static Regex _precisionRegex;
		private static Regex _escBackslashRemove;
		private static Regex _trimFractionOptional;

		internal static Color ColorFromIndex(int index)
		{
			// The automatic and undefined indexes map to system colours, so ColorToIndex can map
			// those colours straight back.
			if (index == BACKCOLOR_AUTOMATIC) return SystemColors.Window;
			if (index == FORECOLOR_AUTOMATIC) return SystemColors.WindowFrame;
			if (index == UNDEFINED_COLOR) return SystemColors.WindowText;
			// Index 0 means "no colour". An empty colour setter leaves the field 0, so reading it
			// back gives Transparent.
			if (index == 0) return Color.Transparent;

			// Indexes past the palette read as black rather than throwing.
			if (index > _excelPalette.Length - 1) return Color.Black;
			int argb = _excelPalette[index];
			// Palette entries store red in the low byte and blue in bits 16 to 23. For example,
			// 0x00FF8000 gives R=0x00, G=0x80, B=0xFF.
			return Color.FromArgb((argb & 0x0ff), (argb & 0x0ff00) >> 8, (argb & 0x0ff0000) >> 16);
		}

		internal static short ColorToIndex(Color color)
		{
			if (color == SystemColors.Window) return BACKCOLOR_AUTOMATIC;
			if (color == SystemColors.WindowFrame) return FORECOLOR_AUTOMATIC;
			if (color == SystemColors.WindowText) return UNDEFINED_COLOR;
			// An empty colour (alpha 0) maps to automatic background, so Transparent is written as
			// "automatic".
			if (IsEmptyColor(color)) return BACKCOLOR_AUTOMATIC;
			
			const int MAX_DIFF = int.MaxValue;
			int foundIndex = 0;
			int diff = MAX_DIFF;
			// This is a nearest match by squared RGB distance over indexes 8 to 63. The loop stops
			// early on an exact match (diff 0). For instance, (250,0,0) against a pure red entry
			// gives distance 25.
			for (int ix = 8; ix < FORECOLOR_AUTOMATIC && diff > 0; ix++) // the palette has 56 entries
			{
				Color palColor = ColorFromIndex(ix);
				int offsetR = color.R - palColor.R;
				int offsetG = color.G - palColor.G;
				int offsetB = color.B - palColor.B;
				int newDiff = offsetR * offsetR + offsetG * offsetG + offsetB * offsetB;
				if (newDiff < diff)
				{
					diff = newDiff;
					foundIndex = ix;
				}
			}
			return (short)foundIndex;
		}

		public XlStyle(Workbook book)
		{
			if (book == null)
			{
				string message = "Invalid parameter in XLStyle ctor ('book' must be non-null).";
				throw new ArgumentException(Localizer.Translate(message));
			}
			this._book = book;
			// New styles are locked by default, and setting the alignments to Option0 leaves the
			// alignment attribute bit cleared.
			this.Locked = true;
			// Setting FillColor to Transparent also resets FillPattern to 0.
			this.FillColor = Color.Transparent;
			this.FontColor = Color.Transparent;
			this.PatternColor = Color.Transparent;
			this.VerticalAlignment = RecordType.Option0;
			this.HorizontalAlignment = SortOrder.Option0;
		}

		internal XlStyle(Workbook workBook, BiffReader reader)
		{
			this._book = workBook;
			fontIndex = reader.ReadInt16();
			formatIndex = reader.ReadInt16();
			protectionFlags = reader.ReadInt16();
			alignmentByte = reader.ReadByte();
			indentLevel = reader.ReadByte();
			rotationByte = reader.ReadByte();
			attributeFlags = reader.ReadByte();
			borderData = reader.ReadInt32();
			colorData = reader.ReadInt32();
			miscFlags = reader.ReadInt16();

			this.MapStyleToExcel();
		}

		internal XlStyle(Workbook workBook, int fontIx, int numberFormatIx, int protection, int attributes)
		{
			this._book = workBook;
			fontIndex = (short)fontIx;
			formatIndex = (short)numberFormatIx;
			protectionFlags = (short)protection;
			alignmentByte = 32;
			indentLevel = 0;
			rotationByte = 0;
			attributeFlags = (byte)attributes;
			borderData = 0;
			colorData = 0;
			miscFlags = 8384;
			this.MapStyleToExcel();
		}

		internal bool Hidden
		{
			get {return ((protectionFlags & 0x04) != 0);}
		}

		internal void SetAttribute(FontStyles flag, bool value)
		{
			if (value)
			{
				attributeFlags |= (byte)flag;
				return;
			}
			attributeFlags = (byte)(attributeFlags & ~(byte)flag);
		}

		internal bool HasAttribute(FontStyles flag)
		{
			return ((attributeFlags & (byte)flag) != 0);
		}

		internal void WriteRecord(BiffWriter writer)
		{
			writer.BeginRecord(ColorIndex.XF);
			writer.WriteInt16(fontIndex);
			writer.WriteInt16(formatIndex);
			writer.WriteInt16(protectionFlags);
			writer.WriteByte(alignmentByte);
			writer.WriteByte(indentLevel);
			writer.WriteByte(rotationByte);
			writer.WriteByte(attributeFlags);
			writer.WriteInt32(borderData);
			writer.WriteInt32(colorData);
			writer.WriteInt16(miscFlags);
			writer.EndRecord();
		}

		void MapStyleToExcel()
		{
			_fillColor = ColorFromIndex(miscFlags & 0x07f);
			_patternColor = ColorFromIndex((miscFlags & 0x3f80) >> 7);
			// Bits 0 to 2 of alignmentByte are horizontal, bit 3 is wrap and bits 4 and 5 are
			// vertical. The default 32 (0x20) decodes to horizontal 0, vertical 2 and no wrap.
			_horAlignment = (SortOrder)(alignmentByte & 7);
			_verAlignment = (RecordType)((alignmentByte & 0x30) >> 4);
			_wrapText = ((alignmentByte & 0x8) != 0);

			FontInfo xlFontAux = _book.CellFormats[fontIndex] as FontInfo;
			if (xlFontAux != null)
			{
				_font = xlFontAux.DrawingFont;
				_fontColor = ColorFromIndex(xlFontAux.ColorIndex);
			}
			_formatString = _book.CustomFormats[formatIndex] as string;
			// A format counts as custom only when, outside quotes and escapes, it holds date/time
			// characters and no number characters.
			isCustomFormat = IndexOfUnquoted(_formatString, _numberChars) < 0 && IndexOfUnquoted(_formatString, _dateTimeChars) > -1;

			// When the style is hidden or no attribute bit was read, every flag bit is inverted
			// before the low two bits are cleared below. The checks that follow then drop fill,
			// font and alignment whose attribute bit is not set.
			if (Hidden || attributeFlags == 0)
			{
				attributeFlags = (byte)~attributeFlags;
			}
			attributeFlags &= 252;
			// A fill with pattern 0 is treated as no fill even if the attribute bit is set.
			if (!HasAttribute(FontStyles.Bit64) || FillPattern == 0)
			{
				FillColor = Color.Transparent;
				PatternColor = Color.Transparent;
			}
			if (!HasAttribute(FontStyles.Bit8))
			{
				Font = null;
				FontColor = Color.Transparent;
			}
			if (!HasAttribute(FontStyles.Bit16))
			{
				HorizontalAlignment = SortOrder.Option0;
				VerticalAlignment = RecordType.Option0;
			}
		}

		#region Map styles

		/// <summary>
		/// Registers the number format and font of the current style in a book
		/// and prepares the record values.
		/// </summary>
		/// <param name="book">The book that receives the style.</param>
		internal void AddToBook(Workbook book)
		{
			// formatIndex -1 marks "not found yet". It becomes 0 further down if no format is
			// registered.
			SetAttribute(FontStyles.Bit128, true);
			formatIndex = -1;

			//copy number format
			SetAttribute(FontStyles.Bit4, false);
			if (NumberFormat != null && NumberFormat.Length > 0)
			{
				SetAttribute(FontStyles.Bit4, true);
				string key = NumberFormat;
				short ix = 0;
				// ix ends up as the last key enumerated. A new format goes one past it, but never
				// below 164.
				foreach (short aKey in book.CustomFormats.Keys)
				{
					ix = aKey;
					if ((string)book.CustomFormats[aKey] == key)
					{
						formatIndex = aKey;
						break;
					}
				}
				if (formatIndex < 0)
				{
					int newIx = Math.Max(164, ix + 1);
					formatIndex = (short)newIx;
					book.CustomFormats[formatIndex] = key;
				}
			}
			// An empty NumberFormat falls back to index 0.
			if (formatIndex < 0) formatIndex = 0;

			//copy font attributes
			fontIndex = -1;
			SetAttribute(FontStyles.Bit8, false);
			if (Font != null || FontColor != System.Drawing.Color.Transparent)
			{
				SetAttribute(FontStyles.Bit8, true);
				Font fontAux = Font;
				Color colorAux = FontColor;
				// A style that sets only a colour or only a font still needs a full FontInfo. The
				// missing half is taken from the book default font or from WindowText.
				if (fontAux == null) fontAux = book.DefaultFont;
				if (colorAux == System.Drawing.Color.Transparent) colorAux = SystemColors.WindowText;

				int index = ColorToIndex(colorAux);
				// Fonts are reused only when both the drawing font and the palette index match.
				// The match is on the index, not the exact colour, so near colours share one
				// entry.
				for (short ix = 0; ix < book.CellFormats.Count; ix++)
				{
					FontInfo currFont = (FontInfo)book.CellFormats[ix];
					if (currFont.DrawingFont.Equals(fontAux) && currFont.ColorIndex == index)
					{
						fontIndex = ix;
						break;
					}
				}
				if (fontIndex < 0)
				{
					FontInfo localFont = new FontInfo(fontAux, colorAux);
					book.CellFormats.Add(localFont);
					// The new font's index is its position in CellFormats, so entries must never
					// be removed or reordered after they are registered.
					fontIndex = (short)(book.CellFormats.Count - 1);
				}
			}
			if (fontIndex < 0) fontIndex = 0;

			//copy alignment
			alignmentByte = 32;
			SetAttribute(FontStyles.Bit16, false);
			if (HorizontalAlignment != SortOrder.Option0 || VerticalAlignment != RecordType.Option0 || WrapText)
			{
				SetAttribute(FontStyles.Bit16, true);
				alignmentByte = (byte)(WrapText ? 0x08 : 0);
				int localHorAlignment = (HorizontalAlignment != SortOrder.Option0) ? (int)HorizontalAlignment : 0;
				alignmentByte |= (byte)(localHorAlignment & 0x07);
				// An unset vertical alignment is written as 2, the same value the default 32
				// decodes to.
				int localVerAlignment = (VerticalAlignment != RecordType.Option0) ? (int)VerticalAlignment : 2;
				alignmentByte |= (byte)((localVerAlignment << 4) & 0x30);
			}

			//copy fill
			miscFlags = 8384;
			SetAttribute(FontStyles.Bit64, false);
			if (FillColor != System.Drawing.Color.Transparent)
			{
				SetAttribute(FontStyles.Bit64, true);
				int colorPattern = ColorToIndex(FillColor);
				int colorPattern2 = ColorToIndex(PatternColor);
				// The fill index goes in bits 0 to 6 and the pattern index in bits 7 to 13, each
				// masked to 7 bits.
				miscFlags = (short)((colorPattern & 0x7F) | ((colorPattern2 << 7) & 0x3F80));
			}

			//borders without color are drawn black
			if (BorderTop != 0 && IsEmptyColor(TopBorderColor)) TopBorderColor = Color.Black;
			if (BorderBottom != 0 && IsEmptyColor(DiagonalBorderColor)) DiagonalBorderColor = Color.Black;
			if (BorderLeft != 0 && IsEmptyColor(LeftBorderColor)) LeftBorderColor = Color.Black;
			if (BorderRight != 0 && IsEmptyColor(BottomBorderColor)) BottomBorderColor = Color.Black;
			if (Orientation != 0 && DiagonalBorderStyle != 0 && IsEmptyColor(RightBorderColor)) RightBorderColor = Color.Black;
		}

		#endregion Map styles

		#region ICloneable Members

		/// <summary>
		/// Copies the current <see cref="XlStyle"/> object.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets/Sets the Font element.
		/// </summary>
		public Font Font
		{
			get {return _font;}
			set {_font = value;}
		}

		/// <summary>
		/// Gets/Sets the Font color.
		/// </summary>
		public Color FontColor
		{
			get {return _fontColor;}
			set {_fontColor = IsEmptyColor(value) ? Color.Transparent : value;}
		}

		/// <summary>
		/// Gets/Sets the background color.
		/// </summary>
		public Color FillColor
		{
			get {return _fillColor;}
			set
			{
				// SystemColors.Window counts as "no fill" because it is the automatic background
				// colour.
				if (IsEmptyColor(value) || value == SystemColors.Window)
				{
					_fillColor = Color.Transparent;
					FillPattern = 0;
					return;
				}
				_fillColor = value; 
				// Any real fill colour forces a solid pattern and overwrites an earlier pattern
				// choice.
				FillPattern = FillPattern.Solid;
			}
		}

		/// <summary>
		/// Gets/Sets the pattern of the background.
		/// </summary>
		public FillPattern FillPattern
		{
			// The pattern takes the top 6 bits of colorData.
			get {return (FillPattern)(short)(colorData >> 26);}
			// 67108863 is 0x3FFFFFF, which keeps the low 26 bits (border colours and diagonal
			// style) while the pattern is replaced.
			set {long patHelp = colorData & 67108863L; colorData = (int)patHelp | ((short)value << 26);}
		}

		/// <summary>
		/// Gets/Sets the pattern color.
		/// </summary>
		public Color PatternColor
		{
			get {return _patternColor;}
			set {_patternColor = IsEmptyColor(value) ? Color.Transparent : value;}
		}

		/// <summary>
		/// Gets/Sets the number format string.
		/// </summary>
		public string NumberFormat
		{
			get
			{
				// An unset format reads as an empty string, never null.
				if (_formatString == null) return string.Empty;
				return _formatString;
			}
			set
			{
				_formatString = value;
				isCustomFormat = IndexOfUnquoted(_formatString, _numberChars) < 0 && IndexOfUnquoted(_formatString, _dateTimeChars) > -1;
			}
		}

		/// <summary>
		/// Gets/Sets the method of horizontal text alignment.
		/// </summary>
		public SortOrder HorizontalAlignment
		{
			get {return _horAlignment;}
			set
			{
				_horAlignment = value;
				this.SetAttribute(FontStyles.Bit16, !(value == SortOrder.Option0));
			}
		}

		/// <summary>
		/// Gets/Sets the method of vertical text alignment.
		/// </summary>
		public RecordType VerticalAlignment
		{
			get {return _verAlignment;}
			set
			{
				_verAlignment = value;
				this.SetAttribute(FontStyles.Bit16, !(value == RecordType.Option0));
			}
		}

		/// <summary>
		/// Gets/Sets whether long text wraps.
		/// </summary>
		public bool WrapText
		{
			get {return _wrapText;}
			set
			{
				_wrapText = value;
				// Setting wrap marks alignment as used even when the value is false.
				this.SetAttribute(FontStyles.Bit16, true);
			}
		}
		
		/// <summary>
		/// Gets/Sets the text rotation value (0 to 180, or 255).
		/// </summary>
		public int Indent
		{
			get {return indentLevel;}
			set
			{
				// Values outside 0 to 180 that are not 255 silently become 0.
				if (value < 0 || (value > 180 && value != 255)) value = 0;
				indentLevel = (byte)value;
				this.SetAttribute(FontStyles.Bit16, true);
			}
		}

		/// <summary>
		/// Gets/Sets whether the cell is locked.
		/// </summary>
		public bool Locked
		{
			get {return ((protectionFlags & 0x01) != 0);}
			// Only bit 0 of protectionFlags is changed. The hidden bit (0x04) and the others are
			// kept.
			set {int localattributes = protectionFlags & ~0x01; if (value) localattributes |= (0x01); protectionFlags = (short)localattributes;}
		}

		/// <summary>
		/// Sets the line style of the four borders.
		/// </summary>
		public void SetAllBorders(BorderStyle2 style)
		{
			this.BorderLeft = style;
			this.BorderTop = style;
			this.BorderRight = style;
			this.BorderBottom = style;
		}

		/// <summary>
		/// Sets the colors of the borders.
		/// </summary>
		public void SetAllBorderColors(Color color)
		{
			this.LeftBorderColor = color;
			this.TopBorderColor = color;
			this.BottomBorderColor = color;
			this.DiagonalBorderColor = color;
		}

		/// <summary>
		/// Gets/Sets the border line style for the left.
		/// </summary>
		public BorderStyle2 BorderLeft
		{
			get {return (BorderStyle2)(byte)(borderData & 0x0f);}
			set
			{
				borderData &= ~0x0f;
				// Each border style is a 4-bit field: left in bits 0 to 3, right 4 to 7, top 8 to
				// 11, bottom 12 to 15.
				borderData |= (byte)value;
				this.SetBorderAttribute();
			}
		}

		/// <summary>
		/// Gets/Sets the border line style for the right side.
		/// </summary>
		public BorderStyle2 BorderRight
		{
			get {return (BorderStyle2)(byte)((borderData & 0xf0) >> 4);}
			set
			{
				borderData &= ~0xf0;
				borderData |= (byte)value << 4;
				this.SetBorderAttribute();
			}
		}

		/// <summary>
		/// Gets/Sets the border line style for the top.
		/// </summary>
		public BorderStyle2 BorderTop
		{
			get {return (BorderStyle2)(byte)((borderData & 0x0f00) >> 8);}
			set
			{
				borderData &= ~0x0f00;
				borderData |= (byte)value << 8;
				this.SetBorderAttribute();
			}
		}

		/// <summary>
		/// Gets/Sets the border line style for the bottom.
		/// </summary>
		public BorderStyle2 BorderBottom
		{
			get {return (BorderStyle2)(byte)((borderData & 0x0f000) >> 12);}
			set
			{
				borderData &= ~0x0f000;
				borderData |= (byte)value << 12;
				this.SetBorderAttribute();
			}
		}

		private void SetBorderAttribute()
		{
			bool setBorderAttribute = true;
			if (this.BorderLeft == 0
				&& this.BorderRight == 0
				&& this.BorderTop == 0
				&& this.BorderBottom == 0)
			{
				setBorderAttribute = false;
			}
			// The border attribute bit stays set while any of the four sides has a style.
			this.SetAttribute(FontStyles.Bit32, setBorderAttribute);
		}

		/// <summary>
		/// Gets/Sets the color of the left border.
		/// </summary>
		public Color LeftBorderColor
		{
			// 8323072 is 0x7F0000, the left colour index in bits 16 to 22.
			get {return ColorFromIndex((borderData & 8323072) >> 16);}
			set
			{
				borderData &= ~8323072;
				if (!IsEmptyColor(value))
				{
					borderData |= (ColorToIndex(value) & 127) << 16;
				}
			}
		}

		/// <summary>
		/// Gets/Sets the color of the bottom border.
		/// </summary>
		public Color BottomBorderColor
		{
			// 1065353216 is 0x3F800000, the bottom colour index in bits 23 to 29.
			get {return ColorFromIndex((borderData & 1065353216) >> 23);}
			set
			{
				borderData &= ~1065353216;
				if (!IsEmptyColor(value))
				{
					borderData |= (ColorToIndex(value) & 127) << 23;
				}
			}
		}

		/// <summary>
		/// Gets/Sets the color of the top border.
		/// </summary>
		public Color TopBorderColor
		{
			get {return ColorFromIndex(colorData & 127);}
			set
			{
				colorData &= ~127;
				if (!IsEmptyColor(value))
				{
					colorData |= (ushort)(ColorToIndex(value) & 127);
				}
			}
		}

		/// <summary>
		/// Gets/Sets the color of the diagonal border line(s).
		/// </summary>
		public Color DiagonalBorderColor
		{
			// 16256 is 0x3F80, bits 7 to 13 of colorData.
			get {return ColorFromIndex((colorData & 16256) >> 7);}
			set
			{
				colorData &= ~16256;
				if (!IsEmptyColor(value))
				{
					colorData |= (ColorToIndex(value) & 127) << 7;
				}
			}
		}

		/// <summary>
		/// Gets/Sets the orientation of the diagonal border line(s).
		/// </summary>
		public ProtectionFlags Orientation
		{
			// The orientation takes bits 30 and 31. 1073741823 in the setter keeps bits 0 to 29.
			get {return (ProtectionFlags)(byte)((borderData & 3221225472L) >> 30);}
			set
			{
				borderData &= 1073741823;
				borderData |= (byte)value << 30;
			}
		}

		/// <summary>
		/// Gets/Sets the line style of the diagonal border line(s).
		/// </summary>
		public BorderStyle2 DiagonalBorderStyle
		{
			// 31457280 is 0x1E00000, a 4-bit style in bits 21 to 24.
			get {return (BorderStyle2)(byte)((colorData & 31457280) >> 21);}
			set
			{
				colorData &= ~31457280;
				colorData |= (byte)value << 21;
			}
		}

		/// <summary>
		/// Gets/Sets the color of the right border.
		/// </summary>
		public Color RightBorderColor
		{
			// 2080768 is 0x1FC000, a 7-bit index in bits 14 to 20.
			get {return ColorFromIndex((colorData & 2080768) >> 14);}
			set
			{
				colorData &= ~2080768;
				if (!IsEmptyColor(value))
				{
					colorData |= (ColorToIndex(value) & 127) << 14;
				}
			}
		}

		#endregion Properties

		#region Format mapping

		/// <summary>
		/// Map format from format string compatible with DateTime.ToString()
		/// and Decimal.ToString() to one compatible with Excel cells,
		/// adding the Japanese locale prefix to date formats when the
		/// application culture is Japanese.
		/// </summary>
		/// <param name="format">.Net format string type for the value to be displayed.</param>
		/// <param name="type">.Net datatype for the value to be displayed.</param>
		/// <returns>Excel format string for the value to be displayed.</returns>
		public static string GetExcelFormat(string format, Type type)
		{
			format = MapFormat(format, type);
			// MapFormat may already have added the "[$-411]" prefix from CurrentCulture. Checking
			// for "$-" stops a second prefix.
			if (type == typeof(DateTime) && format.IndexOf("$-") < 0)
			{
				// The application culture is looked up once and cached. If the lookup fails, it is
				// cached as 0, so the prefix is never added.
				if (_UICultureId < 0)
				{
					try
					{
						_UICultureId = Application.CurrentCulture.LCID;
					}
					catch
					{
						// ignore any of the exceptions
						_UICultureId = 0;
					}
				}
				if (_UICultureId == 1041)
				{
					format = "[$-411]" + format;
				}
			}
			return format;
		}

		/// <summary>
		/// Map format from format string compatible with DateTime.ToString()
		/// and Decimal.ToString() to one compatible with Excel cells.
		/// </summary>
		/// <param name="format">.Net format string type for the value to be displayed.</param>
		/// <returns>Excel format string for the value to be displayed.</returns>
		public static string GetExcelFormatDefault(string format)
		{
			return MapFormat(format, null);
		}

		/// <summary>
		/// Map format from an Excel cell format to one compatible with
		/// DateTime.ToString() and Decimal.ToString().
		/// </summary>
		/// <param name="format">Excel format string.</param>
		/// <returns>.Net format string.</returns>
		public static string ConvertDotNetFormat(string format)
		{
			return ToDotNetFormat(format);
		}

		/// <summary>
		/// Map format from format string compatible with DateTime.ToString()
		/// and Decimal.ToString() to one compatible with Excel cells.
		/// </summary>
		/// <param name="format">.Net format string type for the value to be displayed.</param>
		/// <param name="type">.Net datatype for the value to be displayed.</param>
		/// <returns>Excel format string for the value to be displayed.</returns>
		static string MapFormat(string format, Type type)
		{
			// An empty format maps to nothing, except for DateTime, which gets the short date "d".
			if (format == null || format.Length == 0)
			{
				if (type != typeof(DateTime)) return string.Empty;
				format = "d";
			}
			// Single letters are read as date patterns only when the type is unknown, object or
			// DateTime. Otherwise "d" and "f" are numeric.
			bool mapping = type == null || type == typeof(object) || type == typeof(DateTime);
			NumberFormatInfo ni = CultureInfo.CurrentCulture.NumberFormat;
			DateTimeFormatInfo di = CultureInfo.CurrentCulture.DateTimeFormat;

			int precision = ni.NumberDecimalDigits;
			bool hasPrecision = false;
			if (format.StartsWith("c") || format.StartsWith("C")) precision = ni.CurrencyDecimalDigits;
			// A letter followed by digits, such as "N2", sets the precision and forces numeric
			// handling. "N2" becomes "#,##0.00" and "D3" becomes "000". If parsing fails, the
			// format and the flags stay as they were.
			if (_precisionRegex.Match(format).Success)
			{
				try
				{
					precision = int.Parse(format.Substring(1));
					format = format.Substring(0, 1);
					mapping = false;
					hasPrecision = true;
				}
				catch {}
			}
			string ed = string.Empty;
			if (precision > 0) ed = "." + new string('0', precision);
			switch (format)
			{
				case "c":
				case "C":
					// currency
					return CurrencyFormat(ni, ed);
				case "n":
				case "N":
					return string.Format("#,##0{0}", ed);
				case "p":
				case "P":
					return string.Format("0{0}%", ed);
				case "e":
				case "E":
					if (ed.Length > 0) return string.Format("0{0}E+000", ed);
					// With no decimals, scientific format uses a fixed six-digit mantissa.
					return "000000E+000";
				case "x":
				case "X":
					// hex
					return string.Empty;
			}
			if (!mapping)
			{
				switch (format)
				{
					case "g":
					case "G":
						return string.Empty; 
					case "D":
					case "d":
						return  new string('0', hasPrecision ? Math.Max(1, precision) : 1);
					case "F":
					case "f":
						return string.Format("0{0}", ed);
				}
			}
			if (mapping)
			{
				switch (format)
				{
					// dates
					case "D":
						format = di.LongDatePattern;
						break;
					case "d":
						format = di.ShortDatePattern;
						break;
					case "t":
						format = di.ShortTimePattern;
						break;
					case "T":
						format = di.LongTimePattern;
						break;
					case "f":
						format = string.Format("{0} {1}", di.LongDatePattern, di.ShortTimePattern);
						break;
					case "F":
						format = string.Format("{0} {1}", di.LongDatePattern, di.LongTimePattern);
						break;
					case "g":
						format = string.Format("{0} {1}", di.ShortDatePattern, di.ShortTimePattern);
						break;
					case "G":
						format = string.Format("{0} {1}", di.ShortDatePattern, di.LongTimePattern);
						break;
					case "m":
					case "M":
						format = di.MonthDayPattern;
						break;
					case "r":
					case "R":
						format = di.RFC1123Pattern;
						break;
					case "s":
						format = di.SortableDateTimePattern;
						break;
					case "u":
						format = di.UniversalSortableDateTimePattern;
						break;
					case "U":
						format = di.FullDateTimePattern;
						break;
					case "y":
					case "Y":
						format = di.YearMonthPattern;
						break;
				}
			}
			if (mapping)
			{
				// The checks run on the lower-cased text, but the replacements work on the
				// original case, because case carries meaning (M month versus m minute).
				string check = format.ToLower();
				if (IndexOfUnquoted(check, _ms) > -1)
				{
					// time formats
					format = ReplaceUnquoted(format, ".ff", ".00");
					format = ReplaceUnquoted(format, ".f", ".0");
					// When an AM/PM designator is present, hours are made uppercase "H" in the
					// output.
					if (format.IndexOf('t') > -1)
						format = ReplaceUnquoted(format, "h", "H");
				}
				if (IndexOfUnquoted(check, _ds) > -1)
				{
					// day/month formats
					format = ReplaceUnquoted(format, "M", "m");
					format = ReplaceUnquoted(format, "d", "D");
					format = ReplaceUnquoted(format, "y", "Y");
				}
				format = ReplaceUnquoted(format, "tt", "AM/PM");
				format = ReplaceUnquoted(format, "t", "A/P");
				if (CultureInfo.CurrentCulture.LCID == 1041)
					format = string.Concat("[$-411]", format);
			}
			format = format.Replace("'", "\"");
			return format;
		}

		static string CurrencyFormat(NumberFormatInfo ni, string ed)
		{
			string mask = string.Empty;
			// Group separators are used only when the culture defines a non-zero first group size.
			string nmask = ni.CurrencyGroupSizes.Length > 0 && ni.CurrencyGroupSizes[0] > 0 ? "#,##0" : "0";
			nmask = nmask + ed;
			// The positive and negative sections are built with "$" as a placeholder for the
			// symbol. With pattern 0 and negative 0 and two digits, this gives
			// "$#,##0.00;($#,##0.00)".
			switch (ni.CurrencyPositivePattern)
			{
				case 1:
					mask = nmask + "$;";
					break;
				case 2:
					mask = "$ " + nmask + ";";
					break;
				case 3:
					mask = nmask + " $;";
					break;
				default:
					mask = "$" + nmask + ";";
					break;
			}
			switch (ni.CurrencyNegativePattern)
			{
				case 0:
					mask += "($" + nmask + ")";
					break;
				case 1:
					mask += "-$" + nmask;
					break;
				case 2:
					mask += "$-" + nmask;
					break;
				case 3:
					mask += "$" + nmask + "-";
					break;
				case 4:
					mask += "(" + nmask + "$)";
					break;
				case 5:
					mask += "-" + nmask + "$";
					break;
				case 6:
					mask += nmask + "-$";
					break;
				case 7:
					mask += nmask + "$-";
					break;
				case 8:
					mask += "-" + nmask + " $";
					break;
				case 9:
					mask += "-$ " + nmask;
					break;
				case 10:
					mask += nmask + " $-";
					break;
				case 11:
					mask += "$ " + nmask + "-";
					break;
				case 12:
					mask += "$ -" + nmask;
					break;
				case 13:
					mask += nmask + "- $";
					break;
				case 14:
					mask += "($ " + nmask + ")";
					break;
				case 15:
					mask += "(" + nmask + " $)";
					break;
				default:
					mask += "($" + nmask + ")";
					break;
			}
			// Any other symbol replaces every "$" and is quoted, so characters in it are not read
			// as format codes.
			if (ni.CurrencySymbol != "$")
				mask = mask.Replace("$", "\"" + ni.CurrencySymbol + "\"");
			return mask;
		}

		static string ToDotNetFormat(string format)
		{
			if (format == null || format.Length == 0) return format;

			// Quoted literals are converted to .NET single quotes first, so the unquoted
			// replacements below skip them.
			format = _quoteReplace.Replace(format, "'$1'");
			format = _escBackslashRemove.Replace(format, string.Empty);
			format = _trimFractionOptional.Replace(format, ".####");

			// Fill (*) and padding (_x) codes have no .NET counterpart and are dropped.
			format = ReplaceUnquoted(format, "*", string.Empty);
			format = ReplaceUnquoted(format, "\\", string.Empty);
			format = ReplaceUnquoted(format, "_(", string.Empty);
			format = ReplaceUnquoted(format, "_)", string.Empty);
			format = ReplaceUnquoted(format, "_-", string.Empty);
			format = ReplaceUnquoted(format, "_", string.Empty);
			format = ReplaceUnquoted(format, "@", string.Empty);

			string check = format.ToLower();
			if (IndexOfUnquoted(check, _ms) > -1)
			{
				// time formats
				format = ReplaceUnquoted(format, "h", "H");
				format = ReplaceUnquoted(format, "S", "s");
				format = ReplaceUnquoted(format, ".00", ".ff");
				format = ReplaceUnquoted(format, ".0", ".f");
				if (IndexOfUnquoted(check, _ds) > -1) // date and time together
				{
					// When date and time are together, "M" stays month except right after a colon,
					// where it means minutes.
					format = ReplaceUnquoted(format, ":MM", ":mm");
					format = ReplaceUnquoted(format, ":M", ":m");
				}
				else
				{
					// In a time-only format every "M" is minutes.
					format = ReplaceUnquoted(format, "M", "m");
				}
				format = ReplaceUnquotedIgnoreCase(format, "am/pm", "tt", true);
				format = ReplaceUnquotedIgnoreCase(format, "a/p", "t", true);
				if (format.IndexOf('t') > -1) format = ReplaceUnquoted(format, "H", "h");
				int pos = format.IndexOf(';');
				// .NET date/time formats have no sections, so everything from the first ';' onward
				// is discarded.
				if (pos > -1) format = format.Substring(0, pos);
			}
			if (IndexOfUnquoted(check, _ds) > -1)
			{
				// day/month formats
				format = ReplaceUnquoted(format, "m", "M");
				format = ReplaceUnquoted(format, "D", "d");
				format = ReplaceUnquoted(format, "Y", "y");
				if (IndexOfUnquoted(check, _ms) > -1) // date and time together
				{
					format = ReplaceUnquoted(format, ":MM", ":mm");
					format = ReplaceUnquoted(format, ":M", ":m");
				}
				int pos = format.IndexOf(';');
				if (pos > -1) format = format.Substring(0, pos);
			}
			format = format.Replace("\"", "'");
			return format;
		}

		/// <summary>
		/// Replaces a string except where it is quoted or escaped.
		/// </summary>
		/// <param name="baseString">The base string to work on</param>
		/// <param name="target">The string to look at and replace</param>
		/// <param name="substitution">The string to put in place of target</param>
		/// <returns>The string with the target string replaced with the required one</returns>
		internal static string ReplaceUnquoted(string baseString, string target, string substitution)
		{
			return ReplaceUnquotedIgnoreCase(baseString, target, substitution, false);
		}

		/// <summary>
		/// Replaces a string except where it is quoted or escaped.
		/// </summary>
		/// <param name="baseString">The base string to work on</param>
		/// <param name="target">The string to look at and replace</param>
		/// <param name="substitution">The string to put in place of target</param>
		/// <param name="ignoreCase">Whether ignore case of the string to find/replace.</param>
		/// <returns>The string with the target string replaced with the required one</returns>
		internal static string ReplaceUnquotedIgnoreCase(string baseString, string target, string substitution, bool ignoreCase)
		{
			// The quick exit applies only to case-sensitive search. Case-insensitive calls always
			// walk the string.
			if (!ignoreCase && baseString.IndexOf(target) < 0) return baseString;
			bool hasqt = false, hasqu = false, hasbs = false;
			StringBuilder text_result = new StringBuilder();
			for (int i = 0; i < baseString.Length; i++)
			{
				char chr = baseString[i];
				bool isMatch = !hasqt && !hasqu && !hasbs;
				int length = target.Length;
				// Matches are tried only outside single quotes, double quotes and the character
				// right after a backslash. Replaced text is skipped over and does not change the
				// quote state.
				if (isMatch && string.Compare(baseString, i, target, 0, length, ignoreCase) == 0)
				{
					i += (length - 1);
					text_result.Append(substitution);
					continue;
				}
				text_result.Append(chr);
				// A backslash escapes only the next character, so "\\" leaves the following
				// character unescaped.
				hasbs = !hasbs && chr == '\\';
				// A quote of one kind inside a quote of the other kind is literal and does not
				// toggle the state.
				if (chr == '\'' && !hasqu) hasqt = !hasqt;
				if (chr == '"' && !hasqt) hasqu = !hasqu;
			}
			return text_result.ToString();
		}

		/// <summary>
		/// Find first occurance of any of the given characters except
		/// for one that is in quotes or escaped by a back slash (\).
		/// </summary>
		/// <param name="text">String to process.</param>
		/// <param name="chars">Character to find.</param>
		/// <returns>Zero-based index of the given string; otherwise -1.</returns>
		internal static int IndexOfUnquoted(string text, params char[] chars)
		{
			// The quote and escape rules here must stay the same as ReplaceUnquotedIgnoreCase, so
			// that detection and replacement agree on what counts as quoted.
			bool hasqt = false, hasqu = false, hasbs = false;
			for (int i = 0; i < text.Length; i++)
			{
				char chr1 = text[i];
				bool isMatch = !hasqt && !hasqu && !hasbs;
				if (isMatch)
				{
					foreach (char chr2 in chars)
					{
						if (chr1 == chr2) return i;
					}
				}
				hasbs = !hasbs && chr1 == '\\';
				if (chr1 == '\'' && !hasqu) hasqt = !hasqt;
				if (chr1 == '"' && !hasqt) hasqu = !hasqu;
			}
			return -1;
		}

		static bool IsEmptyColor(Color clr)
		{
			// Any colour with alpha 0 counts as empty, not only Color.Empty or Transparent.
			return clr.A == 0;
		}

		#endregion Format mapping

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns><b>True</b> if the specified object is equal to the current object; otherwise, <b>false</b>.</returns>
		public bool Equals2(object obj)
		{
			XlStyle xlStyle = obj as XlStyle;
			if (xlStyle == null) return false;
			// A null Font equals only a null Font. After that, the remaining properties are
			// compared one by one.
			if (xlStyle.Font == null && Font != null) return false;
			if (xlStyle.Font != null && Font == null) return false;
			if (xlStyle.Font != null && !xlStyle.Font.Equals(Font)) return false;
			if (xlStyle.FontColor != FontColor) return false;
			if (xlStyle.FillColor != FillColor) return false;
			if (xlStyle.NumberFormat != NumberFormat) return false;
			if (xlStyle.HorizontalAlignment != HorizontalAlignment) return false;
			if (xlStyle.VerticalAlignment != VerticalAlignment) return false;
			if (xlStyle.WrapText != WrapText) return false;
			if (xlStyle.Indent != Indent) return false;
			if (xlStyle.BorderLeft != BorderLeft) return false;
			if (xlStyle.BorderTop != BorderTop) return false;
			if (xlStyle.BorderRight != BorderRight) return false;
			if (xlStyle.BorderBottom != BorderBottom) return false;
			if (xlStyle.LeftBorderColor != LeftBorderColor) return false;
			if (xlStyle.TopBorderColor != TopBorderColor) return false;
			if (xlStyle.BottomBorderColor != BottomBorderColor) return false;
			if (xlStyle.DiagonalBorderColor != DiagonalBorderColor) return false;
			if (xlStyle.Orientation != Orientation) return false;
			if (xlStyle.DiagonalBorderStyle != DiagonalBorderStyle) return false;
			if (xlStyle.RightBorderColor != RightBorderColor) return false;
			if (xlStyle.FillPattern != FillPattern) return false;
			if (xlStyle.PatternColor != PatternColor) return false;
			if (xlStyle.Locked != Locked) return false;
			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}
	}
}
