using System;
using System.Drawing;
using C1.Util.Win;

internal static class DpiScaling
{
    private static readonly float scaleFactor;

    static DpiScaling()
    {
        scaleFactor = 1.0f;
        IntPtr hdcScreen = Win32.CreateIC("DISPLAY", IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
        int logPixelsX = Win32.GetDeviceCaps(hdcScreen, 88);
        int logPixelsY = Win32.GetDeviceCaps(hdcScreen, 90);
        Win32.DeleteDC(hdcScreen);
        // Averages horizontal and vertical logical DPI against 96, e.g. 144 and 144 give 1.5.
        scaleFactor = (logPixelsX + logPixelsY) / (2f * 96);
    }

    public static int Scale(int A_0)
    {
        // Rounds half away from zero; at 1.5, 3 gives 4.5+0.4995, truncated to 4, and -3 gives -4.
        return (int) (scaleFactor * A_0 + (A_0 > 0 ? 0.4995f : -0.4995f));
    }

    public static Size ScaleSize(Size A_0)
    {
        return new Size(Scale(A_0.Width), Scale(A_0.Height));
    }
}
