using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.Olap;

namespace Examples
{
    /// <summary>
    /// The OLAP controls' design assembly (525_C1, C1.Win.Olap.4.Design) as a designer host uses it: each control's
    /// Designer attribute names its designer there; on a DesignSurface the panel meets its licence check, which
    /// refuses, and the print document (no licence check) gets its designer with the About verb; the page's designer
    /// shows its smart-tag groups over a control with the page's designed properties (the page itself is refused) and
    /// hands an edit through the change service.
    /// </summary>
    public static class OlapDesign
    {
        [Designer("C1.Win.Olap.Design.C1OlapPageDesigner, C1.Win.Olap.4.Design")]
        public class PageHost : UserControl
        {
            public bool ShowTotalsRow { get; set; }
            public bool ShowZeros { get; set; }
            public ChartType ChartType { get; set; }
        }

        static Type DesignerOf(Type control)
        {
            var name = ((DesignerAttribute)TypeDescriptor.GetAttributes(control)[typeof(DesignerAttribute)]).DesignerTypeName;
            // the attribute names a version; the design assembly beside the program is found by its short name
            return Type.GetType(name, false) ?? Type.GetType(name.Substring(0, name.IndexOf(", Version")), true);
        }

        public static void Run(string[] args)
        {
            foreach (var control in new[] { typeof(C1OlapPanel), typeof(C1OlapGrid), typeof(C1OlapChart), typeof(C1OlapPage), typeof(C1OlapPrintDocument) })
                Console.WriteLine("{0}: designer {1}", control.Name, DesignerOf(control).FullName);

            using (var surface = new DesignSurface(typeof(UserControl)))
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                try
                {
                    host.CreateComponent(typeof(C1OlapPanel));
                }
                catch (Exception e)
                {
                    while (e.InnerException != null) e = e.InnerException;
                    Console.WriteLine("C1OlapPanel on the design surface: {0}", e.GetType().Name);
                }

                var doc = host.CreateComponent(typeof(C1OlapPrintDocument), "olapPrintDocument1");
                var docDesigner = host.GetDesigner(doc);
                Console.WriteLine("{0}: {1}, verb '{2}'", doc.Site.Name, docDesigner.GetType().Name, docDesigner.Verbs[0].Text);

                var page = (PageHost)host.CreateComponent(typeof(PageHost), "olapPage1");
                var list = ((ComponentDesigner)host.GetDesigner(page)).ActionLists[0];
                foreach (DesignerActionItem item in list.GetSortedActionItems())
                    if (item is DesignerActionHeaderItem) Console.WriteLine("smart tag group: " + item.Category);
                var changes = (IComponentChangeService)surface.GetService(typeof(IComponentChangeService));
                // the smart tag reports the edit, and so does the sited property's own setter
                changes.ComponentChanged += (s, e) => Console.WriteLine("changed: {0}.{1}", ((IComponent)e.Component).Site.Name, e.Member.Name);
                TypeDescriptor.GetProperties(list)["ChartType"].SetValue(list, ChartType.Area);
                Console.WriteLine("page's chart type: " + page.ChartType);
            }
        }
    }
}
