/*
 * Wraps a PDF dictionary as a structure attribute object; the nested parser turns any dictionary
 * holder into an Attr without inspecting it, and the public constructor starts from a new empty
 * dictionary.
 */
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf.Structure
{
    internal class Attr : PdfDictWrapperObject
    {
        internal Attr(IPdfDictHolder dict)
            : base(dict)
        {
        }

        public Attr()
            : this(new PdfDict())
        {
        }

        #region Parser
        internal class Parser : PdfObjParser<Attr, IPdfDictHolder>
        {
            public static readonly Parser Instance = new Parser();

            protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out Attr obj)
            {
                // Parsing cannot fail here: every dictionary is accepted as-is.
                obj = new Attr(value);
                return true;
            }
        }
        #endregion
    }
}
