using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using ZenraFen;
using C1.Win.C1TrueDBGrid;
using System.Linq;
using C1.Win.C1TrueDBGrid.BaseGrid;
using C1.Win.C1TrueDBGrid.Excel;

/// <summary>
/// Copies a C1TrueDBGrid to and from a C1XLBook worksheet, working only on the first split of the
/// grid.
/// </summary>
internal class GridExcelBridge
{
	#region data

	C1.Win.C1TrueDBGrid.C1TrueDBGrid _g;

	// Fields for fast access
	Split _s;
	C1DisplayColumnCollection _dc;

	/// <summary>
	/// Holds the .NET format and the Excel format for each exported display column, so each row
	/// reuses the formats mapped once; it is cleared at the start of each export.
	/// </summary>
	Dictionary<C1DisplayColumn, ColumnFormat> XLDisplayFormats = new Dictionary<C1DisplayColumn, ColumnFormat>();

	// Import data
	XLSheet _sh;
	/// <summary>
	/// For each exported column, the sheet row where the current run of equal values started, or -1
	/// when no run is open.
	/// </summary>
	List<int> _toMerge;
	/// <summary>
	/// The sheet column that receives group header text: the first exported column, or 0 when there
	/// is none.
	/// </summary>
	int _grpIndent;
	/// <summary>
	/// The sheet row of the last data row written, used to find where a merge run ends.
	/// </summary>
	int _lastRow = -1;

	#endregion

	#region constructor

	internal GridExcelBridge(C1.Win.C1TrueDBGrid.C1TrueDBGrid grid)
	{
		_g = grid;
		// Only split 0 is read and written, so other splits are ignored.
		_s = _g.Splits[0];
		_dc = _s.DisplayColumns;
	}

	#endregion

	#region public methods

