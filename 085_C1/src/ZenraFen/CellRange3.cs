/*
 * Describes a rectangular block of cells, optionally spread over a run of sheets, as inclusive
 * first and last sheet, row and column indexes, with an absolute or relative reference type for
 * each row and column end. Ranges are built from indexes, from a worksheet, or by parsing text
 * such as Sheet1:Sheet3!A1:D5, and ToString writes that form back using a CellReference for each
 * corner. Normalize runs from the index constructor and from the LastRow, LastColumn and LastSheet
 * setters. It replaces negative starts and swaps each start/end pair into ascending order where
 * the reference types allow. Value and Style read or write the cells of every covered sheet, and
 * ContainsCell, ContainsRange, Intersects and ExpandTo compare or merge bounds.
 */
namespace C1.ZenraFen {

    /// <summary>
    /// Each row and column end carries one of these, and Normalize swaps a start and end only when
    /// their types match.
    /// </summary>
    enum ReferenceType : byte { Absolute, Relative }

    // An internal class used to represent a rectangular range of cells in an Excel book
    internal class CellRange3 {

        /// <summary>
        /// Every end is -1 against a start of 0, so RowCount, ColumnCount and SheetCount are all 0
        /// and IsEmpty is true; the string constructor keeps these sheet values when the text has
        /// no sheet part.
        /// </summary>
        public CellRange3 ()
        {
            this.rowType = ReferenceType.Relative;
            this.colType = ReferenceType.Relative;
            this.rowType2 = ReferenceType.Relative;
            this.colType2 = ReferenceType.Relative;
            this.sheet = 0;
            this.sheet2 = -1;
            this.row = 0;
            this.row2 = -1;
            this.col = 0;
            this.col2 = -1;
        }

        /// <summary>
        /// A sheet pair of 0 and -1 gives a SheetCount of 0 and no workbook, so ToString writes no
        /// sheet prefix.
        /// </summary>
        public CellRange3 (int r, int r2, int c, int c2)
            : this (0, -1, r, r2, c, c2, ReferenceType.Relative, ReferenceType.Relative, ReferenceType.Relative, ReferenceType.Relative)
        { }

        public CellRange3 (Worksheet sh, int r, int r2, int c, int c2)
            : this (sh, r, r2, c, c2, ReferenceType.Relative, ReferenceType.Relative, ReferenceType.Relative, ReferenceType.Relative)
        { }

        /// <summary>
        /// The delegated constructor validates and normalizes the indexes first, so the checks
        /// below see the ordered ends.
        /// </summary>
        public CellRange3 (Worksheet sh, int r, int r2, int c, int c2, ReferenceType rType, ReferenceType cType, ReferenceType rType2, ReferenceType cType2)
            :this (0, -1, r, r2, c, c2, rType, cType, rType2, cType2)
        {
            if(sh != null) {
                // When sh.g() is null, the else branch sets both sheet bounds to 0 but leaves book
                // null, so ToString still omits the sheet prefix.
                if(sh.g() != null) {
                    this.book = sh.g();
                    // Both sheet bounds get the sheet's position in the collection, which makes
                    // this a range on one sheet with a SheetCount of 1.
                    this.sheet = this.sheet2 = this.book.k().IndexOf (sh);
                    // The message shows the bound minus one, the largest index that passes; for
                    // example, if book.g() returns 100, a row2 of 100 throws and the text reports
                    // 99.
                    if(this.row2 >= this.book.g()) {
                        string s = C1.Util.Localization.Localizer.a ("Maximum number of rows exceeded ({0}).");
                        throw new System.ArgumentException (string.Format (s, this.book.g() - 1));
                    }
                    if(this.col2 >= this.book.m()) {
                        string s = C1.Util.Localization.Localizer.a ("Maximum number of columns exceeded ({0}).");
                        throw new System.ArgumentException (string.Format(s, this.book.m() - 1));
                    }
                }
                else
                    this.sheet = this.sheet2 = 0;
            }
        }

