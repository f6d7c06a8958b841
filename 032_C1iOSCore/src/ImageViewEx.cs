/*
 * Extension method that shows a UIImage in a UIImageView by assigning its Image property directly.
 */
using CoreGraphics;
using Foundation;
using UIKit;

namespace C1.iOS.Core
{
    #region public API

    internal static class ImageViewEx
    {
        public static void SetImageSource(this UIImageView imageView, UIImage source)
        {
            imageView.Image = source;
        }
    }

    #endregion public APIs
}
