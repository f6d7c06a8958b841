using RR = C1.WPF.RichTextBox.Ribbon.Resources.Resources;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// This tool allows you to paste an element in the C1RichTextBox.
    /// </summary>
    public class C1PasteTool : RichTextBoxButtonTool
    {
        /// <summary>
        /// Constructor for C1PasteTool.
        /// </summary>
        public C1PasteTool()
        {
            this.DefaultStyleKey = typeof(C1PasteTool);
            this.UpdateLabel();
        }

        /// <summary>
        /// Updates the label of the tool.
        /// </summary>
        public override void UpdateLabel()
        {
            this.Label = RR.Tools_Paste;
            this.Description = RR.Tools_Paste;
        }

        /// <summary>
        /// Paste the text in the C1RichTextBox.
        /// </summary>
        /// <param name="range">Text range.</param>
        protected override void Do(C1TextRange range)
        {
            // A read-only editor returns here without touching the clipboard.
            if (this.RichTextBox.IsReadOnly)
                return;
            this.RichTextBox.ClipboardPaste();
        }
    }
}
