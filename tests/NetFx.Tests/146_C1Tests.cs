using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using C1.FlexPivot;
using Xunit;

namespace NetFx.Tests.FlexPivotDesign
{
    // The FlexPivot panel's designer (C1.Win.FlexPivot.4.Design) on a design surface. The designer reaches its
    // component only by property and method names; the panel stands in no part, so the host designs a control
    // that has the panel's designed members.
    public class C1FlexPivotPanelDesignerTests
    {
        [Designer("C1.Win.FlexPivot.Design.C1FlexPivotPanelDesigner, C1.Win.FlexPivot.4.Design")]
        public class PanelHost : UserControl
        {
            public ShowTotals ShowTotalsRows { get; set; }
            public ShowTotals ShowTotalsColumns { get; set; }
            public bool ShowZeros { get; set; }
            public bool TotalsBeforeData { get; set; }
            public object DataSource { get; set; }
            public int AboutShown;
            public void ShowAboutBox() { AboutShown++; }
        }

        [Fact]
        public void PanelTasksSetThePanelThroughTheChangeServiceAndTheVerbShowsAbout()
        {
            using (var surface = new DesignSurface(typeof(UserControl)))
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var panel = (PanelHost)host.CreateComponent(typeof(PanelHost));
                var designer = host.GetDesigner(panel);
                Assert.Equal("C1FlexPivotPanelDesigner", designer.GetType().Name);

                var changes = (IComponentChangeService)surface.GetService(typeof(IComponentChangeService));
                string changed = null;
                changes.ComponentChanged += (s, e) => changed = e.Member.Name;

                var list = ((ComponentDesigner)designer).ActionLists[0];
                var items = list.GetSortedActionItems();
                Assert.Equal(new[] { "ShowTotalsRows", "ShowTotalsColumns", "ShowZeros", "TotalsBeforeData", "DataSource" },
                    new[] { items[1], items[2], items[3], items[4], items[5] }.Select(i => ((DesignerActionPropertyItem)i).MemberName));

                var props = TypeDescriptor.GetProperties(list);
                props["ShowTotalsColumns"].SetValue(list, ShowTotals.GrandTotals);
                Assert.Equal(ShowTotals.GrandTotals, panel.ShowTotalsColumns);
                Assert.Equal("ShowTotalsColumns", changed);
                panel.ShowZeros = true;
                Assert.Equal(true, props["ShowZeros"].GetValue(list));

                designer.Verbs[0].Invoke();
                Assert.Equal(1, panel.AboutShown);
                Assert.Equal("About PanelHost", designer.Verbs[0].Text);
            }
        }
    }
}
