/*
 * Stores one cell-format record for a workbook: font, number format, fill colors and pattern,
 * alignment, text options, borders, and the locked and parent bits. An instance is built in one of
 * three ways: blank with defaults, from a BiffReader that unpacks the record's bit fields, or from
 * raw indices. WriteTo packs the same fields back in the same order. Attach first registers the
 * style's number format and font in the workbook's shared tables, so that formatIndex and
 * fontIndex point at real entries. Static helpers map colors to palette indices and back, parse
 * and describe color strings, and tint colors. Other helpers convert between .NET format strings
 * and spreadsheet number-format notation, using quote-aware search and replace.
 */
using System;
using System.Text;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;

namespace C1.ZenraFen
{
	/// <summary>
	/// Cloning uses MemberwiseClone, a shallow copy, so a clone shares the same cellFont object as
	/// its source. Colors are structs and are copied.
	/// </summary>
	internal class SellaRex2 : ICloneable
	{
		/// <summary>
		/// IndexToColor and ColorToIndex use the same four values as literals rather than these
		/// constants, so editing a constant here does not change their behaviour.
		/// </summary>
		internal const int WindowFrameIndex = 65;

		internal const int WindowIndex = 64;

		internal const int InfoBackgroundIndex = 80;

		internal const int WindowTextIndex = 32767;

		/// <summary>
		/// Supplies font records, format codes, cell formats and index-to-color mapping. Attach and
		/// CloneWithSheet replace it.
		/// </summary>
		private Workbook workbook;

		/// <summary>
		/// A null value means no font is set. The FontColor getter then falls back to a system
		/// color, and RegisterFont builds a font from the workbook default.
		/// </summary>
		internal ExcelFont cellFont;

		private Color foreColor;

		private Color backColor;

		private string numberFormat;

		private short indent;

		/// <summary>
		/// True when the format has no unquoted '0' or '#' but does have an unquoted date or time
		/// letter. For example, "dd/mm/yyyy" gives true, while "0.00" and "\"d\"0" give false. It
		/// is recomputed wherever the number format is assigned.
		/// </summary>
		internal bool isDateFormat;

		private short fontIndex;

		private short formatIndex;

		/// <summary>
		/// Bit 0 is Locked and bit 2 is IsStyle. Bits 4–15 hold the parent index, where 4095 means
		/// there is no parent.
		/// </summary>
		private short typeFlags;

		private byte rotation;

		/// <summary>
		/// Holds ProtectionFlag bits tested by HasProtection. WriteTo masks the value with 252, so
		/// the lowest two bits are never written.
		/// </summary>
		private byte usedAttributes;

		private FillPattern fillPattern;

		private HorizontalAlignment2 horizontalAlignment;

		private VerticalAlignment2 verticalAlignment;

		private bool wrapText;

		private bool shrinkToFit;

		private bool hidden;

		private TextDirection2 textDirection;

		private BorderStyle2 leftBorderStyle;

		private BorderStyle2 rightBorderStyle;

		private BorderStyle2 topBorderStyle;

		private BorderStyle2 bottomBorderStyle;

		private Color leftBorderColor;

		private Color rightBorderColor;

		private Color topBorderColor;

		private Color bottomBorderColor;

		private DiagonalBorder diagonalDirection;

		private BorderStyle2 diagonalBorderStyle;

		private Color diagonalBorderColor;

		/// <summary>
		/// Rebuilds the color from its ARGB components, which drops any known or system color
		/// identity. Color == compares that identity as well, so a copy of SystemColors.Window does
		/// not == SystemColors.Window.
		/// </summary>
		internal static Color CopyColor(Color color)
		{
			return Color.FromArgb((int)color.A, (int)color.R, (int)color.G, (int)color.B);
		}

		internal static Color IndexToColor(int index)
		{
			try
			{
				if (index == 64)
				{
					return SystemColors.Window;
				}
				if (index == 65)
				{
					return SystemColors.WindowFrame;
				}
				if (index == 32767)
				{
					return SystemColors.WindowText;
				}
				if (index == 80)
				{
					return SystemColors.Info;
				}
			}
			catch (UnauthorizedAccessException)
			{
			}
			// This point is reached either when the index is not special or when the system-color
			// read threw. In the second case, these fixed colors take the place of the system
			// ones.
			if (index == 64)
			{
				return CopyColor(Color.FromArgb(255, 0, 65, 127));
			}
			if (index == 65)
			{
				return CopyColor(Color.FromArgb(255, 255, 255, 255));
			}
			if (index == 32767)
			{
				return CopyColor(Color.FromArgb(255, 0, 0, 0));
			}
			if (index == 80)
			{
				return CopyColor(Color.FromArgb(255, 255, 255, 224));
			}
			if (index == 0)
			{
				return Color.FromArgb(0, 255, 255, 255);
			}
			if (index >= LegacyPalette.Length)
			{
				return Color.FromArgb(255, 0, 0, 0);
			}
			// Each entry packs red in the low byte, green in the next byte and blue in the third.
			// For example, 0x00C08040 gives R=0x40, G=0x80, B=0xC0.
			int rgb = LegacyPalette[index];
			return Color.FromArgb(255, (int)((byte)(rgb & 255)), (int)((byte)((rgb & 65280) >> 8)), (int)((byte)((rgb & 16711680) >> 16)));
		}

		/// <summary>
		/// Exact == matches on the four system colors come first, then transparent colors map to
		/// 64. Every other color is matched to the nearest palette entry from index 8 to 64 by
		/// squared RGB distance, ignoring alpha. Because the loop starts with the maximum distance,
		/// it always picks an index in that range. Ties keep the lower index, and a distance of 0
		/// stops the search. For example, (250,0,0) against a (255,0,0) entry has distance 25.
		/// </summary>
		internal static short ColorToIndex(Color color)
		{
			try
			{
				if (color == SystemColors.Window)
				{
					return 64;
				}
				if (color == SystemColors.WindowFrame)
				{
					return 65;
				}
				if (color == SystemColors.WindowText)
				{
					return 32767;
				}
				if (color == SystemColors.Info)
				{
					return 80;
				}
			}
			catch (UnauthorizedAccessException)
			{
			}
			if (IsTransparent(color))
			{
				return 64;
			}
			int bestIndex = 0;
			int bestDistance = 2147483647;
			int lastIndex = 64;
			int firstIndex = 8;
			for (int i = firstIndex; i <= lastIndex && bestDistance > 0; i++)
			{
				Color candidate = IndexToColor(i);
				int dr = (int)color.R - (int)candidate.R;
				int dg = (int)color.G - (int)candidate.G;
				int db = (int)color.B - (int)candidate.B;
				int distance = dr * dr + dg * dg + db * db;
				if (distance < bestDistance)
				{
					bestDistance = distance;
					bestIndex = i;
				}
			}
			return (short)bestIndex;
		}

		/// <summary>
		/// Gives eight uppercase hex digits with alpha first, so opaque red becomes "FFFF0000".
		/// </summary>
		internal static string ToArgbHex(Color color)
		{
			return color.ToArgb().ToString("X8");
		}

