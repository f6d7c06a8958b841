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

        // behind the licence refusal (the constructor runs up to its check): UpdateBinding before any data source is
        // given has no bindings to update and does nothing
        [Fact]
        public void ErrorProviderUpdatesNoBindingsBeforeADataSourceIsGiven()
        {
            var provider = (C1SuperErrorProvider)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(C1SuperErrorProvider));
            var e = Assert.Throws<System.Reflection.TargetInvocationException>(() => typeof(C1SuperErrorProvider).GetConstructor(Type.EmptyTypes).Invoke(provider, null));
            Assert.IsType<LicenseException>(e.InnerException);
            provider.UpdateBinding();
        }

        // behind the licence refusal as above: a zero blink rate means no blinking, so choosing AlwaysBlink then starts
        // no timer (a timer with a zero interval throws)
        [Fact]
        public void ErrorProviderAtZeroBlinkRateTakesAlwaysBlinkWithoutATimer()
        {
            var provider = (C1SuperErrorProvider)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(C1SuperErrorProvider));
            var e = Assert.Throws<System.Reflection.TargetInvocationException>(() => typeof(C1SuperErrorProvider).GetConstructor(Type.EmptyTypes).Invoke(provider, null));
            Assert.IsType<LicenseException>(e.InnerException);
            provider.BlinkRate = 250;
            provider.BlinkRate = 0;
            provider.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;
            Assert.Equal(ErrorBlinkStyle.NeverBlink, provider.BlinkStyle);
        }
    }
}
