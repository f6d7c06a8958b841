// The print preview (107_C1, C1.Win.C1PrintPreview) is built on the print document and shares its internal helpers
// (C1.Util.FindTypeByName).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("C1.Win.C1PrintPreview")]
// The document engine's converter (DocumentRenderer) is internal, and the document class that starts it stands in no
// part: the tests and the example start it as that class would.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("NetFx.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Examples")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("C1.TalleRen.4")]
