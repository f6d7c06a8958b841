/*
 * Maps the single-byte codes of a simple TrueType font to glyph indexes through the cmap tables of
 * the embedded font program. The parser is built lazily from the embedded stream. Nonsymbolic or
 * standard-encoded fonts go from code to glyph name and then through a Unicode or Mac cmap.
 * Symbolic or unencoded fonts index a cmap with the raw byte, and anything left over falls back to
 * the base parser. The mapping methods are iterators, so cmap work happens only while the result
 * is enumerated.
 */
using System.Collections.Generic;
using C1.Font;
using C1.Font.OpenType;

namespace C1.Xaml.PdfViewer
{
	internal class TrueType : PdfFont
	{
		 public TrueType(PdfObject fontObject, PdfParser parser) : base(fontObject, parser)
		{
		}
		
		/// <summary>
		/// Built on first use and kept even when null, though a null result is retried on the next
		/// access.
		/// </summary>
		internal OpenTypeSourceParser OpenTypeSourceParser
		{
			get
			{
				if (openTypeSourceParser == null)
				{
					openTypeSourceParser = CreateOpenTypeFontSourceParser();
				}
				return openTypeSourceParser;
			}
		}

		protected override FontSourceParser FontSourceParser
		{
			get { return OpenTypeSourceParser; }
		}

		//If the font is non-symbolic, map code to a glyph using its associated unicode cmap.
		//If the font is symbolic, map code to a glyph using the cmap of the OpenType font as follows:
		//1. cmap (3, 0): Maps code + 0xF000 to glyph from the font's built-in encoding.
		//2. cmap (1, 0): Maps code to glyph from the font's built-in encoding.

		private CharIndex firstCode;
		/// <summary>
		/// Backing field for the lazily created parser; shared by every mapping path.
		/// </summary>
		private OpenTypeSourceParser openTypeSourceParser;

		public override IEnumerable<CharObject> GetCharObject(byte[] value)
		{
			if (FontSourceParser == null)
			{
				return base.GetCharObject(value);
			}

			// If both cmap lookups in this branch return null, the code falls through to the base
			// parser without trying the symbolic branch.
			if ((FontDescriptor != null && IsNonsymbolic && Encoding != null) || (Encoding != null && 
            (Encoding.nameFontEncoding == "/MacRomanEncoding" || Encoding.nameFontEncoding == "/WinAnsiEncoding") && Encoding.Differences == null))
			{
				CMap cmap = null;

                  // The Windows (3, 1) Unicode cmap is preferred; the Mac (1, 0) cmap is tried
                  // only when it is missing.
                  cmap = OpenTypeSourceParser.Cmap.GetCMap(PlatformID.Windows, 1);

                  if (cmap != null)
                  {
                        return GetCharObjectsFromWinAnsiEncoding(cmap, value);
                  }
                  
					cmap = OpenTypeSourceParser.Cmap.GetCMap(PlatformID.Macintosh, 0);
					
					if (cmap != null)
					{
						return GetCharObjectsFromMacRomanEncoding(cmap, value);
					}
            }
			else if ((FontDescriptor != null && IsSymbolic) || Encoding == null)
			{
				CMap cmap = null;

                  cmap = OpenTypeSourceParser.Cmap.GetCMap(PlatformID.Windows, 0);
                  if (cmap != null)
                  {
                        //Symbolic, Upper One byte from the character code
                        return GetCharObjectsFromWinAnsiEncodingWithoutEncoding(cmap, value);
                  }
							
					cmap = OpenTypeSourceParser.Cmap.GetCMap(PlatformID.Macintosh, 0);
					
					if (cmap != null)
					{
						//Symbolic, See this issue: http://stackoverflow.com/questions/6323102/how-to-compute-symbolid-glyphid-on-mac
						return GetCharObjectsFromMacintoshWithoutEncoding(cmap, value);
					}
			}

				return base.GetCharObject(value);
		}

