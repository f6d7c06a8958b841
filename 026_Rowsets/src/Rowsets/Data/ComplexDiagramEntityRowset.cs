using System;
using System.Data;
using System.Collections;
using C1.Data.SchemaObjects;

namespace C1.Data
{
    /// <summary>
    /// Editable rowset for a composite table view; each item pairs a storage row with an item of
    /// the inner complex entity rowset at the same ordinal.
    /// </summary>
    internal class ComplexDiagramEntityRowset : RowsetBase
    {
        private NamedLink simpleEntityRef;

        internal ComplexDiagramEntityRowset(string name, TableView tableViewDef)
            : base(name, tableViewDef)
        {
            // The inner complex entity rowset is created here and reached only through
            // simpleEntityRef, whose target ComplexEntity casts back.
            ComplexEntityRowset entityRowset = new ComplexEntityRowset(this, "_complex_entity_def_" + name, (CompositeTable)tableViewDef.Table);
            simpleEntityRef = new NamedLink(this, entityRowset, tableViewDef);
            // Registers the link on the inner rowset so it can find this view through it.
            entityRowset.InternalAddEntityRef(simpleEntityRef);
        }

        internal RowsetField CreateField(TableViewField fieldDef)
        {
            // A plain field gets its own storage column, registered under the field name and type.
            RowsetField newFieldRef = new ColumnField(fieldDef, RegisterColumn(fieldDef.Name, fieldDef.Type));
            this.GetFieldList().Add(newFieldRef);
            return newFieldRef;
        }

