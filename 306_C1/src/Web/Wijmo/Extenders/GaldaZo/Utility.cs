using System;
using System.Security;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Globalization;
using System.Web.UI.WebControls;

namespace C1.Web.Wijmo.Extenders.GaldaZo
{
	/// <summary>
	/// The utility class to surpport special input.
	/// </summary>
	internal static class Utility
	{
		#region constants.
		/// <summary>
		/// The font constant.
		/// </summary>
		private const double CONST_FONT_SMALLER = 10;
		private const double CONST_FONT_LARGER = 13.5;
		private const double CONST_FONT_XXSMALL = 7;
		private const double CONST_FONT_XSMALL = 7.5;
		private const double CONST_FONT_SMALL = 10;
		private const double CONST_FONT_MEDIUM = 12;
		private const double CONST_FONT_LARGE = 13.5;
		private const double CONST_FONT_XLARGE = 17;
		private const double CONST_FONT_XXLARGE = 24;

		/// <summary>
		/// The number of horizontal pixels per logical inch of the display device.
		/// </summary>
		private const int LOGPIXELSX = 88;

        /// <summary>
        /// Field order, field types and the 32-character inline face name must match the native
        /// LOGFONT, because GetObject and CreateFontIndirect copy the struct by layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct LOGFONT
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

			/// <summary>
			/// Equal by value
			/// </summary>
			/// <param name="logFont"></param>
			/// <returns></returns>
			public bool Equals(LOGFONT logFont)
			{
				// Every field is compared, and the face name uses ordinal string equality.
				return
					lfCharSet == logFont.lfCharSet &&
					lfClipPrecision == logFont.lfClipPrecision &&
					lfEscapement == logFont.lfEscapement &&
					lfFaceName == logFont.lfFaceName &&
					lfHeight == logFont.lfHeight &&
					lfItalic == logFont.lfItalic &&
					lfOrientation == logFont.lfOrientation &&
					lfOutPrecision == logFont.lfOutPrecision &&
					lfPitchAndFamily == logFont.lfPitchAndFamily &&
					lfQuality == logFont.lfQuality &&
					lfStrikeOut == logFont.lfStrikeOut &&
					lfUnderline == logFont.lfUnderline &&
					lfWeight == logFont.lfWeight &&
					lfWidth == logFont.lfWidth;
			}
		}
		#endregion
		#region dll functions.
		/// <summary>
		/// Retrieves a handle to a display device context (DC) for the client area of a specified window or for the entire screen. 
		/// </summary>
		/// <param name="hWnd">
		/// A handle to the window whose DC is to be retrieved. If this value is NULL, 
		/// GetDC retrieves the DC for the entire screen.
		/// </param>
		/// <returns>
		/// If the function succeeds, the return value is a handle to the DC for the the 
		/// given window's client area.
		/// </returns>
		[DllImport("user32.dll")]
		static public extern IntPtr GetDC(IntPtr hWnd);

		/// <summary>
		/// Releases a device context (DC), 
		/// freeing it for use by other applications. The effect of the ReleaseDC function 
		/// depends on the type of DC. It frees only common and window DCs. It has no effect on 
		/// class or private DCs. 
		/// </summary>
		/// <param name="hWnd">
		/// A handle to the window whose DC is to be released.
		/// </param>
		/// <param name="hDC">
		/// A handle to the DC to be released. 
		/// </param>
		/// <returns>
		/// The return value indicates whether the DC was released.
		/// If the DC was released, the return value is 1. If the DC was not released, 
		/// the return value is zero.
		/// </returns>
		[DllImport("user32.dll")]
		static public extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		/// <summary>
		/// The GetDeviceCaps function retrieves device-specific information for a specified
		/// device.
		/// </summary>
		/// <param name="hdc">
		/// Handle to DC.
		/// </param>
		/// <param name="nIndex">
		/// Index of capability to return.
		/// </param>
		/// <returns>
		/// Value of the desired capability.
		/// </returns>
		[DllImport("gdi32.dll")]
		static public extern int GetDeviceCaps(IntPtr hdc, int nIndex);

