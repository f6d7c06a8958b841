using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace C1.Data
{
    /// <summary>
    /// Provides data sources by putting <see cref="IEnumerable"/> objects in local memory.
    /// </summary>
    public class DataSetProvider : DataProvider
    {
        /// <summary>
        /// Names match case-insensitively. The stored factories run on each request, so every call
        /// can produce fresh data.
        /// </summary>
        private readonly IDictionary<string, Func<IEnumerable>> _dataSets = new Dictionary<string, Func<IEnumerable>>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Gets the storage that is used to contain the data sets.
        /// </summary>
        public IDictionary<string, Func<IEnumerable>> DataSets { get { return _dataSets; } }

        /// <summary>
        /// Checks whether the provider supports to provide the data sources that named by the instance provided.
        /// </summary>
        /// <param name="name">Name of the data source.</param>
        /// <returns>true if the provider supports to provide the data sources by the name provided. Otherwise false.</returns>
        public override bool Supports(string name)
        {
            // Only the name is checked; arguments never affect support.
            return DataSets.ContainsKey(name);
        }

        /// <summary>
        /// Gets the data by name and arguments.
        /// </summary>
        /// <param name="name">Name of the data.</param>
        /// <param name="args">Optional arguments to get the data.</param>
        /// <returns>The data source.</returns>
        public override IEnumerable GetObject(string name, NameValueCollection args)
        {
            Func<IEnumerable> getter;
            // Arguments are ignored, and an unknown name returns null instead of throwing.
            return _dataSets.TryGetValue(name, out getter) ? getter() : null;
        }
    }
}
