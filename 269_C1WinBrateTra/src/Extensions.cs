using System;
using System.Drawing.Printing;
using System.Text;
using System.Linq;
using System.IO;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Simple extension methods for LoadGrid, SaveGrid and SaveExcel functions
	/// </summary>
	public static class Extensions
	{
		/// <summary>
		/// Loads a flex grid from a file.
		/// </summary>
		/// <param name="grid">Grid</param>
		/// <param name="fileName">File name.</param>
		/// <param name="format">File format.</param>
		/// <param name="flags">File Flags.</param>
		/// <param name="encoding">Encoding.</param>
		public static void LoadGrid(this BrateTraBase grid, string fileName, FileFormatEnum format, FileFlags flags, Encoding encoding)
		{
			var
				importer = new Importer(grid);
			importer.LoadGrid(fileName, format, flags, encoding);
		}

		/// <summary>
		/// Loads a flex grid from a file.
		/// </summary>
		/// <param name="grid">Grid</param>
		/// <param name="stream">Stream from which to load.</param>
		/// <param name="format">File format.</param>
		/// <param name="flags">File Flags.</param>
		/// <param name="encoding">Encoding.</param>
		public static void LoadGrid(this BrateTraBase grid, Stream stream, FileFormatEnum format, FileFlags flags, Encoding encoding)
		{
			var
				importer = new Importer(grid);
			importer.LoadGrid(stream, format, flags, encoding);
		}

		/// <summary>
		/// Loads a flex grid from a file.
		/// </summary>
		/// <param name="grid">Grid</param>
		/// <param name="stream">Stream from which to load.</param>
		/// <param name="format">File format.</param>
		/// <param name="flags">File Flags.</param>
		public static void LoadGrid(this BrateTraBase grid, Stream stream, FileFormatEnum format, FileFlags flags)
		{
			var
				importer = new Importer(grid);
			// Without an encoding, text is read as ASCII unless the file has a byte order mark.
			importer.LoadGrid(stream, format, flags, Encoding.ASCII);
		}

		/// <summary>
		/// Loads a flex grid from a file.
		/// </summary>
		/// <param name="grid">Grid</param>
		/// <param name="fileName">File name.</param>
		/// <param name="format">File format.</param>
		/// <param name="flags">File Flags.</param>
		public static void LoadGrid(this BrateTraBase grid, string fileName, FileFormatEnum format, FileFlags flags)
		{
			var
				importer = new Importer(grid);
			importer.LoadGrid(fileName, format, flags, Encoding.ASCII);
		}
		
		/// <summary>
		/// Loads a flex grid from a file.
		/// </summary>
		/// <param name="grid">Grid</param>
		/// <param name="fileName">File name.</param>
		/// <param name="format">File format.</param>
		public static void LoadGrid(this BrateTraBase grid, string fileName, FileFormatEnum format)
		{
			var
				importer = new Importer(grid);
			// Uses no flags, so fixed cells are not filled and the first sheet is used for Excel.
			importer.LoadGrid(fileName, format, FileFlags.None, Encoding.ASCII);
		}

		/// <summary>
		/// Loads a flex grid from a file.
		/// </summary>
		/// <param name="grid">Grid</param>
		/// <param name="sheetName">Name of the sheet in the excel file. If <c>null</c> the grid will load the first sheet.</param>
		/// <param name="fileName">The name of the file.</param>
		/// <param name="flags">File flags.</param>
		public static void LoadExcel(this BrateTraBase grid, string fileName, string sheetName, FileFlags flags)
		{
			var
				importer = new Importer(grid);
			importer.LoadGridExcel(fileName, sheetName, flags);
		}

		/// <summary>
		/// Loads a flex grid from a file.
		/// </summary>
		/// <param name="grid">Grid</param>
		/// <param name="sheetName">Name of the sheet in the excel file. If <c>null</c> the grid will load the first sheet.</param>
		/// <param name="stream">Stream from which to load.</param>
		/// <param name="flags">File flags.</param>
		public static void LoadExcel(this BrateTraBase grid, Stream stream, string sheetName, FileFlags flags)
		{
			var
			importer = new Importer(grid);
			importer.LoadGridExcel(stream, sheetName, flags);
		}

		/// <summary>
		/// Loads a flex grid from a file.
		/// </summary>
		/// <param name="grid">Grid</param>
		/// <param name="sheetName">Name of the sheet in the excel file. If <c>null</c> the grid will load the first sheet.</param>
		/// <param name="fileName">The name of the file.</param>
		public static void LoadExcel(this BrateTraBase grid, string fileName, string sheetName)
		{
			// Uses no flags: hidden rows are kept, merged ranges are skipped, and frozen panes are
			// read.
			LoadExcel(grid, fileName, sheetName, FileFlags.None);
		}

		/// <summary>
		/// Loads a flex grid from a file.
		/// </summary>
		/// <param name="grid">Grid</param>
		/// <param name="fileName">The name of the file.</param>
		/// <param name="flags">File flags.</param>
		public static void LoadExcel(this BrateTraBase grid, string fileName, FileFlags flags)
		{
			LoadExcel(grid, fileName, null, flags);
		}

		/// <summary>
		/// Loads a flex grid from a file.
		/// </summary>
		/// <param name="grid">Grid</param>
		/// <param name="fileName">The name of the file.</param>
		public static void LoadExcel(this BrateTraBase grid, string fileName)
		{
			LoadExcel(grid, fileName, null, FileFlags.None);
		}

		/// <summary>
		/// Gets the names of the worksheets inside the excel file.
		/// </summary>
		/// <param name="grid">Grid.</param>
		/// <param name="fileName">The name of the file.</param>
		/// <returns>Array with the names of the sheets inside the excel file.</returns>
		public static string[] LoadExcelSheetNames(this BrateTraBase grid, string fileName)
		{
			// The grid argument is not used; the call only makes the method available as an
			// extension.
			return Importer.LoadExcelSheetNames(fileName);
		}

		/// <summary>
		/// Gets the names of the worksheets inside the excel file.
		/// </summary>
		/// <param name="grid">Grid.</param>
		/// <param name="stream">Stream containing the excel file.</param>
		/// <returns>Array with the names of the sheets inside the excel file.</returns>
		public static string[] LoadExcelSheetNames(this BrateTraBase grid, Stream stream)
		{
			return Importer.LoadExcelSheetNames(stream);
		}

		/// <summary>
		/// Saves a flex grid to a file.
		/// </summary>
		/// <param name="grid">Grid.</param>
		/// <param name="fileName">The name of the file.</param>
		/// <param name="format">Format of the saved data.</param>
		/// <param name="flags">File flags.</param>
		/// <param name="encoding">The character encoding to use.</param>
		public static void SaveGrid(this BrateTraBase grid, string fileName, FileFormatEnum format, FileFlags flags, Encoding encoding)
		{
			var
				exporter = new Exporter(grid);
			exporter.SaveGrid(fileName, format, flags, encoding);
		}

		/// <summary>
		/// Saves a flex grid to a file.
		/// </summary>
		/// <param name="grid">Grid.</param>
		/// <param name="stream">The stream which to save.</param>
		/// <param name="format">Format of the saved data.</param>
		/// <param name="flags">File flags.</param>
		/// <param name="encoding">The character encoding to use.</param>
		public static void SaveGrid(this BrateTraBase grid, Stream stream, FileFormatEnum format, FileFlags flags, Encoding encoding)
		{
			var
				exporter = new Exporter(grid);
			exporter.SaveGrid(stream, format, flags, encoding);
		}

		/// <summary>
		/// Saves a flex grid to a file.
		/// </summary>
		/// <param name="grid">Grid.</param>
		/// <param name="stream">The stream which to save.</param>
		/// <param name="format">Format of the saved data.</param>
		/// <param name="flags">File flags.</param>
		public static void SaveGrid(this BrateTraBase grid, Stream stream, FileFormatEnum format, FileFlags flags)
		{
			var
				exporter = new Exporter(grid);
			// Without an encoding, text is saved as ASCII.
			exporter.SaveGrid(stream, format, flags, Encoding.ASCII);
		}

		/// <summary>
		/// Saves a flex grid to a file.
		/// </summary>
		/// <param name="grid">Grid.</param>
		/// <param name="fileName">The name of the file.</param>
		/// <param name="format">Format of the saved data.</param>
		/// <param name="flags">File flags.</param>
		public static void SaveGrid(this BrateTraBase grid, string fileName, FileFormatEnum format, FileFlags flags)
		{
			grid.SaveGrid(fileName, format, flags, Encoding.ASCII);
		}

		/// <summary>
		/// Saves a flex grid to a file.
		/// </summary>
		/// <param name="grid">Grid.</param>
		/// <param name="fileName">The name of the file.</param>
		/// <param name="format">Format of the saved data.</param>
		public static void SaveGrid(this BrateTraBase grid, string fileName, FileFormatEnum format)
		{
			grid.SaveGrid(fileName, format, FileFlags.None);
		}

		/// <summary>
		/// Saves a flex grid to an excel file.
		/// </summary>
		/// <param name="grid">Grid.</param>
		/// <param name="fileName">The name of the file.</param>
		/// <param name="sheetName">Name of the sheet in the excel file. If <c>null</c> the grid will save the data to the first sheet.</param>
		/// <param name="flags">File flags.</param>
		/// <param name="ps">Print settings to use.</param>
		public static void SaveExcel(this BrateTraBase grid, string fileName, string sheetName, FileFlags flags, PrinterSettings ps)
		{
			// A new Exporter is made per call.
			var exporter = new Exporter(grid);
			exporter.SaveGridExcel(fileName, sheetName, flags, ps);
		}

		/// <summary>
		/// Saves a flex grid to an excel file.
		/// </summary>
		/// <param name="grid">Grid.</param>
		/// <param name="stream">The stream which to save.</param>
		/// <param name="sheetName">Name of the sheet in the excel file. If <c>null</c> the grid will save the data to the first sheet.</param>
		/// <param name="flags">File flags.</param>
		/// <param name="ps">Print settings to use.</param>
		public static void SaveExcel(this BrateTraBase grid, Stream stream, string sheetName, FileFlags flags, PrinterSettings ps = null)
		{
			var
				exporter = new Exporter(grid);
			exporter.SaveGridExcel(stream, sheetName, flags, ps);
		}

		/// <summary>
		/// Saves a flex grid to an excel file.
		/// </summary>
		/// <param name="grid">Grid.</param>
		/// <param name="fileName">The name of the file.</param>
		/// <param name="sheetName">Name of the sheet in the excel file. If <c>null</c> the grid will save the data to the first sheet.</param>
		/// <param name="flags">File flags.</param>
		/// <remarks>When saving to xlsx file format some information
		/// in <c>C1.Win.BrateTra.SellaRex</c> and not supported by Open XML is lost.</remarks>
		public static void SaveExcel(this BrateTraBase grid, string fileName, string sheetName, FileFlags flags)
		{
			var exporter = new Exporter(grid);
			exporter.SaveGridExcel(fileName, sheetName, flags, null);
		}


		/// <summary>
		/// Saves a flex grid to an excel file.
		/// </summary>
		/// <param name="grid">Grid.</param>
		/// <param name="fileName">The name of the file.</param>
		/// <param name="sheetName">Name of the sheet in the excel file. If <c>null</c> the grid will save the data to the first sheet.</param>
		public static void SaveExcel(this BrateTraBase grid, string fileName, string sheetName)
		{
			var exporter = new Exporter(grid);
			exporter.SaveGridExcel(fileName, sheetName, FileFlags.None, null);
		}

		/// <summary>
		/// Saves a flex grid to an excel file.
		/// </summary>
		/// <param name="grid">Grid.</param>
		/// <param name="fileName">The name of the file.</param>
		/// <param name="flags">File flags.</param>
		/// <remarks>When saving to xlsx file format some information
		/// in <c>C1.Win.BrateTra.SellaRex</c> and not supported by Open XML is lost.</remarks>
		public static void SaveExcel(this BrateTraBase grid, string fileName, FileFlags flags)
		{
			var
				exporter = new Exporter(grid);
			exporter.SaveGridExcel(fileName, null, flags, null);
		}

		/// <summary>
		/// Saves a flex grid to an excel file.
		/// </summary>
		/// <param name="grid">Grid.</param>
		/// <param name="fileName">The name of the file.</param>
		public static void SaveExcel(this BrateTraBase grid, string fileName)
		{
			var
				exporter = new Exporter(grid);
			exporter.SaveGridExcel(fileName, null, FileFlags.None, null);
		}
	}
}
