using System;
using System.Runtime.InteropServices;
using C1.Util.Win;
using System.Drawing.Printing;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Security;

namespace C1.FenleVelClient
{
	/// <summary>
	/// Provides printer helper functions based on P/Invoke that extend the PrinterSettings class.
	/// </summary>
	internal partial class PrinterUtil
	{
		private const int LOGPIXELSX = 88;
		private const int LOGPIXELSY = 90;

		/// <summary>
		/// Returns only the name pointed to by the first pointer field of each PRINTER_INFO entry,
		/// or null when there are no printers or the call fails. The struct size has to match the
		/// native layout, or the stride through the buffer is wrong.
		/// </summary>
		private static List<string> EnumPrinters(int reqFlags)
		{
			// we expect enums to fit into memory so far
			int structSize;
			int level;

			if (Environment.OSVersion.Platform == PlatformID.Win32NT)
			{
				level = 4;
				// On 64-bit, the 4-byte attribute field is padded to 8 bytes; for example, 2*8+4+4
				// gives a 24-byte stride.
				if (IntPtr.Size == 8)// struct padding on 64-bit
					structSize = 2 * IntPtr.Size + Marshal.SizeOf(typeof(Int32)) + 4;
				else
					structSize = 2 * IntPtr.Size + Marshal.SizeOf(typeof(Int32));
			}
			else
			{
				level = 5;
				structSize = 2 * IntPtr.Size + 3 * Marshal.SizeOf(typeof(Int32));
			}

			IntPtr buffer = IntPtr.Zero;
			try
			{
				int outLen, count;
				// The first call passes no buffer only to learn the required size in outLen.
				Win32.EnumPrinters(reqFlags, null, level, IntPtr.Zero, 0, out outLen, out count);
				if (outLen <= 0)
					return null;

				buffer = Marshal.AllocCoTaskMem(outLen);

				if (!Win32.EnumPrinters(reqFlags, null, level, buffer, outLen, out outLen, out count))
					return null;

				if (count <= 0)
					return null;

				List<string> result = new List<string>();
				IntPtr ptr;
				for (int i = 0; i < count; i++)
				{
					ptr = Marshal.ReadIntPtr((IntPtr)((Int64)buffer + i * structSize));

					result.Add(Marshal.PtrToStringAuto(ptr));
				}

				return result;
			}
			finally
			{
				// FreeCoTaskMem accepts IntPtr.Zero, so the early returns before allocation are
				// also covered.
				Marshal.FreeCoTaskMem(buffer);
			}
		}

		private static string FindClosestPrinter(IEnumerable printerNames, float inch, out float currInch)
		{
			string closest = null;
			currInch = 0;
			if (printerNames == null)
				return null;
			try
			{
				PointF info;
				foreach (string name in printerNames)
				{
					info = GetPrinterInfoInch(name);
					// Only printers with equal horizontal and vertical resolution are considered,
					// and each candidate must beat the best resolution found so far.
					if (info != PointF.Empty && info.X == info.Y && info.X > currInch)
					{
						// check if it's match
						if (inch == 0 || info.X >= inch)
						{
							closest = name;
							currInch = info.X;
							// when a minimum is given, the first match is returned.
							if (inch != 0)
								break;
						}
					}
				}
			}
			catch
			{
				// Any failure while querying printers gives no result instead of a partial one.
				closest = null;
				currInch = 0;
			}

			return closest;
		}

		/// <summary>
		/// Investivates the device context of the specified printer and return paper size and resolution.
		/// </summary>
		/// <param name="printerName"></param>
		/// <param name="isCustom">out, if device supports custom paper size.</param>
		/// <param name="paperKind">out, paper size</param>
		/// <param name="customWidth">out, desired paper size, in default unit.</param>
		/// <param name="customHeight">out, desired paper size, in default unit.</param>
		/// <param name="isLandscape">out, true of printer sets orientation Landscape</param>
		/// <returns>True if the printer settings could be read.</returns>
		internal static bool GetCustomPaperSizeSupport(string printerName, ref bool isCustom, ref PaperKind paperKind, ref int customWidth, ref int customHeight, ref bool isLandscape)
		{
			IntPtr hPrinter = IntPtr.Zero;
			IntPtr pDevMode = IntPtr.Zero;

			try
			{
				if (Win32.OpenPrinter(printerName, ref hPrinter, IntPtr.Zero))
				{
					int devModeSize;
					devModeSize = Win32.DocumentProperties(IntPtr.Zero, hPrinter, printerName, IntPtr.Zero, IntPtr.Zero, 0);
					if (devModeSize > 0)
					{
						pDevMode = Marshal.AllocCoTaskMem(devModeSize);
						devModeSize = Win32.DocumentProperties(IntPtr.Zero, hPrinter, printerName, pDevMode, IntPtr.Zero, 2);
						if (devModeSize > 0)
						{
							Win32.DEVMODE devMode = new Win32.DEVMODE();
							Marshal.PtrToStructure(pDevMode, devMode);
							// 2048, 1 and 2 are the DEVMODE field bits checked for the color,
							// orientation and paper size members.
							isCustom = ((devMode.dmFields & 2048) != 0 && devMode.dmColor == 2);
							isLandscape = ((devMode.dmFields & 1) != 0 && devMode.dmOrientation == 2);

							// When no standard paper size is flagged, the explicit width and
							// length are reported as a custom size; otherwise both are set to -1.
							if ((devMode.dmFields & 2) == 0)
							{
								paperKind = PaperKind.Custom;
								customWidth = devMode.dmPaperWidth;
								customHeight = devMode.dmPaperLength;
							}
							else
							{
								paperKind = (PaperKind)devMode.dmPaperSize;
								customWidth = -1;
								customHeight = -1;
							}

							return true;
						}
					}
				}

				return false;
			}
			finally
			{
				// The printer handle and the DEVMODE buffer are released even when reading the
				// settings fails.
				if (hPrinter != IntPtr.Zero) Win32.ClosePrinter(hPrinter);
				if (pDevMode != IntPtr.Zero) Marshal.FreeCoTaskMem(pDevMode);
			}
		}

