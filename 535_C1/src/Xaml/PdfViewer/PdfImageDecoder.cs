/*
 * Turns a PDF image object's stream into a XAML ImageSource. GetImage reads the stream bytes and
 * checks that every named filter is one it recognises. RenderImage then tries decoders in order:
 * by filter (JPEG 2000, monochrome, 1-bit stencil), then by stencil mask or colour space, then by
 * Separation. If all of them yield null, the raw bytes go to Util.CreateImageSource. Most decoders
 * check the sample length, create a WriteableBitmap, fill a premultiplied BGRA byte array with
 * SetPixelBuffer, and copy it into the bitmap with WriteToStream; the only shared state is the
 * cached placeholder image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.Storage.Streams;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using System.IO;
using Windows.UI.Xaml.Media.Imaging;
using Windows.Graphics.Imaging;
using Windows.UI.Text;

namespace C1.Xaml.PdfViewer
{
    /// <summary>
    /// Every decoder returns null when it cannot handle the input, which lets the caller fall
    /// through to the next decoder in the chain.
    /// </summary>
    internal static class PdfImageDecoder
    {
        /// <summary>
        /// Cached placeholder filled on the first read of ImageNotAvailable. It stays null if no
        /// matching manifest resource exists, so the resource search repeats on every read.
        /// </summary>
        private static ImageSource _imgNotAvailable = null;

        /// <summary>
        /// Returns the decoded image, or null when any step throws. colorSpaceDict maps resource
        /// names to colour space definitions and is passed to the decoders that resolve named
        /// colour spaces. The method is declared async but awaits nothing, so it completes
        /// synchronously.
        /// </summary>
        public static async Task<ImageSource> GetImage(Dictionary<string, object> colorSpaceDict, PdfObject obj)
        {
            try
            {
                // These bytes are passed unchanged to each decoder and, as a last resort, to
                // Util.CreateImageSource.
                byte[] data = obj.GetStreamData();
                bool renderSupported = true;
                // The filter is read by its full key or the abbreviated inline-image key. When no
                // single filter name is found, the else branch looks for an array of filters.
                string filter = obj.GetString("/Filter") ??obj.GetString("/F");
                if (filter != null)
                {
                    // Any name outside this list makes the image unsupported, so RenderImage is
                    // skipped and the raw bytes go straight to Util.CreateImageSource. For
                    // example, the abbreviation /DCT is not listed, so /DCT images take that path.
                    renderSupported = renderSupported && (filter == "/FlateDecode" || filter == "/LZWDecode" || filter == "/CCITTFaxDecode"
                        || filter == "/ASCII85Decode" || filter == "/DCTDecode" || filter == "/ASCIIHexDecode" || filter == "/AHx"
                        || filter == "/RunLengthDecode" || filter == "/RL" || filter == "/JBIG2Decode" || filter == "/JPXDecode"
                        || filter == "/CCF" || filter == "/Fl" || filter == "/A85");
                }
                else
                {
                    //get filter of filter chain
                    object oFilter = obj.GetValue("/Filter");
                    // Falls back to the abbreviated key when the full key is absent.
                    if(oFilter ==null)
                        oFilter = obj.GetValue("/F");

                    object fromStream = null;
                    // The filter value may be an indirect object wrapped in a PdfObject, whose
                    // Content holds the actual array.
                    if (oFilter != null && oFilter is PdfObject)
                    {
                        fromStream = (oFilter as PdfObject).Content;
                    }
                    else
                    {
                        // Otherwise the value is read again, so an inline array is used directly.
                        fromStream = obj.GetValue("/Filter");
                        if (fromStream == null)
                            fromStream = obj.GetValue("/F");
                    }

                    // If the value is not a list, renderSupported stays true and filter stays
                    // null, so RenderImage dispatches by colour space only.
                    List<object> filters = fromStream as List<object>;
                    if (filters != null)
                    {
                        foreach (object f in filters)
                        {
                            // filter ends up holding the last entry of the chain, which is the one
                            // RenderImage dispatches on. A non-string entry becomes null, matches
                            // none of the names and marks the image unsupported.
                            filter = f as string;
                            renderSupported = renderSupported && (filter == "/FlateDecode" || filter == "/LZWDecode" || filter == "/CCITTFaxDecode"
                                || filter == "/ASCII85Decode" || filter == "/DCTDecode" || filter == "/ASCIIHexDecode" || filter == "/AHx"
                                || filter == "/RunLengthDecode" || filter == "/RL" || filter == "/JBIG2Decode" || filter == "/JPXDecode"
                                || filter == "/CCF" || filter == "/Fl" || filter == "/A85");

                        }
                    }
                }
                
                // Width and height are parsed only here. A missing or non-numeric value throws and
                // is caught below, so GetImage returns null.
                if(renderSupported)
                {
                    int w = int.Parse(obj.GetString("/Width") ?? obj.GetString("/W"));
                    int h = int.Parse(obj.GetString("/Height") ?? obj.GetString("/H"));
                    
                    // A null result means no built-in decoder matched, and the bytes are then
                    // handed to the platform codec path below.
                    ImageSource imgSrc = RenderImage(colorSpaceDict, obj, data, filter, w, h);
                    if (imgSrc != null)
                        return imgSrc;
                }
                // Reached for unsupported filters and for compressed data the built-in decoders
                // reject. For example, DCT-encoded RGB data normally differs in length from
                // width*height*3, so GetImageRGB returns null and the JPEG goes here.
                var stream = new MemoryStream(data);
                return Util.CreateImageSource(stream);
            }
            catch (Exception ex)
            {
                // Errors are reported to the parser's ParsingErrorAction when one is set;
                // otherwise they are dropped.
                if (obj != null && obj.Parser != null && obj.Parser.ParsingErrorAction != null)
                {
                    obj.Parser.ParsingErrorAction(obj, 
                        new ParsingErrorEventArgs(ex));
                }
                return null;
            }
        }

        /// <summary>
        /// Tries decoders from most to least specific, and each later step runs only while the
        /// previous one returned null.
        /// </summary>
        private static ImageSource RenderImage(Dictionary<string, object> colorSpaceDict, PdfObject obj, byte[] data, string filter, int w, int h)
        {
            ImageSource image = null;

            //render based on decode filter
            image = RenderImageByDecodeFilter(colorSpaceDict, obj, data, filter, w, h, image);
            if (image != null) return image;

            // render based on ColorSpace
            bool imageMask = obj.GetValue("/ImageMask") != null ? object.Equals(obj.GetValue("/ImageMask"), "true")
                            : obj.GetValue("/IM") != null ? object.Equals(obj.GetValue("/IM"), "true") : false;
            // ImageMask (or /IM) counts as set only when its stored value equals the string
            // "true". A stencil mask is drawn as 1-bit pixels in fixed colours rather than through
            // a colour space.
            if (imageMask)
            {
                image = GetStencilMaskedPixels(obj, w, h, data);
            }
            else
            {
                // The name is resolved through the resource dictionary, so a named resource such
                // as /CS0 becomes the first element of its array, for example /ICCBased.
                string sCs = GetColorSpaceName(obj, colorSpaceDict);
                image = RenderImageByColorSpace(colorSpaceDict, obj, data, filter, w, h, image, sCs, false);
            }
            // RenderImageByColorSpace has no /Separation case, so Separation images are reached
            // only here, as are any other images still undecoded.
            if (image == null)
            {
                //try to see if there is a separation type image instead
                image = GetImageSeparation(colorSpaceDict, obj, w, h, data);
            }
            return image;
        }

        /// <summary>
        /// Returns the family name of the image's colour space: a plain name as-is, the first
        /// element of an array, or the string form of a wrapped PdfObject's Content. It returns
        /// null when none of these applies. Example: /ColorSpace /CS1 with colorSpaceDict[/CS1] =
        /// [/Indexed /DeviceRGB 255 ...] yields /Indexed.
        /// </summary>
        private static string GetColorSpaceName(PdfObject obj, Dictionary<string, object> colorSpaceDict)
        {
            string sCs = null;
            object cs = obj.GetValue("/ColorSpace") != null ? obj.GetValue("/ColorSpace") : obj.GetValue("/CS");            
            if (cs is string && colorSpaceDict != null)
            {
                object _objCs = null;
                string csName = cs as string;
                // TryGetValue leaves _objCs null on a missing key, so the name itself is returned.
                colorSpaceDict.TryGetValue(csName, out _objCs);

                List<object> _arr = PdfObject.AsList(_objCs);
                if (_arr != null)
                {                    
                    sCs = _arr[0].ToString();
                }
                else
                {
                    sCs = cs.ToString();
                }
            }
            else if (cs is string && colorSpaceDict == null)
            {
                sCs = cs.ToString();
            }
            else
            {
                // Without a dictionary lookup, an inline array yields its first element.
                List<object> _arr = PdfObject.AsList(cs);
                if (_arr != null)
                {
                    sCs = _arr[0].ToString();
                }
                else
                {
                    PdfObject pDict = cs as PdfObject;
                    if (pDict != null && pDict.Content != null)
                    {
                        sCs = pDict.Content.ToString();
                    }
                }
            }
            return sCs;
        }

        /// <summary>
        /// Defaults to 8 when the key is missing. A value that fails to parse gives 0, because
        /// TryParse writes 0 to its out argument on failure.
        /// </summary>
        private static int GetBitsPerComponent(PdfObject obj)
        {
            int iBpc = 8;
            string _bpc = (obj.GetValue("/BitsPerComponent") ?? obj.GetValue("/BPC")) as string;
            if (_bpc != null)
                int.TryParse(_bpc, out iBpc);
            return iBpc;
        }

        /// <summary>
        /// Checks that the buffer holds at least height rows, each padded up to a whole byte.
        /// Example: width 10 at 1 bit gives (10+7)/8 = 2 bytes per row, so 5 rows need 10 bytes.
        /// The long arithmetic keeps large dimensions from overflowing int.
        /// </summary>
        private static bool HasSampleData(long length, int width, int height, int bitsPerSample)
        {
            long rowBytes = ((long)width * bitsPerSample + 7) / 8;
            return length >= rowBytes * height;
        }

        /// <summary>
        /// Picks a decoder by the last filter name. RenderImage always passes image as null, so
        /// each branch runs only if the earlier ones failed. Flate data is tried as a 1-bit
        /// stencil, which returns null unless the image has 1 bit per component or is an image mask
        /// without /Decode.
        /// </summary>
        private static ImageSource RenderImageByDecodeFilter(Dictionary<string, object> colorSpaceDict, PdfObject obj, byte[] data, string filter, int w, int h, ImageSource image)
        {
            if (filter == "/JPXDecode")
            {
                image = GetImageJPG2000(colorSpaceDict, obj, w, h, data);
            }
            if (image == null)
            {
                // CCITT, RunLength and JBIG2 data are accepted only if the bytes already form
                // padded 1-bit rows of the exact expected length, as GetImageMonochrome checks.
                if (filter == "/CCITTFaxDecode" || filter == "/CCF"
                    || filter == "/RunLengthDecode" || filter == "/RL"
                    || filter == "/JBIG2Decode")
                {
                    image = GetImageMonochrome(obj, w, h, data);
                }
            }
            if (image == null)
            {
                if (filter == "/FlateDecode" || filter == "/Fl")
                {
                    image = GetStencilMaskedPixels(obj, w, h, data);
                }
            }
            return image;
        }

        /// <summary>
        /// Dispatches on the colour space family name. Unknown families such as /Separation leave
        /// image unchanged, which is null when called from RenderImage. fromICCBased marks a call
        /// made for an ICC profile's /Alternate space, and lets the gray decoder skip its own
        /// colour space check.
        /// </summary>
        private static ImageSource RenderImageByColorSpace(Dictionary<string, object> colorSpaceDict, PdfObject obj, byte[] data, string filter, int w, int h, ImageSource image, string colorSpaceName, bool fromICCBased)
        {
            switch (colorSpaceName)
            {
                case "/DeviceGray":
                case "/G":
                    {
                        // DCT gray data is JPEG-compressed, so it goes to the platform decoder
                        // instead of being read as raw samples.
                        if (filter == "/DCTDecode")
                        {
                            image = Util.CreateImageSource(new MemoryStream(data));
                        }
                        else
                        {
                            // GetImageDeviceGray reads the colour space again without the
                            // dictionary and returns null unless it is exactly /DeviceGray or
                            // fromICCBased is set. An abbreviated /G or a named resource that maps
                            // to gray therefore yields null here.
                            image = GetImageDeviceGray(obj, w, h, new MemoryStream(data), false, fromICCBased);
                        }
                        break;
                    }
                case "/DeviceRGB":
                case "/RGB":
                case "/CalRGB":
                    {
                        image = GetImageRGB(obj, w, h, data, filter);
                        break;
                    }
                case "/DeviceCMYK":
                case "/CMYK":
                case "/CalCMYK":
                    {
                        image = GetImageCMYK(obj, w, h, data);
                        break;
                    }

                case "/ICCBased":
                    {
                        image = GetImageICCBased(colorSpaceDict, obj, data, filter, w, h, image);
                        break;
                    }
                case "/Indexed":
                case "/I":
                    {
                        image = GetImageIndexed(colorSpaceDict, obj, w, h, data);
                        break;
                    }
                default: break;
            }

            return image;
        }

        /// <summary>
        /// Handles an inline [/ICCBased stream] pair. It renders through the profile's /Alternate
        /// space, recursing with fromICCBased set, or as RGB when no /Alternate is given. When the
        /// image's own /ColorSpace value is not such a two-element list, the incoming image is
        /// returned unchanged.
        /// </summary>
        private static ImageSource GetImageICCBased(Dictionary<string, object> colorSpaceDict, PdfObject obj, byte[] data, string filter, int w, int h, ImageSource image)
        {
            object _cs = obj.GetValue("/ColorSpace") != null ? obj.GetValue("/ColorSpace") : obj.GetValue("/CS");
            List<object> _arr = PdfObject.AsList(_cs);
            if (_arr != null && _arr.Count == 2 && _arr[0].ToString() == "/ICCBased" && _arr[1] is PdfObject)
            {
                PdfObject p = _arr[1] as PdfObject;
                object _obj = p.GetValue("/Alternate");
                if (_obj != null)
                {
                    image = RenderImageByColorSpace(colorSpaceDict, obj, data, filter, w, h, image, _obj.ToString(), true);
                }
                else
                    image = GetImageRGB(obj, w, h, data, filter);
            }
            return image;
        }

        /// <summary>
        /// Decodes a soft-mask stream. GetImageDeviceGray with mask set produces white pixels whose
        /// alpha is the scaled sample value. Only Flate, CCITT or no filter are tried, the mask's
        /// colour space must be /DeviceGray, and every other case or failure gives null.
        /// </summary>
        public static ImageSource GetImageMask(PdfObject obj)
        {
            byte[] data = obj.GetStreamData();
            var memStream = new MemoryStream(data);
            try
            {
                string sFilter = obj.GetString("/Filter");
                if (sFilter == "/FlateDecode" || sFilter == "/CCITTFaxDecode" || sFilter == null)
                {
                    // Only the full /Width and /Height keys are read here, not the abbreviated
                    // ones.
                    int w = obj.GetInt("/Width");
                    int h = obj.GetInt("/Height");
                    return GetImageDeviceGray(obj, w, h, new MemoryStream(data), true, false);
                }
            }
            catch (Exception ex)
            {
                if (obj != null && obj.Parser != null && obj.Parser.ParsingErrorAction != null)
                {
                    obj.Parser.ParsingErrorAction(obj,
                        new ParsingErrorEventArgs(ex));
                }
            }
            return null;
        }

        /// <summary>
        /// Loads the placeholder from the first embedded resource whose name ends with
        /// ImageNotAvailable.png and caches it. Manifest resource names carry a namespace prefix,
        /// which is why a suffix match is used.
        /// </summary>
        public static ImageSource ImageNotAvailable
        {
            get
            {
                if (_imgNotAvailable == null)
                {
                    Assembly ass =typeof(PdfImageDecoder).GetTypeInfo().Assembly;
                    string[] res = ass.GetManifestResourceNames();
                    foreach (string s in res)
                    {
                        if (s.EndsWith("ImageNotAvailable.png"))
                        {
                            Stream imageStream = ass.GetManifestResourceStream(s);
                            _imgNotAvailable = Util.CreateImageSource(imageStream);
                            break;
                        }
                    }
                }
                return _imgNotAvailable;
            }
        }

        /// <summary>
        /// Reads 8-bit interleaved RGB. The data is accepted only when it is exactly width*height*3
        /// bytes, or longer with a Flate filter, in which case trailing bytes are ignored. Example:
        /// a 4x2 image needs 24 bytes, so 24 bytes (or 30 with Flate) pass, while 20 bytes return
        /// null.
        /// </summary>
        private static ImageSource GetImageRGB(PdfObject obj, int width, int height, byte[] data, string filter)
        {
            long rgbSize = (long)width * height * 3;
            if (rgbSize == data.Length
                || rgbSize < data.Length && filter == "/FlateDecode")
            {
                byte[] rgbMask = null;
                // A six-value /Mask array is a colour-key mask of min/max pairs for R, G and B.
                // byte.Parse throws on values outside 0-255, and GetImage catches that.
                List<object> _mask = obj.GetValue("/Mask") as List<object>;
                if (_mask != null && _mask.Count == 6)
                {
                    rgbMask = new byte[6];
                    for (int i = 0; i < 6; i++)
                    {
                        rgbMask[i] = byte.Parse(_mask[i].ToString());
                    }
                }
                var bmp = CreateBitmap(width, height);
                int offset = 0;
                Stream s = bmp.PixelBuffer.AsStream();
                // Pixels are staged in a separate array sized to the bitmap's pixel buffer and
                // copied in one write at the end.
                byte[] buffer = new byte[s.Length];
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {                        
                        byte r = data[offset];
                        byte g = data[offset + 1];
                        byte b = data[offset + 2];
                        byte alpha = GetAlpha(r, g, b, rgbMask);
                        SetPixelBuffer(buffer, bmp.PixelWidth, x, y, Color.FromArgb(alpha, r, g, b));
                        offset += 3;
                    }
                }
                WriteToStream(s, buffer);
                return GetImageSource(bmp);
            }
            return null;
        }

        /// <summary>
        /// Makes a pixel fully transparent when it lies inside all three ranges. Example: mask [0
        /// 10 0 10 0 10] gives (5,5,5) alpha 0 and (5,20,5) alpha 255. With no mask, every pixel is
        /// opaque.
        /// </summary>
        private static byte GetAlpha(byte r, byte g, byte b, byte[] rgbMask)
        {
            bool isTransparent = rgbMask != null && r >= rgbMask[0] && r <= rgbMask[1] && g >= rgbMask[2] && g <= rgbMask[3] && b >= rgbMask[4] && b <= rgbMask[5];
            byte alpha = (byte)(isTransparent ? 0 : 255);
            return alpha;
        }

        /// <summary>
        /// Reads 8-bit CMYK at four bytes per pixel, and requires exactly width*height*4 bytes; any
        /// other length returns null.
        /// </summary>
        private static ImageSource GetImageCMYK(PdfObject obj, int width, int height, byte[] data)
        {
            //alphaMask is not supported in CMYK color space
            if (data.Length == (long)width * height * 4)
            {
                var bmp = CreateBitmap(width, height);
                int i = 0;
                Stream s = bmp.PixelBuffer.AsStream();
                byte[] buffer = new byte[s.Length];
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        Color color = GetCMYK(data[i], data[i + 1], data[i + 2], data[i + 3]);
                        SetPixelBuffer(buffer, bmp.PixelWidth, x, y, color);
                        i = i + 4;
                    }
                }
                WriteToStream(s, buffer);
                return GetImageSource(bmp);
            }
            return null;
        }

        /// <summary>
        /// Each of C, M and Y is combined with K as X*(1-K)+K, then inverted and rounded with +0.5.
        /// Example: C=255 with M=Y=K=0 gives R=0, G=255, B=255 (cyan). K=255 gives black whatever
        /// the other values are.
        /// </summary>
        private static Color GetCMYK(byte c, byte m, byte y, byte k)
        {
            double doubleC = c, doubleM = m, doubleY = y, doubleK = k;
            doubleC = doubleC / 255;
            doubleM = doubleM / 255;
            doubleY = doubleY / 255;
            doubleK = doubleK / 255;
            double doubleR = doubleC * (1 - doubleK) + doubleK;
            double doubleG = doubleM * (1 - doubleK) + doubleK;
            double doubleB = doubleY * (1 - doubleK) + doubleK;
            return Color.FromArgb(255, (byte)((1 - doubleR) * 255 + .5), (byte)((1 - doubleG) * 255 + .5), (byte)((1 - doubleB) * 255 + .5));
        }

        /**
         * Returns the stencil-masked areas of an image.
         */
        private static ImageSource GetStencilMaskedPixels(PdfObject obj, int width, int height, byte[] data)
        {
            bool imageMask = obj.GetValue("/ImageMask") != null ? object.Equals(obj.GetValue("/ImageMask"), "true")
                            : obj.GetValue("/IM") != null ? object.Equals(obj.GetValue("/IM"), "true") : false;
            // Runs only for 1-bit samples or for an image mask without /Decode; anything else
            // returns null so another decoder can be tried. A 0 bit selects trueColor and a 1 bit
            // selects falseColor. Transparent pixels are skipped, leaving the buffer's zeroed
            // bytes.
            if (object.Equals(obj.GetValue("/BitsPerComponent") ?? obj.GetValue("/BPC"), "1")
                || (obj.GetValue("/Decode") == null && imageMask))
            { 
                // The default stencil paints 0 bits black and leaves 1 bits transparent. A /Decode
                // array whose first value is 1 swaps the two.
                uint decode = 0;
                Color trueColor = Colors.Black;
                Color falseColor = Colors.Transparent;
                if (imageMask)
                {
                    List<object> decodeParam = null;
                    object oDecode = obj.GetValue("/Decode");
                    if(oDecode != null)
                    {
                        decodeParam = PdfObject.AsList(oDecode);                                                
                    }
                    if (decodeParam != null)
                    {
                        double decodeValue = 0;
                        // Only the first /Decode value is examined, and a non-numeric entry aborts
                        // with null.
                        if (!double.TryParse(decodeParam[0].ToString(), out decodeValue))
                            return null;
                        decode = (uint)decodeValue;
                    }

                    if (decode == 1)
                    {
                        Color temp = trueColor;
                        trueColor = falseColor;
                        falseColor = temp;
                    }
                }
                else
                {
                    // For 1-bit images that are not masks, /Mask [1 1] selects white for 0 bits
                    // and black for 1 bits.
                    List<object> _mask = obj.GetValue("/Mask") as List<object>;
                    if (_mask != null && _mask.Count == 2 && _mask[0].ToString() == "1"
                        && _mask[1].ToString() == "1")
                    {
                        trueColor = Colors.White;
                        falseColor = Colors.Black;
                    }
                    else
                    {
                        object _cs = obj.GetValue("/ColorSpace") ?? obj.GetValue("/CS"); 
                        List<object> _arr = PdfObject.AsList(_cs);
                        // A two-entry inline RGB palette ([/Indexed /DeviceRGB 1 bytes]) supplies
                        // the colours: entry 0 for 0 bits and entry 1 for 1 bits. The palette is
                        // used only when it is stored as a byte array.
                        if (_arr != null && _arr.Count == 4 && object.Equals(_arr[0], "/Indexed")
                            && object.Equals(_arr[1], "/DeviceRGB") && object.Equals(_arr[2], "1"))
                        {
                            byte[] rgbParams = _arr[3] as byte[];
                            if (rgbParams != null)
                            {
                                trueColor = GetColorInColorSpace(true, 0, rgbParams);
                                falseColor = GetColorInColorSpace(true, 1, rgbParams);
                            }
                        }
                    }
                }

                // Rows are byte-aligned, so a 10-pixel row uses 2 bytes.
                if (!HasSampleData(data.Length, width, height, 1))
                    return null;
                WriteableBitmap bmp = CreateBitmap(width, height);
                Stream s = bmp.PixelBuffer.AsStream();
                byte[] buffer = new byte[s.Length];
                int i = 0;
                for (int y = 0; y < height; y++)
                {
                    // Each step of x consumes one byte and yields up to eight pixels, most
                    // significant bit first. Example: byte 0xA0 gives bits 1,0,1,0,0,0,0,0.
                    for (int x = 0; x < width; x = x + 8)
                    {
                        byte value = data[i++];
                        for (int n = 0; n < 8; n++)
                        {
                            //4.8.4 (Sample Representations) the number of bits per row and the boundaries
                            //between rows maybe not byte aligned. There may be extra unused bits at the
                            //end of each row, up to the next byte boundary.
                            if (x + n < width)
                            {
                                int b = value >> (7 - n) & 0x01;
                                Color color = b == 0 ? trueColor : falseColor;
                                if (color.A != 0)
                                {
                                    SetPixelBuffer(buffer, bmp.PixelWidth, x + n, y, color);
                                }
                            }
                        }
                    }
                }
                WriteToStream(s, buffer);
                return GetImageSource(bmp);
            }
            return null;
        }

        /// <summary>
        /// Reads uncompressed 1-bit rows padded to whole bytes, and the length must match exactly.
        /// Example: width 10 pads by 6, so each row is 16 bits and 3 rows need (10+6)*3/8 = 6
        /// bytes. Image masks go to GetStencilMaskedPixels. Other images map bits through an inline
        /// two-colour RGB palette, DeviceGray (0 black, 1 white), or plain black and white.
        /// </summary>
        private static ImageSource GetImageMonochrome(PdfObject obj, int width, int height, byte[] data)
        {
            int npad = (8 - width % 8) % 8;
            if (data.Length == ((long)width + npad) * height / 8)
            {
                bool imageMask = obj.GetValue("/ImageMask") != null ? object.Equals(obj.GetValue("/ImageMask"), "true")
                            : obj.GetValue("/IM") != null ? object.Equals(obj.GetValue("/IM"), "true") : false;
                if (imageMask)
                {
                    return GetStencilMaskedPixels(obj, width, height, data);
                }
                else
                {
                    bool largeImage = false;
                    WriteableBitmap bmp = null;
                    Stream s = null;
                    byte[] buffer = null;
                    ImageComposition composition = null;
                    // Images whose width plus height exceeds 16000 are built row by row in an
                    // ImageComposition instead of one WriteableBitmap. Only one of bmp/buffer and
                    // composition is set.
                    largeImage = width + height > 16000;//without restriction from WriteableBitmap            
                    if (largeImage)
                    {
                        composition = new ImageComposition(width, height);
                        composition.StartCompose();
                    }
                    else
                    {
                        bmp = CreateBitmap(width, height);
                        s = bmp.PixelBuffer.AsStream();
                        buffer = new byte[s.Length];
                    }

                    int i = 0;
                    Color c0 = Colors.Black;
                    Color c1 = Colors.White;

                    bool isGray = false;
                    bool isIndex = false;
                    byte[] rgbMask = null;
                    object _cs = obj.GetValue("/ColorSpace") != null ? obj.GetValue("/ColorSpace") : obj.GetValue("/CS");
                    //Maybe also grayscale
                    List<object> _arr = PdfObject.AsList(_cs);
                    // The palette check matches the stencil path. Gray is recognised from a plain
                    // name or from a PdfObject whose Content is /DeviceGray.
                    if (_arr != null && _arr.Count == 4 && object.Equals(_arr[0], "/Indexed")
                        && object.Equals(_arr[1], "/DeviceRGB") && object.Equals(_arr[2], "1"))
                    {
                        isIndex = true;
                        rgbMask = _arr[3] as byte[];
                    }
                    else if (_cs != null && _cs is string)
                    {
                        if( _cs as string == "/DeviceGray")
                        {
                            isGray = true;
                        }
                    }
                    else if(_cs != null && _cs is PdfObject && object.Equals((_cs as PdfObject).Content, "/DeviceGray"))
                    {
                        isGray = true;
                    }

                    for (int y = 0; y < height; y++)
                    {
                        //The buffer is in BGRA, it requirs alpha bending
                        byte[] rowBuffer = new byte[width * 4];
                        // rowBuffer is filled only for large images, in the same premultiplied
                        // BGRA layout as SetPixelBuffer, and is handed to the composition one row
                        // at a time.
                        int bufferomitIndex = 0;

                        for (int x = 0; x < width; x = x + 8)
                        {
                            byte value = data[i++];
                            for (int n = 0; n < 8; n++)
                            {
                                //4.8.4 (Sample Representations) the number of bits per row and the boundaries
                                //between rows maybe not byte aligned. There may be extra unused bits at the
                                //end of each row, up to the next byte boundary.
                                if (x + n < width)
                                {
                                    int b = value >> (7 - n) & 0x01;
                                    Color color;
                                    if (isIndex || isGray)
                                    {
                                        // Bit b maps to palette entry b for an indexed image, or
                                        // to gray 0 or 255.
                                        color = GetColorInColorSpace(isIndex, b, rgbMask);
                                    }
                                    else
                                    {
                                        color = b == 0 ? c0 : c1;
                                    }
                                    if (largeImage)
                                    {
                                        rowBuffer[bufferomitIndex++] = (byte)((color.B * color.A) >> 8);
                                        rowBuffer[bufferomitIndex++] = (byte)((color.G * color.A) >> 8);
                                        rowBuffer[bufferomitIndex++] = (byte)((color.R * color.A) >> 8);
                                        rowBuffer[bufferomitIndex++] = color.A;
                                    }
                                    else
                                        SetPixelBuffer(buffer, bmp.PixelWidth, x + n, y, color);
                                }
                            }
                        }
                        if (largeImage)
                        {
                            composition.SetPixel(y, rowBuffer);
                        }
                    }
                    // s and buffer are set only on the small-image path, where this copies the
                    // staged pixels into the bitmap.
                    if (s != null && buffer != null)
                    {
                        WriteToStream(s, buffer);
                    }
                    if (!largeImage && bmp != null)
                        return GetImageSource(bmp);
                    else if (composition != null)
                    {
                        composition.Dispose();
                        return composition;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// For RGB, component picks a three-byte palette entry, so component 1 reads bytes 3 to 5.
        /// Otherwise component 0 gives black and component 1 gives white.
        /// </summary>
        private static Color GetColorInColorSpace(bool isRGB, int component, byte[] rgbParams = null)
        {
            if (isRGB)
            {
                return Color.FromArgb(255, rgbParams[3 * component], rgbParams[3 * component + 1], rgbParams[3 * component + 2]);
            }
            else
            {
                return Color.FromArgb(255, (byte)(component * 255), (byte)(component * 255), (byte)(component * 255));//Gray space
            }
        }

        /// <summary>
        /// Resolves [/Indexed base hival lookup] and reads the lookup table from a stream object or
        /// an inline byte array. It works out the base space, unwrapping an ICCBased base through
        /// /Alternate or its /N component count. It then unpacks each pixel's index and looks it up
        /// with GetPaletteColor.
        /// </summary>
        private static ImageSource GetImageIndexed(Dictionary<string, object> colorSpaceDict, PdfObject obj, int width, int height, byte[] data)
        {
            object _cs =obj.GetValue("/ColorSpace")!=null? obj.GetValue("/ColorSpace") : obj.GetValue("/CS");
            if (_cs is string && colorSpaceDict != null)
            {
                // TryGetValue overwrites _cs, setting it to null when the name is not in the
                // dictionary.
                colorSpaceDict.TryGetValue(_cs as string, out _cs);
            }
            List<object> _arr = PdfObject.AsList(_cs);
            int iBpc = GetBitsPerComponent(obj);
            if (_arr != null && _arr.Count >= 4 && _arr[0].ToString() == "/Indexed")
            {
                int maxCompValue = int.Parse(_arr[2].ToString());
                byte[] rgbParam;
                PdfObject _pObj = _arr[3] as PdfObject;
                if (_pObj != null)
                {
                    rgbParam = _pObj.GetStreamData();
                }                
                else
                    rgbParam = _arr[3] as byte[];

                string baseColorSpace = _arr[1] as string;
                
                // The base may be an indirect object rather than a name.
                if (baseColorSpace == null)
                {
                    //array is of form {/ICCBased pdfObj} -- unwrap it from 2nd element first
                    var _pdfObj = _arr[1] as PdfObject;
                    if (_pdfObj != null)
                    {
                        List<object> _innerObjs = _pdfObj.Content as List<object>;
                        if (_innerObjs != null && _innerObjs.Count == 2 && _innerObjs[0] is string)
                        {
                            if (((string)_innerObjs[0]).Equals("/ICCBased"))
                            {
                                var _pdfObj2 = _innerObjs[1] as PdfObject;
                                if (_pdfObj2 != null)
                                {
                                    baseColorSpace = _pdfObj2.GetValue("/Alternate") as string;
                                    string nStr = _pdfObj2.GetValue("/N") as string;
                                    if (string.IsNullOrEmpty(baseColorSpace) && !string.IsNullOrEmpty(nStr))
                                    {
                                        // /N gives the profile's component count, and 1, 3 and 4
                                        // map to gray, RGB and CMYK. Any other count leaves the
                                        // base unknown, which makes GetPaletteColor return
                                        // transparent black.
                                        int n = int.Parse(nStr);
                                        switch (n)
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
                                            default: break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A wrapped array that is not ICCBased contributes its first
                                // element as the base name.
                                baseColorSpace = _innerObjs[0] as string;
                            }
                        }
                    }
                }
                if (!HasSampleData(data.Length, width, height, iBpc))
                    return null;
                WriteableBitmap bmp = CreateBitmap(width, height);
                int i = 0;
                Stream s = bmp.PixelBuffer.AsStream();
                byte[] buffer = new byte[s.Length];
                for (int y = 0; y < height; y++)
                {
                    // Samples are read most significant bit first through a bit accumulator that
                    // resets at each row, so rows start on a byte boundary. Example at 4 bits:
                    // byte 0x3C gives index 3, then index 12.
                    int bitpos = 0;
                    int buf = 0;
                    for (int x = 0; x < width; x++)
                    {                        
                        // One byte is fetched whenever fewer than iBpc bits remain, which is
                        // enough for depths up to 8 bits.
                        if (bitpos < iBpc)
                        {
                            buf <<= 8;
                            buf |= data[i++];
                            bitpos += 8;
                        }
                        int palIndex = buf >> (bitpos - iBpc);
                        buf ^= palIndex << (bitpos - iBpc);
                        bitpos -= iBpc;
                        Color c = GetPaletteColor(rgbParam, baseColorSpace, palIndex);
                        SetPixelBuffer(buffer, bmp.PixelWidth, x, y, c);
                    }
                }
                WriteToStream(s, buffer);
                return GetImageSource(bmp);
            }
            return null;
        }

        /// <summary>
        /// The index is multiplied by the base space's component count, so entry 5 in an RGB
        /// palette starts at byte 15. Unknown bases return default(Color), which is transparent
        /// black.
        /// </summary>
        private static Color GetPaletteColor(byte[] pal, string baseCS, int palIndex)
        {
            switch (baseCS)
            {
                case "/DeviceGray":
                    return Color.FromArgb(255, pal[palIndex], pal[palIndex], pal[palIndex]);
                case "/DeviceRGB":
                case "/CalRGB":
                    {
                        return Color.FromArgb(255, pal[palIndex * 3], pal[palIndex * 3 + 1], pal[palIndex * 3 + 2]);
                    }
                case "/DeviceCMYK":
                    {
                        return GetCMYK(pal[palIndex * 4], pal[palIndex * 4 + 1], pal[palIndex * 4 + 2], pal[palIndex * 4 + 3]);
                    }
                default: break;
            }
            return default(Color);
        }

        /// <summary>
        /// Packs ARGB into an int, premultiplying the colour channels by alpha when alpha is below
        /// 255.
        /// </summary>
        private static int GetColor(byte a, byte r, byte g, byte b)
        {
            if (a != 255)
            {
                r = (byte)(r * (a / 255.0));
                g = (byte)(g * (a / 255.0));
                b = (byte)(b * (a / 255.0));
            }
            return a << 24 | r << 16 | g << 8 | b;
        }

        /// <summary>
        /// Renders a [/Separation name alternate tint] image as gray by scaling each tint sample to
        /// 0-255; only the colourant name in the second element is consulted. For /Black the scaled
        /// value is inverted, so a full tint becomes 0.
        /// </summary>
        private static ImageSource GetImageSeparation(Dictionary<string, object> colorSpaceDict, PdfObject obj, int width, int height, byte[] data)
        {
            object _cs = obj.GetValue("/ColorSpace") != null ? obj.GetValue("/ColorSpace") : obj.GetValue("/CS");
            if (_cs is string && colorSpaceDict != null)
            {
                colorSpaceDict.TryGetValue(_cs as string, out _cs);
            }
            int iBpc = GetBitsPerComponent(obj);
            List<object> _arr = PdfObject.AsList(_cs);
            if (_arr != null && _arr.Count >= 4 && _arr[0].ToString() == "/Separation")
            {
                bool isBlack = _arr[1].ToString() == "/Black";
                if (!HasSampleData(data.Length, width, height, iBpc))
                    return null;
                WriteableBitmap bmp = CreateBitmap(width, height);
                int i = 0;
                Stream s = bmp.PixelBuffer.AsStream();
                byte[] buffer = new byte[s.Length];
                for (int y = 0; y < height; ++y)
                {
                    int bitpos = 0;
                    int buf = 0;
                    for (int x = 0; x < width; ++x)
                    {                        
                        if (bitpos < iBpc)
                        {
                            buf <<= 8;
                            buf |= data[i++];
                            bitpos += 8;
                        }
                        byte gray = (byte)(buf >> (bitpos - iBpc));
                        buf ^= gray << (bitpos - iBpc);
                        bitpos -= iBpc;
                        // Scales the sample to 0-255. At 4 bits, sample 15 becomes 255 and sample
                        // 5 becomes 85.
                        gray = (byte)(gray * 255 / ((1 << iBpc) - 1));
                        if (isBlack)
                            gray = (byte)(255 ^ gray);
                        Color c = Color.FromArgb(255, gray, gray, gray);
                        SetPixelBuffer(buffer, bmp.PixelWidth, x, y, c);
                    }
                }
                WriteToStream(s, buffer);
                return GetImageSource(bmp);
            }
            return null;
        }

        /// <summary>
        /// Decodes the JPX stream with CSJ2K into one byte array per row. One- and three-component
        /// results are read at three bytes per pixel, and four-component results at four, with the
        /// first byte used as alpha. Rows are checked against width and height first, and null is
        /// returned when any is missing or short.
        /// </summary>
        private static ImageSource GetImageJPG2000(Dictionary<string, object> colorSpaceDict, PdfObject obj, int width, int height, byte[] data)
        {
            int nComp;
            byte[][] pixels = CSJ2K.J2kImage.FromBytes(data, out nComp);
            // stride is the minimum number of bytes per pixel expected in each row, so a 100-pixel
            // RGB row needs at least 300 bytes.
            int stride = nComp == 1 || nComp == 3 ? 3 : 4;
            if (pixels == null || pixels.Length < height
                || pixels.Take(height).Any(row => row == null || row.LongLength < (long)width * stride))
                return null;

            WriteableBitmap bmp = CreateBitmap(width, height);

            Stream s = bmp.PixelBuffer.AsStream();
            byte[] buffer = new byte[s.Length];

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    byte a, r, g, b;
                    if (nComp == 1 || nComp == 3)
                    {//Gray or RGB
                        a = 255;
                        r = pixels[y][x * 3 + 0];
                        g = pixels[y][x * 3 + 1];
                        b = pixels[y][x * 3 + 2];
                    }
                    else
                    {//4 :cmyk
                        a = pixels[y][x * 4 + 0];
                        r = pixels[y][x * 4 + 1];
                        g = pixels[y][x * 4 + 2];
                        b = pixels[y][x * 4 + 3];
                    }
                    Color color = Color.FromArgb(a, b, g, r);
                    SetPixelBuffer(buffer, bmp.PixelWidth, x, y, color);
                }
            }
            WriteToStream(s, buffer);
            return GetImageSource(bmp);
        }

        /// <summary>
        /// Reads gray samples of iBpc bits directly from the stream. With mask set, each sample
        /// becomes the alpha of a white pixel; otherwise it becomes an opaque gray. Depths above 8
        /// keep only the top 8 bits, and /Decode values adjust the sample before it is scaled to
        /// 0-255.
        /// </summary>
        private static ImageSource GetImageDeviceGray(PdfObject obj, int width, int height, Stream data, bool mask, bool fromICCBased)
        {
            string colorSpaceName = GetColorSpaceName(obj, null);
            int iBpc = GetBitsPerComponent(obj);            
            if (colorSpaceName == "/DeviceGray" || fromICCBased)
            {
                if (!HasSampleData(data.Length, width, height, iBpc))
                    return null;
                WriteableBitmap bmp = CreateBitmap(width, height);
                Stream s = bmp.PixelBuffer.AsStream();
                byte[] buffer = new byte[s.Length];
                // max scales the largest sample to 255: 1 bit gives 255, 4 bits give 17 and 8 bits
                // give 1.
                double max = 255.0 / (Math.Pow(2, Math.Min(iBpc, 8)) - 1);
                List<object> decode = null;
                List<byte> decodeByteVals = null;
                object oDecode = obj.GetValue("/Decode");
                if(oDecode != null)
                {
                    decode = PdfObject.AsList(oDecode);
                    if(decode != null)
                    {
                        decodeByteVals = new List<byte>();
                        foreach (object o in decode)
                        {
                            double val = 0;
                            // A non-numeric /Decode entry aborts with null, and numeric entries
                            // are truncated to bytes.
                            if (!double.TryParse(o.ToString(), out val))
                                return null;
                            decodeByteVals.Add((byte)val);
                        }
                    }
                }

                // data.read() is expensive, only read when neccessary
                for (int y = 0; y < height; ++y)
                {
                    int bitpos = 0;
                    int buf = 0;
                    for (int x = 0; x < width; ++x)
                    {                        
                        // A while loop is used here, so 16-bit samples pull two bytes.
                        // HasSampleData has already checked the stream length against the row
                        // layout.
                        while (bitpos < iBpc)
                        {
                            buf <<= 8;
                            buf |= data.ReadByte();
                            bitpos += 8;
                        }
                        int sample = buf >> (bitpos - iBpc);
                        buf ^= sample << (bitpos - iBpc);
                        bitpos -= iBpc;
                        // For 16-bit samples, shifting right by 8 keeps the high byte, so 0x1234
                        // becomes 0x12.
                        byte gray = (byte)(iBpc > 8 ? sample >> (iBpc - 8) : sample);
                        // Example: with /Decode [1 0] at 1 bit, sample 0 becomes 1 and sample 1
                        // becomes 0, so the image is inverted before scaling.
                        if (decodeByteVals != null && decodeByteVals.Count >= 2)
                            gray = (byte)(decodeByteVals[0] * ((1 << Math.Min(iBpc, 8)) - 1) + gray * (decodeByteVals[1] - decodeByteVals[0]));
                        gray = (byte)(gray * max);

                        Color c = mask ? Color.FromArgb(gray, 255, 255, 255) : Color.FromArgb(255, gray, gray, gray);
                        SetPixelBuffer(buffer, bmp.PixelWidth, x, y, c);
                    }
                }
                WriteToStream(s, buffer);
                return GetImageSource(bmp);
            }
            return null;
        }

        /// <summary>
        /// The only place bitmaps are constructed. A WriteableBitmap's pixel buffer is
        /// width*height*4 bytes in BGRA order, and SetPixelBuffer's indexing relies on that layout.
        /// </summary>
        internal static WriteableBitmap CreateBitmap(int width, int height)
        {
            return new WriteableBitmap(width, height);
        }

        /// <summary>
        /// Decodes an encoded image held in a MemoryStream with the platform BitmapDecoder and
        /// returns its raw pixel bytes. The data is first copied into an in-memory random-access
        /// stream, because BitmapDecoder takes an IRandomAccessStream.
        /// </summary>
        private static async Task<byte[]> GetPixels(MemoryStream stream)
        {
            var ms = new InMemoryRandomAccessStream();
            byte[] buffer = stream.ToArray();
            ms.AsStreamForWrite().Write(buffer, 0, buffer.Length);
            await ms.FlushAsync();
            var d = await BitmapDecoder.CreateAsync(ms);
            PixelDataProvider provider = await d.GetPixelDataAsync();
            var pixelBytes = provider.DetachPixelData();
            ms = null;
            return pixelBytes;
        }

        /// <summary>
        /// Writes one pixel as premultiplied BGRA at offset (x + y*pixelWidth)*4. Example: x=2, y=1
        /// and width 10 give offset 48. Premultiplying uses &gt;&gt;8, so an opaque channel of 255
        /// is stored as 254.
        /// </summary>
        internal static void SetPixelBuffer(byte[] buffer, int pixelWidth, int x, int y, Color color)
        {
            int pos = x * 4 + y * 4 * pixelWidth;
            buffer[pos] = (byte)((color.B * color.A) >> 8);
            buffer[pos + 1] = (byte)((color.G * color.A) >> 8);
            buffer[pos + 2] = (byte)((color.R * color.A) >> 8);
            buffer[pos + 3] = color.A;
        }

        /// <summary>
        /// Copies the staged pixels from the start of the pixel-buffer stream and then disposes
        /// that stream. Each stream obtained from PixelBuffer.AsStream is therefore used for one
        /// write, after the buffer is fully filled.
        /// </summary>
        internal static void WriteToStream(Stream stream, byte[] buffer)
        {
            stream.Seek(0, SeekOrigin.Begin);
            stream.Write(buffer, 0, buffer.Length); 
            if (stream != null)
            {
                stream.Dispose();
                stream = null;
            }
        }

        /// <summary>
        /// A WriteableBitmap is already an ImageSource, and the bitmap decoders all return through
        /// here.
        /// </summary>
        internal static ImageSource GetImageSource(WriteableBitmap bmp)
        {
            return bmp;
        }
    }
}
