/*
 * Text editor for a string report parameter, with a "null" checkbox shown only for nullable
 * parameters. OnParameterChanged loads the value into the text box, and
 * InternalUpdateParameterValue writes back null or the text.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.LightSwitch.PdfViewer.Classes.Controls
{
    public partial class StringParameterControl : ParameterControl
    {
        public StringParameterControl()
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
            // Null shows as empty text; any other value must be a string or the cast throws.
            tbValue.Text = this.Parameter.Value == null ? string.Empty : (string)this.Parameter.Value;
        }

        protected override void InternalUpdateParameterValue()
        {
            if (cbNull.IsChecked.Value)
            {
                this.Parameter.Value = null;
                return;
            }
            // Empty text is stored as an empty string, not null. Only the null box produces null.
            this.Parameter.Value = tbValue.Text;
        }
    }
}
