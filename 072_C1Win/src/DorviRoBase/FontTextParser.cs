using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace C1.Win.DorviRoBase
{
	// Creates a font from its text description.
	internal sealed class FontTextParser : IDisposable
	{
		/// <summary>
		/// generates a Font based on the text information.
		/// </summary>
		/// <param name="text">The text the Font is described as.</param>
		/// <returns>A new Font object.
		/// </returns>
		public Font ParseFont(string text)
		{
			// Get the culture we'll need
			string trimmed = text.Trim();
			if (trimmed.Length == 0)
			{
				// An empty or blank description gives no font at all, not an exception.
				return null;
			}
			// this converter uses the list separator of the invariant culture as
			// the separator value.
			CultureInfo ci = CultureInfo.InvariantCulture;
			// The invariant list separator is ',', so the text reads as "family, size+unit,
			// style=...".
			char sepChar = ci.TextInfo.ListSeparator[0];

			// tokenize using the separator information supplied.
			string[] tokens = trimmed.Split(sepChar);

			// default settings for new Font
			string fontFamilyText = null;
			// Used when only a family is given: 8 points, regular.
			float fontSize = 8;
			FontStyle fontStyle = FontStyle.Regular;
			GraphicsUnit gfxUnit = GraphicsUnit.Point;

			// if we have too few tokens, blow up.
			if (tokens.Length < 1)
				throw new ArgumentException("TextParseFailedFormat");

			// otherwise, we have a least a valid family name.
			//
			fontFamilyText = tokens[0];

			// there are more tokens, etc...
			// 2nd token is the Font Size and Graphics unit. Something like: "8pt" or "1024px". 
			if (tokens.Length > 1)
			{
				// Split the string into float and string
				string[] tmpToken = SplitIntAndString(tokens[1]);
				// A size without a unit such as "12" keeps the point default; a unit without a
				// number such as "px" keeps size 8.
				if (tmpToken[0] != null)
					fontSize = (float)TypeDescriptor.GetConverter(typeof(float)).ConvertFromString(null, ci, (string)tmpToken[0]);

				if (tmpToken[1] != null)
					gfxUnit = GetGfxUnit((string)tmpToken[1]);
			}

			// the remaining tokens must describe the style
			String remains;
			if (tokens.Length > 2)
			{
				// Joined again so that a style list such as "Bold, Italic" split by commas is one
				// value once more.
				remains = String.Join(ci.TextInfo.ListSeparator, tokens, 2, tokens.Length - 2);
				remains = remains.Trim();
				if (!remains.StartsWith("style") || remains.IndexOf('=') == -1)
					throw new ArgumentException("TextParseFailedFormat");

				remains = remains.Substring(remains.IndexOf('=') + 1);
				remains = remains.Trim();
				// Enum.Parse takes a comma list, so "style=Bold, Italic" gives Bold|Italic; case
				// is ignored.
				fontStyle = (FontStyle)Enum.Parse(typeof(FontStyle), remains, true);
				FontStyle valid = FontStyle.Underline | FontStyle.Strikeout | FontStyle.Italic | FontStyle.Bold | FontStyle.Regular;
				if ((fontStyle | valid) != valid)
					new InvalidEnumArgumentException("style", (int)fontStyle, typeof(FontStyle));
			}

			// Canonicalize the font name
			if (fc == null)
				fc = new FontNameCache();
			// Fixes the case of the family name against the installed families, e.g. "arial"
			// becomes "Arial".
			fontFamilyText = fc.ResolveFontName(fontFamilyText);

			// Create and return the new font
			return new Font(fontFamilyText, fontSize, fontStyle, gfxUnit);
		}

		/// <summary>
		/// Splits "10.5pt" into "10.5" and "pt" at the first letter. Either part is null when
		/// missing.
		/// </summary>
		private static string[] SplitIntAndString(string text)
		{
			text = text.Trim();
			int len = text.Length;
			int index = 0;

			while (index < len)
			{
				if (Char.IsLetter(text[index]))
					break;
				else
					index++;
			}

			string intText = null;
			string strText = null;

			if ((len > 0) && (index > 0))
				intText = text.Substring(0, index);

			if (index < len)
				strText = text.Substring(index);

			string[] result = new string[2];
			result[0] = intText;
			result[1] = strText;
			return result;
		}

		private static GraphicsUnit GetGfxUnit(string unit)
		{
			UnitEntry foundUnitPair = null;
			for (int i = 0; i < UnitEntry.Entries.Length; i++)
			{
				string curUnitName = UnitEntry.Entries[i].Name;
				// Case-insensitive match, so "PT" and "pt" both give Point.
				if (String.Compare(curUnitName, unit, true, CultureInfo.InvariantCulture) == 0)
				{
					foundUnitPair = UnitEntry.Entries[i];
					break;
				}
			} // for, unitpairs

			if (foundUnitPair == null)
				throw new ArgumentException("InvalidArgument");

			return foundUnitPair.Unit;
		}

		#region IDisposable Members

		/// <summary>
		/// Removes the SystemEvents handler added by the cache, which would otherwise keep it
		/// referenced.
		/// </summary>
		public void Dispose()
		{
			if (fc != null)
			{
				fc.Dispose();
			}
		}

		#endregion

		private FontNameCache fc = null;

		// UnitEntry
		//		
		internal class UnitEntry
		{
			//
			// static
			//
			internal static readonly UnitEntry[] Entries = new UnitEntry[]{
																			  new UnitEntry("world",   GraphicsUnit.World),
																			  new UnitEntry("display", GraphicsUnit.Display),
																			  new UnitEntry("px",      GraphicsUnit.Pixel),
																			  new UnitEntry("pt",      GraphicsUnit.Point),
																			  new UnitEntry("in",      GraphicsUnit.Inch),
																			  new UnitEntry("doc",     GraphicsUnit.Document),
																			  new UnitEntry("mm",      GraphicsUnit.Millimeter)
																		  };
			//
			// instance data
			//
			internal string Name;
			internal GraphicsUnit Unit;

			//
			// instance methods
			//
			internal UnitEntry(string name, GraphicsUnit unit)
			{
				this.Name = name;
				this.Unit = unit;
			}
		}

		// FontNameCache:
		//
		// Caches the names of the installed font families and resets
		// when the installed fonts have changed. It is used to
		// canonicalize font names ("arial" to "Arial").
		//
		internal class FontNameCache : IDisposable
		{
			TypeConverter.StandardValuesCollection cachedFamilies;

			public FontNameCache()
			{
				// The static event holds this instance until Dispose removes the handler.
				Microsoft.Win32.SystemEvents.InstalledFontsChanged += new EventHandler(FontNameCache_InstalledFontsChanged);
			}

			public string ResolveFontName(string fontName)
			{
				return CanonicalMatch(fontName);
			}

			public TypeConverter.StandardValuesCollection GetStandardFontNames()
			{
				if (cachedFamilies == null)
				{
					FontFamily[] fontFamilies = FontFamily.Families;
					Hashtable s = new Hashtable();

					for (int i = 0; i < fontFamilies.Length; i++)
					{
						string name = fontFamilies[i].Name;
						// Keyed by lower-case name, so families that differ only in case show
						// once, with the last one kept.
						s[name.ToLower(CultureInfo.InvariantCulture)] = name;
					}

					object[] fullArray = new object[(uint)s.Values.Count];
					s.Values.CopyTo(fullArray, 0);

					Array.Sort(fullArray, Comparer.Default);

					cachedFamilies = new TypeConverter.StandardValuesCollection(fullArray);
				}
				return cachedFamilies;
			}

			private string CanonicalMatch(string s)
			{
				string lcMatch = null;
				s = s.ToLower(CultureInfo.InvariantCulture);

				IEnumerator e = GetStandardFontNames().GetEnumerator();
				while (e.MoveNext())
				{
					string lcFont = e.Current.ToString().ToLower(CultureInfo.InvariantCulture);
					// An exact match wins at once; otherwise the shortest family that starts with
					// the text is kept.
					if (lcFont.Equals(s))
						return e.Current.ToString();
					else
						if (lcFont.StartsWith(s))
					{
						// Initial match - pick the shortest choice
						// e.g. if the user types tahoma we want "Tahoma" and
						// not "Tahoma Bold" which may well come first.
						if (lcMatch == null || lcFont.Length <= lcMatch.Length)
							lcMatch = e.Current.ToString();
					}
				}

				if (lcMatch == null)
					lcMatch = s;
				return lcMatch;
			}

			private void FontNameCache_InstalledFontsChanged(object sender, EventArgs e)
			{
				cachedFamilies = null; // need to reenumerate
			}

			#region IDisposable Members

			public void Dispose()
			{
				Microsoft.Win32.SystemEvents.InstalledFontsChanged -= new EventHandler(FontNameCache_InstalledFontsChanged);
			}

			#endregion

		} // FontNameCache
	}
}
