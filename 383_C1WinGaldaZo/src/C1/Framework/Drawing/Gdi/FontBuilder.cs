/*
 * Holds every LOGFONT field as an editable managed value, so a GDI font can be described, adjusted
 * and then created. Values come from an existing Gdi.Font handle, a System.Drawing font, a full
 * explicit list, or shorter constructors that leave the remaining fields at their defaults.
 * Properties change the values freely, and Create packs them back into a LOGFONT to build a new
 * Font. Pitch and family share one LOGFONT byte: reading splits it into its low and high four
 * bits, and writing ORs the two back together. Static helpers zoom or embolden a Font and convert
 * between a builder and a LOGFONT.
 */
using System;
using C1.Framework.Platform;

namespace C1.Framework.Drawing.Gdi
{
	public sealed class FontBuilder
	{
		/// <summary>
		/// _charSet starts at 1 and _faceName at an empty string. Constructors that don't assign
		/// them, such as FontBuilder(string, int) and the style-based overloads, keep these initial
		/// values.
		/// </summary>
		byte				_charSet = 1;
		string				_faceName = string.Empty;
		int					_height;
		int					_width;
		int					_escapement;
		int					_orientation;
		/// <summary>
		/// Stays zero unless set; the style-based constructors write 700 only for Bold and
		/// otherwise leave it at 0.
		/// </summary>
		int					_weight;
		bool				_italic;
		bool				_underline;
		bool				_strikeOut;
		FontOutPrecision	_outPrecision;
		FontClipPrecision	_clipPrecision;
		FontQuality			_quality;
		FontPitch			_pitch;
		FontFamily			_family;

		public FontBuilder(Font font)
		{
			NativeMethods.LOGFONT	logFont = new NativeMethods.LOGFONT();
			// Copies every field of the font's current LOGFONT, so calling Create on an unchanged
			// builder describes the same font.
			UnsafeNativeMethods.GetObject(font.Handle, System.Runtime.InteropServices.Marshal.SizeOf(typeof(NativeMethods.LOGFONT)), ref logFont);

			_height				= logFont.lfHeight;
			_width				= logFont.lfWidth;
			_escapement			= logFont.lfEscapement;
			_orientation		= logFont.lfOrientation;
			_weight				= logFont.lfWeight;
			// Only a byte of exactly 1 counts as set; any other non-zero value reads as false.
			_italic				= (logFont.lfItalic == 1) ? true : false;
			_underline			= (logFont.lfUnderline == 1) ? true : false;
			_strikeOut			= (logFont.lfStrikeOut == 1) ? true : false;
			_charSet			= logFont.lfCharSet;
			_outPrecision		= (FontOutPrecision)logFont.lfOutPrecision;
			_clipPrecision		= (FontClipPrecision)logFont.lfClipPrecision;
			_quality			= (FontQuality)logFont.lfQuality;
			// The low four bits hold pitch and the high four bits hold family; for example, a byte
			// of 0x22 gives pitch 0x02 and family 0x20.
			_pitch				= (FontPitch)(byte)(logFont.lfPitchAndFamily & 0x0F);
			_family				= (FontFamily)(byte)(logFont.lfPitchAndFamily & 0xF0);
			_faceName			= logFont.lfFaceName;
		}

		public FontBuilder(System.Drawing.Font gdiplusFont)
		{
			// A null font is rejected before any handle is created.
			if (gdiplusFont == null)
				throw new ArgumentNullException();

			IntPtr					gdiFontHandle = (gdiplusFont != null) ? gdiplusFont.ToHfont() : System.Windows.Forms.Control.DefaultFont.ToHfont();

			NativeMethods.LOGFONT	logFont = new NativeMethods.LOGFONT();
			UnsafeNativeMethods.GetObject(gdiFontHandle, System.Runtime.InteropServices.Marshal.SizeOf(typeof(NativeMethods.LOGFONT)), ref logFont);

			// The temporary ToHfont handle is deleted right after its LOGFONT is copied, so the
			// builder keeps only managed values and owns no GDI handle.
			UnsafeNativeMethods.DeleteObject(gdiFontHandle);

			_height				= logFont.lfHeight;
			_width				= logFont.lfWidth;
			_escapement			= logFont.lfEscapement;
			_orientation		= logFont.lfOrientation;
			_weight				= logFont.lfWeight;
			_italic				= (logFont.lfItalic == 1) ? true : false;
			_underline			= (logFont.lfUnderline == 1) ? true : false;
			_strikeOut			= (logFont.lfStrikeOut == 1) ? true : false;
			_charSet			= logFont.lfCharSet;
			_outPrecision		= (FontOutPrecision)logFont.lfOutPrecision;
			_clipPrecision		= (FontClipPrecision)logFont.lfClipPrecision;
			_quality			= (FontQuality)logFont.lfQuality;
			_pitch				= (FontPitch)(byte)(logFont.lfPitchAndFamily & 0x0F);
			_family				= (FontFamily)(byte)(logFont.lfPitchAndFamily & 0xF0);
			_faceName			= logFont.lfFaceName;
		}

