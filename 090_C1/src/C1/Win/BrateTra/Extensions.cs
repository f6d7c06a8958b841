using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;
using ZenraFen;
using C1.Win.BrateTra;
using System.Drawing.Printing;
using System.Text.RegularExpressions;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Extends BrateTraBase with Load(Grid) and Save(Grid) functions.
	/// </summary>
	public static class Extensions
	{
		/// <summary>
		/// Loads a FlexGrid from a text file.
		/// </summary>
		/// <param name="grid">Grid to load file into.</param>
		/// <param name="fileName">File to load, should have one of the Text extensions.</param>
		/// <param name="format">File format: Two formats the comma and tab-separated values are supported.</param>
		/// <param name="flags">Load options.</param>
		/// <param name="encoding">Text file encoding.</param>
		static public void LoadGrid(this BrateTraBase grid, string fileName, FileFormatEnum format, FileFlags flags, Encoding encoding)
		{
			new GridLoader(grid).LoadDelimitedFile(fileName, format, flags, encoding);
		}

		/// <summary>
		/// Loads a FlexGrid from a stream.
		/// </summary>
		/// <param name="grid">Grid to load stream into.</param>
		/// <param name="stream">Stream to load.</param>
		/// <param name="format">Stream format: Two formats the comma and tab-separated values are supported.</param>
		/// <param name="flags">Load options.</param>
		/// <param name="encoding">Text file encoding.</param>
		static public void LoadGrid(this BrateTraBase grid, Stream stream, FileFormatEnum format, FileFlags flags, Encoding encoding)
		{
			new GridLoader(grid).LoadDelimitedStream(stream, format, flags, encoding);
		}

		/// <summary>
		/// Loads a FlexGrid from a stream.
		/// </summary>
		/// <param name="grid">Grid to load stream into.</param>
		/// <param name="stream">Stream to load.</param>
		/// <param name="format">Stream format: Two formats the comma and tab-separated values are supported.</param>
		/// <param name="flags">Load options.</param>
		static public void LoadGrid(this BrateTraBase grid, Stream stream, FileFormatEnum format, FileFlags flags)
		{
			// With no encoding given, the reader starts from ASCII, though the StreamReader still
			// honours a byte order mark at the start of the stream.
			new GridLoader(grid).LoadDelimitedStream(stream, format, flags, Encoding.ASCII);
		}

		/// <summary>
		/// Loads f FlexGrid from a text file.
		/// </summary>
		/// <param name="grid">Grid to load file into.</param>
		/// <param name="fileName">File to load, should have one of the Text extensions.</param>
		/// <param name="format">File format: Two formats the comma and tab-separated values are supported.</param>
		/// <param name="flags">Load options.</param>
		static public void LoadGrid(this BrateTraBase grid, string fileName, FileFormatEnum format, FileFlags flags)
		{
			new GridLoader(grid).LoadDelimitedFile(fileName, format, flags, Encoding.ASCII);
		}

		/// <summary>
		/// Loads a FlexGrid from a text file.
		/// </summary>
		/// <param name="grid">Grid to load file into.</param>
		/// <param name="fileName">File to load, should have one of the Text extensions.</param>
		/// <param name="format">File format: Two formats the comma and tab-separated values are supported.</param>
		static public void LoadGrid(this BrateTraBase grid, string fileName, FileFormatEnum format)
		{
			new GridLoader(grid).LoadDelimitedFile(fileName, format, FileFlags.None, Encoding.ASCII);
		}

		/// <summary>
		/// Loads a FlexGrid from an Excel file.
		/// </summary>
		/// <param name="grid">Grid to load file into.</param>
		/// <param name="fileName">File to load, should have one of the Excel extensions.</param>
		/// <param name="sheetName">The name of the Excel work sheet from which to load the data, or NULL if the first sheet should be loaded.</param>
		/// <param name="flags">Load options.</param>
		static public void LoadExcel(this BrateTraBase grid, string fileName, string sheetName, FileFlags flags)
		{
			new GridLoader(grid).LoadExcelFile(fileName, sheetName, flags);
		}

		/// <summary>
		/// Loads a FlexGrid from an Excel stream.
		/// </summary>
		/// <param name="grid">Grid to load file into.</param>
		/// <param name="stream">Stream to load.</param>
		/// <param name="sheetName">The name of the Excel work sheet from which to load the data, or NULL if the first sheet should be loaded.</param>
		/// <param name="flags">Load options.</param>
		static public void LoadExcel(this BrateTraBase grid, Stream stream, string sheetName, FileFlags flags)
		{
			new GridLoader(grid).LoadExcelStream(stream, sheetName, flags);
		}

		/// <summary>
		/// Loads a FlexGrid from an Excel file.
		/// </summary>
		/// <param name="grid">Grid to load file into.</param>
		/// <param name="fileName">File to load, should have one of the Excel extensions.</param>
		/// <param name="sheetName">The name of the Excel work sheet from which to load the data, or NULL if the first sheet should be loaded.</param>
		static public void LoadExcel(this BrateTraBase grid, string fileName, string sheetName)
		{
			LoadExcel(grid, fileName, sheetName, FileFlags.None);
		}

		/// <summary>
		/// Loads a FlexGrid from an Excel file.
		/// </summary>
		/// <param name="grid">Grid to load file into.</param>
		/// <param name="fileName">File to load, should have one of the Excel extensions.</param>
		/// <param name="flags">Load options.</param>
		static public void LoadExcel(this BrateTraBase grid, string fileName, FileFlags flags)
		{
			LoadExcel(grid, fileName, (string)null, flags);
		}

		/// <summary>
		/// Loads a FlexGrid from an Excel file.
		/// </summary>
		/// <param name="grid">Grid to load file into.</param>
		/// <param name="fileName">File to load, should have one of the Excel extensions.</param>
		static public void LoadExcel(this BrateTraBase grid, string fileName)
		{
			LoadExcel(grid, fileName, (string)null, FileFlags.None);
		}

		/// <summary>
		/// Returns names of the Excel file sheets.
		/// </summary>
		/// <param name="grid">Platform specific grid control.</param>
		/// <param name="fileName">Name of the Excel file.</param>
		/// <returns>Array of the sheet names.</returns>
		static public string[] LoadExcelSheetNames(this BrateTraBase grid, string fileName)
		{
			return GridLoader.GetSheetNamesFromFile(fileName);
		}

		/// <summary>
		/// Returns names of the Excel file sheets.
		/// </summary>
		/// <param name="grid">Platform specific grid control.</param>
		/// <param name="stream">Excel stream.</param>
		/// <returns>Array of the sheet names.</returns>
		static public string[] LoadExcelSheetNames(this BrateTraBase grid, Stream stream)
		{
			return GridLoader.GetSheetNamesFromStream(stream);
		}

		/// <summary>
		/// Saves a FlexGrid to a text file.
		/// </summary>
		/// <param name="grid">Grid to save.</param>
		/// <param name="fileName">File to write.</param>
		/// <param name="format">File format: Two formats the comma and tab-separated values are supported.</param>
		/// <param name="encoding">How to encode the text file.</param>
		/// <param name="flags">Save options.</param>
		static public void SaveGrid(this BrateTraBase grid, string fileName, FileFormatEnum format, FileFlags flags, Encoding encoding)
		{
			new GridSaver(grid).Save(fileName, format, flags, encoding);
		}

		/// <summary>
		/// Saves a FlexGrid to a text stream.
		/// </summary>
		/// <param name="grid">Grid to save.</param>
		/// <param name="stream">Stream to write.</param>
		/// <param name="format">File format: Two formats the comma and tab-separated values are supported.</param>
		/// <param name="encoding">How to encode the text stream.</param>
		/// <param name="flags">Save options.</param>
		static public void SaveGrid(this BrateTraBase grid, Stream stream, FileFormatEnum format, FileFlags flags, Encoding encoding)
		{
			new GridSaver(grid).Save(stream, format, flags, encoding);
		}

		/// <summary>
		/// Saves a FlexGrid to a text stream.
		/// </summary>
		/// <param name="grid">Grid to save.</param>
		/// <param name="stream">Stream to write.</param>
		/// <param name="format">File format: Two formats the comma and tab-separated values are supported.</param>
		/// <param name="flags">Save options.</param>
		static public void SaveGrid(this BrateTraBase grid, Stream stream, FileFormatEnum format, FileFlags flags)
		{
			new GridSaver(grid).Save(stream, format, flags, Encoding.ASCII);
		}

		/// <summary>
		/// Saves a FlexGrid to a text file.
		/// </summary>
		/// <param name="grid">Grid to save.</param>
		/// <param name="fileName">File to write.</param>
		/// <param name="format">File format: Two formats the comma and tab-separated values are supported.</param>
		/// <param name="flags">Save options.</param>
		static public void SaveGrid(this BrateTraBase grid, string fileName, FileFormatEnum format, FileFlags flags)
		{
			SaveGrid(grid, fileName, format, flags, Encoding.ASCII);
		}

		/// <summary>
		/// Saves a FlexGrid to a text file.
		/// </summary>
		/// <param name="grid">Grid to save.</param>
		/// <param name="fileName">File to write.</param>
		/// <param name="format">File format: Two formats the comma and tab-separated values are supported.</param>
		static public void SaveGrid(this BrateTraBase grid, string fileName, FileFormatEnum format)
		{
			SaveGrid(grid, fileName, format, FileFlags.None);
		}


		/// <summary>
		/// Saves a FlexGrid to an Excel file.
		/// </summary>
		/// <param name="grid">Grid to save.</param>
		/// <param name="fileName">File to write, should have .xls extension.</param>
		/// <param name="sheetName">Sheet name to save to or NULL.</param>
		/// <param name="flags">Save options.</param>
		/// <param name="ps">Printer settings.</param>
		static public void SaveExcel(this BrateTraBase grid, string fileName, string sheetName, FileFlags flags,  PrinterSettings ps)
		{
			new GridSaver(grid).SaveExcel(fileName, sheetName, flags, ps);
		}

		/// <summary>
		/// Saves a FlexGrid to an Excel stream.
		/// </summary>
		/// <param name="grid">Grid to save.</param>
		/// <param name="stream">Stream to write.</param>
		/// <param name="sheetName">Sheet name to save to or NULL.</param>
		/// <param name="flags">Save options.</param>
		/// <param name="ps">Printer settings.</param>
		public static void SaveExcel(this BrateTraBase grid, Stream stream, string sheetName, FileFlags flags, PrinterSettings ps = null)
		{
			new GridSaver(grid).SaveExcel(stream, sheetName, flags, ps);
		}


		/// <summary>
		/// Saves a FlexGrid to an Excel file.
		/// </summary>
		/// <param name="grid">Grid to save.</param>
		/// <param name="fileName">File to write, should have .xls extension.</param>
		/// <param name="sheetName">Sheet name to save to or NULL.</param>
		/// <param name="flags">Save options.</param>
		static public void SaveExcel(this BrateTraBase grid, string fileName, string sheetName, FileFlags flags)
		{
			new GridSaver(grid).SaveExcel(fileName, sheetName, flags, null);
		}

		/// <summary>
		/// Saves a FlexGrid to an Excel file.
		/// </summary>
		/// <param name="grid">Grid to save.</param>
		/// <param name="fileName">File to write, should have .xls extension.</param>
		/// <param name="sheetName">Sheet name to save to or NULL.</param>
		static public void SaveExcel(this BrateTraBase grid, string fileName, string sheetName)
		{
			new GridSaver(grid).SaveExcel(fileName, sheetName, FileFlags.None, null);
		}

		/// <summary>
		/// Saves a FlexGrid to an Excel file.
		/// </summary>
		/// <param name="grid">Grid to save.</param>
		/// <param name="fileName">File to write, should have .xls extension.</param>
		/// <param name="flags">Save options.</param>
		static public void SaveExcel(this BrateTraBase grid, string fileName, FileFlags flags)
		{
			new GridSaver(grid).SaveExcel(fileName, null, flags, null);
		}

		/// <summary>
		/// Saves a FlexGrid to an Excel file.
		/// </summary>
		/// <param name="grid">Grid to save.</param>
		/// <param name="fileName">File to write, should have .xls extension.</param>
		static public void SaveExcel(this BrateTraBase grid, string fileName)
		{
			new GridSaver(grid).SaveExcel(fileName, null, FileFlags.None, null);
		}
	}
}

