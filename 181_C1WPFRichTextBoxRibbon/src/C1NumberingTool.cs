using C1.WPF.RichTextBox.Documents;
using RR = C1.WPF.RichTextBox.Ribbon.Resources.Resources;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// This tool allows you to create the numbered list.
    /// </summary>
    public class C1NumberingTool : RichTextBoxListTool
    {
        /// <summary>
        /// Constructor for C1NumberingTool.
        /// </summary>
        public C1NumberingTool()
        {
            this.DefaultStyleKey = typeof(C1NumberingTool);
            // Decimal markers make the inherited list behaviour produce numbered items.
            MarkerStyle = TextMarkerStyle.Decimal;
            this.UpdateLabel();
        }

        /// <summary>
        /// Updates the label of the tool.
        /// </summary>
        public override void UpdateLabel()
        {
            this.Label = RR.Paragraph_Numbering;
            this.Description = RR.Paragraph_Numbering;
        }
    }
}
