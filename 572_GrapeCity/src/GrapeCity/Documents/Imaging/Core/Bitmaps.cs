// The parts of the bitmaps that the first commit's halves call and hold in no part: GcBitmap's pixel memory (in
// unmanaged memory or a temporary memory-mapped file), its release, resolution and copy, and the bilevel and
// greyscale bitmaps' release and conversion to 32-bit pixels. Written from their callers (GcBitmap.cs,
// BilevelBitmap.cs, GrayscaleBitmap.cs).
using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;
using GrapeCity.Documents.Drawing;

namespace GrapeCity.Documents.Imaging
{
    internal partial class GcBitmap
    {
        /// <summary>
        /// A new bitmap of the given size with this one's pixels resampled: the nearest pixel, linear or cubic
        /// interpolation, or the average of the pixels each new one covers (Downscale, for a smaller size; a larger
        /// one is interpolated cubically). The result keeps the opacity and resolution.
        /// </summary>
        public unsafe GcBitmap Resize(int width, int height, InterpolationMode interpolationMode)
        {
            if (width <= 0 || height <= 0)
                throw new ArgumentOutOfRangeException(width <= 0 ? nameof(width) : nameof(height));
            int w = PixelWidth, h = PixelHeight;
            var result = new GcBitmap(width, height, Opaque, DpiX, DpiY);
            uint* src = DataPtr;
            bool opaque = Opaque;
            if (interpolationMode == InterpolationMode.Downscale && (width > w || height > h))
                interpolationMode = InterpolationMode.Cubic;
            BaseResizeMap map;
            switch (interpolationMode)
            {
                case InterpolationMode.NearestNeighbor:
                    map = opaque ? new NeighborOpaqueResizeMap(src, w, w, h, width, height) : (BaseResizeMap)new NeighborAlphaResizeMap(src, w, w, h, width, height);
                    break;
                case InterpolationMode.Linear:
                    map = opaque ? new LinearOpaqueResizeMap(src, w, w, h, width, height) : (BaseResizeMap)new LinearAlphaResizeMap(src, w, w, h, width, height);
                    break;
                case InterpolationMode.Downscale:
                    map = opaque ? new DownscaleOpaqueResizeMap(src, w, w, h, width, height) : (BaseResizeMap)new DownscaleAlphaResizeMap(src, w, w, h, width, height);
                    break;
                default:
                    map = opaque ? new CubicOpaqueResizeMap(src, w, w, h, width, height) : (BaseResizeMap)new CubicAlphaResizeMap(src, w, w, h, width, height);
                    break;
            }
            uint* dst = result.DataPtr;
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    dst[y * width + x] = map.GetColor(x, y);
            return result;
        }

        /// <summary>
        /// Allocates a new image of the given size, cleared to transparent black (opaque black when opaque), in
        /// a temporary file when the bitmap was made to store its pixels there.
        /// </summary>
        public unsafe void CreateImage(int pixelWidth, int pixelHeight, bool opaque, float dpiX = 96, float dpiY = 96)
        {
            if (_disposed) throw new ObjectDisposedException(GetType().ToString());
            if (pixelWidth <= 0 || pixelHeight <= 0) throw new Exception(Localization.Strings.ZeroImageSize);
            long size = (long)pixelWidth * pixelHeight * 4;
            if (size > int.MaxValue)
                throw new OutOfMemoryException(string.Format(Localization.Strings.TooManyPixels, (long)pixelWidth * pixelHeight, "GcBitmap"));

            DiscardImage();
            if (_mmf != null)
            {
                _mmf.Stream = new FileStream(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
                _mmf.Stream.SetLength(size);
                _mmf.MMF = MemoryMappedFile.CreateFromFile(_mmf.Stream, null, size, MemoryMappedFileAccess.ReadWrite, HandleInheritability.None, true);
                _mmf.MMVA = _mmf.MMF.CreateViewAccessor(0, size);
                _mmf.SMMVH = _mmf.MMVA.SafeMemoryMappedViewHandle;
                byte* p = null;
                _mmf.SMMVH.AcquirePointer(ref p);
                _dataPtr = (uint*)(p + _mmf.MMVA.PointerOffset);
            }
            else
            {
                _dataPtr = (uint*)Marshal.AllocHGlobal((IntPtr)size).ToPointer();
            }
            _pinned = false;
            U.FillMem(_dataPtr, pixelWidth * pixelHeight, opaque ? 0xFF000000u : 0u);

            _pixelWidth = pixelWidth;
            _pixelHeight = pixelHeight;
            _opaque = opaque;
            _premultiplied = false;
            _dpiX = dpiX;
            _dpiY = dpiY;
        }

        /// <summary>
        /// Releases the pixels: the temporary file, the pinned array, or the unmanaged memory; memory that the
        /// caller handed in (an IntPtr) stays the caller's.
        /// </summary>
        private unsafe void DiscardImage()
        {
            if (_dataPtr == null)
                return;
            if (_mmf != null && _mmf.Stream != null)
                _mmf.DiscardImage();
            else if (_dataHandle.IsAllocated)
                _dataHandle.Free();
            else if (!_pinned)
                Marshal.FreeHGlobal(new IntPtr(_dataPtr));
            _dataPtr = null;
            _pinned = false;
        }

        public void SetDpi(float dpiX, float dpiY)
        {
            _dpiX = dpiX;
            _dpiY = dpiY;
        }

        /// <summary>
        /// Copies this bitmap into bmp: its size, resolution, opacity and (unless metadataOnly) its pixels, and its
        /// colour profile. This bitmap holds no EXIF data of its own, so cloneExif has nothing to copy.
        /// </summary>
        internal unsafe void Clone(GcBitmap bmp, bool cloneExif, bool metadataOnly)
        {
            if (!metadataOnly && _dataPtr != null)
            {
                bmp.CreateImage(_pixelWidth, _pixelHeight, _opaque, _dpiX, _dpiY);
                U.CopyMem(_dataPtr, bmp._dataPtr, _pixelWidth * _pixelHeight);
                bmp._premultiplied = _premultiplied;
            }
            else
            {
                bmp.SetDpi(_dpiX, _dpiY);
                bmp._opaque = _opaque;
            }
            bmp._iccProfileData = (byte[])_iccProfileData?.Clone();
        }

        /// <summary>
        /// A GcBitmap is its own 32-bit image: the caller does not own it.
        /// </summary>
        GcBitmap IImage.ToGcBitmap(out bool disposeAfterUse)
        {
            disposeAfterUse = false;
            return this;
        }
    }

