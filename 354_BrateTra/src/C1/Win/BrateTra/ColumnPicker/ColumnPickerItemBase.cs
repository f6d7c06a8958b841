/*
 * Abstract base for column picker entries, with a Visible flag that starts as true.
 */
namespace C1.Win.BrateTra.ColumnPicker
{
    public abstract class ColumnPickerItemBase
    {
        public bool Visible = true;

        protected ColumnPickerItemBase()
        {
        }
    }
}
