// In no part: what an imported TalleRen report's data source script wrapper (155's Wrappers/DataSource: its
// DataProvider, ConnectionString and RecordSource setters) asks of the importer: the document data set the report
// reads from set to the report's provider, connection and record source. Written from it.
using System;
using C1.FenleVel.DataBinding;

namespace C1.FenleVel.Import
{
    internal static partial class TalleRenImporter
    {
        /// <summary>Points the data set's query at the connection (its data source made where it has none, in the
        /// schema beside the set) through the provider, and at the record source: a statement, or a table's name
        /// read whole (TableDirect).</summary>
        public static void SetConnectionStringAndRecordSource(DataSet dataSet, C1.TalleRen.DataProvider provider, string connectionString, string recordSource)
        {
            if (dataSet == null)
                throw new ArgumentNullException(nameof(dataSet));
            Query query = dataSet.Query;
            if (query.DataSource == null)
            {
                var source = new DataSource();
                DataSetCollection sets = dataSet.Owner;
                if (sets != null && sets.Owner != null)
                {
                    source.Name = sets.Owner.DataSources.GetUniqueName(dataSet.Name ?? "DataSource");
                    sets.Owner.DataSources.Add(source);
                }
                query.DataSource = source;
            }
            ConnectionProperties connection = query.DataSource.ConnectionProperties;
            connection.DataProvider = ToDataProvider(provider, connectionString);
            connection.ConnectString = connectionString;
            string text = (recordSource ?? string.Empty).Trim();
            query.CommandText = text;
            query.CommandType = text.Length > 0 && text.IndexOfAny(new[] { ' ', '\t', '\r', '\n' }) < 0
                ? CommandTypeEnum.TableDirect
                : CommandTypeEnum.Text;
        }

        /// <summary>The document's provider of a report's: Auto by the connection string (an OLE DB Provider=, an
        /// ODBC Driver= or DSN=, an .xml file; else OLE DB), the SQL Server Compact ones through OLE DB.</summary>
        private static DataProviderEnum ToDataProvider(C1.TalleRen.DataProvider provider, string connectionString)
        {
            switch (provider)
            {
                case C1.TalleRen.DataProvider.ODBC:
                    return DataProviderEnum.ODBC;
                case C1.TalleRen.DataProvider.XmlFile:
                    return DataProviderEnum.XmlFile;
                case C1.TalleRen.DataProvider.Auto:
                    string s = connectionString ?? string.Empty;
                    if (s.IndexOf("Provider=", StringComparison.OrdinalIgnoreCase) >= 0)
                        return DataProviderEnum.OLEDB;
                    if (s.IndexOf("Driver=", StringComparison.OrdinalIgnoreCase) >= 0 || s.IndexOf("DSN=", StringComparison.OrdinalIgnoreCase) >= 0)
                        return DataProviderEnum.ODBC;
                    if (s.Trim().EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                        return DataProviderEnum.XmlFile;
                    return DataProviderEnum.OLEDB;
                default:
                    return DataProviderEnum.OLEDB;
            }
        }
    }
}
