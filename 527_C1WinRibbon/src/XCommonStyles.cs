namespace C1.Win.Ribbon
{
    /// <summary>
    /// Shared layout styles reused across items; each Flip value is the right-to-left mirror of the
    /// entry before it.
    /// </summary>
    internal enum XCommonStyles
    {
        FarHContents,				// Contents, Normal text
        SpreadContents,			// place contents edge to edge
        SpreadContentsIndent,		// place contents edge to edge, indent
        CenteredText,				// Contents,  Centered text
        NormalText,				//Contents, Normal Text (for Settings)
        ConfigText,
        OuterText,				// Use Outer for Text Only Buttons (Gallery Dropdown )  
        OuterTextWithHotKey,		// Use Outer for Text Only Buttons (Gallery Dropdown )  
        /// <summary>
        /// Image styles come in normal and Flip pairs, so keep each pair adjacent when adding
        /// entries.
        /// </summary>
        InnerButtonImage,			// Inner Image, center it - horizontal and vertical	
        InnerButtonImageFlip,		// right to left
        ButtonImage,
        ButtonImageFlip,		
        ConfigButtonImage,			// in Camelot QuickAccessToolBar is use for this
        ConfigButtonImageFlip,		
        OuterButtonImage,			// center icon - horizontal plus top and bottom (for gallery)
        OuterButtonImageFlip,
        DropDownToggleGroup,
        DropDownArrow,
        OuterDropDownArrow,	// for ComboBox
        ToolBar,
        ToolBarSeparator,
        ToolBarArrow,
        MoreSpreadContents,
    }
}