		/// <summary>
		/// The color is round-tripped through ColorToIndex and IndexToColor. A label is returned
		/// only when that round trip is exact and the index is one of the listed cases; all other
		/// indices fall through to the checks below.
		/// </summary>
		internal static string DescribeColor(Color color)
		{
			int index = (int)SellaRex2.ColorToIndex(color);
			if (color == SellaRex2.IndexToColor(index))
			{
				switch (index)
				{
					case 65:
						return "window [65]";
					case 80:
						return "infoBackground [80]";
					case 32767:
						return "windowText [64]";
				}
			}
			if (color == SystemColors.ButtonFace)
			{
				return "buttonFace [67]";
			}
			// Opaque colors become lowercase #rrggbb, so (255,18,52,171) gives "#1234ab".
			// Non-opaque colors that reach this point get the final fixed label.
			if (color.A == 255)
			{
				return string.Format("#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B).ToLower();
			}
			return "infoBackground [80]";
		}

		/// <summary>
		/// Only the text before the first space is used as the name, and text must not be null. The
		/// accepted forms are "#rrggbb", "#rgb" with decimal digits, a fixed set of names, and a
		/// '#' followed by up to six hex digits. Anything else yields the system info color, or a
		/// fixed fallback when that color cannot be read.
		/// </summary>
		internal static Color ParseColor(string text)
		{
			string value = text;
			char[] separators = new char[]
			{
				' '
			};
			string name = value.Split(separators)[0];
			if (name.StartsWith("#"))
			{
				try
				{
					// Each hex pair is parsed separately. If either form contains a non-digit,
					// int.Parse throws, the catch swallows the exception, and the name falls
					// through to the switch.
					if (name.Length == 7)
					{
						return Color.FromArgb(255, int.Parse(name.Substring(1, 2), NumberStyles.HexNumber), int.Parse(name.Substring(3, 2), NumberStyles.HexNumber), int.Parse(name.Substring(5, 2), NumberStyles.HexNumber));
					}
					if (name.Length == 4)
					{
						// Each decimal digit 0–9 is scaled onto 0–255, so "#909" gives
						// (255,0,255). A hex letter in this short form throws and falls through.
						return Color.FromArgb(255, 255 * int.Parse(name.Substring(1, 1)) / 9, 255 * int.Parse(name.Substring(2, 1)) / 9, 255 * int.Parse(name.Substring(3, 1)) / 9);
					}
				}
				catch
				{
				}
			}
			switch (name)
			{
				case "white":
				{
					return Color.FromArgb(255, 255, 255, 255);
				}
				case "red":
				{
					return Color.FromArgb(255, 255, 0, 0);
				}
				case "blue":
				{
					return Color.FromArgb(255, 0, 0, 255);
				}
				case "yellow":
				{
					return Color.FromArgb(255, 255, 255, 0);
				}
				case "fuchsia":
				{
					return Color.FromArgb(255, 255, 0, 255);
				}
				case "aqua":
				{
					return Color.FromArgb(255, 0, 255, 255);
				}
				case "green":
				{
					return Color.FromArgb(255, 0, 255, 0);
				}
				case "gray":
				{
					return Color.FromArgb(255, 128, 128, 128);
				}
				// These system-named colors read the live system color. When access is denied,
				// they fall back to a fixed opaque value, copied so that the result carries no
				// known-color identity.
				case "window":
				{
					Color result;
					try
					{
						result = SellaRex2.CopyColor(SystemColors.WindowFrame);
					}
					catch (UnauthorizedAccessException)
					{
						return SellaRex2.CopyColor(Color.FromArgb(255, 255, 255, 255));
					}
					return result;
				}
				case "windowText":
				{
					Color result;
					try
					{
						result = SellaRex2.CopyColor(SystemColors.WindowText);
					}
					catch (UnauthorizedAccessException)
					{
						return SellaRex2.CopyColor(Color.FromArgb(255, 0, 0, 0));
					}
					return result;
				}
				case "infoBackground":
				{
					Color result2;
					try
					{
						result2 = SellaRex2.CopyColor(SystemColors.Info);
					}
					catch (UnauthorizedAccessException)
					{
						return SellaRex2.CopyColor(Color.FromArgb(255, 255, 255, 224));
					}
					return result2;
				}
				case "buttonFace":
				{
					return SellaRex2.CopyColor(Color.FromArgb(255, 0, 0, 224));
				}
				default:
				{
					// This check uses the full text rather than the name, so trailing words make
					// TryParse fail. For example, "#12345" parses as 0x012345 and gives (1,35,69).
					if (text.StartsWith("#"))
					{
						int rgb;
						if (int.TryParse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgb))
						{
							return Color.FromArgb(255, (int)((byte)(rgb >> 16 & 255)), (int)((byte)(rgb >> 8 & 255)), (int)((byte)(rgb & 255)));
						}
					}
					Color result3;
					try
					{
						result3 = SellaRex2.CopyColor(SystemColors.Info);
					}
					catch (UnauthorizedAccessException)
					{
						return Color.FromArgb(255, 255, 255, 224);
					}
					return result3;
				}
			}
		}

		/// <summary>
		/// Uses the 12-entry DefaultPalette.
		/// </summary>
		internal static Color GetPaletteColor(int index)
		{
			return SellaRex2.GetPaletteColor(index, SellaRex2.DefaultPalette);
		}

		internal static Color GetPaletteColor(int index, Color[] palette)
		{
			Color result;
			// Indices outside the palette, including negative ones, give opaque white rather than
			// throwing.
			if (index >= 0 && index < palette.Length)
			{
				result = palette[index];
			}
			else
			{
				result = Color.FromArgb(255, 255, 255, 255);
			}
			return result;
		}

		/// <summary>
		/// A positive tint blends toward white and keeps alpha. For example, (100,0,0) with tint
		/// 0.4 gives factor 0.6, producing (162,102,102). A negative tint scales all four channels,
		/// alpha included. For example, tint −0.25 on A=255,(200,100,40) gives A=191,(150,75,30).
		/// Zero and NaN return the color unchanged. Factors are rounded to two decimals.
		/// </summary>
		internal static Color TintColor(Color color, double tint)
		{
			if (tint == 0.0 || double.IsNaN(tint))
			{
				return color;
			}
			byte alpha = color.A;
			byte red = color.R;
			byte green = color.G;
			byte blue = color.B;
			if (tint > 0.0)
			{
				double factor = Math.Round(1.0 - tint, 2);
				red = (byte)Math.Round((double)red * factor + 255.0 * (1.0 - factor));
				green = (byte)Math.Round((double)green * factor + 255.0 * (1.0 - factor));
				blue = (byte)Math.Round((double)blue * factor + 255.0 * (1.0 - factor));
			}
			else
			{
				double factor2 = Math.Round(1.0 + tint, 2);
				alpha = (byte)Math.Round((double)alpha * factor2);
				red = (byte)Math.Round((double)red * factor2);
				green = (byte)Math.Round((double)green * factor2);
				blue = (byte)Math.Round((double)blue * factor2);
			}
			return Color.FromArgb((int)alpha, (int)red, (int)green, (int)blue);
		}

		/// <summary>
		/// A null workbook throws ArgumentException. The style starts locked, with the workbook's
		/// default font, transparent fill and default alignment.
		/// </summary>
		public SellaRex2(Workbook workbook)
		{
			if (workbook == null)
			{
				throw new ArgumentException(Strings.BadParamInStyleCtor);
			}
			this.workbook = workbook;
			this.Locked = true;
			// SetProtection only changes bits while the Enabled flag is set, so this starting
			// value decides whether later SetProtection calls take effect.
			this.usedAttributes = 1;
			this.cellFont = this.workbook.DefaultFontRecord;
			this.InitializeDefaults();
		}

