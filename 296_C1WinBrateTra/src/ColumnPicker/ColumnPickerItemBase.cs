namespace C1.Win.BrateTra.ColumnPicker
{
    /// <summary>
    /// Base class representing an item in the column picker.
    /// </summary>
    public abstract class ColumnPickerItemBase
    {
        /// <summary>
        /// Indicates whether the column is visible.
        /// </summary>
        public bool Visible = true;
    }
}
