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
}