	/// <summary>
	/// Imports Excel
	/// </summary>
	public void ImportSheet(string fileName, string sheetName, bool useTranslateValues)
	{
		// validate
		if (!_g.AllowAddNew)
            throw new NotSupportedException("Import is not allowed when AllowAddNew is false.");

		// Import clears or deletes the existing rows and then adds new ones, so it needs all three
		// permissions.
		if (!_g.AllowUpdate)
            throw new NotSupportedException("Import is not allowed when AllowUpdate is false.");

		if (!_g.AllowDelete)
            throw new NotSupportedException("Import is not allowed when AllowDelete is false.");

		// get parent form
		Form parentForm = _g.FindForm();
		Cursor cursor = null;
		// The form cursor is saved so the finally block can restore it even if loading fails.
		if (parentForm != null)
			cursor = parentForm.Cursor;

		try
		{
			if (parentForm != null)
				parentForm.Cursor = Cursors.WaitCursor;
			// Grid errors raised while values are assigned are marked handled, so a value that
			// does not fit does not stop the import.
			_g.Error += OnGridError;

			_g.BeginUpdate();

			// read book
			C1XLBook book = new C1XLBook();
			// The extension test ignores case; any extension other than ".xlsx" is loaded as the
			// default format.
			if (System.IO.Path.GetExtension(fileName).ToLower() == ".xlsx")
				book.Load(fileName, FileFormat.OpenXml);
			else
				book.Load(fileName);

			// A null or empty name picks the first sheet.
			_sh = string.IsNullOrEmpty(sheetName) ? book.Sheets[0] : book.Sheets[sheetName];

			// remove groups, as they require columns to exist
			_g.GroupedColumns.Clear();

			// init grid properties...
			_g.Font = _sh.Book.DefaultFont.ToFont();
			// Sheet sizes are stored in twips, and the grid uses pixels.
			_g.RowHeight = (int)C1XLBook.TwipsToPixels(_sh.DefaultRowHeight);
			_g.DefColWidth = (int)C1XLBook.TwipsToPixels(_sh.DefaultColumnWidth);

			// add data?..
			string colname = "Column";
			int grpLevel;
			// In bound mode this is cut to the existing grid column count, so extra sheet columns
			// are dropped.
			int cols = _sh.Columns.Count;

			// If import within current grid's data result in new columns add data types from excel
			// otherwise just import data leave as it is
			if (_g.IsBoundMode)
			{
				// If existing columns is less than excel columns
				if (_g.Columns.Count < cols)
					cols = _g.Columns.Count;
			}
			else
			{
				// delete old columns
				_g.Columns.Clear();
			}

			// Frozen rows are treated as header rows, and data is read from the first row after
			// them.
			int sRow = _sh.Rows.Frozen;
			int mRow = _sh.Rows.Count;

			int emptyColumn = 0;
			List<Type> excelDataTypes = new List<Type>();
			// See if length of any column is equal to zero then skip those columns
			for (int c = 0; c < cols; c++)
			{
				bool isEmpty = true;

				var excelCol = _sh.Columns[c];

				Type type = null;

				// A column whose cells all hold one type keeps that type; mixed types or an
				// all-empty column become string.
				for (int r = sRow; r < mRow; r++)
				{
					XLCell cell = _sh.GetCell(r, c);
					object o = cell != null ? cell.Value : null;
					if (o != null)
					{
						isEmpty = false;
						Type t = o.GetType();
						if (type == null)
							type = t;
						else if (type != t)
							type = typeof(string);
					}
				}

				if (type == null)
					type = typeof(string);

				excelDataTypes.Add(type);

				// The counter resets on every non-empty column, so only empty columns at the right
				// end are trimmed. For example, with 5 columns where columns 3 and 4 are empty,
				// cols becomes 3.
				if (isEmpty)
					emptyColumn++;
				else
					emptyColumn = 0;
			}
			cols -= emptyColumn;

			// columns...
			for (int c = 0; c < cols; c++)
			{
				XLColumn col = _sh.Columns[c];
				string cname = string.Empty;

				// create grid column...
				if (_sh.Rows.Frozen > 0)
				{
					// The last frozen row gives the header text; without frozen rows the names are
					// "Column0", "Column1" and so on.
					var cell = _sh.GetCell(_sh.Rows.Frozen - 1, c);
					if (cell == null)
						cname = colname + c.ToString();
					else
						cname = cell.Text;
				}
				else
					cname = colname + c.ToString();
				C1DataColumn gridColumn;

				if (!_g.IsBoundMode)
				{
					gridColumn = new C1DataColumn(cname, excelDataTypes[c]);
					_g.Columns.Add(gridColumn);
				}
				else
				{
					gridColumn = _g.Columns[c];
				}

				C1DisplayColumn dc = _s.DisplayColumns[gridColumn];

				// Columns.Frozen is a count, so the column at index count minus 1 marks the freeze
				// edge.
				if(c == _sh.Columns.Frozen - 1)
					dc.Frozen = true;

				if (col.Width >= 0)
					dc.Width = (int)C1XLBook.TwipsToPixels(col.Width);

				dc.Visible = col.Visible;

				// custom formatting...
				if (col.Style != null)
				{
					// A column style sets both the display style and the number format; otherwise
					// the number format is taken from the first data cell's style.
					dc.Style = GetStyle(col.Style);
					gridColumn.NumberFormat = XLStyle.FormatXLToDotNet(col.Style.Format);
            }
				else if (_sh.GetCell(_sh.Rows.Frozen, c) != null && _sh.GetCell(_sh.Rows.Frozen, c).Style != null)
				{
					gridColumn.NumberFormat = XLStyle.FormatXLToDotNet(_sh.GetCell(_sh.Rows.Frozen, c).Style.Format);
				}
			}

			// display all columns
			foreach (C1DisplayColumn dc in _g.Splits[0].DisplayColumns)
			{
				// This runs after the loop, so every column ends up visible whatever col.Visible
				// gave.
				dc.Visible = true;
			}

			// rows
			// get max outline level...
			grpLevel = 0;
			for (int r = sRow; r < mRow; r++)
			{
				XLRow row = _sh.Rows[r];
				if (row.OutlineLevel > grpLevel)
					grpLevel = row.OutlineLevel;
			}
			if (!_g.IsBoundMode)
			{
				_g.SetDataBinding();
				_g.Rows.Clear();
				// Rows are added up front for every data row; header rows and group header rows are not counted.
				int dataRows = 0;
				for (int r = sRow; r < mRow; r++)
				{
					if (_sh.Rows[r].OutlineLevel == grpLevel)
						dataRows++;
				}
				_g.AddRows(dataRows); // speed up...
			}
			else if (_g.DataSource is DataSet)
			{
				((DataSet)_g.DataSource).Clear();
			}
            else if (_g.DataSource is DataTable)
			{
				((DataTable)_g.DataSource).Clear();
			}
			else
			{
				// Data sources other than DataSet or DataTable are emptied one row at a time.
				while (_g.RowCount > 0)
				{
					_g.Delete();
				}
			}

			int curGrpLevel = 0;

			for (int r = sRow; r < mRow; r++)
			{
				XLRow row = _sh.Rows[r];
				// Only rows at the deepest outline level count as data; outline levels above it
				// are group headers from an export and are skipped.
				if (row.OutlineLevel == grpLevel)
				{

					// add new row to the grid...
					if (_g.IsBoundMode)
						_g.AddNewRec();

					// curGrpLevel is the count of data rows imported so far, so it is also the
					// index of the target grid row.
					ViewRow viewRow = _s.Rows[curGrpLevel];

					// row properties
					if (row.Height >= 0)
						viewRow.Height = (int)C1XLBook.TwipsToPixels(row.Height);
					viewRow.Visible = row.Visible;

					// iterate through all columns
					object o;
					for (int c = 0; c < cols; c++)
					{
						var cell = _sh.GetCell(r, c);
						if (cell != null)
						{
							o = cell.Value;

							// Zero returned for dates not assigned in Excel, but DBNull.Value typically used for this purpose for Sql type columns.
							if (o is string)
								o = cell.Text;
							if (o is DateTime)
							{
								// Dates before 1900 are stored as DateTime.MinValue, since unset
								// dates come back as zero.
								if (((DateTime)o).Year < 1900)
									o = DateTime.MinValue;
							}
							if (o is string && ((string)o).IndexOf('\n') > -1)
							{
								// Only bare "\n" line breaks become "\r\n"; text that has '\r'
								// anywhere after its first character is left as it is.
								if (((string)o).IndexOf('\r') < 1)
									o = ((string)o).Replace("\n", "\r\n");
							}

							if(o is Exception && ((Exception)o).Message.StartsWith("#"))
							{
								// Error values such as "#DIV/0!" are wrapped so that ToString
								// returns just the error text.
								o = new CellErrorException(((Exception)o).Message);
							}

							if (_g.IsBoundMode)
							{
								var valueItems = _g.Columns[c]?.ValueItems;
								if (useTranslateValues && valueItems != null && valueItems.Translate)
								{
									// In bound mode, display text is mapped back to the stored
									// value through the column's ValueItems.
									o = valueItems.getValue(o != null ? o.ToString() : null);
								}
								_g.Columns[c].Value = o;
								// Each cell is committed on its own, right after it is assigned.
								_g.UpdateData();
							}
							else
							{
								_g[curGrpLevel, c] = o;
							}
						}
					}
					curGrpLevel++;
				}
			}

			foreach (XLCellRange range in _sh.MergedCells)
			{
				// Every grid column covered by a merged range gets free merging.
				for (int mc = range.ColumnFrom; mc <= range.ColumnTo && mc < _g.Splits[0].DisplayColumns.Count; mc++)
					_g.Splits[0].DisplayColumns[mc].Merge = ColumnMergeEnum.Free;
			}
		}
		finally
		{
			// EndUpdate, detaching the Error handler and restoring the cursor run even when
			// loading throws.
			_g.Error -= OnGridError;
			_g.EndUpdate();
			if (parentForm != null)
				parentForm.Cursor = cursor;
		}
	}
	#endregion

