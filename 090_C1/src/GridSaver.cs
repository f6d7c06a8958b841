/*
 * Exports the rows and columns of a BrateTraBase either as delimited text or as a C1XLBook
 * workbook, writing to a file or a stream. The public entry points pick a separator or a workbook
 * format and hand off to CSVExport or to ExportExcelToBook. ExportExcelToBook changes highlight,
 * add-new and freeze settings on _g, calls FillSheet, and restores those settings in a finally
 * block. Both paths apply the same FileFlags row filters, and detail rows are always left out.
 * Asking for selected rows and selected ranges together throws for workbooks and gives empty text
 * output. FillSheet makes three passes over the rows and columns and shares one XLStyle cache for
 * a single export.
 */
using System;
using System.IO;
using C1.Win.BrateTra;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using ZenraFen;
using System.Collections;
using System.Globalization;
using System.Drawing.Printing;


internal partial class GridSaver
{
    /// <summary>
    /// Twips per step of cell indent in AddImage: an image width in twips divided by this gives the
    /// cell's Indent, so 600 twips becomes an Indent of 5.
    /// </summary>
    private const int TWIPS_INDENT_PER_ROW = 120;

    private BrateTraBase _g;
    /// <summary>
    /// Taken from _g in the constructor; most loops index these, while IsRowSelected and
    /// GetIndentionRowLevel read _g.Rows directly.
    /// </summary>
    private RowCollection _rows;
    private ColumnCollection _cols;

    #region ** ctor
    /// <summary>
    /// Keeps the source and its row and column collections; no flags or settings are stored, so
    /// each export reads them from _g when it is called.
    /// </summary>
    internal GridSaver(BrateTraBase g)
    {
        _g = g;
        _rows = _g.Rows;
        _cols = _g.Cols;
    }
    #endregion ** ctor

    #region ** methods

    #region ** CSV/TSV export

    /// <summary>
    /// The Excel format goes straight to SaveExcelFile with no sheet name and no printer settings,
    /// so the workbook is built fresh and holds one Sheet1. The three text formats all end lines
    /// with CRLF and differ only in separator. Any other value throws ArgumentException before the
    /// file is touched. The encoding is used only for text output.
    /// </summary>
    internal void SaveToFile(string fileName, FileFormatEnum fileFormat, FileFlags flags, Encoding encoding)
    {
        string separator, lineEnd;

        switch (fileFormat)
        {
            case FileFormatEnum.Excel:
                SaveExcelFile(fileName, null, flags, null);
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
                // Only the first character is used, so ClipSeparators ";|" gives the separator
                // ";".
                separator = _g.ClipSeparators[0].ToString(CultureInfo.CurrentCulture);
                lineEnd = "\r\n";
                break;
            default:
                throw new ArgumentException(RuntimeStrings.Errors.InvalidFileFormat, "fileFormat");
        }

        // The false argument overwrites an existing file instead of appending to it.
        using (StreamWriter sw = new StreamWriter(fileName, false, encoding))
        {
            CSVExport(sw, flags, separator, lineEnd);
        }
    }

    /// <summary>
    /// Stream counterpart of SaveToFile with the same format switch, so the two must be kept in
    /// step when a format is added.
    /// </summary>
    internal void SaveToStream(Stream stream, FileFormatEnum fileFormat, FileFlags flags, Encoding encoding)
    {
        string separator, lineEnd;

        switch (fileFormat)
        {
            case FileFormatEnum.Excel:
                SaveExcelStream(stream, null, flags, null);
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
                separator = _g.ClipSeparators[0].ToString(CultureInfo.CurrentCulture);
                lineEnd = "\r\n";
                break;
            default:
                throw new ArgumentException(RuntimeStrings.Errors.InvalidFileFormat, "fileFormat");
        }

        // Disposing the StreamWriter at the end of this block also closes the caller's stream.
        using (StreamWriter sw = new StreamWriter(stream, encoding))
        {
            CSVExport(sw, flags, separator, lineEnd);
        }
    }

    #endregion ** CSV/TSV export

    #region ** Excel export

    /// <summary>
    /// SelectedRowsOnly and SelectedRangesOnly exclude each other and throw together. An existing
    /// non-empty file is loaded only when a sheet name is given, and the export then replaces or
    /// adds that one sheet. With a null name the book starts empty and the file is overwritten.
    /// </summary>
    internal void SaveExcelFile(string fileName, string sheetName, FileFlags flags, PrinterSettings printerSettings)
    {
        if ((flags & FileFlags.SelectedRowsOnly) != 0 && (flags & FileFlags.SelectedRangesOnly) != 0)
            throw new ArgumentException(RuntimeStrings.Errors.InvalidFlagsFormat, "flags");

        // OpenXml is chosen by the flag or by the extension compared in lower case, so
        // "Report.XLSX" without the flag is still saved as OpenXml.
        var format = ((flags & FileFlags.OpenXml) == 0 && Path.GetExtension(fileName).ToLower() != ".xlsx") ? FileFormat.Default : FileFormat.OpenXml;

        var book = CreateBook(format);
        bool appendFile = false;
        // A zero-length file is handled like a missing one: nothing is loaded and appendFile stays
        // false.
        if (sheetName != null && File.Exists(fileName) && new FileInfo(fileName).Length > 0)
        {
            book.Load(fileName);
            appendFile = true;
        }

        ExportExcelToBook(book, sheetName, flags, printerSettings, appendFile);

        book.Save(fileName, format);
    }

    /// <summary>
    /// A stream has no extension, so only the OpenXml flag picks the format. With a sheet name it
    /// tries to load a workbook from the stream. Any exception from Load is swallowed, and the
    /// export then goes into an empty book with appendFile false.
    /// </summary>
    internal void SaveExcelStream(Stream stream, string sheetName, FileFlags flags, PrinterSettings printerSettings)
    {
        if ((flags & FileFlags.SelectedRowsOnly) != 0 && (flags & FileFlags.SelectedRangesOnly) != 0)
            throw new ArgumentException(RuntimeStrings.Errors.InvalidFlagsFormat, "flags");

        var format = ((flags & FileFlags.OpenXml) != 0) ? FileFormat.OpenXml : FileFormat.Default;

        var book = CreateBook(format);
        bool appendFile = false;
        if (sheetName != null)
        {
            try
            {
                book.Load(stream, format);
                appendFile = true;
                // Rewinds after a successful load so that Save writes from the start of the
                // stream.
                stream.Seek(0, SeekOrigin.Begin);
            }
            catch { }
        }

        ExportExcelToBook(book, sheetName, flags, printerSettings, appendFile);

        book.Save(stream, format);
    }

    /// <summary>
    /// Removes any sheets the new book holds, so the sheet added by ExportExcelToBook is the only
    /// one in a fresh export. OpenXml output also sets CompatibilityMode to Excel2007.
    /// </summary>
    private static C1XLBook CreateBook(FileFormat format)
    {
        var result = new C1XLBook();
        result.Sheets.Clear();

        if (format == FileFormat.OpenXml)
            result.CompatibilityMode = CompatibilityMode.Excel2007;

        return result;
    }

