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
    /// drawels whose styles are CSS classes, the image a PNG file in a folder beside the page; then saves it as C1D, and
    /// exports it to Excel (XLS): on Windows through the XLS export provider (each page's metafile played into the
    /// workbook renderer, laid out into cells, saved in an OLE compound file); elsewhere (Mono makes no page metafiles
    /// and has no ole32) page 1's text is handed to the same renderer at its place, as the metafile's playback would,
    /// laid out into cells and written as the BIFF8 workbook stream, NAME.xls.biff.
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

            ExportXls(doc, Path.ChangeExtension(file, "xls"));
        }

        static void ExportXls(C1PrintDocument doc, string file)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                var xls = (XlsExporter)ExportProviders.AvailableProviders[typeof(XlsExportProvider)].NewExporter();
                xls.Document = doc;
                xls.OutputFileName = file;
                xls.Export();
                Console.WriteLine("{0}: {1} bytes", file, new FileInfo(file).Length);
                return;
            }
            var book = new C1.ZenraFen.BookRenderer();
            var page = (C1.C1PrintDocument.DocEngine.Render.Page)doc.Pages[0];
            foreach (C1.C1PrintDocument.DocEngine.Render.Layer layer in page.Layers)
                foreach (C1.C1PrintDocument.DocEngine.Render.Drawel d in layer.Drawels)
                {
                    var text = d as C1.C1PrintDocument.DocEngine.Render.TextDrawel;
                    if (text == null)
                        continue;
                    var r = text.RectAll;   // twips to points
                    book.AddText(text.Text, new Font("Arial", 11), Brushes.Black, new RectangleF(r.X / 20, r.Y / 20, r.Width / 20, r.Height / 20));
                }
            book.BuildSheet();
            var workbook = (C1.ZenraFen.Workbook)typeof(C1.ZenraFen.BookRenderer).GetField("_book",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(book);
            using (var stream = File.Create(file + ".biff"))
                workbook.SaveTo(stream);
            var sheet = workbook.Sheets[0];
            Console.WriteLine("{0}.biff: {1} bytes, sheet {2}: {3} rows, {4} columns", file, new FileInfo(file + ".biff").Length,
                sheet.Name, sheet.Rows.Count, sheet.Columns.Count);
            for (int i = 0; i < sheet.Rows.Count; i++)
                for (int j = 0; j < sheet.Columns.Count; j++)
                {
                    var cell = sheet.FindCell(i, j);
                    if (cell != null && cell.Value != null)
                        Console.WriteLine("  {0}{1} = {2} ({3})", C1.ZenraFen.BookRenderer.ColumnIndexToName(j), i + 1, cell.Value, cell.Value.GetType().Name);
                }
        }
    }
}
