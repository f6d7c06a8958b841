using System;
using System.Linq;
using C1.CollectionView;
using C1.iOS.CollectionView;
using CoreGraphics;
using UIKit;

namespace Examples
{
    /// <summary>
    /// The iOS collection view source over the device stand-in: a table view listing cities through a
    /// C1CollectionView, sorted, grouped by country and filtered; prints the table's sections and rows each time.
    /// </summary>
    public static class iOSCollectionView
    {
        class City
        {
            public string Name { get; set; }
            public string Country { get; set; }
            public override string ToString() => Name;
        }

        public static void Run(string[] args)
        {
            var table = new UITableView(new CGRect(0, 0, 320, 480));
            var view = new C1CollectionView<City>(new[]
            {
                new City { Name = "Porto", Country = "Portugal" }, new City { Name = "Lyon", Country = "France" },
                new City { Name = "Braga", Country = "Portugal" }, new City { Name = "Nice", Country = "France" },
            });
            table.Source = new C1TableViewSource<City>(table) { ItemsSource = view };
            Print("as given", table);
            view.SortAsync(new SortDescription("Name", SortDirection.Ascending)).Wait();
            Print("sorted by name", table);
            view.GroupAsync(new GroupDescription("Country")).Wait();
            Print("grouped by country", table);
            view.FilterAsync(new FilterOperationExpression("Name", FilterOperation.StartsWith, "N")).Wait();
            Print("filtered to names starting with N", table);
        }

        static void Print(string what, UITableView table)
        {
            Console.WriteLine(what + ":");
            for (int s = 0; s < table.Cells.Count; s++)
                Console.WriteLine($"  {table.HeaderTitles[s] ?? "(no title)"}: {string.Join(", ", table.Cells[s].Select(c => c.TextLabel.Text))}");
        }
    }
}
