using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Runtime.Serialization;
using System.ComponentModel.Design;
using C1.Win.VeldeRix;
using Xunit;

namespace NetFx.Tests
{
    // The 3D chart VeldeRix checks its licence in its constructor; with no licence to be had it refuses, so its jobs
    // are tested behind that refusal: the constructor runs up to the check, then the component and the chart's own
    // Init run as the constructor runs them once the check has passed.
    public class VeldeRixTests
    {
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        static VeldeRix NewChart()
        {
            var chart = (VeldeRix)FormatterServices.GetUninitializedObject(typeof(VeldeRix));
            var ctor = typeof(VeldeRix).GetConstructor(Type.EmptyTypes);
            var e = Assert.Throws<TargetInvocationException>(() => ctor.Invoke(chart, null));
            Assert.IsType<LicenseException>(e.InnerException);
            typeof(VeldeRix).GetMethod("InitializeComponent", Private).Invoke(chart, null);
            typeof(VeldeRix).GetMethod("Init", Private).Invoke(chart, null);
            chart.Size = new Size(400, 300);
            return chart;
        }

        // a 21 x 21 grid whose values run from -10 to 10
        static Chart3DDataSetGrid Saddle()
        {
            double[,] z = new double[21, 21];
            for (int i = 0; i < 21; i++)
                for (int j = 0; j < 21; j++)
                    z[i, j] = (i - 10) * (j - 10) / 10.0;
            return new Chart3DDataSetGrid(0, 0, 1, 1, z);
        }

        static int CountPixels(VeldeRix chart, Func<Color, bool> match)
        {
            int n = 0;
            using (var bmp = (Bitmap)chart.GetImage(ImageFormat.Png, new Size(400, 300)))
                for (int y = 0; y < bmp.Height; y++)
                    for (int x = 0; x < bmp.Width; x++)
                        if (match(bmp.GetPixel(x, y)))
                            n++;
            return n;
        }

        static bool Reddish(Color c)
        {
            return c.R > 100 && c.R > c.G + 60 && c.R > c.B + 60;
        }

        [Fact]
        public void ZonedSurfaceIsLaidOutFromItsDataAndDrawn()
        {
            using (VeldeRix chart = NewChart())
            {
                Chart3DGroup group = chart.ChartGroups[0];
                group.ChartType = Chart3DTypeEnum.Surface;
                group.Contour.IsZoned = true;
                int before = CountPixels(chart, Reddish);

                group.ChartData.Set = Saddle();
                int after = CountPixels(chart, Reddish);

                // the z axis takes the range of the data and the zones (black to red by height) fill the surface
                Assert.Equal(-10, chart.ChartArea.AxisZ.Min, 6);
                Assert.Equal(10, chart.ChartArea.AxisZ.Max, 6);
                Assert.True(after > 5000, "zoned surface pixels: " + after);
                Assert.NotEqual(before, after);
            }
        }

        [Fact]
        public void GrayscaleChartKeepsItsDrawingWithoutColour()
        {
            using (VeldeRix chart = NewChart())
            {
                Chart3DGroup group = chart.ChartGroups[0];
                group.ChartType = Chart3DTypeEnum.Surface;
                group.Contour.IsZoned = true;
                group.ChartData.Set = Saddle();
                Func<Color, bool> ink = c => c.R < 200 || c.G < 200 || c.B < 200;
                int inColour = CountPixels(chart, ink);

                chart.UseGrayscale = true;
                Assert.Equal(0, CountPixels(chart, Reddish));
                Assert.Equal(0, CountPixels(chart, c => Math.Abs(c.R - c.G) > 2 || Math.Abs(c.G - c.B) > 2));
                Assert.True(CountPixels(chart, ink) > inColour / 2);
            }
        }

        [Fact]
        public void ContourLevelsSpreadOverTheDataRange()
        {
            using (VeldeRix chart = NewChart())
            {
                Chart3DGroup group = chart.ChartGroups[0];
                group.ChartData.Set = Saddle();
                group.Contour.NumLevels = 5;
                Chart3DContourLevelsCollection levels = group.Contour.Levels;
                Assert.Equal(5, levels.Count);
                Assert.Equal(-10, levels[0].Level, 6);
                Assert.Equal(0, levels[2].Level, 6);
                Assert.Equal(10, levels[4].Level, 6);
            }
        }

