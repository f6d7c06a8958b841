/*
 * A user control that adds no logic of its own; its constructor only builds the content defined
 * for it in markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.LightSwitch;

namespace C1.LightSwitch.FlexGrid
{
    public partial class ClientCustomFormatPicker : UserControl
    {
        public ClientCustomFormatPicker()
        {
            InitializeComponent();
        }
    }
}