	#region public methods

	/// <summary>
	/// Exports Excel
	/// </summary>
	public void ExportSheet(string fileName, string sheetName, PrinterSettings printerSettings, ExportSettings st)
	{
		// get parent form
		Form parentForm = _g.FindForm();
		Cursor cursor = null;
		if (parentForm != null)
			cursor = parentForm.Cursor;

		try
		{
			// clear fields ...
			XLDisplayFormats.Clear();

			// create a C1XLBook and add a new sheet to it.
			C1XLBook book = new C1XLBook();
			book.Sheets.Clear();
			// The extension test ignores case; ".xlsx" writes OpenXml and any other extension
			// writes the default binary format.
			FileFormat fileFormat = System.IO.Path.GetExtension(fileName).ToLower() == ".xlsx" ? FileFormat.OpenXml : FileFormat.Default;

			if (fileFormat == FileFormat.OpenXml)
				book.CompatibilityMode = CompatibilityMode.Excel2007;

			if (string.IsNullOrEmpty(sheetName))
				sheetName = "Sheet1";

			_sh = book.Sheets.Add(sheetName);

			if (printerSettings != null)
			{
				XLPrintSettings printSettings = _sh.PrintSettings;
				// Margins come in hundredths of an inch, so dividing by 100 gives inches; for
				// example 75 becomes 0.75.
				printSettings.PaperKind = (short)printerSettings.DefaultPageSettings.PaperSize.Kind;
				printSettings.Landscape = printerSettings.DefaultPageSettings.Landscape;
				Margins m = printerSettings.DefaultPageSettings.Margins;
				printSettings.MarginLeft = m.Left / 100.0d;
				printSettings.MarginRight = m.Right / 100.0d;
				printSettings.MarginTop = m.Top / 100.0d;
				printSettings.MarginBottom = m.Bottom / 100.0d;
			}

			// init XLBook properties...
			book.DefaultFont = _g.Font.CreateAdvancedProperties(_g.ForeColor);
			_sh.ShowGridLines = true;
			_sh.DefaultRowHeight = C1XLBook.PixelsToTwips(_g.RowHeight);
			_sh.DefaultColumnWidth = C1XLBook.PixelsToTwips(_g.DefColWidth);
			_sh.OutlinesBelow = false;

			_toMerge = new List<int>();

			// set dates for horizontal freeze, autofilter
			int firstRow = -1;

			_grpIndent = -1;
			bool isCaption = st.HasFlag(ExportSettings.IncludeGridCaption) && !String.IsNullOrEmpty(_g.Caption);
			// With a caption, row 0 holds it and headers move to row 1.
			int capOffset = isCaption ? 1 : 0;

			// create columns...
			bool includeHiddenColumns = st.HasFlag(ExportSettings.IncludeHiddenColumns);
			bool showHiddenColms = st.HasFlag(ExportSettings.ShowHiddenColumns);

			// Both this list and the one in ExportRow use the same filter, so sheet column c means
			// the same display column in both.
			List<C1DisplayColumn> collection = _dc.Cast<C1DisplayColumn>().Where(o => includeHiddenColumns || o.Visible).ToList();
			for (int c = 0; c < collection.Count; c++)
			{
				C1DisplayColumn dc = collection[c];
				XLColumn col = _sh.Columns[c];

				// set column header...
				_sh[capOffset, c].Value = dc.DataColumn.Caption;
				_sh[capOffset, c].Style = GetStyle(dc.HeadingStyle, null);

				// set column width
				col.Width = C1XLBook.PixelsToTwips(dc.Width);

				// take visibility into account
				col.Visible = dc.Visible || showHiddenColms;

				// create a ExcelStyle for the column
				string format = C1.Win.C1TrueDBGrid.Util.NumberFormat.MapFormat(dc.DataColumn.NumberFormat);
				if (dc.DataColumn.DataType == typeof(Guid))
				{
					format = string.Empty;
				}
				// Edit-mask and FormatText-event formats cannot be written to Excel and are
				// dropped.
				if (format == "Edit Mask" || format == "FormatText Event")//edit mask and formattext event is not supported in excel
                    format = null;

				XLDisplayFormats.Add(dc, new ColumnFormat() { DotNetFormat = format, XlFormat = XLStyle.FormatDotNetToXL(format, dc.DataColumn.DataType) });
				//This code is meant for falling to right column when we have data nested
				if ((dc.Visible || includeHiddenColumns) && _grpIndent == -1)
					_grpIndent = c;
				// Ends as the index of the last frozen column plus one, which is then used as the
				// frozen column count.
				if (dc.Frozen)
					firstRow = c + 1;
				
				// One merge slot per exported column, all starting with no open run.
				_toMerge.Add(-1);
			}

			if (_grpIndent == -1)
				_grpIndent = 0;

			// set caption height
			_sh.Rows[capOffset].Height = C1XLBook.PixelsToTwips(_s.ColumnCaptionHeight);

			// set sizes for horizontal freeze, autofilter
			if (firstRow != -1)
				_sh.Columns.Frozen = firstRow;

			// caption
			if (isCaption)
			{
				_sh.MergedCells.Add(new XLCellRange(0, 0, 0, collection.Count() - 1));
				_sh.Rows[0].Height = C1XLBook.PixelsToTwips(_g.CaptionHeight);
				_sh[0, 0].Value = _g.Caption;
				_sh[0, 0].Style = GetStyle(_g.CaptionStyle, null);
			}

			// set sizes for horizontal, vertical freeze
			_sh.Rows.Frozen = 1 + capOffset;

			// cells
			int rowIndex = 1 + capOffset;

			foreach (ViewRow r in _s.Rows)
			{
				var headerRow = r as GroupRow;
				//Ignore if the view is a grouped view, and this is a header row
				//  The headers with indents will be exported with the child rows below
				if (_s is GroupByView && headerRow != null && headerRow.Level > 0)
					continue;

				ExportRow(r, ref rowIndex, st.HasFlag(ExportSettings.UseTranslateValues), includeHiddenColumns);
			}

			// footer (TFS123863)
			if (_g.ColumnFooters)
			{
				for (int c = 0; c < collection.Count; c++)
				{
					C1DisplayColumn gridCol = collection[c];
					// Footers are matched by display column name; when no data column has that
					// name, the footer cell stays empty.
					C1DataColumn col = _g.Columns[gridCol.Name];
					if (col != null)
					{
						XLColumn xlCol = _sh.Columns[c];

						_sh[rowIndex, c].Value = col.FooterText;
						_sh[rowIndex, c].Style = GetStyle(gridCol.FooterStyle ?? _s.FooterStyle, null);

						xlCol.Visible = gridCol.Visible || showHiddenColms;
					}
				}
			}
            // The file is written only after all rows and footers are done, so a failure leaves no
            // partial file.
            book.Save(fileName, fileFormat);
		}
		finally
		{
			if (parentForm != null)
				parentForm.Cursor = cursor;
		}
	}
	#endregion

