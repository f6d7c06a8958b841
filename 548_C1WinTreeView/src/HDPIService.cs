/*
 * Scales pixel sizes from a 96-DPI base to the display's DPI, which is read once when the class is
 * first used.
 */
using System;
using System.Drawing;
using C1.Util.Win;

namespace C1.Win.TreeView
{
    internal static class HDPIService
    {
        private static readonly float _scaleFactor = 1f;

        static HDPIService()
        {
            IntPtr nhdc = Win32.CreateIC("DISPLAY", IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            int dpiX = Win32.GetDeviceCaps(nhdc, 88);
            int dpiY = Win32.GetDeviceCaps(nhdc, 90);
            Win32.DeleteDC(nhdc);
            // Averages the two axes' DPI and divides by 96, so 120 and 120 give 240 / 192 = 1.25.
            _scaleFactor = (float)(dpiX + dpiY) / 192f;
        }

        internal static int Scale(int n)
        {
            // Rounds to the nearest integer, but exact halves go toward zero: at 1.25, 3 gives 4
            // while 2 gives 2.
            return (int)(_scaleFactor * n + ((n > 0) ? 0.4995f : (-0.4995f)));
        }

        internal static Size SizeScale(Size size)
        {
            return new Size(Scale(size.Width), Scale(size.Height));
        }
    }
}
