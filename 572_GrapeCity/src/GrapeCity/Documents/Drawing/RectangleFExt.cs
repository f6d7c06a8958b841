/*
 * Converts System.Drawing RectangleF into Windows.Foundation Rect, keeping origin and size, with a
 * nullable overload that turns null into null.
 */
using System.Drawing;
using System.Runtime.CompilerServices;
using Windows.Foundation;

namespace GrapeCity.Documents.Drawing
{
    internal static class RectangleFExt
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Rect ToC1Rect(this RectangleF rect)
        {
            // Passes X, Y, Width, Height straight through; float widens to double without loss.
            return new Rect(rect.X, rect.Y, rect.Width, rect.Height);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Rect? ToC1Rect(this RectangleF? rect)
        {
            return rect == null
                ? (Rect?) null
                : rect.Value.ToC1Rect();
        }
    }
}
