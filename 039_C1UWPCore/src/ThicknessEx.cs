/*
 * Shorthand factories for Thickness values, where the one- and two-argument overloads expand to
 * the four-side form, plus an equality helper.
 */
using Windows.UI.Xaml;

namespace C1.UWP.Core
{
    internal static class ThicknessEx
    {
        public static Thickness Create(double uniformLength)
        {
            return Create(uniformLength, uniformLength, uniformLength, uniformLength);
        }

        /// <summary>
        /// Horizontal goes to left and right, vertical to top and bottom, so Create(4, 0) gives 4,
        /// 0, 4, 0.
        /// </summary>
        public static Thickness Create(double horizontal, double vertical)
        {
            return Create(horizontal, vertical, horizontal, vertical);
        }

        public static Thickness Create(double left, double top, double right, double bottom)
        {
            return new Thickness(left, top, right, bottom);
        }

        public static bool Equals(Thickness thickness1, Thickness thickness2)
        {
            return thickness1 == thickness2;
        }
    }
}
