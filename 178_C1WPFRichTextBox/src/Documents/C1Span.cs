using System.Windows.Markup;

namespace C1.WPF.RichTextBox.Documents
{
    /// <summary>
    /// Represents an inline element that is semantically significant and has a uniform director and element type.
    /// </summary>
    [ContentProperty("Inlines")]
    public class C1Span : C1Inline
    {
        /// <summary>
        /// Gets the collection of <see cref="C1Inline"/> elements that are directly hosted in the <see cref="C1Span"/>.
        /// </summary>
        public ProxyCollection<C1Inline> Inlines
        {
            // Each access wraps Children anew, so edits through Inlines reach the span's children.
            get { return new ProxyCollection<C1Inline>(Children); }
        }

        /// <summary>
        /// Checks whether a child inline element is allowed to be added to this document container.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public override bool IsValidChild(System.Type type)
        {
            // Only inline elements are accepted as children.
            return typeof(C1Inline).IsValidChild(type);
        }

        /// <summary>
        /// Adds a <see cref="C1Inline"/> element to the <see cref="Inlines"/> collection.
        /// </summary>
        public void Add(C1Inline inline)
        {
            Children.Add(inline);
        }
    }
}
