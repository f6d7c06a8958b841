namespace C1.iOS.Input
{
    /// <summary>
    /// Specifies the mode of the dropdown panel of the combo box.
    /// </summary>
    public enum DropDownMode
    {
        /// <summary>
        /// Indicates that it is Automatically determined by earlier rules like ShowFullScreen.
        /// </summary>
        Default = 0,

        /// <summary>
        /// The name the combo box reads for <see cref="Default"/>.
        /// </summary>
        System = Default,

        /// <summary>
        /// Indicates that the drop down panel will be displayed in full screen mode.
        /// </summary>
        FullScreen = 1,

        /// <summary>
        /// Indicates that the drop down panel will be displayed above or below the combo box header, 
        /// if there is not enough space above it or below it, the control will auto decide the position base on
        /// the space. This is a default mode.
        /// </summary>
        AboveOrBelow = 2,

        /// <summary>
        /// Indicates that the drop down panel will be displayed below or above the combo box header, if there 
        /// is not enough space below it or above it, the control will auto decide the position base on
        /// the space.
        /// </summary>
        BelowOrAbove = 3,

        /// <summary>
        /// Indicates that the drop down panel will be displayed above the combo box header, even 
        /// if there is not enough space above it.
        /// </summary>
        ForceAbove = 4,

        /// <summary>
        /// Indicates that the drop down panel will be displayed below the combo box header, even 
        /// if there is not enough space below it.
        /// </summary>
        ForceBelow = 5
    }
}
