namespace C1.Silverlight.Data
{
    // Written from their callers (DataTable, DataRow, DataRowCollection, DataColumn): the event handler of
    // ColumnChanging/ColumnChanged and the row state and column mapping kinds, which this file left empty.

    /// <summary>
    /// Handles the ColumnChanging and ColumnChanged events of a DataTable.
    /// </summary>
    internal delegate void DataColumnChangeEventHandler(object sender, DataColumnChangeEventArgs e);

    /// <summary>
    /// The state of a row; GetChanges takes a combination of them.
    /// </summary>
    [System.Flags]
    internal enum DataRowState
    {
        Detached = 1,
        Unchanged = 2,
        Added = 4,
        Deleted = 8,
        Modified = 16
    }

    /// <summary>
    /// How a column is written to XML.
    /// </summary>
    internal enum MappingType
    {
        Element = 1,
        Attribute = 2
    }
}
