namespace C1.Win.Ribbon
{
    /// <summary>
    /// Contains enumerate constants for all of the style colors available in the ribbon, qat, status bar, etc.
    /// </summary>
    public enum StyleColor
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        #region Color palette: Form
        /// <summary>
        /// Form background
        /// </summary>
        FormBackground,
        /// <summary>
        /// Form border line (active)
        /// </summary>
        FormActiveBorder,
        /// <summary>
        /// Form border line (inactive)
        /// </summary>
        FormInactiveBorder,
        /// <summary>
        /// Title text (active)
        /// </summary>
        FormActiveTitleText,
        /// <summary>
        /// Title text (inactive)
        /// </summary>
        FormInactiveTitleText,
        /// <summary>
        /// Title area bottom line
        /// </summary>
        FormTitleLine,
        /// <summary>
        /// Title text in Application menu area
        /// </summary>
        FormActiveAppMenuTitleText,
        /// <summary>
        /// Title text in Application menu area (inactive)
        /// </summary>
        FormInactiveAppMenuTitleText,
        /// <summary>
        /// Form caption button glyphs (active)
        /// </summary>
        FormActiveGlyph,
        /// <summary>
        /// Form caption button glyphs (inactive)
        /// </summary>
        FormInactiveGlyph,
        /// <summary>
        /// Form caption button glyphs (disabled)
        /// </summary>
        FormDisabledGlyph,
        /// <summary>
        /// Form caption button glyphs (hot)
        /// </summary>
        FormHotGlyph,
        /// <summary>
        /// Form caption button glyphs (inactive-hot)
        /// </summary>
        FormInactiveHotGlyph,
        /// <summary>
        /// Form caption button glyphs (pressed)
        /// </summary>
        FormPressedGlyph,
        /// <summary>
        /// Form caption button glyphs in Application menu area (active)
        /// </summary>
        FormAppMenuActiveGlyph,
        /// <summary>
        /// Form caption button glyphs in Application menu area (inactive)
        /// </summary>
        FormAppMenuInactiveGlyph,
        /// <summary>
        /// Form caption button glyphs in Application menu area (disabled)
        /// </summary>
        FormAppMenuDisabledGlyph,
        /// <summary>
        /// Form caption button glyphs in Application menu area (hot)
        /// </summary>
        FormAppMenuHotGlyph,
        /// <summary>
        /// Form caption button glyphs in Application menu area (pressed)
        /// </summary>
        FormAppMenuPressedGlyph,
        /// <summary>
        /// Close button background (hot)
        /// </summary>
        FormHotCloseButton,
        /// <summary>
        /// Close button background (inactive-active)
        /// </summary>
        FormInactiveHotCloseButton,
        /// <summary>
        /// Close button background (pressed)
        /// </summary>
        FormPressedCloseButton,
        /// <summary>
        /// Text color of text item (active)
        /// </summary>
        FormItemText,
        /// <summary>
        /// Text color of text item (inactive)
        /// </summary>
        FormItemDisabledText,
        /// <summary>
        /// Recolor image of image item
        /// </summary>
        FormItemImageRecolor,
        #endregion Color palette: Form

        #region Color palette: StatusBar
        /// <summary>
        /// Text color of status bar item
        /// </summary>
        StatusBarText,
        /// <summary>
        /// Text color of status bar item (disabled)
        /// </summary>
        StatusBarDisabledText,
        /// <summary>
        /// Text color of status bar item (hot)
        /// </summary>
        StatusBarHotText,
        /// <summary>
        /// Text color of status bar item (pressed)
        /// </summary>
        StatusBarPressedText,
        /// <summary>
        /// Recolor image of image item
        /// </summary>
        StatusBarImageRecolor,
        /// <summary>
        /// Border line
        /// </summary>
        StatusBarBorder,
        #endregion Color palette: StatusBar

        #region Color palette: Ribbon - AppMenu
        /// <summary>
        /// Vertical line color of tab header area
        /// </summary>
        AppMenuTabLine,
        /// <summary>
        /// Tab header glyph
        /// </summary>
        AppMenuTabGlyph,
        /// <summary>
        /// Text color of application button
        /// </summary>
        AppButtonText,
        /// <summary>
        /// Text color of application button (disabled)
        /// </summary>
        AppButtonDisabledText,
        /// <summary>
        /// Text color of application button (hot)
        /// </summary>
        AppButtonHotText,
        /// <summary>
        /// Text color of application button (pressed)
        /// </summary>
        AppButtonPressedText,
        #endregion Color palette: Ribbon - AppMenu

