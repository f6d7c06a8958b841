// Written from the caller (371's BraneLia lists TiffExportProvider among the formats a report exports to): pages
// saved as TIFF through the raster image export's GDI+ path, as PngFilter saves PNG.
using System.Drawing.Imaging;

namespace C1.Win.BeldaTor.Export
{
    public class TiffExportProvider : RasterImageExportProvider
    {
        public override ExportFilter NewExporter() { return new TiffFilter(); }

        public override string DefaultExtension => "tiff";

        public override string FormatName => Strings.ExportTiff;
    }

    public class TiffFilter : RasterImageFilter
    {
        internal override ImageFormat GetImageFormat() { return ImageFormat.Tiff; }

        internal override bool IsRandomAccessStreamRequired() { return false; }

        public override ExportProvider ExportProvider => ExportProvider.TiffExportProvider;
    }
}
