using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using C1.Win.BeldaTor.Util;
using GraphicsHolder = C1.FenleVelClient.GraphicsHolder; // 104_C1
#if C1_DX // the Direct2D/WIC branch: C1.Util.DX, in no net48 part
using Dx = C1.Util.DX;
using D2D = C1.Util.DX.Direct2D;
using Wic = C1.Util.DX.WIC;
#endif

namespace C1.Win.BeldaTor.Export
{
    /// <summary>
    /// Base class for raster image filters (png/jpeg/etc).
    /// </summary>
    public abstract class RasterImageFilter : ImageFilter
    {
        /// <summary>
        /// Used only by the Direct2D path; GDI+ output renders at the screen DPI.
        /// </summary>
        private const float c_DefResolution = 300f;
        private float _resolution = c_DefResolution;

        /// <summary>
        /// Returns the GDI+ image format of the output.
        /// </summary>
        internal abstract ImageFormat GetImageFormat();

#if C1_DX
        /// <summary>
        /// Returns the WIC container format of the output.
        /// </summary>
        internal abstract Guid GetFormatGuid();
#endif

        /// <summary>
        /// Returns true if the encoder needs a seekable stream.
        /// </summary>
        internal abstract bool IsRandomAccessStreamRequired();

        /// <summary>
        /// Copy filter properties to options form
        /// </summary>
        protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesToOptionsForm(f);
            var f_ = (RasterImageOptionsForm)f;
            f_.Text = string.Format(Strings.SaveAsFmt, ExportProvider.DefaultExtension.ToUpper());
            f_.Resolution = Resolution;
        }

        /// <summary>
        /// Copy filter properties from options form
        /// </summary>
        protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesFromOptionsForm(f);
            var f_ = (RasterImageOptionsForm)f;
            Resolution = f_.Resolution;
        }

        /// <summary>
        /// Renders the pages with GDI+
        /// </summary>
        private void GdiExport(IExecutionContext context)
        {
            float dpiX, dpiY;
            using (var holder = GraphicsHolder.FromBitmap())
            {
                dpiX = holder.DpiX;
                dpiY = holder.DpiY;
            }
            // pageCount drives the progress fraction, and page numbers from Range are one-based.
            int pageCount = Range.GetPageCount(1, Pages.Count);
            int pageIndex = 1;
            IEnumerator<int> pageNumbers = Range.GetEnumerator(1, Pages.Count);
            var drawAttrs = DrawAttrs.Whiten;
            var format = GetImageFormat();
            while (pageNumbers.MoveNext())
            {
                var page = Pages[pageNumbers.Current - 1];
                // Adding 0.5 before truncating rounds positive sizes to the nearest pixel, e.g.
                // 849.6 becomes 850.
                var width = (int)(Unit.Convert(page.FullWidth, Document.MeasurementUnits, dpiX) + 0.5);
                var height = (int)(Unit.Convert(page.FullHeight, Document.MeasurementUnits, dpiY) + 0.5);
                using (var bitmap = new System.Drawing.Bitmap(width, height))
                {
                    bitmap.SetResolution(dpiX, dpiY);
                    using (var g = Graphics.FromImage(bitmap))
                    {
                        using (var gdi = new C1GdiGraphics(g))
                        {
                            page.Draw(gdi, Utils.ZeroPoint, default(C1.Win.Interop.Rect?), null, drawAttrs);
                        }
                    }

                    using (var stream = GetStream(string.Format("page{0}.{1}", pageNumbers.Current, ExportProvider.DefaultExtension)))
                    {
                        Stream target;
                        // Encoders that need seeking write to a MemoryStream first, and the buffer
                        // is then copied to the real stream.
                        if (!stream.CanSeek && IsGdiRandomAccessStreamRequired())
                        {
                            target = new MemoryStream();
                        }
                        else
                        {
                            target = stream;
                        }
                        try
                        {
                            using (var image = ToSavedImage(bitmap))
                                image.Save(target, format);
                        }
                        finally
                        {
                            // The copy runs in finally, so whatever was encoded is copied even if
                            // Save throws.
                            if (target != stream)
                            {
                                target.Flush();
                                target.Seek(0, SeekOrigin.Begin);
                                Utils.CopyStream(target, stream);
                            }
                        }
                    }

                    // Progress is reported after each page, and this call throws if the operation
                    // has been cancelled.
                    IExecutionContextExt.LongOperationThrowIfCancelled(context, (double)pageIndex / pageCount);
                    pageIndex++;
                }
            }
        }

