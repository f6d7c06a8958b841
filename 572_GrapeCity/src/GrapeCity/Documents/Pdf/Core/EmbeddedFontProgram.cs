// A font program embedded in a PDF file (the font descriptor's FontFile, FontFile2 or FontFile3 stream), as the
// font descriptor (Text/Text.Fonts11.cs) reads it and the TrueType, Type 0 and Type 1 fonts load it: its kind (the
// key it stands under, or FontFile3's Subtype) and, for TrueType and OpenType programs, the text engine's font read
// from its decoded data; for compact (CFF) programs, the CFF table. Written from their callers.
using System.IO;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf.Text
{
    internal abstract class EmbeddedFontProgramBase : PdfIndirectSerializableObject
    {
        public abstract EmbeddedFontProgramType Type { get; }

        /// <summary>
        /// The decoded program.
        /// </summary>
        public abstract byte[] GetData();

        /// <summary>
        /// The program as the text engine's font; null unless it is a TrueType or OpenType program.
        /// </summary>
        public GrapeCity.Documents.Text.Font GetNativeFont()
        {
            if (Type != EmbeddedFontProgramType.TrueType && Type != EmbeddedFontProgramType.OpenType)
                return null;
            return GrapeCity.Documents.Text.Font.FromArray(GetData());
        }

        /// <summary>
        /// A compact font program (Type1C, CIDFontType0C) as a CFF table; null for other programs.
        /// </summary>
        public GrapeCity.Documents.Text.CffTable GetCffFontTable()
        {
            if (Type != EmbeddedFontProgramType.Type1C && Type != EmbeddedFontProgramType.CIDFontType0C)
                return null;
            return new GrapeCity.Documents.Text.CffTable(GetData());
        }
    }

    internal class EmbeddedFontProgram : EmbeddedFontProgramBase
    {
        private readonly PdfStreamObject _stream;

        internal EmbeddedFontProgram(PdfStreamObject stream)
        {
            _stream = stream;
        }

        /// <summary>
        /// Set by the font descriptor from the key (FontFile: Type 1, FontFile2: TrueType); a FontFile3 stream's
        /// Subtype gives it.
        /// </summary>
        public EmbeddedFontProgramType ProgramType { get; set; }

        public override EmbeddedFontProgramType Type => ProgramType;

        public override byte[] GetData()
        {
            using (var s = _stream.GetStream())
                return s.ToArray();
        }

        internal class Parser : PdfObjParser<EmbeddedFontProgram, PdfStreamObject>
        {
            public static readonly Parser Instance = new Parser();

            protected override bool TryParse(PdfParser parser, PdfStreamObject value, out EmbeddedFontProgram obj)
            {
                obj = new EmbeddedFontProgram(value);
                switch (value.Value.GetName("Subtype"))
                {
                    case "Type1C":
                        obj.ProgramType = EmbeddedFontProgramType.Type1C;
                        break;
                    case "CIDFontType0C":
                        obj.ProgramType = EmbeddedFontProgramType.CIDFontType0C;
                        break;
                    case "OpenType":
                        obj.ProgramType = EmbeddedFontProgramType.OpenType;
                        break;
                }
                return true;
            }
        }
    }
}
