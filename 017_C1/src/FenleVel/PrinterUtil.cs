using System;
using System.Collections.Generic;
using C1.Util.Win;
using System.Drawing.Printing;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Collections;

namespace C1.FenleVel
{
	/// <summary>
	/// The class <see cref="C1.FenleVel.PrinterUtil"/> represents internal printer functonality.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
	public static class PrinterUtil
	{
		static List<string> GetPrinters(int mask)
		{
			// prepare structure
			int Level;
			int StructSize;
			if (Environment.OSVersion.Platform == PlatformID.Win32NT)
			{
				Level = 4;
				if (IntPtr.Size == 8)
				{
					// On 64-bit the record is padded to pointer alignment, so four extra bytes
					// follow the int field.
					StructSize = IntPtr.Size * 2 + Marshal.SizeOf(typeof(int)) + 4;
				}
				else
				{
					StructSize = IntPtr.Size * 2 + Marshal.SizeOf(typeof(int));
				}
			}
			else
			{
				Level = 5;
				StructSize = IntPtr.Size * 2 + Marshal.SizeOf(typeof(int)) * 3;
			}
			IntPtr printers = IntPtr.Zero;
			try
			{
				// allocate buffer for the PRINTER_INFO_4/5 array
				int cbBuf, nPrinters;
				// The first call only asks for the required buffer size in cbBuf; its return value
				// is ignored because it is expected to fail for a zero-length buffer.
				Win32.EnumPrinters(mask, null, Level, IntPtr.Zero, 0, out cbBuf, out nPrinters);
				if (cbBuf <= 0)
				{
					return null;
				}
				printers = Marshal.AllocCoTaskMem(cbBuf);
				if (!Win32.EnumPrinters(mask, null, Level, printers, cbBuf,
					out cbBuf, out nPrinters))
				{
					return null;
				}
				if (nPrinters <= 0)
				{
					return null;
				}
				List<string> res = new List<string>();
				for (int i = 0; i < nPrinters; ++i)
				{
					// The printer name pointer is the first field of each record, so reading at i
					// * StructSize walks the array; StructSize must match the record layout for
					// the chosen Level or later names come from the wrong offsets.
					IntPtr p = Marshal.ReadIntPtr(printers, i * StructSize);
					string name = Marshal.PtrToStringAuto(p);
					res.Add(name);
				}
				return res;
			}
			finally
			{
				// Runs on every path, including the early null returns when printers is still
				// IntPtr.Zero.
				Marshal.FreeCoTaskMem(printers);
			}
		}

		static string FindBestPrinter(IEnumerable printers, float minDpi, out float bestPrinterDpi)
		{
			string result = null;
			bestPrinterDpi = 0;
			if (printers == null)
			{
				return null;
			}
			try
			{
				foreach (string pName in printers)
				{
					IntPtr dc = CreatePrinterIC(pName);
					if (dc == IntPtr.Zero)
					{
						continue;
					}
					int technology = Win32.GetDeviceCaps(dc, 38 /* Win32.TECHNOLOGY */);
					// prefer first raster printer with DPI >= specified
					if ((technology & 1) == 0)
					{
						Win32.DeleteDC(dc);
						continue;
					}
					PointF dpi = GetDcDpi(dc);
					Win32.DeleteDC(dc);
					// Printers whose resolution could not be read or whose horizontal and vertical
					// DPI differ are never chosen.
					if (dpi == PointF.Empty || dpi.X != dpi.Y)
					{
						continue;
					}
					// choose printer with best resolution
					if (dpi.X > bestPrinterDpi)
					{
						// With minDpi of zero the loop keeps the highest DPI seen; otherwise it
						// stops at the first printer at or above minDpi, so with minDpi 600 a 600
						// dpi printer listed before a 1200 dpi one wins.
						result = pName;
						bestPrinterDpi = dpi.X;
						if (minDpi != 0 && dpi.X >= minDpi)
						{
							// just use first supported - it's werid in some configurations
							// to use 600dpi over 1200dpi
							break;
						}
					}
				}
			}
			catch
			{
				result = null;
				bestPrinterDpi = 0;
			}
			return result;
		}