        /// <summary>
        /// A single cell, with the same reference types used for both corners.
        /// </summary>
        public CellRange3 (Worksheet sh, int row, int col, ReferenceType rType, ReferenceType cType)
            : this (sh, row, row, col, col, rType, cType, rType, cType)
        { }

        /// <summary>
        /// Only the starts are rejected when negative; a negative end is treated as 0 by Normalize
        /// when comparing, so r=3, r2=-1 becomes rows 0 to 3, while r=0, r2=-1 is kept and RowCount
        /// is 0.
        /// </summary>
        public CellRange3 (int sh, int sh2, int r, int r2, int c, int c2, ReferenceType rType, ReferenceType cType, ReferenceType rType2, ReferenceType cType2)
        {
            if(r < 0 || c < 0)
                throw new System.ArgumentException (C1.Util.Localization.Localizer.a ("Negative begin index of cell range."));
            // Both sheet bounds share the 32767 ceiling, and a negative sheet index is not
            // rejected here.
            if(sh > 32767 || sh2 > 32767)
                throw new System.ArgumentException (C1.Util.Localization.Localizer.a ("Maximum number of sheets (32767)."));
            this.rowType = rType;
            this.colType = cType;
            this.rowType2 = rType2;
            this.colType2 = cType2;
            this.sheet = sh;
            this.sheet2 = sh2;
            this.row = r;
            this.row2 = r2;
            this.col = c;
            this.col2 = c2;
            // This must run after every field is set, because it compares each start with its end
            // and with both reference types.
            this.Normalize ();
        }

        /// <summary>
        /// The sheet's u() text and '!' are prefixed, unquoted, to the range text, which is then
        /// parsed by the workbook form; sh is dereferenced, so it must not be null.
        /// </summary>
        public CellRange3 (Worksheet sh, string range)
            : this (sh.g(), string.Format ("{0}!{1}", sh.u(), range))
        { }

        /// <summary>
        /// Parses [sheet[:sheet]!]ref[:ref], starting from the default constructor so any part not
        /// given keeps its empty defaults.
        /// </summary>
        public CellRange3 (Workbook xl, string range) : this()
        {
            this.book = xl;
            string s = range.Trim();
            string tail;
            // Only the first two pieces of the split are used; text after a second '!' is not
            // read.
            string[] refs = s.Split('!');
            if(refs.Length == 1)
                tail = refs[0];
            else {
                // Single quotes are trimmed from each sheet name before lookup, so 'My Sheet'
                // resolves the same as My Sheet.
                string[] sheets = refs[0].Trim().Split(':');
                if(sheets.Length == 1)
                    this.sheet = this.sheet2 = xl.k().IndexOfName(sheets[0].Trim('\''));
                else {
                    this.sheet = xl.k().IndexOfName(sheets[0].Trim('\''));
                    // This goes through the LastSheet setter, so Normalize reorders the two sheet
                    // indexes if the second name comes first in the collection.
                    this.LastSheet = xl.k().IndexOfName(sheets[1].Trim('\''));
                }
                tail = refs[1];
            }
            refs = tail.Trim().Split(':');
            CellReference r;
            // A single reference sets both corners to the same cell, so there is nothing to
            // reorder.
            if(refs.Length == 1) {
                r = new CellReference(refs[0].Trim());
                this.colType = this.colType2 = r.ColumnReferenceType;
                this.rowType = this.rowType2 = r.RowReferenceType;
                this.col = this.col2 = r.ColumnIndex;
                this.row = this.row2 = r.RowIndex;
            }
            else {
                r = new CellReference(refs[0].Trim());
                this.colType = r.ColumnReferenceType;
                this.rowType = r.RowReferenceType;
                this.col = r.ColumnIndex;
                this.row = r.RowIndex;
                r = new CellReference(refs[1].Trim());
                this.colType2 = r.ColumnReferenceType;
                this.rowType2 = r.RowReferenceType;
                this.col2 = r.ColumnIndex;
                this.row2 = r.RowIndex;
                // Normalize runs only after both corners are set; with matching types, D5:A1
                // becomes A1:D5.
                this.Normalize();
            }
        }

