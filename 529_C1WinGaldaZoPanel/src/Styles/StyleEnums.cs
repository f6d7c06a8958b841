using System;

namespace C1.Win.GaldaZoPanel
{
    // The input panel's element states, style keys and option enums, written from their callers (the panel's
    // elements, themes and components name them; no part declares them for this assembly). The style engine
    // they belong to is the one the ribbon library uses inside its own assembly, with the panel's members.

    /// <summary>The theme image frames of the text and combo box areas, in the order of the frames (ThemeImages cuts a strip into one frame a member).</summary>
    internal enum TextAreaState
    {
        Normal,
        Active,
        Disabled
    }

    /// <summary>The frames of the calendar's month and year arrows, in the order of the frames (ThemeImages cuts a strip into one frame a member).</summary>
    internal enum MonthYearButtonState
    {
        Prev,
        PrevHot,
        Next,
        NextHot
    }

    /// <summary>The frames of the scroll bar arrows (up or left, down or right), in the order of the frames (ThemeImages cuts a strip into one frame a member).</summary>
    internal enum ScrollBarArrowState
    {
        UpLeftNormal,
        UpLeftDisabled,
        DownRightNormal,
        DownRightDisabled
    }

    /// <summary>The frames of the scroll bar buttons, in the order of the frames (ThemeImages cuts a strip into one frame a member).</summary>
    internal enum ScrollBarButtonState
    {
        Normal,
        Hot,
        ScrollBarHot,
        Pressed,
        Disabled
    }

    /// <summary>The frames of the scroll bar gripper, in the order of the frames (ThemeImages cuts a strip into one frame a member).</summary>
    internal enum ScrollBarGripperState
    {
        Normal
    }

    /// <summary>The frames of the scroll bar thumb, in the order of the frames (ThemeImages cuts a strip into one frame a member).</summary>
    internal enum ScrollBarThumbState
    {
        Normal,
        Hot,
        ScrollBarHot,
        Pressed,
        Disabled
    }

    /// <summary>The frames of the scroll bar track, in the order of the frames (ThemeImages cuts a strip into one frame a member).</summary>
    internal enum ScrollBarTrackState
    {
        Normal,
        Pressed
    }

    /// <summary>The frames of the track bar thumb, in the order of the frames (ThemeImages cuts a strip into one frame a member).</summary>
    internal enum SliderThumbState
    {
        BottomRightNormal,
        BottomRightHot,
        BottomRightPressed
    }

    /// <summary>The frames of the combo box drop-down button, in the order of the frames (ThemeImages cuts a strip into one frame a member).</summary>
    internal enum ComboBoxDropDownState
    {
        Normal,
        Hot,
        EditorHot,
        Pressed,
        Disabled
    }

    /// <summary>The frames of the date picker's drop-down arrow, in the order of the frames (ThemeImages cuts a strip into one frame a member).</summary>
    internal enum DatePickerDropDownArrowState
    {
        Normal,
        HotPressed,
        Disabled
    }

    /// <summary>The frames of a calendar day cell, in the order of the frames (ThemeImages cuts a strip into one frame a member).</summary>
    internal enum DayCellState
    {
        Focused,
        Hot,
        HotSelected,
        Selected,
        Today
    }

    /// <summary>The frames of the drop-down grip panel, in the order of the frames (ThemeImages cuts a strip into one frame a member).</summary>
    internal enum GripPanelStyle
    {
        Bottom,
        Top
    }

    /// <summary>The frames of the progress bar's progress, in the order of the frames (ThemeImages cuts a strip into one frame a member).</summary>
    internal enum ProgressBarProgressState
    {
        Normal,
        Disabled
    }

    /// <summary>The frames of the track bar's minus and plus buttons, in the order of the frames (ThemeImages cuts a strip into one frame a member).</summary>
    internal enum SliderButtonState
    {
        PrevNormal,
        PrevHot,
        PrevPressed,
        PrevDisabled,
        NextNormal,
        NextHot,
        NextPressed,
        NextDisabled
    }

    /// <summary>The frames of the spin arrows, in the order of the frames (ThemeImages cuts a strip into one frame a member).</summary>
    internal enum SpinUpDownArrowState
    {
        UpNormal,
        UpHot,
        UpDisabled,
        DownNormal,
        DownHot,
        DownDisabled
    }

