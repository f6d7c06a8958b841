/*
 * Registers lazily produced enumerable data by key; each sequence is built only when its Lazy
 * Value is first read.
 */
using System;
using System.Collections;

namespace C1.DataEngine.DataSourceManager
{
    internal class DataSetManager : DataSourceManager<Lazy<IEnumerable>>
    {
        public DataSetManager() { }

        static private DataSetManager _current = new DataSetManager();

        public static DataSetManager Current
        {
            get
            {
                return _current;
            }
        }
    }
}
