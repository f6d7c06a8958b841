/*
 * Parses an inline image's dictionary, accepting both full key names and their abbreviations, and
 * decodes the image data through its filters into an in-memory byte array. Write emits the image
 * back as a BI, ID, EI sequence with abbreviated keys only. The color space is resolved from the
 * shortcut names, then device names, then the resource dictionary, and any value that is not a
 * name is parsed as a full color space object. Bitmap rendering goes through ImageDecoder with
 * this instance as the image definition, so Read must have filled the fields first.
 */
using GrapeCity.Documents.Imaging;
using GrapeCity.Documents.Pdf.Filters;
using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
using GrapeCity.Documents.Pdf.ImageDecoder;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;

namespace GrapeCity.Documents.Pdf.Graphics.Images
{
    internal class PdfInlineImage : IPdfImageEx, ImageDecoder.IPdfImageDef
    {
        public readonly GcPdfDocument Doc;
        private int _width;
        private int _height;
        private int _bitsPerComponent;
        private bool _interpolate;
        private bool _isImageMask;
        private ColorSpace _colorSpace;
        private object _colorSpaceValue; // name or color space value
        private float[] _decode;
        private byte[] _imageData;
        private ImageFilterType _imageFormat;
        private IPdfDictHolder _imageDecodeParams;

        public PdfInlineImage(GcPdfDocument doc)
        {
            Doc = doc;
        }

        /// <summary>
        /// Returns false when Width or Height is missing, or when BitsPerComponent is missing for
        /// an image that is not a mask; a mask with no bit depth defaults to 1. length is the byte
        /// count of the data that follows in stream.
        /// </summary>
        internal bool Read(PdfDict pd, Stream stream, long length, ResourceDictionary resourceDictionary)
        {
            // required
            if (!pd.TryGetBool("ImageMask", out _isImageMask))
            {
                _isImageMask = pd.GetBool("IM", false);
            }
            if (!pd.TryGetInt("BitsPerComponent", out _bitsPerComponent)
                && !pd.TryGetInt("BPC", out _bitsPerComponent))
            {
                if (!_isImageMask) return false;
                _bitsPerComponent = 1;
            }
            if (!pd.TryGetInt("Width", out _width)
                && !pd.TryGetInt("W", out _width))
            {
                return false;
            }
            if (!pd.TryGetInt("Height", out _height)
                && !pd.TryGetInt("H", out _height))
            {
                return false;
            }

            // optional
            if (!pd.TryGetFloatArray("Decode", out _decode)) pd.TryGetFloatArray("D", out _decode);
            // When both keys exist, the full key ColorSpace wins over CS.
            string k = pd.ContainsKey("ColorSpace") ? "ColorSpace" : "CS";
            if (pd.TryGetValue(k, out _colorSpaceValue))
            {
                string name = _colorSpaceValue as string;
                if (name != null)
                {
                    _colorSpaceValue = name;
                    // The inline shortcuts G, RGB and CMYK map straight to device spaces. Any
                    // other name is tried as a device name and then looked up in the resources, so
                    // _colorSpace can stay null if neither lookup finds it.
                    if (name == "G") _colorSpace = ColorSpace.DeviceGray;
                    else if (name == "RGB") _colorSpace = ColorSpace.DeviceRGB;
                    else if (name == "CMYK") _colorSpace = ColorSpace.DeviceCMYK;
                    else
                    {
                        _colorSpace = DeviceColorSpace.GetByName(name);
                        if (_colorSpace == null && resourceDictionary != null)
                        {
                            _colorSpace = resourceDictionary.GetColorSpace(name);
                        }
                    }
                }
                else
                {
                    // A value that is not a name, such as an array, is parsed as a complete color
                    // space.
                    _colorSpace = ColorSpace.Parser.Instance.Parse<ColorSpace>(Doc.Parser, _colorSpaceValue);
                }
            }
            if (!pd.TryGetBool("Interpolate", out _interpolate))
            {
                _interpolate = pd.GetBool("I", false);
            }
            string[] filters;
            if (!pd.TryGetNameArray("Filter", out filters, true))
            {
                pd.TryGetNameArray("F", out filters, true);
            }
            IPdfDictHolder[] decodeParams;
            if (!pd.TryGetDictArray("DecodeParms", out decodeParams, true))
            {
                pd.TryGetDictArray("DP", out decodeParams, true);
            }
            // The out parameters record the image format left after decoding and its decode
            // parameters; Write and GetStream reuse both with _imageData.
            using (MemoryStream ms = new MemoryStream((int)length))
            {
                DecodeFilterBase.ReadStream(stream, ms, (int)length, filters, decodeParams, out _imageFormat, out _imageDecodeParams);
                _imageData = ms.ToArray();
            }

            return true;
        }