	#region private methods

	void ExportRow(ViewRow viewRow, ref int excelRowIndex, bool useTranslateValues, bool includeHiddenColumns, int level = 0)
	{
		// A height of -1 means the row uses the grid default height.
		_sh.Rows[excelRowIndex].Height = C1XLBook.PixelsToTwips(viewRow.Height != -1 ? viewRow.Height : _g.RowHeight);

		GroupRow grpRow = viewRow as GroupRow;

		if (grpRow == null)
		{
			// When the grid is grouped, top-level data rows are skipped because they are written
			// under their group headers.
			if (level == 0 && _g.GroupedColumns.Count > 0)
				return;

			ViewRow row = viewRow;
			bool isDifferent = false;
			int rowIndex = row.DataRowIndex;
			// Rows with no data row behind them are not written.
			if (rowIndex == -1)
				return;

			List<C1DisplayColumn> collection = _dc.Cast<C1DisplayColumn>().Where(o => includeHiddenColumns || o.Visible).ToList();
			for (int c = 0; c < collection.Count; c++)
			{
				C1DisplayColumn dc = collection[c];

				object o;
				var valueItem = dc.m_dataCol?.ValueItems;

				if (useTranslateValues && valueItem != null && valueItem.Translate)
				{
					// Translated values export the display text of the value items.
					o = _g.GetData(rowIndex, dc.DataColumn);
					o = valueItem.TranslateValue(o != null ? o.ToString() : null)?.DisplayValue;
				}
				else if (string.IsNullOrEmpty(XLDisplayFormats[dc].DotNetFormat))
				{
					// With no format, the text as the grid shows it is written; with a format, the
					// raw value is written so the Excel format applies to it.
					o = _g.GetDisplayData(rowIndex, dc.DataColumn);
				}
				else
				{
					o = _g.GetData(rowIndex, dc.DataColumn);
				}
				// Null and DBNull become "", so the o.ToString() and o.Equals calls below never
				// meet null.
				if (o == null || o.Equals(DBNull.Value))
					o = "";
				if (o is Guid)
				{
					Guid oGuid = (Guid)o;
					o = oGuid.ToString(dc.DataColumn.NumberFormat);
				}
				_sh[excelRowIndex, c].Value = o;

				// set style...
				var style = _s.GetDataSellaRex(viewRow, rowIndex, _dc.IndexOf(dc), o.ToString());
				_sh[excelRowIndex, c].Style = GetStyle(style, o);
				if (_g.RowDivider.Style == LineStyleEnum.None)
				{
					_sh[excelRowIndex, c].Style.BorderBottom = XLLineStyle.None;
					_sh[excelRowIndex, c].Style.BorderTop = XLLineStyle.None;
				}

				_sh[excelRowIndex, c].Style.Format = XLDisplayFormats[dc].XlFormat;
				// check if needs to merge
				if (dc.Merge != ColumnMergeEnum.None)
				{
					// check if the column needs to hold the cell
					if (_toMerge[c] == -1)
					{
						// do not merge, simply register cell...
						_toMerge[c] = excelRowIndex;
					}
					else
					{
						// is this cell different from the one held?
						// checking with getdisplay data due to the performance issue
						if (!o.Equals(_sh[_lastRow, c].Value) || (dc.Merge == ColumnMergeEnum.Restricted && isDifferent))
						{
							// different!, merge
							if (excelRowIndex - _toMerge[c] > 1)
								_sh.MergedCells.Add(new XLCellRange(_toMerge[c], _lastRow, c, c));

							// merge the cell...
							_toMerge[c] = excelRowIndex;
							isDifferent = true;
						}
						else
						{
							isDifferent = false;
						}

						// eventually last row didn't merged
						if (excelRowIndex == _g.Splits[0].Rows.Count && excelRowIndex - _toMerge[c] >= 1)
							_sh.MergedCells.Add(new XLCellRange(_toMerge[c], excelRowIndex, c, c));
					}
				}
			}
			_lastRow = excelRowIndex;
		}
		else
		{
			// group header row
			String val = grpRow.GroupedText;

			var groupByView = _s as GroupByView;

			// The group level picks which grouped column supplies the header text and style.
			C1DataColumn dataCol = _g.GroupedColumns[grpRow.Level];
			var displayColumn = _s.DisplayColumns[dataCol];

			if (groupByView != null)
				val = groupByView.getGroupedData(grpRow, -1, displayColumn);

			_sh[excelRowIndex, _grpIndent].Value = val;
			int di = viewRow.DataRowIndex;
			Style style = _s.GetDataSellaRex(viewRow, di, _s.DisplayColumns.IndexOf(displayColumn), grpRow.GroupedText);
			_sh[excelRowIndex, _grpIndent].Style = GetStyle(style, val);
			List<C1DisplayColumn> collection = _dc.Cast<C1DisplayColumn>().Where(o => includeHiddenColumns || o.Visible).ToList();
			for (int c = 0; c < collection.Count; c++)
			{
				// A group header ends every open merge run, so merged cells never cross a group
				// boundary.
				if (_toMerge[c] != -1)
				{
					if (excelRowIndex - _toMerge[c] > 1)
						_sh.MergedCells.Add(new XLCellRange(_toMerge[c], _lastRow, c, c));
				}

				_toMerge[c] = -1;

				if (c != _grpIndent)
				{
					val = groupByView.GetData(grpRow, c, collection[c]).ToString();
					_sh[excelRowIndex, c].Value = val;

					// set style...
					style = _s.GetDataSellaRex(viewRow, di, c, val);
					_sh[excelRowIndex, c].Style = GetStyle(style, val);
				}
			}
		}

		// Outline levels follow group depth, with data rows at the deepest level, which is the
		// level import reads back.
		_sh.Rows[excelRowIndex].OutlineLevel = level;
		excelRowIndex = excelRowIndex + 1;

		// children
		if (grpRow == null)
			return;

		level++;

		// Children go right after their header, and excelRowIndex is passed by reference to keep
		// rows in order.
		foreach (ViewRow childViewRow in grpRow.m_rows)
		{
			ExportRow(childViewRow, ref excelRowIndex, useTranslateValues, includeHiddenColumns, level);
		}

		level--;
	}

