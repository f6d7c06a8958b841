using C1.FenleVel;
using C1.FenleVel.Localization;
using System;
using System.Linq;

namespace C1.FenleVel.Export
{
    /// <summary>
    /// XLSX export provider.
    /// </summary>
    /// <seealso cref="C1.FenleVel.Export.XlsExportProvider" />
    public class XlsxExportProvider : XlsExportProvider
    {
        /// <summary>
        ///    Creates new exporter instance.
        /// </summary>
        /// <returns>
        ///     The <see cref="Exporter" /> instance.
        /// </returns>
        public override Exporter NewExporter()
        {
            // Same exporter class as XLS; setting OpenXmlDocument switches its output to the Open
            // XML workbook form.
            return new XlsExporter() { OpenXmlDocument = true };
        }

        /// <summary>
        /// Gets the preferred file filter and file dialog ordering value (default is zero).
        /// </summary>
        /// <value><c>20</c>.</value>
        public override int PreferredOrdinal
        {
            get
            {
                // Lower than the XLS provider's 21, so XLSX is ordered first among the spreadsheet
                // formats.
                return 20;
            }
        }

        /// <summary>
        /// Gets name of the format (for example "PDF Format").
        /// </summary>
        /// <value>“XLSX Format”.</value>
        public override string FormatName
        {
            get
            {
                // Localized name, distinct from the XLS format name.
                return Strings.Export.XlsxFormatName;
            }
        }

        /// <summary>
        /// Gets the default file extension for output file.
        /// </summary>
        /// <value>“xlsx”.</value>
        public override string DefaultExtension
        {
            get
            {
                // Overrides the inherited "xls"; range, stream and document info support are
                // inherited unchanged.
                return "xlsx";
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
                // XLSX has its own options form instead of the inherited XlsOptionsForm.
                return typeof(XlsxOptionsForm);
            }
        }
    }
}
