using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Docking;

namespace Examples
{
    /// <summary>
    /// C1DockControl with a pane docked at the left, a document pane and a group of two panes docked at the bottom:
    /// each change of a pane's dock mode and of the layout is printed; the left pane is made to slide and the output
    /// pane to float, then the layout is saved (its XML printed) and loaded back. The dock control meets its licence
    /// check first, which refuses without a licence; the refusal is printed and the window is not shown.
    /// </summary>
    public static class Docking
    {
        static C1DockTabControl Pane(string name, Dock dock, params string[] tabs)
        {
            var pane = new C1DockTabControl { Name = name, Dock = dock };
            foreach (var tab in tabs)
                pane.Items.Add(new C1DockTabItem { Header = tab, Content = new TextBlock { Text = tab } });
            return pane;
        }

        public static void Run(string[] args)
        {
            try
            {
                var dock = new C1DockControl();
                var explorer = Pane("Explorer", Dock.Left, "Solution", "Classes");
                var output = Pane("Output", Dock.Bottom, "Output");
                var bottom = new C1DockGroup { Dock = Dock.Bottom };
                bottom.Items.Add(output);
                bottom.Items.Add(Pane("Errors", Dock.Right, "Errors"));
                dock.Items.Add(explorer);
                dock.Items.Add(bottom);
                dock.Items.Add(Pane("Documents", Dock.Right, "Program.cs"));
                dock.ItemDockModeChanged += (s, e) => Console.WriteLine(e.Control.Name + ": " + e.OldValue + " -> " + e.NewValue);
                dock.ViewChanged += (s, e) => Console.WriteLine("layout changed");

                var window = new Window { Title = "C1DockControl", Content = dock, Width = 800, Height = 600 };
                window.Loaded += (s, e) =>
                {
                    explorer.DockMode = DockMode.Sliding;
                    output.DockMode = DockMode.Floating;
                    var saved = dock.Save(true).Root;
                    Console.WriteLine(saved);
                    dock.Load(saved, true);
                };
                new Application().Run(window);
            }
            catch (LicenseException e)
            {
                Console.WriteLine("licence check: " + e.Message);
            }
        }
    }
}
