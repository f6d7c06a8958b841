/*
 * Reports whether both the width and the height of a C1Size are finite.
 */
namespace C1.Android.Core
{
    internal static class C1SizeEx
    {
        internal static bool IsFinite(this C1Size size)
        {
            return size.Width.IsFinite() && size.Height.IsFinite();
        }
    }
}
