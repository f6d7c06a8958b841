namespace C1.Framework
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Base element for elements displaying content--text or graphics.
    /// </summary>
    public abstract class ContentElement : Element
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ContentElement"/> class with a style.
        /// </summary>
        /// <param name="style">
        /// An object that specifies appearance of <see cref="ContentElement"/>.
        /// </param>
        public ContentElement(Style style)
            : base(style)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentElement"/> class.
        /// </summary>
        public ContentElement()
            : this(null)
        {
        }
        #endregion

        #region Public Interface
        /// <summary>
        /// Returns the content to render, measure, etc.
        /// </summary>
        /// <returns>The object to be rendered that represents the content of this instance of the <see cref="C1.Framework.ContentElement"/> class.</returns>
        public abstract object GetValue();

        /// <summary>
        /// Paints the element to the given <see cref="Graphics"/> object.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> to paint to.</param>
        /// <param name="r">The <see cref="Rectangle"/> to paint into.</param>
        public override void RenderContent(Graphics g, Rectangle r)
        {
            // Draws whatever GetValue returns using the resolved RenderStyle.
            RenderContent(this.RenderStyle, g, this.GetValue(), r);
        }

        /// <summary>
        /// Measures the <see cref="ContentElement"/>.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> used to measure the control.</param> 
        public override void Layout(Graphics g)
        {
            if (this.IsDirty)
            {
                if (this.AutoSize)
                {
                    Style style = this.RenderStyle;
                    Rectangle cb = this.ContentBounds;
                    // A width of -1 lets the content measure at its natural width; otherwise it
                    // wraps to the current content width.
                    cb.Size = this.Measure(style, g, GetValue(), this.AutoWidth ? -1 : cb.Width);
                    // The measured content size is grown by the style's padding and border to get
                    // the element size.
                    cb = style.Inflate(cb);
                    this.SetSize(cb.Size);
                }
                SetDirty(false);
            }
        }

        /// <summary>
        /// Returns a <see cref="String"/> that represents the current <see cref="System.Object"/>.
        /// </summary>
        /// <returns>A <see cref="String"/> that represents the current <see cref="System.Object"/>.</returns> 
        public override string ToString()
        {
            return string.Format("{0}: [{1}]", GetType(), GetValue());
        }
        #endregion 
    }
}
