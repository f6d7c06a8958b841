using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1SplitContainer;
using Xunit;

namespace NetFx.Tests
{
    public class SplitContainerTests
    {
        [Fact]
        public void LicenceCheckRefusesTheContainerAlsoAtDesignTime()
        {
            Assert.Throws<LicenseException>(() => new C1SplitContainer());
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var e = Record.Exception(() => host.CreateComponent(typeof(C1SplitContainer)));
                while (e?.InnerException != null) e = e.InnerException;
                Assert.IsType<LicenseException>(e);
            }
        }

        [Fact]
        public void PanelDesignerSmartTagSetsThePanelProperties()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var panel = (C1SplitterPanel)host.CreateComponent(typeof(C1SplitterPanel));
                var designer = (System.Windows.Forms.Design.ControlDesigner)host.GetDesigner(panel);
                Assert.Equal(System.Windows.Forms.Design.SelectionRules.None, designer.SelectionRules);
                var list = designer.ActionLists[0];
                var items = list.GetSortedActionItems().Cast<DesignerActionItem>().Select(i => i.DisplayName).ToList();
                Assert.Contains("Resize While Dragging Splitter", items);
                list.GetType().GetProperty("Dock").SetValue(list, PanelDockStyle.Left);
                list.GetType().GetProperty("Collapsible").SetValue(list, true);
                Assert.Equal(PanelDockStyle.Left, panel.Dock);
                Assert.True(panel.Collapsible);
            }
        }
    }
}
