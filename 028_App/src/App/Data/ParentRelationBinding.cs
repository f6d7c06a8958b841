/*
 * Binds a source row to a row of a target entity rowset that holds the key values of a
 * DataRelation, and keeps the relation columns of the two rows in step. SaveRow and LoadRow
 * receive a row from further up the binding tree and pass the target row on to the child bindings,
 * so one call walks a whole tree of relation bindings. LoadRow also resolves the temporary target
 * row created by InitializeRow: it either keeps that row as a new row or merges it into an
 * existing row with the same values and repoints the source key there. GetParentKey supplies the
 * target's timestamp to ChildRelationBinding, which compares it with the stamps it has stored.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Runtime;
using C1.Data.SchemaObjects;

namespace C1.Data
{
    internal class ParentRelationBinding : RelationBinding
    {
        internal ParentRelationBinding(RowsetBase source, RowsetBase target, TableView view, int keyColumn, System.Data.DataRelation relation, String label)
        :
      base(source, target, view, keyColumn, relation)
        {
            this.SetLabel(label);
        }

        internal override bool AllowsDirectEdit()
        {
            return true;
        }

        /// <summary>
        /// The target's timestamp is the stamp that child bindings compare against when deciding
        /// whether their cached links are still valid.
        /// </summary>
        internal override long GetParentKey(int rowNo)
        {
            return this.Target().GetTimestamp();
        }

        internal override void SaveRow(int rowNo, TableRow row)
        {
            TableRow sourceRow = this.source.GetStorageRow(rowNo);
            SimpleEntityRowset entity = (SimpleEntityRowset)this.target;
            int index = (int)sourceRow[this.keyColumn];
            DataItem item = (DataItem)entity.GetItems()[index];
            TableRow targetRow = item.StorageRow;
            if (row != null)
            {
                // The copy direction depends on which side of the relation the target storage is
                // on. When it is the parent table, values flow from row's child columns into the
                // target row's parent columns, and the other way round otherwise.
                bool targetIsParent = (object)this.dataRelation.ParentTable == (object)this.target.GetStorage();
                for (int i = 0; i < this.dataRelation.ParentColumns.Length; i++)
                {
                    DataColumn fromColumn = targetIsParent ? this.dataRelation.ChildColumns[i] : this.dataRelation.ParentColumns[i];
                    DataColumn toColumn = targetIsParent ? this.dataRelation.ParentColumns[i] : this.dataRelation.ChildColumns[i];
                    // A non-empty value in row overwrites the target's; only when row has no value
                    // is the target's value copied back, so neither side loses a value it already
                    // has.
                    if (!DbValueHelper.IsNullOrEmptyValue(row[fromColumn]))
                    {
                        targetRow[toColumn] = row[fromColumn];
                    }
                    else if (!DbValueHelper.IsNullOrEmptyValue(targetRow[toColumn]))
                    {
                        row[fromColumn] = targetRow[toColumn];
                    }
                }
            }
            for (int j = 0; j < this.childBindings.Count; j++)
            {
                RelationBinding child = (RelationBinding)this.childBindings[j];
                child.SaveRow(rowNo, targetRow);
            }
        }

        /// <summary>
        /// Only target rows still flagged as newly added by InitializeRow are resolved here; for
        /// all other rows the call just passes the target row on to the children.
        /// </summary>
        internal override void LoadRow(int rowNo, TableRow row)
        {
            DataItem sourceItem = (DataItem)this.source.GetItems()[rowNo];
            TableRow sourceRow = sourceItem.StorageRow;
            SimpleEntityRowset entity = (SimpleEntityRowset)this.target;
            int index = (int)sourceRow[this.keyColumn];
            DataItem targetItem = (DataItem)entity.GetItems()[index];
            TableRow targetRow = targetItem.StorageRow;
            if (targetItem.TempNewlyAdded)
            {
                bool targetIsParent;
                int i;
                if (row != null)
                {
                    targetIsParent = (object)this.dataRelation.ParentTable == (object)this.target.GetStorage();
                    // Copies the relation key values from row into the temporary target row, using
                    // the same direction rule as SaveRow but without the emptiness checks.
                    for (i = 0; i < this.dataRelation.ParentColumns.Length; i++)
                    {
                        if (targetIsParent)
                        {
                            targetRow[this.dataRelation.ParentColumns[i]] = row[this.dataRelation.ChildColumns[i]];
                        }
                        else
                        {
                            targetRow[this.dataRelation.ChildColumns[i]] = row[this.dataRelation.ParentColumns[i]];
                        }
                    }
                    entity.MarkTimestamp();
                }
                // Looks for another target row holding the same values as the temporary row; a
                // match counts only when every child column of the relation is equal as well.
                int existing = -1;
                Object[] values = entity.GetRowValues(index);
                if (values != null
                    && values.Length != 0)
                {
                    existing = ((RowsetBase)entity).IndexOfValues(values);
                }
                DataItem existingItem = null;
                TableRow existingRow = null;
                if (existing != -1)
                {
                    existingItem = (DataItem)entity.GetItems()[existing];
                    existingRow = existingItem.StorageRow;
                    if (this.dataRelation != null)
                    {
                        for (int j = 0; j < this.dataRelation.ChildColumns.Length; j++)
                        {
                            DataColumn column = this.dataRelation.ChildColumns[j];
                            if (!existingRow[column].Equals(targetRow[column]))
                            {
                                existing = -1;
                            }
                        }
                    }
                }
                // With no match the temporary row is kept as a real new row, which needs add-new
                // permission from both the target and the view.
                if (existing == -1)
                {
                    if (!this.CanAddNew())
                    {
                        throw new DisabledOperationException(entity.GetExtendedTable(), OperationEnum.AddNew);
                    }
                    entity.KeepNewRow(index);
                }
                else
                {
                    bool changed = false;
                    // Values set on the temporary row during its edit are merged into the existing
                    // row; changed records whether a notification is needed afterwards.
                    if (targetRow.HasVersion(DataRowVersion.Proposed))
                    {
                        existingRow.BeginEdit();
                        for (int k = 0; k < entity.GetStorage().Columns.Count; k++)
                        {
                            if (!targetRow.IsNull(entity.GetStorage().Columns[k], DataRowVersion.Proposed))
                            {
                                existingRow[k] = targetRow[k];
                                changed = true;
                            }
                        }
                        existingRow.EndEdit();
                    }
                    try
                    {
                        Object[] savedValues = sourceRow.ItemArray;
                        // The source row is pointed at the existing row before the temporary one
                        // is removed.
                        sourceRow[this.keyColumn] = existing;
                        bool reopened = false;
                        bool failed = false;
                        // Only when no ParentRelationBinding lies below this one is the source
                        // row's pending edit ended, to apply the new key, and then begun again. If
                        // ending the edit fails, every source column is restored from the saved
                        // values.
                        if (this.FindParentBinding() == null)
                        {
                            try
                            {
                                try
                                {
                                    if (sourceRow.HasVersion(DataRowVersion.Proposed))
                                    {
                                        reopened = true;
                                        sourceItem.StorageRow.EndEdit();
                                    }
                                }
                                catch (Exception editError)
                                {
                                    failed = true;
                                    throw editError;
                                }
                            }
                            finally
                            {
                                if (reopened)
                                {
                                    sourceItem.StorageRow.BeginEdit();
                                }
                                if (failed)
                                {
                                    for (int m = 0; m < savedValues.Length; m++)
                                    {
                                        sourceRow[m] = savedValues[m];
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception error)
                    {
                        // A failure at the bottom of the tree is reported as a duplicate primary
                        // key on the source table; bindings further up let the original error
                        // through.
                        if (this.FindParentBinding() == null)
                        {
                            throw new InvalidDataOperationException(Messages.DuplicatePrimaryKeyError, this.source.GetExtendedTable(), null, sourceItem.UserRowObj);
                        }
                        throw error;
                    }
                    // Removing the temporary row shifts later target rows up by one, so their row
                    // numbers are rewritten to match their new positions.
                    entity.RemoveItemAt(index);
                    for (int n = index; n < entity.GetItems().Count; n++)
                    {
                        entity.SetRowNo(n, n);
                    }
                    // Descendant parent bindings on the same target also store keys into it, and
                    // they are decremented to follow the shift: a stored 6 becomes 5.
                    for (ParentRelationBinding parent = this.FindParentBinding(); parent != null; parent = parent.FindParentBinding())
                    {
                        if ((object)parent.target == (object)this.target)
                        {
                            sourceRow[parent.KeyColumn()] = (int)sourceRow[parent.KeyColumn()] - 1;
                        }
                    }
                    // Listeners hear about the merge only when at least one value was actually
                    // copied.
                    if (changed)
                    {
                        entity.NotifyChange(ListChangedType.ItemChanged, existing, ChangeOrigin.Direct, this.source, (DataItem)this.source.GetItems()[rowNo], null, this);
                    }
                }
                // Runs on the temporary item whether it was kept or merged away.
                targetItem.ProcessProxyRows();
            }
            // The children always receive targetRow, the temporary row read at the start of the
            // call.
            for (int p = 0; p < this.childBindings.Count; p++)
            {
                RelationBinding child = (RelationBinding)this.childBindings[p];
                child.LoadRow(rowNo, targetRow);
            }
        }

        /// <summary>
        /// Deleting through this binding is allowed only at the bottom of the tree, where no
        /// ParentRelationBinding lies below it; the base refuses all deletes.
        /// </summary>
        internal override bool IsValidFor(DataAction action)
        {
            if (action as DeleteOperation != null)
            {
                return this.FindParentBinding() == null;
            }
            return base.IsValidFor(action);
        }

        /// <summary>
        /// Changes and deletes are reported against the diagram rowset of the complex source. A
        /// change that came from the diagram keeps its own old item when this binding is the
        /// listener, or when the old state is a related field whose target field reads this
        /// binding's target. Otherwise the first source row that refers to the changed target row
        /// is used, and its index is taken as a position in the diagram's items, so the two must
        /// line up. Null means no source row refers to the changed row.
        /// </summary>
        internal override PendingChange CreateChangeArgs(PendingChange change)
        {
            if (change.Item == null
                || ((change.ChangeType != ListChangedType.ItemChanged
                && change.ChangeType != ListChangedType.ItemDeleted)
                || this.FindParentBinding() != null))
            {
                return base.CreateChangeArgs(change);
            }
            ComplexEntityRowset complex = (ComplexEntityRowset)this.source;
            ComplexDiagramEntityRowset diagram = complex.ComplexDiagramEntity;
            RelatedField related = change.OldState == null ? null : change.OldState as RelatedField;
            RelatedField nested = related == null ? null : related.FieldAccessor() as RelatedField;
            if ((object)diagram == change.OldRowset && change.OldItem != null)
            {
                if (change.Listener == this || nested != null && nested.Rowset() == this.target)
                {
                    return new PendingChange(diagram, change.OldItem, ChangeOrigin.Direct, change.ChangeType, change.OldRowset, change.OldItem, change.OldState, change.Listener);
                }
            }
            int index = this.FindFirstRow(change.Item.RowNo);
            if (index == -1)
            {
                return null;
            }
            return new PendingChange(diagram, (DataItem)diagram.GetItems()[index], ChangeOrigin.Direct, change.ChangeType, change.OldRowset, change.OldItem, change.OldState, change.Listener);
        }

        /// <summary>
        /// Copies rowset's data into the target row that this source row points to, through the
        /// target entity's CopyRow.
        /// </summary>
        internal void RefreshRow(RowsetBase rowset, int rowNo, bool deep, bool notify)
        {
            SimpleEntityRowset entity = (SimpleEntityRowset)this.target;
            TableRow row = this.source.GetStorageRow(rowNo);
            int index = (int)row[this.keyColumn];
            entity.CopyRow(rowset, index, deep, notify);
        }
    }
}
