using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using Windows.UI;

namespace C1.Xaml.Excel
{
#region XLSheet
    /// <summary>
    /// Represents an Excel worksheet.
    /// </summary>
    public class XLSheet : ICloneable
    {
        #region ** fields
        internal C1XLBook _book;

        internal XLRowCollection _rows;
        internal XLColumnCollection _cols;
        internal XLCellRangeCollection _merged;
        internal XLPrintSettings _printSettings;
        internal XLCellRangeCollection _selected;

        internal byte _hidden;
        internal int _scale;
        internal int _scaleNormal;

        internal byte _sheetType;
        internal string _name;
        internal string _codeName;
        internal ushort _defRowHeightFlags;
        internal ushort _defRowHeight = 300;
        internal ushort _defColWidth;

        internal bool _locked;
        internal ViewLayout _viewLayout;
        internal bool _hideZeros;
        internal bool _hideHeaders;
        internal bool _hideGridLines;
        
        internal short _gridColor;
        internal Color _tabColor;
        internal const int CHAR_WIDTH = 256; // b/c DefColWidth is in 1/256th of a character

        internal XLCommentCollection _comments;
        internal SharedFormulaCollection _sharedFormulas;
        internal TableFormulaCollection _tableFormulas;
        internal ShapeCollection _shapes;

        #endregion

        #region ** ctor. Init()
        internal XLSheet(C1XLBook book)
        {
            if (book == null)
            {
                throw new ArgumentException(Strings.BadParamInSheetCtor);
            }
            _book = book;
            // The name is chosen while the sheet is not yet in the book, so it is based on the
            // current sheet count.
            _name = NewSheetName(book);
            Init();
        }
        private void Init()
        {
            // 245760 = 8 * 120 * 256, so IsDefaultWidth reports 8 for a new sheet whatever
            // TwipsPerChar is. Example: if TwipsPerChar were 120, _defColWidth would be 2048, and
            // DefaultColumnWidth would read back 2048 * 120 / 256 = 960.
            _defColWidth = (ushort)Math.Round((float)(245760f / _book.TwipsPerChar));

            _defRowHeightFlags = 0;
            _scale = 100;
            _sheetType = 0;
            _gridColor = 64; // automatic
            _tabColor = Color.FromArgb(0, 255, 255, 255);

            _rows = new XLRowCollection(this);
            _cols = new XLColumnCollection(this);
            _merged = new XLCellRangeCollection(this, false);
            _selected = new XLCellRangeCollection(this, true);
            _comments = new XLCommentCollection(this);
            _sharedFormulas = new SharedFormulaCollection(this);
            _tableFormulas = new TableFormulaCollection(this);
            ConditionalFormattings = new XLConditionalFormattingCollection(this);
            DataValidations = new XLDataValidationCollection(this);
            _shapes = new ShapeCollection(this);
            
            // The sheet starts with one selected range at the first cell, so the selection is
            // never empty.
            XLCellRange cr = new XLCellRange(this, 0, 0, 0, 0);
            _selected.Add(cr);
        }
        #endregion

        #region ** ICloneable
        object ICloneable.Clone()
        {
            return Clone();
        }
        /// <summary>
        /// Creates and returns a copy of this sheet.
        /// </summary>
        /// <returns>An <see cref="XLSheet"/>.</returns>
        public XLSheet Clone()
        {
            // The copy is built against this sheet's book and then detached. A detached sheet
            // skips the name uniqueness check, and Load refuses it.
            XLSheet sheet = Clone(_book);
            sheet._book = null;
            return sheet;
        }
        internal XLSheet Clone(C1XLBook book)
        {
            // MemberwiseClone copies every field. The collections below are replaced so that rows,
            // columns, ranges, comments, rules and shapes are not shared with the source.
            XLSheet sheet = (XLSheet)MemberwiseClone();
            sheet._book = book;

            // attach collections to cloned sheet and clone rows/cols
            sheet._rows = Rows.Clone(sheet);
            sheet._cols = Columns.Clone(sheet);

            // attach collections to sheet and clone cell ranges
            sheet._merged = MergedCells.Clone(sheet);
            sheet._selected = SelectedCells.Clone(sheet);
            // This sheet must belong to a book. Merged ranges that name this sheet's index are
            // reset to index 0 in the copy.
            int iSheet = _book.Sheets.IndexOf(this);
            foreach (XLCellRange cr in sheet._merged)
            {
                if (cr.SheetFrom == iSheet)
                {
                    cr.SheetFrom = 0;
                }
                if (cr.SheetTo == iSheet)
                {
                    cr.SheetTo = 0;
                }
            }

            // clone comments
            sheet._comments = Comments.Clone(sheet);

            // clone print settings if needed
            if (PrintSettings != null)
            {
                sheet._printSettings = PrintSettings.Clone();
            }

            // clone rules
            sheet.ConditionalFormattings = ConditionalFormattings.Clone(sheet);
            sheet.DataValidations = DataValidations.Clone(sheet);

            // clone shapes
            sheet._shapes = _shapes.Clone(sheet);

            return sheet;
        }
        #endregion

        #region ** public

        /// <summary>
        /// Gets a reference to the <see cref="C1XLBook"/> that owns this sheet.
        /// </summary>
        public C1XLBook Book
        {
            get { return _book; }
        }
        /// <summary>
        /// Gets or sets the name of the sheet.
        /// </summary>
        /// <remarks>
        /// Excel has strict rules for sheet names: they can contain up to 31 letters, digits, spaces,
        /// and any characters except: ":","*","?","\\","/","[", or "]". The name cannot be Blank or Null.
        /// Finally, sheets must have unique names, so you cannot name a sheet with a name that's already
        /// in use by another sheet.
        /// </remarks>
        public String Name
        {
            get { return _name; }
            set
            {
                // An unchanged name returns before any checks run. Without a book, uniqueness is
                // not checked.
                if (_name == value) return;

                // check name is not allowed
                if (value == null || value.Length == 0 || value.Length > 31 || value.IndexOfAny(_badSheetNameChars) > -1)
                {
                    throw new System.ArgumentException(Strings.InvalidSheetName);
                }

                // check name is in use
                if (_book != null && _book.Sheets.Contains(value) && _book.Sheets[value] != this)
                {
                    throw new System.ArgumentException(Strings.SheetNameInUse);
                }
                _name = value;
            }
        }

        /// <summary>
        /// Gets or sets the code name of the sheet.
        /// </summary>
        /// <remarks>
        /// If empty or null, the name will be the same as the name of the sheet.
        /// </remarks>
        public string CodeName
        {
            get
            {
                return string.IsNullOrEmpty(_codeName)
                    ? Name
                    : _codeName;
            }
            set 
            {
                // Setting the code name to the current sheet name clears it, so the code name
                // follows later renames.
                if (_name == value)
                {
                    _codeName = null;
                    return;
                }

                _codeName = value;
            }
        }

