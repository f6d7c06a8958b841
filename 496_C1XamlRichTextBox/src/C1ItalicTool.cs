/*
 * Italic toggle over the range's FontStyle. It is checked only when every edit range is Italic. A
 * click makes the selection Italic, or Normal when it is already all Italic.
 */
using Windows.UI.Text;
using C1.Xaml.RichTextBox.Documents;
using C1.Xaml.RichTextBox;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Makes selected text italic.
    /// </summary>
    public class C1ItalicTool:C1ApplicationBarToggleButton<FontStyle?>
    {
        /// <inheritdoc/>
        protected override void SetValue(C1TextRange range, FontStyle? value)
        {
            range.FontStyle = value;
        }

        /// <inheritdoc/>
        protected override FontStyle? GetValue(C1TextRange range)
        {
            return range.FontStyle;
        }

        /// <inheritdoc/>
        protected override FontStyle? CheckedValue
        {
            get { return FontStyle.Italic; }
        }

        /// <inheritdoc/>
        protected override FontStyle? UnCheckedValue
        {
            get { return FontStyle.Normal; }
        }
    }
}
