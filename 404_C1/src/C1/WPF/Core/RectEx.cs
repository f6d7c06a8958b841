using System.Windows;

namespace C1.WPF.Core
{
    internal static class RectEx
    {
        public static Rect Empty
        {
            get
            {
                // Rect.Empty is a special value, not a zero-size rect at the origin.
                return Rect.Empty;
            }
        }



        // Expand a rect with absolute size
        internal static void Inflate(ref Rect rect, double width, double height)
        {

        }

        // Expand or shrink a rect with specified thickness
        internal static void Inflate(ref Rect rect, Thickness thickness)
        {
            // A negative thickness shrinks the rect; if Width or Height would drop below zero, the
            // Rect setter throws.
            rect.X -= thickness.Left;
            rect.Y -= thickness.Top;
            rect.Width += thickness.Left + thickness.Right;
            rect.Height += thickness.Top + thickness.Bottom;
        }

        // Expand or shrink a rect with specified paddings
        internal static void Inflate(ref Rect rect, double left, double top, double right, double bottom)
        {
            // Same as the Thickness overload; each side moves outward by its own amount, e.g. left
            // 2 and right 3 widen by 5.
            rect.X -= left;
            rect.Y -= top;
            rect.Width += left + right;
            rect.Height += top + bottom;
        }

        // Gets a flag which shows whether this rect is finite or not.
        internal static bool IsFinite(this Rect rect)
        {
            return rect.Top.IsFinite() && rect.Left.IsFinite() && rect.Width.IsFinite() && rect.Height.IsFinite();
        }

        // combine one rect into another
        internal static Rect Union(Rect rect1, Rect rect2)
        {
            // Rect is a struct, so only the local copy is changed and the caller's rect1 stays as
            // it was.
            rect1.Union(rect2);
            return rect1;
        }

        public static Rect Parse(string text) => Rect.Parse(text);
    }
}
