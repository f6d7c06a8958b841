/*
 * Builds the named style set for a split button and its drop-down menu for one VisualStyle, and
 * saves and reloads that set through the base Theme's XML handling. The constructor first fills a
 * brush table in InitializeBrushes. It then builds Style objects for three enum-keyed groups
 * (core, drop-down and menu), wiring their Hot, Pressed, HotPressed and Disabled variants to
 * brushes and to images from VisualStyleImages. Last, it names each style with a group prefix and
 * adds it to the base collection. The indexers read and write the three Style arrays by enum
 * value, and ReadCustomData rebinds those arrays to loaded styles by the same prefixed names.
 */
using System;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;
using C1.Win.GaldaZo;
using C1.Framework;

internal class SplitButtonTheme : C1.Framework.Theme, IDisposable
{
	private static SplitButtonTheme[] themeCache;
	private static SplitButtonTheme[] noImageThemeCache;
	internal static readonly Color GrayBorderColor = Color.FromArgb(139, 139, 139);
	internal static readonly Color MarkerColor = Color.Red;

	private bool hasNoImage;
	private VisualStyle themeStyle;
	private VisualStyleImages styleImages;
	internal Color BackgroundColor;
	internal Padding ItemPadding;
	internal Color BackColorLight;
	internal Color BorderColor;
	internal Color TextColor;
	internal int BorderWidth;
	internal Padding ContentPadding;
	internal Thickness BorderThickness;
	private Style[] coreStyles;
	private Style[] dropDownStyles;
	private Style[] menuStyles;
	private Brush[] brushes;
	private Image menuPopupBackground;
	private Image arrowUpImage;
	private Image arrowDownImage;
    private bool useDefaultStyles = false;

    private ImageProcessor imageTinter;

	/// <summary>
	/// Sizes both caches to the number of VisualStyle names, so each name gets one slot when the
	/// enum values run from 0 upward.
	/// </summary>
	static SplitButtonTheme()
	{
		string[] names = Enum.GetNames(typeof(VisualStyle));
		themeCache = new SplitButtonTheme[names.Length];
		noImageThemeCache = new SplitButtonTheme[names.Length];
	}

    /// <summary>
    /// Each call constructs a fresh theme; the static caches are neither read nor written here.
    /// </summary>
    public static SplitButtonTheme Create(VisualStyle visualStyle, bool noImage, DropDownItemStyle itemStyle)
    {
        return new SplitButtonTheme(visualStyle, noImage, itemStyle);
    }

