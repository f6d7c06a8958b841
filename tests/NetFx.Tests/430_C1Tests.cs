using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Gauge;
using C1.Win.C1Gauge.BulletGraph;
using Xunit;

namespace NetFx.Tests
{
    public class GaugeTests
    {
        // C1Gauge meets its licence check before it creates its drawing container; the tests host that
        // container the way C1Gauge does (a control that gives it font and colours), behind the check
        class Host : Control, IStyledElement
        {
        }

        static GaugeContainer2 NewContainer()
        {
            return new GaugeContainer2(new Host());
        }

        static Bitmap Draw(GaugeContainer2 core, int w, int h)
        {
            var bmp = new Bitmap(w, h);
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                core.PaintWithBackground(g, w, h, true, null, C1GaugeImageLayout.None);
            }
            return bmp;
        }

        [Fact]
        public void LicenceCheckRefusesTheGaugeWithoutALicence()
        {
            Assert.Throws<LicenseException>(() => new C1Gauge());
        }

        // the host's selection, which the designer asks whether a gauge is selected (Mono's own tells its form
        // designer of each change, which takes every selected component for a control; the gauges are components)
        class Selection : System.ComponentModel.Design.ISelectionService
        {
            System.Collections.ICollection _selected = new object[0];
            public object PrimarySelection { get { return _selected.Cast<object>().FirstOrDefault(); } }
            public int SelectionCount { get { return _selected.Count; } }
            public event EventHandler SelectionChanged { add { } remove { } }
            public event EventHandler SelectionChanging { add { } remove { } }
            public bool GetComponentSelected(object component) { return _selected.Cast<object>().Contains(component); }
            public System.Collections.ICollection GetSelectedComponents() { return _selected; }
            public void SetSelectedComponents(System.Collections.ICollection components) { _selected = components; }
            public void SetSelectedComponents(System.Collections.ICollection components, System.ComponentModel.Design.SelectionTypes selectionType) { _selected = components; }
        }

        class Surface : System.ComponentModel.Design.DesignSurface
        {
            public Surface()
            {
                ServiceContainer.RemoveService(typeof(System.ComponentModel.Design.ISelectionService));
                ServiceContainer.AddService(typeof(System.ComponentModel.Design.ISelectionService), new Selection());
            }
        }

        [Fact]
        public void OnADesignSurfaceTheGaugeDesignerFollowsTheGaugesTheUserSelects()
        {
            using (var surface = new Surface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (System.ComponentModel.Design.IDesignerHost)surface.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
                Assert.ThrowsAny<Exception>(() => host.CreateComponent(typeof(C1Gauge)));

                // behind the check: the constructor's steps after it (the control creates its drawing container)
                var gauge = (C1Gauge)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(C1Gauge));
                var e = Assert.Throws<System.Reflection.TargetInvocationException>(() => typeof(C1Gauge).GetConstructor(Type.EmptyTypes).Invoke(gauge, null));
                Assert.IsType<LicenseException>(e.InnerException);
                typeof(C1Gauge).GetField("_core", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .SetValue(gauge, new GaugeContainer2(gauge));
                var radial = new C1RadialGauge();
                var linear = new C1LinearGauge();
                gauge.Gauges.Add(radial);
                gauge.Gauges.Add(linear);
                // sited, the gauge gets the designer its Designer attribute names
                host.Container.Add(gauge, "c1Gauge1");
                var manager = Assert.IsType<C1.Win.C1Gauge.Design.C1GaugeDesigner>(host.GetDesigner(gauge)).GlyphManager;
                var selection = (System.ComponentModel.Design.ISelectionService)surface.GetService(typeof(System.ComponentModel.Design.ISelectionService));

                selection.SetSelectedComponents(new object[] { gauge });
                Assert.True(manager.IsControlSelected);
                Assert.Empty(manager.AllGauges);

                // only the selected gauges are the glyph's to draw and move
                selection.SetSelectedComponents(new object[] { linear });
                Assert.False(manager.IsControlSelected);
                Assert.Same(linear, manager.AllGauges.Single());
                gauge.Size = new Size(200, 100);
                Assert.True(manager.IsInDesignArea(new Point(199, 99)));
                Assert.False(manager.IsInDesignArea(new Point(200, 50)));
            }
        }

