/*
 * Copies a grid's first split to and from a workbook sheet. Import loads a file and guesses one
 * type per column from the cell values below the frozen header rows. It then builds or reuses grid
 * columns, fills one grid row per sheet row at the deepest outline level, and marks merged
 * columns. Export writes a caption row, then walks the split's rows through the recursive
 * ProcessRow, which turns group rows into outline levels and runs of equal values into merged
 * ranges, and finally writes an optional footer row. Both share the _sheet field, and ProcessRow
 * needs _columnFormats and _mergeList, which Export fills first.
 */
using System;
using System.Collections.Generic;
using C1.Win.C1TrueDBGrid;
using System.Data;
using System.IO;
using System.Windows.Forms;
using C1.ZenraFen;
using System.Drawing.Printing;
using System.Drawing;
using C1.Win.C1TrueDBGrid.Util;

namespace C1.Win.C1TrueDBGrid.Excel
{
	internal class ExcelExporter
	{
		private C1TrueDBGrid _grid;
		private Split _split;
		private C1DisplayColumnCollection _displayColumns;
		/// <summary>
		/// Per display column, the .NET number format and its Excel equivalent; built in Export's
		/// header loop and read for every data cell in ProcessRow.
		/// </summary>
		private Dictionary<C1DisplayColumn, ColumnFormat> _columnFormats;
		private XLSheet _sheet;
		/// <summary>
		/// One slot per display column holding the sheet row where the current run of equal values
		/// began, or -1 when no run is open.
		/// </summary>
		private List<int> _mergeList;
		/// <summary>
		/// Sheet column that receives a group row's caption: the first visible column, or column 0
		/// when hidden columns are included or none is visible.
		/// </summary>
		private int _firstVisibleCol;
		/// <summary>
		/// Sheet row of the last data row written; merge checks compare the current value with the
		/// cell in this row.
		/// </summary>
		private int _prevRow = -1;

		#region Constructors
		/// <summary>
		/// Only the first split is read or written.
		/// </summary>
		internal ExcelExporter(C1TrueDBGrid grid)
		{
			_grid = grid;
			_split = _grid.Splits[0];
			_displayColumns = _split.DisplayColumns;
			_columnFormats = new Dictionary<C1DisplayColumn, ColumnFormat>();
		}

		#endregion Constructors

