/*
 * Finds the screen's horizontal DPI through GDI by opening a display device context and asking for
 * its logical pixels per inch. It falls back to 96 whenever the context cannot be created, the
 * query returns 0 or any call throws.
 */
using System;
using System.Runtime.InteropServices;

internal class DisplayMetrics
{
  internal const int DefaultDpi = 96;
  const int LogPixelsX = 88;

  [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
  public static extern bool DeleteDC(IntPtr hdc);

  [DllImport("gdi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
  static extern IntPtr CreateDC(string lpszDriver, string lpszDeviceName,
      string lpszOutput, IntPtr lpInitData);

  [DllImport("gdi32.dll", SetLastError = true)]
  static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

  public static int GetScreenDpi()
  {
    int ScreenDPI = DefaultDpi;
    try
    {
      IntPtr hdc = CreateDC("DISPLAY", null, null, IntPtr.Zero);
      if (hdc != IntPtr.Zero)
      {
        ScreenDPI = GetDeviceCaps(hdc, LogPixelsX);
        if (ScreenDPI == 0) ScreenDPI = DefaultDpi;
        DeleteDC(hdc);
      }
    }
    catch
    {
      ScreenDPI = DefaultDpi;
    }
    return ScreenDPI;
  }

  /// <summary>
  /// Computed once, when the class is first used, so later DPI changes are not seen.
  /// </summary>
  internal static readonly int Dpi = GetScreenDpi();
}
