using System;
using System.Runtime.InteropServices;

namespace C1.Win.Xhtml
{
	/// <summary>
	/// Provides P/Invoke for the subset of Microsoft Windows APIs currently used by our products.
	/// </summary>
	internal class WinAPI
	{
		/// <summary>
		/// Returned whenever the real display DPI cannot be read.
		/// </summary>
		internal const int DefaultDPI = 96;		// Default DPI in Windows XP/Vista etc.

        #region unsafe code
        #region native GDI32 methods

        [DllImport("gdi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern IntPtr CreateDC(string lpszDriver, string lpszDeviceName, string lpszOutput, IntPtr devMode);

        [DllImport("gdi32.dll", SetLastError = true)]
        static extern int GetDeviceCaps(IntPtr hdc, int capindex);

        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        public static extern bool DeleteDC(IntPtr hdc);
        #endregion

        #region native GDI32 constants
        /// <summary>
        /// GetDeviceCaps index for horizontal logical pixels per inch; only the horizontal value is
        /// read, so vertical DPI is assumed equal.
        /// </summary>
        const int LOGPIXELSX = 88;
        #endregion

        #region high level methods
        public static int GetDPI()
        {
            int dpi = DefaultDPI;
            try
            {
            // Creates a device context for the whole display; it must be released with DeleteDC,
            // which only happens on the success path.
            IntPtr hdc = CreateDC("DISPLAY", null, null, IntPtr.Zero);
            if (hdc != IntPtr.Zero)
            {
                dpi = GetDeviceCaps(hdc, LOGPIXELSX);
                // A zero result is treated as a failure and replaced by the default.
                if (dpi == 0) dpi = DefaultDPI;
                DeleteDC(hdc);
            }
            }
            catch
            {
                // Any interop failure, such as a missing entry point, degrades to the default
                // instead of throwing.
                dpi = DefaultDPI;
            }
            return dpi;
        }
        #endregion
        #endregion


        // Win Vista can return 0/blank values for some unsafe calls (GetDeviceCaps), 
        // in this case we should return default value. 96 is the default DPI used by Windows.
        // Static CTor ensures app will attempt to retrieve DPI only once per app. 
        static internal readonly int DPI = GetDPI();
	}
}
