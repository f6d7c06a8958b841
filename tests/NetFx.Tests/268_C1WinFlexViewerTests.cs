using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.DxToolkit;
using C1.Win.FlexViewer;
using Xunit;

namespace NetFx.Tests.FlexViewer
{
    // 268_C1WinFlexViewer (C1.Win.FlexViewer.4): the element toolkit the pane stands on (a control hosting a tree of
    // elements, 268's stack panel and scroll bars) and the viewer's localizable strings; the pane and the viewer below.
    public class FlexViewerTests
    {
        // a fixed-size box, as a page frame is in the viewer's panels
        class Box : DxElement
        {
            public Box(float w, float h) { TargetWidth = w; TargetHeight = h; }
        }

        static DxStackPanel Stack(DxOrientation o, params DxElement[] items)
        {
            var p = new DxStackPanel { Orientation = o };
            foreach (var e in items)
                p.Elements.Add(e);
            return p;
        }

        [Fact]
        public void ControlLaysOutAVerticalStackOverItsClientAreaAndZoomScalesIt()
        {
            using (var host = new DxControl { Size = new Size(300, 400) })
            {
                var a = new Box(100, 50);
                var b = new Box(80, 30);
                var stack = Stack(DxOrientation.Vertical, a, b);
                stack.VerticalSpacing = 10;
                stack.HorizontalAlignment = DxAlignment.Center;
                stack.VerticalAlignment = DxAlignment.Near;
                host.RootElement = stack;
                host.UpdateLayout();
                Assert.Equal(new[] { 100f, 0f, 110f, 60f }, new[] { a.PixelLeft, a.PixelTop, b.PixelLeft, b.PixelTop });
                Assert.Equal(300f, stack.PixelWidth);

                host.ZoomFactor = 2f;   // twice the size: the boxes are 200x100 and 160x60, 20 apart
                host.UpdateLayout();
                Assert.Equal(new[] { 200f, 100f, 50f, 0f }, new[] { a.PixelWidth, a.PixelHeight, a.PixelLeft, a.PixelTop });
                Assert.Equal(120f, b.PixelTop);
                Assert.Same(b, host.HitTest(new Point(150, 130)));
                Assert.Same(stack, host.HitTest(new Point(5, 390)));
            }
        }

        [Fact]
        public void SpreadShrinksTheRowToTheGivenWidthAndHidesWhatDoesNotFit()
        {
            var a = new Box(100, 20) { MinWidth = 10 };
            var b = new Box(300, 20) { MinWidth = 10 };
            var row = Stack(DxOrientation.Horizontal, a, b);
            row.HorizontalAlignment = DxAlignment.Spread;
            float w = 200, h = 0;
            row.Layout(ref w, ref h, 1f);
            Assert.Equal(50f, a.PixelWidth);    // 400 wanted, 200 given: each keeps its share
            Assert.Equal(150f, b.PixelWidth);
            Assert.Equal(50f, b.PixelLeft);
            Assert.Equal(20f, h);

            a.Visible = false;                  // a hidden element takes no room
            w = 200; h = 0;
            row.Layout(ref w, ref h, 1f);
            Assert.True(a.EmptyBounds);
            Assert.Equal(new[] { 0f, 200f }, new[] { b.PixelLeft, b.PixelWidth });
        }

        [Fact]
        public void RightToLeftReversesARowAndInverseFlowAColumn()
        {
            using (var host = new DxControl { Size = new Size(200, 100), RightToLeft = RightToLeft.Yes })
            {
                var a = new Box(50, 20);
                var b = new Box(50, 20);
                var row = Stack(DxOrientation.Horizontal, a, b);
                host.RootElement = row;
                host.UpdateLayout();
                Assert.True(b.PixelLeft < a.PixelLeft);
                Assert.Equal(150f, a.PixelLeft);   // Near is the right edge in right-to-left layout
            }
            var c = new Box(10, 10);
            var d = new Box(10, 15);
            var column = Stack(DxOrientation.Vertical, c, d);
            column.InverseFlow = true;
            float w = 0, h = 0;
            column.Layout(ref w, ref h, 1f);
            Assert.Equal(new[] { 15f, 0f, 25f }, new[] { c.PixelTop, d.PixelTop, h });
        }

