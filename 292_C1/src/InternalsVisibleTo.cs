// The grid's design assembly and its Excel export reach the grid's internals (its layout, data, views and styles), as
// their names in the grid's Designer/Editor attributes and the export's calls show.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.Win.C1TrueDBGrid.4.Design")]
[assembly: InternalsVisibleTo("C1.Win.C1TrueDBGrid.Excel.4")]
// the column's expression editor, which the column names in the BrateTra grid's design assembly (088_C1 builds it)
[assembly: InternalsVisibleTo("C1.Win.BrateTra.4.Design")]
