namespace C1.Web.Mvc.Grid
{
    // The grid's cell range, aggregate and filter operator, which the grid's members name and no part holds; written from their
    // callers (FlexGridBase, FlexGridBaseBuilder, ColumnBase,
    // FilterCondition).

    /// <summary>
    /// A range of grid cells, from (Row, Col) to (Row2, Col2).
    /// </summary>
    public class CellRange
    {
        public CellRange(int row, int col)
            : this(row, col, row, col)
        {
        }

        public CellRange(int row, int col, int row2, int col2)
        {
            Row = row;
            Col = col;
            Row2 = row2;
            Col2 = col2;
        }

        public int Row { get; set; }

        public int Col { get; set; }

        public int Row2 { get; set; }

        public int Col2 { get; set; }

        public CellRange Clone()
        {
            return new CellRange(Row, Col, Row2, Col2);
        }
    }

    /// <summary>
    /// The aggregate a column shows in its group rows; only the value that the columns name.
    /// </summary>
    public enum Aggregate
    {
        None = 0
    }

    /// <summary>
    /// The comparison of a filter condition (FilterCondition): equal, not equal, greater, greater or equal, less,
    /// less or equal, begins with, ends with, contains, does not contain.
    /// </summary>
    public enum Operator
    {
        EQ,
        NE,
        GT,
        GE,
        LT,
        LE,
        BW,
        EW,
        CT,
        NC
    }
}
