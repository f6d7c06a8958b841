/*
 * Carries a DataTable and an integer position, plus column and int lists created with the object
 * and returned by reference, so callers fill them in place; the table is null until SetDataTable
 * runs.
 */
using System.Collections.Generic;
using System.Data;

internal class DataTableInfo
{
    private DataTable dataTable;
    private int position;

    public DataTable GetDataTable() => this.dataTable;

    public void SetDataTable(DataTable table)
    {
        this.dataTable = table;
    }

    public int GetPosition() => this.position;

    public void SetPosition(int value)
    {
        this.position = value;
    }

    public List<DataColumn> GetColumns() => this.columns;

    public List<int> GetIndices() => this.indices;

    private readonly List<DataColumn> columns = new List<DataColumn>();
    private readonly List<int> indices = new List<int>();
}
