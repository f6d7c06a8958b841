// The tests and the examples program reach the preview's internal page hyperlinks (HyperlinkCollection,
// AnchorCollection), as 016's tests reach the document's.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("NetFx.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Examples")]
