using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using C1.Android.Gauge;
using Xunit;

namespace Core.Tests
{
    public class C1AndroidGaugeTests
    {
        static readonly Color FaceColor = new Color(0xF0, 0xF0, 0xF0);
        static readonly Color PointerColor = new Color(0x00, 0x85, 0xC7);

        public C1AndroidGaugeTests()
        {
            Application.Context = new Context();
        }

        static T LaidOut<T>(T view, int width, int height) where T : View
        {
            view.Measure(MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.Exactly));
            view.Layout(0, 0, view.MeasuredWidth, view.MeasuredHeight);
            return view;
        }

        static Canvas Drawn(View view)
        {
            var canvas = new Canvas();
            view.Draw(canvas);
            return canvas;
        }

        [Fact]
        public void LinearGaugeDrawsItsFaceAndThePointerUpToTheValue()
        {
            var gauge = LaidOut(new C1LinearGauge(Application.Context) { Min = 0, Max = 100, Value = 40 }, 400, 100);

            var rects = Drawn(gauge).Calls.Where(c => c.Method == "DrawRect").ToList();

            // the bar keeps 4 px at each end and 80 % of the height, centred
            Assert.Equal(2, rects.Count);
            Assert.Equal(new double[] { 4, 10, 396, 90 }, rects[0].Args.Select(a => Math.Round(a, 3)));
            Assert.Equal(FaceColor, rects[0].Color);
            Assert.Equal(4f, rects[1].Args[0]);
            Assert.Equal(4 + 392 * 0.4f, rects[1].Args[2], 3);
            Assert.Equal(PointerColor, rects[1].Color);
        }

        [Fact]
        public void DrawingWithoutALicenceKeyShowsTheRefusalWhoseOkThrows()
        {
            var shown = AlertDialog.Shown.Count;
            var gauge = LaidOut(new C1RadialGauge(Application.Context), 300, 300);

            Drawn(gauge);

            Assert.True(AlertDialog.Shown.Count > shown);
            var dialog = AlertDialog.Shown.Last();
            Assert.Equal("VelteNor", dialog.Title);
            Assert.Contains("invalid or missing", dialog.Message);
            Assert.False(dialog.Cancelable);
            Assert.Throws<UnauthorizedAccessException>(() => dialog.PressNeutralButton());
        }

        [Fact]
        public void RadialGaugeDrawsDonutSegmentsForFaceAndPointerAndTheValueText()
        {
            var gauge = LaidOut(new C1RadialGauge(Application.Context) { Value = 25 }, 300, 300);

            var calls = Drawn(gauge).Calls;

            var paths = calls.Where(c => c.Method == "DrawPath").ToList();
            Assert.Contains(paths, p => p.Color == FaceColor && p.Text.Contains("A "));
            var pointer = paths.Last(p => p.Color == PointerColor);
            // a quarter of the half-circle scale: a sweep of 45 degrees
            Assert.Contains(" 45 L", pointer.Text);
            Assert.Contains(calls, c => c.Method == "DrawText" && c.Text == "25");
            Assert.Contains(calls, c => c.Method == "DrawText" && c.Text == "0");
            Assert.Contains(calls, c => c.Method == "DrawText" && c.Text == "100");
        }

        [Fact]
        public void ATapSetsTheValueAtThePointOfTheBar()
        {
            var gauge = LaidOut(new C1LinearGauge(Application.Context), 400, 100);
            double changed = double.NaN;
            gauge.ValueChanged += (s, e) => changed = e.Value;

            gauge.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 200, 50));
            gauge.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 200, 50));

            Assert.Equal(50, gauge.Value);
            Assert.Equal(50, changed);

            gauge.IsReadOnly = true;
            gauge.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 300, 50));
            gauge.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 300, 50));
            Assert.Equal(50, gauge.Value);
        }

        [Fact]
        public void TheShownValueSnapsToTheStepAndStaysOnTheScale()
        {
            var gauge = new C1LinearGauge(Application.Context) { Step = 5 };

            gauge.Value = 42.6;
            Assert.Equal(45, gauge.Pointer.Max);
            Assert.Equal(42.6, gauge.Value);

            gauge.Value = 180;
            Assert.Equal(100, gauge.Pointer.Max);
        }

        [Fact]
        public void ThePointerTakesTheColourOfTheNarrowestRangeHoldingTheValue()
        {
            var red = new Color(255, 0, 0);
            var green = new Color(0, 255, 0);
            var gauge = LaidOut(new C1LinearGauge(Application.Context) { Value = 30 }, 400, 100);
            gauge.Ranges.Add(new GaugeRange { Min = 0, Max = 80, Color = green });
            gauge.Ranges.Add(new GaugeRange { Min = 20, Max = 40, Color = red });

            Assert.Equal(red, gauge.GetPointerColor(30));
            Assert.Equal(green, gauge.GetPointerColor(60));
            Assert.Equal(red, Drawn(gauge).Calls.Last(c => c.Method == "DrawRect").Color);

            // ranges shown as bands are drawn, and the pointer keeps its own colour
            gauge.ShowRanges = true;
            var rects = Drawn(gauge).Calls.Where(c => c.Method == "DrawRect").ToList();
            Assert.Equal(4, rects.Count);
            Assert.Equal(PointerColor, rects[3].Color);
        }

        [Fact]
        public void BulletGraphDrawsItsGoodBadAndTargetBands()
        {
            var graph = LaidOut(new C1BulletGraph(Application.Context) { Good = 80, Bad = 40, Target = 70, Value = 55 }, 400, 100);

            var rects = Drawn(graph).Calls.Where(c => c.Method == "DrawRect").ToList();

            // face, good, bad, target and the pointer
            Assert.Equal(5, rects.Count);
            Assert.Equal(4 + 392 * 0.8f, rects[1].Args[2], 3);
            Assert.Equal(4 + 392 * 0.4f, rects[2].Args[2], 3);
            Assert.Equal(new Color(0, 0, 0), rects[4].Color);
            Assert.Equal(4 + 392 * 0.55f, rects[4].Args[2], 3);
        }

        // Measured without limits in portrait, a horizontal linear gauge keeps its width as its length and takes the
        // default thickness (80 dp, what it takes when the height is only capped) as its height.
        [Fact]
        public void AHorizontalLinearGaugeMeasuredWithoutLimitsTakesTheDefaultHeight()
        {
            var gauge = LaidOut(new C1LinearGauge(Application.Context), 400, 100);
            gauge.Measure(MeasureSpec.MakeMeasureSpec(400, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(1000, MeasureSpecMode.AtMost));
            var thickness = gauge.MeasuredHeight;

            gauge.Measure(MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified), MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));

            Assert.Equal(400, gauge.MeasuredWidth);
            Assert.Equal(thickness, gauge.MeasuredHeight);
        }
    }
}
