using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Text;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox
{
    ///  <summary>
    ///  Represents main menu tool, for clear formatting text.
    ///  </summary>
    public class C1ClearFormattingMenuTool : C1MenuTool
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ClearFormattingMenuTool"/>.
        /// </summary>
        public C1ClearFormattingMenuTool()
        {
            DefaultStyleKey = typeof(C1ClearFormattingMenuTool);
        }

        /// <inheritdoc cref="C1MenuTool.Do(C1TextRange)"/>
        protected override void Do(C1TextRange range)
        {
            // The foreground is reset to the editor's own foreground rather than to null.
            range.InlineBackground = null;
            range.Foreground = RichTextBox.Foreground;
            range.FontWeight = FontWeights.Normal;
            range.FontStyle = FontStyle.Normal;
            // Removes all decorations, underline included.
            range.TextDecorations = null;
        }
    }
}
