/*
 * A user control whose only code-behind loads its XAML content through InitializeComponent.
 */
using System.Windows.Controls;

namespace C1.LightSwitch.Olap
{
    public partial class ClientViewFieldsControl : UserControl
    {
        public ClientViewFieldsControl()
        {
            InitializeComponent();
        }
    }
}
