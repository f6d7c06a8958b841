/*
 * Wraps a GDI font handle and mirrors its LOGFONT attributes in managed fields. Each constructor
 * builds or reads a LOGFONT, asks GDI for a new handle with CreateFontIndirect, hands that handle
 * to the inherited Handle setter, and calls SyncLocalVariable so that Name, Style, CharSet and
 * Height match it. Point sizes are converted with the screen's vertical DPI, which is read once
 * and cached in a static. Text metrics are measured lazily against the shared default device
 * context and cached per instance. FromGdiplusFont and ToGdiplusFont convert to and from
 * System.Drawing fonts, carrying the GDI+ unit in _graphicsUnit.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using C1.Framework.Platform;

namespace C1.Framework.Drawing.Gdi
{
	public sealed class Font : GdiObject
	{
		/// <summary>
		/// These fields are filled from the LOGFONT at construction and are not read back from the
		/// handle afterward.
		/// </summary>
		FontStyle			_fontStyle;
		string				_faceName;
		byte				_charSet;
		int					_height;
		/// <summary>
		/// Null until Metric is first read; after that it holds the measured metrics for the life
		/// of the object.
		/// </summary>
		FontMetric?			_metric;

		private static int DPIs
		{
			get
			{
				// The value -1 means the DPI has not been read yet. The screen DC is fetched,
				// queried and released only once, and later reads reuse the cached value.
				if (_Dpis == -1)
				{
					IntPtr hdc = UnsafeNativeMethods.GetDC(IntPtr.Zero);
					_Dpis = UnsafeNativeMethods.GetDeviceCaps(hdc, 88/* LOGPIXELSY */);
					UnsafeNativeMethods.ReleaseDC(IntPtr.Zero, hdc);
				}
				return _Dpis;
			}
		}

		public static Font ControlDefault
		{
			get
			{
				if (_defaultFont == null)
				{
					// Built from Control.DefaultFont on first use; later reads return that same
					// shared instance.
					_defaultFont = FromGdiplusFont(Control.DefaultFont);
				}

				return _defaultFont;
			}
		}

		/// <summary>
		/// Set by FromGdiplusFont from the GDI+ font's unit, and used by ToGdiplusFont to pick the
		/// scale and unit of its result. Fonts made by the other constructors keep Point.
		/// </summary>
		private GraphicsUnit				_graphicsUnit				= GraphicsUnit.Point;
		private static Font					_defaultFont				= null;
		private static int					_Dpis	= -1;
	
		/// <summary>
		/// Copies the LOGFONT of the given font and applies the style; without Bold the weight is
		/// set to normal (400).
		/// </summary>
		public Font(Font font, FontStyle style)
		{
			NativeMethods.LOGFONT	logFont = new NativeMethods.LOGFONT();

			// Starting from the source font's full LOGFONT keeps face, charset, height and the
			// other fields; only the four style fields below change.
			UnsafeNativeMethods.GetObject(font.Handle, Marshal.SizeOf(typeof(NativeMethods.LOGFONT)), ref logFont);

			if ((style & FontStyle.Bold) != 0)
				logFont.lfWeight = 700;
			else
				logFont.lfWeight = 400;

			if ((style & FontStyle.Italic) != 0)
				logFont.lfItalic = 1;
			else
				logFont.lfItalic = 0;

			if ((style & FontStyle.Strikeout) != 0)
				logFont.lfStrikeOut = 1;
			else
				logFont.lfStrikeOut = 0;

			if ((style & FontStyle.Underline) != 0)
				logFont.lfUnderline = 1;
			else
				logFont.lfUnderline = 0;

			IntPtr handle = UnsafeNativeMethods.CreateFontIndirect(ref logFont);

			// A zero handle means GDI could not create the font, so the constructor throws before
			// Handle is assigned.
			if (handle == IntPtr.Zero)
				throw new SystemErrorException();

			// The inherited setter takes ownership of the handle, which is deleted when the object
			// is disposed or the handle is replaced.
			Handle = handle;

			SyncLocalVariable(logFont);
		}


		/// <summary>
		/// Keeps every attribute of the source font and replaces only the height, converting points
		/// to pixels. At 96 DPI, 12 points gives -((12 * 96) / 72) = -16, a character height.
		/// </summary>
		public Font(Font font, float size)
		{
			NativeMethods.LOGFONT	logFont = new NativeMethods.LOGFONT();

			// The product is truncated before the division by 72, so 10.5 points at 96 DPI gives
			// -(1008 / 72) = -14.
			UnsafeNativeMethods.GetObject(font.Handle, Marshal.SizeOf(typeof(NativeMethods.LOGFONT)), ref logFont);

			// Default mapping mode is MM_TEXT which maps one unit to one pixel by default.
			logFont.lfHeight = -((int)(size * DPIs) / 72);

			IntPtr handle = UnsafeNativeMethods.CreateFontIndirect(ref logFont);

			if (handle == IntPtr.Zero)
				throw new SystemErrorException();

			Handle = handle;

			SyncLocalVariable(logFont);
		}

		public Font(string fontName, float size) : this(fontName, size, FontStyle.Regular, 0)
		{
		}

		public Font(string fontName, float size, FontStyle style, byte charSet)
		{
			// GDI+ builds the font from a point size; ToHfont then yields a temporary GDI handle
			// whose LOGFONT is copied into a fresh handle owned by this object.
			System.Drawing.Font			gdiFont = new System.Drawing.Font(fontName, size, style, GraphicsUnit.Point, charSet);
			IntPtr						gdiFontHandle = (gdiFont != null) ? gdiFont.ToHfont() : Control.DefaultFont.ToHfont();

			NativeMethods.LOGFONT		logFont = new NativeMethods.LOGFONT();
			UnsafeNativeMethods.GetObject(gdiFontHandle, Marshal.SizeOf(typeof(NativeMethods.LOGFONT)), ref logFont);

			IntPtr						handle = UnsafeNativeMethods.CreateFontIndirect(ref logFont);

			if (handle == IntPtr.Zero)
				throw new SystemErrorException();

			Handle = handle;

			SyncLocalVariable(logFont);

			// The temporary handle and the GDI+ font are released only after the LOGFONT has been
			// copied and the new handle created.
			UnsafeNativeMethods.DeleteObject(gdiFontHandle);
			gdiFont.Dispose();
		}


		/// <summary>
		/// Clone, FromGdiplusFont and FontBuilder.Create use this constructor; it takes the LOGFONT
		/// exactly as given, with no style or size changes.
		/// </summary>
		internal Font(NativeMethods.LOGFONT logFont)
		{
			IntPtr handle = UnsafeNativeMethods.CreateFontIndirect(ref logFont);

			if (handle == IntPtr.Zero)
				throw new SystemErrorException();

			Handle = handle;

			SyncLocalVariable(logFont);
		}

		public string Name
		{
			get { return _faceName; }
		}

		public FontStyle Style
		{
			get { return _fontStyle; }
		}

		public bool Bold
		{
			get { return (Style & FontStyle.Bold) != 0; }
		}
		
		public bool Italic
		{
			get { return (Style & FontStyle.Italic) != 0; }
		}
		
		public bool Underline
		{
			get { return (Style & FontStyle.Underline) != 0; }
		}

		public bool Strikeout
		{
			get { return (Style & FontStyle.Strikeout) != 0; }
		}

		public byte CharSet
		{
			get { return _charSet; }
		}

		public int Height
		{
			get { return _height; }
		}

		// Return font size in points;
		public float Size
		{
			// Reverses the point-to-pixel conversion: a height of -16 at 96 DPI gives 16 * 72 / 96
			// = 12 points. Because of Math.Abs, a positive height is treated the same way as a
			// negative one.
			get { return ((float)Math.Abs(_height) * 72) / (float)DPIs; }
		}

		public FontMetric Metric
		{
			get
			{
				// Measured once. The font is selected into the shared default device context,
				// GetTextMetrics reads it, and the previous object is selected back so the context
				// is left as it was.
				if (_metric == null)
				{
					NativeMethods.TEXTMETRIC	textMetric = new NativeMethods.TEXTMETRIC();

					IntPtr oldFontHandle = Graphics.Default.DeviceContext.SelectObject(Handle);
					UnsafeNativeMethods.GetTextMetrics(Graphics.Default.DeviceContext.Handle, ref textMetric);
					Graphics.Default.DeviceContext.SelectObject(oldFontHandle);

					FontMetric	font = new FontMetric();
					font.Height				= textMetric.Height;
					font.Ascent				= textMetric.Ascent;
					font.Descent			= textMetric.Descent;
					font.InternalLeading	= textMetric.InternalLeading;
					font.ExternalLeading	= textMetric.ExternalLeading;
					font.AveCharWidth		= textMetric.AveCharWidth;
					font.MaxCharWidth		= textMetric.MaxCharWidth;
					font.Weight				= textMetric.Weight;
					font.Overhang			= textMetric.Overhang;
					font.DigitizedAspectX	= textMetric.DigitizedAspectX;
					font.DigitizedAspectY	= textMetric.DigitizedAspectY;
					font.FirstChar			= textMetric.FirstChar;
					font.LastChar			= textMetric.LastChar;
					font.DefaultChar		= textMetric.DefaultChar;
					font.BreakChar			= textMetric.BreakChar;
					font.Italic				= textMetric.Italic;
					font.Underlined			= textMetric.Underlined;
					font.StruckOut			= textMetric.StruckOut;
					font.PitchAndFamily		= textMetric.PitchAndFamily;
					font.CharSet			= textMetric.CharSet;

					_metric = font;
				}

				return (FontMetric)_metric;
			}
		}

		public override object Clone()
		{
			// Builds an independent handle from the current LOGFONT, so disposing one copy does
			// not delete the other's font.
			NativeMethods.LOGFONT	logFont = new NativeMethods.LOGFONT();
			UnsafeNativeMethods.GetObject(Handle, Marshal.SizeOf(typeof(NativeMethods.LOGFONT)), ref logFont);

			return new Font(logFont);
		}

		/// <summary>
		/// Takes ownership of an existing handle and fills the cached fields from its LOGFONT; a
		/// zero handle throws before anything is stored.
		/// </summary>
		void Initialize(IntPtr hFont)
		{
			if (hFont == IntPtr.Zero)
				throw new SystemErrorException();

			Handle = hFont;

			NativeMethods.LOGFONT	logFont = new NativeMethods.LOGFONT();
			UnsafeNativeMethods.GetObject(Handle, Marshal.SizeOf(typeof(NativeMethods.LOGFONT)), ref logFont);

			_fontStyle = FontStyle.Regular;

			if (logFont.lfItalic != 0)
				_fontStyle |= FontStyle.Italic;

			if (logFont.lfUnderline != 0)
				_fontStyle |= FontStyle.Underline;

			if (logFont.lfStrikeOut != 0)
				_fontStyle |= FontStyle.Strikeout;

			if (logFont.lfWeight == 700)
				_fontStyle |= FontStyle.Bold;

			_faceName = logFont.lfFaceName;
			_charSet = logFont.lfCharSet;
			_height = logFont.lfHeight;
		}

		/// <summary>
		/// Rebuilds the style from Regular, so no earlier flags carry over. Only a weight of
		/// exactly 700 sets Bold; a weight of 600 or 800 reads as not bold.
		/// </summary>
		void SyncLocalVariable(NativeMethods.LOGFONT logFont)
		{
			_fontStyle = FontStyle.Regular;

			if (logFont.lfItalic != 0)
				_fontStyle |= FontStyle.Italic;

			if (logFont.lfUnderline != 0)
				_fontStyle |= FontStyle.Underline;

			if (logFont.lfStrikeOut != 0)
				_fontStyle |= FontStyle.Strikeout;

			if (logFont.lfWeight == 700)
				_fontStyle |= FontStyle.Bold;

			_faceName = logFont.lfFaceName;
			_charSet = logFont.lfCharSet;
			_height = logFont.lfHeight;
		}

		/// <summary>
		/// Fills the caller's LOGFONT from hFont and returns a new handle made from it. The result
		/// is not checked for zero here.
		/// </summary>
		IntPtr CreateFont(IntPtr hFont, ref NativeMethods.LOGFONT logFont)
		{
			UnsafeNativeMethods.GetObject(hFont, Marshal.SizeOf(typeof(NativeMethods.LOGFONT)), ref logFont);
			return UnsafeNativeMethods.CreateFontIndirect(ref logFont);
		}

		public static Font FromGdiplusFont(System.Drawing.Font gdiplusFont)
		{
			// A null argument falls back to Control.DefaultFont, both for the handle and for the
			// recorded unit.
			IntPtr					gdiFontHandle = (gdiplusFont != null) ? gdiplusFont.ToHfont() : Control.DefaultFont.ToHfont();

			NativeMethods.LOGFONT	logFont = new NativeMethods.LOGFONT();
			UnsafeNativeMethods.GetObject(gdiFontHandle, Marshal.SizeOf(typeof(NativeMethods.LOGFONT)), ref logFont);

			// The finally block deletes the temporary ToHfont handle even if the Font constructor
			// throws; the new Font holds its own separate handle.
			try
			{
				Font font = new Font(logFont);
				font._graphicsUnit = (gdiplusFont != null) ? gdiplusFont.Unit : Control.DefaultFont.Unit;

				return font;
			}
			finally
			{
				UnsafeNativeMethods.DeleteObject(gdiFontHandle);
			}
		}

		public static System.Drawing.Font ToGdiplusFont(Font font)
		{
			// Starts from the height in inches (pixels divided by DPI) and scales it into the
			// recorded unit. For Point, a height of -16 at 96 DPI gives 16 / 96 * 72 = 12. Inch
			// has no case, so the inch value is used as it is.
			float			size = (float)Math.Abs(font.Height) / (float)DPIs;

			switch(font._graphicsUnit)
			{
				case GraphicsUnit.Display:
					size *= 75;
					break;
				case GraphicsUnit.Document:
					size *= 300;
					break;
				case GraphicsUnit.Point:
					size *= 72;
					break;
				case GraphicsUnit.Millimeter:
					size *= 25.5483880f;
					break;
				case GraphicsUnit.Pixel:
					size *= 99;
					break;
				case GraphicsUnit.World:
					size *= 99;
					break;
			}

			// Name, Style and CharSet come from the cached fields, so the GDI+ font keeps the face
			// and style this font was created with.
			return new System.Drawing.Font(font.Name, size, font.Style, font._graphicsUnit, font.CharSet);
		}
	}
}
