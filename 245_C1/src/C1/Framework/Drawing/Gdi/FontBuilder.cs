namespace C1.Framework.Drawing.Gdi
{
	using System.Drawing;
	using System.Windows.Forms;
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Provides a mechanism for describing and comparing fonts.
	/// </summary>
	public sealed class FontBuilder
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FontBuilder"/> class.
		/// </summary>
		/// <param name="font">A <see cref="Font"/> instance used for initializing.</param>
		public FontBuilder(Font font)
		{
			LOGFONT lf = new LOGFONT();
			UnsafeNativeMethods.GetObject(
				font.Handle,
				Marshal.SizeOf(typeof(LOGFONT)),
				ref lf);

			this.height = lf.lfHeight;
			this.width = lf.lfWidth;
			this.escapement = lf.lfEscapement;
			this.orientation = lf.lfOrientation;
			this.weight = lf.lfWeight;
			// Only the value 1 is read as set; any other nonzero byte in the flag fields turns
			// into false.
			this.italic = lf.lfItalic == 1;
			this.underline = lf.lfUnderline == 1;
			this.strikeOut = lf.lfStrikeOut == 1;
			this.charSet = lf.lfCharSet;
			this.outPrecision = (FontOutPrecision)lf.lfOutPrecision;
			this.clipPrecision = (FontClipPrecision)lf.lfClipPrecision;
			this.quality = (FontQuality)lf.lfQuality;
			// The low nibble of lfPitchAndFamily holds the pitch and the high nibble the family;
			// Create joins them back with OR.
			this.pitch = (FontPitch)(lf.lfPitchAndFamily & 0x0F);
			this.family = (FontFamily)(lf.lfPitchAndFamily & 0xF0);
			this.faceName = lf.lfFaceName;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FontBuilder"/> class from an existing Gdiplus font.
		/// </summary>
		/// <param name="gdiplusFont">The Gdiplus <see cref="System.Drawing.Font"/>.</param>
		public FontBuilder(System.Drawing.Font gdiplusFont)
		{
			// A null font throws here, so the default-font branch below is never taken in this
			// constructor.
			if (null == gdiplusFont)
				throw new ArgumentNullException();

			IntPtr hfont = gdiplusFont == null ? Control.DefaultFont.ToHfont() : gdiplusFont.ToHfont();

			LOGFONT lf = new LOGFONT();
			UnsafeNativeMethods.GetObject(
				hfont,
				Marshal.SizeOf(typeof(LOGFONT)),
				ref lf);

			// The HFONT is deleted as soon as its LOGFONT has been copied, since the builder keeps
			// only field values.
			UnsafeNativeMethods.DeleteObject(hfont);

			this.height = lf.lfHeight;
			this.width = lf.lfWidth;
			this.escapement = lf.lfEscapement;
			this.orientation = lf.lfOrientation;
			this.weight = lf.lfWeight;
			this.italic = lf.lfItalic == 1;
			this.underline = lf.lfUnderline == 1;
			this.strikeOut = lf.lfStrikeOut == 1;
			this.charSet = lf.lfCharSet;
			this.outPrecision = (FontOutPrecision)lf.lfOutPrecision;
			this.clipPrecision = (FontClipPrecision)lf.lfClipPrecision;
			this.quality = (FontQuality)lf.lfQuality;
			this.pitch = (FontPitch)(lf.lfPitchAndFamily & 0x0F);
			this.family = (FontFamily)(lf.lfPitchAndFamily & 0xF0);
			this.faceName = lf.lfFaceName;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FontBuilder"/> class.
		/// </summary>
		/// <param name="faceName">A string specifying the typeface name of the font.</param>
		/// <param name="family">A <see cref="FontFamily"/> value specifying the family of the font.</param>
		/// <param name="height">The height, in logical units, of the font's character cell or character.</param>
		/// <param name="escapement">The angle, in tenths of degrees, between the escapement vector and the x-axis of the device.</param>
		/// <param name="width">The width, in logical units, of characters in the font.</param>
		/// <param name="weight">The weight of the font in the range 0 through 1000.</param>
		/// <param name="italic">A <see cref="bool"/> value specifying italic if true, otherwise false.</param>
		/// <param name="underline">A <see cref="bool"/> value specifying underline font if true, otherwise false.</param>
		/// <param name="strikeOut">A <see cref="bool"/> value specifying strikeout font if true, otherwise false.</param>
		/// <param name="orientation">The angle, in tenths of a degree, between each character's base line and the x-axis of the device.</param>
		/// <param name="charSet">A <see cref="byte"/> value specifying the character set, see <see cref="GdiCharSet"/> for values.</param>
		/// <param name="outPrecision">A <see cref="FontOutPrecision"/> value specifying the output precision.</param>
		/// <param name="clipPrecision">A <see cref="FontClipPrecision"/> value specifying the clipping precision.</param>
		/// <param name="quality">A <see cref="FontQuality"/> value specifying the quality.</param>
		/// <param name="pitch">The pitch and family of the font.</param>
		public FontBuilder(
			string faceName, FontFamily family,
			int height, int escapement, int width,
			int weight, bool italic, bool underline, bool strikeOut,
			int orientation,
			byte charSet,
			FontOutPrecision outPrecision, FontClipPrecision clipPrecision,
			FontQuality quality, FontPitch pitch
			)
		{
			// Width, charset, precisions and quality are taken as given, with no range check; GDI
			// handles the values when a font is created.
			this.height = height;
			this.width = width;
			this.escapement = escapement;
			this.orientation = orientation;
			this.weight = weight;
			this.italic = italic;
			this.underline = underline;
			this.strikeOut = strikeOut;
			this.charSet = charSet;
			this.outPrecision = outPrecision;
			this.clipPrecision = clipPrecision;
			this.quality = quality;
			this.pitch = pitch;
			this.family = family;
			this.faceName = faceName;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FontBuilder"/> class.
		/// </summary>
		/// <param name="faceName">A string specifying the typeface name of the font.</param>
		/// <param name="height">The height, in logical units, of the font's character cell or character.</param>
		public FontBuilder(string faceName, int height)
			: this(faceName, FontFamily.FF_DONTCARE, height)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="FontBuilder"/> class.
		/// </summary>
		/// <param name="faceName">A string specifying the typeface name of the font.</param>
		/// <param name="family">A <see cref="FontFamily"/> value specifying the family of the font.</param>
		/// <param name="height">The height, in logical units, of the font's character cell or character.</param>
		public FontBuilder(string faceName, FontFamily family, int height)
		{
			// Fields not passed keep their declared defaults: weight 0, charset 1, Default
			// precision, quality and pitch.
			this.faceName = faceName;
			this.family = family;
			this.height = height;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FontBuilder"/> class.
		/// </summary>
		/// <param name="faceName">A string specifying the typeface name of the font.</param>
		/// <param name="family">A <see cref="FontFamily"/> value specifying the family of the font.</param>
		/// <param name="height">The height, in logical units, of the font's character cell or character.</param>
		/// <param name="fontStyle">A <see cref="FontStyle"/> value specifying the style of the font.</param>
		public FontBuilder(string faceName, FontFamily family, int height, FontStyle fontStyle)
			: this(faceName, family, height, 0, fontStyle, 0, FontPitch.Default)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="FontBuilder"/> class.
		/// </summary>
		/// <param name="faceName">A string specifying the typeface name of the font.</param>
		/// <param name="family">A <see cref="FontFamily"/> value specifying the family of the font.</param>
		/// <param name="height">The height, in logical units, of the font's character cell or character.</param>
		/// <param name="escapement">The angle, in tenths of degrees, between the escapement vector and the x-axis of the device.</param>
		/// <param name="fontStyle">A <see cref="FontStyle"/> value specifying the style of the font.</param>
		public FontBuilder(string faceName, FontFamily family, int height, int escapement, FontStyle fontStyle)
			: this(faceName, family, height, escapement, fontStyle, 0, FontPitch.Default)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="FontBuilder"/> class.
		/// </summary>
		/// <param name="faceName">A string specifying the typeface name of the font.</param>
		/// <param name="family">A <see cref="FontFamily"/> value specifying the family of the font.</param>
		/// <param name="height">The height, in logical units, of the font's character cell or character.</param>
		/// <param name="fontStyle">A <see cref="FontStyle"/> value specifying the style of the font.</param>
		/// <param name="orientation">The angle, in tenths of a degree, between each character's base line and the x-axis of the device.</param>
		public FontBuilder(string faceName, FontFamily family, int height, FontStyle fontStyle, int orientation)
			: this(faceName, family, height, 0, fontStyle, orientation, FontPitch.Default)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="FontBuilder"/> class.
		/// </summary>
		/// <param name="faceName">A string specifying the typeface name of the font.</param>
		/// <param name="family">A <see cref="FontFamily"/> value specifying the family of the font.</param>
		/// <param name="height">The height, in logical units, of the font's character cell or character.</param>
		/// <param name="fontStyle">A <see cref="FontStyle"/> value specifying the style of the font.</param>
		/// <param name="orientation">The angle, in tenths of a degree, between each character's base line and the x-axis of the device.</param>
		/// <param name="escapement">The angle, in tenths of degrees, between the escapement vector and the x-axis of the device.</param>
		public FontBuilder(string faceName, FontFamily family, int height, int escapement, FontStyle fontStyle, int orientation)
			: this(faceName, family, height, escapement, fontStyle, orientation, FontPitch.Default)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="FontBuilder"/> class.
		/// </summary>
		/// <param name="faceName">A string specifying the typeface name of the font.</param>
		/// <param name="family">A <see cref="FontFamily"/> value specifying the family of the font.</param>
		/// <param name="height">The height, in logical units, of the font's character cell or character.</param>
		/// <param name="escapement">The angle, in tenths of degrees, between the escapement vector and the x-axis of the device.</param>
		/// <param name="fontStyle">A <see cref="FontStyle"/> value specifying the style of the font.</param>
		/// <param name="orientation">The angle, in tenths of a degree, between each character's base line and the x-axis of the device.</param>
		/// <param name="pitch">A <see cref="FontPitch"/> value specifying the pitch of the font.</param>
		public FontBuilder(string faceName, FontFamily family, int height, int escapement, FontStyle fontStyle, int orientation, FontPitch pitch)
		{
			// The charset keeps its field default here.
			this.height = height;
			this.faceName = faceName;
			this.family = family;

			// Bold sets weight 700; without Bold, weight stays 0.
			if ((fontStyle & FontStyle.Bold) == FontStyle.Bold)
				this.weight = 700;

			if ((fontStyle & FontStyle.Italic) == FontStyle.Italic)
				this.italic = true;

			if ((fontStyle & FontStyle.Strikeout) == FontStyle.Strikeout)
				this.strikeOut = true;

			if ((fontStyle & FontStyle.Underline) == FontStyle.Underline)
				this.underline = true;

			this.escapement = escapement;
			this.orientation = orientation;
			this.pitch = pitch;
		}

		private int height = 0;
		private int width = 0;
		private int escapement = 0;
		private int orientation = 0;
		private int weight = 0;
		private bool italic = false;
		private bool underline = false;
		private bool strikeOut = false;
		/// <summary>
		/// The default charset is 1, not 0, so builders made without a charset argument get charset
		/// 1.
		/// </summary>
		private byte charSet = 1;
		private FontOutPrecision outPrecision = FontOutPrecision.Default;
		private FontClipPrecision clipPrecision = FontClipPrecision.Default;
		private FontQuality quality = FontQuality.Default;
		private FontPitch pitch = FontPitch.Default;
		private FontFamily family = FontFamily.FF_DONTCARE;
		/// <summary>
		/// An empty face name goes into LOGFONT as is and lets GDI choose the face.
		/// </summary>
		private string faceName = string.Empty;

		/// <summary>
		/// Gets and sets the font height.
		/// </summary>
		public int Height
		{
			get { return this.height; }
			set { this.height = value; }
		}

		/// <summary>
		/// Gets and sets the font width.
		/// </summary>
		public int Width
		{
			get { return this.width; }
			set { this.width = value; }
		}

		/// <summary>
		/// Gets and sets the font escapement.
		/// </summary>
		public int Escapement
		{
			get { return this.escapement; }
			set { this.escapement = value; }
		}

		/// <summary>
		/// Gets and sets the font orientation.
		/// </summary>
		public int Orientation
		{
			get { return this.orientation; }
			set { this.orientation = value; }
		}

		/// <summary>
		/// Gets and sets the font weight.
		/// </summary>
		public int Weight
		{
			get { return this.weight; }
			set { this.weight = value; }
		}

		/// <summary>
		/// Gets and sets the italic flag.
		/// </summary>
		public bool Italic
		{
			get { return this.italic; }
			set { this.italic = value; }
		}

		/// <summary>
		/// Gets and sets the underline flag.
		/// </summary>
		public bool Underline
		{
			get { return this.underline; }
			set { this.underline = value; }
		}

		/// <summary>
		/// Gets and sets the strikeout flag.
		/// </summary>
		public bool StrikeOut
		{
			get { return this.strikeOut; }
			set { this.strikeOut = value; }
		}

		/// <summary>
		/// Gets and sets the character set.
		/// </summary>
		public byte CharSet
		{
			get { return this.charSet; }
			set { this.charSet = value; }
		}

		/// <summary>
		/// Gets and sets the output precision.
		/// </summary>
		public FontOutPrecision OutPrecision
		{
			get { return this.outPrecision; }
			set { this.outPrecision = value; }
		}

		/// <summary>
		/// Gets and sets the clip precision.
		/// </summary>
		public FontClipPrecision ClipPrecision
		{
			get { return this.clipPrecision; }
			set { this.clipPrecision = value; }
		}

		/// <summary>
		/// Gets and sets the font quality.
		/// </summary>
		public FontQuality Quality
		{
			get { return this.quality; }
			set { this.quality = value; }
		}

		/// <summary>
		/// Gets and sets the font pitch.
		/// </summary>
		public FontPitch Pitch
		{
			get { return this.pitch; }
			set { this.pitch = value; }
		}

		/// <summary>
		/// Gets and sets the font family.
		/// </summary>
		public FontFamily Family
		{
			get { return this.family; }
			set { this.family = value; }
		}

		/// <summary>
		/// Gets and sets the font face name.
		/// </summary>
		public string FaceName
		{
			get { return this.faceName; }
			set { this.faceName = value; }
		}

		/// <summary>
		/// Create a new <see cref="FontBuilder"/> instance.
		/// </summary>
		/// <returns>A new <see cref="FontBuilder"/> instance.</returns>
		public FontBuilder Clone()
		{
			// All fields are copied by value into a new builder, so changes to the clone do not
			// affect this one.
			return new FontBuilder(faceName, family,
				this.height, this.escapement, this.width,
				this.weight, this.italic, this.underline, this.strikeOut,
				this.orientation,
				this.charSet,
				this.outPrecision, this.clipPrecision,
				this.quality, this.pitch);
		}

		/// <summary>
		/// Creates a Gdi font with properties of the current <see cref="FontBuilder"/> instance.
		/// </summary>
		/// <returns>A new <see cref="Font"/> instance.</returns>
		public Font Create()
		{
			LOGFONT lf = new LOGFONT();
			lf.lfHeight = this.height;
			lf.lfWidth = this.width;
			lf.lfEscapement = this.escapement;
			lf.lfOrientation = this.orientation;
			lf.lfWeight = this.weight;
			lf.lfItalic = (byte)(italic ? 1 : 0);
			lf.lfUnderline = (byte)(underline ? 1 : 0);
			lf.lfStrikeOut = (byte)(strikeOut ? 1 : 0);
			lf.lfCharSet = this.charSet;
			lf.lfOutPrecision = (byte)outPrecision;
			lf.lfClipPrecision = (byte)clipPrecision;
			lf.lfQuality = (byte)quality;
			// Pitch and family share one byte: the pitch in the low bits, the family in the high
			// bits.
			lf.lfPitchAndFamily = (byte)((byte)pitch | (byte)family);
			lf.lfFaceName = faceName;

			// The LOGFONT is copied into a new font handle, and that Font owns it.
			return new Font(lf);
		}

		/// <summary>
		/// Creates a GDI+ font with properties of the current <see cref="FontBuilder"/> instance.
		/// </summary>
		/// <returns>A new <see cref="System.Drawing.Font"/> instance.</returns>
		[Obsolete("This is method is not suggested to used\nInstead, you can create a Gdi.Font first, then call Font.ToGdiplusFont()")]
		public System.Drawing.Font CreateGdiplusFont()
		{
			LOGFONT lf = new LOGFONT();
			lf.lfHeight = this.height;
			lf.lfWidth = this.width;
			lf.lfEscapement = this.escapement;
			lf.lfOrientation = this.orientation;
			lf.lfWeight = this.weight;
			lf.lfItalic = (byte)(italic ? 1 : 0);
			lf.lfUnderline = (byte)(underline ? 1 : 0);
			lf.lfStrikeOut = (byte)(strikeOut ? 1 : 0);
			lf.lfCharSet = this.charSet;
			lf.lfOutPrecision = (byte)outPrecision;
			lf.lfClipPrecision = (byte)clipPrecision;
			lf.lfQuality = (byte)quality;
			lf.lfPitchAndFamily = (byte)((byte)pitch | (byte)family);
			lf.lfFaceName = faceName;

			// GDI+ copies the font data in FromHfont, so the temporary HFONT can be deleted right
			// after.
			IntPtr hfont = UnsafeNativeMethods.CreateFontIndirect(ref lf);
			System.Drawing.Font font = System.Drawing.Font.FromHfont(hfont);
			UnsafeNativeMethods.DeleteObject(hfont);

			return font;
		}

		/// <summary>
		/// Zoom the font with a zoom factor.
		/// </summary>
		/// <param name="font">Font instance.</param>
		/// <param name="zoomFactor">Zoom facter.</param>
		/// <returns>A new zoomed <see cref="Font"/> instance.</returns>
		/// <remarks>
		/// <para>
		/// This method computes a new font with zoomed size with the original font attributes.
		/// </para>
		/// </remarks>
		public static Font Zoom(Font font, float zoomFactor)
		{
			//the fractional part of a font size must be truncated.
			//if not, the character code position computed by MeasureCharacterRanges
			//may have errors and make the text to be rendered incorrect.
			float size = (int)(font.Size * zoomFactor);
			// The truncated point size goes through the Font(Font, float) constructor, which turns
			// it into a positive logical height at screen DPI. For example, 9 points at zoom 1.5
			// gives 13.5, truncated to 13.
			return new Font(font, size);
		}

		/// <summary>
		/// Returns a new font instance with bold font style.
		/// </summary>
		/// <param name="font">Font instance.</param>
		/// <returns>A new <see cref="Font"/> instance with bold font style.</returns>
		public static Font Bold(Font font)
		{
			// A font that is already bold gets a copy with its own handle, so the caller can
			// dispose the result either way.
			if (font.Bold)
				return (Font)font.Clone();
			else
				return new Font(font, FontStyle.Bold);
		}

		internal static FontBuilder FromLogFont(LOGFONT lf)
		{
			// Follows the same decoding as the LOGFONT constructors: flags count only when equal
			// to 1, and the pitch and family nibbles are split.
			return
				new FontBuilder(
					lf.lfFaceName, (FontFamily)(lf.lfPitchAndFamily & 0xF0),
					lf.lfHeight, lf.lfEscapement, lf.lfWidth,
					lf.lfWeight,
					lf.lfItalic == 1, lf.lfUnderline == 1, lf.lfStrikeOut == 1,
					lf.lfOrientation,
					lf.lfCharSet, (FontOutPrecision)lf.lfOutPrecision, (FontClipPrecision)lf.lfClipPrecision,
					(FontQuality)lf.lfQuality, (FontPitch)(lf.lfPitchAndFamily & 0x0F));
		}

		internal static LOGFONT ToLogFont(FontBuilder fb)
		{
			LOGFONT lf = new LOGFONT();
			// The face name is assigned twice; the second assignment below gives the same value.
			lf.lfFaceName = fb.faceName;
			lf.lfHeight = fb.height;
			lf.lfWidth = fb.width;
			lf.lfEscapement = fb.escapement;
			lf.lfOrientation = fb.orientation;
			lf.lfWeight = fb.weight;
			lf.lfItalic = (byte)(fb.italic ? 1 : 0);
			lf.lfUnderline = (byte)(fb.underline ? 1 : 0);
			lf.lfStrikeOut = (byte)(fb.strikeOut ? 1 : 0);
			lf.lfCharSet = fb.charSet;
			lf.lfOutPrecision = (byte)fb.outPrecision;
			lf.lfClipPrecision = (byte)fb.clipPrecision;
			lf.lfQuality = (byte)fb.quality;
			lf.lfPitchAndFamily = (byte)((byte)fb.pitch | (byte)fb.family);
			lf.lfFaceName = fb.faceName;

			return lf;
		}
	}
}
