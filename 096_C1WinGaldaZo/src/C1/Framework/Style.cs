/*
 * Holds the visual settings for painting one user interface element (font, brushes, borders,
 * corner radii, margins, padding, alignment, images and a gradient background) and uses them to
 * paint and measure items. Text settings live in one GDI+ StringFormat that the text setters edit.
 * ChangedChildren, called after most changes, rebuilds a matching TextFormatFlags value, refuses
 * changes to a locked style and raises StyleChanged. Paint works inward from the margins through
 * shadow, border, background and background image to the padded content area, where PaintItem
 * draws a string, an image or a formatted value. Static helpers walk a RenderArgs parent chain to
 * resolve font, height and colors, falling back to a shared locked DefaultStyle, while optional
 * Hot, Pressed, HotPressed and Disabled styles follow their owner through Locked, Clone and
 * HasShadow.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Globalization;
using System.Resources;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.IO;

#endregion

namespace C1.Framework
{
	#region # Style

	/// <summary>
	/// Defines how a user interface element should be painted.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	internal class Style
	{
		#region Constants

		/// <summary>
		/// Number of shadow layers Paint draws; each layer is offset one pixel further down and to
		/// the right than the previous one.
		/// </summary>
		internal const int DefaultPadding = 4;

		#endregion

		#region Fields
		// Exposed properties

		private string				name;
		/// <summary>
		/// When true, ChangedChildren throws, so every setter that calls it fails; DefaultStyle is
		/// created with this set.
		/// </summary>
		private bool				locked;
		/// <summary>
		/// Text brush; null means this style has none of its own, so ForeBrushOf and ForeColorOf
		/// keep walking up to a parent style.
		/// </summary>
		private Brush				paintFore;
		/// <summary>
		/// Fills the ring between the outer edge and the inner border in Paint; null skips that
		/// fill. Setting BorderColor to Transparent stores null here.
		/// </summary>
		private Brush				paintBorder;
		private Color				colorFore;
		private Thickness			margins;
		private Thickness			border;
		private Thickness			padding;
		private Font				font;
		/// <summary>
		/// Pixel value derived in the Font setter, 0 when no font is set; HeightOf returns it for
		/// the first style in the chain that has a font.
		/// </summary>
		private int					fontHeight;
		/// <summary>
		/// Becomes the inverse of TextFormatFlags.NoPadding when tfFormat is rebuilt.
		/// </summary>
		private bool				fontPadding = false;
		private Alignment			hAlign;
		private Alignment			vAlign;
		private ImageAlignment		backImageAlignment;
		private ImageScaling		backImageScaling;
		private string				format;
		private Image				backImage;
		private ImageAlignment		imageAlignment;
		private ImageScaling		imageScaling;
		private Size				spacing;
		private int					indentSize = 0;
		private bool				shadow;
		private Cursor				cursor;
		/// <summary>
		/// GDI+ text settings behind Clip, WordWrap, Trimming, both alignments, HotkeyPrefix and
		/// TextDirection; used directly for measuring and drawing non-Normal text.
		/// </summary>
		private StringFormat		sFormat;
		private RightToLeft			rtl = RightToLeft.Inherit;
		/// <summary>
		/// TextRenderer counterpart of sFormat, rebuilt by ToFormatFlags in the constructor and in
		/// ChangedChildren, so it matches sFormat only after a change goes through one of those.
		/// </summary>
		private TextFormatFlags		tfFormat;
		private Corners				corners;
		private Edges				edges;
		/// <summary>
		/// Explicit width and height, both -1 from the constructor until Width or Height is set.
		/// </summary>
		private Size				size;
		private TextDirection		textDirection;
		private int					transitionDelay;
		private StyleFlags			flags;

		// Child styles

		private Style				hot;
		/// <summary>
		/// Optional state styles; Locked, Clone and HasShadow cover all four, while Inflate only
		/// recurses into Hot.
		/// </summary>
		private Style				pressed;
		private Style				hotPressed;
		private Style				disabled;

		// Common style

		private static Style		defaultStyle;

		// Implementation

		private RectBackground		background = new RectBackground();

		#endregion

		#region Constructors

		/// <summary>
		/// The property setters called here go through ChangedChildren; locked is still false, so
		/// they cannot throw.
		/// </summary>
		public Style(string name)
		{
			this.name = name;
			// Works on a private copy, so flag changes here never reach the shared
			// GenericTypographic instance.
			this.sFormat = new StringFormat(StringFormat.GenericTypographic);
			this.sFormat.FormatFlags &= ~StringFormatFlags.NoClip;
			this.sFormat.FormatFlags &= ~StringFormatFlags.LineLimit;
			this.sFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			this.BorderBrush		= Brushes.Black;
			this.BackImageScaling	= ImageScaling.TileStretch;
			this.size = new Size(-1, -1);
			// NoClip was already cleared above, so Clip reads true and this setter finds nothing
			// to change.
			this.Clip				= true;
			this.Margins = this.Border = this.Padding = Thickness.Empty;
			this.Corners = Corners.Default;
			// Edges receives this style; the BorderEdges setter passes any replacement to SetStyle
			// in the same way.
			this.edges = new Edges(this);
			// Leaves tfFormat matching the final sFormat and fontPadding once construction is
			// done.
			this.tfFormat = ToFormatFlags(this.sFormat, this.fontPadding);
		}

		public Style() : this(string.Empty)
		{
		}

		#endregion

		#region Exposed

		// These properties are extracted in the designer

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		[Browsable(false)]
		[DefaultValue(false)]
		public bool Locked
		{
			// Pushes the same value to each existing state style. It does not call
			// ChangedChildren, so a locked style can still be unlocked.
			get { return locked; }
			set
			{
				locked = value;
				if (this.Hot != null)
                {
					Hot.Locked = value;
                }

				if (this.Pressed != null)
                {
					Pressed.Locked = value;
                }

				if (this.Disabled != null)
                {
					Disabled.Locked = value;
                }

				if (this.HotPressed != null)
                {
					HotPressed.Locked = value;
                }
			}
		}

		[Description("Gets or sets the font used to paint text.")]
		[DefaultValue(null)]
		[Category("Text")]
		public Font Font
		{
			get { return this.font; }
			set
			{
				// fontHeight scales the font's line height by the family's cell descent over its
				// em height, rounded. For example, Height 14 with a descent of a quarter of the em
				// height gives 14 * 0.25 + 0.5 = 4.0, stored as 4.
				if (this.font != value)
				{
					this.font = value;
					this.fontHeight = 0;
					if (value != null)
					{
						FontStyle fs = value.Style;
						FontFamily fm = value.FontFamily;
						float factor = (float)fm.GetCellDescent(fs) / fm.GetEmHeight(fs);
						this.fontHeight = (int)(value.Height * factor + 0.5f);
					}
					ChangedChildren();
				}
			}
		}

		[Category("Background")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Brush BackBrush
		{
			// Stored in the RectBackground helper together with BackColor and the gradient
			// settings; Paint asks that helper for the final brush.
			get { return background.PaintBack; }
			set
			{
				if (background.PaintBack != value)
				{
					background.PaintBack = value;
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets the background image for the element.")]
		[DefaultValue(null)]
		[Category("Background")]
		public Image BackImage
		{
			get { return backImage; }
			set
			{
				if (this.backImage != value)
				{
					this.backImage = value;
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets the alignment used to render the background image.")]
		[DefaultValue(ImageAlignment.LeftTop)]
		[Category("Background")]
		public ImageAlignment BackImageAlignment
		{
			get { return backImageAlignment; }
			set
			{
				if (backImageAlignment != value)
				{
					backImageAlignment = value;
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets the scaling used to render the background image.")]
		[DefaultValue(ImageScaling.TileStretch)]
		[Category("Background")]
		public ImageScaling BackImageScaling
		{
			get { return backImageScaling; }
			set
			{
				if (backImageScaling != value)
				{
					backImageScaling = value;
					ChangedChildren();
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Text")]
		public Brush ForeBrush
		{
			get { return paintFore; }
			set
			{
				// Only a SolidBrush gives colorFore its color; any other brush records Black.
				if (paintFore != value)
				{
					this.colorFore = (value is SolidBrush) ? ((SolidBrush)value).Color : Color.Black;
					paintFore = value;
					ChangedChildren();
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Background")]
		public Brush BorderBrush
		{
			get { return paintBorder; }
			set
			{
				if (paintBorder != value)
				{
					paintBorder = value;
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets the thickness of the padding between the element edges and its content.")]
		[DefaultValue(typeof(Thickness), "0")]
		[Category("Layout")]
		public Thickness Padding
		{
			get { return this.padding; }
			set {
				if (!Thickness.Equals(this.padding, value))
				{
					this.padding = value;
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets the thickness of the border around the element.")]
		[DefaultValue(typeof(Thickness), "0")]
		[Category("Border")]
		public Thickness Border
		{
			get { return this.border; }
			set
			{
				if (!Thickness.Equals(this.border, value))
				{
					this.border = value;
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets the border color.")]
		[DefaultValue(typeof(Color), "Black")]
		[Category("Border")]
		public Color BorderColor
		{
			// Only a SolidBrush has a readable color, so any other brush reads Transparent.
			// Setting Transparent stores a null brush, which turns off the border fill in Paint.
			get { return ColorOf(this.BorderBrush); }
			set { this.BorderBrush = BrushOf(value); }
		}

		[TypeConverter(typeof(BorderEdgesConverter))]
		[Description("Gets or sets the border color.")]
		[DefaultValue(typeof(Edges), "(Empty)")]
		[Category("Border")]
		public Edges BorderEdges
		{
			get
			{
				return edges;
			}
			// A null value is stored without SetStyle or ChangedChildren, so no StyleChanged is
			// raised for it.
			set
			{
				this.edges = value;
				if (edges != null)
				{
					edges.SetStyle(this);
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets the radii of the element corners.")]
		[DefaultValue(typeof(Corners), "0")]
		[Category("Border")]
		public Corners Corners
		{
			get { return this.corners; }
			set
			{
				if (!Corners.Equals(this.corners, value))
				{
					this.corners = value;
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets the thickness of the margins around the element.")]
		[DefaultValue(typeof(Thickness), "0")]
		[Category("Layout")]
		public Thickness Margins
		{
			get { return this.margins; }
			set
			{
				if (!Thickness.Equals(this.margins, value))
				{
					this.margins = value;
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets whether text content should be clipped to the element area.")]
		[DefaultValue(true)]
		[Category("Text")]
		public bool Clip
		{
			// Clip is true when NoClip is absent from sFormat; ToFormatFlags turns NoClip into
			// TextFormatFlags.NoClipping.
			get { return (this.sFormat.FormatFlags & StringFormatFlags.NoClip) == 0; }
			set
			{
				if (this.Clip != value)
				{
					this.sFormat.FormatFlags = value ? (this.sFormat.FormatFlags & ~StringFormatFlags.NoClip) : (this.sFormat.FormatFlags | StringFormatFlags.NoClip);
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets whether text bounding rectangle should include padding.")]
		[DefaultValue(false)]
		[Category("Text")]
		public bool FontPadding
		{
			get { return this.fontPadding; }
			set
			{
				if (this.fontPadding != value)
				{
					this.fontPadding = value;
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets how elements should be aligned in the horizontal direction.")]
		[DefaultValue(Alignment.NotSet)]
		[Category("Layout")]
		public Alignment HorizontalAlignment
		{
			get { return this.hAlign; }
			set
			{
				if (this.hAlign != value)
				{
					this.hAlign = value;
					// Spread has no StringAlignment match and is drawn centered; NotSet and Near
					// both end up as Near.
					switch (value)
					{
						case Alignment.Far: this.sFormat.Alignment = StringAlignment.Far; break;
						case Alignment.Center: this.sFormat.Alignment = StringAlignment.Center; break;
						case Alignment.Spread: this.sFormat.Alignment = StringAlignment.Center; break;
						default: this.sFormat.Alignment = StringAlignment.Near; break;
					}
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets how elements should be aligned in the vertical direction.")]
		[DefaultValue(Alignment.NotSet)]
		[Category("Layout")]
		public Alignment VerticalAlignment
		{
			get { return this.vAlign; }
			set
			{
				if (this.vAlign != value)
				{
					this.vAlign = value;
					switch (value)
					{
						case Alignment.Far: this.sFormat.LineAlignment = StringAlignment.Far; break;
						case Alignment.Center: this.sFormat.LineAlignment = StringAlignment.Center; break;
						case Alignment.Spread: this.sFormat.LineAlignment = StringAlignment.Center; break;
						default: this.sFormat.LineAlignment = StringAlignment.Near; break;
					}
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets how images should be aligned within the element.")]
		[DefaultValue(ImageAlignment.LeftTop)]
		[Category("Image")]
		public ImageAlignment ImageAlignment
		{
			get { return this.imageAlignment; }
			set
			{
				if (imageAlignment != value)
				{
					imageAlignment = value;
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets how images should be scaled within the element.")]
		[DefaultValue(ImageScaling.Clip)]
		[Category("Image")]
		public ImageScaling ImageScaling
		{
			get { return this.imageScaling; }
			set
			{
				if (imageScaling != value)
				{
					imageScaling = value;
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets whether text should be allowed to wrap within the element.")]
		[DefaultValue(true)]
		[Category("Text")]
		public bool WordWrap
		{
			// Reads true unless NoWrap is set; ToFormatFlags adds WordBreak whenever NoWrap is
			// absent.
			get { return (sFormat.FormatFlags & StringFormatFlags.NoWrap) == 0; }
			set
			{
				if (WordWrap != value)
				{
					sFormat.FormatFlags = value
						? (sFormat.FormatFlags & ~StringFormatFlags.NoWrap)
						: (sFormat.FormatFlags | StringFormatFlags.NoWrap);
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets how to trim characters that do not fit in the space available.")]
		[DefaultValue(StringTrimming.None)]
		[Category("Text")]
		public StringTrimming Trimming
		{
			get { return sFormat.Trimming; }
			set
			{
				if (sFormat.Trimming != value)
				{
					sFormat.Trimming = value;
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets the format string used to convert the element value into a string.")]
		[DefaultValue("")]
		[Category("Text")]
		public string Format
		{
			// A null format reads as empty, so GetStringRepresentation never hands null to
			// IFormattable.ToString.
			get { return format == null ? string.Empty : format; }
			set
			{
				if (this.format != value)
				{
					this.format = value;
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets the indentation for the first text element.")]
		[DefaultValue(0)]
		[Category("Text")]
		public int Indent
		{
			get { return this.indentSize; }
			set
			{
				if (this.indentSize != value)
				{
					this.indentSize = value;
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets the amount of space between child elements.")]
		[DefaultValue(typeof(Size), "0,0")]
		[Category("Layout")]
		public Size ChildSpacing
		{
			get { return this.spacing; }
			set
			{
				if (this.spacing != value)
				{
					this.spacing = value;
					ChangedChildren();
				}
			}
		}

		[Browsable(false)]
		[DefaultValue(-1)]
		[Category("Layout")]
		public int Width
		{
			get { return this.size.Width; }
			set
			{
				if (this.size.Width != value)
				{
					this.size.Width = value;
					ChangedChildren();
				}
			}
		}

		[Browsable(false)]
		[DefaultValue(-1)]
		[Category("Layout")]
		public int Height
		{
			get { return this.size.Height; }
			set
			{
				if (this.size.Height != value)
				{
					this.size.Height = value;
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets the cursor that should be displayed when the mouse is over elements with this style.")]
		[DefaultValue(null)]
		public Cursor Cursor
		{
			get { return this.cursor; }
			set
			{
				if (this.cursor != value)
				{
					this.cursor = value;
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets how to display hot keys.")]
		[DefaultValue(HotkeyPrefix.None)]
		[Category("Text")]
		public HotkeyPrefix HotkeyPrefix
		{
			// There is no equality check here, so every assignment raises StyleChanged, even an
			// unchanged value.
			get { return sFormat.HotkeyPrefix; }
			set
			{
				sFormat.HotkeyPrefix = value;
				ChangedChildren();
			}
		}

		[Description("Gets or sets the direction in which text is rendered.")]
		[DefaultValue(TextDirection.Normal)]
		[Category("Text")]
		public TextDirection TextDirection
		{
			get { return this.textDirection; }
			set
			{
				// Any non-Normal direction sets both DirectionRightToLeft and DirectionVertical;
				// Normal clears both. For such text, PaintItem and MeasureItemSize switch from
				// TextRenderer to GDI+.
				if (value != this.textDirection)
				{
					this.textDirection = value;
					const StringFormatFlags f = (StringFormatFlags.DirectionRightToLeft | StringFormatFlags.DirectionVertical);
					this.sFormat.FormatFlags = (value == TextDirection.Normal)
						? (this.sFormat.FormatFlags & ~f)
						: (this.sFormat.FormatFlags | f);
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets whether text should be rendered from right to left, such as in Arabic or Hebrew.")]
		[DefaultValue(RightToLeft.Inherit)]
		[Category("Text")]
		public RightToLeft RightToLeft
		{
			get { return this.rtl; }
			set
			{
				if (value != this.rtl)
				{
					this.rtl = value;
					ChangedChildren();
				}
			}
		}

		[DefaultValue(null)]
		[Browsable(false)]
		public Style Hot
		{
			get { return this.hot; }
			set
			{
				if (this.hot != value)
				{
					this.hot = value;
					ChangedChildren();
				}
			}
		}

		[DefaultValue(null)]
		[Browsable(false)]
		public Style Pressed
		{
			get { return this.pressed; }
			set
			{
				if (this.pressed != value)
				{
					this.pressed = value;
					ChangedChildren();
				}
			}
		}

		[DefaultValue(null)]
		[Browsable(false)]
		public Style HotPressed
		{
			get { return this.hotPressed; }
			set
			{
				if (this.hotPressed != value)
				{
					this.hotPressed = value;
					ChangedChildren();
				}
			}
		}

		[DefaultValue(null)]
		[Browsable(false)]
		public Style Disabled
		{
			get { return this.disabled; }
			set
			{
				if (this.disabled != value)
				{
					this.disabled = value;
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets whether the style includes a shadow.")]
		[DefaultValue(false)]
		public bool Shadow
		{
			get { return this.shadow; }
			set
			{
				if (this.shadow != value)
				{
					this.shadow = value;
					ChangedChildren();
				}
			}
		}


		[DefaultValue(0)]
		[Description("Gets or sets the delay in milliseconds used to animate transitions to and from the Hot state.")]
		public int HotTransitionDelay
		{
			get { return this.transitionDelay; }
			set
			{
				if (value != this.transitionDelay)
				{
					this.transitionDelay = value;
					ChangedChildren();
				}
			}
		}

		[Browsable(false)]
		public static Style DefaultStyle
		{
			get
			{
				// Created on first read and locked only after its font and brush are set, so any
				// later setter call on it throws.
				if (defaultStyle == null)
				{
					defaultStyle = new Style();
					defaultStyle.Font = new Font("Tahoma", 8);
					defaultStyle.ForeBrush = SystemBrushes.WindowText;
					defaultStyle.Locked = true;
				}
				return defaultStyle;
			}
		}

		[Category("Text")]
		[DefaultValue(typeof(Color), "Transparent")]
		[Description("Gets or sets the text color.")]
		public Color ForeColor
		{
			// Transparent means no ForeBrush of its own, which lets ForeBrushOf inherit a brush
			// from a parent style.
			get { return ColorOf(this.ForeBrush); }
			set { this.ForeBrush = BrushOf(value); }
		}

		[Description("Gets or sets the background color.")]
		[DefaultValue(typeof(Color), "Transparent")]
		[Category("Background")]
		public Color BackColor
		{
			get { return this.background.BackColor; }
			set
			{
				if (this.background.BackColor != value)
				{
					this.background.BackColor = value;
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets the type of gradient used to paint the background.")]
		[DefaultValue(GradientMode.None)]
		[Category("Gradient")]
		public GradientMode GradientMode
		{
			get { return this.background.GradientMode; }
			set
			{
				if (this.background.GradientMode != value)
				{
					this.background.GradientMode = value;
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets the Blend object used to paint the background gradient.")]
		[DefaultValue(null)]
		[Category("Gradient")]
		[TypeConverter(typeof(BlendConverter))]
		public Blend GradientBlend
		{
			get { return this.background.GradientBlend; }
			set
			{
				if (this.background.GradientBlend != value)
				{
					this.background.GradientBlend = value;
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets a ColorBlend that defines a multicolor gradient.")]
		[DefaultValue(null)]
		[Category("Gradient")]
		[TypeConverter(typeof(ColorBlendConverter))]
		public ColorBlend GradientInterpolationColors
		{
			get { return this.background.GradientInterpolationColors; }
			set
			{
				if (this.background.GradientInterpolationColors != value)
				{
					this.background.GradientInterpolationColors = value;
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets the Point that represents the center of a radial gradient background in percentage units.")]
		[DefaultValue(typeof(Point), "50,50")]
		[Category("Gradient")]
		[TypeConverter(typeof(PointConverter))]
		public Point GradientCenter
		{
			get { return this.background.GradientCenter; }
			set
			{
				if (this.background.GradientCenter != value)
				{
					this.background.GradientCenter = value;
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets the secondary color used to build the background gradient.")]
		[DefaultValue(typeof(Color), "Transparent")]
		[Category("Gradient")]
		public Color BackColor2
		{
			get { return this.background.BackColor2; }
			set
			{
				if (this.background.BackColor2 != value)
				{
					this.background.BackColor2 = value;
					ChangedChildren();
				}
			}
		}

		[Description("Gets or sets whether to apply gamma correction to the background gradient.")]
		[DefaultValue(true)]
		[Category("Gradient")]
		public bool GammaCorrection
		{
			get { return this.background.GammaCorrection; }
			set
			{
				if (this.background.GammaCorrection != value)
				{
					this.background.GammaCorrection = value;
					ChangedChildren();
				}
			}
		}

		[Browsable(false)]
		public StyleFlags Flags
        {
			// Plain storage with no ChangedChildren call, so it can be set on a locked style and
			// raises no StyleChanged.
			get { return flags; }
			set { flags = value; }
		}

		/// <summary>
		/// Applies padding, then border, then margins to the rectangle through
		/// Thickness.GetCenterArea; GetOutterArea applies the same three in the same order with
		/// Outset.
		/// </summary>
		public Rectangle ChildArea(Rectangle br)
		{
			br = this.padding.GetCenterArea(br);
			br = this.border.GetCenterArea(br);
			br = this.margins.GetCenterArea(br);
			return br;
		}

		public Rectangle GetOutterArea(Rectangle br)
		{
			br = this.padding.Outset(br);
			br = this.border.Outset(br);
			br = this.margins.Outset(br);
			return br;
		}

		/// <summary>
		/// MemberwiseClone shares every reference field, so the background helper, StringFormat and
		/// edges are copied to keep edits to the clone away from the original. Locked is cleared
		/// before the state styles are replaced, because their setters go through ChangedChildren,
		/// which would throw on a locked clone. Each state style is then cloned recursively.
		/// </summary>
		public Style Clone()
		{
			Style clone = (Style)MemberwiseClone();
			clone.background = background.Clone();
			clone.sFormat = new StringFormat(this.sFormat);
			clone.edges = this.edges.Clone();
			clone.Locked = false;
			if (clone.Hot != null)
			{
				clone.Hot = clone.Hot.Clone();
			}
			if (clone.Pressed != null)
			{
				clone.Pressed = clone.Pressed.Clone();
			}
			if (clone.HotPressed != null)
			{
				clone.HotPressed = clone.HotPressed.Clone();
			}
			if (clone.Disabled != null)
			{
				clone.Disabled = clone.Disabled.Clone();
			}
			return clone;
		}

		/// <summary>
		/// Inherits all of the parent's properties that are not already set.
		/// </summary>
		/// <param name="parent">Parent style.</param>
		public void Inherit(Style parent)
		{
			// Passes notDefault false, so SetPropertyValues copies each eligible parent property
			// whatever its value and whatever this style currently holds.
			SetPropertyValues(parent, false);
		}

		/// <summary>
		/// Inherits all of the parent's properties that are not set to
		/// their default values.
		/// </summary>
		/// <param name="parent">Parent style.</param>
		public void InheritIfDefault(Style parent)
		{
			// Passes notDefault true, so parent values equal to their DefaultValue attribute are
			// skipped and this style keeps its own value for them.
			SetPropertyValues(parent, true);
		}

		public event EventHandler StyleChanged;

		/// <summary>
		/// Raised from ChangedChildren after tfFormat has been rebuilt.
		/// </summary>
		protected virtual void OnStyleChanged(EventArgs e)
        {
			if (StyleChanged != null)
				StyleChanged(this, e);
        }
		#endregion

		#region Item Sizing

		/// <summary>
		/// Swaps the left and right sides of border, padding and margins, reorders the corner radii
		/// and exchanges the left and right edge colors when either is not Transparent, then
		/// repeats this for Hot only. Fields are written directly, bypassing ChangedChildren, so
		/// this works on a locked style and raises no StyleChanged. Calling it twice restores the
		/// thicknesses and edge colors.
		/// </summary>
		internal void Inflate()
		{
			this.border = new Thickness(border.Right, border.Top, border.Left, border.Bottom);
			this.padding = new Thickness(padding.Right, padding.Top, padding.Left, padding.Bottom);
			this.margins = new Thickness(margins.Right, margins.Top, margins.Left, margins.Bottom);
			this.corners = new Corners(corners.TopRight, corners.TopLeft, corners.BottomRight, corners.BottomLeft);
			if (edges != null)
			{
				if (edges.Left != Color.Transparent || edges.Right != Color.Transparent)
				{
					Color clrLeft = edges.Left;
					edges.Left = edges.Right;
					edges.Right = clrLeft;
				}
			}
			if (hot != null)
				hot.Inflate();
		}

		/// <summary>
		/// Works from the outside in: the shadow under the margin-adjusted rectangle, then the
		/// border fill and edges, then background and background image, and finally the item inside
		/// the padding. Each stage narrows br, and the inner stages are skipped once its width or
		/// height drops to zero.
		/// </summary>
		internal void Paint(Graphics g, RenderArgs ra, object item, Rectangle br)
		{
			// Outer area to include margins and possible shadow
			br = margins.Outset(br);

			// Inner border: area calculated with the corners
			// Paint area between inner and outer borders
			if (shadow)
			{
				// Each layer fills an offset copy of the outline minus the outline itself, so only
				// the sliver showing below and to the right is darkened. Alpha runs 110, 80, 50,
				// 20 for i = 1 to 4, and the overlapping layers add up to the darkest band nearest
				// the element.
				using (GraphicsPath path = GetPath(br))
				{
					// Inflate the region the size of the shadow
					for (int i = 1; i <= DefaultPadding; i++)
					{
						Rectangle shadowRectangle = br;
						shadowRectangle.Offset(i, i);
						using (GraphicsPath pathShadow = GetPath(shadowRectangle))
						using (Region regSubtractBg = new Region(pathShadow))
						using (Brush shadowBrush = new SolidBrush(Color.FromArgb(140 - 30 * i, Color.Black)))
						{
							regSubtractBg.Exclude(path);
							g.FillRegion(shadowBrush, regSubtractBg);
						}
					}
				}
			}

			// An empty border skips both the ring fill and the edge painting, and br is not
			// narrowed for it.
			if (!border.IsEmpty)
			{
				// Fill the space between the edge and the border
				// without the shadow against the background
				if (paintBorder != null)
					using (GraphicsPath path = GetPathWithBorder(br))
						g.FillPath(paintBorder, path);

				// Paint the border edges
				if (!edges.Empty)
					edges.Paint(g, br, corners, border);

                // Calculating the paintable area inside the border
                br = border.Outset(br);
            }

			// Paint the non-clipped background
			if (br.Width > 0 && br.Height > 0)
			{
				// Paint the background color or gradient
				Brush paint = background.GetBackBrush(br);
				// GetPathShape uses radii reduced by the border thickness, so the rounded corners
				// of the fill follow the inner side of the border.
				if (paint != null)
					using (GraphicsPath path = GetPathShape(br))
						g.FillPath(paint, path);

				// Paint the background image
				if (backImage != null)
				{
					// Fast clip for rectangular shape
					if (corners.IsRectangular)
					{
						// With square corners the image is drawn without touching the clip.
						Style.Render(g, backImage, br, backImageScaling, backImageAlignment);
					}
					// Slow clip for corner radii
					else
					{
						// The current clip is saved, intersected with the rounded shape and put
						// back afterwards, so later drawing is not confined to this shape.
						Region clip = g.Clip;
						using (GraphicsPath path = GetPathShape(br))
						using (Region area = new Region(path))
						{
							g.IntersectClip(area);
							Style.Render(g, backImage, br, backImageScaling, backImageAlignment);
							g.Clip = clip;
						}
					}
				}

				// To calculate the clipped region area
				br = this.padding.Outset(br);

				// Render item content, fast clip rectangular area            
				if (br.Width > 0 && br.Height > 0 && item != null)
				{
					// Content is drawn only when an item is given and room remains after padding.
					PaintItem(g, ra, item, br);
				}

			} // if (br.Width > 0 && br.Height > 0)
		}
		#endregion

		#region Static Members

		/// <summary>
		/// Renders the specified image within the specified destination rectange.
		/// </summary>
		/// <param name="g">Drawing surface.</param>
		/// <param name="backImage">Image that should be painted.</param>
		/// <param name="br">Destination rectangle.</param>
		/// <param name="mode">Image scaling mode.</param>
		/// <param name="align">Image alignment mode.</param>
		internal static void Render(Graphics g, Image backImage, Rectangle br, ImageScaling mode, ImageAlignment align)
		{
			// Stretch fills br; Tile repeats the image from br's corner; Scale fits the whole
			// image keeping its aspect ratio; Clip draws it at natural size; the TileStretch modes
			// go to the nine-part overload. For Scale, a 200x200 image in a 100x50 rectangle gets
			// factor min(0.5, 0.25) = 0.25 and is drawn 50x50 before alignment.
			float sx = 1, sy = 1;
			switch (mode)
			{
				case ImageScaling.Stretch:
					g.DrawImage(backImage, br);
					return;
				case ImageScaling.Tile:
                    using (TextureBrush textureBrush = new TextureBrush(backImage, WrapMode.Tile))
                    {
                        // Moving the texture to br's origin starts the tiling at the rectangle's
                        // corner instead of at the surface origin.
                        textureBrush.TranslateTransform(br.X, br.Y);
                        g.FillRectangle(textureBrush, br);
                    }
					return;
				case ImageScaling.Scale:
				case ImageScaling.Clip:
					if (mode == ImageScaling.Scale)
					{
						Size sz = backImage.Size;
						// A zero-sized image keeps the factor of 1, so nothing is divided by zero.
						if (sz.Width > 0 && sz.Height > 0)
						{
							float fScale = Math.Min((float)br.Width / (float)sz.Width, (float)br.Height / (float)sz.Height);
							sx = sy = fScale;
						}
					}
					Rectangle newBr = br;
					newBr.Width = (int)(backImage.Width * sx + 0.5f);
					newBr.Height = (int)(backImage.Height * sy + 0.5f);
					// Align places the sized image within br; when the result still fits inside br
					// it is drawn straight away, otherwise the clip is narrowed to br first.
					newBr = Style.Align(br, newBr, align);
					// Avoid clipping and fast painting without save/restore
					if (br.Contains(newBr))
					{
						g.DrawImage(backImage, newBr);
					}
					else
					{
						// A Metafile is first copied into a Bitmap; the clip saved from g is
						// restored after drawing.
						if (backImage is Metafile)
							backImage = new Bitmap(backImage);
						Region clip = g.Clip;
						g.IntersectClip(br);
						g.DrawImage(backImage, newBr);
						g.Clip = clip;
					}
					return;
				case ImageScaling.TileStretchHorizontal:
				case ImageScaling.TileStretchVertical:
				case ImageScaling.TileStretch:
					Style.Render(g, backImage, br, mode);
					return;
			}
			return;
		}

		internal Size MeasureItemSize(RenderArgs ra, Graphics g, object item)
		{
			return MeasureItemSize(ra, g, item, -1);
		}

		/// <summary>
		/// Images report their own size. Byte arrays are decoded, measured and disposed, and if
		/// decoding fails they fall through to text measurement of their string form.
		/// </summary>
		internal Size MeasureItemSize(RenderArgs ra, Graphics g, object item, int maxWidth)
		{
			// Determines the area required to paint the item
			if (item is Image)
				return ((Image)item).Size;

			byte[] data = item as byte[];
			if (data != null)
			{
				using (Image img = Style.ImageOf(data))
					if (img != null)
						return img.Size;
			}

			// The font comes from the render chain, not from this style's own Font, so a style
			// without a font measures with its parent's.
			Font f = Style.FontOf(ra);
			string str = GetStringRepresentation(item);

			bool emptyText = false;
			// Empty text is measured as "0" with no width limit so the result keeps one line's
			// height, then its width is reset to 0.
			if (str == null || str.Length == 0)
			{
                // This leaves space for an image or single line of text
                str = "0";
				emptyText = true;
				maxWidth = -1;
			}

			// A negative maxWidth, including the -1 passed by the shorter overload, means no width
			// limit.
			if (maxWidth < 0)
				maxWidth = int.MaxValue;

			Size sz;
			if (this.TextDirection != TextDirection.Normal)
			{
				// This path leaves MeasureTrailingSpaces cleared on the shared sFormat afterwards,
				// even though the constructor had set it.
				this.sFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
				SizeF ff = g.MeasureString(str, f, maxWidth, this.sFormat);
				this.sFormat.FormatFlags &= ~StringFormatFlags.MeasureTrailingSpaces;
				sz = Size.Ceiling(ff);
			}
			else
			{
				// TextRenderer gets the width limit with height 0 and the same tfFormat that
				// PaintItem draws with, so measured and drawn Normal text agree.
				sz = TextRenderer.MeasureText(g, str, f, new Size(maxWidth, 0), this.tfFormat);
			}

			if (emptyText)
				sz.Width = 0;

			return sz;
		}

		/// <summary>
		/// Returns true whether a shadow is applicable to the item.
		/// </summary>
		/// <returns>Has shadow.</returns>
		internal bool HasShadow()
		{
			// True if this style or any of its four state styles has Shadow set.
			return this.Shadow
				|| (this.Hot != null && this.Hot.Shadow)
				|| (this.Pressed != null && this.Pressed.Shadow)
				|| (this.HotPressed != null && this.HotPressed.Shadow)
				|| (this.Disabled != null && this.Disabled.Shadow);
		}

		/// <summary>
		/// Gets the font used to paint the item.
		/// </summary>
		/// <param name="ra">Rendering arguments.</param>
		/// <returns>Font.</returns>
		internal static Font FontOf(RenderArgs ra)
		{
			// Walks from ra up through Parent and returns the font of the first ItemStyle that has
			// its own; if none has one, DefaultStyle's font is used.
			for (RenderArgs p = ra; p != null; p = p.Parent)
			{
				Style style = p.ItemStyle;
				if (style != null && style.font != null)
					return style.font;
			}
			return Style.DefaultStyle.font;
		}

		/// <summary>
		/// Gets the font height for the specified arg.
		/// </summary>
		/// <param name="ra">Render arg.</param>
		/// <returns>Font height.</returns>
		internal static int HeightOf(RenderArgs ra)
		{
			// Same walk as FontOf, so the height returned belongs to the font FontOf would pick
			// for the same ra.
			for (; ra != null; ra = ra.Parent)
			{
				Style style = ra.ItemStyle;
				if (style != null && style.font != null)
					return style.fontHeight;
			}
			return Style.DefaultStyle.fontHeight;
		}

		/// <summary>
		/// Gets the color used to paint the item foreground.
		/// </summary>
		/// <param name="ra">Rendering arguments.</param>
		/// <returns>Paint brush.</returns>
		internal static Brush ForeBrushOf(RenderArgs ra)
		{
			// When ra is disabled, the first style with a brush yields GrayText only if it is also
			// that level's LayerStyle; otherwise that style's own brush is used. With no brush
			// anywhere, a disabled item gets GrayText and an enabled one gets DefaultStyle's
			// brush.
			bool enabled = ra.IsEnabled;

			for (RenderArgs p = ra; p != null; p = p.Parent)
			{
				Style style = p.ItemStyle;
				if (style != null && style.paintFore != null)
				{
					if (!enabled && style == p.LayerStyle)
						return SystemBrushes.GrayText;
					else
						return style.paintFore;
				}
			}
			if (!enabled)
				return SystemBrushes.GrayText;
			return Style.DefaultStyle.paintFore;
		}

		internal static Color ForeColorOf(RenderArgs ra)
		{
			// Mirrors ForeBrushOf but returns colors; a non-solid brush reads as Transparent
			// through ForeColor.
			bool enabled = ra.IsEnabled;

			for (RenderArgs p = ra; p != null; p = p.Parent)
			{
				Style style = p.ItemStyle;
				if (style != null && style.paintFore != null)
				{
					if (!enabled && style == p.LayerStyle)
						return SystemColors.GrayText;
					else
						return style.ForeColor;
				}
			}
			if (!enabled)
				return SystemColors.GrayText;
			return Style.DefaultStyle.ForeColor;
		}

		internal static Color BackColorOf(RenderArgs ra)
		{
			// Picks the first style in the chain whose BackColor has non-zero alpha, so fully
			// transparent backgrounds are looked through.
			for (RenderArgs p = ra; p != null; p = p.Parent)
			{
				Style style = p.ItemStyle;
				if (style != null)
				{
					if (style.BackColor.A > 0)
						return style.BackColor;
				}
			}
			return Style.DefaultStyle.BackColor;
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Recomputing tfFormat here keeps it matched to sFormat and fontPadding after any setter.
		/// On a locked style the throw comes first, so neither the recompute nor StyleChanged
		/// happens.
		/// </summary>
		internal void ChangedChildren()
		{
			if (locked)
				throw new Exception("Cannot change locked style.");
			this.tfFormat = ToFormatFlags(this.sFormat, this.fontPadding);
			OnStyleChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Renders the item within the specified rectangle.
		/// </summary>
		/// <param name="g">Drawing surface.</param>
		/// <param name="ra">Render arguments.</param>
		/// <param name="item">Item to render.</param>
		/// <param name="br">Destination rectangle.</param>
		private void PaintItem(Graphics g, RenderArgs ra, object item, Rectangle br)
		{
			// Strings in Normal direction go through TextRenderer with tfFormat; Up and Down use
			// GDI+ DrawString with sFormat, whose vertical flags TextDirection set.
			string s = item as String;
			if (s != null)
			{
				switch (textDirection)
				{
					case TextDirection.Normal:
						TextRenderer.DrawText(g, s, Style.FontOf(ra), br, Style.ForeColorOf(ra), tfFormat);
						break;
					case TextDirection.Up:
						using (Matrix m = g.Transform)
						{
							Matrix mOld = g.Transform;
							// The rotation is combined with the current transform while drawing and
							// the old one is restored afterwards. A 180-degree turn about the centre
							// keeps the text inside br.
							m.RotateAt(180.0f, new Point(br.X + br.Width / 2, br.Y + br.Height / 2));	
							g.Transform = m;
							g.DrawString(s, Style.FontOf(ra), Style.ForeBrushOf(ra), br, sFormat);
							g.Transform = mOld;
						}
						break;
					case TextDirection.Down:
						g.DrawString(s, Style.FontOf(ra), Style.ForeBrushOf(ra), br, sFormat);
						break;
				}
				return;
			}
			// Handle image based renderers
			Image img = item as Image;

			// Byte arrays are decoded here; the decoded image is disposed after drawing because it
			// is not the caller's item.
			if (img == null)
			{
				byte[] data = item as byte[];
				if (data != null)
				{
					img = Style.ImageOf(data);
				}
			}

			if (img != null)
			{
				Image src = img;
				// A disabled item is drawn from a grayed copy, which is disposed afterwards; an
				// Image passed in as the item is never disposed here.
				if (!ra.IsEnabled)
					img = DisabledImage(img);
				Style.Render(g, img, br, this.ImageScaling, this.ImageAlignment);
				if (!object.ReferenceEquals(img, src))
					img.Dispose();
				if (!object.ReferenceEquals(src, item))
					src.Dispose();
				return;
			}
			// Fall back for the text based item
			s = this.GetStringRepresentation(item);

			// Anything that is neither a string nor an image is converted by
			// GetStringRepresentation and drawn with TextRenderer whatever TextDirection is.
			TextRenderer.DrawText(g, s, Style.FontOf(ra), br, Style.ForeColorOf(ra), tfFormat);
		}

		private string GetStringRepresentation(object item)
        {
			string str = item as string;
			if (str != null)
				return str;

			// Format applies only to IFormattable values and only when non-empty, using the
			// current culture; a number with Format "N2" prints with that culture's separators.
			IFormattable formattable = item as IFormattable;
			if (formattable != null && Format.Length > 0)
				return formattable.ToString(Format, CultureInfo.CurrentCulture);

			if (item == null)
				return string.Empty;

			return item.ToString();
		}

		internal GraphicsPath GetPath(Rectangle br)
		{
			GraphicsPath path = new GraphicsPath();
			this.SetPath(path, br, Thickness.Empty);
			return path;
		}

		/// <summary>
		/// Adds the outer outline and, when room remains inside the border, a second figure with
		/// radii reduced by the border. Under the path's default alternate fill mode, filling both
		/// figures paints only the ring between them.
		/// </summary>
		private GraphicsPath GetPathWithBorder(Rectangle br)
		{
			GraphicsPath path = this.GetPath(br);
			br = this.border.Outset(br);
			if (br.Width > 0 && br.Height > 0)
			{
				// Closing the outer figure keeps the inner outline from being joined to it by a
				// connecting line.
				path.CloseFigure();
				this.SetPath(path, br, this.border);
			}
			return path;
		}

		private System.Drawing.Drawing2D.GraphicsPath GetPathShape(System.Drawing.Rectangle br)
		{
			GraphicsPath path = new GraphicsPath();
			this.SetPath(path, br, this.border);
			return path;
		}

		// Create path to fill or stroke
		internal void SetPath(System.Drawing.Drawing2D.GraphicsPath path, System.Drawing.Rectangle br, Thickness th)
		{
			// Traces clockwise from the top edge: top line, top-right arc starting at 270 degrees,
			// right line, bottom-right arc, bottom line, bottom-left arc, left line, top-left arc.
			// Each corner radius is reduced by the adjoining sides of th, and an arc is left out
			// when its box is too small, giving a square corner.
			Corners corner = this.corners;

			Rectangle tl = CornerBox(br, corner.TopLeft - th.Left, corner.TopLeft - th.Top);
			Rectangle tr = CornerBox(br, corner.TopRight - th.Right, corner.TopRight - th.Top);

			Rectangle bl = CornerBox(br, corner.BottomLeft - th.Left, corner.BottomLeft - th.Bottom);
			Rectangle br2 = CornerBox(br, corner.BottomRight - th.Right, corner.BottomRight - th.Bottom);

			// Every corner box starts at br's top-left; these moves pin the right and bottom boxes
			// to the matching edges.
			tr.X = br.Right - tr.Width;
			br2.X = br.Right - br2.Width;

			bl.Y = br.Bottom - bl.Height;
			br2.Y = br.Bottom - br2.Height;

			// The fill or stroke path
			path.AddLine(tl.X + tl.Width / 2, tl.Y, tr.X + tr.Width / 2, tr.Y);
			if (tr.Width > 1 && tr.Height > 0)
				path.AddArc(tr.X, tr.Y, tr.Width - 1, tr.Height, 270, 90);

			path.AddLine(tr.Right, tr.Y + tr.Height / 2, br2.Right, br2.Bottom - br2.Height / 2);
			if (br2.Width > 1 && br2.Height > 1)
				path.AddArc(br2.X, br2.Y, br2.Width - 1, br2.Height - 1, 0, 90);
			
			path.AddLine(br2.Right - br2.Width / 2, br2.Bottom, bl.X + bl.Width / 2, bl.Bottom);
			if (bl.Width > 0 && bl.Height > 1)
				path.AddArc(bl.X, bl.Y, bl.Width, bl.Height - 1, 90, 90);

			path.AddLine(bl.X, bl.Bottom - bl.Height / 2, tl.X, tl.Y + tl.Height / 2);
			if (tl.Width > 0 && tl.Height > 0)
				path.AddArc(tl.X, tl.Y, tl.Width, tl.Height, 180, 90);
		}

		/// <summary>
		/// The box side is twice the radius, capped at half of br and floored at 0. With br 100x40,
		/// radius 5 gives 10x10, radius 30 gives 50x20, and a radius that goes negative after
		/// subtracting the border gives 0x0.
		/// </summary>
		private Rectangle CornerBox(Rectangle br, int x, int y)
		{
			br.Width = Math.Max(0, Math.Min(br.Width / 2, 2 * x));
			br.Height = Math.Max(0, Math.Min(br.Height / 2, 2 * y));
			return br;
		}

		/// <summary>
		/// With Clip and WordWrap on, FontPadding off, no trimming and Near alignment, the result
		/// is TextBoxControl, PreserveGraphicsClipping, PreserveGraphicsTranslateTransform,
		/// NoPadding and WordBreak, plus NoPrefix when HotkeyPrefix is None.
		/// </summary>
		private static TextFormatFlags ToFormatFlags(StringFormat format, bool fontPadded)
        {
			TextFormatFlags tf = TextFormatFlags.TextBoxControl | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.PreserveGraphicsTranslateTransform;
			if ((format.FormatFlags & StringFormatFlags.NoClip) != 0)
            {
				tf |= TextFormatFlags.NoClipping;
            }
			if (!fontPadded)
			{
				tf |= TextFormatFlags.NoPadding;
			}
			if ((format.FormatFlags & StringFormatFlags.NoWrap) == 0)
			{
				tf |= TextFormatFlags.WordBreak;
			}
			// Every trimming mode other than None forces SingleLine; Character and Word add
			// WordBreak, and the ellipsis modes add PathEllipsis or WordEllipsis.
			switch (format.Trimming)
			{
				case StringTrimming.Character:
				case StringTrimming.Word:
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
			switch (format.Alignment)
			{
				case StringAlignment.Center:
					tf |= TextFormatFlags.HorizontalCenter;
					break;
				case StringAlignment.Far:
					tf |= TextFormatFlags.Right;
					break;
			}
			switch (format.LineAlignment)
			{
				case StringAlignment.Center:
					tf |= TextFormatFlags.VerticalCenter;
					break;
				case StringAlignment.Far:
					tf |= TextFormatFlags.Bottom;
					break;
			}
			// Show adds neither flag, so TextRenderer keeps its default prefix handling.
			switch (format.HotkeyPrefix)
			{
				case HotkeyPrefix.None:
					tf |= TextFormatFlags.NoPrefix;
					break;
				case HotkeyPrefix.Hide:
					tf |= TextFormatFlags.HidePrefix;
					break;
			}
			return tf;
		}

		/// <summary>
		/// Sets the property values on this object to the corresponding property values on the specified
		/// object.
		/// </summary>
		/// <param name="source">Source object.</param>
		/// <param name="notDefault">Copy only properties that are not equal to their default.</param>
		private void SetPropertyValues(Style source, bool notDefault)
		{
			// Every public read-write property not marked Hidden is copied except Name and Locked,
			// including Flags and the child state styles. Setters run on this style, so copying
			// into a locked style throws; a locked source does not lock it.
			object[] examples = new object[0];

			// Iterate the child styles changing the instance's properties to match the parent's 
			// properties to which they have not been set. Assumes there are no required values.
			foreach (PropertyInfo property in typeof(Style).GetProperties(BindingFlags.Instance | BindingFlags.Public))
			{
				// Ignore items that we do not wish to persist
				if (property.Name == "Name" || property.Name == "Locked")
					continue;
				// Read-only properties and those marked DesignerSerializationVisibility.Hidden,
				// such as the brush properties, are skipped; their solid colors still pass through
				// ForeColor, BackColor and BorderColor.
				if (!Serialize(property))
					continue;

				// Get the style value
				object styleValue = property.GetValue(source, examples);

				// Check for a default value
				if (notDefault)
				{
					// Assume than no value
					object defaultValue = null;

					// Ftech any attributes associated with DefaultValue
					object[] o = property.GetCustomAttributes(typeof(DefaultValueAttribute), true);
					// A property without DefaultValue is compared with null, so only a null source
					// value is skipped for it.
					if (o.Length > 0)
						defaultValue = ((DefaultValueAttribute)o[0]).Value;

					// Null or default values aren't relevant
					if (object.Equals(defaultValue, styleValue))
						continue;
				}
				// Tidy up styles
				if (property.PropertyType.IsClass && styleValue != null)
				{
					// look for clonable classes
					ICloneable c = styleValue as ICloneable;
					// ICloneable values such as Font or Image are copied; anything else, including
					// the state styles, is assigned by reference. SetValue runs the real setter,
					// so each changed value raises StyleChanged on this style.
					if (c != null)
						styleValue = c.Clone();
				}
				// Assign the new style
				property.SetValue(this, styleValue, examples);
			}
		}

		/// <summary>
		/// Only the first DesignerSerializationVisibility attribute found, inherited ones included,
		/// is checked.
		/// </summary>
		private static bool Serialize(PropertyInfo property)
		{
			if (!property.CanRead || !property.CanWrite)
				return false;

			object[] o = property.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), true);
			if (o.Length > 0)
				if (((DesignerSerializationVisibilityAttribute)o[0]).Visibility == DesignerSerializationVisibility.Hidden)
					return false;
			return true;
		}

		/// <summary>
		/// Gets an image from the specified array.  Can handle Bitmap resources (binary) or Metafiles (text).
		/// </summary>
		/// <param name="data">Resource ByteArray.</param>
		/// <returns>Image if array is an image, else default image.</returns>
		private static Image ImageOf(byte[] data)
		{
			// Without the two leading marker bytes (or when the array is shorter than 80), the
			// whole array goes to Image.FromStream. With them, a 'B','M' pair is expected at
			// offset 78, or else searched for from the offset built from bytes 2 and 14, and null
			// is returned if none is found. Decoding then starts at that pair.
			if (data == null)
				return null;
			int index = 0;

			if (data.Length >= 80 && data[0] == 0x15 && data[1] == 0x1C)
			{
				index = 78;
				if ((data[index] != 'B') || (data[index + 1] != 'M'))
				{
					index = data[2] + data[14];
					while (index < data.Length - 1)
					{
						if ((data[index] == 'B') && (data[index + 1] == 'M'))
							break;
						index += 1;
					}
				}
				if (index >= data.Length - 1 || (data[index] != 'B') || (data[index + 1] != 'M'))
					return null;
			}
			try
			{
				// Image.FromStream needs the stream to stay open while the image is in use, so it
				// is left open here; any decoding exception ends in a null result.
				MemoryStream stream = new MemoryStream(data, index, data.Length - index);
				Image img = Image.FromStream(stream);
				return img;
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// Aligns an image within the specified draw bounds.
		/// </summary>
		/// <param name="br">Origional bounds.</param>
		/// <param name="img">New image bounds.</param>
		/// <param name="backImageAlignment">Image alignment.</param>
		/// <returns>Adjusted image bounds.</returns>
		private static Rectangle Align(Rectangle br, Rectangle img, ImageAlignment backImageAlignment)
		{
			// Offsets are the leftover space, negative when the image is larger. In a rectangle
			// 100 wide, a 50-wide image under CenterTop moves 25 right, while a 150-wide one moves
			// 25 left and overhangs both sides equally. Values not listed leave it at LeftTop.
			int widthDiff = br.Width - img.Width;
			int heightDiff = br.Height - img.Height;
			switch (backImageAlignment)
			{
				case ImageAlignment.RightTop: img.Offset(widthDiff, 0); break;
				case ImageAlignment.CenterTop: img.Offset(widthDiff / 2, 0); break;
				case ImageAlignment.LeftCenter: img.Offset(0, heightDiff / 2); break;
				case ImageAlignment.RightCenter: img.Offset(widthDiff, heightDiff / 2); break;
				case ImageAlignment.CenterCenter: img.Offset(widthDiff / 2, heightDiff / 2); break;
				case ImageAlignment.LeftBottom: img.Offset(0, heightDiff); break;
				case ImageAlignment.RightBottom: img.Offset(widthDiff, heightDiff); break;
				case ImageAlignment.CenterBottom: img.Offset(widthDiff / 2, heightDiff); break;
				case ImageAlignment.LeftTop: break;
			}
			return img;
		}

		/// <summary>
		/// Renders the specified image within the specified destination rectange.
		/// This method is style aware using the default image scaling modes.
		/// </summary>
		/// <param name="g">Drawing surface.</param>
		/// <param name="backImage">Image that should be painted.</param>
		/// <param name="br">Destination rectangle.</param>
		/// <param name="mode">Image scaling mode.</param>
		private static void Render(Graphics g, Image backImage, Rectangle br, ImageScaling mode)
		{
			// Cuts the image and br into a 3x3 grid whose border cells are a third of the smaller
			// of the two sizes, at least 1. Corners are copied unscaled, edge strips stretch along
			// one axis and the center stretches both. For a 30x30 image in 120x60, cells are 10x10
			// and the image's 10x10 center fills 100x40.
			Size next = new Size(
				Math.Max(1, Math.Min(backImage.Width / 3, br.Width / 3)),
				Math.Max(1, Math.Min(backImage.Height / 3, br.Height / 3)));

			switch (mode)
			{
				// TileStretchHorizontal zeroes the row height, so no corners or top and bottom
				// strips are drawn and the left and right strips span the full height;
				// TileStretchVertical does the same for the columns.
				case ImageScaling.TileStretchHorizontal:
					next.Height = 0;
					break;
				case ImageScaling.TileStretchVertical:
					next.Width = 0;
					break;
			}
			if (next.Height > 0 && next.Width > 0)
			{
				Rectangle tr = new Rectangle(br.Location, next);
				Rectangle tl = new Rectangle(Point.Empty, next);
				g.DrawImage(backImage, tr, tl, GraphicsUnit.Pixel);
				tr.X = br.Right - next.Width;
				tl.X = backImage.Width - next.Width;
				g.DrawImage(backImage, tr, tl, GraphicsUnit.Pixel);
				tr = new Rectangle(new Point(br.X, br.Bottom - next.Height), next);
				tl = new Rectangle(new Point(0, backImage.Height - next.Height), next);
				g.DrawImage(backImage, tr, tl, GraphicsUnit.Pixel);
				tr.X = br.Right - next.Width;
				tl.X = backImage.Width - next.Width;
				g.DrawImage(backImage, tr, tl, GraphicsUnit.Pixel);
			}
			if (next.Height > 0)
			{
				Rectangle top = new Rectangle(br.X + next.Width, br.Y, br.Width - 2 * next.Width, next.Height);
				Rectangle topl = new Rectangle(next.Width, 0, backImage.Width - 2 * next.Width, next.Height);
				g.DrawImage(backImage, top, topl, GraphicsUnit.Pixel);
				top.Y = br.Bottom - next.Height;
				topl.Y = backImage.Height - next.Height;
				g.DrawImage(backImage, top, topl, GraphicsUnit.Pixel);
			}
			if (next.Width > 0)
			{
				Rectangle left = new Rectangle(br.X, br.Y + next.Height, next.Width, br.Height - 2 * next.Height);
				Rectangle leftl = new Rectangle(0, next.Height, next.Width, backImage.Height - 2 * next.Height);
				g.DrawImage(backImage, left, leftl, GraphicsUnit.Pixel);
				left.X = br.Right - next.Width;
				leftl.X = backImage.Width - next.Width;
				g.DrawImage(backImage, left, leftl, GraphicsUnit.Pixel);
			}
			Rectangle center = new Rectangle(br.X + next.Width, br.Y + next.Height, br.Width - 2 * next.Width, br.Height - 2 * next.Height);
			Rectangle centerl = new Rectangle(next.Width, next.Height, backImage.Width - 2 * next.Width, backImage.Height - 2 * next.Height);
			g.DrawImage(backImage, center, centerl, GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Only a SolidBrush exposes a color; any other brush, and null, reads Transparent.
		/// </summary>
		internal static Color ColorOf(Brush b)
		{
			SolidBrush sb = b as SolidBrush;
			if (sb != null)
				return sb.Color;
			return Color.Transparent;
		}

		/// <summary>
		/// Transparent maps to null rather than a brush; any other color gets a new SolidBrush.
		/// </summary>
		internal static Brush BrushOf(Color c)
		{
			if (!object.Equals(c, Color.Transparent))
				return new SolidBrush(c);
			return null;
		}

		/// <summary>
		/// Returns a new Bitmap owned by the caller; PaintItem disposes it after drawing.
		/// </summary>
		private static Image DisabledImage(Image src)
		{
			Bitmap bmp = new Bitmap(src);
			using (Graphics g = Graphics.FromImage(bmp))
				ControlPaint.DrawImageDisabled(g, src, 0, 0, Color.Transparent);
			return bmp;
		}

		#endregion

	}

	#endregion
}
