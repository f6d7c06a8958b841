/*
 * Builds the theme for split-button input controls for one VisualStyle and one reading direction.
 * It creates a brush table, takes state images from ThemeImages, and fills three enum-indexed
 * Style arrays: core, drop-down and menu. Each style gets Disabled, Hot, Pressed or HotPressed
 * variants where needed. At the end of the constructor, every style is registered in the base
 * Theme collection under a prefixed enum name. Saving writes the menu popup background, and
 * loading restores it and rebinds the arrays to the styles found under those same names, so the
 * typed indexers stay in step with the named collection.
 */
namespace C1.Win.GaldaZo
{
	using System;
	using System.Drawing;
	using System.Drawing.Text;
	using System.Windows.Forms;
	using System.Xml;

	using C1.Framework;

	/// <summary>
	/// Adds typed, enum-indexed arrays on top of the base Theme's named style collection, pointing
	/// at the same Style objects.
	/// </summary>
	internal class InputTheme : Theme
	{
		private static readonly InputTheme[] _themes;
		private static readonly InputTheme[] _themesRightToLeft;

		internal static readonly Color BorderDefaultColor = Color.FromArgb(139, 139, 139);

		internal static readonly Color ErrorFrameDefaultColor = Color.Red;

		private bool _rightToLeft;
		private VisualStyle _visualStyle;

		/// <summary>
		/// Source of every state image used below: toggle buttons, image cells, arrows, separator
		/// and popup background.
		/// </summary>
		private ThemeImages _themeImages;
		/// <summary>
		/// Indexed by the integer value of InputThemeBrush and filled by InitThemeBrushes before
		/// any style is built.
		/// </summary>
		private Brush[] _themeBrushes;
		
		/// <summary>
		/// Each array is sized by its enum's member count and indexed by the enum value cast to
		/// int, so the enum values must run from 0 to n-1 without gaps.
		/// </summary>
		private Style[] _coreStyles;
		private Style[] _textStyles;
		private Style[] _menuStyles;

		/// <summary>
		/// Stays white unless the system-style branch of InitThemeBrushes finds a non-white window
		/// color, in which case it takes that color.
		/// </summary>
		internal Color PopupBackColor = Color.White;
		internal Padding PopupPadding;
		private Image _menuPopupBackground;

		// submenu-specific properties:
		internal Padding SubmenuPadding;
		internal Color SubmenuImageBarBackColor = Color.Empty;
		internal Color SubmenuImageBarSeparatorColor = Color.Empty;
		internal Color SubmenuBorderColor = Color.Empty;
		internal int SubmenuImageBarWidth = -1;

		static InputTheme()
		{
			string[] names = Enum.GetNames(typeof(VisualStyle));
			_themes = new InputTheme[names.Length];
			_themesRightToLeft = new InputTheme[names.Length];
		}

		/// <summary>
		/// Builds a fresh InputTheme on every call, so two calls with the same arguments produce
		/// separate brush and style sets.
		/// </summary>
		public static InputTheme GetTheme(VisualStyle visualStyle, bool RightToLeft)
		{
			return new InputTheme(visualStyle, RightToLeft);
		}

