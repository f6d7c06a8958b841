// Written from its callers (PdfRtf: new ReferenceDC(usePrinterRes), Hdc, Dispose): the reference device context that
// text is measured against and metafiles are made for. No part declares it.
using System;
using System.Drawing;
using System.Drawing.Printing;

namespace C1.Util
{
    /// <summary>
    /// A device context for measuring: the default printer's when asked for and one is installed, else the screen's
    /// (a Graphics over a small bitmap at the screen's resolution).
    /// </summary>
    internal class ReferenceDC : IDisposable
    {
        private Bitmap _bmp;
        private Graphics _g;
        private IntPtr _hdc;

        public ReferenceDC(bool usePrinterRes)
        {
            if (usePrinterRes)
            {
                try
                {
                    var ps = new PrinterSettings();
                    if (ps.IsValid)
                    {
                        _g = ps.CreateMeasurementGraphics();
                    }
                }
                catch (InvalidPrinterException)
                {
                }
            }
            if (_g == null)
            {
                _bmp = new Bitmap(1, 1);
                _g = Graphics.FromImage(_bmp);
            }
        }

        /// <summary>The context's handle, taken on first use and released by Dispose.</summary>
        // a device context the caller owns (and releases), at its resolution: the reference the PDF document draws a
        // page's metafile against (155's report PDF filter)
        public ReferenceDC(IntPtr hdc, PointF dpi)
        {
            _hdc = hdc;
            Dpi = dpi;
        }

        // the resolution given with the caller's device context (empty for the context made here)
        public PointF Dpi { get; private set; }

        public IntPtr Hdc
        {
            get
            {
                if (_hdc == IntPtr.Zero && _g != null)
                {
                    _hdc = _g.GetHdc();
                }
                return _hdc;
            }
        }

        public void Dispose()
        {
            if (_g != null)
            {
                if (_hdc != IntPtr.Zero)
                {
                    _g.ReleaseHdc(_hdc);
                    _hdc = IntPtr.Zero;
                }
                _g.Dispose();
                _g = null;
            }
            if (_bmp != null)
            {
                _bmp.Dispose();
                _bmp = null;
            }
        }
    }
}
