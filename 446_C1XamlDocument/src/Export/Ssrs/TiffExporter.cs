using System.Text;

namespace C1.Xaml.Document.Export.Ssrs
{
    /// <summary>
    /// Concrete tiff export provider which implements base provider
    /// </summary>
    public class TiffExportProvider : ExportProvider
    {
        /// <summary>
        /// Returns an instance of TiffExport
        /// </summary>
        /// <returns></returns>
        public override Exporter NewExporter()
        {
            return new TiffExporter();
        }

        /// <summary>
        /// Gets the default extension for this provider which for this 
        /// case is .tiff
        /// </summary>
        public override string DefaultExtension
        {
            get
            {
                return "tiff";
            }
        }

        /// <summary>
        /// Gets the format name
        /// </summary>
        public override string FormatName
        {
            get { return Strings.SSRS.Exports.Tiff.FormatName; }
        }
    }
    /// <summary>
    /// Performs TIFF export
    /// </summary>
    public class TiffExporter : PaginatedExporter
    {
        /// <summary>
        /// Determines whether the range type can be exported or not.
        /// </summary>
        /// <param name="rangeType"></param>
        /// <returns></returns>
        public override bool CanExportRange(OutputRangeType rangeType)
        {
            // TIFF takes the same range types as the image exporters: all pages, a range or a
            // list.
            if (rangeType == OutputRangeType.All || rangeType == OutputRangeType.PageRange || rangeType == OutputRangeType.PageList)
                return true;
            return false;
        }

        /// <summary>
        /// Gets the format used in Tiff which is IMAGE
        /// </summary>
        /// <returns></returns>
        protected override string GetFormat()
        {
            // TIFF uses the IMAGE renderer like the other image types, but it derives directly
            // from PaginatedExporter.
            return "IMAGE";
        }

        /// <summary>
        /// Gets the devinfo, adding the output format to be Tiff
        /// </summary>
        /// <returns></returns>
        protected override string GetDevInfo()
        {
            StringBuilder devInfo = new StringBuilder(base.GetDevInfo());

            // OutputFormat is the element that selects TIFF within the IMAGE renderer.
            AddValue(devInfo, "OutputFormat", "TIFF");
            return devInfo.ToString();
        }

        /// <summary>
        /// Gets the export provider for this instance
        /// </summary>
        public override ExportProvider ExportProvider
        {
            get
            {
                return C1SSRSDocumentSource.TiffExportProvider;
            }
        }
    }
}