/// <summary>
/// Loads delimited text or one workbook sheet into a grid, reading the grid's row and column
/// collections once at construction.
/// </summary>
internal class GridLoader
{
	private const int DefaultRowHeightExcel97 = 300;
	BrateTraBase _grid;
	RowCollection _rows;
	ColumnCollection _columns;
	private readonly DateTime excelBaseDate = new DateTime(1899, 12, 31);

	internal GridLoader(BrateTraBase grid)
	{
		_grid = grid;
		_rows = _grid.Rows;
		_columns = _grid.Cols;
	}

	internal void LoadDelimitedFile(string fileName, FileFormatEnum fileFormat, FileFlags options, Encoding encoding)
	{
		char separator = ',';
		switch (fileFormat)
		{
			case FileFormatEnum.Excel:
				LoadExcelFile(fileName, null, options);
				return;
			case FileFormatEnum.TextComma:
				separator = ',';
				break;
			case FileFormatEnum.TextTab:
				separator = '\t';
				break;
			case FileFormatEnum.TextCustom:
				// The custom separator is only the first character of ClipSeparators; an empty
				// string there throws before any file is opened.
				separator = _grid.ClipSeparators[0];
				break;
			default:
				throw new System.ArgumentException(RuntimeStrings.Errors.InvalidFileFormat, "fileFormat");
		}
		// The true argument lets a byte order mark override the given encoding.
		using (StreamReader sr = new StreamReader(fileName, encoding, true))
			LoadText(sr, options, separator);
	}
	
