// Written from its caller (C1RichTextTool keeps the copy tool enabled in a read-only box), as the cut tool beside it:
// the copy menu tool stands in no part.
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// MenuTool to copy the selected text.
    /// </summary>
    public class C1CopyMenuTool : C1MenuTool
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1CopyMenuTool"/> class.
        /// </summary>
        public C1CopyMenuTool()
        {
            this.DefaultStyleKey = typeof(C1CopyMenuTool);
        }

        /// <summary>
        /// Copies the editor's current selection; the range argument is ignored.
        /// </summary>
        /// <param name="range">The specified text range.</param>
        protected override void Do(C1TextRange range)
        {
            if (this.RichTextBox != null)
            {
                this.RichTextBox.ClipboardCopy();
            }
        }
    }
}
