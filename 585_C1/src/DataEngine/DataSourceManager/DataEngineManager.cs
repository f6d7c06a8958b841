/*
 * Holds a workspace and table name per data source, and registers them by key through one shared
 * manager instance exposed as Current.
 */
namespace C1.DataEngine.DataSourceManager
{
    internal sealed class DataEngineConfig
    {
        public string Workspace { get; set; }

        public string TableName { get; set; }
    }

    internal class DataEngineManager : DataSourceManager<DataEngineConfig>
    {
        public DataEngineManager() { }

        static private DataEngineManager _current = new DataEngineManager();

        public static DataEngineManager Current
        {
            get
            {
                return _current;
            }
        }
    }
}