	#endregion

	#region events

	void OnGridError(object sender, ErrorEventArgs e)
	{
		// suppress error:
		e.Handled = true;
	}

	#endregion

	#region styles convertion


	/// <summary>
	/// Get the XLStyle from a grid Style.
	/// </summary>
	/// <param name="style"></param>
	/// <param name="val"></param>
	/// <returns></returns>
	private XLStyle GetStyle(Style style, object val)
	{
		if (style == null)
			return null;

		XLStyle ret = new XLStyle(_sh.Book);

		ret.Font = style.Font.CreateAdvancedProperties(style.ForeColor);

		if (style.Borders.BorderType == BorderTypeEnum.None)
		{
			// Any grid border becomes a hairline on all four sides.
			ret.BorderLeft = ret.BorderRight = ret.BorderTop = ret.BorderBottom = XLLineStyle.None;
		}
		else
			ret.BorderLeft = ret.BorderRight = ret.BorderTop = ret.BorderBottom = XLLineStyle.Hair;

		// colors...
		if (style.ForeColor != SystemColors.WindowText)
		{
			ret.ForeColor = style.ForeColor;
		}
		// A back color other than the system window color also writes the fore color, so the text
		// stays readable on it.
		if (style.BackColor != SystemColors.Window)
		{
			ret.ForeColor = style.ForeColor;
			ret.BackColor = style.BackColor;
		}

		ret.WordWrap = style.WrapText;

		ret.AlignHorz = style.HorizontalAlignment == AlignHorzEnum.General
			? XLAlignHorz.General
			: style.HorizontalAlignment == AlignHorzEnum.Right
				? XLAlignHorz.Right
				: style.HorizontalAlignment == AlignHorzEnum.Left
					? XLAlignHorz.Left
					: style.HorizontalAlignment == AlignHorzEnum.Center
						? XLAlignHorz.Center
						: XLAlignHorz.Justified;

		ret.AlignVert = style.VerticalAlignment == AlignVertEnum.Top
			? XLAlignVert.Top
			: style.VerticalAlignment == AlignVertEnum.Center
				? XLAlignVert.Center
				: XLAlignVert.Bottom;

		return ret;
	}