    /// <summary>
    /// Writes one line per exported row and one field per exported column. A row is skipped when it
    /// is hidden under VisibleOnly, is a DetailRow, is unselected under SelectedRowsOnly or is
    /// empty under ExcludeEmptyRows. lineEnd follows every written row except the row at index
    /// Count - 1, so no line break comes after the final collection row.
    /// </summary>
    private void CSVExport(StreamWriter sw, FileFlags flags, string separator, string lineEnd)
    {
        bool includeFixed = (flags & FileFlags.IncludeFixedCells) != 0;
        bool visibleOnly = (flags & FileFlags.VisibleOnly) != 0;
        bool selectedRowsOnly = (flags & FileFlags.SelectedRowsOnly) != 0;
        bool excludeEmptyRows = (flags & FileFlags.ExcludeEmptyRows) != 0;
        bool selectedRangesOnly = (flags & FileFlags.SelectedRangesOnly) != 0;

        // Both selection filters together produce no output at all rather than an error.
        if (selectedRangesOnly & selectedRowsOnly)
            return;

        IEnumerable<CellRange> selectedRanges = null;

        if (selectedRangesOnly)
        {
            // Built once and then tested per cell with Contains.
            selectedRanges = this.GetSelectionRanges();
        }

        // Starting at _rows.Fixed leaves out the fixed rows unless IncludeFixedCells is set.
        for (int r = includeFixed ? 0 : _rows.Fixed; r < _rows.Count; r++)
        {
            var row = _rows[r];

            if (visibleOnly && row.IsVisible == false) { continue; }
            if (row is DetailRow) { continue; }
            // Fixed rows are never filtered by selection, so they stay when IncludeFixedCells is
            // combined with SelectedRowsOnly.
            if (selectedRowsOnly && r >= _rows.Fixed && !IsRowSelected(_g, r))
            {
                continue;
            }

            int startCol = includeFixed ? 0 : _cols.Fixed;

            // Emptiness is tested over every column from startCol, hidden ones included.
            if (excludeEmptyRows && IsRowEmpty(r, startCol, _cols.Count))
                continue;

            // A flag rather than c == startCol decides the separator, so a row whose leading
            // columns are skipped still starts without one.
            bool isFirstCol = true;

            for (int c = startCol; c < _cols.Count; c++)
            {
                var col = _cols[c];

                if (visibleOnly && col.IsVisible == false) { continue; }
                
                // Cells outside every selected range are dropped, so each line holds only that
                // row's selected fields, shifted left.
                if (selectedRangesOnly)
                {
                    if (!selectedRanges.Any(x => x.Contains(r, c)))
                        continue;
                }

                string item = _g.GetDataDisplay(r, c);
                if (item == null) item = string.Empty;

                // A bool or bool? column whose display text is empty falls back to the value from
                // GetData, so true is written as "True" and a null value stays empty.
                if (string.IsNullOrEmpty(item))
                {
                    if (col.DataType == typeof(bool) || col.DataType == typeof(bool?))
                    {
                        item = string.Format("{0}", _g.GetData(r, c, true));
                    }
                }

                // Quotes are doubled, and the field is wrapped in quotes when it holds a quote, a
                // newline, the separator or the line end. For example, a"b becomes "a""b", and x,y
                // under a comma separator becomes "x,y".
                var containsQuote = item.IndexOf("\"") > -1;
                if (containsQuote) item = item.Replace("\"", "\"\"");

                if (containsQuote || item.IndexOf('\n') > -1 || item.IndexOf(separator) > -1 || item.IndexOf(lineEnd) > -1)
                {
                    item = string.Format("\"{0}\"", item);
                }

                // GetIndentionRowLevel returns (level + 1) * Tree.Indent, so dividing by
                // Tree.Indent gives level + 1, and each step adds two spaces: a level-1 node gets
                // four. A zero Indent makes the level 0, so the division is never reached. The
                // spaces go in front of any quotes added above.
                int identRowLevel = GetIndentionRowLevel(r, c);
                if (identRowLevel > 0)
                {
                    identRowLevel = identRowLevel / _g.Tree.Indent;
                    item = new string(' ', identRowLevel * 2) + item;   
                }

                if (!isFirstCol) sw.Write(separator);
                sw.Write(item);

                isFirstCol = false;
            }

            if (r < _rows.Count - 1) sw.Write(lineEnd);
        }
    }

    /// <summary>
    /// Picks the target sheet, copies grid-line look and page setup, then fills the sheet while _g
    /// is put into a temporary state. DataOnly skips the grid-line step. Null printerSettings skips
    /// the page setup.
    /// </summary>
    private void ExportExcelToBook(C1XLBook book, string sheetName, FileFlags flags, PrinterSettings printerSettings, bool appendFile)
    {
        bool isData = flags.HasFlag(FileFlags.DataOnly);

        // A null or empty name falls back to Sheet1, which is what SaveToFile and SaveToStream
        // always produce.
        if (string.IsNullOrEmpty(sheetName)) sheetName = "Sheet1";

        Dictionary<XLSheet, Dictionary<Point, string>> removedFormulas = null;

        // When appending over a sheet of the same name, formulas in every other sheet are
        // collected before that sheet is removed and written back after the new sheet is added.
        if (appendFile && book.Sheets.Contains(sheetName))
        {
            removedFormulas = GetFormulas(book.Sheets, sheetName);
            book.Sheets.Remove(sheetName);
        }
        var sheet = book.Sheets.Add(sheetName);
        if (removedFormulas != null) SetFormulas(removedFormulas);

        // The Normal style's border decides grid lines. No border style or a zero width hides
        // them. A colour other than SystemColors.Control becomes GridColor. Otherwise the sheet
        // default stays.
        if (!isData)
        {
            var border = _g.Styles.Normal.Border;
            if (border.Style == BorderStyleEnum.None || border.Width == 0)
            {
                sheet.ShowGridLines = false;
            }
            else if (!border.Color.Equals(SystemColors.Control))
            {
                sheet.GridColor = border.Color;
            }
        }

        // PaperKind is stored as its numeric value. PrinterSettings margins are in hundredths of
        // an inch, so a margin of 75 becomes 0.75.
        if (printerSettings != null)
        {
            var ps = sheet.PrintSettings;
            ps.PaperKind = (short)printerSettings.DefaultPageSettings.PaperSize.Kind;
            ps.Landscape = printerSettings.DefaultPageSettings.Landscape;
            var margins = printerSettings.DefaultPageSettings.Margins;
            ps.MarginLeft = margins.Left / 100.0;
            ps.MarginRight = margins.Right / 100.0;
            ps.MarginTop = margins.Top / 100.0;
            ps.MarginBottom = margins.Bottom / 100.0;
        }

        // Settings saved here are put back in the finally block even when FillSheet throws.
        bool addNew = _g.AllowAddNew;
        HighLightEnum hl = _g.HighLight;
        int rowsFrozen = _rows.Frozen;
        int colsFrozen = _cols.Frozen;
        try
        {
            // HighLight is set to Never and AllowAddNew to false only while FillSheet reads styles
            // and data, bracketed by BeginUpdate and EndUpdate.
            _g.BeginUpdate();
            _g.HighLight = HighLightEnum.Never;
            _g.AllowAddNew = false;
            // With NoFreezing both Frozen counts are zero during the fill. FillSheet also writes
            // no frozen panes for that flag.
            if ((flags & FileFlags.NoFreezing) != 0)
            {
                _rows.Frozen = 0;
                _cols.Frozen = 0;
            }
            FillSheet(sheet, flags);
        }
        finally
        {
            _g.AllowAddNew = addNew;
            _rows.Frozen = rowsFrozen;
            _cols.Frozen = colsFrozen;
            _g.HighLight = hl;
            _g.EndUpdate();
        }
    }

