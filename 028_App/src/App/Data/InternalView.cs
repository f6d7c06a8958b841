/*
 * Exposes the rows of one table or table view as a bindable list, optionally narrowed to the child
 * rows of one parent row through a relation. It finds the rowset through the data set's diagram
 * session. When no filter, sort, parent row, row-state filter, standalone flag or assigned GetRows
 * handler applies, it hands out the rowset's own item list. Otherwise OpenRowset builds a private
 * list on first read, filtered by compiled expressions, sorted with a SortComparer, and linked to
 * each row by AddProxyRow. Indexes span three segments in order: built rows, rows added through
 * AddNew and tracked here, then deleted rows when the row-state filter asks for them. Activate and
 * Deactivate register and unregister the view with the rowset and its column listeners, and
 * Reinitialize runs both and raises a Reset after any filter or sort change.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;
using System.Collections;
using C1.Data.SchemaObjects;
using C1.Data.InternalImpl;



namespace C1.Data
{
	/// <summary>
	/// Hidden from code editors and property grids; it is reached through C1DataView and relation
	/// bindings rather than created by user code.
	/// </summary>
	[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[System.ComponentModel.Browsable(false)]
	public class InternalView: DerivedView, IC1GetDataSource, IC1DataView, ITypedList, IBindingList
	{
		/// <summary>
		/// Builds a view that registers with its rowset, because the standalone flag passed on is
		/// false.
		/// </summary>
		internal InternalView (C1DataSet dataSet,
			TableView tableView,
			Table table,
			bool recursive,
			DataItem parentRow,
			ViewRelation viewRelation)
			: this (dataSet, tableView, table, recursive, parentRow, viewRelation, false)
		{
		}

		private C1DataSet dataSet = null;
		private TableView tableView = null;
		private Table table = null;
		/// <summary>
		/// When true, GetItemProperties also exposes relation descriptors and GetListName prefixes
		/// the name with an underscore.
		/// </summary>
		private bool recursive = false;

		/// <summary>
		/// dataView is assigned from outside through DataView; defaultDataView is the data set's
		/// default view for the table view and supplies the internal filter and, when no own sort
		/// exists, the sort; OwnerDataView prefers dataView.
		/// </summary>
		private C1DataView dataView = null;
		private C1DataView defaultDataView = null;

		/// <summary>
		/// Stays null when there is no diagram session, no matching rowset, or a rowset without a
		/// session; most members then return early, return empty results or fall back to schema
		/// settings.
		/// </summary>
		private RowsetBase rowset = null;
		private DataItem parentRow = null;
		private string tableName = "";
		/// <summary>
		/// The rowset column named after the view relation; it gives the parent's child indexes and
		/// copies keys from parent to new child rows.
		/// </summary>
		private RelationBase relationDef = null;
		/// <summary>
		/// designSort holds the field descriptors first and the relation descriptors after them;
		/// clientFieldCount and clientOnlyFieldCount give the lengths of the two parts, which
		/// GetItemProperties and SortProperty rely on.
		/// </summary>
		private int clientFieldCount = 0, clientOnlyFieldCount = 0;
		private ArrayList designSort = new ArrayList();

		/// <summary>
		/// Either the rowset's own item list (shared) or a private ArrayList that OpenRowset fills;
		/// it is null after Deactivate.
		/// </summary>
		private IList rows = null;
		/// <summary>
		/// Rows created through AddNew that are not yet placed in rows; they take the indexes
		/// directly after rows.
		/// </summary>
		private ArrayList addedRows = new ArrayList();

		private bool activated = false;
		/// <summary>
		/// True when rows is current, so OpenRowset can skip building; design mode and the
		/// shared-list path set it at once.
		/// </summary>
		private bool necessaryRowsetOpen = false;
		/// <summary>
		/// True when the view owns a private list in rows, false when rows is the rowset's own
		/// list.
		/// </summary>
		private bool hasIdenticalRows = false;

		private string rowFilter = "";
		private CompiledExpression rowFilterExpression;
		private string internalFilter = "";
		private CompiledExpression internalFilterExpression;
		/// <summary>
		/// Any value other than CurrentRows makes Activate drop both filters and the sort, and is
		/// refused for child views.
		/// </summary>
		private DataViewRowStateEnum rowStateFilter = DataViewRowStateEnum.CurrentRows;

		/// <summary>
		/// When defaultSort is true, the sort came from the default data view; an explicit sort
		/// clears the flag.
		/// </summary>
		private KeyIndex sortValues;
		private bool defaultSort = false;
		/// <summary>
		/// Stored fields this view listens to, so edits to them reach the view; filled in Activate
		/// and emptied in Deactivate.
		/// </summary>
		private ArrayList dependentColumns = new ArrayList();
		private IComparer iComparer = null;

		/// <summary>
		/// Non-null only while the row-state filter includes Deleted; holds wrappers of deleted
		/// storage rows, indexed after rows and addedRows.
		/// </summary>
		private ArrayList deletedRows = null;
		/// <summary>
		/// True when the row-state filter asks for deleted or original modified values; IsReadOnly
		/// then reports true.
		/// </summary>
		private bool originalRows = false;

		private bool readOnly = false;
		private bool allowAddNew = true, allowDelete = true;

		/// <summary>
		/// userFilter and userSort are staged by SetRowFilter and SetSort; null means nothing is
		/// pending, and the parameterless Refresh applies them.
		/// </summary>
		private string userFilter = null;
		private string userSort = null;

		/// <summary>
		/// A standalone view does not register with its rowset, adds no column listeners and is
		/// never built by OpenRowset.
		/// </summary>
		internal bool isStandalone;
		/// <summary>
		/// Set by AddNew when the call comes from a related currency manager; Count then reports 1
		/// and the indexer hands out a ViewPlaceholderRow.
		/// </summary>
		internal bool isParentCurrencyCall;
		/// <summary>
		/// Set only while the parent's child indexes are computed; change notifications and
		/// OpenRowset return at once during that time, so the build does not re-enter itself.
		/// </summary>
		private bool suspendNotifications;

		internal InternalView (C1DataSet dataSet,
			TableView tableView,
			Table table,
			bool recursive,
			DataItem parentRow,
			ViewRelation viewRelation,
			bool eliminatedChildView)
		{
			this.dataSet = dataSet;
			this.tableView = tableView;
			this.table = table;
			this.recursive = recursive;
			this.parentRow = parentRow;
			this.isStandalone = eliminatedChildView;

			// In design mode the view keeps an empty private list marked as built, and the key
			// index gets the still-null rowset.
			if (dataSet.InDesignMode) 
			{
				rows = new ArrayList ();
				necessaryRowsetOpen = true;
				sortValues = new KeyIndex (this.rowset);
			}
			else
			{
				// A missing diagram session is refreshed once and read again; if it is still
				// missing, the rowset stays null.
				DiagramSession diagramSession = dataSet.DiagramSession;
				if(diagramSession == null)
				{
					dataSet.RefreshDiagramSession();
				}
				diagramSession = dataSet.DiagramSession;
				if (diagramSession != null)
				{
					if (this.tableView != null)
					{
						this.rowset = diagramSession.FindViewRowset (this.tableView);
						if (this.rowset != null && viewRelation != null)
						{
							this.tableName = viewRelation.Name;
							// The relation column is found by the relation's name; a child view
							// needs the table view's DataAccessMode to be NoAccess and throws
							// otherwise.
							this.relationDef = this.rowset.FindColumn (viewRelation.Name);
                            if (this.tableView.DataAccessMode != DataAccessModeEnum.NoAccess)
                            {
                                throw new InvalidDataOperationException(Messages.VirtualChildRelationError, this.rowset.GetExtendedTable());
                            }
                        }
					} 
					else if (this.table != null)
					{
						this.rowset = diagramSession.FindRowset (this.table);
					}

					// A rowset without a session counts as no rowset.
					if (this.rowset != null && this.rowset.GetSession() == null)
						this.rowset = null;
				}
                // The key index is built against whatever rowset was resolved, which may be null.
                sortValues = new KeyIndex (this.rowset);
			}

			// Descriptors are built with relations included, whatever the recursive flag says;
			// GetItemProperties decides later whether the relation part is shown.
			PropertyDescriptorCollection propColl = null;
			if (this.tableView != null)
				propColl = BuildPropertyDescriptors (this, dataSet, this.tableView, null, true, null);
			else if (this.table != null)
				propColl = BuildPropertyDescriptors (this, dataSet, null, this.table, true, null);

			this.clientFieldCount = this.clientOnlyFieldCount = 0;
			if (propColl != null)
				foreach (PropertyDescriptor prop in propColl)
				{
					this.designSort.Add (prop);
					if (prop is RelationPropertyDescriptor)
						this.clientOnlyFieldCount++;
					else
						this.clientFieldCount++;
				}


			// Creates the comparer from the current sort entries and the rowset's culture and
			// comparison mode.
			InitializeSortValues();
		}

		/// <summary>
		/// Looks up the table and table view again by name in the data set's schema, resolves the
		/// rowset, descriptors and comparer again, then restarts activation; rows are rebuilt
		/// lazily on the next read.
		/// </summary>
		internal void Rebind()
		{
			if (this.table != null)
			{
				this.table = dataSet.Schema.Tables[this.table.Name];
			}
			if (this.tableView != null)
			{
				this.tableView = dataSet.Schema.DataSetDefs[dataSet.DataSetDef].TableViews[this.tableView.Name];
			}
			
			DiagramSession diagramSession = dataSet.DiagramSession;
			if(diagramSession == null)
			{
				dataSet.RefreshDiagramSession();
			}
			diagramSession = dataSet.DiagramSession;
			if (diagramSession != null)
			{
				if (this.tableView != null)
				{
					this.rowset = diagramSession.FindViewRowset (this.tableView);
					// tableName is non-empty only for views built with a view relation, so only
					// child views look up their relation column again.
					if (this.rowset !=null && this.tableName.Length >0 )
					{
						this.relationDef = this.rowset.FindColumn (this.tableName);
                        if (this.tableView.DataAccessMode != DataAccessModeEnum.NoAccess)
                        {
                            throw new InvalidDataOperationException(Messages.VirtualChildRelationError, this.rowset.GetExtendedTable());
                        }
                    }
				} 
				else if (this.table != null)
					this.rowset = diagramSession.FindRowset (this.table);
				if (this.rowset != null && this.rowset.GetSession() == null)
					this.rowset = null;
			}
			sortValues = new KeyIndex (this.rowset);

			PropertyDescriptorCollection propColl = null;
			if (this.tableView != null)
				propColl = BuildPropertyDescriptors (this, dataSet, this.tableView, null, true, null);
			else if (this.table != null)
				propColl = BuildPropertyDescriptors (this, dataSet, null, this.table, true, null);

			this.clientFieldCount = this.clientOnlyFieldCount = 0;
			if (propColl != null)
				foreach (PropertyDescriptor prop in propColl)
				{
					this.designSort.Add (prop);
					if (prop is RelationPropertyDescriptor)
						this.clientOnlyFieldCount++;
					else
						this.clientFieldCount++;
				}

			InitializeSortValues();
			// Deactivate drops the old rowset registration and listeners before Activate registers
			// with the newly found rowset; Activate does nothing if none was found.
			Deactivate();
			Activate();
		}

		/// <summary>
		/// Runs at most once until Deactivate, and does nothing without a rowset; it compiles the
		/// filters, checks the sort, collects the columns to listen to and chooses between the
		/// shared list and a private one.
		/// </summary>
		internal void Activate ()
		{
			if (activated || rowset == null)
				return;

			// The default view is consulted only when no data view is assigned or the assigned one
			// is not the default, so a default view never feeds itself.
			if (dataView == null || dataView.IsDefault == false)
			{
				if (tableView != null)
				{
					defaultDataView = dataSet.FindDefaultView (tableView);
					if (defaultDataView != null)
					{
						internalFilter = defaultDataView.RowFilter;
					
						// The default sort is taken only when the view has no sort of its own or
						// already uses a default one, so an explicit sort survives reactivation.
						if (sortValues.Count == 0 || defaultSort)
						{
							sortValues.SetSort (defaultDataView.Sort);
							defaultSort = true;
						}
			
						// Registers as a child so changes in the default view can reach this view.
						defaultDataView.AddChildView (this);
					} 
					else if (defaultSort)
					{
						// The default view is gone, so a sort that came from it is dropped.
						sortValues.Clear();
						defaultSort = false;
					}
				}
			}

			// A zero state filter is treated as CurrentRows.
			if (rowStateFilter == 0)
				rowStateFilter = DataViewRowStateEnum.CurrentRows;
			
			if ((rowStateFilter & DataViewRowStateEnum.Deleted) != 0)
				deletedRows = new ArrayList ();

			originalRows = (rowStateFilter & 
				(DataViewRowStateEnum.Deleted | DataViewRowStateEnum.ModifiedOriginal)) != 0;

			// For example, Added|Unchanged on a top-level view is accepted, but the row filter,
			// internal filter and sort are cleared, so the view lists matching rows unfiltered in
			// rowset order.
			if (rowStateFilter != DataViewRowStateEnum.CurrentRows)
			{
				if (this.parentRow != null)
					throw new InvalidDataOperationException(Messages.RowStateFilterChildError);
				
				if ((rowStateFilter & DataViewRowStateEnum.Deleted) != 0 && rowset is SimpleEntityRowset == false)
					throw new InvalidDataOperationException(Messages.RowStateFilterSimpleTableError);

				rowFilter = "";
				internalFilter = "";
				sortValues.Clear();
			}

			// The filter is compiled as a boolean expression against the rowset, and every stored
			// field it reads is listened to once, so editing such a column re-evaluates
			// membership.
			if (rowFilter.Length !=0 )
			{
				TypedExpression oper = new TypedExpression (rowFilter, typeof(bool));
				rowFilterExpression = new CompiledExpression (oper, rowset);
				rowFilterExpression.Prepare();
				foreach (ExpressionNode node in rowFilterExpression.GetNodes())
				{
					ColumnNode columnNode = node as ColumnNode;
					if (columnNode != null && dependentColumns.IndexOf (columnNode.GetField().GetStoredField()) == -1)
						dependentColumns.Add (columnNode.GetField().GetStoredField());
				}
			}

			if (internalFilter.Length != 0)
			{
				TypedExpression oper = new TypedExpression (internalFilter, typeof (bool));
				internalFilterExpression = new CompiledExpression (oper, rowset);
				internalFilterExpression.Prepare();
				foreach (ExpressionNode node in internalFilterExpression.GetNodes())
				{
					ColumnNode columnNode = node as ColumnNode;
					if (columnNode != null && dependentColumns.IndexOf (columnNode.GetField().GetStoredField()) == -1)
						dependentColumns.Add (columnNode.GetField().GetStoredField());
				}
			}

			// Every sort entry must name a known column; ordinal -1 throws with that column's
			// name.
			foreach (IndexEntry sortValue in sortValues)
			{
				if (sortValue.GetOrdinal() == -1)
					throw new InvalidDataOperationException(Messages.InvalidSortVariableError + sortValue.GetColumnName());
				EntityItem column = rowset.GetColumnList().GetItem (sortValue.GetOrdinal());
				dependentColumns.Add (column.GetStoredField());
			}

			// The shared list is used only when nothing narrows or orders rows: no filters, no
			// sort, no parent row, plain CurrentRows, not standalone and no GetRows handler on the
			// owning view.
			if (rowFilterExpression == null && internalFilterExpression == null && sortValues.Count == 0 && parentRow == null &&
				rowStateFilter == DataViewRowStateEnum.CurrentRows && !this.isStandalone &&
				(OwnerDataView == null || !OwnerDataView.AssignedGetRows))
			{
				// ResetRows leaves this list alone because hasIdenticalRows is false.
				rows = rowset.GetItems();
				hasIdenticalRows = false;
				necessaryRowsetOpen = true;
			}
			else
			{
				rows = new ArrayList();
				hasIdenticalRows = true;

				// A child view also listens to the relation's key columns on both sides, so key
				// edits move rows in or out of it.
				if (relationDef != null)
				{
					foreach (EntityItem link in relationDef.GetChildLinks())
					{
						StoredColumnField column = link as StoredColumnField;
						if (column != null && dependentColumns.IndexOf (column) == -1)
							dependentColumns.Add (column);
					}

					foreach (EntityItem link in relationDef.GetParentLinks())
					{
						StoredColumnField column = link as StoredColumnField;
						if (column != null && dependentColumns.IndexOf (column) == -1)
							dependentColumns.Add (column);
					}
				}
			}

			// Standalone views skip registration, so rowset changes do not reach them as change
			// notifications.
			if (!this.isStandalone)
			{
				rowset.AddView (this);
				foreach (StoredColumnField column in dependentColumns)
					column.AddListener (this);
			}
			activated = true;
		}

		/// <summary>
		/// Unlinks rows before rows is dropped, removes rowset registration and listeners, and
		/// clears the internal filter so the next Activate reads it again from the default view.
		/// </summary>
		internal void Deactivate()
		{
			activated = false;
			ResetRows();

			necessaryRowsetOpen = false;
			rows = null;

			this.deletedRows = null;

			rowFilterExpression = null;
			internalFilterExpression = null;

			if (rowset != null)
				rowset.RemoveView (this);

			foreach (StoredColumnField column in dependentColumns)
				column.RemoveListener (this);
			dependentColumns.Clear();

			internalFilterExpression = null;
			internalFilter = "";
		}

		/// <summary>
		/// Also leaves the default view's child list, so a detached view gets no further calls from
		/// it.
		/// </summary>
		internal void Detach ()
		{
			this.Deactivate ();
			if (defaultDataView != null)
				defaultDataView.RemoveChildView (this);
			defaultDataView = null;
		}

		/// <summary>
		/// Passes a change on to ListChanged, then to the data set's currency tracking, then to the
		/// owning data view.
		/// </summary>
		public void FireChangeNotification (System.ComponentModel.ListChangedType changeType, int rowNo)
		{
			if (this.suspendNotifications) 
				return;
			if (rowset == null)	
				return;

			// Pending added rows that were committed or detached are pruned first; a Reset or row
			// -1 prunes them all, otherwise only the row at rowNo, which is read through the
			// indexer and so may build the list.
			if (addedRows.Count != 0)
			{
				if (rowNo == -1 || changeType == System.ComponentModel.ListChangedType.Reset)
					RemoveNonExistingAddNewRows (null);
				else
					RemoveNonExistingAddNewRows ((DataItem) this [rowNo]);
			}
            
            if (ListChanged != null)
			{
				bool necessaryToFire = true;

				// The currency state is forgotten before the event; if the handlers did not record
				// it again, the data set is told of the change afterwards.
				ViewPositionSync positionSync = dataSet != null ?
					dataSet.FindCurrencyManager (this) : null;
				if (positionSync != null)
					dataSet.ForgetTableViewState (positionSync.GetTableName ());

				System.ComponentModel.ListChangedType internalChangeType = changeType;
				// For a recursive view with child relations, an ItemChanged for the whole list
				// rebuilds rows and raises one ItemChanged per row: with Count 3 that is rows 0, 1
				// and 2, and no Reset.
				if (changeType == System.ComponentModel.ListChangedType.ItemChanged && rowNo == -1 &&
					this.recursive && this.tableView.Children.Count != 0)
				{
					this.ResetRows ();
					int count = Count;
					for (int i = 0; i < count; i ++)
					{
						ListChangedEventArgs args = new ListChangedEventArgs (System.ComponentModel.ListChangedType.ItemChanged, i);
						ListChanged (this, args);
					}
				} 
				else
				{
					// Any other ItemChanged without a row index becomes a Reset.
					if (internalChangeType == System.ComponentModel.ListChangedType.ItemChanged && rowNo == -1)
						internalChangeType = System.ComponentModel.ListChangedType.Reset;
					ListChangedEventArgs e = new ListChangedEventArgs (internalChangeType, rowNo);
					try
					{
						// The rowset decides whether this event is raised; EndEditing runs in
						// finally, so it also runs when a handler throws.
						necessaryToFire = rowset.ShouldNotify (e);
						
						necessaryToFire = necessaryToFire && !suspendNotifications;

						if (necessaryToFire)
							ListChanged (this, e);
					} 
					finally
					{
						rowset.EndEditing();
					}
				}

				if (necessaryToFire && positionSync != null && 
					!dataSet.HasTableViewState (positionSync.GetTableName ()))
				{
					dataSet.NotifyListChanged (this, positionSync, internalChangeType, rowNo);
				}
			}

			// The owning data view receives the original change type, not the Reset mapping made
			// above.
			if (dataView != null)
				dataView.FireChangeNotification (changeType, rowNo);
		}

		void DerivedView.NotifyItemChanged(System.ComponentModel.ListChangedType changeType, int rowNo)
		{
			FireChangeNotification (changeType, rowNo);
		}

		/// <summary>
		/// Any change other than ItemChanged rebuilds the rows and is raised as a Reset at -1; an
		/// ItemChanged is mapped to the row's index in rows, and a row that is not found gives -1,
		/// which the other overload turns into a Reset.
		/// </summary>
		public void FireChangeNotification (System.ComponentModel.ListChangedType changeType, DataItem row)
		{
			if (this.suspendNotifications)
				return;
        
            int index = -1;

			if (changeType != System.ComponentModel.ListChangedType.ItemChanged)
			{
				this.ResetRows ();
				changeType = System.ComponentModel.ListChangedType.Reset;
				index = -1;
			}
			else if (row != null)
				index = rows.IndexOf (row);
            
            FireChangeNotification (changeType, index);
		}

		void DerivedView.NotifyRowChanged(System.ComponentModel.ListChangedType changeType, DataItem row)
		{
			FireChangeNotification (changeType, row);
		}

		/// <summary>
		/// Returns true when the view shares the rowset's list, the inverse of the field with the
		/// same name.
		/// </summary>
		public bool HasIdenticalRows
		{
			get
			{
					return hasIdenticalRows == false;
			}
		}

		public DataItem ParentRow
		{
			get { return parentRow; }
		}

		/// <summary>
		/// Drops the row from the pending added list, then rebuilds and refreshes so the row
		/// appears in its filtered and sorted place; the refresh is queued while an update scope is
		/// open.
		/// </summary>
		public void ResetAddNew (DataItem row, int rowNo)
		{
			int index = this.addedRows.IndexOf (row);
			if (index != -1)
			{
				this.addedRows.RemoveAt (index);
			}

			this.ResetRows();
			this.Refresh (true);
		}
		void DerivedView.InsertRow(DataItem row, int rowNo)
		{
			ResetAddNew (row, rowNo);
		}

		public void Refresh (bool defer)
		{
			if (defer)
			{
				// With an open update session the refresh is queued in the current scope,
				// otherwise the view is refreshed at once.
				UpdateSession session = rowset.GetSession().GetCurrentScope();
				if (session != null)
				{
					session.CurrentScope.AddSubscriber(this);
					return;
				}
			}
			ResetRows();
			FireChangeNotification (System.ComponentModel.ListChangedType.Reset, -1);
		}
		/// <summary>
		/// A column this view shows was written outside an edit: the view is refreshed, deferred
		/// while an update is open.
		/// </summary>
		void DerivedView.SetModified(bool modified)
		{
			if (modified)
				Refresh(true);
		}

		/// <summary>
		/// Passes the defer flag straight on to Refresh.
		/// </summary>
		void DerivedView.SetSuspended(bool defer)
		{
			Refresh (defer);
		}
		#region IC1GetDataSource implementation
		/// <summary>
		/// The view has no data source of its own.
		/// </summary>
		public IC1DataSource GetDataSource()
		{
			return null;
		}

		public IC1DataView GetDataView()
		{
			return this;
		}

		/// <summary>
		/// Stages the filter; null becomes an empty string, which clears the filter when the
		/// parameterless Refresh runs.
		/// </summary>
		public void SetRowFilter(string value)
		{
			userFilter = value != null ? value : "";
		}

		public void SetSort(string value)
		{
			userSort = value != null ? value : "";
		}

		/// <summary>
		/// Applies the staged filter and sort, then rebuilds; Reinitialize acts only on an active
		/// view, so an inactive one keeps the new values for its next Activate.
		/// </summary>
		public void Refresh()
		{
			if (userFilter != null)
			{	
				// Assigns the field directly, so the RowFilter setter's own rebuild does not run
				// as well.
				this.rowFilter = userFilter;
				userFilter = null;
			}
			if (userSort != null)
			{	
				sortValues.SetSort (userSort);
				userSort = null;
				defaultSort = false;
				this.NotifyDataView();
			}
			this.Reinitialize();
		}

		#endregion

		/// <summary>
		/// A shared list is left untouched; a private list has each row's link to this view removed
		/// and is emptied and marked for rebuild, and pending added rows that no longer qualify are
		/// pruned.
		/// </summary>
		internal void ResetRows()
		{
			if (hasIdenticalRows == false)
			{
				return;
			}
			
			if (rows != null)
			{	
				foreach (DataItem dataItem in rows)
					dataItem.RemoveProxyRow (this);
                rows.Clear();
			}

			necessaryRowsetOpen = false;
			this.RemoveNonExistingAddNewRows (null);
		}

		/// <summary>
		/// Builds the view's own list of rows now, in its sort order.
		/// </summary>
		internal void OpenHardCopy ()
		{
			OpenRowset ();
		}

		/// <summary>
		/// Fills the private list: it activates the view if needed, gathers candidate rows, lets
		/// the GetRows handler change them, filters, sorts, links each row to its index, then
		/// collects deleted rows.
		/// </summary>
		private void OpenRowset ()
		{
			if (this.suspendNotifications)
				return;

			if (activated == false)
				Activate();
			
			// Nothing to do when the list is already built, there is no rowset, the list is shared
			// or the view is standalone.
			if (necessaryRowsetOpen || rowset == null || !hasIdenticalRows || this.isStandalone)
				return;

			rows.Clear();
			// Marked as built before filling, so a re-entrant read such as Count returns at once
			// instead of rebuilding.
			necessaryRowsetOpen = true;
			bool generateReset = false;

			ArrayList arrayList = new ArrayList ();
			if (parentRow != null)
			{
				DataRowStateEnum rowCntrl = parentRow.RowState;
				// A parent that is deleted or detached gives an empty child list that still counts
				// as built.
				if (parentRow.Detached || rowCntrl == DataRowStateEnum.Deleted ||
					rowCntrl == DataRowStateEnum.Detached)
				{	
					return;
				}

				int[] indexes = null;
				// A child view raises a Reset after building, since its contents follow the parent
				// row.
				generateReset = true;
				this.suspendNotifications = true;
				try
				{
					indexes = this.relationDef.GetParentIndexes (this.parentRow.RowNo);
				} finally
				{
					this.suspendNotifications = false;
				}

				if (indexes != null)
				{
					for (int i = 0; i < indexes.Length; i ++)
					{	
						// Parent indexes are positions in the rowset's own item list.
						DataItem row = (DataItem) this.rowset.GetItems() [indexes[i]];
						this.AddRow (arrayList, row);
					}
				}
			} else
			{
				foreach (DataItem row in this.rowset.GetItems())
					this.AddRow (arrayList, row);
			}

			// The GetRows handler may replace the list; it receives the parent's user row object,
			// or null at the top level, and the relation name.
			if (OwnerDataView != null)
				OwnerDataView.RaiseGetRows (ref arrayList, parentRow == null ? null : parentRow.UserRowObj, tableName);

			// Every entry must be a C1DataRow of this same rowset, else a C1DataException is
			// thrown; rows still pending as added are skipped so they keep their place after the
			// list.
			foreach (object dataObj in arrayList)
			{	
				C1DataRow dataObject = dataObj as C1DataRow;
				if (dataObject == null)
					throw new C1DataException(Messages.GetRowsInvalidRowError, this.rowset.GetExtendedTable());
				if (dataObject.InternalRowObj.Rowset != this.rowset)
					throw new C1DataException(Messages.GetRowsForeignRowError, this.rowset.GetExtendedTable(), null, null, dataObject);

				if (addedRows == null || addedRows.IndexOf (dataObject.InternalRowObj) == -1)
					this.RowAdd (dataObject.InternalRowObj);
			}

			// The comparer is rebuilt before sorting so that it uses the current sort and the
			// rowset's present culture settings.
			this.InitializeSortValues ();
			if (this.sortValues.Count != 0)
				((ArrayList) this.rows).Sort (iComparer);

			// Each row records its position in this view; ResetRows removes these links again.
			for (int i = 0; i < rows.Count; i ++)
				((DataItem)rows[i]).AddProxyRow (this, i);

			// Deleted storage rows are wrapped in new DataItems each time, so their indexes start
			// after rows and addedRows.
			if (this.deletedRows != null)
			{
				this.deletedRows.Clear();
				foreach (TableRow row in rowset.GetStorage().Rows)
					if (row.RowState == System.Data.DataRowState.Deleted)
					{
						C1DataRow dataObject = this.table.CreateRow();
						DataItem dataItem = new DataItem (rowset, row, dataObject);
						dataObject.InternalRowObj = dataItem;					
						this.deletedRows.Add (dataItem);		
					}
			}

			if (generateReset)
				this.FireChangeNotification (System.ComponentModel.ListChangedType.Reset, -1);
		}

		/// <summary>
		/// Only a child view with a relation, a parent row and pending rows does work here: it
		/// copies the parent keys into each pending row and reports an internal ItemChanged for it
		/// to the rowset.
		/// </summary>
		internal void CommitAddedRows ()
		{
			if (rowset == null || this.parentRow == null || this.relationDef == null || this.addedRows.Count == 0)
				return;

			foreach (DataItem newRow in addedRows)
			{
				this.relationDef.CopyKeys (this.parentRow, newRow);
				this.rowset.NotifyChange (System.ComponentModel.ListChangedType.ItemChanged, newRow.RowNo,
					ChangeOrigin.Internal, null, null, null, null);
			}
		}

		/// <summary>
		/// Skips rows pending as added and deleted or detached rows; under another row-state filter
		/// a row stays only if its state matches a requested flag, so Added|Unchanged drops a
		/// Modified row. The user row object is stored and turned back into its DataItem in
		/// OpenRowset.
		/// </summary>
		private void AddRow (ArrayList arrayList, DataItem row)
		{
			if (addedRows != null && addedRows.IndexOf (row) != -1)    
				return;

			DataRowStateEnum rowCntrl = row.RowState;
			if (row.Detached || rowCntrl == DataRowStateEnum.Deleted)
				return;

			if (rowStateFilter != DataViewRowStateEnum.CurrentRows)
			{
                bool acceptRow = false;
				if (acceptRow == false && (rowStateFilter & DataViewRowStateEnum.Added) != 0)
					acceptRow = rowCntrl == DataRowStateEnum.Added;
				
				if (acceptRow == false && ((rowStateFilter & DataViewRowStateEnum.ModifiedCurrent) != 0 ||
					(rowStateFilter & DataViewRowStateEnum.ModifiedOriginal) != 0))
					acceptRow = rowCntrl == DataRowStateEnum.Modified;

				if (acceptRow == false && (rowStateFilter & DataViewRowStateEnum.Unchanged) != 0)
					acceptRow = rowCntrl == DataRowStateEnum.Unchanged;
				
				if (!acceptRow)
					return;
			}

			arrayList.Add (row.UserRowObj);
		}

		/// <summary>
		/// The internal filter is checked first, then the row filter, both by row number; a row is
		/// kept only when each present filter evaluates to true.
		/// </summary>
		private void RowAdd (DataItem dataItem)
		{
			if (this.internalFilterExpression != null && 
				this.internalFilterExpression.Evaluate (dataItem.RowNo) == false)
				return;

			if (this.rowFilterExpression != null &&
				this.rowFilterExpression.Evaluate (dataItem.RowNo) == false)
				return;
			rows.Add(dataItem);
		}

		internal TableView TableView
		{
			get	{ return this.tableView;	}
		}

		internal Table Table
		{
			get	{ return this.table;	}
		}

		/// <summary>
		/// Null when the view has no rowset.
		/// </summary>
		internal C1DataTable DataTable
		{
			get	
			{
				if (rowset != null)
					return rowset.GetExtendedTable();
				return null;
			}
		}

		internal RowsetBase Rowset
		{
			get	{ return this.rowset; }
		}

		internal C1DataView DataView
		{
			get { return dataView; }
			set	{ dataView = value;	}
		}

		internal C1DataView DefaultDataView
		{
			get { return defaultDataView; }
		}

		internal bool Activated
		{
			get { return this.activated; }
		}
		
		internal bool IsOriginalRows
		{
			get
			{
				return originalRows;
			}
		}

		/// <summary>
		/// Clears any staged filter; the rows are rebuilt only when the value changes and the view
		/// is active, otherwise the value waits for Activate.
		/// </summary>
		internal string RowFilter
		{
			get { return this.rowFilter; }
			set 
			{
				bool reset = rowFilter != value;
				rowFilter = value;
                this.userFilter = null;

				if (activated)
				{
					if (reset)
					{	
						Reinitialize();
					}
				}
			}
		}

		/// <summary>
		/// Changing the row-state filter on an active view reactivates it, which applies the checks
		/// and clears the filters and sort when needed.
		/// </summary>
		internal DataViewRowStateEnum RowStateFilter
		{
			get	{ return this.rowStateFilter; }
			set 
			{
				if (rowStateFilter != value)
				{	
					this.rowStateFilter = value;
					if (activated)
					{	
						Reinitialize();
					}
				}
			}
		}

		/// <summary>
		/// Old and new sorts are compared as strings, so setting the same sort text again does
		/// nothing; on a change the owning data view is told even when this view is inactive.
		/// </summary>
		internal string Sort
		{
			get	{ return this.sortValues.ToString (); }
			set	
			{	
				string oldSort = Sort;
				sortValues.SetSort(value);
				this.userSort = null;
				defaultSort = false;

				if (Sort != oldSort)
				{	
					if (activated)
					{
						Reinitialize();
					}
					NotifyDataView ();
				}
			}
		}

		internal bool SortIsDefault
		{
			get { return defaultSort; }
		}

		/// <summary>
		/// The getter returns the combined IsReadOnly, while the setter writes only the view's own
		/// flag, so reading after setting false can still give true.
		/// </summary>
		internal bool ReadOnly
		{
			get { return IsReadOnly; }
			set { readOnly = value; }
		}

		internal bool AllowAddNew
		{
			get { return AllowNew; }
			set { allowAddNew = value; }
		}

		internal bool AllowDelete
		{
			get	{ return AllowRemove; }
			set { allowDelete = value; }
		}

		/// <summary>
		/// The assigned data view wins over the default one; GetRows and the shared-list check use
		/// this owner.
		/// </summary>
		internal C1DataView OwnerDataView
		{
			get
			{
				if (this.dataView != null)
					return this.dataView;
				return this.defaultDataView;
			}
		}

		public bool IsFixedSize
		{
			get { return false; }
		}

		/// <summary>
		/// With a rowset the view is read-only when flagged, when the rowset is, or when it shows
		/// original or deleted rows; without a rowset the schema's effective setting decides.
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				if (rowset != null)
					return readOnly || rowset.IsReadOnly() || originalRows || deletedRows != null;
				if (tableView != null)
					return tableView.EffectiveReadOnly;
				return table == null || table.EffectiveReadOnly;
			}
		}

		/// <summary>
		/// Searches all three segments, in the same order the indexer uses.
		/// </summary>
		public bool Contains(object value)
		{
			if (rows.Contains(value))
				return true;

			if (addedRows.Contains(value))
				return true;

			return (deletedRows != null && deletedRows.Contains(value));
		}

		/// <summary>
		/// Indexes follow the segment order: with 5 rows and 2 added rows, the second added row is
		/// 6 and the first deleted row is 7.
		/// </summary>
		public int IndexOf(object value)
		{
			int index = rows.IndexOf(value);
			if (index != -1)
				return index;
			
			index = addedRows.IndexOf (value);
			if (index != -1)
			{
				return index + rows.Count;
			}

			if (deletedRows != null)
			{
				index = deletedRows.IndexOf (value);
				return index +rows.Count + addedRows.Count;
			}

			return -1;
		}

		/// <summary>
		/// Rows are created only through AddNew, so the IList add, clear and insert members do
		/// nothing.
		/// </summary>
		public int Add(object value)
		{
			return -1;
		}

		public void Clear()
		{
		}

		public void Insert(int index, object value)
		{
		}

		public void Remove(object value)
		{
			int index = this.IndexOf(value);
			if (index >= 0)
			{
				RemoveAt(index);
			}
		}
 
		/// <summary>
		/// Errors, including a refused delete, go to the data set's error handler instead of
		/// reaching the caller.
		/// </summary>
		public void RemoveAt (int index)
		{
			try
			{
				if (rowset == null) 
					return;

				if (rowset.AllowDelete2() == false || IsReadOnly)
					throw new DisabledOperationException (this.DataTable, OperationEnum.Delete);

				DataItem rowItem = (DataItem) this [index];
				rowItem.CommitDelete ();
			}
			catch (System.Exception exc)
			{
				this.HandleException (exc);
			}
		}

		/// <summary>
		/// Reports 1 during a parent currency call and 0 for a detached parent; otherwise it builds
		/// the list and sums the segments, for example 4 rows, 1 added and 2 deleted give 7.
		/// </summary>
		public int Count
		{
			get
			{
				if (isParentCurrencyCall)
					return 1;

				if (parentRow != null && parentRow.Detached)
					return 0;
				
				this.OpenRowset ();
				if (rows == null)
					return 0;

				return rows.Count + this.addedRows.Count +
					(this.deletedRows != null ? this.deletedRows.Count : 0);
			}
		}

		/// <summary>
		/// A negative index in design mode gives null; the loop reads the current lists, builds
		/// them once if the index was not found, then tries again before throwing
		/// IndexOutOfRangeException.
		/// </summary>
		public object this[int index]
		{
			get
			{
				if (index < 0 && dataSet.InDesignMode)
					return null;

				if (isParentCurrencyCall)
					return new ViewPlaceholderRow (this);

				for (int i = 0; i <= 1; i++)
				{
					if (rows != null)
					{
						if (index < rows.Count)
							return rows[index];
						else if (index < rows.Count + addedRows.Count)
							return addedRows[index - rows.Count];
						else if (this.deletedRows != null && index < rows.Count + addedRows.Count + deletedRows.Count)
							return this.deletedRows[index - rows.Count - addedRows.Count];

					}

					if (i == 0)
						OpenRowset();

				}
				throw new IndexOutOfRangeException();
			}

			// Items are not replaced through the indexer; the setter ignores its value.
			set {}
		}

		public bool IsSynchronized
		{
			get	{ return false;	}
		}

		public object SyncRoot
		{
			get	{ return this; }
		}

		/// <summary>
		/// Copies in enumerator order starting at index; the array must have room for Count items.
		/// </summary>
		public void CopyTo(System.Array array, int index)
		{
			System.Collections.IEnumerator enumerator = this.GetEnumerator();
			while (enumerator.MoveNext())
			{
				array.SetValue(enumerator.Current, index++);
			}
		}

		/// <summary>
		/// Builds the list first so the enumerator sees current rows.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{
			this.OpenRowset();
			return new InternalViewEnumerator (this);
		}
 
		public void AddIndex(PropertyDescriptor property)
		{
		}

		/// <summary>
		/// In design mode a RowTypeDescriptor is appended to the private list instead of a data
		/// row.
		/// </summary>
		public object AddNew()
		{
			try
			{
		        if (dataSet.InDesignMode) 
				{
						RowTypeDescriptor dataItem = new RowTypeDescriptor (this, rows);
						rows.Add (dataItem);
						return dataItem;
				}

				isParentCurrencyCall = false;

				// If the caller is CurrencyManager.AddNew and that was called from
				// RelatedCurrencyManager.ParentManager_CurrentItemChanged, the call counts as a
				// parent currency call; any failure while reading the frames is ignored.
				StackFrame stackFrame = null;
				MethodBase methodBase;
				try
				{
					stackFrame = new StackFrame (1);
					methodBase = stackFrame.GetMethod();

					if (methodBase != null && 
						methodBase.Name == "AddNew" &&
						methodBase.DeclaringType.FullName == "System.Windows.Forms.CurrencyManager")
					{
						stackFrame = new StackFrame (2);
						methodBase = stackFrame.GetMethod();

						if (methodBase != null && 
							methodBase.Name == "ParentManager_CurrentItemChanged" &&
							methodBase.DeclaringType.FullName == "System.Windows.Forms.RelatedCurrencyManager")

						{
							isParentCurrencyCall = true;
						}

					}
				}
				catch {}

				// For such a call the view raises a Reset and returns a placeholder row instead of
				// adding one.
				if (isParentCurrencyCall)
				{
					FireChangeNotification (System.ComponentModel.ListChangedType.Reset, -1);
					return this[0];

				}

				if (rowset == null || AllowAddNew == false || IsReadOnly)
					throw new DisabledOperationException (this.DataTable, OperationEnum.AddNew);

				// A shared-list view takes its new item straight from the rowset.
				if (!hasIdenticalRows)
				{
					return rowset.GetNewItem();
				}
				
				// A private list is emptied first; the AddNewOperation runs immediately with the
				// parent row, and its result is returned.
				this.ResetRows();
	
				AddNewOperation operation = new AddNewOperation (this, this.parentRow, this.rowset, ChangeReason.AddNew);
				operation.Execute (false, ExecutionModeKind.Immediate);
				return operation.GetResult ();

			} catch (System.Exception exc)
			{
				HandleException (exc);
				return null;
			}
		}

		/// <summary>
		/// Only newly added rows that are not detached are tracked; the row gets the next index
		/// after all tracked rows, so with 3 rows and no earlier added row it gets index 3. A child
		/// view copies the parent keys into it unless the parent is detached.
		/// </summary>
		internal void TrackNewRow(DataItem row)
		{
			if (row.NewlyAdded == false || row.Detached)
				return;

			this.addedRows.Add (row);

			row.AddProxyRow (this, rows.Count + addedRows.Count - 1);
			if (this.relationDef != null)
			{
				if (parentRow == null ||
					!parentRow.Detached)
				{
					relationDef.CopyKeys (this.parentRow, row);
					this.rowset.OnRowRemoved (row.RowNo);
				}
			}
		}
	
		#region IBindingList Members

		/// <summary>
		/// Replaces any sort with a single column; an unknown property name is removed again,
		/// leaving the view unsorted. Errors go to the data set's error handler.
		/// </summary>
		public void ApplySort(PropertyDescriptor property, System.ComponentModel.ListSortDirection direction)
		{
			try
			{
				string oldSort = Sort;
				this.sortValues.Clear();
				this.userSort = null;
				this.defaultSort = false;
				
				sortValues.Add (property.Name, direction == System.ComponentModel.ListSortDirection.Descending);
				if (sortValues.GetItem (0).GetOrdinal() == -1)
					sortValues.RemoveAt (0);

				if (Sort != oldSort)
				{	
					if (activated)
					{
						Reinitialize();
					}
					NotifyDataView ();
				}
			} catch (System.Exception exc)
			{
				HandleException (exc);
			}
		}

		/// <summary>
		/// When the view is not sorted on this property, rows are scanned in order with Equals and
		/// the first match is returned; otherwise a binary search is used.
		/// </summary>
		public int Find(PropertyDescriptor property, object key)
		{
			try
			{
				if (this.sortValues.Count == 0 || property.Name != this.sortValues.GetItem(0).GetColumnName())
				{
					OpenRowset();
					int count = Count;
					for (int i = 0; i < count; i ++)
					{	
						DataItem item = (DataItem) this[i];
						object value = property.GetValue (item);
						if (value.Equals (key))
							return i;
					}
					return -1;
				}

				return FindSortedIndex (key);
			} catch (System.Exception exc)
			{
				HandleException (exc);
				return -1;
			}
		}

		/// <summary>
		/// The key is converted to the first sort column's type using the rowset's culture; for
		/// sorted keys 1,2,2,2,5 and key 2 a hit anywhere in the run is walked back to index 1, the
		/// first equal row.
		/// </summary>
		internal int FindSortedIndex (object value)
		{
			if (this.rowset == null || sortValues.Count == 0)
				throw new NotSupportedException();
			int ordinal = sortValues.GetItem(0).GetOrdinal();
			if (ordinal < 0)
				throw new NotSupportedException();
			
			OpenRowset();
			EntityItem column = rowset.GetColumnList().GetItem (ordinal);
			if (!value.GetType().Equals (column.GetDataType()))
				value = Convert.ChangeType (value, column.GetDataType(), rowset.GetCulture());
			
			int result = ((ArrayList)rows).BinarySearch (value, iComparer);
			if (result >= 0)
			{
				if (iComparer.Compare (this[result], value) != 0)
					return ~Count;
				if (result == 0)
					return result;
				result --;

				for (;result >= 0 && iComparer.Compare (this [result], value) == 0; result --);
				return result + 1;
			}

			// Pending added rows are unsorted, so they are scanned linearly; a match returns its
			// index after the built rows.
			for (int i = 0; i < addedRows.Count; i ++)
				if (iComparer.Compare (addedRows [i], value) == 0)
					return rows.Count + i;

			// Otherwise the negative BinarySearch result is returned, the bitwise complement of
			// the insertion point.
			return result;
		}

		/// <summary>
		/// Takes one value per sort column, in sort order, converts each to its column's type and
		/// searches like FindSortedIndex.
		/// </summary>
		internal int FindSortedIndexByKeys (object [] values)
		{
			if (this.rowset == null || sortValues.Count != values.Length)
				throw new NotSupportedException();
			int i;
			for (i = 0; i < sortValues.Count; i ++)
			{
				if (sortValues.GetItem (i).GetOrdinal() < 0)
					throw new NotSupportedException ();
			}
 
			if (values == null || sortValues.Count != values.Length)
				throw new ArgumentException ();

			OpenRowset();
			int [] ordinalColumns = new int [sortValues.Count];
			for (i = 0; i < sortValues.Count; i ++)
			{
				ordinalColumns [i] = sortValues.GetItem (i).GetOrdinal();
				EntityItem column = rowset.GetColumnList().GetItem (ordinalColumns [i]);
				if (!values [i].GetType().Equals (column.GetDataType()))
					values [i] = Convert.ChangeType (values [i], column.GetDataType(), rowset.GetCulture());
			}
			
			int result = ((ArrayList)rows).BinarySearch (values, iComparer);
			if (result >= 0)
			{
				if (iComparer.Compare (this [result], values) != 0)
					return ~Count;
				if (result == 0)
					return 0;
				result --;

				for (;result >= 0 && iComparer.Compare (this [result], values) == 0; result --);
				return result + 1;
			}

			for (i = 0; i < addedRows.Count; i ++)
				if (iComparer.Compare (addedRows [i], values) == 0)
					return rows.Count + i;

			return result;
		}

		public void RemoveIndex(PropertyDescriptor property)
		{
		}

		/// <summary>
		/// Rebuilds only when a sort existed and the view is active; errors go to the data set's
		/// error handler.
		/// </summary>
		public void RemoveSort()
		{
			try
			{
				bool reinit = sortValues.Count != 0;		
				sortValues.Clear();
				if (activated)
				{
					if (reinit)
					{
						Reinitialize();
					}
				}

			} catch (System.Exception exc)
			{
				HandleException (exc);
			}
		}

		public bool AllowEdit
		{
			get	{ return IsReadOnly == false; }
		}

		/// <summary>
		/// Checks run in order: the view's own flag and read-only state, a detached parent, then
		/// the rowset, else the schema's effective setting.
		/// </summary>
		public bool AllowNew
		{
			get 
			{ 
				if (allowAddNew == false || IsReadOnly)
					 return false;

				if (parentRow != null && parentRow.Detached)
					return false;
			
				if (rowset != null)
					return rowset.AllowAddNew2();
				if (tableView != null)
					return tableView.EffectiveAllowAddNew;
				return table != null && table.EffectiveAllowAddNew;
			}
		}

		public bool AllowRemove
		{
			get 
			{ 
				if (allowDelete == false || IsReadOnly)
					return false;
				if(rowset != null)
					return rowset.AllowDelete2();
				if (tableView != null)
					return tableView.EffectiveAllowDelete;
				return table != null && table.EffectiveAllowDelete;
			}
		}

		public bool IsSorted
		{
			get	{ return this.sortValues.Count != 0;  }
		}

		public System.ComponentModel.ListSortDirection SortDirection
		{
			get	
			{ 
				if(sortValues.Count == 0)
					return System.ComponentModel.ListSortDirection.Ascending;

				IndexEntry p  = sortValues.GetItem (0);
				if (p.IsDescending() == false)
					return System.ComponentModel.ListSortDirection.Ascending;
				return System.ComponentModel.ListSortDirection.Descending;
			}
		}

		/// <summary>
		/// Only the field part of designSort is searched, so a sort on a relation never yields a
		/// descriptor.
		/// </summary>
		public PropertyDescriptor SortProperty
		{

			get	
			{	
				if  (sortValues.Count == 0)
					return null;
			
				IndexEntry p = sortValues.GetItem (0);
				for (int i = 0; i < clientFieldCount; i ++)
				{
					ViewFieldDescriptor column = (ViewFieldDescriptor) designSort [i];
					if (column.Name == p.GetColumnName())
						return column;
				}
								
				return null;
			}
		}

		public bool SupportsChangeNotification
		{
			get	{ return true; }
		}

		public bool SupportsSearching
		{
			get	{ return true; }
		}

		public bool SupportsSorting
		{
			get	{ return true; }
		}

		public event System.ComponentModel.ListChangedEventHandler ListChanged;

		/// <summary>
		/// Does nothing on an inactive view; otherwise it rebuilds the state, recompiles the
		/// filters, renews the listeners and raises a Reset.
		/// </summary>
		private void Reinitialize()
		{
			if (activated)
			{
				ResetRows();
				necessaryRowsetOpen = false;
				Deactivate();
				Activate();
				FireChangeNotification (System.ComponentModel.ListChangedType.Reset, -1);
			}
		}

		/// <summary>
		/// Walks backwards so RemoveAt does not skip the entry that moves into a removed slot.
		/// </summary>
		private void RemoveNonExistingAddNewRows (DataItem dataItem)
		{
			if (this.addedRows.Count == 0) return;

			if (dataItem == null)
			{
				for (int i = addedRows.Count - 1; i >= 0; i --)
				{
					DataItem item = (DataItem) addedRows [i];
					if (!item.NewlyAdded || item.Detached)
						addedRows.RemoveAt (i);
				}
				return;
			}

			if (!dataItem.NewlyAdded || dataItem.Detached)
			{
				int index = this.addedRows.IndexOf (dataItem);
				if (index != -1)
					this.addedRows.RemoveAt (index);
			}
		}

		/// <summary>
		/// Errors are reported to the data set with ErrorsOccured rather than thrown.
		/// </summary>
		private void HandleException (System.Exception exception)
		{
				dataSet.HandleError (DataSetEventStatusEnum.ErrorsOccured, exception);
		}

		/// <summary>
		/// Maps the rowset's comparison mode and case setting to CompareOptions; for example AdoNet
		/// without case sensitivity ignores case, kana type and width. Without a rowset the culture
		/// is null and the options are None.
		/// </summary>
		private void InitializeSortValues ()
		{
			CultureInfo cultureInfo = null;
			CompareOptions compareOptions = CompareOptions.None;
			if (rowset != null)
			{
				cultureInfo = rowset.GetCulture();
				switch (rowset.GetSortMode())
				{
				case SortComparisonMode.C1Data:
					if (rowset.IsCaseSensitive())
						compareOptions = CompareOptions.Ordinal;
					else 
						compareOptions = CompareOptions.IgnoreCase;
					break;
				case SortComparisonMode.AdoNet:
					if (rowset.IsCaseSensitive())
						compareOptions = CompareOptions.None;
					else 
						compareOptions = CompareOptions.IgnoreCase | CompareOptions.IgnoreKanaType 
							| CompareOptions.IgnoreWidth;
					break;
				case SortComparisonMode.Ordinal:
					if (rowset.IsCaseSensitive())
						compareOptions = CompareOptions.Ordinal;
					else 
						compareOptions = CompareOptions.OrdinalIgnoreCase;
					break;
				}
			}
			iComparer = new SortComparer (sortValues, cultureInfo, compareOptions);
		}

		/// <summary>
		/// Lets the assigned data view refresh its activated views after a sort change.
		/// </summary>
		private void NotifyDataView ()
		{
			if (dataView != null)
				dataView.RefreshActivatedViews ();
		}

		#endregion

		#region ITypedList Members

		/// <summary>
		/// A table-based view builds fresh descriptors; a table view without accessors returns the
		/// field descriptors plus the relation ones when recursive, so 5 fields and 2 relations
		/// give 5, or 7 when recursive. With accessors, BindingDescriptorList builds the
		/// descriptors.
		/// </summary>
		public PropertyDescriptorCollection GetItemProperties(System.ComponentModel.PropertyDescriptor[] listAccessors)
		{
			if (table != null)
			{
				return BuildPropertyDescriptors (this, dataSet, null, table, false, null);
			}
			
			if (listAccessors == null || listAccessors.Length == 0)
			{
				int n = clientFieldCount + (recursive ? clientOnlyFieldCount : 0);
				PropertyDescriptor [] accessors = new PropertyDescriptor [n];
				for (int i = 0; i < n; i ++)
					accessors [i] = (PropertyDescriptor) designSort[i];
				return new PropertyDescriptorCollection (accessors);
			}

			return BindingDescriptorList.BuildDescriptors (this, dataSet, listAccessors, tableView);
		}

		#endregion


		/// <summary>
		/// Fields with empty names are skipped; each descriptor gets the column binding from the
		/// diagram session, or null when there is none. Relations are added only for a table view
		/// when recursive is set and the child is present, named, exposed in binding and not
		/// excluded.
		/// </summary>
		internal static PropertyDescriptorCollection BuildPropertyDescriptors (InternalView rowsetView, C1DataSet dataSet, TableView tableView, 
			Table table, bool recursive, ArrayList excludeViewRelations)
		{
			if (tableView == null && table == null)
				return new PropertyDescriptorCollection (new PropertyDescriptor [0]);

			ArrayList list = new ArrayList ();

			int n = tableView != null ? tableView.Fields.Count : table.Fields.Count;
			for (int i = 0; i < n; i ++)
			{
				Field field;
				if (tableView == null)
					field = table.Fields [i];
				else
					field = tableView.Fields [i];

				EntityItem column = null;
				if (dataSet.DiagramSession != null)
				{
					if (tableView != null)
						column = dataSet.DiagramSession.FindViewColumnBinding (tableView, field);
					else
						column = dataSet.DiagramSession.FindColumnBinding (table, field);
				}

				if (field.Name.Length != 0)
					list.Add (new ViewFieldDescriptor (rowsetView, field, column));
			}

			n = tableView == null ? 0 : (recursive ? tableView.Children.Count : 0);
			for (int i = 0; i < n; i ++)
			{
				ViewRelation viewRelation = tableView.Children [i];
				if (viewRelation.Child != null && viewRelation.Name.Length != 0 && 
						viewRelation.ExposedInBinding)
				{	
					if (excludeViewRelations == null || excludeViewRelations.IndexOf (viewRelation.Child) == -1)
					list.Add (new RelationPropertyDescriptor (dataSet, viewRelation));
				}
			}

			PropertyDescriptor [] properties = (PropertyDescriptor[]) list.ToArray (typeof(PropertyDescriptor));
			return new PropertyDescriptorCollection (properties);
		}

		#region ITypedList Members

		/// <summary>
		/// A table view's name comes from the binding display path, with an underscore prefix for
		/// recursive views.
		/// </summary>
		public string GetListName(PropertyDescriptor[] listAccessors)
		{
			if (table != null)
				return table.Name;
 
			return (recursive ? "_" : "") + BindingDescriptorList.GetDisplayPath (dataSet, listAccessors, tableView);
		}

		#endregion
	}
}

namespace C1.Data
{
	/// <summary>
	/// The row a view gives its parent's currency manager while that one asks for a row only to
	/// learn the view's shape: it holds the view and no values. Written from its caller
	/// (InternalView's indexer).
	/// </summary>
	internal class ViewPlaceholderRow
	{
		private InternalView view;

		internal ViewPlaceholderRow(InternalView view)
		{
			this.view = view;
		}

		internal InternalView View
		{
			get { return view; }
		}
	}
}
