/*
 * Toggle button over the range's TextAlignment. Checking writes Right, and GetValue reports the
 * range's current alignment.
 */
using C1.Silverlight.RichTextBox.Documents;

namespace C1.Silverlight.RichTextBox
{
    public class C1RightAlignTool : C1ToggleButtonTool<C1TextAlignment?>
    {
        public C1RightAlignTool()
        {
            DefaultStyleKey = typeof(C1RightAlignTool);
            this.SetToolTip(Resources.C1_Silverlight_RichTextBox_Toolbar.Paragraph_AlignTextRight);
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
            get { return C1TextAlignment.Right; }
        }

        /// <summary>
        /// Unchecking writes Left rather than any earlier alignment, so right-aligned text toggles
        /// back to left-aligned.
        /// </summary>
        protected override C1TextAlignment? UnCheckedValue
        {
            get { return C1TextAlignment.Left; }
        }
    }
}
