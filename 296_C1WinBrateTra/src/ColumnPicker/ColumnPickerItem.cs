namespace C1.Win.BrateTra.ColumnPicker
{
    /// <summary>
    /// Represents a column item in the column picker dropdown.
    /// </summary>
    public class ColumnPickerItem : ColumnPickerItemBase
    {
        /// <summary>
        /// Gets the <see cref="Column"/> associated with this item.
        /// </summary>
        public Column Column { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnPickerItem"/> class with the specified column.
        /// </summary>
        /// <param name="column">The column associated with this picker item.</param>
        public ColumnPickerItem(Column column) => Column = column;
    }
}
