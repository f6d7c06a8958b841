namespace C1.WPF.Core
{
    /// <summary>
    /// Screen orientation (landscape or portrait).
    /// </summary>
    internal enum DeviceOrientation
    {
        /// <summary>
        /// Undefined orientation.
        /// </summary>
        Undefined,

        /// <summary>
        /// Landscape orientation.
        /// </summary>
        Landscape,

        /// <summary>
        /// Portrait orientation.
        /// </summary>
        Portrait
    };
}
