// Written from their callers: the Xamarin.Forms forms of the other platforms' ThicknessEx and RectEx
// (003_C1AndroidCore, 032_C1iOSCore).
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
    internal static class ThicknessEx
    {
        public static Thickness Create(double uniform) => new Thickness(uniform);

        public static Thickness Create(double left, double top, double right, double bottom) => new Thickness(left, top, right, bottom);
    }

    internal static class RectEx
    {
        public static Rectangle Empty => Rectangle.Zero;
    }
}
