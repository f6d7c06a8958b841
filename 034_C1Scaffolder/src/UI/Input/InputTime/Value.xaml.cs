using System.Windows.Controls;

namespace C1.Scaffolder.UI.Input.InputTime
{
    /// <summary>
    /// Interaction logic for Value.xaml
    /// </summary>
    public partial class Value : UserControl
    {
        /// <summary>
        /// Options page for the value of a time input.
        /// </summary>
        public Value()
        {
            InitializeComponent();
        }
    }
}
