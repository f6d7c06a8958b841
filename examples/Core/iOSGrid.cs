using System;
using System.Linq;
using System.Threading.Tasks;
using C1.CollectionView;
using C1.iOS.Grid;
using CoreGraphics;
using UIKit;

namespace Examples
{
    /// <summary>
    /// The iOS grid over the device stand-in: a FlexGrid bound to a list of cities in a window generates its columns,
    /// sorts by population, groups by country, selects a cell and edits it, scrolls, and draws into a recording
    /// context; prints the rows and the cell texts drawn, and the licence alert that the layout presents (no valid key).
    /// </summary>
    public static class iOSGrid
    {
        public class City
        {
            public string Name { get; set; }
            public string Country { get; set; }
            public int Population { get; set; }
        }

        public static void Run(string[] args) => RunAsync().GetAwaiter().GetResult();

        static async Task RunAsync()
        {
            var root = new UIViewController();
            var window = new UIWindow(new CGRect(0, 0, 320, 480)) { RootViewController = root };
            window.MakeKeyAndVisible();
            var cities = new[] { ("Lyon", "France", 520), ("Porto", "Portugal", 230), ("Paris", "France", 2100), ("Lisbon", "Portugal", 545) }
                .Select(c => new City { Name = c.Item1, Country = c.Item2, Population = c.Item3 }).ToList();
            var grid = new FlexGrid { Frame = new CGRect(0, 0, 320, 480), ItemsSource = cities, SelectionMode = GridSelectionMode.CellRange };
            root.View.AddSubview(grid);
            grid.LayoutSubviews();
            Console.WriteLine("columns: " + string.Join(", ", grid.Columns.Select(c => c.Binding)));

            await grid.CollectionView.SortAsync("Population", SortDirection.Descending);
            Console.WriteLine("sorted by population: " + string.Join(", ", grid.Rows.Select(r => grid[r.Index, 0])));

            grid.Select(new GridCellRange(0, 0, 1, 1));
            Console.WriteLine($"selection: {grid.Selection}");
            grid.StartEditing(0, 2);
            ((UITextField)grid.ActiveEditor).Text = "2200";
            grid.FinishEditing();
            Console.WriteLine($"edited: {cities.Single(c => c.Name == "Paris").Population}");

            await grid.CollectionView.GroupAsync("Country");
            Console.WriteLine("grouped: " + string.Join(", ", grid.Rows.Select(r => r is GridGroupRow ? "[group]" : (string)grid[r.Index, 0])));

            grid.LayoutSubviews();
            var ctx = new CGContext();
            grid.Render(ctx);
            Console.WriteLine("drawn: " + string.Join(" | ", ctx.Find("DrawText").Select(o => o.Args[0])));
            if (root.PresentedViewController is UIAlertController alert)
                Console.WriteLine($"licence alert: {alert.Message}");
        }
    }
}
