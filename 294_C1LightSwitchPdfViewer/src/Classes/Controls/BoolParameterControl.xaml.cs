/*
 * Checkbox editor for a boolean report parameter: OnParameterChanged copies the parameter into the
 * box, and InternalUpdateParameterValue writes the box back.
 */
using System.Windows.Controls;

namespace C1.LightSwitch.PdfViewer.Classes.Controls
{
    public partial class BoolParameterControl : ParameterControl
    {
        public BoolParameterControl()
        {
            InitializeComponent();
        }

        protected override void OnParameterChanged()
        {
            // The label falls back to the parameter name when the prompt is null or empty.
            cbValue.Content = string.IsNullOrEmpty(this.Parameter.Info.Prompt) ? this.Parameter.Info.Name : this.Parameter.Info.Prompt;
            // Null shows as unchecked; any other value must be a boxed bool or the cast throws.
            if (this.Parameter.Value == null)
                cbValue.IsChecked = false;
            else
                cbValue.IsChecked = (bool)this.Parameter.Value;
        }

        protected override void InternalUpdateParameterValue()
        {
            // IsChecked is a bool?, so an indeterminate box would store null.
            this.Parameter.Value = cbValue.IsChecked;
        }
    }
}
