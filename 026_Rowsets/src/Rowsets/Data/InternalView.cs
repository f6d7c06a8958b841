/*
 * Presents the rows of one rowset as a bindable list for Windows Forms style data binding, through
 * IBindingList and ITypedList. The constructor and Reload find the rowset through the data set's
 * diagram session and build the property descriptors that binding reads. Activate compiles the row
 * filters, the sort and the row state filter. It then either shares the rowset's own item list or
 * prepares a private list, and registers the view for change notifications. LoadRows fills a
 * private list lazily on the first call to Count, the indexer or the enumerator. Row positions run
 * through the loaded rows, then rows added through this view, then deleted rows. Changes to the
 * filter, sort or row state filter on an active view go through Reactivate, which rebuilds
 * everything and raises a Reset.
 */
using System;
using C1.Data.InternalImpl;
using C1.Data.SchemaObjects;
using System.Data;
using System.Collections;
using System.ComponentModel;

namespace C1.Data {
	/// <summary>
	///	Internal IC1DataView/IC1DataSource interface implementation
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public class InternalView
		: IRowCollection,
		IC1GetDataSource, IC1DataView, ITypedList, IBindingList {

		#region ** data

		/// <summary>
		/// Owning data set; supplies the schema, the diagram session, the default views, currency
		/// bindings and error handling.
		/// </summary>
		private C1DataSet				m_dataSet;
		private TableView				m_tableView;
		private Table					m_table;
		/// <summary>
		/// View attached directly through the DataView property. Every notification is forwarded to
		/// it. When it is null, OwnerDataView falls back to m_defaultDataView.
		/// </summary>
		private C1DataView				m_direttDataView;
		/// <summary>
		/// Default view for the table view, found in Activate. It supplies the default row filter
		/// and possibly the sort, and this view registers itself as its child.
		/// </summary>
		private C1DataView				m_defaultDataView;
		/// <summary>
		/// Decides whether relation descriptors are returned by GetItemProperties and whether
		/// GetListName adds a "_" prefix.
		/// </summary>
		private bool					m_hasChildren;
		/// <summary>
		/// Stays null in design mode, when the session lookup fails, or when the found rowset has
		/// no session; most operations then return early.
		/// </summary>
		private RowsetBase				m_rowset;
		/// <summary>
		/// Parent row when this is a child view; null for a top-level view.
		/// </summary>
		private DataItem				m_dataItem;
		/// <summary>
		/// Name of the view relation, kept so that Reload can look the link up again.
		/// </summary>
		private string					m_relationName = "";
		private RelationBase			m_viewRelation;
		/// <summary>
		/// Number of field descriptors in m_typedListProperties. CreateProperties adds fields
		/// before relations, so these are always the leading entries.
		/// </summary>
		private int						m_indexInTypedList;
		/// <summary>
		/// Number of relation descriptors, which follow the field descriptors in
		/// m_typedListProperties.
		/// </summary>
		private int						m_indexInTypedListChildren;
		private ArrayList				m_typedListProperties = new ArrayList();
		/// <summary>
		/// Either the rowset's own item list, shared when no filtering is needed, or a private
		/// filtered and sorted list. It is null after Deactivate.
		/// </summary>
		private IList					m_rows;
		/// <summary>
		/// Rows added through this view that are still newly added. They are kept apart from m_rows
		/// and indexed after it.
		/// </summary>
		private ArrayList				m_addedRows = new ArrayList();
		private bool					m_activated;
		private bool					m_loaded;
		/// <summary>
		/// True when m_rows is a private list. ResetRows and LoadRows do nothing while it is false,
		/// so the rowset's shared list is never cleared.
		/// </summary>
		private bool					m_filteredRows;
		private string					m_rowFilter = "";
		private RowExpression			m_filterExpression;
		private string					m_defaultRowFilter = "";
		private RowExpression			m_defaultFilterExpression;
		/// <summary>
		/// Any value other than CurrentRows is allowed only on a top-level view, and Deleted only
		/// on a SimpleEntityRowset; Activate throws otherwise.
		/// </summary>
		private DataViewRowStateEnum	m_rowStateFilter = DataViewRowStateEnum.CurrentRows;
		private SortColumnCollection	m_sort;
		/// <summary>
		/// True when the sort was copied from the default view, so a later Activate may replace it
		/// with that view's current sort.
		/// </summary>
		private bool					m_sortIsDefault;
		/// <summary>
		/// Columns this view registers as a dependent of: the filter columns, the sort columns and
		/// the relation key columns.
		/// </summary>
		private ArrayList				m_neededLinks = new ArrayList();
		/// <summary>
		/// Comparer rebuilt by LoadUserData from m_sort and the rowset's culture settings; used by
		/// Sort and the binary searches.
		/// </summary>
		private SortComparer			m_compareRows;
		/// <summary>
		/// Non-null only while the row state filter includes Deleted; while it is non-null the view
		/// is read-only.
		/// </summary>
		private ArrayList				m_deletedRows;
		private bool					m_originalRows;
		/// <summary>
		/// These three flags are combined with the rowset's own rules in IsReadOnly, AllowNew and
		/// AllowRemove.
		/// </summary>
		private bool					m_readOnlyForced;
		private bool					m_addNewAllowed = true;
		private bool					m_deleteAllowed = true;
		/// <summary>
		/// Pending values from SetRowFilter and SetSort; null means nothing is pending. Refresh()
		/// applies them.
		/// </summary>
		private string					m_rowFilterPending;
		private string					m_sortPending;
		/// <summary>
		/// Taken from the noData argument. When set, no rows are loaded and the view registers no
		/// listeners.
		/// </summary>
		internal bool					isSilent;
		/// <summary>
		/// Set by AddNew on one caller path. While set, Count reports 1 and the indexer returns a
		/// PlaceholderRow.
		/// </summary>
		internal bool					isSingleRow;
		/// <summary>
		/// Raised around GetParentIndexes in LoadRows. While it is set, notifications and LoadRows
		/// return at once, so no reload starts from inside a load.
		/// </summary>
		private bool					m_DisableChangeNotification;
		private ListChangedEventHandler	m_listChangedEventHandler;

		#endregion

		#region ** initialization

		/// <summary>
		///	Creates a new instance of InternalView object.
		/// </summary>
		/// <param name="dataSet">An InternalDataSet object which the view is created on.</param>
		/// <param name="tableView">A TableView object which defines the initial properties of the view.</param>
		/// <param name="table">A Table object on which this view depends.</param>
		/// <param name="bHasChildren">Displays, whether the view has child views or not.</param>
		/// <param name="dataItem">If this is a child view, this is the parent row.</param>
		/// <param name="relation">If this is a child view, this is the relation that defines the child view.</param>
		internal InternalView(C1DataSet dataSet, TableView tableView, Table table,
					bool bHasChildren, DataItem dataItem, ViewRelation relation)
			: this(dataSet, tableView, table, bHasChildren, dataItem, relation, false) {}

		/// <summary>
		///	Creates a new instance of InternalView object.
		/// </summary>
		/// <param name="dataSet">An InternalDataSet object which the view is created on.</param>
		/// <param name="tableView">A TableView object which defines the initial properties of the view.</param>
		/// <param name="table">A Table object on which this view depends.</param>
		/// <param name="bHasChildren">Displays, whether the view has child views or not.</param>
		/// <param name="dataItem">If this is a child view, this is the parent row.</param>
		/// <param name="relation">If this is a child view, this is the relation that defines the child view.</param>
		/// <param name="noData">Returns empty data set.</param>
		internal InternalView(C1DataSet dataSet, TableView tableView, Table table,
					bool bHasChildren, DataItem dataItem, ViewRelation relation, bool noData) {
			// In design mode the view gets an empty list marked as loaded and no rowset. Otherwise
			// the rowset is resolved through the diagram session.
			m_dataSet = dataSet;
			m_tableView = tableView;
			m_table = table;
			m_hasChildren = bHasChildren;
			m_dataItem = dataItem;
			isSilent = noData;
			DiagramSession diagramSession;
			if (m_dataSet.InDesignMode) {
				m_rows = new ArrayList();
				m_loaded = true;
				m_sort = new SortColumnCollection(m_rowset);
			}
			else {
				// A missing diagram session is refreshed once, then read again. If it is still
				// null, m_rowset stays null.
				diagramSession = m_dataSet.DiagramSession;
				if (diagramSession == null) {
					m_dataSet.RefreshDiagramSession();
				}
				diagramSession = m_dataSet.DiagramSession;
				if (diagramSession != null) {
					if (m_tableView != null) {
						// A table view maps to its view rowset. For a child view, the link is
						// found by the relation name, and only ReadWrite access mode is accepted.
						m_rowset = diagramSession.FindViewRowset(m_tableView);
						if (m_rowset != null && relation != null) {
							m_relationName = relation.Name;
							m_viewRelation = m_rowset.FindLink(relation.Name);
							if (m_tableView.DataAccessMode != DataAccessModeEnum.ReadWrite)
								throw new InvalidDataOperationException(ResourceStrings.VirtualChildRelationMessage, m_rowset.GetClientTable());
						}
					}
					else if (m_table != null) {
						m_rowset = diagramSession.FindRowset(m_table);
					}
					// A rowset without a session is dropped, so the view behaves as if it had
					// none.
					if (m_rowset != null && m_rowset.GetSession() == null) {
						m_rowset = null;
					}
				}
				m_sort = new SortColumnCollection(m_rowset);
			}
			// Descriptors come from the table view when there is one, otherwise from the table.
			// Counting them by kind fills the two index fields.
			PropertyDescriptorCollection properties = null;
			if (m_tableView != null) {
				properties = CreateProperties(this, m_dataSet, m_tableView, null, true, null);
			}
			else if (m_table != null) {
				properties = CreateProperties(this, m_dataSet, null, m_table, true, null);
			}
			m_indexInTypedList = 0;
			m_indexInTypedListChildren = 0;
			if (properties != null) {
				foreach (PropertyDescriptor property in properties) {
					m_typedListProperties.Add(property);
					if (property is RelationPropertyDescriptor)
						m_indexInTypedListChildren++;
					else
						m_indexInTypedList++;
				}
			}
			// Builds the row comparer. With no rowset it uses a null culture and
			// CompareOptions.None.
			LoadUserData();
		}

		/// <summary>
		/// Updates the view.
		/// </summary>
		internal void Reload() {
			// Looks up the current schema objects by name, so the view points at the instances now
			// held in m_dataSet.Schema.
			if (m_table != null) {
				m_table = m_dataSet.Schema.Tables[m_table.Name];
			}
			if (m_tableView != null) {
				m_tableView = m_dataSet.Schema.DataSetDefs[m_dataSet.DataSetDef].TableViews[m_tableView.Name];
			}
			DiagramSession diagramSession = m_dataSet.DiagramSession;
			if (diagramSession == null) {
				m_dataSet.RefreshDiagramSession();
			}
			diagramSession = m_dataSet.DiagramSession;
			if (diagramSession != null) {
				if (m_tableView != null) {
					m_rowset = diagramSession.FindViewRowset(m_tableView);
					if (m_rowset != null && m_relationName.Length > 0) {
						m_viewRelation = m_rowset.FindLink(m_relationName);
						if (m_tableView.DataAccessMode != DataAccessModeEnum.ReadWrite)
							throw new InvalidDataOperationException(ResourceStrings.VirtualChildRelationMessage, m_rowset.GetClientTable());
					}
				}
				else if (m_table != null) {
					m_rowset = diagramSession.FindRowset(m_table);
				}
				if (m_rowset != null && m_rowset.GetSession() == null) {
					m_rowset = null;
				}
			}
			// A new sort collection replaces the old one, so any sort columns set earlier are
			// dropped.
			m_sort = new SortColumnCollection(m_rowset);
			PropertyDescriptorCollection properties = null;
			if (m_tableView != null) {
				properties = CreateProperties(this, m_dataSet, m_tableView, null, true, null);
			}
			else if (m_table != null) {
				properties = CreateProperties(this, m_dataSet, null, m_table, true, null);
			}
			m_indexInTypedList = 0;
			m_indexInTypedListChildren = 0;
			// Descriptors are rebuilt from scratch, and the counts are reset to match.
			m_typedListProperties.Clear();
			if (properties != null) {
				foreach (PropertyDescriptor property in properties) {
					m_typedListProperties.Add(property);
					if (property is RelationPropertyDescriptor)
						m_indexInTypedListChildren++;
					else
						m_indexInTypedList++;
				}
			}
			LoadUserData();
			// Deactivate followed by Activate reloads the filters and listeners against the newly
			// found rowset.
			Deactivate();
			Activate();
		}

		/// <summary>
		/// Does nothing when already active or when there is no rowset, so the design-mode and
		/// sessionless views never activate.
		/// </summary>
		internal void Activate() {
			if (m_activated || m_rowset == null)
				return;
			// Ties this view to the table view's default view, unless the directly attached view
			// is itself the default.
			if (m_direttDataView == null || !m_direttDataView.IsDefault) {
				if (m_tableView != null) {
					m_defaultDataView = m_dataSet.FindDefaultView(m_tableView);
					if (m_defaultDataView != null) {
						m_defaultRowFilter = m_defaultDataView.RowFilter;
						// The default view's sort is taken only when there is no own sort, or when
						// the current one was itself taken from the default.
						if (m_sort.Count == 0 || m_sortIsDefault) {
							m_sort.ParseSort(m_defaultDataView.Sort);
							m_sortIsDefault = true;
						}
						m_defaultDataView.AddChildView(this);
					}
					else if (m_sortIsDefault) {
						m_sort.Clear();
						m_sortIsDefault = false;
					}
				}
			}
			// None is treated as CurrentRows.
			if (m_rowStateFilter == DataViewRowStateEnum.None)
				m_rowStateFilter = DataViewRowStateEnum.CurrentRows;
			if ((m_rowStateFilter & DataViewRowStateEnum.Deleted) != 0)
				m_deletedRows = new ArrayList();
			m_originalRows = (m_rowStateFilter & (DataViewRowStateEnum.Deleted | DataViewRowStateEnum.ModifiedOriginal)) != 0;
			// A non-current row state filter throws on child views and discards both row filters
			// and the sort, even if they were set before.
			if (m_rowStateFilter != DataViewRowStateEnum.CurrentRows) {
				if (m_dataItem != null) throw new InvalidDataOperationException(ResourceStrings.RowStateFilterChildMessage);
				if ((m_rowStateFilter & DataViewRowStateEnum.Deleted) != 0 && !(m_rowset is SimpleEntityRowset)) throw new InvalidDataOperationException(ResourceStrings.RowStateFilterSimpleTableMessage);
				m_rowFilter = "";
				m_defaultRowFilter = "";
				m_sort.Clear();
			}
			if (m_rowFilter.Length > 0) {
				// Compiles the filter as a boolean expression over the rowset. Every column it
				// reads by value is added once to m_neededLinks, so edits to those columns reach
				// this view.
				TableExpression filter = new TableExpression(m_rowFilter, typeof(bool));
				m_filterExpression = new RowExpression(filter, m_rowset);
				m_filterExpression.Compile();
				foreach (ColumnBinding binding in m_filterExpression.Bindings()) {
					ColumnValueBinding valueBinding = binding as ColumnValueBinding;
					if (valueBinding != null && m_neededLinks.IndexOf(valueBinding.Column().Self()) == -1) {
						m_neededLinks.Add(valueBinding.Column().Self());
					}
				}
			}
			if (m_defaultRowFilter.Length > 0) {
				TableExpression filter = new TableExpression(m_defaultRowFilter, typeof(bool));
				m_defaultFilterExpression = new RowExpression(filter, m_rowset);
				m_defaultFilterExpression.Compile();
				foreach (ColumnBinding binding in m_defaultFilterExpression.Bindings()) {
					ColumnValueBinding valueBinding = binding as ColumnValueBinding;
					if (valueBinding != null && m_neededLinks.IndexOf(valueBinding.Column().Self()) == -1) {
						m_neededLinks.Add(valueBinding.Column().Self());
					}
				}
			}
			// A sort column that cannot be resolved to an index throws, with the column name
			// appended to the message.
			foreach (SortColumn item in m_sort) {
				if (item.ColumnIndex() == -1)
					throw new InvalidDataOperationException(ResourceStrings.InvalidSortVariableMessage + item.ColumnName());
				RowsetField field = m_rowset.GetFieldList().GetField(item.ColumnIndex());
				m_neededLinks.Add(field.Self());
			}
			bool ownRows = true;
			// The shared path: no filter, no sort, no parent row, only current rows, not silent,
			// and no GetRows handler on the owner view. Then m_rows is the rowset's item list
			// itself, HasIdenticalRows is true, and no load is ever needed.
			if (m_filterExpression == null && m_defaultFilterExpression == null
						&& m_sort.Count == 0 && m_dataItem == null
						&& m_rowStateFilter == DataViewRowStateEnum.CurrentRows && !isSilent) {
				if (OwnerDataView == null  || !OwnerDataView.AssignedGetRows) {
					m_rows = m_rowset.GetItems();
					m_filteredRows = false;
					m_loaded = true;
					ownRows = false;
				}
			}
			// A private list starts empty and unloaded. For child views, the parent and child link
			// columns are watched, so key changes cause a reload.
			if (ownRows) {
				m_rows = new ArrayList();
				m_filteredRows = true;
				if (m_viewRelation != null) {
					foreach (RowsetField field in m_viewRelation.GetChildLinks()) {
						ColumnField column = field as ColumnField;
						if (column != null && m_neededLinks.IndexOf(column) == -1) {
							m_neededLinks.Add(column);
						}
					}
					foreach (RowsetField field in m_viewRelation.GetParentLinks()) {
						ColumnField column = field as ColumnField;
						if (column != null && m_neededLinks.IndexOf(column) == -1) {
							m_neededLinks.Add(column);
						}
					}
				}
			}

			// Silent views never register, so they receive no rowset or column notifications.
			if (!isSilent) {
				m_rowset.AddViewListener(this);
				foreach (ColumnField column in m_neededLinks) {
					column.AddDependent(this);
				}
			}
			m_activated = true;
		}

		/// <summary>
		/// ResetRows must run before m_rows is cleared, so that every loaded row loses its proxy
		/// entry for this view. The own filter text and the sort stay in place for the next
		/// Activate, while the default filter is read again there.
		/// </summary>
		internal void Deactivate() {
			m_activated = false;
			ResetRows();
			m_loaded = false;
			m_rows = null;
			m_deletedRows = null;
			m_filterExpression = null;
			m_defaultFilterExpression = null;
			if (m_rowset != null)
				m_rowset.RemoveViewListener(this);
			foreach (ColumnField column in m_neededLinks) {
				column.RemoveDependent(this);
			}
			m_neededLinks.Clear();
			m_defaultFilterExpression = null;
			m_defaultRowFilter = "";
		}

		/// <summary>
		/// Also detaches from the default view, so that view stops tracking this one.
		/// </summary>
		internal void Release() {
			Deactivate();
			if (m_defaultDataView != null)
				m_defaultDataView.RemoveChildView(this);
			m_defaultDataView = null;
		}
		#endregion

		#region ** FireChangeNotification / FireDataClearing
		/// <summary>
		/// Fires change notification to data views.
		/// </summary>
		/// <param name="changeType">Type of the change.</param>
		/// <param name="rowNo">Row number.</param>
		public void FireChangeNotification(ListChangedType changeType, int rowNo) {
			// Before notifying, added rows that are no longer newly added, or are detached, are
			// pruned: all of them for a reset or whole-list change, otherwise only the row at
			// rowNo, which may trigger a load.
			if (m_DisableChangeNotification)
				return;
			if (m_rowset == null)
				return;
			if (m_addedRows.Count != 0) {
				if (rowNo == -1 || changeType == ListChangedType.Reset) {
					PurgeAddedRows((DataItem) null);
				}
				else {
					PurgeAddedRows((DataItem) this[rowNo]);
				}
			}
			if (m_listChangedEventHandler != null) {
				bool assignedEvents = true;
				// The currency binding's relation is removed from the active table views here and
				// checked again below, to decide whether NotifyRowChanged must run.
				BindingSynchronizer changeInfo = m_dataSet != null ? m_dataSet.FindCurrencyBinding(this) :  null;
				if (changeInfo != null) {
					m_dataSet.RemoveActiveTableView(changeInfo.GetRelationName());
				}
				ListChangedType cht = changeType;
				// A whole-list ItemChanged on a view with child relations clears the rows and
				// raises ItemChanged for each row in turn instead of a Reset. Count reloads the
				// rows first.
				if (changeType  == ListChangedType.ItemChanged && rowNo == -1 && m_hasChildren && m_tableView.Children.Count != 0) {
					ResetRows();
					int count = Count;
					for (int i = 0; i < count; i++) {
						ListChangedEventArgs args = new ListChangedEventArgs(ListChangedType.ItemChanged, i);
						m_listChangedEventHandler(this, args);
					}
				}
				else {
					// Any other whole-list ItemChanged is raised as a Reset.
					if (cht == ListChangedType.ItemChanged && rowNo == -1)
						cht = ListChangedType.Reset;
					ListChangedEventArgs args = new ListChangedEventArgs(cht, rowNo);
					try {
						// The rowset may suppress the event. It is also dropped if notifications
						// were disabled while being filtered.
						assignedEvents = m_rowset.FilterListChange(args);
						assignedEvents &= !m_DisableChangeNotification;
						if (assignedEvents) {
							m_listChangedEventHandler(this, args);
						}
					} finally {
						// Runs even when a handler throws, so the rowset's BeginPendingEdit always
						// follows a raised notification.
						m_rowset.BeginPendingEdit();
					}
				}
				if (assignedEvents && changeInfo != null && !m_dataSet.HasActiveTableView(changeInfo.GetRelationName())) {
					m_dataSet.NotifyRowChanged(this, changeInfo, cht, rowNo);
				}
			}
			// The directly attached view receives the original change type and row number, even
			// when there are no subscribers or the event was suppressed.
			if (m_direttDataView != null)
				m_direttDataView.RaiseListChanged(changeType, rowNo);
		}

		void IRowCollection.NotifyItemAt(ListChangedType changeType, int rowNo) {
			FireChangeNotification(changeType, rowNo);
		}
		#endregion

		#region ** FireDataChangeNotification
		/// <summary>
		/// Fires new data were added to the data view.
		/// </summary>
		/// <param name="changeType">Type of the change.</param>
		/// <param name="row">New row.</param>
		public void FireChangeNotification(ListChangedType changeType, DataItem row) {
			// Anything but ItemChanged clears the rows and becomes a Reset with -1; for example,
			// ItemAdded for any row yields Reset(-1). For ItemChanged, the row's position in
			// m_rows is used, and -1 if the row is not there.
			if (m_DisableChangeNotification)
				return;
			int rowNo = -1;
			if (changeType != ListChangedType.ItemChanged) {
				ResetRows();
				changeType = ListChangedType.Reset;
				rowNo = -1;
			}
			else if (row != null) {
				rowNo = m_rows.IndexOf(row);
			}
			FireChangeNotification(changeType, rowNo);
		}

		void IRowCollection.NotifyItemChanged(ListChangedType changeType, DataItem row) {
			FireChangeNotification(changeType, row);
		}
		#endregion

		#region ** IC1DataView interface implementation

		/// <summary>
		/// Gets a value that displays whether default view rows are identical to this view rows.
		/// </summary>
		public bool HasIdenticalRows {
			// True only on the shared path, where this view's rows are the rowset's item list.
			get {return !m_filteredRows;}
		}

		/// <summary>
		/// Gets a parent row for child view.
		/// </summary>
		public DataItem ParentRow {
			get {return m_dataItem;}
		}

		/// <summary>
		/// Removes row from added new state, as its inserting is complete.
		/// </summary>
		/// <param name="row">Added-New row to remove.</param>
		/// <param name="rowNo">Row number.</param>
		public void ResetAddNew(DataItem row, int rowNo) {
			// Once the row leaves the added list, the reload places it by the filter and sort like
			// any other row. The refresh is deferred when a change context exists.
			int indexAdd = m_addedRows.IndexOf(row);
			if (indexAdd != -1)
				m_addedRows.RemoveAt(indexAdd);
			ResetRows();
			Refresh(true);
		}

		void IRowCollection.NotifyRowMoved(DataItem row, int rowNo) {
			ResetAddNew(row, rowNo);
		}
		#endregion

		#region ** IDataList interface implementation
		/// <summary>
		/// Refreshes the view.
		/// </summary>
		public void Refresh(bool defer) {
			// A deferred refresh is queued on the session's current change context when there is
			// one; with no context it refreshes at once.
			if (defer) {
				// Needs a rowset with a session.
				ChangeContext ce = m_rowset.GetSession().GetChangeContext();
				if (ce != null) {
					ce.CurrentQueue().RegisterView(this);
					return;
				}
			}
			ResetRows();
			FireChangeNotification(ListChangedType.Reset, -1);
		}

		void IRowCollection.SetSuspended(bool defer) {
			Refresh(defer);
		}
		#endregion

		#region ** IC1GetDataSource interface implementation

		/// <summary>
		/// Stubby method for interface IC1GetDataSource.
		/// </summary>
		/// <returns>Returns null.</returns>
		public IC1DataSource GetDataSource() {
			// Always returns null.
			return null;
		}

		/// <summary>
		/// Interface method.  Returns this object.
		/// </summary>
		/// <returns>Interface IC1DataView for this object.</returns>
		public IC1DataView GetDataView() {
			return this;
		}

		#endregion

		#region ** IC1DataView interface implementation
		/// <summary>
		/// Sets the RowFilter property value.
		/// </summary>
		/// <param name="value">The value to set.</param>
		public void SetRowFilter(string value) {
			// A null argument becomes "", so applying it clears the filter; null in the pending
			// field means nothing pending.
			m_rowFilterPending = value != null ? value : "";
		}

		/// <summary>
		/// Sets the Sort property value.
		/// </summary>
		/// <param name="value">The value to set.</param>
		public void SetSort(string value) {
			m_sortPending = value != null ? value : "";
		}

		/// <summary>
		/// Applies the pending sort and filter expression to the data.
		/// </summary>
		public void Refresh() {
			// Pending values are copied into the live filter and sort. When the view is inactive,
			// Reactivate does nothing and they take effect on the next Activate.
			if (m_rowFilterPending != null) {
				m_rowFilter = m_rowFilterPending;
				m_rowFilterPending = null;
			}
			if (m_sortPending != null) {
				m_sort.ParseSort(m_sortPending);
				m_sortPending = null;
				m_sortIsDefault = false;
				// Only a sort change is passed on to the child views of the directly attached
				// view.
				PassThrough();
			}
			Reactivate();
		}
		#endregion

		#region ** load and unload functions
		/// <summary>
		/// Returns at once on the shared path, so the rowset's own list is never cleared. Otherwise
		/// it removes this view's proxy index from each row, empties the list and marks it unloaded
		/// for the next access.
		/// </summary>
		internal void ResetRows() {
			if (!m_filteredRows)
				return;
			if (m_rows != null) {
				foreach (DataItem dataItem in m_rows) {
					dataItem.RemoveProxyRow(this);
				}
				m_rows.Clear();
			}
			m_loaded = false;
			PurgeAddedRows((DataItem) null);
		}

		/// <summary>
		/// Fills the private list: it gathers candidates, lets the owner view replace them, applies
		/// the filters, sorts, assigns proxy positions and then builds the deleted rows.
		/// </summary>
		private void LoadRows() {
			if (m_DisableChangeNotification)
				return;
			if (!m_activated) {
				Activate();
			}
			if (m_loaded || m_rowset == null || !m_filteredRows || isSilent)
				return;
			m_rows.Clear();
			// Marked loaded before the work starts, so a nested call during loading returns early.
			m_loaded = true;
			bool chgInd = false;
			ArrayList rows = new ArrayList();
			DataRowStateEnum rowState;
			if (m_dataItem != null) {
				rowState = m_dataItem.RowState;
				// A deleted or detached parent leaves the child list empty, but still marked as
				// loaded.
				if (m_dataItem.Detached || rowState == DataRowStateEnum.Deleted || rowState ==  DataRowStateEnum.Detached)
					return;
				int[] rowNos = null;
				chgInd = true;
				// Notifications are disabled while child row numbers are fetched, so any events
				// raised then cannot start a nested reload.
				m_DisableChangeNotification = true;
				try {
					rowNos = m_viewRelation.GetParentIndexes(m_dataItem.RowNo);
				} finally {
					m_DisableChangeNotification = false;
				}
				if (rowNos != null) {
					for (int i = 0; i < rowNos.Length; i++) {
						// The returned numbers are positions in the rowset's item list.
						DataItem row = (DataItem) m_rowset.GetItems()[rowNos[i]];
						AddRow(rows, row);
					}
				}
			} else {
				foreach (DataItem row in m_rowset.GetItems()) {
					AddRow(rows, row);
				}
			}
			// A GetRows handler on the owner view can replace the candidate list. It receives the
			// parent's user row, or null, and the relation name.
			if (OwnerDataView != null) {
				OwnerDataView.RaiseGetRows(ref rows,
				m_dataItem == null ? null : m_dataItem.UserRowObj, m_relationName);
			}
			// Each entry must be a C1DataRow belonging to this rowset, or a C1DataException is
			// thrown. Rows already in m_addedRows are skipped, since they are indexed after
			// m_rows.
			foreach (object row in rows) {
				C1DataRow dataRow = row as C1DataRow;
				if (dataRow == null) {
					throw new C1DataException(ResourceStrings.GetRowsInvalidObjectMessage, m_rowset.GetClientTable());
				}
				if (dataRow.InternalRowObj.Rowset != m_rowset) {
					throw new C1DataException(ResourceStrings.GetRowsInvalidRowMessage, m_rowset.GetClientTable(), null, null, dataRow);
				}
				if (m_addedRows == null
					|| m_addedRows.IndexOf(dataRow.InternalRowObj) == -1) {
					RegisterRow(dataRow.InternalRowObj);
				}
			}
			// The comparer is rebuilt so that it matches the current m_sort.
			LoadUserData();
			if (m_sort.Count != 0) {
				((ArrayList) m_rows).Sort(m_compareRows);
			}
			// Each row records its position in this view, which ResetRows later removes.
			for (int i = 0; i < m_rows.Count; i++) {
				((DataItem) m_rows[i]).AddProxyRow(this, i);
			}
			// On every load, deleted rows are rebuilt from storage rows in the Deleted state, each
			// wrapped in a new DataItem and C1DataRow.
			if (m_deletedRows != null) {
				m_deletedRows.Clear();
				foreach (StorageDataRow row in m_rowset.GetStorageTable().Rows) {
					if (row.RowState == System.Data.DataRowState.Deleted) {
						C1DataRow dataRow = m_table.CreateRow();
						DataItem deletedRow = new DataItem(m_rowset, row, dataRow);
						dataRow.InternalRowObj = deletedRow;
						m_deletedRows.Add(deletedRow);
					}
				}
			}
			// Only child views raise a Reset after loading.
			if (chgInd) {
				FireChangeNotification(ListChangedType.Reset, -1);
			}
		}

		/// <summary>
		/// Link setting on new rows when LinkTo property assigned.
		/// </summary>
		internal void NotifyAddedRows() {
			// Copies the parent row's keys into each pending added row, and raises ItemChanged on
			// the rowset for it.
			if (m_rowset == null || m_dataItem == null || m_viewRelation == null || m_addedRows.Count == 0)
				return;
			foreach (DataItem row in m_addedRows) {
				m_viewRelation.CopyKeys(m_dataItem, row);
				m_rowset.RaiseListChanged(ListChangedType.ItemChanged, row.RowNo, SortOrder.Option2, null, null, null, null);
			}
		}


		/// <summary>
		/// Returns an empty collection when neither a table view nor a table is given, and prefers
		/// the table view when both are. Field descriptors come first and relation descriptors
		/// after them, the order GetItemProperties and SortProperty rely on.
		/// </summary>
		internal static PropertyDescriptorCollection CreateProperties(InternalView owner,
			C1DataSet dataSet, TableView tableView, Table table, bool subOfParent, ArrayList exceptions) {
			if ((tableView == null && table == null))
				return new PropertyDescriptorCollection(new PropertyDescriptor[0]);
			ArrayList propArray = new ArrayList();
			int colCount = tableView != null ? tableView.Fields.Count : table.Fields.Count;
			for (int i = 0; i < colCount; i++) {
				Field field;
				if (tableView == null)
					field = table.Fields[i];
				else
					field = tableView.Fields[i];
				RowsetField column = null;
				if (dataSet.DiagramSession != null) {
					if (tableView != null) {
						column = dataSet.DiagramSession.FindViewColumnBinding(tableView, field);
					} else {
						column = dataSet.DiagramSession.FindColumnBinding(table, field);
					}
				}
				// Fields with an empty name are skipped, after the column binding lookup has
				// already run.
				if (field.Name.Length == 0)
					continue;
				propArray.Add(new ViewFieldDescriptor(owner, field, column));
			}
			// Relations are added only for table views when subOfParent is true, and only if they
			// have a child, a name, are exposed in binding and are not listed in exceptions.
			int childCount = (tableView == null || !subOfParent) ?  0 :
				tableView.Children.Count;
			for (int i = 0; i < childCount; i++) {
				ViewRelation viewRelation = tableView.Children[i];
				if (viewRelation.Child != null && viewRelation.Name.Length != 0 && viewRelation.ExposedInBinding) {
					if (exceptions == null || exceptions.IndexOf(viewRelation.Child) == -1)
						propArray.Add(new RelationPropertyDescriptor(dataSet, viewRelation));
				}
			}
			return new PropertyDescriptorCollection((PropertyDescriptor[]) propArray.ToArray(typeof(PropertyDescriptor)));
		}

		/// <summary>
		/// ITypedList implementation (IBindingList inherits ITypedList).
		/// </summary>
		/// <param name="listAccessors">Descriptors.</param>
		/// <returns>Properties.</returns>
		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors) {
			// Table-based views rebuild their descriptors on each call, without relations.
			if (m_table != null) {
				return CreateProperties(this, m_dataSet, null, m_table, false, null);
			}
			if (listAccessors == null || listAccessors.Length == 0) {
				// For example, with 5 fields and 2 relations, 7 descriptors are returned when the
				// view has children and 5 when it does not.
				int itemCount = m_indexInTypedList + (m_hasChildren ? m_indexInTypedListChildren : 0);
				PropertyDescriptor[] propArray = new PropertyDescriptor[itemCount];
				for (int i = 0; i < itemCount; i++) {
					propArray[i] = (PropertyDescriptor) m_typedListProperties[i];
				}
				return new PropertyDescriptorCollection(propArray);
			}
			// With list accessors, the descriptors describe a nested list reached through them.
			return ListDescriptorCollection.BuildItemProperties(this, m_dataSet, listAccessors, m_tableView);
		}

