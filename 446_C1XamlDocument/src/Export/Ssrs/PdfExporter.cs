using System;
using System.Text;
using System.IO;

namespace C1.Xaml.Document.Export.Ssrs
{
    /// <summary>
    /// Class that defines the PDF export format.
    /// </summary>
    public class PdfExportProvider : ExportProvider
    {
        /// <summary>
        /// Returns a new instance of the exporter.
        /// </summary>
        /// <returns>Exporter instance.</returns>
        public override Exporter NewExporter()
        {
            return new PdfExporter();
        }

        /// <summary>
        /// Gets a string containing the default file format extension. For example, "xls", "xlsx", "pdf", etc.
        /// </summary>
        public override string DefaultExtension
        {
            get
            {
                return ("pdf");
            }
        }
        /// <summary>
        /// The format name in the Format drop-down in options dialog. The built-in name is "PDF File".
        /// </summary>
        public override string FormatName
        {
            get { return Strings.SSRS.Exports.Pdf.FormatName; }
        }
        /// <summary>
        /// Gets the document info fields that this exporter supports.
        /// </summary>
        public override DocumentInfoFields SupportedDocumentInfoFields
        {
            // These are the document info fields that a PDF export supports.
            get { return DocumentInfoFields.Title | DocumentInfoFields.Author | DocumentInfoFields.Subject | DocumentInfoFields.Creator | DocumentInfoFields.Keywords; }
        }
    }
    /// <summary>
    /// Class the performs the PDF export
    /// </summary>
    public class PdfExporter : PaginatedExporter
    {
        // SSRS uses 300dpi as a fix default for PDF export
        private const float c_Dpi = 300;
        /// <summary>
        /// The PDF template fixes EMF output at 300 DPI; {0} takes the other settings and {1} sets
        /// both page bounds.
        /// </summary>
        private const string c_DevInfo = "<DeviceInfo><OutputFormat>EMF</OutputFormat><DpiX>300</DpiX><DpiY>300</DpiY>"
                                        + "{0}"                 // Other DeviceInfo
                                        + "<StartPage>{1}</StartPage>"
                                        + "<EndPage>{1}</EndPage>"
                                        + "</DeviceInfo>";    // NO tray or duplex support

        // Default values for properties
        private const bool c_DefHumanReadablePDF = false;

        // Local members
        private bool _humanReadablePDF;

        internal override void InternalExport(IExecutionContext context)
        {
            // PDF adds no steps of its own to the paginated export.
            base.InternalExport(context);
        }
        /// <summary>
        /// Gets the format (PDF) for this PdfExporter.
        /// </summary>
        /// <returns>String representing the expected PDF format.</returns>
        /// <remarks>
        /// GetFormat is expected to return the format ("PDF") to be returned by the 
        /// SSRS server. 
        /// </remarks>
        protected override string GetFormat()
        {
            return "PDF";
        }
        /// <summary>
        /// Gets the DeviceInfo to be sent to the server to export to PDF.
        /// </summary>
        /// <returns>String representing the server device information.</returns>
        /// <remarks>
        /// This method is used to setup the SSRS server API. The base implementation
        /// has the the standard server info and adds PDF specific information.
        /// </remarks>
        protected override string GetDevInfo()
        {
            // The PDF settings extend the base DeviceInfo instead of replacing it.
            StringBuilder devInfo = new StringBuilder(base.GetDevInfo());

            AddValue(devInfo, "HumanReadablePDF", _humanReadablePDF.ToString());
            return devInfo.ToString();
        }
        /// <summary>
        /// Indicates whether this PdfExporter can export the specified rangeType.
        /// </summary>
        /// <param name="rangeType">Type of Output Range desired.</param>
        /// <returns>Boolean indicating whether or not the specified OutputRangeType is supported.</returns>
        public override bool CanExportRange(OutputRangeType rangeType)
        {
            // Page lists are rejected for PDF; only the whole report or a continuous range can be
            // exported.
            if (rangeType == OutputRangeType.All || rangeType == OutputRangeType.PageRange)
                return true;
            return false;
        }
        /// <summary>
        /// Gets the ExportProvider for this object.
        /// </summary>
        public override ExportProvider ExportProvider
        {
            get
            {
                return C1SSRSDocumentSource.PdfExportProvider;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to render PDF reports for human reading.
        /// </summary>
        public bool HumanReadablePDF { get { return _humanReadablePDF; } set { _humanReadablePDF = value; } }
    }
}