        // Output in Excel range form, e.g. Sheet1!A1:D2, A:IV, 5:8, 4:4, A1IV65536 etc.
        public override string ToString()
        {
            // A range with no rows and no columns prints as an empty string.
            if(this.RowCount < 1 && this.ColumnCount < 1)
                return string.Empty;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // Sheet
            if(this.Workbook != null && this.SheetCount > 0 && this.sheet >= 0) {
                SheetCollection sheets = this.Workbook.k();
                // The sheet prefix is written only when the first sheet index lies inside the
                // collection; a range over several sheets writes the first and last names
                // separated by ':'.
                if(this.sheet < sheets.SheetCount) {
                    if(this.FirstSheet != this.LastSheet) {
                        sb.Append (QuoteIfNeeded(sheets.c(this.sheet).u())).Append(':').Append(QuoteIfNeeded(sheets.c(this.sheet2).u()));
                    }
                    else
                        sb.Append (QuoteIfNeeded(sheets.c (this.sheet).u()));
                    // The '!' is added only if some name was written.
                    if(sb.Length > 0)
                        sb.Append('!');
                }
            }

            // Row:Col..Row2:Col2
            if(this.FirstRow != this.LastRow || this.FirstColumn != this.LastColumn) {
                // A RowCount below 1 passes -1 as the row, and a column span equal to the
                // workbook's m() value, or an empty one, passes -1 as the column to CellReference.
                int rel1 = this.RowCount > 0 ? this.FirstRow : -1;
                int rel2 = this.ColumnCount > 0 && (this.Workbook == null || this.ColumnCount != this.Workbook.m()) ? this.FirstColumn : -1;
                CellReference kk1 = new CellReference(rel1, rel2, this.RowStartRefType, this.ColStartRefType);
                sb.Append(kk1.ToString()).Append(':');
                // The end corner always uses LastRow, even when the start row was passed as -1;
                // only the column test is repeated.
                rel2 = this.Workbook == null || this.ColumnCount != this.Workbook.m() ? this.LastColumn : -1;
                kk1 = new CellReference(this.LastRow, rel2, this.RowEndRefType, this.ColEndRefType);
                sb.Append(kk1.ToString());
            }
            else {
                // The start and end cell are the same, so only one reference is written and there
                // is no ':'.
                int rel1 = this.RowCount > 0 ? this.FirstRow : -1;
                int rel2 = this.ColumnCount > 0 && (this.Workbook == null || this.ColumnCount != this.Workbook.m()) ? this.FirstColumn : -1;
                CellReference kk = new CellReference(rel1, rel2, this.RowStartRefType, this.ColStartRefType);
                sb.Append(kk.ToString());
            }
            return sb.ToString();
        }
        /// <summary>
        /// True only when both counts are below 1; a range with rows but no columns does not count
        /// as empty.
        /// </summary>
        public bool IsEmpty
        { 
            get
            {
                return this.RowCount < 1 && this.ColumnCount < 1;
            }
        }

		#region Public[Properties]

        // Range indexer data (readonly)
        public int FirstRow
        {
            get
            {
                return this.row;
            }
        }
        public int FirstColumn
        {
            get
            {
                return this.col;
            }
        }
        /// <summary>
        /// The count is inclusive: rows 2 to 5 give 4, and the default end of -1 gives 0.
        /// </summary>
        public int RowCount
        {
            get
            {
                return this.row2 - this.row + 1;
            }
        }
        public int ColumnCount
        {
            get
            {
                return this.col2 - this.col + 1;
            }
        }
        /// <summary>
        /// A sheet-less range (0 to -1) gives 0, which ToString treats as having no sheet prefix.
        /// </summary>
        public int SheetCount
        {
            get
            {
                return this.sheet2 - this.sheet + 1;
            }
        }

