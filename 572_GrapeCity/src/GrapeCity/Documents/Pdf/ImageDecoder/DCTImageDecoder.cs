/*
 * Decodes DCT (JPEG) image streams into ARGB bitmaps and gray soft masks, using the PdfJs-port
 * JPEG core to get rows of interleaved 8-bit samples. DecodeInt passes each pixel's samples
 * through the image's color space and decode array. It picks YCbCr, YCCK, RGB or CMYK handling
 * from the decoded component count, the Adobe segment and the ColorTransform parameter. Per pixel,
 * a soft mask comes first, then the explicit image mask, then the color-key mask; a masked pixel
 * gets the caller's masked color and sets maskColorsAreUsed. DecodeSoftMask builds the
 * one-byte-per-pixel alpha plane that ImageDecoder.Decode hands to whichever decoder handles the
 * base image.
 */
namespace GrapeCity.Documents.Pdf.ImageDecoder
{
    using GrapeCity.Documents.Common;
    using GrapeCity.Documents.Imaging;
    using GrapeCity.Documents.Imaging.SixLabors.Metadata;
    using GrapeCity.Documents.Imaging.SixLabors.PdfJsPort;
    using GrapeCity.Documents.Imaging.SixLabors.PdfJsPort.Components;
    using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
    using GrapeCity.Documents.Pdf.Graphics.Images;
    using GrapeCity.Documents.Pdf.Localization;
    using GrapeCity.Documents.Pdf.Spec;
    using System;

    #region DCTImageDecoder

    internal class DCTImageDecoder : ImageDecoder
    {
        #region object model

        /// <summary>
        /// Shared instance that ImageDecoder.GetDecoder returns for DCTDecode streams. The class
        /// has no per-image fields and each call creates its own JPEG decoder, so one instance
        /// serves every image.
        /// </summary>
        public static readonly DCTImageDecoder Instance = new DCTImageDecoder();

        #endregion object model

        #region ** overrides

        /// <summary>
        /// Builds an alpha plane from a single-component 8-bit JPEG. Each decoded sample is mapped
        /// through the gray decode array by DeviceGray.DecodeSoftMaskColor and stored row-major,
        /// one byte per pixel, so SoftMask.GetAlpha(x, y) reads data[y * width + x]. A bit depth
        /// other than 8, or a decoded component count other than one, throws before any output is
        /// built.
        /// </summary>
        protected override SoftMask DecodeSoftMask(GcPdfDocument doc, IPdfImageDef pid, IPdfStream stream,
            int width, int height)
        {
            int componentCount = DeviceGray.Instance.ColorComponentCount;
            int bpc = pid.BitsPerComponent;
            if (bpc != 8)
            {
                throw new Exception(string.Format(Strings.ImageDecoder_UnsupportedBitsPerComponent, bpc));
            }
            // If the mask's Decode array is missing or is not exactly two entries long,
            // GetDecodeArray falls back to the gray default for 8 bits.
            var decode = GetDecodeArray(pid.Decode, DeviceGray.Instance, bpc);

            // The using block disposes the JPEG decoder even when the component-count check throws
            // and leaves the block early.
            using (var decoder = new PdfJsJpegDecoderCore(false))
            {
                ImageMetadata metadata;
                // Decoded samples are read back row by row: GetRow yields a buffer plus the row's
                // start offset, so every read indexes buf[bufStart + column].
                var pa = decoder.Decode(stream.Stream, width, height, out metadata);
                if (pa.NumberOfComponents != componentCount)
                {
                    throw new Exception(string.Format(Strings.ImageDecoder_DCTFilterColorComponentCountMismatch,
                        pa.NumberOfComponents, componentCount));
                }

                // Exactly width × height bytes, one alpha per pixel with no row padding, which
                // matches how SoftMask.GetAlpha indexes.
                byte[] data = new byte[width * height];
                int dataIndex = 0;
                for (int y = 0; y < height; y++)
                {
                    byte[] buf;
                    int bufStart;
                    pa.GetRow(y, out buf, out bufStart);
                    // j counts columns within the current row and restarts at zero for each row,
                    // while dataIndex runs across the whole output; with one component per pixel,
                    // j always equals x.
                    int j = 0;
                    for (int x = 0; x < width; x++, j++, dataIndex++)
                    {
                        data[dataIndex] = DeviceGray.Instance.DecodeSoftMaskColor(buf[j + bufStart], decode);
                    }
                }
                return new SoftMask(data, width);
            }
        }