        [Fact]
        public void ScrollBarKeepsItsValueInsideTheContentAndSizesItsThumb()
        {
            var bar = new DxVScrollBar { Maximum = 1000, ViewSize = 250 };
            bar.Value = 5000;
            Assert.Equal(750f, bar.Value);
            bar.Value = -3;
            Assert.Equal(0f, bar.Value);
            float w = 0, h = 400;
            bar.Layout(ref w, ref h, 1f);
            bar.Bounds = new C1.Util.DX.RectF(w, h);
            Assert.Equal(17f, w);
            Assert.Equal(100f, bar.ThumbRect.Height);   // a quarter of the content is seen
            bar.ViewSize = 2000;                        // all of it fits: nothing to scroll
            Assert.False(bar.Scrollable);
            Assert.Equal(0f, bar.Value);
            Assert.True(bar.ThumbRect.IsEmpty);
        }

        [Fact]
        public void AnElementBelongsToOnePanel()
        {
            var box = new Box(1, 1);
            Stack(DxOrientation.Vertical, box);
            Assert.Throws<InvalidOperationException>(() => Stack(DxOrientation.Vertical, box));
        }

        [Fact]
        public void StringsStartAtTheirDefaultsAndSaveOnlyWhatChanged()
        {
            var zoom = new ZoomDialogStrings();
            Assert.Equal("Zoom", zoom.DialogCaption);
            Assert.False(zoom.ShouldSerializeDialogCaption());
            zoom.DialogCaption = null;                   // null is kept as an empty string
            Assert.Equal(string.Empty, zoom.DialogCaption);
            Assert.True(zoom.ShouldSerializeDialogCaption());
            zoom.ResetDialogCaption();
            Assert.Equal("Zoom", zoom.DialogCaption);

            var param = new ParameterStrings();
            Assert.Equal("Apply Parameters", param.ApplyParameters);
            Assert.Equal("(Select All)", param.SelectAllLabel);
        }
    }

    // The pane C1FlexViewerPane shows a document source: a FlexReport generated from its definition over a DataTable
    // (476's BraneLia) and a PDF file written by 014 (443's TorveRexDocumentSource); it zooms, rotates, goes from page to
    // page with a history, finds text and prints. The viewer C1FlexViewer stands on the ribbon, whose licence refuses.
    public class FlexViewerPaneTests
    {
        static void Pump()
        {
            for (int i = 0; i < 5; i++)
                Application.DoEvents();
        }

        static string Hex(C1.TorveRex.TorveRexDocument doc, string text)
        {
            return "<" + string.Concat(System.Linq.Enumerable.Select(doc.TextToBytes(text), b => b.ToString("X2"))) + ">";
        }

        // three US Letter pages by 014's writer, each a blue box and a line of text ("word" on page 2 only), with an
        // outline entry a page
        internal static byte[] MakePdf()
        {
            var doc = new C1.TorveRex.TorveRexDocument { EmbedTrueTypeFonts = false };
            string[] lines = { "Page one", "Page two word", "Page three" };
            for (int i = 0; i < lines.Length; i++)
            {
                if (i > 0)
                    doc.NewPage();
                doc.Write("0 0 1 rg 72 620 200 100 re f\r\n");
                doc.SetFont(new Font("DejaVu Sans", 20f));
                doc.Write("0 g BT\r\n" + doc._cmdFont + "72 500 Td\r\n" + Hex(doc, lines[i]) + " Tj\r\nET\r\n");
                doc._bookmarks.Add(new C1.TorveRex.PdfBookmark("Chapter " + (i + 1), 0, doc.Pages[i], 700));
            }
            var ms = new System.IO.MemoryStream();
            doc.Save(ms);
            return ms.ToArray();
        }

        internal static C1.Win.BeldaTor.TorveRexDocumentSource PdfSource()
        {
            var source = new C1.Win.BeldaTor.TorveRexDocumentSource();
            source.LoadFromStream(new System.IO.MemoryStream(MakePdf()));
            return source;
        }

        // 371's report of two orders (its tests' definition and table)
        internal static C1.Win.FlexReport.BraneLia Report()
        {
            var report = new C1.Win.FlexReport.BraneLia();
            report.Load(new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(NetFx.Tests.FlexReport.FlexReportJobTests.Definition)), "Orders");
            report.DataSource.SetRecordset(NetFx.Tests.FlexReport.FlexReportJobTests.OrdersTable());
            return report;
        }

        // a pane on a shown form, its document set
        static void Show(C1.Win.BeldaTor.BeldaTorSource source, Action<C1FlexViewerPane> test)
        {
            using (var form = new Form { Size = new Size(600, 420) })
            {
                var pane = new C1FlexViewerPane { Dock = DockStyle.Fill };
                form.Controls.Add(pane);
                form.Show();
                Pump();
                pane.DocumentSource = source;
                // a report is generated on the source's worker thread
                for (int i = 0; i < 200 && (pane.Busy || !pane.HasPages); i++)
                {
                    Pump();
                    System.Threading.Thread.Sleep(25);
                }
                Pump();
                test(pane);
                pane.DocumentSource = null;
                form.Close();
            }
        }

