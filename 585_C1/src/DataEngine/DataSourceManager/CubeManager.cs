/*
 * Holds a cube's connection string and cube name, and registers such configurations by key through
 * one shared manager instance exposed as Current.
 */
namespace C1.DataEngine.DataSourceManager
{
    internal sealed class CubeConfig
    {
        public string ConnectionString { get; set; }

        public string CubeName { get; set; }
    }

    internal sealed class CubeManager : DataSourceManager<CubeConfig>
    {
        public CubeManager() { }

        private static readonly CubeManager _current = new CubeManager();

        public static CubeManager Current
        {
            get
            {
                return _current;
            }
        }
    }
}
