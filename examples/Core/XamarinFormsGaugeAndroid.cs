using System;
using System.Threading;
using Android.App;
using C1.Xamarin.Forms.Gauge.Platform.Android;
using XGauge = C1.Xamarin.Forms.Gauge.C1LinearGauge;

namespace Examples
{
    /// <summary>
    /// The Xamarin.Forms linear gauge on Android over the stand-ins: the renderer makes the Android gauge, binds the
    /// shared settings to it, moves its pointer through the update animation and sends a touched value back.
    /// </summary>
    public static class XamarinFormsGaugeAndroid
    {
        public static void Run(string[] args)
        {
            var activity = new Activity();
            Application.Context = activity;
            XamarinFormsPlatform.PlatformServices.Init();
            Xamarin.Forms.Application.Current = new Xamarin.Forms.Application();

            var gauge = new XGauge { Min = 0, Max = 100, Value = 25, Direction = C1.Xamarin.Forms.Gauge.LinearGaugeDirection.Up };
            gauge.UpdateAnimation.Duration = TimeSpan.FromMilliseconds(300);
            var renderer = (C1LinearGaugeRenderer)Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(gauge, activity);
            var native = renderer.Control;
            Thread.Sleep(1700);
            Console.WriteLine($"native: value {native.Value}, pointer {native.Pointer.Max}, direction {native.Direction}");

            gauge.Value = 80;
            for (var i = 0; i < 4; i++)
            {
                Console.WriteLine($"animating: pointer {native.Pointer.Max:0.#}");
                Thread.Sleep(120);
            }
            Console.WriteLine($"after the update animation: pointer {native.Pointer.Max}");

            native.Value = 55;
            Console.WriteLine($"touched on the device: shared value {gauge.Value}");
        }
    }
}
