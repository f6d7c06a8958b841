using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using C1.Android.Core;

namespace Examples
{
    /// <summary>
    /// The Xamarin.Android core over the device stand-in: a touch on a view inside a frame, placed relative to the view
    /// and to the screen, the circle-out easing handed to the animator as its time interpolator, an icon made by a
    /// template and drawn onto the recording canvas, and a check box toggled by a tap.
    /// </summary>
    public static class AndroidCore
    {
        public static void Run(string[] args)
        {
            var context = new Context();
            var frame = new FrameLayout(context);
            var view = new View(context);
            frame.AddView(view);
            frame.Layout(0, 0, 480, 800);
            view.Layout(40, 120, 440, 320);
            view.Touch += (s, e) =>
            {
                var touch = new GaldaZoEventArgs(view, e);
                Console.WriteLine($"{e.Event.Action} by {touch.PointerDeviceType} at {touch.GetPosition(view)} in the view, {touch.GetPosition(null)} on the screen");
            };
            view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 100, 200));

            var interpolator = C1Easing.CircleOut.GetEasingFunction();
            for (var t = 0f; t <= 1f; t += 0.25f)
                Console.WriteLine($"circle-out at {t:0.00}: {interpolator.GetInterpolation(t):0.000}");

            Android.App.Application.Context = context;
            var icon = C1IconTemplate.ArrowUp.CreateIcon();
            icon.Color = Android.Graphics.Color.Red;
            icon.Layout(0, 0, 24, 24);
            var canvas = new Android.Graphics.Canvas();
            icon.Draw(canvas);
            foreach (var call in canvas.Calls)
                Console.WriteLine($"icon: {call}");

            var box = new C1CheckBox(context);
            box.CheckedChange += (s, e) => Console.WriteLine($"check box tapped: checked {e.IsChecked}");
            box.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 5, 5));
        }
    }
}