        #region Color palette: Ribbon - Tabs
        /// <summary>
        /// Background of Ribbon tab area
        /// </summary>
        TabBackground,
        /// <summary>
        /// Background of hot tab
        /// </summary>
        HotTabBackground,
        /// <summary>
        /// Border of selected tab
        /// </summary>
        TabBorder,
        /// <summary>
        /// Border of tab group caption line
        /// </summary>
        TabCaptionBorder,
        /// <summary>
        /// Text color of not-selected tab
        /// </summary>
        TabText,
        /// <summary>
        /// Text color of disabled tab
        /// </summary>
        DisabledTabText,
        /// <summary>
        /// Text color of selected tab
        /// </summary>
        SelectedTabText,
        /// <summary>
        /// Text color of hot tab
        /// </summary>
        HotTabText,
        #endregion Color palette: Ribbon - Tabs

        #region Color palette: Toolbar (Qat, config, page navigator, ...)
        /// <summary>
        /// Text color of toolbar item
        /// </summary>
        ToolBarText,
        /// <summary>
        /// Text color of toolbar item (disabled)
        /// </summary>
        ToolBarDisabledText,
        /// <summary>
        /// Text color of toolbar item (hot)
        /// </summary>
        ToolBarHotText,
        /// <summary>
        /// Text color of toolbar item (pressed)
        /// </summary>
        ToolBarPressedText,
        /// <summary>
        /// Arrow color of toolbar item
        /// </summary>
        ToolBarArrow,
        /// <summary>
        /// Arrow color of toolbar item (disabled)
        /// </summary>
        ToolBarArrowDisabled,
        /// <summary>
        /// Arrow color of toolbar item (hot)
        /// </summary>
        ToolBarArrowHot,
        /// <summary>
        /// Arrow color of toolbar item (pressed)
        /// </summary>
        ToolBarArrowPressed,
        /// <summary>
        /// Border color of hot and toggled toolbar item
        /// </summary>
        ToolBarHotToggledBorder,
        /// <summary>
        /// Text color of toolbar item (toggled)
        /// </summary>
        ToolBarToggledText,
        #endregion Color palette: Toolbar (Qat, config, page navigator, ...)

        #region Color palette: CommandItem
        /// <summary>
        /// Text color of command item
        /// </summary>
        Text,
        /// <summary>
        /// Text color of command item (disabled)
        /// </summary>
        DisabledText,
        /// <summary>
        /// Text color of command item (hot)
        /// </summary>
        HotText,
        /// <summary>
        /// Text color of command item (pressed)
        /// </summary>
        PressedText,
        /// <summary>
        /// Text color of command item (toggled)
        /// </summary>
        ToggledText,
        #endregion Color palette: CommandItem

        #region Color palette: RibbonItem
        /// <summary>
        /// Recolor image of ribbon item
        /// </summary>
        RibbonItemImageRecolor,
        #endregion Color palette: RibbonItem

        #region Color palette: GalleryItem
        /// <summary>
        /// Text color of gallery item
        /// </summary>
        GalleryItemText,
        /// <summary>
        /// Text color of gallery item (hot)
        /// </summary>
        GalleryItemHotText,
        /// <summary>
        /// Text color of gallery item (pressed)
        /// </summary>
        GalleryItemPressedText,
        /// <summary>
        /// Recolor image of gallery item
        /// </summary>
        GalleryItemImageRecolor,
        #endregion Color palette: GalleryItem

        #region Color palette: Group
        /// <summary>
        /// Border of button box in group caption
        /// </summary>
        GroupButtonBoxBorder,
        /// <summary>
        /// Border of group popup
        /// </summary>
        GroupPopupBorder,
        /// <summary>
        /// Group separator color
        /// </summary>
        GroupSeparator,
        /// <summary>
        /// Text color of group caption
        /// </summary>
        GroupCaptionText,
        /// <summary>
        /// Text color of group caption (disabled)
        /// </summary>
        GroupCaptionDisabledText,
        #endregion Color palette: Group

        #region Color palette: Separator
        /// <summary>
        /// Item separator color
        /// </summary>
        ItemSeparator,

        /// <summary>
        /// Status bar area separator color
        /// </summary>
        StatusBarSeparator,
        #endregion Color palette: Separator