		/// <summary>
		/// ITypedList interface implementation.
		/// </summary>
		/// <param name="listAccessors">Descriptors.</param>
		/// <returns>Collection name.</returns>
		public string GetListName(PropertyDescriptor[] listAccessors) {
			if (m_table != null)
				return m_table.Name;
			// Table-based views use the table name. Otherwise the name is the display path,
			// prefixed with "_" when the view has children.
			return
				(m_hasChildren ? "_" : "")
				+ ListDescriptorCollection.BuildDisplayPath(m_dataSet, listAccessors, m_tableView);
		}

		/// <summary>
		/// IBindingList interface implementation. Always false.
		/// </summary>
		public bool IsFixedSize {
			get {return false;}
		}

		/// <summary>
		/// Returns true if the view is read-only.
		/// </summary>
		public bool IsReadOnly {
			get {
				// With a rowset, the view is read-only when forced, when the rowset is read-only,
				// or when it shows original or deleted rows. Without one, the schema flags decide,
				// and no table at all counts as read-only.
				if (m_rowset != null)
					return m_readOnlyForced || m_rowset.IsReadOnly() || m_originalRows || m_deletedRows != null;
				if (m_tableView != null)
					return m_tableView.EffectiveReadOnly;
				return m_table == null || m_table.EffectiveReadOnly;
			}
		}

