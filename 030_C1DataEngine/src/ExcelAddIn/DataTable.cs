// The add-in's table and column items (IDataTable, IDataColumn in model.cs), which stand in no part: written from
// their callers. DataModel makes one for each data-model table and field, checked and under its own name; the
// selector form unchecks and renames them; the export reads Checked and Alias (ADODBReader for the columns).
namespace C1.DataEngine.ExcelAddIn
{
    /// <summary>
    /// A table or column of the workbook's data model, to export (checked) under an alias.
    /// </summary>
    public abstract class DataItem : IDataItem
    {
        protected DataItem(string name)
        {
            Name = name;
            Alias = name;
            Checked = true;
        }

        /// <summary>
        /// Gets the name in the data model.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets or sets the name under which it is exported.
        /// </summary>
        public string Alias { get; set; }

        /// <summary>
        /// Gets or sets whether it is exported.
        /// </summary>
        public bool Checked { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// A table of the data model with its columns, in the order of the table's fields.
    /// </summary>
    public class DataTable : DataItem, IDataTable
    {
        public DataTable(string name, IDataColumn[] columns) : base(name)
        {
            Columns = columns;
        }

        public IDataColumn[] Columns { get; private set; }
    }

    /// <summary>
    /// A column of a data model table.
    /// </summary>
    public class DataColumn : DataItem, IDataColumn
    {
        public DataColumn(string name) : base(name)
        {
        }
    }
}
