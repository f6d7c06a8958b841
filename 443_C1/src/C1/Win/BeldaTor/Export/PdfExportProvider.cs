using System;
using System.Drawing.Imaging;

using C1.Win.Interop;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Util;

namespace C1.Win.BeldaTor.Export
{
    /// <summary>
    /// Pdf export provider
    /// </summary>
    public class PdfExportProvider : ExportProvider
    {
        #region Overridden members
        /// <summary>
        /// Overrides ExportProvider.NewExporter
        /// </summary>
        public override ExportFilter NewExporter()
        {
            // Each call returns a new filter, so option settings are never shared between exports.
            return new PdfFilter();
        }
        #endregion

        #region Public interface

        /// <summary>
        /// Returns the default extension for PdfExport files ("pdf")
        /// </summary>
        public override string DefaultExtension => "pdf";

        /// <summary>
        /// Gets the type of PdfExport.
        /// </summary>
        public override string FormatName => Strings.ExportPdf;

        /// <summary>
        /// Gets the type of the options form associated with this provider.
        /// </summary>
        public override System.Type OptionsFormClass => typeof(PdfOptionsForm);

        /// <summary>
        /// Gets the set of <see cref="DocumentInfoFields"/>
        /// that this provider can serialize to a file.
        /// </summary>
        public override DocumentInfoFields SupportedDocumentInfoFields => DocumentInfoFields.Title | DocumentInfoFields.Author | DocumentInfoFields.Subject | DocumentInfoFields.Creator | DocumentInfoFields.Keywords;

        #endregion
    }
}
