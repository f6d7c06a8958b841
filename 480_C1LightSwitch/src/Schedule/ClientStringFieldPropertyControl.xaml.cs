/*
 * User control for a string field property; its constructor only loads the XAML-defined content
 * and adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.LightSwitch.Designers.PropertyPages;

namespace C1.LightSwitch.Schedule
{
    public partial class ClientStringFieldPropertyControl : UserControl
    {
        public ClientStringFieldPropertyControl()
        {
            InitializeComponent();
        }
    }
}
