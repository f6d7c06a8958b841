namespace C1.Xaml.Document.Export.Ssrs
{
    /// <summary>
    /// Concrete class for Jpeg type
    /// </summary>
    public class JpegExportProvider : ExportProvider
    {
        /// <summary>
        /// Gets a new instance
        /// </summary>
        /// <returns></returns>
        public override Exporter NewExporter()
        {
            return new JpegExporter();
        }

        /// <summary>
        /// Gets the default extension which is "jpeg" for this object
        /// </summary>
        public override string DefaultExtension
        {
            get
            {
                return "jpeg";
            }
        }

        /// <summary>
        /// Gets the format string
        /// </summary>
        public override string FormatName
        {
            get { return Strings.SSRS.Exports.Jpeg.FormatName; }
        }
    }
    /// <summary>
    /// Concrete image exporter for Jpeg
    /// </summary>
    public class JpegExporter : ImageExporter
    {
        /// <summary>
        /// Gets the outputformat
        /// </summary>
        /// <returns></returns>
        protected override string GetOutputFormat()
        {
            // This value is sent as the OutputFormat element; note that the file extension is
            // "jpeg", not "jpg".
            return "JPEG";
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
                return C1SSRSDocumentSource.JpegExportProvider;
            }
        }
    }
}
