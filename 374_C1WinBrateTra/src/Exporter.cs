using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using C1.Win.BrateTra.Util;
using C1.Win.BrateTra;
using C1.Win.BrateTra.Util.Styles;
using C1.Win.BrateTra.Util.Enums;

namespace C1.Win.BrateTra
{
	using C1.ZenraFen;

	/// <summary>
	/// A helper class that contains methods for FlexGrid export import.
	/// </summary>
	internal class Exporter
	{
		BrateTraBase _grid;
		RowCollection _rows;
		ColumnCollection _cols;

		const int tweepsInIndent = 120;

		internal Exporter(BrateTraBase grid)
		{
			_grid = grid;
			_rows = _grid.Rows;
			_cols = _grid.Cols;
		}

		internal void SaveGrid(string fileName, FileFormatEnum fileFormat, FileFlags flags, Encoding encoding)
		{
			string cellSeparator, rowSeparator;
			switch (fileFormat)
			{
				case FileFormatEnum.Excel:
					SaveGridExcel(fileName, null, flags, null);
					return;
				case FileFormatEnum.TextComma:
					cellSeparator = ",";
					rowSeparator = "\r\n";
					break;
				case FileFormatEnum.TextTab:
					cellSeparator = "\t";
					rowSeparator = "\r\n";
					break;
				case FileFormatEnum.TextCustom:
					cellSeparator = _grid.ClipSeparators[0].ToString(CultureInfo.CurrentCulture);
					rowSeparator = "\r\n";
					break;
				default:
					throw new ArgumentException(RuntimeStrings.Errors.InvalidFileFormat, "fileFormat");
			}

			using (var sw = new StreamWriter(fileName, false, encoding))
			{
				SaveGridText(sw, flags, cellSeparator, rowSeparator);
			}
		}

		internal void SaveGrid(Stream stream, FileFormatEnum fileFormat, FileFlags flags, Encoding encoding)
		{
			string cellSeparator, rowSeparator;
			switch (fileFormat)
			{
				case FileFormatEnum.Excel:
					SaveGridExcel(stream, null, flags, null);
					return;
				case FileFormatEnum.TextComma:
					cellSeparator = ",";
					rowSeparator = "\r\n";
					break;
				case FileFormatEnum.TextTab:
					cellSeparator = "\t";
					rowSeparator = "\r\n";
					break;
				case FileFormatEnum.TextCustom:
					cellSeparator = _grid.ClipSeparators[0].ToString(CultureInfo.CurrentCulture);
					rowSeparator = "\r\n";
					break;
				default:
					throw new ArgumentException(RuntimeStrings.Errors.InvalidFileFormat, "fileFormat");
			}

			using (var sw = new StreamWriter(stream, encoding))
			{
				SaveGridText(sw, flags, cellSeparator, rowSeparator);
			}
		}

		internal void SaveGridExcel(string fileName, string sheetName, FileFlags flags, PrinterSettings ps)
		{
			// SelectedRowsOnly and SelectedRangesOnly exclude each other; asking for both is
			// rejected before any file is touched.
			if ((flags & FileFlags.SelectedRowsOnly) != 0 &&
				(flags & FileFlags.SelectedRangesOnly) != 0)
			{
				throw new ArgumentException(RuntimeStrings.Errors.InvalidFlagsFormat, "flags");
			}

			// The workbook is written as OpenXml when the OpenXml flag is set or the file name
			// ends in ".xlsx" in any letter case. Every other case is written as Biff8.
			FileFormat fileFormat = ((flags & FileFlags.OpenXml) == 0 && 
				Path.GetExtension(fileName).ToLower() != ".xlsx")
										? FileFormat.Biff8 : FileFormat.OpenXml;
			C1XLBook book = CreateAndSetupBook(fileFormat);

			// The existing file is loaded only when a sheet name is given and the file exists and
			// is not empty. Otherwise a new book replaces the file with just the exported sheet.
			bool bookLoaded = false;
			//if specified file exists and sheetName specified we need to load it
			if (sheetName != null && File.Exists(fileName) && new FileInfo(fileName).Length > 0)
			{
				// load book:
				book.Load(fileName);
				bookLoaded = true;
			}

			SaveBookSheetWithName(book, sheetName, flags, ps, bookLoaded);
			book.Save(fileName, fileFormat);
		}

		internal void SaveGridExcel(Stream stream, string sheetName, FileFlags flags, PrinterSettings ps)
		{
			if ((flags & FileFlags.SelectedRowsOnly) != 0 &&
				(flags & FileFlags.SelectedRangesOnly) != 0)
			{
				throw new ArgumentException(RuntimeStrings.Errors.InvalidFlagsFormat, "flags");
			}

			// A stream has no extension, so only the OpenXml flag picks the format here.
			FileFormat fileFormat = (flags & FileFlags.OpenXml) != 0 ? FileFormat.OpenXml : FileFormat.Biff8;
			C1XLBook book = CreateAndSetupBook(fileFormat);

			SaveBookSheetWithName(book, sheetName, flags, ps, false);
			book.Save(stream, fileFormat);
		}

		private static C1XLBook CreateAndSetupBook(FileFormat fileFormat)
		{
			C1XLBook book = new C1XLBook();
			// The default sheets of a new book are removed, so the saved book holds only the
			// sheets added by this class, or those loaded from the file.
			book.Sheets.Clear();
			if (fileFormat == FileFormat.OpenXml)
				book.CompatibilityMode = CompatibilityMode.Excel2007;
			return book;
		}

