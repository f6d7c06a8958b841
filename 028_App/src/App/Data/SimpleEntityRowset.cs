/*
 * Keeps a DataTable-backed rowset's items in step with changes made directly to its storage table,
 * and pushes stored primary-key actions from a row down to every row linked beneath it. Initialize
 * sets the storage primary key from the fields passed to SetKeyColumns, so SetKeyColumns must run
 * first for IndexOfValues to find rows by key. Storage events arrive in pairs: the Changing
 * handler stores the current key or announces a delete, and the Changed handler processes the
 * stored key, raises item notifications or tracks the rowset in the current update scope. Suspend
 * and Resume bracket index rebuilds on the rowset's indexed links.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using C1.Data.InternalImpl;
using C1.Data.SchemaObjects;

namespace C1.Data
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class SimpleTableRow : DataItem
    {
        internal SimpleTableRow(RowsetBase compositeEntity,
            TableRow row, C1DataRow userRow)
            : base(compositeEntity, row, userRow)
        {
        }

        /// <summary>
        /// After the base stores this row's key, the same version is stored on each descendant row
        /// found through the rowset's links, parents before children; detached and deleted rows do
        /// not reach their descendants.
        /// </summary>
        protected internal override void StorePKValue(DataRowVersionEnum version)
        {
            base.StorePKValue(version);
            switch (RowState)
            {
                case DataRowStateEnum.Detached:
                case DataRowStateEnum.Deleted:
                    break;
                default:
                    {
                        var listRows = new ArrayList();
                        var listRowsThis = new ArrayList();
                        listRowsThis.Add(this);
                        BuildSubRows(listRows, listRowsThis, Rowset);
                        foreach (DataItem row in listRows)
                            row.StorePKValue(version);
                    }
                    break;
            }
        }

        /// <summary>
        /// Mirrors StorePKValue: the base processes this row's stored key, then every descendant
        /// from BuildSubRows is processed in the same parent-first order, except for detached or
        /// deleted rows.
        /// </summary>
        protected internal override void ProcessStoredPkChanged()
        {
            base.ProcessStoredPkChanged();

            switch (RowState)
            {
                case DataRowStateEnum.Detached:
                case DataRowStateEnum.Deleted:
                    break;
                default:
                    {
                        var listRows = new ArrayList();
                        var listRowsThis = new ArrayList();
                        listRowsThis.Add(this);
                        BuildSubRows(listRows, listRowsThis, Rowset);
                        foreach (DataItem row in listRows)
                            row.ProcessStoredPkChanged();
                    }
                    break;
            }
        }

        /// <summary>
        /// Depth-first walk: for each link, collects the child items matched to every given row,
        /// appends them to allSubRows and recurses with them into the child rowset. For example,
        /// parent row 3 whose link yields child indices 0 and 5 adds child items 0 and 5, then
        /// walks their links. A row reached by two links is added twice, and recursion stops at a
        /// level where no rows match.
        /// </summary>
        private static void BuildSubRows(ArrayList allSubRows, ArrayList rows, RowsetBase parentEntity)
        {
            foreach (RowBinding r in parentEntity.GetLinks())
            {
                ArrayList subRows = new ArrayList();
                var childEntity = r.Source();
                foreach (DataItem row in rows)
                {
                    ArrayList childRows = new ArrayList();
                    // CollectRows fills childRows with positions in the child rowset's item list,
                    // which are used as indexes below.
                    r.CollectRows(childRows, row.RowNo);
                    foreach (int ri in childRows)
                    {
                        var subrow = (DataItem)childEntity.GetItems()[ri];
                        allSubRows.Add(subrow);
                        subRows.Add(subrow);
                    }
                }
                if (subRows.Count > 0)
                    BuildSubRows(allSubRows, subRows, childEntity);
            }
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class SimpleTableViewRow : DataItem
    {
        internal SimpleTableViewRow(RowsetBase compositeEntity,
            TableRow row, C1DataRow userRow)
            : base(compositeEntity, row, userRow)
        {
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class CompositeTableRow : DataItem
    {
        internal CompositeTableRow(RowsetBase compositeEntity,
            TableRow row, C1DataRow userRow)
            : base(compositeEntity, row, userRow)
        {
        }
    }

    internal class SimpleEntityRowset : RowsetBase
    {
        /// <summary>
        /// Key fields in primary-key order; null means the rowset has no key, so Initialize sets no
        /// primary key and IndexOfValues always returns -1.
        /// </summary>
        private StoredColumnField[] _pkFields;

        /// <summary>
        /// Handles both RowDeleted and RowChanged. A delete inside an update scope only records
        /// this rowset in the scope. A change is handled only while the session is writing a
        /// storage row and only for other rows, so rows changed as a side effect get their stored
        /// key processed and change notifications raised.
        /// </summary>
        private void adapter_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (e.Action == DataRowAction.Delete)
            {
                UpdateSession c = Session.GetCurrentScope();
                if (c != null)
                {
                    c.TrackFrameItem(this);
                    return;
                }
            }
            else if (e.Action == DataRowAction.Change && Session.StorageRowChanging != null)
            {
                // Reference identity, not value equality, decides whether this is the row the
                // session itself is writing.
                if ((object)e.Row != (object)Session.StorageRowChanging)
                {
                    // OriginalRowNo gives the item index; the range check skips rows with no item,
                    // though the session notification below still fires.
                    int rowIndex = ((TableRow)e.Row).OriginalRowNo();
                    if (rowIndex >= 0 && rowIndex < GetItems().Count)
                    {
                        DataItem item = (DataItem)GetItems()[rowIndex];
                        item.ProcessStoredPkChanged();
                        OnItemChanged(item);
                    }
                    Session.NotifyRowset(this, ListChangedType.ItemChanged, -1, ChangeOrigin.Tree, null, null, null, null);
                }
            }

        }
        /// <summary>
        /// Handles RowDeleting and RowChanging before storage applies the action. A delete
        /// announced inside a scope for another rowset raises OnItemDeleted while the row still
        /// exists. A side-effect change stores the current key first, so the RowChanged handler can
        /// later process what changed.
        /// </summary>
        private void adapter_RowChanging(object sender, DataRowChangeEventArgs e)
        {
            if (e.Action == DataRowAction.Delete)
            {
                UpdateSession scope = Session.GetCurrentScope();
                if (scope != null && scope.IsOtherRowset(this))
                {
                    int rowIndex = ((TableRow)e.Row).OriginalRowNo();
                    if (rowIndex >= 0 && rowIndex < GetItems().Count)
                    {
                        OnItemDeleted((DataItem)GetItems()[rowIndex]);
                    }
                }
            }
            else if (e.Action == DataRowAction.Change && Session.StorageRowChanging != null)
            {
                if ((object)e.Row != (object)Session.StorageRowChanging)
                {
                    int rowIndex = ((TableRow)e.Row).OriginalRowNo();
                    if (rowIndex >= 0 && rowIndex < GetItems().Count)
                    {
                        DataItem item = (DataItem)GetItems()[rowIndex];
                        item.StorePKValue(DataRowVersionEnum.Current);
                    }
                }
            }
        }
        /// <summary>
        /// Records the changed column's ordinal on the item, with the same guards as the row
        /// handlers: only while the session writes a storage row, only for other rows, only for
        /// indexes in range.
        /// </summary>
        public void OnColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (Session.StorageRowChanging != null)
            {
                if ((object)e.Row != (object)Session.StorageRowChanging)
                {
                    int rowIndex = ((TableRow)e.Row).OriginalRowNo();
                    if (rowIndex >= 0 && rowIndex < GetItems().Count)
                    {
                        DataItem item = (DataItem)GetItems()[rowIndex];
                        item.TrackModifiedField(e.Column.Ordinal);
                    }
                }
            }
        }
        internal SimpleEntityRowset(string name, Table table)
            : base(name, table)
        {
        }

        internal EntityItem AddColumn(TableField field)
        {
            // The new field's index is the list count before the add, so it equals its position;
            // with three columns it gets index 3.
            StoredColumnField fieldEntity = new StoredColumnField(field, GetColumnList().Count);
            GetColumnList().AddItem(fieldEntity);
            AddColumn(fieldEntity.GetColumnName(), fieldEntity.GetColumnType());
            return fieldEntity;
        }

        internal void SetKeyColumns(StoredColumnField[] pkFields)
        {
            // An empty array is treated the same as null: the rowset gets no key.
            if (pkFields == null || pkFields.Length == 0)
            {
                _pkFields = null;
                return;
            }
            _pkFields = pkFields;            
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        public override RowsetBase StorageRowset
        {
            // This rowset is its own storage rowset.
            get
            {
                return this;
            }
        }

        internal override void Initialize(RowsetSession session, DataSet ds)
        {
            base.Initialize(session, ds);
            if (_pkFields != null)
            {
                // Builds the primary key in _pkFields order, which DataRowCollection.Find needs in
                // IndexOfValues and which fixes the order of the key values passed there.
                DataColumn[] pk = new DataColumn[_pkFields.Length];
                for (int i = 0; i < _pkFields.Length; i++)
                {
                    pk[i] = GetStorage().Columns[_pkFields[i].ColumnIndex()];
                }
                GetStorage().PrimaryKey = pk;
            }

            Storage2.RowDeleted += new DataRowChangeEventHandler(adapter_RowChanged);
            Storage2.RowChanged += new DataRowChangeEventHandler(adapter_RowChanged);
            Storage2.RowDeleting += new DataRowChangeEventHandler(adapter_RowChanging);
            Storage2.RowChanging += new DataRowChangeEventHandler(adapter_RowChanging);
            Storage2.ColumnChanged += new DataColumnChangeEventHandler(OnColumnChanged);
        }

        internal override DataItem CreateItem(TableRow row)
        {
            // The user row and the item point at each other through InternalRowObj, and the item
            // is appended to the end of the item list.
            C1DataRow userRow = Table.CreateRow();
            SimpleTableRow item = new SimpleTableRow(this, row, userRow);
            userRow.InternalRowObj = item;
            GetItems().Add(item);
            return item;
        }

        internal override void OnRowAdded(int rowNo)
        {
            GetItems().DeleteItemAt(rowNo);
        }

        internal override void Reset()
        {
            // Fills Columns from the key fields only once, and only when a key exists; an existing
            // Columns array is left alone.
            if (_pkFields == null || Columns != null)
                return;
            Columns = new EntityItem[_pkFields.Length];
            Array.Copy(_pkFields, Columns, _pkFields.Length);
        }

        internal override int IndexOfValues(object[] pkValues)
        {
            // A key-length mismatch returns -1 before Find is called; with a two-field key, {1}
            // gives -1.
            if (_pkFields == null || pkValues.Length != _pkFields.Length)
                return -1;

            TableRow row = GetStorage().Rows.Find(pkValues) as TableRow;
            if (row == null)
                return -1;

            // A row that Find returns but that is not attached has no item index, so it counts as
            // not found.
            if (!row.IsAttached())
                return -1;

            return row.OriginalRowNo();
        }

        protected internal override void Suspend()
        {
            // Returns early when already suspended, so each indexed link starts its rebuild only
            // once.
            if (IsSuspended())
                return;

            base.Suspend();

            foreach (RowBinding link in GetLinks())
            {
                var indexed = link as IndexedRowBinding;
                if (indexed != null)
                {
                    indexed.BeginRebuild();
                }
            }
        }

        protected internal override void Resume()
        {
            base.Resume();

            // Ends the rebuild on each indexed link after the base resumes, matching the
            // BeginRebuild calls made in Suspend.
            foreach (RowBinding link in GetLinks())
            {
                var indexed = link as IndexedRowBinding;
                if (indexed != null)
                {
                    indexed.EndRebuild();
                }
            }
        }


        /// <summary>
        /// A new row added for a relation matches no existing row: it stays as a row of its own.
        /// </summary>
        internal void KeepNewRow(int rowNo)
        {
            // rowNo is an index into the item list; clearing both flags keeps the row as an
            // ordinary item of this rowset.
            DataItem item = (DataItem)GetItems()[rowNo];
            item.NewlyAdded = false;
            HasNewItem = false;
        }
    }
}