        // pixels of the pane within the page's element: dark (text) and strongly blue ones
        static int[] PagePixels(C1FlexViewerPane pane, int pageIndex)
        {
            pane.Refresh();
            using (var bmp = new Bitmap(pane.Width, pane.Height))
            {
                pane.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
                C1.Util.DX.RectF page;
                Assert.True(pane.GetElementBounds(pane.PageHolders[pageIndex].PageElement, true, out page));
                int dark = 0, blue = 0;
                for (int y = (int)page.Top; y < Math.Min(bmp.Height, (int)page.Bottom); y++)
                    for (int x = (int)page.Left; x < Math.Min(bmp.Width, (int)page.Right); x++)
                    {
                        var c = bmp.GetPixel(x, y);
                        if (c.R < 80 && c.G < 80 && c.B < 80) dark++;
                        if (c.B > 200 && c.R < 60 && c.G < 60) blue++;
                    }
                return new[] { dark, blue };
            }
        }

        [Fact]
        public void ShowsAGeneratedReportsPage()
        {
            Show(Report(), pane =>
            {
                Assert.True(pane.HasPages);
                Assert.Equal(1, pane.PageCount);
                // the report's two rows of text (Apple 1.5, Pear 2.25) are drawn inside the page
                Assert.True(PagePixels(pane, 0)[0] > 50);
            });
        }

        [Fact]
        public void ShowsAPdfFileItsOutlineAndFindsTextOnPageTwo()
        {
            Show(PdfSource(), pane =>
            {
                Assert.Equal(3, pane.PageCount);
                Assert.True(pane.HasOutlines);
                Assert.Equal(3, pane.OutlinePanel.Rows.Count);
                pane.ZoomMode = FlexViewerZoomMode.WholePage;
                Pump();
                // page 1 at its size: the box (200 x 100 points of 612 x 792) and the text inside the page
                var px = PagePixels(pane, 0);
                C1.Util.DX.RectF page;
                pane.GetElementBounds(pane.PageHolders[0].PageElement, true, out page);
                float boxArea = page.Width * 200f / 612f * page.Height * 100f / 792f;
                Assert.InRange(px[1], boxArea * 0.8f, boxArea * 1.2f);
                Assert.True(px[0] > 20);

                var found = pane.SearchText("word", false, false, false);
                Assert.NotNull(found);
                Assert.Equal(1, found.GetPage().PageIndex);
                Assert.Equal(1, pane.PageIndex);
                Assert.Null(pane.SearchText("absent", false, false, false));
            });
        }

        // the thumbnails view: each page's picture, rendered on the pane's worker thread (kept as a C1Bitmap) and drawn
        [Fact]
        public void ThumbnailsShowThePagesPictures()
        {
            Show(PdfSource(), pane =>
            {
                pane.ShowThumbnails = true;
                Assert.True(pane.ThumbViewActive);
                Assert.Equal(3, pane.ThumbPanel.Elements.Count);
                int blue = 0;
                for (int i = 0; i < 40 && blue == 0; i++)
                {
                    Pump();
                    System.Threading.Thread.Sleep(50);
                    pane.Refresh();
                    using (var bmp = new Bitmap(pane.Width, pane.Height))
                    {
                        pane.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
                        for (int y = 0; y < bmp.Height; y++)
                            for (int x = 0; x < bmp.Width; x++)
                            {
                                var c = bmp.GetPixel(x, y);
                                if (c.B > 200 && c.R < 60 && c.G < 60) blue++;
                            }
                    }
                }
                Assert.True(blue > 0);   // the pages' blue boxes, small
                pane.ShowThumbnails = false;
                Assert.False(pane.ThumbViewActive);
            });
        }

