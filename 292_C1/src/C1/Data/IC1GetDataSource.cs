using System.ComponentModel;

namespace C1.Data
{
    /// <summary>
    /// The IC1GetDataSource is an public interface for data-binding in the ASP.NET/ActiveReports environment.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1GetDataSource
    {
        /// <summary>
        /// The data source and the data view are obtained separately. The data source carries
        /// binding and paging, and the data view carries filter, sort and refresh.
        /// </summary>
        IC1DataSource GetDataSource();

        IC1DataView GetDataView();
    }
}
