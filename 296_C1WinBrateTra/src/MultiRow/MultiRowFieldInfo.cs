namespace C1.Win.BrateTra.MultiRow
{
    /// <summary>
    /// Stores information about a field in the MultiRow section.
    /// </summary>
    public class MultiRowFieldInfo: IMultiRowFieldInfo
    {
        /// <summary>
        /// Creates new instance of the MultiRowFieldInfo class.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="caption">Field caption.</param>
        /// <param name="firstRow">First row index.</param>
        /// <param name="firstCol">First column index.</param>
        /// <param name="lastRow">Last row index.</param>
        /// <param name="lastCol">Last column index.</param>
        public MultiRowFieldInfo(string name, string caption, int firstRow, int firstCol, int lastRow, int lastCol)
        {
            // Rows and columns are zero-based positions within the MultiRow section, inclusive at
            // both ends; a field spanning rows 0..1 and columns 2..3 fills four cells.
            Name = name;
            Caption = caption;
            FirstRow = firstRow;
            FirstCol = firstCol;
            LastRow = lastRow;
            // No check is made that first indices are not greater than last ones; a reversed range
            // occupies no cells in the layout matrix.
            LastCol = lastCol;
        }
        /// <summary>
        /// Gets the name of the bound field.
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// Gets the caption of the bound field. 
        /// </summary>
        public string Caption { get; }
        /// <summary>
        /// Gets the index of the first row occupied by the field in MultiRow section.
        /// </summary>
        public int FirstRow { get; }
        /// <summary>
        /// Gets the index of the first column occupied by the field in MultiRow section.
        /// </summary>
        public int FirstCol { get; }
        /// <summary>
        /// Gets the index of the last row occupied by the field in MultiRow section.
        /// </summary>
        public int LastRow { get; }
        /// <summary>
        /// Gets the index of the last column occupied by the field in MultiRow section.
        /// </summary>
        public int LastCol { get; }
    }
}