	/// <summary>
	/// The base theme is named after the visual style's enum name, for example "Office2010Blue".
	/// </summary>
	public SplitButtonTheme(VisualStyle visualStyle, bool noImage, DropDownItemStyle itemStyle) : base(visualStyle.ToString())
	{
        this.ImageTinter = new ImageProcessor();

		hasNoImage = noImage;

		this.themeStyle = visualStyle;
		VisualStyleImages images = VisualStyleImages.GetInstance(visualStyle);
		this.styleImages = images;

		// Each group array gets one slot per enum name. The indexers cast the enum to int, so this
		// relies on each enum's values running 0..n-1 in value order, which is the order GetNames
		// returns.
		string[] names = Enum.GetNames(typeof(CoreStyles));
		this.coreStyles = new Style[names.Length];
		string[] strArray2 = Enum.GetNames(typeof(DropDownStyles));
		this.dropDownStyles = new Style[strArray2.Length];
		string[] strArray3 = Enum.GetNames(typeof(MenuStyles));
		this.menuStyles = new Style[strArray3.Length];
		if (this.VisualStyle == VisualStyle.System)
		{
			this.UseDefaultStyles = false;
		}
        // Must run before the first GetBrush call below, because the brushes array does not exist
        // until InitializeBrushes creates it.
        this.InitializeBrushes(itemStyle);
        this.menuPopupBackground = images.GetMenuPopupBackground();

		Style style;
		Style style2;
		Style style3;
		Style style4;
		// For the six Office styles the Highlight slot holds null, so every hot variant below that
		// assigns brush4 gets a null BackBrush and shows only its BackImage.
		Brush brush = this.GetBrush(InputThemeBrush.DefaultInner);
		Brush brush2 = this.GetBrush(InputThemeBrush.DefaultOuter);
		Brush brush3 = this.GetBrush(InputThemeBrush.Disabled);
		Brush brush4 = this.GetBrush(InputThemeBrush.Highlight);
		Brush brush5 = this.GetBrush(InputThemeBrush.HighlightText);
		Image image = null;
		Image image2 = null;
		Image image3 = null;
		Image image4 = null;
		// The System style skips the toggle-button images, so image through image4 stay null, and
		// every state below that uses them gets a null BackImage.
		if (visualStyle != VisualStyle.System)
		{
			image = images.GetToggleButton(ToggleButtonState.Normal);
			image2 = images.GetToggleButton(ToggleButtonState.Disabled);
			image3 = images.GetToggleButton(ToggleButtonState.Hot);
			image4 = images.GetToggleButton(ToggleButtonState.Pressed);
		}
		Image image5 = images.GetImageCell(ImageSellaRex.Normal, false);
		Image image6 = images.GetSubMenuArrow(SubMenuArrowState.Normal);
		Image image7 = images.GetDropDownArrow(DropDownArrowState.Normal);
		Image image8 = images.GetDropDownArrow(DropDownArrowState.Disabled);
		Image image9 = images.GetDropDownArrow(DropDownArrowState.HotPressed);
		// Template for the text-bearing styles: each one that clones it starts with the hotkey
		// prefix shown and word wrap off.
		Style style5 = new Style
        {
            HotkeyPrefix = HotkeyPrefix.Show,
            WordWrap = false
        };

		style = new Style();
		this[CoreStyles.ButtonImageCell] = style;


		// Clones taken from style copy the state at that moment, so later edits to style do not
		// reach them.
		style = style5.Clone();
		style.HorizontalAlignment = Alignment.Center;
		style.VerticalAlignment = Alignment.Center;
		style.Padding = new Thickness(4, 4);
		style.ChildSpacing = new Size(4, 4);
		this[CoreStyles.ButtonInner] = style;
		// style2 and style3 are cloned before the Disabled variant and normal BackImage are set,
		// so Hot and Pressed keep the padding and alignment but not those two.
		style2 = style.Clone();
		style3 = style.Clone();

		style.Disabled = style.Clone();
		style.BackImage = image;
		style.Disabled.ForeBrush = brush3;
		style.Disabled.BackImage = image2;
		style2.BackImage = image3;
		style2.BackBrush = brush4;
		style2.ForeBrush = brush5;
		style3.BackImage = image4;
		style.Hot = style2;
		style.Pressed = style3;
		style = new Style();
		style.Padding = new Thickness(0, 0, 0, 1);
		style.Hot = style.Clone();
		style.Hot.ForeBrush = brush5;
		this[CoreStyles.ButtonTextCell] = style;
		style = new Style();
		this[CoreStyles.ImageElement] = style;
		style = style5.Clone();
		style.ForeBrush = brush;
		style.FontPadding = true;
		// Registered before its Hot and Disabled variants are added; the array holds the same
		// reference, so the later edits still apply to the registered style.
		this[CoreStyles.InnerText] = style;
		style.Hot = style.Clone();
		style.Hot.ForeBrush = brush5;
		style.Disabled = style.Clone();
		style.Disabled.ForeBrush = brush3;


		style = new Style();
		style.BackBrush = this.GetBrush(InputThemeBrush.InputSeparator);
		this[CoreStyles.InputSeparator] = style;
		style = new Style();
		style.HorizontalAlignment = Alignment.Stretch;
		style.VerticalAlignment = Alignment.Stretch;
		this[CoreStyles.OuterElement] = style;
		style = new Style();
		style.HorizontalAlignment = Alignment.Stretch;
		style.VerticalAlignment = Alignment.Center;
		this[CoreStyles.CenterAlignedElement] = style;
		style = style5.Clone();
		style.ForeBrush = brush2;
		style.Hot = style.Clone();
		style.Hot.ForeBrush = brush5;
		this[CoreStyles.OuterText] = style;


		style = new Style();
		style.HorizontalAlignment = Alignment.Left;
		style.VerticalAlignment = Alignment.Center;
		style.Padding = new Thickness(4, 0, 0, 0);
		this[DropDownStyles.DropDownCell] = style;


		style = new Style();
		style.VerticalAlignment = Alignment.Center;
		style.Padding = new Thickness(3, 0, 1, 0);
		this[MenuStyles.ImageCell] = style;
		style = style5.Clone();
		style.VerticalAlignment = Alignment.Center;
		style.Padding = new Thickness(3, 0, 1, 1);
		this[MenuStyles.TextCell] = style;
		style.Hot = style.Clone();
		style.Hot.ForeBrush = brush5;
		style.Disabled = style.Clone();
		style.Disabled.ForeBrush = brush3;
		style = new Style();
		this[MenuStyles.ArrowUp] = style;
		style.HorizontalAlignment = Alignment.Center;
		style.VerticalAlignment = Alignment.Center;
		style.Padding = new Thickness(2);
		style.BackBrush = this.GetBrush(InputThemeBrush.ArrowBackground);
		style.BackImageAlignment = ImageAlignment.Stretch;
		style.BackImageScaling = ImageScaling.None;
		// style4 is cloned before the Disabled variant and the arrow brush are set. Each of the
		// three states then gets its own brush and an image tinted from ArrowUpImage, and each
		// tint reads ForeColor only after that style's ForeBrush is set. Hot and Pressed are the
		// same style4 instance, so editing one edits both.
		style4 = style.Clone();
		style.Disabled = style.Clone();
		style.Disabled.ForeBrush = this.GetBrush(InputThemeBrush.Disabled);
		// The first read of ArrowUpImage loads and caches the image.
		style.Disabled.BackImage = this.ImageTinter.a(this.ArrowUpImage, style.Disabled.ForeColor, false);
		style.ForeBrush = this.GetBrush(InputThemeBrush.Arrow);
		style.BackImage = this.ImageTinter.a(this.ArrowUpImage, style.ForeColor, false);
		style4.ForeBrush = this.GetBrush(InputThemeBrush.Arrow);
		style4.BackImage = this.ImageTinter.a(this.ArrowUpImage, style4.ForeColor, false);
		style.Hot = style4;
		style.Pressed = style4;
		style = new Style();
		this[MenuStyles.ArrowDown] = style;
		style.HorizontalAlignment = Alignment.Center;
		style.VerticalAlignment = Alignment.Center;
		style.Padding = new Thickness(2);
		style.BackBrush = this.GetBrush(InputThemeBrush.ArrowBackground);
		style.BackImageAlignment = ImageAlignment.Stretch;
		style.BackImageScaling = ImageScaling.None;
		// Same construction as ArrowUp, built from ArrowDownImage instead.
		style4 = style.Clone();
		style.Disabled = style.Clone();
		style.Disabled.ForeBrush = this.GetBrush(InputThemeBrush.Disabled);
		style.Disabled.BackImage = this.ImageTinter.a(this.ArrowDownImage, style.Disabled.ForeColor, false);
		style.ForeBrush = this.GetBrush(InputThemeBrush.Arrow);
		style.BackImage = this.ImageTinter.a(this.ArrowDownImage, style.ForeColor, false);
		style4.ForeBrush = this.GetBrush(InputThemeBrush.Arrow);
		style4.BackImage = this.ImageTinter.a(this.ArrowDownImage, style4.ForeColor, false);
		style.Hot = style4;
		style.Pressed = style4;
		// DropDownArrow uses the prebuilt images instead of tinting. The DropDownArrowState
		// indexer reads these back: image8 for Disabled, image9 through the shared Hot/Pressed
		// style, and image7 otherwise.
		style = new Style();
		style.ForeBrush = this.GetBrush(InputThemeBrush.Arrow);
		this[MenuStyles.DropDownArrow] = style;
		style4 = style.Clone();
		style.Disabled = style.Clone();
		style.Disabled.BackImage = image8;
		style.BackImage = image7;
		style4.BackImage = image9;
		style.Hot = style4;
		style.Pressed = style4;


		style = new Style();
		style.HorizontalAlignment = Alignment.Stretch;
		style.VerticalAlignment = Alignment.Stretch;
		this[MenuStyles.DropDownElement] = style;
		// Hot takes highlight brushes and the hot toggle image, and Pressed takes the pressed
		// image. Both are cloned before Disabled and BackImage are set on the base style.
		style4 = style.Clone();
		style4.BackBrush = brush4;
		style4.ForeBrush = brush5;
		style4.BackImage = image3;
		style3 = style.Clone();
		style3.BackImage = image4;
		style.Disabled = style.Clone();
		style.Disabled.BackImage = image2;
		style.BackImage = image;
		style.Hot = style4;
		style.Pressed = style3;
		style = new Style();
		style.VerticalAlignment = Alignment.Stretch;
		style.Padding = new Thickness(1, 4, 0, 4);
		style.ChildSpacing = new Size(0, 0);
		this[MenuStyles.DockPanel] = style;
		style = style5.Clone();
		style.HorizontalAlignment = Alignment.Stretch;
		style.VerticalAlignment = Alignment.Stretch;
		this[MenuStyles.ItemInner] = style;
		// ItemInner gets a Hot and a Disabled variant but no Pressed variant.
		style4 = style.Clone();
		style4.BackBrush = brush4;
		style4.ForeBrush = brush5;
		style4.BackImage = image3;
		style.Disabled = style.Clone();
		style.Disabled.ForeBrush = brush3;
		style.Hot = style4;
		style = new Style();
		style.Padding = new Thickness(4, 4, 3, 4);
		style.ImageAlignment = ImageAlignment.Stretch;
		style.BackImageAlignment = ImageAlignment.Stretch;
		this[MenuStyles.ItemImageCell] = style;
		style2 = style.Clone();
		style3 = style.Clone();
		style.BackImage = image5;
		style.Disabled = style.Clone();
		style.Disabled.ForeBrush = brush3;
		style.Hot = style2;
		style.Pressed = style3;


		// The toggle image cell has four states. Pressed and HotPressed take the pressed images,
		// and HotPressed also gets a border of width 1 on one side drawn in Transparent. Hot
		// (style2) keeps only the shared padding and alignment.
		style = new Style();
		style.Padding = new Thickness(4, 4, 3, 4);
		style.ImageAlignment = ImageAlignment.Stretch;
		style.BackImageAlignment = ImageAlignment.Stretch;
		this[MenuStyles.ToggleButtonImageCell] = style;
		style2 = style.Clone();
		style3 = style.Clone();
		style4 = style.Clone();
		style3.BackImage = images.GetImageCell(ImageSellaRex.PressedImage, false);
		style4.BackImage = images.GetImageCell(ImageSellaRex.PressedHotImage, false);
		style4.Border = new Thickness(0, 0, 1, 0);
		style4.BorderColor = Color.Transparent;
		style.Disabled = style.Clone();
		style.BackImage = image5;
		style.Disabled.BackImage = images.GetImageCell(ImageSellaRex.PressedDisabledImage, false);
		style.Disabled.ForeBrush = brush3;
		style.Hot = style2;
		style.Pressed = style3;
		style.HotPressed = style4;
		style = new Style();
		style.Padding = new Thickness(4, 4, 3, 4);
		style.ImageAlignment = ImageAlignment.Stretch;
		style.BackImageAlignment = ImageAlignment.Stretch;
		// Same layout as ToggleButtonImageCell, but every image lookup passes hasNoImage, whereas
		// the image cell above passes false.
		this[MenuStyles.ToggleButtonNoImageCell] = style;
		style2 = style.Clone();
		style3 = style.Clone();
		style4 = style.Clone();
		style3.BackImage = images.GetImageCell(ImageSellaRex.PressedNoImage, this.hasNoImage);
		style4.BackImage = images.GetImageCell(ImageSellaRex.PressedHotNoImage, this.hasNoImage);
		style4.Border = new Thickness(0, 0, 1, 0);
		style4.BorderColor = Color.Transparent;
		style.Disabled = style.Clone();
		style.BackImage = images.GetImageCell(ImageSellaRex.Normal, this.hasNoImage);
		style.Disabled.BackImage = images.GetImageCell(ImageSellaRex.PressedDisabledNoImage, this.hasNoImage);
		style.Disabled.ForeBrush = brush3;
		style.Hot = style2;
		style.Pressed = style3;
		style.HotPressed = style4;
		// Sets the two style5 options directly instead of cloning style5, giving the same hotkey
		// and wrap behaviour.
		style = new Style();
		style.HorizontalAlignment = Alignment.Left;
		style.VerticalAlignment = Alignment.Center;
		style.Padding = new Thickness(8, 0, 8, 0);
		style.HotkeyPrefix = HotkeyPrefix.Show;
		style.WordWrap = false;
		this[MenuStyles.ItemTextCell] = style;
		style.Hot = style.Clone();
		style.Hot.ForeBrush = brush5;
		style.Disabled = style.Clone();
		style.Disabled.ForeBrush = brush3;


		style = new Style();
		style.HorizontalAlignment = Alignment.Left;
		style.VerticalAlignment = Alignment.Center;
		style.Padding = new Thickness(4, 0, 8, 0);
		this[MenuStyles.ItemArrowCell] = style;
		// The submenu arrow is tinted from image6 for the normal and disabled states only; no Hot
		// or Pressed variant is set.
		style = new Style();
		this[MenuStyles.ArrowElement] = style;
		style.Disabled = style.Clone();
		style.Disabled.ForeBrush = this.GetBrush(InputThemeBrush.Disabled);
		style.Disabled.BackImage = this.ImageTinter.a(image6, style.Disabled.ForeColor, false);
		style.ForeBrush = this.GetBrush(InputThemeBrush.Arrow);
		style.BackImage = this.ImageTinter.a(image6, style.ForeColor, false);
		style = new Style();
		style.BackImage = images.GetMenuSeparator();
		this[MenuStyles.ItemSeparator] = style;
		style = new Style();
		style.HorizontalAlignment = Alignment.Stretch;
		this[MenuStyles.Pane] = style;
		// Every slot in all three arrays must have been assigned above, or style.Name throws on a
		// null. Any new enum member therefore needs a style built before this point. The names
		// follow prefix plus enum name (CoreStyles.ButtonInner becomes "Core_ButtonInner"), and
		// ReadCustomData looks them up with the same prefixes.
		for (int i = 0; i < this.coreStyles.Length; i++)
		{
			style = this.coreStyles[i];
			style.Name = "Core_" + names[i];
			base.Add(style);
		}
		for (int j = 0; j < this.dropDownStyles.Length; j++)
		{
			style = this.dropDownStyles[j];
			style.Name = "ComboBox_" + strArray2[j];
			base.Add(style);
		}
		for (int k = 0; k < this.menuStyles.Length; k++)
		{
			style = this.menuStyles[k];
			style.Name = "Menu_" + strArray3[k];
			base.Add(style);
		}
	}

