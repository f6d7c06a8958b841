using System;
using System.Drawing.Imaging;

namespace C1.Win.BeldaTor.Export
{
    /// <summary>
    /// Jpeg export provider
    /// </summary>
    public class JpegExportProvider : RasterImageExportProvider
    {
        /// <summary>
        /// Overrides ExportProvider.NewExporter
        /// </summary>
        public override ExportFilter NewExporter()
        {
            return new JpegFilter();
        }

        /// <summary>
        /// Returns the default extension for jpeg files ("jpg")
        /// </summary>
        public override string DefaultExtension => "jpg";

        /// <summary>
        /// Gets the name of the format.
        /// </summary>
        public override string FormatName => Strings.ExportJpeg;
    }

    /// <summary>
    /// Jpeg output filter
    /// </summary>
    public class JpegFilter : RasterImageFilter
    {
        /// <summary>
        /// GDI+ writes JPEG through a seekable buffer, while the WIC path writes it directly,
        /// because IsRandomAccessStreamRequired is false.
        /// </summary>
        internal override bool IsGdiRandomAccessStreamRequired()
        {
            return true;
        }

        internal override ImageFormat GetImageFormat()
        {
            return ImageFormat.Jpeg;
        }

#if C1_DX
        internal override Guid GetFormatGuid()
        {
            return C1.Util.DX.WIC.ContainerFormatGuids.Jpeg;
        }
#endif

        internal override bool IsRandomAccessStreamRequired()
        {
            return false;
        }

        /// <summary>
        /// Overrides ExportFilter.ExportProvider
        /// </summary>
        public override ExportProvider ExportProvider => ExportProvider.JpegExportProvider;
    }
}
