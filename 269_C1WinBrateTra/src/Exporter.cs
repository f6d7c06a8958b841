/*
 * Writes the contents of a grid either as delimited text or as an Excel worksheet, sending it to a
 * file path or a stream. Each public-facing SaveGrid overload picks separators from the requested
 * format and sends text through SaveGridText, while the Excel format goes to SaveGridExcel.
 * SaveGridExcel builds a workbook sheet through FillSheet, which temporarily changes grid state
 * and then runs SaveSheet. SaveSheet writes row and column layout, cell values, cached cell
 * styles, images, merged ranges and frozen panes. Both the text and Excel paths share the same row
 * filters (fixed, visible, selected and empty rows) and the same tree-indent calculation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using C1.ZenraFen;
using C1.Win.BrateTra.Util.Styles;
using System.IO;
using System.Globalization;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using C1.Win.BrateTra.Util.Enums;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Wraps one grid and reads its live rows, columns, styles and data on every call, so the
    /// output reflects the grid's state at the moment each save method runs.
    /// </summary>
    class Exporter
    {
        /// <summary>
        /// The grid whose data, styles, selection and tree settings are exported; it is also
        /// temporarily modified during an Excel export and then restored.
        /// </summary>
        private BrateTraBase _grid;
        /// <summary>
        /// The row and column collections are captured once in the constructor, so every method
        /// below reads the same collection objects the grid exposed at that time.
        /// </summary>
        private RowCollection _rows;
        private ColumnCollection _cols;
        //tweeps in indent
        private const int tweepsInIndent = 120;

        #region Init
        internal Exporter(BrateTraBase grid)
        {
            _grid = grid;
            _rows = _grid.Rows;
            _cols = _grid.Cols;
        }        
        #endregion
       
        #region Save to text
        /// <summary>
        /// Overwrites the named file, because the StreamWriter is opened with append set to false.
        /// The Excel format is handed off with a null sheet name, so it always builds a fresh
        /// workbook instead of appending to an existing one.
        /// </summary>
        internal void SaveGrid(string fileName, FileFormatEnum fileFormat, FileFlags flags, Encoding encoding)
        {
            string sepCell, sepRow;
            switch (fileFormat)
            {
                case FileFormatEnum.Excel:
                    SaveGridExcel(fileName, null, flags, null);
                    return;
                case FileFormatEnum.TextComma:
                    sepCell = ",";
                    sepRow = "\r\n";
                    break;
                case FileFormatEnum.TextTab:
                    sepCell = "\t";
                    sepRow = "\r\n";
                    break;
                case FileFormatEnum.TextCustom:
                    // The custom format uses only the first character of the grid's ClipSeparators
                    // as the cell separator; rows are still separated by CRLF.
                    sepCell = _grid.ClipSeparators[0].ToString(CultureInfo.CurrentCulture);
                    sepRow = "\r\n";
                    break;
                default:
                    // Any format value not handled above is rejected before the file is opened, so
                    // an invalid format never creates or truncates the file.
                    throw new ArgumentException(RuntimeStrings.Errors.InvalidFileFormat, "fileFormat"); 
            }
            using (StreamWriter sw = new StreamWriter(fileName, false, encoding))
            {
                this.SaveGridText(sw, flags, sepCell, sepRow);
            }
        }

        /// <summary>
        /// Same separator choice as the file overload, but writes to the caller's stream. Disposing
        /// the StreamWriter at the end of the using block also closes that stream.
        /// </summary>
        internal void SaveGrid(Stream stream, FileFormatEnum fileFormat, FileFlags flags, Encoding encoding)
        {
            string sepCell, sepRow;
            switch (fileFormat)
            {
                case FileFormatEnum.Excel:
                    SaveGridExcel(stream, null, flags, null);
                    return;
                case FileFormatEnum.TextComma:
                    sepCell = ",";
                    sepRow = "\r\n";
                    break;
                case FileFormatEnum.TextTab:
                    sepCell = "\t";
                    sepRow = "\r\n";
                    break;
                case FileFormatEnum.TextCustom:
                    sepCell = _grid.ClipSeparators[0].ToString(CultureInfo.CurrentCulture);
                    sepRow = "\r\n";
                    break;
                default:
                    throw new ArgumentException(RuntimeStrings.Errors.InvalidFileFormat, "fileFormat");
            }
            using (StreamWriter sw = new StreamWriter(stream, encoding))
            {
                this.SaveGridText(sw, flags, sepCell, sepRow);
            }
        }
        /// <summary>
        /// Writes one line per exported row, with cells joined by sepCell. Rows and columns are
        /// skipped according to the flags. Each cell's display text is escaped CSV-style: embedded
        /// quotes are doubled, and the cell is wrapped in quotes when it held a quote, a line feed
        /// or either separator.
        /// </summary>
        private void SaveGridText(StreamWriter sw, FileFlags flags, string sepCell, string sepRow)
		{
            bool saveFixed = (flags & FileFlags.IncludeFixedCells) != 0;
            bool saveVisible = (flags & FileFlags.VisibleOnly) != 0;
            bool saveSelected = (flags & FileFlags.SelectedRowsOnly) != 0;
            bool excludeEmptyRows = (flags & FileFlags.ExcludeEmptyRows) != 0;

			// When fixed cells are excluded, both loops start after the fixed rows and columns, so
			// headers are left out of the output.
			for (int row = saveFixed ? 0 : _rows.Fixed; row < _rows.Count; row++)
			{
				Row r = _rows[row];
				if (saveVisible && !r.IsVisible) continue;
                // The selection filter only applies to scrollable rows; fixed rows, when included,
                // always pass this test.
                if (saveSelected && row >= _rows.Fixed && !RowIsSelected(_grid, row)) continue;
                // Empty-row detection uses the same starting column as the export, so a row whose
                // only content is in an excluded fixed column still counts as empty.
                if (excludeEmptyRows && IsRowEmpty(row, saveFixed ? 0 : _cols.Fixed, _cols.Count)) continue;
				bool f = true;
                for (int col = saveFixed ? 0 : _cols.Fixed; col < _cols.Count; col++)
				{
					Column c = _cols[col];
					if (saveVisible && !c.Visible) continue;
					string s = _grid.GetDataDisplay(row, col);
					if (s == null) s = string.Empty;
                    // Boolean columns may show no display text, for example when drawn as check
                    // boxes. In that case the raw value is written instead, giving "True" or
                    // "False", or an empty string when the value is null.
                    if (string.IsNullOrEmpty(s))
                    {
                        if (c.DataType == typeof(bool) || c.DataType == typeof(bool?))
                            s = string.Format("{0}", _grid.GetData(row, col, true));
                    }
					// Example: the text He said "hi" becomes "He said ""hi""", because the quotes
					// are doubled and then the whole value is wrapped in quotes.
					bool containQuotes = s.IndexOf( "\"" ) > -1;
                    if (containQuotes)
                        s = s.Replace("\"", "\"\""); // change to double quotes if quotes exist. csv-style
					// A lone line feed is checked separately because sepRow is CRLF, and a value
					// containing only '\n' would not match it.
					bool containReserved = s.IndexOf('\n') > -1 || s.IndexOf(sepCell) > -1 || s.IndexOf(sepRow) > -1;
					if (containQuotes || containReserved)
						s = string.Format("\"{0}\"", s);

                    // GetCellIndent returns pixels equal to (Level+1) times Tree.Indent, and
                    // dividing by Tree.Indent recovers Level+1. Two spaces are written per step,
                    // so a level-0 node gets 2 spaces and a level-1 node gets 4. The spaces are
                    // added after quoting.
                    int indent = GetCellIndent(row, col);
                    if (indent > 0)
                    {
                        indent = indent / _grid.Tree.Indent;
                        s = new string(' ', indent * 2) + s;
                    }

					if (!f) sw.Write(sepCell);
					sw.Write(s);
					f = false;
				}
				// A row separator is written after each row except the grid's last row, so the
				// output normally has no trailing line break.
				if (row < _rows.Count - 1) sw.Write(sepRow);
			}
        }
        #endregion

        #region Save to Excel

        /// <summary>
        /// Writes the grid into one sheet of a workbook file. OpenXml is chosen when the flag is
        /// set or the file name ends in .xlsx (the check ignores case); otherwise the older Biff8
        /// format is used.
        /// </summary>
        internal void SaveGridExcel(string fileName, string sheetName, FileFlags flags, PrinterSettings ps)
        {
            C1XLBook book = new C1XLBook("YOUR-LICENSE-KEY");
            book.Sheets.Clear();
            FileFormat format = ((flags & FileFlags.OpenXml) != 0 || Path.GetExtension(fileName).ToLower() == ".xlsx")
                ? FileFormat.OpenXml
                : FileFormat.Biff8;
            if (format == FileFormat.OpenXml)
                book.CompatibilityMode = CompatibilityMode.Excel2007;

            // append to an existing workbook when a sheet name is given
            if (sheetName != null && File.Exists(fileName) && new FileInfo(fileName).Length > 0)
                book.Load(fileName);
            // When appending, a sheet that already has the target name is removed first, so the
            // export replaces it rather than failing on a duplicate name. A missing name defaults
            // to Sheet1.
            if (string.IsNullOrEmpty(sheetName))
                sheetName = "Sheet1";
            if (book.Sheets.Contains(sheetName))
                book.Sheets.Remove(book.Sheets[sheetName]);

            XLSheet sheet = book.Sheets.Add(sheetName);
            FillSheet(sheet, flags, ps);
            book.Save(fileName, format);
        }

        /// <summary>
        /// Stream variant of SaveGridExcel. It never loads an existing workbook and decides the
        /// format only from the OpenXml flag, because there is no file name or extension to check.
        /// </summary>
        internal void SaveGridExcel(Stream stream, string sheetName, FileFlags flags, PrinterSettings ps)
        {
            C1XLBook book = new C1XLBook("YOUR-LICENSE-KEY");
            book.Sheets.Clear();
            FileFormat format = (flags & FileFlags.OpenXml) != 0 ? FileFormat.OpenXml : FileFormat.Biff8;
            if (format == FileFormat.OpenXml)
                book.CompatibilityMode = CompatibilityMode.Excel2007;
            if (string.IsNullOrEmpty(sheetName))
                sheetName = "Sheet1";

            XLSheet sheet = book.Sheets.Add(sheetName);
            FillSheet(sheet, flags, ps);
            book.Save(stream, format);
        }

        /// <summary>
        /// Copies grid-wide settings (grid-line look and page setup) onto the sheet, then exports
        /// the cells while highlighting, the add-new row and, if requested, freezing are switched
        /// off.
        /// </summary>
        private void FillSheet(XLSheet sheet, FileFlags flags, PrinterSettings ps)
        {
            // grid lines
            CellBorder border = _grid.Styles.Normal.Border;
            // A Normal style border that is absent or has zero width hides Excel's grid lines. A
            // border in the default control color leaves Excel's own grid color unchanged.
            if (border.Style == BorderStyleEnum.None || border.Width == 0)
                sheet.ShowGridLines = false;
            else if (!border.Color.Equals(SystemColors.Control))
                sheet.GridColor = border.Color;

            // page setup
            if (ps != null)
            {
                XLPrintSettings printSettings = sheet.PrintSettings;
                printSettings.PaperKind = ps.DefaultPageSettings.PaperSize.Kind;
                printSettings.Landscape = ps.DefaultPageSettings.Landscape;
                Margins margins = ps.DefaultPageSettings.Margins;
                // PrinterSettings margins are in hundredths of an inch, so dividing by 100 gives
                // inches; for example, a margin of 75 becomes 0.75.
                printSettings.MarginLeft = margins.Left / 100d;
                printSettings.MarginRight = margins.Right / 100d;
                printSettings.MarginTop = margins.Top / 100d;
                printSettings.MarginBottom = margins.Bottom / 100d;
            }

            // The original values are saved here so the finally block can restore them even if
            // SaveSheet throws.
            bool allowAddNew = _grid.AllowAddNew;
            HighLightEnum highLight = _grid.HighLight;
            int frozenRows = _rows.Frozen;
            int frozenCols = _cols.Frozen;
            try
            {
                // BeginUpdate is paired with EndUpdate in the finally block, so the temporary
                // changes made while exporting are not repainted.
                _grid.BeginUpdate();
                _grid.HighLight = HighLightEnum.Never;
                _grid.AllowAddNew = false;
                // With NoFreezing the grid's frozen counts are zeroed for the duration of the
                // export. SaveSheet also reads this flag and skips writing frozen panes.
                if ((flags & FileFlags.NoFreezing) != 0)
                {
                    _rows.Frozen = 0;
                    _cols.Frozen = 0;
                }
                SaveSheet(sheet, flags);
            }
            finally
            {
                _grid.AllowAddNew = allowAddNew;
                _rows.Frozen = frozenRows;
                _cols.Frozen = frozenCols;
                _grid.HighLight = highLight;
                _grid.EndUpdate();
            }
        }

        /// <summary>
        /// Writes the grid into the sheet in three stages: row layout, then column layout, then
        /// cell data with styles, images and merges. The frozen panes are set at the end. A
        /// separate counter for sheet rows and columns only advances for exported items, so skipped
        /// grid rows and columns leave no gaps in the sheet.
        /// </summary>
        private void SaveSheet(XLSheet sheet, FileFlags flags)
        {
            bool saveFixed = (flags & FileFlags.IncludeFixedCells) != 0;
            bool asDisplayed = (flags & FileFlags.AsDisplayed) != 0;
            bool saveVisible = (flags & FileFlags.VisibleOnly) != 0;
            bool saveSelected = (flags & FileFlags.SelectedRowsOnly) != 0;
            bool saveMerge = (flags & FileFlags.SaveMergedRanges) != 0;
            bool saveFreezing = (flags & FileFlags.NoFreezing) == 0;
            bool saveOutline = (flags & FileFlags.Outline) != 0;
            bool excludeEmptyRows = (flags & FileFlags.ExcludeEmptyRows) != 0;

            // Merged ranges are only exported for the derived grid type that supports merging, and
            // only when merging is enabled on it.
            if (saveMerge)
            {
                BrateTra flex = _grid as BrateTra;
                if (flex == null || flex.AllowMerging == AllowMergingEnum.None)
                    saveMerge = false;
            }
            int rowStart = saveFixed ? 0 : _rows.Fixed;
            int colStart = saveFixed ? 0 : _cols.Fixed;
            // These hold the count minus one; a negative value means there is no row or column
            // left after excluding fixed cells, so nothing is written.
            int rows = _rows.Count - rowStart - 1;
            int cols = _cols.Count - colStart - 1;

            if (rows < 0 || cols < 0) return;

            sheet.Book.DefaultFont = _grid.Font;
            // Grid sizes are in pixels and the sheet uses twips, so every size is converted with
            // PixelsToTwips.
            sheet.DefaultRowHeight = C1XLBook.PixelsToTwips(_rows.DefaultSize);
            sheet.DefaultColumnWidth = C1XLBook.PixelsToTwips(_cols.DefaultSize);

            // Cache of created sheet styles, keyed by GetStyleID. Each bucket maps a copy of a
            // grid style to the sheet style made for it, so matching cells reuse one sheet style.
            Dictionary<Point, Dictionary<Util.Styles.Style, XLStyle>> styles = new Dictionary<Point, Dictionary<Util.Styles.Style, XLStyle>>();
            // Outline summary rows are placed above their details, matching a tree where the node
            // row comes before its children.
            if (saveOutline) sheet.OutlinesBelow = false;

            // The first pass applies the same row filters as the data pass below, so row k here
            // describes the same grid row that the data pass writes into row k.
            int sheetRow = 0;
            for (int r = rowStart; r < _rows.Count; r++)
			{
                Row row = _rows[r];
                if (saveVisible && !row.IsVisible) continue;
                if (saveSelected && r >= _rows.Fixed && !RowIsSelected(_grid, r)) continue;
                if (excludeEmptyRows && IsRowEmpty(r, colStart, _cols.Count)) continue;

                XLRow sheetRowData = sheet.Rows[sheetRow];
				
                // A hidden row gets an explicit height only when it has a custom height; -1 means
                // the default height, which the sheet's DefaultRowHeight already covers.
                if (row.IsVisible)
                    sheetRowData.Height = C1XLBook.PixelsToTwips(row.HeightDisplay);
                else if (row.Height > -1)
                    sheetRowData.Height = C1XLBook.PixelsToTwips(row.Height);

                if (saveOutline)
                {
                    // A node row takes its own level and collapsed state. A data row that belongs
                    // to a node is placed one level deeper, so it groups under that node.
                    if (row.IsNode)
                    {
                        sheetRowData.OutlineLevel = row.Node.Level;
                        sheetRowData.Collapsed = row.Node.Collapsed;
                    }
                    else if (row.Node != null)
                        sheetRowData.OutlineLevel = row.Node.Level + 1;
                }
                sheetRowData.Visible = row.Visible;
                sheetRow++;
			}

            // Columns are filtered only by visibility, which must match the column filter in the
            // data pass so sheet column indices line up.
            int sheetCol = 0;
            for (int c = colStart; c < _cols.Count; c++)
			{
                Column col = _cols[c];
                if (saveVisible && !col.IsVisible) continue;
                XLColumn sheetColData = sheet.Columns[sheetCol];
                
                sheetColData.Visible = col.Visible;
                sheetColData.Width = C1XLBook.PixelsToTwips(col.WidthDisplay);
                sheetCol++;
            }

            //save data
            List<CellRange> mergeRanges = new List<CellRange>();
            // When fixed cells are excluded, these offsets are added to the stored merge ranges
            // here and subtracted again when the merges are written, so the two cancel out.
            int fixedRowCount = saveFixed ? 0 : _rows.Fixed;
            int fixedColCount = saveFixed ? 0 : _cols.Fixed;
            sheetRow = 0;
			for (int r = rowStart; r < _rows.Count; r++)
			{
                Row row = _rows[r];
                if (saveVisible && !row.IsVisible) continue;
                if (saveSelected && r >= _rows.Fixed && !RowIsSelected(_grid, r)) continue;
                if (excludeEmptyRows && IsRowEmpty(r, colStart, _cols.Count)) continue;
				sheetCol = 0;
				for (int c = colStart; c < _cols.Count; c++)
				{
					Column col = _cols[c];
                    if (saveVisible && !col.IsVisible) continue;
                    // The display style and the raw data value are read for every cell.
                    // AsDisplayed then replaces the value with its mapped or owner-drawn text.
                    // Values whose type code is Object are converted to strings, so only strings,
                    // numbers, dates, booleans and similar simple values reach the cell as typed
                    // values.
                    SellaRex cs = _grid.GetSellaRexDisplay(r, c);

                    object o = _grid.GetData(r, c, true);
                    Image img = _grid.GetCellImage(r, c);

					if (asDisplayed)
                        o = this.GetDisplayValue(cs, styles, r, c, o);
                    
                    //detect XLCell type
                    if (o != null && Type.GetTypeCode(o.GetType()) == TypeCode.Object)
                        o = o.ToString(); 

                    if (o is string)
                    {
                        string str = (string)o;
                        str = str.Replace("\r", string.Empty);
                        str = str.Replace('\t', ' ');
                        int indent = GetCellIndent(r, c);
                        // Unlike the text export, one indent step is subtracted here, so level-0
                        // nodes get no spaces and a level-1 node gets 2.
                        indent = (indent / _grid.Tree.Indent) - 1;
                        if (indent > 0)
                            str = new string(' ', indent * 2) + str;
                        o = str;
                    }

                    // The style is cloned before word wrap is turned on, so the grid's shared
                    // style is not changed. Without wrap, a multi-line value would show on one
                    // line in the sheet.
                    if (!cs.WordWrap && o is string && ((string)o).IndexOf('\n') > -1)
                    {
                        cs = cs.Clone();
                        cs.WordWrap = true;
                    }

                    // check owderdrawing
                    if (_grid.DrawMode == DrawModeEnum.OwnerDraw)
                    {
                        // Owner-draw handlers are given a null Graphics and an empty rectangle.
                        // Only the text, style and image they set are used, and a changed style is
                        // merged into a clone of the cell style.
                        string strTemp = o == null ? string.Empty : o.ToString();
                        OwnerDrawCellEventArgs ea = new OwnerDrawCellEventArgs(_grid, null, r, c, cs, Rectangle.Empty, strTemp, null);
                        _grid.RaiseOwnerDrawCell(ea);
                        if (ea.Text != strTemp)
                            o = ea.Text;
                        if ((object)ea.Style != (object)cs)
                        {
                            cs = cs.Clone();
                            cs.MergeWith(ea.Style);
                        }
                        if ((object)ea.Image != (object)img)
                        {
                            img = ea.Image;
                        }
                    }
                    
                    // The style is looked up after any owner-draw changes, so the cache key
                    // reflects the final style of the cell.
                    XLCell cell = sheet[sheetRow, sheetCol];
                	cell.Value = o;
                    cell.Style = StyleFromFlex(sheet.Book, cs, styles, o);
                    AddImageToSheet(img, r, c, cs, sheet, cell, sheetRow, sheetCol);

                    if (saveMerge)
                    {
                        // With VisibleOnly, leading hidden columns and rows are trimmed from the
                        // merge, so the range starts at a cell that is actually written. The merge
                        // is then recorded only when the current cell is that first cell.
                        CellRange range = ((BrateTra)_grid).GetMergedRange(r, c);

                        // drop the invisible columns
                        if (saveVisible)
                        {
                            while (range.c1 < range.c2 && !_cols[range.c1].Visible)
                                ++range.c1;
                            while (range.r1 < range.r2 && !_rows[range.r1].Visible)
                                ++range.r1;
                        }
                        if (!range.IsSingleCell)
                        {
                            // only merge first occurrence
                            if (r == range.r1 && c == range.c1)
                            {
                                // reset row/col indices
                                int rows2 = range.r2 - range.r1;
                                // Example: a merge over grid columns 2..5 with column 3 hidden
                                // gives cols2 = 3 - 1 = 2, so the sheet merge spans sheetCol
                                // through sheetCol+2, which is three written columns.
                                int cols2 = range.c2 - range.c1;
                                //count the hidden rows and columns
                                for (int i = range.r1; i <= range.r2 && saveVisible; ++i)
                                    if (!_rows[i].IsVisible) --rows2;
                                for (int i = range.c1; i <= range.c2 && saveVisible; ++i)
                                    if (!_cols[i].IsVisible) --cols2;

                                // The range is converted from grid coordinates to sheet
                                // coordinates, shifted by the fixed offsets, which are removed
                                // again when the merges are written.
                                range.r1 = sheetRow + fixedRowCount;
                                range.c1 = sheetCol + fixedColCount;
                                range.r2 = range.r1 + rows2;
                                range.c2 = range.c1 + cols2;

                                mergeRanges.Add(range);
                            }
                        }
                    }

					sheetCol++;
				}
                sheetRow++;
			}
            // The style cache only lives for one export and is emptied once all cells are written.
            styles.Clear();

            foreach (CellRange r in mergeRanges)
            {
                // Subtracting the fixed offsets undoes the shift added when the range was stored,
                // giving sheet row and column indices.
                XLCellRange sr = new XLCellRange(r.r1 - fixedRowCount, r.r2 - fixedRowCount, r.c1 - fixedColCount, r.c2 - fixedColCount);
                sheet.MergedCells.Add(sr);
            }

            // Frozen counts are converted from grid positions to sheet positions. Example: 1 fixed
            // row, 2 frozen rows with one of them hidden, and VisibleOnly set gives f1 = 1; with
            // fixed cells included and the fixed row visible, f1 becomes 2.
            if (saveFreezing)
            {
                int f1 = _rows.Frozen;
                int f2 = _cols.Frozen;

                if (saveVisible)
                {
                    int firstRow = _rows.Fixed + _rows.Frozen;
                    for (int r = _rows.Fixed; r < firstRow; r++)
                        if (!_rows[r].IsVisible) --f1;

                    int firstCol = _cols.Fixed + _cols.Frozen;
                    for (int r = _cols.Fixed; r < firstCol; r++)
                        if (!_cols[r].IsVisible) --f2;
                }

                // Fixed rows and columns are only part of the sheet when IncludeFixedCells is set,
                // so only then do they add to the frozen area.
                if (saveFixed)
                {
                    f1 += _rows.Fixed;
                    f2 += _cols.Fixed;
                    if (saveVisible)
                    {
                        for (int r = 0; r < _rows.Fixed; r++)
                            if (!_rows[r].IsVisible) --f1;
                        for (int r = 0; r < _cols.Fixed; r++)
                            if (!_cols[r].IsVisible) --f2;
                    }
                }
                sheet.Rows.Frozen = f1;
                sheet.Columns.Frozen = f2;
            }
		}

        /// <summary>
        /// Turns a raw value into the text the grid shows. A data map translates the value when it
        /// has an entry for it, and any exception from the lookup leaves the value unchanged. Owner
        /// draw or a custom renderer then gets a chance to replace the text.
        /// </summary>
        private object GetDisplayValue(SellaRex cs, Dictionary<Point, Dictionary<Util.Styles.Style, XLStyle>> styles, int r, int c, object value)
        {
            if (value != null)
            {
                try
                {
                    IDictionary map = cs == null ? null : cs.DataMap;
                    if (map != null)
                    {
                        object o = map[value];
                        if (o != null)
                        {
                            value = o;
                        }
                    }
                }
                catch
                {
                }
            }
            // The event is raised with a real Graphics here, unlike the owner-draw call in
            // SaveSheet. If the handler swaps the style, the cached styles under that style's ID
            // are dropped.
            if (_grid.DrawMode == DrawModeEnum.OwnerDraw || _grid.GetRenderer() != null)
            {
                string s = _grid.GetDataDisplay(r, c);
                using (Graphics gr = _grid.CreateGraphics())
                {
                    OwnerDrawCellEventArgs ea = new OwnerDrawCellEventArgs(_grid, gr, r, c, cs, Rectangle.Empty, s, null);
                    _grid.RaiseOwnerDrawCell(ea);
                    if ((object)ea.Style != (object)cs)
                    {
                        cs = new SellaRex(ea.StyleDisplay);
                        Point styleId = GetStyleID(cs);
                        if (styles.ContainsKey(styleId)) styles.Remove(styleId);
                    }
                    if (ea.Text != s) value = ea.Text;
                }
            }
            return value;
        }

        /// <summary>
        /// In ListBox selection mode each row carries its own selected flag; otherwise a row counts
        /// as selected when the current selection range contains it.
        /// </summary>
        private static bool RowIsSelected(BrateTraBase flex, int row)
        {
            if (flex.SelectionMode == SelectionModeEnum.ListBox)
            {
                return flex.Rows[row].Selected;
            }
            return flex.Selection.ContainsRow(row);
        }

        /// <summary>
        /// Returns a sheet style for a grid style, reusing a cached one when the style matches. A
        /// match needs the same attribute count, each attribute equal by reference or as equal
        /// solid brushes, and the same context and parent. Otherwise a new style is built, stored
        /// under a deep copy of the native style, and returned. A null style gives null.
        /// </summary>
        private static XLStyle StyleFromFlex(C1XLBook book, SellaRex cs, Dictionary<Point, Dictionary<Util.Styles.Style, XLStyle>> styles, object value)
        {
            if (cs == null) return null;
            Point id = GetStyleID(cs);           
            XLStyle xls;
            // Styles whose IDs match are compared attribute by attribute, because two different
            // styles can share the same hash-based ID.
            if (styles.ContainsKey(id))
            {
                Dictionary<Util.Styles.Style, XLStyle> dic = styles[id];
                Util.Styles.Style style = cs.nativeStyle;
                foreach (KeyValuePair<Util.Styles.Style, XLStyle> kp in dic)
                {
                    Util.Styles.Style style2 = kp.Key;

                    Hashtable ht1 = style.attributes;
                    Hashtable ht2 = style2.attributes;
                    bool equal = ht1.Count == ht2.Count;
                    if (equal)
                    {
                        foreach (DictionaryEntry de in ht1)
                        {
                            object o = ht2[de.Key];
                            equal = (de.Value == o);
                            if (!equal)
                            {
                                SolidBrush b1 = de.Value as SolidBrush;
                                SolidBrush b2 = o as SolidBrush;
                                if (b1 != null && b2 != null) equal = new SolidBrushComparer().Equals(b1, b2);
                            }
                            if (!equal) break;
                        }
                    }

                    if (equal && style.GetContext() == style2.GetContext() && style.GetParent() == style2.GetParent())
                        return kp.Value;
                }
            }

            //create XLStyle
            xls = new XLStyle(book);
            // Fore and back colors are only copied when they differ from the system defaults, so
            // default cells keep Excel's own colors.
            xls.Font = cs.Font;
            if (cs.ForeColor != SystemColors.WindowText)
                xls.ForeColor = cs.ForeColor;
            if (cs.BackColor != SystemColors.Window && cs.BackColor != SystemColors.Control)
            {
                xls.ForeColor = cs.ForeColor;
                xls.BackColor = cs.BackColor;
            }
            xls.WordWrap = cs.WordWrap;

            switch (cs.TextDirection)
            {
                case TextDirectionEnum.Up:
                    xls.Rotation = 90;
                    break;
                case TextDirectionEnum.Down:
                    xls.Rotation = 180;
                    break;
            }

            switch (cs.TextAlign)
            {
                case TextAlignEnum.CenterBottom:
                    xls.AlignHorz = XLAlignHorzEnum.Center;
                    xls.AlignVert = XLAlignVertEnum.Bottom;
                    break;
                case TextAlignEnum.CenterCenter:
                    xls.AlignHorz = XLAlignHorzEnum.Center;
                    xls.AlignVert = XLAlignVertEnum.Center;
                    break;
                case TextAlignEnum.CenterTop:
                    xls.AlignHorz = XLAlignHorzEnum.Center;
                    xls.AlignVert = XLAlignVertEnum.Top;
                    break;
                case TextAlignEnum.GeneralBottom:
                    xls.AlignHorz = XLAlignHorzEnum.General;
                    xls.AlignVert = XLAlignVertEnum.Bottom;
                    break;
                case TextAlignEnum.GeneralCenter:
                    xls.AlignHorz = XLAlignHorzEnum.General;
                    xls.AlignVert = XLAlignVertEnum.Center;
                    break;
                case TextAlignEnum.GeneralTop:
                    xls.AlignHorz = XLAlignHorzEnum.General;
                    xls.AlignVert = XLAlignVertEnum.Top;
                    break;
                case TextAlignEnum.LeftBottom:
                    xls.AlignHorz = XLAlignHorzEnum.Left;
                    xls.AlignVert = XLAlignVertEnum.Bottom;
                    break;
                case TextAlignEnum.LeftCenter:
                    xls.AlignHorz = XLAlignHorzEnum.Left;
                    xls.AlignVert = XLAlignVertEnum.Center;
                    break;
                case TextAlignEnum.LeftTop:
                    xls.AlignHorz = XLAlignHorzEnum.Left;
                    xls.AlignVert = XLAlignVertEnum.Top;
                    break;
                case TextAlignEnum.RightBottom:
                    xls.AlignHorz = XLAlignHorzEnum.Right;
                    xls.AlignVert = XLAlignVertEnum.Bottom;
                    break;
                case TextAlignEnum.RightCenter:
                    xls.AlignHorz = XLAlignHorzEnum.Right;
                    xls.AlignVert = XLAlignVertEnum.Center;
                    break;
                case TextAlignEnum.RightTop:
                    xls.AlignHorz = XLAlignHorzEnum.Right;
                    xls.AlignVert = XLAlignVertEnum.Top;
                    break;
            }

            // When the style has no data type, the value's runtime type drives the format.
            // Booleans get no .NET format string, so the conversion only uses the type.
            Type dtype = cs.DataType;
            if (dtype == null && value != null) dtype = value.GetType();
            string format = dtype == typeof(bool) ? string.Empty : cs.Format; 
            xls.Format = ExcelFormat.FromDotNet(format, dtype);
            // A converted format ending in ";" has an empty final section; appending "@" fills it
            // with the text placeholder, so text in that section is displayed.
            if (xls.Format.EndsWith(";"))
                xls.Format += "@";

            // A new bucket is created only on the first style with this ID; later styles with the
            // same ID are added to the existing bucket.
            if (!styles.ContainsKey(id))
                styles[id] = new Dictionary<Util.Styles.Style, XLStyle>();
            styles[id].Add(cs.nativeStyle.DeepCopy(), xls);
            return xls;
        }

        /// <summary>
        /// Builds a cache key from the hash of the style and the hash of its parent, or of the
        /// style itself when it has no parent.
        /// </summary>
        private static Point GetStyleID(SellaRex style)
        {
            Util.Styles.Style s = style.nativeStyle;
            Util.Styles.Style sParent = s.GetParent();
            Util.Styles.Style tmps = sParent != null ? sParent : s;
            return new Point(s.GetHashCode(), tmps.GetHashCode());
        }

        /// <summary>
        /// Returns the tree indent of a cell in pixels. It returns 0 outside the tree column, in
        /// fixed rows, when no tree style is set, or when the row has no node or a negative level.
        /// </summary>
        private int GetCellIndent(int row, int col)
        {
            if (_grid.Tree.Column != col || row < _rows.Fixed)
                return 0;
            if (_grid.Tree.Style == TreeStyleFlags.None)
                return 0;
            Node node = _rows[row].Node;
            if (node == null || node.Level < 0) return 0;
            // Example: with Tree.Indent = 15, a node at level 1 returns (1+1) * 15 = 30 pixels.
            return (node.Level + 1) * _grid.Tree.Indent;
        }
        #endregion

        #region save image
        /// <summary>
        /// Adds a picture shape anchored to the written cell and sized to the grid cell's displayed
        /// size in twips. Hidden image alignment and missing images add nothing.
        /// </summary>
        private void AddImageToSheet(Image img, int r, int c, SellaRex cs, C1.ZenraFen.XLSheet sheet, C1.ZenraFen.XLCell cell, int sheetRow, int sheetCol)
        {
            if (img != null && cs.ImageAlign != ImageAlignEnum.Hide)
            {
                int width = _cols[c].WidthDisplay;
                int height = _rows[r].HeightDisplay;
                
                Size size = new Size(C1XLBook.PixelsToTwips(width), C1XLBook.PixelsToTwips(height));
                ContentAlignment alignment = ContentAlignment.TopLeft;
                ImageScaling imageScaling = ImageScaling.None;
                img = GetImageByImageAlign(img, cs.ImageAlign, width, height, out alignment, out imageScaling);
                // Position within the cell and scaling come from GetImageByImageAlign. Tile modes
                // instead pre-render a bitmap at the cell's pixel size.
                XLPictureShape pictureShape = CellPicture.Create(img, size, alignment, imageScaling);
                pictureShape.Row = sheetRow;
                pictureShape.Column = sheetCol;
                sheet.Shapes.Add(pictureShape);

                //to normal display image with text
                if (cs.Display == DisplayEnum.Stack)
                    cell.Style.Indent = C1XLBook.PixelsToTwips(img.Width) / tweepsInIndent;

            }
        }

        /// <summary>
        /// Maps the grid image alignment onto a content alignment and a scaling mode for the
        /// picture shape. Tile and TileStretch return a new bitmap and keep the default top-left,
        /// unscaled placement. Any other value also leaves those defaults.
        /// </summary>
        private Image GetImageByImageAlign(Image img, ImageAlignEnum imageAlign, int cellWidth, int cellHeight, out ContentAlignment contentAlignment, out ImageScaling imageScaling)
        {
            contentAlignment = ContentAlignment.TopLeft;
            imageScaling = ImageScaling.None;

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
                case ImageAlignEnum.Scale:
                    contentAlignment = ContentAlignment.MiddleCenter;
                    imageScaling = ImageScaling.Scale;
                    break;
                case ImageAlignEnum.Stretch:
                    contentAlignment = ContentAlignment.MiddleCenter;
                    imageScaling = ImageScaling.Stretch;
                    break;
                case ImageAlignEnum.Tile:
                    img = TileImage(img, cellWidth, cellHeight);
                    break;
                case ImageAlignEnum.TileStretch:
                    img = TileStretchImage(img, cellWidth, cellHeight);
                    break;
            }

            return img;
        }

        /// <summary>
        /// Fills a bitmap the size of the cell by repeating the image from the top-left corner with
        /// a texture brush; the new bitmap, not the original image, is returned.
        /// </summary>
        private Image TileImage(Image img, int cellWidth, int cellHeight)
        {
            Rectangle rect = new Rectangle(0, 0, cellWidth, cellHeight);
            Bitmap imageBitmap = new Bitmap(cellWidth, cellHeight, img.PixelFormat);
            using (Graphics g = Graphics.FromImage(imageBitmap))
            {
                using (TextureBrush textureBrush = new TextureBrush(img))
                {
                    g.FillRectangle(textureBrush, rect);
                }
                return imageBitmap;
            }
        }

        /// <summary>
        /// Draws the image into a cell-sized bitmap as a nine-part grid. The corners are copied
        /// unscaled, the edges are stretched along one axis and the center is stretched along both.
        /// Example: a 30x30 image in a 100x60 cell gives 10x10 corners, top and bottom edges 80
        /// wide and a center of 80x40.
        /// </summary>
        private Image TileStretchImage(Image img, int cellWidth, int cellHeight)
        {
            //the rectangle to draw the image in
            Rectangle rect = new Rectangle(0, 0, cellWidth, cellHeight);
            //draw destination, we will return this image
            Bitmap img2 = new Bitmap(cellWidth, cellHeight, img.PixelFormat);
            using (Graphics g = Graphics.FromImage(img2))
            {
                //the entire rect will not fit, so we just strech it over
                if (rect.Width < img.Width && rect.Height < img.Height)
                {
                    // When the cell is smaller than the image in both directions, the whole image
                    // is simply scaled into the cell instead of being cut into nine parts.
                    g.DrawImage(img, rect);
                    return img2; //dont continue with rest of method
                }

                //the destination and source rectangles for each piece
                Rectangle destRect;
                Rectangle srcRect;

                // Each corner is limited to a third of both the image and the cell, so opposite
                // corners can never overlap.
                Size cornerSize = new Size(Math.Min(img.Width / 3, rect.Width / 3), Math.Min(img.Height / 3, rect.Height / 3));
                //draw the four corners as they are, without stretching
                if (cornerSize.Height > 0 && cornerSize.Width > 0)
                {	//no point in drawing corners if there is no space for them

                    //top-left
                    destRect = new Rectangle(rect.Location, cornerSize);
                    srcRect = new Rectangle(Point.Empty, cornerSize);
                    g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);

                    //top-right
                    destRect.X = rect.Right - cornerSize.Width;
                    // The top-right corner reuses the top-left rectangles with only X moved to the
                    // right edge of the destination and the source.
                    srcRect.X = img.Width - cornerSize.Width;
                    g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);

                    //bottom-left
                    destRect = new Rectangle(new Point(rect.X, rect.Bottom - cornerSize.Height), cornerSize);
                    srcRect = new Rectangle(new Point(0, img.Height - cornerSize.Height), cornerSize);
                    g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);

                    //bottom-right
                    destRect.X = rect.Right - cornerSize.Width;
                    srcRect.X = img.Width - cornerSize.Width;
                    g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
                }

                // The top and bottom edges span the width between the corners and are stretched
                // horizontally only.
                if (cornerSize.Height > 0)
                {
                    destRect = new Rectangle(rect.X + cornerSize.Width, rect.Y, rect.Width - 2 * cornerSize.Width, cornerSize.Height);
                    srcRect = new Rectangle(cornerSize.Width, 0, img.Width - 2 * cornerSize.Width, cornerSize.Height);
                    g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);

                    destRect.Y = rect.Bottom - cornerSize.Height;
                    srcRect.Y = img.Height - cornerSize.Height;
                    g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
                }

                // The left and right edges span the height between the corners and are stretched
                // vertically only.
                if (cornerSize.Width > 0)
                {
                    destRect = new Rectangle(rect.X, rect.Y + cornerSize.Height, cornerSize.Width, rect.Height - 2 * cornerSize.Height);
                    srcRect = new Rectangle(0, cornerSize.Height, cornerSize.Width, img.Height - 2 * cornerSize.Height);
                    g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);

                    destRect.X = rect.Right - cornerSize.Width;
                    srcRect.X = img.Width - cornerSize.Width;
                    g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
                }

                //draw center part, this we also have to limit to the rectange given
                destRect = new Rectangle(rect.X + cornerSize.Width, rect.Y + cornerSize.Height, rect.Width - 2 * cornerSize.Width, rect.Height - 2 * cornerSize.Height);
                // The center takes whatever remains of the image after removing the corner bands
                // on every side.
                srcRect = new Rectangle(cornerSize.Width, cornerSize.Height, img.Width - 2 * cornerSize.Width, img.Height - 2 * cornerSize.Height);
                g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);

                return img2;
            }
        }
        #endregion

        /// <summary>
        /// A row counts as non-empty if any cell from colStart on holds a non-empty string, any
        /// other value but null or DBNull, an image or a check box.
        /// </summary>
        private bool IsRowEmpty(int row, int colStart, int colCount)
        {
            // Only columns from colStart up to the end are checked, so a call with no columns in
            // that range reports the row as empty.
            for (int i = colStart; i < colCount; i ++ )
            {
                object data = _grid.GetData(row, i);
                if ((data is string && ((string)data).Length != 0))
                    return false;
                if (data != null && !(data is string) && !(data is DBNull))
                    return false;
                if (_grid.GetCellImage(row, i) != null)
                    return false;
                if(_grid.IsCellCheckBox(row, i))
                    return false;
            }
            return true;
        }
    }
}
