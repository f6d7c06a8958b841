/*
 * Record of one list change waiting to be raised: the rowset, an optional item, a SortOrder state,
 * the ListChangedType, and the related rowset, item, column and relation. ChangeQueue.MergeChange
 * matches and rewrites these fields in place, so a queued instance may later be widened to a null
 * item or a Reset.
 */
using System.ComponentModel;

namespace C1.Data
{
    internal class PendingChange
    {
        #region Fields, Properties, Constructors
        internal RowsetBase rowset;
        internal DataItem item;
        /// <summary>
        /// NotifyChanges sets this to SortOrder.Option1 once the change has been propagated to
        /// parent rowsets and links.
        /// </summary>
        internal SortOrder state;
        internal ListChangedType changeType;
        internal RowsetBase relatedRowset;
        internal DataItem relatedItem;
        internal RowsetField column;
        internal RowLink relation;

        internal PendingChange(RowsetBase rowset, DataItem item, SortOrder state, ListChangedType changeType, RowsetBase relatedRowset, DataItem relatedItem, RowsetField column, RowLink relation)
        {
            this.rowset = rowset;
            this.item = item;
            this.state = state;
            this.changeType = changeType;
            this.relatedRowset = relatedRowset;
            this.relatedItem = relatedItem;
            this.column = column;
            this.relation = relation;
        }
        #endregion
    }
}
