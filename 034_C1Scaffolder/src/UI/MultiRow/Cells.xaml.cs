/*
 * Code-behind for the MultiRow cells view. Toggling the auto-generate columns check box makes the
 * cell groups editor reread its ItemsSource binding.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace C1.Scaffolder.UI.MultiRow
{
    /// <summary>
    /// Interaction logic for Cells.xaml
    /// </summary>
    public partial class Cells : UserControl
    {
        public Cells()
        {
            InitializeComponent();
        }

        private void AutoGenerateColumnsCkb_OnChecked(object sender, RoutedEventArgs e)
        {
            // The result is null when ItemsSource is not data-bound, so the refresh is skipped.
            BindingExpression binding = CellsEditor.GetBindingExpression(CellGroupsEditor.ItemsSourceProperty);
            binding?.UpdateTarget();
        }
    }
}