		#region Methods
		/// <summary>
		/// Replaces the grid's contents with a sheet. The three Allow checks run before anything is
		/// touched, so a grid that forbids adding, updating or deleting is left unchanged.
		/// </summary>
		public void Import(string fileName, string sheetName)
		{
			if (!_grid.AllowAddNew)
				throw new NotSupportedException("Import is not allowed when AllowAddNew is false.");
			if (!_grid.AllowUpdate)
				throw new NotSupportedException("Import is not allowed when AllowUpdate is false.");
			if (!_grid.AllowDelete)
				throw new NotSupportedException("Import is not allowed when AllowDelete is false.");
			Form frm = _grid.FindForm();
			Cursor c = null;
			if (frm != null)
				c = frm.Cursor;
			try
            {
				if (frm != null)
					frm.Cursor = Cursors.WaitCursor;
				// Error events raised while values are assigned are marked handled so one bad cell
				// does not stop the import; the handler is removed in finally.
				_grid.Error += new ErrorEventHandler(_grid_Error);
				_grid.BeginUpdate();
				C1XLBook book = new C1XLBook();
				// Only the .xlsx extension, in any letter case, selects the OpenXml reader; other
				// files use the default load.
				if (Path.GetExtension(fileName).ToLower() == ".xlsx")
					book.Load(fileName, FileFormat.OpenXml);
				else
					book.Load(fileName);
				// A null or empty sheet name picks the first sheet.
				if (!string.IsNullOrEmpty(sheetName))
					_sheet = book.Sheets[sheetName];
				else
					_sheet = book.Sheets[0];
				_grid.GroupedColumns.Clear();
				// Sheet sizes are in twips and are converted to pixels for the grid's default row
				// height and column width.
				_grid.Font = _sheet.Book.DefaultFont;
				((BaseGrid.Frame)_grid).RowHeight = C1XLBook.TwipsToPixels(_sheet.DefaultRowHeight);
				_grid.DefColWidth = C1XLBook.TwipsToPixels(_sheet.DefaultColumnWidth);
				string name = "Column";
				int colCount = _sheet.Columns.Count;
				List<Type> types = new List<Type>();
				//Case 74362: Bound Mode does not populate columns
				if (((BaseGrid.Frame)_grid).IsBoundMode)
				{
					// In bound mode the existing columns are kept, and no more sheet columns are
					// read than the grid already has.
					if (_grid.Columns.Count < colCount)
						colCount = _grid.Columns.Count;
				}
				else
					_grid.Columns.Clear();
				// Rows above the frozen count are treated as header rows, so data scanning starts
				// at the first unfrozen row.
				int sheetRowStart = _sheet.Rows.Frozen;
				int sheetRows = _sheet.Rows.Count;
				int excessColCount = 0;

				// First pass guesses each column's type: the first non-null value sets it, and a
				// later value of a different type widens it to string. A column with no values
				// also becomes string, so numbers 1 and 2 followed by text "x" give string.
				for (int i = 0; i < colCount; i++)
				{
					bool isEmptyCol = true;
					XLColumn sheetCol = _sheet.Columns[i];
					Type type = null;
					for (int rowIndex = sheetRowStart; rowIndex < sheetRows; rowIndex++)
					{
						C1.ZenraFen.XLCell cell = _sheet.GetCell(rowIndex, i);
						object obj = cell == null ? null : cell.Value;
						if (obj == null)
							continue;
						isEmptyCol = false;
						Type colType = obj.GetType();
						if (type == null)
							type = colType;
						else if(type != colType)
							type = typeof(string);
					}
					if (type == null)
						type = typeof(string);
					types.Add(type);
					// Only trailing empty columns are counted, because a non-empty column resets
					// the count; data, empty, data, empty, empty gives 2 and keeps 3 columns.
					if (isEmptyCol)
						excessColCount++;
					else
						excessColCount = 0;
				}
				colCount -= excessColCount;
				for (int i = 0; i < colCount; i++)
				{
					XLColumn sheetCol = _sheet.Columns[i];
					string caption = string.Empty;
					// The caption comes from the last frozen row; with no frozen rows, or no cell
					// there, it is "Column" plus the index, such as Column0.
					if (_sheet.Rows.Frozen > 0)
					{
						C1.ZenraFen.XLCell cell = _sheet.GetCell(_sheet.Rows.Frozen - 1, i);
						if (cell == null)
							caption = name + i.ToString();
						else
							caption = cell.Text;
					}
					else
						caption = name + i.ToString();
					//Case 74362: Bound Mode does not populate columns
					C1DataColumn dataCol;
					if (!((BaseGrid.Frame)_grid).IsBoundMode)
					{
						dataCol = new C1DataColumn(caption, types[i]);
						_grid.Columns.Add(dataCol);
					}
					else
					{
						dataCol = _grid.Columns[i];
					}
					C1DisplayColumn displayCol = _split.DisplayColumns[dataCol];
					// Only the last column inside the sheet's frozen area is flagged frozen; with
					// no frozen columns the index -1 never matches.
					if (i == _sheet.Columns.Frozen - 1)
						displayCol.Frozen = true;
					// Only a non-negative sheet width is applied, otherwise the grid's default
					// width stays.
					if (sheetCol.Width >= 0)
						displayCol.Width = C1XLBook.TwipsToPixels(sheetCol.Width);
					displayCol.Visible = sheetCol.Visible;
					if (sheetCol.Style != null)
					{
						displayCol.Style = StyleFromExcel(sheetCol.Style);
						dataCol.NumberFormat = XLStyle.FormatXLToDotNet(sheetCol.Style.Format);
					}
					else
					{
						// Without a column style, the number format is taken from the style of the
						// first data cell, when it has one.
						C1.ZenraFen.XLCell firstCell = _sheet.GetCell(_sheet.Rows.Frozen, i);
						if (firstCell != null && firstCell.Style != null)
							dataCol.NumberFormat = XLStyle.FormatXLToDotNet(firstCell.Style.Format);
					}
				}

				// Every column is then shown, overriding the visibility just copied from the
				// sheet.
				foreach (C1DisplayColumn col in _grid.Splits[0].DisplayColumns)
				{
					col.Visible = true;
				}
				// The deepest outline level marks the detail rows; shallower rows are taken as
				// group rows and skipped. With no outlining all levels are 0 and every row from
				// the first data row is imported.
				int maxOutlevel = 0;
				for (int rowIndex = sheetRowStart; rowIndex < sheetRows; rowIndex++)
				{
					XLRow sheetRow = _sheet.Rows[rowIndex];
					if (sheetRow.OutlineLevel > maxOutlevel)
						maxOutlevel = sheetRow.OutlineLevel;
				}
				// Unbound grids get a fresh row set sized to the detail-row count. Bound grids
				// have their DataSet or DataTable cleared, or otherwise have rows deleted one by
				// one until none remain.
				if (!((BaseGrid.Frame)_grid).IsBoundMode)
				{
					((BaseGrid.Frame)_grid).SetDataBinding();
					((BaseGrid.Frame)_grid).Rows.Clear();
					// one grid row for each data row: the header rows and group rows are left out
					int dataRows = 0;
					for (int rowIndex = sheetRowStart; rowIndex < sheetRows; rowIndex++)
						if (_sheet.Rows[rowIndex].OutlineLevel == maxOutlevel)
							dataRows++;
					if (dataRows > 0)
						((BaseGrid.Frame)_grid).AddRows(dataRows);
				}
				else if (((BaseGrid.Frame)_grid).DataSource is DataSet)
				{
					(((BaseGrid.Frame)_grid).DataSource as DataSet).Clear();
                }
                else if (((BaseGrid.Frame)_grid).DataSource is DataTable)
                {
					(((BaseGrid.Frame)_grid).DataSource as DataTable).Clear();
				}
                else
                {
					while (((BaseGrid.Frame)_grid).RowCount > 0)
					{
						_grid.Delete();
					}
				}
				// Grid row that the next detail row lands in; it advances only for detail rows.
				int visibleRowIndex = 0;
				for (int rowIndex = sheetRowStart; rowIndex < sheetRows; rowIndex++)
				{
					XLRow sheetRow = _sheet.Rows[rowIndex];
					if (sheetRow.OutlineLevel == maxOutlevel)
					{
						// In bound mode each row is appended with AddNewRec, and each cell value
						// is then committed with UpdateData.
						if (((BaseGrid.Frame)_grid).IsBoundMode)
							((BaseGrid.Frame)_grid).AddNewRec();
						BaseGrid.ViewRow dataRow = _split.Rows[visibleRowIndex];
						if (sheetRow.Height >= 0)
							dataRow.Height = C1XLBook.TwipsToPixels(sheetRow.Height);
						dataRow.Visible = sheetRow.Visible;
						for (int i = 0; i < colCount; i++)
						{
							C1.ZenraFen.XLCell cell = _sheet.GetCell(rowIndex, i);
							if (cell != null)
							{
								object obj = cell.Value;
								// String values are replaced by the cell's Text.
								if (obj is System.String)
								{
									obj = cell.Text;
								}
								if (obj is DateTime)
								{
									DateTime d = (DateTime)obj;
									// Dates before 1900 become DateTime.MinValue.
									if (d.Year < 1900)
										obj = DateTime.MinValue;
								}
								//This is for in cell Newlines
								if (obj is string && ((string)obj).IndexOf('\n') > -1 && ((string)obj).IndexOf('\r') < 1) {
									// Text with line feeds and no carriage return after its first
									// character gets CR LF pairs, so "a\nb" becomes "a\r\nb".
									obj = ((string)obj).Replace("\n", "\r\n");
                                }
								// Error values whose message begins with # are wrapped in
								// ZenraFenException, whose ToString returns just that message.
								Exception e = obj as Exception;
								if (e != null && e.Message.StartsWith("#"))
									obj = new ZenraFenException(e.Message);
								//Case 74362: Bound Mode does not populate columns
								if (((BaseGrid.Frame)_grid).IsBoundMode)
								{
									_grid.Columns[i].Value = obj;
									_grid.UpdateData();
								}
								else
								{
									_grid[visibleRowIndex, i] = obj;
								}
							}
						}
						visibleRowIndex++;
					}
				}
				//Case 74401: Import Excel file: Does not import cell merge [ID:14402]
				foreach (XLCellRange item in _sheet.MergedCells)
				{
					// Every grid column the merged range covers gets free merging.
					for (int i = item.ColumnFrom; i <= item.ColumnTo && i < _split.DisplayColumns.Count; i++)
						_split.DisplayColumns[i].Merge = ColumnMergeEnum.Free;
				}

			}
			finally
            {
				// Runs even when loading fails, so the error handler goes, updates resume and the
				// cursor is restored.
				_grid.Error -= new ErrorEventHandler(_grid_Error);
				_grid.EndUpdate();
				if (frm != null)
					frm.Cursor = c;
			}
		}

