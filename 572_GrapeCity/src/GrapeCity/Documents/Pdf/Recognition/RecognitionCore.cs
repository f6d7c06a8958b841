// What the content map, the text map's layers and the image decoder call beside their own files, written
// from those callers: the recognition helpers' point rotation and span overlap (Recognition.Util, which hides
// Common.Util in the recognition files), a rectangle against a quadrilateral (FC), the document's recognition
// options and structure tree, and the mask bitmaps of a decoded image (PdfUtil).
using System.Drawing;
using GrapeCity.Documents.Imaging;
using GrapeCity.Documents.Pdf.Recognition;
using GrapeCity.Documents.Pdf.Structure;

namespace GrapeCity.Documents.Pdf.Recognition
{
    internal static partial class Util
    {
        public static PointF RotatePoint(float x, float y, float cos, float sin) => Common.Util.RotatePoint(x, y, cos, sin);

        public static float GetIntersectionRatio(float a1, float a2, float b1, float b2) => Common.Util.GetIntersectionRatio(a1, a2, b1, b2);
    }
}

namespace GrapeCity.Documents.Common
{
    internal static partial class FC
    {
        public static bool AreIntersect(RectangleF r, Quadrilateral c) => AreIntersect(c, r);
    }
}

namespace GrapeCity.Documents.Pdf.Util
{
    internal static partial class PdfUtil
    {
        /// <summary>An 8-bit soft mask's samples as a greyscale bitmap (one byte a pixel, 0 transparent).</summary>
        public static GrayscaleBitmap CreateGrayscaleBitmap(byte[] data, int width, int height) => new GrayscaleBitmap(data, width, height);

        /// <summary>An image mask's samples as a bilevel bitmap (one bit a pixel, rows padded to bytes).</summary>
        public static BilevelBitmap CreateBilevelBitmap(byte[] data, int width, int height) => new BilevelBitmap(data, width, height);
    }
}

namespace GrapeCity.Documents.Pdf
{
    internal partial class GcPdfDocument
    {
        private StructTreeRoot _structTreeRoot;

        /// <summary>How the text maps group a page's text into lines and paragraphs.</summary>
        public RecognitionOptions RecognitionOptions { get; set; } = new AcrobatLikeRecognitionOptions();

        /// <summary>The logical structure (the catalog's StructTreeRoot), read on first use.</summary>
        public StructTreeRoot StructTreeRoot
        {
            get
            {
                if (_structTreeRoot == null)
                {
                    _structTreeRoot = new StructTreeRoot(this);
                    if (Root != null && Root.TryGetDict("StructTreeRoot", out var st, false))
                        _structTreeRoot.Read(this, st);
                }
                return _structTreeRoot;
            }
        }
    }
}
