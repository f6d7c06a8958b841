using System.ComponentModel;
using System;
using C1.Data.SchemaObjects;
using System.Runtime.InteropServices;
using C1.Util.Localization;
using System.Threading;
using System.Collections;
using System.Drawing;

namespace C1.Data
{
	/// <summary>
	/// Represents a custom view into an <see cref="C1DataSet"/>. Use this component to create custom grid bindings.
	/// </summary>
	[ToolboxBitmap(typeof(C1DataView), "C1DataView.png")]
	public class C1DataView : BaseDataSourceComponent, ISupportInitialize, ITypedList, IBindingList, IC1GetDataSource
	{
		#region ** fields
		bool _isDefault = false;
		string _tableViewName = "";
		string _tableName = "";
		string _rowFilter = "";
		DataViewRowStateEnum _rowStateFilter = DataViewRowStateEnum.CurrentRows;
		string _sort = "";
		InternalView _intView = null;
		ArrayList _regViews = null;
		bool _inBeginInit = false;

		bool _readOnly = false;
		bool _allowAddNew = true;
		bool _allowDelete = true;

		bool _autoRefresh = true;
		bool _refreshRaised = false;
		bool _dsFilled = false;
		private ListChangedEventHandler _listChangedEvent;
		private GetListEventHandler _getRowsEvent;
		#endregion

		#region ** constructor
		/// <summary>
		/// Create new <see cref="C1DataView"/> instance.
		/// </summary>
		public C1DataView()
		{
		}

		private C1DataView(C1DataSet dataSet)
		{
			InternalDataSet = dataSet;
		}
		#endregion

		#region ** ISupportInitialize
		void ISupportInitialize.BeginInit()
		{
			BeginInitImpl();
		}

		void ISupportInitialize.EndInit()
		{
			EndInitImpl();
		}

		/// <summary>
		/// Called by ISupportInitialize.BeginInit() implementation. Derived components can override this method to take necessary actions.
		/// </summary>
		protected void BeginInitImpl()
		{
			// The internal view is dropped at the start of designer initialisation so that the
			// property values loaded during init are applied to a fresh view built on the next
			// access.
			if (_intView != null)
				_intView.Detach();
			_intView = null;
			_inBeginInit = true;
		}

		/// <summary>
		/// Called by ISupportInitialize.EndInit() implementation. Derived components can override this method to take necessary actions.
		/// </summary>
		protected void EndInitImpl()
		{
			_inBeginInit = false;
		}
        #endregion

        #region ** IDataViewSupport Members

        /// <summary>
        /// Returns an <see cref="IC1DataSource"/> object. This component always returns null.
        /// Use the DataSet property to get the data set object to which this data view belongs.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IC1DataSource GetDataSource(){return null;}

		/// <summary>
		/// Returns an <see cref="IC1DataView"/> interface that is supported by this component, or null if the view is not created yet.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public IC1DataView GetDataView()
		{
			if(_intView == null)
				return null;
			return _intView;
		}
		#endregion

		#region ** ITypedList Members
		PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			// Binding code asks for the schema before it asks for rows, so the view is built
			// lazily here; if it still cannot be built, an empty descriptor set is returned so
			// binding does not fail.
			if(_intView == null)
				RefreshView(false, false);
			if(_intView == null)
				return new PropertyDescriptorCollection(new PropertyDescriptor[0]);
			return _intView.GetItemProperties(listAccessors);
		}

		string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
		{
			if(_intView == null)
				RefreshView(false, false);
			if(_intView == null) return "";
			return _intView.GetListName(listAccessors);
		}
		#endregion

		#region ** IBindingList Members
		void IBindingList.AddIndex(PropertyDescriptor property)
		{
			_intView.AddIndex(property);
		}

		object IBindingList.AddNew()
		{
			return _intView.AddNew();
		}

