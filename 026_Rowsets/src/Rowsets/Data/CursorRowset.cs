using System;
using System.Collections;
namespace C1.Data
{
    /// <summary>
    /// One deferred list-change notification for a row ordinal of a row collection.
    /// </summary>
    internal class PendingRowChange
    {
        private IRowCollection mCR;
        private DataItem mDataItem;
        private Int32 mItemOrdinal;
        internal void Notify(System.ComponentModel.ListChangedType action) { mCR.NotifyItemAt(action, mItemOrdinal); }
        internal IRowCollection GetRowset() { return mCR; }
        internal Int32 GetRowNo() { return mItemOrdinal; }

        internal PendingRowChange(IRowCollection cr, DataItem dataItem, Int32 itemOrdinal)
		{
			mCR = cr;
            mDataItem = dataItem;
			mItemOrdinal = itemOrdinal;
		}
    }

	/// <summary>
	/// Queue of row-change notifications sent later in one batch.
	/// </summary>
	internal class PendingRowChangeList : System.Collections.ArrayList
	{
        internal void Enqueue(IRowCollection cr, DataItem dataItem, Int32 itemOrdinal)
        {
            Add(new PendingRowChange(cr, dataItem, itemOrdinal));
        }

        /// <summary>
        /// Removes only the first queued change for the collection, not all of them.
        /// </summary>
        internal void RemoveForRowset(IRowCollection cr)
        {
            for (int i = 0; i < this.Count; i++)
            {
                PendingRowChange ci = (PendingRowChange)this[i];
                if (ci.GetRowset() == cr)
                {
                    this.RemoveAt(i);
                    return;
                }
            }
        }

        internal void NotifyAll(System.ComponentModel.ListChangedType action)
        {

            // Iterates a snapshot because a notify handler may remove entries; an entry removed
            // meanwhile is skipped.
            object[] infos = this.ToArray();
            foreach (PendingRowChange info in infos)
            {
                if (this.Contains(info))
                    info.Notify(action);
            }
        }
	}

}
