// Written from the caller (371's BraneLia lists TiffExportProvider among the formats a report exports to): pages
// saved as TIFF through the raster image export's GDI+ path, as PngFilter saves PNG; Monochrome written from the report
// Web API's export options (047's ExportFilterOptions).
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

        /// <summary>Whether the pages are saved in black and white (one bit a pixel).</summary>
        public bool Monochrome { get; set; }

        internal override System.Drawing.Image ToSavedImage(System.Drawing.Bitmap bitmap)
        {
            return Monochrome ? bitmap.Clone(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), PixelFormat.Format1bppIndexed) : base.ToSavedImage(bitmap);
        }

        public override ExportProvider ExportProvider => ExportProvider.TiffExportProvider;
    }
}
