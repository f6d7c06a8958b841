// The preview's views (plan106 P4: src/PaneViews*.cs) over a pane showing two pages (pictures, or a document
// with an outline). The pane's
// licence check refuses: the pane is made behind it (its field initializers and Panel's constructor run, then Init,
// which the constructor calls after the check), as the engine's document is in 155_C1Tests.cs.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.FenleVel;
using C1.Win.FenleVel;
using Xunit;

namespace NetFx.Tests
{
    public class FenleVelViewsTests
    {
        private static T BehindLicence<T>(string init) where T : class
        {
            var t = typeof(T);
            var obj = (T)FormatterServices.GetUninitializedObject(t);
            var e = Assert.Throws<TargetInvocationException>(() => t.GetConstructor(Type.EmptyTypes).Invoke(obj, null));
            Assert.IsType<LicenseException>(e.InnerException);
            t.GetMethod(init, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(obj, null);
            return obj;
        }

        private static FenleVelPane PaneOver(object document)
        {
            var pane = BehindLicence<FenleVelPane>("Init");
            pane.Size = new Size(600, 400);
            pane.Document = document;
            return pane;
        }

        // two pages made beforehand (a page list of pictures)
        private static FenleVelPane PaneWithTwoPictures()
        {
            return PaneOver(new List<Image> { new Bitmap(85, 110), new Bitmap(85, 110) });
        }

        // a document of two landscape pages (three 3 x 2 inch pictures on the first, two on the second), an outline
        // entry a page
        private static FenleVelPane PaneWithAnOutline()
        {
            C1PrintDocument.UsePrinterForDefaultPageSettings = false;
            var doc = BehindLicence<C1PrintDocument>("InitDocument");
            doc.PageLayout.PageSettings.Landscape = true;
            for (int i = 0; i < 5; i++)
                doc.Body.Children.Add(new RenderImage(new Bitmap(30, 20)) { Width = "3in", Height = "2in" });
            doc.Outlines.Add(new OutlineNode("first") { LinkTarget = new C1LinkTargetPage(1) });
            doc.Outlines.Add(new OutlineNode("second") { LinkTarget = new C1LinkTargetPage(2) });
            doc.Generate();
            return PaneOver(doc);
        }

        [Fact]
        public void TheThumbnailViewListsAPageAnItemAndSelectingOneMovesThePane()
        {
            var pane = PaneWithTwoPictures();
            using (var view = new FenleVelThumbnailView { PreviewPane = pane })
            {
                Assert.Equal(2, pane.Pages.Count);
                Assert.Equal(new[] { "Page 1", "Page 2" }, new[] { view.Items[0].Text, view.Items[1].Text });
                Assert.True(view.Items[0].Selected);      // the pane's page is selected in turn
                view.Items[1].Selected = true;
                Assert.Equal(1, pane.StartPageIdx);
                view.PageNoFmt = "{0}";
                Assert.Equal("2", view.Items[1].Text);
                Assert.True(view.ShouldSerializePageNoFmt());
                view.ResetPageNoFmt();
                Assert.False(view.ShouldSerializePageNoFmt());
                Assert.Throws<ArgumentOutOfRangeException>(() => view.ThumbnailSize = new Size(300, 96));
            }
        }

        private class ClickableOutline : FenleVelOutlineView
        {
            public void Click(TreeNode node)
            {
                OnNodeMouseClick(new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
            }
        }

        [Fact]
        public void TheOutlineViewShowsTheDocumentsOutlineAndANodeJumpsToItsPage()
        {
            var pane = PaneWithAnOutline();
            using (var view = new ClickableOutline { PreviewPane = pane })
            {
                Assert.False(view.EmptyOutline);
                Assert.Equal("second", view.Nodes[1].Text);
                view.Click(view.Nodes[1]);
                Assert.Equal(1, pane.StartPageIdx);
                view.FollowPreviewPage = true;
                pane.StartPageIdx = 0;
                Assert.Same(view.Nodes[0], view.SelectedNode);
                view.PreviewPane = null;
                Assert.True(view.EmptyOutline);
            }
        }

        [Fact]
        public void TheSearchPanelReportsNoInstancesInPicturesAndItsHideButtonAsksToBeHidden()
        {
            var pane = PaneWithTwoPictures();
            using (var panel = new FenleVelTextSearchPanel { PreviewPane = pane })
            {
                panel.SearchTextBox.Text = "Bruno";
                Assert.Equal(0, panel.Search());
                Assert.Equal("No instances found", panel.ResultText);
                Assert.Equal("No instances found", pane.StatusText);
                bool raised = false;
                panel.DesiredVisibleChanged += (s, e) => raised = true;
                panel.HideButton.PerformClick();
                Assert.False(panel.DesiredVisible);
                Assert.True(raised);
            }
        }
    }
}
