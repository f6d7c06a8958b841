/*
 * Area token whose relative coordinates hold offsets from a formula cell, as produced by
 * AreaReferenceToken.ToRelative2. It reports the Area3d kind and adjusts large offsets while
 * writing. ToAbsolute turns it back into an AreaReferenceToken for a given formula cell.
 */
using System.IO;

namespace C1.ZenraFen.Tokens
{
    /// <summary>
    /// Area reference whose relative parts are offsets from the formula cell.
    /// </summary>
    internal class RelativeAreaReferenceToken : AreaReferenceToken
    {
        public RelativeAreaReferenceToken(Workbook doc)
            : base(doc)
        {
        }

        public RelativeAreaReferenceToken(Workbook doc, string strRow)
            : base(doc, strRow)
        {
        }

        public override TokenKind Kind
        {
            get
            {
                return TokenKind.Area3d;
            }
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            // The four coordinates are saved so they can be restored after writing; without the
            // restore, each write would lower them again.
            int row = Row;
            int column = Column;
            int lrow = LastRow;
            int lcol = LastColumn;
            if (this.ExcelVersion == CalcEngineType.Excel)
            {
                // For the Excel engine, any coordinate above the Biff8 limit is lowered by the gap
                // between the OpenXml and Biff8 limits. With OpenXml limit X and Biff8 limit B, an
                // offset stored as X-5 is written as B-5, and smaller values are written
                // unchanged.
                if (Row > Workbook.RowLimit(ExcelFormatVersion.Biff8))
                    Row -= Workbook.RowLimit(ExcelFormatVersion.OpenXml) - Workbook.RowLimit(ExcelFormatVersion.Biff8);
                if (Column > Workbook.ColumnLimit(ExcelFormatVersion.Biff8))
                    Column -= Workbook.ColumnLimit(ExcelFormatVersion.OpenXml) - Workbook.ColumnLimit(ExcelFormatVersion.Biff8);
                if (LastRow > Workbook.RowLimit(ExcelFormatVersion.Biff8))
                    LastRow -= Workbook.RowLimit(ExcelFormatVersion.OpenXml) - Workbook.RowLimit(ExcelFormatVersion.Biff8);
                if (LastColumn > Workbook.ColumnLimit(ExcelFormatVersion.Biff8))
                    LastColumn -= Workbook.ColumnLimit(ExcelFormatVersion.OpenXml) - Workbook.ColumnLimit(ExcelFormatVersion.Biff8);
            }
            base.Write(writer);
            Row = row;
            Column = column;
            LastRow = lrow;
            LastColumn = lcol;
        }

        /// <summary>
        /// Inverse of ToRelative2, applied to each relative part. An offset of 0 gives the formula
        /// row or column, an offset below half the maximum is added, and a larger one is added and
        /// then reduced by the maximum. With MaxRows 1000 and formula row 10, 995 gives 5 and 1005
        /// gives 15; absolute parts are copied unchanged.
        /// </summary>
        public AreaReferenceToken ToAbsolute(int row, int column)
        {
            AreaReferenceToken area3d = new AreaReferenceToken(this.Doc);
            area3d.Row = this.Row;
            area3d.Column = this.Column;
            area3d.LastRow = this.LastRow;
            area3d.LastColumn = this.LastColumn;
            area3d.RowRelative = this.RowRelative;
            area3d.ColumnRelative = this.ColumnRelative;
            area3d.LastRowRelative = this.LastRowRelative;
            area3d.LastColumnRelative = this.LastColumnRelative;
            if (area3d.RowRelative == RelativeFlag.Relative)
            {
                int rows = this.Doc.MaxRows;
                area3d.Row = (this.Row == 0) ? row : ((this.Row < rows / 2) ? (row + this.Row) : (row + this.Row - rows));
            }
            if (area3d.ColumnRelative == RelativeFlag.Relative)
            {
                int columns = this.Doc.MaxColumns;
                area3d.Column = (this.Column == 0) ? column : ((this.Column < columns / 2) ? (column + this.Column) : (column + this.Column - columns));
            }
            if (area3d.LastRowRelative == RelativeFlag.Relative)
            {
                int rows = this.Doc.MaxRows;
                area3d.LastRow = (this.LastRow == 0) ? row : ((this.LastRow < rows / 2) ? (row + this.LastRow) : (row + this.LastRow - rows));
            }
            if (area3d.LastColumnRelative == RelativeFlag.Relative)
            {
                int columns = this.Doc.MaxColumns;
                area3d.LastColumn = (this.LastColumn == 0) ? column : ((this.LastColumn < columns / 2) ? (column + this.LastColumn) : (column + this.LastColumn - columns));
            }
			area3d.SetArrayType(this.PtgArrayType);
            return area3d;
        }
    }
}
