using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1PrintPreview;
using Xunit;

namespace NetFx.Tests
{
    // a find form of the user's own class, which the dialog creates by its name
    public class PreviewTestFindForm : C1FindTextForm
    {
        public static PreviewTestFindForm Last;

        public PreviewTestFindForm()
        {
            Last = this;
        }

        public void ClickFindNext() { m_btnFindNext.PerformClick(); }
        public ComboBox History { get { return m_cmbFindWhat; } }
        public string FindNextText { get { return m_btnFindNext.Text; } }
    }

    public class PrintPreviewTests : IDisposable
    {
        readonly CultureInfo _culture = Thread.CurrentThread.CurrentUICulture;

        // the preview's string tables are read once, in the culture of the first form made: Japanese here
        public PrintPreviewTests()
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("ja-JP");
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentUICulture = _culture;
        }

        // on a design surface the control gets its designer, whose About verb names the assembly's product in the
        // preview's strings (Japanese here)
        [Fact]
        public void OnADesignSurfaceThePreviewOffersItsAboutVerb()
        {
            using (var surface = new System.ComponentModel.Design.DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (System.ComponentModel.Design.IDesignerHost)surface.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
                var preview = (C1PrintPreview)host.CreateComponent(typeof(C1PrintPreview));
                var verbs = host.GetDesigner(preview).Verbs;
                Assert.Single(verbs);
                Assert.Equal("C1.Win.C1PrintPreviewのバージョン情報...", verbs[0].Text);
                verbs[0].Invoke();
            }
        }

        [Fact]
        public void FindNextInTheModelessDialogAsksTheOwnerToFindAndKeepsTheText()
        {
            using (var owner = new Form())
            {
                var dialog = new FindDialog(typeof(PreviewTestFindForm).FullName);
                var form = PreviewTestFindForm.Last;
                int requests = 0;
                dialog.FindRequest += (s, e) => requests++;
                owner.Show();
                dialog.Show(owner);
                try
                {
                    dialog.Text = "Total";
                    dialog.MatchCase = true;
                    dialog.SearchDown = false;
                    form.ClickFindNext();
                    dialog.Text = "Sum";
                    form.ClickFindNext();
                    dialog.Text = "Total";
                    form.ClickFindNext();

                    Assert.Equal(3, requests);
                    Assert.Equal("Total", dialog.Text);
                    Assert.True(dialog.MatchCase);
                    Assert.False(dialog.SearchDown);
                    // the newest search first, each text once
                    Assert.Equal(new object[] { "Total", "Sum" }, new System.Collections.ArrayList(form.History.Items).ToArray());
                    // closing only hides the form, which shows again
                    form.Close();
                    Assert.False(form.Visible);
                    dialog.Show(owner);
                    Assert.True(form.Visible);
                }
                finally
                {
                    dialog.Hide();
                    form.Dispose();
                }
            }
        }