        /// <summary>
        /// Converts the JPEG samples to ARGB pixels in a new width × height bitmap. A color-key
        /// mask whose item count differs from the color space's component count is dropped. A
        /// decoded component count that differs from the color space's is accepted and used from
        /// then on. One-component images without a soft mask use a 256-entry lookup table; every
        /// other case switches on the decoded component count, and any count other than 1, 3 or 4
        /// throws.
        /// </summary>
        protected override unsafe GcBitmap DecodeInt(GcPdfDocument doc, IPdfImageDef pid, IPdfStream stream,
            System.Drawing.Color currentUnmaskedColor, System.Drawing.Color maskedColor, Mask imageMask,
            int width, int height, SoftMask softMask, out bool maskColorsAreUsed)
        {
            var colorSpace = pid.ColorSpace;
            if (colorSpace == null)
            {
                throw new Exception(Strings.ImageDecoder_ColorSpaceNotSpecified);
            }

            int componentCount = colorSpace.ColorComponentCount;
            if (componentCount <= 0)
            {
                throw new Exception(string.Format(Strings.ImageDecoder_ColorSpaceCanNotBeUsedWithImages,
                    colorSpace.GetType().Name));
            }

            int bpc = pid.BitsPerComponent;
            if (bpc != 8)
            {
                throw new Exception(string.Format(Strings.ImageDecoder_UnsupportedBitsPerComponent, bpc));
            }

            var colorMask = pid.Mask as ColorMask;
            // A color-key mask needs one range per component; when the count differs, the mask is
            // ignored rather than rejected, so the image still decodes, just without color keying.
            if (colorMask != null && (colorMask.Items.Count != componentCount))
            {
                colorMask = null;
            }

            maskColorsAreUsed = false;
            // unchecked lets the negative result that ToArgb returns for colors with alpha 0x80 or
            // more be reinterpreted as uint; for example, opaque white, -1, becomes 0xFFFFFFFF.
            unchecked
            {
                uint maskedColorVal = (uint)maskedColor.ToArgb();
                // The ColorTransform decode parameter stays null when absent, so each
                // component-count case below can supply its own default.
                int? colorTransform =
                    (stream.DecodeParams == null) ? (int?) null : stream.DecodeParams.GetInt("ColorTransform");
                // The decode pairs are built for the declared color space, before the JPEG's
                // actual component count is known.
                var decode = GetDecodeArray(pid.Decode, colorSpace, bpc);

                using (var decoder = new PdfJsJpegDecoderCore(false))
                {
                    ImageMetadata metadata;
                    var pa = decoder.Decode(stream.Stream, width, height, out metadata);
                    if (pa.NumberOfComponents != componentCount)
                    {
                        // From here on componentCount follows the actual JPEG data, so cmpVals
                        // below has a slot for every sample of a pixel.
                        componentCount = pa.NumberOfComponents;
                    }

                    // Everything after the bitmap is created runs inside try, so any throw,
                    // including the unsupported-count default, disposes the bitmap before
                    // rethrowing.
                    var res = GrapeCity.Documents.Pdf.Util.PdfUtil.CreateBitmap(width, height, false);
                    try
                    {
                        int[] cmpVals = new int[componentCount];

                        // Fast path: with one component and no soft mask, a pixel's color depends
                        // only on its byte value, so all 256 possible results are computed once up
                        // front.
                        if (componentCount == 1 && softMask == null)
                        {
                            uint[] colors = new uint[256];
                            for (int i = 0; i < 256; i++)
                            {
                                cmpVals[0] = i;
                                // Alpha 255 with no matte gives opaque colors; for example,
                                // colors[200] caches the decoded color for sample 200 and is
                                // reused for every pixel holding that byte.
                                colorSpace.TryDecodeColor(cmpVals, decode, null, 255, out colors[i]);
                            }

                            // pixels correspond to colors 1:1:
                            for (int y = 0; y < height; y++)
                            {
                                byte[] buf;
                                int bufStart;
                                pa.GetRow(y, out buf, out bufStart);

                                for (int x = 0; x < width; x++)
                                {
                                    uint color;
                                    // The explicit image mask is checked before the color-key
                                    // mask. Either one replaces the pixel with the masked color
                                    // and records that masked colors appear in the output.
                                    if (imageMask != null && imageMask.IsMasked(x, y))
                                    {
                                        color = maskedColorVal;
                                        maskColorsAreUsed = true;
                                    }
                                    else if (colorMask == null)
                                    {
                                        color = colors[buf[x + bufStart]];
                                    }
                                    else
                                    {
                                        // The color-key test needs the raw sample in cmpVals, so
                                        // its single slot is refilled before IsMasked is called.
                                        int cv = buf[x + bufStart];
                                        cmpVals[0] = cv;
                                        if (colorMask.IsMasked(cmpVals))
                                        {
                                            color = maskedColorVal;
                                            maskColorsAreUsed = true;
                                        }
                                        else
                                        {
                                            color = colors[cv];
                                        }
                                    }

                                    res[x, y] = color;
                                }
                            }
                        }
                        else
                        {
                            // Switches on the decoded component count, which equals componentCount
                            // after the adjustment above, so cmpVals is sized to match.
                            switch (pa.NumberOfComponents)
                            {
                                case 1:
                                {
                                    uint res1;
                                    for (int y = 0; y < height; y++)
                                    {
                                        byte[] buf;
                                        int bufStart;
                                        pa.GetRow(y, out buf, out bufStart);
                                        for (int x = 0; x < width; x++)
                                        {
                                            // With a soft mask, the pixel's alpha and the mask's
                                            // Matte go into TryDecodeColor, and the image and
                                            // color-key masks are not consulted for that pixel.
                                            if (softMask != null)
                                            {
                                                cmpVals[0] = buf[x + bufStart];
                                                colorSpace.TryDecodeColor(cmpVals, decode, softMask.Matte,
                                                    softMask.GetAlpha(x, y), out res1);
                                            }
                                            else if (imageMask != null && imageMask.IsMasked(x, y))
                                            {
                                                res1 = maskedColorVal;
                                                maskColorsAreUsed = true;
                                            }
                                            else
                                            {
                                                cmpVals[0] = buf[x + bufStart];
                                                if (colorMask != null && colorMask.IsMasked(cmpVals))
                                                {
                                                    res1 = maskedColorVal;
                                                    maskColorsAreUsed = true;
                                                }
                                                else
                                                {
                                                    colorSpace.TryDecodeColor(cmpVals, decode, null, 255, out res1);
                                                }
                                            }

                                            res[x, y] = res1;
                                        }
                                    }
                                }
                                    break;
                                case 3:
                                    // When the parameter is absent, three components default to
                                    // ColorTransform 1, the YCbCr branch.
                                    if (colorTransform == null)
                                    {
                                        colorTransform = 1;
                                    }

                                    // If an Adobe segment is present, its own flag alone decides,
                                    // with 1 meaning YCbCr; without one, the ColorTransform
                                    // parameter decides. For example, no Adobe segment and
                                    // ColorTransform 0 takes the plain RGB branch, and an Adobe
                                    // flag of 0 does the same even when ColorTransform is 1.
                                    if (decoder.IsAdobe && (decoder.Adobe.ColorTransform == c_AdobeColorTransformYCbCr) ||
                                        !decoder.IsAdobe && colorTransform == 1)
                                    {
                                        // YCbCr
                                        for (int y = 0; y < height; y++)
                                        {
                                            byte[] buf;
                                            int bufStart;
                                            pa.GetRow(y, out buf, out bufStart);
                                            // k walks the row's interleaved samples, three per
                                            // pixel, and restarts at zero for each row.
                                            int k = 0;
                                            for (int x = 0; x < width; x++)
                                            {
                                                uint resVal;
                                                if (softMask != null)
                                                {
                                                    int Y = buf[bufStart + k++];
                                                    int Cb = buf[bufStart + k++] & 0xff;
                                                    int Cr = buf[bufStart + k++] & 0xff;
                                                    // Samples are converted to RGB first, so both
                                                    // TryDecodeColor and the color-key test see RGB
                                                    // values, not YCbCr.
                                                    PdfJsYCbCrToRgbTables.YCbCr_to_RGB(Y, Cb, Cr,
                                                        out cmpVals[0], out cmpVals[1], out cmpVals[2]);
                                                    colorSpace.TryDecodeColor(cmpVals, decode, softMask.Matte,
                                                        softMask.GetAlpha(x, y), out resVal);
                                                }
                                                else if (imageMask != null && imageMask.IsMasked(x, y))
                                                {
                                                    resVal = maskedColorVal;
                                                    maskColorsAreUsed = true;
                                                    // A masked pixel still advances k past its three
                                                    // samples, so the next pixel reads its own samples
                                                    // rather than this pixel's.
                                                    k += 3;
                                                }
                                                else
                                                {
                                                    int Y = buf[bufStart + k++];
                                                    int Cb = buf[bufStart + k++] & 0xff;
                                                    int Cr = buf[bufStart + k++] & 0xff;
                                                    PdfJsYCbCrToRgbTables.YCbCr_to_RGB(Y, Cb, Cr,
                                                        out cmpVals[0], out cmpVals[1], out cmpVals[2]);
                                                    if (colorMask != null && colorMask.IsMasked(cmpVals))
                                                    {
                                                        resVal = maskedColorVal;
                                                        maskColorsAreUsed = true;
                                                    }
                                                    else
                                                    {
                                                        colorSpace.TryDecodeColor(cmpVals, decode, null, 255,
                                                            out resVal);
                                                    }
                                                }

                                                res[x, y] = resVal;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int y = 0; y < height; y++)
                                        {
                                            byte[] buf;
                                            int bufStart;
                                            pa.GetRow(y, out buf, out bufStart);
                                            int k = 0;
                                            for (int x = 0; x < width; x++)
                                            {
                                                uint resVal;
                                                if (softMask != null)
                                                {
                                                    // Non-transformed branch: the three samples go to
                                                    // the color space unchanged, in stored order.
                                                    cmpVals[0] = buf[bufStart + k++];
                                                    cmpVals[1] = buf[bufStart + k++];
                                                    cmpVals[2] = buf[bufStart + k++];
                                                    colorSpace.TryDecodeColor(cmpVals, decode, softMask.Matte,
                                                        softMask.GetAlpha(x, y), out resVal);
                                                }
                                                else if (imageMask != null && imageMask.IsMasked(x, y))
                                                {
                                                    resVal = maskedColorVal;
                                                    maskColorsAreUsed = true;
                                                    k += 3;
                                                }
                                                else
                                                {
                                                    cmpVals[0] = buf[bufStart + k++];
                                                    cmpVals[1] = buf[bufStart + k++];
                                                    cmpVals[2] = buf[bufStart + k++];
                                                    if (colorMask != null && colorMask.IsMasked(cmpVals))
                                                    {
                                                        resVal = maskedColorVal;
                                                        maskColorsAreUsed = true;
                                                    }
                                                    else
                                                    {
                                                        colorSpace.TryDecodeColor(cmpVals, decode, null, 255,
                                                            out resVal);
                                                    }
                                                }

                                                res[x, y] = resVal;
                                            }
                                        }
                                    }

                                    break;
                                case 4:
                                    // When the parameter is absent, four components default to
                                    // ColorTransform 0, the plain CMYK branch.
                                    if (colorTransform == null)
                                    {
                                        colorTransform = 0;
                                    }

                                    // YCCK is chosen when an Adobe segment's flag is 2 or when
                                    // ColorTransform is 1. Unlike the three-component case, a
                                    // ColorTransform of 1 selects YCCK even if an Adobe segment
                                    // with another flag is present.
                                    if (decoder.IsAdobe && (decoder.Adobe.ColorTransform == c_AdobeColorTransformYCCK) ||
                                        colorTransform == 1)
                                    {
                                        // YCCK
                                        for (int y = 0; y < height; y++)
                                        {
                                            byte[] buf;
                                            int bufStart;
                                            pa.GetRow(y, out buf, out bufStart);
                                            int k = 0;
                                            for (int x = 0; x < width; x++)
                                            {
                                                uint resVal;
                                                if (softMask != null)
                                                {
                                                    int Y = buf[bufStart + k++];
                                                    int Cb = buf[bufStart + k++];
                                                    int Cr = buf[bufStart + k++];
                                                    int K = buf[bufStart + k++];

                                                    // YccK_to_CMYK yields only C, M and Y; K is copied
                                                    // unchanged into the fourth slot.
                                                    PdfJsYCbCrToRgbTables.YccK_to_CMYK(Y, Cb, Cr, K,
                                                        out cmpVals[0], out cmpVals[1], out cmpVals[2]);
                                                    cmpVals[3] = K;
                                                    colorSpace.TryDecodeColor(cmpVals, decode, softMask.Matte,
                                                        softMask.GetAlpha(x, y), out resVal);
                                                }
                                                else if (imageMask != null && imageMask.IsMasked(x, y))
                                                {
                                                    resVal = maskedColorVal;
                                                    maskColorsAreUsed = true;
                                                    // A masked pixel skips all four of its samples,
                                                    // keeping k aligned for the next pixel.
                                                    k += 4;
                                                }
                                                else
                                                {
                                                    int Y = buf[bufStart + k++];
                                                    int Cb = buf[bufStart + k++];
                                                    int Cr = buf[bufStart + k++];
                                                    int K = buf[bufStart + k++];

                                                    PdfJsYCbCrToRgbTables.YccK_to_CMYK(Y, Cb, Cr, K,
                                                        out cmpVals[0], out cmpVals[1], out cmpVals[2]);
                                                    cmpVals[3] = K;
                                                    // The color-key test runs on the converted CMYK
                                                    // values, not on the raw YCCK samples.
                                                    if (colorMask != null && colorMask.IsMasked(cmpVals))
                                                    {
                                                        resVal = maskedColorVal;
                                                        maskColorsAreUsed = true;
                                                    }
                                                    else
                                                    {
                                                        colorSpace.TryDecodeColor(cmpVals, decode, null, 255,
                                                            out resVal);
                                                    }
                                                }

                                                res[x, y] = resVal;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // CMYK
                                        for (int y = 0; y < height; y++)
                                        {
                                            byte[] buf;
                                            int bufStart;
                                            pa.GetRow(y, out buf, out bufStart);
                                            int k = 0;
                                            for (int x = 0; x < width; x++)
                                            {
                                                uint resVal;
                                                if (softMask != null)
                                                {
                                                    // Plain CMYK: the four samples go to the color space
                                                    // unchanged.
                                                    cmpVals[0] = buf[bufStart + k++];
                                                    cmpVals[1] = buf[bufStart + k++];
                                                    cmpVals[2] = buf[bufStart + k++];
                                                    cmpVals[3] = buf[bufStart + k++];
                                                    colorSpace.TryDecodeColor(cmpVals, decode, softMask.Matte,
                                                        softMask.GetAlpha(x, y), out resVal);
                                                }
                                                else if (imageMask != null && imageMask.IsMasked(x, y))
                                                {
                                                    resVal = maskedColorVal;
                                                    maskColorsAreUsed = true;
                                                    k += 4;
                                                }
                                                else
                                                {
                                                    cmpVals[0] = buf[bufStart + k++];
                                                    cmpVals[1] = buf[bufStart + k++];
                                                    cmpVals[2] = buf[bufStart + k++];
                                                    cmpVals[3] = buf[bufStart + k++];
                                                    if (colorMask != null && colorMask.IsMasked(cmpVals))
                                                    {
                                                        resVal = maskedColorVal;
                                                        maskColorsAreUsed = true;
                                                    }
                                                    else
                                                    {
                                                        colorSpace.TryDecodeColor(cmpVals, decode, null, 255,
                                                            out resVal);
                                                    }
                                                }

                                                res[x, y] = resVal;
                                            }
                                        }
                                    }

                                    break;
                                // Any other decoded component count, for example 2, is rejected;
                                // the catch below disposes the bitmap before the exception
                                // propagates.
                                default:
                                    throw new Exception(
                                        string.Format(Strings.ImageDecoder_DCTFilterUnsupportedColorComponentCount,
                                            pa.NumberOfComponents));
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
            }
        }

        #endregion ** overrides

        #region ** constants

        /// <summary>
        /// Values of the Adobe segment's transform flag; DecodeInt compares
        /// decoder.Adobe.ColorTransform against 1 and 2 to choose the YCbCr and YCCK conversions.
        /// </summary>
        private const byte
            c_AdobeColorTransformUnknown = 0,
            c_AdobeColorTransformYCbCr = 1,
            c_AdobeColorTransformYCCK = 2;

        #endregion
    }

    #endregion DCTImageDecoder
}
