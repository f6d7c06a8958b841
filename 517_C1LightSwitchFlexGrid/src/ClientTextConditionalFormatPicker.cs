/*
 * Code-behind for the text conditional format picker; its constructor only calls
 * InitializeComponent.
 */
namespace C1.LightSwitch.FlexGrid
{
    using System.Windows;
    using System.Windows.Controls;

    using Microsoft.LightSwitch.Designers.PropertyPages;

    public partial class ClientTextConditionalFormatPicker : UserControl
    {
        public ClientTextConditionalFormatPicker()
        {
            this.InitializeComponent();
        }
    }
}
