/*
 * Decodes PDF image objects into GcBitmaps. ImageDecoder.Decode picks a decoder for each stream by
 * its filter, decodes any soft mask and explicit image mask, then decodes the base image through
 * the subclass's DecodeInt. Masks whose size equals the image's are applied per pixel inside
 * DecodeInt; masks of another size are decoded again afterwards, resized with nearest-neighbor
 * scaling and merged into the result's alpha channel or masked color. Subclasses override
 * DecodeInt and, where they support them, DecodeMask or DecodeSoftMask, whose base versions throw.
 * GetDecodeArray turns a PDF Decode array into per-component offset and scale pairs.
 */
namespace GrapeCity.Documents.Pdf.ImageDecoder
{
    using GrapeCity.Documents.Common;
    using GrapeCity.Documents.Imaging;
    using GrapeCity.Documents.Pdf.Graphics;
    using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
    using GrapeCity.Documents.Pdf.Graphics.Images;
    using GrapeCity.Documents.Pdf.Localization;
    using GrapeCity.Documents.Pdf.Spec;
    using PdfUtil = GrapeCity.Documents.Pdf.Util.PdfUtil;
    using System;
    using System.Drawing;
    using System.Text;

    #region ColorComponentDecode

    /// <summary>
    /// Linear mapping for one color component: Dmin plus sample × Coef spans Dmin to Dmax over the
    /// full sample range. GetDecodeArray builds these pairs.
    /// </summary>
    internal struct ColorComponentDecode
    {
        public float Dmin;
        public float Coef;

        public ColorComponentDecode(float dmin, float coef)
        {
            Dmin = dmin;
            Coef = coef;
        }
    }

    #endregion ColorComponentDecode

    #region ImageDecoder

    internal abstract class ImageDecoder
    {
        #region mask

        /// <summary>
        /// One-bit-per-pixel mask, read most significant bit first, with each row padded to a whole
        /// number of bytes; a set bit means the pixel is masked.
        /// </summary>
        protected class Mask
        {
            #region object model

            public readonly int RowStride;
            public readonly byte[] Data;

            public Mask(byte[] data, int width)
            {
                Data = data;
                // Bytes per row, rounded up: for example, width 10 gives 2, and the second byte
                // holds only columns 8 and 9.
                RowStride = (int) Math.Ceiling((double) (width) / 8);
            }

            #endregion object model

            #region public

            public bool IsMasked(int x, int y)
            {
                // Example: with RowStride 2, x = 9 and y = 3 read byte 2 × 3 + 1 = 7 and test bit
                // 0x80 >> 1 = 0x40.
                return (Data[RowStride * y + (x / 8)] & (0x80 >> (x % 8))) != 0;
            }

            #endregion public
        }

        #endregion mask

        #region soft mask

        /// <summary>
        /// Per-pixel alpha plane, one byte per pixel in row-major order with no padding. Matte is
        /// not set by the constructor; Decode assigns it from the mask image after the decoder
        /// builds the data.
        /// </summary>
        protected class SoftMask
        {
            #region object model

            public readonly int Width;
            public readonly byte[] Data;
            public float[] Matte;

            public SoftMask(byte[] data, int width)
            {
                Data = data;
                Width = width;
            }

            #endregion object model

            #region public

            public byte GetAlpha(int x, int y)
            {
                return Data[y * Width + x];
            }

            #endregion public
        }

        #endregion soft mask

        #region public