		/// <summary>
		/// IList interface implementation. Sets/gets a data row from specified index.
		/// </summary>
		public object this[int index] {
			get {
				// In design mode, a negative index yields null.
				if (index < 0 && m_dataSet.InDesignMode)
					return null;
				if (isSingleRow)
					return new PlaceholderRow(this);
				// The first pass reads the lists as they are; if the index is not reached,
				// LoadRows runs and a second pass tries again before throwing. For example, with 3
				// loaded, 2 added and 1 deleted row, index 4 is m_addedRows[1] and index 5 is
				// m_deletedRows[0].
				for (int run = 0; run <= 1; run++) {
					if (m_rows != null) {
						if (index < m_rows.Count)
							return m_rows[index];
						if (index < m_rows.Count + m_addedRows.Count)
							return m_addedRows[index - m_rows.Count];
						if (m_deletedRows != null && index < m_rows.Count + m_addedRows.Count + m_deletedRows.Count)
							return m_deletedRows[index - m_rows.Count - m_addedRows.Count];
					}
					if (run == 0)
						LoadRows();
				}
				throw new IndexOutOfRangeException();
				}
			// Assignment is ignored.
			set {}
			}


		/// <summary>
		/// IList interface implementation. Stubbies.
		/// </summary>
		public int Add(object value) {return -1;}
		/// <summary>
		/// IList interface implementation. Stubbies.
		/// </summary>
		public void Clear() {}