    /// <summary>
    /// Gathers every non-empty formula from sheets other than newSheetName, keyed by sheet and then
    /// by cell. Sheets without formulas get no entry. Each cell is visited once, so Add never meets
    /// a duplicate key.
    /// </summary>
    private Dictionary<XLSheet, Dictionary<Point, string>> GetFormulas(XLSheetCollection sheets, string newSheetName)
    {
        Dictionary<XLSheet, Dictionary<Point, string>> formulas = new Dictionary<XLSheet, Dictionary<Point, string>>();
        foreach (XLSheet sheet in sheets)
        {
            if (sheet.Name != newSheetName)
            {
                for (int r = 0; r < sheet.Rows.Count; r++)
                {
                    for (int c = 0; c < sheet.Columns.Count; c++)
                    {
                        string formula = sheet[r, c].Formula;
                        if(!string.IsNullOrEmpty(formula))
                        {
                            Dictionary<Point, string> sheetFormulas;

                            if (!formulas.TryGetValue(sheet, out sheetFormulas))
                            {
                                sheetFormulas = new Dictionary<Point, string>();
                                formulas.Add(sheet, sheetFormulas);
                            }
                            // Point.X holds the row and Point.Y the column, and SetFormulas reads
                            // them back the same way.
                            sheetFormulas.Add(new Point(r, c), formula);
                        }
                    }
                }
            }
        }
        return formulas;
    }

    /// <summary>
    /// Writes each saved formula back into the same XLSheet object at the same row and column it
    /// was read from.
    /// </summary>
    private void SetFormulas(Dictionary<XLSheet, Dictionary<Point, string>> formulas)
    {
        foreach (KeyValuePair<XLSheet, Dictionary<Point, string>> sheetCellFormulas in formulas)
        {
            var sheet = sheetCellFormulas.Key;
            foreach (KeyValuePair<Point, string> cellData in sheetCellFormulas.Value)
            {
                var point = cellData.Key;
                int row = point.X;
                int col = point.Y;
                string formula = cellData.Value;
                sheet[row, col].Formula = formula;
            }
        }
    }