		/// <summary>
		/// The base Theme is named after the visual style's enum name, e.g. Office2010Blue.
		/// </summary>
		public InputTheme(VisualStyle visualStyle, bool RightToLeft)
			: base(visualStyle.ToString())
		{
			_rightToLeft = RightToLeft;
			_visualStyle = visualStyle;
			
			_themeImages = ThemeImages.GetInstance(visualStyle);

			// The arrays start with all slots null; each slot must be assigned below, because the
			// registration loops at the end read Name from every entry.
			_coreStyles = new Style[Enum.GetNames(typeof(CoreStyles)).Length];
			_textStyles = new Style[Enum.GetNames(typeof(DropDownStyles)).Length];
			_menuStyles = new Style[Enum.GetNames(typeof(MenuStyles)).Length];
			
			// Must run before the GetBrush calls below, which would otherwise index a null brush
			// table.
			InitThemeBrushes();

			_menuPopupBackground = _themeImages.GetMenuPopupBackground();

			#region Init Styles
			Style style, styleH, styleP, styleD;

			Brush innerBrush = this.GetBrush(InputThemeBrush.DefaultInner);
			Brush outerBrush = this.GetBrush(InputThemeBrush.DefaultOuter);
			Brush disabledBrush = this.GetBrush(InputThemeBrush.Disabled);

			Image buttonNormal = _themeImages.GetToggleButton(ToggleButtonState.Normal);
			Image buttonDisabled = _themeImages.GetToggleButton(ToggleButtonState.Disabled);
			Image buttonHot = _themeImages.GetToggleButton(ToggleButtonState.Hot);
			Image buttonPressed = _themeImages.GetToggleButton(ToggleButtonState.Pressed);

			Image imageCellNormal = _themeImages.GetImageCell(ImageSellaRex.Normal);

			Image arrowNormal = _themeImages.GetDropDownArrow(DropDownArrowState.Normal);
			Image arrowDisabled = _themeImages.GetDropDownArrow(DropDownArrowState.Disabled);
			Image arrowHot = _themeImages.GetDropDownArrow(DropDownArrowState.HotPressed);
			
			// Template for styles that show text: the & mnemonic is drawn underlined and text
			// stays on one line. It is cloned rather than shared, so each text style can change
			// independently.
			Style styleShowHotkey = new Style();
			styleShowHotkey.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
			styleShowHotkey.WordWrap = false;

			//
			// Core styles (InputControl style group)
			//
			
			// button image cell
			style = new Style();
			this[CoreStyles.ButtonImageCell] = style;

			// button inner
			style = styleShowHotkey.Clone();
			style.HorizontalAlignment = Alignment.Center;
			style.VerticalAlignment = Alignment.Center;
			style.Padding = new Thickness(4, 4);
			style.ChildSpacing = new Size(4, 4);
			this[CoreStyles.ButtonInner] = style;

			// button inner hot -> will use the normal style if not customized
			styleH = style.Clone();
			// button inner pressed -> will use the normal style if not customized
			styleP = style.Clone();
			// button inner disabled
			style.Disabled = style.Clone();
			
			// The normal image is assigned only after the Hot, Pressed and Disabled clones are
			// taken, and each state then receives its own image.
			style.BackImage = buttonNormal;
			
			style.Disabled.ForeBrush = disabledBrush;
			style.Disabled.BackImage = buttonDisabled;
			
			styleH.BackImage = buttonHot;
			styleP.BackImage = buttonPressed;
			
			// The hot and pressed variants hang off the normal style, which is the one registered
			// under ButtonInner.
			style.Hot = styleH;
			style.Pressed = styleP;

			// button text cell
			style = new Style();
			style.Padding = new Thickness(0, 0, 0, 1);
			this[CoreStyles.ButtonTextCell] = style;

			// image element
			style = new Style();
			this[CoreStyles.ImageElement] = style;
		
			// InnerText
			style = styleShowHotkey.Clone();
			style.ForeBrush = innerBrush;
			this[CoreStyles.InnerText] = style;
			// Disabled is cloned after the inner brush is set and then swaps in the disabled
			// brush.
			style.Disabled = style.Clone();
			style.Disabled.ForeBrush = disabledBrush;
			
			// InputSeparator
			style = new Style();
			style.BackBrush = this.GetBrush(InputThemeBrush.InputSeparator);
			this[CoreStyles.InputSeparator] = style;

			// OuterElement
			style = new Style();
			style.HorizontalAlignment = Alignment.Stretch;
			style.VerticalAlignment = Alignment.Stretch;
			this[CoreStyles.OuterElement] = style;
			
			// CenterAlignedElement
			style = new Style();
			style.HorizontalAlignment = Alignment.Stretch;
			style.VerticalAlignment = Alignment.Center;
			this[CoreStyles.CenterAlignedElement] = style;
			
			// OuterText
			style = styleShowHotkey.Clone();
			// Uses DefaultOuter, which for several visual styles is the very same brush object as
			// DefaultInner.
			style.ForeBrush = outerBrush;
			this[CoreStyles.OuterText] = style;

			//
			// ComboBox styles
			//
			
			// DropDownCell
			style = new Style();
			style.HorizontalAlignment = Alignment.Near;
			style.VerticalAlignment = Alignment.Center;
			style.Padding = new Thickness(4, 0, 0, 0);
			this[DropDownStyles.DropDownCell] = style;

			//
			// Menu styles
			//
			
			// ImageCell
			style = new Style();
			style.VerticalAlignment = Alignment.Center;
			style.Padding = new Thickness(3, 0, 1, 0);
			this[MenuStyles.ImageCell] = style;

			// TextCell
			style = styleShowHotkey.Clone();
			style.VerticalAlignment = Alignment.Center;
			style.Padding = new Thickness(3, 0, 1, 1);
			this[MenuStyles.TextCell] = style;
			style.Disabled = style.Clone();
			style.Disabled.ForeBrush = disabledBrush;

			// DropDownArrow
			style = new Style();
			this[MenuStyles.DropDownArrow] = style;
			// A single clone serves as both Hot and Pressed, so the arrow looks the same whether
			// hovered or pressed.
			styleH = style.Clone();
			style.Disabled = style.Clone();
			// Disabled is cloned before the normal arrow is assigned and receives only the
			// disabled arrow image.
			style.Disabled.BackImage = arrowDisabled;
			style.BackImage = arrowNormal;
			styleH.BackImage = arrowHot;
			style.Hot = styleH;
			style.Pressed = styleH;
			// DropDownElement
			style = new Style();
			style.HorizontalAlignment = Alignment.Stretch;
			style.VerticalAlignment = Alignment.Stretch;
			this[MenuStyles.DropDownElement] = style;
			styleH = style.Clone();
			// The drop-down part reuses the toggle-button images, so it matches the button part in
			// every state.
			styleH.BackImage = buttonHot;
			styleP = style.Clone();
			styleP.BackImage = buttonPressed;
			style.Disabled = style.Clone();
			style.Disabled.BackImage = buttonDisabled;
			style.BackImage = buttonNormal;
			style.Hot = styleH;
			style.Pressed = styleP;

			// DockPanel
			style = new Style();
			style.VerticalAlignment = Alignment.Stretch;
			style.Padding = new Thickness(1, 4, 0, 4);
			style.ChildSpacing = new Size(0, 0);
			this[MenuStyles.DockPanel] = style;

			// ItemInner
			style = styleShowHotkey.Clone();
			style.HorizontalAlignment = Alignment.Stretch;
			style.VerticalAlignment = Alignment.Stretch;
			this[MenuStyles.ItemInner] = style;
			// Only Hot gets the hot button image here; no Pressed variant is set for ItemInner.
			styleH = style.Clone();
			styleH.BackImage = buttonHot;
			style.Disabled = style.Clone();
			style.Disabled.ForeBrush = disabledBrush;
			style.Hot = styleH;
			
			// ItemImageCell
			style = new Style();
			style.Padding = new Thickness(4, 4, 3, 4);
			style.ImageAlignment = ImageAlignment.Stretch;
			style.BackImageAlignment = ImageAlignment.Stretch;
			this[MenuStyles.ItemImageCell] = style;
			styleH = style.Clone();
			styleP = style.Clone();
			// The normal cell image is set after Hot and Pressed are cloned but before Disabled is
			// cloned, so Disabled starts from the normal cell image.
			style.BackImage = imageCellNormal;
			style.Disabled = style.Clone();
			style.Disabled.ForeBrush = disabledBrush;
			style.Hot = styleH;
			style.Pressed = styleP;
			// Image.RotateFlip mirrors the bitmap object itself and returns nothing, so the flip
			// shows wherever that same Image instance is referenced.
			if (_rightToLeft)
			{
				// flip image if border's sized 1x1 (left border != right border)
				style.BackImage.RotateFlip(RotateFlipType.RotateNoneFlipX);
			}

			// ToggleButtonImageCell
			style = new Style();
			style.Padding = new Thickness(4, 4, 3, 4);
			style.ImageAlignment = ImageAlignment.Stretch;
			style.BackImageAlignment = ImageAlignment.Stretch;
			this[MenuStyles.ToggleButtonImageCell] = style;
			styleH = style.Clone();
			styleP = style.Clone();
			// styleD becomes the HotPressed variant, used when the cell is hovered and pressed at
			// once.
			styleD = style.Clone();
			// Each pressed-state image comes from ThemeImages and is mirrored horizontally for
			// right-to-left, like the normal one.
			styleP.BackImage = _themeImages.GetImageCell(ImageSellaRex.PressedImage);
			if (_rightToLeft)
			{
				// flip image if border's sized 1x1 (left border != right border)
				styleP.BackImage.RotateFlip(RotateFlipType.RotateNoneFlipX);
			}
			styleD.BackImage = _themeImages.GetImageCell(ImageSellaRex.PressedHotImage);
			if (_rightToLeft)
			{
				// flip image if border's sized 1x1 (left border != right border)
				styleD.BackImage.RotateFlip(RotateFlipType.RotateNoneFlipX);
			}
			// Disabled is cloned before the normal image is set and then gets only the
			// pressed-disabled image.
			style.Disabled = style.Clone();
			style.BackImage = imageCellNormal;
			if (_rightToLeft)
			{
				// flip image if border's sized 1x1 (left border != right border)
				style.BackImage.RotateFlip(RotateFlipType.RotateNoneFlipX);
			}
			style.Disabled.BackImage = _themeImages.GetImageCell(ImageSellaRex.PressedDisabledImage);
			if (_rightToLeft)
			{
				// flip image if border's sized 1x1 (left border != right border)
				style.Disabled.BackImage.RotateFlip(RotateFlipType.RotateNoneFlipX);
			}
			style.Disabled.ForeBrush = disabledBrush;
			style.Hot = styleH;
			style.Pressed = styleP;
			style.HotPressed = styleD;

			// ToggleButtonNoImageCell
			style = new Style();
			style.Padding = new Thickness(4, 4, 3, 4);
			style.ImageAlignment = ImageAlignment.Stretch;
			style.BackImageAlignment = ImageAlignment.Stretch;
			this[MenuStyles.ToggleButtonNoImageCell] = style;
			styleH = style.Clone();
			styleP = style.Clone();
			styleD = style.Clone();
			// Here the pressed images are chosen by direction-specific ImageSellaRex values
			// instead of being mirrored; only the normal cell image is flipped.
			styleP.BackImage = _themeImages.GetImageCell(_rightToLeft ? ImageSellaRex.RightToLeftPressedImage : ImageSellaRex.LeftToRightPressedImage);
			styleD.BackImage = _themeImages.GetImageCell(_rightToLeft ? ImageSellaRex.RightToLeftPressedHotImage : ImageSellaRex.LeftToRightPressedHotImage);
			style.Disabled = style.Clone();
			style.BackImage = imageCellNormal;
			if (_rightToLeft)
			{
				// flip image if border's sized 1x1 (left border!=right border)
				style.BackImage.RotateFlip(RotateFlipType.RotateNoneFlipX);
			}
			style.Disabled.BackImage = _themeImages.GetImageCell(_rightToLeft ? ImageSellaRex.RightToLeftPressedDisabledImage : ImageSellaRex.LeftToRightPressedDisabledImage);
			style.Disabled.ForeBrush = disabledBrush;
			style.Hot = styleH;
			style.Pressed = styleP;
			style.HotPressed = styleD;

			// ItemTextCell
			style = styleShowHotkey.Clone();
			style.HorizontalAlignment = Alignment.Near;
			style.VerticalAlignment = Alignment.Center;
			style.Padding = new Thickness(8, 0, 8, 0);
			this[MenuStyles.ItemTextCell] = style;
			style.Disabled = style.Clone();
			style.Disabled.ForeBrush = disabledBrush;
			
			// ItemArrowCell
			style = new Style();
			style.HorizontalAlignment = Alignment.Near;
			style.VerticalAlignment = Alignment.Center;
			style.Padding = new Thickness(4, 0, 8, 0);
			this[MenuStyles.ItemArrowCell] = style;
			
			// ArrowElement
			style = new Style();
			this[MenuStyles.ArrowElement] = style;
			style.Disabled = style.Clone();
			// The disabled arrow goes on the clone; the normal submenu arrow is mirrored
			// horizontally for right-to-left.
			style.Disabled.BackImage = _themeImages.GetSubMenuArrow(SubMenuArrowState.Disabled);
			style.BackImage = _themeImages.GetSubMenuArrow(SubMenuArrowState.Normal);
			if (_rightToLeft)
			{
				// flip image if border's sized 1x1 (left border!=right border)
				style.BackImage.RotateFlip(RotateFlipType.RotateNoneFlipX);
			}
			
			// Separator
			style = new Style();
			// The separator image is mirrored too, so its layout follows the reading direction.
			style.BackImage = _themeImages.GetMenuSeparator();
			if (_rightToLeft)
			{
				// flip image if border's sized 1x1 (left border!=right border)
				style.BackImage.RotateFlip(RotateFlipType.RotateNoneFlipX);
			}
			this[MenuStyles.ItemSeparator] = style;

			// Pane
			style = new Style();
			style.HorizontalAlignment = Alignment.Stretch;
			this[MenuStyles.Pane] = style;

			// Setup Dictionaries
			// core
			string[] enumNames = Enum.GetNames(typeof(CoreStyles));
			// Registers each style under "Core_" plus the enum member name, e.g.
			// CoreStyles.InnerText becomes Core_InnerText. Enum.GetNames returns names in value
			// order, so index i and name i refer to the same member. A slot left null would throw
			// here.
			for (int i = 0; i < _coreStyles.Length; i++)
			{
				style = _coreStyles[i];
				style.Name = "Core_" + enumNames[i];
				this.Add(style);
			}

			// combobox
			enumNames = Enum.GetNames(typeof(DropDownStyles));
			// The prefix here is "ComboBox_" rather than the enum's own name, and ReadCustomData
			// looks for exactly this prefix.
			for (int i = 0; i < _textStyles.Length; i++)
			{
				style = _textStyles[i];
				style.Name = "ComboBox_" + enumNames[i];
				this.Add(style);
			}

			// menu
			enumNames = Enum.GetNames(typeof(MenuStyles));
			// The "Menu_" names must match the ones ReadCustomData builds, or loaded menu styles
			// are not picked up.
			for (int i = 0; i < _menuStyles.Length; i++)
			{
				style = _menuStyles[i];
				style.Name = "Menu_" + enumNames[i];
				this.Add(style);
			}
			#endregion
		}

