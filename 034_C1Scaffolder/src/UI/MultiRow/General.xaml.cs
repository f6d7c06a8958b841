/*
 * Code-behind for the MultiRow general view.
 */
using System.Windows;
using System.Windows.Controls;

namespace C1.Scaffolder.UI.MultiRow
{
    /// <summary>
    /// Interaction logic for General.xaml
    /// </summary>
    public partial class General : UserControl
    {
        public General()
        {
            InitializeComponent();
        }

        private void ComboBox_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When a combo box linked to this handler becomes disabled, its selection is cleared
            // so an earlier choice does not stay selected.
            if(!((ComboBox)sender).IsEnabled)
                ((ComboBox)sender).SelectedIndex = -1;
        }
    }
}
