// The preview pane's own jobs (plan106 P3): the pane shows a generated C1PrintDocument's pages, PageDown/End/Home move
// its start page through its key map, Ctrl+Plus and zoom out step through the zoom steps; the support's rules: a key
// map runs only its keys, a tool bar tag names an action and its flag, two corners span one rectangle. The pane is
// made behind its licence check (PaneHistoryTests.NewPane); the document behind the engine's (155's
// PrintDocumentGenerationTests.NewDocument: with -p:Part=106_C1WinFenleVel the test project compiles 155_C1Tests.cs
// too).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.FenleVel;
using Xunit;

namespace NetFx.Tests
{
    public class PaneSupportTests
    {
        [Fact]
        public void AKeyMapRunsOnlyItsKeys()
        {
            string ran = null;
            var map = new KeyMap();
            map.AddHandler(Keys.PageDown, () => { ran = "down"; return true; });
            map.AddHandler(Keys.Home, () => false);
            Assert.True(map.HandleKey(Keys.PageDown));
            Assert.Equal("down", ran);
            Assert.False(map.HandleKey(Keys.Home));        // its action declined the key
            Assert.False(map.HandleKey(Keys.PageDown | Keys.Shift));
            Assert.False(map.CanHandle(Keys.F5));
            Assert.Throws<ArgumentNullException>(() => map.AddHandler(Keys.A, null));
        }

        [Fact]
        public void AToolBarTagNamesAnActionAndItsFlag()
        {
            Assert.Equal(FenleVelActionEnum.Print, FenleVelAction.ActionFromTag("FenleVelActionEnum.Print"));
            Assert.Equal(FenleVelActionEnum.None, FenleVelAction.ActionFromTag("FenleVelActionEnum.NoSuchAction"));
            Assert.Equal(FenleVelActionEnum.None, FenleVelAction.ActionFromTag(null));
            Assert.Equal(FenleVelActionFlags.Print, FenleVelAction.ActionFlags(FenleVelActionEnum.Print));
            Assert.Equal(FenleVelActionFlags.GoPage, FenleVelAction.ActionFlags(FenleVelActionEnum.GoPageNumber));
            Assert.Equal(FenleVelActionFlags.Find, FenleVelAction.ActionFlags(FenleVelActionEnum.SearchNext));
            Assert.Equal(FenleVelActionFlags.None, FenleVelAction.ActionFlags(FenleVelActionEnum.ZoomIn) & ~FenleVelActionFlags.Zoom);
        }

        [Fact]
        public void TwoCornersSpanOneRectangleInEitherOrder()
        {
            Assert.Equal(Rectangle.FromLTRB(10, 5, 30, 40), DrawingUtil.RectFromCorners(new Point(30, 40), new Point(10, 5)));
            Assert.Equal(new RectangleF(10, 10, 10, 20), DrawingUtil.CenterRect(new SizeF(10, 20), new RectangleF(0, 0, 30, 40)));
        }
    }

    public class FenleVelPaneTests
    {
        // the engine's document behind its own licence check (155's PrintDocumentGenerationTests.NewDocument): three
        // pages of inch-high rows
        static C1.FenleVel.C1PrintDocument ThreePages()
        {
            var doc = PrintDocumentGenerationTests.NewDocument();
            var table = new C1.FenleVel.RenderTable(doc);
            for (int r = 0; r < 20; r++)
                table.Cells[r, 0].RenderObject = new C1.FenleVel.RenderText("row " + r) { Height = "1in" };
            doc.Body.Children.Add(table);
            doc.Generate();
            return doc;
        }

        static void Key(FenleVelPane pane, Keys keys)
        {
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(pane, new object[] { new KeyEventArgs(keys) });
        }

        [Fact]
        public void ThePaneShowsAGeneratedDocumentsPages()
        {
            var doc = ThreePages();
            using (var pane = PaneHistoryTests.NewPane())
            {
                pane.Document = doc;
                Assert.Equal(3, doc.Pages.Count);
                Assert.Equal(doc.Pages.Count, pane.Pages.Count);
                Assert.Equal(0, pane.StartPageIdx);
            }
        }

        [Fact]
        public void PageDownEndAndHomeMoveTheStartPage()
        {
            using (var pane = PaneHistoryTests.NewPane())
            {
                pane.Document = ThreePages();
                pane.ZoomMode = ZoomModeEnum.WholePage;
                Key(pane, Keys.PageDown);
                Assert.Equal(1, pane.StartPageIdx);
                Key(pane, Keys.End);
                Assert.Equal(2, pane.StartPageIdx);
                Key(pane, Keys.Home);
                Assert.Equal(0, pane.StartPageIdx);
            }
        }

        [Fact]
        public void ZoomInAndOutStepThroughTheZoomSteps()
        {
            using (var pane = PaneHistoryTests.NewPane())
            {
                pane.Document = ThreePages();
                pane.ZoomFactor = 1;
                Key(pane, Keys.Add | Keys.Control);
                Assert.Equal(1.25, pane.ZoomFactor, 3);
                pane.DoZoomOut();
                pane.DoZoomOut();
                Assert.Equal(0.75, pane.ZoomFactor, 3);
            }
        }

        [Fact]
        public void ScrollClientMovesByClientPixelsAtTheZoom()
        {
            // at zoom 2 a scroll of 100 client pixels is 50 in preview space, as a drag of the hand tool
            using (var pane = PaneHistoryTests.NewPane())
            {
                pane.Document = ThreePages();
                pane.ZoomFactor = 2;
                float y0 = pane.PreviewScrollPosition.Y;
                pane.ScrollClient(0, 100);
                Assert.Equal(-50, pane.PreviewScrollPosition.Y - y0, 3);
            }
        }
    }
}
