/*
 * Reads and writes the alignment for a range. It acts on the whole table's alignment when the
 * range's table is selected, and on text alignment otherwise.
 */
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
	internal class C1RightAlignAction
	{
		internal static void SetTextAlignment(C1TextRange range, C1TextAlignment? value)
		{
			if (range.Table != null && range.Table.IsSelected)
			{
				range.Table.TableAlignment = (C1TextAlignment)value;
			}
			else
			{
				range.TextAlignment = value;
			}
		}

		internal static C1TextAlignment? GetTextAlignment(C1TextRange range)
		{
			if (range.Table != null && range.Table.IsSelected)
			{
				return range.Table.TableAlignment;
			}
			return range.TextAlignment;
		}
	}
}
