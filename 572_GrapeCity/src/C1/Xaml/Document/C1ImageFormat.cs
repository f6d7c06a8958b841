namespace C1.Xaml.Document
{
    /// <summary>
    /// Specifies the image file type.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public enum C1ImageFormat
    {
        /// <summary>
        /// Unknown image format.
        /// </summary>
        Unknown,
        /// <summary>
        /// Bitmap (BMP) format.
        /// </summary>
        Bmp,
        /// <summary>
        /// Graphics Interchange Format.
        /// </summary>
        Gif,
        /// <summary>
        /// Icon format.
        /// </summary>
        Icon,
        /// <summary>
        /// Joint Photographic Experts Group (JPEG) format.
        /// </summary>
        Jpeg,
        /// <summary>
        /// W3C Portable Network Graphics (PNG) format.
        /// </summary>
        Png,
        /// <summary>
        /// Tagged Image File Format (TIFF) format.
        /// </summary>
        Tiff,
        /// <summary>
        /// Enhanced Metafile format.
        /// </summary>
        Emf,
        /// <summary>
        /// Windows metafile format.
        /// </summary>
        Wmp,
    }
}
