using System;
using System.Globalization;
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
            using (var preview = PrintPreviewControlTests.MakePreview(PrintPreviewControlTests.MakeDocument(400, "Summary of the quarter")))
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
                    Assert.Equal(3, preview.StartPage);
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

        [Fact]
        public void PagesThroughTheDocumentWithinItsPages()
        {
            using (var preview = MakePreview(MakeDocument(400)))
            {
                Assert.Equal(4, preview.PageCount);
                preview.StartPage = 2;
                Assert.Equal(2, preview.StartPage);
                preview.StartPage = 9;
                Assert.Equal(3, preview.StartPage);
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
            using (var preview = MakePreview(MakeDocument(400)))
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
            preview.Document = MakeDocument(400);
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
            // "Summary of the quarter" stands first on page 1 and last on page 4; each page's header says "Report"
            using (var preview = MakePreview(MakeDocument(400, "Summary of the quarter")))
            {
                Assert.Equal(4, preview.PageCount);
                Assert.True(preview.FindText("summary", false, false, true));
                Assert.Equal(0, preview.StartPage);
                Assert.True(preview.FindText("summary", false, false, true));
                Assert.Equal(3, preview.StartPage);
                Assert.False(preview.FindText("summary", false, false, true));
                Assert.Equal(3, preview.StartPage);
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
}
