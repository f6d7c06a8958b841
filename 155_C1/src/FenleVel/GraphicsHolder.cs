// GraphicsHolder, in no part of this engine: a Graphics to measure with and what it was made on, released
// together: the screen, a small bitmap, a device context (a printer's information context, which the holder
// deletes) or a caller's Graphics (kept). Written from its callers (018's C1PrintDocument and TalleRen Field, the
// report filters, the metafile reader, the RTF exporter, the report script's wrapper).
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace C1.FenleVel
{
    /// <summary>Holds a Graphics and disposes it with what it was made on.</summary>
    internal sealed class GraphicsHolder : IDisposable
    {
        private Graphics _graphics;
        private readonly bool _ownsGraphics;
        private Bitmap _bitmap;
        private IntPtr _dc;
        // read once: the Graphics answers nothing while a caller holds its device context (a page's metafile)
        private readonly float _dpiX, _dpiY;

        private GraphicsHolder(Graphics graphics, bool ownsGraphics, Bitmap bitmap, IntPtr dc)
        {
            _graphics = graphics;
            _dpiX = graphics.DpiX;
            _dpiY = graphics.DpiY;
            _ownsGraphics = ownsGraphics;
            _bitmap = bitmap;
            _dc = dc;
        }

        /// <summary>A Graphics on a device context; the holder deletes the context when it is disposed.</summary>
        public static GraphicsHolder FromDC(IntPtr dc)
        {
            if (dc == IntPtr.Zero)
                throw new ArgumentException("No device context.", nameof(dc));
            return new GraphicsHolder(Graphics.FromHdc(dc), true, null, dc);
        }

        /// <summary>A caller's Graphics, which the holder does not dispose.</summary>
        public static GraphicsHolder FromGraphics(Graphics graphics)
        {
            if (graphics == null)
                throw new ArgumentNullException(nameof(graphics));
            return new GraphicsHolder(graphics, false, null, IntPtr.Zero);
        }

        /// <summary>A Graphics of the screen (of a small bitmap at the screen's resolution where there is no
        /// display).</summary>
        public static GraphicsHolder FromScreen()
        {
            try
            {
                return new GraphicsHolder(Graphics.FromHwnd(IntPtr.Zero), true, null, IntPtr.Zero);
            }
            catch (Exception)
            {
                return FromBitmap();
            }
        }

        /// <summary>A Graphics of a one-pixel bitmap at the screen's resolution.</summary>
        public static GraphicsHolder FromBitmap()
        {
            Bitmap bitmap = new Bitmap(1, 1);
            bitmap.SetResolution(GraphicsUtils.ScreenDpiX, GraphicsUtils.ScreenDpiY);
            return new GraphicsHolder(Graphics.FromImage(bitmap), true, bitmap, IntPtr.Zero);
        }

        public Graphics Graphics
        {
            get
            {
                if (_graphics == null)
                    throw new ObjectDisposedException(nameof(GraphicsHolder));
                return _graphics;
            }
        }

        public float DpiX
        {
            get { return _dpiX; }
        }

        public float DpiY
        {
            get { return _dpiY; }
        }

        public void Dispose()
        {
            if (_graphics != null && _ownsGraphics)
                _graphics.Dispose();
            _graphics = null;
            if (_bitmap != null)
            {
                _bitmap.Dispose();
                _bitmap = null;
            }
            if (_dc != IntPtr.Zero)
            {
                DeleteDC(_dc);
                _dc = IntPtr.Zero;
            }
        }

        [DllImport("gdi32.dll")]
        private static extern bool DeleteDC(IntPtr hdc);
    }
}
