// The drop-down editors' control base (DropDownEditorControlBase, DropDownResult) is internal: the library's editors
// derive from it inside the assembly, and their controls stand in the document library's core, in no part. The tests
// and the example derive an editor's control from it as those editors do, and so does the report engine's design
// assembly (387_C1: the page settings editor's control; it also uses the internal about action list).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("NetFx.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Examples")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("C1.TalleRen.4.Design")]
// The report preview's designers (418_C1, C1.Win.TalleRen.4.Design) offer its about action list (C1AboutActionList).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("C1.Win.TalleRen.4.Design")]
