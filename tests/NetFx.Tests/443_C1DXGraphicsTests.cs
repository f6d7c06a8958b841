using System;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using DW = C1.Util.DX.DirectWrite;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Util;
using Xunit;

namespace NetFx.Tests
{
    // 443_C1's Direct2D surface (C1DXGraphics) over the net48 side of stubs/C1UtilDX, which draws through System.Drawing:
    // a device context over a target bitmap, as the viewer (268) draws its pages and thumbnails
    public class C1DXGraphicsTests
    {
        static DeviceContext NewTarget(int width, int height, out Bitmap1 target)
        {
            var dc = new Device(new Factory1()).CreateDeviceContext(DeviceContextOptions.None);
            target = dc.CreateBitmap(new Size2L(width, height), new BitmapProperties1(new PixelFormat(AlphaMode.Premultiplied)));
            dc.SetTarget(target);
            dc.BeginDraw();
            dc.Clear(ColorF.White);
            return dc;
        }

        static bool IsDark(System.Drawing.Color c) { return c.R < 90 && c.G < 90 && c.B < 90; }

        [Fact]
        public void TheViewersSurfaceDrawsADocumentPageIntoABitmap()
        {
            var body = new DocumentBody();
            var section = new RenderSection();
            body.Sections.Add(section);
            section.Style.BackColor = System.Drawing.Color.LightBlue;
            var para = new RenderParagraph();
            section.Paragraphs.Add(para);
            para.Content.Add(new ParagraphText { Text = "WWW WWW" });
            para.Style.FontSize = 16;
            para.Style.ForeColor = System.Drawing.Color.Black;
            var page = new C1Page(new BeldaTor()) { FullWidth = 200, FullHeight = 150 };
            var sf = new RenderContainerFragment(section) { Bounds = new C1.Win.Interop.Rect(10, 10, 180, 130) };
            sf.ChildFragments.Add(new RenderParagraphFragment(para) { Bounds = new C1.Win.Interop.Rect(0, 0, 180, 50) });
            page.Fragments.Add(sf);

            using (var dc = NewTarget(200, 150, out var target))
            using (var g = new C1DXGraphics(null, null, new Factory1(), null, DW.Factory.Create(DW.FactoryType.Shared)))
            {
                g.InitContext(dc);                       // as C1PageHolder.DrawPage does
                page.Draw(g, new C1.Win.Interop.Point(0, 0), null, null, DrawAttrs.Default);
                g.CleanUpContext();
                dc.EndDraw();

                var bmp = target.GdiBitmap;
                Assert.Equal(System.Drawing.Color.White.ToArgb(), bmp.GetPixel(4, 4).ToArgb());            // outside the section
                Assert.Equal(System.Drawing.Color.LightBlue.ToArgb(), bmp.GetPixel(100, 120).ToArgb());    // the section's back colour
                int text = 0, below = 0;
                for (int x = 10; x < 190; x++)
                    for (int y = 10; y < 140; y++)
                        if (IsDark(bmp.GetPixel(x, y))) { if (y < 60) text++; else below++; }
                Assert.True(text > 40, "the paragraph's text drawn: " + text);
                Assert.Equal(0, below);
                Assert.Throws<ArgumentNullException>(() => g.InitContext(null));
            }
        }

