/*
 * Static helpers that pass a range's nullable font weight straight through to and from its
 * FontWeight property.
 */
using C1.Xaml.RichTextBox;
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Text;

namespace C1.Xaml.RichTextBox
{
  internal class C1BoldAction
  {
    internal static void SetFontWeight(C1TextRange range, FontWeight? value)
    {
        range.FontWeight = value;
    }

    internal static FontWeight? GetFontWeight(C1TextRange range)
    {
        return range.FontWeight;
    }
  }
}
