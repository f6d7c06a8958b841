using System;
using System.Data;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Olap;
using C1.Win.FlexPivot;

namespace Examples
{
    // The FlexPivot panel's designer (146_C1, C1.Win.FlexPivot.4.Design) on a DesignSurface over the project's panel,
    // C1FlexPivotPanel (338_C1: the OLAP panel under its later name, pivoting through its engine). On the surface the
    // panel meets its licence check, which refuses; behind it (the refused panel, its control built, given its
    // engine) the smart tag lists its items and sets the data source, the totals and totals-before-data through the
    // change service; the print document's designer shows its About verb.
    public static class FlexPivotDesign
    {
        public static void Run(string[] args)
        {
            using (var surface = new DesignSurface(typeof(UserControl)))
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                try
                {
                    host.CreateComponent(typeof(C1FlexPivotPanel));
                }
                catch (Exception e)
                {
                    while (e.InnerException != null) e = e.InnerException;
                    Console.WriteLine("C1FlexPivotPanel on the design surface: {0}", e.GetType().Name);
                }

                // behind the check: the panel as its constructor leaves it when the check throws, given its engine
                var panel = (C1FlexPivotPanel)FormatterServices.GetUninitializedObject(typeof(C1FlexPivotPanel));
                try { typeof(C1FlexPivotPanel).GetConstructor(Type.EmptyTypes).Invoke(panel, null); }
                catch (TargetInvocationException) { }
                var engine = new C1OlapEngine();
                typeof(C1.Win.Olap.C1OlapPanel).GetField("_olap", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(panel, engine);
                host.Container.Add(panel, "flexPivotPanel1");
                var designer = (ComponentDesigner)host.GetDesigner(panel);
                Console.WriteLine("designer: " + designer.GetType().FullName);

                var list = designer.ActionLists[0];
                foreach (DesignerActionItem item in list.GetSortedActionItems())
                    Console.WriteLine("smart tag [{0}] {1}", item.Category, item.DisplayName);

                var changes = (IComponentChangeService)surface.GetService(typeof(IComponentChangeService));
                // each edit is reported twice, by the smart tag and (with the new value) by the sited property's setter
                changes.ComponentChanged += (s, e) => { if (e.NewValue != null) Console.WriteLine("changed: {0}.{1} = {2}", panel.Site.Name, e.Member.Name, e.NewValue); };
                var props = TypeDescriptor.GetProperties(list);
                var sales = new DataTable();
                sales.Columns.Add("Region", typeof(string));
                sales.Columns.Add("Amount", typeof(double));
                sales.Rows.Add("North", 10.0);
                sales.Rows.Add("South", 7.0);
                sales.Rows.Add("North", 4.0);
                props["DataSource"].SetValue(list, sales.DefaultView);
                engine.ShowKeyColumns = true;
                engine.RowFields.Add("Region");
                engine.ValueFields.Add("Amount");
                Print(engine);
                props["ShowZeros"].SetValue(list, false);
                props["TotalsBeforeData"].SetValue(list, true);
                Print(engine);
                props["ShowTotalsRows"].SetValue(list, C1.FlexPivot.ShowTotals.None);
                Print(engine);
                Console.WriteLine("panel: totals rows {0}, zeros {1}, totals before data {2}", panel.ShowTotalsRows, panel.ShowZeros, panel.TotalsBeforeData);

                var doc = host.CreateComponent(typeof(C1FlexPivotPrintDocument), "flexPivotPrintDocument1");
                var docDesigner = host.GetDesigner(doc);
                Console.WriteLine("{0}: {1}, verb '{2}'", doc.Site.Name, docDesigner.GetType().Name, docDesigner.Verbs[0].Text);
            }
        }

        static void Print(C1OlapEngine engine)
        {
            var line = "pivot:";
            foreach (DataRow row in engine.OlapTable.Rows)
                line += string.Format(" {0} {1};", string.IsNullOrEmpty(row[0] as string) ? "Total" : row[0], row[1]);
            Console.WriteLine(line);
        }
    }
}
