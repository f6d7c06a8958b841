/*
 * Toggle button over the range's FontStyle. Checking writes Italic through SetValue, and GetValue
 * reports the range's current style.
 */
using System.Windows;
using C1.Silverlight.RichTextBox.Documents;

namespace C1.Silverlight.RichTextBox
{
    public class C1ItalicTool : C1ToggleButtonTool<FontStyle?>
    {
        public C1ItalicTool()
        {
            DefaultStyleKey = typeof(C1ItalicTool);
            this.SetToolTip(Resources.C1_Silverlight_RichTextBox_Toolbar.Font_Italic);
        }

        protected override void SetValue(C1TextRange range, FontStyle? value)
        {
            range.FontStyle = value;
        }

        protected override FontStyle? GetValue(C1TextRange range)
        {
            return range.FontStyle;
        }

        protected override FontStyle? CheckedValue
        {
            get { return FontStyles.Italic; }
        }

        /// <summary>
        /// Unchecking writes Normal explicitly instead of clearing the style to null, so the range
        /// ends with a definite upright style.
        /// </summary>
        protected override FontStyle? UnCheckedValue
        {
            get { return FontStyles.Normal; }
        }
    }
}
