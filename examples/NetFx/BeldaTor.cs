using System;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;

namespace Examples
{
    /// <summary>
    /// 443_C1 with 078_C1 (C1.Win.BeldaTor: the pieces of the document library that build without the rest of its core,
    /// which stands in no Windows Forms part; of the export filters the raster images build): the serializer's type aliases
    /// registered, looked up and a used alias refused; a parameter's labeled values searched; the library's messages
    /// collected; a document's lengths converted between its units; an image put in the document's dictionary by name
    /// and found through a link that names it, its format read from the file, and a second item of that name refused;
    /// a document source's parameter saved as XML and read back; a render tree whose text takes its font from the body;
    /// a hyperlink's target to a report on a report server encoded as text and parsed back; a page on which the section
    /// and its paragraph lay their fragments, drawn through GDI+ into a PNG with a found word highlighted, a pie shape
    /// drawn beside it, the page exported as a PNG file through the export filter, and points of the page hit-tested.
    /// </summary>
    public static class BeldaTor
    {
        public static void Run(string[] args)
        {
            var aliases = new TypeAliases();
            aliases.RegisterTypeAlias(typeof(int), "Int,Integer", 1);
            aliases.RegisterTypeAlias(typeof(string), "String", 2);
            Console.WriteLine("alias Integer -> {0}, id 2 -> {1}, System.Int32 is written as \"{2}\"",
                aliases.GetTypeByAlias("Integer"), aliases.GetTypeById(2), aliases.GetAliasByType(typeof(int)).Alias);
            try
            {
                aliases.RegisterTypeAlias(typeof(long), "Long,Int", 3);
            }
            catch (Exception e)
            {
                Console.WriteLine("refused: " + e.Message + " (Long registered: " + (aliases.GetTypeByAlias("Long") != null) + ")");
            }

            var values = new LabeledValues(new[] { new LabeledValue(null, "(none)"), new LabeledValue(1, "North"), new LabeledValue(2, "South") });
            Console.WriteLine("parameter value 2 is item {0} \"{1}\"; 3 is item {2}",
                values.IndexOfValue(2), values[values.IndexOfValue(2)].Label, values.IndexOfValue(3));

            var messages = new Messages();
            messages.Add("Report {0} loaded", "Sales");
            messages.Add(MessageType.Warning, "Page {0} of {1} is empty", "3", "4");
            foreach (var m in messages)
                Console.WriteLine("{0}: {1}", m.Type, m.Text);

            var doc = new C1.Win.BeldaTor.BeldaTor { MeasurementUnits = UnitTypeEnum.Mm };
            Unit margin = "0.5in";
            Console.WriteLine("a margin of {0} is {1} mm in the document's units, {2} px at 96 dpi",
                margin, margin.Convert(doc.MeasurementUnits), Unit.Convert(margin.Value, margin.Units, 96.0));

            byte[] png;
            using (var bmp = new System.Drawing.Bitmap(16, 8))
            using (var ms = new System.IO.MemoryStream())
            {
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                png = ms.ToArray();
            }
            doc.Dictionary.Add(new DictionaryImage("logo", new C1Image(png)));
            var link = new DictionaryImageLink(new ImageUser { Dictionary = doc.Dictionary }) { ItemName = "logo" };
            Console.WriteLine("the link to \"logo\" finds a {0} image of {1} bytes", link.Data.Format, link.Data.Data.Length);
            try
            {
                doc.Dictionary.Add(new DictionaryImage("logo"));
            }
            catch (Exception e)
            {
                Console.WriteLine("refused: " + e.Message + " (a free name: " + doc.Dictionary.GetUniqueName("logo") + ")");
            }
            Serialization();
        }

        static void Serialization()
        {
            var source = new Source();
            var p = new Parameter { Name = "Regions", Prompt = "Regions to show", DataType = ParameterType.Int32, MultiValue = true };
            source.Parameters.Add(p);
            p.Value = new object[] { 1, 3, 7 };
            var sb = new System.Text.StringBuilder();
            using (var xw = System.Xml.XmlWriter.Create(sb, new System.Xml.XmlWriterSettings { OmitXmlDeclaration = true }))
                new C1Serializer().Serialize(xw, p, "Parameter", C1TypeNameEncodingMode.FullName);
            Console.WriteLine("parameter saved: " + sb);
            var q = new Parameter();
            var doc = XDocumentWrapper.FromBase64(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(sb.ToString())));
            new C1Serializer().Deserialize(doc.Root.GetFirstChild(), q);
            Console.WriteLine("read back: {0} ({1}, multi-value {2}) = {3}", q.Name, q.DataType, q.MultiValue, string.Join(", ", (object[])q.Value));