		/// <summary>
		/// Creates a information device context (IC) for a specific printer.
		/// An information context provides a fast way to get information about the device without creating
		/// a device context (DC).
		/// </summary>
		/// <param name="printerName">Printer name</param>
		/// <returns>The handle of the information context, or IntPtr.Zero.</returns>
		public static IntPtr CreateIC(string printerName)
		{
			// The permission check object is disposed after the native call returns.
			using (new Win32.PermDrawingCheck())
			{
				return Win32.CreateIC("WINSPOOL", printerName, IntPtr.Zero, IntPtr.Zero);
			}
		}

		/// <summary>
		/// Returns the resolution for the specified printer in pixel per inch.
		/// </summary>
		/// <param name="printerName">Printer name</param>
		/// <returns>The resolution, or PointF.Empty if the printer is not available.</returns>
		public static PointF GetPrinterInfoInch(string printerName)
		{
			PointF ret = PointF.Empty;
			IntPtr ic = CreateIC(printerName);
			if (ic == IntPtr.Zero)
				return PointF.Empty;

			try
			{
				// LOGPIXELSX and LOGPIXELSY are the GDI device-caps indexes for dots per inch
				// along each axis.
				ret.X = Win32.GetDeviceCaps(ic, LOGPIXELSX);
				ret.Y = Win32.GetDeviceCaps(ic, LOGPIXELSY);
			}
			finally
			{
				Win32.DeleteDC(ic);
			}

			return ret;
		}

		public static PointF GetPrinterInfoInch(IntPtr hdc)
		{
			return new PointF(Win32.GetDeviceCaps(hdc, LOGPIXELSX),
				Win32.GetDeviceCaps(hdc, LOGPIXELSY));
		}

		/// <summary>
		/// Checks whether printer is installed.
		/// </summary>
		/// <param name="printerName">Printer name</param>
		/// <returns>True if an information context could be created for the printer.</returns>
		public static bool CheckPrinter(string printerName)
		{
			IntPtr hdc = CreateIC(printerName);
			if (hdc == IntPtr.Zero)
				return false;
			Win32.DeleteDC(hdc);
			return true;
		}

		/// <summary>
		/// Finds an installed printer whose resolution is bigger or equal to the given value.
		/// </summary>
		/// <param name="inch">The minimum resolution. If 0, then the one with the highest resolution.</param>
		/// <returns>The printer name, or null.</returns>
		public static string FindClosestPrinter(float inch)
		{
			float currInch;
			return FindClosestPrinter(inch, out currInch);
		}

		/// <summary>
		/// Finds an installed printer whose resolution is bigger or equal to the given value.
		/// </summary>
		/// <param name="inch">The minimum resolution. If 0, then the one with the highest resolution.</param>
		/// <param name="currInch">out. The resolution of the selected printer.</param>
		/// <returns>The printer name, or null.</returns>
		public static string FindClosestPrinter(float inch, out float currInch)
		{
			// non-NT platforms: use the installed printers list.
			if ((int)Environment.OSVersion.Platform < (int)PlatformID.Win32NT)
				return FindClosestPrinter(PrinterSettings.InstalledPrinters, inch, out currInch);

			// try local printers first
			string name = FindClosestPrinter(EnumPrinters(2 /* LOCAL */), inch, out currInch);
			// Network printers are searched only when no local printer qualifies.
			if (name != null)
				return name;

			// network printers are in special group
			return FindClosestPrinter(EnumPrinters(4 /* CONNECTIONS */), inch, out currInch);
		}
	}
}