        [Fact]
        public void ZoomModesRotationAndTheZoomLimits()
        {
            Show(PdfSource(), pane =>
            {
                pane.ZoomMode = FlexViewerZoomMode.ActualSize;
                Pump();
                Assert.Equal(1f, pane.ZoomFactor);
                pane.ZoomMode = FlexViewerZoomMode.PageWidth;
                Pump();
                float pageWidth = pane.ZoomFactor;
                pane.ZoomMode = FlexViewerZoomMode.WholePage;
                Pump();
                Assert.True(pane.ZoomFactor < pageWidth);      // a whole page is smaller than the page's width
                Assert.Equal(FlexViewerZoomMode.WholePage, pane.ZoomMode);

                pane.ZoomFactor = pane.MaxZoomFactor;
                pane.ZoomIn();
                Assert.Equal(pane.MaxZoomFactor, pane.ZoomFactor);
                pane.ZoomFactor = pane.MinZoomFactor;
                pane.ZoomOut();
                Assert.Equal(pane.MinZoomFactor, pane.ZoomFactor);
                pane.ZoomFactor = 1000f;                       // clamped
                Assert.Equal(pane.MaxZoomFactor, pane.ZoomFactor);

                pane.ZoomFactor = 1f;
                Pump();
                var element = pane.PageHolders[0].PageElement;
                float w = element.PixelWidth, h = element.PixelHeight;
                Assert.Equal(612f * 96 / 72, w, 0);            // a letter page, 8.5 inches at 96 dpi
                pane.RotateView = FlexViewerRotateView.Rotation90Clockwise;
                Pump();
                element = pane.PageHolders[0].PageElement;
                Assert.Equal(h, element.PixelWidth, 0);
                Assert.Equal(w, element.PixelHeight, 0);
            });
        }

        [Fact]
        public void PagesAreVisitedWithABackAndForwardHistory()
        {
            Show(PdfSource(), pane =>
            {
                Assert.Equal(0, pane.PageIndex);
                Assert.False(pane.HasBackwardHistory);
                pane.PageIndex = 1;
                Pump();
                Assert.Equal(1, pane.PageIndex);
                Assert.True(pane.HasBackwardHistory);
                pane.NavigateBackward();
                Pump();
                Assert.Equal(0, pane.PageIndex);
                Assert.True(pane.HasForwardHistory);
                pane.NavigateForward();
                Pump();
                Assert.Equal(1, pane.PageIndex);
                Assert.False(pane.HasForwardHistory);
            });
        }

        // printed on the CUPS queue "Virtual" (.ci/run), into a file as the other print tests do
        [Fact]
        public void PrintsTheDocumentsPages()
        {
            string path = System.IO.Path.GetTempFileName();
            try
            {
                Show(PdfSource(), pane =>
                {
                    var settings = new System.Drawing.Printing.PrinterSettings { PrinterName = "Virtual", PrintToFile = true, PrintFileName = path };
                    Assert.True(pane.Print(settings));
                    Assert.Equal(3, System.Linq.Enumerable.Count(System.IO.File.ReadAllLines(path), l => l.StartsWith("%%Page: ")));
                });
                using (var empty = new C1FlexViewerPane())
                    Assert.False(empty.Print());   // nothing to print
            }
            finally
            {
                System.IO.File.Delete(path);
            }
        }

        [Fact]
        public void TheViewerMeetsTheRibbonsLicenceCheck()
        {
            Assert.Throws<System.ComponentModel.LicenseException>(() => new C1FlexViewer());
        }
    }

    // 355's designers of the viewer and its dialog on a form's design surface: their smart tags offer Localize (266's
    // translation editor) before About. Both are made behind the viewer's licence check (the constructor stops there).
    public class FlexViewerDesignTests
    {
        static T BehindLicence<T>()
        {
            var o = (T)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(T));
            var e = Assert.Throws<System.Reflection.TargetInvocationException>(() => typeof(T).GetConstructor(Type.EmptyTypes).Invoke(o, null));
            Assert.IsType<System.ComponentModel.LicenseException>(e.InnerException);
            return o;
        }

        [Fact]
        public void TheViewersAndTheDialogsSmartTagsOfferLocalizeAndAbout()
        {
            using (var surface = new System.ComponentModel.Design.DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (System.ComponentModel.Design.IDesignerHost)surface.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
                var viewer = BehindLicence<C1FlexViewer>();
                host.Container.Add(viewer, "viewer1");
                var dialog = BehindLicence<C1FlexViewerDialog>();
                host.Container.Add(dialog, "dialog1");
                foreach (var designer in new[] { Assert.IsType<C1.Win.FlexViewer.Design.FlexViewerDesigner>(host.GetDesigner(viewer)),
                    (System.ComponentModel.Design.ComponentDesigner)Assert.IsType<C1.Win.FlexViewer.Design.FlexViewerDialogDesigner>(host.GetDesigner(dialog)) })
                {
                    var list = designer.ActionLists[0];
                    Assert.Same(designer.Component, list.Component);
                    var items = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<System.ComponentModel.Design.DesignerActionMethodItem>(list.GetSortedActionItems()));
                    Assert.Equal(new[] { "Localize", "ShowAboutBox" }, System.Linq.Enumerable.Select(items, i => i.MemberName));
                    Assert.Equal("Localize...", items[0].DisplayName);
                    Assert.True(items[0].IncludeAsDesignerVerb);
                }
            }
        }
    }
}
