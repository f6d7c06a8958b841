using System.Collections;
using C1.Web.Api;

namespace C1.DataBoundExcel
{
    /// <summary>
    /// The source of <see cref="DataBoundExcel"/>.
    /// </summary>
    internal class DataBoundExcelSource : ExportSource
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:C1.DataBoundExcel.DataBoundExcelSource"/> class.
        /// </summary>
        /// <param name="data">The data source of the data bound Excel file.</param>
        /// <param name="template">The template that defines the content of the data bound Excel file.</param>
        public DataBoundExcelSource(IEnumerable data, FileStorage template = null)
        {
            // Data may be null; ExportZenraFen then exports an empty list.
            Data = data;
            // A null template makes the exporter build column titles from the first data item.
            Template = template;
        }

        /// <summary>
        /// Gets the data of the data bound Excel file.
        /// </summary>
        public IEnumerable Data { get; private set; }

        /// <summary>
        /// Gets the template that defines the data bound Excel file.
        /// </summary>
        public FileStorage Template { get; private set; }
    }
}
