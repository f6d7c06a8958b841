namespace C1.Win.BeldaTor.Export
{
    /// <summary>
    /// Provides access to <see cref="RtfFilter"/> objects producing DOCX output.
    /// </summary>
    public class DocxExportProvider : RtfExportProvider
    {
        /// <summary>
        /// Creates a new instance of <see cref="RtfFilter"/> class producing DOCX output.
        /// </summary>
        /// <returns>Returns newly created <b>RtfFilter</b> object.</returns>
        public override ExportFilter NewExporter()
        {
            // OpenXml = true switches the shared RtfFilter to DOCX output. The supported info
            // fields and options form are inherited from RtfExportProvider.
            return new RtfFilter() { OpenXml = true };
        }

        /// <summary>
        /// Gets the default file extension of the export format.
        /// </summary>
        public override string DefaultExtension
        {
            // The extension is given without a leading dot, matching the base provider.
            get { return "docx"; }
        }

        /// <summary>
        /// Gets the name of export format (e.g. "Docx").
        /// </summary>
        public override string FormatName
        {
            get
            {
                return Strings.ExportDocx;
            }
        }
    }
}
