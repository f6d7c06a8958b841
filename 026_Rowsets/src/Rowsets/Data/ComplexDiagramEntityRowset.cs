/*
 * Presents a composite table view as a rowset paired with an inner complex entity rowset that is
 * reached through a named row binding and shares this rowset's storage table. Row creation,
 * removal, defaults, deletion, copying and key lookups are forwarded to the inner rowset. Both
 * item lists grow and shrink together, so one ordinal names the same row in each. Fields are
 * either stored columns of this rowset or related fields that read inner columns through the
 * binding.
 */
using System;
using System.Data;
using System.Collections;
using C1.Data.SchemaObjects;

namespace C1.Data
{
    internal class ComplexDiagramEntityRowset : RowsetBase
    {
        private NamedRowBinding simpleEntityRef;

        internal ComplexDiagramEntityRowset(string name, TableView tableViewDef)
            : base(name, tableViewDef)
        {
            // ComplexEntity casts the binding's target back, so the target must stay this inner
            // rowset.
            ComplexEntityRowset entityRowset = new ComplexEntityRowset(this, "_complex_entity_def_" + name, (CompositeTable)tableViewDef.Table);
            simpleEntityRef = new NamedRowBinding(this, entityRowset, tableViewDef);
            ((RowsetBase)entityRowset).RegisterLink(simpleEntityRef);
        }

        /// <summary>
        /// Backs the field with a new storage column of this rowset, named and typed as the view
        /// field.
        /// </summary>
        internal EntityItem CreateField(TableViewField fieldDef)
        {
            EntityItem newFieldRef = new StoredColumnField(fieldDef, AddColumn(fieldDef.Name, fieldDef.Type));
            this.GetColumnList().AddItem(newFieldRef);
            return newFieldRef;
        }

