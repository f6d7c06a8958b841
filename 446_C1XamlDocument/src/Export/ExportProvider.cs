namespace C1.Xaml.Document.Export
{
    /// <summary>
    /// Represents an abstract class for an export format.
    /// </summary>
    public abstract class ExportProvider
    {
        /// <summary>
        /// Gets the format name used in the Format drop-down in export options dialog.
        /// </summary>
        public abstract string FormatName { get; }
        /// <summary>
        /// Gets a string containing the pre-defined file format extension. For example, "pdf", "csv", etc.
        /// </summary>
        public abstract string DefaultExtension { get; }
        /// <summary>
        /// This is an internal API and subject to change. Do not use.
        /// </summary>
        public abstract Exporter NewExporter();

        /// <summary>
        /// Gets the document info fields that this exporter supports.
        /// </summary>
        public virtual DocumentInfoFields SupportedDocumentInfoFields
        {
            // By default no document info fields are supported; providers such as PDF override
            // this.
            get { return DocumentInfoFields.None; }
        }
        /// <summary>
        /// Gets a value that indicates whether the provider has options that can be changed.
        /// </summary>
        public virtual bool CanShowOptions
        {
            // By default the options dialog is not offered for a provider.
            get { return false; }
        }

        #region Constructors
        /// <summary>
        /// This is an internal API and subject to change. Do not use.
        /// </summary>
        internal ExportProvider()
        {
        }
        #endregion
    }
}