            var body = new DocumentBody();
            body.Style.FontName = "Tahoma";
            var section = new RenderSection();
            body.Sections.Add(section);
            var para = new RenderParagraph { Name = "p1" };
            section.Paragraphs.Add(para);
            var run = new ParagraphText { Text = "Sales by region" };
            para.Content.Add(run);
            var target = new C1LinkTarget(new SSRSOpenReportAction(new SSRSReportLocation("http://reports/ReportServer", "/Sales/ByRegion")), null);
            run.Hyperlink = new C1Hyperlink(target, "open the report");
            Console.WriteLine("paragraph \"{0}\" in font {1} (from the body)", para.Text, run.Style.FontName);
            string encoded = target.Encode();
            var parsed = (C1LinkTarget)C1LinkTargetBase.Parse(encoded);
            Console.WriteLine("its link target encoded ({0} chars) and parsed back: opens {1}, equal: {2}", encoded.Length,
                ((SSRSOpenReportAction)parsed.DocumentAction).Location, parsed.Equals(target));
            Page(section, para);
        }

        static void Page(RenderSection section, RenderParagraph para)
        {
            section.Style.BackColor = System.Drawing.Color.Honeydew;
            para.Style.FontSize = 16;
            var page = new C1Page(new C1.Win.BeldaTor.BeldaTor()) { FullWidth = 400, FullHeight = 200, Margins = new C1.Win.Interop.Thickness(20) };
            var sf = new RenderContainerFragment(section) { Bounds = new C1.Win.Interop.Rect(20, 20, 360, 160), ContentOffset = new C1.Win.Interop.Thickness(10) };
            var pf = new RenderParagraphFragment(para) { Bounds = new C1.Win.Interop.Rect(0, 0, 200, 80) };
            sf.ChildFragments.Add(pf);
            page.Fragments.Add(sf);

            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "beldator-page.png");
            C1.Win.Interop.Rect caret;
            using (var bmp = new System.Drawing.Bitmap(400, 200))
            {
                bmp.SetResolution(96, 96);
                using (var g = System.Drawing.Graphics.FromImage(bmp))
                using (var gdi = new C1.Win.BeldaTor.Util.C1GdiGraphics(g))
                {
                    page.Draw(gdi, new C1.Win.Interop.Point(0, 0), null, new FoundWord(para.Text.IndexOf("region"), "region".Length), DrawAttrs.Whiten);
                    var pie = new PieShape { StartAngle = -90, SweepAngle = 270 };
                    pie.Draw(gdi, new C1.Win.Interop.Rect(260, 50, 100, 100), System.Drawing.Color.Navy, 2, DashStyle.Solid, new C1SolidBrush(System.Drawing.Color.Orange));
                    caret = pf.GetTextPositionBounds(gdi, para.Text.IndexOf("region"), false);
                    Console.WriteLine("\"region\" starts {0:0.#} px into the paragraph's line {1}", caret.X, (int)(caret.Y / caret.Height) + 1);
                }
                bmp.Save(file, System.Drawing.Imaging.ImageFormat.Png);
                Console.WriteLine("page drawn to {0}: background at (25,150) {1}, highlight at the found word: {2}", file,
                    bmp.GetPixel(25, 150), bmp.GetPixel(30 + (int)caret.X + 3, 33));
            }
            // the page exported as PNG through the raster export filter (its GDI+ path), a file a page beside the name given
            var filter = C1.Win.BeldaTor.Export.ExportProvider.PngExportProvider.NewExporter();
            filter.Document = page.Document;
            filter.Pages = new[] { page };
            filter.FileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "beldator-export.png");
            filter.Export(null);
            using (var exported = new System.Drawing.Bitmap(filter.OutputFiles[0]))
                Console.WriteLine("exported as {0}: {1}x{2} px", filter.OutputFiles[0], exported.Width, exported.Height);
            // the page exported as PDF through 014's document (text, fills and the section drawn as PDF operators)
            page.Document.DocumentInfo.Title = "BeldaTor example";
            var pdf = C1.Win.BeldaTor.Export.ExportProvider.PdfExportProvider.NewExporter();
            pdf.Document = page.Document;
            pdf.Pages = new[] { page };
            pdf.FileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "beldator-export.pdf");
            pdf.Export(null);
            string pdfText = System.Text.Encoding.GetEncoding(28591).GetString(System.IO.File.ReadAllBytes(pdf.OutputFiles[0]));
            Console.WriteLine("exported as {0}: {1} bytes, {2}, {3} page(s) (pdftotext reads its text back)", pdf.OutputFiles[0], pdfText.Length,
                pdfText.Substring(0, 8), System.Text.RegularExpressions.Regex.Matches(pdfText, "/Type /Page\r\n").Count);
            // and as HTML: one file, the page as SVG in a section
            var html = C1.Win.BeldaTor.Export.ExportProvider.HtmlExportProvider.NewExporter();
            html.Document = page.Document;
            html.Pages = new[] { page };
            html.FileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "beldator-export.html");
            html.Export(null);
            var svgTexts = System.Linq.Enumerable.Where(System.Xml.Linq.XDocument.Load(html.OutputFiles[0]).Descendants(), e => e.Name.LocalName == "text");
            Console.WriteLine("exported as {0}: text \"{1}\"", html.OutputFiles[0], string.Join(" / ", System.Linq.Enumerable.Select(svgTexts, e => e.Value)));
            // as RTF (the page kept: its objects at their places on a drawing canvas) and as DOCX (flowing: paragraphs, and a
            // table for the section's background), through the word library C1.ElbeLio, whose reader reads each back
            foreach (var docx in new[] { false, true })
            {
                var provider = docx ? C1.Win.BeldaTor.Export.ExportProvider.DocxExportProvider : C1.Win.BeldaTor.Export.ExportProvider.RtfExportProvider;
                var word = (C1.Win.BeldaTor.Export.RtfFilter)provider.NewExporter();
                word.Paged = !docx;
                word.Document = page.Document;
                word.Pages = new[] { page };
                word.FileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "beldator-export." + provider.DefaultExtension);
                word.Export(null);
                var copy = new C1.ElbeLio.ElbeLioDocument();
                using (var input = System.IO.File.OpenRead(word.OutputFiles[0]))
                {
                    if (docx)
                        copy.LoadFromOpenXml(input);
                    else
                        copy.LoadFromRtf(input);
                }
                Console.WriteLine("exported as {0} ({1}); read back it holds: {2}", word.OutputFiles[0], docx ? "flowing" : "paged",
                    string.Join(", ", System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<object>(copy.MainSection.Content), o => o.GetType().Name)));
            }
            foreach (var pt in new[] { new C1.Win.Interop.Point(200, 5), new C1.Win.Interop.Point(40, 35), new C1.Win.Interop.Point(40, 150) })
            {
                var hit = page.HitTest(null, pt);
                Console.WriteLine("point ({0},{1}): {2}, fragment {3}", pt.X, pt.Y, hit.PageArea,
                    hit.RenderFragment == null ? "none" : hit.RenderFragment.GetType().Name);
            }
            // the fragments' places on the page, ordered by their path of indexes (PageObjectKey)
            var sf2 = new RenderContainerFragment(new RenderSection());
            page.Fragments.Add(sf2);
            Console.WriteLine("the paragraph's fragment comes before the second section's: {0}",
                new PageObjectKey(pf) < new PageObjectKey(sf2));
        }

        // the highlight of a found word, as a viewer's search gives it
        class FoundWord : IC1HighlightingManager
        {
            readonly C1TextRange _range;
            public FoundWord(int start, int length) { _range = new C1TextRange(start, length); }
            public System.Collections.Generic.IList<C1FragmentHighlight> GetFragmentHighlight(RenderFragment fragment)
            {
                return fragment is RenderParagraphFragment
                    ? new[] { new C1FragmentHighlight(_range, new C1HighlightAttrs { BackColor = System.Drawing.Color.Yellow }) }
                    : null;
            }
        }

        class Source : BeldaTorSource
        {
            public override BeldaTorSourceFeatures Features { get { return new Paginated(); } }
        }

        class Paginated : BeldaTorSourceFeatures
        {
            public override bool SupportsPaginated { get { return true; } }
            public override bool SupportsNonPaginated { get { return false; } }
        }

        // what looks its images up in the document's dictionary (an outline node, a style)
        class ImageUser : IDictionaryItemLinkOwner
        {
            public Dictionary Dictionary { get; set; }
        }
    }
}
