using System.Drawing;

namespace C1.Framework
{
    /// <summary>
    /// Represents a image element.
    /// </summary>
    public class ImageElement : ContentElement
    {
        private Image m_image;
        private Size m_lastSize;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageElement"/> class with the specified style.
        /// </summary>
        /// <param name="style">The <see cref="Style"/> instance containing the style attributes for the element.</param>
        /// <param name="image">The image that will be displayed in the <see cref="ImageElement"/>.</param>
        public ImageElement(Style style, Image image)
        {
            Style = style;
            // Goes through the setter, so size tracking and dirty marking apply from construction
            // on.
            Image = image;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageElement"/> class with the specified image.
        /// </summary>
        /// <param name="image">The <see cref="Image"/> that will be displayed in the image element.</param>
        public ImageElement(Image image)
            : this(null, image)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageElement"/> class with the specified style.
        /// </summary>
        /// <param name="style">The <see cref="Style"/> instance containing the style attributes for the element.</param>
        public ImageElement(Style style)
            : this(style, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageElement"/> class.
        /// </summary>
        public ImageElement()
            : this(null, null)
        {
        }

        /// <summary>
        /// Gets or sets the image that will be displayed in the image element.
        /// </summary>
        /// <remarks>
        /// When setting this property to an <see cref="Image"/> element, the size of the element will change.
        /// This change can be prevented by setting <see cref="ContentElement.AutoSize"/> to <c>false</c>.
        /// </remarks>
        public Image Image
        {
            get
            {
                return m_image;
            }
            set
            {
                if (m_image != value)
                {
                    Size newSize = value == null ? Size.Empty : value.Size;
                    m_image = value;

                    // Layout is needed only when the element auto-sizes and the image size
                    // changed. Swapping in an image of the same size just repaints.
                    if (AutoSize && m_lastSize != newSize)
                    {
                        SetDirty();
                    }
                    else
                    {
                        Invalidate();
                    }
                    // Remembers the size of the image just set, for the next comparison.
                    m_lastSize = newSize;
                }
            }
        }

        /// <summary>
        /// Returns the image as the current value.
        /// </summary>
        /// <returns>The image.</returns>
        public override object GetValue()
        {
            return Image;
        }

        /// <summary>
        /// Gets the amount of space below the baseline of the element's content.
        /// </summary>
        /// <value>The descent of the image, or 0 if no image is set.</value>
        public override int LineDescent
        {
            get
            {
                // Images sit on the baseline, so nothing descends below it.
                return 0;
            }
        }
    }
}
