/*
 * Holds an 8-bit single-channel image, one byte per pixel, stored in rows of PixelWidth bytes with
 * no padding. The buffer comes from one of three places: unmanaged memory the instance allocates
 * itself, a caller's byte array that it pins, or a caller's pointer that it wraps. All pixel
 * access (the indexer, GetScanLine, Clear and Clone) goes through the single raw pointer _dataPtr,
 * and a null pointer is what reports the instance as disposed. The transparency-mask and
 * white-is-zero flags, the DPI values and the ICC profile travel with the pixels, and Clone copies
 * them. A static table, built once, maps each gray level to an opaque ARGB value.
 */
#nullable enable

using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Imaging.Localization;
using Math = System.Math;
using System.Threading;
using GrapeCity.Documents.Common;


namespace GrapeCity.Documents.Imaging
{
    internal partial class GrayscaleBitmap: IImage, IDisposable
    {
        #region Constructors

        /// <summary>
        /// Shared by every instance and only changed through Interlocked.Increment, so constructors
        /// on different threads still get distinct IDs starting at 1.
        /// </summary>
        private static int _idCounter;

        /// <summary>
        /// Start of the pixel buffer, which holds PixelWidth * PixelHeight bytes; IsDisposed and
        /// IImage.Disposed treat null here as disposed.
        /// </summary>
        private unsafe byte* _dataPtr;
        private GCHandle _dataHandle;
        private byte[] _iccProfileData;
        private readonly int _pixelWidth;
        private readonly int _pixelHeight;
        private float _dpiX;
        private float _dpiY;
        private readonly int _innerID;
        /// <summary>
        /// Set to true by the two constructors that take an external buffer (array or pointer), and
        /// left false by the one that allocates its own.
        /// </summary>
        private readonly bool _pinned;
        private bool _transparencyMask;
        private bool _whiteIsZero;

        /// <summary>
        /// Allocating constructor: it reserves exactly width * height bytes of unmanaged memory and
        /// does not initialize them, so call Clear before reading pixels.
        /// </summary>
        public unsafe GrayscaleBitmap(int pixelWidth, int pixelHeight,
            bool transparencyMask = false, bool whiteIsZero = false,
            float dpiX = 96.0f, float dpiY = 96.0f)
        {
            if (pixelWidth <= 0 || pixelHeight <= 0)
                throw new Exception(Strings.ZeroImageSize);

            // The product is formed in long so an oversized request is caught instead of wrapping
            // around; for example, 50000 x 50000 gives 2,500,000,000, which exceeds int.MaxValue
            // and throws.
            long bufferLenAsLong = (long)pixelWidth * (long)pixelHeight;
            if (bufferLenAsLong > int.MaxValue)
                throw new OutOfMemoryException(string.Format(Strings.TooManyPixels, bufferLenAsLong, "GrayscaleBitmap"));

            _pixelWidth = pixelWidth;
            _pixelHeight = pixelHeight;

            _dataPtr = (byte*) Marshal.AllocHGlobal(pixelWidth * pixelHeight);

            _transparencyMask = transparencyMask;
            _whiteIsZero = whiteIsZero;

            _dpiX = dpiX;
            _dpiY = dpiY;

            // Each constructor takes its ID this same way, so InnerID differs between instances,
            // including clones.
            _innerID = Interlocked.Increment(ref _idCounter);
        }

