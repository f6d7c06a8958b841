// The preview pane's history (plan106 P2): Back/Forward over zoom and page steps, MaxHistoryLength dropping the
// oldest item, a second document joining VisitedDocuments and Back reopening the first (kept in memory), view states
// compared, the user's storage refused without its event, a page metafile's link and anchor comments (and none read on
// Mono, which cannot enumerate a metafile). The pane is made behind its licence check as 155_C1Tests' NewDocument
// does: its constructor, run on an uninitialized pane, sets its fields and Panel's, is refused by the licence, then
// the init it runs after the check (Init) is called.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using C1.Win.FenleVel;
using Xunit;

namespace NetFx.Tests
{
    public class PaneHistoryTests
    {
        internal static FenleVelPane NewPane()
        {
            Type t = typeof(FenleVelPane);
            var pane = (FenleVelPane)FormatterServices.GetUninitializedObject(t);
            var e = Assert.Throws<TargetInvocationException>(() => t.GetConstructor(Type.EmptyTypes).Invoke(pane, null));
            Assert.IsType<LicenseException>(e.InnerException);
            t.GetMethod("Init", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pane, null);
            pane.Size = new Size(600, 800);
            return pane;
        }

        private static ArrayList Pages(int count, Color color)
        {
            var pages = new ArrayList();
            for (int i = 0; i < count; i++)
            {
                var bmp = new Bitmap(85, 110);
                using (Graphics g = Graphics.FromImage(bmp))
                    g.Clear(color);
                pages.Add(bmp);
            }
            return pages;
        }

        [Fact]
        public void BackAndForwardRestoreZoomAndPage()
        {
            using (FenleVelPane pane = NewPane())
            {
                pane.Document = Pages(5, Color.White);
                double zoom0 = pane.ZoomFactor;
                pane.ZoomFactor = 3;
                pane.StartPageIdx = 3;
                int count = pane.ViewHistory.Count;
                Assert.Equal(3, count);

                pane.HistoryBack();
                Assert.Equal(3, pane.ZoomFactor);
                Assert.NotEqual(3, pane.StartPageIdx);
                pane.HistoryBack();
                Assert.Equal(zoom0, pane.ZoomFactor);
                pane.HistoryForward();
                pane.HistoryForward();
                Assert.Equal(3, pane.StartPageIdx);
                Assert.Equal(count - 1, pane.CurrentHistoryEntryIndex);
            }
        }

        [Fact]
        public void MaxHistoryLengthDropsTheOldest()
        {
            using (FenleVelPane pane = NewPane())
            {
                pane.HistoryOptions.MaxHistoryLength = 3;
                pane.Document = Pages(2, Color.White);
                ViewHistoryItem first = pane.ViewHistory[0];
                pane.ZoomFactor = 0.5;
                pane.ZoomFactor = 0.75;
                pane.ZoomFactor = 1.5;
                Assert.Equal(3, pane.ViewHistory.Count);
                Assert.Equal(-1, first.Index);
                Assert.Null(first.Pane);
                Assert.Throws<ArgumentOutOfRangeException>(() => pane.HistoryOptions.MaxHistoryLength = 1);
            }
        }

        [Fact]
        public void SecondDocumentJoinsVisitedDocumentsAndBackReopensTheFirst()
        {
            using (FenleVelPane pane = NewPane())
            {
                pane.Document = Pages(2, Color.White);
                pane.Document = Pages(4, Color.Gray);
                Assert.Equal(2, pane.VisitedDocuments.Count);
                Assert.Equal(1, pane.CurrentVisitedDocumentIndex);
                Assert.NotNull(pane.VisitedDocuments[0].Storage);
                Assert.NotNull(pane.VisitedDocuments[0].Storage.Data);

                pane.HistoryBack();
                Assert.Equal(0, pane.CurrentVisitedDocumentIndex);
                Assert.Equal(2, ((IList)pane.Document).Count);
                Assert.Equal(2, pane.Pages.Count);
            }
        }

        [Fact]
        public void APageListWithANullEntryIsKeptInTheHistory()
        {
            // the pane shows a page list's images and skips its null entries; keeping it in the history does too
            using (FenleVelPane pane = NewPane())
            {
                ArrayList first = Pages(2, Color.White);
                first.Insert(1, null);
                pane.Document = first;
                Assert.Equal(2, pane.Pages.Count);
                pane.Document = Pages(1, Color.Gray);
                Assert.Equal(2, pane.VisitedDocuments.Count);

                pane.HistoryBack();
                Assert.Equal(2, pane.Pages.Count);
            }
        }