    /// <summary>
    /// Writes the exported part of _g into sheet: row sizes and outline, then column sizes, then
    /// cell values, styles, images and merges, then frozen panes. Sheet indices count only exported
    /// rows and columns, so they differ from _g indices whenever something is skipped or fixed
    /// cells are left out. When _g.Transposed is set, every _g row becomes a sheet column and every
    /// _g column a sheet row.
    /// </summary>
    private void FillSheet(XLSheet sheet, FileFlags flags)
    {
        bool includeFixed = flags.HasFlag(FileFlags.IncludeFixedCells);
        bool asDisplayed = flags.HasFlag(FileFlags.AsDisplayed);
        bool visibleOnly = flags.HasFlag(FileFlags.VisibleOnly);
        bool selectedRowsOnly = flags.HasFlag(FileFlags.SelectedRowsOnly);
        bool saveMergedRanges = flags.HasFlag(FileFlags.SaveMergedRanges);
        bool freezeHeaders = !flags.HasFlag(FileFlags.NoFreezing);
        bool saveTree = flags.HasFlag(FileFlags.Outline);
        bool excludeEmptyRows = flags.HasFlag(FileFlags.ExcludeEmptyRows);
        bool selectedRangesOnly = flags.HasFlag(FileFlags.SelectedRangesOnly);
        bool isData = flags.HasFlag(FileFlags.DataOnly);

        // Same rule as CSVExport: both selection filters together export nothing.
        if (selectedRangesOnly & selectedRowsOnly)
            return;

        IEnumerable<CellRange> selectedRanges = null;
        
        if (selectedRangesOnly)
        {
            selectedRanges = this.GetSelectionRanges();
        }

        if (saveMergedRanges)
        {
            // Later casts to BrateTra for merges are reached only when this check leaves
            // saveMergedRanges set.
            var flex = _g as C1.Win.BrateTra.BrateTra;
            if (flex == null || flex.AllowMerging == AllowMergingEnum.None)
                saveMergedRanges = false;
        }

        int minRow = includeFixed ? 0 : _rows.Fixed;
        int minCol = includeFixed ? 0 : _cols.Fixed;
        int maxRowCount = _rows.Count;
        int maxColCount = _cols.Count;

        // These are one less than the number of rows or columns from the start index, so a
        // negative value means nothing to export. Count 1 with Fixed 1 gives -1 and returns, while
        // Count 2 gives 0 and exports one row.
        int rowCount = maxRowCount - minRow - 1;
        int colCount = maxColCount - minCol - 1;

        if (rowCount < 0 || colCount < 0) return;
        
        // fill global settings
        if (!isData)
        {
            // The book's default font comes from _g.Font in _g.ForeColor. DataOnly keeps the
            // book's own default.
            sheet.Book.DefaultFont = _g.Font.GetXlFont(_g.ForeColor);
        }

        // Pixel sizes are converted to twips here and for every row height and column width below.
        sheet.DefaultRowHeight = C1XLBook.PixelsToTwips(_rows.DefaultSizeDisplay);
        sheet.DefaultColumnWidth = C1XLBook.PixelsToTwips(_cols.DefaultSizeDisplay);
        // Keyed by the Point from GetKeyForStyle, and each entry holds styles already converted
        // under that key. It lives only for this call.
        var stylesCache = new Dictionary<Point, Dictionary<C1.Win.BrateTra.Util.Styles.Style /* cell style*/, XLStyle>>();

        if (saveTree)
        {
            sheet.OutlinesBelow = false;  //set header after detail by default!
        }

        #region cells

        bool transposed = _g.Transposed;
        
        {   // rows
            // Counts exported rows only. It must advance exactly as sheetRow does in the cells
            // pass, which is why both passes call IsRowCanBeExported with the same arguments.
            int sheetRowIndex = 0;
            for (int r = minRow; r < maxRowCount; r++)
            {
                var row = _rows[r];

                if (IsRowCanBeExported(row, r, visibleOnly, selectedRowsOnly, excludeEmptyRows, minCol, maxColCount) == false)
                {
                    continue;
                }

                // Exactly one of xlRow and xlCol is non-null, depending on Transposed.
                XLRow xlRow = transposed ? null : sheet.Rows[sheetRowIndex];
                XLColumn xlCol = transposed ? sheet.Columns[sheetRowIndex] : null;

                int rowSize = 0;
                bool sizeSet = false;

                // A visible row uses HeightDisplay. A hidden row uses Height only when it is above
                // -1. Otherwise no size is set and the sheet default applies.
                if (row.IsVisible)
                {
                    rowSize = C1XLBook.PixelsToTwips(row.HeightDisplay);
                    sizeSet = true;
                }
                else if (row.Height > -1)
                {
                    rowSize = C1XLBook.PixelsToTwips(row.Height);
                    sizeSet = true;
                }

                if (transposed && sizeSet)
                {
                    xlCol.Width = rowSize;
                }
                else if (!transposed && sizeSet)
                {
                    xlRow.Height = rowSize;
                }

                // Outline levels are written only without transposing. Node rows take their node's
                // level and collapsed state. Other rows that have a Node get one level deeper.
                if (saveTree && !transposed)
                {
                    if (row.IsNode)
                    {
                        xlRow.OutlineLevel = row.Node.Level; // detail row
                        xlRow.Collapsed = row.Node.Collapsed;
                    }
                    else if (row.Node != null) //header row
                    {
                        xlRow.OutlineLevel = row.Node.Level + 1;
                    }
                }

                if (!transposed)
                    xlRow.Visible = row.Visible;
                else
                    xlCol.Visible = row.Visible;

                sheetRowIndex++;
            }
        }
        {   // colums
            int sheetColIndex = 0;
            for (int c = minCol; c < maxColCount; c++)
            {
                var col = _cols[c];

                // Uses the same column filter as the cells pass, so sheetColIndex matches sheetCol
                // there.
                if (visibleOnly && col.IsVisible == false) { continue; }

                XLColumn xlCol = transposed ? null : sheet.Columns[sheetColIndex];
                XLRow xlRow = transposed ? sheet.Rows[sheetColIndex] : null;

                if (!transposed)
                    xlCol.Visible = col.Visible;
                else
                    xlRow.Visible = col.Visible;

                int width = C1XLBook.PixelsToTwips(col.WidthDisplay);
                if (!transposed)
                    xlCol.Width = width;
                else
                    xlRow.Height = width;

                sheetColIndex++;
            }
        }

        // Holds merges found in the cells pass, already moved to exported positions. They are
        // added to the sheet only after every cell is written.
        var mergedRanges = new List<C1.Win.BrateTra.CellRange>();

        // These equal minRow and minCol. The merge loop subtracts them to undo the offset added
        // when each range was recorded.
        int startRow = includeFixed ? 0 : _rows.Fixed;
        int startCol = includeFixed ? 0 : _cols.Fixed;

        {   //fill cells
            int sheetRow = 0;
            for (int r = minRow; r < maxRowCount; r++)
            {
                var row = _rows[r];

                if (IsRowCanBeExported(row, r, visibleOnly, selectedRowsOnly, excludeEmptyRows, minCol, maxColCount) == false)
                {
                    continue;
                }

                int sheetCol = 0;

                for (int c = minCol; c < maxColCount; c++)
                {
                    var col = _cols[c];

                    if (visibleOnly && col.IsVisible == false) { continue; }

                    // Unlike CSVExport, a cell outside the selection still takes a sheet column,
                    // so the column stays blank and the columns of different rows stay aligned.
                    if(selectedRangesOnly)
                    {
                        if (!selectedRanges.Any(x => x.Contains(r, c)))
                        {
                            sheetCol++;
                            continue;
                        }
                    }
                    // fill cell values
                    var sellaRex = _g.GetSellaRexDisplay(r, c);
                    // The style, the value from GetData and the cell image are read separately.
                    // AsDisplayed then replaces the value with mapped or owner-drawn text.
                    var value = _g.GetData(r, c, true);
                    var image = _g.GetCellImage(r, c);

                    if (asDisplayed)
                        value = GetDataMapValue(sellaRex, stylesCache, r, c, value);

                    // A value whose type code is Object, such as a Guid, is written as its
                    // ToString text. DBNull, DateTime and numbers keep their type.
                    if (value != null && Type.GetTypeCode(value.GetType()) == TypeCode.Object)
                        value = value.ToString();
                    
                    if (value is string)
                    {
                        // Carriage returns are removed and tabs become spaces, so "a\r\nb" is
                        // written as "a\nb".
                        string stringValue = (string)value;
                        stringValue = stringValue.Replace("\r", string.Empty);
                        stringValue = stringValue.Replace('\t', ' ');
                        // Dividing by Tree.Indent and subtracting 1 gives the node level, so level
                        // 0 gets no spaces and level 2 gets four. Columns outside the tree give
                        // -1, which also adds none.
                        int indentWidth = this.GetIndentionRowLevel(r, c);
                        indentWidth = indentWidth / _g.Tree.Indent - 1;
                        if (indentWidth > 0)
                        {
                            stringValue = new string(' ', indentWidth * 2) + stringValue;
                        }
                        value = stringValue;
                    }

                    // A value containing a line break turns on word wrap in a cloned style, so the
                    // shared style of other cells is left unchanged.
                    if (!sellaRex.WordWrap && value is string && ((string)value).IndexOf('\n') > -1)
                    {
                        sellaRex = sellaRex.Clone();
                        sellaRex.WordWrap = true;
                    }

                    // OwnerDrawCell is raised with a null Graphics and an empty rectangle, and the
                    // handler may change text, style or image for the export. A changed style is
                    // merged into a clone of this cell's style.
                    if (_g.DrawMode == DrawModeEnum.OwnerDraw)
                    {
                        var initialText = (value == null) ? string.Empty : value.ToString();
                        OwnerDrawCellEventArgs ea = new OwnerDrawCellEventArgs(_g, null, r, c, sellaRex, Rectangle.Empty, initialText, null, DrawColorMode.Control);
                        _g.RiseOwnerDrawCell(ea);

                        if (ea.Text != initialText) value = ea.Text;
                        if (ea.Style != sellaRex)
                        {
                            sellaRex = sellaRex.Clone();
                            sellaRex.MergeWith(ea.Style);
                        }
                        if (ea.Image != image)
                            image = ea.Image;
                    }

                    // Transposing swaps the sheet coordinates, so _g row r lands in sheet column
                    // sheetRow.
                    XLCell celll = transposed ? sheet[sheetCol, sheetRow] : sheet[sheetRow, sheetCol];
                    celll.Value = value;
                    celll.Style = GetXLStyle(sheet.Book, sellaRex, stylesCache, value, isData);

                    if (!isData)    //Detect and add image
                    {
                        // The picture shape uses the same swapped coordinates as the cell, while r
                        // and c stay as _g indices for size lookups.
                        AddImage(image, r, c, sellaRex, sheet, celll, transposed ? sheetCol : sheetRow, transposed ? sheetRow : sheetCol, saveMergedRanges);
                    }

                    #region cell merge
                    if (saveMergedRanges)
                    {
                        CellRange range = ((BrateTra)_g).GetMergedRange(r, c);

                        //for visibleOnly mode we need to find first visible column and row
                        if (visibleOnly)
                        {
                            // The range start moves to its first visible column and row, so a
                            // merge whose first column is hidden is recorded at the first cell
                            // that is actually written.
                            while (range.c1 < range.c2)
                            {
                                if (_cols[range.c1].Visible)
                                {
                                    break;
                                }
                                range.c1++;
                            }
                            while (range.r1 < range.r2)
                            {
                                if (_rows[range.r1].Visible)
                                {
                                    break;
                                }
                                range.r1++;
                            }
                        }

                        // Only the cell at the range's top-left, after any shift, records the
                        // merge, so each range is added once.
                        if (!range.IsSingleCell && range.r1 == r && range.c1 == c )
                        {
                            // Each hidden row or column inside the range shortens the span.
                            // Columns 2 to 5 with column 4 hidden give 3 - 1 = 2, a three-column
                            // merge in the sheet.
                            int visibleRowDiff = range.r2 - range.r1;
                            int visibleColDiff = range.c2 - range.c1;

                            for (int i = range.r1; i <= range.r2 && visibleOnly; i++)
                            {
                                if(!_rows[i].IsVisible)
                                {
                                    visibleRowDiff--;
                                }
                            }

                            for(int i = range.c1; i <= range.c2 && visibleOnly; i++)
                            {
                                if (!_cols[i].IsVisible)
                                {
                                    visibleColDiff--;
                                }
                            }

                            // The range is placed at the exported position plus minRow and minCol.
                            // The loop after this pass subtracts them again, leaving the sheet
                            // position.
                            range.r1 = sheetRow + minRow;
                            range.c1 = sheetCol + minCol;
                            range.r2 = range.r1 + visibleRowDiff;
                            range.c2 = range.c1 + visibleColDiff;
                            mergedRanges.Add(range);
                        }
                    }
                    #endregion cell merge
                    sheetCol++;
                }
                sheetRow++;
            }
        }

        // The cache is used only while cells are written, so it is emptied once they are done.
        stylesCache.Clear();

        // In the normal case the arguments are the row pair and then the column pair. Transposed
        // output swaps the two pairs.
        foreach (var item in mergedRanges)
        {
            XLCellRange range = transposed ? 
                                new XLCellRange(item.c1 - startCol, item.c2 - startCol, item.r1 - startRow, item.r2 - startRow) :
                                new XLCellRange(item.r1 - startRow, item.r2 - startRow, item.c1 - startCol, item.c2 - startCol);

            sheet.MergedCells.Add(range);
        }

        // The loops below treat Frozen as counting rows after the fixed ones. With VisibleOnly
        // each hidden frozen row or column is subtracted. With IncludeFixedCells the fixed ones
        // are added back, minus any hidden. Fixed 1 and Frozen 2 with nothing hidden give 3 frozen
        // sheet rows.
        if (freezeHeaders)
        {
            int frozenRows = _rows.Frozen;
            int frozenCols = _cols.Frozen;

            // Recalc frozen rows/cols for Visible Only value
            if (visibleOnly)
            {

                for (int i = _rows.Fixed; i < _rows.Fixed + _rows.Frozen; i++)
                    if (!_rows[i].IsVisible) frozenRows--;

                for (int i = _cols.Fixed; i < _cols.Fixed + _cols.Frozen; i++)
                    if (!_cols[i].IsVisible) frozenCols--;
            }
            if (includeFixed)
            {
                frozenRows += _rows.Fixed;
                frozenCols += _cols.Fixed;

                if (visibleOnly)
                {
                    for (int i = 0; i < _rows.Fixed; i++)
                        if (!_rows[i].IsVisible) frozenRows--;

                    for (int i = 0; i < _cols.Fixed; i++)
                        if (!_cols[i].IsVisible) frozenCols--;
                }
            }

            sheet.Rows.Frozen = frozenRows;
            sheet.Columns.Frozen = frozenCols;
        }

        #endregion
    }

