/*
 * Reads and writes alignment for a text range. When the range's table exists and is selected, it
 * uses the table's TableAlignment; otherwise it uses the range's TextAlignment. Getter and setter
 * apply the same test, so a value read back comes from the same target it was written to.
 */
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// MenuTools can use this action to do the center align function.
    /// </summary>
    internal class C1CenterAlignAction
    {
        internal static void SetValue(C1TextRange range, C1TextAlignment? value)
        {
            if (range.Table != null && range.Table.IsSelected)
            {
                // A selected table needs a non-null value here, while the TextAlignment branch
                // accepts null.
                range.Table.TableAlignment = value.Value;
            }
            else
            {
                range.TextAlignment = value;
            }
        }
        internal static C1TextAlignment? GetValue(C1TextRange range)
        {
            if (range.Table != null && range.Table.IsSelected)
            {
                return range.Table.TableAlignment;
            }
            else
            {
                return range.TextAlignment;
            }
        }
    }
}
