// Written from its callers: the colour helpers the report engine uses (comparisons, ARGB and OLE colour numbers,
// colour names). The UWP core library (392_C1Xaml) has a class of this name but keeps it internal to the
// assemblies it names; this one serves the report engine. Only the members the callers use.
using System;
using System.Reflection;
#if WINFORMS
using Color = System.Drawing.Color;
using Colors = System.Drawing.Color;
#else
using Windows.UI;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    internal static class C1Colors
    {
        public static readonly Color Transparent = Color.FromArgb(0, 255, 255, 255);
        public static readonly Color Black = Color.FromArgb(255, 0, 0, 0);
        public static readonly Color Red = Color.FromArgb(255, 255, 0, 0);

        public static bool IsTransparent(Color c)
        {
            return c.A == 0;
        }
#if WINFORMS

        /// <summary>Whether a colour shows (371's legacy import widens a visible border to a pixel).</summary>
        public static bool IsVisible(Color c)
        {
            return c.A != 0;
        }
#endif

        public static bool AreColorsEqual(Color a, Color b)
        {
            return a.A == b.A && a.R == b.R && a.G == b.G && a.B == b.B;
        }

        public static int ToArgb(Color c)
        {
            return (c.A << 24) | (c.R << 16) | (c.G << 8) | c.B;
        }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return Color.FromArgb(a, r, g, b);
        }

        public static Color FromRgb(byte r, byte g, byte b)
        {
            return Color.FromArgb(255, r, g, b);
        }

        /// <summary>The opaque colour of a number 0xRRGGBB.</summary>
        public static Color FromRgb(int rgb)
        {
            return Color.FromArgb(255, (byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb);
        }

        /// <summary>An OLE colour number (0x00BBGGRR) of the components.</summary>
        public static int ToOle(byte r, byte g, byte b)
        {
            return r | (g << 8) | (b << 16);
        }

        /// <summary>The opaque colour of an OLE colour number (0x00BBGGRR).</summary>
        public static Color FromOle(int ole)
        {
            return Color.FromArgb(255, (byte)ole, (byte)(ole >> 8), (byte)(ole >> 16));
        }

        /// <summary>The colour of an OLE colour number whose high byte is the alpha (0xAABBGGRR).</summary>
        public static Color FromOleAlpha(int ole)
        {
            return Color.FromArgb((byte)(ole >> 24), (byte)ole, (byte)(ole >> 8), (byte)(ole >> 16));
        }

        /// <summary>The named colour of <see cref="Colors"/> (case-insensitive).</summary>
        public static bool TryGetColorByName(string name, out Color color)
        {
            var pi = typeof(Colors).GetProperty(name ?? string.Empty, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (pi != null && pi.PropertyType == typeof(Color))
            {
                color = (Color)pi.GetValue(null);
                return true;
            }
            color = default(Color);
            return false;
        }
    }
}
