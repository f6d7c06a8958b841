namespace C1.WPF.Core
{
    /// <summary>
    /// Device type.
    /// </summary>
    internal enum DeviceType
    {
        /// <summary>
        /// Phone.
        /// </summary>
        Phone,

        /// <summary>
        /// Desktop.
        /// </summary>
        Desktop,

        /// <summary>
        /// Other.
        /// </summary>
        Other
    };
}
