/*
 * Removes items whose storage rows are no longer attached from a rowset and repairs the links that
 * point at them. RowsetLinkRefresh.Perform first has a ChildCascadeCacheInfo per indexed link
 * record which child rows refer to each parent ordinal, then has it delete or renumber those
 * children. After that it renumbers the surviving items and drops the dead ones, and each cache
 * then purges its child rowset if it deleted rows. Child rows store their parent's ordinal in the
 * link's key column, so removing parents shifts those values.
 */
using System;
using System.Collections;
using System.Data;

namespace C1.Data
{
    /// <summary>
    /// Removes the rows of a rowset whose storage rows are no longer live and renumbers the remaining rows.
    /// </summary>
    internal class RowsetLinkRefresh
    {
        private RowsetBase mRowset1;
        private RowsetBase mRowset2;
        private bool mAllRows;

        internal RowsetLinkRefresh(RowsetBase rowset1, RowsetBase rowset2, bool allRows)
		{
            mRowset1 = rowset1;
            mRowset2 = rowset2;
            mAllRows = allRows;
        }

        internal void Perform()
        {
            // One unattached row is enough to go on; with none, the rowset is left untouched.
            bool hasDeadRows = false;
            for (int i = 0; i < mRowset1.GetItems().Count; i++)
            {
                DataItem dataItem1 = (DataItem)mRowset1.GetItems()[i];
                TableRow storageRow1 = dataItem1.StorageRow;
                if (!storageRow1.IsAttached())
                {
                    hasDeadRows = true;
                    break;
                }
            }

            if (!hasDeadRows)
                return;

            ArrayList dBITableRefRows = new ArrayList();

            // Link repair runs only in the full pass; the recursive purge from CascadeRemove
            // passes false and only compacts its own rowset.
            if (mAllRows)
            {
                for (int i = 0; i < mRowset1.GetLinks().Count; i++)
                {
                    IndexedRowBinding dbiRef = mRowset1.GetLinks()[i] as IndexedRowBinding;
                    if (dbiRef != null) {
                        ChildCascadeCacheInfo dBIRowRefUpdInfo = new ChildCascadeCacheInfo(dbiRef, mRowset2);
                        dBITableRefRows.Add(dBIRowRefUpdInfo);

                        ArrayList destRowOrdinal = new ArrayList();
                        int iMinOrdinal = -1;
                        bool outOfOrder = false;
                        for (int j = 0; j < mRowset1.GetItems().Count; j++)
                        {
                            DataItem dataItem1 = (DataItem)mRowset1.GetItems()[j];
                            TableRow storageRow1 = dataItem1.StorageRow;
                            if (!storageRow1.IsAttached())
                            {
                                // Removed parents are identified by their original row numbers,
                                // which must reach DeleteRows in ascending order. They are sorted
                                // only when the scan saw a number not greater than the one before
                                // it.
                                int destOrdinal = storageRow1.OriginalRowNo();
                                if (destOrdinal > iMinOrdinal)
                                {
                                    iMinOrdinal = destOrdinal;
                                }
                                else
                                {
                                    outOfOrder = true;
                                }
                                destRowOrdinal.Add(destOrdinal);
                            }
                        }
                        if (outOfOrder)
                        {
                            destRowOrdinal.Sort();
                        }
                        dBIRowRefUpdInfo.DeleteRows(destRowOrdinal);

                    }
                }
            }

            // Surviving items get consecutive row numbers; e.g. with items 1 and 3 of five
            // unattached, items 0, 2 and 4 get 0, 1 and 2.
            int destRowCursor = 0;
            for (int j = 0; j < mRowset1.GetItems().Count; j++)
            {
                DataItem dataItem1 = (DataItem)mRowset1.GetItems()[j];
                TableRow storageRow1 = dataItem1.StorageRow;
                if (storageRow1.IsAttached())
                {
                    mRowset1.SetRowNo(j, destRowCursor);
                    destRowCursor++;
                }
            }

            // Walks from the end so that removing an item does not shift the indexes still to be
            // visited; ComplexDiagramEntityRowset's OnRowAdded deletes the item from both of its
            // lists.
            for (int j = mRowset1.GetItems().Count - 1; j >= 0; j--)
            {
                DataItem dataItem1 = (DataItem)mRowset1.GetItems()[j];
                TableRow storageRow1 = dataItem1.StorageRow;
                if (!storageRow1.IsAttached())
                {
                    mRowset1.OnRowAdded(j);
                }
            }

            // Cascading runs last, after this rowset has been compacted.
            if (mAllRows)
            {
                for (int i = 0; i < dBITableRefRows.Count; i++)
                {
                    ChildCascadeCacheInfo uitem = (ChildCascadeCacheInfo)dBITableRefRows[i];
                    uitem.CascadeRemove();
                }
            }

        }
    }


