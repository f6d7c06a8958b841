/*
 * Supplies per-theme images for the panel's drawn elements, loading each PNG once per visual style
 * and cutting it into per-state frames where an element has several states. A static constructor
 * records the names of the PanelItem members and the number of members in each state enum.
 * GetInstance returns one lazily created instance per VisualStyle. Each public getter resolves its
 * PanelItem to a resource key through GetPanelItem and GetImageByKey, which cache the loaded
 * sheet. Stateful getters then pass that sheet, the state index and the recorded state count to
 * InputUtil.ExtractImageH or ExtractImageV.
 */
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// Instances are created only through GetInstance, because the constructor is private, so every
    /// caller that asks for the same style shares one image dictionary.
    /// </summary>
    internal class ThemeImages
    {
        /// <summary>
        /// One slot per VisualStyle name, filled on first request by GetInstance; a null slot means
        /// that style has not been asked for yet.
        /// </summary>
        private static ThemeImages[] _cache;
        /// <summary>
        /// Member names of PanelItem, in declaration order, so that a cast PanelItem value indexes
        /// straight to the string used as its resource key.
        /// </summary>
        private static string[] _panelItemNames;
        /// <summary>
        /// Each count below is the number of names in the matching state or style enum and is
        /// passed as the total frame count when a state image is cut from its sheet; an enum that
        /// declares two names for one value would still count both.
        /// </summary>
        private static int _checkBoxStateCount;
        private static int _comboBoxDropDownStateCount;
        private static int _datePickerDropDownArrowStateCount;
        private static int _dayCellStateCount;
        private static int _dropDownArrowStateCount;
        private static int _gripPanelStyleCount;
        private static int _groupCollapsedStateCount;
        private static int _imageSellaRexCount;
        private static int _monthYearButtonStateCount;
        private static int _progressBarProgressStateCount;
        private static int _radioButtonStateCount;
        private static int _scrollBarArrowStateCount;
        private static int _scrollBarButtonStateCount;
        private static int _scrollBarGripperStateCount;
        private static int _scrollBarThumbStateCount;
        private static int _scrollBarTrackStateCount;
        private static int _sliderButtonStateCount;
        private static int _sliderThumbStateCount;
        private static int _spinUpDownArrowStateCount;
        private static int _spinUpDownButtonStateCount;
        private static int _splitButtonStateCount;
        private static int _splitDropDownStateCount;
        private static int _splitOuterStateCount;
        private static int _stackScrollArrowStateCount;
        private static int _stackScrollButtonStateCount;
        private static int _subMenuArrowStateCount;
        private static int _textAreaStateCount;
        private static int _toggleButtonStateCount;
        private static int _toolBarButtonStateCount;

        /// <summary>
        /// Loaded sheets for this style, keyed by PanelItem name without the theme prefix; entries
        /// are added and never removed, so each sheet is loaded at most once per instance.
        /// </summary>
        private Dictionary<string, Image> _images;
        private VisualStyle _style;
        /// <summary>
        /// Style name plus a trailing dot, prepended to every key to build the resource name, so
        /// the same item name resolves to a different file for each style.
        /// </summary>
        private string _themePrefix;

        /// <summary>
        /// The member names of this enum are the resource keys themselves, read through
        /// Enum.GetNames, so renaming a member changes which embedded PNG is loaded. Its order also
        /// has to match _panelItemNames, which is filled from the same enum.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
        [SmartAssembly.Attributes.DoNotObfuscateType]
        private enum PanelItem
        {
            CalendarHeader,
            CheckBox,
            ComboBoxDropDown,
            ComboBoxItemSelection,
            ComboBoxPopupBackground,
            ComboBoxTextArea,
            DatePickerDropDownArrow,
            DayCell,
            DropDownArrow,
            GroupCollapsed,
            GroupHeader,
            ImageCell,
            MenuGroupHeader,
            MenuPopupBackground,
            MenuSeparator,
            MonthButton,
            PopupGripPanel,
            PopupResizeGripper,
            ProgressBar,
            ProgressBarProgress,
            RadioButton,
            ScrollBarHArrow,
            ScrollBarHButton,
            ScrollBarHGripper,
            ScrollBarHThumb,
            ScrollBarHTrack,
            ScrollBarVArrow,
            ScrollBarVButton,
            ScrollBarVGripper,
            ScrollBarVThumb,
            ScrollBarVTrack,
            SliderButton,
            SliderHThumb,
            SliderHTick,
            SliderHTrack,
            SliderVThumb,
            SliderVTick,
            SliderVTrack,
            SpinUpDownArrow,
            SpinUpDownButton,
            SplitButton,
            SplitDropDown,
            SplitOuter,
            StackScrollArrowV,
            StackScrollButton,
            SubMenuArrow,
            TextBoxTextArea,
            ToggleButton,
            ToolBarButton,
            YearButton,
        }

        /// <summary>
        /// Runs once, before the first use of the type, so every count and the name table are ready
        /// before any getter can run.
        /// </summary>
        static ThemeImages()
        {
            // The array length is the number of VisualStyle names. Indexing by the cast style
            // value therefore works for styles whose numeric values fall between zero and that
            // count minus one.
            _cache = new ThemeImages[System.Enum.GetNames(typeof(VisualStyle)).Length];

            // Enum.GetNames returns names ordered by their underlying values. With the default
            // values zero, one, two and so on, index i is the name of the member whose value is i,
            // which GetPanelItem relies on.
            _panelItemNames = System.Enum.GetNames(typeof(PanelItem));

            // CheckBoxState and RadioButtonState come from System.Windows.Forms.VisualStyles, not
            // from this namespace, so the check box and radio button sheets must hold as many
            // frames as those framework enums have names.
            _checkBoxStateCount = System.Enum.GetNames(typeof(System.Windows.Forms.VisualStyles.CheckBoxState)).Length;
            _comboBoxDropDownStateCount = System.Enum.GetNames(typeof(ComboBoxDropDownState)).Length;
            _datePickerDropDownArrowStateCount = System.Enum.GetNames(typeof(DatePickerDropDownArrowState)).Length;
            _dayCellStateCount = System.Enum.GetNames(typeof(DayCellState)).Length;
            _dropDownArrowStateCount = System.Enum.GetNames(typeof(DropDownArrowState)).Length;
            _gripPanelStyleCount = System.Enum.GetNames(typeof(GripPanelStyle)).Length;
            _groupCollapsedStateCount = System.Enum.GetNames(typeof(GroupCollapsedState)).Length;
            // ImageSellaRex is counted the same way as the state enums; GetImageCell uses it as
            // the frame count for the ImageCell sheet.
            _imageSellaRexCount = System.Enum.GetNames(typeof(ImageSellaRex)).Length;
            _monthYearButtonStateCount = System.Enum.GetNames(typeof(MonthYearButtonState)).Length;
            _progressBarProgressStateCount = System.Enum.GetNames(typeof(ProgressBarProgressState)).Length;
            _radioButtonStateCount = System.Enum.GetNames(typeof(System.Windows.Forms.VisualStyles.RadioButtonState)).Length;
            _scrollBarArrowStateCount = System.Enum.GetNames(typeof(ScrollBarArrowState)).Length;
            _scrollBarButtonStateCount = System.Enum.GetNames(typeof(ScrollBarButtonState)).Length;
            _scrollBarGripperStateCount = System.Enum.GetNames(typeof(ScrollBarGripperState)).Length;
            _scrollBarThumbStateCount = System.Enum.GetNames(typeof(ScrollBarThumbState)).Length;
            _scrollBarTrackStateCount = System.Enum.GetNames(typeof(ScrollBarTrackState)).Length;
            _sliderButtonStateCount = System.Enum.GetNames(typeof(SliderButtonState)).Length;
            _sliderThumbStateCount = System.Enum.GetNames(typeof(SliderThumbState)).Length;
            _spinUpDownArrowStateCount = System.Enum.GetNames(typeof(SpinUpDownArrowState)).Length;
            _spinUpDownButtonStateCount = System.Enum.GetNames(typeof(SpinUpDownButtonState)).Length;
            _splitButtonStateCount = System.Enum.GetNames(typeof(SplitButtonState)).Length;
            _splitDropDownStateCount = System.Enum.GetNames(typeof(SplitDropDownState)).Length;
            _splitOuterStateCount = System.Enum.GetNames(typeof(SplitOuterState)).Length;
            _stackScrollArrowStateCount = System.Enum.GetNames(typeof(StackScrollArrowState)).Length;
            _stackScrollButtonStateCount = System.Enum.GetNames(typeof(StackScrollButtonState)).Length;
            _subMenuArrowStateCount = System.Enum.GetNames(typeof(SubMenuArrowState)).Length;
            _textAreaStateCount = System.Enum.GetNames(typeof(TextAreaState)).Length;
            _toggleButtonStateCount = System.Enum.GetNames(typeof(ToggleButtonState)).Length;
            _toolBarButtonStateCount = System.Enum.GetNames(typeof(ToolBarButtonState)).Length;
        }

        /// <summary>
        /// Lazily builds the instance for a style and caches it in _cache. A second call with the
        /// same style returns that cached object and its already loaded images.
        /// </summary>
        internal static ThemeImages GetInstance(VisualStyle visualStyle)
        {
            // The cast value is used directly as the array index, with no lookup by name.
            ThemeImages instance = _cache[(int)visualStyle];
            if (instance == null)
            {
                instance = new ThemeImages(visualStyle);
                _cache[(int)visualStyle] = instance;
            }
            return instance;
        }

        /// <summary>
        /// Only sets up the prefix and an empty dictionary; no image is loaded until a getter first
        /// asks for one.
        /// </summary>
        private ThemeImages(VisualStyle style)
        {
            _style = style;
            // The prefix is the style's enum name plus a dot, so for a style named S every
            // resource name takes the form S.Item.png.
            _themePrefix = style.ToString() + ".";
            _images = new Dictionary<string, Image>();
        }

        /// <summary>
        /// Returns the whole, uncut sheet for a key and loads it from the embedded resources only
        /// on the first request for that key.
        /// </summary>
        private Image GetImageByKey(string imageKey)
        {
            Image image = null;
            // TryGetValue both tests for the key and returns any cached image, so an image already
            // present is not loaded again.
            if (!_images.TryGetValue(imageKey, out image))
            {
                // Builds the full resource name as prefix, key and ".png"; for the CheckBox key
                // under a style named S this is "S.CheckBox.png".
                image = InputUtil.GetImageFromResource(_themePrefix + imageKey + ".png");
                // Whatever the loader returned is stored under the key, so later calls for the
                // same key return this same object.
                _images.Add(imageKey, image);
            }
            return image;
        }

        /// <summary>
        /// Turns the enum value into its name by array index and delegates to the keyed cache;
        /// every getter below goes through here.
        /// </summary>
        private Image GetPanelItem(PanelItem item)
        {
            return GetImageByKey(_panelItemNames[(int)item]);
        }

        /// <summary>
        /// Single-image items such as this one return the whole sheet with no frame extraction.
        /// </summary>
        internal Image GetCalendarHeader()
        {
            return GetPanelItem(PanelItem.CalendarHeader);
        }

        /// <summary>
        /// Takes a plain integer, not an enum, so the caller picks the frame index directly; the
        /// frame count comes from the framework's CheckBoxState enum.
        /// </summary>
        internal Image GetCheckBox(int stateIndex)
        {
            // The sheet is fetched or loaded first, then handed to ExtractImageH along with the
            // state index and the count of CheckBoxState names.
            return InputUtil.ExtractImageH(GetPanelItem(PanelItem.CheckBox), stateIndex, _checkBoxStateCount);
        }

        /// <summary>
        /// The state enum value is cast to int and used as the frame index, so the order of frames
        /// in the sheet has to match the order of that enum's values.
        /// </summary>
        internal Image GetComboBoxDropDown(ComboBoxDropDownState state)
        {
            return InputUtil.ExtractImageH(GetPanelItem(PanelItem.ComboBoxDropDown), (int)state, _comboBoxDropDownStateCount);
        }

        internal Image GetComboBoxItemSelection()
        {
            return GetPanelItem(PanelItem.ComboBoxItemSelection);
        }

        internal Image GetComboBoxPopupBackground()
        {
            return GetPanelItem(PanelItem.ComboBoxPopupBackground);
        }

        /// <summary>
        /// Shares _textAreaStateCount with GetTextBoxTextArea, so both text area sheets are cut
        /// into the same number of frames, one per TextAreaState name.
        /// </summary>
        internal Image GetComboBoxTextArea(TextAreaState state)
        {
            return InputUtil.ExtractImageH(GetPanelItem(PanelItem.ComboBoxTextArea), (int)state, _textAreaStateCount);
        }

        /// <summary>
        /// Uses ExtractImageV, not the H variant; each getter picks one of the two, and that choice
        /// has to match how its sheet is laid out.
        /// </summary>
        internal Image GetDatePickerDropDownArrow(DatePickerDropDownArrowState state)
        {
            return InputUtil.ExtractImageV(GetPanelItem(PanelItem.DatePickerDropDownArrow), (int)state, _datePickerDropDownArrowStateCount);
        }

        internal Image GetDayCell(DayCellState state)
        {
            return InputUtil.ExtractImageV(GetPanelItem(PanelItem.DayCell), (int)state, _dayCellStateCount);
        }

        internal Image GetDropDownArrow(DropDownArrowState state)
        {
            return InputUtil.ExtractImageV(GetPanelItem(PanelItem.DropDownArrow), (int)state, _dropDownArrowStateCount);
        }

        internal Image GetGroupCollapsed(GroupCollapsedState state)
        {
            return InputUtil.ExtractImageV(GetPanelItem(PanelItem.GroupCollapsed), (int)state, _groupCollapsedStateCount);
        }

        internal Image GetGroupHeader()
        {
            return GetPanelItem(PanelItem.GroupHeader);
        }

        /// <summary>
        /// The parameter is an ImageSellaRex value rather than a state, but it is handled the same
        /// way: cast to int and passed with _imageSellaRexCount as the frame count.
        /// </summary>
        internal Image GetImageCell(ImageSellaRex style)
        {
            return InputUtil.ExtractImageH(GetPanelItem(PanelItem.ImageCell), (int)style, _imageSellaRexCount);
        }

        internal Image GetMenuGroupHeader()
        {
            return GetPanelItem(PanelItem.MenuGroupHeader);
        }

        internal Image GetMenuPopupBackground()
        {
            return GetPanelItem(PanelItem.MenuPopupBackground);
        }

        internal Image GetMenuSeparator()
        {
            return GetPanelItem(PanelItem.MenuSeparator);
        }

        /// <summary>
        /// Shares MonthYearButtonState and its count with GetYearButton; only the sheet differs,
        /// MonthButton here and YearButton there.
        /// </summary>
        internal Image GetMonthButton(MonthYearButtonState state)
        {
            return InputUtil.ExtractImageH(GetPanelItem(PanelItem.MonthButton), (int)state, _monthYearButtonStateCount);
        }

        /// <summary>
        /// The frame index comes from a GripPanelStyle value, and its count is the number of
        /// GripPanelStyle names.
        /// </summary>
        internal Image GetPopupGripPanel(GripPanelStyle style)
        {
            return InputUtil.ExtractImageV(GetPanelItem(PanelItem.PopupGripPanel), (int)style, _gripPanelStyleCount);
        }

        internal Image GetPopupResizeGripper()
        {
            return GetPanelItem(PanelItem.PopupResizeGripper);
        }

        internal Image GetProgressBar()
        {
            return GetPanelItem(PanelItem.ProgressBar);
        }

        internal Image GetProgressBarProgress(ProgressBarProgressState state)
        {
            return InputUtil.ExtractImageV(GetPanelItem(PanelItem.ProgressBarProgress), (int)state, _progressBarProgressStateCount);
        }

        /// <summary>
        /// Like GetCheckBox, this takes a raw integer index, and its frame count is taken from the
        /// framework's RadioButtonState enum.
        /// </summary>
        internal Image GetRadioButton(int stateIndex)
        {
            return InputUtil.ExtractImageH(GetPanelItem(PanelItem.RadioButton), stateIndex, _radioButtonStateCount);
        }

        internal Image GetScrollBarHArrow(ScrollBarArrowState state)
        {
            return InputUtil.ExtractImageH(GetPanelItem(PanelItem.ScrollBarHArrow), (int)state, _scrollBarArrowStateCount);
        }

        internal Image GetScrollBarHButton(ScrollBarButtonState state)
        {
            return InputUtil.ExtractImageH(GetPanelItem(PanelItem.ScrollBarHButton), (int)state, _scrollBarButtonStateCount);
        }

        internal Image GetScrollBarHGripper(ScrollBarGripperState state)
        {
            return InputUtil.ExtractImageH(GetPanelItem(PanelItem.ScrollBarHGripper), (int)state, _scrollBarGripperStateCount);
        }

        /// <summary>
        /// Extracted with ExtractImageV even though the neighbouring horizontal scroll bar parts
        /// use ExtractImageH; the variant called here decides how this sheet is cut.
        /// </summary>
        internal Image GetScrollBarHThumb(ScrollBarThumbState state)
        {
            return InputUtil.ExtractImageV(GetPanelItem(PanelItem.ScrollBarHThumb), (int)state, _scrollBarThumbStateCount);
        }

        internal Image GetScrollBarHTrack(ScrollBarTrackState state)
        {
            return InputUtil.ExtractImageH(GetPanelItem(PanelItem.ScrollBarHTrack), (int)state, _scrollBarTrackStateCount);
        }
        /// <summary>
        /// Horizontal and vertical arrows share one state enum and count, but each reads its own
        /// sheet and calls a different extraction variant.
        /// </summary>
        internal Image GetScrollBarVArrow(ScrollBarArrowState state)
        {
            return InputUtil.ExtractImageV(GetPanelItem(PanelItem.ScrollBarVArrow), (int)state, _scrollBarArrowStateCount);
        }

        internal Image GetScrollBarVButton(ScrollBarButtonState state)
        {
            return InputUtil.ExtractImageH(GetPanelItem(PanelItem.ScrollBarVButton), (int)state, _scrollBarButtonStateCount);
        }

        internal Image GetScrollBarVGripper(ScrollBarGripperState state)
        {
            return InputUtil.ExtractImageH(GetPanelItem(PanelItem.ScrollBarVGripper), (int)state, _scrollBarGripperStateCount);
        }

        /// <summary>
        /// The thumb count is shared with both slider thumbs, all taken from the names of
        /// ScrollBarThumbState.
        /// </summary>
        internal Image GetScrollBarVThumb(ScrollBarThumbState state)
        {
            return InputUtil.ExtractImageH(GetPanelItem(PanelItem.ScrollBarVThumb), (int)state, _scrollBarThumbStateCount);
        }

        internal Image GetScrollBarVTrack(ScrollBarTrackState state)
        {
            return InputUtil.ExtractImageH(GetPanelItem(PanelItem.ScrollBarVTrack), (int)state, _scrollBarTrackStateCount);
        }

        internal Image GetSliderButton(SliderButtonState state)
        {
            return InputUtil.ExtractImageH(GetPanelItem(PanelItem.SliderButton), (int)state, _sliderButtonStateCount);
        }

        internal Image GetSliderHThumb(SliderThumbState state)
        {
            return InputUtil.ExtractImageH(GetPanelItem(PanelItem.SliderHThumb), (int)state, _sliderThumbStateCount);
        }

        /// <summary>
        /// Tick and track images for both slider orientations are returned whole, with no state
        /// selection.
        /// </summary>
        internal Image GetSliderHTick()
        {
            return GetPanelItem(PanelItem.SliderHTick);
        }

        internal Image GetSliderHTrack()
        {
            return GetPanelItem(PanelItem.SliderHTrack);
        }

        internal Image GetSliderVThumb(SliderThumbState state)
        {
            return InputUtil.ExtractImageV(GetPanelItem(PanelItem.SliderVThumb), (int)state, _sliderThumbStateCount);
        }

        internal Image GetSliderVTick()
        {
            return GetPanelItem(PanelItem.SliderVTick);
        }

        internal Image GetSliderVTrack()
        {
            return GetPanelItem(PanelItem.SliderVTrack);
        }

        internal Image GetSpinUpDownArrow(SpinUpDownArrowState state)
        {
            return InputUtil.ExtractImageV(GetPanelItem(PanelItem.SpinUpDownArrow), (int)state, _spinUpDownArrowStateCount);
        }

        internal Image GetSpinUpDownButton(SpinUpDownButtonState state)
        {
            return InputUtil.ExtractImageV(GetPanelItem(PanelItem.SpinUpDownButton), (int)state, _spinUpDownButtonStateCount);
        }

        internal Image GetSplitButton(SplitButtonState state)
        {
            return InputUtil.ExtractImageH(GetPanelItem(PanelItem.SplitButton), (int)state, _splitButtonStateCount);
        }

        internal Image GetSplitDropDown(SplitDropDownState state)
        {
            return InputUtil.ExtractImageH(GetPanelItem(PanelItem.SplitDropDown), (int)state, _splitDropDownStateCount);
        }

        internal Image GetSplitOuter(SplitOuterState state)
        {
            return InputUtil.ExtractImageH(GetPanelItem(PanelItem.SplitOuter), (int)state, _splitOuterStateCount);
        }

        internal Image GetStackScrollArrowV(StackScrollArrowState state)
        {
            return InputUtil.ExtractImageV(GetPanelItem(PanelItem.StackScrollArrowV), (int)state, _stackScrollArrowStateCount);
        }

        internal Image GetStackScrollButton(StackScrollButtonState state)
        {
            return InputUtil.ExtractImageH(GetPanelItem(PanelItem.StackScrollButton), (int)state, _stackScrollButtonStateCount);
        }

        internal Image GetSubMenuArrow(SubMenuArrowState state)
        {
            return InputUtil.ExtractImageH(GetPanelItem(PanelItem.SubMenuArrow), (int)state, _subMenuArrowStateCount);
        }

        /// <summary>
        /// Reads the TextBoxTextArea sheet, a different resource from ComboBoxTextArea, but cuts it
        /// with the same TextAreaState count.
        /// </summary>
        internal Image GetTextBoxTextArea(TextAreaState state)
        {
            return InputUtil.ExtractImageH(GetPanelItem(PanelItem.TextBoxTextArea), (int)state, _textAreaStateCount);
        }

        internal Image GetToggleButton(ToggleButtonState state)
        {
            return InputUtil.ExtractImageH(GetPanelItem(PanelItem.ToggleButton), (int)state, _toggleButtonStateCount);
        }

        internal Image GetToolBarButton(ToolBarButtonState state)
        {
            return InputUtil.ExtractImageH(GetPanelItem(PanelItem.ToolBarButton), (int)state, _toolBarButtonStateCount);
        }

        /// <summary>
        /// Same state handling as GetMonthButton; the YearButton sheet must hold one frame per
        /// MonthYearButtonState name, in the order of that enum's values.
        /// </summary>
        internal Image GetYearButton(MonthYearButtonState state)
        {
            return InputUtil.ExtractImageH(GetPanelItem(PanelItem.YearButton), (int)state, _monthYearButtonStateCount);
        }
    }
}
