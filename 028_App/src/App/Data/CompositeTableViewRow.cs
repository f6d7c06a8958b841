/*
 * Row type adding nothing to DataItem; its constructor passes all three row arguments unchanged to
 * the base.
 */
using System.ComponentModel;

namespace C1.Data
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CompositeTableViewRow : DataItem
    {
        /// <summary>
        /// Internal, so only code in this assembly can create these rows.
        /// </summary>
        internal CompositeTableViewRow(RowsetBase rowset, TableRow tableRow, C1DataRow dataRow) : base(rowset, tableRow, dataRow)
        {
        }
    }
}
