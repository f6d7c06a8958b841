using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using C1.TorveRex;

namespace Examples
{
    /// <summary>
    /// 014_TorveRex: writes a PDF document with an image (deflated, with its alpha mask), a graphics state, bookmarks, notes (a text box in an embedded font subset, a rectangle) and form fields (text box, check box, radio buttons, combo and list box) on a page
    /// and two lines of text through the document's writer classes into the folder given on the command line (else a temp folder), and reads it back with the reader's parser, with the obfuscated reader (PdfDocument: pages, outline with destinations, document information, the note's text through its fonts, the page's text lines through its content stream processor), the note's text through its font (text state, ToUnicode map); reads a TrueType font's glyph for a character, its width and outline through the reader's font file records.
    /// </summary>
    public static class Pdf
    {
        public static void Run(string[] args)
        {
            string dir = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "pdf-example");
            Directory.CreateDirectory(dir);
            var doc = new TorveRexDocument();
            // the writer's page (the obfuscated reader has a global PdfPage of its own)
            var page = new C1.TorveRex.PdfPage(doc);
            doc._pages.Add(page);

            var bmp = new Bitmap(64, 48, PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.FromArgb(128, Color.SteelBlue));
                g.FillEllipse(Brushes.Orange, 8, 8, 48, 32);
            }
            doc._images.Add(new PdfImage(bmp));
            doc._graphicsStates.Add(new PdfGraphicsState { BlendMode = BlendMode.Multiply, ForeOpacity = 50 });
            doc._bookmarks.Add(new PdfBookmark("Contents", 0, page, 700));
            doc._bookmarks.Add(new PdfBookmark("Picture", 1, page, 400));
            // notes: a text box drawn in a TrueType font (embedded as a subset of the glyphs it shows) and a rectangle
            doc.AddNote(new PdfTextNote { Contents = "Hello, PDF notes", Opacity = 100, Font = new Font("DejaVu Sans", 12f) }, new RectangleF(72, 650, 220, 40));
            // form fields: a text box, a check box, a group of two radio buttons, a combo box and a list box
            doc.AddField(new PdfTextBox { Name = "name", Text = "Ann", Font = new Font("DejaVu Sans", 10f) }, new RectangleF(320, 700, 200, 20));
            doc.AddField(new PdfCheckBox { Name = "agree", Checked = true }, new RectangleF(320, 670, 14, 14));
            doc.AddField(new PdfRadioButton { Name = "size", Checked = true }, new RectangleF(320, 640, 14, 14));
            doc.AddField(new PdfRadioButton { Name = "size" }, new RectangleF(350, 640, 14, 14));
            var combo = new PdfComboBox { Name = "color" };
            combo.Items.AddRange(new[] { "Red", "Green", "Blue" });
            combo.Text = "Green";
            doc.AddField(combo, new RectangleF(320, 600, 120, 20));
            var list = new PdfListBox { Name = "fruit" };
            list.Items.AddRange(new[] { "Apple", "Pear", "Plum" });
            doc.AddField(list, new RectangleF(320, 520, 120, 60));
            doc.AddNote(new PdfSquareNote { Contents = "A rectangle note", Opacity = 100, Thickness = 2, FillColor = Color.LightGreen }, new RectangleF(72, 560, 120, 60));

            // two lines of text on the page, shown as the document library's PDF surface (443's TorveRexGraphics) shows
            // text: the document's font, then BT, Tf, Td, Tj and ET in the page's content stream
            doc.SetFont(new Font("DejaVu Sans", 14f));
            string[] lines = { "Sample document", "written and read back" };
            for (int i = 0; i < lines.Length; i++)
                doc.Write("BT\r\n" + doc._cmdFont + "72 " + (760 - 20 * i) + " Td\r\n<"
                    + string.Concat(doc.TextToBytes(lines[i]).Select(b => b.ToString("X2"))) + "> Tj\r\nET\r\n");

            doc._info.Title = "Sample";
            doc._info.Author = "Examples";

