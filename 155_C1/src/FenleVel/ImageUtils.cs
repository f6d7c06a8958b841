// In no part: the image helpers of the fragments that show an image (017's barcode fragment, 015's and 017's
// field fragments when their content is an image): the content's auto size by the image and the style, and its
// drawing by the style's image alignment. The rules are those of 015's BarCodeUtils (an image fragment's), which
// they call.
using System.Drawing;

namespace C1.FenleVel
{
    internal static class ImageUtils
    {
        /// <summary>The content width for the height: the image's at the document's creation resolution, scaled
        /// to the height where the style keeps proportions; 0 without an image.</summary>
        public static double GetContentAutoWidth(RenderFragment rf, Image image, double height)
        {
            return BarCodeUtils.GetContentAutoWidth(rf, image, height);
        }

        public static double GetContentAutoHeight(RenderFragment rf, Image image, double width)
        {
            return BarCodeUtils.GetContentAutoHeight(rf, image, width);
        }

        public static void GetContentAutoSize(RenderFragment rf, Image image, ref double width, ref double height)
        {
            BarCodeUtils.GetContentAutoSize(rf, image, ref width, ref height);
        }

        /// <summary>Draws the image in the drawing bounds by the style's image alignment. <paramref name="emfOnly"/>
        /// tells that the document's pages are EMF-only metafiles: GDI+ records the drawing as GDI records there,
        /// so it is drawn the same way.</summary>
        public static void Draw(RenderFragment rf, Image image, Graphics graphics, Rectangle boundsRect, Rectangle drawingBoundsRect, bool emfOnly)
        {
            BarCodeUtils.Draw(rf, image, graphics, boundsRect, drawingBoundsRect);
        }
    }
}
