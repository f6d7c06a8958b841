using Windows.Storage;

using Strings = C1.Xaml.Document.Strings;

namespace C1.Xaml.Document.Export
{
    /// <summary>
    /// Provides methods and properties for exporting a document to the CSV format.
    /// </summary>
    /// <remarks>
    /// <para>This exporter does not support all document features.
    /// The table from the document should typically have one level of headers, like:</para>
    /// <para>| Region | Country | Sales | Expenses | Net |</para>
    /// <para>| ------ | ------- | ----- | -------- | --- |</para>
    /// <para>| Europe | UK      | 14000 |    -6000 | 8000|</para>
    /// <para>| Europe | France  | 12000 |    -3000 | 9000|</para>
    /// <para>Also, you have 3 options how to render cell data:
    ///so you may Quotes all text fields, Quotes only strings or Do not quote at all.</para>
    /// </remarks>

    public class CsvExportProvider : ExportProvider
    {
        /// <summary>
        /// Returns a new instance of the CsvFilter class.
        /// </summary>
        /// <returns>A new instance of the CsvFilter class.</returns>
        public override ExportFilter NewExporter()
        {
            // Each call returns a new filter, so separate exports do not share filter state.
            return new CsvFilter();
        }

        /// <summary>
        /// Gets the default filename extension for the CSV export format.
        /// </summary>
        public override string DefaultExtension
        {
            // The extension has no leading dot.
            get { return "csv"; }
        }

        /// <summary>
        /// Gets the name of the CSV export format.
        /// </summary>
        public override string FormatName
        {
            // The display name comes from the localized string resources.
            get { return Strings.ExportCsv; }
        }

        /// <summary>
        /// Author is the only document info field reported as supported for CSV output.
        /// </summary>
        public override DocumentInfoFields SupportedDocumentInfoFields
        {
            get
            {
                return DocumentInfoFields.Author;
            }
        }
    }
}
