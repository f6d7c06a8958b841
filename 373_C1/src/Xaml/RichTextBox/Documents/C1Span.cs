using System;

namespace C1.Xaml.RichTextBox.Documents
{
    /// <summary>
    /// Represents a content container that can have formatting properties applied to its content.
    /// </summary>
#if !SILVERLIGHT
    [Windows.UI.Xaml.Markup.ContentProperty(Name = "Inlines")]
#endif
    public class C1Span : C1Inline
    {
        /// <summary>
        /// Gets a collection of <see cref="C1Inline"/> objects that compose the span&apos;s content.
        /// </summary>
        public ProxyCollection<C1Inline> Inlines
        {
            get { return new ProxyCollection<C1Inline>(Children); }
        }

        /// <summary>
        /// Called by the system to determine whether a specific instance of <see cref="Type" /> is a valid child for this instance.
        /// </summary>
        /// <param name="type">The type being tested.</param>
        /// <returns>True if the type is a valid child for this instance.</returns>
        public override bool IsValidChild(Type type)
        {
            return Extensions.IsValidChild(typeof(C1Inline), type);
        }

        /// <summary>
        /// Adds a <see cref="C1Inline"/> element as the next child at end of the <see cref="C1Span"/>.
        /// </summary>
        /// <param name="inline">The element to add.</param>
        public void Add(C1Inline inline)
        {
            Children.Add(inline);
        }
    }
}
