using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// The base class for an element with content.
    /// </summary>
    internal abstract class ContentElement : Element
    {
        /// <summary>
        /// Returns the content value this content element represents.
        /// </summary>
        public abstract object GetValue();
		/// <summary>
		/// Initializes a new instance of a ContentElement with specified Style.
		/// </summary>
		public ContentElement(Style style) : base(style) {}
		/// <summary>
		/// Initializes a new instance of a ContentElement without specified Style.
		/// </summary>
		public ContentElement() : this(null) {}
		/// <summary>
		/// Renders the element's content into the specified Graphics object.
		/// </summary>
		public override void RenderContent(Graphics g, Rectangle r)
		{
			RenderStyle.Render(g, this, GetValue(), r);
		}
		/// <summary>
		/// Lays out the element's content inside the specified Graphics object.
		/// </summary>
		public override void Layout(Graphics g)
		{
			if (IsDirty)
			{
				// Only auto-sized elements are measured; others keep their current size but are
				// still marked clean.
				if (AutoSize)
				{
                    Style style = RenderStyle;
                    Rectangle r = ContentBounds;
                    // -1 asks for unconstrained width; otherwise measurement wraps to the current
                    // content width.
                    r.Size = style.Measure(this, g, GetValue(), AutoWidth ? -1 : r.Width);
                    // The measured content size is grown by the style's padding so the element's
                    // outer size fits it.
                    r = style.Inflate(r);
                    SetSize(r.Size);
				}
				SetDirty(false);
			}
		}

        public override string ToString()
        {
            return string.Format("{0}: [{1}]", GetType(), GetValue());
        }
    }
}
