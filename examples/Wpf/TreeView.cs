using System;
using System.ComponentModel;
using System.Windows;
using C1.WPF.Core;
using C1.WPF.TreeView;

namespace Examples
{
    /// <summary>
    /// C1TreeView of a small folder tree (extended selection, one expanded folder per level, drag and drop): each
    /// selection change, expanded folder and click is printed. The tree view meets its licence check first, which
    /// refuses without a licence; the refusal is printed and the window is not shown.
    /// </summary>
    public static class TreeView
    {
        public static void Run(string[] args)
        {
            try
            {
                var tree = new C1TreeView { SelectionMode = C1SelectionMode.Extended, ExpandMode = ExpandMode.Single, AllowDragDrop = true };
                foreach (var folder in new[] { "Documents", "Music", "Pictures" })
                {
                    var item = new C1TreeViewItem { Header = folder };
                    for (int i = 1; i <= 3; i++)
                        item.Items.Add(new C1TreeViewItem { Header = folder + " " + i });
                    tree.Items.Add(item);
                }
                tree.SelectionChanged += (s, e) => Console.WriteLine("selected: " + string.Join(", ", tree.SelectedItems));
                tree.ItemExpanded += (s, e) => Console.WriteLine("expanded: " + ((C1TreeViewItem)e.Source).Header);
                tree.ItemClick += (s, e) => Console.WriteLine("click: " + ((C1TreeViewItem)e.Source).Header);
                new Application().Run(new Window { Title = "C1TreeView", Content = tree, Width = 300, Height = 360 });
            }
            catch (LicenseException e)
            {
                Console.WriteLine("licence check: " + e.Message);
            }
        }
    }
}