        /// <summary>
        /// Gets or sets the background bitmap.
        /// </summary>
        public C1.Xaml.Imaging.C1Bitmap Background { get; set; }

        /// <summary>
        /// Gets the <see cref="XLRowCollection"/> for this <see cref="XLSheet"/>.
        /// </summary>
        public XLRowCollection Rows
        {
            get { return _rows; }
        }
        /// <summary>
        /// Gets the <see cref="XLColumnCollection"/> for this <see cref="XLSheet"/>.
        /// </summary>
        public XLColumnCollection Columns
        {
            get { return _cols; }
        }
        /// <summary>
        /// Gets a <see cref="XLCellRangeCollection"/> that specifies all the merged <see cref="XLCellRange"/>
        /// objects on this <see cref="XLSheet"/>.
        /// </summary>
        public XLCellRangeCollection MergedCells
        {
            get { return _merged; }
        }
        /// <summary>
        /// Gets a <see cref="XLCellRangeCollection"/> that specifies all the selected <see cref="XLCellRange"/>
        /// objects on this <see cref="XLSheet"/>.
        /// </summary>
        public XLCellRangeCollection SelectedCells
        {
            get { return _selected; }
        }

        /// <summary>
        /// Gets a <see cref="XLCommentCollection"/> that allows to work with comments attached
        /// to specific cells on this <see cref="XLSheet"/>. 
        /// </summary>
        public XLCommentCollection Comments
        {
            get { return _comments; }
        }

        /// <summary>
        /// Gets or sets the default height, in pixels, of the rows.
        /// </summary>
        public int DefaultRowHeight
        {
            get
            {
                // Until the setter stores flags, 255 is reported, so the initial _defRowHeight of
                // 300 is never returned. A stored height of 0 also falls back to 255.
                if(this._defRowHeightFlags <= 0 || this._defRowHeight <= 0)
                {
                    return 255;
                }
                else
                {
                    return this._defRowHeight;
                }
            }
            set
            {
                if(value < 0)
                {
                    value = 0;
                }
                if(value > 65535)
                {
                    value = 65535;                   
                }

                if(this._defRowHeightFlags == 0)
                {
                    // Non-zero flags are kept. Setting 0x0d only when the flags are unset is
                    // enough to make the getter return the stored height.
                    this._defRowHeightFlags = 0x0d;
                }
                this._defRowHeight = (ushort)value;
            }
        }

        /// <summary>
        /// Gets or sets the default width, in pixels, of the columns.
        /// </summary>
        public int DefaultColumnWidth
        {
            // This rounds, so setting and then reading can differ by a pixel.
            get { return (int)Math.Round((float)(_defColWidth * Book.TwipsPerChar / 256f)); }
            set
            {
                // Pixels are converted to storage units before clamping to the ushort range, so
                // the clamp applies to the stored value and not to the pixel value passed in.
                value = (int)Math.Round((float)(value * 256f / Book.TwipsPerChar));
                if (value < 0)
                {
                    value = 0;
                }
                if(value > 65535)
                {
                    value = 65535;
                }
                _defColWidth = (ushort)value;       
            }
        }
        internal bool IsDefaultWidth
        {
            // True when the stored width converts back to 8 at 120 twips per unit, the value Init
            // sets up.
            get { return Math.Round(this._defColWidth * _book.TwipsPerChar / 256f / 120f) == 8; }
        }

        /// <summary>
        /// Gets the value of a formula or literal value entered in a specified cell.
        /// </summary>
        public XLCell this[int rowIndex, int colIndex]
        {
            get
            {
                // Rows, columns and cells are grown with the book's loading flag raised. The
                // caller's previous value is put back before returning, so nested use keeps the
                // outer state.
                bool oldLoading = false;
                if (_book != null)
                {
                    oldLoading = _book._loading;
                    _book._loading = true;
                }
                // check boundaries
                while (rowIndex >= _rows.Count)
                {
                    _rows.Add();
                }
                while (colIndex >= _cols.Count)
                {
                    _cols.Add();
                }

                // fix cell collection
                XLRow row = _rows[rowIndex];
                if(row._cells == null)
                {
                    row._cells = new List<XLCell>();
                }
                List<XLCell> cells = row._cells;
                // The cell list is padded with nulls so that colIndex is a valid position, and
                // only the requested slot gets a cell.
                while (cells.Count <= colIndex)
                {
                    cells.Add(null);
                }

                // get cell at position
                if (cells[colIndex] == null)
                {
                    cells[colIndex] = new XLCell();
                }

                var result = cells[colIndex];
                if (_book != null)
                {
                    _book._loading = oldLoading;
                }
                return result;
            }
        }
        /// <summary>
        /// Gets the cell value if the corresponding indices are valid or <b>null</b> otherwise.
        /// </summary>
        public XLCell GetCell(int rowIndex, int colIndex)
        {
            // Never grows anything. It can also return null for an empty slot inside an existing
            // row.
            if (rowIndex >= _rows.Count || colIndex >= _cols.Count)
            {
                return null;
            }
            XLRow row = _rows[rowIndex];
            if (row == null || row._cells == null || colIndex >= row._cells.Count)
            {
                return null;
            }
            return row._cells[colIndex];
        }
        /// <summary>
        /// Returns the formatted text of the <see cref="XLCell"/> at the specified position.
        /// </summary>
        public string GetFormattedText(int rowIndex, int colIndex)
        {
            string result = string.Empty;
            XLCell cell = GetCell(rowIndex, colIndex);
            if (cell == null) return result;

            XLStyle style = cell._style;

            object value = cell._value;
            string format = style != null ? style.Format : null;
            if (!string.IsNullOrEmpty(format))
            {
                format = XLStyle.FormatXLToDotNet(format);
                // Date formats expect a serial number. A value that cannot be converted keeps its
                // original value and prints as a number.
                if (style.IsDateFormat)
                {
                    if (value is float || value is double)
                    {
                        try
                        {
                            value = XLCell.FromExcelDate(Convert.ToDouble(value), _book != null ? _book._use1904DateSystem : false);
                        }
                        catch
                        {
                            // invalid value to convert; ignore
                        }
                    }
                }
            }
            if (value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint ||
                value is long || value is ulong || value is float || value is double || value is decimal)
            {
                // Convert.ToDecimal on a float keeps about 7 significant digits, so 0.1f prints as
                // 0.1 and not 0.100000001490116.
                if (value is Single && Math.Abs((float)value) < 7.9e28f)
                {
                    value = Convert.ToDecimal(value);
                }
                // A null format gives the general numeric format.
                result = Convert.ToDouble(value).ToString(format);
            }
            else if (value is DateTime)
            {
                result = ((DateTime)value).ToString(format);
            }
            else if (value is bool)
            {
                result = (bool)value ? "TRUE" : "FALSE";
            }
            else if (value is Exception)
            {
                result = XLCell.GetErrorValue(XLCell.GetErrorCode((Exception)value)).Message;
            }
            else if (value is string)
            {
                result = value.ToString();
            }
            return result;
        }
        /// <summary>
        /// Gets or sets whether the sheet is locked.
        /// </summary>
        public bool Locked
        {
            get { return _locked; }
            set { _locked = value; }
        }
        /// <summary>
        /// Gets or sets whether the sheet is visible in the Workbook.
        /// Use the <see cref="C1XLBook.Visibility"/> property to set visibility on the whole Workbook.
        /// </summary>
        public bool Visible
        {
            // Any non-zero _hidden value counts as hidden.
            get { return _hidden == 0; }
            set { _hidden = value ? (byte)0 : (byte)1; }
        }
        /// <summary>
        /// Defines whether or not gridlines are shown on the displayed worksheet.
        /// </summary>
        public bool ShowGridLines
        {
            get { return !_hideGridLines; }
            set { _hideGridLines = !value; }
        }
        /// <summary>
        /// Defines whether or not grid column and row headings are shown on the worksheet.
        /// </summary>
        public bool ShowHeaders
        {
            get { return !_hideHeaders; }
            set { _hideHeaders = !value; }
        }
        /// <summary>
        /// Defines whether or not to have page break preview active on the spreadsheet.
        /// </summary>
        [Obsolete]
        public bool PageBreakPreview
        {
            get { return _viewLayout == ViewLayout.PageBreakPreview; }
            // Setting false returns to Normal, even if PageLayout was set.
            set { _viewLayout = value ? ViewLayout.PageBreakPreview : ViewLayout.Normal; }
        }
        /// <summary>
        /// Gets or sets worksheet view layout.
        /// </summary>
        public ViewLayout ViewLayout
        {
            get { return _viewLayout; }
            set { _viewLayout = value; }
        }
        /// <summary>
        /// Defines whether or not to show zeroes in cells that have zero values.
        /// </summary>
        public bool ShowZeros
        {
            get { return !_hideZeros; }
            set { _hideZeros = !value; }
        }

