/*
 * Typed document collections: paragraph content is owned only by a RenderParagraph, exposed
 * through a typed Owner, and render paragraphs get their own collection type.
 */
using System;
namespace C1.Xaml.Document
{
    public class ParagraphObjectCollection : DocumentObjectCollection<ParagraphObject>
    {
        protected override void SetOwner(object value)
        {
            // Null is allowed so an item can be detached; any other owner type is rejected, which
            // keeps the cast in Owner from failing.
            if (value != null && !(value is RenderParagraph))
                throw new ArgumentException();
            base.SetOwner(value);
        }
        public RenderParagraph Owner
        {
            get { return (RenderParagraph)base.Owner; }
            internal set { base.Owner = value; }
        }
    }
    public class RenderParagraphCollection : RenderObjectCollection<RenderParagraph>
    {
    }
}
