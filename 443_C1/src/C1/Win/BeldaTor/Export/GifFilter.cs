using System;
using System.Drawing.Imaging;

namespace C1.Win.BeldaTor.Export
{
    /// <summary>
    /// Gif export provider
    /// </summary>
    public class GifExportProvider : RasterImageExportProvider
    {
        /// <summary>
        /// Overrides ExportProvider.NewExporter
        /// </summary>
        public override ExportFilter NewExporter()
        {
            return new GifFilter();
        }

        /// <summary>
        /// Returns the default extension for gif files ("gif")
        /// </summary>
        public override string DefaultExtension => "gif";

        /// <summary>
        /// Gets the name of the format.
        /// </summary>
        public override string FormatName => Strings.ExportGif;
    }

    /// <summary>
    /// Gif output filter
    /// </summary>
    public class GifFilter : RasterImageFilter
    {
        internal override ImageFormat GetImageFormat()
        {
            return ImageFormat.Gif;
        }

#if C1_DX
        internal override Guid GetFormatGuid()
        {
            return C1.Util.DX.WIC.ContainerFormatGuids.Gif;
        }
#endif

        /// <summary>
        /// Both GDI+ and WIC write GIF through a seekable buffer.
        /// </summary>
        internal override bool IsRandomAccessStreamRequired()
        {
            return true;
        }

        /// <summary>
        /// Overrides ExportFilter.ExportProvider
        /// </summary>
        public override ExportProvider ExportProvider => ExportProvider.GifExportProvider;
    }
}
