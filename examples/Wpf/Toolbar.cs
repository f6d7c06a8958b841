using System;
using System.ComponentModel;
using System.Windows;
using C1.WPF.Toolbar;

namespace Examples
{
    /// <summary>
    /// C1Toolbar holding a strip of three buttons whose overflow goes to a menu; each click prints the button's
    /// title. The toolbar meets its licence check first, which refuses without a licence; the refusal is printed
    /// and the window is not shown.
    /// </summary>
    public static class Toolbar
    {
        public static void Run(string[] args)
        {
            try
            {
                var toolbar = new C1Toolbar();
                var strip = new C1ToolbarStrip { Overflow = ToolbarOverflow.Menu };
                foreach (var title in new[] { "Cut", "Copy", "Paste" })
                {
                    var button = new C1ToolbarButton { LabelTitle = title };
                    button.Click += (s, e) => Console.WriteLine(title + " clicked");
                    strip.Items.Add(button);
                }
                toolbar.Items.Add(strip);
                new Application().Run(new Window { Title = "C1Toolbar", Content = toolbar, Width = 300, Height = 160 });
            }
            catch (LicenseException e)
            {
                Console.WriteLine("licence check: " + e.Message);
            }
        }
    }
}
