using System;
using System.Collections.Generic;
using System.Text;
#if FRAMEWORK35 && !CLOUD
using System.Linq;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Excel
#else
namespace C1.ZenraFen
#endif
{
    /// <summary>
    /// Simulates a range of cells, either within a single worksheet or 
    /// across multiple sheets of a <b>C1XLBook</b>.
    /// </summary>
    public class XLCellRange : ICloneable
    {
        C1XLBook _book;
        XLReferenceType _rowFromRef;
        XLReferenceType _colFromRef;
        XLReferenceType _rowToRef;
        XLReferenceType _colToRef;
        int _sheetFrom;
        int _sheetTo;
        int _rowFrom;
        int _colFrom;
        int _rowTo;
        int _colTo;
        XLRangeType _rangeType;
        int[] _parameters;
        short _extSheetIndex = -1;

        /// <summary>
        /// Creates an empty instance of <see cref="XLCellRange"/> class.
        /// </summary>
        public XLCellRange()
        {
            _rowFromRef = _colFromRef =
                _rowToRef = _colToRef = XLReferenceType.Relative;
            _sheetFrom = _sheetTo = -1;
            _rowFrom = 0;
            _rowTo = -1;
            _colFrom = 0;
            _colTo = -1;
        }
        /// <summary>
        /// Creates an instance of <see cref="XLCellRange"/> class.
        /// </summary>
        /// <param name="rowFrom">Index of the first row in the range.</param>
        /// <param name="rowTo">Index of the last row in the range.</param>
        /// <param name="colFrom">Index of the first column in the range.</param>
        /// <param name="colTo">Index of the last column in the range.</param>
        public XLCellRange(int rowFrom, int rowTo, int colFrom, int colTo)
            : this(0, -1,
            rowFrom, rowTo, colFrom, colTo,
            XLReferenceType.RowColAbsolute, XLReferenceType.RowColAbsolute,
            XLReferenceType.RowColAbsolute, XLReferenceType.RowColAbsolute)
        {
        }

        /// <summary>
        /// Creates an instance of <see cref="XLCellRange"/> class.
        /// </summary>
        /// <param name="sheet">Instance of the <see cref="XLSheet"/> object.</param>
        /// <param name="rowFrom">Index of the first row in the range.</param>
        /// <param name="rowTo">Index of the last row in the range.</param>
        /// <param name="colFrom">Index of the first column in the range.</param>
        /// <param name="colTo">Index of the last column in the range.</param>
        public XLCellRange(XLSheet sheet, int rowFrom, int rowTo, int colFrom, int colTo)
            : this(sheet, rowFrom, rowTo, colFrom, colTo,
            XLReferenceType.RowColAbsolute, XLReferenceType.RowColAbsolute,
            XLReferenceType.RowColAbsolute, XLReferenceType.RowColAbsolute)
        {
        }

		/// <summary>
		/// Creates an instance of <see cref="XLCellRange"/> class.
		/// </summary>
		/// <param name="sheet">Instance of the <see cref="XLSheet"/> object.</param>
		/// <param name="rowFrom">Index of the first row in the range.</param>
		/// <param name="rowTo">Index of the last row in the range.</param>
		/// <param name="colFrom">Index of the first column in the range.</param>
		/// <param name="colTo">Index of the last column in the range.</param>
		/// <param name="rowFromRef">Reference type to assign to the <see cref="RowFromRef"/></param>
		/// <param name="rowToRef">Reference type to assign to the <see cref="ColumnFromRef"/></param>
		/// <param name="colFromRef">Reference type to assign to the <see cref="RowToRef"/></param>
		/// <param name="colToRef">Reference type to assign to the <see cref="ColumnToRef"/></param>
        public XLCellRange(XLSheet sheet, int rowFrom, int rowTo, int colFrom, int colTo, XLReferenceType rowFromRef, XLReferenceType rowToRef, XLReferenceType colFromRef, XLReferenceType colToRef)
            : this(0, -1,
            rowFrom, rowTo, colFrom, colTo,
            rowFromRef, rowToRef, colFromRef, colToRef)
        {
            if (sheet == null) return;
            if (sheet.Book != null)
            {
                _book = sheet.Book;
                _sheetFrom = _sheetTo = _book.Sheets.IndexOf(sheet);
                if (_rowTo >= _book.MaxRows)
                    throw new ArgumentException(string.Format(Strings.TooManyRowsFmt, _book.MaxRows - 1));
                if (_colTo >= _book.MaxColumns)
                    throw new ArgumentException(string.Format(Strings.TooManyColsFmt, _book.MaxColumns - 1));
            }
            else _sheetFrom = _sheetTo = 0;
        }

		/// <summary>
		/// Creates an instance of <see cref="XLCellRange"/> class.
		/// </summary>
		/// <param name="ws">Instance of the <see cref="XLSheet"/> object.</param>
		/// <param name="row">Row index of the cell range.</param>
		/// <param name="col">Column index of the cell range.</param>
		/// <param name="rowRef">Reference type for both the row indicies.</param>
		/// <param name="colRef">Reference type for both the column indicies.</param>
        public XLCellRange(XLSheet ws, int row, int col, XLReferenceType rowRef, XLReferenceType colRef)
            : this(ws, row, row, col, col, rowRef, colRef, rowRef, colRef)
        {
        }

#if WINDOWS_UWP
        // The UWP workbook's named ranges (466's NamedRange.cs) make a range over sheets with relative references.
        internal XLCellRange(int sheetFrom, int sheetTo, int rowFrom, int rowTo, int colFrom, int colTo)
            : this(sheetFrom, sheetTo, rowFrom, rowTo, colFrom, colTo,
                XLReferenceType.Relative, XLReferenceType.Relative, XLReferenceType.Relative, XLReferenceType.Relative)
        {
        }
#endif
		/// <summary>
		/// Creates an instance of <see cref="XLCellRange"/> class.
		/// </summary>
		/// <param name="sheetFrom">Index of the first sheet in the range.</param>
		/// <param name="sheetTo">Index of the last sheet in the range.</param>
		/// <param name="rowFrom">Index of the first row in the range.</param>
		/// <param name="rowTo">Index of the last row in the range.</param>
		/// <param name="colFrom">Index of the first column in the range.</param>
		/// <param name="colTo">Index of the last column in the range.</param>
		/// <param name="rowFromRef">Reference type to use for the first row.</param>
		/// <param name="rowToRef">Reference type to use for the first column.</param>
		/// <param name="colFromRef">Reference type to use for the last row.</param>
		/// <param name="colToRef">Reference type to use for the last column.</param>
        public XLCellRange(int sheetFrom, int sheetTo, int rowFrom, int rowTo, int colFrom, int colTo,
            XLReferenceType rowFromRef, XLReferenceType rowToRef, XLReferenceType colFromRef, XLReferenceType colToRef)
        {
            if (rowFrom < 0 && colFrom < 0)
                throw new ArgumentException(Strings.NegativeStartIndexOfCellRange);
            if (sheetFrom > 32767 || sheetTo > 32767)
                throw new ArgumentException(Strings.MaxNoOfSheetsExceeded);
            _rowFromRef = rowFromRef;
            _colFromRef = rowToRef;
            _rowToRef = colFromRef;
            _colToRef = colToRef;

            _sheetFrom = sheetFrom;
            _sheetTo = sheetTo;
            _rowFrom = rowFrom;
            _rowTo = rowTo;
            _colFrom = colFrom;
            _colTo = colTo;
            Adjust();
        }

		/// <summary>
		/// Creates an instance of <see cref="XLCellRange"/> class.
		/// </summary>
		/// <param name="sheet">Instance of the <see cref="XLSheet"/> object.</param>
		/// <param name="reference">A string that represents the address of a range (either in A1 or in RC style; for example, A1:C5, Sheet1!A1:C5, R2C2:R5C5 or Sheet1!R2C2:R5C5).</param>
        public XLCellRange(XLSheet sheet, string reference)
            : this(sheet.Book, reference.IndexOf('!') != -1 ? reference : string.Format("{0}!{1}", sheet.Name, reference))
        {
        }

		/// <summary>
		/// Creates an instance of <see cref="XLCellRange"/> class.
		/// </summary>
		/// <param name="book">Instance of the <see cref="C1XLBook"/> object.</param>
		/// <param name="reference">A string that represents the address of a range (either in A1 or in RC style; for example, A1:C5, Sheet1!A1:C5, R2C2:R5C5 or Sheet1!R2C2:R5C5).</param>
        public XLCellRange(C1XLBook book, string reference)
            : this()
        {
            _book = book;

            string rs = reference.Trim();
            if (rs.StartsWith("INDIRECT(") && rs.EndsWith(")"))
            {
                rs = rs.Substring(9, rs.Length - 10);
                _rangeType = XLRangeType.Indirect;
            }
            else if (rs.StartsWith("OFFSET(") && rs.EndsWith(")"))
            {
                rs = rs.Substring(7, rs.Length - 8);
                _rangeType = XLRangeType.Offset;

                List<int> ps = new List<int>();
                string[] ss = rs.Split(new char[]{','});
                for (int i = 1; i < ss.Length; i++)
                {
                    int n;
                    if (int.TryParse(ss[i], out n)) ps.Add(n);
                }
                
                _parameters = ps.ToArray();
                rs = ss[0].Trim();
            }
            string[] aradd = rs.Split(new Char[]{'!'});
            string rowcol;
            if (aradd.Length == 1)
            {
                rowcol = aradd[0];
            }
            else
            {
                rowcol = aradd[aradd.Length - 1];
                string[] arsh = rs.Substring(0, rs.Length - rowcol.Length - 1).Split(new char[] { ':' });
                if (arsh.Length == 1)
                {
                    _sheetTo = _sheetFrom = book.Sheets.IndexOf(arsh[0].Trim(new char[]{'\''}));
                }
                else
                {
                    _sheetFrom = book.Sheets.IndexOf(arsh[0].Trim(new char[]{'\''}));
                    SheetTo = book.Sheets.IndexOf(arsh[1].Trim(new char[]{'\''}));
                }
            }

            string[] ara = rowcol.Trim().Split(new Char[]{':'});
            if (ara.Length == 1)
            {
                XLCellRange cr = this.GetByNamedRange(ara);
                if (cr != null)
                {
                    Copy(cr);
                    return;
                }

                CellReference cref = new CellReference(ara[0].Trim(), book.ReferenceMode);
                _colToRef = _colFromRef = cref.ColumnRef;
                _rowToRef = _rowFromRef = cref.RowRef;
                _colTo = _colFrom = cref.Column;
                _rowTo = _rowFrom = cref.Row;
                return;
            }
            else
            {
                XLCellRange cr = this.GetByNamedRange(new string[] { ara[0] });
                if (cr != null)
                    Copy(cr);
                else
                {
                    CellReference cref = new CellReference(ara[0].Trim(), book.ReferenceMode);
                    _colToRef = _colFromRef = cref.ColumnRef;
                    _rowToRef = _rowFromRef = cref.RowRef;
                    _colTo = _colFrom = cref.Column;
                    _rowTo = _rowFrom = cref.Row;
                }
                cr = this.GetByNamedRange(new string[] { ara[1] });
                if (cr != null)
                    this.Union(cr);
                else
                {
                    CellReference cref = new CellReference(ara[1].Trim(), book.ReferenceMode);
                    _colToRef = cref.ColumnRef;
                    _rowToRef = cref.RowRef;
                    _colTo = cref.Column;
                    _rowTo = cref.Row;
                }
            }

            Adjust();
        }

        #region Clone
        object ICloneable.Clone()
        {
            return this.Clone();
        }
        /// <summary>
        /// Creates a copy of this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        public XLCellRange Clone()
        {
            return Clone(null);
        }
        internal XLCellRange Clone(C1XLBook book)
        {
            XLCellRange ret = (XLCellRange)this.MemberwiseClone();
            ret._book = book;
            return ret;
        }
        #endregion

        /// <summary>
        /// Returns the address of the cell range in either A1 or R1C1 style. 
        /// </summary>
        public override string ToString()
        {
            if (RowCount < 1 && ColumnCount < 1)
                return string.Empty;

            StringBuilder retval = new StringBuilder();
            if (Book != null && SheetCount > 0 && _sheetFrom >= 0)
            {
                XLSheetCollection sheets = Book.Sheets;
                if (_sheetFrom < sheets.Count)
                {
                    if (SheetFrom != SheetTo)
                        retval.Append(GetName(sheets[_sheetFrom].Name)).Append(':').Append(GetName(sheets[_sheetTo].Name));
                    else retval.Append(GetName(sheets[_sheetFrom].Name));
                    if (retval.Length > 0) retval.Append('!');
                }
            }
            retval.Append(ToCellString(false));
            switch (_rangeType)
            {
                case XLRangeType.Indirect:
                    retval.Insert(0, "INDIRECT(");
                    retval.Append(')');
                    break;
                case XLRangeType.Offset:
                    retval.Insert(0, "OFFSET(");
                    for (int i = 0; i < Parameters.Length; i++)
                    {
                        retval.Append(',');
                        retval.Append(Parameters[i]);
                    }
                    retval.Append(')');
                    break;

            }
            return retval.ToString();
        }
        internal string ToCellString()
        {
            return ToCellString(true);
        }
        private string ToCellString(bool show)
        {
            CellReference cr;
            StringBuilder retval = new StringBuilder();
            if (RowFrom != RowTo || ColumnFrom != ColumnTo)
            {
                int row = RowCount > 0 && RowCount != Book.MaxRows ? RowFrom : -1;
                int col = ColumnCount > 0 && ColumnCount != Book.MaxColumns ? ColumnFrom : -1;
                cr = GetReference(show, row, col, _rowFromRef, _colFromRef);
                retval.Append(cr.ToString()).Append(':');

                row = show || RowCount != Book.MaxRows ? RowTo : -1;
                col = show || ColumnCount != Book.MaxColumns ? ColumnTo : -1;
                cr = GetReference(show, row, col, _rowToRef, _colToRef);
                retval.Append(cr.ToString());
            }
            else
            {
                int row = RowCount > 0 ? RowFrom : -1;
                int col = ColumnCount > 0 && ColumnCount != Book.MaxColumns ? ColumnFrom : -1;
                cr = GetReference(show, row, col, _rowFromRef, _colFromRef);
                retval.Append(cr.ToString());
            }
            return retval.ToString();
        }
        private CellReference GetReference(bool show, int row, int col, XLReferenceType rowRef, XLReferenceType colRef)
        {
            if (show)
            {
                row = Math.Min(Math.Max(0, row), Book.MaxRows - 1);
                col = Math.Min(Math.Max(0, col), Book.MaxColumns - 1);
            }
            return new CellReference(row, col, rowRef, colRef) { Mode = Book.ReferenceMode };
        }

        /// <summary>
        /// Gets a <b>Boolean</b> indicating whether this range contains
        /// no rows and no columns.
        /// </summary>
        public bool IsEmpty
        {
            get { return RowCount < 1 && ColumnCount < 1; }
        }

        /// <summary>
        /// Gets the index of the first row of the range.
        /// </summary>
        public int RowFrom
        {
            get { return _rowFrom; }
        }

        /// <summary>
        /// Gets the index of the first column of the range.
        /// </summary>
        public int ColumnFrom
        {
            get { return _colFrom; }
        }

        /// <summary>
        /// Gets the number of rows in this range.
        /// </summary>
        public int RowCount
        {
            get
            {
                if (_rowTo < 0 || _rowFrom < 0)
                    return 0;
                return _rowTo - _rowFrom + 1;
            }
        }

        /// <summary>
        /// Gets the number of columns in this range.
        /// </summary>
        public int ColumnCount
        {
            get
            {
                if (_colTo < 0 || _colFrom < 0)
                    return 0;
                return _colTo - _colFrom + 1;
            }
        }

        /// <summary>
        /// Gets the number of <see cref="XLSheet"/>
        /// instances over which this range spans.
        /// </summary>
        public int SheetCount
        {
            get
            {
                if (_sheetTo < 0 || _sheetFrom < 0)
                    return 0;
                return _sheetTo - _sheetFrom + 1;
            }
        }

        /// <summary>
        /// Gets or sets the index of the last row of this range.
        /// </summary>
        public int RowTo
        {
            get { return _rowTo; }
            set { _rowTo = value; Adjust(); }
        }

        /// <summary>
        /// Gets or sets the index of the last column of this range.
        /// </summary>
        public int ColumnTo
        {
            get { return _colTo; }
            set { _colTo = value; Adjust(); }
        }

        /// <summary>
        /// Gets the columns index reference type of
        /// this range (either relative, absolute, or mixed).
        /// </summary>
        public XLReferenceType ColumnFromRef
        {
            get { return _colFromRef; }
            internal set { _colFromRef = value; }
        }

		/// <summary>
		/// Gets the columns index reference type of
		/// this range (either relative, absolute, or mixed).
		/// </summary>
		public XLReferenceType ColumnToRef
		{
			get { return _colToRef; }
			internal set { _colToRef = value; }
		}

		/// <summary>
		/// Gets the row index reference type of
		/// this range (either relative, absolute, or mixed).
		/// </summary>
		public XLReferenceType RowFromRef
        {
            get { return _rowFromRef; }
            internal set { _rowFromRef = value; }
        }

        /// <summary>
        /// Gets the row index reference type of
        /// this range (either relative, absolute, or mixed).
        /// </summary>
        public XLReferenceType RowToRef
        {
            get { return _rowToRef; }
            internal set { _rowToRef = value; }
        }

		/// <summary>
		/// Gets or sets the instance of the <see cref="C1XLBook"/> to which
		/// this range belongs.
		/// </summary>
		public C1XLBook Book
        {
            get { return _book; }
            internal set { _book = value; }
        }

        public XLRangeType RangeType
        {
            get { return _rangeType; }
            set { _rangeType = value; }
        }

        internal int[] Parameters
        {
            get { return _parameters == null ? new int[0] : _parameters; }
            set { _parameters = value; }
        }

        /// <summary>
        /// Gets the index of the first sheet of this range.
        /// </summary>
        public int SheetFrom
        {
            get { return _sheetFrom; }
            internal set { _sheetFrom = value; }
        }

        /// <summary>
        /// Gets the index of the last sheet of this range.
        /// </summary>
        public int SheetTo
        {
            get { return _sheetTo; }
            set { _sheetTo = value; Adjust(); }
        }

        /// <summary>
        /// Gets an array containing the vertical span of the sheets
        /// in this range.
        /// </summary>
        public XLSheet[] Sheets
        {
            get
            {
                List<XLSheet> sheets = new List<XLSheet>();
                if (Book != null && _sheetFrom >= 0 && _sheetTo >= 0)
                    for (int i = _sheetFrom; i <= _sheetTo; i++)
                        sheets.Add(Book.Sheets[i]);
                return sheets.ToArray();
            }
        }

        /// <summary>
        /// Gets or sets the value of the range.
        /// The get value is calculated in two different ways. If this
        /// range has a <see cref="SheetCount"/> of 1, <b>RowCount</b> of 0,
        /// and <b>ColumnCount</b> of 0, then this property returns the
        /// <see cref="C1.ZenraFen.XLCell.Value"/> of range of 1. Otherwise
        /// it returns all of the cell values in the range separated by
        /// tabs and carriage returns, formatted as <b>Strings</b>. Formatting
        /// takes place based on data type and current culture info.
        /// </summary>
        public Object Value
        {
            get 
            {
                if (Book == null) return null;
                XLSheet[] sheets = Sheets;
                if (sheets.Length == 0) return null;
                if (sheets.Length == 1 && RowCount == 1 && ColumnCount == 1)
                {
                    XLCell c = sheets[0].GetCell(_rowFrom, _colFrom);
                    if (c == null) return null;
                    return c.Value;
                }
                if (sheets.Length == 1 && sheets[0].MergedCells.Contains(this))
                    return sheets[0][_rowFrom, _colFrom].Value;
                StringBuilder sb = new StringBuilder();
                foreach (XLSheet sheet in sheets)
                {
                    for (int rowIndex = _rowFrom; rowIndex <= _rowTo; rowIndex++)
                    {
                        for (int colIndex = _colFrom; colIndex <= _colTo; colIndex++)
                        {
                            XLCell cell = sheet.GetCell(rowIndex, colIndex);
                            if (cell == null) continue;
                            if (sb.Length > 0) sb.Append("\n");
                            XLStyle style = cell.Style;
                            Object o = cell.Value;
#if WINDOWS_UWP
                            if (o != null && !(o is XLShape) && !(o is C1.Xaml.Imaging.C1Bitmap))
#else
                            if (o != null && !(o is XLShape) && !(o is System.Drawing.Image))
#endif
                            {
                                if (o is string)
                                    sb.Append(((string)o).Replace(System.Environment.NewLine, "\n"));
                                else if (o is double || o is float)
                                {
                                    double d = Convert.ToDouble(o);
                                    if (style != null && style.Format.IndexOf("$") > -1)
                                    {
                                        System.Globalization.NumberFormatInfo nfi = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.InvariantCulture.NumberFormat.Clone();
                                        nfi.CurrencySymbol = "$";
                                        sb.Append(d.ToString("c", nfi));
                                    }
                                    else if (style != null && style.Format.IndexOf(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol) > -1)
                                        sb.Append(d.ToString("c", System.Globalization.CultureInfo.CurrentCulture));
                                    else if (style != null && style.Format.IndexOf(System.Globalization.CultureInfo.CurrentUICulture.NumberFormat.CurrencySymbol) > -1)
                                        sb.Append(d.ToString("c", System.Globalization.CultureInfo.CurrentUICulture));
                                    else sb.Append(d.ToString("f"));
                                }
                                else sb.Append(o.ToString());
                            }
                        }
                    }
                }
                return sb.ToString();
            }
            set
            {
                if (Book == null) return;
                XLSheet[] sheets = Sheets;
                if (sheets.Length == 0) return;
                Book._loading = true;
                if (sheets.Length == 1 && sheets[0].MergedCells.Contains(this))
                {
                    sheets[0][_rowFrom, _colFrom].Value = value;
                    Book._loading = false;
                    return;
                }
                foreach (XLSheet sheet in sheets)
                    for (int rowIndex = _rowFrom; rowIndex <= _rowTo; rowIndex++)
                        for (int colIndex = _colFrom; colIndex <= _colTo; colIndex++)
                            sheet[rowIndex, colIndex].Value = value;
                Book._loading = false;
            }
        }

        /// <summary>
        /// Gets or sets the value of the range.
        /// The get value is calculated in two ways: If this
        /// range has a <see cref="SheetCount"/> of 1, <b>RowCount</b> of 0 and
        /// <b>ColumnCount</b> of 0, then this property returns the
        /// <see cref="C1.ZenraFen.XLCell.Style"/> of range of 1. Otherwise
        /// it returns the <see cref="C1.ZenraFen.XLStyle.Merge"/> of all
        /// of the styles in the range.
        /// </summary>
        public XLStyle Style
        {
            get
            {
                if (Book == null) return null;
                XLSheet[] sheets = Sheets;
                if (sheets.Length == 0) return null;
                if (sheets.Length == 1 && sheets[0].MergedCells.Contains(this))
                    return sheets[0][_rowFrom, _colFrom].Style;
                XLStyle result = null;
                foreach (XLSheet sheet in sheets)
                {
                    for (int rowIndex = _rowFrom; rowIndex <= _rowTo; rowIndex++)
                    {
                        for (int colIndex = _colFrom; colIndex <= _colTo; colIndex++)
                        {
                            XLCell cell = sheet.GetCell(rowIndex, colIndex);
                            if (cell == null) continue;
                            if (result == null)
                                result = cell.Style;
                            else
                            {
                                XLStyle style = cell.Style;
                                if (style != null) result = style.Merge(result, false);
                            }
                        }
                    }
                }
                return result;
            }
            set
            {
                if (Book == null) return;
                XLSheet[] sheets = Sheets;
                if (sheets.Length == 0) return;
                Book._loading = true;
                foreach (XLSheet sheet in sheets)
                    for (int rowIndex = _rowFrom; rowIndex <= _rowTo; rowIndex++)
                        for (int colIndex = _colFrom; colIndex <= _colTo; colIndex++)
                            sheet[rowIndex, colIndex].Style = value;
                Book._loading = false;
            }
        }

        /// <summary>
        /// Determines whether this range contains the specified cell reference.
        /// </summary>
        public bool Contains(XLSheet sheet, int row, int col)
        {
            if (sheet != null && sheet.Book != null)
            {
                if (sheet.Book != Book) return false;
                int index = sheet.Book.Sheets.IndexOf(sheet);
                if (_sheetFrom > index || index > _sheetTo) return false;
            }
            if (_rowFrom <= row && _rowTo >= row && _colFrom <= col && _colTo >= col)
                return true;
            return false;
        }

        /// <summary>
        /// Determines whether this range contains the specified <see cref="XLCellRange"/>
        /// either within a single <see cref="XLSheet"/> or across multiple sheets.
        /// </summary>
        public bool Contains(XLCellRange cr)
        {
            if (Book != null && cr.Book != null)
            {
                if (cr.Book != Book) return false;
                if (_sheetFrom > cr.SheetFrom || _sheetTo < cr.SheetTo) return false;
            }
            if (_rowFrom <= cr.RowFrom && _rowTo >= cr.RowTo && _colFrom <= cr.ColumnFrom && _colTo >= cr.ColumnTo)
                return true;
            return false;
        }

        /// <summary>
        /// Determines whether this range intersects the specified <see cref="XLCellRange"/>,
        /// either within a single <see cref="XLSheet"/> or across multiple sheets.
        /// </summary>
        public bool Intersects(XLCellRange cr)
        {
            if (Book != null && cr.Book != null)
            {
                if (Book != cr.Book) return false;
                if (_sheetFrom > cr.SheetTo || _sheetTo < cr.SheetFrom) return false;
            }
            if (_rowFrom > cr.RowTo || _rowTo < cr.RowFrom)
                return false;
            if (_colFrom > cr.ColumnTo || _colTo < cr.ColumnFrom)
                return false;
            return true;
        }

        internal bool IsZero
        {
            get
            {
                if (_rowFromRef != XLReferenceType.Relative) return false;
                if (_colFromRef != XLReferenceType.Relative) return false;
                if (_rowToRef != XLReferenceType.Relative) return false;
                if (_colToRef != XLReferenceType.Relative) return false;

                if (_sheetFrom != -1) return false;
                if (_sheetTo != -1) return false;
                if (_rowFrom != 0) return false;
                if (_rowTo != -1) return false;
                if (_colFrom != 0) return false;
                if (_colTo != -1) return false;

                return true;
            }
        }
        internal short ExtSheetIndex
        {
            get { return _extSheetIndex; }
            set { _extSheetIndex = value; }
        }

        internal void RowCorrect(XLSheet sheet, int row, int delta)
        {
            if (sheet == null || row < 0 || delta == 0) return;

            C1XLBook book = _book != null ? _book : sheet.Book;
            int sheetIndex = book != null ? book.Sheets.IndexOf(sheet) : _sheetFrom;

            if (sheetIndex == _sheetFrom && sheetIndex == _sheetTo)
            {
                if (row <= _rowFrom) _rowFrom += delta;
                else if (delta < 0 && row + delta < _rowFrom) _rowFrom = row + delta;
                if (row <= _rowTo)
                    _rowTo += delta;
                else if (delta < 0 && row + delta <= _rowTo && _rowFrom < _rowTo)
                    _rowTo += delta;
            }
        }
        internal void ColumnCorrect(XLSheet sheet, int col, int delta)
        {
            if (sheet == null || col < 0 || delta == 0) return;

            C1XLBook book = _book != null ? _book : sheet.Book;
            int sheetIndex = book != null ? book.Sheets.IndexOf(sheet) : _sheetFrom;

            if (sheetIndex == _sheetFrom && sheetIndex == _sheetTo)
            {
                if (col <= _colFrom) _colFrom += delta;
                if (col <= _colTo)
                    _colTo += delta;
                else if (delta < 0 && col + delta <= _colTo && _colFrom < _colTo)
                    _colTo += delta;
            }
        }
        internal void Clip(XLCellRange cr)
        {
            if (Book != null && cr.Book != null && Book != cr.Book) return;
            if (_rowFrom < cr.RowFrom && _rowTo >= cr.RowFrom)
                _rowTo = cr.RowFrom - 1;
            if (_rowTo > cr.RowTo && _rowFrom <= cr.RowTo)
                _rowFrom = cr.RowTo + 1;
            if (_colFrom < cr.ColumnFrom && _colTo >= cr.ColumnFrom)
                _colTo = cr.ColumnFrom - 1;
            if (_colTo > cr.ColumnTo && _colFrom <= cr.ColumnTo)
                _colFrom = cr.ColumnTo + 1;
        }
        internal void Union(XLCellRange cr)
        {
            if (Book != null && cr.Book != null && Book == cr.Book)
            {
                _sheetFrom = Math.Min(_sheetFrom, cr.SheetFrom);
                _sheetTo = Math.Max(_sheetTo, cr.SheetTo);
            }
            _rowFrom = Math.Min(_rowFrom, cr.RowFrom);
            _rowTo = Math.Max(_rowTo, cr.RowTo);
            _colFrom = Math.Min(_colFrom, cr.ColumnFrom);
            _colTo = Math.Max(_colTo, cr.ColumnTo);
        }
        internal void Adjust()
        {
            int sheetTo = _sheetTo;
            int rowTo = _rowTo;
            int colTo = _colTo;
            if (sheetTo < -1) sheetTo = 0;
            if (rowTo < 0) rowTo = 0;
            if (colTo < 0) colTo = 0;

            if (_sheetFrom < -1)
                _sheetFrom = sheetTo;
            if (_rowFrom < 0)
                _rowFrom = rowTo;
            if (_colFrom < 0)
                _colFrom = colTo;

            if (_sheetFrom > sheetTo)
            {
                _sheetTo = _sheetFrom;
                _sheetFrom = sheetTo;
            }

            if (_rowFrom > rowTo && _rowFromRef == _rowToRef)
            {
                _rowTo = _rowFrom;
                _rowFrom = rowTo;
            }
            if (_colFrom > colTo && _colFromRef == _colToRef)
            {
                _colTo = _colFrom;
                _colFrom = colTo;
            }
        }
        internal static string GetName(string name)
        {
            bool mustQuote = false;
            string n = name;
            for (int i = 0; i < n.Length; i++)
            {
                char c = n[i];
                if (c < '-' || c > 'z')
                {
                    mustQuote = true;
                    break;
                }
            }
            if (mustQuote) return "'" + name.Replace("'", "''") + "'";

            return name;
        }

        private void Copy(XLCellRange result)
        {
            this._sheetFrom = result.SheetFrom;
            this._sheetTo = result.SheetTo;
            this._colFromRef = result.ColumnFromRef;
            this._colToRef = result.ColumnToRef;
            this._rowFromRef = result.RowFromRef;
            this._rowToRef = result.RowToRef;
            this._colFrom = result.ColumnFrom;
            this._colTo = result.ColumnTo;
            this._rowFrom = result.RowFrom;
            this._rowTo = result.RowTo;
        }

        private XLCellRange GetByNamedRange(params string[] parts)
        {
            XLCellRange retval = null;

            List<XLNamedRange> nr = new List<XLNamedRange>();
            foreach (XLNamedRange n in _book.NamedRanges)
            {
                foreach (string s in parts)
                    if (n.Name.Equals(s.Trim()))
                        nr.Add(n);
                if (nr.Count == parts.Length)
                    break;
            }

            if (nr.Count > 0)
            {
                List<XLCellRange> cr = new List<XLCellRange>();
                foreach (XLNamedRange n in nr)
                    cr.AddRange(n.CellRanges);
                foreach (XLCellRange c in cr)
                {
                    if (retval != null)
                        retval.Union(c);
                    else retval = c.Clone(_book);
                }
            }


            return retval;
        }


    }
}
