/*
 * Keeps a flattened, sorted view over several DataTables joined by a view model, and tells
 * registered listeners about schema resets, view refreshes and single row changes. Each view row
 * (ViewRowSet) holds one DataRow per base table alias and is built by walking the chain of main
 * nodes from the root, with lookup joins checked along the way. The lifecycle is a state machine
 * driven through SetState: leaving Detached runs Setup, and entering Detached runs Teardown.
 * DataRow events and row edit callbacks gather the touched DataRows in a RowChangeTracker2, and
 * ProcessRowChanges then removes, reindexes or adds view rows by comparing key snapshots.
 * Notifications raised while a defer level is open are held back and fired once when the level
 * closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using C1.C1DataExtender;

internal partial class ViewController : CompositeViewAdapter, DataSetOwner
{
  /// <summary>
  /// Set once by the constructor and never null after it.
  /// </summary>
  private readonly ViewSetManager session;
  /// <summary>
  /// Starts as Detached, because that member of ViewState has the value 0.
  /// </summary>
  private ViewController.ViewState state;
  /// <summary>
  /// Cached result of GetCacheStatus. Null means it is not computed yet. Teardown resets it, and it
  /// is never stored while the view is Detached.
  /// </summary>
  private Nullable<CacheStatus> cacheStatus = null;
  /// <summary>
  /// The constructor switches this to Manual when the session shows errors, so nothing is fetched
  /// until Fetch is called.
  /// </summary>
  private FetchMode fetchMode = FetchMode.Automatic;
  /// <summary>
  /// Holds one tracker per distinct DataTable of the view nodes. Setup creates them and Teardown
  /// disposes them. Each tracker maps DataRows back to the view rows that contain them.
  /// </summary>
  private readonly TableRowTrackerCollection trackers = new TableRowTrackerCollection ();
  private readonly C1ViewModel viewModel;
  private readonly ViewRowKeySet rows;
  private readonly ViewColumnCollection columns;
  private readonly Collection<IViewListener> listeners = new Collection<IViewListener> ();
  /// <summary>
  /// Non-null only between BeginTracking and EndTracking or CancelTracking. Only one tracking
  /// session can be open at a time.
  /// </summary>
  private RowChangeTracker2 tracker;
  /// <summary>
  /// Nesting counter for suppressed DataRow events. While it is above zero, HandleRowChanged and
  /// HandleRowChanging ignore their input.
  /// </summary>
  private int suspendCount;
  /// <summary>
  /// Empty while Detached. CreatePrimaryKey fills it during Setup.
  /// </summary>
  private ColumnBinding[] primaryKeyColumns = new ColumnBinding[0];
  /// <summary>
  /// True only while RefreshView runs the view model's structure change, so that
  /// RefreshIfNotRefreshing does not reattach in the middle of it.
  /// </summary>
  private bool refreshing;
  private readonly BaseTableCollection baseTables = new BaseTableCollection ();
  /// <summary>
  /// Lazily computed order of base table indexes. Teardown clears it.
  /// </summary>
  private ReadOnlyCollection<int> sortOrder;
  /// <summary>
  /// Set when a schema reset was requested while deferring. EndDefer raises it later.
  /// </summary>
  private bool resetPending;
  /// <summary>
  /// Set when a view refresh was requested while deferring. EndDefer raises it later.
  /// </summary>
  private bool refreshPending;
  private int deferLevel;
  /// <summary>
  /// Passed into the ViewModelBinding that BeginRefresh builds.
  /// </summary>
  private bool autoRefresh = true;

  public ViewController (ViewSetManager session)
  {
    if (session == null)
    {
      // The session is required, because every fetch and table lookup goes through it.
      throw new ArgumentNullException ();
    }
    this.session = session;
    // The view model, row set and column collection each receive this controller as their owner.
    viewModel = new C1ViewModel (this);
    rows = new ViewRowKeySet (this);
    columns = new ViewColumnCollection (this);
    if (session.ShowErrors)
    {
      fetchMode = FetchMode.Manual;
    }
  }

  public ViewSetManager GetSession ()
  {
    return session;
  }

  internal ViewController.ViewState GetState ()
  {
    return state;
  }

  internal CacheStatus GetCacheStatus ()
  {
    // Computed on demand. The status is Fetchable only if every view node has a table whose
    // extender in the current set has an adapter with a select command. The first node that fails
    // sets NotFetchable and stops the loop.
    if (!cacheStatus.HasValue)
    {
      CacheStatus status = CacheStatus.Fetchable;
      foreach (ViewNode node in GetDataViewModel ().AllViewNodes)
      {
        if (node.Table == null)
        {
          status = CacheStatus.NotFetchable;
          break;
        }
        ITableExtender extender = GetSession ().CurrentSet.GetTable (node.Table.TableName);
        if (extender == null || extender.Adapter == null || extender.Adapter.SelectCommand == null)
        {
          status = CacheStatus.NotFetchable;
          break;
        }
      }
      // A status computed while Detached is returned but not cached, so the next call computes it
      // again.
      if (GetState () != ViewState.Detached)
      {
        cacheStatus = status;
      }
      else
      {
        return status;
      }
    }
    return cacheStatus.HasValue ? cacheStatus.Value : CacheStatus.NotFetchable;
  }

  internal BaseTableCollection GetBaseTables ()
  {
    return baseTables;
  }

  internal int FindTableIndex (string tableAlias)
  {
    return GetBaseTables ().IndexOfKey (tableAlias);
  }

  internal int GetTableCount ()
  {
    return GetBaseTables ().Count;
  }

  internal ColumnBinding[] GetPrimaryKeyColumns ()
  {
    return primaryKeyColumns;
  }

  /// <summary>
  /// Uses the culture of the first tracker's source when trackers exist, which is only between
  /// Setup and Teardown. Otherwise it uses the session's culture.
  /// </summary>
  internal CultureInfo ResolveCulture ()
  {
    if (Trackers.Count > 0)
    {
      return Trackers [0].GetSource ().Culture;
    }
    return GetSession ().Culture;
  }

  /// <summary>
  /// Follows the same pattern as ResolveCulture: it reads the first tracker source's IsReadOnly
  /// value, or the session's IsAutoFetchActive when no trackers exist.
  /// </summary>
  internal bool IsCaseSensitive
  {
    get
    {
      if (Trackers.Count > 0)
      {
        return Trackers [0].GetSource ().IsReadOnly;
      }
      return GetSession ().IsAutoFetchActive;
    }
  }

  /// <summary>
  /// Returns the base table indexes ordered by the value the current set's RowCounts holds for each
  /// table, smallest first. Example: three tables with counts 50, 5 and 20 sort the indexes [0,1,2]
  /// into [1,2,0]. A table missing from RowCounts makes the dictionary indexer throw
  /// KeyNotFoundException.
  /// </summary>
  internal ReadOnlyCollection<int> GetSortOrder ()
  {
    if (GetState () == ViewState.Detached)
    {
      // While Detached, an empty order is returned and nothing is cached.
      return new ReadOnlyCollection<int> (new int[0]);
    }
    if (sortOrder == null)
    {
      Dictionary<DataTable, int> tableOrder = GetSession ().CurrentSet.RowCounts;
      int[] indexes = new int[GetBaseTables ().Count];
      int[] positions = new int[GetBaseTables ().Count];
      for (int i = 0; i < GetBaseTables ().Count; i++)
      {
        indexes [i] = i;
        positions [i] = tableOrder [GetBaseTables () [i]];
      }
      // Array.Sort with a keys array and an items array reorders the indexes by their matching
      // counts.
      Array.Sort<int, int> (positions, indexes);
      sortOrder = new ReadOnlyCollection<int> (indexes);
    }
    return sortOrder;
  }

  /// <summary>
  /// Gathers the DataColumns used by the WHERE expression tree, plus those each listener requires,
  /// and removes duplicates. It returns null, never an empty list, when the model is inconsistent
  /// or nothing is found.
  /// </summary>
  internal IList<DataColumn> GetFilterColumns ()
  {
    if (!GetDataViewModel ().IsConsistent)
    {
      return null;
    }
    List<DataColumn> result = new List<DataColumn> ();
    EomColumnResolver resolver = new EomColumnResolver ();
    IList<DataColumn> found = resolver.ResolveDataColumns (GetDataViewModel ().WhereExpressionTree);
    if (found != null)
    {
      result.AddRange (found);
    }
    foreach (IViewListener listener in Listeners)
    {
      found = listener.GetRequiredBaseColumns ();
      if (found != null)
      {
        result.AddRange (found);
      }
    }
    if (result.Count == 0)
    {
      return null;
    }
    return StringHelper.Distinct<DataColumn> (result);
  }

  void CompositeViewAdapter.AddListener (IViewListener listener)
  {
    // A null listener is rejected. A listener that is already registered is not added again, so it
    // receives each notification once.
    if (listener == null)
    {
      throw new ArgumentNullException ();
    }
    if (!Listeners.Contains (listener))
    {
      Listeners.Add (listener);
    }
  }

  void CompositeViewAdapter.RemoveListener (IViewListener listener)
  {
    // Removing a listener that is not registered does nothing.
    Listeners.Remove (listener);
  }

  int CompositeViewAdapter.Count
  {
    get
    {
      return Rows.Count;
    }
  }

  CompositeRow CompositeViewAdapter.this [int index]
  {
    get
    {
      return Rows [index];
    }
  }

  FetchMode CompositeViewAdapter.FetchMode
  {
    get
    {
      return ActiveFetchMode;
    }
    set
    {
      ActiveFetchMode = value;
    }
  }

  bool CompositeViewAdapter.IsAttached
  {
    get
    {
      return GetState () != ViewState.Detached;
    }
  }

  BaseTableCollection CompositeViewAdapter.BaseTables
  {
    get
    {
      return GetBaseTables ();
    }
  }

  C1ViewModel CompositeViewAdapter.ViewModel
  {
    get
    {
      return GetDataViewModel ();
    }
  }

  ColumnBinding[] CompositeViewAdapter.PrimaryKey
  {
    get
    {
      return GetPrimaryKeyColumns ();
    }
  }

  CultureInfo CompositeViewAdapter.Culture
  {
    get
    {
      return ResolveCulture ();
    }
  }

  bool CompositeViewAdapter.CaseSensitive
  {
    get
    {
      return IsCaseSensitive;
    }
  }

  /// <summary>
  /// Starts a fetch on demand. The call does nothing when the data is not fetchable, when the view
  /// is Detached, or when a refresh is already running.
  /// </summary>
  void CompositeViewAdapter.Fetch ()
  {
    if (GetCacheStatus () == CacheStatus.NotFetchable || GetState () == ViewState.Detached || GetState () == ViewState.Refreshing)
    {
      return;
    }
    // Any other state, such as Ready or Committing, first goes back to Attached, which clears the
    // rows. In Automatic mode, entering Attached already moves on to Refreshing by itself.
    if (GetState () != ViewState.Attached)
    {
      SetState (ViewState.Attached);
    }
    // Reached in Manual mode, where entering Attached stops there. Example: Ready goes to Attached
    // and the rows are cleared; this step then goes to Refreshing.
    if (GetState () == ViewState.Attached)
    {
      SetState (GetNextState ());
    }
  }

  ColumnBinding[] CompositeViewAdapter.GetColumns ()
  {
    // Returns a new array, so callers cannot change the column collection through it.
    ColumnBinding[] result = new ColumnBinding[GetColumnCollection ().Count];
    GetColumnCollection ().CopyTo (result, 0);
    return result;
  }

  /// <summary>
  /// Creates an empty, complete row and snapshots its values. Its EditMode is Always, so AddRow
  /// does not register it with the table trackers.
  /// </summary>
  CompositeRow CompositeViewAdapter.AddNew ()
  {
    ViewRowSet row = new ViewRowSet (this);
    row.LoadMode = NodeKind.Complete;
    row.CaptureValues ();
    row.EditMode = FetchMode2.Always;
    AddRow (row);
    return row;
  }

  /// <summary>
  /// Finds the view rows that contain the DataRows related to dataRow through relation, either its
  /// children or its parents. For the base table named by tableAlias, the tracker of that table
  /// lists the view rows holding each related row. Only rows that hold the related row in that
  /// alias's slot are kept. An empty collection comes back for a removed row, an empty view, no
  /// related rows, an unknown alias or a missing tracker.
  /// </summary>
  ICollection<CompositeRow> CompositeViewAdapter.GetRelatedRows (DataRow dataRow, DataRelation relation, string tableAlias, bool children)
  {
    Collection<CompositeRow> result = new Collection<CompositeRow> ();
    if (DataUtils.IsRemovedRow (dataRow) || Rows.Count == 0)
    {
      return result;
    }
    DataRow[] relatedRows = children ? dataRow.GetChildRows (relation) : dataRow.GetParentRows (relation);
    if (relatedRows.Length == 0)
    {
      return result;
    }
    int tableIndex = GetBaseTables ().IndexOfKey (tableAlias);
    if (tableIndex < 0)
    {
      return result;
    }
    DataTable table = GetBaseTables () [tableIndex];
    TableRowTracker rowTracker = Trackers.GetByTable (table);
    if (rowTracker == null)
    {
      return result;
    }
    foreach (DataRow relatedRow in relatedRows)
    {
      ICollection<ViewRowSet> nodes = rowTracker.GetNodesForRow (relatedRow);
      foreach (ViewRowSet row in nodes)
      {
        if (row.GetRowAt (tableIndex) == relatedRow)
        {
          result.Add (row);
        }
      }
    }
    return result;
  }

  int CompositeViewAdapter.Find (object[] key)
  {
    // The key must not be null, because its Length is passed as the length to compare.
    return Rows.IndexOfKeyFromPosition (key, key.Length);
  }

  void CompositeViewAdapter.LoadColumns (IList<DataColumn> dataColumns)
  {
    // Only runs in the Ready state.
    if (dataColumns == null || dataColumns.Count == 0 || GetState () != ViewState.Ready || GetSession () == null)
    {
      return;
    }
    // DataRow events raised while the key columns are set are ignored. The finally block restores
    // the counter even if SetKeyColumns throws.
    SuspendRowEvents ();
    try
    {
      GetSession ().CurrentSet.SetKeyColumns (dataColumns);
    }
    finally
    {
      ResumeRowEvents ();
    }
  }

  bool CompositeViewAdapter.AutoRefresh
  {
    get
    {
      return AutoRefreshEnabled;
    }
    set
    {
      AutoRefreshEnabled = value;
    }
  }

  DataSet DataSetOwner.DataSet
  {
    get
    {
      return GetSession ().CurrentDataSet;
    }
  }

  void DataSetOwner.OnStructureChanged ()
  {
    RefreshIfNotRefreshing ();
  }

  void DataSetOwner.OnBindingsChanged ()
  {
    RebuildBindings ();
  }

  internal void OnInitialized ()
  {
  }

  /// <summary>
  /// Lets the view model handle the structure change with the refreshing flag set, so nested
  /// structure callbacks do not reattach. It then reattaches once. If the view model throws, the
  /// flag is still cleared, but Reattach is skipped.
  /// </summary>
  internal void RefreshView ()
  {
    refreshing = true;
    try
    {
      GetDataViewModel ().OnDataStructureChanged ();
    }
    finally
    {
      refreshing = false;
    }
    Reattach ();
  }

  internal void OnTableCollectionChanged (CollectionChangeEventArgs e)
  {
  }

  internal void ForwardCollectionChange (CollectionChangeEventArgs e)
  {
    GetDataViewModel ().HandleColumnsChanged (e);
  }

  internal void ForwardTableChange (DataTable table, CollectionChangeEventArgs e)
  {
    GetDataViewModel ().HandleTableChanged (table, e);
  }

  internal void RefreshIfNotRefreshing ()
  {
    if (!refreshing)
    {
      Reattach ();
    }
  }

  /// <summary>
  /// Does nothing while Detached, because Setup builds the columns on attach. Otherwise the columns
  /// are rebuilt and listeners receive SchemaChanged.
  /// </summary>
  internal void RebuildBindings ()
  {
    if (GetState () != ViewState.Detached)
    {
      ClearColumns ();
      CreateColumns ();
      NotifyReset ();
    }
  }

  internal void ResetColumnStates ()
  {
    foreach (ColumnBinding column in GetColumnCollection ())
    {
      column.ResetExtender ();
    }
  }

  /// <summary>
  /// Runs only in the Ready state and only while row events are not suspended. A tracker is
  /// started, seeded with this row, if none is open.
  /// </summary>
  internal void HandleRowChanged (DataRowChangeEventArgs e)
  {
    if (GetState () != ViewState.Ready)
    {
      return;
    }
    if (RowEventsSuspended)
    {
      return;
    }
    if (!IsTracking)
    {
      BeginTracking (e);
    }
    // A row counts as removed when it is deleted, or when a rollback undoes an Added row. It
    // counts as changed when the action is Change and both the Current and Proposed versions
    // exist.
    bool removed = (e.Action & DataRowAction.Delete) != 0 ||
      (e.Action & DataRowAction.Rollback) != 0 && e.Row.RowState == DataRowState.Added;
    bool changed = !removed && (e.Action & DataRowAction.Change) != 0 &&
      e.Row.HasVersion (DataRowVersion.Current) && e.Row.HasVersion (DataRowVersion.Proposed);
    if (removed || changed)
    {
      if (DataUtils.IsValidRow (e.Row))
      {
        foreach (ViewNode node in GetDataViewModel ().AllViewNodes)
        {
          // Only nodes over this row's table that hang off a parent join matter here.
          if (e.Row.Table != node.Table)
          {
            continue;
          }
          ViewJoin join = node.ParentJoin;
          if (join == null)
          {
            continue;
          }
          // A removed row always counts as a key change. A changed row counts only if a join
          // column differs between its Current and Proposed versions. For a one-to-many join these
          // are the child columns, otherwise the parent columns.
          bool keyChanged = true;
          if (changed)
          {
            keyChanged = false;
            DataColumn[] keyColumns = join.IsOneToMany ? join.JoinRelation.ChildColumns : join.JoinRelation.ParentColumns;
            foreach (DataColumn column in keyColumns)
            {
              if (DataUtils.CompareValues (e.Row [column, DataRowVersion.Current], e.Row [column, DataRowVersion.Proposed]) != 0)
              {
                keyChanged = true;
                break;
              }
            }
          }
          // The rows on the other side of the join, as they stand in the Current version, are
          // tracked so their view rows are checked again. Example: a line row whose order id goes
          // from 5 to 7 in a one-to-many join tracks order 5.
          if (keyChanged)
          {
            DataRow[] relatedRows = join.IsOneToMany
              ? e.Row.GetParentRows (join.JoinRelation, DataRowVersion.Current)
              : e.Row.GetChildRows (join.JoinRelation, DataRowVersion.Current);
            foreach (DataRow relatedRow in relatedRows)
            {
              tracker.Track (relatedRow);
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Runs only in the Ready state and only while row events are not suspended. With no tracker
  /// open, the single row is processed at once.
  /// </summary>
  internal void HandleRowChanging (DataRowChangeEventArgs e)
  {
    if (GetState () != ViewState.Ready)
    {
      return;
    }
    if (RowEventsSuspended)
    {
      return;
    }
    if (IsTracking)
    {
      // A change to the tracker's own source row closes the batch and processes everything
      // gathered. Any other row is only added to the batch.
      if (e.Row == tracker.Source)
      {
        EndTracking ();
        return;
      }
      TrackRow (e.Row);
      return;
    }
    ProcessRowChanges (e, null);
  }

  internal void OnRowBeginEdit (ViewRowSet row)
  {
    // BeginTracking throws if a tracker is already open, so edits on view rows cannot overlap.
    BeginTracking (row);
  }

  internal void OnRowEndEdit (ViewRowSet row)
  {
    EndTracking ();
  }

  internal void OnRowCancelEdit (ViewRowSet row)
  {
    CancelTracking ();
  }

  internal void NotifyRowAdapters (ViewRowSet row, ICollection<DataRow> addedRows, ICollection<DataRow> removedRows)
  {
    // For each tracker, removals are applied before additions, so a DataRow that appears in both
    // sets stays mapped to the row.
    foreach (TableRowTracker rowTracker in Trackers)
    {
      if (removedRows != null)
      {
        rowTracker.RemoveNodeFromRows (row, removedRows);
      }
      if (addedRows != null)
      {
        rowTracker.AddNodeToRows (row, addedRows);
      }
    }
  }

  internal void OnRowDeleted (ViewRowSet row)
  {
    // Only Always-mode rows, which the trackers never held, are removed directly. The Delete
    // notification passes -1 as the old index and the removed position as the new index, the same
    // order used everywhere in this class.
    if (row.EditMode == FetchMode2.Always)
    {
      int index = RemoveRow (row);
      NotifyRowChanged (row, DataRowAction.Delete, -1, index);
    }
  }

  internal void OnRowRemoved (ViewRowSet row)
  {
    DeleteSourceRows (row);
  }

  internal void NotifyRowStatus (CompositeRow row, bool flag)
  {
    NotifyExtensionsRowFlag (row, flag);
  }

  /// <summary>
  /// Does nothing while Detached. With a filter set, the comparer is rebuilt and all rows are
  /// reloaded from scratch.
  /// </summary>
  internal void ApplyFilter ()
  {
    if (GetState () != ViewState.Detached)
    {
      bool filtered = false;
      bool hasStringKey = false;
      if (GetDataViewModel ().HasFilter)
      {
        filtered = true;
      }
      else
      {
        // With no filter, the rows are re-sorted only when some primary key column yields strings.
        // Other keys leave the rows untouched.
        foreach (ColumnBinding column in GetPrimaryKeyColumns ())
        {
          if (column.ResultType == typeof (string))
          {
            hasStringKey = true;
            break;
          }
        }
      }
      if (filtered || hasStringKey)
      {
        Rows.RebuildComparer ();
        if (filtered)
        {
          ReloadRows ();
        }
        else
        {
          Rows.SortItems ();
        }
        // Listeners receive a single ViewChanged, whichever branch ran.
        NotifyRefreshed ();
      }
    }
  }

  internal void OnTableCleared (DataTableClearEventArgs e)
  {
    if (GetState () != ViewState.Detached)
    {
      // A cleared table makes the whole view reload, unless the view is Detached.
      ReloadRows ();
      NotifyRefreshed ();
    }
  }

  /// <summary>
  /// Ends a running refresh. Going from Refreshing to Ready resumes row events and loads the rows.
  /// The binding argument is not used.
  /// </summary>
  internal void OnRefreshRequested (ViewModelBinding binding)
  {
    if (GetState () == ViewState.Refreshing)
    {
      SetState (ViewState.Ready);
    }
  }

  /// <summary>
  /// Detaches, then attaches again inside one defer level, so listeners see at most one
  /// SchemaChanged and one ViewChanged at the end. If the view model is not consistent, the view
  /// stays Detached.
  /// </summary>
  private void Reattach ()
  {
    BeginDefer ();
    try
    {
      if (GetState () != ViewState.Detached)
      {
        SetState (ViewState.Detached);
      }
      if (GetState () == ViewState.Detached && GetDataViewModel ().IsConsistent)
      {
        SetState (ViewState.Attached);
      }
    }
    finally
    {
      EndDefer ();
    }
  }

  /// <summary>
  /// Requires exactly one source: either a single event or a finished tracker. Passing both or
  /// neither throws.
  /// </summary>
  private void ProcessRowChanges (DataRowChangeEventArgs e, RowChangeTracker2 changes)
  {
    if (e == null && changes == null || e != null && changes != null)
    {
      throw new ArgumentException ();
    }
    ICollection<DataRow> changedRows;
    if (e == null)
    {
      changedRows = changes.ChangedRows;
    }
    else
    {
      changedRows = new DataRow[] { e.Row };
    }
    CultureOptions options = new CultureOptions (ResolveCulture (), IsCaseSensitive);
    // Affected rows are the view rows that currently contain a changed DataRow. Rows whose joins
    // no longer validate are moved to the removal list.
    IList<ViewRowSet> affected = FindAffectedRows (changedRows);
    Collection<ViewRowSet> removed = new Collection<ViewRowSet> ();
    // The loop runs backwards because items are removed from the list during the loop.
    for (int i = affected.Count - 1; i >= 0; i--)
    {
      ViewRowSet row = affected [i];
      if (!IsRowValid (row, true))
      {
        removed.Add (row);
        affected.Remove (row);
      }
    }
    // Candidates are the view rows the changed DataRows would produce now, built without the
    // filter and keyed by their snapshots.
    ViewRowKeySet candidates = CollectCandidates (changedRows, false);
    bool[] matched = new bool[candidates.Count];
    for (int i = affected.Count - 1; i >= 0; i--)
    {
      ViewRowSet row = affected [i];
      object[] values = row.GetValues ();
      // An exact key hit with an equal snapshot keeps the row and marks that candidate as matched.
      // An exact key hit with a different snapshot removes the row.
      int index = candidates.IndexOfKeyFromPosition (values, -1);
      if (index >= 0)
      {
        if (DataUtils.CompareValueArrays (values, candidates [index].Snapshot, options.Culture, options.Flag) != 0)
        {
          affected.RemoveAt (i);
          removed.Add (row);
        }
        else
        {
          matched [index] = true;
        }
      }
      else
      {
        // A negative result is taken as the bitwise complement of the insertion point, so this
        // selects the candidate just before it. Example: -4 gives insertion point 3, which gives
        // index 2. If the first GetTrimmedLength(snapshot) values of that candidate equal the
        // row's values, the row is replaced and removed.
        index = ~index - 1;
        if (index >= 0)
        {
          object[] snapshot = candidates [index].Snapshot;
          int length = DataUtils.GetTrimmedLength (snapshot);
          if (DataUtils.CompareValueArrays (snapshot, values, length, options.Culture, options.Flag) == 0)
          {
            affected.RemoveAt (i);
            removed.Add (row);
          }
        }
      }
    }
    foreach (ViewRowSet row in removed)
    {
      int index = RemoveRow (row);
      NotifyRowChanged (row, DataRowAction.Delete, -1, index);
    }
    // The surviving rows are moved to their new sorted position. Only then is their snapshot
    // recaptured, and the Change notification carries both positions.
    foreach (ViewRowSet row in affected)
    {
      int oldIndex;
      int newIndex = Rows.ReindexItem (row, out oldIndex);
      row.CaptureValues ();
      NotifyRowChanged (row, DataRowAction.Change, oldIndex, newIndex);
    }
    // Each candidate that no existing row matched is handled here.
    for (int i = 0; i < candidates.Count; i++)
    {
      if (matched [i])
      {
        continue;
      }
      ViewRowSet candidate = candidates [i];
      object[] key = candidate.Snapshot;
      int index = Rows.IndexOfKey (key);
      // If the key already exists, the existing row is kept and nothing is added, unless that row
      // now fails the filter.
      if (index >= 0)
      {
        ViewRowSet existing = Rows [index];
        if (!PassesFilter (existing))
        {
          RemoveRow (existing);
          NotifyRowChanged (existing, DataRowAction.Delete, -1, index);
        }
      }
      else
      {
        index = ~index;
        bool found = false;
        int length = DataUtils.GetTrimmedLength (key);
        // Removes the consecutive rows at the insertion point whose snapshot begins with the
        // candidate's trimmed key. The index does not advance, because each removal shifts the
        // next row into that slot.
        while (index < Rows.Count && DataUtils.CompareValueArrays (Rows [index].Snapshot, key, length, options.Culture, options.Flag) == 0)
        {
          found = true;
          ViewRowSet existing = Rows [index];
          RemoveRow (existing);
          NotifyRowChanged (existing, DataRowAction.Delete, -1, index);
        }
        // If nothing matched there, the row just before the insertion point is checked the other
        // way round: its own trimmed key is compared against the candidate.
        if (!found)
        {
          index--;
          if (index >= 0)
          {
            ViewRowSet previous = Rows [index];
            object[] previousKey = previous.Snapshot;
            int previousLength = DataUtils.GetTrimmedLength (previousKey);
            if (DataUtils.CompareValueArrays (previousKey, key, previousLength, options.Culture, options.Flag) == 0)
            {
              RemoveRow (previous);
              NotifyRowChanged (previous, DataRowAction.Delete, -1, index);
            }
          }
        }
        // The candidate is added only if it passes the filter.
        if (PassesFilter (candidate))
        {
          candidate.LoadMode = NodeKind.Complete;
          int addedIndex = AddRow (candidate);
          NotifyRowChanged (candidate, DataRowAction.Add, -1, addedIndex);
        }
      }
    }
  }

  /// <summary>
  /// Moves an Attached view on to its next state, but only in Automatic mode and only when the data
  /// is fetchable.
  /// </summary>
  private void AdvanceIfAutomatic ()
  {
    if (ActiveFetchMode == FetchMode.Automatic && GetCacheStatus () != CacheStatus.NotFetchable && GetState () == ViewState.Attached)
    {
      SetState (GetNextState ());
    }
  }

  private void NotifyReset ()
  {
    foreach (IViewListener listener in Listeners)
    {
      listener.SchemaChanged ();
    }
  }

  private void RaiseReset ()
  {
    NotifyReset ();
  }

  private void NotifyRefreshed ()
  {
    foreach (IViewListener listener in Listeners)
    {
      listener.ViewChanged ();
    }
  }

  private void NotifyRowChanged (ViewRowSet row, DataRowAction action, int oldIndex, int newIndex)
  {
    foreach (IViewListener listener in Listeners)
    {
      listener.RowSourceChanged (row, action, oldIndex, newIndex);
    }
  }

  internal void NotifyExtensionsRowFlag (CompositeRow row, bool flag)
  {
    if (row == null)
    {
      return;
    }
    foreach (IViewListener listener in Listeners)
    {
      listener.RowIdentityChanged (row, flag);
    }
  }

  internal void CommitColumnValue (ViewRowSet row, ColumnBinding column, IViewListener listener, object value)
  {
    if (row == null || listener == null || value == null)
    {
      return;
    }
    List<ViewModelBinding> bindings = new List<ViewModelBinding> ();
    if (column != null && !column.IsExpressionColumn && column.DataColumn != null)
    {
      // For a plain data column, only the tracker at the column's index is used. A binding is made
      // only if that tracker's source does not list the column's DataColumn.
      TableRowTracker rowTracker = Trackers [column.Index];
      IList<DataColumn> tableColumns = rowTracker.GetSource ().GetColumns ();
      if (!tableColumns.Contains (column.DataColumn))
      {
        ViewModelBinding binding = CreateBinding (row.GetRowAt (column.Index), rowTracker.GetSource (), listener, value);
        if (binding != null)
        {
          bindings.Add (binding);
        }
      }
    }
    else
    {
      // For expression columns, for columns without a DataColumn and for a null column, one
      // binding is tried per tracker, using the row's DataRow at the same position.
      for (int i = 0; i < Trackers.Count; i++)
      {
        ViewModelBinding binding = CreateBinding (row.GetRowAt (i), Trackers [i].GetSource (), listener, value);
        if (binding != null)
        {
          bindings.Add (binding);
        }
      }
    }
    if (bindings.Count > 0)
    {
      // Bindings are applied with row events suspended and the session's fetch depth raised. Both
      // are undone in finally blocks, in the reverse order they were set.
      SuspendRowEvents ();
      try
      {
        GetSession ().IncrementFetchDepth ();
        try
        {
          foreach (ViewModelBinding binding in bindings)
          {
            GetSession ().ApplyColumnMapping (binding);
          }
        }
        finally
        {
          GetSession ().DecrementFetchDepth ();
        }
      }
      finally
      {
        ResumeRowEvents ();
      }
    }
  }

  /// <summary>
  /// Returns null when the slot has no DataRow, when the extender does not contain it, or when the
  /// listener gives no base row keys. Otherwise the binding is switched to the Keys context with
  /// those keys as bookmarks.
  /// </summary>
  private ViewModelBinding CreateBinding (DataRow dataRow, ITableExtender extender, IViewListener listener, object value)
  {
    if (dataRow == null || !extender.ContainsRow (dataRow))
    {
      return null;
    }
    DataTable table = extender.Table;
    IList<object> keys = listener.GetBaseRow (value, table);
    if (keys == null || keys.Count == 0)
    {
      return null;
    }
    ViewModelBinding binding = new ViewModelBinding (GetSession (), GetDataViewModel (), VirtualModeEnum.None, null, true);
    binding.State.SetActiveBinding (BindingContext.Keys);
    binding.State.SetBookmarks (keys);
    return binding;
  }

  private FetchMode ActiveFetchMode
  {
    get
    {
      return fetchMode;
    }
    set
    {
      // Setting the same value does nothing. Switching to Automatic while Attached and fetchable
      // starts the fetch at once.
      if (fetchMode != value)
      {
        fetchMode = value;
        AdvanceIfAutomatic ();
      }
    }
  }

  private bool AutoRefreshEnabled
  {
    get
    {
      return autoRefresh;
    }
    set
    {
      autoRefresh = value;
    }
  }

  /// <summary>
  /// KeySet only when at least one listener exists and none of them reports None. Example: two
  /// KeySet listeners give KeySet; adding one None listener gives None, and so does having no
  /// listeners.
  /// </summary>
  private VirtualModeEnum VirtualMode
  {
    get
    {
      bool hasListeners = false;
      foreach (IViewListener listener in Listeners)
      {
        if (listener.VirtualMode == VirtualModeEnum.None)
        {
          return VirtualModeEnum.None;
        }
        hasListeners = true;
      }
      if (!hasListeners)
      {
        return VirtualModeEnum.None;
      }
      return VirtualModeEnum.KeySet;
    }
  }

  private TableRowTrackerCollection Trackers
  {
    get
    {
      return trackers;
    }
  }

  internal C1ViewModel GetDataViewModel ()
  {
    return viewModel;
  }

  private ViewRowKeySet Rows
  {
    get
    {
      return rows;
    }
  }

  internal ViewColumnCollection GetColumnCollection ()
  {
    return columns;
  }

  private Collection<IViewListener> Listeners
  {
    get
    {
      return listeners;
    }
  }

  private void SetState (ViewController.ViewState newState)
  {
    // An unchanged state returns early, so OnStateChanged never sees equal states. The transition
    // is checked before the field changes, so a rejected move leaves the state as it was.
    if (GetState () == newState)
    {
      return;
    }
    CheckTransition (GetState (), newState);
    ViewController.ViewState oldState = GetState ();
    state = newState;
    OnStateChanged (oldState, GetState ());
  }

  /// <summary>
  /// From Detached the only move is to Attached, and from Refreshing only to Ready or Detached.
  /// Committing and Refreshing can only be entered from Attached. Every other move is allowed, for
  /// example Ready to Attached or Committing to Attached.
  /// </summary>
  private void CheckTransition (ViewController.ViewState oldState, ViewController.ViewState newState)
  {
    switch (oldState)
    {
    case ViewState.Detached:
      if (newState != ViewState.Attached)
      {
        throw new InvalidOperationException ("Inadmissible State Transition.");
      }
      break;
    case ViewState.Refreshing:
      if (newState != ViewState.Ready && newState != ViewState.Detached)
      {
        throw new InvalidOperationException ("Inadmissible State Transition.");
      }
      break;
    }
    switch (newState)
    {
    case ViewState.Committing:
      if (oldState != ViewState.Attached)
      {
        throw new InvalidOperationException ("Inadmissible State Transition.");
      }
      break;
    case ViewState.Refreshing:
      if (oldState != ViewState.Attached)
      {
        throw new InvalidOperationException ("Inadmissible State Transition.");
      }
      break;
    }
  }

  private void OnStateChanged (ViewController.ViewState oldState, ViewController.ViewState newState)
  {
    Nullable<ViewController.ViewState> nextState = null;
    bool reset = false;
    bool refreshed = false;
    // Setup runs first when leaving Detached, so trackers, base tables, columns and the key exist
    // before any rows load.
    if (oldState == ViewState.Detached)
    {
      Setup ();
      reset = true;
    }
    switch (oldState)
    {
    case ViewState.Attached:
      switch (newState)
      {
      case ViewState.Ready:
        // Going straight from Attached to Ready loads the rows only when the data is not
        // fetchable. When it is fetchable, rows load in CompleteRefresh.
        if (GetCacheStatus () == CacheStatus.NotFetchable)
        {
          LoadRows ();
          refreshed = true;
        }
        break;
      case ViewState.Committing:
        BeginCommit ();
        refreshed = true;
        break;
      }
      break;
    case ViewState.Refreshing:
      if (newState == ViewState.Detached)
      {
        CancelRefresh ();
      }
      else if (newState == ViewState.Ready)
      {
        CompleteRefresh ();
        refreshed = true;
      }
      break;
    }
    switch (newState)
    {
    case ViewState.Detached:
      Teardown ();
      reset = true;
      refreshed = true;
      break;
    // Entering Attached always empties the rows. The next state is Ready when nothing can be
    // fetched, the fetch state in Automatic mode, and otherwise none, so the view waits for Fetch.
    case ViewState.Attached:
      ClearRows ();
      if (GetCacheStatus () == CacheStatus.NotFetchable)
      {
        nextState = ViewState.Ready;
      }
      else if (ActiveFetchMode == FetchMode.Automatic)
      {
        nextState = GetNextState ();
      }
      refreshed = true;
      break;
    case ViewState.Refreshing:
      BeginRefresh ();
      break;
    case ViewState.Ready:
      refreshed = true;
      break;
    }
    // While deferring, only the pending flags are set; EndDefer raises the notifications later.
    if (reset)
    {
      if (IsDeferring)
      {
        resetPending = true;
      }
      else
      {
        RaiseReset ();
      }
    }
    if (refreshed)
    {
      if (IsDeferring)
      {
        refreshPending = true;
      }
      else
      {
        NotifyRefreshed ();
      }
    }
    // The follow-up transition runs last, after the notifications, and may recurse. Example:
    // attaching unfetchable data runs Setup, then ClearRows, raises reset and refresh, then goes
    // Attached to Ready and loads the rows.
    if (nextState.HasValue)
    {
      SetState (nextState.Value);
    }
  }

  private ViewController.ViewState GetNextState ()
  {
    if (GetCacheStatus () == CacheStatus.NotFetchable)
    {
      return ViewState.Ready;
    }
    return ViewState.Refreshing;
  }

  /// <summary>
  /// Expands every valid row of the root table into zero or more view rows. Each row's snapshot is
  /// captured before the filter runs, and only passing rows are added.
  /// </summary>
  private void LoadRows ()
  {
    ViewNode root = GetDataViewModel ().RootNode;
    DataTable table = root.Table;
    _ = GetDataViewModel ().MainViewNodes.Count;
    foreach (DataRow dataRow in table.Rows)
    {
      if (DataUtils.IsValidRow (dataRow))
      {
        List<ViewRowSet> built = BuildRows (dataRow, 0);
        foreach (ViewRowSet row in built)
        {
          row.LoadMode = NodeKind.Complete;
          row.CaptureValues ();
          if (PassesFilter (row))
          {
            AddRow (row);
          }
        }
      }
    }
  }

  private void ReloadRows ()
  {
    ClearRows ();
    LoadRows ();
  }

  /// <summary>
  /// Recursive, depth-first walk down the chain of main nodes. A null DataRow is allowed at a level
  /// only if that node's parent join is outer. The last level creates the view row, and each level
  /// above writes its own DataRow into the rows its children built.
  /// </summary>
  private List<ViewRowSet> BuildRows (DataRow dataRow, int level)
  {
    ViewNode node = GetDataViewModel ().MainViewNodes.GetNodeAt (level);
    List<ViewRowSet> result = new List<ViewRowSet> ();
    bool include = dataRow != null || node.ParentJoin != null && node.ParentJoin.JoinType == JoinTypeEnum.Outer;
    if (!include)
    {
      return result;
    }
    if (level == GetDataViewModel ().MainViewNodes.Count - 1)
    {
      ViewRowSet row = new ViewRowSet (this);
      row.SetRow (node.TableAlias, dataRow);
      bool matches = MatchLookups (node, dataRow, row);
      if (matches)
      {
        result.Add (row);
      }
      return result;
    }
    int childLevel = level + 1;
    ViewNode childNode = GetDataViewModel ().MainViewNodes.GetNodeAt (childLevel);
    DataRow[] childRows;
    if (dataRow != null)
    {
      // In a one-to-many join, a parent with no attached children yields one null placeholder. An
      // outer join then keeps the parent with an empty child slot, while an inner join drops it.
      // Example: an order with 3 lines gives 3 rows.
      if (childNode.ParentJoin.IsOneToMany)
      {
        childRows = DataUtils.RemoveDetachedRows (dataRow.GetChildRows (childNode.ParentJoin.JoinRelation));
        if (childRows.Length == 0)
        {
          childRows = new DataRow[1];
        }
      }
      else
      {
        // In the other direction, the single parent row is used, and it may be null.
        childRows = new DataRow[] { DataUtils.GetValidRow (dataRow.GetParentRow (childNode.ParentJoin.JoinRelation)) };
      }
    }
    else
    {
      childRows = new DataRow[1];
    }
    foreach (DataRow childRow in childRows)
    {
      List<ViewRowSet> built = BuildRows (childRow, childLevel);
      foreach (ViewRowSet row in built)
      {
        if (MatchLookups (node, dataRow, row))
        {
          row.SetRow (node.TableAlias, dataRow);
          result.Add (row);
        }
      }
    }
    return result;
  }

  /// <summary>
  /// Checks the node's lookup joins. The lookup row is the first attached child for one-to-many and
  /// the valid parent otherwise. An inner lookup with no row fails. A match recurses into the
  /// lookup node's own lookups. Only when all succeed is dataRow written into the node's slot.
  /// </summary>
  private bool MatchLookups (ViewNode node, DataRow dataRow, ViewRowSet row)
  {
    foreach (ViewJoin join in node.Joins)
    {
      if (join.JoinSemantics == JoinSemanticsEnum.Lookup)
      {
        DataRow lookupRow;
        if (dataRow != null)
        {
          if (join.IsOneToMany)
          {
            DataRow[] lookupRows = DataUtils.RemoveDetachedRows (dataRow.GetChildRows (join.JoinRelation));
            lookupRow = lookupRows.Length > 0 ? lookupRows [0] : null;
          }
          else
          {
            lookupRow = DataUtils.GetValidRow (dataRow.GetParentRow (join.JoinRelation));
          }
        }
        else
        {
          lookupRow = null;
        }
        if (lookupRow == null && join.JoinType == JoinTypeEnum.Inner)
        {
          return false;
        }
        if (!MatchLookups (join.ChildNode, lookupRow, row))
        {
          return false;
        }
      }
    }
    row.SetRow (node.TableAlias, dataRow);
    return true;
  }

  private ViewRowKeySet CollectCandidates (ICollection<DataRow> dataRows, bool checkFilter)
  {
    ViewRowKeySet result = new ViewRowKeySet (this);
    foreach (DataRow dataRow in dataRows)
    {
      ViewRowKeySet found = CollectCandidates (dataRow, checkFilter);
      // Merges the candidate sets of each changed row using UniqueKey uniqueness.
      result.InsertRows (found, KeyedObjectCollection<ViewRowSet>.RowUniquenessEnum.UniqueKey);
    }
    return result;
  }

  private ViewRowKeySet CollectCandidates (DataRow dataRow, bool checkFilter)
  {
    ViewRowKeySet result = new ViewRowKeySet (this);
    // An invalid DataRow gives an empty set. A table used under several aliases is handled once
    // per node.
    if (!DataUtils.IsValidRow (dataRow))
    {
      return result;
    }
    DataTable table = dataRow.Table;
    AllViewNodes2 nodes = GetDataViewModel ().AllViewNodes;
    foreach (ViewNode node in nodes)
    {
      if (node.Table == table)
      {
        List<ViewRowSet> built = BuildRowsForNode (node, dataRow, checkFilter);
        foreach (ViewRowSet row in built)
        {
          row.CaptureValues ();
        }
        result.InsertRows (built, KeyedObjectCollection<ViewRowSet>.RowUniquenessEnum.UniqueKey);
      }
    }
    return result;
  }

  /// <summary>
  /// Builds every view row in which dataRow sits in node's slot. A node that is not a main node
  /// must first satisfy its own lookups.
  /// </summary>
  private List<ViewRowSet> BuildRowsForNode (ViewNode node, DataRow dataRow, bool checkFilter)
  {
    List<ViewRowSet> result = new List<ViewRowSet> ();
    bool isMain = node.NodeSemantics == JoinSemanticsEnum.Main;
    ViewRowSet probe = new ViewRowSet (this);
    if (!isMain && !MatchLookups (node, dataRow, probe))
    {
      return result;
    }
    ViewNode current = node;
    List<DataRow> currentRows = new List<DataRow> ();
    currentRows.Add (dataRow);
    // Climbs parent joins until it reaches a main node, swapping the row set at each step for the
    // related rows, with detached rows dropped: parents for one-to-many, children otherwise.
    while (current.NodeSemantics != JoinSemanticsEnum.Main && currentRows.Count > 0)
    {
      List<DataRow> nextRows = new List<DataRow> ();
      foreach (DataRow row in currentRows)
      {
        DataRow[] related = DataUtils.RemoveDetachedRows (current.ParentJoin.IsOneToMany
          ? row.GetParentRows (current.ParentJoin.JoinRelation)
          : row.GetChildRows (current.ParentJoin.JoinRelation));
        nextRows.AddRange (related);
      }
      currentRows = nextRows;
      current = current.ParentJoin.ParentNode;
    }
    if (currentRows.Count == 0)
    {
      return result;
    }
    // From that main level, rows are built downward. Only rows that hold the original dataRow in
    // node's slot are kept. Ancestor levels are then filled in by ExpandUpward when the level is
    // not the root.
    int level = GetDataViewModel ().MainViewNodes.IndexOfNode (current);
    int tableIndex = FindTableIndex (node.TableAlias);
    foreach (DataRow row in currentRows)
    {
      List<ViewRowSet> built = BuildRows (row, level);
      foreach (ViewRowSet viewRow in built)
      {
        if (viewRow.GetRowAt (tableIndex) == dataRow)
        {
          result.Add (viewRow);
        }
      }
    }
    if (level != 0)
    {
      result = ExpandUpward (result, level);
    }
    // Rows that fail validation are dropped. The filter is also checked when checkFilter is set.
    for (int i = result.Count - 1; i >= 0; i--)
    {
      if (!IsRowValid (result [i], checkFilter))
      {
        result.RemoveAt (i);
      }
    }
    return result;
  }

  /// <summary>
  /// Fills in the main levels above level for each row. The first parent reuses the row, and each
  /// further parent gets a copy, so one row can become several. Rows with no DataRow at level, or
  /// with no parents, are dropped. The step recurses until level 0.
  /// </summary>
  private List<ViewRowSet> ExpandUpward (List<ViewRowSet> source, int level)
  {
    List<ViewRowSet> result = new List<ViewRowSet> (source.Count);
    if (level == 0)
    {
      result.AddRange (source);
      return result;
    }
    ActiveViewNodes mainNodes = GetDataViewModel ().MainViewNodes;
    ViewNode node = mainNodes.GetNodeAt (level);
    int tableIndex = FindTableIndex (node.TableAlias);
    foreach (ViewRowSet row in source)
    {
      DataRow dataRow = row.GetRowAt (tableIndex);
      if (dataRow == null)
      {
        continue;
      }
      DataRow[] parentRows;
      if (node.ParentJoin.IsOneToMany)
      {
        parentRows = DataUtils.RemoveDetachedRows (dataRow.GetParentRows (node.ParentJoin.JoinRelation));
      }
      else
      {
        parentRows = DataUtils.RemoveDetachedRows (dataRow.GetChildRows (node.ParentJoin.JoinRelation));
      }
      if (parentRows.Length > 0)
      {
        List<ViewRowSet> expanded = new List<ViewRowSet> (parentRows.Length);
        int parentLevel = level - 1;
        int parentIndex = FindTableIndex (mainNodes.GetNodeAt (parentLevel).TableAlias);
        for (int i = 0; i < parentRows.Length; i++)
        {
          ViewRowSet current;
          if (i == 0)
          {
            current = row;
          }
          else
          {
            current = new ViewRowSet (this);
            row.CopyRowsTo (current);
          }
          current.SetRow (parentIndex, parentRows [i]);
          if (MatchLookups (mainNodes.GetNodeAt (parentLevel), parentRows [i], current))
          {
            expanded.Add (current);
          }
        }
        if (parentLevel != 0 && expanded.Count > 0)
        {
          expanded = ExpandUpward (expanded, parentLevel);
        }
        if (expanded.Count > 0)
        {
          result.AddRange (expanded);
        }
      }
    }
    return result;
  }

  private bool IsRowValid (ViewRowSet row, bool checkFilter)
  {
    return ValidateRow (row, false, checkFilter);
  }

  /// <summary>
  /// Validates the join tree from the root. A failed filter also marks the row invalid when
  /// checkFilter is set. In repair mode the whole tree is cleared when the row must be cleared.
  /// </summary>
  private bool ValidateRow (ViewRowSet row, bool repair, bool checkFilter)
  {
    ViewNode root = GetDataViewModel ().RootNode;
    bool mustClear;
    bool required;
    bool valid = ValidateNode (row, root, repair, out mustClear, out required);
    if (checkFilter && !PassesFilter (row))
    {
      valid = false;
      mustClear = true;
    }
    if (repair)
    {
      if (mustClear)
      {
        ClearNodeRows (root, row);
      }
    }
    return valid;
  }

  /// <summary>
  /// Recursive check of one node and its join subtree. The node is invalid when its slot holds a
  /// DataRow that is not valid. Without repair, any child that fails validation or fails to join
  /// returns false at once.
  /// </summary>
  private bool ValidateNode (ViewRowSet row, ViewNode node, bool repair, out bool invalid, out bool required)
  {
    int tableIndex = FindTableIndex (node.TableAlias);
    DataRow dataRow = row.GetRowAt (tableIndex);
    invalid = dataRow != null && !DataUtils.IsValidRow (dataRow);
    bool valid = !invalid;
    required = false;
    Collection<ViewNode> nodesToClear = new Collection<ViewNode> ();
    foreach (ViewJoin join in node.Joins)
    {
      ViewNode childNode = join.ChildNode;
      int childIndex = FindTableIndex (childNode.TableAlias);
      DataRow childRow = row.GetRowAt (childIndex);
      bool childInvalid;
      bool childRequired;
      bool childValid = ValidateNode (row, childNode, repair, out childInvalid, out childRequired);
      if (!childValid && !repair)
      {
        return false;
      }
      bool joined;
      // Join rules: if both slots are empty, only an outer join holds. A parent slot that is empty
      // with a child present fails. A parent with no child holds only for an outer join. Two
      // present rows must both be valid and have equal key values.
      if (dataRow == null)
      {
        joined = childRow == null && join.JoinType == JoinTypeEnum.Outer;
      }
      else if (childRow == null)
      {
        joined = join.JoinType == JoinTypeEnum.Outer;
      }
      else if (!DataUtils.IsValidRow (dataRow) || !DataUtils.IsValidRow (childRow))
      {
        joined = false;
      }
      else
      {
        DataColumn[] parentColumns;
        DataColumn[] childColumns;
        // For a one-to-many join the parent side uses the relation's parent columns. Otherwise the
        // roles are swapped. The comparison uses the view's culture and case setting.
        if (join.IsOneToMany)
        {
          parentColumns = join.JoinRelation.ParentColumns;
          childColumns = join.JoinRelation.ChildColumns;
        }
        else
        {
          parentColumns = join.JoinRelation.ChildColumns;
          childColumns = join.JoinRelation.ParentColumns;
        }
        object[] parentValues = DataUtils.GetRowValues (dataRow, parentColumns);
        object[] childValues = DataUtils.GetRowValues (childRow, childColumns);
        joined = DataUtils.CompareValueArrays (parentValues, childValues, ResolveCulture (), IsCaseSensitive) == 0;
      }
      if (!joined && !repair)
      {
        return false;
      }
      // Required becomes true once any inner join appears below. A required subtree that does not
      // join, or whose child fails validation, makes this node invalid.
      required = required || childRequired || join.JoinType == JoinTypeEnum.Inner;
      invalid = invalid || required && (!joined || !childValid);
      valid = valid && childValid;
      if (childInvalid)
      {
        nodesToClear.Add (childNode);
      }
    }
    // In repair mode, invalid child subtrees are cleared only when this node itself stays valid.
    if (!invalid)
    {
      if (repair)
      {
        foreach (ViewNode nodeToClear in nodesToClear)
        {
          ClearNodeRows (nodeToClear, row);
        }
      }
    }
    return valid;
  }

  private bool PassesFilter (ViewRowSet row)
  {
    // The view model's filter receives the view culture and the negated IsCaseSensitive value.
    return GetDataViewModel ().EvaluateFilter (row, ResolveCulture (), !IsCaseSensitive);
  }

  /// <summary>
  /// Empties node's slot and, through the recursion, the slots of every node joined below it.
  /// </summary>
  private void ClearNodeRows (ViewNode node, ViewRowSet row)
  {
    row.SetRow (FindTableIndex (node.TableAlias), null);
    foreach (ViewJoin join in node.Joins)
    {
      ClearNodeRows (join.ChildNode, row);
    }
  }

  private void ClearRows ()
  {
    // The rows and each tracker's row map are cleared together, so no tracker keeps pointing at
    // removed rows.
    Rows.Clear ();
    foreach (TableRowTracker rowTracker in Trackers)
    {
      rowTracker.ClearNodes ();
    }
  }

  private void Teardown ()
  {
    // Clears the caches so they are computed again on the next attach. Rows are cleared while the
    // trackers still exist, before the trackers are disposed and the base tables cleared.
    cacheStatus = null;
    sortOrder = null;
    ClearRows ();
    ClearPrimaryKey ();
    Rows.RebuildComparer ();
    ClearColumns ();
    DisposeTrackers ();
    GetBaseTables ().Clear ();
  }

  private void Setup ()
  {
    // Order matters: columns need the base tables for their indexes, the key needs the columns by
    // name, and the comparer comes last.
    CreateTrackers ();
    CreateBaseTables ();
    CreateColumns ();
    CreatePrimaryKey ();
    Rows.RebuildComparer ();
  }

  private void BeginRefresh ()
  {
    // Row events stay suspended until CompleteRefresh or CancelRefresh resumes them, so DataRow
    // events raised while the session fills data are ignored.
    SuspendRowEvents ();
    GetSession ().ApplyColumnMapping (new ViewModelBinding (GetSession (), GetDataViewModel (), VirtualMode, null, AutoRefreshEnabled));
  }

  private void CompleteRefresh ()
  {
    ResumeRowEvents ();
    // The rows were cleared on entering Attached and are now rebuilt from the fetched data.
    LoadRows ();
  }

  /// <summary>
  /// Entering Committing ends the pending edits of the view's rows.
  /// </summary>
  private void BeginCommit ()
  {
    // A copy of Rows is enumerated, so changes to the row set during EndEdit cannot break the
    // loop.
    foreach (ViewRowSet row in new List<ViewRowSet> (Rows))
    {
      if (row.EditMode != FetchMode2.Never)
      {
        row.EndEdit ();
      }
    }
  }

  private void CancelRefresh ()
  {
    ResumeRowEvents ();
  }

  private void CreateTrackers ()
  {
    // One tracker per distinct DataTable, in the order the tables first appear among the nodes.
    // The base tables list one entry per alias, so their count can be larger.
    ArrayList tables = new ArrayList ();
    foreach (ViewNode node in GetDataViewModel ().AllViewNodes)
    {
      if (!tables.Contains (node.Table))
      {
        tables.Add (node.Table);
      }
    }
    foreach (DataTable table in tables)
    {
      ITableExtender extender = GetSession ().CurrentSet.GetTable (table.TableName);
      TableRowTracker rowTracker = new TableRowTracker (this, extender);
      Trackers.Add (rowTracker);
    }
  }

  private void DisposeTrackers ()
  {
    foreach (TableRowTracker rowTracker in Trackers)
    {
      ((IDisposable) rowTracker).Dispose ();
    }
    Trackers.Clear ();
  }

  private void CreateColumns ()
  {
    foreach (ViewModelColumn column in GetDataViewModel ().ColumnsEffective)
    {
      // Calculated columns get table index -1. Every other column gets the index of its node's
      // alias.
      GetColumnCollection ().AddColumn (column, column.ColumnAlias, column.IsCalculated ? -1 : FindTableIndex (column.ViewNode.TableAlias));
    }
  }

  private void ClearColumns ()
  {
    GetColumnCollection ().Clear ();
  }

  /// <summary>
  /// Key bindings are looked up by column alias and keep the order of the view model's key.
  /// </summary>
  private void CreatePrimaryKey ()
  {
    ViewModelColumn[] keyColumns = GetDataViewModel ().PrimaryKey;
    primaryKeyColumns = new ColumnBinding[keyColumns.Length];
    for (int i = 0; i < primaryKeyColumns.Length; i++)
    {
      primaryKeyColumns [i] = GetColumnCollection ().GetByName (keyColumns [i].ColumnAlias);
    }
  }

  private void ClearPrimaryKey ()
  {
    primaryKeyColumns = new ColumnBinding[0];
  }

  /// <summary>
  /// A null row throws. A negative index from InsertRow is returned as it is, and the row is then
  /// not registered with the trackers. Always-mode rows are never registered either.
  /// </summary>
  private int AddRow (ViewRowSet row)
  {
    if (row == null)
    {
      throw new ArgumentNullException ();
    }
    int index = Rows.InsertRow (row, KeyedObjectCollection<ViewRowSet>.RowUniquenessEnum.UniqueKey);
    if (index >= 0 && row.EditMode != FetchMode2.Always)
    {
      foreach (TableRowTracker rowTracker in Trackers)
      {
        rowTracker.AddNode (row);
      }
    }
    return index;
  }

  /// <summary>
  /// A null row returns -1. Trackers are updated only when the row was actually in the set.
  /// </summary>
  private int RemoveRow (ViewRowSet row)
  {
    if (row == null)
    {
      return -1;
    }
    int index = Rows.RemoveItem (row);
    if (index >= 0 && row.EditMode != FetchMode2.Always)
    {
      foreach (TableRowTracker rowTracker in Trackers)
      {
        rowTracker.RemoveNode (row);
      }
    }
    return index;
  }

  /// <summary>
  /// Adds one entry per view node alias, so FindTableIndex works by alias.
  /// </summary>
  private void CreateBaseTables ()
  {
    for (int i = 0; i < GetDataViewModel ().AllViewNodes.Count; i++)
    {
      ViewNode node = GetDataViewModel ().AllViewNodes.GetNodeAt (i);
      GetBaseTables ().AddTable (node.TableAlias, node.Table);
    }
  }

  private void BeginTracking (ViewRowSet row)
  {
    if (row == null)
    {
      throw new ArgumentNullException ();
    }
    if (tracker != null)
    {
      throw new InvalidOperationException ();
    }
    // The view row becomes the tracker's source. HandleRowChanging closes the batch when that
    // source changes.
    tracker = new RowChangeTracker2 (row);
  }

  private void BeginTracking (DataRowChangeEventArgs e)
  {
    if (e == null || e.Row == null)
    {
      throw new ArgumentNullException ();
    }
    if (tracker != null)
    {
      throw new InvalidOperationException ();
    }
    // The tracker is seeded with the row from the event, which is also tracked itself.
    tracker = new RowChangeTracker2 (e.Row);
    tracker.Track (e.Row);
  }

  private void EndTracking ()
  {
    if (tracker == null)
    {
      throw new InvalidOperationException ();
    }
    // The field is cleared before processing, so events raised during ProcessRowChanges start a
    // fresh tracker instead of adding to the finished one.
    RowChangeTracker2 changes = tracker;
    tracker = null;
    ProcessRowChanges (null, changes);
  }

  private void CancelTracking ()
  {
    if (tracker == null)
    {
      throw new InvalidOperationException ();
    }
    // Discards the gathered rows without changing the view.
    tracker = null;
  }

  private bool IsTracking
  {
    get
    {
      return tracker != null;
    }
  }

  private void TrackRow (DataRow dataRow)
  {
    if (tracker == null)
    {
      throw new InvalidOperationException ();
    }
    tracker.Track (dataRow);
  }

  /// <summary>
  /// Collects every view row that holds any of the given DataRows. The dictionary removes
  /// duplicates across trackers; its key order is not guaranteed.
  /// </summary>
  private IList<ViewRowSet> FindAffectedRows (ICollection<DataRow> dataRows)
  {
    Dictionary<ViewRowSet, ViewRowSet> found = new Dictionary<ViewRowSet, ViewRowSet> ();
    foreach (TableRowTracker rowTracker in Trackers)
    {
      foreach (DataRow dataRow in dataRows)
      {
        if (rowTracker.GetTable () == dataRow.Table)
        {
          ICollection<ViewRowSet> nodes = rowTracker.GetNodesForRow (dataRow);
          foreach (ViewRowSet row in nodes)
          {
            found [row] = row;
          }
        }
      }
    }
    return new List<ViewRowSet> (found.Keys);
  }

  private void SuspendRowEvents ()
  {
    suspendCount++;
  }

  private void ResumeRowEvents ()
  {
    // Extra resumes are ignored, so the counter never goes below zero.
    if (suspendCount > 0)
    {
      suspendCount--;
    }
  }

  private bool RowEventsSuspended
  {
    get
    {
      return suspendCount > 0;
    }
  }

  /// <summary>
  /// Deletes the DataRows behind a view row. Any pending edit is ended first. A row in Always mode
  /// stops there, because it has no source rows yet.
  /// </summary>
  private void DeleteSourceRows (ViewRowSet row)
  {
    FetchMode2 editMode = row.EditMode;
    if (editMode != FetchMode2.Never)
    {
      row.EndEdit ();
      if (editMode == FetchMode2.Always)
      {
        return;
      }
    }
    ActiveViewNodes mainNodes = GetDataViewModel ().MainViewNodes;
    // All deletes are gathered as one batch, which the finally block processes through
    // EndTracking.
    BeginTracking (row);
    try
    {
      int level = 0;
      // lastLevel is the deepest main level in an unbroken run of filled slots starting from the
      // root.
      while (level < mainNodes.Count && row.GetRowAt (FindTableIndex (mainNodes.GetNodeAt (level).TableAlias)) != null)
      {
        level++;
      }
      int lastLevel = level - 1;
      if (lastLevel >= 0)
      {
        int sharedLevel = lastLevel - 1;
        // Finds the deepest level still shared with another view row by looking for another row
        // with the same key prefix. Example: a row with an order and a line, when another row has
        // the same order, stops at 0, so only the line is deleted. With no such row the search
        // ends at -1, and both the line and the order are deleted.
        for (; sharedLevel >= 0; sharedLevel--)
        {
          ColumnBinding[] keyColumns = GetKeyColumns (sharedLevel + 1);
          object[] key = row.GetValues (keyColumns);
          if (Rows.IndexOfKeyWithItem (key, -1, row) >= 0)
          {
            break;
          }
        }
        // Deletes from the deepest level upward.
        for (int i = lastLevel; i > sharedLevel; i--)
        {
          row.GetRow (mainNodes.GetNodeAt (i).TableAlias).Delete ();
        }
      }
    }
    finally
    {
      EndTracking ();
    }
  }

  /// <summary>
  /// Returns the primary key columns that come before the first key column bound to the main node
  /// at level. Example: with key [OrderID, LineNo] over two main nodes, level 1 gives [OrderID] and
  /// level 2 gives the whole key. A level above the count throws.
  /// </summary>
  private ColumnBinding[] GetKeyColumns (int level)
  {
    ColumnBinding[] keyColumns = GetPrimaryKeyColumns ();
    ActiveViewNodes mainNodes = GetDataViewModel ().MainViewNodes;
    if (level > mainNodes.Count)
    {
      throw new ArgumentException ();
    }
    if (level == mainNodes.Count)
    {
      return keyColumns;
    }
    List<ColumnBinding> result = new List<ColumnBinding> (level);
    int tableIndex = FindTableIndex (mainNodes.GetNodeAt (level).TableAlias);
    foreach (ColumnBinding column in keyColumns)
    {
      if (column.Index == tableIndex)
      {
        break;
      }
      result.Add (column);
    }
    return result.ToArray ();
  }

  private void BeginDefer ()
  {
    deferLevel++;
  }

  /// <summary>
  /// Extra calls are ignored. When the outermost level closes, the pending flags are cleared before
  /// the events are raised, so notifications caused by listeners fire at once. A reset is always
  /// raised before a refresh.
  /// </summary>
  private void EndDefer ()
  {
    if (deferLevel > 0)
    {
      deferLevel--;
      if (deferLevel == 0)
      {
        bool reset = resetPending;
        bool refreshed = refreshPending;
        resetPending = false;
        refreshPending = false;
        if (reset)
        {
          RaiseReset ();
        }
        if (refreshed)
        {
          NotifyRefreshed ();
        }
      }
    }
  }

  private bool IsDeferring
  {
    get
    {
      return deferLevel > 0;
    }
  }

  /// <summary>
  /// Detached has the value 0, so a new controller starts Detached. CheckTransition limits which
  /// moves between these states are allowed.
  /// </summary>
  internal enum ViewState
  {
    Detached = 0,
    Attached = 1,
    Committing = 2,
    Refreshing = 3,
    Ready = 4,
  }
}
