using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1Gauge;

namespace Examples
{
    /// <summary>
    /// 430_C1 (with 504_C1Win, 325_C1WinC1Gauge): C1Gauge meets its licence check, at run time and on a
    /// DesignSurface, which refuses. Behind it, the gauges' drawing container that C1Gauge creates is hosted by a
    /// plain control (as C1Gauge hosts it): a radial gauge with a range, tick marks and labels and a linear gauge
    /// are drawn to PNGs in the folder args[0], a point is mapped back to its value, and the radial gauge is
    /// saved as XML.
    /// </summary>
    public static class Gauge
    {
        class Host : Control, IStyledElement
        {
        }

        public static void Run(string[] args)
        {
            string dir = args.Length > 0 ? args[0] : Path.GetTempPath();
            try
            {
                new C1Gauge();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("C1Gauge refused by the licence check: " + e.Message);
            }
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                try
                {
                    host.CreateComponent(typeof(C1Gauge));
                }
                catch (Exception e)
                {
                    while (e.InnerException != null) e = e.InnerException;
                    Console.WriteLine("design-time C1Gauge refused by the licence check: " + e.GetType().Name);
                }
            }

            var core = new GaugeContainer2(new Host());
            var radial = new C1RadialGauge();
            core.Gauges().Add(radial);
            radial.Minimum = 0;
            radial.Maximum = 100;
            radial.StartAngle = -135;
            radial.SweepAngle = 270;
            radial.Pointer.Filling.Color = Color.Red;
            radial.Pointer.Length = 90;
            radial.Pointer.Alignment = C1GaugeAlignment.Out;
            radial.Value = 65;
            var range = new C1GaugeRange();
            range.From = 80;
            range.To = 100;
            range.Location = 80;
            range.Width = 10;
            range.Filling.Color = Color.Orange;
            radial.Decorators.Add(range);
            var marks = new C1GaugeMarks();
            marks.Interval = 10;
            marks.Location = 62;
            marks.Length = 8;
            radial.Decorators.Add(marks);
            var labels = new C1GaugeLabels();
            labels.Interval = 20;
            labels.Location = 45;
            radial.Decorators.Add(labels);
            Save(core, 200, 200, Path.Combine(dir, "gauge-radial.png"));
            Console.WriteLine("radial gauge at " + radial.Value + ": the value at the top of the dial is " + radial.GetValueAt(100, 40));
            using (var xml = File.Create(Path.Combine(dir, "gauge-radial.xml")))
            {
                radial.Save(xml);
            }

            var core2 = new GaugeContainer2(new Host());
            var linear = new C1LinearGauge();
            core2.Gauges().Add(linear);
            linear.Orientation = C1GaugeOrientation.Horizontal;
            linear.Minimum = 0;
            linear.Maximum = 200;
            linear.Pointer.Filling.Color = Color.Blue;
            linear.Value = 150;
            var linearMarks = new C1GaugeMarks();
            linearMarks.Interval = 25;
            linear.Decorators.Add(linearMarks);
            Save(core2, 400, 60, Path.Combine(dir, "gauge-linear.png"));
            Console.WriteLine("linear gauge at " + linear.Value + ": axis " + linear.AxisLengthInPixels + " pixels from x = " + linear.AxisStartCoordinate);
            Console.WriteLine("written: gauge-radial.png, gauge-radial.xml, gauge-linear.png in " + dir);
        }

        static void Save(GaugeContainer2 core, int w, int h, string file)
        {
            using (var bmp = new Bitmap(w, h))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    core.PaintWithBackground(g, w, h, true, null, C1GaugeImageLayout.None);
                }
                bmp.Save(file);
            }
        }
    }
}
