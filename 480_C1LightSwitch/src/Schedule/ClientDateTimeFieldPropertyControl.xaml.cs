/*
 * User control for a date-time field property; its constructor only loads the XAML-defined
 * content.
 */
using System.Windows.Controls;
using Microsoft.LightSwitch.Designers.PropertyPages;

namespace C1.LightSwitch.Schedule
{
    public partial class ClientDateTimeFieldPropertyControl : UserControl
    {
        public ClientDateTimeFieldPropertyControl()
        {
            InitializeComponent();
        }
    }
}
