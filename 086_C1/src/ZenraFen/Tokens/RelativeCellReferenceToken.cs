/*
 * Cell token whose relative parts are offsets from a formula cell, as made by
 * CellReferenceToken.ToRelative. It reports the Ref3d kind and lowers large offsets to the Biff8
 * limits while writing. ToAbsolute rebuilds a CellReferenceToken from it.
 */
using System.IO;

namespace C1.ZenraFen.Tokens
{
    /// <summary>
    /// Cell reference whose relative parts are offsets from the formula cell.
    /// </summary>
    internal class RelativeCellReferenceToken : CellReferenceToken
    {
        public RelativeCellReferenceToken(Workbook doc)
            : base(doc)
        {
        }

        public RelativeCellReferenceToken(Workbook doc, string cellName)
            : base(doc, cellName)
        {
        }

        public override TokenKind Kind
        {
            get
            {
                return TokenKind.Ref3d;
            }
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            // Row and column are saved and restored around the write, so the adjustment below
            // never changes the token itself.
            int row = Row;
            int column = Column;
            if (this.ExcelVersion == CalcEngineType.Excel)
            {
                if (Row > Workbook.RowLimit(ExcelFormatVersion.Biff8))
                    Row -= Workbook.RowLimit(ExcelFormatVersion.OpenXml) - Workbook.RowLimit(ExcelFormatVersion.Biff8);
                if (Column > Workbook.ColumnLimit(ExcelFormatVersion.Biff8))
                    Column -= Workbook.ColumnLimit(ExcelFormatVersion.OpenXml) - Workbook.ColumnLimit(ExcelFormatVersion.Biff8);
            }
            base.Write(writer);
            Row = row;
            Column = column;
        }

        /// <summary>
        /// Each relative part becomes an absolute coordinate. An offset of 0 gives the formula
        /// cell's row or column, an offset below half the maximum is added, and a larger one is
        /// added and then reduced by the maximum. With MaxColumns 256 and formula column 3, 254
        /// gives 3+254-256 = 1.
        /// </summary>
        public CellReferenceToken ToAbsolute(int row, int column)
        {
            CellReferenceToken cellRef = new CellReferenceToken(this.Doc);
            cellRef.Row = this.Row;
            cellRef.Column = this.Column;
            cellRef.RowRelative = this.RowRelative;
            cellRef.ColumnRelative = this.ColumnRelative;
            if (cellRef.RowRelative == RelativeFlag.Relative)
            {
                int rows = this.Doc.MaxRows;
                cellRef.Row = (this.Row == 0) ? row : ((this.Row < rows / 2) ? (row + this.Row) : (row + this.Row - rows));
            }
            if (cellRef.ColumnRelative == RelativeFlag.Relative)
            {
                int columns = this.Doc.MaxColumns;
                cellRef.Column = (this.Column == 0) ? column : ((this.Column < columns / 2) ? (column + this.Column) : (column + this.Column - columns));
            }
            cellRef.SetArrayType(this.PtgArrayType);
            return cellRef;
        }
    }
}
