using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Olap;
using Xunit;

namespace NetFx.Tests.OlapDesign
{
    // The designers of C1.Win.Olap.4.Design as the design host finds them: by the names the controls' Designer
    // attributes give. The licence check of the controls stays in force on the design surface.
    public class C1OlapDesignerTests
    {
        [Theory]
        [InlineData(typeof(C1OlapPanel), "C1.Win.Olap.Design.C1OlapPanelDesigner")]
        [InlineData(typeof(C1OlapGrid), "C1.Win.Olap.Design.C1OlapControlDesigner")]
        public void DesignerAttributesNameTheBuiltDesigners(Type control, string designer)
        {
            // the design assembly beside the runtime one, as the host's probing finds it
            Assembly.LoadFrom(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "C1.Win.Olap.4.Design.dll"));
            var attr = (DesignerAttribute)TypeDescriptor.GetAttributes(control)[typeof(DesignerAttribute)];
            var type = Type.GetType(attr.DesignerTypeName, false) ?? Type.GetType(attr.DesignerTypeName.Substring(0, attr.DesignerTypeName.IndexOf(", Version")), false);
            Assert.NotNull(type);
            Assert.Equal(designer, type.FullName);
            Assert.True(typeof(IDesigner).IsAssignableFrom(type));

            using (var surface = new DesignSurface(typeof(UserControl)))
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var e = Assert.ThrowsAny<Exception>(() => host.CreateComponent(control));
                while (e.InnerException != null) e = e.InnerException;
                Assert.IsType<LicenseException>(e);
            }
        }
    }

    // The print document has no licence check: on the design surface it is created as it is and gets its designer,
    // a component designer with the About verb and no smart tag.
    public class C1OlapPrintDocumentDesignerTests
    {
        [Fact]
        public void ThePrintDocumentIsDesignedWithItsAboutVerb()
        {
            Assembly.LoadFrom(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "C1.Win.Olap.4.Design.dll"));
            using (var surface = new DesignSurface(typeof(UserControl)))
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var doc = (C1OlapPrintDocument)host.CreateComponent(typeof(C1OlapPrintDocument), "doc1");
                var designer = (ComponentDesigner)host.GetDesigner(doc);
                Assert.Equal("C1.Win.Olap.Design.C1OlapPrintDocumentDesigner", designer.GetType().FullName);
                Assert.Equal(new[] { "About" }, System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<DesignerVerb>(designer.Verbs), v => v.Text));
                Assert.Empty(designer.ActionLists);
            }
        }
    }

    // The page's designer (its control, C1OlapPage, meets its licence check on the design surface: a test control
    // with the page's properties stands for it): an About verb, the smart tag's grid, chart and raw-data groups, and an
    // edit made through the smart tag reaches the control through the change service (undo, dirty form).
    public class C1OlapPageDesignerTests
    {
        [Designer("C1.Win.Olap.Design.C1OlapPageDesigner, C1.Win.Olap.4.Design")]
        public class PageStandIn : UserControl
        {
            public bool ShowTotalsRow { get; set; }
            public bool ShowZeros { get; set; }
            public ChartType ChartType { get; set; }
        }

        [Fact]
        public void SmartTagEditsGoThroughTheChangeService()
        {
            Assembly.LoadFrom(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "C1.Win.Olap.4.Design.dll"));
            using (var surface = new DesignSurface(typeof(UserControl)))
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var page = (PageStandIn)host.CreateComponent(typeof(PageStandIn));
                var designer = (ComponentDesigner)host.GetDesigner(page);
                Assert.Equal("C1.Win.Olap.Design.C1OlapPageDesigner", designer.GetType().FullName);
                Assert.Equal("About", designer.Verbs[0].Text);            // the string table's About, with no {0} for the name

                var list = designer.ActionLists[0];
                var items = list.GetSortedActionItems();
                var headers = new System.Collections.Generic.List<string>();
                foreach (DesignerActionItem item in items)
                    if (item is DesignerActionHeaderItem) headers.Add(item.Category);
                Assert.Equal(new[] { "Grid", "Chart", "RawData" }, headers);

                var changed = new System.Collections.Generic.List<string>();
                var changes = (IComponentChangeService)surface.GetService(typeof(IComponentChangeService));
                changes.ComponentChanged += (s, e) => changed.Add(e.Member.Name);
                list.GetType().GetProperty("ShowZeros").SetValue(list, true);
                list.GetType().GetProperty("ChartType").SetValue(list, ChartType.Area);
                Assert.True(page.ShowZeros);
                Assert.Equal(ChartType.Area, page.ChartType);
                // the sited property's own setter reports the change too, so each edit is heard twice
                Assert.Equal(new[] { "ShowZeros", "ShowZeros", "ChartType", "ChartType" }, changed);
                Assert.False((bool)list.GetType().GetProperty("ShowTotalsRow").GetValue(list));
            }
        }
    }
}
