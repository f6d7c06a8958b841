/*
 * Converts pixel sizes laid out at 96 DPI to the screen's DPI, using one factor measured the first
 * time the class is used.
 */
using System;
using System.Drawing;

internal static class DpiScaling
{
    private static readonly float scaleFactor;

    static DpiScaling()
    {
        scaleFactor = 1.0f;
        // the screen's logical DPI (the framework's Win32 declarations are internal to it)
        int logPixelsX, logPixelsY;
        using (var screen = Graphics.FromHwnd(IntPtr.Zero))
        { logPixelsX = (int)screen.DpiX; logPixelsY = (int)screen.DpiY; }
        scaleFactor = (logPixelsX + logPixelsY) / (2f * 96);
    }

    public static int Scale(int value)
    {
        // Adds just under a half, then truncates toward zero. At 144 DPI (factor 1.5), Scale(5)
        // gives 7.5 + 0.4995, which becomes 7.
        return (int) (scaleFactor * value + (value > 0 ? 0.4995f : -0.4995f));
    }

    public static Size ScaleSize(Size size)
    {
        return new Size(Scale(size.Width), Scale(size.Height));
    }
}