		void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			_intView.ApplySort(property, direction);
		}

		int IBindingList.Find (PropertyDescriptor property, object key)
		{
			return _intView.Find(property, key);
		}

		void IBindingList.RemoveIndex(PropertyDescriptor property)
		{
			_intView.RemoveIndex(property);
		}

		void IBindingList.RemoveSort()
		{
			_intView.RemoveSort();
		}
		bool IBindingList.AllowEdit
		{
			get
			{
				return _intView !=null && _intView.AllowEdit;
			}
		}
		bool IBindingList.AllowNew 
		{
			get
			{
				return _intView !=null && _intView.AllowNew;
			}
		}
		bool IBindingList.AllowRemove
		{
			get
			{
				return _intView !=null && _intView.AllowRemove;
			}
		}
		bool IBindingList.IsSorted
		{
			get
			{
				return _intView !=null && _intView.IsSorted;
			}
		}
		ListSortDirection IBindingList.SortDirection 
		{
			get
			{
				if(_intView !=null)
					return _intView.SortDirection;
				return ListSortDirection.Ascending;
			}
		}
		PropertyDescriptor IBindingList.SortProperty 
		{
			get
			{
				if(_intView !=null)
					return _intView.SortProperty;
				return null;
			}
		}

		bool IBindingList.SupportsChangeNotification 
		{
			get{return true;}
	
		}
		bool IBindingList.SupportsSearching 
		{
			get
			{
				return _intView !=null && _intView.SupportsSearching;
			}
		}
		bool IBindingList.SupportsSorting 
		{
			get
			{
				return _intView !=null && _intView.SupportsSorting;
			}
	
		}
		event ListChangedEventHandler IBindingList.ListChanged
		{
			add
			{
				_listChangedEvent += value;
			}
			remove
			{
				_listChangedEvent -= value;
			}
		}


		#endregion

		#region ** IList Members
		bool IList.IsFixedSize 
		{
			get
			{
				return _intView == null || _intView.IsFixedSize;
			}
		}

		bool IList.IsReadOnly 
		{
			get
			{
				return _intView == null || _intView.IsReadOnly;
			}
		}

		object IList.this[int index] 
		{
			get
			{
				// Built on demand like Count; if the data set has no schema, _intView stays null
				// and the indexer throws NullReferenceException.
				if(_intView == null)
					RefreshView(false, false);
				return _intView[index];
			}
			set
			{
				_intView[index] = value;
			}
		}

		int IList.Add(object value)
		{
			return _intView.Add(value);
		}

		void IList.Clear()
		{
			_intView.Clear();
		}

		bool IList.Contains(object value)
		{
			return _intView.Contains(value);
		}

		int IList.IndexOf(object value)
		{
			return _intView.IndexOf(value);
		}

		void IList.Insert(int index, object value)
		{
			_intView.Insert(index, value);
		}

		void IList.Remove(object value)
		{
			_intView.Remove(value);
		}

		void IList.RemoveAt(int index)
		{
			_intView.RemoveAt(index);
		}
		#endregion

		#region ** ICollection Members

		int ICollection.Count 
		{
			get
			{
				if(_intView == null)
					RefreshView(false, false);
				
				if(_intView !=null)
					return _intView.Count;
				
				return 0;
			}
		}

		bool ICollection.IsSynchronized 
		{
			get
			{
				return _intView != null && _intView.IsSynchronized;
			}
		}

		object ICollection.SyncRoot 
		{
			get
			{
				if(_intView != null)
					return _intView.SyncRoot;
				return null;
			}
		}

		void ICollection.CopyTo(Array array, int index)
		{
			_intView.CopyTo(array, index);
		}
		#endregion

		#region ** CopyTo, IndexOf
		/// <summary>
		/// Copies the elements of the C1DataView collection to a one-dimensional array of DataItem objects, starting at the specified index into the array.
		/// </summary>
		/// <param name="array">The one-dimensional array of DataItem objects that is the destination of the elements copied from C1DataView collection.</param>
		/// <param name="index">The zero-based relative index in array at which copying begins.</param>
		public void CopyTo(DataItem[] array, int index)
		{
			_intView.CopyTo(array, index);
		}

		/// <summary>
		/// Searches for the specified row object and returns the zero-based index of the first occurrence within the entire C1DataView collection.
		/// </summary>
		/// <param name="row">The row object to locate.</param>
		/// <returns>The zero-based index of the first occurrence of the specified row within the C1DataView collection, if found; otherwise, -1.</returns>
		public int IndexOf(DataItem row)
		{
			return _intView.IndexOf(row);
		}

		/// <summary>
		/// Determines whether a specified row is in the C1DataView collection.
		/// </summary>
		/// <param name="row">The row object to locate in the C1DataView collection.</param>
		/// <returns>true if the value parameter is found in the C1DataView collection; otherwise, false.</returns>
		public bool Contains(DataItem row)
		{
			return IndexOf(row) >= 0;
		}

		#endregion

		#region ** IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			if (_intView == null)
				RefreshView(false, false);
			return _intView.GetEnumerator();
		}

		#endregion

		#region ** IDisposable members
		/// <summary>
		/// Releases the unmanaged resources used by the C1DataView and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">
		/// true to release both managed and unmanaged resources; false to release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && _intView!=null)
				_intView.Detach();

			if (InternalDataSet != null)
				InternalDataSet.UnregisterView(this);

			base.Dispose(disposing);
		}
		#endregion



		/// <summary>
		/// Returns a <see cref="C1DataView"/> object filled with child rows from the specified <see cref="C1DataSet"/>.
		/// </summary>
		/// <param name="dataSet">
		/// A <see cref="C1DataSet"/> object that is made up of <see cref="C1DataTable"/> objects, and relationships that relate the child and parent data. This dataset must be the same as the one to which an instance of this component belongs.
		/// </param>
		/// <param name="relationName">
		/// The name of the data relationship, used to locate the appropriate DataRelationship object. The relationship must be defined between the parent table view or table and the child table view or table.
		/// </param>
		/// <param name="parentRow">
		/// The <see cref="C1DataRow"/> object from which to retrieve child rows.
		/// </param>
		[LocalizedDescription("C1DataView.CreateChildView", "Creates and returns a C1DataView object containing child rows of a parent row.")]
		static public C1DataView CreateChildView(C1DataSet dataSet, string relationName, C1DataRow parentRow)
		{
			// first find the TableRelationship object
			Diagram diagram = dataSet.DiagramSession.OwnerDiagram;
			if (diagram == null)
				throw new InvalidOperationException(Messages.ClosedObjectOperationError);
			int relationIndex = diagram.ViewRelations.IndexOf(relationName);

			// IndexOf is checked first so that an unknown relation name gives this exception
			// instead of whatever the indexer does with a missing name.
			if ( relationIndex == -1 )
				throw new InvalidOperationException(Messages.ClosedObjectOperationError);
			ViewRelation rel = diagram.ViewRelations[relationName];
			if (rel.Child == null)
				throw new InvalidOperationException(Messages.InvalidRelationEndError + rel.Name);

			// The parent row must come from the relation's parent entity, or the child rows would
			// be selected by a key from the wrong table.
			if (parentRow.DataTable.InternalRowset.GetViewSchemaEntity() != rel.Parent)
				throw new ArgumentException(Messages.InvalidParentRowMessage); //parent row view schema must be same as relation.Parent

			// The child view is bound to the parent row and the relation; a view resolved by name
			// in RefreshView could not carry either, so it is built here first.
			InternalView childView = new InternalView(dataSet, rel.Child, null,  true, parentRow.InternalRowObj, rel);
			C1DataView dataView = new C1DataView(dataSet);
			childView.DataView = dataView;
			// Marking the view filled and turning off auto refresh keeps later Refresh calls and
			// property setters from discarding this child view and rebuilding it from
			// TableViewName or TableName, which are empty here.
			dataView._dsFilled = true;
			dataView._intView = childView;
			dataView._autoRefresh = false;
			dataView.RefreshView(false, true);
			return dataView;
		}

		/// <summary>
		/// Creates an instance of <see cref="InternalView"/> using <see cref="C1DataView.TableViewName"/> and <see cref="C1DataView.TableName"/> properties and makes data binding.
		/// </summary>
		protected internal virtual void RefreshView(bool recreate, bool fromMethodCall)
		{
			if (InternalDataSet == null)
				return;
			if(recreate)
			{
				if(_intView!=null)
					_intView.Detach();
				_intView = null;
			}

			#region ** SchemaOmitted?
			// At run time the data set structure is refreshed and filled on demand first; without
			// a schema there is nothing to bind, and the view stays null. Callers that then index
			// _intView must allow for that.
			if(!InternalDataSet.InDesignMode)
			{
				InternalDataSet.RefreshStructure();

				InternalDataSet.AutoFillIfNeeded(fromMethodCall);

				if(!InternalDataSet.FilledWithSchema)
					return;
			}
			#endregion

			if(_intView == null)
			{
				InternalDataSet.EnsureSchemaLoaded();
				// TableViewName wins over TableName; only one of them is normally set, because
				// each setter clears the other.
				if(_tableViewName.Length!=0 && InternalDataSet.Diagram!=null && InternalDataSet.Diagram.TableViews.IndexOf(_tableViewName)!=-1)
				{
					TableView tv = InternalDataSet.Diagram.TableViews[_tableViewName];
					_intView = new InternalView(InternalDataSet, tv, null, false, null, null);
					_intView.DataView = this;
				}
				else if(_tableName.Length !=0 && InternalDataSet.Schema!=null && InternalDataSet.Schema.Tables.IndexOf(_tableName)!=-1)
				{
					Table tr = InternalDataSet.Schema.Tables[_tableName];
					_intView = new InternalView(InternalDataSet, null, tr, false, null, null);
					_intView.DataView = this;
				}
			}

			if (_intView != null && !InDesignMode)
			{
				#region ** Check structures
				if (_intView != null && _intView.TableView != null)
				{
					// Virtual access modes cannot be exposed through this list view, so they are
					// rejected before any settings are pushed.
					if (_intView.TableView.DataAccessMode == DataAccessModeEnum.Virtual || _intView.TableView.DataAccessMode == DataAccessModeEnum.VirtualUnlimited)
						throw new InvalidDataOperationException(Messages.VirtualViewsNotAllowedError, _intView.DataTable);
				}
				#endregion

				// The view is deactivated, reconfigured and then activated again, so the filter,
				// row state, sort and permissions are applied together in a single pass rather
				// than one at a time.
				if(_intView.Activated)
					_intView.Deactivate();

				_intView.RowFilter = _rowFilter;
				_intView.RowStateFilter = _rowStateFilter;
				_intView.Sort = _sort;

				_intView.AllowAddNew = _allowAddNew;
				_intView.AllowDelete = _allowDelete;
				_intView.ReadOnly = _readOnly;

				_intView.Activate();
			}
		}

		/// <summary>
		/// Clears existing settings (such as RowFilter, Sort, etc. for the existing rows) and reexecutes the query for this data view.
		/// </summary>
		[LocalizedDescription("C1DataView.Refresh", "Refreshes view data.")]
		public void Refresh()
		{
			Refresh(false);
		}

		/// <summary>
		/// Clears existing settings (such as RowFilter, Sort, etc. for the existing rows) and reexecutes the query for this data view.
		/// </summary>
		/// <param name="thisViewOnly">
		/// If <b>true</b> only current data view is refreshed; otherwise related data views are refreshed too.
		/// </param>
		[LocalizedDescription("C1DataView.Refresh", "Refreshes view data.")]
		public void Refresh(bool thisViewOnly)
		{
			// Set while refreshing so RefreshActivatedViews skips its pass; the registered views
			// are reset below, and a second reset from the same refresh is avoided. The finally
			// clears the flag even when RefreshView throws.
			_refreshRaised = true;
			try
			{
				// _intView can be null if ds is filled with data but did not have to reload structures
				RefreshView(!_dsFilled, true);
			}
			finally
			{
				_refreshRaised = false;
			}

			// Registered views are deactivated before the rowset refresh and re-notified after it,
			// so no bound control reads rows while the rowset is being reloaded.
			if (_regViews != null)
			{
				// Iterate over a copy because deactivating a registered view can lead back into
				// AddChildView or RemoveChildView and change _regViews during the loop.
				ArrayList regViews = new ArrayList(_regViews);
				foreach (InternalView iview in regViews)
					iview.Deactivate();
			}

			if(_intView !=null)
			{
				if(thisViewOnly)
					_intView.Refresh(false);
				else if (_intView.Rowset != null)
					_intView.Rowset.RefreshNonstorable();
			}
			if (_regViews != null)
			{
				// Another copy, because entries are removed from _regViews inside this loop.
				ArrayList regViews = new ArrayList(_regViews);
				foreach (InternalView iview in regViews)
				{
					// A child view whose parent row has been detached can no longer show rows, so
					// it is dropped from the list instead of being sent a Reset.
					if (iview.ParentRow != null && iview.ParentRow.Detached) //child dataview for now invalid
					{
						int i = _regViews.IndexOf(iview);
						if (i != -1)
							_regViews.RemoveAt(i);
					}
					else
						iview.FireChangeNotification(ListChangedType.Reset, -1);
				}
			}
		}

		/// <summary>
		/// Adds a new row to the data view.
		/// </summary>
		[LocalizedDescription("C1DataView.AddNew", "Adds a new row to the data view.")]
		public C1DataRow AddNew() 
		{
			if (!AllowAddNew)
				throw new DisabledOperationException(DataTable, OperationEnum.AddNew);
			if(this._intView == null)
				throw new InvalidOperationException(Messages.ClosedObjectOperationError);

			DataItem item = (DataItem)this._intView.AddNew();
			return item.UserRowObj;
		}

		/// <summary>
		/// Deletes a row from the source table view or table.
		/// </summary>
		[LocalizedDescription("C1DataView.Delete", "Deletes a row from the source table view or table.")]
		public void Delete(int index)
		{
			if (!AllowDelete)
				throw new DisabledOperationException(DataTable, OperationEnum.Delete);
			if(this._intView == null)
				throw new InvalidOperationException(Messages.ClosedObjectOperationError);
			
			this._intView.RemoveAt(index);
		}

		/// <summary>
		/// Looks for a data row by the specified sort key value.
		/// </summary>
		/// <param name="key">A key value to search for.</param>
		/// <returns>The index of the row if found; otherwise, -1.</returns>
		[LocalizedDescription("C1DataView.Find", "Finds a row in the data view by the specified sort key value.")]
		public int Find(object key)
		{
			if (_intView == null)
				throw new InvalidOperationException(Messages.ClosedObjectOperationError);
			return _intView.FindSortedIndex(key);
		}

		/// <summary>
		/// Looks for a data row by the specified sort key values.
		/// </summary>
		/// <param name="key">An array of key values to search for.</param>
		/// <returns>The index of the row if found; otherwise, -1</returns>
		[LocalizedDescription("C1DataView.Find", "Finds a row in the data view by the specified sort key value.")]
		public int Find(object[] key)
		{
			if (_intView == null)
				throw new InvalidOperationException(Messages.ClosedObjectOperationError);
			return _intView.FindSortedIndexByKeys(key);
		}
		#region ** internal functions

		internal void AddChildView(InternalView iview)
		{
			if(_regViews == null) _regViews = new ArrayList();
			if (!_regViews.Contains(iview))
				_regViews.Add(iview);
		}
		internal void RemoveChildView(InternalView iview)
		{
			if(_regViews == null)
				return;

			int index = _regViews.IndexOf(iview);
			if (index != -1)
				_regViews.RemoveAt(index);
		}
		#endregion


		#region ** static
		static internal void CheckNameUnique(C1DataSet ds, string tableName)
		{
			// force name checking
			if(ds == null || tableName == null) return;

			if(ds.FindDefaultViewByName(tableName) != null)
				throw new ArgumentException(Messages.DuplicateDefaultViewError);
		}
		static internal void CheckTableViewUnique(C1DataSet ds, TableView tv)
		{
			// force name checking
			if(ds == null || tv == null) return;

			CheckNameUnique(ds, tv.Name);
		}
		#endregion

		protected override CurrentRowChangedEventArgs GetCurrentRowChangedEventArgs(bool forPosChanged, ListChangedType changeType, int changeRowNo, string dataMember)
		{
			string schemaEntName = "";
			string schemaViewName = "";

			TableView tv = TableView;
			Table t = Table;

			if(tv!=null)
			{
				schemaViewName = tv.Name;
				schemaEntName = tv.TableName;
			}
			else if(t != null)
			{
				schemaEntName = t.Name;
			}

			return GetCurrentRowChangedEventArgs(forPosChanged, changeType, changeRowNo, CurrencyManager, schemaEntName, schemaViewName, dataMember);
		}

		internal void FireChangeNotification(ListChangedType changetype, int index)
		{
			if(_intView==null || _intView.Rowset == null)
				return;

			if (_listChangedEvent != null)
			{
				// An ItemChanged with no item index cannot name a row, so it is widened to a full
				// Reset.
				if (changetype == ListChangedType.ItemChanged && index == -1)
					changetype = ListChangedType.Reset;
				ListChangedEventArgs args = new ListChangedEventArgs(changetype, index);
				bool eventRaised;
				// Cleared before the event so that, afterwards, the code can tell whether a
				// handler already raised the position change; the current-row notice is sent only
				// when none did.
				PositionChangedRaised = false;
				try
				{
					// The rowset decides whether the event may be raised now; LeaveRowEventsState
					// runs in finally in either case so that the state is always balanced.
					eventRaised = _intView.Rowset.MaybeEnterRowEventsState(args);
					if (eventRaised)
						_listChangedEvent(this, args);
				}
				finally
				{
					_intView.Rowset.LeaveRowEventsState();
				}
				if (eventRaised && !PositionChangedRaised)
				{
					CurrentRowChangedEventArgs ea = GetCurrentRowChangedEventArgs(false, changetype, index, "");
					if (ea != null)
						OnCurrentRowChanged(ea);
				}
			}
		}
			
		void ResetInternalViews()
		{
			// _isDefault is cleared temporarily while the views are reset, then restored in
			// finally even if a reset throws, so the caller's setting is kept.
			bool saveIsDefault = _isDefault;
			try
			{
				// With the flag cleared, reactivated views stop taking this component's filter and
				// sort; each view is also unregistered from this component.
				_isDefault = false;
				if (_intView != null && _intView.Rowset != null && _intView.Rowset.GetSegments() != null)
					_intView.Rowset.GetSegments().StopBackgroundWork();
				if (_regViews != null)
				{
					object[] items = _regViews.ToArray();
					foreach (InternalView iview in items)
					{
						if (iview != null)
						{
							iview.Deactivate();
							iview.Activate();
							RemoveChildView(iview);
							iview.FireChangeNotification(ListChangedType.Reset, -1);
						}
					}
				}
			}
			finally
			{
				_isDefault = saveIsDefault;
			}
		}
		void ResetInternalStructures()
		{
			bool saveIsDefault = _isDefault;
			try
			{
				// Raised while the rowset's views are rebuilt so that they pick up this
				// component's settings as the default.
				_isDefault = true;
				if (_intView != null && _intView.Rowset != null)
				{

					if (_intView.Rowset.GetSegments() != null)
						_intView.Rowset.GetSegments().StopBackgroundWork();
					if (_intView.Rowset.GetViewListeners() != null)
					{
						object[] items = _intView.Rowset.GetViewListeners().ToArray();
						foreach (InternalView iview in items)
						{
							if (iview != null)
							{
								iview.Deactivate();
								iview.Activate();
								iview.FireChangeNotification(ListChangedType.Reset, -1);
							}
						}
					}
				}
			}
			finally
			{
				_isDefault = saveIsDefault;
			}

		}
	
		internal void RefreshActivatedViews()
		{
			// Only a default view pushes its reset to the registered views; a non-default view's
			// settings do not apply to them.
			if (!_refreshRaised)//in the event of Refresh we avoid double refresh. other event will be raised from rowset.GetRegViews items
				if (IsDefault && _regViews != null)//if this view was refreshed, the datasetview nodes were notified already in the rowset.GetRegViews cycle
				{
					ArrayList regViews = new ArrayList(_regViews);
					foreach (InternalView iview in regViews)
					{
						if(iview.Activated)
						{
							iview.Deactivate();
							iview.Activate();
							iview.FireChangeNotification(System.ComponentModel.ListChangedType.Reset, -1);
						}
					}
				}
			
		}

		#region ** events
		/// <summary>
		/// Event is raised when data view is about to fill with data. Handler can specify the list of rows in the data view.
		/// </summary>
		[LocalizedCategory( "Misc" )]
		[LocalizedDescription("C1DataView.GetRows", "Used to programmatically specify the list of rows in a data view.")]
		public event GetListEventHandler GetRows
		{
			add
			{
				GetListEventHandler prev;
				// Lock-free add: the combined delegate is published only if no other thread has
				// swapped the field in the meantime; otherwise the loop retries with the new
				// value.
				do
				{
					prev = _getRowsEvent;
					GetListEventHandler newval = (GetListEventHandler)Delegate.Combine(prev, value);
					if (Interlocked.CompareExchange(ref _getRowsEvent, newval, prev) == prev)
						break;

				} while (true);
			}
			remove
			{
				GetListEventHandler prev;
				do
				{
					prev = _getRowsEvent;
					GetListEventHandler newval = (GetListEventHandler)Delegate.Remove(prev, value);
					if (Interlocked.CompareExchange(ref _getRowsEvent, newval, prev) == prev)
						break;
				} while (true);
			}
			
		}

		internal void RaiseGetRows(ref  ArrayList list, C1DataRow parentRow, string relationName)
		{
			// A handler may replace the list; passing it by ref returns the replacement to the
			// caller, and with no handler the list is left unchanged.
			if (_getRowsEvent != null)
			{
				GetListEventArgs args = new GetListEventArgs(list, parentRow, relationName);
				_getRowsEvent(this, args);
				list = args.List;
			}
		}
		#endregion

		#region ** public properties
		/// <summary>
		/// Gets or sets the data set object to which the data view belongs.
		/// </summary>
		[LocalizedCategory( "Schema" )]
		[LocalizedDescription("C1DataView.DataSet", "Gets the data set object to which the data view belongs.")]
		public virtual C1DataSet DataSet
		{
			get
			{
				return InternalDataSet;
			}
			set
			{
				if (value == InternalDataSet)
					return;

				// Uniqueness is checked against the new data set before anything changes, so a
				// duplicate default view leaves this component still attached to its old data set.
				if (_isDefault)
					CheckNameUnique(value, TableViewName);

				if (InternalDataSet != null)
				{
					if (_isDefault)
						ResetInternalViews();

					InternalDataSet.UnregisterView(this);
				}
				InternalDataSet = value;
				if (InternalDataSet != null)
				{
					InternalDataSet.RegisterView(this);
					if (_isDefault)
						ResetInternalStructures();

				}
				
			}
		}

		/// <summary>
		/// Gets or sets the name of the source table view for this data view.
		/// </summary>
		[LocalizedCategory( "Schema" )]
		[LocalizedDescription("C1DataView.TableViewName", "Gets or sets the name of the source table view for this data view.")]
        [global::System.ComponentModel.Editor("C1.Data.Design.ViewDiagramEntityNameEditor, C1.Data.Design.2", typeof(System.Drawing.Design.UITypeEditor))]
		public virtual string TableViewName
		{
			get
            {
                return _tableViewName;
            }
			set
			{
                bool changed = _tableViewName != value;

                // A default view must keep its name unique, and its old bindings are reset before
                // the name changes.
                if (_isDefault)
                {
                    if (changed)
                    {
                        CheckNameUnique(InternalDataSet, value);
                        ResetInternalViews();
                    }
                }

				_tableViewName = value;
				// Setting a table view name clears the table name; an empty value leaves the table
				// name as it was.
				if(_tableViewName.Length!= 0)
					_tableName = "";
				// A default view always refreshes on a name change; other views refresh only
				// outside designer init and only when auto refresh is on or the component is in
				// the designer.
				if (changed && (_isDefault || (!_inBeginInit && (_autoRefresh || InDesignMode))))
					Refresh();
				if (changed && _isDefault)
					ResetInternalStructures();

			}
		}



		/// <summary>
		/// Gets or sets the name of the source table for this data view.
		/// </summary>
		[LocalizedCategory( "Schema" )]
		[LocalizedDescription("C1DataView.TableName", "Gets or sets the name of the source table for this data view.")]
        [global::System.ComponentModel.Editor("C1.Data.Design.ViewEntityNameEditor, C1.Data.Design.2", typeof(System.Drawing.Design.UITypeEditor))]
		public virtual string TableName
		{
			get
            {
                return _tableName;
            }
			set
			{
				bool changed = _tableName!=value;
				_tableName = value;
				if(_tableName.Length!= 0)
					_tableViewName = "";
				if (changed && !_inBeginInit && (_autoRefresh || InDesignMode))
					Refresh();
			}
		}

		/// <summary>
		/// Gets the schema TableView used in the data view, if the TableViewName property is set.
		/// </summary>
		[LocalizedCategory( "Schema" )]
		[LocalizedDescription("C1DataView.TableView", "Gets the schema TableView used in the data view, if the TableViewName property is set.")]
		[Browsable(false)]
		public virtual C1.Data.SchemaObjects.TableView TableView
		{
			get
			{
				if (_tableViewName.Length == 0 || InternalDataSet == null || InternalDataSet.Diagram == null)
					return null;
				int tableViewIndex = InternalDataSet.Diagram.TableViews.IndexOf(_tableViewName);
				if (tableViewIndex == -1) return null;
				return InternalDataSet.Diagram.TableViews[tableViewIndex];
			}
		}


		/// <summary>
		/// Gets the schema Table used in the data view, if the TableName property is set.
		/// </summary>
		[LocalizedCategory( "Schema" )]
		[LocalizedDescription("C1DataView.Table", "Gets the schema Table used in the data view, if the TableName property is set.")]
		[Browsable(false)]
		public virtual C1.Data.SchemaObjects.Table Table
		{
			get
			{
				if (_tableName.Length == 0 || InternalDataSet == null || InternalDataSet.Schema == null)
					return null;
				int tableIndex = InternalDataSet.Schema.Tables.IndexOf(_tableName);
				if (tableIndex == -1) return null;
				return InternalDataSet.Schema.Tables[tableIndex];
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this component's RowFilter and Sort settings are applied to any binding to the table view in the data set.
		/// </summary>
		[LocalizedCategory( "Schema" )]
		[LocalizedDescription("C1DataView.IsDefault", "Gets or sets a value indicating whether this component's RowFilter and Sort settings are applied to any binding to the table view in the data set.")]
		[DefaultValue(false)]
		public bool IsDefault
		{
			get {return _isDefault;}
			set
			{
				if(_isDefault != value)
				{
					if(value)
					{
						// check no other default components on this view
						CheckNameUnique(InternalDataSet, TableViewName);
						_isDefault = true;
						ResetInternalStructures();
					}
					else
					{
						_isDefault = false;
						ResetInternalViews();
					}
				}
			}
		}

		/// <summary>
		/// Returns the C1DataView component with IsDefault=True, if one is connected to this data view. 
		/// </summary>
		[LocalizedCategory( "Data" )]
		[LocalizedDescription("C1DataView.DefaultDataView", "Returns the C1DataView component with IsDefault=True, if one is connected to this data view.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1DataView DefaultDataView
		{
			get
			{
				if(_intView == null) return null;
				return _intView.DefaultDataView;
			}
		}

		/// <summary>
		/// Gets or sets the expression used to filter rows in the data view. 
		/// </summary>
		[LocalizedCategory( "Data" )]
		[LocalizedDescription("C1DataView.RowFilter", "Gets or sets the expression used to filter rows in the data view.")]
		[DefaultValue(typeof(string), "")]
		public string RowFilter 
		{
			get{return _rowFilter;}
			set
			{
				if(_rowFilter != value)
				{
					_rowFilter = value;
					// A change is applied right away only once a view or its child views exist;
					// otherwise it is held until the view is built.
					if (_autoRefresh && (_intView != null || _regViews != null))
						Refresh();
				}
			}
		}

		/// <summary>
		/// Gets or sets the row state filter used in the data view.
		/// </summary>
		[LocalizedCategory( "Data" )]
		[LocalizedDescription("C1DataView.RowStateFilter", "Gets or sets the row state filter used in the data view.")]
		[DefaultValue(DataViewRowStateEnum.CurrentRows)]
		public DataViewRowStateEnum RowStateFilter
		{
			get {return _rowStateFilter;}
			set
			{
				if(_rowStateFilter != value)
				{
					_rowStateFilter = value;
					// Unlike RowFilter and Sort, this needs a live rowset before it refreshes.
					if(_autoRefresh && _intView != null && _intView.Rowset != null)
						Refresh();
				}
			}
		}

		/// <summary>
		/// Gets or sets the sort field or fields, and sort order for the data view.
		/// </summary>
		[LocalizedCategory( "Data" )]
		[LocalizedDescription("C1DataView.Sort", "Gets or sets the sort field or fields, and sort order for the data view.")]
		[DefaultValue(typeof(string), "")]
		public string Sort
		{
			get 
			{
				string retval = _sort;
				// When the internal view holds a sort that is not its default (for example one
				// applied through ApplySort), that sort is reported instead of the stored string.
				if (_autoRefresh && !InDesignMode && _intView != null && !_intView.SortIsDefault)
					retval = _intView.Sort;
				return retval;
			}
			set
			{
				// Compared through the getter, so setting the value currently shown, even if it
				// came from the internal view, does not cause a refresh.
				if(Sort != value)
				{
					_sort = value;
					if(_autoRefresh && (_intView != null || _regViews != null))
						Refresh();
				}
			}
		}

		/// <summary>
		/// Gets the data table object which is the source of this data view.
		/// </summary>
		[LocalizedCategory( "Data" )]
		[LocalizedDescription("C1DataView.DataTable", "Gets the data table object which is the source of this data view.")]
		[Browsable(false)]
		public override C1DataTable DataTable 
		{
			get
			{
				if(_intView == null || _intView.Rowset == null)
					return null;
				return _intView.Rowset.GetExtendedTable();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the data view is automatically refreshed when one of the following properties changes: TableViewName, TableName, RowFilter, RowStateFilter, Sort.
		/// </summary>
		[LocalizedCategory( "Data" )]
		[LocalizedDescription("C1DataView.AutoRefresh", "Gets or sets a value indicating whether the data view is automatically refreshed when one of the following properties changes: TableViewName, TableName, RowFilter, RowStateFilter, Sort.")]
		[DefaultValue(true)]
		public bool AutoRefresh
		{
			get {return _autoRefresh;}
			set{_autoRefresh = value;}
		}

		/// <summary>
		/// Gets or sets a value indicating whether changes to the rows of this data view are allowed.
		/// </summary>
		[LocalizedCategory( "Data" )]
		[LocalizedDescription("C1DataView.ReadOnly", "Gets or sets a value indicating whether changes to the rows of this data view are allowed.")]
		[DefaultValue(false)]
		public bool ReadOnly
		{
			get
			{
				// Without a data set, or in the designer, the stored value is returned so the
				// designer persists the user's setting; at run time the internal view can also
				// make the view read-only.
				if (InternalDataSet == null || InternalDataSet.InDesignMode)
					return _readOnly;
					
				if (_readOnly)
					return true;

				if (_intView != null && _intView.ReadOnly)
						return true;

				return false;
			}
			set
			{
				_readOnly = value;
				if (_intView != null)
					_intView.ReadOnly= value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether adding new rows to this data view is allowed.
		/// </summary>
		[LocalizedCategory( "Data" )]
		[LocalizedDescription("C1DataView.AllowAddNew", "Gets or sets a value indicating whether adding new rows to this data view is allowed.")]
		[DefaultValue(true)]
		public bool AllowAddNew
		{
			get
			{ 
				if (InternalDataSet == null || InternalDataSet.InDesignMode)
					return _allowAddNew;

				if (!_allowAddNew)
					return false;

				if (_intView != null && !_intView.AllowAddNew)
					return false;

				return true;
			}
			set 
			{ 
				_allowAddNew = value;
				if (_intView != null)
					_intView.AllowAddNew = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether deleting rows from this data view is allowed.
		/// </summary>
		[LocalizedCategory( "Data" )]
		[LocalizedDescription("C1DataView.AllowDelete", "Gets or sets a value indicating whether deleting rows from this data view is allowed.")]
		[DefaultValue(true)]
		public bool AllowDelete
		{
			get
			{
				if (InternalDataSet == null || InternalDataSet.InDesignMode)
					return _allowDelete;

				if (!_allowDelete)
					return false;

				if (_intView != null && !_intView.AllowDelete)
					return false;

				return true;
			}
			set
			{
				_allowDelete = value;
				if (_intView != null)
					_intView.AllowDelete = value;
			}
		}

		/// <summary>
		/// Gets the total number of rows in the data view.
		/// </summary>
		[LocalizedCategory( "Data" )]
		[LocalizedDescription("C1DataView.Count", "Gets the total number of rows in the data view.")]
		[Browsable(false)]
		public int Count 
		{ 
			get
			{
				// Unlike ICollection.Count, this also rebuilds when the view exists but is not
				// activated, and it passes fromMethodCall as true to the fill logic.
				if(_intView == null || !_intView.Activated)
					RefreshView(false, true);

				if(_intView != null)
					return _intView.Count;

				return 0;

			}
		}



		/// <summary>
		/// Gets the row at the specified index in the data view.
		/// </summary>
		[LocalizedCategory( "Data" )]
		[LocalizedDescription("C1DataView.Item", "Gets the row at the specified index in the data view.")]
		public C1DataRow this [int index]
		{
			get
			{
				// _intView can still be null after RefreshView if no schema is loaded, in which
				// case this throws NullReferenceException.
				if(_intView == null || !_intView.Activated)
					RefreshView(false, true);

				DataItem view = (DataItem)_intView[index];
				return view.UserRowObj;
			}
		}
		#endregion

		#region ** runtime inside or help properties
		internal InternalView IntView
		{
			get {return _intView;}
		}
		#endregion

		#region ** design mode support

		internal bool InDesignMode {get {return DesignMode;}}


		#endregion

		#region ** AssignedGetRows
		internal bool AssignedGetRows
		{
			get {return _getRowsEvent != null;}
		}
		#endregion
	}

	/// <summary>
	/// Indicates that this assembly defines schema object related to an existing data class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[ComVisible(false)]
	sealed public class SchemaClassAttribute : Attribute
	{
		private Type _schemaClass;
		/// <summary>
		/// Creates new instance of SchemaClassAttribute.
		/// </summary>
		/// <param name="schemaClass">schema definition class type</param>
		public SchemaClassAttribute(Type schemaClass)
		{
			_schemaClass = schemaClass;
		}
	
		public Type SchemaClass {get {return _schemaClass;}}
	}


    /// <summary>
    /// Indicates that this assembly contains a remote service class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [ComVisible(false)]
    sealed public class RemoteServiceClassAttribute : Attribute
    {
        private Type _serviceClass;
        /// <summary>
        /// Creates new instance of RemoteServiceClassAttribute.
        /// </summary>
        /// <param name="serviceClass">Remote service class type</param>
        public RemoteServiceClassAttribute(Type serviceClass)
        {
            _serviceClass = serviceClass;
        }

        public Type RemoteServiceClass { get { return _serviceClass; } }
    }


	/// <summary>
	/// Indicates that this assembly contains classes that represent data classes in the database being addressed using C1DataSet
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple=true, Inherited=false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[ComVisible(false)]
	sealed public class DataClassAttribute : Attribute
	{
		Type _dataClass;
		/// <summary>
		/// Creates new instance of DataClassAttribute.
		/// </summary>
		/// <param name="dataClass">Data class type</param>
		public DataClassAttribute(Type dataClass)
		{
			_dataClass = dataClass;
		}
	
		public Type DataClass{get{return _dataClass;}}
	}

	/// <summary>
	/// Base class for all C1DataSet schema Definition classes in both C# and Visual Basic environments
	/// </summary>
	public abstract class SchemaBase : BaseComponent
	{
		System.ComponentModel.IComponent _owner = null;

		/// <summary>
		/// Gets or sets a Schema component instance that defines the schema for the C1DataSet behind the Table or View bound to the grid. 
		/// </summary>
		[LocalizedCategory( "Schema" )]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public abstract C1.Data.SchemaObjects.Schema Schema
		{
			get;
			set;
		}

		System.Collections.ArrayList _defcomponents = new ArrayList();

		/// <summary>
		/// Creates new instance of SchemaBase.
		/// </summary>
		protected SchemaBase(){}
		/// <summary>
		/// Creates new instance of SchemaBase from specified component.
		/// </summary>
		/// <param name="owner"></param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected SchemaBase(System.ComponentModel.IComponent owner)
		{
			_owner = owner;
		}

		internal void AddComponent(Component defcomp)
		{
			// Duplicates are ignored, so each component is listed once.
			if(_defcomponents.IndexOf(defcomp) == -1)
				_defcomponents.Add(defcomp);
		}

		internal void RemoveComponent(Component defcomp)
		{
			if(_defcomponents.IndexOf(defcomp) != -1)
				_defcomponents.Remove(defcomp);
		}

		internal C1TableLogic FindTableLogic(string table)
		{
			C1TableLogic tbLogic=null;
			// Returns the first table logic component whose Table matches; the variable is reset
			// each pass so that no match returns null.
			foreach (Component comp in DefComponents)
			{
				tbLogic = comp as C1TableLogic;
				if (tbLogic != null && tbLogic.Table == table)
					break;
				tbLogic = null;
			}
			return tbLogic;
		}
		internal C1DataSetLogic FindDataSetLogic(string dataSet)
		{
			C1DataSetLogic dsLogic=null;
			foreach (Component comp in DefComponents)
			{
				dsLogic = comp as C1DataSetLogic;
				if (dsLogic != null && dsLogic.DataSetDef == dataSet)
					break;
				dsLogic = null;
			}
			return dsLogic;
		}


		internal System.Collections.ICollection DefComponents
		{ 
			get {return _defcomponents;}
		}

		internal bool InDesignMode
		{
			get 
			{
				if (DesignMode)
					return true;

				// A schema outside the designer itself takes its design mode from the owner's
				// site; with no owner or site it counts as run time.
				if (_owner == null || _owner.Site == null)
					return false;

				return _owner.Site.DesignMode;
			}
		}

		/// <summary>
		/// Gets component logic owner of this schema.
		/// </summary>
		protected internal System.ComponentModel.IComponent Owner
		{
			get{return _owner;}
		}
	}
}
