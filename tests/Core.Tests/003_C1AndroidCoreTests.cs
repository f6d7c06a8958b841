using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using C1.Android.Core;
using Xunit;

namespace Core.Tests
{
    public class C1AndroidCoreTests
    {
        [Fact]
        public void ATouchIsPlacedRelativeToTheViewItFallsOn()
        {
            var context = new Context();
            var frame = new FrameLayout(context);
            var child = new View(context);
            frame.AddView(child);
            frame.Layout(0, 0, 500, 500);
            child.Layout(100, 50, 300, 150);
            var touch = new View.TouchEventArgs(false, new MotionEvent(MotionEventActions.Down, 130, 80));

            var args = new GaldaZoEventArgs(child, touch);

            Assert.Equal(C1PointerDeviceType.Touch, args.PointerDeviceType);
            Assert.Same(child, args.OriginalSource);
            Assert.Equal(new C1Point(30, 30), args.GetPosition(child));
            Assert.Equal(new C1Point(130, 80), args.GetPosition(null));
        }

        [Fact]
        public void AnEasingServesAsTheAnimatorsTimeInterpolator()
        {
            var interpolator = C1Easing.CircleOut.GetEasingFunction();

            Assert.Equal(Math.Sqrt(0.75), interpolator.GetInterpolation(0.5f), 5);
            Assert.Equal(0.25, ((C1Easing)new Android.Views.Animations.LinearInterpolator()).Ease(0.25), 5);
        }
    }
}
