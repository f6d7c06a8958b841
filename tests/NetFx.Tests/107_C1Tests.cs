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
}
