/*
 * Returns the DPI of the monitor a control is on, averaging the horizontal and vertical values; a
 * null control gives 96.
 */
using System;
using System.Windows.Forms;
using C1.Util.Win;

internal static class DpiHelper
{
    private const int DefaultDpi = 96;
    private const uint MONITOR_DEFAULTTONEAREST = 2;
    private const int LOGPIXELSX = 88;
    private const int LOGPIXELSY = 90;

    internal static int GetControlDpi(this Control control)
    {
        if (control == null)
            return DefaultDpi;

        int dpi = DefaultDpi;
        int dpiX = 0, dpiY = 0;
        // Reading Handle creates the window handle if it does not exist yet. If the per-monitor
        // call throws, the display device context of the control's screen is queried instead.
        try
        {
            // get DPI for monitor where control is located
            // supported since Win 8.1 
            var monitor = Win32.MonitorFromWindow(control.Handle, MONITOR_DEFAULTTONEAREST);
            Win32.GetDpiForMonitor(monitor, Win32.MONITOR_DPI_TYPE.MDT_EFFECTIVE_DPI, ref dpiX, ref dpiY);
        }
        catch (Exception)
        {
            // get DPI for monitor where control is located
            var scr = System.Windows.Forms.Screen.FromControl(control);
            var dc = Win32.CreateIC("DISPLAY", scr.DeviceName, IntPtr.Zero, IntPtr.Zero);
            dpiX = Win32.GetDeviceCaps(dc, LOGPIXELSX);
            dpiY = Win32.GetDeviceCaps(dc, LOGPIXELSY);
            Win32.DeleteDC(dc);
        }
        finally
        {
            dpi = (dpiX + dpiY) / 2;
        }

        return dpi;
    }
}
