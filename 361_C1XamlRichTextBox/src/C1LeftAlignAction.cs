/*
 * When the range's table is selected, reads and writes go to the table's TableAlignment; otherwise
 * they go to the range's TextAlignment.
 */
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    internal class C1LeftAlignAction
    {
        internal static void SetValue(C1TextRange range, C1TextAlignment? value)
        {
            if (range.Table != null && range.Table.IsSelected)
                range.Table.TableAlignment = value.Value;
            else
                range.TextAlignment = value;
        }

        internal static C1TextAlignment? GetValue(C1TextRange range)
        {
            if (range.Table != null && range.Table.IsSelected)
                return range.Table.TableAlignment;
            else
                return range.TextAlignment;
        }
    }
}
