/*
 * Finds a Windows printer whose device context suits a requested resolution, and reads a printer's
 * default page settings, through spooler and GDI calls wrapped by NativePrinterApi.
 * GetPrinterNames lists printers through EnumPrinters. FindDc and FindBestDc walk those lists in a
 * fixed order: the default or chosen printer, then local printers, then connections. They test
 * each name with an information context from CreateInformationContext. FindDc needs an exact
 * square resolution, while FindBestDc keeps the highest square resolution at or above a floor. An
 * open handle returned through an out parameter belongs to the caller, who must delete it with
 * DeleteDC, as GetPrinterNameWithScale does.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;
using System.Drawing.Printing;
using System.Drawing;
using a.c.c;
using App.Attributes;

namespace C1.FenleVelClient
{
	[Singleton]
	internal class PrinterUtil
	{
		private const int PRINTER_ENUM_DEFAULT = 1;
		private const int PRINTER_ENUM_LOCAL = 2;
		private const int PRINTER_ENUM_CONNECTIONS = 4;

		/// <summary>
		/// Bit 1 of the RASTERCAPS result is the bitmap-transfer capability that IsPrinter demands,
		/// and the LOGPIXELS pair gives dots per inch on each axis.
		/// </summary>
		private const int RASTERCAPS = 38;
		private const int LOGPIXELSX = 88;
		private const int LOGPIXELSY = 90;

		/// <summary>
		/// Bits of the DEVMODE dmFields mask; a DEVMODE field is read only when its bit is set.
		/// </summary>
		private const int DM_ORIENTATION = 1;
		private const int DM_PAPERSIZE = 2;
		private const int DM_DEFAULTSOURCE = 512;
		private const int DM_PRINTQUALITY = 1024;
		private const int DM_COLOR = 2048;
		private const int DM_YRESOLUTION = 8192;

		private const int DMBIN_UPPER = 1;
		private const int DMBIN_LOWER = 2;
		private const int DMBIN_MIDDLE = 3;
		private const int DMBIN_MANUAL = 4;
		private const int DMBIN_ENVELOPE = 5;
		private const int DMBIN_ENVMANUAL = 6;
		private const int DMBIN_AUTO = 7;
		private const int DMBIN_TRACTOR = 8;
		private const int DMBIN_SMALLFMT = 9;
		private const int DMBIN_LARGEFMT = 10;
		private const int DMBIN_LARGECAPACITY = 11;
		private const int DMBIN_CASSETTE = 14;
		private const int DMBIN_FORMSOURCE = 15;

		private const int DMRES_DRAFT = -1;
		private const int DMRES_LOW = -2;
		private const int DMRES_MEDIUM = -3;
		private const int DMRES_HIGH = -4;

		private const int DMCOLOR_COLOR = 2;
		private const int DMORIENT_LANDSCAPE = 2;

		/// <summary>
		/// Returns printer names for the given flags, or null when the spooler reports nothing or
		/// the call fails. It reads only the first pointer of each record, the name, stepping by a
		/// hand-computed record size.
		/// </summary>
		private static List<string> GetPrinterNames(int flags)
		{
			int structSize;
			int structCount;

			// Level 4 on NT holds two pointers and an int, which on 64-bit is 8+8+4 padded to 24
			// bytes, hence the extra 4. Level 5 holds two pointers and three ints, which is 20
			// bytes on 32-bit.
			if(Environment.OSVersion.Platform==PlatformID.Win32NT)
			{
				structCount = 4;
				if(IntPtr.Size==8) structSize = IntPtr.Size*2 + Marshal.SizeOf(typeof(int)) + 4; 
				else structSize = IntPtr.Size*2 + Marshal.SizeOf(typeof(int));
			}
			else
			{
				structCount = 5;
				structSize = IntPtr.Size*2 + Marshal.SizeOf(typeof(int))*3;
			}

			IntPtr names = IntPtr.Zero;
			try
			{
				int needed;
				int number;
				// This call, with an empty buffer, only reports the byte count needed; the second
				// call fills a buffer of that size.
				NativePrinterApi.EnumPrinters(flags, null, structCount, IntPtr.Zero, 0, out needed, out number);
				if(needed<=0) return null;
				
				names = Marshal.AllocCoTaskMem(needed);
				if(!NativePrinterApi.EnumPrinters(flags, null, structCount, names, needed, out needed, out number)) return null;
				if(number<=0) return null;

				List<string> lst = new List<string>();
				for(int i=0;i<number;i++)
				{
					// Record i starts i*structSize bytes in, and its first field points to the
					// name.
					IntPtr data = Marshal.ReadIntPtr((IntPtr)(((long)names) + i * structSize));
					lst.Add(Marshal.PtrToStringAuto(data));
				}
				return lst;
			}
			finally
			{
				Marshal.FreeCoTaskMem(names);
			}
		}
		public PrinterUtil(){}
		/// <summary>
		/// Accepts the printer only if it supports bitmap transfer and its resolution is square and
		/// equal to size after truncation, e.g. size 300.5 matches 300x300 but not 300x600. On
		/// acceptance hdc stays open for the caller; on rejection it is deleted and zeroed.
		/// </summary>
		private static bool IsPrinter(string name, float size, out IntPtr hdc)
		{
			hdc = CreateInformationContext(name);
			if(hdc==IntPtr.Zero) return false;

			if((NativePrinterApi.GetDeviceCaps(hdc, RASTERCAPS) & 1)!=1)
			{	// check the raster capabilities
				NativePrinterApi.DeleteDC(hdc);
				hdc=IntPtr.Zero;
				return false;
			}

			PointF pt = GetDcResolution(hdc);
			if((int)pt.X!=(int)pt.Y || (int)size!=(int)pt.X)
			{
				NativePrinterApi.DeleteDC(hdc);
				hdc=IntPtr.Zero;
				return false;
			}

			return true;
		}
		/// <summary>
		/// Picks the first name that passes the exact test; a null sequence or any exception ends
		/// in the catch with no printer.
		/// </summary>
		private static void GetPrinter(IEnumerable names, float size, out IntPtr hdc, out string printerName)
		{
			try
			{
				foreach(string printer in names)
				{
					if(IsPrinter(printer, size, out hdc))
					{
						printerName = printer;
						return;
					}
				}
				hdc = IntPtr.Zero;
				printerName = null;
			}
			catch
			{
				hdc = IntPtr.Zero;
				printerName = null;
			}
		}
		/// <summary>
		/// The printer wins only if its square resolution is strictly above the best dpi so far
		/// and, when size is nonzero, at least size. The winner's context replaces the previous
		/// best, which is deleted, so at most one context stays open.
		/// </summary>
		private static bool IsPrinter(string name, float size, ref float dpi, ref IntPtr hdc)
		{
			IntPtr curhdc = CreateInformationContext(name);
			if(curhdc==IntPtr.Zero) return false;

			if((NativePrinterApi.GetDeviceCaps(curhdc, RASTERCAPS) & 1)!=1)
			{
				NativePrinterApi.DeleteDC(curhdc);		// check the raster capabilities
				return false;
			}

			PointF pt = GetDcResolution(curhdc);
			// With resolutions 300, 600, 600 in order and size 0, the first is kept and the second
			// replaces it. The third fails the strict test, so the earliest of equal best printers
			// wins.
			if((int)pt.X!=(int)pt.Y || (int)pt.X<=(int)dpi || (size!=0 && (int)pt.X<(int)size))
			{
				NativePrinterApi.DeleteDC(curhdc);
				return false;
			}
			
			dpi=pt.X;
			if(hdc!=IntPtr.Zero) NativePrinterApi.DeleteDC(hdc);
			hdc = curhdc;
			return true;
		}

		/// <summary>
		/// The dpi value starts at 0, so the first square raster printer can win. If an exception
		/// occurs, the held context is deleted and all outputs are reset.
		/// </summary>
		private static void GetPrinterWithLargestDpi(IEnumerable names, float size, out float dpi, out IntPtr hdc, out string printerName)
		{
			printerName = null;
			dpi = 0;
			hdc = IntPtr.Zero;
			if(names==null) return;
			try
			{
				foreach(string printer in names)
				{
					if(IsPrinter(printer, size, ref dpi, ref hdc)) printerName = printer;
				}
			}
			catch
			{
				printerName = null;
				dpi = 0;
				if(hdc!=IntPtr.Zero) NativePrinterApi.DeleteDC(hdc);
				hdc = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Finds paper number paperSource in the driver's DC_PAPERS list and writes the two ints of
		/// the matching DC_PAPERSIZE entry to height and width. It takes the port name from the
		/// level-2 printer info. It returns false if a query yields nothing or the paper is not
		/// listed, and it leaves paperKind unchanged.
		/// </summary>
		private static bool IsPropertyChanged(string printerName, IntPtr hPrinter, IntPtr devmod, int paperSource, ref PaperKind kind, ref int width, ref int height)
		{
			int needed=0;
			NativePrinterApi.GetPrinter(hPrinter, 2, IntPtr.Zero, 0, ref needed);
			if(needed==0) return false;
			
			IntPtr ptr = Marshal.AllocCoTaskMem(needed);
			try
			{
				if(!NativePrinterApi.GetPrinter(hPrinter, 2, ptr, needed, ref needed)) return false;
				NativePrinterApi.PrinterInfo info = new NativePrinterApi.PrinterInfo();
				Marshal.PtrToStructure(ptr, info);
				string portName = Marshal.PtrToStringAuto(info.pPortName);

				int capaSize = NativePrinterApi.DeviceCapabilities(printerName, portName, 2, IntPtr.Zero, devmod);
				if(capaSize<=0) return false;

				// Paper numbers are 2-byte WORDs and sizes are 8-byte POINTs; entry i of one list
				// matches entry i of the other.
				IntPtr capaInfo = Marshal.AllocCoTaskMem(capaSize*2);
				IntPtr sizes = Marshal.AllocCoTaskMem(capaSize*8);
				try
				{
					NativePrinterApi.DeviceCapabilities(printerName, portName, 2, capaInfo, devmod);
					NativePrinterApi.DeviceCapabilities(printerName, portName, 3, sizes, devmod);
					for(int i=0;i<capaSize;i++)
					{
						if(Marshal.ReadInt16(capaInfo, i*2)==paperSource)
						{
							height = Marshal.ReadInt32(sizes, i*8);
							width = Marshal.ReadInt32(sizes, i*8+4);
							return true;
						}
					}
				}
				finally
				{
					Marshal.FreeCoTaskMem(capaInfo);
					Marshal.FreeCoTaskMem(sizes);
				}
			}
			finally
			{
				Marshal.FreeCoTaskMem(ptr);
			}
			return false;
		}

		/// <summary>
		/// Copies the fields of the printer's default DEVMODE that are flagged valid into the ref
		/// arguments; fields with clear bits leave the caller's values as they were. Returns false
		/// if the printer cannot be opened or its DEVMODE cannot be read. The finally releases the
		/// handle and the buffer on every path.
		/// </summary>
		internal static bool ReadPrinterDefaults(string printer, ref bool landscape, 
				ref PaperKind paperKind, ref int width, ref int height,
				ref bool duplex, ref PrinterResolutionKind resKind, ref int resx, ref int resy, 
				ref PaperSourceKind paperSource, ref int rawPaperSource)
		{
			IntPtr hPrinter=IntPtr.Zero;
			IntPtr devmode=IntPtr.Zero;
			try
			{
				if(NativePrinterApi.OpenPrinter(printer, ref hPrinter, IntPtr.Zero))
				{
					// Mode 0 asks only for the DEVMODE size; mode 2 then writes the defaults into
					// the buffer.
					int needed = NativePrinterApi.DocumentProperties(IntPtr.Zero, hPrinter, printer, IntPtr.Zero, IntPtr.Zero, 0);
					if(needed>0)
					{
						devmode = Marshal.AllocCoTaskMem(needed);
						needed = NativePrinterApi.DocumentProperties(IntPtr.Zero, hPrinter, printer, devmode, IntPtr.Zero, 2);
						if(needed>0)
						{
							NativePrinterApi.DevModeSettings mode = new NativePrinterApi.DevModeSettings();
							Marshal.PtrToStructure(devmode, mode);

							if((mode.dmFields & DM_DEFAULTSOURCE)!=0)
							{
								// rawPaperSource keeps the driver's bin number even when it maps
								// to Custom, e.g. a driver-specific bin 260.
								rawPaperSource = mode.dmDefaultSource;
								switch(mode.dmDefaultSource)
								{
									case DMBIN_UPPER:    paperSource = PaperSourceKind.Upper;         break;
									case DMBIN_LOWER:    paperSource = PaperSourceKind.Lower;         break;
									case DMBIN_MIDDLE:   paperSource = PaperSourceKind.Middle;        break;
									case DMBIN_MANUAL:   paperSource = PaperSourceKind.Manual;        break;
									case DMBIN_ENVELOPE: paperSource = PaperSourceKind.Envelope;      break;
									case DMBIN_ENVMANUAL: paperSource = PaperSourceKind.Manual;       break;
									case DMBIN_AUTO:     paperSource = PaperSourceKind.AutomaticFeed; break;
									case DMBIN_TRACTOR:  paperSource = PaperSourceKind.TractorFeed;   break;
									case DMBIN_SMALLFMT: paperSource = PaperSourceKind.SmallFormat;   break;
									case DMBIN_LARGEFMT: paperSource = PaperSourceKind.LargeFormat;   break;
									case DMBIN_LARGECAPACITY:paperSource = PaperSourceKind.LargeCapacity;break;
									case DMBIN_CASSETTE: paperSource = PaperSourceKind.Cassette;      break;
									case DMBIN_FORMSOURCE: paperSource = PaperSourceKind.FormSource;  break;
									default: paperSource = PaperSourceKind.Custom;  break;
								}
							}

							if((mode.dmFields & DM_PRINTQUALITY)!=0)
							{
								// E.g. 600 with the Y-resolution bit clear gives resx = resy =
								// 600, kind Custom.
								if(mode.dmPrintQuality>0)
								{
									resKind = PrinterResolutionKind.Custom;
									resx = mode.dmPrintQuality;
									resy = (mode.dmFields & DM_YRESOLUTION)!=0 ? mode.dmYResolution : resx;
								}
								else			// constants
								{
									// An unlisted negative value leaves resKind as passed in.
									switch(mode.dmPrintQuality)
									{
										case DMRES_HIGH: resKind = System.Drawing.Printing.PrinterResolutionKind.High; break;
										case DMRES_MEDIUM: resKind = PrinterResolutionKind.Medium; break;
										case DMRES_LOW: resKind = PrinterResolutionKind.Low; break;
										case DMRES_DRAFT: resKind = PrinterResolutionKind.Draft; break;
									}
								}
							}

							// The first flag is the colour one and the second the orientation, as 017's and 519's
							// ReadPrinterDefaults name them (color, landscape).
							landscape = (mode.dmFields & DM_COLOR)!=0 && mode.dmColor==DMCOLOR_COLOR;
							duplex = (mode.dmFields & DM_ORIENTATION)!=0 && mode.dmOrientation==DMORIENT_LANDSCAPE;

							if((mode.dmFields & DM_PAPERSIZE)==0)
							{
								paperKind = PaperKind.Custom;
								width = mode.dmPaperLength;
								height = mode.dmPaperWidth;
							}
							else if(C1PageSettings.PaperByKind((PaperKind)mode.dmPaperSize)==null)
							{
								// A paper number unknown to C1PageSettings is resolved through the
								// driver's capability lists, and that lookup decides the result.
								return IsPropertyChanged(printer, hPrinter, devmode, mode.dmPaperSize, ref paperKind, ref width, ref height);
							}
							else
							{
								paperKind = (PaperKind)mode.dmPaperSize;
								// A known paper kind implies its size, so -1 marks width and
								// height as not supplied.
								width = height = -1;
							}
							return true;
						}
					}
				}
				return false;
			}
			finally
			{
				if(hPrinter!=IntPtr.Zero) NativePrinterApi.ClosePrinter(hPrinter);
				if(devmode!=IntPtr.Zero) Marshal.FreeCoTaskMem(devmode);
			}
		
		}
		/// <summary>
		/// Returns IntPtr.Zero when no context can be made; a nonzero handle must be deleted by the
		/// caller.
		/// </summary>
		public static IntPtr CreateInformationContext(string name)
		{
			using (new NativePrinterApi.PrinterApiScope())
			{
				return NativePrinterApi.CreateIC("WINSPOOL", name, IntPtr.Zero, IntPtr.Zero);
			}
		}
		/// <summary>
		/// Returns PointF.Empty if the printer cannot be opened; the temporary context is always
		/// deleted.
		/// </summary>
		public static PointF GetPrinterResolution(string name)
		{
			PointF ret=PointF.Empty;
			IntPtr hdc = CreateInformationContext(name);
			if(hdc==IntPtr.Zero) return PointF.Empty;

			try
			{
				ret.X = NativePrinterApi.GetDeviceCaps(hdc, LOGPIXELSX);
				ret.Y = NativePrinterApi.GetDeviceCaps(hdc, LOGPIXELSY);
			}
			finally
			{
				NativePrinterApi.DeleteDC(hdc);
			}
			return ret;
		}
		public static PointF GetDcResolution(IntPtr hdc)
		{
			return new PointF(NativePrinterApi.GetDeviceCaps(hdc, LOGPIXELSX), NativePrinterApi.GetDeviceCaps(hdc, LOGPIXELSY));
		}
		public static bool IsPrinterAvailable(string name)
		{
			IntPtr hdc = CreateInformationContext(name);
			if(hdc==IntPtr.Zero) return false;

			NativePrinterApi.DeleteDC(hdc);
			return true;
		}
		/// <summary>
		/// Returns the open context and name of the first printer whose square resolution equals
		/// dpi, or IntPtr.Zero and null.
		/// </summary>
		public static void FindDc(float dpi, out IntPtr hdc, out string printerName)
		{
			// PlatformID values below 2 are Win32S and Win32Windows, so this branch covers non-NT
			// systems.
			if((int)Environment.OSVersion.Platform<2)
			{
				GetPrinter(GetPrinterNames(PRINTER_ENUM_DEFAULT), dpi, out hdc, out printerName);
				if(hdc==IntPtr.Zero) 
					GetPrinter(GetPrinterNames(PRINTER_ENUM_LOCAL), dpi, out hdc, out printerName);
			}
			else
			{
				// On NT the printer named by NativePrinterApi.ask is tried first.
				printerName = NativePrinterApi.ask();
				if(printerName!=null && IsPrinter(printerName, dpi, out hdc)) return;
				GetPrinter(GetPrinterNames(PRINTER_ENUM_LOCAL), dpi, out hdc, out printerName);
				if(hdc==IntPtr.Zero) 
					GetPrinter(GetPrinterNames(PRINTER_ENUM_CONNECTIONS), dpi, out hdc, out printerName);
			}
		}
		/// <summary>
		/// Like FindDc, but keeps the highest square resolution not below def, where 0 sets no
		/// floor, and returns that resolution in dpi.
		/// </summary>
		public static void FindBestDc(float def, out float dpi, out IntPtr hdc, out string printerName)
		{
			if((int)Environment.OSVersion.Platform<2)
			{
				GetPrinterWithLargestDpi(GetPrinterNames(PRINTER_ENUM_DEFAULT), def, out dpi, out hdc, out printerName);
				if(hdc==IntPtr.Zero) 
					GetPrinterWithLargestDpi(GetPrinterNames(PRINTER_ENUM_LOCAL), def, out dpi, out hdc, out printerName);
			}
			else
			{
				dpi=0;
				hdc=IntPtr.Zero;
				printerName = NativePrinterApi.ask();
				// An accepted printer returns at once, even if a local printer has a higher
				// resolution.
				if(printerName!=null && IsPrinter(printerName, def, ref dpi, ref hdc)) return;
				GetPrinterWithLargestDpi(GetPrinterNames(PRINTER_ENUM_LOCAL), def, out dpi, out hdc, out printerName);
				if(printerName==null) 
					GetPrinterWithLargestDpi(GetPrinterNames(PRINTER_ENUM_CONNECTIONS), def, out dpi, out hdc, out printerName);
			}
		}
		/// <summary>
		/// Gets parameters of available printer with the specified resolution.
		/// </summary>
		/// <returns>Returns the name of selected printer or <c>null</c> if no any printer available.</returns>
		public static string GetPrinterNameWithScale(float def, out float dpi)
		{
			IntPtr hdc;
			string ret;
			// Only the name and resolution are needed, so the context is deleted.
			FindBestDc(def, out dpi, out hdc, out ret);
			if(hdc!=IntPtr.Zero) NativePrinterApi.DeleteDC(hdc);

			return ret;
		}
		/// <summary>
		/// Gets parameters of available printer with the specified resolution.
		/// </summary>
		/// <returns>Returns the name of selected printer or <c>null</c> if no any printer available.</returns>
		public static string GetPrinterName(float def)
		{
			float dpi;
			return GetPrinterNameWithScale(def, out dpi);
		}
	}
}
