/*
 * Base for picker entries, each starting out visible by default.
 */
namespace C1.Win.BrateTra.ColumnPicker
{
    public abstract class ColumnPickerItemBase
    {
        public bool Visible = true;
    }
}
