// Stand-in for the maker's imaging library (C1.Win.Bitmap: C1Bitmap and its transforms), which the
// workbook library (389_C1ZenraFen) uses for the background picture of a sheet and for pictures put
// into cells, and the Windows Forms FlexViewer (268) for page thumbnails, which it hands to its
// device context as a Direct2D bitmap. The library can't be had here; this one keeps the pixels in a
// GDI+ bitmap and does the loading, importing, flipping and format conversion the workbook asks for,
// and gives the FlexViewer a C1.Util.DX Bitmap1 (stubs/C1UtilDX's net48 renderer, over GDI+) and
// frees the pixels. Members are those they call.
using System;
using System.IO;
using System.Runtime.InteropServices;
using GdiBitmap = System.Drawing.Bitmap;
using GdiPixelFormat = System.Drawing.Imaging.PixelFormat;

namespace C1.Win.Bitmap
{
    /// <summary>Pixel layouts.</summary>
    public enum PixelFormat
    {
        Format24bppBgr,
        Format32bppBgra,
    }

    /// <summary>Flips and rotations.</summary>
    public enum TransformOptions
    {
        None,
        RotateNoneFlipY,
    }

    /// <summary>A change applied by <see cref="C1Bitmap.Transform"/>.</summary>
    public abstract class BaseTransform
    {
        internal abstract GdiBitmap Apply(GdiBitmap bitmap);
    }

    /// <summary>Flips or rotates a bitmap.</summary>
    public class FlipRotator : BaseTransform
    {
        readonly TransformOptions _options;

        public FlipRotator(TransformOptions options)
        {
            _options = options;
        }

        internal override GdiBitmap Apply(GdiBitmap bitmap)
        {
            GdiBitmap result = (GdiBitmap)bitmap.Clone();
            if (_options == TransformOptions.RotateNoneFlipY)
                result.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipY);
            return result;
        }
    }

    /// <summary>Converts a bitmap to another pixel layout.</summary>
    public class FormatConverter : BaseTransform
    {
        readonly PixelFormat _format;

        public FormatConverter(PixelFormat format)
        {
            _format = format;
        }

        internal override GdiBitmap Apply(GdiBitmap bitmap)
        {
            return bitmap.Clone(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), C1Bitmap.ToGdi(_format));
        }
    }

    /// <summary>The pixels of a bitmap.</summary>
    public class NativeBitmap
    {
        readonly GdiBitmap _bitmap;

        internal NativeBitmap(GdiBitmap bitmap)
        {
            _bitmap = bitmap;
        }

        /// <summary>Copies the pixel rows, each <paramref name="stride"/> bytes long, into the buffer.</summary>
        public void CopyPixels(byte[] buffer, int stride)
        {
            System.Drawing.Imaging.BitmapData data = _bitmap.LockBits(new System.Drawing.Rectangle(0, 0, _bitmap.Width, _bitmap.Height),
                System.Drawing.Imaging.ImageLockMode.ReadOnly, _bitmap.PixelFormat);
            try
            {
                int count = Math.Min(stride, Math.Abs(data.Stride));
                for (int y = 0; y < _bitmap.Height; y++)
                {
                    Marshal.Copy(data.Scan0 + y * data.Stride, buffer, y * stride, count);
                }
            }
            finally
            {
                _bitmap.UnlockBits(data);
            }
        }
    }

    /// <summary>A bitmap.</summary>
    public class C1Bitmap
    {
        GdiBitmap _bitmap;

        public C1Bitmap()
        {
        }

        C1Bitmap(GdiBitmap bitmap)
        {
            _bitmap = bitmap;
        }

        internal static GdiPixelFormat ToGdi(PixelFormat format)
        {
            return format == PixelFormat.Format24bppBgr ? GdiPixelFormat.Format24bppRgb : GdiPixelFormat.Format32bppArgb;
        }

        /// <summary>Loads a picture file (BMP, PNG, JPEG, GIF...) from a stream.</summary>
        public void Load(Stream stream)
        {
            using (GdiBitmap loaded = new GdiBitmap(stream))
            {
                _bitmap = new GdiBitmap(loaded);
            }
        }

        /// <summary>Takes pixel rows of the given layout, each <paramref name="stride"/> bytes long.</summary>
        public void Import(byte[] pixels, int stride, int width, int height, PixelFormat format)
        {
            GdiBitmap bitmap = new GdiBitmap(width, height, ToGdi(format));
            System.Drawing.Imaging.BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, width, height),
                System.Drawing.Imaging.ImageLockMode.WriteOnly, bitmap.PixelFormat);
            try
            {
                int count = Math.Min(stride, Math.Abs(data.Stride));
                for (int y = 0; y < height; y++)
                {
                    Marshal.Copy(pixels, y * stride, data.Scan0 + y * data.Stride, count);
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
            _bitmap = bitmap;
        }

        /// <summary>Returns a new bitmap with the transforms applied in order.</summary>
        public C1Bitmap Transform(params BaseTransform[] transforms)
        {
            GdiBitmap result = (GdiBitmap)_bitmap.Clone();
            foreach (BaseTransform transform in transforms)
            {
                GdiBitmap next = transform.Apply(result);
                result.Dispose();
                result = next;
            }
            return new C1Bitmap(result);
        }

        public PixelFormat PixelFormat
        {
            get { return _bitmap.PixelFormat == GdiPixelFormat.Format24bppRgb ? PixelFormat.Format24bppBgr : PixelFormat.Format32bppBgra; }
        }

        public int PixelWidth
        {
            get { return _bitmap.Width; }
        }

        public int PixelHeight
        {
            get { return _bitmap.Height; }
        }

        /// <summary>Bytes of one pixel row, rounded up to four bytes.</summary>
        public int GetImageStride()
        {
            int bytesPerPixel = PixelFormat == PixelFormat.Format24bppBgr ? 3 : 4;
            return (PixelWidth * bytesPerPixel + 3) & ~3;
        }

        public NativeBitmap NativeBitmap
        {
            get { return new NativeBitmap(_bitmap); }
        }

        /// <summary>Horizontal resolution in dots per inch.</summary>
        public double DpiX
        {
            get { return _bitmap.HorizontalResolution; }
        }

        /// <summary>Vertical resolution in dots per inch.</summary>
        public double DpiY
        {
            get { return _bitmap.VerticalResolution; }
        }

        /// <summary>A copy of the pixels as a bitmap the device context can draw (the FlexViewer's thumbnails).</summary>
        public C1.Util.DX.Direct2D.Bitmap1 ToD2DBitmap1(C1.Util.DX.Direct2D.DeviceContext context)
        {
            if (_bitmap == null) throw new ObjectDisposedException(nameof(C1Bitmap));
            return new C1.Util.DX.Direct2D.Bitmap1(new GdiBitmap(_bitmap), (float)DpiX, (float)DpiY);
        }

        /// <summary>Frees the pixels.</summary>
        public void Dispose()
        {
            if (_bitmap != null)
            {
                _bitmap.Dispose();
                _bitmap = null;
            }
        }

        /// <summary>Returns a GDI+ copy of the pixels (the word-processing library's canvas takes its pictures so).</summary>
        public GdiBitmap ToGdiBitmap()
        {
            return new GdiBitmap(_bitmap);
        }
    }
}
