/*
 * Colour tool whose chosen brush becomes the selected range's InlineBackground, painting behind
 * the text instead of changing the text colour.
 */
using System.Windows.Media;
using C1.Silverlight.RichTextBox.Documents;

namespace C1.Silverlight.RichTextBox
{
    public class C1TextHighlightTool : C1ColorTool
    {
        public C1TextHighlightTool()
        {
            DefaultStyleKey = typeof(C1TextHighlightTool);
            this.SetToolTip(Resources.C1_Silverlight_RichTextBox_Toolbar.Font_TextHighlightColor);
        }

        protected override void SetValue(C1TextRange range, Brush brush)
        {
            range.InlineBackground = brush;
        }
    }
}
