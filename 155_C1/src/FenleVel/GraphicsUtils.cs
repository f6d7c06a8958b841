// GraphicsUtils' members that only the engine's files call (the rest is src/FenleVel/Core/GraphicsUtils.cs):
// written from their callers (the exporters, the anchors, the measuring of pages, the GDI text's logical fonts).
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

        /// <summary>A GDI font of the font at the graphics' resolution (the caller deletes it): 155's text filter
        /// reads a report font's metrics through it.</summary>
        public static System.IntPtr CreateFontHandle(Font font, Graphics graphics)
        {
            var logFont = new C1.Util.Win.Win32.LOGFONT();
            font.ToLogFont(logFont, graphics);
            return C1.Util.Win.Win32.CreateFontIndirect(logFont);
        }

        /// <summary>Whether a gradient brush has preset interpolation colours (GDI+ refuses to give them where it
        /// has none): 019's brush serializer writes them only then.</summary>
        public static bool IsBlendConfigured(System.Drawing.Drawing2D.LinearGradientBrush brush)
        {
            try
            {
                System.Drawing.Drawing2D.ColorBlend blend = brush.InterpolationColors;
                return blend != null && blend.Colors != null && blend.Colors.Length >= 2;
            }
            catch (System.ArgumentException)
            {
                return false;
            }
        }

        /// <summary>The encoder of an image format (the XPS writer's images), or null.</summary>
        public static System.Drawing.Imaging.ImageCodecInfo FindImageCodecInfo(System.Drawing.Imaging.ImageFormat format)
        {
            foreach (System.Drawing.Imaging.ImageCodecInfo codec in System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders())
                if (codec.FormatID == format.Guid)
                    return codec;
            return null;
        }

        private static float s_realDpiX;
        private static float s_realDpiY;

        /// <summary>The screen's resolution in its physical pixels: the one the process sees times the screen's
        /// scaling (the same where the display is not scaled); 015's pages tell a metafile made for another
        /// device by it.</summary>
        public static float RealDpiX
        {
            get
            {
                EnsureRealDpi();
                return s_realDpiX;
            }
        }

        public static float RealDpiY
        {
            get
            {
                EnsureRealDpi();
                return s_realDpiY;
            }
        }

        private static void EnsureRealDpi()
        {
            if (s_realDpiX > 0)
                return;
            float scaleX = 1f, scaleY = 1f;
            try
            {
                C1.Util.Win.Win32.ScreenScalingFactor(Rectangle.Empty, out scaleX, out scaleY);
            }
            catch (System.DllNotFoundException)
            {
            }
            catch (System.EntryPointNotFoundException)
            {
            }
            s_realDpiY = ScreenDpiY * scaleY;
            s_realDpiX = ScreenDpiX * scaleX;
        }

        /// <summary>Whether a resolution is the screen's (519's metafile information tells the screen's pages from
        /// a printer's by it).</summary>
        public static bool IsScreenResolution(float dpiX, float dpiY)
        {
            return (int)dpiX == (int)RealDpiX && (int)dpiY == (int)RealDpiY;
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
