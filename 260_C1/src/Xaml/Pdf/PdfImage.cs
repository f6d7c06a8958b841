/*
 * Converts a WriteableBitmap into premultiplied ARGB pixels and writes them as PDF image XObjects.
 * The constructor reads the bitmap once into _pixels. Write calls CompressImageData, which turns
 * each pixel into three RGB bytes, sets _chromaMask when any pixel is fully transparent, and
 * returns per-pixel alpha bytes when partial transparency is present. When alpha bytes come back,
 * Write emits them as a grayscale soft-mask object before the color image and links the two.
 * Equals and GetHashCode let bitmaps with identical pixels be matched as the same image.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.UI;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.Pdf
{
    internal class PdfImage
    {
        /// <summary>
        /// ID of the last object Write began. After a masked write it holds the color image's ID,
        /// not the mask's.
        /// </summary>
        internal int _objID;
        /// <summary>
        /// PDF color-key Mask array, set only by CompressImageData. It is null until that runs, and
        /// stays null when no pixel is fully transparent.
        /// </summary>
        internal string _chromaMask;
        /// <summary>
        /// Color substituted for fully transparent pixels. Opaque channels are rounded to multiples
        /// of 5, so they never reach 254 and cannot be mistaken for this key.
        /// </summary>
        internal static Color _chromaKey = Color.FromArgb(255, 254, 254, 254);
        private int _pixelWidth;
        private int _pixelHeight;
        /// <summary>
        /// One packed value per pixel in row-major order, with alpha in the top byte and
        /// premultiplied RGB below it.
        /// </summary>
        private int[] _pixels;

        /// <summary>
        /// Packs a color as ARGB with each channel premultiplied by alpha using (c * (A + 1))
        /// &gt;&gt; 8. Example: R = 200 and A = 128 give 200 * 129 = 25800, which shifts right by 8
        /// to 100. With A = 255 the channel is unchanged, and with A = 0 it becomes 0.
        /// </summary>
        private static int ConvertColor(Color color)
        {
            int a = color.A, r, g, b;
            r = (byte)((color.R * (color.A + 1) >> 8));
            g = (byte)((color.G * (color.A + 1) >> 8));
            b = (byte)((color.B * (color.A + 1) >> 8));

            return (a << 24) | (r << 16) | (g << 8) | b;
        }

        internal PdfImage(WriteableBitmap image)
        {
            _pixelWidth = image.PixelWidth;
            _pixelHeight = image.PixelHeight;

            Stream stream = image.PixelBuffer.AsStream();
            // Four bytes per pixel, which the loop below reads in blue, green, red, alpha order.
            byte[] buffer = new byte[4 * image.PixelWidth * image.PixelHeight];
            stream.Read(buffer, 0, buffer.Length);

            _pixels = new int[_pixelWidth * _pixelHeight];
            int idx = 0;
            for (int y = 0; y < _pixelHeight; y++)
            {
                for (int x = 0; x < _pixelWidth; x++)
                {
                    int c = ConvertColor(Color.FromArgb(buffer[idx + 3], buffer[idx + 2], buffer[idx + 1], buffer[idx + 0]));
                    // idx advances by 4 for each pixel, so idx / 4 is the row-major pixel index.
                    _pixels[idx / 4] = c;
                    idx += 4;
                }
            }
        }

        internal bool IsMask1 => false;
        internal int Width => _pixelWidth;
        internal int Height => _pixelHeight;

        /// <summary>
        /// Emits the image as one or two PDF objects. When CompressImageData returns mask data, the
        /// mask is written first as 8-bit DeviceGray and a second object, "MainImage", is begun.
        /// Its SMask entry points at _objID - 1, which relies on BeginObj having given the mask the
        /// ID just before it.
        /// </summary>
        internal virtual void Write(TorveRexDocumentBase doc)
        {
            var monochrome = false;

            // write image
            _objID = doc.BeginObj("Image"); 
            byte[] maskData;
            // This call also sets _chromaMask, which is read below for the Mask entry, so it must
            // run before the dictionary is written.
            byte[] outData = CompressImageData(doc.Compression, out monochrome, out maskData);

            // for transparency, must write mask image first and then,
            //  connect image with mask reference
            if (maskData != null)
            {
                // CompressImageData compresses only the color bytes, so the raw alpha bytes are
                // compressed here at the same level to match the Filter entry.
                maskData = TorveRexDocument.CompressData(maskData, doc.Compression);
                doc.BeginDict();
                doc.AddDictEntry("Type", "/XObject");
                doc.AddDictEntry("Subtype", "/Image");
                if (doc.Compression != CompressionLevel.None)
                {
                    doc.AddDictEntry("Filter", "/FlateDecode");
                }
                doc.AddDictEntry("Length", doc.Security.GetStreamLength(maskData));
                doc.AddDictEntry("Width", Width);
                doc.AddDictEntry("Height", Height);
                doc.AddDictEntry("BitsPerComponent", 8);
                doc.AddDictEntry("ColorSpace", "/DeviceGray");
                doc.EndDict();
                doc.WriteStream(_objID, maskData);
                doc.EndObj();

                _objID = doc.BeginObj("MainImage");
            }

            // image dictionary
            doc.BeginDict();
            doc.AddDictEntry("Type", "/XObject");
            doc.AddDictEntry("Subtype", "/Image");
            if (doc.Compression != CompressionLevel.None)
            {
                doc.AddDictEntry("Filter", "/FlateDecode");
            }
            doc.AddDictEntry("Length", doc.Security.GetStreamLength(outData));
            doc.AddDictEntry("Width", Width);
            doc.AddDictEntry("Height", Height);
            // CompressImageData sets monochrome to false, so this writes /DeviceRGB with 8 bits
            // per component.
            doc.AddDictEntry("ColorSpace", monochrome ? "/DeviceGray" : "/DeviceRGB");
            doc.AddDictEntry("BitsPerComponent", monochrome ? 1 : 8);

            if (maskData != null)
            {
                doc.AddDictEntry("SMask", doc.FmtReference(_objID - 1));
            }

            // Fully transparent pixels were given the key color, and this array tells the viewer
            // to hide that color.
            if (!string.IsNullOrEmpty(_chromaMask))
            {
                doc.AddDictEntry("Mask", _chromaMask);
            }

            doc.EndDict();

            // image stream
            doc.WriteStream(_objID, outData);
            doc.EndObj();
        }

        /// <summary>
        /// Equal images always have equal dimensions, so XOR of height and width agrees with
        /// Equals. For example, 100 x 100 and 64 x 64 images both hash to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return _pixelHeight ^ _pixelWidth;
        }

        /// <summary>
        /// Requires the same chroma mask and identical pixels. _chromaMask is set only by
        /// CompressImageData, so the result also depends on whether each image has been compressed.
        /// </summary>
        public override bool Equals(object value)
        {
            if (value is PdfImage)
            {
                PdfImage img = (PdfImage)value;
                if (_chromaMask == img._chromaMask && BitmapEquals(img, this))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool BitmapEquals(PdfImage img1, PdfImage img2)
        {
            if (ReferenceEquals(img1, img2))
                return true;

            if (img1._pixelWidth != img2._pixelWidth || img1._pixelHeight != img2._pixelHeight)
                return false;

            // Dimensions match at this point, so both arrays have the same length.
            for (var i = 0; i < img1._pixels.Length; ++i)
            {
                if (img1._pixels[i] != img2._pixels[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Overload for callers that do not need the monochrome flag.
        /// </summary>
        protected byte[] CompressImageData(CompressionLevel compress, out byte[] maskData)
        {
            bool monochrome;
            return CompressImageData(compress, out monochrome, out maskData);
        }

        /// <summary>
        /// Writes three bytes per pixel (red, green, blue) row by row, collects one alpha byte per
        /// pixel, and returns the color bytes compressed at the requested level. maskData stays
        /// null unless at least one pixel has alpha between 1 and 237. Fully transparent pixels on
        /// their own produce only the chroma mask.
        /// </summary>
        protected byte[] CompressImageData(CompressionLevel compress, out bool monochrome, out byte[] maskData)
        {
            // create compressed image data
            int w = _pixelWidth, h = _pixelHeight;
            using (MemoryStream ms = new MemoryStream(3 * h * w))
            using (BinaryWriter bw = new BinaryWriter(ms))
            {
                // Reset on each call so results from an earlier call do not carry over.
                _chromaMask = null;
                monochrome = false;
                List<byte> alpha = new List<byte>();

                maskData = null;
                int alphaCount = 0;
                bool empty = false; // supports transparency
                int[] b = this._pixels;

                // encode pixels
                for (int y = 0; y < h; y++)
                {
                    for (int x = 0; x < w; x++)
                    {
                        int c = b[y * w + x];
                        int a = (c >> 24) & 0xFF;
                        int r = (c >> 16) & 0xFF;
                        int g = (c >> 8) & 0xFF;
                        int bc = c & 0xFF;

                        // Every pixel adds an alpha byte, transparent ones included, so a returned
                        // mask has width * height bytes, matching the Width and Height written for
                        // it.
                        alpha.Add((byte)a);

                        // to support transparency in PDF, need to use chroma key feature, which
                        //  sets color that will be considered transparent
                        if (a == 0)
                        {
                            // this pixel should be transparent - use chroma key
                            r = _chromaKey.R;
                            g = _chromaKey.G;
                            bc = _chromaKey.B;
                            empty = true;
                        }
                        else
                        {
                            // Only alpha values from 1 to 237 count as partial transparency.
                            // Values of 238 and above are kept as opaque unless some other pixel
                            // causes the mask to be written.
                            if (a < 238) alphaCount++;

                            // optimize color count by rounding the channels to multiple of 5 
                            r = ((r + 2) / 5) * 5;
                            g = ((g + 2) / 5) * 5;
                            bc = ((bc + 2) / 5) * 5;
                        }

                        bw.Write((byte)r);
                        bw.Write((byte)g);
                        bw.Write((byte)bc);
                    }
                }

                // build the _chromaMask string
                if (empty)
                {
                    // With the key 254, 254, 254 this yields [254 254 254 254 254 254], a min/max
                    // pair per component that covers exactly the key color.
                    _chromaMask = string.Format("[{0} {0} {1} {1} {2} {2}]",
                        _chromaKey.R, _chromaKey.G, _chromaKey.B);
                }
                bw.Flush();

                if (alphaCount > 0)
                {
                    maskData = alpha.ToArray();
                }

                byte[] outData = TorveRexDocument.CompressData(ms.ToArray(), compress);

                // done
                return outData;
            }
        }
    }
}