	private Style GetStyle(XLStyle style)
	{
		return GetStyle(style, null);
	}


	/// <summary>
	/// Get the grid Style from an XLStyle.
	/// </summary>
	/// <param name="style"></param>
	/// <param name="val"></param>
	/// <returns></returns>
	private Style GetStyle(XLStyle style, object val)
	{
		if (style == null)
			return null;

		Style ret = new Style(_g.m_styleNormal);

		// cells...
		if (style.Font != null)
		{
			ret.Font = style.Font.ToFont();
		}
		// A transparent fore color with no fill falls back to opaque black.
		if (style.ForeColor.A != 0)
		{
			ret.ForeColor = style.ForeColor;
		}
		else
		{
			if (style.BackPattern == XLPattern.None && style.BackColor.A == 0)
			{
				ret.ForeColor = Color.FromArgb(255, 0, 0, 0);
			}
		}
		if (style.BackPattern != XLPattern.None)
		{
			if (style.BackColor.A != 0)
			{
				ret.BackColor = style.BackColor;
			}
		}

		ret.WrapText = style.WordWrap;
		ret.VerticalAlignment = style.AlignVert == XLAlignVert.Bottom
			? AlignVertEnum.Bottom
			: style.AlignVert == XLAlignVert.Center
				? AlignVertEnum.Center
				: AlignVertEnum.Top;

		ret.HorizontalAlignment = (style.AlignHorz == XLAlignHorz.Right || style.AlignHorz == XLAlignHorz.Distributed)
			? AlignHorzEnum.Right
			: style.AlignHorz == XLAlignHorz.General
				? AlignHorzEnum.General
				: style.AlignHorz == XLAlignHorz.Left
					? AlignHorzEnum.Left
					: style.AlignHorz == XLAlignHorz.Justified
						? AlignHorzEnum.Justify
						: AlignHorzEnum.Center;

		// add the new style to the grid...
		_g.Styles.Add(ret);

		// outta here...
		return ret;
	}
	#endregion

