using C1.FenleVel;
using C1.FenleVel.Localization;
using System;
using System.ComponentModel;
using System.Linq;

namespace C1.FenleVel.Export
{
    /// <summary>
    /// XLS export provider.
    /// </summary>
    /// <seealso cref="C1.FenleVel.Export.ComplexExportProvider" />
    public class XlsExportProvider : ComplexExportProvider
    {
        /// <summary>
        ///    Creates new exporter instance.
        /// </summary>
        /// <returns>
        ///     The <see cref="Exporter" /> instance.
        /// </returns>
        public override Exporter NewExporter()
        {
            // Each call returns a fresh exporter, so option changes on one export never carry over
            // to another.
            return new XlsExporter();
        }

        /// <summary>
        /// Determines whether this provider supports export of specified document range
        /// </summary>
        /// <param name="range">Document range.</param>
        /// <returns>
        ///   <c>true</c> if this provider can export the specified document range; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanExportRange(OutputRangeTypeEnum range)
        {
            // Every range type is accepted, whether all pages, a page list or a page range.
            return true;
        }

        /// <summary>
        /// Gets the preferred file filter and file dialog ordering value (default is zero).
        /// </summary>
        /// <value><c>21</c>.</value>
        public override int PreferredOrdinal
        {
            get
            {
                // Ordering value for file filters and dialogs; the XLSX provider returns 20 so
                // that it is listed ahead of this one.
                return 21;
            }
        }

        /// <summary>
        /// Gets name of the format (for example "PDF Format").
        /// </summary>
        /// <value>“XLS Format”.</value>
        public override string FormatName
        {
            get
            {
                // Taken from localized strings, so the displayed name follows the current UI
                // culture.
                return Strings.Export.XlsFormatName;
            }
        }

        /// <summary>
        /// Gets the default file extension for output file.
        /// </summary>
        /// <value>“xls”.</value>
        public override string DefaultExtension
        {
            get
            {
                // Given without a leading dot.
                return "xls";
            }
        }

        /// <summary>
        /// Gets the document properties supported by this exporter.
        /// </summary>
        public override DocumentInfoFields SupportedDocumentInfoFields
        {
            get
            {
                // Only the author is reported as supported; other document info fields are not
                // offered for this format.
                return DocumentInfoFields.Author;
            }
        }


        /// <summary>
        ///   Gets a value indicating whether this exporter supports output to 
        ///   output stream (<see cref="Exporter.OutputStream" /> property).
        /// </summary>
        /// <value><c>true</c> if this exporter supports output to stream; otherwise, <c>false</c>.</value>
        public override bool CanExportToStream
        {
            get
            {
                // Output may go to OutputStream instead of a file name.
                return true;
            }
        }
        /// <summary>
        ///   Gets a value indicating whether exporter has options form.
        /// </summary>
        public override bool CanShowOptions
        {
            get
            {
                // Lets callers show the options dialog given by DefaultOptionsFormClass before
                // exporting.
                return true;
            }
        }

        /// <summary>
        /// Gets the type of options form.
        /// The form must be derived from <see cref="ExportOptionsFormBase" />
        /// and have parameterless constructor.
        /// </summary>
        /// <value>Type of options form.</value>
        public override Type DefaultOptionsFormClass
        {
            get
            {
                // Must derive from ExportOptionsFormBase and have a parameterless constructor so
                // it can be created from this type.
                return typeof(XlsOptionsForm);
            }
        }

        /// <summary>
        /// Gets a value indicating whether exporter should ensure input is completely generated before exporting.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override bool ShouldEnsureGeneratedDocument
        {
            // The document is not forced to finish generating before export starts.
            get { return false; }
        }
    }
}
