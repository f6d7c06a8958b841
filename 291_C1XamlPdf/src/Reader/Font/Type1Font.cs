using System;

namespace C1.Xaml.Pdf.Reader.Font
{
	/// <summary>
	/// Class represents 8-bit based single byte font describing glyph shape using Type 1 font program format. 
	/// This means that it is either Type1 font or Type 1 font subset (font with external file), or it can also
	/// be Type 1 charstrings.
	/// </summary>
	internal class Type1Font : SimpleFont
	{
		//This class has no any additional properties

		/// <summary>
		/// Creates new instance of the Type1Font class using PdfObject and its subobjects 
		/// to read Type1 font parameters.
		/// </summary>
		public Type1Font(PdfObject pdfObject)
			: base(pdfObject)
		{
        }

        /// <summary>
        /// Initializes font object. Derived classes have to implement it. Also derived classes have to init 
        /// auto detected encoding if it was not parsed from FontDictionary.
        /// </summary>
        protected override void Init()
        {
			// An explicit /Widths array always wins over AFM metrics.
			if (Widths != null)
				return;

			//If no widths are specified, try to get them from AFM data provider
			if (Encoding == null)
				Encoding = StandardEncoding.Instance;

			//Get AFM
			AfmInfo afm = AfmInfo.Get(BaseFont.Substring(1)); //Remove slash (/) sign in font name
			// Without AFM data, Widths stays null and the base constructor fills it with the
			// missing width.
			if (afm == null) return;

			//After getting font info, widths can be parsed.
			Widths = CreateWidthsArray();
			PredefinedEncoding encoding = Encoding;
			for (int i = 0; i < 256; i++)
			{
				//Use glyph name from encoding
				string name = encoding.CodeToGlyphName[i];

				//Look up character metrics in AFM font
				AfmInfo.GlyphMetrics gm = afm.GetGlyphMetrics(name);
				// Glyphs absent from the AFM keep the missing width.
				if (gm != null)
				{
					Widths[i] = gm.Width;
				}
        }
      }
    }
}
