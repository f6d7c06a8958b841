/*
 * Lets the user add, change or remove a hyperlink on the current selection of the attached rich
 * text box through a hyperlink dialog. OnClick fills the dialog from the selection and subscribes
 * to its Completed event before showing it. The dialog is hosted in a Flyout, or in a full-screen
 * dialog on a Windows Phone device. The Completed handler closes the host that was used and then
 * either removes hyperlinks or parses the URL and applies it. Each edit is wrapped in a
 * DocumentHistoryGroup so it undoes as one step.
 */
using C1.Xaml.RichTextBox.Documents;
using System;
using System.Linq;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Represents a menu tool to manage hyperlinks in document.
	/// </summary>
	public class C1InsertHyperlinkMenuTool : C1MenuTool
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="C1InsertHyperlinkMenuTool"/> class.
		/// </summary>
		public C1InsertHyperlinkMenuTool()
		{
			this.DefaultStyleKey = typeof(C1InsertHyperlinkMenuTool);
		}

		/// <summary>
		/// Perform action in RichTextBox on tool click.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <see cref="SourcedEventArgs" /> that contains the event data.</param>
		protected override void OnClick(object sender, SourcedEventArgs e)
		{
			if (this.RichTextBox == null) return;

			var dialog = new C1HyperlinkDialog() { Text = this.RichTextBox.Selection.Text };
			// A UI container in the selection, such as an image, is linked as it is. The dialog
			// text becomes a placeholder, and because of the containedElement check further down,
			// the selection is never replaced by typed text.
			var containedElement = this.RichTextBox.Selection.ContainedElements.FirstOrDefault(el => el is C1InlineUIContainer || el is C1BlockUIContainer);
			if (containedElement != null)
			{
				dialog.Text = C1.Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Selected_Document;
				dialog.Tag = "IsImage";
			}
			//preselect inserted hyperlink
			C1Hyperlink link = null;
			var runs = this.RichTextBox.Selection.Runs.ToList();
			// Only a selection made of exactly one run is inspected, and the last C1Hyperlink
			// among that run's parents is used. With two or more runs, the URL field starts empty.
			if (runs.Count == 1)
				link = runs[0].GetParents().Where(p => p is C1Hyperlink).LastOrDefault() as C1Hyperlink;
			if (link != null && link.NavigateUri != null)
				dialog.Url = link.NavigateUri.OriginalString;
			Flyout popup = null;
			C1FullscreenDialog fullDialog = null;
			if (!C1.Xaml.PlatformIndependent.IsWindowsPhoneDevice)
			{
				popup = new Flyout();
				popup.Content = dialog;
				popup.Placement = FlyoutPlacementMode.Top;
			}
			else
			{
				dialog.VerticalAlignment = VerticalAlignment.Top;
				dialog.Margin = new Thickness(0, 20, 0, 0);
				fullDialog = new C1FullscreenDialog() { Content = dialog };
			}
			// The handler captures both popup and fullDialog, but only the one created for this
			// device is non-null, so it repeats the same device check before closing.
			dialog.Completed += (param0, param1) =>
			   {
				   if (!C1.Xaml.PlatformIndependent.IsWindowsPhoneDevice)
					   popup.Hide();
				   else
					   fullDialog.Close();
				   //remove link
				   if (!string.IsNullOrEmpty(dialog.Text) && string.IsNullOrEmpty(dialog.Url))
				   {
					   // Text with an empty URL means remove. Hyperlinks are stripped from every
					   // edit range of the selection, after trimming runs when TrimRuns is set,
					   // and the handler returns without inserting anything.
					   using (var group = new DocumentHistoryGroup(this.RichTextBox.DocumentHistory))
					   {
						   var range = this.RichTextBox.Selection;
						   if (TrimRuns)
						   {
							   range.TrimRuns();
							   this.RichTextBox.Selection = range;
						   }
						   foreach (var r in range.EditRanges)
							   r.RemoveHyperlinks();
						   RichTextBox.Focus();
					   }
					   return;
				   }
				   // After the removal branch, this returns only when the text is empty, so an
				   // empty text field leaves the document unchanged.
				   if (string.IsNullOrEmpty(dialog.Text) || string.IsNullOrEmpty(dialog.Url)) return;
				   //check url
				   Uri url = null;
				   try
				   {
					   url = new Uri(dialog.Url, UriKind.Absolute);
				   }
				   catch (FormatException)
				   {
					   try
					   {
						   url = new Uri("http://" + dialog.Url, UriKind.Absolute);
					   }
					   catch (FormatException)
					   {
						   var messageDialog = new MessageDialog(string.Format(Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Insert_InsertHyperlink_InvalidURL, dialog.Url), C1.Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Tools_Error);
						   messageDialog.ShowAsync();
						   return;
					   }
				   }
				   //insert new hyperlink
				   using (var group = new DocumentHistoryGroup(this.RichTextBox.DocumentHistory))
				   {
					   // If the user edited the text and no UI element is selected, the selection
					   // is deleted and a new run holding the dialog text is inserted, linked and
					   // selected. Otherwise the existing selection is linked unchanged.
					   if (this.RichTextBox.Selection.Text != dialog.Text && containedElement == null)
					   {
						   this.RichTextBox.Selection.Delete(true);
						   var run = new C1Run() { Text = dialog.Text };
						   this.RichTextBox.Selection.Start.InsertInline(run);
						   run.ContentRange.MakeHyperlink(url);
						   this.RichTextBox.Selection = run.ContentRange;
					   }
					   else
					   {
						   this.RichTextBox.Selection.MakeHyperlink(url);
					   }
				   }
				   RichTextBox.Focus();
			   };

			//click
			if (!C1.Xaml.PlatformIndependent.IsWindowsPhoneDevice)
				popup.ShowAt(this.Menu.RootElement);
			else
				fullDialog.Show();
		}



		/// <summary>
		/// Perform action in RichTextBox on tool call.
		/// </summary>
		/// <param name="range">The range on which the tool is to perform.</param>
		protected override void Do(C1TextRange range)
		{
		}
	}
}
