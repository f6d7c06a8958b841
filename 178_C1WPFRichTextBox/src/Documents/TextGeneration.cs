// Joined from 492_C1XamlRichTextBox's copy of this class (the same rich text box on another platform): it stands in no WPF part.
namespace C1.WPF.RichTextBox.Documents
{
    /// <summary>
    /// Holds the root of a text tree for text generation.
    /// </summary>
    internal class TextGeneration
    {
        public TextGeneration(C1TextElement root)
        {
            Root = root;
        }

        public C1TextElement Root { get; private set; }

        /// <summary>
        /// May be left null.
        /// </summary>
        public TextTransform Transform;
    }
}
