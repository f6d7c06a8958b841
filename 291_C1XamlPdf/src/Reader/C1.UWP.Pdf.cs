/*
 * Holds per-encoding lookup tables that relate character codes, glyph names and Unicode strings,
 * alongside one glyph-name-to-Unicode map shared across all encodings.
 */
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.Storage;

namespace C1.Xaml.Pdf.Reader
{
	internal abstract partial class PredefinedEncoding
	{
		// mapping from PostScript glyph names to Unicode characters
		private static readonly Dictionary<string, char> s_GlyphNameToUnicode;
		/// <summary>
		/// Indexed by character code, giving the glyph name for each code.
		/// </summary>
		public string[] CodeToGlyphName;
		/// <summary>
		/// Reverse lookup from glyph name to its single-byte code.
		/// </summary>
		public Dictionary<string, byte> GlyphNameToCode;
		/// <summary>
		/// Indexed by character code; a string rather than a char, so one code can map to several
		/// characters.
		/// </summary>
		public string[] CodeToUnicode;
	}

}
