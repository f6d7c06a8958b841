// Written: the service assemblies built on this base override its internal document members (046's
// PdfDocumentSource overrides LicenseDetectorType and GetFeatures).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("C1.Web.Api.Pdf")]
// the tests reach the data-bound Excel export's internal classes
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("NetFx.Tests")]