		private void SaveGridText(StreamWriter sw, FileFlags flags, string sepCell, string sepRow)
		{
			// Fixed rows and columns are written only with IncludeFixedCells. The selection filter
			// below never drops fixed rows.
			bool includeFixed = (flags & FileFlags.IncludeFixedCells) != 0;
			bool visible = (flags & FileFlags.VisibleOnly) != 0;
			bool selectedOnly = (flags & FileFlags.SelectedRowsOnly) != 0;
			bool excludeEmpty = (flags & FileFlags.ExcludeEmptyRows) != 0;
			bool selectedRangesOnly = (flags & FileFlags.SelectedRangesOnly) != 0;

			//invalid combination
			if (selectedRangesOnly && selectedOnly)
				return;

			List<CellRange> selectedRanges = null;
			if (selectedRangesOnly)
				selectedRanges = GetSelectedRanges();

			for (int r = includeFixed ? 0 : _rows.Fixed; r < _rows.Count; r++)
			{
				Row row = _rows[r];
				if (visible && !row.IsVisible)
					continue;
#if ROW_DETAILS // the newer grid's detail rows (354's DetailRow), which the grid built here (086) lacks
				if (row is DetailRow)
					continue;
#endif

				if (selectedOnly)
				{
					if (r >= _rows.Fixed && !RowIsSelected(_grid, r))
						continue;
				}

				// Empty-row detection uses the same first column as the output, so fixed columns
				// count only when they are exported.
				int cstart = includeFixed ? 0 : _cols.Fixed;
				if (excludeEmpty && IsRowEmpty(r, cstart, _cols.Count))
					continue;

				bool first = true;
				for (int c = cstart; c < _cols.Count; c++)
				{
					Column col = _cols[c];
					if (visible && !col.IsVisible)
						continue;

					if (selectedRangesOnly)
					{
						if (!selectedRanges.Any(x =>
								x.Contains(r, c)))
						{
							continue;
						}
					}

					string cellData = _grid.GetDataDisplay(r, c);
					if (cellData == null) cellData = String.Empty;
					// A bool column can have empty display text (for example when the grid shows a
					// check box), so the raw value is written instead, such as "True".
					if (String.IsNullOrEmpty(cellData))
					{
						if (col.DataType == typeof(bool) ||
							col.DataType == typeof(bool?))
							cellData = String.Format("{0}", _grid.GetData(r, c, true));
					}

					// Cells follow CSV quoting. Inner quotes are doubled, and the cell is wrapped
					// in quotes when it has a quote, a line feed, the cell separator or the row
					// separator. For example, a"b becomes "a""b".
					bool quoted = cellData.IndexOf("\"") > -1;
					if (quoted)
						cellData = cellData.Replace("\"", "\"\"");
					if (quoted || cellData.IndexOf('\n') > -1
						|| cellData.IndexOf(sepCell) > -1 || cellData.IndexOf(sepRow) > -1)
						cellData = String.Format("\"{0}\"", cellData);

					//counts the indent based on the culture-specifix indent length
					int indent = GetCellIndent(r, c);
					if (indent > 0)
					{
						// GetCellIndent returns (Level + 1) * Tree.Indent, so this division gives
						// Level + 1. A level-0 node gets 2 spaces and a level-2 node gets 6.
						indent = indent / _grid.Tree.Indent;
						cellData = new string(' ', indent * 2) + cellData;
					}

					// The separator goes before every written cell except the first. Columns
					// skipped by visibility or selection leave no empty field.
					if (!first) sw.Write(sepCell);
					sw.Write(cellData);

					first = false;
				}
				// No row separator is written after the last grid row.
				if (r < _rows.Count - 1) sw.Write(sepRow);
			}
		}

		private void SaveBookSheetWithName(C1XLBook book, string sheetName, FileFlags flags, PrinterSettings ps, bool bookLoaded)
		{
			bool dataOnly = flags.HasFlag(FileFlags.DataOnly);
			if (string.IsNullOrEmpty(sheetName))
				sheetName = "Sheet1";

			//locally saved formulas will be added to sheet added in SaveSheet
			Dictionary<XLSheet, Dictionary<Point, string>> formulas = null;
			// Formulas on the other sheets are read before the old sheet with this name is
			// removed, and written back after the new sheet with the same name is added. This
			// keeps them intact even though the sheet is replaced instead of cleared.
			if (bookLoaded && book.Sheets.Contains(sheetName))
			{
				//save formulas and remove sheet so
				//its content will be disposed
				//sheet isn't just cleared, so right formulas from other sheets
				//can be saved
				formulas = SaveFormulas(book.Sheets, sheetName);
				book.Sheets.Remove(book.Sheets[sheetName]);
			}

			//add sheet to current book
			XLSheet sheet = book.Sheets.Add(sheetName);

			//restore saved formulas
			if (formulas != null)
				RestoreFormulas(formulas);

			if (!dataOnly)
			{
				//[Issue #51202] no border - grid is not in a grid
				CellBorder border = _grid.Styles.Normal.Border;
				// A normal-style border with no style or zero width means the grid draws no lines,
				// so sheet grid lines are turned off. A border drawn in the Control system color
				// keeps the sheet's default grid color.
				if (border.Style == BorderStyleEnum.None || border.Width == 0)
				{
					sheet.ShowGridLines = false;
				}
				else if (!border.Color.Equals(SystemColors.Control))
					sheet.GridColor = border.Color;
			}

			//print setup
			if (ps != null)
			{
				XLPrintSettings printSettings = sheet.PrintSettings;
				printSettings.PaperKind = ps.DefaultPageSettings.PaperSize.Kind;
				printSettings.Landscape = ps.DefaultPageSettings.Landscape;
				Margins margins = ps.DefaultPageSettings.Margins;
				// PrinterSettings margins are in hundredths of an inch, and the sheet takes
				// inches. For example, 100 becomes 1.0.
				printSettings.MarginLeft = margins.Left / 100.0;
				printSettings.MarginRight = margins.Right / 100.0;
				printSettings.MarginTop = margins.Top / 100.0;
				printSettings.MarginBottom = margins.Bottom / 100.0;
			}

			// These grid settings are changed only for the export. The finally block always puts
			// them back, even when saving throws.
			bool oldAllowAdd = _grid.AllowAddNew;
			HighLightEnum oldHighLight = _grid.HighLight;
			int oldRowsFrozen = _rows.Frozen;
			int oldColumnsFrozen = _cols.Frozen;
			try
			{
				this._grid.BeginUpdate();
				// Highlighting is turned off and adding new rows is disabled, so selection colors
				// don't reach the exported cell styles and the add-new row is not part of the
				// rows.
				this._grid.HighLight = HighLightEnum.Never;
				this._grid.AllowAddNew = false;

				if ((flags & FileFlags.NoFreezing) != 0)
				{
					// With NoFreezing, frozen counts are zeroed during the export. SaveSheet then
					// writes no frozen panes, because noSaveFrozenState is false there.
					_rows.Frozen = 0;
					_cols.Frozen = 0;
				}

				SaveSheet(sheet, flags);
			}
			finally
			{
				this._grid.AllowAddNew = oldAllowAdd;
				_rows.Frozen = oldRowsFrozen;
				_cols.Frozen = oldColumnsFrozen;
				this._grid.HighLight = oldHighLight;
				this._grid.EndUpdate();
			}
		}