        #region Color palette: Box (Spinner, ComboBox, ...)
        /// <summary>
        /// Border of button box
        /// </summary>
        ButtonBoxBorder,
        /// <summary>
        /// Border of button box (disabled)
        /// </summary>
        ButtonBoxDisabledBorder,
        /// <summary>
        /// Border of button box (hot)
        /// </summary>
        ButtonBoxHotBorder,
        /// <summary>
        /// Border of button box (pressed)
        /// </summary>
        ButtonBoxPressedBorder,
        /// <summary>
        /// Border of button box (hot and toggled)
        /// </summary>
        HotToggledBorder,

        /// <summary>
        /// Background of edit box
        /// </summary>
        BoxBackground,
        /// <summary>
        /// Background of edit box (disabled)
        /// </summary>
        BoxDisabledBackground,
        /// <summary>
        /// Border of edit box
        /// </summary>
        BoxBorder,
        /// <summary>
        /// Border of edit box (disabled)
        /// </summary>
        BoxDisabledBorder,
        /// <summary>
        /// Border of edit box (hot)
        /// </summary>
        BoxHotBorder,

        /// <summary>
        /// Text color of edit box
        /// </summary>
        BoxText,
        /// <summary>
        /// Suggested text color of edit box
        /// </summary>
        BoxSuggestedText,
        /// <summary>
        /// Text color of edit box (disabled)
        /// </summary>
        BoxDisabledText,

        /// <summary>
        /// Border of checkbox
        /// </summary>
        CheckBoxBorder,
        /// <summary>
        /// Border of checkbox (disabled)
        /// </summary>
        CheckBoxDisabledBorder,
        /// <summary>
        /// Border of checkbox (hot)
        /// </summary>
        CheckBoxHotBorder,
        /// <summary>
        /// Check mark
        /// </summary>
        CheckMark,
        /// <summary>
        /// Check mark (disabled)
        /// </summary>
        CheckMarkDisabled,
        /// <summary>
        /// Check mark (hot)
        /// </summary>
        CheckMarkHot,
        /// <summary>
        /// Check mark (pressed)
        /// </summary>
        CheckMarkPressed,

        /// <summary>
        /// Dropdown arrow
        /// </summary>
        DropDownArrow,
        /// <summary>
        /// Dropdown arrow (disabled)
        /// </summary>
        DropDownArrowDisabled,
        /// <summary>
        /// Dropdown arrow (hot)
        /// </summary>
        DropDownArrowHot,
        /// <summary>
        /// Dropdown arrow (pressed)
        /// </summary>
        DropDownArrowPressed,
        /// <summary>
        /// Dropdown arrow of edit box (active)
        /// </summary>
        BoxDropDownArrow,
        /// <summary>
        /// Dropdown arrow of edit box (disabled)
        /// </summary>
        BoxDropDownArrowDisabled,
        /// <summary>
        /// Dropdown arrow of edit box in form area (active)
        /// </summary>
        FormDropDownArrow,
        /// <summary>
        /// Dropdown arrow of edit box in form area (disabled)
        /// </summary>
        FormDropDownArrowDisabled,
        /// <summary>
        /// Dropdown arrow of edit box in more menu or app menu (active)
        /// </summary>
        MenuDropDownArrow,
        /// <summary>
        /// Dropdown arrow of edit box in more menu or app menu (disabled)
        /// </summary>
        MenuDropDownArrowDisabled,
        /// <summary>
        /// Dropdown arrow of button box in status bar (active)
        /// </summary>
        StatusDropDownArrow,
        /// <summary>
        /// Dropdown arrow of button box in status bar (disabled)
        /// </summary>
        StatusDropDownArrowDisabled,
        /// <summary>
        /// Dropdown arrow of button box in status bar (hot)
        /// </summary>
        StatusDropDownArrowHot,
        /// <summary>
        /// Dropdown arrow of button box in status bar (pressed)
        /// </summary>
        StatusDropDownArrowPressed,

        /// <summary>
        /// Glyph (hot)
        /// </summary>
        GlyphHot,
        /// <summary>
        /// Glyph (pressed)
        /// </summary>
        GlyphPressed,
        /// <summary>
        /// Glyph (disabled)
        /// </summary>
        GlyphDisabled,
        /// <summary>
        /// Glyph
        /// </summary>
        Glyph,

