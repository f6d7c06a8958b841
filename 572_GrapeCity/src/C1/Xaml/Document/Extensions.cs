using Windows.Foundation;
using Windows.UI.Xaml;

namespace C1.Xaml.Document
{
    // Written from its callers (RenderFragment, C1Page, C1Graphics; Inflate: 476's CheckBoxField): the comparison, flag and rectangle helpers the
    // document's layout calls as extension methods. The comparisons are FC's (equal within its precision).
    internal static class Extensions
    {
        public static bool EQ(this double v1, double v2) => FC.EQ(v1, v2);

        public static bool L(this double v1, double v2) => FC.L(v1, v2);

        public static bool G(this double v1, double v2) => FC.G(v1, v2);

        public static bool LEQ(this double v1, double v2) => FC.LEQ(v1, v2);

        public static bool GEQ(this double v1, double v2) => FC.GEQ(v1, v2);

        public static bool GetFlag(this int flags, int flagMask) => Utils.GetFlag(flags, flagMask);

        public static void SetFlag(ref this int flags, int flagMask, bool value) => Utils.SetFlag(ref flags, flagMask, value);

        /// <summary>Shrinks a rectangle by a thickness on each side, never below an empty size.</summary>
        public static void Deflate(ref this Rect rect, Thickness thickness)
        {
            if (rect.IsEmpty)
                return;
            double width = rect.Width - thickness.Left - thickness.Right;
            double height = rect.Height - thickness.Top - thickness.Bottom;
            rect = new Rect(rect.X + thickness.Left, rect.Y + thickness.Top, width > 0 ? width : 0, height > 0 ? height : 0);
        }

        /// <summary>Whether two rectangles share any point.</summary>
        public static bool IntersectsWith(this Rect rect, Rect other)
        {
            if (rect.IsEmpty || other.IsEmpty)
                return false;
            return other.Left <= rect.Right && other.Right >= rect.Left && other.Top <= rect.Bottom && other.Bottom >= rect.Top;
        }

        /// <summary>Grows a rectangle by the given amount on each side (negative amounts shrink it), never below an
        /// empty size (the report's check box field insets its bounds by its borders and margins).</summary>
        public static void Inflate(ref this Rect rect, double left, double top, double right, double bottom)
        {
            if (rect.IsEmpty)
                return;
            double width = rect.Width + left + right;
            double height = rect.Height + top + bottom;
            rect = new Rect(rect.X - left, rect.Y - top, width > 0 ? width : 0, height > 0 ? height : 0);
        }

        /// <summary>Whether a rectangle contains another whole.</summary>
        public static bool Contains(this Rect rect, Rect other)
        {
            if (rect.IsEmpty || other.IsEmpty)
                return false;
            return rect.Left <= other.Left && rect.Top <= other.Top && rect.Right >= other.Right && rect.Bottom >= other.Bottom;
        }
    }
}
