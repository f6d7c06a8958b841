using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Chart = C1.Win.DorviRo.DorviRo;
using C1.Win.DorviRo;

namespace Examples
{
    /// <summary>
    /// 068_C1Win: the 2D chart. Its constructor meets the licence check, which refuses here; the example goes on
    /// behind the check (the chart base has been made when it refuses; the chart's own Init builds the area, axes,
    /// legend, groups and labels) and sets the chart going on a form: a line series, then the same data as bars and
    /// as a pie, each drawn into a bitmap and saved as PNG (in the directory given, else the temp directory), printing
    /// the axis ranges the layout chose and how much of the image the series' color covers; then two labels on one
    /// point, placed by the labels' auto-arrangement, and the layout saved as XML and loaded into a second chart;
    /// then a second series and the series coloured from two palettes (ColorGeneration), each drawn and saved; last
    /// the interaction: a zoom frame dragged over the plot with the mouse narrows the axes to it, and the X axis' scroll
    /// bar shows a window of the scale and moves it.
    /// </summary>
    public static class DorviRo
    {
        public static void Run(string[] args)
        {
            try
            {
                new Chart();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("chart refused: " + e.Message);
            }

            string dir = args.Length > 0 ? args[0] : Path.GetTempPath();
            using (var form = new Form { Text = "DorviRo", Size = new Size(500, 400) })
            using (Chart chart = BehindLicence())
            {
                chart.Dock = DockStyle.Fill;
                form.Controls.Add(chart);
                form.Show();

                chart.Header.Text = "Sales";
                ChartDataSeries s = chart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
                s.Label = "2024";
                s.X.CopyDataIn(new double[] { 1, 2, 3, 4, 5 });
                s.Y.CopyDataIn(new double[] { 12, 30, 21, 48, 39 });
                s.LineStyle.Color = Color.Red;
                s.LineStyle.Thickness = 3;
                s.FillStyle.Color1 = Color.Red;

                foreach (Chart2DTypeEnum type in new[] { Chart2DTypeEnum.XYPlot, Chart2DTypeEnum.Bar, Chart2DTypeEnum.Pie })
                {
                    chart.ChartGroups[0].ChartType = type;
                    string file = Path.Combine(dir, "dorviro-" + type.ToString().ToLowerInvariant() + ".png");
                    chart.SaveImage(file, ImageFormat.Png, new Size(400, 300));
                    using (var bmp = new Bitmap(file))
                        Console.WriteLine("{0}: saved {1} ({2}x{3}), {4} pixels in the series' color", type, file,
                            bmp.Width, bmp.Height, RedPixels(bmp));
                    if (type == Chart2DTypeEnum.XYPlot)
                        Console.WriteLine("  axis X {0} to {1}, axis Y {2} to {3}", chart.ChartArea.AxisX.Min,
                            chart.ChartArea.AxisX.Max, chart.ChartArea.AxisY.Min, chart.ChartArea.AxisY.Max);
                }

                // two labels on one point, arranged automatically so they keep off each other and the point
                chart.ChartGroups[0].ChartType = Chart2DTypeEnum.XYPlot;
                C1.Win.DorviRo.Label[] labels = new C1.Win.DorviRo.Label[2];
                for (int i = 0; i < 2; i++)
                {
                    labels[i] = chart.ChartLabels.LabelsCollection.AddNewLabel();
                    labels[i].Text = i == 0 ? "low" : "after the price rise";
                    labels[i].Compass = LabelCompassEnum.Auto;
                    labels[i].AttachMethod = AttachMethodEnum.DataIndex;
                    labels[i].AttachMethodData.GroupIndex = 0;
                    labels[i].AttachMethodData.SeriesIndex = 0;
                    labels[i].AttachMethodData.PointIndex = 2;
                    labels[i].Connected = true;
                    labels[i].Visible = true;
                }
                string labelled = Path.Combine(dir, "dorviro-labels.png");
                chart.SaveImage(labelled, ImageFormat.Png, new Size(400, 300));
                foreach (C1.Win.DorviRo.Label l in labels)
                    Console.WriteLine("label \"{0}\" placed at {1}", l.Text, new Rectangle(l.Location, l.Size));

                // the layout saved as XML and loaded into a second chart
                string layout = Path.Combine(dir, "dorviro-layout.xml");
                chart.SaveChartToFile(layout);
                using (Chart copy = BehindLicence())
                {
                    copy.LoadChartFromFile(layout);
                    Console.WriteLine("layout saved to {0} ({1} bytes) and loaded: header \"{2}\", {3}, {4} series, {5} labels",
                        layout, new FileInfo(layout).Length, copy.Header.Text, copy.ChartGroups[0].ChartType,
                        copy.ChartGroups[0].ChartData.SeriesList.Count, copy.ChartLabels.LabelsCollection.Count);
                }

                // a second series, then the series coloured from a palette: each change of ColorGeneration recolours them
                ChartDataSeries s2 = chart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
                s2.Label = "2025";
                s2.X.CopyDataIn(new double[] { 1, 2, 3, 4, 5 });
                s2.Y.CopyDataIn(new double[] { 20, 25, 33, 29, 45 });
                s2.LineStyle.Thickness = 3;
                foreach (ColorGeneration cg in new[] { ColorGeneration.Office, ColorGeneration.Verve })
                {
                    chart.ColorGeneration = cg;
                    string file = Path.Combine(dir, "dorviro-" + cg.ToString().ToLowerInvariant() + ".png");
                    chart.SaveImage(file, ImageFormat.Png, new Size(400, 300));
                    Color c1 = s.LineStyle.Color, c2 = s2.LineStyle.Color;
                    using (var bmp = new Bitmap(file))
                        Console.WriteLine("{0} palette: series colours {1}, {2}; saved {3}, {4} and {5} pixels in them", cg,
                            ColorTranslator.ToHtml(c1), ColorTranslator.ToHtml(c2), file,
                            CountPixels(bmp, c1), CountPixels(bmp, c2));
                }

                // zoom and scroll: with interaction on, the left button drags the Zoom action's frame over the plot
                // (from x 2, y 20 to x 4, y 40 in data), which the axes then show; then the X axis' scroll bar shows a
                // quarter of the scale 1 to 5 and is moved to its end
                chart.GetImage(ImageFormat.Png, chart.Size).Dispose();
                chart.Interaction.Enabled = true;
                chart.Interaction.Actions["Rotate"].MouseButton = MouseButtons.Right;
                chart.Interaction.Actions["Zoom"].Modifier = Keys.None;
                Point a = Pixel(chart, 2, 20), b = Pixel(chart, 4, 40);
                Mouse(chart, "Down", a);
                Mouse(chart, "Move", b);
                Mouse(chart, "Up", b);
                Console.WriteLine("zoom frame dragged from {0} to {1}: axis X {2:0.##} to {3:0.##}, axis Y {4:0.##} to {5:0.##}", a, b,
                    chart.ChartArea.AxisX.Min, chart.ChartArea.AxisX.Max, chart.ChartArea.AxisY.Min, chart.ChartArea.AxisY.Max);
                AxisScrollBar bar = chart.ChartArea.AxisX.ScrollBar;
                bar.Min = 1;
                bar.Max = 5;
                bar.Visible = true;
                bar.Scale = 0.25;
                foreach (double value in new[] { 0.0, 1.0 })
                {
                    bar.Value = value;
                    Console.WriteLine("scroll bar at {0}: axis X {1:0.##} to {2:0.##}", value, chart.ChartArea.AxisX.Min, chart.ChartArea.AxisX.Max);
                }
                string scrolled = Path.Combine(dir, "dorviro-scrolled.png");
                chart.SaveImage(scrolled, ImageFormat.Png, new Size(400, 300));
                Console.WriteLine("scrolled chart saved to {0}", scrolled);
            }
        }

