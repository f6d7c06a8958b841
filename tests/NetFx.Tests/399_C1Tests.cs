using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.C1SuperTooltip;
using Xunit;

namespace NetFx.Tests
{
    public class SuperTooltipTests
    {
        [Fact]
        public void LicenceCheckRefusesTheComponentsWithoutALicence()
        {
            Assert.Throws<LicenseException>(() => new C1SuperTooltip());
            Assert.Throws<LicenseException>(() => new C1SuperLabel());
            using (var form = new Form())
                Assert.Throws<LicenseException>(() => new C1SuperErrorProvider(form));
        }

        [Fact]
        public void DesignerHostCannotCreateTheComponentsWithoutALicence()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                Exception e = Record.Exception(() => host.CreateComponent(typeof(C1SuperTooltip)));
                while (e != null && e.InnerException != null) e = e.InnerException;
                Assert.IsType<LicenseException>(e);
            }
        }
    }
}
