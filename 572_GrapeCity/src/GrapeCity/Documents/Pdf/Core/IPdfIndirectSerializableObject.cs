// The interface of the library's objects that stand for an indirect object of the file (pages, outlines,
// annotations, fields, resources...): the id it was read under and the call made once it is read. Written from its
// callers (PdfIndirectSerializableObject, PdfDictWrapperObject, PdfParser, PdfObjParser).
namespace GrapeCity.Documents.Pdf.Writer
{
    internal interface IPdfIndirectSerializableObject
    {
        PdfObjID OldObjID { get; set; }

        void Loaded(GcPdfDocument doc);
    }
}
