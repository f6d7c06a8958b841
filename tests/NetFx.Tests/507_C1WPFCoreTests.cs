using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using C1.WPF.Core;
using Xunit;

namespace NetFx.Tests
{
    // C1.WPF.Core on Mono: Mono has WindowsBase but no PresentationCore or PresentationFramework, so creating any
    // control fails with FileNotFoundException (PresentationFramework). These tests reach what runs without them.
    public class C1WPFCoreTests
    {
        [Fact]
        public void LicenceCheckThatTheControlsCallRefusesWithoutALicence()
        {
            // C1Button, C1ItemsControl, C1ScrollViewer... call LicenseHelper.Validate(type, this) in their
            // constructors; here it is called as they call it, without the nag dialog (a WPF window).
            var helper = typeof(PointArrayTypeConverter).Assembly.GetType("C1.Util.Licensing.LicenseHelper");
            var validate = helper.GetMethod("Validate", BindingFlags.Static | BindingFlags.NonPublic, null,
                new[] { typeof(Type), typeof(object), typeof(bool) }, null);
            var e = Assert.Throws<TargetInvocationException>(() => validate.Invoke(null, new object[] { typeof(PointArrayTypeConverter), new object(), false }));
            Assert.IsType<LicenseException>(e.InnerException);
        }

        [Fact]
        public void PointArrayConverterReadsXamlPointListsAndSkipsBadPairs()
        {
            var converter = new PointArrayTypeConverter();
            Assert.True(converter.CanConvertFrom(typeof(string)));
            Assert.Equal(new[] { new Point(1, 2), new Point(3.5, -4) }, (Point[])converter.ConvertFrom(null, null, "1,2 x,1 3.5,-4"));
            Assert.Empty((Point[])converter.ConvertFrom(null, null, null));
            Assert.Throws<NotSupportedException>(() => converter.ConvertFrom(null, null, 5));
        }
    }
}
