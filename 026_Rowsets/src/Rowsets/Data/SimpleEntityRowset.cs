/*
 * Presents a storage DataTable as a rowset of DataItem wrappers that can be looked up by primary
 * key. InitializeRowset puts the key columns given by SetKeyColumns into DataTable.PrimaryKey, so
 * those columns must be set first. It also subscribes handlers to the table's row and column
 * events. The handlers map each storage row to its wrapper through GetPrimaryIndex and forward
 * deletes, primary key changes and modified columns. SimpleTableRow extends primary key storing
 * and processing to the child rows reached through the rowset's row listeners, level by level.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Collections;

using C1.Data.InternalImpl;
using C1.Data.SchemaObjects;

namespace C1.Data
{
    /// <summary>
    /// Rowset is a basic representation of a database table containing entities (rows) identified
    /// by unique primary key. Rowset is a storage place for entities and allows limited data manipulation.
    /// </summary>
    /// <remarks>
    /// Rowset is a basic representation of a database table containing entities (rows) identified
    /// by unique primary key. Rowset is a storage place for entities and allows limited data manipulation.
    /// </remarks>
    internal class SimpleEntityRowset : 
        RowsetBase
    {
        /// <summary>
        /// Null means no primary key. In that case InitializeRowset sets no DataTable.PrimaryKey,
        /// and FindRowIndex and Reset return early.
        /// </summary>
        private ColumnField[] _primaryKeyColumns;

        #region Initialization

        internal SimpleEntityRowset(string tableName, Table metaTable) :
            base(tableName, metaTable)        {
        }

        /// <summary>
        /// _primaryKeyColumns is read only here, so keys set after this call never reach the
        /// DataTable. The Deleted and Changed events share one handler, as do Deleting and
        /// Changing, and each handler branches on e.Action.
        /// </summary>
        internal override void InitializeRowset(RowsetSession session, DataSet dataSet)
        {
            base.InitializeRowset(session, dataSet);

            if (_primaryKeyColumns != null)
            {
                // Each ColumnField is resolved to a storage DataColumn by ColumnIndex(). The
                // columns stay in key order, which is the order Rows.Find in FindRowIndex expects
                // for the key values.
                DataColumn[] cols = new DataColumn[_primaryKeyColumns.Length];

                for (int i = 0; i < _primaryKeyColumns.Length; ++i)
                    cols[i] = GetStorageTable().Columns[_primaryKeyColumns[i].ColumnIndex()];

                GetStorageTable().PrimaryKey = cols;
            }

            StorageTableRef.RowDeleted += new DataRowChangeEventHandler(_dataTable_RowChanged);
            StorageTableRef.RowChanged += new DataRowChangeEventHandler(_dataTable_RowChanged);
            StorageTableRef.RowDeleting += new DataRowChangeEventHandler(_dataTable_RowChanging);
            StorageTableRef.RowChanging += new DataRowChangeEventHandler(_dataTable_RowChanging);

            StorageTableRef.ColumnChanged += new DataColumnChangeEventHandler(HandleColumnChanged);
        }

        #endregion

        #region Ruling out unnecessary events

        /// <summary>
        /// Runs after the storage row event. On Delete it registers this rowset with the current
        /// change context, if there is one. On Change it acts only while Session.StorageRowChanging
        /// is set and is a different row from e.Row.
        /// </summary>
        private void _dataTable_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (e.Action == DataRowAction.Delete)
            {
                ChangeContext session = Session.CurrentContext();

                if (session != null)
                    session.TrackRowset(this);
            }
            else if (e.Action == DataRowAction.Change && Session.StorageRowChanging != null)
                if (e.Row != Session.StorageRowChanging)
                {
                    // GetPrimaryIndex is the row's position in GetItems(). The range check skips
                    // rows that have no wrapper at that position, such as an index of -1.
                    int rIndex = ((StorageDataRow)e.Row).GetPrimaryIndex();

                    if (rIndex >= 0 && rIndex < GetItems().Count)
                    {
                        DataItem item = (DataItem)GetItems()[rIndex];

                        // Pairs with StorePKValue in _dataTable_RowChanging: the key is stored
                        // before the change and processed here, after it.
                        item.ProcessStoredPkChanged();
                        OnRowUpdated(item);
                    }

                    // The list-changed trace is sent even when no wrapper was found, with -1 as
                    // the index.
                    Session.TraceListChanged(this, ListChangedType.ItemChanged, -1, SortOrder.Option2, null, null, null, null);
                }
        }

        /// <summary>
        /// Runs before the storage row event. A delete is announced through OnRowDeleting only when
        /// the current context counts this rowset as foreign. A change saves the current primary
        /// key value of the wrapper first, under the same StorageRowChanging condition as the
        /// after-event.
        /// </summary>
        private void _dataTable_RowChanging(object sender, DataRowChangeEventArgs e)
        {
            if (e.Action == DataRowAction.Delete)
            {
                ChangeContext session = Session.CurrentContext();

                if (session != null && session.IsForeignRowset(this))
                {
                    int rIndex = ((StorageDataRow)e.Row).GetPrimaryIndex();

                    if (rIndex >= 0 && rIndex < GetItems().Count)
                        OnRowDeleting(((DataItem)GetItems()[rIndex]));
                }
            }
            else if (e.Action == DataRowAction.Change && Session.StorageRowChanging != null)
                if (e.Row != Session.StorageRowChanging)
                {
                    int rIndex = ((StorageDataRow)e.Row).GetPrimaryIndex();

                    if (rIndex >= 0 && rIndex < GetItems().Count)
                    {
                        DataItem item = (DataItem)GetItems()[rIndex];

                        item.StorePKValue(DataRowVersionEnum.Current);                    
                    }
                }
        }

        /// <summary>
        /// Adds the changed column's ordinal to the wrapper's modified fields, under the same
        /// StorageRowChanging condition and index check as the row handlers.
        /// </summary>
        public void HandleColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (Session.StorageRowChanging != null)
                if (e.Row != Session.StorageRowChanging)
                {
                    int rIndex = ((StorageDataRow)e.Row).GetPrimaryIndex();

                    if (rIndex >= 0 && rIndex < GetItems().Count)
                    {
                        DataItem item = (DataItem)GetItems()[rIndex];

                        item.AddModifiedField(e.Column.Ordinal);                    
                    }
                }
        }

        #endregion

        #region Columns

        /// <summary>
        /// The new field's index is the field count before it is added, so fields are numbered in
        /// the order they are added. For example, the third field added gets index 2.
        /// </summary>
        internal RowsetField AddField(TableField metaColumn)
        {
            ColumnField result = new ColumnField(metaColumn, GetFieldList().Count);
            GetFieldList().Add(result);

            RegisterColumn(result.FieldName(), result.FieldType());

            return result;
        }

        #endregion

        #region Private keys problem

        /// <summary>
        /// A null array and an empty one both clear the key. A non-empty array is kept by
        /// reference.
        /// </summary>
        internal void SetKeyColumns(ColumnField[] col)
        {
            if (col == null || col.Length == 0)
            {
                _primaryKeyColumns = null;
                return;
            }

            _primaryKeyColumns = col;
        }

        #endregion

        #region IRowset Members

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override RowsetBase StorageRowset
        {
            get
            {
                // This rowset is its own storage, so it returns itself.
                return this;
            }
        }

        #endregion

        /// <summary>
        /// Gets row index by key.
        /// </summary>
        /// <param name="key">Complex key. Must be in the same sort as columns defined as primary key for this rowset.</param>
        /// <returns>Zero-based index of row in the Rowset, or -1 if no primary key is defined, the key doesn't match it or no valid row is found.</returns>
        /// <remarks>
        /// The method can be used to perform quick search on the Rowset. This works only when a primary key is defined.
        /// </remarks>
        internal override int FindRowIndex(object[] key)
        {
            // The number of key values must equal the number of key columns. For example, a
            // two-column key needs two values, and anything else returns -1 without a search.
            if (_primaryKeyColumns == null || key.Length != _primaryKeyColumns.Length)
                return -1;

            StorageDataRow row = GetStorageTable().Rows.Find(key) as StorageDataRow;
            if (row == null)
                return -1;
            // A row that Find returns but that is not live counts as not found.
            if (!row.IsLive())
                return -1;
            return row.GetPrimaryIndex();
        }

        /// <summary>
        /// Fills Columns from the key columns only if a key exists and Columns is still null. After
        /// that, later calls keep the first array.
        /// </summary>
        internal override void Reset()
        {
            if (_primaryKeyColumns == null || Columns != null)
                return;

            Columns = new RowsetField[_primaryKeyColumns.Length];
            Array.Copy(_primaryKeyColumns, Columns, _primaryKeyColumns.Length);
        }

        /// <summary>
        /// Links the public row and the internal SimpleTableRow to each other, then appends the row
        /// to the items. Its index is therefore the item count before the call.
        /// </summary>
        internal override DataItem WrapStorageRow(StorageDataRow row)
        {
            C1DataRow wrapper = RowFactory.CreatePublicRow();
            SimpleTableRow result = new SimpleTableRow(this, row, wrapper);
            wrapper.InternalRowObj = result;
            GetItems().Add(result);

            return result;
        }

        internal override void SetPosition(int index)
        {
            // Removes the item at index from the item list.
            GetItems().RemoveInternal(index);
        }

        /// <summary>
        /// The early return keeps a second suspend from calling BeginBuild again on the key column
        /// links. After base suspension, each listener that is a KeyColumnLink begins a build.
        /// </summary>
        protected internal override void SuspendEvents()
        {
            if (IsEventsSuspended())
                return;

            base.SuspendEvents();

            foreach (RowLink core in GetRowListeners())
            {
                KeyColumnLink curr = core as KeyColumnLink;

                if (curr != null)
                    curr.BeginBuild();
            }
        }

        /// <summary>
        /// Resuming has no such guard: each call ends a build on every KeyColumnLink listener after
        /// the base resumes.
        /// </summary>
        protected internal override void ResumeEvents()
        {
            base.ResumeEvents();

            foreach (RowLink core in GetRowListeners())
            {
                KeyColumnLink curr = core as KeyColumnLink;

                if (curr != null)
                    curr.EndBuild();
            }
        }
    }

    /// <summary>
    /// Represents a single Row within DataSet.Rows.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SimpleTableRow : DataItem
    {
        internal SimpleTableRow(RowsetBase rowset, StorageDataRow row, C1DataRow wrapper) :
            base(rowset, row, wrapper) { }


        /// <summary>
        /// Stores this row's key, then stores the key of every descendant row found through the row
        /// listeners, passing the same version. Detached and Deleted rows skip the descendants.
        /// </summary>
        protected internal override void StorePKValue(DataRowVersionEnum version)
        {
            base.StorePKValue(version);

            #region ChildRowSubscription
            
            DataRowStateEnum state = this.RowState;
            switch (state)
            {
                case DataRowStateEnum.Detached:
                case DataRowStateEnum.Deleted:
                    break;

                default:
                    // resultSet gathers descendants from every level. currChildSet starts with
                    // this row as the only parent.
                    ArrayList resultSet = new ArrayList();
                    ArrayList currChildSet = new ArrayList();

                    currChildSet.Add(this);
                    SekectChildRowsWithPrivatePk(resultSet, currChildSet, this.Rowset);

                    foreach (DataItem item in resultSet)
                    {
                        item.StorePKValue(version);
                    }

                    break;
            }
            #endregion ChildRowSubscription
        }

        /// <summary>
        /// Same walk as StorePKValue, but processes the stored key of this row and each descendant,
        /// except for Detached and Deleted rows.
        /// </summary>
        protected internal override void ProcessStoredPkChanged()
        {
            base.ProcessStoredPkChanged();

            #region ChildRowSubscription

            DataRowStateEnum state = this.RowState;
            switch (state)
            {
                case DataRowStateEnum.Detached:
                case DataRowStateEnum.Deleted:
                    break;

                default:
                    ArrayList resultSet = new ArrayList();
                    ArrayList currChildSet = new ArrayList();

                    currChildSet.Add(this);
                    SekectChildRowsWithPrivatePk(resultSet, currChildSet, this.Rowset);
                    foreach (DataItem item in resultSet)
                    {
                        item.ProcessStoredPkChanged();
                    }
                    break;
            }
            #endregion ChildRowSubscription
        }

        /// <summary>
        /// For each row listener, it collects the child indexes of every parent row by RowNo and
        /// resolves them in the listener's SourceTable. It then recurses with those children as the
        /// new parents. Example: if A has children B1 and B2 and B1 has child C, resultSet becomes
        /// B1, B2, C. A row reached through two links is added twice.
        /// </summary>
        private static void SekectChildRowsWithPrivatePk(ArrayList resultSet, ArrayList currChildSet, RowsetBase currParentSet)
        {            
            foreach (RowLink relMan in currParentSet.GetRowListeners())
            {
                ArrayList nextChildSet = new ArrayList();
                RowsetBase nextParentSet = relMan.SourceTable();
               
                foreach (DataItem currParentRow in currChildSet)
                {
                    ArrayList childSet = new ArrayList();

                    relMan.CollectRows(childSet, currParentRow.RowNo);
                    foreach (int childIndex in childSet)
                    {
                        // childIndex points into the listener's source rowset, not into
                        // currParentSet.
                        DataItem child = (DataItem)nextParentSet.GetItems()[childIndex];
                        resultSet.Add(child);
                        nextChildSet.Add(child);
                    }
                }
                // The recursion runs only when this level found child rows.
                if (nextChildSet.Count > 0)
                    SekectChildRowsWithPrivatePk(resultSet, nextChildSet, nextParentSet);
            }
        }        
    }

    /// <summary>
    /// Represents a single Row within DataSet.Rows.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SimpleTableViewRow : DataItem
    {
        /// <summary>
        /// Adds nothing to DataItem beyond its constructor.
        /// </summary>
        internal SimpleTableViewRow(RowsetBase rowset, StorageDataRow row, C1DataRow wrapper) :
            base(rowset, row, wrapper) { }
    }

    /// <summary>
    /// Represents a single Row within DataSet.Rows.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CompositeTableRow : DataItem
    {
        /// <summary>
        /// Adds nothing to DataItem beyond its constructor.
        /// </summary>
        internal CompositeTableRow(RowsetBase rowset, StorageDataRow row, C1DataRow wrapper) :
        base(rowset, row, wrapper) { }
    }
}