		/// <summary>
		/// IList interface implementation.
		/// </summary>
		/// <param name="value">Data row to find.</param>
		/// <returns>Whether the collection contains the data row or not.</returns>
		public bool Contains(object value) {
			// Does not call LoadRows, so it sees only rows that are already loaded.
			if (m_rows.Contains(value))
				return true;
			if (m_addedRows.Contains(value))
				return true;
			if (m_deletedRows != null && m_deletedRows.Contains(value))
				return true;
			return false;
		}

		/// <summary>
		/// IList intrface implementation.
		/// </summary>
		/// <param name="value">Data row to find.</param>
		/// <returns>Index of the found data row.</returns>
		public int IndexOf(object value) {
			// Uses the same layout as the indexer: added rows are offset by m_rows.Count, and
			// deleted rows by the count of both earlier lists.
			int index = m_rows.IndexOf(value);
			if (index != -1)
				return index;
			index = m_addedRows.IndexOf(value);
			if (index != -1)
				return index + m_rows.Count;
			if (m_deletedRows != null) {
				index = m_deletedRows.IndexOf(value);
				if (index != -1)
					return index + m_rows.Count + m_addedRows.Count;
			}
			return -1;
		}

		/// <summary>
		/// IList interface implementation. Stubby.
		/// </summary>
		public void Insert(int index, object value) {}
		/// <summary>
		/// IList interface implementation.
		/// </summary>
		public void Remove(object value) {
			int index = IndexOf(value);
			if (index >= 0)
				RemoveAt(index);
		}