            string path = Path.Combine(dir, "sample.pdf");
            using (var fs = File.Create(path))
                doc.Save(fs);
            Console.WriteLine("wrote " + path + ", " + new FileInfo(path).Length + " bytes, "
                + doc._images.Count + " image(s), " + doc._graphicsStates.Count + " graphics state(s) and " + doc._bookmarks._valid.Count + " bookmark(s), "
                + doc._annots.Count + " note(s), " + doc._acrofields.Count + " field(s), " + doc._fonts.FindAll(f => f._used).Count + " font(s)");

            // the reader reads the file back: its page tree, the page's notes and widgets, the form's fields and the outline
            var parser = new C1.TorveRex.Reader.PdfParser();
            using (var fs = File.OpenRead(path))
                parser.Parse(fs);
            var root = (C1.TorveRex.Reader.PdfObject)parser.Trailer["/Root"];
            var first = root.GetPdfObject("/Outlines").GetPdfObject("/First");
            Console.WriteLine("read back " + parser.Pages.Count + " page(s) with " + parser.Pages[0].GetList("/Annots").Count + " annotation(s), "
                + root.GetPdfObject("/AcroForm").GetList("/Fields").Count + " field(s), first bookmark \"" + Encoding.ASCII.GetString((byte[])first.GetValue("/Title")) + "\"");

            // the obfuscated reader (PdfDocument over PdfObject) reads it again: pages and their sizes, the outline with
            // each item's target page and position, the document information
            using (var fs = File.OpenRead(path))
            {
                var book = new PdfDocument(fs);
                Console.WriteLine("reader: " + book.Pages.Count + " page(s), " + string.Join(", ", book.Pages.Select(p => p.Size.Width + " x " + p.Size.Height))
                    + "; title \"" + book.GetInfo("/Title") + "\", author \"" + book.GetInfo("/Author") + "\"");
                foreach (var item in book.Outlines)
                {
                    Console.WriteLine("  outline \"" + item.Title + "\" -> page " + (item.Destination.Page.Index + 1) + " at " + item.Destination.Top);
                    foreach (var child in item.Children)
                        Console.WriteLine("    outline \"" + child.Title + "\" -> page " + (child.Destination.Page.Index + 1) + " at " + child.Destination.Top);
                }
                // the text note's appearance read through the reader's fonts (a Type 0 font: its Identity-H CMap, ToUnicode map and
                // descendant TrueType font with the embedded program)
                var freeText = book.Pages[0].Source.GetList("/Annots").Cast<global::PdfObject>().First(a => a.GetName("/Subtype") == "/FreeText");
                var look = (global::PdfObject)freeText.GetDictionary("/AP")["/N"];
                string shown = Encoding.GetEncoding(28591).GetString(look.GetDecodedBytes());
                var fonts = global::PdfObject.AsDictionary(global::PdfObject.AsDictionary(look.GetObject("/Resources"))["/Font"]);
                var noteFont = PdfFontBase.CreateFont((global::PdfObject)fonts[Regex.Match(shown, @"(/F\d+) [\d.]+ Tf").Groups[1].Value]);
                var decoded = new StringBuilder();
                foreach (Match m in Regex.Matches(shown, @"<([0-9A-Fa-f]+)> ?Tj"))
                    decoded.Append(noteFont.DecodeBytes(Enumerable.Range(0, m.Groups[1].Value.Length / 2).Select(i => Convert.ToByte(m.Groups[1].Value.Substring(2 * i, 2), 16)).ToArray()));
                Console.WriteLine("reader: note text through its " + noteFont.GetType().Name + " " + noteFont.BaseFontName + ": \"" + decoded + "\"");
                // the page's text, read back through the reader's content stream processor with its fonts and joined into
                // lines by the text page
                var pageText = PdfTextPageBuilder.Build(book.Pages[0]);
                Console.WriteLine("reader: page 1 text, " + pageText.Lines.Count + " line(s):");
                foreach (var line in pageText.Lines)
                    Console.WriteLine("  \"" + line.Text + "\"");
            }