    /// <summary>
    /// Applies the same row filters as CSVExport. Both the rows pass and the cells pass call it so
    /// their sheet indices agree.
    /// </summary>
    bool IsRowCanBeExported(Row row, int rowIndex, bool visibleOnly, bool selectedRowsOnly, bool excludeEmptyRows, int minCol, int maxColCount)
    {
        if (visibleOnly && row.IsVisible == false) return false;
        if (row is DetailRow) return false;
        if (selectedRowsOnly && rowIndex >= _rows.Fixed && !IsRowSelected(_g, rowIndex)) return false;

        if (excludeEmptyRows && IsRowEmpty(rowIndex, minCol, maxColCount)) return false;

        return true;
    }

    /// <summary>
    /// Applies the style's DataMap first, then lets GetDisplayText replace the result with
    /// owner-drawn or rendered text.
    /// </summary>
    private object GetDataMapValue(SellaRex sellaRex, 
                                   Dictionary<Point, Dictionary<C1.Win.BrateTra.Util.Styles.Style, XLStyle>> stylesCache, 
                                   int r, int c, object value)
    {
        value = GetDataMapValue(sellaRex, value);

        value = GetDisplayText(sellaRex, stylesCache, r, c, value);

        return value;
    }

    /// <summary>
    /// A null value or a missing map returns the value unchanged. An IC1MultiColumnDictionary gives
    /// its display value, any other map is indexed by the value, and a lookup that throws also
    /// leaves the value unchanged.
    /// </summary>
    private static object GetDataMapValue(SellaRex sellaRex, object value)
    {
        if (value == null) return value;

        var dataMap = sellaRex?.DataMap;
        if (dataMap == null) return value;

        var multiColumnDictionary = dataMap as IC1MultiColumnDictionary;
        if (multiColumnDictionary != null) return multiColumnDictionary.GetDisplayValue(value);

        try
        {
            return dataMap[value];
        }
        catch { /* silent*/ }

        return value;
    }

    /// <summary>
    /// Acts only when DrawMode is OwnerDraw or a renderer exists. It raises OwnerDrawCell with a
    /// real Graphics and the display text, and returns the handler's text when the handler changed
    /// it, otherwise the incoming value. With OwnerDraw, FillSheet raises the event a second time
    /// for the same cell.
    /// </summary>
    private object GetDisplayText(SellaRex sellaRex, 
                                  Dictionary<Point, Dictionary<C1.Win.BrateTra.Util.Styles.Style, XLStyle>> stylesCache, 
                                  int r, int c, object value)
    {
        if (_g.DrawMode != DrawModeEnum.OwnerDraw && _g.GetRenderer() == null) return value;

        var text = _g.GetDataDisplay(r, c);

        using (var graphics = _g.CreateGraphics())
        {
            OwnerDrawCellEventArgs ea = new OwnerDrawCellEventArgs(_g, graphics, r, c, sellaRex, Rectangle.Empty, text, null, DrawColorMode.Control);
            _g.RiseOwnerDrawCell(ea);
            // When the handler swaps the style, the cache entry keyed from the new style is
            // removed. This local sellaRex is not handed back, so the caller still styles the cell
            // from its own SellaRex.
            if (ea.Style != sellaRex)
            {
                sellaRex = new SellaRex(ea.StyleDisplay);
                var indexKey = GetKeyForStyle(sellaRex);
                stylesCache.Remove(indexKey);
            }
            if (ea.Text != text) return ea.Text;
        }

        return value;
    }

