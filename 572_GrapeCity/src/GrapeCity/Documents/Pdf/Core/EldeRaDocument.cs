// The PDF document under the name some of the library's files give it (its parser log, the colour spaces' readers,
// the content stream processor): one class, GcPdfDocument.
global using EldeRaDocument = GrapeCity.Documents.Pdf.GcPdfDocument;
