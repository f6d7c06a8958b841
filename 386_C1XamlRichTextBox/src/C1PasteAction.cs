/*
 * Pastes clipboard content into the given rich text box and does nothing while the box is
 * read-only.
 */
using C1.Xaml.RichTextBox.Documents;
using Windows.ApplicationModel.DataTransfer;

namespace C1.Xaml.RichTextBox
{
	internal class C1PasteAction
	{
		internal static void Do(C1TextRange range, C1RichTextBox rtb)
		{
			if (!rtb.IsReadOnly)
			{
				rtb.ClipboardPaste();
			}
		}
	}
}
