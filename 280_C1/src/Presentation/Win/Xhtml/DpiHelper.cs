using System;
using System.Runtime.InteropServices;

namespace Presentation.Win.Xhtml
{
	/// <summary>
	/// Retrieves the logical resolution of the screen.
	/// </summary>
	internal class DpiHelper
	{
		/// <summary>LOGPIXELSX - Logical pixels/inch in X</summary>
		private const int LogPixelsX = 88;

		/// <summary>
		/// <p>Logical pixels per inch</p>
		/// <p>Required for font scaling operations</p>
		/// </summary>
		internal static readonly int ScreenDpi = GetScreenDpi();

		/// <summary>
		/// <p>Default logical pixels per inch</p>
		/// </summary>
		internal const int DefaultDpi = 96;

		/// <summary>
		/// <p>Retrieve the device context (DC) for the entire screen, and then 
		/// call the GetDeviceCaps function to retrieve the logical pixels per 
		/// inch.</p>
		/// </summary>
		/// <returns>
		/// <p>the number of logical pixels per inch of the screen</p>
		/// </returns>
		public static int GetScreenDpi()
		{

			// Start at 96 so that no DC, a zero from GetDeviceCaps or an exception all yield the
			// standard DPI instead of 0. ScreenDpi calls this once at type initialization, so
			// later DPI changes are not seen through that field.
			int dpix = DefaultDpi;
			try
			{
				IntPtr dc = CreateDC("DISPLAY", null, null, IntPtr.Zero);
				// CreateDC returns a null handle on failure, and then there is no DC to release.
				if (dc != IntPtr.Zero)
				{
					dpix = GetDeviceCaps(dc, LogPixelsX);
					if (dpix == 0)
						dpix = DefaultDpi;
					// This DC was created, not borrowed, so it must be freed with DeleteDC rather
					// than ReleaseDC.
					DeleteDC(dc);
				}
			}
			catch
			{
				// This also covers a failed P/Invoke, e.g. DllNotFoundException or
				// EntryPointNotFoundException.
				dpix = DefaultDpi;
			}

			return dpix;
		}


		/// <summary>
		/// The DeleteDC function deletes the specified device context (DC).
		/// </summary>
		/// <param name="hdc">Handle to the device context</param>
		/// <returns></returns>
		[DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
		public static extern bool DeleteDC(IntPtr hdc);

		/// <summary>
		/// The CreateDC function creates a device context (DC) for a device.
		/// </summary>
		/// <param name="driver">Driver Name</param>
		/// <param name="device">Device Name</param>
		/// <param name="output">Not used; should be NULL.</param>
		/// <param name="lpInitData">Optional; may be NULL.</param>
		/// <returns>The handle of the DC if successful, NULL otherwise</returns>
		[DllImport("gdi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern IntPtr CreateDC(
		   string driver,       // lpszDriver - driver name
			string device,       // lpszDevice - device name
		   string output,       // lpszOutput - not used; should be NULL
		   IntPtr lpInitData  // lpInitData - optional printer data
			);

		/// <summary>
		/// The GetDeviceCaps function retrieves device-specific information for 
		/// the specified device.
		/// </summary>
		/// <param name="hdc">handle to DC</param>
		/// <param name="nIndex">index of capability</param>
		/// <returns>
		/// <p>success: specifies the value of the desired item</p>
		/// <p>failure: specifies 0</p>
		/// </returns>
		[DllImport("gdi32.dll", SetLastError = true)]
		private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
	}
}