		private Dictionary<XLSheet, Dictionary<Point, string>> SaveFormulas(XLSheetCollection sheets, string excludedSheetName)
		{
			Dictionary<XLSheet, Dictionary<Point, string>> formulas = new Dictionary<XLSheet, Dictionary<Point, string>>();

			foreach (XLSheet sheet in sheets)
			{
				//exclude sheet that will be lately replaced
				if (sheet.Name == excludedSheetName)
					continue;

				for (int rowIndex = 0; rowIndex < sheet.Rows.Count; rowIndex++)
				{
					for (int columnIndex = 0; columnIndex < sheet.Columns.Count; columnIndex++)
					{
						string formula = sheet[rowIndex, columnIndex].Formula;
						if (!string.IsNullOrEmpty(formula))
						{
							Dictionary<Point, string> sheetFormulas;
							if (!formulas.TryGetValue(sheet, out sheetFormulas))
							{
								sheetFormulas = new Dictionary<Point, string>();
								formulas.Add(sheet, sheetFormulas);
							}
							// The key stores the row in X and the column in Y. RestoreFormulas
							// reads it back the same way.
							sheetFormulas.Add(new Point(rowIndex, columnIndex), formula);
						}
					}
				}
			}

			return formulas;
		}

		private void RestoreFormulas(Dictionary<XLSheet, Dictionary<Point, string>> formulas)
		{
			foreach (var sheet in formulas)
			{
				XLSheet xlSheet = sheet.Key;
				foreach (var sheetFormula in sheet.Value)
				{
					Point point = sheetFormula.Key;

					int rowIndex = point.X;
					int columnIndex = point.Y;
					string formula = sheetFormula.Value;
					// The formulas are written back to the same XLSheet objects that were read,
					// which are the book's remaining sheets.
					xlSheet[rowIndex, columnIndex].Formula = formula;
				}
			}
		}

