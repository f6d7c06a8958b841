/*
 * Sizes and styles the image part of a button from an IImageHolder, using either an XStyleSet or
 * an input theme. Both paths pick the right-to-left mirrorable style when allowRtlFlip was given,
 * then copy the holder's alignment and scaling and set a zoomed size.
 */
using System.Drawing;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
    #region ** ButtonImageElement
    internal class ButtonImageElement : ImageElement
    {
        private IImageHolder _imageHolder;
        private bool _allowRtlFlip;

        internal ButtonImageElement(IImageHolder imageHolder, bool allowRtlFlip)
        {
            _imageHolder = imageHolder;
            _allowRtlFlip = allowRtlFlip;
        }

        internal void ApplyStyleSet(XStyleSet xss)
        {
            // The shared style is cloned so that the alignment and scaling set next change only
            // this element's style.
            this.Style = xss[_allowRtlFlip ? XCoreStyles.ButtonImageRtl : XCoreStyles.ButtonImage].Clone();
            // The enum casts go through int, so the holder's enums and the framework enums must
            // share numeric values.
            this.Style.ImageAlignment = (C1.Framework.ImageAlignment)(int)_imageHolder.ImageAlign;
            this.Style.ImageScaling = (C1.Framework.ImageScaling)(int)_imageHolder.ImageScaling;
            this.Size = xss.ZoomSize(GetImageSize());
        }

        internal void ApplyTheme(InputTheme.StyleSet tss)
        {
            this.Style = tss[_allowRtlFlip ? CoreStyles.ButtonImageRtl : CoreStyles.ButtonImage].Clone();
            this.Style.ImageAlignment = (C1.Framework.ImageAlignment)(int)_imageHolder.ImageAlign;
            this.Style.ImageScaling = (C1.Framework.ImageScaling)(int)_imageHolder.ImageScaling;
            this.Size = tss.ZoomSize(GetImageSize());
        }

        private Size GetImageSize()
        {
            // A negative width or height in the holder's size means "use the image's own
            // dimension". For example, ImageSize (-1, 16) with a 24x24 image gives (24, 16).
            // Without an image, negative values are returned unchanged.
            Size sz = _imageHolder.ImageSize;
            Image img = this.Image;
            if (img != null)
            {
                if (sz.Width < 0) sz.Width = img.Width;
                if (sz.Height < 0) sz.Height = img.Height;
            }
            return sz;
        }
    }
    #endregion
}