		/// <summary>
		/// Builds a new one-sheet workbook from the grid and saves it. The format follows the file
		/// extension: .xlsx gives OpenXml, and any other extension gives BIFF8.
		/// </summary>
		public void Export(string fileName, string sheetName, PrinterSettings ps, bool includeHiddenColumns)
		{
			Form frm = _grid.FindForm();
			Cursor c = null;
			if (frm != null)
				c = frm.Cursor;
			try
			{
				_columnFormats.Clear();
				C1XLBook book = new C1XLBook();
				book.Sheets.Clear();
				FileFormat fileFormat = Path.GetExtension(fileName).ToLower() == ".xlsx" ? FileFormat.OpenXml : FileFormat.Biff8;
				if (fileFormat == FileFormat.OpenXml)
					book.CompatibilityMode = CompatibilityMode.Excel2007;
				// A null or empty sheet name becomes Sheet1.
				if (string.IsNullOrEmpty(sheetName))
					sheetName = "Sheet1";
				_sheet = book.Sheets.Add(sheetName);
				// Printer margins are in hundredths of an inch, so a margin of 100 becomes 1.0.
				if (ps != null)
				{
					XLPrintSettings printSettings = _sheet.PrintSettings;
					printSettings.PaperKind = ps.DefaultPageSettings.PaperSize.Kind;
					printSettings.Landscape = ps.DefaultPageSettings.Landscape;
					var margin = ps.DefaultPageSettings.Margins;
					printSettings.MarginLeft = margin.Left / 100.0;
					printSettings.MarginRight = margin.Right / 100.0;
					printSettings.MarginTop = margin.Top / 100.0;
					printSettings.MarginBottom = margin.Bottom / 100.0;
				}
				book.DefaultFont = _grid.Font;
				_sheet.ShowGridLines = true;
				_sheet.DefaultRowHeight = C1XLBook.PixelsToTwips(((BaseGrid.Frame)_grid).RowHeight);
				_sheet.DefaultColumnWidth = C1XLBook.PixelsToTwips(_grid.DefColWidth);
				_sheet.OutlinesBelow = false;
				_mergeList = new List<int>();

				// Header loop: each display column writes its caption into row 0, copies width and
				// visibility, and records its number format, so sheet columns keep the grid's
				// display order.
				int frozenCol = -1;
				_firstVisibleCol = -1;
				for (int i = 0; i < _displayColumns.Count; i++)
				{
					var displayCol = _displayColumns[i];
					XLColumn sheetColumn = _sheet.Columns[i];
					_sheet[0, i].Value = displayCol.DataColumn.Caption;
					_sheet[0, i].Style = ConvertStyle(displayCol.HeadingStyle, null);
					sheetColumn.Width = C1XLBook.PixelsToTwips(displayCol.Width);
					sheetColumn.Visible = displayCol.Visible;
					// Guid columns get an empty format, and formats named Edit Mask or FormatText
					// Event become null; either way ProcessRow then exports display text instead
					// of raw data.
					string dotNetFormat = NumberFormat.MapFormat(displayCol.DataColumn.NumberFormat);
					if (displayCol.DataColumn.DataType == typeof(Guid))
						dotNetFormat = string.Empty;
					//Case 74037: Export does not apply the edit mask or event based format [ID:14080]
					if (dotNetFormat == "Edit Mask" || dotNetFormat == "FormatText Event")
						dotNetFormat = null;
					_columnFormats.Add(displayCol, new ColumnFormat()
					{
						Format = dotNetFormat,
						XLFormat = C1.ZenraFen.XLStyle.FormatDotNetToXL(dotNetFormat)
					});
					if (displayCol.Visible | includeHiddenColumns)
					{
						if (_firstVisibleCol == -1)
							_firstVisibleCol = i;
					}
					// Ends one past the last frozen column, so frozen columns 0 and 1 give a sheet
					// frozen count of 2.
					if (displayCol.Frozen)
						frozenCol = i + 1;
					// One merge slot per column, starting with no open run.
					_mergeList.Add(-1);
				}
				if (_firstVisibleCol == -1)
					_firstVisibleCol = 0;

				_sheet.Rows[0].Height = C1XLBook.PixelsToTwips(_split.ColumnCaptionHeight);
				if (frozenCol != -1)
					_sheet.Columns.Frozen = frozenCol;
				// Row 0 holds the captions and is frozen, so data starts at sheet row 1.
				_sheet.Rows.Frozen = 1;

				int sheetRow = 1;
				// In a group-by view only top-level group rows are passed here; ProcessRow reaches
				// deeper groups and their detail rows through recursion.
				foreach (BaseGrid.ViewRow rowObj in _split.Rows)
				{
					GroupRow gr = (rowObj as GroupRow);
					if ((_split is GroupByView) && (gr != null) && gr.Level > 0)
						continue;
					ProcessRow(rowObj, ref sheetRow);
				}

				//ColumnFooter support
				if (_grid.ColumnFooters)
				{
					// The footer row goes right after the last written row, using the column's
					// footer style or, when that is null, the split's; columns not found by name
					// are skipped.
					for (int i = 0; i < _displayColumns.Count; i++)
					{
						var displayCol = _displayColumns[i];
						C1DataColumn dataCol = _grid.Columns[displayCol.Name];
						if (dataCol == null)
						{
							continue;
						}
						XLColumn sheetCol = _sheet.Columns[i];
						_sheet[sheetRow, i].Value = dataCol.FooterText;
						_sheet[sheetRow, i].Style = ConvertStyle(displayCol.FooterStyle ?? _split.FooterStyle, null);
					}
				}
				book.Save(fileName, fileFormat);
			}
			finally
			{
				if (frm != null)
					frm.Cursor = c;
			}
		}

