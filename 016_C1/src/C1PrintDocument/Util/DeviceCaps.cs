/*
 * Converts a device context's physical printing offset into hundredths of an inch, and holds index
 * constants for the Win32 GetDeviceCaps query. The Graphics overload gets a native handle from the
 * Graphics, passes it to the handle overload to read the offsets, then releases it.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;


namespace C1.C1PrintDocument.Util
{
	#region DeviceCaps
	/// <summary>
	/// This class represents GetDeviceCaps windows function definition
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class DeviceCaps
	{
	// Returns a device-specific value, based on the index given in parameter nIndex.
	[DllImport("gdi32.dll")]
	public static extern short GetDeviceCaps(
		int hDc, // handle to DC
		short funct // index of capability
		);

	/// <summary>
	/// Reads the offsets and resolution through C1.Win32.NativeMethods.GetDeviceCaps, not through
	/// the extern declared above, using the index constants below.
	/// </summary>
	public static void GetPhysOffset(IntPtr _hdc, out double left, out double top)
	{
		double phsOffsetX = C1.Win32.NativeMethods.GetDeviceCaps(_hdc, PHYSICALOFFSETX);
		double phsOffsetY = C1.Win32.NativeMethods.GetDeviceCaps(_hdc, PHYSICALOFFSETY);
		double pxPerInchX = C1.Win32.NativeMethods.GetDeviceCaps(_hdc, LOGPIXELSX);
		double pxPerInchY = C1.Win32.NativeMethods.GetDeviceCaps(_hdc, LOGPIXELSY);
		// Device units divided by pixels per inch give inches, and times 100 give hundredths; for
		// example, 50 / 600 * 100 ≈ 8.33. Because the values are doubles there is no integer
		// truncation, and a zero resolution yields infinity or NaN rather than an exception.
		left = phsOffsetX / pxPerInchX * 100;
		top = phsOffsetY / pxPerInchY * 100;
	}
	public static void GetPhysOffset(System.Drawing.Graphics g, out double left, out double top)
	{
		IntPtr hdc = g.GetHdc();
		GetPhysOffset(hdc, out left, out top);
		// The handle is released only after the offsets have been read, because they are read
		// through it.
		g.ReleaseHdc(hdc);
	}

		// gdi32.dll GetDeviceCaps index constants
		public static short DRIVERVERSION = 0;
		public static short TECHNOLOGY = 2;
		public static short HORZSIZE = 4;
		public static short VERTSIZE = 6;
		public static short HORZRES = 8;
		public static short VERTRES = 10;
		public static short BITSPIXEL = 12;
		public static short PLANES = 14;
		public static short NUMBRUSHES = 16;
		public static short NUMPENS = 18;
		public static short NUMMARKERS = 20;
		public static short NUMFONTS = 22;
		public static short NUMCOLORS = 24;
		public static short PDEVICESIZE = 26;
		public static short CURVECAPS = 28;
		public static short LINECAPS = 30;
		public static short POLYGONALCAPS = 32;
		public static short TEXTCAPS = 34;
		public static short CLIPCAPS = 36;
		public static short RASTERCAPS = 38;
		public static short ASPECTX = 40;
		public static short ASPECTY = 42;
		public static short ASPECTXY = 44;
		/// <summary>
		/// These four indexes are the ones GetPhysOffset reads.
		/// </summary>
		public static short LOGPIXELSX = 88;
		public static short LOGPIXELSY = 90;
		public static short PHYSICALWIDTH = 110;
		public static short PHYSICALHEIGHT = 111;
		public static short PHYSICALOFFSETX = 112;
		public static short PHYSICALOFFSETY = 113;
		public static short SCALINGFACTORX = 114;
		public static short SCALINGFACTORY = 115;
	}
	#endregion
}
