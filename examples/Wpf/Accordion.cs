using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Accordion;

namespace Examples
{
    /// <summary>
    /// C1Accordion with three expanders, one open at a time (ExpandMode.One): expanding one collapses the
    /// other, and each change is printed. The accordion meets its licence check first, which refuses without a
    /// licence; the refusal is printed and the window is not shown.
    /// </summary>
    public static class Accordion
    {
        public static void Run(string[] args)
        {
            try
            {
                var accordion = new C1Accordion { ExpandMode = ExpandMode.One };
                foreach (var name in new[] { "Mail", "Calendar", "Contacts" })
                {
                    var expander = new C1Expander { Header = name, Content = new TextBlock { Text = name + " pane" } };
                    expander.IsExpandedChanged += (s, e) => Console.WriteLine(name + (e.NewValue ? " expanded" : " collapsed"));
                    accordion.Items.Add(expander);
                }
                new Application().Run(new Window { Title = "C1Accordion", Content = accordion, Width = 300, Height = 320 });
            }
            catch (LicenseException e)
            {
                Console.WriteLine("licence check: " + e.Message);
            }
        }
    }
}
