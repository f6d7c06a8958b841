/*
 * Models cell references that can span several sheets of a workbook, together with the comments
 * attached to cells of one worksheet. CellRange4 parses reference text, which may be wrapped in
 * INDIRECT or OFFSET, may carry sheet names and may use defined names. It keeps inclusive sheet,
 * row and column bounds with a reference mode for each corner, writes them back as text, reads and
 * writes the values and formats of the covered cells through the Worksheet, and shifts itself when
 * rows or columns are inserted. Normalize is the shared step that restores start-before-end order
 * after construction and after the LastRow, LastCol and LastSheet setters. CommentCollection keeps
 * the Comment2 objects of one sheet, and Comment2 stores a cell position, text and a CommentShape
 * anchor and writes itself as a NOTE record.
 */
using C1.ZenraFen;
using System;
using System.Text;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace C1.ZenraFen
{
    #region internal class CellRange4
    /// <summary>
    /// Bounds are inclusive, and an end index of -1 marks an empty axis, so RowCount and ColCount
    /// drop to 0; cloning is a memberwise copy with only the workbook reference replaced.
    /// </summary>
    internal class CellRange4 : ICloneable
    {
        // object model:
        private Workbook _workbook;

        // reference modes of the range corners
        private ReferenceFlag _rowStartMode;
        private ReferenceFlag _colStartMode;
        private ReferenceFlag _rowEndMode;
        private ReferenceFlag _colEndMode;

        // range
        private int _sheetIx1;
        private int _sheetIx2;
        private int _row1;
        private int _col1;
        private int _row2;
        private int _col2;

        // encoding of the reference text
        private ReferenceKind _rangeEncodeMode;
        /// <summary>
        /// Integer arguments that followed the reference inside OFFSET(...) text, kept in order;
        /// ToString appends them again, comma-separated.
        /// </summary>
        private int[] _offsets;

        /// <summary>
        /// Starts at -1 and is only read and written through Marker.
        /// </summary>
        private short _marker = -1;

        /// <summary>
        /// Gives exactly the state that IsDefault tests for: no sheet (both indices -1) and end row
        /// and column -1, so the range counts as empty.
        /// </summary>
        public CellRange4()
        {
            _rowStartMode = _colStartMode = _rowEndMode = _colEndMode = ReferenceFlag.Zero;
            _sheetIx1 = -1;
            _sheetIx2 = -1;
            _row1 = 0;
            _row2 = -1;
            _col1 = 0;
            _col2 = -1;
        }

        /// <summary>
        /// Passes sheet indices 0 and -1, which Normalize swaps to -1 and 0, so SheetCount is 0 and
        /// the range names no sheet.
        /// </summary>
        public CellRange4(int row1, int row2, int col1, int col2) :
            this(0, -1, row1, row2, col1, col2, ReferenceFlag.One, ReferenceFlag.One, ReferenceFlag.One, ReferenceFlag.One)
        {
        }

        public CellRange4(Worksheet xs, int row1, int row2, int col1, int col2) :
            this(xs, row1, row2, col1, col2, ReferenceFlag.One, ReferenceFlag.One, ReferenceFlag.One, ReferenceFlag.One)
        {
        }

        /// <summary>
        /// When xs belongs to a book, both sheet indices become its position, and the end row or
        /// column must be below MaxRows or MaxColumns; the message reports the largest valid index,
        /// Max - 1. A sheet without a book gets sheet index 0 and no limit check, and a null sheet
        /// keeps the -1 and 0 indices set by Normalize.
        /// </summary>
        public CellRange4(Worksheet xs, int row1, int row2, int col1, int col2, ReferenceFlag rowStart, ReferenceFlag colStart, ReferenceFlag rowEnd, ReferenceFlag colEnd) :
            this(0, -1, row1, row2, col1, col2, rowStart, colStart, rowEnd, colEnd)
        {
            if (xs != null)
            {
                if (xs.Book != null)
                {
                    _workbook = xs.Book;
                    _sheetIx1 = _sheetIx2 = _workbook.Sheets.IndexOf(xs);
                    if (_row2 >= _workbook.MaxRows)
                    {
                        String sTooManyRows = Strings.TooManyRowsFmt;
                        throw new ArgumentException(string.Format(sTooManyRows, _workbook.MaxRows - 1));
                    }
                    if (_col2 >= _workbook.MaxColumns)
                    {
                        String sTooManyCol = Strings.TooManyColsFmt;
                        throw new ArgumentException(string.Format(sTooManyCol, _workbook.MaxColumns - 1));
                    }
                }
                else
                {
                    _sheetIx1 = _sheetIx2 = 0;
                }
            }
        }

        /// <summary>
        /// Single-cell form: the same row and column modes are used for both corners.
        /// </summary>
        public CellRange4(Worksheet xs, int row, int col, ReferenceFlag rowMode, ReferenceFlag colMode) :
            this(xs, row, row, col, col, rowMode, colMode, rowMode, colMode)
        {
        }

        /// <summary>
        /// Throws only when both row1 and col1 are negative; a single negative start is then
        /// replaced by Normalize with the matching end (or 0). For example, row1 -1 with row2 5
        /// becomes rows 5..5.
        /// </summary>
        public CellRange4(int sheetIx1, int sheetIx2, int row1, int row2, int col1, int col2, ReferenceFlag rowStart, ReferenceFlag colStart, ReferenceFlag rowEnd, ReferenceFlag colEnd)
        {
            if (row1 < 0 && col1 < 0)
                throw new ArgumentException(Strings.NegativeStartIndexOfCellRange);

            if (sheetIx1 > short.MaxValue || sheetIx2 > short.MaxValue)
                throw new ArgumentException(Strings.MaxNoOfSheetsExceeded);

            _rowStartMode = rowStart;
            _colStartMode = colStart;
            _rowEndMode = rowEnd;
            _colEndMode = colEnd;
            _sheetIx1 = sheetIx1;
            _sheetIx2 = sheetIx2;
            _row1 = row1;
            _row2 = row2;
            _col1 = col1;
            _col2 = col2;
            Normalize();
        }

        /// <summary>
        /// Text without '!' gets the sheet name prefixed as is, without QuoteIfNeeded; the parser
        /// strips single quotes from sheet names anyway.
        /// </summary>
        public CellRange4(Worksheet xs, String aref)
            : this(xs.Book, aref.IndexOf('!') != -1 ? aref : String.Format("{0}!{1}", xs.Name, aref))
        {
        }

        ///<summary>Parse range text, including INDIRECT and OFFSET range encoding</summary>
        ///<param name="workbook">The workbook that owns the range.</param>
        ///<param name="aref">Reference text</param>
        public CellRange4(Workbook workbook, string aref) : this()
        {
            // Stored before parsing, because LookUpNamedRange enumerates this workbook's
            // DefinedNames and the sheet lookups use its Sheets; the parse therefore needs a
            // workbook.
            _workbook = workbook;

            // check for encoding style
            string r = aref.Trim();
            if (r.StartsWith("INDIRECT(") && r.EndsWith(")"))
            {
                // "INDIRECT(" is 9 characters, so Substring(9, Length - 10) drops it and the
                // closing parenthesis; "INDIRECT(A1:B2)" (15 chars) gives Substring(9, 5) =
                // "A1:B2".
                r = r.Substring(9, r.Length - 10);
                _rangeEncodeMode = ReferenceKind.Indirect;
            }
            else if (r.StartsWith("OFFSET(") && r.EndsWith(")"))
            {
                // "OFFSET(" is 7 characters, so "OFFSET(A1,1,2)" (14 chars) gives Substring(7, 6)
                // = "A1,1,2".
                r = r.Substring(7, r.Length - 8);
                _rangeEncodeMode = ReferenceKind.Offset;
                List<int> l = new List<int>();
                // Only the first field is kept as the reference, so for "OFFSET(A1,1,2)" r becomes
                // "A1" before it is split on '!' below.
                string[] pp = r.Split(",".ToCharArray());
                // Fields after the first that fail int.TryParse are skipped, so "A1,1,x,2" stores
                // offsets [1, 2] and the count can be smaller than the number of arguments.
                for (int l1 = 1; l1 < pp.Length; ++l1)
                {
                    int v = 0;
                    if (int.TryParse(pp[l1], out v))
                        l.Add(v);
                }
                _offsets = l.ToArray();
                r = pp[0];
            }

            // Split into sheetname and cellref portions.
            string[] sa = r.Split('!');
            string cellRef;
            if (sa.Length == 1)
                cellRef = sa[0];
            else
            {
                cellRef = sa[sa.Length - 1];
                // Takes everything before the last '!': for "Sheet1!A1" (9 chars) with cellRef
                // "A1", Substring(0, 9 - 2 - 1) = "Sheet1".
                string sheetName = r.Substring(0, r.Length - cellRef.Length - 1);

                // Parse the sheet name, if present 
                string[] s1 = sheetName.Split(':');
                // A "First:Last" prefix sets a sheet span; assigning LastSheet runs Normalize,
                // which swaps a reversed span and leaves the still-empty default rows and columns
                // unchanged.
                if (s1.Length == 1)
                    _sheetIx1 = _sheetIx2 = workbook.Sheets.IndexOfName(s1[0].Trim('\''));
                else
                {
                    _sheetIx1 = workbook.Sheets.IndexOfName(s1[0].Trim('\''));
                    this.LastSheet = workbook.Sheets.IndexOfName(s1[1].Trim('\''));
                }
            }

            string cr = cellRef.Trim();

            // Only the first two ':' parts are used; any further parts are ignored.
            String[] s2 = cr.Split(':');
            CellRange4 crerr;
            if (s2.Length == 1)
            {
                // A whole single part matching a defined name replaces everything parsed so far,
                // including the sheet indices, and the early return skips Normalize.
                crerr = LookUpNamedRange(s2);
                if (crerr != null)
                {
                    CopyFrom(crerr);
                    return;
                }
                CellAddress cr1 = new CellAddress(s2[0].Trim());
                _colStartMode = _colEndMode = cr1.ColumnStyle;
                _rowStartMode = _rowEndMode = cr1.RowStyle;
                _col1 = _col2 = cr1.Column;
                _row1 = _row2 = cr1.Row;
            }
            else
            {
                // Parse first part of cell reference
                crerr = LookUpNamedRange(s2[0]);
                if (crerr != null)
                    CopyFrom(crerr);
                else
                {
                    CellAddress cr1 = new CellAddress(s2[0].Trim());
                    _colStartMode = _colEndMode = cr1.ColumnStyle;
                    _rowStartMode = _rowEndMode = cr1.RowStyle;
                    _col1 = _col2 = cr1.Column;
                    _row1 = _row2 = cr1.Row;
                }

                // Parse second part of cell reference
                crerr = LookUpNamedRange(s2[1]);
                // An end part that is a defined name widens the range through Merge; otherwise
                // only the end corner and its modes are overwritten.
                if (crerr != null)
                    Merge(crerr);
                else
                {
                    CellAddress cr2 = new CellAddress(s2[1].Trim());
                    _colEndMode = cr2.ColumnStyle;
                    _rowEndMode = cr2.RowStyle;
                    _col2 = cr2.Column;
                    _row2 = cr2.Row;
                }

                // Swaps reversed corners, but only on axes whose start and end modes are equal.
                Normalize();
            }
        }

        #region ICloneable implementation
        object ICloneable.Clone()
        {
            return CloneDetached();
        }
        /// <summary>
        /// Returns a copy with no workbook, so ToString, GetValue and the other workbook-bound
        /// members treat it as sheetless.
        /// </summary>
        public CellRange4 CloneDetached()
        {
            return CloneFor(null);
        }
        #endregion

        /// <summary>
        /// MemberwiseClone shares the _offsets array between the original and the copy rather than
        /// copying it.
        /// </summary>
        internal CellRange4 CloneFor(Workbook wb)
        {
            CellRange4 sr = (CellRange4)MemberwiseClone();
            sr._workbook = wb;
            return sr;
        }

        /// <summary>
        /// Builds a String representatation of the Range.
        /// </summary>
        /// <returns>The String representation of the Range.</returns>
        public override String ToString()
        {
            // Empty ranges print as an empty string; a prefix of sheet names is emitted only when
            // there is a workbook, a positive SheetCount and a first sheet index within the
            // collection. INDIRECT and OFFSET wrapping is then rebuilt around the text, so offsets
            // [1, 2] give "OFFSET(<sheets>!<ref>,1,2)".
            if (RowCount < 1 && ColCount < 1)
                return string.Empty;

            StringBuilder sb = new StringBuilder();

            // sheet name(s)
            if (Workbook != null && SheetCount > 0 && _sheetIx1 >= 0)
            {
                SheetCollection sheets = Workbook.Sheets;
                if (_sheetIx1 < sheets.Count)
                {
                    if (FirstSheet != LastSheet)
                        sb.Append(QuoteIfNeeded(sheets[_sheetIx1].Name)).Append(':').Append(QuoteIfNeeded(sheets[_sheetIx2].Name));
                    else
                        sb.Append(QuoteIfNeeded(sheets[_sheetIx1].Name));
                    if (sb.Length > 0)
                        sb.Append('!');
                }
            }

            sb.Append(FormatReference(false));

            switch (_rangeEncodeMode)
            {
                case ReferenceKind.Indirect:
                    sb.Insert(0, "INDIRECT(");
                    sb.Append(')');
                    break;
                case ReferenceKind.Offset:
                    sb.Insert(0, "OFFSET(");
                    for (int i = 0; i < Offsets.Length; i++)
                    {
                        sb.Append(',');
                        sb.Append(Offsets[i]);
                    }
                    sb.Append(')');
                    break;
            }

            return sb.ToString();
        }

        internal String ToAbsoluteString()
        {
            return FormatReference(true);
        }

        /// <summary>
        /// When clamp is false, a range covering all rows passes row -1 and one covering all
        /// columns passes column -1 to CellAddress. For columns 2..3 over all rows, that is (-1, 2)
        /// for the start and (-1, 3) for the end. Clamping keeps concrete indices, because
        /// CreateAddress maps -1 to 0. Both steps read Workbook.MaxRows and MaxColumns.
        /// </summary>
        private String FormatReference(bool clamp)
        {
            CellAddress r1;

            StringBuilder sb = new StringBuilder();

            // Start range
            if (FirstRow != LastRow || FirstCol != LastCol)
            {
                int r = RowCount > 0 && RowCount != Workbook.MaxRows ? FirstRow : -1;
                int c = ColCount > 0 && ColCount != Workbook.MaxColumns ? FirstCol : -1;
                r1 = CreateAddress(clamp, r, c, RowStartMode, ColStartMode);
                sb.Append(r1.ToString()).Append(':');

                // end range
                r = clamp || RowCount != Workbook.MaxRows ? LastRow : -1;
                c = clamp || ColCount != Workbook.MaxColumns ? LastCol : -1;
                r1 = CreateAddress(clamp, r, c, RowEndMode, ColEndMode);

                sb.Append(r1.ToString());
            }
            else
            {
                int r = RowCount > 0 ? FirstRow : -1;
                int c = ColCount > 0 && ColCount != Workbook.MaxColumns ? FirstCol : -1;
                r1 = CreateAddress(clamp, r, c, RowStartMode, ColStartMode);
                sb.Append(r1.ToString());
            }

            return sb.ToString();

        }

        /// <summary>
        /// Clamps to 0..Max-1, so -1 becomes 0 and a value equal to MaxRows becomes MaxRows - 1;
        /// without lim the indices pass through unchanged.
        /// </summary>
        private CellAddress CreateAddress(bool lim, int row, int col, ReferenceFlag rowMode, ReferenceFlag colMode)
        {
            if (lim)
            {
                // limit to the valid sheet dimensions
                row = Math.Min(Math.Max(0, row), Workbook.MaxRows - 1);
                col = Math.Min(Math.Max(0, col), Workbook.MaxColumns - 1);
            }

            return new CellAddress(row, col, rowMode, colMode);
        }

        /// <summary>
        /// True only when both axes are empty; a range with rows but no columns is not empty.
        /// </summary>
        public bool IsEmpty
        {
            get { return (RowCount < 1 && ColCount < 1); }
        }

        #region Various gets.

        public int FirstRow
        {
            get { return _row1; }
        }

        public int FirstCol
        {
            get { return _col1; }
        }

        /// <summary>
        /// Returns 0 when either bound is negative; otherwise end - start + 1, which is 0 or
        /// negative when the end is before the start, a state Normalize allows when the row modes
        /// differ.
        /// </summary>
        public int RowCount
        {
            get
            {
                if (_row2 < 0 || _row1 < 0)
                    return 0;
                return _row2 - _row1 + 1;
            }
        }

        public int ColCount
        {
            get
            {
                if (_col2 < 0 || _col1 < 0)
                    return 0;
                return _col2 - _col1 + 1;
            }
        }

        /// <summary>
        /// A range built with the four-index constructor has first sheet -1 after Normalize, so
        /// this yields 0.
        /// </summary>
        public int SheetCount
        {
            get
            {
                // Covers all cases.
                if (_sheetIx2 < 0 || _sheetIx1 < 0)
                    return 0;
                return _sheetIx2 - _sheetIx1 + 1;
            }
        }

        /// <summary>
        /// Setting the end re-runs Normalize, so a value below FirstRow is swapped when the row
        /// modes match.
        /// </summary>
        public int LastRow
        {
            get { return _row2; }
            set
            {
                _row2 = value;
                Normalize();
            }
        }

        public int LastCol
        {
            get { return _col2; }
            set
            {
                _col2 = value;
                Normalize();
            }
        }

        public ReferenceFlag RowStartMode
        {
            get { return _rowStartMode; }
            internal set { _rowStartMode = value; }
        }

        public ReferenceFlag ColStartMode
        {
            get { return _colStartMode; }
            internal set { _colStartMode = value; }
        }

        public ReferenceFlag RowEndMode
        {
            get { return _rowEndMode; }
            internal set { _rowEndMode = value; }
        }

        public ReferenceFlag ColEndMode
        {
            get { return _colEndMode; }
            internal set { _colEndMode = value; }
        }

        public Workbook Workbook
        {
            get { return _workbook; }
            internal set { _workbook = value; }
        }

        public ReferenceKind RefKind
        {
            get { return _rangeEncodeMode; }
            set { _rangeEncodeMode = value; }
        }

        /// <summary>
        /// A null store reads as a new empty array, so callers can loop over Offsets without a null
        /// check.
        /// </summary>
        internal int[] Offsets
        {
            get
            {
                if (_offsets == null)
                    return new int[0];
                return _offsets;
            }
            set { _offsets = value; }
        }

        public int FirstSheet
        {
            get { return _sheetIx1; }
            internal set { _sheetIx1 = value; }
        }

        /// <summary>
        /// Setting the end re-runs Normalize, which swaps a reversed sheet span.
        /// </summary>
        public int LastSheet
        {
            get { return _sheetIx2; }
            set
            {
                _sheetIx2 = value;
                Normalize();
            }
        }

        /// <summary>
        /// Collects the workbook's sheets from the first to the last index inclusive; with no
        /// workbook or a negative index the array is empty.
        /// </summary>
        public Worksheet[] Sheets
        {
            get
            {
                List<Worksheet> l = new List<Worksheet>();
                if (Workbook != null && _sheetIx1 >= 0 && _sheetIx2 >= 0)
                {
                    for (int i = _sheetIx1; i <= _sheetIx2; i++)
                        l.Add(Workbook.Sheets[i]);
                }
                return l.ToArray();
            }
        }
        #endregion

        /// <summary>
        /// Checks run in order: a single-cell range on one sheet reads the cell with FindCell and
        /// returns null if no cell exists, and a merged range reads its top-left cell. Any other
        /// range concatenates the values of existing cells as text.
        /// </summary>
        public object GetValue()
        {
            // No workbook
            if (Workbook == null) return null;

            Worksheet[] sa = Sheets;

            // No sheets
            if (sa.Length == 0) return null;

            // Normal case: single-sheet, single-cell range
            if (sa.Length == 1 && RowCount == 1 && ColCount == 1)
            {
                Cell2 c = sa[0].FindCell(_row1, _col1);
                if (c == null)
                    return null;
                return c.Value;
            }
            else if (sa.Length == 1 && sa[0].Merges.Contains(this))
                return sa[0].EnsureCell(_row1, _col1).Value;

            // Uncommon case: multi-sheet or multi-cell range, values joined as text
            StringBuilder sb = new StringBuilder();
            foreach (Worksheet s in sa)
            {
                for (int ri = _row1; ri <= _row2; ri++)
                    for (int ci = _col1; ci <= _col2; ci++)
                    {
                        Cell2 c = s.FindCell(ri, ci);
                        if (c != null)
                        {
                            // The newline separator is appended for each found cell after the
                            // first before its value is checked, so null, Shape and Image values
                            // still leave a separator.
                            if (sb.Length > 0)
                                sb.Append("\n");
                            SellaRex2 f = c.Format;
                            object v = c.Value;
                            if (v != null && !(v is Shape) && !(v is Image))
                            {
                                if (v is String)
                                    sb.Append(((String)v).Replace(Environment.NewLine, "\n"));
                                else if (v is Double || v is float)
                                {
                                    // A "$" in the number format selects invariant-culture
                                    // currency formatting; otherwise the current culture's and
                                    // then the UI culture's currency symbols are tried. Without
                                    // any of these the value uses "f", which gives two decimals,
                                    // so 3.5 becomes "3.50" where '.' is the decimal separator.
                                    if (f != null && f.NumberFormat.IndexOf("$") > -1)
                                        sb.Append(Convert.ToDouble(v).ToString("c", CultureInfo.InvariantCulture));
                                    else if(f != null && f.NumberFormat.IndexOf(CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol) > -1)
                                        sb.Append(Convert.ToDouble(v).ToString("c", CultureInfo.CurrentCulture));
                                    else if (f != null && f.NumberFormat.IndexOf(CultureInfo.CurrentUICulture.NumberFormat.CurrencySymbol) > -1)
                                        sb.Append(Convert.ToDouble(v).ToString("c", CultureInfo.CurrentUICulture));
                                    else
                                        sb.Append(Convert.ToDouble(v).ToString("f"));
                                }
                                else
                                    sb.Append(v.ToString());
                            }
                        }
                    }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Set values across the whole range.
        /// </summary>
        /// <param name="o">The object value to set.</param>
        public void SetValue(object o)
        {
            // No workbook
            if (Workbook == null) return;
            // ReadInProgress stays true while values are written and is set back to false on
            // every exit.
            Workbook.ReadInProgress = true;
            Worksheet[] sa = Sheets;

            // No sheets
            if (sa.Length == 0) { Workbook.ReadInProgress = false; return; }

            // Common case: single-sheet range that is a merged range
            if (sa.Length == 1 && sa[0].Merges.Contains(this))
            {
                sa[0].EnsureCell(_row1, _col1).Value = o;
                Workbook.ReadInProgress = false;
                return;
            }
            // Uncommon case: every cell of every sheet in the range
            foreach (Worksheet s in sa)
            {
                for (int ri = _row1; ri <= _row2; ri++)
                    for (int ci = _col1; ci <= _col2; ci++)
                        s.EnsureCell(ri, ci).Value = o;
            }

            Workbook.ReadInProgress = false;
        }

        /// <summary>
        /// Returns the top-left cell's format for a merged single-sheet range; otherwise the
        /// formats of existing cells are folded through MergeFrom in row-major order. The result is
        /// null when no cell exists.
        /// </summary>
        public SellaRex2 GetStyle()
        {
            // No workbook
            if (Workbook == null) return null;

            Worksheet[] sa = Sheets;

            // No sheets
            if (sa.Length == 0) return null;

            if (sa.Length == 1 && sa[0].Merges.Contains(this))
                return sa[0].EnsureCell(_row1, _col1).Format;

            // Uncommon case: combine the styles of all cells in the range
            SellaRex2 af = null;
            foreach (Worksheet s in sa)
            {
                for (int ri = _row1; ri <= _row2; ri++)
                    for (int ci = _col1; ci <= _col2; ci++)
                    {
                        Cell2 c = s.FindCell(ri, ci);
                        if (c != null)
                        {
                            if (af == null)
                            {
                                // The first existing cell's format is taken as is, even when null;
                                // a later cell then replaces a null accumulator.
                                af = c.Format;
                            }
                            else
                            {
                                SellaRex2 f = c.Format;
                                if (f != null)
                                    af = f.MergeFrom(af, false);
                            }
                        }
                    }
            }
            return af;
        }

        /// <summary>
        /// Assigns the same format object to every cell of every covered sheet, creating cells as
        /// needed; unlike SetValue, merged ranges are not treated specially.
        /// </summary>
        public void SetStyle(SellaRex2 cf)
        {
            // No workbook
            if (Workbook == null) return;
            // Set for the whole loop and cleared on every exit.
            Workbook.ReadInProgress = true;

            Worksheet[] sa = Sheets;

            // No sheets
            if (sa.Length == 0) { Workbook.ReadInProgress = false; return; }

            foreach (Worksheet s in sa)
            {
                for (int ri = _row1; ri <= _row2; ri++)
                    for (int ci = _col1; ci <= _col2; ci++)
                        s.EnsureCell(ri, ci).Format = cf;
            }
            Workbook.ReadInProgress = false;
        }


        /// <summary>
        /// Checks to see if a row, column coordinate is contained within this range
        /// </summary>
        /// <param name="a_s">The sheet.</param>
        /// <param name="r">The row.</param>
        /// <param name="c">The column.</param>
        /// <returns>True if the cell lies within the range.</returns>
        public bool ContainsCell(Worksheet a_s, int r, int c)
        {
            if (a_s != null && a_s.Book != null)
            {
                if (a_s.Book != Workbook) return false;
                int i = a_s.Book.Sheets.IndexOf(a_s);
                if (_sheetIx1 > i || i > _sheetIx2) return false;
            }

            if (_row1 <= r && _row2 >= r && _col1 <= c && _col2 >= c)
                return true;
            return false;
        }

        /// <summary>
        /// Sheet spans are compared only when both ranges have a workbook; otherwise just the row
        /// and column bounds decide.
        /// </summary>
        public bool Encloses(CellRange4 cr)
        {
            // Sheet boundaries become significant if both ranges have a workbook
            if (Workbook != null && cr.Workbook != null)
            {
                if (cr.Workbook != Workbook) return false;
                if (_sheetIx1 > cr.FirstSheet || _sheetIx2 < cr.LastSheet) return false;
            }

            if (_row1 <= cr.FirstRow && _row2 >= cr.LastRow && _col1 <= cr.FirstCol && _col2 >= cr.LastCol)
                return true;
            return false;
        }

        /// <summary>
        /// Overlap is inclusive: rows 0..4 and 4..9 share row 4 and overlap.
        /// </summary>
        public bool Overlaps(CellRange4 cr)
        {
            // Sheet ranges must overlap
            if (Workbook != null && cr.Workbook != null)
            {
                if (Workbook != cr.Workbook) return false;
                if (_sheetIx1 > cr.LastSheet || _sheetIx2 < cr.FirstSheet) return false;
            }

            // Row ranges must overlap
            if (_row1 > cr.LastRow || _row2 < cr.FirstRow) return false;

            // Column ranges must overlap
            if (_col1 > cr.LastCol || _col2 < cr.FirstCol) return false;

            return true;
        }

        /// <summary>
        /// Matches exactly the state left by the parameterless constructor.
        /// </summary>
        internal bool IsDefault
        {
            get
            {
                return (_rowStartMode == ReferenceFlag.Zero && _colStartMode == ReferenceFlag.Zero && _rowEndMode == ReferenceFlag.Zero && _colEndMode == ReferenceFlag.Zero && _sheetIx1 == -1 && _sheetIx2 == -1 && _row1 == 0 && _row2 == -1 && _col1 == 0 && _col2 == -1);
            }
        }

        internal short Marker
        {
            get { return _marker; }
            set { _marker = value; }
        }

        /// <summary>
        /// Shift cell range on insertion of rows
        /// </summary>
        /// <param name="a_s">The sheet.</param>
        /// <param name="idx">
        /// The starting index of the inserted rows.
        /// </param>
        /// <param name="rows">
        /// The number of rows inserted.
        /// A negative value implies row deletion.
        /// </param>
        internal void InsertRows(Worksheet a_s, int idx, int rows)
        {
            if (a_s == null || idx < 0 || rows == 0)
                return;

            Workbook s = _workbook != null ? _workbook : a_s.Book;
            int x = s != null ? s.Sheets.IndexOf(a_s) : _sheetIx1;

            if (x == _sheetIx1 && x == _sheetIx2)
            {
                if (idx <= _row1)
                {
                    _row1 += rows;
                }
                if (idx <= _row2)
                {
                    _row2 += rows;
                }
                else if (rows < 0 && (idx + rows) <= _row2 && _row1 < _row2)
                {
                    _row2 += rows;
                }
            }
        }

        /// <summary>
        /// Shift cell range on insertion of columns
        /// </summary>
        /// <param name="a_s">The sheet.</param>
        /// <param name="idx">
        /// The starting index of the inserted columns.
        /// </param>
        /// <param name="cols">
        /// The number of columns inserted.
        /// A negative value implies column deletion.
        /// </param>
        internal void InsertColumns(Worksheet a_s, int idx, int cols)
        {
            if (a_s == null || idx < 0 || cols == 0)
                return;

            Workbook s = _workbook != null ? _workbook : a_s.Book;
            int x = s != null ? s.Sheets.IndexOf(a_s) : _sheetIx1;
            if (x == _sheetIx1 && x == _sheetIx2)
            {
                if (idx <= _col1)
                {
                    _col1 += cols;
                }
                if (idx <= _col2)
                {
                    _col2 += cols;
                }
                else if (cols < 0 && (idx + cols) <= _col2 && _col1 < _col2)
                {
                    _col2 += cols;
                }
            }
        }

        /// <summary>
        /// Shrinks this range so that it no longer covers the boundaries of another range.
        /// </summary>
        /// <param name="cr">The range to exclude.</param>
        internal void ExcludeRange(CellRange4 cr)
        {
            if (Workbook != cr.Workbook || _sheetIx1 != cr.FirstSheet || _sheetIx2 != cr.LastSheet)
                return;

            if (_row1 < cr.FirstRow && _row2 >= cr.FirstRow)
                _row2 = cr.FirstRow - 1;
            if (_row2 > cr.LastRow && _row1 <= cr.LastRow)
                _row1 = cr.LastRow + 1;
            if (_col1 < cr.FirstCol && _col2 >= cr.FirstCol)
                _col2 = cr.FirstCol - 1;
            if (_col2 > cr.LastCol && _col1 <= cr.LastCol)
                _col1 = cr.LastCol + 1;
        }

        /// <summary>
        /// Expands this range to include another range.
        /// </summary>
        /// <param name="newRange">The range to include.</param>
        internal void Merge(CellRange4 newRange)
        {
            // Handle multi-sheet ranges
            if (Workbook != null && newRange.Workbook != null && Workbook != newRange.Workbook)
            {
                _sheetIx1 = Math.Min(_sheetIx1, newRange.FirstSheet);
                _sheetIx2 = Math.Max(_sheetIx2, newRange.LastSheet);
            }
            // expand to include the range
            _row1 = Math.Min(_row1, newRange.FirstRow);
            _row2 = Math.Max(_row2, newRange.LastRow);
            _col1 = Math.Min(_col1, newRange.FirstCol);
            _col2 = Math.Max(_col2, newRange.LastCol);
        }

        /// <summary>
        /// Ensure row1 &lt;= row2, col1 &lt;= col2, sheet1 &lt;= sheet2.
        /// </summary>
        internal void Normalize()
        {
            int x2 = _sheetIx2;
            int r2 = _row2;
            int c2 = _col2;
            if (x2 < -1) x2 = 0;
            if (r2 < 0) r2 = 0;
            if (c2 < 0) c2 = 0;
            if (_sheetIx1 < -1)
                _sheetIx1 = x2;
            if (_row1 < 0)
                _row1 = r2;
            if (_col1 < 0)
                _col1 = c2;

            if (_sheetIx1 > x2)
            {
                _sheetIx2 = _sheetIx1;
                _sheetIx1 = x2;
            }
            if (_row1 > r2 && _rowStartMode == _rowEndMode)
            {
                _row2 = _row1;
                _row1 = r2;
            }
            if (_col1 > c2 && _colStartMode == _colEndMode)
            {
                _col2 = _col1;
                _col1 = c2;
            }
        }

        /// <summary>
        /// Replaces "unsafe" strings with quoted strings. 
        /// </summary>
        /// <param name="s">The sheet name.</param>
        /// <returns>The name, quoted if needed.</returns>
        internal static String QuoteIfNeeded(String s)
        {
            bool bShouldQuote = false;
            char c;
            String str = s;
            for (int i = 0; i < str.Length; i++)
            {
                c = str[i];
                if (c < '-' || c > 'z')
                {
                    bShouldQuote = true;
                    break;
                }
            }
            return bShouldQuote ? ("'" + s.Replace("'", "''") + "'") : s;
        }

        /// <summary>
        /// Copies sheet, row and column bounds and the four modes, but not the workbook, the
        /// encoding kind or the offsets.
        /// </summary>
        private void CopyFrom(CellRange4 cr)
        {
            _sheetIx1 = cr.FirstSheet;
            _sheetIx2 = cr.LastSheet;

            _colStartMode = cr.ColStartMode;
            _colEndMode = cr.ColEndMode;
            _rowStartMode = cr.RowStartMode;
            _rowEndMode = cr.RowEndMode;
            _col1 = cr.FirstCol;
            _col2 = cr.LastCol;
            _row1 = cr.FirstRow;
            _row2 = cr.LastRow;
        }

        /// <summary>
        /// Names must equal the trimmed text exactly with ordinal, case-sensitive comparison, and
        /// the scan stops once as many names have matched as texts were given. The first area is
        /// cloned before merging so that Merge never changes the defined name's own areas. With no
        /// match the result is null.
        /// </summary>
        private CellRange4 LookUpNamedRange(params string[] aref)
        {
            CellRange4 y = null;
            List<NamedRange> n = new List<NamedRange>();
            foreach (NamedRange nm in _workbook.DefinedNames)
            {
                foreach (string ar in aref)
                {
                    if (nm.Name.Equals(ar.Trim()))
                        n.Add(nm);
                }
                if (n.Count == aref.Length)
                    break;
            }
            if (n.Count > 0)
            {
                List<CellRange4> yl = new List<CellRange4>();
                foreach (NamedRange nm in n)
                {
                    yl.AddRange(nm.Areas);
                }
                foreach (CellRange4 r in yl)
                {
                    if (y != null)
                        y.Merge(r);
                    else
                        y = r.CloneFor(_workbook);
                }
            }
            return y;
        }

    }
    #endregion
    #region internal class CommentCollection
    /// <summary>
    /// Keeps comments in a list in insertion order; when this collection is its owner sheet's
    /// Shapes collection, Insert keeps at most one comment per cell.
    /// </summary>
    [System.Reflection.DefaultMember("Item")]
    internal class CommentCollection : System.Collections.IEnumerable
    {
        private Worksheet xs;
        private System.Collections.Generic.List<Comment2> _cells;

        internal CommentCollection(Worksheet s)
        {
            _cells = new System.Collections.Generic.List<Comment2>();
            xs = s;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _cells.GetEnumerator();
        }

        public int Count
        {
            get { return _cells.Count; }
        }

        public Worksheet Owner
        {
            get { return xs; }
        }

        /// <summary>
        /// An index outside 0..Count-1 throws from the underlying list.
        /// </summary>
        public Comment2 GetAt(int index)
        {
            return _cells[index];
        }

        public void Clear()
        {
            _cells.Clear();
        }
        public bool Contains(Comment2 cell)
        {
            return _cells.Contains(cell);
        }
        public int IndexOf(Comment2 cell)
        {
            return _cells.IndexOf(cell);
        }
        public void Remove(Comment2 cell)
        {
            _cells.Remove(cell);
        }
        public void RemoveAt(int i)
        {
            _cells.RemoveAt(i);
        }

        /// <summary>
        /// Appends by inserting at Count; Insert adjusts the index when it removes an older comment
        /// for the same cell.
        /// </summary>
        public Comment2 Append2(Comment2 cell)
        {
            return Insert(Count, cell);
        }

        public Comment2 Add(int r, int c, string value)
        {
            return Add(r, c, value, null);
        }

        /// <summary>
        /// Add a new comment to the collection.
        /// </summary>
        /// <param name="r">the cell row.</param>
        /// <param name="c">the cell column.</param>
        /// <param name="value">the comment text.</param>
        /// <param name="note">the note of the comment.</param>
        public Comment2 Add(int r, int c, string value, string note)
        {
            return Add(r, c, value, note, false);
        }

        /// <summary>
        /// A negative row or column adds nothing and returns null. With useRTF set and a note that
        /// is not already RTF, the note is wrapped in an RTF document that shows the comment text
        /// in bold, then a colon, then the note.
        /// </summary>
        public Comment2 Add(int r, int c, string value, string note, bool useRTF)
        {
            if (r < 0 || c < 0)
            {
                return null;
            }

            if (note != null && !note.StartsWith("{\\rtf") && useRTF)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("{\\rtf1{\\fonttbl{\\f0\\fnil Calibri;}{\\f1\\fnil Tahoma;}}");
                sb.Append("{\\colortbl \\red0\\green0\\blue0;\\red0\\green0\\blue0;}");
                sb.Append("\\pard\\cf0\\f0\\fs22\\b\\cf1\\fs18\\f1 ").Append(value);
                sb.Append(":\\b0 ").Append("\n").Append(note).Append("\\par}");
                note = sb.ToString();
            }

            return Append2(new Comment2(Owner, r, c, value, note));
        }


        /// <summary>
        /// Invalid comments are rejected with null. In the sheet's Shapes collection, earlier
        /// comments on the same cell are removed first and i drops by one per removal, so appending
        /// stays at the end: with Count 3 and one duplicate, i becomes 2, which is the new end. The
        /// comment is then bound to this owner.
        /// </summary>
        public Comment2 Insert(int i, Comment2 cell)
        {
            if (cell.IsInvalid)
                return null;

            if (Owner != null && Owner.Shapes == this)
            {
                System.Collections.Generic.List<Comment2> relist = new System.Collections.Generic.List<Comment2>();
                for (int j = 0; j < Owner.Shapes.Count; j++)
                {
                    Comment2 c = Owner.Shapes.GetAt(j);
                    if (c.Row == cell.Row && c.Column == cell.Column)
                    {
                        relist.Add(c);
                    }
                }

                foreach (Comment2 c in relist)
                {
                    _cells.Remove(c);
                    i--;
                }
            }

            _cells.Insert(i, cell);
            cell.Sheet = Owner;
            return cell;
        }

        /// <summary>
        /// Each comment is cloned onto the target sheet and added straight to the list, so Insert's
        /// duplicate removal is not applied.
        /// </summary>
        internal CommentCollection CloneFor(Worksheet ds)
        {
            CommentCollection cc = new CommentCollection(ds);
            foreach (Comment2 cell in this)
                cc._cells.Add(cell.CloneFor(ds));
            return cc;
        }
    }
    #endregion
    #region internal class Comment2
    /// <summary>
    /// Sheet is read and written through the CommentShape anchor, so the getter and setter need an
    /// anchor; Row and Column of -1 mark an invalid comment.
    /// </summary>
    internal class Comment2 : ICloneable
    {
        private bool _visible;
        private String _value;
        private CommentShape _anchor;

        internal int row;
        internal int column;
        private int _order;

        /// <summary>
        /// Creates a new comment.
        /// </summary>
        /// <param name="r">the row of the cell.</param>
        /// <param name="c">the column of the cell.</param>
        /// <param name="value">the text of the comment.</param>
        /// <param name="comments">the note attached to the cell.</param>
        public Comment2(int r, int c, string value, string comments)
            : this(null, r, c, value, comments)
        {
        }

        /// <summary>
        /// The anchor is created first because setting Sheet writes into _anchor.OwnerSheet.
        /// </summary>
        internal Comment2(Worksheet sht, int r, int c, string value, string comments)
        {
            _anchor = new CommentShape(sht, comments);
            this.Sheet = sht;
            this.Text = value;
            this.Row = r;
            this.Column = c;
        }

        /// <summary>
        /// Reads row, column, flag word, order and text in that order, and takes Visible from bit 0
        /// of the flags. No anchor is created, so IsInvalid stays true and Insert rejects the
        /// comment until Binding is set.
        /// </summary>
        internal Comment2(BiffReader record)
        {
            this.Row = record.ReadUInt16();
            this.Column = record.ReadUInt16();
            int gf = record.ReadUInt16();
            this.Visible = (gf & 1) != 0;
            Order = record.ReadUInt16();
            this.Text = record.ReadString();
        }
        #region ICloneable implementation
        object ICloneable.Clone()
        {
            return CloneDetached();
        }
        public Comment2 CloneDetached()
        {
            return CloneFor(null);
        }
        #endregion

        /// <summary>
        /// The anchor is copied onto the target sheet before Sheet is assigned, because the
        /// assignment goes through the new anchor.
        /// </summary>
        internal Comment2 CloneFor(Worksheet clonedSheet)
        {
            Comment2 cell = (Comment2)MemberwiseClone();
            cell._anchor = (CommentShape)_anchor.CopyToSheet(clonedSheet);

            cell.Sheet = clonedSheet;

            return cell;
        }

        internal bool IsInvalid
        {
            get { return _anchor == null || Row == -1 || Column == -1; }
        }

        /// <summary>
        /// Also sets the anchor's HasBorder when an anchor exists; without an anchor only the flag
        /// is stored.
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_anchor != null)
                {
                    _anchor.HasBorder = value;
                }
                _visible = value;
            }
        }

        public int Row
        {
            get { return row; }
            set { row = value; }
        }

        public int Column
        {
            get { return column; }
            set { column = value; }
        }

        public string Text
        {
            get { return _value; }
            internal set { _value = value; }
        }

        public Worksheet Sheet
        {
            get { return _anchor.Sheet; }
            internal set { _anchor.OwnerSheet = value; }
        }

        /// <summary>
        /// Uses FindCell, so the result is null when the commented position has no cell.
        /// </summary>
        public Cell2 Cell
        {
            get { return Sheet.FindCell(Row, Column); }
        }

        public CommentShape Binding
        {
            get { return _anchor; }
            internal set { _anchor = value; }
        }

        internal int Order
        {
            get { return _order; }
            set { _order = value; }
        }

        // Writes the NOTE record of this comment.
        internal void WriteRecord(BiffWriter writer)
        {
            // Fields are written in the order the BiffReader constructor reads them: row, column,
            // flags, order, then text; the flag word is always written as 0, and row, column and
            // order are cast to ushort.
            int optionFlags = 0x0;

            writer.BeginRecord(RecordType.Note);
            writer.WriteUInt16((ushort)this.Row);
            writer.WriteUInt16((ushort)this.Column);
            writer.WriteUInt16((ushort)optionFlags);
            writer.WriteUInt16((ushort)this.Order);

            // Just simple strings
            writer.WriteString(this.Text);
            writer.WriteByte((byte)0x0);
            writer.EndRecord();
        }
    }
    #endregion
}