		/// <summary>
		/// Takes every LOGFONT field explicitly and is used by Clone and FromNative. Its parameter
		/// order puts escapement before width, which differs from LOGFONT's field order.
		/// </summary>
		public FontBuilder(string faceName, FontFamily family, int height, int escapement, int width, 
			int weight, bool italic, bool underline, bool strikeOut, int orientation, byte charSet, 
			FontOutPrecision outPrecision, FontClipPrecision clipPrecision, FontQuality quality, FontPitch pitch)
		{
			_height				= height;
			_width				= width;
			_escapement			= escapement;
			_orientation		= orientation;
			_weight				= weight;
			_italic				= italic;
			_underline			= underline;
			_strikeOut			= strikeOut;
			_charSet			= charSet;
			_outPrecision		= outPrecision;
			_clipPrecision		= clipPrecision;
			_quality			= quality;
			_pitch				= pitch;
			_family				= family;
			_faceName			= faceName;
		}

		public FontBuilder(string faceName, int height) : this(faceName, FontFamily.DontCare, height)
		{
		}

		/// <summary>
		/// Sets only face, family and height. Width, escapement, orientation and weight stay 0, the
		/// style flags stay false and charset stays 1.
		/// </summary>
		public FontBuilder(string faceName, FontFamily family, int height)
		{
			_faceName	= faceName;
			_family		= family;
			_height		= height;
		}

		/// <summary>
		/// These overloads all route to the seven-argument constructor, supplying 0 for a missing
		/// escapement or orientation and FontPitch.Default for pitch.
		/// </summary>
		public FontBuilder(string faceName, FontFamily family, int height, System.Drawing.FontStyle fontStyle) : 
			this(faceName, family, height, 0, fontStyle, 0, FontPitch.Default)
		{
		}

		public FontBuilder(string faceName, FontFamily family, int height, int escapement, System.Drawing.FontStyle fontStyle) : 
			this(faceName, family, height, escapement, fontStyle, 0, FontPitch.Default)
		{
		}

		public FontBuilder(string faceName, FontFamily family, int height, System.Drawing.FontStyle fontStyle, int orientation) : 
			this(faceName, family, height, 0, fontStyle, orientation, FontPitch.Default)
		{
		}

		public FontBuilder(string faceName, FontFamily family, int height, int escapement, 
			System.Drawing.FontStyle fontStyle, int orientation) : 
			this(faceName, family, height, escapement, fontStyle, orientation, FontPitch.Default)
		{
		}
			
		/// <summary>
		/// Each style flag is tested separately, so a combined style sets several fields; for
		/// example, Bold | Italic sets weight 700 and italic, while a style without Bold leaves
		/// weight at 0. Charset, width, precision and quality are not set here.
		/// </summary>
		public FontBuilder(string faceName, FontFamily family, int height, int escapement,
			System.Drawing.FontStyle fontStyle, int orientation, FontPitch pitch)
		{
			_height		= height;
			_faceName	= faceName;
			_family		= family;

			if ((fontStyle & System.Drawing.FontStyle.Bold) == System.Drawing.FontStyle.Bold)
				_weight = 700;

			if ((fontStyle & System.Drawing.FontStyle.Italic) == System.Drawing.FontStyle.Italic)
				_italic = true;

			if ((fontStyle & System.Drawing.FontStyle.Strikeout) == System.Drawing.FontStyle.Strikeout)
				_strikeOut = true;

			if ((fontStyle & System.Drawing.FontStyle.Underline) == System.Drawing.FontStyle.Underline)
				_underline = true;

			_escapement	= escapement;
			_orientation= orientation;
			_pitch		= pitch;
	
		}

