namespace C1.WPF.Core
{
    /// <summary>
    /// Defines values for the selection mode.
    /// </summary>
    public enum C1SelectionMode
    {
        /// <summary>
        /// None (default).
        /// </summary>
        None,

        /// <summary>
        /// Single.
        /// </summary>
        Single,

        /// <summary>
        /// Multiple.
        /// </summary>
        Multiple,

        /// <summary>
        /// Extended.
        /// </summary>
        Extended
    }
}
