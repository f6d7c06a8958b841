using System.Data;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Specialized;
using System.Runtime;
using System.Runtime.CompilerServices;
using C1.Data.InternalImpl;
using C1.Data.SchemaObjects;

namespace C1.Data
{
	internal class VirtualDataSource : IC1DataSource
	{

		/// <summary>
		/// Supplies the segment size, segment count limit, async and sync threshold percentages and
		/// the data access mode used throughout.
		/// </summary>
		private C1.Data.SchemaObjects.TableView tableView;

		/// <summary>
		/// The rows the bound control sees; currentRow, firstVisibleRow and lastVisibleRow are
		/// indexes into its items.
		/// </summary>
		private RowsetBase rowset;

		private C1.Data.InternalImpl.DiagramSession sourceSession;

		/// <summary>
		/// Null when no sort expression is set, in which case the key columns come from the
		/// rowset's own columns.
		/// </summary>
		private KeyIndex sortList;

		/// <summary>
		/// Key columns used to build KeyValue instances and to binary-search rows; set either from
		/// the rowset columns or from the sort entries.
		/// </summary>
		private EntityItem[] sortColumns;

		/// <summary>
		/// Created on first need; used for foreground fetches and as the conduit through which
		/// ActivateSegment and consolidation copy segment rows.
		/// </summary>
		private C1.Data.InternalImpl.DiagramSession fetchSession;

		/// <summary>
		/// Used only by the background load loop, so background fills do not share a session with
		/// foreground fetches.
		/// </summary>
		private C1.Data.InternalImpl.DiagramSession backgroundSession;

		/// <summary>
		/// The segment whose rows are currently in the rowset; null before the first fetch and
		/// after Reset.
		/// </summary>
		private VirtualSegment currentSegment;

		private FilterConditions filter;

		/// <summary>
		/// Largest number of rows by which the current segment has exceeded the rowset's item
		/// count; added to every requested segment size.
		/// </summary>
		private int extraRowCount;

		/// <summary>
		/// Value of extraRowCount when the last refetch was scheduled, so a refetch is only
		/// triggered by further growth.
		/// </summary>
		private int lastRefetchRowCount;

		/// <summary>
		/// Number of rows the control shows; zero means unknown, which makes the visible range
		/// collapse to the current row.
		/// </summary>
		private int visibleRowCount;

		private IC1ComplexBoundControl boundControl;

		private System.Windows.Forms.Timer scrollTimer;

		/// <summary>
		/// Tells the next scroll-timer tick to refetch around the visible rows instead of checking
		/// the scroll position.
		/// </summary>
		private bool refetchPending;

		private string sortExpression = "";

		/// <summary>
		/// Cache of fetched segments, including the current one; FetchSegment evicts from it when
		/// the segment count limit is reached.
		/// </summary>
		private System.Collections.ArrayList segments = new System.Collections.ArrayList();

		private System.Collections.Specialized.ListDictionary relationViews;

		/// <summary>
		/// Non-null while a background fetch thread is running, so at most one such fetch is
		/// started at a time.
		/// </summary>
		private VirtualFetchInfo pendingFetch;

		private int changeCounter;

		/// <summary>
		/// Index of the current row in the rowset, or -1 when there is none.
		/// </summary>
		private int currentRow = -1;

		private int firstVisibleRow = -1;

		private int lastVisibleRow = -1;

		/// <summary>
		/// Once true, all rows are in the rowset and navigation no longer fetches segments.
		/// </summary>
		private bool fullyLoaded;

		/// <summary>
		/// Ordered segments covering a contiguous key range starting at the first row; built by
		/// ChainSegments and merged by ConsolidateIfComplete.
		/// </summary>
		private System.Collections.ArrayList segmentChain;

		private bool consolidating;

		private System.Threading.Thread backgroundThread;

		private System.Windows.Forms.Timer consolidateTimer;

		/// <summary>
		/// Non-zero while this class scrolls the control itself, so the resulting scroll
		/// notifications are ignored.
		/// </summary>
		private int scrollSuppressCount;

		/// <summary>
		/// Counts guarded calls in progress; timer handlers return early when it is non-zero.
		/// </summary>
		private int lockDepth;

		internal VirtualDataSource(C1.Data.InternalImpl.DiagramSession session, RowsetBase rowsetBase)
		{
			// Throws SchemaException through SetSortExpression if the rowset has no key columns to
			// sort by.
			sourceSession = session;
			rowset = rowsetBase;
			tableView = (object)rowset.GetTable() as C1.Data.SchemaObjects.TableView;
			SetSortExpression(null);
			// Consolidation is fixed at construction: it needs VirtualConsolidateRows and either
			// the automatic or the unlimited virtual mode.
			consolidating = tableView.VirtualConsolidateRows && (tableView.DataAccessMode == C1.Data.SchemaObjects.DataAccessModeEnum.VirtualAutomatic || tableView.DataAccessMode == C1.Data.SchemaObjects.DataAccessModeEnum.VirtualUnlimited);
			// The largest InitialVisibleRowCount among data table sources bound to this table view
			// wins; with no match it stays 0 and SetVisibleRowCountCore returns early because the
			// count already equals the field's initial zero.
			int initialRowCount = 0;
			C1DataSet dataSet = rowset.GetSession().DataSet;
			if (dataSet != null)
			{
				foreach (BaseDataTableSource source in dataSet.DataTableSources)
				{
					if (source.TableView == rowset.GetTable().Name && source.InitialVisibleRowCount > initialRowCount)
					{
						initialRowCount = source.InitialVisibleRowCount;
					}
				}
			}
			SetVisibleRowCountCore(initialRowCount, "");
		}

		public int GetVirtualSegmentSize()
		{
			return GetSegmentSize();
		}

		public void SetBoundControl(object boundControl, string name)
		{
			// A control that does not implement IC1ComplexBoundControl is wrapped by a
			// late-binding adapter instead of being dropped.
			this.boundControl = boundControl as IC1ComplexBoundControl;
			if (boundControl != null && this.boundControl == null)
			{
				this.boundControl = LateBindingIC1ComplexBoundControl.NewLateBindingIC1ComplexBoundControl(boundControl);
			}
			if (this.boundControl != null)
			{
				// A zero size means no visible row count is known yet, so the configured segment
				// size is left unchanged.
				int segmentSize = CalculateSegmentSize();
				if (segmentSize != 0)
				{
					tableView.EffectiveVirtualSegmentSize = segmentSize;
				}
			}
		}

		public void SetVisibleRowCount(int value, string name)
		{
			SetVisibleRowCountCore(value, name);
			// Loading is only checked once a segment exists; before the first fetch only the count
			// and segment size change.
			if (currentSegment != null)
			{
				EnsureVisibleRowsLoaded(null);
			}
		}

