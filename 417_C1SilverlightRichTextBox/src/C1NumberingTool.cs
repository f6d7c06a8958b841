/*
 * List tool preset for numbered lists: it sets the inherited MarkerStyle to Decimal and gives the
 * button the numbering tooltip.
 */
using C1.Silverlight.RichTextBox.Documents;

namespace C1.Silverlight.RichTextBox
{
    public class C1NumberingTool : C1ListTool
    {
        public C1NumberingTool()
        {
            DefaultStyleKey = typeof(C1NumberingTool);

            // found "style" value for numeric list
            MarkerStyle = TextMarkerStyle.Decimal;

            this.SetToolTip(Resources.C1_Silverlight_RichTextBox_Toolbar.Paragraph_Numbering);
        }
    }
}
