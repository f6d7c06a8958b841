/*
 * Drop-down editor for a parameter limited to a list of valid values, with an optional "null"
 * checkbox when the parameter is nullable. OnParameterChanged refills the list from ValidValues
 * and selects the current value; InternalUpdateParameterValue stores the selected item's value, or
 * null.
 */
using System.Windows;
using System.Windows.Controls;

namespace C1.LightSwitch.PdfViewer.Classes.Controls
{
    public partial class ComboParameterControl : ParameterControl
    {
        public ComboParameterControl()
        {
            InitializeComponent();
        }

        protected override void OnParameterChanged()
        {
            // Cleared first so that switching to another parameter does not keep the previous
            // items.
            tbValue.Items.Clear();

            for (int i = 0; i < this.Parameter.ValidValues.Count; i++)
                tbValue.Items.Add(this.Parameter.ValidValues[i]);

            // A result of -1 leaves nothing selected.
            tbValue.SelectedIndex = this.Parameter.ValidValues.IndexOfValue(this.Parameter.Value);

            if (this.Parameter.Info.Nullable)
            {
                cbNull.Visibility = Visibility.Visible;
                cbNull.IsChecked = (this.Parameter.Value == null);
            }
            else
            {
                // Hidden and forced unchecked, so the update path never stores null for a
                // non-nullable parameter unless nothing is selected.
                cbNull.Visibility = Visibility.Collapsed;
                cbNull.IsChecked = false;
            }
        }

        protected override void InternalUpdateParameterValue()
        {
            // The items are the ValidValue objects added in OnParameterChanged, which is why the
            // cast holds.
            if (tbValue.SelectedIndex == -1 || cbNull.IsChecked.Value)
                this.Parameter.Value = null;
            else
                this.Parameter.Value = ((ReportParameter.ValidValue)this.tbValue.Items[tbValue.SelectedIndex]).Value;
        }
    }
}
