/*
 * Gives parsed complex PDF objects direct access to their owning document, and to that document's
 * parser, both read through the wrapped value.
 */
using GrapeCity.Documents.Pdf.Parser;

namespace GrapeCity.Documents.Pdf.Spec
{
  internal abstract class PdfComplexObject<T> : PdfObject<T> where T: IPdfComplexValue
  {
    public PdfComplexObject(PdfObjID objID, T value) : base(objID, value)
    {
    }

    internal PdfParser Parser
    {
      get
      {
        return Value.Doc.Parser;
      }
    }

    public GcPdfDocument Doc
    {
      get
      {
        return Value.Doc;
      }
    }
  }
}
