// Written: the service assemblies built on this base override its internal document members (046's
// PdfDocumentSource overrides LicenseDetectorType and GetFeatures).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("C1.Web.Api.Pdf")]
