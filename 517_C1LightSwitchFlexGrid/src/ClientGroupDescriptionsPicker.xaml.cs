/*
 * Code-behind for the group descriptions picker control; its constructor just loads the
 * XAML-defined layout through InitializeComponent.
 */
namespace C1.LightSwitch.FlexGrid
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    using Microsoft.LightSwitch.Designers.PropertyPages;
    using Microsoft.LightSwitch.Model;

    public partial class ClientGroupDescriptionsPicker : UserControl
    {
        public ClientGroupDescriptionsPicker()
        {
            this.InitializeComponent();
        }
    }
}