	/// <summary>
	/// Maps an arrow state to the drop-down arrow's image. Disabled reads the Disabled variant, and
	/// HotPressed reads Hot, which is the same instance as Pressed. Normal and any other value fall
	/// through to the base image.
	/// </summary>
	[IndexerName("Element")]
	internal Image this[DropDownArrowState state]
	{
		get
		{
			Style arrowStyle = this[MenuStyles.DropDownArrow];
			switch (state)
			{
				case DropDownArrowState.Disabled:
					return arrowStyle.Disabled.BackImage;
				case DropDownArrowState.HotPressed:
					return arrowStyle.Hot.BackImage;
			}
			return arrowStyle.BackImage;
		}
	}

	internal bool HasNoImage
	{
		get
		{
			return hasNoImage;
		}
	}

	internal bool UseDefaultStyles
	{
		get
		{
			return useDefaultStyles;
		}
		set
		{
			useDefaultStyles = value;
		}
	}

	internal VisualStyle VisualStyle
	{
		get
		{
			return this.themeStyle;
		}
	}

	/// <summary>
	/// True for every visual style except System.
	/// </summary>
	internal bool IsStyled
	{
		get
		{
			return (this.themeStyle != VisualStyle.System);
		}
	}

	/// <summary>
	/// True only for the three Office2010 styles.
	/// </summary>
	internal bool IsOffice2010
	{
		get
		{
			return ((this.themeStyle == VisualStyle.Office2010Black) || ((this.themeStyle == VisualStyle.Office2010Blue) || (this.themeStyle == VisualStyle.Office2010Silver)));
		}
	}

