namespace C1.Xaml
{
    #region enums

    /// <summary>
    /// Specifies the resizing direction for <see cref="C1GridSplitter"/>.
    /// </summary>
    public enum GridResizeDirection
    {
        /// <summary>
        /// Direction is determined by <see cref="C1GridSplitter.HorizontalAlignment"/> when <see cref="C1GridSplitter.VerticalAlignment"/> is set to <see cref="Windows.UI.Xaml.VerticalAlignment.Stretch"/> or by <see cref="C1GridSplitter.VerticalAlignment"/> when <see cref="C1GridSplitter.HorizontalAlignment"/> is set to <see cref="Windows.UI.Xaml.HorizontalAlignment.Stretch"/>.
        /// </summary>
        Auto,
        /// <summary>
        /// Resizing affects columns.
        /// </summary>
        Columns,
        /// <summary>
        /// Resizing affects rows.
        /// </summary>
        Rows
    }

    /// <summary>
    /// Specifies what columns or rows the <see cref="C1GridSplitter"/> moves to resize the <see cref="Windows.UI.Xaml.Controls.Grid"/> rows and columns.
    /// </summary>
    public enum GridResizeBehavior
    {
        /// <summary>
        /// Determined by the resizing direction of the <see cref="C1GridSplitter"/> and the <see cref="C1GridSplitter">C1GridSplitters</see> alignment on the parent Grid control. 
        /// </summary>
        BasedOnAlignment,
        /// <summary>
        /// Resizes the column or row that the <see cref="C1GridSplitter"/> is in and the column or row after the <see cref="C1GridSplitter"/>.
        /// </summary>
        CurrentAndNext,
        /// <summary>
        /// Resizes the column or row that the <see cref="C1GridSplitter"/> is in and the column or row before the <see cref="C1GridSplitter"/>.
        /// </summary>
        PreviousAndCurrent,
        /// <summary>
        /// Resizes the column or row before the <see cref="C1GridSplitter"/> and the column or row after the <see cref="C1GridSplitter"/>.
        /// </summary>
        PreviousAndNext
    }

    #endregion
}
