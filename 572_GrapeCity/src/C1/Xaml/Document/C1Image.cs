using System;
using System.ComponentModel;
using System.Linq;
using System.IO;
using Windows.Foundation;
using Windows.UI;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Use this as a base class for your own C1Image wrappers for the platforms different from Silverlight.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1Image : IDisposable
    {
        /// <summary>
        /// The maximum metafile resolution (in dpi) that is used for saving as printing source.
        /// </summary>
        public const float c_MaxScreenMetafileDPI = 200f;

        C1ImageFormat _format;
        MemoryStream _data;
        /// <summary>
        /// Both DPI values start at 96, and nothing in this class changes them.
        /// </summary>
        float _metafileDpiX = 96;
        float _metafileDpiY = 96;

        C1Image()
        {}

        /// <summary>
        /// Creates C1Image from MemoryStream object that represents image data and C1ImageFormat.
        /// </summary>
        /// <param name="data">MemoryStream object that represents image data.</param>
        /// <param name="format">Image format.</param>
        public C1Image(MemoryStream data, C1ImageFormat format)
        {
            _data = data;
            _format = format;
        }

        /// <summary>
        /// Creates C1Image from byte array.
        /// </summary>
        /// <param name="data">Byte array that represents image data.</param>
        public C1Image(byte[] data)
        {
            // publiclyVisible is true so that TryGetBuffer in GetData succeeds. The array is
            // wrapped read-only, without copying.
            _data = new MemoryStream(data, 0, data.Length, false, true);
        }

        /// <summary>
        /// Creates C1Image from Stream object that represents image data.
        /// </summary>
        /// <param name="stream">Stream object that represents image data.</param>
        public C1Image(System.IO.Stream stream)
        {
            // Copies the source into a stream this image owns. Format stays Unknown.
            _data = new MemoryStream();
            Utils.CopyStream(stream, _data);
        }
        
        /// <summary>
        /// Creates C1Image from byte array and C1ImageFormat.
        /// </summary>
        /// <param name="data">Byte array that represents image data.</param>
        /// <param name="format">Image format.</param>
        public C1Image(byte[] data, C1ImageFormat format)
        {
            _format = format;
            _data = new MemoryStream(data, 0, data.Length, false, true);
        }

        /// <summary>
        /// Creates C1Image from Stream object that represents image data and C1ImageFormat.
        /// </summary>
        /// <param name="stream">Stream object that represents image data.</param>
        /// <param name="format">Image format.</param>
        public C1Image(System.IO.Stream stream, C1ImageFormat format)
        {
            _format = format;
            _data = new MemoryStream();
            Utils.CopyStream(stream, _data);
        }

        /// <summary>
        /// Creates C1Image from C1ImageHelper.
        /// </summary>
        /// <param name="image">C1ImageHelper from which C1Image is created.</param>
        public C1Image(C1ImageHelper image)
        {
            _format = image.Format;
            _data = new MemoryStream();
            // Writes the helper's image into a new stream; the format comes from the helper.
            Utils.WriteImageToStream(image, _data);
        }

        /// <summary>
        /// Runs Dispose(false), which leaves the data stream untouched.
        /// </summary>
        ~C1Image()
        {
            Dispose(false);
        }

        internal float MetafileDpiX
        {
            get { return _metafileDpiX; }
        }

        internal float MetafileDpiY
        {
            get { return _metafileDpiY; }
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
                if (_data != null)
                {
                    _data.Dispose();
                    _data = null;
                }
            }
        }

        /// <summary>
        /// Returns data in the form of new MemoryStream.
        /// </summary>
        /// <returns>Data as new MemoryStream.</returns>
        public MemoryStream GetData()
        {
            // The new stream shares the underlying buffer read-only, with no copy, so it sees the
            // same bytes as Data.
            ArraySegment<byte> arraySegment;
            if (_data.TryGetBuffer(out arraySegment))
                return new MemoryStream(arraySegment.Array, arraySegment.Offset, arraySegment.Count, writable:false, publiclyVisible:true);
            // When the buffer is not exposed, the data is copied into the new stream.
            byte[] bytes = _data.ToArray();
            return new MemoryStream(bytes, 0, bytes.Length, writable:false, publiclyVisible:true);
        }

        /// <summary>
        /// Gets the image data as a MemoryStream.
        /// </summary>
        public MemoryStream Data
        {
            get
            {
                return _data;
            }
        }
        
        /// <summary>
        /// Gets image format.
        /// </summary>
        public C1ImageFormat Format
        {
            get { return _format; }
        }

        /// <summary>
        /// Gets whether the image is empty.
        /// </summary>
        public bool Empty
        {
            // Also true after Dispose, because _data is then null.
            get { return _data == null || _data.Length <= 0; }
        }
    }

}
