/*
 * Builds one set of brushes and state images for each VisualStyle, caches it, and turns it into
 * the layout styles a GaldaZoPanel draws with. GetTheme creates an InputTheme for a style on first
 * request and stores it in a static array indexed by the enum's integer value. The constructor
 * takes every image it needs from ThemeImages for that style and fills a brush table through
 * LoadThemeBrushes. The nested StyleSet belongs to one panel and one theme. Its UpdateStyles
 * rebuilds the Style entries in its per-category arrays from the theme's images and brushes,
 * scaling paddings and sizes through the panel's zoom helpers. A width-scaled menu separator
 * bitmap is the only resource StyleSet owns: it is re-created when the scale factor changes and
 * released by Dispose.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Framework;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// Every private field of a theme is assigned only while its constructor runs, LoadThemeBrushes
    /// included. After that, StyleSet only reads them, and GetTheme hands the same instance to
    /// every caller that asks for the same style.
    /// </summary>
    internal class InputTheme : Theme
    {
        /// <summary>
        /// Static defaults kept at class level, so they are the same for every VisualStyle and are
        /// not part of the per-style brush table.
        /// </summary>
        internal static readonly Color BorderDefaultColor = Color.FromArgb(0x8B, 0x8B, 0x8B);
        internal static readonly Color ErrorFrameDefaultColor = Color.Red;

        /// <summary>
        /// Day-number text brushes for hot calendar cells. Being static, they are created once and
        /// shared by every StyleSet whatever its theme, so they never follow the style-specific
        /// brushes.
        /// </summary>
        static Brush _highlightedTextDayBrush = new SolidBrush(Color.FromArgb(0x00, 0x66, 0xCC));
        static Brush _highlightedTextOtherMonthBrush = new SolidBrush(Color.FromArgb(0xB1, 0xC5, 0xFC));
        /// <summary>
        /// Cache of one theme per VisualStyle, sized from the count of enum names. Indexing by
        /// (int)visualStyle relies on the enum's values running from 0 to count-1 without gaps; a
        /// value outside that range makes GetTheme throw IndexOutOfRangeException. Slots stay null
        /// until first requested.
        /// </summary>
        static InputTheme[] _themes = new InputTheme[Enum.GetNames(typeof(VisualStyle)).Length];

        private VisualStyle _style;
        /// <summary>
        /// Source of every image below. It is kept in a field, although the constructor mostly uses
        /// its local copy of the same reference.
        /// </summary>
        private ThemeImages _themeImages;
        /// <summary>
        /// Brush table indexed by (int)InputThemeBrush and allocated in LoadThemeBrushes from that
        /// enum's name count. A slot that the current style's branch never sets stays null, and
        /// GetBrush then returns null.
        /// </summary>
        private Brush[] _brushes;
        /// <summary>
        /// Background color for popups. It stays White unless the default (System) branch of
        /// LoadThemeBrushes finds a window color other than opaque white, in which case it takes
        /// that color.
        /// </summary>
        internal Color PopupBackColor = Color.White;
        /// <summary>
        /// Indexed directly by the WinForms CheckBoxState value, which starts at 1, so slot 0 is
        /// never filled (see the constructor).
        /// </summary>
        private Image[] _checkBoxImages;
        /// <summary>
        /// Indexed directly by the WinForms RadioButtonState value, which starts at 1, so slot 0 is
        /// never filled.
        /// </summary>
        private Image[] _radioButtonImages;
        /// <summary>
        /// The images from here down are fetched once per theme in the constructor. They are then
        /// handed out through properties or read by StyleSet.UpdateStyles, which, as a nested
        /// class, reaches these private fields directly.
        /// </summary>
        private Image _menuPopupBackground;
        private Image _comboBoxPopupBackground;
        private Image _splitButtonLightHot;
        private Image _hScrollButtonNormal;
        private Image _hScrollButtonScHot;
        private Image _hScrollThumbNormal;
        private Image _hScrollThumbScHot;
        private Image _hThumbGripperNormal;
        private Image _vScrollButtonNormal;
        private Image _vScrollButtonScHot;
        private Image _vScrollThumbNormal;
        private Image _vScrollThumbScHot;
        private Image _vThumbGripperNormal;
        /// <summary>
        /// _comboBoxItemHot and _comboBoxItemSelection are both filled from
        /// GetComboBoxItemSelection. The first backs the ComboBoxItemHot property; the second is
        /// what UpdateStyles gives the combo box option hot style.
        /// </summary>
        private Image _comboBoxItemHot;
        private Image _comboBoxDropDown;
        private Image _comboBoxDropDownDisabled;
        private Image _comboBoxDropDownEditorHot;
        private Image _comboBoxDropDownHot;
        private Image _comboBoxDropDownPressed;
        private Image _comboBoxTextArea;
        private Image _comboBoxTextAreaDisabled;
        private Image _comboBoxTextAreaHot;
        /// <summary>
        /// The _textBoxArea* fields and the _textBoxTextArea* fields further down are loaded with
        /// the same three TextAreaState calls. The first set backs the TextBoxArea properties; the
        /// second is what UpdateStyles assigns to text box styles.
        /// </summary>
        private Image _textBoxArea;
        private Image _textBoxAreaDisabled;
        private Image _textBoxAreaHot;
        private Image _spinUpHot;
        private Image _spinUpLightHot;
        private Image _spinUpPressed;
        private Image _spinDownHot;
        private Image _spinDownLightHot;
        private Image _spinDownPressed;
        private Image _groupCollapsed;
        private Image _groupExpanded;
        private Image _sliderHorizontalTick;
        private Image _sliderVerticalTick;
        private Image _buttonNormal;
        private Image _buttonDisabled;
        private Image _buttonHot;
        private Image _buttonPressed;
        private Image _imageCellImage;
        private Image _dropDownArrow;
        private Image _dropDownArrowDisabled;
        private Image _dropDownArrowHot;
        private Image _datePickerDropDownArrowDisabled;
        private Image _datePickerDropDownArrowNormal;
        private Image _datePickerDropDownArrowHotPressed;
        private Image _progressBar;
        private Image _progressBarProgressDisabled;
        private Image _progressBarProgressNormal;
        private Image _spinUpDownArrowUpHot;
        private Image _spinUpDownArrowUpNormal;
        private Image _spinUpDownArrowUpDisabled;
        private Image _spinUpDownArrowDownHot;
        private Image _spinUpDownArrowDownNormal;
        private Image _spinUpDownArrowDownDisabled;
        private Image _textBoxTextAreaNormal;
        private Image _textBoxTextAreaDisabled;
        private Image _textBoxTextAreaActive;
        private Image _dropDownArrowComboBoxHotPressed;
        private Image _comboBoxItemSelection;
        private Image _popupResizeGripper;
        private Image _popupGripPanelBottom;
        private Image _popupGripPanelTop;
        private Image _groupHeader;
        private Image _menuGroupHeader;
        /// <summary>
        /// Toggle button image-cell backgrounds come in three families: with an image, without one,
        /// and without one in right-to-left layout. Each family has a pressed, a hot-pressed and a
        /// disabled variant.
        /// </summary>
        private Image _imageCellPressedImage;
        private Image _imageCellPressedHotImage;
        private Image _imageCellPressedDisabledImage;
        private Image _imageCellPressedNoImage;
        private Image _imageCellPressedHotNoImage;
        private Image _imageCellPressedDisabledNoImage;
        private Image _imageCellPressedRtlNoImage;
        private Image _imageCellPressedRtlHotNoImage;
        private Image _imageCellPressedRtlDisabledNoImage;
        private Image _subMenuArrowDisabled;
        private Image _subMenuArrowNormal;
        private Image _menuSeparator;
        private Image _splitButtonHot;
        private Image _splitButtonPressed;
        private Image _splitDropDownHot;
        private Image _splitDropDownPressed;
        private Image _splitOuterLightHot;
        private Image _splitOuterDisabled;
        private Image _splitOuterNormal;
        private Image _splitOuterHotMenu;
        private Image _stackScrollButtonNormal;
        private Image _stackScrollButtonHot;
        private Image _stackScrollArrowVNearNormal;
        private Image _stackScrollArrowVFarNormal;
        private Image _toolBarButtonSingleHot;
        private Image _toolBarButtonSinglePressed;
        private Image _toolBarButtonSingleDisabled;
        private Image _toolBarButtonSingleNormal;
        private Image _toolBarButtonMiddleNormal;
        private Image _toolBarButtonMiddleDisabled;
        private Image _toolBarButtonMiddleHot;
        private Image _toolBarButtonMiddlePressed;
        private Image _toolBarButtonFirstNormal;
        private Image _toolBarButtonFirstDisabled;
        private Image _toolBarButtonFirstHot;
        private Image _toolBarButtonFirstPressed;
        private Image _toolBarButtonLastNormal;
        private Image _toolBarButtonLastDisabled;
        private Image _toolBarButtonLastHot;
        private Image _toolBarButtonLastPressed;
        private Image _scrollBarHArrowUpLeftDisabled;
        private Image _scrollBarHArrowUpLeftNormal;
        private Image _scrollBarHArrowDownRightDisabled;
        private Image _scrollBarHArrowDownRightNormal;
        private Image _scrollBarVArrowUpLeftDisabled;
        private Image _scrollBarVArrowUpLeftNormal;
        private Image _scrollBarVArrowDownRightDisabled;
        private Image _scrollBarVArrowDownRightNormal;
        private Image _scrollBarHButtonHot;
        private Image _scrollBarHButtonPressed;
        private Image _scrollBarHButtonDisabled;
        private Image _scrollBarVButtonHot;
        private Image _scrollBarVButtonPressed;
        private Image _scrollBarVButtonDisabled;
        private Image _scrollBarHTrackPressed;
        private Image _scrollBarHTrackNormal;
        private Image _scrollBarVTrackPressed;
        private Image _scrollBarVTrackNormal;
        private Image _scrollBarHThumbHot;
        private Image _scrollBarHThumbPressed;
        private Image _scrollBarHThumbDisabled;
        private Image _scrollBarVThumbHot;
        private Image _scrollBarVThumbPressed;
        private Image _scrollBarVThumbDisabled;
        /// <summary>
        /// Calendar day-cell backgrounds. Hot and HotSelected are hover images; the other three are
        /// normal-state backgrounds for focused, selected and today cells.
        /// </summary>
        private Image _dateFocused;
        private Image _dateHot;
        private Image _dateHotSelected;
        private Image _dateSelected;
        private Image _dateToday;
        private Image _calendarHeader;
        private Image _monthButtonPrev;
        private Image _monthButtonPrevHot;
        private Image _monthButtonNext;
        private Image _monthButtonNextHot;
        private Image _yearButtonPrev;
        private Image _yearButtonPrevHot;
        private Image _yearButtonNext;
        private Image _yearButtonNextHot;
        private Image _sliderButtonPrevNormal;
        private Image _sliderButtonPrevDisabled;
        private Image _sliderButtonPrevHot;
        private Image _sliderButtonPrevPressed;
        private Image _sliderButtonNextNormal;
        private Image _sliderButtonNextDisabled;
        private Image _sliderButtonNextHot;
        private Image _sliderButtonNextPressed;
        private Image _sliderHTrack;
        private Image _sliderVTrack;
        private Image _sliderHThumbBottomRightNormal;
        private Image _sliderHThumbBottomRightHot;
        private Image _sliderHThumbBottomRightPressed;
        private Image _sliderVThumbBottomRightNormal;
        private Image _sliderVThumbBottomRightHot;
        private Image _sliderVThumbBottomRightPressed;

        //=====================================================================
        public static InputTheme GetTheme(VisualStyle visualStyle)
        {
            // The same cast that sizes _themes. For example, a style whose value is 3 reads and
            // fills slot 3.
            int ind = (int)visualStyle;
            InputTheme theme = _themes[ind];
            // The first request for a style builds the theme and stores it, so later calls return
            // that same instance with its images and brushes already loaded.
            if (theme == null)
            {
                theme = new InputTheme(visualStyle);
                _themes[ind] = theme;
            }
            return theme;
        }

        /// <summary>
        /// Passes the enum's name, e.g. "Office2010Blue", to the base Theme constructor. Because
        /// the constructor is public, calling it directly builds a fresh theme that GetTheme's
        /// cache never sees.
        /// </summary>
        public InputTheme(VisualStyle visualStyle) : base(visualStyle.ToString())
        {
            // Must be assigned before LoadThemeBrushes, whose switch reads _style. Moved below
            // that call, the switch would see the enum's default value instead.
            _style = visualStyle;

            // Image source for this style. Each image below is requested once here and reused for
            // the life of the theme.
            ThemeImages themeImages = ThemeImages.GetInstance(visualStyle);
            _themeImages = themeImages;

            // Brushes are loaded before any image. The two steps read nothing from each other, so
            // their order does not matter beyond _style being set.
            LoadThemeBrushes();

            // 13 slots because WinForms CheckBoxState runs from UncheckedNormal = 1 to
            // MixedDisabled = 12, and indexing by the raw value leaves slot 0 null. Each disabled
            // state takes the plain image (Checked, Mixed, Unchecked) rather than a separate
            // disabled one.
            _checkBoxImages = new Image[13];
            _checkBoxImages[(int)CheckBoxState.CheckedDisabled] = themeImages.GetCheckBox(CheckBoxImage.Checked);
            _checkBoxImages[(int)CheckBoxState.CheckedHot] = themeImages.GetCheckBox(CheckBoxImage.CheckedHot);
            _checkBoxImages[(int)CheckBoxState.CheckedNormal] = themeImages.GetCheckBox(CheckBoxImage.CheckedNormal);
            _checkBoxImages[(int)CheckBoxState.CheckedPressed] = themeImages.GetCheckBox(CheckBoxImage.CheckedPressed);
            _checkBoxImages[(int)CheckBoxState.MixedDisabled] = themeImages.GetCheckBox(CheckBoxImage.Mixed);
            _checkBoxImages[(int)CheckBoxState.MixedHot] = themeImages.GetCheckBox(CheckBoxImage.MixedHot);
            _checkBoxImages[(int)CheckBoxState.MixedNormal] = themeImages.GetCheckBox(CheckBoxImage.MixedNormal);
            _checkBoxImages[(int)CheckBoxState.MixedPressed] = themeImages.GetCheckBox(CheckBoxImage.MixedPressed);
            _checkBoxImages[(int)CheckBoxState.UncheckedDisabled] = themeImages.GetCheckBox(CheckBoxImage.Unchecked);
            _checkBoxImages[(int)CheckBoxState.UncheckedHot] = themeImages.GetCheckBox(CheckBoxImage.UncheckedHot);
            _checkBoxImages[(int)CheckBoxState.UncheckedNormal] = themeImages.GetCheckBox(CheckBoxImage.UncheckedNormal);
            _checkBoxImages[(int)CheckBoxState.UncheckedPressed] = themeImages.GetCheckBox(CheckBoxImage.UncheckedPressed);

            // 9 slots for RadioButtonState values 1 to 8; slot 0 stays null. As with check boxes,
            // the disabled states take the plain Checked and Unchecked images.
            _radioButtonImages = new Image[9];
            _radioButtonImages[(int)RadioButtonState.CheckedDisabled] = themeImages.GetRadioButton(RadioButtonImage.Checked);
            _radioButtonImages[(int)RadioButtonState.CheckedHot] = themeImages.GetRadioButton(RadioButtonImage.CheckedHot);
            _radioButtonImages[(int)RadioButtonState.CheckedNormal] = themeImages.GetRadioButton(RadioButtonImage.CheckedNormal);
            _radioButtonImages[(int)RadioButtonState.CheckedPressed] = themeImages.GetRadioButton(RadioButtonImage.CheckedPressed);
            _radioButtonImages[(int)RadioButtonState.UncheckedDisabled] = themeImages.GetRadioButton(RadioButtonImage.Unchecked);
            _radioButtonImages[(int)RadioButtonState.UncheckedHot] = themeImages.GetRadioButton(RadioButtonImage.UncheckedHot);
            _radioButtonImages[(int)RadioButtonState.UncheckedNormal] = themeImages.GetRadioButton(RadioButtonImage.UncheckedNormal);
            _radioButtonImages[(int)RadioButtonState.UncheckedPressed] = themeImages.GetRadioButton(RadioButtonImage.UncheckedPressed);

            _menuPopupBackground = themeImages.GetMenuPopupBackground();
            _comboBoxPopupBackground = themeImages.GetComboBoxPopupBackground();
            _splitButtonLightHot = themeImages.GetSplitButton(SplitButtonState.LightHot);
            _hScrollButtonNormal = themeImages.GetScrollBarHButton(ScrollBarButtonState.Normal);
            _hScrollButtonScHot = themeImages.GetScrollBarHButton(ScrollBarButtonState.ScrollBarHot);
            _hScrollThumbNormal = themeImages.GetScrollBarHThumb(ScrollBarThumbState.Normal);
            _hScrollThumbScHot = themeImages.GetScrollBarHThumb(ScrollBarThumbState.ScrollBarHot);
            _hThumbGripperNormal = themeImages.GetScrollBarHGripper(ScrollBarGripperState.Normal);
            _vScrollButtonNormal = themeImages.GetScrollBarVButton(ScrollBarButtonState.Normal);
            _vScrollButtonScHot = themeImages.GetScrollBarVButton(ScrollBarButtonState.ScrollBarHot);
            _vScrollThumbNormal = themeImages.GetScrollBarVThumb(ScrollBarThumbState.Normal);
            _vScrollThumbScHot = themeImages.GetScrollBarVThumb(ScrollBarThumbState.ScrollBarHot);
            _vThumbGripperNormal = themeImages.GetScrollBarVGripper(ScrollBarGripperState.Normal);
            _comboBoxItemHot = themeImages.GetComboBoxItemSelection();
            _comboBoxDropDown = themeImages.GetComboBoxDropDown(ComboBoxDropDownState.Normal);
            _comboBoxDropDownDisabled = themeImages.GetComboBoxDropDown(ComboBoxDropDownState.Disabled);
            _comboBoxDropDownEditorHot = themeImages.GetComboBoxDropDown(ComboBoxDropDownState.EditorHot);
            _comboBoxDropDownHot = themeImages.GetComboBoxDropDown(ComboBoxDropDownState.Hot);
            _comboBoxDropDownPressed = themeImages.GetComboBoxDropDown(ComboBoxDropDownState.Pressed);
            _comboBoxTextArea = themeImages.GetComboBoxTextArea(TextAreaState.Normal);
            _comboBoxTextAreaDisabled = themeImages.GetComboBoxTextArea(TextAreaState.Disabled);
            // The "Hot" text-area images are loaded with TextAreaState.Active; there is no
            // separate hot state for text areas.
            _comboBoxTextAreaHot = themeImages.GetComboBoxTextArea(TextAreaState.Active);
            _textBoxArea = themeImages.GetTextBoxTextArea(TextAreaState.Normal);
            _textBoxAreaDisabled = themeImages.GetTextBoxTextArea(TextAreaState.Disabled);
            _textBoxAreaHot = themeImages.GetTextBoxTextArea(TextAreaState.Active);
            // The LightHot spin images are loaded with the EditorHot states.
            _spinUpHot = themeImages.GetSpinUpDownButton(SpinUpDownButtonState.UpHot);
            _spinUpLightHot = themeImages.GetSpinUpDownButton(SpinUpDownButtonState.UpEditorHot);
            _spinUpPressed = themeImages.GetSpinUpDownButton(SpinUpDownButtonState.UpPressed);
            _spinDownHot = themeImages.GetSpinUpDownButton(SpinUpDownButtonState.DownHot);
            _spinDownLightHot = themeImages.GetSpinUpDownButton(SpinUpDownButtonState.DownEditorHot);
            _spinDownPressed = themeImages.GetSpinUpDownButton(SpinUpDownButtonState.DownPressed);
            // Plus is the collapsed glyph and Minus the expanded one.
            _groupCollapsed = themeImages.GetGroupCollapsed(GroupCollapsedState.Plus);
            _groupExpanded = themeImages.GetGroupCollapsed(GroupCollapsedState.Minus);
            // Reads through the _themeImages field instead of the local variable; both hold the
            // reference assigned above.
            _sliderHorizontalTick = _themeImages.GetSliderHTick();
            _sliderVerticalTick = _themeImages.GetSliderVTick();
            // The toggle button images double as the generic button background. ButtonInner,
            // DropDownNotEditable, DropDownElement and ItemInner all draw with them in
            // UpdateStyles.
            _buttonNormal = themeImages.GetToggleButton(ToggleButtonState.Normal);
            _buttonDisabled = themeImages.GetToggleButton(ToggleButtonState.Disabled);
            _buttonHot = themeImages.GetToggleButton(ToggleButtonState.Hot);
            _buttonPressed = themeImages.GetToggleButton(ToggleButtonState.Pressed);
            // Plain image-cell background. It is the normal back image of the menu item cell and
            // of all three toggle cell styles.
            _imageCellImage = themeImages.GetImageCell(ImageSellaRex.Normal);
            _dropDownArrow = themeImages.GetDropDownArrow(DropDownArrowState.Normal);
            _dropDownArrowDisabled = themeImages.GetDropDownArrow(DropDownArrowState.Disabled);
            // HotPressed serves both the hot and the pressed menu drop-down arrow. Combo boxes
            // instead use the ComboBoxHotPressed variant loaded further down.
            _dropDownArrowHot = themeImages.GetDropDownArrow(DropDownArrowState.HotPressed);

            _splitButtonHot = themeImages.GetSplitButton(SplitButtonState.Hot);
            _splitDropDownHot = themeImages.GetSplitDropDown(SplitDropDownState.Hot);

            _datePickerDropDownArrowDisabled = themeImages.GetDatePickerDropDownArrow(DatePickerDropDownArrowState.Disabled);
            _datePickerDropDownArrowNormal = themeImages.GetDatePickerDropDownArrow(DatePickerDropDownArrowState.Normal);
            _datePickerDropDownArrowHotPressed = themeImages.GetDatePickerDropDownArrow(DatePickerDropDownArrowState.HotPressed);

            _progressBar = themeImages.GetProgressBar();
            _progressBarProgressDisabled = themeImages.GetProgressBarProgress(ProgressBarProgressState.Disabled);
            _progressBarProgressNormal = themeImages.GetProgressBarProgress(ProgressBarProgressState.Normal);

            _spinUpDownArrowUpHot = themeImages.GetSpinUpDownArrow(SpinUpDownArrowState.UpHot);
            _spinUpDownArrowUpNormal = themeImages.GetSpinUpDownArrow(SpinUpDownArrowState.UpNormal);
            _spinUpDownArrowUpDisabled = themeImages.GetSpinUpDownArrow(SpinUpDownArrowState.UpDisabled);
            _spinUpDownArrowDownHot = themeImages.GetSpinUpDownArrow(SpinUpDownArrowState.DownHot);
            _spinUpDownArrowDownNormal = themeImages.GetSpinUpDownArrow(SpinUpDownArrowState.DownNormal);
            _spinUpDownArrowDownDisabled = themeImages.GetSpinUpDownArrow(SpinUpDownArrowState.DownDisabled);

            _textBoxTextAreaNormal = themeImages.GetTextBoxTextArea(TextAreaState.Normal);
            _textBoxTextAreaDisabled = themeImages.GetTextBoxTextArea(TextAreaState.Disabled);
            _textBoxTextAreaActive = themeImages.GetTextBoxTextArea(TextAreaState.Active);

            _dropDownArrowComboBoxHotPressed = themeImages.GetDropDownArrow(DropDownArrowState.ComboBoxHotPressed);

            _comboBoxItemSelection = themeImages.GetComboBoxItemSelection();
            // Popup grip images: one resize gripper shared by combo and menu popups, plus separate
            // bottom and top grip panel backgrounds.
            _popupResizeGripper = themeImages.GetPopupResizeGripper();
            _popupGripPanelBottom = themeImages.GetPopupGripPanel(GripPanelStyle.Bottom);
            _popupGripPanelTop = themeImages.GetPopupGripPanel(GripPanelStyle.Top);
            _groupHeader = themeImages.GetGroupHeader();
            _menuGroupHeader = themeImages.GetMenuGroupHeader();

            _imageCellPressedImage = themeImages.GetImageCell(ImageSellaRex.PressedImage);
            _imageCellPressedHotImage = themeImages.GetImageCell(ImageSellaRex.PressedHotImage);
            _imageCellPressedDisabledImage = themeImages.GetImageCell(ImageSellaRex.PressedDisabledImage);

            _imageCellPressedNoImage = themeImages.GetImageCell(ImageSellaRex.PressedNoImage);
            _imageCellPressedHotNoImage = themeImages.GetImageCell(ImageSellaRex.PressedHotNoImage);
            _imageCellPressedDisabledNoImage = themeImages.GetImageCell(ImageSellaRex.PressedDisabledNoImage);

            _imageCellPressedRtlNoImage = themeImages.GetImageCell(ImageSellaRex.PressedRtlNoImage);
            _imageCellPressedRtlHotNoImage = themeImages.GetImageCell(ImageSellaRex.PressedRtlHotNoImage);
            _imageCellPressedRtlDisabledNoImage = themeImages.GetImageCell(ImageSellaRex.PressedRtlDisabledNoImage);

            _subMenuArrowDisabled = themeImages.GetSubMenuArrow(SubMenuArrowState.Disabled);
            _subMenuArrowNormal = themeImages.GetSubMenuArrow(SubMenuArrowState.Normal);

            // Unscaled separator. StyleSet keeps its own width-scaled copy of it when the zoom
            // factor differs from 1.
            _menuSeparator = themeImages.GetMenuSeparator();

            _splitButtonPressed = themeImages.GetSplitButton(SplitButtonState.Pressed);

            _splitDropDownPressed = themeImages.GetSplitDropDown(SplitDropDownState.Pressed);

            // Split outer frames. LightHot is the hot state of the standalone split style; HotMenu
            // is the hot state of the split item inside menus.
            _splitOuterLightHot = themeImages.GetSplitOuter(SplitOuterState.LightHot);
            _splitOuterDisabled = themeImages.GetSplitOuter(SplitOuterState.Disabled);
            _splitOuterNormal = themeImages.GetSplitOuter(SplitOuterState.Normal);
            _splitOuterHotMenu = themeImages.GetSplitOuter(SplitOuterState.HotMenu);

            _stackScrollButtonNormal = themeImages.GetStackScrollButton(StackScrollButtonState.Normal);
            _stackScrollButtonHot = themeImages.GetStackScrollButton(StackScrollButtonState.Hot);

            // Near backs the previous (upward) stack scroll arrow and Far the next one in the menu
            // styles.
            _stackScrollArrowVNearNormal = themeImages.GetStackScrollArrowV(StackScrollArrowState.NearNormal);
            _stackScrollArrowVFarNormal = themeImages.GetStackScrollArrowV(StackScrollArrowState.FarNormal);

            // Toolbar button images come in four positions: Single for a lone button, and First,
            // Middle and Last for a row. UpdateStyles maps them to the navigator Button,
            // ButtonLeft, ButtonCenter and ButtonRight styles.
            _toolBarButtonSingleHot = themeImages.GetToolBarButton(ToolBarButtonState.SingleHot);
            _toolBarButtonSinglePressed = themeImages.GetToolBarButton(ToolBarButtonState.SinglePressed);
            _toolBarButtonSingleDisabled = themeImages.GetToolBarButton(ToolBarButtonState.SingleDisabled);
            _toolBarButtonSingleNormal = themeImages.GetToolBarButton(ToolBarButtonState.SingleNormal);

            _toolBarButtonMiddleNormal = themeImages.GetToolBarButton(ToolBarButtonState.MiddleNormal);
            _toolBarButtonMiddleDisabled = themeImages.GetToolBarButton(ToolBarButtonState.MiddleDisabled);
            _toolBarButtonMiddleHot = themeImages.GetToolBarButton(ToolBarButtonState.MiddleHot);
            _toolBarButtonMiddlePressed = themeImages.GetToolBarButton(ToolBarButtonState.MiddlePressed);

            _toolBarButtonFirstNormal = themeImages.GetToolBarButton(ToolBarButtonState.FirstNormal);
            _toolBarButtonFirstDisabled = themeImages.GetToolBarButton(ToolBarButtonState.FirstDisabled);
            _toolBarButtonFirstHot = themeImages.GetToolBarButton(ToolBarButtonState.FirstHot);
            _toolBarButtonFirstPressed = themeImages.GetToolBarButton(ToolBarButtonState.FirstPressed);

            _toolBarButtonLastNormal = themeImages.GetToolBarButton(ToolBarButtonState.LastNormal);
            _toolBarButtonLastDisabled = themeImages.GetToolBarButton(ToolBarButtonState.LastDisabled);
            _toolBarButtonLastHot  = themeImages.GetToolBarButton(ToolBarButtonState.LastHot);
            _toolBarButtonLastPressed  = themeImages.GetToolBarButton(ToolBarButtonState.LastPressed);

            // The H set serves the left and right scroll arrows and the V set the up and down
            // ones. UpLeft and DownRight name which end of the bar the arrow sits at.
            _scrollBarHArrowUpLeftDisabled = themeImages.GetScrollBarHArrow(ScrollBarArrowState.UpLeftDisabled);
            _scrollBarHArrowUpLeftNormal = themeImages.GetScrollBarHArrow(ScrollBarArrowState.UpLeftNormal);
            _scrollBarHArrowDownRightDisabled = themeImages.GetScrollBarHArrow(ScrollBarArrowState.DownRightDisabled);
            _scrollBarHArrowDownRightNormal = themeImages.GetScrollBarHArrow(ScrollBarArrowState.DownRightNormal);

            _scrollBarVArrowUpLeftDisabled = themeImages.GetScrollBarVArrow(ScrollBarArrowState.UpLeftDisabled);
            _scrollBarVArrowUpLeftNormal = themeImages.GetScrollBarVArrow(ScrollBarArrowState.UpLeftNormal);
            _scrollBarVArrowDownRightDisabled = themeImages.GetScrollBarVArrow(ScrollBarArrowState.DownRightDisabled);
            _scrollBarVArrowDownRightNormal = themeImages.GetScrollBarVArrow(ScrollBarArrowState.DownRightNormal);

            _scrollBarHButtonHot = themeImages.GetScrollBarHButton(ScrollBarButtonState.Hot);
            _scrollBarHButtonPressed = themeImages.GetScrollBarHButton(ScrollBarButtonState.Pressed);
            _scrollBarHButtonDisabled = themeImages.GetScrollBarHButton(ScrollBarButtonState.Disabled);

            _scrollBarVButtonHot = themeImages.GetScrollBarVButton(ScrollBarButtonState.Hot);
            _scrollBarVButtonPressed = themeImages.GetScrollBarVButton(ScrollBarButtonState.Pressed);
            _scrollBarVButtonDisabled = themeImages.GetScrollBarVButton(ScrollBarButtonState.Disabled);

            _scrollBarHTrackPressed = themeImages.GetScrollBarHTrack(ScrollBarTrackState.Pressed);
            _scrollBarHTrackNormal = themeImages.GetScrollBarHTrack(ScrollBarTrackState.Normal);
            _scrollBarVTrackPressed = themeImages.GetScrollBarVTrack(ScrollBarTrackState.Pressed);
            _scrollBarVTrackNormal = themeImages.GetScrollBarVTrack(ScrollBarTrackState.Normal);

            _scrollBarHThumbHot = themeImages.GetScrollBarHThumb(ScrollBarThumbState.Hot);
            _scrollBarHThumbPressed = themeImages.GetScrollBarHThumb(ScrollBarThumbState.Pressed);
            _scrollBarHThumbDisabled = themeImages.GetScrollBarHThumb(ScrollBarThumbState.Disabled);

            _scrollBarVThumbHot = themeImages.GetScrollBarVThumb(ScrollBarThumbState.Hot);
            _scrollBarVThumbPressed = themeImages.GetScrollBarVThumb(ScrollBarThumbState.Pressed);
            _scrollBarVThumbDisabled = themeImages.GetScrollBarVThumb(ScrollBarThumbState.Disabled);

            _dateFocused = themeImages.GetDayCell(DayCellState.Focused);
            _dateHot = themeImages.GetDayCell(DayCellState.Hot);
            _dateHotSelected = themeImages.GetDayCell(DayCellState.HotSelected);
            _dateSelected = themeImages.GetDayCell(DayCellState.Selected);
            _dateToday = themeImages.GetDayCell(DayCellState.Today);

            _calendarHeader = themeImages.GetCalendarHeader();
            
            // Month and year buttons share the MonthYearButtonState values; only the ThemeImages
            // method differs.
            _monthButtonPrev = themeImages.GetMonthButton(MonthYearButtonState.Prev);
            _monthButtonPrevHot = themeImages.GetMonthButton(MonthYearButtonState.PrevHot);
            _monthButtonNext = themeImages.GetMonthButton(MonthYearButtonState.Next);
            _monthButtonNextHot = themeImages.GetMonthButton(MonthYearButtonState.NextHot);
            
            _yearButtonPrev = themeImages.GetYearButton(MonthYearButtonState.Prev);
            _yearButtonPrevHot = themeImages.GetYearButton(MonthYearButtonState.PrevHot);
            _yearButtonNext = themeImages.GetYearButton(MonthYearButtonState.Next);
            _yearButtonNextHot = themeImages.GetYearButton(MonthYearButtonState.NextHot);
            
            // Prev images go to the track bar MinusButton style and Next images to PlusButton.
            _sliderButtonPrevNormal = themeImages.GetSliderButton(SliderButtonState.PrevNormal);
            _sliderButtonPrevDisabled = themeImages.GetSliderButton(SliderButtonState.PrevDisabled);
            _sliderButtonPrevHot = themeImages.GetSliderButton(SliderButtonState.PrevHot);
            _sliderButtonPrevPressed = themeImages.GetSliderButton(SliderButtonState.PrevPressed);

            _sliderButtonNextNormal = themeImages.GetSliderButton(SliderButtonState.NextNormal);
            _sliderButtonNextDisabled = themeImages.GetSliderButton(SliderButtonState.NextDisabled);
            _sliderButtonNextHot = themeImages.GetSliderButton(SliderButtonState.NextHot);
            _sliderButtonNextPressed = themeImages.GetSliderButton(SliderButtonState.NextPressed);

            _sliderHTrack = themeImages.GetSliderHTrack();
            _sliderVTrack = themeImages.GetSliderVTrack();

            // Only the BottomRight thumb shape is loaded, for both the horizontal and the vertical
            // slider.
            _sliderHThumbBottomRightNormal = themeImages.GetSliderHThumb(SliderThumbState.BottomRightNormal);
            _sliderHThumbBottomRightHot = themeImages.GetSliderHThumb(SliderThumbState.BottomRightHot);
            _sliderHThumbBottomRightPressed = themeImages.GetSliderHThumb(SliderThumbState.BottomRightPressed);

            _sliderVThumbBottomRightNormal = themeImages.GetSliderVThumb(SliderThumbState.BottomRightNormal);
            _sliderVThumbBottomRightHot = themeImages.GetSliderVThumb(SliderThumbState.BottomRightHot);
            _sliderVThumbBottomRightPressed = themeImages.GetSliderVThumb(SliderThumbState.BottomRightPressed);
        }

        internal VisualStyle VisualStyle
        {
            get
            {
                return _style;
            }
        }

        /// <summary>
        /// True for every style except System and Windows7, so any other enum value counts as
        /// Office here. UpdateStyles uses it for the calendar header margin and the grid text
        /// color.
        /// </summary>
        internal bool IsOfficeStyle
        {
            get
            {
                return _style != VisualStyle.System && _style != VisualStyle.Windows7;
            }
        }

        /// <summary>
        /// Narrower than IsOfficeStyle: it is true only for the three Office2010 variants.
        /// </summary>
        internal bool IsOffice2010
        {
            get
            {
                return _style == VisualStyle.Office2010Black || _style == VisualStyle.Office2010Blue || _style == VisualStyle.Office2010Silver;
            }
        }

        /// <summary>
        /// Indexed by the raw state value. CheckBoxState values 1 to 12 return images, a cast value
        /// of 0 returns null, and anything beyond 12 throws IndexOutOfRangeException.
        /// </summary>
        internal Image GetCheckBoxImage(CheckBoxState state)
        {
            return _checkBoxImages[(int)state];
        }

        /// <summary>
        /// RadioButtonState values 1 to 8 return images, 0 returns null, and larger cast values
        /// throw IndexOutOfRangeException.
        /// </summary>
        internal Image GetRadioButtonImage(RadioButtonState state)
        {
            return _radioButtonImages[(int)state];
        }

        internal Image MenuPopupBackground
        {
            get
            {
                return _menuPopupBackground;
            }
        }

        internal Image ComboBoxPopupBackground
        {
            get
            {
                return _comboBoxPopupBackground;
            }
        }

        /// <summary>
        /// Loaded with SplitButtonState.LightHot, distinct from the Hot split button image used by
        /// the menu styles.
        /// </summary>
        internal Image SplitButtonLightHot
        {
            get
            {
                return _splitButtonLightHot;
            }
        }

        internal Image HScrollButtonNormal
        {
            get
            {
                return _hScrollButtonNormal;
            }
        }

        /// <summary>
        /// Loaded with ScrollBarButtonState.ScrollBarHot, not with the Hot state used by the scroll
        /// button style.
        /// </summary>
        internal Image HScrollButtonScHot
        {
            get
            {
                return _hScrollButtonScHot;
            }
        }

        internal Image HScrollThumbNormal
        {
            get
            {
                return _hScrollThumbNormal;
            }
        }

        internal Image HScrollThumbScHot
        {
            get
            {
                return _hScrollThumbScHot;
            }
        }

        internal Image HThumbGripperNormal
        {
            get
            {
                return _hThumbGripperNormal;
            }
        }

        internal Image VScrollButtonNormal
        {
            get
            {
                return _vScrollButtonNormal;
            }
        }

        internal Image VScrollButtonScHot
        {
            get
            {
                return _vScrollButtonScHot;
            }
        }

        internal Image VScrollThumbNormal
        {
            get
            {
                return _vScrollThumbNormal;
            }
        }

        internal Image VScrollThumbScHot
        {
            get
            {
                return _vScrollThumbScHot;
            }
        }

        internal Image VThumbGripperNormal
        {
            get
            {
                return _vThumbGripperNormal;
            }
        }

        /// <summary>
        /// Same ThemeImages call as the combo box option highlight used by UpdateStyles.
        /// </summary>
        internal Image ComboBoxItemHot
        {
            get
            {
                return _comboBoxItemHot;
            }
        }

        internal Image ComboBoxDropDown
        {
            get
            {
                return _comboBoxDropDown;
            }
        }

        internal Image ComboBoxDropDownDisabled
        {
            get
            {
                return _comboBoxDropDownDisabled;
            }
        }

        internal Image ComboBoxDropDownEditorHot
        {
            get
            {
                return _comboBoxDropDownEditorHot;
            }
        }

        internal Image ComboBoxDropDownHot
        {
            get
            {
                return _comboBoxDropDownHot;
            }
        }

        internal Image ComboBoxDropDownPressed
        {
            get
            {
                return _comboBoxDropDownPressed;
            }
        }

        internal Image ComboBoxTextArea
        {
            get
            {
                return _comboBoxTextArea;
            }
        }

        internal Image ComboBoxTextAreaDisabled
        {
            get
            {
                return _comboBoxTextAreaDisabled;
            }
        }

        /// <summary>
        /// Loaded with TextAreaState.Active.
        /// </summary>
        internal Image ComboBoxTextAreaHot
        {
            get
            {
                return _comboBoxTextAreaHot;
            }
        }

        /// <summary>
        /// Loaded the same way as the text box images that UpdateStyles uses.
        /// </summary>
        internal Image TextBoxArea
        {
            get
            {
                return _textBoxArea;
            }
        }

        internal Image TextBoxAreaDisabled
        {
            get
            {
                return _textBoxAreaDisabled;
            }
        }

        internal Image TextBoxAreaHot
        {
            get
            {
                return _textBoxAreaHot;
            }
        }

        internal Image SpinUpHot
        {
            get
            {
                return _spinUpHot;
            }
        }

        /// <summary>
        /// Loaded with SpinUpDownButtonState.UpEditorHot; SpinDownLightHot likewise uses
        /// DownEditorHot.
        /// </summary>
        internal Image SpinUpLightHot
        {
            get
            {
                return _spinUpLightHot;
            }
        }

        internal Image SpinUpPressed
        {
            get
            {
                return _spinUpPressed;
            }
        }

        internal Image SpinDownHot
        {
            get
            {
                return _spinDownHot;
            }
        }

        internal Image SpinDownLightHot
        {
            get
            {
                return _spinDownLightHot;
            }
        }

        internal Image SpinDownPressed
        {
            get
            {
                return _spinDownPressed;
            }
        }

        /// <summary>
        /// Plus glyph; GroupExpanded returns the Minus glyph.
        /// </summary>
        internal Image GroupCollapsed
        {
            get
            {
                return _groupCollapsed;
            }
        }

        internal Image GroupExpanded
        {
            get
            {
                return _groupExpanded;
            }
        }

        /// <summary>
        /// Slider ticks are exposed only through these two properties; UpdateStyles does not read
        /// them.
        /// </summary>
        internal Image SliderHorizontalTick
        {
            get
            {
                return _sliderHorizontalTick;
            }
        }

        internal Image SliderVerticalTick
        {
            get
            {
                return _sliderVerticalTick;
            }
        }

        //=====================================================================
        private void LoadThemeBrushes()
        {
            // Sized from the enum name count, so every InputThemeBrush value has a slot as long as
            // the values are contiguous from 0. Every slot starts null.
            string[] themeBrushNames = Enum.GetNames(typeof(InputThemeBrush));
            _brushes = new Brush[themeBrushNames.Length];

            // Each branch fills the brush slots for one style. Order inside a branch matters:
            // entries copied with GetBrush (DefaultOuter, ComboBoxOption) read a slot set earlier
            // and would copy null if moved above it. Copied entries share the same Brush object.
            switch (_style)
            {
                case VisualStyle.Office2007Black:
                    // Office2007Black and Office2010Black give DefaultOuter a brush of its own;
                    // the other named styles reuse DefaultInner for it.
                    SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(70, 70, 70)));
                    SetBrush(InputThemeBrush.DefaultOuter, Brushes.White);
                    SetBrush(InputThemeBrush.ComboBoxOption, GetBrush(InputThemeBrush.DefaultInner));
                    SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(167, 167, 167)));
                    SetBrush(InputThemeBrush.GroupHeader, new SolidBrush(Color.FromArgb(235, 235, 235)));
                    SetBrush(InputThemeBrush.MenuGroupHeader, new SolidBrush(Color.FromArgb(235, 235, 235)));
                    // FromArgb(0xFF, r, g, b) gives the same opaque color as FromArgb(r, g, b);
                    // the alpha is just written out.
                    SetBrush(InputThemeBrush.InputPanel, new SolidBrush(Color.FromArgb(0xFF, 70, 70, 70)));
                    SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(0xFF, 197, 197, 197)));
                    SetBrush(InputThemeBrush.TextArea, new SolidBrush(Color.FromArgb(232, 232, 232)));
                    SetBrush(InputThemeBrush.TextAreaDisabled, new SolidBrush(Color.FromArgb(239, 239, 239)));
                    // Brushes.White is the library's shared static brush, so it is referenced
                    // rather than created per theme.
                    SetBrush(InputThemeBrush.TextAreaHot, Brushes.White);
                    break;

                case VisualStyle.Office2007Blue:
                    SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(21, 66, 139)));
                    SetBrush(InputThemeBrush.DefaultOuter, GetBrush(InputThemeBrush.DefaultInner));
                    SetBrush(InputThemeBrush.ComboBoxOption, GetBrush(InputThemeBrush.DefaultInner));
                    SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(167, 167, 167)));
                    SetBrush(InputThemeBrush.GroupHeader, new SolidBrush(Color.FromArgb(221, 231, 238)));
                    SetBrush(InputThemeBrush.MenuGroupHeader, new SolidBrush(Color.FromArgb(221, 231, 238)));

                    SetBrush(InputThemeBrush.InputPanel, new SolidBrush(Color.FromArgb(0xFF, 164, 195, 235)));
                    SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(0xFF, 119, 147, 185)));
                    SetBrush(InputThemeBrush.TextArea, new SolidBrush(Color.FromArgb(234, 242, 251)));
                    SetBrush(InputThemeBrush.TextAreaDisabled, new SolidBrush(Color.FromArgb(239, 239, 239)));
                    SetBrush(InputThemeBrush.TextAreaHot, Brushes.White);
                    break;

                case VisualStyle.Office2007Silver:
                    SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(76, 83, 92)));
                    SetBrush(InputThemeBrush.DefaultOuter, GetBrush(InputThemeBrush.DefaultInner));
                    SetBrush(InputThemeBrush.ComboBoxOption, GetBrush(InputThemeBrush.DefaultInner));
                    SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(167, 167, 167)));
                    SetBrush(InputThemeBrush.GroupHeader, new SolidBrush(Color.FromArgb(235, 235, 235)));
                    SetBrush(InputThemeBrush.MenuGroupHeader, new SolidBrush(Color.FromArgb(235, 235, 235)));

                    SetBrush(InputThemeBrush.InputPanel, new SolidBrush(Color.FromArgb(0xFF, 170, 174, 181)));
                    SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(0xFF, 235, 235, 235)));
                    SetBrush(InputThemeBrush.TextArea, new SolidBrush(Color.FromArgb(232, 234, 236)));
                    // Office2007Silver is the only named style whose disabled text area is plain
                    // white, the same as its hot text area.
                    SetBrush(InputThemeBrush.TextAreaDisabled, Brushes.White);
                    SetBrush(InputThemeBrush.TextAreaHot, Brushes.White);
                    break;

                case VisualStyle.Office2010Black:
                    SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(30, 30, 30)));
                    SetBrush(InputThemeBrush.DefaultOuter, new SolidBrush(Color.FromArgb(226, 226, 226)));
                    SetBrush(InputThemeBrush.ComboBoxOption, GetBrush(InputThemeBrush.DefaultInner));
                    SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(94, 94, 94)));
                    SetBrush(InputThemeBrush.GroupHeader, new SolidBrush(Color.FromArgb(180, 180, 180)));
                    SetBrush(InputThemeBrush.MenuGroupHeader, new SolidBrush(Color.FromArgb(180, 180, 180)));

                    SetBrush(InputThemeBrush.InputPanel, new SolidBrush(Color.FromArgb(0xFF, 139, 139, 139)));
                    SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(0xFF, 82, 82, 82)));
                    SetBrush(InputThemeBrush.TextArea, new SolidBrush(Color.FromArgb(204, 204, 204)));
                    SetBrush(InputThemeBrush.TextAreaDisabled, new SolidBrush(Color.FromArgb(176, 176, 176)));
                    SetBrush(InputThemeBrush.TextAreaHot, Brushes.White);
                    break;

                case VisualStyle.Office2010Blue:
                    SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(30, 57, 91)));
                    SetBrush(InputThemeBrush.DefaultOuter, GetBrush(InputThemeBrush.DefaultInner));
                    SetBrush(InputThemeBrush.ComboBoxOption, GetBrush(InputThemeBrush.DefaultInner));
                    SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(135, 146, 159)));
                    SetBrush(InputThemeBrush.GroupHeader, new SolidBrush(Color.FromArgb(240, 245, 250)));
                    SetBrush(InputThemeBrush.MenuGroupHeader, new SolidBrush(Color.FromArgb(240, 245, 250)));

                    SetBrush(InputThemeBrush.InputPanel, new SolidBrush(Color.FromArgb(0xFF, 207, 221, 238)));
                    SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(0xFF, 145, 166, 194)));
                    SetBrush(InputThemeBrush.TextArea, new SolidBrush(Color.FromArgb(237, 245, 253)));
                    // Office2010Blue uses the same color for its normal and disabled text areas,
                    // so only the text brush marks the disabled state.
                    SetBrush(InputThemeBrush.TextAreaDisabled, new SolidBrush(Color.FromArgb(237, 245, 253)));
                    SetBrush(InputThemeBrush.TextAreaHot, Brushes.White);
                    break;

                case VisualStyle.Office2010Silver:
                    SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(59, 59, 59)));
                    SetBrush(InputThemeBrush.DefaultOuter, GetBrush(InputThemeBrush.DefaultInner));
                    SetBrush(InputThemeBrush.ComboBoxOption, GetBrush(InputThemeBrush.DefaultInner));
                    SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(152, 152, 152)));
                    SetBrush(InputThemeBrush.GroupHeader, new SolidBrush(Color.FromArgb(206, 211, 216)));
                    SetBrush(InputThemeBrush.MenuGroupHeader, new SolidBrush(Color.FromArgb(206, 211, 216)));

                    SetBrush(InputThemeBrush.InputPanel, new SolidBrush(Color.FromArgb(0xFF, 233, 237, 241)));
                    SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(0xFF, 191, 195, 199)));
                    SetBrush(InputThemeBrush.TextArea, new SolidBrush(Color.FromArgb(254, 254, 254)));
                    SetBrush(InputThemeBrush.TextAreaDisabled, new SolidBrush(Color.FromArgb(250, 250, 250)));
                    SetBrush(InputThemeBrush.TextAreaHot, Brushes.White);
                    break;

                case VisualStyle.Windows7:
                    // Windows7 shares DefaultInner (30, 57, 91) with Office2010Blue but has its
                    // own panel, separator and text area colors.
                    SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(30, 57, 91)));
                    SetBrush(InputThemeBrush.DefaultOuter, GetBrush(InputThemeBrush.DefaultInner));
                    SetBrush(InputThemeBrush.ComboBoxOption, GetBrush(InputThemeBrush.DefaultInner));
                    SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(141, 141, 141)));
                    SetBrush(InputThemeBrush.GroupHeader, new SolidBrush(Color.FromArgb(225, 232, 237)));
                    SetBrush(InputThemeBrush.MenuGroupHeader, new SolidBrush(Color.FromArgb(225, 232, 237)));

                    SetBrush(InputThemeBrush.InputPanel, new SolidBrush(Color.FromArgb(0xFF, 197, 207, 223)));
                    SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(0xFF, 138, 156, 184)));
                    SetBrush(InputThemeBrush.TextArea, new SolidBrush(Color.FromArgb(243, 247, 252)));
                    SetBrush(InputThemeBrush.TextAreaDisabled, new SolidBrush(Color.FromArgb(250, 250, 250)));
                    SetBrush(InputThemeBrush.TextAreaHot, Brushes.White);
                    break;

                // Handles System and any style without a case of its own. Its colors are snapshots
                // taken at load time. Since themes are cached per style, an existing theme keeps
                // these values after the system colors change.
                default:
                    // FromArgb(ToArgb()) copies the current ARGB value into a plain Color, so the
                    // brush holds that value and not the system color entry.
                    SetBrush(InputThemeBrush.DefaultOuter, new SolidBrush(Color.FromArgb(SystemColors.ControlText.ToArgb())));
                    SetBrush(InputThemeBrush.ComboBoxOption, GetBrush(InputThemeBrush.DefaultOuter));
                    SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(SystemColors.GrayText.ToArgb())));
                    SetBrush(InputThemeBrush.GroupHeader, new SolidBrush(Color.FromArgb(215, 227, 240)));
                    SetBrush(InputThemeBrush.MenuGroupHeader, new SolidBrush(Color.FromArgb(238, 240, 246)));
                    SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(0xFF, 160, 160, 180)));

                    // ToArgb packs alpha, red, green and blue into an int. Opaque white,
                    // 0xFFFFFFFF, is -1 as a signed int, so this tests whether the window color is
                    // opaque white.
                    int win = SystemColors.Window.ToArgb();
                    // With a white window, inner text shares the ControlText brush with
                    // DefaultOuter and the panel gets a fixed light fill. PopupBackColor keeps its
                    // White initializer in this case.
                    if (win == -1)
                    {
                        SetBrush(InputThemeBrush.DefaultInner, GetBrush(InputThemeBrush.DefaultOuter));
                        SetBrush(InputThemeBrush.InputPanel, new SolidBrush(Color.FromArgb(0xFF, 240, 240, 240)));
                    }
                    else
                    {
                        // Any other window color becomes both the popup back color and the panel
                        // fill, and inner text uses the fixed black brush.
                        PopupBackColor = Color.FromArgb(win);
                        SetBrush(InputThemeBrush.InputPanel, new SolidBrush(PopupBackColor));
                        SetBrush(InputThemeBrush.DefaultInner, Brushes.Black);
                    }
                    // In the default branch all three text-area states are white.
                    SetBrush(InputThemeBrush.TextArea, Brushes.White);
                    SetBrush(InputThemeBrush.TextAreaDisabled, Brushes.White);
                    SetBrush(InputThemeBrush.TextAreaHot, Brushes.White);
                    break;
            }
        }

        /// <summary>
        /// Returns null for a slot the current style's branch left unset. It throws
        /// IndexOutOfRangeException for a value beyond the enum's name count.
        /// </summary>
        internal Brush GetBrush(InputThemeBrush themeBrush)
        {
            return _brushes[(int)themeBrush];
        }

        /// <summary>
        /// Within this class only LoadThemeBrushes calls this, so the table does not change after
        /// construction.
        /// </summary>
        private void SetBrush(InputThemeBrush themeBrush, Brush brush)
        {
            _brushes[(int)themeBrush] = brush;
        }

        /// <summary>
        /// Constant component name handed to the base Theme. It is the same for every visual style.
        /// </summary>
        protected override string ComponentType
        {
            get
            {
                return "GaldaZoPanel";
            }
        }

        #region Styles
        /// <summary>
        /// Per-panel style table with one Style slot per value of eight style enums, all null until
        /// UpdateStyles fills them. It reads the theme's images and brushes and owns only the
        /// scaled separator bitmap.
        /// </summary>
        internal class StyleSet
        {
            GaldaZoPanel _inputPanel;
            InputTheme _theme;
            Style[] _coreStyles;
            Style[] _comboBoxStyles;
            Style[] _groupStyles;
            Style[] _menuStyles;
            Style[] _navigatorStyles;
            private Style[] _scrollBarStyles;
            private Style[] _calendarStyles;
            private Style[] _trackBarStyles;
            /// <summary>
            /// Width-scaled copy of the theme's menu separator. It is built only when the scale
            /// factor is not 1 and stays null otherwise; it is owned here and disposed by
            /// ClearScaledMenuSeparator.
            /// </summary>
            Image _scaledMenuSeparator;
            /// <summary>
            /// Factor the separator copy was built for. It starts at 0, so the first UpdateStyles
            /// with a nonzero factor enters the separator block.
            /// </summary>
            float _lastZoom;

            /// <summary>
            /// Array sizes come from enum name counts, computed once per type. The indexers cast
            /// each enum to int, so every enum needs contiguous values starting at 0.
            /// </summary>
            static int _coreStylesCount = Enum.GetNames(typeof(CoreStyles)).Length;
            static int _comboBoxStylesCount = Enum.GetNames(typeof(ComboBoxStyles)).Length;
            static int _groupStylesCount = Enum.GetNames(typeof(GroupStyles)).Length;
            static int _menuStylesCount = Enum.GetNames(typeof(MenuStyles)).Length;
            static int _navigatorStylesCount = Enum.GetNames(typeof(NavigatorStyles)).Length;
            static int _scrollBarStylesCount = Enum.GetNames(typeof(ScrollBarStyles)).Length;
            static int _calendarStylesCount = Enum.GetNames(typeof(CalendarStyles)).Length;
            static int _trackBarStylesCount = Enum.GetNames(typeof(TrackBarStyles)).Length;

            /// <summary>
            /// Only allocates the arrays. Every entry stays null until UpdateStyles runs, so
            /// indexer reads before then return null.
            /// </summary>
            internal StyleSet(GaldaZoPanel inputPanel, InputTheme theme)
            {
                _inputPanel = inputPanel;
                _theme = theme;
                _coreStyles = new Style[_coreStylesCount];
                _comboBoxStyles = new Style[_comboBoxStylesCount];
                _groupStyles = new Style[_groupStylesCount];
                _menuStyles = new Style[_menuStylesCount];
                _navigatorStyles = new Style[_navigatorStylesCount];
                _scrollBarStyles = new Style[_scrollBarStylesCount];
                _calendarStyles = new Style[_calendarStylesCount];
                _trackBarStyles = new Style[_trackBarStylesCount];
            }

            /// <summary>
            /// Releases the separator copy only. The theme's images and brushes are left alone,
            /// since the theme may be the shared instance cached by GetTheme.
            /// </summary>
            internal void Dispose()
            {
                ClearScaledMenuSeparator();
            }

            /// <summary>
            /// _lastZoom is reset to 1 only when a copy existed. A following UpdateStyles at factor
            /// 1 then skips the separator block, which needs no copy at that factor.
            /// </summary>
            private void ClearScaledMenuSeparator()
            {
                if (_scaledMenuSeparator != null)
                {
                    _scaledMenuSeparator.Dispose();
                    _scaledMenuSeparator = null;
                    _lastZoom = 1f;
                }
            }

            public GaldaZoPanel InputPanel
            {
                get { return _inputPanel; }
            }

            public InputTheme Theme
            {
                get { return _theme; }
            }

            /// <summary>
            /// Each indexer maps one enum to its own array by integer value, so the same integer in
            /// two enums addresses different arrays. UpdateStyles uses the setters, and the getters
            /// return null before it has run.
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

            internal Style this[ComboBoxStyles styleElement]
            {
                get
                {
                    return _comboBoxStyles[(int)styleElement];
                }
                set
                {
                    _comboBoxStyles[(int)styleElement] = value;
                }
            }

            internal Style this[GroupStyles styleElement]
            {
                get
                {
                    return _groupStyles[(int)styleElement];
                }
                set
                {
                    _groupStyles[(int)styleElement] = value;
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

            internal Style this[NavigatorStyles styleElement]
            {
                get
                {
                    return _navigatorStyles[(int)styleElement];
                }
                set
                {
                    _navigatorStyles[(int)styleElement] = value;
                }
            }

            internal Style this[ScrollBarStyles styleElement]
            {
                get
                {
                    return _scrollBarStyles[(int)styleElement];
                }
                set
                {
                    _scrollBarStyles[(int)styleElement] = value;
                }
            }

            internal Style this[CalendarStyles styleElement]
            {
                get
                {
                    return _calendarStyles[(int)styleElement];
                }
                set
                {
                    _calendarStyles[(int)styleElement] = value;
                }
            }

            internal Style this[TrackBarStyles styleElement]
            {
                get
                {
                    return _trackBarStyles[(int)styleElement];
                }
                set
                {
                    _trackBarStyles[(int)styleElement] = value;
                }
            }

            /// <summary>
            /// Forwarded from the panel unchanged.
            /// </summary>
            internal float FontZoomFactor
            {
                get
                {
                    return _inputPanel.FontZoomFactor;
                }
            }

            /// <summary>
            /// The zoom helpers all forward to the panel, so the scaling rules live there. The
            /// styles below pass design-time pixel values, e.g. ZoomThick(4) for 4 pixels of
            /// padding on every side.
            /// </summary>
            internal int Zoom(int n)
            {
                return _inputPanel.Zoom(n);
            }

            internal Size ZoomSize(int width, int height)
            {
                return _inputPanel.ZoomSize(width, height);
            }

            internal Size ZoomSize(Size size)
            {
                return _inputPanel.ZoomSize(size);
            }

            /// <summary>
            /// One value for all four sides.
            /// </summary>
            internal Thickness ZoomThick(int width)
            {
                return _inputPanel.ZoomThick(width);
            }

            /// <summary>
            /// Passes the first value on as the left-right argument and the second as top-bottom.
            /// For example, ZoomThick(0, 2) asks for no horizontal padding and 2 pixels vertically.
            /// </summary>
            internal Thickness ZoomThick(int leftRight, int topBottom)
            {
                return _inputPanel.ZoomThick(leftRight, topBottom);
            }

            internal Thickness ZoomThick(int left, int top, int right, int bottom)
            {
                return _inputPanel.ZoomThick(left, top, right, bottom);
            }

            /// <summary>
            /// Unpacks a WinForms Padding into the four-side overload in left, top, right, bottom
            /// order.
            /// </summary>
            internal Thickness ZoomThick(Padding padding)
            {
                return _inputPanel.ZoomThick(padding.Left, padding.Top, padding.Right, padding.Bottom);
            }


            /// <summary>
            /// Each call creates new Style objects and stores them over the previous ones, so a
            /// rerun after a zoom or theme change replaces every slot it covers instead of editing
            /// old styles. The usual pattern is: configure a base style, store it, clone it for
            /// Hot, Pressed and Disabled, then assign each state's image.
            /// </summary>
            internal void UpdateStyles()
            {
                #region initialize vars
                InputTheme theme = _theme;
                // Fetched once for the whole method. A brush is null if the theme's style branch
                // left that slot unset.
                Brush brushInner = theme.GetBrush(InputThemeBrush.DefaultInner);
                Brush brushOuter = theme.GetBrush(InputThemeBrush.DefaultOuter);
                Brush brushDisabled = theme.GetBrush(InputThemeBrush.Disabled);

                // This factor is used only for the separator check; everything else is scaled
                // through the panel's Zoom helpers.
                float factor = _inputPanel.DesignScaleFactor * InputUtil.DpiK;
                Style style;
                #endregion

                //
                // MenuSeparator
                //
                if (factor != _lastZoom)
                {
                    // Any copy built for an old factor is disposed before deciding whether a new
                    // one is needed. The ItemSeparator style further down is rebuilt in this same
                    // call, so the stored style does not keep the disposed bitmap past this
                    // method.
                    ClearScaledMenuSeparator();
                    // A factor within 0.00001 of 1 needs no copy. For example, 1.5 builds one and
                    // records 1.5 in _lastZoom, while 1.0 leaves the field null so the theme image
                    // is used. _lastZoom only changes when a copy is built or cleared.
                    if (Math.Abs(factor - 1f) > 0.00001f)
                    {
                        Size size = theme._menuSeparator.Size;
                        // Only the width goes through Zoom. For example, a separator 20 pixels
                        // wide at factor 1.5 becomes Zoom(20) wide while its height is left as it
                        // was.
                        size.Width = Zoom(size.Width);
                        size.Height = size.Height;

                        // new Bitmap(image, size) draws the source resized into a new bitmap,
                        // which this StyleSet then owns and must dispose.
                        _scaledMenuSeparator = new Bitmap(theme._menuSeparator, size);
                        _lastZoom = factor;
                    }
                }
                #region Set Styles
                // Template for text-bearing styles: it shows hotkey prefixes and turns word wrap
                // off. Styles cloned from it start with both settings; those built with new Style
                // do not.
                Style body = new Style
                {
                    HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show,
                    WordWrap = false
                };
                //
                // CoreStyles: General styles
                //
                //		ButtonImageCell (button items)
                style = new Style();
                // Empty style, so button image cells take every default.
                this[CoreStyles.ButtonImageCell] = style;

                //		ButtonInner (Button elements below menus)
                style = body.Clone();
                // Centered content with 4 design pixels of padding and 4 pixels between children
                // in both directions.
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                style.Padding = ZoomThick(4);
                style.ChildSpacing = ZoomSize(4, 4);
                this[CoreStyles.ButtonInner] = style;

                // Clones are taken after padding and alignment are set but before any BackImage is
                // assigned. Normal, hot, pressed and disabled each then get their own background
                // below.
                Style hot = style.Clone();
                Style pressed = style.Clone();
                // Disabled is cloned before style.Hot and style.Pressed are assigned.
                style.Disabled = style.Clone();

                style.BackImage = theme._buttonNormal;
                hot.BackImage = theme._buttonHot;
                pressed.BackImage = theme._buttonPressed;
                // Disabled text uses the theme's Disabled brush. A Disabled clone plus
                // brushDisabled is the pattern for most styles that follow.
                style.Disabled.ForeBrush = brushDisabled;
                style.Disabled.BackImage = theme._buttonDisabled;

                style.Hot = hot;
                style.Pressed = pressed;

                //	ButtonTextCell (buttons on button items)
                style = new Style();
                // One design pixel of bottom padding only.
                style.Padding = ZoomThick(0, 0, 0, 1);
                this[CoreStyles.ButtonTextCell] = style;

                //	CheckRadio (check boxes for items, alone)
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                style.Padding = ZoomThick(2);
                this[CoreStyles.CheckRadio] = style;

                //	CheckRadioImage
                style = new Style();
                style.ImageAlignment = ImageAlignment.Center;
                // Check and radio glyphs are drawn centered at their own size.
                style.ImageScaling = ImageScaling.Size;
                this[CoreStyles.CheckRadioImage] = style;

                //	CheckRadioLeft
                style = body.Clone();
                style.HorizontalAlignment = Alignment.Left;
                style.VerticalAlignment = Alignment.Center;
                // Left-aligned with 4 design pixels of left padding. The Right and Top variants
                // below mirror this on the right (4) and top (2) sides.
                style.Padding = ZoomThick(4, 0, 0, 0);
                this[CoreStyles.CheckRadioLeft] = style;

                //	CheckRadioRight
                style = body.Clone();
                style.HorizontalAlignment = Alignment.Right;
                style.VerticalAlignment = Alignment.Center;
                style.Padding = ZoomThick(0, 0, 4, 0);
                this[CoreStyles.CheckRadioRight] = style;

                //	CheckRadioTop
                style = body.Clone();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Top;
                style.Padding = ZoomThick(0, 2, 0, 0);
                this[CoreStyles.CheckRadioTop] = style;

                //	DropDownDateArrow
                style = new Style();
                // ImageScaling.Size is set for the arrow image instead of a stretching mode.
                style.BackImageScaling = ImageScaling.Size;
                this[CoreStyles.DropDownDateArrow] = style;

                // Hot also serves as Pressed below, so both states share one Style object and
                // changing either changes both.
                hot = style.Clone();
                Style disabled = style.Clone();

                disabled.BackImage = theme._datePickerDropDownArrowDisabled;
                style.BackImage = theme._datePickerDropDownArrowNormal;
                hot.BackImage = theme._datePickerDropDownArrowHotPressed;

                style.Disabled = disabled;
                style.Hot = hot;
                style.Pressed = hot;

                //	DropDownDateElement
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                style.ChildSpacing = ZoomSize(0, 0);
                this[CoreStyles.DropDownDateElement] = style;

                // Hot, pressed and disabled are image-less clones, so this element looks the same
                // in every state.
                hot = style.Clone();
                pressed = style.Clone();
                style.Disabled = style.Clone();

                style.Hot = hot;
                style.Pressed = pressed;

                //	ImageElement (image below menus)
                style = new Style();
                this[CoreStyles.ImageElement] = style;

                //	ImageElementFlip (image below menus)
                style = new Style();
                // The only difference from ImageElement is ImageAllowFlip.
                style.ImageAllowFlip = true;
                this[CoreStyles.ImageElementFlip] = style;

                //	ImageCell   (button item, combo box option value, other items)
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                this[CoreStyles.ImageCell] = style;

                //	InnerText	(Button element below menus, group label in the ribbon, menu item)
                style = body.Clone();
                // Inner text uses the DefaultInner brush; in the System style with a white window
                // that is the ControlText snapshot.
                style.ForeBrush = brushInner;
                this[CoreStyles.InnerText] = style;

                // Disabled is cloned after ForeBrush is set; only ForeBrush is then overridden.
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;

                //	InnerPanel (upper element below combo box dropdown)
                style = body.Clone();
                style.ChildSpacing = ZoomSize(4, 2);
                this[CoreStyles.InnerPanel] = style;

                //	InputImage
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                style.Padding = ZoomThick(2);
                this[CoreStyles.InputImage] = style;

                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;

                //	InputLabel	(left panel in the ribbon)
                style = body.Clone();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                this[CoreStyles.InputLabel] = style;

                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;

                //	InputPanel (dropdown panel for combo box)
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                // InputConst.PanelDefaultPadding is scaled like any other design value.
                style.Padding = ZoomThick(InputConst.PanelDefaultPadding);
                // Panel fill from the theme: a fixed color for each named style, and for System
                // either a fixed light fill or the window color.
                style.BackBrush = theme.GetBrush(InputThemeBrush.InputPanel);
                this[CoreStyles.InputPanel] = style;

                //	InputSeparator (delimiter bar in the ribbon)
                style = new Style();
                style.BackBrush = theme.GetBrush(InputThemeBrush.InputSeparator);
                this[CoreStyles.InputSeparator] = style;

                //	OuterElement (lower element below combo box dropdown)
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                this[CoreStyles.OuterElement] = style;

                //	TopAlignedElement (element in a group header)
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Top;
                this[CoreStyles.TopAlignedElement] = style;

                //	CenterAlignedElement	(element in a group header)
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Center;
                this[CoreStyles.CenterAlignedElement] = style;

                //	OuterText (Group label in the ribbon, upper element below menus)
                style = body.Clone();
                // Outer text uses DefaultOuter. It differs from inner text only in
                // Office2007Black, Office2010Black and System with a non-white window.
                style.ForeBrush = brushOuter;
                this[CoreStyles.OuterText] = style;

                //	ProgressBar
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Center;
                style.Padding = ZoomThick(2);
                this[CoreStyles.ProgressBar] = style;

                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;
                
                //	ProgressBarElement (image below ProgressBar)
                style = new Style();
                // The track image is set before Disabled is cloned, and only the text brush is
                // then changed on the disabled state.
                style.BackImage = theme._progressBar;
                style.Padding = ZoomThick(2);
                this[CoreStyles.ProgressBarElement] = style;

                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;

                //	ProgressBarProgress	(image below ProgressBarElement)
                style = new Style();
                // The progress fill stretches over its element's bounds.
                style.BackImageScaling = ImageScaling.Stretch;
                this[CoreStyles.ProgressBarProgress] = style;

                // Disabled is cloned before the normal fill is assigned and gets the disabled
                // image of its own.
                style.Disabled = style.Clone();
                style.Disabled.BackImage = theme._progressBarProgressDisabled;
                style.Disabled.ForeBrush = brushDisabled;
                style.BackImage = theme._progressBarProgressNormal;

                //	SpinUpArrow	(for spin up and down buttons)
                style = new Style();
                style.BackImageScaling = ImageScaling.Size;
                this[CoreStyles.SpinUpArrow] = style;

                // The arrows have hot and disabled images but no pressed state.
                hot = style.Clone();
                style.Disabled = style.Clone();

                hot.BackImage = theme._spinUpDownArrowUpHot;
                style.BackImage = theme._spinUpDownArrowUpNormal;
                style.Disabled.BackImage = theme._spinUpDownArrowUpDisabled;

                style.Hot = hot;

                //	SpinDownArrow
                style = new Style();
                style.BackImageScaling = ImageScaling.Size;
                this[CoreStyles.SpinDownArrow] = style;

                hot = style.Clone();
                style.Disabled = style.Clone();

                hot.BackImage = theme._spinUpDownArrowDownHot;
                style.BackImage = theme._spinUpDownArrowDownNormal;
                style.Disabled.BackImage = theme._spinUpDownArrowDownDisabled;

                style.Hot = hot;

                //	SpinUpButton (element below editable combo dropdown and spin edit popup)
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                this[CoreStyles.SpinUpButton] = style;

                // All three state clones are image-less copies of the centered base.
                hot = style.Clone();
                pressed = style.Clone();
                style.Disabled = style.Clone();

                style.Hot = hot;
                style.Pressed = pressed;

                //	SpinDownButton (element below editable combo dropdown and spin edit popup)
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                this[CoreStyles.SpinDownButton] = style;

                hot = style.Clone();
                pressed = style.Clone();
                style.Disabled = style.Clone();

                style.Hot = hot;
                style.Pressed = pressed;

                //	TextBoxElement
                style = body.Clone();
                style.Padding = ZoomThick(4, 4, 3, 5);
                style.BackImageScaling = ImageScaling.Stretch;
                style.BackImage = theme._textBoxTextAreaNormal;
                style.ForeBrush = brushInner;
                // Both a back image and a back brush are set. Hot and Disabled replace both
                // together, so each state keeps a matching pair.
                style.BackBrush = theme.GetBrush(InputThemeBrush.TextArea);
                this[CoreStyles.TextBoxElement] = style;

                // Hot is cloned after the normal image and brush are set, then overrides both.
                hot = style.Clone();
                hot.BackImage = theme._textBoxTextAreaActive;
                hot.BackBrush = theme.GetBrush(InputThemeBrush.TextAreaHot);
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;
                style.Disabled.BackImage = theme._textBoxTextAreaDisabled;
                style.Disabled.BackBrush = theme.GetBrush(InputThemeBrush.TextAreaDisabled);
                style.Hot = hot;

                //	UpDownTextBoxElement
                style = body.Clone();
                style.ForeBrush = brushInner;
                style.Padding = ZoomThick(2, 2, 1, 2);
                style.BackBrush = theme.GetBrush(InputThemeBrush.TextArea);
                this[CoreStyles.UpDownTextBoxElement] = style;

                hot = style.Clone();
                hot.BackBrush = theme.GetBrush(InputThemeBrush.TextAreaHot);
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;
                style.Disabled.BackBrush = theme.GetBrush(InputThemeBrush.TextAreaDisabled);
                style.Hot = hot;

                style = style.Clone();
                this[CoreStyles.UpDownTextBoxElementNoUpDown] = style;
                // The NoUpDown variant is a clone of the finished UpDownTextBoxElement, Hot and
                // Disabled included, and only its padding changes: the bottom goes from 2 to 3.
                // The same padding is then written to the Hot and Disabled objects the clone
                // refers to.
                style.Padding = ZoomThick(2, 2, 1, 3);
                hot = style.Hot;
                hot.Padding = style.Padding;
                style.Disabled.Padding = style.Padding;

                //	UpDownTextBox
                style = body.Clone();
                style.Padding = ZoomThick(2);
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                style.BackImageScaling = ImageScaling.Stretch;
                style.BackImage = theme._textBoxTextAreaNormal;
                style.BackBrush = theme.GetBrush(InputThemeBrush.TextArea);
                this[CoreStyles.UpDownTextBox] = style;

                hot = style.Clone();
                hot.BackImage = theme._textBoxTextAreaActive;
                hot.BackBrush = theme.GetBrush(InputThemeBrush.TextAreaHot);
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;
                style.Disabled.BackImage = theme._textBoxTextAreaDisabled;
                style.Disabled.BackBrush = theme.GetBrush(InputThemeBrush.TextAreaDisabled);
                style.Hot = hot;

                //
                // ComboBoxStyles
                //
                //	TextArea
                style = body.Clone();
                // Like TextBoxElement, but with 2 design pixels of right padding and only brushes,
                // no back image.
                style.Padding = ZoomThick(4, 4, 2, 5);
                style.BackImageScaling = ImageScaling.Stretch;
                style.ForeBrush = brushInner;
                style.BackBrush = theme.GetBrush(InputThemeBrush.TextArea);
                this[ComboBoxStyles.TextArea] = style;

                hot = style.Clone();
                hot.BackBrush = theme.GetBrush(InputThemeBrush.TextAreaHot);
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;
                style.Disabled.BackBrush = theme.GetBrush(InputThemeBrush.TextAreaDisabled);
                style.Hot = hot;

                //	TextCell
                style = body.Clone();
                style.VerticalAlignment = Alignment.Center;
                style.HorizontalAlignment = Alignment.Stretch;
                style.Padding = ZoomThick(4, 0, 1, 0);
                this[ComboBoxStyles.TextCell] = style;

                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;

                //	DockPanel
                style = new Style();
                style.VerticalAlignment = Alignment.Stretch;
                // Left 1, top 4 and bottom 4, the same padding as MenuStyles.DockPanel further
                // down.
                style.Padding = ZoomThick(1, 4, 0, 4);
                style.ChildSpacing = ZoomSize(0, 0);
                this[ComboBoxStyles.DockPanel] = style;

                //	DropDownArrow
                style = new Style();
                style.BackImageScaling = ImageScaling.Size;
                this[ComboBoxStyles.DropDownArrow] = style;

                hot = style.Clone();
                disabled = style.Clone();

                // Combo drop-down arrows share the normal and disabled images with the menu arrows
                // but use the ComboBoxHotPressed image for hot and pressed.
                disabled.BackImage = theme._dropDownArrowDisabled;
                style.BackImage = theme._dropDownArrow;
                hot.BackImage = theme._dropDownArrowComboBoxHotPressed;

                style.Disabled = disabled;
                style.Hot = hot;
                style.Pressed = hot;

                //	DropDownCell
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                this[ComboBoxStyles.DropDownCell] = style;

                //	DropDownEditable
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                style.ChildSpacing = ZoomSize(0, 0);
                this[ComboBoxStyles.DropDownEditable] = style;

                hot = style.Clone();
                pressed = style.Clone();
                style.Disabled = style.Clone();

                style.Hot = hot;
                style.Pressed = pressed;

                //	DropDownNotEditable (background of the arrow area)
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                style.ChildSpacing = ZoomSize(0, 0);
                this[ComboBoxStyles.DropDownNotEditable] = style;

                // The non-editable drop-down draws a full button background. Hot and pressed get
                // their images right after cloning, while the normal image is set last, after
                // every clone is taken.
                hot = style.Clone();
                hot.BackImage = theme._buttonHot;
                pressed = style.Clone();
                pressed.BackImage = theme._buttonPressed;
                style.Disabled = style.Clone();
                style.Disabled.BackImage = theme._buttonDisabled;

                style.BackImage = theme._buttonNormal;
                style.Hot = hot;
                style.Pressed = pressed;

                //	OptionElement (box label below combo box dropdown)
                style = body.Clone();
                // ForeBrush is DefaultInner while the clones are taken, and the base is switched
                // to ComboBoxOption at the end. ComboBoxOption equals DefaultInner in every named
                // style and DefaultOuter in the default branch.
                style.ForeBrush = brushInner;
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                style.Padding = ZoomThick(0, 0, 2, 0);
                this[ComboBoxStyles.OptionElement] = style;

                hot = style.Clone();
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;
                hot.BackImage = theme._comboBoxItemSelection;

                style.Hot = hot;
                // Hot and Pressed are the same object, so a highlighted option and a pressed
                // option look identical.
                style.Pressed = hot;

                style.ForeBrush = theme.GetBrush(InputThemeBrush.ComboBoxOption);

                //	OptionTextCell	(box label below combo box dropdown)
                style = body.Clone();
                style.HorizontalAlignment = Alignment.Left;
                style.VerticalAlignment = Alignment.Top;
                style.Padding = ZoomThick(5, 3, 4, 4);
                this[ComboBoxStyles.OptionTextCell] = style;

                //	OptionText	(text of combo box item)
                style = new Style();
                style.WordWrap = false;
                // HotkeyPrefix.None turns off prefix handling, so an ampersand in an item's text
                // is drawn as is.
                style.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
                this[ComboBoxStyles.OptionText] = style;

                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;

                //	OptionOuter	(icon cell below combo box dropdown)
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                this[ComboBoxStyles.OptionOuter] = style;

                //	GripHandle (dropdown bottom, under combo box dropdown)
                style = new Style();
                style.BackImage = theme._popupResizeGripper;
                style.BackImageScaling = ImageScaling.Size;
                this[ComboBoxStyles.GripHandle] = style;

                //	GripPanel	(dropdown bottom, under combo box dropdown)
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Top;
                style.Padding = ZoomThick(0, 4, 0, 0);
                style.BackImage = theme._popupGripPanelBottom;
                // The SizeNS cursor appears over the grip panel; the bottom panel pads 4 design
                // pixels at the top and the top panel below pads 2.
                style.Cursor = System.Windows.Forms.Cursors.SizeNS;
                this[ComboBoxStyles.GripPanel] = style;

                //	GripTopPanel
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Top;
                style.Padding = ZoomThick(0, 2, 0, 0);
                style.BackImage = theme._popupGripPanelTop;
                style.Cursor = System.Windows.Forms.Cursors.SizeNS;
                this[ComboBoxStyles.GripTopPanel] = style;

                //	Pane (dropdown panel for combo box)
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                this[ComboBoxStyles.Pane] = style;

                //
                // GroupStyles
                //
                //	CollapseElement
                style = new Style();
                style.ImageScaling = ImageScaling.Size;
                this[GroupStyles.CollapseElement] = style;

                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;

                //	CollapseCell
                style = new Style();
                style.VerticalAlignment = Alignment.Center;
                this[GroupStyles.CollapseCell] = style;

                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;

                //	GroupHeader
                style = new Style();
                // Group headers set both a stretched back image and a back brush from the theme.
                style.BackImage = theme._groupHeader;
                style.BackImageScaling = ImageScaling.Stretch;
                style.Padding = ZoomThick(5, 0, 5, 1);
                style.HorizontalAlignment = Alignment.Left;
                style.VerticalAlignment = Alignment.Center;
                style.BackBrush = theme.GetBrush(InputThemeBrush.GroupHeader);
                this[GroupStyles.GroupHeader] = style;

                //	ImageCell
                style = new Style();
                // No horizontal padding and 2 design pixels vertically.
                style.Padding = ZoomThick(0, 2);
                this[GroupStyles.ImageCell] = style;

                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;

                //	ImageCellCollapsible
                style = new Style();
                // Collapsible groups add 5 design pixels on the left compared with ImageCell.
                style.Padding = ZoomThick(5, 2, 0, 2);
                this[GroupStyles.ImageCellCollapsible] = style;

                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;

                //	MenuGroupHeader		(group label in the menu popup)
                style = new Style();
                // Same layout as GroupHeader but with 4 instead of 5 design pixels of horizontal
                // padding, plus its own image and brush.
                style.BackImage = theme._menuGroupHeader;
                style.BackImageScaling = ImageScaling.Stretch;
                style.Padding = ZoomThick(4, 0, 4, 1);
                style.HorizontalAlignment = Alignment.Left;
                style.VerticalAlignment = Alignment.Center;
                style.BackBrush = theme.GetBrush(InputThemeBrush.MenuGroupHeader);
                this[GroupStyles.MenuGroupHeader] = style;

                //	TextCell
                style = body.Clone();
                style.VerticalAlignment = Alignment.Center;
                style.HorizontalAlignment = Alignment.Left;
                style.Padding = ZoomThick(5, 2, 5, 3);
                this[GroupStyles.TextCell] = style;

                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;

                //
                // MenuStyles
                //
                //	ImageCell
                style = new Style();
                style.VerticalAlignment = Alignment.Center;
                style.Padding = ZoomThick(3, 0, 1, 0);
                this[MenuStyles.ImageCell] = style;

                //	TextElement (group label in the menu popup)
                style = new Style();
                style.ForeBrush = brushInner;
                // Menu group labels show no hotkey underline and do not wrap.
                style.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
                style.WordWrap = false;
                this[MenuStyles.TextElement] = style;

                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;

                //	TextCell	(group label in the menu popup)
                style = body.Clone();
                style.VerticalAlignment = Alignment.Center;
				style.Padding = ZoomThick(3, 0, 1, 1);
                this[MenuStyles.TextCell] = style;

                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;

                //	DropDownArrow
                style = new Style();
                style.BackImageScaling = ImageScaling.Size;
                this[MenuStyles.DropDownArrow] = style;

                hot = style.Clone();
                disabled = style.Clone();

                // Menu arrows use the generic HotPressed image for both hot and pressed, unlike
                // the combo box arrow.
                disabled.BackImage = theme._dropDownArrowDisabled;
                style.BackImage = theme._dropDownArrow;
                hot.BackImage = theme._dropDownArrowHot;

                style.Disabled = disabled;
                style.Hot = hot;
                style.Pressed = hot;

                //	DropDownElement
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                this[MenuStyles.DropDownElement] = style;

                hot = style.Clone();
                hot.BackImage = theme._buttonHot;
                pressed = style.Clone();
                pressed.BackImage = theme._buttonPressed;
                style.Disabled = style.Clone();
                style.Disabled.BackImage = theme._buttonDisabled;
                style.BackImage = theme._buttonNormal;
                style.Hot = hot;
                style.Pressed = pressed;
                
                //	DockPanel
                style = new Style();
                style.VerticalAlignment = Alignment.Stretch;
                style.Padding = ZoomThick(1, 4, 0, 4);
                style.ChildSpacing = ZoomSize(0, 0);
                this[MenuStyles.DockPanel] = style;

                //	ItemInner (menu item)
                style = body.Clone();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                this[MenuStyles.ItemInner] = style;

                // Menu items take the button hot image when hot; they have no pressed state.
                hot = style.Clone();
                hot.BackImage = theme._buttonHot;
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;
                style.Hot = hot;

                //	ItemImageCell
                style = new Style();
                style.Padding = ZoomThick(4, 4, 3, 4);
                style.ImageAlignment = ImageAlignment.Center;
                style.BackImageAlignment = ImageAlignment.Center;
                style.BackImageScaling = ImageScaling.ScaleDown;
                this[MenuStyles.ItemImageCell] = style;

                // Hot and Pressed are cloned before the image-cell background is set, so of the
                // four states only the normal and disabled ones carry it.
                hot = style.Clone();
                pressed = style.Clone();
                style.BackImage = theme._imageCellImage;
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;
                style.Hot = hot;
                style.Pressed = pressed;

                //	ToggleButtonImageCell
                style = new Style();
                style.Padding = ZoomThick(4, 4, 3, 4);
                style.ImageAlignment = ImageAlignment.Center;
                style.BackImageAlignment = ImageAlignment.Center;
                style.BackImageScaling = ImageScaling.ScaleDown;
                this[MenuStyles.ToggleButtonImageCell] = style;

                hot = style.Clone();
                pressed = style.Clone();
                // Toggle cells get a HotPressed state in addition to Hot and Pressed, each with
                // its own pressed-family image.
                Style hotPressed = style.Clone();

                pressed.BackImage = theme._imageCellPressedImage;
                hotPressed.BackImage = theme._imageCellPressedHotImage;

                // Disabled is cloned before the normal background is set and then given the
                // pressed-disabled image, so a disabled toggle draws that image rather than the
                // normal one.
                style.Disabled = style.Clone();
                style.BackImage = theme._imageCellImage;
                style.Disabled.BackImage = theme._imageCellPressedDisabledImage;
                style.Disabled.ForeBrush = brushDisabled;
                style.Hot = hot;
                style.Pressed = pressed;
                style.HotPressed = hotPressed;

                //	ToggleButtonNoImageCell
                style = new Style();
                style.Padding = ZoomThick(4, 4, 3, 4);
                style.ImageAlignment = ImageAlignment.Center;
                style.BackImageAlignment = ImageAlignment.Center;
                style.BackImageScaling = ImageScaling.ScaleDown;
                this[MenuStyles.ToggleButtonNoImageCell] = style;

                hot = style.Clone();
                pressed = style.Clone();
                hotPressed = style.Clone();

                // Same structure as ToggleButtonImageCell, using the NoImage family of pressed
                // images.
                pressed.BackImage = theme._imageCellPressedNoImage;
                hotPressed.BackImage = theme._imageCellPressedHotNoImage;

                style.Disabled = style.Clone();
                style.BackImage = theme._imageCellImage;
                style.Disabled.BackImage = theme._imageCellPressedDisabledNoImage;
                style.Disabled.ForeBrush = brushDisabled;
                style.Hot = hot;
                style.Pressed = pressed;
                style.HotPressed = hotPressed;

                //	ToggleButtonRtlNoImageCell
                style = new Style();
                style.Padding = ZoomThick(4, 4, 3, 4);
                style.ImageAlignment = ImageAlignment.Center;
                style.BackImageAlignment = ImageAlignment.Center;
                style.BackImageScaling = ImageScaling.ScaleDown;
                this[MenuStyles.ToggleButtonRtlNoImageCell] = style;

                hot = style.Clone();
                pressed = style.Clone();
                hotPressed = style.Clone();

                // Same structure again, using the right-to-left NoImage images.
                pressed.BackImage = theme._imageCellPressedRtlNoImage;
                hotPressed.BackImage = theme._imageCellPressedRtlHotNoImage;

                style.Disabled = style.Clone();
                style.BackImage = theme._imageCellImage;
                style.Disabled.BackImage = theme._imageCellPressedRtlDisabledNoImage;
                style.Disabled.ForeBrush = brushDisabled;
                style.Hot = hot;
                style.Pressed = pressed;
                style.HotPressed = hotPressed;

                //	ItemImage
                style = new Style();
                style.ImageAlignment = ImageAlignment.Center;
                this[MenuStyles.ItemImage] = style;

                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;

                //	ItemTextCell	(menu item)
                style = new Style();
                style.HorizontalAlignment = Alignment.Left;
                style.VerticalAlignment = Alignment.Center;
                style.Padding = ZoomThick(8, 0);
                style.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
                style.WordWrap = false;
                this[MenuStyles.ItemTextCell] = style;

                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;

                //	ItemArrowCell	(menu item with popup)
                style = new Style();
                style.HorizontalAlignment = Alignment.Left;
                style.VerticalAlignment = Alignment.Center;
                style.Padding = ZoomThick(4, 0, 8, 0);
                this[MenuStyles.ItemArrowCell] = style;

                //	ArrowElement (menu item)
                style = new Style();
                style.BackImageScaling = ImageScaling.Size;
                this[MenuStyles.ArrowElement] = style;

                // Disabled is cloned before the normal arrow is assigned, and gets the disabled
                // arrow of its own.
                style.Disabled = style.Clone();
                style.Disabled.BackImage = theme._subMenuArrowDisabled;

                style.BackImage = theme._subMenuArrowNormal;

                //	ItemSeparator
                style = new Style();
                // Uses the scaled copy when the separator block at the top built one, otherwise
                // the theme's original image.
                style.BackImage = _scaledMenuSeparator ?? theme._menuSeparator;
                this[MenuStyles.ItemSeparator] = style;

                //	SplitDockPanel (menu item)
                style = new Style();
                style.VerticalAlignment = Alignment.Stretch;
                style.ChildSpacing = ZoomSize(0, 0);
                this[MenuStyles.SplitDockPanel] = style;

                //	SplitButton
                style = body.Clone();
                style.HorizontalAlignment = Alignment.Left;
                style.VerticalAlignment = Alignment.Stretch;
                style.Padding = ZoomThick(1, 4, 2, 4);
                this[MenuStyles.SplitButton] = style;

                hot = style.Clone();
                pressed = style.Clone();
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;
                // Split button halves have no normal image; only hot and pressed draw a
                // background.
                hot.BackImage = theme._splitButtonHot;
                pressed.BackImage = theme._splitButtonPressed;

                style.Hot = hot;
                style.Pressed = pressed;

                //	SplitDropDown
                style = new Style();
                style.HorizontalAlignment = Alignment.Left;
                style.VerticalAlignment = Alignment.Center;
                style.Padding = ZoomThick(3, 4, 5, 4);
                this[MenuStyles.SplitDropDown] = style;

                hot = style.Clone();
                pressed = style.Clone();
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;
                hot.BackImage = theme._splitDropDownHot;
                pressed.BackImage = theme._splitDropDownPressed;

                style.Hot = hot;
                style.Pressed = pressed;

                //	SplitOuter
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                this[MenuStyles.SplitOuter] = style;

                // SplitOuter has no pressed state; hot uses the LightHot outer image.
                hot = style.Clone();
                hot.BackImage = theme._splitOuterLightHot;
                style.Disabled = style.Clone();
				style.Disabled.BackImage = theme._splitOuterDisabled;
                style.BackImage = theme._splitOuterNormal;

                style.Hot = hot;

                //	ItemSplitButton
                style = body.Clone();
                style.HorizontalAlignment = Alignment.Left;
                style.VerticalAlignment = Alignment.Stretch;
                this[MenuStyles.ItemSplitButton] = style;

                // Menu split items show only a hot background, with no pressed state.
                hot = style.Clone();
                hot.BackImage = theme._splitButtonHot;
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;
                style.Hot = hot;

                //	ItemSplitDropDown
                style = body.Clone();
                style.HorizontalAlignment = Alignment.Left;
                style.VerticalAlignment = Alignment.Center;
                style.Padding = ZoomThick(6, 0, 8, 0);
                this[MenuStyles.ItemSplitDropDown] = style;

                hot = style.Clone();
                hot.BackImage = theme._splitDropDownHot;
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;
                style.Hot = hot;

                //	ItemSplitOuter
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                this[MenuStyles.ItemSplitOuter] = style;

                // ItemSplitOuter has only a Hot state, using the HotMenu image; its normal state
                // has no background image.
                style.Hot = style.Clone();
                style.Hot.BackImage = theme._splitOuterHotMenu;

                //
                // Menu: General styles
                //
                //	Pane
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                this[MenuStyles.Pane] = style;

                //	ScrollableStackV	(menu popups)
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Top;
                this[MenuStyles.ScrollableStackV] = style;

                //	StackScrollButton
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                this[MenuStyles.StackScrollButton] = style;

                hot = style.Clone();
                pressed = style.Clone();

                style.BackImage = theme._stackScrollButtonNormal;
                hot.BackImage = theme._stackScrollButtonHot;
                // Pressed reuses the hot image but is a separate Style object from Hot.
                pressed.BackImage = hot.BackImage;

                style.Hot = hot;
                style.Pressed = pressed;

                //	StackScrollArrowVPrev
                style = new Style();
                style.BackImage = theme._stackScrollArrowVNearNormal;
                style.BackImageScaling = ImageScaling.Size;
                this[MenuStyles.StackScrollArrowVPrev] = style;

                //	StackScrollArrowVNext
                style = new Style();
                // One design pixel of top margin on the next arrow only.
                style.Margins = ZoomThick(0, 1, 0, 0);
                style.BackImage = theme._stackScrollArrowVFarNormal;
                style.BackImageScaling = ImageScaling.Size;
                this[MenuStyles.StackScrollArrowVNext] = style;

                //	MenuGripPanel
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Top;
                // The menu grip panel pads 2 design pixels at the top where the combo box
                // GripPanel pads 4; the top panel below pads 1.
                style.Padding = ZoomThick(0, 2, 0, 0);
                style.BackImage = theme._popupGripPanelBottom;
                style.Cursor = System.Windows.Forms.Cursors.SizeNS;
                this[MenuStyles.MenuGripPanel] = style;

                //	MenuGripTopPanel
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Top;
                style.Padding = ZoomThick(0, 1, 0, 0);
                style.BackImage = theme._popupGripPanelTop;
                style.Cursor = System.Windows.Forms.Cursors.SizeNS;
                this[MenuStyles.MenuGripTopPanel] = style;

                //	MenuGripHandle
                style = new Style();
                style.BackImage = theme._popupResizeGripper;
                style.BackImageScaling = ImageScaling.Size;
                this[MenuStyles.MenuGripHandle] = style;

                //
                // NavigatorStyles
                //
                //	Button
                style = new Style();
                style.Padding = ZoomThick(4);
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                this[NavigatorStyles.Button] = style;

                hot = style.Clone();
                // Navigator buttons use the Single toolbar images: hot and pressed right after
                // cloning, then the disabled image and the normal one.
                hot.BackImage = theme._toolBarButtonSingleHot;
                pressed = style.Clone();
                pressed.BackImage = theme._toolBarButtonSinglePressed;
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = brushDisabled;
                style.Disabled.BackImage = theme._toolBarButtonSingleDisabled;
                style.BackImage = theme._toolBarButtonSingleNormal;

                style.Hot = hot;
                style.Pressed = pressed;

                //	ButtonCenter
                style = style.Clone();
                // Each positional variant is cloned from the previous one (Button, then
                // ButtonCenter, then ButtonLeft) and replaces all four state images, so padding
                // and alignment carry over unchanged.
                style.BackImage = theme._toolBarButtonMiddleNormal;
                style.Disabled.BackImage = theme._toolBarButtonMiddleDisabled;
                style.Hot.BackImage = theme._toolBarButtonMiddleHot;
                style.Pressed.BackImage = theme._toolBarButtonMiddlePressed;
                this[NavigatorStyles.ButtonCenter] = style;

                //	ButtonLeft
                style = style.Clone();
                style.BackImage = theme._toolBarButtonFirstNormal;
                style.Disabled.BackImage = theme._toolBarButtonFirstDisabled;
                style.Hot.BackImage = theme._toolBarButtonFirstHot;
                style.Pressed.BackImage = theme._toolBarButtonFirstPressed;
                this[NavigatorStyles.ButtonLeft] = style;

                //	ButtonRight
                style = style.Clone();
                style.BackImage = theme._toolBarButtonLastNormal;
                style.Disabled.BackImage = theme._toolBarButtonLastDisabled;
                style.Hot.BackImage = theme._toolBarButtonLastHot;
                style.Pressed.BackImage = theme._toolBarButtonLastPressed;
                this[NavigatorStyles.ButtonRight] = style;

                //	Navigator
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Top;
                this[NavigatorStyles.Navigator] = style;

                //	CenterPanel
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Center;
                this[NavigatorStyles.CenterPanel] = style;

                //
                // ScrollBarStyles
                //
                //	ArrowLeft
                style = new Style();
                style.BackImageAlignment = ImageAlignment.Center;
                style.BackImageScaling = ImageScaling.Size;
                this[ScrollBarStyles.ArrowLeft] = style;

                style.Disabled = style.Clone();
                style.Disabled.BackImage = theme._scrollBarHArrowUpLeftDisabled;
                style.BackImage = theme._scrollBarHArrowUpLeftNormal;

                //	ArrowRight
                style = new Style();
                style.BackImageAlignment = ImageAlignment.Center;
                style.BackImageScaling = ImageScaling.Size;
                // ArrowRight and ArrowDown get one extra design pixel on the leading side, as both
                // image padding and content padding; ArrowLeft and ArrowUp have none.
                style.BackImagePadding = ZoomThick(1, 0, 0, 0);
                style.Padding = ZoomThick(1, 0, 0, 0);
                this[ScrollBarStyles.ArrowRight] = style;

                style.Disabled = style.Clone();
                style.Disabled.BackImage = theme._scrollBarHArrowDownRightDisabled;
                style.BackImage = theme._scrollBarHArrowDownRightNormal;

                //	ArrowUp
                style = new Style();
                style.BackImageAlignment = ImageAlignment.Center;
                style.BackImageScaling = ImageScaling.Size;
                this[ScrollBarStyles.ArrowUp] = style;

                style.Disabled = style.Clone();
                style.Disabled.BackImage = theme._scrollBarVArrowUpLeftDisabled;
                style.BackImage = theme._scrollBarVArrowUpLeftNormal;

                //	ArrowDown
                style = new Style();
                style.BackImageAlignment = ImageAlignment.Center;
                style.BackImageScaling = ImageScaling.Size;
                style.BackImagePadding = ZoomThick(0, 1, 0, 0);
                style.Padding = ZoomThick(0, 1, 0, 0);
                this[ScrollBarStyles.ArrowDown] = style;

                style.Disabled = style.Clone();
                style.Disabled.BackImage = theme._scrollBarVArrowDownRightDisabled;
                style.BackImage = theme._scrollBarVArrowDownRightNormal;

                //	HScrollButton
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                this[ScrollBarStyles.HScrollButton] = style;

                hot = style.Clone();
                pressed = style.Clone();
                disabled = style.Clone();

                // Normal uses the image loaded with ScrollBarButtonState.Normal, while hot,
                // pressed and disabled use the Hot, Pressed and Disabled variants loaded later in
                // the constructor.
                style.BackImage = theme._hScrollButtonNormal;
                hot.BackImage = theme._scrollBarHButtonHot;
                pressed.BackImage = theme._scrollBarHButtonPressed;
                disabled.BackImage = theme._scrollBarHButtonDisabled;

                style.Hot = hot;
                style.Pressed = pressed;
                style.Disabled = disabled;

                //	VScrollButton
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                this[ScrollBarStyles.VScrollButton] = style;

                hot = style.Clone();
                pressed = style.Clone();
                disabled = style.Clone();

                style.BackImage = theme._vScrollButtonNormal;
                hot.BackImage = theme._scrollBarVButtonHot;
                pressed.BackImage = theme._scrollBarVButtonPressed;
                disabled.BackImage = theme._scrollBarVButtonDisabled;

                style.Hot = hot;
                style.Pressed = pressed;
                style.Disabled = disabled;

                //	HScrollPage
                style = new Style();
                this[ScrollBarStyles.HScrollPage] = style;

                // Page areas have only a pressed image; hovering does not change them.
                style.Pressed = style.Clone();
                style.Pressed.BackImage = theme._scrollBarHTrackPressed;
                style.BackImage = theme._scrollBarHTrackNormal;

                //	VScrollPage
                style = new Style();
                this[ScrollBarStyles.VScrollPage] = style;

                style.Pressed = style.Clone();
                style.Pressed.BackImage = theme._scrollBarVTrackPressed;
                style.BackImage = theme._scrollBarVTrackNormal;

                //	HScrollThumb
                style = new Style();
                style.ImageAlignment = ImageAlignment.Center;
                this[ScrollBarStyles.HScrollThumb] = style;

                hot = style.Clone();
                pressed = style.Clone();
                style.Disabled = style.Clone();

                style.BackImage = theme._hScrollThumbNormal;
                hot.BackImage = theme._scrollBarHThumbHot;
                pressed.BackImage = theme._scrollBarHThumbPressed;
                style.Disabled.BackImage = theme._scrollBarHThumbDisabled;

                style.Hot = hot;
                style.Pressed = pressed;

                //	VScrollThumb
                style = new Style();
                style.ImageAlignment = ImageAlignment.Center;
                // Only the vertical thumb sets back-image flipping off explicitly.
                style.BackImageAllowFlip = false;
                this[ScrollBarStyles.VScrollThumb] = style;

                hot = style.Clone();
                pressed = style.Clone();
                style.Disabled = style.Clone();

                style.BackImage = theme._vScrollThumbNormal;
                hot.BackImage = theme._scrollBarVThumbHot;
                pressed.BackImage = theme._scrollBarVThumbPressed;
                style.Disabled.BackImage = theme._scrollBarVThumbDisabled;

                style.Hot = hot;
                style.Pressed = pressed;

                //
                // CalendarStyle
                //
                Style dayCellBase = new Style()
                {
                    Padding = ZoomThick(0, 2, 4, 2),
                    HorizontalAlignment = Alignment.Right,
                    VerticalAlignment = Alignment.Center,
                    WordWrap = false
                };

                // Base for the day-cell containers, which just stretch to fill their cell;
                // dayCellBase above right-aligns the day number with padding and no wrapping.
                Style dayCellBaseCenter = new Style()
                {
                    HorizontalAlignment = Alignment.Stretch,
                    VerticalAlignment = Alignment.Stretch
                };

                //	Day
                style = dayCellBase.Clone();
                // Each day text style takes its Hot clone first and then gives it its own fore
                // brush; Day and DayToday use the static day brush.
                this[CalendarStyles.Day] = style;

                style.Hot = style.Clone();
                style.Hot.ForeBrush = _highlightedTextDayBrush;

                //	DayTrail
                style = dayCellBase.Clone();
                this[CalendarStyles.DayTrail] = style;

                // Trailing days draw normal text with brushDisabled and hot text with the static
                // other-month brush.
                style.Hot = style.Clone();
                style.Hot.ForeBrush = _highlightedTextOtherMonthBrush;
                style.ForeBrush = brushDisabled;

                //	DayToday
                style = dayCellBase.Clone();
                // The today image is set before Hot is cloned, unlike most styles here where
                // images are assigned after cloning.
                style.BackImage = theme._dateToday;
                this[CalendarStyles.DayToday] = style;

                style.Hot = style.Clone();
                style.Hot.ForeBrush = _highlightedTextDayBrush;

                //	DayCell
                style = dayCellBaseCenter.Clone();
                this[CalendarStyles.DayCell] = style;

                style.Hot = style.Clone();
                // Plain day cells show a background only when hot.
                style.Hot.BackImage = theme._dateHot;

                //	DayCellFocused
                style = dayCellBaseCenter.Clone();
                this[CalendarStyles.DayCellFocused] = style;

                // Focused and selected cells share the HotSelected image when hovered; their
                // normal images differ.
                style.Hot = style.Clone();
                style.Hot.BackImage = theme._dateHotSelected;
                style.BackImage = theme._dateFocused;
                style.ForeBrush = brushInner;

                //	DayCellSelected
                style = dayCellBaseCenter.Clone();
                this[CalendarStyles.DayCellSelected] = style;

                style.Hot = style.Clone();
                style.Hot.BackImage = theme._dateHotSelected;
                style.BackImage = theme._dateSelected;
                style.ForeBrush = brushInner;

                //	Header
                style = new Style();
                if (!theme.IsOfficeStyle)
                {
                    //This margin is needed for system/win7 themes
                    style.Margins = ZoomThick(0, 0, 0, 3);
                }
                style.Padding = ZoomThick(0, 3, 0, 3);
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Bottom;
                style.BackImage = theme._calendarHeader;
                style.BackImageScaling = ImageScaling.Stretch;
                // Header children are spaced 6 design pixels apart horizontally.
                style.ChildSpacing = ZoomSize(6, 0);
                this[CalendarStyles.Header] = style;


                //	DayHeader	
                style = new Style();
                style.Padding = ZoomThick(4, 1, 4, 1);
                style.HorizontalAlignment = Alignment.Right;
                style.VerticalAlignment = Alignment.Center;
				style.Border = ZoomThick(0, 0, 0, 1);
                // Brushes.LightGray is a fixed library brush, so the day header rule is the same
                // in every style; BottomCell below uses it too.
                style.BorderBrush = Brushes.LightGray;
                this[CalendarStyles.DayHeader] = style;

                //	MonthCaption
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                this[CalendarStyles.MonthCaption] = style;

                //	PrevMonth 
                style = new Style();
                style.BackImageScaling = ImageScaling.Size;
                this[CalendarStyles.PrevMonth] = style;
                // Hot is cloned before the normal image is set; the four month and year buttons
                // all follow this order.
                style.Hot = style.Clone();

                style.BackImage = theme._monthButtonPrev;
                style.Hot.BackImage = theme._monthButtonPrevHot;

                //	NextMonth 
                style = new Style();
                style.BackImageScaling = ImageScaling.Size;
                this[CalendarStyles.NextMonth] = style;
                style.Hot = style.Clone();

                style.BackImage = theme._monthButtonNext;
                style.Hot.BackImage = theme._monthButtonNextHot;

                //	PrevYear
                style = new Style();
                style.BackImageScaling = ImageScaling.Size;
                this[CalendarStyles.PrevYear] = style;
                style.Hot = style.Clone();

                style.BackImage = theme._yearButtonPrev;
                style.Hot.BackImage = theme._yearButtonPrevHot;

                //	NextYear 
                style = new Style();
                style.BackImageScaling = ImageScaling.Size;
                this[CalendarStyles.NextYear] = style;
                style.Hot = style.Clone();

                style.BackImage = theme._yearButtonNext;
                style.Hot.BackImage = theme._yearButtonNextHot;

                //	BottomCell
                style = new Style();
				style.Border = ZoomThick(0, 1, 0, 0);
                style.BorderBrush = Brushes.LightGray;
                style.Padding = ZoomThick(0, 3, 0, 0);
                style.HorizontalAlignment = Alignment.Center;
                this[CalendarStyles.BottomCell] = style;

                //	TodayDemo
                style = new Style();
                style.VerticalAlignment = Alignment.Center;
                style.ChildSpacing = ZoomSize(6, 0);
                this[CalendarStyles.TodayDemo] = style;

                //	PaneGrid
                style = new Style();
                style.Padding = ZoomThick(2);

                // Office styles use black grid text. System and Windows7 take a snapshot of the
                // window text color at this call, which is refreshed each time UpdateStyles runs
                // again.
                if (theme.IsOfficeStyle)
                {
                    style.ForeColor = Color.Black;
                }
                else
                {
                    style.ForeColor = Color.FromArgb(System.Drawing.SystemColors.WindowText.ToArgb());
                }

                this[CalendarStyles.PaneGrid] = style;

                //
                // TrackBarStyles
                //
                //	MinusButton
                style = new Style();
                // Margins, not Padding, give the minus and plus buttons one design pixel on every
                // side.
                style.Margins = ZoomThick(1);
                style.BackImageScaling = ImageScaling.Size;
                this[TrackBarStyles.MinusButton] = style;

                hot = style.Clone();
                pressed = style.Clone();
                style.Disabled = style.Clone();

                style.BackImage = theme._sliderButtonPrevNormal;
                style.Disabled.BackImage = theme._sliderButtonPrevDisabled;
                hot.BackImage = theme._sliderButtonPrevHot;
                pressed.BackImage = theme._sliderButtonPrevPressed;

                style.Hot = hot;
                style.Pressed = pressed;

                //	PlusButton
                style = new Style();
                style.Margins = ZoomThick(1);
                style.BackImageScaling = ImageScaling.Size;
                this[TrackBarStyles.PlusButton] = style;

                hot = style.Clone();
                pressed = style.Clone();
                style.Disabled = style.Clone();

                style.BackImage = theme._sliderButtonNextNormal;
                style.Disabled.BackImage = theme._sliderButtonNextDisabled;
                hot.BackImage = theme._sliderButtonNextHot;
                pressed.BackImage = theme._sliderButtonNextPressed;

                style.Hot = hot;
                style.Pressed = pressed;

                //	HorizontalBar
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Center;
                style.Padding = ZoomThick(2, 3, 2, 2);
                this[TrackBarStyles.HorizontalBar] = style;

                //	HorizontalDockPanel
                style = new Style();
                style.VerticalAlignment = Alignment.Stretch;
                this[TrackBarStyles.HorizontalDockPanel] = style;

                //	HorizontalSlider
                style = new Style();
                style.BackImage = theme._sliderHTrack;
                // The horizontal track uses StretchX and the vertical one further down uses
                // StretchY.
                style.BackImageScaling = ImageScaling.StretchX;
                style.VerticalAlignment = Alignment.Center;
                style.HorizontalAlignment = Alignment.Left;
                this[TrackBarStyles.HorizontalSlider] = style;

                //	HorizontalThumb
                style = new Style();
                style.BackImageAlignment = ImageAlignment.Center;
                style.BackImageScaling = ImageScaling.Size;
                this[TrackBarStyles.HorizontalThumb] = style;

                // Thumbs have hot and pressed states but no disabled one.
                hot = style.Clone();
                pressed = style.Clone();

                style.BackImage = theme._sliderHThumbBottomRightNormal;
                hot.BackImage = theme._sliderHThumbBottomRightHot;
                pressed.BackImage = theme._sliderHThumbBottomRightPressed;

                style.Hot = hot;
                style.Pressed = pressed;

                //	VerticalBar
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Stretch;
                // VerticalBar padding mirrors HorizontalBar, with the 3 moved from top to left.
                style.Padding = ZoomThick(3, 2, 2, 2);
                this[TrackBarStyles.VerticalBar] = style;

                //	VerticalDockPanel
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                this[TrackBarStyles.VerticalDockPanel] = style;

                //	VerticalSlider
                style = new Style();
                style.BackImage = theme._sliderVTrack;
                style.BackImageScaling = ImageScaling.StretchY;
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Top;
                this[TrackBarStyles.VerticalSlider] = style;

                //	VerticalThumb
                style = new Style();
                style.BackImageAlignment = ImageAlignment.Center;
                style.BackImageScaling = ImageScaling.Size;
                this[TrackBarStyles.VerticalThumb] = style;

                hot = style.Clone();
                pressed = style.Clone();

                style.BackImage = theme._sliderVThumbBottomRightNormal;
                hot.BackImage = theme._sliderVThumbBottomRightHot;
                pressed.BackImage = theme._sliderVThumbBottomRightPressed;

                style.Hot = hot;
                style.Pressed = pressed;

                #endregion 
            }
        }

        #endregion
    }
}
