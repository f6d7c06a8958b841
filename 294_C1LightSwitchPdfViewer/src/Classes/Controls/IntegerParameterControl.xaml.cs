/*
 * Numeric editor for an integer report parameter, with a "null" checkbox shown only for nullable
 * parameters. OnParameterChanged loads the value into the editor, and InternalUpdateParameterValue
 * writes back null or the number cast to int.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.LightSwitch.PdfViewer.Classes.Controls
{
    public partial class IntegerParameterControl : ParameterControl
    {
        public IntegerParameterControl()
        {
            InitializeComponent();
        }

        protected override void OnParameterChanged()
        {
            if (this.Parameter.Info.Nullable)
            {
                cbNull.Visibility = Visibility.Visible;
                cbNull.IsChecked = (this.Parameter.Value == null);
            }
            else
            {
                cbNull.Visibility = Visibility.Collapsed;
                cbNull.IsChecked = false;
            }
            // Null shows as 0; any other value must be a boxed int for this unboxing cast to
            // succeed.
            tbValue.Value = this.Parameter.Value == null ? 0 : (int)this.Parameter.Value;
        }

        protected override void InternalUpdateParameterValue()
        {
            if(cbNull.IsChecked.Value)
            {
                this.Parameter.Value = null;
                return;
            }
            // The cast makes the stored object a boxed int, which is what OnParameterChanged's
            // (int) unboxing needs the next time it loads the value.
            this.Parameter.Value = (int)tbValue.Value;
        }
    }
}
