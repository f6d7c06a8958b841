using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace C1.DataEngine
{
    /// <summary>
    /// IEnumerable extension methods for creating and loading a DataTable.
    /// </summary>
    static class ObjectDataReaderExtensions
    {
        /// <summary>
        /// Create an ObjectDataReader based on the values in the collection.
        /// </summary>
        /// <typeparam name="T">Type of collection element.</typeparam>
        /// <param name="collection">IEnumerable collection to create from.</param>
        /// <returns>IDataReader based on the elements of the collection.</returns>
        public static IDataReader AsDataReader<T>(this IEnumerable<T> collection)
        {
            return new ObjectDataReader<T>(collection);
        }

        /// <summary>
        /// Load the values in the collection into a DataTable.  The TableName is set to the type name
        /// of the colection element.
        /// </summary>
        /// <typeparam name="T">Type of collection element.</typeparam>
        /// <param name="collection">Collection to create table from.</param>
        /// <returns>DataTable containing the data of the collection.</returns>
        public static DataTable ToDataTable<T>(this IEnumerable<T> collection)
        {
            var dt = new DataTable();
            // Sorting, filtering and string comparison inside the DataTable follow this culture.
            dt.Locale = CultureInfo.CurrentCulture;
            // This is the short type name without the namespace, so element types with the same
            // name in different namespaces give the same TableName.
            dt.TableName = typeof(T).Name;

            var dataReader = new ObjectDataReader<T>(collection);
            // Load takes the table's columns from the reader's schema because the table starts
            // with none.
            dt.Load(dataReader);

            return dt;
        }
    }
}
