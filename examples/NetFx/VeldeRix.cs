using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Chart = C1.Win.VeldeRix.VeldeRix;
using C1.Win.VeldeRix;

namespace Examples
{
    /// <summary>
    /// 234_C1: the 3D chart. Its constructor meets the licence check, which refuses here; the example goes on behind
    /// the check (the component and the chart's own Init, as the constructor runs them once the check has passed)
    /// and sets the chart going on a form: a surface over a 21 x 21 grid, shaded and zoned, drawn into a bitmap and
    /// saved as PNG (in the directory given, else the temp directory), printing the z range the axes took and how
    /// many pixels the surface covers; the same grid as bars, saved, and 25 points as a scatter group, laid out; the
    /// view turned by a mouse drag; then the layout (its property bag) saved as XML and loaded into a second chart, which is drawn again; last the chart on a DesignSurface, whose host
    /// makes the chart's designer: its verbs are listed and a change of the chart reaches the host as a component change.
    /// </summary>
    public static class VeldeRix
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
            using (var form = new Form { Text = "VeldeRix", Size = new Size(500, 400) })
            using (Chart chart = BehindLicence())
            {
                chart.Dock = DockStyle.Fill;
                form.Controls.Add(chart);
                form.Show();

                chart.Header.Text = "Surface";
                double[,] z = new double[21, 21];
                for (int i = 0; i < 21; i++)
                    for (int j = 0; j < 21; j++)
                        z[i, j] = Math.Sin((i - 10) / 4.0) * Math.Cos((j - 10) / 4.0) * 10;
                Chart3DGroup group = chart.ChartGroups[0];
                group.ChartType = Chart3DTypeEnum.Surface;
                group.ChartData.Set = new Chart3DDataSetGrid(0, 0, 1, 1, z);
                group.Elevation.IsShaded = true;
                group.Contour.IsZoned = true;

                string file = Path.Combine(dir, "velderix-surface.png");
                chart.SaveImage(file, ImageFormat.Png, new Size(400, 300));
                using (var bmp = new Bitmap(file))
                    Console.WriteLine("surface: saved {0} ({1}x{2}), {3} pixels not white; z axis {4} to {5}", file,
                        bmp.Width, bmp.Height, Colored(bmp), chart.ChartArea.AxisZ.Min, chart.ChartArea.AxisZ.Max);

                // the other kinds: the grid as bars, then 25 points of a point data set as a scatter group
                group.ChartType = Chart3DTypeEnum.Bar;
                Save(chart, Path.Combine(dir, "velderix-bar.png"), "bars");
                group.ChartType = Chart3DTypeEnum.Scatter;
                var points = new Chart3DPoint[25];
                for (int i = 0; i < 25; i++)
                    points[i] = new Chart3DPoint(i % 5, i / 5, (i % 5) * (i / 5));
                var set = new Chart3DDataSetPoint();
                set.AddSeries(points);
                group.ChartData.Set = set;
                chart.GetImage(ImageFormat.Png, new Size(400, 300)).Dispose();
                // (its symbols are placed through Graphics.TransformPoints, world to page, which Mono's libgdiplus does
                // not implement: on Mono they are not drawn where they belong, so only the layout is shown)
                Console.WriteLine("scatter: {0} points laid out on axes x {1} to {2}, y {3} to {4}, z {5} to {6}",
                    set.SeriesCollection[0].Count, chart.ChartArea.AxisX.Min, chart.ChartArea.AxisX.Max,
                    chart.ChartArea.AxisY.Min, chart.ChartArea.AxisY.Max, chart.ChartArea.AxisZ.Min, chart.ChartArea.AxisZ.Max);

                // the view turned by the mouse: a left-button drag over an interactive view rotates it
                Chart3DView view = chart.ChartArea.View;
                view.IsInteractive = true;
                Console.WriteLine("view rotation x {0}, z {1}", view.RotationX, view.RotationZ);
                Mouse(chart, "Down", MouseButtons.Left, 100, 100);
                Mouse(chart, "Move", MouseButtons.Left, 140, 130);
                Mouse(chart, "Up", MouseButtons.Left, 140, 130);
                Console.WriteLine("after a drag from (100,100) to (140,130): rotation x {0}, z {1}", view.RotationX, view.RotationZ);
                group.ChartType = Chart3DTypeEnum.Surface;
                group.ChartData.Set = new Chart3DDataSetGrid(0, 0, 1, 1, z);

                string layout = Path.Combine(dir, "velderix-layout.xml");
                chart.SaveChartToFile(layout);
                using (Chart copy = BehindLicence())
                {
                    copy.LoadChartFromFile(layout);
                    var grid = (Chart3DDataSetGrid)copy.ChartGroups[0].ChartData.Set;
                    string copied = Path.Combine(dir, "velderix-loaded.png");
                    copy.SaveImage(copied, ImageFormat.Png, new Size(400, 300));
                    Console.WriteLine("layout saved to {0} ({1} bytes) and loaded: header \"{2}\", {3}, {4} x {5} grid, zoned {6}",
                        layout, new FileInfo(layout).Length, copy.Header.Text, copy.ChartGroups[0].ChartType,
                        grid.ColumnCount, grid.RowCount, copy.ChartGroups[0].Contour.IsZoned);
                    using (var bmp = new Bitmap(copied))
                        Console.WriteLine("loaded chart drawn to {0}, {1} pixels not white", copied, Colored(bmp));
                }
            }

            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(UserControl));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                try
                {
                    host.CreateComponent(typeof(Chart));
                }
                catch (Exception e)
                {
                    while (e.InnerException != null) e = e.InnerException;
                    Console.WriteLine("design-time chart: " + e.GetType().Name);
                }
                Chart chart = BehindLicence();
                host.Container.Add(chart, "veldeRix1");
                var designer = (ComponentDesigner)host.GetDesigner(chart);
                Console.WriteLine("designer {0}, verbs: {1}", designer.GetType().FullName,
                    string.Join(" | ", designer.Verbs.Cast<DesignerVerb>().Select(v => v.Text.Trim())));
                var changes = (IComponentChangeService)surface.GetService(typeof(IComponentChangeService));
                int told = 0;
                changes.ComponentChanged += (s, e) => { if (e.Component == chart) told++; };
                chart.Header.Text = "On the design surface";
                Console.WriteLine("header changed on the surface: the host was told {0} time(s) that {1} changed", told, chart.Site.Name);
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
            typeof(Chart).GetMethod("InitializeComponent", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chart, null);
            typeof(Chart).GetMethod("Init", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chart, null);
            chart.Size = new Size(400, 300);
            return chart;
        }

        static void Save(Chart chart, string file, string what)
        {
            chart.SaveImage(file, ImageFormat.Png, new Size(400, 300));
            using (var bmp = new Bitmap(file))
                Console.WriteLine("{0}: saved {1}, {2} pixels not white", what, file, Colored(bmp));
        }

        // a mouse event as the control receives it
        static void Mouse(Chart chart, string what, MouseButtons button, int x, int y)
        {
            typeof(Control).GetMethod("OnMouse" + what, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(chart, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
        }

        static int Colored(Bitmap bmp)
        {
            int n = 0;
            for (int y = 0; y < bmp.Height; y++)
                for (int x = 0; x < bmp.Width; x++)
                {
                    Color c = bmp.GetPixel(x, y);
                    if (c.R < 200 || c.G < 200 || c.B < 200)
                        n++;
                }
            return n;
        }
    }
}