        /// <summary>
        /// Defines the zoom value of the sheet represented as a percentage.
        /// </summary>
        public int Scale
        {
            get { return _scale; }
            // Clamped, so 5 becomes 10 and 500 becomes 400.
            set { _scale = Math.Max(10, Math.Min(value, 400)); }
        }

        /// <summary>
        /// Defines the preferred zoom level for page layout view represented as a
        /// percentage. This setting controls what zoom level will be used when page 
        /// layout view is activated.
        /// </summary>
        public int ScaleNormal
        {
            // An unset value (0) reports the normal zoom.
            get { return _scaleNormal <= 0 ? _scale : _scaleNormal;  }
            set
            {
                // Clamped to 10..400. A value other than 100 in Normal view switches to
                // PageLayout, and it is copied into Scale only if Scale is still 100.
                _scaleNormal = Math.Max(10, Math.Min(value, 400));
                if (_scaleNormal != 100 && _viewLayout == ViewLayout.Normal)
                {
                    _viewLayout = ViewLayout.PageLayout;
                    if (_scale == 100)
                    {
                        _scale = _scaleNormal;
                    }
                }
            }
        }

        /// <summary>
        /// Defines the background color of the sheet's gridlines.
        /// </summary>
        public Color GridColor
        {
            get 
            {
                if (this._gridColor != 0)
                {
                    return Book == null ? XLStyle.ColorFromIndex(_gridColor) : Book.ColorFromIndex(_gridColor);
                }
                    
                else
                {
                    return Color.FromArgb(0, 255, 255, 255);
                }
            }
            set 
            {
                // Any colour that is not fully opaque is stored as index 0, which the getter
                // reports as transparent white.
                _gridColor = value.A != 255 ? (short)0 : (Book == null ? XLStyle.IndexFromColor(value) : Book.IndexFromColor(value));
            }
        }

        /// <summary>
        /// Defines the background color of the sheet's tab.
        /// </summary>
        public Color TabColor
        {
            get
            {
                // Fully transparent black counts as unset and is reported as transparent white.
                if (this._tabColor != Color.FromArgb(0, 0, 0, 0))
                {
                    return this._tabColor;
                }
                else
                {
                    return Color.FromArgb(0, 255, 255, 255);
                }
            }
            set 
            {
                this._tabColor = value;
            }
        }

        /// <summary>
        /// Gets reference to the <see cref="XLPrintSettings"/> object that contains
        /// property settings related to print settings of the worksheet.
        /// </summary>
        public XLPrintSettings PrintSettings
        {
            get
            {
                if (_printSettings == null)
                {
                    _printSettings = new XLPrintSettings();
                }
                return _printSettings;
            }
            set
            {
                _printSettings = value;
            }
        }

        /// <summary>
        /// Gets the <see cref="ShapeCollection"/> for this <see cref="XLSheet"/>.
        /// </summary>
        public ShapeCollection Shapes
        {
            get { return _shapes; }
        }

        /// <summary>
        /// Determines whether rows to which Group or Outline formatting has been applied summary rows should be shown at the bottom of outline.
        /// (<i>NOTE: The TotalsBelowData property of the worksheet gets this as a read-only property. It is automatically determined by the
        /// values in OutlineSettings.SummaryBelow and RowProps.Level properties.</i>)
        /// </summary>
        [Obsolete]
        public bool TotalsBelowData
        {
            get { return RowMaxLevel > 0 || ColumnMaxLevel > 0; }
        }
        /// <summary>
        /// Gets or sets whether badges appears below the rows to which Group and Outline formatting have been applied 
        /// (badges indentifying rows that are collapsed and the symbol that is used to collapse or expand a group of 
        /// rows or columns). If TRUE, badges appears below the specified rows or columns on this worksheet.
        /// </summary>
        public bool OutlinesBelow
        {
            // Stored in the print settings, so reading this creates them if needed.
            get { return PrintSettings.OutlinesBelow; }
            set { PrintSettings.OutlinesBelow = value; }
        }
        /// <summary>
        /// Gets or sets whether badges appear to the right of the columns to which Group and Outline formatting have been applied 
        /// (badges indentifying columns that are collapsed and the symbol that is used to collapse or expand a group of rows or 
        /// columns). If TRUE, badges appear below the specified column or columns on this worksheet.
        /// </summary>
        public bool OutlinesRight
        {
            get { return PrintSettings.OutlinesRight; }
            set { PrintSettings.OutlinesRight = value; }
        }
        /// <summary>
        /// Gets max outline level both in rows and in columns.
        /// </summary>
        public int MaxOutlineLevel 
        {
            get { return Math.Max(RowMaxLevel, ColumnMaxLevel);}
        }
        /// <summary>
        /// Gets max outline level in rows.
        /// </summary>
        public int RowMaxLevel
        {
            get
            {
                int max = 0;
                // Scans every row on each call. MaxOutlineLevel scans both rows and columns.
                for(int i = 0; i < _rows.Count; i++)
                {
                    max = Math.Max(max, _rows[i].OutlineLevel);
                }
                return max;
            }
        }
        /// <summary>
        /// Gets max outline level in columns.
        /// </summary>
        public int ColumnMaxLevel
        {
            get
            {
                int max = 0;
                for (int i = 0; i < _cols.Count; i++)
                {
                    max = Math.Max(max, _cols[i].OutlineLevel);
                }
                return max;
            }
        }

