/*
 * Holds the metrics and flags of a PDF font descriptor dictionary, read once through the nested
 * parser. The values are stored as nullables, so an absent key stays distinguishable from zero.
 * Read copies each known key, picks at most one embedded font program stream, and keeps every key
 * outside the known-name set in a side dictionary. GetMapFontMetrics turns the stored glyph-space
 * numbers into fractions of font size, with 0 for missing values. FontMMType1 is a Type 1 font
 * that differs here only in its subtype name.
 */
namespace GrapeCity.Documents.Pdf.Text
{
    internal class FontDescriptor : GrapeCity.Documents.Pdf.Writer.PdfIndirectSerializableObject
    {
        internal string FontName;
        internal string m_FontFamily;
        internal System.Nullable<GrapeCity.Documents.Pdf.PdfEnum<GrapeCity.Documents.Pdf.Text.FontStretch>> m_FontStretch;
        internal System.Nullable<GrapeCity.Documents.Pdf.Text.FontWeight> m_FontWeight;
        internal System.Nullable<GrapeCity.Documents.Pdf.FontDescriptorFlags> m_Flags;
        internal System.Nullable<System.Drawing.RectangleF> m_FontBBox;
        internal System.Nullable<float> m_ItalicAngle;
        internal System.Nullable<float> m_Ascent;
        internal System.Nullable<float> m_Descent;
        internal System.Nullable<float> m_Leading;
        internal System.Nullable<float> m_CapHeight;
        internal System.Nullable<float> m_XHeight;
        internal System.Nullable<float> m_StemV;
        internal System.Nullable<float> m_StemH;
        internal System.Nullable<float> m_AvgWidth;
        internal System.Nullable<float> m_MaxWidth;
        /// <summary>
        /// Default advance in glyph units (thousandths of font size); FontSimple passes it as the
        /// default when reading each Widths entry and uses it for codes outside
        /// FirstChar..LastChar.
        /// </summary>
        internal System.Nullable<float> MissingWidth;
        internal string CharSet;
        /// <summary>
        /// Set by Read only when the chosen FontFile key yields a program; otherwise it stays null.
        /// </summary>
        internal EmbeddedFontProgramBase EmbeddedFontProgram;
        /// <summary>
        /// Receives every descriptor key not listed in s_KnownProps, so unrecognised entries are
        /// kept rather than dropped.
        /// </summary>
        GrapeCity.Documents.Pdf.Spec.PdfDict _unknownProps;

        /// <summary>
        /// Names that Read treats as handled; only keys outside this set are copied into
        /// _unknownProps. Type is listed although Read never reads it, so it is kept out of the
        /// side dictionary too.
        /// </summary>
        private protected static readonly System.Collections.Generic.HashSet<string> s_KnownProps =
            new System.Collections.Generic.HashSet<string>
            {
                "Type",
                "FontName",
                "FontFamily",
                "FontStretch",
                "FontWeight",
                "Flags",
                "FontBBox",
                "ItalicAngle",
                "Ascent",
                "Descent",
                "Leading",
                "CapHeight",
                "XHeight",
                "StemV",
                "StemH",
                "AvgWidth",
                "MaxWidth",
                "MissingWidth",
                "CharSet",
                "FontFile",
                "FontFile2",
                "FontFile3",
            };

        internal FontDescriptor()
        {
        }

