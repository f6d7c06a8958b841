using System;
using System.Drawing.Imaging;

namespace C1.Win.BeldaTor.Export
{
    /// <summary>
    /// Bmp export provider
    /// </summary>
    public class BmpExportProvider : RasterImageExportProvider
    {
        /// <summary>
        /// Overrides ExportProvider.NewExporter
        /// </summary>
        public override ExportFilter NewExporter()
        {
            return new BmpFilter();
        }

        /// <summary>
        /// Returns the default extension for bmp files ("bmp")
        /// </summary>
        public override string DefaultExtension => "bmp";

        /// <summary>
        /// Gets the name of the format.
        /// </summary>
        public override string FormatName => Strings.ExportBmp;
    }

    /// <summary>
    /// Bmp output filter
    /// </summary>
    public class BmpFilter : RasterImageFilter
    {
        internal override ImageFormat GetImageFormat()
        {
            return ImageFormat.Bmp;
        }

#if C1_DX
        internal override Guid GetFormatGuid()
        {
            return C1.Util.DX.WIC.ContainerFormatGuids.Bmp;
        }
#endif

        /// <summary>
        /// Both GDI+ and WIC write BMP through a seekable buffer.
        /// </summary>
        internal override bool IsRandomAccessStreamRequired()
        {
            return true;
        }

        /// <summary>
        /// Overrides ExportFilter.ExportProvider
        /// </summary>
        public override ExportProvider ExportProvider => ExportProvider.BmpExportProvider;
    }
}
