using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using C1.TorveRex;
using Xunit;

namespace NetFx.Tests
{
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
    }
}
