/*
 * Picks the wrapper for an optional content dictionary by its Type name: OCG yields an
 * OptionalContentGroup, OCMD an OptionalContentMembership built with the parser's document.
 */
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Parser;

namespace GrapeCity.Documents.Pdf.Layers
{
  internal class OptionalContentIdentifierParser : PdfObjParser<IOptionalContentIdentifier, IPdfDictHolder>
  {
    protected override bool TryParse(PdfParser parser, IPdfDictHolder value, 
      out IOptionalContentIdentifier obj)
    {
      var type = ((IPdfDictHolder)value).GetName(OptionalContentGroup.cp_Type);
      if (type == OptionalContentGroup.c_Type)
      {
        obj = new OptionalContentGroup(value);
        return true;
      }
      else if (type == OptionalContentMembership.c_Type)
      {
        obj = new OptionalContentMembership(parser.Doc, value);
        return true;
      }

      // Reached for any other Type, or none, so the caller gets a failed parse rather than a wrong
      // wrapper.
      obj = null;
      return false;
    }

    public static readonly OptionalContentIdentifierParser Instance = new OptionalContentIdentifierParser();
  }
}
