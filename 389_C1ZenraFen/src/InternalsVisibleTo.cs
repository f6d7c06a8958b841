// Written for 389_C1ZenraFen: no workbook can be created without a licence, so the tests reach the
// reference, formula, record and format classes the workbook rests on through this.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("NetFx.Tests")]
// the grid's Excel export (134_C1) converts a cell's number format through XLStyle.FormatXLToDotNet
[assembly: InternalsVisibleTo("C1.Win.C1TrueDBGrid.Excel.4")]