		static bool GetPrinterPaperSize(string printerName, IntPtr printerHandle, IntPtr devMode, int paperSize, ref PaperKind paperKind, ref int paperHeight, ref int paperWidth)
		{
			int nRequired = 0;
			// The first call only reports the size needed for PRINTER_INFO_2; zero means no
			// information can be read for this handle.
			Win32.GetPrinter(printerHandle, 2, IntPtr.Zero, 0, ref nRequired);
			if (nRequired == 0)
			{
				// invalid printer name
				return false;
			}
			IntPtr printerInfo = Marshal.AllocCoTaskMem(nRequired);
			try
			{
				if (!Win32.GetPrinter(printerHandle, 2, printerInfo, nRequired, ref nRequired))
				{
					return false;
				}
				Win32.PRINTER_INFO_2 pi2 = new Win32.PRINTER_INFO_2();
				Marshal.PtrToStructure(printerInfo, pi2);
				// The port name is needed because DeviceCapabilities takes both the printer name
				// and its port.
				string portName = Marshal.PtrToStringAuto(pi2.pPortName);

				// get the supported paper list
				int paperCount = Win32.DeviceCapabilities(printerName, portName, 2 /* Win32.DC_PAPERS */, IntPtr.Zero, devMode);
				if (paperCount <= 0)
				{
					return false;
				}

				// each paper extent is a pair of 32-bit values
				const int cl = 8;

				IntPtr pPapers = Marshal.AllocCoTaskMem(paperCount * 2);
				IntPtr pExtents = Marshal.AllocCoTaskMem(paperCount * cl);
				try
				{
					Win32.DeviceCapabilities(printerName, portName, 2 /* Win32.DC_PAPERS */, pPapers, devMode);
					Win32.DeviceCapabilities(printerName, portName, 3 /* Win32.DC_PAPERSIZE */, pExtents, devMode);
					for (int i = 0; i != paperCount; ++i)
					{
						Int16 pp = Marshal.ReadInt16(pPapers, i * 2);
						if (pp == paperSize)
						{
							// the extents in the .1 of mm
							paperWidth = Marshal.ReadInt32(pExtents, i * cl);
							paperHeight = Marshal.ReadInt32(pExtents, i * cl + 4);
							return true;
						}
					}
				}
				finally
				{
					Marshal.FreeCoTaskMem(pPapers);
					Marshal.FreeCoTaskMem(pExtents);
				}
			}
			finally
			{
				Marshal.FreeCoTaskMem(printerInfo);
			}
			return false;
		}

		// gets printer settings
		internal static bool GetPrinterParams(string printerName, ref bool color, ref PaperKind paperKind, ref int paperHeight, ref int paperWidth, ref bool landscape)
		{
			IntPtr phPrinter = IntPtr.Zero;
			IntPtr devMode = IntPtr.Zero;
			try
			{
				// open the printer
				if (!Win32.OpenPrinter(printerName, ref phPrinter, IntPtr.Zero))
				{
					return false;
				}

				// get DEVMODE size
				int buflen = Win32.DocumentProperties(IntPtr.Zero, phPrinter, printerName, IntPtr.Zero, IntPtr.Zero, 0);
				if (buflen <= 0)
				{
					return false;
				}

				// get the DEVMODE for the printer
				devMode = Marshal.AllocCoTaskMem(buflen);
				buflen = Win32.DocumentProperties(IntPtr.Zero, phPrinter, printerName, devMode, IntPtr.Zero, 2 /* Win32.DM_OUT_BUFFER */);
				if (buflen <= 0)
				{
					return false;
				}
				Win32.DEVMODE dm = new Win32.DEVMODE();
				Marshal.PtrToStructure(devMode, dm);
				// Colour and landscape are true only when the driver marks the field as valid and
				// it holds the matching value.
				color = (dm.dmFields & 2048 /* Win32.DM_COLOR */) != 0 && dm.dmColor == 2 /* Win32.DMCOLOR_COLOR */;
				landscape = (dm.dmFields & 1 /* Win32.DM_ORIENTATION */) != 0 && dm.dmOrientation == 2 /* Win32.DMORIENT_LANDSCAPE */;
				if ((dm.dmFields & 2 /* Win32.DM_PAPERSIZE */) == 0)
				{
					// get the height & width of custom-size paper
					paperKind = PaperKind.Custom;
					// Length and width are copied as the DEVMODE holds them.
					paperHeight = dm.dmPaperLength;
					paperWidth = dm.dmPaperWidth;
				}
				else
				{
					// A paper code that has no known standard entry gets its real extents from the
					// driver; on that path the result also depends on whether the driver lists
					// that code.
					if (C1PageSettings.PaperByKind((PaperKind)dm.dmPaperSize) == null)
					{
						// standard paper not in list of supported papers -> enumerate all supported
						// papers and get extents via DeviceCapabilities
						return GetPrinterPaperSize(printerName, phPrinter, devMode, dm.dmPaperSize, ref paperKind, ref paperHeight, ref paperWidth);
					}
					paperKind = (PaperKind)dm.dmPaperSize;
					// Minus one marks that the dimensions are not read here and come from the
					// standard paper kind.
					paperHeight = -1;
					paperWidth = -1;
				}
				return true;
			}
			finally
			{
				// The printer handle and DEVMODE buffer are released on every exit, including the
				// early false returns.
				if (phPrinter != IntPtr.Zero)
				{
					Win32.ClosePrinter(phPrinter);
				}
				if (devMode != IntPtr.Zero)
				{
					Marshal.FreeCoTaskMem(devMode);
				}
			}
		}

