/*
 * Decodes JPEG 2000 streams with the jj2000 decoder. DecodeSoftMask turns the decoded image into a
 * one-byte-per-pixel alpha plane, using its blue channel and the gray decode array. DecodeInt
 * returns the decoded bitmap as is, applying none of the masks, decode array or colors it is
 * given, and reports no masked colors.
 */
namespace GrapeCity.Documents.Pdf.ImageDecoder
{
    using GrapeCity.Documents.Imaging;
    using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
    using GrapeCity.Documents.Pdf.Graphics.Images;
    using GrapeCity.Documents.Pdf.Localization;
    using GrapeCity.Documents.Pdf.Spec;
    using GrapeCity.Documents.Imaging.jpeg.jj2000.j2k.decoder;
    using System;

    /// <summary>
    ///     Decodes JPEG2000 images.
    /// </summary>
    internal class JPXImageDecoder : ImageDecoder
    {
        #region object model

        /// <summary>
        /// Shared instance that GetDecoder returns for JPXDecode streams; the class keeps no
        /// per-image state.
        /// </summary>
        public static readonly JPXImageDecoder Instance = new JPXImageDecoder();

        #endregion object model

        #region ** overrides

        protected override unsafe SoftMask DecodeSoftMask(GcPdfDocument doc, IPdfImageDef pid, IPdfStream stream,
            int width, int height)
        {
            int componentCount = DeviceGray.Instance.ColorComponentCount;
            int bpc = pid.BitsPerComponent;
            if (bpc != 8)
            {
                throw new Exception(string.Format(Strings.ImageDecoder_UnsupportedBitsPerComponent, bpc));
            }
            var decode = GetDecodeArray(pid.Decode, DeviceGray.Instance, bpc);
            using (var bitmap = Decoder.bitmapFromStreamWithDefaultParameterList(stream.Stream))
            {
                using (var am = bitmap.ToGrayscaleBitmap(ColorChannel.Blue, false))
                {
                    // The grayscale plane must match the requested size, because the output is
                    // filled by walking exactly width × height bytes.
                    if (am.PixelWidth != width || am.PixelHeight != height)
                    {
                        throw new Exception(string.Format(Strings.ImageDecoder_DCTFilterColorComponentCountMismatch,
                            componentCount, componentCount));
                    }
                    var data = new byte[width * height];
                    // RawData is read as one contiguous run of bytes, so row i of data starts at i
                    // × width.
                    var x = (byte*)am.RawData.ToPointer();
                    for (int i = 0; i < data.Length; i++)
                    {
                        data[i] = DeviceGray.Instance.DecodeSoftMaskColor(*x, decode);
                        x++;
                    }
                    return new SoftMask(data, width);
                }
            }
        }

        protected override GcBitmap DecodeInt(GcPdfDocument doc, IPdfImageDef pid, IPdfStream stream,
            System.Drawing.Color currentUnmaskedColor, System.Drawing.Color maskedColor, Mask imageMask,
            int width, int height, SoftMask softMask, out bool maskColorsAreUsed)
        {
            maskColorsAreUsed = false;
            // The bitmap keeps the size the JPEG 2000 data decodes to; Decode resizes it only when
            // it merges a soft mask or image mask of another size afterwards.
            return Decoder.bitmapFromStreamWithDefaultParameterList(stream.Stream);
        }

        #endregion ** overrides
    }
}
