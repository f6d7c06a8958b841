/*
 * Represents a formula operand for a rectangular cell area that can span a range of sheets. It
 * reads and writes a fixed 11-byte binary form, renders the area as formula text, and shifts its
 * sheet, row and column bounds when sheets, rows or columns are inserted or removed. It extends
 * the single-cell 3-D reference, reusing that class's first-corner fields and sheet index and
 * adding a last corner and a last sheet. In the binary form, sheets are stored through an
 * external-sheet index: Read resolves that index to first and last sheet positions, while Write
 * emits ExtSheetIndex as already set.
 */
using System;
using System.Text;

namespace C1.ZenraFen.Tokens
{
    /// <summary>
    /// area3d
    ///      =1fCol 2fRw unionList (comma-concatenated reference tokens like ref ref_err ref3d ref_err3d)
    ///   |ExpNArea
    /// </summary>
    /// <remarks>additional tokens
    /// ExpNArea=1fColFirst 2fRwFirst 3fColLast 3fRwLast rgce
    /// unionList=rgbJou2
    /// </remarks>
    internal class Area3DToken : Reference3DToken
    {
        int _rowLast;
        int _colLast;
        int _idxLastSheet;
        XLReferenceType _refRowLast;
        XLReferenceType _refColumnLast;

        public Area3DToken(C1XLBook book)  : base(book)
        {
            Row = -1;
            Column = -1;
            SheetIndexLast = -1;
            RowRef = XLReferenceType.Relative;
            ColumnRef = XLReferenceType.Relative;
        }

        public Area3DToken(C1XLBook book, string sheetName, string areaRef)
            : base(book)
        {
            // "Sheet1:Sheet3" yields two names, giving the first and last sheet index; a single
            // name sets both indexes to the same sheet.
            string[] sheets = sheetName.Split(':');
            if (sheets.Length == 1)
            {
                SheetIndex = SheetIndexLast = book.Sheets.IndexOf(sheets[0]);
            }
            else
            {
                SheetIndex = book.Sheets.IndexOf(sheets[0]);
                SheetIndexLast = book.Sheets.IndexOf(sheets[1]);
            }
            // The area text is parsed in the book's reference mode; CellReferences[0] becomes the
            // first corner and CellReferences[1] the last.
            AreaReference ar = new AreaReference(areaRef, book.ReferenceMode);

            Row = ar.CellReferences[0].Row;
            Column = ar.CellReferences[0].Column;
            RowRef = ar.CellReferences[0].RowRef;
            ColumnRef = ar.CellReferences[0].ColumnRef;
            RowLast = ar.CellReferences[1].Row;
            ColumnLast = ar.CellReferences[1].Column;
            RowLastRef = ar.CellReferences[1].RowRef;
            ColumnLastRef = ar.CellReferences[1].ColumnRef;

            if (CellCount > 1 && RowRef == XLReferenceType.Relative && ColumnRef == XLReferenceType.Relative)
                ParamClass = ParamClassType.Ref;
        }

        #region Public Properties

        public int SheetIndexLast
        {
            get
            {
                return _idxLastSheet;
            }
            set
            {
                _idxLastSheet = value;
            }
        }

        public int RowLast
        {
            get
            {
                return _rowLast;
            }
            set
            {
                _rowLast = value;
            }
        }

        public int ColumnLast
        {
            get
            {
                return _colLast;
            }
            set
            {
                _colLast = value;
            }
        }

        public XLReferenceType RowLastRef
        {
            get
            {
                return _refRowLast;
            }
            set
            {
                _refRowLast = value;
            }
        }

        public XLReferenceType ColumnLastRef
        {
            get
            {
                return _refColumnLast;
            }
            set
            {
                _refColumnLast = value;
            }
        }

        /// <summary>
        /// Rows times columns, inclusive at both ends: rows 0 to 2 and columns 1 to 4 give 3 * 4 =
        /// 12.
        /// </summary>
        public int CellCount
        {
            get
            {
                return (RowLast - Row + 1) * (ColumnLast - Column + 1);
            }
        }
        #endregion

        /// <summary>
        /// One identifier byte, a two-byte external-sheet index, two row words and two column
        /// words: 1 + 2 + 4 + 4 = 11 bytes.
        /// </summary>
        public override int Length
        {
            get
            {
                return 11;
            }
        }

        public override TokenType Identifier
        {
            get
            {
                return TokenType.Area3d;
            }
        }