		/// <summary>
		/// Writes one view row into sheet row sheetRow and advances it. A group row also recurses
		/// into its children one outline level deeper, so a group with three detail rows uses four
		/// sheet rows.
		/// </summary>
		private void ProcessRow(BaseGrid.ViewRow row, ref int sheetRow, int outLevel = 0)
		{
			// A row height of -1 falls back to the grid's default height.
			_sheet.Rows[sheetRow].Height = C1XLBook.PixelsToTwips((row.Height != -1 ? row.Height : ((BaseGrid.Frame)_grid).RowHeight));
			//Case 74044: Dont export <Add New> Template [ID:14086]
			GroupRow gr = (row as GroupRow);
			if (gr == null)
			{
				// When columns are grouped, a detail row at level 0 is not exported; detail rows
				// are written only through their group's recursion.
				if (outLevel == 0 && _grid.GroupedColumns.Count > 0)
					return;
				bool doNotMerge = false;
				int displayDataRow = row.DataRowIndex;
				// DataRowIndex -1 means no data row stands behind this view row, so nothing is
				// written and sheetRow does not advance.
				if (displayDataRow == -1)
					return;
				for (int i = 0; i < _displayColumns.Count; i++)
				{
					var displayCol = _displayColumns[i];
					object obj;
					// With no format the displayed text is exported; with one, the raw value is
					// exported and the Excel format set below formats it.
					if (string.IsNullOrEmpty(_columnFormats[displayCol].Format))
					{
						obj = ((BaseGrid.Frame)_grid).GetDisplayData(displayDataRow, displayCol.DataColumn, -1);
					}
					else
					{
						obj = ((BaseGrid.Frame)_grid).GetData(displayDataRow, displayCol.DataColumn, -1);
					}
					//end Case 74037
					if (obj == null || obj == System.DBNull.Value)
					{
						// Nulls and DBNull become empty strings, so obj is never null in the style
						// and merge steps below.
						obj = "";
					}

					//Case 74021: ExportToExcel exports Guid to Export to Excel with Net Format G, also change Excel Format  [ID:14062]
					if (obj is Guid)
					{
						Guid guid = (Guid)obj;
						// Guids are written as text, with the column's NumberFormat used as the
						// Guid format specifier.
						obj = guid.ToString(displayCol.DataColumn.NumberFormat);
					}
					_sheet[sheetRow, i].Value = obj;

					//Case 74022: ExportToExcel does not export Background color [ID:14063]
					Style sellaRex = ((BaseGrid.View)_split).GetDataSellaRex(row, displayDataRow, i, obj.ToString());
					_sheet[sheetRow, i].Style = ConvertStyle(sellaRex, obj);
					//Case 74456: ExportExcel does not remove Row Divider if style is set to Okay [ID: 14456]
					if (_grid.RowDivider.Style == LineStyleEnum.None)
					{
						_sheet[sheetRow, i].Style.BorderBottom = XLLineStyleEnum.None;
						_sheet[sheetRow, i].Style.BorderTop = XLLineStyleEnum.None;
					}

					// The column's Excel format is set after the style is replaced, so it is kept.
					_sheet[sheetRow, i].Style.Format = _columnFormats[displayCol].XLFormat;
					// A run opens at its first row. It closes when the value differs from the
					// previous data row, or when the column is Restricted and the nearest merging
					// column to its left broke its run in this row; it is merged only if it spans
					// two or more rows. Values A, A, A, B in rows 1 to 4 merge rows 1 to 3 and
					// open a new run at row 4.
					if (displayCol.Merge != ColumnMergeEnum.None)
					{
						if (_mergeList[i] == -1)
							_mergeList[i] = sheetRow;
						else if (!obj.Equals(_sheet[_prevRow, i].Value)
							|| ((displayCol.Merge == ColumnMergeEnum.Restricted) && doNotMerge))
						{
							if (sheetRow - _mergeList[i] > 1)
								_sheet.MergedCells.Add(new XLCellRange(_mergeList[i], _prevRow, i, i));
							_mergeList[i] = sheetRow;
							doNotMerge = true;
						}
						else
							doNotMerge = false;
					}
				}

				// Only data rows update _prevRow, so merge comparisons never look at group rows.
				_prevRow = sheetRow;

			}
			else
			{
				// Group row: the caption goes into _firstVisibleCol, and every other column gets
				// the text that GetData returns for the group.
				var grData = gr.GroupedText;

				GroupByView gView = (_split as GroupByView);
				//Case 74020: ExportExcel does not export localized dates [ID:14061]
				C1DataColumn dataColumn = ((C1DataColumnCollection)_grid.GroupedColumns)[gr.Level];
				C1DisplayColumn displayColumn = ((Split)gView).DisplayColumns[dataColumn];
				if (gView != null)
					grData = gView.getGroupedData(gr, -1, displayColumn);

				_sheet[sheetRow, _firstVisibleCol].Value = grData;
				int displayDataRow = row.DataRowIndex;

				Style sellaRex = ((BaseGrid.View)_split).GetDataSellaRex(row, displayDataRow, ((Split)gView).DisplayColumns.IndexOf(displayColumn), gr.GroupedText);
				_sheet[sheetRow, _firstVisibleCol].Style = ConvertStyle(sellaRex, grData);

				for (int i = 0; i < _displayColumns.Count; i++)
				{
					// A group row ends every open run at the last data row before it, merging when
					// the run spans two or more rows; each slot is then reset.
					if (_mergeList[i] != -1)
					{

						if (sheetRow - _mergeList[i] > 1)
							_sheet.MergedCells.Add(new XLCellRange(_mergeList[i], _prevRow, i, i));
					}
					_mergeList[i] = -1;
					if (i == _firstVisibleCol)
						continue;
					grData = gView.GetData(gr, i, _displayColumns[i]).ToString();
					_sheet[sheetRow, i].Value = grData;
					sellaRex = ((BaseGrid.View)_split).GetDataSellaRex(row, displayDataRow, i, grData);
					_sheet[sheetRow, i].Style = ConvertStyle(sellaRex, grData);

				}
			}
			// Outline level equals recursion depth, so detail rows under a top-level group sit at
			// level 1, below their group row because OutlinesBelow is false.
			_sheet.Rows[sheetRow].OutlineLevel = outLevel;
			sheetRow++;
			if (gr == null)
				return;
			outLevel++;
			// Children are written one level deeper, and sheetRow, passed by reference, keeps
			// counting through the recursion.
			foreach (BaseGrid.ViewRow rowObj in gr.m_rows)
			{
				ProcessRow(rowObj, ref sheetRow, outLevel);
			}
			outLevel--;
		}
		#endregion Methods


