using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.Win.Sparkline;

namespace Examples
{
    /// <summary>
    /// 396_C1: C1Sparkline meets its licence check, at run time and on a DesignSurface, which refuses. Behind it,
    /// the sparkline's engine (what the control paints through) draws a series as a line with markers, as
    /// columns and as win-loss bars, following the data as it changes; PNGs go into the folder args[0].
    /// </summary>
    public static class Sparkline
    {
        public static void Run(string[] args)
        {
            string dir = args.Length > 0 ? args[0] : Path.GetTempPath();
            try
            {
                new C1Sparkline();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("C1Sparkline refused by the licence check: " + e.Message);
            }
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                try
                {
                    host.CreateComponent(typeof(C1Sparkline));
                }
                catch (Exception e)
                {
                    while (e.InnerException != null) e = e.InnerException;
                    Console.WriteLine("design-time C1Sparkline refused by the licence check: " + e.GetType().Name);
                }
            }

            var data = new ObservableCollection<double> { 3, -1, 4, 1, -5, 9, 2, 6 };
            using (var owner = new Control())
            using (var engine = new SparklineEngine(owner))
            {
                int repaints = 0;
                engine.Invalidated2 += (s, e) => repaints++;
                engine.DataSource = data;
                engine.ShowHighMarker = true;
                engine.ShowLowMarker = true;
                engine.ShowNegativeMarker = true;
                foreach (SparklineType type in Enum.GetValues(typeof(SparklineType)))
                {
                    engine.ChartType = type;
                    using (var bmp = new Bitmap(200, 50))
                    using (var g = Graphics.FromImage(bmp))
                    {
                        g.Clear(Color.White);
                        engine.Render(g, new Rectangle(0, 0, 200, 50));
                        string file = Path.Combine(dir, "sparkline-" + type + ".png");
                        bmp.Save(file);
                        Console.WriteLine(type + ": " + engine.Data.Values.Count + " values (" + engine.Data.Minimum + " to " + engine.Data.Maximum + "), " + file);
                    }
                }
                data.Add(12);
                Console.WriteLine("after adding 12: maximum " + engine.Data.Maximum + ", " + repaints + " repaints asked");
            }
        }
    }
}
