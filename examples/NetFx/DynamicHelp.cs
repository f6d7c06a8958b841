using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1DynamicHelp;
using C1.Win.C1DynamicHelp.Providers;

namespace Examples
{
    /// <summary>
    /// 500_C1 (with 413, 593, 080): the dynamic help control. Its licence check refuses C1DynamicHelp first; behind it
    /// the control's help source is given an HTML help system (a main page linking its topics, written to a
    /// temporary folder, or the .htm file named as argument): it lists the topics, maps a panel of a form to one
    /// topic, finds that topic for a text box inside the panel, shows it, saves the map of the form's controls by
    /// path to XML and binds it again from there.
    /// </summary>
    public static class DynamicHelp
    {
        public static void Run(string[] args)
        {
            try
            {
                new C1DynamicHelp();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("C1DynamicHelp refused by the licence check: " + e.Message);
            }

            string dir = Path.Combine(Path.GetTempPath(), "DynamicHelpExample");
            Directory.CreateDirectory(dir);
            string main = args.Length > 0 ? args[0] : Path.Combine(dir, "help.htm");
            if (args.Length == 0)
                File.WriteAllText(main, "<html><body><h1>Help</h1><ul><li><a href=\"orders.htm\">Entering orders</a></li>" +
                    "<li><a href=\"customers.htm\">Finding a <i>customer</i></a></li></ul></body></html>");

            var source = new C1HelpSource();
            source.Source = main;
            Console.WriteLine("provider: " + source.Provider.GetType().Name);
            foreach (HelpTopic topic in source.Provider.GetTopics())
                Console.WriteLine("topic: " + topic);

            using (var form = new Form { Name = "OrderForm", ShowInTaskbar = false })
            {
                var panel = new Panel { Name = "customerPanel" };
                var box = new TextBox { Name = "customerName" };
                panel.Controls.Add(box);
                form.Controls.Add(panel);
                form.Show();

                string url = source.Provider.GetTopics().Count > 1 ? source.Provider.GetTopics()[1].Url : "customers.htm";
                source.TopicMap.Add(panel, new MapItem { UIElement = panel, Url = url, ItemType = MapItemType.Dynamic });
                MapItem item = source.GetHelpTopicWithParents(box);
                Console.WriteLine("topic of customerName: " + (item.HelpTopic != null ? item.HelpTopic.Title : item.Url) +
                    " (mapped on " + ((Control)item.UIElement).Name + ")");
                source.ActiveControlChanged += (s, e) =>
                    Console.WriteLine("shown: " + source.Provider.GetFullUrl(source.TopicMap[e.Control].Url));
                source.ShowTopic(panel);

                string map = Path.Combine(dir, "map.xml");
                source.TopicMap.Save(map);
                Console.WriteLine("saved map: " + File.ReadAllText(map));
                var again = new C1HelpSource();
                again.Source = main;
                again.TopicMap.Load(map);
                Console.WriteLine("loaded map binds customerPanel: " + (again.TopicMap.ContainsKey(panel) ? again.TopicMap[panel].Url : "no"));
                form.Close();
            }
        }
    }
}
