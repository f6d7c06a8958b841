using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.CalviNix;
using Xunit;

namespace NetFx.Tests
{
    // The menus' design-time assembly C1.Win.CalviNix.4.Design: the radial menu's items name their collection editor
    // in it by string, as the property grid of a design host looks it up.
    public class CalviNixDesignTests
    {
        [Fact]
        public void ARadialMenuItemsCollectionEditorIsFoundInTheDesignAssembly()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                // the menu itself is refused by its licence check; its items are components of their own
                Assert.IsType<LicenseException>(Record.Exception(() => host.CreateComponent(typeof(C1RadialMenu))).GetBaseException());
                var item = (RadialMenuItem)host.CreateComponent(typeof(RadialMenuItem));

                var editor = TypeDescriptor.GetProperties(item)["Items"].GetEditor(typeof(UITypeEditor));
                Assert.NotNull(editor);
                Assert.Equal("C1.Win.CalviNix.Design.RadialMenuItemCollectionEditor", editor.GetType().FullName);
                Assert.Equal("C1.Win.CalviNix.4.Design", editor.GetType().Assembly.GetName().Name);
            }
        }
    }
}
