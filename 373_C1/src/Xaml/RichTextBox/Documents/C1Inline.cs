namespace C1.Xaml.RichTextBox.Documents
{
    /// <summary>
    /// Represents an element that contains flow content such as text, images, and other inline elements.
    /// </summary>
    public abstract class C1Inline : C1TextElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1Inline"/> class.
        /// </summary>
        protected C1Inline()
        {
        }
    }
}
