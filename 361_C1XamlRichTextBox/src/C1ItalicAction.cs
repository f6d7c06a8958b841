/*
 * Static helpers that pass a range's nullable font style straight through to and from its
 * FontStyle property.
 */
using C1.Xaml.RichTextBox;
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Text;

namespace C1.Xaml.RichTextBox
{
    internal class C1ItalicAction
    {
        internal static void SetFontStyle(C1TextRange range, FontStyle? value)
        {
            range.FontStyle = value;
        }

        internal static FontStyle? GetFontStyle(C1TextRange range)
        {
            return range.FontStyle;
        }
    }
}
