/*
 * Models sheet-qualified cell and area references inside formulas, converting between binary
 * records (Read/Write), display text (ToString) and the coordinates stored in fields.
 * Reference3DToken holds one sheet index and a row/column, each with its own reference-type flag.
 * Area3DToken adds a last sheet, row and column, so one token can describe a rectangle spanning
 * several sheets. SheetCorrect, RowCorrect and ColumnCorrect shift the stored indexes when sheets,
 * rows or columns change, keyed on the sheet's position in the book. Write settles the parameter
 * class from the target cell first, and it relies on the caller having set ExtSheetIndex, because
 * Read does not fill it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace C1.Xaml.Excel.Tokens
{
    // ptgRef3d
    internal class Reference3DToken : Operand3dToken
    {
        /// <summary>
        /// Indexes into Book.Sheets and the sheet grid. The default constructor uses -1 to mean
        /// unset, and ToString omits the sheet prefix while SheetIndex is negative.
        /// </summary>
        int _idxSheet, _row, _col;
        XLReferenceType _refRow, _refColumn;

        /// <summary>
        /// Presets ParamClass to Ref. Token.Create then overwrites it with the class bits of the
        /// record byte.
        /// </summary>
        public Reference3DToken(C1XLBook book)
            : base(book)
        {
            SheetIndex = -1;
            Row = Column = -1;
            RowRef = ColumnRef = XLReferenceType.Relative;
            ParamClass = ParamClassType.Ref;
        }
        /// <summary>
        /// Looks up the sheet by name and throws IndexOutOfRangeException naming it when the sheet
        /// is absent. The cell text is parsed in the book's ReferenceMode. ParamClass is still None
        /// from the Token constructor at this point, so SetParamClass derives it from the target
        /// cell.
        /// </summary>
        public Reference3DToken(C1XLBook book, string sheetName, string cellRef)
            : base(book)
        {
            SheetIndex = book.Sheets.IndexOf(sheetName);
            if (SheetIndex == -1)
                throw new IndexOutOfRangeException(sheetName);
            CellReference cr = new CellReference(cellRef, book.ReferenceMode);
            Row = cr.Row;
            Column = cr.Column;
            RowRef = cr.RowRef;
            ColumnRef = cr.ColumnRef;
            SetParamClass();
        }

        public int SheetIndex { get { return _idxSheet; } set { _idxSheet = value; } }
        public int Row { get { return _row; } set { _row = value; } }
        public int Column { get { return _col; } set { _col = value; } }
        public XLReferenceType RowRef { get { return _refRow; } set { _refRow = value; } }
        public XLReferenceType ColumnRef { get { return _refColumn; } set { _refColumn = value; } }

        internal short ExtSheetIndex { get; set; }

        /// <summary>
        /// The record takes 7 bytes: identifier 1 + ext-sheet number 2 + row 2 + column word 2.
        /// </summary>
        public override int Length { get { return 7; } }
        public override TokenType Identifier { get { return TokenType.Ref3d; } }

        /// <summary>
        /// base.Read consumes the identifier byte. The ext-sheet number is mapped through
        /// BiffExtSheet to a book sheet index (FirstIndex). The column word keeps the column in its
        /// low 14 bits, bit 15 as the row flag and bit 14 as the column flag, so 0xC003 gives
        /// column 3 with both flag values 1.
        /// </summary>
        public override void Read(BinaryReader br)
        {
            base.Read(br);
            SheetIndex = BiffExtSheet.GetExtSheet(Book, br.ReadUInt16()).FirstIndex;
            Row = br.ReadUInt16();
            ushort st = br.ReadUInt16();
            Column = (st & 0x3fff);
            RowRef = (XLReferenceType)((st & 0x8000) >> 15);
            ColumnRef = (XLReferenceType)((st & 0x4000) >> 14);
        }
        /// <summary>
        /// Writes ExtSheetIndex rather than SheetIndex, so the caller must set it first. Each
        /// relative axis sets its bit: row 4 and column 3, both relative, write 0x0004 and then the
        /// column word 0xC003.
        /// </summary>
        public override void Write(BinaryWriter bw)
        {
            SetParamClass();
            base.Write(bw);
            bw.Write(ExtSheetIndex);
            ushort st = 0;
            if (RowRef == XLReferenceType.Relative) st |= 0x8000;
            if (ColumnRef == XLReferenceType.Relative) st |= 0x4000;
            bw.Write((ushort)Row);
            st |= (ushort)Column;
            bw.Write(st);
        }
        /// <summary>
        /// The sheet name, passed through XLCellRange.GetName, and "!" come before the cell text
        /// only while SheetIndex is set.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            if (SheetIndex >= 0)
            {
                XLSheet sheet = Book.Sheets[SheetIndex];
                sb.Append(XLCellRange.GetName(sheet.Name));
                sb.Append("!");
            }
            CellReference cr = new CellReference(Row, Column, RowRef, ColumnRef);
            sb.Append(cr.ToString());
            return sb.ToString();
        }

        /// <summary>
        /// Shifts SheetIndex when the changed sheet sits at or before it. SheetIndex 2 with a
        /// change at position 1 and delta 1 becomes 3, while a change at position 3 leaves it at 2.
        /// </summary>
        internal override void SheetCorrect(XLSheet sheet, int delta)
        {
            if (sheet == null || delta == 0)
                return;
            int index = Book.Sheets.IndexOf(sheet);
            if (index <= SheetIndex)
                SheetIndex += delta;
        }
        /// <summary>
        /// Acts only on the referenced sheet and only when the change row is at or above the stored
        /// row. Row 5 with an insert at row 3 and delta 2 becomes 7, while an insert at row 6
        /// leaves it at 5. The relative/absolute flags play no part in the shift.
        /// </summary>
        internal override void RowCorrect(XLSheet sheet, int row, int delta)
        {
            if (sheet == null || row < 0 || delta == 0)
                return;
            int index = Book.Sheets.IndexOf(sheet);
            if (index != SheetIndex)
                return;
            if (row <= _row)
                _row += delta;
        }
        /// <summary>
        /// Column counterpart of RowCorrect, with the same at-or-before rule.
        /// </summary>
        internal override void ColumnCorrect(XLSheet sheet, int col, int delta)
        {
            if (sheet == null || col < 0 || delta == 0)
                return;
            int index = Book.Sheets.IndexOf(sheet);
            if (index != SheetIndex)
                return;
            if (col <= _col)
                _col += delta;
        }
        /// <summary>
        /// Runs only while ParamClass is None and otherwise keeps the class already set. It first
        /// sets Ref and then looks at the target cell. A formula cell is classified by scanning its
        /// tokens, and a cell with only a value gives Value. A missing cell on an existing sheet
        /// also gives Value, and an out-of-range sheet leaves Ref.
        /// </summary>
        protected void SetParamClass()
        {
            if (ParamClass != ParamClassType.None)
                return;
            ParamClass = ParamClassType.Ref;
            XLSheet sheet = null;
            if (SheetIndex >= 0 && SheetIndex < Book.Sheets.Count)
                sheet = Book.Sheets[SheetIndex];
            XLCell cell = sheet != null ? sheet.GetCell(Row, Column) : null;
            if (cell != null && cell._formula != null)
            {
                // Tokens whose class equals the current pick are skipped, and an ExpressionToken
                // among them switches the pick to Value. The first token with another class
                // becomes the pick, and its descendants are jumped over using ChildCount. A second
                // distinct class stops the scan with Ref. Tokens classed Value, Value give Value;
                // Value followed by Ref gives Ref.
                ParamClassType cellPC = ParamClassType.None;
                Token[] t = cell._formula.Tokens;
                for (int i = 0; i < t.Length; i++)
                {
                    if (t[i].ParamClass == cellPC)
                    {
                        if (t[i] is ExpressionToken)
                            cellPC = ParamClassType.Value;
                        continue;
                    }
                    if (cellPC != ParamClassType.None)
                    {
                        cellPC = ParamClassType.Ref;
                        break;
                    }
                    cellPC = t[i].ParamClass;
                    i += t[i].ChildCount;
                }
                // A formula with no classed token leaves the pick at None, which falls back to
                // Ref.
                ParamClass = cellPC != ParamClassType.None ? cellPC : ParamClassType.Ref;
                return;
            }
            if (cell != null && cell._value != null)
            {
                ParamClass = ParamClassType.Value;
                return;
            }
            if (sheet != null && cell == null)
                ParamClass = ParamClassType.Value;
        }
    }
    // ptgArea3d
    internal class Area3DToken : Reference3DToken
    {
        /// <summary>
        /// Hold the last corner and the last sheet of the span. The inherited SheetIndex, Row and
        /// Column hold the first corner.
        /// </summary>
        int _rowLast, _colLast;
        int _idxLastSheet;
        XLReferenceType _refRowLast, _refColumnLast;

        /// <summary>
        /// On top of the base presets (ParamClass Ref, SheetIndex -1), sets SheetIndexLast to -1.
        /// RowLast and ColumnLast stay 0 until Read or a setter fills them.
        /// </summary>
        public Area3DToken(C1XLBook book)
            : base(book)
        {
            Row = Column = -1;
            SheetIndexLast = -1;
            RowRef = ColumnRef = XLReferenceType.Relative;
        }
        /// <summary>
        /// Splits the text at the first ":". If the part after it has its own "!", the span crosses
        /// sheets. For Sheet1!A1:Sheet3!C5, the part Sheet1!A1 gives SheetIndex and the first
        /// corner, and Sheet3!C5 gives SheetIndexLast and the last corner. Otherwise the whole
        /// text, such as Sheet1!A1:B2, is parsed once: both sheet indexes point to Sheet1, and the
        /// second cell reference gives the last corner. Coordinates are taken only when Parse finds
        /// a sheet name. Text without a ":" after its first character keeps the presets.
        /// </summary>
        public Area3DToken(C1XLBook book, string area3DRef)
            : base(book)
        {
            int index = area3DRef.IndexOf(":");
            string part1, part2;
            if (index > 0)
            {
                part2 = area3DRef.Substring(index + 1);
                bool isDifferentSheets = part2.IndexOf("!") > 0;
                if (isDifferentSheets)
                    area3DRef = area3DRef.Substring(0, index);
                AreaReference ar;
                if (Parse(book, area3DRef, out part1, out ar))
                {
                    SheetIndex = SheetIndexLast = book.Sheets.IndexOf(part1);
                    Row = ar.CellReferences[0].Row;
                    Column = ar.CellReferences[0].Column;
                    RowRef = ar.CellReferences[0].RowRef;
                    ColumnRef = ar.CellReferences[0].ColumnRef;
                    if (ar.CellReferences.Length > 1)
                    {
                        RowLast = ar.CellReferences[1].Row;
                        ColumnLast = ar.CellReferences[1].Column;
                        RowLastRef = ar.CellReferences[1].RowRef;
                        ColumnLastRef = ar.CellReferences[1].ColumnRef;
                    }
                }
                if (isDifferentSheets)
                {
                    if (Parse(book, part2, out part1, out ar))
                    {
                        SheetIndexLast = book.Sheets.IndexOf(part1);
                        RowLast = ar.CellReferences[0].Row;
                        ColumnLast = ar.CellReferences[0].Column;
                        RowLastRef = ar.CellReferences[0].RowRef;
                        ColumnLastRef = ar.CellReferences[0].ColumnRef;
                    }
                }
            }
            if (CellCount > 1 && RowRef == XLReferenceType.Relative && ColumnRef == XLReferenceType.Relative)
                ParamClass = ParamClassType.Ref;
        }
        /// <summary>
        /// Splits the text at "!" into a sheet name and area text. Returns true only when a
        /// non-empty name comes before the "!", so A1:B2 returns false while ar is still parsed.
        /// </summary>
        private bool Parse(C1XLBook book, string part, out string sheetName, out AreaReference ar)
        {
            string[] parts = part.Split("!".ToCharArray());
            sheetName = string.Empty;
            if (parts.Length == 1)
                ar = new AreaReference(parts[0], book.ReferenceMode);
            else
            {
                sheetName = parts[0];
                ar = new AreaReference(parts[1], book.ReferenceMode);
            }
            return !string.IsNullOrEmpty(sheetName);
        }

        public int SheetIndexLast { get { return _idxLastSheet; } set { _idxLastSheet = value; } }
        public int RowLast { get { return _rowLast; } set { _rowLast = value; } }
        public int ColumnLast { get { return _colLast; } set { _colLast = value; } }
        public XLReferenceType RowLastRef { get { return _refRowLast; } set { _refRowLast = value; } }
        public XLReferenceType ColumnLastRef { get { return _refColumnLast; } set { _refColumnLast = value; } }
        /// <summary>
        /// Cells per sheet of the rectangle: rows 0..2 and columns 0..1 give 3 × 2 = 6. The sheet
        /// span is not counted.
        /// </summary>
        public int CellCount { get { return (RowLast - Row + 1) * (ColumnLast - Column + 1); } }

        /// <summary>
        /// The record takes 11 bytes: identifier 1 + ext-sheet 2 + first and last row 2+2 + first
        /// and last column word 2+2.
        /// </summary>
        public override int Length { get { return 11; } }
        public override TokenType Identifier { get { return TokenType.Area3d; } }
        /// <summary>
        /// Does not call base.Read because the layout differs: both rows come before both column
        /// words. The one ext-sheet entry supplies both ends of the sheet span. Each column word is
        /// split as in Reference3DToken.Read.
        /// </summary>
        public override void Read(BinaryReader br)
        {
            ReadIdentifier(br.ReadByte());
            var ext = BiffExtSheet.GetExtSheet(Book, br.ReadUInt16());
            SheetIndex = ext.FirstIndex;
            SheetIndexLast = ext.LastIndex;
            Row = br.ReadUInt16();
            RowLast = br.ReadUInt16();
            ushort st1 = br.ReadUInt16();
            ushort st2 = br.ReadUInt16();
            Column = (st1 & 0x3fff);
            ColumnLast = (st2 & 0x3fff);
            RowRef = (XLReferenceType)((st1 & 0x8000) >> 15);
            ColumnRef = (XLReferenceType)((st1 & 0x4000) >> 14);
            RowLastRef = (XLReferenceType)((st2 & 0x8000) >> 15);
            ColumnLastRef = (XLReferenceType)((st2 & 0x4000) >> 14);
        }
        /// <summary>
        /// Follows Read's layout and writes ExtSheetIndex, which the caller must set. The last row
        /// and column are capped at Book.MaxRows − 1 and Book.MaxColumns − 1, so an area reaching
        /// past the grid is written up to its edge. The first corner is written as stored.
        /// </summary>
        public override void Write(BinaryWriter bw)
        {
            SetParamClass();
            bw.Write(RealIdentifier);
            bw.Write((ushort)ExtSheetIndex);
            ushort st1 = 0, st2 = 0;
            if (RowRef == XLReferenceType.Relative) st1 |= 0x8000;
            if (ColumnRef == XLReferenceType.Relative) st1 |= 0x4000;
            if (RowLastRef == XLReferenceType.Relative) st2 |= 0x8000;
            if (ColumnLastRef == XLReferenceType.Relative) st2 |= 0x4000;
            bw.Write((ushort)Row);
            bw.Write((ushort)Math.Min(Book.MaxRows - 1, (ushort)RowLast));
            st1 |= (ushort)Column;
            st2 |= (ushort)Math.Min(Book.MaxColumns - 1, (ushort)ColumnLast);
            bw.Write(st1);
            bw.Write(st2);
        }
        /// <summary>
        /// Gives Sheet1:Sheet3!… when the span covers several sheets and Sheet1!… when both ends
        /// match. It drops the sheet part while SheetIndex is -1. The two corners are always joined
        /// by ":", even for a one-cell area.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            if (SheetIndex != -1)
            {
                sb.Append(XLCellRange.GetName(Book.Sheets[SheetIndex].Name));
                if (SheetIndexLast != SheetIndex)
                {
                    sb.Append(":");
                    sb.Append(XLCellRange.GetName(Book.Sheets[SheetIndexLast].Name));
                }
                sb.Append("!");
            }
            CellReference cr = new CellReference(Row, Column, RowRef, ColumnRef);
            sb.Append(cr.ToString());
            sb.Append(":");
            cr = new CellReference(RowLast, ColumnLast, RowLastRef, ColumnLastRef);
            sb.Append(cr.ToString());
            return sb.ToString();
        }

        /// <summary>
        /// Shifts the last sheet here and then lets the base shift the first, each by the
        /// at-or-before rule. A span of 1..3 with a change at position 2 and delta 1 becomes 1..4.
        /// </summary>
        internal override void SheetCorrect(XLSheet sheet, int delta)
        {
            if (sheet == null || delta == 0)
                return;
            int index = Book.Sheets.IndexOf(sheet);
            if (index <= SheetIndexLast)
                SheetIndexLast += delta;
            base.SheetCorrect(sheet, delta);
        }
        internal override void RowCorrect(XLSheet sheet, int row, int delta)
        {
            if (sheet == null || row < 0 || delta == 0)
                return;
            int index = Book.Sheets.IndexOf(sheet);
            // Rows shift only on sheets inside the area's sheet span.
            if (index < SheetIndex || index > SheetIndexLast)
                return;
            // Each corner moves on its own. Rows 2..8 with 3 rows inserted at row 5 become 2..11,
            // while the same insert at row 1 gives 5..11.
            if (row <= Row)
                Row += delta;
            if (row <= _rowLast)
                _rowLast += delta;
        }
        internal override void ColumnCorrect(XLSheet sheet, int col, int delta)
        {
            if (sheet == null || col < 0 || delta == 0)
                return;
            int index = Book.Sheets.IndexOf(sheet);
            if (index < SheetIndex || index > SheetIndexLast)
                return;
            // Applies the same per-corner rule to columns, limited to the sheet span as in
            // RowCorrect.
            if (col <= Column)
                Column += delta;
            if (col <= _colLast)
                _colLast += delta;
        }
    }
    // ptgRefErr3d
    internal class ReferenceError3DToken : Reference3DToken
    {
        public ReferenceError3DToken(C1XLBook book)
            : base(book)
        {
        }
        public ReferenceError3DToken(C1XLBook book, string sheetName, string cellRef)
            : base(book, sheetName, cellRef)
        {
        }

        /// <summary>
        /// Inherits Length, Read and Write, so the coordinates still round-trip. Only the
        /// identifier and the displayed "?" differ from a valid reference.
        /// </summary>
        public override TokenType Identifier { get { return TokenType.RefErr3d; } }

        public override string ToString()
        {
            return "?";
        }
    }
    // ptgAreaErr3d
    internal class AreaError3DToken : Area3DToken
    {
        public AreaError3DToken(C1XLBook book)
            : base(book)
        {
        }
        public AreaError3DToken(C1XLBook book, string area3DRef)
            : base(book, area3DRef)
        {
        }

        /// <summary>
        /// Like ReferenceError3DToken, keeps the full area layout for serialization and changes
        /// only the identifier and the displayed text.
        /// </summary>
        public override TokenType Identifier { get { return TokenType.AreaErr3d; } }

        public override string ToString()
        {
            return "?";
        }
    }
}
