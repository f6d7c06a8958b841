using C1.Silverlight.RichTextBox.Resources;
using System.Windows;

namespace C1.Silverlight.RichTextBox
{
    /// <summary>
    /// Reads and writes the paragraph margin of the selected range.
    /// </summary>
    public class C1MarginTool : C1ThicknessTool
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public C1MarginTool()
            : base()
        {
            DefaultStyleKey = typeof(C1MarginTool);
            this.SetToolTip(C1_Silverlight_RichTextBox_Toolbar.Paragraph_Margin);
        }

        /// <summary>
        /// Gets the margin of the range.
        /// </summary>
        /// <param name="range">Range on which the check is performed.</param>
        /// <returns>Margin of the <see paramref="range"/>.</returns>
        protected override Thickness GetValue(Documents.C1TextRange range)
        {
            return range.Margin;
        }

        /// <summary>
        /// Sets the margin of the range.
        /// </summary>
        /// <param name="range">Range on which the value is set.</param>
        /// <param name="value">Value to be set.</param>
        protected override void SetValue(Documents.C1TextRange range, Thickness value)
        {
            range.Margin = value;
        }
    }
}
