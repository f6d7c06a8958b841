/*
 * A user control whose link lets the user pick one .olapx file and stores that file's full text as
 * the value of the IPropertyEntry set as its DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.LightSwitch.Designers.PropertyPages;

namespace C1.LightSwitch.Olap
{
    public partial class ClientViewDefinitionControl : UserControl
    {
        public ClientViewDefinitionControl()
        {
            InitializeComponent();
        }

        private void Link_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "C1Olap view definition files (*.olapx)|*.olapx";
            dlg.Multiselect = false;

            // ShowDialog returns a nullable bool, and cancelling gives false, so nothing is
            // written.
            if (dlg.ShowDialog().Value)
            {
                // The whole file is read as one string, so the property holds the raw file text.
                string content = dlg.File.OpenText().ReadToEnd();

                IPropertyEntry p = this.DataContext as IPropertyEntry;
                p.PropertyValue.Value = content;
            }
        }
    }
}