		/// <summary>
		/// Creates an information context for the specified printer.
		/// The returned handle must be released by calling <b>DeleteDC</b>.
		/// </summary>
		/// <param name="printerName">Printer name.</param>
		/// <returns>Returns the handle to an information context or zero if an error occurs.</returns>
		public static IntPtr CreatePrinterIC(string printerName)
		{
			// The FixFpu scope wraps the driver call to CreateIC.
			using (new Win32.FixFpu())
			{
				return Win32.CreateIC("WINSPOOL", printerName, IntPtr.Zero, IntPtr.Zero);
			}
		}

		/// <summary>
		/// Returns the DPI (dots per inch) value for the specified printer.
		/// </summary>
		/// <param name="printerName">Printer name.</param>
		/// <returns>DPI value for the specified printer.</returns>
		public static PointF GetPrinterDpi(string printerName)
		{
			PointF ret = PointF.Empty;
			IntPtr dc = CreatePrinterIC(printerName);
			if (dc == IntPtr.Zero)
			{
				return PointF.Empty;
			}
			try
			{
				ret.X = (float)Win32.GetDeviceCaps(dc, 88 /* Win32.LOGPIXELSX */);
				ret.Y = (float)Win32.GetDeviceCaps(dc, 90 /* Win32.LOGPIXELSY */);
			}
			finally
			{
				Win32.DeleteDC(dc);
			}
			return ret;
		}

		/// <summary>
		/// Returns the DPI (dots per inch) value for the device context.
		/// </summary>
		/// <param name="dc">Printer device context.</param>
		/// <returns>DPI value for the specified device context.</returns>
		public static PointF GetDcDpi(IntPtr dc)
		{
			PointF ret = new PointF();
			ret.X = (float)Win32.GetDeviceCaps(dc, 88 /* Win32.LOGPIXELSX */);
			ret.Y = (float)Win32.GetDeviceCaps(dc, 90 /* Win32.LOGPIXELSY */);
			return ret;
		}

		/// <summary>
		/// Determines if the specified printer exists.
		/// </summary>
		/// <param name="printerName">Printer name.</param>
		/// <returns>True if the printer exists, otherwise false.</returns>
		public static bool IsPrinterValid(string printerName)
		{
			IntPtr dc = CreatePrinterIC(printerName);
			if (dc == IntPtr.Zero)
			{
				return false;
			}
			Win32.DeleteDC(dc);
			return true;
		}

		/// <summary>
		/// Searches the raster printer with greatest resolution.
		/// </summary>
		/// <param name="minDpi">Minimal desired printer resolution.</param>
		/// <param name="bestPrinterDpi">Best printer resolution found (returned resolution can be lower than specified).</param>
		/// <returns>Printer name of best printer or null if printer was not found.</returns>
		public static string FindBestPrinter(float minDpi, out float bestPrinterDpi)
		{
			// Before NT, the installed printers list is used instead of separate local and
			// connection walks.
			if (Environment.OSVersion.Platform < PlatformID.Win32NT)
			{
				// WinMe returns only PRINTER_ENUM_LOCAL when specifying PRINTER_ENUM_LOCAL | PRINTER_ENUM_CONNECTIONS - 
				// thus we cannot walk the remote printers
				return FindBestPrinter(PrinterSettings.InstalledPrinters, minDpi, out bestPrinterDpi);
			}
			// walk local first on NT since local take advantage
			string result = FindBestPrinter(GetPrinters(/* Win32.PRINTER_ENUM_LOCAL */ 2), minDpi, out bestPrinterDpi);
			if (result != null && bestPrinterDpi >= minDpi)
			{
				return result;
			}
			// no local printer with desired resolution found -> try the connections
			float connDpi;
			string connResult = FindBestPrinter(GetPrinters(/* Win32.PRINTER_ENUM_CONNECTIONS */ 4), minDpi, out connDpi);
			if (connResult != null && (result == null || connDpi > bestPrinterDpi))
			{
				bestPrinterDpi = connDpi;
				return connResult;
			}
			return result;
		}

		/// <summary>
		/// Searches the raster printer with greatest resolution.
		/// </summary>
		/// <param name="minDpi">Minimal desired printer resolution.</param>
		/// <returns>Printer name of best printer or null if printer was not found.</returns>
		public static string FindBestPrinter(float minDpi)
		{
			float bestPrinterDpi;
			return FindBestPrinter(minDpi, out bestPrinterDpi);
		}
	}


