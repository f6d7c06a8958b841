using System;
using System.ComponentModel;
using C1.Win.C1Ribbon;

namespace Examples
{
    /// <summary>
    /// 111_C1WinC1Ribbon (C1.Win.C1Ribbon.4, the older ribbon): the ribbon checks its licence, which refuses, so no
    /// ribbon is shown. Behind it runs the item tree over 393's item collection: a tab with a group of buttons,
    /// found by their text and name and clicked.
    /// </summary>
    public static class RibbonClassic
    {
        public static void Run(string[] args)
        {
            try
            {
                new C1Ribbon();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("C1Ribbon: " + e.Message);
            }

            var tab = new RibbonTab("Home");
            var group = tab.Groups.Add("Clipboard");
            foreach (string text in new[] { "Paste", "Cut", "Copy" })
                group.Items.Add(text).Click += (s, e) => Console.WriteLine("clicked " + ((RibbonItem)s).Text);
            group.Items[group.Items.IndexOf("Cut")].PerformClick();
            group.Items.Remove("Cut");
            Console.WriteLine("group " + group.Text + " on tab " + group.Tab.Text + " holds " + group.Items.Count + " items");
        }
    }
}
