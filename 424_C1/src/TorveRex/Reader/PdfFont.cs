/*
 * Turns byte strings from PDF text operators into character objects that carry glyph indices,
 * according to the kind of font dictionary. CreatePdfFont picks a subclass by /Subtype. The base
 * constructor then reads the descriptor flags, the embedded font-file streams, the base font name
 * and the encoding. GetCharObjects sends bytes either to the parser's text-block path or to the
 * subclass's GetCharObject, depending on RenderTextWithTextBlock. Subclasses build their font
 * source parser on first use and map bytes to glyphs through cmap subtables, glyph names or the
 * encoding. Close clears the encoding, so it belongs after all decoding.
 */
using System;
using System.Collections.Generic;
using System.Text;
using C1.TorveRex.Reader.Font;
using C1.TorveRex.Reader.Font.OpenType;
using C1.TorveRex.Reader.Font.Shape;

namespace C1.TorveRex.Reader
{
	/// <summary>
	/// Base for every font kind; holds values read once in the constructor and shares them with
	/// subclasses through protected properties.
	/// </summary>
	abstract class PdfFont
	{
		private PdfObject fontObject;

		private PdfObject descendantFonts;

		private PdfEncoding encoding;

		/// <summary>
		/// Set from /Flags bit 2 (zero-based) of the font descriptor; stays false when there is no
		/// descriptor.
		/// </summary>
		private bool isSymbolic;

		private bool isNonsymbolic;


		/// <summary>
		/// These three hold the descriptor's /FontFile, /FontFile2 and /FontFile3 entries, and all
		/// stay null when the font has no descriptor.
		/// </summary>
		private PdfObject fontFileRef;

		private PdfObject fontFile2Ref;

		private PdfObject fontFile3Ref;

		private PdfObject fontDescriptor;

		private PdfParser parser;

		private string baseFont;

		private string subtype;

		public Dictionary<int, C1PathGeometry> Outlines = new Dictionary<int, C1PathGeometry>();

		internal PdfObject FontObject
		{
			get
			{
				return this.fontObject;
			}
			set
			{
				this.fontObject = value;
			}
		}
		public PdfObject FontDescriptor
		{
			get
			{
				return this.fontDescriptor;
			}
			set
			{
				this.fontDescriptor = value;
			}
		}
		protected PdfParser PdfParser
		{
			get
			{
				return this.parser;
			}
			set
			{
				this.parser = value;
			}
		}
		protected PdfObject DescendantFonts
		{
			get
			{
				return this.descendantFonts;
			}
			set
			{
				this.descendantFonts = value;
			}
		}
		public PdfObject fontFile
		{
			get
			{
				return this.fontFileRef;
			}
			set
			{
				this.fontFileRef = value;
			}
		}
		public PdfObject fontFile2
		{
			get
			{
				return this.fontFile2Ref;
			}
			set
			{
				this.fontFile2Ref = value;
			}
		}
		public PdfObject fontFile3
		{
			get
			{
				return this.fontFile3Ref;
			}
			set
			{
				this.fontFile3Ref = value;
			}
		}

		/// <summary>
		/// True when any one listed case holds; since &amp;&amp; binds tighter than ||, the Type0
		/// case needs a CIDFontType0 descendant, a CFF parser and CID operators together. Reading
		/// it can build the subclass's FontSourceParser and parse the embedded font stream as a
		/// side effect.
		/// </summary>
		public bool RenderTextWithTextBlock
		{
			get
			{
				// Draw pdf with TextBlock when the characters can be captured.
				//							DefaultFont        or fontFile and fontFile2 and fontFile3 are null.
				//							Type1              Type1FontSourceParser
				//							Type0 -> CIDFontType0     CFFTypeSourceParser with Operator.IsCIDFontOnlyOperator.
				//							Type3
				//							MMType1
				bool res = this is DefaultFont || fontFile == null && fontFile2 == null && fontFile3 == null
					|| this.FontSourceParser is Type1FontSourceParser ||
					this is Type0 && (this as Type0).CIDFont is CIDFontType0 
					&& this.FontSourceParser is C1.TorveRex.Reader.Font.CFFTypeSourceParser && (this.FontSourceParser as C1.TorveRex.Reader.Font.CFFTypeSourceParser).UsesCIDFontOperators ||
					this is Type3 || this is MMType1;
				return res;
			}
		}

