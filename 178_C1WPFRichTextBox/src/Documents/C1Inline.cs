namespace C1.WPF.RichTextBox.Documents
{
    /// <summary>
    /// Represents a <see cref="C1TextElement"/> that hosts inline-level text content. 
    /// It is the base class of inline-level content elements such as <see cref="C1Span"/> and <see cref="C1Run"/>.
    /// </summary>
    /// 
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