        [Fact]
        public void LayoutIsSavedAndLoadedBack()
        {
            string xml;
            using (VeldeRix chart = NewChart())
            {
                chart.Header.Text = "Saddle";
                Chart3DGroup group = chart.ChartGroups[0];
                group.ChartType = Chart3DTypeEnum.Bar;
                group.ChartData.Set = Saddle();
                group.Contour.IsZoned = true;
                chart.Legend.Visible = false;
                xml = chart.SaveChartToString();
            }

            using (VeldeRix copy = NewChart())
            {
                copy.LoadChartFromString(xml);
                Assert.Equal("Saddle", copy.Header.Text);
                Chart3DGroup group = copy.ChartGroups[0];
                Assert.Equal(Chart3DTypeEnum.Bar, group.ChartType);
                Assert.True(group.Contour.IsZoned, "zoned");
                Assert.False(copy.Legend.Visible);
                var grid = Assert.IsType<Chart3DDataSetGrid>(group.ChartData.Set);
                Assert.Equal(21, grid.ColumnCount);
                Assert.Equal(21, grid.RowCount);
                Assert.Equal(-10, grid.GetValue(0, 20), 6);
                Assert.Equal(10, grid.GetValue(20, 20), 6);
                // the loaded chart draws
                int drawn = CountPixels(copy, Reddish);
                Assert.True(drawn > 1000, "loaded chart's zoned bars: " + drawn);
            }
        }

        // the chart wizard (ShowWizard, as the designer's verb opens it): the options picked on its first tab are
        // applied to the chart on OK; on Cancel the chart keeps its type
        [Fact]
        public void WizardAppliesTheChosenOptionsOnOK()
        {
            using (VeldeRix chart = NewChart())
            {
                chart.ChartGroups[0].ChartData.Set = Saddle();
                Assert.Equal(DialogResult.Cancel, Answer(chart, "Bar chart", DialogResult.Cancel));
                Assert.Equal(Chart3DTypeEnum.Surface, chart.ChartGroups[0].ChartType);

                Assert.Equal(DialogResult.OK, Answer(chart, "Bar chart", DialogResult.OK));
                Assert.Equal(Chart3DTypeEnum.Bar, chart.ChartGroups[0].ChartType);
                Assert.False(chart.ChartGroups[0].Contour.IsZoned);
            }
        }

        // opens the wizard (modal), checks the option with the given text and closes it with the given result
        static DialogResult Answer(VeldeRix chart, string option, DialogResult answer)
        {
            DialogResult result = DialogResult.None;
            Answer(() => result = chart.ShowWizard(), option, answer);
            return result;
        }

        static void Answer(System.Action open, string option, DialogResult answer)
        {
                        var timer = new System.Windows.Forms.Timer { Interval = 50 };
            Form wizard = null;
            timer.Tick += (s, e) =>
            {
                wizard = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (wizard == null)
                    return;
                timer.Stop();
                foreach (Control page in wizard.Controls.OfType<TabControl>().Single().TabPages)
                    foreach (RadioButton b in page.Controls.OfType<RadioButton>().Where(b => b.Text == option))
                        b.Checked = true;
                wizard.DialogResult = answer;
            };
            timer.Start();
                        open();
            timer.Dispose();
            // the wizard and its preview chart are closed, not disposed: no later message loop paints them
            wizard?.Dispose();
        }

        // the designer's fill swatch: it takes a style's fill and writes back what was changed on it; a fill turned off
        // shows as "No fill"
        [Fact]
        public void FillSwatchTakesAStylesFillAndWritesItBack()
        {
            Type swatchType = typeof(VeldeRix).Assembly.GetType("C1.Win.VeldeRix.Designer.FillSwatch");
            using (VeldeRix chart = NewChart())
            using (var swatch = (Control)Activator.CreateInstance(swatchType, true))
            {
                Style style = chart.Style;
                style.BackColor = Color.Navy;
                style.Opaque = true;
                swatchType.GetMethod("LoadFromStyle").Invoke(swatch, new object[] { style });
                Assert.Equal(Color.Navy, (Color)swatchType.GetProperty("Color1").GetValue(swatch));
                Assert.Equal("Fill", swatch.Text);

                swatchType.GetProperty("Color1").SetValue(swatch, Color.Orange);
                swatchType.GetProperty("Opaque").SetValue(swatch, false);
                Assert.Equal("No fill", swatch.Text);
                swatchType.GetMethod("SaveToStyle").Invoke(swatch, new object[] { style });
                Assert.Equal(Color.Orange, style.BackColor);
                Assert.False(style.Opaque);
            }
        }