	/// <summary>
	/// Collection of object properties.
	/// </summary>
	/// <typeparam name="T">Type of stored values.</typeparam>
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
	public class PropsHashtable<T>
	{
		/// <summary>
		/// Each bit marks a key that has a value, so existence checks avoid scanning the arrays;
		/// keys must fit the bit vector range.
		/// </summary>
		BitVector128 _flags;
		int[] _keys;	// prop keys
		T[] _values;	// prop values

		/// <summary>
		/// Gets or sets flags indicating which values are present.
		/// </summary>
		internal BitVector128 Flags
		{
			get { return _flags; }
			set { _flags = value; }
		}

		/// <summary>
		/// Clears properties.
		/// </summary>
		public void Clear()
		{
			_keys = null;
			_values = null;
			_flags.Clear();
		}

		/// <summary>
		/// Returns index of property with specified key or -1 if prop not exists.
		/// </summary>
		/// <param name="propKey">Prop key.</param>
		/// <returns>Returns index of property with specified key or -1 if prop not exists.</returns>
		public int GetPropIndex(int propKey)
		{
			// The flag test answers absent keys without a scan; a set flag still requires the
			// linear search to find the slot.
			if (!_flags.IsBitSet(propKey))
			{
				return -1;
			}
			if (_keys == null)
			{
				return -1;
			}
			for (int i = 0; i < _keys.Length; ++i)
			{
				if (_keys[i] == propKey)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Sets the specified property value.
		/// </summary>
		/// <param name="propKey">Prop key.</param>
		/// <param name="value">Prop value.</param>
		public void SetPropValue(int propKey, T value)
		{
			// The flag is set before storing so that GetPropIndex below can find an existing key.
			_flags.SetBit(propKey, true);
			if (_keys == null)
			{
				_keys = new int[1];
				_keys[0] = propKey;
				_values = new T[1];
				_values[0] = value;
				return;
			}
			int i = GetPropIndex(propKey);
			if (i != -1)
			{
				_values[i] = value;
				return;
			}
			
			// Keys and values grow by one element together, keeping the same index for a key and
			// its value; each insert copies both arrays.
			int[] old1 = _keys;
			_keys = new int[_keys.Length + 1];
			System.Array.Copy(old1, _keys, old1.Length);
			old1 = null;
			_keys[_keys.Length - 1] = propKey;
			
			T[] old2 = _values;
			_values = new T[_values.Length + 1];
			System.Array.Copy(old2, _values, old2.Length);
			old2 = null;
			_values[_values.Length - 1] = value;
		}

		/// <summary>
		/// Removes the specified property from the hashtable.
		/// </summary>
		/// <param name="propKey">Prop key.</param>
		public virtual void DeletePropValue(int propKey)
		{
			int i = GetPropIndex(propKey);
			if (i == -1)
			{
				return;
			}			
			// The key's flag is cleared together with its entry, so flags and arrays stay
			// consistent.
			_flags.SetBit(propKey, false);
			
			// Removing the last entry resets both arrays to null, which IsEmpty and Count treat as
			// empty.
			if (_keys.Length == 1)
			{
				_keys = null;
				_values = null;
				return;
			}
			
			int[] old1 = _keys;
			_keys = new int[_keys.Length - 1];
			// The entries before and after index i are copied to close the gap while keeping
			// order.
			System.Array.Copy(old1, 0, _keys, 0, i);
			System.Array.Copy(old1, i + 1, _keys, i, old1.Length - i - 1);
			old1 = null;
			
			T[] old2 = _values;
			_values = new T[_values.Length - 1];
			System.Array.Copy(old2, 0, _values, 0, i);
			System.Array.Copy(old2, i + 1, _values, i, old2.Length - i - 1);
			old2 = null;			
		}

		/// <summary>
		/// Returns true if collection is empty.
		/// </summary>
		public bool IsEmpty()
		{
			return ((_keys == null) || (_keys.Length == 0));
		}

		/// <summary>
		/// Determines if the specified prop exists in the hashtable.
		/// </summary>
		/// <param name="propKey">Prop key.</param>
		public bool IsPropExists(int propKey)
		{
			// This only tests the flag, so it reflects keys set through SetPropValue or the Flags
			// setter.
			return _flags.IsBitSet(propKey);
		}

		/// <summary>
		/// Gets number of properties in the hashtable.
		/// </summary>
		public int Count
		{
			get { return _keys != null ? _keys.Length : 0; }
		}

		/// <summary>
		/// Gets array of properties keys in the hashtable.
		/// </summary>
		public int[] Keys
		{
			// Returns the internal array itself, null when empty; it must not be resized apart
			// from Values.
			get { return _keys; }
			internal set { _keys = value; }
		}

		/// <summary>
		/// Gets array of properties values in the hashtable.
		/// </summary>
		public T[] Values
		{
			get { return _values; }
			internal set { _values = value; }
		}
	}
}