		private void SaveSheet(XLSheet sheet, FileFlags flags)
		{
			bool includeFixedCells = flags.HasFlag(FileFlags.IncludeFixedCells);
			bool asDisplayed = flags.HasFlag(FileFlags.AsDisplayed);
			bool visibleOnly = flags.HasFlag(FileFlags.VisibleOnly);
			bool selectedRowsOnly = flags.HasFlag(FileFlags.SelectedRowsOnly);
			bool saveMergedRanges = flags.HasFlag(FileFlags.SaveMergedRanges);
			// This is true when the NoFreezing flag is absent. In that case the grid's frozen rows
			// and columns are written to the sheet at the end.
			bool noSaveFrozenState = !flags.HasFlag(FileFlags.NoFreezing);
			// This is set when FileFlags.Outline is present. It turns on writing outline levels
			// and puts summary rows above their details.
			bool noOutlines = flags.HasFlag(FileFlags.Outline);
			bool excludeEmptyRows = flags.HasFlag(FileFlags.ExcludeEmptyRows);
			bool selectedRangesOnly = flags.HasFlag(FileFlags.SelectedRangesOnly);
			bool dataOnly = flags.HasFlag(FileFlags.DataOnly);

			//invalid combination
			if (selectedRangesOnly && selectedRowsOnly)
				return;

			List<CellRange> selectedRanges = null;
			if (selectedRangesOnly)
				selectedRanges = GetSelectedRanges();

			if (saveMergedRanges)
			{
				BrateTra flex = _grid as BrateTra;
				// Merged ranges can only be read from a BrateTra whose AllowMerging is not None.
				// Otherwise merges are not exported.
				if (flex == null || flex.AllowMerging == AllowMergingEnum.None)
				{
					//[i309155] grid does not support merging, set to false wo worry
					saveMergedRanges = false;
				}
			}

			// fix starts coordinates:
			int rowOffset = includeFixedCells ? 0 : _rows.Fixed;
			int colOffset = includeFixedCells ? 0 : _cols.Fixed;

			int rowEnd = _rows.Count;
			int colEnd = _cols.Count;

			//test for empty sheet
			if (rowEnd - rowOffset <= 0 || colEnd - colOffset <= 0)
				return;

			if (!dataOnly)
			{
				//setup default font
				sheet.Book.DefaultFont = _grid.Font;
			}
			//setup default size
			sheet.DefaultRowHeight = C1XLBook.PixelsToTwips(_rows.DefaultSize);
			sheet.DefaultColumnWidth = C1XLBook.PixelsToTwips(_cols.DefaultSize);

			Dictionary<Point, Dictionary<Style, XLStyle>> styles = new Dictionary<Point, Dictionary<Style, XLStyle>>();

			if (noOutlines)
				sheet.OutlinesBelow = false;

			//rows setup
			int sheetRow = 0;
			// This pass and the cell pass below must skip exactly the same rows through
			// ShouldSkipRow. Otherwise sheet row indexes would not line up with the row settings
			// written here.
			for (int gridRow = rowOffset; gridRow < rowEnd; gridRow++)
			{
				Row row = _rows[gridRow];

				if (ShouldSkipRow(row, gridRow, visibleOnly, selectedRowsOnly, excludeEmptyRows,
					colOffset, colEnd))
				{
					continue;
				}

				XLRow sheetRowObject = sheet.Rows[sheetRow];

				// Visible rows take their displayed height. Hidden rows keep their own Height only
				// when one is set (greater than -1), so unhiding them in the sheet restores that
				// size.
				if (row.IsVisible)
					sheetRowObject.Height = C1XLBook.PixelsToTwips(row.HeightDisplay);
				else if (row.Height > -1)
					sheetRowObject.Height = C1XLBook.PixelsToTwips(row.Height);

				// make the outline
				if (noOutlines)
				{
					if (row.IsNode)
					{
						// A node row gets its node's Level, and a data row under a node gets Level
						// + 1. This puts the data rows one outline step below their group.
						sheetRowObject.OutlineLevel = row.Node.Level;
						sheetRowObject.Collapsed = row.Node.Collapsed;
					}
					else if (row.Node != null)
					{
						sheetRowObject.OutlineLevel = row.Node.Level + 1;
					}
				}

				sheetRowObject.Visible = row.Visible;

				sheetRow++;
			}

			//columns setup
			int sheetColumn = 0;
			for (int gridColumn = colOffset; gridColumn < colEnd; gridColumn++)
			{
				Column col = _cols[gridColumn];
				if (visibleOnly && !col.IsVisible)
					continue;

				XLColumn sheetColumnObject = sheet.Columns[sheetColumn];
				sheetColumnObject.Visible = col.Visible;
				sheetColumnObject.Width = C1XLBook.PixelsToTwips(col.WidthDisplay);

				sheetColumn++;
			}

			List<CellRange> mergedRanges = new List<CellRange>();
			// Sheet indexes count only exported rows and columns, while gridRow and gridColumn
			// keep grid positions. Both indexes are needed for lookups and writes.
			for (int gridRow = rowOffset, sheetRow2 = 0; gridRow < rowEnd; gridRow++)
			{
				Row r = _rows[gridRow];

				if (ShouldSkipRow(r, gridRow, visibleOnly, selectedRowsOnly, excludeEmptyRows,
					colOffset, colEnd))
				{
					continue;
				}

				for (int gridColumn = colOffset, sheetColumn2 = 0; gridColumn < colEnd; gridColumn++)
				{
					Column c = _cols[gridColumn];

					if (visibleOnly && !c.IsVisible)
						continue;

					if (selectedRangesOnly)
					{
						if (!selectedRanges.Any(x =>
							   x.Contains(gridRow, gridColumn)))
						{
							// A cell outside the selected ranges still takes up its sheet column,
							// so selected blocks keep their relative positions. Hidden columns, by
							// contrast, take no sheet column.
							sheetColumn2++;
							continue;
						}
					}

					SellaRex cs = _grid.GetSellaRexDisplay(gridRow, gridColumn);
					object value = _grid.GetData(gridRow, gridColumn, true);
					Image img = _grid.GetCellImage(gridRow, gridColumn);
					if (asDisplayed)
						value = GetDisplayValue(cs, styles, gridRow, gridColumn, value);

					//Bad code for string formatting issue [Bug-42989][Bug-41147]
					if (value != null && Type.GetTypeCode(value.GetType()) == TypeCode.Object)
						value = value.ToString();

					string str = value as string;

					// Carriage returns are removed and line feeds are kept so that they wrap. Tabs
					// become spaces.
					if (str != null)
					{
						//Removing all \r to eliminate issues with Excel char strings.
						//all \n should be remains for wrapping
						str = str.Replace("\r", String.Empty);
						//replaces all \t to spaces because of tabulation
						str = str.Replace('\t', ' ');
						//counts the indent based on the culture-specifix indent length
						int indent = GetCellIndent(gridRow, gridColumn);
						// This gives Level, one less than in the text export. For example, with
						// Tree.Indent 16, a level-2 node gives 48 / 16 - 1 = 2, so 4 spaces. Level
						// 0 gets none.
						indent = indent / _grid.Tree.Indent - 1;
						if (indent > 0)
						{
							str = new string(' ', indent * 2) + str;
						}
						value = str;
					}

					// The grid style object may be shared, so it is cloned before WordWrap is
					// changed. Multi-line text then wraps in the sheet.
					if (!cs.WordWrap && value is string && ((string)value).IndexOf('\n') > -1)
					{
						cs = cs.Clone();
						cs.WordWrap = true;
					}

					if (_grid.DrawMode == DrawModeEnum.OwnerDraw)
					{
						string strValue = value == null ? string.Empty : value.ToString();
						OwnerDrawCellEventArgs e = new OwnerDrawCellEventArgs(_grid, null, gridRow, gridColumn, cs, Rectangle.Empty, strValue, null);
						_grid.RaiseOwnerDrawCell(e);
						// Update the cell only if its properties were changed.
						if (e.Text != strValue)
						{
							value = e.Text;
						}
						// A style returned by the handler is merged into a clone, not into the
						// original cell style.
						if (!ReferenceEquals(e.Style, cs))
						{
							cs = cs.Clone();
							cs.MergeWith(e.Style);
						}
						if (!ReferenceEquals(e.Image, img))
						{
							img = e.Image;
						}
					}

					// The value is set before the style. The value's type decides the number
					// format when the column has no DataType.
					XLCell sheetCell = sheet[sheetRow2, sheetColumn2];
					sheetCell.Value = value;

					sheetCell.Style = StyleFromFlex(sheet.Book, cs, styles, value, dataOnly);

					//add the image if it exists
					if (!dataOnly)
						AddImageToSheet(img, gridRow, gridColumn, cs, sheet, sheetCell, sheetRow2, sheetColumn2, saveMergedRanges);

					if (saveMergedRanges)
					{
						CellRange range = ((BrateTra)_grid).GetMergedRange(gridRow, gridColumn);
						// [i#52516] merged range isn't single cell, only first one should be saved, others skipped
						if (visibleOnly)
						{
							// With VisibleOnly, the anchor moves to the first visible row and
							// column of the merge. This lets a merge whose first row or column is
							// hidden still be written from its first exported cell.
							if (range.c1 < range.c2)
							{
								while (range.c1 < range.c2 && !_cols[range.c1].Visible)
									range.c1++;
							}

							if (range.r1 < range.r2)
							{
								while (range.r1 < range.r2 && !_rows[range.r1].Visible)
									range.r1++;
							}
						}

						// Only the anchor cell of a merge adds the range, so each merge is added
						// once.
						if (!range.IsSingleCell && range.r1 == gridRow && range.c1 == gridColumn)
						{
							int height = range.r2 - range.r1;
							int width = range.c2 - range.c1;

							// Hidden rows and columns inside the merge are subtracted from its
							// span. For example, rows 3–6 with row 4 hidden give height 3 - 1 = 2.
							for (int i = range.r1; i <= range.r2 && visibleOnly; i++)
								if (!_rows[i].IsVisible)
									height--;
							for (int i = range.c1; i <= range.c2 && visibleOnly; i++)
								if (!_cols[i].IsVisible)
									width--;

							// The range is moved to sheet coordinates plus the grid offsets, which
							// are subtracted again when it is added to the sheet. For example,
							// sheet row 5 with rowOffset 1 is stored as 6 and written as 5.
							range.r1 = sheetRow2 + rowOffset;
							range.c1 = sheetColumn2 + colOffset;
							range.r2 = range.r1 + height;
							range.c2 = range.c1 + width;

							mergedRanges.Add(range);
						}
					}

					sheetColumn2++;
				}
				sheetRow2++;
			}

			// The style cache is used only within one sheet.
			styles.Clear();

			//save merged ranges
			foreach (CellRange range in mergedRanges)
			{
				XLCellRange sheetRange = new XLCellRange(range.r1 - rowOffset, range.r2 - rowOffset,
					range.c1 - colOffset, range.c2 - colOffset);
				sheet.MergedCells.Add(sheetRange);
			}

			//frozen cells
			if (noSaveFrozenState)
			{
				int frozenRows = _rows.Frozen;
				int frozenCols = _cols.Frozen;
				if (visibleOnly)
				{
					// The grid's frozen count starts after the fixed rows. Hidden frozen rows are
					// not exported, so they are subtracted. Fixed rows are added only when they
					// are exported.
					int end = _rows.Fixed + _rows.Frozen;
					for (int i = _rows.Fixed; i < end; i++)
						if (!_rows[i].IsVisible)
							frozenRows--;
					end = _cols.Fixed + _cols.Frozen;
					for (int i = _cols.Fixed; i < end; i++)
						if (!_cols[i].IsVisible)
							frozenCols--;
				}
				if (includeFixedCells)
				{
					frozenRows += _rows.Fixed;
					frozenCols += _cols.Fixed;

					if (visibleOnly)
					{
						for (int i = 0; i < _rows.Fixed; i++)
							if (!_rows[i].IsVisible)
								frozenRows--;
						for (int i = 0; i < _cols.Fixed; i++)
							if (!_cols[i].IsVisible)
								frozenCols--;
					}
				}

				sheet.Rows.Frozen = frozenRows;
				sheet.Columns.Frozen = frozenCols;
			}
		}

