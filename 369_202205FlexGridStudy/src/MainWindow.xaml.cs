/*
 * The main window binds two customer collections to grids through its own DataContext. One button
 * changes Text1 values in both collections, and the others refresh the grids.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace _202205FlexGridStudy
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public ObservableCollection<Customer> List { get; set; } = new ObservableCollection<Customer>();
        public ObservableCollection<Customer> List2 { get; set; } = new ObservableCollection<Customer>();

        /// <summary>
        /// Click counter added to the new texts so each click writes a different value; the third
        /// click gives "A Changed 3".
        /// </summary>
        private int idx = 0;

        public MainWindow()
        {
            InitializeComponent();

            List.Add(new Customer { No = 1, Text1 = "A" });

            List2.Add(new Customer { No = 1, Text1 = "AAA" });
            List2.Add(new Customer { No = 2, Text1 = "BBB" });

            // Makes the XAML bindings find List and List2 on the window itself.
            this.DataContext = this;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            idx++;

            // Text1 raises no PropertyChanged, so bound grids keep showing the old text until they
            // are refreshed; List needs at least one item and List2 at least two.
            List[0].Text1 = "A Changed " + idx;
            List2[1].Text1 = "BBB Changed " + idx;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Grid1.Refresh();
        }

        private void GridTabRefreshButton_Click(object sender, RoutedEventArgs e)
        {
            GridTab1.Refresh();
        }
    }
}