		public void BoundControlScrolled()
		{
			if (boundControl == null || scrollSuppressCount > 0)
			{
				return;
			}
			// Once everything is loaded, scrolling needs no fetch.
			if (fullyLoaded)
			{
				return;
			}
			// Clearing the flag makes the pending tick a plain scroll check; the 20 ms one-shot
			// timer merges a burst of scroll notifications into one check.
			refetchPending = false;
			StartScrollTimer();
		}

		/// <summary>
		/// Drops every cached segment and the chain, stops both timers and the background thread,
		/// and zeroes the counters; sortExpression, filter and the row indexes are kept, and
		/// fullyLoaded is cleared, so callers that need it set it again afterwards.
		/// </summary>
		internal void Reset()
		{
			lock (this)
			{
				lockDepth++;
				try
				{
					if (scrollTimer != null)
					{
						scrollTimer.Enabled = false;
						scrollTimer = null;
					}
					if (consolidateTimer != null)
					{
						consolidateTimer.Enabled = false;
						consolidateTimer = null;
					}
					currentSegment = null;
					if (segmentChain != null)
					{
						segmentChain.Clear();
					}
					foreach (VirtualSegment segment in segments)
					{
						segment.Release();
					}
					segments.Clear();
					fullyLoaded = false;
					extraRowCount = 0;
					lastRefetchRowCount = 0;
					changeCounter = 0;
					if (backgroundThread != null)
					{
						backgroundThread.Abort();
						backgroundThread.Join();
						backgroundThread = null;
					}
				}
				finally
				{
					lockDepth--;
				}
			}
		}

		/// <summary>
		/// Maps each sort column to the column at the same index in target; returns null when no
		/// sort columns are set.
		/// </summary>
		internal EntityItem[] ResolveColumns(RowsetBase target)
		{
			if (sortColumns == null)
			{
				return null;
			}
			EntityItem[] columns = new EntityItem[sortColumns.Length];
			for (int i = 0; i < sortColumns.Length; i++)
			{
				columns[i] = target.GetColumnList().GetItem(sortColumns[i].GetIndex());
			}
			return columns;
		}

		internal void ApplyFilter(FilterConditions conditions, VirtualFetchInfo fetchInfo, string sort)
		{
			lock (this)
			{
				lockDepth++;
				try
				{
					filter = conditions;
					Reset();
					SetSortExpression(sort);
					// The first segment is read from the source session itself and always counts
					// as starting at the first row; it also counts as ending at the last row when
					// the rowset already has fewer items than one segment.
					VirtualSegment segment = new VirtualSegment(this, sourceSession, sourceSession.ExposedDataSet, sourceSession.InternalDataSet, true, rowset.GetItems().Count < GetSegmentSize());
					// An empty result leaves currentSegment null, so navigation later returns
					// false or -1.
					if (segment.RowCount != 0)
					{
						segments.Add(segment);
						currentSegment = segment;
						currentRow = 0;
						if (segmentChain == null)
						{
							segmentChain = new System.Collections.ArrayList();
						}
						else
						{
							segmentChain.Clear();
						}
						segmentChain.Add(segment);
						// In automatic consolidating mode the chain is grown in the background
						// from this first segment.
						if (IsConsolidating() && tableView.DataAccessMode == C1.Data.SchemaObjects.DataAccessModeEnum.VirtualAutomatic)
						{
							StartConsolidation();
						}
					}
					if (boundControl != null)
					{
						EnsureVisibleRowsLoaded(null);
					}
				}
				finally
				{
					lockDepth--;
				}
			}
		}

		/// <summary>
		/// Returns -1 when nothing was loaded, otherwise the result of EnsureVisibleRowsLoaded; a
		/// current-row move only drives loading when no visible row count is known, and newly added
		/// rows never do.
		/// </summary>
		internal int MoveToRow(int row)
		{
			if (fullyLoaded || scrollSuppressCount > 0)
			{
				return -1;
			}
			currentRow = row;
			if (currentRow == -1)
			{
				return -1;
			}
			if (visibleRowCount != 0)
			{
				return -1;
			}
			DataItem item = (DataItem)rowset.GetItems()[row];
			if (item.NewlyAdded)
			{
				return -1;
			}
			return EnsureVisibleRowsLoaded(null);
		}

		/// <summary>
		/// Compares the current segment's size with the rowset's item count to enlarge later
		/// fetches and to schedule a refetch when the gap keeps growing.
		/// </summary>
		internal void UpdateRowCount()
		{
			if (fullyLoaded)
			{
				return;
			}
			if (currentSegment == null)
			{
				return;
			}
			// Example: a 120-row segment against 100 items gives 20, which raises extraRowCount to
			// 20 and makes the next segment request 20 rows larger.
			int difference = currentSegment.RowCount - rowset.GetItems().Count;
			if (difference != 0)
			{
				if (rowset.GetItems().Count == 0)
				{
					// An empty rowset means nothing is left to page through, so the cache is
					// dropped and the source is marked fully loaded.
					Reset();
					fullyLoaded = true;
				}
				BuildRelationViews();
			}
			if (difference > extraRowCount)
			{
				extraRowCount = difference;
			}
			// Integer percentage of the item count: with 100 items and VirtualAsyncThreshold 25, a
			// refetch is scheduled once extraRowCount has grown by 25 since the last one; with no
			// items the threshold is 0 and it always fires.
			if (extraRowCount - lastRefetchRowCount >= rowset.GetItems().Count * tableView.VirtualAsyncThreshold / 100)
			{
				lastRefetchRowCount = extraRowCount;
				refetchPending = true;
				StartScrollTimer();
			}
		}

