/*
 * Strips hyperlinks from each exact edit range inside the given range, one sub-range at a time.
 */
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.RichTextBox
{
	internal class C1RemoveHyperlinkAction
	{
		internal static void Do(C1TextRange range)
		{
			foreach (C1TextRange rng in range.ExactEditRanges)
			{
				rng.RemoveHyperlinks();
			}
		}
	}
}
