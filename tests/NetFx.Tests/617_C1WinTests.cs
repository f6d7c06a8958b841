using System.ComponentModel;
using C1.Win.C1BarCode;
using Xunit;

namespace NetFx.Tests
{
    public class OlderBarCodeControlTests
    {
        // The encoders are internal and draw only for a control, which the licence check refuses: the job
        // (Text drawn as EAN-13, EAN-8, UPC-A or UPC-E bars) starts behind it.
        [Fact]
        public void LicenceCheckRefusesTheBarCodeControl()
        {
            Assert.Throws<LicenseException>(() => new C1BarCode());
        }
    }
}