        /// <summary>
        /// Wraps the caller's array without copying it, so pixel writes through this bitmap change
        /// that array and the array's contents become the image.
        /// </summary>
        public unsafe GrayscaleBitmap(byte[] pixelData, int pixelWidth, int pixelHeight,
            bool transparencyMask = false, bool whiteIsZero = false,
            float dpiX = 96.0f, float dpiY = 96.0f)
        {
            if (pixelData == null)
                throw new ArgumentNullException(nameof(pixelData));

            if (pixelWidth <= 0 || pixelHeight <= 0)
                throw new Exception(Strings.ZeroImageSize);

            long bufferLenAsLong = (long)pixelWidth * (long)pixelHeight;
            if (bufferLenAsLong > int.MaxValue)
                throw new OutOfMemoryException(string.Format(Strings.TooManyPixels, bufferLenAsLong, "GrayscaleBitmap"));

            // The array may be longer than needed; only the first width * height bytes are used.
            if (pixelData.Length < pixelHeight * pixelWidth)
                throw new ArgumentOutOfRangeException(pixelWidth > pixelHeight ? nameof(pixelWidth) : nameof(pixelHeight));

            _pixelWidth = pixelWidth;
            _pixelHeight = pixelHeight;

            // Pinning keeps the array at a fixed address so that _dataPtr stays valid while the
            // garbage collector runs.
            _dataHandle = GCHandle.Alloc(pixelData, GCHandleType.Pinned);
            _dataPtr = (byte*)_dataHandle.AddrOfPinnedObject();

            _pinned = true;

            _transparencyMask = transparencyMask;
            _whiteIsZero = whiteIsZero;

            _dpiX = dpiX;
            _dpiY = dpiY;

            _innerID = Interlocked.Increment(ref _idCounter);
        }

        /// <summary>
        /// Wraps memory the caller owns; the pointer must address at least width * height readable
        /// and writable bytes, which this constructor cannot check.
        /// </summary>
        public unsafe GrayscaleBitmap(IntPtr pixelData, int pixelWidth, int pixelHeight,
            bool transparencyMask = false, bool whiteIsZero = false,
            float dpiX = 96.0f, float dpiY = 96.0f)
        {
            if (pixelData == IntPtr.Zero)
                throw new ArgumentNullException(nameof(pixelData));

            if (pixelWidth <= 0 || pixelHeight <= 0)
                throw new Exception(Strings.ZeroImageSize);

            long bufferLenAsLong = (long)pixelWidth * (long)pixelHeight;
            if (bufferLenAsLong > int.MaxValue)
                throw new OutOfMemoryException(string.Format(Strings.TooManyPixels, bufferLenAsLong, "GrayscaleBitmap"));

            _pixelWidth = pixelWidth;
            _pixelHeight = pixelHeight;

            _dataPtr = (byte*)pixelData;
            _pinned = true;

            _transparencyMask = transparencyMask;
            _whiteIsZero = whiteIsZero;

            _dpiX = dpiX;
            _dpiY = dpiY;

            _innerID = Interlocked.Increment(ref _idCounter);
        }

        #endregion Constructors

        #region IDispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~GrayscaleBitmap() => Dispose(false);

        public unsafe bool IsDisposed => _dataPtr == null;

        unsafe bool IImage.Disposed => _dataPtr == null;

        #endregion IDispose

        #region IImage

        int IImage.Width => _pixelWidth;
        int IImage.Height => _pixelHeight;

        float IImage.HorizontalResolution => _dpiX;
        float IImage.VerticalResolution => _dpiY;

        GcBitmap IImage.ToGcBitmap(out bool disposeAfterUse)
        {
            // The GcBitmap is always newly created here, so the caller owns it and is told to
            // dispose it.
            disposeAfterUse = true;
            var res = new GcBitmap();
            // The IImage routes pass false to the shared ToGcBitmap overload, while the public
            // ToGcBitmap() passes true.
            ToGcBitmap(res, false);
            return res;
        }

        void IImage.ToGcBitmap(GcBitmap bmp)
        {
            ToGcBitmap(bmp, false);
        }
        #endregion IImage

        #region Public API

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int InnerID => _innerID;

        public int PixelWidth => _pixelWidth;
        public int PixelHeight => _pixelHeight;


        public bool TransparencyMask
        {
            get => _transparencyMask;
            set => _transparencyMask = value;
        }

        public bool WhiteIsZero
        {
            get => _whiteIsZero;
            set => _whiteIsZero = value;
        }


        public byte[] IccProfileData
        {
            get => _iccProfileData;
            set => _iccProfileData = value;
        }