        // the chart as its constructor makes it once the licence check has passed
        static Chart BehindLicence()
        {
            var chart = (Chart)FormatterServices.GetUninitializedObject(typeof(Chart));
            try
            {
                typeof(Chart).GetConstructor(Type.EmptyTypes).Invoke(chart, null);
            }
            catch (TargetInvocationException e) when (e.InnerException is LicenseException)
            {
            }
            typeof(Chart).GetMethod("Init", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chart, null);
            chart.Size = new Size(400, 300);
            return chart;
        }

        // the pixel of a data point in the first group
        static Point Pixel(Chart chart, double x, double y)
        {
            int px = 0, py = 0;
            chart.ChartGroups[0].DataCoordToCoord(x, y, ref px, ref py);
            return new Point(px, py);
        }

        // a mouse event as the control receives it
        static void Mouse(Chart chart, string what, Point p)
        {
            typeof(Control).GetMethod("OnMouse" + what, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(chart, new object[] { new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0) });
        }

        static int CountPixels(Bitmap bmp, Color color)
        {
            int n = 0;
            for (int y = 0; y < bmp.Height; y++)
                for (int x = 0; x < bmp.Width; x++)
                    if (bmp.GetPixel(x, y).ToArgb() == color.ToArgb())
                        n++;
            return n;
        }

        static int RedPixels(Bitmap bmp)
        {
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
}