		/// <summary>
		/// IList interface implementation.
		/// </summary>
		/// <param name="index">Index of the data row to remove.</param>
		public void RemoveAt(int index) {
			// Errors, including the disabled-operation exception, are passed to the data set's
			// error handler instead of being thrown.
			try {
				if (m_rowset == null)
					return;
				if (!m_rowset.CanDelete() || IsReadOnly)
					throw new DisabledOperationException(DataTable, OperationEnum.Delete);
				// Reads the row through the indexer, which may load the rows, and calls ReloadRow
				// on it.
				DataItem row = (DataItem) this[index];
				row.ReloadRow();
			}
			catch (Exception ex) {
				OnError(ex);
			}
		}

		/// <summary>
		/// ICollection implementation.
		/// </summary>
		public int Count {
			// A detached parent makes a child view empty without loading. Otherwise the rows are
			// loaded, and the count covers all three lists.
			get {
				if (isSingleRow)
					return 1;
				if (m_dataItem != null && m_dataItem.Detached)
					return 0;
				LoadRows();
				if (m_rows == null)
					return 0;
					return  m_rows.Count + m_addedRows.Count + (m_deletedRows != null ? m_deletedRows.Count : 0);
			}
		}

		/// <summary>
		/// ICollection interface implementation. Stubby.
		/// </summary>
		public bool IsSynchronized {get {return false;}}

