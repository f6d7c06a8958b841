using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Sizer;

namespace Examples
{
    /// <summary>
    /// 273_C1WinC1Sizer: puts a C1Sizer and a C1SizerLight on a form and loads the sizer into a
    /// DesignSurface for its designer and grid editor. Both components run their licence check
    /// first, and with no licence it refuses them; a Style paints its gradient background.
    /// </summary>
    public static class Sizer
    {
        public static void Run(string[] args)
        {
            var form = new Form { Text = "C1Sizer", ClientSize = new Size(300, 200) };
            try
            {
                var sizer = new C1Sizer { Dock = DockStyle.Fill, GridDefinition = "50:False:False;50:False:False;\t50:False:False;50:False:False;" };
                form.Controls.Add(sizer);
                Console.WriteLine("C1Sizer grid: " + sizer.Grid.Rows.Count + " rows, " + sizer.Grid.Columns.Count + " columns");
            }
            catch (LicenseException e)
            {
                Console.WriteLine("C1Sizer refused by the licence check: " + e.Message);
            }
            try
            {
                new C1SizerLight().SetAutoResize(form, true);
            }
            catch (LicenseException e)
            {
                Console.WriteLine("C1SizerLight refused by the licence check: " + e.Message);
            }

            // design time: the designer host creates the component (and its SizerDesigner)
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                try
                {
                    var sizer = (C1Sizer)host.CreateComponent(typeof(C1Sizer));
                    Console.WriteLine("designer: " + host.GetDesigner(sizer).GetType().Name);
                }
                catch (Exception e)
                {
                    while (e.InnerException != null) e = e.InnerException;
                    Console.WriteLine("design-time C1Sizer refused by the licence check: " + e.GetType().Name);
                }
            }

            // the background a sizer paints: a vertical gradient in a Style
            var style = new Style { BackColor = Color.Red, BackColor2 = Color.Blue, GradientMode = GradientMode.Vertical };
            using (var bmp = new Bitmap(40, 40))
            using (var g = Graphics.FromImage(bmp))
            {
                style.Render(g, new Rectangle(0, 0, 40, 40));
                Console.WriteLine("Style gradient: top " + bmp.GetPixel(20, 1).Name + ", bottom " + bmp.GetPixel(20, 38).Name);
            }

            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) => { timer.Stop(); form.Close(); };
            form.Shown += (s, e) => timer.Start();
            Application.Run(form);
            Console.WriteLine("form closed");
        }
    }
}
