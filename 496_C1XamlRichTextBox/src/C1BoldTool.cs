/*
 * Bold toggle over the range's FontWeight. It is checked only when every edit range is Bold. A
 * click makes the selection Bold, or Normal when it is already all Bold.
 */
using Windows.UI.Text;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Changes selected text font weight.
    /// </summary>
    public class C1BoldTool:C1ApplicationBarToggleButton<FontWeight?>
    {
        /// <inheritdoc/>
        protected override void SetValue(C1TextRange range, FontWeight? value)
        {
            range.FontWeight = value;
        }

        /// <inheritdoc/>
        protected override FontWeight? GetValue(C1TextRange range)
        {
            return range.FontWeight;
        }

        /// <inheritdoc/>
        protected override FontWeight? CheckedValue
        {
            get { return FontWeights.Bold; }
        }

        /// <inheritdoc/>
        protected override FontWeight? UnCheckedValue
        {
            get { return FontWeights.Normal; }
        }
    }
}