		/// <summary>
		/// ICollection interface implementation. Returns the view instance.
		/// </summary>
		public object SyncRoot {get {return this;}}
		/// <summary>
		/// ICollection interface implementation.
		/// </summary>
		/// <param name="array">Array to which the collection copied.</param>
		/// <param name="index">Index from which the copy begins.</param>
		public void CopyTo(Array array, int index) {
			// Values are written from index onward, in enumeration order.
			IEnumerator enumerator = GetEnumerator();
			while (enumerator.MoveNext()) {
				array.SetValue(enumerator.Current, index++);
			}
		}

		/// <summary>
		/// IEnumerable interface implementation.
		/// </summary>
		/// <returns>Enumeration object.</returns>
		public IEnumerator GetEnumerator() {
			// Loads the rows before enumerating, so the enumerator starts from a loaded list.
			LoadRows();
			return new InternalViewEnumerator(this);
		}

		/// <summary>
		/// IBindingList implementation. Stubby.
		/// </summary>
		public void AddIndex(PropertyDescriptor property) {}

		/// <summary>
		/// IBindingList interface implementation. Adds a new data row.
		/// </summary>
		/// <returns>Data row added.</returns>
		public object AddNew() {
			// In design mode, a ListItemDescriptor is appended to the plain list.
			try {
				ListItemDescriptor row;
				if (m_dataSet.InDesignMode) {
					row = new ListItemDescriptor(this, m_rows);
					m_rows.Add(row);
					return row;
				}
				// Checks the call stack: when the caller is CurrencyManager.AddNew and its caller
				// is RelatedCurrencyManager.ParentManager_CurrentItemChanged, the view switches to
				// single-row mode. Any failure while inspecting the stack is ignored.
				isSingleRow = false;
				System.Diagnostics.StackFrame sf;
				System.Reflection.MethodBase mb;
				try {
					sf = new System.Diagnostics.StackFrame(1);
					mb = sf.GetMethod();
					if (mb != null && mb.Name == "AddNew"
						&& mb.DeclaringType.FullName == "System.Windows.Forms.CurrencyManager") {
						sf = new System.Diagnostics.StackFrame(2);
						mb = sf.GetMethod();
						if (mb != null
							&& mb.Name == "ParentManager_CurrentItemChanged"
							&& mb.DeclaringType.FullName == "System.Windows.Forms.RelatedCurrencyManager") {
							isSingleRow = true;
						}
					}
				} catch {
				}
				// In single-row mode, no row is created: a Reset is raised and a PlaceholderRow is
				// returned. The flag is cleared only when AddNew is called again.
				if (isSingleRow) {
					FireChangeNotification(ListChangedType.Reset,  -1);
					return this[0];
				}
				if (m_rowset == null || !AllowAddNew || IsReadOnly) {
					throw new DisabledOperationException(DataTable, OperationEnum.AddNew);
				}
				// On the shared path, the rowset creates the new row itself.
				if (!m_filteredRows) {
					return m_rowset.FetchCurrentRow();
				}
				// Otherwise the list is cleared, and a ViewCommit for the parent row produces the
				// new item. Any error is reported and null is returned.
				ResetRows();
				ViewCommit op = new ViewCommit(this, m_dataItem, m_rowset, ResizeMode.Option4);
				op.Run(false, CellState.State1);
				return op.Item();
			}
			catch (Exception ex) {
				OnError(ex);
				return null;
			}
		}

		/// <summary>
		/// Only rows that are newly added and attached are tracked. For example, with 4 loaded
		/// rows, the first added row gets proxy position 4.
		/// </summary>
		internal void AddNewRow(DataItem dataItem) {
			if (!dataItem.NewlyAdded || dataItem.Detached)
				return;
			m_addedRows.Add(dataItem);
			dataItem.AddProxyRow(this, m_rows.Count + m_addedRows.Count - 1);
			// A child view copies the parent keys into the new row unless the parent is detached,
			// then tells the rowset the row changed.
			if (m_viewRelation != null) {
				if (m_dataItem == null || !m_dataItem.Detached) {
					m_viewRelation.CopyKeys(m_dataItem, dataItem);
					m_rowset.OnRowChanged(dataItem.RowNo);
				}
			}
		}

		/// <summary>
		/// IBindingList interface implementation.
		/// </summary>
		/// <param name="property">Descriptor.</param>
		/// <param name="direction">Sorting type.</param>
		public void ApplySort(PropertyDescriptor property, ListSortDirection direction) {
			// Replaces the whole sort with one column. A column that cannot be resolved is removed
			// again, leaving the view unsorted.
			try {
				string oldSort = this.Sort;
				m_sort.Clear();
				m_sortPending = null;
				m_sortIsDefault = false;
				m_sort.AddColumn(property.Name, direction == ListSortDirection.Descending);
				if (m_sort.GetSortColumn(0).ColumnIndex() == -1)
					m_sort.RemoveAt(0);
				// The string forms are compared, so applying an equal sort neither reactivates the
				// view nor notifies child views.
				if (oldSort != this.Sort) {
					if (m_activated) {
						Reactivate();
					}
					PassThrough();
				}
			}
			catch (Exception ex) {
				OnError(ex);
			}
		}

