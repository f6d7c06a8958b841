namespace C1.UWP.Core
{
    /// <summary>
    /// result of the <see cref="Popup"/> show operation
    /// </summary>
    public enum MessageBoxResult
    {
        /// <summary>
        /// No result.
        /// </summary>
        None,
        /// <summary>
        /// OK.
        /// </summary>
        OK,
        /// <summary>
        /// Cancel.
        /// </summary>
        Cancel
    }
}