		public int Height
		{
			get { return _height; }
			set { _height = value; }
		}

		public int Width
		{
			get { return _width; }
			set { _width = value; }
		}

		public int Escapement
		{
			get { return _escapement; }
			set { _escapement = value; }
		}

		public int Orientation
		{
			get { return _orientation; }
			set { _orientation = value; }
		}

		public int Weight
		{
			get { return _weight; }
			set { _weight = value; }
		}

		public bool Italic
		{
			get { return _italic; }
			set { _italic = value; }
		}

		public bool Underline
		{
			get { return _underline; }
			set { _underline = value; }
		}

		public bool StrikeOut
		{
			get { return _strikeOut; }
			set { _strikeOut = value; }
		}

		public byte CharSet
		{
			get { return _charSet; }
			set { _charSet = value; }
		}

		public FontOutPrecision OutPrecision
		{
			get { return _outPrecision; }
			set { _outPrecision = value; }
		}

		public FontClipPrecision ClipPrecision
		{
			get { return _clipPrecision; }
			set { _clipPrecision = value; }
		}

		public FontQuality Quality
		{
			get { return _quality; }
			set { _quality = value; }
		}

		public FontPitch Pitch
		{
			get { return _pitch; }
			set { _pitch = value; }
		}

		public FontFamily Family
		{
			get { return _family; }
			set { _family = value; }
		}

		public string FaceName
		{
			get { return _faceName; }
			set { _faceName = value; }
		}

		/// <summary>
		/// Arguments follow the full constructor's order, with escapement before width, so each
		/// value lands in the same field of the copy.
		/// </summary>
		public FontBuilder Clone()
		{
			FontBuilder clone	= new FontBuilder(_faceName, _family, _height, _escapement, 
				_width, _weight, _italic, _underline, _strikeOut, _orientation, 
				_charSet, _outPrecision, _clipPrecision, _quality, _pitch);
			
			return clone;
		}

		/// <summary>
		/// Each call makes a new Font with its own GDI handle. The builder itself is unchanged and
		/// can go on creating further fonts. Pitch and family are ORed back into one byte,
		/// reversing the split done on read.
		/// </summary>
		public Font Create()
		{
			NativeMethods.LOGFONT	logFont = new NativeMethods.LOGFONT();
			logFont.lfHeight		= _height;
			logFont.lfWidth			= _width;
			logFont.lfEscapement	= _escapement;
			logFont.lfOrientation	= _orientation;
			logFont.lfWeight		= _weight;
			logFont.lfItalic		= (byte)((_italic == true) ? 1 : 0);
			logFont.lfUnderline		= (byte)((_underline == true) ? 1 : 0);
			logFont.lfStrikeOut		= (byte)((_strikeOut == true) ? 1 : 0);
			logFont.lfCharSet		= _charSet;
			logFont.lfOutPrecision	= (byte)_outPrecision;
			logFont.lfClipPrecision	= (byte)_clipPrecision;
			logFont.lfQuality		= (byte)_quality;
			logFont.lfPitchAndFamily= (byte)((byte)_pitch | (byte)_family);
			logFont.lfFaceName		= _faceName;

			return new Font(logFont);
		}