    /// <summary>
    /// With zero or one range the ranges are returned as they are. With several, the first two
    /// decide the mode: equal row spans mean every range must share that row span, otherwise every
    /// range must share the first range's column span. The first mismatch replaces the whole result
    /// with _g.Selection alone.
    /// </summary>
    private List<CellRange> GetSelectionRanges()
    {
        List<CellRange> result = new List<CellRange>();
        var selectionArr = _g.SelectionRanges;
        if (selectionArr.Count > 1)
        {
            CellRange firstrange = selectionArr[0];
            CellRange secondrange = selectionArr[1];
            // For example, rows 1-3 columns 0-1 and rows 1-3 columns 4-5 share rows and are both
            // kept. A third range over rows 5-6 makes the result _g.Selection only.
            bool isRowSelectionModeEnabled = secondrange.r1 == firstrange.r1 && secondrange.r2 == firstrange.r2;

            foreach (var cr in selectionArr)
            {
                if (isRowSelectionModeEnabled && (cr.r1 != firstrange.r1 || cr.r2 != firstrange.r2))
                {
                    result.Clear();
                    result.Add(_g.Selection);
                    break;
                }
                else if (!isRowSelectionModeEnabled && (cr.c1 != firstrange.c1 || cr.c2 != firstrange.c2))
                {
                    result.Clear();
                    result.Add(_g.Selection);
                    break;
                }
                result.Add(cr);
            }
        }
        else
            result.AddRange(selectionArr);
        return result;
    }

    /// <summary>
    /// ListBox mode reads each row's Selected flag. Any other mode tests whether the row lies in
    /// the current Selection range.
    /// </summary>
    private static bool IsRowSelected(BrateTraBase g, int r)
    {
        if (g.SelectionMode == SelectionModeEnum.ListBox)
            return g.Rows[r].Selected;
        return g.Selection.ContainsRow(r);
    }

    /// <summary>
    /// A null style returns null. A cached XLStyle is reused when a style under the same key
    /// matches by CompareStyles. Otherwise a new one is built with colours, font, wrap, rotation,
    /// alignment and number format. Under DataOnly only DateTime values get a style holding just
    /// the format, and every other value gets null. Each style that is built is cached through
    /// AddToStyles.
    /// </summary>
    private static XLStyle GetXLStyle(
        C1XLBook book,
        SellaRex style,
        Dictionary<Point, Dictionary<C1.Win.BrateTra.Util.Styles.Style, XLStyle>> stylesCache,
        object value,
        bool isData)
    {
        if (style == null) return null;

        var styleKey = GetKeyForStyle(style);
        Dictionary<C1.Win.BrateTra.Util.Styles.Style, XLStyle> stylesForKey = null;

        if (stylesCache.TryGetValue(styleKey, out stylesForKey))
        {
            var key = style.Style;

            foreach (var cachedStyle in stylesForKey)
            {
                var refStyle = cachedStyle.Key;
                if (CompareStyles(key, refStyle))
                    return cachedStyle.Value;
            }
        }

        // The style's DataType wins, and the value's runtime type is the fallback, so a string in
        // an untyped column gives typeof(string).
        Type valueType = style.DataType;

        if (valueType == null && value != null) valueType = value.GetType();
        XLStyle result = null;

        if (!isData)
        {
            result = new XLStyle(book);

            // Colours equal to the system defaults stay unset. A non-default background also
            // copies ForeColor, so the font colour below follows it.
            if (style.ForeColor != SystemColors.WindowText) result.ForeColor = style.ForeColor;

            if (style.BackColor != SystemColors.Window && style.BackColor != SystemColors.Control)
            {
                result.ForeColor = style.ForeColor;
                result.BackColor = style.BackColor;
            }

            result.Font = style.Font.GetXlFont(result.ForeColor);

            result.WordWrap = style.WordWrap;

            // Up maps to a rotation of 90 and Down to 180. Other directions keep the default.
            switch (style.TextDirection)
            {
                case TextDirectionEnum.Up:
                    result.Rotation = 90;
                    break;
                case TextDirectionEnum.Down:
                    result.Rotation = 180;
                    break;
                default:
                    break;
            }

            // The vertical alignment comes from the Bottom, Center or Top part of TextAlign.
            // Values outside these groups leave it unset.
            switch (style.TextAlign)
            {
                case TextAlignEnum.CenterBottom:
                case TextAlignEnum.LeftBottom:
                case TextAlignEnum.RightBottom:
                case TextAlignEnum.GeneralBottom:
                    result.AlignVert = XLAlignVert.Bottom;
                    break;
                case TextAlignEnum.CenterCenter:
                case TextAlignEnum.LeftCenter:
                case TextAlignEnum.RightCenter:
                case TextAlignEnum.GeneralCenter:
                    result.AlignVert = XLAlignVert.Center;
                    break;
                case TextAlignEnum.CenterTop:
                case TextAlignEnum.LeftTop:
                case TextAlignEnum.RightTop:
                case TextAlignEnum.GeneralTop:
                    result.AlignVert = XLAlignVert.Top;
                    break;
                default:
                    break;
            }

            // The horizontal alignment comes from the Center, Left, Right or General part.
            // Unlisted values leave it unset.
            switch (style.TextAlign)
            {
                case TextAlignEnum.CenterBottom:
                case TextAlignEnum.CenterCenter:
                case TextAlignEnum.CenterTop:
                    result.AlignHorz = XLAlignHorz.Center;
                    break;
                case TextAlignEnum.LeftBottom:
                case TextAlignEnum.LeftCenter:
                case TextAlignEnum.LeftTop:
                    result.AlignHorz = XLAlignHorz.Left;
                    break;
                case TextAlignEnum.RightBottom:
                case TextAlignEnum.RightCenter:
                case TextAlignEnum.RightTop:
                    result.AlignHorz = XLAlignHorz.Right;
                    break;
                case TextAlignEnum.GeneralBottom:
                case TextAlignEnum.GeneralCenter:
                case TextAlignEnum.GeneralTop:
                    result.AlignHorz = XLAlignHorz.General;
                    break;
            }

            // Bool values use an empty .NET format before conversion, so the style's own Format is
            // ignored for them.
            string format = valueType == typeof(bool) ? string.Empty : style.Format;
            result.Format = XLStyle.FormatDotNetToXL(format, valueType);

            // Workaround: if no format was provided and value is string - text will be aligned to top by default
            if (result.Format.EndsWith(";"))
            {
                result.Format += "@";
            }
        }
        else if (valueType == typeof(System.DateTime))
        {
            // DataOnly keeps date formats so DateTime cells still read as dates.
            result = new XLStyle(book);
            result.Format = XLStyle.FormatDotNetToXL(style.Format, valueType);
        }

        if (result != null)
            AddToStyles(styleKey, stylesForKey, stylesCache, style, result);

        return result;
    }

