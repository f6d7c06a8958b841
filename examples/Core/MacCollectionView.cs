using System;
using System.Linq;
using AppKit;
using C1.CollectionView;
using C1.Mac.CollectionView;
using Foundation;

namespace Examples
{
    /// <summary>
    /// The Mac table source over the AppKit stand-in: a table view in a scroll view lists cities through the source's
    /// collection view, with generated columns; sorted by a click on the name header (the table's sort descriptors),
    /// grouped by country and a cell edited; prints the table's rows each time.
    /// </summary>
    public static class MacCollectionView
    {
        class City
        {
            public string Name { get; set; }
            public string Country { get; set; }
            public int Population { get; set; }
        }

        public static void Run(string[] args)
        {
            var table = new NSTableView();
            new NSScrollView().DocumentView = table;
            table.SetItemsSource(new[]
            {
                new City { Name = "Porto", Country = "Portugal", Population = 232000 },
                new City { Name = "Lyon", Country = "France", Population = 516000 },
                new City { Name = "Braga", Country = "Portugal", Population = 193000 },
            });
            var view = ((C1TableViewSource)table.Source).CollectionView;
            Console.WriteLine("columns: " + string.Join(", ", table.TableColumns().Select(c => c.Title)));
            Print("as given", table);

            var changed = new System.Threading.ManualResetEventSlim();
            view.CollectionChanged += (s, e) => changed.Set();
            table.SortDescriptors = new[] { new NSSortDescriptor("Name", true) };
            changed.Wait(5000);
            Print("sorted by name", table);

            view.GroupAsync("Country").Wait();
            Print("grouped by country", table);

            ((NSTextField)table.Rows[4].Cells[2]).EndEditing("520000");
            Console.WriteLine("Lyon's population after the edit: " + ((City)view[4]).Population);
        }

        static void Print(string what, NSTableView table)
        {
            Console.WriteLine(what + ":");
            foreach (var row in table.Rows)
                Console.WriteLine(row.IsGroup ? "  [" + ((NSTextField)row.Cells[0]).StringValue + "]"
                    : "  " + string.Join(" | ", row.Cells.Select(c => ((NSTextField)c).StringValue)));
        }
    }
}
