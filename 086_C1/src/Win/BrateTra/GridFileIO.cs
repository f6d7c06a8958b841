/*
 * Moves a grid's contents to and from delimited text files and Excel workbooks. OpenFile and
 * SaveFile choose the route from the requested format: text goes through a character-by-character
 * parser or a field writer, and Excel goes through a Workbook object. On the Excel route, the
 * reader and writer map rows, columns, cells, merges and frozen counts in both directions. Within
 * one call they cache converted styles in a Hashtable, so cells with matching formats share a
 * single style object. The FileFlags bits decide whether fixed cells, hidden items, unselected
 * rows, merges, outline levels and freezing are included. Grid settings changed during a load or
 * save are restored in finally blocks.
 */
using System;
using System.Text;
using System.Globalization;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;
using C1.ZenraFen;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Static helper with no state of its own. Every method works on the grid instance passed in,
    /// so calls on different grids do not interact.
    /// </summary>
    internal class GridFileIO
    {
        #region Load routines
        /// <summary>
        /// Entry point for loading. The Excel format returns straight after ReadExcelFile, and any
        /// value outside the four handled formats throws ArgumentException. The three text formats
        /// differ only in the separator character passed on to the text Load.
        /// </summary>
        internal static void OpenFile(BrateTraBase grid, string fileName, FileFormatEnum fileFormat, 
            FileFlags fileFlags, Encoding encoding)
        {
            char separator = ',';
            switch(fileFormat)
            {
                case FileFormatEnum.Excel:
                    // A null sheet name makes ReadExcelFile take the sheet at index 0.
                    ReadExcelFile(grid, fileName, null, fileFlags); 
                    return;
                case FileFormatEnum.TextComma:
                    separator = ',';
                    break;
                case FileFormatEnum.TextTab:
                    separator = '\t';
                    break;
                case FileFormatEnum.TextCustom:
                    // Only the first character of ClipSeparators is used. For example, a value of
                    // "|;" makes '|' the field separator.
                    separator = grid.ClipSeparators[0];
                    break;
                default:
                    string s = RuntimeStrings.Errors.InvalidFileFormat;
                    throw new ArgumentException(s, "fileFormat"); 
            }

            Load(grid, fileName, fileFlags, separator, encoding);
        }
        
        /// <summary>
        /// Mirror of OpenFile for writing. All three text formats end lines with CR LF, and only
        /// the separator differs. The separator is passed as a string so that Save can search field
        /// text for it with IndexOf.
        /// </summary>
        internal static void SaveFile(BrateTraBase grid, string fileName, FileFormatEnum fileFormat, 
            FileFlags fileFlags, Encoding encoding)
        {
            string separator, crlf;
            switch(fileFormat)
            {
                case FileFormatEnum.Excel:
                    // Passing null settings skips the page setup block in WriteExcelFile, and a
                    // null sheet name makes it write a sheet called "Sheet1".
                    WriteExcelFile(grid, fileName, null, fileFlags, null); 
                    return;
                case FileFormatEnum.TextComma:
                    separator = ",";
                    crlf = "\r\n";
                    break;
                case FileFormatEnum.TextTab:
                    separator = "\t";
                    crlf = "\r\n";
                    break;
                case FileFormatEnum.TextCustom:
                    separator = grid.ClipSeparators[0].ToString(CultureInfo.CurrentCulture);
                    crlf = "\r\n";
                    break;
                default:
                    throw new ArgumentException(RuntimeStrings.Errors.InvalidFileFormat, "fileFormat"); 
            }

            Save(grid, fileName, fileFlags, separator, crlf, encoding);
        }

        /// <summary>
        /// Parses the whole file as delimited text in one pass, writing each field through AddItem
        /// at the current row and column. A separator moves to the next column, and a CR, LF or CR
        /// LF pair moves to the start of the next row. Text between quotes is kept literally,
        /// including separators and line breaks. The grid is only grown, never shrunk, so an
        /// unbound grid keeps any cells beyond the file's extent.
        /// </summary>
        private static void Load(BrateTraBase grid, string fileName, FileFlags fileFlags, char separator,
            Encoding encoding)
        {
            bool includeFixed = ((fileFlags & FileFlags.IncludeFixedCells) != 0);

            try
            {
                // BeginUpdate is matched by the EndUpdate in the finally block, so a read or parse
                // exception still lets the grid redraw.
                grid.BeginUpdate();
                // Passing true lets the reader detect the encoding from a byte order mark, falling
                // back to the given encoding when there is none.
                using (StreamReader sr = new StreamReader(fileName, encoding, true))
                {
                    // remove any previous data:
                    if (grid.DataSource != null)
                    {
                        // A bound grid must be detached before cells can be assigned directly. Its
                        // rows and columns are then cut back to the fixed ones.
                        grid.DataSource = null;
                        grid.Cols.Count = grid.Cols.Fixed;
                        grid.Rows.Count = grid.Rows.Fixed;
                    }

                    // scan:
                    string all = sr.ReadToEnd();
                    // The start cell is either 0,0 or the first scrollable cell. Row and column
                    // are reset to these values at every line break.
                    int r = includeFixed ? 0 : grid.Rows.Fixed;
                    int c = includeFixed ? 0 : grid.Cols.Fixed;
                    StringBuilder sb = new StringBuilder();
                    bool quoted = false;
                    for (int i = 0; i < all.Length; i++)
                    {
                        char ch = all[i];
                        // A look-ahead of '\0' at the end of the text means a final quote cannot
                        // be read as an escaped pair.
                        char nextCh = (i < all.Length - 1) ? all[i + 1] : '\0';

                        if (!quoted)
                        {
                            // A quote only opens a quoted field when it is the first character of
                            // the field. A quote in the middle of an unquoted field is stored as
                            // text.
                            if (ch == '\"' && sb.Length == 0)
                                quoted = true;
                            else if (ch == separator)
                            {
                                AddItem(grid, r, c++, sb.ToString());
                                sb.Remove(0, sb.Length);
                            }
                            else if (ch == '\r' || ch == '\n')
                            {
                                // Trace with fixed counts of 1 and input a,"b""c" CR LF d. The
                                // comma stores "a" at 1,1. The quoted text stores b"c at 1,2 when
                                // the CR arrives, after which r becomes 2, c becomes 1 and the LF
                                // is skipped. The end of text then stores "d" at 2,1.
                                AddItem(grid, r++, c++, sb.ToString());
                                c = includeFixed ? 0 : grid.Cols.Fixed;
                                sb.Remove(0, sb.Length);
                                if (ch == '\r' && nextCh == '\n') i++;
                            }
                            else
                                sb.Append(ch);
                        }
                        else
                        {
                            // check quote:
                            if (ch == '\"')
                            {
                                // Inside quotes, a doubled quote adds one literal quote and skips
                                // its twin. A single quote closes the quoted section, but the
                                // field only ends at the next separator or line break.
                                if (nextCh == ch)
                                {
                                    sb.Append(ch);
                                    i++;
                                }
                                else quoted = false;
                            }
                            else sb.Append(ch);
                        }
                    }
                    // Text still pending when the file ends is stored here. An empty pending field
                    // is not stored, so a file ending in a line break adds no extra row.
                    if (sb.Length > 0)
                        AddItem(grid, r++, c++, sb.ToString());
                }
            }
            finally
            {
                grid.EndUpdate();
            }
        }
        /// <summary>
        /// Stores one parsed field, first growing the row and column counts so that r and c are
        /// valid. For example, writing at column 5 on a 3-column grid sets Cols.Count to 6.
        /// </summary>
        private static void AddItem(BrateTraBase grid, int r, int c, string s)
        {
            if (c >= grid.Cols.Count) grid.Cols.Count = c + 1;
            if (r >= grid.Rows.Count) grid.Rows.Count = r + 1;

            // process this string:

            // CR/LF:
            s = s.Replace("\n", "\r\n");

            // empty numeric/bool:
            Type tp = grid.Core.GetCellDataType(r, c);
            // An empty field in a numeric or bool column is stored as null rather than as an empty
            // string.
            if (s.Length == 0)
            {
                if (C1.Win.BrateTra.Util.GridValues.IsNumericType(tp) || tp == typeof(bool))
                {
                    s = null;
                }
            }

            grid[r, c] = s;
        }
        #endregion

        #region Save routines
        /// <summary>
        /// Writes the grid as delimited text, one line per row that passes the visibility and
        /// selection filters. Rows and columns are walked from either 0 or the first scrollable
        /// index. Each cell's display text is escaped as needed before it is written.
        /// </summary>
        private static void Save(BrateTraBase grid, string fileName, FileFlags fileFlags, 
            string separator, string crlf, Encoding encoding)
        {
            bool includeFixed = ((fileFlags & FileFlags.IncludeFixedCells) != 0);
            bool visibleOnly  = ((fileFlags & FileFlags.VisibleOnly) != 0);
            bool selectedOnly = ((fileFlags & FileFlags.SelectedRowsOnly) != 0);

            // Passing false for append truncates any existing file.
            using (StreamWriter sw = new StreamWriter(fileName, false, encoding))
            {
                for (int r = includeFixed ? 0 : grid.Rows.Fixed; r < grid.Rows.Count; r++)
                {
                    Row row = grid.Rows[r];
                    if (visibleOnly && !row.IsVisible) 
                        continue;

                    // Fixed rows are never dropped by the selected-only filter, because the check
                    // is skipped for r below Rows.Fixed.
                    if (selectedOnly && r >= grid.Rows.Fixed && !IsRowSelected(grid, r)) 
                        continue;

                    // write:
                    bool first = true;
                    for (int c = includeFixed ? 0 : grid.Cols.Fixed; c < grid.Cols.Count; c++)
                    {
                        if (visibleOnly && !grid.Cols[c].Visible) 
                            continue;

                        // Display text is preferred. When it is null or empty, the raw value from
                        // GetData is formatted with "{0}", which turns a null value into an empty
                        // string.
                        string s = grid.GetDataDisplay(r, c);
                        if (s == null)
                            s = string.Empty;
                        if (string.IsNullOrEmpty(s))
                            s = string.Format("{0}", grid.GetData(r, c, true));
                        // Embedded quotes are doubled, and the field is wrapped in quotes when it
                        // contains a quote, LF, separator or CR LF. For example, say "hi" is
                        // written as "say ""hi""" with its outer quotes. This matches the quote
                        // rules the text Load parses.
                        bool quote = (s.IndexOf("\"") > -1);
                        if (quote)
                            s = s.Replace("\"", "\"\"");
                        if (quote || (s.IndexOf('\n') > -1) || (s.IndexOf(separator) > -1) || (s.IndexOf(crlf) > -1))
                            s = string.Format("\"{0}\"", s);

                        // indent bound nodes (quote/none) with spaces [TFS 53240]
                        int lv = grid.Tree.a(r, c); 
                        // A positive result from Tree.a is divided by Tree.Indent and written as
                        // two spaces per step. For example, a value of 32 with an Indent of 16
                        // gives four leading spaces. The spaces are added after quoting, so they
                        // sit outside any quotes.
                        if (lv > 0)
                        {
                            lv /= grid.Tree.Indent;
                            s = (new string(' ', lv * 2)) + s;
                        }

                        // done:
                        if (!first)
                            sw.Write(separator);
                        // The separator is written before every field except the first of the
                        // line, so lines carry no trailing separator.
                        sw.Write(s);
                        first = false;
                    }

                    // line terminator:
                    if (r < grid.Rows.Count - 1)
                        sw.Write(crlf);
                }
            }
        }
        #endregion

        #region Load (Excel) routines
        /// <summary>
        /// Loads one worksheet into the grid. Save2 is called on the file with the OpenXml format
        /// when that flag is set, and without a format otherwise. The sheet is then chosen by name,
        /// or by index 0 when the name is null or empty. The grid is cleared and AllowAddNew is
        /// turned off while loading, and both AllowAddNew and updating are restored in finally.
        /// </summary>
        internal static void ReadExcelFile(BrateTraBase grid, string fileName, string sheetName, FileFlags fileFlags)
        {
            Workbook xlb = new Workbook();

            if ((fileFlags & FileFlags.OpenXml) != 0)
                xlb.Save2(fileName, ExcelFileFormat.OpenXml);
            else
                xlb.Save2(fileName);

            Worksheet xls;
            if (sheetName != null && sheetName.Length > 0)
                xls = xlb.Sheets().b(sheetName);
            else
                xls = xlb.Sheets().b(0);

            bool allowAddNew = grid.AllowAddNew;
            try
            {
                grid.BeginUpdate();
                grid.AllowAddNew = false;
                grid.Clear();

                Load(grid, xls, fileFlags);
            }
            finally
            {
                grid.AllowAddNew = allowAddNew;
                grid.EndUpdate();
            }
        }
        /// <summary>
        /// Maps the worksheet onto the grid with an offset of r0,c0: sheet cell 0,0 lands at the
        /// first scrollable cell unless fixed cells are included. First row and column sizes,
        /// visibility and styles are set, then cell values and cell styles, then merges, the
        /// hidden-item removal and frozen counts. styleMap is shared by all three passes, so each
        /// distinct format becomes one grid style.
        /// </summary>
        private static void Load(BrateTraBase grid, Worksheet xls, FileFlags fileFlags)
        {
            bool includeFixed = ((fileFlags & FileFlags.IncludeFixedCells) != 0);
            bool visibleOnly  = ((fileFlags & FileFlags.VisibleOnly) != 0);
            bool loadMerge = ((fileFlags & FileFlags.LoadMergedRanges) != 0);
            // noFreezing is true when the NoFreezing flag is absent, and in that case the frozen
            // counts are read from the sheet.
            bool noFreezing   = ((fileFlags & FileFlags.NoFreezing) == 0);

            int r0 = includeFixed ? 0 : grid.Rows.Fixed;
            int c0 = includeFixed ? 0 : grid.Cols.Fixed;

            // The grid is sized to the sheet's row and column counts plus the offset. For example,
            // a 10-row sheet loaded below 1 fixed row gives Rows.Count of 11.
            grid.Rows.Count = xls.Rows().Count() + r0;
            grid.Cols.Count = xls.Columns().Count() + c0;
            grid.Font = xls.Book().DefaultFont();
            grid.Rows.DefaultSize = Workbook.TwipsToPixels((double)xls.ColumnLimit());
            grid.Cols.DefaultSize = Workbook.TwipsToPixels((double)xls.DefaultColumnWidth());

            Hashtable styleMap = new Hashtable();
            int r;
            for (r = 0; r < xls.Rows().Count(); r++)
            {
                Row row = grid.Rows[r + r0];
                Row2 rowxl = xls.Rows().b(r);
                // A negative height or width is left alone, so those rows and columns keep the
                // grid's default size.
                if (rowxl.Height() >= 0)
                    row.Height = Workbook.TwipsToPixels((double)rowxl.Height());
                row.Visible = rowxl.Visible();
                row.Style = GridFileIO.GetSellaRex(grid, styleMap, rowxl.Format());
            }

            int c;
            for (c = 0; c < xls.Columns().Count(); c++)
            {
                Column col = grid.Cols[c + c0];
                Column2 colxl = xls.Columns().b(c);
                if (colxl.Width() >= 0)
                    col.Width = Workbook.TwipsToPixels((double)colxl.Width());
                col.Visible = colxl.Visible();
                col.Style = GridFileIO.GetSellaRex(grid, styleMap, colxl.Format());
            }

            for (r = 0; r < xls.Rows().Count(); r++)
            {
                for (c = 0; c < xls.Columns().Count(); c++)
                {
                    // Only cells found in the sheet are assigned. Other grid cells keep whatever
                    // Clear left them.
                    Cell2 cell = xls.FindCell(r, c);
                    if (cell != null)
                    {
                        // use display text for strings:
                        object value = cell.Value();
                        // String values are replaced by the sheet's display text for the cell.
                        if (value is string) value = cell.GetDisplayText();

                        // [TFS 31720] prevent setting wrong data:
                        if (value is DateTime)
                        {
                            // Dates before the year 1900 are replaced with DateTime.MinValue.
                            if (((DateTime)value).Year < 1900)
                                value = DateTime.MinValue;
                        }

                        // LF-only line breaks are turned into CR LF when the text has no CR after
                        // its first character.
                        if (value is string && ((string)value).IndexOf('\n') > -1 && ((string)value).IndexOf('\r') < 1)
                            value = ((string)value).Replace("\n", "\r\n");

                        // this will convert Excel errors such as #DIV/0! to FlexGrid errors.
                        Exception xle = value as Exception;
                        // Error values that arrive as Exceptions with a '#' message are wrapped in
                        // ErrorValueException, whose ToString returns only that message.
                        if (xle != null && xle.Message.StartsWith("#"))
                            value = new ErrorValueException(xle.Message);

                        grid[r + r0, c + c0] = value;

                        // The raw value's type, not the display text, goes into the style key. So
                        // cells with one format but different value types get separate grid
                        // styles, each with its DataType set.
                        SellaRex styleCell = GetSellaRex(grid, styleMap, cell.Format(), cell.Value());
                        grid.SetSellaRex(r + r0, c + c0, styleCell);
                    }
                }
            }

            // do merge cells if flag is properly set:
            if (loadMerge && grid is BrateTra)
            {
                // Merges are only loaded into a BrateTra, not another BrateTraBase. Each sheet
                // range is shifted by r0,c0, and merging is switched to Custom so that
                // MergedRanges is used.
                BrateTra g = (BrateTra)grid;
                RangeCollection mcs = xls.Merges();
                if (mcs != null && mcs.Count() > 0)
                {
                    CellRangeCollection mrc = g.MergedRanges;

                    foreach (CellRange4 r1 in mcs)
                    {
                        CellRange rg = g.GetCellRange(
                            r1.FirstRow() + r0, r1.FirstCol() + c0,
                            r1.LastRow() + r0, r1.LastCol() + c0);
                        mrc.Add(rg);
                    }

                    g.AllowMerging = AllowMergingEnum.Custom;
                }
            }

            // remove hidden rows/columns if only visible ones are wanted:
            if (visibleOnly)
            {
                // After a Remove, the index is stepped back so that the item that moved into slot
                // i is checked too. Fixed rows and columns are subject to removal as well.
                for (int i = 0; i < grid.Rows.Count; i++)
                {
                    if (!grid.Rows[i].Visible)
                    {
                        grid.Rows.Remove(i);
                        i--;
                    }
                }
                for (int i = 0; i < grid.Cols.Count; i++)
                {
                    if (!grid.Cols[i].Visible)
                    {
                        grid.Cols.Remove(i);
                        i--;
                    }
                }
            }

            // process NoFreezing flag:
            if (noFreezing)
            {
                // The sheet's ScrollPosition values become the frozen counts, less the fixed
                // counts when fixed cells were loaded. Save performs the reverse addition.
                int fr = xls.Rows().ScrollPosition();
                int fc = xls.Columns().ScrollPosition();
                if (includeFixed) { fr -= grid.Rows.Fixed; fc -= grid.Cols.Fixed; }
                grid.Rows.Frozen = fr;
                grid.Cols.Frozen = fc;
            }
        }
        /// <summary>
        /// Row and column styles use this overload, so their cache key always ends in 0 for the
        /// value type.
        /// </summary>
        private static SellaRex GetSellaRex(BrateTraBase grid, Hashtable htable, SellaRex2 s)
        {
            return GetSellaRex(grid, htable, s, null);
        }
        /// <summary>
        /// Converts an Excel format into a grid style and caches it. The key is the hex hash of the
        /// format joined by '#' to the hex hash of the value's type, or 0 when there is no value. A
        /// hit returns the stored style, while a miss adds a new style to grid.Styles and stores it
        /// under the key. A null format gives null, which leaves the grid's inherited style in
        /// place.
        /// </summary>
        private static SellaRex GetSellaRex(BrateTraBase grid, Hashtable htable, SellaRex2 s, object cellValue)
        {
            if (s == null)
                return null;

            string key = string.Format("{0:x}#{1:x}", 
                s.GetHashCode(),
                cellValue != null ? cellValue.GetType().GetHashCode() : 0);

            SellaRex sx = (SellaRex)htable[key];
            if (sx != null)
                return sx;

            sx = grid.Styles.Add(null);
            if (cellValue != null)
                sx.DataType = cellValue.GetType();
            if (s.Font() != null) sx.Font = s.Font();
            if (s.FontColor() != Color.Transparent) sx.ForeColor = s.FontColor();
            // The fill colour is read from the format's ForeColor, but only when a fill pattern is
            // set. GetXLStyle writes a grid BackColor back into that same ForeColor.
            if ((short)s.FillPattern() != 0 && s.ForeColor() != Color.Transparent)
                sx.BackColor = s.ForeColor();
            if (s.Rotation() == 90) sx.TextDirection = TextDirectionEnum.Up;
            if (s.Rotation() == 180) sx.TextDirection = TextDirectionEnum.Down;
            if (s.NumberFormat() != null && s.NumberFormat().Length > 0)
                sx.Format = SellaRex2.ToNetFormat(s.NumberFormat());

            // Each horizontal alignment is combined with the vertical one into a single TextAlign
            // value, and unlisted vertical values fall to Bottom. WordWrap takes the format's
            // Hidden value in every branch, the reverse of GetXLStyle writing WordWrap into
            // Hidden.
            switch (s.HorizontalAlignment())
            {
                case HorizontalAlignment2.Center:
                    sx.WordWrap = s.Hidden();
                    switch (s.VerticalAlignment())
                    {
                        case VerticalAlignment2.Top: sx.TextAlign = TextAlignEnum.CenterTop; break;
                        case VerticalAlignment2.Center: sx.TextAlign = TextAlignEnum.CenterCenter; break;
                        default: sx.TextAlign = TextAlignEnum.CenterBottom; break;
                    }
                    break;
                case HorizontalAlignment2.Right:
                    sx.WordWrap = s.Hidden();
                    switch (s.VerticalAlignment())
                    {
                        case VerticalAlignment2.Top: sx.TextAlign = TextAlignEnum.RightTop; break;
                        case VerticalAlignment2.Center: sx.TextAlign = TextAlignEnum.RightCenter; break;
                        default: sx.TextAlign = TextAlignEnum.RightBottom; break;
                    }
                    break;
                case HorizontalAlignment2.Left:
                    sx.WordWrap = s.Hidden();
                    switch (s.VerticalAlignment())
                    {
                        case VerticalAlignment2.Top: sx.TextAlign = TextAlignEnum.LeftTop; break;
                        case VerticalAlignment2.Center: sx.TextAlign = TextAlignEnum.LeftCenter; break;
                        default: sx.TextAlign = TextAlignEnum.LeftBottom; break;
                    }
                    break;
                default:
                    sx.WordWrap = s.Hidden();
                    switch (s.VerticalAlignment())
                    {
                        case VerticalAlignment2.Top: sx.TextAlign = TextAlignEnum.GeneralTop; break;
                        case VerticalAlignment2.Center: sx.TextAlign = TextAlignEnum.GeneralCenter; break;
                        default: sx.TextAlign = TextAlignEnum.GeneralBottom; break;
                    }
                    break;
            }

            // if bool, fix image align too:
            if (sx.DataType == typeof(bool)) sx.ImageAlign = ImageAlignEnum.CenterCenter;

            // add:
            htable[key] = sx;

            return sx;
        }
        #endregion

        #region Save (Excel) routines
        /// <summary>
        /// Builds a workbook from the grid and saves it to fileName. OpenXml is used when the flag
        /// is set or the extension is .xlsx, compared case-insensitively, and BIFF8 otherwise. With
        /// a sheet name and an existing non-empty file, Save2 is first called on that file. The
        /// grid's AllowAddNew, HighLight and frozen counts are changed only for the duration of the
        /// inner Save and restored in finally before the file is written.
        /// </summary>
        internal static void WriteExcelFile(BrateTraBase grid, string fileName, string sheetName, 
            FileFlags fileFlags, PrinterSettings settings)
        {
            // get excel grid:
            Workbook xlb = new Workbook();
            xlb.Sheets().g();

            ExcelFileFormat ff = ((fileFlags & FileFlags.OpenXml) != 0 || Path.GetExtension(fileName).ToLower() == ".xlsx")
                ? ExcelFileFormat.OpenXml
                : ExcelFileFormat.BIFF8;
            if (ff == ExcelFileFormat.OpenXml) xlb.FileFormat(ExcelFormatVersion.Excel2007);

            if (sheetName != null && File.Exists(fileName))
            {
                // we need to load data, if only we can:
                FileInfo fi = new FileInfo(fileName);
                if (fi.Length > 0) // [TFS 29149] check if length is non-null, in other case
                    // an error occurs (file in use).
                    xlb.Save2(fileName);
            }

            // A null or empty sheet name becomes "Sheet1", so the calls from SaveFile always write
            // that sheet name.
            if (sheetName == null || sheetName.Length == 0)
                sheetName = "Sheet1";

            // add sheet:
            if (xlb.Sheets().d(sheetName))
                xlb.Sheets().c(sheetName);

            Worksheet xls = xlb.Sheets().e(sheetName);
            CellBorder normBrd = grid.Styles.Normal.Border;
            // A grid whose normal style has no border, or a border of zero width, is written with
            // gridlines hidden. Otherwise a border colour other than SystemColors.Control becomes
            // the sheet's tab colour.
            if (normBrd.Style == BorderStyleEnum.None || normBrd.Width == 0)
                xls.ShowGridlines(false);
            else if (normBrd.Color != SystemColors.Control)
                xls.TabColor(normBrd.Color);

            #region Page setting
            if (settings != null)
            {
                PageSetup ps = xls.FormatSettings();
                ps.SetPaperKind(settings.DefaultPageSettings.PaperSize.Kind);
                ps.SetAutomaticSize(settings.DefaultPageSettings.Landscape);
                Margins m = settings.DefaultPageSettings.Margins;
                // PageSettings margins are in hundredths of an inch, so dividing by 100 gives
                // inches. For example, a Left margin of 75 becomes 0.75.
                ps.SetLeftMargin(m.Left / 100d);
                ps.SetRightMargin(m.Right / 100d);
                ps.SetTopMargin(m.Top / 100d);
                ps.SetBottomMargin(m.Bottom / 100d);
            }
            #endregion

            bool allowAddNew = grid.AllowAddNew;
            HighLightEnum highLight = grid.HighLight;
            int fr = grid.Rows.Frozen, fc = grid.Cols.Frozen;
            try
            {
                xlb.ReadInProgress = true;
                grid.BeginUpdate();
                grid.HighLight = HighLightEnum.Never;
                grid.AllowAddNew = false;
                #region NoFreezing flag
                // With NoFreezing set, the frozen counts are zeroed while saving, so the inner
                // Save does not pass them on. They are restored in finally.
                if ((fileFlags & FileFlags.NoFreezing) != 0)
                {
                    grid.Rows.Frozen = 0;
                    grid.Cols.Frozen = 0;
                }
                #endregion
                Save(grid, xls, fileFlags);
            }
            finally
            {
                xlb.ReadInProgress = false;
                grid.AllowAddNew = allowAddNew;
                grid.Rows.Frozen = fr;
                grid.Cols.Frozen = fc;
                grid.HighLight = highLight;
                grid.EndUpdate();
            }

            // save:
            xlb.Save(fileName, ff);
        }
        /// <summary>
        /// Copies grid rows and columns into the sheet, packing them from sheet index 0 and
        /// skipping those filtered out. It runs two passes with identical filters: the first sets
        /// sizes, visibility and outline levels, and the second writes cell values, styles and
        /// merges. The two passes must use the same skip rules, or xlr and xlc would point at
        /// different sheet rows and columns.
        /// </summary>
        private static void Save(BrateTraBase grid, Worksheet xls, FileFlags fileFlags)
        {
            bool includeFixed    = ((fileFlags & FileFlags.IncludeFixedCells)   != 0);
            bool asDisplayed     = ((fileFlags & FileFlags.AsDisplayed)         != 0);
            bool visibleOnly     = ((fileFlags & FileFlags.VisibleOnly)         != 0);
            bool selectedOnly    = ((fileFlags & FileFlags.SelectedRowsOnly)    != 0);
            bool saveMerge       = ((fileFlags & FileFlags.SaveMergedRanges)    != 0);
            if (saveMerge)
            {
                BrateTra gr = grid as BrateTra;
                // Merges are only saved for a BrateTra with merging turned on.
                if (gr == null || gr.AllowMerging == AllowMergingEnum.None)
                    saveMerge = false;
            }
            bool noFreezing      = ((fileFlags & FileFlags.NoFreezing) == 0);
            bool outline         = ((fileFlags & FileFlags.Outline) != 0);

            // start row/col in grid:
            int gfr = includeFixed ? 0 : grid.Rows.Fixed;
            int gfc = includeFixed ? 0 : grid.Cols.Fixed;

            int gr2 = grid.Rows.Count - gfr - 1;
            int gc2 = grid.Cols.Count - gfc - 1;
            // When nothing lies beyond the start row or column, the method returns before any
            // default or cell is written. For example, Rows.Count 1 with 1 fixed row and no fixed
            // cells gives gr2 = 1-1-1 = -1.
            if (gr2 < 0 || gc2 < 0) return;

            // set default attributes:
            xls.Book().DefaultFont(grid.Font);
            // These mirror the reader: Rows.DefaultSize goes to ColumnLimit and Cols.DefaultSize
            // to DefaultColumnWidth, converted from pixels to twips.
            xls.ColumnLimit(Workbook.PixelsToTwips((double)grid.Rows.DefaultSize));
            xls.DefaultColumnWidth(Workbook.PixelsToTwips((double)grid.Cols.DefaultSize));

            Hashtable styleMap = new Hashtable();
            // set row/col attributes:
            if (outline)
                xls.HasFilter(false);
        
            // set rows:
            int r;
            int xlr = 0;
            for (r = gfr; r < grid.Rows.Count; r++)
            {
                Row row = grid.Rows[r];
                if (visibleOnly && !row.IsVisible) continue;
                if (selectedOnly && r >= grid.Rows.Fixed && !IsRowSelected(grid, r))
                    continue;

                Row2 rowxl = xls.Rows().b(xlr);
                // Visible rows use their displayed height. Hidden rows keep an explicit Height
                // when one is set, meaning a value above -1.
                if (row.IsVisible)
                    rowxl.b(Workbook.PixelsToTwips((double)row.HeightDisplay));
                else if (row.Height > -1)
                    rowxl.b(Workbook.PixelsToTwips((double)row.Height));

                // do outline:
                if (outline && row.IsNode)
                    rowxl.a(row.Node.Level);

                rowxl.c(row.Visible);
                xlr++;
            }
            // set columns:
            int c;
            int xlc = 0;
            for (c = gfc; c < grid.Cols.Count; c++)
            {
                Column col = grid.Cols[c];
                if (visibleOnly && !col.IsVisible) continue;

                Column2 colxl = xls.Columns().b(xlc);
                colxl.c(col.Visible);
                colxl.b(Workbook.PixelsToTwips((double)col.WidthDisplay));

                xlc++;
            }

            // add row/col styles:
            ArrayList mergedRanges = new ArrayList();
            int fr = includeFixed ? 0 : grid.Rows.Fixed;
            int fc = includeFixed ? 0 : grid.Cols.Fixed;
            xlr = 0;
            for (r = gfr; r < grid.Rows.Count; r++)
            {
                Row row = grid.Rows[r];
                if (visibleOnly && !row.IsVisible) continue;
                if (selectedOnly && r >= grid.Rows.Fixed && !IsRowSelected(grid, r))
                    continue;

                xlc = 0;
                for (c = gfc; c < grid.Cols.Count; c++)
                {
                    Column col = grid.Cols[c];
                    if (visibleOnly && !col.IsVisible) continue;

                    // styles:
                    SellaRex s = grid.GetSellaRexDisplay(r, c);
                    // Passing true forces the value to be obtained. Under AsDisplayed the value is
                    // replaced by mapped or owner-drawn text.
                    object value = grid.GetData(r, c, true); // force obtaining data

                    // do formatted/translations:
                    if (asDisplayed)
                        value = GetAsDisplayed(grid, s, styleMap, r, c, value);

                    // safety:
                    if (value != null && Type.GetTypeCode(value.GetType()) == TypeCode.Object)
                        value = value.ToString();

                    // remove CR's in any string value:
                    string sv = value as string;
                    if (sv != null)
                    {
                        sv = sv.Replace("\r", String.Empty);
                        sv = sv.Replace('\t', ' ');

                        // Here the result of Tree.a is divided by Indent and then reduced by one.
                        // For example, 32 with an Indent of 16 gives one step of two spaces, while
                        // 16 gives none. The text writer does not reduce it by one.
                        int lv = grid.Tree.a(r, c);
                        lv = lv / grid.Tree.Indent - 1;
                        if (lv > 0)
                            sv = (new string(' ', lv * 2)) + sv;
                        
                        value = sv;
                    }

                    // make sure we have wordwrap for cr/lf
                    if (!s.WordWrap && value is string && ((string)value).IndexOf('\n') > -1)
                    {
                        // The style is cloned before WordWrap is switched on, so the shared grid
                        // style is not changed.
                        s = s.Clone();
                        s.WordWrap = true;
                    }

                    #region Owner Draw
                    // The owner-draw event is raised with no Graphics and an empty rectangle only
                    // to collect text and style changes. With AsDisplayed set, GetAsDisplayed has
                    // already raised it once for the same cell.
                    if (grid.DrawMode == DrawModeEnum.OwnerDraw)
                    {
                        string od = value == null ? String.Empty : value.ToString();
                        OwnerDrawCellEventArgs owd = new OwnerDrawCellEventArgs(
                            grid, null, r, c, s, Rectangle.Empty, od, null);
                        grid.OnOwnerDrawCell(owd);
                        // fix values if modified:
                        if (owd.Text != od) value = owd.Text;
                        if (object.ReferenceEquals(owd.Style, s) == false)
                        {
                            s = s.Clone();
                            s.MergeWith(owd.Style);
                        }
                    }
                    #endregion

                    // contruct cell:
                    Cell2 cell = xls.EnsureCell(xlr, xlc);
                    // The Excel format comes from GetXLStyle and is cached per grid style in
                    // styleMap. The value is passed in so that a style with no DataType can still
                    // pick a number format.
                    cell.Value(value);
                    cell.Format(GetXLStyle(xls.Book(), s, styleMap, value));
                    // mergements:
                    if (saveMerge)
                    {
                        // With VisibleOnly, the range's top-left corner is first moved to its
                        // first visible column and row. A range is recorded only when processing
                        // reaches that corner cell, so each merged range is added once.
                        CellRange rg = ((BrateTra)grid).GetMergedRange(r, c);
                        // check to ensure this range will be saved:
                        if (visibleOnly) // adjust range
                        {
                            // set selection to visible cell:
                            for (; rg.c1 < rg.c2; rg.c1++)
                                if (grid.Cols[rg.c1].Visible) break;
                            // and ensure range is visible:
                            for (; rg.r1 < rg.r2; rg.r1++)
                                if (grid.Rows[rg.r1].Visible) break;
                        }

                        if ((rg.IsSingleCell == false) && (rg.r1 == r && rg.c1 == c))
                        {
                            // ajust again size:
                            int rr = rg.r2 - rg.r1, cc = rg.c2 - rg.c1;
                            // Hidden rows and columns inside the range are subtracted from its
                            // size, because they are not written and the range must cover only the
                            // packed cells.
                            for (int ri = rg.r1; ri <= rg.r2 && visibleOnly; ri++)
                                if (!grid.Rows[ri].IsVisible) rr--;
                            for (int ci = rg.c1; ci <= rg.c2 && visibleOnly; ci++)
                                if (!grid.Cols[ci].IsVisible) cc--;
                    
                            // The range is moved to sheet coordinates plus fr,fc, and the loop
                            // below subtracts them again. For example, with xlr 2, xlc 1, fr and
                            // fc 1, and a size of 1,1, the stored range is 3,2 to 4,3 and the
                            // sheet gets rows 2 to 3 and columns 1 to 2.
                            rg.r1 = xlr + fr;
                            rg.c1 = xlc + fc;
                            rg.r2 = rg.r1 + rr;
                            rg.c2 = rg.c1 + cc;
                            mergedRanges.Add(rg);
                        }
                    }

                    xlc++;
                }
                xlr++;
            }
            // add merged ranges:
            foreach (CellRange rg in mergedRanges)
            {
                // CellRange4 takes first row, last row, first column, last column, in that order.
                CellRange4 re = new CellRange4(rg.r1 - fr, rg.r2 - fr, rg.c1 - fc, rg.c2 - fc);
                xls.Merges().Add(re);
            }

            // process NoFreezing flag:
            if (noFreezing)
            {
                // The grid's frozen counts are passed on. When fixed cells are written too, the
                // fixed counts are added to the sheet's ScrollPosition values, which the reader
                // subtracts again.
                xls.Rows().a(grid.Rows.Frozen);
                xls.Columns().a(grid.Cols.Frozen);
                if (includeFixed)
                {
                    RowCollection2 rows = xls.Rows();
                    rows.a(rows.ScrollPosition() + grid.Rows.Fixed);
                    ColumnCollection2 cols = xls.Columns();
                    cols.a(cols.ScrollPosition() + grid.Cols.Fixed);
                }
            }
        }
        /// <summary>
        /// Produces the value to save when AsDisplayed is set. A DataMap lookup first replaces the
        /// value with its mapped entry, and any exception from the map is swallowed, keeping the
        /// original. Owner drawing or a renderer can then replace the value with the event's text.
        /// </summary>
        private static object GetAsDisplayed(BrateTraBase grid, SellaRex s, Hashtable styleMap, 
            int r, int c, object value)
        {
            #region Data map
            if (value != null)
            {
                try
                {
                    IDictionary m = s == null ? null : s.DataMap;
                    if (m != null)
                    {
                        object o = m[value];
                        if (o != null) value = o;
                    }
                }
                catch { }
            }
            #endregion

            #region Owner Draw
            if (grid.DrawMode == DrawModeEnum.OwnerDraw || grid.GetRenderer() != null)
            {
                string od = grid.GetDataDisplay(r, c);
                // Unlike the call in Save, this raise of the event gets a real Graphics from the
                // grid, disposed after the event returns.
                using (Graphics g = grid.CreateGraphics())
                {
                    OwnerDrawCellEventArgs owd = new OwnerDrawCellEventArgs(
                        grid, g, r, c, s, Rectangle.Empty, od, null);
                    grid.OnOwnerDrawCell(owd);
                    if (object.ReferenceEquals(owd.Style, s) == false)
                    {
                        s = new SellaRex(owd.StyleDisplay); // clone with style modifications...
                        if (styleMap.Contains(s))
                            styleMap.Remove(s);     // don't replace it as has
                    }
                    // fix values if modified:
                    if (owd.Text != od) value = owd.Text;
                }
            }
            #endregion

            // done:
            return value;
        }
        /// <summary>
        /// In ListBox selection mode each row carries its own Selected flag. Otherwise the row must
        /// fall inside the current selection range.
        /// </summary>
        private static bool IsRowSelected(BrateTraBase grid, int r)
        {
            if (grid.SelectionMode == SelectionModeEnum.ListBox)
                return grid.Rows[r].Selected;

            return grid.Selection.ContainsRow(r);
        }
        /// <summary>
        /// Converts a grid style into an Excel format, cached by GetSellaRexKey. Colours are
        /// written only when they differ from the system defaults. A non-default BackColor becomes
        /// the format's ForeColor, along with the font colour. The number format is empty for bool
        /// data, otherwise the converted .NET format for the style's DataType, or for the value's
        /// type when the style has none.
        /// </summary>
        private static SellaRex2 GetXLStyle(Workbook xlb, SellaRex s, Hashtable htable, object cellValue)
        {
            if (s == null)
                return null;

            object key = GetSellaRexKey(s);

            SellaRex2 st = (SellaRex2)htable[key];
            if (st != null)
                return st;

            st = new SellaRex2(xlb);
            st.Font(s.Font);
            if (s.ForeColor != SystemColors.WindowText) st.FontColor(s.ForeColor);
            if (s.BackColor != SystemColors.Window)
            {
                st.FontColor(s.ForeColor);
                st.ForeColor(s.BackColor);
            }
            st.Hidden(s.WordWrap);

            switch (s.TextDirection)
            {
                case TextDirectionEnum.Up: st.Rotation(90); break;
                case TextDirectionEnum.Down: st.Rotation(180); break;
            }
            switch (s.TextAlign)
            {
                case TextAlignEnum.CenterBottom: st.HorizontalAlignment(HorizontalAlignment2.Center); st.VerticalAlignment(VerticalAlignment2.Bottom); break;
                case TextAlignEnum.CenterCenter: st.HorizontalAlignment(HorizontalAlignment2.Center); st.VerticalAlignment(VerticalAlignment2.Center); break;
                case TextAlignEnum.CenterTop: st.HorizontalAlignment(HorizontalAlignment2.Center); st.VerticalAlignment(VerticalAlignment2.Top); break;

                case TextAlignEnum.GeneralBottom: st.HorizontalAlignment(HorizontalAlignment2.General); st.VerticalAlignment(VerticalAlignment2.Bottom); break;
                case TextAlignEnum.GeneralCenter: st.HorizontalAlignment(HorizontalAlignment2.General); st.VerticalAlignment(VerticalAlignment2.Center); break;
                case TextAlignEnum.GeneralTop: st.HorizontalAlignment(HorizontalAlignment2.General); st.VerticalAlignment(VerticalAlignment2.Top); break;

                case TextAlignEnum.LeftBottom: st.HorizontalAlignment(HorizontalAlignment2.Left); st.VerticalAlignment(VerticalAlignment2.Bottom); break;
                case TextAlignEnum.LeftCenter: st.HorizontalAlignment(HorizontalAlignment2.Left); st.VerticalAlignment(VerticalAlignment2.Center); break;
                case TextAlignEnum.LeftTop: st.HorizontalAlignment(HorizontalAlignment2.Left); st.VerticalAlignment(VerticalAlignment2.Top); break;

                case TextAlignEnum.RightBottom: st.HorizontalAlignment(HorizontalAlignment2.Right); st.VerticalAlignment(VerticalAlignment2.Bottom); break;
                case TextAlignEnum.RightCenter: st.HorizontalAlignment(HorizontalAlignment2.Right); st.VerticalAlignment(VerticalAlignment2.Center); break;
                case TextAlignEnum.RightTop: st.HorizontalAlignment(HorizontalAlignment2.Right); st.VerticalAlignment(VerticalAlignment2.Top); break;
            }

            // get data type:
            Type dt = s.DataType;
            if (dt == null && cellValue != null)
                dt = cellValue.GetType();

            string fmt = (dt == typeof(bool)) ? String.Empty : s.Format;
            st.NumberFormat(SellaRex2.FromNetFormat(fmt, dt));

            // add:
            htable[key] = st;

            return st;
        }
        private static object GetSellaRexKey(SellaRex s)
        {
            C1.Win.BrateTra.Util.Styles.Style sn = s.nativeStyle; // my style...
            C1.Win.BrateTra.Util.Styles.Style st = (sn.parent != null) ? sn.parent : sn; // parent style if it exists, or own style
            // The key pairs the hash of the style's native object with that of its parent, or with
            // its own hash again when there is no parent. Two styles therefore share an Excel
            // format only when both hashes match.
            return new Point(sn.GetHashCode(), st.GetHashCode());
        }
        #endregion

        #region Get file items
        /// <summary>
        /// Save is called on the file with false, and the array is then filled with each sheet's
        /// name in index order.
        /// </summary>
        internal static string[] GetSheetNames(string fileName)
        {
            Workbook xlb = new Workbook();
            xlb.Save(fileName, false);

            string[] sheets = new string[xlb.Sheets().d()];
            for (int i = 0; i < xlb.Sheets().d(); i++)
                sheets[i] = xlb.Sheets().b(i).Name();
            return sheets;
        }
        #endregion

        /// <summary>
        /// Carries an Excel error code as a cell value. ToString returns only the message, so the
        /// code itself, not the exception type, is what shows as text.
        /// </summary>
        private class ErrorValueException : Exception
        {
            public ErrorValueException(string message) : base(message)
            {
            }

            public override string ToString()
            {
                return Message;
            }
        }
    }
}
