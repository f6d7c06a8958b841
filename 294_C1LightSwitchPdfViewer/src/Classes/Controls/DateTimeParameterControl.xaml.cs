/*
 * Date-time editor for a report parameter, with a "null" checkbox shown only for nullable
 * parameters. OnParameterChanged loads the parameter into the editor, and
 * InternalUpdateParameterValue writes back either null or the chosen date.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.LightSwitch.PdfViewer.Classes.Controls
{
    public partial class DateTimeParameterControl : ParameterControl
    {
        public DateTimeParameterControl()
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
            // A null value shows the current time only as a starting point; the parameter keeps
            // null unless the user updates it with the null box cleared.
            tbValue.DateTime = this.Parameter.Value == null ? DateTime.Now : (DateTime)this.Parameter.Value;
        }

        protected override void InternalUpdateParameterValue()
        {
            // A checked null box wins over whatever date the editor holds.
            if(cbNull.IsChecked.Value)
            {
                this.Parameter.Value = null;
                return;
            }

            // The editor's DateTime is nullable, and .Value unwraps it.
            this.Parameter.Value = tbValue.DateTime.Value;
        }
    }
}
