using System;
using System.Collections;
using System.Reflection;
using System.ComponentModel;

namespace C1.Data
{
	/// <summary>
	/// Binding list over the rowset's items; it notifies bound controls, child rowsets and
	/// subscribed sources of changes, and keeps a sorted index for key lookups.
	/// </summary>
	internal class ItemBindingList : ITypedList, IBindingList
	{
		#region ** fields

		RowsetBase _ownerDc;						// reference to DataContext (its parent!)
		ArrayList _displaies = new ArrayList(); // parent DataDisplay objects
		ArrayList _sources;						// DataTableSource objects
		ArrayList _indexRows;					// sorted rows for indexes
		RowsetField[] _indexCols;						// columns used to sort indexes
		long _indexVersion;						// version of sorted rows
		ListChangedEventHandler _changed;

		#endregion

		#region ** object model

		internal ItemBindingList(RowsetBase ownerDc)
		{
			_ownerDc = ownerDc;
		}

		#endregion

		#region ** ITypedList Implements

		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			// One descriptor per field, in field-list order, so property positions match column
			// ordinals.
			DataItemPropertyDescriptor[] pds = new DataItemPropertyDescriptor[_ownerDc.GetFieldList().Count];
			for (int i = 0; i < _ownerDc.GetFieldList().Count; i++)
				pds[i] = new DataItemPropertyDescriptor(_ownerDc.GetFieldList().GetField(i));
			return new PropertyDescriptorCollection(pds);
		}

		public string GetListName(PropertyDescriptor[] listAccessors)
		{
			return _ownerDc.GetTableName();
		}

		#endregion

		#region ** IList Implements

		public bool IsFixedSize
		{
			get
			{
				return false;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return _ownerDc.IsReadOnly();
			}
		}

		public object this[int index]
		{
			get
			{
				return _displaies[index];
			}

			set
			{
				_displaies[index] = value;
			}
		}

		public int Add(object value)
		{
			return _displaies.Add(value);
		}

		public void Clear()
		{
			// Rows are detached before the list is emptied, so a descriptor reading a cleared row
			// gets DBNull instead of stale data.
			foreach (DataItem ri in this)
				ri.SetDetachedState(true);

			_displaies.Clear();
		}

		public bool Contains(object value)
		{
			return _displaies.Contains(value);
		}

		public int IndexOf(object value)
		{
			return _displaies.IndexOf(value);
		}

		public void Insert(int index, object value)
		{
			_displaies.Insert(index, value);
		}

		public void Remove(object value)
		{
			// try to get index. if index is valid (>= 0), remove the object
			// from the list using RemoveAt function.
			int index = IndexOf(value);
			if (index >= 0)
				this.RemoveAt(index);
		}

		/// <summary>
		/// Removal is delegated to the row itself; the item leaves this list only when the row is
		/// deleted, through DeleteItemAt.
		/// </summary>
		public void RemoveAt(int index)
		{
			try
			{
				// check if deletions are allowed
				if (!_ownerDc.CanDelete())
					throw new DisabledOperationException(_ownerDc.GetClientTable(), OperationEnum.Delete);

				// remove DataItem object
				DataItem ri = (DataItem)this[index];
				ri.ReloadRow();
			}
			catch (System.Exception x)
			{
				Exception(x);
			}
		}

		#endregion

		#region ** ICollection Implements

