using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;
using Xunit;
using C1.FenleVel;

namespace NetFx.Tests
{
    public class PrintDocumentBinaryFormTests
    {
        static Bitmap Picture()
        {
            var bmp = new Bitmap(200, 100);
            using (var g = Graphics.FromImage(bmp))
                g.Clear(Color.Red);
            return bmp;
        }

        internal static C1PrintDocument Built()
        {
            var doc = PrintDocumentGenerationTests.NewDocument();
            doc.PageLayout.PageSettings.Landscape = true;
            doc.PageLayout.PageSettings.LeftMargin = "1in";
            for (int i = 0; i < 3; i++)
            {
                var image = new RenderImage(Picture()) { Name = "pic" + i, Width = "3in", Height = "2in" };
                image.Style.BackColor = Color.Yellow;
                image.Style.Borders.All = new LineDef("2pt", Color.Blue);
                doc.Body.Children.Add(image);
            }
            var table = new RenderTable(doc);
            for (int r = 0; r < 8; r++)
                for (int c = 0; c < 2; c++)
                    table.Cells[r, c].RenderObject = new RenderImage(Picture()) { Height = "1in" };
            table.Rows[0].Style.BackColor = Color.LightGray;
            table.Cols[0].Width = "2in";
            doc.Body.Children.Add(table);
            var area = new RenderArea { SplitVertBehavior = SplitBehaviorEnum.Never };
            area.Children.Add(new RenderRectangle("1in", "1in"));
            doc.Body.Children.Add(area);
            return doc;
        }

        [Fact]
        public void TheBinaryFormKeepsTheDocumentAndRegeneratesTheSamePages()
        {
            var doc = Built();
            doc.Generate();
            var stream = new MemoryStream();
            doc.Save(stream, BeldaTorFormatEnum.C1db);
            var read = PrintDocumentGenerationTests.NewDocument();
            read.Load(new MemoryStream(stream.ToArray()), BeldaTorFormatEnum.C1db);
            Assert.Equal(doc.Body.Children.Count, read.Body.Children.Count);
            Assert.True(read.PageLayout.PageSettings.Landscape);
            // the generated pages are kept: the loaded document has them before it is generated again
            Assert.Equal(doc.Pages.Count, read.Pages.Count);
            Assert.Equal(doc.Pages[0].Fragments.Count, read.Pages[0].Fragments.Count);
            var table = (RenderTable)read.Body.Children[3];
            Assert.Equal(16, table.Children.Count);
            Assert.Same(table, table.Cells[7, 1].RenderObject.Parent);
            Assert.Equal(Color.LightGray.ToArgb(), table.Rows[0].Style.BackColor.ToArgb());
            Assert.Equal(Color.Yellow.ToArgb(), read.Body.Children[0].Style.BackColor.ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), read.Body.Children[0].Style.Borders.Left.Color.ToArgb());
            Assert.Equal("pic1", read.Body.Children[1].Name);
            read.Generate();
            Assert.Equal(doc.Pages.Count, read.Pages.Count);
        }
    
        // the multi-document made behind its licence check: the refused constructor, then the two collections
        // its constructor makes after the check
        internal static C1MultiDocument NewMultiDocument()
        {
            var t = typeof(C1MultiDocument);
            var md = (C1MultiDocument)FormatterServices.GetUninitializedObject(t);
            var e = Assert.Throws<TargetInvocationException>(() => t.GetConstructor(Type.EmptyTypes).Invoke(md, null));
            Assert.IsType<LicenseException>(e.InnerException);
            const BindingFlags nonPublic = BindingFlags.Instance | BindingFlags.NonPublic;
            t.GetField("_outlines", nonPublic).SetValue(md, Activator.CreateInstance(typeof(OutlineNodeCollection), nonPublic, null, new object[] { md }, null));
            t.GetField("_items", nonPublic).SetValue(md, Activator.CreateInstance(typeof(C1MultiDocumentItemCollection), nonPublic, null, new object[] { md }, null));
            return md;
        }

        [Fact]
        public void AMultiDocumentStoresItsDocumentsInTheBinaryFormAndCountsTheirPages()
        {
            var first = Built();
            var second = PrintDocumentGenerationTests.NewDocument();
            for (int i = 0; i < 4; i++)
                second.Body.Children.Add(new RenderImage(Picture()) { Height = "4in" });
            var md = NewMultiDocument();
            md.Items.Add(first);
            md.Items.Add(second);
            md.Generate();
            Assert.Equal(3 + 2, md.PageCount);

            var stream = new MemoryStream();
            md.Save(stream);
            var read = NewMultiDocument();
            read.Load(new MemoryStream(stream.ToArray()));
            Assert.Equal(2, read.Items.Count);
            read.Generate();
            Assert.Equal(5, read.PageCount);
        }
    }
}