		/// <summary>
		/// IBindingList interface implementation.
		/// </summary>
		/// <param name="property">Descriptor.</param>
		/// <param name="key">Data row to find.</param>
		/// <returns>Its index.</returns>
		public int Find(PropertyDescriptor property, object key) {
			try {
				// Scans linearly, comparing with Equals, unless the property is the first sort
				// column; then it uses the binary search.
				if (m_sort.Count == 0 || property.Name  != m_sort.GetSortColumn(0).ColumnName()) {
					LoadRows();
					for (int i = Count, n = 0; n < i; n++) {
						DataItem dataItem = (DataItem) this[n];
						object value = property.GetValue(dataItem);
						if (value.Equals(key))
							return n;
					}
					return -1;
				} else {
					return FindSortedIndex(key);
				}
			}
			catch (Exception ex) {
				OnError(ex);
				return -1;
			}
		}


		/// <summary>
		/// Needs a rowset and a resolvable first sort column, or it throws NotSupportedException.
		/// The key is converted to the column type using the rowset's culture before searching.
		/// </summary>
		internal int FindSortedIndex(object key) {
			if (m_rowset == null || m_sort.Count == 0)
				throw new NotSupportedException();
			int columnIndex = m_sort.GetSortColumn(0).ColumnIndex();
			if (columnIndex < 0)
				throw new NotSupportedException();
			LoadRows();
			RowsetField column = m_rowset.GetFieldList().GetField(columnIndex);
			if (!key.GetType().Equals(column.FieldType())) {
				key = Convert.ChangeType(key, column.FieldType(), m_rowset.GetCulture());
			}
			// Only m_rows is searched. Since BinarySearch may return any equal entry, the loop
			// walks back to the first one; for example, keys 1,2,2,2,5 with a hit at 2 return 1.
			int retVal = ((ArrayList) m_rows).BinarySearch(key, m_compareRows);
			if (retVal >= 0) {
				if (m_compareRows.Compare(this[retVal], key) != 0)
					return ~Count;
				if (retVal == 0)
					return retVal;
				retVal--;
				for ( ; retVal >= 0 && m_compareRows.Compare(this[retVal], key) == 0; retVal--);
				return retVal + 1;
			} else {
				// When the key is not in m_rows, added rows are checked linearly. Otherwise the
				// negative BinarySearch result is returned.
				for (int i1 = 0; i1 < m_addedRows.Count; i1++) {
					if (m_compareRows.Compare(m_addedRows[i1], key) == 0)
						return m_rows.Count + i1;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Same search on all sort columns; the key array needs one entry per sort column.
		/// Converted values are written back into the caller's key array.
		/// </summary>
		internal int FindSortedIndexMulti(object[] key) {
			if (m_rowset == null || m_sort.Count != key.Length)
				throw new NotSupportedException();
			for (int i = 0; i < m_sort.Count; i++) {
				if (m_sort.GetSortColumn(i).ColumnIndex() < 0)
					throw new NotSupportedException();
			}
			if (key == null || m_sort.Count != key.Length)
				throw new ArgumentException();
			LoadRows();
			int[] columnIndices = new int[m_sort.Count];
			for (int i = 0; i < m_sort.Count; i++) {
				columnIndices[i] = m_sort.GetSortColumn(i).ColumnIndex();
				RowsetField column = m_rowset.GetFieldList().GetField(columnIndices[i]);
				if (!key[i].GetType().Equals(column.FieldType())) {
					key[i] = Convert.ChangeType(key[i], column.FieldType(), m_rowset.GetCulture());
				}
			}
			int retVal = ((ArrayList) m_rows).BinarySearch(key, m_compareRows);
			if (retVal >= 0) {
				if (m_compareRows.Compare(this[retVal], key) != 0)
					return ~Count;
				if (retVal == 0)
					return 0;
				retVal--;
				for ( ; retVal >= 0 && m_compareRows.Compare(this[retVal], key) == 0; retVal--);
				return retVal + 1;
			} else {
				for (int i1 = 0; i1 < m_addedRows.Count; i1++) {
					if (m_compareRows.Compare(m_addedRows[i1], key) == 0)
						return m_rows.Count + i1;
				}
			}
			return retVal;
		}

		/// <summary>
		/// IBindingList implementation. Stubby.
		/// </summary>
		public void RemoveIndex(PropertyDescriptor property) {}

		/// <summary>
		/// IBindingList implementation.
		/// </summary>
		public void RemoveSort() {
			// Reactivates only when a sort existed and the view is active.
			try {
				bool confirm = m_sort.Count != 0;
				m_sort.Clear();
				if (m_activated) {
					if (confirm) {
						Reactivate();
					}
				}
			}
			catch (Exception ex) {
				OnError(ex);
			}
		}

		/// <summary>
		/// IBindingList interface implementation.
		/// </summary>
		public bool AllowEdit {
			get {return !IsReadOnly;}
		}

		/// <summary>
		/// IBindingList interface implementation. Return true, if the data view allows to add new items.
		/// </summary>
		public bool AllowNew {
			// The checks run in order: the local flag and read-only state, a detached parent, then
			// the rowset, the table view or the table.
			get {
				if (!m_addNewAllowed || IsReadOnly)
					return false;
				if (m_dataItem != null && m_dataItem.Detached) {
					return false;
				}
				if (m_rowset != null)
					return m_rowset.CanAddNew();
				if (m_tableView != null)
					return m_tableView.EffectiveAllowAddNew;
				return m_table != null && m_table.EffectiveAllowAddNew;
			}
		}

		/// <summary>
		/// IBindingList interface implementation. Return true, if the data view allows to delete items.
		/// </summary>
		public bool AllowRemove {
			// Same order as AllowNew, without the detached parent check.
			get {
				if (!m_deleteAllowed || IsReadOnly)
					return false;
				if (m_rowset != null)
					return m_rowset.CanDelete();
				if (m_tableView != null)
					return m_tableView.EffectiveAllowDelete;
				return m_table != null && m_table.EffectiveAllowDelete;
			}
		}

		/// <summary>
		/// IBindingList implementation. True, if the data view sorted.
		/// </summary>
		public bool IsSorted {
			get {return m_sort.Count != 0;}
		}

		/// <summary>
		/// IBindingList interface implementation. Sorting direction of the View.
		/// </summary>
		public ListSortDirection SortDirection {
			// Reflects only the first sort column.
			get {
				if (m_sort.Count == 0)
					return ListSortDirection.Ascending;
				SortColumn sort = m_sort.GetSortColumn(0);
				if (!sort.Descending())
					return ListSortDirection.Ascending;
				return ListSortDirection.Descending;
			}
		}

		/// <summary>
		/// IBindingList interface implementation. Sorting descriptor.
		/// </summary>
		public PropertyDescriptor SortProperty {
			get {
				if (m_sort.Count == 0)
					return null;
				SortColumn sort = m_sort.GetSortColumn(0);
				// Searches only the leading field descriptors for the first sort column's name.
				for (int i = 0; i < m_indexInTypedList; i++) {
					ViewFieldDescriptor columnDescriptor = (ViewFieldDescriptor) m_typedListProperties[i];
					if (columnDescriptor.Name == sort.ColumnName())
						return columnDescriptor;
				}
				return null;
			}
		}

		/// <summary>
		/// IBindingList interface implementation. Always true.
		/// </summary>
		public bool SupportsChangeNotification {get {return true;}}

		/// <summary>
		/// IBindingList interface implementation. Always true.
		/// </summary>
		public bool SupportsSearching {get {return true;}}
		/// <summary>
		/// IBindingList interface implementation. Always true.
		/// </summary>
		public bool SupportsSorting {get {return true;}}

		/// <summary>
		/// IBindingList interface implementation.
		/// </summary>
		public event ListChangedEventHandler ListChanged {
			add {m_listChangedEventHandler += value;}
			remove {m_listChangedEventHandler -= value;}
		}
		#endregion

		#region ** static helping functions
		/// <summary>
		/// An inactive view is left alone. Otherwise the full rebuild is followed by a Reset for
		/// subscribers.
		/// </summary>
		private void Reactivate() {
			if (!m_activated)
				return;
			ResetRows();
			m_loaded = false;
			Deactivate();
			Activate();
			FireChangeNotification(ListChangedType.Reset, -1);
		}

		private void PurgeAddedRows(DataItem dataItem) {
			if (m_addedRows.Count == 0)
				return;
			if (dataItem == null) {
				// Scans backward, so that RemoveAt does not shift entries that have not been
				// visited yet.
				for (int i = m_addedRows.Count - 1; i >= 0; i--) {
					DataItem addedDataItem = (DataItem) m_addedRows[i];
					if (!addedDataItem.NewlyAdded || addedDataItem.Detached) {
						m_addedRows.RemoveAt(i);
					}
				}
			} else {
				if (!dataItem.NewlyAdded || dataItem.Detached) {
					int index = m_addedRows.IndexOf(dataItem);
					if (index != -1)
						m_addedRows.RemoveAt(index);
				}
			}
		}

		/// <summary>
		/// Skips rows already added through this view, as well as detached and deleted rows. A
		/// non-current row state filter then accepts Added rows, Modified rows for either modified
		/// flag, and Unchanged rows, each by its flag.
		/// </summary>
		private void AddRow(ArrayList rows, DataItem dataItem) {
			if (m_addedRows != null && m_addedRows.IndexOf(dataItem) != -1)
				return;
			DataRowStateEnum rowState = dataItem.RowState;
			if (dataItem.Detached || rowState == DataRowStateEnum.Deleted)
				return;
			if (m_rowStateFilter != DataViewRowStateEnum.CurrentRows) {
				bool accept = false;
				if (!accept && (m_rowStateFilter & DataViewRowStateEnum.Added) != 0)
					accept = rowState == DataRowStateEnum.Added;
				if (!accept) {
					if ((m_rowStateFilter & DataViewRowStateEnum.ModifiedCurrent) != 0 || (m_rowStateFilter & DataViewRowStateEnum.ModifiedOriginal) != 0)
						accept = rowState == DataRowStateEnum.Modified;
				}
				if (!accept && (m_rowStateFilter & DataViewRowStateEnum.Unchanged) != 0)
					accept = rowState == DataRowStateEnum.Unchanged;
				if (!accept)
					return;
			}
			// The user row object is collected, because the GetRows handler and the checks in
			// LoadRows work with C1DataRow instances.
			rows.Add(dataItem.UserRowObj);
		}

		/// <summary>
		/// Both the default filter and the own filter must pass, each evaluated by row number.
		/// </summary>
		private void RegisterRow(DataItem row) {
			if (m_defaultFilterExpression != null && !m_defaultFilterExpression.EvaluateBool(row.RowNo))
				return;
			if (m_filterExpression != null && !m_filterExpression.EvaluateBool(row.RowNo))
				return;
			m_rows.Add(row);
		}

		private void OnError(Exception ex) {
			m_dataSet.HandleError(DataSetEventStatusEnum.ErrorsOccured, ex);
		}

		/// <summary>
		/// Maps the rowset's sort mode and case sensitivity to compare options. For example,
		/// Ordinal mode without case sensitivity gives OrdinalIgnoreCase, and AdoNet without it
		/// also ignores kana type and width.
		/// </summary>
		private void LoadUserData() {
			System.Globalization.CultureInfo culture = null;
			System.Globalization.CompareOptions options = System.Globalization.CompareOptions.None;

			if (m_rowset != null) {
				culture = m_rowset.GetCulture();
				switch (m_rowset.GetSortMode()) {
					case SortComparisonMode.C1Data:
						if (m_rowset.IsCaseSensitive())
							options = System.Globalization.CompareOptions.Ordinal;
						else
							options = System.Globalization.CompareOptions.IgnoreCase;
						break;
					case SortComparisonMode.AdoNet:
						if (m_rowset.IsCaseSensitive())
							options = System.Globalization.CompareOptions.None;
						else
							options = System.Globalization.CompareOptions.IgnoreCase | System.Globalization.CompareOptions.IgnoreKanaType | System.Globalization.CompareOptions.IgnoreWidth;
						break;
					case SortComparisonMode.Ordinal:
						if (m_rowset.IsCaseSensitive())
							options = System.Globalization.CompareOptions.Ordinal;
						else
							options = System.Globalization.CompareOptions.OrdinalIgnoreCase;
						break;
				}
			}
			m_compareRows = new SortComparer(m_sort, culture, options);
		}

		private void PassThrough() {
			// Asks the directly attached view to refresh its activated child views.
			if (m_direttDataView != null)
				m_direttDataView.RefreshActivatedChildViews();
		}

		#endregion

		#region ** internal properties
		internal TableView TableView {get {return m_tableView;}}
		internal Table Table {get {return m_table;}}
		/// <summary>
		/// Null when there is no rowset.
		/// </summary>
		internal C1DataTable DataTable {get {if (m_rowset != null) return m_rowset.GetClientTable(); else return null;}}
		internal RowsetBase Rowset { get { return m_rowset; } }
		internal C1DataView DataView { get { return m_direttDataView; } set {m_direttDataView = value;} }
		internal C1DataView DefaultDataView { get { return m_defaultDataView; } }
		internal bool Activated {get {return m_activated;}}
		internal bool IsOriginalRows {get {return m_originalRows;}}

		internal string RowFilter {
			get {return m_rowFilter;}
			// Clears any pending filter. It reactivates only when the text changed and the view is
			// active; otherwise the value waits for the next Activate.
			set {
				bool confirm = m_rowFilter != value;
				m_rowFilter = value;
				m_rowFilterPending = null;
				if (m_activated) {
					if (confirm) {
						Reactivate();
					}
				}
			}
		}

		internal DataViewRowStateEnum RowStateFilter {
			get {return m_rowStateFilter;}
			set {
				if (m_rowStateFilter != value) {
					m_rowStateFilter = value;
					if (m_activated) {
						Reactivate();
					}
				}
			}
		}

		internal string Sort {
			get {return m_sort.ToString();}
			// Setting a sort whose parsed string form equals the current one changes nothing
			// further. A change reactivates an active view and is passed on to child views.
			set {
				string oldValue = Sort;
				m_sort.ParseSort(value);
				m_sortPending = null;
				m_sortIsDefault = false;
				if (Sort != oldValue) {
					if (m_activated) {
						Reactivate();
					}
					PassThrough();
				}
			}
		}

		internal bool SortIsDefault {get {return m_sortIsDefault;}}

		internal bool ReadOnly {
			get {return this.IsReadOnly;}
			// The getter combines every read-only source, while the setter changes only the forced
			// flag.
			set {
				m_readOnlyForced = value;
			}
		}

		internal bool AllowAddNew {
			get {return this.AllowNew;}
			// Sets only the local flag, which AllowNew combines with the other checks.
			set {
				m_addNewAllowed = value;
			}
		}

		internal bool AllowDelete {
			get {return this.AllowRemove;}
			set {m_deleteAllowed = value;}
		}

		internal C1DataView OwnerDataView {
			// The directly attached view takes precedence over the default view.
			get {
				if (m_direttDataView != null) {
					return m_direttDataView;
				}
				return m_defaultDataView;
			}
		}
		#endregion
	}
}