		/// <summary>
		/// Makes the row matching key, or the nearest one after it, current; found tells whether an
		/// exact match was reached.
		/// </summary>
		internal bool LocateRow(KeyValue key, out bool found)
		{
			found = false;
			lock (this)
			{
				lockDepth++;
				try
				{
					if (rowset.GetItems().Count == 0)
					{
						return false;
					}
					// The index is only passed to the row search when the sort expression produced
					// entries.
					KeyIndex keyIndex = new KeyIndex(rowset);
					keyIndex.SetSort(sortExpression);
					if (keyIndex.Count == 0)
					{
						keyIndex = null;
					}
					if (fullyLoaded)
					{
						// A negative result is the complement of the insertion point: -4 means the
						// key would go before index 3, and a point at 0 or past the end is
						// rejected.
						int index = rowset.GetItems().FindRowIndex(key.Values, sortColumns, keyIndex, true);
						found = index >= 0;
						if (index < 0)
						{
							index = ~index;
							if (index <= 0 || index >= rowset.GetItems().Count)
							{
								return false;
							}
						}
						else
						{
							found = true;
						}
						currentRow = index;
						return true;
					}
					bool exactRequired = found;
					found = false;
					VirtualSegment previousSegment = currentSegment;
					// Set so ActivateSegment translates the current top row into the new segment's
					// indexes.
					firstVisibleRow = currentRow;
					// Looks in cached segments first; on a non-exact hit, FindSegment rewrites key
					// to the nearest existing row.
					VirtualSegment segment = FindSegment(key, ref found);
					if (segment != null)
					{
						if (segment != currentSegment)
						{
							ActivateSegment(segment);
							if (found)
							{
								currentRow = rowset.GetItems().FindRowIndex(key.Values, sortColumns, keyIndex, true);
								firstVisibleRow = -1;
							}
							EnsureVisibleRowsLoaded(null);
						}
					}
					else
					{
						// No cached segment contains the key, so a segment starting at the key is
						// fetched.
						VirtualFetchInfo fetchInfo = new VirtualFetchInfo(tableView.Name, GetSegmentSize(), key, sortExpression);
						segment = FetchSegment(fetchInfo);
						if (segment.RowCount != 0)
						{
							ActivateSegment(segment);
							EnsureVisibleRowsLoaded(null);
							int position = segment.IndexOf(key);
							if (position >= 0)
							{
								found = true;
							}
							else
							{
								found = false;
								// On a miss the insertion point's row replaces the key values, so
								// the final lookup lands on a real row.
								position = ~position;
								if (position >= 0 && position < segment.RowCount)
								{
									key.Values = segment.GetRow(position).Values;
								}
							}
						}
					}
					if (currentSegment != previousSegment)
					{
						OnSegmentChanged(null);
					}
					if (exactRequired && !found)
					{
						return false;
					}
					// Final lookup in the rowset after any segment switch; a failed lookup falls
					// through and returns false.
					int rowIndex = rowset.GetItems().FindRowIndex(key.Values, sortColumns, keyIndex, true);
					if (rowIndex >= 0)
					{
						currentRow = rowIndex;
						return true;
					}
				}
				finally
				{
					lockDepth--;
				}
			}
			return false;
		}

		internal bool MoveToEdge(bool toFirst, bool toLast)
		{
			lock (this)
			{
				lockDepth++;
				try
				{
					if (rowset.GetItems().Count == 0)
					{
						return false;
					}
					if (fullyLoaded)
					{
						// With every row loaded the edges are simply the first and last item.
						currentRow = toFirst ? 0 : rowset.GetItems().Count - 1;
						return true;
					}
					firstVisibleRow = currentRow;
					VirtualSegment previousSegment = currentSegment;
					VirtualSegment edgeSegment = null;
					foreach (VirtualSegment segment in segments)
					{
						// The code treats IsPartial as marking a segment that starts at the first
						// row and IsReadOnly one that ends at the last row.
						if (toFirst && segment.IsPartial || toLast && segment.IsReadOnly)
						{
							edgeSegment = segment;
							break;
						}
					}
					if (edgeSegment == null)
					{
						// A KeyValue built from the two edge flags asks for the first or last
						// segment instead of a key position.
						VirtualFetchInfo fetchInfo = new VirtualFetchInfo(tableView.Name, GetSegmentSize(), new KeyValue(toFirst, toLast, rowset), sortExpression);
						edgeSegment = FetchSegment(fetchInfo);
					}
					if (edgeSegment != currentSegment && edgeSegment.RowCount != 0)
					{
						ActivateSegment(edgeSegment);
					}
					// Example: a 120-row segment with 20 visible rows puts the top of the view at
					// 100 when moving to the last row.
					firstVisibleRow = (toFirst ? 0 : currentSegment.RowCount - visibleRowCount);
					currentRow = toFirst ? 0 : rowset.GetItems().Count - 1;
					if (currentSegment != previousSegment)
					{
						OnSegmentChanged(null);
					}
				}
				finally
				{
					lockDepth--;
				}
			}
			return true;
		}

		/// <summary>
		/// Moves the current row one step and loads neighbouring rows if needed; only the sign of
		/// offset matters, and zero counts as backward.
		/// </summary>
		internal bool MoveRelative(int offset, int startRow)
		{
			lock (this)
			{
				lockDepth++;
				try
				{
					if (startRow != -1)
					{
						currentRow = startRow;
					}
					int step = offset > 0 ? 1 : -1;
					if (rowset.GetItems().Count == 0)
					{
						return false;
					}
					if (fullyLoaded)
					{
						int newRow = currentRow + step;
						bool inRange = newRow >= 0 && newRow < rowset.GetItems().Count;
						if (inRange)
						{
							currentRow = newRow;
						}
						return inRange;
					}
					if (currentSegment == null)
					{
						return false;
					}
					// Moving beyond the rows of the current segment is refused; loading is
					// triggered only by approaching its edges.
					if (currentRow + step >= rowset.GetItems().Count || currentRow + step < 0)
					{
						return false;
					}
					VirtualSegment previousSegment = currentSegment;
					currentRow += step;
					// The new current row becomes the top of the visible range that
					// EnsureVisibleRowsLoaded checks against the thresholds.
					firstVisibleRow = currentRow;
					EnsureVisibleRowsLoaded(null);
					if (currentSegment != previousSegment)
					{
						OnSegmentChanged(null);
					}
				}
				finally
				{
					lockDepth--;
				}
			}
			return true;
		}

		internal void IncrementChangeCounter()
		{
			// Wraps to 0 at 2147483646 so the counter never overflows; readers compare values only
			// for change.
			if (changeCounter >= 2147483646)
			{
				changeCounter = 0;
				return;
			}
			changeCounter++;
		}

		/// <summary>
		/// Stops the consolidation timer and background loader without dropping cached segments;
		/// the scroll timer stays active.
		/// </summary>
		internal void StopBackgroundWork()
		{
			lock (this)
			{
				lockDepth++;
				try
				{
					if (fullyLoaded)
					{
						return;
					}
					if (consolidateTimer != null)
					{
						consolidateTimer.Enabled = false;
						consolidateTimer = null;
					}
					if (backgroundThread != null)
					{
						backgroundThread.Abort();
						backgroundThread.Join();
						backgroundThread = null;
					}
				}
				finally
				{
					lockDepth--;
				}
			}
		}

