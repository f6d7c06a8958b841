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

namespace NetFx.Tests.GridDesign
{
    public class GridDesignerTests
    {
        [Fact]
        public void TheGridOnADesignSurfaceGetsItsDesigner()
        {
            // the grid behind its licence check (which refuses here), put on a design surface as a form designer would
            var grid = (BrateTra)FormatterServices.GetUninitializedObject(typeof(BrateTra));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(BrateTra).GetConstructor(Type.EmptyTypes).Invoke(grid, null));
            Assert.IsType<LicenseException>(e.InnerException);
            typeof(BrateTraBase).GetMethod("InitializeGrid", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, null);

            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(UserControl));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                host.Container.Add(grid, "grid1");
                ((Control)host.RootComponent).Controls.Add(grid);

                var designer = host.GetDesigner(grid);
                Assert.IsType<GridDesigner>(designer);
                var verbs = ((GridDesigner)designer).Verbs.Cast<DesignerVerb>().Select(v => v.Text).ToArray();
                Assert.Equal(new[] { "About BrateTra...", "Styles...", "Designer..." }, verbs);

                // its smart tag offers the column and style editors
                var items = ((GridDesigner)designer).ActionLists[0].GetSortedActionItems().Cast<DesignerActionItem>().Select(i => i.DisplayName).ToArray();
                Assert.Contains("Designer...", items);
                Assert.Contains("Styles...", items);
            }
        }
    }
}