        // shown modally, Find Next ends ShowDialog with OK and keeps the text
        [Fact]
        public void FindNextInTheModalDialogEndsItWithOK()
        {
            var dialog = new FindDialog(typeof(PreviewTestFindForm).FullName);
            var form = PreviewTestFindForm.Last;
            int ticks = 0;
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    if (!form.Visible || form.IsDisposed || ++ticks > 100)
                        return;
                    if (ticks == 1)
                    {
                        dialog.Text = "Total";
                        form.ClickFindNext();
                    }
                    else
                        form.Dispose(); // the modal loop did not end: end it so the test fails instead of hanging
                };
                timer.Start();
                try
                {
                    Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                    Assert.Equal("Total", dialog.Text);
                }
                finally
                {
                    timer.Stop();
                    form.Dispose();
                }
            }
        }

        [Fact]
        public void FindFormClassMustBeAFindTextForm()
        {
            var e = Assert.Throws<ArgumentException>(() => new FindDialog(typeof(Form).FullName));
            Assert.Contains(typeof(C1FindTextForm).FullName, e.Message);
            Assert.Throws<ArgumentException>(() => new FindDialog("No.Such.FindForm"));
        }

        [Fact]
        public void PreviewAnswersItsFindDialog()
        {
            using (var owner = new Form())
            using (var preview = PrintPreviewControlTests.MakePreview(PrintPreviewControlTests.MakeDocument(PrintPreviewControlTests.Long, "Summary of the quarter")))
            {
                owner.Controls.Add(preview);
                owner.Show();
                preview.FindDialog = new FindDialog(typeof(PreviewTestFindForm).FullName);
                var form = PreviewTestFindForm.Last;
                preview.ShowFindDialog();
                try
                {
                    preview.FindDialog.Text = "Summary";
                    form.ClickFindNext();
                    form.ClickFindNext();
                    Assert.Equal(preview.PageCount - 1, preview.StartPage);
                }
                finally
                {
                    preview.FindDialog.Hide();
                    form.Dispose();
                }
            }
        }

        [Fact]
        public void FindFormIsShownInTheUserInterfaceCulture()
        {
            new FindDialog(typeof(PreviewTestFindForm).FullName);
            using (var form = PreviewTestFindForm.Last)
            {
                Assert.Equal("検索", form.Text);
                Assert.Equal("次を検索", form.FindNextText);
            }
        }
    }

    // the preview control over a generated print document of 016_C1: Letter pages (816x1056 pixels at zoom 1)
    public class PrintPreviewControlTests
    {
        // repeats that make at least the four pages the tests visit in any installed font (6 in DejaVu Sans, 5 in URW's
        // Nimbus Sans, which fontconfig gives for Arial where ghostscript's fonts are installed)
        internal const int Long = 600;

        internal static C1.C1PrintDocument.C1PrintDocument MakeDocument(int repeats, string last = null)
        {
            var doc = new C1.C1PrintDocument.C1PrintDocument();
            if (last != null)
            {
                doc.PageHeader.RenderObjects.Add(new C1.C1PrintDocument.RenderText("Report"));
                doc.Body.Children.Add(new C1.C1PrintDocument.RenderText(last));
            }
            doc.Body.Children.Add(new C1.C1PrintDocument.RenderText(string.Join(" ", System.Linq.Enumerable.Repeat("The figures of the quarter are listed below.", repeats))));
            if (last != null)
                doc.Body.Children.Add(new C1.C1PrintDocument.RenderText(last));
            doc.Generate();
            return doc;
        }

        internal static C1PrintPreview MakePreview(C1.C1PrintDocument.C1PrintDocument doc)
        {
            var preview = new C1PrintPreview { AutoScroll = false, Size = new System.Drawing.Size(836, 600) };
            preview.BeginInit();
            preview.Document = doc;
            preview.EndInit();
            return preview;
        }

        // the pages in a PostScript file that the printer's driver wrote (Mono prints to a file through cairo)
        internal static int PrintedPages(string path)
        {
            return System.IO.File.ReadAllLines(path).Count(l => l.StartsWith("%%Page: "));
        }

        internal static System.Drawing.Printing.PrinterSettings ToFile(string path)
        {
            return new System.Drawing.Printing.PrinterSettings { PrintToFile = true, PrintFileName = path };
        }

        // the preview prints its document's pages on the installed printer (CUPS's PDF queue: .ci/run), here into a
        // file; a page range prints only its pages
        [Fact]
        public void PrintsTheDocumentsPagesAndAPageRange()
        {
            string path = System.IO.Path.GetTempFileName();
            try
            {
                using (var preview = MakePreview(MakeDocument(Long)))
                {
                    preview.PrinterSettings = ToFile(path);
                    preview.Print();
                    Assert.Equal(preview.PageCount, PrintedPages(path));
                    // the pages' text is drawn: its font is embedded
                    Assert.Contains(System.IO.File.ReadAllLines(path), l => l.StartsWith("/FontName "));

                    preview.PrinterSettings.PrintRange = System.Drawing.Printing.PrintRange.SomePages;
                    preview.PrinterSettings.FromPage = 2;
                    preview.PrinterSettings.ToPage = 3;
                    preview.Print();
                    Assert.Equal(2, PrintedPages(path));
                }
                using (var empty = new C1PrintPreview())
                    Assert.Throws<InvalidOperationException>(() => empty.Print());
            }
            finally
            {
                System.IO.File.Delete(path);
            }
        }

        [Fact]
        public void PagesThroughTheDocumentWithinItsPages()
        {
            using (var preview = MakePreview(MakeDocument(Long)))
            {
                Assert.InRange(preview.PageCount, 4, 9);
                preview.StartPage = 2;
                Assert.Equal(2, preview.StartPage);
                preview.StartPage = 9;
                Assert.Equal(preview.PageCount - 1, preview.StartPage);
                preview.StartPage = -1;
                Assert.Equal(0, preview.StartPage);
                // a new document is shown from its first page
                preview.StartPage = 3;
                preview.Document = MakeDocument(10);
                Assert.Equal(1, preview.PageCount);
                Assert.Equal(0, preview.StartPage);
            }
        }

        [Fact]
        public void ZoomModesFitThePageIntoTheView()
        {
            using (var preview = MakePreview(MakeDocument(Long)))
            {
                // whole page: the height limits (580 / 1056); page width: 816 / 816
                Assert.Equal(ZoomModeEnum.WholePage, preview.ZoomMode);
                Assert.Equal(580 / 1056.0, preview.ZoomFactor, 3);
                preview.ZoomMode = ZoomModeEnum.PageWidth;
                Assert.Equal(1.0, preview.ZoomFactor, 3);
                preview.Size = new System.Drawing.Size(428, 600);
                Assert.Equal(0.5, preview.ZoomFactor, 3);
                // a factor set by hand turns the mode to Custom and stays through resizing, within its bounds
                preview.ZoomFactor = 2;
                Assert.Equal(ZoomModeEnum.Custom, preview.ZoomMode);
                preview.Size = new System.Drawing.Size(836, 600);
                Assert.Equal(2, preview.ZoomFactor, 3);
                Assert.Equal(new System.Drawing.Size(1652, 2132), preview.AutoScrollMinSize);
                preview.ZoomFactor = 50;
                Assert.Equal(5, preview.ZoomFactor, 3);
                preview.ZoomMode = ZoomModeEnum.ActualSize;
                Assert.Equal(1, preview.ZoomFactor, 3);
            }
        }

        [Fact]
        public void InitializationDefersTheLayout()
        {
            var preview = new C1PrintPreview { Size = new System.Drawing.Size(836, 600) };
            preview.BeginInit();
            preview.Document = MakeDocument(Long);
            Assert.Equal(1.0, preview.ZoomFactor, 3);
            preview.EndInit();
            Assert.Equal(580 / 1056.0, preview.ZoomFactor, 3);
            // an empty document leaves the factor as it was and scrolls nothing
            preview.Document = new C1.C1PrintDocument.C1PrintDocument();
            Assert.Equal(0, preview.PageCount);
            Assert.Equal(System.Drawing.Size.Empty, preview.AutoScrollMinSize);
            preview.Dispose();
        }

        [Fact]
        public void FindsTextPageByPageAndKeepsThePageWhenNotFound()
        {
            // "Summary of the quarter" stands first on the first page and last on the last; each page's header says "Report"
            using (var preview = MakePreview(MakeDocument(Long, "Summary of the quarter")))
            {
                int last = preview.PageCount - 1;
                Assert.True(preview.FindText("summary", false, false, true));
                Assert.Equal(0, preview.StartPage);
                Assert.True(preview.FindText("summary", false, false, true));
                Assert.Equal(last, preview.StartPage);
                Assert.False(preview.FindText("summary", false, false, true));
                Assert.Equal(last, preview.StartPage);
                Assert.True(preview.FindText("summary", false, false, false));
                Assert.Equal(0, preview.StartPage);
                // each header in turn, then the same searched up
                Assert.True(preview.FindText("Report", true, false, true));
                Assert.Equal(1, preview.FoundPage);
                Assert.True(preview.FindText("Report", true, false, true));
                Assert.Equal(2, preview.StartPage);
                Assert.True(preview.FindText("Report", true, false, false));
                Assert.Equal(1, preview.StartPage);
                // case and whole words
                Assert.False(preview.FindText("REPORT", true, false, true));
                Assert.False(preview.FindText("quart", false, true, true));
                Assert.Equal(1, preview.StartPage);
                Assert.True(preview.FindText("quart", false, false, true));
            }
        }
    }
    // the hyperlinks and anchors of a preview page, read from its metafile's records (Mono enumerates no EMF records: the
    // tests hand the records to the page's record reader, the callback its metafile enumeration calls)
    public class PrintPreviewPageHyperlinkTests
    {
        // a GDI comment record's data: its byte count, then the comment (the tag, and for a link's start or an anchor
        // the rectangle and the text)
        static byte[] Comment(uint tag, System.Drawing.Rectangle rect, string text)
        {
            var body = new System.IO.MemoryStream();
            var bw = new System.IO.BinaryWriter(body);
            bw.Write(tag);
            if (text != null)
            {
                bw.Write(rect.Left); bw.Write(rect.Top); bw.Write(rect.Right); bw.Write(rect.Bottom);
                bw.Write((uint)text.Length);
                bw.Write(System.Text.Encoding.Unicode.GetBytes(text));
            }
            byte[] comment = body.ToArray();
            var ms = new System.IO.MemoryStream();
            new System.IO.BinaryWriter(ms).Write(comment.Length);
            ms.Write(comment, 0, comment.Length);
            return ms.ToArray();
        }

        // an ExtTextOutW record's data: its bounds (RECTL, right and bottom inclusive) first
        static byte[] TextOut(int left, int top, int right, int bottom)
        {
            var ms = new System.IO.MemoryStream();
            var bw = new System.IO.BinaryWriter(ms);
            bw.Write(left); bw.Write(top); bw.Write(right); bw.Write(bottom);
            bw.Write(new byte[60]);
            return ms.ToArray();
        }

        static void Play(object collection, System.Drawing.Imaging.EmfPlusRecordType type, byte[] data)
        {
            var callback = collection.GetType().GetMethod("ParseHyperlinksCallback",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var pin = System.Runtime.InteropServices.GCHandle.Alloc(data, System.Runtime.InteropServices.GCHandleType.Pinned);
            try { Assert.True((bool)callback.Invoke(collection, new object[] { type, 0, data.Length, pin.AddrOfPinnedObject(), null })); }
            finally { pin.Free(); }
        }

        // a link that the document wrote around a text (begin comment with the link to page 3, the text, the end
        // comment) covers the text's bounds on the page; a click there finds it, and it leads to page 3
        [Fact]
        public void ALinkAroundATextLeadsToItsPage()
        {
            string xml = new C1.Util.Xml.Serialization.Serializer().Serialize(
                new C1.C1PrintDocument.C1Hyperlink { LinkTarget = new C1.C1PrintDocument.C1LinkTargetPage(3) },
                (System.Reflection.MemberInfo)null, (System.Xml.Serialization.XmlSerializerNamespaces)null);
            var links = new HyperlinkCollection();
            Play(links, System.Drawing.Imaging.EmfPlusRecordType.EmfGdiComment, Comment(0x88880002, System.Drawing.Rectangle.Empty, xml));
            Play(links, System.Drawing.Imaging.EmfPlusRecordType.EmfExtTextOutW, TextOut(10, 20, 109, 39));
            Play(links, System.Drawing.Imaging.EmfPlusRecordType.EmfGdiComment, Comment(0x88880003, System.Drawing.Rectangle.Empty, null));
            Assert.Single(links);
            Assert.Equal(new System.Drawing.Rectangle(10, 20, 100, 20), links[0].Area);
            EmfHyperlinkItem hit = links.LinkAt(new System.Drawing.Point(50, 30));
            Assert.Same(links, hit.Collection);
            Assert.Equal(3, Assert.IsType<C1.C1PrintDocument.C1LinkTargetPage>(hit.LinkTarget).PageNo);
            Assert.Null(links.LinkAt(new System.Drawing.Point(5, 5)));
        }

        // a link comment that carries its rectangle is complete at once; a link that ends before anything was drawn in
        // it is dropped; comments of other programs are skipped
        [Fact]
        public void ALinkWithoutAreaIsDropped()
        {
            string xml = new C1.Util.Xml.Serialization.Serializer().Serialize(
                new C1.C1PrintDocument.C1Hyperlink { LinkTarget = new C1.C1PrintDocument.C1LinkTargetFile("a.pdf") },
                (System.Reflection.MemberInfo)null, (System.Xml.Serialization.XmlSerializerNamespaces)null);
            var links = new HyperlinkCollection();
            Play(links, System.Drawing.Imaging.EmfPlusRecordType.EmfGdiComment, Comment(0x12345678, System.Drawing.Rectangle.Empty, null));
            Play(links, System.Drawing.Imaging.EmfPlusRecordType.EmfGdiComment, Comment(0x88880002, System.Drawing.Rectangle.Empty, xml));
            Play(links, System.Drawing.Imaging.EmfPlusRecordType.EmfGdiComment, Comment(0x88880003, System.Drawing.Rectangle.Empty, null));
            Assert.Empty(links);
        }

        // the anchors of the pages keep their page's index as pages are removed: a removed page's anchors go, the later
        // pages' anchors move down; an anchor is found by its name
        [Fact]
        public void AnchorsFollowTheirPagesAsPagesAreRemoved()
        {
            var anchors = new AnchorCollection();
            anchors.AddAnchor(new EmfAnchorItem { Name = "Intro", Index = 0 });
            anchors.AddAnchor(new EmfAnchorItem { Name = "Totals", Index = 2 });
            anchors.AddAnchor(new EmfAnchorItem { Name = "Gone", Index = 1 });
            anchors.RemovePage(1);
            Assert.Null(anchors.FindByName("Gone"));
            Assert.Equal(1, anchors.FindByName("Totals").Index);
            Assert.Equal(0, anchors.FindByName("Intro").Index);
        }

        // a page of a bitmap has no hyperlinks to read
        [Fact]
        public void ABitmapPageHasNoHyperlinks()
        {
            using (var bmp = new System.Drawing.Bitmap(20, 20))
                Assert.False(new PreviewPage(bmp).HasHyperlinksInfo);
        }
    }

    // the preview's history: each change of page, zoom, found text or document is kept as HistoryOptions allow, and
    // Back/Forward return to the views kept
    public class PrintPreviewHistoryTests
    {
        static C1.C1PrintDocument.C1PrintDocument Doc(int repeats) { return PrintPreviewControlTests.MakeDocument(repeats); }

        [Fact]
        public void BackAndForwardReturnToTheEarlierViews()
        {
            using (var preview = PrintPreviewControlTests.MakePreview(Doc(PrintPreviewControlTests.Long)))
            {
                preview.StartPage = 2;
                preview.ZoomFactor = 1.5;
                preview.StartPage = 3;
                Assert.Equal(4, preview.History.Count);
                Assert.True(preview.GoBack());
                Assert.Equal(2, preview.StartPage);
                Assert.Equal(ZoomModeEnum.Custom, preview.ZoomMode);
                Assert.True(preview.GoBack());
                Assert.Equal(ZoomModeEnum.WholePage, preview.ZoomMode);
                Assert.True(preview.GoBack());
                Assert.Equal(0, preview.StartPage);
                Assert.False(preview.GoBack());
                Assert.True(preview.GoForward());
                Assert.Equal(2, preview.StartPage);
                // a new step drops the views after the current one
                preview.StartPage = 1;
                Assert.False(preview.CanGoForward);
                Assert.Equal(3, preview.History.Count);
            }
        }

        [Fact]
        public void BackAndForwardReturnToTheVisitedDocuments()
        {
            var a = Doc(PrintPreviewControlTests.Long);
            var b = Doc(10);
            using (var preview = PrintPreviewControlTests.MakePreview(a))
            {
                preview.StartPage = 2;
                preview.Document = b;
                Assert.Equal(2, preview.VisitedDocuments.Count);
                Assert.True(preview.GoBack());
                Assert.Same(a, preview.Document);
                Assert.Equal(2, preview.StartPage);
                Assert.Same(preview.VisitedDocuments[0], preview.CurrentVisitedDocument);
                Assert.True(preview.GoForward());
                Assert.Same(b, preview.Document);
                Assert.Equal(1, preview.PageCount);
            }
        }

        [Fact]
        public void OnlyTheSavedActionsAreKept()
        {
            using (var preview = PrintPreviewControlTests.MakePreview(Doc(PrintPreviewControlTests.Long)))
            {
                int changed = 0;
                preview.HistoryOptions.Changed += delegate { changed++; };
                preview.HistoryOptions.SavedActions = HistorySavedActionsEnum.All & ~HistorySavedActionsEnum.StartPageChange;
                Assert.Equal(1, changed);
                preview.StartPage = 2;
                preview.ZoomMode = ZoomModeEnum.PageWidth;
                Assert.True(preview.GoBack());
                // the page change was not kept: back to the opened view's page and zoom
                Assert.Equal(0, preview.StartPage);
                Assert.Equal(ZoomModeEnum.WholePage, preview.ZoomMode);
            }
        }

        [Fact]
        public void FoundTextIsKeptAsOneStep()
        {
            using (var preview = PrintPreviewControlTests.MakePreview(PrintPreviewControlTests.MakeDocument(PrintPreviewControlTests.Long, "Totals")))
            {
                // the first match is on the first page, the next on the last: each find is one step, not a page change
                Assert.True(preview.FindText("Totals", false, true, true));
                Assert.True(preview.FindText("Totals", false, true, true));
                Assert.Equal(preview.PageCount - 1, preview.StartPage);
                Assert.Equal(HistorySavedActionsEnum.TextSearch, preview.History[preview.History.Count - 1].UserAction);
                Assert.Equal(3, preview.History.Count);
                preview.GoBack();
                Assert.Equal(0, preview.StartPage);
            }
        }

        [Fact]
        public void AnEndedScrollKeepsItsView()
        {
            using (var form = new Form { ClientSize = new System.Drawing.Size(836, 600) })
            using (var preview = PrintPreviewControlTests.MakePreview(Doc(PrintPreviewControlTests.Long)))
            {
                form.Controls.Add(preview);
                form.Show();
                preview.ZoomMode = ZoomModeEnum.ActualSize;
                preview.AutoScroll = true;
                Application.DoEvents();
                preview.AutoScrollPosition = new System.Drawing.Point(0, 200);
                Assert.Equal(-200, preview.AutoScrollPosition.Y);
                var onScroll = typeof(ScrollableControl).GetMethod("OnScroll", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                onScroll.Invoke(preview, new object[] { new ScrollEventArgs(ScrollEventType.EndScroll, 200, ScrollOrientation.VerticalScroll) });
                var kept = preview.History[preview.History.Count - 1];
                Assert.Equal(HistorySavedActionsEnum.Scroll, kept.UserAction);
                Assert.Equal(200, kept.ViewState.TopLeft.Y);
                preview.AutoScrollPosition = System.Drawing.Point.Empty;
                preview.GoBack();
                preview.GoForward();
                Assert.Equal(-200, preview.AutoScrollPosition.Y);
            }
        }

        [Fact]
        public void HistoryKeepsAtMostMaxHistoryLengthItems()
        {
            using (var preview = PrintPreviewControlTests.MakePreview(Doc(PrintPreviewControlTests.Long)))
            {
                preview.HistoryOptions.MaxHistoryLength = 1; // below 2: ignored
                Assert.Equal(64, preview.HistoryOptions.MaxHistoryLength);
                preview.HistoryOptions.MaxHistoryLength = 3;
                preview.StartPage = 1;
                preview.StartPage = 2;
                preview.StartPage = 3;
                Assert.Equal(3, preview.History.Count);
                Assert.True(preview.GoBack());
                Assert.True(preview.GoBack());
                Assert.False(preview.GoBack());
                Assert.Equal(1, preview.StartPage);
                Assert.Throws<ArgumentOutOfRangeException>(() => preview.HistoryOptions.MaxVisitedDocuments = 1);
            }
        }

        [Fact]
        public void AnAddingHandlerMayCancelAnItemOrADocument()
        {
            using (var preview = PrintPreviewControlTests.MakePreview(Doc(PrintPreviewControlTests.Long)))
            {
                preview.HistoryItemAdding += (s, e) => e.Cancel = e.HistoryItem.UserAction == HistorySavedActionsEnum.Zoom;
                preview.VisitedDocumentAdding += (s, e) => e.Cancel = true;
                preview.ZoomMode = ZoomModeEnum.ActualSize;
                Assert.Single(preview.History.Cast<C1ViewHistoryItem>());
                preview.Document = Doc(10);
                Assert.Single(preview.VisitedDocuments.Cast<C1VisitedDocument>());
                Assert.Null(preview.CurrentVisitedDocument);
            }
        }

        [Fact]
        public void TheOldestVisitedDocumentGoesWithItsViews()
        {
            using (var preview = PrintPreviewControlTests.MakePreview(Doc(PrintPreviewControlTests.Long)))
            {
                preview.HistoryOptions.MaxVisitedDocuments = 2;
                preview.StartPage = 3;
                preview.Document = Doc(10);
                preview.Document = Doc(20);
                Assert.Equal(2, preview.VisitedDocuments.Count);
                Assert.Equal(2, preview.History.Count);
                Assert.True(preview.GoBack());
                Assert.False(preview.CanGoBack);
            }
        }

        [Fact]
        public void ImagePagesAreKeptInAMemoryStreamAndReadBack()
        {
            using (var preview = new C1PrintPreview())
            using (var bmp = new System.Drawing.Bitmap(40, 60))
            {
                preview.Pages.DoAddPage(bmp, null);
                preview.Pages.DoAddPage(bmp, null);
                var state = new MemoryPageState(preview);
                state.Save2();
                preview.Pages.Clear();
                state.Load();
                Assert.Equal(2, preview.Pages.Count);
                Assert.Equal(new System.Drawing.Size(40, 60), preview.Pages[1].PageImage.Size);
            }
        }
    }
}