		/// <summary>
		/// Each byte is used directly as the Mac cmap code.
		/// </summary>
		private IEnumerable<CharObjectF> GetCharObjectsFromMacintoshWithoutEncoding(CMap cmap, byte[] value)
		{
			foreach (byte b in value)
			{
				CharObjectF charObject = new CharObjectF();
				charObject.CharId = new CharIndex(b);

				charObject.GlyphIndex = cmap.GetGlyphId(b);
				yield return charObject;
			}
		}

		private IEnumerable<CharObjectF> GetCharObjectsFromMacRomanEncoding(CMap cmap, byte[] value)
		{
			foreach (byte charID in value)
			{
				CharObjectF charObject = new CharObjectF();
				charObject.CharId = new CharIndex(charID);
				var name = Encoding.GetName(charID);
				charObject.Name = name;
				//The glyph name .notdef always represents the 0 glyph, even if the glyph for that name doesn't have index 0
				//So find glyph from post table
				if (name == ".notdef")
				{
					charObject.GlyphIndex = GetGlyphIdFromPostTable(name);
				}
				else
				{
					// The glyph name is turned back into a standard Mac encoding code, because the
					// (1, 0) cmap is keyed by those codes.
					var c = PredefinedEncoding.StandardMacEncoding.GetCharId(name);
					charObject.GlyphIndex = cmap.GetGlyphId(c);
				}
				yield return charObject;
			}
		}

		/// <summary>
		/// Computed once per font from the cmap's first code; when the first code is not supported,
		/// an empty index is stored, which later makes every byte get skipped.
		/// </summary>
		private void SetFirstCode(CMap unicode)
		{
			if (firstCode != null)
			{
				return;
			}
			try
			{
				firstCode = new CharIndex(unicode.FirstCode);
			}
			catch (System.NotSupportedException)
			{
				firstCode = new CharIndex();
			}
		}

		/// <summary>
		/// Builds a two-byte code from the first byte of the cmap's first code followed by the
		/// input byte; returns false when there is no first code or the index cannot be built.
		/// </summary>
		private bool TryGetCIFromFC(byte b, out ushort res)
		{
			res = 0;
			if (firstCode == null || firstCode.IsEmpty)
			{
				return false;
			}

			try
			{
				CharIndex c = new CharIndex(new byte[] { firstCode.Bytes[0], b });
				res = (ushort)c.ID;
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Bytes that cannot be combined with the first code produce no character object at all, so
		/// the output can be shorter than the input.
		/// </summary>
		private IEnumerable<CharObjectF> GetCharObjectsFromWinAnsiEncodingWithoutEncoding(CMap cmap, byte[] value)
		{
			SetFirstCode(cmap);

			foreach (byte b in value)
			{
				ushort glyphid = 0;
				if (TryGetCIFromFC(b, out glyphid))
				{
					var charObject = new CharObjectF();
					charObject.CharId = new CharIndex(b);

					charObject.GlyphIndex = cmap.GetGlyphId(glyphid);
					yield return charObject;
				}
			}
		}

		private IEnumerable<CharObjectF> GetCharObjectsFromWinAnsiEncoding(CMap cmap, byte[] value)
		{
			foreach (byte charID in value)
			{
				var charObject = new CharObjectF();
				charObject.CharId = new CharIndex(charID);

				var name = Encoding.GetName(charID);
				charObject.Name = name;

				// Glyph names found in the Adobe Glyph List go through the Unicode cmap; other
				// names, such as ".notdef", are looked up in the post table.
				var uni = AdobeGlyphList.TryGetCharByName(name, out char ch);
				if (uni == true)
				{
					charObject.GlyphIndex = cmap.GetGlyphId(ch);
				}
				else
				{
					charObject.GlyphIndex = GetGlyphIdFromPostTable(name);
				}
				yield return charObject;
			}
		}

		/// <summary>
		/// Returns glyph 0 when the font program has no post table.
		/// </summary>
		private ushort GetGlyphIdFromPostTable(string name)
		{
			if (OpenTypeSourceParser.Post == null)
			{
				return 0;
			}
			return OpenTypeSourceParser.Post.GetGlyphIdByName(name);
		}
    }
}
