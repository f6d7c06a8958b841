using System;
using C1.Xamarin.Forms.Gauge;
using C1.Xamarin.Forms.Gauge.Platform.iOS;

namespace Examples
{
    /// <summary>
    /// The Xamarin.Forms gauges on iOS over the stand-ins: the renderer makes the iOS linear gauge and binds the Forms
    /// settings to it, a value set on the device flows back; a bullet graph's marks follow the Forms graph.
    /// </summary>
    public static class XamarinFormsGaugeiOS
    {
        public static void Run(string[] args)
        {
            XamarinFormsPlatform.PlatformServices.Init();
            Xamarin.Forms.Application.Current = new Xamarin.Forms.Application();

            var gauge = new C1LinearGauge { Min = 0, Max = 100, Value = 40, IsAnimated = false, Direction = LinearGaugeDirection.Up };
            var renderer = (C1LinearGaugeRenderer)Xamarin.Forms.Platform.iOS.Platform.CreateRenderer(gauge);
            var native = renderer.Control;
            Console.WriteLine($"native gauge: value {native.Value} of {native.Min}..{native.Max}, direction {native.Direction}");
            gauge.Max = 200;
            Console.WriteLine($"Forms max 200 -> native max {native.Max}");
            native.Value = 70;
            Console.WriteLine($"device value 70 -> Forms value {gauge.Value}");

            var graph = new C1BulletGraph { Min = 0, Max = 100, Value = 50, Good = 80, Bad = 30, Target = 90, IsAnimated = false };
            var graphRenderer = (C1BulletGraphRenderer)Xamarin.Forms.Platform.iOS.Platform.CreateRenderer(graph);
            var nativeGraph = graphRenderer.Control;
            Console.WriteLine($"native bullet graph: value {nativeGraph.Value}, good {nativeGraph.Good}, bad {nativeGraph.Bad}, target {nativeGraph.Target}");
            graph.Target = 75;
            Console.WriteLine($"Forms target 75 -> native target {nativeGraph.Target}");
        }
    }
}