    internal partial class BilevelBitmap
    {
        protected virtual unsafe void Dispose(bool disposing)
        {
            if (_dataPtr == null)
                return;
            if (_dataHandle.IsAllocated)
                _dataHandle.Free();
            else if (!_pinned)
                Marshal.FreeHGlobal(new IntPtr(_dataPtr));
            _dataPtr = null;
        }

        /// <summary>
        /// The pixels as 32-bit colours: a set bit is white (black when WhiteIsZero); a transparency mask gives
        /// black whose alpha is the pixel (opaque where it is white). With imageOnly false the colour profile
        /// comes along.
        /// </summary>
        internal unsafe void ToGcBitmap(GcBitmap bmp, bool imageOnly)
        {
            bmp.CreateImage(_pixelWidth, _pixelHeight, !_transparencyMask, _dpiX, _dpiY);
            for (int y = 0; y < _pixelHeight; y++)
            {
                byte* scan = GetScanLine(y);
                uint* dst = bmp.GetScanLine(y);
                for (int x = 0; x < _pixelWidth; x++)
                {
                    bool white = Get(scan, x) != _whiteIsZero;
                    dst[x] = _transparencyMask ? (white ? 0xFF000000u : 0u) : (white ? 0xFFFFFFFFu : 0xFF000000u);
                }
            }
            if (!imageOnly)
                bmp.IccProfileData = _iccProfileData;
        }
    }

    internal partial class GrayscaleBitmap
    {
        protected virtual unsafe void Dispose(bool disposing)
        {
            if (_dataPtr == null)
                return;
            if (_dataHandle.IsAllocated)
                _dataHandle.Free();
            else if (!_pinned)
                Marshal.FreeHGlobal(new IntPtr(_dataPtr));
            _dataPtr = null;
        }

        /// <summary>
        /// The pixels as 32-bit greys (inverted when WhiteIsZero); a transparency mask gives black whose alpha is
        /// the pixel. With imageOnly false the colour profile comes along.
        /// </summary>
        internal unsafe void ToGcBitmap(GcBitmap bmp, bool imageOnly)
        {
            bmp.CreateImage(_pixelWidth, _pixelHeight, !_transparencyMask, _dpiX, _dpiY);
            byte* src = _dataPtr;
            for (int y = 0; y < _pixelHeight; y++)
            {
                uint* dst = bmp.GetScanLine(y);
                for (int x = 0; x < _pixelWidth; x++)
                {
                    uint v = *src++;
                    if (_whiteIsZero)
                        v = 255 - v;
                    dst[x] = _transparencyMask ? v << 24 : 0xFF000000u | v << 16 | v << 8 | v;
                }
            }
            if (!imageOnly)
                bmp.IccProfileData = _iccProfileData;
        }
    }
}
