namespace C1.Blazor.Input
{
    /// <summary>
    /// Specifies when to display the mask.
    /// </summary>
    public enum MaskDisplayMode
    {
        /// <summary>
        /// Always displays the mask.
        /// </summary>
        Always = 0,
        /// <summary>
        /// Displays the mask when the control gets focus.
        /// </summary>
        FocusIn = 1
    }
}
