/*
 * Holds one image as the content of a layout element. Assigning a different image either marks the
 * element dirty, when it sizes itself, or only invalidates it. GetValue exposes the image as the
 * element's value, and the element reports no line descent.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace C1.Framework
{
    internal class ImageElement : ContentElement
    {
        private Image _image;    // image

        //------------------------------------------------------
        #region ** ctor
        public ImageElement(Style style, Image image)
        {
            this.Style = style;
            Image = image;
        }
        public ImageElement(Image image)
            : this(null, image)
        {
        }
        public ImageElement(Style style)
            : this(style, null)
        {
        }
        public ImageElement()
            : this(null, null)
        {
        }
        #endregion

        //------------------------------------------------------
        #region ** object model
        public Image Image
        {
            get { return _image; }
            set
            {
                // Assigning the same image again does nothing, so no layout or repaint is
                // requested.
                if (_image != value)
                {
                    _image = value;
                    // With AutoSize the element's size follows the image, so it is marked dirty
                    // rather than just invalidated.
                    if (AutoSize)
                    {
                        SetDirty();
                    }
                    else
                    {
                        Invalidate();
                    }
                }
            }
        }
        #endregion

        //------------------------------------------------------
        #region ** overrides / methods
        public override object GetValue()
        {
            return Image;
        }
        public override int LineDescent
        {
            get
            {
                // The image reports no descent below the baseline.
                return 0;
            }
        }
        #endregion
    }
}
