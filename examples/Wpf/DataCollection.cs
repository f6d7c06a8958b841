using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.DataCollection;
using C1.WPF.DataCollection;

namespace Examples
{
    /// <summary>
    /// C1CollectionView over a data collection of numbered items, shown in a list box: the view's filter keeps the
    /// even numbers, its sort puts them in descending order, and the data collection's resulting order is
    /// printed before the window opens.
    /// </summary>
    public static class DataCollection
    {
        public static void Run(string[] args)
        {
            var data = new C1DataCollection<object>(Enumerable.Range(1, 10).Select(i => (object)Tuple.Create(i)).ToList());
            var view = new C1CollectionView(data);
            view.Filter = o => ((Tuple<int>)o).Item1 % 2 == 0;
            view.SortDescriptions.Add(new System.ComponentModel.SortDescription("Item1", ListSortDirection.Descending));
            Console.WriteLine(string.Join(" ", data.Cast<Tuple<int>>().Select(t => t.Item1)));
            new Application().Run(new Window { Title = "C1CollectionView", Content = new ListBox { ItemsSource = view, DisplayMemberPath = "Item1" }, Width = 200, Height = 300 });
        }
    }
}
