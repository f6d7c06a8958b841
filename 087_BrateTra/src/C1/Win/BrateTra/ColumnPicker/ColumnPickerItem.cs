/*
 * Wraps one grid column as a picker entry, set once at construction.
 */
namespace C1.Win.BrateTra.ColumnPicker
{
    public class ColumnPickerItem : ColumnPickerItemBase
    {
        public Column Column
        {
            get;
        }

        public ColumnPickerItem(Column column)
        {
            Column = column;
        }
    }
}
