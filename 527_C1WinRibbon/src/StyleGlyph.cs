namespace C1.Win.Ribbon
{
    /// <summary>
    /// Contains enumerate constants for the glyph used in Ribbon, QAT, and StatusBar.
    /// </summary>
    public enum StyleGlyph
    {
        /// <summary>
        /// None
        /// </summary>
        None,
        /// <summary>
        /// Scroll right glyph
        /// </summary>
        ArrowRight,
        /// <summary>
        /// Scroll left glyph
        /// </summary>
        ArrowLeft,
        /// <summary>
        /// Scroll down glyph
        /// </summary>
        ArrowDown,
        /// <summary>
        /// Scroll up glyph
        /// </summary>
        ArrowUp,
        /// <summary>
        /// Resize and close button on calendar dropdown of DatePickerItem
        /// </summary>
        CalendarDropDown,
        /// <summary>
        /// Check mark of CheckBoxItem
        /// </summary>
        CheckMark,
        /// <summary>
        /// Close button glyph in window
        /// </summary>
        CloseButton,
        /// <summary>
        /// Glyph of DropDown button of QuickAccessToolBarItem
        /// </summary>
        CustomizeQatArrow,
        /// <summary>
        /// Glyph of DialogLauncher
        /// </summary>
        DialogLauncher,
        /// <summary>
        /// Glyph of shrink button of gallery
        /// </summary>
        GalleryBottomGripper,
        /// <summary>
        /// Glyph of gripper button of gallery
        /// </summary>
        GalleryTopGripper,
        /// <summary>
        /// Help button glyph in window
        /// </summary>
        HelpButton,
        /// <summary>
        /// MDI child window maximize button glyph
        /// </summary>
        MaximizeButton,
        /// <summary>
        /// Check mark glyph in checkbox menu item
        /// </summary>
        MenuCheckMark,
        /// <summary>
        /// MDI child window minimize button glyph
        /// </summary>
        MinimizeButton,
        /// <summary>
        /// Minus sign(-) icon
        /// </summary>
        MinusButton,
        /// <summary>
        /// Move to next month button on calendar dropdown of DatePickerItem
        /// </summary>
        NextMonthArrow,
        /// <summary>
        /// Move to next year button on calendar dropdown of DatePickerItem
        /// </summary>
        NextYearArrow,
        /// <summary>
        /// Plus sign(+) icon
        /// </summary>
        PlusButton,
        /// <summary>
        /// Resize grip on dropdown
        /// </summary>
        PopupResizeGripper,
        /// <summary>
        /// Move to prev month button on calendar dropdown of DatePickerItem
        /// </summary>
        PrevMonthArrow,
        /// <summary>
        /// Move to prev year button on calendar dropdown of DatePickerItem
        /// </summary>
        PrevYearArrow,
        /// <summary>
        /// Chevron glyph of menu scroll button
        /// </summary>
        QatChevron,
        /// <summary>
        /// MDI child window restore button glyph
        /// </summary>
        RestoreButton,
        /// <summary>
        /// Scroll down glyph
        /// </summary>
        SmallArrowDown,
        /// <summary>
        /// Scroll left glyph
        /// </summary>
        SmallArrowLeft,
        /// <summary>
        /// Scroll right glyph
        /// </summary>
        SmallArrowRight,
        /// <summary>
        /// Scroll up glyph
        /// </summary>
        SmallArrowUp,
        /// <summary>
        /// Arrow glyph to appear on menu currently with a submenu
        /// </summary>
        SubmenuArrow,
        /// <summary>
        /// Not supported.
        /// </summary>
        TabArrowUp,
        /// <summary>
        /// Not supported.
        /// </summary>
        TabArrowDown,
        /// <summary>
        /// Pin button glyph in 'ActivePage' of BackStageView
        /// </summary>
        TabPin,
        /// <summary>
        /// Dropdown button glyph of BackStageView
        /// </summary>
        TabMore, 
    }
}