        /// <summary>
        /// Entry point: validates the size, decodes the masks, decodes the image, then reconciles
        /// masks whose size differs from the image's. The soft mask takes precedence: when one
        /// exists, an explicit image mask is used only inside DecodeInt and only if it matches the
        /// image size; an image mask of another size is not applied at all.
        /// </summary>
        public static GcBitmap Decode(GcPdfDocument doc, IPdfImageDef pid, System.Drawing.Color currentUnmaskedColor,
            System.Drawing.Color maskedColor, out bool maskColorsAreUsed)
        {
            int width = pid.Width;
            if (width <= 0)
            {
                throw new Exception(string.Format(Strings.ImageDecoder_InvalidWidth, width));
            }

            int height = pid.Height;
            if (height <= 0)
            {
                throw new Exception(string.Format(Strings.ImageDecoder_InvalidHeight, height));
            }

            PdfImage sMask = pid.SoftMask;
            SoftMask sm = null;

            // Same-size soft mask: decoded now so that DecodeInt can fold its alpha into each
            // pixel; Matte is copied from the mask image.
            if (sMask != null && sMask.Width == width && sMask.Height == height)
            {
                using (IPdfStream sms = sMask.GetStream())
                {
                    sm = GetDecoder(sMask, sms).DecodeSoftMask(doc, sMask, sms, width, height);
                    sm.Matte = sMask.Matte;
                }
            }

            var im = pid.Mask as PdfImage;
            Mask m = null;
            // Same-size image mask: decoded with the mask's own decoder and handed to DecodeInt.
            if (im != null && im.Width == width && im.Height == height)
            {
                using (IPdfStream s = im.GetStream())
                {
                    m = GetDecoder(im, s).DecodeMask(doc, im, s, im.Width, im.Height);
                }
            }

            GcBitmap res;

            using (IPdfStream s = pid.GetStream())
            {
                res = GetDecoder(pid, s).DecodeInt(doc, pid, s, currentUnmaskedColor, maskedColor, m, width, height,
                    sm, out maskColorsAreUsed);
            }

            if (sMask != null)
            {
                // Different-size soft mask: the target takes the larger value in each dimension.
                // For example, an image of 100×50 and a mask of 200×40 give 200×50, so both the
                // image and the mask are scaled to it.
                if (sMask.Width != width || sMask.Height != height)
                {
                    int rw = Math.Max(width, sMask.Width);
                    int rh = Math.Max(height, sMask.Height);
                    if (res.Width != rw || res.Height != rh)
                    {
                        // Nearest-neighbor resizing copies existing pixels without blending them.
                        GcBitmap resized =
                            res.Resize(rw, rh, InterpolationMode.NearestNeighbor);
                        res.Dispose();
                        res = resized;
                    }

                    using (IPdfStream s = sMask.GetStream())
                    {
                        // The soft mask is decoded here at its own size, because the earlier
                        // decode was skipped when the sizes differed.
                        sm = GetDecoder(sMask, s).DecodeSoftMask(doc, sMask, s, sMask.Width, sMask.Height);
                        sm.Matte = sMask.Matte;
                    }

                    if (sMask.Width != rw || sMask.Height != rh)
                    {
                        // The alpha plane is wrapped as a grayscale bitmap so it can go through
                        // the bitmap resize; the low byte of each resized pixel is then taken as
                        // alpha.
                        using (var smb = PdfUtil.CreateGrayscaleBitmap(sm.Data, sMask.Width, sMask.Height))
                        {
                            using (var smgb = smb.ToGcBitmap())
                            {
                                using (var smgbr = smgb.Resize(rw, rh, InterpolationMode.NearestNeighbor))
                                {
                                    for (int y = 0; y < rh; y++)
                                    {
                                        for (int x = 0; x < rw; x++)
                                        {
                                            uint resCol = res[x, y];

                                            byte a = (byte) smgbr[x, y];
                                            // Keeps the RGB bits and replaces the alpha: for
                                            // example, 0xFF336699 with a = 0x80 becomes
                                            // 0x80336699.
                                            resCol &= 0xffffff;
                                            resCol |= (uint) a << 24;

                                            res[x, y] = resCol;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // The mask already has the target size, so its alpha is read directly
                        // without resizing.
                        for (int y = 0; y < rh; y++)
                        {
                            for (int x = 0; x < rw; x++)
                            {
                                uint resCol = res[x, y];

                                byte a = sm.GetAlpha(x, y);
                                resCol &= 0xffffff;
                                resCol |= (uint) a << 24;

                                res[x, y] = resCol;
                            }
                        }
                    }
                }
            }
            else if (im != null)
            {
                // Different-size image mask: decoded again at its own size and merged into the
                // finished bitmap.
                if (im.Width != width || im.Height != height)
                {
                    using (IPdfStream s = im.GetStream())
                    {
                        m = GetDecoder(im, s).DecodeMask(doc, im, s, im.Width, im.Height);
                    }

                    // If the mask has more pixels, the image is scaled up to the mask's size and
                    // masked pixels are overwritten with the masked color; otherwise the mask is
                    // scaled to the image's size.
                    if (im.Width * im.Height > width * height)
                    {
                        int rw = im.Width;
                        int rh = im.Height;
                        GcBitmap resized = res.Resize(rw, rh, InterpolationMode.NearestNeighbor);
                        res.Dispose();
                        res = resized;

                        uint mm = (uint) maskedColor.ToArgb();
                        for (int y = 0; y < rh; y++)
                        {
                            for (int x = 0; x < rw; x++)
                            {
                                if (m.IsMasked(x, y))
                                {
                                    res[x, y] = mm;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The mask bits become a bilevel bitmap so they can be resized to the
                        // image size. Each result pixel is then made opaque where the resized
                        // pixel's low bit is 0 and fully transparent where it is 1.
                        using (var mb = PdfUtil.CreateBilevelBitmap(m.Data, im.Width, im.Height))
                        {
                            using (var mgb = mb.ToGcBitmap())
                            {
                                using (var mgbr = mgb.Resize(width, height, InterpolationMode.NearestNeighbor))
                                {
                                    for (int y = 0; y < height; y++)
                                    {
                                        for (int x = 0; x < width; x++)
                                        {
                                            uint resCol = res[x, y];

                                            byte a = (byte) ((mgbr[x, y] & 1) == 0 ? 255 : 0);
                                            resCol &= 0xffffff;
                                            resCol |= (uint) a << 24;

                                            res[x, y] = resCol;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return res;
        }

        #endregion public

        #region construction/destruction

        protected ImageDecoder()
        {
        }

        #endregion construction/destruction

        #region implementation

        /// <summary>
        /// Chooses the shared decoder instance for a stream's filter. Raw streams go to the
        /// image-mask decoder when the image is a mask and to the raw decoder otherwise; any other
        /// unlisted filter throws.
        /// </summary>
        private static ImageDecoder GetDecoder(IPdfImageDef pid, IPdfStream stream)
        {
            string filterName = stream.FilterType;

            switch (filterName)
            {
                case "DCTDecode":
                    return DCTImageDecoder.Instance;
                case "CCITTFaxDecode":
                    return CCITTFaxImageDecoder.Instance;
                case "Raw":
                    if (pid.IsImageMask)
                    {
                        return ImageMaskDecoder.Instance;
                    }

                    break;
                case "JBIG2Decode":
                    return JBIG2ImageDecoder.Instance;
                case "JPXDecode":
                    return JPXImageDecoder.Instance;
                default:
                    throw new Exception(Strings.ImageDecoder_UnsupportedImageFormat);
            }
            return RawImageDecoder.Instance;
        }

        protected static ColorComponentDecode[] GetDecodeArray(float[] decode, ColorSpace colorSpace,
            int bitsPerComponent)
        {
            // The largest sample value: for example, 8 bits give 255.
            int colorValueRange = (1 << bitsPerComponent) - 1;
            // A Decode array must hold a min and a max for each component; a missing or
            // wrong-length array falls back to the color space's default for this bit depth.
            if (decode == null || (decode.Length != colorSpace.ColorComponentCount * 2))
            {
                decode = colorSpace.GetDefaultDecode(bitsPerComponent);
            }

            ColorComponentDecode[] res = new ColorComponentDecode[decode.Length / 2];
            for (int i = 0; i < res.Length; i++)
            {
                float dmin = decode[i * 2];
                float dmax = decode[i * 2 + 1];
                // Example: [0 1] at 8 bits gives Dmin 0 and Coef 1/255, while the inverting [1 0]
                // gives Dmin 1 and Coef -1/255.
                res[i] = new ColorComponentDecode
                {
                    Dmin = dmin, Coef = (dmax - dmin) / (float) colorValueRange,
                };
            }

            return res;
        }

        #endregion implementation

        #region protected -----------

        /// <summary>
        /// Subclasses decode the base image here to a width × height bitmap. Decode passes in only
        /// masks that match the image size, and maskColorsAreUsed reports whether any pixel was
        /// given the masked color.
        /// </summary>
        protected abstract GcBitmap DecodeInt(GcPdfDocument doc, IPdfImageDef pid, IPdfStream stream,
            System.Drawing.Color currentUnmaskedColor, System.Drawing.Color maskedColor, Mask imageMask,
            int width, int height, SoftMask softMask, out bool maskColorsAreUsed);

        /// <summary>
        /// Base version throws; only decoders that can read a one-bit mask override it.
        /// </summary>
        protected virtual Mask DecodeMask(GcPdfDocument doc, IPdfImageDef pid, IPdfStream stream, int width,
            int height)
        {
            throw new Exception(string.Format(Strings.ImageDecoder_DecoderNotSupportMasks, GetType().Name));
        }

        /// <summary>
        /// Base version throws; only decoders that can produce an alpha plane override it.
        /// </summary>
        protected virtual SoftMask DecodeSoftMask(GcPdfDocument doc, IPdfImageDef pid, IPdfStream stream, int width,
            int height)
        {
            throw new Exception(string.Format(Strings.ImageDecoder_DecoderNotSupportSoftMasks, GetType().Name));
        }

        #endregion protected -----------
        
        #region unsafe

        /// <summary>
        /// Formats width × height 32-bit values from a contiguous buffer as 8-digit hex,
        /// space-separated, one CRLF-terminated line per row. Each row writes its first value
        /// before the loop, so max(width, 1) values are consumed per row. For example, width 2 and
        /// height 1 holding 0xFF000000 and 0x1 give FF000000 00000001 followed by CRLF.
        /// </summary>
        public static unsafe string DumpData(uint* data, int width, int height)
        {
            var sb = new StringBuilder();
            unchecked
            {
                for (int y = 0; y < height; y++)
                {
                    sb.Append(String.Format("{0:X8}", *data));
                    data++;
                    for (int x = 0; x < width - 1; x++)
                    {
                        sb.Append(String.Format(" {0:X8}", *data));
                        data++;
                    }

                    sb.Append("\r\n");
                }
            }

            return sb.ToString();
        }

        #endregion unsafe
    }

    #endregion ImageDecoder
}
