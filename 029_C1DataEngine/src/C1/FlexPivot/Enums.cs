using System.ComponentModel;

namespace C1.FlexPivot
{
    /// <summary>
    /// How much of the totals a pivot view shows.
    /// </summary>
    public enum ShowTotals
    {
        /// <summary>
        /// Do not show totals and subtotals.
        /// </summary>
        None,
        /// <summary>
        /// Show the grand totals for the columns and rows.
        /// </summary>
        GrandTotals,
        /// <summary>
        /// Show the subtotals for the columns and rows.
        /// </summary>
        Subtotals
    }

    /// <summary>
    /// Hidden from IntelliSense but still public for handler signatures.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public delegate void WorkspaceEventHandler(object sender, WorkspaceEventArgs e);
}
