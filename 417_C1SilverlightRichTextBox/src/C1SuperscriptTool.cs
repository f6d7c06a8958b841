/*
 * Toggle button over the range's InlineAlignment, writing Super when checked and Baseline when
 * unchecked.
 */
using System.Windows.Controls;
using C1.Silverlight.RichTextBox.Documents;

namespace C1.Silverlight.RichTextBox
{
    public class C1SuperscriptTool : C1ToggleButtonTool<C1VerticalAlignment?>
    {
        public C1SuperscriptTool()
        {
            DefaultStyleKey = typeof(C1SuperscriptTool);
            this.SetToolTip(Resources.C1_Silverlight_RichTextBox_Toolbar.Font_Superscript);
        }

        /// <summary>
        /// Superscript and subscript share this one property, so turning superscript on replaces
        /// any Sub value on the range, and unchecking returns it to Baseline.
        /// </summary>
        protected override void SetValue(C1TextRange range, C1VerticalAlignment? value)
        {
            range.InlineAlignment = value;
        }

        protected override C1VerticalAlignment? GetValue(C1TextRange range)
        {
            return range.InlineAlignment;
        }

        protected override C1VerticalAlignment? CheckedValue
        {
            get { return C1VerticalAlignment.Super; }
        }

        protected override C1VerticalAlignment? UnCheckedValue
        {
            get { return C1VerticalAlignment.Baseline; }
        }
    }
}
