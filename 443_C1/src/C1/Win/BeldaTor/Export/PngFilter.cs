using System;
using System.Drawing.Imaging;

namespace C1.Win.BeldaTor.Export
{
    /// <summary>
    /// Png export provider
    /// </summary>
    public class PngExportProvider : RasterImageExportProvider
    {
        /// <summary>
        /// Overrides ExportProvider.NewExporter
        /// </summary>
        public override ExportFilter NewExporter()
        {
            return new PngFilter();
        }

        /// <summary>
        /// Returns the default extension for png files ("png")
        /// </summary>
        public override string DefaultExtension => "png";

        /// <summary>
        /// Gets the name of the format.
        /// </summary>
        public override string FormatName => Strings.ExportPng;
    }

    /// <summary>
    /// Png output filter
    /// </summary>
    public class PngFilter : RasterImageFilter
    {
        internal override ImageFormat GetImageFormat()
        {
            return ImageFormat.Png;
        }

#if C1_DX
        internal override Guid GetFormatGuid()
        {
            return C1.Util.DX.WIC.ContainerFormatGuids.Png;
        }
#endif

        /// <summary>
        /// GDI+ writes PNG through a seekable buffer, because its encoder needs seeking, while the
        /// WIC path writes it directly.
        /// </summary>
        internal override bool IsGdiRandomAccessStreamRequired()
        {
            return true;
        }

        internal override bool IsRandomAccessStreamRequired()
        {
            return false;
        }

        /// <summary>
        /// Overrides ExportFilter.ExportProvider
        /// </summary>
        public override ExportProvider ExportProvider => ExportProvider.PngExportProvider;
    }
}
