using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Imaging;
using GrapeCity.Documents.Pdf.Filters;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
using GrapeCity.Documents.Pdf.Graphics.Images;
using GrapeCity.Documents.Pdf.ImageDecoder;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Utilities;

namespace GrapeCity.Documents.Pdf.ImageDecoder
{
    /// <summary>
    /// Describes an image independently of where it came from, so decoding code can read any image
    /// the same way.
    /// </summary>
    internal interface IPdfImageDef
    {
        /// <summary>
        /// The width of the image, in samples
        /// </summary>
        int Width { get; }

        /// <summary>
        /// The height of the image, in samples.
        /// </summary>
        int Height { get; }

        int BitsPerComponent { get; }

        ColorSpace ColorSpace { get; }

        /// <summary>
        /// May be null; when set it holds a min and max pair for each colour component.
        /// </summary>
        float[] Decode { get; }

        /// <summary>
        /// Typed as object because a mask can be either another image or an array of colour ranges.
        /// </summary>
        object Mask { get; }

        PdfImage SoftMask { get; }

        IPdfStream GetStream();

        bool IsImageMask { get; }

        /// <summary>
        /// May be null; only used with a soft mask.
        /// </summary>
        float[] Matte { get; }
    }
}
