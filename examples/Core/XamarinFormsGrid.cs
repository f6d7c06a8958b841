using System;
using System.Collections.Generic;
using System.Linq;
using C1.CollectionView;
using C1.Xamarin.Forms.Grid;
using Xamarin.Forms;

namespace Examples
{
    /// <summary>
    /// FlexGrid on a page over the platform stand-in: bound to a list, it generates its columns and rows; the rows are
    /// sorted, filtered and grouped through its collection view, and a cell is edited; the grid's model (what the
    /// platform renderer draws) is printed after each step.
    /// </summary>
    public static class XamarinFormsGrid
    {
        public static void Run(string[] args)
        {
            XamarinFormsPlatform.PlatformServices.Init();
            var people = new List<Person>
            {
                new Person { Name = "Carla", Age = 41, City = "Lyon" },
                new Person { Name = "Ana", Age = 29, City = "Porto" },
                new Person { Name = "Bruno", Age = 35, City = "Lyon" },
            };
            var grid = new FlexGrid { ItemsSource = people };
            var page = new ContentPage { Content = grid };
            XamarinFormsPlatform.PlatformServices.Show(page);
            Print("bound", grid);

            grid.CollectionView.SortAsync("Age", SortDirection.Descending).Wait();
            Print("sorted by age, descending", grid);

            grid.CollectionView.FilterAsync(new FilterOperationExpression("Age", FilterOperation.GreaterThan, 30)).Wait();
            Print("filtered to age > 30", grid);

            grid.CollectionView.FilterAsync((FilterExpression)null).Wait();
            grid.CollectionView.GroupAsync("City").Wait();
            Print("grouped by city", grid);

            grid.SetCellValue(GridCellType.Cell, 1, 1, 42);
            Print("Carla's age set to 42", grid);
        }

        static void Print(string step, FlexGrid grid)
        {
            Console.WriteLine($"{step}: columns [{string.Join(", ", grid.Columns.Select(c => c.ColumnName))}]");
            for (int r = 0; r < grid.Rows.Count; r++)
            {
                var row = grid.Rows[r];
                var cells = row is GridGroupRow g ? "group " + g.GroupText
                    : string.Join(" | ", Enumerable.Range(0, grid.Columns.Count).Select(c => grid.GetCellText(GridCellType.Cell, new GridCellRange(r, c))));
                Console.WriteLine("  " + cells);
            }
        }

        public class Person
        {
            public string Name { get; set; }
            public int Age { get; set; }
            public string City { get; set; }
        }
    }
}