	/// <summary>
	/// C# requires every indexer in a type to share one IndexerName, so all the enum indexers here
	/// use "Element". The setter only replaces the array slot; it does not name the style or add it
	/// to the base collection.
	/// </summary>
	[IndexerName("Element")]
	internal Style this[CoreStyles styleElement]
	{
		get
		{
			return this.coreStyles[(int)styleElement];
		}
		set
		{
			this.coreStyles[(int)styleElement] = value;
		}
	}

	[IndexerName("Element")]
	internal Style this[DropDownStyles styleElement]
	{
		get
		{
			return this.dropDownStyles[(int)styleElement];
		}
		set
		{
			this.dropDownStyles[(int)styleElement] = value;
		}
	}

	[IndexerName("Element")]
	internal Style this[MenuStyles styleElement]
	{
		get
		{
			return this.menuStyles[(int)styleElement];
		}
		set
		{
			this.menuStyles[(int)styleElement] = value;
		}
	}

	internal Image MenuPopupBackground
	{
		get
		{
			return this.menuPopupBackground;
		}
		set
		{
			this.menuPopupBackground = value;
		}
	}

	/// <summary>
	/// Loaded on first read by ImageProcessor.c from the file name "ArrowUp.png", built from the
	/// enum name, and kept in the field for later reads.
	/// </summary>
	internal Image ArrowUpImage
	{
		get
		{
			if (this.arrowUpImage == null)
			{
				this.arrowUpImage = ImageProcessor.c(MenuStyles.ArrowUp.ToString() + ".png");
			}
			return this.arrowUpImage;
		}
	}

