using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;
using System;
using System.IO;

namespace GrapeCity.Documents.Pdf
{
    /// <summary>
    /// OutputIntent. Currently, the implementation is simplified and limited to the requirements for PDF/A. Subtype GTS_PDFA1 is required.
    /// </summary>
    internal class OutputIntent : PdfIndirectSerializableObject
    {
        //  Any international or national standard identifying the intended device or production condition.
        //  This value should be used for an instance of PDF/X-4 documents.
        public static string GTS_PDFX = "GTS_PDFX";

        //  Any international or national standard identifying the intended device or production condition.
        //  This value should be used for an instance of PDF/A-1 documents.
        public static string GTS_PDFA1 = "GTS_PDFA1";

        //  Any international or national standard identifying the intended device or production condition.
        //  This value should be used for an instance of PDF/E-1 documents.
        public static string ISO_PDFE1 = "ISO_PDFE1";

        static PdfMemoryStreamProvider s_sRGB;

        static OutputIntent()
        {
            using (Stream stm = Common.Util.GetResourceStreamEndsWith(typeof(GcPdfDocument).GetTypeAssembly(), "sRGB.icm"))
            {
                byte[] data = new byte[stm.Length];
                stm.Read(data, 0, data.Length);
                s_sRGB = new PdfMemoryStreamProvider(data);
            }
        }

        private string _subtype = GTS_PDFA1;
        private string _outputCondition;
        private string _outputConditionIdentifier;
        private string _registryName;
        private string _info;
        private ICCProfile _destOutputProfile;

        internal void Read(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            GcPdfDocument.ParserLog?.BeginParseValue(GetType(), pdh);

            _subtype = pdh.GetName("S", null);
            _outputConditionIdentifier = pdh.GetString("OutputConditionIdentifier", null);
            _outputCondition = pdh.GetString("OutputCondition", null);
            _registryName = pdh.GetString("RegistryName", null);
            _info = pdh.GetString("Info", null);
            _destOutputProfile = pdh.GetObject(doc, "DestOutputProfile", ICCProfile.Parser.Instance);

            GcPdfDocument.ParserLog?.EndOperation();
        }

        internal static OutputIntent CreateDefaultForPdfA()
        {
            return new OutputIntent()
            {
                OutputConditionIdentifier = "sRGB",
                Subtype = GTS_PDFA1,
                DestOutputProfile = new ICCProfile() { N = 3, mi_Metadata = s_sRGB }
            };
        }

        internal class Parser : PdfObjParser<OutputIntent, IPdfDictHolder>
        {
            protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out OutputIntent obj)
            {
                obj = new OutputIntent();
                obj.Read(parser.Doc, value);
                return true;
            }

            public static readonly Parser Instance = new Parser();
        }

        public OutputIntent()
        {
        }

        public string Subtype
        {
            get => _subtype;
            set { _subtype = value; }
        }

        public string OutputCondition
        {
            get => _outputCondition;
            set { _outputCondition = value; }
        }

        public string OutputConditionIdentifier
        {
            get => _outputConditionIdentifier;
            set { _outputConditionIdentifier = value; }
        }

        public string RegistryName
        {
            get => _registryName;
            set { _registryName = value; }
        }

        public string Info
        {
            get => _info;
            set { _info = value; }
        }

        public ICCProfile DestOutputProfile
        {
            get => _destOutputProfile;
            set { _destOutputProfile = value; }
        }

        /// <summary>
        /// Creates <see cref="OutputIntent"/> object from the values passed in.
        /// </summary>
        /// <param name="outputConditionIdentifier">Required. Identifies the intended output device or production condition.</param>
        /// <param name="outputCondition">Human-readable string identifying the intended device or production condition.</param>
        /// <param name="registryName">Optional. Identifies the registry. Should be used only if OutputConditionIdentifier refers to such a source.</param>
        /// <param name="info">Provides a human-readable interpretation of the output intent.</param>
        /// <param name="iccMetadata">Specifies the color characterization. The stream must contain an ICC profile.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"><paramref name="iccMetadata"/> is <see langword="null"/>.</exception>
        public static OutputIntent Create(string outputConditionIdentifier, string outputCondition, string registryName, string info, Stream iccMetadata)
        {
            if (iccMetadata == null)
                throw new ArgumentNullException(nameof(iccMetadata));
            var destOutputProfile = ICCProfile.Create(iccMetadata);
            if (destOutputProfile == null)
                throw new ArgumentException(Strings.InvalidICCProfile);

            var oi = new OutputIntent()
            {
                OutputConditionIdentifier = outputConditionIdentifier,
                OutputCondition = outputCondition,
                RegistryName = registryName,
                Info = info,
                DestOutputProfile = destOutputProfile
            };

            return oi;
        }
    }
}
