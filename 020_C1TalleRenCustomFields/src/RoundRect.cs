/*
 * Defines five report fields. Each one draws its shape or text into an off-screen image and
 * returns that image from GetRenderContent: a rounded rectangle with a radius per corner, text
 * stretched horizontally by a factor, text with extra space between characters, text spread evenly
 * across the field width, and text scaled to fit the width. Each class chooses a bitmap canvas at
 * BitmapDpi or a metafile canvas as ImageType selects. It draws with that canvas's Graphics,
 * releases the Graphics and hands back the image through the img reference. Brushes and
 * StringFormat objects are kept in fields and reused across renders. Every property setter calls
 * OnPropertyChanged after storing its value.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.TalleRen.CustomFields
{
	/// <summary>
	/// Draws a filled, outlined rounded rectangle with text on top. The shape uses the class's own
	/// RR colour, style and width properties rather than the field's border and background.
	/// </summary>
	[Description("角丸四角形")]
	public class RoundRect : Field
	{
		/// <summary>
		/// Bitmap selects a BitmapGraphics canvas at _bitmapDpi; any other value gives a
		/// MetafileGraphics canvas.
		/// </summary>
		private ImageTypeEnum _imageType;
		private float _bitmapDpi;
		/// <summary>
		/// Fill brush for RRBackColor. It is null when that colour is Transparent, and then no fill
		/// is drawn.
		/// </summary>
		private SolidBrush _br;
		/// <summary>
		/// Outline pen. It is null when RRBorderStyle is Transparent, and then no outline is drawn.
		/// </summary>
		private Pen _pen;

		/// <summary>
		/// Border width in twips, converted to canvas pixels at render time.
		/// </summary>
		private float _RRBorderWidth;
		private Color _RRBorderColor;
		private BorderStyleEnum _RRBorderStyle;
		private Color _RRBackColor;
		
		/// <summary>
		/// Value reported by RoundRadius. It is reset to 0 whenever a single corner is set, so it
		/// is non-zero only while all corners came from RoundRadius.
		/// </summary>
		private int _roundAll;	
		private int _roundTopLeft;
		private int _roundTopRight;
		private int _roundBottomLeft;
		private int _roundBottomRight;

		/// <summary>
		/// Shared StringFormat, reconfigured on every call of GetStringFormat.
		/// </summary>
		private StringFormat _fmt;
		private SolidBrush _brFore;

        [DefaultValue(ImageTypeEnum.Metafile)]
        [Category("カスタムフィールド")]
        public ImageTypeEnum ImageType
        {
            get { return _imageType; }
            set
            {
                _imageType = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(96F)]
        [Category("カスタムフィールド")]
        public float BitmapDpi
        {
            get { return _bitmapDpi; }
            set
            {
                _bitmapDpi = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Writing RoundRadius overwrites all four corner radii. Radii are used directly in canvas
        /// units, unlike RRBorderWidth, which is in twips.
        /// </summary>
        [Category("角丸四角形")]
        [DefaultValue(0)]
        public int RoundRadius
        {
            get
            {
                return _roundAll;
            }
            set
            {
                _roundAll = _roundTopLeft = _roundTopRight = _roundBottomLeft = _roundBottomRight = value;
                OnPropertyChanged();
            }
        }

        [Category("角丸四角形")]
        [DefaultValue(20)]
        public int RoundTopLeft
        {
            get
            {
                return _roundTopLeft;
            }
            set
            {
                _roundTopLeft = value;
                // Setting one corner clears _roundAll, so RoundRadius then reads 0 while the
                // corners keep their own values.
                _roundAll = 0;
                OnPropertyChanged();
            }
        }

        [DefaultValue(20)]
        [Category("角丸四角形")]
        public int RoundTopRight
        {
            get
            {
                return _roundTopRight;
            }
            set
            {
                _roundTopRight = value;
                _roundAll = 0;
                OnPropertyChanged();
            }
        }

        [Category("角丸四角形")]
        [DefaultValue(20)]
        public int RoundBottomLeft
        {
            get
            {
                return _roundBottomLeft;
            }
            set
            {
                _roundBottomLeft = value;
                _roundAll = 0;
                OnPropertyChanged();
            }
        }

        [DefaultValue(20)]
        [Category("角丸四角形")]
        public int RoundBottomRight
        {
            get
            {
                return _roundBottomRight;
            }
            set
            {
                _roundBottomRight = value;
                _roundAll = 0;
                OnPropertyChanged();
            }
        }

        [DefaultValue(0F)]
        [Category("角丸四角形")]
        public float RRBorderWidth
        {
            get
            {
                return _RRBorderWidth;
            }
            set
            {
                _RRBorderWidth = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(typeof(Color), "SteelBlue")]
        [Category("角丸四角形")]
        public Color RRBorderColor
        {
            get { return _RRBorderColor; }
            set
            {
                _RRBorderColor = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(typeof(BorderStyleEnum), "Solid")]
        [Category("角丸四角形")]
        public BorderStyleEnum RRBorderStyle
        {
            get { return _RRBorderStyle; }
            set
            {
                _RRBorderStyle = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(typeof(Color), "AliceBlue")]
        [Category("角丸四角形")]
        public Color RRBackColor
        {
            get { return _RRBackColor; }
            set
            {
                _RRBackColor = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// By default each corner radius is 20 while RoundRadius reads 0.
        /// </summary>
        public RoundRect()
		{
			_imageType = ImageTypeEnum.Metafile;
			_bitmapDpi = 96F;
			
			_RRBorderWidth = 0;
			_RRBorderColor = Color.SteelBlue;
			_RRBorderStyle = BorderStyleEnum.Solid;
			_RRBackColor = Color.AliceBlue;
			
			_roundAll = 0;
			_roundTopLeft = _roundTopRight = _roundBottomLeft = _roundBottomRight = 20;

			_br = CreateBrush();
			// The initial pen has width 0; GetRenderContent replaces it when the twip-derived
			// width differs.
			_pen = CreatePen(0F);

			_fmt = new StringFormat();
			_brFore = new SolidBrush(this.ForeColor);
		}

		/// <summary>
		/// Returns null for the Transparent style, so every caller must null-check before drawing.
		/// </summary>
		private Pen CreatePen(float width)
		{
			if (_RRBorderStyle == BorderStyleEnum.Transparent)
				return null;
			Pen pen = new Pen(_RRBorderColor);
			pen.Width = width;
			return pen;
		}

		private SolidBrush CreateBrush()
		{
			if (_RRBackColor == Color.Transparent)
				return null;
			SolidBrush br = new SolidBrush(_RRBackColor);
			return br;
		}

		/// <summary>
		/// Maps Align onto the shared _fmt. Horizontally, Left and General values give Near, Center
		/// values give Center and Right values give Far. Vertically, Top and plain General give
		/// Near, Bottom gives Far and Middle gives Center. An Align value not listed leaves the
		/// previous alignment in place. Flags are cleared first, so NoWrap is set only while
		/// WordWrap is off.
		/// </summary>
		private StringFormat GetStringFormat()
		{
			_fmt.FormatFlags = 0;
			if (!this.WordWrap)
			{
				_fmt.FormatFlags = StringFormatFlags.NoWrap;
			}
			switch (this.Align)
			{
				case FieldAlignEnum.General:
				case FieldAlignEnum.LeftTop:
				case FieldAlignEnum.LeftBottom:
				case FieldAlignEnum.LeftMiddle:
				case FieldAlignEnum.GeneralTop:
				case FieldAlignEnum.GeneralBottom:
				case FieldAlignEnum.GeneralMiddle:
					_fmt.Alignment = StringAlignment.Near;
					break;
				case FieldAlignEnum.CenterTop:
				case FieldAlignEnum.CenterBottom:
				case FieldAlignEnum.CenterMiddle:
					_fmt.Alignment = StringAlignment.Center;
					break;
				case FieldAlignEnum.RightTop:
				case FieldAlignEnum.RightBottom:
				case FieldAlignEnum.RightMiddle:
					_fmt.Alignment = StringAlignment.Far;
					break;
			}
			switch (this.Align)
			{
				case FieldAlignEnum.General:
				case FieldAlignEnum.LeftTop:
				case FieldAlignEnum.CenterTop:
				case FieldAlignEnum.RightTop:
				case FieldAlignEnum.GeneralTop:
					_fmt.LineAlignment = StringAlignment.Near;
					break;
				case FieldAlignEnum.LeftBottom:
				case FieldAlignEnum.CenterBottom:
				case FieldAlignEnum.RightBottom:
				case FieldAlignEnum.GeneralBottom:
					_fmt.LineAlignment = StringAlignment.Far;
					break;
				case FieldAlignEnum.LeftMiddle:
				case FieldAlignEnum.CenterMiddle:
				case FieldAlignEnum.RightMiddle:
				case FieldAlignEnum.GeneralMiddle:
					_fmt.LineAlignment = StringAlignment.Center;
					break;
			}
			return _fmt;
		}

		protected override void GetRenderContent(ref string value, ref Image img, bool designTime)
		{
			PictureScale = PictureScaleEnum.Stretch;
			ImageGraphics igr;
			if (_imageType == ImageTypeEnum.Bitmap)
				igr = new BitmapGraphics(this.Size, _bitmapDpi);
			else
				igr = new MetafileGraphics(this.Size);

			// Example: RRBorderWidth 15 at 96 dpi gives 15 / 1440 * 96 = 1 pixel.
			float width = _RRBorderWidth / 1440 * igr.Graphics.DpiX;  //1440 twips == 1 inch
			// Brushes and the pen are kept between renders and rebuilt when missing (a transparent
			// RR colour or style left them null) or when the colour changes. The old fore brush is
			// disposed first.
			if (_brFore != null && _brFore.Color != this.ForeColor)
			{
				_brFore.Dispose();
				_brFore = new SolidBrush(this.ForeColor);
			}
			if (_br == null || _br.Color != this.BackColor)
			{
				_br = CreateBrush();
			}
			if (_pen == null || _pen.Color != this.BorderColor || _pen.Width != width)
			{
				_pen = CreatePen(width);
			}
			// The field's own border and background are set to transparent after the brush and pen
			// are settled, so the shape is drawn only with the RR properties.
			this.BorderStyle = BorderStyleEnum.Transparent;
			this.BackColor = Color.Transparent;
            
			// draw
			GraphicsPath borderPath = new GraphicsPath();
			// Bounds are truncated to whole units. Width and height then shrink by twice dif,
			// which is the larger of 1 and half the pen width; X and Y do not move. Example:
			// bounds of 100.6 x 40.2 with a 4-pixel pen give dif 2 and a 96 x 36 rectangle.
			RectangleF rect = igr.Bounds;
			rect.Width = (int)rect.Width;
			rect.Height = (int)rect.Height;
			float dif = Math.Max(1f, width / 2);
			rect.Width -= dif * 2;
			rect.Height -= dif * 2;
			// rex, rey, rex2 and rey2 measure how far opposite radii overrun the top, bottom, left
			// and right edges. A negative difference becomes half the overrun, and that amount is
			// taken off both corners on that edge; an edge that fits gives 0. Example: width 30
			// with top radii of 20 and 20 gives 30 - 40 = -10, so rex = 5 and each top corner uses
			// 15, leaving a top line of length 0.
			float rex = rect.Width - _roundTopLeft - _roundTopRight;
			float rey = rect.Width - _roundBottomLeft - _roundBottomRight;
			float rex2 = rect.Height - _roundTopLeft - _roundBottomLeft;
			float rey2 = rect.Height - _roundTopRight - _roundBottomRight;
			rex = (rex >= 0) ? 0 : -rex / 2;
			rey = (rey >= 0) ? 0 : -rey / 2;
			rex2 = (rex2 >= 0) ? 0 : -rex2 / 2;
			rey2 = (rey2 >= 0) ? 0 : -rey2 / 2;
			// The path runs clockwise: top edge, top-right arc, right edge, bottom-right arc,
			// bottom edge, bottom-left arc, left edge, top-left arc. An arc is added only for a
			// positive radius; otherwise the adjoining lines meet at the corner point. Arc width
			// takes the horizontal correction and arc height the vertical one, so a corner becomes
			// elliptical when only one direction overruns.
			borderPath.AddLine(rect.X + _roundTopLeft - rex, rect.Y, rect.Right - _roundTopRight + rex, rect.Y);
			if (_roundTopRight > 0)
				borderPath.AddArc(rect.Right - 2 * (_roundTopRight - rex), rect.Y, 2 * (_roundTopRight - rex), 2 * (_roundTopRight - rey2), 270, 90);
			borderPath.AddLine(rect.Right, rect.Y + _roundTopRight - rey2, rect.Right, rect.Bottom - _roundBottomRight + rey2);
			if (_roundBottomRight > 0)
				borderPath.AddArc(rect.Right - 2 * (_roundBottomRight - rey), rect.Bottom - 2 * (_roundBottomRight - rey2), 2 * (_roundBottomRight - rey), 2 * (_roundBottomRight - rey2), 0, 90);
			borderPath.AddLine(rect.Right - _roundBottomRight + rey, rect.Bottom, rect.X + _roundBottomLeft - rey, rect.Bottom);
			if (_roundBottomLeft > 0)
				borderPath.AddArc(rect.X, rect.Bottom - 2 * (_roundBottomLeft - rex2), 2 * (_roundBottomLeft - rey), 2 * (_roundBottomLeft - rex2), 90, 90);
			borderPath.AddLine(rect.X, rect.Bottom - _roundBottomLeft + rex2, rect.X, rect.Y + _roundTopLeft - rex2);
			if (_roundTopLeft > 0)
				borderPath.AddArc(rect.X, rect.Y, 2 * (_roundTopLeft - rex), 2 * (_roundTopLeft - rex2), 180, 90);

			// The fill is drawn before the outline so it does not cover the stroke. Text is laid
			// out over the full canvas bounds, not the inset rectangle.
			if (_br != null)
				igr.Graphics.FillPath(_br, borderPath);
			if (_pen != null)
				igr.Graphics.DrawPath(_pen, borderPath);
			if (value != null && value.Length > 0)
			{
				igr.Graphics.DrawString(value, this.Font, _brFore, igr.Bounds, GetStringFormat());
			}

			// The Graphics is released before the image is taken from the canvas.
			igr.DisposeGraphics();
			img = igr.Image;
		}
	}

	/// <summary>
	/// Draws text into a canvas narrower than the field by the factor ScaleWidth, then stretches
	/// that drawing to the full field size. Glyphs are widened horizontally by ScaleWidth while
	/// their height is kept.
	/// </summary>
	[Description("可変長幅テキスト")]
	public class VariableWidthText : Field
	{
		private ImageTypeEnum _imageType;
		private float _bitmapDpi;
		private StringFormat _fmt;
		private SolidBrush _br;

		/// <summary>
		/// Horizontal stretch factor, kept inside the open range 0 to 10 by the setter; default 2.
		/// </summary>
		private float _scaleWidth;

        [Category("カスタムフィールド")]
        [DefaultValue(ImageTypeEnum.Metafile)]
        public ImageTypeEnum ImageType
        {
            get { return _imageType; }
            set
            {
                _imageType = value;
                OnPropertyChanged();
            }
        }

        [Category("カスタムフィールド")]
        [DefaultValue(96F)]
        public float BitmapDpi
        {
            get { return _bitmapDpi; }
            set
            {
                _bitmapDpi = value;
                OnPropertyChanged();
            }
        }

        [Category("可変長幅テキスト")]
        [DefaultValue(2F)]
        public float ScaleWidth
        {
            get { return _scaleWidth; }
            set
            {
                // Values outside the open range 0 to 10 fall back to 2. For example, 10 or -1
                // become 2, while 0.5 is kept and squeezes the glyphs to half width.
                if (value > 0 && value < 10)
                    _scaleWidth = value;
                else
                    _scaleWidth = 2F;
                OnPropertyChanged();
            }
        }

        public VariableWidthText()
		{
			_imageType = ImageTypeEnum.Metafile;
			_bitmapDpi = 96F;

			_fmt = new StringFormat();

			_scaleWidth = 2;
			_br = new SolidBrush(this.ForeColor);
		}

		/// <summary>
		/// Same Align mapping as the rounded rectangle's GetStringFormat, applied to this class's
		/// own _fmt.
		/// </summary>
		private StringFormat GetStringFormat()
		{
			_fmt.FormatFlags = 0;
			if (!this.WordWrap)
			{
				_fmt.FormatFlags = StringFormatFlags.NoWrap;
			}
			switch (this.Align)
			{
				case FieldAlignEnum.General:
				case FieldAlignEnum.LeftTop:
				case FieldAlignEnum.LeftBottom:
				case FieldAlignEnum.LeftMiddle:
				case FieldAlignEnum.GeneralTop:
				case FieldAlignEnum.GeneralBottom:
				case FieldAlignEnum.GeneralMiddle:
					_fmt.Alignment = StringAlignment.Near;
					break;
				case FieldAlignEnum.CenterTop:
				case FieldAlignEnum.CenterBottom:
				case FieldAlignEnum.CenterMiddle:
					_fmt.Alignment = StringAlignment.Center;
					break;
				case FieldAlignEnum.RightTop:
				case FieldAlignEnum.RightBottom:
				case FieldAlignEnum.RightMiddle:
					_fmt.Alignment = StringAlignment.Far;
					break;
			}
			switch (this.Align)
			{
				case FieldAlignEnum.General:
				case FieldAlignEnum.LeftTop:
				case FieldAlignEnum.CenterTop:
				case FieldAlignEnum.RightTop:
				case FieldAlignEnum.GeneralTop:
					_fmt.LineAlignment = StringAlignment.Near;
					break;
				case FieldAlignEnum.LeftBottom:
				case FieldAlignEnum.CenterBottom:
				case FieldAlignEnum.RightBottom:
				case FieldAlignEnum.GeneralBottom:
					_fmt.LineAlignment = StringAlignment.Far;
					break;
				case FieldAlignEnum.LeftMiddle:
				case FieldAlignEnum.CenterMiddle:
				case FieldAlignEnum.RightMiddle:
				case FieldAlignEnum.GeneralMiddle:
					_fmt.LineAlignment = StringAlignment.Center;
					break;
			}
			return _fmt;
		}

		/// <summary>
		/// Null or empty text returns without setting img. Example: Width 300 and ScaleWidth 2 give
		/// a 150 x Height canvas. Text is laid out there with the current Align and WordWrap, then
		/// drawn into a 300-wide metafile, doubling glyph width.
		/// </summary>
		protected override void GetRenderContent(ref string value, ref Image img, bool designTime)
		{
			if (value == null || value.Length == 0)
				return;
			PictureScale = PictureScaleEnum.Clip;
			if (_br.Color != this.ForeColor)
			{
				_br.Dispose();
				_br = new SolidBrush(this.ForeColor);
			}

			ImageGraphics igr;
			RectangleF rect;
			if (_imageType == ImageTypeEnum.Bitmap)
			{
				igr = new BitmapGraphics(new SizeF(this.Width / _scaleWidth, this.Height), _bitmapDpi);
				rect = igr.Bounds;
			}
			else
			{
				igr = new MetafileGraphics(new SizeF(this.Width / _scaleWidth, this.Height));
				rect = igr.Bounds;
			}

			igr.Graphics.DrawString(value, this.Font, _br, rect, GetStringFormat());

			// The output is always a metafile of the field's Size; ImageType only chooses the
			// inner canvas. The inner Graphics is released before the inner image is drawn, and
			// the inner canvas is disposed once it has been copied.
			ImageGraphics igr2 = new MetafileGraphics(this.Size);
			igr.DisposeGraphics();
			igr2.Graphics.DrawImage(igr.Image, igr2.Bounds);
			igr.Dispose();

			igr2.DisposeGraphics();
			img = igr2.Image;
		}
		
	}

	/// <summary>
	/// Draws text one character at a time, adding CharPitch twips after each character's measured
	/// width, with optional wrapping onto new lines.
	/// </summary>
	[Description("文字間隔テキスト")]
	public class WidePitchText : Field
	{
		private ImageTypeEnum _imageType;
		private float _bitmapDpi;
		private StringFormat _fmt;
		private SolidBrush _br;

		private float _charPitch;

        [Category("カスタムフィールド")]
        [DefaultValue(ImageTypeEnum.Metafile)]
        public ImageTypeEnum ImageType
        {
            get { return _imageType; }
            set
            {
                _imageType = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(96F)]
        [Category("カスタムフィールド")]
        public float BitmapDpi
        {
            get { return _bitmapDpi; }
            set
            {
                _bitmapDpi = value;
                OnPropertyChanged();
            }
        }

        [Category("文字間隔テキスト")]
        [DefaultValue(10F)]
        public float CharPitch
        {
            get { return _charPitch; }
            set
            {
                _charPitch = value;
                OnPropertyChanged();
            }
        }

        public WidePitchText()
		{
			_imageType = ImageTypeEnum.Metafile;
			_bitmapDpi = 96F;

			_fmt = new StringFormat();

			_charPitch = 10;
			_br = new SolidBrush(this.ForeColor);
		}

		/// <summary>
		/// Measures each character within the whole string. It sets one one-character range on _fmt
		/// and reads the width of the returned region, so the array holds widths despite its name.
		/// The layout rectangle is as large as an int allows, so wrapping does not affect the
		/// measurement. Each character costs one measurement call.
		/// </summary>
		private float[] GetCharacterWidth(string str, Graphics g)
		{
			float[] height = new float[str.Length];

			for (int i = 0; i < str.Length; i++)
			{
				CharacterRange[] ranges;
				Region[] regions;
				ranges = new CharacterRange[] { new CharacterRange(i, 1) };
				_fmt.SetMeasurableCharacterRanges(ranges);

				regions = g.MeasureCharacterRanges(str, this.Font, new Rectangle(0, 0, int.MaxValue, int.MaxValue), _fmt);

				height[i] = regions[0].GetBounds(g).Width;
			}
			return height;
		}

		/// <summary>
		/// Uses the height of the first character as the line height for every line.
		/// </summary>
		private float GetCharacterHeight(string str, Graphics g)
		{
			CharacterRange[] ranges;
			Region[] regions;
			ranges = new CharacterRange[] { new CharacterRange(0, 1) };
			_fmt.SetMeasurableCharacterRanges(ranges);

			regions = g.MeasureCharacterRanges(str, this.Font, new Rectangle(0, 0, int.MaxValue, int.MaxValue), _fmt);
			
			return regions[0].GetBounds(g).Height;
		}

		/// <summary>
		/// Null or empty text returns without setting img.
		/// </summary>
		protected override void GetRenderContent(ref string value, ref Image img, bool designTime)
		{
			if (value == null || value.Length == 0)
				return;
			PictureScale = PictureScaleEnum.Clip;
			if (_br.Color != this.ForeColor)
			{
				_br.Dispose();
				_br = new SolidBrush(this.ForeColor);
			}

			ImageGraphics igr;
			if (_imageType == ImageTypeEnum.Bitmap)
				igr = new BitmapGraphics(this.Size, _bitmapDpi);
			else
				igr = new MetafileGraphics(this.Size);

			// Align is not consulted here; each character is drawn at a point using _fmt's default
			// alignment.
			float[] cw = GetCharacterWidth(value, igr.Graphics);
			float ch = GetCharacterHeight(value, igr.Graphics);
			float tw = 0;
			float th = 0;
			// Example: CharPitch 10 at 96 dpi adds 10 / 1440 * 96 ≈ 0.67 pixels after each
			// character.
			float cpitch = _charPitch / 1440 * igr.Graphics.DpiX;
			for (int i = 0; i < value.Length; i++)
			{
				if (this.WordWrap)
				{
					// With WordWrap on, a character moves to the next line when its right edge
					// plus 1 would pass Bounds.Right. Example: Right 100, tw 92 and width 8 give
					// 101, so that character starts at x 0 one line lower. With WordWrap off, the
					// line keeps going past the right edge.
					if (tw + cw[i] + 1 > igr.Bounds.Right)
					{
						tw = 0;
						th += ch;
					}
				}
				igr.Graphics.DrawString(value.Substring(i, 1), this.Font, this._br, igr.Bounds.Left + tw, th, _fmt);
				tw += cw[i] + cpitch;
			}

			igr.DisposeGraphics();
			img = igr.Image;
		}
	}

	/// <summary>
	/// Spreads the characters of a single line evenly. The first character starts at the left edge
	/// and the last ends 2 units short of the right edge.
	/// </summary>
	[Description("均等割付テキスト")]
	public class JustifyText : Field
	{
		private ImageTypeEnum _imageType;
		private float _bitmapDpi;
		private StringFormat _fmt;
		private SolidBrush _br;

        [DefaultValue(ImageTypeEnum.Metafile)]
        [Category("カスタムフィールド")]
        public ImageTypeEnum ImageType
        {
            get { return _imageType; }
            set
            {
                _imageType = value;
                OnPropertyChanged();
            }
        }

        [Category("カスタムフィールド")]
        [DefaultValue(96F)]
        public float BitmapDpi
        {
            get { return _bitmapDpi; }
            set
            {
                _bitmapDpi = value;
                OnPropertyChanged();
            }
        }

        public JustifyText()
		{
			_imageType = ImageTypeEnum.Metafile;
			_bitmapDpi = 96F;
			_fmt = new StringFormat();
			_br = new SolidBrush(this.ForeColor);
		}

		private float[] GetCharacterWidth(string str, Graphics g)
		{
			float[] height = new float[str.Length];

			for (int i = 0; i < str.Length; i++)
			{
				CharacterRange[] ranges;
				Region[] regions;
				// A trailing full-width space, the character the inline note names, is measured as
				// a one-character string on its own instead of inside the full string.
				if (i == str.Length - 1 && str[str.Length - 1] == (char)12288)//全角スペース判定
				{
					ranges = new CharacterRange[] { new CharacterRange(0, 1) };
					_fmt.SetMeasurableCharacterRanges(ranges);

					regions = g.MeasureCharacterRanges("　", this.Font, new Rectangle(0, 0, int.MaxValue, int.MaxValue), _fmt);

					height[i] = regions[0].GetBounds(g).Width;
				}
				else
				{
                    ranges = new CharacterRange[] { new CharacterRange(i, 1) };
					_fmt.SetMeasurableCharacterRanges(ranges);

					regions = g.MeasureCharacterRanges(str, this.Font, new Rectangle(0, 0, int.MaxValue, int.MaxValue), _fmt);

					height[i] = regions[0].GetBounds(g).Width;
				}
			}
			return height;
		}

		private float GetCharacterHeight(string str, Graphics g)
		{
			CharacterRange[] ranges;
			Region[] regions;
			ranges = new CharacterRange[] { new CharacterRange(0, 1) };
			_fmt.SetMeasurableCharacterRanges(ranges);

			regions = g.MeasureCharacterRanges(str, this.Font, new Rectangle(0, 0, int.MaxValue, int.MaxValue), _fmt);

			return regions[0].GetBounds(g).Height;
		}

		protected override void GetRenderContent(ref string value, ref Image img, bool designTime)
		{
			if (value == null || value.Length == 0)
				return;
			PictureScale = PictureScaleEnum.Stretch;
			if (_br.Color != this.ForeColor)
			{
				_br.Dispose();
				_br = new SolidBrush(this.ForeColor);
			}
			ImageGraphics igr;
			if (_imageType == ImageTypeEnum.Bitmap)
				igr = new BitmapGraphics(this.Size, _bitmapDpi);
			else
				igr = new MetafileGraphics(this.Size);
			float[] cw = GetCharacterWidth(value, igr.Graphics);
            float ch = GetCharacterHeight(value, igr.Graphics);
			float tw = 0;
			foreach (float a in cw)
			{
				float data = (float)a;
				tw += data;
			}
            tw += 2;
			// Gap = (canvas width - total glyph width - 2) / (characters - 1). Example: width 200
			// and four characters 20 wide give (200 - 82) / 3 ≈ 39.33, placing them at x 0, 59.33,
			// 118.67 and 178, so the last ends at 198. With one character the divisor is 0; float
			// division throws nothing, and only x 0 is used. Text wider than the canvas gives a
			// negative gap, so characters overlap.
			float pitch = (igr.Bounds.Width - tw) / (value.Length - 1);
			// th is the running x position; every character is drawn at y 0 with no wrapping.
			float th = 0;
			for (int i = 0; i < value.Length; i++)
			{
				igr.Graphics.DrawString(value.Substring(i, 1), this.Font, this._br, th, 0, _fmt);
				th += cw[i] + pitch;

			}

			igr.DisposeGraphics();
			img = igr.Image;
		}
	}

	/// <summary>
	/// Scales text so its width matches the field width. Short text is enlarged when Expandable is
	/// set, and text that would overflow is shrunk.
	/// </summary>
	[Description("自動サイズテキスト")]
	public class AutoSizeText : Field
	{
		private ImageTypeEnum _imageType;
		/// <summary>
		/// When true, text is scaled even if it already fits at the field's font.
		/// </summary>
		private bool _expandable;
		private float _bitmapDpi;
		private StringFormat _fmt;
		private SolidBrush _br;

        [DefaultValue(ImageTypeEnum.Metafile)]
        [Category("カスタムフィールド")]
        public ImageTypeEnum ImageType
        {
            get { return _imageType; }
            set
            {
                _imageType = value;
                OnPropertyChanged();
            }
        }

        [Category("カスタムフィールド")]
        [DefaultValue(96F)]
        public float BitmapDpi
        {
            get { return _bitmapDpi; }
            set
            {
                _bitmapDpi = value;
                OnPropertyChanged();
            }
        }

        [Category("自動サイズテキスト")]
        [DefaultValue(true)]
        public bool Expandable
        {
            get { return _expandable; }
            set
            {
                _expandable = value;
                OnPropertyChanged();
            }
        }

        public AutoSizeText()
		{
			_imageType = ImageTypeEnum.Metafile;
			_bitmapDpi = 96F;
			_fmt = new StringFormat();
			_br = new SolidBrush(this.ForeColor);
			_expandable = true;
		}

		protected override void GetRenderContent(ref string value, ref Image img, bool designTime)
		{
			if (value == null || value.Length == 0)
				return;
			PictureScale = PictureScaleEnum.Clip;
			if (_br.Color != this.ForeColor)
			{
				_br.Dispose();
				_br = new SolidBrush(this.ForeColor);
			}

			ImageGraphics igr;
			if (_imageType == ImageTypeEnum.Bitmap)
				igr = new BitmapGraphics(this.Size, _bitmapDpi);
			else
				igr = new MetafileGraphics(this.Size);

			float tw;
			SizeF szf = igr.Graphics.MeasureString(value, this.Font);
			tw = szf.Width;
			// Scaling happens when Expandable is set or the text at the field font is wider than
			// the canvas; otherwise the text is drawn directly in the else branch.
			if (_expandable || tw > igr.Bounds.Width)
			{
				// Text is re-measured in a 9-point font that keeps only the field font's name, so
				// its style is dropped. ratio is that width over the canvas width. The inner
				// metafile is Width and Height times ratio, and drawing it back into the canvas
				// bounds divides by ratio. Example: a 200-wide canvas and 300-wide text give ratio
				// 1.5, and the text is shrunk by 1.5; 100-wide text gives 0.5 and is doubled.
				Font font = new Font(this.Font.Name, 9);
				tw = igr.Graphics.MeasureString(value, font).Width;
				float ratio = tw / igr.Bounds.Width;
				ImageGraphics igr2 = new MetafileGraphics(new SizeF(this.Width * ratio, this.Height * ratio));
				// igr2 is disposed even if drawing throws. Its Graphics is released before its
				// image is drawn into igr.
				try
				{
					igr2.Graphics.DrawString(value, font, _br, igr2.Bounds, _fmt);
					igr2.DisposeGraphics();
					igr.Graphics.DrawImage(igr2.Image, igr.Bounds);
				}
				finally
				{
					((IDisposable)igr2).Dispose();
				}
			}
			else
			{
				igr.Graphics.DrawString(value, this.Font, _br, igr.Bounds, _fmt);
			}
			igr.DisposeGraphics();
			img = igr.Image;
		}
	}
	
}
