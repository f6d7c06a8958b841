using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using Xunit;

namespace NetFx.Tests
{
    // The older ribbon (C1.Win.C1Ribbon.4): the ribbon and the status bar check their licence first, and it
    // refuses; behind it runs the item model, with the item collection of 393_C1WinC1Ribbon.
    public class OlderRibbonTests
    {
        [Fact]
        public void LicenceCheckRefusesTheRibbonAndTheStatusBar()
        {
            Assert.Throws<LicenseException>(() => new C1Ribbon());
            Assert.Throws<LicenseException>(() => new C1StatusBar());
        }

        [Fact]
        public void GroupItemsFoundByTextAndNameAndClicked()
        {
            var tab = new RibbonTab("Home");
            var group = tab.Groups.Add("Clipboard");
            var cut = group.Items.Add("Cut");
            var copy = group.Items.Add("Copy");
            copy.Name = "copy";
            Assert.IsType<RibbonButton>(cut);
            Assert.Equal(1, group.Items.IndexOf("Copy"));
            Assert.Same(copy, group.Items["copy"]);
            var e = Assert.Throws<ArgumentOutOfRangeException>(() => group.Items["paste"]);
            Assert.Contains("paste", e.Message);
            group.Items.Remove("Cut");
            Assert.Equal(-1, group.Items.IndexOf("Cut"));
            int clicks = 0;
            copy.Click += (s, a) => clicks++;
            copy.PerformClick();
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void ItemDesignersCarryTheirSitedChildrenAndTheQatFlag()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var tabGroup = (RibbonContextualTabGroup)host.CreateComponent(typeof(RibbonContextualTabGroup));
                var tab = (RibbonTab)host.CreateComponent(typeof(RibbonTab));
                var group = (RibbonGroup)host.CreateComponent(typeof(RibbonGroup));
                tabGroup.Tabs.Add(tab);
                tab.Groups.Add(group);
                tab.Groups.Add(new RibbonGroup("not sited"));
                Assert.Equal(new object[] { group }, ((ComponentDesigner)host.GetDesigner(tab)).AssociatedComponents.Cast<object>());
                Assert.Equal(new object[] { tab }, ((ComponentDesigner)host.GetDesigner(tabGroup)).AssociatedComponents.Cast<object>());

                var menu = (RibbonMenu)host.CreateComponent(typeof(RibbonMenu));
                var open = (RibbonButton)host.CreateComponent(typeof(RibbonButton));
                group.Items.Add(menu);
                menu.Items.Add(open);
                Assert.Equal(new object[] { menu }, ((ComponentDesigner)host.GetDesigner(group)).AssociatedComponents.Cast<object>());
                Assert.Equal(new object[] { open }, ((ComponentDesigner)host.GetDesigner(menu)).AssociatedComponents.Cast<object>());
                var flag = TypeDescriptor.GetProperties(open)["CanBeAddedToQat"];
                flag.SetValue(open, false);
                Assert.False((bool)flag.GetValue(open));
                Assert.True(TypeDescriptor.GetProperties(open)["ShowInQat"].DesignTimeOnly);
            }
        }
    }
}