        /// <summary>
        /// Gets conditional formattings of this <see cref="XLSheet"/>.
        /// </summary>
        public XLConditionalFormattingCollection ConditionalFormattings { get; private set; }

        /// <summary>
        /// Gets data validations of this <see cref="XLSheet"/>.
        /// </summary>
        public XLDataValidationCollection DataValidations { get; private set; }

        /// <summary>
        /// Copies formula from the source cell to the target cell, adjusting formula's relative references.
        /// </summary>
        public void CopyFormula(int rowFrom, int colFrom, int rowTo, int colTo)
        {
            // Copying a cell onto itself, or copying from a cell with no formula, does nothing.
            if (rowFrom == rowTo && colFrom == colTo)
                return;

            XLCell cell = GetCell(rowFrom, colFrom);
            if (cell == null || cell._formula == null)
                return;

            int sheetIndex = Book.Sheets.IndexOf(this);
            int dRow = rowTo - rowFrom;
            int dCol = colTo - colFrom;

            var clonedFormula = cell._formula.Clone(Book);
            if (!clonedFormula.HasTokens)
            {
                clonedFormula.Text = cell._formula.Text; // ensure header is present
            }
            // Only relative parts move, and absolute row or column parts stay fixed. Example: a
            // relative A1 in B2 (row 1, col 1) copied to D5 (row 4, col 3) shifts by 3 rows and 2
            // columns and becomes C4.
            foreach (var token in clonedFormula.Tokens)
            {
                // 3D references are tested before plain ones. For area tokens, the first corner is
                // shifted through the reference cast and the last corner through the area cast.
                var t = token as Tokens.Reference3DToken;
                if (t != null)
                {
                    var t3 = token as Tokens.Area3DToken;
                    if (t3 != null)
                    {
                        if (t3.ColumnLastRef == XLReferenceType.Relative)
                        {
                            t3.ColumnLast += dCol;
                        }
                        if (t3.RowLastRef == XLReferenceType.Relative)
                        {
                            t3.RowLast += dRow;
                        }
                    }
                    if (t.ColumnRef == XLReferenceType.Relative)
                    {
                        t.Column += dCol;
                    }
                    if (t.RowRef == XLReferenceType.Relative)
                    {
                        t.Row += dRow;
                    }
                }
                else
                {
                    var t2 = token as Tokens.ReferenceToken;
                    if (t2 != null)
                    {
                        var t3 = token as Tokens.AreaToken;
                        if (t3 != null)
                        {
                            if (t3.ColumnLastRef == XLReferenceType.Relative)
                            {
                                t3.ColumnLast += dCol;
                            }
                            if (t3.RowLastRef == XLReferenceType.Relative)
                            {
                                t3.RowLast += dRow;
                            }
                        }
                        if (t2.ColumnRef == XLReferenceType.Relative)
                        {
                            t2.Column += dCol;
                        }
                        if (t2.RowRef == XLReferenceType.Relative)
                        {
                            t2.Row += dRow;
                        }
                    }
                }
            }

            // The target cell is created if needed, and the book must be set because Book.Sheets
            // is read above.
            this[rowTo, colTo].Formula = clonedFormula.Text;
        }

        /// <summary>
        /// Loads sheet contents from a file.
        /// </summary>
        /// <param name="file">File to load sheet contents from.</param>
        /// <param name="last">Pass false when loading multiple sheets to improve performance.</param>
        public async System.Threading.Tasks.Task LoadAsync(Windows.Storage.StorageFile file, bool last)
        {
            using (var storageStream = await file.OpenAsync(Windows.Storage.FileAccessMode.Read))
            {
                var stream = storageStream.AsStream();
                this.Load(stream, last);
            }
        }

        /// <summary>
        /// Loads sheet contents from a stream.
        /// </summary>
        /// <param name="stream">Stream to load sheet contents from.</param>
        /// <param name="last">Pass false when loading multiple sheets to improve performance.</param>
        public void Load(Stream stream, bool last)
        {
            // Only valid while the book is loading. Pass last = true on the final sheet so
            // FinishLoad runs once.
            if (Book == null || !Book._loading)
            {
                throw new System.FormatException(Strings.WorkbookMustBeLoaded);
            }

            var reader = new OpenXmlReader(Book);
            reader.LoadSheet(stream, Book.Sheets.IndexOf(this));

            if (last)
            {
                Book.FinishLoad();
            }
        }

        /// <summary>
        /// Loads sheet contents from a file as CSV.
        /// </summary>
        /// <param name="file">File to load sheet contents from.</param>
        public async System.Threading.Tasks.Task LoadCsvAsync(Windows.Storage.StorageFile file)
        {
            using (var storageStream = await file.OpenAsync(Windows.Storage.FileAccessMode.Read))
            {
                var stream = storageStream.AsStream();
                this.LoadCsv(stream);
            }
        }

