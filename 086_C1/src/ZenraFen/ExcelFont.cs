/*
 * Describes a font as a worksheet sees it: name, point size, bold, italic, strikeout, underline
 * style, script and color. It can be built from values, read from a BIFF font record, or made from
 * a System.Drawing.Font. WriteTo emits a Font record, using the workbook to turn the color into an
 * index. ToFont builds a GDI+ Font and caches it, rebuilding the cache when any drawn attribute no
 * longer matches.
 */
using System;
using System.Drawing;

using C1.ZenraFen;

namespace C1.ZenraFen
{
	internal class ExcelFont
	{
		private string fontName;
		private float fontSize;
		private Color fontColor;
		private XLFontScript script;
		private XLUnderlineStyle underline;
		private FontStyleFlags styleFlags;
		private bool strikeout;
		/// <summary>
		/// Reused by ToFont while its name, size, bold, italic, underline and strikeout still match
		/// this font. Color is not part of the check, because a GDI+ Font carries no color.
		/// </summary>
		private Font cachedFont;

		/// <summary>
		/// The shorter constructors chain to the full one, defaulting to no bold, italic or
		/// strikeout, no script, no underline and opaque black.
		/// </summary>
		public ExcelFont(string name, float size) : this(name, size, false, false, false, XLFontScript.None, XLUnderlineStyle.None, Color.FromArgb(0xff, 0, 0, 0))
		{
		}

		public ExcelFont(string name, float size, Color color) : this(name, size, false, false, false, XLFontScript.None, XLUnderlineStyle.None, color)
		{
		}

		public ExcelFont(string name, float size, bool bold, bool italic) : this(name, size, bold, italic, false, XLFontScript.None, XLUnderlineStyle.None, Color.FromArgb(0xff, 0, 0, 0))
		{
		}

		public ExcelFont(string name, float size, bool bold, bool italic, Color color) : this(name, size, bold, italic, false, XLFontScript.None, XLUnderlineStyle.None, color)
		{
		}

		public ExcelFont(string name, float size, bool bold, bool italic, bool strikeout, XLFontScript script, XLUnderlineStyle underline, Color color)
		{
			this.fontName = name;
			this.fontSize = size;
			if (bold)
			{
				this.styleFlags |= FontStyleFlags.Bold;
			}
			if (italic)
			{
				this.styleFlags |= FontStyleFlags.Italic;
			}
			if (strikeout)
			{
				this.strikeout = true;
			}
			this.script = script;
			this.underline = underline;
			this.fontColor = color;
		}

		/// <summary>
		/// Reads height, option bits, color index, weight and script as five int16 values, then the
		/// underline byte and three skipped bytes, then the name. In the option bits, 1 is bold, 2
		/// italic, 4 underline and 8 strikeout; a weight of 700 or more also sets bold.
		/// </summary>
		internal ExcelFont(BiffReader reader)
		{
			short height = reader.ReadInt16();
			short options = reader.ReadInt16();
			short colorIndex = reader.ReadInt16();
			short weight = reader.ReadInt16();
			short scriptValue = reader.ReadInt16();
			byte underlineValue = reader.ReadByte();
			reader.ReadByte();
			reader.ReadByte();
			reader.ReadByte();
			string name = reader.ReadStringWithFlag(true);
			if ((options & 1) != 0)
			{
				this.styleFlags |= FontStyleFlags.Bold;
			}
			if ((options & 2) != 0)
			{
				this.styleFlags |= FontStyleFlags.Italic;
			}
			if ((options & 4) != 0)
			{
				this.underline = XLUnderlineStyle.Single;
			}
			if ((options & 8) != 0)
			{
				this.strikeout = true;
			}
			if (weight >= 700)
			{
				this.styleFlags |= FontStyleFlags.Bold;
			}
			// A nonzero underline byte overrides the option bit: 2 or 3 gives Double, 4
			// SingleAccounting, 8 DoubleAccounting, and any other nonzero value Single.
			if (underlineValue != 0)
			{
				switch (underlineValue)
				{
					case 2:
					case 3:
						this.underline = XLUnderlineStyle.Double;
						break;
					case 4:
						this.underline = XLUnderlineStyle.SingleAccounting;
						break;
					case 8:
						this.underline = XLUnderlineStyle.DoubleAccounting;
						break;
					default:
						this.underline = XLUnderlineStyle.Single;
						break;
				}
			}
			this.script = (XLFontScript) (byte) scriptValue;
			this.fontColor = SellaRex2.IndexToColor((int) colorIndex);
			// The height is in twentieths of a point, so 220 gives 11pt; zero or a negative height
			// is raised to 0.1.
			this.fontSize = Math.Max(0.1f, ((float) height) / 20f);
			this.fontName = name;
		}

		public string FontName()
		{
			return this.fontName;
		}

		public float FontSize()
		{
			return this.fontSize;
		}

		public bool IsBold()
		{
			return ((this.styleFlags & FontStyleFlags.Bold) != 0);
		}

		public bool IsItalic()
		{
			return ((this.styleFlags & FontStyleFlags.Italic) != 0);
		}

		public bool IsStrikeout()
		{
			return this.strikeout;
		}

		public XLUnderlineStyle Underline()
		{
			return this.underline;
		}

		public XLFontScript Script()
		{
			return this.script;
		}

		public Color FontColor()
		{
			return this.fontColor;
		}

		internal void SetFontColor(Color color)
		{
			this.fontColor = color;
		}