    /// <summary>
    /// Deletes or relinks the child rows of a link when rows of the parent rowset are removed.
    /// </summary>
    internal class ChildCascadeCacheInfo
    {
        private IndexedRowBinding dBIRef;
        private RowsetBase mTableViewRowset;
        private ArrayList crRows;
        private bool rowsDeleted;


        /// <summary>
        /// Groups child rows by the parent ordinal held in the link's key column. crRows has one
        /// slot per parent, either null or a list of child ordinals; e.g. children 0 and 3 with key
        /// 2 make crRows[2] = [0, 3]. Keys outside the parent range, such as -1, are left out.
        /// </summary>
        internal ChildCascadeCacheInfo(IndexedRowBinding dBIRef, RowsetBase tableViewRowset)
		{
            this.dBIRef = dBIRef;
            mTableViewRowset = tableViewRowset;
            RowsetBase parentRowset = dBIRef.Target();
            RowsetBase childRowset = dBIRef.Source();
            int parentCount = parentRowset.GetItems().Count;
            int childCount = childRowset.GetItems().Count;
            crRows = new ArrayList();

            for (int j = 0; j < parentCount; j++)
            {
                crRows.Add(null);
            }

            for (int j = 0; j < childCount; j++)
            {
                int parentOrdinal = (int)childRowset.GetStorageRow(j)[dBIRef.KeyColumn()];
                if (parentOrdinal >= 0 && parentOrdinal < parentCount)
                {
                    ArrayList childRows;
                    if (crRows[parentOrdinal] == null)
                    {
                        childRows = new ArrayList();
                        crRows[parentOrdinal] = childRows;
                    }
                    else
                    {
                        childRows = (ArrayList)crRows[parentOrdinal];
                    }
                    childRows.Add(j);
                }
            }
        }