        static bool IsColour(Bitmap bmp, int x, int y, Color c)
        {
            return bmp.GetPixel(x, y).ToArgb() == c.ToArgb();
        }

        // a radial gauge from -135 (value 0) to +135 degrees (value 100), its pointer red from the centre out
        static C1RadialGauge NewRadial(GaugeContainer2 core)
        {
            var gauge = new C1RadialGauge();
            core.Gauges().Add(gauge);
            gauge.Minimum = 0;
            gauge.Maximum = 100;
            gauge.StartAngle = -135;
            gauge.SweepAngle = 270;
            gauge.Pointer.Filling.Color = Color.Red;
            gauge.Pointer.Length = 90;
            gauge.Pointer.Alignment = C1GaugeAlignment.Out;
            return gauge;
        }

        // the point at distance r from the centre of a 200 x 200 gauge, at the angle (clockwise from up)
        static Point At(double degrees, double r)
        {
            double a = degrees * Math.PI / 180;
            return new Point((int)Math.Round(100 + r * Math.Sin(a)), (int)Math.Round(100 - r * Math.Cos(a)));
        }

        [Fact]
        public void RadialGaugeDrawsItsPointerAtTheValuesAngleAndMapsPointsBackToValues()
        {
            var core = NewContainer();
            var gauge = NewRadial(core);
            gauge.Value = 50;
            var bmp = Draw(core, 200, 200);
            Point up = At(0, 50), end = At(135, 50);
            Assert.True(IsColour(bmp, up.X, up.Y, Color.Red));
            Assert.False(IsColour(bmp, end.X, end.Y, Color.Red));

            gauge.Value = 100;
            bmp = Draw(core, 200, 200);
            Assert.True(IsColour(bmp, end.X, end.Y, Color.Red));
            Assert.False(IsColour(bmp, up.X, up.Y, Color.Red));

            Assert.Equal(50, gauge.GetValueAt(up.X, up.Y), 0);
            Assert.Equal(25, gauge.GetValueAt(At(-67.5, 60).X, At(-67.5, 60).Y), 0);
        }

        [Fact]
        public void RangeMarksAndLabelsDecorateTheScale()
        {
            var core = NewContainer();
            var gauge = NewRadial(core);
            gauge.Value = double.NaN;
            var range = new C1GaugeRange();
            range.From = 0;
            range.To = 30;
            range.Location = 80;
            range.Width = 10;
            range.Filling.Color = Color.Lime;
            var marks = new C1GaugeMarks();
            marks.Interval = 25;
            marks.Location = 60;
            marks.Length = 10;
            marks.Width = 10;
            marks.Filling.Color = Color.Blue;
            var labels = new C1GaugeLabels();
            labels.Interval = 50;
            labels.Location = 40;
            labels.Color = Color.Black;
            gauge.Decorators.Add(range);
            gauge.Decorators.Add(marks);
            gauge.Decorators.Add(labels);
            var bmp = Draw(core, 200, 200);
            
            // (the gauge is drawn at 0.92 pixels a logical unit: location 80 lies 74 pixels out)
            // the range covers the values 0 to 30 at its location, not 80
            Point inRange = At(-135 + 270 * 0.15, 74), outOfRange = At(-135 + 270 * 0.8, 74);
            Assert.True(IsColour(bmp, inRange.X, inRange.Y, Color.Lime));
            Assert.False(IsColour(bmp, outOfRange.X, outOfRange.Y, Color.Lime));
            // a mark at every 25, none between
            Point mark = At(-135 + 270 * 0.75, 55), between = At(-135 + 270 * 0.62, 55);
            Assert.True(IsColour(bmp, mark.X, mark.Y, Color.Blue));
            Assert.False(IsColour(bmp, between.X, between.Y, Color.Blue));
        }

