/*
 * Defines the bookkeeping for row-level change passes. RowColumns pairs one DataItem with a
 * duplicate-free list of fields, RowChangeSet holds at most one such entry per item, and
 * RowChangeAction runs a pass over a set of changed rows. ChangeContext.RecordRowChange feeds
 * either a running RowChangeAction or the context's pending set, which the root ChangeQueue later
 * wraps in a RowChangeAction. Changes that arrive during a RowChangeAction for rows it does not
 * cover are deferred and run as another RowChangeAction once its children finish.
 */
using System;
using System.Collections;

namespace C1.Data
{
    internal class RowColumns
    {
        internal DataItem item;
        private ArrayList columns = new ArrayList();

        internal RowColumns()
        {
        }

        internal RowColumns(DataItem item)
        {
            this.item = item;
        }

        internal int ColumnCount()
        {
            return columns.Count;
        }

        internal RowsetField GetColumn(int index)
        {
            return (RowsetField)columns[index];
        }

        internal bool ContainsColumn(RowsetField column)
        {
            return !(columns.IndexOf(column) == -1);
        }

        /// <summary>
        /// Ignores a field already listed, so fields stay in first-added order.
        /// </summary>
        internal void AddColumn(RowsetField column)
        {
            if (columns.IndexOf(column) == -1)
            {
                columns.Add(column);
            }
        }
    }

    internal class RowChangeSet
    {
        #region Fields, Properties, Constructors
        private ArrayList entries = new ArrayList();

        internal RowChangeSet()
        {
        }

        /// <summary>
        /// Copies each entry and its field list into new RowColumns objects, so later additions to
        /// either set do not affect the other. The DataItem and RowsetField references are shared.
        /// </summary>
        internal RowChangeSet(RowChangeSet source)
        {
            for (int d = 0; d < source.Count(); d++)
            {
                RowColumns entry = source.GetEntry(d);
                RowColumns copy = new RowColumns(entry.item);
                entries.Add(copy);
                for (int l = 0; l < entry.ColumnCount(); l++)
                {
                    copy.AddColumn(entry.GetColumn(l));
                }
            }
        }

        internal int Count()
        {
            return entries.Count;
        }

        internal RowColumns GetEntry(int index)
        {
            return (RowColumns)entries[index];
        }
        #endregion

        #region Ops
        /// <summary>
        /// A null column matches any entry for the item; otherwise the field must be listed for it.
        /// Only the first entry for an item is checked, which is the only one AddChange creates.
        /// </summary>
        internal bool ContainsChange(DataItem item, RowsetField column)
        {
            foreach (RowColumns entry in entries)
            {
                if (entry.item == item)
                {
                    if (column == null)
                    {
                        return true;
                    }
                    return entry.ContainsColumn(column);
                }
            }
            return false;
        }

        /// <summary>
        /// Adds the field to the item's existing entry or creates a new entry, keeping at most one
        /// entry per item.
        /// </summary>
        internal void AddChange(DataItem item, RowsetField column)
        {
            foreach (RowColumns entry in entries)
            {
                if (entry.item == item)
                {
                    entry.AddColumn(column);
                    return;
                }
            }
            RowColumns added = new RowColumns(item);
            added.AddColumn(column);
            entries.Add(added);
        }

        /// <summary>
        /// Adds every item and field pair of other into this set.
        /// </summary>
        internal void MergeFrom(RowChangeSet other)
        {
            for (int d = 0; d < other.Count(); d++)
            {
                RowColumns entry = other.GetEntry(d);
                for (int i = 0; i < entry.ColumnCount(); i++)
                {
                    AddChange(entry.item, entry.GetColumn(i));
                }
            }
        }

        internal void Clear()
        {
            entries.Clear();
        }
        #endregion
    }

    /// <summary>
    /// Root action over a snapshot of changed rows taken in the constructor.
    /// </summary>
    internal class RowChangeAction : RowAction
    {
        internal RowChangeSet rowChanges;
        internal RowChangeSet deferredChanges;
        internal ArrayList affectedItems;

        internal RowChangeAction(C1.Data.InternalImpl.RowsetSession session, RowChangeSet changes, ResizeMode phase) : base(session, null, phase)
        {
            rowChanges = new RowChangeSet(changes);
        }

        /// <summary>
        /// Makes three passes over the snapshot. First it adds a RowsetView child for each attached
        /// row. Then it chains actions from each attached row's rowset in phase ResizeMode.Option3
        /// through CreateAction. Last it calls s on every row, detached ones included. Children are
        /// added with the queued and prepared flags cleared, so Evaluate still prepares them.
        /// </summary>
        internal override void Prepare()
        {
            for (int h = 0; h < rowChanges.Count(); h++)
            {
                RowColumns entry = rowChanges.GetEntry(h);
                DataItem rowItem = entry.item;
                if (!rowItem.Detached)
                {
                    RowsetView view = new RowsetView(entry, ResizeMode.Option3);
                    AddChild(view, false, false);
                }
            }
            for (int ag = 0; ag < rowChanges.Count(); ag++)
            {
                DataItem rowItem = rowChanges.GetEntry(ag).item;
                if (!rowItem.Detached)
                {
                    ChainAction(rowItem.Rowset, rowItem, -1, ResizeMode.Option3, false, false);
                }
            }
            for (int ai = 0; ai < rowChanges.Count(); ai++)
            {
                DataItem rowItem = rowChanges.GetEntry(ai).item;
                rowItem.s();
            }
        }

        /// <summary>
        /// Builds a RowView only for items in the snapshot and remembers them in affectedItems, so
        /// RecordChange ignores later changes to those rows. Any other item gets null, which makes
        /// ChainAction add nothing.
        /// </summary>
        internal override RowAction CreateAction(RowsetBase rowset, DataItem item, int column, ResizeMode phase)
        {
            for (int h = 0; h < rowChanges.Count(); h++)
            {
                RowColumns entry = rowChanges.GetEntry(h);
                if (item == entry.item)
                {
                    if (affectedItems == null)
                    {
                        affectedItems = new ArrayList();
                    }
                    affectedItems.Add(item);
                    return new RowView(entry, phase);
                }
            }
            return null;
        }

        /// <summary>
        /// Runs the deferred changes as a new RowChangeAction in CellState.State3. RowAction.Run
        /// appends it to the current queue when a context exists.
        /// </summary>
        internal override void AfterChildren()
        {
            if (deferredChanges != null)
            {
                RowChangeAction action = new RowChangeAction(context.Session(), deferredChanges, ResizeMode.Option4);
                action.Run(false, CellState.State3);
            }
        }

        /// <summary>
        /// Drops a change already in the snapshot or one for a row this action has built a RowView
        /// for. Any other change is deferred until AfterChildren.
        /// </summary>
        internal void RecordChange(DataItem item, RowsetField column)
        {
            if (rowChanges.ContainsChange(item, column))
            {
                return;
            }
            if (affectedItems != null && affectedItems.IndexOf(item) != -1)
            {
                return;
            }
            if (deferredChanges == null)
            {
                deferredChanges = new RowChangeSet();
            }
            deferredChanges.AddChange(item, column);
        }
    }
}
