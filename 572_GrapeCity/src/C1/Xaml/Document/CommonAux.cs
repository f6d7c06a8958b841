using System;
using System.ComponentModel;
using System.Linq;
using Windows.Foundation;
using Windows.UI;
using Windows.Storage.Streams;
using System.IO;
using C1.Util.DX.WIC;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Describes supported image formats.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum C1ImageFormat
    {
        /// <summary>
        /// Indicates To Be Determined(TBD) state. 
        /// </summary>
        Unknown,
        /// <summary>
        /// Specifies Icon format.
        /// </summary>
        Icon,
        /// <summary>
        /// Specifies GIF format.
        /// </summary>
        Gif,
        /// <summary>
        /// Specifies JPEG format.
        /// </summary>
        Jpeg,
        /// <summary>
        /// Specifies BMP format.
        /// </summary>
        Bmp,
        /// <summary>
        /// Specifies TIFF format.
        /// </summary>
        Tiff,
        /// <summary>
        /// Specifies PNG format.
        /// </summary>
        Png,
        /// <summary>
        /// Specifies WMP format.
        /// </summary>
        Wmp
    }

    /// <summary>
    /// Helper class that represents common Image behavior.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1ImageHelper : IDisposable
    {
        C1ImageFormat _format;

        MemoryStream _stream;

        double _horizontalResolution;
        double _verticalResolution;
        int _width;
        int _height;

        /// <summary>
        /// Private; callers go through FromStream. It decodes only enough to learn the format, size
        /// and resolution, and throws ArgumentException for a null or empty stream or an
        /// unrecognised container.
        /// </summary>
        C1ImageHelper(MemoryStream stream)
        {
            if (stream == null || stream.Length <= 0)
                throw new ArgumentException();

            // The decoder reads from the current position, so the stream is rewound first.
            stream.Seek(0, SeekOrigin.Begin);
            using (ImagingFactory2 factory = ImagingFactory2.Create())
            {
                using (BitmapDecoder decoder = BitmapDecoder.Create(
                    factory, stream, DecodeOptions.CacheOnDemand))
                {
                    Guid format = decoder.GetContainerFormat();
                    if (format == ContainerFormatGuids.Bmp)
                        _format = C1ImageFormat.Bmp;
                    else if (format == ContainerFormatGuids.Png)
                        _format = C1ImageFormat.Png;
                    else if (format == ContainerFormatGuids.Ico)
                        _format = C1ImageFormat.Icon;
                    else if (format == ContainerFormatGuids.Jpeg)
                        _format = C1ImageFormat.Jpeg;
                    else if (format == ContainerFormatGuids.Tiff)
                        _format = C1ImageFormat.Tiff;
                    else if (format == ContainerFormatGuids.Gif)
                        _format = C1ImageFormat.Gif;
                    else if (format == ContainerFormatGuids.Wmp)
                        _format = C1ImageFormat.Wmp;
                    else
                        throw new ArgumentException();

                    // Only the first frame is measured, so a multi-frame GIF or TIFF reports the
                    // size of that frame.
                    using (BitmapFrameDecode frame = decoder.GetFrame(0))
                    {
                        using (FormatConverter converter = FormatConverter.Create(factory))
                        {
                            // Size and resolution are read through a 32bpp premultiplied BGRA
                            // converter; the conversion keeps the frame's dimensions.
                            converter.Initialize(frame, PixelFormat.Format32bppPBGRA, BitmapDitherType.None, null, 0.0, BitmapPaletteType.Custom);
                            converter.GetSize(out _width, out _height);
                            converter.GetResolution(out _horizontalResolution, out _verticalResolution);
                        }
                    }
                }
            }

            // The caller's stream is stored, not copied, and rewound so readers start at byte 0.
            // From here on this helper disposes it.
            _stream = stream;
            _stream.Seek(0, SeekOrigin.Begin);
        }

        /// <summary>
        /// The finalizer passes false, so the stream is left alone there; only an explicit Dispose
        /// releases it.
        /// </summary>
        ~C1ImageHelper()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes the object and provides the implementation of the <see cref="IDisposable.Dispose"/> method.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        /// <param name="disposing">If false, the method has been called by the runtime from inside the finalizer and you should not
        /// reference other objects.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_stream != null)
                {
                    _stream.Dispose();
                    _stream = null;
                }
            }
        }

        /// <summary>
        /// Gets Stream.
        /// </summary>
        public MemoryStream Stream
        {
            get { return _stream; }
        }
        /// <summary>
        /// Gets Format.
        /// </summary>
        public C1ImageFormat Format
        {
            get { return _format; }
        }
        /// <summary>
        /// Gets HorizontalResolution.
        /// </summary>
        public double HorizontalResolution
        {
            get { return _horizontalResolution; }
        }
        /// <summary>
        /// Gets VerticalResolution.
        /// </summary>
        public double VerticalResolution
        {
            get { return _verticalResolution; }
        }
        /// <summary>
        /// Gets Width.
        /// </summary>
        public int Width
        {
            get { return _width; }
        }
        /// <summary>
        /// Gets Height.
        /// </summary>
        public int Height
        {
            get { return _height; }
        }
        /// <summary>
        /// Create C1ImageHelper from MemoryStream. stream - MemoryStream that represents image data.
        /// </summary>
        /// <param name="stream">MemoryStream that represents image data.</param>
        /// <returns>C1ImageHelper object</returns>
        public static C1ImageHelper FromStream(MemoryStream stream)
        {
            return new C1ImageHelper(stream);
        }
    }
}
