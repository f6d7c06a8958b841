/*
 * Toolbar button that opens a modal hyperlink dialog filled in from the current selection. When
 * the dialog completes, it either removes hyperlinks from the selection or creates one. OnClick
 * reads the selection, builds the dialog, wires the Completed handler and then shows the window,
 * so the empty Do override never acts. Edits made on completion are wrapped in a
 * DocumentHistoryGroup on the rich text box's history.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.Silverlight.RichTextBox.Resources;

namespace C1.Silverlight.RichTextBox
{
	/// <summary>
	/// The tool for inserting hyperlinks.
	/// </summary>
	public class C1InsertHyperlinkTool : C1ButtonTool
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public C1InsertHyperlinkTool()
            : base()
		{
			DefaultStyleKey = typeof(C1InsertHyperlinkTool);
            this.SetToolTip(C1_Silverlight_RichTextBox_Toolbar.Insert_InsertHyperlink);
		}

		/// <summary>
		/// Shows the dialog for inserting a hyperlink.
		/// </summary>
		protected override void OnClick()
		{
			// With no rich text box attached there is no selection to read, so the click is
			// ignored.
			if (RichTextBox == null)
				return;
            C1HyperlinkDialog dialog = new C1HyperlinkDialog();
            dialog.Text = this.RichTextBox.Selection.Text;
            // Any inline or block UI container in the selection marks it as holding an embedded
            // element; this variable is checked again on completion to link the selection as it is
            // instead of replacing its text.
            var image = this.RichTextBox.Selection.ContainedElements.FirstOrDefault(el => el is Documents.C1InlineUIContainer || el is Documents.C1BlockUIContainer);
            if (image != null)
            {
                dialog.Text = C1_Silverlight_RichTextBox_Toolbar.Selected_Document;
                dialog.Tag = "IsImage";
            }
            Documents.C1Hyperlink hyperlink = null;
            // Only a single-run selection is checked for an enclosing hyperlink, taking the last
            // C1Hyperlink that GetParents yields; multi-run selections start with an empty URL.
            var runs = this.RichTextBox.Selection.Runs.ToList();
            if (runs.Count == 1)
                hyperlink = runs[0].GetParents().Where(p => p is Documents.C1Hyperlink).LastOrDefault() as Documents.C1Hyperlink;
            if (hyperlink != null)
            {
                if (hyperlink.NavigateUri != null)
                    dialog.Url = hyperlink.NavigateUri.OriginalString;
                dialog.TargetName = hyperlink.TargetName;
            }

            var window = CreateWindow(dialog, C1_Silverlight_RichTextBox_Toolbar.Insert_InsertHyperlink);
            dialog.Completed += (_, __) =>
			{
                window.Close();
                // Non-empty text with an empty URL removes hyperlinks from each edit range of the
                // selection; empty text matches neither branch, so completing the dialog then
                // changes nothing.
                if (!string.IsNullOrEmpty(dialog.Text) && string.IsNullOrEmpty(dialog.Url))
                {
                    using (new Documents.DocumentHistoryGroup(this.RichTextBox.DocumentHistory))
                    {
                        var selection = this.RichTextBox.Selection;
                        if (TrimRuns)
                        {
                            selection.TrimRuns();
                            this.RichTextBox.Selection = selection;
                        }
                        foreach (var r in selection.EditRanges)
                            r.RemoveHyperlinks();
                        RichTextBox.Focus();
                    }
                }
                else if (!string.IsNullOrEmpty(dialog.Text) && !string.IsNullOrEmpty(dialog.Url))
				{
                    Uri url = null;
                    try
                    {
                        url = new Uri(dialog.Url, UriKind.Absolute);
                    }
                    catch (UriFormatException)
                    {
                        try
                        {
                            url = new Uri("http://" + dialog.Url, UriKind.Absolute);
                        }
                        catch (UriFormatException)
                        {
                            C1MessageBox.Show(string.Format(C1_Silverlight_RichTextBox_Toolbar.Insert_InsertHyperlink_InvalidURL, dialog.Url),
                                C1_Silverlight_RichTextBox_Toolbar.Insert_InsertHyperlink, C1MessageBoxIcon.Warning);
                            return;
                        }
                    }

					using (new Documents.DocumentHistoryGroup(this.RichTextBox.DocumentHistory))
					{
                        // When the user changed the link text and no embedded element is selected,
                        // the selection is replaced by a new run holding that text, which is then
                        // linked and selected.
                        if (this.RichTextBox.Selection.Text != dialog.Text && image == null)
                        {
                            this.RichTextBox.Selection.Delete(true, false);
                            var newRun = new Documents.C1Run { Text = dialog.Text };
                            this.RichTextBox.Selection.Start.InsertInline(newRun);
                            newRun.ContentRange.MakeHyperlink(url, dialog.TargetName);
                            this.RichTextBox.Selection = newRun.ContentRange;
                        }
                        else
                        {
                            this.RichTextBox.Selection.MakeHyperlink(url, dialog.TargetName);
                        }
					}
                    RichTextBox.Focus();
				}
			};
            window.ShowModal();
		}

        /// <summary>
        /// Does nothing; the action is performed in <see cref="OnClick"/>.
        /// </summary>
        /// <param name="range">Range on which the changes are performed.</param>
        protected override void Do(Documents.C1TextRange range)
        {
        }
	}
}
