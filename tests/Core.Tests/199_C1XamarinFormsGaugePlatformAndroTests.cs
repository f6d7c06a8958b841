using System;
using System.Threading.Tasks;
using Android.App;
using C1.Xamarin.Forms.Core;
using C1.Xamarin.Forms.Gauge.Platform.Android;
using Xunit;
using XGauge = C1.Xamarin.Forms.Gauge.C1LinearGauge;

namespace Core.Tests
{
    public class C1XamarinFormsGaugePlatformAndroidTests
    {
        readonly Activity activity = new Activity();

        public C1XamarinFormsGaugePlatformAndroidTests()
        {
            Application.Context = activity;
            XamarinFormsPlatform.PlatformServices.Init();
            // the renderers take the application's name for the licence
            if (Xamarin.Forms.Application.Current == null)
                Xamarin.Forms.Application.Current = new Xamarin.Forms.Application();
        }

        static C1.Android.Gauge.C1LinearGauge Render(XGauge gauge)
        {
            var renderer = (C1LinearGaugeRenderer)Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(gauge, Application.Context);
            return renderer.Control;
        }

        [Fact]
        public void RendererBindsTheFormsGaugeToTheAndroidGaugeAndATouchedValueFlowsBack()
        {
            var gauge = new XGauge { Min = 0, Max = 100, Value = 40, IsAnimated = false, Direction = C1.Xamarin.Forms.Gauge.LinearGaugeDirection.Up };
            var native = Render(gauge);

            Assert.Equal(40, native.Value);
            Assert.Equal(40, native.Pointer.Max);
            Assert.Equal(C1.Android.Gauge.LinearGaugeDirection.Up, native.Direction);

            native.Value = 70;
            Assert.Equal(70, gauge.Value);
            gauge.Value = 10;
            Assert.Equal(10, native.Pointer.Max);
        }

        [Fact]
        public async Task AnimatedValueChangeMovesTheNativePointerOverTheUpdateAnimation()
        {
            var gauge = new XGauge
            {
                Min = 0, Max = 100, Value = 20,
                LoadAnimation = new C1Animation { Duration = TimeSpan.Zero, Easing = C1Easing.CircleOut },
                UpdateAnimation = new C1Animation { Duration = TimeSpan.FromMilliseconds(200), Easing = C1Easing.CircleOut },
            };
            var native = Render(gauge);
            await Task.Delay(100);
            Assert.Equal(20, native.Pointer.Max);

            gauge.Value = 60;
            Assert.True(native.Pointer.Max < 60);
            for (int i = 0; i < 100 && native.Pointer.Max != 60; i++)
                await Task.Delay(50);
            Assert.Equal(60, native.Pointer.Max);
        }
    }
}
