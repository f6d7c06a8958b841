namespace C1.Win.Ribbon
{
    internal enum XComboEditStyles
    {
        /// <summary>
        /// Nesting runs from the outer window inward: panels, then text, spin and drop-down parts.
        /// </summary>
        ComboEdit,		// outermost window

        TextBoxPanel,	// panel around text & drop area
        ComboPanel,	// panel around text or drop area, depending on window
        ComboTextPanel,	// panel around text area
        ComboDropDown, // panel for drop down area
        CalendarDropDown, 	// panel for drop down area - Calendar

        /// <summary>
        /// Up/down (spinner) layout reuses the text panel idea, with a separate spin area holding
        /// two buttons.
        /// </summary>
        UpDownOuterPanel,// panel around text or spin area, depending on window
        UpDownTextPanel,	// panel for up/down text positioning
        SpinPanel,	// spin area panel
        SpinUpButton,	// up button
        SpinDownButton,	// down button
        BoxText,
        SpinUpArrow,
        SpinDownArrow,
        MenuComboBox,
        MorePaneComboBox,
    }
}
