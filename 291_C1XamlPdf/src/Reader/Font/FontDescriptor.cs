using System;
using System.Collections.Generic;

namespace C1.Xaml.Pdf.Reader.Font
{
	/// <summary>
	///   <para>Stores information about the font.</para>
	/// </summary>
	internal class FontDescriptor
	{
		public PdfObject PdfObject;

		public string FontName;   //Specifies the PostScript name of the font.
		public string FontFamily; //This entry specifies a string that describes the preferred font family name.

		//This entry specifies a string that specifies the font’s stretch value. 
		public PdfFontStretch? FontStretch;
		
		public PdfFontWeight? FontWeight;

		/// <summary>
		/// A collection of flags specifying various characteristics of the font.
		/// </summary>
		public FontDescriptorFlags Flags;
		public Windows.Foundation.Rect? FontBBox; //A rectangle expressed in the glyph space coordinate system.

		//The italic angle, in degrees counterclockwise from vertical.
		public double ItalicAngle;

		public double? Ascent;    //The maximum height above the baseline reached by glyphs in this font.
		public double? Descent;   //The maximum depth below the baseline reached by glyphs in this font.
		public double? Leading;   //The spacing between baselines of consecutive lines of text. Default value: 0.

		public double? CapHeight; //The height of uppercase letters above the baseline.
		public double? XHeight;   //The height of lowercase letters above the baseline.
		public double? MissingWidth; //The width to use for character codes whose widths are not specified in a font’s Widths array.

		EmbeddedDataFormat? _embeddedDataFormat;
		byte[] _embeddedData;
		FontSourceParser _parser;

		public string CharSet;

		/// <summary>
		/// Optional entries are read with TryGet so an absent key stays null instead of getting a
		/// made-up default; only Flags and ItalicAngle are always given a value.
		/// </summary>
		protected FontDescriptor(PdfObject pdfObject)
		{
			PdfObject = pdfObject;

			FontName = pdfObject.GetString("/FontName");
			FontFamily = pdfObject.GetString("/FontFamily");

			//FontStretch can be specified in one of two ways: a name defining the desired width, or a numeric value.
			string fstr = pdfObject.GetString("/FontStretch");
			int fnum;
          // A FontStretch value that Enum.TryParse cannot match leaves the field null rather than
          // failing the whole font load.
          if (string.IsNullOrEmpty(fstr))
          {
             FontStretch = null;
          }
          else if (Enum.TryParse(fstr.TrimStart('/'), out PdfFontStretch fstretch))
          {
            FontStretch = fstretch;
          }
          else
          {
            FontStretch = null;
          }

          if (pdfObject.TryGetInt("/FontWeight", out fnum))
          {
            // The number is cast straight to the enum, so a weight with no named member, such as
            // 450, is still kept as 450.
            FontWeight = (PdfFontWeight)fnum;
          }
          else
          {
            FontWeight = null;
          }

          Flags = (FontDescriptorFlags)pdfObject.GetInt("/Flags");
			FontBBox = pdfObject.TryGetRect("/FontBBox");
			ItalicAngle = pdfObject.GetDouble("/ItalicAngle");
			Ascent = pdfObject.TryGetDouble("/Ascent");
			Descent = pdfObject.TryGetDouble("/Descent");
			Leading = pdfObject.TryGetDouble("/Leading");
			CapHeight = pdfObject.TryGetDouble("/CapHeight");
			XHeight = pdfObject.TryGetDouble("/XHeight");
			MissingWidth = pdfObject.TryGetDouble("/MissingWidth");

			CharSet = pdfObject.GetString("/CharSet");
		}