		protected bool IsSymbolic
		{
			get
			{
				return this.isSymbolic;
			}
			set
			{
				this.isSymbolic = value;
			}
		}
		protected bool IsNonsymbolic
		{
			get
			{
				return this.isNonsymbolic;
			}
			set
			{
				this.isNonsymbolic = value;
			}
		}

		protected string BaseFont
		{
			get
			{
				return this.baseFont;
			}
			set
			{
				this.baseFont = value;
			}
		}
		protected string Subtype
		{
			get
			{
				return this.subtype;
			}
			set
			{
				this.subtype = value;
			}
		}

		public PdfEncoding Encoding
		{
			get
			{
				return this.encoding;
			}
			set
			{
				this.encoding = value;
			}
		}

		/// <summary>
		/// Both arguments must be non-null, since fontObject.GetString and parser.GetPdfEncoding
		/// are called on them unconditionally.
		/// </summary>
		public PdfFont(PdfObject fontObject, PdfParser parser)
		{
			this.FontDescriptor = TextState.GetFontDescriptor(fontObject);
			if (this.FontDescriptor != null)
			{
				// following values are used to judge whether the font is symbolic or not
				object flagsValue = this.FontDescriptor.GetValue("/Flags");
				// Flags is read as an integer; a descriptor without /Flags leaves both flags unset,
				// one with a value that is not an integer throws here and no font object is built.
				int flags = flagsValue != null ? int.Parse(flagsValue.ToString()) : 0;
				// Example: /Flags 4 sets only IsSymbolic, 32 sets only IsNonsymbolic, and 36 sets
				// both; subclasses test them in that order of priority.
				this.IsSymbolic = ((flags >> 2) & 0x00000001) == 1;
				this.IsNonsymbolic = ((flags >> 5) & 0x00000001) == 1;

				// A missing entry yields null here, and that null later decides which source
				// parser a subclass can build.
				this.fontFile = this.FontDescriptor.GetPdfObject("/FontFile");
				this.fontFile2 = this.FontDescriptor.GetPdfObject("/FontFile2");
				this.fontFile3 = this.FontDescriptor.GetPdfObject("/FontFile3");
			}
			this.DescendantFonts = TextState.GetDescendantFonts(fontObject);
			this.FontObject = fontObject;
			this.Subtype = fontObject.GetString("/Subtype");
			this.BaseFont = fontObject.GetString("/BaseFont");
			this.Encoding = parser.GetPdfEncoding(fontObject);
			this.PdfParser = parser;
		}

		public abstract C1.TorveRex.Reader.Font.FontSourceParser FontSourceParser { get; }

		/// <summary>
		/// Fallback decoding that ignores any embedded font program; subclasses override it and
		/// come back here when their own mapping finds nothing.
		/// </summary>
		public virtual IEnumerable<CharObject> GetCharObject(byte[] value)
		{
			return this.parser.ParseCharObjects(value, this.FontObject);
		}

		/// <summary>
		/// The text-block path reads the font from textState and uses the passed parser, not this
		/// font's own fields.
		/// </summary>
		public IEnumerable<CharObject> GetCharObjects(byte[] value, TextState textState, PdfParser parser)
		{
			if (this.RenderTextWithTextBlock)
				return this.ParseCharObjectT(value, textState, parser);
			else
				return this.GetCharObject(value);
		}

