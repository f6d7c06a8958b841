using System;
using System.Windows;
using System.Windows.Controls;
using C1.WPF;

namespace Examples
{
    /// <summary>
    /// C1.WPF.4's controls in a window: a numeric box and a range slider that print their values as they change,
    /// and a tree view of two levels. Each control meets its licence check when it loads, which refuses without a
    /// licence (LicenseException from the loaded handler).
    /// </summary>
    public static class Controls4
    {
        public static void Run(string[] args)
        {
            var panel = new StackPanel();
            var numeric = new C1NumericBox { Value = 5 };
            numeric.ValueChanged += (s, e) => Console.WriteLine("numeric box: " + e.OldValue + " -> " + e.NewValue);
            panel.Children.Add(numeric);
            var range = new C1RangeSlider { LowerValue = 2, UpperValue = 8 };
            range.ValueChanged += (s, e) => Console.WriteLine("range: " + range.LowerValue + " .. " + range.UpperValue);
            panel.Children.Add(range);
            var tree = new C1TreeView();
            foreach (var name in new[] { "Fruit", "Vegetables" })
            {
                var node = new C1TreeViewItem { Header = name };
                node.Items.Add(new C1TreeViewItem { Header = name + " 1" });
                node.Items.Add(new C1TreeViewItem { Header = name + " 2" });
                tree.Items.Add(node);
            }
            panel.Children.Add(tree);
            new Application().Run(new Window { Title = "C1.WPF", Content = panel, Width = 300, Height = 320 });
        }
    }
}
