/*
 * Image contracts used for drawing: IPdfImage adds inline and mask flags, builds a GcBitmap from
 * an unmasked and a masked color, and supplies a cache key; IPdfImageEx also returns a render
 * bitmap plus a disposal flag.
 */
namespace GrapeCity.Documents.Pdf
{
    internal interface IPdfImage : GrapeCity.Documents.Drawing.IImage, System.IDisposable
    {
        bool InlineImage { get; }
        bool ImageMask { get; }
        Imaging.GcBitmap GetNativeImage(
            System.Drawing.Color currentUnmaskedColor, System.Drawing.Color maskedColor);
        object GetCacheKey();
    }

    internal interface IPdfImageEx : IPdfImage
    {
        Imaging.GcBitmap GetRenderImage(System.Drawing.Color currentUnmaskedColor, System.Drawing.Color maskedColor,
            out bool disposeAfterUsage);
    }
}
