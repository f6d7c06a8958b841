/*
 * Exposes horizontal alignment values as static fields and converts a horizontal alignment to the
 * matching text alignment.
 */
using Windows.UI.Xaml;

namespace C1.UWP.Core
{
    internal static class HorizontalAlignmentEx
    {
        public static HorizontalAlignment Center = HorizontalAlignment.Center;
        public static HorizontalAlignment Right = HorizontalAlignment.Right;
        public static HorizontalAlignment Left = HorizontalAlignment.Left;
        public static HorizontalAlignment Stretch = HorizontalAlignment.Stretch;

        /// <summary>
        /// Stretch maps to Justify; any value outside the four named ones falls back to Left.
        /// </summary>
        internal static TextAlignment ToTextAlignment(this HorizontalAlignment alignment)
        {
            if (alignment == HorizontalAlignment.Left) return TextAlignment.Left;
            if (alignment == HorizontalAlignment.Center) return TextAlignment.Center;
            if (alignment == HorizontalAlignment.Right) return TextAlignment.Right;
            if (alignment == HorizontalAlignment.Stretch) return TextAlignment.Justify;
            return TextAlignment.Left;
        }
    }
}
