using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Views;
using C1.Android.Grid;
using C1.CollectionView;

namespace Examples
{
    /// <summary>
    /// The Xamarin.Android grid over the device stand-in: bound to a list of people as an activity's content, it
    /// generates its columns and is measured, laid out and drawn onto a recording canvas (prints the texts of the
    /// cells it drew); then its view is sorted by age, filtered and grouped (prints the rows), a range of cells is
    /// selected and a cell is set (prints the item). No licence key is installed, so the licence check shows its
    /// refusal (printed).
    /// </summary>
    public static class AndroidGrid
    {
        public class Person
        {
            public string Name { get; set; }
            public int Age { get; set; }
            public bool Active { get; set; }
        }

        public static void Run(string[] args)
        {
            var activity = new Activity();
            Application.Context = activity;
            var people = new List<Person>
            {
                new Person { Name = "Carla", Age = 41, Active = true },
                new Person { Name = "Ana", Age = 29 },
                new Person { Name = "Bruno", Age = 35, Active = true },
            };
            var grid = new FlexGrid(activity) { ItemsSource = people, SelectionMode = GridSelectionMode.CellRange };
            activity.SetContentView(grid);
            Console.WriteLine("columns: " + string.Join(", ", grid.Columns.Select(c => $"{c.ColumnName} ({c.DataType.Name})")));
            Show(grid);

            grid.CollectionView.SortAsync("Age", SortDirection.Ascending).Wait();
            Console.WriteLine("sorted by age: " + Rows(grid));
            grid.CollectionView.FilterAsync(new FilterOperationExpression("Age", FilterOperation.GreaterThan, 30)).Wait();
            Console.WriteLine("older than 30: " + Rows(grid));
            grid.CollectionView.FilterAsync((FilterExpression)null).Wait();
            grid.CollectionView.GroupAsync("Active").Wait();
            Console.WriteLine("grouped by Active: " + Rows(grid));
            grid.CollectionView.GroupAsync(new GroupDescription[0]).Wait();

            grid.SelectionChanged += (s, e) => Console.WriteLine($"selected {grid.Selection}");
            grid.Select(new GridCellRange(0, 0, 1, 1), false);
            grid.SetCellValue(GridCellType.Cell, 0, 1, 30);
            Console.WriteLine($"after setting (0,1): {people.First(p => p.Age == 30).Name} is 30");
            Show(grid);
            foreach (var dialog in AlertDialog.Shown.Take(1))
                Console.WriteLine($"licence: {dialog.Title}: {dialog.Message}");
        }

        static string Rows(FlexGrid grid) => string.Join(", ", grid.Rows.Select(r =>
            r is GridGroupRow ? "[" + grid.GetCellText(GridCellType.Cell, new GridCellRange(r.Index, 0)) + "]" : ((Person)r.DataItem).Name));

        // Measured and laid out twice, as a device does after the first pass sets the panels' viewports.
        static void Show(FlexGrid grid)
        {
            for (int pass = 0; pass < 2; pass++)
            {
                grid.Measure(View.MeasureSpec.MakeMeasureSpec(600, MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec(400, MeasureSpecMode.Exactly));
                grid.Layout(0, 0, 600, 400);
            }
            var canvas = new Canvas();
            grid.Draw(canvas);
            var texts = canvas.Calls.Where(c => c.Method == "DrawText").Select(c => c.Text).ToList();
            Console.WriteLine($"drew {texts.Count} texts: " + string.Join(" ", texts));
        }
    }
}
