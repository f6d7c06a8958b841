using System.Windows;
using C1.Silverlight.RichTextBox.Resources;

namespace C1.Silverlight.RichTextBox
{
    /// <summary>
    /// Reads and writes the paragraph padding of the selected range.
    /// </summary>
    public class C1PaddingTool : C1ThicknessTool
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public C1PaddingTool()
            : base()
        {
            DefaultStyleKey = typeof(C1PaddingTool);
            this.SetToolTip(C1_Silverlight_RichTextBox_Toolbar.Paragraph_Padding);
        }

        /// <summary>
        /// Gets the padding of the range.
        /// </summary>
        /// <param name="range">Range on which the check is performed.</param>
        /// <returns>Padding of the <see paramref="range"/>.</returns>
        protected override Thickness GetValue(Documents.C1TextRange range)
        {
            return range.Padding;
        }

        /// <summary>
        /// Sets the padding of the range.
        /// </summary>
        /// <param name="range">Range on which the value is set.</param>
        /// <param name="value">Value to be set.</param>
        protected override void SetValue(Documents.C1TextRange range, Thickness value)
        {
            range.Padding = value;
        }
    }
}