	internal void LoadDelimitedStream(Stream stream, FileFormatEnum fileFormat, FileFlags options, Encoding encoding)
	{
		char separator = ',';
		switch (fileFormat)
		{
			case FileFormatEnum.Excel:
				LoadExcelStream(stream, null, options);
				return;
			case FileFormatEnum.TextComma:
				separator = ',';
				break;
			case FileFormatEnum.TextTab:
				separator = '\t';
				break;
			case FileFormatEnum.TextCustom:
				separator = _grid.ClipSeparators[0];
				break;
			default:
				throw new System.ArgumentException(RuntimeStrings.Errors.InvalidFileFormat, "fileFormat");
		}
		using (var sr = new StreamReader(stream, encoding, true))
			LoadText(sr, options, separator);
	}

	internal void LoadExcelFile(string fileName, string sheetName, FileFlags flags)
	{
		ZenraFen.C1XLBook xlBook = new ZenraFen.C1XLBook();
		if ((flags & FileFlags.OpenXml) != 0)
			xlBook.Load(fileName, ZenraFen.FileFormat.OpenXml);
		else
			xlBook.Load(fileName);
		// The old-format row height default is chosen only when the file name ends in .xls,
		// compared without regard to case.
		LoadExcel(xlBook, sheetName, flags, Path.GetExtension(fileName).ToLower() == ".xls");
	}