        /// <summary>
        /// Loads sheet contents from a stream as CSV.
        /// </summary>
        /// <param name="stream">Stream to load sheet contents from.</param>
        public void LoadCsv(Stream stream)
        {
            var sr = new StreamReader(stream);
            int r = 0, c = 0;
            bool autoDetectCsvDelimiter = true;
            string delimiter = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

            if (_book != null && !string.IsNullOrEmpty(_book._listSeparator))
            {
                delimiter = _book.ListSeparator;
                autoDetectCsvDelimiter = false;
            }

            bool quote = false;
            var sb = new StringBuilder();
            while (sr.Peek() >= 0)
            {
                var line = sr.ReadLine();
                // The delimiter is guessed only from the first line, and only if that line is not
                // empty. Candidates inside quotes are not counted.
                if (autoDetectCsvDelimiter && r == 0 && line.Length > 0)
                {
                    int maxCnt = 1;
                    bool quoteForDetect = false;
                    var cntSepars = new Dictionary<char, int>();
                    foreach (char ch in line)
                    {
                        if (ch == '"')
                        {
                            quoteForDetect = !quoteForDetect;
                        }
                        if (!quoteForDetect)
                        {
                            switch (ch)
                            {
                                case '\t':
                                case ',':
                                case ':':
                                case ';':
                                case '|':
                                case '~':
                                    if (!cntSepars.ContainsKey(ch))
                                    {
                                        cntSepars.Add(ch, 1);
                                    }
                                    else
                                    {
                                        cntSepars[ch]++;
                                    }
                                    break;
                            }
                        }
                    }
                    foreach (char ch in cntSepars.Keys)
                    {
                        // A candidate must appear strictly more often than the current best, and
                        // at least twice. Example: "a;b;c,d" picks ';' (2 against 1), but "a,b"
                        // keeps the culture's list separator.
                        if (cntSepars[ch] > maxCnt)
                        {
                            delimiter = new string(ch, 1);
                            maxCnt = cntSepars[ch];
                        }
                    }
                    // The guessed delimiter is written back to the book, so LoadCsv needs a book
                    // (UseProgress below is read from it too).
                    _book.ListSeparator = delimiter;
                }

                if (_book.UseProgress)
                {
                    // progress
                    float percent = (100f * stream.Position) / stream.Length;
                    _book.OnProgress(percent);
                }

                for (int i = 0; i < line.Length; i++)
                {
                    char ch = line[i];
                    // A quote opens a quoted field only as the first character of a field. A quote
                    // anywhere else is kept as text.
                    if (ch == '\"' && !quote && sb.Length == 0)
                    {
                        quote = true;
                    }
                    else
                    {
                        // Inside quotes, a quote followed by the delimiter closes the field, and a
                        // doubled quote adds one quote. Example: "a""b",c gives the fields a"b and
                        // c.
                        if (ch == '\"' && quote)
                        {
                            if (i + 1 < line.Length)
                            {
                                ch = line[i + 1];
                                if (ch == delimiter[0])
                                {
                                    quote = false;
                                }
                                i++;
                            }
                            else
                            {
                                quote = false;
                                break;
                            }
                        }
                        // An empty field writes nothing but still moves to the next column, so
                        // later values keep their positions.
                        if (ch == delimiter[0] && !quote)
                        {
                            if (sb.Length > 0)
                            {
                                SetCsvValue(r, c, sb.ToString());
                                sb.Remove(0, sb.Length);
                            }

                            c++;
                        }
                        else
                        {
                            sb.Append(ch);
                        }
                    }
                }
                // A line that ends inside quotes continues the same field on the next line, and
                // the row number does not advance.
                if (quote)
                {
                    // Inside multiline content
                    sb.AppendLine();
                }
                else
                {
                    if (sb.Length > 0)
                    {
                        SetCsvValue(r, c, sb.ToString());
                        sb.Remove(0, sb.Length);
                    }
                    c = 0;
                    r++;
                }
            }
        }

        private void SetCsvValue(int r, int c, string text)
        {
            // Empty text creates no cell.
            if (string.IsNullOrEmpty(text))
            {
                return;// do not add empty values
            }
            // AppendLine inserts Environment.NewLine, so this test finds the fields that were
            // joined across lines and turns on word wrap for them.
            if (text.Contains(Environment.NewLine))
            {
                XLStyle style = this[r, c].Style;
                if (style == null)
                {
                    style = new XLStyle(this.Book);
                }
                style.WordWrap = true;
                this[r, c].Style = style;
            }
            // Values are stored as text. No numbers or dates are parsed here.
            this[r, c].Value = text;
        }

        /// <summary>
        /// Saves sheet contents as CSV to a file.
        /// </summary>
        /// <param name="file">File to save sheet contents to.</param>
        public async System.Threading.Tasks.Task SaveCsvAsync(Windows.Storage.StorageFile file)
        {
            using (var storageStream = await file.OpenAsync(Windows.Storage.FileAccessMode.ReadWrite))
            {
                storageStream.Size = 0;
                var stream = storageStream.AsStream(1024);
                this.SaveCsv(stream);
                // The writer inside SaveCsv is only flushed, so the storage stream is flushed here
                // as well, before it is disposed.
                await storageStream.FlushAsync();
            }
        }

        /// <summary>
        /// Saves sheet contents as CSV to a stream.
        /// </summary>
        /// <param name="stream">Stream to save sheet contents to.</param>
        public void SaveCsv(Stream stream)
        {
            bool useUnicode = false;
            string delimiter = _book != null ? _book.ListSeparator : CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            if (_book == null || !_book.UseDefaultCsvEncoding)
            {
                for (int r = 0; r < Rows.Count && !useUnicode; r++)
                for (int c = 0; c < Columns.Count; c++)
                {
                    string text = GetFormattedText(r, c);
                    for (int i = 0; i < text.Length; i++)
                    {
                        if (text[i] > 255)
                        {
                            useUnicode = true;
                            break;
                        }
                    }
                }
            }
            // A character above 255 switches to UTF-16. Otherwise StreamWriter uses UTF-8.
            var sw = useUnicode ? new StreamWriter(stream, Encoding.Unicode) : new StreamWriter(stream);
            for (int r = 0; r < Rows.Count; r++)
            {
                if (_book != null && _book.UseProgress)
                {
                    // Progress runs from 1 up to just under 100.
                    _book.OnProgress(1 + 99f * r / Rows.Count);
                }

                // The line break is written before each row after the first, so the output has no
                // trailing newline.
                if (r > 0)
                {
                    sw.WriteLine();
                }
                for (int c = 0; c < Columns.Count; c++)
                {
                    if (c > 0)
                    {
                        sw.Write(delimiter);
                    }
                    string text = GetFormattedText(r, c);
                    // Fields that contain the delimiter, a quote or a line break are wrapped in
                    // quotes, with inner quotes doubled.
                    if (text.Contains(delimiter) || text.Contains("\"") || text.Contains("\n") || text.Contains("\r"))
                    {
                        sw.Write('\"');
                        sw.Write(text.Replace("\"", "\"\""));
                        sw.Write('\"');
                    }
                    else
                    {
                        sw.Write(text);
                    }
                }
            }
            // The writer is flushed but not disposed, so the caller's stream stays open.
            sw.Flush();
        }

