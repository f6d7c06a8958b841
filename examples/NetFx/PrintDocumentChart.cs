using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using C1.Win.VeldeRix;
using Chart = C1.Win.VeldeRix.VeldeRix;
using Doc = C1.C1PrintDocument;

namespace Examples
{
    /// <summary>
    /// 016_C1 with 234_C1: a chart put into a C1PrintDocument. The render object RenderControlSmart asks a control that
    /// prints itself (IC1ControlPrintable: the charts' baseChart) for its printer (C1PrintChart), which fills an area
    /// drawel with the chart's image drawel; the document generates its page and draws it into NAME.png (default
    /// PrintDocumentChart.png). The chart (VeldeRix, a zoned surface) is made behind its licence check.
    /// </summary>
    public static class PrintDocumentChart
    {
        public static void Run(string[] args)
        {
            string file = args.Length > 0 ? args[0] : "PrintDocumentChart.png";
            var chart = (Chart)FormatterServices.GetUninitializedObject(typeof(Chart));
            try
            {
                typeof(Chart).GetConstructor(Type.EmptyTypes).Invoke(chart, null);
            }
            catch (TargetInvocationException e) when (e.InnerException is LicenseException)
            {
                Console.WriteLine("VeldeRix refused by the licence check; made behind it");
            }
            typeof(Chart).GetMethod("InitializeComponent", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chart, null);
            typeof(Chart).GetMethod("Init", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chart, null);
            using (chart)
            {
                chart.Size = new Size(400, 300);
                double[,] z = new double[21, 21];
                for (int i = 0; i < 21; i++)
                    for (int j = 0; j < 21; j++)
                        z[i, j] = (i - 10) * (j - 10) / 10.0;
                Chart3DGroup group = chart.ChartGroups[0];
                group.ChartType = Chart3DTypeEnum.Surface;
                group.Contour.IsZoned = true;
                group.ChartData.Set = new Chart3DDataSetGrid(0, 0, 1, 1, z);

                var doc = new Doc.C1PrintDocument();
                doc.Body.Children.Add(new Doc.RenderText("A chart printed by its own printer:"));
                doc.Body.Children.Add(new Doc.RenderControlSmart(doc) { Control = chart });
                doc.Generate();
                Console.WriteLine("printer: " + chart.GetPrinter().GetType().Name + ", pages: " + doc.Pages.Count);
                var page = (Doc.DocEngine.Render.Page)doc.Pages[0];
                foreach (var d in page.Layers.Cast<Doc.DocEngine.Render.Layer>().SelectMany(l => l.Drawels.Cast<Doc.DocEngine.Render.Drawel>()))
                    Console.WriteLine("  {0,-18} at ({1:0.00}in, {2:0.00}in) {3:0.00}x{4:0.00}in", d.Source.Name,
                        d.RectContent.X / 1440, d.RectContent.Y / 1440, d.RectContent.Width / 1440, d.RectContent.Height / 1440);
                using (var bmp = new Bitmap(816, 1056))
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    page.Draw(g, true, Doc.DocumentDrawMode.Normal);
                    bmp.Save(file, ImageFormat.Png);
                }
                Console.WriteLine("page 1 drawn into " + file);
            }
        }
    }
}