		/// <summary>
		/// Fields are read in a fixed order totalling 20 bytes, which must match the order WriteTo
		/// writes them. A font index past FontRecords gives the default font record. An unknown
		/// format code leaves numberFormat null.
		/// </summary>
		internal SellaRex2(Workbook workbook, BiffReader reader)
		{
			this.workbook = workbook;
			this.fontIndex = reader.ReadInt16();
			this.formatIndex = reader.ReadInt16();
			this.typeFlags = reader.ReadInt16();
			byte alignment = reader.ReadByte();
			this.rotation = reader.ReadByte();
			byte textOptions = reader.ReadByte();
			this.usedAttributes = reader.ReadByte();
			int borders = reader.ReadInt32();
			int borderColors = reader.ReadInt32();
			short fillColors = reader.ReadInt16();
			this.cellFont = ((this.fontIndex < this.workbook.FontRecords.Count) ? this.workbook.FontRecords[(int)this.fontIndex] : this.workbook.DefaultFontRecord);
			if (this.workbook.FormatCodes.ContainsKey(this.formatIndex))
			{
				this.numberFormat = this.workbook.FormatCodes[this.formatIndex];
				this.isDateFormat = (SellaRex2.IndexOfUnquoted(this.numberFormat, SellaRex2.NumberChars) < 0 && SellaRex2.IndexOfUnquoted(this.numberFormat, SellaRex2.DateTimeChars) > -1);
			}
			// In the alignment byte, bits 0–2 are horizontal alignment, bit 3 is hidden, and bits
			// 4–5 are vertical alignment. For example, 0x2B gives horizontal 3, hidden true and
			// vertical 2.
			this.HorizontalAlignment = (HorizontalAlignment2)(alignment & 7);
			this.VerticalAlignment = (VerticalAlignment2)((alignment & 48) >> 4);
			this.Hidden = (alignment & 8) != 0;
			// The text options are decoded only when the byte is nonzero. Bits 0–3 are indent, bit
			// 4 is wrap, bit 5 is shrink, and bits 6–7 are direction. The indent goes straight
			// into the field, so the Indent setter's switch from General to Left does not happen
			// here.
			if (textOptions != 0)
			{
				this.indent = (short)(textOptions & 15);
				this.WrapText = (textOptions & 16) != 0;
				this.ShrinkToFit = (textOptions & 32) != 0;
				this.TextDirection = (TextDirection2)((textOptions & 192) >> 6);
			}
			// The low 7 bits are the fore index and bits 7–13 the back index. A fore index of 64
			// or a back index of 65 means no color. For example, 8384, which WriteTo emits when
			// there is no fill, decodes to 64 and 65, so both colors become transparent.
			int colorIndex = (int)(fillColors & 127);
			this.foreColor = ((colorIndex != 64) ? this.workbook.IndexToColor(colorIndex) : Color.FromArgb(0, 255, 255, 255));
			colorIndex = (int)((fillColors & 16256) >> 7);
			this.backColor = ((colorIndex != 65) ? this.workbook.IndexToColor(colorIndex) : Color.FromArgb(0, 255, 255, 255));
			// The top six bits of borderColors hold the fill pattern. The fields above were set
			// directly, so this pattern is not overwritten by the ForeColor setter.
			this.FillPattern = (FillPattern)((short)(borderColors >> 26));
			// The four edge styles take four bits each in the low 16 bits of borders, in the order
			// left, right, top, bottom.
			this.LeftBorderStyle = (BorderStyle2)((byte)(borders & 15));
			this.RightBorderStyle = (BorderStyle2)((byte)((borders & 240) >> 4));
			this.TopBorderStyle = (BorderStyle2)((byte)((borders & 3840) >> 8));
			this.BottomBorderStyle = (BorderStyle2)((byte)((borders & 61440) >> 12));
			// The left color index is in bits 16–22 of borders (mask 0x7F0000), and the right
			// color index is in bits 23–29 (mask 0x3F800000).
			this.LeftBorderColor = this.workbook.IndexToColor((borders & 8323072) >> 16);
			this.RightBorderColor = this.workbook.IndexToColor((borders & 1065353216) >> 23);
			// The top color index is in bits 0–6 of borderColors and the bottom color index in
			// bits 7–13.
			this.TopBorderColor = this.workbook.IndexToColor(borderColors & 127);
			this.BottomBorderColor = this.workbook.IndexToColor((borderColors & 16256) >> 7);
			// The mask is a long so that 0xC0000000 fits. Sign extension of borders lands above
			// bit 31 and is masked away, leaving 0–3.
			this.DiagonalDirection = (DiagonalBorder)((byte)((borders & 3221225472L) >> 30));
			// The diagonal style is in bits 21–24 of borderColors and the diagonal color index in
			// bits 14–20.
			this.DiagonalBorderStyle = (BorderStyle2)((byte)((borderColors & 31457280) >> 21));
			this.DiagonalBorderColor = this.workbook.IndexToColor((borderColors & 2080768) >> 14);
			// ParentStyle resolves against workbook.CellFormats, so a parent is found only if it
			// was loaded earlier. The ForeColor setter used below also sets FillPattern, so these
			// branches replace the pattern read above.
			if (this.ParentStyle != null)
			{
				if (this.Locked)
				{
					if (this.ParentStyle != null && (!this.HasProtection(ProtectionFlag.Background) || this.FillPattern == FillPattern.None))
					{
						this.ForeColor = this.ParentStyle.ForeColor;
						this.BackColor = this.ParentStyle.BackColor;
					}
				}
				else
				{
					if (!this.HasProtection(ProtectionFlag.Background) || this.FillPattern == FillPattern.None)
					{
						this.ForeColor = Color.FromArgb(0, 255, 255, 255);
						this.BackColor = Color.FromArgb(0, 255, 255, 255);
					}
					if (!this.HasProtection(ProtectionFlag.Font))
					{
						// With cellFont now null, the FontColor setter builds a new font from the
						// workbook default that carries the transparent color.
						this.Font = null;
						this.FontColor = Color.FromArgb(0, 255, 255, 255);
					}
					if (!this.HasProtection(ProtectionFlag.Alignment))
					{
						this.HorizontalAlignment = HorizontalAlignment2.General;
						this.VerticalAlignment = VerticalAlignment2.Undefined;
					}
				}
			}
		}

		/// <summary>
		/// cellFont is replaced only when the lookup yields a font. Locked is not forced here, so
		/// it follows bit 0 of typeFlags.
		/// </summary>
		internal SellaRex2(Workbook workbook, int fontIndex, int formatIndex, int typeFlags, int usedAttributes)
		{
			this.workbook = workbook;
			this.typeFlags = (short)typeFlags;
			this.formatIndex = (short)formatIndex;
			this.fontIndex = (short)fontIndex;
			this.usedAttributes = (byte)usedAttributes;
			ExcelFont font = (this.fontIndex < this.workbook.FontRecords.Count) ? this.workbook.FontRecords[(int)this.fontIndex] : this.workbook.DefaultFontRecord;
			if (font != null)
			{
				this.cellFont = font;
			}
			if (this.workbook.FormatCodes.ContainsKey((short)formatIndex))
			{
				this.numberFormat = this.workbook.FormatCodes[(short)formatIndex];
				this.isDateFormat = (SellaRex2.IndexOfUnquoted(this.numberFormat, SellaRex2.NumberChars) < 0 && SellaRex2.IndexOfUnquoted(this.numberFormat, SellaRex2.DateTimeChars) > -1);
			}
			this.InitializeDefaults();
		}

		/// <summary>
		/// Setting ForeColor to a transparent color also sets FillPattern to None.
		/// </summary>
		private void InitializeDefaults()
		{
			this.ForeColor = Color.FromArgb(0, 255, 255, 255);
			this.BackColor = Color.FromArgb(0, 255, 255, 255);
			this.VerticalAlignment = VerticalAlignment2.Undefined;
			this.HorizontalAlignment = HorizontalAlignment2.General;
		}

		internal SellaRex2 ParentStyle
		{
			get
			{
				// The shift is arithmetic on a short, so the 4095 mask matters. For example,
				// typeFlags 0x0015 gives parent 1, while 0xFFF5 (−11) shifts to −1 and masks to
				// 4095, meaning no parent.
				int parentIndex = (int)(this.typeFlags >> 4 & 4095);
				if (parentIndex != 4095 && parentIndex < this.workbook.CellFormats.Count)
				{
					return this.workbook.CellFormats[parentIndex];
				}
				return null;
			}
		}

		internal bool IsStyle
		{
			get
			{
				return (this.typeFlags & 4) != 0;
			}
		}

		internal Workbook Sheet
		{
			get
			{
				return this.workbook;
			}
		}

		internal short FormatIndex()
		{
			return this.formatIndex;
		}

		internal short FontIndex()
		{
			return this.fontIndex;
		}

		/// <summary>
		/// Resets the protection bits to 1 and re-registers the format and font. WriteTo writes
		/// formatIndex and fontIndex as they stand, so those indices point at this workbook's
		/// entries only after this method has run.
		/// </summary>
		internal void Attach(Workbook workbook)
		{
			this.workbook = workbook;
			this.usedAttributes = 1;
			this.RegisterNumberFormat();
			this.RegisterFont();
		}

		/// <summary>
		/// An empty format leaves formatIndex unchanged. If no matching string is found, a new code
		/// is added at 176 or one past the highest code. For example, codes up to 49 give 176, and
		/// a highest code of 180 gives 181.
		/// </summary>
		private void RegisterNumberFormat()
		{
			short formatCode = -1;
			string format = this.NumberFormat;
			if (string.IsNullOrEmpty(format))
			{
				return;
			}
			short maxCode = 0;
			foreach (short code in this.workbook.FormatCodes.Keys)
			{
				maxCode = Math.Max(maxCode, code);
				// Built-in codes other than 14 are matched only under an en-US UI culture; user
				// codes (176 and above) are always matched. The loop breaks only on a match, so
				// maxCode is complete whenever it is used.
				if (code == 14 || code >= 176 || CultureInfo.CurrentUICulture.Name.ToLower().Equals("en-us"))
				{
					if (this.workbook.FormatCodes[code].Equals(format))
					{
						formatCode = code;
						break;
					}
				}
			}
			if (formatCode < 0)
			{
				int newCode = Math.Max(176, (int)(maxCode + 1));
				formatCode = (short)newCode;
				this.workbook.FormatCodes[formatCode] = format;
			}
			// A match on code 0 leaves formatIndex unchanged.
			if (formatCode > 0 && this.formatIndex != formatCode)
			{
				this.formatIndex = formatCode;
			}
		}

		/// <summary>
		/// A transparent font color is replaced by ForeColor when ForeColor is also transparent,
		/// and by the system window color otherwise. The first equal entry in FontRecords (by
		/// ExcelFont.Equals) is reused. If there is none, a copy with the color is appended. A
		/// match at index 0 leaves fontIndex unchanged.
		/// </summary>
		private void RegisterFont()
		{
			short index = -1;
			Color color = this.FontColor;
			ExcelFont font = this.cellFont;
			if (font == null)
			{
				font = ExcelFont.FromFont(this.workbook.DefaultFont, Color.Black);
			}
			if (SellaRex2.IsTransparent(color))
			{
				color = (SellaRex2.IsTransparent(this.ForeColor) ? this.ForeColor : SystemColors.Window);
			}
			font.SetFontColor(color);
			for (int i = 0; i < this.workbook.FontRecords.Count; i++)
			{
				ExcelFont existing = this.workbook.FontRecords[i];
				if (existing.Equals(font))
				{
					index = (short)i;
					break;
				}
			}
			if (index < 0)
			{
				ExcelFont newFont = font.WithColor(color);
				index = (short)this.workbook.FontRecords.Count;
				this.workbook.FontRecords.Add(newFont);
			}
			if (index > 0 && this.fontIndex != index)
			{
				this.fontIndex = index;
			}
		}