        /// <summary>
        /// Gets the cell reference of the worksheet area that should be printed on each page.
        /// </summary>
        /// <param name="rowFrom">Return parameter. The first repeated row number.</param>
        /// <param name="rowTo">Return parameter. The last repeated row number.</param>
        /// <param name="colFrom">Return parameter. The first repeated column number.</param>
        /// <param name="colTo">Return parameter. The last repeated column number.</param>
        /// <returns>True, if the range exist.</returns>
        public bool GetRangeToRepeat(out int rowFrom, out int rowTo, out int colFrom, out int colTo)
        {
            XLCellRange[] cr = null;
            bool exist = false;

            var book = Book;
            // Outputs stay -1 for any part that is not found.
            rowFrom = rowTo = colFrom = colTo = -1;
            if (book != null)
            {
                foreach (XLNamedRange nr in book.NamedRanges)
                {
                    if (nr.IsBuiltInName && nr._builtInName == BuiltInName.Print_Titles)
                    {
                        cr = nr.CellRanges;
                        foreach (XLCellRange r in cr)
                        {
                            XLSheet[] sheets = r.Sheets;
                            if (sheets.Length == 1 && sheets[0] == this)
                            {
                                // A negative ColumnTo or RowTo means the range runs to the last
                                // column or row. A range across all columns gives the repeated
                                // rows, and one across all rows gives the repeated columns.
                                int column2 = r.ColumnTo < 0 ? book.MaxColumns - 1 : r.ColumnTo;
                                if (r.ColumnFrom == 0 && column2 == book.MaxColumns - 1)
                                {
                                    rowFrom = r.RowFrom;
                                    rowTo = r.RowTo;
                                    exist = true;
                                }

                                int row2 = r.RowTo < 0 ? book.MaxRows - 1 : r.RowTo;
                                if (r.RowFrom == 0 && row2 == book.MaxRows - 1)
                                {
                                    colFrom = r.ColumnFrom;
                                    colTo = r.ColumnTo;
                                    exist = true;
                                }
                            }
                        }
                    }
                }
            }
            return exist;
        }

        /// <summary>
        /// Sets the worksheet area that should be printed on each page.
        /// </summary>
        /// <param name="rowFrom">The first repeated row number.</param>
        /// <param name="rowTo">The last repeated row number.</param>
        /// <param name="colFrom">The first repeated column number.</param>
        /// <param name="colTo">The last repeated column number.</param>
        public void SetRangeToRepeat(int rowFrom, int rowTo, int colFrom, int colTo)
        {
            var book = Book;
            if (book == null)
            {
                return;
            }

            // Reversed bounds are swapped, so (5, 2) is treated as rows 2 to 5.
            if (rowTo < rowFrom)
            {
                int row = rowTo;
                rowTo = rowFrom;
                rowFrom = row;
            }
            if (colTo < colFrom)
            {
                int column = colTo;
                colTo = colFrom;
                colFrom = column;
            }

            // Identical settings change nothing. Otherwise the existing titles are removed first,
            // so a sheet never has two Print_Titles entries.
            int oldRowFrom, oldRowTo, oldColFrom, oldColTo;
            if (GetRangeToRepeat(out oldRowFrom, out oldRowTo, out oldColFrom, out oldColTo))
            {
                if (oldRowFrom == rowFrom && oldRowTo == rowTo && oldColFrom == colFrom && oldColTo == colTo)
                {
                    return;
                }
                else
                {
                    RemovePrintTitles();
                }
            }

            var cr = new List<XLCellRange>();
            // A negative bound leaves that part out. Passing -1 for all four clears the titles.
            if (rowFrom >= 0 && rowTo >= 0)
            {
                cr.Add(new XLCellRange(this, rowFrom, rowTo, 0, book.MaxColumns - 1));
            }
            if (colFrom >= 0 && colTo >= 0)
            {
                cr.Add(new XLCellRange(this, 0, book.MaxRows - 1, colFrom, colTo));
            }
            if (cr.Count > 0)
            {
                var nr = new XLNamedRange(book, "Print_Titles", cr.ToArray());
                // TabSheet is one-based: the first sheet is 1.
                nr.TabSheet = 1 + book.Sheets.IndexOf(this);
                book.NamedRanges.Add(nr);
            }
        }

        private void RemovePrintTitles()
        {
            var book = Book;
            foreach (XLNamedRange nr in book.NamedRanges)
            {
                if (nr.IsBuiltInName && nr._builtInName == BuiltInName.Print_Titles)
                {
                    foreach (XLCellRange r in nr.CellRanges)
                    {
                        var sheets = r.Sheets;
                        if (sheets.Length == 1 && sheets[0] == this)
                        {
                            // The method returns right after Remove, so the enumeration does not
                            // continue over the changed collection.
                            book.NamedRanges.Remove(nr);
                            return;
                        }
                    }
                }
            }
        }
        #endregion

        #region ** internal
        internal bool HasDrawingEx { get { return DrawingExCount > 0; } }
        internal int DrawingExCount
        {
            get
            {
                int cnt = 0;
                // Reading PrintSettings creates the settings if none exist.
                cnt += PrintSettings.DrawingExCount;
                return cnt;
            }
        }
        internal static string NewSheetName(C1XLBook book)
        {
            // Starts from the count plus one and moves up until a name is free. Example: with
            // Sheet1 and Sheet3 present, Sheet3 is taken, so Sheet4 is returned.
            int i = book.Sheets.Count;
            while (true)
            {
                String name = String.Format("Sheet{0}", i + 1);
                if (!book.Sheets.Contains(name))
                {
                    return name;
                }
                i++;
            }
        }
        internal bool IsWorkSheet { get { return _sheetType == 0; } }
        internal string Code
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the height of the rows.
        /// </summary>
        /// <param name="row">The row counter.</param>
        /// <returns>The height of the rows (in pixels).</returns>
        internal int GetRowHeight(int row)
        {
            int h = 0;
            for (int i = 0; i < row; i++)
            {
                // A height of -1, or a row not yet in the collection, counts as the default
                // height. Example: heights 20 and -1 with default 15 give 35 for row 2.
                int hi = i < _rows.Count ? _rows[i].Height : -1;
                if (hi == -1)
                {
                    hi = this.DefaultRowHeight;
                }
                h += hi;
            }
            return h;
        }
        /// <summary>
        /// Gets the width of the columns.
        /// </summary>
        /// <param name="col">The column counter.</param>
        /// <returns>The width of the columns (in pixels).</returns>
        internal int GetColumnWidth(int col)
        {
            int w = 0;
            for (int i = 0; i < col; i++)
            {
                // A width of -1, or a column not yet in the collection, counts as the default
                // width.
                int wi = i < _cols.Count ? _cols[i].Width : -1;
                if (wi == -1)
                {
                    wi = DefaultColumnWidth;
                }
                w += wi;
            }
            return w;
        }

