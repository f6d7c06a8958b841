namespace C1.Xaml.Document
{
    /// <summary>
    /// Barcode alignment.
    /// </summary>
    internal enum BarcodeAlign
    {
        /// <summary>
        /// Align to near.
        /// </summary>
        Near,
        /// <summary>
        /// Align to center.
        /// </summary>
        Center,
        /// <summary>
        /// Align to far.
        /// </summary>
        Far,
    }
}
