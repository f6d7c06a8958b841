using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1Ribbon;

namespace Examples
{
    /// <summary>
    /// 111_C1WinC1Ribbon (C1.Win.C1Ribbon.4, the older ribbon): the ribbon checks its licence, which refuses, so no
    /// ribbon is shown. Behind it runs the item tree over 393's item collection: a tab with a group of buttons,
    /// found by their text and name and clicked; then, on a DesignSurface, the designer's toggle-button floatie
    /// editor presses a toggle button (the designer's change service records it).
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

            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                ((IComponentChangeService)host.GetService(typeof(IComponentChangeService))).ComponentChanged +=
                    (s, e) => Console.WriteLine("designer: " + ((IComponent)e.Component).Site.Name + "." + e.Member.Name + " = " + e.NewValue);
                var bold = (RibbonToggleButton)host.CreateComponent(typeof(RibbonToggleButton), "boldButton");
                // the floatie editors are internal to the designer: made here as the designer's popup makes them
                var type = typeof(RibbonItem).Assembly.GetType("C1.Win.C1Ribbon.Design.ToggleButtonFloatieForm", true);
                using (var floatie = (Form)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new object[] { bold }, null))
                {
                    floatie.Show();
                    ((CheckBox)floatie.Controls.Find("chkPressed", true).Single()).Checked = true;
                }
                Console.WriteLine("boldButton pressed: " + bold.Pressed);
            }
        }
    }
}