        /// <summary>
        /// Calculates the row counter for the <paramref name="height"/>.
        /// </summary>
        /// <param name="height">The height in pixels.</param>
        /// <returns>The row counter.</returns>
        internal int GetRowForHeight(int height)
        {
            return GetRowForHeight(0, height);
        }
        /// <summary>
        /// Calculates the row counter for the <paramref name="height"/>.
        /// </summary>
        /// <param name="height">The height in pixels.</param>
        /// <returns>The row counter.</returns>
        internal int GetRowForHeight(int row, int height)
        {
            int delta;
            return GetRowForHeight(0, height, out delta);
        }
        /// <summary>
        /// Calculates the row counter for the <paramref name="height"/>.
        /// </summary>
        /// <param name="height">The height in pixels.</param>
        /// <returns>The row counter.</returns>
        internal int GetRowForHeight(int row, int height, out int delta)
        {
            int h = 0;
            int iMax = _book != null ? _book.MaxRows - 1 : 32767;
            int i = row;
            while (true)
            {
                int hi = i < _rows.Count ? _rows[i].Height : -1;
                if (hi == -1)
                {
                    hi = this.DefaultRowHeight;
                }
                h += hi;
                // Stops at the last row the book allows (32767 with no book), with delta 0, even
                // if height is not reached.
                if (i == iMax)
                {
                    delta = 0;
                    return i;
                }
                if (h >= height)
                {
                    if (h == height)
                    {
                        delta = 0;
                        return i + 1;
                    }
                    // delta is the offset inside the returned row. Example: heights 20 and 20,
                    // height 30: the sum reaches 40 at row 1, so delta = 30 - 40 + 20 = 10. A
                    // height of exactly 40 returns row 2 with delta 0.
                    delta = height - h + hi;
                    return i;
                }
                i++;
            }
        }

        /// <summary>
        /// Calculates the column counter for the <paramref name="width"/> at width start.
        /// </summary>
        /// <param name="width">The width in pixels.</param>
        /// <returns>The column counter.</returns>
        internal int GetColumnForWidth(int width)
        {
            return GetColumnForWidth(0, width);
        }
        /// <summary>
        /// Calculates the column counter for the <paramref name="width"/>.
        /// </summary>
        /// <param name="col">The column counter.</param>
        /// <param name="width">The width in pixels.</param>
        /// <returns>The column counter.</returns>
        internal int GetColumnForWidth(int col, int width)
        {
            int delta;
            return GetColumnForWidth(0, width, out delta);
        }
        /// <summary>
        /// Calculates the column counter for the <paramref name="width"/>.
        /// </summary>
        /// <param name="col">The column counter.</param>
        /// <param name="width">The width in pixels.</param>
        /// <returns>The column counter.</returns>
        internal int GetColumnForWidth(int col, int width, out int delta)
        {
            int w = 0;
            int iMax = _book != null ? _book.MaxColumns - 1 : 32767;
            int i = col;
            while (true)
            {
                int wi = i < _cols.Count ? _cols[i].Width : -1;
                if (wi == -1)
                {
                    wi = DefaultColumnWidth;
                }
                w += wi;
                if (i == iMax)
                {
                    delta = 0;
                    return i;
                }
                if (w >= width)
                {
                    if (w == width)
                    {
                        delta = 0;
                        return i + 1;
                    }
                    // Same as the row case. With widths 64 and 64 and width 100, column 1 is
                    // returned with delta 100 - 128 + 64 = 36.
                    delta = width - w + wi;
                    return i;
                }
                i++;
            }
        }

        internal ushort GetFromDeltaX(int col, int dx)
        {
            int c = -1;
            if (col < Columns.Count)
            {
                c = Columns[col].Width;
            }
            if (c == -1)
            {
                c = DefaultColumnWidth;
            }
            // dx is in 1/1024ths of the column width, and the 0.5 is added before rounding.
            // Example: dx 512 in a 64-pixel column gives 32.5, which Math.Round takes to 32 (round
            // half to even). A negative result becomes 0.
            float v = (float)dx * (float)c / 1024.0F + 0.5F;
            return (ushort)(v > 0 ? Math.Round(v) : 0);
        }
        internal ushort GetFromDeltaY(int row, int dy)
        {
            int c = -1;
            if (row < Rows.Count)
            {
                c = Rows[row].Height;
            }
            if (c == -1)
            {
                c = DefaultRowHeight;
            }
            // Same as GetFromDeltaX, but dy is in 1/256ths of the row height, not 1/1024ths.
            float v = (float)dy * (float)c / 256.0F + 0.5F;
            return (ushort)(v > 0 ? Math.Round(v) : 0);
        }
        internal ushort GetToDeltaX(int col, int dx)
        {
            int c = -1;
            if (col < Columns.Count)
            {
                c = Columns[col].Width;
            }
            if (c == -1)
            {
                c = DefaultColumnWidth;
            }
            // Inverse of GetFromDeltaX: turns a pixel offset into 1/1024ths of the column width,
            // taking 0.5 off first. Example: dx 32 in a 64-pixel column gives 31.5 * 1024 / 64 =
            // 504.
            float v = (dx - 0.5F) * 1024.0F / c;
            return (ushort)(Math.Round(v));
        }
        internal ushort GetToDeltaY(int row, int dy)
        {
            int c = -1;
            if (row < Rows.Count)
            {
                c = Rows[row].Height;
            }
            if (c == -1)
            {
                c = DefaultRowHeight;
            }
            // Inverse of GetFromDeltaY, in 1/256ths of the row height.
            float v = (dy - 0.5F) * 256.0F / c;
            return (ushort)(Math.Round(v));
        }

        /// <summary>
        /// Calculates the greatest common divisor for the numbers <paramref name="a"/> and <paramref name="b"/>.
        /// </summary>
        internal static int CalculateGcd(int a, int b)
        {
            int i = 0;
            int u = 0, v = 0, k = 0, t = 0;
            a = Math.Abs(a);
            b = Math.Abs(b);
            // If either value is zero, the other one is returned, so gcd(0, 0) is 0.
            if (a == 0 | b == 0)
            {
                i = a + b;
            }
            else
            {
                u = 1; v = 1; k = 0;
                while (2 * (a / 2) == a)
                {
                    a /= 2;
                    u *= 2;
                }
                while (2 * (b / 2) == b)
                {
                    b /= 2;
                    v *= 2;
                }
                k = v;
                if (k > u)
                {
                    k = u;
                }
                // Binary GCD. At the top of each pass a and b are both odd, so a - b is even and
                // is halved until it is odd again. The common power of two, k = min(u, v), is
                // multiplied back at the end. Example: gcd(12, 18): a = 3, u = 4; b = 9, v = 2; k
                // = 2; the odd parts meet at 3, so the result is 6.
                while (a != b)
                {
                    if (a > b)
                    {
                        a -= b;
                    }
                    else
                    {
                        b -= a;
                        t = b; b = a; a = t;
                    }
                    do
                    {
                        a /= 2;
                    } while (2 * (a / 2) == a);
                }
                i = a * k;
            }

            return i;
        }

