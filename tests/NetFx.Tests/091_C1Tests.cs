using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.BrateTra;
using C1.Win.BrateTra.Design;
using Xunit;

namespace NetFx.Tests.GridSearchDesign
{
    public class SearchPanelDesignerTests
    {
        [Fact]
        public void TheSearchPanelOnADesignSurfaceGetsItsDesigner()
        {
            // the panel behind the input library's licence check (its buttons refuse here), put on a design surface
            var panel = (BrateTraSearchPanel)FormatterServices.GetUninitializedObject(typeof(BrateTraSearchPanel));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(BrateTraSearchPanel).GetConstructor(Type.EmptyTypes).Invoke(panel, null));
            Assert.IsType<LicenseException>(e.InnerException);

            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(UserControl));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                host.Container.Add(panel, "searchPanel1");

                var designer = Assert.IsType<SearchPanelDesigner>(host.GetDesigner(panel));
                Assert.Equal(new[] { "About BrateTraSearchPanel" }, designer.Verbs.Cast<DesignerVerb>().Select(v => v.Text));
                // its smart tag offers the about box in the Information category
                var item = Assert.IsType<DesignerActionMethodItem>(designer.ActionLists[0].GetSortedActionItems().Cast<DesignerActionItem>().Single());
                Assert.Equal("ShowAboutBox", item.MemberName);
                Assert.Equal("Information", item.Category);
            }
        }

        [Fact]
        public void AnotherControlGetsNoAboutVerb()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(UserControl));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var label = (Label)host.CreateComponent(typeof(Label), "label1");
                using (var designer = new SearchPanelDesigner())
                {
                    designer.Initialize(label);
                    Assert.Empty(designer.Verbs);
                }
            }
        }
    }
}