	/// <summary>
	/// Same lazy load as ArrowUpImage, using "ArrowDown.png".
	/// </summary>
	internal Image ArrowDownImage
	{
		get
		{
			if (this.arrowDownImage == null)
			{
				this.arrowDownImage = ImageProcessor.c(MenuStyles.ArrowDown.ToString() + ".png");
			}
			return this.arrowDownImage;
		}
	}

    internal ImageProcessor ImageTinter
    {
        get { return imageTinter; }
        private set { imageTinter = value; }
    }

	/// <summary>
	/// These static colours read SystemColors on every call, so they follow the current system
	/// colours. DefaultTextColor and WindowTextColor return the same value, as do ControlColor and
	/// ControlBackColor.
	/// </summary>
	internal static Color DefaultTextColor
	{
		get
		{
			return SystemColors.WindowText;
		}
	}

	internal static Color WindowColor
	{
		get
		{
			return SystemColors.Window;
		}
	}

	internal static Color ControlColor
	{
		get
		{
			return SystemColors.Control;
		}
	}

	internal static Color WindowTextColor
	{
		get
		{
			return SystemColors.WindowText;
		}
	}

	internal static Color InactiveCaptionColor
	{
		get
		{
			return SystemColors.InactiveCaption;
		}
	}

	internal static Color GrayTextColor
	{
		get
		{
			return SystemColors.GrayText;
		}
	}

