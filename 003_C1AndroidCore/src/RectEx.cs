/*
 * Exposes C1Rect helpers as static methods: an empty-rectangle accessor, inflation by double
 * amounts, a finiteness check and a union.
 */
namespace C1.Android.Core
{
    /// <summary>
    /// Defines the extension methods for <see cref="C1Rect"/>.
    /// </summary>
    static class RectEx
    {
        public static C1Rect Empty { get { return C1Rect.Empty; } }

        /// <summary>
        /// Takes the rect by ref so the caller's variable is inflated; both amounts are narrowed to
        /// float first.
        /// </summary>
        internal static void Inflate(ref C1Rect rect, double width, double height)
        {
            rect.Inflate(
                (float)width,
                (float)height
            );
        }

        /// <summary>
        /// True only when top, left, width and height all pass IsFinite.
        /// </summary>
        internal static bool IsFinite(this C1Rect rect)
        {
            return rect.Top.IsFinite()
                && rect.Left.IsFinite()
                && rect.Width.IsFinite()
                && rect.Height.IsFinite()
                ;
        }

        internal static C1Rect Union(C1Rect rect1, C1Rect rect2)
        {
            return C1Rect.Union(rect1, rect2);
        }
    }
}
