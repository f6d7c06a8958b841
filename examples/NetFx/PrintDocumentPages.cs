using System;
using System.Drawing;
using System.Linq;
using C1.C1PrintDocument.DocEngine;
using C1.C1PrintDocument.DocEngine.Src;
using Render = C1.C1PrintDocument.DocEngine.Render;
using Units = C1.C1PrintDocument.DocEngine.Src.LengthUnit.Units;

namespace Examples
{
    /// <summary>
    /// 016_C1 (C1.C1PrintDocument, its document engine): lays a document's drawels out into pages - a page header with
    /// page tags and a footer, a title, paragraphs that go on over the page ends, a table whose header row is repeated
    /// on each of its pages, an image, a page break that starts a new section - and prints each page's drawels with
    /// their positions (in inches); reads a text file into a document and lays it out; draws the first page into a PNG
    /// (the file named as the first argument). Then builds a C1PrintDocument of render objects (a page header, a title, a long text, a
    /// table with a right-aligned style and a bordered cell, an image), generates its pages through the engine and
    /// prints them on the default printer (into NAME.ps with a file name), and
    /// a form of input controls (a text, a check box, an accept button) that the document lists and the page draws as
    /// the controls look (NAME-form.png beside the first argument's file).
    /// </summary>
    public static class PrintDocumentPages
    {
        public static void Run(string[] args)
        {
            var font = new Font("Arial", 10);
            var root = new DrawelRoot();
            var head = new DrawelText("Report - page [p] of [t]") { Font = font, HAlign = Names.HorzTextAlignment.right, TagPageNo = "[p]", TagTotalPages = "[t]" };
            root.PageHeader = head;
            root.PageFooter = new DrawelText("Confidential") { Font = font, HAlign = Names.HorzTextAlignment.center };

            root.Children.Add(new DrawelText("Quarterly report") { Font = new Font("Arial", 18, FontStyle.Bold) });
            for (int i = 1; i <= 6; i++)
                root.Children.Add(new DrawelText("Paragraph " + i + ". " + string.Join(" ", Enumerable.Repeat("The figures of the quarter are listed below.", 12))) { Font = font });

            var table = new DrawelArea();
            var header = new DrawelArea { Stacking = Names.StackDirection.ltr, Repeat = RepeatType.EveryPage, Borders = new C1.C1PrintDocument.Util.C1DSides(0, 0, 0, 20) };
            foreach (var title in new[] { "Item", "Units", "Price" })
                header.Children.Add(new DrawelText(title) { Font = new Font("Arial", 10, FontStyle.Bold), Width = new RelativeLength(2, Units.inch) });
            table.Children.Add(header);
            for (int i = 1; i <= 80; i++)
            {
                var row = new DrawelArea { Stacking = Names.StackDirection.ltr };
                row.Children.Add(new DrawelText("Item " + i) { Font = font, Width = new RelativeLength(2, Units.inch) });
                row.Children.Add(new DrawelText((i * 3).ToString()) { Font = font, Width = new RelativeLength(2, Units.inch) });
                row.Children.Add(new DrawelText((i * 1.25).ToString("0.00")) { Font = font, Width = new RelativeLength(2, Units.inch) });
                table.Children.Add(row);
            }
            root.Children.Add(table);

            var bmp = new Bitmap(96, 48);
            using (var g = Graphics.FromImage(bmp))
                g.FillEllipse(Brushes.SteelBlue, 0, 0, 96, 48);
            bmp.SetResolution(96, 96);
            root.Children.Add(new DrawelImage { Image = bmp });
            root.Children.Add(new DrawelNewPage { PageNoBase = 1 });
            root.Children.Add(new DrawelText("Appendix") { Font = font });

            var renderer = new DocumentRenderer(root, null);
            renderer.PageAdded += (s, e) => Console.WriteLine("page added: {0}", e.RenderPage.PageId + 1);
            Render.Root doc = renderer.Build();
            Console.WriteLine("{0} pages", doc.Pages.Count);
            foreach (Render.Page page in doc.Pages)
            {
                Console.WriteLine("page {0} (number {1} of {2}{3}):", page.PageId + 1, page.CustomPageNo, page.CustomPageCount, page.NewSection ? ", new section" : "");
                var drawels = page.Layers.Cast<Render.Layer>().SelectMany(l => l.Drawels.Cast<Render.Drawel>()).ToList();
                foreach (var d in drawels.Where(d => !(d.Source is DrawelArea)).Take(6))
                    Console.WriteLine("  {0,-6} {1,-5} at ({2:0.00}in, {3:0.00}in) {4:0.00}x{5:0.00}in {6}", d.Source.Name, d.SrcPagePart,
                        d.RectAll.X / 1440, d.RectAll.Y / 1440, d.RectAll.Width / 1440, d.RectAll.Height / 1440, Show(d));
                if (drawels.Count > 6)
                    Console.WriteLine("  ... {0} drawels", drawels.Count);
            }

            // a text file read into a document, a line a paragraph (the print document's FileUtil)
            string file = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllLines(file, Enumerable.Range(1, 120).Select(i => "line " + i));
            var engine = C1.C1PrintDocument.FileUtil.MakeDocEngineFromFile(file, true);
            System.IO.File.Delete(file);
            Console.WriteLine("a text file of 120 lines: {0} pages", engine.RenderTree.Pages.Count);

            // the same kind of document built of the print document's render objects, generated through the engine
            var pd = new C1.C1PrintDocument.C1PrintDocument();
            pd.Style.Font = font;
            pd.PageHeader.RenderObjects.Add(new C1.C1PrintDocument.RenderText("Report"));
            pd.PageHeader.Height = 0.3;
            pd.PageHeader.StyleNested.TextAlignHorz = C1.C1PrintDocument.AlignHorzEnum.Right;
            var heading = new C1.C1PrintDocument.RenderText("Quarterly report (render objects)");
            heading.Style.Font = new Font("Arial", 18, FontStyle.Bold);
            pd.Body.Children.Add(heading);
            pd.Body.Children.Add(new C1.C1PrintDocument.RenderText(string.Join(" ", Enumerable.Repeat("The figures of the quarter are listed below.", 150))));
            var rt = new C1.C1PrintDocument.RenderTable();
            rt.Style.TextAlignHorz = C1.C1PrintDocument.AlignHorzEnum.Right;
            for (int i = 0; i < 80; i++)
            {
                rt.Cells[i, 0].Text = "Item " + (i + 1);
                rt.Cells[i, 1].Text = ((i + 1) * 1.25).ToString("0.00");
            }
            rt.Columns.AllWidths = "2in";
            rt.Cells[0, 0].Style.Borders.All = new C1.C1PrintDocument.LineDef(Color.Black, 1);
            pd.Body.Children.Add(rt);
            pd.Body.Children.Add(new C1.C1PrintDocument.RenderImage(bmp));
            pd.Generate();
            Console.WriteLine("a C1PrintDocument of a text, a table of 80 rows and an image: {0} pages", pd.Pages.Count);
            foreach (Render.Page page in pd.Pages)
            {
                var texts = page.Layers.Cast<Render.Layer>().SelectMany(l => l.Drawels.Cast<Render.Drawel>()).OfType<Render.TextDrawel>().ToList();
                Console.WriteLine("  page {0}: {1} texts, first {2}", page.PageId + 1, texts.Count, texts.Count == 0 ? "" : Show(texts[0]));
            }
            // printed through its engine's PrintHelper on the default printer (the CUPS queue of .ci/run), or, with a
            // file name, into NAME.ps as the printer's PostScript
            if (System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count == 0)
                Console.WriteLine("print: no printer is installed");
            else
            {
                var printer = new System.Drawing.Printing.PrinterSettings();
                if (args.Length > 0)
                {
                    printer.PrintToFile = true;
                    printer.PrintFileName = System.IO.Path.ChangeExtension(args[0], ".ps");
                }
                new C1.C1PrintDocument.PrintHelper(pd.DocEngine) { PrinterSettings = printer }.Print();
                Console.WriteLine("printed {0} pages on {1}{2}", pd.Pages.Count, printer.PrinterName, printer.PrintToFile ? " into " + printer.PrintFileName : "");
            }

            // a form of input controls: generated into a page, listed by the document, drawn as their controls look
            var form = new C1.C1PrintDocument.C1PrintDocument();
            var name = new C1.C1PrintDocument.RenderInputText(form);
            name.InputInfo.Name = "name";
            name.InputInfo.Text = "your name";
            var subscribe = new C1.C1PrintDocument.RenderInputCheckBox(form);
            subscribe.InputInfo.Text = "Subscribe";
            subscribe.InputInfo.Checked = true;
            var send = new C1.C1PrintDocument.RenderInputButton(form);
            send.InputInfo.Text = "Send";
            send.InputInfo.AcceptButton = true;
            form.Body.Children.Add(name);
            form.Body.Children.Add(subscribe);
            form.Body.Children.Add(send);
            form.Generate();
            Console.WriteLine("a form of {0} inputs; accept button: {1}", form.InputControls.Count, form.InputControls.GetAcceptButton().Text);
            foreach (Render.InputDrawel input in ((Render.Page)form.Pages[0]).FetchFormControls())
                Console.WriteLine("  {0,-8} at ({1:0.00}in, {2:0.00}in) {3:0.00}x{4:0.00}in", input.DrawelInput.InputInfo.Name,
                    input.RectAll.Left / 1440, input.RectAll.Top / 1440, input.RectAll.Width / 1440, input.RectAll.Height / 1440);

            if (args.Length > 0)
            {
                using (var page = new Bitmap(816, 1056))
                using (var g = Graphics.FromImage(page))
                {
                    g.Clear(Color.White);
                    ((Render.Page)form.Pages[0]).Draw(g, true, C1.C1PrintDocument.DocumentDrawMode.Normal);
                    string formFile = System.IO.Path.ChangeExtension(args[0], null) + "-form.png";
                    page.Save(formFile);
                    Console.WriteLine("the form's page drawn into {0}", formFile);
                }
                var first = (Render.Page)doc.Pages[0];
                using (var page = new Bitmap(816, 1056))
                using (var g = Graphics.FromImage(page))
                {
                    g.Clear(Color.White);
                    first.Draw(g, true, C1.C1PrintDocument.DocumentDrawMode.Normal);
                    page.Save(args[0]);
                }
                Console.WriteLine("page 1 drawn into {0}", args[0]);
            }
        }

        static string Show(Render.Drawel d)
        {
            var text = d as Render.TextDrawel;
            if (text == null)
                return "";
            string t = text.Text.Replace("\n", " ");
            return "\"" + (t.Length > 40 ? t.Substring(0, 40) + "..." : t) + "\"";
        }
    }
}
