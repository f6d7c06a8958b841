/*
 * Builds the named drawing styles and brushes for a split button and its drop-down menu, based on
 * a chosen visual style. The constructor creates the image tinter first. SetupTheme then fills a
 * brush table for the style. The constructor reads those brushes and the images from the per-style
 * image cache to build Style objects with Hot, Pressed, HotPressed and Disabled variants, and
 * stores each in one of three arrays indexed by enum value. Finally every array entry gets a
 * prefixed name and is added to the base Theme collection. When a theme is loaded, ReadCustomData
 * points the arrays at the loaded styles with the same names, and Write/ReadCustomData persist the
 * popup background image.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml;
using System.Resources;
using System.Security;
using C1.Win.GaldaZo;
using C1.Framework;

/// <summary>
/// A theme.
/// </summary>
internal class SplitButtonTheme : Theme, IDisposable
{
	#region Fields

	internal static readonly Color DisabledGray = Color.FromArgb(139, 139, 139);
	internal static readonly Color ErrorColor = Color.Red;

	/// <summary>
	/// Set at construction. It chooses which image variants the cache returns for
	/// ToggleButtonNoImageCell and is exposed through HasNoImageVariants.
	/// </summary>
	private bool _isDefaultFont;
	private VisualStyle _visualStyle;
	/// <summary>
	/// Image source for this visual style, from VisualStyleImageCache.GetInstance. It supplies the
	/// button, arrow, cell, separator and popup background images.
	/// </summary>
	private VisualStyleImageCache _colorTable;
	/// <summary>
	/// Set only in SetupTheme's default branch, from the menu style's BackColor. For the Office
	/// styles it keeps its default Color.Empty.
	/// </summary>
	internal Color ThemeBackColor;

	internal Padding ItemPadding;
	internal Color OuterBorderColor;
	internal Color HighlightColor;
	internal Color PressedColor;

	internal int ImageOffset;
	internal Padding ContentPadding;
	internal Thickness BorderThickness;

	/// <summary>
	/// One Style per member of CoreStyles, DropDownStyles and MenuStyles, indexed by the enum value
	/// cast to int. The arrays are sized from Enum.GetNames, so this works only while each enum's
	/// values run from 0 to its member count minus one.
	/// </summary>
	private Style[] _core;
	private Style[] _dropDown;
	private Style[] _menu;

	/// <summary>
	/// Brush table indexed by InputThemeBrush. Several slots can hold the same Brush object, and
	/// the Highlight slot is null for the Office styles.
	/// </summary>
	private Brush[] _brushes;

	/// <summary>
	/// Backs MiscPopupImage and is the image persisted as MenuPopupBackground. The two arrow images
	/// below are loaded lazily by their getters.
	/// </summary>
	private Image _spinnerImage;
	private Image _spinnerUpArrowImage;
	private Image _spinnerDownArrowImage;

	private bool _useOwnerDraw;
	private ImageTinter _imageTinter;

	#endregion // Fields

	#region Factory
	/// <summary>
	/// Factory.
	/// </summary>
	/// <param name="theStyle">theStyle.</param>
	/// <param name="isDefaultFont">isDefaultFont.</param>
	/// <param name="theMenuStyle">theMenuStyle.</param>
	/// <returns>result.</returns>
	public static SplitButtonTheme Create(VisualStyle theStyle, bool isDefaultFont, DropDownItemStyle theMenuStyle)
	{
		// Passes its arguments unchanged to the constructor.
		return new SplitButtonTheme(theStyle, isDefaultFont, theMenuStyle);
	}
	#endregion // Factory

	#region Constructors

	// Constructor
	/// <summary>
	/// Initializes a new instance of the <see cref="SplitButtonTheme"/> class.
	/// </summary>
	/// <param name="theStyle">theStyle.</param>
	/// <param name="isDefaultFont">isDefaultFont.</param>
	/// <param name="theMenuStyle">theMenuStyle.</param>
	public SplitButtonTheme(VisualStyle theStyle, bool isDefaultFont, DropDownItemStyle theMenuStyle)
		: base(theStyle.ToString())
	{
		// Created first because ArrowUpImage, ArrowDownImage and the tinted arrow styles below all
		// go through it.
		ImageTinter = new ImageTinter();

		// Store the requested attributes.
		_isDefaultFont = isDefaultFont;
		_visualStyle = theStyle;

		var colorTable = VisualStyleImageCache.GetInstance(theStyle);
		_colorTable = colorTable;

		// The known style elements.
		string[] core = Enum.GetNames(typeof(CoreStyles));
		// Every slot in these arrays must be assigned below. The naming loops at the end set Name
		// on each entry, so an unassigned slot would throw NullReferenceException.
		_core = new Style[core.Length];
		string[] dropDown = Enum.GetNames(typeof(DropDownStyles));
		_dropDown = new Style[dropDown.Length];
		string[] menu = Enum.GetNames(typeof(MenuStyles));
		_menu = new Style[menu.Length];

		// The System style turns owner drawing off. After this, SetupTheme must run before any
		// GetBrush call below, because it allocates and fills _brushes.
		if (_visualStyle == VisualStyle.System)
		{
			UseOwnerDraw = false;
		}

		// Setup the theme.
		SetupTheme(theMenuStyle);

		// Common resources.
		_spinnerImage = colorTable.GetMenuPopupBackground();

		// Inner control colors.
		Brush dInner          = GetBrush(InputThemeBrush.DefaultInner);
		Brush dOuter          = GetBrush(InputThemeBrush.DefaultOuter);
		Brush disabled        = GetBrush(InputThemeBrush.Disabled);
		Brush hBrush          = GetBrush(InputThemeBrush.Highlight);
		Brush hText           = GetBrush(InputThemeBrush.HighlightText);

		// Button resources.
		Image btnImage = null;
		Image btnDisImage = null;
		Image btnHotImage = null;
		Image btnPressedImage = null;
		// With the System style the four button images stay null, so every style below that uses
		// them gets no back image in that state.
		if (theStyle != VisualStyle.System)
		{
			btnImage = colorTable.GetToggleButtonImage(ToggleButtonState.Normal);
			btnDisImage = colorTable.GetToggleButtonImage(ToggleButtonState.Disabled);
			btnHotImage = colorTable.GetToggleButtonImage(ToggleButtonState.Hot);
			btnPressedImage = colorTable.GetToggleButtonImage(ToggleButtonState.Pressed);
		}

		// MenuItem image margin resources.
		Image separator = colorTable.GetImageCellImage(ImageSellaRex.Normal, false);

		// MenuItem resources.
		Image subMenuArrow = colorTable.GetSubMenuArrowImage(SubMenuArrowState.Normal);

		// DropDown resources.
		Image dropDownArrow = colorTable.GetDropDownArrowImage(DropDownArrowState.Normal);
		// The Disabled image feeds the DropDownArrow style's Disabled variant; the HotPressed
		// image is shared by its Hot and Pressed variants.
		Image dropDownArrowDis = colorTable.GetDropDownArrowImage(DropDownArrowState.Disabled);
		Image dropDownArrowPressed = colorTable.GetDropDownArrowImage(DropDownArrowState.HotPressed);

		// Style info.
		Style common = new Style();
		common.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
		common.WordWrap = false;
		Style s, tmp, hot, pressed;

		// Core.
		s = new Style();
		this[CoreStyles.ButtonImageCell] = s;

		// Style is a reference type, as the writes through s.Disabled show. Storing s in the array
		// before it is finished therefore works, because later changes land on the same object.
		// tmp and pressed are cloned before any image is set, and Disabled is cloned before the
		// normal BackImage is set. As a result, each variant carries only the image assigned to it
		// here.
		s = common.Clone();
		s.HorizontalAlignment = Alignment.Center;
		s.VerticalAlignment = Alignment.Center;
		s.Padding = new Thickness(4, 4);
		s.ChildSpacing = new Size(4, 4);
		this[CoreStyles.ButtonInner] = s;
		tmp = s.Clone();
		pressed = s.Clone();
		s.Disabled = s.Clone();
		s.BackImage = btnImage;
		s.Disabled.ForeBrush = disabled;
		s.Disabled.BackImage = btnDisImage;
		tmp.BackImage = btnHotImage;
		// For the Office styles hBrush is null, so only the default branch gives the hot state a
		// back brush.
		tmp.BackBrush = hBrush;
		tmp.ForeBrush = hText;
		pressed.BackImage = btnPressedImage;
		s.Hot = tmp;
		s.Pressed = pressed;

		// The text cell gets one pixel of bottom padding, and its hot variant changes only the
		// text brush.
		s = new Style();
		s.Padding = new Thickness(0, 0, 0, 1);
		s.Hot = s.Clone();
		s.Hot.ForeBrush = hText;
		this[CoreStyles.ButtonTextCell] = s;

		s = new Style();
		this[CoreStyles.ImageElement] = s;

		// Registered before Hot and Disabled are added; because the array holds the same object,
		// those variants still take effect.
		s = common.Clone();
		s.ForeBrush = dInner;
		s.FontPadding = true;
		this[CoreStyles.InnerText] = s;
		s.Hot = s.Clone();
		s.Hot.ForeBrush = hText;
		s.Disabled = s.Clone();
		s.Disabled.ForeBrush = disabled;

		s = new Style();
		s.BackBrush = GetBrush(InputThemeBrush.InputSeparator);
		this[CoreStyles.InputSeparator] = s;

		s = new Style();
		s.HorizontalAlignment = Alignment.Stretch;
		s.VerticalAlignment = Alignment.Stretch;
		this[CoreStyles.OuterElement] = s;

		s = new Style();
		s.HorizontalAlignment = Alignment.Stretch;
		s.VerticalAlignment = Alignment.Center;
		this[CoreStyles.CenterAlignedElement] = s;

		// DefaultOuter is a separate brush for Office2007Black and Office2010Black. For the other
		// Office styles it is the DefaultInner brush object itself, so outer and inner text share
		// one color.
		s = common.Clone();
		s.ForeBrush = dOuter;
		s.Hot = s.Clone();
		s.Hot.ForeBrush = hText;
		this[CoreStyles.OuterText] = s;

		// Dropdown styles.
		s = new Style();
		s.HorizontalAlignment = Alignment.Left;
		s.VerticalAlignment = Alignment.Center;
		s.Padding = new Thickness(4, 0, 0, 0);
		this[DropDownStyles.DropDownCell] = s;

		// Menu styles.
		s = new Style();
		s.VerticalAlignment = Alignment.Center;
		s.Padding = new Thickness(3, 0, 1, 0);
		this[MenuStyles.ImageCell] = s;

		s = common.Clone();
		s.VerticalAlignment = Alignment.Center;
		s.Padding = new Thickness(3, 0, 1, 1);
		this[MenuStyles.TextCell] = s;
		s.Hot = s.Clone();
		s.Hot.ForeBrush = hText;
		s.Disabled = s.Clone();
		s.Disabled.ForeBrush = disabled;

		s = new Style();
		// Hot and the base are cloned before ForeBrush and BackImage are set on s. Each variant
		// then gets its own brush and an up arrow tinted with that variant's ForeColor through
		// ImageTinter. Hot and Pressed share the one tmp object.
		this[MenuStyles.ArrowUp] = s;
		s.HorizontalAlignment = Alignment.Center;
		s.VerticalAlignment = Alignment.Center;
		s.Padding = new Thickness(2);
		s.BackBrush = GetBrush(InputThemeBrush.ArrowBackground);
		s.BackImageAlignment = ImageAlignment.Stretch;
		s.BackImageScaling = ImageScaling.Untouched;
		tmp = s.Clone();
		s.Disabled = s.Clone();
		s.Disabled.ForeBrush = GetBrush(InputThemeBrush.Disabled);
		// The first read of ArrowUpImage loads and caches the base arrow image.
		s.Disabled.BackImage = ImageTinter.GetImage(ArrowUpImage, s.Disabled.ForeColor, false);
		s.ForeBrush = GetBrush(InputThemeBrush.Arrow);
		s.BackImage = ImageTinter.GetImage(ArrowUpImage, s.ForeColor, false);
		tmp.ForeBrush = GetBrush(InputThemeBrush.Arrow);
		tmp.BackImage = ImageTinter.GetImage(ArrowUpImage, tmp.ForeColor, false);
		s.Hot = tmp;
		s.Pressed = tmp;

		s = new Style();
		// Built the same way as ArrowUp, using the down-arrow image.
		this[MenuStyles.ArrowDown] = s;
		s.HorizontalAlignment = Alignment.Center;
		s.VerticalAlignment = Alignment.Center;
		s.Padding = new Thickness(2);
		s.BackBrush = GetBrush(InputThemeBrush.ArrowBackground);
		s.BackImageAlignment = ImageAlignment.Stretch;
		s.BackImageScaling = ImageScaling.Untouched;
		tmp = s.Clone();
		s.Disabled = s.Clone();
		s.Disabled.ForeBrush = GetBrush(InputThemeBrush.Disabled);
		s.Disabled.BackImage = ImageTinter.GetImage(ArrowDownImage, s.Disabled.ForeColor, false);
		s.ForeBrush = GetBrush(InputThemeBrush.Arrow);
		s.BackImage = ImageTinter.GetImage(ArrowDownImage, s.ForeColor, false);
		tmp.ForeBrush = GetBrush(InputThemeBrush.Arrow);
		tmp.BackImage = ImageTinter.GetImage(ArrowDownImage, tmp.ForeColor, false);
		s.Hot = tmp;
		s.Pressed = tmp;

		// Arrow images here come straight from the cache rather than through the tinter. The hot
		// and pressed states share the HotPressed image.
		s = new Style();
		s.ForeBrush = GetBrush(InputThemeBrush.Arrow);
		this[MenuStyles.DropDownArrow] = s;
		tmp = s.Clone();
		s.Disabled = s.Clone();
		s.Disabled.BackImage = dropDownArrowDis;
		s.BackImage = dropDownArrow;
		tmp.BackImage = dropDownArrowPressed;
		s.Hot = tmp;
		s.Pressed = tmp;

		// Uses the same four toggle-button images as ButtonInner, including the null images under
		// the System style.
		s = new Style();
		s.HorizontalAlignment = Alignment.Stretch;
		s.VerticalAlignment = Alignment.Stretch;
		this[MenuStyles.DropDownElement] = s;
		tmp = s.Clone();
		tmp.BackBrush = hBrush;
		tmp.ForeBrush = hText;
		tmp.BackImage = btnHotImage;
		pressed = s.Clone();
		pressed.BackImage = btnPressedImage;
		s.Disabled = s.Clone();
		s.Disabled.BackImage = btnDisImage;
		s.BackImage = btnImage;
		s.Hot = tmp;
		s.Pressed = pressed;

		s = new Style();
		s.VerticalAlignment = Alignment.Stretch;
		s.Padding = new Thickness(1, 4, 0, 4);
		s.ChildSpacing = new Size(0, 0);
		this[MenuStyles.DockPanel] = s;

		// Only Hot and Disabled variants are set here; no Pressed variant is assigned.
		s = common.Clone();
		s.HorizontalAlignment = Alignment.Stretch;
		s.VerticalAlignment = Alignment.Stretch;
		this[MenuStyles.ItemInner] = s;
		tmp = s.Clone();
		tmp.BackBrush = hBrush;
		tmp.ForeBrush = hText;
		tmp.BackImage = btnHotImage;
		s.Disabled = s.Clone();
		s.Disabled.ForeBrush = disabled;
		s.Hot = tmp;

		// Hot and Pressed are cloned before the separator image is assigned, so those states have
		// no back image. Disabled is cloned after, so it keeps the separator like the normal
		// state.
		s = new Style();
		s.Padding = new Thickness(4, 4, 3, 4);
		s.ImageAlignment = ImageAlignment.Stretch;
		s.BackImageAlignment = ImageAlignment.Stretch;
		this[MenuStyles.ItemImageCell] = s;
		tmp = s.Clone();
		pressed = s.Clone();
		s.BackImage = separator;
		s.Disabled = s.Clone();
		s.Disabled.ForeBrush = disabled;
		s.Hot = tmp;
		s.Pressed = pressed;

		s = new Style();
		s.Padding = new Thickness(4, 4, 3, 4);
		s.ImageAlignment = ImageAlignment.Stretch;
		s.BackImageAlignment = ImageAlignment.Stretch;
		// Hot is a plain clone with no back image. Pressed and HotPressed take pressed-cell
		// images, and HotPressed adds a one-pixel transparent right border. Disabled is cloned
		// before the separator is set, so it shows only the PressedDisabledImage assigned to it.
		// These lookups pass false, so _isDefaultFont does not affect this cell.
		this[MenuStyles.ToggleButtonImageCell] = s;
		tmp = s.Clone();
		pressed = s.Clone();
		hot = s.Clone();
		pressed.BackImage = colorTable.GetImageCellImage(ImageSellaRex.PressedImage, false);
		hot.BackImage = colorTable.GetImageCellImage(ImageSellaRex.PressedHotImage, false);
		hot.Border = new Thickness(0, 0, 1, 0);
		hot.BorderColor = Color.Transparent;

		s.Disabled = s.Clone();
		s.BackImage = separator;
		s.Disabled.BackImage = colorTable.GetImageCellImage(ImageSellaRex.PressedDisabledImage, false);
		s.Disabled.ForeBrush = disabled;
		s.Hot = tmp;
		s.Pressed = pressed;
		s.HotPressed = hot;

		s = new Style();
		s.Padding = new Thickness(4, 4, 3, 4);
		s.ImageAlignment = ImageAlignment.Stretch;
		s.BackImageAlignment = ImageAlignment.Stretch;
		// Same layout as ToggleButtonImageCell, but every image, including the normal one, is
		// requested with _isDefaultFont. That flag therefore decides which image set the cache
		// returns for this cell.
		this[MenuStyles.ToggleButtonNoImageCell] = s;
		tmp = s.Clone();
		pressed = s.Clone();
		hot = s.Clone();
		pressed.BackImage = colorTable.GetImageCellImage(ImageSellaRex.PressedNoImage, _isDefaultFont);
		hot.BackImage = colorTable.GetImageCellImage(ImageSellaRex.PressedHotNoImage, _isDefaultFont);
		hot.Border = new Thickness(0, 0, 1, 0);
		hot.BorderColor = Color.Transparent;

		s.Disabled = s.Clone();
		s.BackImage = colorTable.GetImageCellImage(ImageSellaRex.Normal, _isDefaultFont);
		s.Disabled.BackImage = colorTable.GetImageCellImage(ImageSellaRex.PressedDisabledNoImage, _isDefaultFont);
		s.Disabled.ForeBrush = disabled;
		s.Hot = tmp;
		s.Pressed = pressed;
		s.HotPressed = hot;

		// Built from a fresh Style rather than from common, though it sets the same hotkey and
		// wrap values. It has 8 pixels of left and right padding.
		s = new Style();
		s.HorizontalAlignment = Alignment.Left;
		s.VerticalAlignment = Alignment.Center;
		s.Padding = new Thickness(8, 0, 8, 0);
		s.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
		s.WordWrap = false;
		this[MenuStyles.ItemTextCell] = s;
		s.Hot = s.Clone();
		s.Hot.ForeBrush = hText;
		s.Disabled = s.Clone();
		s.Disabled.ForeBrush = disabled;

		s = new Style();
		s.HorizontalAlignment = Alignment.Left;
		s.VerticalAlignment = Alignment.Center;
		s.Padding = new Thickness(4, 0, 8, 0);
		this[MenuStyles.ItemArrowCell] = s;

		s = new Style();
		// The submenu arrow is tinted twice: once with the disabled color for the Disabled
		// variant, and once with the arrow color for the normal state. No Hot or Pressed variant
		// is set.
		this[MenuStyles.ArrowElement] = s;
		s.Disabled = s.Clone();
		s.Disabled.ForeBrush = GetBrush(InputThemeBrush.Disabled);
		s.Disabled.BackImage = ImageTinter.GetImage(subMenuArrow, s.Disabled.ForeColor, false);
		s.ForeBrush = GetBrush(InputThemeBrush.Arrow);
		s.BackImage = ImageTinter.GetImage(subMenuArrow, s.ForeColor, false);

		s = new Style();
		s.BackImage = colorTable.GetMenuSeparator();
		this[MenuStyles.ItemSeparator] = s;

		s = new Style();
		s.HorizontalAlignment = Alignment.Stretch;
		this[MenuStyles.Pane] = s;

		// These prefixes must match the ones ReadCustomData looks up. The name at position i comes
		// from Enum.GetNames, so it lines up with the slot only under the enum-order rule noted at
		// the arrays. Add registers each style with the base Theme.
		for (int i = 0; i < _core.Length; i++)
		{
			s = _core[i];
			s.Name = "Core_" + core[i];
			this.Add(s);
		}
		for (int i = 0; i < _dropDown.Length; i++)
		{
			s = _dropDown[i];
			// The drop-down styles use the ComboBox_ prefix, and ReadCustomData expects that same
			// prefix.
			s.Name = "ComboBox_" + dropDown[i];
			this.Add(s);
		}
		for (int i = 0; i < _menu.Length; i++)
		{
			s = _menu[i];
			s.Name = "Menu_" + menu[i];
			this.Add(s);
		}
	}

	#endregion // Constructor

	#region Properties

	internal Image this[DropDownArrowState state]
	{
		get { return _menu[(int)MenuStyles.DropDownArrow].BackImage; }
	}

	/// <summary>
	/// Exposes the isDefaultFont constructor argument unchanged.
	/// </summary>
	internal bool HasNoImageVariants
	{
		get { return _isDefaultFont; }
	}

	/// <summary>
	/// Stays false unless a caller sets it, since the field's default is false and the constructor
	/// writes only false.
	/// </summary>
	internal bool UseOwnerDraw
	{
		get { return _useOwnerDraw; }
		set { _useOwnerDraw = value; }
	}

	internal VisualStyle VisualStyleKind
	{
		get { return _visualStyle; }
	}

	internal bool IsNotSystemStyle
	{
		get { return _visualStyle != VisualStyle.System; }
	}

	/// <summary>
	/// True only for the three Office 2010 styles.
	/// </summary>
	internal bool IsOffice2010Theme
	{
		get { return _visualStyle == VisualStyle.Office2010Black ||
					  _visualStyle == VisualStyle.Office2010Blue ||
					  _visualStyle == VisualStyle.Office2010Silver; }
	}

	/// <summary>
	/// Each indexer casts the enum to int, so a value outside the array throws
	/// IndexOutOfRangeException. The setter only replaces the array slot and does not add the style
	/// to the base Theme collection.
	/// </summary>
	internal Style this[CoreStyles styleElement]
	{
		get { return _core[(int)styleElement]; }
		set { _core[(int)styleElement] = value; }
	}

	internal Style this[DropDownStyles styleElement]
	{
		get { return _dropDown[(int)styleElement]; }
		set { _dropDown[(int)styleElement] = value; }
	}

	internal Style this[MenuStyles styleElement]
	{
		get { return _menu[(int)styleElement]; }
		set { _menu[(int)styleElement] = value; }
	}

	/// <summary>
	/// Starts as the cache's menu popup background image; ReadCustomData can replace it with an
	/// image loaded from a theme.
	/// </summary>
	internal Image MiscPopupImage
	{
		get { return _spinnerImage; }
		set { _spinnerImage = value; }
	}

	/// <summary>
	/// Loaded from ArrowUp.png through the tinter on first access and cached. The constructor's
	/// ArrowUp style setup makes that first read, so ImageTinter must already exist.
	/// </summary>
	internal Image ArrowUpImage
	{
		get
		{
			if (_spinnerUpArrowImage == null)
			{
				_spinnerUpArrowImage = ImageTinter.GetImage(MenuStyles.ArrowUp.ToString() + ".png");
			}
			return _spinnerUpArrowImage;
		}
	}

	/// <summary>
	/// Same lazy load and cache as ArrowUpImage, from ArrowDown.png.
	/// </summary>
	internal Image ArrowDownImage
	{
		get
		{
			if (_spinnerDownArrowImage == null)
			{
				_spinnerDownArrowImage = ImageTinter.GetImage(MenuStyles.ArrowDown.ToString() + ".png");
			}
			return _spinnerDownArrowImage;
		}
	}

	/// <summary>
	/// Assigned once, in the constructor; Dispose releases it.
	/// </summary>
	internal ImageTinter ImageTinter
	{
		get { return _imageTinter; }
		private set { _imageTinter = value; }
	}

	/// <summary>
	/// These static shortcuts read SystemColors on every access, so they follow the current system
	/// color scheme. DefaultTextColor and TextColor both return WindowText, and ControlColor and
	/// ControlBackColor both return Control.
	/// </summary>
	internal static Color DefaultTextColor
	{
		get { return SystemColors.WindowText; }
	}

	internal static Color WindowColor
	{
		get { return SystemColors.Window; }
	}

	internal static Color ControlColor
	{
		get { return SystemColors.Control; }
	}

	internal static Color TextColor
	{
		get { return SystemColors.WindowText; }
	}

	internal static Color InactiveCaptionColor
	{
		get { return SystemColors.InactiveCaption; }
	}

	internal static Color GrayTextColor
	{
		get { return SystemColors.GrayText; }
	}

	internal static Color ControlTextColor
	{
		get { return SystemColors.ControlText; }
	}

	internal static Color ControlBackColor
	{
		get { return SystemColors.Control; }
	}
	#endregion // Properties

	#region Theme setup routines

	/// <summary>
	/// Allocates one _brushes slot per InputThemeBrush member and fills the slots for the current
	/// visual style. In each Office case DefaultInner is set first, because DefaultOuter, Arrow and
	/// HighlightText may copy it. ImageBarBackground is set before ArrowBackground for the same
	/// reason. Copied slots hold the same Brush object. Any style not listed here, System included,
	/// takes the default branch.
	/// </summary>
	private void SetupTheme(DropDownItemStyle theMenuStyle)
	{
		this._brushes = new Brush[Enum.GetNames(typeof(InputThemeBrush)).Length];

		switch (this._visualStyle)
		{
			case VisualStyle.Office2007Black:
				SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(70, 70, 70)));
				SetBrush(InputThemeBrush.DefaultOuter, Brushes.White);
				SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(167, 167, 167)));
				SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(197, 197, 197)));
				SetBrush(InputThemeBrush.ImageBarSeparator, new SolidBrush(Color.FromArgb(197, 197, 197)));
				SetBrush(InputThemeBrush.ImageBarBackground, new SolidBrush(Color.FromArgb(233, 238, 238)));
				SetBrush(InputThemeBrush.ArrowBackground, GetBrush(InputThemeBrush.ImageBarBackground));
				SetBrush(InputThemeBrush.Arrow, GetBrush(InputThemeBrush.DefaultInner));
				SetBrush(InputThemeBrush.Highlight, null);
				SetBrush(InputThemeBrush.HighlightText, GetBrush(InputThemeBrush.DefaultInner));
				break;

			case VisualStyle.Office2007Blue:
				SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(21, 66, 139)));
				SetBrush(InputThemeBrush.DefaultOuter, GetBrush(InputThemeBrush.DefaultInner));
				SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(167, 167, 167)));
				SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(119, 147, 185)));
				SetBrush(InputThemeBrush.ImageBarSeparator, new SolidBrush(Color.FromArgb(197, 197, 197)));
				SetBrush(InputThemeBrush.ImageBarBackground, new SolidBrush(Color.FromArgb(233, 238, 238)));
				SetBrush(InputThemeBrush.ArrowBackground, GetBrush(InputThemeBrush.ImageBarBackground));
				SetBrush(InputThemeBrush.Arrow, GetBrush(InputThemeBrush.DefaultInner));
				SetBrush(InputThemeBrush.Highlight, null);
				SetBrush(InputThemeBrush.HighlightText, GetBrush(InputThemeBrush.DefaultInner));
				break;

			case VisualStyle.Office2007Silver:
				SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(76, 83, 92)));
				SetBrush(InputThemeBrush.DefaultOuter, GetBrush(InputThemeBrush.DefaultInner));
				SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(167, 167, 167)));
				SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(235, 235, 235)));
				SetBrush(InputThemeBrush.ImageBarSeparator, new SolidBrush(Color.FromArgb(197, 197, 197)));
				SetBrush(InputThemeBrush.ImageBarBackground, new SolidBrush(Color.FromArgb(233, 238, 238)));
				SetBrush(InputThemeBrush.ArrowBackground, GetBrush(InputThemeBrush.ImageBarBackground));
				SetBrush(InputThemeBrush.Arrow, GetBrush(InputThemeBrush.DefaultInner));
				SetBrush(InputThemeBrush.Highlight, null);
				SetBrush(InputThemeBrush.HighlightText, GetBrush(InputThemeBrush.DefaultInner));
				break;

			case VisualStyle.Office2010Black:
				SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(30, 30, 30)));
				SetBrush(InputThemeBrush.DefaultOuter, new SolidBrush(Color.FromArgb(226, 226, 226)));
				SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(94, 94, 94)));
				SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(82, 82, 82)));
				SetBrush(InputThemeBrush.ImageBarSeparator, new SolidBrush(Color.FromArgb(226, 228, 231)));
				SetBrush(InputThemeBrush.ImageBarBackground, new SolidBrush(Color.FromArgb(255, 255, 255)));
				SetBrush(InputThemeBrush.ArrowBackground, GetBrush(InputThemeBrush.ImageBarBackground));
				SetBrush(InputThemeBrush.Arrow, GetBrush(InputThemeBrush.DefaultInner));
				SetBrush(InputThemeBrush.Highlight, null);
				SetBrush(InputThemeBrush.HighlightText, GetBrush(InputThemeBrush.DefaultInner));
				break;

			case VisualStyle.Office2010Blue:
				SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(30, 57, 91)));
				SetBrush(InputThemeBrush.DefaultOuter, GetBrush(InputThemeBrush.DefaultInner));
				SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(135, 146, 159)));
				SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(145, 166, 194)));
				SetBrush(InputThemeBrush.ImageBarSeparator, new SolidBrush(Color.FromArgb(226, 228, 231)));
				SetBrush(InputThemeBrush.ImageBarBackground, new SolidBrush(Color.FromArgb(255, 255, 255)));
				SetBrush(InputThemeBrush.ArrowBackground, GetBrush(InputThemeBrush.ImageBarBackground));
				SetBrush(InputThemeBrush.Arrow, GetBrush(InputThemeBrush.DefaultInner));
				SetBrush(InputThemeBrush.Highlight, null);
				SetBrush(InputThemeBrush.HighlightText, GetBrush(InputThemeBrush.DefaultInner));
				break;

			case VisualStyle.Office2010Silver:
				SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(59, 59, 59)));
				SetBrush(InputThemeBrush.DefaultOuter, GetBrush(InputThemeBrush.DefaultInner));
				SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(152, 152, 152)));
				SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(191, 195, 199)));
				SetBrush(InputThemeBrush.ImageBarSeparator, new SolidBrush(Color.FromArgb(226, 228, 231)));
				SetBrush(InputThemeBrush.ImageBarBackground, new SolidBrush(Color.FromArgb(255, 255, 255)));
				SetBrush(InputThemeBrush.ArrowBackground, GetBrush(InputThemeBrush.ImageBarBackground));
				SetBrush(InputThemeBrush.Arrow, GetBrush(InputThemeBrush.DefaultInner));
				SetBrush(InputThemeBrush.Highlight, null);
				SetBrush(InputThemeBrush.HighlightText, GetBrush(InputThemeBrush.DefaultInner));
				break;

			default:
				// Only this branch reads theMenuStyle, so its colors have no effect under an
				// Office style. This branch also sets ThemeBackColor.
				SetBrush(InputThemeBrush.DefaultOuter, new SolidBrush(SystemColors.WindowText));
				SetBrush(InputThemeBrush.Disabled, new SolidBrush(theMenuStyle.DisabledForeColor));
				SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(SystemColors.ControlDark));
				SetBrush(InputThemeBrush.ImageBarSeparator, new SolidBrush(theMenuStyle.ImageBarSeparatorColor));
				SetBrush(InputThemeBrush.ImageBarBackground, new SolidBrush(theMenuStyle.ImageBarBackColor));
				SetBrush(InputThemeBrush.ArrowBackground, new SolidBrush(SystemColors.Window));

				SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(theMenuStyle.ForeColor));
				this.ThemeBackColor = theMenuStyle.BackColor;
				SetBrush(InputThemeBrush.Arrow, new SolidBrush(theMenuStyle.ArrowColor));
				SetBrush(InputThemeBrush.Highlight, new SolidBrush(theMenuStyle.HotBackColor));
				SetBrush(InputThemeBrush.HighlightText, new SolidBrush(theMenuStyle.HotForeColor));
				break;
		}
	}


	/// <summary>
	/// Returns null for a slot that SetupTheme set to null or never filled, such as Highlight under
	/// the Office styles.
	/// </summary>
	internal Brush GetBrush(InputThemeBrush styleElement)
	{
		return this._brushes[(int)styleElement];
	}

	private void SetBrush(InputThemeBrush styleElement, Brush brush)
	{
		this._brushes[(int)styleElement] = brush;
	}
	#endregion // Theme setup routines

	#region Persistence

	/// <summary>
	/// The name of the component type for use in themes.
	/// </summary>
	protected override string ComponentType { get { return "C1SplitButton"; } }

	/// <summary>
	/// Writes custom resources for themes.
	/// </summary>
	/// <param name="writer">The writer to use.</param>
	protected override void WriteCustomData(XmlWriter writer)
	{
		// The element and child names must match the ones ReadCustomData looks up, or a saved
		// image is not read back.
		writer.WriteStartElement("MiscImages");
		SaveImage(writer, "MenuPopupBackground", this._spinnerImage);

		writer.WriteEndElement();
	}

	/// <summary>
	/// Reads custom resources from a theme.
	/// </summary>
	/// <param name="layout">The node to load resources from.</param>
	protected override void ReadCustomData(XmlNode layout)
	{
		// A theme without a MiscImages node keeps the image built in the constructor.
		XmlNode images = layout.SelectSingleNode("MiscImages");
		if (images != null)
		{
			_readImage(images, "MenuPopupBackground", ref _spinnerImage);
		}

		// Core styles.
		string[] names = Enum.GetNames(typeof(CoreStyles));
		// Each enum name is turned into the prefixed style name. If a style with that name is in
		// the base collection, it replaces the array slot at that name's position. Names that are
		// not found leave the constructor-built style in place.
		for (int i = 0; i < names.Length; i++)
		{
			string aName = "Core_" + names[i];
			if (this.Contains(aName))
			{
				this._core[i] = this[aName];
			}
		}

		// DropDown styles.
		names = Enum.GetNames(typeof(DropDownStyles));
		for (int i = 0; i < names.Length; i++)
		{
			string aName = "ComboBox_" + names [i];
			if (this.Contains(aName))
			{
				this._dropDown[i] = this[aName];
			}
		}

		// Menu styles.
		names = Enum.GetNames(typeof(MenuStyles));
		for (int i = 0; i < names.Length; i++)
		{
			string aName = "Menu_" + names [i];
			if (this.Contains(aName))
			{
				this._menu[i] = this[aName];
			}
		}
	}

	/// <summary>
	/// Replaces image only when the named child node exists; otherwise the ref argument keeps its
	/// current value.
	/// </summary>
	private void _readImage(XmlNode layout, string basename, ref Image image)
	{
		layout = layout.SelectSingleNode(basename);
		if (layout != null)
		{
			image = LoadImage(layout);
		}
	}
	#endregion // Persistence

	#region IDisposable Members

	/// <summary>
	/// Virtual dispose method.
	/// </summary>
	/// <param name="disposing">A value indicating if the theme is disposing or finalizing.</param>
	protected virtual void Dispose(bool disposing)
	{
		// Only the ImageTinter is released here, and only on the disposing path.
		if (disposing && ImageTinter != null)
		{
			ImageTinter.Dispose();
		}
	}

	/// <summary>
	/// Dispose method.
	/// </summary>
	public void Dispose()
	{
		// SuppressFinalize tells the runtime not to finalize this object after it has been
		// disposed explicitly.
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	#endregion
}
