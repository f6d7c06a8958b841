namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Specifies the selection mode in an instance of <see cref="C1.Xamarin.Forms.Grid.FlexGrid"/>.
    /// </summary>
    public enum GridSelectionMode
    {
        /// <summary>
        /// Selection is disabled.
        /// </summary>
        None,
        /// <summary>
        /// Single cell selection only.
        /// </summary>
        Cell,
        /// <summary>
        /// A contiguous array of cells can be selected.
        /// </summary>
        CellRange,
        /// <summary>
        /// Single row selection only.
        /// </summary>
        Row,
        /// <summary>
        /// A contiguous array of rows can be selected.
        /// </summary>
        RowRange,
    }
}
