/*
 * Static helpers shared by the views: a name-keyed cache of resource images, expansion of
 * one-character standard date/time formats into culture patterns, and reading a character from a
 * string or a numeric code.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using C1.MisaVia;

namespace C1.Win.MisaVia
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	static class Utils
    {
		/// <summary>
		/// One cache for both GetImage overloads, keyed by name only, so a name cached from one
		/// assembly is returned for any assembly.
		/// </summary>
		static private Dictionary<string, Image> _imageCollection;

		static Utils()
		{
			_imageCollection = new Dictionary<string, Image>();
		}

		internal static Image GetImage(string name)
		{
			if (_imageCollection.ContainsKey(name))
			{
				return _imageCollection[name];
			}

			Image image = C1.Framework.ResourceLoader.GetImage(typeof(Utils).Assembly, name);
			if (image != null)
			{
				// Only found images are cached; a missing name is looked up again on every call.
				_imageCollection.Add(name, image);
				return image;
			}

			return null;
		}

		internal static Image GetImage(Assembly asm, string name)
		{
			if (_imageCollection.ContainsKey(name))
			{
				return _imageCollection[name];
			}

			Image image = C1.Framework.ResourceLoader.GetImage(asm, name);
			if (image != null)
			{
				_imageCollection.Add(name, image);
				return image;
			}

			return null;
		}

		/// <summary>
		/// Empty and one-letter standard formats map to the culture's short or long date pattern,
		/// so "D" gives LongDatePattern. Other one-letter and longer strings such as "dd/MM" pass
		/// through unchanged.
		/// </summary>
		internal static string ParseDateFormatIntoDatePattern(string sDateFormat, CultureInfo culture)
		{
			DateTimeFormatInfo ci = culture.DateTimeFormat;
			string pattern = sDateFormat;
			if (sDateFormat.Length <= 1)
			{
				switch (sDateFormat)
				{
					case "":
					case "d":
					case "g":
					case "G":
						pattern = ci.ShortDatePattern;
						break;
					case "D":
					case "f":
					case "F":
					case "U":
						pattern = ci.LongDatePattern;
						break;
				}
			}
			return pattern;
		}

		internal static string ParseDateFormatIntoDatePattern(string sDateFormat)
		{
			return ParseDateFormatIntoDatePattern(sDateFormat, CalendarInfo.Culture);
		}

		internal static string ParseTimeFormatIntoTimePattern(string sTimeFormat, CultureInfo culture)
		{
			DateTimeFormatInfo ci = culture.DateTimeFormat;
			string pattern = sTimeFormat;
			if (sTimeFormat.Length <= 1)
			{
				switch (sTimeFormat)
				{
					case "":
					case "H":
						// A lone custom specifier needs the % prefix, or "H" would be read as a
						// standard format.
						pattern = "%H";
						break;
					case "h":
						pattern = "%h";
						break;
					case "t":
						pattern = ci.ShortTimePattern;
						break;
					case "T":
						pattern = ci.LongTimePattern;
						break;
				}
			}
			return pattern;
		}

		internal static string ParseTimeFormatIntoTimePattern(string sTimeFormat)
		{
			return ParseTimeFormatIntoTimePattern(sTimeFormat, CalendarInfo.Culture);
		}

		/// <summary>
		/// Empty gives null. A longer string that parses as an integer is read as a code point, so
		/// "65" gives 'A'. An invalid code point falls back to the first character, as does any
		/// other input, so "5" gives '5'.
		/// </summary>
		internal static char? GetCharFromString(string source)
		{
			if (source.Length > 0)
			{
				int strSymbolCode;
				if (source.Length > 1 && int.TryParse(source, out strSymbolCode))
				{
					try
					{
						return char.ConvertFromUtf32(strSymbolCode)[0];
					}
					catch
					{
					}
				}
				return source[0];
			}
			return null;
		}
	}
}