		public int Count
		{
			get
			{
				return _displaies.Count;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		public object SyncRoot
		{
			get
			{
				return this;
			}
		}

		public void CopyTo(Array array, int index)
		{
			IEnumerator e = GetEnumerator();
			while (e.MoveNext())
				array.SetValue(e.Current, index++);
		}

		#endregion

		#region ** IEnumerable Implements

		public IEnumerator GetEnumerator()
		{
			return new ItemEnumerator(this);
		}

		#endregion

		#region ** IBindingList Implements

		public void AddIndex(PropertyDescriptor property)
		{
			// all properties are indexed by default!
		}

		/// <summary>
		/// Returns null when insertion is refused or fails and the error has been handed to the
		/// data set.
		/// </summary>
		public object AddNew()
		{
			try
			{
				// check if insertions are allowed
				if (!_ownerDc.CanAddNew())
					throw new DisabledOperationException(_ownerDc.GetClientTable(), OperationEnum.AddNew);

				// add new DataItem
				return _ownerDc.FetchCurrentRow();
			}
			catch (System.Exception x)
			{
				Exception(x);
			}

			return null;
		}

		/// <summary>
		/// Sorting and searching are reported as unsupported through the error handler; they throw
		/// only when there is no data set.
		/// </summary>
		public void ApplySort
			(System.ComponentModel.PropertyDescriptor property, System.ComponentModel.ListSortDirection direction)
		{
			Exception(new System.NotSupportedException());
		}

		public int Find
			(System.ComponentModel.PropertyDescriptor property, object key)
		{
			Exception(new System.NotSupportedException());
			return -1;
		}

		public void RemoveIndex
			(System.ComponentModel.PropertyDescriptor property)
		{
			// all properties are indexed by default
		}

		public void RemoveSort()
		{
			Exception(new System.NotSupportedException());
		}

		// AllowEdit
		bool IBindingList.AllowEdit
		{
			get
			{
				return !_ownerDc.IsReadOnly();
			}
		}
		// AllowNew
		bool IBindingList.AllowNew
		{
			get
			{
				return _ownerDc.CanAddNew();
			}
		}
		// AllowRemove
		bool IBindingList.AllowRemove
		{
			get
			{
				return _ownerDc.CanDelete();
			}
		}
		// IsSorted
		bool IBindingList.IsSorted
		{
			get
			{
				return false;
			}
		}
		// SortDirection
		System.ComponentModel.ListSortDirection IBindingList.SortDirection
		{
			get
			{
				return System.ComponentModel.ListSortDirection.Ascending;
			}
		}
		// SortProperty
		System.ComponentModel.PropertyDescriptor IBindingList.SortProperty
		{
			get
			{
				return null;
			}
		}
		// SupportsChangeNotification
		bool IBindingList.SupportsChangeNotification
		{
			get
			{
				return true;
			}
		}
		// SupportsSearching
		bool IBindingList.SupportsSearching
		{
			get
			{
				return false;
			}
		}
		// SupportsSorting
		bool IBindingList.SupportsSorting
		{
			get
			{
				return false;
			}
		}

		// event
		event ListChangedEventHandler IBindingList.ListChanged
		{
			// Compare-and-swap loop: the combined delegate is published only if no other thread
			// changed the handler meanwhile, otherwise it retries with the newer value.
			add
			{
				// atomically add handler
				ListChangedEventHandler save;
				ListChangedEventHandler res = _changed;
				do
				{
					save = res;
					ListChangedEventHandler chg = (ListChangedEventHandler)System.Delegate.Combine(save, value);
					res = System.Threading.Interlocked.CompareExchange<ListChangedEventHandler>(ref _changed, chg, save);
				}
				while (res != save);
			}
			remove
			{
				// atomically remove handler
				ListChangedEventHandler save;
				ListChangedEventHandler res = _changed;
				do
				{
					save = res;
					ListChangedEventHandler chg = (ListChangedEventHandler)System.Delegate.Remove(save, value);
					res = System.Threading.Interlocked.CompareExchange<ListChangedEventHandler>(ref _changed, chg, save);
				}
				while (res != save);
			}
		}

		#endregion

		#region ** private stuff

		// add DataDisplay to list of owned ones
		internal void AddSubscriber(BaseDataTableSource source)
		{
			if (_sources == null)
				_sources = new ArrayList();
			if (_sources.IndexOf(source) < 0)
				_sources.Add(source);
		}

		// remove DataDisplay from list of owned ones
		internal void RemoveSubscriber(BaseDataTableSource source)
		{
			if (_sources != null)
			{
				if (_sources.Contains(source))
					_sources.Remove(source);
			}
		}

		// requests all DataDisplays owned by this DataCollection to raise 
		// a ListChanged event indicating a Reset (basically tells them to Refresh).
		internal void NotifySubscribers()
		{
			if (_sources != null)
			{
				// Sources are copied first, because a refresh may subscribe or unsubscribe sources
				// while the loop runs.
				object[] sources = _sources.ToArray();
				foreach (BaseDataTableSource source in sources)
				{
					source.Refresh();
				}
			}
		}

		internal void RaiseListChanged(SortOrder lcu, ListChangedType ct, int index)
		{
			// no need to notify if we're in the middle of Add/Edit/Dispose operations (TFS 17162)
			if (_ownerDc.GetSession().SuppressNotifications)
				return;

			// get the DataItem that raised the event (required for filtered DataDisplays).
			DataItem ri = null;
			// An item change with index -1 means the whole row set changed, and it skips the row
			// lookup.
			if ((ct == ListChangedType.ItemChanged) && (index >= 0))
			{
				// ignore if index is out of bounds
				if (index >= _displaies.Count)
					return;

				// get DataItem, ignore false positives (TFS 33936)
				ri = (DataItem)_displaies[index];
				// A detached row is no longer part of the list, so its change is not reported.
				if (ri.Detached)
					return;
			}

			if (ct == ListChangedType.Reset)
			{
				_ownerDc.GetPendingRows().Clear();
			}

			// notify DataDisplay objects if any changes happened to this DataCollection
			if (_changed != null)
			{
				// Option3 skips this list's own listeners; Option1 skips the child rowsets below.
				if (lcu != SortOrder.Option3)
				{
					// adjust args for parent-child event
					ListChangedType ct2 = ct;
					// Listeners get a Reset for a change with no row index, since an ItemChanged
					// with -1 would point at no item.
					if ((ct2 == ListChangedType.ItemChanged) && (index == -1))
						ct2 = ListChangedType.Reset;

					// create and raise the ListChanged event
					ListChangedEventArgs e = new ListChangedEventArgs(ct2, index);
					try
					{
						// ignore events while we are still loading the DataSet.
						// fire event after loading has completed.
						if (_ownerDc.FilterListChange(e))
							_changed(this, e);
					}
					finally
					{
						// go back to sync with db
						_ownerDc.BeginPendingEdit();
					}
				}
			}

			// notify child data contexts if needed
			if (lcu != SortOrder.Option1)
			{
				// raise event on each child data context we own
				foreach (RowsetBase ndc in _ownerDc.GetParentRowsets())
				{
					// notify child data context's data collection
					ndc.GetItems().RaiseListChanged(lcu, ListChangedType.ItemChanged, -1);
				}
			}

			// notify filtered datadisplay objects on item changes
			if ((ct == ListChangedType.ItemChanged) && (index != -1))
			{
				if (ri.ProxyRows != null)
					ri.ProxyRows.NotifyChanged(ct);
			}

			// notify DataTableSource objects bound to this DataRowCollection
			{
				// notify DataTableSource objects bound to this collection
				if (_ownerDc.GetViewListeners() != null)
				{
					object[] dts = _ownerDc.GetViewListeners().ToArray();
					foreach (IRowCollection source in dts)
					{
						// The membership check skips listeners that an earlier notification in
						// this loop has removed.
						if (_ownerDc.GetViewListeners().Contains(source))
						{
							// source knows what to do with the notification
							if (source.HasIdenticalRows)
								source.NotifyItemAt(ct, index);

								// 03/23/07: Added special case to handle bound Datatables that do not use the same
								// DataList as the one that raised the event (case 12872)
							else if ((ct != ListChangedType.ItemChanged) || (index == -1))
								source.NotifyItemChanged((ct == ListChangedType.ItemChanged) ? ListChangedType.ItemChanged : ListChangedType.Reset, null);
						}
					}
				}

				// notify DataDisplay objects bound to this collection
				if (_sources != null)
				{
					object[] sources = _sources.ToArray();
					foreach (BaseDataTableSource source in sources)
					{
						source.RaiseListChanged(ct, index);
					}
				}
			}
		}

		// remove a single DataItem
		internal void DeleteItemAt(int index)
		{
			// get DataItem
			DataItem ri = (DataItem)_displaies[index];

			// remove foreign links
			ChangeContext deletemode = _ownerDc.GetSession().GetChangeContext();
			// Row order matters: relations and pending edit links are cleared and the row is
			// detached before it leaves the list.
			_ownerDc.OnRowAdding(ri);		// update relations
			ri.RemoveFromPendingEdits();	// remove self-reference link
			ri.SetDetachedState(false);		// remove references to owner

			// remove item from internal collection and refresh our data source
			// (we have to update after the remove, even though it changes the
			// object count, as other controls depend on the row being gone).
			_displaies.RemoveAt(index);
			_ownerDc.UpdateTimestamp();

			// remove row in cached dataset
			if (deletemode != null)
				deletemode.CurrentQueue().Enqueue(new PendingChange(_ownerDc, ri, SortOrder.Option2, ListChangedType.ItemDeleted, null, null, null, null));
		}

		// utility function to get a(n) item(s) from a DataCollection
		// using a specific index and property descriptors
		// 07/29/2006 (added to support proxy DataItems)
		internal int FindRowIndex(object[] keys, RowsetField[] cols, SortColumnCollection cult, bool checkbypk)
		{
			// use custom comparer
			RowComparer rc = new RowComparer(this, cols);

			// set sort options to be used for comparisons
			rc.SetSortOptions(cult);

			/*Important: To use this optimized seaching (binary)
			 * the data supplied MUST be sorted.*/
			if ((checkbypk == true) && (_ownerDc.GetHasNewItem() == false))
			{
				// look for the key
				return _displaies.BinarySearch(keys, rc);
			}

			// declare flag to decide if we have to refresh index
			bool create =
				(_indexRows == null)						// no index?
				|| (_indexCols == null)						// no index cols?
				|| (_indexCols.Length != cols.Length)		// index size does not match?
				|| (_ownerDc.GetTimestamp() != _indexVersion);			// version has changed?

			// check if index changed
			for (int i = 0; !create && (i < cols.Length); i++)
				if (_indexCols[i] != cols[i])
					create = true;

			// create ortest index
			if (create)
			{
				_indexRows = new ArrayList(_displaies);
				_indexRows.Sort(rc);

				_indexCols = new RowsetField[cols.Length];
				Array.Copy(cols, _indexCols, cols.Length);
			}

			_indexVersion = _ownerDc.GetTimestamp();

			// lookup item on index
			int rowIndex = _indexRows.BinarySearch(keys, rc);

			// get the actual index from the sorted list
			int srcIndex = (rowIndex >= 0) ? rowIndex : ~rowIndex;

			// not found?
			if (srcIndex >= _indexRows.Count)
			{
				// Past the end of the index, the insert position is the end of the list, e.g. 5
				// rows give ~5, which is -6.
				return ~_displaies.Count;
			}
			else
			{
				// get the index of the row in this data collection
				DataItem ri = (DataItem)_indexRows[srcIndex];
				// The sorted index order differs from list order, so the row's own number maps the
				// hit back to its list position.
				int itemIndex = ri.RowNo;

				// found? return actual index
				if (rowIndex >= 0)
					return itemIndex;

				// invert index so caller knows where to insert
				return ~itemIndex;
			}
		}

		// reset cached index (this is called whenever we refresh)
		internal void ResetSortCache()
		{
			_indexRows = null;
			_indexVersion = 0;
		}

		#endregion

		#region ** Exception Notification

		void Exception(System.Exception e)
		{
			C1DataSet dataSet = _ownerDc.GetClientTable().DataSet;
			if (dataSet == null)
				throw e;

			dataSet.HandleError(DataSetEventStatusEnum.ErrorsOccured, e);
		}

		#endregion

		#region ** internal properties

		internal RowsetBase GetTable()
		{
			return _ownerDc;
		}
		internal System.Collections.IList GetItemList()
		{
			return _displaies;
		}

		#endregion
	}
}