    /// <summary>The frames of the spin buttons, in the order of the frames (ThemeImages cuts a strip into one frame a member).</summary>
    internal enum SpinUpDownButtonState
    {
        UpHot,
        UpEditorHot,
        UpPressed,
        DownHot,
        DownEditorHot,
        DownPressed
    }

    /// <summary>The frames of a split button's button part, in the order of the frames (ThemeImages cuts a strip into one frame a member).</summary>
    internal enum SplitButtonState
    {
        Hot,
        LightHot,
        Pressed
    }

    /// <summary>The frames of a split button's drop-down part, in the order of the frames (ThemeImages cuts a strip into one frame a member).</summary>
    internal enum SplitDropDownState
    {
        Hot,
        Pressed
    }

    /// <summary>The frames of a split button's outer border, in the order of the frames (ThemeImages cuts a strip into one frame a member).</summary>
    internal enum SplitOuterState
    {
        Normal,
        LightHot,
        HotMenu,
        Disabled
    }

    /// <summary>The frames of the menu's scroll arrows, in the order of the frames (ThemeImages cuts a strip into one frame a member).</summary>
    internal enum StackScrollArrowState
    {
        NearNormal,
        FarNormal
    }

    /// <summary>The frames of the menu's scroll buttons, in the order of the frames (ThemeImages cuts a strip into one frame a member).</summary>
    internal enum StackScrollButtonState
    {
        Normal,
        Hot
    }

    /// <summary>The frames of the navigator's buttons by position in the row, in the order of the frames (ThemeImages cuts a strip into one frame a member).</summary>
    internal enum ToolBarButtonState
    {
        SingleNormal,
        SingleHot,
        SinglePressed,
        SingleDisabled,
        FirstNormal,
        FirstHot,
        FirstPressed,
        FirstDisabled,
        MiddleNormal,
        MiddleHot,
        MiddlePressed,
        MiddleDisabled,
        LastNormal,
        LastHot,
        LastPressed,
        LastDisabled
    }

    /// <summary>The frames of the group header's collapse button, in the order of the frames (ThemeImages cuts a strip into one frame a member).</summary>
    internal enum GroupCollapsedState
    {
        Minus,
        Plus
    }

    /// <summary>XCoreStyles: the names of the custom style set's styles (XStyleSet); a style is named by its key, and
    /// the elements' UpdateStyle switch on the name.</summary>
    internal static class XCoreStyles
    {
        internal const string BoxElement = "BoxElement";
        internal const string BoxText = "BoxText";
        internal const string ButtonImage = "ButtonImage";
        internal const string ButtonImageRtl = "ButtonImageRtl";
        internal const string DropDownArrow = "DropDownArrow";
        internal const string HeaderText = "HeaderText";
        internal const string ImageCell = "ImageCell";
        internal const string ImageElement = "ImageElement";
        internal const string ImageElementFlip = "ImageElementFlip";
        internal const string MenuHeaderText = "MenuHeaderText";
        internal const string MenuText = "MenuText";
        internal const string MiddleAlignedContents = "MiddleAlignedContents";
        internal const string NormalText = "NormalText";
        internal const string OuterText = "OuterText";
        internal const string SpreadContents = "SpreadContents";
        internal const string TextCell = "TextCell";
        internal const string TopAlignedContents = "TopAlignedContents";
    }

