namespace C1.Framework
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Text;
	using System.Reflection;
    using System.ComponentModel.Design.Serialization;

	/// <summary>
	/// Defines the appearance (border, colors, etc) for controls based on the C1.Framework. 
	/// </summary>
	/// <remarks>
	/// <para>
	/// Styles define the appearance of the C1 controls, making it easier to test different styles on the same UI.
	/// </para>
	/// <para>
	/// When a control is painting every element, it looks for an equivalent Style object and
	/// applies it to the <see cref="Element"/>. That means you should always change a control's appearance using styles. 
	/// That is done easily by setting the appropriate properties in a Style object and assigning
	/// the Style to the control or one of its elements. For information about how to select styles see the <see cref="Element"/> class.
	/// </para>
	/// </remarks>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Style
	{
		//--
        #region ** Fields
		string _name;
		bool _locked;
		Brush _brFore, _brBorder;
		Color _foreColor;
		Thickness _margins, _marginsRtl;
		Thickness _border, _borderRtl;
		Thickness _padding, _paddingRtl;
		Font _font;
		int _fontDescent;
		bool _wordWrap;
		StringTrimming _trimming;
		Alignment _alignH, _alignV;
		ImageAlignment _alignImg;
		ImageScaling _scaleImg;
		string _format;
		Image _imgBack;
		ImageAlignment _alignImgBack;
		ImageScaling _scaleImgBack;
		Size _childSpacing;
		int _indent;
		bool _shadow;
		int _width = -1, _height = -1;
		Cursor _cursor;
		TextFormatFlags _tfFlags;
		Corners _corners;
		BorderEdges _borderEdges;
		TextDirection _textDirection;
		StyleFlags _flags;
		bool _rtl = false, _enforceRtl = false;
		object _owner;
		bool _allowFlipImgBack, _allowFlipImg;
		Thickness _paddingImgBack;
		bool _ellipse;
		bool _displayBlock;
		BackgroundBrushProvider _brBack;  // brush provider for background gradient
		static Style _default;
		Style _hot, _pressed, _hotPressed, _disabled;

		/// <summary>
		/// Size of the shadow painted behind elements.
		/// </summary>
		public const int SHADOW_SIZE = 4;
        #endregion
		//--

        #region ** initializer

		static Style()
		{
			_default = new Style();
			_default.Font = SystemFonts.MessageBoxFont;
			_default.ForeBrush = SystemBrushes.WindowText;
			// Locking must come last: each setter above calls OnPropertyChanged, which throws once
			// the style is locked.
			_default.Locked = true;
		}
        #endregion

        #region ** object model
		/// <summary>
		/// Initializes a new instance of the <see cref="Style"/> class.
		/// </summary>
		public Style() 
		{
			Init(string.Empty, null);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Style"/> class.
		/// </summary>
		/// <param name="name">Name of the style.</param>
		public Style(string name)
		{
			Init(name, null);
		}

        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="owner"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Style(object owner)
        {
            Init(string.Empty, owner);
        }

        /// <summary>
        /// _locked is still false here, so the property setters used below may raise StyleChanged
        /// without throwing.
        /// </summary>
        void Init(string name, object owner)
        {
            _name = name;  _owner = owner;
            // These defaults line up with the DefaultValue attributes. NoPrefix gives HotkeyPrefix
            // None, NoPadding gives FontPadding false, and the absence of NoClipping gives Clip
            // true. Merge relies on that agreement to recognise untouched values.
            _tfFlags = 
                TextFormatFlags.NoPrefix |
                TextFormatFlags.TextBoxControl |
                TextFormatFlags.WordBreak |
                TextFormatFlags.PreserveGraphicsClipping |
                TextFormatFlags.PreserveGraphicsTranslateTransform |
                TextFormatFlags.NoPadding;
            _wordWrap = true;
            _scaleImgBack = ImageScaling.TileStretch;
            _allowFlipImgBack = true; // default value
            _format = string.Empty; // non-null default value

            // init style only for top-level style
            if (owner == null)
            {
                // default for specific styles
                this.BorderBrush = Brushes.Black; // default value
                this.BackImageScaling = ImageScaling.TileStretch;

                // ** reset inherited properties
                this.Width = this.Height = -1;
                this.Clip = true;
                this.Margins = this.Border = this.Padding = Thickness.Empty;

                this.Corners = Corners.Empty;
                // Only top-level styles get border edges and a brush provider. For a style created
                // with an owner, _borderEdges and _brBack stay null, and the background properties
                // dereference _brBack.
                _borderEdges = new BorderEdges(this);

                _brBack = new BackgroundBrushProvider();
            }
        }
        #endregion

        #region ** properties

        /// <summary>
		/// Gets or sets the name of the style (for dynamic styles).
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

        /// <summary>
        /// Gets or sets whether the style is locked (default styles).
        /// </summary>
        [Browsable(false)]
        [DefaultValue(false)]
        public bool Locked
        {
            get
            {
                return _locked;
            }
            set
            {
                // The lock is pushed only to sub-styles present at this moment; a sub-style
                // assigned later keeps its own Locked value. Setting Locked raises no change
                // event, so a locked style can always be unlocked.
                _locked = value;
                if (this.Hot != null)
                {
                    Hot.Locked = value;
                }
                if (this.Pressed != null)
                {
                    this.Pressed.Locked = value;
                }
                if (this.Disabled != null)
                {
                    this.Disabled.Locked = value;
                }
                if (this.HotPressed != null)
                {
                    this.HotPressed.Locked = value;
                }
            }
        }
        #endregion

        #region ** Font
		/// <summary>
		/// Gets or sets the font used to paint text within the <see cref="Element"/>.
		/// </summary>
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
					_font = value;

					// calculate descent in pixels
					_fontDescent = 0;
					if (value != null) 
					{
						FontStyle fs = value.Style;
						FontFamily ff = value.FontFamily;
						int linehi = ff.GetLineSpacing(fs);		  // height of line in design units
						int descent = ff.GetCellDescent(fs);	  // descent of line (@ designunits)
						int fontHeight = ff.GetEmHeight(fs);	// height of font in design units
						float factor = (float)descent / (float)fontHeight;	// designunits descent to pixel factor
						// Worked example with made-up design metrics: Size 9, line spacing 2400,
						// em height 2000, cell descent 400. The factor is 400/2000 = 0.2.
						// Math.Round(9*2400/1600) = Math.Round(13.5) = 14, because Math.Round
						// rounds halves to even. Then 14*0.2 + 0.5 = 3.3, which truncates to 3.
						// Size is used in the font's own unit, with no conversion.
						_fontDescent = (int)(Math.Round((float)value.Size * linehi / (fontHeight - descent)) * factor + 0.5);
					}

					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the computed value of the descent for the <see cref="Font"/> specified.
		/// </summary>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public int FontDescent
		{
			get { return _fontDescent; }
		}
        #endregion

        #region ** BackColor & BackBrush
		/// <summary>
		/// Gets or sets the background brush for the <see cref="Style"/>.
		/// </summary>
		[Category("Background")]
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
		/// Gets or sets the bitmap that the <see cref="Style"/> should use as background.
		/// </summary>
		[Category("Background")]
		[DefaultValue(null)]
		[Description("Gets or sets the background image for the element.")]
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
		/// Gets or sets the alignment for the background bitmap.
		/// </summary>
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
		/// Gets or sets the scaling for the background bitmap.
		/// </summary>
		[Category("Background")]
		[DefaultValue(ImageScaling.TileStretch)]
		[Description("Gets or sets the scaling used to render the background image.")]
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
        #endregion

        #region ** Fore
		/// <summary>
		/// Gets or sets the <see cref="Brush"/> object that the <see cref="Style"/> uses to paint text.
		/// </summary>
		[Category("Text")]
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Brush ForeBrush
		{
			get { return _brFore; }
			set 
			{ 
				if (_brFore != value) 
				{
					// The cached colour falls back to Black for non-solid brushes. ForeColor does
					// not read this cache; it reports Transparent for the same brush.
					_foreColor = value is SolidBrush ? ((SolidBrush)value).Color : Color.Black;
					_brFore = value;
					OnPropertyChanged();
				}
			}
		}
        #endregion

        #region ** Border
		/// <summary>
		/// Gets or sets the <see cref="Brush"/> object the <see cref="Style"/> uses to paint borders.
		/// </summary>
		[Category("Background")]
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
        #endregion

        #region ** Padding
		/// <summary>
		/// Gets or sets the thickness (in pixels) of the padding between the edges of an element and its content.
		/// </summary>
		[Category("Layout")]
		[DefaultValue(typeof(Thickness), "0")]
		[Description("Gets or sets the thickness of the padding between the element edges and its content.")]
		public Thickness Padding
		{
			get { return _padding; }
			set 
			{ 
				if (_padding != value) 
				{
                    _padding = value;
                    // Invariant kept by Padding, Border, Margins and RightToLeft: each Rtl field
                    // equals the left/right-swapped value when _rtl is true, and the value itself
                    // otherwise.
                    _paddingRtl = (_rtl) ? value.SwapLeftRight() : value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Internal.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Thickness PaddingRtl
		{
			get { return _paddingRtl; }
		}
        #endregion

        #region ** Border
		/// <summary>
		/// Gets or sets the thickness (in pixels) of the border around an element.
		/// </summary>
		[Category("Border")]
		[DefaultValue(typeof(Thickness), "0")]
		[Description("Gets or sets the thickness of the border around the element.")]
		public Thickness Border
		{
			get { return _border; }
			set 
			{ 
				if (_border != value) 
				{
                    _border = value;
                    _borderRtl = (_rtl) ? value.SwapLeftRight() : value; 
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Internal.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Thickness BorderRtl
		{
			get { return _borderRtl; }
		}

		/// <summary>
		/// Gets or sets the border color.
		/// </summary>
		[Category("Border")]
		[DefaultValue(typeof(Color), "Black")]
		[Description("Gets or sets the border color.")]
		public Color BorderColor
		{
			// Init assigns Brushes.Black, which reads back as Color.Black and so matches the
			// DefaultValue of "Black".
			get { return ColorFromBrush(this.BorderBrush); }
			set { this.BorderBrush = BrushFromColor(value); }
		}
        #endregion

        #region ** BorderEdges

		/// <summary>
		/// Gets or sets the border edges of the <see cref="Style"/>.
		/// </summary>
		[Category("Border")]
		[DefaultValue(typeof(BorderEdges), "(Empty)")]
		[TypeConverter(typeof(BorderEdgesConverter))]
		[Description("Gets or sets the border color.")]
		public BorderEdges BorderEdges
		{
			get { return _borderEdges; }
			// Null is accepted without a change event. Any non-null value is re-pointed at this
			// style, and the event fires even when the same instance is assigned again.
			set { _borderEdges = value; if (_borderEdges != null) { _borderEdges.OwnerStyle = this; OnPropertyChanged(); } }
		}
        #endregion

        #region ** Corners
		/// <summary>
		/// Gets or sets the radii used to render the corners of this style.
		/// </summary>
		[Category("Border")]
		[DefaultValue(typeof(Corners), "0")]
		[Description("Gets or sets the radii of the element corners.")]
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
        #endregion

        #region ** Margins
		/// <summary>
		/// Gets or sets the thickness (in pixels) of the margins around an element.
		/// </summary>
		[Category("Layout")]
		[DefaultValue(typeof(Thickness), "0")]
		[Description("Gets or sets the thickness of the margins around the element.")]
		public Thickness Margins
		{
			get { return _margins; }
			set { if (_margins != value) { _margins = value; _marginsRtl = (_rtl) ? value.SwapLeftRight() : value; OnPropertyChanged(); } }
		}

		/// <summary>
		/// Internal.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Thickness MarginsRtl
		{
			get { return _marginsRtl; }
		}
        #endregion

        #region ** Clip
        /// <summary>
        /// Indicates whether text content should be clipped to the element area. 
        /// </summary>
        /// <remarks>
        /// <para>
        /// True by default. Set this property to false to allow the text to overflow outside 
        /// of the bounds on the element.
        /// </para>
        /// </remarks>
        [Category("Text")]
        [DefaultValue(true)]
        [Description("Gets or sets whether text content should be clipped to the element area.")]
        [Browsable(false)]
        public bool Clip
        {
            get { return (_tfFlags & TextFormatFlags.NoClipping) == 0; }
            // Clip is the inverse of the NoClipping bit, so true means the bit is clear.
            set { if (Clip != value) { _tfFlags = value ? _tfFlags & ~TextFormatFlags.NoClipping : _tfFlags | TextFormatFlags.NoClipping; OnPropertyChanged(); } }
        }
        #endregion

        #region ** FontPadding

		/// <summary>
		/// Gets or sets whether text bounding rectangle should include padding on the left and on the right.
		/// </summary>
		[Category("Text")]
		[DefaultValue(false)]
		[Description("Gets or sets whether text bounding rectangle should include padding.")]
		public bool FontPadding
		{
			get { return (_tfFlags & TextFormatFlags.NoPadding) == 0; }
			// FontPadding is the inverse of the NoPadding bit, which Init sets, so the default is
			// false.
			set { if (FontPadding != value) { _tfFlags = value ? _tfFlags & ~TextFormatFlags.NoPadding : _tfFlags | TextFormatFlags.NoPadding; OnPropertyChanged(); } }
		}
        #endregion

        #region ** Align
		/// <summary>
		/// Gets or sets how elements should be aligned in the horizontal direction. 
		/// </summary>
		/// <remarks>
		/// <para>
		/// The default is <see cref="Alignment.NotSet"/>.
		/// </para>
		/// </remarks>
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
					// _tfFlags holds the physical side. Under RTL, Near means the right edge, so
					// Near sets Right and Far clears it. NearToFar is treated as Center in both
					// directions. Any other value, including NotSet, leaves the text on the
					// reading-start side.
					if (_rtl)
					{
						switch (value)
						{
							case Alignment.Near:
								_tfFlags |= TextFormatFlags.Right;
								_tfFlags &= ~TextFormatFlags.HorizontalCenter;
								break;
							case Alignment.Center:
							case Alignment.Spread:
								_tfFlags |= TextFormatFlags.HorizontalCenter;
								_tfFlags &= ~TextFormatFlags.Right;
								break;
							default:
								_tfFlags &= ~TextFormatFlags.HorizontalCenter;
								_tfFlags &= ~TextFormatFlags.Right;
								break;
						}
					}
					else
					{
						switch (value)
						{
							case Alignment.Far:
								_tfFlags |= TextFormatFlags.Right;
								_tfFlags &= ~TextFormatFlags.HorizontalCenter;
								break;
							case Alignment.Center:
							case Alignment.Spread:
								_tfFlags |= TextFormatFlags.HorizontalCenter;
								_tfFlags &= ~TextFormatFlags.Right;
								break;
							default:
								_tfFlags &= ~TextFormatFlags.HorizontalCenter;
								_tfFlags &= ~TextFormatFlags.Right;
								break;
						}
					}
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets how elements should be aligned in the vertical direction. 
		/// </summary>
		/// <remarks>
		/// <para>
		/// The default is <see cref="Alignment.NotSet"/>.
		/// </para>
		/// </remarks>
		[Category("Layout")]
		[DefaultValue(Alignment.NotSet)]
		[Description("Gets or sets how elements should be aligned in the vertical direction.")]
		public Alignment VerticalAlignment
		{
			get { return _alignV; }
			set 
			{
				if (_alignV != value) 
				{
					_alignV = value;
					// Vertical alignment has no RTL variant. NearToFar is treated as Center, and
					// NotSet and Near both mean top.
					switch (value)
					{
						case Alignment.Far:
							_tfFlags |= TextFormatFlags.Bottom;
							_tfFlags &= ~TextFormatFlags.VerticalCenter;
							break;
						case Alignment.Center:
						case Alignment.Spread:
							_tfFlags |= TextFormatFlags.VerticalCenter;
							_tfFlags &= ~TextFormatFlags.Bottom;
							break;
						default:
							_tfFlags &= ~TextFormatFlags.VerticalCenter;
							_tfFlags &= ~TextFormatFlags.Bottom;
							break;
					}
					OnPropertyChanged();
				}
			}
		}
        #endregion

        #region ** ImageAlign
		/// <summary>
		/// Gets or sets how images should be aligned within the element.
		/// </summary>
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
		[Category("Image")]
		[DefaultValue(ImageScaling.Clip)]
		[Description("Gets or sets how images should be scaled within the element.")]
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
        #endregion

        #region ** WordWrap
		/// <summary>
		/// Gets or sets whether text should be allowed to wrap within the element.
		/// </summary>
		[Category("Text")]
		[DefaultValue(true)]
		[Description("Gets or sets whether text should be allowed to wrap within the element.")]
		public bool WordWrap
		{
			get { return _wordWrap; }
			set 
			{
				if (_wordWrap != value) 
				{
					_wordWrap = value;
					// Turning wrap off keeps WordBreak when trimming is Word or Character. For
					// those modes the Trimming setter sets SingleLine together with WordBreak.
					if (value)
						_tfFlags |= TextFormatFlags.WordBreak;		// word wrap
					else if (_trimming != StringTrimming.Word && 
						     _trimming != StringTrimming.Character)
						_tfFlags &= ~TextFormatFlags.WordBreak;		// no word wrap
					OnPropertyChanged();
				}
			}
		}
        #endregion

        #region ** Trimming
		/// <summary>
		/// Gets or sets how to trim characters that do not fit in the space available.
		/// </summary>
		/// <remarks>
		/// The Trimming property can be set to None to specify no limits, to Character to specify that the string is trimmed at the last character that fits in the alloted space (the string is not trimmed at the nearest word), and more.
		/// </remarks>
		[Category("Text")]
		[DefaultValue(StringTrimming.None)]
		[Description("Gets or sets how to trim characters that do not fit in the space available.")]
		public StringTrimming Trimming
		{
			get { return _trimming; }
			set 
			{ 
				if (_trimming != value) 
				{
					_trimming = value;
					// WordBreak is cleared first when wrapping is off. The Word and Character
					// cases below then set it again regardless of WordWrap.
					if (!_wordWrap)
						_tfFlags &= ~TextFormatFlags.WordBreak;		// word wrap
					switch (value)
					{
                        case StringTrimming.Word:
						case StringTrimming.Character:
							_tfFlags |= TextFormatFlags.SingleLine;
							_tfFlags |= TextFormatFlags.WordBreak;		// word wrap
							_tfFlags &= ~TextFormatFlags.PathEllipsis;
							_tfFlags &= ~TextFormatFlags.WordEllipsis;
							break;
						case StringTrimming.EllipsisPath:
							_tfFlags |= TextFormatFlags.SingleLine;
							_tfFlags |= TextFormatFlags.PathEllipsis;
							_tfFlags &= ~TextFormatFlags.WordEllipsis;
							break;
						case StringTrimming.EllipsisCharacter:
                        case StringTrimming.EllipsisWord:
							_tfFlags |= TextFormatFlags.SingleLine;
							_tfFlags |= TextFormatFlags.WordEllipsis;
							_tfFlags &= ~TextFormatFlags.PathEllipsis;
							break;
						case StringTrimming.None:
							_tfFlags &= ~TextFormatFlags.SingleLine;
							_tfFlags &= ~TextFormatFlags.PathEllipsis;
							_tfFlags &= ~TextFormatFlags.WordEllipsis;
							break;
					}
					OnPropertyChanged();
				}
			}
		}
        #endregion

        #region ** Format
		/// <summary>
		/// Gets or sets the format string used to convert the element value into a string.
		/// </summary>
		[Category("Text")]
		[DefaultValue("")]
		[Description("Gets or sets the format string used to convert the element value into a string.")]
		public string Format
		{
			get { return _format; }
			set 
			{ 
				// Null is stored as an empty string so that readers such as FormatValue can use
				// Length without a null check.
				if (value == null)
					value = string.Empty; // non-null default value
				if (_format != value) 
				{
					_format = value;
					OnPropertyChanged();
				}
			}
		}
        #endregion

        #region ** Indent
		/// <summary>
		/// Gets or sets the indentation for the first text element.
		/// </summary>
		[Category("Text")]
		[DefaultValue(0)]
		[Browsable(false)]
		[Description("Gets or sets the indentation for the first text element.")]
		public int Indent
		{
			get { return _indent; }
			set { if (_indent != value) { _indent = value; OnPropertyChanged(); } }
		}
        #endregion

        #region ** ChildSpacing
		/// <summary>
		/// Gets or sets the amount of space between child elements.
		/// </summary>
		[Category("Layout")]
		[DefaultValue(typeof(Size), "0,0")]
		[Description("Gets or sets the amount of space between child elements.")]
		[Browsable(false)]
		public Size ChildSpacing
		{
			get { return _childSpacing; }
			set { if (_childSpacing != value) { _childSpacing = value; OnPropertyChanged(); } }
		}
        #endregion

        #region ** Width
		/// <summary>
		/// Gets or sets the desired width of the element.
		/// </summary>
		[Category("Layout")]
		[DefaultValue(-1)]
		[Browsable(false)]
		public int Width
		{
			get { return _width; }
			set { if (_width != value) { _width = value; OnPropertyChanged(); } }
		}
        #endregion

        #region ** Height
		/// <summary>
		/// Gets or sets the desired height of the element.
		/// </summary>
		[Category("Layout")]
		[DefaultValue(-1)]
		[Browsable(false)]
		public int Height
		{
			get { return _height; }
			set { if (_height != value) { _height = value; OnPropertyChanged(); } }
		}
        #endregion

        #region ** Cursor
		/// <summary>
		/// Gets or sets the cursor that should be displayed when the mouse is over an element of this style.
		/// </summary>
		[DefaultValue(null)]
		[Description("Gets or sets the cursor that should be displayed when the mouse is over elements with this style.")]
		[Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Cursor Cursor
		{
			get { return _cursor; }
			set { if (_cursor != value) { _cursor = value; OnPropertyChanged(); } }
		}
        #endregion

        #region ** HotkeyPrefix
        /// <summary>
        /// Gets or sets how to display accelerators or shortcut hot keys in text elements.
        /// </summary>
        /// <remarks>
        /// The HotKeyPrefix property can be set to Show to display the prefix in the text, to Hide to hide the prefix symbol, to None to not display the prefix symbol, and more.
        /// </remarks>
        [Category("Text")]
        [DefaultValue(HotkeyPrefix.None)]
        [Description("Gets or sets how to display hot keys.")]
        [Browsable(false)]
        public HotkeyPrefix HotkeyPrefix
        {
            // NoPrefix takes precedence over HidePrefix when reading. Show is represented by
            // neither bit being set.
            get { return (_tfFlags & TextFormatFlags.NoPrefix) != 0 ? HotkeyPrefix.None : ((_tfFlags & TextFormatFlags.HidePrefix) != 0 ? HotkeyPrefix.Hide : HotkeyPrefix.Show); }
            set
            {
                if (HotkeyPrefix != value)
                {
                    switch (value)
                    {
                        case HotkeyPrefix.None:
                            _tfFlags |= TextFormatFlags.NoPrefix;
                            _tfFlags &= ~TextFormatFlags.HidePrefix;
                            break;
                        case HotkeyPrefix.Hide:
                            _tfFlags |= TextFormatFlags.HidePrefix;
                            _tfFlags &= ~TextFormatFlags.NoPrefix;
                            break;
                        case HotkeyPrefix.Show:
                            _tfFlags &= ~TextFormatFlags.NoPrefix;
                            _tfFlags &= ~TextFormatFlags.HidePrefix;
                            break;
                    }
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        #region ** TextDirection
        /// <summary>
        /// Gets or sets the direction in which text is rendered.
        /// </summary>
        [Category("Text")]
        [DefaultValue(TextDirection.Normal)]
        [Description("Gets or sets the direction in which text is rendered.")]
        public TextDirection TextDirection
        {
            get { return _textDirection; }
            set { if (value != _textDirection) { _textDirection = value; OnPropertyChanged(); } }
        }
        #endregion

        #region ** RightToLeft
        /// <summary>
        /// Gets or sets whether text should be rendered from right to left (such as in Hebrew or Arabic).
        /// </summary>
        [Category("Text")]
        [Description("Gets or sets whether text should be rendered from right to left, such as in Arabic or Hebrew.")]
        [Browsable(false)]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool RightToLeft
        {
            get { return _rtl; }
            set
            {
                if (value != _rtl)
                {
                    _rtl = value;
                    if (value)
                    {
                        _tfFlags |= TextFormatFlags.RightToLeft;
                        _marginsRtl = _margins.SwapLeftRight();
                        _borderRtl = _border.SwapLeftRight();
                        _paddingRtl = _padding.SwapLeftRight();
                    }
                    else
                    {
                        _tfFlags &= ~TextFormatFlags.RightToLeft;
                        _marginsRtl = _margins;
                        _borderRtl = _border;
                        _paddingRtl = _padding;
                    }

                    // switch horizontal alignment
                    if ((_tfFlags & TextFormatFlags.HorizontalCenter) == 0)
                    {
                        // When RTL is toggled, the physical Right flag is flipped unless the text
                        // is centred. Near in LTR (no Right flag) becomes Right in RTL, and back
                        // again. This keeps _tfFlags consistent with the mapping in the
                        // HorizontalAlignment setter.
                        if ((_tfFlags & TextFormatFlags.Right) != 0)
                            _tfFlags &= ~TextFormatFlags.Right;
                        else
                            _tfFlags |= TextFormatFlags.Right;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets whether text should be rendered from right to left (such as in Hebrew or Arabic).
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool EnforceRtl
        {
            get { return _enforceRtl; }
            set { _enforceRtl = value; }
        }
        #endregion

        #region ** Hot, Pressed, Disabled
        /// <summary>
        /// If assigned, this is the <see cref="Style"/> that is used when the mouse hovers over the <see cref="Element"/> associated with this style.
        /// </summary>
        [Browsable(false), DefaultValue(null)]
        public Style Hot
        {
            get { return _hot; }
            // Like every setter that calls OnPropertyChanged, this throws on a locked style, so
            // sub-styles cannot be attached to DefaultStyle.
            set { if (_hot != value) { _hot = value; OnPropertyChanged(); } }
        }

        /// <summary>
        /// If assigned, this is the <see cref="Style"/> that is used then the mouse button is depressed over the <see cref="Element"/> associated with this style.
        /// </summary>
        [Browsable(false), DefaultValue(null)]
        public Style Pressed
        {
            get { return _pressed; }
            set { if (_pressed != value) { _pressed = value; OnPropertyChanged(); } }
        }

        /// <summary>
        /// If assigned, this is the <see cref="Style"/> that is used then the mouse button is depressed over the <see cref="Element"/> associated with this style and the mouse is over that element.
        /// </summary>
        [Browsable(false), DefaultValue(null)]
        public Style HotPressed
        {
            get { return _hotPressed; }
            set { if (_hotPressed != value) { _hotPressed = value; OnPropertyChanged(); } }
        }
        /// <summary>
        /// Gets or sets whether to draw elements with this style such that they are the size requested, extending across the available layout width if necessary.
        /// </summary>
        [Browsable(false), DefaultValue(null)]
        public bool DisplayBlock
        {
            get { return _displayBlock; }
            set { if (_displayBlock != value) { _displayBlock = value; OnPropertyChanged(); } }
        }

        /// <summary>
        /// If assigned, this is the <see cref="Style"/> that is used then the <see cref="Element"/> associated with this style is disabled.
        /// </summary>
        [Browsable(false), DefaultValue(null)]
        public Style Disabled
        {
            get { return _disabled; }
            set { if (_disabled != value) { _disabled = value; OnPropertyChanged(); } }
        }
        #endregion

        #region ** Shadow
		/// <summary>
		/// Indicates whether to paint a shadow behind the element.
		/// </summary>
		[DefaultValue(false)]
		[Description("Gets or sets whether the style includes a shadow.")]
		[Browsable(false)]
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
		/// Gets the default <see cref="Style"/> object that all new <see cref="Element"/>s use by default.
		/// </summary>
		[Browsable(false)]
		public static Style DefaultStyle
		{
			get { return _default; }
		}

		/// <summary>
		/// Gets or sets the text color.
		/// </summary>
		[Category("Text")]
		[DefaultValue(typeof(Color), "Transparent")]
		[Description("Gets or sets the text color.")]
		public Color ForeColor
		{
			get { return ColorFromBrush(this.ForeBrush); }
			set { this.ForeBrush = BrushFromColor(value); }
		}

		/// <summary>
		/// Gets or sets the background color.
		/// </summary>
		[Category("Background")]
		[DefaultValue(typeof(Color), "Transparent")]
		[Description("Gets or sets the background color.")]
		public Color BackColor
		{
			get { return _brBack.BackColor; }
			set { if (_brBack.BackColor != value) { _brBack.BackColor = value; OnPropertyChanged(); } }
		}

		/// <summary>
		/// Gets or sets the type of gradient used to paint the background.
		/// </summary>
		[Category("Gradient")]
		[DefaultValue(GradientMode.None)]
		[Description("Gets or sets the type of gradient used to paint the background.")]
		public GradientMode GradientMode
		{
			get { return _brBack.GradientMode; }
			set { if (_brBack.GradientMode != value) { _brBack.GradientMode = value; OnPropertyChanged(); } }
		}

		/// <summary>
		/// Gets or sets the <see cref="Blend"/> object used to paint the background gradient.
		/// </summary>
		[Category("Gradient")]
		[DefaultValue(null)]
		[TypeConverter(typeof(BlendConverter))]
		[Description("Gets or sets the Blend object used to paint the background gradient.")]
		public Blend GradientBlend
		{
			get { return _brBack.Blend; }
			set { if (_brBack.Blend != value) { _brBack.Blend = value; OnPropertyChanged(); } }
		}

		/// <summary>
		/// Gets or sets a <see cref="ColorBlend"/> that defines a multicolor linear gradient.
		/// </summary>
		[Category("Gradient")]
		[DefaultValue(null)]
		[TypeConverter(typeof(ColorBlendConverter))]
		[Description("Gets or sets a ColorBlend that defines a multicolor gradient.")]
		public ColorBlend GradientInterpolationColors
		{
			get { return _brBack.InterpolationColors; }
			set { if (_brBack.InterpolationColors != value) { _brBack.InterpolationColors = value; OnPropertyChanged(); } }
		}

		/// <summary>
		/// Gets or sets the <see cref="Point"/> that represents the center of a radial gradient background in percentage units.
		/// </summary>
		[Category("Gradient")]
		[DefaultValue(typeof(Point), "50,50")]
		[TypeConverter(typeof(PointConverter))]
		[Description("Gets or sets the Point that represents the center of a radial gradient background in percentage units.")]
		public Point GradientCenter
		{
			get { return _brBack.Center; }
			set { if (_brBack.Center != value) { _brBack.Center = value; OnPropertyChanged(); } }
		}

		/// <summary>
		/// Gets or sets the secondary color used to build the background gradient.
		/// </summary>
		[Category("Gradient")]
		[DefaultValue(typeof(Color), "Transparent")]
		[Description("Gets or sets the secondary color used to build the background gradient.")]
		public Color BackColor2
		{
			get { return _brBack.GradientColor; }
			set { if (_brBack.GradientColor != value) { _brBack.GradientColor = value; OnPropertyChanged(); } }
		}

		/// <summary>
		/// Indicates whether gamma correction should be applied when filling the background using the gradient settings.
		/// </summary>
		[Category("Gradient")]
		[DefaultValue(true)]
		[Description("Gets or sets whether to apply gamma correction to the background gradient.")]
		public bool GammaCorrection
		{
			get { return _brBack.GammaCorrection; }
			set { if (_brBack.GammaCorrection != value) { _brBack.GammaCorrection = value; OnPropertyChanged(); } }
		}

        /// <summary>
        /// Gets or sets internal flags used as part of styles serialization.
        /// </summary>
        [Browsable(false)]
        public StyleFlags Flags
        {
            get { return _flags; }
            // No change event and no lock check, so Flags can be written even on a locked style.
            // The same holds for Name and EnforceRtl.
            set { _flags = value; }
        }

		/// <summary>
		/// Internal.
		/// </summary>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StringFormat SFormatFlags
		{
			// Every read allocates a new StringFormat from CreateStringFormat, and the caller owns
			// it and must dispose it.
			get { return CreateStringFormat(); }
		}

		/// <summary>
		/// Internal.
		/// </summary>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TextFormatFlags TFormatFlags
		{
			get { return _tfFlags; }
		}

		/// <summary>
		/// Internal.
		/// </summary>
		/// <remarks>
		/// It freezes style into dynamic style.
		/// </remarks>
		/// <param name="ds"></param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Freeze(DynamicStyle ds)
		{
			FrozenDS = ds;
		}

		/// <summary>
		/// Internal.
		/// </summary>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public DynamicStyle FrozenDS { get; private set; }

		/// <summary>
		/// Gets the <see cref="Style"/>'s owner.
		/// </summary>
		[Browsable(false)]
		public object Owner
		{
			get { return _owner; }
		}

		/// <summary>
		/// Gets or sets value indicating whether backimage can be flipped horisontally in RTL mode.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Category("Background"),
		DefaultValue(true),
		Description("Gets or sets whether the background image can be flipped for RTL mode.")]
		public bool BackImageAllowFlip
		{
			get { return _allowFlipImgBack; }
			set { if (_allowFlipImgBack != value) { _allowFlipImgBack = value; OnPropertyChanged(); } }
		}

        /// <summary>
        /// Gets or sets value indicating whether image can be flipped horisontally in RTL mode.
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Category("Image"),
        DefaultValue(false),
        Description("Gets or sets whether the image should be flipped horizontally for RTL mode.")]
        public bool ImageAllowFlip
        {
            get { return _allowFlipImg; }
            set { if (_allowFlipImg != value) { _allowFlipImg = value; OnPropertyChanged(); } }
        }

		/// <summary>
		/// Gets or sets the thickness (in pixels) of the padding for BackImage.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Category("Background"),
		DefaultValue(typeof(Thickness), "0"),
		Description("Gets or sets the thickness of the padding for the background image.")]
		public Thickness BackImagePadding
		{
			get { return _paddingImgBack; }
			set { if (_paddingImgBack != value) { _paddingImgBack = value; OnPropertyChanged(); } }
		}

		/// <summary>
		/// Internal.
		/// </summary>
		[Browsable(false)]
		public Thickness BackImagePaddingRtl
		{
			// Unlike the other Rtl thicknesses, this one is not cached; it is swapped on every
			// read from the current _rtl.
			get { return _rtl ? _paddingImgBack.SwapLeftRight() : _paddingImgBack; }
		}

        /// <summary>
        /// Gets or sets whether the element border is an ellipse (for the dynamic styles only).
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Category("Border"),
        DefaultValue(false),
        Description("Gets or sets whether the element border is an ellipse (for the dynamic styles only).")]
		public bool Ellipse
		{
			get { return _ellipse; }
			set { if (_ellipse != value) { _ellipse = value; OnPropertyChanged(); } }
		}
        #endregion

        #region ** methods
        /// <summary>
		/// Inflates the rectangle by margins, borders, and padding.
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		public Rectangle Inflate(Rectangle r)
		{
			// Padding is applied first and margins last, working outwards from content to outer
			// bounds; Deflate uses the same order.
			if (!_rtl)
			{
				r = _padding.Inflate(r);
				r = _border.Inflate(r);
				r = _margins.Inflate(r);
			}
			else
			{
				r = _padding.InflateRtl(r);
				r = _border.InflateRtl(r);
				r = _margins.InflateRtl(r);
			}
			return r;
		}

		/// <summary>
		/// Inflates the size (in pixels) of a rectangle by the margins, borders, and padding of this <see cref="Style"/>.
		/// </summary>
		/// <param name="size">The original <see cref="Size"/> of the rectangle to inflate.</param>
		public Size Inflate(Size size)
		{
			return Inflate(size.Width, size.Height);
		}

		/// <summary>
		/// Gets the size (in pixels) of a rectangle by the margins, borders, and padding of this <see cref="Style"/>.
		/// </summary>
		/// <param name="width">The original width (in pixels) of the rectangle to inflate.</param>
		/// <param name="height">The original height (in pixels) of the rectangle to inflate.</param>
		public Size Inflate(int width, int height)
		{
			// Inflate does not clamp, so negative thickness values can shrink the result.
			width += _padding.Width + _margins.Width + _border.Width;
			height += _padding.Height + _margins.Height + _border.Height;
			return new Size(width, height);
		}

		/// <summary>
		/// Gets the width (in pixels) of a rectangle by the margins, borders, and padding of this <see cref="Style"/>.
		/// </summary>
		/// <param name="width">The original width of the rectangle to inflate.</param>
		public int InflateWidth(int width)
		{
			return width + _padding.Width + _margins.Width + _border.Width;
		}

		/// <summary>
		/// Gets the height (in pixels) of a rectangle by the margins, borders, and padding of this <see cref="Style"/>.
		/// </summary>
		/// <param name="height">The original height of the rectangle to inflate.</param>
		public int InflateHeight(int height)
		{
			return height + _padding.Height + _margins.Height + _border.Height;
		}

		/// <summary>
		/// Deflates the rectangle by margins, borders, and padding of this <see cref="Style"/>.
		/// </summary>
		public Rectangle Deflate(Rectangle r)
		{
			if (!_rtl)
			{
				r = _padding.Deflate(r);
				r = _border.Deflate(r);
				r = _margins.Deflate(r);
			}
			else
			{
				r = _padding.DeflateRtl(r);
				r = _border.DeflateRtl(r);
				r = _margins.DeflateRtl(r);
			}
			return r;
		}

		/// <summary>
		/// Deflates the size (in pixels) of a rectangle by the margins, borders, and padding of this <see cref="Style"/>.
		/// </summary>
		/// <param name="size">The original <see cref="Size"/> of the rectangle to deflate.</param>
		public Size Deflate(Size size)
		{
			return Deflate(size.Width, size.Height);
		}

		/// <summary>
		/// Deflates the size (in pixels) of a rectangle by the margins, borders, and padding of this <see cref="Style"/>.
		/// </summary>
		/// <param name="width">The original width (in pixels) of the rectangle to deflate.</param>
		/// <param name="height">The original height (in pixels) of the rectangle to deflate.</param>
		public Size Deflate(int width, int height)
		{
			width -= _padding.Width + _margins.Width + _border.Width;
			height -= _padding.Height + _margins.Height + _border.Height;
			// Deflate clamps at zero. For example, a width of 20 with 30 pixels of padding,
			// margins and border gives 0, not -10.
			return new Size(Math.Max(width, 0), Math.Max(height, 0));
		}

		/// <summary>
		/// Deflates the width (in pixels) of a rectangle by the margins, borders, and padding of this <see cref="Style"/>.
		/// </summary>
		/// <param name="width">The original width of the rectangle to deflate.</param>
		public int DeflateWidth(int width)
		{
			width -= _padding.Width + _margins.Width + _border.Width;
			return Math.Max(width, 0);
		}

		/// <summary>
		/// Deflates the height (in pixels) of a rectangle by the margins, borders, and padding of this <see cref="Style"/>.
		/// </summary>
		/// <param name="height">The original height of the rectangle to deflate.</param>
		public int DeflateHeight(int height)
		{
			height -= _padding.Height + _margins.Height + _border.Height;
			return Math.Max(height, 0);
		}

		/// <summary>
		/// Creates and returns a copy of this <see cref="Style"/>.
		/// </summary>
		public Style Clone()
		{
			// MemberwiseClone shares every reference field, including the StyleChanged delegate.
			// Handlers subscribed to this style also receive the clone's change events.
			Style style = (Style)this.MemberwiseClone();
			// Unlock before the sub-style assignments below, because their setters go through
			// OnPropertyChanged, which throws on a locked style. This also makes a clone of
			// DefaultStyle editable.
			style.Locked = false; // makes the clone mutable
			// An owned style keeps all its references shared. Only a frozen dynamic style gets a
			// FrozenDS rebuilt around the new instance.
			if (_owner != null)
			{
				// dynamic styles
				if (this.FrozenDS != null)
				{
					// frozen styles
					style.FrozenDS = this.FrozenDS.WithStyle(style);
				}
			}
			else 
			{
				// clone brush provider, can't copy brush (async painting)
				style._brBack = _brBack.Clone();

				// Border edges hold a back reference to their style, so the copy must be
				// re-pointed at the clone. Otherwise changes to it would be reported through the
				// original.
				if (_borderEdges != null) 
				{
				style._borderEdges = _borderEdges.Clone();
				style._borderEdges.OwnerStyle = style;
				}
				// background image will not be cloned, just reference is assigned

				// cloning hot, pressed, etc.
				if (style.Hot != null) 
					style.Hot = style.Hot.Clone();   
				if (style.Pressed != null) 
					style.Pressed = style.Pressed.Clone(); 
				if (style.HotPressed != null) 
					style.HotPressed = style.HotPressed.Clone(); 
				if (style.Disabled != null) 
					style.Disabled = style.Disabled.Clone(); 
			}
			return style;
		}

		/// <summary>
		/// Copies properties from another <see cref="Style"/>.
		/// </summary>
		/// <param name="source">The <see cref="Style"/> to copy properties from.</param>
		public void Copy(Style source)
		{
			Copy(source, false);
		}

		/// <summary>
		/// Copies properties from another <see cref="Style"/> that are different fro their default values.
		/// </summary>
		/// <param name="source">The <see cref="Style"/> to copy properties from.</param>
		public void Merge(Style source)
		{
			Copy(source, true);
		}

		/// <summary>
		/// Formats value.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This method checks as follows:
		/// </para>
		/// <para>
		/// (1) If the value is IFormattable and the Format is non-null and non-empty then
		/// format to string.
		/// </para>
		/// <para>
		/// (2) Use the ToString method of the object.
		/// </para>
		/// </remarks>
		public string FormatValue(object value)
		{
			// Strings are returned unchanged even when Format is set. Null becomes an empty string
			// only after the IFormattable check, which a null value fails.
			string s = value as string;
			if (s != null)
				return s;

			IFormattable fmt = value as IFormattable;
			// Format is never null (its setter replaces null with an empty string), so checking
			// Length is enough. For example, 3.14159 with Format "N2" gives "3.14" in a culture
			// that uses a dot as the decimal separator.
			if (fmt != null && this.Format.Length > 0)
				return fmt.ToString(this.Format, System.Globalization.CultureInfo.CurrentCulture);

			if (value == null)
				return string.Empty;
			return value.ToString();
		}
        /// <summary>
		/// Releases all resources used by the style.
		/// </summary>
		public void Dispose()
		{
			// dispose dynamic sub-styles
			if (_hot != null)
			{
				_hot.Dispose();
				_hot = null;
			}
			if (_hotPressed != null)
			{
				_hotPressed.Dispose();
				_hotPressed = null;
			}
			if (_pressed != null)
			{
				_pressed.Dispose();
				_pressed = null;
			}
			if (_disabled != null)
			{
				_disabled.Dispose();
				_disabled = null;
			}

			// Brushes, font, image and cursor are only dereferenced, not disposed. Init and the
			// default style assign shared static objects such as Brushes.Black,
			// SystemBrushes.WindowText and SystemFonts.MessageBoxFont.
			_brBorder = null;
			_brFore = null;
			_font = null;

			// release background gradient brush
			if (_brBack != null)
				_brBack.Brush = null;

			_imgBack = null;
			_borderEdges = null;
			_cursor = null;
		}
		#endregion

        #region ** events

        /// <summary>
        /// This event is triggered when the <see cref="Style"/> changes.
        /// </summary>
        [Browsable(false)]
		public event EventHandler StyleChanged;

		/// <summary>
		/// Triggers the <see cref="StyleChanged"/> event.
		/// </summary>
		protected virtual void OnStyleChanged(EventArgs e)
		{
			if (StyleChanged != null)
				StyleChanged(this, e);
		}
        #endregion

        #region ** internals

        /// <summary>
		/// Gets IBRushProvider implementation.
		/// </summary>
		[Browsable(false)]
		public IBrushProvider BackBrushProvider
		{
			get { return _brBack; }
		}

		/// <summary>
		/// Determines whether this style object has the Shadow property set to true.
		/// </summary>
		/// <remarks>
		/// Also checks the hot, pressed, hot-pressed and disabled sub-styles.
		/// </remarks>
		[Browsable(false)]
		public bool HasShadow()
		{
			return 
				this.Shadow ||
				(Hot != null && Hot.Shadow) ||
				(Pressed != null && Pressed.Shadow) ||
				(HotPressed != null && HotPressed.Shadow) ||
				(Disabled != null && Disabled.Shadow);
		}

		/// <summary>
		/// Clones a style object for the SpanElement to use by setting many properties to zero.
		/// </summary>
		internal static Style SpanClone(Style style)
		{
			if (style == null)
				return null;

			// Clone unlocks the copy, so the resets below work even when the source is
			// DefaultStyle. Padding, font, colours, background brush and sub-styles are kept from
			// the source.
			Style clone = style.Clone();
			clone.Border = new Thickness();
			clone.Margins = new Thickness();
			clone.BackImage = null;
			clone.Shadow = false;
			clone.Indent = 0;
			clone.Corners = new Corners();
			return clone;
		}

		/// <summary>
		/// Internal method.
		/// </summary>
		internal void OnPropertyChanged()
		{
			// Every change-raising setter funnels through here, so the locked check and
			// StyleChanged share one place. The check runs after the setter has already stored the
			// new value.
			if (_locked)
				throw new Exception("Cannot change locked style.");
			OnStyleChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Creates a StringFormat object to use in drawing strings.
		/// </summary>
		StringFormat CreateStringFormat()
		{
			// GenericTypographic includes LineLimit and NoClip. The two lines below clear them, so
			// a partly visible last line is still drawn and clipping follows the Clip property.
			StringFormat sf = new StringFormat(StringFormat.GenericTypographic);

			// no line limit
			sf.FormatFlags &= ~StringFormatFlags.LineLimit;

			TextFormatFlags tf = _tfFlags;
			if ((tf & TextFormatFlags.NoClipping) == 0)
				// clipping requested
				sf.FormatFlags &= ~StringFormatFlags.NoClip;

            // translate horizontal alignment
            if (_rtl)
            {
                sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                // With DirectionRightToLeft set, StringAlignment.Near is the right edge. The
                // physical Right flag therefore maps to Near, and the no-flag case maps to Far,
                // the left edge.
                if ((tf & TextFormatFlags.Right) != 0)
                    sf.Alignment = StringAlignment.Near;
                else if ((tf & TextFormatFlags.HorizontalCenter) != 0)
                    sf.Alignment = StringAlignment.Center;
                else
                    sf.Alignment = StringAlignment.Far;
            }
            else
            {
				if ((tf & TextFormatFlags.Right) != 0)
					sf.Alignment = StringAlignment.Far;
				else if ((tf & TextFormatFlags.HorizontalCenter) != 0)
					sf.Alignment = StringAlignment.Center;
			}

			// WordWrap false maps to NoWrap here, whatever trimming has done to the WordBreak bit
			// in _tfFlags.
			if (!_wordWrap)
				sf.FormatFlags |= StringFormatFlags.NoWrap;

			// trimming
			sf.Trimming = _trimming;

			// translate vertical alignment
			if ((tf & TextFormatFlags.VerticalCenter) != 0)
				sf.LineAlignment = StringAlignment.Center;
			else if ((tf & TextFormatFlags.Bottom) != 0)
				sf.LineAlignment = StringAlignment.Far;

			// hotkey prefix
			if ((tf & TextFormatFlags.NoPrefix) != 0)
				sf.HotkeyPrefix = HotkeyPrefix.None;
			else if ((tf & TextFormatFlags.HidePrefix) != 0)
				sf.HotkeyPrefix = HotkeyPrefix.Hide;
			else
				sf.HotkeyPrefix = HotkeyPrefix.Show;

			// vertical text
            if (_textDirection != 0)
                sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft | StringFormatFlags.DirectionVertical;

			return sf;
		}

		/// <summary>
		/// Copies properties from another <see cref="Style"/>.
		/// </summary>
		/// <param name="src">The <see cref="Style"/> to copy properties from.</param>
		/// <param name="merge">If true, do not copy values that are equal to the default.</param>
		void Copy(Style src, bool merge)
		{
			object[] oo = new object[0];
			// Only public instance properties that pass IsSerializable are copied. Name and Locked
			// are always skipped. Brush-typed properties are hidden, so brushes reach the target
			// only through ForeColor, BorderColor and BackColor. Hot, Pressed, HotPressed, Disabled
			// and Flags have setters and are not hidden, so they are copied like any other value.
			PropertyInfo[] properties = typeof(Style).GetProperties(BindingFlags.Instance | BindingFlags.Public);
			foreach (PropertyInfo pi in properties)
			{
				// don't copy NAME or LOCKED
				if (pi.Name == "Name" || pi.Name == "Locked" || !IsSerializable(pi))
					continue;

				// get source style value and optionally check if it is same as default
				object value = pi.GetValue(src, oo);
				if (merge)
				{
					object defval = null;
					object[] attr = pi.GetCustomAttributes(typeof(System.ComponentModel.DefaultValueAttribute), true);
					if (attr.Length > 0)
						defval = ((System.ComponentModel.DefaultValueAttribute)attr[0]).Value;
					// The source value is compared with the DefaultValue attribute by
					// object.Equals, not with DefaultStyle. A property without the attribute
					// compares against null, so any non-null value is copied. DisplayBlock
					// declares DefaultValue(null) on a bool, so it never matches and is always
					// copied. For example, a Brushes.Black border reads back as Color.Black, which
					// equals the "Black" default and is skipped.
					if (object.Equals(defval, value))
						continue;
				}

				// Only values implementing ICloneable (such as Font and Image) are duplicated.
				// Style itself does not implement it, so sub-styles copied here are shared
				// references, not copies.
				if (pi.PropertyType.IsClass && value != null)
				{
					// clone reference types (brushes, images, etc.)
					ICloneable clb = value as ICloneable;
					if (clb != null)
						value = clb.Clone();
				}
				// Setters run against this style's own _rtl, because RightToLeft is hidden and
				// never copied. The cached RTL thicknesses therefore follow the target's
				// direction, not the source's.
				pi.SetValue(this, value, oo);
			}
		}

		/// <summary>
		/// Checks whether property is serializable based on the 
		/// DesignerSerializationVisibility attribute.
		/// </summary>
		/// <param name="pi">Property info of interest.</param>
		/// <returns>True if serializable.</returns>
		static bool IsSerializable(PropertyInfo pi)
		{
			// don't copy non settable properties
			if (!pi.CanRead || !pi.CanWrite)
				return false;

			// don't copy non designer serializable properties
			object[] attr = pi.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), true);
			// Hidden properties are the brush objects, the Rtl views and the runtime-only members.
			// Copying them would bypass the colour round-trip or overwrite derived state.
			if (attr.Length > 0 && ((DesignerSerializationVisibilityAttribute)attr[0]).Visibility == DesignerSerializationVisibility.Hidden)
				return false;
			return true;
		}
		#endregion

		#region ** Static helper methods

		/// <summary>
		/// Used to retrieve color from brush value.
		/// </summary>
		public static Color ColorFromBrush(Brush brush)
		{
			SolidBrush sb = brush as SolidBrush;
			// Non-solid brushes (gradients, textures) and null both read back as Transparent, so a
			// ForeColor or BorderColor round-trip drops such brushes.
			return sb != null ? sb.Color : Color.Transparent;
		}

		/// <summary>
		/// Used to convert transparent color value back to brush object.
		/// </summary>
		public static Brush BrushFromColor(Color color)
		{
			// Color.Transparent maps to a null brush, so assigning it clears ForeBrush or
			// BorderBrush. Color.Equals also compares known-colour identity: a zero-alpha colour
			// built with FromArgb is not equal and still yields a SolidBrush.
			return !color.Equals(Color.Transparent) ? new SolidBrush(color) : null;
		}
		#endregion
	}
}
