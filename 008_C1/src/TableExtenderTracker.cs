/*
 * Listens to one DataTable's events on behalf of a DataSetCoordinator. Before adds, changes and
 * deletes, and before column edits, it checks rows and values against constraint expressions from
 * the coordinator's schema extender. It then passes row, clear and column-collection events on to
 * registered IRowChangeListener objects and wraps adds and changes in the coordinator's
 * BeginUpdate/EndUpdate. A suspend counter turns validation off, and a pending flag, exposed as
 * HasChanges, is driven through the ITableExtender setters. A set of tracked rows controls when a
 * TableColumnLock is taken or released, and unique columns are derived lazily from the table's
 * keys and constraints.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using System.Data;
using System.ComponentModel;
using System;
using System.Globalization;
using System.Data.Common;

internal class TableExtenderTracker : ITableExtender {
  private readonly DataSetCoordinator coordinator;
  private readonly System.Data.DataTable table;
  /// <summary>
  /// Raised by SetEnabled(true) and cleared by SetEnabled(false); SetAutoFetch and SetSerializable
  /// compare their argument against it.
  /// </summary>
  private bool pending;
  /// <summary>
  /// Separate flag so the coordinator is asked for the adapter only once, even if it returns null.
  /// </summary>
  private bool adapterResolved;
  private System.Data.Common.DbDataAdapter adapter;
  /// <summary>
  /// Raised by SetAutoFetch(true) and lowered by SetEnabled(true); only a value above zero suspends
  /// validation.
  /// </summary>
  private int suspendCount;
  private readonly TableExtenderTracker.RowMapState rowMaps;
  /// <summary>
  /// Cache rebuilt by ResolveUniqueColumns when empty; readOnlyUniqueColumns wraps this same list,
  /// so callers holding it see later changes.
  /// </summary>
  private readonly System.Collections.Generic.List<System.Data.DataColumn> uniqueColumns;
  private readonly System.Collections.ObjectModel.ReadOnlyCollection<System.Data.DataColumn> readOnlyUniqueColumns;
  /// <summary>
  /// Non-null only between AcquireColumnLock and ReleaseColumnLock; while set, OnColumnChanging
  /// consults its nullable-column list.
  /// </summary>
  private TableColumnLock columnLock;
  private readonly System.Collections.ObjectModel.Collection<IRowChangeListener> listeners = new System.Collections.ObjectModel.Collection<IRowChangeListener>();
  /// <summary>
  /// Used as a set: each row maps to itself.
  /// </summary>
  private readonly System.Collections.Generic.Dictionary<System.Data.DataRow, System.Data.DataRow> trackedRows = new System.Collections.Generic.Dictionary<System.Data.DataRow, System.Data.DataRow>();
  public TableExtenderTracker(DataSetCoordinator coordinator, System.Data.DataTable table) {
    if (((coordinator == null) 
          || (table == null))) {
      throw new System.ArgumentNullException();
    }
 
    this.coordinator = coordinator;
    this.table = table;
    this.uniqueColumns = new System.Collections.Generic.List<System.Data.DataColumn>();
    this.readOnlyUniqueColumns = new System.Collections.ObjectModel.ReadOnlyCollection<System.Data.DataColumn>(this.uniqueColumns);
    this.rowMaps = new TableExtenderTracker.RowMapState(this);
    // Subscribing last ensures every field is assigned before any table event can reach the
    // handlers.
    this.AttachEvents();
  }
 
  void ITableExtender.AddRowListener(IRowChangeListener listener) {
    if ((listener == null)) {
      throw new System.ArgumentNullException();
    }
 
    // A listener registered twice is kept once.
    if ((this.GetListeners().Contains(listener) == false)) {
      this.GetListeners().Add(listener);
    }
  }
 
  void ITableExtender.RemoveRowListener(IRowChangeListener listener) {
    // Removing a listener that was never added does nothing.
    this.GetListeners().Remove(listener);
  }
 
  System.Data.DataTable ITableExtender.Table { get {
    return this.GetDataTable();
  } }
 
  System.Data.Common.DbDataAdapter ITableExtender.Adapter { get {
    if ((this.adapterResolved == false)) {
      this.adapter = this.CreateAdapter();
      this.adapterResolved = true;
    }
 
    return this.adapter;
  } }
 
  C1.C1DataExtender.SchemaExtender.DataTableExtender ITableExtender.Extender { get {
    return this.FindTableExtender();
  } }
 
  bool ITableExtender.HasChanges { get {
    return this.IsPending();
  } }
 
  /// <summary>
  /// True raises the suspend count; false leaves it unchanged. Either way, OnTrackerEnabled fires
  /// only when the value differs from pending; for example, with pending false, SetAutoFetch(true)
  /// moves the count from 0 to 1 and notifies.
  /// </summary>
  void ITableExtender.SetAutoFetch(bool value) {
    if (value) {
      this.suspendCount = (this.suspendCount + 1);
    }
 
    if ((value != this.pending)) {
      this.GetCoordinator().OnTrackerEnabled(this);
    }
  }
 
  /// <summary>
  /// True lowers the suspend count and sets pending; false only clears pending. OnTrackerActivated
  /// fires just when pending actually flips.
  /// </summary>
  void ITableExtender.SetEnabled(bool value) {
    if (value) {
      this.suspendCount = (this.suspendCount - 1);
      if ((this.pending == false)) {
        this.pending = true;
        this.GetCoordinator().OnTrackerActivated(this);
      }
 
      return;
    }
 
    if ((this.pending == true)) {
      this.pending = false;
      this.GetCoordinator().OnTrackerActivated(this);
    }
  }
 
  void ITableExtender.SetSerializable(bool value) {
    if ((value != this.pending)) {
      this.GetCoordinator().OnTrackerDisabled(this);
    }
  }
 
  System.Globalization.CultureInfo ITableExtender.Culture { get {
    return this.GetTableLocale();
  } }
 
  bool ITableExtender.IsReadOnly { get {
    // Reports the table's CaseSensitive setting.
    return this.GetCaseSensitive();
  } }
 
  bool ITableExtender.IsTemplate { get {
    // True while at least one row is tracked.
    return this.HasTrackedRows();
  } }
 
  bool ITableExtender.ContainsRow(System.Data.DataRow row) {
    return this.ContainsTrackedRow(row);
  }
 
  System.Collections.Generic.IList<System.Data.DataColumn> ITableExtender.GetColumns() {
    return this.ResolveUniqueColumns();
  }
 
  /// <summary>
  /// Handles both RowChanging and RowDeleting. A failing constraint throws from ValidateRow before
  /// any listener hears of the change.
  /// </summary>
  private void OnRowChanging(object sender, System.Data.DataRowChangeEventArgs args) {
    if (((this.IsSuspended() == false) 
                && (((args.Action == System.Data.DataRowAction.Add) 
                || (args.Action == System.Data.DataRowAction.Change)) 
                || (args.Action == System.Data.DataRowAction.Delete)))) {
      this.ValidateRow(args.Row);
    }
 
    // Commit actions reach listeners only when rows are tracked and this row is detached.
    bool detached = (this.HasTrackedRows() 
                && DataUtils.IsDetachedRow(args.Row));
    if ((detached 
                || (args.Action != System.Data.DataRowAction.Commit))) {
      this.NotifyRowChanging(args);
    }
 
    // Pairs with the EndUpdate in OnRowChanged, which runs for the same two actions.
    if (((args.Action == System.Data.DataRowAction.Add) 
                || (args.Action == System.Data.DataRowAction.Change))) {
      this.GetCoordinator().BeginUpdate();
    }
  }
 
  private void OnRowChanged(object sender, System.Data.DataRowChangeEventArgs args) {
    if (((args.Action == System.Data.DataRowAction.Add) 
                || (args.Action == System.Data.DataRowAction.Change))) {
      // The indexer overwrites, so a row seen again does not throw.
      this.GetRowMaps().GetRowLookup()[args.Row] = args.Row;
      this.GetCoordinator().EndUpdate();
    }
 
    bool detached = (this.HasTrackedRows() 
                && DataUtils.IsDetachedRow(args.Row));
    // Unlike ReleaseRow, this path removes the row without releasing the column lock.
    if (detached) {
      this.GetTrackedRows().Remove(args.Row);
    }
 
    if ((detached 
                || (args.Action != System.Data.DataRowAction.Commit))) {
      this.NotifyRowChanged(args);
    }
  }
 
  private void OnColumnChanging(object sender, System.Data.DataColumnChangeEventArgs args) {
    if ((this.IsSuspended() == false)) {
      // The conversion below works on this local copy; args.ProposedValue itself is left
      // unchanged.
      object value = args.ProposedValue;
      // Throws only when a lock exists, the value counts as null to StringHelper, and this column
      // is the lock's single nullable column.
      if (((((this.columnLock != null) 
                  && StringHelper.IsNullValue(value)) 
                  && (this.columnLock.State.NullableColumns.Count == 1)) 
                  && this.columnLock.State.NullableColumns.Contains(args.Column))) {
        throw new System.Data.NoNullAllowedException();
      }
 
      // Converts to the column's type using the table locale, so validation sees a typed value.
      StringHelper.ConvertValue(ref value, args.Column.DataType, this.GetTableLocale());
      this.ValidateColumn(args.Row, args.Column, value);
    }
  }
 
  private void OnColumnChanged(object sender, System.Data.DataColumnChangeEventArgs args) {
  }
 
  /// <summary>
  /// Leaves the suspend count as it is, but tells the coordinator if pending is currently true.
  /// </summary>
  private void OnTableClearing(object sender, System.Data.DataTableClearEventArgs args) {
    ((ITableExtender)(this)).SetAutoFetch(false);
  }
 
  /// <summary>
  /// Empties tracked rows and the unique-column cache, releases the lock and clears pending before
  /// anyone is notified, so listeners see the reset state.
  /// </summary>
  private void OnTableCleared(object sender, System.Data.DataTableClearEventArgs args) {
    this.GetTrackedRows().Clear();
    this.uniqueColumns.Clear();
    this.ReleaseColumnLock();
    ((ITableExtender)(this)).SetEnabled(false);
    this.NotifyTableCleared(args);
  }
 
  private void OnColumnsChanged(object sender, System.ComponentModel.CollectionChangeEventArgs args) {
    this.NotifyColumnsChanged(args);
  }
 
  /// <summary>
  /// The column lock is released once the last tracked row is gone.
  /// </summary>
  internal void ReleaseRow(System.Data.DataRow row) {
    if (((row != null) 
                && this.HasTrackedRows())) {
      this.GetTrackedRows().Remove(row);
      if ((this.HasTrackedRows() == false)) {
        this.ReleaseColumnLock();
      }
    }
  }
 
  /// <summary>
  /// Takes the lock only while no rows are tracked, and only for a non-null row.
  /// </summary>
  internal void OnRowMapEmpty(System.Data.DataRow row) {
    if (((row != null) 
                && (this.GetTrackedRows().Count == 0))) {
      this.AcquireColumnLock();
    }
  }
 
  internal void TrackRow(System.Data.DataRow row) {
    if ((row != null)) {
      // Re-tracking the same row adds no duplicate.
      this.GetTrackedRows()[row] = row;
    }
  }
 
  private void NotifyRowChanging(System.Data.DataRowChangeEventArgs args) {
    foreach (IRowChangeListener listener in this.GetListeners()) {
      listener.RowChanging(args);
    }
  }
 
  private void NotifyRowChanged(System.Data.DataRowChangeEventArgs args) {
    foreach (IRowChangeListener listener in this.GetListeners()) {
      listener.RowChanged(args);
    }
  }
 
  private void NotifyTableCleared(System.Data.DataTableClearEventArgs args) {
    // The coordinator is told before the listeners.
    this.GetCoordinator().OnTableCleared(args);
    foreach (IRowChangeListener listener in this.GetListeners()) {
      listener.TableCleared(args);
    }
  }
 
  private void NotifyColumnsChanged(System.ComponentModel.CollectionChangeEventArgs args) {
    // Iterates a copy, so a listener may add or remove listeners during this notification.
    IRowChangeListener[] snapshot = new IRowChangeListener[this.GetListeners().Count];
    this.GetListeners().CopyTo(snapshot, 0);
    foreach (IRowChangeListener listener in snapshot) {
      listener.AvailableColumnsChanged(args);
    }
  }
 
  [System.Runtime.CompilerServices.SpecialName]
  private System.Collections.Generic.Dictionary<System.Data.DataRow, System.Data.DataRow> GetTrackedRows() {
    return this.trackedRows;
  }
 
  [System.Runtime.CompilerServices.SpecialName]
  private bool HasTrackedRows() {
    return (this.trackedRows.Count > 0);
  }
 
  private bool ContainsTrackedRow(System.Data.DataRow row) {
    if (((this.HasTrackedRows() == false) 
                || (row == null))) {
      return false;
    }
 
    return this.GetTrackedRows().ContainsKey(row);
  }
 
  /// <summary>
  /// Rebuilds only when the cache is empty: primary-key columns first, then every
  /// UniqueConstraint's columns, with duplicates removed. For example, key {Id} plus a unique
  /// constraint on {Id, Code} yields Id and Code once each. A table with neither stays empty and is
  /// rescanned on every call.
  /// </summary>
  internal System.Collections.Generic.IList<System.Data.DataColumn> ResolveUniqueColumns() {
    if ((this.uniqueColumns.Count == 0)) {
      System.Collections.Generic.List<System.Data.DataColumn> columnsList = new System.Collections.Generic.List<System.Data.DataColumn>();
      columnsList.AddRange(this.GetDataTable().PrimaryKey);
      System.Data.UniqueConstraint uc;
      foreach (System.Data.Constraint item in this.GetDataTable().Constraints) {
        uc = item as System.Data.UniqueConstraint;
        if ((uc != null)) {
          columnsList.AddRange(uc.Columns);
        }
      }
 
      this.uniqueColumns.AddRange(StringHelper.RemoveDuplicates<System.Data.DataColumn>(columnsList));
    }
 
    return this.readOnlyUniqueColumns;
  }
 
  /// <summary>
  /// Merges the given columns, the primary key and the current cache. Because the cache is no
  /// longer empty afterwards, a later ResolveUniqueColumns will not add unique-constraint columns
  /// that were not already here.
  /// </summary>
  internal void AddUniqueColumns(System.Collections.Generic.IList<System.Data.DataColumn> columns) {
    if (((columns == null) 
                || (columns.Count == 0))) {
      return;
    }
 
    System.Collections.Generic.List<System.Data.DataColumn> columnsList = new System.Collections.Generic.List<System.Data.DataColumn>();
    columnsList.AddRange(columns);
    columnsList.AddRange(this.GetDataTable().PrimaryKey);
    columnsList.AddRange(this.uniqueColumns);
    this.uniqueColumns.Clear();
    this.uniqueColumns.AddRange(StringHelper.RemoveDuplicates<System.Data.DataColumn>(columnsList));
  }
 
  [System.Runtime.CompilerServices.SpecialName]
  internal System.Data.DataTable GetDataTable() {
    return this.table;
  }
 
  [System.Runtime.CompilerServices.SpecialName]
  internal bool IsPending() {
    return this.pending;
  }
 
  [System.Runtime.CompilerServices.SpecialName]
  internal C1.C1DataExtender.SchemaExtender.DataTableExtender FindTableExtender() {
    // Looks the table up by name; the result may be null, which ValidateRow allows for.
    C1.C1DataExtender.SchemaExtender.DataSetExtender schema = this.GetCoordinator().SchemaExtenderForWrite;
    return schema.Tables[this.GetDataTable().TableName];
  }
 
  [System.Runtime.CompilerServices.SpecialName]
  internal System.Globalization.CultureInfo GetTableLocale() {
    return this.GetDataTable().Locale;
  }
 
  [System.Runtime.CompilerServices.SpecialName]
  internal bool GetCaseSensitive() {
    return this.GetDataTable().CaseSensitive;
  }
 
  [System.Runtime.CompilerServices.SpecialName]
  internal TableExtenderTracker.RowMapState GetRowMaps() {
    return this.rowMaps;
  }
 
  [System.Runtime.CompilerServices.SpecialName]
  private DataSetCoordinator GetCoordinator() {
    return this.coordinator;
  }
 
  [System.Runtime.CompilerServices.SpecialName]
  private System.Collections.ObjectModel.Collection<IRowChangeListener> GetListeners() {
    return this.listeners;
  }
 
  [System.Runtime.CompilerServices.SpecialName]
  private bool IsSuspended() {
    return (this.suspendCount > 0);
  }
 
  private void AcquireColumnLock() {
    // Created at most once until released.
    if ((this.columnLock == null)) {
      this.columnLock = new TableColumnLock(this.GetDataTable(), false, true);
    }
  }
 
  private void ReleaseColumnLock() {
    if ((this.columnLock != null)) {
      this.columnLock.Release();
      this.columnLock = null;
    }
  }
 
  private System.Data.Common.DbDataAdapter CreateAdapter() {
    return this.GetCoordinator().GetAdapter(this.GetDataTable());
  }
 
  private void AttachEvents() {
    this.GetDataTable().RowChanging += new System.Data.DataRowChangeEventHandler(this.OnRowChanging);
    // Deletes go through the same handlers as changes, so Delete actions share the validation and
    // notification paths.
    this.GetDataTable().RowDeleting += new System.Data.DataRowChangeEventHandler(this.OnRowChanging);
    this.GetDataTable().RowChanged += new System.Data.DataRowChangeEventHandler(this.OnRowChanged);
    this.GetDataTable().RowDeleted += new System.Data.DataRowChangeEventHandler(this.OnRowChanged);
    this.GetDataTable().ColumnChanging += new System.Data.DataColumnChangeEventHandler(this.OnColumnChanging);
    this.GetDataTable().ColumnChanged += new System.Data.DataColumnChangeEventHandler(this.OnColumnChanged);
    this.GetDataTable().TableClearing += new System.Data.DataTableClearEventHandler(this.OnTableClearing);
    this.GetDataTable().TableCleared += new System.Data.DataTableClearEventHandler(this.OnTableCleared);
    this.GetDataTable().Columns.CollectionChanged += new System.ComponentModel.CollectionChangeEventHandler(this.OnColumnsChanged);
  }
 
  /// <summary>
  /// The row-level constraint is checked first; then each column is checked against its current
  /// value in the row.
  /// </summary>
  private void ValidateRow(System.Data.DataRow row) {
    C1.C1DataExtender.SchemaExtender.DataTableExtender tableExtender = this.FindTableExtender();
    if (((tableExtender == null) 
                || (tableExtender.ConstraintExpression.Expression.IsDefined == false))) {
      return;
    }
 
    // The evaluator must be a RowExpressionEvaluator2, or this cast throws InvalidCastException.
    RowExpressionEvaluator2 evaluator = ((RowExpressionEvaluator2)(tableExtender.ConstraintExpression.Expression.Evaluator));
    bool valid = evaluator.IsTrue(row);
    if ((valid == false)) {
      throw new RowConstraintException(tableExtender.ConstraintExpression.ErrorDescription);
    }
 
    foreach (System.Data.DataColumn column in this.GetDataTable().Columns) {
      this.ValidateColumn(row, column, row[column]);
    }
  }
 
  private void ValidateColumn(System.Data.DataRow row, System.Data.DataColumn column, object value) {
    C1.C1DataExtender.SchemaExtender.DataSetExtender schema = this.GetCoordinator().SchemaExtenderForWrite;
    C1.C1DataExtender.SchemaExtender.DataColumnExtender columnExtender = schema.GetColumnExtender(column);
    if (((columnExtender == null) 
                || (columnExtender.ConstraintExpression.Expression.IsDefined == false))) {
      return;
    }
 
    // The evaluator must be a ColumnExpressionEvaluator, or this cast throws InvalidCastException.
    ColumnExpressionEvaluator evaluator = ((ColumnExpressionEvaluator)(columnExtender.ConstraintExpression.Expression.Evaluator));
    bool valid = evaluator.IsValid(row, column, value);
    if ((valid == false)) {
      throw new ColumnConstraintException(columnExtender.ConstraintExpression.ErrorDescription);
    }
  }
 
  /// <summary>
  /// Two lookups for the owning tracker: rowLookup is filled by OnRowChanged, and valueLookup
  /// accepts single values or object[] tuples as keys.
  /// </summary>
  internal class RowMapState {
    private readonly TableExtenderTracker owner;
    private readonly System.Collections.Generic.Dictionary<object, object> valueLookup;
    private readonly System.Collections.Generic.Dictionary<System.Data.DataRow, System.Data.DataRow> rowLookup = new System.Collections.Generic.Dictionary<System.Data.DataRow, System.Data.DataRow>();
    internal RowMapState(TableExtenderTracker owner) {
      if ((owner == null)) {
        throw new System.ArgumentException();
      }
 
      this.owner = owner;
      this.valueLookup = new System.Collections.Generic.Dictionary<object, object>(new TableExtenderTracker.RowMapState.ArrayAwareComparer());
    }
 
    [System.Runtime.CompilerServices.SpecialName]
    internal System.Collections.Generic.Dictionary<System.Data.DataRow, System.Data.DataRow> GetRowLookup() {
      return this.rowLookup;
    }
 
    [System.Runtime.CompilerServices.SpecialName]
    internal System.Collections.Generic.Dictionary<object, object> GetValueLookup() {
      return this.valueLookup;
    }
 
    /// <summary>
    /// Lets object[] keys match by content, so two arrays holding equal values in the same order
    /// find the same entry.
    /// </summary>
    private class ArrayAwareComparer : System.Collections.Generic.IEqualityComparer<object> {
      bool System.Collections.Generic.IEqualityComparer<System.Object>.Equals(object x, object y) {
        object[] left = x as object[];
        object[] right = y as object[];
        if (((left != null) 
                    && (right != null))) {
          return System.Linq.Enumerable.SequenceEqual(left, right);
        }
 
        // An array compared with a non-array, or two non-arrays, falls back to default equality.
        return ArrayAwareComparer.DefaultComparer.Equals(x, y);
      }
 
      int System.Collections.Generic.IEqualityComparer<System.Object>.GetHashCode(object obj) {
        if ((obj != null)) {
          object[] key = obj as object[];
          if ((key == null)) {
            return ArrayAwareComparer.DefaultComparer.GetHashCode(obj);
          }
 
          return this.CombineHashCodes(key);
        }
 
        // A null key hashes to 0.
        return 0;
      }
 
      /// <summary>
      /// Each element after the first is rotated left by its index before the XOR, so order
      /// matters: [a, b] gives h(a) XOR rotl(h(b), 1), while [b, a] gives h(b) XOR rotl(h(a), 1).
      /// C# masks uint shift counts to five bits, so rotations repeat every 32 elements. An empty
      /// array throws IndexOutOfRangeException on values[0].
      /// </summary>
      private int CombineHashCodes(object[] values) {
        int hash = ArrayAwareComparer.DefaultComparer.GetHashCode(values[0]);
        for (int i = 1; (i < values.Length); i = (i + 1)) {
          uint part = ((uint)(ArrayAwareComparer.DefaultComparer.GetHashCode(values[i])));
          part = (((part << i) | (part >> (32 - i))));
          hash = ((int)((hash ^ part)));
        }
 
        return hash;
      }
 
      private static readonly System.Collections.Generic.EqualityComparer<System.Object> DefaultComparer = System.Collections.Generic.EqualityComparer<System.Object>.Default;
    }
  }
}
