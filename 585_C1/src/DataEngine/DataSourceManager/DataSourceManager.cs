/*
 * A generic registry of per-key configuration objects: Supports reports whether a key is
 * registered and GetConfig returns its configuration.
 */
using System;
using System.Collections.Generic;

namespace C1.DataEngine.DataSourceManager
{
    internal class DataSourceManager<T> where T : class
    {
        #region ctor
        public DataSourceManager()
        {
        }
        #endregion

        public virtual bool Supports(string key)
        {
            return _dataSourceConfigs.ContainsKey(key);
        }

        public virtual T GetConfig(string key)
        {
            // A missing key leaves value as null, because T is a reference type, so callers must
            // check for null.
            var value = default(T);
            _dataSourceConfigs.TryGetValue(key, out value);
            return value;
        }

        /// <summary>
        /// Keys compare ordinally ignoring case, so "Sales" and "SALES" reach the same entry, and
        /// adding both through DataSourceConfigs throws.
        /// </summary>
        private readonly IDictionary<string, T> _dataSourceConfigs = new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);
        public IDictionary<string, T> DataSourceConfigs { get { return _dataSourceConfigs; } }
    }
}
