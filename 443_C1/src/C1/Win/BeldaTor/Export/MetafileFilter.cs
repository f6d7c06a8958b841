using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

using C1.Win.BeldaTor.Util;
using GraphicsHolder = C1.FenleVelClient.GraphicsHolder; // 104_C1, as RasterImageFilter

namespace C1.Win.BeldaTor.Export
{
    /// <summary>
    /// Metafile export provider
    /// </summary>
    public class MetafileExportProvider : ImageExportProvider
    {
        /// <summary>
        /// Overrides ExportProvider.NewExporter
        /// </summary>
        public override ExportFilter NewExporter()
        {
            return new MetafileFilter();
        }

        /// <summary>
        /// Returns the default extension ("zip")
        /// </summary>
        public override string DefaultExtension => "zip";

        /// <summary>
        /// Gets the name of the format.
        /// </summary>
        public override string FormatName => Strings.ExportEmf;

        /// <summary>
        /// Gets the type of the options form associated with this provider.
        /// </summary>
        public override Type OptionsFormClass => typeof(EmfOptionsForm);
    }

    /// <summary>
    /// Metafile output filter
    /// </summary>
    public class MetafileFilter : ImageFilter
    {
        /// <summary>
        /// EmfPlusDual stores both EMF+ and plain EMF records, so readers without GDI+ support can
        /// still play the file.
        /// </summary>
        private const EmfType c_DefEmfType = EmfType.EmfPlusDual;
        private Graphics _referenceGraphics;
        private EmfType _emfType = c_DefEmfType;

        /// <summary>
        /// Initializes a new instance of the <see cref="MetafileFilter"/> class.
        /// </summary>
        public MetafileFilter()
        {
            // Several per-page files are bundled into a single zip, which matches the "zip"
            // extension.
            UseZipForMultipleFiles = true;
        }

        /// <summary>
        /// Copy filter properties to options form
        /// </summary>
        protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesToOptionsForm(f);
            ((EmfOptionsForm)f).MetafileType = MetafileType;
        }

        /// <summary>
        /// Copy filter properties from options form
        /// </summary>
        protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesFromOptionsForm(f);
            var f_ = (EmfOptionsForm)f;
            MetafileType = f_.MetafileType;
        }

        /// <summary>
        /// Writes each page as a metafile
        /// </summary>
        internal override void InternalExport(IExecutionContext context)
        {
            float dpiX, dpiY;
            IntPtr hdc;
            GraphicsHolder holder = null;
            // Without a ReferenceGraphics, a bitmap-based holder provides the DPI and the device
            // context for the metafiles.
            if (_referenceGraphics == null)
            {
                holder = GraphicsHolder.FromBitmap();
                dpiX = holder.DpiX;
                dpiY = holder.DpiY;
                hdc = holder.Graphics.GetHdc();
            }
            else
            {
                dpiX = _referenceGraphics.DpiX;
                dpiY = _referenceGraphics.DpiY;
                hdc = _referenceGraphics.GetHdc();
            }
            try
            {
                int pageCount = Range.GetPageCount(1, Pages.Count);
                int pageIndex = 1;
                IEnumerator<int> pageNumbers = Range.GetEnumerator(1, Pages.Count);
                while (pageNumbers.MoveNext())
                {
                    var page = Pages[pageNumbers.Current - 1];
                    // Bounds are in pixels at the reference DPI, which matches
                    // MetafileFrameUnit.Pixel.
                    var bounds = new RectangleF(0f, 0f,
                        (float)Unit.Convert(page.FullWidth, page.Document.MeasurementUnits, dpiX),
                        (float)Unit.Convert(page.FullHeight, page.Document.MeasurementUnits, dpiY));
                    using (var metafile = new Metafile(hdc, bounds, MetafileFrameUnit.Pixel, _emfType))
                    {
                        byte[] data;
                        using (var g = Graphics.FromImage(metafile))
                        {
                            using (var gdi = new C1GdiGraphics(g))
                            {
                                page.Draw(gdi, Utils.ZeroPoint, default(C1.Win.Interop.Rect?), null, DrawAttrs.Default);
                            }
                        }
                        // Data is read only after the Graphics object is disposed, which is when
                        // the metafile recording is complete.
                        data = Utils.GetMetafileData(metafile);
                        // Files are named by running position, not by source page number as the
                        // raster filters do, so a range such as 3..5 produces page1..page3.
                        using (var stream = GetStream(string.Format("page{0}.emf", pageIndex)))
                        {
                            stream.Write(data, 0, data.Length);
                        }
                    }

                    IExecutionContextExt.LongOperationThrowIfCancelled(context, (double)pageIndex / pageCount);
                    pageIndex++;
                }
            }
            finally
            {
                // The HDC must be released on the same Graphics that supplied it, and the holder
                // is disposed only when this method created it.
                if (holder != null)
                {
                    holder.Graphics.ReleaseHdc(hdc);
                    holder.Dispose();
                }
                else
                {
                    _referenceGraphics.ReleaseHdc(hdc);
                }
            }
        }

        /// <summary>
        /// Overrides ExportFilter.ExportProvider
        /// </summary>
        public override ExportProvider ExportProvider => ExportProvider.MetafileExportProvider;

        /// <summary>
        /// Gets or sets the type of the generated metafiles.
        /// </summary>
        public EmfType MetafileType
        {
            get { return _emfType; }
            set { _emfType = value; }
        }

        /// <summary>
        /// Gets or sets the graphics used as reference for the metafiles.
        /// </summary>
        public Graphics ReferenceGraphics
        {
            get { return _referenceGraphics; }
            set { _referenceGraphics = value; }
        }
    }
}