        // Range indexer data
        public int LastRow
        {
            get
            {
                return this.row2;
            }
            // Setting an end calls Normalize, so with matching types a value below the start swaps
            // the pair and the new value becomes the start.
            set
            {
                this.row2 = value;
                this.Normalize();
            }
        }
        public int LastColumn
        {
            get
            {
                return this.col2;
            }
            set
            {
                this.col2 = value;
                this.Normalize();
            }
        }
        public ReferenceType RowStartRefType
        {
            get
            {
                return this.rowType;
            }
            // Changing a reference type does not renormalize, so the order of the ends is left as
            // it is.
            internal set
            {
                this.rowType = value;
            }
        }
        public ReferenceType ColStartRefType
        {
            get
            {
                return this.colType;
            }
            internal set
            {
                this.colType = value;
            }
        }
        public ReferenceType RowEndRefType
        {
            get
            {
                return this.rowType2;
            }
            internal set
            {
                this.rowType2 = value;
            }
        }
        public ReferenceType ColEndRefType
        {
            get
            {
                return this.colType2;
            }
            internal set
            {
                this.colType2 = value;
            }
        }
        public Workbook Workbook
        {
            get
            {
                return this.book;
            }
            internal set
            {
                this.book = value;
            }
        }
        public int FirstSheet
        {
            get
            {
                return this.sheet;
            }
            // Unlike LastSheet, this setter does not call Normalize, so when both are set,
            // FirstSheet should be set first.
            internal set
            {
                this.sheet = value;
            }
        }
        public int LastSheet
        {
            get
            {
                return this.sheet2;
            }
            set
            {
                this.sheet2 = value;
                this.Normalize();
            }
        }
        public Worksheet[] GetSheets()
        {
            System.Collections.ArrayList sheets = new System.Collections.ArrayList();
            // With no workbook or a negative sheet bound, the result is an empty array; otherwise
            // it holds the sheets from sheet to sheet2 inclusive.
            if (this.Workbook != null && this.sheet >= 0 && this.sheet2 >= 0)
            {
                for (int si = this.sheet; si <= this.sheet2; si++)
                    sheets.Add(this.Workbook.k().c(si));
            }
            return (Worksheet[])sheets.ToArray(typeof(Worksheet));
        }
        public object Value
        {
            get
            {
                if(this.Workbook == null)
                    return null;
                Worksheet[] sheets = this.GetSheets();
                if(sheets.Length == 0)
                    return null;
                // When exactly one sheet is covered and w().d accepts the range, only the top-left
                // cell's value is returned.
                if (sheets.Length == 1 && sheets[0].w().d(this))
                     return sheets[0].d(this.row, this.col).c();

                // Otherwise every cell of every sheet is visited row by row, and '\n' is added
                // after each cell; values that are neither string nor double add only that
                // separator.
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                CellFormat cellFormat;
                object cellValue;
                foreach (Worksheet sheet in sheets)
                {
                    for (int i = this.row; i <= this.row2; i++)
                    {
                        for (int j = this.col; j <= this.col2; j++)
                        {
                            cellFormat = sheet.d(i, j).e();
                            cellValue = sheet.d(i, j).c();

                            // Environment.NewLine inside text is reduced to \n so it matches the
                            // cell separator.
                            if (cellValue is string)
                                sb.Append(((string) cellValue).Replace(System.Environment.NewLine, "\n"));
                            else if (cellValue is double)
                            {
                                // A format containing '$' gives invariant-culture currency output;
                                // otherwise the current culture's symbol and then the UI culture's
                                // symbol are looked for, and the last fallback is fixed-point "f",
                                // so 3.14159 gives 3.14 in en-US.
                                if (cellFormat != null && cellFormat.z().IndexOf("$") > -1)
                                    sb.Append(((double) cellValue).ToString("c",
                                        System.Globalization.CultureInfo.InvariantCulture));
                                else if (cellFormat != null && cellFormat.z().IndexOf
                                             (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol) > -1)
                                    sb.Append(((double)cellValue).ToString("c"));
                                else if (cellFormat != null && cellFormat.z().IndexOf
                                             (System.Globalization.CultureInfo.CurrentUICulture.NumberFormat.CurrencySymbol) > -1)
                                    sb.Append(((double)cellValue).ToString("c",
                                        System.Globalization.CultureInfo.CurrentUICulture));
                                else sb.Append(((double)cellValue).ToString("f"));
                            }
                            sb.Append("\n");
                        }
                    }
                }
                return sb.ToString();
            }
            set
            {
                // With no workbook or no covered sheets, the assignment is ignored without error.
                if(this.Workbook == null)
                    return;
                Worksheet[] sheets = this.GetSheets();
                if(sheets.Length == 0)
                    return;
                if(sheets.Length == 1 && sheets[0].w().d(this))
                    sheets[0].d(this.row, this.col).a(value);
                else {
                    // The same value object is assigned to every cell on every covered sheet.
                    foreach(Worksheet sheet in sheets) {
                        for(int i = this.row; i <= this.row2; i++)
                            for(int j = this.col; j <= this.col2; j++)
                                sheet.d(i, j).a(value);
                    }
                }
            }
        }
        public CellFormat Style
        {
            get
            {
                if(this.Workbook == null)
                    return null;
                Worksheet[] sheets = this.GetSheets();
                if(sheets.Length == 0)
                    return null;
                if(sheets.Length == 1 && sheets[0].w().d(this))
                    return sheets[0].d(this.row, this.col).e();
                // The first cell returned by b supplies the format to start from, and each later
                // non-null format is combined with it through a(cs, false); cells for which b
                // returns null are skipped, unlike the setter, which uses d.
                CellFormat cs = null;
                foreach(Worksheet sheet in sheets) {
                    for(int i = this.row; i <= this.row2; i++)
                            for(int j = this.col; j <= this.col2; j++)
                            {
                                Cell2 cell = sheet.b(i, j);
                                if (cell != null)
                                {
                                    if (cs == null)
                                        cs = cell.e();
                                    else
                                    {
                                        CellFormat formatted = cell.e();
                                        if (formatted != null)
                                            cs = formatted.a(cs, false);
                                    }
                                }
                            }
                }
                return cs;
            }
            set
            {
                if(this.Workbook == null)
                    return;
                Worksheet[] sheets = this.GetSheets();
                if(sheets.Length== 0)
                    return;
                if(sheets.Length == 1 && sheets[0].w().d(this))
                    sheets[0].d(this.row, this.col).a(value);
                else {
                    // Each covered cell receives the same format object.
                    foreach(Worksheet sheet in sheets) {
                        for(int i = this.row; i <= this.row2; i++)
                            for(int j = this.col; j <= this.col2; j++)
                                sheet.d(i, j).a(value);
                    }
                }
            }
        }
        #endregion Public[Properties]
        #region Public[Methods]
        public bool ContainsCell(Worksheet sh, int r, int c)
        {
            // Sheets are checked only when sh has a workbook: a sheet from another workbook fails,
            // as does one whose index lies outside sheet..sheet2. With a null sheet, only rows and
            // columns are compared.
            if(sh != null && sh.g() != null) {
                if (sh.g() != this.Workbook)
                    return false;
                int shInd = sh.g().k().IndexOf(sh);
                if(this.sheet > shInd || shInd > this.sheet2)
                    return false;
            }
            if(this.row <= r && this.row2 >= r && this.col <= c && this.col2 >= c)
                return true;
            return false;
        }
        public bool ContainsRange(CellRange3 br)
        {
            // Sheet bounds are compared only when both ranges have workbooks; otherwise only the
            // row and column bounds decide.
            if(this.Workbook != null && br.Workbook != null) {
                if(br.Workbook != this.Workbook)
                    return false;
                if(this.sheet > br.FirstSheet || this.sheet2 < br.LastSheet)
                    return false;	// NOTE: 3D range includes 2D ranges from Low to High sheets
            }
            // All bounds are inclusive, so A1:D5 contains B2:D5 and contains itself.
            if(this.row <= br.FirstRow && this.row2 >= br.LastRow && this.col <= br.FirstColumn && this.col2 >= br.LastColumn)
                return true;
            return false;
        }
        public bool Intersects(CellRange3 br)
        {
            if(this.Workbook != null && br.Workbook != null) {
                if(this.Workbook != br.Workbook)
                    return false;
                if(this.sheet > br.LastSheet || this.sheet2 < br.FirstSheet)
                    return false;
            }
            // The ranges overlap unless one lies wholly before the other on some axis; rows 1-3
            // and rows 3-6 share row 3.
            if(this.row > br.LastRow || this.row2 < br.FirstRow)
                return false;
            if(this.col > br.LastColumn || this.col2 < br.FirstColumn)
                return false;
            return true;
        }
        #endregion Public[Methods]
        #region Internal[Methods]
        
