using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Specifies the vertical alignment of an image.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum ImageAlignVertEnum
    {
        /// <summary>
        /// Specifies top vertical alignment.
        /// </summary>
        Top,
        /// <summary>
        /// Specifies center vertical alignment.
        /// </summary>
        Center,
        /// <summary>
        /// Specifies bottom vertical alignment.
        /// </summary>
        Bottom,
    }
}
