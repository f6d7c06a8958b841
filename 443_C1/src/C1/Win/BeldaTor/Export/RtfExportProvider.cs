using System;

namespace C1.Win.BeldaTor.Export
{
    /// <summary>
    /// Provides access to <see cref="RtfFilter"/> objects.
    /// </summary>
    public class RtfExportProvider : ExportProvider
    {
        /// <summary>
        /// Creates a new instance of <see cref="RtfFilter"/> class.
        /// </summary>
        /// <returns>Returns newly created <b>RtfFilter</b> object.</returns>
        public override ExportFilter NewExporter()
        {
            // The same RtfFilter class produces both formats. OpenXml = false selects RTF output,
            // and DocxExportProvider sets it to true.
            return new RtfFilter() { OpenXml = false };
        }

        /// <summary>
        /// Gets the default file extension of the export format.
        /// </summary>
        public override string DefaultExtension
        {
            // The extension is given without a leading dot.
            get { return "rtf"; }
        }

        /// <summary>
        /// Gets the name of export format (e.g. "Rtf").
        /// </summary>
        public override string FormatName
        {
            get
            {
                return Strings.ExportRtf;
            }
        }

        /// <summary>
        /// Gets the flags of DocumentInfoFields object that shows what fileds of DocumentInfo can be exproted with this export provider.
        /// </summary>
        public override DocumentInfoFields SupportedDocumentInfoFields
        {
            get
            {
                // This set of fields is inherited unchanged by DocxExportProvider.
                return DocumentInfoFields.Title | DocumentInfoFields.Author | DocumentInfoFields.Operator | DocumentInfoFields.Manager
                    | DocumentInfoFields.Company | DocumentInfoFields.Subject | DocumentInfoFields.Comment | DocumentInfoFields.CreationTime
                    | DocumentInfoFields.RevisionTime | DocumentInfoFields.Creator | DocumentInfoFields.Keywords;
            }
        }

        /// <summary>
        /// Gets the type of the options form to be used by this export provider.
        /// </summary>
        public override Type OptionsFormClass
        {
            // DOCX export inherits this RTF options form type.
            get { return typeof(RtfOptionsForm); }
        }
    }
}