        internal CellRange3 Clone()
        {
            // The copy is shallow, so the clone shares the same workbook object.
            return (CellRange3)this.MemberwiseClone();
        }
        internal void ExpandTo(CellRange3 br)
        {
            // Sheets are merged only when both ranges have the same non-null workbook; rows and
            // columns always take min and max.
            if(this.Workbook != null && br.Workbook != null && this.Workbook == br.Workbook) {
                this.sheet = System.Math.Min(this.sheet, br.FirstSheet);
                this.sheet2 = System.Math.Max(this.sheet2, br.LastSheet);
            }
            // Normalize does not run and the reference types are unchanged; expanding a default
            // range (rows 0 to -1) by rows 3 to 5 gives 0 to 5, because the start 0 is kept.
            this.row = System.Math.Min(this.row, br.FirstRow);
            this.row2 = System.Math.Max(this.row2, br.LastRow);
            this.col = System.Math.Min(this.col, br.FirstColumn);
            this.col2 = System.Math.Max(this.col2, br.LastColumn);
        }
        internal void Normalize()
        {
            int	ax = this.sheet2,
                r = this.row2,
                cx = this.col2;

            // -1 itself is kept as a sheet end; only lower values become 0.
            if(ax < -1)			// Corrupted range
                ax = 0;
            if(r < 0)
                r = 0; 
            if(cx < 0)
                cx = 0;
            // A start below its limit is replaced by the adjusted end, so row -2 with row2 4
            // becomes 4 to 4.
            if(this.sheet < -1)
                this.sheet = ax;
            if(this.row < 0)
                this.row = r;
            if(this.col < 0)
                this.col = cx;
            // Sheet bounds are reordered whatever the reference types are: sheet 4 with sheet2 1
            // becomes 1 to 4.
            if(this.sheet > ax) {
                this.sheet2 = this.sheet;
                this.sheet = ax;
            }
            if(this.row > r && this.rowType == this.rowType2) {	// Don't swap start and end when reference types are not equal
                this.row2 = this.row;
                this.row = r;
            }
            // This follows the same rule as rows, so a relative start and an absolute end keep
            // their given order even when the start is larger.
            if(this.col > cx && this.colType == this.colType2) {
                this.col2 = this.col;
                this.col = cx;
            }
        }

        internal static string QuoteIfNeeded (string name)
        {
            // Only a space or a hyphen triggers quoting, so "Q1 Data" is wrapped in single quotes
            // while Sheet1 is returned unchanged.
            if (name.IndexOf(' ') != -1 || name.IndexOf('-') != -1)
                return '\'' + name + '\'';
            return name;
        }
        #endregion Internal[Methods]
        #region Private[Fields]
        /// <summary>
        /// This is null for sheet-less ranges; Value, Style, GetSheets and the sheet prefix in
        /// ToString all need it.
        /// </summary>
        private Workbook book;

        /// <summary>
        /// There is one type per row and column end; ToString passes them to CellReference and
        /// Normalize compares each pair.
        /// </summary>
        private ReferenceType rowType;
        private ReferenceType colType;
        private ReferenceType rowType2;
        private ReferenceType colType2;

        /// <summary>
        /// Each pair is inclusive, and an end of -1 below a start of 0 marks an empty axis.
        /// </summary>
        private int sheet;		// Sheet
        private int sheet2;		// Sheet2 (for 3D refs)
        private int row;		// Row
        private int col;		// Col
        private int row2;		// Row2
        private int col2;		// Col2

        #endregion Private[Fields]
    }
}