        [Fact]
        public void ViewStatesAreEqualWhenTheViewIs()
        {
            using (FenleVelPane pane = NewPane())
            {
                pane.Document = Pages(2, Color.White);
                ViewState a = ViewState.CreateFromPreviewPane(pane);
                Assert.True(a == ViewState.CreateFromPreviewPane(pane));
                pane.ZoomFactor = pane.ZoomFactor / 2;
                Assert.True(a != ViewState.CreateFromPreviewPane(pane));
            }
        }

        [Fact]
        public void UserStorageThrowsWithoutTheSaveEvent()
        {
            using (FenleVelPane pane = NewPane())
            {
                pane.HistoryOptions.VisitedDocumentStorage = VisitedDocumentStorageEnum.User;
                pane.Document = Pages(1, Color.White);
                Assert.Throws<WinPreviewException>(() => pane.Document = Pages(1, Color.Gray));
            }
        }

        [Fact]
        public void MetafileLinksAreNotReadOnMono()
        {
            // Mono's Graphics.EnumerateMetafile is not implemented: the helper finds none and does not fail
            using (var bmp = new Bitmap(10, 10))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                IntPtr hdc = g.GetHdc();
                System.Drawing.Imaging.Metafile mf;
                try { mf = new System.Drawing.Imaging.Metafile(hdc, System.Drawing.Imaging.EmfType.EmfPlusDual); }
                finally { g.ReleaseHdc(hdc); }
                var links = new C1.FenleVel.C1HyperlinkInfoCollection();
                new MetafileHyperlinksHelper().GetHyperlinksAndAnchors(mf, 0, links, null, 96, 96);
                Assert.Equal(0, links.Count);
            }
        }
        private static byte[] Comment(uint tag, Rectangle rect, string text)
        {
            var ms = new System.IO.MemoryStream();
            var bw = new System.IO.BinaryWriter(ms);
            bw.Write(tag);
            if (text != null)
            {
                bw.Write(rect.Left); bw.Write(rect.Top); bw.Write(rect.Right); bw.Write(rect.Bottom);
                bw.Write((uint)text.Length);
                bw.Write(System.Text.Encoding.Unicode.GetBytes(text));
            }
            bw.Flush();
            byte[] body = ms.ToArray();
            byte[] data = new byte[body.Length + 4];
            BitConverter.GetBytes(body.Length).CopyTo(data, 0);
            body.CopyTo(data, 4);
            return data;
        }

        [Fact]
        public void MetafileCommentsGiveLinksAndAnchors()
        {
            // the records the engines' writers put into a page (019's GdiHyperlinkWriter): a link with no area covers
            // the text drawn up to its end; an anchor names a point; rectangles scale from the device's pixels
            var link = new C1.FenleVel.C1Hyperlink(new C1.FenleVel.C1LinkTargetAnchor("top"), "go to top");
            var links = new C1.FenleVel.C1HyperlinkInfoCollection();
            var anchors = new C1.FenleVel.C1AnchorInfoCollection();
            var helper = new MetafileHyperlinksHelper();
            helper.Begin(2, links, anchors, 2f, 2f);
            helper.Read(System.Drawing.Imaging.EmfPlusRecordType.EmfGdiComment, Comment(0x88880002, Rectangle.Empty, link.GetFormattedUriString(null)));
            var textBounds = new byte[40];
            BitConverter.GetBytes(10).CopyTo(textBounds, 0); BitConverter.GetBytes(20).CopyTo(textBounds, 4);
            BitConverter.GetBytes(50).CopyTo(textBounds, 8); BitConverter.GetBytes(30).CopyTo(textBounds, 12);
            helper.Read(System.Drawing.Imaging.EmfPlusRecordType.EmfExtTextOutW, textBounds);
            helper.Read(System.Drawing.Imaging.EmfPlusRecordType.EmfGdiComment, Comment(0x88880003, Rectangle.Empty, null));
            helper.Read(System.Drawing.Imaging.EmfPlusRecordType.EmfGdiComment, Comment(0x88880001, new Rectangle(5, 6, 0, 0), "%PDFName|top"));

            Assert.Equal(1, links.Count);
            Assert.Equal("go to top", links[0].StatusText);
            Assert.NotNull(links.FindHyperlink(2, new C1.FenleVel.PointD(60, 50)));
            Assert.Null(links.FindHyperlink(2, new C1.FenleVel.PointD(10, 10)));
            Assert.Null(links.FindHyperlink(1, new C1.FenleVel.PointD(60, 50)));
            C1.FenleVel.C1AnchorInfo anchor = anchors.FindByName("top");
            Assert.Equal(2, anchor.PageIndex);
            Assert.Equal(10, anchor.Point.X);
        }
    }
}
