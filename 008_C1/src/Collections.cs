/*
 * Represents one logical row of a multi-table view as an array of DataRow slots, one per view
 * node, which are read and written through ColumnBinding objects. It also provides a keyed
 * collection base that compares keys using the owning controller's culture settings. ReadValue
 * picks the node's row and applies any calculation expression. SetFieldValue opens an edit,
 * creates missing rows along inner-join and ancestor paths, follows join relations to swap in
 * matching related rows, and copies key values across. PrepareEdit records the current rows and
 * values. EndEdit commits rows in the controller's sort order, rolls back on failure, and reports
 * added and removed rows, while CancelEdit restores what PrepareEdit recorded; both finish in
 * ResetEdit, which returns EditMode to Never.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using C1.C1DataExtender;
using C1.C1DataExtender.SchemaExtender;

/// <summary>
/// Provides a common base for collections of view row sets.
/// </summary>
internal abstract class RowSetCollection : KeyedObjectCollection<ViewRowSet>
{
    /// <summary>
    /// Controller whose culture and case-sensitivity settings decide how keys in this collection
    /// are compared; it is never null after construction.
    /// </summary>
    private readonly ViewController _owner;

    /// <summary>
    /// Delegates to the main constructor with an initial capacity of 0.
    /// </summary>
    public RowSetCollection(ViewController owner)
        : this(owner, 0)
    {
    }

    public RowSetCollection(ViewController owner, int capacity)
        : base(capacity)
    {
        // A null owner is rejected here because ComparisonInfo dereferences it on every key
        // comparison.
        if (owner == null) throw new ArgumentNullException();

        _owner = owner;
    }

    protected ViewController Owner
    {
        get
        {
            return _owner;
        }
    }

    /// <summary>
    /// A new CultureOptions is built on each read, so a change to the owner's culture or case
    /// sensitivity applies to the next comparison.
    /// </summary>
    protected internal override CultureOptions ComparisonInfo
    {
        get
        {
            return new CultureOptions(this.Owner.ResolveCulture(), this.Owner.IsCaseSensitive);
        }
    }
}

/// <summary>
/// One logical view row spanning several tables: slot i of each row array belongs to view node i,
/// using the controller's table indexes from FindTableIndex.
/// </summary>
internal class ViewRowSet : CompositeRow, IRowAccessor, IKeyValueSource
{
    private readonly ViewController _controller;
    private NodeKind _loadMode;
    /// <summary>
    /// Current row for each view node; CreateDataRowsIfNotExist allocates it lazily with one slot
    /// per controller table, and slots may stay null.
    /// </summary>
    private DataRow[] _controllerDataRows;
    /// <summary>
    /// Rows this set created with NewRow during an edit. GetRowEditState counts a slot whose
    /// current row is this same object as Unchanged and any other object as Modified. It exists
    /// only between PrepareEdit and ResetEdit.
    /// </summary>
    private DataRow[] _createdDataRows;
    /// <summary>
    /// Copy of the slot references taken by PrepareEdit in OnDemand mode; CancelEdit restores from
    /// it, and EndEdit compares against it to find added and removed rows.
    /// </summary>
    private DataRow[] _originalDataRows;
    /// <summary>
    /// Current-version values per node, saved by PrepareEdit or when ReplaceRow adopts an existing
    /// row; RestoreRow puts them back after a failed commit.
    /// </summary>
    private object[][] _originalValues;
    private FetchMode2 _editMode;
    /// <summary>
    /// Primary-key values stored by CaptureValues and returned as IKeyValueSource.SavedValues,
    /// whereas Values reads the key afresh each time.
    /// </summary>
    private object[] _snapshot;
    /// <summary>
    /// Used as a set of the columns written during the current edit; ReplaceRow copies their values
    /// onto an incoming row.
    /// </summary>
    private Dictionary<ColumnBinding, ColumnBinding> _changedColumns;
    /// <summary>
    /// Becomes true on the first write of an edit; EndEdit commits only when it is set.
    /// </summary>
    private bool _hasChanges;
    /// <summary>
    /// Re-entrancy guard: while EndEdit runs, nested EndEdit calls return immediately.
    /// </summary>
    private bool _endingEdit;

    public ViewRowSet(ViewController controller)
    {
        if (controller == null) throw new ArgumentNullException();

        _controller = controller;
    }

    #region Public properties

    /// <summary>
    /// Allocates the slot array on first use. It returns null for a node that has no row yet and
    /// throws for an index outside the controller's table count.
    /// </summary>
    public DataRow GetRowAt(int viewNodeIndex)
    {
        this.CreateDataRowsIfNotExist();

        return _controllerDataRows[viewNodeIndex];
    }

    DataRow CompositeRow.GetRow(int viewNodeIndex)
    {
        return this.GetRowAt(viewNodeIndex);
    }

    public DataRow GetRow(string name)
    {
        return this.GetRowAt(this.Controller.FindTableIndex(name));
    }

    /// <summary>
    /// Equals the controller's table count, not the number of slots that hold a row.
    /// </summary>
    public int RowCount
    {
        get
        {
            return this.Controller.GetTableCount();
        }
    }

    int CompositeRow.GetRowCount()
    {
        return this.RowCount;
    }

    #endregion

    #region Internal properties

    internal NodeKind LoadMode
    {
        get
        {
            return _loadMode;
        }
        set
        {
            _loadMode = value;
        }
    }

    /// <summary>
    /// Direct assignment bypasses edit tracking: the row is not recorded in _createdDataRows or
    /// _originalDataRows.
    /// </summary>
    internal void SetRow(string name, DataRow value)
    {
        this.SetRow(this.Controller.FindTableIndex(name), value);
    }

    internal void SetRow(int viewNodeIndex, DataRow value)
    {
        this.CreateDataRowsIfNotExist();

        _controllerDataRows[viewNodeIndex] = value;
    }

    /// <summary>
    /// Setting Always runs PrepareEdit immediately, and assigning the current value again does
    /// nothing. Setting OnDemand does not prepare, which is why BeginEdit calls PrepareEdit itself.
    /// </summary>
    internal FetchMode2 EditMode
    {
        get
        {
            return _editMode;
        }
        set
        {
            if (_editMode != value)
            {
                _editMode = value;
                if (_editMode == FetchMode2.Always) this.PrepareEdit();
            }
        }
    }

    internal object[] Snapshot
    {
        get
        {
            return _snapshot;
        }
        private set
        {
            _snapshot = value;
        }
    }

    #endregion

    #region Internal methods

    /// <summary>
    /// Calls OnGetFieldValue first, so the controller is notified when both listener and state are
    /// given. Expression columns are then computed from the whole row set; other columns are read
    /// from their node's row and passed through the column extender's calculation expression when
    /// one is defined.
    /// </summary>
    internal object ReadValue(ColumnBinding column, IViewListener listener, object state)
    {
        this.OnGetFieldValue(column, listener, state);

        DataRow row = null;

        if (column.IsExpressionColumn)
        {
            return column.EvaluateValue(this);
        }

        // Get the row that the column relates to.
        row = this.GetRowAt(column.Index);

        // Handle a removed row.
        if (DataUtils.IsRemovedRow(row))
        {
            // A node row that DataUtils reports as removed reads as DBNull instead of being
            // indexed.
            return Convert.DBNull;
        }

        // Get the value from the row.
        object value = row[column.DataColumn];
        DataColumnExtender columnExtender = column.ColumnExtender;
        if (columnExtender != null && columnExtender.CalculationExpression.IsDefined)
        {
            ColumnExpressionEvaluator expressionEvaluator = (ColumnExpressionEvaluator)columnExtender.CalculationExpression.Evaluator;
            value = expressionEvaluator.Evaluate(row, column.DataColumn, value);
        }
        return value;
    }

    internal void WriteValue(ColumnBinding column, IViewListener listener, object state, object value)
    {
        this.SetFieldValue(column, value, listener, state);
    }

    internal object ReadValue(string fieldName, IViewListener listener, object state)
    {
        return this.ReadValue(this.Controller.GetColumnCollection().GetByName(fieldName), null, null);
    }

    internal void WriteValue(string fieldName, IViewListener listener, object state, object value)
    {
        this.WriteValue(this.Controller.GetColumnCollection().GetByName(fieldName), null, null, value);
    }

    /// <summary>
    /// Reads the controller's primary-key columns in order; for example, a two-column key yields a
    /// two-element array.
    /// </summary>
    internal object[] GetValues()
    {
        ColumnBinding[] columns = this.Controller.GetPrimaryKeyColumns();
        object[] itemArray = new object[columns.Length];
        for (int i = 0; i < columns.Length; ++i)
        {
            itemArray[i] = this.ReadValue(columns[i], null, null);
        }
        return itemArray;
    }

    internal void CaptureValues()
    {
        this.CreateDataRowsIfNotExist();
        // The slot array is allocated first so that reading key values from a fresh row set does
        // not hit a null array.
        this.Snapshot = this.GetValues();
    }

    internal object[] GetValues(ColumnBinding[] columns)
    {
        object[] itemArray = new object[columns.Length];
        for (int i = 0; i < columns.Length; ++i)
        {
            itemArray[i] = this.ReadValue(columns[i], null, null);
        }

        return itemArray;
    }

    /// <summary>
    /// Copies row references slot by slot, so afterwards both sets share the same DataRow objects.
    /// Both sets must share one controller, otherwise ArgumentException is thrown.
    /// </summary>
    internal void CopyRowsTo(ViewRowSet destination)
    {
        if (destination == null || object.ReferenceEquals(this.Controller, destination.Controller) == false) throw new ArgumentException();

        if (object.ReferenceEquals(destination, this))
        {
            return;
        }

        this.CreateDataRowsIfNotExist();
        destination.CreateDataRowsIfNotExist();

        int rowCount = this.RowCount;

        for (int i = 0; i < rowCount; ++i)
        {
            destination.SetRow(i, this.GetRowAt(i));
        }
    }

    /// <summary>
    /// Marks the set as a new row: LoadMode New and EditMode Always. The explicit PrepareEdit
    /// covers the case where EditMode was already Always, because the setter then does nothing.
    /// </summary>
    internal void BeginLoad()
    {
        this.CreateDataRowsIfNotExist();
        this.LoadMode = NodeKind.New;
        this.EditMode = FetchMode2.Always;
        this.PrepareEdit();
    }

    #endregion

    #region CompositeRow members

    object CompositeRow.this[ColumnBinding column, IViewListener listener, object state]
    {
        get
        {
            return this.ReadValue(column, listener, state);
        }
        set
        {
            this.WriteValue(column, listener, state, value);
        }
    }

    bool CompositeRow.HasChanges
    {
        get
        {
            return _hasChanges;
        }
    }

    FetchMode2 CompositeRow.EditMode
    {
        get
        {
            return this.EditMode;
        }
    }

    void CompositeRow.BeginEdit(IViewListener listener, object state)
    {
        this.BeginEdit(listener, state);
    }

    void CompositeRow.EndEdit()
    {
        this.EndEdit();
    }

    void CompositeRow.CancelEdit()
    {
        this.CancelEdit();
    }

    void CompositeRow.Remove()
    {
        this.Remove();
    }

    #endregion

    #region IRowAccessor members

    object IRowAccessor.this[string columnExpression]
    {
        get
        {
            return this.ReadValue(columnExpression, null, null);
        }
    }

    #endregion

    #region IKeyValueSource members

    object[] IKeyValueSource.SavedValues
    {
        get
        {
            return this.Snapshot;
        }
    }

    object[] IKeyValueSource.Values
    {
        get
        {
            return this.GetValues();
        }
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Notifies the controller only when both listener and state are non-null; BeginEdit calls this
    /// with a null column.
    /// </summary>
    private void OnGetFieldValue(ColumnBinding column, IViewListener listener, object state)
    {
        if (listener == null || state == null)
        {
            return;
        }

        if (this.Controller != null)
        {
            this.Controller.CommitColumnValue(this, column, listener, state);
        }
    }

    private ViewController Controller
    {
        get
        {
            return _controller;
        }
    }

    private void CreateDataRowsIfNotExist()
    {
        if (_controllerDataRows == null)
        {
            _controllerDataRows = new DataRow[this.Controller.GetTableCount()];
        }
    }

    private DataTable GetTable(int tableIndex)
    {
        return GetViewNode(tableIndex).Table;
    }

    private ViewNode GetViewNode(int tableIndex)
    {
        return this.Controller.GetDataViewModel().AllViewNodes.GetNodeAt(tableIndex);
    }

    /// <summary>
    /// Validates or converts the value for the column's result type under the controller's culture,
    /// opens an edit if none is active, and then creates rows for every inner-join path and for the
    /// column's node and its ancestors before writing.
    /// </summary>
    private void SetFieldValue(ColumnBinding column, object value, IViewListener listener, object state)
    {
        StringHelper.AssertCanAssignValue(ref value, column.ResultType, this.Controller.ResolveCulture());
        if (this.EditMode == FetchMode2.Never)
        {
            this.BeginEdit(listener, state);
        }

        // Set before the write, so the flag stays true even if the assignment below throws.
        _hasChanges = true;

        int columnViewNodeIndex = column.Index;
        this.EnsureInnerJoinRows();
        this.EnsureAncestorRows(columnViewNodeIndex);
        ViewNode viewNode = this.GetViewNode(columnViewNodeIndex);
        // Non-null when the column belongs to a parent relation that this node's parent join or
        // one of its own joins uses, meaning the write can change which related row matches.
        ViewJoin[] joins = this.GetJoinsOfColumn(column);

        if (joins != null)
        {
            _controllerDataRows[columnViewNodeIndex].BeginEdit();
            _controllerDataRows[columnViewNodeIndex][column.DataColumn] = value;
            this.MarkChanged(column);

            // For each such join, the related node is the join end that is not this node.
            foreach (ViewJoin viewJoin in joins)
            {
                DataColumn[] childColumns = viewJoin.JoinRelation.ChildColumns;
                DataUtils.GetRowValues(_controllerDataRows[columnViewNodeIndex], childColumns);
                ViewNode relatedNode = object.ReferenceEquals(viewNode, viewJoin.ParentNode) ? viewJoin.ChildNode : viewJoin.ParentNode;
                int relatedIndex = this.Controller.FindTableIndex(relatedNode.TableAlias);
                this.GetTable(relatedIndex);
                // If the new key matches an existing row through the relation, that row replaces
                // the related node's row. Otherwise a created row takes the slot and the key
                // values are copied into its parent columns. For example, writing key 5 either
                // adopts the related table's row with key 5 or gives a new row key 5.
                DataRow parentRow = _controllerDataRows[columnViewNodeIndex].GetParentRow(viewJoin.JoinRelation);
                if (parentRow != null)
                {
                    this.ReplaceRow(relatedIndex, parentRow);
                }
                else
                {
                    this.ReplaceRow(relatedIndex, null);
                    DataColumn[] parentColumns = viewJoin.JoinRelation.ParentColumns;
                    _controllerDataRows[relatedIndex].BeginEdit();
                    for (int i = 0; i < childColumns.Length; ++i)
                    {
                        _controllerDataRows[relatedIndex][parentColumns[i]] = _controllerDataRows[columnViewNodeIndex][childColumns[i]];
                    }
                }
            }
        }
        else
        {
            _controllerDataRows[columnViewNodeIndex].BeginEdit();
            _controllerDataRows[columnViewNodeIndex][column.DataColumn] = value;
            this.MarkChanged(column);
        }

        this.GetTable(columnViewNodeIndex);

        {
            ViewJoin parentJoin = viewNode.ParentJoin;
            // The key counts as changed when the column is a parent column of this node's parent
            // join or of one of its own joins. ReloadRelatedData then pushes parent key values
            // down the whole join tree from the root.
            bool keyChanged = parentJoin != null && parentJoin.ParentNode != null &&
                Array.IndexOf<DataColumn>(parentJoin.JoinRelation.ParentColumns, column.DataColumn) >= 0;
            if (!keyChanged)
            {
                foreach (ViewJoin viewJoin in viewNode.Joins)
                {
                    if (Array.IndexOf<DataColumn>(viewJoin.JoinRelation.ParentColumns, column.DataColumn) >= 0)
                    {
                        keyChanged = true;
                        break;
                    }
                }
            }
            if (keyChanged)
            {
                ReloadRelatedData(this.Controller.GetDataViewModel().RootNode);
            }
        }
    }

    /// <summary>
    /// Empty means neither a current nor a created row exists. Unchanged means the current row is
    /// the created row, which stays detached until EndEdit adds it. Any other combination is
    /// Modified. This requires _createdDataRows, so it applies only during an edit.
    /// </summary>
    private RowEditState GetRowEditState(int viewNodeIndex)
    {
        if (_controllerDataRows[viewNodeIndex] == null && _createdDataRows[viewNodeIndex] == null)
        {
            return RowEditState.Empty;
        }
        if (!object.ReferenceEquals(_controllerDataRows[viewNodeIndex], _createdDataRows[viewNodeIndex]))
        {
            return RowEditState.Modified;
        }
        return RowEditState.Unchanged;
    }

    /// <summary>
    /// Fills the slot with the given row, or, when the row is null, with the row created earlier
    /// for this node or a new one. Values of columns already written in this edit are copied onto
    /// the incoming row first.
    /// </summary>
    private void ReplaceRow(int viewNodeIndex, DataRow row)
    {
        bool hasRow = row != null;
        // Replacing a row with itself returns at once.
        if (hasRow && object.ReferenceEquals(row, _controllerDataRows[viewNodeIndex]))
        {
            return;
        }

        RowEditState oldState = this.GetRowEditState(viewNodeIndex);
        DataRow newRow = hasRow ? row : _createdDataRows[viewNodeIndex];
        if (newRow == null)
        {
            newRow = this.CreateDataRow(this.GetTable(viewNodeIndex));
        }
        this.CopyChangedValues(newRow, viewNodeIndex);

        // Cancels the pending edit on the outgoing row when it is not the row this set created.
        if (oldState == RowEditState.Modified)
        {
            _controllerDataRows[viewNodeIndex].CancelEdit();
        }

        // An adopted existing row gets its Current values saved for rollback and is put into edit
        // mode, so later writes stay pending until EndEdit.
        if (hasRow)
        {
            _controllerDataRows[viewNodeIndex] = newRow;
            _originalValues[viewNodeIndex] = DataUtils.GetRowValues(newRow, null, DataRowVersion.Current);
            newRow.BeginEdit();
        }
        else
        {
            // The created row is kept once per node, so repeated null replacements reuse the same
            // new row.
            if (_createdDataRows[viewNodeIndex] == null)
            {
                _createdDataRows[viewNodeIndex] = newRow;
            }
            _controllerDataRows[viewNodeIndex] = _createdDataRows[viewNodeIndex];
        }

        // After adopting a row, each join that is not one-to-many has its joined node's slot
        // replaced by newRow's parent row through that relation, if there is one. The recursion
        // cascades along chains of such joins.
        if (hasRow)
        {
            ViewNode viewNode = this.GetViewNode(viewNodeIndex);
            foreach (ViewJoin viewJoin in viewNode.Joins)
            {
                if (!viewJoin.IsOneToMany)
                {
                    ViewNode childNode = viewJoin.ChildNode;
                    int childIndex = this.Controller.FindTableIndex(childNode.TableAlias);
                    DataRow parentRow = newRow.GetParentRow(viewJoin.JoinRelation);
                    if (parentRow != null)
                    {
                        this.ReplaceRow(childIndex, parentRow);
                    }
                }
            }
        }
    }

    /// <summary>
    /// For each node listed as an utmost inner-join child, walks up the parent joins to the root
    /// and creates a row in every Empty slot, so every node on those paths has a row.
    /// </summary>
    private void EnsureInnerJoinRows()
    {
        ViewNodeFlattener innerJoinChildNodes = this.Controller.GetDataViewModel().UtmostInnerJoinChildNodes;
        foreach (ViewNode childNode in innerJoinChildNodes)
        {
            ViewNode viewNode = childNode;
            while (viewNode != null)
            {
                int viewNodeIndex = this.Controller.FindTableIndex(viewNode.TableAlias);
                this.CreateDataRowsForViewNode(viewNodeIndex);
                viewNode = viewNode.ParentJoin != null ? viewNode.ParentJoin.ParentNode : null;
            }
        }
    }

    /// <summary>
    /// Same upward walk, starting from the written column's node.
    /// </summary>
    private void EnsureAncestorRows(int viewNodeIndex)
    {
        ViewNode viewNode = this.GetViewNode(viewNodeIndex);
        while (viewNode != null)
        {
            int index = this.Controller.FindTableIndex(viewNode.TableAlias);
            this.CreateDataRowsForViewNode(index);
            viewNode = viewNode.ParentJoin != null ? viewNode.ParentJoin.ParentNode : null;
        }
    }

    /// <summary>
    /// Returns true only when it created a row; an existing or created row is left in place.
    /// </summary>
    private bool CreateDataRowsForViewNode(int viewNodeIndex)
    {
        if (this.GetRowEditState(viewNodeIndex) == RowEditState.Empty)
        {
            _controllerDataRows[viewNodeIndex] = this.CreateDataRow(this.GetTable(viewNodeIndex));
            _createdDataRows[viewNodeIndex] = _controllerDataRows[viewNodeIndex];
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns null when the column has no parent relation. Otherwise it returns the node's parent
    /// join and those of its own joins that use exactly that relation, which may be an empty array.
    /// </summary>
    private ViewJoin[] GetJoinsOfColumn(ColumnBinding column)
    {
        if (column == null || column.DataColumn == null)
        {
            return null;
        }

        DataRelation relation;
        int position;
        if (!DataUtils.TryGetParentRelation(column.DataColumn, out relation, out position))
        {
            return null;
        }

        int viewNodeIndex = column.Index;
        ViewNode viewNode = this.GetViewNode(viewNodeIndex);
        List<ViewJoin> joins = new List<ViewJoin>(viewNode.Joins.Count + 1);

        if (viewNode.ParentJoin != null && viewNode.ParentJoin.ParentNode != null &&
            object.ReferenceEquals(viewNode.ParentJoin.JoinRelation, relation))
        {
            joins.Add(viewNode.ParentJoin);
        }

        foreach (ViewJoin viewJoin in viewNode.Joins)
        {
            if (object.ReferenceEquals(viewJoin.JoinRelation, relation))
            {
                joins.Add(viewJoin);
            }
        }

        return joins.ToArray();
    }

    /// <summary>
    /// Starts an edit only from Never. It sets OnDemand and prepares explicitly, then tells the
    /// controller the row is being edited.
    /// </summary>
    private void BeginEdit(IViewListener listener, object state)
    {
        if (this.EditMode != FetchMode2.Never)
        {
            return;
        }

        this.OnGetFieldValue(null, listener, state);
        this.EditMode = FetchMode2.OnDemand;
        this.PrepareEdit();
        this.Controller.NotifyRowStatus(this, true);
    }

    /// <summary>
    /// With changes, it pushes keys down the join tree, notifies the controller, commits the rows
    /// in sort order, reports added and removed rows, and resets. Without changes it only resets.
    /// </summary>
    internal void EndEdit()
    {
        if (this.EditMode == FetchMode2.Never || _endingEdit)
        {
            return;
        }

        _endingEdit = true;
        try
        {
            if (_hasChanges)
            {
                ReloadRelatedData(this.Controller.GetDataViewModel().RootNode);
                this.Controller.OnRowBeginEdit(this);
                ReadOnlyCollection<int> sortOrder = this.Controller.GetSortOrder();
                try
                {
                    // Pending Proposed values of modified existing rows are saved before any
                    // commit, so a failed commit can reapply them.
                    object[][] proposedValues = new object[_controllerDataRows.Length][];
                    for (int i = 0; i < sortOrder.Count; ++i)
                    {
                        int dataRowIndex = sortOrder[i];
                        if (this.GetRowEditState(dataRowIndex) == RowEditState.Modified &&
                            _controllerDataRows[dataRowIndex].HasVersion(DataRowVersion.Proposed))
                        {
                            proposedValues[dataRowIndex] = DataUtils.GetRowValues(_controllerDataRows[dataRowIndex], null, DataRowVersion.Proposed);
                        }
                    }

                    int position = -1;
                    try
                    {
                        // Rows in the Unchanged state are this set's new rows and are first added
                        // to their table. Every row is then committed in the order returned by
                        // GetSortOrder.
                        for (position = 0; position < sortOrder.Count; ++position)
                        {
                            int dataRowIndex = sortOrder[position];
                            if (_controllerDataRows[dataRowIndex] != null)
                            {
                                if (this.GetRowEditState(dataRowIndex) == RowEditState.Unchanged)
                                {
                                    this.GetTable(dataRowIndex).Rows.Add(_controllerDataRows[dataRowIndex]);
                                }
                                _controllerDataRows[dataRowIndex].EndEdit();
                            }
                        }
                    }
                    catch
                    {
                        // Walks back from the failing position. Modified rows get their original
                        // values committed and their proposed values reopened, rows already added
                        // are removed and replaced by a detached copy of the created row's values,
                        // and then the exception is rethrown.
                        for (int i = position; i >= 0; --i)
                        {
                            int dataRowIndex = sortOrder[i];
                            if (this.GetRowEditState(dataRowIndex) == RowEditState.Modified)
                            {
                                if (proposedValues[dataRowIndex] != null)
                                {
                                    this.RestoreRow(_controllerDataRows[dataRowIndex], _originalValues[dataRowIndex], proposedValues[dataRowIndex]);
                                }
                                else
                                {
                                    _controllerDataRows[dataRowIndex].BeginEdit();
                                }
                            }
                            else if (this.GetRowEditState(dataRowIndex) == RowEditState.Unchanged &&
                                _controllerDataRows[dataRowIndex].RowState != DataRowState.Detached)
                            {
                                DataTable table = this.GetTable(dataRowIndex);
                                DataRow row = table.NewRow();
                                row.ItemArray = _createdDataRows[dataRowIndex].ItemArray;
                                table.Rows.Remove(_controllerDataRows[dataRowIndex]);
                                _controllerDataRows[dataRowIndex] = row;
                                _createdDataRows[dataRowIndex] = row;
                            }
                        }
                        throw;
                    }

                    ICollection<DataRow> addedRows = null;
                    ICollection<DataRow> removedRows = null;
                    // In Always mode the whole slot array is passed as added. In OnDemand mode a
                    // slot whose row object differs from the snapshot reports the new row as added
                    // and the old one as removed; for example, swapping row A for B reports B
                    // added and A removed.
                    if (this.EditMode == FetchMode2.Always)
                    {
                        addedRows = _controllerDataRows;
                    }
                    else
                    {
                        for (int i = 0; i < _controllerDataRows.Length; ++i)
                        {
                            if (!object.ReferenceEquals(_controllerDataRows[i], _originalDataRows[i]))
                            {
                                if (_controllerDataRows[i] != null)
                                {
                                    if (addedRows == null)
                                    {
                                        addedRows = new Collection<DataRow>();
                                    }
                                    addedRows.Add(_controllerDataRows[i]);
                                }
                                if (_originalDataRows[i] != null)
                                {
                                    if (removedRows == null)
                                    {
                                        removedRows = new Collection<DataRow>();
                                    }
                                    removedRows.Add(_originalDataRows[i]);
                                }
                            }
                        }
                    }

                    if (addedRows != null || removedRows != null)
                    {
                        this.Controller.NotifyRowAdapters(this, addedRows, removedRows);
                    }
                }
                catch
                {
                    // Any failure in the commit phase tells the controller the edit was cancelled
                    // and rethrows, without resetting the edit state.
                    this.Controller.OnRowCancelEdit(this);
                    throw;
                }

                this.ResetEdit();
                this.Controller.OnRowEndEdit(this);
            }
            else
            {
                this.ResetEdit();
            }
        }
        finally
        {
            _endingEdit = false;
        }

        // Reached only when no exception escaped; by then ResetEdit has set EditMode to Never, so
        // the controller hears that the edit ended.
        if (this.EditMode == FetchMode2.Never)
        {
            this.Controller.NotifyRowStatus(this, false);
        }
    }

    /// <summary>
    /// Cancels pending edits on existing rows. In OnDemand mode it also restores the slot
    /// references from the snapshot, while in Always mode the new rows stay in their slots. It then
    /// notifies the controller, resets, and reports the edit finished.
    /// </summary>
    private void CancelEdit()
    {
        if (this.EditMode == FetchMode2.Never)
        {
            return;
        }

        for (int i = 0; i < _controllerDataRows.Length; ++i)
        {
            if (this.GetRowEditState(i) == RowEditState.Modified)
            {
                _controllerDataRows[i].CancelEdit();
            }
            if (this.EditMode == FetchMode2.OnDemand)
            {
                _controllerDataRows[i] = _originalDataRows[i];
            }
        }

        this.Controller.OnRowDeleted(this);
        this.ResetEdit();
        this.Controller.NotifyRowStatus(this, false);
    }

    private void Remove()
    {
        this.Controller.OnRowRemoved(this);
    }

    /// <summary>
    /// Must not run in Never. It allocates fresh edit arrays sized to the slot count; only OnDemand
    /// records the existing row references and their Current values.
    /// </summary>
    private void PrepareEdit()
    {
        if (this.EditMode == FetchMode2.Never) throw new InvalidOperationException();

        this.CreateDataRowsIfNotExist();
        _createdDataRows = new DataRow[_controllerDataRows.Length];
        _changedColumns = new Dictionary<ColumnBinding, ColumnBinding>();
        _originalValues = new object[_controllerDataRows.Length][];

        if (this.EditMode == FetchMode2.OnDemand)
        {
            _originalDataRows = new DataRow[_controllerDataRows.Length];
            for (int i = 0; i < _controllerDataRows.Length; ++i)
            {
                _originalDataRows[i] = _controllerDataRows[i];
                if (_controllerDataRows[i] != null)
                {
                    _originalValues[i] = DataUtils.GetRowValues(_controllerDataRows[i], null, DataRowVersion.Current);
                }
            }
        }
    }

    /// <summary>
    /// Drops all edit-only arrays; GetRowEditState must not be used again until the next
    /// PrepareEdit.
    /// </summary>
    private void ResetEdit()
    {
        if (this.EditMode == FetchMode2.Never) throw new InvalidOperationException();

        _createdDataRows = null;
        _originalDataRows = null;
        _originalValues = null;
        _changedColumns = null;
        this.EditMode = FetchMode2.Never;
        _hasChanges = false;
    }

    /// <summary>
    /// Walks the join tree depth-first from viewNode. For one-to-many joins this node is the
    /// parent, otherwise the joined node is. Where both rows exist, each parent key value that
    /// differs from the child's is copied into the child row, opening an edit on it.
    /// </summary>
    private void ReloadRelatedData(ViewNode viewNode)
    {
        foreach (ViewJoin viewJoin in viewNode.Joins)
        {
            ViewNode parentNode;
            ViewNode childNode;
            if (viewJoin.IsOneToMany)
            {
                parentNode = viewNode;
                childNode = viewJoin.ChildNode;
            }
            else
            {
                parentNode = viewJoin.ChildNode;
                childNode = viewNode;
            }
            DataColumn[] parentColumns = viewJoin.JoinRelation.ParentColumns;
            DataColumn[] childColumns = viewJoin.JoinRelation.ChildColumns;

            int parentIndex = this.Controller.FindTableIndex(parentNode.TableAlias);
            int childIndex = this.Controller.FindTableIndex(childNode.TableAlias);

            DataRow parentRow = _controllerDataRows[parentIndex];
            DataRow childRow = _controllerDataRows[childIndex];

            if (parentRow != null && childRow != null)
            {
                for (int i = 0; i < parentColumns.Length; ++i)
                {
                    object value = parentRow[parentColumns[i]];
                    if (!value.Equals(childRow[childColumns[i]]))
                    {
                        childRow.BeginEdit();
                        childRow[childColumns[i]] = value;
                    }
                }
            }
            ReloadRelatedData(viewJoin.ChildNode);
        }
    }

    /// <summary>
    /// Copies only the columns written in this edit that belong to this node, from the current row
    /// to targetRow, so typed values survive when the node's row is swapped.
    /// </summary>
    private void CopyChangedValues(DataRow targetRow, int viewNodeIndex)
    {
        DataRow currentRow = _controllerDataRows[viewNodeIndex];
        if (targetRow == null || currentRow == null || object.ReferenceEquals(targetRow, currentRow))
        {
            return;
        }

        ColumnBinding[] changedColumns = this.GetChangedColumns();
        targetRow.BeginEdit();
        foreach (ColumnBinding column in changedColumns)
        {
            if (column.Index == viewNodeIndex)
            {
                targetRow[column.DataColumn] = currentRow[column.DataColumn];
            }
        }
    }

    /// <summary>
    /// Marking the same column twice keeps a single entry.
    /// </summary>
    private void MarkChanged(ColumnBinding column)
    {
        _changedColumns[column] = column;
    }

    private ColumnBinding[] GetChangedColumns()
    {
        ColumnBinding[] columns = new ColumnBinding[_changedColumns.Keys.Count];
        _changedColumns.Keys.CopyTo(columns, 0);
        return columns;
    }

    private DataRow CreateDataRow(DataTable table)
    {
        return table.NewRow();
    }

    /// <summary>
    /// Commits currentValues so the Current version is back to the pre-edit values, then reopens an
    /// edit and restores the proposed values as pending. The column lock is released in finally
    /// even if a set fails.
    /// </summary>
    private void RestoreRow(DataRow row, object[] currentValues, object[] proposedValues)
    {
        TableColumnLock columnLock = new TableColumnLock(row.Table);
        try
        {
            if (!row.HasVersion(DataRowVersion.Proposed))
            {
                row.BeginEdit();
            }
            DataUtils.SetRowValues(row, currentValues, false);
            row.EndEdit();
            row.BeginEdit();
            DataUtils.SetRowValues(row, proposedValues, false);
        }
        finally
        {
            columnLock.Release();
        }
    }

    #endregion

    /// <summary>
    /// Result of GetRowEditState; see its comment for how each state is decided.
    /// </summary>
    private enum RowEditState
    {
        Empty,
        Modified,
        Unchanged,
    }
}