            // the text note's text, read back from its appearance stream through the font it is shown in (the text state
            // reads the font's dictionary, embedded program and ToUnicode map)
            var note = parser.Pages[0].GetList("/Annots").Cast<C1.TorveRex.Reader.PdfObject>().First(a => a.GetString("/Subtype") == "/FreeText");
            var view = note.GetPdfObject("/AP").GetPdfObject("/N");
            var ts = new C1.TorveRex.Reader.TextState();
            var text = new StringBuilder();
            foreach (Match m in Regex.Matches(Encoding.ASCII.GetString(view.GetStreamData()), @"(/F\d+) ([\d.]+) Tf|<([0-9A-Fa-f]+)> ?Tj"))
            {
                if (m.Groups[1].Success)
                    ts.SetTextFontAndSize(double.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture), m.Groups[1].Value, view, true);
                else
                    text.Append(ts.GetString(Enumerable.Range(0, m.Groups[3].Value.Length / 2).Select(i => Convert.ToByte(m.Groups[3].Value.Substring(2 * i, 2), 16)).ToArray()));
            }
            Console.WriteLine("note text read back through its font " + ts.CurrentFontObject.BaseFont + ": \"" + text + "\"");

            // HTML text laid out for a page 200 points wide, and its first slice of 15 points as a picture
            var html = new PdfHtml();
            using (var font = new Font("DejaVu Sans", 10f))
            {
                html.Layout("<p>Some <b>bold</b> and <i>italic</i> HTML text, laid out by the markup library to fit the width it is given.</p>", font, Brushes.Black, 200);
                using (var img = html.GetImage(new RectangleF(0, 0, 200, 15), 0, out int bottom))
                    Console.WriteLine("HTML text " + html.Width + " x " + html.Height + " pixels; a slice of 15 points (20 pixels) ends above the line it would cut, at pixel " + bottom);
            }

            // the reader's font file records over the TrueType program of that font: its table directory, the cmap's
            // glyph for a character, the glyph's advance width and its outline at 10 points
            using (var font = new Font("DejaVu Sans", 10f))
            {
                var reader = new FontDataReader(FontSubSet.ReadFontFile(font));
                var header = new SfntHeader();
                header.Read(reader);
                var tables = new TableRecord[header.TableCount];
                for (int i = 0; i < tables.Length; i++) { tables[i] = new TableRecord(); tables[i].Read(reader); }
                T Table<T>(string tag, T t) where T : BinaryRecord { reader.Position = tables.First(x => x.Tag == tag).Offset; t.Read(reader); return t; }
                var cmap = Table("cmap", new SfntFont(tables.First(x => x.Tag == "cmap")));
                var head = Table("head", new OpenTypeFotnHeaderTable());
                var hhea = Table("hhea", new OpenTypeHorizontalHeaderTable());
                ushort glyphs = Table("maxp", new C1.TorveRex.Reader.Font.OpenType.MaxpTable()).NumGlyphs;
                var hmtx = Table("hmtx", new OpenTypeHoriMetricsTable { NumberOfHMetrics = hhea.NumberOfHMetrics, NumGlyphs = glyphs });
                var loca = Table("loca", new OpenTypeIndexToLocationTable { GlyphCount = glyphs, IndexToLocFormat = head.IndexToLocFormat });
                ushort gid = cmap.FindSubtable(CmapPlatform.Microsoft, 1).GetGlyphIndex('A');
                var outline = new OpenTypeGlyphTable(loca, tables.First(x => x.Tag == "glyf"), reader).GetGlyph(gid).GetTransformedOutline(10, head.UnitsPerEm, C1.TorveRex.Reader.Font.Shape.C1FillRule.Nonzero);
                Console.WriteLine(font.Name + ": " + tables.Length + " tables; 'A' is glyph " + gid + ", " + hmtx.GetAdvanceWidth(gid) + " of " + head.UnitsPerEm
                    + " units wide, its outline at 10 points " + outline.Contours.Count + " contours starting at " + outline.Contours[0].StartPoint.X + ", " + outline.Contours[0].StartPoint.Y);
            }
        }
    }
}