        /// <summary>
        /// Border of progress bar
        /// </summary>
        RibbonProgressBorder,
        /// <summary>
        /// Border of progress bar (disabled)
        /// </summary>
        RibbonProgressDisabledBorder,
        /// <summary>
        /// Border of progress bar
        /// </summary>
        StatusProgressBorder,
        /// <summary>
        /// Border of progress bar (disabled)
        /// </summary>
        StatusProgressDisabledBorder,

        /// <summary>
        /// Track and thumb, button box background of track bar
        /// </summary>
        RibbonTrackBar,
        /// <summary>
        /// Track and thumb, button box background of track bar (disabled)
        /// </summary>
        RibbonTrackBarDisabled,
        /// <summary>
        /// Track and thumb glyph of track bar
        /// </summary>
        RibbonTrackBarGlyph,
        /// <summary>
        /// Track and thumb glyph of track bar (disabled)
        /// </summary>
        RibbonTrackBarDisabledGlyph,
        /// <summary>
        /// Track and thumb glyph of track bar (hot)
        /// </summary>
        RibbonTrackBarHotGlyph,
        /// <summary>
        /// Track and thumb glyph of track bar (pressed)
        /// </summary>
        RibbonTrackBarPressedGlyph,
        /// <summary>
        /// Track and thumb, button box background of track bar
        /// </summary>
        StatusTrackBar,
        /// <summary>
        /// Track and thumb, button box background of track bar (disabled)
        /// </summary>
        StatusTrackBarDisabled,
        /// <summary>
        /// Track and thumb glyph of track bar
        /// </summary>
        StatusTrackBarGlyph,
        /// <summary>
        /// Track and thumb glyph of track bar (disabled)
        /// </summary>
        StatusTrackBarDisabledGlyph,
        /// <summary>
        /// Track and thumb glyph of track bar (hot)
        /// </summary>
        StatusTrackBarHotGlyph,
        /// <summary>
        /// Track and thumb glyph of track bar (pressed)
        /// </summary>
        StatusTrackBarPressedGlyph,
        #endregion Color palette: Box (Spinner, ComboBox, ...)

        #region Color palette: KeyTip
        /// <summary>
        /// Background of key tip
        /// </summary>
        KeyTipBackground,
        /// <summary>
        /// Text color of key tip
        /// </summary>
        KeyTipText,
        #endregion Color palette: KeyTip

        #region Color palette: Tooltip
        /// <summary>
        /// Background of tooltip
        /// </summary>
        TooltipBackground,
        /// <summary>
        /// Border of tooltip
        /// </summary>
        TooltipBorder,
        /// <summary>
        /// Text color of tooltip
        /// </summary>
        TooltipText,
        #endregion Color palette: Tooltip

        #region Color palette: DatePicker
        /// <summary>
        /// Arrow glyph of calendar (prev/next month buttons)
        /// </summary>
        CalendarArrowGlyph,
        /// <summary>
        /// Arrow glyph of calendar (prev/next month buttons) (hot)
        /// </summary>
        CalendarArrowGlyphHot,
        /// <summary>
        /// Arrow glyph of calendar (prev/next month buttons) (pressed)
        /// </summary>
        CalendarArrowGlyphPressed,
        /// <summary>
        /// Text color of calendar header
        /// </summary>
        CalendarHeaderText,
        /// <summary>
        /// Text color of calendar
        /// </summary>
        CalendarText,
        /// <summary>
        /// Text color of date in inactive month
        /// </summary>
        CalendarTextInactive,
        /// <summary>
        /// Border of hot and toggled day cell
        /// </summary>
        CalendarHotToggledBorder,
        /// <summary>
        /// Border of day that's today
        /// </summary>
        DayTodayBorder,
        #endregion Color palette: DatePicker

        #region Color palette: ColorPicker
        /// <summary>
        /// Color color cell border
        /// </summary>
        ColorBorder,
        /// <summary>
        /// Color color cell border (hot)
        /// </summary>
        ColorHotBorder,
        /// <summary>
        /// Color color cell border (pressed)
        /// </summary>
        ColorPressedBorder,
        /// <summary>
        /// Color color cell border (inner cell, hot)
        /// </summary>
        ColorInnerHotBorder,
        #endregion Color palette: ColorPicker

        #region Color palette: Gallery
        /// <summary>
        /// Gripper color of gallery
        /// </summary>
        GalleryResizeGripper,
        #endregion Color palette: Gallery

