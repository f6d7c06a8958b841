using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Menu;

namespace Examples
{
    /// <summary>
    /// C1Menu with a File menu (Open, Save, a separator, Exit) and a check item: each click and check change prints the
    /// item, Exit closes the window. The menu meets its licence check first, which refuses without a licence; the
    /// refusal is printed and the window is not shown.
    /// </summary>
    public static class Menu
    {
        public static void Run(string[] args)
        {
            try
            {
                var menu = new C1Menu();
                var file = new C1MenuItem { Header = "File" };
                foreach (var name in new[] { "Open", "Save" })
                    file.Items.Add(new C1MenuItem { Header = name });
                file.Items.Add(new C1MenuSeparator());
                var exit = new C1MenuItem { Header = "Exit" };
                file.Items.Add(exit);
                menu.Items.Add(file);
                menu.Items.Add(new C1MenuItem { Header = "Word wrap", IsCheckable = true });
                menu.ItemClick += (s, e) => Console.WriteLine("click: " + ((C1MenuItem)e.Source).Header);
                menu.ItemChecked += (s, e) => Console.WriteLine("checked: " + ((C1MenuItem)e.Source).Header);
                var window = new Window { Title = "C1Menu", Width = 320, Height = 200 };
                exit.Click += (s, e) => window.Close();
                var panel = new DockPanel();
                DockPanel.SetDock(menu, Dock.Top);
                panel.Children.Add(menu);
                window.Content = panel;
                new Application().Run(window);
            }
            catch (LicenseException e)
            {
                Console.WriteLine("licence check: " + e.Message);
            }
        }
    }
}