	internal static Color ControlTextColor
	{
		get
		{
			return SystemColors.ControlText;
		}
	}

	internal static Color ControlBackColor
	{
		get
		{
			return SystemColors.Control;
		}
	}

	/// <summary>
	/// Fills one brush per InputThemeBrush name. Each Office style sets fixed colours and returns
	/// early. Every other visual style, including System, falls through to brushes built from
	/// itemStyle, and only that path sets BackgroundColor.
	/// </summary>
	private void InitializeBrushes(DropDownItemStyle itemStyle)
	{
		string[] names = Enum.GetNames(typeof(InputThemeBrush));
		this.brushes = new Brush[names.Length];

		switch (this.themeStyle)
		{
			case VisualStyle.Office2007Black:
				this.SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(0x46, 0x46, 0x46)));
				// Office2007Black uses the shared stock white brush here, while the other Office
				// styles reuse their DefaultInner brush for DefaultOuter.
				this.SetBrush(InputThemeBrush.DefaultOuter, Brushes.White);
				this.SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(0xa7, 0xa7, 0xa7)));
				this.SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(0xc5, 0xc5, 0xc5)));
				this.SetBrush(InputThemeBrush.ImageBarSeparator, new SolidBrush(Color.FromArgb(0xc5, 0xc5, 0xc5)));
				this.SetBrush(InputThemeBrush.ImageBarBackground, new SolidBrush(Color.FromArgb(0xe9, 0xee, 0xee)));
				// Stores the same brush instance as ImageBarBackground. This line must follow that
				// slot's assignment, since GetBrush on an unset slot returns null.
				this.SetBrush(InputThemeBrush.ArrowBackground, this.GetBrush(InputThemeBrush.ImageBarBackground));
				// Arrow and HotText share the DefaultInner brush instance, so in Office styles
				// arrows and hot text are drawn with the default text brush.
				this.SetBrush(InputThemeBrush.Arrow, this.GetBrush(InputThemeBrush.DefaultInner));
				// Null here makes the hot variants' BackBrush null for Office styles, as noted in
				// the constructor.
				this.SetBrush(InputThemeBrush.Highlight, null);
				this.SetBrush(InputThemeBrush.HighlightText, this.GetBrush(InputThemeBrush.DefaultInner));
				return;

			case VisualStyle.Office2007Blue:
				this.SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(0x15, 0x42, 0x8b)));
				this.SetBrush(InputThemeBrush.DefaultOuter, this.GetBrush(InputThemeBrush.DefaultInner));
				this.SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(0xa7, 0xa7, 0xa7)));
				this.SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(0x77, 0x93, 0xb9)));
				this.SetBrush(InputThemeBrush.ImageBarSeparator, new SolidBrush(Color.FromArgb(0xc5, 0xc5, 0xc5)));
				this.SetBrush(InputThemeBrush.ImageBarBackground, new SolidBrush(Color.FromArgb(0xe9, 0xee, 0xee)));
				this.SetBrush(InputThemeBrush.ArrowBackground, this.GetBrush(InputThemeBrush.ImageBarBackground));
				this.SetBrush(InputThemeBrush.Arrow, this.GetBrush(InputThemeBrush.DefaultInner));
				this.SetBrush(InputThemeBrush.Highlight, null);
				this.SetBrush(InputThemeBrush.HighlightText, this.GetBrush(InputThemeBrush.DefaultInner));
				return;

			case VisualStyle.Office2007Silver:
				this.SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(0x4c, 0x53, 0x5c)));
				this.SetBrush(InputThemeBrush.DefaultOuter, this.GetBrush(InputThemeBrush.DefaultInner));
				this.SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(0xa7, 0xa7, 0xa7)));
				this.SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(0xeb, 0xeb, 0xeb)));
				this.SetBrush(InputThemeBrush.ImageBarSeparator, new SolidBrush(Color.FromArgb(0xc5, 0xc5, 0xc5)));
				this.SetBrush(InputThemeBrush.ImageBarBackground, new SolidBrush(Color.FromArgb(0xe9, 0xee, 0xee)));
				this.SetBrush(InputThemeBrush.ArrowBackground, this.GetBrush(InputThemeBrush.ImageBarBackground));
				this.SetBrush(InputThemeBrush.Arrow, this.GetBrush(InputThemeBrush.DefaultInner));
				this.SetBrush(InputThemeBrush.Highlight, null);
				this.SetBrush(InputThemeBrush.HighlightText, this.GetBrush(InputThemeBrush.DefaultInner));
				return;

			case VisualStyle.Office2010Black:
				this.SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(0x1e, 30, 30)));
				this.SetBrush(InputThemeBrush.DefaultOuter, new SolidBrush(Color.FromArgb(0xe2, 0xe2, 0xe2)));
				this.SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(0x5e, 0x5e, 0x5e)));
				this.SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(0x52, 0x52, 0x52)));
				this.SetBrush(InputThemeBrush.ImageBarSeparator, new SolidBrush(Color.FromArgb(0xe2, 0xe4, 0xe7)));
				this.SetBrush(InputThemeBrush.ImageBarBackground, new SolidBrush(Color.FromArgb(0xff, 0xff, 0xff)));
				this.SetBrush(InputThemeBrush.ArrowBackground, this.GetBrush(InputThemeBrush.ImageBarBackground));
				this.SetBrush(InputThemeBrush.Arrow, this.GetBrush(InputThemeBrush.DefaultInner));
				this.SetBrush(InputThemeBrush.Highlight, null);
				this.SetBrush(InputThemeBrush.HighlightText, this.GetBrush(InputThemeBrush.DefaultInner));
				return;

			case VisualStyle.Office2010Blue:
				this.SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(30, 0x39, 0x5b)));
				this.SetBrush(InputThemeBrush.DefaultOuter, this.GetBrush(InputThemeBrush.DefaultInner));
				this.SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(0x87, 0x92, 0x9f)));
				this.SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(0x91, 0xa6, 0xc2)));
				this.SetBrush(InputThemeBrush.ImageBarSeparator, new SolidBrush(Color.FromArgb(0xe2, 0xe4, 0xe7)));
				this.SetBrush(InputThemeBrush.ImageBarBackground, new SolidBrush(Color.FromArgb(0xff, 0xff, 0xff)));
				this.SetBrush(InputThemeBrush.ArrowBackground, this.GetBrush(InputThemeBrush.ImageBarBackground));
				this.SetBrush(InputThemeBrush.Arrow, this.GetBrush(InputThemeBrush.DefaultInner));
				this.SetBrush(InputThemeBrush.Highlight, null);
				this.SetBrush(InputThemeBrush.HighlightText, this.GetBrush(InputThemeBrush.DefaultInner));
				return;

			case VisualStyle.Office2010Silver:
				this.SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(0x3b, 0x3b, 0x3b)));
				this.SetBrush(InputThemeBrush.DefaultOuter, this.GetBrush(InputThemeBrush.DefaultInner));
				this.SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(0x98, 0x98, 0x98)));
				this.SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(0xbf, 0xc3, 0xc7)));
				this.SetBrush(InputThemeBrush.ImageBarSeparator, new SolidBrush(Color.FromArgb(0xe2, 0xe4, 0xe7)));
				this.SetBrush(InputThemeBrush.ImageBarBackground, new SolidBrush(Color.FromArgb(0xff, 0xff, 0xff)));
				this.SetBrush(InputThemeBrush.ArrowBackground, this.GetBrush(InputThemeBrush.ImageBarBackground));
				this.SetBrush(InputThemeBrush.Arrow, this.GetBrush(InputThemeBrush.DefaultInner));
				this.SetBrush(InputThemeBrush.Highlight, null);
				this.SetBrush(InputThemeBrush.HighlightText, this.GetBrush(InputThemeBrush.DefaultInner));
				return;
		}
		// Non-Office path: every brush is a new SolidBrush, and none reads another slot, so the
		// order of these calls does not matter.
		this.SetBrush(InputThemeBrush.DefaultOuter, new SolidBrush(SystemColors.WindowText));
		this.SetBrush(InputThemeBrush.Disabled, new SolidBrush(itemStyle.DisabledForeColor));
		this.SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(SystemColors.ControlDark));
		this.SetBrush(InputThemeBrush.ImageBarSeparator, new SolidBrush(itemStyle.ImageBarSeparatorColor));
		this.SetBrush(InputThemeBrush.ImageBarBackground, new SolidBrush(itemStyle.ImageBarBackColor));
		this.SetBrush(InputThemeBrush.ArrowBackground, new SolidBrush(SystemColors.Window));


		this.SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(itemStyle.ForeColor));
		// Only this path assigns BackgroundColor; after the Office branches it keeps its default
		// value.
		this.BackgroundColor = itemStyle.BackColor;
		this.SetBrush(InputThemeBrush.Arrow, new SolidBrush(itemStyle.ArrowColor));


		this.SetBrush(InputThemeBrush.Highlight, new SolidBrush(itemStyle.HotBackColor));
		this.SetBrush(InputThemeBrush.HighlightText, new SolidBrush(itemStyle.HotForeColor));
	}

	/// <summary>
	/// Returns the slot for the enum value as an int, or null if InitializeBrushes left that slot
	/// unset.
	/// </summary>
	internal Brush GetBrush(InputThemeBrush brush)
	{
		return this.brushes[(int)brush];
	}

	private void SetBrush(InputThemeBrush brush, Brush value)
	{
		this.brushes[(int)brush] = value;
	}

	/// <summary>
	/// The fixed component name this theme reports to the base Theme.
	/// </summary>
	protected override string ComponentType
	{
		get
		{
			return "C1SplitButton";
		}
	}

	/// <summary>
	/// Writes the popup background under a MiscImages element. ReadCustomData looks for the same
	/// element and child names, so renaming one side breaks reloading.
	/// </summary>
	protected override void WriteCustomData(System.Xml.XmlWriter writer)
	{
		writer.WriteStartElement("MiscImages");
		base.SaveImage(writer, "MenuPopupBackground", this.menuPopupBackground);
		writer.WriteEndElement();
	}

	
	/// <summary>
	/// Runs after the base has loaded its styles. It first restores the popup background, then
	/// points each array slot at the loaded style with the matching prefixed name.
	/// </summary>
	protected override void ReadCustomData(System.Xml.XmlNode node)
	{
		System.Xml.XmlNode imagesNode = node.SelectSingleNode("MiscImages");
		if (imagesNode != null)
		{
			this.ReadImage(imagesNode, "MenuPopupBackground", ref this.menuPopupBackground);
		}
		string[] names = Enum.GetNames(typeof(CoreStyles));
		for (int i = 0; i < names.Length; i++)
		{
			string key = "Core_" + names[i];
			if (Contains(key))
			{
				// If the loaded data has no style with this key, the slot keeps the style built in
				// the constructor.
				this.coreStyles[i] = this[key];
			}
		}
		names = Enum.GetNames(typeof(DropDownStyles));
		for (int j = 0; j < names.Length; j++)
		{
			string str2 = "ComboBox_" + names[j];
			if (Contains(str2))
			{
				this.dropDownStyles[j] = this[str2];
			}
		}
		names = Enum.GetNames(typeof(MenuStyles));
		for (int k = 0; k < names.Length; k++)
		{
			string str3 = "Menu_" + names[k];
			if (Contains(str3))
			{
				this.menuStyles[k] = this[str3];
			}
		}
	}

	/// <summary>
	/// Replaces image only when the named child node exists; otherwise the caller's image is left
	/// as it was.
	/// </summary>
	private void ReadImage(System.Xml.XmlNode node, string name, ref Image image)
	{
		node = node.SelectSingleNode(name);
		if (node != null)
		{
			image = LoadImage(node);
		}
	}

	/// <summary>
	/// Disposes only the ImageTinter created in the constructor, and only when called with
	/// disposing true.
	/// </summary>
	protected virtual void Dispose(bool disposing)
	{
		if (disposing && this.ImageTinter != null)
		{
			this.ImageTinter.Dispose();
		}
	}

	/// <summary>
	/// Calls Dispose(true) and then tells the garbage collector to skip finalization for this
	/// object.
	/// </summary>
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
