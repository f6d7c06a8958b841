// Written from its caller, the UWP FlexViewer's page holder (422's C1PageHolder, which keeps a page's thumbnail as a
// device-independent C1Bitmap and turns it into a Direct2D bitmap on the UI device context): the WIC-factory
// constructor, Import of a Direct2D bitmap's pixels, ToD2DBitmap1 and Dispose, over the DirectX stand-in
// (stubs/C1UtilDX: making, copying or mapping a Direct2D bitmap throws PlatformNotSupportedException on this machine).
using System;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.WIC;
using D2DPixelFormat = C1.Util.DX.Direct2D.PixelFormat;

namespace C1.Xaml.Imaging
{
    public partial class C1Bitmap : IDisposable
    {
        /// <summary>Creates an empty bitmap whose pixels are read and written through the imaging factory.</summary>
        public C1Bitmap(ImagingFactory2 factory) : this()
        {
            if (factory == null) throw new ArgumentNullException("factory");
        }

        /// <summary>
        /// Takes the pixels of a rectangle of a Direct2D bitmap drawn by a device context: the rectangle is copied into
        /// a CPU-readable bitmap, whose premultiplied BGRA rows are read back with straight alpha.
        /// </summary>
        public void Import(Bitmap1 bitmap, DeviceContext context, RectL rect)
        {
            if (bitmap == null) throw new ArgumentNullException("bitmap");
            if (context == null) throw new ArgumentNullException("context");
            int width = rect.Width, height = rect.Height;
            if (width <= 0 || height <= 0) throw new ArgumentOutOfRangeException("rect");
            var props = new BitmapProperties1(new D2DPixelFormat(C1.Util.DX.DXGI.Format.B8G8R8A8_UNorm, AlphaMode.Premultiplied), 96, 96,
                BitmapOptions.CpuRead | BitmapOptions.CannotDraw);
            var pixels = new byte[width * height * 4];
            using (var copy = Bitmap1.Create(context, new Size2L(width, height), null, 0, props))
            {
                copy.CopyFromBitmap(null, bitmap, rect);
                var mapped = copy.Map(MapOptions.Read);
                try
                {
                    for (int y = 0; y < height; y++)
                        System.Runtime.InteropServices.Marshal.Copy(mapped.Bits + y * mapped.Pitch, pixels, y * width * 4, width * 4);
                }
                finally
                {
                    copy.Unmap();
                }
            }
            for (int i = 0; i < pixels.Length; i += 4)
            {
                int a = pixels[i + 3];
                if (a != 0 && a != 255)
                    for (int c = i; c < i + 3; c++)
                        pixels[c] = (byte)Math.Min(255, (pixels[c] * 255 + a / 2) / a);
            }
            Import(pixels, width, height, PixelFormat.Bgra32);
        }

        /// <summary>Makes a Direct2D bitmap of these pixels (BGRA, premultiplied) on a device context.</summary>
        public Bitmap1 ToD2DBitmap1(DeviceContext context)
        {
            if (context == null) throw new ArgumentNullException("context");
            if (Width == 0 || Height == 0) return null;
            var props = new BitmapProperties1(new D2DPixelFormat(C1.Util.DX.DXGI.Format.B8G8R8A8_UNorm, AlphaMode.Premultiplied), 96, 96, BitmapOptions.None);
            return Bitmap1.Create(context, new Size2L(Width, Height), ToBgraPremultiplied(), Width * 4, props);
        }

        /// <summary>These RGBA pixels as BGRA bytes with premultiplied alpha, row by row.</summary>
        internal byte[] ToBgraPremultiplied()
        {
            var src = _data;
            var dst = new byte[src.Length];
            for (int i = 0; i + 3 < src.Length; i += 4)
            {
                int a = src[i + 3];
                dst[i] = (byte)((src[i + 2] * a + 127) / 255);
                dst[i + 1] = (byte)((src[i + 1] * a + 127) / 255);
                dst[i + 2] = (byte)((src[i] * a + 127) / 255);
                dst[i + 3] = (byte)a;
            }
            return dst;
        }

        /// <summary>Releases the pixels and the image that shows them.</summary>
        public void Dispose()
        {
            _image = null;
            SetSize(0, 0);
        }
    }
}
