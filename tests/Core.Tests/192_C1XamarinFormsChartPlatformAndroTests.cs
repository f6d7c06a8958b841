using Android.App;
using C1.Xamarin.Forms.Chart.Platform.Android;
using Xunit;

namespace Core.Tests
{
    public class C1XamarinFormsChartPlatformAndroTests
    {
        [Fact]
        public void PixelsAndDipsConvertByTheDensityOfTheContextPassed()
        {
            var dense = new Activity();
            dense.Resources.DisplayMetrics.Density = 1.5f;
            var plain = new Activity();
            plain.Resources.DisplayMetrics.Density = 1f;

            Assert.Equal(7, 10.ConvertPixelsToDPI(dense));       // 6.67 rounds to the nearest
            Assert.Equal(15.0, 10.0.ConvertDPIToPixels(dense));
            // another context: its density is read again, not the cached one
            Assert.Equal(10f, 10f.ConvertPixelsToDPI(plain));
            Assert.Equal(20.0, 30.0.ConvertPixelsToDPI(dense));
        }
    }
}