		/// <summary>
		/// This does nothing unless the Enabled flag is already set. A true value sets the flag's
		/// bits and false clears them.
		/// </summary>
		internal void SetProtection(ProtectionFlag flag, bool value)
		{
			if (this.HasProtection(ProtectionFlag.Enabled))
			{
				if (value)
				{
					this.usedAttributes |= (byte)flag;
					return;
				}
				this.usedAttributes &= (byte)~(byte)flag;
			}
		}

		/// <summary>
		/// Returns true when any bit of the flag is set.
		/// </summary>
		internal bool HasProtection(ProtectionFlag flag)
		{
			return (this.usedAttributes & (byte)flag) != 0;
		}

		/// <summary>
		/// The used-attribute flags are recomputed from the current values, then every field is
		/// packed in the same order the reader constructor reads them. Run Attach first so that
		/// fontIndex and formatIndex refer to this workbook.
		/// </summary>
		internal void WriteTo(BiffWriter writer)
		{
			this.SetProtection(ProtectionFlag.Protection, true);
			this.SetProtection(ProtectionFlag.NumberFormat, false);
			if (!string.IsNullOrEmpty(this.NumberFormat))
			{
				this.SetProtection(ProtectionFlag.NumberFormat, true);
			}
			this.SetProtection(ProtectionFlag.Font, false);
			if (this.cellFont != null)
			{
				this.SetProtection(ProtectionFlag.Font, true);
			}
			// The value 32 places vertical value 2 in bits 4–5 with horizontal 0. When any
			// alignment is set, an Undefined vertical is still written as 2. For example,
			// horizontal value 2 with Hidden gives 8|2|32 = 42.
			byte alignment = 32;
			this.SetProtection(ProtectionFlag.Alignment, false);
			if (this.HorizontalAlignment != HorizontalAlignment2.General || this.VerticalAlignment != VerticalAlignment2.Undefined || this.Hidden)
			{
				this.SetProtection(ProtectionFlag.Alignment, true);
				alignment = (byte)((this.Hidden ? 8 : 0) | (((this.HorizontalAlignment != HorizontalAlignment2.General) ? (int)this.HorizontalAlignment : 0) & 7) | (((this.VerticalAlignment != VerticalAlignment2.Undefined) ? (int)this.VerticalAlignment : 2) << 4 & 48));
			}
			byte textOptions = 0;
			if (this.Indent > 0 || this.WrapText || this.ShrinkToFit || this.TextDirection != TextDirection2.Context)
			{
				this.SetProtection(ProtectionFlag.Alignment, true);
				textOptions = (byte)((this.Indent & 15) | (this.WrapText ? 16 : 0) | (this.ShrinkToFit ? 32 : 0) | ((int)this.TextDirection << 6));
			}
			// 8384 packs fore index 64 and back index 65, which the reader maps back to
			// transparent. Once either color is set, both are indexed, and a transparent one maps
			// to 64 through ColorToIndex.
			short fillColors = 8384;
			this.SetProtection(ProtectionFlag.Background, false);
			if (!SellaRex2.IsTransparent(this.ForeColor) || !SellaRex2.IsTransparent(this.BackColor))
			{
				this.SetProtection(ProtectionFlag.Background, true);
				int foreIndex = (int)this.workbook.ColorToIndex(this.ForeColor);
				int backIndex = (int)this.workbook.ColorToIndex(this.BackColor);
				fillColors = (short)((foreIndex & 127) | (backIndex << 7 & 16256));
			}
			int borderColors = (int)this.FillPattern << 26;
			this.UpdateBorderFlag();
			Color diagonalColor = this.DiagonalBorderColor;
			Color topColor = this.TopBorderColor;
			Color leftColor = this.LeftBorderColor;
			Color rightColor = this.RightBorderColor;
			Color bottomColor = this.BottomBorderColor;
			// An edge with a visible style but a transparent color is written in black, so the
			// border still shows.
			if (this.LeftBorderStyle != BorderStyle2.None && SellaRex2.IsTransparent(leftColor))
			{
				leftColor = Color.FromArgb(255, 0, 0, 0);
			}
			if (this.RightBorderStyle != BorderStyle2.None && SellaRex2.IsTransparent(rightColor))
			{
				rightColor = Color.FromArgb(255, 0, 0, 0);
			}
			if (this.TopBorderStyle != BorderStyle2.None && SellaRex2.IsTransparent(topColor))
			{
				topColor = Color.FromArgb(255, 0, 0, 0);
			}
			if (this.BottomBorderStyle != BorderStyle2.None && SellaRex2.IsTransparent(bottomColor))
			{
				bottomColor = Color.FromArgb(255, 0, 0, 0);
			}
			if (this.DiagonalDirection != DiagonalBorder.None && this.DiagonalBorderStyle != BorderStyle2.None && SellaRex2.IsTransparent(diagonalColor))
			{
				diagonalColor = Color.FromArgb(255, 0, 0, 0);
			}
			int borders = 0;
			borders |= (int)this.LeftBorderStyle;
			borders |= (int)this.RightBorderStyle << 4;
			borders |= (int)this.TopBorderStyle << 8;
			borders |= (int)this.BottomBorderStyle << 12;
			if (!SellaRex2.IsTransparent(leftColor))
			{
				borders |= (int)this.workbook.ColorToIndex(leftColor) << 16;
			}
			if (!SellaRex2.IsTransparent(rightColor))
			{
				borders |= (int)this.workbook.ColorToIndex(rightColor) << 23;
			}
			if (!SellaRex2.IsTransparent(topColor))
			{
				borderColors |= (int)SellaRex2.ColorToIndex(topColor);
			}
			if (!SellaRex2.IsTransparent(bottomColor))
			{
				borderColors |= (int)this.workbook.ColorToIndex(bottomColor) << 7;
			}
			borders |= (int)this.DiagonalDirection << 30;
			borderColors |= (int)this.DiagonalBorderStyle << 21;
			if (!SellaRex2.IsTransparent(diagonalColor))
			{
				borderColors |= (int)this.workbook.ColorToIndex(diagonalColor) << 14;
			}
			writer.BeginRecord(RecordType.ExtendedFormat);
			writer.WriteInt16(this.fontIndex);
			writer.WriteInt16(this.formatIndex);
			writer.WriteInt16(this.typeFlags);
			writer.WriteByte(alignment);
			// Rotation is written as 0 for Fill and Distributed alignment.
			writer.WriteByte((this.HorizontalAlignment != HorizontalAlignment2.Fill && this.HorizontalAlignment != HorizontalAlignment2.Distributed) ? this.rotation : (byte)0);
			writer.WriteByte(textOptions);
			writer.WriteByte((byte)(this.usedAttributes & 252));
			writer.WriteInt32(borders);
			writer.WriteInt32(borderColors);
			writer.WriteInt16(fillColors);
			writer.EndRecord();
		}

		object ICloneable.Clone()
		{
			return this.CloneStyle();
		}

		public SellaRex2 CloneStyle()
		{
			return this.CloneWithSheet(this.workbook);
		}

		internal SellaRex2 CloneWithSheet(Workbook workbook)
		{
			// A shallow copy that shares cellFont and then rebinds to the given workbook. Index
			// fields keep their old values until Attach runs.
			SellaRex2 style = (SellaRex2)base.MemberwiseClone();
			style.workbook = workbook;
			return style;
		}

		public Font Font
		{
			get
			{
				if (this.cellFont == null)
				{
					return null;
				}
				return this.cellFont.ToFont();
			}
			set
			{
				if (value != null)
				{
					// Setting a font resets the font color to black, because FromFont is given
					// Color.Black.
					this.cellFont = ExcelFont.FromFont(value, Color.Black);
					return;
				}
				this.cellFont = null;
			}
		}

		public Color FontColor
		{
			get
			{
				Color result;
				// A font color with all four components zero counts as unset. The system window
				// text color is then returned, or opaque black if it cannot be read.
				if (this.cellFont != null && (this.cellFont.FontColor.A != 0 || this.cellFont.FontColor.B != 0 || this.cellFont.FontColor.G != 0 || this.cellFont.FontColor.R != 0))
				{
					result = this.cellFont.FontColor;
				}
				else
				{
					try
					{
						result = SystemColors.WindowText;
					}
					catch (UnauthorizedAccessException)
					{
						return Color.FromArgb(255, 0, 0, 0);
					}
				}
				return result;
			}
			set
			{
				// The setter does nothing when the value equals what the getter would return.
				// Without a font, it builds one from the workbook's default font.
				if (this.FontColor != value)
				{
					if (this.cellFont == null)
					{
						this.cellFont = ExcelFont.FromFont(this.workbook.DefaultFont, value);
						return;
					}
					this.cellFont = this.cellFont.WithColor(value);
				}
			}
		}