        /// <summary>
        /// Row-major addressing with no bounds check; for width 10, pixel (3, 2) is byte 23. The
        /// setter keeps only the low byte, so 300 is stored as 44.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public unsafe int this[int x, int y]
        {
            get => _dataPtr[_pixelWidth * y + x];
            set => _dataPtr[_pixelWidth * y + x] = (byte)value;
        }

        /// <summary>
        /// Returns a pointer to the first byte of row y, for loops that walk a whole row without
        /// recomputing the offset.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal unsafe byte* GetScanLine(int y) => _dataPtr + _pixelWidth * y;

        public float DpiX => _dpiX;

        public float DpiY => _dpiY;

        public unsafe IntPtr RawData => (IntPtr)_dataPtr;

        internal unsafe byte* DataPtr => _dataPtr;

        #endregion Public API

        public GcBitmap ToGcBitmap()
        {
            var res = new GcBitmap();
            ToGcBitmap(res, true);
            return res;
        }

        public void SetDpi(float dpi)
        {
            SetDpi(dpi, dpi);
        }

        public void SetDpi(float dpiX, float dpiY)
        {
            _dpiX = dpiX;
            _dpiY = dpiY;
        }

        public unsafe void Clear(int value)
        {
            // Covers the whole buffer, and the value is narrowed to a byte exactly as in the
            // indexer setter.
            U.FillMem(_dataPtr, _pixelWidth*_pixelHeight, (byte)value);
        }

        public unsafe void Clear(int value, System.Drawing.Rectangle rect)
        {
            int x = rect.X;
            int y = rect.Y;
            int w = rect.Width;
            int h = rect.Height;
            int bw = _pixelWidth;

            // The rectangle is clipped to the bitmap first; for example, X = -3, Width = 10 on a
            // bitmap 8 wide becomes X = 0, Width = 7. A rectangle that lies entirely outside ends
            // with w or h <= 0, and nothing is written.
            if (x < 0)
            {
                w += x;
                x = 0;
            }

            if (y < 0)
            {
                h += y;
                y = 0;
            }

            if (x + w > bw)
                w = bw - x;

            if (y + h > _pixelHeight)
                h = _pixelHeight - y;

            if (w > 0 && h > 0)
            {
                // Only a full-width span is contiguous in memory, so a single call can cover h *
                // bw bytes starting at row y.
                if (w == bw)
                {
                    // entire lines are being cleared
                    U.FillMem(_dataPtr + y * bw, h * bw, (byte)value);
                }
                else
                {
                    // manual filling
                    byte* ptr = _dataPtr + y * bw + x;
                    byte val = (byte) value;
                    // A partial width means each row's span is separated by the row stride, so the
                    // spans are handled one row at a time.
                    for (int i = 0; i < h; i++)
                    {
                        U.FillMem(ptr, w, val);
                        ptr += bw;
                    }
                }
            }
        }

        public unsafe GrayscaleBitmap Clone(bool cloneExif = false, bool metadataOnly = false)
        {
            // The copy always gets its own unmanaged buffer, whatever kind of buffer the source
            // uses; with metadataOnly set, that buffer is left uninitialized.
            var bmp = new GrayscaleBitmap(_pixelWidth, _pixelHeight, _transparencyMask, _whiteIsZero, _dpiX, _dpiY);

            if (!metadataOnly)
            {
                U.CopyAlignedMem(_dataPtr, bmp._dataPtr, _pixelWidth * _pixelHeight);
            }

            // Only the array reference is assigned, so the clone and the source share one ICC
            // profile array.
            bmp._iccProfileData = _iccProfileData;

            return bmp;
        }

        #region Static tables

        /// <summary>
        /// Indexed by gray level; each entry is ARGB with alpha 0xFF and red, green and blue all
        /// equal to that level.
        /// </summary>
        private static readonly uint[] GrayToColor;

        static GrayscaleBitmap()
        {
            GrayToColor = new uint[256];
            for (uint j = 0; j < 256; j++)
                GrayToColor[j] = (j << 16) | (j << 8) | j | 0xFF000000;
        }

        #endregion
    }
}
