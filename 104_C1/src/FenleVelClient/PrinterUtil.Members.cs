using System;
using System.Collections.Generic;
using C1.Util.Win;

namespace C1.FenleVelClient
{
	/// <summary>
	/// Written from their callers (C1PrintDocument's measurement device): finding a printer's information
	/// context by resolution, over 109's printer enumeration (local printers, then connections).
	/// </summary>
	internal partial class PrinterUtil
	{
		private static IEnumerable<string> LocalThenConnected()
		{
			foreach (int flags in new int[] { 2 /* LOCAL */, 4 /* CONNECTIONS */ })
			{
				List<string> names;
				try
				{
					names = EnumPrinters(flags);
				}
				catch (Exception)
				{
					// no spooler (as on Mono without Windows): no printers, as 292's printer search takes it
					names = null;
				}
				if (names != null)
					foreach (string name in names)
						yield return name;
			}
		}

		/// <summary>The first printer whose horizontal resolution is dpi: its information context and name.</summary>
		public static void FindPrinterDc(float dpi, out IntPtr hdc, out string printerName)
		{
			foreach (string name in LocalThenConnected())
			{
				IntPtr ic = CreateIC(name);
				if (ic == IntPtr.Zero)
					continue;
				if ((int)GetPrinterInfoInch(ic).X == (int)dpi)
				{
					hdc = ic;
					printerName = name;
					return;
				}
				Win32.DeleteDC(ic);
			}
			hdc = IntPtr.Zero;
			printerName = null;
		}

		/// <summary>
		/// The printer with the largest resolution of at least def dpi (the first one among equals): its
		/// resolution, information context and name; none gives 0, IntPtr.Zero and null.
		/// </summary>
		public static void FindBestPrinter(float def, out float dpi, out IntPtr hdc, out string printerName)
		{
			dpi = 0;
			hdc = IntPtr.Zero;
			printerName = null;
			foreach (string name in LocalThenConnected())
			{
				IntPtr ic = CreateIC(name);
				if (ic == IntPtr.Zero)
					continue;
				float x = GetPrinterInfoInch(ic).X;
				if (x >= def && x > dpi)
				{
					if (hdc != IntPtr.Zero)
						Win32.DeleteDC(hdc);
					dpi = x;
					hdc = ic;
					printerName = name;
				}
				else
					Win32.DeleteDC(ic);
			}
		}
	}
}