        /// <summary>
        /// Holds no storage of its own and reads the inner rowset's column at the base field's
        /// index through the binding.
        /// </summary>
        internal RelatedField CreateDerivedField(TableViewField fieldDef, EntityItem baseFieldRef)
        {
            RelatedField newRef = new RelatedField(fieldDef, simpleEntityRef, baseFieldRef.GetIndex());
            this.GetColumnList().AddItem(newRef);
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
        /// The inner rowset is initialized before the base and handed Storage2 after it, so both
        /// work on one storage table.
        /// </summary>
        override internal void Initialize(C1.Data.InternalImpl.RowsetSession session, System.Data.DataSet storageDataSet)
        {
            ComplexEntity.Initialize(session, storageDataSet);
            base.Initialize(session, storageDataSet);
            ComplexEntity.SetStorage(Storage2);
            ArrayList cols = new ArrayList();
            // The primary key takes the key column of each binding, starting at the root entity
            // and going up its parent chain in that order; e.g. a root binding with one parent
            // binding above it gives a two-column key. An empty chain sets no key.
            ParentRelationBinding next = ComplexEntity.RootSimpleEntity;
            while (next != null)
            {
                cols.Add(Storage2.Columns[next.KeyColumn()]);
                next = next.FindParentBinding();
            }
            if (cols.Count > 0)
            {
                Storage2.PrimaryKey = (DataColumn[])cols.ToArray(typeof(DataColumn));
            }
        }

        override internal DataItem CreateItem(TableRow storageRow)
        {
            // A detached row joins the shared storage first. The item is then appended here and to
            // the inner rowset so the ordinals stay aligned, which AttachReferences relies on.
            if (storageRow.RowState == System.Data.DataRowState.Detached)
                this.Storage2.Rows.Add(storageRow);
            C1DataRow userRow = Table.CreateRow();
            CompositeTableViewRow item = new CompositeTableViewRow(this, storageRow, userRow);
            userRow.InternalRowObj = item;
            this.GetItems().Add(item);
            ComplexEntity.AddRow(storageRow);
            return item;
        }

        override internal void OnRowRemoved(int itemOrdinal)
        {
            ComplexEntity.OnRowRemoved(itemOrdinal);
        }

        override internal void ApplyDefaults(int itemOrdinal)
        {
            ComplexEntity.ApplyDefaults(itemOrdinal);
            base.ApplyDefaults(itemOrdinal);
        }

        override internal void OnRowDeleting(int itemOrdinal)
        {
            ComplexEntity.OnRowDeleting(itemOrdinal);
            OnItemDeleting((DataItem)GetItems()[itemOrdinal]);
        }

        override internal void CopyRow(RowsetBase to, int rowOrdinal, bool userOnly, bool includeNewRows)
        {
            ComplexEntity.CopyRow(to, rowOrdinal, userOnly, includeNewRows);
        }

        override internal void OnRowAdded(int itemOrdinal)
        {
            // Removes the item from both lists together to keep them aligned; RowsetLinkRefresh
            // uses this to drop rows whose storage is no longer attached.
            GetItems().DeleteItemAt(itemOrdinal);
            ComplexEntity.RemoveRowAt(itemOrdinal);
        }

        override internal int FindRow(RowsetBase entity, int rowOrdinal)
        {
            if (entity == this)
                return rowOrdinal;
            return ComplexEntity.FindRow(entity, rowOrdinal);
        }

        override internal void ResetItems()
        {
            base.ResetItems();
            ComplexEntity.ClearRows();
        }

        override internal void Reset()
        {
            // A key that is already resolved is kept.
            if (Columns != null)
                return;

            simpleEntityRef.Target().Reset();

            EntityItem[] refs = simpleEntityRef.Target().GetColumns();

            if (refs == null)
                return;

            // Every inner key column needs a related field in this view: a two-column inner key
            // with only one mapped field throws a SchemaException, while an inner key with no
            // columns leaves Columns unset.
            RelatedField[] dest = ColumnList.FindLinks(refs, (RowBinding)null);

            if (dest == null || dest.Length != refs.Length)
            {
                if (refs.Length != 0)
                    throw new SchemaException(Messages.PrimaryKeyFieldsMissingError + GetTable().Name, GetTable().Name, typeof(TableView));
                return;
            }

            for (int i = 0; i < dest.Length; i++)
            {
                if (dest[i] == null)
                {
                    throw new SchemaException(Messages.PrimaryKeyFieldsMissingError + GetTable().Name, GetTable().Name, typeof(TableView));
                }
            }

            Columns = dest;
        }

        override internal int IndexOfValues(object[] keyValues)
        {
            return simpleEntityRef.Target().IndexOfValues(keyValues);
        }

        override internal void AttachReferences(DataAction action)
        {
            DataItemAction itemAction = action as DataItemAction;
            IndexedItemAction columnAction = action as IndexedItemAction;
            DataItem item = itemAction == null ? null : itemAction.Item;
            int columnIndex = columnAction == null ? -1 : columnAction.Index;
            // Column -1 means a whole-row action; a stored column is not a RelatedField, so it
            // leaves innerOrdinal at -1.
            EntityItem field = columnIndex == -1 ? null : ColumnList.GetItem(columnIndex);
            // The item's RowNo indexes the inner items directly, relying on the aligned lists.
            DataItem complexItem = item == null ? null : (DataItem)ComplexEntity.GetItems()[item.RowNo];
            EntityItem innerField = null;
            int innerOrdinal = -1;
            if (field != null)
            {
                RelatedField relationField = field as RelatedField;
                if (relationField != null)
                {
                    innerField = relationField.FieldAccessor();
                    innerOrdinal = innerField.GetIndex();
                }
            }
            // Actions nest as this Pre, inner Pre, related Pre, this Main, related Post, inner
            // Post, this Post. The inner rowset joins only for whole-row actions or for fields
            // mapped to an inner column.
            action.AddChildAction(this, item, columnIndex, ChangeReason.Pre, true, false);
            if (innerOrdinal != -1 || columnIndex == -1)
            {
                action.AddChildAction(ComplexEntity, complexItem, innerOrdinal, ChangeReason.Pre, true, false);
            }
            VisitRelatedRows(action, item, ChangeReason.Pre);
            action.AddChildAction(this, item, columnIndex, ChangeReason.Main, true, false);
            VisitRelatedRows(action, item, ChangeReason.Post);
            if (innerOrdinal != -1 || columnIndex == -1)
            {
                action.AddChildAction(ComplexEntity, complexItem, innerOrdinal, ChangeReason.Post, true, false);
            }
            action.AddChildAction(this, item, columnIndex, ChangeReason.Post, true, false);
        }

        private void VisitRelatedRows(DataAction action, DataItem item, ChangeReason mode)
        {
            // When the action names fields, only related fields that lead through a second
            // relation are followed, to the bound row in that relation's rowset at the inner
            // field's index, and child links are skipped. Otherwise each relation child link of
            // the inner rowset that the action accepts gets a whole-row action. A null item gives
            // null targets.
            if (action.ItemCount != 0)
            {
                for (int i = 0; i < action.ItemCount; i++)
                {
                    RelatedField relationField = action.GetDescriptor(i) as RelatedField;
                    if (relationField != null)
                    {
                        RelatedField innerRelation = relationField.FieldAccessor() as RelatedField;
                        if (innerRelation != null)
                        {
                            int innerOrdinal = innerRelation.FieldAccessor().GetIndex();
                            int rowOrdinal = item == null ? -1 : innerRelation.GetBoundRowIndex(item.RowNo);
                            DataItem target = rowOrdinal == -1 ? null : (DataItem)innerRelation.Rowset().GetItems()[rowOrdinal];
                            action.AddChildAction(innerRelation.Rowset(), target, innerOrdinal, mode, true, false);
                        }
                    }
                }
                return;
            }
            foreach (RowBinding link in simpleEntityRef.Target().GetChildLinks())
            {
                if (link is RelationBinding && action.Accepts(link))
                {
                    int rowOrdinal = item == null ? -1 : link.GetRowIndex(item.RowNo);
                    DataItem target = rowOrdinal == -1 ? null : (DataItem)link.Target().GetItems()[rowOrdinal];
                    action.AddChildAction(link.Target(), target, -1, mode, true, false);
                }
            }
        }

        protected internal override void Resume()
        {
            base.Resume();
            HasChildErrors();
        }

        internal ComplexEntityRowset ComplexEntity
        {
            get
            {
                // The cast holds because the constructor always binds to a ComplexEntityRowset.
                return (ComplexEntityRowset)simpleEntityRef.Target();
            }
        }
    }
}
