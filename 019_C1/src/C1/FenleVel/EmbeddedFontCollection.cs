using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security;
using C1.Util;
using C1.FenleVel.Localization;

namespace C1.FenleVel
{
	/// <summary>
	/// Embedded fonts, kept unique by font name, character set, bold and italic; adding a duplicate
	/// of that key throws.
	/// </summary>
	public partial class EmbeddedFontCollection : CollectionBase
	{
		private void ThrowIfFontContainsInCollection(string fontName, byte charSet, bool bold, bool italic)
		{
			foreach (EmbeddedFont ef in this)
			{
				if (ef.FontName == fontName && ef.CharSet == charSet && ef.Bold == bold && ef.Italic == italic)
					throw new Exception(string.Format(Strings.EmbeddedFontCollection.Errors.FontAlreadyExists, fontName, charSet, bold, italic));
			}
		}

#if !PRINT_CORE // no caller; C1.Util.FontSubSet (the PDF writer's font reader) is built by no net48 project
		internal EmbeddedFont FindBySubSet(FontSubSet fontSubSet)
		{
			foreach (EmbeddedFont fnt in this)
			{
				if (fnt.FontName == fontSubSet.FontFamilyName && fnt.Bold == fontSubSet.CoreFontBold && fnt.Italic == fontSubSet.CoreFontItalic)
					return fnt;
			}
			return null;
		}
#endif

		internal void RemoveEmptyFonts()
		{
			// Walks backwards so RemoveAt does not shift entries that have not been checked yet.
			for (int index = Count - 1; index >= 0; index--)
			{
				if (this[index].FontData == null)
					RemoveAt(index);
			}
		}