		private bool ShouldSkipRow(Row row, int rowIndex, bool visibleOnly, bool selectedOnly, bool excludeEmptyRows, int fixedColumnCount, int columnCount)
		{
			// Both row passes in SaveSheet depend on this single rule set. A change here changes
			// both passes together.
			if (visibleOnly && !row.IsVisible)
				return true;
#if ROW_DETAILS // the newer grid's detail rows (354's DetailRow), which the grid built here (086) lacks
			if (row is DetailRow)
				return true;
#endif

			if (selectedOnly)
			{
				// The selection filter never drops fixed rows.
				if (rowIndex >= _rows.Fixed && !RowIsSelected(_grid, rowIndex))
					return true;
			}

			if (excludeEmptyRows && IsRowEmpty(rowIndex, fixedColumnCount, columnCount))
				return true;

			return false;
		}

		private object GetDisplayValue(SellaRex cs, Dictionary<Point, Dictionary<Style, XLStyle>> styles, int r, int c, object value)
		{
			if (value != null)
			{
				try
				{
					IDictionary dataMap = cs == null ? null : cs.DataMap;
					if (dataMap != null)
					{
						// A failed lookup in the data map is ignored, and the raw value is kept.
						var tmp = dataMap[value];
						if (tmp != null)
							value = tmp;
					}
				}
				catch
				{
				}
			}

			// Owner-draw and a renderer can change the text and style, so the OwnerDrawCell event
			// is raised with a real Graphics to get what the cell would show.
			if (_grid.DrawMode == DrawModeEnum.OwnerDraw || _grid.GetRenderer() != null)
			{
				string gridData = _grid.GetDataDisplay(r, c);

				using (Graphics gfx = _grid.CreateGraphics())
				{
					OwnerDrawCellEventArgs e = new OwnerDrawCellEventArgs(_grid, gfx, r, c, cs, Rectangle.Empty, gridData, null);

					_grid.RaiseOwnerDrawCell(e);


					// Update the cell only if its properties were changed.
					if (!ReferenceEquals(e.Style, cs))
					{
						cs = new SellaRex(e.StyleDisplay);
						Point styleId = GetStyleID(cs);

						// The cached sheet style for this id is dropped, so the style changed by
						// the handler is built again.
						styles.Remove(styleId);
					}
					if (e.Text != gridData)
					{
						value = e.Text;
					}
				}
			}

			return value;
		}

		private List<CellRange> GetSelectedRanges()
		{
			List<CellRange> selectedRanges = new List<CellRange>();
			IList<CellRange> srs = _grid.SelectionRanges;
			if (srs.Count > 1)
			{
				CellRange first = srs[0];
				CellRange second = srs[1];
				// The first two ranges decide the test. When they share rows, every range must
				// have those rows; otherwise every range must have the first range's columns. If
				// any range fails, only the current Selection is used.
				bool testRow = second.r1 == first.r1 && second.r2 == first.r2;

				foreach (CellRange range in srs)
				{
					if (testRow)
					{
						if (range.r1 != first.r1 || range.r2 != first.r2)
						{
							selectedRanges.Clear();
							selectedRanges.Add(_grid.Selection);
							break;
						}
					}
					if (!testRow)
					{
						if (range.c1 != first.c1 || range.c2 != first.c2)
						{
							selectedRanges.Clear();
							selectedRanges.Add(_grid.Selection);
							break;
						}
					}
					selectedRanges.Add(range);
				}
			}
			else
			{
				selectedRanges.AddRange(srs);
			}
			return selectedRanges;
		}

		private static bool RowIsSelected(BrateTraBase flex, int row)
		{
			// In ListBox mode the row's own Selected flag counts. In other modes the row must lie
			// inside Selection.
			if (flex.SelectionMode == SelectionModeEnum.ListBox)
				return flex.Rows[row].Selected;
			return flex.Selection.ContainsRow(row);
		}

