using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Specifies the horizontal alignment of an image.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum ImageAlignHorzEnum
    {
        /// <summary>
        /// Specifies left alignment.
        /// </summary>
        Left,
        /// <summary>
        /// Specifies center horizontal alignment.
        /// </summary>
        Center,
        /// <summary>
        /// Specifies right alignment.
        /// </summary>
        Right,
    }
}
