using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;

namespace C1.WPF.Excel
{
    /// <summary>
    /// Represents a worksheet in an <see cref="C1XLBook"/>.
    /// </summary>
    public class XLSheet : System.ICloneable
    {
        #region ** Ctor

        /// <summary>
        /// Initializes a new instance of an <see cref="XLSheet"/>.
        /// </summary>
        /// <param name="book">Parent <see cref="C1XLBook"/>.</param>
        /// <remarks>You should never have to create instances of this
        /// class directly. Instances are created by the parent 
        /// <see cref="C1XLBook"/> object.</remarks>
        internal XLSheet(C1XLBook book)
        {
            if (book == null)
            {
                throw new ArgumentException(Strings.BadParamInSheetCtor);
            }
            _book = book;
            _name = NewSheetName(book);
            Init();
        }

        /// <summary>
        /// Initializes a new instance of an <see cref="XLSheet"/>.
        /// </summary>
        /// <param name="book">Parent <see cref="C1XLBook"/>.</param>
        /// <param name="br">The binary reader containing Excel file data.</param>
        /// <remarks>You should never have to create instances of this
        /// class directly. Instances are created by the parent 
        /// <see cref="C1XLBook"/> object.</remarks>
        internal XLSheet(C1XLBook book, BiffReader br)
        {
            if (book == null)
            {
                throw new ArgumentException(Strings.BadParamInSheetCtor);
            }
            _book = book;
            _offset = br.ReadUInt32();
            _hidden = br.ReadByte();
            _sheetType = br.ReadByte();
            _name = br.ReadString(true);
            Init();
        }

        private void Init()
        {
            _defColWidth = (ushort)Math.Round(CHAR_WIDTH * 9.2f);
            _defRowHeightFlags = 0; // no custom row height
            _scale = 100; // no scale
            _sheetType = 0; // worksheet
            _gridColor = 64;
            _tabColor = Color.FromArgb(0, 255, 255, 255); // transparent
            _rows = new XLRowCollection(this);
            _cols = new XLColumnCollection(this);
            _merged = new XLCellRangeCollection(this);
            _selected = new XLCellRangeCollection(this);
            _comments = new XLCommentCollection(this);
            _sharedFormulas = new SharedFormulaCollection(this);
            _tableFormulas = new TableFormulaCollection(this);
            this.ConditionalFormattings = new XLConditionalFormattingCollection(this);
            _shapes = new ShapeCollection(this);

            // default: first cell in sheet is selected
            XLCellRange cr = new XLCellRange(this, 0, 0, 0, 0);
            _selected.Add(cr);
        }

        #endregion

        #region **  ICloneable

        /// <summary>
        /// Gets a clone (deep copy) of this <see cref="XLSheet"/>.
        /// </summary>
        /// <returns>A copy of this <see cref="XLSheet"/>.</returns>
        object System.ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Gets a clone (deep copy) of this <see cref="XLSheet"/>.
        /// </summary>
        /// <returns>A copy of this <see cref="XLSheet"/>.</returns>
        public XLSheet Clone()
        {
            XLSheet xls = Clone(_book);
            xls._book = null;
            return xls;
        }

        internal XLSheet Clone(C1XLBook book)
        {
            // clone sheet
            XLSheet xls = (XLSheet)this.MemberwiseClone();
            xls._book = book;
            xls._rows = Rows.Clone(xls);
            xls._cols = Columns.Clone(xls);
            xls._merged = MergedCells.Clone(xls);
            xls._comments = Comments.Clone(xls);
            if (this.PrintSettings != null)
                xls._printSettings = this.PrintSettings.Clone();
            xls.ConditionalFormattings = this.ConditionalFormattings.Clone(xls);
            xls._shapes = _shapes.Clone(xls);
            if (_opaqueTable != null)
            {
                xls._opaqueTable = (OpaqueRecordList)_opaqueTable.Clone();
            }
            return xls;
        }

        #endregion

        #region ** interface

        /// <summary>
        /// Gets the <see cref="C1XLBook"/> that contains this <see cref="XLSheet"/>.
        /// </summary>
        /// <value>The <see cref="C1XLBook"/> that contains this <see cref="XLSheet"/>.</value>
        /// <remarks>If the sheet was not inserted into a <see cref="C1XLBook"/>, 
        /// the value will be a null reference.</remarks>
        public C1XLBook Book
        {
            get { return _book; }
        }

