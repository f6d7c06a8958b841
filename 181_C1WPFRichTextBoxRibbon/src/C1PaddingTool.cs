using C1.WPF.RichTextBox.Documents;
using System.Windows;
using RR = C1.WPF.RichTextBox.Ribbon.Resources.Resources;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// This tool allows you to set the Padding of the paragraphs contained in the C1RichTextBox.
    /// </summary>
    public class C1PaddingTool : C1ThicknessTool
    {
        /// <summary>
        /// Constructor for C1PaddingTool.
        /// </summary>
        public C1PaddingTool()
        {
            // DefaultStyleKey makes WPF apply the implicit style keyed by this type, not
            // C1ThicknessTool's.
            this.DefaultStyleKey = typeof(C1PaddingTool);
            this.UpdateLabel();
        }

        /// <summary>
        /// Updates the label of the tool.
        /// </summary>
        public override void UpdateLabel()
        {
            this.Label = RR.Paragraph_Padding;
            this.Description = RR.Paragraph_Padding;
        }

        /// <summary>
        /// Gets the value of paragraphs Padding.
        /// </summary>
        /// <param name="range">Text range.</param>
        /// <returns>The range paragraphs Padding value.
        /// </returns>
        protected override Thickness GetValue(C1TextRange range)
        {
            // Only GetValue and SetValue set this tool apart from C1MarginTool. Both read and
            // write Padding on the range.
            return range.Padding;
        }

        /// <summary>
        /// Applies value to a text range.
        /// </summary>
        /// <param name="range">Text range.</param>
        /// <param name="value">Padding value.</param>
        protected override void SetValue(C1TextRange range, Thickness value)
        {
            range.Padding = value;
        }
    }
}
