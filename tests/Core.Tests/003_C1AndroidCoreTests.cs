using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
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
        public void ATwoFingerTouchIsPlacedAtItsMiddleRelativeToTheViewItFallsOn()
        {
            var frame = new FrameLayout(new Context());
            var child = new View(frame.Context);
            frame.AddView(child);
            frame.Layout(0, 0, 500, 500);
            child.Layout(100, 50, 300, 150);
            View.TouchEventArgs touch = null;
            child.Touch += (s, e) => touch = e;

            frame.DispatchTouchEvent(new MotionEvent(MotionEventActions.Move, new[] { 110f, 150f }, new[] { 60f, 100f }));

            var args = new GaldaZoEventArgs(child, touch);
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

        [Fact]
        public void AnIconTemplateMakesANewPathIconThatDrawsItsPathIntoItsBounds()
        {
            Android.App.Application.Context = new Context();
            var template = C1IconTemplate.ChevronDown;
            var icon = (C1PathIcon)template.CreateIcon();
            Assert.NotSame(icon, template.CreateIcon());
            icon.Color = Color.Red;
            icon.Padding = new C1Thickness(2);
            icon.Layout(0, 0, 28, 28);
            var canvas = new Canvas();

            icon.Draw(canvas);

            // the path's extent (x 0.11..11.89, y 2.74..9.15) stretched uniformly into 24 x 24 and centred
            var scale = canvas.Calls.Single(c => c.Method == "Scale");
            Assert.Equal(24 / (11.888672f - 0.11132813f), scale.Args[0], 3);
            var path = canvas.Calls.Single(c => c.Method == "DrawPath");
            Assert.StartsWith("M 0.63867193 2.7363281 L 6 8.097656", path.Text);
            Assert.Equal(Color.Red, path.Color);
        }

        [Fact]
        public void APathIconReadsItsDataAsSvgDoes()
        {
            // a number that starts with its point, a relative move after an open contour, a quadratic curve
            var icon = new C1PathIcon(new Context()) { Data = "M0 0 L4 0 .5 4 m1 1 Q6 0 8 5 z", Color = Color.Red };
            icon.Layout(0, 0, 20, 20);
            var canvas = new Canvas();

            icon.Draw(canvas);

            Assert.Equal("M 0 0 L 4 0 L 0.5 4 M 1.5 5 Q 6 0 8 5 Z M 1.5 5", canvas.Calls.Single(c => c.Method == "DrawPath").Text);
        }

        [Fact]
        public void ATapTogglesTheCheckBoxUnlessItIsNotClickable()
        {
            var box = new C1CheckBox(new Context()) { Color = Color.Blue };
            int changes = 0;
            box.CheckedChange += (s, e) => changes++;

            box.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 5, 5));
            Assert.True(box.Checked);
            Assert.Equal(1, changes);

            box.Clickable = false;
            box.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 5, 5));
            Assert.True(box.Checked);
            Assert.Equal(1, changes);

            box.Layout(0, 0, 20, 20);
            var canvas = new Canvas();
            box.Draw(canvas);
            Assert.Equal(Color.Blue, canvas.Calls.Single(c => c.Method == "DrawRect").Color);
            Assert.Single(canvas.Calls, c => c.Method == "DrawPath");
        }
    }
}
