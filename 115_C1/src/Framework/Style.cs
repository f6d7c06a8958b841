using System;
using System.ComponentModel;
using System.Reflection;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Globalization;
using System.IO;
using System.Drawing.Imaging;

namespace C1.Framework
{
	/// <summary>
	/// Represents style settings for the <see cref="Element"/> object.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Style
	{
		/// <summary>
		/// Number of shadow layers drawn by DrawStyle. The alpha there is 140 - 30 * i, so a value
		/// above 4 would give a negative alpha, which Color.FromArgb rejects with an exception.
		/// </summary>
		internal const int _SHADOW_SCALE = 4;

		#region fields

		private string _name;
		private bool _locked;
		private Brush _foreBrush;
		private Brush _borderBrush;
		private Color _foreColor;
		private Thickness _margins;
		private Thickness _border;
		private Thickness _padding;
		private Font _font;
		private int _fontHeight;
		private bool _fontPadding;
		private Alignment _hAlignment;
		private Alignment _vAlignment;
		private ImageAlignment _imageAlignment;
		private ImageScaling _imageScaling;
		private string _fmt;
		private Image _backImage;
		private ImageAlignment _backImageAlignment;
		private ImageScaling _backImageScaling;
		private Size _childSpacing;
		private int _indent;
		private bool _shadow;
		private Cursor _cursor;
		private StringFormat _stringFormat;
		private TextFormatFlags _textFlags;
		private Corners _corners;
		private BorderEdges _borderEdges;
		private TextDirection _textDirection;
		private int _hotTransitionDelay;
		private StyleFlags _flags;
		private Style _styleHot;
		private Style _stylePressed;
		private Style _styleHotPressed;
		private Style _styleDisabled;
		private static Style _defaultStyle;
		private int _width = -1;
		private int _height = -1;
		private RightToLeft _rightToLeft = RightToLeft.Inherit;
		private BackgroundAttributes _backAttrs = new BackgroundAttributes();

		#endregion

		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="Style"/> class.
		/// </summary>
		/// <param name="name">Specifies the name of the new instance.</param>
		public Style(string name)
		{
			_name = name;

			// Starts from typographic settings but allows wrapping, drops FitBlackBox and measures
			// trailing spaces.
			_stringFormat = new StringFormat(StringFormat.GenericTypographic);
			_stringFormat.FormatFlags &= ~StringFormatFlags.NoWrap;
			_stringFormat.FormatFlags &= ~StringFormatFlags.FitBlackBox;
			_stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			BorderBrush = Brushes.Black;
			BackImageScaling = ImageScaling.TileStretch;
			Width = Height = -1;
			Clip = true;
			Margins = Border = Padding = Thickness.Empty;
			Corners = C1.Framework.Corners.Empty;
			// Drawing and Clone use _borderEdges without a null check, so it is created up front.
			_borderEdges = new BorderEdges(this);
			// Recomputed explicitly because setters above whose value didn't change never reached
			// Changed.
			_textFlags = MapStringFormatToTextFormat(_stringFormat, _fontPadding);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Style"/> class.
		/// </summary>
		public Style()
			: this(string.Empty)
		{
		}

		#endregion

		#region public

		/// <summary>
		/// Gets or sets the name of the style.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Gets or sets whether the style settings are read only.
		/// </summary>
		/// <remarks>
		/// Locked styles cannot be changed. They are used internally to save time and resources.
		/// </remarks>
		[Browsable(false), DefaultValue(false)]
		public bool Locked
		{
			get { return _locked; }
			set
			{
				// Propagates to the four state styles. Name and Flags don't go through Changed, so
				// they stay writable while the style is locked.
				_locked = value;
				if (Hot != null)
					Hot.Locked = value;
				if (Pressed != null)
					Pressed.Locked = value;
				if (Disabled != null)
					Disabled.Locked = value;
				if (HotPressed != null)
					HotPressed.Locked = value;
			}
		}

		/// <summary>
		/// Gets or sets the font used to paint text.
		/// </summary>
		[Category("Text"), DefaultValue(null),
		Description("Gets or sets the font used to paint text.")]
		public Font Font
		{
			get { return _font; }
			set 
			{
				if (_font != value)
				{
					_font = value;
					_fontHeight = 0;
					if (value != null)
					{
						FontStyle fs = value.Style;
						FontFamily ff = value.FontFamily;
						// Caches the font height scaled by cell descent over em height, rounded.
						// For example, Height 13 with descent 423 and em height 2048 gives 13 ×
						// 0.2065 = 2.68, stored as 3.
						float d = (float)ff.GetCellDescent(fs) / (float)ff.GetEmHeight(fs);
						_fontHeight = (int)(value.Height * d + 0.5f);
					}
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets the background brush used to fill elements' content area.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false), Category("Background")]
		public Brush BackBrush
		{
			get { return _backAttrs.Brush; }
			set
			{
				if (_backAttrs.Brush != value)
				{
					_backAttrs.Brush = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets the background image for the element.
		/// </summary>
		[DefaultValue(null), Category("Background"), 
		Description("Gets or sets the background image for the element.")]
		public Image BackImage
		{
			get { return _backImage; }
			set
			{
				if (_backImage != value)
				{
					_backImage = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets the alignment used to render the background image.
		/// </summary>
		[Description("Gets or sets the alignment used to render the background image."),
		DefaultValue(ImageAlignment.LeftTop), Category("Background")]
		public ImageAlignment BackImageAlignment
		{
			get { return _backImageAlignment; }
			set
			{
				if (_backImageAlignment != value)
				{
					_backImageAlignment = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets the scaling used to render the background image.
		/// </summary>
		[DefaultValue(ImageScaling.TileStretch), Description("Gets or sets the scaling used to render the background image."), Category("Background")]
		public ImageScaling BackImageScaling
		{
			get { return _backImageScaling; }
			set
			{
				if (_backImageScaling != value)
				{
					_backImageScaling = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets the brush used to paint text.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false), Category("Text")]
		public Brush ForeBrush
		{
			get { return _foreBrush; }
			set
			{
				if (_foreBrush != value)
				{
					_foreColor = value is SolidBrush ? ((SolidBrush)value).Color : Color.Black;
					_foreBrush = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets the brush used to paint the border.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false), Category("Background")]
		public Brush BorderBrush
		{
			get { return _borderBrush; }
			set
			{
				if (_borderBrush != value)
				{
					_borderBrush = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets the thickness of the padding between the element edges and its content.
		/// </summary>
		[Category("Layout"), Description("Gets or sets the thickness of the padding between the element edges and its content."), 
		DefaultValue(typeof(Thickness), "0")]
		public Thickness Padding
		{
			get { return _padding; }
			set
			{
				if (_padding != value)
				{
					_padding = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets the thickness of the border around the element.
		/// </summary>
		[DefaultValue(typeof(Thickness), "0"), Description("Gets or sets the thickness of the border around the element."), 
		Category("Border")]
		public Thickness Border
		{
			get { return _border; }
			set
			{
				if (_border != value)
				{
					_border = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets the border color.
		/// </summary>
		[Description("Gets or sets the border color."), DefaultValue(typeof(Color), "Black"), Category("Border")]
		public Color BorderColor
		{
			get { return BrushToColor(BorderBrush); }
			set { BorderBrush = ColorToBrush(value); }
		}

		/// <summary>
		/// Gets or sets the border color.
		/// </summary>
		[TypeConverter(typeof(BorderEdgesConverter)), DefaultValue(typeof(C1.Framework.BorderEdges), "(Empty)"), 
		Description("Gets or sets the border color."), Category("Border")]
		public BorderEdges BorderEdges
		{
			get { return _borderEdges; }
			set
			{
				// A null value is stored without raising StyleChanged.
				_borderEdges = value;
				if (_borderEdges != null)
				{
					_borderEdges.Style = this;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets the radii of the element corners.
		/// </summary>
		[DefaultValue(typeof(Corners), "0"), Description("Gets or sets the radii of the element corners."), 
		Category("Border")]
		public Corners Corners
		{
			get {return _corners;}
			set
			{
				if (_corners != value)
				{
					_corners = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets the thickness of the margins around the element.
		/// </summary>
		[Description("Gets or sets the thickness of the margins around the element."), 
		DefaultValue(typeof(Thickness), "0"), Category("Layout")]
		public Thickness Margins
		{
			get { return _margins; }
			set
			{
				if (_margins != value)
				{
					_margins = value;
					Changed();
				}
			}
		}
		
		/// <summary>
		/// Gets or sets whether text content should be clipped to the element area.
		/// </summary>
		[Category("Text"),
		Description("Gets or sets whether text content should be clipped to the element area."), 
		DefaultValue(true)]
		public bool Clip
		{
			get { return (_stringFormat.FormatFlags & StringFormatFlags.NoClip) == 0; }
			set
			{
				if (Clip != value)
				{
					_stringFormat.FormatFlags = value ? _stringFormat.FormatFlags & ~StringFormatFlags.NoClip : _stringFormat.FormatFlags | StringFormatFlags.NoClip;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether text bounding rectangle should include padding.
		/// </summary>
		[Description("Gets or sets whether text bounding rectangle should include padding."),
		Category("Text"), 
		DefaultValue(false)]
		public bool FontPadding
		{
			get { return _fontPadding; }
			set 
			{
				if (_fontPadding != value)
				{
					_fontPadding = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets how elements should be aligned in the horizontal direction.
		/// </summary>
		[DefaultValue(Alignment.NotSet), Description("Gets or sets how elements should be aligned in the horizontal direction."), 
		Category("Layout")]
		public Alignment HorizontalAlignment
		{
			get { return (_hAlignment); }
			set
			{
				if (_hAlignment != value)
				{
					_hAlignment = value;
					// StringFormat has no spread mode, so Spread text is centred.
					switch (value)
					{
						case Alignment.Far: _stringFormat.Alignment = StringAlignment.Far; break;
						case Alignment.Center:
						case Alignment.Spread: _stringFormat.Alignment = StringAlignment.Center; break;
						default: _stringFormat.Alignment = StringAlignment.Near; break;
					}
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets how elements should be aligned in the vertical direction.
		/// </summary>
		[Description("Gets or sets how elements should be aligned in the vertical direction."), 
		Category("Layout"), DefaultValue(Alignment.NotSet)]
		public Alignment VerticalAlignment
		{
			get { return _vAlignment; }
			set
			{
				if (_vAlignment != value)
				{
					_vAlignment = value;
					switch (value)
					{
						case Alignment.Far: _stringFormat.LineAlignment = StringAlignment.Far; break;
						case Alignment.Center:
						case Alignment.Spread: _stringFormat.LineAlignment = StringAlignment.Center; break;
						default: _stringFormat.LineAlignment = StringAlignment.Near; break;
					}
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets how images should be aligned within the element.
		/// </summary>
		[Description("Gets or sets how images should be aligned within the element."), 
		Category("Image"), 
		DefaultValue(ImageAlignment.LeftTop)]
		public ImageAlignment ImageAlignment
		{
			get { return _imageAlignment; }
			set 
			{
				if (_imageAlignment != value)
				{
					_imageAlignment = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets how images should be scaled within the element.
		/// </summary>
		[Category("Image"), Description("Gets or sets how images should be scaled within the element."), 
		DefaultValue(ImageScaling.Clip)]
		public ImageScaling ImageScaling
		{
			get { return _imageScaling; }
			set 
			{
				if (_imageScaling != value)
				{
					_imageScaling = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether text should be allowed to wrap within the element.
		/// </summary>
		[Category("Text"), Description("Gets or sets whether text should be allowed to wrap within the element."), 
		DefaultValue(true)]
		public bool WordWrap
		{
			get { return (_stringFormat.FormatFlags & StringFormatFlags.NoWrap) == 0; }
			set
			{
				if (WordWrap != value)
				{
					_stringFormat.FormatFlags = value ? _stringFormat.FormatFlags & ~StringFormatFlags.NoWrap : _stringFormat.FormatFlags | StringFormatFlags.NoWrap;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets how to trim characters that do not fit in the space available.
		/// </summary>
		[DefaultValue(StringTrimming.None), Description("Gets or sets how to trim characters that do not fit in the space available."), 
		Category("Text")]
		public StringTrimming Trimming
		{
			get { return _stringFormat.Trimming; }
			set
			{
				if (_stringFormat.Trimming != value)
				{
					_stringFormat.Trimming = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets format string used to convert the element value into a string.
		/// </summary>
		[Category("Text"), Description("Gets or sets the format string used to convert the element value into a string."), 
		DefaultValue("")]
		public string Format
		{
			get { return _fmt == null ? string.Empty : _fmt; }
			set 
			{
				if (_fmt != value)
				{ 
					_fmt = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets the indentation for the first text element.
		/// </summary>
		[DefaultValue(0), Category("Text"), Description("Gets or sets the indentation for the first text element.")]
		public int Indent
		{
			get { return _indent; }
			set
			{
				if (_indent != value)
				{
					_indent = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets the amount of space between child elements.
		/// </summary>
		[DefaultValue(typeof(Size), "0,0"), Description("Gets or sets the amount of space between child elements."), 
		Category("Layout")]
		public Size ChildSpacing
		{
			get { return _childSpacing; }
			set 
			{
				if (_childSpacing != value)
				{
					_childSpacing = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets the width of the element.
		/// </summary>
		[DefaultValue(-1), Browsable(false), Category("Layout")]
		public int Width
		{
			get { return _width; }
			set 
			{
				if (_width != value)
				{
					_width = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets the height of the element.
		/// </summary>
		[DefaultValue(-1), Browsable(false), Category("Layout")]
		public int Height
		{
			get { return _height; }
			set 
			{
				if (_height != value)
				{
					_height = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets the cursor that should be displayed when the mouse is over elements with this style.
		/// </summary>
		[Description("Gets or sets the cursor that should be displayed when the mouse is over elements with this style."),
		DefaultValue(null)]
		public Cursor Cursor
		{
			get { return (_cursor); }
			set
			{
				if (_cursor != value)
				{
					_cursor = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets how to display hot keys.
		/// </summary>
		[Description("Gets or sets how to display hot keys."), 
		DefaultValue(HotkeyPrefix.None), Category("Text")]
		public HotkeyPrefix HotkeyPrefix
		{
			get { return (_stringFormat.HotkeyPrefix); }
			set 
			{ 
				// No equality check here: every assignment raises StyleChanged, and assigning to a
				// locked style throws even when the value is unchanged.
				_stringFormat.HotkeyPrefix = value;
				Changed();
			}
		}

		/// <summary>
		/// Gets or sets the direction in which text is rendered.
		/// </summary>
		[DefaultValue(TextDirection.Normal), Description("Gets or sets the direction in which text is rendered."), 
		Category("Text")]
		public TextDirection TextDirection
		{
			get { return _textDirection; }
			set
			{
				if (value != _textDirection)
				{
					_textDirection = value;
					// Any direction other than Normal sets both the right-to-left and vertical
					// flags. Down draws that layout as it is, and Up turns it upside down in Draw.
					StringFormatFlags fl = StringFormatFlags.DirectionRightToLeft | StringFormatFlags.DirectionVertical;
					_stringFormat.FormatFlags = value==TextDirection.Normal ? _stringFormat.FormatFlags & ~fl : _stringFormat.FormatFlags | fl;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether text should be rendered from right to left, such as in Arabic or Hebrew.
		/// </summary>
		[DefaultValue(RightToLeft.Inherit), Description("Gets or sets whether text should be rendered from right to left, such as in Arabic or Hebrew."), 
		Category("Text")]
		public RightToLeft RightToLeft
		{
			get { return _rightToLeft; }
			set
			{
				if (value != _rightToLeft)
				{
					_rightToLeft = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets style for [Hot] state.
		/// </summary>
		[DefaultValue(null), Browsable(false)]
		public Style Hot
		{
			get { return _styleHot; }
			set
			{
				if (_styleHot != value)
				{
					_styleHot = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets style for [Pressed] state.
		/// </summary>
		[DefaultValue(null), Browsable(false)]
		public Style Pressed
		{
			get { return _stylePressed; }
			set
			{
				if (_stylePressed != value)
				{
					_stylePressed = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets style for [Hot,Pressed] state.
		/// </summary>
		[DefaultValue(null), Browsable(false)]
		public Style HotPressed
		{
			get { return _styleHotPressed; }
			set
			{
				if (_styleHotPressed != value)
				{
					_styleHotPressed = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets style for [Disabled] state.
		/// </summary>
		[DefaultValue(null), Browsable(false)]
		public Style Disabled
		{
			get { return _styleDisabled; }
			set
			{
				if (_styleDisabled != value)
				{
					_styleDisabled = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the style includes a shadow.
		/// </summary>
		[DefaultValue(false), Description("Gets or sets whether the style includes a shadow.")]
		public bool Shadow
		{
			get { return _shadow; }
			set
			{
				if (_shadow != value)
				{
					_shadow = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets the delay in milliseconds used to animate transitions to and from the Hot state.
		/// </summary>
		[Description("Gets or sets the delay in milliseconds used to animate transitions to and from the Hot state."),
		DefaultValue(0)]
		public int HotTransitionDelay
		{
			get { return _hotTransitionDelay; }
			set
			{
				if (value != _hotTransitionDelay)
				{
					_hotTransitionDelay = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets the default <see cref="Style"/> instance.
		/// </summary>
		[Browsable(false)]
		public static Style DefaultStyle
		{
			get
			{
				// Created on first use and then locked, so any setter on it throws. Clone it
				// before changing anything.
				if (_defaultStyle == null)
				{
					_defaultStyle = new Style();
					_defaultStyle.Font = new Font("Tahoma", 8);
					_defaultStyle.ForeBrush = SystemBrushes.WindowText;
					_defaultStyle.Locked = true;
				}
				return (_defaultStyle);
			}
		}

		/// <summary>
		/// Gets or sets the text color.
		/// </summary>
		[DefaultValue(typeof(Color), "Transparent"), Description("Gets or sets the text color."), 
		Category("Text")]
		public Color ForeColor
		{
			get { return BrushToColor(ForeBrush); }
			set { ForeBrush = ColorToBrush(value); }
		}

		/// <summary>
		/// Gets or sets the background color.
		/// </summary>
		[Description("Gets or sets the background color."), DefaultValue(typeof(Color), "Transparent"), 
		Category("Background")]
		public Color BackColor
		{
			get { return _backAttrs.Color; }
			set
			{
				if (_backAttrs.Color != value)
				{
					_backAttrs.Color = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of gradient used to paint the background.
		/// </summary>
		[Description("Gets or sets the type of gradient used to paint the background."), DefaultValue(GradientMode.None), 
		Category("Gradient")]
		public GradientMode GradientMode
		{
			get { return _backAttrs.GradientMode; }
			set
			{
				if (_backAttrs.GradientMode != value)
				{
					_backAttrs.GradientMode = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets the Blend object used to paint the background gradient.
		/// </summary>
		[TypeConverter(typeof(BlendConverter)), Description("Gets or sets the Blend object used to paint the background gradient."), 
		DefaultValue(null), Category("Gradient")]
		public Blend GradientBlend
		{
			get { return _backAttrs.Blend; }
			set
			{
				if (_backAttrs.Blend != value)
				{
					_backAttrs.Blend = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets a ColorBlend that defines a multicolor gradient.
		/// </summary>
		[DefaultValue(null), TypeConverter(typeof(ColorBlendConverter)), 
		Description("Gets or sets a ColorBlend that defines a multicolor gradient."), 
		Category("Gradient")]
		public ColorBlend GradientInterpolationColors
		{
			get { return _backAttrs.InterpolationColors; }
			set
			{
				if (_backAttrs.InterpolationColors != value)
				{
					_backAttrs.InterpolationColors = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets the Point that represents the center of a radial gradient background in percentage units.
		/// </summary>
		[Description("Gets or sets the Point that represents the center of a radial gradient background in percentage units."), 
		DefaultValue(typeof(Point), "50,50"), TypeConverter(typeof(PointConverter)), 
		Category("Gradient")]
		public Point GradientCenter
		{
			get { return _backAttrs.Center; }
			set
			{
				if (_backAttrs.Center != value)
				{
					_backAttrs.Center = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets the secondary color used to build the background gradient.
		/// </summary>
		[Description("Gets or sets the secondary color used to build the background gradient."), 
		Category("Gradient"), DefaultValue(typeof(Color), "Transparent")]
		public Color BackColor2
		{
			get { return _backAttrs.Color2; }
			set
			{
				if (_backAttrs.Color2 != value)
				{
					_backAttrs.Color2 = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to apply gamma correction to the background gradient.
		/// </summary>
		[DefaultValue(true), Category("Gradient"), Description("Gets or sets whether to apply gamma correction to the background gradient.")]
		public bool GammaCorrection
		{
			get { return _backAttrs.GammaCorrection; }
			set
			{
				if (_backAttrs.GammaCorrection != value)
				{
					_backAttrs.GammaCorrection = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Gets or sets the style flags.
		/// </summary>
		[Browsable(false)]
		public StyleFlags Flags
		{
			get { return (_flags ); }
			set { _flags = value; }
		}

		/// <summary>
		/// Enlarges a rectangle according to the values in this style.
		/// </summary>
		/// <param name="r">Rectangle to inflate.</param>
		/// <returns>Inflated value.</returns>
		public Rectangle Inflate(Rectangle r)
		{
			// Converts a content rectangle to the outer one by adding padding, border and margins.
			// It is the reverse of Deflate, which peels the same three layers off again.
			r = _padding.Inflate(r);
			r = _border.Inflate(r);
			r = _margins.Inflate(r);
			return (r);
		}

		/// <summary>
		/// Shrinks a rectangle according to the values in this style.
		/// </summary>
		/// <param name="r">Rectangle to deflate.</param>
		/// <returns>Deflated value.</returns>
		public Rectangle Deflate(Rectangle r)
		{
			r = _padding.Deflate(r);
			r = _border.Deflate(r);
			r = _margins.Deflate(r);
			return (r);
		}

		/// <summary>
		/// Returns a deep copy of this object.
		/// </summary>
		public Style Clone()
		{
			Style r = (Style)MemberwiseClone();
			// These objects are mutable and setters change them in place, for example
			// _stringFormat's flags and alignment. If they were left shared, editing the clone
			// would alter the source style.
			r._backAttrs = _backAttrs.Clone();
			r._stringFormat = new StringFormat(_stringFormat);
			r._borderEdges = _borderEdges.Clone();
			// Must run before the state styles are reassigned below. Their setters call Changed,
			// which throws while the copy is still locked, as it would be when cloning
			// DefaultStyle.
			r.Locked = false;
			if (r.Hot != null)
				r.Hot = r.Hot.Clone();
			if (r.Pressed != null)
				r.Pressed = r.Pressed.Clone();
			if (r.HotPressed != null)
				r.HotPressed = r.HotPressed.Clone();
			if (r.Disabled != null)
				r.Disabled = r.Disabled.Clone();
			return r;
		}

		/// <summary>
		/// Copies non-default values from the source style.
		/// </summary>
		/// <param name="source">Source style to copy from.</param>
		public void Copy(Style source)
		{
			Copy(source, false);
		}

		/// <summary>
		/// Merges non-default values from the specified style.
		/// </summary>
		/// <param name="source">Source style to merge with.</param>
		public void Merge(Style source)
		{
			Copy(source, true);
		}

		/// <summary>
		/// Occurs when the style changes.
		/// </summary>
		public event EventHandler StyleChanged;
		/// <summary>
		/// Raises the <see cref="StyleChanged"/> event.
		/// </summary>
		/// <param name="e">System EventArgs parameter.</param>
		protected virtual void OnStyleChanged(EventArgs e)
		{
			if (StyleChanged != null)
				StyleChanged(this, e);
		}

		#endregion

		#region internal stuff

		/// <summary>
		/// Mirrors a style for right-to-left layout by swapping left and right in the thicknesses,
		/// corners and border edges. Calling it twice restores the original. Fields are assigned
		/// directly, so it neither raises StyleChanged nor throws on a locked style.
		/// </summary>
		internal void UpdateRTL()
		{
			// swap Left and Right entities:
			Thickness t;
			t = _border; _border = new Thickness(t.Right, t.Top, t.Left, t.Bottom);
			t = _padding; _padding = new Thickness(t.Right, t.Top, t.Left, t.Bottom);
			t = _margins; _margins = new Thickness(t.Right, t.Top, t.Left, t.Bottom);
			Corners c = _corners; _corners = new Corners(c.RightTop, c.LeftTop, c.RightBottom, c.LeftBottom);
			if (_borderEdges != null)
			{
				if (_borderEdges.Left != Color.Transparent || _borderEdges.Right != Color.Transparent)
				{
					Color color = _borderEdges.Left;
					_borderEdges.Left = _borderEdges.Right;
					_borderEdges.Right = color;
				}
			}
			if (_styleHot != null)
				_styleHot.UpdateRTL();
		}

		/// <summary>
		/// Paints in this fixed order: margins, shadow, border, background fill, background image,
		/// then content inside the padding. Each step draws on top of the previous one.
		/// </summary>
		internal void DrawStyle(Graphics	g, Element element, object content, Rectangle rect)
		{
			// apply margins:
			rect = _margins.Deflate(rect);

			// draw shadow here, since border may be disabled:
			if (_shadow)
			{
				using (GraphicsPath shadowborder = GetGraphicsPath(rect))
					for (int i = 1; i <= _SHADOW_SCALE; i++)
					{
						Rectangle r = rect;
						r.Offset(i, i);
						using (GraphicsPath gp = GetGraphicsPath(r))
						using (Region rgn = new Region(gp))
						using (Brush shadow = new SolidBrush(Color.FromArgb(140 - 30 * i, Color.Black)))
						{
							// Each layer is the shape shifted by i pixels with the unshifted shape
							// cut out, so only the sliver sticking out to the right and bottom is
							// painted. Alpha falls 110, 80, 50, 20 across the four layers.
							rgn.Exclude(shadowborder);
							g.FillRegion(shadow, rgn);
						}
					}
			}

			// fill border
			if (!_border.IsEmpty)
			{
				if (_borderBrush != null)
				{
					using (GraphicsPath gp = GetBorderPath(rect))
						g.FillPath(_borderBrush, gp);
				}
				if (!_borderEdges.IsEmpty)
					_borderEdges.DrawBorderEdges(g, rect, _corners, _border);

				// fit content into border
				rect = _border.Deflate(rect);
			}

			// A border thicker than the rectangle leaves no room, so background, image and content
			// are all skipped.
			if (rect.Width > 0 && rect.Height > 0)
			{
				// fill background
				Brush b = _backAttrs.GetBrush(rect);
				if (b != null)
				{
					// The background outline is inset by the border so rounded corners follow the
					// border's inner curve.
					using (GraphicsPath gp = GetBackPath(rect))
						g.FillPath(b, gp);
				}

				// fill image
				if (_backImage != null)
				{
					if (_corners.IsEmpty)
						DrawImage(g, _backImage, rect, _backImageScaling, _backImageAlignment);
					else
					{
						// clip background image to path
						Region r = g.Clip;
						using (GraphicsPath gp = GetBackPath(rect))
						using (Region region = new Region(gp))
						{
							g.IntersectClip(region);
							DrawImage(g, _backImage, rect, _backImageScaling, _backImageAlignment);
							g.Clip = r;
						}
					}
				}

				rect = _padding.Deflate(rect);
				// Null content draws nothing; an empty string still goes through Draw.
				if (rect.Width > 0 && rect.Height > 0 && content != null)
					Draw(g, element, content, rect);
			}
		}

		internal static void DrawImage(Graphics g, Image bmp, Rectangle rect, ImageScaling mode, ImageAlignment align)
		{
			float kx = 1.0f;
			float ky = 1.0f;

			// calculate aligned rectangle:
			switch (mode)
			{
				case ImageScaling.Clip:
					break;

				case ImageScaling.Stretch:
					g.DrawImage(bmp, rect);
					return;

				case ImageScaling.Scale:
				{
					Size s = bmp.Size;
					if (s.Width > 0 && s.Height > 0)
					{
						// Uniform scale that fits both axes. A 50×50 image in a 100×40 rectangle
						// gets min(2, 0.8) = 0.8, so it is drawn at 40×40.
						float k = Math.Min((float)rect.Width / (float)s.Width, (float)rect.Height / (float)s.Height);
						kx = ky = k;
					}
					break;
				}

				case ImageScaling.Tile:
				{
					using (TextureBrush brush = new TextureBrush(bmp, WrapMode.Tile))
					{
						// Moves the texture origin to the rectangle's corner so tiling starts
						// there rather than at the surface origin.
						brush.TranslateTransform(rect.X, rect.Y);
						g.FillRectangle(brush, rect);
					}
					return;
				}

				case ImageScaling.TileStretch:
				case ImageScaling.TileStretchHorizontal:
				case ImageScaling.TileStretchVertical:
					DrawImage(g, bmp, rect, mode);
					return;

				default:
					return;
			}

			Rectangle rText = rect;
			rText.Width = (int)((float)bmp.Width * kx + 0.5f);
			rText.Height = (int)((float)bmp.Height * ky + 0.5f);
			rText = AlignRectangle(rect, rText, align);

			// When the aligned image is larger than the rectangle, drawing is clipped to the
			// rectangle and the previous clip is restored afterwards.
			if (rect.Contains(rText))
				g.DrawImage(bmp, rText);
			else
			{
				if (bmp is Metafile)
					bmp = new Bitmap(bmp);
				Region reg = g.Clip;
				g.IntersectClip(rect);
				g.DrawImage(bmp, rText);
				g.Clip = reg;
			}
		}

		internal Size GetContentSize(Element el, Graphics g, object content)
		{
			return GetContentSize(el, g, content, -1);
		}

		internal Size GetContentSize(Element el, Graphics g, object content, int width)
		{
			// for images, return the actual size:
			Image img = content as Image;
			if (img != null)
				return img.Size;

			byte[] bytes = content as byte[];
			if (bytes != null)
			{
				using (Image decoded = ByteArrayToImage(bytes))
				{
					if (decoded != null)
						return decoded.Size;
				}
			}

			// get font, string
			Font font = GetFont(el);
			string str = GetStringContent(content);

			// measure string
			bool empty = false;
			// Empty text is measured as "0" so the returned height is still one line of the font.
			// The width is then forced to 0, and any wrap width is ignored.
			if (str == null || str.Length == 0)
			{
				str = "0";
				empty = true;
				width = -1;
			}
			// A negative width means no wrapping limit.
			if (width < 0)
				width = int.MaxValue;
			Size size;
			// Each measuring path matches the engine Draw uses for the same direction: GDI+
			// MeasureString for rotated text and TextRenderer for normal text. Mixing them would
			// give sizes that don't fit the drawn text.
			if (_textDirection != TextDirection.Normal)
			{
				// Turned on only for this measurement and left cleared afterwards; no StyleChanged
				// is raised.
				_stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
				SizeF sz = g.MeasureString(str, font, width, _stringFormat);
				_stringFormat.FormatFlags &= ~StringFormatFlags.MeasureTrailingSpaces;
				size = Size.Ceiling(sz);
			}
			else
				size = TextRenderer.MeasureText(g, str, font, new Size(width, 0), _textFlags);

			if (empty)
				size.Width = 0;
			return size;
		}

		/// <summary>
		/// True when this style or any of its four state styles draws a shadow.
		/// </summary>
		internal bool HaveShadow()
		{
			if (Shadow)
				return true;
			if (Hot != null && Hot.Shadow)
				return true;
			if (Pressed != null && Pressed.Shadow)
				return true;
			if (HotPressed != null && HotPressed.Shadow)
				return true;
			return Disabled != null && Disabled.Shadow;
		}

		internal static Font GetFont(Element el)
		{
			Element e = el;
			while (e != null)
			{
				Style s = e.GetStyleInternal();
				if (s != null && s._font!=null)
					return s._font;
				e = e.Parent;
			}
			return DefaultStyle._font;
		}
		/// <summary>
		/// Keyed on _font rather than _fontHeight, so the cached value always belongs to the same
		/// style that GetFont would pick.
		/// </summary>
		internal static int GetFontHeight(Element el)
		{
			Element e = el;
			while (e != null)
			{
				Style s = e.GetStyleInternal();
				if (s != null && s._font != null)
					return s._fontHeight;
				e = e.Parent;
			}
			return DefaultStyle._fontHeight;
		}

		internal static Brush GetForeBrush(Element el)
		{
			bool isEnabled = el.IsEnabled;
			Element e = el;
			while (e != null)
			{
				Style s = e.GetStyleInternal();
				if (s != null && s._foreBrush != null)
				{
					// A disabled element shows gray text only when the brush comes from a style
					// that is that element's own Style. A brush taken from any other style that
					// GetStyleInternal returns is used unchanged.
					if (!isEnabled && Object.ReferenceEquals(s, e.Style))
						return SystemBrushes.GrayText;
					return s._foreBrush;
				}
				e = e.Parent;
			}
			if (!isEnabled)
				return SystemBrushes.GrayText;
			return DefaultStyle._foreBrush;
		}

		/// <summary>
		/// Must resolve the same way as GetForeBrush. Draw uses this colour for TextRenderer and
		/// the brush for DrawString, so a difference would make rotated and normal text disagree.
		/// </summary>
		internal static Color GetForeColor(Element el)
		{
			bool isEnabled = el.IsEnabled;
			Element e = el;
			while (e != null)
			{
				Style s = e.GetStyleInternal();
				if (s != null && s._foreBrush != null)
				{
					if (!isEnabled && Object.ReferenceEquals(s, e.Style))
						return SystemColors.GrayText;
					return s._foreColor;
				}
				e = e.Parent;
			}
			if (!isEnabled)
				return SystemColors.GrayText;

			return DefaultStyle.ForeColor;
		}

		internal static Color GetBackColor(Element el)
		{
			Element e = el;
			while (e != null)
			{
				Style s = e.GetStyleInternal();
				if (s != null)
				{
					// A fully transparent colour counts as not set, so the lookup continues up the
					// parent chain.
					if (s.BackColor.A > 0)
						return s.BackColor;
				}
				e = e.Parent;
			}
			return DefaultStyle.BackColor;
		}

		/// <summary>
		/// Every setter must end here. This keeps _textFlags in step with _stringFormat and is the
		/// single place that refuses changes to a locked style. The flags are rebuilt before the
		/// event is raised, so handlers see them already updated.
		/// </summary>
		internal void Changed()
		{
			if (_locked)
				throw new Exception("Cannot change locked style.");
			_textFlags = MapStringFormatToTextFormat(_stringFormat, _fontPadding);
			OnStyleChanged(EventArgs.Empty);
		}

		#endregion

		#region private

		private void Draw(Graphics g, Element element, object content, Rectangle rect)
		{
			string s = content as string;
			if (s != null)
			{
				switch (_textDirection)
				{
					case TextDirection.Normal:
						TextRenderer.DrawText(g, s, GetFont(element), rect, GetForeColor(element), _textFlags);
						break;
					case TextDirection.Up:
						using (Matrix m = new Matrix())
						{
							Matrix old = g.Transform;
							// Up rotates the same vertical layout used for Down by 180 degrees
							// around the rectangle's centre, so the text stays inside rect. The
							// previous transform is put back afterwards.
							m.RotateAt(180f, new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2));
							g.MultiplyTransform(m);
							g.DrawString(s, GetFont(element), GetForeBrush(element), rect, _stringFormat);
							g.Transform = old;
						}
						break;
					case TextDirection.Down:
						g.DrawString(s, GetFont(element), GetForeBrush(element), rect, _stringFormat);
						break;
				}
				return;
			}
			Image img = content as Image;
			bool ownImage = false;
			if (img == null)
			{
				byte[] bytes = content as byte[];
				if (bytes != null)
				{
					img = ByteArrayToImage(bytes);
					ownImage = img != null;
				}
			}
			if (img != null)
			{
				try
				{
					// A disabled element gets a greyed copy of its image, disposed after the draw.
					if (!element.IsEnabled)
					{
						Image disabled = DisableImage(img);
						if (ownImage)
							img.Dispose();
						img = disabled;
						ownImage = true;
					}
					DrawImage(g, img, rect, ImageScaling, ImageAlignment);
				}
				finally
				{
					if (ownImage)
						img.Dispose();
				}
				return;
			}
			// Content that is neither a string nor an image is formatted and drawn with
			// TextRenderer whatever the TextDirection.
			s = GetStringContent(content);
			TextRenderer.DrawText(g, s, GetFont(element), rect, GetForeColor(element), _textFlags);
		}

		private string GetStringContent(object content)
		{
			string s = content as string;
			if (s != null)
				return s;
			IFormattable iformat = content as IFormattable;
			// Format applies only to IFormattable values and uses the current culture. Null
			// content becomes an empty string.
			if (iformat != null && this.Format.Length > 0)
				return iformat.ToString(this.Format, CultureInfo.CurrentCulture);
			return content != null ? content.ToString() : string.Empty;
		}

		internal GraphicsPath GetGraphicsPath(Rectangle rect)
		{
			GraphicsPath gp = new GraphicsPath();
			SetCorners(gp, rect, Thickness.Empty);
			return (gp);
		}

		/// <summary>
		/// The outer outline and the inner outline are kept as separate figures. FillPath uses the
		/// default Alternate fill mode, so only the ring between them is painted. When the border
		/// swallows the whole rectangle, only the outer figure remains.
		/// </summary>
		private GraphicsPath GetBorderPath(Rectangle rect)
		{
			GraphicsPath gp = GetGraphicsPath(rect);
			rect = _border.Deflate(rect);
			if (rect.Width > 0 && rect.Height > 0)
			{
				gp.CloseFigure();
				SetCorners(gp, rect, _border);
			}
			return gp;
		}

		private GraphicsPath GetBackPath(Rectangle rect)
		{
			GraphicsPath gp = new GraphicsPath();
			SetCorners(gp, rect, _border);
			return gp;
		}
		/// <summary>
		/// Traces one closed outline clockwise: top edge, right-top arc, right edge, right-bottom
		/// arc, bottom edge, left-bottom arc, left edge, left-top arc. Each corner box is sized
		/// from its radius minus the inset on that side. With radius 6 and a border of 2, the box
		/// is 8 pixels, which matches the inner curve of the border. When a box collapses to zero
		/// its arc is skipped and the lines meet at a square corner.
		/// </summary>
		internal void SetCorners(GraphicsPath gp, Rectangle rect, Thickness inner)
		{
			Corners corners = _corners;
			Rectangle rectLT = CreateCornerRect(rect, corners.LeftTop - inner.Left, corners.LeftTop - inner.Top);
			Rectangle rectRT = CreateCornerRect(rect, corners.RightTop - inner.Right, corners.RightTop - inner.Top);
			Rectangle rectLB = CreateCornerRect(rect, corners.LeftBottom - inner.Left, corners.LeftBottom - inner.Bottom);
			Rectangle rectRB = CreateCornerRect(rect, corners.RightBottom - inner.Right, corners.RightBottom - inner.Bottom);
			rectRT.X = rect.Right - rectRT.Width;
			rectRB.X = rect.Right - rectRB.Width;
			rectLB.Y = rect.Bottom - rectLB.Height;
			rectRB.Y = rect.Bottom - rectRB.Height;
			gp.AddLine(rectLT.X + rectLT.Width / 2, rectLT.Y, rectRT.X + rectRT.Width / 2, rectRT.Y);  // top
			if (rectRT.Width > 1 && rectRT.Height > 0)
				gp.AddArc(rectRT.X, rectRT.Y, rectRT.Width - 1, rectRT.Height, 270, 90);
			gp.AddLine(rectRT.Right, rectRT.Y + rectRT.Height / 2, rectRB.Right, rectRB.Bottom - rectRB.Height / 2); // right
			if (rectRB.Width > 1 && rectRB.Height > 1)
				gp.AddArc(rectRB.X, rectRB.Y, rectRB.Width - 1, rectRB.Height - 1, 0, 90);
			gp.AddLine(rectRB.Right - rectRB.Width / 2, rectRB.Bottom, rectLB.X + rectLB.Width / 2, rectLB.Bottom);  // bottom
			if (rectLB.Width > 0 && rectLB.Height > 1)
				gp.AddArc(rectLB.X, rectLB.Y, rectLB.Width, rectLB.Height - 1, 90, 90);
			gp.AddLine(rectLB.X, rectLB.Bottom - rectLB.Height / 2, rectLT.X, rectLT.Y + rectLT.Height / 2);
			if (rectLT.Width > 0 && rectLT.Height > 0)
				gp.AddArc(rectLT.X, rectLT.Y, rectLT.Width, rectLT.Height, 180, 90);
		}

		private Rectangle CreateCornerRect(Rectangle rect, int cx, int cy)
		{
			// A corner box is twice the effective radius, clamped to half the side and never below
			// 0. With radius 10 on a 20-pixel-high rectangle the height is min(10, 20) = 10, so
			// two corners never overlap.
			rect.Width = Math.Max(0, Math.Min(rect.Width / 2, 2 * cx));
			rect.Height = Math.Max(0, Math.Min(rect.Height / 2, 2 * cy));
			return (rect);
		}

		private static TextFormatFlags MapStringFormatToTextFormat(StringFormat fmt, bool fontPadding)
		{
			// TextRenderer is told to keep the Graphics clip and translation, so text stays inside
			// regions clipped in DrawStyle and follows any scrolling offset.
			TextFormatFlags tf = TextFormatFlags.TextBoxControl | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.PreserveGraphicsTranslateTransform;
			if ((fmt.FormatFlags & StringFormatFlags.NoClip) != 0)
				tf |= TextFormatFlags.NoClipping;
			if (!fontPadding)
				tf |= TextFormatFlags.NoPadding;
			if ((fmt.FormatFlags & StringFormatFlags.NoWrap) == 0)
				tf |= TextFormatFlags.WordBreak;
			switch (fmt.Trimming)
			{
				case StringTrimming.Character:
				case StringTrimming.Word:
					// Any trimming mode forces a single line, so trimmed text never wraps even
					// when WordWrap is true.
					tf |= TextFormatFlags.SingleLine;
					tf |= TextFormatFlags.WordBreak;
					break;
				case StringTrimming.EllipsisPath:
					tf |= TextFormatFlags.SingleLine;
					tf |= TextFormatFlags.PathEllipsis;
					break;
				case StringTrimming.EllipsisCharacter:
				case StringTrimming.EllipsisWord:
					tf |= TextFormatFlags.SingleLine;
					tf |= TextFormatFlags.WordEllipsis;
					break;
			}
			switch (fmt.Alignment)
			{
				case StringAlignment.Center:
					tf |= TextFormatFlags.HorizontalCenter;
					break;
				case StringAlignment.Far:
					tf |= TextFormatFlags.Right;
					break;
			}
			switch (fmt.LineAlignment)
			{
				case StringAlignment.Center:
					tf |= TextFormatFlags.VerticalCenter;
					break;
				case StringAlignment.Far:
					tf |= TextFormatFlags.Bottom;
					break;
			}
			switch (fmt.HotkeyPrefix)
			{
				// With HotkeyPrefix.None an '&' is drawn literally instead of being read as a
				// mnemonic marker.
				case HotkeyPrefix.None:
					tf |= TextFormatFlags.NoPrefix;
					break;
				case HotkeyPrefix.Hide:
					tf |= TextFormatFlags.HidePrefix;
					break;
			}
			return (tf);
		}

		private void Copy(Style source, bool merge)
		{
			object[] index = new object[0];
			// copy properties, except for Name and Locked:
			PropertyInfo[] pi = typeof(Style).GetProperties(BindingFlags.Public | BindingFlags.Instance);
			foreach (PropertyInfo p in pi)
			{
				// Properties hidden from serialization are left out, which excludes the brush
				// properties. Their colour counterparts carry those values instead, so a non-solid
				// brush is not transferred. Every property that is set raises its own
				// StyleChanged.
				if (p.Name == "Name" || p.Name == "Locked" || !UsableInStyle(p))
					continue;

				// get original value
				object v = p.GetValue(source, index);

				// Merge skips any value equal to the property's DefaultValue, so only settings
				// that differ from the default overwrite this style. A property with no
				// DefaultValue attribute is compared against null, which means Flags is always
				// copied.
				if (merge)	// don't copy defaults
				{
					// get default value
					object dv = null;
					object[] a = p.GetCustomAttributes(typeof(DefaultValueAttribute), true);
					if (a.Length > 0)
						dv = ((DefaultValueAttribute)a[0]).Value;
					if (object.Equals(dv, v))
						continue;
				}

				// clone values
				if (p.PropertyType.IsClass && v != null)
				{
					// Style itself does not implement ICloneable, so Hot, Pressed, HotPressed and
					// Disabled end up shared with the source rather than copied.
					System.ICloneable s = v as System.ICloneable;
					if (s != null)
						v = s.Clone();
				}

				// set new value
				p.SetValue(this, v, index);
			}
		}

		private static bool UsableInStyle(PropertyInfo pi)
		{
			if (!pi.CanRead || !pi.CanWrite)
				return (false);
			object[] a = pi.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), true);
			if (a.Length > 0 && ((DesignerSerializationVisibilityAttribute)a[0]).Visibility == DesignerSerializationVisibility.Hidden)
				return (false);
			return (true);
		}

		// convert byte array to image
		private static Image ByteArrayToImage(byte[] data)
		{
			if (data == null)
				return (null);
			int start = 0;
			// Arrays starting with this two-byte marker are decoded from the first "BM" found: at
			// offset 78, or otherwise searching from the offset computed from bytes 2 and 14. If
			// no "BM" is found the result is null.
			if (data.Length >= 80 && data[0] == 21 && data[1] == 28)
			{
				start = 78;
				if (data[start] != 66 || data[start + 1] != 77)       // no BM
				{
					start = data[2] + data[14];       // first BMP header
					for (; start < data.Length - 1; start++)
						if (data[start] == 66 && data[start + 1] == 77)   // ...BM...
							break;
				}
				if (data[start] != 66 || data[start + 1] != 77)
					return (null);
			}
			try
			{
				// The stream is left open because Image.FromStream needs it for the image's
				// lifetime. Data that cannot be decoded returns null instead of throwing.
				MemoryStream ms = new MemoryStream(data, start, data.Length - start);
				return (Image.FromStream(ms));
			}
			catch { }
			return (null);
		}

		// align rectangle in another:
		private static Rectangle AlignRectangle(Rectangle rect, Rectangle rText, ImageAlignment align)
		{
			// w and h go negative when the content is larger than the rectangle, which shifts it
			// left or up. Halving rounds toward zero, so a 40-pixel image in a 100-pixel rectangle
			// centres at offset 30.
			int w = rect.Width - rText.Width;
			int h = rect.Height - rText.Height;
			switch (align)
			{
				case ImageAlignment.RightTop:
					rText.Offset(w, 0);
					break;
				case ImageAlignment.CenterTop:
					rText.Offset(w / 2, 0);
					break;
				case ImageAlignment.LeftCenter:
					rText.Offset(0, h / 2);
					break;
				case ImageAlignment.RightCenter:
					rText.Offset(w, h / 2);
					break;
				case ImageAlignment.CenterCenter:
					rText.Offset(w / 2, h / 2);
					break;
				case ImageAlignment.LeftBottom:
					rText.Offset(0, h);
					break;
				case ImageAlignment.RightBottom:
					rText.Offset(w, h);
					break;
				case ImageAlignment.CenterBottom:
					rText.Offset(w / 2, h);
					break;
				case ImageAlignment.LeftTop: // do nothing
					break;
			}
			return rText;
		}

		private static void DrawImage(Graphics g, Image bmp, Rectangle rect, ImageScaling mode)
		{
			// Nine-slice stretch. Each edge band is a third of the smaller of the image and target
			// size, and at least 1 pixel. For a 30×30 image in a 200×60 rectangle, the 10×10
			// corners are copied unscaled, the edges stretch along one axis, and the middle
			// stretches both ways.
			Size size = new Size(
				Math.Max(1, Math.Min(bmp.Width / 3, rect.Width / 3)),
				Math.Max(1, Math.Min(bmp.Height / 3, rect.Height / 3)));

			switch (mode)
			{
				// Zeroing one band drops the corners and that pair of edges. Horizontal mode keeps
				// only the left and right columns and the middle, each at full height.
				case ImageScaling.TileStretchHorizontal:
					size.Height = 0;
					break;
				case ImageScaling.TileStretchVertical:
					size.Width = 0;
					break;
			}

			if (size.Height > 0 && size.Width > 0)
			{
				// fill corners:
				Rectangle trg = new Rectangle(rect.Location, size);
				Rectangle src = new Rectangle(Point.Empty, size);
				g.DrawImage(bmp, trg, src, GraphicsUnit.Pixel);
				trg.X = rect.Right - size.Width;
				src.X = bmp.Width - size.Width;
				g.DrawImage(bmp, trg, src, GraphicsUnit.Pixel);

				trg = new Rectangle(new Point(rect.X, rect.Bottom - size.Height), size);
				src = new Rectangle(new Point(0, bmp.Height - size.Height), size);
				g.DrawImage(bmp, trg, src, GraphicsUnit.Pixel);
				trg.X = rect.Right - size.Width;
				src.X = bmp.Width - size.Width;
				g.DrawImage(bmp, trg, src, GraphicsUnit.Pixel);
			}

			// fill horizontal edges:
			if (size.Height > 0)
			{
				Rectangle trg = new Rectangle(rect.X + size.Width, rect.Y, rect.Width - 2 * size.Width, size.Height);
				Rectangle src = new Rectangle(size.Width, 0, bmp.Width - 2 * size.Width, size.Height);
				g.DrawImage(bmp, trg, src, GraphicsUnit.Pixel);
				trg.Y = rect.Bottom - size.Height;
				src.Y = bmp.Height - size.Height;
				g.DrawImage(bmp, trg, src, GraphicsUnit.Pixel);
			}

			// fill vertical edges:
			if (size.Width > 0)
			{
				Rectangle trg = new Rectangle(rect.X, rect.Y + size.Height, size.Width, rect.Height - 2 * size.Height);
				Rectangle src = new Rectangle(0, size.Height, size.Width, bmp.Height - 2 * size.Height);
				g.DrawImage(bmp, trg, src, GraphicsUnit.Pixel);
				trg.X = rect.Right - size.Width;
				src.X = bmp.Width - size.Width;
				g.DrawImage(bmp, trg, src, GraphicsUnit.Pixel);
			}

			// fill middle:
			Rectangle t = new Rectangle(rect.X + size.Width, rect.Y + size.Height, rect.Width - 2 * size.Width, rect.Height - 2 * size.Height);
			Rectangle s = new Rectangle(size.Width, size.Height, bmp.Width - 2 * size.Width, bmp.Height - 2 * size.Height);
			g.DrawImage(bmp, t, s, GraphicsUnit.Pixel);
		}

		internal static Color BrushToColor(Brush b)
		{
			SolidBrush s = b as SolidBrush;
			if (s != null)
				return s.Color;
			return Color.Transparent;
		}

		internal static Brush ColorToBrush(Color c)
		{
			// Transparent maps to a null brush, and BrushToColor maps null or a non-solid brush
			// back to Transparent. Setting ForeColor to Transparent therefore clears ForeBrush,
			// and the text brush is then taken from a parent style.
			if (!Object.Equals(c, Color.Transparent))
				return new SolidBrush(c);
			return null;
		}

		private static Image DisableImage(Image img)
		{
			Bitmap bmp = new Bitmap(img);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				ControlPaint.DrawImageDisabled(g, img, 0, 0, Color.Transparent);
			}
			return bmp;
		}

		#endregion
	}
}
