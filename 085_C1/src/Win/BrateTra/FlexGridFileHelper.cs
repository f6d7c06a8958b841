/*
 * Moves data between a BrateTraBase grid and files, both as delimited text and as workbook sheets,
 * and lists the sheet names in a workbook. The internal entry points either pick a text separator
 * or send the Excel format to the workbook path. The private loaders and savers then walk rows and
 * columns, honoring FileFlags for fixed cells, visibility, selection, merged ranges and freezing.
 * Style conversion is cached in a Hashtable created per load or save and passed down, so each
 * distinct style or format is converted once. Code that changes the grid runs between BeginUpdate
 * and EndUpdate in try/finally and restores any settings it changed.
 */
using System;
using C1.ZenraFen;

namespace C1.Win.BrateTra {
    internal class FlexGridFileHelper {
        /// <summary>
        /// Reads a file into the grid. The Excel format goes to ImportExcelFile with no sheet name,
        /// so the first sheet is loaded. Each text format only chooses the separator character for
        /// LoadDelimited. Any other enum value throws an ArgumentException naming fileFormat, with
        /// a localized message.
        /// </summary>
        internal static void ImportDelimitedFile(BrateTraBase grid, string fileName, FileFormatEnum fileFormat, FileFlags flags, System.Text.Encoding encoding) {
            char separator = ',';
            string message;
            FileFormatEnum format = fileFormat;
            switch (format) {
            case FileFormatEnum.Excel:
                ImportExcelFile(grid, fileName, null, flags);
                return;
            case FileFormatEnum.TextComma:
                separator = ',';
                break;
            case FileFormatEnum.TextTab:
                separator = '\t';
                break;
            case FileFormatEnum.TextCustom:
                // The custom format uses only the first character of ClipSeparators, even if more
                // are set.
                separator = grid.ClipSeparators[0];
                break;
            default:
                message = C1.Util.Localization.Localizer.GetString("Invalid file format.");
                throw new System.ArgumentException(message, "fileFormat");
            }
            LoadDelimited(grid, fileName, flags, separator, encoding);
        }
        /// <summary>
        /// Writes the grid to a file, even though the name says import. The Excel format goes to
        /// ExportExcelFile with a null sheet name and no printer settings, so the workbook is
        /// rebuilt with one sheet called "Sheet1". Each text format passes a separator string and a
        /// CRLF line end to SaveDelimited.
        /// </summary>
        internal static void ImportDelimitedFileByFormat(BrateTraBase grid, string fileName, FileFormatEnum fileFormat, FileFlags flags, System.Text.Encoding encoding) {
            string separator, lineEnd;
            FileFormatEnum format = fileFormat;
            switch (format) {
            case FileFormatEnum.Excel:
                ExportExcelFile(grid, fileName, null, flags, null);
                return;
            case FileFormatEnum.TextComma:
                separator = ",";
                lineEnd = "\r\n";
                break;
            case FileFormatEnum.TextTab:
                separator = "\t";
                lineEnd = "\r\n";
                break;
            case FileFormatEnum.TextCustom:
                // Converting the first separator character to a string lets SaveDelimited search
                // cell text for it with IndexOf(string).
                separator = grid.ClipSeparators[0].ToString(System.Globalization.CultureInfo.CurrentCulture);
                lineEnd = "\r\n";
                break;
            default:
                throw new System.ArgumentException(C1.Util.Localization.Localizer.GetString("Invalid file format."), "fileFormat");
            }
            SaveDelimited(grid, fileName, flags, separator, lineEnd, encoding);
        }
        /// <summary>
        /// Reads the whole file and splits it into lines at CRLF only, so a bare LF stays inside a
        /// line's text. Fields are written starting at row 0 with IncludeFixedCells, otherwise at
        /// the first scrollable row, and SetCellText grows the grid as needed. Example with one
        /// fixed row and one fixed column and no flag: "a,b\r\nc" puts a in (1,1), b in (1,2) and c
        /// in (2,1).
        /// </summary>
        private static void LoadDelimited(BrateTraBase grid, string fileName, FileFlags flags, char separator, System.Text.Encoding encoding) {
            bool includeFixed = (flags & FileFlags.IncludeFixedCells) != 0;
            try {
                grid.BeginUpdate();
                // The true argument turns on byte-order-mark detection, so a BOM in the file
                // overrides the encoding passed in.
                using (System.IO.StreamReader reader = new System.IO.StreamReader(fileName, encoding, true)) {
                    // A bound grid is unbound and cut back to its fixed rows and columns before
                    // writing, because cells are set directly. An unbound grid is not cleared, so
                    // cells beyond the loaded data keep their old contents.
                    if (grid.DataSource != null) {
                        grid.DataSource = null;
                        grid.Cols.Count = grid.Cols.Fixed;
                        grid.Rows.Count = grid.Rows.Fixed;
                    }
                    string text = reader.ReadToEnd();
                    int start = 0;
                    int row = includeFixed ? 0 : grid.Rows.Fixed;
                    while (true) {
                        int end = text.IndexOf("\r\n", start);
                        // With no further CRLF the rest of the text is the last line. A file that
                        // ends with CRLF yields an empty last line, which splits into no fields,
                        // so nothing is written for it.
                        string line = end > -1 ? text.Substring(start, end - start) : text.Substring(start);
                        System.Collections.IList fields = SplitLine(line, separator);
                        int firstCol = includeFixed ? 0 : grid.Cols.Fixed;
                        for (int i = 0; i < fields.Count; i++) {
                            SetCellText(grid, row, i + firstCol, (string)fields[i]);
                        }
                        if (end < 0) {
                            break;
                        }
                        row++;
                        // Adding 2 steps past the two-character CRLF that ended this line.
                        start = end + 2;
                    }
                }
            } finally {
                grid.EndUpdate();
            }
        }
        /// <summary>
        /// Splits one line at the separator, but ignores separators while an odd number of quote
        /// characters has been seen. A doubled quote inside a quoted field adds two and keeps the
        /// parity. Quotes stay in the returned fields; SetCellText removes them. Example with a
        /// comma: a,"b,c",d gives a, "b,c" and d. A trailing separator adds no empty last field, so
        /// "a," gives only a, and an empty line gives an empty list.
        /// </summary>
        private static System.Collections.IList SplitLine(string line, char separator) {
            System.Collections.ArrayList fields = new System.Collections.ArrayList();
            int start = 0;
            int quotes = 0;
            for (int i = 0; i < line.Length; i++) {
                char ch = line[i];
                if (ch == '"') {
                    quotes++;
                } else if (ch == separator && quotes % 2 == 0) {
                    fields.Add(line.Substring(start, i - start));
                    start = i + 1;
                }
            }
            // Only a non-empty tail after the last separator becomes a field.
            if (start < line.Length) {
                fields.Add(line.Substring(start, line.Length - start));
            }
            return fields;
        }
        /// <summary>
        /// Puts one parsed field into the grid, growing the column and row counts so the cell
        /// exists. The quote handling runs only when the text holds a quote character.
        /// </summary>
        private static void SetCellText(BrateTraBase grid, int row, int col, string text) {
            string trimmed;
            if (text.IndexOf('"') > -1) {
                trimmed = text.Trim();
                // Outer quotes are removed only when the trimmed text both starts and ends with
                // one. Otherwise the untrimmed text is kept, and only its doubled quotes are
                // collapsed below. Example: "say ""hi""" becomes say "hi".
                if (trimmed.Length >= 2 && trimmed[0] == '"' && trimmed[trimmed.Length - 1] == '"') {
                    text = trimmed.Substring(1, trimmed.Length - 2);
                }
                text = text.Replace("\"\"", "\"");
            }
            if (col >= grid.Cols.Count) {
                grid.Cols.Count = col + 1;
            }
            if (row >= grid.Rows.Count) {
                grid.Rows.Count = row + 1;
            }
            // The data type is read after the grid has grown, so it reflects the column or cell
            // that will receive the value.
            System.Type dataType = grid.DataModel.GetDataType(row, col);
            // An empty field in a numeric or bool cell becomes null, so the cell gets no value
            // instead of an empty string.
            if (text.Length == 0) {
                if (C1.Win.BrateTra.Util.ValueConverter.IsNumericType(dataType) || dataType == typeof(bool)) {
                    text = null;
                }
            }
            grid[row, col] = text;
        }
        /// <summary>
        /// Writes grid rows as delimited text, overwriting the file. Each cell's formatted text
        /// comes from GetDataDisplay. VisibleOnly skips hidden rows and columns, and
        /// SelectedRowsOnly skips unselected rows. Fixed rows always pass the selection test, so
        /// headers are written whenever IncludeFixedCells is set.
        /// </summary>
        private static void SaveDelimited(BrateTraBase grid, string fileName, FileFlags flags, string separator, string lineEnd, System.Text.Encoding encoding) {
            bool includeFixed = (flags & FileFlags.IncludeFixedCells) != 0;
            bool visibleOnly = (flags & FileFlags.VisibleOnly) != 0;
            bool selectedOnly = (flags & FileFlags.SelectedRowsOnly) != 0;
            using (System.IO.StreamWriter writer = new System.IO.StreamWriter(fileName, false, encoding)) {
                for (int r = includeFixed ? 0 : grid.Rows.Fixed; r < grid.Rows.Count; r++) {
                    Row row = grid.Rows[r];
                    if (!visibleOnly || row.Visible) {
                        if (!selectedOnly || r < grid.Rows.Fixed || IsRowSelected(grid, r)) {
                            bool first = true;
                            for (int c = includeFixed ? 0 : grid.Cols.Fixed; c < grid.Cols.Count; c++) {
                                if (!visibleOnly || grid.Cols[c].Visible) {
                                    string text = grid.GetDataDisplay(r, c);
                                    if (text == null) {
                                        text = string.Empty;
                                    }
                                    // CRLF inside a cell is reduced to LF before the quoting test,
                                    // so any line break still present causes quoting.
                                    text = text.Replace("\r\n", "\n");
                                    // Quotes are doubled first, and the presence of a quote then
                                    // also forces the whole field into quotes. Example: He said
                                    // "hi" becomes "He said ""hi""".
                                    bool hasQuotes = text.IndexOf("\"") > -1;
                                    if (hasQuotes) {
                                        text = text.Replace("\"", "\"\"");
                                    }
                                    if (hasQuotes || text.IndexOf('\n') > -1 || text.IndexOf(separator) > -1 || text.IndexOf(lineEnd) > -1) {
                                        text = "\"" + text + "\"";
                                    }
                                    if (!first) {
                                        writer.Write(separator);
                                    }
                                    writer.Write(text);
                                    first = false;
                                }
                            }
                            // A line end follows each written row except the grid's last row. If
                            // the last row is filtered out, the output ends with a line end.
                            if (r < grid.Rows.Count - 1) {
                                writer.Write(lineEnd);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Loads one worksheet into the grid, replacing its contents. The OpenXml flag selects the
        /// Load overload taking ValueType9.Value1. A non-empty sheetName picks the sheet by name;
        /// null or empty picks the first sheet. The workbook is loaded before the grid is touched,
        /// so a failed load leaves the grid unchanged.
        /// </summary>
        internal static void ImportExcelFile(BrateTraBase grid, string fileName, string sheetName, FileFlags flags) {
            Workbook book = new Workbook();
            if ((flags & FileFlags.OpenXml) != 0) {
                book.Load(fileName, ValueType9.Value1);
            } else {
                book.Load(fileName);
            }
            Worksheet sheet = sheetName != null && sheetName.Length > 0 ? book.Sheets().GetByName(sheetName) : book.Sheets().GetAt(0);
            bool allowAddNew = grid.AllowAddNew;
            try {
                grid.BeginUpdate();
                // AllowAddNew is off while loading and restored in the finally block, whether or
                // not LoadSheet throws.
                grid.AllowAddNew = false;
                grid.Clear();
                LoadSheet(grid, sheet, flags);
            } finally {
                grid.AllowAddNew = allowAddNew;
                grid.EndUpdate();
            }
        }
        /// <summary>
        /// Copies sizes, styles, values, merged ranges, visibility and freeze positions from a
        /// sheet into the cleared grid. Sheet row and column r map to grid position r plus the
        /// fixed count, unless IncludeFixedCells is set. Example: with two fixed rows and no flag,
        /// sheet row 0 lands in grid row 2.
        /// </summary>
        private static void LoadSheet(BrateTraBase grid, Worksheet sheet, FileFlags flags) {
            bool includeFixed = (flags & FileFlags.IncludeFixedCells) != 0;
            bool visibleOnly = (flags & FileFlags.VisibleOnly) != 0;
            bool loadMerged = (flags & FileFlags.LoadMergedRanges) != 0;
            bool freeze = (flags & FileFlags.NoFreezing) == 0;
            int rowOffset = includeFixed ? 0 : grid.Rows.Fixed;
            int colOffset = includeFixed ? 0 : grid.Cols.Fixed;
            // The grid is sized to the sheet plus the offset, so every later index stays in range.
            grid.Rows.Count = sheet.Rows().RowCount() + rowOffset;
            grid.Cols.Count = sheet.Columns().ColumnCount() + colOffset;
            grid.Font = sheet.Book().DefaultFont();
            grid.Rows.DefaultSize = Workbook.TwipsToPixels(sheet.DefaultRowHeight());
            grid.Cols.DefaultSize = Workbook.TwipsToPixels(sheet.DefaultColumnWidth());
            // Shared cache from format-and-type keys to grid styles, filled by GetSellaRex for
            // rows, columns and cells alike.
            System.Collections.Hashtable styles = new System.Collections.Hashtable();
            for (int r = 0; r < sheet.Rows().RowCount(); r++) {
                Row row = grid.Rows[r + rowOffset];
                Row2 sheetRow = sheet.Rows().GetRow(r);
                // The value from RowIndex is converted from twips and used as the row height. A
                // negative value leaves the grid's default height.
                if (sheetRow.RowIndex() >= 0) {
                    row.Height = Workbook.TwipsToPixels(sheetRow.RowIndex());
                }
                row.Visible = sheetRow.Visible();
                row.Style = GetSellaRex(grid, styles, sheetRow.Style());
            }
            for (int c = 0; c < sheet.Columns().ColumnCount(); c++) {
                Column col = grid.Cols[c + colOffset];
                Column2 sheetCol = sheet.Columns().GetColumn(c);
                if (sheetCol.Width() >= 0) {
                    col.Width = Workbook.TwipsToPixels(sheetCol.Width());
                }
                col.Visible = sheetCol.Visible();
                col.Style = GetSellaRex(grid, styles, sheetCol.Style());
            }
            // Cells that GetCell returns as null are skipped, so those grid cells keep no value
            // and no cell style.
            for (int r = 0; r < sheet.Rows().RowCount(); r++) {
                for (int c = 0; c < sheet.Columns().ColumnCount(); c++) {
                    SheetCell cell = sheet.GetCell(r, c);
                    if (cell != null) {
                        object value = cell.Value();
                        // A string with LF and either no CR or a CR only at index 0 has every LF
                        // turned into CRLF. This matches the CR stripping done in SaveSheet.
                        if (value is string && ((string)value).IndexOf('\n') > -1 && ((string)value).IndexOf('\r') < 1) {
                            value = ((string)value).Replace("\n", "\r\n");
                        }
                        grid[r + rowOffset, c + colOffset] = value;
                        // The cell style key includes the value's type, so one sheet format used
                        // for both numbers and text yields two grid styles with different
                        // DataType.
                        SellaRex style = GetSellaRex(grid, styles, cell.Style(), cell.Value());
                        grid.SetSellaRex(r + rowOffset, c + colOffset, style);
                    }
                }
            }
            // Merged ranges load only into a BrateTra. Custom merging is switched on so the
            // added ranges take effect.
            if (loadMerged && grid is BrateTra) {
                BrateTra flex = (BrateTra)grid;
                MergedCellCollection merged = sheet.MergedCells();
                if (merged != null && merged.Count() > 0) {
                    CellRangeCollection ranges = flex.MergedRanges;
                    CellRange range;
                    foreach (CellRange3 mergedRange in merged) {
                        range = flex.GetCellRange(mergedRange.FirstRow() + rowOffset, mergedRange.FirstColumn() + colOffset, mergedRange.LastRow() + rowOffset, mergedRange.LastColumn() + colOffset);
                        ranges.Add(range);
                    }
                    flex.AllowMerging = AllowMergingEnum.Custom;
                }
            }
            // With VisibleOnly, hidden rows and columns are removed after loading, including fixed
            // ones. The index is decremented after each removal so the item that moves into that
            // position is checked too.
            int r2, c2;
            if (visibleOnly) {
                for (r2 = 0; r2 < grid.Rows.Count; r2++) {
                    if (!grid.Rows[r2].Visible) {
                        grid.Rows.Remove(r2);
                        r2--;
                    }
                }
                for (c2 = 0; c2 < grid.Cols.Count; c2++) {
                    if (!grid.Cols[c2].Visible) {
                        grid.Cols.Remove(c2);
                        c2--;
                    }
                }
            }
            // Freeze positions come from FirstIndex and ActiveIndex. With IncludeFixedCells the
            // fixed counts are subtracted, because SaveSheet adds them. Example: a sheet value of
            // 3 with one fixed row gives 2 frozen rows.
            int frozenRows, frozenCols;
            if (freeze) {
                frozenRows = sheet.Rows().FirstIndex();
                frozenCols = sheet.Columns().ActiveIndex();
                if (includeFixed) {
                    frozenRows -= grid.Rows.Fixed;
                    frozenCols -= grid.Cols.Fixed;
                }
                grid.Rows.Frozen = frozenRows;
                grid.Cols.Frozen = frozenCols;
            }
        }
        /// <summary>
        /// Overload for row and column formats, which carry no value type.
        /// </summary>
        private static SellaRex GetSellaRex(BrateTraBase grid, System.Collections.Hashtable styles, CellFormat format) {
            return GetSellaRex(grid, styles, format, null);
        }
        /// <summary>
        /// Returns a grid style matching a sheet format, creating one only on a cache miss. The key
        /// joins both hash codes in hex, for example "1a2b#0" when there is no value. A null format
        /// returns null, which leaves the row, column or cell without its own style. Transparent
        /// colors are not copied, so the grid's inherited colors still apply.
        /// </summary>
        private static SellaRex GetSellaRex(BrateTraBase grid, System.Collections.Hashtable styles, CellFormat format, object value) {
            if (format == null) {
                return null;
            }
            string key = string.Format("{0:x}#{1:x}", format.GetHashCode(), value != null ? value.GetType().GetHashCode() : 0);
            SellaRex style = (SellaRex)styles[key];
            if (style != null) {
                return style;
            }
            // Adding with a null name creates an unnamed style in the grid's style collection.
            style = grid.Styles.Add(null);
            if (value != null) {
                style.DataType = value.GetType();
            }
            if (format.Font() != null) {
                style.Font = format.Font();
            }
            if (format.ForeColor() != System.Drawing.Color.Transparent) {
                style.ForeColor = format.ForeColor();
            }
            if (format.BackColor() != System.Drawing.Color.Transparent) {
                style.BackColor = format.BackColor();
            }
            // Only rotations of exactly 90 and 180 map to a text direction; any other angle leaves
            // the default.
            if (format.Rotation() == 90) {
                style.TextDirection = TextDirectionEnum.Up;
            }
            if (format.Rotation() == 180) {
                style.TextDirection = TextDirectionEnum.Down;
            }
            if (format.FormatString() != null && format.FormatString().Length > 0) {
                style.Format = CellFormat.ToNetFormat(format.FormatString());
            }
            // StateCode.Two, Three and One map to the Center, Right and Left alignment groups; any
            // other value maps to General. In each group a vertical Top or Center maps to itself,
            // and anything else maps to Bottom. GetCellFormat applies the reverse mapping when
            // saving.
            switch (format.AlignHorz()) {
            case StateCode.Two:
                style.WordWrap = format.WordWrap();
                StateCode2 centerVert = format.AlignVert();
                switch (centerVert) {
                case StateCode2.Top:
                    style.TextAlign = TextAlignEnum.CenterTop;
                    break;
                case StateCode2.Center:
                    style.TextAlign = TextAlignEnum.CenterCenter;
                    break;
                default:
                    style.TextAlign = TextAlignEnum.CenterBottom;
                    break;
                }
                break;
            case StateCode.Three:
                style.WordWrap = format.WordWrap();
                StateCode2 rightVert = format.AlignVert();
                switch (rightVert) {
                case StateCode2.Top:
                    style.TextAlign = TextAlignEnum.RightTop;
                    break;
                case StateCode2.Center:
                    style.TextAlign = TextAlignEnum.RightCenter;
                    break;
                default:
                    style.TextAlign = TextAlignEnum.RightBottom;
                    break;
                }
                break;
            case StateCode.One:
                style.WordWrap = format.WordWrap();
                StateCode2 leftVert = format.AlignVert();
                switch (leftVert) {
                case StateCode2.Top:
                    style.TextAlign = TextAlignEnum.LeftTop;
                    break;
                case StateCode2.Center:
                    style.TextAlign = TextAlignEnum.LeftCenter;
                    break;
                default:
                    style.TextAlign = TextAlignEnum.LeftBottom;
                    break;
                }
                break;
            default:
                style.WordWrap = format.WordWrap();
                switch (format.AlignVert()) {
                case StateCode2.Top:
                    style.TextAlign = TextAlignEnum.GeneralTop;
                    break;
                case StateCode2.Center:
                    style.TextAlign = TextAlignEnum.GeneralCenter;
                    break;
                default:
                    style.TextAlign = TextAlignEnum.GeneralBottom;
                    break;
                }
                break;
            }
            styles[key] = style;
            return style;
        }
        /// <summary>
        /// Writes the grid into a workbook sheet and saves it. The workbook starts with no sheets.
        /// When sheetName is not null and the file exists and is non-empty, the file is loaded
        /// first, so its other sheets are kept. A sheet with the target name is removed and then
        /// added again, so only that sheet is replaced.
        /// </summary>
        internal static void ExportExcelFile(BrateTraBase grid, string fileName, string sheetName, FileFlags flags, System.Drawing.Printing.PrinterSettings printerSettings) {
            Workbook book = new Workbook();
            book.Sheets().Clear();
            if ((flags & FileFlags.OpenXml) != 0) {
                book.SetCompatibility(ValueType4.Value1);
            }
            System.IO.FileInfo info;
            if (sheetName != null && System.IO.File.Exists(fileName)) {
                info = new System.IO.FileInfo(fileName);
                if (info.Length > 0L) {
                    book.Load(fileName);
                }
            }
            // The empty-name check comes after the load test, so an empty but non-null name still
            // loads the existing file and then writes "Sheet1".
            if (sheetName == null || sheetName.Length == 0) {
                sheetName = "Sheet1";
            }
            if (book.Sheets().Contains(sheetName)) {
                book.Sheets().Remove(sheetName);
            }
            Worksheet sheet = book.Sheets().Add(sheetName);
            PageSetup pageSetup;
            System.Drawing.Printing.Margins margins;
            if (printerSettings != null) {
                pageSetup = sheet.GetPageSetup();
                pageSetup.PaperSize(printerSettings.DefaultPageSettings.PaperSize.Kind);
                // The negated Landscape value is passed to IsPortrait.
                pageSetup.IsPortrait(!printerSettings.DefaultPageSettings.Landscape);
                margins = printerSettings.DefaultPageSettings.Margins;
                // Printer margins are in hundredths of an inch, so dividing by 100 gives inches.
                // Example: 75 becomes 0.75.
                pageSetup.LeftMargin(margins.Left / 100d);
                pageSetup.RightMargin(margins.Right / 100d);
                pageSetup.TopMargin(margins.Top / 100d);
                pageSetup.BottomMargin(margins.Bottom / 100d);
            }
            // Grid settings changed for the save are captured first and restored in the finally
            // block, even if SaveSheet throws.
            bool allowAddNew = grid.AllowAddNew;
            HighLightEnum highLight = grid.HighLight;
            int frozenRows = grid.Rows.Frozen;
            int frozenCols = grid.Cols.Frozen;
            try {
                grid.BeginUpdate();
                // Highlighting is off while SaveSheet reads the display styles, so the styles
                // written do not include selection highlighting.
                grid.HighLight = HighLightEnum.Never;
                grid.AllowAddNew = false;
                if ((flags & FileFlags.NoFreezing) != 0) {
                    grid.Rows.Frozen = 0;
                    grid.Cols.Frozen = 0;
                }
                SaveSheet(grid, sheet, flags);
            } finally {
                grid.AllowAddNew = allowAddNew;
                grid.Rows.Frozen = frozenRows;
                grid.Cols.Frozen = frozenCols;
                grid.HighLight = highLight;
                grid.EndUpdate();
            }
            ValueType9 format;
            // The format is ValueType9.Value0 only when the OpenXml flag is off and the extension
            // is not .xlsx in any letter case. Example: "Book.XLSX" without the flag still gets
            // Value1.
            if ((flags & FileFlags.OpenXml) == 0 && !(System.IO.Path.GetExtension(fileName).ToLower() == ".xlsx")) {
                format = ValueType9.Value0;
            } else {
                format = ValueType9.Value1;
            }
            book.Save(fileName, format);
        }
        /// <summary>
        /// Fills a sheet from the grid. Sizes and visibility are written first, then values and
        /// formats. Merged ranges and freeze positions are added last. Rows and columns that pass
        /// the filters are packed into consecutive sheet indexes, so skipped ones leave no gaps.
        /// Fixed rows always pass the selection filter.
        /// </summary>
        private static void SaveSheet(BrateTraBase grid, Worksheet sheet, FileFlags flags) {
            bool includeFixed = (flags & FileFlags.IncludeFixedCells) != 0;
            bool asDisplayed = (flags & FileFlags.AsDisplayed) != 0;
            bool visibleOnly = (flags & FileFlags.VisibleOnly) != 0;
            bool selectedOnly = (flags & FileFlags.SelectedRowsOnly) != 0;
            bool saveMerged = (flags & FileFlags.SaveMergedRanges) != 0;
            bool freeze = (flags & FileFlags.NoFreezing) == 0;
            BrateTra flex;
            // Merged ranges are saved only from a BrateTra whose merging is not None.
            if (saveMerged) {
                flex = grid as BrateTra;
                if (flex == null || flex.AllowMerging == AllowMergingEnum.None) {
                    saveMerged = false;
                }
            }
            int firstRow = includeFixed ? 0 : grid.Rows.Fixed;
            int firstCol = includeFixed ? 0 : grid.Cols.Fixed;
            // These are the last indexes relative to the first saved row and column. A negative
            // value means nothing to save. Example: one row that is fixed and no IncludeFixedCells
            // gives -1, and the sheet stays empty.
            int lastRow = grid.Rows.Count - firstRow - 1;
            int lastCol = grid.Cols.Count - firstCol - 1;
            if (lastRow < 0 || lastCol < 0) {
                return;
            }
            sheet.Book().DefaultFont(grid.Font);
            sheet.DefaultRowHeight(Workbook.PixelsToTwips(grid.Rows.DefaultSize));
            sheet.DefaultColumnWidth(Workbook.PixelsToTwips(grid.Cols.DefaultSize));
            // Cache from style keys to sheet formats, shared by GetCellFormat and GetDisplayValue.
            System.Collections.Hashtable formats = new System.Collections.Hashtable();
            int sheetRowIndex = 0;
            int r;
            Row row;
            Row2 sheetRow;
            for (r = firstRow; r < grid.Rows.Count; r++) {
                row = grid.Rows[r];
                if (!visibleOnly || row.Visible) {
                    if (!selectedOnly || r < grid.Rows.Fixed || IsRowSelected(grid, r)) {
                        sheetRow = sheet.Rows().GetRow(sheetRowIndex);
                        if (row.Height >= 0) {
                            // The row height in twips is passed through RowIndex, the same member
                            // LoadSheet reads as a height.
                            sheetRow.RowIndex(Workbook.PixelsToTwips(row.Height));
                        }
                        sheetRow.Visible(row.Visible);
                        sheetRowIndex++;
                    }
                }
            }
            int sheetColIndex = 0;
            int c;
            Column col;
            Column2 sheetCol;
            for (c = firstCol; c < grid.Cols.Count; c++) {
                col = grid.Cols[c];
                if (!visibleOnly || col.Visible) {
                    sheetCol = sheet.Columns().GetColumn(sheetColIndex);
                    if (col.Width >= 0) {
                        sheetCol.Width(Workbook.PixelsToTwips(col.Width));
                    }
                    sheetCol.Visible(col.Visible);
                    sheetColIndex++;
                }
            }
            System.Collections.ArrayList mergedRanges = new System.Collections.ArrayList();
            int rowOffset = includeFixed ? 0 : grid.Rows.Fixed;
            int colOffset = includeFixed ? 0 : grid.Cols.Fixed;
            sheetRowIndex = 0;
            int gridRow;
            Row cellRow;
            int gridCol;
            SellaRex style;
            object value;
            string text;
            string ownerText;
            OwnerDrawCellEventArgs args;
            SheetCell cell;
            CellRange range;
            for (gridRow = firstRow; gridRow < grid.Rows.Count; gridRow++) {
                cellRow = grid.Rows[gridRow];
                if (!visibleOnly || cellRow.Visible) {
                    if (!selectedOnly || gridRow < grid.Rows.Fixed || IsRowSelected(grid, gridRow)) {
                        sheetColIndex = 0;
                        for (gridCol = firstCol; gridCol < grid.Cols.Count; gridCol++) {
                            if (!visibleOnly || grid.Cols[gridCol].Visible) {
                                style = grid.GetSellaRexDisplay(gridRow, gridCol);
                                value = grid[gridRow, gridCol];
                                // With AsDisplayed, data-map lookups and owner-draw text replace
                                // the raw value before it is written.
                                if (asDisplayed) {
                                    value = GetDisplayValue(grid, style, formats, gridRow, gridCol, value);
                                }
                                text = value as string;
                                // CR characters are removed so multi-line text reaches the sheet
                                // with LF only. LoadSheet turns LF back into CRLF.
                                if (text != null && text.IndexOf("\r") > -1) {
                                    value = text.Replace("\r", string.Empty);
                                }
                                // Multi-line text in a non-wrapping style gets a copy with
                                // wrapping on, so the grid's own style is not changed.
                                if (!style.WordWrap && value is string && ((string)value).IndexOf('\n') > -1) {
                                    style = style.Copy();
                                    style.WordWrap = true;
                                }
                                // The owner-draw event is raised with no graphics and an empty
                                // rectangle, only to collect changed text or style. With
                                // AsDisplayed it has already been raised once in GetDisplayValue
                                // for the same cell.
                                if (grid.DrawMode == DrawModeEnum.OwnerDraw || grid.GetOwnerDrawCellHandler() != null) {
                                    ownerText = value != null ? value.ToString() : string.Empty;
                                    args = new OwnerDrawCellEventArgs(grid, null, gridRow, gridCol, style, System.Drawing.Rectangle.Empty, ownerText, null);
                                    grid.RaiseOwnerDrawCell(args);
                                    if (args.Text != ownerText) {
                                        value = args.Text;
                                    }
                                    if (args.Style != style) {
                                        style = args.Style;
                                    }
                                }
                                cell = sheet.EnsureCell(sheetRowIndex, sheetColIndex);
                                cell.Value(value);
                                cell.Style(GetCellFormat(sheet.Book(), style, formats, value));
                                // A merged range is recorded only while sheet positions still
                                // equal grid positions minus the offsets, so only while no earlier
                                // row or column has been skipped. It is recorded only at its
                                // top-left cell, so each range is added once.
                                if (saveMerged && gridRow == sheetRowIndex + rowOffset && gridCol == sheetColIndex + colOffset) {
                                    range = ((BrateTra)grid).GetMergedRange(gridRow, gridCol);
                                    if (!range.IsSingleCell && range.StartRow == gridRow && range.StartCol == gridCol) {
                                        mergedRanges.Add(range);
                                    }
                                }
                                sheetColIndex++;
                            }
                        }
                        sheetRowIndex++;
                    }
                }
            }
            CellRange3 sheetRange;
            foreach (CellRange mergedRange in mergedRanges) {
                // The range is shifted back by the offsets. The constructor takes start row, end
                // row, start column, end column in that order.
                sheetRange = new CellRange3(mergedRange.StartRow - rowOffset, mergedRange.EndRow - rowOffset, mergedRange.StartCol - colOffset, mergedRange.EndCol - colOffset);
                sheet.MergedCells().Add(sheetRange);
            }
            // Freeze positions are written through FirstIndex and ActiveIndex. With
            // IncludeFixedCells the fixed counts are added, and LoadSheet subtracts them again.
            if (freeze) {
                sheet.Rows().FirstIndex(grid.Rows.Frozen);
                sheet.Columns().ActiveIndex(grid.Cols.Frozen);
                if (includeFixed) {
                    RowCollection2 sheetRows = sheet.Rows();
                    sheetRows.FirstIndex(sheetRows.FirstIndex() + grid.Rows.Fixed);
                    ColumnCollection2 sheetCols = sheet.Columns();
                    sheetCols.ActiveIndex(sheetCols.ActiveIndex() + grid.Cols.Fixed);
                }
            }
        }
        /// <summary>
        /// Returns the value as the grid would show it. A non-null value is first replaced by its
        /// DataMap entry when one exists. Any exception during the lookup is ignored and the value
        /// stays unmapped. Under owner drawing, the event is raised with a real Graphics from the
        /// grid, and the event's text replaces the value when it differs from GetDataDisplay.
        /// </summary>
        private static object GetDisplayValue(BrateTraBase grid, SellaRex style, System.Collections.Hashtable formats, int row, int col, object value) {
            if (value != null) {
                try {
                    System.Collections.IDictionary dataMap = style == null ? null : style.DataMap;
                    if (dataMap != null) {
                        object mapped = dataMap[value];
                        if (mapped != null) {
                            value = mapped;
                        }
                    }
                } catch {
                }
            }
            if (grid.DrawMode == DrawModeEnum.OwnerDraw || grid.GetOwnerDrawCellHandler() != null) {
                string text = grid.GetDataDisplay(row, col);
                using (System.Drawing.Graphics graphics = grid.CreateGraphics()) {
                    OwnerDrawCellEventArgs args = new OwnerDrawCellEventArgs(grid, graphics, row, col, style, System.Drawing.Rectangle.Empty, text, null);
                    grid.OnOwnerDrawCell(args);
                    // A changed style is turned into a new SellaRex only so a matching entry can
                    // be removed from the formats cache. Only the value is returned, so the caller
                    // keeps its own style.
                    if (args.Style != style) {
                        style = new SellaRex(args.StyleDisplay);
                        if (formats.Contains(style)) {
                            formats.Remove(style);
                        }
                    }
                    if (args.Text != text) {
                        value = args.Text;
                    }
                }
            }
            return value;
        }
        /// <summary>
        /// ListBox selection mode uses each row's Selected flag; other modes test whether the
        /// current selection range covers the row.
        /// </summary>
        private static bool IsRowSelected(BrateTraBase grid, int row) {
            if (grid.SelectionMode == SelectionModeEnum.ListBox) {
                return grid.Rows[row].Selected;
            }
            return grid.Selection.ContainsRow(row);
        }
        /// <summary>
        /// Builds or reuses a sheet format for a grid style, keyed by GetStyleKey. The key ignores
        /// the value, so a style without DataType keeps the format string built from the first
        /// value seen with it. A null style returns null.
        /// </summary>
        private static CellFormat GetCellFormat(Workbook book, SellaRex style, System.Collections.Hashtable formats, object value) {
            if (style == null) {
                return null;
            }
            object key = GetStyleKey(style);
            CellFormat format = (CellFormat)formats[key];
            if (format != null) {
                return format;
            }
            format = new CellFormat(book);
            format.Font(style.Font);
            // Colors equal to the system window text and window colors are left unset in the
            // sheet. A non-default back color also writes the fore color.
            if (style.ForeColor != System.Drawing.SystemColors.WindowText) {
                format.ForeColor(style.ForeColor);
            }
            if (style.BackColor != System.Drawing.SystemColors.Window) {
                format.ForeColor(style.ForeColor);
                format.BackColor(style.BackColor);
            }
            format.WordWrap(style.WordWrap);
            switch (style.TextDirection) {
            case TextDirectionEnum.Up:
                format.Rotation(90);
                break;
            case TextDirectionEnum.Down:
                format.Rotation(180);
                break;
            }
            switch (style.TextAlign) {
            case TextAlignEnum.CenterBottom:
                format.AlignHorz(StateCode.Two);
                format.AlignVert(StateCode2.Bottom);
                break;
            case TextAlignEnum.CenterCenter:
                format.AlignHorz(StateCode.Two);
                format.AlignVert(StateCode2.Center);
                break;
            case TextAlignEnum.CenterTop:
                format.AlignHorz(StateCode.Two);
                format.AlignVert(StateCode2.Top);
                break;
            case TextAlignEnum.GeneralBottom:
                format.AlignHorz(StateCode.Zero);
                format.AlignVert(StateCode2.Bottom);
                break;
            case TextAlignEnum.GeneralCenter:
                format.AlignHorz(StateCode.Zero);
                format.AlignVert(StateCode2.Center);
                break;
            case TextAlignEnum.GeneralTop:
                format.AlignHorz(StateCode.Zero);
                format.AlignVert(StateCode2.Top);
                break;
            case TextAlignEnum.LeftBottom:
                format.AlignHorz(StateCode.One);
                format.AlignVert(StateCode2.Bottom);
                break;
            case TextAlignEnum.LeftCenter:
                format.AlignHorz(StateCode.One);
                format.AlignVert(StateCode2.Center);
                break;
            case TextAlignEnum.LeftTop:
                format.AlignHorz(StateCode.One);
                format.AlignVert(StateCode2.Top);
                break;
            case TextAlignEnum.RightBottom:
                format.AlignHorz(StateCode.Three);
                format.AlignVert(StateCode2.Bottom);
                break;
            case TextAlignEnum.RightCenter:
                format.AlignHorz(StateCode.Three);
                format.AlignVert(StateCode2.Center);
                break;
            case TextAlignEnum.RightTop:
                format.AlignHorz(StateCode.Three);
                format.AlignVert(StateCode2.Top);
                break;
            }
            // The number format is converted with the style's DataType, or with the value's type
            // when the style has none.
            System.Type dataType = style.DataType;
            if (dataType == null && value != null) {
                dataType = value.GetType();
            }
            format.FormatString(CellFormat.ToExcelFormat(style.Format, dataType));
            formats[key] = format;
            return format;
        }
        /// <summary>
        /// The key pairs the inner style's hash with its base style's hash, or with its own hash
        /// when there is no base. Point compares by value, so the Hashtable matches equal pairs.
        /// </summary>
        private static object GetStyleKey(SellaRex style) {
            C1.Win.BrateTra.Util.Styles.Style inner = style.InnerStyle;
            C1.Win.BrateTra.Util.Styles.Style baseStyle = inner.BaseStyle != null ? inner.BaseStyle : inner;
            return new System.Drawing.Point(inner.GetHashCode(), baseStyle.GetHashCode());
        }
        /// <summary>
        /// Returns sheet names in sheet order, from a workbook loaded with the Load overload taking
        /// false.
        /// </summary>
        internal static string[] GetSheetNames(string fileName) {
            Workbook book = new Workbook();
            book.Load(fileName, false);
            string[] names = new string[book.Sheets().Count()];
            for (int i = 0; i < book.Sheets().Count(); i++) {
                names[i] = book.Sheets().GetAt(i).Name();
            }
            return names;
        }
    }
}