        internal PaneIndexEnum PaneIndex
        {
            get
            {
                // Frozen rows only map to HorizSplit, frozen columns only map to VertSplit, and
                // both together map to TwoSplit.
                int r = this.Rows.Frozen;
                int c = this.Columns.Frozen;
                if (r > 0 && c == 0)
                {
                    return PaneIndexEnum.HorizSplit;
                }
                if (r == 0 && c > 0)
                {
                    return PaneIndexEnum.VertSplit;
                }
                if (r > 0 && c > 0)
                {
                    return PaneIndexEnum.TwoSplit;
                }
                return PaneIndexEnum.NoSplit;
            }
        }
        internal PaneEnum GetPane(int row, int col)
        {
            // Pane boundaries come from TopRow and LeftColumn, which can be one past the frozen
            // count.
            int r = this.TopRow;
            int c = this.LeftColumn;
            if (r > 0 && c == 0)
            {
                if (row >= r)
                {
                    return PaneEnum.BottomLeft;
                }
                else
                {
                    return PaneEnum.TopLeft;
                }
            }
            if (r == 0 && c > 0)
            {
                if (col >= c)
                {
                    return PaneEnum.TopRight;
                }
                else
                {
                    return PaneEnum.TopLeft;
                }
            }
            if (r > 0 && c > 0)
            {
                if (row < r && col < c)
                {
                    return PaneEnum.TopLeft;
                }
                if (row < r)
                {
                    return PaneEnum.TopRight;
                }
                if (col < c)
                {
                    return PaneEnum.BottomLeft;
                }
                return PaneEnum.BottomRight;
            }
            return PaneEnum.TopLeft;
        }
        internal PaneEnum GetPane(XLCellRange cr)
        {
            // The pane is chosen by the range's bottom-right corner.
            return GetPane(cr.RowTo, cr.ColumnTo);
        }
        internal int TopRow
        {
            get
            {
                int invisibleRows = 0;
                int topRow = this.Rows.Frozen;
                // If every frozen row is hidden, the pane boundary moves down one row. Example:
                // Frozen 2 with both rows hidden gives 3.
                for (int i = 0; i < this.Rows.Frozen; i++)
                {
                    if (this._rows[i] != null && !this._rows[i].Visible)
                    {
                        invisibleRows++;
                    }
                }
                if(topRow > 0 && invisibleRows == topRow)
                {
                    topRow++;
                }
                return topRow;
            }
        }
        internal int LeftColumn
        {
            get
            {
                int invisibleColumns = 0;
                int leftColumn = this.Columns.Frozen;
                // The same rule for columns: if every frozen column is hidden, the boundary moves
                // right one column.
                for (int i = 0; i < this.Columns.Frozen; i++)
                {
                    if (this._cols[i] != null && !this._cols[i].Visible)
                    {
                        invisibleColumns++;
                    }
                }
                if(leftColumn > 0 && invisibleColumns == leftColumn)
                {
                    leftColumn++;
                }
                return leftColumn;
            }
        }
        #endregion

        #region ** fields

        static char[] _badSheetNameChars = new char[] { ':', '*', '?', '\\', '/', '[', ']' };

        internal static WindowSheetFlags _defaultSheetFlags =
                                                WindowSheetFlags.ShowGridLines |
                                                WindowSheetFlags.ShowHeaders |
                                                WindowSheetFlags.ShowZeros |
                                                WindowSheetFlags.AutoGridColor |
                                                WindowSheetFlags.ShowOutline;

        /// <summary>
        /// Index for each pane of the window.
        /// </summary>
        internal enum PaneEnum : byte
        {
            /// <summary>
            /// The top-left pane.
            /// </summary>
            TopLeft = 0,
            /// <summary>
            /// The top-right pane.
            /// </summary>
            TopRight = 1,
            /// <summary>
            /// The bottom left pane.
            /// </summary>
            BottomLeft = 2,
            /// <summary>
            /// The bottom right pane.
            /// </summary>
            BottomRight = 3,
        }
        /// <summary>
        /// Index of the pane that is active when the window contains two or more frozen window panes.
        /// The active pane is the one that contains the cell cursor or is the closest pane to the cell cursor.
        /// </summary>
        internal enum PaneIndexEnum : byte
        {
            /// <summary>
            /// The split panes intersect each other at the split window position.
            /// </summary>
            TwoSplit = 0,
            /// <summary>
            /// Only the horizontal split position is defined (split performed between rows).
            /// </summary>
            VertSplit = 1,
            /// <summary>
            /// Only the vertical split position is defined (split performed between columns).
            /// </summary>
            HorizSplit = 2,
            /// <summary>
            /// There is no split for the window.
            /// </summary>
            NoSplit = 3,
        }
        /// <summary>
        /// Specifies worksheet view options.
        /// </summary>
        [Flags] internal enum WindowSheetFlags : short
        {
            /// <summary>
            /// Set if formulas are shown.
            /// </summary>
            ShowFormulas = 0x0001,
            /// <summary>
            /// Set if gridlines are shown.
            /// </summary>
            ShowGridLines = 0x0002,
            /// <summary>
            /// Row/column headings are shown.
            /// </summary>
            ShowHeaders = 0x0004,
            /// <summary>
            /// Set if the window has panes.
            /// </summary>
            FreezePanes = 0x0008,
            /// <summary>
            /// Set if zero values are shown as zeros.
            /// </summary>
            ShowZeros = 0x0010,
            /// <summary>
            /// Set if the automatic grid color is used.
            /// </summary>
            AutoGridColor = 0x0020,
            /// <summary>
            /// Set if the worksheet is in right-to-left mode.
            /// </summary>
            RightToLeft = 0x0040,
            /// <summary>
            /// Set if outline symbols are displayed.
            /// </summary>
            ShowOutline = 0x0080,
            /// <summary>
            /// Set when split window should also applied with out panes create.
            /// </summary>
            RemoveSplits = 0x0100,
            /// <summary>
            /// Set if the worksheet is selected.
            /// </summary>
            Selected = 0x0200,
            /// <summary>
            /// Set if the worksheet is displayed.
            /// </summary>
            Displayed = 0x400,
            /// <summary>
            /// Set if page breaks are shown.
            /// </summary>
            ShowPageBreaks = 0x0800,
        }
        #endregion
    }
#endregion
}