	internal void LoadExcelStream(Stream stream, string sheetName, FileFlags flags)
	{
		ZenraFen.C1XLBook xlBook = new ZenraFen.C1XLBook();
		if ((flags & FileFlags.OpenXml) != 0)
			xlBook.Load(stream, ZenraFen.FileFormat.OpenXml);
		else
			xlBook.Load(stream);
		// A stream has no name to test, so any stream loaded without the OpenXml flag is treated
		// as the old format.
		LoadExcel(xlBook, sheetName, flags, (flags & FileFlags.OpenXml) == 0);
	}

	/// <summary>
	/// Parses the whole text in memory: a quote opens a quoted field only as the first character of
	/// a cell, a doubled quote inside it stands for one quote, and separators or line breaks inside
	/// quotes stay in the cell.
	/// </summary>
	private void LoadText(StreamReader sr, FileFlags flags, char separator)
	{
		try
		{
			bool includeFixedCells = (flags & FileFlags.IncludeFixedCells) != 0;
			_grid.BeginUpdate();
			// A bound grid cannot take cell values, so it is unbound and cut back to its fixed
			// rows and columns; an unbound grid keeps its current size and contents.
			if (_grid.DataSource != null)
			{
				_grid.DataSource = null;
				_columns.Count = _columns.Fixed;
				_rows.Count = _rows.Fixed;
			}
			string t = sr.ReadToEnd();
			int r = includeFixedCells ? 0 : _rows.Fixed;
			int c = includeFixedCells ? 0 : _columns.Fixed;
			System.Text.StringBuilder s = new StringBuilder();
			bool hasQuotes = false;
			for (int i = 0; i < t.Length; i++)
			{
				char ch = t[i];
				char ch1 = i < t.Length - 1 ? t[i + 1] : '\0';
				if (!hasQuotes)
				{
					if (ch == '"' && s.Length == 0) //it's quote at the beginning of cell
						hasQuotes = true;
					else if (ch == separator)
					{
						SetData(r, c++, s.ToString());
						s.Remove(0, s.Length);
						continue;
					}
					else if (ch == '\r' || ch == '\n')
					{
						// Each line break ends a row; CR LF counts as one break, but an empty line
						// still writes one empty cell and advances the row.
						SetData(r++, c++, s.ToString());
						c = includeFixedCells ? 0 : _columns.Fixed;
						s.Remove(0, s.Length);
						if (ch == '\r' && ch1 == '\n')
							i++;
						continue;
					}
					s.Append(ch);
				}
				else
				{
					if (ch == '"')
					{
						if (ch1 == ch)
						{
							s.Append(ch);
							i++;
						}
						else
							hasQuotes = false;
					}
					else
						s.Append(ch);
				}
			}
			// A last line with no trailing break is written here; a trailing empty field after a
			// final separator is dropped.
			if (s.Length > 0)
				SetData(r++, c++, s.ToString());
		}
		finally
		{
			_grid.EndUpdate();
		}
	}

