/*
 * Decodes uncompressed PDF image masks, stored one bit per pixel with rows padded to whole bytes.
 * DecodeMask returns the raw bits as a Mask, complemented when Decode is [1 0]. DecodeInt paints a
 * bitmap with the unmasked color for clear bits and the masked color for set bits, and swaps the
 * two colors when Decode is [1 0].
 */
namespace GrapeCity.Documents.Pdf.ImageDecoder
{
    using GrapeCity.Documents.Common;
    using GrapeCity.Documents.Imaging;
    using GrapeCity.Documents.Pdf.Localization;
    using GrapeCity.Documents.Pdf.Spec;
    using GrapeCity.Documents.Pdf.Util;
    using System;

    #region ImageMaskDecoder

    internal class ImageMaskDecoder : ImageDecoder
    {
        #region object model

        public static readonly ImageMaskDecoder Instance = new ImageMaskDecoder();

        #endregion object model

        #region ** overrides

        protected override Mask DecodeMask(GcPdfDocument doc, IPdfImageDef pid, IPdfStream stream, int width,
            int height)
        {
            // The whole stream is read into one array, keeping the padded row layout that
            // Mask.IsMasked indexes.
            var data = new byte[stream.Stream.Length];
            stream.Stream.Read(data, 0, data.Length);
            // Decode [1 0] reverses the meaning of every bit, so each byte is complemented;
            // padding bits flip as well, but IsMasked never tests them for columns inside the
            // width.
            if ((pid.Decode != null) && (pid.Decode.Length == 2) && FC.EQ(pid.Decode[0], 1) &&
                FC.EQ(pid.Decode[1], 0))
            {
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = (byte) ~data[i];
                }
            }

            return new Mask(data, width);
        }

        protected override unsafe GcBitmap DecodeInt(GcPdfDocument doc, IPdfImageDef pid, IPdfStream stream,
            System.Drawing.Color currentUnmaskedColor, System.Drawing.Color maskedColor, Mask imageMask,
            int width, int height, SoftMask softMask, out bool maskColorsAreUsed)
        {
            // Here Decode [1 0] is handled by swapping the two colors rather than altering the
            // data.
            if ((pid.Decode != null) && (pid.Decode.Length == 2) && FC.EQ(pid.Decode[0], 1) &&
                FC.EQ(pid.Decode[1], 0))
            {
                // invert:
                var x = currentUnmaskedColor;
                currentUnmaskedColor = maskedColor;
                maskedColor = x;
            }

            // Every pixel takes one of the two colors, so masked colors are always reported as
            // used.
            maskColorsAreUsed = true;
            var res = GrapeCity.Documents.Pdf.Util.PdfUtil.CreateBitmap(width, height, false);
            try
            {
                // Row size in bytes, rounded up: width 10 gives 2.
                int dataWidth = width / 8;
                if ((width % 8) != 0)
                {
                    dataWidth++;
                }

                var data = new byte[dataWidth];
                unchecked
                {
                    uint unmaskedVal = (uint) currentUnmaskedColor.ToArgb();
                    uint maskedVal = (uint) maskedColor.ToArgb();
                    for (int y = 0; y < height; y++)
                    {
                        // A row shorter than expected throws, and the catch disposes the bitmap.
                        if (stream.Stream.Read(data, 0, dataWidth) != dataWidth)
                        {
                            throw new Exception(Strings.ImageDecoder_InvalidImageData);
                        }

                        int x = 0;
                        int k = 0;
                        while (x < width)
                        {
                            byte d = data[k];
                            // Walks the bits from the most significant; the loop stops at the
                            // image width, so padding bits in a row's last byte are ignored.
                            for (byte b = 0x80; (b != 0) && (x < width); b >>= 1, x++)
                            {
                                res[x, y] = ((d & b) == 0) ? unmaskedVal : maskedVal;
                            }

                            k++;
                        }
                    }
                }

                return res;
            }
            catch
            {
                res.Dispose();
                throw;
            }
        }

        #endregion ** overrides
    }

    #endregion ImageMaskDecoder
}
