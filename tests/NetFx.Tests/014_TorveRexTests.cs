using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using C1.TorveRex;
using C1.TorveRex.Reader;
using Xunit;

namespace NetFx.Tests
{
    // inside the namespace: the obfuscated reader's global PdfObject and PdfPage would otherwise be found first
    using PdfObject = C1.TorveRex.Reader.PdfObject;
    using PdfPage = C1.TorveRex.PdfPage;
    using Encoding = System.Text.Encoding;

    public class TorveRexTests
    {
        // saves the document and checks the file's syntax: header, every cross-reference entry pointing at its object, trailer
        static string Save(TorveRexDocument doc, out byte[] bytes)
        {
            var ms = new MemoryStream();
            doc.Save(ms);
            bytes = ms.ToArray();
            string pdf = Encoding.GetEncoding(28591).GetString(bytes);
            Assert.StartsWith("%PDF-1.4", pdf);
            Assert.EndsWith("%%EOF\r\n", pdf);
            int xref = int.Parse(Regex.Match(pdf, @"startxref\r\n(\d+)").Groups[1].Value);
            Assert.Equal("xref", pdf.Substring(xref, 4));
            var entries = Regex.Matches(pdf.Substring(xref), @"(\d{10}) 00000 n\r\n");
            Assert.Contains("/Size " + (entries.Count + 1), pdf);
            for (int i = 0; i < entries.Count; i++)
                Assert.Equal((i + 1) + " 0 obj", pdf.Substring(int.Parse(entries[i].Groups[1].Value), (i + 1).ToString().Length + 6));
            return pdf;
        }

        static string Obj(string pdf, int id)
        {
            int i = pdf.IndexOf("\n" + id + " 0 obj");
            return pdf.Substring(i + 1, pdf.IndexOf("endobj", i) - i - 1);
        }

        static byte[] Stream(string pdf, byte[] bytes, int id)
        {
            string obj = Obj(pdf, id);
            int len = int.Parse(Regex.Match(obj, @"/Length (\d+)").Groups[1].Value);
            int start = pdf.IndexOf("stream\r\n", pdf.IndexOf("\n" + id + " 0 obj")) + 8;
            Assert.Equal("\r\nendstream", pdf.Substring(start + len, 11));
            var data = new byte[len];
            Array.Copy(bytes, start, data, 0, len);
            return data;
        }

        static byte[] Inflate(byte[] z)
        {
            Assert.Equal(0x78, z[0]);
            Assert.Equal(0, ((z[0] << 8) | z[1]) % 31);
            var outp = new MemoryStream();
            using (var d = new DeflateStream(new MemoryStream(z, 2, z.Length - 6), CompressionMode.Decompress))
                d.CopyTo(outp);
            byte[] data = outp.ToArray();
            uint a = 1, b = 0;
            foreach (byte x in data) { a = (a + x) % 65521; b = (b + a) % 65521; }
            Assert.Equal((b << 16) | a, (uint)(z[z.Length - 4] << 24 | z[z.Length - 3] << 16 | z[z.Length - 2] << 8 | z[z.Length - 1]));
            return data;
        }

        static TorveRexDocument NewDoc(out PdfPage page)
        {
            var doc = new TorveRexDocument();
            page = new PdfPage(doc);
            doc._pages.Add(page);
            return doc;
        }

        [Fact]
        public void TranslucentImageIsDeflatedWithSoftMaskAndColorKey()
        {
            var doc = NewDoc(out PdfPage page);
            var bmp = new Bitmap(4, 3, PixelFormat.Format32bppArgb);
            for (int y = 0; y < 3; y++)
                for (int x = 0; x < 4; x++)
                    bmp.SetPixel(x, y, Color.FromArgb(100, 11, 22, 33));
            bmp.SetPixel(3, 2, Color.FromArgb(0, 0, 0, 0));
            doc._images.Add(new PdfImage(bmp));
            string pdf = Save(doc, out byte[] bytes);

            // object 1: the alpha mask, object 2: the image, which the page lists as /I0
            Assert.Contains("/ColorSpace /DeviceGray", Obj(pdf, 1));
            string img = Obj(pdf, 2);
            Assert.Contains("/SMask 1 0 R", img);
            Assert.Contains("/Mask [254 254 254 254 254 254]", img);
            Assert.Contains("/Filter /FlateDecode", img);
            Assert.Matches(@"/XObject << /I0 2 0 R >>", Obj(pdf, 3));
            byte[] alpha = Inflate(Stream(pdf, bytes, 1));
            Assert.Equal(12, alpha.Length);
            Assert.Equal(100, alpha[0]);
            Assert.Equal(0, alpha[11]);
            byte[] rgb = Inflate(Stream(pdf, bytes, 2));
            Assert.Equal(36, rgb.Length);
            Assert.Equal(new byte[] { 10, 20, 35 }, new[] { rgb[0], rgb[1], rgb[2] });
            Assert.Equal(new byte[] { 254, 254, 254 }, new[] { rgb[33], rgb[34], rgb[35] });
            Assert.Contains("/Type /Catalog", pdf);
        }

        // a translucent 1000x1000 picture at Low quality (a budget of 490000 pixels) is scaled to 700x700, not 490x490
        [Fact]
        public void ImageOverTheQualityBudgetKeepsThatManyPixels()
        {
            var doc = NewDoc(out PdfPage page);
            doc.ImageQuality = C1.TorveRex.ImageQualityEnum.Low;
            var bmp = new Bitmap(1000, 1000, PixelFormat.Format32bppArgb);
            bmp.SetPixel(0, 0, Color.FromArgb(100, 11, 22, 33));
            doc._images.Add(new PdfImage(bmp));
            string pdf = Save(doc, out byte[] bytes);

            Assert.Contains("/Width 700", Obj(pdf, 2));
            Assert.Contains("/Height 700", Obj(pdf, 2));
        }

        [Fact]
        public void ImagesUncompressedAndOpaqueAsJpeg()
        {
            var doc = NewDoc(out PdfPage page);
            doc.Compression = CompressionEnum.None;
            var bmp = new Bitmap(2, 2, PixelFormat.Format32bppArgb);
            bmp.SetPixel(0, 0, Color.FromArgb(0, 0, 0, 0));
            doc._images.Add(new PdfImage(bmp));
            doc._images.Add(new PdfImage(new Bitmap(5, 5, PixelFormat.Format24bppRgb)));
            string pdf = Save(doc, out byte[] bytes);

            Assert.DoesNotContain("/Filter", Obj(pdf, 1));
            Assert.Equal(12, Stream(pdf, bytes, 1).Length);
            Assert.Contains("/Filter /DCTDecode", Obj(pdf, 2));
            byte[] jpg = Stream(pdf, bytes, 2);
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, new[] { jpg[0], jpg[1] });
            Assert.Contains("/I0 1 0 R /I1 2 0 R", pdf);
        }

        [Fact]
        public void GraphicsStatesWriteOnlyTheirNonDefaultAlpha()
        {
            var doc = NewDoc(out PdfPage page);
            doc._graphicsStates.Add(new PdfGraphicsState { BlendMode = BlendMode.Multiply, ForeOpacity = 30 });
            doc._graphicsStates.Add(new PdfGraphicsState());
            doc._graphicsStates.Add(new PdfGraphicsState { BackOpacity = 150, _used = false });
            string pdf = Save(doc, out byte[] bytes);

            string gs = Obj(pdf, 1);
            Assert.Contains("/BM /Multiply", gs);
            Assert.Contains("/CA 0.70", gs);
            Assert.DoesNotContain("/ca", gs);
            Assert.Contains("/ca 1.00", Obj(pdf, 2));
            Assert.Contains("/CA 1.00", Obj(pdf, 2));
            Assert.Contains("/ExtGState <</GS0 1 0 R/GS1 2 0 R>>", Obj(pdf, 3));

            doc._conformanceLevel = PdfAConformanceLevel.PdfA1b;
            pdf = Save(doc, out bytes);
            Assert.Contains("/ca 1.00", Obj(pdf, 1));
        }

        [Fact]
        public void BookmarksFormOutlineTree()
        {
            var doc = NewDoc(out PdfPage page);
            doc._bookmarks.Add(new PdfBookmark("Chapter (1)", 0, page, 700));
            doc._bookmarks.Add(new PdfBookmark("Section", 1, page, 500));
            doc._bookmarks.Add(new PdfBookmark("Chapter 2", 0, page, 300));
            doc._bookmarks.Add(new PdfBookmark("Elsewhere", 0, new PdfPage(doc), 300));
            string pdf = Save(doc, out byte[] bytes);

            // 1 page, 2 page tree, 3 outlines, 4..6 bookmarks, 7 catalog
            Assert.Contains("/Outlines 3 0 R", Obj(pdf, 7));
            string outlines = Obj(pdf, 3);
            Assert.Contains("/First 4 0 R", outlines);
            Assert.Contains("/Last 6 0 R", outlines);
            Assert.Contains("/Count 3", outlines);
            string first = Obj(pdf, 4);
            Assert.Contains("/Title (Chapter \\(1\\))", first);
            Assert.Contains("/Dest [ 1 0 R /XYZ null 700 null ]", first);
            Assert.Contains("/First 5 0 R", first);
            Assert.Contains("/Next 6 0 R", first);
            Assert.Contains("/Count 1", first);
            Assert.Contains("/Parent 4 0 R", Obj(pdf, 5));
            Assert.Contains("/Prev 4 0 R", Obj(pdf, 6));
            Assert.DoesNotContain("Elsewhere", pdf);
        }

        // Last is the last direct child, also when that child has children of its own
        [Fact]
        public void BookmarksLastIsTheLastDirectChild()
        {
            var doc = NewDoc(out PdfPage page);
            doc._bookmarks.Add(new PdfBookmark("Chapter", 0, page, 700));
            doc._bookmarks.Add(new PdfBookmark("Section 1", 1, page, 600));
            doc._bookmarks.Add(new PdfBookmark("Section 2", 1, page, 500));
            doc._bookmarks.Add(new PdfBookmark("Part", 2, page, 400));
            string pdf = Save(doc, out byte[] bytes);

            // 1 page, 2 page tree, 3 outlines, 4..7 bookmarks
            Assert.Contains("/Last 6 0 R", Obj(pdf, 4));
            Assert.Contains("/Last 7 0 R", Obj(pdf, 6));
        }