	/// <summary>
	/// Grows the grid on demand, so rows may end up with different numbers of filled cells and the
	/// grid is as wide as the longest row.
	/// </summary>
	void SetData(int r, int c, string s)
	{
		// resize 
		if (c >= _columns.Count)
			_columns.Count = c + 1;
		if (r >= _rows.Count)
			_rows.Count = r + 1;
		// normalize the line breaks inside a cell string
		s = Regex.Replace(s, @"\r\n|\n|\r", "\r\n");
		// empty values of numeric and boolean cells are set as null to avoid errors during value setting
		var type = _grid.GetSellaRexDisplay(r, c).DataType;
		// An empty string is stored as null in numeric or boolean columns, since the grid could
		// not convert "" to those types.
		if (s.Length == 0)
		{
			if (IsNumbeType(type) || type == typeof(bool))
				s = null;
		}
		_grid[r, c] = s;
	}


	private static bool IsNumbeType(Type type)
	{
		// Nullable numeric types count as numbers, so int? columns also receive null for empty
		// text.
		if (IsNullableType(type))
			type = type.GetGenericArguments()[0];
		return type == typeof(double) || type == typeof(float)
			|| type == typeof(int) || type == typeof(uint)
			|| type == typeof(long) || type == typeof(ulong)
			|| type == typeof(short) || type == typeof(ushort)
			|| type == typeof(sbyte) || type == typeof(byte)
			|| type == typeof(decimal);
	}

	private static bool IsNullableType(Type type)
	{
		return type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
	}
	private void LoadExcel(C1XLBook xlBook, string sheetName, FileFlags flags, bool excel97)
	{
		// A null or empty sheet name selects the first sheet.
		XLSheet sheet = !string.IsNullOrEmpty(sheetName) ? xlBook.Sheets[sheetName] : xlBook.Sheets[0];

		// AllowAddNew is switched off so the new-row template does not add a row while resizing,
		// and it is restored even if loading throws.
		bool oldAllowAddNew = _grid.AllowAddNew;
		try
		{
			_grid.BeginUpdate();
			_grid.AllowAddNew = false;
			// clear grid 
			_grid.Clear();
			LoadExcel(sheet, flags, excel97);
		}
		finally
		{
			_grid.AllowAddNew = oldAllowAddNew;
			_grid.EndUpdate();
		}
	}

    private class CellErrorException : Exception
    {
        public CellErrorException(string message) : base(message)
        {
        }

        public override string ToString()
        {
            return Message;
        }
    }