		/// <summary>
		/// Returns the BackImage of the DropDownArrow style itself, i.e. the normal arrow, for
		/// every state passed in.
		/// </summary>
		internal Image this[DropDownArrowState state]
		{
			get
			{
				return this[MenuStyles.DropDownArrow].BackImage;
			}
		}

		internal bool RightToLeft
		{
			get { return _rightToLeft; }
		}

		internal VisualStyle VisualStyle
		{
			get { return _visualStyle; }
		}

		/// <summary>
		/// Every visual style except System counts as an Office style.
		/// </summary>
		internal bool IsOfficeStyle
		{
			get { return _visualStyle != VisualStyle.System; }
		}

		internal bool IsOffice2010
		{
			get
			{
				return _visualStyle == VisualStyle.Office2010Black ||
					_visualStyle == VisualStyle.Office2010Blue ||
					_visualStyle == VisualStyle.Office2010Silver;
			}
		}

		/// <summary>
		/// The setter replaces only the array slot, not the entry in the named base collection, so
		/// after construction the two can point at different styles.
		/// </summary>
		internal Style this[CoreStyles styleElement]
		{
			get
			{
				return _coreStyles[(int)styleElement];
			}
			set
			{
				_coreStyles[(int)styleElement] = value;
			}
		}

		internal Style this[DropDownStyles styleElement]
		{
			get
			{
				return _textStyles[(int)styleElement];
			}
			set
			{
				_textStyles[(int)styleElement] = value;
			}
		}

