using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace C1.Framework
{
	/// <summary>
	/// Defines the visual attributes of a <see cref="Element"/>.
	/// </summary>
	/// <include file='CDocs/Framework.xml' path='Framework/Style/Class/*'/>
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	internal class Style
	{
		// shadow constants
		internal const int SHADOW_SIZE = 4; // pixels	

		// P R I V A T E   F I E L D S

		private string _name;
		private bool _locked;

		private Brush _brFore;
		private Brush _brBorder;
		private Color _foreColor;
		private Thickness _margins;
		private Thickness _border;
		private Thickness _padding;
		private Font _font;
		private int _fontDescent;
		private	bool _fontPadding;
		private Alignment _alignH;
		private Alignment _alignV;
		private ImageAlignment _alignImg;
		private ImageScaling _scaleImg;
		private int _width = -1;
		private int _height = -1;
		private string _format;
		private BackgroundBrushProvider _brBack = new BackgroundBrushProvider();
		private Image _imgBack;
		private ImageAlignment _alignImgBack;
		private ImageScaling _scaleImgBack;
		private Size _childSpacing;
		private int _indent;
		private bool _shadow;
		private RightToLeft _rtl = RightToLeft.Inherit;
		private Cursor _cursor;
		private StringFormat _fmt;
		private TextFormatFlags _tfFlags;
		private Corners _corners;
		private BorderEdges _borderEdges;
		private TextDirection _textDirection;
		private int _hotDelay;

		private StyleFlags _flags;
		private Style _hot;
		private Style _pressed;
		private Style _hotPressed;
		private Style _disabled;

		private static Style _default;

		// C o n s t r u c t   a n d   d i s p o s e

		/// <summary>
		/// Initializes a new instance of the <see cref="Style"/> class with the specified name.
		/// </summary>
		/// <param name="name">Name for the new instance.</param>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/Constructor/member[@name="M:#ctor(System.String)"]/*'/>
		public Style(string name)
		{
			_name = name;
			// Each style owns this StringFormat and changes it in place: Clip, WordWrap, Trimming,
			// the alignments, HotkeyPrefix and TextDirection are all stored in it.
			_fmt = new StringFormat(StringFormat.GenericTypographic);
			// Bug fix to make the style.TextDirection and element.TextDirection work together.
			// These two lines can remove the StringFormatFlags.NoClip and  StringFormatFlags.LineLimit
			// which are preset in the StringFormat.GenericTypograph. 
			_fmt.FormatFlags &= ~StringFormatFlags.NoClip;
			_fmt.FormatFlags &= ~StringFormatFlags.LineLimit;
			_fmt.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			//
			BorderBrush = Brushes.Black;
			BackImageScaling = ImageScaling.TileStretch;
			_width = _height = -1;
			Clip = true;
			Margins = Border = Padding = Thickness.Empty;
			Corners = Corners.Empty;
			_borderEdges = new BorderEdges(this);
			// This is computed last, after FontPadding and the _fmt flags reach their initial
			// values.
			_tfFlags = GetTextFormatFlags(_fmt, _fontPadding);
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Style"/> class with no name.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/Constructor/member[@name="M:#ctor"]/*'/>
		public Style()
			: this(string.Empty)
		{
		}
		/// <summary>
		/// Gets or sets the name of the style.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/Name/*'/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
		/// <summary>
		/// Gets or sets whether properties of this style
		/// may be changed.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/Locked/*'/>
		[DefaultValue(false)]
		[Browsable(false)]
		public bool Locked
		{
			get { return _locked; }
			set
			{
				// Only the state styles present at this moment are locked or unlocked. A state
				// style assigned later keeps its own Locked value.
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

		// R E N D E R   S T Y L E   P R O P E R T I E S

		/// <summary>
		/// Gets or sets the font used to paint text.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/Font/*'/>
		[Category("Text")]
		[DefaultValue(null)]
		[Description("Gets or sets the font used to paint text.")]
		public Font Font
		{
			get { return _font; }
			set 
			{
				if (_font != value)
				{
					// save the value
					_font = value;

					// cache font descent for perf
					_fontDescent = 0;
					if (value != null)
					{
						FontStyle style = value.Style;
						FontFamily font = value.FontFamily;
						// Caches the descent in pixels as the font height scaled by the
						// descent-to-em ratio, rounded. Example: a descent of 400 in an em of 2000
						// at a font height of 15 gives 15*0.2+0.5 = 3.5, which is stored as 3. A
						// null font stores 0.
						float ratio = (float)font.GetCellDescent(style) / (float)font.GetEmHeight(style);
						_fontDescent = (int)(value.Height * ratio + 0.5f);
					}

					// notify change
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the brush used to paint the background interior.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/BackBrush/*'/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Background")]
		public Brush BackBrush
		{
			get { return _brBack.Brush; }
			set
			{
				if (_brBack.Brush != value)
				{
					_brBack.Brush = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the background image.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/BackImage/*'/>
		[Description("Gets or sets the background image for the element.")]
		[Category("Background")]
		[DefaultValue(null)]
		public Image BackImage
		{
			get { return _imgBack; }
			set
			{
				if (_imgBack != value)
				{
					_imgBack = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the alignment used to render the background image.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/BackImageAlignment/*'/>
		[Category("Background")]
		[DefaultValue(ImageAlignment.LeftTop)]
		[Description("Gets or sets the alignment used to render the background image.")]
		public ImageAlignment BackImageAlignment
		{
			get { return _alignImgBack; }
			set
			{
				if (_alignImgBack != value)
				{
					_alignImgBack = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the scaling used to render the background image.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/BackImageScaling/*'/>
		[Description("Gets or sets the scaling used to render the background image.")]
		[Category("Background")]
		[DefaultValue(ImageScaling.TileStretch)]
		public ImageScaling BackImageScaling
		{
			get { return _scaleImgBack; }
			set
			{
				if (_scaleImgBack != value)
				{
					_scaleImgBack = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the brush used to paint the foreground.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/ForeBrush/*'/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Text")]
		public Brush ForeBrush
		{
			get { return _brFore; }
			set 
			{ 
				if (_brFore != value)
				{
					// When the brush is not a SolidBrush, the cached color falls back to Black.
					_foreColor = (value is SolidBrush) ? ((SolidBrush)value).Color : Color.Black;
					_brFore = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the brush used to paint the border.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/BorderBrush/*'/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Background")]
		public Brush BorderBrush
		{
			get { return _brBorder; }
			set 
			{ 
				if (_brBorder != value)
				{
					_brBorder = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the thickness of the padding between the element edges and its content.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/Padding/*'/>
		[Description("Gets or sets the thickness of the padding between the element edges and its content.")]
		[Category("Layout")]
		[DefaultValue(typeof(Thickness), "0")]
		public Thickness Padding
		{
			get { return _padding; }
			set 
			{
				if (_padding != value)
				{
					_padding = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the thickness of the border around the element.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/Border/*'/>
		[Description("Gets or sets the thickness of the border around the element.")]
		[DefaultValue(typeof(Thickness), "0")]
		[Category("Border")]
		public Thickness Border
		{
			get { return _border; }
			set 
			{
				if (_border != value)
				{
					_border = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the border color.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/BorderColor/*'/>
		[DefaultValue(typeof(Color), "Black")]
		[Description("Gets or sets the border color.")]
		[Category("Border")]
		public Color BorderColor
		{
			get { return ColorFromBrush(this.BorderBrush); }
			set { this.BorderBrush = BrushFromColor(value); }
		}
		/// <summary>
		/// Gets border edges property.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/BorderColor/*'/>
		[Category("Border")]
		[DefaultValue(typeof(BorderEdges), "(Empty)")]
		[TypeConverter(typeof(C1.Framework.BorderEdgesConverter))]
		[Description("Gets or sets the border color.")]
		public BorderEdges BorderEdges
		{
			get { return _borderEdges; }
			set
			{
				// The edges are pointed back at this style. A null value is stored without raising
				// StyleChanged.
				_borderEdges = value;
				if (_borderEdges != null)
				{
					_borderEdges.Style = this;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the radii of the element corners.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/Corners/*'/>
		[Description("Gets or sets the radii of the element corners.")]
		[Category("Border")]
		[DefaultValue(typeof(Corners), "0")]
		public Corners Corners
		{
			get { return _corners; }
			set 
			{
				if (_corners != value)
				{
					_corners = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the thickness of the margins around the element.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/Margins/*'/>
		[DefaultValue(typeof(Thickness), "0")]
		[Description("Gets or sets the thickness of the margins around the element.")]
		[Category("Layout")]
		public Thickness Margins
		{
			get { return _margins; }
			set 
			{
				if (_margins != value)
				{
					_margins = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets whether text content should be clipped to the element area.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/Clip/*'/>
		[Category("Text")]
		[Description("Gets or sets whether text content should be clipped to the element area.")]
		[DefaultValue(true)]
		public bool Clip
		{
			get { return (_fmt.FormatFlags & StringFormatFlags.NoClip) == 0; }
			set 
			{
				if (Clip != value)
				{
					_fmt.FormatFlags = value
						? _fmt.FormatFlags & ~StringFormatFlags.NoClip
						: _fmt.FormatFlags | StringFormatFlags.NoClip;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets whether text bounding rectangle should include padding.
		/// </summary>
		[Description("Gets or sets whether text bounding rectangle should include padding.")]
		[Category("Text")]
		[DefaultValue(false)]
		public bool FontPadding
		{
			get { return _fontPadding; }
			set
			{
				if (_fontPadding != value)
				{
					_fontPadding = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets how elements should be aligned in the horizontal direction.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/HorizontalAlignment/*'/>
		[Category("Layout")]
		[DefaultValue(Alignment.NotSet)]
		[Description("Gets or sets how elements should be aligned in the horizontal direction.")]
		public Alignment HorizontalAlignment
		{
			get { return _alignH; }
			set 
			{
				if (_alignH != value)
				{
					_alignH = value;
					// Spread is treated like Center for text. NotSet and any other value map to
					// Near.
					switch (value)
					{
						case Alignment.Far:
							_fmt.Alignment = StringAlignment.Far;
							break;
						case Alignment.Center:
						case Alignment.Spread:
							_fmt.Alignment = StringAlignment.Center;
							break;
						default:
							_fmt.Alignment = StringAlignment.Near;
							break;
					}
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets how elements should be aligned in the vertical direction.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/VerticalAlignment/*'/>
		[Description("Gets or sets how elements should be aligned in the vertical direction.")]
		[Category("Layout")]
		[DefaultValue(Alignment.NotSet)]
		public Alignment VerticalAlignment
		{
			get { return _alignV; }
			set 
			{
				if (_alignV != value)
				{
					_alignV = value;
					switch (value)
					{
						case Alignment.Far:
							_fmt.LineAlignment = StringAlignment.Far;
							break;
						case Alignment.Center:
						case Alignment.Spread:
							_fmt.LineAlignment = StringAlignment.Center;
							break;
						default:
							_fmt.LineAlignment = StringAlignment.Near;
							break;
					}
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets how images should be aligned within the element.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/ImageAlignment/*'/>
		[Category("Image")]
		[DefaultValue(ImageAlignment.LeftTop)]
		[Description("Gets or sets how images should be aligned within the element.")]
		public ImageAlignment ImageAlignment
		{
			get { return _alignImg; }
			set 
			{
				if (_alignImg != value)
				{
					_alignImg = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets how images should be scaled within the element.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/ImageScaling/*'/>
		[Description("Gets or sets how images should be scaled within the element.")]
		[DefaultValue(ImageScaling.Clip)]
		[Category("Image")]
		public ImageScaling ImageScaling
		{
			get { return _scaleImg; }
			set 
			{
				if (_scaleImg != value)
				{
					_scaleImg = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets whether text should be allowed to wrap within the element.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/WordWrap/*'/>
		[DefaultValue(true)]
		[Category("Text")]
		[Description("Gets or sets whether text should be allowed to wrap within the element.")]
		public bool WordWrap
		{
			get { return (_fmt.FormatFlags & StringFormatFlags.NoWrap) == 0; }
			set 
			{
				if (WordWrap != value)
				{
					_fmt.FormatFlags = value
						? _fmt.FormatFlags & ~StringFormatFlags.NoWrap
						: _fmt.FormatFlags | StringFormatFlags.NoWrap;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets how to trim characters that do not fit in the space available.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/Trimming/*'/>
		[DefaultValue(StringTrimming.None)]
		[Description("Gets or sets how to trim characters that do not fit in the space available.")]
		[Category("Text")]
		public StringTrimming Trimming
		{
			get { return _fmt.Trimming; }
			set 
			{
				if (_fmt.Trimming != value)
				{
					_fmt.Trimming = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the format string used to convert the element value into a string.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/Format/*'/>
		[Description("Gets or sets the format string used to convert the element value into a string.")]
		[Category("Text")]
		[DefaultValue("")]
		public string Format
		{
			// A null format is reported as an empty string.
			get { return _format == null ? string.Empty : _format; }
			set 
			{
				if (_format != value)
				{
					_format = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the indentation for the first text element.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/Indent/*'/>
		[DefaultValue(0)]
		[Category("Text")]
		[Description("Gets or sets the indentation for the first text element.")]
		public int Indent
		{
			get { return _indent; }
			set 
			{
				if (_indent != value)
				{
					_indent = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the amount of space between child elements.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/ChildSpacing/*'/>
		[Description("Gets or sets the amount of space between child elements.")]
		[DefaultValue(typeof(Size), "0,0")]
		[Category("Layout")]
		public Size ChildSpacing
		{
			get { return _childSpacing; }
			set 
			{
				if (_childSpacing != value)
				{
					_childSpacing = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the width of the element.
		/// </summary>
		/// <remarks>
		/// If it is zero, the element is given zero area.
		/// Set to -1 to use automatic layout.
		/// </remarks>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/Width/*'/>
		[Category("Layout")]
		[Browsable(false)]
		[DefaultValue(-1)]
		public int Width
		{
			get { return _width; }
			set 
			{
				if (_width != value)
				{
					_width = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the height of the element.
		/// </summary>
		/// <remarks>
		/// If it is zero, the element is given zero area.
		/// Set to -1 to use automatic layout.
		/// </remarks>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/Height/*'/>
		[Browsable(false)]
		[Category("Layout")]
		[DefaultValue(-1)]
		public int Height
		{
			get { return _height; }
			set 
			{
				if (_height != value)
				{
					_height = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the cursor that should be displayed when the mouse is over elements with this style.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/Cursor/*'/>
		[DefaultValue(null)]
		[Description("Gets or sets the cursor that should be displayed when the mouse is over elements with this style.")]
		public Cursor Cursor
		{
			get { return _cursor; }
			set 
			{
				if (_cursor != value)
				{
					_cursor = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets how to display hot keys.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/HotkeyPrefix/*'/>
		[DefaultValue(System.Drawing.Text.HotkeyPrefix.None)]
		[Category("Text")]
		[Description("Gets or sets how to display hot keys.")]
		public System.Drawing.Text.HotkeyPrefix HotkeyPrefix
		{
			get { return _fmt.HotkeyPrefix; }
			// This notifies even when the value is unchanged.
			set { _fmt.HotkeyPrefix = value; OnPropertyChanged(); }
		}
		/// <summary>
		/// Gets or sets the angle in which text is rendered.
		/// </summary>
		[Category("Text")]
		[DefaultValue(TextDirection.Normal)]
		[Description("Gets or sets the direction in which text is rendered.")]
		public TextDirection TextDirection
		{
			get { return _textDirection; }
			set
			{
				if (value != _textDirection)
				{
					_textDirection = value;

					// apply to StringFormatFlags too
					StringFormatFlags flags = StringFormatFlags.DirectionRightToLeft | StringFormatFlags.DirectionVertical;
					// Any direction other than Normal sets both the vertical and the right-to-left
					// flags.
					_fmt.FormatFlags = value == TextDirection.Normal
						? _fmt.FormatFlags & ~flags
						: _fmt.FormatFlags | flags;

					// notify change
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets how text should be rendered from right to left.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/RightToLeft/*'/>
		[Category("Text")]
		[DefaultValue(RightToLeft.Inherit)]
		[Description("Gets or sets whether text should be rendered from right to left, such as in Arabic or Hebrew.")]
		public RightToLeft RightToLeft
		{
			get { return _rtl; }
			set
			{
				if (value != _rtl)
				{
					_rtl = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the style used to render the element when the mouse is over it.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/Hot/*'/>
		[DefaultValue(null)]
		[Browsable(false)]
		public Style Hot
		{
			get { return _hot; }
			set
			{
				if (_hot != value)
				{
					_hot = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the style used to render the element when the mouse is pressed over it.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/Pressed/*'/>
		[Browsable(false)]
		[DefaultValue(null)]
		public Style Pressed
		{
			get { return _pressed; }
			set
			{
				if (_pressed != value)
				{
					_pressed = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the style used to render the element when the mouse is pressed over it.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/HotPressed/*'/>
		[DefaultValue(null)]
		[Browsable(false)]
		public Style HotPressed
		{
			get { return _hotPressed; }
			set
			{
				if (_hotPressed != value)
				{
					_hotPressed = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the style used to render the element when it is disabled.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/Disabled/*'/>
		[DefaultValue(null)]
		[Browsable(false)]
		public Style Disabled
		{
			get { return _disabled; }
			set
			{
				if (_disabled != value)
				{
					_disabled = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets whether the style includes a shadow.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/Shadow/*'/>
		[DefaultValue(false)]
		[Description("Gets or sets whether the style includes a shadow.")]
		public bool Shadow
		{
			get { return _shadow; }
			set 
			{ 
				if (_shadow != value)
				{
					_shadow = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the delay in milliseconds used to animate transitions to and from the Hot state.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/HotTransitionDelay/*'/>
		[DefaultValue(0)]
		[Description("Gets or sets the delay in milliseconds used to animate transitions to and from the Hot state.")]
		public int HotTransitionDelay
		{
			get { return _hotDelay; }
			set
			{
				if (value != _hotDelay)
				{
					_hotDelay = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets the default style.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/DefaultStyle/*'/>
		[Browsable(false)]
		public static Style DefaultStyle
		{
			get
			{
				if (_default == null)
				{
					// The font and brush must be assigned before Locked is set, because every
					// setter throws on a locked style.
					_default = new Style();
					_default.Font = new Font("Tahoma", 8.0f);
					_default.ForeBrush = SystemBrushes.WindowText;
					_default.Locked = true;
				}
				return _default;
			}
		}

		// S H A D O W   P R O P E R T I E S

		[Description("Gets or sets the text color.")]
		[DefaultValue(typeof(Color), "Transparent")]
		[Category("Text")]
		public Color ForeColor
		{
			get { return ColorFromBrush(this.ForeBrush); }
			set { this.ForeBrush = BrushFromColor(value); }
		}

		[Description("Gets or sets the background color.")]
		[Category("Background")]
		[DefaultValue(typeof(Color), "Transparent")]
		public Color BackColor
		{
			get { return _brBack.BackColor; }
			set
			{
				if (_brBack.BackColor != value)
				{
					_brBack.BackColor = value;
					OnPropertyChanged();
				}
			}
		}

		[Description("Gets or sets the type of gradient used to paint the background.")]
		[Category("Gradient")]
		[DefaultValue(GradientMode.None)]
		public GradientMode GradientMode
		{
			get { return _brBack.GradientMode; }
			set
			{
				if (_brBack.GradientMode != value)
				{
					_brBack.GradientMode = value;
					OnPropertyChanged();
				}
			}
		}

		[Description("Gets or sets the Blend object used to paint the background gradient.")]
		[Category("Gradient")]
		[DefaultValue(null)]
		[TypeConverter(typeof(BlendConverter))]
		public Blend GradientBlend
		{
			get { return _brBack.Blend; }
			set
			{
				if (_brBack.Blend != value)
				{
					_brBack.Blend = value;
					OnPropertyChanged();
				}
			}
		}

		[DefaultValue(typeof(Point), "50,50")]
		[TypeConverter(typeof(PointConverter))]
		[Description("Gets or sets the Point that represents the center of a radial gradient background in percentage units.")]
		[Category("Gradient")]
		public Point GradientCenter
		{
			get { return _brBack.Center; }
			set
			{
				if (_brBack.Center != value)
				{
					_brBack.Center = value;
					OnPropertyChanged();
				}
			}
		}

		[Description("Gets or sets the secondary color used to build the background gradient.")]
		[Category("Gradient")]
		[DefaultValue(typeof(Color), "Transparent")]
		public Color BackColor2
		{
			get { return _brBack.GradientColor; }
			set
			{
				if (_brBack.GradientColor != value)
				{
					_brBack.GradientColor = value;
					OnPropertyChanged();
				}
			}
		}

		[Description("Gets or sets whether to apply gamma correction to the background gradient.")]
		[Category("Gradient")]
		[DefaultValue(true)]
		public bool GammaCorrection
		{
			get { return _brBack.GammaCorrection; }
			set
			{
				if (_brBack.GammaCorrection != value)
				{
					_brBack.GammaCorrection = value;
					OnPropertyChanged();
				}
			}
		}

		[Browsable(false)]
		public StyleFlags Flags
		{
			get { return this._flags; }
			set { this._flags = value; }
		}

		/// <summary>
		/// Grows a content rectangle outward by padding, border and margins to get the full element
		/// bounds. Deflate reverses this.
		/// </summary>
		public Rectangle Inflate(Rectangle r)
		{
			 r = this._padding.Inflate(r);
			 r = this._border.Inflate(r);
			 r = this._margins.Inflate(r);

			 return r;
		}

		public Rectangle Deflate(Rectangle r)
		{
			r = this._padding.Deflate(r);
			r = this._border.Deflate(r);
			r = this._margins.Deflate(r);

			return r;
		}

		// C l o n e

		public Style Clone()
		{
			// MemberwiseClone shares every reference field, so the mutable members that setters
			// change in place (the brush provider, the StringFormat and the border edges) are
			// replaced with copies.
			Style s = (Style)MemberwiseClone();
			s._brBack = _brBack.Clone();
			s._fmt = new StringFormat(_fmt);
			s._borderEdges = _borderEdges.Clone();
			// Unlocking must come before the state-style assignments below. Their setters call
			// OnPropertyChanged, which throws on a locked style.
			s.Locked = false;
			if (s.Hot != null) s.Hot = s.Hot.Clone();
			if (s.Pressed != null) s.Pressed = s.Pressed.Clone();
			if (s.HotPressed != null) s.HotPressed = s.HotPressed.Clone();
			if (s.Disabled != null) s.Disabled = s.Disabled.Clone();
			return s;
		}

		// C o p y

		/// <summary>
		/// Copy values from another instance.
		/// </summary>
		/// <param name="source">Instance to copy data from.</param>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/Copy/*'/>
		public void Copy(Style source) { this.Copy(source, false); }
		/// <summary>
		/// Copy non-default values from another instance.
		/// </summary>
		/// <param name="source">Instance to copy data from.</param>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/Merge/*'/>
		public void Merge(Style source) { this.Copy(source, true); }
		/// <summary>
		/// Copies every public instance property that is readable, writable and not marked Hidden
		/// for serialization, except Name and Locked. The brush properties are Hidden, so brushes
		/// are carried only through the ForeColor, BorderColor and BackColor properties, which
		/// means solid colors only. Each assignment goes through the public setter and raises
		/// StyleChanged.
		/// </summary>
		void Copy(Style src, bool merge)
		{
			object[] nullArgs = new object[0];
			foreach (PropertyInfo pi in typeof(Style).GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (pi.Name == "Name" || pi.Name == "Locked") continue;
				if (!IsSerializable(pi)) continue;

				// get/check source value
				object value = pi.GetValue(src, nullArgs);

				// if merging, skip default values
				if (merge)
				{
					// Properties without a DefaultValueAttribute compare against null, so when
					// merging, any non-null value of such a property is copied.
					object defValue = null;
					object[] attrs = pi.GetCustomAttributes(typeof(DefaultValueAttribute), true);
					if (attrs.Length > 0)
					{
						defValue = ((DefaultValueAttribute)attrs[0]).Value;
					}
					if (object.Equals(defValue, value))
					{
						continue;
					}
				}

				// if value is a reference, clone it
				if (pi.PropertyType.IsClass && value != null)
				{
					// Only ICloneable values are copied. Any other reference, including the Hot,
					// Pressed, HotPressed and Disabled styles, is assigned by reference.
					var c = value as ICloneable;
					if (c != null)
					{
						value = c.Clone();
					}
				}

				// set the value
				pi.SetValue(this, value, nullArgs);
			}
		}
		static bool IsSerializable(PropertyInfo pi)
		{
			if (!pi.CanRead || !pi.CanWrite) return false;

			object[] atts = pi.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), true);
			if (atts.Length > 0 && ((DesignerSerializationVisibilityAttribute)atts[0]).Visibility == DesignerSerializationVisibility.Hidden) return false;

			return true;
		}

		// I M A G E S

		static Image ImageFromByteArray(byte[] picData)
		{
			// Returns null for null input, for a wrapped buffer whose embedded image cannot be
			// located, and for any data the image decoder rejects, because the catch below
			// swallows every exception.
			if (picData == null) return null;

			// in wrapped images only, find offset of the embedded bitmap within byte array
			int offset = 0;
			// Buffers of at least 80 bytes that start with these two marker bytes are treated as
			// wrapped. The embedded image is expected at offset 78, where the same two-byte
			// signature is checked below.
			if (picData.Length >= 80 && picData[0] == 0x15 && picData[1] == 0x1c)
			{
				offset = 78;

				// handle case of damaged header
				if (picData[offset + 0] != 0x42 || picData[offset + 1] != 0x4D)
				{
					// When the signature is not at offset 78, the search starts from the sum of
					// header bytes 2 and 14 and scans forward for the first occurrence of the
					// signature.
					offset = picData[2] + picData[14];
					for (; offset < picData.Length - 1; offset++)
						if (picData[offset] == 0x42 && picData[offset + 1] == 0x4D)
							break;
				}

				// give up?
				if (offset >= picData.Length - 1 || picData[offset] != 0x42 || picData[offset + 1] != 0x4D)
					return null;
			}

			// instantiate Image
			try
			{
				// The stream is not disposed, because GDI+ requires the source stream of an Image
				// created from a stream to stay open for the lifetime of that image.
				MemoryStream ms = new MemoryStream(picData, offset, picData.Length - offset);
				Image img = System.Drawing.Image.FromStream(ms);
				return img;
			}
			catch { }

			// unable to create image
			return null;
		}

		// render an image into a rectangle using the given scaling and alignment
		internal static void RenderImage(Graphics g, Image img, Rectangle rc, ImageScaling scale, ImageAlignment align)
		{
			float scaleX = 1f;
			float scaleY = 1f;
			switch (scale)
			{
				case ImageScaling.Clip:
					break;
				case ImageScaling.Stretch:
					g.DrawImage(img, rc);
					return;
				case ImageScaling.Scale:
					{
						Size sz = img.Size;
						if (sz.Width > 0 && sz.Height > 0)
						{
							// The scale keeps the aspect ratio by taking the smaller ratio.
							// Example: a 200x100 image in a 100x100 rectangle gives ratio 0.5, so
							// it is drawn at 100x50. A zero-sized image keeps scale 1.
							float ratio = Math.Min((float)rc.Width / (float)sz.Width, (float)rc.Height / (float)sz.Height);
							scaleX = scaleY = ratio;
						}
					}
					break;
				case ImageScaling.Tile:
					using (TextureBrush tb = new TextureBrush(img, WrapMode.Tile))
					{
						// The texture is anchored at the rectangle's top-left, not at the surface
						// origin, so the tiles start at the element's corner.
						tb.TranslateTransform((float)rc.X, (float)rc.Y);
						g.FillRectangle(tb, rc);
					}
					return;
				case ImageScaling.TileStretch:
				case ImageScaling.TileStretchHorizontal:
				case ImageScaling.TileStretchVertical:
					TileStretchImage(g, img, rc, scale);
					return;
				default:
					// Hide and any other value draw nothing.
					return; // ImageScaling.Hide and anything else
			}

			// calculate image rectangle
			Rectangle rcImage = rc;
			rcImage.Width = (int)(img.Width * scaleX + 0.5f);
			rcImage.Height = (int)(img.Height * scaleY + 0.5f);
			rcImage = AlignRectangle(rc, rcImage, align);

			// image fits, no clipping needed
			if (rc.Contains(rcImage))
			{
				g.DrawImage(img, rcImage);
				return;
			}

			// clip to bounds
			if (img is Metafile)
				img = new Bitmap(img);
			Region oldClip = g.Clip;
			g.IntersectClip(rc);
			g.DrawImage(img, rcImage);
			g.Clip = oldClip;
		}

		// alignment/scaling helpers

		static Rectangle AlignRectangle(Rectangle bounds, Rectangle r, ImageAlignment align)
		{
			// dx and dy are negative when the image is larger than the bounds, so right and center
			// alignment shift the image left or up. Halves truncate toward zero. Example: dx = -5
			// gives an offset of -2.
			int dx = bounds.Width - r.Width;
			int dy = bounds.Height - r.Height;
			switch (align)
			{
				case ImageAlignment.RightTop:
					r.Offset(dx, 0);
					break;
				case ImageAlignment.CenterTop:
					r.Offset(dx / 2, 0);
					break;
				case ImageAlignment.LeftCenter:
					r.Offset(0, dy / 2);
					break;
				case ImageAlignment.RightCenter:
					r.Offset(dx, dy / 2);
					break;
				case ImageAlignment.CenterCenter:
					r.Offset(dx / 2, dy / 2);
					break;
				case ImageAlignment.LeftBottom:
					r.Offset(0, dy);
					break;
				case ImageAlignment.RightBottom:
					r.Offset(dx, dy);
					break;
				case ImageAlignment.CenterBottom:
					r.Offset(dx / 2, dy);
					break;
				default:
					break; // ImageAlignment.LeftTop and anything else
			}

			// done
			return r;
		}
		/// <summary>
		/// Nine-slice drawing. Corners are copied at 1:1, the four edges are stretched along their
		/// length, and the center is stretched both ways. The tile is a third of the smaller of
		/// image and bounds, never below 1. Example: a 30x30 image in 200x60 bounds gives 10x10
		/// tiles, so the top edge maps image columns 10..20 onto target columns 10..190.
		/// </summary>
		static void TileStretchImage(Graphics g, Image img, Rectangle r, ImageScaling scale)
		{
			// get tile size: fixed, up to a third of the bounding box and of the image
			Size sz = new Size(
				Math.Max(1, Math.Min(img.Width / 3, r.Width / 3)),
				Math.Max(1, Math.Min(img.Height / 3, r.Height / 3)));

			// force tile size if only one direction is tiled/stretched
			switch (scale)
			{
				case ImageScaling.TileStretchHorizontal:
					// With a zero tile height, the corner and top/bottom blocks are skipped. Only
					// the left and right columns keep their width, and they stretch over the full
					// height.
					sz.Height = 0;
					break;
				case ImageScaling.TileStretchVertical:
					sz.Width = 0;
					break;
			}

			// tile/stretch
			if (sz.Height > 0 && sz.Width > 0)
			{
				// corners
				Rectangle rcTarget = new Rectangle(r.Location, sz);
				Rectangle rcSource = new Rectangle(Point.Empty, sz);
				g.DrawImage(img, rcTarget, rcSource, GraphicsUnit.Pixel);

				rcTarget.X = r.Right - sz.Width; // <-- top right
				rcSource.X = img.Width - sz.Width;
				g.DrawImage(img, rcTarget, rcSource, GraphicsUnit.Pixel);

				rcTarget = new Rectangle(new Point(r.X, r.Bottom - sz.Height), sz); // <-- lower left
				rcSource = new Rectangle(new Point(0, img.Height - sz.Height), sz);
				g.DrawImage(img, rcTarget, rcSource, GraphicsUnit.Pixel);

				rcTarget.X = r.Right - sz.Width; // <-- lower right
				rcSource.X = img.Width - sz.Width;
				g.DrawImage(img, rcTarget, rcSource, GraphicsUnit.Pixel);
			}

			// top and bottom edges
			if (sz.Height > 0)
			{
				Rectangle rcTarget = new Rectangle(r.X + sz.Width, r.Y, r.Width - 2 * sz.Width, sz.Height);
				Rectangle rcSource = new Rectangle(sz.Width, 0, img.Width - 2 * sz.Width, sz.Height);
				g.DrawImage(img, rcTarget, rcSource, GraphicsUnit.Pixel);

				rcTarget.Y = r.Bottom - sz.Height;
				rcSource.Y = img.Height - sz.Height;
				g.DrawImage(img, rcTarget, rcSource, GraphicsUnit.Pixel);
			}

			// left and right edges
			if (sz.Width > 0)
			{
				Rectangle rcTarget = new Rectangle(r.X, r.Y + sz.Height, sz.Width, r.Height - 2 * sz.Height);
				Rectangle rcSource = new Rectangle(0, sz.Height, sz.Width, img.Height - 2 * sz.Height);
				g.DrawImage(img, rcTarget, rcSource, GraphicsUnit.Pixel);

				rcTarget.X = r.Right - sz.Width;
				rcSource.X = img.Width - sz.Width;
				g.DrawImage(img, rcTarget, rcSource, GraphicsUnit.Pixel);
			}

			// center
			{
				Rectangle rcTarget = new Rectangle(r.X + sz.Width, r.Y + sz.Height, r.Width - 2 * sz.Width, r.Height - 2 * sz.Height);
				Rectangle rcSource = new Rectangle(sz.Width, sz.Height, img.Width - 2 * sz.Width, img.Height - 2 * sz.Height);
				g.DrawImage(img, rcTarget, rcSource, GraphicsUnit.Pixel);
			}
		}

		// C o l o r ,   B r u s h   c o n v e r s i o n

		internal static Color ColorFromBrush(Brush brush)
		{
			SolidBrush sb = brush as SolidBrush;
			// A null or non-solid brush reports Transparent.
			return sb == null ? Color.Transparent : sb.Color;
		}
		internal static Brush BrushFromColor(Color color)
		{
			// Only the named Transparent color maps to a null brush, which lets fore color lookups
			// fall through to the parent. An ARGB color with zero alpha that is not Transparent
			// still produces a brush.
			return color.Equals(Color.Transparent) ? null : new SolidBrush(color);
		}

		// R E N D E R   S T U F F

		internal void Render(Graphics g, Element e, object content, Rectangle r)
		{
			// margins are outside the element
			r = _margins.Deflate(r);

			// shadow
			if (_shadow)
			{
				using (GraphicsPath path = GetElementPath(r))
				{
					// Ring i is the element outline offset by i pixels, minus the element itself,
					// filled with alpha 140-30*i (110, 80, 50, 20). The rings overlap, so the
					// darkness accumulates near the element. SHADOW_SIZE above 4 would make the
					// alpha negative, which Color.FromArgb rejects with an exception.
					for (int i = 1; i <= SHADOW_SIZE; i++)
					{
						Rectangle rcShadow = r;
						rcShadow.Offset(i, i);
						using (GraphicsPath shadowPath = GetElementPath(rcShadow))
						using (Region rgn = new Region(shadowPath))
						using (Brush br = new SolidBrush(Color.FromArgb(140 - 30 * i, Color.Black)))
						{
							rgn.Exclude(path);
							g.FillRegion(br, rgn);
						}
					}
				}
			}

			// border
			if (!_border.IsEmpty)
			{
				if (_brBorder != null)
				{
					using (GraphicsPath path = GetBorderPath(r))
					{
						g.FillPath(_brBorder, path);
					}
				}
				if (!_borderEdges.IsEmpty)
				{
					_borderEdges.Render(g, r, _corners, _border);
				}
				// The border thickness is removed from the rectangle even when no border brush is
				// set, so content never occupies the border area.
				r = _border.Deflate(r);
			}

			// background and content
			if (r.Width > 0 && r.Height > 0)
			{
				Brush brBack = _brBack.GetBrush(r);
				if (brBack != null)
				{
					using (GraphicsPath path = GetContentPath(r))
					{
						g.FillPath(brBack, path);
					}
				}

				// background image
				if (_imgBack != null)
				{
					// With rounded corners, the background image is clipped to the rounded content
					// path, and the previous clip is restored afterwards.
					if (_corners.IsEmpty)
					{
						RenderImage(g, _imgBack, r, _scaleImgBack, _alignImgBack);
					}
					else
					{
						Region oldClip = g.Clip;
						using (GraphicsPath path = GetContentPath(r))
						using (Region rgn = new Region(path))
						{
							g.IntersectClip(rgn);
							RenderImage(g, _imgBack, r, _scaleImgBack, _alignImgBack);
							g.Clip = oldClip;
						}
					}
				}

				// content goes inside the padding
				r = _padding.Deflate(r);
				if (r.Width > 0 && r.Height > 0 && content != null)
				{
					RenderContent(g, e, content, r);
				}
			}
		}

		// M E A S U R E   S T U F F

		internal Size Measure(Element e, Graphics g, object value)
		{
			return Measure(e, g, value, -1);
		}
		internal Size Measure(Element e, Graphics g, object value, int width)
		{
			// images
			Image img = value as Image;
			if (img != null)
			{
				// Images report their natural pixel size, with no scaling applied.
				return img.Size;
			}
			byte[] bytes = value as byte[];
			if (bytes != null)
			{
				img = ImageFromByteArray(bytes);
				if (img != null)
				{
					using (img)
					{
						return img.Size;
					}
				}
			}

			// text
			Font font = GetFont(e);
			string text = FormatValue(value);
			bool empty = false;
			if (text == null || text.Length == 0)
			{
				// Empty text is measured as "0" so the result keeps a real line height, and the
				// width is then reported as 0. A negative width means the text is measured
				// unconstrained.
				text = "0";
				empty = true;
				width = -1;
			}
			if (width < 0)
			{
				width = int.MaxValue;
			}
			Size sz;
			// Measurement uses the same engine that RenderContent draws with. GDI+ MeasureString
			// is used for rotated or vertical text and TextRenderer for normal text, so the
			// measured and drawn sizes agree.
			if (this.TextDirection != TextDirection.Normal)
			{
				_fmt.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
				SizeF szf = g.MeasureString(text, font, width, _fmt);
				_fmt.FormatFlags &= ~StringFormatFlags.MeasureTrailingSpaces;
				sz = Size.Ceiling(szf);
			}
			else
			{
				sz = TextRenderer.MeasureText(g, text, font, new Size(width, 0), _tfFlags);
			}
			if (empty)
			{
				sz.Width = 0;
			}
			return sz;
		}
		internal bool HasShadow()
		{
			// True when this style or any of its four state styles draws a shadow.
			return Shadow
				|| (Hot != null && Hot.Shadow)
				|| (Pressed != null && Pressed.Shadow)
				|| (HotPressed != null && HotPressed.Shadow)
				|| (Disabled != null && Disabled.Shadow);
		}
		internal static Font GetFont(Element e)
		{
			// The first style up the parent chain that has a font wins. When none has one, the
			// default style's font is used.
			for (Element el = e; el != null; el = el.Parent)
			{
				Style s = el.GetRenderStyle();
				if (s != null && s._font != null)
				{
					return s._font;
				}
			}
			return DefaultStyle._font;
		}
		internal static int GetFontDescent(Element e)
		{
			// This uses the same walk as GetFont, so the descent always belongs to the font
			// actually used.
			for (; e != null; e = e.Parent)
			{
				Style s = e.GetRenderStyle();
				if (s != null && s._font != null)
				{
					return s._fontDescent;
				}
			}
			return DefaultStyle._fontDescent;
		}
		internal static Brush GetForeBrush(Element e)
		{
			bool enabled = e.IsEnabled;
			for (; e != null; e = e.Parent)
			{
				Style s = e.GetRenderStyle();
				if (s != null && s._brFore != null)
				{
					// Gray text replaces the brush only when the style that supplies it is the
					// Style of the element examined at that step. A different render style keeps
					// its own brush. The enabled state is read before the loop because e is reused
					// to walk the parents.
					if (!enabled && s == e.Style)
					{
						return SystemBrushes.GrayText;
					}
					return s._brFore;
				}
			}
			if (!enabled)
			{
				return SystemBrushes.GrayText;
			}
			return DefaultStyle._brFore;
		}
		internal static Color GetForeColor(Element e)
		{
			bool enabled = e.IsEnabled;
			for (; e != null; e = e.Parent)
			{
				Style s = e.GetRenderStyle();
				if (s != null && s._brFore != null)
				{
					if (!enabled && s == e.Style)
					{
						return SystemColors.GrayText;
					}
					return s.ForeColor;
				}
			}
			if (!enabled)
			{
				return SystemColors.GrayText;
			}
			return DefaultStyle.ForeColor;
		}
		internal static Color GetBackColor(Element e)
		{
			for (; e != null; e = e.Parent)
			{
				Style s = e.GetRenderStyle();
				// A background color with zero alpha counts as unset, and the walk continues to
				// the parent.
				if (s != null && s.BackColor.A > 0)
				{
					return s.BackColor;
				}
			}
			return DefaultStyle.BackColor;
		}

		// D R A W   S T U F F

		void RenderContent(Graphics g, Element e, object content, Rectangle r)
		{
			// strings
			string text = content as string;
			if (text != null)
			{
				// Normal text is drawn with TextRenderer. Up and Down are drawn with GDI+
				// DrawString, using the vertical and right-to-left flags that TextDirection sets
				// on _fmt.
				switch (_textDirection)
				{
					case TextDirection.Normal:
						TextRenderer.DrawText(g, text, GetFont(e), r, GetForeColor(e), _tfFlags);
						break;
					case TextDirection.Up:
						using (Matrix m = new Matrix())
						{
							// The 180-degree rotation about the center of r replaces the current
							// transform for this one call, and the previous transform is restored
							// afterwards.
							Matrix oldTransform = g.Transform;
							m.RotateAt(180f, new PointF(r.X + r.Width / 2, r.Y + r.Height / 2));
							g.Transform = m;
							g.DrawString(text, GetFont(e), GetForeBrush(e), r, _fmt);
							g.Transform = oldTransform;
						}
						break;
					case TextDirection.Down:
						g.DrawString(text, GetFont(e), GetForeBrush(e), r, _fmt);
						break;
				}
				return;
			}

			// images
			Image img = content as Image;
			bool ownImage = false;
			if (img == null)
			{
				byte[] bytes = content as byte[];
				if (bytes != null)
				{
					img = ImageFromByteArray(bytes);
					ownImage = true;
				}
			}
			if (img != null)
			{
				if (!e.IsEnabled)
				{
					Image disabledImage = GetDisabledImage(img);
					if (ownImage)
					{
						img.Dispose();
					}
					img = disabledImage;
					ownImage = true;
				}
				try
				{
					RenderImage(g, img, r, this.ImageScaling, this.ImageAlignment);
				}
				finally
				{
					if (ownImage)
					{
						img.Dispose();
					}
				}
				return;
			}

			// anything else
			text = FormatValue(content);
			TextRenderer.DrawText(g, text, GetFont(e), r, GetForeColor(e), _tfFlags);
		}
		string FormatValue(object value)
		{
			string text = value as string;
			if (text != null)
			{
				return text;
			}
			IFormattable formattable = value as IFormattable;
			// The Format string is applied only to IFormattable values, and only when Format is
			// non-empty. It uses the current culture. A null value yields an empty string.
			if (formattable != null && Format.Length > 0)
			{
				return formattable.ToString(Format, System.Globalization.CultureInfo.CurrentCulture);
			}
			return value == null ? string.Empty : value.ToString();
		}
		internal GraphicsPath GetElementPath(Rectangle r)
		{
			GraphicsPath path = new GraphicsPath();
			BuildRoundRectPath(path, r, Thickness.Empty);
			return path;
		}
		GraphicsPath GetContentPath(Rectangle r)
		{
			GraphicsPath path = new GraphicsPath();
			BuildRoundRectPath(path, r, _border);
			return path;
		}
		GraphicsPath GetBorderPath(Rectangle r)
		{
			GraphicsPath path = GetElementPath(r);
			r = _border.Deflate(r);
			if (r.Width > 0 && r.Height > 0)
			{
				// The inner outline is a separate figure. With the default Alternate fill mode,
				// filling the path leaves the inner area as a hole, so only the border ring is
				// painted. When the border consumes the whole rectangle, the inner figure is
				// omitted and the area is filled solid.
				path.CloseFigure();
				BuildRoundRectPath(path, r, _border);
			}
			return path;
		}
		/// <summary>
		/// The Thickness argument shrinks each corner radius by the adjacent border width, so the
		/// inner outline stays concentric with the outer one. Example: a corner of 8 with a border
		/// of 2 gives a 12-pixel ellipse box, which is radius 6. An empty Thickness gives the outer
		/// outline.
		/// </summary>
		void BuildRoundRectPath(GraphicsPath p, Rectangle r, Thickness t)
		{
			Corners c = _corners;
			Rectangle rcLT = BuildCornerRectangle(r, c.LeftTop - t.Left, c.LeftTop - t.Top);
			Rectangle rcRT = BuildCornerRectangle(r, c.RightTop - t.Right, c.RightTop - t.Top);
			Rectangle rcLB = BuildCornerRectangle(r, c.LeftBottom - t.Left, c.LeftBottom - t.Bottom);
			Rectangle rcRB = BuildCornerRectangle(r, c.RightBottom - t.Right, c.RightBottom - t.Bottom);
			rcRT.X = r.Right - rcRT.Width;
			rcRB.X = r.Right - rcRB.Width;
			rcLB.Y = r.Bottom - rcLB.Height;
			rcRB.Y = r.Bottom - rcRB.Height;

			// top edge and right top corner
			p.AddLine(rcLT.X + rcLT.Width / 2, rcLT.Y, rcRT.X + rcRT.Width / 2, rcRT.Y);
			// An arc is added only when its box has size, so a zero radius leaves the two edge
			// lines meeting at a square corner. The right and bottom arcs use width or height
			// minus 1 so they end on the last pixel inside the rectangle.
			if (rcRT.Width > 1 && rcRT.Height > 0)
			{
				p.AddArc(rcRT.X, rcRT.Y, rcRT.Width - 1, rcRT.Height, 270f, 90f);
			}

			// right edge and right bottom corner
			p.AddLine(rcRT.Right, rcRT.Y + rcRT.Height / 2, rcRB.Right, rcRB.Bottom - rcRB.Height / 2);
			if (rcRB.Width > 1 && rcRB.Height > 1)
			{
				p.AddArc(rcRB.X, rcRB.Y, rcRB.Width - 1, rcRB.Height - 1, 0f, 90f);
			}

			// bottom edge and left bottom corner
			p.AddLine(rcRB.Right - rcRB.Width / 2, rcRB.Bottom, rcLB.X + rcLB.Width / 2, rcLB.Bottom);
			if (rcLB.Width > 0 && rcLB.Height > 1)
			{
				p.AddArc(rcLB.X, rcLB.Y, rcLB.Width, rcLB.Height - 1, 90f, 90f);
			}

			// left edge and left top corner
			p.AddLine(rcLB.X, rcLB.Bottom - rcLB.Height / 2, rcLT.X, rcLT.Y + rcLT.Height / 2);
			if (rcLT.Width > 0 && rcLT.Height > 0)
			{
				p.AddArc(rcLT.X, rcLT.Y, rcLT.Width, rcLT.Height, 180f, 90f);
			}
		}
		Rectangle BuildCornerRectangle(Rectangle r, int radiusX, int radiusY)
		{
			// The corner box is twice the radius, clamped to half the rectangle and to zero.
			// Example: radius 40 on an 60x30 rectangle gives a 30x15 box.
			r.Width = Math.Max(0, Math.Min(r.Width / 2, 2 * radiusX));
			r.Height = Math.Max(0, Math.Min(r.Height / 2, 2 * radiusY));
			return r;
		}
		static TextFormatFlags GetTextFormatFlags(StringFormat fmt, bool fontPadding)
		{
			// Translates the StringFormat state into TextRenderer flags, so both drawing paths
			// follow the same alignment, wrapping and clipping settings. Padding is suppressed
			// unless FontPadding is set.
			TextFormatFlags flags = TextFormatFlags.TextBoxControl | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.PreserveGraphicsTranslateTransform;

			// clipping, padding, wrapping
			if ((fmt.FormatFlags & StringFormatFlags.NoClip) != 0)
			{
				flags |= TextFormatFlags.NoClipping;
			}
			if (!fontPadding)
			{
				flags |= TextFormatFlags.NoPadding;
			}
			if ((fmt.FormatFlags & StringFormatFlags.NoWrap) == 0)
			{
				flags |= TextFormatFlags.WordBreak;
			}

			// trimming
			switch (fmt.Trimming)
			{
				// Any trimming mode forces a single line, whatever WordWrap says.
				case StringTrimming.Character:
				case StringTrimming.Word:
					flags |= TextFormatFlags.SingleLine;
					flags |= TextFormatFlags.WordBreak;
					break;
				case StringTrimming.EllipsisPath:
					flags |= TextFormatFlags.SingleLine;
					flags |= TextFormatFlags.PathEllipsis;
					break;
				case StringTrimming.EllipsisCharacter:
				case StringTrimming.EllipsisWord:
					flags |= TextFormatFlags.SingleLine;
					flags |= TextFormatFlags.WordEllipsis;
					break;
			}

			// alignment
			switch (fmt.Alignment)
			{
				case StringAlignment.Center:
					flags |= TextFormatFlags.HorizontalCenter;
					break;
				case StringAlignment.Far:
					flags |= TextFormatFlags.Right;
					break;
			}
			switch (fmt.LineAlignment)
			{
				case StringAlignment.Center:
					flags |= TextFormatFlags.VerticalCenter;
					break;
				case StringAlignment.Far:
					flags |= TextFormatFlags.Bottom;
					break;
			}

			// hot keys
			switch (fmt.HotkeyPrefix)
			{
				// HotkeyPrefix.Show adds no flag, so TextRenderer treats the prefix character as a
				// hot key.
				case System.Drawing.Text.HotkeyPrefix.None:
					flags |= TextFormatFlags.NoPrefix;
					break;
				case System.Drawing.Text.HotkeyPrefix.Hide:
					flags |= TextFormatFlags.HidePrefix;
					break;
			}
			return flags;
		}

		// S T Y L E   C H A N G E

		internal void OnPropertyChanged()
		{
			// Every setter that changes _fmt or _fontPadding relies on this call to rebuild
			// _tfFlags. A setter that skips it leaves TextRenderer drawing with stale flags. Name,
			// Flags and Locked do not come through here, so they stay writable on a locked style.
			if (_locked)
			{
				throw new Exception("Cannot change locked style.");
			}
			_tfFlags = GetTextFormatFlags(_fmt, _fontPadding);
			OnStyleChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Occurs when one of the properties in the style changes value.
		/// </summary>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/StyleChanged/*'/>
		public event EventHandler StyleChanged;
		/// <summary>
		/// Raises the <see cref="StyleChanged"/> event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		/// <include file='CDocs/Framework.xml' path='Framework/Style/OnStyleChanged/*'/>
		protected virtual void OnStyleChanged(EventArgs e)
		{
			if (StyleChanged != null)
				StyleChanged(this, e);
		}

		static Image GetDisabledImage(Image image)
		{
			// The effect is drawn onto a copy, so the caller's image is never modified.
			Bitmap bitmapWithDisableEffect = new Bitmap(image);

			using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmapWithDisableEffect))
			{
				ControlPaint.DrawImageDisabled(graphics, image, 0, 0, Color.Transparent);
			}

			return bitmapWithDisableEffect;
		}
		
	}

}