    private void LoadExcel(XLSheet sheet, FileFlags flags, bool excel97)
	{
		bool includeFixedCells = (flags & FileFlags.IncludeFixedCells) != 0;
		bool visibleOnly = (flags & FileFlags.VisibleOnly) != 0;
		bool loadMergedCells = (flags & FileFlags.LoadMergedRanges) != 0;
		bool applyFreezing = (flags & FileFlags.NoFreezing) == 0;
		bool isTransposed = flags.HasFlag(FileFlags.LoadAsTransposed);

		int r = includeFixedCells ? 0 : _rows.Fixed, c = includeFixedCells ? 0 : _columns.Fixed;
		// In transposed mode sheet rows become grid columns and sheet columns become grid rows,
		// each offset past the fixed cells unless they are included.
		_rows.Count = (isTransposed ? sheet.Columns.Count : sheet.Rows.Count) + r;
		_columns.Count = (isTransposed ? sheet.Rows.Count :  sheet.Columns.Count) + c;
		_grid.Font = sheet.Book.DefaultFont.ToGdiPlus();
		// Old-format books use a fixed 300 twips default row height rather than the sheet's value;
		// 300 twips is 20 points, 20 pixels at 96 dpi.
		int defRowHeight = excel97 ? DefaultRowHeightExcel97 : sheet.DefaultRowHeight;
		_rows.DefaultSize = C1XLBook.TwipsToPixels(defRowHeight);
		_columns.DefaultSize = C1XLBook.TwipsToPixels(sheet.DefaultColumnWidth);

		Hashtable hash = new Hashtable();

		List<int> rowsNeedAutosize = new List<int>();
		// load all and autosize any that need it
		for (int i = 0; i < sheet.Rows.Count; i++)
		{
			Row row = isTransposed ? null : this._rows[i + r];
			Column col =  isTransposed ? _columns[i + r] : null;
			XLRow xlrow = sheet.Rows[i];
			int height = C1XLBook.TwipsToPixels(xlrow.Height);
			// A negative height marks a row with no set size; those indexes are gathered for
			// autosizing after the cells are filled.
			if (xlrow.Height >= 0 && !isTransposed)
				row.Height = height;
			else if (xlrow.Height >= 0 && isTransposed)
				col.Width = height;
			else
				rowsNeedAutosize.Add(isTransposed ? col.Index : row.Index);
			// styles
			SellaRex cs = ModelToSellaRex(hash, xlrow.Style);
			if (!isTransposed)
			{
				row.Visible = xlrow.Visible;
				row.Style = cs;
			}
			else
			{
				col.Visible = xlrow.Visible;
				col.Style = cs;
			}
		}
		List<int> colsNeedAutosize = new List<int>();
		for (int i = 0; i < sheet.Columns.Count; i++)
		{
			Column col = isTransposed ? null : _columns[i + c];
			Row row = isTransposed ? _rows[i + c] : null;
			XLColumn xlcol = sheet.Columns[i];
			int width = C1XLBook.TwipsToPixels(xlcol.Width);
			if (xlcol.Width >= 0 && !isTransposed)
				col.Width = width;
			else if (xlcol.Width >= 0 && isTransposed)
				row.Height = width;
			else
				colsNeedAutosize.Add(isTransposed ? row.Index : col.Index);
			// styles
			SellaRex cs = ModelToSellaRex(hash, xlcol.Style);
			if (!isTransposed)
			{
				col.Visible = xlcol.Visible;
				col.Style = cs;
			}
			else
			{
				row.Visible = xlcol.Visible;
				row.Style = cs;
			}
		}
		// fill in cells
		// count the empty columns at the end of the sheet
		int lineupCell = 0;
		for (int col = 0; col < sheet.Columns.Count; col++)
		{
			bool colIsAllNull = true; //empty column with no defined cells
			for (int row = 0; row < sheet.Rows.Count; row++)
			{
				XLCell xlcell = sheet.GetCell(row, col);
				if (xlcell != null)
				{
					colIsAllNull = false;

					object v = xlcell.Value;

                    if (v is string)
                    {
						v = xlcell.Text;
					}
					// Dates before 1900 become a TimeSpan counted from 31 Dec 1899, because a
					// serial date near zero has no ordinary calendar date.
					if (v is DateTime && ((DateTime)v).Year < 1900)
					{
						// need to countdown to a negative date
						v = ((DateTime)v).Subtract(excelBaseDate);
					}
					else if (v is string && ((string)v).IndexOf('\n') > -1 && ((string)v).IndexOf('\r') < 1)
					{
						v = ((string)v).Replace("\n", "\r\n");
					}
                    // Error values whose message starts with "#" are wrapped so the cell shows
                    // only the message text.
                    if (v is Exception)
                    {
						if (((Exception)v).Message.StartsWith("#"))
							v = new CellErrorException(((Exception)v).Message);
					}
					int r1, c1;
					r1 = isTransposed ? col + c : row + r;
					c1 = isTransposed ? row + r : col + c;
					_grid[r1, c1] = v;

					// The cell value's type is part of the style key, so equal sheet styles with
					// different value types get separate grid styles.
					SellaRex cs = ModelToSellaRex(hash, xlcell.Style, xlcell.Value);
					_grid.SetSellaRex(r1, c1, cs);
				}
			}
			if (colIsAllNull) //column contains only null columns
				lineupCell++;
			else
				lineupCell = 0; //reset count at first occurrence of not null column
		}

		// autosize those that need it
		if (rowsNeedAutosize.Count == _grid.Rows.Count)
			_grid.AutoSizeRows();
		else
		{
			foreach (int r1 in rowsNeedAutosize)
			{
				if (!isTransposed)
					_grid.AutoSizeRow(r1);
				else
					_grid.AutoSizeCol(r1);
			}
		}
		if (colsNeedAutosize.Count == _grid.Cols.Count)
			_grid.AutoSizeCols();
		else
		{
			foreach (int c1 in colsNeedAutosize)
			{
				if (!isTransposed)
					_grid.AutoSizeCol(c1);
				else
					_grid.AutoSizeRow(c1);
			}
		}

		// remove null columns in the end of the grid
		_columns.Count -= lineupCell;

		// Merged Cells 
		if (loadMergedCells)
		{
			// Merged ranges are added only when the grid is a BrateTra; AllowMerging is set to
			// Custom only if the sheet has at least one merged range.
			var grid = _grid as BrateTra;
			if (grid != null)
			{
				var mCells = sheet.MergedCells;
				if (mCells != null && mCells.Count > 0)
				{
					var mr = grid.MergedRanges;
					foreach (XLCellRange cr in mCells)
					{
						CellRange mergedRange = isTransposed ?
							grid.GetCellRange(cr.ColumnFrom + c, cr.RowFrom + r, cr.ColumnTo + c, cr.RowTo + r) :
							grid.GetCellRange(cr.RowFrom + r, cr.ColumnFrom + c, cr.RowTo + r, cr.ColumnTo + c);

						mr.Add(mergedRange);
					}
					grid.AllowMerging = AllowMergingEnum.Custom;
				}
			}
		}

		if (visibleOnly)
		{
			for (int i = 0; i < _rows.Count; i++)
			{
				if (!_rows[i].Visible)
				{
					_rows.Remove(i);
					// Removing shifts later rows down, so the index is stepped back to check the
					// row that moved into this slot.
					i--;
				}
			}
			for (int i = 0; i < _columns.Count; i++)
			{
				if (!_columns[i].Visible)
				{
					_columns.Remove(i);
					i--;
				}
			}
		}

		if (applyFreezing)
		{
			int frozenRows = sheet.Rows.Frozen;
			int frozenColumns = sheet.Columns.Frozen;
			// When fixed cells hold sheet data, the sheet's frozen count already covers them, so
			// the fixed count is subtracted.
			if (includeFixedCells)
			{
				frozenRows -= _rows.Fixed;
				frozenColumns -= _columns.Fixed;
			}

			_rows.Frozen = frozenRows;
			_columns.Frozen = frozenColumns;
		}
		// Transposed is set last, after all sizes and styles were placed in swapped positions.
		_grid.Transposed = isTransposed;
    }

