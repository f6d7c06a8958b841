namespace C1.Win.Ribbon
{
	internal enum XMenuStyles
	{
		/// <summary>
		/// Menu item cells: image, label, shortcut and submenu arrow, plus split variants.
		/// </summary>
		MenuItem	,		// Outermost element of menu item
		MenuImageCell	,		// icon only cell
		MenuToggleImageCell	,		// icon only cell - toggle version
		MenuLabelCell	,		// text only cell
		MenuShortcutCell	,		// shortcut text only cell - keycaps
		SubmenuArrowCell	,		// submenu only cell - this is also the default width of the cell
		SubmenuArrowElement	,		// submenu only cell - element for the actual arrow
		MenuSplit	,		// outermost element of menu item
		MenuSplitButton	,
		MenuSplitDropDown	,
		LabelText	,		// label only cell - draws text only
		MenuText	,
		BoldText	,
		HeaderText	,
		HeaderPanel	,
		ScrollableStack	,
		StackScrollButton	,
		/// <summary>
		/// The four stack scroll arrows cover horizontal and vertical scrolling, previous and next.
		/// </summary>
		StackScrollArrowHPrev	,		// Scroll left button - This is a slot  	
		StackScrollArrowHNext	,		// Scroll right button - This is a slot  
		StackScrollArrowVPrev	,		// Scroll up button - This is a slot  	
		StackScrollArrowVNext	,		// Scroll down button - This is a slot  
		LargeImagePanel	,		// Panel with large image - Used for vertical items
		LargeLabelCell	,		// Cell for label under large images - For vertical items
		DescriptionCell	,		// description only cell
		DescriptionElement	,		// Box that holds the description text element
		ItemSeparator		,
		LargeItemSeparator	,	// Larger item separator for use in Vertical menus
		/// <summary>
		/// Application menu sub-button images follow the same normal and Flip pairing as other
		/// image styles.
		/// </summary>
		AppSubButtonImage	,	// AppMenu: sub button image
		AppSubButtonImageFlip	,	// AppMenu: sub button image (right to left)
		AppSubSplitButton	,	// AppMenu: sub split button
		MenuButtonImage	,	// menu button image
		MenuButtonImageFlip	,	// menu button image (right to left)
    }

}
