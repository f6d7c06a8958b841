namespace C1.Xaml.Document.Export.Ssrs
{
    /// <summary>
    /// Concrete export provider for Gif support
    /// </summary>
    public class GifExportProvider : ExportProvider
    {
        /// <summary>
        /// Gets a new instance
        /// </summary>
        /// <returns></returns>
        public override Exporter NewExporter()
        {
            return new GifExporter();
        }

        /// <summary>
        /// Gets the default extension which for Gif would be "gif"
        /// </summary>
        public override string DefaultExtension
        {
            get
            {
                return "gif";
            }
        }

        /// <summary>
        /// Gets the format name in string
        /// </summary>
        public override string FormatName
        {
            get { return Strings.SSRS.Exports.Gif.FormatName; }
        }
    }

    /// <summary>
    /// Gif exporter concrete class implementing ImageExporter
    /// </summary>
    public class GifExporter : ImageExporter
    {
        /// <summary>
        /// Gets the output format for Gif
        /// </summary>
        /// <returns></returns>
        protected override string GetOutputFormat()
        {
            // This value is sent as the OutputFormat element of the IMAGE DeviceInfo.
            return "GIF";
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
                return C1SSRSDocumentSource.GifExportProvider;
            }
        }
    }
}
