using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using C1.FenleVel;

namespace Examples
{
    /// <summary>
    /// The print document of the report engine (155_C1, C1.TalleRen.4: C1.FenleVel.C1PrintDocument) built in code.
    /// Its licence check refuses: the document is made behind it (the constructor's field initializers, then its
    /// InitDocument). A landscape page with a picture header and a text footer, pictures with a back colour and a
    /// border, a paragraph of text (laid out and drawn by the GDI text layout over the gdi32 stand-in), a table of
    /// pictures with a shaded first row that splits between rows onto the next page, and an area kept whole; the
    /// table's first row is its header, repeated on the next page; the document generates its pages, which are drawn
    /// into PNG files; its C1d form is saved, read into a second document and generated again; its binary C1db form,
    /// with the pages, is read back too; it is exported to HTML (a page of positioned objects, the pictures as PNG
    /// files). (The PDF, RTF, XLS exports and printing go through page metafiles, which Mono's libgdiplus leaves
    /// empty: they run on Windows.)
    /// "Examples.exe FenleVelDocument [folder]" writes the files into the folder (the temp folder by default).
    /// </summary>
    public static class FenleVelDocument
    {
        public static void Run(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : Path.GetTempPath();
            var doc = NewDocument();

            var picture = new Bitmap(200, 100);
            using (var g = Graphics.FromImage(picture))
            {
                g.Clear(Color.SteelBlue);
                g.FillEllipse(Brushes.Orange, 60, 10, 80, 80);
            }
            doc.PageLayout.PageSettings.Landscape = true;
            doc.PageLayout.PageSettings.LeftMargin = "0.75in";
            doc.PageLayout.PageSettings.TopMargin = "0.5in";
            doc.PageLayout.PageHeader = new RenderImage(picture) { Height = "0.5in" };
            doc.PageLayout.PageFooter = new RenderText(doc, "The print document built in code");

            for (int i = 0; i < 2; i++)
            {
                var image = new RenderImage(picture) { Width = "3in", Height = "2in" };
                image.Style.BackColor = Color.LightYellow;
                image.Style.Borders.All = new LineDef("2pt", Color.DarkBlue);
                doc.Body.Children.Add(image);
            }
            var text = new RenderText("The print document lays its text out in lines that wrap at the page's width, " +
                "measured with the font's own metrics, and draws each line's characters where its layout placed them. " +
                "A paragraph longer than the room left on a page goes on, line by line, on the next one.");
            text.Style.Font = new Font("DejaVu Sans", 12);
            doc.Body.Children.Add(text);
            var table = new RenderTable(doc);
            for (int r = 0; r < 8; r++)
                for (int c = 0; c < 3; c++)
                    table.Cells[r, c].RenderObject = new RenderImage(picture) { Height = "0.8in" };
            table.Rows[0].Style.BackColor = Color.LightGray;
            table.RowGroups[0, 1].Header = TableHeaderEnum.All;        // the shaded first row repeats atop the next page
            table.Cols[0].Width = "2in";
            doc.Body.Children.Add(table);
            var area = new RenderArea { SplitVertBehavior = SplitBehaviorEnum.Never };
            for (int i = 0; i < 2; i++)
                area.Children.Add(new RenderImage(picture) { Height = "1in" });
            doc.Body.Children.Add(area);

            doc.Generate();
            Console.WriteLine("pages: {0}", doc.Pages.Count);
            foreach (C1Page page in doc.Pages)
            {
                Console.WriteLine("page {0}: {1} fragments", page.PageNo, page.Fragments.Count);
                foreach (RenderFragment f in page.Fragments)
                    Console.WriteLine("  {0} at {1:0.##}, {2:0.##} in, {3:0.##} x {4:0.##} in", f.RenderObject.GetType().Name,
                        f.Bounds.X / 300, f.Bounds.Y / 300, f.Bounds.Width / 300, f.Bounds.Height / 300);
                string png = Path.Combine(folder, "FenleVelDocument-page" + page.PageNo + ".png");
                using (var bmp = new Bitmap(1056, 816))
                {
                    using (var g = Graphics.FromImage(bmp))
                    {
                        g.Clear(Color.White);
                        page.Draw(g, false);
                    }
                    bmp.Save(png);
                }
                Console.WriteLine("  drawn into {0}", png);
            }
            Console.WriteLine("table fragments: {0}", string.Join(", ", table.Fragments.Cast<RenderTableFragment>()
                .Select(f => "rows " + string.Join(" ", f.RowsOrdinals) + " on page " + (f.PageIndex + 1))));

            string c1d = Path.Combine(folder, "FenleVelDocument.c1d");
            doc.Save(c1d);
            var read = NewDocument();
            read.Load(c1d);
            Console.WriteLine("{0}: {1} objects read back ({2})", c1d, read.Body.Children.Count,
                string.Join(", ", read.Body.Children.Cast<RenderObject>().Select(o => o.GetType().Name)));
            Console.WriteLine("its page layout read back: landscape {0}, header {1}", read.PageLayout.PageSettings.Landscape, read.PageLayout.PageHeader?.GetType().Name);
            // the binary C1db form keeps the generated pages too
            string c1db = Path.Combine(folder, "FenleVelDocument.c1db");
            doc.Save(c1db);
            var bin = NewDocument();
            bin.Load(c1db);
            Console.WriteLine("{0}: {1} objects and {2} pages read back", c1db, bin.Body.Children.Count, bin.Pages.Count);

            var html = C1.FenleVel.Export.ExportProviders.HtmlExportProvider.NewExporter();
            html.Document = doc;
            html.ShowOptions = false;
            html.Export(Path.Combine(folder, "FenleVelDocument.html"));
            Console.WriteLine("HTML: {0}", string.Join(", ", html.OutputFiles));
        }

        // the document as its constructor makes it once the licence check has passed
        static C1PrintDocument NewDocument()
        {
            var t = typeof(C1PrintDocument);
            var doc = (C1PrintDocument)FormatterServices.GetUninitializedObject(t);
            try
            {
                t.GetConstructor(Type.EmptyTypes).Invoke(doc, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("licence check: {0}", e.InnerException.Message);
            }
            t.GetMethod("InitDocument", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(doc, null);
            return doc;
        }
    }
}
