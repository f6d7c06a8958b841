namespace C1.Scaffolder.Models.GridFilter
{
    /// <summary>
    /// Specifies the type of filter shown for a column.
    /// </summary>
    public enum FilterType
    {
        /// <summary>
        /// Both (3) is the bitwise union of Condition (1) and Value (2).
        /// </summary>
        None = 0,
        Condition = 1,
        Value = 2,
        Both = 3
    }

    /// <summary>
    /// Specifies the operator used in a filter condition.
    /// </summary>
    public enum Operator
    {
        /// <summary>
        /// Comparison codes: equal, not equal, greater, greater or equal, less, less or equal; the
        /// rest are string matches.
        /// </summary>
        EQ = 0,
        NE = 1,
        GT = 2,
        GE = 3,
        LT = 4,
        LE = 5,
        BW = 6,
        EW = 7,
        CT = 8,
        NC = 9
    }
}
