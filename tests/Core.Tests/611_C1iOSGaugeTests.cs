using System.Linq;
using C1.iOS.Gauge;
using CoreGraphics;
using UIKit;
using Xunit;

namespace Core.Tests
{
    public class C1iOSGaugeTests
    {
        private static (C1LinearGauge gauge, UIViewController root, CGContext ctx) DrawLinear(double value)
        {
            var root = new UIViewController();
            var window = new UIWindow(new CGRect(0, 0, 320, 480)) { RootViewController = root };
            window.MakeKeyAndVisible();
            var gauge = new C1LinearGauge { IsAnimated = false, Min = 0, Max = 100, Value = value, ShowText = GaugeShowText.All, Frame = new CGRect(0, 0, 300, 40) };
            gauge.Ranges.Add(new GaugeRange { Min = 0, Max = 40, Color = UIColor.Red });
            root.View.AddSubview(gauge);
            var ctx = new CGContext();
            gauge.Render(ctx);
            return (gauge, root, ctx);
        }

        [Fact]
        public void LinearGaugeDrawsItsFaceRangesPointerAndValueText()
        {
            var (gauge, _, ctx) = DrawLinear(25);

            var texts = ctx.Find("DrawString").Select(o => (string)o.Args[0]).ToArray();
            Assert.Contains("25", texts);
            Assert.Contains("0", texts);
            Assert.Contains("100", texts);
            Assert.Contains(ctx.Operations, o => o.Name == "SetFillColor" && o.Args[0].Equals(UIColor.Red.CGColor));
            Assert.True(ctx.Find("FillRect").Count() + ctx.Find("DrawPath").Count() >= 2);
        }

        [Fact]
        public void AGaugeWhoseScaleStartsAboveZeroSettlesItsDefaultValueOnce()
        {
            var root = new UIViewController();
            var window = new UIWindow(new CGRect(0, 0, 320, 480)) { RootViewController = root };
            window.MakeKeyAndVisible();
            var gauge = new C1LinearGauge { IsAnimated = false, Min = 10, Max = 100, Frame = new CGRect(0, 0, 300, 40) };
            var changes = 0;
            gauge.ValueChanged += (s, e) => changes++;
            root.View.AddSubview(gauge);

            // the value 0 is shown at Min; later draws raise no change
            gauge.Render(new CGContext());
            gauge.Render(new CGContext());
            gauge.Render(new CGContext());
            Assert.Equal(1, changes);
        }

        [Fact]
        public void DrawingWithoutAValidKeyPresentsTheLicenceAlertWhoseOkRefuses()
        {
            var (_, root, _) = DrawLinear(10);

            var alert = Assert.IsType<UIAlertController>(root.PresentedViewController);
            Assert.Contains("invalid or missing", alert.Message);
            Assert.Throws<System.UnauthorizedAccessException>(() => alert.Actions.Single().Handler(alert.Actions[0]));
        }
    }
}
