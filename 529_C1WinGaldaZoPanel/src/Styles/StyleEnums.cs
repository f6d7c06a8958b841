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

    /// <summary>XCoreStyles: the keys of the style set's style tables (XStyleSet), one style a member.</summary>
    internal enum XCoreStyles
    {
        BoxElement,
        BoxText,
        ButtonImage,
        ButtonImageRtl,
        DropDownArrow,
        HeaderText,
        ImageCell,
        ImageElement,
        ImageElementFlip,
        MenuHeaderText,
        MenuText,
        MiddleAlignedContents,
        NormalText,
        OuterText,
        SpreadContents,
        TextCell,
        TopAlignedContents
    }

    /// <summary>XElementStyles: the keys of the style set's style tables (XStyleSet), one style a member.</summary>
    internal enum XElementStyles
    {
        ButtonInner,
        CheckImage,
        CheckRadio,
        CheckRadioLeft,
        CheckRadioRight,
        CheckRadioTop,
        CollapsingCell,
        CollapsingGlyph,
        ComboDropDown,
        ComboTextBox,
        DatePickerDropDown,
        GroupHeaderInner,
        GroupHeaderOuter,
        HeaderTextCell,
        ImageElement,
        InnerPanel,
        InputImage,
        InputPanel,
        InputSeparator,
        MenuDockPanel,
        MenuDropDownCell,
        MenuImageCell,
        MenuTextCell,
        NavigatorButton,
        OptionElement,
        OptionText,
        ProgressBarInner,
        ProgressBarOuter,
        ProgressBarProgress,
        RadioButtonImage,
        RadioInnerImage,
        SpinDownArrow,
        SpinDownButton,
        SpinPanel,
        SpinUpArrow,
        SpinUpButton,
        SplitButton,
        SplitDropDown,
        SplitOuter,
        TextBoxElement,
        TrackBarButton,
        TrackBarDockHorizontal,
        TrackBarDockVertical,
        TrackBarHorizontal,
        TrackBarSliderHorizontal,
        TrackBarSliderVertical,
        TrackBarThumb,
        TrackBarVertical,
        UpDownElement,
        UpDownTextBox
    }

    /// <summary>XDropDownStyles: the keys of the style set's style tables (XStyleSet), one style a member.</summary>
    internal enum XDropDownStyles
    {
        ComboGripHandle,
        ComboGripPanel,
        ComboGripTopPanel,
        HScrollArrow,
        HScrollBar,
        HScrollBarButton,
        HScrollBarPage,
        HScrollBarThumb,
        Panel,
        VScrollArrow,
        VScrollBar,
        VScrollBarButton,
        VScrollBarPage,
        VScrollBarThumb
    }

    /// <summary>XCalendarStyles: the keys of the style set's style tables (XStyleSet), one style a member.</summary>
    internal enum XCalendarStyles
    {
        BottomCell,
        Day,
        DayCell,
        DayCellFocused,
        DayHeader,
        DayToday,
        DayTrail,
        Header,
        HeaderText,
        NextButton,
        PaneGrid,
        PrevButton,
        PrevNextArrow,
        TodayDemo,
        TodayDemoText
    }

    /// <summary>XMenuStyles: the keys of the style set's style tables (XStyleSet), one style a member.</summary>
    internal enum XMenuStyles
    {
        GroupHeader,
        GroupHeaderInner,
        GroupHeaderOuter,
        HeaderTextCell,
        ItemSeparator,
        MenuImageCell,
        MenuItem,
        MenuLabelCell,
        MenuSplit,
        MenuSplitButton,
        MenuSplitDropDown,
        MenuToggleImageCell,
        ScrollableStack,
        StackScrollArrowVNext,
        StackScrollArrowVPrev,
        StackScrollButton,
        SubmenuArrowCell,
        SubmenuArrowElement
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