#if C1_DX
        /// <summary>
        /// Renders the pages with Direct2D and encodes them with WIC
        /// </summary>
        private void DXExport(IExecutionContext context)
        {
            using (var dx = new C1DXGraphics())
            {
                var formatGuid = GetFormatGuid();
                float dpiX, dpiY;
                dx.Factory.GetDesktopDpi(out dpiX, out dpiY);
                // Premultiplied BGRA target bitmaps at desktop DPI; the Scale transform below maps
                // that DPI onto _resolution.
                var bitmapProperties = new D2D.BitmapProperties1(
                    new D2D.PixelFormat(Dx.DXGI.Format.B8G8R8A8_UNorm, D2D.AlphaMode.Premultiplied),
                    dpiX, dpiY, D2D.BitmapOptions.Target);
                int pageCount = Range.GetPageCount(1, Pages.Count);
                int pageIndex = 1;
                IEnumerator<int> pageNumbers = Range.GetEnumerator(1, Pages.Count);
                var drawAttrs = DrawAttrs.Whiten;
                while (pageNumbers.MoveNext())
                {
                    var page = Pages[pageNumbers.Current - 1];
                    var stream = GetStream(string.Format("page{0}.{1}", pageNumbers.Current, ExportProvider.DefaultExtension));
                    Stream target;
                    if (IsRandomAccessStreamRequired())
                    {
                        target = new MemoryStream();
                    }
                    else
                    {
                        target = stream;
                    }
                    Wic.WicStream wicStream = null;
                    Wic.BitmapEncoder encoder = null;
                    Wic.BitmapFrameEncode frame = null;
                    Wic.ImageEncoder imageEncoder = null;
                    try
                    {
                        encoder = Wic.BitmapEncoder.Create(dx.ImagingFactory, formatGuid);
                        wicStream = Wic.WicStream.Create(dx.ImagingFactory, target);
                        encoder.Initialize(wicStream);
                        // Size in pixels at _resolution. Example: an 8.5-inch width at 300 dpi
                        // gives 2550.
                        var width = (float)Unit.Convert(page.FullWidth, page.Document.MeasurementUnits, _resolution);
                        var height = (float)Unit.Convert(page.FullHeight, page.Document.MeasurementUnits, _resolution);
                        var size = new Dx.Size2L((int)(width + 0.5), (int)(height + 0.5));
                        var bitmap = D2D.Bitmap1.Create(dx.Context, size, bitmapProperties);
                        dx.Context.SetTarget(bitmap);
                        dx.Context.BeginDraw();
                        // Drawing happens in desktop-DPI units, so it is scaled by
                        // _resolution/dpi. Example: 300/96 = 3.125.
                        var transform = Dx.Matrix3x2.Scale(_resolution / dpiX, _resolution / dpiY);
                        dx.Context.Transform = transform;
                        page.Draw(dx, Utils.ZeroPoint, default(C1.Win.Interop.Rect?), null, drawAttrs);
                        dx.Context.Transform = Dx.Matrix3x2.Identity;
                        // If EndDraw fails, the method returns and all remaining pages are
                        // skipped; the finally block still releases resources.
                        if (!dx.Context.EndDraw(false))
                        {
                            bitmap.Dispose();
                            return;
                        }
                        imageEncoder = Wic.ImageEncoder.Create(dx.ImagingFactory, dx.Device);
                        var imageParameters = new Wic.ImageParameters(bitmapProperties.PixelFormat, _resolution, _resolution, 0f, 0f, size.Width, size.Height);
                        frame = Wic.BitmapFrameEncode.Create(encoder);
                        frame.Initialize();
                        imageEncoder.WriteFrame(bitmap, frame, imageParameters);
                        bitmap.Dispose();
                    }
                    finally
                    {
                        if (frame != null)
                        {
                            // The frame is committed before the encoder, as WIC requires.
                            frame.Commit();
                            frame.Dispose();
                        }
                        if (encoder != null && imageEncoder != null)
                        {
                            encoder.Commit();
                        }
                        if (imageEncoder != null)
                        {
                            imageEncoder.Dispose();
                        }
                        if (encoder != null)
                        {
                            encoder.Dispose();
                        }
                        if (wicStream != null)
                        {
                            wicStream.Dispose();
                        }
                        if (target != stream && imageEncoder != null)
                        {
                            target.Flush();
                            target.Seek(0, SeekOrigin.Begin);
                            ((MemoryStream)target).WriteTo(stream);
                        }
                        // Each page stream is disposed here, unlike the GDI+ path, which uses a
                        // using block.
                        if (stream != null)
                        {
                            stream.Flush();
                            stream.Dispose();
                        }
                        if (target != stream)
                        {
                            target.Dispose();
                        }
                    }

                    IExecutionContextExt.LongOperationThrowIfCancelled(context, (double)pageIndex / pageCount);
                    pageIndex++;
                }
            }
        }

#endif

        /// <summary>
        /// Returns true if the GDI+ encoder needs a seekable stream.
        /// </summary>
        /// <summary>The image saved for a drawn page (disposed after saving).</summary>
        internal virtual System.Drawing.Image ToSavedImage(System.Drawing.Bitmap bitmap)
        {
            return bitmap;
        }

        internal virtual bool IsGdiRandomAccessStreamRequired()
        {
            // By default GDI+ uses the same rule as WIC; JpegFilter and PngFilter override it.
            return IsRandomAccessStreamRequired();
        }

        /// <summary>
        /// Exports the pages using Direct2D if available, GDI+ otherwise.
        /// </summary>
        internal override void InternalExport(IExecutionContext context)
        {
            // Direct2D is preferred, and GDI+ is used only when it is unavailable.
            if (!Utils.IsDXAvailable())
            {
                GdiExport(context);
            }
            else
            {
#if C1_DX
                DXExport(context);
#else
                GdiExport(context);
#endif
            }
        }

        /// <summary>
        /// Gets or sets the resolution of the output images.
        /// </summary>
        public float Resolution
        {
            get { return _resolution; }
            set { _resolution = value; }
        }
    }
}
