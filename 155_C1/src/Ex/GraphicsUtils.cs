// GraphicsUtils' members that only the engine's files call (the rest is src/FenleVel/Core/GraphicsUtils.cs):
// written from their callers (the exporters, the anchors, the measuring of pages, the GDI text's logical fonts). Compiled only with -p:TryCore=1.
using System.Drawing;

namespace C1.FenleVel
{
    internal static partial class GraphicsUtils
    {
        /// <summary>The colour as GDI draws it (a COLORREF has no alpha: 019's LineDef makes its GDI and GDI+ pens
        /// of it alike).</summary>
        public static Color ColorToWin32(Color color)
        {
            return ColorTranslator.FromWin32(ColorTranslator.ToWin32(color));
        }

        /// <summary>Fills a GDI logical font with the font's (its height in the screen's pixels): 015's GDI+ text
        /// and 519's themed drawers measure and draw through it.</summary>
        public static void ToLogFont(Font font, C1.Util.Win.Win32.LOGFONT logFont)
        {
            font.ToLogFont(logFont);
        }

        /// <summary>019's hyperlink writer's name of ToLogFont.</summary>
        public static void ToLOGFONT(Font font, C1.Util.Win.Win32.LOGFONT logFont)
        {
            ToLogFont(font, logFont);
        }

        private static float s_screenDpiX;
        private static float s_screenDpiY;

        /// <summary>The screen's horizontal resolution (read once from the desktop's graphics; 96 where there is
        /// no display).</summary>
        public static float ScreenDpiX
        {
            get
            {
                EnsureScreenDpi();
                return s_screenDpiX;
            }
        }

        /// <summary>The screen's vertical resolution.</summary>
        public static float ScreenDpiY
        {
            get
            {
                EnsureScreenDpi();
                return s_screenDpiY;
            }
        }

        private static void EnsureScreenDpi()
        {
            if (s_screenDpiX > 0)
                return;
            try
            {
                using (Graphics g = Graphics.FromHwnd(System.IntPtr.Zero))
                {
                    s_screenDpiY = g.DpiY;
                    s_screenDpiX = g.DpiX;
                }
            }
            catch (System.Exception)
            {
                s_screenDpiY = 96;
                s_screenDpiX = 96;
            }
        }

        /// <summary>Whether a colour paints nothing: unset or fully transparent.</summary>
        public static bool IsColorEmpty(Color color)
        {
            return color.IsEmpty || color.A == 0;
        }
    }
}
