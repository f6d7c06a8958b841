/*
 * Ties a document-level reader to a PdfParser and reports that parser's document as Doc for the
 * references it creates.
 */
namespace GrapeCity.Documents.Pdf.Parser
{
  internal class PdfDocStreamReader : PdfDocStreamReaderBase
  {
    private PdfParser _parser;
    public PdfDocStreamReader( PdfParser parser, System.IO.Stream stream ) : base( stream )
    {
      _parser = parser;
    }

    public override GcPdfDocument Doc => _parser.Doc;
    public PdfParser Parser => _parser;
  }
}
