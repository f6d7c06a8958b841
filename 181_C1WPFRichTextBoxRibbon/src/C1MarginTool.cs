using C1.WPF.RichTextBox.Documents;
using System.Windows;
using RR = C1.WPF.RichTextBox.Ribbon.Resources.Resources;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// This tool allows you to set the Margin of the paragraphs contained in the C1RichTextBox.
    /// </summary>
    public class C1MarginTool : C1ThicknessTool
    {
        /// <summary>
        /// Constructor for C1MarginTool.
        /// </summary>
        public C1MarginTool()
        {
            // DefaultStyleKey makes WPF apply the implicit style keyed by this type, not
            // C1ThicknessTool's.
            this.DefaultStyleKey = typeof(C1MarginTool);
            this.UpdateLabel();
        }

        /// <summary>
        /// Updates the label of the tool.
        /// </summary>
        public override void UpdateLabel()
        {
            this.Label = RR.Paragraph_Margin;
            this.Description = RR.Paragraph_Margin;
        }

        /// <summary>
        /// Gets the value of paragraphs Margin.
        /// </summary>
        /// <param name="range">Text range.</param>
        /// <returns>The range paragraphs Margin value.
        /// </returns>
        protected override Thickness GetValue(C1TextRange range)
        {
            // Only GetValue and SetValue set this tool apart from C1PaddingTool. Both read and
            // write Margin on the range.
            return range.Margin;
        }

        /// <summary>
        /// Applies value to a text range.
        /// </summary>
        /// <param name="range">Text range.</param>
        /// <param name="value">Margin value.</param>
        protected override void SetValue(C1TextRange range, Thickness value)
        {
            range.Margin = value;
        }
    }
}
