namespace C1.Xaml.Document.Export.Ssrs
{
    /// <summary>
    /// Concrete export provider using BMP
    /// </summary>
    public class BmpExportProvider : ExportProvider
    {
        /// <summary>
        /// Get an instance of Exporter using BMP
        /// </summary>
        /// <returns></returns>
        public override Exporter NewExporter()
        {
            return new BmpExporter();
        }

        /// <summary>
        /// Gets the default extension for BMP which is "bmp"
        /// </summary>
        public override string DefaultExtension
        {
            get
            {
                return "bmp";
            }
        }

        /// <summary>
        /// Returns the format name
        /// </summary>
        public override string FormatName
        {
            get { return Strings.SSRS.Exports.Bmp.FormatName; }
        }
    }
    /// <summary>
    /// BMP exporter which implements the ImageExporter
    /// </summary>
    public class BmpExporter : ImageExporter
    {
        /// <summary>
        /// Gets the output format in string representation
        /// </summary>
        /// <returns></returns>
        protected override string GetOutputFormat()
        {
            // This value is sent as the OutputFormat element of the IMAGE DeviceInfo.
            return "BMP";
        }

        /// <summary>
        /// Gets the export provider instance of this object
        /// </summary>
        public override ExportProvider ExportProvider
        {
            get
            {
                // The exporter hands back the shared provider instance instead of creating a new
                // one.
                return C1SSRSDocumentSource.BmpExportProvider;
            }
        }
    }
}
