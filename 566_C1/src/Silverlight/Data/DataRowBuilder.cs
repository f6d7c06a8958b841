namespace C1.Silverlight.Data
{
    /// <summary>
    /// Provides a way to create a new instance of <see cref="DataRow"/> based on the schema of the table it belongs to.
    /// </summary>
    internal class DataRowBuilder
    {
        internal readonly DataTable _table;

        internal DataRowBuilder(DataTable table)
        {
            this._table = table;
        }
    }
}
