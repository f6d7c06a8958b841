#if WINDOWS_UWP
namespace C1.Xaml.RichTextBox.Documents
#else
namespace C1.WPF.RichTextBox.Documents
#endif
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
