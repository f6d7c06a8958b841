/*
 * Adds SaveExcel and LoadExcel extension methods to the grid, each creating a fresh ExcelExporter
 * for one call; ColumnFormat pairs a column's .NET number format with its Excel format string.
 */
using System.Drawing.Printing;

namespace C1.Win.C1TrueDBGrid.Excel
{
	public static class Extensions
	{
		public static void SaveExcel(this C1TrueDBGrid grid, string fileName, string sheetName = null, PrinterSettings ps = null, bool includeHiddenColumns = false)
        {
            new ExcelExporter(grid).Export(fileName, sheetName, ps, includeHiddenColumns);
        }
		public static void LoadExcel(this C1TrueDBGrid grid, string fileName, string sheetName = null)
        {
			new ExcelExporter(grid).Import(fileName, sheetName);
        }
    }
	internal struct ColumnFormat
	{
		public string Format { get; set; }
		public string XLFormat { get; set; }
	}
}
