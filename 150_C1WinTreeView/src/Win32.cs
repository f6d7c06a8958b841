// Written from its caller (548's HDPIService): this assembly's declarations of the GDI calls that read the
// screen's resolution; the shared framework's Win32 is internal to its own assembly. Where GDI has no information
// context (Mono's gdi32 map has no CreateIC), CreateIC gives no handle and GetDeviceCaps reads the resolution of
// the screen through System.Drawing.
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    internal static class Win32
    {
        private const int LOGPIXELSX = 88;

        [DllImport("gdi32.dll", CharSet = CharSet.Auto, EntryPoint = "CreateIC")]
        private static extern IntPtr NativeCreateIC(string driver, IntPtr device, IntPtr output, IntPtr initData);

        [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")]
        private static extern int NativeGetDeviceCaps(IntPtr hdc, int index);

        [DllImport("gdi32.dll", EntryPoint = "DeleteDC")]
        private static extern bool NativeDeleteDC(IntPtr hdc);

        public static IntPtr CreateIC(string driver, IntPtr device, IntPtr output, IntPtr initData)
        {
            try
            {
                return NativeCreateIC(driver, device, output, initData);
            }
            catch (EntryPointNotFoundException)
            {
                return IntPtr.Zero;
            }
            catch (DllNotFoundException)
            {
                return IntPtr.Zero;
            }
        }

        public static int GetDeviceCaps(IntPtr hdc, int index)
        {
            if (hdc != IntPtr.Zero)
            {
                return NativeGetDeviceCaps(hdc, index);
            }
            using (var g = Graphics.FromHwnd(IntPtr.Zero))
            {
                return (int)(index == LOGPIXELSX ? g.DpiX : g.DpiY);
            }
        }

        public static bool DeleteDC(IntPtr hdc)
        {
            return hdc == IntPtr.Zero || NativeDeleteDC(hdc);
        }
    }
}
