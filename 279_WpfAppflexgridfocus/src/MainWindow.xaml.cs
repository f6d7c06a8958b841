/*
 * Fills the grid named flexgrid with 1000 generated rows of three text fields when the window is
 * created, and the button click moves the grid's selection to its first cell.
 */
using C1.WPF.Grid;
using System.Collections.Generic;
using System.Windows;

namespace WpfApp_flexgridfocus
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Row type whose three string properties supply the grid's values.
        /// </summary>
        public class TRecord
        {
            public TRecord(string field1, string field2, string field3)
            {
                this.field1 = field1;
                this.field2 = field2;
                this.field3 = field3;
            }
            public string field1 { get; set; }
            public string field2 { get; set; }
            public string field3 { get; set; }
        }

        List<TRecord> array = new();

        public MainWindow()
        {
            InitializeComponent();

            for (int i = 0; i < 1000; i++)
            {
                // Row i holds "i - field1", "i - field2", "i - field3", so row 7 shows "7 -
                // field1".
                array.Add(new(i.ToString() + " - field1", i.ToString() + " - field2", i.ToString() + " - field3"));
            }

            flexgrid.ItemsSource = array;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Selects the cell at row 0, column 0.
            flexgrid.Select(0, 0, true, false);
        }
    }
}