    /// <summary>XElementStyles: the names of the custom style set's styles (XStyleSet); a style is named by its key, and
    /// the elements' UpdateStyle switch on the name.</summary>
    internal static class XElementStyles
    {
        internal const string ButtonInner = "ButtonInner";
        internal const string CheckImage = "CheckImage";
        internal const string CheckRadio = "CheckRadio";
        internal const string CheckRadioLeft = "CheckRadioLeft";
        internal const string CheckRadioRight = "CheckRadioRight";
        internal const string CheckRadioTop = "CheckRadioTop";
        internal const string CollapsingCell = "CollapsingCell";
        internal const string CollapsingGlyph = "CollapsingGlyph";
        internal const string ComboDropDown = "ComboDropDown";
        internal const string ComboTextBox = "ComboTextBox";
        internal const string DatePickerDropDown = "DatePickerDropDown";
        internal const string GroupHeaderInner = "GroupHeaderInner";
        internal const string GroupHeaderOuter = "GroupHeaderOuter";
        internal const string HeaderTextCell = "HeaderTextCell";
        internal const string ImageElement = "ImageElement";
        internal const string InnerPanel = "InnerPanel";
        internal const string InputImage = "InputImage";
        internal const string InputPanel = "InputPanel";
        internal const string InputSeparator = "InputSeparator";
        internal const string MenuDockPanel = "MenuDockPanel";
        internal const string MenuDropDownCell = "MenuDropDownCell";
        internal const string MenuImageCell = "MenuImageCell";
        internal const string MenuTextCell = "MenuTextCell";
        internal const string NavigatorButton = "NavigatorButton";
        internal const string OptionElement = "OptionElement";
        internal const string OptionText = "OptionText";
        internal const string ProgressBarInner = "ProgressBarInner";
        internal const string ProgressBarOuter = "ProgressBarOuter";
        internal const string ProgressBarProgress = "ProgressBarProgress";
        internal const string RadioButtonImage = "RadioButtonImage";
        internal const string RadioInnerImage = "RadioInnerImage";
        internal const string SpinDownArrow = "SpinDownArrow";
        internal const string SpinDownButton = "SpinDownButton";
        internal const string SpinPanel = "SpinPanel";
        internal const string SpinUpArrow = "SpinUpArrow";
        internal const string SpinUpButton = "SpinUpButton";
        internal const string SplitButton = "SplitButton";
        internal const string SplitDropDown = "SplitDropDown";
        internal const string SplitOuter = "SplitOuter";
        internal const string TextBoxElement = "TextBoxElement";
        internal const string TrackBarButton = "TrackBarButton";
        internal const string TrackBarDockHorizontal = "TrackBarDockHorizontal";
        internal const string TrackBarDockVertical = "TrackBarDockVertical";
        internal const string TrackBarHorizontal = "TrackBarHorizontal";
        internal const string TrackBarSliderHorizontal = "TrackBarSliderHorizontal";
        internal const string TrackBarSliderVertical = "TrackBarSliderVertical";
        internal const string TrackBarThumb = "TrackBarThumb";
        internal const string TrackBarVertical = "TrackBarVertical";
        internal const string UpDownElement = "UpDownElement";
        internal const string UpDownTextBox = "UpDownTextBox";
    }

    /// <summary>XDropDownStyles: the names of the custom style set's styles (XStyleSet); a style is named by its key, and
    /// the elements' UpdateStyle switch on the name.</summary>
    internal static class XDropDownStyles
    {
        internal const string ComboGripHandle = "ComboGripHandle";
        internal const string ComboGripPanel = "ComboGripPanel";
        internal const string ComboGripTopPanel = "ComboGripTopPanel";
        internal const string HScrollArrow = "HScrollArrow";
        internal const string HScrollBar = "HScrollBar";
        internal const string HScrollBarButton = "HScrollBarButton";
        internal const string HScrollBarPage = "HScrollBarPage";
        internal const string HScrollBarThumb = "HScrollBarThumb";
        internal const string Panel = "Panel";
        internal const string VScrollArrow = "VScrollArrow";
        internal const string VScrollBar = "VScrollBar";
        internal const string VScrollBarButton = "VScrollBarButton";
        internal const string VScrollBarPage = "VScrollBarPage";
        internal const string VScrollBarThumb = "VScrollBarThumb";
    }

    /// <summary>XCalendarStyles: the names of the custom style set's styles (XStyleSet); a style is named by its key, and
    /// the elements' UpdateStyle switch on the name.</summary>
    internal static class XCalendarStyles
    {
        internal const string BottomCell = "BottomCell";
        internal const string Day = "Day";
        internal const string DayCell = "DayCell";
        internal const string DayCellFocused = "DayCellFocused";
        internal const string DayHeader = "DayHeader";
        internal const string DayToday = "DayToday";
        internal const string DayTrail = "DayTrail";
        internal const string Header = "Header";
        internal const string HeaderText = "HeaderText";
        internal const string NextButton = "NextButton";
        internal const string PaneGrid = "PaneGrid";
        internal const string PrevButton = "PrevButton";
        internal const string PrevNextArrow = "PrevNextArrow";
        internal const string TodayDemo = "TodayDemo";
        internal const string TodayDemoText = "TodayDemoText";
    }

