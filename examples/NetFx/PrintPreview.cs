using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using C1.Win.C1PrintPreview;

namespace Examples
{
    /// <summary>
    /// 107_C1 (C1.Win.C1PrintPreview: what compiles of the classic preview): shows the modeless find-text dialog
    /// (FindDialog with a find form of its own class, derived from C1FindTextForm) over a window holding a text, presses
    /// Find Next for a few searches and answers each FindRequest the way a preview does, by finding the next match with
    /// the dialog's options (match case, whole word, direction). "PrintPreview ja" shows the dialog in Japanese.
    /// </summary>
    public static class PrintPreview
    {
        // the find form: the example presses its Find Next button as a user would
        public class FindForm : C1FindTextForm
        {
            public void PressFindNext() { m_btnFindNext.PerformClick(); }
        }

        const string Page = "Sales total for May. The total includes returns; Totals by region follow.";

        public static void Run(string[] args)
        {
            if (args.Length > 0)
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(args[0]);
            using (var owner = new Form { Text = "Document" })
            {
                owner.Controls.Add(new Label { Text = Page, Dock = DockStyle.Fill });
                var dialog = new FindDialog(typeof(FindForm).FullName);
                int position = -1;
                dialog.FindRequest += (s, e) =>
                {
                    string pattern = Regex.Escape(dialog.Text);
                    if (dialog.WholeWord)
                        pattern = @"\b" + pattern + @"\b";
                    var options = (dialog.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase) | (dialog.SearchDown ? RegexOptions.None : RegexOptions.RightToLeft);
                    Match m = dialog.SearchDown ? new Regex(pattern, options).Match(Page, position + 1)
                        : new Regex(pattern, options).Match(Page, 0, Math.Max(position, 0));
                    position = m.Success ? m.Index : position;
                    Console.WriteLine("find \"{0}\" (case {1}, whole word {2}, {3}): {4}", dialog.Text, dialog.MatchCase, dialog.WholeWord,
                        dialog.SearchDown ? "down" : "up", m.Success ? "at " + m.Index : "not found");
                };
                owner.Show();
                dialog.Show(owner);
                FindForm form = null;
                foreach (Form f in Application.OpenForms)
                    if (f is FindForm)
                        form = (FindForm)f;
                Console.WriteLine("dialog \"{0}\" shown", form.Text);

                dialog.Text = "total";
                form.PressFindNext();
                form.PressFindNext();
                form.PressFindNext();
                dialog.MatchCase = true;
                dialog.SearchDown = false;
                form.PressFindNext();
                dialog.MatchCase = false;
                dialog.WholeWord = true;
                dialog.SearchDown = true;
                dialog.Text = "Totals";
                form.PressFindNext();
                Application.DoEvents();
                dialog.Hide();
                form.Dispose();
            }
        }
    }
}