    /// <summary>
    /// Keeps a spreadsheet error code as a cell value whose text is just the code.
    /// </summary>
    private class CellErrorException : Exception
    {
        public CellErrorException(string message) : base(message) { }

        public override string ToString()
        {
            return Message;
        }
    }
}

/// <summary>
/// Pairs the .NET format and the Excel format worked out for one display column.
/// </summary>
internal struct ColumnFormat
{
    /// <summary>
    /// Format mapped to internal format
    /// </summary>
    string _internalFormat;
    public string DotNetFormat
    {
        get { return _internalFormat; }
        set { _internalFormat = value; }
    }
    /// <summary>
    /// Format mapped to XL specification
    /// </summary>
    string _externalFormat;
    public string XlFormat
    {
        get { return _externalFormat; }
        set { _externalFormat = value; }
    }
}

static class VelteNorLinks
{
    public static string GetStartedUrl { get { return "https://developer.vendor.example/get-started/"; } }
    public static string GetStartedLinkUrl { get { return "https://developer.vendor.example/get-started/"; } }
    public static string PricingUrl { get { return "http://developer.vendor.example/pricing"; } }
    public static string OnlineLicenseUrl { get { return "http://developer.vendor.example/docs/license/online-license/overview.html"; } }
    public static string FaqUrl { get { return "https://developer.vendor.example/sales/faq/"; } }
}
