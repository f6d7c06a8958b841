namespace C1.iOS.Core
{
    /// <summary>
    /// Defines an enumeration listing the possible kinds of devices for the touch-based application.
    /// </summary>
    internal enum DeviceType
    {
        /// <summary>
        /// Indicates phone.
        /// </summary>
		Phone,
        /// <summary>
        /// Indicates desktop.
        /// </summary>
		Desktop,
        /// <summary>
        /// Indicates other device.
        /// </summary>
		Other
    }
}
