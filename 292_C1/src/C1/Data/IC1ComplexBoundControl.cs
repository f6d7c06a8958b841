using System.ComponentModel;

namespace C1.Data
{
    /// <summary>
    /// The IC1ComplexBoundControl specifies the methods that must be implemented by "Complex-Bound" controls
    /// that can be bound to an IC1DataSource.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1ComplexBoundControl
    {
        /// <summary>
        /// Return the index of the first visible row.
        /// </summary>
        int GetFirstVisibleRow();

        /// <summary>
        /// Return the number of visible rows.
        /// </summary>
        int GetVisibleRowCount();

        /// <summary>
        /// Scroll the control so that the specified row is the first displayed row.
        /// </summary>
        void ScrollToRow(int firstVisibleRow, int rowCount);
    }
}
