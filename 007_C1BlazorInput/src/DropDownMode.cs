namespace C1.Blazor.Input
{
    /// <summary>
    /// Enumerator which represents widget drop-down modes.
    /// </summary>
    public enum DropDownMode
    {
        /// <summary>
        /// Drop-down will open below or above the widget depending on the widget’s screen position.
        /// </summary>
        Default,
        /// <summary>
        /// Drop-down will span the entire screen.
        /// </summary>
        FullScreen,
        /// <summary>
        /// Drop-down will open below the widget, regardless of the widget’s screen position.
        ///</summary>
        Below,
        /// <summary>
        /// Drop-down will open above the widget, regardless of the widget’s screen position.
        /// </summary>
        Above
    }
}
