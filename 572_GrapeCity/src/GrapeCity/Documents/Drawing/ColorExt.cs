/*
 * Copies colors channel by channel between System.Drawing.Color and Windows.UI.Color in both
 * directions, with a nullable variant that turns null into null.
 */
using System.Drawing;
using System.Runtime.CompilerServices;

namespace GrapeCity.Documents.Drawing
{
    internal static class ColorExt
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Color FromC1Color(Windows.UI.Color color)
        {
            // FromC1Color has no this parameter, so it is called on the class rather than as an
            // extension. Both FromArgb calls take alpha first.
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Windows.UI.Color ToC1Color(this Color color)
        {
            return Windows.UI.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Windows.UI.Color? ToC1Rect(this Color? color)
        {
            // A null input gives null; any other value goes through ToC1Color.
            return color == null
                ? (Windows.UI.Color?) null
                : color.Value.ToC1Color();
        }
    }
}