		public Color ForeColor
		{
			get
			{
				return this.foreColor;
			}
			set
			{
				// A transparent value is normalized to transparent white with no pattern. Any
				// other value forces FillPattern to Solid, so set FillPattern after ForeColor to
				// keep a different pattern.
				if (SellaRex2.IsTransparent(value))
				{
					this.foreColor = Color.FromArgb(0, 255, 255, 255);
					this.FillPattern = FillPattern.None;
					return;
				}
				this.foreColor = value;
				this.FillPattern = FillPattern.Solid;
			}
		}

		public FillPattern FillPattern
		{
			get
			{
				return this.fillPattern;
			}
			set
			{
				this.fillPattern = value;
			}
		}

		public Color BackColor
		{
			get
			{
				return this.backColor;
			}
			set
			{
				// Transparent values are normalized because Equals3 compares with ==, under which
				// (0,0,0,0) and (0,255,255,255) differ.
				this.backColor = (SellaRex2.IsTransparent(value) ? Color.FromArgb(0, 255, 255, 255) : value);
			}
		}

		public string NumberFormat
		{
			get
			{
				if (this.numberFormat == null)
				{
					return string.Empty;
				}
				return this.numberFormat;
			}
			set
			{
				this.numberFormat = value;
				// Text in brackets is skipped, so "[h]:mm" still counts as a date through its 'm'.
				// "0.0\"d\"" does not, because the unquoted '0' is found.
				this.isDateFormat = (SellaRex2.IndexOfUnquoted(this.NumberFormat, SellaRex2.NumberChars) < 0 && SellaRex2.IndexOfUnquoted(this.NumberFormat, SellaRex2.DateTimeChars) > -1);
			}
		}

		public HorizontalAlignment2 HorizontalAlignment
		{
			get
			{
				return this.horizontalAlignment;
			}
			set
			{
				this.horizontalAlignment = value;
			}
		}

		public VerticalAlignment2 VerticalAlignment
		{
			get
			{
				return this.verticalAlignment;
			}
			set
			{
				this.verticalAlignment = value;
			}
		}

		public bool WrapText
		{
			get
			{
				return this.wrapText;
			}
			set
			{
				this.wrapText = value;
			}
		}

		internal bool ShrinkToFit
		{
			get
			{
				return this.shrinkToFit;
			}
			set
			{
				this.shrinkToFit = value;
			}
		}

		public bool Hidden
		{
			get
			{
				return this.hidden;
			}
			set
			{
				this.hidden = value;
			}
		}

		public int Indent
		{
			get
			{
				// Only General, Left and Right report an indent. Under Biff8 the reported value is
				// capped at 15, even though up to 255 is stored.
				switch (this.HorizontalAlignment)
				{
					case HorizontalAlignment2.General:
					case HorizontalAlignment2.Left:
					case HorizontalAlignment2.Right:
						if (this.workbook.FileFormat == ExcelFormatVersion.Biff8)
						{
							return Math.Min(15, (int)this.indent);
						}
						return (int)this.indent;
				}
				return 0;
			}
			set
			{
				// Values outside 0–255 become 0. A positive indent on a General style switches it
				// to Left, so set another alignment after the indent if one is wanted.
				if (value < 0 || value > 255)
				{
					value = 0;
				}
				if (value > 0 && this.HorizontalAlignment == HorizontalAlignment2.General)
				{
					this.HorizontalAlignment = HorizontalAlignment2.Left;
				}
				this.indent = (short)value;
			}
		}

		public TextDirection2 TextDirection
		{
			get
			{
				return this.textDirection;
			}
			set
			{
				this.textDirection = value;
			}
		}

		public int Rotation
		{
			get
			{
				return (int)this.rotation;
			}
			set
			{
				// Allowed values are 0–180 and 255; anything else becomes 0. The Alignment flag is
				// also set, but this takes effect only while Enabled is set.
				if (value < 0 || (value > 180 && value != 255))
				{
					value = 0;
				}
				this.rotation = (byte)value;
				this.SetProtection(ProtectionFlag.Alignment, true);
			}
		}

		public bool Locked
		{
			get
			{
				return (this.typeFlags & 1) != 0;
			}
			set
			{
				// −2 clears bit 0 and leaves the other type bits, including the parent index,
				// intact.
				int flags = (int)(this.typeFlags & -2);
				if (value)
				{
					flags |= 1;
				}
				this.typeFlags = (short)flags;
			}
		}

		/// <summary>
		/// The diagonal border is not affected.
		/// </summary>
		public void SetAllBorderStyles(BorderStyle2 style)
		{
			this.LeftBorderStyle = style;
			this.TopBorderStyle = style;
			this.RightBorderStyle = style;
			this.BottomBorderStyle = style;
		}

		public void SetAllBorderColors(Color color)
		{
			this.LeftBorderColor = color;
			this.TopBorderColor = color;
			this.RightBorderColor = color;
			this.BottomBorderColor = color;
		}

		private void UpdateBorderFlag()
		{
			// Only the four edges decide the Border flag; a diagonal alone leaves it clear.
			bool noBorders = this.LeftBorderStyle == BorderStyle2.None && this.RightBorderStyle == BorderStyle2.None && this.TopBorderStyle == BorderStyle2.None && this.BottomBorderStyle == BorderStyle2.None;
			this.SetProtection(ProtectionFlag.Border, !noBorders);
		}

		public BorderStyle2 LeftBorderStyle
		{
			get
			{
				return this.leftBorderStyle;
			}
			set
			{
				this.leftBorderStyle = value;
			}
		}

		public BorderStyle2 RightBorderStyle
		{
			get
			{
				return this.rightBorderStyle;
			}
			set
			{
				this.rightBorderStyle = value;
			}
		}

		public BorderStyle2 TopBorderStyle
		{
			get
			{
				return this.topBorderStyle;
			}
			set
			{
				this.topBorderStyle = value;
			}
		}

		public BorderStyle2 BottomBorderStyle
		{
			get
			{
				return this.bottomBorderStyle;
			}
			set
			{
				this.bottomBorderStyle = value;
			}
		}

		public Color LeftBorderColor
		{
			get
			{
				return this.leftBorderColor;
			}
			set
			{
				this.leftBorderColor = value;
			}
		}

		public Color RightBorderColor
		{
			get
			{
				return this.rightBorderColor;
			}
			set
			{
				this.rightBorderColor = value;
			}
		}

		public Color TopBorderColor
		{
			get
			{
				return this.topBorderColor;
			}
			set
			{
				this.topBorderColor = value;
			}
		}

		public Color BottomBorderColor
		{
			get
			{
				return this.bottomBorderColor;
			}
			set
			{
				this.bottomBorderColor = value;
			}
		}

		public DiagonalBorder DiagonalDirection
		{
			get
			{
				return this.diagonalDirection;
			}
			set
			{
				this.diagonalDirection = value;
			}
		}

		public BorderStyle2 DiagonalBorderStyle
		{
			get
			{
				return this.diagonalBorderStyle;
			}
			set
			{
				this.diagonalBorderStyle = value;
			}
		}

		public Color DiagonalBorderColor
		{
			get
			{
				return this.diagonalBorderColor;
			}
			set
			{
				this.diagonalBorderColor = value;
			}
		}

