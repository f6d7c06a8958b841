using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1PrintPreview;
using PrintDoc = C1.C1PrintDocument;

namespace Examples
{
    /// <summary>
    /// 107_C1 (C1.Win.C1PrintPreview): the preview control C1PrintPreview showing a generated C1PrintDocument (016_C1)
    /// in a form: fits the page into the view (whole page, page width, actual size, a zoom factor of its own), pages
    /// through the document with the keys Page Down, Page Up, Ctrl+End and Ctrl+Home, finds texts down and up as the
    /// find dialog asks (the page of a match is shown and the match marked), and draws the view into a PNG (the file
    /// named as the first argument). Then the pages' hyperlinks: a page metafile into which the document's hyperlink
    /// writer drew a link's text (a link to page 3) is previewed as a PreviewPage, whose hyperlinks are read from the
    /// metafile's comments and found at the text's place (Windows: the writer draws through gdi32, which Mono lacks, and the example says so), and the PDF
    /// link tags of a report's metafile are read as their targets. The view history: the steps are kept as HistoryOptions
    /// say (zoom left out), a second document is opened, and Back/Forward return to the earlier views and documents.
    /// The preview prints pages 2 to 3 on the default printer (into NAME.ps with a file name).
    /// </summary>
    public static class PrintPreviewPages
    {
        public static void Run(string[] args)
        {
            var doc = new PrintDoc.C1PrintDocument();
            doc.PageHeader.RenderObjects.Add(new PrintDoc.RenderText("Preview"));
            var title = new PrintDoc.RenderText("Quarterly report");
            title.Style.Font = new Font("Arial", 18, FontStyle.Bold);
            doc.Body.Children.Add(title);
            doc.Body.Children.Add(new PrintDoc.RenderText(string.Join(" ", Enumerable.Repeat("The figures of the quarter are listed below.", 400))));
            doc.Body.Children.Add(new PrintDoc.RenderText("Summary: the quarter closed above its plan."));
            doc.Generate();

            using (var form = new Form { ClientSize = new Size(700, 600), Text = "C1PrintPreview" })
            {
                var preview = new C1PrintPreview { Dock = DockStyle.Fill };
                preview.BeginInit();
                preview.Document = doc;
                preview.EndInit();
                form.Controls.Add(preview);
                form.Show();
                Application.DoEvents();
                Console.WriteLine("{0} pages, view {1}x{2}", preview.PageCount, preview.ClientSize.Width, preview.ClientSize.Height);
                foreach (ZoomModeEnum mode in new[] { ZoomModeEnum.WholePage, ZoomModeEnum.PageWidth, ZoomModeEnum.ActualSize })
                {
                    preview.ZoomMode = mode;
                    Console.WriteLine("zoom {0}: factor {1:0.000}, scrolled size {2}", mode, preview.ZoomFactor, preview.AutoScrollMinSize);
                }
                preview.ZoomFactor = 0.5;
                Console.WriteLine("zoom factor set to 0.5: mode {0}", preview.ZoomMode);
                preview.ZoomMode = ZoomModeEnum.WholePage;

                preview.Focus();
                foreach (var key in new[] { Keys.PageDown, Keys.PageDown, Keys.PageUp, Keys.Control | Keys.End, Keys.PageDown, Keys.Control | Keys.Home })
                {
                    SendKey(preview, key);
                    Console.WriteLine("{0}: page {1} of {2}", key, preview.StartPage + 1, preview.PageCount);
                }

                // the find dialog's requests, as its Find Next asks them
                foreach (var find in new[] { Tuple.Create("preview", true), Tuple.Create("preview", true), Tuple.Create("summary", true), Tuple.Create("preview", false), Tuple.Create("nothing", true) })
                {
                    bool found = preview.FindText(find.Item1, false, false, find.Item2);
                    Console.WriteLine("find \"{0}\" {1}: {2}, page {3}", find.Item1, find.Item2 ? "down" : "up", found ? "found" : "not found", preview.StartPage + 1);
                }

                ShowHistory(preview, doc);

                if (args.Length > 0)
                {
                    using (var bmp = new Bitmap(preview.Width, preview.Height))
                    {
                        preview.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                        bmp.Save(args[0]);
                    }
                    Console.WriteLine("page {0} in the view, its header marked as found, drawn into {1}", preview.StartPage + 1, args[0]);
                }
                Print(preview, args);
                form.Close();
            }
            ShowPageHyperlinks();
        }

