/*
 * Italic toggle for the app bar: it shows the Italic symbol and a localized label, and reads and
 * writes the style through C1ItalicAction.
 */
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Text;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.RichTextBox
{
    public class C1ItalicTool : C1ApplicationBarToggleButton<FontStyle?>
    {
        public C1ItalicTool()
            : base()
        {
            this.Icon = new SymbolIcon() { Symbol = Symbol.Italic };
            this.Label = Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Font_Italic;
        }

        protected override void SetValue(C1TextRange range, FontStyle? value)
        {
            C1ItalicAction.SetFontStyle(range, value);
        }

        protected override FontStyle? GetValue(C1TextRange range)
        {
            return C1ItalicAction.GetFontStyle(range);
        }

        /// <summary>
        /// Only Italic counts as checked, so Oblique or Normal text shows unchecked; toggling off
        /// writes Normal.
        /// </summary>
        protected override FontStyle? CheckedValue
        {
            get { return FontStyle.Italic; }
        }

        protected override FontStyle? UnCheckedValue
        {
            get { return FontStyle.Normal; }
        }
    }
}
