using System.ComponentModel;

namespace C1.Data
{
    /// <summary>
    /// The IC1DataView is an public interface for data-binding in the ASP.NET/ActiveReports environment.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1DataView
    {
        /// <summary>
        /// Requests a change in the row filter. Only applies for bulk data views.
        /// </summary>
        /// <param name="value">The requested row filter.</param>
        void SetRowFilter(string value);

        /// <summary>
        /// Requests a change in the sort.
        /// </summary>
        void SetSort(string value);

        /// <summary>
        /// Refreshes the view.
        /// </summary>
        void Refresh();
    }
}
