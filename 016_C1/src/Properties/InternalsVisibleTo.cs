// The print preview (107_C1, C1.Win.C1PrintPreview) is built on the print document and shares its internal helpers
// (C1.Util.FindTypeByName).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("C1.Win.C1PrintPreview")]
