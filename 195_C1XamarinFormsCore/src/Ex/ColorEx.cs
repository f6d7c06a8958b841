// Written from its callers: the Xamarin.Forms form of the other platforms' ColorEx (039_C1UWPCore,
// 003_C1AndroidCore); Color.Default marks "no explicit colour".
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
    internal static class ColorEx
    {
        public static Color Default => Color.Default;

        public static Color Transparent => Color.Transparent;

        public static bool IsDefaultColor(Color color) => color.IsDefault;

        public static Color FromARGB(byte a, byte r, byte g, byte b) => Color.FromRgba(r, g, b, a);

        /// <summary>
        /// Returns a copy of the colour with the alpha byte <paramref name="a"/>.
        /// </summary>
        public static Color WithAlpha(this Color color, byte a) => Color.FromRgba(color.R, color.G, color.B, a / 255d);

        /// <summary>
        /// The first colour that is not <see cref="Color.Default"/>, else <see cref="Color.Default"/>.
        /// </summary>
        public static Color Cascade(params Color[] colors)
        {
            foreach (var c in colors)
                if (!c.IsDefault)
                    return c;
            return Color.Default;
        }
    }
}
