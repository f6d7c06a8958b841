using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;

/// <summary>
/// Class for decoding images in PDF files.
/// </summary>
internal static class PdfImageDecoder
{
    /// <summary>
    /// Decodes an image object and if successful creates the image data.
    /// </summary>
    /// <param name="image">Adapter for creating the image.</param>
    /// <param name="resources">Resources in document to use for reference</param>
    /// <param name="pdfImage">PDF image object to create image from.</param>
    /// <returns>True if the image is created.</returns>
    public static bool TryDecodeImage(DecodedImage image, System.Collections.Generic.Dictionary<string, object> resources, PdfObject pdfImage)
    {
        try
        {
            byte[] da = pdfImage.GetDecodedBytes();

            // Check the filters are supported
            bool supportedFilter = true;
            string filterName = pdfImage.GetName("/Filter") ?? pdfImage.GetName("/F");

            if (filterName != null)
            {
                supportedFilter = supportedFilter && (filterName == "/FlateDecode"
                    || filterName == "/LZWDecode"
                    || filterName == "/CCITTFaxDecode"
                    || filterName == "/ASCII85Decode"
                    || filterName == "/DCTDecode"
                    || filterName == "/ASCIIHexDecode"
                    || filterName == "/AHx"
                    || filterName == "/RunLengthDecode"
                    || filterName == "/RL"
                    || filterName == "/JBIG2Decode"
                    || filterName == "/JPXDecode"
                    || filterName == "/CCF"
                    || filterName == "/Fl"
                    || filterName == "/A85");
            }
            else
            {
                object uncastFilters = pdfImage.GetObject("/Filter") ?? pdfImage.GetObject("/F");
                object unpackedFilters = null;

                if (uncastFilters != null && uncastFilters is PdfObject)
                {
                    unpackedFilters = (uncastFilters as PdfObject).Value;
                }
                else
                {
                    unpackedFilters = pdfImage.GetObject("/Filter") ?? pdfImage.GetObject("/F");
                }

                System.Collections.Generic.List<object> filters = unpackedFilters as System.Collections.Generic.List<object>;

                if (filters != null)
                {
                    foreach (object obj in filters)
                    {
                        filterName = obj as string;
                        supportedFilter = supportedFilter && (filterName == "/FlateDecode"
                            || filterName == "/LZWDecode"
                            || filterName == "/CCITTFaxDecode"
                            || filterName == "/ASCII85Decode"
                            || filterName == "/DCTDecode"
                            || filterName == "/ASCIIHexDecode"
                            || filterName == "/AHx"
                            || filterName == "/RunLengthDecode"
                            || filterName == "/RL"
                            || filterName == "/JBIG2Decode"
                            || filterName == "/JPXDecode"
                            || filterName == "/CCF"
                            || filterName == "/Fl"
                            || filterName == "/A85");
                    }
                }
            }

            if (supportedFilter)
            {
                // Image parameters
                int width = int.Parse(pdfImage.GetName("/Width") ?? pdfImage.GetName("/W"));
                int height = int.Parse(pdfImage.GetName("/Height") ?? pdfImage.GetName("/H"));

                // Load the image based on the filter.
                if (DecodeFiltered(image, resources, pdfImage, da, filterName, width, height))
                {
                    return true;
                }
            }

            // Try to decode the image data directly.
            if (image.Load(da))
            {
                // .NET framework does not decode CMYK jpeg image correctly.
                if (filterName == "/DCTDecode")
                {
                    // We will check if the first pixel is a color. If it is then we may have a CMYK jpeg image. .NET draws
                    // black CMYK jpeg images as black with alpha = 0.
                    System.Drawing.Color pixel1 = image.GetPixel(0, 0);
                    if (s_details != null && pixel1.ToArgb() == 0)
                    {
                        int width = int.Parse(pdfImage.GetName("/Width") ?? pdfImage.GetName("/W"));
                        int height = int.Parse(pdfImage.GetName("/Height") ?? pdfImage.GetName("/H"));
                        int detailsWidth = int.Parse(s_details.GetName("/Width") ?? s_details.GetName("/W"));
                        int detailsHeight = int.Parse(s_details.GetName("/Height") ?? s_details.GetName("/H"));

                        // If the first part of the image is transparent and it has the same size
                        // as the previous non-transparent image then this image is rejected.
                        if(width == detailsWidth && height == detailsHeight)
                        {
                            return false;
                        }
                    }

                    if (pixel1.ToArgb() != 0)
                    {
                        s_details = pdfImage;
                    }
                    else
                    {
                        s_details = null;
                    }
                }
                else
                {
                    s_details = null;
                }
                return true;
            }

            return false;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Decodes an image object that has a defined valid filter.
    /// </summary>
    /// <param name="image">Adapter for creating the image.</param>
    /// <param name="resources">Resources in document to use for reference</param>
    /// <param name="pdfImage">PDF image object to create image from.</param>
    /// <param name="da">array of bytes containing the filtered data</param>
    /// <param name="filterName">Name of filter used to encode the data.</param>
    /// <param name="width">Width of the image.</param>
    /// <param name="height">Height of the image.</param>
    /// <returns>True if the image is successfully decoded. False if it could not be regognized or decoded.</returns>
    private static bool DecodeFiltered(DecodedImage image, System.Collections.Generic.Dictionary<string, object> resources, PdfObject pdfImage, byte[] da,
                                       string filterName, int width, int height)
    {
        // Try the decoders selected by the filter
        if (DecodeBitmaps(image, resources, pdfImage, da, filterName, width, height))
        {
            return true;
        }

        bool isDone = false;
        bool imageMask = object.Equals(pdfImage.GetObject("/ImageMask") ?? pdfImage.GetObject("/IM"), "true");

        if (imageMask)
        {
            isDone = DrawImageMask(image, pdfImage, width, height, da);
        }
        else
        {
            string cs = null;
            object csValue = pdfImage.GetObject("/ColorSpace") ?? pdfImage.GetObject("/CS");
            if (csValue is string && resources != null)
            {
                object resolved = null;
                resources.TryGetValue(csValue as string, out resolved);
                System.Collections.Generic.List<object> csCol = PdfObject.AsList(resolved);
                if (csCol != null)
                {
                    cs = csCol[0].ToString();
                }
                else
                {
                    cs = csValue.ToString();
                }
            }
            else if (csValue is string && resources == null)
            {
                cs = csValue.ToString();
            }
            else
            {
                System.Collections.Generic.List<object> cl = PdfObject.AsList(csValue);
                if (cl != null)
                {
                    cs = cl[0].ToString();
                }
                else if (csValue is PdfObject)
                {
                    cs = ((PdfObject)csValue).Value as string;
                }
            }
            isDone = DecodeBitmaps(image, resources, pdfImage, da, filterName, width, height, cs, false);
        }

        if (!isDone)
        {
            isDone = DrawImageSeparation(image, resources, pdfImage, width, height, da);
        }

        return isDone;
    }

    /// <summary>
    /// Decodes an image object based on its filter.
    /// </summary>
    /// <param name="image">Adapter for creating the image.</param>
    /// <param name="resources">Resources in document to use for reference</param>
    /// <param name="pdfImage">PDF image object to create image from.</param>
    /// <param name="da">array of bytes containing the filtered data</param>
    /// <param name="filterName">Name of filter used to encode the data.</param>
    /// <param name="width">Width of the image.</param>
    /// <param name="height">Height of the image.</param>
    /// <returns>True if the image is successfully decoded. False if it could not be regognized or decoded.</returns>
    private static bool DecodeBitmaps(DecodedImage image, System.Collections.Generic.Dictionary<string, object> resources, PdfObject pdfImage, byte[] da,
                                      string filterName, int width, int height)
    {
        bool isDone = false;

        // Try to create the bitmap from the filtered data
        if (filterName == "/JPXDecode")
        {
            isDone = DrawJPXDecode(image, resources, pdfImage, width, height, da);
        }
        else if (filterName == "/CCITTFaxDecode" || filterName == "/CCF" || filterName == "/RunLengthDecode" || filterName == "/RL"
                 || filterName == "/JBIG2Decode")
        {
            isDone = DrawCCITTDecode(image, pdfImage, width, height, da);
        }
        else if (filterName == "/FlateDecode" || filterName == "/Fl")
        {
            isDone = DrawImageMask(image, pdfImage, width, height, da);
        }
        else if (filterName == "/DCTDecode")
        {
            isDone = image.Load(da);
        }

        return isDone;
    }

    /// <summary>
    /// Decodes an image object based on its color space.
    /// </summary>
    /// <param name="image">Adapter for creating the image.</param>
    /// <param name="resources">Resources in document to use for reference</param>
    /// <param name="pdfImage">PDF image object to create image from.</param>
    /// <param name="da">array of bytes containing the filtered data</param>
    /// <param name="filterName">Name of filter used to encode the data.</param>
    /// <param name="width">Width of the image.</param>
    /// <param name="height">Height of the image.</param>
    /// <param name="colorspace">Name of the color space.</param>
    /// <param name="alternate">True if the color space is the alternate of an ICC based color space.</param>
    /// <returns>True if the image is successfully decoded. False if it could not be regognized or decoded.</returns>
    private static bool DecodeBitmaps(DecodedImage image, System.Collections.Generic.Dictionary<string, object> resources, PdfObject pdfImage, byte[] da,
                                      string filterName, int width, int height, string colorspace, bool alternate)
    {
        bool isDone = false;

        switch (colorspace)
        {
            case "/DeviceGray":
            case "/G":
                // If the data is not a valid Bitmap then create it manually
                if (filterName == "/DCTDecode")
                {
                    isDone = image.Load(da);
                }
                else
                {
                    isDone = DecodeGrayImage(image, pdfImage, width, height, new MemoryStream(da), false, alternate);
                }
                break;
            case "/DeviceRGB":
            case "/CalRGB":
            case "/RGB":
                isDone = DrawRBGSimpleFlate(image, pdfImage, width, height, da);
                break;
            case "/DeviceCMYK":
            case "/CalCMYK":
            case "/CMYK":
                isDone = DrawCMYKSimpleFlate(image, pdfImage, width, height, da);
                break;
            case "/ICCBased":
                isDone = DrawICCBased(image, resources, pdfImage, da, filterName, width, height);
                break;
            case "/Indexed":
            case "/I":
                isDone = DrawSimpleFlateIndexed(image, resources, pdfImage, width, height, da);
                break;
        }

        return isDone;
    }

    private static bool DrawICCBased(DecodedImage image, Dictionary<string, object> resources, PdfObject pdfImage, byte[] da,
                                      string filterName, int width, int height)
    {
        bool isDone = false;
        object csValue = pdfImage.GetObject("/ColorSpace") ?? pdfImage.GetObject("/CS");

        System.Collections.Generic.List<object> csCol = PdfObject.AsList(csValue);
        if (csCol == null && resources.TryGetValue(csValue.ToString(), out object temp))
        {
            csCol = PdfObject.AsList(temp);
        }
        if (csCol != null)
        {
            if (csCol.Count == 2 && csCol[0].ToString() == "/ICCBased" && csCol[1] is PdfObject)
            {
                object alternate = (csCol[1] as PdfObject).GetObject("/Alternate");
                if (alternate != null)
                {
                    return DecodeBitmaps(image, resources, pdfImage, da, filterName, width, height, alternate.ToString(), true);
                }
                else
                {
                    return DrawRBGSimpleFlate(image, pdfImage, width, height, da);
                }
            }
        }
        return isDone;
    }

    /// <summary>
    /// Draw the image using an uncompacted RBG image based on the number of bits per color component.
    /// </summary>
    /// <param name="image">Adapter for creating the image.</param>
    /// <param name="pdfImage">PDF object to load the image size and bits per component.</param>
    /// <param name="width">Width of the image.</param>
    /// <param name="height">Height of the image.</param>
    /// <param name="da">Bytes containing the color values for the RBG image.</param>
    /// <returns>True if the image transformation is possible with the size and bits per component.</returns>
    /// <remarks>
    /// Mask values are stored one sample after another.
    /// A mask within the range is [m, m+1, n, n+1, o, o+1] where m+1 is greater than m and n + 1 is greater than n.
    /// </remarks>
    private static bool DrawRBGSimpleFlate(DecodedImage image, PdfObject pdfImage, int width, int height, byte[] da)
    {
        int bitsPerComponent;
        if (!pdfImage.TryGetInt("/BitsPerComponent", out bitsPerComponent) && !pdfImage.TryGetInt("/BPC", out bitsPerComponent))
        {
            return false;
        }

        if (!(bitsPerComponent == 1 || bitsPerComponent == 2 || bitsPerComponent == 4 || bitsPerComponent == 8 || bitsPerComponent == 16))
        {
            return false;
        }

        int bitsPerPixel = width * bitsPerComponent * 3;
        int widthRbgBytes = bitsPerPixel / 8;
        if (bitsPerPixel % 8 != 0)
        {
            widthRbgBytes++;
        }
        if (widthRbgBytes * height > da.Length)
        {
            return false;
        }

        byte[] mask = null;
        System.Collections.Generic.List<object> m = pdfImage.GetObject("/Mask") as System.Collections.Generic.List<object>;
        if (m != null && m.Count == 6)
        {
            mask = new byte[6];
            for (int i = 0; i < 6; i++)
            {
                mask[i] = byte.Parse(m[i].ToString());
            }
        }

        int daLength = da.Length;

        switch (bitsPerComponent)
        {
            case 1:
            case 2:
            case 4:
                byte hexA = (byte)(0xFF >> 8 - bitsPerComponent);
                int samplesPerByte = 8 / bitsPerComponent;
                int componentI = samplesPerByte - 1;
                int i1 = 0;
                int daI = 0;
                for (; i1 < height; i1++)
                {
                    byte source = da[daI];
                    for (int j = 0; j < width; j++)
                    {
                        // Row for horizontal
                        byte r = (byte)((source >> (componentI * bitsPerComponent)) & hexA);
                        componentI--;
                        if (componentI < 0)
                        {
                            componentI = samplesPerByte - 1;
                            daI++;
                            // Make sure we are still in the array.
                            if (daI < daLength)
                            {
                                source = da[daI];
                            }
                        }

                        byte g = (byte)((source >> (componentI * bitsPerComponent)) & hexA);
                        componentI--;
                        if (componentI < 0)
                        {
                            componentI = samplesPerByte - 1;
                            daI++;
                            // Make sure we are still in the array.
                            if (daI < daLength)
                            {
                                source = da[daI];
                            }
                        }

                        byte b1 = (byte)((source >> (componentI * bitsPerComponent)) & hexA);
                        componentI--;
                        if (componentI < 0)
                        {
                            componentI = samplesPerByte - 1;
                            daI++;
                            // Make sure we are still in the array.
                            if (daI < daLength)
                            {
                                source = da[daI];
                            }
                        }
                        byte alpha = Alpha(r, g, b1, mask);

                        image.SetPixel(j, i1, C1.Win.Interop.C1Colors.FromArgb(alpha, (byte)(r * 255 / hexA), (byte)(g * 255 / hexA), (byte)(b1 * 255 / hexA)));
                    }

                    // Move onto the next line. A line must start with a new byte.
                    if (componentI != samplesPerByte - 1)
                    {
                        daI++;
                    }
                }
                break;

            case 8:
                int height8 = 0;
                int daI8 = 0;
                for (; height8 < height; height8++)
                {
                    for (int width8 = 0; width8 < width; width8++)
                    {
                        // Row for horizontal
                        byte r = da[daI8++];
                        byte g = da[daI8++];
                        byte b1 = da[daI8++];
                        byte alpha = Alpha(r, g, b1, mask);

                        image.SetPixel(width8, height8, C1.Win.Interop.C1Colors.FromArgb(alpha, r, g, b1));
                    }
                }
                break;

            case 16:
                // The high order byte is used for each color.
                int height16 = 0;
                int daI16 = 0;
                for (; height16 < height; height16++)
                {
                    for (int width16 = 0; width16 < width; width16++)
                    {
                        // Row for horizontal
                        byte r = da[daI16];
                        daI16 += 2;
                        byte g = da[daI16];
                        daI16 += 2;
                        byte b1 = da[daI16];
                        daI16 += 2;
                        byte alpha = Alpha(r, g, b1, mask);

                        image.SetPixel(width16, height16, C1.Win.Interop.C1Colors.FromArgb(alpha, r, g, b1));
                    }
                }
                break;
        }

        return true;
    }

    /// <summary>
    /// Create the alpha channel color defined in the mask.
    /// </summary>
    /// <param name="r">Red channel.</param>
    /// <param name="g">Green channel.</param>
    /// <param name="b">Blue channel.</param>
    /// <param name="mask">Transparency mask. (m1, m2, m3, n1, n2, n3)</param>
    /// <returns>0 if the color is masked else 255 for no transparency.</returns>
    private static byte Alpha(byte r, byte g, byte b, byte[] mask)
    {
        if (mask != null)
        {
            // If the color is within the expected range then the alpha is 0.
            if (r >= mask[0] && r <= mask[1] && g >= mask[2] && g <= mask[3] && b >= mask[4] && b <= mask[5])
            {
                return 0; // transparent
            }
        }
        return 255;
    }

    /// <summary>
    /// Draw the image using an uncompacted CMYK image.
    /// </summary>
    /// <param name="image">Adapter for creating the image.</param>
    /// <param name="pdfImage">PDF object to load the image size and bits per component.</param>
    /// <param name="width">Width of the image.</param>
    /// <param name="height">Height of the image.</param>
    /// <param name="da">Array of bytes containing the color values for the CMYK image.</param>
    /// <returns>True if the image transformation is possible with the size and bits per component.</returns>
    private static bool DrawCMYKSimpleFlate(DecodedImage image, PdfObject pdfImage, int width, int height, byte[] da)
    {
        if (da.Length == width * height * 4)
        {
            int i = 0;
            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    System.Drawing.Color color = CmykToRgb(da[i], da[i + 1], da[i + 2], da[i + 3]);
                    image.SetPixel(k, j, color);
                    i += 4;
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Create an RGB color from a CMYK image.
    /// </summary>
    /// <param name="c">Cyan</param>
    /// <param name="m"> Magenta</param>
    /// <param name="y">Yellow</param>
    /// <param name="k">Black</param>
    /// <returns>RGB color representation of the src in CMYK color space.</returns>
    /// <remarks>
    /// R = 255 x (1-C) x (1-K)
    /// G = 255 x (1-M) x (1-K)
    /// B = 255 x (1-Y) x (1-K)
    /// </remarks>
    private static System.Drawing.Color CmykToRgb(byte c, byte m, byte y, byte k)
    {
        double cDouble = c;
        double mDouble = m;
        double yDouble = y;
        double kDouble = k;

        // byte contains [0,255] and we need [0,1].
        double c1 = cDouble / 255;
        mDouble /= 255;
        yDouble /= 255;
        kDouble /= 255;

        double red = c1 * (1 - kDouble) + kDouble;
        double green = mDouble * (1 - kDouble) + kDouble;
        double blue = yDouble * (1 - kDouble) + kDouble;

        return C1.Win.Interop.C1Colors.FromArgb(255, (byte)((1 - red) * 255 + 0.5), (byte)((1 - green) * 255 + 0.5), (byte)((1 - blue) * 255 + 0.5));
    }

    /// <summary>
    /// Draw the image using a 1-bit per pixel image mask.
    /// </summary>
    /// <param name="image">Adaptor to create the image.</param>
    /// <param name="pdfImage">PDF object to load the image size and bits per component.</param>
    /// <param name="width">Width of the image.</param>
    /// <param name="height">Height of the image.</param>
    /// <param name="da">Bytes containing the color to draw as pars of an image.</param>
    /// <returns>True if the image was drawn.</returns>
    private static bool DrawImageMask(DecodedImage image, PdfObject pdfImage, int width, int height, byte[] da)
    {
        bool imageMask = object.Equals(pdfImage.GetObject("/ImageMask") ?? pdfImage.GetObject("/IM"), "true");

        // A pixel of 0 means paint the pixel with the current color.
        {
            if (object.Equals(pdfImage.GetObject("/BitsPerComponent") ?? pdfImage.GetObject("/BPC"), "1") ||
                (pdfImage.GetObject("/Decode") == null & imageMask))
            {
                uint decode = 0;
                System.Drawing.Color zero = C1.Win.Interop.C1Colors.Black;
                System.Drawing.Color one = C1.Win.Interop.C1Colors.Transparent;
                if (imageMask)
                {
                    System.Collections.Generic.List<object> col = null;
                    object dec = pdfImage.GetObject("/Decode");
                    if (dec != null)
                    {
                        col = PdfObject.AsList(dec);
                    }

                    if (col != null)
                    {
                        // 0 or 1 only
                        double d = 0;
                        if (!double.TryParse(col[0].ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
                        {
                            return false;
                        }
                        decode = (uint)d;
                    }
                    if (decode == 1)
                    {
                        System.Drawing.Color temp = zero;
                        zero = one;
                        one = temp;
                    }
                }
                else
                {
                    // Allow decoding of monochrome images.
                    System.Collections.Generic.List<object> col = pdfImage.GetObject("/Mask") as System.Collections.Generic.List<object>;
                    if (col != null && col.Count == 2 && col[0].ToString() == "1" && col[1].ToString() == "1")
                    {
                        zero = C1.Win.Interop.C1Colors.White;
                        one = C1.Win.Interop.C1Colors.Black;
                    }
                    else
                    {
                        // Check for a mask color indexed to black 
                        col = PdfObject.AsList(pdfImage.GetObject("/ColorSpace") ?? pdfImage.GetObject("/CS"));
                        if (col != null && col.Count == 4 && object.Equals(col[0], "/Indexed") && object.Equals(col[1], "/DeviceRGB") && object.Equals(col[2], "1"))
                        {
                            byte[] da2 = col[3] as byte[];
                            if (da2 == null)
                            {
                                PdfObject paletteObject = col[3] as PdfObject;
                                if (paletteObject != null)
                                {
                                    da2 = paletteObject.GetDecodedBytes();
                                    if (da2 != null && da2.Length == 0)
                                    {
                                        // If there was an error in the filter the color table will be empty.
                                        da2 = null;
                                    }
                                }
                            }

                            if (da2 != null)
                            {
                                zero = Grey(true, 0, da2);
                                one = Grey(true, 1, da2);
                            }
                        }
                    }
                }

                int pos = 0;
                for (int j = 0; j < height; j++)
                {
                    for (int i = 0; i < width; i = i + 8)
                    {
                        // Read a new byte each new row and every 8 bits.
                        byte temp = da[pos++];
                        for (int k = 0; k < 8; k++)
                        {
                            if (i + k < width)
                            {
                                // Get the current bit
                                System.Drawing.Color color = ((temp >> (7 - k)) & 1) == 0 ? zero : one;
                                image.SetPixel(i + k, j, color);
                            }
                        }
                    }
                }

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Draw the image from 1-bit per pixel data.
    /// </summary>
    /// <param name="image">Adapter for creating the image.</param>
    /// <param name="pdfImage">PDF object to load the image size and bits per component.</param>
    /// <param name="width">Width of the image.</param>
    /// <param name="height">Height of the image.</param>
    /// <param name="da">Array of bytes containing the color values for the image.</param>
    /// <returns>True if the image transformation is possible with the size and bits per component.</returns>
    private static bool DrawCCITTDecode(DecodedImage image, PdfObject pdfImage, int width, int height, byte[] da)
    {
        int restbits = (8 - width % 8) % 8;
        if (da.Length == (width + restbits) * height / 8)
        {
            // Check if we have image mask around and jump to the function to do it.
            if (object.Equals(pdfImage.GetObject("/ImageMask") ?? pdfImage.GetObject("/IM"), "true"))
            {
                return DrawImageMask(image, pdfImage, width, height, da);
            }

            int pos = 0;

            System.Drawing.Color zero = C1.Win.Interop.C1Colors.Black;
            System.Drawing.Color one = C1.Win.Interop.C1Colors.White;

            // Check for an indexed RGB or a gray color space
            bool indexedGray = false;
            bool indexedRgb = false;
            byte[] buf = null;

            object cs = pdfImage.GetObject("/ColorSpace") ?? pdfImage.GetObject("/CS");
            System.Collections.Generic.List<object> col = PdfObject.AsList(cs);
            if (col != null && col.Count == 4 && object.Equals(col[0], "/Indexed") && object.Equals(col[1], "/DeviceRGB") && object.Equals(col[2], "1"))
            {
                indexedRgb = true;
                buf = col[3] as byte[] ?? (col[3] as PdfObject)?.GetDecodedBytes();
            }
            else if (cs != null && cs is string)
            {
                if ((cs as string) == "/DeviceGray")
                {
                    indexedGray = true;
                }
            }
            else if (cs != null && cs is PdfObject && object.Equals((cs as PdfObject).Value, "/DeviceGray"))
            {
                indexedGray = true;
            }
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j = j + 8)
                {
                    // Read a new byte only every 8 bits.
                    byte temp = da[pos++];
                    for (int k = 0; k < 8; k++)
                    {
                        if (j + k < width)
                        {
                            // Get the current bit
                            int curBit = (temp >> (7 - k)) & 1;
                            System.Drawing.Color color;
                            if (indexedRgb | indexedGray)
                            {
                                color = Grey(indexedRgb, curBit, buf);
                            }
                            else
                            {
                                color = curBit == 0 ? zero : one;
                            }
                            image.SetPixel(j + k, i, color);
                        }
                    }
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Create a grey image with or without a byte array.
    /// </summary>
    /// <param name="indexedRgb">True to take the color from the indexed RGB color table.</param>
    /// <param name="curBit">The 1-bit pixel value from the image data.</param>
    /// <param name="buf">Color value to use for a color image.</param>
    /// <returns>Color of the pixel.</returns>
    private static System.Drawing.Color Grey(bool indexedRgb, int curBit, byte[] buf = null)
    {
        if (indexedRgb)
        {
            return C1.Win.Interop.C1Colors.FromArgb(255, buf[3 * curBit], buf[3 * curBit + 1], buf[3 * curBit + 2]);
        }
        else
        {
            // Simple color matching to match the 1-bit compression scheme
            return C1.Win.Interop.C1Colors.FromArgb(255, (byte)(curBit * 255), (byte)(curBit * 255), (byte)(curBit * 255));
        }
    }

    /// <summary>
    /// Draw the image using an uncompacted image with the indexed color space.
    /// </summary>
    /// <param name="image">Adapter for creating the image.</param>
    /// <param name="pdfImage">PDF object to load the image size and bits per component.</param>
    /// <param name="width">Width of the image.</param>
    /// <param name="height">Height of the image.</param>
    /// <param name="da">Array of bytes containing the color values for the image.</param>
    /// <returns>True if the image transformation is possible with the size and bits per component.</returns>
    private static bool DrawSimpleFlateIndexed(DecodedImage image, System.Collections.Generic.Dictionary<string, object> resources, PdfObject pdfImage, int width, int height, byte[] da)
    {
        object cs = pdfImage.GetObject("/ColorSpace") ?? pdfImage.GetObject("/CS");
        if (cs is string && resources != null)
        {
            resources.TryGetValue(cs as string, out cs);
        }
        System.Collections.Generic.List<object> col = PdfObject.AsList(cs);
        int bitsPerComponent = 8;
        string bpC = (pdfImage.GetObject("/BitsPerComponent") ?? pdfImage.GetObject("/BPC")) as string;
        if (bpC != null)
        {
            bitsPerComponent = int.Parse(bpC);
        }

        if (col != null && col.Count >= 4 && col[0].ToString() == "/Indexed")
        {
            int baseNum = int.Parse(col[2].ToString());

            // If the data is a stream use the correct read at the end.
            byte[] buf;
            PdfObject lookupObject = col[3] as PdfObject;
            if (lookupObject != null)
            {
                buf = lookupObject.GetDecodedBytes();
            }
            else
            {
                buf = col[3] as byte[];
            }

            string baseN = col[1] as string;

            ColorSpace table = null;

            if (baseN == null)
            {
                PdfObject iccProfile = col[1] as PdfObject;
                if (iccProfile != null)
                {
                    // Normal is to have another colorspace after /ICCBased
                    System.Collections.Generic.List<object> icc = iccProfile.Value as System.Collections.Generic.List<object>;
                    if (icc != null && icc.Count == 2 && icc[0] is string)
                    {
                        if (((string)icc[0]).Equals("/ICCBased"))
                        {
                            iccProfile = icc[1] as PdfObject;
                            if (iccProfile != null)
                            {
                                baseN = iccProfile.GetObject("/Alternate") as string;
                                string numberOfComponents = iccProfile.GetObject("/N") as string;
                                if(string.IsNullOrEmpty(baseN) && !string.IsNullOrEmpty(numberOfComponents))
                                {
                                    switch (int.Parse(numberOfComponents))
                                    {
                                        case 1:
                                            baseN = "/DeviceGray";
                                            break;
                                        case 3:
                                            baseN = "/DeviceRGB";
                                            break;
                                        case 4:
                                            baseN = "/DeviceCMYK";
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            baseN = icc[0] as string;
                        }
                    }
                    else
                    {
                        table = ColorSpace.FromPdfObject(iccProfile);
                    }
                }
            }

            byte[] transparent2 = null;

            // Set the transparency color if a Mask is specified.
            System.Collections.Generic.List<object> transparent = pdfImage.GetObject("/Mask") as System.Collections.Generic.List<object>;
            if (transparent != null && transparent.Count == 2)
            {
                transparent2 = new byte[2];
                for (int i = 0; i < 2; i++)
                {
                    transparent2[i] = byte.Parse(transparent[i].ToString());
                }
            }

            // Set the image pixels.
            int daPos = 0;
            for (int i = 0; i < height; i++)
            {
                int source = 0;
                int sourceBits = 0;
                for (int j = 0; j < width; j++)
                {
                    if (sourceBits < bitsPerComponent)
                    {
                        source <<= 8;
                        source |= da[daPos++];
                        sourceBits += 8;
                    }

                    // Shift the bits
                    int index = source >> (sourceBits - bitsPerComponent);
                    source = source ^ (index << (sourceBits - bitsPerComponent));
                    sourceBits -= bitsPerComponent;

                    System.Drawing.Color color;
                    if (transparent2 != null && transparent2[0] <= index && transparent2[1] >= index)
                    {
                        color = C1.Win.Interop.C1Colors.Transparent;
                    }
                    else if (table != null)
                    {
                        color = table.ToColorFromBytes(buf, index);
                    }
                    else
                    {
                        // Try to match one of the 4 color spaces.
                        color = GetColor(buf, baseN, index);
                    }
                    image.SetPixel(j, i, color);
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Compute the expected color from the color component and color table.
    /// </summary>
    /// <param name="buf">Bytes containing the color of the pixel.</param>
    /// <param name="baseN">Name of the current color space.</param>
    /// <param name="index">Location of the color in the buffer</param>
    /// <returns>Color value for the buffer, color space, and index.</returns>
    private static System.Drawing.Color GetColor(byte[] buf, string baseN, int index)
    {
        switch (baseN)
        {
            case "/DeviceGray":
                return C1.Win.Interop.C1Colors.FromArgb(255, buf[index], buf[index], buf[index]);
            case "/DeviceRGB":
            case "/CalRGB":
                return C1.Win.Interop.C1Colors.FromArgb(255, buf[index * 3], buf[index * 3 + 1], buf[index * 3 + 2]);
            case "/DeviceCMYK":
                return CmykToRgb(buf[index * 4], buf[index * 4 + 1], buf[index * 4 + 2], buf[index * 4 + 3]);
            default:
                return C1.Win.Interop.C1Colors.Black;
        }
    }

    /// <summary>
    /// Draw the image using an uncompacted image with the separation color space.
    /// </summary>
    /// <param name="image">Adapter for creating the image.</param>
    /// <param name="pdfImage">PDF object to load the image size and bits per component.</param>
    /// <param name="width">Width of the image.</param>
    /// <param name="height">Height of the image.</param>
    /// <param name="da">Array of bytes containing the color values for the image.</param>
    /// <returns>True if the image transformation is possible with the size and bits per component.</returns>
    private static bool DrawImageSeparation(DecodedImage image, System.Collections.Generic.Dictionary<string, object> resources, PdfObject pdfImage, int width, int height, byte[] da)
    {
        object cs = pdfImage.GetObject("/ColorSpace") ?? pdfImage.GetObject("/CS");
        if (cs is string && resources != null)
        {
            resources.TryGetValue(cs as string, out cs);
        }

        System.Collections.Generic.List<object> col = PdfObject.AsList(cs);
        int bitsPerComponent = 8;
        string bpC = (pdfImage.GetObject("/BitsPerComponent") ?? pdfImage.GetObject("/BPC")) as string;
        if (bpC != null)
        {
            bitsPerComponent = int.Parse(bpC);
        }

        if (col != null && col.Count >= 4 && col[0].ToString() == "/Separation")
        {
            bool isBlack = col[1].ToString() == "/Black";

            // Set the image pixels.
            int daPos = 0;
            for (int i = 0; i < height; i++)
            {
                int source = 0;
                int sourceBits = 0;
                for (int j = 0; j < width; j++)
                {
                    if (sourceBits < bitsPerComponent)
                    {
                        source <<= 8;
                        source |= da[daPos++];
                        sourceBits += 8;
                    }

                    // Shift the bits
                    byte index = (byte)(source >> sourceBits - bitsPerComponent);
                    source = source ^ (index << (sourceBits - bitsPerComponent));
                    sourceBits -= bitsPerComponent;
                    index = (byte)(index * 255 / ((1 << bitsPerComponent) - 1));

                    if (isBlack)
                    {
                        // Invert
                        index = (byte)(0xFF ^ index);
                    }

                    System.Drawing.Color color = C1.Win.Interop.C1Colors.FromArgb(255, index, index, index);
                    image.SetPixel(j, i, color);
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Draw the image using an uncompacted JPXDecode image.
    /// </summary>
    /// <param name="image">Adapter for creating the image.</param>
    /// <param name="pdfImage">PDF object to load the image size and bits per component.</param>
    /// <param name="width">Width of the image.</param>
    /// <param name="height">Height of the image.</param>
    /// <param name="da">Array of bytes containing the color values for the JPX image.</param>
    /// <returns>True if the image is loaded.</returns>
    private static bool DrawJPXDecode(DecodedImage image, System.Collections.Generic.Dictionary<string, object> resources, PdfObject pdfImage, int width, int height, byte[] da)
    {
        // Component can only be 1, 3 or 4.
        int components;

        // [row][pixel components]
        byte[][] jp2Image = CSJ2K.J2kImage.FromBytes(da, out components);

        // Set the image pixels.
        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                byte alpha;
                byte red;
                byte green;
                byte blue;
                if (components == 1 || components == 3)
                {
                    alpha = 255;
                    blue = jp2Image[i][j * 3];
                    green = jp2Image[i][j * 3 + 1];
                    red = jp2Image[i][j * 3 + 2];
                }
                else
                {
                    alpha = jp2Image[i][j * 4];
                    blue = jp2Image[i][j * 4 + 1];
                    green = jp2Image[i][j * 4 + 2];
                    red = jp2Image[i][j * 4 + 3];
                }

                System.Drawing.Color color = C1.Win.Interop.C1Colors.FromArgb(alpha, red, green, blue);
                image.SetPixel(j, i, color);
            }
        }

        return true;
    }

    /// <summary>
    /// Draw the image using a simple compression technique for gray scale pixel information.
    /// </summary>
    /// <param name="image">Adapter for creating the image.</param>
    /// <param name="pdfImage">PDF object to load the image size and bits per component.</param>
    /// <param name="width">Width of the image.</param>
    /// <param name="height">Height of the image.</param>
    /// <param name="da">Array of bytes containing the color values for the image.</param>
    /// <param name="useAlpha">True to use the gray value as alpha over white, else gray scale.</param>
    /// <param name="isMask">True to decode the data as gray values whatever the color space.</param>
    /// <returns>True if the image transformation is possible with the size and bits per component.</returns>
    public static bool DecodeGrayImage(DecodedImage image, PdfObject pdfImage, int width, int height, Stream da, bool useAlpha, bool isMask)
    {
        object cs = pdfImage.GetObject("/ColorSpace") ?? pdfImage.GetObject("/CS");
        string csString = null;
        if (cs != null)
        {
            csString = cs as string;
            if (csString == null && cs is PdfObject)
            {
                csString = ((PdfObject)cs).Value as string;
            }
        }

        // Number of bits per component
        int bitsPerComponent = 8;
        string bpC = (pdfImage.GetObject("/BitsPerComponent") ?? pdfImage.GetObject("/BPC")) as string;
        if (bpC != null)
        {
            bitsPerComponent = int.Parse(bpC);
        }

        if (csString == "/DeviceGray" | isMask)
        {
            double coeff = 255.0 / (Math.Pow(2, Math.Min(bitsPerComponent, 8)) - 1);

            System.Collections.Generic.List<object> decodeList = null;
            System.Collections.Generic.List<byte> doInverse = null;
            object ddDecode = pdfImage.GetObject("/Decode");
            if (ddDecode != null)
            {
                decodeList = PdfObject.AsList(ddDecode);
                if (decodeList != null)
                {
                    doInverse = new System.Collections.Generic.List<byte>();
                    foreach (object obj in decodeList)
                    {
                        double temp = 0;
                        if (!double.TryParse(obj.ToString().Replace(',', '.'), System.Globalization.NumberStyles.Float, bs_enUSInfo, out temp))
                        {
                            return false;
                        }
                        doInverse.Add((byte)temp);
                    }
                }
            }

            // Set the image pixels.
            for (int i = 0; i < height; i++)
            {
                int source = 0;
                int sourceBits = 0;
                for (int j = 0; j < width; j++)
                {
                    while (sourceBits < bitsPerComponent)
                    {
                        source <<= 8;
                        source |= da.ReadByte();
                        sourceBits += 8;
                    }

                    // Shift the bits
                    int sample = source >> sourceBits - bitsPerComponent;
                    source = source ^ (sample << (sourceBits - bitsPerComponent));
                    sourceBits -= bitsPerComponent;
                    byte index = (byte)(bitsPerComponent > 8 ? sample >> (bitsPerComponent - 8) : sample);

                    if (doInverse != null && doInverse.Count >= 2)
                    {
                        index = (byte)(doInverse[0] * ((1 << Math.Min(bitsPerComponent, 8)) - 1) + index * (doInverse[1] - doInverse[0]));
                    }

                    // Convert to RGB
                    index = (byte)(index * coeff);
                    // a - r - g - b
                    System.Drawing.Color color = useAlpha ? C1.Win.Interop.C1Colors.FromArgb(index, 255, 255, 255) : C1.Win.Interop.C1Colors.FromArgb(255, index, index, index);

                    image.SetPixel(j, i, color);
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Culture to use for culture specific conversions.
    /// </summary>
    private static System.Globalization.CultureInfo bs_enUSInfo = System.Globalization.CultureInfo.CreateSpecificCulture("en-GB");

    /// <summary>
    /// The last JPEG image object whose first pixel was not transparent.
    /// </summary>
    private static PdfObject s_details = null;
}