		private void SetSortExpression(string sort)
		{
			if (sort != null)
			{
				sort = sort.Trim();
			}
			// An empty or whitespace sort falls back to the rowset's own columns as key, and the
			// call throws if there are none.
			if (sort == null || sort.Length == 0)
			{
				sortExpression = "";
				sortList = null;
				rowset.Reset();
				EntityItem[] columns = rowset.GetColumns();
				if (columns == null || columns.Length == 0)
				{
					throw new SchemaException(Messages.VirtualPrimaryKeyError, tableView.Name, typeof(C1.Data.SchemaObjects.TableView));
				}
				sortColumns = new EntityItem[columns.Length];
				// The copy keeps later changes to the array returned by GetColumns from altering
				// sortColumns.
				System.Array.Copy(columns, sortColumns, columns.Length);
				return;
			}
			sortExpression = sort;
			sortList = new KeyIndex(rowset);
			sortList.SetSort(sortExpression);
			sortColumns = new EntityItem[sortList.Count];
			for (int i = 0; i < sortList.Count; i++)
			{
				IndexEntry entry = sortList.GetItem(i);
				// Every sort field must map to a rowset column; an ordinal of -1 raises
				// SchemaException.
				if (entry.GetOrdinal() == -1)
				{
					throw new SchemaException(Messages.VirtualSortFieldsError, tableView.Name, typeof(C1.Data.SchemaObjects.TableView));
				}
				sortColumns[i] = rowset.GetColumnList().GetItem(entry.GetOrdinal());
			}
		}

		private void SetVisibleRowCountCore(int count, string name)
		{
			// Non-positive counts reset to unknown without recomputing the segment size; a
			// positive count recomputes it from the new count.
			if (count == visibleRowCount)
			{
				return;
			}
			if (count <= 0)
			{
				visibleRowCount = 0;
				return;
			}
			visibleRowCount = count;
			tableView.EffectiveVirtualSegmentSize = CalculateSegmentSize();
		}

		private void EnsureFetchSession(bool createRowsets)
		{
			// createRowsets only matters on the call that creates the session; a session first
			// created without rowsets is not loaded later.
			if (fetchSession == null)
			{
				fetchSession = new C1.Data.InternalImpl.DiagramSession(sourceSession.DataSet, sourceSession.SchemaDef, sourceSession.OwnerDiagram);
				if (createRowsets)
				{
					DiagramLoader factory = new DiagramLoader(fetchSession);
					factory.Load();
					fetchSession.RowsetSession.UpdateNotifications(true);
				}
			}
		}

		/// <summary>
		/// Fills the fetch session for fetchInfo, wraps the result in a new segment and caches it
		/// when it has rows; an empty segment is returned uncached.
		/// </summary>
		private VirtualSegment FetchSegment(VirtualFetchInfo fetchInfo)
		{
			bool isNewSession = fetchSession == null;
			EnsureFetchSession(false);
			// Constraints are off so that a partial set of rows can be loaded without failing on
			// missing related rows.
			fetchSession.ExposedDataSet.EnforceConstraints = false;
			fetchSession.InternalDataSet.EnforceConstraints = false;
			fetchSession.Fill(filter, isNewSession, true, fetchInfo, (string[])null, fetchSession.DataSet.DynamicConnections, (RemoteDataService)null);
			VirtualSegment segment = null;
			try
			{
				segment = new VirtualSegment(this, fetchSession, fetchSession.ExposedDataSet, fetchSession.InternalDataSet, fetchInfo.Bof, fetchInfo.Eof);
				if (segment.RowCount != 0)
				{
					// A limit of zero means the cache is unbounded.
					if (GetMaxSegmentCount() != 0)
					{
						// Room is made for the new segment by evicting the non-current segment
						// with the lowest Position; with a limit of 3 and three cached, one is
						// removed before the add.
						while (segments.Count + 1 > GetMaxSegmentCount() && segments.Count > 1)
						{
							VirtualSegment oldest = null;
							foreach (VirtualSegment candidate in segments)
							{
								if (candidate != currentSegment)
								{
									if (oldest == null || candidate.Position < oldest.Position)
									{
										oldest = candidate;
									}
								}
							}
							if (oldest != null)
							{
								segments.Remove(oldest);
								oldest.Release();
							}
						}
					}
					segments.Add(segment);
				}
			}
			finally
			{
				// The rowset session is closed even if building the segment fails.
				fetchSession.RowsetSession.Close();
			}
			return segment;
		}

		/// <summary>
		/// Same fill as FetchSegment on the dedicated background session, without eviction; only
		/// the cache insertion takes the lock.
		/// </summary>
		private VirtualSegment FetchSegmentInBackground(VirtualFetchInfo fetchInfo)
		{
			bool isNewSession = backgroundSession == null;
			if (backgroundSession == null)
			{
				backgroundSession = new C1.Data.InternalImpl.DiagramSession(sourceSession.DataSet, sourceSession.SchemaDef, sourceSession.OwnerDiagram);
			}
			backgroundSession.ExposedDataSet.EnforceConstraints = false;
			backgroundSession.InternalDataSet.EnforceConstraints = false;
			backgroundSession.Fill(filter, isNewSession, true, fetchInfo, (string[])null, backgroundSession.DataSet.DynamicConnections, (RemoteDataService)null);
			VirtualSegment segment = null;
			try
			{
				segment = new VirtualSegment(this, backgroundSession, backgroundSession.ExposedDataSet, backgroundSession.InternalDataSet, fetchInfo.Bof, fetchInfo.Eof);
				if (segment.RowCount != 0)
				{
					lock (this)
					{
						lockDepth++;
						segments.Add(segment);
						lockDepth--;
					}
				}
			}
			finally
			{
				backgroundSession.RowsetSession.Close();
			}
			return segment;
		}

		/// <summary>
		/// Copies the segment's rows into the source session by pointing the fetch session at the
		/// segment's datasets, then restores the fetch session's own datasets.
		/// </summary>
		private void ActivateSegment(VirtualSegment segment)
		{
			EnsureFetchSession(true);
			System.Data.DataSet exposedDataSet = fetchSession.ExposedDataSet;
			System.Data.DataSet internalDataSet = fetchSession.InternalDataSet;
			try
			{
				bool enforceConstraints = sourceSession.RowsetSession.EnforceConstraints;
				sourceSession.RowsetSession.EnforceConstraints = false;
				System.Collections.ArrayList relations = new System.Collections.ArrayList();
				System.Collections.ArrayList updateRules = new System.Collections.ArrayList();
				foreach (System.Data.DataRelation relation in sourceSession.ExposedDataSet.Relations)
				{
					// Non-None update rules are turned off while rows are replaced so key changes
					// do not cascade into child tables; the finally block restores each rule in
					// order.
					if (relation.ChildKeyConstraint != null && relation.ChildKeyConstraint.UpdateRule != System.Data.Rule.None)
					{
						relations.Add(relation);
						updateRules.Add(relation.ChildKeyConstraint.UpdateRule);
						relation.ChildKeyConstraint.UpdateRule = System.Data.Rule.None;
					}
				}
				try
				{
					fetchSession.SetDataSets(segment.SourceDataSet, segment.TargetDataSet);
					segment.SyncRows(false, (KeyValue)null);
					sourceSession.RowsetSession.RestoreObjectsFromStorage(false);
					// Row indexes are translated before currentSegment is replaced: the old index
					// is read from the old segment's view and looked up by value in the refreshed
					// rowset.
					if (currentSegment != null)
					{
						if (currentRow != -1)
						{
							currentRow = rowset.IndexOfValues(currentSegment.GetViewRow(currentRow).Values);
						}
						if (firstVisibleRow != -1)
						{
							firstVisibleRow = rowset.IndexOfValues(currentSegment.GetViewRow(firstVisibleRow).Values);
						}
					}
					currentSegment = segment;
					UpdateVisibleRange();
				}
				finally
				{
					for (int i = 0; i < relations.Count; i++)
					{
						System.Data.DataRelation relation = (System.Data.DataRelation)relations[i];
						relation.ChildKeyConstraint.UpdateRule = (System.Data.Rule)updateRules[i];
					}
					sourceSession.RowsetSession.EnforceConstraints = enforceConstraints;
				}
			}
			finally
			{
				fetchSession.SetDataSets(exposedDataSet, internalDataSet);
			}
		}

