// In no part: the newer report DataSource's members that 017's older one lacks, written from their callers (018's
// TalleRen and Field: OpenStart/OpenFinish around the report's start; 155's DataLinkParams: DataProvider and
// IsolationLevel, persisted by 018's xszDataSourceProps). The data is fetched through 155's data links.
using System.ComponentModel;
using System.Data;

namespace C1.TalleRen
{
    public partial class DataSource
    {
        private DataProvider _dataProvider = DataProvider.Auto;
        private IsolationLevel _isolationLevel = IsolationLevel.Unspecified;
        private bool _openPending;

        /// <summary>Gets or sets the provider the connection string is opened with (Auto: chosen by the string).</summary>
        [DefaultValue(DataProvider.Auto)]
        public DataProvider DataProvider
        {
            get { return _dataProvider; }
            set { _dataProvider = value; }
        }

        /// <summary>Gets or sets the isolation level of the transaction the data is read in.</summary>
        [DefaultValue(IsolationLevel.Unspecified)]
        public IsolationLevel IsolationLevel
        {
            get { return _isolationLevel; }
            set { _isolationLevel = value; }
        }

        /// <summary>Resolves the record source's parameters, prompting for them unless the report is a subreport.</summary>
        internal void OpenStart()
        {
            OpenStart(_ownerReport.IsSubreport());
        }

        /// <summary>The data the record source names: the data object where one is set, else what the data link
        /// of the connection string fetches.</summary>
        private object GetDataObject(string recordSource)
        {
            if (_dataObject != null)
                return _dataObject;
            DataLinkParams dlp = new DataLinkParams(this);
            return DataLinkBase.GetDataLink(dlp).GetDataObject(dlp, recordSource);
        }
    }
}
