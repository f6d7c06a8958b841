using System;
using System.Linq;
using System.Windows.Forms;
using C1.C1PrintDocument;
using C1.C1PrintDocument.Export;
using C1.C1PrintDocument.Util;
using Xunit;

namespace NetFx.Tests
{
    // a document info form of the user's own class, which the dialog creates by its name
    public class PrintDocTestInfoForm : DocumentInfoForm
    {
        public TextBox TitleBox { get { return m_txtTitle; } }
        public Label TitleLabel { get { return m_lblTitle; } }
        public TextBox KeywordsBox { get { return m_txtKeywords; } }
        public TextBox ManagerBox { get { return m_txtManager; } }
    }

    // a PDF options form of the user's own class: the test types into the confirmation boxes and presses OK
    public class PrintDocTestPdfForm : PdfOptionsForm
    {
        public void ConfirmOwner(string text) { m_txtSecurityConfirmOwnerPassword.Text = text; }
        public void PressOK() { m_btnOK.PerformClick(); }
    }

    public class PrintDocumentTests
    {
        // presses OK in the PDF options form and answers the message box it shows (modal) with the given result; gives
        // the box's caption
        static string PressOKAnswering(PrintDocTestPdfForm form, DialogResult answer)
        {
            string shown = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Modal);
                if (box == null)
                    return;
                timer.Stop();
                shown = box.Text;
                box.DialogResult = answer;
            };
            timer.Start();
            form.PressOK();
            timer.Stop();
            timer.Dispose();
            return shown;
        }

        // the PDF export's security options: a password typed twice differently is refused; restrictions without an
        // owner password are accepted only once the user agrees
        [Fact]
        public void PdfOptionsRefuseMismatchedPasswordsAndAskBeforeUnprotectedRestrictions()
        {
            var dialog = new PdfOptionsDialog(typeof(PrintDocTestPdfForm).FullName);
            var form = (PrintDocTestPdfForm)dialog.DialogForm;
            form.Show();
            try
            {
                dialog.SecurityOwnerPassword = "secret";
                form.ConfirmOwner("secrte");
                string shown = PressOKAnswering(form, DialogResult.OK);
                Assert.Equal("Error", shown);
                Assert.Equal(DialogResult.None, form.DialogResult);

                dialog.SecurityOwnerPassword = "";
                dialog.SecurityAllowPrint = false;
                shown = PressOKAnswering(form, DialogResult.No);
                Assert.Equal("Warning", shown);
                Assert.Equal(DialogResult.None, form.DialogResult);
                Assert.Equal("Warning", PressOKAnswering(form, DialogResult.Yes));
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            finally
            {
                form.Dispose();
            }
        }

        // the print document's own find dialog, modeless: Find asks the owner to search and keeps a history without repeats
        [Fact]
        public void FindInTheModelessFindDialogRaisesFindRequestAndKeepsTheHistory()
        {
            using (var owner = new Form())
            {
                var dialog = new FindDialog();
                var seen = new System.Collections.Generic.List<string>();
                dialog.FindRequest += (s, e) => seen.Add(dialog.Text + (dialog.MatchCase ? "/case" : "") + (dialog.FindDown ? "/down" : "/up"));
                owner.Show();
                dialog.Show(owner);
                try
                {
                    Form form = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "FindDialogForm");
                    Button find = form.Controls.OfType<Button>().Single(b => b.Name == "FindButton");
                    ComboBox history = form.Controls.OfType<ComboBox>().Single();

                    dialog.Text = "total";
                    dialog.FindDown = true;
                    find.PerformClick();
                    dialog.Text = "sum";
                    dialog.MatchCase = true;
                    dialog.FindDown = false;
                    find.PerformClick();
                    dialog.Text = "total";
                    find.PerformClick();

                    Assert.Equal(new[] { "total/down", "sum/case/up", "total/case/up" }, seen);
                    Assert.Equal(new object[] { "total", "sum" }, history.Items.Cast<object>());

                    // closing the modeless form only hides it
                    form.Close();
                    Assert.False(form.Visible);
                    Assert.False(form.IsDisposed);
                }
                finally
                {
                    dialog.Hide();
                }
            }
        }

        // the lengths and side widths of the document's styles: parsed, written back in the shortest form, converted
        [Fact]
        public void LengthsAndWidthsParseConvertAndWriteBack()
        {
            var width = new LengthInUnits("2in");
            Assert.Equal(LengthUnit.Units.In, width.Units);
            Assert.Equal(144f, LengthUnit.Convert(width.Length, width.Units, LengthUnit.Units.Pt), 3);
            Assert.Equal("2in", (string)width);
            // a bare number takes the default units
            Assert.Equal(LengthUnit.Convert(3f, LengthUnit.Units.Mm, LengthUnit.Units.Doc), new LengthInUnits("3").ToLpix(LengthUnit.Units.Mm), 3);

            Widths w = "1mm,2mm";
            Assert.Equal("1mm", (string)w.Top);
            Assert.Equal("1mm", (string)w.Bottom);
            Assert.Equal("2mm", (string)w.Left);
            Assert.Equal("2mm", (string)w.Right);
            Assert.Equal("1mm,2mm", (string)w);
            Assert.Equal("1pt,2pt,3pt", (string)(Widths)"1pt,2pt,3pt");
            Assert.Equal("1pt,2pt,3pt,4pt", (string)(Widths)"1pt,2pt,3pt,4pt");
        }

        [Fact]
        public void LengthsRejectWhatCannotBeConverted()
        {
            // more than four sides
            Assert.Throws<ArgumentOutOfRangeException>(() => new Widths("1,2,3,4,5"));
            // a font-relative unit has no absolute measure
            Assert.Throws<ArgumentOutOfRangeException>(() => LengthUnit.Convert(1f, LengthUnit.Units.Em, LengthUnit.Units.Pt));
            Assert.ThrowsAny<Exception>(() => LengthUnit.ToGraphicsUnit(LengthUnit.Units.Px));
            Assert.Equal(System.Drawing.GraphicsUnit.Millimeter, LengthUnit.ToGraphicsUnit(LengthUnit.Units.Mm));
        }

        // the document info an exporter writes: shown in the info form of a class given by name, only the fields the
        // format supports editable, the edits read back
        [Fact]
        public void DocumentInfoDialogShowsTheInfoInTheNamedFormAndReadsTheEditsBack()
        {
            var dialog = new DocumentInfoDialog(typeof(PrintDocTestInfoForm).FullName);
            var form = (PrintDocTestInfoForm)dialog.DialogForm;
            var info = new DocumentInfo { Title = "Sales", Manager = "Ann" };
            info.SetKeywordsAsText("may  totals");
            dialog.DocumentInfo = info;
            dialog.SupportedFields = DocumentInfoFields.Title | DocumentInfoFields.Keywords;

            Assert.Equal("Sales", form.TitleBox.Text);
            Assert.Equal("may totals", form.KeywordsBox.Text);
            Assert.True(form.TitleBox.Enabled && form.TitleLabel.Enabled);
            Assert.False(form.ManagerBox.Enabled);

            form.TitleBox.Text = "Sales, May";
            form.KeywordsBox.Text = "may totals region";
            DocumentInfo edited = dialog.DocumentInfo;
            Assert.Equal("Sales, May", edited.Title);
            Assert.Equal(new[] { "may", "totals", "region" }, edited.Keywords);
            Assert.Equal("Ann", edited.Manager);
        }

        [Fact]
        public void ADialogFormNamedWrongIsRefused()
        {
            Assert.Throws<ArgumentException>(() => new DocumentInfoDialog("No.Such.Form"));
            Assert.Throws<ArgumentException>(() => new DocumentInfoDialog(typeof(Form).FullName));
        }
    }
}
