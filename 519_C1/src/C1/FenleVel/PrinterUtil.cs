/*
 * Finds installed Windows printers and reads their settings through Win32 spooler and GDI calls.
 * GetPrinters lists printer names for an enumeration scope. The two CheckCreatePrinterIC overloads
 * test one printer's information context (IC) for bit-block transfer support and square
 * resolution. The public FindPrinterDc and FindBestPrinter search the default printer first, then
 * printer lists, and hand the caller an open DC that the caller must delete. ReadPrinterDefaults
 * decodes a printer's default DEVMODE into page settings, and falls back to GetCustomPaperSize for
 * paper ids that C1PageSettings does not know.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using C1.Util.Win;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace C1.FenleVel
{
	/// <summary>
	/// Provides non-documented utility functions.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class PrinterUtil
	{
		/// <summary>
		/// Return names of available printers.
		/// </summary>
		private static List<string> GetPrinters(int scope)
		{
			// dataSize is the byte stride of one record in the array EnumPrinters returns, so it
			// must match the native struct layout for the current process bitness.
			int dataSize = 0, dat;
			if (Environment.OSVersion.Platform == PlatformID.Win32NT)
			{
				dat = 4; // PRINTER_INFO_4
				// On 64-bit the 4 extra bytes pad the record to a multiple of 8 (8*2+4+4 = 24); on
				// 32-bit the stride is 4*2+4 = 12.
				if (IntPtr.Size == 8)
					dataSize = IntPtr.Size * 2 + Marshal.SizeOf(typeof(int)) + 4;
				else
					dataSize = IntPtr.Size * 2 + Marshal.SizeOf(typeof(int));
			}
			else
			{
				dat = 5; // PRINTER_INFO_5
				dataSize = IntPtr.Size * 2 + Marshal.SizeOf(typeof(int)) * 3;
			}

			IntPtr printerEnum = IntPtr.Zero;
			try
			{
				int needed, returned;
				// The first call passes no buffer only to learn the required byte count in needed;
				// its return value is ignored.
				Win32.EnumPrinters(scope, null, dat, IntPtr.Zero, 0, out needed, out returned);
				if (needed <= 0)
					return null;

				// The buffer holds the records followed by the strings they point to, which is why
				// needed can exceed returned * dataSize.
				printerEnum = Marshal.AllocCoTaskMem(needed);
				if (!Win32.EnumPrinters(scope, null, dat, printerEnum, needed, out needed, out returned))
				{
					return null;
				}

				if (returned <= 0)
					return null;

				List<string> names = new List<string>();
				for (int i = 0; i < returned; i++)
				{
					// Reads the first pointer field of record i, the printer name, at offset i *
					// dataSize from the start of the buffer.
					IntPtr ptr = Marshal.ReadIntPtr((IntPtr)((long)((IntPtr)printerEnum) + i * dataSize));
					names.Add(Marshal.PtrToStringAuto(ptr));
				}

				return names;
			}
			finally
			{
				if (printerEnum != IntPtr.Zero)
					Marshal.FreeCoTaskMem(printerEnum);
			}
		}

		/// <summary>
		/// Accepts the printer only if its IC supports BitBlt and its whole-number X and Y DPI both
		/// equal requiredDpi; e.g. required 300 with a 600x600 printer fails. On failure any IC
		/// created is deleted and printerDc is zero, so on success the caller owns the DC.
		/// </summary>
		private static bool CheckCreatePrinterIC(string printerName, float requiredDpi, out IntPtr printerDc)
		{
			printerDc = CreatePrinterIC(printerName);
			if (printerDc == IntPtr.Zero)
				return false;

			if ((Win32.GetDeviceCaps(printerDc, 38 /*RASTERCAPS*/) & 1/*RC_BITBLT*/) == 0)
			{
				Win32.DeleteDC(printerDc);
				printerDc = IntPtr.Zero;
				return false;
			}
			PointF dpi = GetDcDpi(printerDc);
			if ((int)dpi.X != (int)dpi.Y || (int)requiredDpi != (int)dpi.X)
			{
				Win32.DeleteDC(printerDc);
				printerDc = IntPtr.Zero;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns the first printer in the sequence that passes the exact-DPI check; if none does,
		/// or an exception is thrown while iterating, both outputs are zero/null.
		/// </summary>
		private static void FindPrinterDc(IEnumerable printers, float dpi, out IntPtr printerDc, out string printerName)
		{
			try
			{
				foreach (string testedName in printers)
				{
					if (CheckCreatePrinterIC(testedName, dpi, out printerDc))
					{
						printerName = testedName;
						return;
					}
				}
				printerDc = IntPtr.Zero;
				printerName = null;
			}
			catch (Exception)
			{
				printerDc = IntPtr.Zero;
				printerName = null;
			}
		}

		/// <summary>
		/// Keeps a running best: the candidate replaces the current printerDc only if its DPI is
		/// strictly higher than printerDpi and at least minDpi (0 means no minimum). E.g. best 300,
		/// candidate 600 replaces it and the old DC is deleted; a second 600 printer is rejected,
		/// so the first printer at a given DPI wins.
		/// </summary>
		private static bool CheckCreatePrinterIC(string printerName, float minDpi, ref float printerDpi, ref IntPtr printerDc)
		{
			IntPtr dc = CreatePrinterIC(printerName);
			if (dc == IntPtr.Zero)
				return false;

			if ((Win32.GetDeviceCaps(dc, 38 /*RASTERCAPS*/) & 1/*RC_BITBLT*/) == 0)
			{
				Win32.DeleteDC(dc);
				return false;
			}

			PointF dpi = GetDcDpi(dc);
			if ((int)dpi.X != (int)dpi.Y)
			{
				Win32.DeleteDC(dc);
				return false;
			}
			if ((int)dpi.X <= (int)printerDpi || (minDpi != 0 && (int)dpi.X < (int)minDpi))
			{
				Win32.DeleteDC(dc);
				return false;
			}

			printerDpi = dpi.X;
			if (printerDc != IntPtr.Zero)
				Win32.DeleteDC(printerDc);
			printerDc = dc;

			return true;
		}

		/// <summary>
		/// The outputs start empty so the ref-based check can accumulate the best printer across
		/// the whole sequence; a null sequence returns with nothing found.
		/// </summary>
		private static void FindBestPrinter(IEnumerable printers, float minDpi,
			out float printerDpi, out IntPtr printerDc, out string printerName)
		{
			printerName = null;
			printerDpi = 0;
			printerDc = IntPtr.Zero;

			if (printers == null)
				return;

			try
			{
				foreach (string testedName in printers)
				{
					if (CheckCreatePrinterIC(testedName, minDpi, ref printerDpi, ref printerDc))
						printerName = testedName;
				}
			}
			catch (Exception)
			{
				// Any failure discards the partial result and deletes the DC held so far, so the
				// caller never receives a half-chosen printer.
				printerName = null;
				printerDpi = 0;
				if (printerDc != IntPtr.Zero)
					Win32.DeleteDC(printerDc);
				printerDc = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Looks up paperSize among the device's own paper ids and, when found, sets paperKind to
		/// Custom with the device-reported width and height. If it is not found, the refs are left
		/// unchanged and the method returns false.
		/// </summary>
		private static bool GetCustomPaperSize(string printerName, IntPtr printer, IntPtr devMode, int paperSize,
			ref PaperKind paperKind, ref int paperHeight, ref int paperWidth)
		{
			int needed = 0;
			// A size-only query; PRINTER_INFO_2 is needed just for the port name that
			// DeviceCapabilities requires.
			Win32.GetPrinter(printer, 2, IntPtr.Zero, 0, ref needed);
			if (needed == 0)
				return false;

			IntPtr infoBuffer = Marshal.AllocCoTaskMem(needed);
			try
			{
				if (!Win32.GetPrinter(printer, 2, infoBuffer, needed, ref needed))
					return false;

				Win32.PRINTER_INFO_2 info = new Win32.PRINTER_INFO_2();
				Marshal.PtrToStructure(infoBuffer, info);
				string portName = Marshal.PtrToStringAuto(info.pPortName);
				int count = Win32.DeviceCapabilities(printerName, portName, 2 /*DC_PAPERS*/, IntPtr.Zero, devMode);
				if (count <= 0)
					return false;

				// DC_PAPERS yields 2-byte paper ids and DC_PAPERSIZE yields 8-byte (width, height)
				// int pairs, so entry i of each array describes the same paper.
				IntPtr papers = Marshal.AllocCoTaskMem(count * 2);
				IntPtr sizes = Marshal.AllocCoTaskMem(count * 8);
				try
				{
					Win32.DeviceCapabilities(printerName, portName, 2 /*DC_PAPERS*/, papers, devMode);
					Win32.DeviceCapabilities(printerName, portName, 3 /*DC_PAPERSIZE*/, sizes, devMode);
					for (int i = 0; i < count; i++)
					{
						if (Marshal.ReadInt16(papers, i * 2) == paperSize)
						{
							paperKind = PaperKind.Custom;
							paperWidth = Marshal.ReadInt32(sizes, i * 8);
							paperHeight = Marshal.ReadInt32(sizes, i * 8 + 4);
							return true;
						}
					}
					return false;
				}
				finally
				{
					Marshal.FreeCoTaskMem(papers);
					Marshal.FreeCoTaskMem(sizes);
				}
			}
			finally
			{
				Marshal.FreeCoTaskMem(infoBuffer);
			}
		}

		/// <summary>
		/// Fills the ref arguments from the printer's default DEVMODE. Paper source and resolution
		/// are overwritten only when their DEVMODE field bit is set, so the caller's values act as
		/// defaults; color and landscape are always assigned.
		/// </summary>
		internal static bool ReadPrinterDefaults(string printerName, ref bool color, ref PaperKind paperKind,
			ref int paperHeight, ref int paperWidth, ref bool landscape, ref PrinterResolutionKind resolutionKind,
			ref int xResolution, ref int yResolution, ref PaperSourceKind paperSource, ref int rawPaperSource)
		{
			IntPtr printer = IntPtr.Zero;
			IntPtr devModeBuffer = IntPtr.Zero;
			try
			{
				if (!Win32.OpenPrinter(printerName, ref printer, IntPtr.Zero))
					return false;

				// With mode 0 and no output buffer, DocumentProperties returns the DEVMODE size,
				// which includes driver-specific data beyond the public struct.
				int size = Win32.DocumentProperties(IntPtr.Zero, printer, printerName, IntPtr.Zero, IntPtr.Zero, 0);
				if (size <= 0)
					return false;

				devModeBuffer = Marshal.AllocCoTaskMem(size);
				size = Win32.DocumentProperties(IntPtr.Zero, printer, printerName, devModeBuffer, IntPtr.Zero, 2 /*DM_OUT_BUFFER*/);
				if (size <= 0)
					return false;

				Win32.DEVMODE devMode = new Win32.DEVMODE();
				Marshal.PtrToStructure(devModeBuffer, devMode);

				if ((devMode.dmFields & 0x200 /*DM_DEFAULTSOURCE*/) != 0)
				{
					rawPaperSource = devMode.dmDefaultSource;
					// Unlisted source codes become Custom, while rawPaperSource keeps the exact
					// code; codes 4 and 6 both map to Manual.
					switch (devMode.dmDefaultSource)
					{
						case 1:
							paperSource = PaperSourceKind.Upper;
							break;
						case 2:
							paperSource = PaperSourceKind.Lower;
							break;
						case 3:
							paperSource = PaperSourceKind.Middle;
							break;
						case 4:
							paperSource = PaperSourceKind.Manual;
							break;
						case 5:
							paperSource = PaperSourceKind.Envelope;
							break;
						case 6:
							paperSource = PaperSourceKind.Manual;
							break;
						case 7:
							paperSource = PaperSourceKind.AutomaticFeed;
							break;
						case 8:
							paperSource = PaperSourceKind.TractorFeed;
							break;
						case 9:
							paperSource = PaperSourceKind.SmallFormat;
							break;
						case 10:
							paperSource = PaperSourceKind.LargeFormat;
							break;
						case 11:
							paperSource = PaperSourceKind.LargeCapacity;
							break;
						case 14:
							paperSource = PaperSourceKind.Cassette;
							break;
						case 15:
							paperSource = PaperSourceKind.FormSource;
							break;
						default:
							paperSource = PaperSourceKind.Custom;
							break;
					}
				}

				if ((devMode.dmFields & 0x400 /*DM_PRINTQUALITY*/) != 0)
				{
					// A positive dmPrintQuality is a DPI value; Y falls back to X when
					// dmYResolution is not flagged, e.g. 600 with no Y flag gives 600x600.
					if (devMode.dmPrintQuality > 0)
					{
						resolutionKind = PrinterResolutionKind.Custom;
						xResolution = devMode.dmPrintQuality;
						yResolution = (devMode.dmFields & 0x2000 /*DM_YRESOLUTION*/) != 0 ? devMode.dmYResolution : xResolution;
					}
					else
					{
						// Negative values are quality presets; any other value leaves
						// resolutionKind as passed in.
						switch (devMode.dmPrintQuality)
						{
							case -4:
								resolutionKind = PrinterResolutionKind.High;
								break;
							case -3:
								resolutionKind = PrinterResolutionKind.Medium;
								break;
							case -2:
								resolutionKind = PrinterResolutionKind.Low;
								break;
							case -1:
								resolutionKind = PrinterResolutionKind.Draft;
								break;
						}
					}
				}

				color = (devMode.dmFields & 0x800 /*DM_COLOR*/) != 0 && devMode.dmColor == 2;
				landscape = (devMode.dmFields & 0x1 /*DM_ORIENTATION*/) != 0 && devMode.dmOrientation == 2;

				if ((devMode.dmFields & 0x2 /*DM_PAPERSIZE*/) == 0)
				{
					paperKind = PaperKind.Custom;
					paperHeight = devMode.dmPaperLength;
					paperWidth = devMode.dmPaperWidth;
				}
				else if (C1PageSettings.PaperByKind((PaperKind)devMode.dmPaperSize) == null)
				{
					return GetCustomPaperSize(printerName, printer, devModeBuffer, devMode.dmPaperSize,
						ref paperKind, ref paperHeight, ref paperWidth);
				}
				else
				{
					paperKind = (PaperKind)devMode.dmPaperSize;
					// -1 width and height mark a standard kind whose dimensions come from the kind
					// itself.
					paperHeight = -1;
					paperWidth = -1;
				}
				return true;
			}
			finally
			{
				// The finally block runs after GetCustomPaperSize returns, so the printer handle
				// and DEVMODE buffer it uses stay valid during that call.
				if (printer != IntPtr.Zero)
					Win32.ClosePrinter(printer);
				if (devModeBuffer != IntPtr.Zero)
					Marshal.FreeCoTaskMem(devModeBuffer);
			}
		}

		/// <summary>
		/// Returns the information context of the specified printer, or zero.
		/// </summary>
		public static IntPtr CreatePrinterIC(string printerName)
		{
			// The IC is created inside a Win32.FixFpu scope that is disposed once CreateIC
			// returns.
			using (new Win32.FixFpu())
			{
				return Win32.CreateIC("WINSPOOL", printerName, IntPtr.Zero, IntPtr.Zero);
			}
		}

		public static PointF GetPrinterDpi(string printerName)
		{
			PointF dpi = PointF.Empty;

			// Returns PointF.Empty when no IC can be created; otherwise the IC is always deleted
			// before returning.
			IntPtr printerDc = CreatePrinterIC(printerName);
			if (printerDc == IntPtr.Zero)
				return PointF.Empty;
			try
			{
				dpi.X = Win32.GetDeviceCaps(printerDc, 88 /*LOGPIXELSX*/);
				dpi.Y = Win32.GetDeviceCaps(printerDc, 90 /*LOGPIXELSY*/);
			}
			finally
			{
				Win32.DeleteDC(printerDc);
			}

			return dpi;
		}

		/// <summary>
		/// Gets the DPI for the specified DC.
		/// </summary>
		/// <param name="dc">DC to get resolution of.</param>
		public static PointF GetDcDpi(IntPtr dc)
		{
			return new PointF(Win32.GetDeviceCaps(dc, 88 /*LOGPIXELSX*/), Win32.GetDeviceCaps(dc, 90 /*LOGPIXELSY*/));
		}


		/// <summary>
		/// Returns whether specified printer is valid (installed and working).
		/// </summary>
		/// <param name="printerName">Name of the printer to check.</param>
		/// <returns><c>True</c> if specified printer is valid.</returns>
		public static bool IsPrinterValid(string printerName)
		{
			// A printer counts as valid exactly when an IC can be created for it; the IC is
			// released at once.
			IntPtr printerDc = CreatePrinterIC(printerName);
			if (printerDc == IntPtr.Zero)
				return false;

			Win32.DeleteDC(printerDc);
			return true;
		}

		/// <summary>
		/// Returns printerDc that has given resolution.
		/// </summary>
		/// <param name="dpi">The DPI.</param>
		/// <param name="printerDc">Printer dc. Must be deleted in caller.</param>
		/// <param name="printerName">Name of the printer.</param>
		public static void FindPrinterDc(float dpi, out IntPtr printerDc, out string printerName)
		{
			// PlatformID values below Win32NT are the non-NT platforms, where the default and
			// local enumeration scopes are searched.
			if (Environment.OSVersion.Platform < PlatformID.Win32NT)
			{
				FindPrinterDc(GetPrinters(1 /*PRINTER_ENUM_DEFAULT*/), dpi, out printerDc, out printerName);
				if (printerDc == IntPtr.Zero)
					FindPrinterDc(GetPrinters(2 /*PRINTER_ENUM_LOCAL*/), dpi, out printerDc, out printerName);
			}
			else
			{
				// On NT the default printer is tried directly first, then local printers, then
				// network connections, stopping at the first exact-DPI match.
				printerName = Win32.GetDefaultPrinter();
				if (printerName != null && CheckCreatePrinterIC(printerName, dpi, out printerDc))
					return;

				FindPrinterDc(GetPrinters(2 /*PRINTER_ENUM_LOCAL*/), dpi, out printerDc, out printerName);
				if (printerDc == IntPtr.Zero)
					FindPrinterDc(GetPrinters(4 /*PRINTER_ENUM_CONNECTIONS*/), dpi, out printerDc, out printerName);
			}
		}

		/// <summary>
		/// Returns the best resolution printerDc.
		/// </summary>
		/// <param name="minDpi">The minimum acceptable DPI for printer that can be returned.</param>
		/// <param name="printerDpi">The DPI of found printer.</param>
		/// <param name="printerDc">The found printer DC. Must be deleted in caller.</param>
		/// <param name="printerName">Name of the printer.</param>
		public static void FindBestPrinter(float minDpi, out float printerDpi, out IntPtr printerDc, out string printerName)
		{
			if (Environment.OSVersion.Platform < PlatformID.Win32NT)
			{
				FindBestPrinter(GetPrinters(1 /*PRINTER_ENUM_DEFAULT*/), minDpi, out printerDpi, out printerDc, out printerName);
				if (printerDc == IntPtr.Zero)
					FindBestPrinter(GetPrinters(2 /*PRINTER_ENUM_LOCAL*/), minDpi, out printerDpi, out printerDc, out printerName);
			}
			else
			{
				// Both must be initialized because the ref overload reads printerDpi and printerDc
				// as the current best.
				printerDpi = 0;
				printerDc = IntPtr.Zero;

				printerName = Win32.GetDefaultPrinter();
				// A default printer that meets minDpi is returned at once without being compared
				// to other printers; only when it fails are the local and then connection lists
				// searched for the highest DPI.
				if (printerName != null && CheckCreatePrinterIC(printerName, minDpi, ref printerDpi, ref printerDc))
					return;

				FindBestPrinter(GetPrinters(2 /*PRINTER_ENUM_LOCAL*/), minDpi, out printerDpi, out printerDc, out printerName);
				// printerName is set only together with a DC, so a null name means the local
				// search found nothing.
				if (printerName == null)
					FindBestPrinter(GetPrinters(4 /*PRINTER_ENUM_CONNECTIONS*/), minDpi, out printerDpi, out printerDc, out printerName);
			}
		}

		/// <summary>
		/// Returns the best resolution printerName.
		/// </summary>
		/// <param name="minDpi">The minimum acceptable DPI for printer that can be returned.</param>
		/// <returns>The name of the best printer.</returns>
		public static string FindBestPrinter(float minDpi, out float printerDpi)
		{
			// Runs the full search only for the name and DPI, deleting the found DC so nothing is
			// left for the caller to release.
			IntPtr printerDc;
			string printerName;
			FindBestPrinter(minDpi, out printerDpi, out printerDc, out printerName);
			if (printerDc != IntPtr.Zero)
				Win32.DeleteDC(printerDc);
			return printerName;
		}

		/// <summary>
		/// Returns the best resolution printerName.
		/// </summary>
		/// <param name="minDpi">The minimum acceptable DPI for printer that can be returned.</param>
		/// <returns>The name of the best printer.</returns>
		public static string FindBestPrinter(float minDpi)
		{
			float printerDpi;
			return FindBestPrinter(minDpi, out printerDpi);
		}
	}
}