        /// <summary>
        /// Gets or sets the name of this <see cref="XLSheet"/>.
        /// </summary>
        /// <remarks>Changing the name of an <see cref="XLSheet"/>
        /// is done by setting the <see cref="Name"/> property.
        /// </remarks>
        /// <exception cref="ArgumentException">If the new sheet name is
        /// not a valid Excel sheet name, or if the new name is in use by
        /// another sheet.</exception>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name == value) return;
                if (value == null || value.Length == 0 || value.Length > 31 ||
                    value.IndexOfAny(_badSheetNameChars) > -1)
                {
                    throw new ArgumentException(Strings.InvalidSheetName);
                }
                if (_book != null)
                {
                    if (_book.Sheets.Contains(value))
                    {
                        if (!object.ReferenceEquals(_book.Sheets[value], this))
                            throw new ArgumentException(Strings.SheetNameInUse);
                    }
                }
                _name = value;
            }
        }

        /// <summary>
        /// Gets a reference to this sheet's <see cref="XLRowCollection"/>.
        /// </summary>
        public XLRowCollection Rows
        {
            get { return _rows; }
        }

        /// <summary>
        /// Gets a reference to this sheet's <see cref="XLColumnCollection"/>.
        /// </summary>
        public XLColumnCollection Columns
        {
            get { return _cols; }
        }

        /// <summary>
        /// Gets a reference to this sheet's collection of merged cell ranges.
        /// </summary>
        public XLCellRangeCollection MergedCells
        {
            get { return _merged; }
        }

        /// <summary>
        /// Gets a reference to the sheet's collection of selected cell ranges.
        /// </summary>
        public XLCellRangeCollection SelectedCells
        {
            get { return _selected; }
        }

        /// <summary>
        /// Gets a reference to the sheet's collection of <see cref="XLComment">XLComments</see>.
        /// </summary>
        public XLCommentCollection Comments
        {
            get { return _comments; }
        }

        /// <summary>
        /// Gets or sets the default height (in twips) of the rows in this <see cref="XLSheet"/>.
        /// </summary>
        public int DefaultRowHeight
        {
            get { return _defRowHeight <= 0 ? 255 : _defRowHeight; }
            set
            {
                if (value < 0) value = 0;
                if (value > 65535) value = 65535;
                if (_defRowHeightFlags == 0)
                    _defRowHeightFlags = 13;
                _defRowHeight = (ushort)value;
            }
        }

        /// <summary>
        /// Gets or sets the default width (in twips) of the columns in this <see cref="XLSheet"/>.
        /// </summary>
        public int DefaultColumnWidth
        {
            get { return (int)Math.Round((this._defColWidth * this.Book.TwipsPerChar) / 256.0f, 0); }
            set
            {
                value = (int)Math.Round((value * 256.0f) / this.Book.TwipsPerChar, 0);
                if (value < 0) value = 0;
                if (value > 65535) value = 65535;
                _defColWidth = (ushort)value;
            }
        }

        /// <summary>
        /// Gets the <see cref="XLCell">cell</see> at a given
        /// row and column index.
        /// </summary>
        /// <remarks>Use this indexer to add your data to the
        /// <see cref="C1XLBook"/> when it is first created.</remarks>
        /// <param name="rowIndex">The row index.</param>
        /// <param name="colIndex">The column index.</param>
        /// <returns>The <see cref="XLCell"/> at the given location.</returns>
        public XLCell this[int rowIndex, int colIndex]
        {
            get
            {
                bool loading = false;
                if (this._book != null)
                {
                    loading = _book._loading;
                    _book._loading = true;
                }
                while (_rows.Count <= rowIndex)
                {
                    _rows.Add();
                }
                while (_cols.Count <= colIndex)
                {
                    _cols.Add();
                }
                XLRow row = _rows[rowIndex];
                if (row._cells == null)
                {
                    row._cells = new List<XLCell>();
                }
                List<XLCell> cells = row._cells;
                while (cells.Count <= colIndex)
                {
                    cells.Add(null);
                }
                if (cells[colIndex] == null)
                {
                    cells[colIndex] = new XLCell();
                }
                if (this._book != null)
                    _book._loading = loading;
                return cells[colIndex];
            }
        }

        /// <summary>
        /// Gets the <see cref="XLCell">cell</see> at a given
        /// row and column index if it exists.
        /// </summary>
        /// <param name="rowIndex">The row index.</param>
        /// <param name="colIndex">THe column index.</param>
        /// <returns>The <see cref="XLCell"/> at the given location, or null if it does not exist.</returns>
        public XLCell GetCell(int rowIndex, int colIndex)
        {
            if ((rowIndex >= _rows.Count) || (colIndex >= _cols.Count))
            {
                return null;
            }
            XLRow row = _rows[rowIndex];
            if ((row == null) || (row._cells == null) || (colIndex >= row._cells.Count))
            {
                return null;
            }
            return row._cells[colIndex];
        }

        /// <summary>
        /// Gets the formatted text of a cell (using the formatting
        /// from its <see cref="XLStyle"/>).
        /// </summary>
        /// <param name="rowIndex">The cell's row index.</param>
        /// <param name="colIndex">The cell's column index.</param>
        /// <returns>The XLS-formatted text in the given location.</returns>
        public string GetFormattedText(int rowIndex, int colIndex)
        {
            XLCell cell = this.GetCell(rowIndex, colIndex);
            if (cell == null)
                return string.Empty;

            XLStyle st = cell.Style;
            object value = cell.Value;
            string output = string.Empty;
            string format = st != null ? st.Format : null;
            if (!string.IsNullOrEmpty(format))
            {
                format = XLStyle.FormatXLToDotNet(format);
                if (st._isDateFormat)
                {
                    if (value is float || value is double)
                    {
                        value = XLCell.FromExcelDate(Convert.ToDouble(value), this._book != null ? this._book._use1904DateSystem : false);
                    }
                }
            }
            if (value is byte ||
                value is sbyte ||
                value is short ||
                value is ushort ||
                value is int ||
                value is uint ||
                value is long ||
                value is ulong ||
                value is float ||
                value is double ||
                value is decimal)
            {
                if (value is float && Math.Abs((float)value) < 7.9e28f)
                {
                    value = Convert.ToDecimal(value);
                }
                output = Convert.ToDouble(value).ToString(format);
            }
            else if (value is DateTime)
            {
                output = ((DateTime)value).ToString(format);
            }
            else if (value is bool)
            {
                output = ((bool)value) ? "TRUE" : "FALSE";
            }
            else if (value is System.Exception)
            {
                output = XLCell.GetErrorValue(XLCell.GetErrorCode((System.Exception)value)).Message;
            }
            else if (value is string)
            {
                output = value.ToString();
            }

            return output;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="XLSheet"/> is locked.
        /// </summary>
        public bool Locked
        {
            get { return _locked; }
            set { _locked = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="XLSheet"/> is visible.
        /// </summary>
        public bool Visible
        {
            get { return _hidden == (byte)0; }
            set { _hidden = value ? (byte)0 : (byte)1; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display gridlines in this
        /// <see cref="XLSheet"/>.
        /// </summary>
        public bool ShowGridLines
        {
            get { return !_hideGridLines; }
            set { _hideGridLines = !value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display headers (column and row names)
        /// in this <see cref="XLSheet"/>.
        /// </summary>
        public bool ShowHeaders
        {
            get { return !_hideHeaders; }
            set { _hideHeaders = !value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display zero values in this
        /// <see cref="XLSheet"/>.
        /// </summary>
        public bool ShowZeros
        {
            get { return !_hideZeros; }
            set { _hideZeros = !value; }
        }

        /// <summary>
        /// Gets or sets the scale (zoom) factor for this <see cref="XLSheet"/>.
        /// </summary>
        /// <remarks>Scale factors range from 10 to 400.</remarks>
        public int Scale
        {
            get { return _scale; }
            set { _scale = Math.Max(10, Math.Min(value, 400)); }
        }

        /// <summary>
        /// Gets or sets the color of the lines that separate the cells in this
        /// <see cref="XLSheet"/>.
        /// </summary>
        public Color GridColor
        {
            get
            {
                if (_gridColor != 0)
                {
                    if (this.Book == null)
                    {
                        return XLStyle.ColorFromIndex(_gridColor);
                    }
                    return this.Book.ColorFromIndex(_gridColor);
                }
                else return Color.FromArgb(0, 255, 255, 255);
            }
            set
            {
                _gridColor = value.A != 255
                    ? (short)0
                    : (this.Book != null ? this.Book.IndexFromColor(value) : XLStyle.IndexFromColor(value));
            }
        }

        /// <summary>
        /// Gets or sets the color of the tab for this <see cref="XLSheet"/>.
        /// </summary>
        public Color TabColor
        {
            get
            {
                return _tabColor == Color.FromArgb(0, 0, 0, 0) ? Color.FromArgb(0, 255, 255, 255) : _tabColor;
            }
            set
            {
                _tabColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="XLPrintSettings" /> for this <see cref="XLSheet" />.
        /// </summary>
        /// <remarks>
        /// If a PrintSettings has not been set, gets an empty
        /// <see cref="XLPrintSettings" /> object by default.
        /// </remarks>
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
            set { _printSettings = value; }
        }

        /// <summary>
        /// Gets a reference to the sheet's shapes.
        /// </summary>
        public ShapeCollection Shapes
        {
            get { return _shapes; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="XLSheet"/> has total rows below data ranges.
        /// </summary>
        [Obsolete]
        public bool TotalsBelowData
        {
            get { return RowMaxLevel > 0 || ColumnMaxLevel > 0; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="XLSheet"/> has outline summary rows below detail rows.
        /// </summary>
        public bool OutlinesBelow
        {
            get { return PrintSettings.OutlinesBelow; }
            set { PrintSettings.OutlinesBelow = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="XLSheet"/> has outline summary columns to the right of detail columns.
        /// </summary>
        public bool OutlinesRight
        {
            get { return PrintSettings.OutlinesRight; }
            set { PrintSettings.OutlinesRight = value; }
        }

        /// <summary>
        /// Gets the maximum row/column outline level.
        /// </summary>
        public int MaxOutlineLevel
        {
            get { return Math.Max(this.RowMaxLevel, this.ColumnMaxLevel); }
        }

        /// <summary>
        /// Gets the maximum row outline level.
        /// </summary>
        public int RowMaxLevel
        {
            get
            {
                int level = 0;
                for (int r = 0; r < _rows.Count; r++)
                {
                    level = Math.Max(level, this._rows[r].OutlineLevel);
                }
                return level;
            }
        }

        /// <summary>
        /// Gets the maximum column outline level.
        /// </summary>
        public int ColumnMaxLevel
        {
            get
            {
                int level = 0;
                for (int c = 0; c < _cols.Count; c++)
                {
                    level = Math.Max(level, this._cols[c].OutlineLevel);
                }
                return level;
            }
        }

        /// <summary>
        /// Gets the <see cref="XLConditionalFormattingCollection" /> of this <see cref="XLSheet" />.
        /// </summary>
        public XLConditionalFormattingCollection ConditionalFormattings { get; private set; }

        /// <summary>
        /// Copies a <see cref="XLCell">XLCell's</see> formula to another <see cref="XLCell">cell</see> location.
        /// </summary>
        /// <remarks>The formla is adjusted to its to its new location.</remarks>
        /// <param name="rowFrom">The row index of the cell to copy.</param>
        /// <param name="colFrom">The column index of the cell to copy.</param>
        /// <param name="rowTo">The row index to copy the formula to.</param>
        /// <param name="colTo">The column index to copy the formula to.</param>
        public void CopyFormula(
            int rowFrom, int colFrom,
            int rowTo, int colTo)
        {
            if (rowFrom == rowTo && colFrom == colTo) return;

            XLCell cellFrom = this.GetCell(rowFrom, colFrom);
            if (cellFrom == null || cellFrom._formula == null) return;

            int sheetIndex = Book.Sheets.IndexOf(this);

            int deltaRow = rowTo - rowFrom;
            int deltaCol = colTo - colFrom;
            BiffFormula formulaFrom = cellFrom._formula.Clone(Book);
            if (!formulaFrom.HasTokens)
            {
                formulaFrom.Text = cellFrom._formula.Text;
            }
            foreach (Tokens.Token t in formulaFrom.Tokens)
            {
                if (t is Tokens.Reference3DToken)
                {
                    if (t is Tokens.Area3DToken)
                    {
                        if (((Tokens.Area3DToken)t).ColumnLastRef == XLReferenceType.Relative)
                        {
                            ((Tokens.Area3DToken)t).ColumnLast += deltaCol;
                        }
                        if (((Tokens.Area3DToken)t).RowLastRef == XLReferenceType.Relative)
                        {
                            ((Tokens.Area3DToken)t).RowLast += deltaRow;
                        }
                    }
                    if (((Tokens.Reference3DToken)t).ColumnRef == XLReferenceType.Relative)
                    {
                        ((Tokens.Reference3DToken)t).Column += deltaCol;
                    }
                    if (((Tokens.Reference3DToken)t).RowRef == XLReferenceType.Relative)
                    {
                        ((Tokens.Reference3DToken)t).Row += deltaRow;
                    }
                }
                else if (t is Tokens.ReferenceToken)
                {
                    if (t is Tokens.AreaToken)
                    {
                        if (((Tokens.AreaToken)t).ColumnLastRef == XLReferenceType.Relative)
                        {
                            ((Tokens.AreaToken)t).ColumnLast += deltaCol;
                        }
                        if (((Tokens.AreaToken)t).RowLastRef == XLReferenceType.Relative)
                        {
                            ((Tokens.AreaToken)t).RowLast += deltaRow;
                        }
                    }
                    if (((Tokens.ReferenceToken)t).ColumnRef == XLReferenceType.Relative)
                    {
                        ((Tokens.ReferenceToken)t).Column += deltaCol;
                    }
                    if (((Tokens.ReferenceToken)t).RowRef == XLReferenceType.Relative)
                    {
                        ((Tokens.ReferenceToken)t).Row += deltaRow;
                    }
                }
            }

            this[rowTo, colTo].Formula = formulaFrom.Text;
        }

        /// <summary>
        /// Loads the contents of an Excel file into an existing <see cref="C1XLBook"/>.
        /// Can be the first or last step to load a file on the book. If you load a file here
        /// after the book has been loaded from a file using the C1XLBook.Load method, only
        /// the information in the current sheet will be replaced by the file info. Styles and
        /// themes in the book will be maintained from the previous file.
        /// </summary>
        /// <param name="fileName">Specifies the name of the Excel file or xlsx parts to load a sheet. 
        /// The file must be encoded using Biff8 or Openxml workbook format.</param>
        /// <param name="last">Specifies if it's the last step to load this sheet. If true, the type and styles will be resolved 
        /// but you cannot load any more files for this book after that.
        /// </param>
        public void Load(string fileName, bool last)
        {
            if (this.Book == null || !Book._loading) throw new FormatException(Strings.WorkbookMustBeLoaded);

            if (_offset != 0) // that means is xls file with sheets are offsets
            {
                using (C1OleStorage ole = C1OleStorage.Open(fileName))
                {
                    using (C1OleStream stream = ole.OpenStream("Workbook"))
                    {
                        Load(stream);
                    }
                }
            }
            else // new format xlsx
            {
                OpenXmlReader reader = new OpenXmlReader(this.Book);
                reader.LoadSheet(fileName, Book.Sheets.IndexOf(this));
            }

            if (last) Book.FinishLoad();
        }

        /// <summary>
        /// Loads the contents of an Excel stream into an existing <see cref="C1XLBook"/>.
        /// Can be the first or last step to load a file on the book. If you load a file here
        /// after the book has been loaded from a stream using the C1XLBook.Load method, only
        /// the information in the current sheet will be replaced by the stream info. Theme and
        /// styles in the book will be maintained from the previous stream.
        /// </summary>
        /// <param name="stream">Specifies the Excel stream name or xlsx parts to load a sheet. 
        /// The file must be encoded using Biff8 or Openxml workbook format.</param>
        /// <param name="last">Specifies if it's the last step to load this sheet. If true, the type and styles will be resolved 
        /// but you cannot load any more streams for this book after that.</param>
        public void Load(Stream stream, bool last)
        {
            if (this.Book == null || !Book._loading) throw new FormatException(Strings.WorkbookMustBeLoaded);

            if (_offset != 0) // that means is xls file with sheets are offsets
            {
                using (C1OleStorage ole = C1OleStorage.Open(stream))
                {
                    using (C1OleStream olestream = ole.OpenStream("Workbook"))
                    {
                        Load(olestream);
                    }
                }
            }
            else // new format xlsx
            {
                OpenXmlReader reader = new OpenXmlReader(this.Book);                
                reader.LoadSheet(stream, Book.Sheets.IndexOf(this));
            }
            if (last) Book.FinishLoad();
        }

        /// <summary>
        /// Imports comma (or semicolon) separated values into an XLSheet.
        /// </summary>
        /// <param name="fileName">The name of the CSV file.</param>
        public void LoadCsv(string fileName)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                this.LoadCsv(stream);
            }
        }

        /// <summary>
        /// Imports comma (or semicolon) separated values into an XLSheet.
        /// </summary>
        /// <param name="stream">The <see cref="Stream" /> of the CSV file.</param>
        public void LoadCsv(Stream stream)
        {
            using (StreamReader reader = new StreamReader(stream, Encoding.Default))
            {
                int row = 0;
                string delimiter = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;

                while (reader.Peek() >= 0)
                {
                    int col = 0;
                    bool bInQuotes = false;
                    string line = reader.ReadLine();
                    StringBuilder builder = new StringBuilder();

                    // found out delimiter
                    if (row == 0 && line.Length > 0)
                    {
                        // possible delimiters are , and ;, i.e. punctuation used in cultures
                        int maxDelimiterFrequency = 0;
                        bool bInString = false;
                        Dictionary<char, int> delims = new Dictionary<char, int>();
                        foreach(char ch in line)
                        {
                            if (ch == '\"')
                                bInString = !bInString;
                            else if (!bInString && ch != '\"' && ch != '\'' && (ch == ',' || ch == ';' || delimiter.IndexOf(ch) >= 0))
                            {
                                if (!delims.ContainsKey(ch))
                                    delims.Add(ch, 1);
                                else
                                    delims[ch]++;
                            }
                        }
                        foreach (char ch in delims.Keys)
                        {
                            if (delims[ch] > maxDelimiterFrequency)
                            {
                                delimiter = new string(ch, 1);
                                maxDelimiterFrequency = delims[ch];
                            }

                        }
                    }

                    for (int index = 0; index < line.Length; index++)
                    {
                        char currentChar = line[index];

                        if (currentChar == '"' && !bInQuotes)
                        {
                            bInQuotes = true;
                            continue;
                        }
                        if (currentChar == '"')
                        {
                            if (bInQuotes)
                            {
                                if (index + 1 < line.Length)
                                {
                                    currentChar = line[index + 1];
                                    if (currentChar == delimiter[0])
                                    {
                                        bInQuotes = false;
                                    }
                                    index++;
                                }
                                else
                                {
                                    // invalid data - quote at the end
                                    bInQuotes = false;
                                    break;
                                }
                            }
                        }
                        if (currentChar == delimiter[0] && !bInQuotes)
                        {
                            if (builder.Length > 0)
                            {
                                SetCsvValue(row, col, builder.ToString());
                                builder.Remove(0, builder.Length);
                            }
                            col++;
                        }
                        else
                        {
                            builder.Append(currentChar);
                        }
                    }

                    if (builder.Length > 0)
                    {
                        SetCsvValue(row, col, builder.ToString());
                    }
                    row++;
                }
            }
        }

        private void SetCsvValue(int r, int c, string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            this[r, c].Value = text;
        }

        /// <summary>
        /// Saves the contents of this <see cref="XLSheet"/> as comma (or semicolon)
        /// separated values.
        /// </summary>
        /// <param name="fileName">Name of the CSV file.</param>
        public void SaveCsv(string fileName)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
            {
                SaveCsv(stream);
            }
        }

        /// <summary>
        /// Saves the contents of this <see cref="XLSheet"/> as comma (or semicolon)
        /// separated values.
        /// </summary>
        /// <param name="stream"><see cref="Stream" /> of the CSV file.</param>
        public void SaveCsv(Stream stream)
        {
            using (StreamWriter writer = new StreamWriter(stream, Encoding.Default))
            {
                string delimiter = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;

                for (int row = 0; row < this.Rows.Count; row++)
                {
                    if (row > 0)
                    {
                        writer.WriteLine();
                    }
                    for (int col = 0; col < this.Columns.Count; col++)
                    {
                        if (col > 0)
                        {
                            writer.Write(delimiter);
                        }
                        string text = this.GetFormattedText(row, col);
                        
                        // per RFC4180, escape quotes by "" and enclose the text by "" if the content contains a quote, the delimiter or a line break
                        if (text.Contains(delimiter) || text.Contains("\"") || text.Contains("\n") || text.Contains("\r"))
                        {
                            writer.Write('"');
                            writer.Write(text.Replace("\"", "\"\""));
                            writer.Write('"');
                        }
                        else
                            writer.Write(text);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the range references to be repeated at the top and/or left of every printed page.
        /// </summary>
        /// <param name="rowFrom">When this method returns, the first row to be repeated on each printed page.</param>
        /// <param name="rowTo">When this method returns, the last row to be repeated on each printed page.</param>
        /// <param name="colFrom">When this method returns, the first column to be repeated on each printed page.</param>
        /// <param name="colTo">When this method returns, the last column to be repeated on each printed page.</param>
        /// <returns>true if any ranges to repeat specified; otherwise, false.</returns>
        public bool GetRangeToRepeat(out int rowFrom, out int rowTo, out int colFrom, out int colTo)
        {
            bool any = false;
            C1XLBook book = this.Book;
            rowFrom = rowTo = colFrom = colTo = -1;
            if (book != null)
            {
                foreach (XLNamedRange nr in book.NamedRanges)
                {
                    if (nr.IsBuiltInName && nr._builtInName == 7) // print titles
                    {
                        foreach (XLCellRange cr in nr.CellRanges)
                        {
                            XLSheet[] sheets = cr.Sheets;
                            if (sheets.Length == 1 && object.ReferenceEquals(sheets[0], this))
                            {
                                if (cr.ColumnFrom == 0 && cr.ColumnTo == book.MaxColumns - 1)
                                {
                                    // rows to repeat
                                    rowFrom = cr.RowFrom;
                                    rowTo = cr.RowTo;
                                }
                                if (cr.RowFrom == 0 && cr.RowTo == book.MaxRows - 1)
                                {
                                    // columns to repeat
                                    colFrom = cr.ColumnFrom;
                                    colTo = cr.ColumnTo;
                                }
                                any = true;
                            }
                        }
                    }
                }
            }
            return any;
        }

        /// <summary>
        /// Sets the range references to be repeated at the top and/or left of every printed page in this sheet.
        /// If no row or column values specified, existing range is removed.
        /// </summary>
        /// <param name="rowFrom">Specifies the zero-base index of the first row to be repeated on each printed page.</param>
        /// <param name="rowTo">Specifies the zero-base index of the last row to be repeated on each printed page.</param>
        /// <param name="colFrom">Specifies the zero-base index of the first column to be repeated on each printed page.</param>
        /// <param name="colTo">Specifies the zero-base index of the last column to be repeated on each printed page.</param>
        public void SetRangeToRepeat(int rowFrom, int rowTo, int colFrom, int colTo)
        {
            C1XLBook book = this.Book;
            if (book == null) return;

            int num;
            if (rowTo < rowFrom)
            {
                num = rowTo; rowTo = rowFrom; rowFrom = num;
            }
            int num2;
            if (colTo < colFrom)
            {
                num2 = colTo; colTo = colFrom; colFrom = num2;
            }

            int rF, rT, cF, cT;
            if (GetRangeToRepeat(out rF, out rT, out cF, out cT))
            {
                if (rF == rowFrom && rT == rowTo && cF == colFrom && cT == colTo)
                {
                    // the same range, no need to do anything
                    return;
                }
                RemovePrintTitles(); // remove old named range
            }

            List<XLCellRange> cr = new List<XLCellRange>();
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
                XLNamedRange nr = new XLNamedRange(book, "Print_Titles", cr.ToArray());
                nr.TabSheet = 1 + book.Sheets.IndexOf(this);
                book.NamedRanges.Add(nr);
            }
        }

        private void RemovePrintTitles()
        {
            // local method to remove print titles
            C1XLBook book = this.Book;
            foreach (XLNamedRange nr in book.NamedRanges)
            {
                if (nr.IsBuiltInName && nr._builtInName == 7) // print titles
                {
                    foreach (XLCellRange cr in nr.CellRanges)
                    {
                        XLSheet[] sheets = cr.Sheets;
                        if (sheets.Length == 1 && object.ReferenceEquals(sheets[0], this))
                        {
                            book.NamedRanges.Remove(nr);
                            return;
                        }
                    }
                }
            }
        }

        #endregion

        #region ** implementation
        private static char[] _badSheetNameChars = new char[] { ':', '*', '?', '\\', '/', '[', ']' };

        internal bool HasDrawingEx
        {
            get
            {
                return DrawingExCount > 0;
            }
        }

        internal int DrawingExCount
        {
            get
            {
                int count = 0;
                count += this.PrintSettings.DrawingExCount;
                return count;
            }
        }

        internal static string NewSheetName(C1XLBook book)
        {
            int count = book.Sheets.Count;
            while (true)
            {
                string text = string.Format("Sheet{0}", new object[] { (int)(count + 1) });
                if (!book.Sheets.Contains(text))
                {
                    return text;
                }
                count++;
            }
        }

        internal bool IsWorkSheet
        {
            get { return _sheetType == (byte)0; }
        }

        internal string Code
        {
            get;
            set;
        }

        internal StreamType GetStreamType(Stream stream)
        {
            // seek for this sheet
            stream.Position = (long)_offset;

            // start reading at this past begin-of-file
            BiffReader reader = new BiffReader(stream);
            reader.Read();
            if (reader.Code == BiffCode.BOF)
            {
                // found begin-of-file, properly parsed, 
                // decode and check type
                BiffRecordBOF bof = new BiffRecordBOF(reader);
                if (bof.IsExcel97)
                {
                    return bof.StreamType;
                }
            }

            // no valid type found
            return 0; // unknown/invalid
        }

        // load sheet from an open stream
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        internal void Load(Stream stream)
        {
            bool hasPanes = false;
            _opaqueTable = null;

            // seek for this sheet
            stream.Position = (long)_offset;

            // start reading at this sheet's begin of file
            BiffReader reader = new BiffReader(stream);
            reader.Read();
            if (reader.Code != BiffCode.BOF)
            {
                C1XLBook.Throw(Strings.InvalidFileFormat);
            }

            // decode begin-of-file
            BiffRecordBOF bof = new BiffRecordBOF(reader);
            if (!bof.IsExcel97 || bof.StreamType != StreamType.SHEET)
            {
                C1XLBook.Throw(Strings.InvalidFileFormat);
            }

            // read sheet data
            while (true)
            {
                // read next record and decode it
                reader.Read();
                if (reader.Code == BiffCode.EOF) { break; }
                switch (reader.Code)
                {
                    case BiffCode.DEFROWHEIGHT: // 0x225
                        _defRowHeightFlags = reader.ReadUInt16();
                        _defRowHeight = reader.ReadUInt16();
                        break;

                    case BiffCode.DEFCOLWIDTH: // 0x55
                        _defColWidth = (ushort)Math.Round(reader.ReadUInt16() * CHAR_WIDTH * 1.15f);
                        break;

                    case BiffCode.STANDARDWIDTH: // 0x99
                        _defColWidth = reader.ReadUInt16();
                        break;

                    case BiffCode.COLINFO: // 0x7D
                        Columns.Load(reader);
                        break;

                    case BiffCode.ROWINFO: // 0x208
                        Rows.Load(reader);
                        break;

                    case BiffCode.BLANK: // 0x0201
                    case BiffCode.NUMBER: // 0x0203
                    case BiffCode.LABELSST: // 0xFD
                    case BiffCode.LABEL: // 0x204
                    case BiffCode.BOOLERR: // 0x205
                    case BiffCode.RK: // 0x27E
                    case BiffCode.FORMULA: // 0x06
                    case BiffCode.MULRK:
                    case BiffCode.MULBLANK:
                        XLCell.Read(this, reader);
                        break;

                    case BiffCode.SELECTION: // 0x1D
                        reader.ReadByte(); // pane
                        reader.ReadUInt16(); // rwAct
                        reader.ReadUInt16(); // colAct
                        int iAct = reader.ReadUInt16(); // irefAct
                        int crefSel = reader.ReadUInt16();

                        _selected.Clear();
                        for (int i = 0; i < crefSel; i++)
                        {
                            XLCellRange cr = new XLCellRange(this,
                                (int)reader.ReadUInt16(), (int)reader.ReadUInt16(),
                                (int)reader.ReadByte(), (int)reader.ReadByte());
                            _selected.Add(cr);
                        }
                        _selected.ActiveIndex = iAct;
                        break;

                    case BiffCode.MERGEDCELLS: // 0xE5
                        int count = reader.ReadUInt16();
                        for (int i = 0; i < count; i++)
                        {
                            XLCellRange cr = new XLCellRange(
                                (int)reader.ReadUInt16(), (int)reader.ReadUInt16(),
                                (int)reader.ReadUInt16(), (int)reader.ReadUInt16());
                            _merged.Add(cr);
                        }
                        break;

                    case BiffCode.HLINK: // 0x1B8
                        XLHyperlink hyperlink = new XLHyperlink(reader);
                        int linkRowFirst = Math.Max(0, (int)hyperlink._rowFirst);
                        int linkRowLast = Math.Min((int)hyperlink._rowLast, Book.MaxRows - 1);
                        int linkColFirst = Math.Max(0, (int)hyperlink._colFirst);
                        int linkColLast = Math.Min((int)hyperlink._colLast, Book.MaxColumns - 1);
                        for (int r = linkRowFirst; r <= linkRowLast; r++)
                        {
                            for (int c = linkColFirst; c <= linkColLast; c++)
                            {
                                this[r, c]._link = hyperlink._link;
                            }
                        }
                        break;

                    case BiffCode.PROTECT: // 0x12
                        Locked = reader.ReadInt16() != 0;
                        break;

                    case BiffCode.WINDOW2: // 0x23E
                        short windowFlags = reader.ReadInt16();
                        if ((windowFlags & (short)WindowSheetFlags.Selected) != 0)
                        {
                            Book.Sheets.SelectedIndex = Book.Sheets.IndexOf(this);
                        }
                        _hideGridLines = (windowFlags & (short)WindowSheetFlags.ShowGridLines) == 0;
                        _hideHeaders = (windowFlags & (short)WindowSheetFlags.ShowHeaders) == 0;
                        _hideZeros = (windowFlags & (short)WindowSheetFlags.ShowZeros) == 0;
                        hasPanes = (windowFlags & (short)WindowSheetFlags.FreezePanes) != 0;
                        reader.ReadInt16(); // top row
                        reader.ReadInt16(); // left column
                        _gridColor = reader.ReadInt16();
                        break;

                    case BiffCode.SCL: // 0xA0
                        Scale = 100 * reader.ReadInt16() / reader.ReadInt16();
                        break;

                    case BiffCode.PANE: // 0x41
                        if (hasPanes)
                        {
                            Columns.Frozen = reader.ReadInt16();
                            Rows.Frozen = reader.ReadInt16();
                        }
                        break;

                    case BiffCode.SHEETEXT: // 0x862
                        reader.ReadInt16(); // record type
                        reader.ReadInt16(); // flags
                        reader.ReadBytes(8);
                        reader.ReadInt32();
                        short tabColorIndex = (short)(0x7F & reader.ReadInt32());
                        _tabColor = tabColorIndex != 0x7F
                            ? XLStyle.ColorFromIndex(tabColorIndex)
                            : Color.FromArgb(0, 255, 255, 255);
                        break;

                    case BiffCode.GUTS: // 0x80
                        _leftRowGutter = reader.ReadUInt16();
                        _topColumnGutter = reader.ReadUInt16();
                        reader.ReadUInt16(); // row levels
                        reader.ReadUInt16(); // column levels
                        break;

                    case BiffCode.CONDFMT: // 0x1B0
                    case BiffCode.CF: // 0x1B1
                        ConditionalFormattings.Load(reader);
                        break;

                    case BiffCode.HORIZONTALPAGEBREAK: // 0x1B
                        {
                            int breaks = reader.ReadInt16();
                            for (int i = 0; i < breaks; i++)
                            {
                                int index = reader.ReadInt16() - 1;
                                reader.ReadInt16();
                                reader.ReadInt16();
                                if (index > 0)
                                {
                                    while (Rows.Count <= index)
                                    {
                                        Rows.Add();
                                    }
                                    Rows[index].PageBreak = true;
                                }
                            }
                        }
                        break;

                    case BiffCode.VERTICALPAGEBREAK: // 0x1A
                        {
                            int breaks = reader.ReadInt16();
                            for (int i = 0; i < breaks; i++)
                            {
                                int index = reader.ReadInt16() - 1;
                                reader.ReadInt16();
                                reader.ReadInt16();
                                if (index > 0)
                                {
                                    while (Columns.Count <= index)
                                    {
                                        Columns.Add();
                                    }
                                    Columns[index].PageBreak = true;
                                }
                            }
                        }
                        break;

                    case BiffCode.FILTERMODE:  // 0x9B
                    case BiffCode.AUTOFILTERINFO: // 0x9D
                    case BiffCode.AUTOFILTER: // 0x9E
                    case BiffCode.QUICKTIP: // 0x800
                    case BiffCode.UNK_DB_SHEET_1: // 0xD3
                    case BiffCode.UNK_DB_SHEET_2: // 0xD4
                    case BiffCode.MSODRAWINGGROUP: // 0xEB
                    case BiffCode.MSODRAWING: // 0xEC
                    case BiffCode.MSODRAWINGSELECTION: // 0xED
                    case BiffCode.UNK_DB_SHEET_3:
                    case BiffCode.UNK_DB_SHEET_4: // 0x802
                    case BiffCode.UNK_DB_SHEET_5: // 0x803
                    case BiffCode.UNK_DB_SHEET_6: // 0x804
                    case BiffCode.UNK_4: // 0x805
                    case BiffCode.UNK_DB_SHEET_7: // 0x806
                    case BiffCode.UNK_DB_SHEET_8: // 0x807
                    case BiffCode.UNK_DB_SHEET_9: // 0x80A
                    case BiffCode.OBJ: // 0x5D
                    case BiffCode.UNK_XML_SHEET_1: // 0x871
                    case BiffCode.UNK_XML_SHEET_2: // 0x872
                    case BiffCode.MSODRAWINGEX:
                    case BiffCode.UNK_XML_SHEET_3: // 0x874
                    case BiffCode.UNK_XML_SHEET_4: // 0x875
                    case BiffCode.UNK_XML_SHEET_STYLE: // 0x877
                    case BiffCode.SCENPROTECT: // 0xDD
                    case BiffCode.OBJECTPROTECT: // 0x63
                    case BiffCode.IMDATA: // 0x7F
                    case BiffCode.QUERYTABLE: // 0x878
                    case BiffCode.PASSWORD: // 0x13
                    case BiffCode.NOTE: // 0x1C
                        if (_opaqueTable == null)
                        {
                            _opaqueTable = new OpaqueRecordList();
                        }
                        _opaqueTable.Read(reader);
                        break;

                    case BiffCode.TXO: // 0x1B6
                        if (_opaqueTable == null)
                        {
                            _opaqueTable = new OpaqueRecordList();
                        }
                        _opaqueTable.Read(reader, 2);
                        if (reader.PeekCode() == BiffCode.CONTINUE)
                        {
                            // 3 more records
                            for (int i = 0; i < 3; i++)
                            {
                                reader.Read();
                                BiffCode code = reader.Code;
                                byte[] buffer = reader.CopyBuffer();
                                if (code == BiffCode.CONTINUE)
                                {
                                    code = BiffCode.MSODRAWING;
                                }
                                this._opaqueTable.Add(new OpaqueRecord(code, buffer));
                            }
                        }
                        break;

                    case BiffCode.WSBOOL: // 0x81
                    case BiffCode.SETUP: // 0xA1
                    case BiffCode.LEFTMARGIN: // 0x26
                    case BiffCode.RIGHTMARGIN: // 0x27
                    case BiffCode.TOPMARGIN: // 0x28
                    case BiffCode.BOTTOMMARGIN: // 0x29
                    case BiffCode.PRINTHEADERS: // 0x2A
                    case BiffCode.PRINTGRIDLINES: // 0x2B
                    case BiffCode.HCENTER: // 0x83
                    case BiffCode.VCENTER: // 0x84
                    case BiffCode.HEADER: // 0x14
                    case BiffCode.FOOTER: // 0x15
                    case BiffCode.HEADERFOOTER: // 0x89C
                        PrintSettings.Read(reader);
                        break;
                    case BiffCode.BOF:
                        while (true)
                        {
                            reader.Read();
                            if (reader.Code == BiffCode.EOF) { break; }
                        }
                        break;

                    default:
                        break;
                }
            }

            // opaque analise
            this.OpaqueAnalyze();
        }

        internal void OpaqueAnalyze()
        {
            // analyze opaque records
            if (_book != null && !_book.OpaqueCopy)
            {
                if (_opaqueTable != null && _opaqueTable.Count > 0)
                {
                    OpaqueParser parser = new OpaqueParser(_opaqueTable, this);
                    parser.Parse();
                }
            }
        }

        internal void OpaqueCreate()
        {
            if (_opaqueTable == null)
            {
                _opaqueTable = new OpaqueRecordList();
            }
            // create opaque records
            if (_book != null && !_book.OpaqueCopy)
            {
                OpaqueCreator creator = new OpaqueCreator(_opaqueTable, this);
                creator.Create();
                if (_opaqueTable.Count == 0)
                {
                    _opaqueTable = null;
                }
            }
        }

        // save sheet catalog bytes (appears after the smallest biff)
        internal void SaveCatalog(BiffWriter bw)
        {
            // sheet catalog
            bw.Open(BiffCode.BOUNDSHEET);
            bw.Write(_offset);
            bw.Write(_hidden);
            bw.Write(_sheetType);
            bw.WriteShortString(_name);
            bw.Close();
        }

        // save sheet data
        internal void Save(Stream stream)
        {
            // save sheet starting offset 
            _offset = (uint)stream.Position;

            // create biff writer for sheet data
            BiffWriter bw = new BiffWriter(stream);

            // save BOF (begin of file)
            BiffRecordBOF bof = new BiffRecordBOF(StreamType.SHEET);
            bof.Save(bw);

            bw.Open(BiffCode.CALCMODE);
            bw.Write((short)Book.CalculationMode);
            bw.Close();

            if (_printSettings != null)
            {
                if (PrintSettings.PrintHeaders)
                {
                    bw.Open(BiffCode.PRINTHEADERS);
                    bw.Write((short)1);
                    bw.Close();
                }

                if (PrintSettings.PrintGridlines)
                {
                    bw.Open(BiffCode.PRINTGRIDLINES);
                    bw.Write((short)1);
                    bw.Close();
                }
            }

            // default heights
            bw.Open(BiffCode.DEFROWHEIGHT);
            bw.Write((ushort)(_defRowHeightFlags & 0x0FFF)); // clear row height with custom default flag
            bw.Write((ushort)_defRowHeight);
            bw.Close();

            // save print settings
            if (_printSettings != null)
            {
                PrintSettings.Write(bw);
            }

            int count;
            int i;

            // save page breaks
            count = 0; // count horz page breaks
            for (i = 0; i < Rows.Count; i++)
                if (Rows[i].PageBreak)
                    count++;
            if (count > 0)
            {
                bw.Open(BiffCode.HORIZONTALPAGEBREAK);
                bw.Write((short)count);
                for (i = 0; i < Rows.Count; i++)
                {
                    if (Rows[i].PageBreak)
                    {
                        bw.Write((short)(i + 1));
                        bw.Write((short)0);
                        bw.Write((short)0xFF);
                    }
                }
                bw.Close();
            }
            count = 0; // count vert page breaks
            for (i = 0; i < Columns.Count; i++)
                if (Columns[i].PageBreak)
                    count++;
            if (count > 0)
            {
                bw.Open(BiffCode.VERTICALPAGEBREAK);
                bw.Write((short)count);
                for (i = 0; i < Columns.Count; i++)
                {
                    if (Columns[i].PageBreak)
                    {
                        bw.Write((short)(i + 1));
                        bw.Write((short)0);
                        bw.Write((short)-1);
                    }
                }
                bw.Close();
            }

            // locks
            if (Locked)
            {
                bw.Open(BiffCode.PROTECT);
                bw.Write((short)1);
                bw.Close();
                bw.Open(BiffCode.OBJECTPROTECT);
                bw.Write((short)1);
                bw.Close();
                bw.Open(BiffCode.SCENPROTECT);
                bw.Write((short)1);
                bw.Close();
            }

            bw.Open(BiffCode.DEFCOLWIDTH);
            bw.Write((ushort)Math.Round(_defColWidth / CHAR_WIDTH / 1.15f));
            bw.Close();

            bw.Open(BiffCode.STANDARDWIDTH);
            bw.Write(_defColWidth);
            bw.Close();

            this.Columns.Save(bw);

            // dimensions
            int rowTotal = Rows.Count, colTotal = Columns.Count;
            foreach (XLCellRange cr in this._merged)
            {
                rowTotal = Math.Max(rowTotal, cr.RowTo + 1);
                colTotal = Math.Max(colTotal, cr.ColumnTo + 1);
            }
            bw.Open(BiffCode.DIMENSIONS);
            bw.Write(0); // top row
            bw.Write((int)rowTotal); // last row + 1
            bw.Write((short)0); // left column
            bw.Write((short)colTotal); // last column + 1
            bw.Write((short)0); // unused
            bw.Close();

            this.Rows.Save(bw);

            // save cells (from left to right, top to bottom)
            for (int r = 0; r < Rows.Count; r++)
            {
                int c = 0;
                while (c < _cols.Count)
                {
                    c += XLCell.WriteRecord(this, bw, r, c);
                }
            }

            XLSheet.WindowSheetFlags flags = _defaultSheetFlags;
            if (this.Book.Sheets.IndexOf(this) == this.Book.Sheets.SelectedIndex)
            {
                flags |= WindowSheetFlags.Selected | WindowSheetFlags.Displayed;
            }
            if (_hideGridLines) flags &= ~WindowSheetFlags.ShowGridLines;
            if (_hideHeaders) flags &= ~WindowSheetFlags.ShowHeaders;
            if (_hideZeros) flags &= ~WindowSheetFlags.ShowZeros;
            if ((this.Rows.Frozen > 0) || (this.Columns.Frozen > 0))
            {
                flags |= XLSheet.WindowSheetFlags.FreezePanes;
                flags |= XLSheet.WindowSheetFlags.RemoveSplits;
            }
            if (_gridColor != 0) flags &= ~XLSheet.WindowSheetFlags.AutoGridColor;
            int row = this.Rows.Frozen;
            int col = this.Columns.Frozen;
            int left = this.TopRow;
            int right = this.LeftColumn;

            bw.Open(BiffCode.WINDOW2);
            bw.Write((short)flags);
            if ((row < left) || (col < right))
            {
                bw.Write((short)row);
                bw.Write((short)col);
            }
            else
            {
                bw.Write((short)0);
                bw.Write((short)0);
            }
            bw.Write(_gridColor);
            bw.Write((short)0);
            bw.Write((short)0);
            bw.Write((short)0);
            bw.Write((int)0);
            bw.Close();

            // scale
            if (_scale != 100)
            {
                bw.Open(BiffCode.SCL);
                int gcd = CalculateGcd(_scale, 100);
                bw.Write((short)(_scale / gcd));
                bw.Write((short)(100 / gcd));
                bw.Close();
            }

            // panes
            if ((this.Rows.Frozen > 0) || (this.Columns.Frozen > 0))
            {
                bw.Open(BiffCode.PANE);
                byte paneIndex = (byte)this.PaneIndex;
                bw.Write((short)col);
                bw.Write((short)row);
                bw.Write((short)left);
                bw.Write((short)right);
                bw.Write((byte)paneIndex);
                bw.Write((byte)0);
                bw.Close();
            }

            // store sheet tab color
            if (!XLStyle.IsEmpty(_tabColor))
            {
                bw.Open(BiffCode.SHEETEXT);
                bw.Write((short)0x862);
                bw.Write((short)0);
                bw.Write((int)0);
                bw.Write((int)0);
                bw.Write((int)20);
                bw.Write(!XLStyle.IsTransparent(_tabColor) ? (int)XLStyle.IndexFromColor(_tabColor) : 127); // default
                bw.Close();
            }

            // selection
            bw.Open(BiffCode.SELECTION);
            bw.Write((byte)3); // active pane
            int iAct = _selected.ActiveIndex;
            XLCellRange act = _selected.Count > 0 ? _selected[iAct] : new XLCellRange(this, "A1");
            int crefs = _selected.Count > 0 ? _selected.Count : 1;
            bw.Write((ushort)act.RowFrom);
            bw.Write((ushort)act.ColumnFrom);
            bw.Write((short)iAct);
            bw.Write((short)crefs);
            for (i = 0; i < crefs; i++)
            {
                XLCellRange cr = _selected.Count > 0 ? _selected[i] : act;
                bw.Write((ushort)cr.RowFrom);
                bw.Write((ushort)cr.RowTo);
                bw.Write((byte)cr.ColumnFrom);
                bw.Write((byte)cr.ColumnTo);
            }
            bw.Close();

            // merged cells
            if ((this._merged != null) && (_merged.Count > 0))
            {
                int k = 0;
                int n = _merged.Count;
                while (n > 0)
                {
                    int amount = Math.Min(n, 1024);
                    bw.Open(BiffCode.MERGEDCELLS);
                    bw.Write((short)amount);
                    for (i = k; i < k + amount; i++)
                    {
                        XLCellRange cr = _merged[i];
                        bw.Write((short)cr.RowFrom);
                        bw.Write((short)cr.RowTo);
                        bw.Write((short)cr.ColumnFrom);
                        bw.Write((short)cr.ColumnTo);
                    }
                    bw.Close();
                    n -= amount;
                    k += amount;
                }
            }

            // outlines
            bw.Open(BiffCode.GUTS);
            int maxRowLevel = RowMaxLevel;
            int maxColLevel = ColumnMaxLevel;
            bw.Write((ushort)(maxRowLevel > 0 ? (_leftRowGutter == 0 ? 41 : _leftRowGutter) : 0)); // we need to set the width of the left row gutter
            bw.Write((ushort)(maxColLevel > 0 ? (_topColumnGutter == 0 ? 41 : _topColumnGutter) : 0)); // we need to set the height of the top column gutter
            bw.Write((ushort)(maxRowLevel > 0 ? maxRowLevel + 1 : 0));
            bw.Write((ushort)(maxColLevel > 0 ? maxColLevel + 1 : 0));
            bw.Close();

            // conditional formattings
            ConditionalFormattings.Save(bw);

            // opaque stuff
            this.OpaqueCreate();
            if (this._opaqueTable != null)
            {
                // at this point, the opaque records should be well-defined
                // - so just dump them into the output stream, and go on
                _opaqueTable.Save(bw);
            }

            // close sheet data
            bw.Open(BiffCode.EOF);
            bw.Close();
        }

        internal int GetRowHeight(int row)
        {
            int height = 0;
            for (int r = 0; r < row; r++)
            {
                int h = r < this._rows.Count ? this._rows[r].Height : -1;
                if (h == -1)
                {
                    h = this.DefaultRowHeight;
                }
                height += h;
            }
            return height;
        }

        internal int GetColumnWidth(int col)
        {
            int width = 0;
            for (int c = 0; c < col; c++)
            {
                int w = c < this._cols.Count ? this._cols[c].Width : -1;
                if (w == -1)
                {
                    w = this.DefaultColumnWidth;
                }
                width += w;
            }
            return width;
        }

        internal int GetRowForHeight(int height)
        {
            return GetRowForHeight(0, height);
        }

        internal int GetRowForHeight(int row, int height)
        {
            int delta;
            return GetRowForHeight(0, height, out delta);
        }

        internal int GetRowForHeight(int row, int height, out int delta)
        {
            int y = 0;
            int max = _book != null ? _book.MaxRows - 1 : 32767;
            int r = row;
            while (true)
            {
                int h = r < this._rows.Count ? this._rows[r].Height : -1;
                if (h == -1)
                {
                    h = this.DefaultRowHeight;
                }
                y += h;
                if (r == max)
                {
                    delta = 0;
                    return r;
                }
                if (y >= height)
                {
                    if (y == height)
                    {
                        delta = 0;
                        return r + 1;
                    }
                    delta = (height - y) + h;
                    return r;
                }
                r++;
            }
        }

        internal int GetColumnForWidth(int width)
        {
            return GetColumnForWidth(0, width);
        }

        internal int GetColumnForWidth(int col, int width)
        {
            int delta;
            return GetColumnForWidth(0, width, out delta);
        }

        internal int GetColumnForWidth(int col, int width, out int delta)
        {
            int x = 0;
            int max = _book != null ? _book.MaxColumns - 1 : 32767;
            int c = col;
            while (true)
            {
                int w = c < this._cols.Count ? this._cols[c].Width : -1;
                if (w == -1)
                {
                    w = this.DefaultColumnWidth;
                }
                x += w;
                if (c == max)
                {
                    delta = 0;
                    return c;
                }
                if (x >= width)
                {
                    if (x == width)
                    {
                        delta = 0;
                        return c + 1;
                    }
                    delta = (width - x) + w;
                    return c;
                }
                c++;
            }
        }

        internal ushort GetFromDeltaX(int col, int dx)
        {
            int w = -1;
            if (col < this.Columns.Count)
                w = this.Columns[col].Width;
            if (w == -1)
            {
                w = DefaultColumnWidth;
            }
            return (ushort)Math.Round(dx * (float)w / 1024.0f + 0.5f);
        }

        internal ushort GetFromDeltaY(int row, int dy)
        {
            int h = -1;
            if (row < this.Rows.Count)
                h = this.Rows[row].Height;
            if (h == -1)
            {
                h = DefaultRowHeight;
            }
            return (ushort)Math.Round(dy * (float)h / 256.0f + 0.5f);
        }

        internal ushort GetToDeltaX(int col, int dx)
        {
            int w = -1;
            if (col < this.Columns.Count)
                w = this.Columns[col].Width;
            if (w == -1)
            {
                w = DefaultColumnWidth;
            }
            return (ushort)Math.Round((dx - 0.5f) * 1024.0f / w);
        }

        internal ushort GetToDeltaY(int row, int dy)
        {
            int h = -1;
            if (row < this.Rows.Count)
                h = this.Rows[row].Height;
            if (h == -1)
            {
                h = DefaultRowHeight;
            }
            return (ushort)Math.Round((dy - 0.5f) * 256.0f / h);
        }

        // Binary Euclidean Algorithm
        internal static int CalculateGcd(int a, int b)
        {
            // Special-case invalid or fun inputs
            int res = 0;
            int shift = 0;
            int shiftA = 0;
            int shiftB = 0;
            a = Math.Abs(a);
            b = Math.Abs(b);
            if (a == 0 | b == 0)
            {
                return a + b;
            }

            // Strip out powers of two
            shift = 1;
            shiftA = 1;
            shiftB = 0;
            while (2 * (a / 2) == a)
            {
                a /= 2;
                shift *= 2;
            }
            while (2 * (b / 2) == b)
            {
                b /= 2;
                shiftA *= 2;
            }

            shiftB = shiftA;
            if (shiftB > shift) shiftB = shift;
            while (a != b)
            {
                // Sort
                if (a > b)
                {
                    a -= b;
                }
                else
                {
                    b -= a;
                    res = b;
                    b = a;
                    a = res;
                }

                // Strip out powers of two
                do
                {
                    a /= 2;
                } while (2 * (a / 2) == a);
            }
            res = a * shiftB;
            return res;
        }

        internal PaneIndexEnum PaneIndex
        {
            get
            {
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
            int r = this.TopRow;
            int c = this.LeftColumn;
            if (r > 0 && c == 0) // freeze vertical
            {
                if (row >= r)
                {
                    return PaneEnum.BottomLeft;
                }
                return PaneEnum.TopLeft;
            }
            if (r == 0 && c > 0) // freeze horizontal
            {
                if (col >= c)
                {
                    return PaneEnum.TopRight;
                }
                return PaneEnum.TopLeft;
            }
            if (r > 0 && c > 0) // freeze both ways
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
            return PaneEnum.TopLeft; // no splits, default to top left pane
        }

        internal PaneEnum GetPane(XLCellRange cr)
        {
            PaneEnum pane = this.GetPane(cr.RowTo, cr.ColumnTo);
            return pane;
        }

        internal int TopRow
        {
            get
            {
                int hidden = 0;
                int result = this.Rows.Frozen;
                for (int i = 0; i < this.Rows.Frozen; i++)
                {
                    if (_rows[i] != null && !_rows[i].Visible)
                        hidden++;
                }
                if (result >0 && hidden == result)
                    result++;
                return result;
            }
        }

        internal int LeftColumn
        {
            get
            {
                int hidden = 0;
                int result = this.Columns.Frozen;
                for (int i = 0; i < this.Columns.Frozen; i++)
                {
                    if (_cols[i] != null && !_cols[i].Visible)
                        hidden++;
                }
                if (result > 0 && hidden == result)
                    result++;
                return result;
            }
        }

        #endregion

        #region ** fields

        internal C1XLBook _book;
        internal XLRowCollection _rows;
        internal XLColumnCollection _cols;
        internal XLCellRangeCollection _merged;
        internal XLPrintSettings _printSettings;
        internal XLCellRangeCollection _selected;

        internal byte _hidden; // sheet visibility: visible, hidden, very hidden
        internal int _scale; // scale (zoom) factor
        internal byte _sheetType; // worksheet, macro, chart

        internal const int CHAR_WIDTH = 256;

        internal string _name; // tab name
        internal ushort
              _defRowHeight = 300;            // ushort[!] default row height in twips
        internal ushort
            _defRowHeightFlags;             // >= 0, bit mask
                                            // flagUnsynced         == 1, Defined row height not synchronized with custom row heights
                                            // flagHideEmptyRows    == 2, Hide rows with empty height
                                            // flagCustomRowHeight  == 4, Default row height is custom
                                            // clear this if resetting the default row height to null
        internal ushort
            _defColWidth;                   // ushort[!] default column width

        internal bool _locked;              // true if worksheet locked (protected)
        internal bool _hideZeros;           // hide zero values
        internal bool _hideHeaders;         // hide row and column headers
        internal bool _hideGridLines;       // hide gridlines
        internal short _gridColor;          // color of gridlines, index, 64==auto
        internal Color _tabColor;           // sheet tab color or transparent for no color

        internal OpaqueRecordList _opaqueTable;

        // special row and columns
        internal int _leftRowGutter;             // left row gutter for outline, in pixels
        internal int _topColumnGutter;           // top column gutter for outline, in pixels

        internal uint _offset; // offset for this worksheet in file
        internal XLCommentCollection _comments; // comments of the sheet
        internal SharedFormulaCollection _sharedFormulas; // table of shared formulas
        internal TableFormulaCollection _tableFormulas; // table of tables formulas
        internal ShapeCollection _shapes;

        // xls stuff
        internal static WindowSheetFlags _defaultSheetFlags = WindowSheetFlags.ShowGridLines | WindowSheetFlags.ShowHeaders | WindowSheetFlags.ShowZeros | WindowSheetFlags.AutoGridColor | WindowSheetFlags.ShowOutline;

        #endregion

        internal enum PaneEnum : byte
        {
            TopLeft = 0,
            TopRight = 1,
            BottomLeft = 2,
            BottomRight = 3,
        }

        internal enum PaneIndexEnum : byte
        {
            TwoSplit = 0, // 0 = top left, 1 = right, 2 = bottom left, 3 = bottom right
            VertSplit = 1, // 0 = left, 1 = right
            HorizSplit = 2, // 0 = top, 1 = bottom
            NoSplit = 3, // na
        }

        [Flags]
        internal enum WindowSheetFlags : short
        {
            ShowFormulas = 0x0001,
            ShowGridLines = 0x0002,
            ShowHeaders = 0x0004,
            FreezePanes = 0x0008,
            ShowZeros = 0x0010,
            AutoGridColor = 0x0020,
            RightToLeft = 0x0040,
            ShowOutline = 0x0080,
            RemoveSplits = 0x0100,
            Selected = 0x0200,
            Displayed = 0x0400,
            ShowPageBreaks = 0x0800,
        }
    }
}
