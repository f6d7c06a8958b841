namespace C1.Xaml.Document.Export.Ssrs
{
    /// <summary>
    /// Concrete export provider for Png
    /// </summary>
    public class PngExportProvider : ExportProvider
    {
        /// <summary>
        /// Gets an instance of exporter
        /// </summary>
        /// <returns></returns>
        public override Exporter NewExporter()
        {
            return new PngExporter();
        }

        /// <summary>
        /// Gets the default extension to be "png"
        /// </summary>
        public override string DefaultExtension
        {
            get
            {
                return "png";
            }
        }

        /// <summary>
        /// Gets the format name 
        /// </summary>
        public override string FormatName
        {
            get { return Strings.SSRS.Exports.Png.FormatName; }
        }
    }
    /// <summary>
    /// Concrete image exporter for Png
    /// </summary>
    public class PngExporter : ImageExporter
    {
        /// <summary>
        /// Gets the output format for Png
        /// </summary>
        /// <returns></returns>
        protected override string GetOutputFormat()
        {
            // This value is sent as the OutputFormat element of the IMAGE DeviceInfo.
            return "PNG";
        }
        /// <summary>
        /// Gets the export provider
        /// </summary>
        public override ExportProvider ExportProvider
        {
            get
            {
                // The exporter hands back the shared provider instance instead of creating a new
                // one.
                return C1SSRSDocumentSource.PngExportProvider;
            }
        }
    }
}