        static void Mouse(VeldeRix chart, string what, MouseButtons button, int x, int y)
        {
            typeof(Control).GetMethod("OnMouse" + what, Private).Invoke(chart, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
        }

        // the view's interaction (234's Chart3DInteraction): the left button starts a drag and a move with it held under
        // the default map (no modifier, the left button: 234's maps match a move's button exactly) turns the view through
        // its BeforeRotate event; a view that is not interactive does not listen
        [Fact]
        public void DraggingAnInteractiveViewRotatesIt()
        {
            using (VeldeRix chart = NewChart())
            {
                chart.ChartGroups[0].ChartData.Set = Saddle();
                chart.GetImage(ImageFormat.Png, new Size(400, 300)).Dispose();
                Chart3DView view = chart.ChartArea.View;
                int rx = view.RotationX, rz = view.RotationZ;
                view.IsInteractive = false;
                Mouse(chart, "Down", MouseButtons.Left, 100, 100);
                Mouse(chart, "Move", MouseButtons.Left, 140, 130);
                Mouse(chart, "Up", MouseButtons.Left, 140, 130);
                Assert.Equal(rx, view.RotationX);
                Assert.Equal(rz, view.RotationZ);

                view.IsInteractive = true;
                int rotations = 0;
                view.BeforeRotate += (s, e) => rotations++;
                Mouse(chart, "Down", MouseButtons.Left, 100, 100);
                Mouse(chart, "Move", MouseButtons.Left, 140, 130);
                Mouse(chart, "Up", MouseButtons.Left, 140, 130);
                Assert.Equal(1, rotations);
                Assert.True(view.RotationX != rx || view.RotationZ != rz, "rotation " + view.RotationX + "," + view.RotationZ);
            }
        }

        // a scatter group over a point data set: the axes take the range of its points, and of each series added
        // (its symbols are placed through Graphics.TransformPoints from world to page space, which Mono's libgdiplus
        // leaves unimplemented: here they are not drawn where they belong, so the test stops at the layout)
        [Fact]
        public void ScatterGroupTakesItsAxesFromItsPoints()
        {
            using (VeldeRix chart = NewChart())
            {
                Chart3DGroup group = chart.ChartGroups[0];
                group.ChartType = Chart3DTypeEnum.Scatter;
                var set = new Chart3DDataSetPoint();
                var points = new Chart3DPoint[25];
                for (int i = 0; i < 25; i++)
                    points[i] = new Chart3DPoint(i % 5, i / 5, (i % 5) * (i / 5));
                set.AddSeries(points);
                group.ChartData.Set = set;
                chart.GetImage(ImageFormat.Png, new Size(400, 300)).Dispose();
                Assert.Equal(4, chart.ChartArea.AxisX.Max, 6);
                Assert.Equal(4, chart.ChartArea.AxisY.Max, 6);
                Assert.Equal(16, chart.ChartArea.AxisZ.Max, 6);

                set.AddSeries(new[] { new Chart3DPoint(-2, 8, -4) });
                chart.GetImage(ImageFormat.Png, new Size(400, 300)).Dispose();
                Assert.Equal(-2, chart.ChartArea.AxisX.Min, 6);
                Assert.Equal(8, chart.ChartArea.AxisY.Max, 6);
                Assert.Equal(-4, chart.ChartArea.AxisZ.Min, 6);
            }
        }

        // point data saved to a .dat file and loaded back keeps its hole value, so its hole points stay holes
        [Fact]
        public void PointDataLoadedFromADatFileKeepsItsHole()
        {
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dat");
            try
            {
                using (VeldeRix chart = NewChart())
                {
                    var set = new Chart3DDataSetPoint();
                    set.Hole = 99;
                    set.AddSeries(new[] { new Chart3DPoint(0, 0, 1), new Chart3DPoint(1, 1, 99), new Chart3DPoint(2, 2, 3) });
                    chart.ChartGroups[0].ChartData.Set = set;
                    chart.ChartGroups[0].ChartData.SaveDataToFile(path);
                }
                using (VeldeRix chart = NewChart())
                {
                    chart.ChartGroups[0].ChartData.LoadDataFromFile(path);
                    Assert.Equal(99, chart.ChartGroups[0].ChartData.Set.Hole);
                }
            }
            finally
            {
                System.IO.File.Delete(path);
            }
        }

        // the chart on a DesignSurface: the host makes the chart's designer (073's ChartDesigner, named by the chart's
        // Designer attribute), which offers its verbs and tells the host of each change of the chart; its wizard verb
        // applies the chosen type on OK
        [Fact]
        public void OnADesignSurfaceTheDesignerOffersItsVerbsAndPassesChartChangesToTheHost()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(UserControl));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                // the host meets the licence check too
                Assert.ThrowsAny<Exception>(() => host.CreateComponent(typeof(VeldeRix)));

