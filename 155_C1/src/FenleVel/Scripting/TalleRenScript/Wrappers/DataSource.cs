/*
 * Exposes a report's data settings to scripts. Provider, connection string and record source are
 * stored as document tag values whose keys join "ImportedData", the report name and the setting
 * name. Each of their setters writes its own tag, reads the other two back, and passes all three
 * with the detail data set to TalleRenImporter.SetConnectionStringAndRecordSource. Filter,
 * MaxRecords and CommandTimeOut read and write that data set directly instead.
 */
using C1.TalleRen;
using C1.FenleVel.Import;
using C1.FenleVel.DataBinding;

namespace C1.FenleVel.Scripting.TalleRenScript.Wrappers
{
    /// <summary>
    /// Wrapper for report data source.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
        [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class DataSource
    {
        TalleRen _report;

        internal DataSource(TalleRen report)
        {
            _report = report;
        }

        /// <summary>
        /// Name used inside every tag key, so all three settings of one report share a prefix; for
        /// a report named "Sales" the provider key is "ImportedDataSalesDataProvider".
        /// </summary>
        private string ReportName
        {
            get
            {
                // With no render report this wraps a top-level document, and the name comes from
                // its "ImportedDataName" tag (null if unset). A null name joins as empty text,
                // giving keys such as "ImportedDataDataProvider".
                if (_report.RenderReport == null)
                    return (string)_report.Document.GetTagValue("ImportedDataName", null);
                return _report.RenderReport.Name;
            }
        }

        private C1.FenleVel.DataBinding.DataSet DataSet
        {
            get 
            {
                // The data set bound to the detail section; the as cast yields null when that
                // binding holds some other kind of source, and Filter, MaxRecords and
                // CommandTimeOut dereference the result without a check.
                var section1 = _report.Sections.Detail.RenderSection;
                return section1.DataBinding.DataSource as C1.FenleVel.DataBinding.DataSet;
            }
        }

        /// <summary>
        /// Gets or sets data provider.
        /// </summary>
        public C1.TalleRen.DataProvider DataProvider
        {
            get
            {                
                // Falls back to DataProvider.Auto when the tag has never been set.
                return (C1.TalleRen.DataProvider)_report.Document.GetTagValue("ImportedData" + ReportName + "DataProvider", C1.TalleRen.DataProvider.Auto);
            }

            set
            {
                // The new value is stored first, so later reads of this property return it; the
                // other two settings are then read with empty-string defaults and sent to the
                // importer together with it.
                _report.Document.SetTagValue("ImportedData" + ReportName + "DataProvider", value);
                string connection = (string)_report.Document.GetTagValue("ImportedData" + ReportName + "ConnectionString", string.Empty);
                string sql        = (string)_report.Document.GetTagValue("ImportedData" + ReportName + "RecordSource", string.Empty);
                TalleRenImporter.SetConnectionStringAndRecordSource(DataSet, value, connection, sql);
            }
        }

        /// <summary>
        /// Gets or sets connection string.
        /// </summary>
        public string ConnectionString
        {
            get
            {                
                return (string)_report.Document.GetTagValue("ImportedData" + ReportName + "ConnectionString", string.Empty);
            }
            set
            {
                // Same order as the DataProvider setter: store this tag, then rebuild the data
                // set's query from all three stored settings.
                _report.Document.SetTagValue("ImportedData" + ReportName + "ConnectionString", value);
                C1.TalleRen.DataProvider provider = (C1.TalleRen.DataProvider)_report.Document.GetTagValue("ImportedData" + ReportName + "DataProvider", C1.TalleRen.DataProvider.Auto);
                string              sql      = (string)_report.Document.GetTagValue("ImportedData" + ReportName + "RecordSource", string.Empty);
                TalleRenImporter.SetConnectionStringAndRecordSource(DataSet, provider, value, sql);
            }
        }

        /// <summary>
        /// Gets or sets record source.
        /// </summary>
        public string RecordSource
        {
            get
            {                
                return (string)_report.Document.GetTagValue("ImportedData" + ReportName + "RecordSource", string.Empty);                
            }
            set
            {
                // Same store-then-rebuild order, with the new record source passed as the last
                // argument.
                _report.Document.SetTagValue("ImportedData" + ReportName + "RecordSource", value);
                C1.TalleRen.DataProvider provider        = (C1.TalleRen.DataProvider)_report.Document.GetTagValue("ImportedData" + ReportName + "DataProvider", C1.TalleRen.DataProvider.Auto);
                string               connectionString = (string)_report.Document.GetTagValue("ImportedData" + ReportName + "ConnectionString", string.Empty);

                TalleRenImporter.SetConnectionStringAndRecordSource(DataSet, provider, connectionString, value);
            }
        }

        /// <summary>
        /// Gets or sets the filter.
        /// </summary>
        public string Filter
        {
            get
            {
                // Unlike the tag-backed settings, the filter lives only on the data set and is not
                // written to the document's tags.
                return DataSet.RowFilter;
            }
            set
            {
                DataSet.RowFilter = value;
            }
        }

        /// <summary>
        /// Gets or sets record max records.
        /// </summary>
        public int MaxRecords
        {
            get
            {
                return DataSet.MaxRecords;
            }
            set
            {
                DataSet.MaxRecords = value;
            }
        }

        /// <summary>
        /// Gets or sets record command time-out.
        /// </summary>
        public int CommandTimeOut
        {
            get
            {
                // Time-out is held on the data set's query object.
                return DataSet.Query.Timeout;
            }
            set
            {
                DataSet.Query.Timeout = value;
            }
        }

        /// <summary>
        /// Gets the <see cref="TalleRen"/>.
        /// </summary>
        public TalleRen ParentReport
        {
            get
            {
                return _report;
            }
        }
    }
}
