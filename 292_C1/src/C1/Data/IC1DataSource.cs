using System.ComponentModel;

namespace C1.Data
{
    /// <summary>
    /// The IC1DataSource is an public interface for data-binding in the ASP.NET/ActiveReports environment.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1DataSource
    {
        /// <summary>
        /// Set the bound control.
        /// </summary>
        /// <param name="boundControl">The control to bind.</param>
        void SetBoundControl(object boundControl, string name);

        /// <summary>
        /// Gets the virtual size of the list segment that will be fetched by the data service provider.
        /// </summary>
        int GetVirtualSegmentSize();

        /// <summary>
        /// Informs the data source what the number of visible rows is in the bound control.
        /// </summary>
        /// <param name="value">The value of the count of visible rows in the control.</param>
        void SetVisibleRowCount(int value, string name);

        /// <summary>
        /// Notifies the data source when the bound control is scrolled.
        /// </summary>
        void BoundControlScrolled();
    }
}
