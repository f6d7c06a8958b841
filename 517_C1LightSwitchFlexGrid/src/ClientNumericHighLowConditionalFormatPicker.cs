/*
 * Code-behind for the numeric high/low conditional format picker; the constructor only loads its
 * XAML layout via InitializeComponent.
 */
namespace C1.LightSwitch.FlexGrid
{
    using System.Windows;
    using System.Windows.Controls;

    using Microsoft.LightSwitch.Designers.PropertyPages;
    using Microsoft.LightSwitch.Model;

    public partial class ClientNumericHighLowConditionalFormatPicker : UserControl
    {
        public ClientNumericHighLowConditionalFormatPicker()
        {
            this.InitializeComponent();
        }
    }
}
