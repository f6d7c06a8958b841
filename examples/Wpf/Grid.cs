using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Grid;

namespace Examples
{
    /// <summary>
    /// C1GridControl over a list of people: an adapter gives the grid one row an item and one column a property, binds
    /// each cell's text and writes edits back to the item; the grid lays out and virtualizes the cells, selects and
    /// edits them. The FlexGrid that generates such columns itself is not built (see README).
    /// </summary>
    public static class Grid
    {
        private class Person
        {
            public string Name { get; set; }
            public int Age { get; set; }
        }

        private class ListAdapter : GridControlAdapter
        {
            private readonly IList<Person> _items;
            private readonly PropertyInfo[] _properties = typeof(Person).GetProperties();

            public ListAdapter(IList<Person> items) { _items = items; }

            public override int RowsCount => _items.Count;
            public override int ColumnsCount => _properties.Length;

            public override void BindCell(GridControlRange range, GridControlCellView cell)
                => cell.Content = new TextBlock { Text = GetCellText(range) };

            public override string GetCellText(GridControlRange range)
                => Convert.ToString(_properties[range.Column].GetValue(_items[range.Row]));

            public override bool AllowEditing(GridControlRange range) => true;

            public override void SetCellValue(GridControlRange range, object value)
            {
                var property = _properties[range.Column];
                property.SetValue(_items[range.Row], Convert.ChangeType(value, property.PropertyType));
            }
        }

        public static void Run(string[] args)
        {
            var people = Enumerable.Range(1, 100).Select(i => new Person { Name = "Person " + i, Age = 20 + i % 50 }).ToList();
            var grid = new C1GridControl { Adapter = new ListAdapter(people) };
            Console.WriteLine(grid.Adapter.RowsCount + " rows, " + grid.Adapter.ColumnsCount + " columns");
            new Application().Run(new Window { Title = "C1GridControl", Content = grid, Width = 400, Height = 300 });
        }
    }
}