		/// <summary>
		/// Marks each grid error it receives as handled; it is attached only while Import runs.
		/// </summary>
		private void _grid_Error(object sender, ErrorEventArgs e)
		{
			e.Handled = true;
		}

		/// <summary>
		/// Maps a grid style to a new Excel style. The font is always copied, and all four borders
		/// become hair lines or none depending on the grid border type. Colors are copied only when
		/// they differ from the system window colors, and alignment is mapped by enum. A null style
		/// gives null.
		/// </summary>
		private XLStyle ConvertStyle(Style style, object value)
		{
			if (style == null)
				return null;
			XLStyle xlStype = new XLStyle(_sheet.Book);
			xlStype.Font = style.Font;
			if (style.Borders.BorderType == BorderTypeEnum.None)
			{
				xlStype.BorderTop = xlStype.BorderBottom = xlStype.BorderRight = xlStype.BorderLeft = XLLineStyleEnum.None;
			}
			else
			{
				xlStype.BorderTop = xlStype.BorderBottom = xlStype.BorderRight = xlStype.BorderLeft = XLLineStyleEnum.Hair;
			}

			if (style.ForeColor != SystemColors.WindowText)
				xlStype.ForeColor = style.ForeColor;
			if (style.BackColor != SystemColors.Window)
			{
				xlStype.ForeColor = style.ForeColor;
				xlStype.BackColor = style.BackColor;
			}
			xlStype.WordWrap = style.WrapText;
			// Near maps to Left and Far to Right; any value not listed becomes General.
			xlStype.AlignHorz = style.HorizontalAlignment == AlignHorzEnum.Near ? XLAlignHorzEnum.Left : style.HorizontalAlignment == AlignHorzEnum.Far ? XLAlignHorzEnum.Right : style.HorizontalAlignment == AlignHorzEnum.Justify ? XLAlignHorzEnum.Justify : style.HorizontalAlignment == AlignHorzEnum.Center ? XLAlignHorzEnum.Center : XLAlignHorzEnum.General;
			// Any vertical alignment other than Top or Center becomes Bottom.
			xlStype.AlignVert = style.VerticalAlignment == AlignVertEnum.Top ? XLAlignVertEnum.Top : style.VerticalAlignment == AlignVertEnum.Center ? XLAlignVertEnum.Center : XLAlignVertEnum.Bottom;
			return xlStype;
		}
		private Style StyleFromExcel(XLStyle style)
		{

			return StyleFromExcel(style, null);
		}
		/// <summary>
		/// Builds a grid style from the grid's normal style, copies font, colors, wrap and
		/// alignment, and adds it to the grid's Styles before returning it; a null style gives
		/// null.
		/// </summary>
		private Style StyleFromExcel(XLStyle style, object value)
		{
			if (style == null)
				return null;
			Style gStyle = new Style(((BaseGrid.Frame)_grid).m_styleNormal);
			if (style.Font != null)
				gStyle.Font = style.Font;
			// A transparent fore color with no fill and a transparent back color falls back to
			// opaque black; in other transparent cases the inherited fore color stays.
			if (style.ForeColor.A != 0)
			{
				gStyle.ForeColor = style.ForeColor;
			}
			else if (style.BackPattern == XLPatternEnum.None && style.BackColor.A == 0)
				gStyle.ForeColor = Color.FromArgb(255, 0, 0, 0);

			// The back color is used only when the cell has a fill pattern and a non-transparent
			// color.
			if ((style.BackPattern != XLPatternEnum.None) && style.BackColor.A != 0)
			{
				gStyle.BackColor = style.BackColor;
			}
			gStyle.WrapText = style.WordWrap;

			gStyle.VerticalAlignment = style.AlignVert == XLAlignVertEnum.Bottom ? AlignVertEnum.Bottom : style.AlignVert == XLAlignVertEnum.Center ? AlignVertEnum.Center : AlignVertEnum.Top;
			// Right and Fill map to Far, Left to Near, Center and General to themselves, and
			// anything else to Justify.
			gStyle.HorizontalAlignment = style.AlignHorz == XLAlignHorzEnum.Right || style.AlignHorz == XLAlignHorzEnum.Fill ?
				AlignHorzEnum.Far : style.AlignHorz == XLAlignHorzEnum.Left ?
				AlignHorzEnum.Near : style.AlignHorz == XLAlignHorzEnum.Center ?
				AlignHorzEnum.Center : style.AlignHorz == XLAlignHorzEnum.General ?
				AlignHorzEnum.General : AlignHorzEnum.Justify;

			_grid.Styles.Add(gStyle);
			return gStyle;
		}


		/// <summary>
		/// Wraps a sheet error value so the grid shows only its message text, such as #N/A, because
		/// ToString returns just the message.
		/// </summary>
		private class ZenraFenException : Exception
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
	}
}