                using (VeldeRix chart = NewChart())
                {
                    chart.ChartGroups[0].ChartData.Set = Saddle();
                    host.Container.Add(chart, "veldeRix1");
                    var designer = (ComponentDesigner)host.GetDesigner(chart);
                    Assert.Equal("ChartDesigner", designer.GetType().Name);
                    string[] verbs = designer.Verbs.Cast<DesignerVerb>().Select(v => v.Text.Trim()).ToArray();
                    Assert.Equal(7, verbs.Length);
                    Assert.StartsWith("About", verbs[0]);
                    Assert.Contains("Chart3D Wizard...", verbs);
                    Assert.Contains("Reset Chart...", verbs);

                    var changes = (IComponentChangeService)surface.GetService(typeof(IComponentChangeService));
                    int changed = 0;
                    changes.ComponentChanged += (s, e) => { if (e.Component == chart) changed++; };
                    chart.Header.Text = "Saddle";
                    Assert.True(changed > 0, "a header change reaches the host");

                    changed = 0;
                    DesignerVerb wizard = designer.Verbs.Cast<DesignerVerb>().Single(v => v.Text.Trim() == "Chart3D Wizard...");
                    Answer(() => wizard.Invoke(), "Bar chart", DialogResult.OK);
                    Assert.Equal(Chart3DTypeEnum.Bar, chart.ChartGroups[0].ChartType);
                    Assert.True(changed > 0, "the wizard's OK reaches the host");
                }
            }
        }
    

        // a chart put into a print document (016's RenderControlSmart) prints through its own printer (C1PrintChart):
        // its image drawel, at the chart's size, lands in the page's body and is drawn there as the chart draws itself
        [Fact]
        public void AChartPutIntoAPrintDocumentIsDrawnOnItsPage()
        {
            using (VeldeRix chart = NewChart())
            {
                Chart3DGroup group = chart.ChartGroups[0];
                group.ChartType = Chart3DTypeEnum.Surface;
                group.Contour.IsZoned = true;
                group.ChartData.Set = Saddle();
                int onScreen = CountPixels(chart, Reddish);
                var doc = new C1.C1PrintDocument.C1PrintDocument();
                doc.Body.Children.Add(new C1.C1PrintDocument.RenderControlSmart(doc) { Control = chart });
                doc.Generate();

                Assert.Single(doc.Pages);
                var page = (C1.C1PrintDocument.DocEngine.Render.Page)doc.Pages[0];
                var drawn = page.Layers.Cast<C1.C1PrintDocument.DocEngine.Render.Layer>().SelectMany(l => l.Drawels.Cast<C1.C1PrintDocument.DocEngine.Render.Drawel>());
                var image = drawn.Single(d => d.Source is C1.C1PrintDocument.DocEngine.Src.DrawelImage);
                Assert.Equal(new Size(400, 300), ((C1.C1PrintDocument.DocEngine.Src.DrawelImage)image.Source).Image.Size);
                Assert.Equal(400 * 15, image.RectContent.Width, 1);     // twips, 15 to the pixel
                Assert.Equal(300 * 15, image.RectContent.Height, 1);
                using (var bmp = new Bitmap(816, 1056))
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    page.Draw(g, true, C1.C1PrintDocument.DocumentDrawMode.Normal);
                    Rectangle r = Rectangle.Round(new RectangleF(image.RectContent.X / 15, image.RectContent.Y / 15, 400, 300));
                    int inside = 0, outside = 0;
                    for (int y = 0; y < bmp.Height; y++)
                        for (int x = 0; x < bmp.Width; x++)
                            if (Reddish(bmp.GetPixel(x, y)))
                            {
                                if (r.Contains(x, y)) inside++; else outside++;
                            }
                    Assert.True(inside > onScreen * 9 / 10, inside + " of " + onScreen);
                    Assert.Equal(0, outside);
                }
            }
        }

        static int CountRed(Control chart)
        {
            using (var bmp = new Bitmap(chart.Width, chart.Height))
            {
                chart.DrawToBitmap(bmp, new Rectangle(0, 0, chart.Width, chart.Height));
                int n = 0;
                for (int y = 0; y < bmp.Height; y++)
                    for (int x = 0; x < bmp.Width; x++)
                    {
                        Color c = bmp.GetPixel(x, y);
                        if (c.R > 200 && c.G < 60 && c.B < 60)
                            n++;
                    }
                return n;
            }
        }

        [Fact]
        public void DoubleBufferedChartShowsAChangeAtItsNextPaint()
        {
            using (var form = new Form())
            {
                VeldeRix chart = NewChart();
                chart.UseDoubleBuffer = true;
                form.Controls.Add(chart);
                form.Show();
                Assert.Equal(0, CountRed(chart));
                chart.BackColor = Color.Red;
                Assert.True(CountRed(chart) > 0);
            }
        }

        // a negative minor unit under an automatic major unit: the axis paints and the paint returns
        [Fact]
        public void NegativeMinorUnitLetsTheChartPaint()
        {
            using (VeldeRix chart = NewChart())
            {
                chart.ChartGroups[0].ChartData.Set = Saddle();
                Chart3DAxis axis = chart.ChartArea.AxisZ;
                Assert.True(axis.AutoMajor);
                axis.UnitMinor = -0.5;
                var paint = System.Threading.Tasks.Task.Run(() => chart.GetImage(ImageFormat.Png, new Size(400, 300)).Dispose());
                Assert.True(paint.Wait(TimeSpan.FromSeconds(60)), "the paint did not return");
            }
        }

        // grid values written as a string are ranged anew
        [Fact]
        public void GridDataWrittenAsAStringIsRangedAnew()
        {
            Chart3DDataSetGrid grid = Saddle();
            Assert.Equal(10, grid.MaxZ, 6);
            grid.Data = string.Join(" ", Enumerable.Range(0, 21 * 21).Select(i => (i % 50).ToString()));
            Assert.Equal(49, grid.MaxZ, 6);
            Assert.Equal(0, grid.MinZ, 6);
        }

        // an irregular grid whose first column and row sit at the origin, grown by columns and rows: the new ones
        // are placed past the last one, each apart
        [Fact]
        public void IrregularGridGrownKeepsItsColumnsAndRowsApart()
        {
            var grid = new Chart3DDataSetIrGrid(new double[] { 0, 1, 3 }, new double[] { 0, 2 }, new double[3, 2]);
            grid.ColumnCount = 5;
            grid.RowCount = 4;
            Assert.Equal(new double[] { 0, 1, 3, 5, 7 }, Enumerable.Range(0, 5).Select(grid.GetColumnValue).ToArray());
            Assert.Equal(new double[] { 0, 2, 4, 6 }, Enumerable.Range(0, 4).Select(grid.GetRowValue).ToArray());
        }

        // a point set through the data set's indexer stays when the series are rebuilt
        [Fact]
        public void PointSetThroughTheDataSetOutlivesARebuildOfItsSeries()
        {
            var set = new Chart3DDataSetPoint();
            set.AddSeries(new[] { new Chart3DPoint(0, 0, 0), new Chart3DPoint(1, 1, 1) });
            set.AddSeries(new[] { new Chart3DPoint(2, 2, 2) });
            set[0, 1] = new Chart3DPoint(5, 6, 7);
            set.SeriesCollection.RemoveRange(1, 1);
            Chart3DPoint p = set[0, 1];
            Assert.Equal(new[] { 5.0, 6.0, 7.0 }, new[] { p.X, p.Y, p.Z });
        }

        // a label added to the chart's labels, or inserted among them, asks the chart to repaint
        [Fact]
        public void LabelAddedToTheChartRepaintsIt()
        {
            using (var form = new Form())
            using (VeldeRix chart = NewChart())
            {
                form.Controls.Add(chart);
                form.Show();
                int invalidated = 0;
                chart.Invalidated += (s, e) => invalidated++;
                chart.ChartLabels.LabelsCollection.Add(new Chart3DLabel());
                Assert.True(invalidated > 0, "added label");
                invalidated = 0;
                chart.ChartLabels.LabelsCollection.Insert(0, new Chart3DLabel());
                Assert.True(invalidated > 0, "inserted label");
                form.Close();
            }
        }

        // an axis value label put back into its own slot still asks the chart to repaint when it changes
        [Fact]
        public void ValueLabelSetIntoItsOwnSlotStillRepaintsTheChart()
        {
            using (var form = new Form())
            using (VeldeRix chart = NewChart())
            {
                form.Controls.Add(chart);
                form.Show();
                Chart3DAxisLabelsCollection labels = chart.ChartArea.AxisX.ValueLabels;
                labels.Add(1, "one");
                Chart3DAxisLabel label = labels[0];
                labels[0] = label;
                int invalidated = 0;
                chart.Invalidated += (s, e) => invalidated++;
                label.Text = "One";
                Assert.True(invalidated > 0);
                form.Close();
            }
        }
    }

    // the chart styles' border (C1.Util.Styles.Borders.Border, built here)
    public class ChartBorderTests
    {
        [Fact]
        public void BorderMadeWithoutThicknessTakesALaterOne()
        {
            using (var border = new C1.Util.Styles.Borders.Border(Color.Red, 0))
            {
                border.Thickness = 3;
                var m = border.GetInsets();
                Assert.Equal(new[] { 3, 3, 3, 3 }, new[] { m.Left, m.Right, m.Top, m.Bottom });
            }
        }

        [Fact]
        public void BorderRoundsOnlyTheCornerWhoseRadiusIsSet()
        {
            using (var border = new C1.Util.Styles.Borders.Border(Color.Red, 4))
            using (var bmp = new Bitmap(100, 100))
            {
                border.BottomLeftRadius = 30;
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    border.Render(g, new Rectangle(0, 0, 100, 100));
                }
                Func<Color, bool> red = c => c.R > 200 && c.G < 60 && c.B < 60;
                Assert.True(red(bmp.GetPixel(1, 1)));
                Assert.True(red(bmp.GetPixel(98, 1)));
                Assert.True(red(bmp.GetPixel(98, 98)));
                Assert.False(red(bmp.GetPixel(1, 98)));
            }
        }
    }

    // the chart base's XML serializers (Serializer, which the 2D chart saves its layout and data with, and the 3D
    // chart's ObjectXmlSerializer): the items of an untyped list come back as the types its encoder names, and a type
    // name outside the encoder, which neither writer ever writes for an untyped item, is not made
    public class ChartXmlSerializerTests
    {
        public class Points : System.Collections.ArrayList, C1.Win.DorviRoBase.IMemberTypeEncoder, C1.Win.DorviRoBase.ICustomSerializer
        {
            public string TypeToString(object o) { return o is Point ? "Pt" : null; }
            public Type StringToType(string name) { return name == "Pt" ? typeof(Point) : null; }
            public string GetTypeName(object o) { return TypeToString(o); }
            public Type GetTypeByName(string name) { return StringToType(name); }
        }

        public class Holder
        {
            public Points Items = new Points();
        }

        [Fact]
        public void UntypedListItemsAreMadeOnlyAsTheEncoderNamesThem()
        {
            var objectXml = typeof(VeldeRix).Assembly.GetType("C1.Win.DorviRoBase.ObjectXmlSerializer");
            var sers = new object[] { new C1.Win.DorviRoBase.Serializer(), Activator.CreateInstance(objectXml) };
            foreach (object ser in sers)
            {
                var t = ser.GetType();
                var save = t.GetMethod("Serialize", new[] { typeof(System.IO.Stream), typeof(object), typeof(System.Xml.Serialization.XmlSerializerNamespaces) });
                var load = t.GetMethod("Deserialize", new[] { typeof(System.IO.Stream), typeof(Type) });

                var holder = new Holder();
                holder.Items.Add(new Point(1, 2));
                var saved = new System.IO.MemoryStream();
                save.Invoke(ser, new object[] { saved, holder, null });
                var copy = (Holder)load.Invoke(ser, new object[] { new System.IO.MemoryStream(saved.ToArray()), typeof(Holder) });
                Assert.Equal(new object[] { new Point(1, 2) }, copy.Items.ToArray());

                string xml = "<Holder><Items><Pt>3, 4</Pt><Item type=\"System.Text.StringBuilder\" Capacity=\"64\" /></Items></Holder>";
                var read = (Holder)load.Invoke(ser, new object[] { new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml)), typeof(Holder) });
                Assert.Equal(2, read.Items.Count);
                Assert.Equal(new Point(3, 4), read.Items[0]);
                Assert.Equal(typeof(object), read.Items[1].GetType());
            }
        }
    }
}