		/// <summary>
		/// Recomputes the visible range from currentRow, firstVisibleRow and visibleRowCount, then
		/// clamps both ends to the segment and rowset sizes.
		/// </summary>
		private void UpdateVisibleRange()
		{
			if (currentSegment == null)
			{
				firstVisibleRow = -1;
				lastVisibleRow = -1;
				currentRow = -1;
			}
			else
			{
				if (visibleRowCount == 0 || firstVisibleRow < 0)
				{
					firstVisibleRow = currentRow;
					lastVisibleRow = currentRow;
				}
				else
				{
					if (firstVisibleRow >= currentSegment.RowCount)
					{
						firstVisibleRow = currentSegment.RowCount - 1;
					}
					// Example: 50 rows, top at 40 and 20 visible gives 60, which the clamps below
					// reduce to 49.
					lastVisibleRow = firstVisibleRow + visibleRowCount;
				}
			}
			int segmentRowCount = currentSegment == null ? 0 : currentSegment.RowCount;
			int rowCount = rowset.GetItems().Count;
			if (firstVisibleRow >= segmentRowCount)
			{
				firstVisibleRow = segmentRowCount - 1;
			}
			if (firstVisibleRow >= rowCount)
			{
				firstVisibleRow = rowCount - 1;
			}
			if (lastVisibleRow >= segmentRowCount)
			{
				lastVisibleRow = segmentRowCount - 1;
			}
			if (lastVisibleRow >= rowCount)
			{
				lastVisibleRow = rowCount - 1;
			}
		}

		/// <summary>
		/// Returns -1 when no segment change happened, -2 when the segment changed but the current
		/// row stayed the same or is none, and otherwise the new current row index.
		/// </summary>
		private int EnsureVisibleRowsLoaded(KeyValue selectKey)
		{
			lock (this)
			{
				lockDepth++;
				try
				{
					UpdateVisibleRange();
					if ((currentSegment == null) || (firstVisibleRow == -1))
					{
						return -1;
					}
					int previousRow = currentRow;
					bool changed = false;
					// Both edges only count when a visible row count is known.
					bool atTop = firstVisibleRow == 0 && visibleRowCount != 0;
					bool atBottom = lastVisibleRow == currentSegment.RowCount - 1 && visibleRowCount != 0;
					if (atTop || atBottom)
					{
						// At an edge the segment holding the first or last row is reused from the
						// cache or fetched.
						VirtualSegment edgeSegment = null;
						foreach (VirtualSegment segment in segments)
						{
							if (atTop && segment.IsPartial || atBottom && segment.IsReadOnly)
							{
								edgeSegment = segment;
								break;
							}
						}
						if (edgeSegment == null)
						{
							VirtualFetchInfo fetchInfo = new VirtualFetchInfo(tableView.Name, GetSegmentSize(), new KeyValue(atTop, atBottom, rowset), sortExpression);
							edgeSegment = FetchSegment(fetchInfo);
						}
						if (edgeSegment != currentSegment && edgeSegment.RowCount != 0)
						{
							ActivateSegment(edgeSegment);
							changed = true;
							// The view is placed at the start, or so the last visible row is the
							// segment's last row.
							firstVisibleRow = atTop ? 0 : currentSegment.RowCount - visibleRowCount;
						}
					}
					else
					{
						KeyValue key = new KeyValue((DataItem)rowset.GetItems()[firstVisibleRow], sortColumns);
						// Inside the async threshold a cached segment nearer the key is tried
						// before any fetch.
						if (NeedsAsyncFetch())
						{
							bool exact = true;
							VirtualSegment cachedSegment = FindSegment(key, ref exact);
							if (cachedSegment != currentSegment)
							{
								ActivateSegment(cachedSegment);
								changed = true;
								// After activation firstVisibleRow indexes the new rows, so the
								// key is read again.
								key = new KeyValue((DataItem)rowset.GetItems()[firstVisibleRow], sortColumns);
							}
						}
						// Inside the tighter sync threshold the fetch happens now, blocking the
						// caller.
						if (NeedsSyncFetch())
						{
							VirtualFetchInfo fetchInfo = new VirtualFetchInfo(tableView.Name, GetSegmentSize(), key, sortExpression);
							VirtualSegment fetchedSegment = FetchSegment(fetchInfo);
							if (fetchedSegment.RowCount != 0)
							{
								ActivateSegment(fetchedSegment);
								changed = true;
							}
						}
						else if (NeedsAsyncFetch() && pendingFetch == null && tableView.DataAccessMode != C1.Data.SchemaObjects.DataAccessModeEnum.VirtualAutomatic)
						{
							// Otherwise, outside automatic mode, the next segment is prefetched on
							// a background thread and cached without being activated.
							pendingFetch = new VirtualFetchInfo(tableView.Name, GetSegmentSize(), key, sortExpression);
							System.Threading.Thread fetchThread = new System.Threading.Thread(new System.Threading.ThreadStart(FetchPendingSegment));
							fetchThread.IsBackground = true;
							fetchThread.Start();
						}
					}
					if (!changed)
					{
						return -1;
					}
					OnSegmentChanged(selectKey);
					if (currentRow == -1 ||
						currentRow == previousRow)
					{
						return -2;
					}
					return currentRow;
				}
				finally
				{
					lockDepth--;
				}
			}
		}

