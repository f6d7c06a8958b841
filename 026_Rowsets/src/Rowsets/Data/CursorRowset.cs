/*
 * Queues change notices for rows of derived views and delivers them later. Each entry pairs a view
 * with a row ordinal, and Notify passes the change type and that ordinal back to the view.
 */
using System;
using System.Collections;
namespace C1.Data
{
    internal class ProxyEntry
    {
        private DerivedView mCR;
        private DataItem mDataItem;
        private Int32 mItemOrdinal;
        internal void Notify(System.ComponentModel.ListChangedType action) { mCR.NotifyItemChanged(action, mItemOrdinal); }
        internal DerivedView GetRowset() { return mCR; }
        internal Int32 GetRowNo() { return mItemOrdinal; }

        internal ProxyEntry(DerivedView cr, DataItem dataItem, Int32 itemOrdinal)
		{
			mCR = cr;
            mDataItem = dataItem;
			mItemOrdinal = itemOrdinal;
		}
    }

	internal class ProxyRowList : System.Collections.ArrayList
	{
        internal void Enqueue(DerivedView cr, DataItem dataItem, Int32 itemOrdinal)
        {
            Add(new ProxyEntry(cr, dataItem, itemOrdinal));
        }

        /// <summary>
        /// Removes only the first entry for the view.
        /// </summary>
        internal void RemoveForRowset(DerivedView cr)
        {
            for (int i = 0; i < this.Count; i++)
            {
                ProxyEntry ci = (ProxyEntry)this[i];
                if (ci.GetRowset() == cr)
                {
                    this.RemoveAt(i);
                    return;
                }
            }
        }

        internal void NotifyAll(System.ComponentModel.ListChangedType action)
        {

            // Works on a snapshot so that notified views may change the list. Entries removed
            // meanwhile are skipped, matched by reference since ProxyEntry does not override
            // Equals.
            object[] infos = this.ToArray();
            foreach (ProxyEntry info in infos)
            {
                if (this.Contains(info))
                    info.Notify(action);
            }
        }
	}

}