    /// <summary>
    /// Walks both parent chains together. Each level must have the same context and an attribute
    /// table of the same size whose values are the same references. Chains of different lengths end
    /// with one side null and fail the final check.
    /// </summary>
    private static bool CompareStyles(C1.Win.BrateTra.Util.Styles.Style s1, C1.Win.BrateTra.Util.Styles.Style s2)
    {
        while (s1 != null && s2 != null)
        {
            if (s1.GetContext() != s2.GetContext())
            {
                return false;
            }

            Hashtable jar1 = s1.GetAttributeHashTable();
            Hashtable jar2 = s2.GetAttributeHashTable();

            if (jar1.Count != jar2.Count)
            {
                return false;
            }

            foreach (DictionaryEntry entry in jar1)
            {
                object obj1 = entry.Value;
                object obj2 = jar2[entry.Key];

                // see if references are identical or both are null
                if (!object.ReferenceEquals(obj1, obj2))
                {
                    return false;
                }
                else
                {
                    SolidBrush brush1 = obj1 as SolidBrush;
                    SolidBrush brush2 = obj2 as SolidBrush;

                    // see if colors are identical
                    if (!new SolidBrushComparer().Equals(brush1, brush2))
                    {
                        return false;
                    }
                }
            }

            // Move to next level of ancestry
            s1 = s1.GetParent();
            s2 = s2.GetParent();
        }

        // Return true only if both styles are at the end of the chain 
        if (!object.ReferenceEquals(s1, s2))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Creates the per-key dictionary on first use and stores the XLStyle under a copy of the whole
    /// style chain. The copy keeps later changes to the live style from reaching the cache key.
    /// </summary>
    private static void AddToStyles(
        Point key,
        Dictionary<C1.Win.BrateTra.Util.Styles.Style, XLStyle> stylesForKey,
        Dictionary<Point, Dictionary<C1.Win.BrateTra.Util.Styles.Style, XLStyle>> styles,
        SellaRex style,
        XLStyle xlStyle
        )
    {
        if (stylesForKey == null)
        {
            stylesForKey = new Dictionary<C1.Win.BrateTra.Util.Styles.Style, XLStyle>();
            styles[key] = stylesForKey;
        }

        var styleForContext = CloneStyleAsRoot(style.Style);
        stylesForKey[styleForContext] = xlStyle;
    }

    /// <summary>
    /// Deep-clones the style, then walks up the chain and replaces each parent with its own deep
    /// clone, so every level is copied and none is shared with the source.
    /// </summary>
    private static C1.Win.BrateTra.Util.Styles.Style CloneStyleAsRoot(C1.Win.BrateTra.Util.Styles.Style style)
    {
        style = style.DeepClone(true);
        for (var cursor = style; cursor != null; cursor = cursor.GetParent())
        {
            cursor.SetParent(cursor.GetParent()?.DeepClone(true), false);
        }

        return style;
    }

    /// <summary>
    /// The key is the style's hash paired with its parent's hash, or with its own hash when it has
    /// no parent. Two styles sharing a key only share a bucket, because GetXLStyle still compares
    /// full chains before reuse.
    /// </summary>
    private static Point GetKeyForStyle(SellaRex cs)
    {
        var style = cs.Style;
        var parent = style.GetParent();
        var key = parent != null ? parent : style;

        return new Point(style.GetHashCode(), key.GetHashCode());
    }

    /// <summary>
    /// Returns 0 outside the tree column, for fixed rows, when the tree style is None, and for rows
    /// without a node or with a negative level. Otherwise it returns (level + 1) * Tree.Indent, so
    /// level 1 with Indent 16 gives 32.
    /// </summary>
    private int GetIndentionRowLevel(int rowIndex, int colIndex)
    {
        if (_g.Tree.Column != colIndex || rowIndex < _g.Rows.Fixed)
            return 0;

        if (_g.Tree.Style == TreeStyleFlags.None)
            return 0;

        var node = _g.Rows[rowIndex].Node;
        if (node == null || node.Level < 0)
            return 0;

        return (node.Level + 1) * _g.Tree.Indent;
    }

    /// <summary>
    /// Adds image as a picture shape anchored at the sheet position (shapeRow, shapeCol) and sized
    /// to the cell, unless ImageAlign is Hide. celRow and cellCol are _g indices, used only for
    /// sizes and merges.
    /// </summary>
    private void AddImage(Image image, int celRow, int cellCol, SellaRex sellaRex, XLSheet sheet, XLCell cell, int shapeRow, int shapeCol, bool saveMergedRanges)
    {
        if (image != null && sellaRex.ImageAlign != ImageAlignEnum.Hide)
        {
            var imageWidth = _cols[cellCol].WidthDisplay;
            var imageHeight = _rows[celRow].HeightDisplay;
            // In a merged range only the top-left cell adds the image, sized to the sum of every
            // row and column in the range. Other cells in the range return without one.
            if (saveMergedRanges)
            {
                var g = _g as BrateTra;
                if (g != null)
                {
                    CellRange cr = g.GetMergedRange(celRow, cellCol);
                    if (!cr.IsSingleCell)
                    {
                        if (celRow == cr.r1 && cellCol == cr.c1)
                        {
                            imageWidth = 0;
                            imageHeight = 0;
                            //We have complex merge, so we sum all sizes of rows and columns to be up to date (approximately)
                            for (int i = cr.r1; i <= cr.r2; i++)
                            {
                                imageHeight += _rows[i].HeightDisplay;
                            }

                            for (int i = cr.c1; i <= cr.c2; i++)
                            {
                                imageWidth += _cols[i].WidthDisplay;
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }

            var imageSize = new Size(C1XLBook.PixelsToTwips(imageWidth), C1XLBook.PixelsToTwips(imageHeight));

            XLAlignHorz xlAlignHorz = XLAlignHorz.Undefined;
            XLAlignVert xlAlignVert = XLAlignVert.Undefined;
            ImageScaling xlImageScaling = ImageScaling.FillArea;

            // Alignment and scaling for the shape come from the out parameters, and the returned
            // image is the one embedded and measured below.
            image = GetScaledImage(image, sellaRex.ImageAlign, imageWidth, imageHeight, out xlAlignHorz, out xlAlignVert, out xlImageScaling);

            // The image is turned into bytes with ImageConverter and rebuilt through
            // SvgRendering.ToImage before it is placed.
            var imageBytes = (byte[])new ImageConverter().ConvertTo(image, typeof(byte[]));
            XLPictureShape shape = new XLPictureShape(C1.Util.SvgRendering.ToImage(imageBytes), imageSize, xlAlignHorz, xlAlignVert, xlImageScaling)
            {
                Row = shapeRow,
                Column = shapeCol
            };

            sheet.Shapes.Add(shape);

            //set indent to prevent overlaps of text and image (according to alignment)
            if (sellaRex.Display == DisplayEnum.ImageWithText)
            {
                // The text is indented by the embedded image's width, so an image that converts to
                // 360 twips gives an Indent of 3.
                cell.Style.Indent = C1XLBook.PixelsToTwips(image.Width) / TWIPS_INDENT_PER_ROW;
            }
        }
    }

    /// <summary>
    /// Fills a new renderWidth by renderHeight bitmap by repeating image from the origin with a
    /// TextureBrush. The returned bitmap belongs to the caller.
    /// </summary>
    private Image TileImage(Image image, int renderWidth, int renderHeight)
    {
        Rectangle dstR = new Rectangle(0, 0, renderWidth, renderHeight);
        Bitmap bmp = new Bitmap(renderWidth, renderHeight, image.PixelFormat);

        using (Graphics gx = Graphics.FromImage(bmp))
        {
            using (TextureBrush fillBrush = new TextureBrush(image))
            {
                gx.FillRectangle(fillBrush, dstR);
            }

            return bmp;
        }
    }

    /// <summary>
    /// Draws image into a new bitmap of the given size. When the target is smaller in both
    /// directions the whole image is scaled. Otherwise it is split into nine pieces: corners are
    /// copied at border size, edges stretch along one axis and the middle in both. A 30x30 image
    /// into 100x60 gets a 10x10 border, 80x10 top and bottom edges and an 80x40 middle drawn from a
    /// 10x10 source.
    /// </summary>
    private Image ScaleImage(Image image, int renderWidth, int renderHeight)
    {
        Rectangle dstR = new Rectangle(0, 0, renderWidth, renderHeight);
        Bitmap bmp = new Bitmap(renderWidth, renderHeight, image.PixelFormat);

        using (Graphics gx = Graphics.FromImage(bmp))
        {
            // Target smaller than the image in both dimensions: plain scaling
            if (dstR.Width < image.Width && dstR.Height < image.Height)
            {
                gx.DrawImage(image, dstR);
                return bmp;
            }

            // The border is a third of the smaller of image and target in each direction, so
            // opposite pieces never overlap in either one.
            var borderWidth = new Size(Math.Min(image.Width / 3, dstR.Width / 3), Math.Min(image.Height / 3, dstR.Height / 3));

            if (borderWidth.Height > 0 && borderWidth.Width > 0)
            {
                Rectangle corner = new Rectangle(dstR.Location, borderWidth);
                Rectangle clone = new Rectangle(Point.Empty, borderWidth);
                gx.DrawImage(image, corner, clone, GraphicsUnit.Pixel);

                corner.X = dstR.Right - borderWidth.Width;
                clone.X = image.Width - borderWidth.Width;
                gx.DrawImage(image, corner, clone, GraphicsUnit.Pixel);       // Corner up-right

                corner = new Rectangle(new Point(dstR.X, dstR.Bottom - borderWidth.Height), borderWidth);
                clone = new Rectangle(new Point(0, image.Height - borderWidth.Height), borderWidth);
                gx.DrawImage(image, corner, clone, GraphicsUnit.Pixel);                 // Corner down-left

                corner.X = dstR.Right - borderWidth.Width;
                clone.X = image.Width - borderWidth.Width;
                gx.DrawImage(image, corner, clone, GraphicsUnit.Pixel);                  // Corner down-right
            }

            // When the border is zero in a direction, the corners and the edge strips across it
            // are skipped, and the middle covers the full span.
            if (borderWidth.Height > 0)
            {
                {   // Top bounds
                    Rectangle top = new Rectangle(dstR.X + borderWidth.Width, dstR.Y, dstR.Width - 2 * borderWidth.Width, borderWidth.Height);
                    Rectangle clone = new Rectangle(borderWidth.Width, 0, image.Width - 2 * borderWidth.Width, borderWidth.Height);
                    gx.DrawImage(image, top, clone, GraphicsUnit.Pixel);
                }
                {   // Bottom bounds
                    Rectangle bottom = new Rectangle(dstR.X + borderWidth.Width, dstR.Bottom - borderWidth.Height, dstR.Width - 2 * borderWidth.Width, borderWidth.Height);
                    Rectangle clone = new Rectangle(borderWidth.Width, image.Height - borderWidth.Height, image.Width - 2 * borderWidth.Width, borderWidth.Height);
                    gx.DrawImage(image, bottom, clone, GraphicsUnit.Pixel);
                }
            }
            if (borderWidth.Width > 0)
            {
                {
                    Rectangle left = new Rectangle(dstR.X, dstR.Y + borderWidth.Height, borderWidth.Width, dstR.Height - 2 * borderWidth.Height);
                    Rectangle clone = new Rectangle(0, borderWidth.Height, borderWidth.Width, image.Height - 2 * borderWidth.Height);
                    gx.DrawImage(image, left, clone, GraphicsUnit.Pixel);
                }
                {
                    Rectangle right = new Rectangle(dstR.Right - borderWidth.Width, dstR.Y + borderWidth.Height, borderWidth.Width, dstR.Height - 2 * borderWidth.Height);
                    Rectangle clone = new Rectangle(image.Width - borderWidth.Width, borderWidth.Height, borderWidth.Width, image.Height - 2 * borderWidth.Height);
                    gx.DrawImage(image, right, clone, GraphicsUnit.Pixel);
                }
            }
            {
                // The centre piece stretches the image's inner area to fill whatever the borders
                // leave.
                Rectangle middle = new Rectangle(new Point(dstR.X + borderWidth.Width, dstR.Y + borderWidth.Height), new Size(dstR.Width - 2 * borderWidth.Width, dstR.Height - 2 * borderWidth.Height));
                Rectangle clone = new Rectangle((Point)borderWidth, new Size(image.Width - 2 * borderWidth.Width, image.Height - 2 * borderWidth.Height));
                gx.DrawImage(image, middle, clone, GraphicsUnit.Pixel);
            }

            return bmp;
        }
    }

    /// <summary>
    /// A row counts as empty only when every cell in [startCol, endCol) holds null, DBNull or an
    /// empty string, and has no image and no check box. A cell holding the int 0 makes the row
    /// non-empty.
    /// </summary>
    private bool IsRowEmpty(int r, int startCol, int endCol)
    {
        for (int c = startCol; c < endCol; c++)
        {
            object value = _g.GetData(r, c);
            if (value is string && ((string)value).Length != 0) return false;
            if (value != null && !(value is string) && !(value is DBNull)) return false;
            if (_g.GetCellImage(r, c) != null) return false;
            if (_g.IsCellCheckBox(r, c)) return false;
        }
        return true;
    }
    #endregion ** Excel export


    #endregion ** methods
}