        /// <summary>
        /// Every field is overwritten from the dictionary; the numeric getters are given null as
        /// their default, so a missing key leaves the field null instead of 0.
        /// </summary>
        internal void Read(GcPdfDocument doc, GrapeCity.Documents.Pdf.Spec.IPdfDictHolder pdh)
        {
            this.FontName = pdh.GetName("FontName");
            this.m_FontFamily = pdh.GetStringOrName("FontFamily");
            this.m_FontStretch = pdh.GetPdfEnum<FontStretch>("FontStretch");
            // FontWeight and Flags are set only when an integer is present; the integer is cast
            // straight to the enum, so values with no named member are kept as they are.
            if (pdh.TryGetInt("FontWeight", out var iFontWeight))
                this.m_FontWeight = (FontWeight)iFontWeight;
            if (pdh.TryGetInt("Flags", out var iFlags))
                this.m_Flags = (FontDescriptorFlags)iFlags;

            this.m_FontBBox = pdh.GetRect("FontBBox");
            this.m_ItalicAngle = pdh.GetFloat("ItalicAngle", null);
            this.m_Ascent = pdh.GetFloat("Ascent", null);
            this.m_Descent = pdh.GetFloat("Descent", null);
            this.m_Leading = pdh.GetFloat("Leading", null);
            this.m_CapHeight = pdh.GetFloat("CapHeight", null);
            this.m_XHeight = pdh.GetFloat("XHeight", null);
            this.m_StemV = pdh.GetFloat("StemV", null);
            this.m_StemH = pdh.GetFloat("StemH", null);
            this.m_AvgWidth = pdh.GetFloat("AvgWidth", null);
            this.m_MaxWidth = pdh.GetFloat("MaxWidth", null);
            this.MissingWidth = pdh.GetFloat("MissingWidth", null);
            this.CharSet = pdh.GetString("CharSet");

            // Only one program is loaded, checked in the order FontFile, FontFile2, FontFile3.
            // When neither of the first two keys exists, FontFile3 is requested even if it is
            // absent, and the result is null-checked before use.
            string fontFileKey;
            if (pdh.Value.ContainsKey("FontFile"))
                fontFileKey = "FontFile";
            else if (pdh.Value.ContainsKey("FontFile2"))
                fontFileKey = "FontFile2";
            else
                fontFileKey = "FontFile3";

            var fontFIle = pdh.GetObject<EmbeddedFontProgram, EmbeddedFontProgram, GrapeCity.Documents.Pdf.Spec.PdfStreamObject>(doc, fontFileKey, GrapeCity.Documents.Pdf.Text.EmbeddedFontProgram.Parser.Instance);
            if (fontFIle != null)
            {
                // The key decides the program type for FontFile (Type1) and FontFile2 (TrueType);
                // for FontFile3 the type is left as the parser produced it.
                if (fontFileKey == "FontFile")
                    fontFIle.ProgramType = EmbeddedFontProgramType.Type1;
                else if (fontFileKey == "FontFile2")
                    fontFIle.ProgramType = EmbeddedFontProgramType.TrueType;
                this.EmbeddedFontProgram = fontFIle;
            }

            pdh.Value.CopyToExcluding(ref _unknownProps, s_KnownProps);
        }

        /// <summary>
        /// Divides by 1000 to go from glyph units to fractions of font size, so an Ascent of 750
        /// gives 0.75. Each absent value yields 0, so callers cannot tell a missing value from zero
        /// here.
        /// </summary>
        internal void GetMapFontMetrics(out float ascent, out float descent, out float avgWidth)
        {
            ascent = m_Ascent.HasValue ? m_Ascent.Value / 1000f : 0;
            descent = m_Descent.HasValue ? m_Descent.Value / 1000f : 0;
            avgWidth = m_AvgWidth.HasValue ? m_AvgWidth.Value / 1000f : 0;
        }

        public string FontFamily => m_FontFamily;
        public System.Nullable<GrapeCity.Documents.Pdf.PdfEnum<GrapeCity.Documents.Pdf.Text.FontStretch>> FontStretch => m_FontStretch;
        public System.Nullable<GrapeCity.Documents.Pdf.Text.FontWeight> FontWeight => m_FontWeight;
        public System.Nullable<GrapeCity.Documents.Pdf.FontDescriptorFlags> Flags => m_Flags;
        public System.Nullable<System.Drawing.RectangleF> FontBBox => m_FontBBox;
        public System.Nullable<float> ItalicAngle => m_ItalicAngle;
        public System.Nullable<float> Ascent => m_Ascent;
        public System.Nullable<float> Descent => m_Descent;
        public System.Nullable<float> Leading => m_Leading;
        public System.Nullable<float> CapHeight => m_CapHeight;
        public System.Nullable<float> XHeight => m_XHeight;
        public System.Nullable<float> StemV => m_StemV;
        public System.Nullable<float> StemH => m_StemH;
        public System.Nullable<float> AvgWidth => m_AvgWidth;
        public System.Nullable<float> MaxWidth => m_MaxWidth;

        /// <summary>
        /// Turns a descriptor dictionary into a FontDescriptor; TryParse always reports success,
        /// with missing keys left as nulls.
        /// </summary>
        internal class Parser : GrapeCity.Documents.Pdf.Parser.PdfObjParser<FontDescriptor, GrapeCity.Documents.Pdf.Spec.IPdfDictHolder>
        {
            public static readonly Parser Instance = new Parser();

            protected override bool TryParse(GrapeCity.Documents.Pdf.Parser.PdfParser parser, GrapeCity.Documents.Pdf.Spec.IPdfDictHolder value, out FontDescriptor obj)
            {
                obj = new FontDescriptor();
                obj.Read(parser.Doc, value);
                return true;
            }
        }
    }

    /// <summary>
    /// Differs from FontType1 only by reporting MMType1 as its subtype.
    /// </summary>
    internal class FontMMType1 : FontType1
    {
        internal override string Subtype => "MMType1";

        public FontMMType1()
        {
        }
    }
}
