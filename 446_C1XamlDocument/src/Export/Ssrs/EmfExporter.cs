namespace C1.Xaml.Document.Export.Ssrs
{
    /// <summary>
    /// EMF ExportProvider
    /// </summary>
    public class EmfExportProvider : ExportProvider
    {
        /// <summary>
        /// Get a new instance of exporter
        /// </summary>
        /// <returns></returns>
        public override Exporter NewExporter()
        {
            return new EmfExporter();
        }

        /// <summary>
        /// Gets the default extension for EMF which is "emf"
        /// </summary>
        public override string DefaultExtension
        {
            get
            {
                return "emf";
            }
        }

        /// <summary>
        /// Gets the format name
        /// </summary>
        public override string FormatName
        {
            get { return Strings.SSRS.Exports.Emf.FormatName; }
        }
    }
    /// <summary>
    /// EMF Exporter to export to the EMF format
    /// </summary>
    public class EmfExporter : ImageExporter
    {
        /// <summary>
        /// Gets the output format for the Exporter
        /// </summary>
        /// <returns></returns>
        protected override string GetOutputFormat()
        {
            // This value is sent as the OutputFormat element of the IMAGE DeviceInfo.
            return "EMF";
        }

        /// <summary>
        /// Gets the exportprovider for this instance
        /// </summary>
        public override ExportProvider ExportProvider
        {
            get
            {
                // The exporter hands back the shared provider instance instead of creating a new
                // one.
                return C1SSRSDocumentSource.EmfExportProvider;
            }
        }
    }
}
