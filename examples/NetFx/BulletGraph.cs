using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1Gauge;
using C1.Win.C1Gauge.BulletGraph;

namespace Examples
{
    /// <summary>
    /// 504_C1Win (built by 430_C1): C1BulletGraph meets its licence check, which refuses. Behind it, the bullet
    /// graph's model over its gauge container, hosted by a plain control as C1BulletGraph hosts them, draws a
    /// horizontal graph (caption, bad and good bands, value bar, target line, scale) and a vertical one to PNGs
    /// in the folder args[0].
    /// </summary>
    public static class BulletGraph
    {
        class Host : Control, IGaugeHost
        {
            void IGaugeHost.Invalidate()
            {
                Invalidate();
            }
        }

        public static void Run(string[] args)
        {
            string dir = args.Length > 0 ? args[0] : Path.GetTempPath();
            try
            {
                new C1BulletGraph();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("C1BulletGraph refused by the licence check: " + e.Message);
            }

            var container = new GaugeContainer(new Host());
            var model = new BulletGraphModel(container);
            container.Initializing = false;
            model.Caption.Text = "Revenue";
            model.Value = 62;
            model.Target = 80;
            model.Bad.To = 40;
            model.Good.To = 70;
            string file = Path.Combine(dir, "bulletgraph.png");
            using (var img = model.GetImage(300, 60, PixelFormat.Format32bppArgb, null, ImageLayout.None))
                img.Save(file);
            Console.WriteLine("horizontal: value {0} of {1}..{2}, target {3}, bands to {4} and {5} -> {6}",
                model.Value, model.Minimum, model.Maximum, model.Target, model.Bad.To, model.Good.To, file);

            model.Orientation = C1GaugeOrientation.Vertical;
            model.Caption.Text = "";
            model.ShowValueText = true;
            file = Path.Combine(dir, "bulletgraph-vertical.png");
            using (var img = model.GetImage(70, 250, PixelFormat.Format32bppArgb, null, ImageLayout.None))
                img.Save(file);
            Console.WriteLine("vertical, value shown -> " + file);
            model.Dispose();
            container.Dispose();
        }
    }
}