        #region Color palette: Menu
        /// <summary>
        /// Gripper color of more, gallery, etc
        /// </summary>
        MenuResizeGripper,
        #endregion Color palette: Menu

        #region Color palette: More
        /// <summary>
        /// Background of more menu
        /// </summary>
        DropDownBackground,
        /// <summary>
        /// Border of more menu
        /// </summary>
        DropDownBorder,
        /// <summary>
        /// Separator color of more menu
        /// </summary>
        DropDownItemSeparator,
        /// <summary>
        /// Text color of more menu
        /// </summary>
        DropDownText,
        /// <summary>
        /// Text color of more menu (disabled)
        /// </summary>
        DropDownDisabledText,
        /// <summary>
        /// Text color of more menu (hot)
        /// </summary>
        DropDownHotText,
        /// <summary>
        /// Text color of more menu (pressed)
        /// </summary>
        DropDownPressedText,
        /// <summary>
        /// Text color of more menu in Application menu area
        /// </summary>
        AppMenuItemText,
        /// <summary>
        /// Text color of more menu items in Application menu area (disabled)
        /// </summary>
        AppMenuItemDisabledText,
        /// <summary>
        /// Text color of more menu items in Application menu area (hot)
        /// </summary>
        AppMenuItemHotText,
        /// <summary>
        /// Text color of more menu items in Application menu area (pressed)
        /// </summary>
        AppMenuItemPressedText,
        /// <summary>
        /// Recolor image of more item
        /// </summary>
        DropDownImageRecolor,
        #endregion Color palette: More

        #region Color palette: Menu
        /// <summary>
        /// Text color of menu header
        /// </summary>
        MenuHeaderText,
        /// <summary>
        /// Text color of bold menu item
        /// </summary>
        MenuBoldText,
        /// <summary>
        /// Border of menu checkbox
        /// </summary>
        MenuCheckBoxBorder,
        /// <summary>
        /// Check mark of menu checkbox
        /// </summary>
        MenuCheckMark,
        /// <summary>
        /// Sub menu arrow
        /// </summary>
        SubmenuArrow,
        /// <summary>
        /// Sub menu arrow (disabled)
        /// </summary>
        DisabledSubmenuArrow,
        /// <summary>
        /// Sub menu arrow (hot)
        /// </summary>
        HotSubmenuArrow,
        /// <summary>
        /// Sub menu arrow (pressed)
        /// </summary>
        PressedSubmenuArrow,
        /// <summary>
        /// Sub menu arrow of Application menu area
        /// </summary>
        AppMenuSubmenuArrow,
        /// <summary>
        /// Sub menu arrow of Application menu area (disabled)
        /// </summary>
        AppMenuDisabledSubmenuArrow,
        /// <summary>
        /// Sub menu arrow of Application menu area (hot)
        /// </summary>
        AppMenuHotSubmenuArrow,
        /// <summary>
        /// Sub menu arrow of Application menu area (pressed)
        /// </summary>
        AppMenuPressedSubmenuArrow,
        #endregion Color palette: Menu

        #region Color palette: Stack
        /// <summary>
        /// Arrow color of stack scroll button
        /// </summary>
        StackScrollArrow,
        /// <summary>
        /// Arrow color of stack scroll button (hot)
        /// </summary>
        StackScrollHotArrow,
        #endregion Color palette: Stack

        #region Color palette: ScrollBar
        /// <summary>
        /// Border of scroll bar thumb (hot)
        /// </summary>
        ScrollBarThumbHotBorder,
        /// <summary>
        /// Border of scroll bar button (hot)
        /// </summary>
        ScrollBarButtonHotBorder,
        /// <summary>
        /// Border of scroll bar thumb (pressed)
        /// </summary>
        ScrollBarThumbPressedBorder,
        /// <summary>
        /// Border of scroll bar button (pressed)
        /// </summary>
        ScrollBarButtonPressedBorder,
        /// <summary>
        /// Border of scroll bar thumb
        /// </summary>
        ScrollBarThumbBorder,
        /// <summary>
        /// Border of scroll bar button
        /// </summary>
        ScrollBarButtonBorder,
        /// <summary>
        /// Arrow color of scroll bar
        /// </summary>
        ScrollBarArrow,
        #endregion Color palette: ScrollBar

