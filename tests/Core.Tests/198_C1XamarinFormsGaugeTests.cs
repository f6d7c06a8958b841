using System.Collections.Generic;
using C1.Xamarin.Forms.Gauge;
using Xamarin.Forms;
using Xunit;

namespace Core.Tests
{
    public class C1XamarinFormsGaugeTests
    {
        public C1XamarinFormsGaugeTests()
        {
            XamarinFormsPlatform.PlatformServices.Init();
        }

        [Fact]
        public void BulletGraphOnAPageTakesItsBoundValueScaleAndRangesAndIsLaidOut()
        {
            var model = new Model { Value = 42 };
            var graph = new C1BulletGraph { BindingContext = model, Min = 10, Max = 90, Good = 70, Bad = 30, Target = 60, HeightRequest = 40 };
            graph.SetBinding(C1Gauge.ValueProperty, nameof(Model.Value));
            graph.Ranges.Add(new GaugeRange { Min = 10, Max = 30, Color = Color.Red });
            var layout = new StackLayout { Children = { graph } };
            var page = new ContentPage { Content = layout };
            XamarinFormsPlatform.PlatformServices.Show(page);
            page.Layout(new Rectangle(0, 0, 300, 400));

            model.Value = 55;

            Assert.Equal(55, graph.Value);
            Assert.Equal(10, graph.Face.Min);
            Assert.Equal(90, graph.Face.Max);
            Assert.True(graph.ShowRanges);
            Assert.Equal(C1BulletGraph.DefaultPointerColor, graph.Pointer.Color);
            Assert.Equal(C1BulletGraph.DefaultPointerThickness, graph.Pointer.Thickness);
            Assert.Equal(new Rectangle(0, 0, 300, 40), graph.Bounds);
        }

        [Fact]
        public void ANewFaceGivesItsScaleAndColoursToTheGauge()
        {
            var gauge = new C1LinearGauge();
            gauge.Face = new GaugeRange { Min = -5, Max = 5, Color = Color.Blue, BorderWidth = 2 };
            gauge.PointerColor = Color.Green;

            Assert.Equal(-5, gauge.Min);
            Assert.Equal(5, gauge.Max);
            Assert.Equal(Color.Blue, gauge.FaceColor);
            Assert.Equal(2, gauge.FaceBorderWidth);
            Assert.Equal(Color.Green, gauge.Pointer.Color);
        }

        [Fact]
        public void RangeChangesAreForwardedUntilTheRangeIsRemoved()
        {
            var gauge = new C1RadialGauge();
            var range = new GaugeRange();
            var changed = new List<string>();
            gauge.Ranges.RangePropertyChanged += (s, e) => changed.Add(e.PropertyName);
            gauge.Ranges.Add(range);
            range.Max = 50;
            Assert.Contains(GaugeRange.MaxPropertyName, changed);
            var count = changed.Count;
            gauge.Ranges.Clear();
            range.Max = 60;

            Assert.Equal(count, changed.Count);
        }

        [Fact]
        public void ThicknessIsKeptBetweenZeroAndOne()
        {
            var gauge = new C1LinearGauge { Thickness = 3 };
            Assert.Equal(1, gauge.Thickness);
            gauge.Thickness = -1;
            Assert.Equal(0, gauge.Thickness);
        }

        class Model : BindableObject
        {
            double _value;
            public double Value { get => _value; set { _value = value; OnPropertyChanged(); } }
        }
    }
}
