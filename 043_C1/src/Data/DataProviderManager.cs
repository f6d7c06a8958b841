using C1.Configuration;
using System.Collections;
using System.Collections.Specialized;

namespace C1.Data
{
    /// <summary>
    /// Provides data sources by name.
    /// </summary>
    public class DataProviderManager : ConditionalProviderManager<IEnumerable, DataProvider>
    {
        /// <summary>
        /// A process-wide instance. The setter replaces it for every caller, with no locking.
        /// </summary>
        private static DataProviderManager _current = new DataProviderManager();
        
        /// <summary>
        /// Gets or sets the current <see cref="DataProviderManager"/>.
        /// </summary>
        public static DataProviderManager Current
        {
            get { return _current; }
            set { _current = value; }
        }

        /// <summary>
        /// Gets the specific data.
        /// </summary>
        /// <param name="name">Name of the data.</param>
        /// <param name="args">Optional arguments to get the data.</param>
        /// <returns>The data.</returns>
        public static IEnumerable GetData(string name, NameValueCollection args = null)
        {
            // This throws InvalidOperationException when no registered provider supports the name.
            return Current.GetObject(name, args);
        }
    }
}