		/// <summary>
		/// Create PdfFont with type of font.
		/// </summary>
		/// <param name="parser"></param>
		/// <returns></returns>
		public static PdfFont CreatePdfFont(PdfObject fontObject, PdfParser parser)
		{
			// A missing or unrecognised /Subtype, including null, falls to the default case and
			// yields DefaultFont.
			string fontType = fontObject.GetString("/Subtype");

			switch (fontType)
			{
				case "/TrueType":
					return new TrueType(fontObject, parser);
				case "/Type0":
					return new Type0(fontObject, parser);
				case "/Type1":
					return new Type1(fontObject, parser);
				case "/Type3":
					return new Type3(fontObject, parser);
				case "/MMType1":
					return new MMType1(fontObject, parser);
				default:
					return new DefaultFont(fontObject, parser);
			}
		}

		/// <summary>
		/// Uses only /FontFile3. Raw CFF subtypes are parsed directly, while an OpenType stream
		/// counts only if it carries CFF data. Any exception yields null, so callers cannot tell a
		/// broken stream from an absent one.
		/// </summary>
		public C1.TorveRex.Reader.Font.CFFTypeSourceParser CreateCCFFontSourceParser()
		{
			try
			{
				if (this.fontFile3 != null)
				{
					string subtype = this.fontFile3.GetString("/Subtype");
					if (subtype == "/CIDFontType0C" || subtype == "/Type1C")
					{
						byte[] data = this.fontFile3.GetStreamData();
						return new C1.TorveRex.Reader.Font.CFFTypeSourceParser(data);
					}
					else if (subtype == "/OpenType")
					{
						byte[] data = this.fontFile3.GetStreamData();
						OpenTypeSourceParser ot = new OpenTypeSourceParser(data);
						if (ot.HasCFFData)
							return ot.CFFTypeSourceParser;
					}
				}
				return null;
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// /FontFile2 takes priority; /FontFile3 is used only when its /Subtype is /OpenType, and
		/// failures return null as above.
		/// </summary>
		public C1.TorveRex.Reader.Font.OpenTypeSourceParser CreateOpenTypeFontSourceParser()
		{
			try
			{
				if (fontFile2 != null)
				{
					byte[] data = fontFile2.GetStreamData();
					return new C1.TorveRex.Reader.Font.OpenTypeSourceParser(data);
				}
				else if (fontFile3 != null && fontFile3.GetString("/Subtype") == "/OpenType")
				{
					byte[] data = fontFile3.GetStreamData();
					return new C1.TorveRex.Reader.Font.OpenTypeSourceParser(data);
				}
				return null;
			}
			catch (Exception)
			{
				return null;
			}
		}



		private List<CharObjectT> ParseCharObjectT(byte[] value, TextState textState, PdfParser parser)
		{
			List<CharObjectT> chars = parser.ParseCharObjects(value, textState.FontObject);

			return chars;
		}

		/// <summary>
		/// Writes the width onto charObject as well as returning it; without a source parser every
		/// glyph counts as width 1.
		/// </summary>
		public virtual double GetAdvancedWidth(CharObject charObject)
		{
			// only used for create TextBlockChar

			if (FontSourceParser != null)
			{
				charObject.AdvancedWidth = FontSourceParser.GetAdvancedWidth(charObject.GlyphIndex);
			}
			else
			{
				// default font
				charObject.AdvancedWidth = 1;
			}
			return charObject.AdvancedWidth;
		}

		#region Close
		/// <summary>
		/// Makes later decoding paths that read Encoding fail, so call it only when the font is no
		/// longer used.
		/// </summary>
		public void Close()
		{
			// After Close, Encoding is null, and the GetCharObject paths that read Encoding will
			// throw.
			if (this.Encoding != null)
				this.Encoding.Clear();
			this.Encoding = null;
		}

		#endregion Close
	}

	/// <summary>
	/// Decodes single-byte TrueType strings by choosing a cmap subtable from the symbolic flags and
	/// encoding, and falls back to the parser path when no subtable fits.
	/// </summary>
	class TrueType : PdfFont
	{
		/// <summary>
		/// Start code of the first symbolic cmap used; set once by SetStartIndex and reused for
		/// every later string of this font.
		/// </summary>
		CharIndex startCharID;

		private C1.TorveRex.Reader.Font.OpenTypeSourceParser otParser;

		public TrueType(PdfObject fontObject, PdfParser parser)
			: base(fontObject, parser)
		{
		}

		/// <summary>
		/// Null is the "not built yet" marker, so a failed creation is attempted again on each
		/// access.
		/// </summary>
		internal C1.TorveRex.Reader.Font.OpenTypeSourceParser OpenTypeSourceParser
		{
			get
			{
				if (this.otParser == null)
				{
					this.otParser = this.CreateOpenTypeFontSourceParser();
				}
				return this.otParser;
			}
		}

		public override C1.TorveRex.Reader.Font.FontSourceParser FontSourceParser
		{
			get
			{
				return OpenTypeSourceParser;
			}
		}

		/// <summary>
		/// Nonsymbolic or standard-encoded fonts try the (3,1) then (1,0) subtables through glyph
		/// names. Symbolic fonts, or fonts without an encoding, try (3,0) then (1,0) with raw byte
		/// codes. When none is found, the base path is used.
		/// </summary>
		public override IEnumerable<CharObject> GetCharObject(byte[] value)
		{
			if (this.FontSourceParser == null)
				return base.GetCharObject(value);

			if ((this.FontDescriptor != null && this.IsNonsymbolic && this.Encoding != null) ||
				 (this.Encoding != null
				  && (this.Encoding.nameFontEncoding == "/MacRomanEncoding" || this.Encoding.nameFontEncoding == "/WinAnsiEncoding")
				  && this.Encoding.Differences == null)) //4.3, 4.5, 4.6 
			{

				CmapSubtable cmap = null;

				// 3 1
				cmap = this.OpenTypeSourceParser.Cmap.FindSubtable(CmapPlatform.Microsoft, 1);
				if (cmap != null)
					return GetCharsPatternSix(cmap, value);
				// 1 0
				cmap = this.OpenTypeSourceParser.Cmap.FindSubtable(CmapPlatform.Macintosh, 0);
				if (cmap != null)
					return GetCharsPatternFourB(cmap, value);
			}
			else if (this.FontDescriptor != null && this.IsSymbolic || this.Encoding == null)
			{
				CmapSubtable cmap = null;

				// 3 0
				cmap = this.OpenTypeSourceParser.Cmap.FindSubtable(CmapPlatform.Microsoft, 0);
				if (cmap != null)
					return GetCharsPatternFive(cmap, value);
				//1 0
				cmap = this.OpenTypeSourceParser.Cmap.FindSubtable(CmapPlatform.Macintosh, 0);
				if (cmap != null)
					return GetCharsPatternFour(cmap, value);
			}

			return base.GetCharObject(value);
		}

		#region GetCharObjects

		/// <summary>
		/// Builds each code from the first byte of the subtable's first code followed by the input
		/// byte; for instance, first byte F0 and input byte 41 give the two-byte code F0 41.
		/// </summary>
		private IEnumerable<CharObjectF> GetCharsPatternFive(CmapSubtable cmap, byte[] value)
		{
			this.SetStartIndex(cmap);
			for (int i = 0; i < value.Length; i++)
			{
				ushort charCode;
				// Bytes that cannot be combined are dropped, so the output can be shorter than the
				// input.
				if (!this.IsInStartRange(value[i], out charCode))
					continue;
				CharObjectF charObjectF = new CharObjectF();
				charObjectF.CharId = new CharIndex(value[i]);
				charObjectF.GlyphIndex = cmap.GetGlyphIndex(charCode);
				yield return charObjectF;
			}
		}

		/// <summary>
		/// A subtable that throws NotSupportedException for FirstCode leaves a default CharIndex,
		/// which IsInStartRange rejects when it reports IsEmpty.
		/// </summary>
		private void SetStartIndex(CmapSubtable cmap)
		{
			if (this.startCharID != null)
				return;
			try
			{
				this.startCharID = new CharIndex(cmap.FirstCode);
			}
			catch (NotSupportedException)
			{
				this.startCharID = new CharIndex();
			}
		}

		/// <summary>
		/// Any failure building the combined index returns false rather than throwing.
		/// </summary>
		private bool IsInStartRange(byte startRange, out ushort charCode)
		{
			charCode = 0;
			if (this.startCharID == null || this.startCharID.IsEmpty)
				return false;
			try
			{
				CharIndex ci = new CharIndex(new byte[] { startCharID.Bytes[0], startRange });
				charCode = (ushort)ci.ID;
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// The byte itself is the cmap code, with no encoding lookup.
		/// </summary>
		private IEnumerable<CharObjectF> GetCharsPatternFour(CmapSubtable cmap, byte[] value)
		{
			foreach (byte charCode0 in value)
			{
				ushort charCode = (ushort)charCode0;
				CharObjectF charObjectF = new CharObjectF();
				charObjectF.CharId = new CharIndex(charCode0);
				charObjectF.GlyphIndex = cmap.GetGlyphIndex(charCode);
				yield return charObjectF;
			}
		}


		/// <summary>
		/// Caller guarantees Encoding is non-null. Names are turned back into Mac standard codes
		/// for the (1,0) subtable, and .notdef is looked up in the post table instead.
		/// </summary>
		private IEnumerable<CharObjectF> GetCharsPatternFourB(CmapSubtable cmap, byte[] value)
		{
			foreach (byte charCode0 in value)
			{
				CharObjectF charObjectF = new CharObjectF();
				charObjectF.CharId = new CharIndex(charCode0);

				string glyphName = this.Encoding.GetName(charCode0);
				charObjectF.Name = glyphName;
				if (glyphName == ".notdef")
				{
					charObjectF.GlyphIndex = this.GetGlyphIdByName(glyphName);
				}
				else
				{
					byte standardEncodingByte = PredefinedEncoding.StandardMacEncoding.GetCharId(glyphName);
					charObjectF.GlyphIndex = cmap.GetGlyphIndex( standardEncodingByte);
				}

				yield return charObjectF;
			}
		}

		/// <summary>
		/// Maps each byte to a glyph name and then to a Unicode value through the Adobe glyph list;
		/// for example, name "A" gives U+0041, which the (3,1) subtable resolves. Names unknown to
		/// the list go through the post table.
		/// </summary>
		private IEnumerable<CharObjectF> GetCharsPatternSix(CmapSubtable cmap, byte[] value)
		{
			foreach (byte charCode0 in value)
			{
				CharObjectF charObjectF = new CharObjectF();
				charObjectF.CharId = new CharIndex(charCode0);

				string glyphName = this.Encoding.GetName(charCode0);
				charObjectF.Name = glyphName;
				char uindex;
				if (AdobeGlyphList.TryGetCharByName(glyphName, out uindex))
				{
					charObjectF.GlyphIndex = cmap.GetGlyphIndex(uindex);
				}
				else
				{
					charObjectF.GlyphIndex = this.GetGlyphIdByName(glyphName);
				}

				yield return charObjectF;
			}
		}

		/// <summary>
		/// Returns glyph 0 when the font has no post table.
		/// </summary>
		private ushort GetGlyphIdByName(string name)
		{
			if (this.OpenTypeSourceParser.Post == null)
				return 0;

			return this.OpenTypeSourceParser.Post.GetGlyphIdByName(name);
		}
		#endregion
	}

	/// <summary>
	/// Composite font whose glyph data comes from its descendant CID font, built on first use from
	/// DescendantFonts.
	/// </summary>
	class Type0 : PdfFont
	{
		private CIDFont cidFont;

		internal CIDFont CIDFont
		{
			get
			{
				if (this.cidFont == null)
					this.cidFont = C1.TorveRex.Reader.CIDFont.CreateCIDFont(this.DescendantFonts, this);
				return this.cidFont;
			}
		}

		private C1.TorveRex.Reader.Font.FontSourceParser fontSourceParser;

		public Type0(PdfObject fontObject, PdfParser parser)
			: base(fontObject, parser)
		{
		}

		/// <summary>
		/// Cached once read; a null from the CID font is asked for again on each access.
		/// </summary>
		public override C1.TorveRex.Reader.Font.FontSourceParser FontSourceParser
		{
			get
			{
				if (this.fontSourceParser == null)
					this.fontSourceParser = this.CIDFont.FontSourceParser;
				return fontSourceParser;
			}
		}

		/// <summary>
		/// The encoding decodes the bytes into character objects and the CID font completes them; a
		/// missing encoding or null result uses the base path.
		/// </summary>
		public override IEnumerable<CharObject> GetCharObject(byte[] value)
		{
			IEnumerable<CharObjectF> chars = null;
			if (this.Encoding != null)
				chars = this.Encoding.GetCharObjects(value);
			if (chars != null)
				return this.CIDFont.InitializeCharObjects(chars);
			return base.GetCharObject(value);
		}
	}

	class Type1 : PdfFont
	{
		private C1.TorveRex.Reader.Font.CFFTypeSourceParser ccfontparser;

		internal C1.TorveRex.Reader.Font.CFFTypeSourceParser CFFTypeSourceParser
		{
			get
			{
				if (this.ccfontparser == null)
				{
					this.ccfontparser = this.CreateCCFFontSourceParser();
				}
				return this.ccfontparser;
			}
		}

		/// <summary>
		/// Set only when FontSourceParser picks the Type1 path, and stays null otherwise.
		/// </summary>
		Type1FontSourceParser ft1;
		internal Type1FontSourceParser Type1FontSourceParser
		{
			get
			{
				return this.ft1;
			}
		}

		private C1.TorveRex.Reader.Font.FontSourceParser fontSourceParser;

		public Type1(PdfObject fontObject, PdfParser parser)
			: base(fontObject, parser)
		{
		}

		/// <summary>
		/// Prefers /FontFile3 as CFF, which may be null if parsing failed. Next it parses /FontFile
		/// as Type1, and otherwise it builds a Type1 parser from the base font name alone.
		/// </summary>
		public override C1.TorveRex.Reader.Font.FontSourceParser FontSourceParser
		{
			get
			{
				if (fontSourceParser == null)
				{
					if (this.FontDescriptor != null)
					{
						if (this.fontFile3 != null)
						{
							return this.CFFTypeSourceParser; // CFFTypeSourceParser accompanying CFF table 
						}
						else if (this.fontFile != null)
						{
							byte[] data = this.fontFile.GetStreamData();
							this.ft1 = new Type1FontSourceParser(data);
							return this.ft1;
						}
						this.ft1 = new Type1FontSourceParser(this.BaseFont, null);
						return this.ft1;

					}
					else
					{
						this.ft1 = new Type1FontSourceParser(this.BaseFont, null);
						return this.ft1;
					}
				}

				return fontSourceParser;
			}
		}

		/// <summary>
		/// The CFF path needs ccfontparser to exist already, which happens once FontSourceParser
		/// has been read with /FontFile3 present. GetCharObjects does that through
		/// RenderTextWithTextBlock before calling here.
		/// </summary>
		public override IEnumerable<CharObject> GetCharObject(byte[] value)
		{
			if ( this.ccfontparser != null)
			{
				return GetCharObjectsForCCFontParser(value);
			}

			return base.GetCharObject(value);
		}

		/// <summary>
		/// Glyph names come from the encoding's name table when there is one, and otherwise from
		/// the CFF font's own charset by byte value.
		/// </summary>
		private IEnumerable<CharObjectF> GetCharObjectsForCCFontParser(byte[] value)
		{
			foreach (byte b in value)
			{
				CharObjectF charObjectF = new CharObjectF();
				string glyphName = this.Encoding == null || this.Encoding.names == null
					? CFFTypeSourceParser.GetGlyphName(b)
					: this.Encoding.GetName(b);
				charObjectF.Name = glyphName;
				charObjectF.GlyphIndex = this.CFFTypeSourceParser.GetGlyphId(glyphName);
				charObjectF.CharId = new CharIndex(b);
				yield return charObjectF;
			}
		}

		
	}
}