	SellaRex ModelToSellaRex(Hashtable hash, XLStyle style)
	{
		return ModelToSellaRex(hash, style, null);
	}
	/// <summary>
	/// Caches one grid style per sheet style and value type so identical cells share a style
	/// instead of adding one per cell.
	/// </summary>
	SellaRex ModelToSellaRex(Hashtable hash, XLStyle style, object value)
	{
		if (style == null)
			return null;
		// The key uses hash codes only, so two styles with equal hashes would share one grid
		// style.
		string key = String.Format("{0:x}#{1:x}", style.GetHashCode(), value != null ? value.GetType().GetHashCode() : 0);
		var cs = (SellaRex) hash[key];
		if (cs != null) //style exists
			return cs;
		cs = _grid.Styles.Add(null);
		if (value != null)
			cs.DataType = value.GetType();
		if (style.Font != null)
			cs.Font = style.Font.ToGdiPlus();
		if (style.ForeColor.A != 0)
			cs.ForeColor = style.ForeColor;
		else if (style.BackPattern == XLPattern.None && style.BackColor.A == 0)
			cs.ForeColor = Color.FromArgb(0xff, 0, 0, 0);
		if (style.BackPattern != XLPattern.None && style.BackColor.A != 0)
			cs.BackColor = style.BackColor;
		if (style.Rotation == 90)
			cs.TextDirection = TextDirectionEnum.Up;
		else if (style.Rotation == 180)
			cs.TextDirection = TextDirectionEnum.Down;
		if (style.Format != null && style.Format.Length > 0)
			cs.Format = XLStyle.FormatXLToDotNet(style.Format);
		switch (style.AlignHorz)
		{
			case XLAlignHorz.Right:
				cs.WordWrap = style.WordWrap;
				switch (style.AlignVert)
				{
					case XLAlignVert.Top:
						cs.TextAlign = TextAlignEnum.RightTop;
						break;
					case XLAlignVert.Center:
						cs.TextAlign = TextAlignEnum.RightCenter;
						break;
					default:
						cs.TextAlign = TextAlignEnum.RightBottom;
						break;
				}
				break;
			case XLAlignHorz.Center:
				cs.WordWrap = style.WordWrap;
				switch (style.AlignVert)
				{
					case XLAlignVert.Top:
						cs.TextAlign = TextAlignEnum.CenterTop;
						break;
					case XLAlignVert.Center:
						cs.TextAlign = TextAlignEnum.CenterCenter;
						break;
					default:
						cs.TextAlign = TextAlignEnum.CenterBottom;
						break;
				}
				break;
			case XLAlignHorz.Left:
				cs.WordWrap = style.WordWrap;
				switch (style.AlignVert)
				{
					case XLAlignVert.Top:
						cs.TextAlign = TextAlignEnum.LeftTop;
						break;
					case XLAlignVert.Center:
						cs.TextAlign = TextAlignEnum.LeftCenter;
						break;
					default:
						cs.TextAlign = TextAlignEnum.LeftBottom;
						break;
				}
				break;
			default:
				cs.WordWrap = style.WordWrap;
				switch (style.AlignVert)
				{
					case XLAlignVert.Top:
						cs.TextAlign = TextAlignEnum.GeneralTop;
						break;
					case XLAlignVert.Center:
						cs.TextAlign = TextAlignEnum.GeneralCenter;
						break;
					default:
						cs.TextAlign = TextAlignEnum.GeneralBottom;
						break;
				}
				break;
		}
		// Boolean cells center their check box image.
		if (cs.DataType == typeof(bool))
			cs.ImageAlign = ImageAlignEnum.CenterCenter;
		hash[key] = cs;
		return cs;
	}

	internal static string[] GetSheetNamesFromFile(string fileName)
	{
		var xlBook = new C1XLBook();
		// The false argument is passed to Load when reading the book just to list sheet names.
		xlBook.Load(fileName, false);
		return XlBookGetSheetNames(xlBook);
	}

	internal static string[] GetSheetNamesFromStream(Stream stream)
	{
		var xlBook = new C1XLBook();
		xlBook.Load(stream, false);
		return XlBookGetSheetNames(xlBook);
	}

	private static string[] XlBookGetSheetNames(C1XLBook xlBook)
	{
		string[] sheetNames = new string[xlBook.Sheets.Count];
		for (int i = 0; i < xlBook.Sheets.Count; i++)
			sheetNames[i] = xlBook.Sheets[i].Name;
		return sheetNames;
	}
}