		/// <summary>
		/// Looks at /FontFile, /FontFile2 and /FontFile3 in that order, and the first non-empty
		/// program wins. Every path sets _embeddedDataFormat, which the getters use as the "already
		/// parsed" flag, so this runs at most once.
		/// </summary>
		void ParseEmbeddedData()
		{
			//First try to get font program using the /FontFile key (Type 1 fonts)
			_embeddedData = PdfObject.GetData("/FontFile");

			if (_embeddedData != null && _embeddedData.Length > 0)
			{
				//The PFB container format should be supported
				//  - https://en.wikipedia.org/wiki/Printer_Font_Binary
				//  - https://www.adobe.com/content/dam/acom/en/devnet/font/pdfs/5175.Type1_Supp.pdf, page 45, chapter 'Writing PostScript Language Type 1 Font Programs'
				//If the font program uses the PFB container format, the decoded data will include not only raw program, but also 
				//section headers (and potentially some non-ASCII symbols).
				//We are not interested in these headers and will ignore them when processing the data.
				_embeddedDataFormat = EmbeddedDataFormat.Type1;
				// Parser stays null for Type 1 programs even though EmbeddedData holds the bytes.
				_parser             = null;
				return;
			}

			//Try to get font program using the /FontFile2 key (TrueType)
			_embeddedData = PdfObject.GetData("/FontFile2");

			if (_embeddedData != null && _embeddedData.Length > 0)
			{
				_embeddedDataFormat = EmbeddedDataFormat.TrueType;
				_parser             = new OpenTypeSourceParser(_embeddedData);
				return;
			}

			//Try to get font program using the /FontFile3 key (CFF, CFF/Type1 or OpenType)
			PdfObject fontFile3Stream = PdfObject.GetPdfObject("/FontFile3");

			if (fontFile3Stream is not null)
			{
				_embeddedData = fontFile3Stream.GetStreamData();
				if (_embeddedData is not null && _embeddedData.Length > 0)
				{
					switch (fontFile3Stream.GetString("/Subtype"))
					{
						case "/Type1C":
							_embeddedDataFormat = EmbeddedDataFormat.CFF;
							_parser = new CFFTypeSourceParser(_embeddedData);
							break;
						case "/CIDFontType0C":
							_embeddedDataFormat = EmbeddedDataFormat.CFF;
							_parser = new CFFTypeSourceParser(_embeddedData);
							break;
						case "/OpenType":
							_embeddedDataFormat = EmbeddedDataFormat.OpenType;
							_parser = new OpenTypeSourceParser(_embeddedData);
							break;

						default:
							// The data is still kept for an unknown /FontFile3 subtype; only the
							// parser is left out.
							_embeddedDataFormat = EmbeddedDataFormat.Unknown;
							_parser = null; // we don't know how to parse
							break;
					}
					return;
				}
			}

			//We have not found embedded font program - set fields to corresponding values
			_embeddedDataFormat = EmbeddedDataFormat.None;
			// Earlier lookups may have left an empty array here, so it is cleared to keep "no
			// program" as a single null state.
			_embeddedData       = null;
			_parser             = null;
		}

		public FontAttributes GetFontAttributes()
		{
			// Italic comes only from the angle: any non-zero value, such as -12, counts as italic,
			// and the flags are not consulted.
			return new FontAttributes()
			{
				FamilyName = FontFamily,
				Italic     = ItalicAngle != 0,
				Weight     = FontWeight,
				Stretch    = FontStretch
			};
		}

		public EmbeddedDataFormat EmbeddedDataFormat
		{
			get
			{
				// ParseEmbeddedData always assigns the format, so reading Value below cannot
				// throw.
				if (!_embeddedDataFormat.HasValue)
					ParseEmbeddedData();
				return _embeddedDataFormat.Value;
			}
		}

		public byte[] EmbeddedData
		{
			get
			{
				if (!_embeddedDataFormat.HasValue)
					ParseEmbeddedData();
				return _embeddedData;
			}
		}

		/// <summary>
		/// The font program parser. Can be CFF parser or OpenType parser. Can be null if we have no embedded data.
		/// </summary>
		public FontSourceParser Parser
		{
			get
			{
				if (!_embeddedDataFormat.HasValue)
					ParseEmbeddedData();
				return _parser;
			}
		}

		/// <summary>
		/// Accepts an indirect object or an inline dictionary. Any other value, including null,
		/// gives null, so every caller must handle a missing descriptor.
		/// </summary>
		public static FontDescriptor Create(PdfParser parser, object obj)
		{
			if (obj is PdfObject pdfObject)
				return new FontDescriptor(pdfObject);

			if (obj is Dictionary<string, object> dictionary)
				return new FontDescriptor(new PdfObject(parser, -1, -1) { Content = dictionary });

			return null;
		}
	}
}
