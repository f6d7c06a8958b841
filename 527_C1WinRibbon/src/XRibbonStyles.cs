namespace C1.Win.Ribbon
{
    internal enum XRibbonStyles
    {
        /// <summary>
        /// Ribbon area identifiers, from the header and tabs to the toolbars above and below.
        /// </summary>
        Ribbon,
        RibbonHeaderArea,
        RibbonBottomArea,
        ContextTabGroup,
        ContextTabPlace,
        TabGroupText,
        TabArea,
        Tab,
        TabHotText,
        TabText,
        TabImage,
        TabPagesArea,
        TabContentArea,
        TabArrowPanel,
        TabArrowButton,
        TabArrow,
        TabPopup,
        TabScrollableArea,
        GroupPopup,
        ConfigToolBar,
        ChildButtonArea,
        // Added toolbars above tabs and below ribbon.  
        //  "Tab Selector" may be better name for TopToolBar.
        TopToolBar,
        BottomToolBar,
    }
}