        // the columns of a row where the colour is
        static int[] Columns(Bitmap bmp, int y, Color c)
        {
            var xs = new System.Collections.Generic.List<int>();
            for (int x = 0; x < bmp.Width; x++)
                if (IsColour(bmp, x, y, c)) xs.Add(x);
            return xs.ToArray();
        }

        [Fact]
        public void LinearGaugeMovesItsPointerAlongTheAxisInProportionToTheValue()
        {
            var core = NewContainer();
            var gauge = new C1LinearGauge();
            core.Gauges().Add(gauge);
            gauge.Orientation = C1GaugeOrientation.Horizontal;
            gauge.Minimum = 0;
            gauge.Maximum = 200;
            gauge.Pointer.Filling.Color = Color.Red;
            gauge.Pointer.CustomShape.StartWidth = 20;
            gauge.Pointer.CustomShape.EndWidth = 20;
            gauge.Value = 50;
            var quarter = Columns(Draw(core, 400, 60), 10, Color.Red);
            gauge.Value = 150;
            var threeQuarters = Columns(Draw(core, 400, 60), 10, Color.Red);
            Assert.NotEmpty(quarter);
            Assert.NotEmpty(threeQuarters);
            // the pointer moves by half the axis for half the scale
            double moved = threeQuarters.Average() - quarter.Average();
            Assert.InRange(moved, gauge.AxisLengthInPixels / 2.0 - 1, gauge.AxisLengthInPixels / 2.0 + 1);
        }

        [Fact]
        public void GaugeSavedAsXmlLoadsBackWithItsPointerAndDecorators()
        {
            var core = NewContainer();
            var gauge = NewRadial(core);
            gauge.Value = 42;
            var range = new C1GaugeRange();
            range.From = 10;
            range.To = 20;
            range.Width = 8;
            range.Filling.Color = Color.Lime;
            gauge.Decorators.Add(range);
            var marks = new C1GaugeMarks();
            marks.Interval = 5;
            gauge.Decorators.Add(marks);

            var stream = new System.IO.MemoryStream();
            gauge.Save(stream);
            stream.Position = 0;
            var copy = new C1RadialGauge();
            NewContainer().Gauges().Add(copy);
            copy.Load(stream);

            Assert.Equal(42, copy.Value);
            Assert.Equal(-135, copy.StartAngle);
            Assert.Equal(2, copy.Decorators.Count);
            var range2 = Assert.IsType<C1GaugeRange>(copy.Decorators[0]);
            Assert.Equal(10, range2.From);
            Assert.Equal(20, range2.To);
            Assert.Equal(8, range2.Width);
            Assert.Equal(Color.Lime.ToArgb(), range2.Filling.Color.ToArgb());
            Assert.Equal(5, Assert.IsType<C1GaugeMarks>(copy.Decorators[1]).Interval);
        }

        [Fact]
        public void DraggedValuesSnapToTheIntervalWithinTheScale()
        {
            var gauge = NewRadial(NewContainer());
            Assert.Equal(45, gauge.RoundValueToSnaps(47, 5));
            Assert.Equal(46, gauge.RoundValueToSnaps(47, 5, 1));
            Assert.Equal(100, gauge.RoundValueToSnaps(103, 5));
            Assert.Equal(50, gauge.IncValueToSnaps(47, 1, 5));
            Assert.Equal(35, gauge.IncValueToSnaps(45, -2, 5));
            Assert.Equal(0, gauge.IncValueToSnaps(5, -3, 5));

            gauge.Minimum = 1;
            gauge.Maximum = 1000;
            gauge.IsLogarithmic = true;
            Assert.Equal(100, gauge.RoundValueToSnaps(300, 1), 6);
            Assert.Equal(1000, gauge.IncValueToSnaps(100, 1, 1), 6);
        }

        public class Reading
        {
            public double Level { get; set; }
        }

        // a binding added through IBindableComponent, as the binding framework does, before the gauge's own
        // DataBindings property was ever read
        [Fact]
        public void ABindingAddedThroughTheBindableInterfaceSetsTheValue()
        {
            var gauge = NewRadial(NewContainer());
            var bindable = (IBindableComponent)gauge;
            bindable.BindingContext = new System.Windows.Forms.BindingContext();
            bindable.DataBindings.Add("Value", new Reading { Level = 30 }, "Level");
            Assert.Equal(30, gauge.Value);
        }

