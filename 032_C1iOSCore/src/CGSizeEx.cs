/*
 * Size helpers: clamp negative sides to zero and check that both sides are finite.
 */
using CoreGraphics;

namespace C1.iOS.Core
{
    internal static class CGSizeEx
    {
        internal static CGSize ToSafeSize(this CGSize size)
        {
            // NaN also fails the >= 0 test, so it becomes 0 too. Example: (-3, 5) gives (0, 5).
            return new CGSize(size.Width >= 0 ? size.Width : 0, size.Height >= 0 ? size.Height : 0);
        }

        internal static bool IsFinite(this CGSize size)
        {
            return size.Width.IsFinite() &&
                size.Height.IsFinite();
        }
    }
}