        internal RelationField CreateDerivedField(TableViewField fieldDef, RowsetField baseFieldRef)
        {
            // A derived field reads its value through the link from the inner rowset field at
            // baseFieldRef's ordinal, not from a column of this rowset.
            RelationField newRef = new RelationField(fieldDef, simpleEntityRef, baseFieldRef.Ordinal);
            this.GetFieldList().Add(newRef);
            return newRef;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        override public RowsetBase StorageRowset
        {
            get
            {
                return this;
            }
        }


        /// <summary>
        /// Order matters: the inner rowset is initialized first, then this rowset creates
        /// StorageTableRef, and only then can the inner rowset be pointed at that table.
        /// </summary>
        override internal void InitializeRowset(C1.Data.InternalImpl.RowsetSession session, System.Data.DataSet storageDataSet)
        {
            ComplexEntity.InitializeRowset(session, storageDataSet);
            base.InitializeRowset(session, storageDataSet);
            ComplexEntity.SetStorageTable(StorageTableRef);
            ArrayList cols = new ArrayList();
            // The key is built from the root entity's key column up through each parent relation;
            // with no relations no primary key is set.
            ParentRelationLink next = ComplexEntity.RootSimpleEntity;
            while (next != null)
            {
                cols.Add(StorageTableRef.Columns[next.KeyColumn]);
                next = next.FindParentRelation();
            }
            if (cols.Count > 0)
            {
                StorageTableRef.PrimaryKey = (DataColumn[])cols.ToArray(typeof(DataColumn));
            }
        }

        override internal DataItem WrapStorageRow(StorageDataRow storageRow)
        {
            // A detached storage row is added to the storage table first, so wrapping never leaves
            // an item over a row outside the table.
            if (storageRow.RowState == System.Data.DataRowState.Detached)
                this.StorageTableRef.Rows.Add(storageRow);
            C1DataRow userRow = Schema.CreateRow();
            CompositeTableViewRow item = new CompositeTableViewRow(this, storageRow, userRow);
            userRow.InternalRowObj = item;
            this.GetItems().Add(item);
            // Items are appended to both rowsets together, keeping item ordinals equal in both.
            ComplexEntity.AddItem(storageRow);
            return item;
        }

        override internal void OnRowChanged(int itemOrdinal)
        {
            ComplexEntity.OnRowChanged(itemOrdinal);
        }

        override internal void ApplyDefaults(int itemOrdinal)
        {
            // The inner rowset applies its defaults first, so the base defaults are applied last.
            ComplexEntity.ApplyDefaults(itemOrdinal);
            base.ApplyDefaults(itemOrdinal);
        }

        override internal void RemoveRowAt(int itemOrdinal)
        {
            ComplexEntity.DeleteAt(itemOrdinal);
            OnRowEditing((DataItem)GetItems()[itemOrdinal]);
        }

        override internal void DeleteRowAt(RowsetBase to, int rowOrdinal, bool userOnly, bool includeNewRows)
        {
            ComplexEntity.DeleteRowAt(to, rowOrdinal, userOnly, includeNewRows);
        }

        /// <summary>
        /// Drops the item at the same ordinal from both rowsets so their ordinals stay aligned.
        /// </summary>
        override internal void SetPosition(int itemOrdinal)
        {
            GetItems().Delete(itemOrdinal);
            ComplexEntity.DropItemAt(itemOrdinal);
        }

        override internal int IndexOfRowset(RowsetBase entity, int rowOrdinal)
        {
            if (entity == this)
                return rowOrdinal;
            return ComplexEntity.IndexOfRowset(entity, rowOrdinal);
        }

        override internal void ClearRows()
        {
            base.ClearRows();
            ComplexEntity.ResetRows();
        }

        override internal void Reset()
        {
            // Runs once: a non-null Columns means the key fields are already resolved.
            if (Columns != null)
                return;

            simpleEntityRef.TargetTable.Reset();

            RowsetField[] refs = simpleEntityRef.TargetTable.GetColumns();

            if (refs == null)
                return;

            RelationField[] dest = Fields.CheckCreateUpdateReferences(refs, null);

            // Each key field of the inner rowset must map to a field of this view; any unmapped
            // key field throws, and only an empty key set is allowed to map to nothing.
            if (dest == null || dest.Length != refs.Length)
            {
                if (refs.Length != 0)
                    throw new SchemaException(ResourceStrings.PrimaryKeyFieldsMissingMessage + SchemaObject.Name, SchemaObject.Name, typeof(TableView));
                return;
            }

            for (int i = 0; i < dest.Length; i++)
            {
                if (dest[i] == null)
                {
                    throw new SchemaException(ResourceStrings.PrimaryKeyFieldsMissingMessage + SchemaObject.Name, SchemaObject.Name, typeof(TableView));
                }
            }

            Columns = dest;
        }

        override internal int FindRowIndex(object[] keyValues)
        {
            return simpleEntityRef.TargetTable.FindRowIndex(keyValues);
        }

        override internal void VisitChanges(RowAction action)
        {
            RowItemAction itemAction = action as RowItemAction;
            ColumnAction columnAction = action as ColumnAction;
            DataItem item = itemAction == null ? null : itemAction.Item;
            // -1 means a whole-row change rather than a change of one column.
            int columnIndex = columnAction == null ? -1 : columnAction.ColumnIndex;
            RowsetField field = columnIndex == -1 ? null : Fields.GetField(columnIndex);
            // Item ordinals are shared, so the inner item is found by the view item's RowNo.
            DataItem complexItem = item == null ? null : (DataItem)ComplexEntity.GetItems()[item.RowNo];
            RowsetField innerField = null;
            int innerOrdinal = -1;
            if (field != null)
            {
                RelationField relationField = field as RelationField;
                if (relationField != null)
                {
                    innerField = relationField.InnerField;
                    innerOrdinal = innerField.Ordinal;
                }
            }
            // Notifications nest: Before runs outward-in (view, inner rowset, related rows),
            // Process runs on the view, and After runs in the reverse order.
            action.ChainAction(this, item, columnIndex, ResizeMode.Before, true, false);
            // The inner rowset is notified only for whole-row changes or for columns taken from it
            // through a relation; plain columns of the view stay local.
            if (innerOrdinal != -1 || columnIndex == -1)
            {
                action.ChainAction(ComplexEntity, complexItem, innerOrdinal, ResizeMode.Before, true, false);
            }
            VisitRelatedRows(action, item, ResizeMode.Before);
            action.ChainAction(this, item, columnIndex, ResizeMode.Process, true, false);
            VisitRelatedRows(action, item, ResizeMode.After);
            if (innerOrdinal != -1 || columnIndex == -1)
            {
                action.ChainAction(ComplexEntity, complexItem, innerOrdinal, ResizeMode.After, true, false);
            }
            action.ChainAction(this, item, columnIndex, ResizeMode.After, true, false);
        }

        private void VisitRelatedRows(RowAction action, DataItem item, ResizeMode mode)
        {
            // With explicit columns, only fields reached through two relation hops notify their
            // target rowset; without columns, every relation link the action matches is notified
            // for the whole row.
            if (action.ColumnCount != 0)
            {
                for (int i = 0; i < action.ColumnCount; i++)
                {
                    RelationField relationField = action.GetColumn(i) as RelationField;
                    if (relationField != null)
                    {
                        RelationField innerRelation = relationField.InnerField as RelationField;
                        if (innerRelation != null)
                        {
                            int innerOrdinal = innerRelation.InnerField.Ordinal;
                            int rowOrdinal = item == null ? -1 : innerRelation.MapRow(item.RowNo);
                            DataItem target = rowOrdinal == -1 ? null : (DataItem)innerRelation.TargetTable.GetItems()[rowOrdinal];
                            action.ChainAction(innerRelation.TargetTable, target, innerOrdinal, mode, true, false);
                        }
                    }
                }
                return;
            }
            foreach (RowLink link in simpleEntityRef.TargetTable.GetRelations())
            {
                if (link is RelationLink && action.MatchesRelation(link))
                {
                    int rowOrdinal = item == null ? -1 : link.FindRowIndex(item.RowNo);
                    DataItem target = rowOrdinal == -1 ? null : (DataItem)link.TargetTable.GetItems()[rowOrdinal];
                    action.ChainAction(link.TargetTable, target, -1, mode, true, false);
                }
            }
        }

        protected internal override void ResumeEvents()
        {
            base.ResumeEvents();
            // Once events resume, child-modification state is refreshed for changes made while
            // they were suspended.
            HasModifiedChildren();
        }

        internal ComplexEntityRowset ComplexEntity
        {
            get
            {
                return (ComplexEntityRowset)simpleEntityRef.TargetTable;
            }
        }
    }
}
