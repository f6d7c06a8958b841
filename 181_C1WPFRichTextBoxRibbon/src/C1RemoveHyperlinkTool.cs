using C1.WPF.RichTextBox.Documents;
using C1.WPF.RichTextBox.Ribbon.Resources;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Remove hyperlink tool.
    /// </summary>
    public class C1RemoveHyperlinkTool : RichTextBoxButtonTool
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1RemoveHyperlinkTool"/> class.
        /// </summary>
        public C1RemoveHyperlinkTool()
        {
            DefaultStyleKey = typeof(C1RemoveHyperlinkTool);
            UpdateLabel();
        }

        /// <summary>
        /// Updates the tool Label and Description.
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Insert_RemoveHyperlink;
            Description = Ribbon.Resources.Resources.Insert_RemoveHyperlink;
        }

        /// <summary>
        /// Do the Command.
        /// </summary>
        /// <param name="range">The text to change.</param>
        protected override void Do(C1TextRange range)
        {
            // Each exact edit range is handled on its own, so a selection split into several
            // pieces has links removed from every piece.
            foreach (var area in range.ExactEditRanges)
            {
                // Removing is meant for selection
                area.RemoveHyperlinks();
            }
        }
    }
}