		public float SizeInPoints()
		{
			return this.fontSize;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return this.Equals4(obj);
		}

		/// <summary>
		/// Compares name (case-sensitive), size, style flags, underline, script and color. A null
		/// FontName on this font makes the name check throw.
		/// </summary>
		public bool Equals4(object obj)
		{
			if (!(obj is ExcelFont))
			{
				return false;
			}
			if (!this.FontName().Equals(((ExcelFont)obj).FontName()))
			{
				return false;
			}
			if (this.FontSize() != ((ExcelFont)obj).FontSize())
			{
				return false;
			}
			if (this.IsBold() != ((ExcelFont)obj).IsBold())
			{
				return false;
			}
			if (this.IsItalic() != ((ExcelFont)obj).IsItalic())
			{
				return false;
			}
			if (this.IsStrikeout() != ((ExcelFont)obj).IsStrikeout())
			{
				return false;
			}
			if (this.Underline() != ((ExcelFont)obj).Underline())
			{
				return false;
			}
			if (this.Script() != ((ExcelFont)obj).Script())
			{
				return false;
			}
			if (this.FontColor() != ((ExcelFont)obj).FontColor())
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The height is size times 20, truncated, so 10.5pt is written as 210. Weight is written
		/// as 700 or 400 from the bold flag alone. The underline byte is the enum's own value, and
		/// the family and character set are fixed at 0 and 1.
		/// </summary>
		internal void WriteTo(BiffWriter writer, Workbook book)
		{
			short height = (short) (this.fontSize * 20f);
			int options = 0;
			if (this.IsBold())
			{
				options |= 1;
			}
			if (this.IsItalic())
			{
				options |= 2;
			}
			if (this.Underline() != XLUnderlineStyle.None)
			{
				options |= 4;
			}
			if (this.IsStrikeout())
			{
				options |= 8;
			}
			short optionBits = (short) options;
			// Here the color index comes from the workbook, while the reading constructor maps
			// indexes back through SellaRex2.
			short colorIndex = book.ColorToIndex(this.fontColor);
			short weight = this.IsBold() ? ((short) 700) : ((short) 400);
			short scriptValue = (byte) this.Script();
			byte underlineValue = (byte) this.underline;
			byte family = 0;
			byte charSet = 1;
			writer.BeginRecord(RecordType.Font);
			writer.WriteInt16(height);
			writer.WriteInt16(optionBits);
			writer.WriteInt16(colorIndex);
			writer.WriteInt16(weight);
			writer.WriteInt16(scriptValue);
			writer.WriteByte(underlineValue);
			writer.WriteByte(family);
			writer.WriteByte(charSet);
			writer.WriteByte((byte) 0);
			writer.WriteStringWide(this.fontName);
			writer.EndRecord();
		}

		/// <summary>
		/// The nested checks drop the cached Font at the first attribute that differs. Any
		/// underline style counts as plain underline, so switching from Single to Double keeps the
		/// cache.
		/// </summary>
		internal Font ToFont()
		{
			if (this.cachedFont != null)
			{
				if (!this.cachedFont.Name.Equals(this.FontName()))
				{
					this.cachedFont = null;
				}
				else
				{
					if (this.cachedFont.Size != this.FontSize())
					{
						this.cachedFont = null;
					}
					else
					{
						if (this.cachedFont.Italic != this.IsItalic())
						{
							this.cachedFont = null;
						}
						else
						{
							if (this.cachedFont.Bold != this.IsBold())
							{
								this.cachedFont = null;
							}
							else
							{
								if (this.cachedFont.Underline != (this.Underline() != XLUnderlineStyle.None))
								{
									this.cachedFont = null;
								}
								else
								{
									if (this.cachedFont.Strikeout != this.IsStrikeout())
									{
										this.cachedFont = null;
									}
								}
							}
						}
					}
				}
			}
			if (this.cachedFont == null)
			{
				FontStyle style = FontStyle.Regular;
				if (this.IsBold())
				{
					style |= FontStyle.Bold;
				}
				if (this.IsItalic())
				{
					style |= FontStyle.Italic;
				}
				if (this.IsStrikeout())
				{
					style |= FontStyle.Strikeout;
				}
				if (this.Underline() != XLUnderlineStyle.None)
				{
					style |= FontStyle.Underline;
				}
				this.cachedFont = new Font(this.FontName(), this.FontSize(), style);
			}
			return this.cachedFont;
		}

		/// <summary>
		/// A null font gives null. Any underline becomes Single, and the script is always None.
		/// </summary>
		internal static ExcelFont FromFont(Font font, Color color)
		{
			if (font == null)
			{
				return null;
			}
			return new ExcelFont(font.Name, font.Size, font.Bold, font.Italic, font.Strikeout, XLFontScript.None, font.Underline ? XLUnderlineStyle.Single : XLUnderlineStyle.None, color);
		}

		/// <summary>
		/// The copy shares cachedFont with the original, which stays valid because the cache check
		/// ignores color.
		/// </summary>
		internal ExcelFont Clone()
		{
			ExcelFont result = (ExcelFont) this.MemberwiseClone();
			return result;
		}

		/// <summary>
		/// Only the color changes. The original is left as it was, and the copy can keep using the
		/// shared cached Font.
		/// </summary>
		internal ExcelFont WithColor(Color color)
		{
			ExcelFont result = this.Clone();
			result.fontColor = color;
			return result;
		}
	}
}
