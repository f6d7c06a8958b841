/*
 * Check box that starts disabled, showing a value users cannot toggle.
 */
using System.Windows.Controls;

namespace C1.Silverlight.DataGrid
{
    internal class ReadOnlyCheckBox : CheckBox
    {
        public ReadOnlyCheckBox()
        {
            // Disabling blocks user clicks, but code can still set IsChecked.
            this.IsEnabled = false;
        }
    }
}
