namespace C1.WPF.Core
{
    /// <summary>
    /// Defines values that determine whether zooming functionality is active.
    /// </summary>
    public enum ZoomMode
    {
        /// <summary>
        /// Disables zooming.
        /// </summary>
        Disabled,

        /// <summary>
        /// Enables zooming.
        /// </summary>
        Enabled
    }
}