		/// <summary>
		/// Publishes a segment switch: attempts consolidation in automatic consolidating mode,
		/// resets the list, re-reads the control's visible count and scrolls the control to the new
		/// top row.
		/// </summary>
		private void OnSegmentChanged(KeyValue selectKey)
		{
			if (IsConsolidating() && tableView.DataAccessMode == C1.Data.SchemaObjects.DataAccessModeEnum.VirtualAutomatic)
			{
				ConsolidateIfComplete();
			}
			if (!fullyLoaded)
			{
				rowset.GetItems().RaiseListChanged(ChangeOrigin.a, System.ComponentModel.ListChangedType.Reset, -1);
				if (boundControl != null)
				{
					int rowCount = boundControl.GetVisibleRowCount();
					if (rowCount != 0)
					{
						SetVisibleRowCountCore(rowCount, "");
					}
				}
				UpdateVisibleRange();
				if (boundControl != null && firstVisibleRow != -1)
				{
					// Suppression keeps the control's scroll notifications from starting another
					// load while this method scrolls it.
					scrollSuppressCount++;
					try
					{
						boundControl.ScrollToRow(firstVisibleRow, currentSegment.RowCount);
						// The row that was selected before the switch is selected again by key in
						// the new rows.
						if (selectKey != null && boundControl.CanAccessRow())
						{
							KeyIndex keyIndex = new KeyIndex(rowset);
							keyIndex.SetSort(sortExpression);
							if (keyIndex.Count == 0)
							{
								keyIndex = null;
							}
							int rowIndex = rowset.GetItems().FindRowIndex(selectKey.Values, sortColumns, keyIndex, true);
							if (rowIndex >= 0)
							{
								boundControl.Row = rowIndex;
							}
						}
					}
					finally
					{
						scrollSuppressCount--;
					}
				}
			}
		}

		/// <summary>
		/// Returns the cached segment that best contains key; exact is in/out and becomes true when
		/// some segment holds the key exactly.
		/// </summary>
		private VirtualSegment FindSegment(KeyValue key, ref bool exact)
		{
			bool exactRequested = exact;
			int bestDistance = int.MaxValue;
			VirtualSegment bestSegment = null;
			bool segmentExact;
			int distance;
			foreach (VirtualSegment segment in segments)
			{
				segmentExact = exactRequested;
				distance = segment.FindPosition(key, ref segmentExact);
				if (distance >= 0)
				{
					// An exact hit replaces a non-exact best; once an exact hit exists only nearer
					// exact hits replace it; otherwise a smaller distance wins.
					if (bestSegment == null || (segmentExact && !exact) || (distance < bestDistance && (!exact || segmentExact)))
					{
						bestSegment = segment;
						bestDistance = distance;
					}
					if (segmentExact)
					{
						exact = true;
					}
				}
			}
			// Without an exact hit the key is rewritten to the row at the best segment's insertion
			// point.
			if (bestSegment != null && !exact)
			{
				int position = bestSegment.IndexOf(key);
				position = ~position;
				key.Values = bestSegment.GetRow(position).Values;
			}
			return bestSegment;
		}

		/// <summary>
		/// Rebuilds the cache around the top visible row after the segment size has grown, and
		/// restarts the consolidation chain in automatic consolidating mode.
		/// </summary>
		private void RefetchAroundVisibleRows()
		{
			lock (this)
			{
				lockDepth++;
				try
				{
					if (currentSegment == null)
					{
						return;
					}
					UpdateVisibleRange();
					if (firstVisibleRow == -1)
					{
						return;
					}
					// The key is captured before Reset clears the segments that the row belongs
					// to.
					EntityItem[] columns = ResolveColumns(rowset);
					KeyValue key = new KeyValue((DataItem)rowset.GetItems()[firstVisibleRow], columns);
					Reset();
					VirtualFetchInfo fetchInfo = new VirtualFetchInfo(tableView.Name, GetSegmentSize(), key, sortExpression);
					VirtualSegment segment = FetchSegment(fetchInfo);
					if (segment.RowCount != 0)
					{
						ActivateSegment(segment);
					}
					if (IsConsolidating() && tableView.DataAccessMode == C1.Data.SchemaObjects.DataAccessModeEnum.VirtualAutomatic && segmentChain != null)
					{
						// The chain must start at the first row, so the fetched segment is reused
						// only if it starts there; otherwise the first segment is fetched.
						VirtualSegment firstSegment = segment.IsPartial ? segment : FetchSegment(new VirtualFetchInfo(tableView.Name, GetSegmentSize(), new KeyValue(true, false, rowset), sortExpression));
						if (firstSegment.RowCount != 0)
						{
							segmentChain.Add(firstSegment);
							StartConsolidation();
						}
					}
					rowset.GetItems().RaiseListChanged(ChangeOrigin.a, System.ComponentModel.ListChangedType.Reset, -1);
				}
				finally
				{
					lockDepth--;
				}
			}
		}

		/// <summary>
		/// Runs on its own thread and holds the lock for the whole fetch; pendingFetch is cleared
		/// even if the fetch throws, so another prefetch can start.
		/// </summary>
		private void FetchPendingSegment()
		{
			lock (this)
			{
				lockDepth++;
				try
				{
					FetchSegment(pendingFetch);
				}
				finally
				{
					pendingFetch = null;
					lockDepth--;
				}
			}
		}

		/// <summary>
		/// Starts the background loader and the consolidation timer over the segment chain.
		/// </summary>
		private void StartConsolidation()
		{
			backgroundThread = new System.Threading.Thread(new System.Threading.ThreadStart(BackgroundLoadLoop));
			backgroundThread.IsBackground = true;
			backgroundThread.Start();
			if (consolidateTimer == null)
			{
				consolidateTimer = new System.Windows.Forms.Timer();
				consolidateTimer.Tick += new System.EventHandler(OnConsolidateTimerTick);
			}
			// The interval is in milliseconds; as a Windows Forms timer its ticks run on the
			// thread that owns the message loop.
			consolidateTimer.Interval = 3000;
			consolidateTimer.Enabled = true;
		}

		/// <summary>
		/// Every second, grows the chain and fetches the segment that starts at the chain's last
		/// key, until the chain is empty, reaches the last row, or everything is loaded.
		/// </summary>
		private void BackgroundLoadLoop()
		{
			while (true)
			{
				System.Threading.Thread.Sleep(1000);
				VirtualFetchInfo fetchInfo;
				VirtualSegment lastSegment;
				KeyValue lastKey;
				lock (this)
				{
					lockDepth++;
					try
					{
						if (segmentChain.Count == 0)
						{
							break;
						}
						if (fullyLoaded)
						{
							break;
						}
						ChainSegments();
						lastSegment = (VirtualSegment)segmentChain[segmentChain.Count - 1];
						if (lastSegment.IsReadOnly)
						{
							break;
						}
						// The next fetch starts at the chain's last key, so the new segment's
						// first key falls inside the chained range and ChainSegments can append
						// it.
						lastKey = lastSegment.GetRow(lastSegment.RowCount - 1);
						fetchInfo = new VirtualFetchInfo(tableView.Name, GetSegmentSize(), lastKey, sortExpression);
					}
					finally
					{
						lockDepth--;
					}
				}
				// The database fill runs outside the lock; only building the request and caching
				// the result are guarded.
				FetchSegmentInBackground(fetchInfo);
			}
		}

