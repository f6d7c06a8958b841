namespace C1.iOS.Grid
{
    /// <summary>
    /// Defines whether a grid can be zoomed in and out.
    /// </summary>
    public enum GridZoomMode
    {
        /// <summary>
        /// No zooming is allowed.
        /// </summary>
        Disabled,
        /// <summary>
        /// Zooming is allowed.
        /// </summary>
        Enabled
    }
}