		private static XLStyle StyleFromFlex(C1XLBook book, SellaRex cs, Dictionary<Point, Dictionary<Style, XLStyle>> styles, object value, bool dataOnly)
		{
			if (cs == null) return null;

			Point styleId = GetStyleID(cs);
			Dictionary<Style, XLStyle> currentIdStyles = null;

			// The hash-pair key only narrows the search. A cached sheet style is reused only when
			// every attribute along the parent chain matches.
			if (styles.TryGetValue(styleId, out currentIdStyles))
			{
				Style style = cs.nativeStyle;
				foreach (KeyValuePair<Style, XLStyle> pair in currentIdStyles)
				{
					var currentIdStyle = pair.Key;
					if (AreStylesValuesEquals(style, currentIdStyle))
					{
						return pair.Value;
					}
				}
			}

			Type t = cs.DataType;
			if (t == null && value != null)
				t = value.GetType();

			XLStyle s = null;
			if (!dataOnly)
			{
				s = new XLStyle(book);
				// Colors equal to system defaults are left unset, so the sheet keeps its own
				// defaults.
				if (cs.ForeColor != SystemColors.WindowText)
					s.ForeColor = cs.ForeColor;

				if (cs.BackColor != SystemColors.Window &&
					cs.BackColor != SystemColors.Control)
				{
					// ForeColor is also set whenever a custom BackColor is set.
					s.ForeColor = cs.ForeColor;
					s.BackColor = cs.BackColor;
				}
				s.Font = cs.Font;
				s.WordWrap = cs.WordWrap;
				switch (cs.TextDirection)
				{
					case TextDirectionEnum.Up:
						s.Rotation = 90;
						break;
					case TextDirectionEnum.Down:
						s.Rotation = 180;
						break;
				}
				switch (cs.TextAlign)
				{
					case TextAlignEnum.CenterBottom:
						s.AlignHorz = XLAlignHorzEnum.Center;
						s.AlignVert = XLAlignVertEnum.Bottom;
						break;
					case TextAlignEnum.CenterCenter:
						s.AlignHorz = XLAlignHorzEnum.Center;
						s.AlignVert = XLAlignVertEnum.Center;
						break;
					case TextAlignEnum.CenterTop:
						s.AlignHorz = XLAlignHorzEnum.Center;
						s.AlignVert = XLAlignVertEnum.Top;
						break;
					case TextAlignEnum.RightBottom:
						s.AlignHorz = XLAlignHorzEnum.Right;
						s.AlignVert = XLAlignVertEnum.Bottom;
						break;
					case TextAlignEnum.RightCenter:
						s.AlignHorz = XLAlignHorzEnum.Right;
						s.AlignVert = XLAlignVertEnum.Center;
						break;
					case TextAlignEnum.RightTop:
						s.AlignHorz = XLAlignHorzEnum.Right;
						s.AlignVert = XLAlignVertEnum.Top;
						break;
					case TextAlignEnum.LeftBottom:
						s.AlignHorz = XLAlignHorzEnum.Left;
						s.AlignVert = XLAlignVertEnum.Bottom;
						break;
					case TextAlignEnum.LeftCenter:
						s.AlignHorz = XLAlignHorzEnum.Left;
						s.AlignVert = XLAlignVertEnum.Center;
						break;
					case TextAlignEnum.LeftTop:
						s.AlignHorz = XLAlignHorzEnum.Left;
						s.AlignVert = XLAlignVertEnum.Top;
						break;
					case TextAlignEnum.GeneralBottom:
						s.AlignHorz = XLAlignHorzEnum.General;
						s.AlignVert = XLAlignVertEnum.Bottom;
						break;
					case TextAlignEnum.GeneralCenter:
						s.AlignHorz = XLAlignHorzEnum.General;
						s.AlignVert = XLAlignVertEnum.Center;
						break;
					case TextAlignEnum.GeneralTop:
						s.AlignHorz = XLAlignHorzEnum.General;
						s.AlignVert = XLAlignVertEnum.Top;
						break;
				}

				// Bool values get no number format.
				string format = t == typeof(bool) ? string.Empty : cs.Format;
				s.Format = ExcelFormat.FromDotNet(format, t);

				// needed to format negative and possitive values:
				if (s.Format.EndsWith(";"))
					s.Format += "@";
			}
			else if (t == typeof(DateTime))
			{
				s = new XLStyle(book);
				s.Format = ExcelFormat.FromDotNet(cs.Format, t);
			}

			if (s != null)
				AddSellaRexToDictionary(styleId, currentIdStyles, styles, cs, s);

			return s;
		}

		private static bool AreStylesValuesEquals(Style s1, Style s2)
		{
			// The chains are compared level by level. After the loop both must be null, which
			// means the chains have the same length.
			for (; s1 != null && s2 != null; s1 = s1.GetParent(), s2 = s2.GetParent())
			{
				if (s1.GetContext() != s2.GetContext())
				{
					return false;
				}

				Hashtable attributes1 = s1.attributes;
				Hashtable attributes2 = s2.attributes;

				if (attributes1.Count != attributes2.Count)
				{
					return false;
				}

				foreach (DictionaryEntry attribute in attributes1)
				{
					object attribute1Value = attribute.Value;
					object attribute2Value = attributes2[attribute.Key];
					// Attribute values must be the same instance for the styles to count as equal.
					if (attribute1Value != attribute2Value)
					{
						return false;
					}

					SolidBrush brush1 = attribute1Value as SolidBrush;
					SolidBrush brush2 = attribute2Value as SolidBrush;
					SolidBrushComparer comparer = new SolidBrushComparer();
					if (!comparer.Equals(brush1, brush2))
					{
						return false;
					}
				}
			}

            if (!object.ReferenceEquals(s1, s2))
            {
				return false;
			}

			return true;
		}

		private static void AddSellaRexToDictionary(Point styleId, Dictionary<Style, XLStyle> stylesWithCurrentId, Dictionary<Point, Dictionary<Style, XLStyle>> styles, SellaRex sellaRex, XLStyle xlStyle)
		{
			//initialize collection of values styles with same style ids
			if (stylesWithCurrentId == null)
			{
				stylesWithCurrentId = new Dictionary<Style, XLStyle>();
				styles[styleId] = stylesWithCurrentId;
			}

			// we should create clone of style since raw object can
			// change its inner values, from what we depend in
			// XLStyle.StyleFromFlex
			Style clonedStyle = DeepCloneStyleWithParents(sellaRex.nativeStyle);
			stylesWithCurrentId[clonedStyle] = xlStyle;
		}

