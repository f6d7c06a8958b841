/*
 * Turns one PDF image XObject into pixels on an IPdfImage. GetImage checks the /Filter entry,
 * reads /Width and /Height, and hands the decoded stream bytes to RenderImage. RenderImage tries a
 * decoder chosen by filter, then one chosen by image mask or colour space, then a /Separation
 * decoder. If none of these succeeds, GetImage falls back to image.Load on the raw bytes. Each
 * decoder unpacks samples row by row and writes them through SetPixel. The static _dct field
 * carries state from one GetImage call to the next, so the order in which images are decoded
 * affects the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Windows.UI.Xaml;
using Windows.Data.Pdf;
using Windows.Storage.Streams;
using C1.Xaml.Pdf.Reader;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Input;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Xml.Serialization;
using System.Globalization;
using Windows.UI.Xaml.Media.Imaging;
using CSJ2K;

namespace C1.Xaml.Pdf.Reader
{
    internal static class PdfImageDecoder
    {
        /// <summary>
        /// The last /DCTDecode image object whose top-left pixel, after image.Load, was not fully
        /// transparent black (ARGB 0). It is shared by every GetImage call and is cleared after any
        /// image that takes the Load path and does not set it.
        /// </summary>
        private static PdfObject _dct;
        /// <summary>
        /// Returns true when pixels were written into image; any exception inside, such as a
        /// missing or non-numeric /Width, is swallowed and gives false. Control only reaches the
        /// Load fallback when the filter is unsupported or RenderImage returns false.
        /// </summary>
        public static bool GetImage(IPdfImage image, Dictionary<string, object> colorSpaceDict, PdfObject obj)
        {
            try
            {
                // Decode the image data.
                var imageData = obj.GetStreamData();

                // Get the filter of the image and check whether it is supported.
                bool supported = true;
                // A single filter name is read as a string; when /Filter holds an array, GetString
                // yields null and the else branch walks the list instead.
                string filter = obj.GetString("/Filter") ?? obj.GetString("/F");
                if (filter != null)
                {
                    supported &= filter == "/FlateDecode" || filter == "/LZWDecode" || filter == "/CCITTFaxDecode" ||
                                 filter == "/ASCII85Decode" || filter == "/DCTDecode" || filter == "/ASCIIHexDecode" ||
                                 filter == "/AHx" || filter == "/RunLengthDecode" || filter == "/RL" ||
                                 filter == "/JBIG2Decode" || filter == "/JPXDecode" || filter == "/CCF" ||
                                 filter == "/Fl" || filter == "/A85";
                }
                else
                {
                    // The filter may be an indirect object wrapping the array, so its Content is
                    // unwrapped before the list test.
                    object filterValue = obj.GetValue("/Filter")?? obj.GetValue("/F");
                    object content = null;
                    if (filterValue != null && filterValue is PdfObject)
                    {
                        content = (filterValue as PdfObject).Content;
                    }
                    else
                    {
                        content = obj.GetValue("/Filter") ?? obj.GetValue("/F");
                    }

                    // Every entry must be a known filter for supported to stay true. filter ends
                    // up holding the last entry, and that is the one RenderImage later switches
                    // on.
                    if (content is List<object> filterList)
                    {
                        foreach (object item in filterList)
                        {
                            filter = item as string;
                            supported &= filter == "/FlateDecode" || filter == "/LZWDecode" ||
                                         filter == "/CCITTFaxDecode" || filter == "/ASCII85Decode" || filter == "/DCTDecode" ||
                                         filter == "/ASCIIHexDecode" || filter == "/AHx" || filter == "/RunLengthDecode" ||
                                         filter == "/RL" || filter == "/JBIG2Decode" || filter == "/JPXDecode" ||
                                         filter == "/CCF" || filter == "/Fl" || filter == "/A85";
                        }
                    }
                }

                if (supported)
                {
                    // Set image pixels.
                    int width = int.Parse(obj.GetString("/Width") ?? obj.GetString("/W"));
                    int height = int.Parse(obj.GetString("/Height") ?? obj.GetString("/H"));
                    // A decoder failure here is not final: control falls through to image.Load on
                    // the same bytes.
                    if (RenderImage(image,colorSpaceDict,obj,imageData,filter,width,height))
                    {
                        return true;
                    }
                }
                if (image.Load(imageData))
                {
                    // For a DCT image whose first pixel is ARGB 0, the call reports failure when
                    // the previous remembered DCT image has the same width and height. For
                    // example, a 100x50 image that decodes to transparent black right after an
                    // opaque 100x50 DCT image returns false.
                    if (filter == "/DCTDecode")
                    {
                        var pixel = image.GetPixel(0, 0);
                        if ( _dct!=null && C1Colors.ToArgb(pixel)==0)
                        {
                            int width = int.Parse(obj.GetString("/Width") ?? obj.GetString("/W"));
                            int height = int.Parse(obj.GetString("/Height") ?? obj.GetString("/H"));
                            int png_w = int.Parse(_dct.GetString("/Width") ?? _dct.GetString("/W"));
                            int png_h = int.Parse(_dct.GetString("/Height") ?? _dct.GetString("/H"));
                            if (width==png_w && height == png_h)
                            {
                                return false;
                            }
                        }
                        // Only a DCT image with a non-zero first pixel becomes the reference for
                        // the next call.
                        if (C1Colors.ToArgb(pixel)!=0)
                        {
                            _dct =obj;
                        }
                        else
                        {
                            _dct = null;
                        }
                    }
                    else
                    {
                        _dct = null;
                    }
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Three stages run in turn: the filter-specific decoder, then the stencil-mask or
        /// colour-space decoder, and last the /Separation decoder when the earlier stage returned
        /// false.
        /// </summary>
        private static bool RenderImage(IPdfImage image, Dictionary<string, object> colorSpaceDict, PdfObject pdfObject, byte[] data, string filter, int w, int h)
        {
            if (RenderImageByDecodeFilter(image, colorSpaceDict, pdfObject, data, filter, w, h))
            {
                return true;
            }
            // The parser keeps booleans as the strings "true"/"false", so the flag is compared as
            // text.
            bool isImageMask = object.Equals("true", pdfObject.GetValue("/ImageMask") ?? pdfObject.GetValue("/IM"));
            bool result = false;
  
            if (isImageMask)
            {
                result = GetStencilMaskedPixels(image, pdfObject, w, h, data);
            }
            else
            {
                string colorSpaceName = null;
                object colorSpaceObject = pdfObject.GetValue("/ColorSpace") ?? pdfObject.GetValue("/CS");
                // A named colour space such as /CS0 is looked up in the resource dictionary. When
                // the entry is an array like [/ICCBased stream], its first element becomes the
                // family name. When the lookup finds nothing or a non-array, the original name is
                // used as is.
                if (colorSpaceObject is string && colorSpaceDict != null)
                {
                    object refCS = null;
                    colorSpaceDict.TryGetValue(colorSpaceObject as string, out refCS);

                    List<object> list = PdfObject.AsList(refCS);
                    if (list != null)
                    {
                        colorSpaceName = list[0].ToString();
                    }
                    else { 
                        colorSpaceName = colorSpaceObject.ToString();
                    }
                }
                else if(colorSpaceObject is string && colorSpaceDict == null)
                {
                    colorSpaceName = colorSpaceObject.ToString();
                }
                else
                {
                    // An inline array such as [/Indexed /DeviceRGB 255 lookup] is identified by
                    // its first element, and a direct object by its string content.
                    List<object> list = PdfObject.AsList(colorSpaceObject);
                    if (list != null)
                    {
                        colorSpaceName = list[0].ToString();
                    }
                    else if(colorSpaceObject is PdfObject)
                    {
                        colorSpaceName = (colorSpaceObject as PdfObject).Content as String;
                    }
                }
                result=RenderImageByColorSpace(image, colorSpaceDict, pdfObject, data,filter,w,h, colorSpaceName,false);
            }
            if (!result)
            {
                result = GetImageSeparation(image, colorSpaceDict, pdfObject, w,h,data);
            }
            return result;
        }

        /// <summary>
        /// Returns false for filters it does not handle, including LZW and the ASCII filters, so
        /// the caller moves on to colour-space decoding. FlateDecode only succeeds here for 1-bit
        /// data or an image mask without /Decode, because GetStencilMaskedPixels rejects everything
        /// else.
        /// </summary>
        private static bool RenderImageByDecodeFilter(IPdfImage image, Dictionary<string, object> colorSpaceDict, PdfObject obj, byte[] data, string filter, int w, int h)
        {
            bool result = false;

            if (filter == "/JPXDecode")
            {
                result = GetImageJPG2000(image, colorSpaceDict, obj, w, h, data);
            }
            else if (filter == "/CCITTFaxDecode" || filter == "/CCF" || filter == "/RunLengthDecode" ||
                  filter == "/RL" || filter == "/JBIG2Decode")
            {
                result = GetImageMonochrome(image, obj, w, h, data);
            }
            else if (filter == "/FlateDecode" || filter == "/Fl")
            {
                result = GetStencilMaskedPixels(image, obj, w, h, data);
            }
            else if (filter == "/DCTDecode")
            {
                result = image.Load(data);
            }
            
            return result;
        }

        /// <summary>
        /// The fromICCBased flag lets the DeviceGray decoder accept an image whose own /ColorSpace
        /// is the ICC array rather than the literal /DeviceGray. Names not listed fall to the
        /// default result of false.
        /// </summary>
        private static bool RenderImageByColorSpace(IPdfImage image, Dictionary<string, object> colorSpaceDict, PdfObject obj, byte[] data, string filter, int w, int h, string colorSpaceName, bool fromICCBased)
        {
            bool result=false;
            switch (colorSpaceName)
            {
                case "/DeviceGray":
                case "/G":
                    // DCT data in a gray colour space is still compressed JPEG, so it goes to the
                    // platform loader instead of the raw sample unpacker.
                    if (filter == "/DCTDecode")
                    {
                        result = image.Load(data);
                    }
                    else
                    {
                        result = GetImageDeviceGray(image, obj,w,h, new MemoryStream(data), false, fromICCBased);
                    }
                    break;
                case "/DeviceRGB":
                case "/CalRGB":
                case "/RGB":
                    result = GetImageRGB(image, obj, w, h, data);
                    break;
                case "/DeviceCMYK":
                case "/CalCMYK":
                case "/CMYK":
                    result = GetImageCMYK(image, obj, w, h, data);
                    break;
                case "/ICCBased":
                    result= GetImageICCBased(image, colorSpaceDict, obj, data, filter, w, h);
                    break;
                case "/Indexed":
                case "/I":
                    result = GetImageIndexed(image, colorSpaceDict, obj, w, h, data);
                    break;
            }
            return result;
        }

        /// <summary>
        /// The ICC stream is not applied. The image is decoded in the stream's /Alternate colour
        /// space, or as RGB when no alternate is given.
        /// </summary>
        private static bool GetImageICCBased(IPdfImage image, Dictionary<string, object> colorSpaceDict, PdfObject obj, byte[] data, string filter, int w, int h)
        {
            object colorSpaceObject = obj.GetValue("/ColorSpace") ?? obj.GetValue("/CS");
            List<object> list = PdfObject.AsList(colorSpaceObject);
            object refCS;
            // When the image refers to the colour space by name, the array is fetched from the
            // resource dictionary.
            if (list == null && colorSpaceDict.TryGetValue(colorSpaceObject.ToString(), out refCS))
            {
                list = PdfObject.AsList(refCS);
            }
            if (list != null && list.Count == 2 && list[0].ToString() == "/ICCBased" && list[1] is PdfObject)
            {
                object alternate = (list[1] as PdfObject).GetValue("/Alternate");
                if (alternate != null)
                {
                    return RenderImageByColorSpace(image, colorSpaceDict, obj, data, filter, w, h, alternate.ToString(), true);
                }
                else
                {
                    return GetImageRGB(image, obj, w, h, data);
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false when bits per component is missing or not 1, 2, 4, 8 or 16, or when the
        /// data is shorter than height padded rows. A /Mask colour-key array of six integers makes
        /// matching pixels transparent.
        /// </summary>
        private static bool GetImageRGB(IPdfImage image, PdfObject obj, int width, int height, byte[] data)
        {
            int bpc;
            if (!obj.TryGetInt("/BitsPerComponent", out bpc) && !obj.TryGetInt("/BPC", out bpc))
            {
                return false;
            }
            if (bpc != 1 && bpc != 2 && bpc != 4 && bpc != 8 && bpc != 16)
            {
                return false;
            }
            // Rows are padded to whole bytes. For example, width 5 at 4 bits is 60 bits, so 7
            // bytes remain 4 bits and the row takes 8 bytes.
            int rowBits = width * bpc * 3;
            int rowBytes = rowBits / 8;
            if (rowBits % 8 != 0)
            {
                rowBytes++;
            }
            if (rowBytes * height > data.Length)
            {
                return false;
            }
            byte[] rgbMask = null;
            List<object> lrgbMask = obj.GetValue("/Mask") as List<object>;
            if (lrgbMask != null && lrgbMask.Count == 6)
            {
                rgbMask = new byte[6];
                for (int i = 0; i < 6; i++)
                {
                    // The key ranges are parsed as bytes and compared with raw samples before
                    // scaling. With bpc 4, ranges therefore refer to values 0 to 15.
                    rgbMask[i] = byte.Parse(lrgbMask[i].ToString());
                }
            }

            int limit = data.Length;
            switch (bpc)
            {
                case 1:
                case 2:
                case 4:
                    {
                        // mask is the largest sample value (15 for 4 bits) and maxIdx the samples
                        // per byte (2 for 4 bits). bufIdx counts down from the most significant
                        // sample slot in the current byte.
                        byte mask = (byte)(0xff >> (8 - bpc));
                        int maxIdx = 8 / bpc;
                        int bufIdx = maxIdx - 1;
                        int y = 0, idx = 0;
                        for (; y < height; ++y)
                        {
                            // Each row reloads its first byte at idx, which the row-end step below
                            // has already moved to a byte boundary.
                            byte buf = data[idx];
                            for (int x = 0; x < width; x++)
                            {
                                byte r = (byte)((buf >> (bufIdx * bpc)) & mask);
                                bufIdx--;
                                if (bufIdx < 0)
                                {
                                    bufIdx = maxIdx - 1;
                                    ++idx;
                                    // The guard stops reading past the end when the last sample
                                    // ends exactly on the final byte.
                                    if (idx < limit)
                                    {
                                        buf = data[idx];
                                    }
                                }
                                byte g = (byte)((buf >> (bufIdx * bpc)) & mask);
                                bufIdx--;
                                if (bufIdx < 0)
                                {
                                    bufIdx = maxIdx - 1;
                                    ++idx;
                                    if (idx < limit)
                                    {
                                        buf = data[idx];
                                    }
                                }
                                byte b = (byte)((buf >> (bufIdx * bpc)) & mask);
                                bufIdx--;
                                if (bufIdx < 0)
                                {
                                    bufIdx = maxIdx - 1;
                                    ++idx;
                                    if (idx < limit)
                                    {
                                        buf = data[idx];
                                    }
                                }
                                var a = GetAlpha(r, g, b, rgbMask);
                                // Samples scale linearly to 0 to 255. With bpc 2, the value 3
                                // becomes 255 and 1 becomes 85.
                                image.SetPixel(x, y, C1Colors.FromArgb(a, (byte)(r * 255 / mask), (byte)(g * 255 / mask), (byte)(b * 255 / mask)));
        
                            }
                            // When the row ended part way through a byte, the rest of that byte is
                            // padding and is skipped.
                            if (bufIdx != maxIdx - 1)
                            {
                                ++idx;
                            }
                        }
                    }
                    break;

                case 8:
                    {
                        int y = 0, idx = 0;
                        for (; y < height; ++y)
                        {
                            for (int x = 0; x < width; x++)
                            {
                                byte r = data[idx++];
                                byte g = data[idx++];
                                byte b = data[idx++];
                                var a = GetAlpha(r, g, b, rgbMask);
                                image.SetPixel(x, y, C1Colors.FromArgb(a, r, g, b));
                            }
                        }
                    }
                    break;

                // Sixteen-bit samples are big-endian, so only the high byte of each is kept and
                // the low byte is stepped over.
                case 16:
                    {
                        int y = 0, idx = 0;
                        for (; y < height; ++y)
                        {
                            for (int x = 0; x < width; x++)
                            {
                                byte r = data[idx];
                                idx += 2;
                                byte g = data[idx];
                                idx += 2;
                                byte b = data[idx];
                                idx += 2;
                                var a = GetAlpha(r, g, b, rgbMask);
                                image.SetPixel(x, y, C1Colors.FromArgb(a, r, g, b));
                            }
                        }
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// Returns 0 (transparent) only when each of r, g and b lies in its inclusive [min, max]
        /// pair from the colour-key mask. For example, the mask 0 10 0 10 0 10 hides (5, 5, 5) but
        /// not (5, 11, 5).
        /// </summary>
        private static byte GetAlpha(byte r, byte g, byte b, byte[] rgbMask)
        {
            return (byte)(rgbMask != null && r >= rgbMask[0] && r <= rgbMask[1] && g >= rgbMask[2] && g <= rgbMask[3] && b >= rgbMask[4] && b <= rgbMask[5] ? 0 : 0xff);
        }

        private static bool GetImageCMYK(IPdfImage image, PdfObject obj, int width, int height, byte[] data)
        {
            // Only 8-bit CMYK is accepted: the data must hold exactly four bytes per pixel with no
            // row padding, otherwise false is returned.
            if (data.Length == width * height * 4)
            {
                int index = 0;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        Windows.UI.Color c = GetCMYK(data[index], data[index + 1], data[index + 2], data[index + 3]);
                        image.SetPixel(x, y, c);
                        index += 4;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// This reduces to R = 255·(1−C)(1−K), and likewise for G and B, rounded to nearest. For
        /// example, C=255, M=Y=K=0 gives (0, 255, 255), and any K=255 gives black. Alpha is always
        /// opaque.
        /// </summary>
        private static Windows.UI.Color GetCMYK(byte c, byte m, byte y, byte k)
        {
            double doubleC = (double)c;
            double doubleM = (double)m;
            double doubleY = (double)y;
            double doubleK = (double)k;
            double rc = doubleC / 255;
            double rm = doubleM / 255;
            double ry = doubleY / 255;
            double rk = doubleK / 255;
            double r = (rc * (1 - rk)) + rk;
            double g = (rm * (1 - rk)) + rk;
            double b = (ry * (1 - rk)) + rk;

            return C1Colors.FromArgb(
                0xff,
                (byte)(((1 - r) * 255) + .5),
                (byte)(((1 - g) * 255) + .5),
                (byte)(((1 - b) * 255) + .5));
        }

        /// <summary>
        /// Handles 1-bit data and image masks without /Decode. Bit 0 paints foreColor and bit 1
        /// paints backColor, which default to black and transparent. Rows are padded to whole bytes
        /// and read most significant bit first.
        /// </summary>
        private static bool GetStencilMaskedPixels(IPdfImage image, PdfObject obj, int width, int height, byte[] data)
        {
            bool isImageMask = object.Equals("true", obj.GetValue("/ImageMask") ?? obj.GetValue("/IM"));
            if (object.Equals("1", (obj.GetValue("/BitsPerComponent") ?? obj.GetValue("/BPC"))) || (obj.GetValue("/Decode") == null && isImageMask))
            {
                uint targetStencilValue = 0;
                Windows.UI.Color foreColor = C1Colors.Black;
                Windows.UI.Color backColor = C1Colors.Transparent;
                if (isImageMask)
                {
                    List<object> decodeArray = null;
                    object value=obj.GetValue("/Decode");
                    if (value!=null)
                    {
                        decodeArray = PdfObject.AsList(value);
                    }
                    if (decodeArray != null)
                    {
                        double d = 0;
                        if (!double.TryParse(decodeArray[0].ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
                        {
                            return false;
                        }
                        // A /Decode of [1 0] sets the target to 1, which swaps the colours so that
                        // bit 1 paints black and bit 0 is transparent.
                        targetStencilValue = (uint)d;
                    }

                    if (targetStencilValue == 1)
                    {
                        Windows.UI.Color tmpColor = foreColor;
                        foreColor = backColor;
                        backColor = tmpColor;
                    }
                }
                else
                {
                    List<object> mask = obj.GetValue("/Mask") as List<object>;
                    // A /Mask of [1 1] on a non-mask image turns bit 0 white and bit 1 black.
                    if (mask != null && mask.Count == 2 && mask[0].ToString() == "1" && mask[1].ToString() == "1")
                    {
                        foreColor = C1Colors.White;
                        backColor = C1Colors.Black;
                    }
                    else
                    {
                        List<object> colorspace = PdfObject.AsList(obj.GetValue("/ColorSpace") ?? obj.GetValue("/CS"));
                        // A two-entry palette ([/Indexed /DeviceRGB 1 lookup]) supplies the two
                        // colours from its first six bytes. An empty lookup stream leaves the
                        // defaults in place.
                        if (colorspace != null && colorspace.Count == 4 && object.Equals(colorspace[0], "/Indexed")
                            && object.Equals(colorspace[1], "/DeviceRGB") && object.Equals(colorspace[2], "1"))
                        {
                            byte[] rgb = colorspace[3] as byte[];
                            if (rgb == null)
                            {
                                PdfObject p = colorspace[3] as PdfObject;
                                if (p != null)
                                {
                                    rgb = p.GetStreamData();
                                    if (rgb != null && rgb.Length == 0)
                                    {
                                        rgb = null;
                                    }
                                }
                            }
                            if (rgb != null)
                            {
                                foreColor = GetColorInColorSpace(true, 0, rgb);
                                backColor = GetColorInColorSpace(true, 1, rgb);
                            }
                        }
                    }
                }

                int idx = 0;
                for (int j = 0; j < height; ++j)
                {
                    // Each row starts on a byte boundary
                    for (int i = 0; i < width; i += 8)
                    {
                        byte readBits = data[idx++];
                        // Each bit represent one pixel
                        for (int k = 0; k < 8; ++k)
                        {
                            if (i + k < width)
                            {
                                var valueToSet = (((readBits >> (7 - k)) & 1) == 0) ? foreColor : backColor;
                                image.SetPixel(i + k, j, valueToSet);
                            }
                        }
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Decodes 1-bit data after the fax, run-length or JBIG2 filter. It requires the data
        /// length to equal the byte-padded rows exactly, otherwise it returns false and RenderImage
        /// goes on to other decoders.
        /// </summary>
        private static bool GetImageMonochrome(IPdfImage image, PdfObject obj, int width, int height, byte[] data)
        {
            // stride is the number of padding bits per row. Width 10 gives 6, so each row is 16
            // bits and height rows need 2·height bytes.
            int stride = (8 - (width % 8)) % 8;
            if (data.Length == ((width + stride) * height) / 8)
            {
                if (object.Equals("true", obj.GetValue("/ImageMask") ?? obj.GetValue("/IM")))
                {
                    return GetStencilMaskedPixels(image, obj, width, height, data);
                }
                else
                {
                    int idx = 0;
                    Windows.UI.Color foreColor = C1Colors.Black;
                    Windows.UI.Color backColor= C1Colors.White;
                    bool useDeviceGray = false;
                    bool useDeviceRGB = false;
                    byte[] rgb=null;
                    object valueColorSpace = obj.GetValue("/ColorSpace") ?? obj.GetValue("/CS");
                    List<object> valueIndexed = PdfObject.AsList(valueColorSpace);
                    // A two-entry RGB palette maps bit 0 and bit 1 to its first and second colour.
                    // The lookup may be inline bytes or a stream.
                    if (valueIndexed != null && valueIndexed.Count == 4 && object.Equals(valueIndexed[0], "/Indexed") &&
                      object.Equals(valueIndexed[1], "/DeviceRGB") && object.Equals(valueIndexed[2], "1"))
                    {
                        useDeviceRGB = true;
                        rgb = valueIndexed[3] as byte[] ?? (valueIndexed[3] as PdfObject)?.GetStreamData();
                    }
                    else if(valueColorSpace !=null && valueColorSpace is string)
                    {
                        if(valueColorSpace as string== "/DeviceGray")
                        {
                            useDeviceGray = true;
                        }
                    }
                    else if(valueColorSpace !=null && valueColorSpace is PdfObject && object.Equals((valueColorSpace as PdfObject).Content, "/DeviceGray"))
                    {
                        useDeviceGray = true;
                    }

                    for (int j = 0; j < height; ++j)
                    {
                        for (int i = 0; i < width; i += 8)
                        {
                            byte readBits = data[idx++];
                            for (int k = 0; k < 8; ++k)
                            {
                                if (i + k < width)
                                {
                                    var color = (readBits >> (7 - k)) & 1;
                                    Windows.UI.Color valueColor;
                                    if (useDeviceRGB || useDeviceGray)
                                    {
                                        // With DeviceGray, bit 0 gives black and bit 1 white, the
                                        // same as the default colours.
                                        valueColor = GetColorInColorSpace(useDeviceRGB,color, rgb);
                                    }
                                    else
                                    {
                                        valueColor = color==0?foreColor:backColor;
                                    }
                                    image.SetPixel(i + k, j, valueColor);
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
        /// With isRGB, component is a palette index and three bytes are read from 3·component.
        /// Otherwise component is a single bit, so 0 gives black and 1 gives white.
        /// </summary>
        private static Windows.UI.Color GetColorInColorSpace(bool isRGB, int component, byte[] rgbParams = null)
        {
            if (isRGB)
            {
                return C1Colors.FromArgb(255, rgbParams[3 * component], rgbParams[3 * component + 1], rgbParams[3 * component + 2]);
            }
            else
            {
                return C1Colors.FromArgb(255, (byte)(component * 255), (byte)(component * 255), (byte)(component * 255));
            }
        }

        /// <summary>
        /// Decodes an /Indexed image: each sample of bpc bits (8 when /BitsPerComponent is not
        /// stored as a string) is an index into the lookup table. The table is read in the array's
        /// base colour space.
        /// </summary>
        private static bool GetImageIndexed(IPdfImage image, Dictionary<string, object> colorSpaceDict, PdfObject obj, int width, int height, byte[] data)
        {
            object valueColorSpace = obj.GetValue("/ColorSpace") ?? obj.GetValue("/CS");
            if (valueColorSpace is string && colorSpaceDict!=null)
            {
                // TryGetValue replaces the name with the resolved entry, or with null when the
                // name is not in the dictionary.
                colorSpaceDict.TryGetValue(valueColorSpace as string, out valueColorSpace);
            }
            List<object> IndexedArray = PdfObject.AsList(valueColorSpace);
            int bpc = 8;
            string pdf_bpc= (obj.GetValue("/BitsPerComponent") ?? obj.GetValue("/BPC")) as string;
            if (pdf_bpc != null)
            {
                bpc = int.Parse(pdf_bpc);
            }
            if (IndexedArray != null && IndexedArray.Count >= 4 && IndexedArray[0].ToString() == "/Indexed")
            {
                int hival =int.Parse(IndexedArray[2].ToString());
                byte[] pal;
                PdfObject pdfPal = IndexedArray[3] as PdfObject;
                if (pdfPal != null)
                {
                    pal = pdfPal.GetStreamData();
                }
                else
                {
                    pal = IndexedArray[3] as byte[];
                }
                string baseColorSpace = IndexedArray[1] as string;
                ColorSpaceBase baseColorSpaceObj = null;
                // A base colour space that is not a plain name is resolved here. An ICC stream
                // uses its /Alternate name, or else /N: 1, 3 or 4 components map to gray, RGB or
                // CMYK. Any other two-element array with a leading name uses that name. Anything
                // else is wrapped in a ColorSpaceBase that converts palette entries itself.
                if (baseColorSpace == null)
                {
                    PdfObject cs = IndexedArray[1] as PdfObject;
                    if (cs != null)
                    {
                        List<object> content = cs.Content as List<object>;
                        if (content != null && content.Count == 2 && content[0] is string)
                        {
                            if (((string)content[0]).Equals("/ICCBased"))
                            {
                                PdfObject stream = content[1] as PdfObject;
                                if (stream != null)
                                {
                                    baseColorSpace = stream.GetValue("/Alternate") as string;
                                    string n = stream.GetValue("/N") as string;
                                    if (string.IsNullOrEmpty(baseColorSpace)
                                        && !string.IsNullOrEmpty(n))
                                    {
                                        switch (int.Parse(n))
                                        {
                                            case 1:
                                                baseColorSpace = "/DeviceGray";
                                                break;
                                            case 3:
                                                baseColorSpace = "/DeviceRGB";
                                                break;
                                            case 4:
                                                baseColorSpace = "/DeviceCMYK";
                                                break;
                                        }
                                    }
                                }
 
                            }
                            else
                            {
                                baseColorSpace = content[0] as string;
                            }
                        }
                        else
                        {
                            baseColorSpaceObj = ColorSpaceBase.Create(cs);
                        }
                    }
                }
                byte[] decodeMap = null;
                // An index-range /Mask [min max] makes every index within the range transparent.
                List<object> map = obj.GetValue("/Mask") as List<object>;
                if (map != null && map.Count == 2)
                {
                    decodeMap = new byte[2];
                    for (int i = 0; i < 2; i++)
                    {
                        decodeMap[i] = byte.Parse(map[i].ToString());
                    }
                }
                int idx = 0;
                for (int j = 0; j < height; j++)
                {
                    // Each row starts on a byte boundary
                    int bitBuffer = 0;
                    int bitCount = 0;
                    for (int i = 0; i < width; i++)
                    {
                        // One byte is added when fewer than bpc bits are buffered, which covers
                        // sample sizes up to 8 bits. For example, with bpc 4 and the byte 0xAB,
                        // the first pixel is 0xA. The XOR leaves 0xB with 4 bits counted, so the
                        // next pixel is 0xB without another read.
                        if (bitCount < bpc)
                        {
                            bitBuffer <<= 8;
                            bitBuffer |= data[idx++];
                            bitCount += 8;
                        }
                        int pixel = bitBuffer >> (bitCount - bpc);
                        bitBuffer ^= pixel << (bitCount - bpc);
                        bitCount -= bpc;
                        Windows.UI.Color clr;
                        if (decodeMap != null && decodeMap[0] <= pixel && decodeMap[1] >= pixel)
                        {
                            clr = C1Colors.Transparent;
                        }
                        else if (baseColorSpaceObj != null)
                        {
                            clr = baseColorSpaceObj.GetPaletteColor(pal, pixel);
                        }
                        else
                        {
                            clr = GetPaletteColor(pal, baseColorSpace, pixel);
                        }
                        image.SetPixel(i, j, clr);
                    }
                }
     
                return true;
            }
            return false;
        }

        /// <summary>
        /// Palette entries are 1, 3 or 4 bytes wide for gray, RGB or CMYK, so index 2 in an RGB
        /// palette starts at byte 6. Unrecognised base names give black.
        /// </summary>
        private static Windows.UI.Color GetPaletteColor(byte[] pal,string baseCS, int palIndex)
        {
            switch (baseCS)
            {
                case "/DeviceGray":
                    return C1Colors.FromArgb(255, pal[palIndex], pal[palIndex], pal[palIndex]);
                case "/DeviceRGB":
                case "/CalRGB":
                    return C1Colors.FromArgb(255,pal[palIndex * 3], pal[palIndex * 3 + 1], pal[palIndex * 3 + 2]);
                case "/DeviceCMYK":
                    return GetCMYK(pal[palIndex * 4], pal[palIndex * 4 + 1], pal[palIndex * 4 + 2], pal[palIndex * 4 + 3]);
            }
            return C1Colors.Black;
        }

        /// <summary>
        /// Premultiplies the colour channels by alpha when alpha is below 255 and packs the result
        /// as 0xAARRGGBB. For example, a=128 and r=255 give r=128.
        /// </summary>
        private static int GetColor(byte a, byte r, byte g, byte b)
        {
            if (a != 0xff)
            {
                r = (byte)(r * (a / 255.0));
                g = (byte)(g * (a / 255.0));
                b = (byte)(b * (a / 255.0));
            }
            return (a << 24) | (r << 16) | (g << 8) | b;
        }

        /// <summary>
        /// Decodes a [/Separation name alternate tint] image as opaque gray by scaling each tint
        /// sample to 0 to 255. The alternate space and tint transform are not applied. Returns
        /// false for any other colour space.
        /// </summary>
        private static bool GetImageSeparation(IPdfImage image, Dictionary<string, object> colorSpaceDict, PdfObject obj, int width, int height, byte[] data)
        {
            object valueColorSpace = obj.GetValue("/ColorSpace") ?? obj.GetValue("/CS");
            if (valueColorSpace is string && colorSpaceDict != null)
            {
                colorSpaceDict.TryGetValue(valueColorSpace as string, out valueColorSpace);
            }
            List<object> IndexedArray = PdfObject.AsList(valueColorSpace);
            int bpc = 8;
            string pdf_bpc = (obj.GetValue("/BitsPerComponent") ?? obj.GetValue("/BPC")) as string;
            if (pdf_bpc != null)
            {
                bpc = int.Parse(pdf_bpc);
            }
            if (IndexedArray != null && IndexedArray.Count >= 4 && IndexedArray[0].ToString() == "/Separation")
            {
                bool isBlack = IndexedArray[1].ToString() == "/Black";
                int idx = 0;
                for (int j = 0; j < height; j++)
                {
                    int bitBuffer = 0;
                    int bitCount = 0;
                    for (int i = 0; i < width; i++)
                    {
                        if (bitCount < bpc)
                        {
                            bitBuffer <<= 8;
                            bitBuffer |= data[idx++];
                            bitCount += 8;
                        }
                        byte color = (byte)(bitBuffer >> (bitCount - bpc));
                        bitBuffer ^= color << (bitCount - bpc);
                        bitCount -= bpc;
                        // The divisor is the largest sample value, so with bpc 1 a sample of 1
                        // becomes 255, and with bpc 4 a sample of 5 becomes 85.
                        color = (byte)(color * 255 / ((1 << bpc) - 1));
                        if (isBlack)
                        {
                            // For a colorant named /Black the scale is inverted so that full tint
                            // renders as black. Other colorants keep the higher tint lighter.
                            color = (byte)(255 ^ color);
                        }

                        Windows.UI.Color clr = C1Colors.FromArgb(255,color, color, color);
                        image.SetPixel(i, j, clr);
                    }
                    
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The decoder returns one byte array per row together with the component count n. The loop
        /// assumes each row holds at least width pixels of 3 or 4 bytes.
        /// </summary>
        private static bool GetImageJPG2000(IPdfImage image, Dictionary<string, object> colorSpaceDict, PdfObject obj, int width,int height, byte[] data)
        {
            int n;
            byte[][] _rgb = CSJ2K.J2kImage.FromBytes(data,out n);
            for(int j=0; j<height; j++)
            {
                for(int i=0;i<width; i++)
                {
                    Byte alpha = (Byte)0;
                    Byte r = (Byte)0;
                    Byte g = (Byte)0;
                    Byte b = (Byte)0;
                    // For one or three components, bytes come in blue, green, red order and the
                    // pixel is opaque. Otherwise four bytes per pixel are read as alpha, blue,
                    // green, red.
                    if (n == 1||n==3)
                    {
                        alpha = 0xff;
                        b =_rgb[j][i * 3];
                        g = _rgb[j][i * 3+ 1];
                        r = _rgb[j][i * 3 + 2];
                    }
                    else
                    {
                        alpha = _rgb[j][i * 4];
                        b = _rgb[j][i * 4 + 1];
                        g = _rgb[j][i * 4 + 2];
                        r = _rgb[j][i * 4 + 3];
                    }
                    Windows.UI.Color pixel = C1Colors.FromArgb(alpha,r, g,b);
                    image.SetPixel(i, j, pixel);
                }
            }
            return true;
        }

        /// <summary>
        /// Used to parse /Decode numbers after commas are turned into dots, so the result does not
        /// depend on the current culture.
        /// </summary>
        private static CultureInfo EnglishCulture = new CultureInfo("en-GB");
        /// <summary>
        /// Decodes gray samples of any bit depth from a stream. When mask is true, each pixel is
        /// white with the gray level as its alpha instead of an opaque gray. Returns false unless
        /// the colour space is /DeviceGray or the call came through an ICC alternate.
        /// </summary>
        public static bool GetImageDeviceGray(IPdfImage image, PdfObject obj, int width,int height, Stream data, bool mask, bool fromICCBased)
        {
            object valueColorSpace = obj.GetValue("/ColorSpace") ?? obj.GetValue("/CS");
            string colorSpace = null;
            if (valueColorSpace !=null)
            {
                colorSpace = valueColorSpace as string;
                if (colorSpace == null && valueColorSpace is PdfObject)
                {
                    colorSpace=(valueColorSpace as PdfObject).Content as string;
                }
            }

            int bpc = 8;
            string pdf_bpc = (obj.GetValue("/BitsPerComponent") ?? obj.GetValue("/BPC")) as string;
            if (pdf_bpc != null)
            {
                bpc = int.Parse(pdf_bpc);
            }
            // The non-short-circuit | evaluates both operands, so the result equals that of ||.
            if (colorSpace == "/DeviceGray" | fromICCBased)
            {
                // c scales the largest sample to 255. It is 255 for 1 bit, 17 for 4 bits and 1 for
                // 8 bits or more, since 16-bit samples are first cut to their high byte.
                double c = 255 / (Math.Pow(2.0, Math.Min(bpc, 8)) - 1);
                List<object> obj_decode = null;
                List<byte> decodeMap = null;
                var valueDecode = obj.GetValue("/Decode");
                if (valueDecode != null)
                {
                    obj_decode = PdfObject.AsList(valueDecode);
                    if (obj_decode != null)
                    {
                        decodeMap = new List<byte>();
                        foreach (object value in obj_decode)
                        {
                            double d = 0;
                            if (!double.TryParse(value.ToString().Replace(',', '.'), System.Globalization.NumberStyles.Float, EnglishCulture, out d))
                            {
                                return false;
                            }
                            decodeMap.Add((byte)d);
                        }
                    }
                }

                for (int j = 0; j < height; j++)
                {
                    int bitBuffer = 0;
                    int bitCount = 0;
                    for (int i = 0; i < width; i++)
                    {
                        // A loop rather than a single read, so 16-bit samples pull two bytes
                        // before the sample is taken.
                        while (bitCount < bpc)
                        {
                            bitBuffer <<= 8;
                            bitBuffer |= data.ReadByte();
                            bitCount += 8;
                        }
                        int sample = bitBuffer >> (bitCount - bpc);
                        bitBuffer ^= sample << (bitCount - bpc);
                        bitCount -= bpc;
                        byte color = (byte)(bpc > 8 ? sample >> (bpc - 8) : sample);
                        if (decodeMap!=null)
                        {
                            if (decodeMap.Count >= 2)
                            {
                                // Applies the /Decode range before scaling. With bpc 1 and [1 0],
                                // a sample of 0 becomes 1 + 0 = 1 and a sample of 1 becomes 1 − 1
                                // = 0, which inverts the image.
                                color = (byte)(decodeMap[0] * ((1 << Math.Min(bpc, 8)) - 1) + color * (decodeMap[1] - decodeMap[0]));
                            }
                        }

                        color = (byte)(color * c);
                        Windows.UI.Color r = mask ? C1Colors.FromArgb(color, 0xff, 0xff, 0xff) : C1Colors.FromArgb(0xff,color, color, color);
                        image.SetPixel(i, j, r);
                    }
                }
                return true;
            }
            return false;
        }

    }
}