        public override void Read(System.IO.BinaryReader br)
        {
            // The class comes from the top three bits of the identifier byte; the external-sheet
            // entry then supplies both the first and the last sheet.
            ReadIdentifier(br.ReadByte());
            // Read ext sheet reference
            BiffExtSheet es = BiffExtSheet.GetExtSheet(Book, br.ReadUInt16());
            SheetIndex = es.FirstIndex;
            SheetIndexLast = es.LastIndex;
            // Read references
            Row = br.ReadUInt16();
            RowLast = br.ReadUInt16();
            //read attributed columns
            ushort aCol = br.ReadUInt16();
            ushort aCol2 = br.ReadUInt16();
            //extract columns
            Column = aCol & 0x3FFF;
            // Each column word keeps the column in its low 14 bits, the row flag in bit 15 and the
            // column flag in bit 14, so 0xC005 gives column 5 with both flags set.
            ColumnLast = aCol2 & 0x3FFF;
            RowRef = (XLReferenceType)((byte)((aCol & 0x8000) >> 15));
            ColumnRef = (XLReferenceType)((byte)((aCol & 0x4000) >> 14));
            RowLastRef = (XLReferenceType)((byte)((aCol2 & 0x8000) >> 15));
            ColumnLastRef = (XLReferenceType)((byte)((aCol2 & 0x4000) >> 14));
        }

        public override void Write(System.IO.BinaryWriter bw)
        {
            SetParamClass();
            bw.Write(RealIdentifier);

            // Neither Read nor the constructors set ExtSheetIndex, so it must hold the right
            // external-sheet entry before writing.
            bw.Write((UInt16)ExtSheetIndex);

            UInt16 aFlags = 0;
            UInt16 aFlags2 = 0;
            if (RowRef == XLReferenceType.Relative)
                aFlags |= 0x8000;
            if (ColumnRef == XLReferenceType.Relative)
                aFlags |= 0x4000;
            if (RowLastRef == XLReferenceType.Relative)
                aFlags2 |= 0x8000;
            if (ColumnLastRef == XLReferenceType.Relative)
                aFlags2 |= 0x4000;
            // write references
            bw.Write((UInt16)Row);
            bw.Write((UInt16)RowLast);
            // Both rows are written before both column words, matching the order Read expects; a
            // column above 0x3FFF would spill into the flag bits.
            aFlags |= (UInt16)Column;
            aFlags2 |= (UInt16)ColumnLast;
            bw.Write(aFlags);
            bw.Write(aFlags2);
        }

        public override string ToString()
        {
            StringBuilder o = new StringBuilder();
            // The sheet prefix appears only when a first sheet is set, and the last sheet is added
            // after ':' only when it differs, e.g. Sheet1:Sheet3!A1:B2.
            if (SheetIndex != -1)
            {
                o.Append(XLCellRange.GetName(Book.Sheets[SheetIndex].Name));
                if (SheetIndexLast != SheetIndex)
                {
                    o.Append(':');
                    o.Append(XLCellRange.GetName(Book.Sheets[SheetIndexLast].Name));
                }
                o.Append('!');
            }
            // Both corners are always written, so a one-cell area prints as A1:A1.
            CellReference r = new CellReference(Row, Column, RowRef, ColumnRef);
            o.Append(r.ToString());
            o.Append(":");
            r = new CellReference(RowLast, ColumnLast, RowLastRef, ColumnLastRef);
            o.Append(r.ToString());
            return o.ToString();
        }

        internal override void SheetCorrect(XLSheet sheet, int delta)
        {
            if (sheet == null || delta == 0)
                return;
            // SheetIndexLast moves when the affected sheet sits at or before it, and base then
            // moves SheetIndex by the same rule. A span of 2..4 with delta 1 at sheet 3 becomes
            // 2..5.
            if (Book.Sheets.IndexOf(sheet) <= SheetIndexLast)
                SheetIndexLast += delta;

            base.SheetCorrect(sheet, delta);
        }

        internal override void RowCorrect(XLSheet sheet, int row, int delta)
        {
            if (sheet == null || row < 0 || delta == 0)
                return;
            // Check in current range
            int ndx = Book.Sheets.IndexOf(sheet);
            // Areas react to any sheet inside their span.
            if (ndx < SheetIndex || ndx > SheetIndexLast)
                return;
            // Any sheet inside the span counts, and each bound moves on its own: rows 3..10 with 2
            // rows inserted at row 5 become 3..12.
            if (row <= Row)
                Row += delta;
            if (row <= _rowLast)
                _rowLast += delta;
        }

        internal override void ColumnCorrect(XLSheet sheet, int col, int delta)
        {
            if (sheet == null || col < 0 || delta == 0)
                return;
            // Check in current range
            int ndx = Book.Sheets.IndexOf(sheet);
            if (ndx < SheetIndex || ndx > SheetIndexLast)
                return;
            // Same rule as for rows: each column bound at or after col moves by delta.
            if (col <= Column)
                Column += delta;
            if (col <= _colLast)
                _colLast += delta;
        }
    }
}
