using System.Windows.Controls;

namespace C1.Scaffolder.UI.Input.MultiSelect
{
    /// <summary>
    /// Interaction logic for Value.xaml
    /// </summary>
    public partial class Value : UserControl
    {
        /// <summary>
        /// Options page for the value of a multi-select input.
        /// </summary>
        public Value()
        {
            InitializeComponent();
        }
    }
}