            static int U16(byte[] b, int at) => (b[at] << 8) | b[at + 1];
        static uint U32(byte[] b, int at) => (uint)(b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]);

        [Fact]
        public void NotesWithTheirAppearancesAndTheEmbeddedFontSubset()
        {
            var doc = NewDoc(out PdfPage page);
            doc.AddNote(new PdfTextNote { Contents = "Hi", Font = new Font("DejaVu Sans", 10f) }, new RectangleF(100, 600, 200, 50));
            doc.AddNote(new PdfSquareNote { Contents = "box", Thickness = 2, FillColor = Color.Red }, new RectangleF(100, 400, 80, 40));
            string pdf = Save(doc, out byte[] bytes);

            // 1..5 font file, descriptor, CID font, ToUnicode, Type0; 6 text note, 7 page's annotations, 8 popup, 9 view;
            // 10 square note, 11 popup, 12 view, 13 border; 14 page
            Assert.Contains("/Annots [6 0 R 8 0 R 10 0 R 11 0 R]", Obj(pdf, 14));
            Assert.Contains("[6 0 R 8 0 R 10 0 R 11 0 R]", Obj(pdf, 7));
            string note = Obj(pdf, 6);
            Assert.Contains("/Subtype /FreeText", note);
            Assert.Contains("/Contents (Hi)", note);
            Assert.Contains("/AP <</N 9 0 R>>", note);
            Assert.Contains("/Subtype /Popup", Obj(pdf, 8));
            Assert.Contains("/Font<</F14 5 0 R>>", Obj(pdf, 9));
            string square = Obj(pdf, 10);
            Assert.Contains("/BS 13 0 R", square);
            Assert.Contains("/IC [1 0 0]", square);
            Assert.Contains("/W 2", Obj(pdf, 13));
            Assert.Contains("1 0 0 rg", Encoding.ASCII.GetString(Inflate(Stream(pdf, bytes, 12))));

            Assert.Contains("/Encoding /Identity-H", Obj(pdf, 5));
            Assert.Matches(@"/FontName /[A-Z]{6}\+DejaVu#20Sans", Obj(pdf, 2));
            Assert.Contains("/FontFile2 1 0 R", Obj(pdf, 2));
            // the glyph ids the view shows map back to the text
            string view = Encoding.ASCII.GetString(Inflate(Stream(pdf, bytes, 9)));
            Assert.Contains("/F14 10 Tf", view);
            var shown = Regex.Matches(view, @"<([0-9A-F]{4})> Tj");
            string toUnicode = Encoding.ASCII.GetString(Inflate(Stream(pdf, bytes, 4)));
            Assert.Equal(2, shown.Count);
            Assert.Contains("<" + shown[0].Groups[1].Value + "> <0048>", toUnicode);
            Assert.Contains("<" + shown[1].Groups[1].Value + "> <0069>", toUnicode);

            // the subset: a valid sfnt whose glyf holds glyph 0 and the two glyphs shown, the others empty
            byte[] ttf = Inflate(Stream(pdf, bytes, 1));
            Assert.Contains("/Length1 " + ttf.Length, Obj(pdf, 1));
            var tables = new System.Collections.Generic.Dictionary<string, int>();
            for (int i = 0; i < U16(ttf, 4); i++)
                tables[Encoding.ASCII.GetString(ttf, 12 + 16 * i, 4)] = (int)U32(ttf, 12 + 16 * i + 8);
            uint sum = 0;
            for (int i = 0; i < ttf.Length; i += 4)
                sum = unchecked(sum + U32(ttf, i));
            Assert.Equal(0xB1B0AFBAu, sum);
            int loca = tables["loca"], glyphs = U16(ttf, tables["maxp"] + 4);
            var kept = new System.Collections.Generic.List<int>();
            for (int g = 0; g < glyphs; g++)
                if (U32(ttf, loca + 4 * g + 4) > U32(ttf, loca + 4 * g))
                    kept.Add(g);
            Assert.Equal(new[] { 0, Convert.ToInt32(shown[0].Groups[1].Value, 16), Convert.ToInt32(shown[1].Groups[1].Value, 16) }, kept.ToArray());
            int h = tables["glyf"] + (int)U32(ttf, loca + 4 * kept[1]);
            Assert.True(U16(ttf, h) < 0x8000 && U16(ttf, h + 6) > U16(ttf, h + 2)); // a simple glyph with a box
        }
    
        [Fact]
        public void FormFieldsWriteWidgetsTheirGroupAndTheForm()
        {
            var doc = NewDoc(out PdfPage page);
            doc.AddField(new PdfTextBox { Name = "name", Text = "Ann", Font = new Font("DejaVu Sans", 10f) }, new RectangleF(72, 700, 200, 20));
            doc.AddField(new PdfCheckBox { Name = "agree", Checked = true }, new RectangleF(72, 670, 14, 14));
            doc.AddField(new PdfRadioButton { Name = "size", Checked = true }, new RectangleF(72, 640, 14, 14));
            doc.AddField(new PdfRadioButton { Name = "size" }, new RectangleF(100, 640, 14, 14));
            var combo = new PdfComboBox { Name = "color" };
            combo.Items.AddRange(new[] { "Red", "Green" });
            combo.Text = "Green";
            doc.AddField(combo, new RectangleF(72, 600, 100, 20));
            var list = new PdfListBox { Name = "fruit" };
            list.Items.AddRange(new[] { "Apple", "Pear" });
            doc.AddField(list, new RectangleF(72, 520, 100, 60));
            var button = new PdfPushButton { Name = "top", Text = "Top" };
            button.Actions.Released.Add(new PdfPushButton.Action(ButtonAction.GotoPage, "1"));
            doc.AddField(button, new RectangleF(200, 520, 60, 20));
            string pdf = Save(doc, out byte[] bytes);

            int form = int.Parse(Regex.Match(pdf, @"/AcroForm (\d+) 0 R").Groups[1].Value);
            var fields = Regex.Matches(Obj(pdf, form), @"(\d+) 0 R");
            Assert.Equal(6, fields.Count);
            string Field(string name) => Obj(pdf, int.Parse(fields[Array.FindIndex(new[] { "name", "agree", "size", "color", "fruit" }, n => n == name)].Groups[1].Value));
            string text = Field("name");
            Assert.Contains("/FT /Tx", text);
            Assert.Contains("/T (name)", text);
            Assert.Contains("/V (Ann)", text);
            Assert.Contains("/Subtype /Widget", text);
            string check = Field("agree");
            Assert.Contains("/FT /Btn", check);
            Assert.Contains("/V /Yes", check);
            string group = Field("size");
            Assert.Contains("/Kids [", group);
            Assert.Contains("/FT /Btn", group);
            string comboObj = Field("color");
            Assert.Contains("/FT /Ch", comboObj);
            Assert.Contains("/Opt [[(1)(Red)][(2)(Green)]]", comboObj);
            Assert.Contains("/Ff 917504", comboObj); // combo, editable, sorted
            Assert.Contains("/FT /Ch", Field("fruit"));
            // the button's action goes to the page, written after the fields (their objects counted ahead)
            Assert.Contains("/D [" + page._objID + " 0 R/Fit]", Obj(pdf, int.Parse(fields[5].Groups[1].Value) + 2));
            Assert.Contains("/Type /Page\r\n", Obj(pdf, page._objID));
            // the page lists the six widgets and the radio group's second button
            Assert.Equal(7, Regex.Matches(Regex.Match(pdf, @"/Annots \[[^\]]*\]").Value, " 0 R").Count);
            // the text box draws its text in the embedded font subset
            Assert.Contains("/FontFile2", pdf);
        }

        // a radio group whose buttons show a check mark, not the circle: each kid of the group is one of its widgets
        [Fact]
        public void RadioGroupKidsAreItsWidgets()
        {
            var doc = NewDoc(out PdfPage page);
            doc.AddField(new PdfRadioButton { Name = "size", CheckmarkType = CheckmarkType.Check }, new RectangleF(72, 640, 14, 14));
            doc.AddField(new PdfRadioButton { Name = "size", CheckmarkType = CheckmarkType.Check }, new RectangleF(100, 640, 14, 14));
            doc.AddField(new PdfRadioButton { Name = "size", CheckmarkType = CheckmarkType.Check }, new RectangleF(128, 640, 14, 14));
            string pdf = Save(doc, out byte[] bytes);
            var kids = Regex.Matches(Regex.Match(pdf, @"/Kids \[[^\]]*\]").Value, @"(\d+) 0 R").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToArray();
            Assert.Equal(3, kids.Length);
            Assert.All(kids, id => Assert.Contains("/Subtype /Widget", Obj(pdf, id)));
        }

        [Fact]
        public void CheckedBoxShowsItsZapfDingbatsMark()
        {
            var doc = NewDoc(out PdfPage page);
            doc.AddField(new PdfCheckBox { Name = "agree", Checked = true }, new RectangleF(72, 670, 14, 14));
            string pdf = Save(doc, out byte[] bytes);
            // the /Yes appearance shows the mark's character as a string
            int on = int.Parse(Regex.Match(pdf, @"/N<</Yes (\d+) 0 R").Groups[1].Value);
            Assert.Contains("/ZaDb 12 Tf\r\n2 3 Td\r\n11.5 TL\r\n0 0 Td\r\n(4) Tj", Encoding.ASCII.GetString(Inflate(Stream(pdf, bytes, on))));
            // poppler draws it without a syntax error: dark pixels inside the box's border (rendered at 72 dpi)
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(file, bytes);
                var psi = new System.Diagnostics.ProcessStartInfo("pdftoppm", "-r 72 -gray -x 74 -y 110 -W 10 -H 10 \"" + file + "\"") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
                using (var p = System.Diagnostics.Process.Start(psi))
                {
                    var pgm = new MemoryStream();
                    p.StandardOutput.BaseStream.CopyTo(pgm);
                    Assert.Equal("", p.StandardError.ReadToEnd());
                    p.WaitForExit();
                    Assert.Contains(pgm.ToArray().Skip((int)pgm.Length - 100), b => b < 128);
                }
            }
            finally { File.Delete(file); }
        }
    
        [Fact]
        public void FontNotEmbeddedIsWinAnsiTrueTypeWithItsWidths()
        {
            var doc = NewDoc(out PdfPage page);
            doc.EmbedTrueTypeFonts = false;
            doc.AddNote(new PdfTextNote { Contents = "Hi", Font = new Font("DejaVu Sans", 10f, FontStyle.Bold) }, new RectangleF(100, 600, 200, 50));
            string pdf = Save(doc, out byte[] bytes);

            Assert.DoesNotContain("/FontFile2", pdf);
            string desc = Obj(pdf, 1), font = Obj(pdf, 2);
            Assert.Contains("/FontName /DejaVu#20Sans,Bold", desc);
            Assert.Contains("/Flags 32", desc);
            Assert.Contains("/StemV 144", desc);
            Assert.Contains("/Subtype /TrueType", font);
            Assert.Contains("/Encoding /WinAnsiEncoding", font);
            Assert.Contains("/FirstChar 32", font);
            string[] widths = Regex.Match(font, @"/Widths \[([^\]]*)\]").Groups[1].Value.Split(new[] { ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(224, widths.Length);
            Assert.True(int.Parse(widths['W' - 32]) > int.Parse(widths['i' - 32]));
        }

        static string Str(object v) => Encoding.GetEncoding(28591).GetString((byte[])v);

        [Fact]
        public void ReaderReadsTheSavedDocumentBack()
        {
            var doc = NewDoc(out PdfPage page);
            doc._bookmarks.Add(new PdfBookmark("Chapter (1)", 0, page, 700));
            doc._bookmarks.Add(new PdfBookmark("Section", 1, page, 500));
            doc.AddNote(new PdfTextNote { Contents = "Hi", Font = new Font("DejaVu Sans", 10f) }, new RectangleF(100, 600, 200, 50));
            doc.AddField(new PdfTextBox { Name = "name", Text = "Ann", Font = new Font("DejaVu Sans", 10f) }, new RectangleF(72, 700, 200, 20));
            Save(doc, out byte[] bytes);
            var parser = new PdfParser();
            parser.Parse(new MemoryStream(bytes));

            var pg = Assert.Single(parser.Pages);
            var note = pg.GetList("/Annots").Cast<PdfObject>().Single(a => a.GetString("/Subtype") == "/FreeText");
            Assert.Equal("Hi", Str(note.GetValue("/Contents")));
            string view = Encoding.ASCII.GetString(note.GetPdfObject("/AP").GetPdfObject("/N").GetStreamData());
            Assert.Contains(" Tf", view);
            Assert.Contains("> Tj", view);
            var root = (PdfObject)parser.Trailer["/Root"];
            var field = (PdfObject)root.GetPdfObject("/AcroForm").GetList("/Fields")[0];
            Assert.Equal("/Tx", field.GetString("/FT"));
            Assert.Equal("name", Str(field.GetValue("/T")));
            Assert.Equal("Ann", Str(field.GetValue("/V")));
            var first = root.GetPdfObject("/Outlines").GetPdfObject("/First");
            Assert.Equal("Chapter (1)", Str(first.GetValue("/Title")));
            Assert.Equal("Section", Str(first.GetPdfObject("/First").GetValue("/Title")));
            Assert.Same(pg, first.GetList("/Dest")[0]);
            // the embedded subset reads back inflated to its /Length1
            var fontFile = note.GetPdfObject("/AP").GetPdfObject("/N").GetPdfObject("/Resources").GetPdfObject("/Font").Dictionary.Values.Cast<PdfObject>().First()
                .GetList("/DescendantFonts").Cast<PdfObject>().First().GetPdfObject("/FontDescriptor").GetPdfObject("/FontFile2");
            Assert.Equal(fontFile.GetString("/Length1"), fontFile.GetStreamData().Length.ToString());

            // an update appended to the file replaces the first bookmark; the reader follows /Prev for the rest
            var pdf = Encoding.GetEncoding(28591).GetString(bytes);
            int at = bytes.Length, prev = int.Parse(Regex.Match(pdf, @"startxref\r\n(\d+)").Groups[1].Value);
            string obj = first.ID + " 0 obj\r\n<< /Title <FEFF0041> /Next 99 0 R >>\r\nendobj\r\n";
            string update = obj + "xref\r\n" + first.ID + " 1\r\n" + at.ToString("D10") + " 00000 n\r\ntrailer\r\n<< /Root " + root.ID
                + " 0 R /Prev " + prev + " >>\r\nstartxref\r\n" + (at + obj.Length) + "\r\n%%EOF\r\n";
            parser = new PdfParser();
            parser.Parse(new MemoryStream(bytes.Concat(Encoding.ASCII.GetBytes(update)).ToArray()));
            first = ((PdfObject)parser.Trailer["/Root"]).GetPdfObject("/Outlines").GetPdfObject("/First");
            Assert.Equal(new byte[] { 0xFE, 0xFF, 0, 0x41 }, first.GetValue("/Title"));
            Assert.Null(first.GetPdfObject("/Next").Content);
            Assert.Single(parser.Pages);
            Assert.Throws<PdfParserException>(() => new PdfParser().Parse(new MemoryStream(Encoding.ASCII.GetBytes("%PDF-1.4 no table"))));
        }

        // the text note's appearance of a saved document, read back: its font (Type0 over the embedded subset) and the glyph codes it shows
        static PdfObject SavedNoteView(string text, out byte[][] codes, bool embed = true)
        {
            var doc = NewDoc(out PdfPage page);
            doc.EmbedTrueTypeFonts = embed;
            doc.AddNote(new PdfTextNote { Contents = text, Font = new Font("DejaVu Sans", 10f) }, new RectangleF(100, 600, 200, 50));
            Save(doc, out byte[] bytes);
            var parser = new PdfParser();
            parser.Parse(new MemoryStream(bytes));
            var note = parser.Pages[0].GetList("/Annots").Cast<PdfObject>().Single(a => a.GetString("/Subtype") == "/FreeText");
            var view = note.GetPdfObject("/AP").GetPdfObject("/N");
            codes = Regex.Matches(Encoding.ASCII.GetString(view.GetStreamData()), @"<([0-9A-Fa-f]+)> ?Tj").Cast<Match>()
                .Select(m => Enumerable.Range(0, m.Groups[1].Value.Length / 2).Select(i => Convert.ToByte(m.Groups[1].Value.Substring(2 * i, 2), 16)).ToArray()).ToArray();
            return view;
        }

        [Fact]
        public void SavedTextReadsBackThroughToUnicodeAndTheEmbeddedFontProgram()
        {
            var view = SavedNoteView("Hi!", out byte[][] codes);
            var type0 = view.GetPdfObject("/Resources").GetPdfObject("/Font").Dictionary.Values.Cast<PdfObject>().Single();
            // the ToUnicode CMap gives the text back from the shown codes
            var cmap = C1.TorveRex.Reader.Font.AdobeCMap.Create(type0.GetPdfObject("/ToUnicode"));
            Assert.NotNull(cmap);
            string read = string.Concat(codes.Select(c => { Assert.True(cmap.TryGetUnicodeString(c, out string s)); return s; }));
            Assert.Equal("Hi!", read);
            Assert.False(cmap.TryGetUnicode(0xFFFF, out _));

            // the embedded subset is parsed: each shown glyph has its outline and advance width (per unit of size), an empty one none
            var file = type0.GetList("/DescendantFonts").Cast<PdfObject>().Single().GetPdfObject("/FontDescriptor").GetPdfObject("/FontFile2");
            var font = new C1.TorveRex.Reader.Font.OpenTypeSourceParser(file.GetStreamData());
            Assert.False(font.HasCFFData);
            Assert.Equal(2048, font.Head.UnitsPerEm);
            ushort h = (ushort)(codes[0][0] << 8 | codes[0][1]), i = (ushort)(codes[1][0] << 8 | codes[1][1]);
            var hOutline = font.GetGlyphOutlines(h, 10);
            Assert.Single(hOutline.Figures);
            var box = hOutline.Figures.SelectMany(f => new[] { f.StartPoint }.Concat(f.Segments.OfType<C1.TorveRex.Reader.Font.Shape.C1LineSegment>().Select(l => l.Point))).ToArray();
            // an H of size 10 stands on the baseline (y 0) and is about 7.3 high (y points down)
            Assert.Equal(0, box.Max(p => p.Y), 1);
            Assert.InRange(box.Min(p => p.Y), -7.5, -7);
            Assert.InRange(font.GetAdvancedWidth(h), 0.7, 0.8);
            Assert.InRange(font.GetAdvancedWidth(i), 0.25, 0.3);
            Assert.True(font.GetGlyphOutlines(i, 10).Figures.Count == 2); // the i's stem and dot
            Assert.Empty(font.GetGlyphOutlines(3, 10).Figures);           // a glyph the subset left empty
        }

        [Fact]
        public void CffProgramGivesGlyphNamesWidthsAndOutlinesThroughItsSubroutines()
        {
            // a CFF font of two glyphs (.notdef and A): header, Name, Top DICT, String and Global Subr INDEXes, charset,
            // CharStrings, Private DICT (default width 500, nominal 600) and a local subroutine drawing two lines
            byte[] Int(int v) => new byte[] { 29, (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
            var cff = new System.Collections.Generic.List<byte> { 1, 0, 4, 1, 0, 1, 1, 1, 2, (byte)'T' };
            var top = Int(42).Concat(new byte[] { 15 }).Concat(Int(45)).Concat(new byte[] { 17 }).Concat(Int(18)).Concat(Int(59)).Concat(new byte[] { 18 }).ToArray();
            cff.AddRange(new byte[] { 0, 1, 1, 1, (byte)(1 + top.Length) }); cff.AddRange(top);
            cff.AddRange(new byte[] { 0, 0, 0, 0 });                 // no strings, no global subroutines
            cff.AddRange(new byte[] { 0, 0, 34 });                   // charset format 0: glyph 1 is SID 34, "A"
            // glyph 1: width -50 (550), 10 20 rmoveto, -107 callsubr (local subroutine 0), endchar
            cff.AddRange(new byte[] { 0, 2, 1, 1, 2, 9, 14, 139 - 50, 139 + 10, 139 + 20, 21, 32, 10, 14 });
            cff.AddRange(Int(500).Concat(new byte[] { 20 }).Concat(Int(600)).Concat(new byte[] { 21 }).Concat(Int(18)).Concat(new byte[] { 19 }));
            // the subroutine: 200 0 rlineto 0 300 rlineto return
            cff.AddRange(new byte[] { 0, 1, 1, 1, 10, 247, 92, 139, 5, 139, 247, 192, 5, 11 });
            Assert.Equal(91, cff.Count);

            var font = new C1.TorveRex.Reader.Font.CFFTypeSourceParser(cff.ToArray());
            Assert.False(font.UsesCIDFontOperators);
            Assert.Equal(1, font.GetGlyphId("A"));
            Assert.Equal(0, font.GetGlyphId("B"));
            Assert.Equal("A", font.GetGlyphName(1));
            Assert.Equal(0.55, font.GetAdvancedWidth(1), 3);
            Assert.Equal(0.5, font.GetAdvancedWidth(0), 3);
            var figure = Assert.Single(font.GetGlyphOutlines(1, 10).Figures);
            Assert.Equal(10, figure.StartPoint.X, 6);
            Assert.Equal(20, figure.StartPoint.Y, 6);
            var ends = figure.Segments.Cast<C1.TorveRex.Reader.Font.Shape.C1LineSegment>().Select(l => l.Point).ToArray();
            Assert.Equal(new[] { 210.0, 210.0 }, ends.Select(e => Math.Round(e.X, 6)));
            Assert.Equal(new[] { 20.0, 320.0 }, ends.Select(e => Math.Round(e.Y, 6)));
            Assert.Empty(font.GetGlyphOutlines(0, 10).Figures);
        }

        [Fact]
        public void CffGlyphOfA2048UnitEmHasTheSizeOfTheSameGlyphOfA1000UnitEm()
        {
            // a CFF font of one glyph, 0 0 rmoveto, a line of w along x and one of h up, under the Top DICT's FontMatrix
            // (none: 1000 units an em); no charset, no Private DICT
            byte[] Cff(byte[] fontMatrix, byte[] w, byte[] h)
            {
                var glyph = new byte[] { 139, 139, 21 }.Concat(w).Concat(new byte[] { 139, 5, 139 }).Concat(h).Concat(new byte[] { 5, 14 }).ToArray();
                var top = fontMatrix.Concat(new byte[] { 29, 0, 0, 0, (byte)(25 + fontMatrix.Length), 17 }).ToArray();
                return new byte[] { 1, 0, 4, 1, 0, 1, 1, 1, 2, (byte)'T', 0, 1, 1, 1, (byte)(1 + top.Length) }.Concat(top)
                    .Concat(new byte[] { 0, 0, 0, 0, 0, 1, 1, 1, (byte)(1 + glyph.Length) }).Concat(glyph).ToArray();
            }
            // 0.00048828125 (1/2048) as a DICT real
            var unit = new byte[] { 30, 0x0a, 0x00, 0x04, 0x88, 0x28, 0x12, 0x5f };
            var matrix = unit.Concat(new byte[] { 139, 139 }).Concat(unit).Concat(new byte[] { 139, 139, 12, 7 }).ToArray();
            // 250 by 500 in 1000 units, 512 by 1024 in 2048
            var em1000 = new CffFont(Cff(new byte[0], new byte[] { 247, 142 }, new byte[] { 248, 136 })).GetGlyphOutline(0, 10);
            var em2048 = new CffFont(Cff(matrix, new byte[] { 248, 148 }, new byte[] { 250, 148 })).GetGlyphOutline(0, 10);
            C1.Win.Interop.Point[] Points(GlyphOutline o) => o.Contours.Cast<GlyphContour>()
                .SelectMany(c => new[] { c.StartPoint }.Concat(c.Segments.OfType<PointSegment>().Select(p => p.Point))).ToArray();
            // at size 10 both are 2.5 wide and 5 high, y down
            Assert.Equal(new[] { 0.0, 2.5, 2.5 }, Points(em1000).Select(p => Math.Round(p.X, 6)));
            Assert.Equal(new[] { 0.0, 0.0, -5.0 }, Points(em1000).Select(p => Math.Round(p.Y, 6)));
            Assert.Equal(Points(em1000).Select(p => Math.Round(p.X, 6)), Points(em2048).Select(p => Math.Round(p.X, 6)));
            Assert.Equal(Points(em1000).Select(p => Math.Round(p.Y, 6)), Points(em2048).Select(p => Math.Round(p.Y, 6)));
        }

        [Fact]
        public void SavedWidgetsReadBackAsTheirFields()
        {
            var doc = NewDoc(out PdfPage page);
            doc.AddField(new PdfTextBox { Name = "name", Text = "Ann", Font = new Font("DejaVu Sans", 10f) }, new RectangleF(72, 700, 200, 20));
            doc.AddField(new PdfRadioButton { Name = "size", Checked = true }, new RectangleF(72, 640, 14, 14));
            doc.AddField(new PdfRadioButton { Name = "size" }, new RectangleF(100, 640, 14, 14));
            Save(doc, out byte[] bytes);
            var parser = new PdfParser();
            parser.Parse(new MemoryStream(bytes));
            var widgets = parser.Pages[0].GetList("/Annots").Cast<PdfObject>().Select(a => a.Dictionary).Where(AnnotationHelper.IsWiget).ToArray();
            Assert.Equal(3, widgets.Length);
            var text = widgets.Single(w => AnnotationHelper.GetFieldType(w) == "/Tx");
            Assert.Equal("name", AnnotationHelper.GetFieldFullName(text));
            var radios = widgets.Where(w => AnnotationHelper.GetFieldType(w) == "/Btn").ToArray();
            Assert.Equal(2, radios.Length);
            // the radio buttons' flags and name come from their field, the parent of the widgets
            Assert.All(radios, r => Assert.NotNull(AnnotationHelper.GetParent(r)));
            Assert.All(radios, r => Assert.Equal("size", AnnotationHelper.GetFieldFullName(r)));
            Assert.True(AnnotationHelper.ParseFfCore(AnnotationHelper.GetFf(radios[0]), 16));    // Radio
            Assert.False(AnnotationHelper.ParseFfCore(AnnotationHelper.GetFf(text), 16));
            var rect = AnnotationHelper.GetRect(radios[1]);
            Assert.Equal(14, rect.Width, 3);
            Assert.Equal(14, rect.Height, 3);
            Assert.True(rect.X > AnnotationHelper.GetRect(radios[0]).X);
        }

        // the widget of a field under a named parent: its full name is the parent's and its own, joined by a period,
        // and its own flags count when the parent has none
        [Fact]
        public void ChildFieldNameAndFlagsReadWithItsParent()
        {
            var parser = new PdfParser();
            parser.Parse(new MemoryStream(HandPdf(
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 200] /Annots [5 0 R] >>",
                "<< /FT /Tx /T (address) /Kids [5 0 R] >>",
                "<< /Type /Annot /Subtype /Widget /Parent 4 0 R /T (street) /Ff 4096 /Rect [10 10 110 30] >>")));
            var widget = ((PdfObject)parser.Pages[0].GetList("/Annots")[0]).Dictionary;
            Assert.Equal("address.street", AnnotationHelper.GetFieldFullName(widget));
            Assert.True(AnnotationHelper.ParseFfCore(AnnotationHelper.GetFf(widget), 13));    // Multiline
        }

        [Fact]
        public void SimpleFontEncodingTakesItsBaseEncodingAndDifferences()
        {
            // a Type 1 font in MacRomanEncoding whose /Differences give codes 65 and 66 other glyphs
            var font = new PdfObject
            {
                Content = new System.Collections.Generic.Dictionary<string, object>
                {
                    { "/Subtype", "/Type1" }, { "/BaseFont", "/Helvetica" },
                    { "/Encoding", new System.Collections.Generic.Dictionary<string, object>
                        { { "/BaseEncoding", "/MacRomanEncoding" }, { "/Differences", new System.Collections.Generic.List<object> { "65", "/Euro", "/bullet" } } } },
                },
            };
            var parser = new PdfParser();
            Assert.Equal("\u00E9\u20AC\u2022C", parser.DecodeString(new byte[] { 0x8E, 65, 66, 67 }, font));
            var encoding = parser.GetPdfEncoding(font);
            Assert.Same(encoding, parser.GetPdfEncoding(font));
            Assert.Equal("Euro", encoding.GetName(65));
            Assert.Equal("eacute", encoding.GetName(0x8E));
            Assert.Equal("/MacRomanEncoding", encoding.nameFontEncoding);
            Assert.Equal("bullet", encoding.Differences[66]);
        }

        [Fact]
        public void TextStateReadsShownStringsInTheirFont()
        {
            // the embedded font: Type0 over the subset, Identity-H with its ToUnicode map
            var view = SavedNoteView("Hi!", out byte[][] codes);
            string fontId = Regex.Match(Encoding.ASCII.GetString(view.GetStreamData()), @"(/F\d+) [\d.]+ Tf").Groups[1].Value;
            var ts = new TextState();
            ts.SetTextFontAndSize(10, fontId, view, true);
            Assert.Equal("Hi!", string.Concat(codes.Select(c => ts.GetString(c))));
            Assert.Equal("/Type0", ts.CurrentFontObject.Subtype);
            Assert.Equal("DejaVu Sans", ts.CurrentFontObject.FontFamily);
            Assert.NotNull(ts.CurrentFontObject.EmbeddedFont);
            var font = ts.CurrentPdfFont;
            Assert.NotNull(font);
            // the glyph's width from the embedded program, in units of the font size
            var ch = new CharObjectT('H', new ushort[] { 'H' }) { GlyphIndex = (ushort)(codes[0][0] << 8 | codes[0][1]) };
            Assert.InRange(font.GetAdvancedWidth(ch), 0.7, 0.8);
            // the same font again is the same record
            var again = new TextState();
            again.SetTextFontAndSize(12, fontId, view, false);
            Assert.Same(ts.CurrentFontObject, again.CurrentFontObject);

            // a font not embedded: a TrueType font in WinAnsiEncoding, with its widths from FirstChar on
            view = SavedNoteView("Hé", out codes, false);
            fontId = Regex.Match(Encoding.ASCII.GetString(view.GetStreamData()), @"(/F\d+) [\d.]+ Tf").Groups[1].Value;
            ts = new TextState();
            ts.SetTextFontAndSize(10, fontId, view, true);
            Assert.Null(ts.CurrentFontObject.EmbeddedFont);
            Assert.Equal(32, ts.CurrentWidth.FirstIndex);
            Assert.True(ts.CurrentWidth.DicCharIndexWidth['W'] > ts.CurrentWidth.DicCharIndexWidth['i']);
            Assert.Equal("Hé", ts.GetString(new byte[] { (byte)'H', 0xE9 }));
            Assert.Equal("\u20AC\u2019", ts.GetString(new byte[] { 0x80, 0x92 }));   // Windows-1252's high codes
            // the standard encodings name the codes, the glyph list gives the names' characters
            Assert.Equal("eacute", PredefinedEncoding.WinAnsiEncoding.GetNames()[0xE9]);
            Assert.Equal("quoteright", PredefinedEncoding.StandardEncoding.GetNames()[0x27]);
            Assert.Equal(0xCA, PredefinedEncoding.StandardMacEncoding.GetCharId("nonbreakingspace"));
            Assert.True(AdobeGlyphList.TryGetCharByName("Euro", out char euro) && euro == '\u20AC');
        }

        // one character of a line: each 6 wide, 10 high, at x on the line whose top is y
        static CharObject Ch(char c, double x, double y)
        {
            var ch = new CharObjectT(c, new ushort[] { c });
            ch.BoundingRect = new C1.Win.Interop.Rect(x, y, 6, 10);
            return ch;
        }

        static CharObject[] Run(string text, double x, double y)
        {
            return text.Select((c, i) => Ch(c, x + 6 * i, y)).ToArray();
        }

        [Fact]
        public void TextPageJoinsCharactersIntoLinesAndWords()
        {
            var page = new PdfTextPage();
            page.Add(Run("Hello world.", 0, 100));
            // a new line (its box lies below), then a gap of 10 between "Next" and "Line": a space is put in
            page.Add(Run("Next", 0, 130).Concat(Run("Line", 34, 130)));
            page.Finish();
            Assert.Equal("Hello world. Next Line", page.Text);
            Assert.Equal(2, page.Lines.Count);
            // the line break takes one index, the inserted space another
            Assert.Equal(13, page.Lines[1].FirstIndex);
            Assert.Equal(" ", page.CharObjects[17].UnicodeString);
            Assert.Equal("L", page.CharObjects[18].UnicodeString);
            // words split at blanks and where punctuation begins
            Assert.Equal("world", page.GetWordFromPosition(new C1.Win.Interop.Point(40, 105)).ToString());
            Assert.Equal(".", page.GetWordFromPosition(new C1.Win.Interop.Point(68, 105)).ToString());
            Assert.Null(page.GetWordFromPosition(new C1.Win.Interop.Point(33, 105)));
            // a point's index: the left half of a character gives its own index, the right half the next
            Assert.Equal(1, page.GetIndexFromPage(new C1.Win.Interop.Point(7, 105)));
            Assert.Equal(2, page.GetIndexFromPage(new C1.Win.Interop.Point(10, 105)));
            Assert.Equal(14, page.GetIndexFromPage(new C1.Win.Interop.Point(4, 135)));
            // a point off every line goes to the nearest one
            Assert.Equal(13, page.GetIndexFromPage(new C1.Win.Interop.Point(0, 200)));
            // once finished, more characters are ignored
            page.Add(Run("x", 0, 160));
            Assert.Equal(21, page.CharObjects.Count);
        }

        [Fact]
        public void HtmlTextIsLaidOutToTheWidthInPoints()
        {
            var html = new PdfHtml();
            using (var font = new Font("Arial", 10))
            {
                string text = "<b>Hello</b> world, this is <i>HTML</i> text that wraps within the width it is given";
                html.Layout(text, font, Brushes.Black, 600);
                float oneLine = html.Height;
                Assert.True(oneLine > 0);
                html.Layout(text, font, Brushes.Black, 100);
                // the width is kept in pixels at 96 dpi: 100 points are 133 pixels
                Assert.Equal(133, html.Width);
                Assert.True(html.Height > 2 * oneLine, oneLine + " " + html.Height);
                // a slice of 30 points (40 pixels) ends above the line it would cut through
                using (var img = html.GetImage(new RectangleF(0, 0, 100, 30), 0, out int bottom))
                {
                    Assert.NotNull(img);
                    Assert.True(bottom > 0 && bottom < 40, bottom.ToString());
                }
            }
        }

        // a page's slice of HTML text that would cut a line ends above it: its picture ends there too, so the cut line
        // is drawn on the next slice only
        [Fact]
        public void HtmlSlicePictureEndsAboveTheLineItWouldCut()
        {
            var html = new PdfHtml();
            using (var font = new Font("DejaVu Sans", 10f))
            {
                html.Layout("Sample document, written and read back", font, Brushes.Black, 100);
                using (var img = html.GetImage(new RectangleF(0, 0, 100, 15), 0, out int bottom))
                {
                    Assert.True(bottom > 0 && bottom < 20, bottom.ToString());
                    Assert.Equal(bottom, img.Height);
                }
            }
        }

        [Fact]
        public void GlyphOutlineIsMappedByItsMatrix()
        {
            var figure = new C1.TorveRex.Reader.Font.Shape.C1PathFigure { StartPoint = new C1.Win.Interop.Point(1, 2) };
            figure.Segments.Add(new C1.TorveRex.Reader.Font.Shape.C1QuadraticBezierSegment
                { Point1 = new C1.Win.Interop.Point(3, 4), Point2 = new C1.Win.Interop.Point(5, 0) });
            var geometry = new C1.TorveRex.Reader.Font.Shape.C1PathGeometry();
            geometry.Figures.Add(figure);
            var m = new C1.TorveRex.Reader.Font.C1Matrix(2, 0, 0, 2, 10, 20);
            geometry.SetTransforMatrix(m);
            Assert.Equal(new C1.Win.Interop.Point(12, 24), figure.StartPoint);
            var q = (C1.TorveRex.Reader.Font.Shape.C1QuadraticBezierSegment)figure.Segments[0];
            Assert.Equal(new C1.Win.Interop.Point(16, 28), q.Point1);
            Assert.Equal(new C1.Win.Interop.Point(20, 20), q.Point2);
            // the inverse maps back; a singular matrix has none
            Assert.True(m.Invert());
            Assert.Equal(new C1.Win.Interop.Point(1, 2), m.Transform(new C1.Win.Interop.Point(12, 24)));
            var flat = new C1.TorveRex.Reader.Font.C1Matrix(1, 2, 2, 4, 0, 0);
            Assert.False(flat.Invert());
            // setting a scale on the identity makes it a scaling, which maps points
            var s = C1.TorveRex.Reader.Font.C1Matrix.Identity;
            Assert.True(s.IsIdentity);
            s.M11 = 3;
            Assert.False(s.IsIdentity);
            Assert.Equal(new C1.Win.Interop.Point(3, 1), s.Transform(new C1.Win.Interop.Point(1, 1)));
            s.OffsetY = 5;
            Assert.Equal(new C1.Win.Interop.Point(3, 6), s.Transform(new C1.Win.Interop.Point(1, 1)));
        }

        // 014's font file records over a TrueType font's bytes: the table directory, then the table at its offset
        static FontDataReader OpenFont(out TableRecord[] tables)
        {
            var reader = new FontDataReader(File.ReadAllBytes("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf"));
            var header = new SfntHeader();
            header.Read(reader);
            Assert.False(header.HasOttoSignature);
            tables = new TableRecord[header.TableCount];
            for (int i = 0; i < tables.Length; i++)
            {
                tables[i] = new TableRecord();
                tables[i].Read(reader);
            }
            return reader;
        }

        static T ReadTable<T>(FontDataReader reader, TableRecord[] tables, string tag, T table) where T : BinaryRecord
        {
            reader.Position = tables.Single(t => t.Tag == tag).Offset;
            table.Read(reader);
            return table;
        }

        [Fact]
        public void FontCmapMapsCharactersToGlyphsThroughItsSubtables()
        {
            var reader = OpenFont(out var tables);
            Assert.Equal(20, tables.Length);
            var record = tables.Single(t => t.Tag == "cmap");
            var cmap = ReadTable(reader, tables, "cmap", new SfntFont(record));
            Assert.Equal(5, cmap.EncodingRecords.Length);
            var unicode = cmap.FindSubtable(CmapPlatform.Microsoft, 1);       // format 4
            Assert.Equal(36, unicode.GetGlyphIndex('A'));                      // a segment of idDelta
            Assert.Equal(5042, unicode.GetGlyphIndex('\uFB01'));               // a segment of glyphIdArray (idRangeOffset)
            Assert.Equal(2948, unicode.GetGlyphIndex('\u20AC'));
            Assert.Equal(36, cmap.FindSubtable(CmapPlatform.Macintosh, 0).GetGlyphIndex('A'));   // format 6
            Assert.Null(cmap.FindSubtable(CmapPlatform.Microsoft, 10));       // format 12: not read
            Assert.Null(cmap.FindSubtable(CmapPlatform.Iso, 0));              // no such record
        }

        [Fact]
        public void FontMetricsGiveAdvanceWidthsAndGlyphLocations()
        {
            var reader = OpenFont(out var tables);
            var head = ReadTable(reader, tables, "head", new OpenTypeFotnHeaderTable());
            Assert.Equal(2048, head.UnitsPerEm);
            var hhea = ReadTable(reader, tables, "hhea", new OpenTypeHorizontalHeaderTable());
            Assert.Equal(6238, hhea.NumberOfHMetrics);
            var hmtx = ReadTable(reader, tables, "hmtx", new OpenTypeHoriMetricsTable { NumberOfHMetrics = hhea.NumberOfHMetrics, NumGlyphs = 6253 });
            Assert.Equal(1401, hmtx.GetAdvanceWidth(36));
            Assert.Equal(1508, hmtx.GetAdvanceWidth(6240));                   // past the long metrics: the last width
            var loca = ReadTable(reader, tables, "loca", new OpenTypeIndexToLocationTable { GlyphCount = 6253, IndexToLocFormat = head.IndexToLocFormat });
            Assert.Equal(5432, loca.GetGlyphOffset(36));                      // long offsets (format 1)
            Assert.Equal(-1, loca.GetGlyphOffset(3));                         // the space has no outline
            Assert.Equal(-1, loca.GetGlyphOffset(6254));                      // past the last glyph
        }

        [Fact]
        public void GlyphOutlineIsReadFromTheGlyfTableInPointsAndMoved()
        {
            var reader = OpenFont(out var tables);
            var head = ReadTable(reader, tables, "head", new OpenTypeFotnHeaderTable());
            var loca = ReadTable(reader, tables, "loca", new OpenTypeIndexToLocationTable { GlyphCount = 6253, IndexToLocFormat = head.IndexToLocFormat });
            var glyf = new OpenTypeGlyphTable(loca, tables.Single(t => t.Tag == "glyf"), reader);
            Assert.Null(glyf.GetGlyph(3));                                     // the space: no outline
            // 'A' at 1024 pt of a 2048-unit em: two closed contours of on-curve points, in points with y up turned down
            var outline = glyf.GetGlyph(36).GetTransformedOutline(1024, head.UnitsPerEm, C1.TorveRex.Reader.Font.Shape.C1FillRule.Nonzero);
            Assert.Equal(C1.TorveRex.Reader.Font.Shape.C1FillRule.Nonzero, outline.FillRule);
            Assert.Equal(2, outline.Contours.Count);
            Assert.Equal(new[] { 350.0, -647.0 }, new[] { outline.Contours[0].StartPoint.X, outline.Contours[0].StartPoint.Y });
            var ends = outline.Contours[0].Segments.Cast<PointSegment>().Select(x => x.Point).ToArray();
            Assert.Equal(new[] { 213.0, 487.5 }, ends.Select(e => e.X));
            Assert.Equal(new[] { -275.5, -275.5 }, ends.Select(e => e.Y));
            Assert.Equal(7, outline.Contours[1].Segments.Count);
            Assert.True(outline.Contours.All(c => c.IsClosed));
            // moved by 10, 20: each start point and segment end moves
            outline.ApplyTransform(new PdfMatrix(1, 0, 0, 1, 10, 20));
            Assert.Equal(360.0, outline.Contours[0].StartPoint.X);
            Assert.Equal(-627.0, outline.Contours[0].StartPoint.Y);
            Assert.Equal(223.0, ((PointSegment)outline.Contours[0].Segments[0]).Point.X);
            // the same glyph at half the size: a new outline, half as far
            var half = glyf.GetGlyph(36).GetTransformedOutline(512, head.UnitsPerEm, C1.TorveRex.Reader.Font.Shape.C1FillRule.Nonzero);
            Assert.Equal(new[] { 175.0, -323.5 }, new[] { half.Contours[0].StartPoint.X, half.Contours[0].StartPoint.Y });
        }

        [Fact]
        public void DictNumberAfterByte255IsA16Dot16FixedValue()
        {
            Assert.Equal(1.5f, new FontDataReader(new byte[] { 0x00, 0x01, 0x80, 0x00 }).ReadDictNumber(255));
            Assert.Equal(-2f, new FontDataReader(new byte[] { 0xFF, 0xFE, 0x00, 0x00 }).ReadDictNumber(255));
        }

        // the embedded CFF font's dictionary reads the same 16.16 number, a zero fraction included
        [Fact]
        public void CffDictOperandAfterByte255IsA16Dot16FixedValue()
        {
            Assert.Equal(2.0, Convert.ToDouble(new C1.TorveRex.Reader.Font.FontSourceReader(new byte[] { 0x00, 0x02, 0x00, 0x00 }).GetOperand(255, true)));
            Assert.Equal(-1.5, Convert.ToDouble(new C1.TorveRex.Reader.Font.FontSourceReader(new byte[] { 0xFF, 0xFE, 0x80, 0x00 }).GetOperand(255, true)));
        }

        [Fact]
        public void FontProgramReadsItsTablesThroughTheFontFileRecords()
        {
            // the reader's font program: the cmap, head, hmtx, loca and glyf tables are the font file records, maxp, name and post its own
            var font = new C1.TorveRex.Reader.Font.OpenTypeSourceParser(File.ReadAllBytes("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf"));
            var unicode = font.Cmap.FindSubtable(CmapPlatform.Microsoft, 1);
            ushort a = unicode.GetGlyphIndex('A');
            Assert.Equal(36, a);
            Assert.Equal(6253, font.Maxp.NumGlyphs);
            Assert.Equal(a, font.Post.GetGlyphIdByName("A"));
            Assert.Equal(0, font.Post.GetGlyphIdByName("no-such-glyph"));
            Assert.Equal("DejaVu Sans", font.Name.GetName(1));
            Assert.Equal(1401.0 / 2048, font.GetAdvancedWidth(a), 6);
            // a composite glyph: 'A' and the accent above it, filled by the nonzero rule
            var plain = font.GetGlyphOutlines(a, 1000);
            var acute = font.GetGlyphOutlines(unicode.GetGlyphIndex('\u00C1'), 1000);
            Assert.Equal(plain.Figures.Count + 1, acute.Figures.Count);
            Assert.Equal(C1.TorveRex.Reader.Font.Shape.C1FillRule.Nonzero, acute.FillRule);
            Assert.True(acute.Figures.Last().StartPoint.Y < -750);             // the accent stands above the cap height
        }
            // a document of two pages (the first draws an image, the second is A4 landscape) with an outline and information
        static byte[] SavedBook(string password)
        {
            var doc = new TorveRexDocument();
            doc.DrawImage(new Bitmap(4, 4), new RectangleF(72, 72, 100, 100));
            doc.NewPage();
            doc.PageSize = new SizeF(842, 595);
            doc._bookmarks.Add(new PdfBookmark("Chapter (1)", 0, doc.Pages[0], 700));
            doc._bookmarks.Add(new PdfBookmark("Section", 1, doc.Pages[0], 500));
            doc._bookmarks.Add(new PdfBookmark("\u00c9t\u00e9 \u2013 2", 0, doc.Pages[1], 300));
            doc._info.Title = "Annual report";
            doc._info.Author = "Ann \u00c5berg";
            if (password != null)
                doc._security.Open(password);
            Save(doc, out byte[] bytes);
            return bytes;
        }

        [Fact]
        public void ObfuscatedReaderReadsPagesOutlineAndInfo()
        {
            var reader = new PdfDocument(new MemoryStream(SavedBook(null)));
            Assert.Equal(2, reader.Pages.Count);
            Assert.Equal(612, reader.Pages[0].MediaBox.Width);
            Assert.Equal(new SizeF(842, 595), reader.Pages[1].Size);
            Assert.Contains("/I0 Do", Encoding.ASCII.GetString(reader.Pages[0].GetContents()));
            Assert.Empty(reader.Pages[1].GetContents());
            Assert.Equal(new[] { "Chapter (1)", "\u00c9t\u00e9 \u2013 2" }, reader.Outlines.Select(o => o.Title));
            var first = reader.Outlines[0];
            Assert.Equal("Section", Assert.Single(first.Children).Title);
            Assert.Same(reader.Pages[0], first.Destination.Page);
            Assert.Equal("/XYZ", first.Destination.DestinationType);
            Assert.Equal(700, first.Destination.Top);
            Assert.Null(first.Destination.Left);
            Assert.Same(reader.Pages[1], reader.Outlines[1].Destination.Page);
            Assert.Equal("Annual report", reader.GetInfo("/Title"));
            Assert.Equal("Ann \u00c5berg", reader.GetInfo("/Author"));
            Assert.Null(reader.GetInfo("/Keywords"));
            Assert.Null(reader.Security);
        }

        [Fact]
        public void EncryptedDocumentOpensOnlyWithItsPassword()
        {
            byte[] bytes = SavedBook("secret");
            Assert.Throws<AppException>(() => new PdfDocument(new MemoryStream(bytes)));
            Assert.Throws<AppException>(() => new PdfDocument(new MemoryStream(bytes), "wrong"));
            var reader = new PdfDocument(new MemoryStream(bytes), "secret");
            Assert.NotNull(reader.Security);
            // strings and streams are decrypted with their object's key (the stream also inflated)
            Assert.Equal("Chapter (1)", reader.Outlines[0].Title);
            Assert.Equal("Ann \u00c5berg", reader.GetInfo("/Author"));
            Assert.Contains("/I0 Do", Encoding.ASCII.GetString(reader.Pages[0].GetContents()));
        }

        [Fact]
        public void StreamFiltersDecodeLzwAndAsciiHexAndRejectBadCodes()
        {
            // the PDF reference's LZW example (early change)
            byte[] lzw = { 0x80, 0x0B, 0x60, 0x50, 0x22, 0x0C, 0x0C, 0x85, 0x01 };
            Assert.Equal("-----A---B", Encoding.ASCII.GetString(StreamDecoder.DecodeStream(null, "/LZWDecode", null, lzw)));
            Assert.Equal("Hi!", Encoding.ASCII.GetString(StreamDecoder.DecodeAsciiHex(Encoding.ASCII.GetBytes("48 69 21>"))));
            Assert.Throws<AppException>(() => StreamDecoder.DecodeStream(null, "/LZWDecode", null, new byte[] { 0xFF, 0xFF }));
        }
            // a PDF of the given objects (numbered from 1, the first the catalog), with its cross-reference table
        static byte[] HandPdf(params string[] objects)
        {
            var sb = new StringBuilder("%PDF-1.4\n");
            var offsets = new System.Collections.Generic.List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(sb.Length);
                sb.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = sb.Length;
            sb.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (int o in offsets)
                sb.Append(o.ToString("D10")).Append(" 00000 n \n");
            sb.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.GetEncoding(28591).GetBytes(sb.ToString());
        }

        [Fact]
        public void Pdf15CrossReferenceStreamsAndObjectStreamsAreRead()
        {
            // a PDF 1.5 file as pdfTeX writes one: the dictionaries in an object stream, a cross-reference stream of
            // PNG rows (predictor 12: each row's bytes less the row above, after the filter byte 2); then an update
            // whose stream lists objects 7 and 9 (/Index) with no type field (/W [0 4 0]) and names the first (/Prev)
            var latin1 = Encoding.GetEncoding(28591);
            string Deflate(string s) => latin1.GetString(TorveRexDocumentBase.CompressData(latin1.GetBytes(s), CompressionEnum.Default));
            var pdf = new StringBuilder("%PDF-1.5\n");
            var at = new long[10];
            void Obj(int id, string dict, string data) => pdf.Append(id + " 0 obj\n" + dict + " /Length " + data.Length + " >>\nstream\n" + data + "\nendstream\nendobj\n");
            string Rows(int[] w, params long[][] rows)
            {
                var data = new StringBuilder();
                var above = new byte[w.Sum()];
                foreach (long[] r in rows)
                {
                    var row = Enumerable.Range(0, 3).SelectMany(k => Enumerable.Range(0, w[k]).Select(b => (byte)(r[k] >> 8 * (w[k] - 1 - b)))).ToArray();
                    data.Append('\u0002').Append(row.Select((x, i) => (char)(byte)(x - above[i])).ToArray());
                    above = row;
                }
                return Deflate(data.ToString());
            }
            at[1] = pdf.Length;
            Obj(1, "<<", "BT /F1 12 Tf 20 50 Td (Hello) Tj ET");
            string[] kept = { "<< /Type /Catalog /Pages 4 0 R >>", "<< /Type /Pages /Kids [5 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 4 0 R /MediaBox [0 0 200 100] /Contents 1 0 R /Resources << /Font << /F1 6 0 R >> >> >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>", "<< /Title (Old) >>" };
            string head = "", body = "";
            for (int i = 0; i < kept.Length; i++)
            {
                head += (3 + i) + " " + body.Length + " ";
                body += kept[i] + "\n";
            }
            at[2] = pdf.Length;
            Obj(2, "<< /Type /ObjStm /N 5 /First " + head.Length + " /Filter /FlateDecode", Deflate(head + body));
            at[8] = pdf.Length;
            Obj(8, "<< /Type /XRef /Size 9 /W [1 2 1] /Root 3 0 R /Info 7 0 R /Filter /FlateDecode /DecodeParms << /Predictor 12 /Columns 4 >>",
                Rows(new[] { 1, 2, 1 }, new long[] { 0, 0, 255 }, new long[] { 1, at[1], 0 }, new long[] { 1, at[2], 0 }, new long[] { 2, 2, 0 },
                    new long[] { 2, 2, 1 }, new long[] { 2, 2, 2 }, new long[] { 2, 2, 3 }, new long[] { 2, 2, 4 }, new long[] { 1, at[8], 0 }));
            at[7] = pdf.Length;
            pdf.Append("7 0 obj\n<< /Title (Streams) >>\nendobj\n");
            at[9] = pdf.Length;
            Obj(9, "<< /Type /XRef /Size 10 /Index [7 1 9 1] /W [0 4 0] /Prev " + at[8] + " /Root 3 0 R /Info 7 0 R /Filter /FlateDecode /DecodeParms << /Predictor 12 /Columns 4 >>",
                Rows(new[] { 0, 4, 0 }, new long[] { 0, at[7], 0 }, new long[] { 0, at[9], 0 }));
            pdf.Append("startxref\n" + at[9] + "\n%%EOF\n");
            byte[] bytes = latin1.GetBytes(pdf.ToString());

            // the reader's parser (example Pdf): the page tree from the object stream, the update's /Info
            var parser = new C1.TorveRex.Reader.PdfParser();
            parser.Parse(new MemoryStream(bytes));
            Assert.Equal("200", Assert.Single(parser.Pages).GetList("/MediaBox")[2]);
            Assert.Equal("Streams", Encoding.ASCII.GetString((byte[])((PdfObject)parser.Trailer["/Info"]).GetValue("/Title")));
            // the obfuscated reader (examples Pdf and FlexViewer): pages, information and the page's text through its font
            var reader = new PdfDocument(new MemoryStream(bytes));
            Assert.Equal(new SizeF(200, 100), Assert.Single(reader.Pages).Size);
            Assert.Equal("Streams", reader.GetInfo("/Title"));
            Assert.Equal("Hello", PdfTextPageBuilder.Build(reader.Pages[0]).Text);
        }

        [Fact]
        public void PageTreeInheritsBoxAndRotationAndSeparationInkConvertsThroughItsFunction()
        {
            var reader = new PdfDocument(new MemoryStream(HandPdf(
                "<< /Type /Catalog /Pages 2 0 R /Names << /Dests 6 0 R >> >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 /MediaBox [0 0 200 100] /Rotate -90 >>",
                "<< /Type /Page /Parent 2 0 R /Resources << /ColorSpace << /Red [/Separation /Red /DeviceCMYK 4 0 R] >> >> /Contents 5 0 R >>",
                "<< /FunctionType 2 /Domain [0 1] /Range [0 1 0 1 0 1 0 1] /C0 [0 0 0 0] /C1 [0 1 1 0] /N 1 >>",
                // run-length data: copy 2 bytes, then the end
                "<< /Length 99 /Filter /RunLengthDecode >>\nstream\n\u0001BT\u0080\nendstream",
                "<< /Names [(chap) [3 0 R /Fit] (top) [3 0 R /FitBH 50]] >>")));
            var page = Assert.Single(reader.Pages);
            Assert.Equal(270, page.Rotate);
            Assert.Equal(200, page.MediaBox.Width);
            Assert.Equal(new SizeF(100, 200), page.Size);
            // a wrong /Length: the data runs up to 'endstream'
            Assert.Equal("BT", Encoding.ASCII.GetString(page.GetContents()));
            var spaces = (System.Collections.Generic.Dictionary<string, object>)page.Resources["/ColorSpace"];
            var red = ColorSpace.FromPdfObject(spaces["/Red"]);
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), red.ToColorFromValues(new[] { 1.0 }).ToArgb());
            Assert.Equal(Color.White.ToArgb(), red.ToColorFromValues(new[] { 0.0 }).ToArgb());
            // a named destination of the catalog's name tree
            var dest = PdfDestination.Resolve(reader, Encoding.ASCII.GetBytes("chap"));
            Assert.Same(page, dest.Page);
            Assert.Equal("/Fit", dest.DestinationType);
            // /FitBH carries its top right after the type
            Assert.Equal(50, PdfDestination.Resolve(reader, Encoding.ASCII.GetBytes("top")).Top);
            Assert.Null(PdfDestination.Resolve(reader, Encoding.ASCII.GetBytes("none")));
        }

        [Fact]
        public void PostScriptFunctionProgramRunsOnTheCalculator()
        {
            var calc = new PostScriptCalculator.PostScriptExecutor();
            var program = new PostScriptCalculator.PostScriptParser(new PostScriptCalculator.CharacterSource(
                "{ dup 0.5 gt { 1 exch sub } { 2 mul } ifelse }".ToCharArray())).bq_;
            foreach (var io in new[] { Tuple.Create(0.25, 0.5), Tuple.Create(0.75, 0.25) })
            {
                var stack = new System.Collections.Generic.Stack<double>(new[] { io.Item1 });
                calc.Execute(program, stack);
                Assert.Equal(io.Item2, Assert.Single(stack));
            }
            var f = (PdfPostScriptFunction)PdfFunction.Create(new System.Collections.Generic.Dictionary<string, object> {
                { "/FunctionType", "4" }, { "/Length", "14" },
                { "/Domain", new System.Collections.Generic.List<object> { "0", "1" } }, { "/Range", new System.Collections.Generic.List<object> { "0", "1" } } });
            f.LoadProgram(Encoding.ASCII.GetBytes("{ 1 exch sub }"));
            // two results for one output, an unknown operator, too few operands
            Assert.Throws<AppException>(() => f.LoadProgram(Encoding.ASCII.GetBytes("{ dup }")));
            Assert.Throws<AppException>(() => f.LoadProgram(Encoding.ASCII.GetBytes("{ 1 foo }")));
            Assert.Throws<AppException>(() => f.LoadProgram(Encoding.ASCII.GetBytes("{ add }")));
        }
            // the font of a saved note's appearance, through the obfuscated reader: its object and the strings it shows
        static PdfFontBase ReaderNoteFont(string text, bool embed, out byte[][] codes)
        {
            var doc = NewDoc(out PdfPage page);
            doc.EmbedTrueTypeFonts = embed;
            doc.AddNote(new PdfTextNote { Contents = text, Font = new Font("DejaVu Sans", 10f) }, new RectangleF(100, 600, 200, 50));
            Save(doc, out byte[] bytes);
            var reader = new PdfDocument(new MemoryStream(bytes));
            var note = reader.Pages[0].Source.GetList("/Annots").Cast<global::PdfObject>().Single(a => a.GetName("/Subtype") == "/FreeText");
            var view = (global::PdfObject)note.GetDictionary("/AP")["/N"];
            string content = Encoding.GetEncoding(28591).GetString(view.GetDecodedBytes());
            string fontId = Regex.Match(content, @"(/F\d+) [\d.]+ Tf").Groups[1].Value;
            codes = Regex.Matches(content, @"<([0-9A-Fa-f]+)> ?Tj|\(([^)]*)\) ?Tj").Cast<Match>()
                .Select(m => m.Groups[1].Success
                    ? Enumerable.Range(0, m.Groups[1].Value.Length / 2).Select(i => Convert.ToByte(m.Groups[1].Value.Substring(2 * i, 2), 16)).ToArray()
                    : Encoding.GetEncoding(28591).GetBytes(m.Groups[2].Value)).ToArray();
            var fonts = view.GetDictionary("/Resources") ?? global::PdfObject.AsDictionary(view.GetObject("/Resources"));
            var fontObject = (global::PdfObject)global::PdfObject.AsDictionary(fonts["/Font"])[fontId];
            return PdfFontBase.CreateFont(fontObject);
        }

        [Fact]
        public void ReaderFontsDecodeSavedTextThroughToUnicodeOrEncoding()
        {
            // embedded: a Type 0 font over the TrueType subset, Identity-H, with its ToUnicode map
            var font = ReaderNoteFont("Hi!", true, out byte[][] codes);
            var composite = Assert.IsType<CompositeFont>(font);
            Assert.Equal("Hi!", string.Concat(codes.Select(c => composite.DecodeBytes(c))));
            var descendant = Assert.IsType<CidToGidFont>(composite.DescendantFont);
            Assert.Equal(FontFileKind.TrueType, descendant.Descriptor.FileKind);
            var program = Assert.IsType<OpenTypeFont>(descendant.Descriptor.FontProgram);
            // the subset's glyph of 'H': its advance width (about 0.75 em in DejaVu Sans) and outline
            composite.Encoding.TryGetCid((uint)(codes[0][0] << 8 | codes[0][1]), out uint cid);
            Assert.True(descendant.MapCidToGid(cid, out ushort gid));
            Assert.InRange(program.GetAdvanceWidth(gid), 0.7, 0.8);
            Assert.NotEmpty(program.GetGlyphOutline(gid, 10).Contours);
            // the family from the base font name, its subset tag dropped, matched to an installed family
            Assert.StartsWith("DejaVu", font.GetFontInfo().FontFamily);

            // not embedded: a TrueType font in WinAnsiEncoding
            font = ReaderNoteFont("H\u00e9", false, out codes);
            var simple = Assert.IsType<TrueTypeFont>(font);
            Assert.Equal("H\u00e9", simple.DecodeBytes(new byte[] { (byte)'H', 0xE9 }));
            Assert.Equal("\u20ac", simple.DecodeBytes(new byte[] { 0x80 }));
            Assert.True(simple.Widths['W'] > simple.Widths['i']);
            Assert.Throws<NotSupportedException>(() => PdfFontBase.CreateFont(new global::PdfObject(null, -1, -1) { Value = new System.Collections.Generic.Dictionary<string, object> { { "/Subtype", "/Other" } } }));
        }

        // a nonsymbolic TrueType font whose embedded program has only a Macintosh (1,0) cmap (format 0, each code its own
        // glyph): a code's glyph is that of its glyph name's Macintosh code
        [Fact]
        public void TrueTypeGlyphThroughAMacintoshCmapIsThatOfTheEncodingsGlyphName()
        {
            var sfnt = new MemoryStream();
            var w = new BinaryWriter(sfnt);
            Action<int> u16 = v => { w.Write((byte)(v >> 8)); w.Write((byte)v); };
            Action<int> u32 = v => { u16(v >> 16); u16(v); };
            u32(0x00010000); u16(1); u16(16); u16(0); u16(0);                 // the header: one table
            w.Write(Encoding.ASCII.GetBytes("cmap")); u32(0); u32(28); u32(274);
            u16(0); u16(1); u16(1); u16(0); u32(12);                          // cmap: one (1,0) subtable
            u16(0); u16(262); u16(0);                                         // format 0
            for (int c = 0; c < 256; c++) w.Write((byte)c);
            var file = new global::PdfObject(null, -1, -1) { Value = new System.Collections.Generic.Dictionary<string, object>(), streamData = sfnt.ToArray(), IsRawStream = true };
            Func<object, byte, short> glyph = (encoding, code) => ((TrueTypeFont)PdfFontBase.CreateFont(new global::PdfObject(null, -1, -1)
            {
                Value = new System.Collections.Generic.Dictionary<string, object> {
                    { "/Subtype", "/TrueType" }, { "/BaseFont", "/Sample" }, { "/Encoding", encoding },
                    { "/FontDescriptor", new System.Collections.Generic.Dictionary<string, object> { { "/Flags", "32" }, { "/ItalicAngle", "0" }, { "/FontFile2", file } } },
                },
            })).GetGlyphIndex(code);
            Assert.Equal(0x80, glyph("/MacRomanEncoding", 0x80));             // Adieresis
            Assert.Equal(0x8E, glyph("/WinAnsiEncoding", 0xE9));              // eacute
            var differences = new System.Collections.Generic.Dictionary<string, object> { { "/Differences", new System.Collections.Generic.List<object> { "128", "/B" } } };
            Assert.Equal(0x42, glyph(new global::PdfObject(null, -1, -1) { Value = differences }, 0x80));   // B
        }

        // a Type 0 font whose embedded CMap maps codes 20-7E to CIDs from 1 and codes 80-8F, which it gives no CID, to
        // the notdef CID 2: "AB" shows CIDs 34 and 35 (0.6 and 0.3 em), code 80 the notdef glyph (0.25 em)
        [Fact]
        public void EmbeddedCMapGivesTheCidsOfItsRanges()
        {
            string StreamObject(string data) => "<< /Length " + data.Length + " >>\nstream\n" + data + "\nendstream";
            const string identity = "/CIDSystemInfo << /Registry (Adobe) /Ordering (Identity) /Supplement 0 >>";
            var reader = new PdfDocument(new MemoryStream(HandPdf(
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 100] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R >>",
                StreamObject("BT /F1 10 Tf 20 50 Td (AB\\200) Tj ET"),
                "<< /Type /Font /Subtype /Type0 /BaseFont /Test /Encoding 6 0 R /DescendantFonts [7 0 R] /ToUnicode 8 0 R >>",
                StreamObject("/CIDInit /ProcSet findresource begin 12 dict begin begincmap /CMapName /Test def " + identity + " def\n" +
                    "1 begincodespacerange <00> <FF> endcodespacerange\n1 begincidrange <20> <7E> 1 endcidrange\n" +
                    "1 beginnotdefrange <80> <8F> 2 endnotdefrange\nendcmap CMapName currentdict /CMap defineresource pop end end"),
                "<< /Type /Font /Subtype /CIDFontType2 /BaseFont /Test " + identity + " /FontDescriptor 9 0 R /DW 1000 /W [2 [250] 34 [600 300]] >>",
                StreamObject("/CIDInit /ProcSet findresource begin 12 dict begin begincmap /CMapName /TestU def\n" +
                    "1 begincodespacerange <00> <FF> endcodespacerange\n1 beginbfrange <41> <42> <0041> endbfrange\n1 beginbfchar <80> <002E> endbfchar\n" +
                    "endcmap CMapName currentdict /CMap defineresource pop end end"),
                "<< /Type /FontDescriptor /FontName /Test /Flags 4 /FontBBox [0 -200 1000 800] /ItalicAngle 0 /Ascent 800 /Descent -200 /CapHeight 700 /StemV 80 >>")));
            var line = Assert.Single(PdfTextPageBuilder.Build(reader.Pages[0]).Lines);
            Assert.Equal("AB.", line.Text);
            Assert.Equal(new[] { 6.0, 3.0, 2.5 }, line.Chars.Select(c => Math.Round(c.BoundingRect.Width, 3)));
        }

        // an indexed image over a DeviceN space of cyan, magenta and black: the missing yellow adds no ink, so no ink is
        // white and full cyan is cyan
        [Fact]
        public void IndexedImageOverDeviceNWithoutYellowKeepsItsBlue()
        {
            var latin1 = Encoding.GetEncoding(28591);
            string data = latin1.GetString(TorveRexDocumentBase.CompressData(new byte[] { 0, 1 }, CompressionEnum.Default));
            var image = Assert.Single(PaintedImages(
                "<< /Type /XObject /Subtype /Image /Width 2 /Height 1 /ColorSpace [/Indexed 6 0 R 1 <000000FF0000>] /BitsPerComponent 8 " +
                    "/Filter /FlateDecode /Length " + data.Length + " >>\nstream\n" + data + "\nendstream",
                "[/DeviceN [/Cyan /Magenta /Black] /DeviceCMYK 7 0 R]",
                "<< /FunctionType 4 /Domain [0 1 0 1 0 1] /Range [0 1 0 1 0 1 0 1] /Length 10 >>\nstream\n{ 0 exch }\nendstream"));
            Assert.Equal(Color.White.ToArgb(), image.GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.FromArgb(0, 255, 255).ToArgb(), image.GetPixel(1, 0).ToArgb());
        }

        // the reader's text path (ContentStreamProcessor, PdfTextPageBuilder), whose image decoder's JPEG 2000 branch
        // decodes through stubs/CSJ2K's J2kImage (on net48 over OpenJPEG.net)

        // a string in the document's current font, as its content shows it (hex of the font's codes)
        static string Hex(TorveRexDocument doc, string text)
        {
            return "<" + string.Concat(doc.TextToBytes(text).Select(b => b.ToString("X2"))) + ">";
        }

        // the text of the saved document's first page, read back through the obfuscated reader's content stream processor
        static PdfTextPage ReadPageText(TorveRexDocument doc)
        {
            Save(doc, out byte[] bytes);
            var reader = new PdfDocument(new MemoryStream(bytes));
            return PdfTextPageBuilder.Build(reader.Pages[0]);
        }

        [Fact]
        public void SavedTextLinesReadBackThroughTheContentStreamProcessor()
        {
            // two lines shown as the document library's PDF surface shows text (443's TorveRexGraphics.DrawString), in the
            // embedded DejaVu Sans (a Type 0 font of two-byte codes with its ToUnicode map)
            var doc = NewDoc(out PdfPage page);
            doc.EmbedTrueTypeFonts = true;
            doc.SetFont(new Font("DejaVu Sans", 12f));
            doc.Write("BT\r\n" + doc._cmdFont + "72 700 Td\r\n" + Hex(doc, "Hello world") + " Tj\r\nET\r\n");
            doc.Write("BT\r\n" + doc._cmdFont + "72 680 Td\r\n" + Hex(doc, "Second line.") + " Tj\r\nET\r\n");
            var text = ReadPageText(doc);
            Assert.Equal(new[] { "Hello world", "Second line." }, text.Lines.Select(l => l.Text));
            Assert.Equal("Hello world Second line.", text.Text);
            // the first line's box, on the page from its top (792 - 700 is the baseline), and the word at its right end
            var box = text.Lines[0].BoundingRect;
            Assert.Equal(72, box.Left, 3);
            Assert.Equal("world", text.GetWordFromPosition(new C1.Win.Interop.Point(box.Right - 2, (box.Top + box.Bottom) / 2)).ToString());
            Assert.InRange(box.Bottom, 92, 96);
            Assert.True(text.Lines[1].BoundingRect.Top > text.Lines[0].BoundingRect.Bottom - 1);
        }

        [Fact]
        public void TextArrayKerningWiderThanAUnitReadsAsASpace()
        {
            var doc = NewDoc(out PdfPage page);
            doc.EmbedTrueTypeFonts = false;
            doc.SetFont(new Font("DejaVu Sans", 12f));
            // -400/1000 of 12 points moves the next glyph 4.8 points on: a space; -20 moves it 0.24 points: none
            doc.Write("BT\r\n" + doc._cmdFont + "72 700 Td\r\n[" + Hex(doc, "Hello") + " -400 " + Hex(doc, "world") + "] TJ\r\n");
            doc.Write("0 -20 Td\r\n[" + Hex(doc, "ker") + " -20 " + Hex(doc, "ning") + "] TJ\r\nET\r\n");
            var text = ReadPageText(doc);
            Assert.Equal(new[] { "Hello world", "kerning" }, text.Lines.Select(l => l.Text));
        }

        [Fact]
        public void TextMatrixLeadingAndNextLineOperatorsPlaceTheLines()
        {
            var doc = NewDoc(out PdfPage page);
            doc.EmbedTrueTypeFonts = false;
            doc.SetFont(new Font("DejaVu Sans", 10f));
            // Tm places the first line at (100, 500); TD moves 20 down and sets the leading that T* and ' then use;
            // the last line is shown at twice the size by its text matrix
            doc.Write("BT\r\n" + doc._cmdFont + "1 0 0 1 100 500 Tm\r\n" + Hex(doc, "A") + " Tj\r\n0 -20 TD\r\n" + Hex(doc, "B") + " Tj\r\n");
            doc.Write("T*\r\n" + Hex(doc, "C") + " Tj\r\n" + Hex(doc, "D") + " '\r\n2 0 0 2 300 300 Tm\r\n" + Hex(doc, "E") + " Tj\r\nET\r\n");
            var text = ReadPageText(doc);
            Assert.Equal(new[] { "A", "B", "C", "D", "E" }, text.Lines.Select(l => l.Text));
            var boxes = text.Lines.Select(l => l.BoundingRect).ToArray();
            Assert.Equal(100, boxes[0].Left, 3);
            Assert.Equal(20, boxes[1].Top - boxes[0].Top, 3);
            Assert.Equal(20, boxes[2].Top - boxes[1].Top, 3);
            Assert.Equal(20, boxes[3].Top - boxes[2].Top, 3);
            Assert.Equal(300, boxes[4].Left, 3);
            Assert.Equal(2 * boxes[0].Height, boxes[4].Height, 3);
            // a font that no resource names stops the page
            var bad = new PdfDocument(new MemoryStream(HandPdf(
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 100] /Contents 4 0 R >>",
                "<< /Length 22 >>\nstream\nBT /F9 12 Tf (x) Tj ET\nendstream")));
            Assert.Throws<AppException>(() => PdfTextPageBuilder.Build(bad.Pages[0]));
        }

        // a hand-written page in a standard 14 font without /Widths, as many real PDFs name Helvetica: its widths come
        // from the font's built-in metrics (CidDefinitions, Adobe's Core 14 AFM widths), so the word gaps read right
        static PdfTextPage StandardFontText(string baseFont, string content)
        {
            var reader = new PdfDocument(new MemoryStream(HandPdf(
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /" + baseFont + " >>")));
            return PdfTextPageBuilder.Build(reader.Pages[0]);
        }

        [Fact]
        public void StandardFontWithoutWidthsReadsItsWordsThroughItsBuiltInMetrics()
        {
            var text = StandardFontText("Helvetica", "BT /F1 24 Tf 72 700 Td (Hello PDF world) Tj ET");
            Assert.Equal("Hello PDF world", text.Text);
        }

        [Fact]
        public void CourierLineKeepsItsSpaces()
        {
            // Courier's spaces are shown characters 600 units wide, as wide as its letters: each stays one space
            var text = StandardFontText("Courier", "BT /F1 12 Tf 72 700 Td (x = a + b;  done) Tj ET");
            Assert.Equal("x = a + b;  done", text.Lines[0].Text);
        }

        static Type1Font Type1(string baseFont, params (string Key, object Value)[] more)
        {
            var dict = new System.Collections.Generic.Dictionary<string, object> { { "/Subtype", "/Type1" }, { "/BaseFont", baseFont } };
            foreach (var entry in more)
                dict[entry.Key] = entry.Value;
            return Assert.IsType<Type1Font>(PdfFontBase.CreateFont(new global::PdfObject(null, -1, -1) { Value = dict }));
        }

        [Fact]
        public void StandardFontWidthsComeFromItsMetricsOnlyWhenTheFontGivesNone()
        {
            // Adobe's widths, in StandardEncoding by default: Times-Bold's A and space, ZapfDingbats' a1 at code 33
            var times = Type1("/Times-Bold");
            Assert.Equal(722, times.Widths['A']);
            Assert.Equal(250, times.Widths[' ']);
            Assert.Equal(974, Type1("/ZapfDingbats", ("/Encoding", new global::PdfObject(null, -1, -1) { Value = new System.Collections.Generic.Dictionary<string, object>
                { { "/Differences", new System.Collections.Generic.List<object> { 33, "/a1" } } } })).Widths[33]);
            // a code whose glyph the font lacks, and a font that is none of the 14 (names are exact), take MissingWidth's default 0
            Assert.Equal(0, times.Widths[0x80]);
            Assert.Equal(0, Type1("/Arial").Widths['A']);
            Assert.Equal(0, Type1("/helvetica").Widths['A']);
            // the font's own /Widths win
            var own = Type1("/Helvetica", ("/FirstChar", 65), ("/LastChar", 65), ("/Widths", new System.Collections.Generic.List<object> { 500 }));
            Assert.Equal(500, own.Widths['A']);
            Assert.Equal(0, own.Widths['B']);
        }

        [Fact]
        public void InlineImageDataIsReadPastUpToItsEndOperator()
        {
            var doc = NewDoc(out PdfPage page);
            doc.EmbedTrueTypeFonts = false;
            doc.SetFont(new Font("DejaVu Sans", 12f));
            // an inline image between the lines, whose data looks like a text operator: its abbreviated keys up to ID,
            // the data up to EI, then the content goes on
            doc.Write("BT\r\n" + doc._cmdFont + "72 700 Td\r\n" + Hex(doc, "Above") + " Tj\r\nET\r\n");
            doc.Write("q 5 0 0 1 72 690 cm\r\nBI /W 5 /H 1 /CS /G /BPC 8 /F /AHx ID (Z)Tj EI Q\r\n");
            doc.Write("BT\r\n" + doc._cmdFont + "72 670 Td\r\n" + Hex(doc, "Below") + " Tj\r\nET\r\n");
            var text = ReadPageText(doc);
            Assert.Equal(new[] { "Above", "Below" }, text.Lines.Select(l => l.Text));
        }

        // a viewer's side of the processor: each image that the page paints, decoded through PdfImageDecoder
        class ImageCollector : ContentStreamProcessor
        {
            public readonly System.Collections.Generic.List<DecodedImage> Images = new System.Collections.Generic.List<DecodedImage>();

            public ImageCollector(global::PdfPage page) : base(page, 72, 72) { }

            protected override DecodedImage CreateImage(int width, int height, Color? maskColor)
            {
                return new DecodedImage(width, height);
            }

            protected override void DrawImage(global::PdfObject image)
            {
                var decoded = CreateImageFromDictionary(image);
                if (decoded != null)
                    Images.Add(decoded);
            }
        }

        // a 4 x 2 RGB JPEG 2000 codestream (made by OpenJPEG's opj_compress, 2 resolutions, lossless):
        // red, green, blue, white / black, (128, 64, 32), (10, 200, 100), yellow
        const string Jpeg2000Rgb4x2 = "/0//UQAvAAAAAAAEAAAAAgAAAAAAAAAAAAAABAAAAAIAAAAAAAAAAAADBwEBBwEBBwEB/1IADAAAAAEBAQQEAAH/XAAHQEBISFD/ZAAl" +
            "AAFDcmVhdGVkIGJ5IE9wZW5KUEVHIHZlcnNpb24gMi41LjD/kAAKAAAAAABWAAH/k8+0DAcM78+0DAb3r8+0DADMn8/ADj7QOPwAwAtX9gbiIwwx" +
            "ns/ADn4Ac/MDCL/uAIq/A5Jgx9oHB84O/YEACXQvBDp/BFc0v//Z";

        // the images painted by a page that draws Im1 (object 5; the objects that it refers to follow it)
        static System.Collections.Generic.List<DecodedImage> PaintedImages(string image, params string[] more)
        {
            var reader = new PdfDocument(new MemoryStream(HandPdf(new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 100] /Resources << /XObject << /Im1 5 0 R >> >> /Contents 4 0 R >>",
                "<< /Length 30 >>\nstream\nq 40 0 0 20 10 10 cm /Im1 Do Q\nendstream",
                image,
            }.Concat(more).ToArray())));
            var processor = new ImageCollector(reader.Pages[0]);
            processor.Process();
            return processor.Images;
        }

        static System.Collections.Generic.List<DecodedImage> PaintedImages(byte[] imageData) => PaintedImages(
            "<< /Type /XObject /Subtype /Image /Width 4 /Height 2 /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /JPXDecode /Length "
                + imageData.Length + " >>\nstream\n" + Encoding.GetEncoding(28591).GetString(imageData) + "\nendstream");

        [Fact]
        public void Jpeg2000ImageDecodesThroughTheReadersImageDecoder()
        {
            var image = Assert.Single(PaintedImages(Convert.FromBase64String(Jpeg2000Rgb4x2)));
            Assert.Equal(4, image.Width);
            Assert.Equal(2, image.Height);
            // PdfImageDecoder reads a pixel's first byte as blue (as 291's UWP decoder does) where the decoder gives the
            // components in order, so red and blue trade places: the pixels whose red and blue agree are checked exactly
            Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), image.GetPixel(1, 0).ToArgb());
            Assert.Equal(Color.White.ToArgb(), image.GetPixel(3, 0).ToArgb());
            Assert.Equal(Color.Black.ToArgb(), image.GetPixel(0, 1).ToArgb());
            Assert.Equal(64, image.GetPixel(1, 1).G);
            Assert.Equal(200, image.GetPixel(2, 1).G);
            // /JPXDecode data that is no JPEG 2000 codestream or JP2 file paints nothing
            Assert.Empty(PaintedImages(Encoding.ASCII.GetBytes("not a JPEG 2000 codestream")));
        }

        // runs a poppler tool on the file and gives its output
        static string Poppler(string tool, string file)
        {
            var psi = new System.Diagnostics.ProcessStartInfo(tool, "\"" + file + "\"" + (tool == "pdftotext" ? " -" : "")) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = System.Diagnostics.Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
                return output;
            }
        }

        // Helvetica, Times New Roman and Courier New, which fontconfig gives as DejaVu's TrueType faces or (URW's fonts
        // installed) as Nimbus's CFF faces, whose outlines the writer does not read: embedded, a face is embedded or
        // its equivalent standard font; standard, each is its standard font; a standard font carries its widths
        [Fact]
        public void FontsAreEmbeddedOrTheirEquivalentStandardFontsWithTheirWidths()
        {
            string[] standard = { "Courier", "Courier-Bold", "Helvetica", "Helvetica-Bold", "Times-Bold", "Times-Roman" };
            foreach (var type in new[] { FontTypeEnum.Embedded, FontTypeEnum.Standard })
            {
                var doc = new TorveRexDocument();
                doc.FontType = type;
                var lines = new System.Collections.Generic.List<string>();
                for (int page = 0; page < 2; page++)
                {
                    if (page > 0)
                        doc.NewPage();
                    int i = 0;
                    foreach (string family in new[] { "Helvetica", "Times New Roman", "Courier New" })
                        foreach (var style in new[] { FontStyle.Regular, FontStyle.Bold })
                        {
                            string line = family + " " + style + " page " + (page + 1) + " Wide and illicit café";
                            doc.DrawString(line, new Font(family, 12f, style), Brushes.Black, new PointF(72, 72 + 24 * i++));
                            lines.Add(line);
                        }
                }
                string file = Path.GetTempFileName();
                try
                {
                    doc.Save(file);
                    string pdf = Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(file));
                    // name, type, encoding, embedded, subset, ToUnicode, object (after two header lines)
                    var fonts = Poppler("pdffonts", file).Split('\n').Skip(2).Where(l => l.Trim().Length > 0)
                        .Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)).ToList();
                    foreach (var f in fonts)
                        Assert.True(f[f.Length - 5] == "yes" || standard.Contains(f[0]), type + ": " + string.Join(" ", f));
                    if (type == FontTypeEnum.Standard)
                        Assert.Equal(standard, fonts.Select(f => f[0]).OrderBy(n => n, StringComparer.Ordinal));
                    // a simple font (standard or TrueType) has its widths: Helvetica's are Adobe's
                    foreach (Match m in Regex.Matches(pdf, @"/Subtype /(Type1|TrueType)[^>]*"))
                        Assert.Contains("/Widths [", m.Value);
                    Match helvetica = Regex.Match(pdf, @"/BaseFont /Helvetica\s[^>]*/Widths \[([^\]]*)\]");
                    if (helvetica.Success)
                    {
                        string[] widths = helvetica.Groups[1].Value.Split(new[] { ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        Assert.Equal(new[] { "944", "222" }, new[] { widths['W' - 32], widths['i' - 32] });
                    }
                    string text = Regex.Replace(Poppler("pdftotext", file), @"\s+", " ");
                    foreach (string line in lines)
                        Assert.Contains(line, text);
                }
                finally { File.Delete(file); }
            }
        }

        [Fact]
        public void AMonochromeImageOfAnUncompressedDocumentHasNoFlateFilter()
        {
            var doc = NewDoc(out PdfPage page);
            doc.Compression = CompressionEnum.None;
            doc._images.Add(new PdfImage(new Bitmap(8, 2, PixelFormat.Format1bppIndexed)));
            string pdf = Save(doc, out byte[] bytes);
            Assert.DoesNotContain("/Filter", Obj(pdf, 1));
            Assert.Contains("/BitsPerComponent 1", Obj(pdf, 1));
            Assert.Equal(2, Stream(pdf, bytes, 1).Length);
        }
    }
}