		internal static EmbeddedFont FindMatch(ICollection embeddedFonts, string name, int charSet, bool bold, bool italic)
		{
			foreach (EmbeddedFont ef in embeddedFonts)
			{
				if (ef.FontName == name)
				{
					// A charSet of int.MinValue matches any character set, so only the name and
					// style decide.
					if (charSet == int.MinValue || ef.CharSet == charSet)
					{
						if (ef.Bold == bold && ef.Italic == italic)
							return ef;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Falls back to plainer styles only. Bold italic tries bold italic, then bold, then
		/// regular. Bold or italic alone tries that style, then regular. Italic never falls back to
		/// bold.
		/// </summary>
		internal static EmbeddedFont FindWithFallback(ICollection embeddedFonts, string name, int charSet, bool bold, bool italic)
		{
			EmbeddedFont ef = FindMatch(embeddedFonts, name, charSet, bold, italic);
			if (ef != null)
				return ef;
			if (bold && italic)
			{
				ef = FindMatch(embeddedFonts, name, charSet, true, false);
				if (ef != null)
					return ef;
			}
			return FindMatch(embeddedFonts, name, charSet, false, false);
		}

		internal static Font CreateFont(EmbeddedFontCollection embeddedFonts, string familyName, float emSize, FontStyle style, GraphicsUnit unit)
		{
			if (embeddedFonts == null)
				return new Font(familyName, emSize, style, unit);

			// Passing int.MinValue ignores the character set; the font is then built with the
			// charset of the embedded entry found.
			EmbeddedFont ef = embeddedFonts.FindFont(familyName, int.MinValue, style);
			if (ef == null)
				return new Font(familyName, emSize, style, unit);

			FontFamily fontFamily = ef.GetFontFamily();
			// With no family from the embedded font, the name is used, but the embedded charset is
			// still applied.
			if (fontFamily == null)
				return new Font(familyName, emSize, style, unit, ef.CharSet);

			return new Font(fontFamily, emSize, style, unit, ef.CharSet);
		}

		internal static Font ParseFont(EmbeddedFontCollection embeddedFonts, string s, ITypeDescriptorContext context, CultureInfo culture)
		{
			if (s == null) return null;
			s = s.Trim();
			if (s.Length == 0) return null;

			if (culture == null)
				culture = CultureInfo.InvariantCulture;

			string familyName = string.Empty;
			float emSize = 8.25f;
			FontStyle style = FontStyle.Regular;
			GraphicsUnit unit = GraphicsUnit.Point;

			// Expected text is "family<sep>size+unit[<sep>style=A<sep>B]", with the culture's list
			// separator. For example, "Arial, 10pt" under the invariant culture gives family
			// "Arial", size 10 and unit Point.
			string[] parts = s.Split(culture.TextInfo.ListSeparator[0]);
			familyName = parts[0].Trim();
			parts[1] = parts[1].Trim();

			// first process the em size
			int i = 0;
			// Everything before the first letter is the size, and the rest is the unit name. In
			// "12.5mm", "12.5" is the size and "mm" the unit.
			while (i < parts[1].Length && char.IsLetter(parts[1][i]) == false)
				i++;
			string em = parts[1].Substring(0, i);
			string units = parts[1].Substring(i);

			// em size
			emSize = (float)TypeDescriptor.GetConverter(typeof(float)).ConvertFromString(context, culture, em);

			// units
			unit = UnitNameMap.GetUnit(units);

			// try to select style
			i = s.IndexOf("style=");
			// Each style name after "style=" is parsed case-insensitively and ORed onto Regular,
			// so "style=Bold, Italic" gives Bold | Italic.
			if (i >= 0)
			{
				string[] styles = s.Substring(i + 6).Trim().Split(culture.TextInfo.ListSeparator[0]);
				foreach (string sty in styles)
				{
					style |= (FontStyle)Enum.Parse(typeof(FontStyle), sty, true);
				}
			}

			// create font
			return CreateFont(embeddedFonts, familyName, emSize, style, unit);
		}

		private class UnitNameMap
		{
			public string UnitName;
			public GraphicsUnit Unit;

			public UnitNameMap(string units, GraphicsUnit unit)
			{
				UnitName = units;
				Unit = unit;
			}

			public static GraphicsUnit GetUnit(string s)
			{
				foreach (UnitNameMap unitData in Units)
				{
					// Unit names match exactly and are case-sensitive, so "PT" is not found.
					if (unitData.UnitName == s)
						return unitData.Unit;
				}
				// There is no default unit; unrecognised unit text always throws.
				throw new Exception(string.Format("Unknown units of font: [{0}].", s));
			}

			public static UnitNameMap[] Units = new UnitNameMap[]{
														new UnitNameMap("world", GraphicsUnit.World),
														new UnitNameMap("display", GraphicsUnit.Display),
														new UnitNameMap("px", GraphicsUnit.Pixel),
														new UnitNameMap("pt", GraphicsUnit.Point),
														new UnitNameMap("in", GraphicsUnit.Inch),
														new UnitNameMap("doc", GraphicsUnit.Document),
														new UnitNameMap("mm", GraphicsUnit.Millimeter)};
		}

		public int Add(EmbeddedFont embeddedFont)
		{
			ThrowIfFontContainsInCollection(embeddedFont.FontName, embeddedFont.CharSet, embeddedFont.Bold, embeddedFont.Italic);
			return InnerList.Add(embeddedFont);
		}

		public int Add(Font font)
		{
#if PRINT_CORE // the engine's C1FontSubSet: the face's bold and italic, as the new EmbeddedFont records them
			C1FontSubSet fontSubSet = new C1FontSubSet(font);
#else
			FontSubSet fontSubSet = FontSubSet.GetFontSubSet(font.Name, font.Bold, font.Italic);
#endif
			// The duplicate check uses the core bold and italic flags from the font subset, not
			// font.Bold and font.Italic. A style that maps to the same core font as an existing
			// entry therefore counts as a duplicate.
#if PRINT_CORE
			ThrowIfFontContainsInCollection(font.Name, font.GdiCharSet, fontSubSet.IsBold, fontSubSet.IsItalic);
#else
			ThrowIfFontContainsInCollection(font.Name, font.GdiCharSet, fontSubSet.CoreFontBold, fontSubSet.CoreFontItalic);
#endif
			return InnerList.Add(new EmbeddedFont(font));
		}

		public void Remove(EmbeddedFont embeddedFont)
		{
			InnerList.Remove(embeddedFont);
		}

		public int IndexOf(EmbeddedFont embeddedFont)
		{
			return InnerList.IndexOf(embeddedFont);
		}

		public EmbeddedFont FindFont(string name, int charSet, bool bold, bool italic)
		{
			return FindMatch(this, name, charSet, bold, italic);
		}

		public EmbeddedFont FindFont(string name, int charSet, FontStyle fontStyle)
		{
			bool bold = (fontStyle & FontStyle.Bold) != 0;
			bool italic = (fontStyle & FontStyle.Italic) != 0;
			return FindMatch(this, name, charSet, bold, italic);
		}

		public EmbeddedFont FindBestMatch(string name, int charSet, FontStyle fontStyle)
		{
			bool bold = (fontStyle & FontStyle.Bold) != 0;
			bool italic = (fontStyle & FontStyle.Italic) != 0;
			return FindWithFallback(this, name, charSet, bold, italic);
		}

		public Font BuildFont(string s, ITypeDescriptorContext context, CultureInfo culture)
		{
			return ParseFont(this, s, context, culture);
		}

		public EmbeddedFont this[int index]
		{
			get
			{
				return (EmbeddedFont)InnerList[index];
			}
		}
	}
}
