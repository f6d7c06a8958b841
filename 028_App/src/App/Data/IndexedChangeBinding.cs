/*
 * Binding that lets edits go straight through and reports a change on a target row as a change on
 * the source row that refers to it.
 */
using System.ComponentModel;
using System.Runtime;
using C1.Data.SchemaObjects;

namespace C1.Data
{
    internal class IndexedChangeBinding : IndexedRowBinding
    {
        internal IndexedChangeBinding(RowsetBase source, RowsetBase target, TableView view, int keyColumn)
        :
      base(source, target, view, keyColumn)
        {
            this.SetLabel(Messages.SimpleRefName + source.GetTableName());
        }

        internal override bool AllowsDirectEdit()
        {
            return true;
        }

        /// <summary>
        /// For a changed or deleted item, a change that came from the source rowset itself keeps
        /// its own old item. Otherwise the first attached source row whose key column holds the
        /// changed row's number is reported, and null is returned when no source row refers to it.
        /// Every other change falls back to the base, which reports an ItemChanged with no item on
        /// the source.
        /// </summary>
        internal override PendingChange CreateChangeArgs(PendingChange change)
        {
            if (change.Item != null)
            {
                if (change.ChangeType == ListChangedType.ItemChanged || change.ChangeType == ListChangedType.ItemDeleted)
                {
                    if (this.source == change.OldRowset && change.OldItem != null)
                    {
                        return new PendingChange(this.source, change.OldItem, ChangeOrigin.Direct, change.ChangeType, change.OldRowset, change.OldItem, change.OldState, change.Listener);
                    }
                    int index = this.FindFirstRow(change.Item.RowNo);
                    if (index == -1)
                    {
                        return null;
                    }
                    return new PendingChange(this.source, (DataItem)this.source.GetItems()[index], ChangeOrigin.Direct, change.ChangeType, change.OldRowset, change.OldItem, change.OldState, change.Listener);
                }
            }
            return base.CreateChangeArgs(change);
        }
    }
}