        #region Color palette: TabColor
        /// <summary>
        /// Text color of tab (Blue)
        /// </summary>
        TabText_Blue,
        /// <summary>
        /// Text color of tab (Cyan)
        /// </summary>
        TabText_Cyan,
        /// <summary>
        /// Text color of tab (Green)
        /// </summary>
        TabText_Green,
        /// <summary>
        /// Text color of tab (Orange)
        /// </summary>
        TabText_Orange,
        /// <summary>
        /// Text color of tab (Red)
        /// </summary>
        TabText_Red,
        /// <summary>
        /// Text color of tab (Violet)
        /// </summary>
        TabText_Violet,
        /// <summary>
        /// Text color of tab (Yellow)
        /// </summary>
        TabText_Yellow,
        /// <summary>
        /// Text color of hot tab (Blue)
        /// </summary>
        HotTabText_Blue,
        /// <summary>
        /// Text color of hot tab (Cyan)
        /// </summary>
        HotTabText_Cyan,
        /// <summary>
        /// Text color of hot tab (Green)
        /// </summary>
        HotTabText_Green,
        /// <summary>
        /// Text color of hot tab (Orange)
        /// </summary>
        HotTabText_Orange,
        /// <summary>
        /// Text color of hot tab (Red)
        /// </summary>
        HotTabText_Red,
        /// <summary>
        /// Text color of hot tab (Violet)
        /// </summary>
        HotTabText_Violet,
        /// <summary>
        /// Text color of hot tab (Yellow)
        /// </summary>
        HotTabText_Yellow,
        /// <summary>
        /// Text color of tab group (Blue)
        /// </summary>
        TabGroupText_Blue,
        /// <summary>
        /// Text color of tab group (Cyan)
        /// </summary>
        TabGroupText_Cyan,
        /// <summary>
        /// Text color of tab group (Green)
        /// </summary>
        TabGroupText_Green,
        /// <summary>
        /// Text color of tab group (Orange)
        /// </summary>
        TabGroupText_Orange,
        /// <summary>
        /// Text color of tab group (Red)
        /// </summary>
        TabGroupText_Red,
        /// <summary>
        /// Text color of tab group (Violet)
        /// </summary>
        TabGroupText_Violet,
        /// <summary>
        /// Text color of tab group (Yellow)
        /// </summary>
        TabGroupText_Yellow,
        /// <summary>
        /// Color of tab group label line (Blue)
        /// </summary>
        TabGroupLine_Blue,
        /// <summary>
        /// Color of tab group label line (Cyan)
        /// </summary>
        TabGroupLine_Cyan,
        /// <summary>
        /// Color of tab group label line (Green)
        /// </summary>
        TabGroupLine_Green,
        /// <summary>
        /// Color of tab group label line (Orange)
        /// </summary>
        TabGroupLine_Orange,
        /// <summary>
        /// Color of tab group label line (Red)
        /// </summary>
        TabGroupLine_Red,
        /// <summary>
        /// Color of tab group label line (Violet)
        /// </summary>
        TabGroupLine_Violet,
        /// <summary>
        /// Color of tab group label line (Yellow)
        /// </summary>
        TabGroupLine_Yellow,
        #endregion Color palette: TabColor

        #region Color palette: ribbon form (named by C1RibbonForm, its caption buttons and title)
        /// <summary>Form title bar border (active)</summary>
        FormTitleBarBorderActive,
        /// <summary>Form title bar border (inactive)</summary>
        FormTitleBarBorderInactive,
        /// <summary>Caption button glyph on a hot button (active)</summary>
        FormActiveGlyphButton,
        /// <summary>Caption button glyph on a hot button (inactive)</summary>
        FormInactiveGlyphButton,
        /// <summary>Close button glyph when hot (active)</summary>
        FormActiveGlyphCloseButton,
        /// <summary>Close button glyph when hot (inactive)</summary>
        FormInactiveGlyphCloseButton,
        /// <summary>Caption button glyph of an enabled button in an inactive form</summary>
        FormEnabledGlyphButton,
        /// <summary>Caption button glyph of a disabled button</summary>
        FormDisabledGlyphButton,
        /// <summary>Form title text (active)</summary>
        FormTextActiveColor,
        /// <summary>Form title text (inactive)</summary>
        FormTextInactiveColor,
        /// <summary>Window button glyph of a maximized MDI child (idle)</summary>
        FormGlyph,
        /// <summary>Window button glyph of a maximized MDI child (idle, on a dark caption)</summary>
        FormContrastGlyph,
        #endregion
    }
}
