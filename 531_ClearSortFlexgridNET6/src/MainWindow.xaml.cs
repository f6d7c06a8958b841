/*
 * Sets up a window that is its own binding source, fills a product collection with three rows,
 * wraps it in a list view, and handles two buttons that each reset one grid's view. Each reset
 * gets the default collection view for that grid's ItemsSource and drops its sort descriptions and
 * filter.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace ClearSortFlexgridNET6
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public ObservableCollection<Product> ProductList { get; set; } = new ObservableCollection<Product>();

        public ListCollectionView List { get; set; }
        public MainWindow()
        {
            InitializeComponent();
            // Making the window its own DataContext lets XAML bindings reach ProductList and List
            // by path.
            this.DataContext = this;

            ProductList.Add(new Product
            {
                Name = "aaa",
                Price = 1000,
                Weight = 100,
                Cost = 100,
                Volume = 10,
                Discontinued = false,
                Rating = 1,
            });
            ProductList.Add(new Product
            {
                Name = "bbb",
                Price = 500,
                Weight = 200,
                Cost = 300,
                Volume = 20,
                Discontinued = true,
                Rating = 20,
            });
            ProductList.Add(new Product
            {
                Name = "ccc",
                Price = 1500,
                Weight = 300,
                Cost = 20,
                Volume = 20,
                Discontinued = false,
                Rating = 5,
            });
            List = new ListCollectionView(ProductList);
        }

        private void clrSortBtn_Click(object sender, RoutedEventArgs e)
        {
            var c1 = ((ListCollectionView)(System.Windows.Data.CollectionViewSource.GetDefaultView(this.flexgrid.ItemsSource)));
            // With no sort descriptions the view shows rows in source order, here aaa, bbb, ccc; a
            // null filter shows every row.
            c1.SortDescriptions.Clear();
            c1.Filter = null;
        }

        private void clrSortBtn2_Click(object sender, RoutedEventArgs e)
        {
            // Same reset as the first button, applied to the second grid's view.
            var c2 = ((ListCollectionView)(System.Windows.Data.CollectionViewSource.GetDefaultView(this.flexgrid2.ItemsSource)));
            c2.SortDescriptions.Clear();
            c2.Filter = null;
        }
    }
}
