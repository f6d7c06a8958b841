using System;
using C1.Xamarin.Forms.Gauge;
using Xamarin.Forms;

namespace Examples
{
    /// <summary>
    /// The Xamarin.Forms gauges on a page over the platform stand-in: a bullet graph bound to a model's value with its
    /// good, bad and target marks and a range, a linear and a radial gauge given a face; prints what the platform's
    /// renderer would draw and where the page lays each gauge out.
    /// </summary>
    public static class XamarinFormsGauge
    {
        public static void Run(string[] args)
        {
            XamarinFormsPlatform.PlatformServices.Init();
            var model = new Model { Value = 35 };
            var bullet = new C1BulletGraph { BindingContext = model, Max = 100, Bad = 30, Good = 70, Target = 80, HeightRequest = 40 };
            bullet.SetBinding(C1Gauge.ValueProperty, nameof(Model.Value));
            bullet.Ranges.Add(new GaugeRange { Min = 0, Max = 30, Color = Color.IndianRed });
            bullet.Ranges.RangePropertyChanged += (s, e) => Console.WriteLine($"range {((GaugeRange)s).Min}..{((GaugeRange)s).Max}: {e.PropertyName} changed");
            var linear = new C1LinearGauge { Direction = LinearGaugeDirection.Up, Value = 20, HeightRequest = 120 };
            linear.Face = new GaugeRange { Min = -40, Max = 40, Color = Color.LightGray, BorderWidth = 1 };
            var radial = new C1RadialGauge { StartAngle = -20, SweepAngle = 220, Value = 75, HeightRequest = 150 };
            var page = new ContentPage { Content = new StackLayout { Children = { bullet, linear, radial } } };
            XamarinFormsPlatform.PlatformServices.Show(page);

            model.Value = 64;
            bullet.Ranges[0].Max = 35;
            page.Layout(new Rectangle(0, 0, 320, 480));

            foreach (C1Gauge g in new C1Gauge[] { bullet, linear, radial })
                Console.WriteLine($"{g.GetType().Name} at {g.Bounds}: value {g.Value} on {g.Min}..{g.Max}, face {g.Face.Min}..{g.Face.Max} {g.FaceColor.ToHex()}, pointer {g.Pointer.Color.ToHex()} thickness {g.Pointer.Thickness}, ranges {g.Ranges.Count} shown {g.ShowRanges}");
        }

        class Model : BindableObject
        {
            double _value;
            public double Value { get => _value; set { _value = value; OnPropertyChanged(); } }
        }
    }
}
