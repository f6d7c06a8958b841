using System.Linq.Expressions;
using System.Data.OleDb;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;
using System.Windows.Forms;
using ADODB;
using C1.DataEngine;

namespace C1.DataEngine.ExcelAddIn
{
    /// <summary>
    /// Provides the details on the source table in Excel.
    /// </summary>
    [ComVisible(true)]
    public interface IDataItem
    {
        /// <summary>
        /// Gets or sets the column alias.
        /// </summary>
        string Alias { get; set; }

        /// <summary>
        /// Gets or sets the value of check box added in Create Exported Table.
        /// </summary>
        bool Checked { get; set; }
    }

    /// <summary>
    /// Provides the details on the source table names in Excel.
    /// </summary>
    [ComVisible(true)]
    public interface IDataTable : IDataItem
    {
        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets an array of IDataColumn instances.
        /// </summary>
        IDataColumn[] Columns { get; }
    }

    /// <summary>
    /// Provides the worksheet details based on the column selection.
    /// </summary>
    [ComVisible(true)]
    public interface IDataColumn : IDataItem
    {
        /// <summary>
        /// Gets the name of the column.
        /// </summary>
        string Name { get; }
    }

    /// <summary>
    /// Provides the details of source table(s) in Excel.
    /// </summary>
    [ComVisible(true)]
    public interface IDataModel
    {
        /// <summary>
        /// Gets the Excel workbook details that contains the table(s).
        /// </summary>
        /// <param name="workbook">The Excel workbook.</param>
        /// <returns>An array of IDataTable instances.</returns>
        IDataTable[] GetModelTables(Workbook workbook);

        /// <summary>
        /// Exports the source table to defined path.
        /// </summary>
        /// <param name="tables">An array of IDataTable instances.</param>
        /// <param name="folder">A defined path to export the source model.</param>
        void ExportToDataEngine(IDataTable[] tables, string folder);
    }
}
