using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.FlexPivot;

namespace Examples
{
    /// <summary>
    /// The FlexPivot panel's designer (146_C1, C1.Win.FlexPivot.4.Design) on a DesignSurface. The designer reaches
    /// its component only by property and method names, and the panel (C1FlexPivotPanel) stands in no part, so the
    /// example designs a control with the panel's designed members: the smart tag lists the grid and data items and
    /// sets the totals through the change service; the About verb calls the control's ShowAboutBox.
    /// </summary>
    public static class FlexPivotDesign
    {
        [Designer("C1.Win.FlexPivot.Design.C1FlexPivotPanelDesigner, C1.Win.FlexPivot.4.Design")]
        public class PanelHost : UserControl
        {
            public ShowTotals ShowTotalsRows { get; set; }
            public ShowTotals ShowTotalsColumns { get; set; }
            public bool ShowZeros { get; set; }
            public bool TotalsBeforeData { get; set; }
            public object DataSource { get; set; }
            public void ShowAboutBox() { Console.WriteLine("about box of " + Site.Name); }
        }

        public static void Run(string[] args)
        {
            using (var surface = new DesignSurface(typeof(UserControl)))
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var panel = (PanelHost)host.CreateComponent(typeof(PanelHost), "flexPivotPanel1");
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
                Console.WriteLine("panel: totals columns {0}, zeros {1}", panel.ShowTotalsColumns, panel.ShowZeros);

                Console.WriteLine("verb: " + designer.Verbs[0].Text);
                designer.Verbs[0].Invoke();
            }
        }
    }
}
