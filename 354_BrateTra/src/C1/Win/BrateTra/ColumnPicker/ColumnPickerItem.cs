/*
 * Wraps one grid Column as an entry that the column picker can list and hide.
 */
namespace C1.Win.BrateTra.ColumnPicker
{
    public class ColumnPickerItem : ColumnPickerItemBase
    {
        public Column Column { get; }

        public ColumnPickerItem(Column column)
        {
            Column = column;
        }
    }
}
