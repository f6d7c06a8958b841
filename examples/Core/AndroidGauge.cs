using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using C1.Android.Gauge;

namespace Examples
{
    /// <summary>
    /// The Xamarin.Android gauges over the device stand-in: a linear gauge with two ranges, a radial gauge and a bullet
    /// graph are measured, laid out and drawn onto recording canvases; prints what each drew, then taps the linear
    /// gauge and prints its new value. No licence key is installed, so the licence check shows its refusal (printed).
    /// </summary>
    public static class AndroidGauge
    {
        public static void Run(string[] args)
        {
            var context = Application.Context = new Context();
            var linear = new C1LinearGauge(context) { Min = 0, Max = 200, Value = 120, ShowText = GaugeShowText.All };
            linear.Ranges.Add(new GaugeRange { Min = 0, Max = 100, Color = new Color(0x4C, 0xAF, 0x50) });
            linear.Ranges.Add(new GaugeRange { Min = 100, Max = 200, Color = new Color(0xF4, 0x43, 0x36) });
            var radial = new C1RadialGauge(context) { Value = 64, StartAngle = -20, SweepAngle = 220 };
            var bullet = new C1BulletGraph(context) { Bad = 30, Good = 70, Target = 80, Value = 55 };

            foreach (var (gauge, width, height) in new (View, int, int)[] { (linear, 400, 120), (radial, 300, 300), (bullet, 400, 80) })
            {
                gauge.Measure(MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.Exactly));
                gauge.Layout(0, 0, gauge.MeasuredWidth, gauge.MeasuredHeight);
                var canvas = new Canvas();
                gauge.Draw(canvas);
                Console.WriteLine($"{gauge.GetType().Name} {gauge.Width}x{gauge.Height}:");
                foreach (var call in canvas.Calls.Where(c => c.Method.StartsWith("Draw")))
                    Console.WriteLine("  " + call);
            }

            linear.ValueChanged += (s, e) => Console.WriteLine($"tapped: value {e.Value}");
            linear.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 100, 60));
            linear.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 100, 60));
            foreach (var dialog in AlertDialog.Shown.Take(1))
                Console.WriteLine($"licence: {dialog.Title}: {dialog.Message}");
        }
    }
}
