/*
 * Passes the owning table to DataRow constructors called through NewRowFromBuilder.
 */
namespace C1.Silverlight.Data
{
    internal class DataRowBuilder
    {
        internal readonly DataTable _table;         

        internal DataRowBuilder(DataTable table)
        {                    
            _table = table;            
        }
    }
}
