/*
 * Hosts the MultiAutoComplete Misc view; its constructor only loads the layout declared in XAML.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace C1.Scaffolder.UI.Input.MultiAutoComplete
{
    /// <summary>
    /// Interaction logic for Misc.xaml
    /// </summary>
    public partial class Misc : UserControl
    {
        public Misc()
        {
            InitializeComponent();
        }
    }
}
