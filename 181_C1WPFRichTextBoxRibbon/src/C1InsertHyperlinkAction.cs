/*
 * Runs the hyperlink dialog for a rich text box and applies its result to the selection. Do fills
 * the dialog from the current selection and any hyperlink around it. It then opens a modal window
 * whose Completed handler does one of two things. With text but no URL it removes the hyperlinks
 * from the selection. With text and a URL it parses the URL and creates the link. Each of these
 * edits runs inside a DocumentHistoryGroup.
 */
using System;
using System.Linq;
using System.Windows;
using C1.WPF.RichTextBox.Documents;
using C1.WPF.RichTextBox.Ribbon.Resources;

namespace C1.WPF.RichTextBox.Ribbon
{
	internal class C1InsertHyperlinkAction
	{
		internal static void Do(C1RichTextBox rtb, bool TrimRuns, object options)
		{
			if (rtb == null) return;

			var dialog = new HyperlinkDialog { Text = rtb.Selection.Text };

			// A selection holding an inline or block UI container shows a fixed label instead of
			// its text. The same value later stops the text-replacement branch, so the link wraps
			// the existing element.
			var ui = rtb.Selection.ContainedElements.FirstOrDefault(el =>
				el is C1InlineUIContainer || el is C1BlockUIContainer);
			if (ui != null)
			{
				dialog.Text = Resources.Resources.Selected_Document;
				dialog.Tag = "IsImage";
			}

			C1Hyperlink hyperlink = null;

			var runs = rtb.Selection.Runs.ToList();

			if (runs.Count > 0)
			{
				// Only the first run is checked for an enclosing hyperlink. If one exists, its URL
				// and target fill the dialog, and the selection widens to cover the whole link
				// content.
				hyperlink = runs[0].GetClosestParent(p => p is C1Hyperlink) as C1Hyperlink;

				if (hyperlink != null)
				{
					if (hyperlink.NavigateUri != null)
					{
						dialog.Url = hyperlink.NavigateUri.OriginalString;
					}

					dialog.TargetName = hyperlink.TargetName;
					rtb.Selection = hyperlink.ContentRange;
				}

				if (String.IsNullOrEmpty(dialog.Text))
				{
					dialog.Text = runs[0].Text;
				}
			}

			var window = ButtonToolAction.CreateWindow(dialog, Resources.Resources.Insert_InsertHyperlink, rtb);
			
			dialog.Completed += (a, c) =>
			{
				window.Close();

				// Text with an empty URL means the user cleared the link, so the hyperlinks are
				// removed instead of a new one being made.
				if (!String.IsNullOrEmpty(dialog.Text) && String.IsNullOrEmpty(dialog.Url))
				{
					using (new DocumentHistoryGroup(rtb.DocumentHistory))
					{
						var range = rtb.Selection;
						if (TrimRuns)
						{
							range.TrimRuns();
							rtb.Selection = range;
						}

						foreach (var textRange in range.ExactEditRanges)
							textRange.RemoveHyperlinks();

						rtb.Focus();
					}
				}
				else if (!String.IsNullOrEmpty(dialog.Text) && !String.IsNullOrEmpty(dialog.Url))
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
							// The custom message box is tried first. The standard box appears only
							// when that returns null or is not cancelled, and return leaves the
							// document unchanged.
							var e = ButtonToolAction.ShowCustomMessageBox(String.Format(
								Resources.Resources.Insert_InsertHyperlink_InvalidURL, dialog.Url), MessageBoxImage.Error, (UIElement)options);
							if (e == null || !e.Cancel)
							{
								ButtonToolAction.ShowMessageBox(String.Format(
									Resources.Resources.Insert_InsertHyperlink_InvalidURL, dialog.Url), Resources.Resources.Insert_InsertHyperlink, MessageBoxImage.Error, null);
							}
							return;
						}
					}

					using (new DocumentHistoryGroup(rtb.DocumentHistory))
					{
						// Edited text replaces the selection with a new run carrying the link, and
						// that run becomes the new selection.
						if (rtb.Selection.Text != dialog.Text && ui == null)
						{
							rtb.Selection.Delete(true, false);
							var r = new C1Run { Text = dialog.Text };
							rtb.Selection.Start.InsertInline(r);
							r.ContentRange.MakeHyperlink(url, dialog.TargetName);
							rtb.Selection = r.ContentRange;
						}
						else
						{
							rtb.Selection.MakeHyperlink(url, dialog.TargetName);
						}
					}
					rtb.Focus();
				}
			};

			dialog.Canceled += (a, c) =>
			{
				window.Close();
			};

			window.ShowDialog();
		}
	}
}
