using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.GaldaZo;
using Xunit;

namespace NetFx.Tests
{
    // The input editors' design-time assembly C1.Win.GaldaZo.4.Design: the list box (097's, built into C1.Win.4.8)
    // names its designer there by string, and a design host finds it there.
    public class GaldaZoDesignTests
    {
        [Fact]
        public void AListBoxOnADesignSurfaceGetsItsDesignerFromTheDesignAssembly()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var list = (C1ListBox)host.CreateComponent(typeof(C1ListBox), "c1ListBox1");

                IDesigner designer = host.GetDesigner(list);
                Assert.Equal("C1.Win.GaldaZo.Design.C1ListBoxDesigner", designer.GetType().FullName);
                Assert.Equal("C1.Win.GaldaZo.4.Design", designer.GetType().Assembly.GetName().Name);
            }
        }

        [Fact]
        public void AListBoxWithStringItemsIsDeletedFromADesignSurface()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var list = (C1ListBox)host.CreateComponent(typeof(C1ListBox), "c1ListBox1");
                list.Items.Add("Apple");
                list.Items.Add("Pear");
                list.Items.Add("Plum");

                using (DesignerTransaction trans = host.CreateTransaction("delete"))
                {
                    host.DestroyComponent(list);
                    trans.Commit();
                }
                Assert.Null(host.Container.Components["c1ListBox1"]);
                Assert.False(host.InTransaction);
            }
        }
    }
}
