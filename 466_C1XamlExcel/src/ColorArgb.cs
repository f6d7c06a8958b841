// Written for the core files that the UWP workbook shares with 389_C1ZenraFen (XLRichText, XLStyle, OpenXmlReader,
// 009's OpenXmlWriter): the System.Drawing.Color members those files call, on Windows.UI.Color (C# 14 extension
// members), so the shared files read the same on both builds (values, not Windows.UI.Colors, which needs WinRT). An "empty" colour is default(Color), all zero.
using Windows.UI;

namespace C1.Xaml.Excel
{
    internal static class ColorArgb
    {
        /// <summary>The colour as 0xAARRGGBB.</summary>
        public static int ToArgb(this Color c)
        {
            return (c.A << 24) | (c.R << 16) | (c.G << 8) | c.B;
        }

        extension(Color)
        {
            /// <summary>The colour of a 0xAARRGGBB value.</summary>
            public static Color FromArgb(int argb)
            {
                return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
            }

            /// <summary>An opaque colour.</summary>
            public static Color FromArgb(int r, int g, int b)
            {
                return Color.FromArgb(255, (byte)r, (byte)g, (byte)b);
            }

            /// <summary>A colour with its alpha.</summary>
            public static Color FromArgb(int a, int r, int g, int b)
            {
                return Color.FromArgb((byte)a, (byte)r, (byte)g, (byte)b);
            }

            /// <summary>A colour with another alpha.</summary>
            public static Color FromArgb(int a, Color c)
            {
                return Color.FromArgb((byte)a, c.R, c.G, c.B);
            }

            public static Color Empty { get { return default(Color); } }
            public static Color Transparent { get { return Color.FromArgb(0, 255, 255, 255); } }
            public static Color Black { get { return Color.FromArgb(255, 0, 0, 0); } }
            public static Color White { get { return Color.FromArgb(255, 255, 255, 255); } }
        }

        extension(Color c)
        {
            /// <summary>Whether the colour is unset (all zero).</summary>
            public bool IsEmpty { get { return c.A == 0 && c.R == 0 && c.G == 0 && c.B == 0; } }
        }
    }
}
