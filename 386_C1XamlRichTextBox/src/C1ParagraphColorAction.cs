/*
 * Applies a background brush to a range, either as a block background or as an inline background,
 * depending on whether the range's ends lie in runs.
 */
using C1.Xaml.RichTextBox.Documents;
using System.Linq;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox
{
	internal class C1ParagraphColorAction
	{
		internal static void Do(C1TextRange range, Brush brush)
		{
			if (range.Start.Element is C1Run || range.End.Element is C1Run)
			{
				// A run range that has no sibling before its start and none after its end, and
				// lies in one cell, colors that whole cell instead.
				if (range.Start.Element.PreviousSibling == null && range.End.Element.NextSibling == null)
					if (range.Cells.Count() == 1)
					{
						range = new C1TextRange(new C1TextPointer(range.Cells.ToList()[0], 0), new C1TextPointer(range.Cells.ToList()[0], 0));
						range.BlockBackground = brush;
						return;
					}
				range.InlineBackground = brush;
				return;
			}
			range.BlockBackground = brush;
		}
	}
}