		private static Style DeepCloneStyleWithParents(Style style)
		{
			//since style object can change it's values we should clone it
			//for whole parents chain
			style = style.DeepCopy();
			for (Style cur = style; cur != null; cur = cur.GetParent())
			{
				// Each parent is replaced with its own deep clone, so no part of the cached chain
				// is shared with the grid.
				cur.SetParent(cur.GetParent()?.DeepCopy(), false);
			}

			return style;
		}

		/// <summary>
		/// Creates style id for style with a child style and it's parent.
		/// </summary>
		/// <remarks>
		/// "Note that by [MS-XLS] (section 2.4.150), a BIFF8 Style record can specify the XF index of a parent style,
		/// and the style formats contained in a child XF record consist of formats that are different
		/// from the its parent XF record but combined with the parent formats."
		/// (c) [MS-XLS])
		/// Simply this means that identifier for a style with some childreen
		/// and the style operates like a unique identifier.
		/// </remarks>
		private static Point GetStyleID(SellaRex style)
		{
			Style st = style.nativeStyle;
			Style parentStyle = st.GetParent();

			// A style with no parent uses its own hash for both parts of the id.
			Style parentStyleWithFallback = parentStyle ?? st;
			return new Point(st.GetHashCode(), parentStyleWithFallback.GetHashCode());
		}

		#region Helper methods

		/// <summary>
		///  counts the indent coefficient
		/// </summary>
		/// <param name="row">row</param>
		/// <param name="col">col</param>
		/// <returns>indent coefficient</returns>
		private int GetCellIndent(int row, int col)
		{
			// Indentation applies only to non-fixed rows in the tree column, only when a tree
			// style is set, and only to rows with a node of level 0 or more.
			if ((_grid.Tree.Column != col) || (row < _rows.Fixed))
				return 0;

			if (_grid.Tree.Style == TreeStyleFlags.None)
				return 0;

			Node node = _rows[row].Node;
			if (node == null || node.Level < 0)
				return 0;

			// For example, with Tree.Indent 16 a level-1 node returns 32.
			return (node.Level + 1) * _grid.Tree.Indent;
		}


		/// <summary>
		/// Adds the cell image to the sheet, aligned as in the cell.
		/// </summary>
		private void AddImageToSheet(Image img, int r, int c, SellaRex cs, XLSheet sheet, XLCell cell, int sheetRow, int sheetCol, bool exportMerges)
		{
			// An image whose ImageAlign is Hide is not exported.
			if (img != null && cs.ImageAlign != ImageAlignEnum.Hide)
			{
				//init cell width and height in pixels
				int cellWidth = _cols[c].WidthDisplay;
				int cellHeight = _rows[r].HeightDisplay;
				if (exportMerges)
				{
					// the BrateTra defines GetMergedRange
					BrateTra flexGrid = _grid as BrateTra;
					if (flexGrid != null)
					{
						//test to skip not merged cells
						CellRange range = flexGrid.GetMergedRange(r, c);
						// With merges exported, only the anchor cell adds the image. Its size is
						// the sum of the merged rows and columns, and the other cells of the merge
						// add nothing.
						if (!range.IsSingleCell)
						{
							//if isn't always first cell in merged range skip it
							if (r == range.r1 && c == range.c1)
							{
								//init cell width and height in pixels
								cellWidth = 0;
								cellHeight = 0;

								//counts range height
								for (int col = range.r1; col <= range.r2; col++)
									cellHeight += _rows[col].HeightDisplay;

								//counts range width
								for (int col = range.c1; col <= range.c2; col++)
									cellWidth += _cols[col].WidthDisplay;
							}
							else
								return;
						}
					}
				}
				//cell size in twips
				Size size = new Size(C1XLBook.PixelsToTwips(cellWidth), C1XLBook.PixelsToTwips(cellHeight));
				//set the location points
				ContentAlignment alignType = ContentAlignment.TopLeft;
				ImageScaling imageScaling = ImageScaling.Clip;

				//align an image according to type of aligning
				img = GetImageByImageAlign(img, cs.ImageAlign, cellWidth, cellHeight, out alignType, out imageScaling);

				// new image
				XLPictureShape pictureShape = CellPicture.Create(img, size, alignType, imageScaling);
				//set the row and colomn of the image
				pictureShape.Row = sheetRow;
				pictureShape.Column = sheetCol;

				//add the new image to the grid
				sheet.Shapes.Add(pictureShape);
				//[Issue #55775] add indent to empty header cell that contains image, so text can be added
				if (cs.Display == DisplayEnum.ImageOnly)
				{
					// The indent is the image width in twips divided by 120 twips per indent step.
					// This leaves room beside the image for text added later.
					cell.Style.Indent = C1XLBook.PixelsToTwips(img.Width) / tweepsInIndent;
				}
			}
		}

