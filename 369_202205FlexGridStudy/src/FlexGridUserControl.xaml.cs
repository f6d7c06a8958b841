/*
 * Hosts a FlexGrid named FlexGridList defined in XAML, and the button handler asks that grid to
 * refresh its display.
 */
using C1.WPF.Grid;
using System.Windows;
using System.Windows.Controls;

namespace _202205FlexGridStudy
{
    /// <summary>
    /// Interaction logic for FlexGridUserControl.xaml
    /// </summary>
    public partial class FlexGridUserControl : UserControl
    {
        public FlexGridUserControl()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Redraws the grid so that values changed without notification can appear.
            FlexGridList.Refresh();
        }
    }
}
