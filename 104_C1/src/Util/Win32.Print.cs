using System;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
	// Written from their callers (the print engine's GraphicsUtils and PrinterUtil): the GDI and spooler
	// functions and structures that the engine reads metafiles, fonts and printer capabilities with. These are
	// the Windows API's own declarations; where Windows is absent (Mono on Linux) a call throws
	// DllNotFoundException or EntryPointNotFoundException, which the callers' catch blocks take.
	internal partial class Win32
	{
		[DllImport("gdi32.dll")]
		public static extern int GetDeviceCaps(IntPtr hdc, int index);

		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr CreateIC(string driver, string device, IntPtr output, IntPtr initData);

		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr CreateFontIndirect([In, MarshalAs(UnmanagedType.LPStruct)] LOGFONT lf);

		[DllImport("gdi32.dll")]
		public static extern uint GetMetaFileBitsEx(IntPtr hmf, uint size, IntPtr buffer);

		[DllImport("gdi32.dll")]
		public static extern uint GetMetaFileBitsEx(IntPtr hmf, uint size, [Out] byte[] buffer);

		[DllImport("gdi32.dll")]
		public static extern uint GetEnhMetaFileBits(IntPtr hemf, uint size, IntPtr buffer);

		[DllImport("gdi32.dll")]
		public static extern uint GetEnhMetaFileBits(IntPtr hemf, uint size, [Out] byte[] buffer);

		[DllImport("gdi32.dll")]
		public static extern IntPtr SetEnhMetaFileBits(uint size, byte[] data);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteMetaFile(IntPtr hmf);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteEnhMetaFile(IntPtr hemf);

		[DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern bool EnumPrinters(int flags, string name, int level, IntPtr printers, int bufSize, out int needed, out int returned);

		[DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern bool OpenPrinter(string printerName, ref IntPtr printer, IntPtr defaults);

		[DllImport("winspool.drv", SetLastError = true)]
		public static extern bool ClosePrinter(IntPtr printer);

		[DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern int DocumentProperties(IntPtr hwnd, IntPtr printer, string deviceName, IntPtr devModeOutput, IntPtr devModeInput, int mode);

		/// <summary>The 22-byte header of a placeable (special) Windows metafile.</summary>
		public struct WMF_SPECIAL_HEADER
		{
			public uint Key;
			public ushort Handle;
			public short Left;
			public short Top;
			public short Right;
			public short Bottom;
			public ushort Inch;
			public uint Reserved;
			public ushort Checksum;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public class LOGFONT
		{
			public int lfHeight;
			public int lfWidth;
			public int lfEscapement;
			public int lfOrientation;
			public int lfWeight;
			public byte lfItalic;
			public byte lfUnderline;
			public byte lfStrikeOut;
			public byte lfCharSet;
			public byte lfOutPrecision;
			public byte lfClipPrecision;
			public byte lfQuality;
			public byte lfPitchAndFamily;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string lfFaceName;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public class DEVMODE
		{
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string dmDeviceName;
			public short dmSpecVersion;
			public short dmDriverVersion;
			public short dmSize;
			public short dmDriverExtra;
			public int dmFields;
			public short dmOrientation;
			public short dmPaperSize;
			public short dmPaperLength;
			public short dmPaperWidth;
			public short dmScale;
			public short dmCopies;
			public short dmDefaultSource;
			public short dmPrintQuality;
			public short dmColor;
			public short dmDuplex;
			public short dmYResolution;
			public short dmTTOption;
			public short dmCollate;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string dmFormName;
			public short dmLogPixels;
			public int dmBitsPerPel;
			public int dmPelsWidth;
			public int dmPelsHeight;
			public int dmDisplayFlags;
			public int dmDisplayFrequency;
		}

		/// <summary>
		/// Brackets a drawing call that needs unmanaged code (the printer's information context); the
		/// full-trust code here demands nothing, so it only marks the scope.
		/// </summary>
		public sealed class PermDrawingCheck : IDisposable
		{
			public void Dispose()
			{
			}
		}
	}

	/// <summary>The GetDeviceCaps indexes that the engine reads.</summary>
	internal enum DeviceCap
	{
		HORZSIZE = 4,
		VERTSIZE = 6,
		HORZRES = 8,
		VERTRES = 10,
		LOGPIXELSX = 88,
		LOGPIXELSY = 90,
		DESKTOPVERTRES = 117,
		DESKTOPHORZRES = 118,
	}
	/// <summary>
	/// Written from its caller (109's C1PageSettings, which reads the user's paper size and country from the
	/// locale to choose the default page): the locale query of the Windows API.
	/// </summary>
	internal static class UnsafeNativeMethods
	{
		internal enum LCTYPEFlags : uint
		{
			LOCALE_USER_DEFAULT = 0x400,
		}

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetLocaleInfoW")]
		private static extern int NativeGetLocaleInfo(LCTYPEFlags locale, uint lcType, string data, int dataLength);

		/// <summary>
		/// Writes the locale's value into data and gives its length with the terminator (with data null, the
		/// length needed). Where Windows' call is absent (Mono on Linux), the paper size (0x100A: 1 letter,
		/// 9 A4) and the country's abbreviation (0x0007) come from the current region.
		/// </summary>
		public static unsafe int GetLocaleInfo(LCTYPEFlags locale, uint lcType, string data, int dataLength)
		{
			try
			{
				return NativeGetLocaleInfo(locale, lcType, data, dataLength);
			}
			catch (EntryPointNotFoundException)
			{
			}
			catch (DllNotFoundException)
			{
			}
			System.Globalization.RegionInfo region = System.Globalization.RegionInfo.CurrentRegion;
			string value = lcType == 0x100A ? (region.IsMetric ? "9" : "1")
				: lcType == 0x0007 ? region.ThreeLetterWindowsRegionName : null;
			if (value == null)
				return 0;
			if (data == null)
				return value.Length + 1;
			int n = Math.Min(value.Length, Math.Min(dataLength, data.Length) - 1);
			fixed (char* p = data)
			{
				for (int i = 0; i < n; i++)
					p[i] = value[i];
				p[n] = '\0';
			}
			return n + 1;
		}

		/// <summary>
		/// Called after the default printer's settings are read. No part says what the call releases; this
		/// process keeps no desktop window handle of its own, so there is nothing to release here.
		/// </summary>
		public static void HwndDesktop_Evict()
		{
		}
	}
}
