namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Specifies the action to apply when the user presses the TAB key.
    /// </summary>
    public enum GridTabAction
    {
        /// <summary>
        /// No action, let the owner control handle focus.
        /// </summary>
        None,
        /// <summary>
        /// Move to the next cell/row, creating new rows if needed.
        /// </summary>
        Cycle
    }
}