		public static string FromNetFormat(string format, Type type)
		{
			return SellaRex2.FromNetFormat(format, type, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// ConvertFromNetFormat already adds the 1041 prefix for the given culture, so the "$-"
		/// check stops a second prefix being added. The process culture's LCID is read once and
		/// cached, with 0 cached if reading throws, so later culture changes are not seen.
		/// </summary>
		public static string FromNetFormat(string format, Type type, CultureInfo culture)
		{
			format = SellaRex2.ConvertFromNetFormat(format, type, culture);
			if (type == typeof(DateTime) && format.IndexOf("$-") < 0)
			{
				if (SellaRex2.cachedLcid < 0)
				{
					try
					{
						SellaRex2.cachedLcid = CultureInfo.CurrentCulture.LCID;
					}
					catch
					{
						SellaRex2.cachedLcid = 0;
					}
				}
				if (SellaRex2.cachedLcid == 1041)
				{
					format = "[$-411]" + format;
				}
			}
			return format;
		}

		/// <summary>
		/// A null type lets a letter such as "d" be read as a date pattern.
		/// </summary>
		public static string FromNetFormat(string format)
		{
			return SellaRex2.ConvertFromNetFormat(format, null, CultureInfo.CurrentCulture);
		}

		public static string FromNetFormat(string format, CultureInfo culture)
		{
			return SellaRex2.ConvertFromNetFormat(format, null, culture);
		}

		public static string ToNetFormat(string format)
		{
			return SellaRex2.ConvertToNetFormat(format, CultureInfo.CurrentCulture);
		}

		public static string ToNetFormat(string format, CultureInfo culture)
		{
			return SellaRex2.ConvertToNetFormat(format, culture);
		}

		private static string EscapeDatePattern(string pattern)
		{
			// Backslashes are doubled first, so the backslashes added before '/' and ' ' are not
			// doubled again. For example, "M/d/yyyy" becomes "M\/d\/yyyy".
			StringBuilder stringBuilder = new StringBuilder(pattern);
			stringBuilder.Replace("\\", "\\\\");
			stringBuilder.Replace("/", "\\/");
			stringBuilder.Replace(" ", "\\ ");
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Converts a .NET format to spreadsheet notation. Empty input is read as "d" for DateTime
		/// and gives "" otherwise. A null or object type is treated as a possible date.
		/// </summary>
		private static string ConvertFromNetFormat(string format, Type type, CultureInfo culture)
		{
			if (format == null || format.Length == 0)
			{
				if (!(type == typeof(DateTime)))
				{
					return string.Empty;
				}
				format = "d";
			}
			bool isDate = type == null || type == typeof(object) || type == typeof(DateTime);
			NumberFormatInfo numberInfo = culture.NumberFormat;
			DateTimeFormatInfo dateInfo = culture.DateTimeFormat;
			int digits = numberInfo.NumberDecimalDigits;
			// Currency formats take their default digit count from the currency settings.
			if (format.StartsWith("c") || format.StartsWith("C"))
			{
				digits = numberInfo.CurrencyDecimalDigits;
			}
			// A letter followed by digits, such as "C3", gives digits=3 and format "C" and forces
			// a non-date reading. A suffix too large for an int makes TryParse fail, which leaves
			// digits at 0 and the format unchanged.
			if (SellaRex2.StandardFormatRegex.Match(format).Success && int.TryParse(format.Substring(1), out digits))
			{
				format = format.Substring(0, 1);
				isDate = false;
			}
			string decimals = string.Empty;
			if (digits > 0)
			{
				decimals = "." + new string('0', digits);
			}
			switch (format)
			{
				case "c":
				case "C":
					// For example, with positive and negative patterns 0, symbol "$", group size 3
					// and ".00", the result is "$#,##0.00;($#,##0.00)".
					return SellaRex2.BuildCurrencyFormat(numberInfo, decimals);
				case "n":
				case "N":
					// For example, "N2" gives "#,##0.00" and "P1" gives "0.0%".
					return string.Format("#,##0{0}", decimals);
				case "p":
				case "P":
					return string.Format("0{0}%", decimals);
				case "e":
				case "E":
					if (decimals.Length > 0)
					{
						return string.Format("0{0}E+000", decimals);
					}
					// Without decimals, the exponent form uses a single-digit mantissa.
					return "0E+000";
				case "x":
				case "X":
					return string.Empty;
			}
			if (!isDate)
			{
				switch (format)
				{
					case "D":
					case "d":
						// For example, "D5" gives "00000" and "D0" gives "0". A bare "D" uses the
						// culture's NumberDecimalDigits.
						return new string('0', Math.Max(1, digits));
					case "f":
					case "F":
						return string.Format("0{0}", decimals);
					case "g":
					case "G":
						return string.Empty;
				}
			}
			if (isDate)
			{
				// Single-letter standard names expand to the culture's patterns. Any other text is
				// kept as a custom pattern, and both are then escaped.
				switch (format)
				{
					case "D":
						format = dateInfo.LongDatePattern;
						break;
					case "d":
						format = dateInfo.ShortDatePattern;
						break;
					case "t":
						format = dateInfo.ShortTimePattern;
						break;
					case "T":
						format = dateInfo.LongTimePattern;
						break;
					case "f":
						format = string.Format("{0} {1}", dateInfo.LongDatePattern, dateInfo.ShortTimePattern);
						break;
					case "F":
						format = string.Format("{0} {1}", dateInfo.LongDatePattern, dateInfo.LongTimePattern);
						break;
					case "g":
						format = string.Format("{0} {1}", dateInfo.ShortDatePattern, dateInfo.ShortTimePattern);
						break;
					case "G":
						format = string.Format("{0} {1}", dateInfo.ShortDatePattern, dateInfo.LongTimePattern);
						break;
					case "M":
					case "m":
						format = dateInfo.MonthDayPattern;
						break;
					case "R":
					case "r":
						format = dateInfo.RFC1123Pattern;
						break;
					case "s":
						format = dateInfo.SortableDateTimePattern;
						break;
					case "u":
						format = dateInfo.UniversalSortableDateTimePattern;
						break;
					case "U":
						format = dateInfo.FullDateTimePattern;
						break;
					case "y":
					case "Y":
						format = dateInfo.YearMonthPattern;
						break;
				}
				format = SellaRex2.EscapeDatePattern(format);
			}
			// For example, the short date "M/d/yyyy" escapes to "M\/d\/yyyy". It has no unquoted
			// time character, so the date step turns it into "m\/D\/YYYY".
			if (isDate)
			{
				string lower = format.ToLower();
				if (SellaRex2.IndexOfUnquoted(lower, SellaRex2.TimeChars) > -1)
				{
					// The two-digit form is replaced before the one-digit form; otherwise ".ff"
					// would become ".0f".
					format = SellaRex2.ReplaceOutsideQuotes(format, ".ff", ".00");
					format = SellaRex2.ReplaceOutsideQuotes(format, ".f", ".0");
					if (format.IndexOf('t') > -1)
					{
						format = SellaRex2.ReplaceOutsideQuotes(format, "h", "H");
					}
				}
				if (SellaRex2.IndexOfUnquoted(lower, SellaRex2.DateChars) > -1)
				{
					format = SellaRex2.ReplaceOutsideQuotes(format, "M", "m");
					format = SellaRex2.ReplaceOutsideQuotes(format, "d", "D");
					format = SellaRex2.ReplaceOutsideQuotes(format, "y", "Y");
				}
				// "tt" must be replaced before "t", or "tt" would become "A/PA/P".
				format = SellaRex2.ReplaceOutsideQuotes(format, "tt", "AM/PM");
				format = SellaRex2.ReplaceOutsideQuotes(format, "t", "A/P");
				if (culture.LCID == 1041)
				{
					format = "[$-411]" + format;
				}
			}
			// Single-quoted literals from .NET become double-quoted literals.
			return format.Replace("'", "\"");
		}

		/// <summary>
		/// "$" is a placeholder throughout and is swapped at the end for the culture symbol in
		/// quotes. For example, symbol "kr" with positive pattern 3, negative pattern 8 and ".00"
		/// gives "#,##0.00 \"kr\";-#,##0.00 \"kr\"".
		/// </summary>
		private static string BuildCurrencyFormat(NumberFormatInfo numberInfo, string decimals)
		{
			string text = string.Empty;
			string number = ((numberInfo.CurrencyGroupSizes.Length > 0 && numberInfo.CurrencyGroupSizes[0] > 0) ? "#,##0" : "0") + decimals;
			int currencyPositivePattern = numberInfo.CurrencyPositivePattern;
			if (currencyPositivePattern != 1)
			{
				if (currencyPositivePattern != 2)
				{
					if (currencyPositivePattern != 3)
					{
						text = "$" + number + ";";
					}
					else
					{
						text = number + " $;";
					}
				}
				else
				{
					text = "$ " + number + ";";
				}
			}
			else
			{
				text = number + "$;";
			}
			switch (numberInfo.CurrencyNegativePattern)
			{
				case 1:
					text = text + "-$" + number;
					break;
				case 2:
					text = text + "$-" + number;
					break;
				case 3:
					text = text + "$" + number + "-";
					break;
				case 4:
					text = text + "(" + number + "$)";
					break;
				case 5:
					text = text + "-" + number + "$";
					break;
				case 6:
					text = text + number + "-$";
					break;
				case 7:
					text = text + number + "$-";
					break;
				case 8:
					text = text + "-" + number + " $";
					break;
				case 9:
					text = text + "-$ " + number;
					break;
				case 10:
					text = text + number + " $-";
					break;
				case 11:
					text = text + "$ " + number + "-";
					break;
				case 12:
					text = text + "$ -" + number;
					break;
				case 13:
					text = text + number + "- $";
					break;
				case 14:
					text = text + "($ " + number + ")";
					break;
				case 15:
					text = text + "(" + number + " $)";
					break;
				default:
					text = text + "($" + number + ")";
					break;
			}
			if (numberInfo.CurrencySymbol != "$")
			{
				text = text.Replace("$", "\"" + numberInfo.CurrencySymbol + "\"");
			}
			return text;
		}

		/// <summary>
		/// Spreadsheet-specific parts are stripped or rewritten first, then date and time letters
		/// are recased for .NET. For example, "yyyy-mm-dd hh:mm" becomes "yyyy-MM-dd HH:mm". Only
		/// the first ';' section is kept for date and time formats.
		/// </summary>
		private static string ConvertToNetFormat(string format, CultureInfo culture)
		{
			if (string.IsNullOrEmpty(format))
			{
				return string.Empty;
			}
			// A locale tag with text keeps that text as a quoted literal, so "[$kr-414] #,##0"
			// becomes "'kr' #,##0". "[$-411]" has no text before '-', so it is not matched here
			// and the next line removes it.
			format = SellaRex2.LocaleRegex.Replace(format, "'$1'");
			format = SellaRex2.BracketRegex.Replace(format, string.Empty);
			// A trailing fraction such as "# ?/?" becomes "#.####".
			format = SellaRex2.FractionRegex.Replace(format, ".####");
			format = SellaRex2.ReplaceOutsideQuotes(format, "*", string.Empty);
			format = SellaRex2.ReplaceOutsideQuotes(format, "\\", string.Empty);
			// The paired spacers are removed before the single '_', which removes only the
			// underscore and leaves the character after it.
			format = SellaRex2.ReplaceOutsideQuotes(format, "_(", string.Empty);
			format = SellaRex2.ReplaceOutsideQuotes(format, "_)", string.Empty);
			format = SellaRex2.ReplaceOutsideQuotes(format, "_-", string.Empty);
			format = SellaRex2.ReplaceOutsideQuotes(format, "_", string.Empty);
			format = SellaRex2.ReplaceOutsideQuotes(format, "@", string.Empty);
			// lower is taken once here, so both tests below see the format as it was before the
			// time replacements.
			string lower = format.ToLower();
			if (SellaRex2.IndexOfUnquoted(lower, SellaRex2.TimeChars) > -1)
			{
				format = SellaRex2.ReplaceOutsideQuotes(format, "h", "H");
				format = SellaRex2.ReplaceOutsideQuotes(format, "S", "s");
				format = SellaRex2.ReplaceOutsideQuotes(format, ".00", ".ff");
				format = SellaRex2.ReplaceOutsideQuotes(format, ".0", ".f");
				// When both date and time characters are present, only an M directly after ':'
				// becomes minutes. A time-only format turns every M into minutes.
				if (SellaRex2.IndexOfUnquoted(lower, SellaRex2.DateChars) > -1)
				{
					format = SellaRex2.ReplaceOutsideQuotes(format, ":MM", ":mm");
					format = SellaRex2.ReplaceOutsideQuotes(format, ":M", ":m");
				}
				else
				{
					format = SellaRex2.ReplaceOutsideQuotes(format, "M", "m");
				}
				format = SellaRex2.ReplaceOutsideQuotes(format, "am/pm", "tt", true);
				format = SellaRex2.ReplaceOutsideQuotes(format, "a/p", "t", true);
				// A 12-hour marker switches the hours back to 'h'.
				if (format.IndexOf('t') > -1)
				{
					format = SellaRex2.ReplaceOutsideQuotes(format, "H", "h");
				}
				int separator = format.IndexOf(';');
				if (separator > -1)
				{
					format = format.Substring(0, separator);
				}
			}
			if (SellaRex2.IndexOfUnquoted(lower, SellaRex2.DateChars) > -1)
			{
				format = SellaRex2.ReplaceOutsideQuotes(format, "m", "M");
				format = SellaRex2.ReplaceOutsideQuotes(format, "D", "d");
				format = SellaRex2.ReplaceOutsideQuotes(format, "Y", "y");
				// This puts back minutes that follow ':' after every m was turned into M above.
				if (SellaRex2.IndexOfUnquoted(lower, SellaRex2.TimeChars) > -1)
				{
					format = SellaRex2.ReplaceOutsideQuotes(format, ":MM", ":mm");
					format = SellaRex2.ReplaceOutsideQuotes(format, ":M", ":m");
				}
				int separator = format.IndexOf(';');
				if (separator > -1)
				{
					format = format.Substring(0, separator);
				}
			}
			format = format.Replace("\"", "'");
			return format;
		}

		internal static string ReplaceOutsideQuotes(string text, string oldValue, string newValue)
		{
			return SellaRex2.ReplaceOutsideQuotes(text, oldValue, newValue, false);
		}

		/// <summary>
		/// Matches are tested only outside single or double quotes and not right after a backslash.
		/// Replaced text does not update the quote state. Brackets are not tracked, unlike in
		/// IndexOfUnquoted. For example, replacing "d" with "D" in d"d"\d gives D"d"\d.
		/// </summary>
		internal static string ReplaceOutsideQuotes(string text, string oldValue, string newValue, bool ignoreCase)
		{
			if (!ignoreCase && text.IndexOf(oldValue) < 0)
			{
				return text;
			}
			bool inDoubleQuotes = false;
			bool inSingleQuotes = false;
			bool escaped = false;
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				bool unquoted = !inDoubleQuotes && !inSingleQuotes && !escaped;
				int length = oldValue.Length;
				if (unquoted && string.Compare(text, i, oldValue, 0, length, ignoreCase) == 0)
				{
					i += length - 1;
					stringBuilder.Append(newValue);
				}
				else
				{
					stringBuilder.Append(c);
					escaped = (!escaped && c == '\\');
					if (c == '\'' && !inDoubleQuotes)
					{
						inSingleQuotes = !inSingleQuotes;
					}
					if (c == '"' && !inSingleQuotes)
					{
						inDoubleQuotes = !inDoubleQuotes;
					}
				}
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Returns the index in text of the first listed character that is outside quotes, not
		/// escaped, and not inside [...]. For example, "[Red]0" with '0' gives 5, and "[Red]" with
		/// 'd' gives −1.
		/// </summary>
		internal static int IndexOfUnquoted(string text, params char[] chars)
		{
			bool inDoubleQuotes = false;
			bool inSingleQuotes = false;
			bool escaped = false;
			bool inBrackets = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				bool unquoted = !inDoubleQuotes && !inSingleQuotes && !escaped && !inBrackets;
				if (unquoted)
				{
					foreach (char target in chars)
					{
						if (c == target)
						{
							return i;
						}
					}
				}
				escaped = (!escaped && c == '\\');
				if (c == '\'' && !inDoubleQuotes)
				{
					inSingleQuotes = !inSingleQuotes;
				}
				if (c == '"' && !inSingleQuotes)
				{
					inDoubleQuotes = !inDoubleQuotes;
				}
				if (c == '[' && !inDoubleQuotes && !inSingleQuotes)
				{
					inBrackets = true;
				}
				if (c == ']' && !inDoubleQuotes && !inSingleQuotes)
				{
					inBrackets = false;
				}
			}
			return -1;
		}

		internal static bool IsOpaqueRgb(Color color, byte red, byte green, byte blue)
		{
			// Alpha 254 also counts as opaque here.
			return color.A >= 254 && color.R == red && color.G == green && color.B == blue;
		}

		internal static bool IsArgbEqual(Color color, byte alpha, byte red, byte green, byte blue)
		{
			return color.A == alpha && color.R == red && color.G == green && color.B == blue;
		}

		internal static bool IsSameArgb(Color first, Color second)
		{
			return first.A == second.A && first.R == second.R && first.G == second.G && first.B == second.B;
		}

		internal static bool IsZeroArgb(Color color)
		{
			return color.A == 0 && color.R == 0 && color.G == 0 && color.B == 0;
		}

		internal static bool IsWhite(Color color)
		{
			return color.A == 255 && color.R == 255 && color.G == 255 && color.B == 255;
		}

		/// <summary>
		/// Only alpha decides; RGB is ignored, which is why the color setters normalize transparent
		/// values.
		/// </summary>
		internal static bool IsTransparent(Color color)
		{
			return color.A == 0;
		}

		internal SellaRex2 MergeFrom(SellaRex2 other)
		{
			return this.MergeFrom(other, true);
		}

		/// <summary>
		/// Returns a clone of other with its unset attributes filled from this style, so any values
		/// other has set win. Edge border styles and colors are always merged; everything else is
		/// merged only when all is true. A null other returns this style itself, not a copy.
		/// </summary>
		internal SellaRex2 MergeFrom(SellaRex2 other, bool all)
		{
			if (other == null)
			{
				return this;
			}
			SellaRex2 style = other.CloneStyle();
			if (style.Font == null && this.Font != null)
			{
				style.Font = this.Font;
			}
			if (all && SellaRex2.IsTransparent(style.FontColor) && style.FontColor != this.FontColor)
			{
				style.FontColor = this.FontColor;
			}
			// Copying a visible ForeColor sets FillPattern to Solid, so the FillPattern check
			// further down then keeps Solid.
			if (all && SellaRex2.IsTransparent(style.ForeColor) && style.ForeColor != this.ForeColor)
			{
				style.ForeColor = this.ForeColor;
			}
			if (all && style.NumberFormat == string.Empty && style.NumberFormat != this.NumberFormat)
			{
				style.NumberFormat = this.NumberFormat;
			}
			if (all && style.HorizontalAlignment == HorizontalAlignment2.General && style.HorizontalAlignment != this.HorizontalAlignment)
			{
				style.HorizontalAlignment = this.HorizontalAlignment;
			}
			if (all && style.VerticalAlignment == VerticalAlignment2.Undefined && style.VerticalAlignment != this.VerticalAlignment)
			{
				style.VerticalAlignment = this.VerticalAlignment;
			}
			if (all && !style.WrapText && style.WrapText != this.WrapText)
			{
				style.WrapText = true;
			}
			if (all && style.TextDirection == TextDirection2.Context && style.TextDirection != this.TextDirection)
			{
				style.TextDirection = this.TextDirection;
			}
			if (all && !style.Hidden && style.Hidden != this.Hidden)
			{
				style.Hidden = true;
			}
			if (all && style.Rotation == 0 && style.Rotation != this.Rotation)
			{
				style.Rotation = this.Rotation;
			}
			// This runs after the alignment merge. A nonzero indent can turn a still-General
			// alignment into Left.
			if (all && style.Indent == 0 && style.Indent != this.Indent)
			{
				style.Indent = this.Indent;
			}
			if (style.LeftBorderStyle == BorderStyle2.None && style.LeftBorderStyle != this.LeftBorderStyle)
			{
				style.LeftBorderStyle = this.LeftBorderStyle;
			}
			if (style.TopBorderStyle == BorderStyle2.None && style.TopBorderStyle != this.TopBorderStyle)
			{
				style.TopBorderStyle = this.TopBorderStyle;
			}
			if (style.RightBorderStyle == BorderStyle2.None && style.RightBorderStyle != this.RightBorderStyle)
			{
				style.RightBorderStyle = this.RightBorderStyle;
			}
			if (style.BottomBorderStyle == BorderStyle2.None && style.BottomBorderStyle != this.BottomBorderStyle)
			{
				style.BottomBorderStyle = this.BottomBorderStyle;
			}
			if (SellaRex2.IsTransparent(style.LeftBorderColor) && style.LeftBorderColor != this.LeftBorderColor)
			{
				style.LeftBorderColor = this.LeftBorderColor;
			}
			if (SellaRex2.IsTransparent(style.TopBorderColor) && style.TopBorderColor != this.TopBorderColor)
			{
				style.TopBorderColor = this.TopBorderColor;
			}
			if (SellaRex2.IsTransparent(style.RightBorderColor) && style.RightBorderColor != this.RightBorderColor)
			{
				style.RightBorderColor = this.RightBorderColor;
			}
			if (SellaRex2.IsTransparent(style.BottomBorderColor) && style.BottomBorderColor != this.BottomBorderColor)
			{
				style.BottomBorderColor = this.BottomBorderColor;
			}
			if (all && style.DiagonalDirection == DiagonalBorder.None && style.DiagonalDirection != this.DiagonalDirection)
			{
				style.DiagonalDirection = this.DiagonalDirection;
			}
			if (all && style.DiagonalBorderStyle == BorderStyle2.None && style.DiagonalBorderStyle != this.DiagonalBorderStyle)
			{
				style.DiagonalBorderStyle = this.DiagonalBorderStyle;
			}
			if (all && SellaRex2.IsTransparent(style.DiagonalBorderColor) && style.DiagonalBorderColor != this.DiagonalBorderColor)
			{
				style.DiagonalBorderColor = this.DiagonalBorderColor;
			}
			if (all && style.FillPattern == FillPattern.None && style.FillPattern != this.FillPattern)
			{
				style.FillPattern = this.FillPattern;
			}
			if (all && SellaRex2.IsTransparent(style.BackColor) && style.BackColor != this.BackColor)
			{
				style.BackColor = this.BackColor;
			}
			if (all && !style.Locked && style.Locked != this.Locked)
			{
				style.Locked = true;
			}
			return style;
		}

		public bool Equals3(object obj)
		{
			SellaRex2 style = obj as SellaRex2;
			// Both styles must have a font or both must lack one, and fonts compare through
			// ExcelFont.Equals. Other attributes compare with ==, which includes known-color
			// identity. ShrinkToFit and the workbook are not compared.
			return style != null && (style.cellFont != null || this.cellFont == null) && (style.cellFont == null || this.cellFont != null) && (style.cellFont == null || style.cellFont.Equals(this.cellFont)) && (style.FontColor == this.FontColor && style.ForeColor == this.ForeColor && style.NumberFormat == this.NumberFormat && style.HorizontalAlignment == this.HorizontalAlignment && style.VerticalAlignment == this.VerticalAlignment && style.WrapText == this.WrapText && style.TextDirection == this.TextDirection && style.Hidden == this.Hidden && style.Rotation == this.Rotation && style.Indent == this.Indent && style.LeftBorderStyle == this.LeftBorderStyle && style.TopBorderStyle == this.TopBorderStyle && style.RightBorderStyle == this.RightBorderStyle && style.BottomBorderStyle == this.BottomBorderStyle && style.LeftBorderColor == this.LeftBorderColor && style.TopBorderColor == this.TopBorderColor && style.RightBorderColor == this.RightBorderColor && style.BottomBorderColor == this.BottomBorderColor && style.DiagonalDirection == this.DiagonalDirection && style.DiagonalBorderStyle == this.DiagonalBorderStyle && style.DiagonalBorderColor == this.DiagonalBorderColor && style.FillPattern == this.FillPattern && style.BackColor == this.BackColor && style.Locked == this.Locked);
		}

		public override bool Equals(object obj)
		{
			return this.Equals3(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// This table has 80 entries, read by IndexToColor. Indices 0, 64, 65 and 80 return before
		/// the table is reached, and index 81 and above gives black.
		/// </summary>
		private static int[] LegacyPalette = new int[]
		{
			0,
			16777215,
			255,
			65280,
			16711680,
			65535,
			16711935,
			16776960,
			0,
			16777215,
			255,
			65280,
			16711680,
			65535,
			16711935,
			16776960,
			132,
			34304,
			8650752,
			34436,
			8650884,
			8685056,
			13027270,
			8685188,
			16752284,
			6498460,
			13565951,
			16777166,
			6488163,
			8685311,
			13525248,
			16764878,
			8650752,
			16711935,
			65535,
			16776960,
			8650884,
			132,
			8685056,
			16711680,
			16764672,
			16777166,
			13565902,
			10289151,
			16764828,
			13541119,
			16752334,
			10276863,
			16736561,
			13553457,
			53148,
			53247,
			40703,
			25087,
			10248547,
			9737876,
			6498304,
			6528561,
			10240,
			10289,
			75932,
			6498460,
			10233905,
			3221553,
			16777215,
			16777215,
			0,
			14609903,
			0,
			16777215,
			10070188,
			12937777,
			0,
			13160660,
			0,
			16777215,
			0,
			0,
			16777215,
			0
		};

		/// <summary>
		/// Opaque colors indexed by GetPaletteColor; out-of-range indices give white.
		/// </summary>
		internal static Color[] DefaultPalette = new Color[]
		{
			Color.FromArgb(255, 255, 255, 255),
			Color.FromArgb(255, 0, 0, 0),
			Color.FromArgb(255, 239, 239, 231),
			Color.FromArgb(255, 24, 73, 123),
			Color.FromArgb(255, 74, 130, 189),
			Color.FromArgb(255, 198, 81, 74),
			Color.FromArgb(255, 156, 186, 90),
			Color.FromArgb(255, 132, 101, 165),
			Color.FromArgb(255, 74, 174, 198),
			Color.FromArgb(255, 247, 150, 66),
			Color.FromArgb(255, 24, 12, 189),
			Color.FromArgb(255, 99, 0, 156)
		};

		/// <summary>
		/// Any unquoted one of these, with no '0' or '#', marks the number format as a date.
		/// </summary>
		private static char[] DateTimeChars = new char[]
		{
			'd',
			'm',
			'y',
			's',
			'D',
			'M',
			'Y',
			'S'
		};

		private static char[] NumberChars = new char[]
		{
			'0',
			'#'
		};

		/// <summary>
		/// −1 means the LCID has not been read yet. The value is static and shared by all callers.
		/// </summary>
		private static int cachedLcid = -1;

		/// <summary>
		/// These are tested against a lowercased copy, so 'a' catches AM/PM markers and ':' catches
		/// h:mm.
		/// </summary>
		private static char[] TimeChars = new char[]
		{
			's',
			'a',
			':'
		};

		private static char[] DateChars = new char[]
		{
			'd',
			'y',
			'/'
		};

		/// <summary>
		/// Captures the text between "[$" and the first '-' or ']'.
		/// </summary>
		private static Regex LocaleRegex = new Regex("\\[\\$([^\\-\\]]+)[^\\]]*\\]", RegexOptions.Compiled);

		/// <summary>
		/// Matches a single letter followed by digits, such as "N2" or "C0".
		/// </summary>
		private static Regex StandardFormatRegex = new Regex("^[A-Za-z][0-9]+$", RegexOptions.Compiled);

		/// <summary>
		/// Removes any bracketed section. It runs after LocaleRegex so that currency text is kept.
		/// </summary>
		private static Regex BracketRegex = new Regex("\\[[^\\]]*\\]", RegexOptions.Compiled);

		/// <summary>
		/// Matches a space, one or more '?', a '/' and then digits or '?' at the end of the string.
		/// </summary>
		private static Regex FractionRegex = new Regex(" \\?+/[0-9\\?]+$", RegexOptions.Compiled);
	}
}
