/*
 * Builds, for one visual style, the complete set of brushes, images and layout styles that the
 * ribbon's elements are drawn with, and caches one such theme per style. GetRibbonTheme creates a
 * theme the first time a style is requested and stores it in a static array indexed by the style's
 * integer value. The constructor does all the work in one pass: it records the style, fills the
 * text brushes, pulls images from the matching ThemeImages instance into fields, and then builds
 * Style objects with Hot, Pressed, HotPressed and Disabled variants. These styles are filed into
 * per-family arrays through the enum indexers. Afterwards most members are getters over those
 * fields, a few fetch images or colors on every read, and the indexer setters can replace a stored
 * style.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.C1Ribbon;
using System.Drawing.Drawing2D;
using System.Windows.Forms.VisualStyles;
using System.Resources;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Passes the visual style's name to the Theme base constructor. Callers of GetRibbonTheme
    /// receive one shared instance per VisualStyle, so any Style, brush or image obtained from that
    /// instance is shared by every ribbon using the same style. Changing such an object changes it
    /// for all of them.
    /// </summary>
    internal class RibbonTheme : Theme
    {
        internal const VisualStyle DefaultVisualStyle = VisualStyle.Office2007Blue;
        /// <summary>
        /// Stored first in the constructor because LoadTextBrushes switches on it to choose the
        /// brush colors.
        /// </summary>
        private VisualStyle _visualStyle;
        /// <summary>
        /// Kept after construction so that getters such as GroupButtonDefaultImage, SliderTick and
        /// the popup backgrounds can fetch their images from ThemeImages when they are read.
        /// </summary>
        private ThemeImages _themeImages;

        /// <summary>
        /// One slot per VisualStyle name, filled on demand by GetRibbonTheme. A slot stays null
        /// until its style is first requested.
        /// </summary>
        private static RibbonTheme[] _themes;
        /// <summary>
        /// Each style array below is sized in the constructor from the name count of its enum. They
        /// are read and written only through the matching indexer at the end of the class, which
        /// uses the enum's integer value as the slot number.
        /// </summary>
        private Style[] _ribbonStyles;
        private Style[] _groupStyles;
        private Style[] _toolBarStyles;
        private Style[] _outerStyles;
        private Style[] _statusBarStyles;
        private Style[] _comboTextStyles;
        private Style[] _dropDownStyles;
        private Style[] _appMenuStyles;
        private Style[] _appSubMenuStyles;
        private Style[] _listItemStyles;
        private Style[] _trackBarStyles;
        private Style[] _progressBarStyles;
        private Style[] _galleryStyles;
        private Style[] _calendarStyles;

        /// <summary>
        /// Text and text-area brushes indexed by ThemeTextBrush. LoadTextBrushes fills this array
        /// before any style reads a brush through GetBrush.
        /// </summary>
        private Brush[] _brushes;
        /// <summary>
        /// Indexed by the integer value of the WinForms CheckBoxState, which GetCheckBoxImage uses
        /// to read an image back.
        /// </summary>
        private Image[] _checkBoxImages;
        /// <summary>
        /// Images fetched once in the constructor and returned unchanged by the same-named
        /// properties further down. They are not stored in any Style, so renderers draw them
        /// directly.
        /// </summary>
        private Image _largeSplitOuterLightHot;
        private Image _largeSplitButtonLightHot;
        private Image _largeSplitDropDownLightHot;
        private Image _smallSplitOuterLightHot;
        private Image _smallSplitButtonLightHot;
        private Image _disabledButtonImage;
        private Image _disabledButtonNoImage;
        private Image _rtlDisabledButtonNoImage;
        /// <summary>
        /// Toolbar split-button images by position and state. For Office 2010 styles, all four
        /// positions of a state hold the same image object. Other styles hold a separate image for
        /// each position.
        /// </summary>
        private Image _tbSplitOuterFirstNormal;
        private Image _tbSplitOuterLastNormal;
        private Image _tbSplitOuterMiddleNormal;
        private Image _tbSplitOuterSingleNormal;
        private Image _tbSplitOuterFirstLightHot;
        private Image _tbSplitOuterLastLightHot;
        private Image _tbSplitOuterMiddleLightHot;
        private Image _tbSplitOuterSingleLightHot;
        private Image _tbSplitButtonFirstLightHot;
        private Image _tbSplitButtonMiddleLightHot;
        /// <summary>
        /// Buttons shown for a maximized MDI child window. The Rtl trio are separately fetched
        /// images that the constructor mirrors horizontally.
        /// </summary>
        private Image _childWindowClose;
        private Image _childWindowMinimize;
        private Image _childWindowRestore;
        private Image _childWindowCloseRtl;
        private Image _childWindowMinimizeRtl;
        private Image _childWindowRestoreRtl;
        /// <summary>
        /// Set from ImageUtil.AppMenuArrow, which takes no visual style argument, unlike the other
        /// images that come from this style's ThemeImages.
        /// </summary>
        private Image _app7DropDownArrow;
        private Image _dropDownArrow;
        private Image _dropDownArrowOuter;
        private Image _dropDownArrowDisabled;
        private Image _dropDownArrowHot;
        private Image _scrollBarButtonNormal;
        private Image _scrollBarButtonHot;
        private Image _scrollBarThumbNormal;
        private Image _scrollBarThumbHot;
        private Image _thumbGripperNormal;
        private Image _comboBoxItemHot;
        private Image _comboBoxDropDown;
        private Image _comboBoxDropDownDisabled;
        private Image _comboBoxDropDownEditorHot;
        private Image _comboBoxDropDownHot;
        private Image _comboBoxDropDownPressed;
        private Image _comboBoxDropDownOnSB;
        private Image _comboBoxDropDownOnSBDisabled;
        private Image _comboBoxDropDownOnSBEditorHot;
        private Image _comboBoxDropDownOnSBHot;
        private Image _comboBoxDropDownOnSBPressed;
        private Image _comboBoxTextArea;
        private Image _comboBoxTextAreaDisabled;
        private Image _comboBoxTextAreaHot;
        private Image _comboBoxTextAreaOnSB;
        private Image _comboBoxTextAreaOnSBDisabled;
        private Image _comboBoxTextAreaOnSBHot;
        private Image _textBoxArea;
        private Image _textBoxAreaDisabled;
        private Image _textBoxAreaHot;
        private Image _spinUpHot;
        private Image _spinUpLightHot;
        private Image _spinUpPressed;
        private Image _spinDownHot;
        private Image _spinDownLightHot;
        private Image _spinDownPressed;
        private Image _keyTipNormal;
        private Image _keyTipDisabled;
        private Image _keyTipLayered;

        /// <summary>
        /// Sizes the cache from the count of VisualStyle names. GetRibbonTheme uses the enum's
        /// integer value as the index, so every value must lie between zero and that count minus
        /// one. This holds when the enum's values run from zero without gaps.
        /// </summary>
        static RibbonTheme()
        {
            _themes = new RibbonTheme[Enum.GetNames(typeof(VisualStyle)).Length];
        }

        /// <summary>
        /// Returns the cache array itself rather than a copy. Entries for styles never requested
        /// are null.
        /// </summary>
        internal static RibbonTheme[] Themes
        {
            get { return _themes; }
        }
                
        /// <summary>
        /// Double-checked lazy creation: the slot is first read without a lock, and only an empty
        /// slot leads to taking RibbonUtil.RibbonLock and reading again. For example, if two
        /// threads ask for Windows7 at once, both may see null; one enters the lock and builds the
        /// theme, and the other then finds it on its second read and returns the same instance.
        /// </summary>
        public static RibbonTheme GetRibbonTheme( VisualStyle visualStyle )
        {
            int index = (int)visualStyle;
            RibbonTheme ribbonTheme = _themes[index];
            if (ribbonTheme == null)
            {
                // These trace and lock calls pass the same argument and run only on the slow path,
                // when the first read found the slot empty.
                RibbonUtil.C1TraceThis(0x19);
                lock (RibbonUtil.RibbonLock)
                {
                    RibbonUtil.C1LockThis(0x19);
                    // Read again inside the lock because another thread may have stored a theme
                    // between the unlocked check and acquiring the lock.
                    ribbonTheme = _themes[index];
                    if( ribbonTheme == null )
                    {
                        // The constructor runs while the lock is held, so all of its image loading
                        // and style building happens at most once per style through this method.
                        ribbonTheme = new RibbonTheme(visualStyle);
                        _themes[index] = ribbonTheme;
                    }
                }
                RibbonUtil.C1UnTraceThis(0x19);
            }
            // On the fast path this returns the cached instance without locking. On the slow path
            // it returns the instance stored inside the lock, whichever thread created it.
            return ribbonTheme;
        }

        /// <summary>
        /// An instance field that callers can change. Because themes are cached per style, a change
        /// is seen by every ribbon sharing this theme.
        /// </summary>
        internal Color PopupBackColor = Color.FromArgb( 250, 250, 250);

        /// <summary>
        /// Builds the whole theme in one pass, and the order of its steps matters. _visualStyle is
        /// stored before LoadTextBrushes switches on it. The brushes exist before GetBrush is read.
        /// The image fields are filled before styles read them back through properties such as
        /// ComboBoxTextAreaHot. Every style array is allocated before the indexers write into it.
        /// </summary>
        public RibbonTheme(VisualStyle ribbonStyle)
            : base(ribbonStyle.ToString())
        {
            _visualStyle = ribbonStyle;
            // Every image in this constructor comes from the ThemeImages instance for this same
            // style. The _themeImages field and this local refer to one object.
            ThemeImages themeImages = ThemeImages.GetInstance( ribbonStyle);
            _themeImages = themeImages;
            // These three flags choose the per-style branches below. The 2007 test goes through
            // RibbonUtil.Is2007Style, while the 2010 trio and Windows7 are compared against enum
            // values directly.
            bool isOffice2007Style = RibbonUtil.Is2007Style(ribbonStyle);
            bool isOffice2010Style = ribbonStyle == VisualStyle.Office2010Black || ribbonStyle == VisualStyle.Office2010Blue || ribbonStyle == VisualStyle.Office2010Silver;
            bool isWindows7 = ribbonStyle == VisualStyle.Windows7;

            // init brushes
            LoadTextBrushes();

            // load every images
            Image smallButtonHot = themeImages.GetSmallButton(ButtonState.Hot);
            // The small and large button images loaded here are reused as Hot or Pressed back
            // images by many style families below, so those styles share the same Image objects
            // rather than each holding its own.
            Image smallButtonPressed = themeImages.GetSmallButton(ButtonState.Pressed);

            Image largeButtonHot = themeImages.GetLargeButton(ButtonState.Hot);
            Image largeButtonPressed = themeImages.GetLargeButton(ButtonState.Pressed);

            Image smallSplitButtonHot = themeImages.GetSmallSplitButton(SplitButtonState.Hot);
            Image smallSplitDropDownHot = themeImages.GetSmallSplitDropDown(SplitDropDownState.Hot);

            // Office 2010 styles take the Default-position toolbar image and other styles the
            // First-position image. These two locals later serve the Hot and Pressed states of the
            // child window buttons, toolbar Button and outer Button.
            Image toolBarButtonFirstHot = themeImages.GetToolBarButton(
                isOffice2010Style ? ToolBarItemPosition.Default : ToolBarItemPosition.First, ToolBarButtonState.Hot);
            Image toolBarButtonFirstPressed = themeImages.GetToolBarButton(
                isOffice2010Style ? ToolBarItemPosition.Default : ToolBarItemPosition.First, ToolBarButtonState.Pressed);

            // Image-cell backgrounds reused by the toggle cells of the drop-down, app menu and app
            // sub menu families, including their right-to-left variants.
            Image normalImageCell = themeImages.GetImageCell(ImageSellaRex.Normal);
            Image pressedHotImage = themeImages.GetImageCell(ImageSellaRex.PressedHotImage);
            Image pressedHotNoImage = themeImages.GetImageCell(ImageSellaRex.PressedHotNoImage);
            Image pressedHotRtlNoImage = themeImages.GetImageCell(ImageSellaRex.PressedRtlHotNoImage);

	        // Thirteen slots because the WinForms CheckBoxState values used as indexes run from 1
	        // (UncheckedNormal) to 12 (MixedDisabled). Slot 0 is never written and stays null.
	        int checkBoxStateCount = 13;
	        _checkBoxImages = new Image[checkBoxStateCount];
            // Each line pairs a WinForms CheckBoxState slot with the image fetched for the state
            // of the same name, so GetCheckBoxImage can look an image up by the state a caller
            // already has.
            _checkBoxImages[(int)System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal] = themeImages.GetCheckBox(CheckBoxState.UncheckedNormal);
            _checkBoxImages[(int)System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedHot] = themeImages.GetCheckBox(CheckBoxState.UncheckedHot);
            _checkBoxImages[(int)System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedPressed] = themeImages.GetCheckBox(CheckBoxState.UncheckedPressed);
            _checkBoxImages[(int)System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedDisabled] = themeImages.GetCheckBox(CheckBoxState.UncheckedDisabled);
            _checkBoxImages[(int)System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal] = themeImages.GetCheckBox(CheckBoxState.CheckedNormal);
            _checkBoxImages[(int)System.Windows.Forms.VisualStyles.CheckBoxState.CheckedHot] = themeImages.GetCheckBox(CheckBoxState.CheckedHot);
            _checkBoxImages[(int)System.Windows.Forms.VisualStyles.CheckBoxState.CheckedPressed] = themeImages.GetCheckBox(CheckBoxState.CheckedPressed);
            _checkBoxImages[(int)System.Windows.Forms.VisualStyles.CheckBoxState.CheckedDisabled] = themeImages.GetCheckBox(CheckBoxState.CheckedDisabled);
            _checkBoxImages[(int)System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal] = themeImages.GetCheckBox(CheckBoxState.MixedNormal);
            _checkBoxImages[(int)System.Windows.Forms.VisualStyles.CheckBoxState.MixedHot] = themeImages.GetCheckBox(CheckBoxState.MixedHot);
            _checkBoxImages[(int)System.Windows.Forms.VisualStyles.CheckBoxState.MixedPressed] = themeImages.GetCheckBox(CheckBoxState.MixedPressed);
            _checkBoxImages[(int)System.Windows.Forms.VisualStyles.CheckBoxState.MixedDisabled] = themeImages.GetCheckBox(CheckBoxState.MixedDisabled);
            // Light-hot images for large and small split buttons. They are exposed only through
            // properties, not attached to any Style built below.
            _largeSplitOuterLightHot = themeImages.GetLargeSplitOuter();
            _largeSplitButtonLightHot = themeImages.GetLargeSplitButton(SplitButtonState.LightHot);
            _largeSplitDropDownLightHot = themeImages.GetLargeSplitDropDown(SplitLargeDropDownState.LightHot);
            _smallSplitOuterLightHot = themeImages.GetSmallSplitOuter();
            _smallSplitButtonLightHot = themeImages.GetSmallSplitButton(SplitButtonState.LightHot);
            // Image-cell backgrounds for disabled buttons, with and without an image and in a
            // right-to-left form. Like the light-hot images, they are handed out only through
            // properties.
            _disabledButtonImage = themeImages.GetImageCell(ImageSellaRex.PressedDisabledButtonImage);
            _disabledButtonNoImage = themeImages.GetImageCell(ImageSellaRex.PressedDisabledButtonNoImage);
            _rtlDisabledButtonNoImage = themeImages.GetImageCell(ImageSellaRex.PressedRtlDisabledButtonNoImage);

            // Toolbar Split Button
            if (isOffice2010Style == true)
            {
                // Office 2010 styles have one toolbar split image per state regardless of
                // position. The First, Last, Middle and Single fields therefore all reference the
                // image fetched on this line.
                _tbSplitOuterFirstNormal = themeImages.GetToolBarSplitOuter(ToolBarItemPosition.Default, ToolBarSplitOuterState.Normal);
                _tbSplitOuterLastNormal = _tbSplitOuterFirstNormal;
                _tbSplitOuterMiddleNormal = _tbSplitOuterFirstNormal;
                _tbSplitOuterSingleNormal = _tbSplitOuterFirstNormal;
                // The same sharing applies to the light-hot outer image: all four position fields
                // point to one object.
                _tbSplitOuterFirstLightHot = themeImages.GetToolBarSplitOuter(ToolBarItemPosition.Default, ToolBarSplitOuterState.LightHot);
                _tbSplitOuterLastLightHot = _tbSplitOuterFirstLightHot;
                _tbSplitOuterMiddleLightHot = _tbSplitOuterFirstLightHot;
                _tbSplitOuterSingleLightHot = _tbSplitOuterFirstLightHot;
                // The First and Middle light-hot split-button fields also share one
                // Default-position image for 2010 styles.
                _tbSplitButtonFirstLightHot = themeImages.GetToolBarSplitButton(ToolBarItemPosition.Default, ToolBarSplitButtonState.LightHot);
                _tbSplitButtonMiddleLightHot = _tbSplitButtonFirstLightHot;
            }
            else
            {
                // Styles other than Office 2010 fetch a distinct outer image for each of the four
                // positions in both the Normal and LightHot states, plus separate First and Middle
                // light-hot split buttons.
                _tbSplitOuterFirstNormal = themeImages.GetToolBarSplitOuter(ToolBarItemPosition.First, ToolBarSplitOuterState.Normal);
                _tbSplitOuterLastNormal = themeImages.GetToolBarSplitOuter(ToolBarItemPosition.Last, ToolBarSplitOuterState.Normal);
                _tbSplitOuterMiddleNormal = themeImages.GetToolBarSplitOuter(ToolBarItemPosition.Middle, ToolBarSplitOuterState.Normal);
                _tbSplitOuterSingleNormal = themeImages.GetToolBarSplitOuter(ToolBarItemPosition.Single, ToolBarSplitOuterState.Normal);
                _tbSplitOuterFirstLightHot = themeImages.GetToolBarSplitOuter(ToolBarItemPosition.First, ToolBarSplitOuterState.LightHot);
                _tbSplitOuterLastLightHot = themeImages.GetToolBarSplitOuter(ToolBarItemPosition.Last, ToolBarSplitOuterState.LightHot);
                _tbSplitOuterMiddleLightHot = themeImages.GetToolBarSplitOuter(ToolBarItemPosition.Middle, ToolBarSplitOuterState.LightHot);
                _tbSplitOuterSingleLightHot = themeImages.GetToolBarSplitOuter(ToolBarItemPosition.Single, ToolBarSplitOuterState.LightHot);
                _tbSplitButtonFirstLightHot = themeImages.GetToolBarSplitButton(ToolBarItemPosition.First, ToolBarSplitButtonState.LightHot);
                _tbSplitButtonMiddleLightHot = themeImages.GetToolBarSplitButton(ToolBarItemPosition.Middle, ToolBarSplitButtonState.LightHot);
            }

            // Maximized MDI child-window buttons in normal left-to-right orientation.
            _childWindowClose = themeImages.GetMaximizedMdiButton(MaximizedMdiButton.Close);
            _childWindowMinimize = themeImages.GetMaximizedMdiButton(MaximizedMdiButton.Minimize);
            _childWindowRestore = themeImages.GetMaximizedMdiButton(MaximizedMdiButton.Restore);
            
            // Fetched again instead of reusing _childWindowClose, then mirrored with
            // RotateNoneFlipX for right-to-left layouts. RotateFlip changes the Image object it is
            // called on, so the mirrored result is what the Rtl property returns.
            _childWindowCloseRtl = themeImages.GetMaximizedMdiButton(MaximizedMdiButton.Close);
            _childWindowCloseRtl.RotateFlip(RotateFlipType.RotateNoneFlipX);
            
            // Same fetch-then-mirror step for the minimize button.
            _childWindowMinimizeRtl = themeImages.GetMaximizedMdiButton(MaximizedMdiButton.Minimize);
            _childWindowMinimizeRtl.RotateFlip(RotateFlipType.RotateNoneFlipX);
            
            // Same fetch-then-mirror step for the restore button.
            _childWindowRestoreRtl = themeImages.GetMaximizedMdiButton(MaximizedMdiButton.Restore);
            _childWindowRestoreRtl.RotateFlip(RotateFlipType.RotateNoneFlipX);


            _app7DropDownArrow = ImageUtil.AppMenuArrow;
            // Drop-down arrow images for four states. The outer arrow uses the state for a split
            // button hot on the quick access toolbar, and the hot field holds the HotPressed
            // image.
            _dropDownArrow = themeImages.GetDropDownArrow( DropDownArrowState.Normal );
            _dropDownArrowOuter = themeImages.GetDropDownArrow( DropDownArrowState.SplitButtonHotOnQat);
            _dropDownArrowDisabled = themeImages.GetDropDownArrow( DropDownArrowState.Disabled );
            _dropDownArrowHot = themeImages.GetDropDownArrow(DropDownArrowState.HotPressed );
            // The scroll bar's Hot fields take the ScrollBarHot states. The ScrollBarButton style
            // built later fetches ScrollBarButtonState.Hot, Pressed and Disabled separately.
            _scrollBarButtonNormal = themeImages.GetScrollBarButton(ScrollBarButtonState.Normal);
            _scrollBarButtonHot = themeImages.GetScrollBarButton(ScrollBarButtonState.ScrollBarHot);
            _scrollBarThumbNormal = themeImages.GetScrollBarThumb(ScrollBarThumbState.Normal);
            _scrollBarThumbHot = themeImages.GetScrollBarThumb(ScrollBarThumbState.ScrollBarHot);
            _thumbGripperNormal = themeImages.GetScrollBarGripper(ScrollBarGripperState.Normal);
            // The combo box item selection image is exposed only through ComboBoxItemHot.
            _comboBoxItemHot = themeImages.GetComboBoxItemSelection();
            _comboBoxDropDown = themeImages.GetComboBoxDropDown(ComboBoxDropDownState.Normal);
            _comboBoxDropDownDisabled = themeImages.GetComboBoxDropDown(ComboBoxDropDownState.Disabled);
            _comboBoxDropDownEditorHot = themeImages.GetComboBoxDropDown(ComboBoxDropDownState.EditorHot);
            _comboBoxDropDownHot = themeImages.GetComboBoxDropDown(ComboBoxDropDownState.Hot);
            _comboBoxDropDownPressed = themeImages.GetComboBoxDropDown(ComboBoxDropDownState.Pressed);
            // The OnSB variants come from a separate getter but use the same five drop-down states
            // as the plain combo box images above.
            _comboBoxDropDownOnSB = themeImages.GetComboBoxDropDownOnSB(ComboBoxDropDownState.Normal);
            _comboBoxDropDownOnSBDisabled = themeImages.GetComboBoxDropDownOnSB(ComboBoxDropDownState.Disabled);
            _comboBoxDropDownOnSBEditorHot = themeImages.GetComboBoxDropDownOnSB(ComboBoxDropDownState.EditorHot);
            _comboBoxDropDownOnSBHot = themeImages.GetComboBoxDropDownOnSB(ComboBoxDropDownState.Hot);
            _comboBoxDropDownOnSBPressed = themeImages.GetComboBoxDropDownOnSB(ComboBoxDropDownState.Pressed);
            // TextAreaState.Active is stored in the Hot fields. The ComboTextStyles region later
            // reads these fields back through the properties, so they must be set before that
            // region runs.
            _comboBoxTextArea = themeImages.GetComboBoxTextArea(TextAreaState.Normal);
            _comboBoxTextAreaDisabled = themeImages.GetComboBoxTextArea(TextAreaState.Disabled);
            _comboBoxTextAreaHot = themeImages.GetComboBoxTextArea(TextAreaState.Active);
            _comboBoxTextAreaOnSB = themeImages.GetComboBoxTextAreaOnSB(TextAreaState.Normal);
            _comboBoxTextAreaOnSBDisabled = themeImages.GetComboBoxTextAreaOnSB(TextAreaState.Disabled);
            _comboBoxTextAreaOnSBHot = themeImages.GetComboBoxTextAreaOnSB(TextAreaState.Active);
            // Text box areas in three states. They are read directly as fields by TextBoxInner's
            // Disabled variant and by the NumericBoxOuterPanel and TextBoxPanel styles.
            _textBoxArea = themeImages.GetTextBoxTextArea(TextAreaState.Normal);
            _textBoxAreaDisabled = themeImages.GetTextBoxTextArea(TextAreaState.Disabled);
            _textBoxAreaHot = themeImages.GetTextBoxTextArea(TextAreaState.Active);

            // The EditorHot states of the spin buttons are stored in the LightHot fields.
            _spinUpHot = themeImages.GetSpinUpDownButton(SpinUpDownButtonState.UpHot);
            _spinUpLightHot = themeImages.GetSpinUpDownButton(SpinUpDownButtonState.UpEditorHot);
            _spinUpPressed = themeImages.GetSpinUpDownButton(SpinUpDownButtonState.UpPressed);
            _spinDownHot = themeImages.GetSpinUpDownButton(SpinUpDownButtonState.DownHot);
            _spinDownLightHot = themeImages.GetSpinUpDownButton(SpinUpDownButtonState.DownEditorHot);
            _spinDownPressed = themeImages.GetSpinUpDownButton(SpinUpDownButtonState.DownPressed);

            // Key tip backgrounds are exposed only through the KeyTip properties.
            _keyTipNormal = themeImages.GetKeyTipBackground(KeyTipBackgroundState.Normal);
            _keyTipDisabled = themeImages.GetKeyTipBackground(KeyTipBackgroundState.Disabled);
            _keyTipLayered = themeImages.GetKeyTipBackground(KeyTipBackgroundState.Layered);

            // These three brushes are read after LoadTextBrushes has run and are reused by almost
            // every style below. For a visual style that LoadTextBrushes has no case for, all
            // three would be null.
            Brush colorInnerText = GetBrush(ThemeTextBrush.DefaultInner);
            Brush colorOuterText = GetBrush(ThemeTextBrush.DefaultOuter);
            Brush colorDisabled = GetBrush(ThemeTextBrush.Disabled);

            // init styles
            var ribbonStyles = Enum.GetNames(typeof(RibbonStyles));
            // Each array's length equals the number of names in its enum. The indexer setters
            // write into these arrays, so every allocation must happen before the first this[...]
            // assignment below.
            _ribbonStyles = new Style[ribbonStyles.Length];

            var groupStyles = Enum.GetNames(typeof(GroupStyles));
            _groupStyles = new Style[groupStyles.Length];

            var toolBarStyles = Enum.GetNames(typeof(ToolBarStyles));
            _toolBarStyles = new Style[toolBarStyles.Length];

            var outerStyles = Enum.GetNames(typeof(OuterStyles));
            _outerStyles = new Style[outerStyles.Length];

            var statusBarStyles = Enum.GetNames(typeof(StatusBarStyles));
            _statusBarStyles = new Style[statusBarStyles.Length];

            var comboTextStyles = Enum.GetNames(typeof(ComboTextStyles));
            _comboTextStyles = new Style[comboTextStyles.Length];

            var dropDownStyles = Enum.GetNames(typeof(DropDownStyles));
            _dropDownStyles = new Style[dropDownStyles.Length];

            var appMenuStyles = Enum.GetNames(typeof(AppMenuStyles));
            _appMenuStyles = new Style[appMenuStyles.Length];

            var appSubMenuStyles = Enum.GetNames(typeof(AppSubMenuStyles));
            _appSubMenuStyles = new Style[appSubMenuStyles.Length];

            var listItemStyles = Enum.GetNames(typeof(ListItemStyles));
            _listItemStyles = new Style[listItemStyles.Length];

            var trackBarStyles = Enum.GetNames(typeof(TrackBarStyles));
            _trackBarStyles = new Style[trackBarStyles.Length];

            var progressBarStyles = Enum.GetNames(typeof(ProgressBarStyles));
            _progressBarStyles = new Style[progressBarStyles.Length];

            var galleryStyles = Enum.GetNames(typeof(GalleryStyles));
            _galleryStyles = new Style[galleryStyles.Length];

            var calendarStyles = Enum.GetNames(typeof(CalendarStyles));
            _calendarStyles = new Style[calendarStyles.Length];

            // Reused by every block that follows. Each block creates or clones a Style, stores the
            // reference through an indexer, and often keeps changing it afterwards. Style is a
            // reference type, so those later changes land in the stored style.
            Style style;

            /////////////////////////////////
            #region RibbonStyles

            style = new Style();
            // The ribbon root stretches across the full width available to it.
            style.HorizontalAlignment = Alignment.Stretch;
            this[RibbonStyles.Ribbon] = style;

            style = new Style();
            style.Padding = Util.ThickScale(0, 0, 1, 0);
            this[RibbonStyles.App7MenuArea] = style;

            // Template for the colored application button. Both the normal and the pressed styles
            // below start from it.
            Style app7MenuButtonCommon = new Style()
            {
                ForeColor = Color.White,
                HorizontalAlignment = Alignment.Center,
                VerticalAlignment = Alignment.Center,
                ChildSpacing = Util.SizeScale(4, 0),
                Padding = Util.ThickScale(9, 1, 8, 1),
                BackImageScaling = ImageScaling.Scale3x3
            };
            // App7MenuButton is a clone, so the Pressed back image later set on the template is
            // not assigned to it.
            style = app7MenuButtonCommon.Clone();
            this[RibbonStyles.App7MenuButton] = style;
            // The Hot clone is taken before the Normal back image is assigned, so it carries only
            // the Hot image.
            Style app7MenuButtonHot = style.Clone();
            app7MenuButtonHot.BackImage = ThemeImages.GetColoredAppButton(ColoredButton.Default, AppButtonState.Hot);
            style.BackImage = ThemeImages.GetColoredAppButton(ColoredButton.Default, AppButtonState.Normal);
            // Disabled is cloned after the Normal image is set, so a disabled button keeps the
            // normal background and only swaps its text brush.
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = app7MenuButtonHot;
            // The template object itself, not a clone, becomes App7MenuPressedButton and receives
            // the Pressed back image. No further clones are taken from it after this point.
            style = app7MenuButtonCommon;
            style.BackImage = ThemeImages.GetColoredAppButton(ColoredButton.Default, AppButtonState.Pressed);
            this[RibbonStyles.App7MenuPressedButton] = style;

            style = new Style();
            // The application menu panel pins its back image to the top-right corner and does not
            // scale it.
            style.VerticalAlignment = Alignment.Near;
            style.BackImageAlignment = ImageAlignment.TopRight;
            style.BackImageScaling = ImageScaling.None;
            style.Padding = Util.ThickScale(0, 0, 0, 1);
            this[RibbonStyles.AppMenuPanel] = style;

            // AppMenu gets its margins for every style, but only 2007 styles attach the round
            // button images and the Hot, Pressed and Disabled variants. Other styles leave AppMenu
            // without state variants.
            style = new Style();
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Near;
            style.BackImageAlignment = ImageAlignment.MiddleCenter;
            style.BackImageScaling = ImageScaling.Fill;
            style.Margins = Util.ThickScale(4, 3, 4, 3);
            this[RibbonStyles.AppMenu] = style;
            if (isOffice2007Style == true)
            {
                // Hot and Pressed are cloned before the Normal image is assigned, so each carries
                // only its own round-button image. Disabled is cloned after, so it keeps the
                // Normal image.
                Style appRoundButtonHot = style.Clone();
                appRoundButtonHot.BackImage = themeImages.GetAppRoundButton(AppButtonState.Hot);
                Style appRoundButtonPressed = style.Clone();
                appRoundButtonPressed.BackImage = themeImages.GetAppRoundButton(AppButtonState.Pressed);
                style.BackImage = themeImages.GetAppRoundButton(AppButtonState.Normal);
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = colorDisabled;
                style.Hot = appRoundButtonHot;
                style.Pressed = appRoundButtonPressed;
            }

            style = new Style();
            style.ImageAlignment = ImageAlignment.MiddleCenter;
            this[RibbonStyles.AppMenuImage] = style;
            // Recurring pattern: the finished style is cloned as its Disabled variant and only the
            // text brush is overridden. Disabled elements therefore keep their layout and images
            // but draw text with the theme's disabled brush.
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = new Style();
            // The top quick access toolbar area pins its back image to the top-right corner.
            style.BackImageAlignment = ImageAlignment.TopRight;
            this[RibbonStyles.TopQatArea] = style;

            style = new Style();
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Stretch;
            style.Padding = Util.ThickScale(0, 0, 0, 2);
            // The quick access toolbar stretches vertically and gets a Disabled variant for its
            // text.
            this[RibbonStyles.QuickAccessToolbar] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            // Fill scaling stretches the cell's back image to the cell's size.
            style = new Style();
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Stretch;
            style.BackImageScaling = ImageScaling.Fill;
            this[RibbonStyles.QatLeftRightCell] = style;

            style = new Style();
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Stretch;
            // The 2010 outer toolbar cell has the same alignment as the toolbar but no padding.
            this[RibbonStyles.QatOuter2010] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = new Style();
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Stretch;
            // The two-argument ThickScale form, also used elsewhere in this file.
            style.Margins = Util.ThickScale(2, 0);
            style.BackImageScaling = ImageScaling.Fill;
            this[RibbonStyles.QatLeftRightCell2010] = style;

            style = new Style();
            // Pressed is cloned before either image is assigned, so the Normal shevron image set
            // on the next line is not copied into it. Each state then receives its own image.
            this[RibbonStyles.QatShevronArrow] = style;
            style.BackImageScaling = ImageScaling.Fill;
            style.Pressed = style.Clone();
            style.BackImage = themeImages.GetQatShevronArrow(QatShevronArrowState.Normal);
            style.Pressed.BackImage = themeImages.GetQatShevronArrow(QatShevronArrowState.Pressed);

            style = new Style();
            style.BackImageScaling = ImageScaling.Fill;
            // Same order as the shevron: Pressed is cloned first, then each state gets its own
            // drop-down arrow image.
            this[RibbonStyles.QatDropDownArrow] = style;
            style.Pressed = style.Clone();
            style.BackImage = themeImages.GetQatDropDownArrow(QatDropDownArrowState.Normal);
            style.Pressed.BackImage = themeImages.GetQatDropDownArrow(QatDropDownArrowState.Pressed);

            style = new Style();
            style.HorizontalAlignment = Alignment.Stretch;
            style.VerticalAlignment = Alignment.Near;
            this[RibbonStyles.QatDropDownOuter] = style;

            style = new Style();
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            this[RibbonStyles.QatDropDown] = style;
            // The QAT drop-down uses the shared small button Hot and Pressed images and has no
            // Disabled variant.
            Style qatDropDownHot = style.Clone();
            Style qatDropDownPressed = style.Clone();
            qatDropDownHot.BackImage = smallButtonHot;
            qatDropDownPressed.BackImage = smallButtonPressed;
            style.Hot = qatDropDownHot;
            style.Pressed = qatDropDownPressed;

            style = new Style();
            style.ImageAlignment = ImageAlignment.MiddleCenter;
            style.ImageScaling = ImageScaling.FitToWidth;
            style.Padding = Util.ThickScale(3);
            // FitToWidth scaling for the group button image on the quick access toolbar. Hot and
            // Pressed are cloned before the Normal group image is set, and Disabled after it.
            this[RibbonStyles.QatGroupButtonImage] = style;
            Style qatGroupButtonHot = style.Clone();
            qatGroupButtonHot.BackImage = themeImages.GetGroupOnQat(GroupOnQatState.Hot);
            Style qatGroupButtonPressed = style.Clone();
            qatGroupButtonPressed.BackImage = themeImages.GetGroupOnQat(GroupOnQatState.Pressed);
            style.BackImage = themeImages.GetGroupOnQat(GroupOnQatState.Normal);
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = qatGroupButtonHot;
            style.Pressed = qatGroupButtonPressed;

            style = new Style();
            style.HorizontalAlignment = Alignment.Stretch;
            style.VerticalAlignment = Alignment.Stretch;
            // The caption area stretches on both axes to fill the title row.
            this[RibbonStyles.WindowCaptionArea] = style;

            style = new Style();
            style.VerticalAlignment = Alignment.Near;
            style.Padding = Util.ThickScale(0, 0, 0, 2);
            // The window button area aligns to the top with a small bottom padding.
            this[RibbonStyles.WindowButtonArea] = style;

            style = new Style();
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Near;
            style.Margins = Util.ThickScale(1, 0, 0, 2);
            // The child window button area aligns its buttons to the top-left.
            this[RibbonStyles.ChildWindowButtonArea] = style;

            style = new Style();
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            // The child window buttons reuse the toolbar First (or, for 2010, Default) Hot and
            // Pressed images loaded at the top.
            this[RibbonStyles.ChildWindowButton] = style;
            Style childButtonHot = style.Clone();
            childButtonHot.BackImage = toolBarButtonFirstHot;
            Style childButtonPressed = style.Clone();
            childButtonPressed.BackImage = toolBarButtonFirstPressed;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = childButtonHot;
            style.Pressed = childButtonPressed;

            style = new Style();
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Stretch;
            style.Margins = Util.ThickScale(0, 0, 0, 2);
            // The configuration toolbar aligns near and stretches vertically, like the other
            // toolbars.
            this[RibbonStyles.ConfigToolBar] = style;

            style = new Style();
            style.Padding = Util.ThickScale(0, 2, 1, 0);
            // The bottom area draws the background used when the quick access toolbar sits below
            // the ribbon.
            style.BackImage = themeImages.GetQatBelowRibbonBackground();
            this[RibbonStyles.BottomArea] = style;

            // Contextual tab group headers use the outer text brush and 3x3 scaling of their back
            // image.
            style = new Style();
            style.ForeBrush = colorOuterText;
            style.Padding = Util.ThickScale(6, 2, 6, 2);
            style.HorizontalAlignment = Alignment.Stretch;
            style.VerticalAlignment = Alignment.Stretch;
            style.BackImageScaling = ImageScaling.Scale3x3;
            this[RibbonStyles.ContextualTabGroup] = style;

            style = new Style();
            style.BackImageScaling = ImageScaling.Scale3x3;
            style.VerticalAlignment = Alignment.Stretch;
            this[RibbonStyles.ContextualTabPlace] = style;

            // Order matters here. tabPressed is cloned while ForeBrush is still the inner text
            // brush, and then ForeBrush switches to the outer brush before tabHot is cloned. So a
            // selected tab draws its text with the inner brush, while normal and hot tabs use the
            // outer brush. tabHotPressed clones tabPressed and also keeps the inner brush.
            style = new Style();
            style.ForeBrush = colorInnerText;
            style.Padding = Util.ThickScale(10, 2, 10, 2);
            style.ChildSpacing = Util.SizeScale(2, 0);
            style.VerticalAlignment = Alignment.Center;
            this[RibbonStyles.Tab] = style;
            Style tabPressed = style.Clone();
            style.ForeBrush = colorOuterText;
            Style tabHot = style.Clone();
            tabHot.BackImage = themeImages.GetTab(RibbonTabColor.Default, RibbonTabState.Hot);
            tabPressed.BackImage = themeImages.GetTab(RibbonTabColor.Default, RibbonTabState.Selected);
            Style tabHotPressed = tabPressed.Clone();
            tabHotPressed.BackImage = themeImages.GetTab(RibbonTabColor.Default, RibbonTabState.HotSelected);
            style.Hot = tabHot;
            style.Pressed = tabPressed;
            style.HotPressed = tabHotPressed;

            // The tab image is centered and fills its slot, and it gets a Disabled variant for the
            // text.
            style = new Style();
            style.HorizontalAlignment = Alignment.Stretch;
            style.VerticalAlignment = Alignment.Center;
            style.Margins = Util.ThickScale(1, 2, 1, 2);
            style.ImageAlignment = ImageAlignment.MiddleCenter;
            style.ImageScaling = ImageScaling.Fill;
            this[RibbonStyles.TabImage] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = new Style();
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(1, 0, 0, 0);
            // HotkeyPrefix.Hide drops the ampersand marker from tab text without underlining the
            // next character.
            style.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
            style.WordWrap = false;
            this[RibbonStyles.TabText] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = new Style();
            style.VerticalAlignment = Alignment.Stretch;
            this[RibbonStyles.TabArea] = style;

            // The tab header strip draws the tab-area image anchored to the bottom center.
            style = new Style();
            style.BackImage = themeImages.GetTabArea(RibbonTabColor.Default);
            style.BackImageAlignment = ImageAlignment.BottomCenter;
            this[RibbonStyles.RibbonHeaderArea] = style;

            // The content area under the tabs draws the tab page image. DropDownStyles.TabPopup
            // uses the same image for popped-up tabs.
            style = new Style();
            style.BackImage = themeImages.GetTabPage(RibbonTabColor.Default);
            this[RibbonStyles.ContentArea] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            // Windows7 leaves TabBottomArea without a back image. Every other style tiles the
            // tab-bottom image along the area.
            style = new Style();
            if (isWindows7 == false)
            {
                style.BackImage = themeImages.GetTabBottom(RibbonTabColor.Default);
                style.BackImageScaling = ImageScaling.Tile;
            }
            this[RibbonStyles.TabBottomArea] = style;

            // buttons go next
            style = new Style();
            // Each button image style comes in a plain form and a Flip form. The Flip forms differ
            // only by ImageAllowFlip being true, and each has the usual Disabled variant.
            style.ImageAlignment = ImageAlignment.MiddleCenter;
            style.ImageScaling = ImageScaling.None;
            this[RibbonStyles.ButtonImage] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = new Style();
            style.ImageAlignment = ImageAlignment.MiddleCenter;
            style.ImageScaling = ImageScaling.None;
            style.ImageAllowFlip = true;
            this[RibbonStyles.ButtonImageFlip] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            // Split-button images fill their slot instead of keeping their natural size.
            style = new Style();
            style.ImageScaling = ImageScaling.Fill;
            this[RibbonStyles.SplitButtonImage] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = new Style();
            style.ImageScaling = ImageScaling.Fill;
            style.ImageAllowFlip = true;
            this[RibbonStyles.SplitButtonImageFlip] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            // The large button images add a one-unit ThickScale margin in the last position and
            // are not scaled.
            style = new Style();
            style.ImageAlignment = ImageAlignment.MiddleCenter;
            style.ImageScaling = ImageScaling.None;
            style.Margins = Util.ThickScale(0, 0, 0, 1);
            this[RibbonStyles.LargeButtonImage] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = new Style();
            style.ImageAlignment = ImageAlignment.MiddleCenter;
            style.ImageScaling = ImageScaling.None;
            style.ImageAllowFlip = true;
            style.Margins = Util.ThickScale(0, 0, 0, 1);
            this[RibbonStyles.LargeButtonImageFlip] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            // OuterElement stretches on both axes and is the base for LargeButtonOuter.
            style = new Style();
            style.HorizontalAlignment = Alignment.Stretch;
            style.VerticalAlignment = Alignment.Stretch;
            this[RibbonStyles.OuterElement] = style;

            // LargeButtonOuter is cloned from the stored OuterElement, so it starts with the
            // stretch alignments and adds its own margin and zero child spacing. OuterElement is
            // not given these values.
            style = style.Clone();
            style.Margins = Util.ThickScale(0, 1, 0, 0);
            style.ChildSpacing = Util.SizeScale(0, 0);
            this[RibbonStyles.LargeButtonOuter] = style;

            // Shared template for the inner parts of buttons and split buttons: inner text brush,
            // centered on both axes, child spacing of 3. Each use clones it and sets its own
            // padding.
            Style styleInner = new Style()
            {
                ForeBrush = colorInnerText,
                HorizontalAlignment = Alignment.Center,
                VerticalAlignment = Alignment.Center,
                ChildSpacing = Util.SizeScale(3, 0)
            };

            // Small button inner part. Hot and Pressed take the small button images loaded at the
            // top, and Disabled changes only the text brush.
            style = styleInner.Clone();
            style.Padding = Util.ThickScale(3, 2, 3, 2);
            this[RibbonStyles.ButtonInner] = style;
            Style buttonHot = style.Clone();
            buttonHot.BackImage = smallButtonHot;
            Style buttonPressed = style.Clone();
            buttonPressed.BackImage = smallButtonPressed;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = buttonHot;
            style.Pressed = buttonPressed;

            // Large button inner part. It follows the same pattern using the large button Hot and
            // Pressed images.
            style = styleInner.Clone();
            style.Padding = Util.ThickScale(2, 2, 2, 0);
            this[RibbonStyles.LargeButtonInner] = style;
            Style largeButtonHoter = style.Clone();
            largeButtonHoter.BackImage = largeButtonHot;
            Style largeButtonPresser = style.Clone();
            largeButtonPresser.BackImage = largeButtonPressed;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = largeButtonHoter;
            style.Pressed = largeButtonPresser;

            // The check box sets the inner brush again, the same value the template already has,
            // and aligns near with wider child spacing.
            style = styleInner.Clone();
            style.ForeBrush = colorInnerText;
            style.ChildSpacing = Util.SizeScale(5, 0);
            style.HorizontalAlignment = Alignment.Near;
            style.Padding = Util.ThickScale(3, 1);
            this[RibbonStyles.CheckBox] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            // The check box image fills its slot. The state images themselves come from
            // GetCheckBoxImage, not from this style.
            style = new Style();
            style.ImageScaling = ImageScaling.Fill;
            this[RibbonStyles.CheckBoxImage] = style;

            // Large split button upper part. Its Hot and Pressed images are fetched here directly
            // rather than taken from the locals loaded at the top.
            style = styleInner.Clone();
            style.Padding = Util.ThickScale(2, 2, 2, 1);
            this[RibbonStyles.LargeSplitButton] = style;
            Style lsbHot = style.Clone();
            lsbHot.BackImage = themeImages.GetLargeSplitButton(SplitButtonState.Hot);
            Style lsbPressed = style.Clone();
            lsbPressed.BackImage = themeImages.GetLargeSplitButton(SplitButtonState.Pressed);
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = lsbHot;
            style.Pressed = lsbPressed;

            // Large split drop-down part, using the SplitLargeDropDownState images.
            style = styleInner.Clone();
            style.Padding = Util.ThickScale(2, 0);
            this[RibbonStyles.LargeSplitDropDown] = style;
            Style lsddHot = style.Clone();
            lsddHot.BackImage = themeImages.GetLargeSplitDropDown(SplitLargeDropDownState.Hot);
            Style lsddPressed = style.Clone();
            lsddPressed.BackImage = themeImages.GetLargeSplitDropDown(SplitLargeDropDownState.Pressed);
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = lsddHot;
            style.Pressed = lsddPressed;

            // Small split button. Hot reuses the local loaded at the top, while Pressed is fetched
            // here.
            style = styleInner.Clone();
            style.Padding = Util.ThickScale(3, 2);
            this[RibbonStyles.SmallSplitButton] = style;
            Style ssbHot = style.Clone();
            ssbHot.BackImage = smallSplitButtonHot;
            Style ssbPressed = style.Clone();
            ssbPressed.BackImage = themeImages.GetSmallSplitButton(SplitButtonState.Pressed);
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = ssbHot;
            style.Pressed = ssbPressed;

            // Small split drop-down. Hot reuses the local loaded at the top, while Pressed is
            // fetched here.
            style = styleInner.Clone();
            style.Padding = Util.ThickScale(2, 2, 4, 2);
            this[RibbonStyles.SmallSplitDropDown] = style;
            Style ssddHot = style.Clone();
            ssddHot.BackImage = smallSplitDropDownHot;
            Style ssddPressed = style.Clone();
            ssddPressed.BackImage = themeImages.GetSmallSplitDropDown(SplitDropDownState.Pressed);
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = ssddHot;
            style.Pressed = ssddPressed;

            style = new Style();
            style.HorizontalAlignment = Alignment.Stretch;
            style.VerticalAlignment = Alignment.Center;
            style.ChildSpacing = Util.SizeScale(2, 0);
            // Cell holding text and an arrow side by side, stretched horizontally with a gap of 2.
            this[RibbonStyles.Text2ArrowCell] = style;

            style = new Style();
            style.BackImage = themeImages.GetGroupItemSeparator();
            style.Margins = Util.ThickScale(1, 8, 1, 10);
            // Separator between group items. The margins keep it clear of the group's top and
            // bottom edges.
            this[RibbonStyles.GroupItemSeparator] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = new Style();
            style.ImageScaling = ImageScaling.Fill;
            // The Windows7 application icon fills its slot.
            this[RibbonStyles.Win7Icon] = style;

            style = new Style();
            style.VerticalAlignment = Alignment.Near;
            style.Padding = Util.ThickScale(2, 3, 0, 0);
            this[RibbonStyles.Win7IconArea] = style;

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(3, 0);
            style.ChildSpacing = Util.SizeScale(3, 0);
            // The outer part of the text box carries the label text with the inner brush and has a
            // Disabled variant.
            this[RibbonStyles.TextBoxOuter] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            // textBoxHot is cloned before Disabled exists and receives no image of its own.
            // Disabled gets both the disabled brush and the disabled text-box area image read from
            // the field set earlier.
            style = new Style();
            style.WordWrap = false;
            this[RibbonStyles.TextBoxInner] = style;
            Style textBoxHot = style.Clone();
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Disabled.BackImage = _textBoxAreaDisabled;
            style.Hot = textBoxHot;

            // Fixed white text on black, independent of visual style. The local textBoxHot is
            // reassigned to a fresh clone of this style.
            style = new Style();
            style.ForeBrush = Brushes.White;
            style.BackBrush = Brushes.Black;
            style.Padding = Util.ThickScale(1);
            style.WordWrap = false;
            this[RibbonStyles.TextBoxOnGlass] = style;
            textBoxHot = style.Clone();
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = textBoxHot;

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.VerticalAlignment = Alignment.Center;
            style.ChildSpacing = Util.SizeScale(3, 0);
            // The ribbon combo box uses the shared small button images for Hot and Pressed.
            this[RibbonStyles.ComboBox] = style;
            Style comboBoxHot = style.Clone();
            comboBoxHot.BackImage = smallButtonHot;
            Style comboBoxPressed = style.Clone();
            comboBoxPressed.BackImage = smallButtonPressed;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = comboBoxHot;
            style.Pressed = comboBoxPressed;

            style = new Style();
            style.BackImageScaling = ImageScaling.Fill;
            // Disabled is cloned before the Normal arrow is set, so it ends up with only the
            // disabled arrow image.
            this[RibbonStyles.SpinUpArrow] = style;
            style.Disabled = style.Clone();
            style.BackImage = themeImages.GetSpinUpDownArrow(SpinUpDownArrowState.UpNormal);
            style.Disabled.BackImage = themeImages.GetSpinUpDownArrow(SpinUpDownArrowState.UpDisabled);

            style = new Style();
            style.BackImageScaling = ImageScaling.Fill;
            // Same clone-first order for the down arrow.
            this[RibbonStyles.SpinDownArrow] = style;
            style.Disabled = style.Clone();
            style.BackImage = themeImages.GetSpinUpDownArrow(SpinUpDownArrowState.DownNormal);
            style.Disabled.BackImage = themeImages.GetSpinUpDownArrow(SpinUpDownArrowState.DownDisabled);

            style = new Style();
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            // Hot, Pressed and Disabled are plain clones with no images of their own. The spin
            // button images loaded into fields are exposed separately through the SpinUp and
            // SpinDown properties.
            this[RibbonStyles.SpinUpButton] = style;
            Style spinUpHot = style.Clone();
            Style spinUpPressed = style.Clone();
            style.Disabled = style.Clone();
            style.Hot = spinUpHot;
            style.Pressed = spinUpPressed;

            style = new Style();
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            // Same structure for the down spin button.
            this[RibbonStyles.SpinDownButton] = style;
            Style spinDownHot = style.Clone();
            Style spinDownPressed = style.Clone();
            style.Disabled = style.Clone();
            style.Hot = spinDownHot;
            style.Pressed = spinDownPressed;

            style = new Style();
            style.VerticalAlignment = Alignment.Center;
            style.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
            style.WordWrap = false;
            // Base for the content styles that follow: centered vertically, hidden hotkey prefix,
            // no word wrap.
            this[RibbonStyles.Content] = style;

            // innerContent keeps a reference to the Content style, so each variant below is cloned
            // from it after it is fully set up.
            Style innerContent = style;

            style = innerContent.Clone();
            // Menu content shows the hotkey underline, unlike the other content variants, which
            // hide it.
            style.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
            this[RibbonStyles.MenuContent] = style;

            style = innerContent.Clone();
            style.VerticalAlignment = Alignment.Near;
            // Content2 aligns to the top instead of the center.
            this[RibbonStyles.Content2] = style;

            style = innerContent.Clone();
            style.ForeBrush = colorInnerText;
            // InnerText and OuterText differ only in their normal text brush. Each gets a Disabled
            // variant that uses the disabled brush.
            this[RibbonStyles.InnerText] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = innerContent.Clone();
            style.ForeBrush = colorOuterText;
            this[RibbonStyles.OuterText] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;


            style = new Style();
            style.ForeBrush = colorInnerText;
            style.Padding = Util.ThickScale(3, 1, 4, 2);
            style.ChildSpacing = Util.SizeScale(3, 0);
            style.HorizontalAlignment = Alignment.Stretch;
            style.VerticalAlignment = Alignment.Center;
            // A ribbon label stretches horizontally and centers its text vertically.
            this[RibbonStyles.Label] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = new Style();
            style.ImageScaling = ImageScaling.Fill;
            style.Padding = Util.ThickScale(1);
            // The drop-down element fills its image with one unit of padding.
            this[RibbonStyles.DropDown] = style;
          
            style = new Style();
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Stretch;
            // The ribbon toolbar aligns near and stretches vertically.
            this[RibbonStyles.ToolBar] = style;

            style = new Style();
            this[RibbonStyles.WinButtonArea] = style;

            style = new Style();
            style.HorizontalAlignment = Alignment.Near;
            // The top host aligns its content near.
            this[RibbonStyles.TopHost] = style;

            style = new Style();
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Stretch;
            this[RibbonStyles.TopToolBar] = style;

            style = new Style();
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Stretch;
            style.Padding = Util.ThickScale(0, 0, 1, 2);
            // The bottom toolbar adds padding on the last two ThickScale sides.
            this[RibbonStyles.BottomToolBar] = style;

            style = new Style();
            // The status bar root has no settings of its own, which still gives the slot a
            // non-null style.
            this[RibbonStyles.StatusBar] = style;

            /////////////////////////////////
            #endregion RibbonStyles
            /////////////////////////////////

            /////////////////////////////////
            #region GroupStyles

            style = new Style();
            // Margin for a group shown in a popup.
            style.Margins = Util.ThickScale(1, 1, 0, 0);
            this[GroupStyles.PopupGroup] = style;

            style = new Style();
            style.Margins = Util.ThickScale(3, 2, 1, 1);
            // FirstGroup and NextGroup differ only in the first ThickScale value, 3 versus 0. The
            // remaining values of 2, 1 and 1 are the same.
            this[GroupStyles.FirstGroup] = style;

            style = new Style();
            style.Margins = Util.ThickScale(0, 2, 1, 1);
            this[GroupStyles.NextGroup] = style;

            style = new Style();
            style.HorizontalAlignment = Alignment.Center;
            // The expanded group pane draws the Normal group image, and Hot swaps in the Hot
            // image. Hot is cloned before Normal is assigned.
            this[GroupStyles.CenterPane] = style;
            Style centerPaneHot = style.Clone();
            centerPaneHot.BackImage = themeImages.GetExpandedGroup(RibbonTabColor.Default, ExpandedGroupState.Hot);
            style.BackImage = themeImages.GetExpandedGroup(RibbonTabColor.Default, ExpandedGroupState.Normal);
            style.Hot = centerPaneHot;

            style = new Style();
            style.Padding = Util.ThickScale(5 ,2, 6, 0);
            style.VerticalAlignment = Alignment.Center;
            style.ChildSpacing = Util.SizeScale(2, 1);
            // Group content area with two-dimensional child spacing (2, 1).
            this[GroupStyles.ContentArea] = style;

            style = new Style();
            style.VerticalAlignment = Alignment.Far;
            style.Padding = Util.ThickScale(3, 0);
            // The caption area aligns far vertically. Its Hot variant is cloned before the Normal
            // caption image is set.
            this[GroupStyles.CaptionArea] = style;

            Style groupCaptionHot = style.Clone();
            groupCaptionHot.BackImage = themeImages.GetGroupCaption(RibbonTabColor.Default, ExpandedGroupState.Hot);
            style.BackImage = themeImages.GetGroupCaption(RibbonTabColor.Default, ExpandedGroupState.Normal);
            style.Hot = groupCaptionHot;

            style = new Style();
            style.HorizontalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(1, 0, 1, 1);
            // LabelArea and LabelAreaTrimmed differ only in horizontal alignment, Center versus
            // Stretch.
            this[GroupStyles.LabelArea] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = new Style();
            style.HorizontalAlignment = Alignment.Stretch;
            style.Padding = Util.ThickScale(1, 0, 1, 1);
            this[GroupStyles.LabelAreaTrimmed] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = new Style();
            // Group labels use their own GroupLabel brush rather than the inner text brush.
            style.ForeBrush = GetBrush(ThemeTextBrush.GroupLabel);
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            style.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
            style.WordWrap = false;
            this[GroupStyles.Label] = style;
            style.Disabled = style.Clone();
            // Office2007Black draws a disabled group label in LightGray. Every other style uses
            // the theme's disabled brush.
            if (ribbonStyle == VisualStyle.Office2007Black)
            {
                style.Disabled.ForeBrush = Brushes.LightGray;
            }
            else
            {
                style.Disabled.ForeBrush = colorDisabled;
            }

            style = new Style();
            style.VerticalAlignment = Alignment.Far;
            style.Padding = Util.ThickScale(0, 0, 0, 3);
            // The dialog launcher's outer cell aligns far vertically.
            this[GroupStyles.LauncherOuter] = style;

            style = new Style();
            style.BackImage = themeImages.GetDialogLauncher(DialogLauncherState.Normal);
            style.BackImageScaling = ImageScaling.Fill;
            // Unlike most styles here, the launcher's Disabled variant swaps the back image to the
            // disabled launcher instead of changing the text brush.
            this[GroupStyles.LauncherInner] = style;
            Style launcherHot = style.Clone();
            launcherHot.BackImage = themeImages.GetDialogLauncher(DialogLauncherState.Hot);
            Style launcherPressed = style.Clone();
            launcherPressed.BackImage = themeImages.GetDialogLauncher(DialogLauncherState.Pressed);
            style.Disabled = style.Clone();
            style.Disabled.BackImage = themeImages.GetDialogLauncher(DialogLauncherState.Disabled);
            style.Hot = launcherHot;
            style.Pressed = launcherPressed;

            style = new Style();
            style.Margins = Util.ThickScale(3, 2, 2, 2);
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Near;
            // FirstButtonOuter and NextButtonOuter differ only in the first ThickScale margin
            // value, 3 versus 1.
            this[GroupStyles.FirstButtonOuter] = style;

            style = new Style();
            style.Margins = Util.ThickScale(1, 2, 2, 2);
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Near;
            this[GroupStyles.NextButtonOuter] = style;

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.Padding = Util.ThickScale(4, 3, 4, 4);
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Near;
            // The button shown for a collapsed group. Hot and Pressed are cloned before the Normal
            // collapsed-group image is set, and Disabled after it, so Disabled keeps the Normal
            // image.
            this[GroupStyles.ButtonInner] = style;
            Style groupButtonHot = style.Clone();
            groupButtonHot.BackImage = themeImages.GetCollapsedGroup(RibbonTabColor.Default, CollapsedGroupState.Hot);
            Style groupButtonPressed = style.Clone();
            groupButtonPressed.BackImage = themeImages.GetCollapsedGroup(RibbonTabColor.Default, CollapsedGroupState.Pressed);
            style.BackImage = themeImages.GetCollapsedGroup(RibbonTabColor.Default, CollapsedGroupState.Normal);
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = groupButtonHot;
            style.Pressed = groupButtonPressed;

            style = new Style();
            style.Margins = Util.ThickScale(4, 2, 4, 0);
            style.Padding = Util.ThickScale(7, 5, 8, 10);
            style.ImageAlignment = ImageAlignment.TopCenter;
            style.ImageScaling = ImageScaling.FitToWidth;
            style.BackImage = themeImages.GetGroupImageBox();
            style.BackImageAlignment = ImageAlignment.MiddleCenter;
            style.BackImageScaling = ImageScaling.FitToWidth;
            // The image box inside a collapsed group's button. Its image and background both use
            // FitToWidth scaling.
            this[GroupStyles.ButtonImage] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            /////////////////////////////////
            #endregion GroupStyles
            /////////////////////////////////

            /////////////////////////////////
            #region ToolBarStyles

            style = new Style();
            // Item is the base for toolbar items. For 2010 styles every position uses the Default
            // toolbar image. Other styles use the First image here, and the Center, Left and Right
            // variants below use their own positions.
            style.ForeBrush = colorInnerText;
            style.Padding = Util.ThickScale(4, 1);
            style.ChildSpacing = Util.SizeScale(3, 0);
            style.VerticalAlignment = Alignment.Center;
            if (isOffice2010Style == true)
                style.BackImage = themeImages.GetToolBarButton(ToolBarItemPosition.Default, ToolBarButtonState.Normal);
            else
                style.BackImage = themeImages.GetToolBarButton(ToolBarItemPosition.First, ToolBarButtonState.Normal);
            this[ToolBarStyles.Item] = style;
            // Cloned from Item before Disabled is added. It serves as the base for ItemCenter,
            // ItemLeft, ItemRight and the split styles below.
            Style toolBarPressedButton = style.Clone();

            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            // Button clones the finished Item, replaces Disabled with a fresh clone of itself, and
            // adds Hot and Pressed using the First or Default images loaded at the top.
            style = style.Clone();
            this[ToolBarStyles.Button] = style;
            Style toolBarButtonHot = style.Clone();
            toolBarButtonHot.BackImage = toolBarButtonFirstHot;
            Style toolBarButtonPressed = style.Clone();
            toolBarButtonPressed.BackImage = toolBarButtonFirstPressed;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = toolBarButtonHot;
            style.Pressed = toolBarButtonPressed;

            // ItemCenter uses the Middle position, or Default for 2010 styles.
            style = toolBarPressedButton.Clone();
            if (isOffice2010Style == true)
                style.BackImage = themeImages.GetToolBarButton(ToolBarItemPosition.Default, ToolBarButtonState.Normal);
            else
                style.BackImage = themeImages.GetToolBarButton(ToolBarItemPosition.Middle, ToolBarButtonState.Normal);
            this[ToolBarStyles.ItemCenter] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = style.Clone();
            // ButtonCenter is a clone of the finished ItemCenter. It fetches its own Middle (or
            // Default) Hot and Pressed images.
            this[ToolBarStyles.ButtonCenter] = style;
            Style toolBarButtonCenterHot = style.Clone();
            if(isOffice2010Style == true)
                toolBarButtonCenterHot.BackImage = themeImages.GetToolBarButton(ToolBarItemPosition.Default, ToolBarButtonState.Hot);
            else
                toolBarButtonCenterHot.BackImage = themeImages.GetToolBarButton(ToolBarItemPosition.Middle, ToolBarButtonState.Hot);
            Style toolBarButtonCenterPressed = style.Clone();
            if(isOffice2010Style == true)
                toolBarButtonCenterPressed.BackImage = themeImages.GetToolBarButton(ToolBarItemPosition.Default, ToolBarButtonState.Pressed);
            else
                toolBarButtonCenterPressed.BackImage = themeImages.GetToolBarButton(ToolBarItemPosition.Middle, ToolBarButtonState.Pressed);
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = toolBarButtonCenterHot;
            style.Pressed = toolBarButtonCenterPressed;

            style = toolBarPressedButton.Clone();
            if(isOffice2010Style == true)
                style.BackImage = themeImages.GetToolBarButton(ToolBarItemPosition.Default, ToolBarButtonState.Normal);
            else
                style.BackImage = themeImages.GetToolBarButton(ToolBarItemPosition.Left, ToolBarButtonState.Normal);
            // ItemLeft uses the Left position, or Default for 2010 styles.
            this[ToolBarStyles.ItemLeft] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = style.Clone();
            // ButtonLeft follows the same pattern with Left-position Hot and Pressed images.
            this[ToolBarStyles.ButtonLeft] = style;
            Style toolBarButtonLeftHot = style.Clone();
            if(isOffice2010Style == true)
                toolBarButtonLeftHot.BackImage = themeImages.GetToolBarButton(ToolBarItemPosition.Default, ToolBarButtonState.Hot);
            else
                toolBarButtonLeftHot.BackImage = themeImages.GetToolBarButton(ToolBarItemPosition.Left, ToolBarButtonState.Hot);
            Style toolBarButtonLeftPressed = style.Clone();
            if(isOffice2010Style == true)
                toolBarButtonLeftPressed.BackImage = themeImages.GetToolBarButton(ToolBarItemPosition.Default, ToolBarButtonState.Pressed);
            else
                toolBarButtonLeftPressed.BackImage = themeImages.GetToolBarButton(ToolBarItemPosition.Left, ToolBarButtonState.Pressed);
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = toolBarButtonLeftHot;
            style.Pressed = toolBarButtonLeftPressed;

            style = toolBarPressedButton.Clone();
            if(isOffice2010Style == true)
                style.BackImage = themeImages.GetToolBarButton(ToolBarItemPosition.Default, ToolBarButtonState.Normal);
            else
                style.BackImage = themeImages.GetToolBarButton(ToolBarItemPosition.Right, ToolBarButtonState.Normal);
            // ItemRight uses the Right position, or Default for 2010 styles.
            this[ToolBarStyles.ItemRight] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = style.Clone();
            // ButtonRight follows the same pattern with Right-position Hot and Pressed images.
            this[ToolBarStyles.ButtonRight] = style;
            Style toolBarButtonRightHot = style.Clone();
            if (isOffice2010Style == true)
                toolBarButtonRightHot.BackImage = themeImages.GetToolBarButton(ToolBarItemPosition.Default, ToolBarButtonState.Hot);
            else
                toolBarButtonRightHot.BackImage = themeImages.GetToolBarButton(ToolBarItemPosition.Right, ToolBarButtonState.Hot);
            Style toolBarButtonRightPressed = style.Clone();
            if (isOffice2010Style == true)
                toolBarButtonRightPressed.BackImage = themeImages.GetToolBarButton(ToolBarItemPosition.Default, ToolBarButtonState.Pressed);
            else
                toolBarButtonRightPressed.BackImage = themeImages.GetToolBarButton(ToolBarItemPosition.Right, ToolBarButtonState.Pressed);
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = toolBarButtonRightHot;
            style.Pressed = toolBarButtonRightPressed;

            style = toolBarPressedButton.Clone();
            // The back image is cleared, so split parts draw no background in their normal state.
            // toolBarSplitInner takes a copy at this point, before Hot, Pressed and Disabled are
            // added, and is the base for the other split styles.
            style.BackImage = null;
            style.Padding = Util.ThickScale(4, 2, 3, 2);
            this[ToolBarStyles.SplitButtonCenter] = style;
            Style toolBarSplitInner = style.Clone();

            Style toolBarSplitButtonCenterHot = style.Clone();
            Style toolBarSplitButtonCenterPressed = style.Clone();
            if (isOffice2010Style == true)
            {
                toolBarSplitButtonCenterHot.BackImage = themeImages.GetToolBarSplitButton(ToolBarItemPosition.Default, ToolBarSplitButtonState.Hot);
                toolBarSplitButtonCenterPressed.BackImage = themeImages.GetToolBarSplitButton(ToolBarItemPosition.Default, ToolBarSplitButtonState.Pressed);
            }
            else
            {
                toolBarSplitButtonCenterHot.BackImage = themeImages.GetToolBarSplitButton(ToolBarItemPosition.Middle, ToolBarSplitButtonState.Hot);
                toolBarSplitButtonCenterPressed.BackImage = themeImages.GetToolBarSplitButton(ToolBarItemPosition.Middle, ToolBarSplitButtonState.Pressed);
            }
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = toolBarSplitButtonCenterHot;
            style.Pressed = toolBarSplitButtonCenterPressed;

            style = toolBarSplitInner.Clone();
            // The left split part uses the First position, or Default for 2010 styles.
            this[ToolBarStyles.SplitButtonLeft] = style;
            Style toolBarSplitButtonLeftHot = style.Clone();
            Style toolBarSplitButtonLeftPressed = style.Clone();
            if (isOffice2010Style == true)
            {
                toolBarSplitButtonLeftHot.BackImage = themeImages.GetToolBarSplitButton(ToolBarItemPosition.Default, ToolBarSplitButtonState.Hot);
                toolBarSplitButtonLeftPressed.BackImage = themeImages.GetToolBarSplitButton(ToolBarItemPosition.Default, ToolBarSplitButtonState.Pressed);
            }
            else
            {
                toolBarSplitButtonLeftHot.BackImage = themeImages.GetToolBarSplitButton(ToolBarItemPosition.First, ToolBarSplitButtonState.Hot);
                toolBarSplitButtonLeftPressed.BackImage = themeImages.GetToolBarSplitButton(ToolBarItemPosition.First, ToolBarSplitButtonState.Pressed);
            }
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = toolBarSplitButtonLeftHot;
            style.Pressed = toolBarSplitButtonLeftPressed;

            style = toolBarSplitInner.Clone();
            style.Padding = Util.ThickScale(2, 2, 4, 2);
            this[ToolBarStyles.SplitDropDownCenter] = style;
            // toolBarSplitDropDownCenter keeps the padding set on this drop-down part and is the
            // base for SplitDropDownRight.
            Style toolBarSplitDropDownCenter = style.Clone();
            Style toolBarSplitDropDownCenterHot = style.Clone();
            Style toolBarSplitDropDownCenterPressed = style.Clone();
            if (isOffice2010Style == true)
            {
                toolBarSplitDropDownCenterHot.BackImage = themeImages.GetToolBarSplitDropDown(ToolBarItemPosition.Default, ToolBarSplitDropDownState.Hot);
                toolBarSplitDropDownCenterPressed.BackImage = themeImages.GetToolBarSplitDropDown(ToolBarItemPosition.Default, ToolBarSplitDropDownState.Pressed);
            }
            else
            {
                toolBarSplitDropDownCenterHot.BackImage = themeImages.GetToolBarSplitDropDown(ToolBarItemPosition.Middle, ToolBarSplitDropDownState.Hot);
                toolBarSplitDropDownCenterPressed.BackImage = themeImages.GetToolBarSplitDropDown(ToolBarItemPosition.Middle, ToolBarSplitDropDownState.Pressed);
            }
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = toolBarSplitDropDownCenterHot;
            style.Pressed = toolBarSplitDropDownCenterPressed;

            style = toolBarSplitDropDownCenter.Clone();
            // The right drop-down part uses the Last position, or Default for 2010 styles.
            this[ToolBarStyles.SplitDropDownRight] = style;
            Style toolBarSplitDropDownRightHot = style.Clone();
            Style toolBarSplitDropDownRightPressed = style.Clone();
            if (isOffice2010Style == true)
            {
                toolBarSplitDropDownRightHot.BackImage = themeImages.GetToolBarSplitDropDown(ToolBarItemPosition.Default, ToolBarSplitDropDownState.Hot);
                toolBarSplitDropDownRightPressed.BackImage = themeImages.GetToolBarSplitDropDown(ToolBarItemPosition.Default, ToolBarSplitDropDownState.Pressed);
            }
            else
            {
                toolBarSplitDropDownRightHot.BackImage = themeImages.GetToolBarSplitDropDown(ToolBarItemPosition.Last, ToolBarSplitDropDownState.Hot);
                toolBarSplitDropDownRightPressed.BackImage = themeImages.GetToolBarSplitDropDown(ToolBarItemPosition.Last, ToolBarSplitDropDownState.Pressed);
            }
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = toolBarSplitDropDownRightHot;
            style.Pressed = toolBarSplitDropDownRightPressed;

            style = new Style();
            style.BackImage = themeImages.GetToolBarItemSeparator();
            // The toolbar separator uses only the separator back image.
            this[ToolBarStyles.Separator] = style;
            
            /////////////////////////////////
            #endregion ToolBarStyles
            /////////////////////////////////

            //////////////////////////////////
            #region OuterStyles

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.Padding = Util.ThickScale(3, 1);
            style.ChildSpacing = Util.SizeScale(3, 0);
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            this[OuterStyles.Item] = style;

            // toolBarOuter is cloned before Item's ForeBrush switches to the outer brush, so it
            // carries the inner brush. Each outer style cloned from it takes its Hot, Pressed and
            // Disabled clones first and then switches its own normal text to the outer brush. As a
            // result, normal text uses the outer brush while Hot and Pressed keep the inner brush.
            Style toolBarOuter = style.Clone();
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.ForeBrush = colorOuterText;

            style = toolBarOuter.Clone();
            // The outer Button reuses the First (or Default) toolbar Hot and Pressed images loaded
            // at the top.
            this[OuterStyles.Button] = style;
            Style settingsButtonHot = style.Clone();
            settingsButtonHot.BackImage = toolBarButtonFirstHot;
            Style settingsButtonPressed = style.Clone();
            settingsButtonPressed.BackImage = toolBarButtonFirstPressed;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.ForeBrush = colorOuterText;
            style.Hot = settingsButtonHot;
            style.Pressed = settingsButtonPressed;

            style = new Style();
            style.BackImage = themeImages.GetTitleBarSeparator();
            style.Margins = Util.ThickScale(2, 0);
            // The separator between outer items uses the title bar separator image.
            this[OuterStyles.Separator] = style;

            style = toolBarOuter.Clone();
            // The outer split button uses the First (or Default) toolbar split-button images.
            this[OuterStyles.SplitButton] = style;
            Style toolBarSplitButtonHot = style.Clone();
            if (isOffice2010Style == true)
                toolBarSplitButtonHot.BackImage = themeImages.GetToolBarSplitButton(ToolBarItemPosition.Default, ToolBarSplitButtonState.Hot);
            else
                toolBarSplitButtonHot.BackImage = themeImages.GetToolBarSplitButton(ToolBarItemPosition.First, ToolBarSplitButtonState.Hot);
            Style toolBarSplitButtonPressed = style.Clone();
            if (isOffice2010Style == true)
                toolBarSplitButtonPressed.BackImage = themeImages.GetToolBarSplitButton(ToolBarItemPosition.Default, ToolBarSplitButtonState.Pressed);
            else
                toolBarSplitButtonPressed.BackImage = themeImages.GetToolBarSplitButton(ToolBarItemPosition.First, ToolBarSplitButtonState.Pressed);
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.ForeBrush = colorOuterText;
            style.Hot = toolBarSplitButtonHot;
            style.Pressed = toolBarSplitButtonPressed;

            style = toolBarOuter.Clone();
            // The outer split drop-down uses the Last (or Default) toolbar split-drop-down images.
            this[OuterStyles.SplitDropDown] = style;
            Style toolBarSplitDropDownHot = style.Clone();
            if (isOffice2010Style == true)
                toolBarSplitDropDownHot.BackImage = themeImages.GetToolBarSplitDropDown(ToolBarItemPosition.Default, ToolBarSplitDropDownState.Hot);
            else
                toolBarSplitDropDownHot.BackImage = themeImages.GetToolBarSplitDropDown(ToolBarItemPosition.Last, ToolBarSplitDropDownState.Hot);
            Style toolBarSplitDropDownPressed = style.Clone();
            if (isOffice2010Style == true)
                toolBarSplitDropDownPressed.BackImage = themeImages.GetToolBarSplitDropDown(ToolBarItemPosition.Default, ToolBarSplitDropDownState.Pressed);
            else
                toolBarSplitDropDownPressed.BackImage = themeImages.GetToolBarSplitDropDown(ToolBarItemPosition.Last, ToolBarSplitDropDownState.Pressed);
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.ForeBrush = colorOuterText;
            style.Hot = toolBarSplitDropDownHot;
            style.Pressed = toolBarSplitDropDownPressed;

            /////////////////////////////////
            #endregion OuterStyles
            /////////////////////////////////

            /////////////////////////////////
            #region StatusBarStyles

            style = new Style();
            style.HorizontalAlignment = Alignment.Stretch;
            style.VerticalAlignment = Alignment.Stretch;
            style.Margins = Util.ThickScale(0, 1, 0, 0);
            // The outer cell of a status bar button stretches on both axes.
            this[StatusBarStyles.ButtonOuter] = style;

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(3, 0);
            style.ChildSpacing = Util.SizeScale(3, 0);
            // Same order as the outer styles: Hot and Pressed are cloned while the inner brush is
            // set, then the normal text switches to the outer brush. Status bar buttons therefore
            // show outer-colored text until hovered.
            this[StatusBarStyles.ButtonInner] = style;
            Style barButtonHot = style.Clone();
            barButtonHot.BackImage = smallButtonHot;
            Style barButtonPressed = style.Clone();
            barButtonPressed.BackImage = smallButtonPressed;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.ForeBrush = colorOuterText;
            style.Hot = barButtonHot;
            style.Pressed = barButtonPressed;

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(4, 0, 3, 0);
            style.ChildSpacing = Util.SizeScale(3, 0);
            // The status bar small split button follows the same brush order. Pressed fetches its
            // own image.
            this[StatusBarStyles.SmallSplitButton] = style;
            Style barSplitButtonHot = style.Clone();
            barSplitButtonHot.BackImage = smallSplitButtonHot;
            Style barSplitButtonPressed = style.Clone();
            barSplitButtonPressed.BackImage = themeImages.GetSmallSplitButton(SplitButtonState.Pressed);
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.ForeBrush = colorOuterText;
            style.Hot = barSplitButtonHot;
            style.Pressed = barSplitButtonPressed;

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(2, 0, 3, 0);
            style.ChildSpacing = Util.SizeScale(3, 0);
            // The status bar split drop-down follows the same pattern with the drop-down images.
            this[StatusBarStyles.SmallSplitDropDown] = style;
            Style barSplitDropDownHot = style.Clone();
            barSplitDropDownHot.BackImage = smallSplitDropDownHot;
            Style barSplitDropDownPressed = style.Clone();
            barSplitDropDownPressed.BackImage = themeImages.GetSmallSplitDropDown(SplitDropDownState.Pressed);
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.ForeBrush = colorOuterText;
            style.Hot = barSplitDropDownHot;
            style.Pressed = barSplitDropDownPressed;

            // A fixed white background with a one-unit LightSteelBlue border, whatever the visual
            // style. Hot changes only the border, to SteelBlue.
            style = new Style();
            style.ForeBrush = colorInnerText;
            style.Padding = Util.ThickScale(3, 0, 0, 0);
            style.BackBrush = Brushes.White;
            style.Border = Util.ThickScale(1);
            style.BorderBrush = Brushes.LightSteelBlue;
            style.WordWrap = false;
            this[StatusBarStyles.TextBoxInner] = style;
            Style barTextBoxHot = style.Clone();
            barTextBoxHot.BorderBrush = Brushes.SteelBlue;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = barTextBoxHot;

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(3, 0, 4, 0);
            style.ChildSpacing = Util.SizeScale(3, 0);
            // The status bar combo box uses the shared small button images and the same brush
            // order as the status bar buttons.
            this[StatusBarStyles.ComboBox] = style;
            Style barComboBoxHot = style.Clone();
            barComboBoxHot.BackImage = smallButtonHot;
            Style barComboBoxPressed = style.Clone();
            barComboBoxPressed.BackImage = smallButtonPressed;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.ForeBrush = colorOuterText;
            style.Hot = barComboBoxHot;
            style.Pressed = barComboBoxPressed;

            style = new Style();
            style.VerticalAlignment = Alignment.Center;
            style.HorizontalAlignment = Alignment.Near;
            style.BackImage = themeImages.GetStatusBarNotificationsArea();
            // The notifications area draws its own background image and aligns its items near.
            this[StatusBarStyles.NotificationsArea] = style;

            style = new Style();
            style.ForeBrush = colorOuterText;
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(3, 0);
            style.Margins = Util.ThickScale(0, 0, 0, 1);
            style.ChildSpacing = Util.SizeScale(3, 0);
            // Status bar text uses the outer brush and has a Disabled variant.
            this[StatusBarStyles.TextArea] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = new Style();
            style.HorizontalAlignment = Alignment.Stretch;
            style.VerticalAlignment = Alignment.Stretch;
            style.Padding = Util.ThickScale(0, 1);
            style.Margins = Util.ThickScale(0, 0, 0, 1);
            this[StatusBarStyles.TextCell] = style;

            // Item separators stretch vertically with one unit of margin on each side.
            style = new Style();
            style.VerticalAlignment = Alignment.Stretch;
            style.Margins = Util.ThickScale(1, 0);
            style.BackImage = themeImages.GetStatusBarItemSeparator();
            this[StatusBarStyles.ItemSeparator] = style;

            style = new Style();
            style.BackImage = themeImages.GetStatusBarAreaSeparator();
            this[StatusBarStyles.AreaSeparator] = style;

            style = new Style();
            // ViewControlsArea and SizingGripArea share the same controls-area background. The
            // grip area aligns far on both axes to sit in the corner.
            style.VerticalAlignment = Alignment.Center;
            style.BackImage = themeImages.GetStatusBarControlsArea();
            this[StatusBarStyles.ViewControlsArea] = style;

            style = new Style();
            style.VerticalAlignment = Alignment.Far;
            style.HorizontalAlignment = Alignment.Far;
            style.BackImage = themeImages.GetStatusBarControlsArea();
            this[StatusBarStyles.SizingGripArea] = style;

            style = new Style();
            // The sizing grip image fills its slot.
            style.BackImage = themeImages.GetResizeGripper();
            style.BackImageScaling = ImageScaling.Fill;
            this[StatusBarStyles.SizingGrip] = style;

            /////////////////////////////////
            #endregion StatusBarStyles
            /////////////////////////////////

            /////////////////////////////////
            #region ComboTextStyles

            style = new Style();
            // The text-area images are read through properties, so this block depends on the
            // fields set near the top. Hot is cloned before any back image is set and gets the Hot
            // area. Disabled is cloned before the Normal area is assigned, so it carries only the
            // disabled area.
            style.BackImageScaling = ImageScaling.Scale3x3;
            style.Padding = Util.ThickScale(3, 0, 1, 0);
            style.VerticalAlignment = Alignment.Center;
            this[ComboTextStyles.ComboBoxInnerPanel] = style;
            Style comboBoxPanelHot = style.Clone();
            comboBoxPanelHot.BackImage = ComboBoxTextAreaHot;
            style.Disabled = style.Clone();
            style.Disabled.BackImage = ComboBoxTextAreaDisabled;
            style.BackImage = ComboBoxTextArea;
            style.Hot = comboBoxPanelHot;

            // Same construction as ComboBoxInnerPanel, but with the OnSB text-area images.
            style = new Style();
            style.BackImageScaling = ImageScaling.Scale3x3;
            style.Padding = Util.ThickScale(3, 0, 1, 0);
            style.VerticalAlignment = Alignment.Center;
            this[ComboTextStyles.ComboBoxInnerPanelQS] = style;
            Style comboBoxPanelQSHot = style.Clone();
            comboBoxPanelQSHot.BackImage = ComboBoxTextAreaOnSBHot;
            style.Disabled = style.Clone();
            style.Disabled.BackImage = ComboBoxTextAreaOnSBDisabled;
            style.BackImage = ComboBoxTextAreaOnSB;
            style.Hot = comboBoxPanelQSHot;

            style = new Style();
            style.VerticalAlignment = Alignment.Stretch;
            // The outer combo panel stretches vertically.
            this[ComboTextStyles.ComboBoxOuterPanel] = style;

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(3, 0, 1, 0);
            style.ChildSpacing = Util.SizeScale(3, 0);
            // ComboEditBoxOuter is cloned from the finished ComboEditBox and changes only the
            // normal text brush to the outer brush.
            this[ComboTextStyles.ComboEditBox] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style = style.Clone();
            style.ForeBrush = colorOuterText;
            this[ComboTextStyles.ComboEditBoxOuter] = style;

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.VerticalAlignment = Alignment.Center;
            // HotkeyPrefix.None draws ampersands as ordinary characters, so combo text containing
            // '&' is shown literally.
            style.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            style.WordWrap = false;
            this[ComboTextStyles.ComboText] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            // Hot and Pressed are assigned the same Style object, so a change to one also appears
            // in the other.
            style = new Style();
            style.BackImageScaling = ImageScaling.Fill;
            this[ComboTextStyles.DropDownArrow] = style;
            Style dropDownArrowHot = style.Clone();
            style.Disabled = style.Clone();
            style.Disabled.BackImage = _dropDownArrowDisabled;
            style.BackImage = _dropDownArrow;
            dropDownArrowHot.BackImage = themeImages.GetDropDownArrow(DropDownArrowState.ComboBoxHotPressed);
            style.Hot = dropDownArrowHot;
            style.Pressed = dropDownArrowHot;

            // The drop-down button's Hot, Pressed and Disabled are plain clones without images.
            // The arrow element above carries the visuals.
            style = new Style();
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(4, 0, 0, 0);
            this[ComboTextStyles.DropDownButton] = style;
            Style dropButHot = style.Clone();
            Style dropButPressed = style.Clone();
            style.Disabled = style.Clone();
            style.Hot = dropButHot;
            style.Pressed = dropButPressed;

            // The date picker arrow follows the same order: Disabled is cloned before the Normal
            // image, and one shared Style serves as both Hot and Pressed.
            style = new Style();
            style.BackImageScaling = ImageScaling.Fill;
            this[ComboTextStyles.DropDownDateArrow] = style;
            Style dateDropDownArrowHot = style.Clone();
            style.Disabled = style.Clone();
            style.Disabled.BackImage = themeImages.GetDatePickerDropDownArrow(DatePickerDropDownArrowState.Disabled);
            style.BackImage = themeImages.GetDatePickerDropDownArrow(DatePickerDropDownArrowState.Normal);
            dateDropDownArrowHot.BackImage = themeImages.GetDatePickerDropDownArrow(DatePickerDropDownArrowState.HotPressed);
            style.Hot = dateDropDownArrowHot;
            style.Pressed = dateDropDownArrowHot;

            style = new Style();
            // Right-to-left counterpart that uses the Rtl date-arrow states.
            this[ComboTextStyles.DropDownDateArrowRtl] = style;
            Style dateDropDownArrowHotRtl = style.Clone();
            style.Disabled = style.Clone();
            style.Disabled.BackImage = themeImages.GetDatePickerDropDownArrow(DatePickerDropDownArrowState.DisabledRtl);
            style.BackImage = themeImages.GetDatePickerDropDownArrow(DatePickerDropDownArrowState.NormalRtl);
            dateDropDownArrowHotRtl.BackImage = themeImages.GetDatePickerDropDownArrow(DatePickerDropDownArrowState.HotPressedRtl);
            style.Hot = dateDropDownArrowHotRtl;
            style.Pressed = dateDropDownArrowHotRtl;

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(0, 0, 2, 0);
            style.ChildSpacing = Util.SizeScale(6, 0);
            // The menu combo box has wider child spacing of 6 and only a Hot image, the shared
            // small button Hot.
            this[ComboTextStyles.MenuComboBox] = style;
            Style menuComboBoxHot = style.Clone();
            menuComboBoxHot.BackImage = smallButtonHot;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = menuComboBoxHot;

            style = new Style();
            style.Padding = Util.ThickScale(4, 4, 3, 4);
            style.BackImageAlignment = ImageAlignment.MiddleCenter;
            // Hot and Pressed are cloned before normalImageCell is assigned, so only the normal
            // state draws the image cell. Disabled is cloned after and keeps it.
            this[ComboTextStyles.MenuImageCell] = style;
            Style menuimageHot = style.Clone();
            Style menuimagePressed = style.Clone();
            style.BackImage = normalImageCell;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = menuimageHot;
            style.Pressed = menuimagePressed;

            style = new Style();
            style.BackImageScaling = ImageScaling.Scale3x3;
            style.Padding = Util.ThickScale(3, 0, 2, 0);
            style.VerticalAlignment = Alignment.Center;
            // Numeric box panel that reads the text-box area fields directly. The usual order
            // applies: Hot, then Disabled, then the Normal image last.
            this[ComboTextStyles.NumericBoxOuterPanel] = style;
            Style textBoxPanelHot = style.Clone();
            textBoxPanelHot.BackImage = _textBoxAreaHot;
            style.Disabled = style.Clone();
            style.Disabled.BackImage = _textBoxAreaDisabled;
            style.BackImage = _textBoxArea;
            style.Hot = textBoxPanelHot;

            style = new Style();
            style.ChildSpacing = Util.SizeScale(1, 0);
            style.VerticalAlignment = Alignment.Center;
            // Tight child spacing of 1 between the numeric text and its spin buttons.
            this[ComboTextStyles.NumericBoxTextPanel] = style;

            style = new Style();
            // Hot changes only the background brush, to TextAreaHot. Disabled gets both the
            // disabled area background and the disabled text. The normal TextArea background is
            // set last, so neither clone inherits it.
            style.ForeBrush = GetBrush(ThemeTextBrush.DefaultTextBox);
            style.WordWrap = false;
            this[ComboTextStyles.TextBoxInner] = style;
            Style textBoxHotInner = style.Clone();
            textBoxHotInner.BackBrush = GetBrush(ThemeTextBrush.TextAreaHot);
            style.Disabled = style.Clone();
            style.Disabled.BackBrush = GetBrush(ThemeTextBrush.TextAreaDisabled);
            style.Disabled.ForeBrush = colorDisabled;
            style.BackBrush = GetBrush(ThemeTextBrush.TextArea);
            style.Hot = textBoxHotInner;

            style = new Style();
            style.ForeBrush = Brushes.White;
            style.BackBrush = Brushes.Black;
            style.WordWrap = false;
            // On-glass variant with fixed white-on-black colors and no theme brushes.
            this[ComboTextStyles.TextBoxInnerOnGlass] = style;
            textBoxHotInner = style.Clone();
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = textBoxHotInner;

            style = new Style();
            style.BackImageScaling = ImageScaling.Scale3x3;
            style.Padding = Util.ThickScale(3,0);
            style.VerticalAlignment = Alignment.Center;
            // The local textBoxPanelHot is reused here for a new clone. It receives the same image
            // order as NumericBoxOuterPanel.
            this[ComboTextStyles.TextBoxPanel] = style;
            textBoxPanelHot = style.Clone();
            textBoxPanelHot.BackImage = _textBoxAreaHot;
            style.Disabled = style.Clone();
            style.Disabled.BackImage = _textBoxAreaDisabled;
            style.BackImage = _textBoxArea;
            style.Hot = textBoxPanelHot;

            /////////////////////////////////
            #endregion ComboTextStyles
            /////////////////////////////////

            /////////////////////////////////
            #region DropDownStyles

            style = new Style();
            // Hot, Pressed and HotPressed are cloned before the normal image is set, so only the
            // normal state draws normalImageCell. Disabled is cloned after and keeps it.
            style.Padding = Util.ThickScale(4, 4, 3, 4);
            style.ImageAlignment = ImageAlignment.MiddleCenter;
            style.BackImageAlignment = ImageAlignment.MiddleCenter;
            style.BackImageScaling = ImageScaling.Fill;
            this[DropDownStyles.ImageCell] = style;
            Style ddImageHot = style.Clone();
            Style ddImagePressed = style.Clone();
            Style ddImageHotPressed = style.Clone();
            style.BackImage = normalImageCell;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = ddImageHot;
            style.Pressed = ddImagePressed;
            style.HotPressed = ddImageHotPressed;

            style = new Style();
            style.Padding = Util.ThickScale(3, 2, 1, 2);
            style.ImageAlignment = ImageAlignment.MiddleCenter;
            // The option image cell is a simple centered image with a Disabled variant.
            this[DropDownStyles.OptionImageCell] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            // Toggle image cell. Pressed draws the PressedImage cell and HotPressed the
            // pressedHotImage loaded at the top, while Hot has no image. Disabled is cloned before
            // the normal image and then given the PressedDisabledImage cell. this._themeImages is
            // the same object as the local themeImages.
            style = new Style();
            style.Padding = Util.ThickScale(4, 4, 3, 4);
            style.ImageAlignment = ImageAlignment.MiddleCenter;
            style.BackImageAlignment = ImageAlignment.MiddleCenter;
            style.BackImageScaling = ImageScaling.Fill;
            this[DropDownStyles.ToggleButtonImageCell] = style;
            Style ddToggleButtonImageHot = style.Clone();
            Style ddToggleButtonImagePressed = style.Clone();
            Style ddToggleButtonImageHotPressed = style.Clone();
            
            ddToggleButtonImagePressed.BackImage = this._themeImages.GetImageCell(ImageSellaRex.PressedImage);
            ddToggleButtonImageHotPressed.BackImage = pressedHotImage;
            
            style.Disabled = style.Clone();
            style.BackImage = normalImageCell;
            style.Disabled.BackImage = this._themeImages.GetImageCell(ImageSellaRex.PressedDisabledImage);
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = ddToggleButtonImageHot;
            style.Pressed = ddToggleButtonImagePressed;
            style.HotPressed = ddToggleButtonImageHotPressed;

            style = new Style();
            style.Padding = Util.ThickScale(4, 4, 3, 4);
            style.ImageAlignment = ImageAlignment.MiddleCenter;
            style.BackImageAlignment = ImageAlignment.MiddleCenter;
            style.BackImageScaling = ImageScaling.Fill;
            // Same as the toggle image cell, but with the NoImage cells for Pressed, HotPressed
            // and Disabled.
            this[DropDownStyles.ToggleButtonNoImageCell] = style;
            Style ddToggleButtonNoImageHot = style.Clone();
            Style ddToggleButtonNoImagePressed = style.Clone();
            Style ddToggleButtonNoImageHotPressed = style.Clone();


            ddToggleButtonNoImagePressed.BackImage = this._themeImages.GetImageCell(ImageSellaRex.PressedNoImage);
            ddToggleButtonNoImageHotPressed.BackImage = pressedHotNoImage;
            
            style.Disabled = style.Clone();
            style.BackImage = normalImageCell;
            style.Disabled.BackImage = this._themeImages.GetImageCell(ImageSellaRex.PressedDisabledNoImage);
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = ddToggleButtonNoImageHot;
            style.Pressed = ddToggleButtonNoImagePressed;
            style.HotPressed = ddToggleButtonNoImageHotPressed;

            style = new Style();
            style.Padding = Util.ThickScale(4, 4, 3, 4);
            style.ImageAlignment = ImageAlignment.MiddleCenter;
            style.BackImageAlignment = ImageAlignment.MiddleCenter;
            style.BackImageScaling = ImageScaling.Fill;
            // Right-to-left counterpart of the NoImage toggle cell, using the Rtl image cells.
            this[DropDownStyles.ToggleButtonRtlNoImageCell] = style;
            Style ddToggleButtonRtlNoImageHot = style.Clone();
            Style ddToggleButtonRtlNoImagePressed = style.Clone();
            Style ddToggleButtonRtlNoImageHotPressed = style.Clone();

            
            ddToggleButtonRtlNoImagePressed.BackImage = this._themeImages.GetImageCell(ImageSellaRex.PressedRtlNoImage);
            ddToggleButtonRtlNoImageHotPressed.BackImage = pressedHotRtlNoImage;

            style.Disabled = style.Clone();
            style.BackImage = normalImageCell;
            style.Disabled.BackImage = this._themeImages.GetImageCell(ImageSellaRex.PressedRtlDisabledNoImage);
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = ddToggleButtonRtlNoImageHot;
            style.Pressed = ddToggleButtonRtlNoImagePressed;
            style.HotPressed = ddToggleButtonRtlNoImageHotPressed;

            style = new Style();
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(6, 0, 8, 0);
            // Menu label cell, aligned near with extra right padding.
            this[DropDownStyles.LabelCell] = style;

            style = new Style();
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Near;
            style.Padding = Util.ThickScale(4, 0, 3, 1);
            // The option label aligns to the top-left.
            this[DropDownStyles.OptionLabelCell] = style;

            style = new Style();
            style.HorizontalAlignment = Alignment.Far;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(10, 0, 0, 0);
            style.WordWrap = false;
            // Shortcut text is right-aligned with a leading gap of 10 and never wraps.
            this[DropDownStyles.ShortcutCell] = style;

            style = new Style();
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(2, 0, 0, 0);
            // The sub-menu arrow cell centers its arrow.
            this[DropDownStyles.ArrowCell] = style;

            style = new Style();
            style.BackImageAlignment = ImageAlignment.MiddleCenter;
            style.BackImageScaling = ImageScaling.Fill;
            style.Margins = Util.ThickScale(4, 7, 4, 8);
            // Disabled is cloned before the Normal sub-menu arrow is set, so each state keeps only
            // its own arrow.
            this[DropDownStyles.ArrowElement] = style;
            style.Disabled = style.Clone();
            style.Disabled.BackImage = themeImages.GetSubMenuArrow(SubMenuArrowState.Disabled);
            style.BackImage = themeImages.GetSubMenuArrow(SubMenuArrowState.Normal);

            style = new Style();
            style.ImageScaling = ImageScaling.Fill;
            // Drop-down button images fill their slot. The Flip variant also allows mirroring.
            this[DropDownStyles.ButtonImage] = style;

            style = new Style();
            style.ImageScaling = ImageScaling.Fill;
            style.ImageAllowFlip = true;
            this[DropDownStyles.ButtonImageFlip] = style;

            style = new Style();
            style.HorizontalAlignment = Alignment.Far;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(6, 0, 3, 0);
            // The text cell aligns far, to the right, with padding on both sides.
            this[DropDownStyles.TextCell] = style;

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.Padding = Util.ThickScale(3, 1, 0, 1);
            style.BackBrush = Brushes.White;
            style.Border = Util.ThickScale(1);
            style.BorderBrush = Brushes.LightSteelBlue;
            style.WordWrap = false;
            // Same white box with a LightSteelBlue border as the status bar text box, but with
            // different padding. Hot changes only the border color.
            this[DropDownStyles.TextBox] = style;
            Style ddTextBoxHot = style.Clone();
            ddTextBoxHot.BorderBrush = Brushes.SteelBlue;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = ddTextBoxHot;

            style = new Style();
            style.BackImage = themeImages.GetPopupPanelSeparator();
            // Separator inside popup panels.
            this[DropDownStyles.PopupPanelSeparator] = style;

            style = new Style();
            style.BackBrush = Brushes.White;
            // Color picker items have a white background, whatever the visual style.
            this[DropDownStyles.ColorPickerItem] = style;

            // Cursors.SizeNS marks this panel as a vertical resize grip. The bottom and top grip
            // panels differ in padding and in the GripPanelStyle they request.
            style = new Style();
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Near;
            style.Padding = Util.ThickScale(0, 4, 0, 0);
            style.BackImage = themeImages.GetPopupGripPanel(GripPanelStyle.Bottom);
            style.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this[DropDownStyles.ComboGripPanel] = style;

            style = new Style();
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Near;
            style.Padding = Util.ThickScale(0, 2, 0, 0);
            style.BackImage = themeImages.GetPopupGripPanel(GripPanelStyle.Top);
            style.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this[DropDownStyles.ComboGripTopPanel] = style;

            style = new Style();
            style.BackImage = themeImages.GetPopupResizeGripper();
            style.BackImageScaling = ImageScaling.Fill;
            // The combo grip handle fills its slot with the popup resize gripper.
            this[DropDownStyles.ComboGripHandle] = style;

            // The menu grip panels repeat the combo grip settings for menus.
            style = new Style();
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Near;
            style.Padding = Util.ThickScale(0, 4, 0, 0);
            style.BackImage = themeImages.GetPopupGripPanel(GripPanelStyle.Bottom);
            style.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this[DropDownStyles.MenuGripPanel] = style;

            style = new Style();
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Near;
            style.Padding = Util.ThickScale(0, 2, 0, 0);
            style.BackImage = themeImages.GetPopupGripPanel(GripPanelStyle.Top);
            style.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this[DropDownStyles.MenuGripTopPanel] = style;

            style = new Style();
            style.BackImage = themeImages.GetPopupResizeGripper();
            // The menu grip handle uses the same gripper image without Fill scaling.
            this[DropDownStyles.MenuGripHandle] = style;

            style = new Style();
            style.BackImage = themeImages.GetMenuSeparator();
            // Built with new Thickness and only the first value scaled. The other three sides are
            // zero.
            style.Margins = new Thickness(Util.Scale(6), 0, 0, 0);
            this[DropDownStyles.Separator] = style;

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.Padding = Util.ThickScale(6, 1, 5, 1);
            style.Margins = Util.ThickScale(0, 1);
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.BackImage = themeImages.GetMenuLabel();
            // Menu labels draw the menu label image behind the text and have a Disabled variant.
            this[DropDownStyles.Label] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.HorizontalAlignment = Alignment.Stretch;
            style.VerticalAlignment = Alignment.Stretch;
            style.Padding = Util.ThickScale(0, 0, 3, 0);
            // Both Hot and Pressed use the small button Hot image, so a pressed menu button looks
            // the same as a hovered one.
            this[DropDownStyles.ButtonInner] = style;
            Style barButtonMenuHot = style.Clone();
            Style barButtonMenuPressed = style.Clone();
            barButtonMenuHot.BackImage = smallButtonHot;
            barButtonMenuPressed.BackImage = smallButtonHot;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = barButtonMenuHot;
            style.Pressed = barButtonMenuPressed;

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Stretch;
            // The drop-down split button also uses the small split Hot image for both Hot and
            // Pressed.
            this[DropDownStyles.SplitButton] = style;
            Style ddbarSplitButtonHot = style.Clone();
            ddbarSplitButtonHot.BackImage = smallSplitButtonHot;
            Style ddbarSplitButtonPressed = style.Clone();
            ddbarSplitButtonPressed.BackImage = smallSplitButtonHot;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = ddbarSplitButtonHot;
            style.Pressed = ddbarSplitButtonPressed;

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(2, 0, 3, 0);
            // The split drop-down part follows the same pattern with the small split drop-down Hot
            // image.
            this[DropDownStyles.SplitDropDown] = style;
            Style ddbarSplitDropDownHot = style.Clone();
            ddbarSplitDropDownHot.BackImage = smallSplitDropDownHot;
            Style ddbarSplitDropDownPressed = style.Clone();
            ddbarSplitDropDownPressed.BackImage = smallSplitDropDownHot;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = ddbarSplitDropDownHot;
            style.Pressed = ddbarSplitDropDownPressed;

            style = new Style();
            style.HorizontalAlignment = Alignment.Stretch;
            // The toggle group stretches horizontally.
            this[DropDownStyles.ToggleGroup] = style;

            style = new Style();
            style.HorizontalAlignment = Alignment.Stretch;
            this[DropDownStyles.ScrollBarPanel] = style;

            style = new Style();
            style.BackImageScaling = ImageScaling.Fill;
            // Disabled is cloned before the Normal up arrow is set, so each state holds only its
            // own arrow.
            this[DropDownStyles.ScrollArrowUp] = style;
            style.Disabled = style.Clone();
            style.Disabled.BackImage = themeImages.GetScrollBarArrow(ScrollBarArrowState.UpDisabled);
            style.BackImage = themeImages.GetScrollBarArrow(ScrollBarArrowState.UpNormal);

            style = new Style();
            style.BackImageScaling = ImageScaling.Fill;
            // Same order for the down arrow.
            this[DropDownStyles.ScrollArrowDown] = style;
            style.Disabled = style.Clone();
            style.Disabled.BackImage = themeImages.GetScrollBarArrow(ScrollBarArrowState.DownDisabled);
            style.BackImage = themeImages.GetScrollBarArrow(ScrollBarArrowState.DownNormal);

            style = new Style();
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            // All three variants are cloned before the Normal image is set and each receives its
            // own button image. The Normal image reuses the _scrollBarButtonNormal field, while
            // Hot, Pressed and Disabled are fetched here.
            this[DropDownStyles.ScrollBarButton] = style;
            Style scrollBarButtonHot = style.Clone();
            Style scrollBarButtonPressed = style.Clone();
            Style scrollBarButtonDisabled = style.Clone();
            style.BackImage = _scrollBarButtonNormal;
            scrollBarButtonHot.BackImage = themeImages.GetScrollBarButton(ScrollBarButtonState.Hot);
            scrollBarButtonPressed.BackImage = themeImages.GetScrollBarButton(ScrollBarButtonState.Pressed);
            scrollBarButtonDisabled.BackImage = themeImages.GetScrollBarButton(ScrollBarButtonState.Disabled);
            style.Hot = scrollBarButtonHot;
            style.Pressed = scrollBarButtonPressed;
            style.Disabled = scrollBarButtonDisabled;

            style = new Style();
            // Pressed is cloned before the Normal track image is set, so each state holds only its
            // own track image.
            this[DropDownStyles.ScrollBarPage] = style;
            style.Pressed = style.Clone();
            style.Pressed.BackImage = themeImages.GetScrollBarTrack(ScrollBarTrackState.Pressed);
            style.BackImage = themeImages.GetScrollBarTrack(ScrollBarTrackState.Normal);

            style = new Style();
            style.ImageAlignment = ImageAlignment.MiddleCenter;
            style.BackImageAllowFlip = false;
            // BackImageAllowFlip is false, so the thumb background is not mirrored. Hot and
            // Pressed fetch ScrollBarThumbState.Hot and Pressed images here.
            this[DropDownStyles.ScrollBarThumb] = style;
            Style scrollBarThmbHot = style.Clone();
            Style scrollBarThmbPressed = style.Clone();
            style.BackImage = _scrollBarThumbNormal;
            scrollBarThmbHot.BackImage = themeImages.GetScrollBarThumb(ScrollBarThumbState.Hot);
            scrollBarThmbPressed.BackImage = themeImages.GetScrollBarThumb(ScrollBarThumbState.Pressed);
            style.Hot = scrollBarThmbHot;
            style.Pressed = scrollBarThmbPressed;
            
            style = new Style();
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Stretch;
            // The horizontal scrollable stack aligns near and stretches vertically. The vertical
            // stack below is the transpose.
            this[DropDownStyles.ScrollableStackH] = style;

            style = new Style();
            style.HorizontalAlignment = Alignment.Stretch;
            style.VerticalAlignment = Alignment.Near;
            this[DropDownStyles.ScrollableStackV] = style;

            style = new Style();
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            // Pressed reuses the Hot style's image reference, so pressing looks the same as
            // hovering.
            this[DropDownStyles.StackScrollButton] = style;
            Style stackScrollButtonHot = style.Clone();
            Style stackScrollButtonPressed = style.Clone();
            style.BackImage = themeImages.GetStackScrollButton(StackScrollButtonState.Normal);
            stackScrollButtonHot.BackImage = themeImages.GetStackScrollButton(StackScrollButtonState.Hot);
            stackScrollButtonPressed.BackImage = stackScrollButtonHot.BackImage;
            style.Hot = stackScrollButtonHot;
            style.Pressed = stackScrollButtonPressed;

            style = new Style();
            style.BackImage = themeImages.GetStackScrollArrowH(StackScrollArrowState.NearNormal);
            // Horizontal scroll arrows. The Next arrow adds a small gap before it in the first
            // ThickScale position.
            this[DropDownStyles.StackScrollArrowHPrev] = style;

            style = new Style();
            style.Margins = Util.ThickScale(2, 0, 0, 0);
            style.BackImage = themeImages.GetStackScrollArrowH(StackScrollArrowState.FarNormal);
            this[DropDownStyles.StackScrollArrowHNext] = style;

            style = new Style();
            // The vertical scroll arrows fill their slots. The Next arrow's gap is in the second
            // ThickScale position.
            style.BackImage = themeImages.GetStackScrollArrowV(StackScrollArrowState.NearNormal);
            style.BackImageScaling = ImageScaling.Fill;
            this[DropDownStyles.StackScrollArrowVPrev] = style;

            style = new Style();
            style.Margins = Util.ThickScale(0, 2, 0, 0);
            style.BackImage = themeImages.GetStackScrollArrowV(StackScrollArrowState.FarNormal);
            style.BackImageScaling = ImageScaling.Fill;
            this[DropDownStyles.StackScrollArrowVNext] = style;

            style = new Style();
            style.HorizontalAlignment = Alignment.Stretch;
            // The menu stretches horizontally.
            this[DropDownStyles.Menu] = style;

            style = new Style();
            style.BackImage = themeImages.GetTabPage(RibbonTabColor.Default);
            // A tab shown in a popup uses the same tab page background as the ribbon's content
            // area.
            this[DropDownStyles.TabPopup] = style;

            style = new Style();
            // The shevron popup uses its own background with two units of padding.
            style.BackImage = themeImages.GetQatShevronPopupBackground();
            style.Padding = Util.ThickScale(2);
            this[DropDownStyles.Shevron] = style;

            /////////////////////////////////
            #endregion DropDownStyles
            /////////////////////////////////

            /////////////////////////////////
            #region AppMenuStyles

            style = new Style();
            style.HorizontalAlignment = Alignment.Stretch;
            // The application menu root stretches horizontally.
            this[AppMenuStyles.AppMenu] = style;

            style = new Style();
            style.BackImage = themeImages.GetAppMenuTop();
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Near;
            // The top area draws the app menu top image and aligns to the top-left.
            this[AppMenuStyles.TopArea] = style;

            style = new Style();
            style.VerticalAlignment = Alignment.Stretch;
            style.HorizontalAlignment = Alignment.Stretch;
            // The middle area stretches on both axes between the top and bottom areas.
            this[AppMenuStyles.MiddleArea] = style;

            style = new Style();
            style.BackImage = themeImages.GetAppMenuBottom();
            // Bottom padding depends on the style family: 2007 styles use (0, 5, 0, 4) and the
            // rest (0, 3).
            if (isOffice2007Style == true)
            {
                style.Padding = Util.ThickScale(0, 5, 0, 4);
            }
            else
            {
                style.Padding = Util.ThickScale(0, 3);
            }
            style.HorizontalAlignment = Alignment.Far;
            style.VerticalAlignment = Alignment.Stretch;
            this[AppMenuStyles.BottomArea] = style;

            style = new Style();
            // Only 2007 styles give the app button the round pressed-bottom image and its padding.
            // For other styles the style stays empty apart from its Disabled variant.
            if (isOffice2007Style == true)
            {
                style.BackImage = themeImages.GetAppRoundPressedBottom();
                style.BackImageAlignment = ImageAlignment.BottomCenter;
                style.BackImageScaling = ImageScaling.Fill;
                style.Padding = Util.ThickScale(4, 0, 4, 0);
            }
            this[AppMenuStyles.AppButton] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = new Style();
            style.ImageAlignment = ImageAlignment.TopCenter;
            style.ImageScaling = ImageScaling.None;
            // The app button image is anchored at the top center and is not scaled.
            this[AppMenuStyles.AppButtonImage] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = new Style();
            // The left and right borders use Scale3x1 scaling of their border images.
            style.BackImage = themeImages.GetAppMenuBorder(AppMenuBorder.LeftBorder);
            style.BackImageScaling = ImageScaling.Scale3x1;
            this[AppMenuStyles.LeftBorder] = style;

            style = new Style();
            style.BackImage = themeImages.GetAppMenuBorder(AppMenuBorder.RightBorder);
            style.BackImageScaling = ImageScaling.Scale3x1;
            this[AppMenuStyles.RightBorder] = style;

            style = new Style();
            style.BackImage = themeImages.GetAppMenuPanelSeparator();
            style.BackImageScaling = ImageScaling.Scale3x1;
            // The panel separator also uses Scale3x1 scaling.
            this[AppMenuStyles.PanelSeparator] = style;

            style = new Style();
            // 2007 styles read the left pane color from ThemeImages' color tables, while the 2010
            // styles and Windows7 use fixed RGB values. Any other style leaves BackColor unset.
            if (ribbonStyle == VisualStyle.Office2007Black)
            {
                style.BackColor = ThemeImages.GetBlackThemeColor(ThemeBrushColor.AppMenuLeftPane);
            }
            else if (ribbonStyle == VisualStyle.Office2007Blue)
            {
                style.BackColor = ThemeImages.GetBlueThemeColor(ThemeBrushColor.AppMenuLeftPane);
            }
            else if (ribbonStyle == VisualStyle.Office2007Silver)
            {
                style.BackColor = ThemeImages.GetSilverThemeColor(ThemeBrushColor.AppMenuLeftPane);
            }
            else if (ribbonStyle == VisualStyle.Office2010Black)
            {
                style.BackColor = Color.FromArgb(215, 215, 215);
            }
            else if (ribbonStyle == VisualStyle.Office2010Blue)
            {
                style.BackColor = Color.FromArgb(222, 236, 252);
            }
            else if (ribbonStyle == VisualStyle.Office2010Silver)
            {
                style.BackColor = Color.FromArgb(254, 254, 254);
            }
            else if (ribbonStyle == VisualStyle.Windows7)
            {
                style.BackColor = Color.FromArgb(252, 252, 252);
            }
            style.HorizontalAlignment = Alignment.Stretch;
            this[AppMenuStyles.LeftPane] = style;

            style = new Style();
            // Right pane color. The three 2010 styles share the same fixed RGB value, and Windows7
            // has its own.
            if (ribbonStyle == VisualStyle.Office2007Black)
            {
                style.BackColor = ThemeImages.GetBlackThemeColor(ThemeBrushColor.AppMenuRightPane);
            }
            else if (ribbonStyle == VisualStyle.Office2007Blue)
            {
                style.BackColor = ThemeImages.GetBlueThemeColor(ThemeBrushColor.AppMenuRightPane);
            }
            else if (ribbonStyle == VisualStyle.Office2007Silver)
            {
                style.BackColor = ThemeImages.GetSilverThemeColor(ThemeBrushColor.AppMenuRightPane);
            }
            else if (ribbonStyle == VisualStyle.Office2010Black)
            {
                style.BackColor = Color.FromArgb(254, 254, 254);
            }
            else if (ribbonStyle == VisualStyle.Office2010Blue)
            {
                style.BackColor = Color.FromArgb(254, 254, 254);
            }
            else if (ribbonStyle == VisualStyle.Office2010Silver)
            {
                style.BackColor = Color.FromArgb(254, 254, 254);
            }
            else if (ribbonStyle == VisualStyle.Windows7)
            {
                style.BackColor = Color.FromArgb(239, 245, 250);
            }
            style.HorizontalAlignment = Alignment.Stretch;
            this[AppMenuStyles.RightPane] = style;

            style = new Style();
            // The bottom pane's right margin and child spacing are larger for 2007 styles (5 and
            // 4) than for the others (3 and 2).
            if (isOffice2007Style == true)
            {
                style.Margins = Util.ThickScale(0, 0, 5, 0);
                style.ChildSpacing = Util.SizeScale(4, 0);
            }
            else
            {
                style.Margins = Util.ThickScale(0, 0, 3, 0);
                style.ChildSpacing = Util.SizeScale(2, 0);
            }
            this[AppMenuStyles.BottomPane] = style;

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(5, 2, 5, 1);
            style.ChildSpacing = Util.SizeScale(4, 0);
            style.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
            style.WordWrap = false;
            // Hot and Pressed are cloned before the Normal bottom-button image is set, and
            // Disabled after it. Each state draws its own AppMenuBottomButtonState image.
            this[AppMenuStyles.BottomButtonInner] = style;
            Style appBottomButtonHot = style.Clone();
            Style appBottomButtonPressed = style.Clone();
            appBottomButtonHot.BackImage = themeImages.GetAppMenuBottomButton(AppMenuBottomButtonState.Hot);
            appBottomButtonPressed.BackImage = themeImages.GetAppMenuBottomButton(AppMenuBottomButtonState.Pressed);
            style.BackImage = themeImages.GetAppMenuBottomButton(AppMenuBottomButtonState.Normal);
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = appBottomButtonHot;
            style.Pressed = appBottomButtonPressed;

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.HorizontalAlignment = Alignment.Stretch;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(1, 1, 0, 1);
            // App menu buttons use the small button Hot image for both Hot and Pressed.
            this[AppMenuStyles.ButtonInner] = style;
            Style appButtonHot = style.Clone();
            appButtonHot.BackImage = smallButtonHot;
            Style appButtonPressed = style.Clone();
            appButtonPressed.BackImage = smallButtonHot;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = appButtonHot;
            style.Pressed = appButtonPressed;

            style = new Style();
            style.Padding = Util.ThickScale(4, 4, 5, 4);
            style.VerticalAlignment = Alignment.Stretch;
            style.HorizontalAlignment = Alignment.Stretch;
            // Pressed and HotPressed are plain clones with no extra images, and Disabled changes
            // only the text brush. No Hot variant is set.
            this[AppMenuStyles.ImageCell] = style;
            style.Pressed = style.Clone();
            style.HotPressed = style.Clone();
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = new Style();
            style.ImageScaling = ImageScaling.None;
            style.ImageAlignment = ImageAlignment.MiddleCenter;
            // The app menu button images are centered and not scaled. The Flip form also allows
            // mirroring.
            this[AppMenuStyles.ButtonImage] = style;

            style = new Style();
            style.ImageScaling = ImageScaling.None;
            style.ImageAlignment = ImageAlignment.MiddleCenter;
            style.ImageAllowFlip = true;
            this[AppMenuStyles.ButtonImageFlip] = style;

            style = new Style();
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(2, 0, 8, 0);
            // The label cell has a wide right padding of 8.
            this[AppMenuStyles.LabelCell] = style;

            style = new Style();
            style.BackImage = themeImages.GetAppMenuSeparator();
            // Separator inside the application menu.
            this[AppMenuStyles.Separator] = style;

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Stretch;
            style.Padding = Util.ThickScale(1, 1, 0, 1);
            // The app menu split button uses the small split Hot image for both Hot and Pressed.
            this[AppMenuStyles.SplitButton] = style;
            Style appsbarSplitButtonHot = style.Clone();
            appsbarSplitButtonHot.BackImage = smallSplitButtonHot;
            Style appsbarSplitButtonPressed = style.Clone();
            appsbarSplitButtonPressed.BackImage = smallSplitButtonHot;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = appsbarSplitButtonHot;
            style.Pressed = appsbarSplitButtonPressed;

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(2, 1, 3, 1);
            // The split drop-down part uses the small split drop-down Hot image for both Hot and
            // Pressed.
            this[AppMenuStyles.SplitDropDown] = style;
            Style appsbarSplitDropDownHot = style.Clone();
            appsbarSplitDropDownHot.BackImage = smallSplitDropDownHot;
            Style appsbarSplitDropDownPressed = style.Clone();
            appsbarSplitDropDownPressed.BackImage = smallSplitDropDownHot;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = appsbarSplitDropDownHot;
            style.Pressed = appsbarSplitDropDownPressed;

            style = new Style();
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(2, 0, 3, 0);
            // The arrow cell centers the sub-menu arrow.
            this[AppMenuStyles.ArrowCell] = style;

            style = new Style();
            style.BackImageAlignment = ImageAlignment.MiddleCenter;
            style.BackImageScaling = ImageScaling.Fill;
            style.Margins = Util.ThickScale(4, 7, 4, 8);
            // Same arrow setup as DropDownStyles.ArrowElement: Disabled is cloned before the
            // Normal arrow is set.
            this[AppMenuStyles.ArrowElement] = style;
            style.Disabled = style.Clone();
            style.Disabled.BackImage = themeImages.GetSubMenuArrow(SubMenuArrowState.Disabled);
            style.BackImage = themeImages.GetSubMenuArrow(SubMenuArrowState.Normal);

            style = new Style();
            style.Padding = Util.ThickScale(2);
            style.BackImageAlignment = ImageAlignment.MiddleCenter;
            // Pressed and HotPressed both draw pressedHotImage, while Hot has no image. No
            // Disabled variant is set for app menu toggle cells.
            this[AppMenuStyles.ToggleButtonImageCell] = style;
            Style appmenuToggleButtonImageHot = style.Clone();
            Style appmenuToggleButtonImagePressed = style.Clone();
            Style appmenuToggleButtonImageHotPressed = style.Clone();
            appmenuToggleButtonImagePressed.BackImage = pressedHotImage;
            appmenuToggleButtonImageHotPressed.BackImage = pressedHotImage;
            style.Hot = appmenuToggleButtonImageHot;
            style.Pressed = appmenuToggleButtonImagePressed;
            style.HotPressed = appmenuToggleButtonImageHotPressed;

            style = new Style();
            style.Padding = Util.ThickScale(2);
            style.BackImageAlignment = ImageAlignment.MiddleCenter;
            // NoImage toggle cell using pressedHotNoImage for both Pressed and HotPressed.
            this[AppMenuStyles.ToggleButtonNoImageCell] = style;
            Style appmenuToggleButtonNoImageHot = style.Clone();
            Style appmenuToggleButtonNoImagePressed = style.Clone();
            Style appmenuToggleButtonNoImageHotPressed = style.Clone();
            appmenuToggleButtonNoImagePressed.BackImage = pressedHotNoImage;
            appmenuToggleButtonNoImageHotPressed.BackImage = pressedHotNoImage;
            style.Hot = appmenuToggleButtonNoImageHot;
            style.Pressed = appmenuToggleButtonNoImagePressed;
            style.HotPressed = appmenuToggleButtonNoImageHotPressed;

            style = new Style();
            style.Padding = Util.ThickScale(2);
            style.BackImageAlignment = ImageAlignment.MiddleCenter;
            // Right-to-left NoImage toggle cell using pressedHotRtlNoImage.
            this[AppMenuStyles.ToggleButtonRtlNoImageCell] = style;
            Style appmenuToggleButtonRtlNoImageHot = style.Clone();
            Style appmenuToggleButtonRtlNoImagePressed = style.Clone();
            Style appmenuToggleButtonRtlNoImageHotPressed = style.Clone();
            appmenuToggleButtonRtlNoImagePressed.BackImage = pressedHotRtlNoImage;
            appmenuToggleButtonRtlNoImageHotPressed.BackImage = pressedHotRtlNoImage;
            style.Hot = appmenuToggleButtonRtlNoImageHot;
            style.Pressed = appmenuToggleButtonRtlNoImagePressed;
            style.HotPressed = appmenuToggleButtonRtlNoImageHotPressed;

            /////////////////////////////////
            #endregion AppMenuStyles
            /////////////////////////////////

            /////////////////////////////////
            #region AppSubMenuStyles

            style = new Style();
            style.HorizontalAlignment = Alignment.Stretch;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(1);
            // Hot is cloned and given the small button Hot image, and Pressed is then cloned from
            // Hot. Pressed therefore starts from the Hot settings.
            this[AppSubMenuStyles.ButtonInner] = style;
            style.Hot = style.Clone();
            style.Hot.BackImage = smallButtonHot;
            style.Pressed = style.Hot.Clone();

            style = new Style();
            style.VerticalAlignment = Alignment.Near;
            // The image panel aligns to the top.
            this[AppSubMenuStyles.ImagePanel] = style;

            style = new Style();
            style.Padding = Util.ThickScale(4, 4, 5, 4);
            // Sub-menu image cell with plain Pressed and HotPressed clones and a Disabled text
            // brush.
            this[AppSubMenuStyles.ImageCell] = style;
            style.Pressed = style.Clone();
            style.HotPressed = style.Clone();
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = new Style();
            style.Padding = Util.ThickScale(4, 4, 5, 4);
            style.ImageAlignment = ImageAlignment.MiddleCenter;
            style.BackImageAlignment = ImageAlignment.MiddleCenter;
            // The sub-menu toggle uses pressedHotImage for both Pressed and HotPressed. Unlike the
            // app menu toggle, it has a Disabled variant.
            this[AppSubMenuStyles.ToggleButtonImageCell] = style;
            Style appsubmenuToggleButtonImageHot = style.Clone();
            Style appsubmenuToggleButtonImagePressed = style.Clone();
            Style appsubmenuToggleButtonImageHotPressed = style.Clone();
            appsubmenuToggleButtonImagePressed.BackImage = pressedHotImage;
            appsubmenuToggleButtonImageHotPressed.BackImage = pressedHotImage;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = appsubmenuToggleButtonImageHot;
            style.Pressed = appsubmenuToggleButtonImagePressed;
            style.HotPressed = appsubmenuToggleButtonImageHotPressed;

            style = new Style();
            style.Padding = Util.ThickScale(4, 4, 5, 4);
            style.ImageAlignment = ImageAlignment.MiddleCenter;
            style.BackImageAlignment = ImageAlignment.MiddleCenter;
            style.BackImageScaling = ImageScaling.Fill;
            // NoImage counterpart that uses Fill scaling for its back image.
            this[AppSubMenuStyles.ToggleButtonNoImageCell] = style;
            Style appsubmenuToggleButtonNoImageHot = style.Clone();
            Style appsubmenuToggleButtonNoImagePressed = style.Clone();
            Style appsubmenuToggleButtonNoImageHotPressed = style.Clone();
            appsubmenuToggleButtonNoImagePressed.BackImage = pressedHotNoImage;
            appsubmenuToggleButtonNoImageHotPressed.BackImage = pressedHotNoImage;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = appsubmenuToggleButtonNoImageHot;
            style.Pressed = appsubmenuToggleButtonNoImagePressed;
            style.HotPressed = appsubmenuToggleButtonNoImageHotPressed;

            style = new Style();
            style.Padding = Util.ThickScale(4, 4, 5, 4);
            style.ImageAlignment = ImageAlignment.MiddleCenter;
            style.BackImageAlignment = ImageAlignment.MiddleCenter;
            style.BackImageScaling = ImageScaling.Fill;
            // Right-to-left NoImage counterpart.
            this[AppSubMenuStyles.ToggleButtonRtlNoImageCell] = style;
            Style appsubmenuToggleButtonRtlNoImageHot = style.Clone();
            Style appsubmenuToggleButtonRtlNoImagePressed = style.Clone();
            Style appsubmenuToggleButtonRtlNoImageHotPressed = style.Clone();
            appsubmenuToggleButtonRtlNoImagePressed.BackImage = pressedHotRtlNoImage;
            appsubmenuToggleButtonRtlNoImageHotPressed.BackImage = pressedHotRtlNoImage;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = appsubmenuToggleButtonRtlNoImageHot;
            style.Pressed = appsubmenuToggleButtonRtlNoImagePressed;
            style.HotPressed = appsubmenuToggleButtonRtlNoImageHotPressed;


            style = new Style();
            style.ImageScaling = ImageScaling.None;
            style.ImageAlignment = ImageAlignment.MiddleCenter;
            // The sub-menu button images are centered and not scaled, and they have Disabled
            // variants. The Flip form also allows mirroring.
            this[AppSubMenuStyles.ButtonImage] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = new Style();
            style.ImageScaling = ImageScaling.None;
            style.ImageAlignment = ImageAlignment.MiddleCenter;
            style.ImageAllowFlip = true;
            this[AppSubMenuStyles.ButtonImageFlip] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(2, 3, 8, 2);
            // The sub-menu label uses the inner brush with extra top and right padding.
            this[AppSubMenuStyles.LabelCell] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.HorizontalAlignment = Alignment.Near;
            style.Padding = Util.ThickScale(2, 0, 2, 4);
            // The description cell sits under the label, with bottom padding of 4.
            this[AppSubMenuStyles.DescriptionCell] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = new Style();
            // Descriptions wrap onto several lines, and ampersands in them are drawn literally
            // because HotkeyPrefix is None.
            style.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            style.WordWrap = true;
            this[AppSubMenuStyles.DescriptionElement] = style;

            style = new Style();
            style.BackImage = themeImages.GetAppMenuSeparator();
            // The sub-menu separator uses the same image as the app menu separator.
            this[AppSubMenuStyles.Separator] = style;

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.HorizontalAlignment = Alignment.Stretch;
            style.VerticalAlignment = Alignment.Stretch;
            style.Padding = Util.ThickScale(1, 1, 0, 1);
            // The sub-menu split button stretches on both axes and uses the small split Hot image
            // for both Hot and Pressed.
            this[AppSubMenuStyles.SplitButton] = style;
            Style appssbarSplitButtonHot = style.Clone();
            appssbarSplitButtonHot.BackImage = smallSplitButtonHot;
            Style appssbarSplitButtonPressed = style.Clone();
            appssbarSplitButtonPressed.BackImage = smallSplitButtonHot;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = appssbarSplitButtonHot;
            style.Pressed = appssbarSplitButtonPressed;

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(2, 1, 4, 1);
            // The sub-menu split drop-down uses the small split drop-down Hot image for both Hot
            // and Pressed.
            this[AppSubMenuStyles.SplitDropDown] = style;
            Style appssbarSplitDropDownHot = style.Clone();
            appssbarSplitDropDownHot.BackImage = smallSplitDropDownHot;
            Style appssbarSplitDropDownPressed = style.Clone();
            appssbarSplitDropDownPressed.BackImage = smallSplitDropDownHot;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = appssbarSplitDropDownHot;
            style.Pressed = appssbarSplitDropDownPressed;

            style = new Style();
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(2, 0, 3, 0);
            // The sub-menu arrow cell centers the arrow.
            this[AppSubMenuStyles.ArrowCell] = style;

            style = new Style();
            style.BackImageAlignment = ImageAlignment.MiddleCenter;
            style.BackImageScaling = ImageScaling.Fill;
            style.Margins = Util.ThickScale(4, 7, 4, 8);
            // Same arrow setup as the other arrow elements: Disabled is cloned before the Normal
            // arrow is set.
            this[AppSubMenuStyles.ArrowElement] = style;
            style.Disabled = style.Clone();
            style.Disabled.BackImage = themeImages.GetSubMenuArrow(SubMenuArrowState.Disabled);
            style.BackImage = themeImages.GetSubMenuArrow(SubMenuArrowState.Normal);

            /////////////////////////////////
            #endregion AppSubMenuStyles
            /////////////////////////////////

            /////////////////////////////////
            #region ListItemStyles

            style = new Style();
            style.HorizontalAlignment = Alignment.Stretch;
            style.VerticalAlignment = Alignment.Near;
            // The list item's Hot variant uses the small button Hot image and is cloned before
            // Disabled is set.
            this[ListItemStyles.ListItem] = style;
            Style itemHot = style.Clone();
            itemHot.BackImage = smallButtonHot;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = itemHot;

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.Padding = Util.ThickScale(4, 1, 4, 0);
            style.ChildSpacing = Util.SizeScale(4, 0);
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            // List label with the inner brush and a Disabled variant.
            this[ListItemStyles.Label] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = new Style();
            style.ForeBrush = colorInnerText;
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(4, 2, 4, 1);
            style.ChildSpacing = Util.SizeScale(4, 0);
            // List buttons use the small button Hot image for Hot and have no Pressed variant.
            this[ListItemStyles.Button] = style;
            Style itemButtonHot = style.Clone();
            itemButtonHot.BackImage = smallButtonHot;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;
            style.Hot = itemButtonHot;

            style = new Style();
            // A 5-by-2 bitmap drawn here: a LightGray line across the top row and a White line
            // across the bottom row, each from x 0 to x 4. Tile scaling repeats it along the
            // separator to form a two-tone rule.
            Bitmap sepImage = new Bitmap(5, 2);
            Graphics gg = Graphics.FromImage(sepImage);
            gg.DrawLine(Pens.LightGray, 0, 0, 4, 0);
            gg.DrawLine(Pens.White, 0, 1, 4, 1);
            // The Graphics is disposed once drawing is done. The Bitmap stays referenced by the
            // style as its back image.
            gg.Dispose();
            style.BackImage = sepImage;
            style.Padding = Util.ThickScale(3, 4);
            style.BackImageScaling = ImageScaling.Tile;
            this[ListItemStyles.Separator] = style;

            /////////////////////////////////
            #endregion ListItemStyles
            /////////////////////////////////

            /////////////////////////////////
            #region TrackBarStyles

            style = new Style();
            // Minus button. Hot, Pressed and Disabled are cloned before the Normal image is set,
            // and each then receives its own Prev slider image.
            style.Margins = Util.ThickScale(0, 0, 1, 0);
            style.BackImageScaling = ImageScaling.Fill;
            this[TrackBarStyles.Minus] = style;
            Style sliderMinusHot = style.Clone();
            Style sliderMinusPressed = style.Clone();
            style.Disabled = style.Clone();
            style.BackImage = themeImages.GetSliderButton(SliderButtonState.PrevNormal);
            style.Disabled.BackImage = themeImages.GetSliderButton(SliderButtonState.PrevDisabled);
            sliderMinusHot.BackImage = themeImages.GetSliderButton(SliderButtonState.PrevHot);
            sliderMinusPressed.BackImage = themeImages.GetSliderButton(SliderButtonState.PrevPressed);
            style.Hot = sliderMinusHot;
            style.Pressed = sliderMinusPressed;

            style = new Style();
            // The Plus button mirrors Minus, with the margin on the other side and the Next slider
            // images.
            style.Margins = Util.ThickScale(1, 0, 0, 0);
            style.BackImageScaling = ImageScaling.Fill;
            this[TrackBarStyles.Plus] = style;
            Style sliderPlusHot = style.Clone();
            Style sliderPlusPressed = style.Clone();
            style.Disabled = style.Clone();
            style.BackImage = themeImages.GetSliderButton(SliderButtonState.NextNormal);
            style.Disabled.BackImage = themeImages.GetSliderButton(SliderButtonState.NextDisabled);
            sliderPlusHot.BackImage = themeImages.GetSliderButton(SliderButtonState.NextHot);
            sliderPlusPressed.BackImage = themeImages.GetSliderButton(SliderButtonState.NextPressed);
            style.Hot = sliderPlusHot;
            style.Pressed = sliderPlusPressed;

            style = new Style();
            style.HorizontalAlignment = Alignment.Stretch;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = Util.ThickScale(2, 3, 2, 2);
            // The track bar stretches horizontally and centers vertically.
            this[TrackBarStyles.TrackBar] = style;


            style = new Style();
            style.VerticalAlignment = Alignment.Stretch;
            // The dock panel stretches vertically.
            this[TrackBarStyles.DockPanel] = style;

            style = new Style();
            // The slider track image is tiled rather than stretched, and the track aligns near and
            // centered vertically.
            style.BackImage = themeImages.GetSliderTrack();
            style.BackImageScaling = ImageScaling.Tile;
            style.VerticalAlignment = Alignment.Center;
            style.HorizontalAlignment = Alignment.Near;
            this[TrackBarStyles.Slider] = style;

            style = new Style();
            style.BackImageScaling = ImageScaling.Fill;
            // The thumb uses the Bottom-state images. Disabled explicitly clears BackImage, so a
            // disabled thumb draws no background image.
            this[TrackBarStyles.Thumb] = style;
            Style thumbHot = style.Clone();
            Style thumbPressed = style.Clone();
            style.Disabled = style.Clone();
            style.BackImage = themeImages.GetSliderThumb(SliderThumbState.BottomNormal);
            style.Disabled.BackImage = null;
            thumbHot.BackImage = themeImages.GetSliderThumb(SliderThumbState.BottomHot);
            thumbPressed.BackImage = themeImages.GetSliderThumb(SliderThumbState.BottomPressed);
            style.Hot = thumbHot;
            style.Pressed = thumbPressed;
            /////////////////////////////////
            #endregion TrackBarStyles
            /////////////////////////////////

            /////////////////////////////////
            #region ProgressBarStyles

            style = new Style();
            style.Padding = Util.ThickScale(0, 1, 0, 0);
            // The progress bar's outer element has one unit of top padding.
            this[ProgressBarStyles.Element] = style;

            style = new Style();
            style.BackImage = themeImages.GetProgressBar();
            style.Padding = Util.ThickScale(2);
            // The progress bar frame draws the progress bar image with a padding of 2.
            this[ProgressBarStyles.ProgressBar] = style;
            style.Disabled = style.Clone();
            style.Disabled.ForeBrush = colorDisabled;

            style = new Style();
            style.BackImageScaling = ImageScaling.Scale3x3;
            // The progress fill uses 3x3 scaling. Disabled is cloned before the Normal fill is
            // set, so each state holds only its own fill image.
            this[ProgressBarStyles.Progress] = style;
            style.Disabled = style.Clone();
            style.Disabled.BackImage = themeImages.GetProgressBarProgress(ProgressBarProgressState.Disabled);
            style.BackImage = themeImages.GetProgressBarProgress(ProgressBarProgressState.Normal);
            /////////////////////////////////
            #endregion ProgressBarStyles
            /////////////////////////////////

            ////////////////////////////////
            #region GalleryStyles

            style = new Style();
            // The gallery root has no settings, which still gives its slot a non-null style.
            this[GalleryStyles.Gallery] = style;

            style = new Style();
            // Hot is cloned before the Normal background is set, so each state draws only its own
            // gallery background.
            this[GalleryStyles.GalleryOuterPanel] = style;
            style.Hot = style.Clone();
            style.BackImage = themeImages.GetGalleryBackground(GalleryBackgroundState.Normal);
            style.Hot.BackImage = themeImages.GetGalleryBackground(GalleryBackgroundState.Hot);

            style = new Style();
            style.BackImageAlignment = ImageAlignment.MiddleCenter;
            style.BackImageScaling = ImageScaling.Scale3x3;
            // Pressed is cloned from Hot after Hot's image is set, and then Pressed receives the
            // Pressing toggle image.
            this[GalleryStyles.GalleryItemOuter] = style;
            style.Hot = style.Clone();
            style.Hot.BackImage = themeImages.GetLargeToggleButton(ToggleButtonState.Hot);
            style.Pressed = style.Hot.Clone();
            style.Pressed.BackImage = themeImages.GetLargeToggleButton(ToggleButtonState.Pressing);

            style = new Style();
            style.BackImageAlignment = ImageAlignment.MiddleCenter;
            style.BackImageScaling = ImageScaling.Scale3x3;
            // A selected gallery item draws the Pressed toggle image normally and the PressedHot
            // image when hovered.
            this[GalleryStyles.GalleryItemOuterSelected] = style;
            style.Hot = style.Clone();
            style.Hot.BackImage = themeImages.GetLargeToggleButton(ToggleButtonState.PressedHot);
            style.BackImage = themeImages.GetLargeToggleButton(ToggleButtonState.Pressed);

            style = new Style();
            style.BackColor = Color.White;
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            style.ChildSpacing = Util.SizeScale(2, 0);
            style.Margins = Util.ThickScale(4);
            // The inner item has a white background. Pressed clears it to Color.Empty, so the
            // outer item's pressed image shows through.
            this[GalleryStyles.GalleryItemInner] = style;
            style.Pressed = style.Clone();
            style.Pressed.BackColor = Color.Empty;

            style = new Style();
            style.BackImageScaling = ImageScaling.Fill;
            // All three variants are cloned before the Normal image is set, and each receives its
            // own up-button image.
            this[GalleryStyles.UpScrollButton] = style;
            Style upHot = style.Clone();
            Style upPressed = style.Clone();
            Style upDisabled = style.Clone();
            style.BackImage = themeImages.GetGalleryUpScrollButton(GalleryButtonState.Normal);
            upHot.BackImage = themeImages.GetGalleryUpScrollButton(GalleryButtonState.Hot);
            upPressed.BackImage = themeImages.GetGalleryUpScrollButton(GalleryButtonState.Pressed);
            upDisabled.BackImage = themeImages.GetGalleryUpScrollButton(GalleryButtonState.Disabled);
            style.Hot = upHot;
            style.Pressed = upPressed;
            style.Disabled = upDisabled;

            // DownScrollButton is cloned from the finished up button, and all four of its images
            // are reassigned for the down direction. These lines expect the clone to carry
            // non-null Hot, Pressed and Disabled sub-styles.
            style = style.Clone();
            style.BackImage = themeImages.GetGalleryDownScrollButton(GalleryButtonState.Normal);
            style.Hot.BackImage = themeImages.GetGalleryDownScrollButton(GalleryButtonState.Hot);
            style.Pressed.BackImage = themeImages.GetGalleryDownScrollButton(GalleryButtonState.Pressed);
            style.Disabled.BackImage = themeImages.GetGalleryDownScrollButton(GalleryButtonState.Disabled);
            this[GalleryStyles.DownScrollButton] = style;

            // DropDownButton is cloned from the down button in the same way and reassigned the
            // gallery drop-down images.
            style = style.Clone();
            style.BackImage = themeImages.GetGalleryDropDownButton(GalleryButtonState.Normal);
            style.Hot.BackImage = themeImages.GetGalleryDropDownButton(GalleryButtonState.Hot);
            style.Pressed.BackImage = themeImages.GetGalleryDropDownButton(GalleryButtonState.Pressed);
            style.Disabled.BackImage = themeImages.GetGalleryDropDownButton(GalleryButtonState.Disabled);
            this[GalleryStyles.DropDownButton] = style;

            style = new Style();
            style.HorizontalAlignment = Alignment.Far;
            style.VerticalAlignment = Alignment.Far;
            style.Padding = Util.ThickScale(0, 1, 2, 1);
            // The gallery grip panels sit at the far corner, bottom or top, each with its own grip
            // panel image.
            style.BackImage = themeImages.GetGalleryGripPanel(GripPanelStyle.Bottom);
            this[GalleryStyles.GalleryGripPanelBottom] = style;

            style = new Style();
            style.HorizontalAlignment = Alignment.Far;
            style.VerticalAlignment = Alignment.Near;
            style.Padding = Util.ThickScale(0, 2, 2, 1);
            style.BackImage = themeImages.GetGalleryGripPanel(GripPanelStyle.Top);
            this[GalleryStyles.GalleryGripPanelTop] = style;

            style = new Style();
            style.BackImageScaling = ImageScaling.Fill;
            style.BackImage = themeImages.GetGalleryResizeGripper(GalleryResizeGripperStyle.Bottom);
            // Diagonal resize cursors: SizeNWSE for the bottom handle and SizeNESW for the top
            // handle.
            style.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
            this[GalleryStyles.GalleryGripHandleBottom] = style;

            style = new Style();
            style.BackImageScaling = ImageScaling.Fill;
            style.BackImage = themeImages.GetGalleryResizeGripper(GalleryResizeGripperStyle.Top);
            style.Cursor = System.Windows.Forms.Cursors.SizeNESW;
            this[GalleryStyles.GalleryGripHandleTop] = style;

            // Built here but used only as the base for the calendar day text styles in the next
            // region. It right-aligns the text, centers it vertically and disables wrapping.
            Style galleryStyleInner = new Style()
            {
                Padding = Util.ThickScale(0, 2, 4, 2),
                HorizontalAlignment = Alignment.Far,
                VerticalAlignment = Alignment.Center,
                WordWrap = false
            };

            // Base for the calendar day cells, stretched on both axes.
            Style galleryStyleOuter = new Style()
            {
                HorizontalAlignment = Alignment.Stretch,
                VerticalAlignment = Alignment.Stretch
            };

            // Two SolidBrush objects created per theme. innerTextBackground becomes the Hot text
            // brush of Day and DayToday, and selectBackground becomes the Hot text brush of
            // DayTrail.
            Brush innerTextBackground = new SolidBrush(Color.FromArgb(0, 102, 204));
            Brush selectBackground = new SolidBrush(Color.FromArgb(177, 197, 252));

            // Day-cell background images for five states, shared by the calendar cell styles
            // below.
            Image focusedBackground = themeImages.GetDayCell(DayCellState.Focused);
            Image hotBackground = themeImages.GetDayCell(DayCellState.Hot);
            Image hotSelectedBackground = themeImages.GetDayCell(DayCellState.HotSelected);
            Image selectedBackground = themeImages.GetDayCell(DayCellState.Selected);
            Image todayBackground = themeImages.GetDayCell(DayCellState.Today);

            #endregion GalleryStyles
            ////////////////////////////////

            ////////////////////////////////
            #region CalendarStyles

            style = galleryStyleInner.Clone();
            // A normal day changes only its Hot text brush.
            this[CalendarStyles.Day] = style;
            style.Hot = style.Clone();
            style.Hot.ForeBrush = innerTextBackground;

            style = galleryStyleInner.Clone();
            // Trailing days from the adjacent months use the disabled brush for normal text. Hot
            // is cloned before that brush is set, so hover shows selectBackground instead.
            this[CalendarStyles.DayTrail] = style;
            style.Hot = style.Clone();
            style.Hot.ForeBrush = selectBackground;
            style.ForeBrush = colorDisabled;

            style = galleryStyleInner.Clone();
            // Today's date draws the today background in every state, because the image is set
            // before Hot is cloned.
            style.BackImage = todayBackground;
            this[CalendarStyles.DayToday] = style;
            style.Hot = style.Clone();
            style.Hot.ForeBrush = innerTextBackground;

            style = galleryStyleOuter.Clone();
            // A plain day cell has no normal background; Hot adds the hot background.
            this[CalendarStyles.DayCell] = style;
            style.Hot = style.Clone();
            style.Hot.BackImage = hotBackground;

            style = galleryStyleOuter.Clone();
            // Hot is cloned before the focused image and inner brush are set, so a hovered focused
            // cell shows hotSelectedBackground without the focused image.
            this[CalendarStyles.DayCellFocused] = style;
            style.Hot = style.Clone();
            style.Hot.BackImage = hotSelectedBackground;
            style.BackImage = focusedBackground;
            style.ForeBrush = colorInnerText;

            style = galleryStyleOuter.Clone();
            // Selected cells use the same order: Hot shows hotSelectedBackground and the normal
            // state shows selectedBackground.
            this[CalendarStyles.DayCellSelected] = style;
            style.Hot = style.Clone();
            style.Hot.BackImage = hotSelectedBackground;
            style.BackImage = selectedBackground;
            style.ForeBrush = colorInnerText;

            style = new Style();
            style.Margins = Util.ThickScale(0, 0, 0, 3);
            style.Padding = Util.ThickScale(0, 3);
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Far;
            style.BackImage = themeImages.GetCalendarHeader();
            style.BackImageScaling = ImageScaling.Scale3x3;
            style.ChildSpacing = Util.SizeScale(6, 0);
            // The calendar header draws its header image with 3x3 scaling and aligns its content
            // far vertically.
            this[CalendarStyles.Header] = style;

            style = new Style();
            style.Padding = Util.ThickScale(4, 1);
            style.HorizontalAlignment = Alignment.Far;
            style.VerticalAlignment = Alignment.Center;
            style.Border = Util.ThickScale(0, 0, 0, 1);
            style.BorderBrush = Brushes.LightGray;
            style.WordWrap = false;
            // The weekday header row is right-aligned and does not wrap, with a single-unit
            // LightGray border in the last ThickScale position.
            this[CalendarStyles.DayHeader] = style;

            style = new Style();
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            // The image cell centers its content.
            this[CalendarStyles.ImageCell] = style;

            style = new Style();
            style.HorizontalAlignment = Alignment.Center;
            // The month caption is centered horizontally.
            this[CalendarStyles.MonthCaption] = style;

            style = new Style();
            style.BackImageScaling = ImageScaling.Fill;
            // Hot is cloned before the Normal arrow is set, so each state of the month and year
            // buttons holds only its own arrow image.
            this[CalendarStyles.PrevMonth] = style;
            style.Hot = style.Clone();
            style.BackImage = themeImages.GetMonthButton(MonthYearButtonState.Prev);
            style.Hot.BackImage = themeImages.GetMonthButton(MonthYearButtonState.PrevHot);

            style = new Style();
            style.BackImageScaling = ImageScaling.Fill;
            this[CalendarStyles.NextMonth] = style;
            style.Hot = style.Clone();
            style.BackImage = themeImages.GetMonthButton(MonthYearButtonState.Next);
            style.Hot.BackImage = themeImages.GetMonthButton(MonthYearButtonState.NextHot);

            style = new Style();
            style.BackImageScaling = ImageScaling.Fill;
            this[CalendarStyles.PrevYear] = style;
            style.Hot = style.Clone();
            style.BackImage = themeImages.GetYearButton(MonthYearButtonState.Prev);
            style.Hot.BackImage = themeImages.GetYearButton(MonthYearButtonState.PrevHot);

            style = new Style();
            style.BackImageScaling = ImageScaling.Fill;
            this[CalendarStyles.NextYear] = style;
            style.Hot = style.Clone();
            style.BackImage = themeImages.GetYearButton(MonthYearButtonState.Next);
            style.Hot.BackImage = themeImages.GetYearButton(MonthYearButtonState.NextHot);

            style = new Style();
            style.Border = Util.ThickScale(0, 1, 0, 0);
            style.BorderBrush = Brushes.LightGray;
            style.Padding = Util.ThickScale(0, 3, 0, 0);
            style.HorizontalAlignment = Alignment.Center;
            // The bottom cell has a one-unit LightGray border in the second ThickScale position
            // and centers its content.
            this[CalendarStyles.BottomCell] = style;

            style = new Style();
            style.VerticalAlignment = Alignment.Center;
            style.ChildSpacing = Util.SizeScale(6, 0);
            // The row showing today's date centers vertically with a spacing of 6.
            this[CalendarStyles.TodayDemo] = style;

            style = new Style();
            style.Padding = Util.ThickScale(2);
            // Converting through ToArgb takes a plain ARGB value of the current WindowText system
            // color when the theme is built. The stored color is no longer a known system color
            // and won't follow later system color changes.
            style.ForeColor = Color.FromArgb(SystemColors.WindowText.ToArgb());
            this[CalendarStyles.PaneGrid] = style;

            #endregion CalendarStyles
            ////////////////////////////////
        }

        /// <summary>
        /// Overrides the base property with a fixed component name.
        /// </summary>
        protected override string ComponentType
        {
            get { return "C1Ribbon"; }
        }

        internal VisualStyle VisualStyle
        {
            get { return _visualStyle; }
        }

        /// <summary>
        /// Computed from _visualStyle on every read, with the same RibbonUtil test the constructor
        /// uses for its local flag.
        /// </summary>
        internal bool IsOffice2007Style
        {
            get { return RibbonUtil.Is2007Style(_visualStyle); }
        }

        /// <summary>
        /// Uses RibbonUtil.Is2010Style, whereas the constructor compares against the three
        /// Office2010 values directly.
        /// </summary>
        internal bool IsOffice2010Style
        {
            get { return RibbonUtil.Is2010Style(_visualStyle); }
        }


        /// <summary>
        /// Indexes by the WinForms enum's integer value. States 1 through 12 return the images
        /// loaded in the constructor. Value 0 returns null because that slot is never written, and
        /// values above 12 throw IndexOutOfRangeException.
        /// </summary>
        internal Image GetCheckBoxImage(System.Windows.Forms.VisualStyles.CheckBoxState state)
        {
            return _checkBoxImages[(int)state];
        }

        /// <summary>
        /// The light-hot split images are loaded once in the constructor, and callers draw them
        /// directly rather than through a Style.
        /// </summary>
        internal Image LargeSplitOuterLightHot
        {
            get { return _largeSplitOuterLightHot; }
        }

        internal Image LargeSplitButtonLightHot
        {
            get { return _largeSplitButtonLightHot; }
        }

        internal Image LargeSplitDropDownLightHot
        {
            get { return _largeSplitDropDownLightHot; }
        }

        internal Image SmallSplitOuterLightHot
        {
            get { return _smallSplitOuterLightHot; }
        }

        internal Image SmallSplitButtonLightHot
        {
            get { return _smallSplitButtonLightHot; }
        }

        /// <summary>
        /// Disabled image-cell backgrounds, with and without an image. The Rtl form is for
        /// right-to-left layout.
        /// </summary>
        internal Image DisabledButtonImage
        {
            get { return _disabledButtonImage; }
        }

        internal Image DisabledButtonNoImage
        {
            get { return _disabledButtonNoImage; }
        }

        internal Image RtlDisabledButtonNoImage
        {
            get { return _rtlDisabledButtonNoImage; }
        }

        /// <summary>
        /// For Office 2010 styles, the First, Last, Middle and Single getters of a state return the
        /// same image object.
        /// </summary>
        internal Image ToolBarSplitOuterFirstNormal
        {
            get { return _tbSplitOuterFirstNormal; }
        }

        internal Image ToolBarSplitOuterLastNormal
        {
            get { return _tbSplitOuterLastNormal; }
        }

        internal Image ToolBarSplitOuterMiddleNormal
        {
            get { return _tbSplitOuterMiddleNormal; }
        }

        internal Image ToolBarSplitOuterSingleNormal
        {
            get { return _tbSplitOuterSingleNormal; }
        }

        internal Image ToolBarSplitOuterFirstLightHot
        {
            get { return _tbSplitOuterFirstLightHot; }
        }

        internal Image ToolBarSplitOuterLastLightHot
        {
            get { return _tbSplitOuterLastLightHot; }
        }

        internal Image ToolBarSplitOuterMiddleLightHot
        {
            get { return _tbSplitOuterMiddleLightHot; }
        }

        internal Image ToolBarSplitOuterSingleLightHot
        {
            get { return _tbSplitOuterSingleLightHot; }
        }

        internal Image ToolBarSplitButtonFirstLightHot
        {
            get { return _tbSplitButtonFirstLightHot; }
        }

        internal Image ToolBarSplitButtonMiddleLightHot
        {
            get { return _tbSplitButtonMiddleLightHot; }
        }

        /// <summary>
        /// Left-to-right child window buttons. The Rtl getters below return the mirrored images.
        /// </summary>
        internal Image ChildWindowClose
        {
            get { return _childWindowClose; }
        }

        internal Image ChildWindowMinimize
        {
            get { return _childWindowMinimize; }
        }

        internal Image ChildWindowRestore
        {
            get { return _childWindowRestore; }
        }

        internal Image ChildWindowCloseRtl
        {
            get { return _childWindowCloseRtl; }
        }

        internal Image ChildWindowMinimizeRtl
        {
            get { return _childWindowMinimizeRtl; }
        }

        internal Image ChildWindowRestoreRtl
        {
            get { return _childWindowRestoreRtl; }
        }

        /// <summary>
        /// Unlike most getters here, this calls ThemeImages on every read instead of returning a
        /// field cached by the constructor.
        /// </summary>
        internal Image GroupButtonDefaultImage
        {
            get { return _themeImages.GetGroupButtonImage(); }
        }

        /// <summary>
        /// Also fetched from ThemeImages on every read.
        /// </summary>
        internal Image SliderTick
        {
            get { return _themeImages.GetSliderTick(); }
        }

        /// <summary>
        /// Application menu arrow taken from ImageUtil rather than from this style's ThemeImages.
        /// </summary>
        internal Image App7DropDownArrow
        {
            get { return _app7DropDownArrow; }
        }

        internal Image DropDownArrow
        {
            get { return _dropDownArrow; }
        }

        /// <summary>
        /// The outer arrow holds the image for a split button hot on the quick access toolbar.
        /// </summary>
        internal Image DropDownArrowOuter
        {
            get { return _dropDownArrowOuter; }
        }

        internal Image DropDownArrowDisabled
        {
            get { return _dropDownArrowDisabled; }
        }

        /// <summary>
        /// Holds the HotPressed arrow image, used for both the hot and pressed looks.
        /// </summary>
        internal Image DropDownArrowHot
        {
            get { return _dropDownArrowHot; }
        }

        internal Image ScrollBarButtonNormal
        {
            get { return _scrollBarButtonNormal; }
        }

        /// <summary>
        /// Holds the ScrollBarHot state, not the Hot state that the ScrollBarButton style uses.
        /// </summary>
        internal Image ScrollBarButtonHot
        {
            get { return _scrollBarButtonHot; }
        }

        internal Image ScrollBarThumbNormal
        {
            get { return _scrollBarThumbNormal; }
        }

        internal Image ScrollBarThumbHot
        {
            get { return _scrollBarThumbHot; }
        }

        internal Image ThumbGripperNormal
        {
            get { return _thumbGripperNormal; }
        }

        /// <summary>
        /// The combo box item selection image, not used by any style built in the constructor.
        /// </summary>
        internal Image ComboBoxItemHot
        {
            get { return _comboBoxItemHot; }
        }

        internal Image ComboBoxDropDown
        {
            get { return _comboBoxDropDown; }
        }

        internal Image ComboBoxDropDownDisabled
        {
            get { return _comboBoxDropDownDisabled; }
        }

        internal Image ComboBoxDropDownEditorHot
        {
            get { return _comboBoxDropDownEditorHot; }
        }

        internal Image ComboBoxDropDownHot
        {
            get { return _comboBoxDropDownHot; }
        }

        internal Image ComboBoxDropDownPressed
        {
            get { return _comboBoxDropDownPressed; }
        }

        /// <summary>
        /// The OnSB drop-down images, in the same five states as the plain combo drop-down images.
        /// </summary>
        internal Image ComboBoxDropDownOnSB
        {
            get { return _comboBoxDropDownOnSB; }
        }

        internal Image ComboBoxDropDownOnSBDisabled
        {
            get { return _comboBoxDropDownOnSBDisabled; }
        }

        internal Image ComboBoxDropDownOnSBEditorHot
        {
            get { return _comboBoxDropDownOnSBEditorHot; }
        }

        internal Image ComboBoxDropDownOnSBHot
        {
            get { return _comboBoxDropDownOnSBHot; }
        }

        internal Image ComboBoxDropDownOnSBPressed
        {
            get { return _comboBoxDropDownOnSBPressed; }
        }

        internal Image ComboBoxTextArea
        {
            get { return _comboBoxTextArea; }
        }

        internal Image ComboBoxTextAreaDisabled
        {
            get { return _comboBoxTextAreaDisabled; }
        }

        /// <summary>
        /// Holds the Active text-area state.
        /// </summary>
        internal Image ComboBoxTextAreaHot
        {
            get { return _comboBoxTextAreaHot; }
        }

        internal Image ComboBoxTextAreaOnSB
        {
            get { return _comboBoxTextAreaOnSB; }
        }

        internal Image ComboBoxTextAreaOnSBDisabled
        {
            get { return _comboBoxTextAreaOnSBDisabled; }
        }

        internal Image ComboBoxTextAreaOnSBHot
        {
            get { return _comboBoxTextAreaOnSBHot; }
        }

        internal Image TextBoxArea
        {
            get { return _textBoxArea; }
        }

        internal Image TextBoxAreaDisabled
        {
            get { return _textBoxAreaDisabled; }
        }

        internal Image TextBoxAreaHot
        {
            get { return _textBoxAreaHot; }
        }

        internal Image SpinUpHot
        {
            get { return _spinUpHot; }
        }

        /// <summary>
        /// Holds the UpEditorHot spin state.
        /// </summary>
        internal Image SpinUpLightHot
        {
            get { return _spinUpLightHot; }
        }

        internal Image SpinUpPressed
        {
            get { return _spinUpPressed; }
        }

        internal Image SpinDownHot
        {
            get { return _spinDownHot; }
        }

        /// <summary>
        /// Holds the DownEditorHot spin state.
        /// </summary>
        internal Image SpinDownLightHot
        {
            get { return _spinDownLightHot; }
        }

        internal Image SpinDownPressed
        {
            get { return _spinDownPressed; }
        }

        /// <summary>
        /// Key tip backgrounds in three states, loaded once in the constructor.
        /// </summary>
        internal Image KeyTipNormal
        {
            get { return _keyTipNormal; }
        }

        internal Image KeyTipDisabled
        {
            get { return _keyTipDisabled; }
        }

        internal Image KeyTipLayered
        {
            get { return _keyTipLayered; }
        }

        /// <summary>
        /// The popup backgrounds are fetched from ThemeImages on every read.
        /// </summary>
        internal Image ComboBoxPopupBackground
        {
            get { return _themeImages.GetComboBoxPopupBackground(); }
        }

        internal Image GalleryPopupBackground
        {
            get { return _themeImages.GetGalleryPopupBackground(); }
        }

        internal Image MenuPopupBackground
        {
            get { return _themeImages.GetMenuPopupBackground(); }
        }

        /// <summary>
        /// The caption colors are delegated to FormUtil with the stored visual style on every read,
        /// so they are not cached in this theme.
        /// </summary>
        internal Color ParentFormCaptionColor
        {
            get { return FormUtil.GetParentFormCaptionColor(_visualStyle); }
        }

        internal Color ChildFormCaptionColor 
        {
            get { return FormUtil.GetChildFormCaptionColor(_visualStyle); }
        }

        internal Color InactiveFormCaptionColor 
        {
            get { return FormUtil.GetInactiveFormCaptionColor(_visualStyle); }
        }

        /// <summary>
        /// Allocates one slot per ThemeTextBrush name and then sets eight entries for the current
        /// visual style. 2007 styles take every color from the ThemeImages color tables, while 2010
        /// styles and Windows7 use fixed RGB values or stock brushes. A visual style with no case
        /// here leaves every slot null, so later GetBrush calls return null.
        /// </summary>
        private void LoadTextBrushes()
        {
            var brushNames = Enum.GetNames(typeof(ThemeTextBrush));
            _brushes = new Brush[brushNames.Length];
            switch (_visualStyle)
            {
                case VisualStyle.Office2007Black:
                    SetBrush(ThemeTextBrush.DefaultInner, new SolidBrush(ThemeImages.GetBlackThemeColor(ThemeBrushColor.InnerText)));
                    SetBrush(ThemeTextBrush.DefaultOuter, new SolidBrush(ThemeImages.GetBlackThemeColor(ThemeBrushColor.OuterText)));
                    SetBrush(ThemeTextBrush.DefaultTextBox, new SolidBrush(ThemeImages.GetBlackThemeColor(ThemeBrushColor.TextBoxText)));
                    SetBrush(ThemeTextBrush.Disabled, new SolidBrush(ThemeImages.GetBlackThemeColor(ThemeBrushColor.DisabledText)));
                    SetBrush(ThemeTextBrush.GroupLabel, new SolidBrush(ThemeImages.GetBlackThemeColor(ThemeBrushColor.GroupLabelText)));
                    SetBrush(ThemeTextBrush.TextArea, new SolidBrush(ThemeImages.GetBlackThemeColor(ThemeBrushColor.TextArea)));
                    SetBrush(ThemeTextBrush.TextAreaDisabled, new SolidBrush(ThemeImages.GetBlackThemeColor(ThemeBrushColor.TextAreaDisabled)));
                    SetBrush(ThemeTextBrush.TextAreaHot, new SolidBrush(ThemeImages.GetBlackThemeColor(ThemeBrushColor.TextAreaHot)));
                    break;

                case VisualStyle.Office2007Blue:
                    SetBrush(ThemeTextBrush.DefaultInner, new SolidBrush(ThemeImages.GetBlueThemeColor(ThemeBrushColor.InnerText)));
                    SetBrush(ThemeTextBrush.DefaultOuter, new SolidBrush(ThemeImages.GetBlueThemeColor(ThemeBrushColor.OuterText)));
                    SetBrush(ThemeTextBrush.DefaultTextBox, new SolidBrush(ThemeImages.GetBlueThemeColor(ThemeBrushColor.TextBoxText)));
                    SetBrush(ThemeTextBrush.Disabled, new SolidBrush(ThemeImages.GetBlueThemeColor(ThemeBrushColor.DisabledText)));
                    SetBrush(ThemeTextBrush.GroupLabel, new SolidBrush(ThemeImages.GetBlueThemeColor(ThemeBrushColor.GroupLabelText)));
                    SetBrush(ThemeTextBrush.TextArea, new SolidBrush(ThemeImages.GetBlueThemeColor(ThemeBrushColor.TextArea)));
                    SetBrush(ThemeTextBrush.TextAreaDisabled, new SolidBrush(ThemeImages.GetBlueThemeColor(ThemeBrushColor.TextAreaDisabled)));
                    SetBrush(ThemeTextBrush.TextAreaHot, new SolidBrush(ThemeImages.GetBlueThemeColor(ThemeBrushColor.TextAreaHot)));
                    break;

                case VisualStyle.Office2007Silver:
                    SetBrush(ThemeTextBrush.DefaultInner, new SolidBrush(ThemeImages.GetSilverThemeColor(ThemeBrushColor.InnerText)));
                    SetBrush(ThemeTextBrush.DefaultOuter, new SolidBrush(ThemeImages.GetSilverThemeColor(ThemeBrushColor.OuterText)));
                    SetBrush(ThemeTextBrush.DefaultTextBox, new SolidBrush(ThemeImages.GetSilverThemeColor(ThemeBrushColor.TextBoxText)));
                    SetBrush(ThemeTextBrush.Disabled, new SolidBrush(ThemeImages.GetSilverThemeColor(ThemeBrushColor.DisabledText)));
                    SetBrush(ThemeTextBrush.GroupLabel, new SolidBrush(ThemeImages.GetSilverThemeColor(ThemeBrushColor.GroupLabelText)));
                    SetBrush(ThemeTextBrush.TextArea, new SolidBrush(ThemeImages.GetSilverThemeColor(ThemeBrushColor.TextArea)));
                    SetBrush(ThemeTextBrush.TextAreaDisabled, new SolidBrush(ThemeImages.GetSilverThemeColor(ThemeBrushColor.TextAreaDisabled)));
                    SetBrush(ThemeTextBrush.TextAreaHot, new SolidBrush(ThemeImages.GetSilverThemeColor(ThemeBrushColor.TextAreaHot)));
                    break;

                case VisualStyle.Office2010Black:
                    // Brushes.Black and Brushes.White are shared stock brushes. Only the
                    // SolidBrush objects created in this method are new to this theme.
                    SetBrush(ThemeTextBrush.DefaultInner, Brushes.Black);
                    SetBrush(ThemeTextBrush.DefaultOuter, new SolidBrush(Color.FromArgb(226, 226, 226)));
                    SetBrush(ThemeTextBrush.DefaultTextBox, Brushes.Black);
                    SetBrush(ThemeTextBrush.Disabled, new SolidBrush(Color.FromArgb(94, 94, 94)));
                    SetBrush(ThemeTextBrush.GroupLabel, new SolidBrush(Color.FromArgb(36, 36, 36)));
                    SetBrush(ThemeTextBrush.TextArea, new SolidBrush(Color.FromArgb(204, 204, 204)));
                    SetBrush(ThemeTextBrush.TextAreaDisabled, new SolidBrush(Color.FromArgb(176, 176, 176)));
                    SetBrush(ThemeTextBrush.TextAreaHot, Brushes.White);
                    break;

                case VisualStyle.Office2010Blue:
                    SetBrush(ThemeTextBrush.DefaultInner, new SolidBrush(Color.FromArgb(30, 57, 91)));
                    // DefaultOuter reuses the DefaultInner brush object, so DefaultInner must be
                    // set first in this case. Both keys then return the same instance.
                    SetBrush(ThemeTextBrush.DefaultOuter, GetBrush(ThemeTextBrush.DefaultInner));
                    SetBrush(ThemeTextBrush.DefaultTextBox, Brushes.Black);
                    SetBrush(ThemeTextBrush.Disabled, new SolidBrush(Color.FromArgb(135, 146, 159)));
                    SetBrush(ThemeTextBrush.GroupLabel, new SolidBrush(Color.FromArgb(56, 78, 115)));
                    SetBrush(ThemeTextBrush.TextArea, new SolidBrush(Color.FromArgb(237, 245, 253)));
                    SetBrush(ThemeTextBrush.TextAreaDisabled, new SolidBrush(Color.FromArgb(237, 245, 253)));
                    SetBrush(ThemeTextBrush.TextAreaHot, Brushes.White);
                    break;

                case VisualStyle.Office2010Silver:
                    SetBrush(ThemeTextBrush.DefaultInner, new SolidBrush(Color.FromArgb(59, 59, 59)));
                    // Same reuse of the DefaultInner brush for Office2010Silver.
                    SetBrush(ThemeTextBrush.DefaultOuter, GetBrush(ThemeTextBrush.DefaultInner));
                    SetBrush(ThemeTextBrush.DefaultTextBox, Brushes.Black);
                    SetBrush(ThemeTextBrush.Disabled, new SolidBrush(Color.FromArgb(152, 152, 152)));
                    SetBrush(ThemeTextBrush.GroupLabel, new SolidBrush(Color.FromArgb(102, 109, 124)));
                    SetBrush(ThemeTextBrush.TextArea, new SolidBrush(Color.FromArgb(254, 254, 254)));
                    SetBrush(ThemeTextBrush.TextAreaDisabled, new SolidBrush(Color.FromArgb(250, 250, 250)));
                    SetBrush(ThemeTextBrush.TextAreaHot, Brushes.White);
                    break;

                case VisualStyle.Windows7:
                    SetBrush(ThemeTextBrush.DefaultInner, new SolidBrush(Color.FromArgb(30, 57, 91)));
                    // Same reuse of the DefaultInner brush for Windows7.
                    SetBrush(ThemeTextBrush.DefaultOuter, GetBrush(ThemeTextBrush.DefaultInner));
                    SetBrush(ThemeTextBrush.DefaultTextBox, new SolidBrush(Color.FromArgb(19, 37, 64)));
                    SetBrush(ThemeTextBrush.Disabled, new SolidBrush(Color.FromArgb(141, 141, 141)));
                    SetBrush(ThemeTextBrush.GroupLabel, new SolidBrush(Color.FromArgb(115, 131, 153)));
                    SetBrush(ThemeTextBrush.TextArea, new SolidBrush(Color.FromArgb(243, 247, 252)));
                    SetBrush(ThemeTextBrush.TextAreaDisabled, new SolidBrush(Color.FromArgb(250, 250, 250)));
                    SetBrush(ThemeTextBrush.TextAreaHot, Brushes.White);
                    break;
            }
        }

        /// <summary>
        /// A plain array read by enum value. It returns null for any ThemeTextBrush entry that
        /// LoadTextBrushes did not set.
        /// </summary>
        internal Brush GetBrush(ThemeTextBrush themeBrush)
        {
            return _brushes[(int)themeBrush];
        }

        /// <summary>
        /// Overwrites the slot without any check, so a later call for the same key replaces the
        /// earlier brush.
        /// </summary>
        private void SetBrush(ThemeTextBrush themeBrush, Brush brush)
        {
            _brushes[(int)themeBrush] = brush;
        }

        /// <summary>
        /// Converts the enum to its integer value and reads or writes that slot. The array was
        /// sized from the enum's name count, so this relies on the values running from zero without
        /// gaps. An element never assigned in the constructor reads back as null. The setter
        /// replaces the style for every user of this cached theme.
        /// </summary>
        internal Style this[RibbonStyles styleElement]
        {
            get { return _ribbonStyles[(int)styleElement]; }
            set { _ribbonStyles[(int)styleElement] = value; }
        }

        /// <summary>
        /// Same slot-by-enum-value access for group styles.
        /// </summary>
        internal Style this[GroupStyles styleElement]
        {
            get { return _groupStyles[(int)styleElement]; }
            set { _groupStyles[(int)styleElement] = value; }
        }

        /// <summary>
        /// Same access for toolbar styles.
        /// </summary>
        internal Style this[ToolBarStyles styleElement]
        {
            get { return _toolBarStyles[(int)styleElement]; }
            set { _toolBarStyles[(int)styleElement] = value; }
        }

        /// <summary>
        /// Same access for outer styles.
        /// </summary>
        internal Style this[OuterStyles styleElement]
        {
            get { return _outerStyles[(int)styleElement]; }
            set { _outerStyles[(int)styleElement] = value; }
        }

        /// <summary>
        /// Same access for status bar styles.
        /// </summary>
        internal Style this[StatusBarStyles styleElement]
        {
            get { return _statusBarStyles[(int)styleElement]; }
            set { _statusBarStyles[(int)styleElement] = value; }
        }

        /// <summary>
        /// Same access for combo and text styles.
        /// </summary>
        internal Style this[ComboTextStyles styleElement]
        {
            get { return _comboTextStyles[(int)styleElement]; }
            set { _comboTextStyles[(int)styleElement] = value; }
        }

        /// <summary>
        /// Same access for drop-down styles.
        /// </summary>
        internal Style this[DropDownStyles styleElement]
        {
            get { return _dropDownStyles[(int)styleElement]; }
            set { _dropDownStyles[(int)styleElement] = value; }
        }

        /// <summary>
        /// Same access for application menu styles.
        /// </summary>
        internal Style this[AppMenuStyles styleElement]
        {
            get { return _appMenuStyles[(int)styleElement]; }
            set { _appMenuStyles[(int)styleElement] = value; }
        }

        /// <summary>
        /// Same access for application sub-menu styles.
        /// </summary>
        internal Style this[AppSubMenuStyles styleElement]
        {
            get { return _appSubMenuStyles[(int)styleElement]; }
            set { _appSubMenuStyles[(int)styleElement] = value; }
        }

        /// <summary>
        /// Same access for list item styles.
        /// </summary>
        internal Style this[ListItemStyles styleElement]
        {
            get { return _listItemStyles[(int)styleElement]; }
            set { _listItemStyles[(int)styleElement] = value; }
        }

        /// <summary>
        /// Same access for track bar styles.
        /// </summary>
        internal Style this[TrackBarStyles styleElement]
        {
            get { return _trackBarStyles[(int)styleElement]; }
            set { _trackBarStyles[(int)styleElement] = value; }
        }

        /// <summary>
        /// Same access for progress bar styles.
        /// </summary>
        internal Style this[ProgressBarStyles styleElement]
        {
            get { return _progressBarStyles[(int)styleElement]; }
            set { _progressBarStyles[(int)styleElement] = value; }
        }

        /// <summary>
        /// Same access for gallery styles.
        /// </summary>
        internal Style this[GalleryStyles styleElement]
        {
            get { return _galleryStyles[(int)styleElement]; }
            set { _galleryStyles[(int)styleElement] = value; }
        }

        /// <summary>
        /// Same access for calendar styles.
        /// </summary>
        internal Style this[CalendarStyles styleElement]
        {
            get { return _calendarStyles[(int)styleElement]; }
            set { _calendarStyles[(int)styleElement] = value; }
        }
    }
}