        [Fact]
        public void RectanglesLinesAndPathsAreDrawnInsideAClipThatEndsWhenDisposed()
        {
            using (var dc = NewTarget(40, 40, out var target))
            using (var g = new C1DXGraphics(dc))
            {
                using (g.SetClip(g.CreateClipRegion(new C1.Win.Interop.Rect(0, 0, 20, 40))))
                    g.FillRectangle(System.Drawing.Color.Red, new C1.Win.Interop.Rect(0, 0, 40, 10));
                g.DrawLine(0, 20.5, 40, 20.5, System.Drawing.Color.Blue, 3, C1.Win.BeldaTor.DashStyle.Solid);
                g.DrawLine(0, 25.5, 40, 25.5, System.Drawing.Color.Blue, 3, C1.Win.BeldaTor.DashStyle.None);   // no line
                var path = g.CreatePath();
                using (var sink = path.Open())
                {
                    sink.BeginFigure(new C1.Win.Interop.Point(0, 30), C1.Win.BeldaTor.Util.FigureBegin.Filled);
                    sink.AddLine(new C1.Win.Interop.Point(40, 30));
                    sink.AddLine(new C1.Win.Interop.Point(40, 40));
                    sink.AddLine(new C1.Win.Interop.Point(0, 40));
                    sink.EndFigure(C1.Win.BeldaTor.Util.FigureEnd.Closed);
                    sink.Close();
                }
                g.FillPath(new C1SolidBrush(System.Drawing.Color.Lime), path);
                dc.EndDraw();

                var bmp = target.GdiBitmap;
                Assert.Equal(System.Drawing.Color.Red.ToArgb(), bmp.GetPixel(10, 5).ToArgb());
                Assert.Equal(System.Drawing.Color.White.ToArgb(), bmp.GetPixel(30, 5).ToArgb());   // clipped away
                Assert.Equal(System.Drawing.Color.Blue.ToArgb(), bmp.GetPixel(30, 20).ToArgb());   // drawn after the clip ended
                Assert.Equal(System.Drawing.Color.White.ToArgb(), bmp.GetPixel(30, 25).ToArgb());
                Assert.Equal(System.Drawing.Color.Lime.ToArgb(), bmp.GetPixel(20, 35).ToArgb());
                Assert.Throws<ArgumentException>(() => g.SetClip(null));
                Assert.Throws<InvalidOperationException>(() => dc.PopAxisAlignedClip());           // nothing left pushed
            }
        }

        // the left and right ends of the dark pixels in a row band
        static (int, int) DarkSpan(System.Drawing.Bitmap bmp, int y0, int y1)
        {
            int left = int.MaxValue, right = -1;
            for (int x = 0; x < bmp.Width; x++)
                for (int y = y0; y < y1; y++)
                    if (IsDark(bmp.GetPixel(x, y))) { left = Math.Min(left, x); right = Math.Max(right, x); }
            return (left, right);
        }

        [Fact]
        public void ATextLayoutsAlignmentPlacesItsTextLeftCentreOrRight()
        {
            var dw = DW.Factory.Create(DW.FactoryType.Shared);
            using (var format = dw.CreateTextFormat("DejaVu Sans", null, DW.FontWeight.Bold, DW.FontStyle.Normal, DW.FontStretch.Normal, 16, "en-us"))
            using (var dc = NewTarget(300, 120, out var target))
            {
                var brush = dc.CreateSolidColorBrush(ColorF.Black);
                var spans = new (int, int)[4];
                var alignments = new[] { DW.TextAlignment.Leading, DW.TextAlignment.Center, DW.TextAlignment.Trailing, DW.TextAlignment.Leading };
                for (int i = 0; i < 4; i++)
                    using (var tl = DW.TextLayout1.Create(dw, "Hello", format, 300, 30))
                    {
                        tl.SetTextAlignment(alignments[i]);
                        if (i == 3)
                            tl.SetReadingDirection(DW.ReadingDirection.RightToLeft);   // leading is the right end
                        dc.DrawTextLayout(new Point2F(0, i * 30), tl, brush, DrawTextOptions.None);
                        if (i == 1)
                        {
                            tl.GetMetrics(out var m);
                            Assert.Equal((300 - m.Width) / 2, m.Left, 1);
                            Assert.Equal(1, m.LineCount);
                        }
                    }
                dc.EndDraw();
                for (int i = 0; i < 4; i++)
                    spans[i] = DarkSpan(target.GdiBitmap, i * 30, i * 30 + 30);

                Assert.True(spans[0].Item1 < 10, "left: " + spans[0]);
                Assert.True(Math.Abs((spans[1].Item1 + spans[1].Item2) / 2 - 150) < 6, "centre: " + spans[1]);
                Assert.True(spans[2].Item2 > 290 && spans[2].Item1 > 200, "right: " + spans[2]);
                Assert.True(spans[3].Item2 > 290 && spans[3].Item1 > 200, "right to left: " + spans[3]);
            }
            Assert.Throws<ArgumentOutOfRangeException>(() => dw.CreateTextFormat("Arial", null, DW.FontWeight.Normal, DW.FontStyle.Normal, DW.FontStretch.Normal, 0, ""));
        }
    }
}
