// The tests and the example read a saved document's XML back through the library's internal XML node wrapper
// (XDocumentWrapper), as C1LinkTarget.Parse does.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("NetFx.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Examples")]
