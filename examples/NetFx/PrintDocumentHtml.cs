using System;
using System.Drawing;
using System.IO;
using C1.C1PrintDocument;
using C1.C1PrintDocument.Export;

namespace Examples
{
    /// <summary>
    /// 016_C1 (C1.C1PrintDocument's HTML export): builds a document of render objects (a heading, a styled table, an
    /// image), generates its pages and exports them through the HTML export provider: each page a block of positioned
    /// drawels whose styles are CSS classes, the image a PNG file in a folder beside the page; then saves it as C1D.
    /// </summary>
    public static class PrintDocumentHtml
    {
        public static void Run(string[] args)
        {
            string file = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "PrintDocumentHtml.html");
            var doc = new C1PrintDocument();
            doc.Style.Font = new Font("Arial", 11);
            var heading = new RenderText("Sales for May");
            heading.Style.Font = new Font("Arial", 16, FontStyle.Bold);
            heading.Style.TextColor = Color.Navy;
            doc.Body.Children.Add(heading);
            var table = new RenderTable();
            string[] items = { "Pens", "Paper", "Ink" };
            for (int r = 0; r < items.Length; r++)
            {
                table.Cells[r, 0].Text = items[r];
                table.Cells[r, 1].Text = ((r + 1) * 125).ToString();
                table.Cells[r, 1].Style.Borders.All = new LineDef(Color.Gray, 1);
            }
            table.Columns.AllWidths = "2in";
            doc.Body.Children.Add(table);
            var chart = new Bitmap(120, 40);
            chart.SetResolution(96, 96);
            using (Graphics g = Graphics.FromImage(chart))
            {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.SteelBlue, 0, 10, 100, 20);
            }
            doc.Body.Children.Add(new RenderImage(chart));
            doc.Generate();

            var exporter = (HtmlExporter)ExportProviders.AvailableProviders[typeof(HtmlExportProvider)].NewExporter();
            exporter.Document = doc;
            exporter.OutputFileName = file;
            exporter.DocumentInfo.Title = "Sales";
            exporter.Export();
            string html = File.ReadAllText(file);
            Console.WriteLine("{0}: {1} pages, {2} bytes, images in {3}", file, doc.Pages.Count, html.Length,
                exporter.ImagesFolderName);
            Console.WriteLine(html);

            // the same document saved as C1D, the engine's XML form of its drawels
            var c1d = ExportProviders.AvailableProviders[typeof(C1dExportProvider)].NewExporter();
            c1d.Document = doc;
            c1d.OutputFileName = Path.ChangeExtension(file, "c1d");
            c1d.Export();
            Console.WriteLine("{0}: {1} bytes", c1d.OutputFileName, new FileInfo(c1d.OutputFileName).Length);
        }
    }
}