		private void StartScrollTimer()
		{
			lock (this)
			{
				lockDepth++;
				try
				{
					if (scrollTimer == null)
					{
						scrollTimer = new System.Windows.Forms.Timer();
						scrollTimer.Tick += new System.EventHandler(OnScrollTimerTick);
					}
					// A 20 ms one-shot: the tick handler disables and drops the timer, so repeated
					// calls only restart the same short delay.
					scrollTimer.Interval = 20;
					scrollTimer.Enabled = true;
				}
				finally
				{
					lockDepth--;
				}
			}
		}

		private void OnScrollTimerTick(object sender, System.EventArgs e)
		{
			lock (this)
			{
				// A non-zero depth means a guarded call is already running, so this tick is
				// skipped.
				if (lockDepth != 0)
				{
					return;
				}
				lockDepth++;
				try
				{
					if (scrollTimer == null ||
						boundControl == null)
					{
						return;
					}
					try
					{
						if (refetchPending)
						{
							RefetchAroundVisibleRows();
						}
						else
						{
							int rowCount = boundControl.GetVisibleRowCount();
							if (rowCount != 0)
							{
								SetVisibleRowCountCore(rowCount, "");
							}
							int firstRow = boundControl.GetFirstVisibleRow();
							if (firstRow != firstVisibleRow)
							{
								// The selected row's key is remembered so OnSegmentChanged can
								// select the same record after the rows are replaced.
								KeyValue selectKey = null;
								if (boundControl.CanAccessRow())
								{
									int row = boundControl.Row;
									if (rowset != null && row >= 0 && row < rowset.GetItems().Count)
									{
										EntityItem[] columns = ResolveColumns(rowset);
										selectKey = new KeyValue((DataItem)rowset.GetItems()[row], columns);
									}
								}
								firstVisibleRow = firstRow;
								EnsureVisibleRowsLoaded(selectKey);
							}
						}
					}
					finally
					{
						// Both the flag and the timer are cleared even if the refetch or load
						// throws.
						refetchPending = false;
						if (scrollTimer != null)
						{
							scrollTimer.Enabled = false;
							scrollTimer = null;
						}
					}
				}
				finally
				{
					lockDepth--;
				}
			}
		}

		internal void SyncScrollPosition()
		{
			if (boundControl != null)
			{
				int rowCount = boundControl.GetVisibleRowCount();
				if (rowCount != 0)
				{
					SetVisibleRowCountCore(rowCount, "");
				}
				firstVisibleRow = boundControl.GetFirstVisibleRow();
				// Scrolls only when the current row lies outside the visible window: with top 10
				// and 20 visible rows, row 35 is 25 rows down and triggers a scroll.
				if (currentRow - firstVisibleRow >= rowCount || currentRow < firstVisibleRow)
				{
					boundControl.ScrollToRow(currentRow, rowset.GetItems().Count);
					firstVisibleRow = boundControl.GetFirstVisibleRow();
				}
			}
		}

		/// <summary>
		/// True when the top is within the async percentage of the first row while more rows exist
		/// above, or the bottom is within it of the last row while more rows exist below; with 200
		/// rows and 25 percent the margin is 50 rows.
		/// </summary>
		private bool NeedsAsyncFetch()
		{
			int threshold = rowset.GetItems().Count * tableView.VirtualAsyncThreshold / 100;
			return !currentSegment.IsPartial && firstVisibleRow < threshold || !currentSegment.IsReadOnly && rowset.GetItems().Count - lastVisibleRow < threshold;
		}

		private bool NeedsSyncFetch()
		{
			// The sync margin is at least 2 rows: 200 rows at 5 percent gives 10, and the bottom
			// test subtracts one more so it counts the rows after lastVisibleRow.
			int threshold = System.Math.Max(2, rowset.GetItems().Count * tableView.VirtualSyncThreshold / 100);
			return !currentSegment.IsPartial && firstVisibleRow < threshold || !currentSegment.IsReadOnly && rowset.GetItems().Count - lastVisibleRow - 1 < threshold;
		}

		/// <summary>
		/// Built once: for each distinct target rowset among the links, a view over its deleted
		/// rows sorted by its key columns, keyed by table name.
		/// </summary>
		private void BuildRelationViews()
		{
			if (relationViews != null)
			{
				return;
			}
			relationViews = new System.Collections.Specialized.ListDictionary();
			System.Collections.ArrayList links = new System.Collections.ArrayList();
			rowset.CollectLinks(links, true);
			System.Collections.ArrayList targets = new System.Collections.ArrayList();
			foreach (RowBinding link in links)
			{
				RowsetBase target = link.Target();
				if (!targets.Contains(target))
				{
					targets.Add(target);
					System.Data.DataView view = new System.Data.DataView(target.GetStorage());
					// Only deleted rows are exposed, so they can still be found after being
					// removed from the table.
					view.RowStateFilter = System.Data.DataViewRowState.Deleted;
					EntityItem[] columns = target.GetColumns();
					string sort = "";
					foreach (EntityItem column in columns)
					{
						if (sort.Length != 0)
						{
							sort += ", ";
						}
						sort += column.GetName();
					}
					view.Sort = sort;
					// ListDictionary.Add throws if two targets share a table name.
					relationViews.Add(target.GetTableName(), view);
				}
			}
		}

		/// <summary>
		/// Extends the chain greedily. A segment is appended when its first key lies inside the
		/// last chained segment's key range and its last key lies beyond it, and among such segments
		/// the one reaching furthest is chosen. The chain therefore covers a contiguous key range from the first segment.
		/// </summary>
		private void ChainSegments()
		{
			if (segmentChain == null || segmentChain.Count == 0)
			{
				return;
			}
			VirtualSegment lastSegment = null;
			bool extended = true;
			while (extended)
			{
				extended = false;
				lastSegment = (VirtualSegment)segmentChain[segmentChain.Count - 1];
				KeyValue firstKey = lastSegment.GetRow(0);
				KeyValue lastKey = lastSegment.GetRow(lastSegment.RowCount - 1);
				VirtualSegment nextSegment = null;
				KeyValue nextLastKey = null;
				foreach (VirtualSegment segment in segments)
				{
					if (!segmentChain.Contains(segment))
					{
						KeyValue segmentFirstKey = segment.GetRow(0);
						KeyValue segmentLastKey = segment.GetRow(segment.RowCount - 1);
						// A candidate must start within the last chained segment's range and end
						// beyond it; among those, the one with the largest last key is kept.
						if (segmentFirstKey.CompareTo(firstKey) >= 0 && segmentFirstKey.CompareTo(lastKey) <= 0 && segmentLastKey.CompareTo(lastKey) > 0)
						{
							if (nextLastKey == null || segmentLastKey.CompareTo(nextLastKey) > 0)
							{
								nextSegment = segment;
								nextLastKey = segmentLastKey;
							}
						}
					}
				}
				if (nextSegment != null)
				{
					segmentChain.Add(nextSegment);
					extended = true;
				}
			}
		}

