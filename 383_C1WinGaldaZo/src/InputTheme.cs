/*
 * Builds the styles, brushes and images that the input and drop-down menu controls draw with, for
 * one VisualStyle and one reading direction. The constructor first fills a brush table, taken from
 * the VisualStyle for the Office styles or from the supplied DropDownItemStyle otherwise. It then
 * creates one Style per member of CoreStyles, DropDownStyles and MenuStyles, adding Hot, Pressed,
 * HotPressed or Disabled variants where a part needs them, and finally names and registers every
 * style with the base Theme. Controls read styles through the three enum indexers and brushes
 * through GetBrush, all of which index arrays by the enum's integer value. ReadCustomData maps
 * named styles back into those arrays after XML data is read, and Dispose releases the ImageWorker
 * that tints the arrow images.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using C1.Framework;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Holds three Style arrays, one per style enum, plus a Brush array keyed by InputThemeBrush.
    /// Each array has exactly one slot per enum name, so every enum used as an index must run from
    /// 0 upward without gaps, or the indexers throw IndexOutOfRangeException.
    /// </summary>
    internal class InputTheme : C1.Framework.Theme, IDisposable
    {
        /// <summary>
        /// One slot per VisualStyle name for each reading direction, sized by the static
        /// constructor.
        /// </summary>
        private static InputTheme[] _themes;
        private static InputTheme[] _rtlThemes;

        internal static readonly Color BorderDefaultColor = Color.FromArgb(139, 139, 139);
        internal static readonly Color ErrorFrameDefaultColor = Color.Red;

        static InputTheme()
        {
            string[] s = Enum.GetNames(typeof(VisualStyle));
            _themes = new InputTheme[s.Length];
            _rtlThemes = new InputTheme[s.Length];
        }

        #region GetTheme
        /// <summary>
        /// Constructs a new theme on every call and caches nothing, so each result carries its own
        /// styles, brushes and ImageWorker, and the caller is responsible for disposing it.
        /// </summary>
        public static InputTheme GetTheme(VisualStyle visualStyle, bool RightToLeft, DropDownItemStyle itemStyle)
        {
            return new InputTheme(visualStyle, RightToLeft, itemStyle);
        }
        #endregion GetTheme


        private bool _rightToLeft;
        private VisualStyle _style;
        /// <summary>
        /// Per-style image source from ThemeImages.GetInstance; the constructor also keeps it in
        /// the local tm for the toggle, cell, arrow and separator images.
        /// </summary>
        private ThemeImages _themeImages;

        // Theme Colors/Dimensions
        internal Color PopupBackColor = Color.White;
        internal Padding PopupPadding;
        internal Color SubmenuImageBarBackColor = Color.Empty;
        internal Color SubmenuImageBarSeparatorColor = Color.Empty;
        internal int SubmenuImageBarWidth = -1;
        internal Padding SubmenuPadding;
        internal Color SubmenuBorderColor = Color.Empty;
        /// <summary>
        /// Starts true; the constructor turns it off for the System style only.
        /// </summary>
        internal bool RoundedCorners { get; set; } = true;

        // Theme Associated Elements
        private Style[] _coreStyles;
        /// <summary>
        /// Slots for DropDownStyles, reached through the matching indexer; the constructor fills
        /// each slot and ReadCustomData may later replace it with the base theme's style of the
        /// same name.
        /// </summary>
        private Style[] _comboBoxStyles;
        private Style[] _menuStyles;
        /// <summary>
        /// One Brush per InputThemeBrush value, filled by LoadThemeBrushes. Some slots share a
        /// single instance, and Highlight is null for every Office style.
        /// </summary>
        private Brush[] _brushes;
        /// <summary>
        /// The only image that WriteCustomData writes and ReadCustomData reads back.
        /// </summary>
        private Image _menuPopupBackground;
        /// <summary>
        /// Lazy caches behind the ArrowUp and ArrowDown properties, loaded from resources on first
        /// read.
        /// </summary>
        private Image _arrowUp;
        private Image _arrowDown;

        /// <summary>
        /// Order matters here: ImageWorker and _style must be set before anything below uses them,
        /// and LoadThemeBrushes must run before the first GetBrush call, because it creates the
        /// brush array. The DropDownItemStyle is used only inside LoadThemeBrushes.
        /// </summary>
        public InputTheme(VisualStyle visualStyle, bool RightToLeft, DropDownItemStyle style)
            : base(visualStyle.ToString())
        {
            // Created first because the arrow styles further down tint their images through it.
            this.ImageWorker = new ImageWorkerService();
            _rightToLeft = RightToLeft;
            // Must be set before the VisualStyle check below and before LoadThemeBrushes switches
            // on it.
            _style = visualStyle;
            ThemeImages tm = ThemeImages.GetInstance(visualStyle);

            _themeImages = tm;
            
            const string NAME_PREFIX = "";

            // Each array gets one slot per enum name; the naming loops at the end of the
            // constructor require every slot to have been assigned by then.
            string[] coreStyleNames = Enum.GetNames(typeof(CoreStyles));
            _coreStyles = new Style[coreStyleNames.Length];
            string[] comboBoxStyleNames = Enum.GetNames(typeof(DropDownStyles));
            _comboBoxStyles = new Style[comboBoxStyleNames.Length];
            string[] menuStyleNames = Enum.GetNames(typeof(MenuStyles));
            _menuStyles = new Style[menuStyleNames.Length];

            // System turns rounded corners off; every other value keeps the default of true.
            if (this.VisualStyle == C1.Win.GaldaZo.VisualStyle.System)
                this.RoundedCorners = false;
            // Must come before the GetBrush calls below, since it allocates and fills _brushes.
            LoadThemeBrushes(style);
            _menuPopupBackground = tm.GetMenuPopupBackground();
            Style defaultStyle, style1, style2, style3;

            // Get needed media
            Brush innerColor = this.GetBrush(InputThemeBrush.DefaultInner);
            Brush outerColor = this.GetBrush(InputThemeBrush.DefaultOuter);
            Brush disabledColor = this.GetBrush(InputThemeBrush.Disabled);
            Brush highlightColor = this.GetBrush(InputThemeBrush.Highlight);
            Brush highlightTextColor = this.GetBrush(InputThemeBrush.HighlightText);

            // The toggle images stay null for System, so the state variants built below get no
            // back image there. The highlight brushes, which are non-null only for System, carry
            // the hot look instead.
            Image toggleUpImage = null, toggleDisabledImage = null, toggleHotImage = null, toggleDownImage = null;
            if (visualStyle != C1.Win.GaldaZo.VisualStyle.System)
            {
                toggleUpImage = tm.GetToggleButton(ToggleButtonState.Normal);
                toggleDisabledImage = tm.GetToggleButton(ToggleButtonState.Disabled);
                toggleHotImage = tm.GetToggleButton(ToggleButtonState.Hot);
                toggleDownImage = tm.GetToggleButton(ToggleButtonState.Pressed);
            }
            // Fetched with false for the direction flag and shared by the ItemImageCell and
            // ToggleButtonImageCell styles.
            Image normalImageCell = tm.GetImageCell(ImageSellaRex.Normal, false);
            Image submenuArrow = tm.GetSubMenuArrow(SubMenuArrowState.Normal);
            Image ddNormalArrow = tm.GetDropDownArrow(DropDownArrowState.Normal);
            Image ddDisArrow = tm.GetDropDownArrow(DropDownArrowState.Disabled);
            Image ddDownArrow = tm.GetDropDownArrow(DropDownArrowState.HotPressed);

            // Get base style
            Style baseStyle = new Style();
            // Base for the text-bearing styles: it shows the hotkey prefix, so a character after
            // an ampersand is underlined, and turns wrapping off. It is only cloned, never
            // registered itself.
            baseStyle.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
            baseStyle.WordWrap = false;

            // ButtonImageCell
            defaultStyle = new Style();
            // An empty Style still fills the slot, so the naming loop at the end finds no null
            // entry.
            this[CoreStyles.ButtonImageCell] = defaultStyle;

            // ButtonInner
            defaultStyle = baseStyle.Clone();
            defaultStyle.HorizontalAlignment = Alignment.Center;
            defaultStyle.VerticalAlignment = Alignment.Center;
            defaultStyle.Padding = new Thickness(4, 4);
            defaultStyle.ChildSpacing = new Size(4, 4);
            this[CoreStyles.ButtonInner] = defaultStyle;

            // Hot and Pressed are cloned here, before the disabled variant and the normal toggle
            // image are attached. Each then receives only its own image and brushes.
            style1 = defaultStyle.Clone();
            style2 = defaultStyle.Clone();
            // The disabled variant is cloned before BackImage is set and is then given its own
            // disabled toggle image and grey fore brush.
            defaultStyle.Disabled = defaultStyle.Clone();
            defaultStyle.BackImage = toggleUpImage;
            defaultStyle.Disabled.ForeBrush = disabledColor;
            defaultStyle.Disabled.BackImage = toggleDisabledImage;
            style1.BackImage = toggleHotImage;
            // highlightColor is null for every Office style, so only System paints a hot back fill
            // here.
            style1.BackBrush = highlightColor;
            style1.ForeBrush = highlightTextColor;
            style2.BackImage = toggleDownImage;
            defaultStyle.Hot = style1;
            defaultStyle.Pressed = style2;

            // ButtonTextCell
            defaultStyle = new Style();
            defaultStyle.Padding = new Thickness(0, 0, 0, 1);

            defaultStyle.Hot = defaultStyle.Clone();
            defaultStyle.Hot.ForeBrush = highlightTextColor;
            this[CoreStyles.ButtonTextCell] = defaultStyle;

            // ImageElement
            defaultStyle = new Style();
            this[CoreStyles.ImageElement] = defaultStyle;

            // InnerText
            defaultStyle = baseStyle.Clone();
            defaultStyle.ForeBrush = innerColor;
            defaultStyle.FontPadding = true;
            // Registered before Hot and Disabled are attached. The slot holds this same object, so
            // the assignments that follow still reach the stored style.
            this[CoreStyles.InnerText] = defaultStyle;

            defaultStyle.Hot = defaultStyle.Clone();
            defaultStyle.Hot.ForeBrush = highlightTextColor;

            defaultStyle.Disabled = defaultStyle.Clone();
            defaultStyle.Disabled.ForeBrush = disabledColor;

            // InputSeparator
            defaultStyle = new Style();
            // The separator brush differs per visual style; for System it is
            // SystemColors.ControlDark.
            defaultStyle.BackBrush = this.GetBrush(InputThemeBrush.InputSeparator);
            this[CoreStyles.InputSeparator] = defaultStyle;

            // OuterElement
            defaultStyle = new Style();
            defaultStyle.HorizontalAlignment = Alignment.Far;
            defaultStyle.VerticalAlignment = Alignment.Far;
            this[CoreStyles.OuterElement] = defaultStyle;

            // CenterAlignedElement
            defaultStyle = new Style();
            defaultStyle.HorizontalAlignment = Alignment.Far;
            defaultStyle.VerticalAlignment = Alignment.Center;
            this[CoreStyles.CenterAlignedElement] = defaultStyle;

            // OuterText
            defaultStyle = baseStyle.Clone();
            // Outer text uses DefaultOuter, which is the same brush instance as DefaultInner in
            // four of the six Office cases.
            defaultStyle.ForeBrush = outerColor;

            defaultStyle.Hot = defaultStyle.Clone();
            defaultStyle.Hot.ForeBrush = highlightTextColor;

            this[CoreStyles.OuterText] = defaultStyle;

            // DropDownCell
            defaultStyle = new Style();
            defaultStyle.HorizontalAlignment = Alignment.Near;
            defaultStyle.VerticalAlignment = Alignment.Center;
            defaultStyle.Padding = new Thickness(4, 0, 0, 0);
            // Each DropDownStyles member needs an assignment like this one, or the naming loop at
            // the end meets a null slot.
            this[DropDownStyles.DropDownCell] = defaultStyle;

            // ImageCell
            defaultStyle = new Style();
            defaultStyle.VerticalAlignment = Alignment.Center;
            defaultStyle.Padding = new Thickness(3, 0, 1, 0);

            // ImageCell gets no state variants; only its alignment and padding are set.
            this[MenuStyles.ImageCell] = defaultStyle;

            // TextCell
            defaultStyle = baseStyle.Clone();
            defaultStyle.VerticalAlignment = Alignment.Center;
            defaultStyle.Padding = new Thickness(3, 0, 1, 1);

            defaultStyle.Hot = defaultStyle.Clone();
            defaultStyle.Hot.ForeBrush = highlightTextColor;

            defaultStyle.Disabled = defaultStyle.Clone();
            defaultStyle.Disabled.ForeBrush = disabledColor;

            this[MenuStyles.TextCell] = defaultStyle;

            // ArrowUp
            defaultStyle = new Style();
            // Registered first and configured afterwards; because the slot shares the reference,
            // the stored style stays current.
            this[MenuStyles.ArrowUp] = defaultStyle;

            defaultStyle.HorizontalAlignment = Alignment.Center;
            defaultStyle.VerticalAlignment = Alignment.Center;
            defaultStyle.Padding = new Thickness(2);
            defaultStyle.BackBrush = this.GetBrush(InputThemeBrush.ArrowBackground);
            defaultStyle.BackImageAlignment = ImageAlignment.RightCenter;
            defaultStyle.BackImageScaling = ImageScaling.Clip;
            // style1 is cloned before Disabled, ForeBrush and BackImage are set, and it becomes
            // both the Hot and the Pressed variant.
            style1 = defaultStyle.Clone();

            defaultStyle.Disabled = defaultStyle.Clone();
            defaultStyle.Disabled.ForeBrush = this.GetBrush(InputThemeBrush.Disabled);
            // Reading the ArrowUp property here loads and caches the resource image on first use.
            // The copy is tinted with the disabled style's ForeColor, which is read right after
            // its ForeBrush is set.
            defaultStyle.Disabled.BackImage = this.ImageWorker.GetColoredImage(
                ArrowUp,
                defaultStyle.Disabled.ForeColor);

            defaultStyle.ForeBrush = this.GetBrush(InputThemeBrush.Arrow);
            // The normal arrow is tinted from the Arrow brush; in every Office case that brush is
            // the same instance as DefaultInner.
            defaultStyle.BackImage = this.ImageWorker.GetColoredImage(ArrowUp, defaultStyle.ForeColor);

            style1.ForeBrush = this.GetBrush(InputThemeBrush.Arrow);
            style1.BackImage = this.ImageWorker.GetColoredImage(ArrowUp, style1.ForeColor);

            defaultStyle.Hot = style1;
            // Hot and Pressed point at one object, so a later change to either affects both.
            defaultStyle.Pressed = style1;

            // ArrowDown
            defaultStyle = new Style();
            // Built the same way as ArrowUp, but with the ArrowDown resource image.
            this[MenuStyles.ArrowDown] = defaultStyle;

            defaultStyle.HorizontalAlignment = Alignment.Center;
            defaultStyle.VerticalAlignment = Alignment.Center;
            defaultStyle.Padding = new Thickness(2);
            defaultStyle.BackBrush = this.GetBrush(InputThemeBrush.ArrowBackground);
            defaultStyle.BackImageAlignment = ImageAlignment.RightCenter;
            defaultStyle.BackImageScaling = ImageScaling.Clip;
            style1 = defaultStyle.Clone();

            defaultStyle.Disabled = defaultStyle.Clone();
            defaultStyle.Disabled.ForeBrush = this.GetBrush(InputThemeBrush.Disabled);
            defaultStyle.Disabled.BackImage = this.ImageWorker.GetColoredImage(
                ArrowDown,
                defaultStyle.Disabled.ForeColor);

            defaultStyle.ForeBrush = this.GetBrush(InputThemeBrush.Arrow);
            defaultStyle.BackImage = this.ImageWorker.GetColoredImage(ArrowDown, defaultStyle.ForeColor);

            style1.ForeBrush = this.GetBrush(InputThemeBrush.Arrow);
            style1.BackImage = this.ImageWorker.GetColoredImage(ArrowDown, style1.ForeColor);

            defaultStyle.Hot = style1;
            defaultStyle.Pressed = style1;

            // DropDownArrow
            defaultStyle = new Style();
            defaultStyle.ForeBrush = this.GetBrush(InputThemeBrush.Arrow);
            this[MenuStyles.DropDownArrow] = defaultStyle;

            // style1 gets the hot-pressed drop-down arrow and serves as both Hot and Pressed.
            // Disabled keeps the Arrow fore brush and swaps in the disabled arrow image.
            style1 = defaultStyle.Clone();

            defaultStyle.Disabled = defaultStyle.Clone();
            defaultStyle.Disabled.BackImage = ddDisArrow;

            defaultStyle.BackImage = ddNormalArrow;
            style1.BackImage = ddDownArrow;

            defaultStyle.Hot = style1;
            defaultStyle.Pressed = style1;

            // DropDownElement
            defaultStyle = new Style();
            defaultStyle.HorizontalAlignment = Alignment.Far;
            defaultStyle.VerticalAlignment = Alignment.Far;
            this[MenuStyles.DropDownElement] = defaultStyle;

            // Uses the same three-state toggle scheme as ButtonInner: Hot gets the highlight
            // brushes and hot toggle image, Pressed gets the pressed toggle image, and Disabled
            // gets the disabled toggle image.
            style1 = defaultStyle.Clone();
            style1.BackBrush = highlightColor;
            style1.ForeBrush = highlightTextColor;
            style1.BackImage = toggleHotImage;

            style2 = defaultStyle.Clone();
            style2.BackImage = toggleDownImage;

            defaultStyle.Disabled = defaultStyle.Clone();
            defaultStyle.Disabled.BackImage = toggleDisabledImage;
            defaultStyle.BackImage = toggleUpImage;

            defaultStyle.Hot = style1;
            defaultStyle.Pressed = style2;

            // DockPanel
            defaultStyle = new Style();
            // DockPanel sets no state variants, only layout values.
            defaultStyle.VerticalAlignment = Alignment.Far;
            defaultStyle.Padding = new Thickness(1, 4, 0, 4);
            defaultStyle.ChildSpacing = new Size(0, 0);
            this[MenuStyles.DockPanel] = defaultStyle;

            // ItemInner
            defaultStyle = baseStyle.Clone();
            defaultStyle.HorizontalAlignment = Alignment.Far;
            defaultStyle.VerticalAlignment = Alignment.Far;
            this[MenuStyles.ItemInner] = defaultStyle;

            // The Hot variant takes the highlight brushes and hot toggle image; Disabled changes
            // only the fore brush.
            style1 = defaultStyle.Clone();
            style1.BackBrush = highlightColor;
            style1.ForeBrush = highlightTextColor;
            style1.BackImage = toggleHotImage;

            defaultStyle.Disabled = defaultStyle.Clone();
            defaultStyle.Disabled.ForeBrush = disabledColor;

            defaultStyle.Hot = style1;

            // ItemImageCell
            defaultStyle = new Style();
            defaultStyle.Padding = new Thickness(4, 4, 3, 4);
            defaultStyle.ImageAlignment = ImageAlignment.RightCenter;
            defaultStyle.BackImageAlignment = ImageAlignment.RightCenter;
            this[MenuStyles.ItemImageCell] = defaultStyle;

            // Hot and Pressed are cloned before normalImageCell is assigned, while Disabled is
            // cloned after it. As a result, the normal and disabled states carry that image.
            style1 = defaultStyle.Clone();
            style2 = defaultStyle.Clone();

            defaultStyle.BackImage = normalImageCell;

            defaultStyle.Disabled = defaultStyle.Clone();
            defaultStyle.Disabled.ForeBrush = this.GetBrush(InputThemeBrush.Disabled);

            defaultStyle.Hot = style1;
            defaultStyle.Pressed = style2;

            // ToggleButtonImageCell
            defaultStyle = new Style();
            defaultStyle.Padding = new Thickness(4, 4, 3, 4);
            defaultStyle.ImageAlignment = ImageAlignment.RightCenter;
            defaultStyle.BackImageAlignment = ImageAlignment.RightCenter;
            this[MenuStyles.ToggleButtonImageCell] = defaultStyle;

            // Button image cell down
            style1 = defaultStyle.Clone();
            style2 = defaultStyle.Clone();
            style3 = defaultStyle.Clone();
            // Pressed and HotPressed take image cells fetched with false for the direction flag.
            // HotPressed also gets a Thickness(0, 0, 1, 0) border in transparent colour.
            style2.BackImage = tm.GetImageCell(ImageSellaRex.PressedImage, false);
            style3.BackImage = tm.GetImageCell(ImageSellaRex.PressedHotImage, false);
            style3.Border = new Thickness(0, 0, 1, 0);
            style3.BorderColor = Color.Transparent;

            // Disabled is cloned before the normal back image is set and then receives the
            // pressed-disabled cell image.
            defaultStyle.Disabled = defaultStyle.Clone();
            defaultStyle.BackImage = normalImageCell;
            defaultStyle.Disabled.BackImage = tm.GetImageCell(ImageSellaRex.PressedDisabledImage, false);
            defaultStyle.Disabled.ForeBrush = this.GetBrush(InputThemeBrush.Disabled);

            defaultStyle.Hot = style1;
            defaultStyle.Pressed = style2;
            defaultStyle.HotPressed = style3;

            //ToggleButtonNoImageCell
            defaultStyle = new Style();
            defaultStyle.Padding = new Thickness(4, 4, 3, 4);
            defaultStyle.ImageAlignment = ImageAlignment.RightCenter;
            defaultStyle.BackImageAlignment = ImageAlignment.RightCenter;
            this[MenuStyles.ToggleButtonNoImageCell] = defaultStyle;

            // Button image cell down
            style1 = defaultStyle.Clone();
            style2 = defaultStyle.Clone();
            style3 = defaultStyle.Clone();
            // Unlike the image-cell variant above, these lookups pass the theme's RightToLeft flag
            // to GetImageCell instead of false.
            style2.BackImage = tm.GetImageCell(ImageSellaRex.PressedNoImage, _rightToLeft);
            style3.BackImage = tm.GetImageCell(ImageSellaRex.PressedHotNoImage, _rightToLeft);
            style3.Border = new Thickness(0, 0, 1, 0);
            style3.BorderColor = Color.Transparent;

            defaultStyle.Disabled = defaultStyle.Clone();
            defaultStyle.BackImage = tm.GetImageCell(ImageSellaRex.Normal, _rightToLeft);
            defaultStyle.Disabled.BackImage = tm.GetImageCell(ImageSellaRex.PressedDisabledNoImage, _rightToLeft);
            defaultStyle.Disabled.ForeBrush = this.GetBrush(InputThemeBrush.Disabled);

            defaultStyle.Hot = style1;
            defaultStyle.Pressed = style2;
            defaultStyle.HotPressed = style3;

            // ItemTextCell
            defaultStyle = baseStyle.Clone();
            defaultStyle.HorizontalAlignment = Alignment.Near;
            defaultStyle.VerticalAlignment = Alignment.Center;
            // Item text is near-aligned and vertically centred with horizontal padding on both
            // sides; Hot and Disabled are attached after registration through the shared
            // reference.
            defaultStyle.Padding = new Thickness(8, 0, 8, 0);
            this[MenuStyles.ItemTextCell] = defaultStyle;

            defaultStyle.Hot = defaultStyle.Clone();
            defaultStyle.Hot.ForeBrush = highlightTextColor;

            defaultStyle.Disabled = defaultStyle.Clone();
            defaultStyle.Disabled.ForeBrush = disabledColor;

            // ItemArrowCell
            defaultStyle = new Style();
            defaultStyle.HorizontalAlignment = Alignment.Near;
            defaultStyle.VerticalAlignment = Alignment.Center;
            defaultStyle.Padding = new Thickness(4, 0, 8, 0);
            // The arrow cell gets layout only; its arrow image comes from the ArrowElement style
            // below.
            this[MenuStyles.ItemArrowCell] = defaultStyle;

            // ArrowElement
            defaultStyle = new Style();
            // Both the normal and disabled submenu arrows are tinted copies of submenuArrow,
            // coloured from the Arrow and Disabled brushes respectively; no Hot variant is set.
            this[MenuStyles.ArrowElement] = defaultStyle;

            defaultStyle.Disabled = defaultStyle.Clone();
            defaultStyle.Disabled.ForeBrush = this.GetBrush(InputThemeBrush.Disabled);
            defaultStyle.Disabled.BackImage = this.ImageWorker.GetColoredImage(
                submenuArrow,
                defaultStyle.Disabled.ForeColor);

            defaultStyle.ForeBrush = this.GetBrush(InputThemeBrush.Arrow);
            defaultStyle.BackImage = this.ImageWorker.GetColoredImage(submenuArrow, defaultStyle.ForeColor);

            // ItemSeparator
            defaultStyle = new Style();
            // The separator image comes straight from this style's ThemeImages.
            defaultStyle.BackImage = tm.GetMenuSeparator();
            this[MenuStyles.ItemSeparator] = defaultStyle;

            // Pane
            defaultStyle = new Style();
            defaultStyle.HorizontalAlignment = Alignment.Far;
            this[MenuStyles.Pane] = defaultStyle;

            // Listing Styles
            for (int i = 0; i < _coreStyles.Length; i++)
            {
                // Every slot must be assigned by now, since a null slot would throw
                // NullReferenceException when its Name is set. The name pairs the group tag with
                // the enum name at the same index; for example, the style stored through
                // this[CoreStyles.InnerText] receives a name ending in Core_InnerText.
                defaultStyle = _coreStyles[i];
                defaultStyle.Name = NAME_PREFIX + "Core_" + coreStyleNames[i];
                this.Add(defaultStyle);
            }
            for (int i = 0; i < _comboBoxStyles.Length; i++)
            {
                defaultStyle = _comboBoxStyles[i];
                // The same naming scheme, under the ComboBox_ tag, for the DropDownStyles slots.
                defaultStyle.Name = NAME_PREFIX + "ComboBox_" + comboBoxStyleNames[i];
                this.Add(defaultStyle);
            }
            for (int i = 0; i < _menuStyles.Length; i++)
            {
                defaultStyle = _menuStyles[i];
                // The same naming scheme, under the Menu_ tag, for the MenuStyles slots.
                defaultStyle.Name = NAME_PREFIX + "Menu_" + menuStyleNames[i];
                this.Add(defaultStyle);
            }
        }

        /// <summary>
        /// Returns the BackImage of the DropDownArrow menu style, which is ddNormalArrow unless
        /// that style has been replaced through the indexer or by ReadCustomData.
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
            get
            {
                return _rightToLeft;
            }
        }
        internal VisualStyle VisualStyle
        {
            get
            {
                return _style;
            }
        }
        /// <summary>
        /// True for every VisualStyle value other than System.
        /// </summary>
        internal bool IsOfficeStyle
        {
            get { return _style != VisualStyle.System; }
        }
        /// <summary>
        /// True only for the three Office 2010 variants.
        /// </summary>
        internal bool IsOffice2010
        {
            get 
            { 
                return _style == VisualStyle.Office2010Black ||
                    _style == VisualStyle.Office2010Blue ||
                    _style == VisualStyle.Office2010Silver; 
            }
        }
        /// <summary>
        /// Indexes by the enum's integer value, so a value outside 0 to count minus 1 throws
        /// IndexOutOfRangeException. The setter only replaces the array slot; it neither renames
        /// the style nor registers it with the base theme.
        /// </summary>
        internal Style this[CoreStyles styleElement]
        {
            get { return _coreStyles[(int)styleElement]; }
            set { _coreStyles[(int)styleElement] = value; }
        }
        internal Style this[DropDownStyles styleElement]
        {
            get { return _comboBoxStyles[(int)styleElement]; }
            set { _comboBoxStyles[(int)styleElement] = value; }
        }
        internal Style this[MenuStyles styleElement]
        {
            get { return _menuStyles[(int)styleElement]; }
            set { _menuStyles[(int)styleElement] = value; }
        }

        /// <summary>
        /// Can be overwritten directly or by ReadCustomData when the loaded data holds a
        /// MenuPopupBackground element.
        /// </summary>
        internal Image MenuPopupBackground
        {
            get { return _menuPopupBackground; }
            set { _menuPopupBackground = value; }
        }
        /// <summary>
        /// Loaded from the resource named after MenuStyles.ArrowUp plus ".png" on first read and
        /// cached in _arrowUp. If the loader returns null, the next read tries again.
        /// </summary>
        internal Image ArrowUp
        {
            get
            {
                if (_arrowUp == null)
                {
                    _arrowUp = ImageWorkerService.GetImageFromResource(MenuStyles.ArrowUp.ToString() + ".png");
                }
                return _arrowUp;
            }
        }
        /// <summary>
        /// Same lazy load as ArrowUp, using the ArrowDown resource name.
        /// </summary>
        internal Image ArrowDown
        {
            get
            {
                if (_arrowDown == null)
                {
                    _arrowDown = ImageWorkerService.GetImageFromResource(MenuStyles.ArrowDown.ToString() + ".png");
                }
                return _arrowDown;
            }
        }
        /// <summary>
        /// Tints the arrow images during construction and is released by Dispose.
        /// </summary>
        internal ImageWorkerService ImageWorker { get; private set; }
        /// <summary>
        /// These static colours are read from SystemColors on every access, so they follow the
        /// current Windows colour settings rather than any theme brush.
        /// </summary>
        internal static Color SystemForeColor
        {
            get { return SystemColors.WindowText; }
        }
        internal static Color SystemBackColor
        {
            get { return SystemColors.Window; }
        }
        internal static Color SystemImageBarBackColor
        {
            get { return SystemColors.Control; }
        }
        internal static Color SystemHotForeColor
        {
            get { return SystemColors.WindowText; }
        }
        internal static Color SystemHotBackColor
        {
            get { return SystemColors.InactiveCaption; }
        }
        internal static Color SystemDisabledForeColor
        {
            get { return SystemColors.GrayText; }
        }
        internal static Color SystemArrowColor
        {
            get { return SystemColors.ControlText; }
        }
        internal static Color SystemImageBarSeparatorColor
        {
            get
            {
                return SystemColors.Control;
            }
        }

        /// <summary>
        /// Allocates _brushes with one slot per InputThemeBrush name and fills it for the current
        /// _style. Derived entries such as ArrowBackground, Arrow, HighlightText and, in four
        /// Office cases, DefaultOuter reuse the same Brush instance, so their source must be set
        /// earlier in the same branch.
        /// </summary>
        private void LoadThemeBrushes(DropDownItemStyle style)
        {
            // Create base array
            string[] brushNames = Enum.GetNames(typeof(InputThemeBrush));
            _brushes = new Brush[brushNames.Length];
            // Load common ones, system and theme based ones
            switch (_style)
            {
                case VisualStyle.Office2007Black:
                    this.SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(70, 70, 70)));
                    this.SetBrush(InputThemeBrush.DefaultOuter, Brushes.White);
                    this.SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(167, 167, 167)));
                    this.SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(197, 197, 197)));
                    this.SetBrush(InputThemeBrush.ImageBarSeparator, new SolidBrush(Color.FromArgb(197, 197, 197)));
                    this.SetBrush(InputThemeBrush.ImageBarBackground, new SolidBrush(Color.FromArgb(233, 238, 238)));
                    this.SetBrush(InputThemeBrush.ArrowBackground, this.GetBrush(InputThemeBrush.ImageBarBackground));
                    this.SetBrush(InputThemeBrush.Arrow, this.GetBrush(InputThemeBrush.DefaultInner));
                    // A null Highlight means Office hot states get no back brush and draw with
                    // their toggle images instead.
                    this.SetBrush(InputThemeBrush.Highlight, null);
                    this.SetBrush(InputThemeBrush.HighlightText, this.GetBrush(InputThemeBrush.DefaultInner));
                    break;
                case VisualStyle.Office2007Blue:
                    this.SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(21, 66, 139)));
                    this.SetBrush(InputThemeBrush.DefaultOuter, this.GetBrush(InputThemeBrush.DefaultInner));
                    this.SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(167, 167, 167)));
                    this.SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(119, 147, 185)));
                    this.SetBrush(InputThemeBrush.ImageBarSeparator, new SolidBrush(Color.FromArgb(197, 197, 197)));
                    this.SetBrush(InputThemeBrush.ImageBarBackground, new SolidBrush(Color.FromArgb(233, 238, 238)));
                    this.SetBrush(InputThemeBrush.ArrowBackground, this.GetBrush(InputThemeBrush.ImageBarBackground));
                    this.SetBrush(InputThemeBrush.Arrow, this.GetBrush(InputThemeBrush.DefaultInner));
                    this.SetBrush(InputThemeBrush.Highlight, null);
                    this.SetBrush(InputThemeBrush.HighlightText, this.GetBrush(InputThemeBrush.DefaultInner));
                    break;
                case VisualStyle.Office2007Silver:
                    this.SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(76, 83, 92)));
                    this.SetBrush(InputThemeBrush.DefaultOuter, this.GetBrush(InputThemeBrush.DefaultInner));
                    this.SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(167, 167, 167)));
                    this.SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(235, 235, 235)));
                    this.SetBrush(InputThemeBrush.ImageBarSeparator, new SolidBrush(Color.FromArgb(197, 197, 197)));
                    this.SetBrush(InputThemeBrush.ImageBarBackground, new SolidBrush(Color.FromArgb(233, 238, 238)));
                    this.SetBrush(InputThemeBrush.ArrowBackground, this.GetBrush(InputThemeBrush.ImageBarBackground));
                    this.SetBrush(InputThemeBrush.Arrow, this.GetBrush(InputThemeBrush.DefaultInner));
                    this.SetBrush(InputThemeBrush.Highlight, null);
                    this.SetBrush(InputThemeBrush.HighlightText, this.GetBrush(InputThemeBrush.DefaultInner));
                    break;
                case VisualStyle.Office2010Black:
                    this.SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(30, 30, 30)));
                    this.SetBrush(InputThemeBrush.DefaultOuter, new SolidBrush(Color.FromArgb(0xe2, 0xe2, 0xe2)));
                    this.SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(0x5e, 0x5e, 0x5e)));
                    this.SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(82, 82, 82)));
                    this.SetBrush(InputThemeBrush.ImageBarSeparator, new SolidBrush(Color.FromArgb(0xe2, 0xe4, 0xe7)));
                    this.SetBrush(InputThemeBrush.ImageBarBackground, new SolidBrush(Color.FromArgb(0xff, 0xff, 0xff)));
                    this.SetBrush(InputThemeBrush.ArrowBackground, this.GetBrush(InputThemeBrush.ImageBarBackground));
                    this.SetBrush(InputThemeBrush.Arrow, this.GetBrush(InputThemeBrush.DefaultInner));
                    this.SetBrush(InputThemeBrush.Highlight, null);
                    this.SetBrush(InputThemeBrush.HighlightText, this.GetBrush(InputThemeBrush.DefaultInner));
                    break;
                case VisualStyle.Office2010Blue:
                    this.SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(30, 57, 91)));
                    this.SetBrush(InputThemeBrush.DefaultOuter, this.GetBrush(InputThemeBrush.DefaultInner));
                    this.SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(0x87, 0x92, 0x9f)));
                    this.SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(0x91, 0xa6, 0xc2)));
                    this.SetBrush(InputThemeBrush.ImageBarSeparator, new SolidBrush(Color.FromArgb(0xe2, 0xe4, 0xe7)));
                    this.SetBrush(InputThemeBrush.ImageBarBackground, new SolidBrush(Color.FromArgb(0xff, 0xff, 0xff)));
                    this.SetBrush(InputThemeBrush.ArrowBackground, this.GetBrush(InputThemeBrush.ImageBarBackground));
                    this.SetBrush(InputThemeBrush.Arrow, this.GetBrush(InputThemeBrush.DefaultInner));
                    this.SetBrush(InputThemeBrush.Highlight, null);
                    this.SetBrush(InputThemeBrush.HighlightText, this.GetBrush(InputThemeBrush.DefaultInner));
                    break;
                case VisualStyle.Office2010Silver:
                    this.SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(0x3b, 0x3b, 0x3b)));
                    this.SetBrush(InputThemeBrush.DefaultOuter, this.GetBrush(InputThemeBrush.DefaultInner));
                    this.SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(152, 152, 152)));
                    this.SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(0xbf, 0xc3, 0xc7)));
                    this.SetBrush(InputThemeBrush.ImageBarSeparator, new SolidBrush(Color.FromArgb(0xe2, 0xe4, 0xe7)));
                    this.SetBrush(InputThemeBrush.ImageBarBackground, new SolidBrush(Color.FromArgb(0xff, 0xff, 0xff)));
                    this.SetBrush(InputThemeBrush.ArrowBackground, this.GetBrush(InputThemeBrush.ImageBarBackground));
                    this.SetBrush(InputThemeBrush.Arrow, this.GetBrush(InputThemeBrush.DefaultInner));
                    this.SetBrush(InputThemeBrush.Highlight, null);
                    this.SetBrush(InputThemeBrush.HighlightText, this.GetBrush(InputThemeBrush.DefaultInner));
                    break;
                // Reached for System and for any VisualStyle value without its own case. Most
                // colours come from the DropDownItemStyle, and this is the only branch that
                // changes PopupBackColor from its white default.
                default:
                    this.SetBrush(InputThemeBrush.DefaultOuter, new SolidBrush(SystemColors.WindowText));
                    this.SetBrush(InputThemeBrush.Disabled, new SolidBrush(style.DisabledForeColor));
                    this.SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(SystemColors.ControlDark));
                    this.SetBrush(InputThemeBrush.ImageBarSeparator, new SolidBrush(style.ImageBarSeparatorColor));
                    this.SetBrush(InputThemeBrush.ImageBarBackground, new SolidBrush(style.ImageBarBackColor));
                    this.SetBrush(InputThemeBrush.ArrowBackground, new SolidBrush(SystemColors.Window));

                    // DefaultInner is set late here, but no brush in this branch reuses it, so the
                    // order does not matter.
                    this.SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(style.ForeColor));
                    this.PopupBackColor = style.BackColor;
                    this.SetBrush(InputThemeBrush.Arrow, new SolidBrush(style.ArrowColor));
                    this.SetBrush(InputThemeBrush.Highlight, new SolidBrush(style.HotBackColor));
                    this.SetBrush(InputThemeBrush.HighlightText, new SolidBrush(style.HotForeColor));
                    break;
            }
        }
        /// <summary>
        /// Returns the stored instance itself, not a copy. It may return null, as Highlight does
        /// for every Office style, and several slots can hold the same Brush.
        /// </summary>
        internal Brush GetBrush(InputThemeBrush themeBrush)
        {
            return _brushes[(int)themeBrush];
        }
        private void SetBrush(InputThemeBrush themeBrush, Brush brush)
        {
            _brushes[(int)themeBrush] = brush;
        }


        // THEME BASE INHERITED
        protected override string ComponentType
        {
            // Fixed component type name reported to the base Theme.
            get { return "C1SplitButton"; }
        }
        /// <summary>
        /// Writes MenuPopupBackground inside a MiscImages element; no other field of this class is
        /// written here.
        /// </summary>
        protected override void WriteCustomData(XmlWriter writer)
        {
            //Media
            writer.WriteStartElement("MiscImages");
            SaveImage(writer, "MenuPopupBackground", _menuPopupBackground);
            writer.WriteEndElement();
        }
        /// <summary>
        /// Restores MenuPopupBackground when a MiscImages element is present, then relinks each
        /// array slot to the base theme's style with the matching tagged name. Slots without a
        /// match keep the style the constructor gave them.
        /// </summary>
        protected override void ReadCustomData(XmlNode node)
        {
            //Media
            XmlNode subNode = node.SelectSingleNode("MiscImages");
            if (subNode != null)
            {
                LoadImage(subNode, "MenuPopupBackground", ref _menuPopupBackground);
            }

            // Build predicted style name, check its existence, set it to corresponding array element
            string[] styleElementNames = Enum.GetNames(typeof(CoreStyles));
            for (int i = 0; i < styleElementNames.Length; i++)
            {
                // Index i matches the enum value because Enum.GetNames lists names in value order,
                // the same order used to size and name the arrays. For example, the third
                // CoreStyles name maps to slot 2.
                string key = "Core_" + styleElementNames[i];
                if (this.Contains(key))
                {
                    _coreStyles[i] = this[key];
                }
            }
            styleElementNames = Enum.GetNames(typeof(DropDownStyles));
            for (int i = 0; i < styleElementNames.Length; i++)
            {
                string key = "ComboBox_" + styleElementNames[i];
                if (this.Contains(key))
                {
                    _comboBoxStyles[i] = this[key];
                }
            }
            styleElementNames = Enum.GetNames(typeof(MenuStyles));
            for (int i = 0; i < styleElementNames.Length; i++)
            {
                string key = "Menu_" + styleElementNames[i];
                if (this.Contains(key))
                {
                    _menuStyles[i] = this[key];
                }
            }
        }
        /// <summary>
        /// Leaves image unchanged when the named child element is absent; otherwise it replaces
        /// image with the result of the base LoadImage overload.
        /// </summary>
        private void LoadImage(XmlNode node, string propertyName, ref Image image)
        {
            node = node.SelectSingleNode(propertyName);
            if (node != null)
            {
                image = LoadImage(node);
            }
        }

        /// <summary>
        /// When disposing is true, releases the ImageWorker if one exists; a call with false does
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.ImageWorker != null)
                {
                    this.ImageWorker.Dispose();
                }
            }
        }
        /// <summary>
        /// Runs the managed cleanup, then suppresses finalization for this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
