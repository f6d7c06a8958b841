extern alias P302_C1C1Rtf;
using System.Drawing;
using System.IO;
using System.Linq;
using C1.ElbeLio;
using C1.ElbeLio.Canvas;
using C1.ElbeLio.Objects;
using Xunit;
// 155's engine holds an internal C1.ElbeLio.FileFormat of its own (019's file)
using FileFormat = P302_C1C1Rtf::C1.ElbeLio.FileFormat;

namespace NetFx.Tests
{
    public class ElbeLioCanvasTests
    {
        // a picture of the given pixels at 96 dpi: 15 twips a pixel
        static Bitmap Picture(int width, int height)
        {
            var bmp = new Bitmap(width, height);
            bmp.SetResolution(96, 96);
            return bmp;
        }

        [Fact]
        public void PictureScaledIntoCellKeepsItsAspectAndIsMovedToTheAlignedCorner()
        {
            // 2880 x 1440 twips into a cell of 2000 x 1000 (1700 wide once reduced to 85%): scaled by 1700 / 2880
            using (var bmp = Picture(192, 96))
            {
                var shape = new PictureShape(bmp, new Size(2000, 1000), ContentAlignment.BottomRight, ImageScaling.Scale);
                Assert.Equal(new Rectangle(0, 150, 1700, 850), shape.Rectangle);
                Assert.Equal(0f, shape.TopClip);

                shape = new PictureShape(bmp, new Size(2000, 1000), ContentAlignment.MiddleCenter, ImageScaling.Stretch);
                Assert.Equal(new Rectangle(0, 0, 1700, 1000), shape.Rectangle);
            }
        }

        [Fact]
        public void PictureClippedToCellIsCroppedWhereItOverhangs()
        {
            // 1440 x 2880 twips, bottom-centred in a cell 1000 high: the 1880 twips above the cell are cropped
            using (var bmp = Picture(96, 192))
            {
                var shape = new PictureShape(bmp, new Size(2000, 1000), ContentAlignment.BottomCenter, ImageScaling.Clip);
                Assert.Equal(new Rectangle(130, 0, 1440, 1000), shape.Rectangle);
                Assert.Equal(1880f, shape.TopClip);
                Assert.Equal(0f, shape.BottomClip);
                Assert.Equal(0f, shape.LeftClip);
                Assert.Equal(0f, shape.RightClip);
            }
            // wider than the reduced cell and top-left: the overhang on the right is cropped
            using (var bmp = Picture(192, 48))
            {
                var shape = new PictureShape(bmp, new Size(2000, 1000), ContentAlignment.TopLeft, ImageScaling.Clip);
                Assert.Equal(new Rectangle(0, 0, 1700, 720), shape.Rectangle);
                Assert.Equal(1180f, shape.RightClip);
                Assert.Equal(0f, shape.TopClip);
            }
        }

        [Fact]
        public void TextBoxTakesTheSizeOfItsTextWhereNoneIsGiven()
        {
            var shape = new TextBoxShape("Hello, canvas", 5, 7, -1, 300);
            var shorter = new TextBoxShape("Hi", 5, 7, -1, -1);
            Assert.Equal(new Point(5, 7), shape.Rectangle.Location);
            Assert.Equal(300, shape.Rectangle.Height);
            Assert.True(shape.Rectangle.Width > shorter.Rectangle.Width);
            Assert.True(shorter.Rectangle.Height > 0);
            // an explicit size is kept, zero included
            Assert.Equal(new Size(0, 40), new TextBoxShape("Hello", 0, 0, 0, 40).Rectangle.Size);
        }
    }

    // The Windows Forms word document (C1.ElbeLio's ElbeLioDocument, built from 362's model files) made in code,
    // saved as RTF and DOCX through its own Save and read back through LoadFromRtf/LoadFromOpenXml.
    public class ElbeLioDocumentTests
    {
        static ElbeLioDocument SaveAndLoad(ElbeLioDocument doc, FileFormat format)
        {
            var stream = new MemoryStream();
            doc.Save(stream, format);
            var copy = new ElbeLioDocument();
            var input = new MemoryStream(stream.ToArray());
            if (format == FileFormat.Rtf)
                copy.LoadFromRtf(input);
            else
                copy.LoadFromOpenXml(input);
            return copy;
        }

        static RtfParagraph[] Paragraphs(ElbeLioDocument doc)
        {
            return doc.MainSection.Content.Cast<RtfObject>().OfType<RtfParagraph>().ToArray();
        }

        static string Text(RtfParagraph p)
        {
            return string.Concat(p.Content.Cast<RtfObject>().OfType<RtfString>().Select(s => s.Text));
        }

        [Fact]
        public void RtfKeepsParagraphsFontsColoursAndAlignment()
        {
            var doc = new ElbeLioDocument();
            doc.AddParagraph("Hello RTF", new Font("DejaVu Sans", 14, FontStyle.Bold), Color.FromArgb(255, 255, 0, 0));
            doc.AddParagraph("Second line", new Font("DejaVu Serif", 10, FontStyle.Italic), Color.FromArgb(255, 0, 0, 255), RtfHorizontalAlignment.Center);

            var paragraphs = Paragraphs(SaveAndLoad(doc, FileFormat.Rtf));

            Assert.Equal(new[] { "Hello RTF", "Second line" }, paragraphs.Select(Text).Where(t => t.Length > 0).ToArray());
            var first = paragraphs.First(p => Text(p) == "Hello RTF").Content.Cast<RtfObject>().OfType<RtfString>().First();
            Assert.Equal("DejaVu Sans", first.Font.Name);
            Assert.Equal(14, first.Font.Size);
            Assert.True(first.Font.Bold);
            Assert.Equal(Color.FromArgb(255, 255, 0, 0).ToArgb(), first.ForeColor.ToArgb());
            var second = paragraphs.First(p => Text(p) == "Second line");
            Assert.Equal(RtfHorizontalAlignment.Center, second.Alignment);
            Assert.True(second.Content.Cast<RtfObject>().OfType<RtfString>().First().Font.Italic);
        }

