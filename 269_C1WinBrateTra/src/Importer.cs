/*
 * Fills a grid from delimited text or from one sheet of a workbook. LoadGrid picks a separator
 * from the format, or hands the Excel format to LoadGridExcel. For text, LoadGridText reads the
 * whole input and splits it into cells, and LoadCellText writes each cell and grows the grid when
 * needed. LoadGridExcel opens the workbook, picks a sheet and clears the grid, then LoadSheet
 * copies sizes, visibility, values, styles, merged ranges and frozen counts. StyleFromExcel turns
 * workbook styles into grid styles and caches them per sheet, and every load runs inside
 * BeginUpdate/EndUpdate.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Windows.Forms;
using C1.ZenraFen;

namespace C1.Win.BrateTra
{
	internal class Importer
	{
		/// <summary>
		/// Default .xls row height in twips, used by LoadSheet instead of the sheet's own default
		/// row height when the source is treated as .xls.
		/// </summary>
		const int
			c_xlsDefaultRowHeightTwips = 300;

		const string
			c_excelLicenseKey = "YOUR_EXCEL_LICENSE_KEY";

		private BrateTraBase
			_grid;
		private RowCollection
			_rows;
		private ColumnCollection
			_cols;

		/// <summary>
		/// Caches the grid's row and column collections, which all load methods share.
		/// </summary>
		internal Importer(BrateTraBase grid)
		{
			_grid = grid;
			_rows = _grid.Rows;
			_cols = _grid.Cols;
		}

		internal void LoadGrid(string fileName, FileFormatEnum fileFormat, FileFlags flags, System.Text.Encoding encoding)
		{
			char
				sepCell = ',';

			switch(fileFormat)
			{
			case FileFormatEnum.Excel:
				LoadGridExcel(fileName, null, flags);
				return;
			case FileFormatEnum.TextComma:
				sepCell = ',';
				break;
			case FileFormatEnum.TextTab:
				sepCell = '\t';
				break;
			case FileFormatEnum.TextCustom:
				// TextCustom uses only the first character of the grid's ClipSeparators.
				sepCell = _grid.ClipSeparators[0];
				break;
			default:
				throw new ArgumentException(RuntimeStrings.Errors.InvalidFileFormat, "fileFormat");
			}

			StreamReader 
				sr = new StreamReader(fileName, encoding, true);
			using(sr)
			{
				LoadGridText(sr, flags, sepCell);
			}

		}

		internal void LoadGrid(Stream stream, FileFormatEnum fileFormat, FileFlags flags, System.Text.Encoding encoding)
		{
			char
				sepCell = ',';

			switch(fileFormat)
			{
			case FileFormatEnum.Excel:
				LoadGridExcel(stream, null, flags);
				return;
			case FileFormatEnum.TextComma:
				sepCell = ',';
				break;
			case FileFormatEnum.TextTab:
				sepCell = '\t';
				break;
			case FileFormatEnum.TextCustom:
				sepCell = _grid.ClipSeparators[0];
				break;
			default:
				throw new ArgumentException(RuntimeStrings.Errors.InvalidFileFormat, "fileFormat");
			}

			StreamReader
				sr = new StreamReader(stream, encoding, true);
			// Disposing the reader also closes the caller's stream.
			using(sr)
			{
				LoadGridText(sr, flags, sepCell);
			}

		}


		internal void LoadGridExcel(string fileName, string sheetName, FileFlags flags)
		{
			C1XLBook 
				xlb = new C1XLBook(c_excelLicenseKey);
			if((flags & FileFlags.OpenXml) != 0)
			{
				xlb.Load(fileName, FileFormat.OpenXml);
			}
			else
			{
				xlb.Load(fileName);
			}
			// A null or empty sheet name selects the first sheet.
			XLSheet 
				sheet = 
					sheetName != null && sheetName.Length > 0
						? xlb.Sheets[sheetName]
						: xlb.Sheets[0];

			bool 
				allowAddNew = _grid.AllowAddNew;
			try
			{
				_grid.BeginUpdate();
				// AllowAddNew is off while loading and is restored in finally, even if LoadSheet
				// throws.
				_grid.AllowAddNew = false;
				_grid.Clear();
				// The .xls default row height applies only when the file extension is .xls, in any
				// letter case.
				LoadSheet(sheet, flags, Path.GetExtension(fileName).ToLower() == ".xls");
			}
			finally
			{
				_grid.AllowAddNew = allowAddNew;
				_grid.EndUpdate();
			}
		}

		internal void LoadGridExcel(Stream stream, string sheetName, FileFlags flags)
		{
			C1XLBook
				xlb = new C1XLBook(c_excelLicenseKey);

			if((flags & FileFlags.OpenXml) != 0)
			{
				xlb.Load(stream, FileFormat.OpenXml);
			}
			else
			{
				xlb.Load(stream);
			}


			XLSheet
				sheet =
					sheetName != null && sheetName.Length > 0
					? xlb.Sheets[sheetName]
					: xlb.Sheets[0];

			bool
				allowAddNew = _grid.AllowAddNew;
			try
			{
				_grid.BeginUpdate();
				_grid.AllowAddNew = false;
				_grid.Clear();
				// A stream has no extension, so it counts as .xls unless the OpenXml flag is set.
				LoadSheet(sheet, flags, (flags & FileFlags.OpenXml) == 0);
			}
			finally
			{
				_grid.AllowAddNew = allowAddNew;
				_grid.EndUpdate();
			}
		}

		private void LoadGridText(StreamReader sr, FileFlags flags, char sepCell)
		{
			try
			{
				_grid.BeginUpdate();

				// A bound grid is unbound and cut back to its fixed rows and columns before text
				// is written. An unbound grid is not cleared, and its size only grows.
				if(_grid.DataSource != null)
				{
					_grid.DataSource = null;
					_cols.Count = _cols.Fixed;
					_rows.Count = _rows.Fixed;
				}

				string 
					content = sr.ReadToEnd();
				bool 
					fixedCells = (flags & FileFlags.IncludeFixedCells) != 0;
				// Without IncludeFixedCells, the first text cell goes to the first non-fixed row
				// and column.
				int 
					row = fixedCells ? 0 : _rows.Fixed,
					col = fixedCells ? 0 : _cols.Fixed;
				StringBuilder 
					sb = new StringBuilder();
				bool 
					quote = false;
				for(int i = 0; i < content.Length; i++)
				{
					char 
						c1 = content[i],
						c2 = i < content.Length-1 ? content[i+1] : '\0';
					
					// A quote opens a quoted field only as the first character of a cell. Inside
					// quotes, separators and line breaks are kept as text, and a doubled quote
					// gives one quote, so "a""b" loads as a"b.
					if(!quote)
					{
						// normal input
						if(c1 == '"' && sb.Length == 0)
						{
							// quote starts
							quote = true;
						}
						else if(c1 == sepCell)
						{
							// next column
							LoadCellText(row, col++, sb.ToString());
							sb.Remove(0, sb.Length);
						}
						else if(c1 == '\r' || c1 == '\n')
						{
							// next row
							LoadCellText(row++, col++, sb.ToString());
							col = fixedCells ? 0 : _cols.Fixed;
							sb.Remove(0, sb.Length);
							// Skipping the \n after \r counts CRLF as one row break, not two.
							if(c1 == '\r' && c2 == '\n')
							{
								// skip second eol-char
								++i;
							}
						}
						else
						{
							sb.Append(c1);
						}
					}
					else
					{
						// quote content
						if(c1 == '"')
						{
							if(c2 == c1)
							{
								// real quote
								sb.Append(c1);
								++i;
							}
							else
							{
								// quote ends
								quote = false;
							}
						}
						else
						{
							sb.Append(c1);
						}
					}
				}

				// Writes a last cell that has no line break after it. An empty field at the very
				// end of the input is not written.
				if(sb.Length > 0)
				{
					LoadCellText(row++, col++, sb.ToString());
				}
			}
			finally
			{
				_grid.EndUpdate();
			}
		}

		private void LoadCellText(int row, int col, string cell)
		{
			// ensure row&col count
			if(col >= _cols.Count) _cols.Count = col+1;
			if(row >= _rows.Count) _rows.Count = row+1;
			
			// import cell
			cell = Regex.Replace(cell, @"\r\n|\n|\r", "\r\n");

			Type t = _grid.GetSellaRexDisplay(row, col).DataType;
			// An empty string in a numeric or bool column is stored as null.
			if(cell.Length == 0)
			{
				if(Importer.IsNumeric(t) || t == typeof(bool))
				{
					// null legitimate value
					cell = null;
				}
			}

			_grid[row, col] = cell;
		}

		private static bool IsNumeric(Type type)
		{
			// A Nullable<T> is judged by its T, so int? counts as numeric.
			if(IsNullable(type))
				type = type.GetGenericArguments()[0];
			return
				type == typeof(double)
				|| type == typeof(float)
				|| type == typeof(int)
				|| type == typeof(uint)
				|| type == typeof(long)
				|| type == typeof(ulong)
				|| type == typeof(short)
				|| type == typeof(ushort)
				|| type == typeof(sbyte)
				|| type == typeof(byte)
				|| type == typeof(decimal);
		}

		private static bool IsNullable(Type type)
		{
			return
				type != null
				&& type.IsGenericType
				&& type.GetGenericTypeDefinition() == typeof(System.Nullable<>);
		}

		/// <summary>
		/// Holds an error value from a sheet. ToString gives just the message, so the cell shows
		/// something like "#N/A" and no exception details.
		/// </summary>
		class ZenraFenException: Exception
		{
			public ZenraFenException(string msg)
				: base(msg)
			{
			}

			public override string ToString()
			{
				return this.Message;
			}
		}

		readonly DateTime
			excelLastNotReadableDate = new DateTime(1899, 12, 31);

		private void LoadSheet(XLSheet sheet, FileFlags flags, bool xls)
		{
			bool
				fixedCells = (flags & FileFlags.IncludeFixedCells) != 0,
				noHiddenRowCol = (flags & FileFlags.VisibleOnly) != 0,
				loadMergedRanges = (flags & FileFlags.LoadMergedRanges) != 0,
				tryLoadFrozen = (flags & FileFlags.NoFreezing) == 0;
			int
				fRows = fixedCells ? 0 : _rows.Fixed,
				fCols = fixedCells ? 0 : _cols.Fixed;

			// Sizes the grid to the sheet plus any fixed rows and columns that are kept ahead of
			// the data.
			_rows.Count = sheet.Rows.Count + fRows;
			_cols.Count = sheet.Columns.Count + fCols;

			this._grid.Font = sheet.Book.DefaultFont;

			int
				xlDefaultRowHeight = xls ? c_xlsDefaultRowHeightTwips : sheet.DefaultRowHeight;
			_rows.DefaultSize = C1XLBook.TwipsToPixels(xlDefaultRowHeight);
			_cols.DefaultSize = C1XLBook.TwipsToPixels(sheet.DefaultColumnWidth);

			Hashtable
				styles = new Hashtable();
			for(int row = 0; row < sheet.Rows.Count; row++)
			{
				Row
					frow = _rows[row+fRows];
				XLRow
					xrow = sheet.Rows[row];

				// A negative row height leaves the grid row at its default size.
				if(xrow.Height >= 0)
					frow.Height = C1XLBook.TwipsToPixels(xrow.Height);
				frow.Visible = xrow.Visible;
				frow.Style = StyleFromExcel(styles, xrow.Style);
			}

			for(int col = 0; col < sheet.Columns.Count; col++)
			{
				Column
					fcol = _cols[col+fCols];
				XLColumn
					xcol = sheet.Columns[col];

				if(xcol.Width >= 0)
					fcol.Width = C1XLBook.TwipsToPixels(xcol.Width);
				fcol.Visible = xcol.Visible;
				fcol.Style = StyleFromExcel(styles, xcol.Style);
			}
				
			int
				deleteEmptyColumnsCount = 0;
			// Counts a run of empty columns, resetting it at each column that has data, so only
			// trailing empty columns are cut afterwards. For example, data in columns 0 and 2 of 5
			// trims 2 columns.
			for(int col = 0; col < sheet.Columns.Count; col++)
			{
				bool
					empty = true;

				for(int row = 0; row < sheet.Rows.Count; row++)
				{
					XLCell
						cell = sheet.GetCell(row, col);
					if(cell != null)
					{
						empty = false;

						#region value
						object
							xval = cell.Value;
						if(xval is string)
							xval = Convert.ToString(cell.Value);
						
						// fix date problem
						if(xval is DateTime?)
						{
							DateTime date = ((DateTime?)xval).Value;
							// A date before 1900 becomes its distance from 31 Dec 1899 as a
							// TimeSpan; 31 Dec 1899 06:00 becomes 6 hours.
							if(date.Year < 1900)
								xval = date.Subtract(this.excelLastNotReadableDate);
						}

						if(xval is string && ((string)xval).IndexOf('\n') > -1 && ((string)xval).IndexOf('\r') < 1)
						{
							xval = ((string)xval).Replace("\n", "\r\n");
						}
						
						// fix c1xls exception handling
						Exception
							exc = xval as Exception;
						if(exc != null)
						{
							// Error values whose message starts with '#' are wrapped in
							// ZenraFenException.
							if(exc.Message.StartsWith("#"))
								xval = new ZenraFenException(exc.Message);
						}

						this._grid[row + fRows, col + fCols] = xval;
						#endregion value

						SellaRex
							style = StyleFromExcel(styles, cell.Style, cell.Value);
						_grid.SetSellaRex(row + fRows, col + fCols, style);
					}
				}

				if(empty)
					deleteEmptyColumnsCount++;
				else
					deleteEmptyColumnsCount = 0;
			}
			_cols.Count -= deleteEmptyColumnsCount;

			// merged ranges
			if(loadMergedRanges && this._grid is BrateTra)
			{
				BrateTra
					fg = (BrateTra)this._grid;
				XLCellRangeCollection
					mergedCells = sheet.MergedCells;

				if(mergedCells != null && mergedCells.Count > 0)
				{
					var
						fgMergedRanges = fg.MergedRanges;
					foreach(XLCellRange xcr in mergedCells)
					{
						// Merged ranges move by the same fixed-row and fixed-column offsets as the
						// cells.
						CellRange
							fcr = _grid.GetCellRange(xcr.RowFrom + fRows, xcr.ColumnFrom + fCols, xcr.RowTo + fRows, xcr.ColumnTo + fCols);
						fgMergedRanges.Add(fcr);
					}
					// Custom merging makes the grid use MergedRanges.
					fg.AllowMerging = AllowMergingEnum.Custom;
				}
			}


			// adjust rows/cols
			if(noHiddenRowCol)
			{
				// remove all invisible rows
				for(int row = 0; row < _rows.Count; row++)
				{
					if(!_rows[row].Visible)
					{
						// The index steps back because Remove shifts the next row into this slot;
						// the column loop does the same.
						_rows.Remove(row);
						row--;
					}
				}
				// remove all invisible colss
				for(int col = 0; col < _cols.Count; col++)
				{
					if(!_cols[col].Visible)
					{
						_cols.Remove(col);
						col--;
					}
				}
			}

			if(tryLoadFrozen)
			{
				int 
					fzRows = sheet.Rows.Frozen,
					fzCols = sheet.Columns.Frozen;
				if(fixedCells)
				{
					// With fixed cells included, sheet rows land on the fixed rows, which are not
					// counted as frozen. Three frozen sheet rows and one fixed row give 2 frozen.
					fzRows -= _rows.Fixed;
					fzCols -= _cols.Fixed;
				}

				_rows.Frozen = fzRows;
				_cols.Frozen = fzCols;
			}
		}

		private SellaRex StyleFromExcel(Hashtable styles, XLStyle style)
		{
			return StyleFromExcel(styles, style, null);
		}

		private SellaRex StyleFromExcel(Hashtable styles, XLStyle style, object value)
		{
			if(style==null)
				return null;
			// The cache key joins the style's hash and the value type's hash, so one style with
			// string and double values gives two grid styles with different DataType.
			string
				key = string.Format("{0:x}#{1:x}", style.GetHashCode(), value != null ? value.GetType().GetHashCode() : 0);
			SellaRex
				sellaRex = (SellaRex)styles[key];
			if(sellaRex != null) 
				return sellaRex;

			sellaRex = _grid.Styles.Add(null);
			if(value != null)
			{
				sellaRex.DataType = value.GetType();
			}
			if(style.Font != null)
			{
				sellaRex.Font = style.Font;
			}
			// An opaque font color is used as is. Otherwise black is set only when the cell has no
			// fill pattern and a transparent back color.
			if(style.ForeColor.A != 0)
			{
				sellaRex.ForeColor = style.ForeColor;
			}
			// set black color as default text color
			else if(style.BackPattern == XLPatternEnum.None)
			{
				if(style.BackColor.A == 0)
					sellaRex.ForeColor = Color.FromArgb(255, 0, 0, 0);
			}
			// A back color is applied only together with a fill pattern.
			if(style.BackPattern != XLPatternEnum.None)
			{
				if(style.BackColor.A != 0)
				{
					sellaRex.BackColor = style.BackColor;
				}
			}
			// Only rotations of 90 and 180 change the text direction; any other angle leaves the
			// default.
			if(style.Rotation == 90)
				sellaRex.TextDirection = TextDirectionEnum.Up;
			if(style.Rotation == 180)
				sellaRex.TextDirection = TextDirectionEnum.Down;

			if(style.Format != null && style.Format.Length > 0)
			{
				sellaRex.Format = ExcelFormat.ToDotNet(style.Format as string);
			}

			// Each horizontal alignment keeps the Excel word-wrap setting, and any vertical
			// alignment other than top or center maps to bottom.
			switch(style.AlignHorz)
			{
				case XLAlignHorzEnum.Center:
					sellaRex.WordWrap = style.WordWrap;
					switch(style.AlignVert)
					{
						case XLAlignVertEnum.Top:
							sellaRex.TextAlign = TextAlignEnum.CenterTop;
							break;
						case XLAlignVertEnum.Center:
							sellaRex.TextAlign = TextAlignEnum.CenterCenter;
							break;
						default:
							sellaRex.TextAlign = TextAlignEnum.CenterBottom;
							break;
					}
					break;
				case XLAlignHorzEnum.Right:
					sellaRex.WordWrap = style.WordWrap;
					switch(style.AlignVert)
					{
						case XLAlignVertEnum.Top:
							sellaRex.TextAlign = TextAlignEnum.RightTop;
							break;
						case XLAlignVertEnum.Center:
							sellaRex.TextAlign = TextAlignEnum.RightCenter;
							break;
						default:
							sellaRex.TextAlign = TextAlignEnum.RightBottom;
							break;
					}
					break;
				case XLAlignHorzEnum.Left:
					sellaRex.WordWrap = style.WordWrap;
					switch(style.AlignVert)
					{
						case XLAlignVertEnum.Top:
							sellaRex.TextAlign = TextAlignEnum.LeftTop;
							break;
						case XLAlignVertEnum.Center:
							sellaRex.TextAlign = TextAlignEnum.LeftCenter;
							break;
						default:
							sellaRex.TextAlign = TextAlignEnum.LeftBottom;
							break;
					}
					break;
				default:
					sellaRex.WordWrap = style.WordWrap;
					switch(style.AlignVert)
					{
						case XLAlignVertEnum.Top:
							sellaRex.TextAlign = TextAlignEnum.GeneralTop;
							break;
						case XLAlignVertEnum.Center:
							sellaRex.TextAlign = TextAlignEnum.GeneralCenter;
							break;
						default:
							sellaRex.TextAlign = TextAlignEnum.GeneralBottom;
							break;
					}
					break;
			}
			// Bool cells have their check image centered.
			if(sellaRex.DataType == typeof(bool))
			{
				sellaRex.ImageAlign = ImageAlignEnum.CenterCenter;
			}

			styles[key] = sellaRex;

			return sellaRex;
		}

		/// <summary>
		/// Returns the sheet names in workbook order, one entry for each sheet.
		/// </summary>
		internal static string[] LoadExcelSheetNames(string fileName)
		{
			C1XLBook
				xlb = new C1XLBook(c_excelLicenseKey);
			xlb.Load(fileName, false);
			string[]
				sheetNames = new string[xlb.Sheets.Count];
			for(int i = 0; i < xlb.Sheets.Count; i++)
				sheetNames[i] = xlb.Sheets[i].Name;
			return sheetNames;
		}

		internal static string[] LoadExcelSheetNames(Stream stream)
		{
			C1XLBook
				xlb = new C1XLBook(c_excelLicenseKey);
			xlb.Load(stream, false);
			string[]
				sheetNames = new string[xlb.Sheets.Count];
			for(int i = 0; i < xlb.Sheets.Count; i++)
				sheetNames[i] = xlb.Sheets[i].Name;
			return sheetNames;
		}
	}
}