        // a metafile turned by the cap's image and turned back is the caller's again: replacing it leaves it whole
        [Fact]
        public void ACapImageTurnedAndTurnedBackLeavesTheCallersMetafileWholeWhenReplaced()
        {
            System.Drawing.Imaging.Metafile emf;
            using (var probe = new Bitmap(1, 1))
            using (var pg = Graphics.FromImage(probe))
            {
                IntPtr hdc = pg.GetHdc();
                emf = new System.Drawing.Imaging.Metafile(hdc, new Rectangle(0, 0, 20, 10), MetafileFrameUnit.Pixel, EmfType.EmfPlusOnly);
                pg.ReleaseHdc(hdc);
            }
            using (var g = Graphics.FromImage(emf))
                g.FillRectangle(Brushes.Red, 0, 0, 20, 10);
            var image = NewRadial(NewContainer()).Cap.CustomImage;
            image.Image = emf;
            image.RotateFlipType = C1GaugeRotateFlipType.Rotate90FlipNone;
            Assert.NotSame(emf, image.InnerImage);
            image.RotateFlipType = C1GaugeRotateFlipType.RotateNoneFlipNone;
            Assert.Same(emf, image.InnerImage);
            image.Image = null;
            Assert.Equal(20, emf.Width);
            emf.Dispose();
        }
    }

    // the bullet graph (504_C1Win, built here): C1BulletGraph meets its licence check before it makes its gauge
    // container and model; the tests host the two as C1BulletGraph does, behind the check
    public class BulletGraphTests
    {
        class Host : Control, IGaugeHost
        {
            void IGaugeHost.Invalidate()
            {
                Invalidate();
            }
        }

        static BulletGraphModel NewModel()
        {
            var container = new GaugeContainer(new Host());
            var model = new BulletGraphModel(container);
            container.Initializing = false;
            return model;
        }

        static Bitmap Draw(BulletGraphModel model, int w, int h)
        {
            return (Bitmap)model.GetImage(w, h, PixelFormat.Format32bppArgb, null, ImageLayout.None);
        }

        // the columns of a row where the colour is
        static int[] Columns(Bitmap bmp, int y, Color c)
        {
            var xs = new System.Collections.Generic.List<int>();
            for (int x = 0; x < bmp.Width; x++)
                if (bmp.GetPixel(x, y).ToArgb() == c.ToArgb()) xs.Add(x);
            return xs.ToArray();
        }

        // a 400 x 60 graph: its bands are centred at a third of its height (row 21)
        const int Band = 21;

        [Fact]
        public void LicenceCheckRefusesTheBulletGraphWithoutALicence()
        {
            Assert.Throws<LicenseException>(() => new C1BulletGraph());
        }

        // A range style whose border is reset gets the default theme's border values in a border of its own: a later
        // edit of it leaves the default theme as it was.
        [Fact]
        public void AResetBorderIsTheStylesOwn()
        {
            var bar = NewModel().Styles.Ranges.Bar;
            var defaultBorder = bar.ThemeProvider.DefaultTheme.Ranges.Bar.Border;
            bar.Border.Thickness = 3;
            typeof(BulletGraphShapeStyle).GetMethod("ResetBorder", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(bar, null);
            Assert.Equal(defaultBorder.Thickness, bar.Border.Thickness);

            bar.Border.Color = Color.Red;
            Assert.NotEqual(Color.Red, defaultBorder.Color);
        }

        [Fact]
        public void ValueBarRunsFromTheOriginToTheValueInProportionAndTheTargetCrossesTheBands()
        {
            var model = NewModel();
            model.Target = double.NaN;
            model.Value = 25;
            var quarter = Columns(Draw(model, 400, 60), Band, Color.Black);
            model.Value = 75;
            var threeQuarters = Columns(Draw(model, 400, 60), Band, Color.Black);
            Assert.NotEmpty(quarter);
            // the bar starts at the origin (0) both times and grows by half the axis for half the scale
            Assert.InRange(threeQuarters.Min() - quarter.Min(), -2, 2);
            double axis = 400 - 8;
            Assert.InRange(threeQuarters.Max() - quarter.Max(), axis / 2 - 2, axis / 2 + 2);

            // a value below the origin runs the bar from the value up to the origin
            model.Origin = 50;
            var below = Columns(Draw(model, 400, 60), Band, Color.Black);
            model.Value = 25;
            below = Columns(Draw(model, 400, 60), Band, Color.Black);
            Assert.InRange(below.Min() - quarter.Max(), -2, 2);
            Assert.InRange(below.Max() - (threeQuarters.Max() + quarter.Max()) / 2, -2, 2);

            // the target line stands at its value across the bands, above the narrower value bar
            model.Value = double.NaN;
            model.Target = 50;
            var line = Columns(Draw(model, 400, 60), Band - 10, Color.Black);
            Assert.NotEmpty(line);
            Assert.InRange(line.Average(), 4 + axis / 2 - 3, 4 + axis / 2 + 3);
        }

        [Fact]
        public void BadAndGoodBandsEndAtTheirValuesAndDrawDarkerThanTheBar()
        {
            var model = NewModel();
            model.Value = double.NaN;
            model.Target = double.NaN;
            model.Bad.To = 25;
            model.Good.To = 75;
            var bmp = Draw(model, 400, 60);
            double axis = 400 - 8;
            int y = Band + 10;
            Color bad = bmp.GetPixel((int)(4 + axis * 0.1), y), good = bmp.GetPixel((int)(4 + axis * 0.5), y),
                bar = bmp.GetPixel((int)(4 + axis * 0.9), y);
            Assert.True(bad.GetBrightness() < good.GetBrightness());
            Assert.True(good.GetBrightness() < bar.GetBrightness());

            // a changed band is persisted and its reset brings back the default end
            Assert.True(model.Bad.ShouldSerialize());
            model.Bad.Reset();
            Assert.False(model.Bad.ShouldSerialize());
            Assert.Equal(40, model.Bad.To);
        }

        [Fact]
        public void AStyleChangedByTheUserRedrawsTheGraphAndResetsToTheDefaultTheme()
        {
            var model = NewModel();
            model.Target = double.NaN;
            model.Value = 50;
            Assert.True(model.Styles.IsDefault);
            model.Styles.Ranges.Value.Color = Color.Red;
            Assert.NotEmpty(Columns(Draw(model, 400, 60), Band, Color.Red));
            Assert.False(model.Styles.IsDefault);
            Assert.False(model.Styles.Ranges.IsDefault);

            // a theme taken away keeps what the user set; the reset goes back to the default theme
            model.ApplyTheme(null);
            Assert.Equal(Color.Red, model.Styles.Ranges.Value.Color);
            model.Styles.Reset();
            Assert.True(model.Styles.IsDefault);
            Assert.Empty(Columns(Draw(model, 400, 60), Band, Color.Red));
            Assert.NotEmpty(Columns(Draw(model, 400, 60), Band, Color.Black));
        }

        [Fact]
        public void CaptionAndGraphOffsetMoveTheAxisAlong()
        {
            var model = NewModel();
            model.Target = double.NaN;
            model.Value = 50;
            // (the caption's text is black: the value bar is drawn red here)
            model.Styles.Ranges.Value.Color = Color.Red;
            int start = Columns(Draw(model, 400, 60), Band, Color.Red).Min();
            model.Caption.Text = "Revenue";
            int withCaption = Columns(Draw(model, 400, 60), Band, Color.Red).Min();
            Assert.True(withCaption > start + 20);
            model.Caption.Width = 100;
            int wide = Columns(Draw(model, 400, 60), Band, Color.Red).Min();
            Assert.InRange(wide, start + 100 - 1, start + 100 + 1);
            model.Styles.Common.GraphOffset = 30;
            Assert.InRange(Columns(Draw(model, 400, 60), Band, Color.Red).Min(), wide + 30 - 1, wide + 30 + 1);
        }
    }
}
