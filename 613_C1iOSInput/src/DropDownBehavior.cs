namespace C1.iOS.Input
{
    /// <summary>
    /// Specifies the drop down behavior of a C1ComboBox control.
    /// </summary>
    public enum DropDownBehavior
    {
        /// <summary>
        /// Indicates that the drop down panel opens and closes when the associated button 
        /// is clicked (or tapped).
        /// </summary>
        ButtonTap = 0,

        /// <summary>
        /// Indicates that the drop down panel opens when the header is clicked (or tapped) and 
        /// closes when selection is made or when the control loses focus.
        /// </summary>
        HeaderTap = 1,
    }
}
