using System.Diagnostics;
namespace C1.WPF.RichTextBox.Documents
{
    /// <summary>
    /// Represents a starting or ending tag. The tag can in a sense be thought of as type annotations wrapping the text content when generating "rich" textual output.
    /// </summary>
    public abstract class Tag
    {
        /// <summary>
        /// Create a new <see cref="Tag"/> instance.
        /// </summary>
        /// <param name="element">Content element associated with this tag.</param>
        protected Tag(C1TextElement element)
        {
            // The element is the identity of the tag: Equals and GetHashCode in the derived tags
            // both rely on it and assume it is not null.
            Element = element;
        }

        /// <summary>
        /// Gets the content element associated with this tag.
        /// </summary>
        public C1TextElement Element { get; private set; }
    }

    /// <summary>
    /// Represents a starting tag. The tag can in a sense be thought of as a type annotation wrapping the text content when generating "rich" textual output.
    /// </summary>
    [DebuggerDisplay("StartTag {Element}")]
    public class StartTag : Tag
    {
        /// <summary>
        /// Create a new instance of <see cref="StartTag"/> class.
        /// </summary>
        /// <param name="element">Content element associated with this tag.</param>
        public StartTag(C1TextElement element)
            : base(element)
        { }

        /// <summary>
        /// Implements logical equivalence.
        /// </summary>
        /// <param name="obj">Target for comparison.</param>
        /// <returns>True, if the given StartTag instance is logically equivalent witht the current instance.</returns>
        public override bool Equals(object obj)
        {
            var st = obj as StartTag;
            // Two start tags are equal only when they wrap the very same element instance, not an
            // equal-looking one.
            return st != null && ReferenceEquals(st.Element, Element);
        }

        /// <summary>
        /// Returns hash code of the object. Implements stable hash code for use with logical equality.
        /// </summary>
        /// <returns>The hash code value.</returns>
        public override int GetHashCode()
        {
            // Setting the sign bit gives a start tag a different hash from the end tag of the same
            // element, so the pair lands in separate buckets. A start tag's hash is always
            // negative.
            return Element.GetHashCode() | int.MinValue;
        }
    }

    /// <summary>
    /// Represents an ending tag. The tag can in a sense be thought of as a type annotation wrapping the text content when generating "rich" textual output.
    /// </summary>
    [DebuggerDisplay("EndTag {Element}")]
    public class EndTag : Tag
    {
        /// <summary>
        /// Create a new instance of <see cref="EndTag"/> class.
        /// </summary>
        /// <param name="element">Content element associated with this tag.</param>
        public EndTag(C1TextElement element)
            : base(element)
        { }

        /// <summary>
        /// Implements logical equivalence.
        /// </summary>
        /// <param name="obj">Target for comparison.</param>
        /// <returns>True, if the given EndTag instance is logically equivalent witht the current instance.</returns>
        public override bool Equals(object obj)
        {
            var st = obj as EndTag;
            // Equality is by element reference, matching StartTag; a StartTag and an EndTag are
            // never equal because of the type check.
            return st != null && ReferenceEquals(st.Element, Element);
        }

        /// <summary>
        /// Returns hash code of the object.
        /// </summary>
        /// <returns>The hash code value.</returns>
        public override int GetHashCode()
        {
            return Element.GetHashCode();
        }
    }
}
