/*
 * Toggle button over the range's TextAlignment. Checking writes Left, and GetValue reports the
 * range's current alignment.
 */
using C1.Silverlight.RichTextBox.Documents;

namespace C1.Silverlight.RichTextBox
{
    public class C1LeftAlignTool : C1ToggleButtonTool<C1TextAlignment?>
    {
        public C1LeftAlignTool()
        {
            DefaultStyleKey = typeof(C1LeftAlignTool);
            this.SetToolTip(Resources.C1_Silverlight_RichTextBox_Toolbar.Paragraph_AlignTextLeft);
        }

        protected override void SetValue(C1TextRange range, C1TextAlignment? value)
        {
            range.TextAlignment = value;
        }

        protected override C1TextAlignment? GetValue(C1TextRange range)
        {
            return range.TextAlignment;
        }

        protected override C1TextAlignment? CheckedValue
        {
            get { return C1TextAlignment.Left; }
        }

        /// <summary>
        /// Unchecking does not restore the earlier alignment; it writes Justify, so a left-aligned
        /// paragraph becomes justified.
        /// </summary>
        protected override C1TextAlignment? UnCheckedValue
        {
            get { return C1TextAlignment.Justify; }
        }
    }
}