        /// <summary>
        /// Expects ascending parent ordinals. Parents below the first removed one are untouched, so
        /// the walk starts there; removedIndex is the list position of the last removed ordinal
        /// reached, so removedIndex + 1 removed parents lie at or below i.
        /// </summary>
        internal void DeleteRows(ArrayList destRowOrdinals)
        {
            int count = crRows.Count;
            if (destRowOrdinals.Count == 0 || count == 0)
                return;

            int firstOrdinal = (int)destRowOrdinals[0];
            int removedIndex = 0;
            int currentRemoved = firstOrdinal;
            ArrayList parentLinks = null;
            bool hasTracker = dBIRef.Source().StorageRowset.GetSegments() != null;

            for (int i = firstOrdinal; i < count; i++)
            {
                if (i != firstOrdinal && removedIndex < destRowOrdinals.Count - 1)
                {
                    int nextRemoved = (int)destRowOrdinals[removedIndex + 1];
                    if (i == nextRemoved)
                    {
                        removedIndex++;
                        currentRemoved = nextRemoved;
                    }
                }
                bool isRemoved = i == currentRemoved;
                ArrayList childRows = crRows[i] as ArrayList;
                if (childRows == null)
                    continue;

                for (int j = 0; j < childRows.Count; j++)
                {
                    int childOrdinal = (int)childRows[j];
                    TableRow destRow = dBIRef.Source().GetStorageRow(childOrdinal);
                    bool deleteRow = false;
                    // Children of a removed parent are deleted only when the child rowset is a
                    // SimpleDiagramEntityRowset or the link is a ParentRelationBinding; otherwise
                    // they are given -1 below.
                    if (isRemoved)
                    {
                        if (dBIRef.Source() is SimpleDiagramEntityRowset)
                            deleteRow = true;
                        else if (dBIRef is ParentRelationBinding)
                            deleteRow = true;
                    }

                    if (deleteRow)
                    {
                        DataSet dataSet = destRow.Table.DataSet;
                        bool enforceConstraints = dataSet.EnforceConstraints;
                        bool constraintsSuspended = false;
                        try
                        {
                            // When segments are tracked, the child's keys on directly editable
                            // indexed links are rewritten from parent ordinals to the parents'
                            // current storage row numbers and accepted before the delete, with
                            // constraint checking off meanwhile. The link list is gathered once
                            // per call.
                            if (hasTracker)
                            {
                                if (parentLinks == null)
                                {
                                    parentLinks = new ArrayList();
                                    foreach (RowBinding link in dBIRef.Source().GetLinks())
                                    {
                                        if (link is IndexedRowBinding && link.AllowsDirectEdit())
                                            parentLinks.Add(link);
                                    }
                                }
                                if (parentLinks.Count > 0)
                                {
                                    constraintsSuspended = true;
                                    dataSet.EnforceConstraints = false;
                                    foreach (IndexedRowBinding parentLink in parentLinks)
                                    {
                                        int parentOrdinal = (int)destRow[parentLink.KeyColumn()];
                                        if (parentOrdinal >= 0 && parentOrdinal < parentLink.Target().GetItems().Count)
                                        {
                                            int key = ((DataItem)parentLink.Target().GetItems()[parentOrdinal]).StorageRow.CurrentRowNo();
                                            destRow[parentLink.KeyColumn()] = key;
                                        }
                                    }
                                    destRow.AcceptChanges();
                                }
                            }
                            // The delete runs inside a frame of the source rowset in the current
                            // update scope, and the frame is popped even if Delete throws.
                            UpdateSession context = dBIRef.Source().GetSession().GetCurrentScope();
                            if (context != null)
                                context.PushFrame(dBIRef.Source());
                            try
                            {
                                destRow.Delete();
                            }
                            finally
                            {
                                if (context != null)
                                    context.PopFrame();
                            }
                            rowsDeleted = true;
                        }
                        finally
                        {
                            // EnforceConstraints is restored only when it was turned off here, so
                            // a setting made elsewhere is left as found.
                            if (constraintsSuspended)
                                dataSet.EnforceConstraints = enforceConstraints;
                        }
                    }
                    else
                    {
                        // Ending a pending edit first writes the key into the current version; the
                        // edit is reopened afterward so the row stays in edit mode.
                        bool hasProposed = destRow.HasVersion(DataRowVersion.Proposed);
                        if (hasProposed)
                            destRow.EndEdit();
                        // Children of a removed parent get -1; others shift down by the number of
                        // removed parents up to i. E.g. with removed [2, 5], a child of parent 4
                        // gets 3 and a child of parent 7 gets 5.
                        destRow[dBIRef.KeyColumn()] = isRemoved ? -1 : (int)destRow[dBIRef.KeyColumn()] - removedIndex - 1;
                        if (hasProposed)
                            destRow.BeginEdit();
                    }
                }
            }
        }

        /// <summary>
        /// Single-ordinal form of DeleteRows.
        /// </summary>
        internal void SetRelationIndexToRemoveFrom(int rowOrdinal)
        {
            ArrayList rowOrdinals = new ArrayList();
            rowOrdinals.Add(rowOrdinal);
            DeleteRows(rowOrdinals);
        }

        internal void CascadeRemove()
        {
            // Only a cache that deleted child rows purges its child rowset, with allRows false so
            // the cascade stops one level down.
            if (rowsDeleted)
            {
                RowsetLinkRefresh purger = new RowsetLinkRefresh(dBIRef.Source(), mTableViewRowset, false);
                purger.Perform();
            }
        }
    }

}