    /// <summary>XMenuStyles: the names of the custom style set's styles (XStyleSet); a style is named by its key, and
    /// the elements' UpdateStyle switch on the name.</summary>
    internal static class XMenuStyles
    {
        internal const string GroupHeader = "GroupHeader";
        internal const string GroupHeaderInner = "GroupHeaderInner";
        internal const string GroupHeaderOuter = "GroupHeaderOuter";
        internal const string HeaderTextCell = "HeaderTextCell";
        internal const string ItemSeparator = "ItemSeparator";
        internal const string MenuImageCell = "MenuImageCell";
        internal const string MenuItem = "MenuItem";
        internal const string MenuLabelCell = "MenuLabelCell";
        internal const string MenuSplit = "MenuSplit";
        internal const string MenuSplitButton = "MenuSplitButton";
        internal const string MenuSplitDropDown = "MenuSplitDropDown";
        internal const string MenuToggleImageCell = "MenuToggleImageCell";
        internal const string ScrollableStack = "ScrollableStack";
        internal const string StackScrollArrowVNext = "StackScrollArrowVNext";
        internal const string StackScrollArrowVPrev = "StackScrollArrowVPrev";
        internal const string StackScrollButton = "StackScrollButton";
        internal const string SubmenuArrowCell = "SubmenuArrowCell";
        internal const string SubmenuArrowElement = "SubmenuArrowElement";
    }

    /// <summary>GroupStyles: the keys of the style set's style tables (XStyleSet), one style a member.</summary>
    internal enum GroupStyles
    {
        CollapseCell,
        CollapseElement,
        GroupHeader,
        ImageCell,
        ImageCellCollapsible,
        MenuGroupHeader,
        TextCell
    }

    /// <summary>CalendarStyles: the keys of the style set's style tables (XStyleSet), one style a member.</summary>
    internal enum CalendarStyles
    {
        BottomCell,
        Day,
        DayCell,
        DayCellFocused,
        DayCellSelected,
        DayHeader,
        DayToday,
        DayTrail,
        Header,
        MonthCaption,
        NextMonth,
        NextYear,
        PaneGrid,
        PrevMonth,
        PrevYear,
        TodayDemo
    }

    /// <summary>TrackBarStyles: the keys of the style set's style tables (XStyleSet), one style a member.</summary>
    internal enum TrackBarStyles
    {
        HorizontalBar,
        HorizontalDockPanel,
        HorizontalSlider,
        HorizontalThumb,
        MinusButton,
        PlusButton,
        VerticalBar,
        VerticalDockPanel,
        VerticalSlider,
        VerticalThumb
    }

    /// <summary>ComboBoxStyles: the keys of the style set's style tables (XStyleSet), one style a member.</summary>
    internal enum ComboBoxStyles
    {
        DockPanel,
        DropDownArrow,
        DropDownCell,
        DropDownEditable,
        DropDownNotEditable,
        GripHandle,
        GripPanel,
        GripTopPanel,
        OptionElement,
        OptionOuter,
        OptionText,
        OptionTextCell,
        Pane,
        TextArea,
        TextCell
    }

    /// <summary>NavigatorStyles: the keys of the style set's style tables (XStyleSet), one style a member.</summary>
    internal enum NavigatorStyles
    {
        Button,
        ButtonCenter,
        ButtonLeft,
        ButtonRight,
        CenterPanel,
        Navigator
    }

    /// <summary>ScrollBarStyles: the keys of the style set's style tables (XStyleSet), one style a member.</summary>
    internal enum ScrollBarStyles
    {
        ArrowDown,
        ArrowLeft,
        ArrowRight,
        ArrowUp,
        HScrollButton,
        HScrollPage,
        HScrollThumb,
        VScrollButton,
        VScrollPage,
        VScrollThumb
    }

    /// <summary>StyleConst: the slots of the input style's sets (InputStyle); slot 0 (None) is never set.</summary>
    internal enum StyleConst
    {
        None,
        CheckBoxSize,
        GripPanelHeight,
        MenuSeparatorLeftPadding,
        NavigatorSeparatorWidth,
        ProgressBarPadding,
        RadioBoxSize,
        RadioMarkSize,
        StackScrollButtonHeight,
        TooltipGradient,
        TrackBarThumbHeight,
        TrackBarThumbWidth,
        TrackBarTickHeight,
        TrackBarTickWidth
    }

