// Stand-in for the ADO COM type library (ADODB), which is Windows-only: an ADO connection object
// that only holds the connection string, as the schema designer hands it to the data link dialog.
namespace ADODB
{
    public interface Connection
    {
        string ConnectionString { get; set; }
    }

    public class ConnectionClass : Connection
    {
        public string ConnectionString { get; set; }
    }
}
