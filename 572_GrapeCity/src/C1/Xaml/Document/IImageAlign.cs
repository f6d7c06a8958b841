using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// This interface provide information about align image requirements.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IImageAlign
    {
        /// <summary>
        /// The horizontal alignment of an image within current rectangle.
        /// </summary>
        ImageAlignHorzEnum AlignHorz { get; set; }
        /// <summary>
        /// The vertical alignment of an image within current rectangle.
        /// </summary>
        ImageAlignVertEnum AlignVert { get; set; }
        /// <summary>
        /// Indicates that the image will be streched horizontally.
        /// </summary>
        bool StretchHorz { get; set; }
        /// <summary>
        /// Indicates that the image will be stretched vertically.
        /// </summary>
        bool StretchVert { get; set; }
        /// <summary>
        /// Indicates that during image stretching the image will keep its aspect ratio.
        /// </summary>
        bool KeepAspectRatio { get; set; }
        /// <summary>
        /// Indicates that the image will be used with horizontal tiling.
        /// </summary>
        bool TileHorz { get; set; }
        /// <summary>
        /// Indicates that the image will be used with vertical tiling.
        /// </summary>
        bool TileVert { get; set; }
        /// <summary>
        /// Indicates that the image will be reduced to fit image rectangle, if it is too large.
        /// </summary>
        bool BestFit { get; set; }
    }
}
