/*
 * Serves a large table to a bound grid one segment at a time. Rows are fetched into
 * DataSetSynchronizer segments through a separate fetch session and cached in a bounded list. One
 * segment at a time is synced into the table the grid sees. Navigation calls and timer ticks after
 * scrolling all go through SynchronizeStorageCollection, which loads a cached segment or fetches a
 * new one when the visible window nears an edge of the current segment. In consolidation mode a
 * background thread keeps fetching the segments after the last loaded one, and a three-second
 * timer merges that chain into the table once it reaches the end of data; from then on navigation
 * works on the full table. State is guarded by lock(this), and refreshCount counts operations in
 * progress so the Windows Forms timer ticks skip work while one runs.
 */
namespace C1.Data
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
	using System.Data;
	using System.Threading;
	using System.Windows.Forms;
	using C1.Data.SchemaObjects;
	using C1.Data.InternalImpl;
	using Timer = System.Windows.Forms.Timer;

	internal class VirtualRowSource : IC1DataSource
	{
		private TableView tableView;
		private RowsetBase tableElementDef;
		private C1.Data.InternalImpl.DiagramSession ds;
		private SortColumnCollection filterNodes;
		private RowsetField[] keyElements;
		private C1.Data.InternalImpl.DiagramSession newDS;
		private C1.Data.InternalImpl.DiagramSession tmpDS;
		/// <summary>
		/// Every segment fetched and kept in memory; FetchSegment caps the count at
		/// VirtualSegmentCount when that is nonzero.
		/// </summary>
		private ArrayList segments = new ArrayList();
		/// <summary>
		/// The segment whose rows are synced into the visible table; currentRow and the visible
		/// window are indexes into that table.
		/// </summary>
		private DataSetSynchronizer currentSegment;
		private FilterConditions filterCond;
		/// <summary>
		/// Largest gap seen by CheckFetchProgress between the current segment's row count and the
		/// table's item count; EffectiveSegmentSize adds it to the configured segment size.
		/// </summary>
		private int rowsAdded;
		/// <summary>
		/// Value of rowsAdded when the refetch timer was last started, so the next refetch needs
		/// fresh growth past the async threshold.
		/// </summary>
		private int rowsAddedLast;
		private int visibleRowCount;
		private string tableFilter = "";
		private int currentRow = -1;
		private int currentFirstVisibleRow = -1;
		private int currentLastVisibleRow = -1;
		private IC1ComplexBoundControl boundControl;
		/// <summary>
		/// One-shot 20 ms timer started after scrolling or fetch progress; timer_Tick stops and
		/// drops it after each run.
		/// </summary>
		private Timer timer;
		/// <summary>
		/// When set, the next timer tick refetches around the visible rows instead of following the
		/// grid's scroll position.
		/// </summary>
		private bool checkVisibleBookmarks;
		private ListDictionary modifiedRows;
		/// <summary>
		/// Input of the pending single-segment background fetch; it is non-null while that thread
		/// runs, which stops SynchronizeStorageCollection from starting another.
		/// </summary>
		private VirtualFetchInfo fetchInfo;
		private int changeVersion;
		private bool allSegmentsLoaded;
		/// <summary>
		/// Chain of segments in ascending key order with no gaps between them, built by
		/// EliminateGaps and merged into the table by ConsolidateVirtual.
		/// </summary>
		private ArrayList loadedSegments;
		/// <summary>
		/// True only when VirtualConsolidateRows is set and the mode is VirtualAutomatic or
		/// VirtualUnlimited; set once in the constructor.
		/// </summary>
		private bool virtConsolidate;
		private Thread loadSegments;
		private Timer asyncLoadStartDelayTimer;
		/// <summary>
		/// Nonzero while RefreshBoundControl scrolls the grid, so BoundControlScrolled and
		/// SetCurrentRow ignore the change that scroll causes.
		/// </summary>
		private int settingFirstVisibleRow;
		/// <summary>
		/// Count of operations in progress; timer ticks do nothing while it is nonzero. The lock is
		/// reentrant on one thread, so nested calls just raise it further.
		/// </summary>
		private int refreshCount;

		
		internal VirtualRowSource(C1.Data.InternalImpl.DiagramSession aDS, RowsetBase aTableElementDef)
		{
			this.ds = aDS;
			this.tableElementDef = aTableElementDef;			
			this.tableView = tableElementDef.SchemaObject as TableView;

			// Sets keyElements from the table's columns with no filter; throws SchemaException if
			// the table has none.
			SetFilter(null);
			
			virtConsolidate = this.tableView.VirtualConsolidateRows && (this.tableView.DataAccessMode == DataAccessModeEnum.VirtualAutomatic || this.tableView.DataAccessMode == DataAccessModeEnum.VirtualUnlimited);

			// Takes the largest InitialVisibleRowCount among the table sources bound to this table
			// view. It stays 0 if the dataset is null or no source matches, and
			// UpdateVisibleRowCount then changes nothing because visibleRowCount already starts at
			// 0.
			int visibleRowCount = 0;
			C1DataSet ds = this.tableElementDef.GetSession().DataSet;
			if (ds != null)
				foreach (BaseDataTableSource tableSource in ds.DataTableSources)
					if ((tableSource.TableView == tableElementDef.SchemaObject.Name) && (tableSource.InitialVisibleRowCount > visibleRowCount))
						visibleRowCount = tableSource.InitialVisibleRowCount;

			UpdateVisibleRowCount(visibleRowCount, "");
		}

		
		public int GetVirtualSegmentSize()
		{
			return EffectiveSegmentSize;
		}

		public void SetBoundControl(object boundControl, string name)
		{
			// A control that does not implement IC1ComplexBoundControl is wrapped in a
			// late-binding adapter; a null argument leaves boundControl null.
			this.boundControl = boundControl as IC1ComplexBoundControl;
			if (boundControl != null && this.boundControl == null)
				this.boundControl = LateBindingIC1ComplexBoundControl.NewLateBindingIC1ComplexBoundControl(boundControl);

			if (this.boundControl != null)
			{
				// With a control set, the segment size is recomputed from its visible row count; a
				// result of 0 keeps the configured size.
				int virtSegSize = GetDesiredVirtualSegmentSize();
				if (virtSegSize != 0)
					this.tableView.EffectiveVirtualSegmentSize = virtSegSize;
			}
		}

		public void SetVisibleRowCount(int value, string name)
		{
			UpdateVisibleRowCount(value, name);

			// Resyncs only once a segment exists, that is after ApplyFilter has loaded data.
			if (this.currentSegment != null)
				SynchronizeStorageCollection(null);
		}
		
		public void BoundControlScrolled()
		{
			if (boundControl == null)
				return;
			// Scrolls caused by RefreshBoundControl itself are ignored, and nothing is fetched
			// once all rows are loaded.
			if (settingFirstVisibleRow > 0)
				return;
			if (allSegmentsLoaded)
				return;

			// Cleared so the coming tick follows the grid's first visible row rather than
			// refetching.
			checkVisibleBookmarks = false;
			StartTimer();
		}

		internal void ResetState()
		{
			lock(this)
			{
				refreshCount ++;				
				try 
				{
					if (timer != null)
					{
						timer.Enabled = false;
						timer = null;
					}
					if (asyncLoadStartDelayTimer != null)
					{
						asyncLoadStartDelayTimer.Enabled = false;
						asyncLoadStartDelayTimer = null;
					}
					
					// Drops the current segment and every cached one; loadedSegments is emptied
					// but kept, so later code can add to it.
					currentSegment = null;
					if (loadedSegments != null)
						loadedSegments.Clear();
					foreach (DataSetSynchronizer segment in segments)
						segment.Release();
					segments.Clear();

					allSegmentsLoaded = false;
					rowsAdded = 0;
					rowsAddedLast = 0;
					changeVersion = 0;

					// The loader thread is stopped and joined, so no background fetch adds
					// segments after the reset.
					if (loadSegments != null)
					{
						loadSegments.Abort();
						loadSegments.Join();
						loadSegments = null;
					}
				}
				finally 
				{
					refreshCount --;
				}
			}
		}

		/// <summary>
		/// Maps each key field, by its Ordinal, to the field at the same ordinal in elementOwner's
		/// field list, giving key columns that belong to that rowset. Returns null if no key has
		/// been set.
		/// </summary>
		internal RowsetField[] BuildSortColumns(RowsetBase elementOwner)
		{
			if (this.keyElements == null)
				return null;

			RowsetField[] keyElementsClone = new RowsetField[this.keyElements.Length];
			for (int i = 0; i < this.keyElements.Length; i++)
				keyElementsClone[i] = elementOwner.GetFieldList().a(this.keyElements[i].Ordinal);
			return keyElementsClone;
		}

		/// <summary>
		/// Restarts virtual access with new conditions. State is cleared first, then the key
		/// columns are rebuilt from the text, then the first segment is built from the owner
		/// session's own datasets rather than the fetch session.
		/// </summary>
		internal void ApplyFilter(FilterConditions filterCond, VirtualFetchInfo startInfo, string tableFilter)
		{
			lock(this)
			{
				refreshCount ++;				
				try
				{
					this.filterCond = filterCond;
					ResetState();
					SetFilter(tableFilter);
					
					// The last argument is true when the table already holds fewer rows than one
					// segment.
					DataSetSynchronizer newSegment = new DataSetSynchronizer(this, ds, ds.ExposedDataSet, ds.InternalDataSet, true, (tableElementDef.GetItems().Count < GetVirtualSegmentSize()));
					// An empty result leaves currentSegment null, so the later sync returns
					// without work.
					if (newSegment.RowCount != 0)
					{
						this.segments.Add(newSegment);
						this.currentSegment = newSegment;
						this.currentRow = 0;
						if (loadedSegments == null)
							loadedSegments = new ArrayList();
						else
							loadedSegments.Clear();
						loadedSegments.Add(newSegment);

						// Background loading starts only in VirtualAutomatic mode with
						// consolidation, and loadedSegments then begins with this first segment as
						// the head of the chain.
						if (virtConsolidate && this.tableView.DataAccessMode == DataAccessModeEnum.VirtualAutomatic)
						{
							StartLoadingSegments();
						}
					}

					if (this.boundControl != null)
						SynchronizeStorageCollection(null);
				}
				finally
				{
					refreshCount --;
				}
			}
		}

		internal int SetCurrentRow(int row)
		{
			// Returns -1 without syncing once everything is loaded, while this class scrolls the
			// grid, for row -1, when a visible row count is known, or for a newly added row.
			// Otherwise it returns SynchronizeStorageCollection's result.
			if (this.allSegmentsLoaded || settingFirstVisibleRow > 0)
				return -1;
			currentRow = row;
			if (currentRow == -1)
				return -1;
			if (this.visibleRowCount != 0)
				return -1;
			DataItem rowItem = (DataItem)tableElementDef.GetItems()[row];
			if (rowItem.NewlyAdded)
				return -1;
			return SynchronizeStorageCollection(null);
		}

		internal void CheckFetchProgress()
		{
			if (this.allSegmentsLoaded)
				return;
			if (this.currentSegment == null)
				return;

			// Difference between the current segment's rows and the table's items; for example,
			// 120 segment rows against 100 items gives 20.
			int addedCount = this.currentSegment.RowCount - tableElementDef.GetItems().Count;
			if (addedCount != 0)
			{
				// With an empty table the state is reset and the source is treated as fully
				// loaded.
				if (tableElementDef.GetItems().Count == 0)
				{
					ResetState();
					this.allSegmentsLoaded = true;
				}

				// The deleted-row views are built on the first nonzero difference and kept
				// afterwards.
				PrepareModifiedCollection();
			}

			if (addedCount > rowsAdded)
				rowsAdded = addedCount;

			// Starts the refetch timer once growth since the last trigger reaches
			// VirtualAsyncThreshold percent of the item count. For example, 100 items at 20
			// percent need 20 more rows; with 0 items the right side is 0, so any call that
			// reaches here triggers it.
			if ((rowsAdded - rowsAddedLast) >= tableElementDef.GetItems().Count * this.tableView.VirtualAsyncThreshold / 100)
			{
				rowsAddedLast = rowsAdded;
				checkVisibleBookmarks = true;
				StartTimer();
			}
		}
		
		internal bool FindRow(KeyValue values, out bool eofCond)
		{
			eofCond = false;

			lock(this)
			{
				refreshCount ++;				
				try 
				{
					if (tableElementDef.GetItems().Count == 0)
						return false;
					
					// The sort order parsed from the filter text is passed to the searches; an
					// empty one becomes null.
					SortColumnCollection sortOrder = new SortColumnCollection(tableElementDef);
					sortOrder.ParseSort(tableFilter);
					if (sortOrder.Count == 0)
						sortOrder = null;

					if (this.allSegmentsLoaded)
					{
						// A negative result is complemented into an index. That index is accepted
						// only strictly inside the table, so a key before the first row or past
						// the last one fails.
						int foundRow = tableElementDef.GetItems().a(values.Values, keyElements, sortOrder, true);
						eofCond = foundRow >= 0;
						if (foundRow < 0)
						{
							foundRow = ~foundRow;
							if (foundRow <= 0 || foundRow >= tableElementDef.GetItems().Count)
								return false;
						}
						else
							eofCond = true;

						currentRow = foundRow;
						return true;
					}
	
					bool oldEofCond = eofCond;
					eofCond = false;
					
					DataSetSynchronizer oldSegment = this.currentSegment;
					// The current row is taken as the first visible row so LoadSegment can remap
					// it into the new segment.
					this.currentFirstVisibleRow = this.currentRow;

					// eofCond comes back true on an exact key match in a cached segment; without
					// one, values is changed to the nearest row's key.
					DataSetSynchronizer segment = FindSegment(values, ref eofCond);
					if (segment != null)
					{
						if (segment != this.currentSegment)
						{
							LoadSegment(segment);
							if (eofCond)
							{
								// On an exact match the current row is set to the key's position
								// and the first visible row is cleared, so SetFirstVisibleRow
								// rebuilds the window from the current row.
								this.currentRow = tableElementDef.GetItems().a(values.Values, keyElements, sortOrder, true);
								this.currentFirstVisibleRow = -1;
							}
							SynchronizeStorageCollection(null);
						}
					}
					else
					{
						// No cached segment holds the key, so a segment is fetched using it as the
						// criteria.
						VirtualFetchInfo eofInfo = new VirtualFetchInfo(tableView.Name, GetVirtualSegmentSize(), values, tableFilter);
						segment = FetchSegment(eofInfo);
						if (segment.RowCount != 0)
						{
							LoadSegment(segment);						
							SynchronizeStorageCollection(null);
							// For a negative result, the row at the complemented index replaces
							// the searched key, so the final lookup lands on that row.
							int foundRow = segment.a(values);
							if (foundRow >= 0)
								eofCond = true;
							else
							{
								eofCond = false;
								foundRow = ~foundRow;
								if (foundRow >= 0 && foundRow < segment.RowCount)
									values.Values = segment.GetRow(foundRow).Values;
							}
						}
					}
					// The grid is refreshed only when the visible segment changed.
					if (this.currentSegment != oldSegment)
						RefreshBoundControl(null);

					if (oldEofCond && !eofCond)
						return false;
					
					// The final position is looked up in the table by the key, which may have been
					// replaced above; false if it is absent.
					int position = tableElementDef.GetItems().a(values.Values, keyElements, sortOrder, true);
					if (position >= 0)
					{
						currentRow = position;
						return true;
					}
					return false;
				}
				finally 
				{
					refreshCount --;
				}
			}
		}

		/// <summary>
		/// Moves to the first row when isBof is set, otherwise to the last row.
		/// </summary>
		internal bool MoveToEdge(bool isBof, bool isEof)
		{
			lock(this)
			{
				refreshCount ++;				
				try 
				{
					if (tableElementDef.GetItems().Count == 0)
						return false;
					
					if (this.allSegmentsLoaded)
					{
						currentRow = isBof ? 0 : tableElementDef.GetItems().Count - 1;
						return true;
					}
					
					currentFirstVisibleRow = currentRow;

					DataSetSynchronizer oldSegment = this.currentSegment;
					DataSetSynchronizer edgeSegment = null;
					// Reuses a cached segment with the IsReadOnly flag when isBof is set, or with
					// IsPartial when isEof is set; otherwise an edge segment is fetched.
					foreach (DataSetSynchronizer segment in segments)
						if ((isBof && segment.IsReadOnly) || (isEof && segment.IsPartial))
						{
							edgeSegment = segment;
							break;
						}
					if (edgeSegment == null)
					{
						VirtualFetchInfo fetchInfo = new VirtualFetchInfo(tableView.Name, GetVirtualSegmentSize(), new KeyValue(isBof, isEof, tableElementDef), tableFilter);
						edgeSegment = FetchSegment(fetchInfo);
					}

					if (edgeSegment != this.currentSegment)
					{
						if (edgeSegment.RowCount != 0)
							LoadSegment(edgeSegment);
					}
					
					// For the end, the window is placed so its last row is the segment's last row;
					// for example, 68 rows with 20 visible gives 48. This uses currentSegment,
					// which LoadSegment switched unless the edge segment was empty.
					this.currentFirstVisibleRow = isBof ? 0 : this.currentSegment.RowCount - visibleRowCount;
					this.currentRow = isBof ? 0 : tableElementDef.GetItems().Count - 1;
					
					if (this.currentSegment != oldSegment)
						RefreshBoundControl(null);
					
					return true;		
				}
				finally 
				{
					refreshCount --;
				}
			}
		}

		internal bool MoveByOffset(int movement, int row)
		{
			lock(this)
			{
				refreshCount ++;				
				try 
				{
					if (row != -1)
						currentRow = row;
					// Only the sign of movement matters: any positive value moves one row forward,
					// zero or negative one row back.
					int delta = movement > 0 ? 1 : -1;
					if (tableElementDef.GetItems().Count == 0)
						return false;

					if (this.allSegmentsLoaded)
					{
						int nextRow = currentRow + delta;
						bool result = nextRow >= 0 && nextRow < tableElementDef.GetItems().Count;
						if (result)
							currentRow = nextRow;
						return result;
					}
					
					if (this.currentSegment == null)
						return false;

					// Moving past either end of the table fails without fetching.
					if ((currentRow + delta >= tableElementDef.GetItems().Count) || (currentRow + delta < 0))
						return false;
					
					DataSetSynchronizer oldSegment = this.currentSegment;

					this.currentRow += delta;
					// The new row becomes the first visible row so the sync can tell whether it
					// reached a segment edge.
					currentFirstVisibleRow = currentRow;
					SynchronizeStorageCollection(null);
					if (this.currentSegment != oldSegment)
						RefreshBoundControl(null);

					return true;
				}
				finally 
				{
					refreshCount --;
				}
			}
		}

		internal void IncrementChangeVersion()
		{
			// Wraps instead of overflowing: from int.MaxValue - 1 the next call yields 0, so the
			// value stays within 0 to int.MaxValue - 1.
			if (changeVersion >= int.MaxValue - 1)
			{
				changeVersion = 0;
				return;
			}
			changeVersion ++;
		}

		internal void CancelBackgroundFetch()
		{
			lock(this)
			{
				refreshCount ++;				
				try 
				{
					// Stops the consolidation timer and the loader thread but keeps the segments
					// and chain already collected; does nothing once all rows are loaded.
					if (allSegmentsLoaded)
						return;
					
					if (asyncLoadStartDelayTimer != null)
					{
						asyncLoadStartDelayTimer.Enabled = false;
						asyncLoadStartDelayTimer = null;
					}
					if (loadSegments != null)
					{
						loadSegments.Abort();
						loadSegments.Join();
						loadSegments = null;
					}
				}
				finally 
				{
					refreshCount --;
				}
			}
		}

		private void SetFilter(string tableFilter)
		{
			// Null or blank text resets the table definition and uses every GetColumns entry,
			// copied into a new array, as the key.
			if (tableFilter != null)
				tableFilter = tableFilter.Trim();

			if (tableFilter == null || tableFilter.Length == 0)
			{
				this.tableFilter = "";
				this.filterNodes = null;
				tableElementDef.Reset();
				
				RowsetField[] elements = tableElementDef.GetColumns();
				if (elements == null || elements.Length == 0)
					throw new SchemaException(ResourceStrings.VirtualPrimaryKeyMessage, this.tableView.Name, typeof(TableView));

				this.keyElements = new RowsetField[elements.Length];
				System.Array.Copy(elements, this.keyElements, elements.Length);
				return;
			}

			// Other text is parsed with ParseSort, and its columns become keyElements, the key by
			// which segments are searched. Each column must resolve to an index, or
			// SchemaException is thrown.
			this.tableFilter = tableFilter;
			this.filterNodes = new SortColumnCollection(tableElementDef);
			filterNodes.ParseSort(this.tableFilter);

			this.keyElements = new RowsetField[filterNodes.Count];
			for (int i = 0; i < filterNodes.Count; i ++)
			{
				SortColumn filterNode = filterNodes.GetSortColumn(i);
				if (filterNode.ColumnIndex == -1)
					throw new SchemaException(ResourceStrings.VirtualSortFieldsMessage, tableView.Name, typeof(TableView));
				this.keyElements[i] = tableElementDef.GetFieldList().a(filterNode.ColumnIndex);
			}
		}

		private void UpdateVisibleRowCount(int value, string name)
		{
			// An unchanged value does nothing. Zero or less sets the count to 0 and keeps the
			// segment size, while a positive change recomputes EffectiveVirtualSegmentSize.
			if (value == visibleRowCount)
				return;

			if (value <= 0)
			{
				visibleRowCount = 0;
				return;
			}
			visibleRowCount = value;
			tableView.EffectiveVirtualSegmentSize = GetDesiredVirtualSegmentSize();
		}

		private void AttachSegmentLoadingSession(bool initWithFormData)
		{
			// Creates the fetch session on first use. initWithFormData loads the diagram only when
			// this call creates the session, so a session first created by FetchSegment with false
			// is not loaded later.
			if (newDS == null)
			{
				newDS = new C1.Data.InternalImpl.DiagramSession(ds.DataSet, ds.SchemaDef, ds.OwnerDiagram);
				if (initWithFormData)
				{
					DiagramLoader loader = new DiagramLoader(newDS);
					loader.Load();
					newDS.RowsetSession.b(true);
				}
			}
		}

		private DataSetSynchronizer FetchSegment(VirtualFetchInfo fetchInfo)
		{
			// attach is true only for the first Fill on a newly created session.
			bool attach = this.newDS == null;
			AttachSegmentLoadingSession(false);
			
			// Constraint checks are off while Fill writes the fetched rows.
			newDS.ExposedDataSet.EnforceConstraints = false;
			newDS.InternalDataSet.EnforceConstraints = false;
			
			newDS.Fill(this.filterCond, attach, true, fetchInfo, null, newDS.DataSet.DynamicConnections, null);

			DataSetSynchronizer segment = null;
			
			try
			{
				segment = new DataSetSynchronizer(this, 
					this.newDS, this.newDS.ExposedDataSet, this.newDS.InternalDataSet, fetchInfo.Bof, fetchInfo.Eof);
				// An empty segment is returned but not cached.
				if (segment.RowCount != 0)
				{
					// When adding would exceed VirtualSegmentCount, segments other than the
					// current one are evicted, lowest Position first, while more than one remains.
					// For example, with a limit of 3 and 3 cached, one is evicted.
					if (this.VirtualSegmentCount != 0)
						while ((this.segments.Count + 1 > this.VirtualSegmentCount) && this.segments.Count > 1)
						{
							DataSetSynchronizer farthestSegment = null;
							foreach (DataSetSynchronizer oldSegment in this.segments)
								if (oldSegment != this.currentSegment)
									if (farthestSegment == null || oldSegment.Position < farthestSegment.Position)
										farthestSegment = oldSegment;
							if (farthestSegment != null)
							{
								this.segments.Remove(farthestSegment);
								farthestSegment.Release();
							}
						}
					this.segments.Add(segment);
				}
			}
			finally
			{
				newDS.RowsetSession.o();
			}
			return segment;
		}

		/// <summary>
		/// Runs on the loader thread with its own session, tmpDS, so it does not share newDS with
		/// other fetches. Only adding the result to segments takes the lock, and no eviction is
		/// applied here.
		/// </summary>
		private DataSetSynchronizer FetchSupplementarySegment(VirtualFetchInfo fetchInfo)
		{
			bool attach = this.tmpDS == null;
			if (tmpDS == null)
				this.tmpDS = new C1.Data.InternalImpl.DiagramSession(ds.DataSet, ds.SchemaDef, ds.OwnerDiagram);
			
			tmpDS.ExposedDataSet.EnforceConstraints = false;
			tmpDS.InternalDataSet.EnforceConstraints = false;

			tmpDS.Fill(this.filterCond, attach, true, fetchInfo, null, tmpDS.DataSet.DynamicConnections, null);

			DataSetSynchronizer segment = null;

			try
			{
				segment = new DataSetSynchronizer(this, tmpDS, tmpDS.ExposedDataSet, tmpDS.InternalDataSet, fetchInfo.Bof, fetchInfo.Eof);
				if (segment.RowCount != 0)
				{
					lock(this)	
					{
						refreshCount ++;
						this.segments.Add(segment);
						refreshCount --;
					}
				}
			}
			finally
			{
				tmpDS.RowsetSession.o();
			}
			return segment;
		}

		private void LoadSegment(DataSetSynchronizer newSegment)
		{
			// Makes newSegment the visible one by syncing its rows into the table through newDS,
			// with the segment's datasets swapped in temporarily.
			AttachSegmentLoadingSession(true);
			
			DataSet oldTargetDataSet = newDS.ExposedDataSet;
			DataSet oldInternalDataSet = newDS.InternalDataSet;

			try
			{
				// Constraint enforcement and the update rules of child key constraints are
				// switched off during the sync so replaced rows do not cascade updates to related
				// tables; both are restored in the finally.
				bool constrainsSave = ds.RowsetSession.EnforceConstraints;
				ds.RowsetSession.EnforceConstraints = false;

				ArrayList relationsTouched = new ArrayList();
				ArrayList updateRule = new ArrayList();

				foreach (DataRelation relation in ds.ExposedDataSet.Relations)
					if (relation.ChildKeyConstraint != null && relation.ChildKeyConstraint.UpdateRule != Rule.None)
					{
						relationsTouched.Add(relation);
						updateRule.Add(relation.ChildKeyConstraint.UpdateRule);
						relation.ChildKeyConstraint.UpdateRule = Rule.None;
					}
				
				try
				{
					newDS.SetDataSets(newSegment.SourceDataSet, newSegment.TargetDataSet);
					newSegment.SyncRows(false, null);
					ds.RowsetSession.RestoreObjectsFromStorage(false);
					
					// Positions are remapped by key before currentSegment changes, because
					// GetViewRow must read them from the old segment.
					if (this.currentSegment != null)
					{
						if (this.currentRow != -1)
							this.currentRow = tableElementDef.FindRowIndex(this.currentSegment.GetViewRow(this.currentRow).Values);
						if (currentFirstVisibleRow != -1)
							currentFirstVisibleRow = tableElementDef.FindRowIndex(this.currentSegment.GetViewRow(currentFirstVisibleRow).Values);
					}
					this.currentSegment = newSegment;
					// Recomputes and clamps the visible window for the new segment.
					SetFirstVisibleRow();
				}
				finally
				{
					try
					{
						int count = 0;
						foreach (DataRelation relation in relationsTouched)
						{
							relation.ChildKeyConstraint.UpdateRule = (Rule)updateRule[count];
							count ++;
						}
						ds.RowsetSession.EnforceConstraints = constrainsSave;
					}
					catch(Exception exc)
					{
						throw exc;
					}
				}
			}
			finally
			{
				// The fetch session gets its previous datasets back even if syncing throws.
				newDS.SetDataSets(oldTargetDataSet, oldInternalDataSet);
			}
		}

		private void SetFirstVisibleRow()
		{
			// Without a segment the whole window and the current row are reset to -1.
			if (this.currentSegment == null)
			{
				currentFirstVisibleRow = -1;
				currentLastVisibleRow = -1;
				currentRow = -1;
				return;
			}

			// Without a known row count or first row, the window collapses to the current row;
			// otherwise it spans visibleRowCount rows from the first visible one.
			if (visibleRowCount == 0 || currentFirstVisibleRow < 0)
			{
				currentFirstVisibleRow = currentRow;
				currentLastVisibleRow = currentRow;
			}
			else
			{
				if (currentFirstVisibleRow >= currentSegment.RowCount)
					currentFirstVisibleRow = currentSegment.RowCount - 1;
				currentLastVisibleRow = currentFirstVisibleRow + visibleRowCount;
			}

			// Both ends are clamped to the last index of the segment and of the table. For
			// example, first 45 with 10 visible and 50 rows gives 45 to 49; an empty table makes
			// them -1.
			int tableRowCount = this.currentSegment == null ? 0 : this.currentSegment.RowCount;
			int viewRowCount = tableElementDef.GetItems().Count;

			if (currentFirstVisibleRow >= tableRowCount)
				currentFirstVisibleRow = tableRowCount - 1;
			if (currentFirstVisibleRow >= viewRowCount)
				currentFirstVisibleRow = viewRowCount - 1;
			if (currentLastVisibleRow >= tableRowCount)
				currentLastVisibleRow = tableRowCount - 1;
			if (currentLastVisibleRow >= viewRowCount)
				currentLastVisibleRow = viewRowCount - 1;
		}

		/// <summary>
		/// Returns -1 when no segment was loaded, -2 when one was but the current row is -1 or
		/// unchanged, and otherwise the new current row.
		/// </summary>
		private int SynchronizeStorageCollection(KeyValue rowIdForEnsureVisible)
		{
			lock(this)
			{
				refreshCount ++;
				
				try 
				{
					SetFirstVisibleRow();
					if (this.currentSegment == null || currentFirstVisibleRow == -1)
						return -1;
					
					int saveRow = currentRow;

					bool loaded = false;
					// The edge tests need a known visible count; for example, with 68 rows and 20
					// visible, a window ending at 67 sets eofCond.
					bool bofCond = currentFirstVisibleRow == 0 && visibleRowCount != 0;
					bool eofCond = currentLastVisibleRow == (this.currentSegment.RowCount - 1) && visibleRowCount != 0;

					if (bofCond || eofCond)
					{
						DataSetSynchronizer newSegment = null;
						foreach (DataSetSynchronizer segment in segments)
							if ((bofCond && segment.IsReadOnly) || (eofCond && segment.IsPartial))
							{
								newSegment = segment;
								break;
							}

						if (newSegment == null)
						{
							VirtualFetchInfo edgeFetchInfo = new VirtualFetchInfo(tableView.Name, GetVirtualSegmentSize(), new KeyValue(bofCond, eofCond, tableElementDef), tableFilter);
							newSegment = FetchSegment(edgeFetchInfo);
						}

						if (newSegment != this.currentSegment && newSegment.RowCount != 0)
						{
							LoadSegment(newSegment);
							loaded = true;
							// After an edge switch the window moves to the start, or to the end at
							// RowCount - visibleRowCount.
							currentFirstVisibleRow = bofCond ? 0 : currentSegment.RowCount - visibleRowCount;
						}
					}
					else
					{
						// Key of the first visible row, used to find or fetch the segment around
						// it.
						KeyValue currentCriteria = new KeyValue((DataItem)tableElementDef.GetItems()[this.currentFirstVisibleRow], keyElements);
						
						// Within the async threshold of an edge, a cached segment holding that key
						// is loaded. The key is rebuilt afterwards because the row index now
						// refers to the new segment.
						if (ShouldAsyncFetchForward())
						{
							bool close2 = true;
							DataSetSynchronizer newSegment = FindSegment(currentCriteria, ref close2);
							if (newSegment != this.currentSegment)
							{
								LoadSegment(newSegment);
								loaded = true;
								currentCriteria = new KeyValue((DataItem)tableElementDef.GetItems()[currentFirstVisibleRow], keyElements);
							}
						}
						
						// Within the sync threshold of an edge, a segment is fetched on this
						// thread.
						if (ShouldFetchForward())
						{
							VirtualFetchInfo syncFetchInfo = new VirtualFetchInfo(tableView.Name, GetVirtualSegmentSize(), currentCriteria, tableFilter);
							DataSetSynchronizer newSegment = FetchSegment(syncFetchInfo);
							if (newSegment.RowCount != 0)
							{
								LoadSegment(newSegment);
								loaded = true;
							}
						}
						else if (ShouldAsyncFetchForward() && fetchInfo == null && tableView.DataAccessMode != DataAccessModeEnum.VirtualAutomatic)
						{
							fetchInfo = new VirtualFetchInfo(tableView.Name, GetVirtualSegmentSize(), currentCriteria, tableFilter);
							Thread actionThread = new Thread(new ThreadStart(LoadSegment));
							actionThread.IsBackground = true;
							actionThread.Start();
						}
					}

					if (!loaded)
						return -1;

					// The grid is refreshed only after a segment change.
					RefreshBoundControl(rowIdForEnsureVisible);
					if (currentRow == -1 || currentRow == saveRow)
						return -2;
					return currentRow;
				}
				finally 
				{
					refreshCount --;
				}
			}
		}
		
		private void RefreshBoundControl(KeyValue rowIdForEnsureVisible)
		{
			// In consolidation mode each refresh first tries to merge the loaded chain; if that
			// succeeds, allSegmentsLoaded is set and the rest is skipped.
			if (this.virtConsolidate && this.tableView.DataAccessMode == DataAccessModeEnum.VirtualAutomatic)
				ConsolidateVirtual();

			if (!allSegmentsLoaded)
			{
				tableElementDef.GetItems().a(SortOrder.Option1, ListChangedType.Reset, -1);
				if (this.boundControl != null)
				{	
					// The grid's visible count is read again because the segment size depends on
					// it.
					int newVisibleRowCount = this.boundControl.GetVisibleRowCount();
					if (newVisibleRowCount != 0)
						UpdateVisibleRowCount(newVisibleRowCount, "");
				}

				SetFirstVisibleRow();
				
				if (this.boundControl != null)
				{
					if (this.currentFirstVisibleRow != -1)
					{
						// Raised around ScrollToRow so BoundControlScrolled ignores the scroll
						// this causes.
						this.settingFirstVisibleRow ++;
						try
						{
							this.boundControl.ScrollToRow(this.currentFirstVisibleRow, this.currentSegment.RowCount);
							// When the grid allows row access, the given row key is located in the
							// new table and made the grid's current row.
							if (rowIdForEnsureVisible != null && boundControl.CanAccessRow())
							{
								SortColumnCollection sortOrder = new SortColumnCollection(tableElementDef);
								sortOrder.ParseSort(tableFilter);
								if (sortOrder.Count == 0)
									sortOrder = null;

								int newRow = tableElementDef.GetItems().a(rowIdForEnsureVisible.Values, keyElements, sortOrder, true);
								if (newRow >= 0)
									this.boundControl.Row = newRow;
							}
						}
						finally
						{
							this.settingFirstVisibleRow --;
						}
					}
				}
			}
		}

		private DataSetSynchronizer FindSegment(KeyValue values, ref bool eofCond)
		{
			// Picks, among cached segments where FindPosition gives a non-negative position, the
			// first with an exact match, then lower positions among exact matches; with no exact
			// match, the lowest position. Returns null if none gives a position.
			bool eqCond = eofCond;
			int currentPos = int.MaxValue;
			DataSetSynchronizer foundSegment = null;
			foreach (DataSetSynchronizer segment in segments)
			{
				bool eqSegmentCond = eqCond;
				int pos = segment.FindPosition(values, ref eqSegmentCond);
				if (pos >= 0)
				{
					if (foundSegment == null || (eqSegmentCond && !eofCond) || (pos < currentPos && (!eofCond || eqSegmentCond)))
					{
						foundSegment = segment;
						currentPos = pos;
					}

					// eofCond becomes true once any segment reports an exact match.
					if (eqSegmentCond)
						eofCond = true;
				}
			}
			
			// Without an exact match, values takes the key of the row at the complemented index
			// from the chosen segment.
			if (foundSegment != null && !eofCond)
			{
				int index = foundSegment.a(values);
				index = ~index;

				values.Values = foundSegment.GetRow(index).Values;
			}
			return foundSegment;
		}

		private void RefetchVisibleSegment()
		{
			RowsetField[] elements1;
			KeyValue currentCriteria;
			VirtualFetchInfo fetchInfo;
			DataSetSynchronizer newSegment;

			lock(this)
			{
				refreshCount ++;
				try
				{
					if (currentSegment == null)
						return;

					SetFirstVisibleRow();
					if (currentFirstVisibleRow == -1)
						return;

					// The key of the first visible row is captured before ResetState discards the
					// segments it comes from.
					elements1 = BuildSortColumns(tableElementDef);
					currentCriteria = new KeyValue((DataItem)tableElementDef.GetItems()[currentFirstVisibleRow], elements1);
					ResetState();
					fetchInfo = new VirtualFetchInfo(tableView.Name, GetVirtualSegmentSize(), currentCriteria, tableFilter);
					newSegment = FetchSegment(fetchInfo);

					if (newSegment.RowCount != 0)
						LoadSegment(newSegment);
					if (virtConsolidate && tableView.DataAccessMode == DataAccessModeEnum.VirtualAutomatic && loadedSegments != null)
					{
						// The chain head must be a start-of-data segment: the new one if it has
						// the IsReadOnly flag, otherwise one fetched with a start key. The loader
						// thread then extends the chain from it.
						DataSetSynchronizer headSegment = newSegment.IsReadOnly ? newSegment : FetchSegment(new VirtualFetchInfo(tableView.Name, GetVirtualSegmentSize(), new KeyValue(true, false, tableElementDef), tableFilter));
						if (headSegment.RowCount != 0)
						{
							loadedSegments.Add(headSegment);
							StartLoadingSegments();
						}
					}
					tableElementDef.GetItems().a(SortOrder.Option1, ListChangedType.Reset, -1);
				}
				finally
				{
					refreshCount --;
				}
			}
		}

		/// <summary>
		/// Thread entry for the single background fetch: it waits for the lock, fetches with the
		/// fetchInfo field and always clears it so another fetch may start.
		/// </summary>
		private void LoadSegment()
		{
			lock(this)
			{
				refreshCount ++;
				
				try
				{
					FetchSegment(fetchInfo);
				}
				finally
				{
					fetchInfo = null;
					refreshCount --;
				}
			}
		}

		/// <summary>
		/// Starts the loader thread and the timer that tries consolidation.
		/// </summary>
		private void StartLoadingSegments()
		{
			this.loadSegments = new Thread(new ThreadStart(LoadSegments));
			this.loadSegments.IsBackground = true;
			this.loadSegments.Start();
			if (this.asyncLoadStartDelayTimer == null)
			{
				this.asyncLoadStartDelayTimer = new Timer();
				this.asyncLoadStartDelayTimer.Tick += new EventHandler(this.loadSegmentsStartTimer_Tick);
			}
			this.asyncLoadStartDelayTimer.Interval = 3000;
			this.asyncLoadStartDelayTimer.Enabled = true;
		}

		/// <summary>
		/// Each pass sleeps a second, extends the chain from cached segments under the lock and
		/// builds a request from the last key of the chain tail. The fetch itself runs outside the
		/// lock.
		/// </summary>
		private void LoadSegments()
		{
			while (true)
			{
				Thread.Sleep(1000);
				VirtualFetchInfo fetchInfo;
				DataSetSynchronizer lastLoadedSegment;
				KeyValue lastRowValues;
				lock(this)
				{
					refreshCount ++;
					try
					{
						if (loadedSegments.Count == 0)
							break; // no data loaded yet

						if (allSegmentsLoaded)
							break; // all segments are loaded

						EliminateGaps();

						lastLoadedSegment = (DataSetSynchronizer)loadedSegments[loadedSegments.Count - 1];

						if (lastLoadedSegment.IsPartial)
							break; // last segment reaches the end of data

						lastRowValues = lastLoadedSegment.GetRow(lastLoadedSegment.RowCount - 1);

						fetchInfo = new VirtualFetchInfo(tableView.Name, GetVirtualSegmentSize(), lastRowValues, tableFilter);
					}
					finally
					{
						refreshCount --;
					}
				}
				FetchSupplementarySegment(fetchInfo);
			}
		}

		private void StartTimer()
		{
			lock(this)
			{
				refreshCount ++;				
				try 
				{
					// An existing timer is reused, so several triggers before a tick lead to a
					// single tick.
					if (timer == null)
					{
						timer = new Timer();
						timer.Tick += new EventHandler(timer_Tick);
					}
					timer.Interval = 20;
					timer.Enabled = true;
				}
				finally 
				{
					refreshCount --;
				}
			}
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			lock(this)
			{
				// While an operation is in progress the timer is left enabled, so the tick repeats
				// every 20 ms until it can run.
				if (this.refreshCount != 0)
					return;
				
				refreshCount ++;
				
				try
				{
					if (timer == null || boundControl == null)
						return;

					try
					{
						// After fetch progress, the rows around the visible ones are refetched;
						// otherwise the grid's scroll position is followed.
						if (checkVisibleBookmarks)
						{
							RefetchVisibleSegment();
						}
						else
						{
							int newVisibleRowCount = boundControl.GetVisibleRowCount();
							if (newVisibleRowCount != 0)
								UpdateVisibleRowCount(newVisibleRowCount, "");

							int newCurrentFirstVisibleRow = boundControl.GetFirstVisibleRow();
							if (newCurrentFirstVisibleRow != this.currentFirstVisibleRow)
							{
								// The key of the grid's current row is passed so it can be made
								// current again after a segment change.
								KeyValue criteria = null;
								if (boundControl.CanAccessRow())
								{
									int row2 = boundControl.Row;
									if (tableElementDef != null && row2 >= 0 && row2 < tableElementDef.GetItems().Count)
									{
										RowsetField[] elements1 = BuildSortColumns(tableElementDef);
										criteria = new KeyValue((DataItem)tableElementDef.GetItems()[row2], elements1);
									}
								}
								this.currentFirstVisibleRow = newCurrentFirstVisibleRow;
								SynchronizeStorageCollection(criteria);
							}
						}
					}
					finally
					{
						// The timer is one-shot: after any run past the early checks it is stopped
						// and dropped.
						checkVisibleBookmarks = false;
						if (timer != null)
						{
							timer.Enabled = false;
							timer = null;
						}
					}
				}
				finally 
				{
					refreshCount --;
				}
			}
		}
		
		internal void SyncScrollPosition()
		{
			if (boundControl == null)
				return;

			int newVisibleRowCount = boundControl.GetVisibleRowCount();
			if (newVisibleRowCount != 0)
				UpdateVisibleRowCount(newVisibleRowCount, "");

			int newCurrentFirstVisibleRow = boundControl.GetFirstVisibleRow();
			this.currentFirstVisibleRow = newCurrentFirstVisibleRow;

			// Scrolls the grid to the current row when that row lies outside the window. For
			// example, first 10 with 20 visible and row 35 gives 25 >= 20, so it scrolls.
			if (currentRow - currentFirstVisibleRow >= newVisibleRowCount ||	currentRow < currentFirstVisibleRow)
			{
				boundControl.ScrollToRow(currentRow, tableElementDef.GetItems().Count);
				currentFirstVisibleRow = boundControl.GetFirstVisibleRow();
			}
		}

		private bool ShouldAsyncFetchForward()
		{
			// VirtualAsyncThreshold percent of the item count, with no minimum. It is true near
			// the start unless the segment has IsReadOnly, or near the end unless it has
			// IsPartial; for example, 68 items at 20 percent gives 13.
			int threshold = tableElementDef.GetItems().Count * tableView.VirtualAsyncThreshold / 100;
			return (!currentSegment.IsReadOnly && currentFirstVisibleRow < threshold ||
				!currentSegment.IsPartial && tableElementDef.GetItems().Count - currentLastVisibleRow < threshold);
		}
		
		private bool ShouldFetchForward()
		{
			// The sync threshold is at least 2 rows; for example, 68 items at 10 percent gives 6.
			// The end distance counts only rows after the last visible one.
			int threshold = System.Math.Max(2, tableElementDef.GetItems().Count * tableView.VirtualSyncThreshold / 100);
			return (!currentSegment.IsReadOnly && currentFirstVisibleRow < threshold ||
				!currentSegment.IsPartial && tableElementDef.GetItems().Count - currentLastVisibleRow - 1 < threshold);
		}
		
		private void PrepareModifiedCollection()
		{
			// Built once. For each distinct target table reached through this table's row links,
			// it keeps a DataView of deleted rows sorted by all GetColumns entries, stored by
			// table name and exposed as RowViewsByKey.
			if (this.modifiedRows != null)
				return;
			this.modifiedRows = new ListDictionary();
			ArrayList fields = new ArrayList();
			
			tableElementDef.CollectRows(fields, true);
			ArrayList processedTableElementDefs = new ArrayList();
			foreach (RowLink field in fields)
			{
				RowsetBase field_table = field.TargetTable;
				if (!processedTableElementDefs.Contains(field_table))
				{
					processedTableElementDefs.Add(field_table);
					DataView deleted = new DataView(field_table.GetStorageTable());
					deleted.RowStateFilter = DataViewRowState.Deleted;
					
					RowsetField[] elements = field_table.GetColumns();
					string sort = "";
					foreach (RowsetField element in elements)
					{
						if (sort.Length != 0)
							sort += ", ";
						sort += element.FieldName;
					}
					deleted.Sort = sort;
					
					modifiedRows.Add(field_table.GetTableName(), deleted);
				}
			}
		}
		
		private void EliminateGaps()
		{
			// Repeatedly appends the cached segment that overlaps the chain tail and reaches
			// furthest. For example, with a tail covering keys 1 to 50 and candidates 40 to 90 and
			// 45 to 120, the second is appended and the search repeats from it.
			if (loadedSegments == null || loadedSegments.Count == 0)
				return;
				
			DataSetSynchronizer loadedSegment = null;

			bool EgainScenario;
			do
			{
				EgainScenario = false;
				loadedSegment = (DataSetSynchronizer)loadedSegments[loadedSegments.Count - 1];

				// choose existing segments
				KeyValue firstRowId = loadedSegment.GetRow(0);
				KeyValue lastRowId = loadedSegment.GetRow(loadedSegment.RowCount - 1);

				DataSetSynchronizer preferedSegment = null;
				KeyValue preferedLastRowValues = null;
				
				foreach (DataSetSynchronizer segment in segments)
				{
					if (loadedSegments.Contains(segment))
						continue;
					KeyValue firstRowValues = segment.GetRow(0);
					KeyValue lastRowValues = segment.GetRow(segment.RowCount - 1);

					// A segment qualifies only if its first key lies between the chain tail's
					// first and last keys inclusive, so it overlaps or touches the tail, and its
					// last key lies beyond the tail's.
					if (firstRowValues.CompareTo(firstRowId) >= 0 && firstRowValues.CompareTo(lastRowId) <= 0 && lastRowValues.CompareTo(lastRowId) > 0) // on boundaries
					{
						if (preferedLastRowValues == (KeyValue)null || lastRowValues.CompareTo(preferedLastRowValues) > 0)
						{
							preferedSegment = segment;
							preferedLastRowValues = lastRowValues;
						}
					}
				}
				
				if (preferedSegment != null)
				{
					loadedSegments.Add(preferedSegment);
					EgainScenario = true;
				}			
			}
			while (EgainScenario);
		}

		/// <summary>
		/// Merges only when the chain tail has IsPartial, the flag the loader treats as the end of
		/// data. Both timers stop, the table is cleared and refilled from every chained segment in
		/// order, and positions are remapped by key.
		/// </summary>
		private void ConsolidateVirtual()
		{
			lock(this)
			{
				if (allSegmentsLoaded)
					return;

				refreshCount ++;
				try
				{
					EliminateGaps();

					if (loadedSegments == null || loadedSegments.Count == 0)
						return;
					DataSetSynchronizer lastLoadedSegment = (DataSetSynchronizer)loadedSegments[loadedSegments.Count - 1];
					if (!lastLoadedSegment.IsPartial)
						return;

					allSegmentsLoaded = true;
					if (asyncLoadStartDelayTimer != null)
					{
						asyncLoadStartDelayTimer.Enabled = false;
						asyncLoadStartDelayTimer = null;
					}
					if (timer != null)
					{
						timer.Enabled = false;
						timer = null;
					}

					bool constraintsSave = ds.RowsetSession.EnforceConstraints;
					ds.RowsetSession.EnforceConstraints = false;
					try
					{
						// Rows in the Added state are copied before clearing and appended again
						// after the segments.
						DataTable addedRows = tableElementDef.GetStorageTable().GetChanges(DataRowState.Added);
						tableElementDef.ClearRows();
						AttachSegmentLoadingSession(true);

						KeyValue previousLastRow = null;
						foreach (DataSetSynchronizer segment in loadedSegments)
						{
							newDS.SetDataSets(segment.SourceDataSet, segment.TargetDataSet);
							// Each segment is synced with the last key of the segment before it;
							// the first gets null.
							segment.SyncRows(true, previousLastRow);
							previousLastRow = segment.GetRow(segment.RowCount - 1);
						}

						if (addedRows != null)
							foreach (DataRow row in addedRows.Rows)
								tableElementDef.AddRowInternal(row.ItemArray, false);

						tableElementDef.HasModifiedChildren();
						ds.RowsetSession.RestoreObjectsFromStorage(false);

						if (currentRow != -1)
							currentRow = tableElementDef.FindRowIndex(currentSegment.GetViewRow(currentRow).Values);
						if (currentFirstVisibleRow != -1)
							currentFirstVisibleRow = tableElementDef.FindRowIndex(currentSegment.GetViewRow(currentFirstVisibleRow).Values);
					}
					finally
					{
						ds.RowsetSession.EnforceConstraints = constraintsSave;
					}

					// ResetState drops the segments and clears allSegmentsLoaded, so the flag is
					// set again afterwards.
					ResetState();
					allSegmentsLoaded = true;
					tableElementDef.GetItems().a(SortOrder.Option1, ListChangedType.Reset, -1);
					if (boundControl != null && currentRow != -1)
						boundControl.ScrollToRow(currentRow, tableElementDef.GetItems().Count);

					// Every table source of the client table is told that the background fetch
					// finished.
					foreach (BaseDataTableSource tableSource in tableElementDef.GetClientTable().DataTableSources)
						tableSource.RaiseAsyncFetchComplete();
				}
				finally
				{
					refreshCount --;
				}
			}
		}

		/// <summary>
		/// Runs every 3 s until ConsolidateVirtual stops the timer, and is skipped while an
		/// operation is in progress.
		/// </summary>
		private void loadSegmentsStartTimer_Tick(object sender, EventArgs e)
		{
			lock(this)
			{
				if (asyncLoadStartDelayTimer == null || this.refreshCount != 0)
					return;

				refreshCount ++;
				try
				{
					ConsolidateVirtual();
				}
				finally
				{
					refreshCount --;
				}
			}
		}

		/// <summary>
		/// The size covers three screens plus twice the sync threshold plus 4 rows; for example, 20
		/// visible rows at 10 percent give 60 + 4 + 4 = 68. Returns 0 when no visible count is
		/// known, and callers then keep the configured size.
		/// </summary>
		private int GetDesiredVirtualSegmentSize()
		{
			int rowCount = visibleRowCount;
			if (rowCount == 0 && boundControl != null)
				rowCount = boundControl.GetVisibleRowCount();
			if (rowCount != 0 && tableView != null)
				return rowCount * 3 + rowCount * tableView.VirtualSyncThreshold / 100 * 2 + 4;
			return 0;
		}
		
		internal C1.Data.InternalImpl.DiagramSession OwnerSession
		{
			get
			{
				return this.ds;
			}
		}
		
		/// <summary>
		/// Null until the first fetch creates the session.
		/// </summary>
		internal C1.Data.InternalImpl.DiagramSession FetchSession
		{
			get
			{
				return this.newDS;
			}
		}
		
		internal RowsetBase Table
		{
			get
			{
				return this.tableElementDef;
			}
		}
		
		internal TableView SchemaTable
		{
			get
			{
				return this.tableView;
			}
		}
		
		/// <summary>
		/// Configured size plus the largest growth seen by CheckFetchProgress; for example, 68 and
		/// 5 give 73, while 0 stays 0.
		/// </summary>
		internal int EffectiveSegmentSize
		{
			get
			{
				int virtSegSize = this.tableView.EffectiveVirtualSegmentSize;
				if (virtSegSize == 0)
					return 0;
				
				virtSegSize += rowsAdded;
				return virtSegSize;
			}
		}
		
		internal int VirtualSegmentCount
		{
			get
			{
				return this.tableView.EffectiveVirtualSegmentCount;
			}
		}
		
		internal bool UseBackgroundFetch
		{
			get
			{
				return this.virtConsolidate;
			}
		}
		
		internal ListDictionary RowViewsByKey
		{
			get
			{
				return this.modifiedRows;
			}
		}
		
		internal int ChangeVersion
		{
			get
			{
				return this.changeVersion;
			}
		}
		
		internal int CurrentRow
		{
			get
			{
				return this.currentRow;
			}
		}
		
		/// <summary>
		/// True once every row has been merged into the table.
		/// </summary>
		internal bool IsMaterialized
		{
			get
			{
				return this.allSegmentsLoaded;
			}
		}
		
		internal RowsetField[] SortColumns
		{
			get
			{
				return this.keyElements;
			}
		}
		
		internal SortColumnCollection SortIndex
		{
			get
			{
				return this.filterNodes;
			}
		}
	}
}