		/// <summary>
		/// When the chain reaches the last row, merges all chained segments into the rowset, keeps
		/// rows the user added, stops both timers and notifies the data table sources.
		/// </summary>
		private void ConsolidateIfComplete()
		{
			lock (this)
			{
				if (fullyLoaded)
				{
					return;
				}
				lockDepth++;
				try
				{
					ChainSegments();
					if (segmentChain == null || segmentChain.Count == 0)
					{
						return;
					}
					VirtualSegment lastSegment = (VirtualSegment)segmentChain[segmentChain.Count - 1];
					if (!lastSegment.IsReadOnly)
					{
						return;
					}
					// Set before merging so that calls made during the merge see the source as
					// fully loaded and return.
					fullyLoaded = true;
					if (consolidateTimer != null)
					{
						consolidateTimer.Enabled = false;
						consolidateTimer = null;
					}
					if (scrollTimer != null)
					{
						scrollTimer.Enabled = false;
						scrollTimer = null;
					}
					bool enforceConstraints = sourceSession.RowsetSession.EnforceConstraints;
					sourceSession.RowsetSession.EnforceConstraints = false;
					try
					{
						// Added rows are saved before ResetItems clears the items and are appended
						// again after the merge.
						System.Data.DataTable addedRows = rowset.GetStorage().GetChanges(System.Data.DataRowState.Added);
						rowset.ResetItems();
						EnsureFetchSession(true);
						KeyValue previousLastKey = null;
						foreach (VirtualSegment segment in segmentChain)
						{
							fetchSession.SetDataSets(segment.SourceDataSet, segment.TargetDataSet);
							// Each segment is given the last key of the previous chained segment,
							// null for the first.
							segment.SyncRows(true, previousLastKey);
							previousLastKey = segment.GetRow(segment.RowCount - 1);
						}
						if (addedRows != null)
						{
							foreach (System.Data.DataRow row in addedRows.Rows)
							{
								rowset.AddRow(row.ItemArray, false);
							}
						}
						rowset.HasChildErrors();
						sourceSession.RowsetSession.RestoreObjectsFromStorage(false);
						// Translation through currentSegment must happen before Reset below sets
						// it to null.
						if (currentRow != -1)
						{
							currentRow = rowset.IndexOfValues(currentSegment.GetViewRow(currentRow).Values);
						}
						if (firstVisibleRow != -1)
						{
							firstVisibleRow = rowset.IndexOfValues(currentSegment.GetViewRow(firstVisibleRow).Values);
						}
					}
					finally
					{
						sourceSession.RowsetSession.EnforceConstraints = enforceConstraints;
					}
					// Reset drops the now-merged segments and clears fullyLoaded, so the flag is
					// set again right after.
					Reset();
					fullyLoaded = true;
					rowset.GetItems().RaiseListChanged(ChangeOrigin.a, System.ComponentModel.ListChangedType.Reset, -1);
					if (boundControl != null && currentRow != -1)
					{
						boundControl.ScrollToRow(currentRow, rowset.GetItems().Count);
					}
					foreach (BaseDataTableSource source in rowset.GetExtendedTable().DataTableSources)
					{
						source.RaiseAsyncFetchComplete();
					}
				}
				finally
				{
					lockDepth--;
				}
			}
		}

		private void OnConsolidateTimerTick(object sender, System.EventArgs e)
		{
			lock (this)
			{
				// Skips the tick when the timer was stopped or a guarded call is in progress.
				if (consolidateTimer == null || lockDepth != 0)
				{
					return;
				}
				lockDepth++;
				try
				{
					ConsolidateIfComplete();
				}
				finally
				{
					lockDepth--;
				}
			}
		}

		/// <summary>
		/// Sizes a segment from the visible row count: three screens plus twice the sync margin
		/// plus 4, so 20 visible rows at 10 percent gives 60 + 2*2 + 4 = 68; returns 0 when no
		/// count is known.
		/// </summary>
		private int CalculateSegmentSize()
		{
			int rowCount = visibleRowCount;
			if (rowCount == 0 && boundControl != null)
			{
				rowCount = boundControl.GetVisibleRowCount();
			}
			if (rowCount != 0 && tableView != null)
			{
				return rowCount * 3 + rowCount * tableView.VirtualSyncThreshold / 100 * 2 + 4;
			}
			return 0;
		}

		internal C1.Data.InternalImpl.DiagramSession GetSourceSession()
		{
			return sourceSession;
		}

		internal C1.Data.InternalImpl.DiagramSession GetFetchSession()
		{
			return fetchSession;
		}

		internal RowsetBase GetRowset()
		{
			return rowset;
		}

		internal C1.Data.SchemaObjects.TableView GetTableView()
		{
			return tableView;
		}

		/// <summary>
		/// A zero configured size stays zero; otherwise extraRowCount is added, so 68 with 20 extra
		/// gives 88.
		/// </summary>
		internal int GetSegmentSize()
		{
			int size = tableView.EffectiveVirtualSegmentSize;
			if (size == 0)
			{
				return 0;
			}
			size += extraRowCount;
			return size;
		}

		internal int GetMaxSegmentCount()
		{
			return tableView.EffectiveVirtualSegmentCount;
		}

		internal bool IsConsolidating()
		{
			return consolidating;
		}

		/// <summary>
		/// Null until BuildRelationViews has run.
		/// </summary>
		internal System.Collections.Specialized.ListDictionary GetRelationViews()
		{
			return relationViews;
		}

		internal int GetChangeCounter()
		{
			return changeCounter;
		}

		internal int GetCurrentRow()
		{
			return currentRow;
		}

		internal bool IsFullyLoaded()
		{
			return fullyLoaded;
		}

		internal EntityItem[] GetSortColumns()
		{
			return sortColumns;
		}

		internal KeyIndex GetSortList()
		{
			return sortList;
		}


		/// <summary>
		/// The rowset's items were built again: the segments no longer point at them, and the
		/// change counter tells the readers to look them up again.
		/// </summary>
		internal void PurgeUnassociatedItemTags()
		{
			currentSegment = null;
			IncrementChangeCounter();
		}
	}

}