    /// <summary>StyleFlag: the slots of the input style's sets (InputStyle); slot 0 (None) is never set.</summary>
    internal enum StyleFlag
    {
        None,
        HeaderTextFontPadding,
        MenuHeaderFontPadding,
        TextFontPadding,
        TooltipBorder,
        TooltipRoundedCorners,
        TooltipShadow,
        TooltipUseFading
    }

    /// <summary>StyleFont: the slots of the input style's sets (InputStyle); slot 0 (None) is never set.</summary>
    internal enum StyleFont
    {
        None,
        HeaderText,
        MenuHeader,
        Text,
        Tooltip
    }

    /// <summary>StyleGlyph: the slots of the input style's sets (InputStyle); slot 0 (None) is never set.</summary>
    internal enum StyleGlyph
    {
        None,
        ArrowDown,
        ArrowLeft,
        ArrowRight,
        ArrowUp,
        CalendarDropDown,
        CheckMark,
        CollapseGroup,
        DateDropDown,
        ExpandGroup,
        IndeterminateMark,
        MenuCheckMark,
        MinusButton,
        NextMonthArrow,
        NextYearArrow,
        PlusButton,
        PopupResizeGripper,
        PrevMonthArrow,
        PrevYearArrow,
        ScrollArrowDown,
        ScrollArrowUp,
        SmallArrowDown,
        SmallArrowUp,
        SubmenuArrow
    }

    /// <summary>StyleBrush: the slots of the input style's sets (InputStyle); slot 0 (None) is never set.</summary>
    internal enum StyleBrush
    {
        None,
        Button,
        ButtonDisabled,
        ButtonHot,
        ButtonPressed,
        ButtonToggled,
        CalendarHeader,
        CalendarHotDay,
        CalendarPressedDay,
        CalendarToggledDay,
        CheckBox,
        CheckBoxDisabled,
        GroupHeader,
        HeaderBackground,
        HotGroupHeader,
        MenuCheckBox,
        MenuHeader,
        MenuHeaderBackground,
        MenuHot,
        MenuPressed,
        Panel,
        ProgressBar,
        ProgressBarDisabled,
        ScrollBarButton,
        ScrollBarButtonDisabled,
        ScrollBarButtonHot,
        ScrollBarButtonPressed,
        ScrollBarThumb,
        ScrollBarThumbHot,
        ScrollBarThumbPressed,
        ScrollBarTrack
    }

