using System.Diagnostics;

namespace C1.Xaml.RichTextBox.Documents
{
    /// <summary>
    /// Represents the base for tags dividing the symbol stream 
    /// of a <see cref="C1TextContainer"/> into <see cref="C1TextElement"/>s.
    /// </summary>
    public abstract class Tag
    {
        /// <summary>
        /// Gets the element represented by the tag.
        /// </summary>
        public C1TextElement Element { get; private set; }

        /// <summary>
        /// The element is fixed for the tag's lifetime.
        /// </summary>
        protected Tag(C1TextElement element)
        {
            this.Element = element;
        }
    }

    /// <summary>
    /// Represents a start tag for a <see cref="C1TextElement"/>.
    /// </summary>
    [DebuggerDisplay("StartTag {Element}")]
    public class StartTag : Tag
    {
        public StartTag(C1TextElement element)
            : base(element)
        {
        }

        /// <summary>
        /// Two start tags are equal when they refer to the same element; a start tag never equals
        /// an end tag.
        /// </summary>
        public override bool Equals(object obj)
        {
            var t = obj as StartTag;
            return t != null && t.Element == this.Element;
        }

        public override int GetHashCode()
        {
            // Because of precedence this is 1 << 31, the sign bit, so the start and end tags of
            // one element hash differently: an element hash of 5 becomes 5 | int.MinValue.
            return Element.GetHashCode() | (1 << 32 - 1);
        }
    }

    /// <summary>
    /// Represents an end tag for a <see cref="C1TextElement"/>.
    /// </summary>
    [DebuggerDisplay("EndTag {Element}")]
    public class EndTag : Tag
    {
        public EndTag(C1TextElement element)
            : base(element)
        {
        }

        public override bool Equals(object obj)
        {
            var t = obj as EndTag;
            return t != null && t.Element == this.Element;
        }

        public override int GetHashCode()
        {
            // The element hash is used unchanged, unlike StartTag.
            return Element.GetHashCode();
        }
    }
}