		#region gdi32
		[DllImport("gdi32", CharSet = CharSet.Unicode)]
		public static extern IntPtr CreateFontIndirect(ref LOGFONT font);

		[DllImport("gdi32", CharSet = CharSet.Unicode)]
		public static extern int GetObject(IntPtr hObject, int nSize, ref LOGFONT logFont);

		[DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
		public static extern bool GetTextExtentPoint32(IntPtr hdc, string text, int length, [In, Out] ref Size size);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(IntPtr gdiObject);

		[DllImport("gdi32.dll")]
		public static extern IntPtr SelectObject(IntPtr hDC, IntPtr gdiObject);
		#endregion
		#endregion
		/// <summary>
		/// The mask value char for ime input.
		/// </summary>
		public static string MaskValChar = "\uFEFF";
		/// <summary>
		/// Holds the character create by ime and read by text.
		/// </summary>
		internal static string Hold = "g-C2";
		/// <summary>
		/// The separate character for attribute
		/// </summary>
		internal static string Sep1 = Hold + ";";
		/// <summary>
		/// The separate character for two words.
		/// </summary>
		internal static string Sep2 = Hold + ",";

		/// <summary>
		/// Gets the length of the string.
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		internal static int GetStringLength(string text)
		{
			// Counts user-visible characters: a surrogate pair, or a base letter followed by a
			// combining mark, counts as 1.
			StringInfo stringInfo = new StringInfo(text);
			return stringInfo.LengthInTextElements;
		}

		/// <summary>
		/// Gets the sub string.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="startIndex"></param>
		/// <param name="length"></param>
		/// <returns></returns>
		internal static string Substring(string text, int startIndex, int length)
		{
			if (text.Length == 0)
			{
				return text;
			}
			StringInfo stringInfo = new StringInfo(text);
			// A range that runs past the end returns everything from startIndex onward, so length
			// is clamped rather than rejected.
			if (startIndex + length > stringInfo.LengthInTextElements)
			{
				return Substring(text, startIndex);
			}
			return stringInfo.SubstringByTextElements(startIndex, length);
		}

		/// <summary>
		/// Gets the sub string.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="startIndex"></param>
		/// <returns></returns>
		internal static string Substring(string text, int startIndex)
		{
			StringInfo stringInfo = new StringInfo(text);
			// An index at or past the end returns an empty string, because SubstringByTextElements
			// throws for such an index.
			if (startIndex >= stringInfo.LengthInTextElements)
			{
				return "";
			}
			return stringInfo.SubstringByTextElements(startIndex);
		}

		/// <summary>
		/// Get the position of a string in text.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="value"></param>
		/// <param name="startIndex"></param>
		/// <returns></returns>
		internal static int IndexOf(string text, char value, int startIndex)
		{
			// The search works in UTF-16 code units, so startIndex is a code-unit index. The match
			// is then turned into a text-element index by subtracting the extra code units before
			// it. With a surrogate pair between 'a' and 'b', 'b' is at code unit 3 but at text
			// element 2.
			int index = text.IndexOf(value, startIndex);
			if (index == -1)
			{
				return -1;
			}
			string sub = text.Substring(0, index);
			StringInfo stringInfo = new StringInfo(sub);
			index -= sub.Length - stringInfo.LengthInTextElements;
			return index;
		}

		/// <summary>
		/// Get the position of a string in text.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		internal static int IndexOf(string text, string value)
		{
			// string.IndexOf(string) compares culture-sensitively. The result is converted to text
			// elements in the same way as in the char overload.
			int index = text.IndexOf(value);
			if (index == -1)
			{
				return -1;
			}
			string sub = text.Substring(0, index);
			StringInfo stringInfo = new StringInfo(sub);
			index -= sub.Length - stringInfo.LengthInTextElements;
			return index;
		}

		/// <summary>
		/// Get the position of a string in text.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		internal static int IndexOf(string text, char value)
		{
			int index = text.IndexOf(value);
			if (index == -1)
			{
				return -1;
			}
			string sub = text.Substring(0, index);
			StringInfo stringInfo = new StringInfo(sub);
			index -= sub.Length - stringInfo.LengthInTextElements;
			return index;
		}

		/// <summary>
		/// Get the last position of a string.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		internal static int LastIndexOf(string text, string value)
		{
			// The culture-sensitive match start is converted to a text-element index.
			int index = text.LastIndexOf(value);
			if (index == -1)
			{
				return -1;
			}
			string sub = text.Substring(0, index);
			StringInfo stringInfo = new StringInfo(sub);
			index -= sub.Length - stringInfo.LengthInTextElements;
			return index;
		}

		/// <summary>
		/// Converts unit to pixel.
		/// </summary>
		/// <param name="unit">
		/// A <see cref="Unit"/> that represents the value to convert.
		/// </param>
		/// <returns>
		/// A <see cref="System.Int32"/> that value is pixels by dpi.
		/// </returns>
		public static int Unit2Pixel(Unit unit)
		{
			// Each unit is converted to inches and then multiplied by the screen DPI. At 96 DPI,
			// 12 pt is 1/6 in, which is 16 px. 2 pc is 24 pt, which is 32 px. 1 cm is about 0.394
			// in, which is about 38 px.
			double val = unit.Value;

			switch (unit.Type)
			{
				// A pica is 12 points, here taken from CONST_FONT_MEDIUM, and there are 72 points
				// per inch.
				case UnitType.Pica:
					val = CONST_FONT_MEDIUM * val / 72;
					break;
				case UnitType.Point:
					val /= 72;
					break;
				case UnitType.Cm:
					val *= 0.3937;
					break;
				case UnitType.Mm:
					val *= 0.03937;
					break;
				case UnitType.Inch:
					val *= 1f;
					break;
				case UnitType.Pixel:
					return Convert.ToInt32(val);
				// Percentage, Em and Ex have no fixed pixel size, so they return -1.
				default:
					return -1;
			}
			int dpi = DPI;
			// Convert.ToInt32 rounds half to even, so 12.5 becomes 12.
			return Convert.ToInt32(val * dpi);
		}

		/// <summary>
		/// Get the dpi of the current system.
		/// </summary>
		internal static int DPI
		{
			get
			{
				try
				{
					// If the native calls throw, for example because unmanaged code is not
					// permitted, 96 DPI is assumed.
					return GetDPIInternal();
				}
				catch
				{
					return 96;
				}
			}
		}

		private static int GetDPIInternal()
		{
			IntPtr hDC = GetDC(IntPtr.Zero);
			// LOGPIXELSX is the GetDeviceCaps index for horizontal pixels per logical inch. The DC
			// is released before the value is returned.
			int dpi = GetDeviceCaps(hDC, Utility.LOGPIXELSX);
			ReleaseDC(IntPtr.Zero, hDC);
			return dpi;
		}

		internal static double GetFontSizeUnitValue(FontUnit size)
		{
			// Named sizes are matched by the text FontUnit.ToString gives them and converted as
			// points, so Medium (12 pt) is 16 px at 96 DPI. Any other size converts its own Unit,
			// so a percentage size yields -1.
			switch (size.ToString())
			{
				case "Smaller":
					return Utility.Unit2Pixel(new Unit(CONST_FONT_SMALLER, UnitType.Point));
				case "Larger":
					return Utility.Unit2Pixel(new Unit(CONST_FONT_LARGER, UnitType.Point));
				case "XX-Small":
					return Utility.Unit2Pixel(new Unit(CONST_FONT_XXSMALL, UnitType.Point));
				case "X-Small":
					return Utility.Unit2Pixel(new Unit(CONST_FONT_XSMALL, UnitType.Point));
				case "Small":
					return Utility.Unit2Pixel(new Unit(CONST_FONT_SMALL, UnitType.Point));
				case "Medium":
					return Utility.Unit2Pixel(new Unit(CONST_FONT_MEDIUM, UnitType.Point));
				case "Large":
					return Utility.Unit2Pixel(new Unit(CONST_FONT_LARGE, UnitType.Point));
				case "X-Large":
					return Utility.Unit2Pixel(new Unit(CONST_FONT_XLARGE, UnitType.Point));
				case "XX-Large":
					return Utility.Unit2Pixel(new Unit(CONST_FONT_XXLARGE, UnitType.Point));
				default:
					return Utility.Unit2Pixel(size.Unit);
			}
		}

		/// <summary>
		/// Measures the FontInfo data.
		/// </summary>
		/// <param name="text">The text to measure.</param>
		/// <param name="font">The font string.</param>
		/// <returns>The text size.</returns>
		public static Size MeasureStringSingleLine(string text, FontInfo font)
		{
			FontStyle fs = FontStyle.Regular;
			if (font.Bold)
			{
				fs |= FontStyle.Bold;
			}
			if (font.Italic)
			{
				fs |= FontStyle.Italic;
			}
			if (font.Strikeout)
			{
				fs |= FontStyle.Strikeout;
			}
			if (font.Underline)
			{
				fs |= FontStyle.Underline;
			}

			GraphicsUnit fontUnit = GraphicsUnit.Pixel;
			double fontSizeValue = GetFontSizeUnitValue(font.Size);
			// An empty size, or one with no fixed pixel size, is measured as 10 points, and the
			// pixel value computed above is discarded.
			if (font.Size.IsEmpty || fontSizeValue < 0)
			{
				fontSizeValue = CONST_FONT_SMALL;
				fontUnit = GraphicsUnit.Point;
			}

			Font requiredFont = null;
			if (font.Name.Equals(string.Empty))
			{
				requiredFont = new Font(DefaultFontName, float.Parse(fontSizeValue.ToString()), fs, fontUnit);
			}
			else
			{
				try
				{
					requiredFont = new Font(font.Name, float.Parse(fontSizeValue.ToString()), fs, fontUnit);
				}
				catch (Exception)
				{
					// Font throws when the family lacks the requested style. Italic is tried next,
					// then Bold without Italic. If the last attempt also fails, the exception
					// leaves this method.
					fs |= FontStyle.Italic;
					try
					{
						requiredFont = new Font(font.Name, float.Parse(fontSizeValue.ToString()), fs, fontUnit);
					}
					catch (Exception)
					{
						fs ^= FontStyle.Italic;
						fs |= FontStyle.Bold;
						requiredFont = new Font(font.Name, float.Parse(fontSizeValue.ToString()), fs, fontUnit);
					}
				}
			}
			try
			{
				// A failed measurement returns Size.Empty rather than an exception.
				return MeasureStringSingleLine(text, requiredFont);
			}
			catch
			{
				return Size.Empty;
			}
		}

		private static string DefaultFontName = "Arial";

        #region Full trust check.
		static private bool? _isFullTrust = null;
        /// <summary>
        /// Determines whether the current application is fully-trusted.
        /// </summary>
        /// <returns></returns>
		static public bool IsFullTrust()
		{
			// The demand runs once; later calls return the cached answer.
			if (_isFullTrust.HasValue)
			{
				return _isFullTrust.Value;
			}
			try
			{
				PermissionSet ps = new PermissionSet(PermissionState.Unrestricted);
				// Demanding an unrestricted set throws SecurityException unless every caller on
				// the stack is fully trusted.
				ps.Demand();
				_isFullTrust = true;
			}
			catch (System.Security.SecurityException)
			{
				_isFullTrust = false;
			}
			return _isFullTrust.Value;
		}
        #endregion

        #region Graphic Error On Azure.
		static private bool? _isGrapicErrorOnAzure = null;
        /// <summary>
        /// Determines whether grphic error happens on Azure cloud service.
        /// </summary>
        /// <returns></returns>
		static public bool IsGraphicErroOnAzure()
		{
			if (_isGrapicErrorOnAzure.HasValue)
			{
				return _isGrapicErrorOnAzure.Value;
			}
			try
			{
				// Only OutOfMemoryException, which GDI+ raises when it cannot create a font,
				// records the graphics error. Any other exception leaves the cache unset, so the
				// probe runs again on the next call.
				Font f = new Font("Arial", 8);
				int height = f.Height;
				_isGrapicErrorOnAzure = false;
			}
			catch (OutOfMemoryException)
			{
				_isGrapicErrorOnAzure = true;
			}
			return _isGrapicErrorOnAzure.Value;
		}
        #endregion

		#region MeasureStringSingleLine
        /// <summary>
        /// Measures the string.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="font">The font.</param>
        /// <returns></returns>
		public static Size MeasureStringSingleLine(string text, Font font)
		{
			// GDI calls through P/Invoke need full trust, and this path also cannot be used when
			// GDI+ fails to create a font. In either case the Graphics-based measurement is used
			// instead.
			if (IsGraphicErroOnAzure() || !IsFullTrust())
			{
				return MeasureStringSingleLineForAzureError(text, font);
			}
			else
			{
				return MeasureStringSingleLineForTrust(text, font);
			}
		}

		private static Size MeasureStringSingleLineForTrust(string text, Font font)
		{
			Size foo = Size.Empty;
			// Null or empty text returns Size.Empty without touching GDI. Any exception below also
			// returns foo, which stays empty unless the measurement had already finished.
			if (text == null || text.Length == 0)
			{
				return foo;
			}
			try
			{
				// ToHfont returns a new GDI font handle. Its LOGFONT is copied into a second font
				// so that the first handle can be deleted right away.
				IntPtr hDC = GetIntPtrFromFont(font);
				LOGFONT lf = new LOGFONT();
				GetObject(hDC, Marshal.SizeOf(typeof(LOGFONT)), ref lf);
				IntPtr hFont = CreateFontIndirect(ref lf);
				DeleteObject(hDC);


				IntPtr hDC2 = GetDC(IntPtr.Zero);
				// The font must be deselected by restoring oldFont before DeleteObject runs on it
				// below, because GDI does not free a font that is still selected into a DC.
				IntPtr oldFont = SelectObject(hDC2, hFont);
				foo = NativeGetTextExtent(hDC2, text);
				SelectObject(hDC2, oldFont);
				DeleteObject(hFont);

				ReleaseDC(IntPtr.Zero, hDC);
				ReleaseDC(IntPtr.Zero, hFont);
				ReleaseDC(IntPtr.Zero, hDC2);
				ReleaseDC(IntPtr.Zero, oldFont);
			}
			catch
			{
				return foo;
			}
			return foo;
		}

		private static IntPtr GetIntPtrFromFont(Font font)
		{
			if (font == null)
			{
				// A null font falls back to the Windows Forms default font instead of throwing.
				font = System.Windows.Forms.Control.DefaultFont;
			}
			return font.ToHfont();
		}

		static private Bitmap _refBitmap = null;
		static private readonly object _refBitmapLock = new object();
		private static Size MeasureStringSingleLineForAzureError(string text, Font font)
		{
			// A single 1x1 bitmap is kept in a static field only to obtain a Graphics. The
			// Graphics is disposed after each call, but the bitmap is kept.
			lock (_refBitmapLock)
			{
				if (_refBitmap == null)
				{
					_refBitmap = new Bitmap(1, 1);
				}
				using (Graphics newG = Graphics.FromImage(_refBitmap))
				{
					// MeasureString adds padding around the text by default, and ToSize truncates, so
					// a width of 10.7 px becomes 10.
					SizeF foo = newG.MeasureString(text, font);
					return foo.ToSize();
				}
			}
		}
		#endregion

		#region NativeGetTextExtent
		private static Size NativeGetTextExtent(IntPtr hdc, string s)
		{
			Size size = new Size(0, 0);
			// The length is counted in UTF-16 code units, not text elements. The BOOL result is
			// ignored, so a failed call yields 0 x 0.
			GetTextExtentPoint32(hdc, s, s.Length, ref size);
			return size;
		}
		#endregion
	}
}