        [Fact]
        public void DocxKeepsRunsAMergedTableAndAPicture()
        {
            var doc = new ElbeLioDocument();
            doc.AddParagraph("Hello DOCX", new Font("DejaVu Sans", 12, FontStyle.Underline), Color.FromArgb(255, 0, 128, 0));
            var table = new RtfTable(2, 3);
            for (int c = 0; c < 3; c++)
            {
                table[1, c].Add(new RtfParagraph());
                ((RtfParagraph)table[1, c].Content[0]).Add(new RtfString("cell" + c));
            }
            table[1, 0].SetMerged(1, 2, true);
            doc.Add(table);
            var bmp = new C1.Win.Bitmap.C1Bitmap();
            using (var gdi = new Bitmap(4, 3))
            using (var png = new MemoryStream())
            {
                gdi.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                png.Position = 0;
                bmp.Load(png);
            }
            doc.AddPicture(bmp, RtfHorizontalAlignment.Center);

            var copy = SaveAndLoad(doc, FileFormat.OpenXml);

            var run = Paragraphs(copy).SelectMany(p => p.Content.Cast<RtfObject>().OfType<RtfString>()).First(s => s.Text == "Hello DOCX");
            Assert.Equal("DejaVu Sans", run.Font.Name);
            Assert.Equal(RtfUnderlineStyle.Single, run.Underline);
            var read = copy.MainSection.Content.Cast<RtfObject>().OfType<RtfTable>().Single();
            Assert.Equal(3, read.Rows[1].Cells.Count);
            Assert.Equal(2, read[1, 0].MergedColumns);
            Assert.False(read[1, 1].IsVisible);
            Assert.Equal("cell2", Text(read[1, 2].Content.Cast<RtfObject>().OfType<RtfParagraph>().Single()));
            var list = copy.MainSection.Content.Cast<RtfObject>();
            var picture = list.OfType<RtfParagraph>().SelectMany(p => p.Content.Cast<RtfObject>()).Concat(list).OfType<RtfPicture>().Single();
            Assert.Equal(4, picture.Image.PixelWidth);
            Assert.Equal(3, picture.Image.PixelHeight);
        }

        // a cell spanning two columns in each row beside a cell merged down both rows: the vertical merge stays in
        // its own column and the spanned cells stay one row high
        [Fact]
        public void DocxKeepsAVerticalMergeBesideSpannedCellsInItsColumn()
        {
            var doc = new ElbeLioDocument();
            var table = new RtfTable(2, 3);
            table[0, 0].SetMerged(1, 2, true);
            table[1, 0].SetMerged(1, 2, true);
            table[0, 2].SetMerged(2, 1, true);
            doc.Add(table);

            var read = SaveAndLoad(doc, FileFormat.OpenXml).MainSection.Content.Cast<RtfObject>().OfType<RtfTable>().Single();

            Assert.Equal(2, read[0, 2].MergedRows);
            Assert.False(read[1, 2].IsVisible);
            Assert.Equal(1, read[0, 0].MergedRows);
            Assert.Equal(2, read[1, 0].MergedColumns);
        }

        // a shape of the Windows Forms canvas (368's EllipseShape) put on the document's canvas and saved as RTF
        [Fact]
        public void CanvasShapeIsSavedAndReadBack()
        {
            var doc = new ElbeLioDocument();
            doc.AddShape(new EllipseShape(100, 200, 1540, 920));

            var list = SaveAndLoad(doc, FileFormat.Rtf).MainSection.Content.Cast<RtfObject>();
            var shape = list.OfType<RtfParagraph>().SelectMany(p => p.Content.Cast<RtfObject>()).Concat(list).OfType<RtfDrawingCanvas>()
                .SelectMany(c => c.Shapes.OfType<RtfShape>()).Single(s => s.DrawingShape is EllipseShape);
            Assert.Equal(new Rectangle(100, 200, 1440, 720), shape.DrawingShape.Rectangle);
        }

        // DOCX marks a run with a trailing space xml:space="preserve"; it comes back without a leading one
        [Fact]
        public void DocxKeepsARunWithATrailingSpaceAsItIs()
        {
            var doc = new ElbeLioDocument();
            doc.AddParagraph("Hello ", new Font("DejaVu Sans", 12), Color.FromArgb(255, 0, 0, 0));

            var copy = SaveAndLoad(doc, FileFormat.OpenXml);

            Assert.Contains("Hello ", Paragraphs(copy).Select(Text));
        }

        [Fact]
        public void RtfWithABadColourTableIsRefused()
        {
            var doc = new ElbeLioDocument();
            Assert.Throws<System.FormatException>(() => doc.ParseRtfText(@"{\rtf1{\colortbl;{\red1}}}"));
        }
    }
}
