using System;
using System.Collections;
using System.Data;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.FlexPivot;

namespace Examples
{
    // The FlexPivot panel's designer (146_C1, C1.Win.FlexPivot.4.Design) on a DesignSurface. The designer reaches
    // its component only by property and method names, and the panel (C1FlexPivotPanel) stands in no part, so the
    // example designs a control that pivots through 608's C1FlexPivotEngine under the panel's designed members:
    // the smart tag lists its items, sets the data source and the totals through the change service, and the
    // About verb calls the control's ShowAboutBox.
    public static class FlexPivotDesign
    {
        [Designer("C1.Win.FlexPivot.Design.C1FlexPivotPanelDesigner, C1.Win.FlexPivot.4.Design")]
        public class PivotControl : UserControl
        {
            public readonly C1FlexPivotEngine Engine = new C1FlexPivotEngine();
            public object DataSource
            {
                get { return Engine.DataSource; }
                set { Engine.DataSource = (IEnumerable)value; }
            }
            public bool ShowZeros { get; set; }
            public bool TotalsBeforeData { get; set; }
            public ShowTotals ShowTotalsRows { get; set; }
            public ShowTotals ShowTotalsColumns { get; set; }
            public void ShowAboutBox() { Console.WriteLine("about box of " + Site.Name); }
        }

        public static void Run(string[] args)
        {
            using (var surface = new DesignSurface(typeof(UserControl)))
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var panel = (PivotControl)host.CreateComponent(typeof(PivotControl), "flexPivotPanel1");
                var designer = (ComponentDesigner)host.GetDesigner(panel);
                Console.WriteLine("designer: " + designer.GetType().FullName);

                var list = designer.ActionLists[0];
                foreach (DesignerActionItem item in list.GetSortedActionItems())
                    Console.WriteLine("smart tag [{0}] {1}", item.Category, item.DisplayName);

                var changes = (IComponentChangeService)surface.GetService(typeof(IComponentChangeService));
                // each edit is reported twice, by the smart tag (with the new value) and by the sited property's setter
                changes.ComponentChanged += (s, e) => { if (e.NewValue != null) Console.WriteLine("changed: {0}.{1} = {2}", panel.Site.Name, e.Member.Name, e.NewValue); };
                var props = TypeDescriptor.GetProperties(list);
                props["ShowTotalsColumns"].SetValue(list, ShowTotals.GrandTotals);
                props["ShowZeros"].SetValue(list, true);
                var sales = new DataTable();
                sales.Columns.Add("Region", typeof(string));
                sales.Columns.Add("Amount", typeof(double));
                sales.Rows.Add("North", 10.0);
                sales.Rows.Add("South", 7.0);
                sales.Rows.Add("North", 4.0);
                props["DataSource"].SetValue(list, sales.DefaultView);
                panel.Engine.RowFields.Add("Region");
                panel.Engine.ValueFields.Add("Amount");
                foreach (DataRow row in panel.Engine.FlexPivotTable.Rows)
                    Console.WriteLine("pivot: {0} {1}", row[0], row[1]);
                Console.WriteLine("panel: totals columns {0}, zeros {1}", panel.ShowTotalsColumns, panel.ShowZeros);

                Console.WriteLine("verb: " + designer.Verbs[0].Text);
                designer.Verbs[0].Invoke();
            }
        }
    }
}
