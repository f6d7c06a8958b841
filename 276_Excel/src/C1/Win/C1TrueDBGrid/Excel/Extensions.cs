using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection.Emit;
using System.Windows.Forms;
using ZenraFen;
using C1.Win.C1TrueDBGrid;

namespace C1.Win.C1TrueDBGrid.Excel
{
	/// <summary>
	/// Contains methods that extends the C1TrueDBGrid control.
	/// </summary>
	public static class Extensions
	{
		#region Export functions

		/// <summary>
		/// Saves the contents of the <see cref="C1TrueDBGrid"/> to an Excel file according to the specified settings.
		/// </summary>
		/// <param name="grid">The instance of the <see cref="C1TrueDBGrid"/> to export.</param>
		/// <param name="fileName">File to export to (.xls or .xlsx).</param>
		/// <param name="sheetName">The name of the worksheet into which the contents of the grid will be exported.</param>
		/// <param name="ps">Printer settings, see <see cref="PrinterSettings"/> class description.</param>
		/// <param name="includeHiddenColumns">Include hidden columns.</param>
		/// <param name="includeGridCaption">Include grid caption text (if present).</param>
		/// <param name="useTranslatedValues"> Use <see cref="C1.Win.C1TrueDBGrid.ValueItem.DisplayValue"/> for export instead of real values if <see cref="C1.Win.C1TrueDBGrid.C1DataColumn.ValueItems"/> exist and <see cref="C1.Win.C1TrueDBGrid.ValueItems.Translate"/> is True. </param>
		public static void SaveExcel(this C1TrueDBGrid grid, string fileName, string sheetName = null, PrinterSettings ps = null, bool includeHiddenColumns = false, bool includeGridCaption = false, bool useTranslatedValues = false)
		{
			// Each boolean maps to one ExportSettings flag; with all three false the export
			// behaves like the overloads that pass ExportSettings.None.
			ExportSettings settings = ExportSettings.None;
			if (includeHiddenColumns)
				settings |= ExportSettings.IncludeHiddenColumns;
			if (includeGridCaption)
				settings |= ExportSettings.IncludeGridCaption;
			if (useTranslatedValues)
				settings |= ExportSettings.UseTranslateValues;

			// Sheet name and printer settings pass through unchanged, so a null sheet name still
			// falls back to "Sheet1" in the exporter.
			SaveExcel(grid, fileName, sheetName, ps, settings);
		}

		/// <summary>
		/// Saves the contents of the <see cref="C1TrueDBGrid"/> to an Excel file according to the specified settings.
		/// </summary>
		/// <param name="grid">The instance of the <see cref="C1TrueDBGrid"/> to export.</param>
		/// <param name="fileName">File to export to (.xls or .xlsx).</param>
		public static void SaveExcel(this C1TrueDBGrid grid, string fileName)
		{
			// No sheet name and no printer settings, so the sheet is named "Sheet1" and no print
			// settings are written.
			SaveExcel(grid, fileName, null, null , ExportSettings.None);
		}

		/// <summary>
		/// Saves the contents of the <see cref="C1TrueDBGrid"/> to an Excel file according to the specified settings.
		/// </summary>
		/// <param name="grid">The instance of the <see cref="C1TrueDBGrid"/> to export.</param>
		/// <param name="fileName">File to export to (.xls or .xlsx).</param>
		/// <param name="sheetName">The name of the worksheet into which the contents of the grid will be exported.</param>
		public static void SaveExcel(this C1TrueDBGrid grid, string fileName, string sheetName)
		{
			// Printer settings stay null, so the sheet keeps the print defaults of a new workbook.
			SaveExcel(grid, fileName, sheetName, null, ExportSettings.None);
		}

		/// <summary>
		/// Saves the contents of the <see cref="C1TrueDBGrid"/> to an Excel file according to the specified settings.
		/// </summary>
		/// <param name="grid">The instance of the <see cref="C1TrueDBGrid"/> to export.</param>
		/// <param name="fileName">File to export to (.xls or .xlsx).</param>
		/// <param name="sheetName">The name of the worksheet into which the contents of the grid will be exported.</param>
		/// <param name="ps">Printer settings, see <see cref="PrinterSettings"/> class description.</param>
		public static void SaveExcel(this C1TrueDBGrid grid, string fileName, string sheetName, PrinterSettings ps)
		{
			// The extension of fileName alone picks the format: ".xlsx" writes OpenXml and
			// anything else writes the default binary format.
			SaveExcel(grid, fileName, sheetName, ps, ExportSettings.None);
		}

		/// <summary>
		/// Saves the contents of the <see cref="C1TrueDBGrid"/> to an Excel file according to the specified settings.
		/// </summary>
		/// <param name="grid">The instance of the <see cref="C1TrueDBGrid"/> to export.</param>
		/// <param name="fileName">File to export to (.xls or .xlsx).</param>
		/// <param name="sheetName">The name of the worksheet into which the contents of the grid will be exported.</param>
		/// <param name="ps">Printer settings, see <see cref="PrinterSettings"/> class description.</param>
		/// <param name="exportSettings">Specific settings used for exporting.</param>
		public static void SaveExcel(this C1TrueDBGrid grid, string fileName, string sheetName, PrinterSettings ps, ExportSettings exportSettings)
		{
			// A new bridge is built per call, so style and merge state never carries over between
			// exports; it always reads the first split of the grid.
			GridExcelBridge exporter = new GridExcelBridge(grid);
			exporter.ExportSheet(fileName, sheetName, ps, exportSettings);
		}

		#endregion

		#region Import functions

		/// <summary>
		/// Loads the contents from the Excel file into the C1TrueDBGrid.
		/// </summary>
		/// <param name="grid">The instance of the <see cref="C1TrueDBGrid"/> to import data.</param>
		/// <param name="fileName">File to import from (.xls or .xlsx).</param>
		/// <param name="sheetName">Sheet to import from.</param>
		/// <param name="useTranslatedValues">If true, use <see cref="C1.Win.C1TrueDBGrid.C1DataColumn.ValueItems"/> of <see cref="C1.Win.C1TrueDBGrid.C1DataColumn"/> to get raw value from display text</param>
		public static void LoadExcel(this C1TrueDBGrid grid, string fileName, string sheetName = null, bool useTranslatedValues = false)
		{
			// Import throws NotSupportedException unless AllowAddNew, AllowUpdate and AllowDelete
			// are all true, and it replaces the rows already in the grid.
			GridExcelBridge importer = new GridExcelBridge(grid);
			importer.ImportSheet(fileName, sheetName, useTranslatedValues);
		}
		#endregion
	}
}
