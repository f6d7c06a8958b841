/*
 * Reads and writes a text range's font style, where null passes straight through unchanged.
 */
namespace C1.Xaml.RichTextBox
{
	using C1.Xaml.RichTextBox.Documents;
	using Windows.UI.Text;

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
