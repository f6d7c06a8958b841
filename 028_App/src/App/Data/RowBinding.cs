/*
 * Base of every link from a row of a source rowset to a row of a target rowset. The constructor
 * registers each binding in its source's child links. The target's child links are therefore the
 * bindings that lead onward from the target, and ResetState, NotifyRowChanged and HasRowMatch
 * cascade through them. Subclasses define how a row number maps to a target row (GetRowIndex) and
 * back (CollectRows); GetRowAt, FindFirstRow and FindRelatedRow build on those. IsReadOnly,
 * CanAddNew and CanDelete combine the target's settings with those of the optional view.
 */
using System;
using System.Collections;
using C1.Data.SchemaObjects;

namespace C1.Data
{
    internal abstract class RowBinding
    {
        protected RowsetBase source;
        protected RowsetBase target;
        private TableView view;
        private String label = "";

        internal RowBinding(RowsetBase source, RowsetBase target, TableView view)
        {
            this.source = source;
            this.target = target;
            // Registration happens here, so every binding that is created can be reached from its
            // source.
            this.source.GetChildLinks().Add(this);
            this.view = view;
        }

        /// <summary>
        /// Returns the first collected source row, or -1 when no source row refers to rowNo.
        /// </summary>
        internal virtual int FindFirstRow(int rowNo)
        {
            ArrayList rows = new ArrayList();
            this.CollectRows(rows, rowNo);
            if (rows.Count == 0)
            {
                return -1;
            }
            return (int)rows[0];
        }

        internal virtual void ResetState()
        {
            foreach (RowBinding binding in this.target.GetChildLinks())
            {
                binding.ResetState();
            }
        }

        internal virtual void NotifyRowChanged(int rowNo)
        {
            foreach (RowBinding binding in this.target.GetChildLinks())
            {
                binding.NotifyRowChanged(rowNo);
            }
        }

        internal virtual bool HasRowMatch(DataItem item)
        {
            bool found = false;
            // Every link is visited, without stopping at the first true, so all of them receive
            // the call.
            foreach (RowBinding binding in this.target.GetChildLinks())
            {
                if (binding.HasRowMatch(item))
                {
                    found = true;
                }
            }
            return found;
        }

        internal bool HasAnyRow()
        {
            // Passing null asks every binding to process all of its rows instead of one item.
            return this.HasRowMatch(null);
        }

        internal virtual bool MatchesRow(DataItem item, RowBinding binding, int rowNo)
        {
            DataItem related = this.GetRowByNo(item);
            return related != null && related.IsRelatedTo(binding, rowNo);
        }

        /// <summary>
        /// Deletes are refused by default; all other actions are allowed.
        /// </summary>
        internal virtual bool IsValidFor(DataAction action)
        {
            if (action as DeleteOperation != null)
            {
                return false;
            }
            return true;
        }

        internal virtual PendingChange CreateChangeArgs(PendingChange change)
        {
            // The default change is an ItemChanged on the source with no item, rowset, field or
            // listener.
            return new PendingChange(this.source, (DataItem)null, ChangeOrigin.Direct, System.ComponentModel.ListChangedType.ItemChanged, (RowsetBase)null, (DataItem)null, (EntityItem)null, (RowBinding)null);
        }

        internal virtual bool AllowsDirectEdit()
        {
            return false;
        }

        internal abstract int GetRowIndex(int rowNo);

        internal abstract void CollectRows(ArrayList rows, int rowNo);

        internal TableView View()
        {
            return this.view;
        }

        internal DataItem GetRowAt(int rowNo)
        {
            int index = this.GetRowIndex(rowNo);
            // Any index outside the target items, including -1 for no link, gives null.
            if (index < 0 || index >= this.target.GetItems().Count)
            {
                return null;
            }
            return (DataItem)this.target.GetItems()[index];
        }

        internal DataItem GetRowByNo(DataItem item)
        {
            return this.GetRowAt(item.RowNo);
        }

        internal DataItem FindRelatedRow(DataItem item, RowBinding binding)
        {
            DataItem related = this.GetRowByNo(item);
            if (related == null)
            {
                return null;
            }
            // When the requested binding is this same link, the directly related row is the
            // answer; otherwise the search continues from that row.
            if (this.IsSameBinding(binding))
            {
                return related;
            }
            return related.FindRelatedRow(binding);
        }

        /// <summary>
        /// Bindings count as the same when both table names match and the view is the same object.
        /// </summary>
        internal bool IsSameBinding(RowBinding binding)
        {
            return this.source.GetTableName() == binding.source.GetTableName()
                && this.target.GetTableName() == binding.target.GetTableName()
                && (object)this.view == binding.view;
        }

        internal abstract void InitializeRow(TableRow row);

        internal RowsetBase Source()
        {
            return this.source;
        }

        internal RowsetBase Target()
        {
            return this.target;
        }

        internal String Label()
        {
            return this.label;
        }

        internal void SetLabel(String label)
        {
            this.label = label;
        }

        internal bool IsReadOnly()
        {
            if (this.target.IsReadOnly())
            {
                return true;
            }
            if (this.view != null && this.view.EffectiveReadOnly)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adding needs the target and the view to allow it, and the binding must not be read-only.
        /// </summary>
        internal bool CanAddNew()
        {
            if (!this.target.AllowAddNew2())
            {
                return false;
            }
            if (this.view != null && !this.view.EffectiveAllowAddNew)
            {
                return false;
            }
            return !this.IsReadOnly();
        }

        internal bool CanDelete()
        {
            if (!this.target.AllowDelete2())
            {
                return false;
            }
            if (this.view != null && !this.view.EffectiveAllowDelete)
            {
                return false;
            }
            return !this.IsReadOnly();
        }
    }
}
