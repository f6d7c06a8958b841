using C1.Xamarin.Forms.Gauge;
using C1.Xamarin.Forms.Gauge.Platform.iOS;
using Xunit;
using NGauge = C1.iOS.Gauge;

namespace Core.Tests
{
    public class C1XamarinFormsGaugePlatformiOSTests
    {
        public C1XamarinFormsGaugePlatformiOSTests()
        {
            XamarinFormsPlatform.PlatformServices.Init();
            // the renderers take the application's name for the licence
            if (Xamarin.Forms.Application.Current == null)
                Xamarin.Forms.Application.Current = new Xamarin.Forms.Application();
        }

        [Fact]
        public void RendererBindsTheFormsLinearGaugeToTheIOSGaugeAndAValueFlowsBack()
        {
            var gauge = new C1LinearGauge { Min = 0, Max = 100, Value = 40, IsAnimated = false, Direction = LinearGaugeDirection.Up };
            var renderer = (C1LinearGaugeRenderer)Xamarin.Forms.Platform.iOS.Platform.CreateRenderer(gauge);
            var native = renderer.Control;

            Assert.Equal(40, native.Value);
            Assert.Equal(100, native.Max);
            Assert.Equal(NGauge.LinearGaugeDirection.Up, native.Direction);

            // the value is bound both ways
            native.Value = 70;
            Assert.Equal(70, gauge.Value);
            gauge.Max = 200;
            Assert.Equal(200, native.Max);
        }

        [Fact]
        public void TheBulletGraphsMarksFollowTheFormsGraphUntilItIsLetGo()
        {
            var graph = new C1BulletGraph { Min = 0, Max = 100, Value = 50, Good = 80, Bad = 30, Target = 90, IsAnimated = false };
            var renderer = (C1BulletGraphRenderer)Xamarin.Forms.Platform.iOS.Platform.CreateRenderer(graph);
            var native = renderer.Control;

            Assert.Equal(80, native.Good);
            Assert.Equal(30, native.Bad);
            Assert.Equal(90, native.Target);
            graph.Target = 75;
            Assert.Equal(75, native.Target);
            // a default colour is the native graph's own default
            Assert.Same(NGauge.C1BulletGraph.DefaultGoodColor, native.GoodRangeColor);

            // let go, the binding is removed (the iOS core then clears the native value) and changes no longer reach it
            renderer.SetElement(null);
            graph.Target = 60;
            Assert.NotEqual(60, native.Target);
        }

        [Fact]
        public void ShowTextMapsByNameAndAnUnknownValueToNone()
        {
            Assert.Equal(NGauge.GaugeShowText.All, GaugeShowText.All.ToNative());
            Assert.Equal(NGauge.GaugeShowText.MinMax, GaugeShowText.MinMax.ToNative());
            Assert.Equal(NGauge.GaugeShowText.Value, GaugeShowText.Value.ToNative());
            Assert.Equal(NGauge.GaugeShowText.None, ((GaugeShowText)42).ToNative());
        }
    }
}
