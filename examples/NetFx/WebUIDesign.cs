using System;
using System.ComponentModel;
using System.Linq;
using System.Web.UI;
using C1.Web.UI.Controls.C1ToolBar;
using C1.Web.UI.Controls.C1Calendar;
using C1.Web.UI.Controls.C1GridView;
using C1.Web.UI.Controls.C1MultiPage;
using C1.Web.UI.Controls.C1TabStrip;

namespace Examples
{
    /// <summary>
    /// 615_C1 (C1.Web.UI.Design.3): the drop-down lists that the property grid shows for the web UI controls'
    /// properties, through the converters that 318's controls name by type name: the multipages a tab strip can
    /// drive (those beside it on the page), the calendar's title formats and a grid column's format strings. Then the
    /// toolbar's item editor (the dialog its designer opens), shown under Xvfb: a group of two buttons is copied and
    /// pasted on the toolbar through the toolbar's serializer, and the toolbar's items are printed.
    /// </summary>
    public static class WebUIDesign
    {
        public static void Run(string[] args)
        {
            var page = new Page();
            var strip = new C1TabStrip { ID = "tabs" };
            page.Controls.Add(new C1MultiPage { ID = "pages1" });
            page.Controls.Add(strip);
            page.Controls.Add(new C1MultiPage { ID = "pages2" });
            var context = (ITypeDescriptorContext)Activator.CreateInstance(
                Type.GetType("C1.Web.UI.Design.TypeDescriptorContext, C1.Web.UI.Design.3"), strip);
            Print(strip, "MultiPageID", context);
            Print(new C1Calendar(), "CalendarTitle", null);
            Print(new C1BoundField(), "DataFormatString", null);

            var bar = new C1ToolBar { ID = "Bar1" };
            var group = new C1ToolBarGroup();
            bar.Items.Add(group);
            group.Items.Add(new C1ToolBarButton { Text = "Open" });
            group.Items.Add(new C1ToolBarButton { Text = "Save" });
            using (var editor = new C1.Web.UI.Design.C1ToolBarDesignerForm(bar))
            {
                editor.Show();
                var tree = (System.Windows.Forms.TreeView)editor.Controls.Find("treeView", true).Single();
                var tools = (System.Windows.Forms.ToolStrip)editor.Controls.Find("toolStrip", true).Single();
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                tools.Items["Copy"].PerformClick();
                tree.SelectedNode = tree.Nodes[0];
                tools.Items["Paste"].PerformClick();
            }
            Console.WriteLine("toolbar after the editor's copy and paste of its group:");
            foreach (C1ToolBarGroup item in bar.Items)
                Console.WriteLine("  group: " + string.Join(", ", item.Items.Cast<C1ToolBarButton>().Select(b => b.Text)));
        }

        static void Print(object control, string property, ITypeDescriptorContext context)
        {
            var converter = TypeDescriptor.GetProperties(control)[property].Converter;
            Console.WriteLine("{0}.{1} ({2}, exclusive: {3}):", control.GetType().Name, property, converter.GetType().Name,
                converter.GetStandardValuesExclusive(context));
            foreach (object value in converter.GetStandardValues(context))
                Console.WriteLine("  " + value);
        }
    }
}
