// The grid's designers (the design assembly its Designer and Editor attributes name) use its internals.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.Win.BrateTra.4.Design")]
[assembly: InternalsVisibleTo("NetFx.Tests")]
[assembly: InternalsVisibleTo("C1.Win.BrateTra.ImportExport")]
