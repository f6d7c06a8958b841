/*
 * Numeric editor for a floating-point report parameter, with a "null" checkbox shown only for
 * nullable parameters. OnParameterChanged loads the value into the editor, and
 * InternalUpdateParameterValue writes back null or the editor's number.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.LightSwitch.PdfViewer.Classes.Controls
{
    public partial class FloatParameterControl : ParameterControl
    {
        public FloatParameterControl()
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
            // Null shows as 0. Any other value must be a boxed double, because unboxing a float or
            // decimal with this cast throws.
            tbValue.Value = this.Parameter.Value==null ? 0 : (double)this.Parameter.Value;
        }

        protected override void InternalUpdateParameterValue()
        {
            // A checked null box stores null whatever the editor shows.
            if(cbNull.IsChecked.Value)
            {
                this.Parameter.Value = null;
                return;
            }

            this.Parameter.Value = tbValue.Value;
        }
    }
}
