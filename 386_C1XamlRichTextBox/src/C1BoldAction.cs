using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI;
using Windows.UI.Text;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// MenuTools can use this action to do the bold function.
    /// </summary>
    internal class C1BoldAction
    {
        /// <summary>
        /// A null value is passed through to the range unchanged.
        /// </summary>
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
