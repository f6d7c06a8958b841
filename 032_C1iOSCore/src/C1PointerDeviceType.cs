namespace C1.iOS.Core
{
    /// <summary>
    /// Lists the possible pointer device types for the <see cref="C1PointerRoutedEventArgs"/>.
    /// </summary>
    public enum C1PointerDeviceType
    {
        /// <summary>
        /// The input device type is a mouse.
        /// </summary>
        Mouse,
        /// <summary>
        /// The input device type is touch.
        /// </summary>
        Touch,
        /// <summary>
        /// The input device type is a pen.
        /// </summary>
        Pen
    }
}
