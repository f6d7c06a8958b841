namespace C1.TorveRex
{
    /// <summary>
    /// Specifies compression levels available for PDF document.
    /// </summary>
    public enum CompressionEnum
    {
        /// <summary>
        /// Specifies no compression.
        /// </summary>
        None = 0x00,

        /// <summary>
        /// The fastest method for deflating. Minimal compression.
        /// </summary>
        BestSpeed = 1,

        /// <summary>
        /// The slowest, but best compression.
        /// </summary>
        BestCompression = 9,

        /// <summary>
        /// The default setting generally providing a good compromise between speed and compression.
        /// </summary>
        Default = -1,
    }
}