        /// <summary>
        /// The order is fixed: the BI operator, the key lines, ID, a delimiter, the raw data, then
        /// EI. D and CS are written only when present, and F and DP only when the stored format is
        /// not Raw.
        /// </summary>
        internal void Write(PdfContentStreamWriter w)
        {
            w.WriteCRLF();
            w.BeginOperator();
            w.EndOperator(PdfStreamWriterBase.cs_BI);
            w.WriteCRLF();
            w.WriteName("BPC"); w.Write(_bitsPerComponent); w.WriteCRLF();
            w.WriteName("W"); w.Write(_width); w.WriteCRLF();
            w.WriteName("H"); w.Write(_height); w.WriteCRLF();
            w.WriteName("IM"); w.Write(_isImageMask); w.WriteCRLF();
            if (_decode != null && _decode.Length > 0)
            {
                w.WriteName("D"); w.WriteObject(_decode); w.WriteCRLF();
            }
            if (_colorSpaceValue != null)
            {
                w.WriteName("CS"); w.WriteObject(_colorSpaceValue); w.WriteCRLF();
            }
            w.WriteName("I"); w.WriteObject(_interpolate); w.WriteCRLF();
            if (_imageFormat != ImageFilterType.Raw)
            {
                // The filter name comes from the ImageFilterType enum name.
                w.WriteName("F"); w.WriteName(_imageFormat.ToString()); w.WriteCRLF();
                if (_imageDecodeParams != null && _imageDecodeParams.Value.Count > 0)
                {
                    w.WriteName("DP"); w.WriteObject(_imageDecodeParams.Value); w.WriteCRLF();
                }
            }
            w.BeginOperator();
            w.EndOperator(PdfStreamWriterBase.cs_ID);
            w.WriteDelim();
            w.Write(_imageData);
            // A line break after the data is added only for text filter formats.
            if (DecodeFilterBase.IsTextFilter(_imageFormat.ToString()))
                w.WriteCRLF();
            w.BeginOperator();
            w.EndOperator(PdfStreamWriterBase.cs_EI);
            w.WriteCRLF();
        }

        #region public
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ColorSpaceValue { get { return _colorSpaceValue; } }
        public float[] Decode { get { return _decode; } }
        public int BitsPerComponent { get { return _bitsPerComponent; } }
        public ColorSpace ColorSpace { get { return _colorSpace; } }
        public bool IsImageMask { get { return _isImageMask; } }
        public int Width { get { return _width; } }
        public int Height { get { return _height; } }
        /// <summary>
        /// Determines whether two inline images are the same.
        /// </summary>
        /// <param name="other">Inline image to compare to.</param>
        /// <returns>True if the objects are the same, false otherwise.</returns>
        public bool IsSame(PdfInlineImage other)
        {
            // Compares size, flags, decode array, data bytes and resolved color spaces; the filter
            // format and the raw color space value are not compared. other must not be null, and
            // the static overload below handles nulls.
            return _width == other._width
                && _height == other._height
                && _bitsPerComponent == other._bitsPerComponent
                && _interpolate == other._interpolate
                && _isImageMask == other._isImageMask
                && GrapeCity.Documents.Common.Util.AreListsEqual(_decode, other._decode)
                && GrapeCity.Documents.Common.Util.AreBytesEqual(_imageData, other._imageData)
                && ColorSpace.IsSame(_colorSpace, other._colorSpace)
                ;
        }
        #endregion public


        #region IPdfImage
        bool IPdfImage.InlineImage { get { return true; } }
        bool IPdfImage.ImageMask { get { return _isImageMask; } }
        float GrapeCity.Documents.Drawing.IImage.HorizontalResolution { get { return 0; } }
        float GrapeCity.Documents.Drawing.IImage.VerticalResolution { get { return 0; } }
        void IDisposable.Dispose() { }
        bool GrapeCity.Documents.Drawing.IImage.Disposed { get { return false; } }

        /// <summary>
        /// Returns no bitmap through IImage; rendering goes through GetNativeImage or
        /// GetRenderImage.
        /// </summary>
        GcBitmap GrapeCity.Documents.Drawing.IImage.ToGcBitmap(out bool disposeAfterUse)
        {
            disposeAfterUse = false;
            return null;
        }

        void GrapeCity.Documents.Drawing.IImage.ToGcBitmap(GcBitmap bmp)
        {
        }
        object IPdfImageDef.Mask { get { return null; } }
        PdfImage IPdfImageDef.SoftMask { get { return null; } }
        float[] IPdfImageDef.Matte { get { return null; } }
        /// <summary>
        /// Wraps the stored bytes with their format name and decode parameters so that the data can
        /// be read like a stream object.
        /// </summary>
        public IPdfStream GetStream()
        {
            return new PdfMemoryStream(_imageData, _imageFormat.ToString(), _imageDecodeParams);
        }

        public GcBitmap GetNativeImage(System.Drawing.Color currentUnmaskedColor, System.Drawing.Color maskedColor)
        {
            bool disposeImage;
            return ImageDecoder.ImageDecoder.Decode(Doc, this, currentUnmaskedColor, maskedColor, out disposeImage);

        }

        /// <summary>
        /// Always tells the caller to dispose the decoded bitmap; the decoder's own out flag is
        /// read into isEmpty.
        /// </summary>
        public GcBitmap GetRenderImage(System.Drawing.Color currentUnmaskedColor, System.Drawing.Color maskedColor, out bool disposeImage)
        {
            disposeImage = true;
            bool isEmpty;
            return ImageDecoder.ImageDecoder.Decode(Doc, this, currentUnmaskedColor, maskedColor, out isEmpty);
        }

        public object GetCacheKey()
        {
            // using a reference to document, so PdfInlineImage class cannot be a substitute for the image instance info
            return null;
        }

        /// <summary>
        /// Two nulls count as the same and one null as different; otherwise the instance comparison
        /// decides.
        /// </summary>
        static public bool IsSame(PdfInlineImage v1, PdfInlineImage v2)
        {
            if (v1 == null) return v2 == null;
            else if (v2 == null) return false;
            return v1.IsSame(v2);
        }

        #endregion IPdfImage
    }
}
