using System;
using System.Linq;
using System.Windows.Forms;
using C1.C1PrintDocument;
using C1.C1PrintDocument.Export;
using C1.C1PrintDocument.Util;

namespace Examples
{
    /// <summary>
    /// 016_C1 (C1.C1PrintDocument: what compiles without the document engine): reads the side widths of a style in the
    /// document's length notation and converts them, fills the exporters' document-info form for a format that supports
    /// only some fields and reads the edits back, and searches a text through the document's modeless find dialog.
    /// </summary>
    public static class PrintDocument
    {
        const string Page = "Sales total for May. The total includes returns.";

        public static void Run(string[] args)
        {
            Widths margins = "0.5in,12mm";
            Console.WriteLine("margins \"{0}\": top {1:0.##}pt, left {2:0.##}pt", (string)margins,
                LengthUnit.Convert(margins.Top.Length, margins.Top.Units, LengthUnit.Units.Pt),
                LengthUnit.Convert(margins.Left.Length, margins.Left.Units, LengthUnit.Units.Pt));

            var info = new DocumentInfo { Title = "Sales", Author = "Ann" };
            info.SetKeywordsAsText("sales may");
            var infoDialog = new DocumentInfoDialog();
            infoDialog.DocumentInfo = info;
            infoDialog.SupportedFields = DocumentInfoFields.Title | DocumentInfoFields.Author | DocumentInfoFields.Keywords;
            var editable = infoDialog.DialogForm.Controls.OfType<TextBox>().Where(t => t.Enabled).Select(t => t.Name);
            Console.WriteLine("document info editable for this format: {0}", string.Join(", ", editable));
            info = infoDialog.DocumentInfo;
            Console.WriteLine("title \"{0}\", author \"{1}\", keywords {2}", info.Title, info.Author, string.Join("|", info.Keywords));

            using (var owner = new Form { Text = "Document" })
            {
                var find = new FindDialog();
                int position = -1;
                find.FindRequest += (s, e) =>
                {
                    var comparison = find.MatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
                    int at = find.FindDown ? Page.IndexOf(find.Text, position + 1, comparison)
                        : Page.LastIndexOf(find.Text, Math.Max(position - 1, 0), comparison);
                    position = at >= 0 ? at : position;
                    Console.WriteLine("find \"{0}\" ({1}): {2}", find.Text, find.FindDown ? "down" : "up", at >= 0 ? "at " + at : "not found");
                };
                owner.Show();
                find.Show(owner);
                Form form = Application.OpenForms.Cast<Form>().First(f => f.GetType().Name == "FindDialogForm");
                Button findButton = form.Controls.OfType<Button>().First(b => b.Name == "FindButton");
                find.Text = "total";
                find.FindDown = true;
                findButton.PerformClick();
                findButton.PerformClick();
                find.FindDown = false;
                findButton.PerformClick();
                find.Hide();
            }
        }
    }
}
