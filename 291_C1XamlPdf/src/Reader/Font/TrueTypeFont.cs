using System.Collections.Generic;
using C1.Xaml.Pdf.Reader.Font.OpenType;

namespace C1.Xaml.Pdf.Reader.Font
{
	/// <summary>
	/// Defines TrueType font that uses one-byte source encoding.
	/// </summary>
	/// <remarks>
	///	TrueType fonts support several different ways of defining and selecting glyphs using one-byte character codes.
	/// In the procedure, the glyphs needed for the text are selected using one-byte glyph numeric identifiers (glyph IDs).
	/// In some cases, mapping from pdf codes to glyph ids is defined by encoding at pdf level.
	/// In other cases 'cmap' tables from font files are used.
	/// </remarks>
	internal class TrueTypeFont : SimpleFont
	{
		//Code to name map describes different encodings that can be used in true type fonts.
		//Names are used to get correct unicode value from the code.
#region Code to name Map
		static readonly Dictionary<string, byte> s_MacOSRomanEncoding = new Dictionary<string, byte>();

		/// <summary>
		/// Lists only glyph names whose Apple Mac OS Roman code is absent from the standard
		/// MacRomanEncoding. Each name maps to its Apple code for lookups in a (1,0) subtable.
		/// </summary>
		static TrueTypeFont()
		{
			//Only unicodes that miss in the standard MacRomanEncoding
			//There are usually two sources for MacRomanEncoding:
			//- https://en.wikipedia.org/wiki/Mac_OS_Roman
			//- https://unicode.org/Public/MAPPINGS/VENDORS/APPLE/ROMAN.TXT

			s_MacOSRomanEncoding.Add("notequal", 0xAD);  // u+2260
			s_MacOSRomanEncoding.Add("infinity", 0xB0);  // u+221e
			s_MacOSRomanEncoding.Add("lessequal",  0xB2);  // u+2264
			s_MacOSRomanEncoding.Add("greaterequal", 0xB3);  // u+2265
			s_MacOSRomanEncoding.Add("partialdiff",  0xB6);  // u+2202
			s_MacOSRomanEncoding.Add("summation",  0xB7);  // u+2211
			s_MacOSRomanEncoding.Add("product",  0xB8);  // u+220f
			s_MacOSRomanEncoding.Add("pi",  0xB9);  // u+3c0
			s_MacOSRomanEncoding.Add("Omega",  0xBD);  // u+3a9
			s_MacOSRomanEncoding.Add("approxequal",  0xC5);  // u+2248
			s_MacOSRomanEncoding.Add("Delta",  0xC6);  // u+2206
			s_MacOSRomanEncoding.Add("lozenge",  0xD7);  // u+25ca
			s_MacOSRomanEncoding.Add("Euro",  0xDB);  // u+20ac
			s_MacOSRomanEncoding.Add("apple",  0xF0);  // u+f8ff, Private Use Area
		}

#endregion

		public TrueTypeFont(PdfObject pdfObject) : base(pdfObject)
		{
		}

		/// <summary>
		/// Initializes font object. Derived classes have to implement it. Also derived classes have to init 
		/// auto detected encoding if it was not parsed from FontDictionary.
		/// </summary>
		protected override void Init()
		{
			// Widths from /Widths are already set by the base constructor; only the missing width
			// is filled here otherwise.
			if (Widths != null) return;

			//No /Widths specified, fill widths with the missing width
			Widths = CreateWidthsArray();
		}

		/// <summary>
		/// Returns glyph 0 when the embedded program has no OpenType parser, e.g. for CFF or when
		/// nothing is embedded. Descriptor must not be null.
		/// </summary>
		public short GetGlyphId(byte c)
		{
			var openTypeParser = Descriptor.Parser as OpenTypeSourceParser;
			if (openTypeParser == null) return 0;

			CMapTable cmapTable = openTypeParser.Cmap;

			CMap cmap;

			if (Encoding != null && (Descriptor.Flags & FontDescriptorFlags.Symbolic) == 0)
			{
				//If /Encoding is specified and font is non-symbolic:
				//-if there is a (3,1) subtable, use it with the ([the code -> Unicode] and [Unicode -> glyph ID]) method
				//-if there is a (1,0) table, use it with the ([the code -> standard macOS glyph name] and [standard macOS glyph name -> glyph ID]) method. 
				
				//First look for a unicode table (1, 0) or (3, 1), take it with higher priority
				cmap = cmapTable.GetCMap(PlatformID.Windows, 1);
				// Once a (3,1) subtable exists, the other subtables are never tried. A code with
				// no single UTF-16 mapping gives 0.
				if (cmap != null)
				{
					//PDF reference: U+F000 to U+F0FF range is not considered here.
					if (Encoding.TryGetUnicode(c, out string str) && (str.Length == 1)) //Check length to handle surrogate pairs
						return (short)cmap.GetGlyphId(str[0]);
					else
						return 0; //not defined
				}

				cmap = cmapTable.GetCMap(PlatformID.Macintosh, 0);
				if (cmap != null)
				{
					string glyphName = Encoding.CodeToGlyphName[c];

					//Here, we do want to take into account the full Apple MacRomanEncoding, not the standard MacRomanEncoding from Adobe
					if (s_MacOSRomanEncoding.TryGetValue(glyphName, out byte code))
						return (short)cmap.GetGlyphId(code);

					//else the glyph name's code in the standard MacRomanEncoding
					if (MacRomanEncoding.Instance.GlyphNameToCode.TryGetValue(glyphName, out code))
						return (short)cmap.GetGlyphId(code);
					return 0;
				}
				
				//Some third party tools do not follow PDF specification, see TTX tool from https://github.com/fonttools/fonttools,
				//fontTools.ttLib.tables.C_M_A_P_.cmap_classes[3, 0] (.postProcess method) and
				//fontTools.ttLib.tables._c_m_a_p.cmap_format_6.postscript_name for more details
			}

			cmap = cmapTable.GetCMap(PlatformID.Windows, 0);
			if (cmap != null)
			{
				// This keeps the high byte of the subtable's first code, e.g. FirstCode 0xF020
				// with c 0x41 looks up 0xF041.
				ushort code = (ushort)((cmap.FirstCode & 0xFF00) | c);
				return (short)cmap.GetGlyphId(code);
			}

			cmap = cmapTable.GetCMap(PlatformID.Macintosh, 0);
			if (cmap != null)
			{
				return (short)cmap.GetGlyphId(c);
			}

			//The substitutions above failed, just try all
			for (int i = 0; i < cmapTable.Encodings.Length; i++)
			{
				Encoding entry = cmapTable.Encodings[i];
				cmap = cmapTable.GetCMap(entry.PlatformID, entry.EncodingID);
				if (cmap != null)
				{
					ushort glyphId = cmap.GetGlyphId(c);
					if (glyphId != 0)
						return (short)glyphId;
				}
			}

			return 0;
        }
	}
}