		/// <summary>
		/// Builds the same LOGFONT as Create and makes a temporary GDI handle from it. GDI+ then
		/// builds a font from that handle, the handle is deleted, and only the GDI+ font is
		/// returned.
		/// </summary>
		[Obsolete("This is method is not suggested to used\nInstead, you can create a Gdi.Font first, then call Font.ToGdiplusFont()")]
		public System.Drawing.Font CreateGdiplusFont()
		{
			NativeMethods.LOGFONT	logFont = new NativeMethods.LOGFONT();
			logFont.lfHeight		= _height;
			logFont.lfWidth			= _width;
			logFont.lfEscapement	= _escapement;
			logFont.lfOrientation	= _orientation;
			logFont.lfWeight		= _weight;
			logFont.lfItalic		= (byte)((_italic == true) ? 1 : 0);
			logFont.lfUnderline		= (byte)((_underline == true) ? 1 : 0);
			logFont.lfStrikeOut		= (byte)((_strikeOut == true) ? 1 : 0);
			logFont.lfCharSet		= _charSet;
			logFont.lfOutPrecision	= (byte)_outPrecision;
			logFont.lfClipPrecision	= (byte)_clipPrecision;
			logFont.lfQuality		= (byte)_quality;
			logFont.lfPitchAndFamily= (byte)((byte)_pitch | (byte)_family);
			logFont.lfFaceName		= _faceName;

			IntPtr	gdiFontHandle	= UnsafeNativeMethods.CreateFontIndirect(ref logFont);
			System.Drawing.Font	gdiplusFont = System.Drawing.Font.FromHfont(gdiFontHandle);

			UnsafeNativeMethods.DeleteObject(gdiFontHandle);

			return gdiplusFont;
		}


		public static Font Zoom(Font font, float zoomFactor)
		{
			// The point size is scaled and truncated to whole points before the point-based
			// constructor converts it back to pixels. For example, 12 points zoomed by 1.3 gives
			// (int)15.6 = 15 points, which is height -20 at 96 DPI.
			return new Font(font, (int)(font.Size * zoomFactor));
		}
		
		public static Font Bold(Font font)
		{
			// A font that is already bold is cloned rather than returned, so the caller always
			// gets a new Font with its own handle to dispose.
			if (font.Bold)
				return (Font)font.Clone();

			// The style holds only Bold, so the copy also clears italic, underline and strikeout
			// even when the source had them.
			return new Font(font, System.Drawing.FontStyle.Bold);
		}

		internal static FontBuilder FromNative(NativeMethods.LOGFONT logFont)
		{
			// Uses the same field mapping as the Font-based constructor: the pitch-and-family byte
			// is split, and only a value of 1 sets a style flag.
			FontBuilder	fontBuilder = new FontBuilder(
				logFont.lfFaceName,
				(FontFamily)(byte)(logFont.lfPitchAndFamily & 0xF0),
				logFont.lfHeight,
				logFont.lfEscapement,
				logFont.lfWidth,
				logFont.lfWeight,
				(logFont.lfItalic == 1) ? true : false,
				(logFont.lfUnderline == 1) ? true : false,
				(logFont.lfStrikeOut == 1) ? true : false,
				logFont.lfOrientation,
				logFont.lfCharSet,
				(FontOutPrecision)logFont.lfOutPrecision,
				(FontClipPrecision)logFont.lfClipPrecision,
				(FontQuality)logFont.lfQuality,
				(FontPitch)(byte)(logFont.lfPitchAndFamily & 0x0F));

			return fontBuilder;
		}

		internal static NativeMethods.LOGFONT ToNative(FontBuilder fontBuilder)
		{
			// Inverse of FromNative: FromNative(ToNative(b)) gives a builder with the same values
			// as b, because style bytes are written as 0 or 1, provided pitch fits the low four
			// bits and family the high four.
			NativeMethods.LOGFONT	logFont = new NativeMethods.LOGFONT();
			logFont.lfFaceName		= fontBuilder._faceName;
			logFont.lfHeight		= fontBuilder._height;
			logFont.lfWidth			= fontBuilder._width;
			logFont.lfEscapement	= fontBuilder._escapement;
			logFont.lfOrientation	= fontBuilder._orientation;
			logFont.lfWeight		= fontBuilder._weight;
			logFont.lfItalic		= (byte)((fontBuilder._italic == true) ? 1 : 0);
			logFont.lfUnderline		= (byte)((fontBuilder._underline == true) ? 1 : 0);
			logFont.lfStrikeOut		= (byte)((fontBuilder._strikeOut == true) ? 1 : 0);
			logFont.lfCharSet		= fontBuilder._charSet;
			logFont.lfOutPrecision	= (byte)fontBuilder._outPrecision;
			logFont.lfClipPrecision	= (byte)fontBuilder._clipPrecision;
			logFont.lfQuality		= (byte)fontBuilder._quality;
			logFont.lfPitchAndFamily= (byte)((byte)fontBuilder._pitch | (byte)fontBuilder._family);
			logFont.lfFaceName		= fontBuilder._faceName;

			return logFont;
		}
	}
}
