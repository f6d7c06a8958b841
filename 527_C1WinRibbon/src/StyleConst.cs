namespace C1.Win.Ribbon
{
    /// <summary>
    /// Contains enumerate constants for 'integer constant(form, ribbon, dialog etc)' available in the ribbon.
    /// </summary>
    public enum StyleConst
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        #region FormMetrics
        /// <summary>
        /// Icon x coordinate
        /// </summary>
        FormIconOffsetX,
        /// <summary>
        /// Icon y coordinate
        /// </summary>
        FormIconOffsetY,
        /// <summary>
        /// Caption x coordinate
        /// </summary>
        FormTextOffsetX,
        /// <summary>
        /// Caption y coordinate
        /// </summary>
        FormTextOffsetY,
        /// <summary>
        /// Caption button y offset
        /// </summary>
        FormButtonOffsetY,
        /// <summary>
        /// Caption button width
        /// </summary>
        FormButtonWidth,
        /// <summary>
        /// Caption button height
        /// </summary>
        FormButtonHeight,
        /// <summary>
        /// MDI child window caption button width
        /// </summary>
        MdiChildButtonWidth,
        /// <summary>
        /// Form caption height
        /// </summary>
        FormTitleHeight,
        /// <summary>
        /// MDI form caption height
        /// </summary>
        MdiFormTitleHeight,
        /// <summary>
        /// Opacity of QAT under ribbon area(0~1.0)
        /// </summary>
        WatermarkOpacity, 
        #endregion FormMetrics

        #region StatusBarMetrics
        /// <summary>
        /// Height of status bar item
        /// </summary>
        StatusBarHeight,
        /// <summary>
        /// Line width of status bar area separator
        /// </summary>
        StatusBarAreaSeparatorWidth,
        /// <summary>
        /// Line width of status bar item separator
        /// </summary>
        StatusBarSeparatorWidth,
        /// <summary>
        /// Vertical padding of status bar item separator
        /// </summary>
        StatusBarSeparatorVerticalPadding,
        /// <summary>
        /// Horizontal padding of status bar item separator
        /// </summary>
        StatusBarSeparatorHorizontalPadding,
        /// <summary>
        /// The total width of status bar area separator and padding(StatusBarAreaSeparatorWidth + StatusBarSeparatorHorizontalPadding * 2)
        /// </summary>
        SizingGripAreaWidth, 
        #endregion StatusBarMetrics

        #region RibbonMetrics
        /// <summary>
        /// Line height of tab group caption
        /// </summary>
        TabGroupTopLineHeight,
        /// <summary>
        /// Bottom padding of tab group caption
        /// </summary>
        TabGroupBottomPadding,
        /// <summary>
        /// Height of tab area
        /// </summary>
        TabAreaHeight,
        /// <summary>
        /// Height of tab body in Full mode
        /// </summary>
        ContentAreaHeight,
        /// <summary>
        /// Height of tab body in Simplified mode
        /// </summary>
        SimplifiedContentAreaHeight,
        /// <summary>
        /// Padding between icon and text without text of combo box in simplified mode
        /// </summary>
        SimplifiedEditPadding,
        /// <summary>
        /// Width of button box in group caption
        /// </summary>
        GroupButtonBoxSize,
        /// <summary>
        /// Height of small group item
        /// </summary>
        SmallItemHeight,
        /// <summary>
        /// Height of large group item
        /// </summary>
        LargeItemHeight,
        /// <summary>
        /// Height of medium group item
        /// </summary>
        MediumItemHeight,
        /// <summary>
        /// Size of check box
        /// </summary>
        CheckBoxSize,
        /// <summary>
        /// Line width of item separator
        /// </summary>
        ItemSeparatorWidth,
        /// <summary>
        /// Height of QAT item
        /// </summary>
        QatItemHeight,
        /// <summary>
        /// Padding between outer box and progress bar
        /// </summary>
        ProgressBarPadding,
        /// <summary>
        /// Width of thumb in track bar
        /// </summary>
        TrackBarThumbWidth,
        /// <summary>
        /// Height of thumb in track bar
        /// </summary>
        TrackBarThumbHeight,
        /// <summary>
        /// Width of tick of track bar
        /// </summary>
        TrackBarTickWidth,
        /// <summary>
        /// Height of tick of track bar
        /// </summary>
        TrackBarTickHeight,
        /// <summary>
        /// Height of shrink button under group
        /// </summary>
        GripPanelHeight,
        /// <summary>
        /// Height of stack scroll button
        /// </summary>
        StackScrollButtonHeight,
        /// <summary>
        /// Height of gallery in expanded state without scrolling
        /// </summary>
        ExpandedGalleryHeight,
        /// <summary>
        /// Height of gallery in expanded state without scrolling (medium item)
        /// </summary>
        ExpandedMediumGalleryHeight,
        /// <summary>
        /// Temporary padding between group label area and message panel in expanded state without gripper
        /// </summary>
        ExpandedGalleryPadding,
        /// <summary>
        /// Width of button box of "GalleryDropDownItem"
        /// </summary>
        GalleryButtonWidth,
        /// <summary>
        /// The width of the left margin of the separator of menu
        /// </summary>
        MenuSeparatorLeftPadding,
        /// <summary>
        /// The width of the left margin of the separator of the menu that contains large image item
        /// </summary>
        LargeMenuSeparatorLeftPadding,
        /// <summary>
        /// The width of the left margin of "QuickAccessToolBarItem"
        /// </summary>
        QatIndent,
        /// <summary>
        /// Color code of tooltip gradient
        /// </summary>
        TooltipGradient, 
        #endregion RibbonMetrics
    }
}
