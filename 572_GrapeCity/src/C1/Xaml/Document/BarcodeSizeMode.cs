namespace C1.Xaml.Document
{
    /// <summary>
    /// Specifies the way an object stretches to fill its container.
    /// </summary>
    public enum BarcodeSizeMode
    {
        /// <summary>
        /// Barcode is stretched to fit the container's size.
        /// </summary>
        Normal,
        /// <summary>
        /// Barcode takes its optimal size and is scaled to fit the container's size.
        /// </summary>
        Scale
    }
}
