using System;
using System.ComponentModel;
using System.Windows;
using C1.WPF.TabControl;

namespace Examples
{
    /// <summary>
    /// C1TabControl with three tabs that a close button in each tab closes and the user can reorder: each change of the
    /// selected tab and each closed tab is printed. The tab control meets its licence check first, which refuses
    /// without a licence; the refusal is printed and the window is not shown.
    /// </summary>
    public static class TabControl
    {
        public static void Run(string[] args)
        {
            try
            {
                var tabs = new C1TabControl { TabItemClose = C1TabItemCloseOptions.InEachTab, CanUserReorder = true };
                foreach (var name in new[] { "Inbox", "Drafts", "Sent" })
                    tabs.Items.Add(new C1TabItem { Header = name, Content = name + " is empty" });
                tabs.SelectionChanged += (s, e) => Console.WriteLine("selected: " + ((C1TabItem)tabs.Items[tabs.SelectedIndex]).Header);
                tabs.TabItemClosed += (s, e) => Console.WriteLine("closed: " + ((C1TabItem)e.Source).Header);
                new Application().Run(new Window { Title = "C1TabControl", Content = tabs, Width = 360, Height = 240 });
            }
            catch (LicenseException e)
            {
                Console.WriteLine("licence check: " + e.Message);
            }
        }
    }
}