    /// <summary>StyleColor: the slots of the input style's sets (InputStyle); slot 0 (None) is never set.</summary>
    internal enum StyleColor
    {
        None,
        BoxBackground,
        BoxBorder,
        BoxBorderOnFocus,
        BoxDisabledBackground,
        BoxDisabledBorder,
        BoxDisabledText,
        BoxHotBorder,
        BoxHoverBorder,
        BoxText,
        ButtonBorder,
        ButtonBoxBorder,
        ButtonBoxHotBorder,
        ButtonDisabledBorder,
        ButtonDisabledText,
        ButtonHotBorder,
        ButtonHotText,
        ButtonPressedBorder,
        ButtonPressedText,
        ButtonText,
        ButtonToggledBorder,
        ButtonToggledDisabledBorder,
        ButtonToggledText,
        CalendarArrowGlyph,
        CalendarArrowGlyphHot,
        CalendarArrowGlyphPressed,
        CalendarHeaderText,
        CalendarHotToggledBorder,
        CalendarText,
        CalendarTextInactive,
        CheckMark,
        CheckMarkDisabled,
        CheckMarkHot,
        CheckMarkPressed,
        Dark,
        DayTodayBorder,
        Disabled,
        DisabledDropDownArrow,
        DisabledDropdownArrow,
        DisabledSubmenuArrow,
        DisabledText,
        DisabledTransparent,
        DropDownArrow,
        DropDownArrowDisabled,
        DropDownArrowHot,
        DropDownArrowPressed,
        DropDownBackground,
        DropDownBorder,
        DropdownArrow,
        EnabledTransparent,
        GlyphGroupBar,
        GlyphGroupBarDisabled,
        HeaderDisabledText,
        HeaderGlyph,
        HeaderGlyphDisabled,
        HeaderText,
        Hot,
        HotDropDownArrow,
        HotDropdownArrow,
        HotSubmenuArrow,
        HotTransparent,
        ItemSeparator,
        MenuCheckBoxBorder,
        MenuCheckMark,
        MenuDisabledText,
        MenuFore,
        MenuHeaderText,
        MenuHotText,
        MenuPressedText,
        MenuResizeGripper,
        MenuSelFore,
        MenuSeparator,
        MenuText,
        Normal,
        Pressed,
        PressedDropDownArrow,
        PressedDropdownArrow,
        PressedSubmenuArrow,
        PressedTransparent,
        Primary,
        ProgressBarBorder,
        ProgressBarDisabledBorder,
        ScrollBarArrow,
        ScrollBarArrowDisabled,
        ScrollBarButtonBorder,
        ScrollBarButtonDisabledBorder,
        ScrollBarButtonHotBorder,
        ScrollBarButtonPressedBorder,
        ScrollBarThumbBorder,
        ScrollBarThumbHotBorder,
        ScrollBarThumbPressedBorder,
        SpinButtonArrow,
        SpinButtonArrowDisabled,
        SpinButtonArrowHot,
        SpinButtonArrowPressed,
        SpinPanelButton,
        SpinPanelButtonDisabled,
        SpinPanelButtonHot,
        SpinPanelButtonPressed,
        StackScrollArrow,
        StackScrollHotArrow,
        SubmenuArrow,
        Text,
        TooltipBackground,
        TooltipBorder,
        TooltipText,
        TrackBarGlyph,
        TrackBarGlyphDisabled,
        TrackBarGlyphHot,
        TrackBarGlyphPressed,
        TrackBarSlider,
        TrackBarSliderDisabled,
        TrackBarSliderTick,
        TrackBarSliderTickDisabled
    }

    /// <summary>Which properties LoadProperties/SaveProperties of a component skip, and the component kinds that
    /// read more than the common ones.</summary>
    [Flags]
    internal enum ElementKeys
    {
        None = 0,
        SkipText = 0x1,
        SkipDisableOnNoData = 0x2,
        SkipFont = 0x4,
        SkipTabStop = 0x8,
        SkipBreak = 0x10,
        SkipHeight = 0x20,
        SkipWidth = 0x40,
        KeepSize = 0x80,
        SkipPadding = 0x100,
        SkipName = 0x200,
        Button = 0x400,
        DatePicker = 0x800,
        AllProperties = None
    }

    /// <summary>
    /// Where the caret goes, or what is selected, when a text box gets the focus.
    /// </summary>
    public enum InitialSelection
    {
        /// <summary>The whole text is selected.</summary>
        SelectAll,
        /// <summary>The selection set by SelectionStart and SelectionLength is kept.</summary>
        SelectionStart,
        /// <summary>The caret goes before the first character.</summary>
        CaretAtStart,
        /// <summary>The caret goes after the last character.</summary>
        CaretAtEnd
    }

    /// <summary>Why the date and time editors' parsed value changed.</summary>
    internal enum ParseChangeReason
    {
        None,
        Input,
        Change,
        Focus
    }

    /// <summary>Why a text box element's text is written again.</summary>
    internal enum TextUpdateReason
    {
        Input,
        ValueChange,
        Refresh
    }

    /// <summary>What a key did in a date or time field.</summary>
    internal enum DateTimeKeyResult
    {
        NotHandled,
        LeaveSection,
        EditCompleted
    }

    /// <summary>How far a date or time change has gone through the editor's update steps.</summary>
    internal enum DateTimePipeStage
    {
        None,
        Selection,
        ValueChange
    }

    /// <summary>The palette's base colour (a theme's "GaldaZoPanel\Palette\ThemeColor").</summary>
    internal enum ThemeColor
    {
        Blue
    }

    /// <summary>The palette's lightness (a theme's "GaldaZoPanel\Palette\ThemeLightness").</summary>
    internal enum ThemeLightness
    {
        LightGray
    }

    /// <summary>The tooltip background gradient a theme gives (StyleConst.TooltipGradient).</summary>
    internal enum ToolTipGradient
    {
        None,
        Silver,
        Blue,
        Vista
    }
}
