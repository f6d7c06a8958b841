using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using C1.WPF.Core;
using C1.WPF.ListView;

namespace Examples
{
    /// <summary>
    /// C1ListView over a list of city names with multiple selection and the select-all caption: each change of
    /// the selection prints the selected names. The list view meets its licence check first, which refuses
    /// without a licence; the refusal is printed and the window is not shown.
    /// </summary>
    public static class ListView
    {
        public static void Run(string[] args)
        {
            try
            {
                var listView = new C1ListView
                {
                    ItemsSource = new[] { "Lisbon", "Oslo", "Quito", "Riga", "Tunis" },
                    SelectionMode = C1SelectionMode.Multiple,
                    ShowSelectAll = true,
                };
                listView.SelectionChanged += (s, e) =>
                    Console.WriteLine("selected: " + string.Join(", ", (listView.SelectedItems ?? Enumerable.Empty<object>())));
                new Application().Run(new Window { Title = "C1ListView", Content = listView, Width = 300, Height = 320 });
            }
            catch (LicenseException e)
            {
                Console.WriteLine("licence check: " + e.Message);
            }
        }
    }
}