        // the preview's Print: the document's pages on the default printer (the CUPS queue .ci/run adds), or, with a
        // file name, into NAME.ps as the printer's PostScript; pages 2 to 3 only as a page range
        static void Print(C1PrintPreview preview, string[] args)
        {
            if (System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count == 0)
            {
                Console.WriteLine("print: no printer is installed");
                return;
            }
            var settings = preview.PrinterSettings;
            if (args.Length > 0)
            {
                settings.PrintToFile = true;
                settings.PrintFileName = System.IO.Path.ChangeExtension(args[0], ".ps");
            }
            settings.PrintRange = System.Drawing.Printing.PrintRange.SomePages;
            settings.FromPage = 2;
            settings.ToPage = 3;
            preview.Print();
            Console.WriteLine("printed pages 2 to 3 of {0} on {1}{2}", preview.PageCount, settings.PrinterName,
                settings.PrintToFile ? " into " + settings.PrintFileName : "");
        }

        // the preview's history: each page, zoom, found text and document kept as HistoryOptions allow; Back and
        // Forward return to them, across the documents shown
        static void ShowHistory(C1PrintPreview preview, PrintDoc.C1PrintDocument doc)
        {
            Console.WriteLine("history: {0} views kept of the steps above, at view {1}", preview.History.Count, preview.History.CurrentIndex + 1);
            preview.HistoryOptions.SavedActions = HistorySavedActionsEnum.All & ~HistorySavedActionsEnum.Zoom;
            preview.StartPage = 2;
            preview.ZoomMode = ZoomModeEnum.PageWidth; // not kept: zoom is no saved action now
            var other = new PrintDoc.C1PrintDocument();
            other.Body.Children.Add(new PrintDoc.RenderText("A second document of one page."));
            other.Generate();
            preview.Document = other;
            Console.WriteLine("opened a second document: {0} visited documents, {1} views", preview.VisitedDocuments.Count, preview.History.Count);
            for (int i = 0; i < 3 && preview.CanGoBack; i++)
            {
                preview.GoBack();
                Console.WriteLine("Back to the view kept by {0}: {1}, page {2} of {3}, zoom {4}",
                    preview.History[preview.History.CurrentIndex].UserAction, preview.Document == doc ? "the report" : "the second document",
                    preview.StartPage + 1, preview.PageCount, preview.ZoomMode);
            }
            while (preview.CanGoForward)
                preview.GoForward();
            Console.WriteLine("Forward to the end: {0}, page {1} of {2}", preview.Document == doc ? "the report" : "the second document",
                preview.StartPage + 1, preview.PageCount);
            preview.HistoryOptions.SavedActions = HistorySavedActionsEnum.All;
            preview.GoBack();
        }

        // a page metafile with a link drawn by the hyperlink writer, previewed as a page whose links are found by a point
        static void ShowPageHyperlinks()
        {
            foreach (string tag in new[] { "%PDFLink|#Totals", "%PDFLink|http://example.com/report.pdf" })
                Console.WriteLine("link tag {0}: leads to {1}", tag, PrintDoc.EmfHyperlinksAndAnchorsHelper.CreateEmfHyperlinkFromLinkTag(tag).PdfURL);
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                // the writer draws through gdi32, which only Windows has
                Console.WriteLine("page hyperlinks: the hyperlink writer draws through gdi32, which this platform lacks; on Windows the page is read here");
                return;
            }
            System.Drawing.Imaging.Metafile mf;
            using (var bmp = new Bitmap(1, 1))
            using (var g0 = Graphics.FromImage(bmp))
            {
                IntPtr hdc = g0.GetHdc();
                try { mf = new System.Drawing.Imaging.Metafile(new System.IO.MemoryStream(), hdc, System.Drawing.Imaging.EmfType.EmfOnly); }
                finally { g0.ReleaseHdc(hdc); }
            }
            using (var g = Graphics.FromImage(mf))
            using (var font = new Font("Arial", 12))
            {
                g.PageUnit = GraphicsUnit.Pixel;
                var link = new PrintDoc.C1Hyperlink { LinkTarget = new PrintDoc.C1LinkTargetPage(3) };
                SizeF size = PrintDoc.HyperlinksHelper.DrawHyperlinkText(g, "See the totals", font, Color.Blue, 10, 10, link);
                Console.WriteLine("link text drawn into the page metafile: {0:0}x{1:0} pixels", size.Width, size.Height);
            }
            var page = new PreviewPage(mf);
            Console.WriteLine("preview page has hyperlinks: {0}", page.HasHyperlinksInfo);
            if (page.HasHyperlinksInfo)
            {
                EmfHyperlinkItem item = page.PageHyperlinks[0];
                Rectangle area = item.Area;
                EmfHyperlinkItem hit = page.PageHyperlinks.LinkAt(new Point(area.X + area.Width / 2, area.Y + area.Height / 2));
                Console.WriteLine("link area {0}; a click in it leads to {1}", area, hit == null ? "nothing" : hit.PdfURL);
            }
        }

        // the key as the form hands it to the focused control's command keys
        static void SendKey(Control c, Keys key)
        {
            var m = Message.Create(c.Handle, 0x0100, (IntPtr)(int)(key & Keys.KeyCode), IntPtr.Zero);
            typeof(Control).GetMethod("ProcessCmdKey", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(c, new object[] { m, key });
        }
    }
}
