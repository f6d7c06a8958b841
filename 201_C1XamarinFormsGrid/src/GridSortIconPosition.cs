namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Specifies the position of the sort icon inside each column header.
    /// </summary>
    public enum GridSortIconPosition
    {
        /// <summary>
        /// As the zero value, Left is what default(GridSortIconPosition) yields.
        /// </summary>
        Left,
        Inline,
        Right
    }
}