		/// <summary>
		/// Returns aligned(in switch statement) image according to type of aligning
		/// and defines points of displaying the image
		/// </summary>
		private Image GetImageByImageAlign(Image img, ImageAlignEnum imageAlign, int cellWidth, int cellHeight, out ContentAlignment contentAlignment, out ImageScaling imageScaling)
		{
			//default values
			contentAlignment = ContentAlignment.TopLeft;
			imageScaling = ImageScaling.Clip;
			switch (imageAlign)
			{
				case ImageAlignEnum.LeftTop:
					contentAlignment = ContentAlignment.TopLeft;
					break;
				case ImageAlignEnum.LeftCenter:
					contentAlignment = ContentAlignment.MiddleLeft;
					break;
				case ImageAlignEnum.LeftBottom:
					contentAlignment = ContentAlignment.BottomLeft;
					break;
				case ImageAlignEnum.CenterTop:
					contentAlignment = ContentAlignment.TopCenter;
					break;
				case ImageAlignEnum.CenterCenter:
					contentAlignment = ContentAlignment.MiddleCenter;
					break;
				case ImageAlignEnum.CenterBottom:
					contentAlignment = ContentAlignment.BottomCenter;
					break;
				case ImageAlignEnum.RightTop:
					contentAlignment = ContentAlignment.TopRight;
					break;
				case ImageAlignEnum.RightCenter:
					contentAlignment = ContentAlignment.MiddleRight;
					break;
				case ImageAlignEnum.RightBottom:
					contentAlignment = ContentAlignment.BottomRight;
					break;
				case ImageAlignEnum.Stretch:
					contentAlignment = ContentAlignment.MiddleCenter;
					imageScaling = ImageScaling.Stretch;
					break;
				case ImageAlignEnum.Scale:
					contentAlignment = ContentAlignment.MiddleCenter;
					imageScaling = ImageScaling.Scale;
					break;
				case ImageAlignEnum.Tile:
					// image is replaced with tiled one
					img = TileImage(img, cellWidth, cellHeight);
					break;
				case ImageAlignEnum.TileStretch:
					// image is replaced with tiled one
					img = TileStretchImage(img, cellWidth, cellHeight);
					break;
			}

			return img;
		}
		private Image TileImage(Image img, int cellWidth, int cellHeight)
		{
			Rectangle outer = new Rectangle(0, 0, cellWidth, cellHeight);
			// The bitmap has the cell's pixel size and the source image's pixel format.
			Bitmap bmp = new Bitmap(cellWidth, cellHeight, img.PixelFormat);
			using (Graphics gr = Graphics.FromImage(bmp))
			{
				using (TextureBrush tb = new TextureBrush(img))
				{
					gr.FillRectangle(tb, outer);
				}
				return bmp;
			}
		}
		private Image TileStretchImage(Image img, int cellWidth, int cellHeight)
		{
			Rectangle destRect = new Rectangle(0, 0, cellWidth, cellHeight);
			Bitmap bmp = new Bitmap(cellWidth, cellHeight, img.PixelFormat);
			using (Graphics gr = Graphics.FromImage(bmp))
			{
				// image is larger than destination area, so draw it scaled into it
				if (destRect.Width < img.Width && destRect.Height < img.Height)
				{
					gr.DrawImage(img, destRect);
					return bmp;
				}

				// compute sizes of skin pieces
				Size pieceSize = new Size(Math.Min(img.Width / 3, destRect.Width / 3),
										  Math.Min(img.Height / 3, destRect.Height / 3));

				// now do corners:
				Rectangle target, source;

				// upper left corner
				if (pieceSize.Height > 0 && pieceSize.Width > 0)
				{
					target = new Rectangle(destRect.Location, pieceSize);
					source = new Rectangle(Point.Empty, pieceSize);
					gr.DrawImage(
						img,
						target,
						source,
						GraphicsUnit.Pixel);

					// upper right corner
					target.X = destRect.Right - pieceSize.Width;
					source.X = img.Width - pieceSize.Width;
					gr.DrawImage(
						img,
						target,
						source,
						GraphicsUnit.Pixel);

					// lower left corner
					target = new Rectangle(new Point(destRect.X, destRect.Bottom - pieceSize.Height), pieceSize);
					source = new Rectangle(new Point(0, img.Height - pieceSize.Height), pieceSize);
					gr.DrawImage(
						img,
						target,
						source,
						GraphicsUnit.Pixel);

					// lower right corner
					target.X = destRect.Right - pieceSize.Width;
					source.X = img.Width - pieceSize.Width;
					gr.DrawImage(
						img,
						target,
						source,
						GraphicsUnit.Pixel);
				}

				// -horizontal edges:
				if (pieceSize.Height > 0)
				{
					// horizontal top edge:
					target = new Rectangle(
						destRect.X + pieceSize.Width,
						destRect.Y,
						destRect.Width - pieceSize.Width * 2,
						pieceSize.Height);
					source = new Rectangle(
						pieceSize.Width,
						0,
						img.Width - pieceSize.Width * 2,
						pieceSize.Height);

					gr.DrawImage(
						img,
						target,
						source,
						GraphicsUnit.Pixel);

					// horizontal bottom edge
					target.Y = destRect.Bottom - pieceSize.Height;
					source.Y = img.Height - pieceSize.Height;
					gr.DrawImage(
						img,
						target,
						source,
						GraphicsUnit.Pixel);
				}

				// -vertical edges:
				if (pieceSize.Width > 0)
				{
					// vertical left edge:
					target = new Rectangle(
						destRect.X,
						destRect.Y + pieceSize.Height,
						pieceSize.Width,
						destRect.Height - pieceSize.Height * 2);
					source = new Rectangle(
						0,
						pieceSize.Height,
						pieceSize.Width,
						img.Height - pieceSize.Height * 2);

					gr.DrawImage(
						img,
						target,
						source,
						GraphicsUnit.Pixel);

					// vertical right edge:
					target.X = destRect.Right - pieceSize.Width;
					source.X = img.Width - pieceSize.Width;
					gr.DrawImage(
						img,
						target,
						source,
						GraphicsUnit.Pixel);
				}

				// -inner part:
				target = new Rectangle(
					destRect.X + pieceSize.Width,
					destRect.Y + pieceSize.Height,
					destRect.Width - pieceSize.Width * 2,
					destRect.Height - pieceSize.Height * 2);
				source = new Rectangle(
					pieceSize.Width,
					pieceSize.Height,
					img.Width - pieceSize.Width * 2,
					img.Height - pieceSize.Height * 2);

				gr.DrawImage(
					img,
					target,
					source,
					GraphicsUnit.Pixel);

				return bmp;
			} //end using(gr)				
		}

		#endregion

		private bool IsRowEmpty(int row, int colStart, int colCount)
		{
			for (int col = colStart; col < colCount; col++)
			{
				 object val = _grid.GetData(row, col);
				 // A row counts as empty unless it has non-empty string data, an image or a check
				 // box. Non-string values such as numbers also stop a row from counting as empty.
				 if (val is string && ((string)val).Length != 0) return false;
				 if (val != null && !(val is string) && !(val is DBNull)) return false;
				 if (_grid.GetCellImage(row, col) != null) return false;
				 if (_grid.IsCellCheckBox(row, col)) return false;
			}
			return true;
		}
	}
}
