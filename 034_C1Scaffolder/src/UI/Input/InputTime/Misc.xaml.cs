using System.Windows.Controls;

namespace C1.Scaffolder.UI.Input.InputTime
{
    /// <summary>
    /// Interaction logic for Misc.xaml
    /// </summary>
    public partial class Misc : UserControl
    {
        /// <summary>
        /// Options page for the other settings of a time input.
        /// </summary>
        public Misc()
        {
            InitializeComponent();
        }
    }
}
