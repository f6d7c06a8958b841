using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Core;

namespace Examples
{
    /// <summary>
    /// C1.WPF.Core's controls in a window: a button, a toggle button with checked and unchecked content and a
    /// scroll viewer over a long list. Each control meets its licence check first, which refuses without a licence
    /// (after its licence dialog); the refusal is printed and the window is not shown.
    /// </summary>
    public static class CoreControls
    {
        public static void Run(string[] args)
        {
            try
            {
                var panel = new StackPanel();
                var button = new C1Button { Content = "Press" };
                button.Click += (s, e) => Console.WriteLine("pressed");
                panel.Children.Add(button);
                var toggle = new C1ToggleButton { CheckedContent = "On", UncheckedContent = "Off" };
                toggle.Checked += (s, e) => Console.WriteLine("toggled on");
                panel.Children.Add(toggle);
                var list = new StackPanel();
                for (int i = 0; i < 100; i++)
                    list.Children.Add(new TextBlock { Text = "line " + i });
                var scroll = new C1ScrollViewer { Content = list, Height = 200 };
                scroll.ViewChanged += (s, e) => Console.WriteLine("scrolled to " + scroll.VerticalOffset);
                panel.Children.Add(scroll);
                new Application().Run(new Window { Title = "C1.WPF.Core", Content = panel, Width = 300, Height = 320 });
            }
            catch (LicenseException e)
            {
                Console.WriteLine("licence check: " + e.Message);
            }
        }
    }
}
