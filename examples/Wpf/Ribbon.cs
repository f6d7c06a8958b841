using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Ribbon;

namespace Examples
{
    /// <summary>
    /// C1Ribbon with a Home tab of two groups (Clipboard: paste, cut, copy; Font: bold, italic and a size list), the
    /// Font group told to show its tools small and without labels when reduced, and under it a C1ToolStrip of the same
    /// kinds of tools: each click, toggle and size choice is printed, and so is the number of tools the strip moves to
    /// its overflow menu as the window narrows. The ribbon meets its licence check first, which refuses without a
    /// licence; the refusal is printed and the window is not shown.
    /// </summary>
    public static class Ribbon
    {
        public static void Run(string[] args)
        {
            try
            {
                var ribbon = new C1Ribbon();
                var home = new RibbonTabItem { Header = "Home" };
                var clipboard = new RibbonGroup { Header = "Clipboard" };
                foreach (var name in new[] { "Paste", "Cut", "Copy" })
                    clipboard.Items.Add(Button(name));
                var font = new RibbonGroup { Header = "Font" };
                font.Items.Add(Toggle("Bold"));
                font.Items.Add(Toggle("Italic"));
                var size = new C1SelectTool { Label = "Size", ItemsSource = new[] { 8, 10, 12, 14, 18, 24 } };
                size.SelectedItemChanged += (s, e) => Console.WriteLine("size: " + e.NewValue);
                font.Items.Add(size);
                var reduced = new RibbonGroupSizeDefinition();
                for (var i = 0; i < 3; i++)
                    reduced.ToolSizes.Add(new RibbonToolSizeDefinition { Size = RibbonToolSize.Small, IsLabelVisible = false });
                font.GroupSizeDefinitions.Add(new RibbonGroupSizeDefinition());
                font.GroupSizeDefinitions.Add(reduced);
                home.Groups.Add(clipboard);
                home.Groups.Add(font);
                ribbon.Items.Add(home);

                var strip = new C1ToolStrip { Overflow = ToolStripOverflow.Menu };
                foreach (var name in new[] { "New", "Open", "Save" })
                    strip.Items.Add(Button(name));
                strip.Items.Add(new C1ToolSeparator());
                strip.Items.Add(Toggle("Wrap"));
                var overflow = -1;
                strip.LayoutUpdated += (s, e) =>
                {
                    if (strip.OverflowItems.Count != overflow)
                        Console.WriteLine("overflow: " + (overflow = strip.OverflowItems.Count) + " tools");
                };

                var panel = new DockPanel();
                DockPanel.SetDock(ribbon, Dock.Top);
                DockPanel.SetDock(strip, Dock.Top);
                panel.Children.Add(ribbon);
                panel.Children.Add(strip);
                panel.Children.Add(new TextBlock { Text = "Narrow the window to collapse the groups and overflow the strip." });
                new Application().Run(new Window { Title = "C1Ribbon", Content = panel, Width = 480, Height = 280 });
            }
            catch (LicenseException e)
            {
                Console.WriteLine("licence check: " + e.Message);
            }
        }

        static C1ButtonTool Button(string label)
        {
            var tool = new C1ButtonTool { Label = label };
            tool.Click += (s, e) => Console.WriteLine("clicked: " + label);
            return tool;
        }

        static C1ToggleButtonTool Toggle(string label)
        {
            var tool = new C1ToggleButtonTool { Label = label };
            tool.Checked += (s, e) => Console.WriteLine(label + " on");
            tool.Unchecked += (s, e) => Console.WriteLine(label + " off");
            return tool;
        }
    }
}
