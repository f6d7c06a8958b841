/*
 * Left-alignment toggle over TextAlignment that is checked when every edit range is left-aligned.
 * Any other selection becomes left-aligned on click. Clicking an all-left selection centers it,
 * because Center is its unchecked value.
 */
using Windows.UI.Text;
using C1.Xaml.RichTextBox.Documents;
using C1.Xaml.RichTextBox;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Changes alignment of the selected text.
    /// </summary>
    public class C1LeftAlignTool : C1ApplicationBarToggleButton<C1TextAlignment?>
    {
        /// <inheritdoc/>
        protected override void SetValue(C1TextRange range, C1TextAlignment? value)
        {
            range.TextAlignment = value;
        }

        /// <inheritdoc/>
        protected override C1TextAlignment? GetValue(C1TextRange range)
        {
            return range.TextAlignment;
        }

        /// <inheritdoc/>
        protected override C1TextAlignment? CheckedValue
        {
            get { return C1TextAlignment.Left; }
        }

        /// <inheritdoc/>
        protected override C1TextAlignment? UnCheckedValue
        {
            get { return C1TextAlignment.Center; }
        }
    }
}
