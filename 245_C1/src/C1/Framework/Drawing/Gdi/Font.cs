namespace C1.Framework.Drawing.Gdi
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;

	/// <summary>
	/// The Gdi Font object.
	/// </summary>
	public sealed class Font : GdiObject
	{
		#region static
		private static Font s_controlDefault = null;
		/// <summary>
		/// -1 marks the value as not yet read; the screen DPI is read once and kept for the life of
		/// the process.
		/// </summary>
		private static int s_logPixelsY = -1;
		#endregion
		#region Public Static Method
		/// <summary>
		/// Gets a <see cref="Font"/> representing the default font.
		/// </summary>
		public static Font ControlDefault
		{
			get
			{
				if (s_controlDefault == null)
				{
					// Created on first use and never disposed, so its handle stays open for the
					// life of the process.
					s_controlDefault = FromGdiplusFont(Control.DefaultFont);
				}
				return s_controlDefault;
			}
		}
		#endregion

		private FontStyle _fontStyle;
		private string _faceName;
		private byte _charSet;
		private int _height;
		private FontMetric? _metric;
		private static int LogPixelsY
		{
			get
			{
				if (s_logPixelsY == -1)
				{
					// Device cap 88 is read from the screen DC (GetDC of zero), which is released
					// right after the read.
					IntPtr screenHDC = UnsafeNativeMethods.GetDC(IntPtr.Zero);

					s_logPixelsY = UnsafeNativeMethods.GetDeviceCaps(screenHDC,
						88);

					UnsafeNativeMethods.ReleaseDC(IntPtr.Zero,
						screenHDC);
				}
				return s_logPixelsY;
			}
		}

		private GraphicsUnit _unit = GraphicsUnit.Point;

		/// <summary>
		/// Initializes a new instance of the <see cref="Font"/> class with the specified
		/// existing font and a specified style.
		/// </summary>
		/// <param name="font">The existing font.</param>
		/// <param name="style">The new style.</param>
		public Font(Font font, FontStyle style)
		{
			LOGFONT logfont = new LOGFONT();
			UnsafeNativeMethods.GetObject(font.Handle,
				Marshal.SizeOf(typeof(LOGFONT)), ref logfont);

			//set fontstyle
			if ((style & FontStyle.Bold) != 0)
				logfont.lfWeight = 700;
			else
				logfont.lfWeight = 400;
			// Italic, strikeout, underline and weight are set or cleared to match style.
			if ((style & FontStyle.Italic) != 0)
				logfont.lfItalic = 1;
			else
				logfont.lfItalic = 0;

			if ((style & FontStyle.Strikeout) != 0)
				logfont.lfStrikeOut = 1;
			else
				logfont.lfStrikeOut = 0;

			if ((style & FontStyle.Underline) != 0)
				logfont.lfUnderline = 1;
			else
				logfont.lfUnderline = 0;

			IntPtr newHandle = UnsafeNativeMethods.CreateFontIndirect(ref logfont);
			if (newHandle == System.IntPtr.Zero)
				throw new SystemErrorException();

			Handle = newHandle;

			this.InitFromLOGFONT(logfont);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Font"/> class from an existing font
		/// with a new size.
		/// </summary>
		/// <param name="font">The existing font.</param>
		/// <param name="size">The new size.</param>
		public Font(Font font, float size)
		{
			LOGFONT logfont = new LOGFONT();
			UnsafeNativeMethods.GetObject(font.Handle,
				Marshal.SizeOf(typeof(LOGFONT)), ref logfont);
			// Converts points to logical height; for example, at 96 DPI size 9 gives -((int)(9 * 96)
			// / 72) = -12. The result is negative, like the heights taken from GDI+
			// fonts.
			logfont.lfHeight = -(((int)(size * LogPixelsY)) / 72);

			IntPtr newHandle = UnsafeNativeMethods.CreateFontIndirect(ref logfont);
			if (newHandle == System.IntPtr.Zero)
				throw new SystemErrorException();

			Handle = newHandle;

			this.InitFromLOGFONT(logfont);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Font"/> class with the specified
		/// size and style and character set.
		/// </summary>
		/// <param name="fontName">String representation of the <see cref="Font.Name"/> for this <see cref="Font"/>.</param>
		/// <param name="size">The em-size of this <see cref="Font"/> measured in points.</param>
		public Font(String fontName, float size)
			: this(fontName, size, FontStyle.Regular, GdiCharSet.ANSI_CHARSET)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Font"/> class with the specified
		/// size and style and character set.
		/// </summary>
		/// <param name="fontName">String representation of the <see cref="Font.Name"/> for this <see cref="Font"/>.</param>
		/// <param name="size">The em-size of this <see cref="Font"/> measured in points.</param>
		/// <param name="style">The <see cref="FontStyle"/> of this <see cref="Font"/>.</param>
		/// <param name="charSet">The <see cref="byte"/> of this <see cref="Font"/>.</param>
		public Font(String fontName, float size, FontStyle style, byte charSet)
		{
			System.Drawing.Font f = new System.Drawing.Font(fontName, size, style, GraphicsUnit.Point, charSet);
			// The handle from ToHfont is a separate GDI font and is deleted once its LOGFONT has
			// been copied.
			IntPtr fh = f == null ? Control.DefaultFont.ToHfont() : f.ToHfont();

			LOGFONT logfont = new LOGFONT();
			UnsafeNativeMethods.GetObject(fh, Marshal.SizeOf(typeof(LOGFONT)), ref logfont);

			//value initialize
			IntPtr newHandle = UnsafeNativeMethods.CreateFontIndirect(ref logfont);
			if (newHandle == System.IntPtr.Zero)
				throw new SystemErrorException();

			Handle = newHandle;

			// Metrics, name and style are taken from the LOGFONT, not from the new handle, so both
			// describe the same font.
			this.InitFromLOGFONT(logfont);

			//free Gdi+ font resource
			UnsafeNativeMethods.DeleteObject(fh);
			f.Dispose();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Font"/> class from an existing 
		/// </summary>
		/// <param name="logfont"></param>
		internal Font(LOGFONT logfont)
		{
			IntPtr newHandle = UnsafeNativeMethods.CreateFontIndirect(ref logfont);
			if (newHandle == System.IntPtr.Zero)
				throw new SystemErrorException();

			Handle = newHandle;

			this.InitFromLOGFONT(logfont);
		}

		/// <summary>
		/// Gets the name of the face for this font.
		/// </summary>
		public string Name
		{
			get { return this._faceName; }
		}

		/// <summary>
		/// Gets the style of this font.
		/// </summary>
		public FontStyle Style
		{
			get { return this._fontStyle; }
		}

		/// <summary>
		/// Gets a value indicating whether this font is bold.
		/// </summary>
		/// <value>
		/// This property returns true if the value of the Style property includes Bold; otherwise, false.
		/// </value>
		/// <see cref="Style"/>
		public bool Bold
		{
			get { return (Style & FontStyle.Bold) != 0; }
		}

		/// <summary>
		/// Gets a value indicating whether this font is italic.
		/// </summary>
		/// <value>
		/// This property returns true if the value of the Style property includes Italic; otherwise, false.
		/// </value>
		/// <see cref="Style"/>
		public bool Italic
		{
			get { return (Style & FontStyle.Italic) != 0; }
		}

		/// <summary>
		/// Gets a value indicating whether this font has the underline style applied.
		/// </summary>
		/// <value>
		/// This property returns true if the value of the Style property includes Underline; otherwise, false.
		/// </value>
		/// <see cref="Style"/>
		public bool Underline
		{
			get { return (Style & FontStyle.Underline) != 0; }
		}

		/// <summary>
		/// Gets a value indicating whether this font has the strikeout (strikethrough) style applied.
		/// </summary>
		/// <value>
		/// This property returns true if the value of the Style property includes Strikeout; otherwise, false.
		/// </value>
		/// <see cref="Style"/>
		public bool Strikeout
		{
			get { return (Style & FontStyle.Strikeout) != 0; }
		}

		/// <summary>
		/// Gets the GDI character set that this <see cref="Font"/> uses.
		/// </summary>
		public byte CharSet
		{
			get { return this._charSet; }
		}

		/// <summary>
		/// Gets the height of this font (negative number)
		/// </summary>
		public int Height
		{
			get { return this._height; }
		}

		/// <summary>
		/// Gets the size of char height of this font. (unit: point)
		/// </summary>
		public float Size
		{
			// Inverse of the point-to-height formula: height -12 at 96 DPI gives 12 * 72 / 96 = 9
			// points.
			get { return (float)((Math.Abs(this._height) * 72) / (float)LogPixelsY); }
		}

		/// <summary>
		/// Gets the <see cref="FontMetric"/> for this font.
		/// </summary>
		public FontMetric Metric
		{
			get
			{
				if (!this._metric.HasValue)
				{
					TextMetrics native_metric = new TextMetrics();

					// The font is selected into the shared default DC only while the metrics are
					// read, and the previous object is put back afterward.
					IntPtr hold = Graphics.Default.DeviceContext.SelectObject(this.Handle);
					UnsafeNativeMethods.GetTextMetrics(Graphics.Default.DeviceContext.Handle, ref native_metric);
					Graphics.Default.DeviceContext.SelectObject(hold);

					FontMetric metric = new FontMetric();
					metric.Height = native_metric.tmHeight;
					metric.Ascent = native_metric.tmAscent;
					metric.Descent = native_metric.tmDescent;
					metric.InternalLeading = native_metric.tmInternalLeading;
					metric.ExternalLeading = native_metric.tmExternalLeading;
					metric.AveCharWidth = native_metric.tmAveCharWidth;
					metric.MaxCharWidth = native_metric.tmMaxCharWidth;
					metric.Weight = native_metric.tmWeight;
					metric.Overhang = native_metric.tmOverhang;
					metric.DigitizedAspectX = native_metric.tmDigitizedAspectX;
					metric.DigitizedAspectY = native_metric.tmDigitizedAspectY;
					metric.FirstChar = native_metric.tmFirstChar;
					metric.LastChar = native_metric.tmLastChar;
					metric.DefaultChar = native_metric.tmDefaultChar;
					metric.BreakChar = native_metric.tmBreakChar;
					metric.Italic = native_metric.tmItalic;
					metric.Underlined = native_metric.tmUnderlined;
					metric.StruckOut = native_metric.tmStruckOut;
					metric.PitchAndFamily = native_metric.tmPitchAndFamily;
					metric.CharSet = native_metric.tmCharSet;

					// Cached on first access; nothing in this class changes the handle afterward,
					// so the cache does not go stale.
					this._metric = metric;
				}

				return this._metric.Value;
			}
		}

		#region Initializing Method
		private void _InitByHandle(IntPtr val)
		{
			if (val == System.IntPtr.Zero)
				throw new SystemErrorException();

			Handle = val;
			LOGFONT logfont = new LOGFONT();
			UnsafeNativeMethods.GetObject(Handle, Marshal.SizeOf(typeof(LOGFONT)),
				ref logfont);

			this._fontStyle = FontStyle.Regular;

			if (logfont.lfItalic != 0)
				this._fontStyle |= FontStyle.Italic;
			if (logfont.lfUnderline != 0)
				this._fontStyle |= FontStyle.Underline;
			if (logfont.lfStrikeOut != 0)
				this._fontStyle |= FontStyle.Strikeout;
			// Only a weight of exactly 700 counts as Bold; 600 or 800 give a style without Bold.
			if (logfont.lfWeight == 700)
				this._fontStyle |= FontStyle.Bold;

			this._faceName = logfont.lfFaceName;
			this._charSet = logfont.lfCharSet;
			this._height = logfont.lfHeight;
		}

		private void InitFromLOGFONT(LOGFONT logfont)
		{
			this._fontStyle = FontStyle.Regular;

			if (logfont.lfItalic != 0)
				this._fontStyle |= FontStyle.Italic;
			if (logfont.lfUnderline != 0)
				this._fontStyle |= FontStyle.Underline;
			if (logfont.lfStrikeOut != 0)
				this._fontStyle |= FontStyle.Strikeout;
			if (logfont.lfWeight == 700)
				this._fontStyle |= FontStyle.Bold;

			this._faceName = logfont.lfFaceName;
			this._charSet = logfont.lfCharSet;
			this._height = logfont.lfHeight;
		}
		#endregion

		/// <summary>
		/// Creates an exact copy of this Font object.
		/// </summary>
		/// <returns>a new cloned font</returns>
		public override object Clone()
		{
			LOGFONT logfont = new LOGFONT();
			UnsafeNativeMethods.GetObject(this.Handle,
				Marshal.SizeOf(typeof(LOGFONT)), ref logfont);

			// The copy gets a new handle from the same LOGFONT, so each instance deletes only its
			// own handle.
			return new Font(logfont);
		}

		IntPtr CreateFontIndirect(IntPtr hfont, ref LOGFONT lf)
		{

			UnsafeNativeMethods.GetObject(hfont, Marshal.SizeOf(typeof(LOGFONT)), ref lf);
			return UnsafeNativeMethods.CreateFontIndirect(ref lf);
		}

		/// <summary>
		/// Creates a <see cref="C1.Framework.Drawing.Gdi.Font"/> instance from a GDI+ font object.
		/// </summary>
		/// <param name="gdiplusFont">GDI+ font object</param>
		/// <returns><see cref="C1.Framework.Drawing.Gdi.Font"/> instance corresponding to the given GDI+ font.</returns>
		public static Font FromGdiplusFont(System.Drawing.Font gdiplusFont)
		{
			IntPtr hfont = gdiplusFont == null ? Control.DefaultFont.ToHfont() : gdiplusFont.ToHfont();
			LOGFONT lf = new LOGFONT();
			UnsafeNativeMethods.GetObject(hfont, Marshal.SizeOf(typeof(LOGFONT)), ref lf);

			try
			{
				// The source unit is kept so ToGdiplusFont can scale to it; a null input falls
				// back to the default control font and its unit.
				return new Font(lf) { _unit = gdiplusFont == null ? Control.DefaultFont.Unit : gdiplusFont.Unit };
			}
			finally
			{
				// The temporary HFONT is deleted even if creating the font throws, because the new
				// Font holds its own handle.
				UnsafeNativeMethods.DeleteObject(hfont);
			}
		}

		/// <summary>
		/// Converts a Font instance to GDI+ font object.
		/// </summary>
		/// <param name="font">Font object to be converted.</param>
		/// <returns>GDI+ object from the given font.</returns>
		public static System.Drawing.Font ToGdiplusFont(Font font)
		{
			// Height over DPI gives the size in inches; each case then multiplies by units per
			// inch for the stored unit, for example 12 / 96 * 72 = 9 points.
			float size = (float)Math.Abs(font.Height) / (float)LogPixelsY;

			// Units with no case keep the size in inches.
			switch (font._unit)
			{
				case GraphicsUnit.Display:
					size *= 75.0f;
					break;
				case GraphicsUnit.Document:
					size *= 300.0f;
					break;
				case GraphicsUnit.Point:
					size *= 72.0f;
					break;
				case GraphicsUnit.Millimeter:
					size *= 25.548388f;
					break;
				case GraphicsUnit.Pixel:
					size *= 99.0f;
					break;
				case GraphicsUnit.World:
					size *= 99.0f;
					break;
			}

			return new System.Drawing.Font(font.Name, size, font.Style, font._unit, font.CharSet);
		}
	}
}