		internal Style this[MenuStyles styleElement]
		{
			get
			{
				return _menuStyles[(int)styleElement];
			}
			set
			{
				_menuStyles[(int)styleElement] = value;
			}
		}

		/// <summary>
		/// Comes from ThemeImages in the constructor, is replaced by ReadCustomData when saved data
		/// contains one, and is written by WriteCustomData.
		/// </summary>
		internal Image MenuPopupBackground
		{
			get { return _menuPopupBackground; }
			set { _menuPopupBackground = value; }
		}

		/// <summary>
		/// Allocates one slot per InputThemeBrush name and sets DefaultInner, DefaultOuter,
		/// Disabled and InputSeparator for the current visual style; each case returns at once.
		/// </summary>
		private void InitThemeBrushes()
		{
			string[] names = Enum.GetNames(typeof(InputThemeBrush));
			_themeBrushes = new Brush[names.Length];
			
			switch (_visualStyle)
			{
				case VisualStyle.Office2007Black:
					SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(70, 70, 70)));
					SetBrush(InputThemeBrush.DefaultOuter, Brushes.White);
					SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(167, 167, 167)));
					SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(197, 197, 197)));
					return;
				case VisualStyle.Office2007Blue:
					SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(21, 66, 139)));
					// DefaultOuter reuses the DefaultInner brush object, so DefaultInner must be
					// set first, or GetBrush would hand back null here.
					SetBrush(InputThemeBrush.DefaultOuter, this.GetBrush(InputThemeBrush.DefaultInner));
					SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(167, 167, 167)));
					SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(119, 147, 185)));
					return;
				case VisualStyle.Office2007Silver:
					SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(76, 83, 92)));
					SetBrush(InputThemeBrush.DefaultOuter, this.GetBrush(InputThemeBrush.DefaultInner));
					SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(167, 167, 167)));
					SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(235, 235, 235)));
					return;
				
				case VisualStyle.Office2010Black:
					SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(30, 30, 30)));
					SetBrush(InputThemeBrush.DefaultOuter, new SolidBrush(Color.FromArgb(226, 226, 226)));
					SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(94, 94, 94)));
					SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(82, 82, 82)));
					return;
				case VisualStyle.Office2010Blue:
					SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(30, 57, 91)));
					SetBrush(InputThemeBrush.DefaultOuter, this.GetBrush(InputThemeBrush.DefaultInner));
					SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(135, 146, 159)));
					SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(145, 166, 194)));
					return;
				case VisualStyle.Office2010Silver:
					SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(59, 59, 59)));
					SetBrush(InputThemeBrush.DefaultOuter, this.GetBrush(InputThemeBrush.DefaultInner));
					SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(152, 152, 152)));
					SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(191, 195, 199)));
					return;

				default:
					// The System branch takes the current system colors as plain ARGB values, so a
					// later change to system colors does not reach a theme that already exists.
					SetBrush(InputThemeBrush.DefaultOuter, new SolidBrush(Color.FromArgb(SystemColors.ControlText.ToArgb())));
					SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(SystemColors.GrayText.ToArgb())));
					SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(160, 160, 180)));
					int argb = SystemColors.Window.ToArgb();
					
					// Example: a standard white window (ARGB FFFFFFFF) makes inner text share the
					// ControlText brush. Any other window color becomes PopupBackColor, and inner
					// text is drawn black.
					if (argb == Color.White.ToArgb())
					{
						SetBrush(InputThemeBrush.DefaultInner, GetBrush(InputThemeBrush.DefaultOuter));
					}
					else
					{
						PopupBackColor = Color.FromArgb(argb);
						SetBrush(InputThemeBrush.DefaultInner, Brushes.Black);
					}
					return;
			}
		}

		/// <summary>
		/// Returns null for any slot that InitThemeBrushes did not set.
		/// </summary>
		internal Brush GetBrush(InputThemeBrush themeBrush)
		{
			return _themeBrushes[(int)themeBrush];
		}

		private void SetBrush(InputThemeBrush themeBrush, Brush brush)
		{
			_themeBrushes[(int)themeBrush] = brush;
		}

		protected override string ComponentType
		{
			get
			{
				return "C1SplitButton";
			}
		}

		/// <summary>
		/// Writes a MiscImages element holding the popup background through the base SaveImage.
		/// </summary>
		protected override void WriteCustomData(XmlWriter writer)
		{
			writer.WriteStartElement("MiscImages");
			this.SaveImage(writer, "MenuPopupBackground", this.MenuPopupBackground);
			writer.WriteEndElement();
		}
		
		protected override void ReadCustomData(XmlNode node)
		{
			// If MiscImages is missing, the background set by the constructor stays in place.
			XmlNode miscNode = node.SelectSingleNode("MiscImages");
			if (miscNode != null)
			{
				ReadImage(miscNode, "MenuPopupBackground", ref _menuPopupBackground);
			}

			// Setup Dictionaries
			// core
			string[] enumNames = Enum.GetNames(typeof(CoreStyles));
			// Points the typed arrays at the styles the base collection now holds under the names
			// the constructor registered; names that are not found keep the constructor's style.
			for (int i = 0; i < enumNames.Length; i++)
			{
				string name = "Core_" + enumNames[i];
				if (this.Contains(name))
				{
					_coreStyles[i] = this[name];
				}
			}

			// combobox
			enumNames = Enum.GetNames(typeof(DropDownStyles));
			for (int i = 0; i < enumNames.Length; i++)
			{
				string name = "ComboBox_" + enumNames[i];
				if (this.Contains(name))
				{
					_textStyles[i] = this[name];
				}
			}

			// menu
			enumNames = Enum.GetNames(typeof(MenuStyles));
			for (int i = 0; i < enumNames.Length; i++)
			{
				string name = "Menu_" + enumNames[i];
				if (this.Contains(name))
				{
					_menuStyles[i] = this[name];
				}
			}
		}

		/// <summary>
		/// Replaces the image only when the named child node exists; otherwise the ref argument
		/// keeps its current value.
		/// </summary>
		private void ReadImage(XmlNode node, string name, ref Image image)
		{
			node = node.SelectSingleNode(name);
			if (node != null)
			{
				image = LoadImage(node);
			}
		}
	}
}
