/*
 * Presents one table view of a C1DataSet as a bindable list (ITypedList, IBindingList, IList) and
 * adds row navigation, seeking and row/field events. Initialize looks up the C1DataTable named by
 * tableViewName, registers with it and attaches its rowset item list through AttachAdapter. Until
 * that happens a placeholder DataItemList stands in, useDataAccessWrapper stays true, and list
 * members either do nothing or answer from the schema TableView. When Refresh finds a pending
 * filter or sort, it builds an InternalAdditionalView, and most list members then go through that
 * view. Change notifications flow back through RaiseListChanged. Move, Seek and FindRow work
 * either on plain rows or on the VirtualDataSource segment cache, and keep
 * CurrencyManager.Position and CurrentRowNum in step.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using C1.Data.SchemaObjects;
using C1.Util.Localization;

namespace C1.Data
{
	/// <summary>
	/// Base class for components(<see cref="C1DataTableSource"/>, <see cref="C1DataQuery"/>) representing DataSource connection
	/// </summary>
	public abstract class BaseDataTableSource :
		BaseDataSourceComponent, IC1DataSource, ITypedList
		, IBindingList, IC1GetDataSource, IC1DataView
	{
		#region fileds
		/// <summary>
		/// Name used to look up both the schema TableView (DiagramEntity) and the C1DataTable.
		/// Changing it through the TableView property releases the attached list.
		/// </summary>
		string tableViewName = "";
		/// <summary>
		/// Created by HandlePositionChanged to apply a binding position later. While it is non-null
		/// a deferred move is pending, and the first tick disposes it.
		/// </summary>
		System.Windows.Forms.Timer positionTimerForBinding;
		/// <summary>
		/// Stored by SetVisibleRowCount and read back only through InitialVisibleRowCount.
		/// </summary>
		int visibleRowCount;
		/// <summary>
		/// Row index returned by VirtualDataSource.MoveToRow and applied to the CurrencyManager on
		/// the timer tick. A value of -1 means there is nothing to apply.
		/// </summary>
		int positionForBinding = -1;
		bool updateLeavingRow;
		/// <summary>
		/// Set by Initialize so that later Initialize calls do nothing. Release and InitEnd clear
		/// it.
		/// </summary>
		bool bInit;
		/// <summary>
		/// List that the IList and IBindingList members forward to. It is either the rowset's item
		/// list or a placeholder DataItemList(null) created by AttachAdapter.
		/// </summary>
		DataItemList dataAccessObject;
		/// <summary>
		/// True while dataAccessObject is the placeholder. Mutating members then return at once,
		/// and the Allow* properties answer from schema flags.
		/// </summary>
		bool useDataAccessWrapper = true;
		/// <summary>
		/// Filtered or sorted view built by Refresh. While it is non-null, indexer, Count, Find,
		/// IndexOf and the edit members use it instead of dataAccessObject.
		/// </summary>
		InternalView InternalAdditionalView;
		/// <summary>
		/// Pending filter string. It takes effect only at the next Refresh.
		/// </summary>
		string newRowFilter = "";
		/// <summary>
		/// Pending sort string, as SetSort stores it. It also waits for the next Refresh.
		/// </summary>
		string newRowFilterOrSort = "";
		/// <summary>
		/// False between InitBegin and InitEnd. The DataSet and TableView setters skip
		/// initialization while it is false.
		/// </summary>
		bool initCompleted = true;
		ListChangedEventHandler listChanged;
		#endregion
		protected BaseDataTableSource()
		{
		}

		#region interfaces
		#region IC1Control interface
		/// <summary>
		/// Specifies a name of the currency manager used for controlling the C1DataSource control
		/// </summary>
		/// <param name="boundControl"></param>
		/// <param name="name"></param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetBoundControl(object boundControl, string name)
		{

		}

		/// <summary>
		/// Returns the virtual segment size as defined by the effective design-time settings.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetVirtualSegmentSize()
		{
			// Returns 0 when no schema table view matches tableViewName.
			TableView te = this.DiagramEntity;
			if(te == null)
				return 0;
			return te.EffectiveVirtualSegmentSize;
		}

		/// <summary>
		/// Specifies the number of rows displayed on each page in the bound data-bound control.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="name"></param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetVisibleRowCount(int value, string name)
		{
			// The value is only stored here. Other code reads it through InitialVisibleRowCount.
			this.visibleRowCount = value;
		}

		/// <summary>
		/// Called by the owner control (DataGrid) when it is about to display a new portion of virtualized data.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void BoundControlScrolled()
		{
		}
		#endregion

		#region IC1GetDataSource Members

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IC1DataSource GetDataSource()
		{
			// Initializes first so a real list is attached. GetSegments can still be null when the
			// rowset is not segmented.
			Initialize(true);
			if(this.dataAccessObject.GetTableSource() != null)
				return this.dataAccessObject.GetTableSource().GetSegments();
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IC1DataView GetDataView()
		{
			// The component implements IC1DataView itself, so it returns itself.
			return this;
		}
		#endregion

		#region IC1DataView Members

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetRowFilter(string value)
		{
			// The value is dropped when the source is not accessible. Null becomes "" so that the
			// Length checks in Refresh hold.
			if(!this.IsAccessible())
				return;
			this.newRowFilter = value == null ? "" : value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetSort(string value)
		{
			if(!this.IsAccessible())
				return;
			// Same accessibility rule and null handling as SetRowFilter. The string is applied
			// only by Refresh.
			this.newRowFilterOrSort = value == null ? "" : value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Refresh()
		{
			// Returns early under the same conditions that make SetRowFilter and SetSort ignore
			// their values.
			if(!this.IsAccessible())
				return;
			if(this.InternalAdditionalView != null)
			{
				// The existing view is detached and dropped on every Refresh. If no filter or sort
				// applies, the list falls back to dataAccessObject.
				this.InternalAdditionalView.Detach();
				this.InternalAdditionalView = null;
			}
			this.Initialize(true);
			TableView te = this.DiagramEntity;
			C1DataSet ds = this.InternalDataSet;
			// The dataset's default view for this table also counts: a RowFilter or Sort already
			// set there forces an extra view.
			C1DataView tableView = ds == null || te == null ? null : ds.FindDefaultView(te);
			bool filterApplied = tableView != null && (tableView.RowFilter.Length != 0 || tableView.Sort.Length != 0);
			// Example: newRowFilter and newRowFilterOrSort are both "" but the default view has
			// Sort "Name". filterApplied is true, so a view is still built, with empty filter and
			// sort.
			if(this.newRowFilterOrSort.Length != 0 || this.newRowFilter.Length != 0 || filterApplied)
			{
				// A view can be built only once the dataset has been filled with schema.
				if(te != null && ds != null && ds.FilledWithSchema)
				{
					this.InternalAdditionalView = new InternalView(this.InternalDataSet, te,
						(Table)null, false, (DataItem)null, (ViewRelation)null);
					this.InternalAdditionalView.RowFilter = this.newRowFilter;
					this.InternalAdditionalView.Sort = this.newRowFilterOrSort;
					// RowFilter and Sort are set before Activate, so the view starts with both in
					// effect.
					this.InternalAdditionalView.Activate();
				}
			}
			// Reset is raised even when no view was built, so bound controls re-read Count and the
			// rows.
			RaiseListChanged(ListChangedType.Reset, -1);
		}
		internal bool IsAccessible()
		{
			// Accessible means a real list is attached and either the access mode is Simple, or it
			// is VirtualAutomatic with VirtualConsolidateRows and segments that are absent or
			// fully loaded. Example: VirtualAutomatic, consolidating, half loaded → false.
			if(this.useDataAccessWrapper || this.dataAccessObject.GetTableSource() == null)
				return false;
			TableView te = this.DiagramEntity;
			if(te == null)
				return false;
			if(te.DataAccessMode != DataAccessModeEnum.Simple)
			{
				if(te.DataAccessMode != DataAccessModeEnum.VirtualAutomatic ||
					!te.VirtualConsolidateRows)
					return false;
				if(dataAccessObject.GetTableSource().GetSegments() != null &&
					!dataAccessObject.GetTableSource().GetSegments().IsFullyLoaded())
					return false;
			}
			return true;
		}
		#endregion

		#region IBindingList Members

		PropertyDescriptorCollection System.ComponentModel.ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			// An accessor chain that ends in anything other than a relation or table-view
			// descriptor yields an empty property set.
			if(listAccessors != null && listAccessors.Length > 0)
			{
				PropertyDescriptor prevprp = listAccessors[listAccessors.Length - 1];
				if(prevprp.GetType() != typeof(RelationPropertyDescriptor) && prevprp.GetType() != typeof(TableViewPropertyDescriptor))
					return new PropertyDescriptorCollection(new PropertyDescriptor[0]);
			}
			this.Initialize(true);
			// Once a real list is attached, the list describes the properties.
			if(!useDataAccessWrapper)
				return this.dataAccessObject.GetItemProperties(listAccessors);
			TableView te = DiagramEntity;
			// Without a real list, columns come from the schema fields, so bound controls can see
			// them before any rows exist. With no schema the result is empty.
			int count = te == null ? 0 : te.Fields.Count;
			TableViewFieldDescriptor[] rc = new TableViewFieldDescriptor[count];
			for(int i = 0; i < count; i++)
			{
				rc[i] = new TableViewFieldDescriptor(te.Fields[i]);
			}
			return new PropertyDescriptorCollection(rc);
		}

		string System.ComponentModel.ITypedList.GetListName(PropertyDescriptor[] listAccessors)
		{
			this.Initialize(true);
			// With a real list the list supplies the name. Otherwise the schema view name is used,
			// or "" when no schema view exists.
			if(!useDataAccessWrapper)
				return this.dataAccessObject.GetListName(listAccessors);
			TableView te = DiagramEntity;
			return te == null ? "" : te.Name;
		}

		void System.ComponentModel.IBindingList.AddIndex(PropertyDescriptor property)
		{
			if(useDataAccessWrapper)
				return;
			// Index requests follow the same routing as the data: the extra view if present, else
			// the attached list.
			if(this.InternalAdditionalView != null)
			{
				this.InternalAdditionalView.AddIndex(property);
				return;
			}
			this.dataAccessObject.AddIndex(property);
		}

		object System.ComponentModel.IBindingList.AddNew()
		{
			// Returns null under the placeholder, so no row is added.
			if(useDataAccessWrapper)
				return null;
			if(this.InternalAdditionalView != null)
				return this.InternalAdditionalView.AddNew();
			return this.dataAccessObject.AddNew();
		}

		void System.ComponentModel.IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			if(useDataAccessWrapper)
				return;
			// Builds the sort expression. Example: property "Name" with Descending gives "Name
			// DESC". SetSort plus Refresh then applies it through InternalAdditionalView.
			string sort = property.Name;
			if(direction == ListSortDirection.Descending)
				sort += " DESC";
			this.SetSort(sort);
			Refresh();
		}

		int System.ComponentModel.IBindingList.Find(PropertyDescriptor property, object key)
		{
			// The extra view answers before the placeholder check.
			if(this.InternalAdditionalView != null)
				return this.InternalAdditionalView.Find(property, key);
			if(useDataAccessWrapper || this.dataAccessObject.GetTableSource() == null)
				return -1;
			// Builds a one-column key from the property name and searches without moving. In
			// non-virtual mode a miss can return the nearest insertion position rather than -1.
			KeyValue sv = new KeyValue(new object[]{key}, this.dataAccessObject.GetTableSource());
			EntityItem[] fields = new EntityItem[]{this.dataAccessObject.GetTableSource().GetColumnList().GetItemByName(property.Name)};
			int index;
			bool exactMatch;
			if(!this.FindRow(sv, fields, false, out index, out exactMatch))
				return -1;
			return index;
		}

		void System.ComponentModel.IBindingList.RemoveIndex(PropertyDescriptor property)
		{
			if(useDataAccessWrapper)
				return;
			if(this.InternalAdditionalView != null)
			{
				this.InternalAdditionalView.RemoveIndex(property);
				return;
			}
			this.dataAccessObject.RemoveIndex(property);
		}

		void System.ComponentModel.IBindingList.RemoveSort()
		{
			if(this.useDataAccessWrapper)
				return;
			// Clears only the pending sort; any pending filter stays. Refresh runs only if a view
			// exists, because that view is where a sort would have been applied.
			this.SetSort("");
			if(this.InternalAdditionalView != null)
				this.Refresh();
		}

		bool System.ComponentModel.IBindingList.AllowEdit
		{
			get
			{
				// With a real list the list decides. Otherwise the schema's EffectiveReadOnly flag
				// decides, and false is returned when there is no schema.
				if(!useDataAccessWrapper)
					return ((IBindingList)dataAccessObject).AllowEdit;
				TableView te = DiagramEntity;
				return te == null ? false : !te.EffectiveReadOnly;
			}
		}
		bool System.ComponentModel.IBindingList.AllowNew
		{
			get
			{
				// Same pattern: the list when attached, else the schema EffectiveAllowAddNew flag,
				// else false.
				if(!useDataAccessWrapper)
					return ((IBindingList)dataAccessObject).AllowNew;
				TableView te = DiagramEntity;
				return te == null ? false : te.EffectiveAllowAddNew;
			}
		}

		bool System.ComponentModel.IBindingList.AllowRemove
		{
			get
			{
				// Same pattern using the schema EffectiveAllowDelete flag.
				if(!useDataAccessWrapper)
					return ((IBindingList)dataAccessObject).AllowRemove;
				TableView te = DiagramEntity;
				return te == null ? false : te.EffectiveAllowDelete;
			}
		}

		bool System.ComponentModel.IBindingList.IsSorted
		{
			get
			{
				// Reports false under the placeholder. Otherwise it reports the extra view's sort
				// state or the attached list's.
				if(this.useDataAccessWrapper)
					return false;
				if(this.InternalAdditionalView != null)
					return this.InternalAdditionalView.IsSorted;
				return ((IBindingList)dataAccessObject).IsSorted;
			}
		}

		ListSortDirection System.ComponentModel.IBindingList.SortDirection
		{
			get
			{
				// Ascending is returned as the neutral answer under the placeholder.
				if(useDataAccessWrapper)
					return ListSortDirection.Ascending;
				if(this.InternalAdditionalView != null)
					return this.InternalAdditionalView.SortDirection;
				return ((IBindingList)dataAccessObject).SortDirection;
			}
		}

		PropertyDescriptor System.ComponentModel.IBindingList.SortProperty
		{
			get
			{
				// No sort property exists under the placeholder.
				if(useDataAccessWrapper)
					return null;
				if(this.InternalAdditionalView != null)
					return this.InternalAdditionalView.SortProperty;
				return ((IBindingList)dataAccessObject).SortProperty;
			}
		}
		bool System.ComponentModel.IBindingList.SupportsChangeNotification
		{
			get
			{
				// Always true, because RaiseListChanged pushes change notifications to
				// subscribers.
				return true;
			}
		}

		bool System.ComponentModel.IBindingList.SupportsSearching
		{
			get
			{
				if(useDataAccessWrapper)
					return false;
				TableView te = DiagramEntity;
				if(te == null)
					return false;
				// Searching is not offered for Virtual and VirtualUnlimited modes, where Find
				// would need the segment cache.
				if(te.DataAccessMode == DataAccessModeEnum.Virtual ||
					te.DataAccessMode == DataAccessModeEnum.VirtualUnlimited)
					return false;
				return true;
			}
		}

		bool System.ComponentModel.IBindingList.SupportsSorting
		{
			get
			{
				if(useDataAccessWrapper)
					return false;
				TableView te = DiagramEntity;
				if(te == null)
					return false;
				// Sorting is refused for the same two virtual modes. The other modes allow
				// ApplySort.
				if(te.DataAccessMode == DataAccessModeEnum.Virtual ||
					te.DataAccessMode == DataAccessModeEnum.VirtualUnlimited)
					return false;
				return true;
			}
		}

		event System.ComponentModel.ListChangedEventHandler System.ComponentModel.IBindingList.ListChanged
		{
			add
			{
				// Subscribers are kept in the private listChanged delegate that RaiseListChanged
				// invokes.
				listChanged += value;
			}

			remove
			{
				listChanged -= value;
			}
		}

		internal void RaiseListChanged(ListChangedType ct, int position)
		{
			// Nothing is raised until a real table source is attached.
			if(this.dataAccessObject.GetTableSource() == null)
				return;
			if(listChanged != null)
			{
				// An ItemChanged with no position cannot be targeted, so it is widened to Reset.
				if(ct == ListChangedType.ItemChanged && position == -1)
					ct = ListChangedType.Reset;
				if(this.InternalAdditionalView != null)
				{
					if(ct == ListChangedType.ItemChanged)
					{
						// Positions arrive as indexes into the attached list and are translated
						// into the view's order. A row filtered out of the view gives -1, and that
						// change is not reported.
						if(position >= 0 && position < this.dataAccessObject.Count)
							position = this.InternalAdditionalView.IndexOf(this.dataAccessObject[position]);
						if(position == -1)
							return;
					}
					else
					{
						// Other change kinds cannot be mapped into the view's order, so they
						// become a full Reset.
						ct = ListChangedType.Reset;
						position = -1;
					}
				}

				// Cleared so the code below can tell whether a handler already raised a position
				// change during the notification.
				this.PositionChangedRaised = false;

				// send the notification
				bool unlocked;
				System.ComponentModel.ListChangedEventArgs args = new ListChangedEventArgs(ct, position);
				try
				{
					// The table source decides whether the notification may go out. EndEditing in
					// finally runs even if a handler throws.
					unlocked = this.dataAccessObject.GetTableSource().ShouldNotify(args);
					if(unlocked)
						listChanged(this, args);
				}
				finally
				{
					this.dataAccessObject.GetTableSource().EndEditing();
				}
				// If no handler raised a position change, a CurrentRowChanged event is raised here
				// instead.
				if(unlocked && !this.PositionChangedRaised)
				{
					CurrentRowChangedEventArgs cea1 = GetCurrentRowChangedEventArgs(false, ct, position, "");
					if(cea1 != null)
						this.OnCurrentRowChanged(cea1);
				}
				// Deletes and resets can change the number of rows, so the virtual cache recounts
				// them.
				if(ct == ListChangedType.ItemDeleted || ct == ListChangedType.Reset)
				{
					VirtualDataSource cache = this.VirtualCache;
					if(cache != null)
						cache.UpdateRowCount();
				}
			}
		}
		#endregion

		#region IList Members
		bool IList.IsFixedSize
		{
			get
			{
				return false;
			}
		}

		bool IList.IsReadOnly
		{
			get
			{
				// Read-only is the inverse of IBindingList.AllowEdit, including the schema
				// fallback.
				return !((IBindingList)this).AllowEdit;
			}
		}

		object IList.this[int index]
		{
			get
			{
				// Reads the extra view first. Otherwise it initializes, so a first access attaches
				// the list.
				if(this.InternalAdditionalView != null)
					return this.InternalAdditionalView[index];
				this.Initialize(true);
				return this.dataAccessObject[index];
			}
			set
			{
				// The setter writes to the view or to the current list without initializing.
				if(this.InternalAdditionalView != null)
					this.InternalAdditionalView[index] = value;
				else
					this.dataAccessObject[index] = value;
			}
		}

		int IList.Add(object value)
		{
			// Returns -1 under the placeholder, meaning nothing was added.
			if(useDataAccessWrapper)
				return -1;
			if(this.InternalAdditionalView != null)
				return this.InternalAdditionalView.Add(value);
			return this.dataAccessObject.Add(value);
		}

		void IList.Clear()
		{
			if(useDataAccessWrapper)
				return;
			if(this.InternalAdditionalView != null)
			{
				this.InternalAdditionalView.Clear();
				return;
			}
			this.dataAccessObject.Clear();
		}

		/// <summary>
		/// Contains and IndexOf skip the placeholder check and ask whichever list is current.
		/// </summary>
		bool IList.Contains(object value)
		{
			if(this.InternalAdditionalView != null)
				return this.InternalAdditionalView.Contains(value);
			return this.dataAccessObject.Contains(value);
		}

		int IList.IndexOf(object value)
		{
			if(this.InternalAdditionalView != null)
				return this.InternalAdditionalView.IndexOf(value);
			return this.dataAccessObject.IndexOf(value);
		}

		void IList.Insert(int index, object value)
		{
			if(useDataAccessWrapper)
				return;
			if(this.InternalAdditionalView != null)
			{
				this.InternalAdditionalView.Insert(index, value);
				return;
			}
			this.dataAccessObject.Insert(index, value);
		}

		void IList.Remove(object value)
		{
			if(useDataAccessWrapper)
				return;
			if(this.InternalAdditionalView != null)
			{
				this.InternalAdditionalView.Remove(value);
				return;
			}
			this.dataAccessObject.Remove(value);
		}

		void IList.RemoveAt(int index)
		{
			if(useDataAccessWrapper)
				return;
			if(this.InternalAdditionalView != null)
			{
				this.InternalAdditionalView.RemoveAt(index);
				return;
			}
			this.dataAccessObject.RemoveAt(index);
		}
		#endregion

		#region ICollection Members

		/// <summary>
		/// Gets the number of rows.
		/// </summary>
		[Browsable(false)]
		public int Count
		{
			get
			{
				// Counts rows in the extra view when it exists. Otherwise it initializes and
				// counts the attached list, which is 0 under an empty placeholder.
				if(this.InternalAdditionalView != null)
					return this.InternalAdditionalView.Count;
				this.Initialize(true);
				return this.dataAccessObject.Count;
			}
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				return false;
			}
		}

		object ICollection.SyncRoot
		{
			get
			{
				// The component itself serves as the lock object.
				return this;
			}
		}

		void ICollection.CopyTo(Array array, int index)
		{
			if(this.InternalAdditionalView != null)
			{
				this.InternalAdditionalView.CopyTo(array, index);
				return;
			}
			this.Initialize(true);
			this.dataAccessObject.CopyTo(array, index);
		}

		/// <summary>
		/// Goes through the explicit ICollection member so that view routing and initialization
		/// apply.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CopyTo(DataItem[] array, int index)
		{
			((ICollection)this).CopyTo(array, index);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int IndexOf(DataItem row)
		{
			// Goes through IList.IndexOf so that the extra view is searched when it exists.
			return ((IList)this).IndexOf(row);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Contains(DataItem row)
		{
			// A row is contained when IndexOf returns 0 or more.
			return this.IndexOf(row) >= 0;
		}
		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Enumerates the extra view when it exists. Otherwise it initializes first, like the
		/// indexer.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			if(this.InternalAdditionalView != null)
				return this.InternalAdditionalView.GetEnumerator();
			this.Initialize(true);
			return this.dataAccessObject.GetEnumerator();
		}
		#endregion

		#endregion

		#region component overrides
		protected override void Dispose(bool disposing)
		{
			// Unregisters from the dataset whether called from Dispose or a finalizer. The extra
			// view is detached only when disposing.
			if (InternalDataSet != null)
			{
				InternalDataSet.UnregisterTableSource(this);
			}
			if (disposing)
			{
				if (this.InternalAdditionalView != null)
				{
					this.InternalAdditionalView.Detach();
					this.InternalAdditionalView = null;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Hook that Initialize calls when forceToEndInit is true, before it looks up the table.
		/// </summary>
		protected virtual void RefreshStructure()
		{
			if(InternalDataSet != null)
				InternalDataSet.RefreshStructure();
		}

		protected override void OnFormClosed(object sender, EventArgs e)
		{
			// With UpdateLeavingRow set, closing the form sends pending changes through Update.
			if (UpdateLeavingRow)
			{
				Update(true, false, null, -1);
			}
		}
		#endregion

		#region public members

		#region Move methods

		/// <summary>
		/// Moves to the first row.
		/// </summary>
		[LocalizedDescription("C1DataTableSource.MoveFirst", "Moves to the first row.")]
		[LocalizedCategory("Data")]
		public bool MoveFirst()
		{
			// Each Move method throws when DataTable is null (no dataset, or no schema yet). It
			// returns false when the move cannot be made.
			if (this.DataTable == null)
				throw new System.InvalidOperationException(Messages.ClosedObjectOperationError);
			return this.Move(true, false);
		}
		/// <summary>
		/// Moves to the last row.
		/// </summary>
		[LocalizedDescription("C1DataTableSource.MoveLast", "Moves to the last row.")]
		[LocalizedCategory("Data")]
		public bool MoveLast()
		{
			if (this.DataTable == null)
				throw new System.InvalidOperationException(Messages.ClosedObjectOperationError);
			return this.Move(false, true);
		}
		/// <summary>
		/// Moves to the next row.
		/// </summary>
		[LocalizedDescription("C1DataTableSource.MoveNext", "Moves to the next row.")]
		[LocalizedCategory("Data")]
		public bool MoveNext()
		{
			if (this.DataTable == null)
				throw new System.InvalidOperationException(Messages.ClosedObjectOperationError);
			return this.Move(1);
		}
		/// <summary>
		/// Moves to the previous row.
		/// </summary>
		[LocalizedDescription("C1DataTableSource.MovePrevious", "Moves to the previous row.")]
		[LocalizedCategory("Data")]
		public bool MovePrevious()
		{
			if (this.DataTable == null)
				throw new System.InvalidOperationException(Messages.ClosedObjectOperationError);
			return this.Move(-1);
		}
		#endregion

		#region Seek methods

		/// <summary>
		/// Seeks a row by its primary key values.
		/// </summary>
		[LocalizedDescription("C1DataTableSource.Seek", "Seeks a row by its primary key values.")]
		[LocalizedCategory("Data")]
		public bool Seek(object[] key, out bool exactMatch)
		{
			C1DataTable table = this.DataTable;
			if(table == null)
				throw new System.InvalidOperationException(Messages.ClosedObjectOperationError);

			int position;
			// Uses every rowset column as a key field and moves to the result. On success a false
			// exactMatch means the position is the nearest row, not an equal one.
			return this.FindRow(new KeyValue(key, table.InternalRowset), table.InternalRowset.GetColumns(),
				true, out position, out exactMatch);
		}

		#endregion

		protected override bool HandlePositionChanged()
		{
			// Returns false only when the base handler rejects the change. Otherwise it returns
			// true.
			if(!base.HandlePositionChanged())
				return false;
			// A pending deferred move has not been applied yet, so no second one is scheduled.
			if(this.positionTimerForBinding != null)
				return true;
			C1DataTable ct = this.DataTable;
			if(ct == null)
				return true;
			RowsetBase rowset = ct.InternalRowset;
			VirtualDataSource vc = rowset.GetSegments();
			if(vc == null)
				return true;
			// Asks the segment cache to bring the requested position into its loaded rows. The
			// return value is the row index to bind, or -1.
			positionForBinding = vc.MoveToRow(this.CurrencyManager.Position);
			if(positionForBinding == -1)
				return true;
			// Resets the rowset so bound controls reload the segment. The binding position is then
			// reapplied on a later timer tick, not inside this notification.
			rowset.GetItems().RaiseListChanged(ChangeOrigin.Local, ListChangedType.Reset, -1);
			// Values below -1 also stop here, after the Reset, without scheduling a move.
			if(positionForBinding < 0)
				return true;
			this.positionTimerForBinding = new Timer();
			this.positionTimerForBinding.Interval = 20;
			this.positionTimerForBinding.Tick += new EventHandler(this.PositionTimerForBindingProc);
			this.positionTimerForBinding.Enabled = true;
			return true;
		}

		private void PositionTimerForBindingProc(object sender, EventArgs e)
		{
			if(this.positionTimerForBinding == null)
				return;
			// The timer is one-shot: it is disabled and disposed before any other work.
			this.positionTimerForBinding.Enabled = false;
			this.positionTimerForBinding.Dispose();
			this.positionTimerForBinding = null;
			if(this.CurrencyManager == null)
				return;
			C1DataTable ct = this.DataTable;
			// The position is range-checked against the current row count at tick time, because
			// rows may have changed since the move was scheduled.
			if(ct == null || positionForBinding < 0 || positionForBinding >= ct.Rows.Count)
				return;
			// The InternalChange counter is raised around the assignment and restored in finally
			// even if the position setter throws.
			InternalChange++;
			try
			{
				this.CurrencyManager.Position = positionForBinding;
			}
			finally
			{
				this.InternalChange--;
			}
		}

		internal void AttachAdapter(DataItemList list)
		{
			// The old list is detached when a different list, or null, replaces it.
			if(dataAccessObject != null && dataAccessObject.GetTableSource() != null && (object)list != (object)dataAccessObject)
				dataAccessObject.RemoveTableSource(this);
			if(list != null)
			{
				dataAccessObject = list;
				dataAccessObject.AddTableSource(this);
				// A real list turns off the placeholder mode.
				useDataAccessWrapper = false;
				return;
			}
			// With null, a fresh placeholder is created unless one is already in place, in which
			// case it is reused.
			if(dataAccessObject == null || !useDataAccessWrapper)
				dataAccessObject = new DataItemList(null);
			useDataAccessWrapper = true;
		}

		internal bool FindRow(KeyValue key, EntityItem[] fields, bool moveTo, out int position, out bool exactMatch)
		{
			// Outputs are reset first, so a false return leaves position -1 and exactMatch false.
			position = -1;
			exactMatch = false;
			C1DataTable table = this.DataTable;
			if(table == null)
				throw new NotSupportedException();
			VirtualDataSource cache = this.VirtualCache;
			if(cache == null)
			{
				if(table.Rows.Count == 0)
					return false;
				// FindRowIndex returns the match index, or the complement of the insertion point.
				// Example: -3 gives ~(-3) = 2, the row where the key would fall.
				int found = table.InternalRowset.GetItems().FindRowIndex(key.Values, fields, (KeyIndex)null, false);
				exactMatch = found >= 0;
				int index = found >= 0 ? found : ~found;
				// An insertion point past the last row means no row at or after the key, so the
				// search fails.
				if(index >= table.InternalRowset.GetItems().Count)
					return false;
				position = index;
			}
			else
			{
				if(cache.GetSortColumns() == null)
					throw new InvalidOperationException(Messages.ClosedObjectOperationError);
				// In virtual mode the key must hold one value per cache sort column. Example: two
				// sort columns with one value throws ArgumentException.
				if(key.Values == null || key.Values.Length != cache.GetSortColumns().Length)
					throw new ArgumentException("The search key must consist of " + cache.GetSortColumns().Length.ToString() + " field values.", "key");
				if(!cache.LocateRow(key, out exactMatch))
					return false;
				position = cache.GetCurrentRow();
			}
			if(moveTo)
			{
				// When moving, the CurrencyManager, CurrentRowNum and the cache's scroll position
				// are brought to the found row.
				if(CurrencyManager != null && CurrencyManager.Position != position)
					CurrencyManager.Position = position;
				CurrentRowNum = position;
				if(cache != null)
					cache.SyncScrollPosition();
			}
			return true;
		}

		protected void InitBegin()
		{
			// Call InitBegin before InitEnd. In between, setting DataSet or TableView does not
			// initialize.
			this.initCompleted = false;
		}

		protected void InitEnd()
		{
			this.initCompleted = true;
			// Clearing bInit makes Initialize rebuild. Web components skip the reload.
			this.bInit = false;
			if(DataSet != null && !DataSet.IsWebComponent)
			{
				this.Initialize(true);
				Refresh();
			}
		}

		internal void ReloadRows()
		{
			// Release clears bInit, so Initialize really reattaches before the Refresh.
			this.Release();
			this.Initialize(true);
			Refresh();
		}

		[LocalizedCategory("Data")]
		[LocalizedDescription("C1DataTableSource.AsyncFetchComplete", "Fired in DataAccessMode = VirtualAutomatic, when all rows are fetched.")]
		public event EventHandler AsyncFetchComplete;

		#region listener for columns events (new syntax)

		/// <summary>
		/// Fired before a field value is set.
		/// </summary>
		[LocalizedDescription("C1DataTableSource.BeforeFieldChange", "Fired before a field value is set.")]
		[LocalizedCategory("Modification")]
		public event FieldChangeEventHandler BeforeFieldChange;
		/// <summary>
		/// Fired after a field value is set.
		/// </summary>
		[LocalizedDescription("C1DataTableSource.AfterFieldChange", "Fired after a field value is set.")]
		[LocalizedCategory("Modification")]
		public event FieldChangeEventHandler AfterFieldChange;
		/// <summary>
		/// Fired before a new (empty) row is added.
		/// </summary>
		[LocalizedDescription("C1DataTableSource.BeforeAddNew", "Fired before a new (empty) row is added.")]
		[LocalizedCategory("AddNew")]
		public event RowChangeEventHandler BeforeAddNew;
		/// <summary>
		/// Fired after a new (empty) row is added.
		/// </summary>
		[LocalizedDescription("C1DataTableSource.AfterAddNew", "Fired after a new (empty) row is added.")]
		[LocalizedCategory("AddNew")]
		public event RowChangeEventHandler AfterAddNew;
		/// <summary>
		/// Fired when all changes initiated by a field change are done and handled by the business logic code.
		/// </summary>
		[LocalizedDescription("C1DataTableSource.AfterChanges", "Fired when all changes initiated by a field change are done and handled by the business logic code.")]
		[LocalizedCategory("Modification")]
		public event RowChangeEventHandler AfterChanges;
		/// <summary>
		/// Fired when the user starts editing a row, before the row enters edit mode.  
		/// </summary>
		[LocalizedDescription("C1DataTableSource.BeforeBeginEdit", "Fired when the user starts editing a row, before the row enters edit mode.")]
		[LocalizedCategory("Edit")]
		public event RowChangeEventHandler BeforeBeginEdit;
		/// <summary>
		/// Fired when the user starts editing a row, after the row enters edit mode.  
		/// </summary>
		[LocalizedDescription("C1DataTableSource.AfterBeginEdit", "Fired when the user starts editing a row, after the row enters edit mode.")]
		[LocalizedCategory("Edit")]
		public event RowChangeEventHandler AfterBeginEdit;
		/// <summary>
		/// Fired when the user finishes editing a row, before the row leaves edit mode.  
		/// </summary>
		[LocalizedDescription("C1DataTableSource.BeforeEndEdit", "Fired when the user finishes editing a row, before the row leaves edit mode.")]
		[LocalizedCategory("Edit")]
		public event RowChangeEventHandler BeforeEndEdit;
		/// <summary>
		/// Fired when the user finishes editing a row, after the row leaves edit mode.  
		/// </summary>
		[LocalizedDescription("C1DataTableSource.AfterEndEdit", "Fired when the user finishes editing a row, after the row leaves edit mode.")]
		[LocalizedCategory("Edit")]
		public event RowChangeEventHandler AfterEndEdit;
		/// <summary>
		/// Fired when the user cancels editing a row, before reverting the changes made to the row.  
		/// </summary>
		[LocalizedDescription("C1DataTableSource.BeforeCancelEdit", "Fired when the user cancels editing a row, before reverting the changes made to the row.")]
		[LocalizedCategory("Edit")]
		public event RowChangeEventHandler BeforeCancelEdit;
		/// <summary>
		/// Fired when the user cancels editing a row, after reverting the changes made to the row.  
		/// </summary>
		[LocalizedDescription("C1DataTableSource.AfterCancelEdit", "Fired when the user cancels editing a row, after reverting the changes made to the row.")]
		[LocalizedCategory("Edit")]
		public event RowChangeEventHandler AfterCancelEdit;
		/// <summary>
		/// Fired before a newly added row becomes a regular row in the rowset, that is, 
		/// when its primary key and other required (AllowDbNull=false) fields are specified.  
		/// </summary>
		[LocalizedDescription("C1DataTableSource.BeforeEndAddNew", "Fired before a newly added row becomes a regular row in the rowset, that is, when its primary key and other required (AllowDbNull=false) fields are specified.")]
		[LocalizedCategory("AddNew")]
		public event RowChangeEventHandler BeforeEndAddNew;
		/// <summary>
		/// Fired after a newly added row becomes a regular row in the rowset, that is, 
		/// when its primary key and other required (AllowDbNull = False) fields are specified.  
		/// </summary>
		[LocalizedDescription("C1DataTableSource.AfterEndAddNew", "Fired after a newly added row becomes a regular row in the rowset, that is, when its primary key and other required (AllowDbNull = False) fields are specified.")]
		[LocalizedCategory("AddNew")]
		public event RowChangeEventHandler AfterEndAddNew;
		/// <summary>
		/// Fired before first change is made to a row (a field value changes) after the row last entered edit mode.  
		/// </summary>
		[LocalizedDescription("C1DataTableSource.BeforeFirstChange", "Fired before first change is made to a row (a field value changes) after the row last entered edit mode.")]
		[LocalizedCategory("Edit")]
		public event RowChangeEventHandler BeforeFirstChange;
		/// <summary>
		/// Fired after first change is made to a row (a field value changes) after the row last entered edit mode.  
		/// </summary>
		[LocalizedDescription("C1DataTableSource.AfterFirstChange", "Fired after first change is made to a row (a field value changes) after the row last entered edit mode.")]
		[LocalizedCategory("Edit")]
		public event RowChangeEventHandler AfterFirstChange;
		/// <summary>
		/// Fired before a row is deleted.  
		/// </summary>
		[LocalizedDescription("C1DataTableSource.BeforeDelete", "Fired before a row is deleted.")]
		[LocalizedCategory("Delete")]
		public event RowChangeEventHandler BeforeDelete;
		/// <summary>
		/// Fired after a row is deleted.  
		/// </summary>
		[LocalizedDescription("C1DataTableSource.AfterDelete", "Fired after a row is deleted.")]
		[LocalizedCategory("Delete")]
		public event RowChangeEventHandler AfterDelete;
		/// <summary>
		/// Protected event that OnUpdateError raises instead of the base behaviour.
		/// </summary>
		protected event ErrorEventHandler UpdateErrorEventField;
		#endregion
		#region coreevents related
		
		/// <summary>
		/// Specifies whether data position changes, that is, changes caused by navigation to the other row, is data entry operation.  
		/// </summary>
		protected internal virtual bool TraceDataSetNavigation
		{
			// False here, so RequestNavigation does nothing unless a subclass overrides this.
			get{return false;}
		}

		internal bool RequestNavigation(CurrencyManager cm, string tableViewName, int newPosition)
        {
            if (!this.TraceDataSetNavigation)
                return false;
			// No work is done when the position does not change. The method always returns false.
			int oldPosition = cm.Position;
			if(oldPosition == newPosition)
				return false;
			this.TriggerPositionChanged(newPosition, cm, tableViewName);
            if (this.updateLeavingRow && newPosition >= 0 && oldPosition >= 0)
            {
				C1DataTable table = this.DataTable;
				// An Added or Detached row is not updated on leaving. Example: old row 3 Modified
				// and new row 4 → immediate update. Old row Added → no update.
				bool untrackableState = 
					(oldPosition >= 0 && oldPosition < table.Rows.Count) ?
					((table.Rows[oldPosition].RowState == DataRowStateEnum.Added) || 
					(table.Rows[oldPosition].RowState == DataRowStateEnum.Detached)) : false;
				if(!untrackableState)
				{
					NavigationRequest ucd = new NavigationRequest(
						this, true, true, cm, newPosition, 
						ChangeReason.PositionTracking);
					ucd.Update(false, ExecutionModeKind.InternalImmediateUpdate);
				}
            }
			return false;
		}
		#endregion

		protected internal override bool OnUpdateError(Exception ex)
		{
			// With a subscriber, the handler's ShowMessage decides whether a message is shown.
			// Without one, the base class decides.
			if(this.UpdateErrorEventField != null)
			{
				ErrorEventArgs ur = new ErrorEventArgs(ex);
				this.UpdateErrorEventField(this, ur);
				return ur.ShowMessage;
			}
			else
				return base.OnUpdateError (ex);
		}
		#endregion

		#region event syntax implementation
		internal void RaiseAsyncFetchComplete()
		{
			// Raised only when a handler is attached. Each Raise helper below follows the same
			// pattern, passing the data table as sender.
			if (AsyncFetchComplete != null)
				AsyncFetchComplete(this, new EventArgs());
		}

		internal void RaiseBeforeAddNew(C1DataTable changedTable)
		{
			if(this.BeforeAddNew != null)
			{
				// No row exists yet before AddNew, so the event args carry a null row.
				RowChangeEventArgs re = new RowChangeEventArgs(changedTable, (C1DataRow)null, DataRowActionEnum.AddNew, false);
				BeforeAddNew(changedTable, re);
			}
		}
		internal void RaiseBeforeFieldChange(C1DataRow changedRow, int columnIndex, ref object newValue)
		{
			if(this.BeforeFieldChange == null)
				return;
			DataField dc = changedRow.DataTable.Fields[columnIndex];
			object oldValue = null;
			// The old value is the Proposed value while the row is being edited, otherwise the
			// Current value. Detached rows report null.
			if(changedRow.RowState != DataRowStateEnum.Detached)
			{
				// use proposed version th get old value (if set)
				if(changedRow.HasVersion(DataRowVersionEnum.Proposed))
					oldValue = changedRow[dc, DataRowVersionEnum.Proposed];
				else
					oldValue = changedRow[dc, DataRowVersionEnum.Current];
			}
			FieldChangeEventArgs fea = new FieldChangeEventArgs(changedRow.DataTable, changedRow,
				dc, newValue, oldValue);
			BeforeFieldChange(changedRow.DataTable, fea);
			// Handlers may replace NewValue, and the replacement is returned to the caller through
			// ref.
			newValue = fea.NewValue;
		}
		internal void RaiseAfterFieldChange(C1DataRow changedRow, int columnIndex, object newValue, object oldValue)
		{
			if(this.AfterFieldChange == null)
				return;
			FieldChangeEventArgs fea = new FieldChangeEventArgs(changedRow.DataTable, changedRow,
				changedRow.DataTable.Fields[columnIndex], newValue, oldValue);
			this.AfterFieldChange(changedRow.DataTable, fea);
		}
		internal void RaiseAfterChanges(C1DataRow changedRow)
		{
			if(this.AfterChanges != null)
			{
				RowChangeEventArgs rcea = new RowChangeEventArgs(changedRow.DataTable, changedRow, DataRowActionEnum.AfterChanges, false);
				this.AfterChanges(changedRow.DataTable, rcea);
			}
		}
		internal void RaiseBeforeBeginEdit(C1DataRow changedRow)
		{
			if(this.BeforeBeginEdit != null)
			{
				RowChangeEventArgs rcea = new RowChangeEventArgs(changedRow.DataTable, changedRow, DataRowActionEnum.BeginEdit, false);
				this.BeforeBeginEdit(changedRow.DataTable, rcea);
			}
		}
		internal void RaiseAfterBeginEdit(C1DataRow changedRow)
		{
			if(this.AfterBeginEdit != null)
			{
				RowChangeEventArgs rcea = new RowChangeEventArgs(changedRow.DataTable, changedRow, DataRowActionEnum.BeginEdit, false);
				this.AfterBeginEdit(changedRow.DataTable, rcea);
			}
		}
		internal void RaiseBeforeEndEdit(C1DataRow changedRow, bool managedOnly)
		{
			if(this.BeforeEndEdit != null)
			{
				// managedOnly is passed through unchanged to the BeforeEndEdit handlers.
				RowChangeEventArgs rcea = new RowChangeEventArgs(changedRow.DataTable, changedRow, DataRowActionEnum.EndEdit, managedOnly);
				this.BeforeEndEdit(changedRow.DataTable, rcea);
			}
		}
		internal void RaiseAfterEndEdit(C1DataRow changedRow, bool managedOnly)
		{
			if(this.AfterEndEdit != null)
			{
				RowChangeEventArgs rcea = new RowChangeEventArgs(changedRow.DataTable, changedRow, DataRowActionEnum.EndEdit, managedOnly);
				this.AfterEndEdit(changedRow.DataTable, rcea);
			}
		}
		internal void RaiseBeforeCancelEdit(C1DataRow changedRow)
		{
			if(this.BeforeCancelEdit != null)
			{
				RowChangeEventArgs rcea = new RowChangeEventArgs(changedRow.DataTable, changedRow, DataRowActionEnum.CancelEdit, false);
				this.BeforeCancelEdit(changedRow.DataTable, rcea);
			}
		}
		internal void RaiseAfterCancelEdit(C1DataRow changedRow)
		{
			if(this.AfterCancelEdit != null)
			{
				RowChangeEventArgs rcea = new RowChangeEventArgs(changedRow.DataTable, changedRow, DataRowActionEnum.CancelEdit, false);
				this.AfterCancelEdit(changedRow.DataTable, rcea);
			}
		}
		internal void RaiseBeforeEndAddNew(C1DataRow changedRow)
		{
			if(this.BeforeEndAddNew != null)
			{
				RowChangeEventArgs rcea = new RowChangeEventArgs(changedRow.DataTable, changedRow, DataRowActionEnum.EndAddNew, false);
				this.BeforeEndAddNew(changedRow.DataTable, rcea);
			}
		}
		internal void RaiseAfterEndAddNew(C1DataRow changedRow)
		{
			if(this.AfterEndAddNew != null)
			{
				RowChangeEventArgs rcea = new RowChangeEventArgs(changedRow.DataTable, changedRow, DataRowActionEnum.EndAddNew, false);
				this.AfterEndAddNew(changedRow.DataTable, rcea);
			}
		}
		internal void RaiseBeforeFirstChange(C1DataRow changedRow)
		{
			if(this.BeforeFirstChange != null)
			{
				RowChangeEventArgs rcea = new RowChangeEventArgs(changedRow.DataTable, changedRow, DataRowActionEnum.FirstChange, false);
				this.BeforeFirstChange(changedRow.DataTable, rcea);
			}
		}
		internal void RaiseAfterFirstChange(C1DataRow changedRow)
		{
			if(this.AfterFirstChange != null)
			{
				RowChangeEventArgs rcea = new RowChangeEventArgs(changedRow.DataTable, changedRow, DataRowActionEnum.FirstChange, false);
				this.AfterFirstChange(changedRow.DataTable, rcea);
			}
		}
		internal void RaiseAfterAddNew(C1DataRow changedRow, C1DataRow parentRow)
		{
			if(this.AfterAddNew != null)
			{
				// AfterAddNew also carries the parent row supplied by the caller.
				RowChangeEventArgs re = new RowChangeEventArgs(changedRow.DataTable, changedRow, parentRow, DataRowActionEnum.AddNew, false);
				AfterAddNew(changedRow.DataTable, re);
			}
		}

		internal void RaiseBeforeDelete(C1DataRow deletedRow)
		{
			if(this.BeforeDelete != null)
			{
				RowChangeEventArgs re = new RowChangeEventArgs(deletedRow.DataTable, deletedRow, DataRowActionEnum.Delete, false);
				BeforeDelete(deletedRow.DataTable, re);
			}
		}
		internal void RaiseAfterDelete(C1DataRow deletedRow, object[] oldValues)
		{
			if(this.AfterDelete != null)
			{
				// AfterDelete passes on the caller's oldValues array with the deleted row.
				RowChangeEventArgs re = new RowChangeEventArgs(deletedRow.DataTable, deletedRow, oldValues, DataRowActionEnum.Delete, false);
				AfterDelete(deletedRow.DataTable, re);
			}
		}

		#endregion

		/// <summary>
		/// Called when the component is about to get children rows, or their count 
		/// during navigation within virtualized hierarchy.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="list"></param>
		/// <param name="relationName"></param>
		protected internal virtual void OnGetChildRows(C1DataRow row, ref ArrayList list, string relationName)
		{
		}

		/// <summary>
		/// Called when the component is about to get parent row during navigation 
		/// within virtualized hierarchy.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="relationName"></param>
		/// <returns></returns>
		protected internal virtual C1DataRow OnGetParentRow(C1DataRow row, string relationName)
		{
			// Returns null by default, and OnGetChildRows leaves the list unchanged. Subclasses
			// supply the virtual hierarchy.
			return null;
		}

		#region helpers
		private void Initialize(bool forceToEndInit)
		{
			if(this.bInit)
				return;
			// Always starts from a clean state: the previous attachment is released before
			// reattaching.
			this.Release();
			if(forceToEndInit)
				this.RefreshStructure();
			// Attaches only when the dataset is filled with schema and has a table with this name.
			if(this.InternalDataSet != null && this.InternalDataSet.FilledWithSchema)
			{
				C1DataTable ct = this.InternalDataSet.GetDataTable(tableViewName);
				if(ct != null)
				{
					ct.AddDataTableSource(this);
					this.AttachAdapter(ct.InternalRowset.GetItems());
				}
			}
			// bInit is set even when no table was found, so later calls do not retry until Release
			// or InitEnd clears it.
			this.bInit = true;
		}

		private void Release()
		{
			this.bInit = false;
			if(dataAccessObject != null && dataAccessObject.GetTableSource() != null)
			{
				// Unregisters from the table before the placeholder replaces the list.
				dataAccessObject.GetTableSource().GetExtendedTable().RemoveDataTableSource(this);
			}
			this.AttachAdapter((DataItemList)null);
		}

		private bool Move(bool first, bool last)
		{
			int pos = this.CurrentRowNum;
			VirtualDataSource cache = this.VirtualCache;
			if(cache == null)
			{
				int rowCount = this.Count;
				if(rowCount == 0)
					return false;
				// Non-virtual: first goes to 0, otherwise to the last row. Example: Count 5 and
				// MoveLast gives 4.
				pos = first ? 0 : rowCount - 1;
			}
			else
			{
				// Virtual: the cache moves to the edge and reports the resulting row.
				if(!cache.MoveToEdge(first, last))
					return false;
				pos = cache.GetCurrentRow();
			}
			if (CurrencyManager != null && CurrencyManager.Position != pos)
			{
				CurrencyManager.Position = pos;
			}
			this.CurrentRowNum = pos;
			return true;
		}

		private bool Move(int offset)
		{
			int pos = this.CurrentRowNum;
			int direction = offset > 0 ? 1 : -1;
			VirtualDataSource cache = this.VirtualCache;
			if(cache == null)
			{
				int rowCount = this.Count;
				if(rowCount == 0)
					return false;
				// Non-virtual moves use only the sign of offset. Example: 5 rows at row 4 with
				// MoveNext gives 5, which is out of range, so false is returned.
				pos += direction;
				if(pos < 0 || pos >= rowCount)
					return false;
			}
			else
			{
				// The segment cache receives the full offset and the current row.
				if(!cache.MoveRelative(offset, pos))
					return false;
				pos = cache.GetCurrentRow();
			}
			if (CurrencyManager != null && CurrencyManager.Position != pos)
			{
				CurrencyManager.Position = pos;
			}
			this.CurrentRowNum = pos;
			return true;
		}
		#endregion
		#region public members

		/// <summary>
		/// Gets the <see cref="C1.Data.SchemaObjects.Diagram">Diagram</see> object representing the schema of you database.
		/// </summary>
		protected internal Diagram Diagram
		{
			get
			{
				if(InternalDataSet == null)
					return null;
				return InternalDataSet.Diagram;
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="C1DataSet"/> object to be used in <see cref="C1DataTableSource"/>.
		/// </summary>
		protected internal C1DataSet DataSet
		{
			get {return this.InternalDataSet;}
			set
			{
				// Compares references. Release runs only on a real change, but registration is
				// redone on every set.
				bool changed = (object)value != (object)this.InternalDataSet;
				if(changed)
					Release();
				if(InternalDataSet != null)
					InternalDataSet.UnregisterTableSource(this);
				InternalDataSet = value;
				if(InternalDataSet != null)
				{
					InternalDataSet.RegisterTableSource(this);
					// Initializes only when the dataset changed, outside InitBegin/InitEnd, and
					// while the new dataset is not initializing.
					if(changed && this.initCompleted && !this.InternalDataSet.Initializing)
					{
						Initialize(true);
						Refresh();
					}
				}
			}
		}

		internal string TableView
		{
			get{return tableViewName;}
			set
			{
				bool changed = value != tableViewName;
				if(changed)
					Release();
				tableViewName = value;
				if(changed && this.initCompleted && InternalDataSet != null && !this.InternalDataSet.Initializing)
				{
					Initialize(true);
					// A new table view clears the pending sort but keeps the pending filter.
					SetSort("");
					Refresh();
					// Clearing bInit afterwards makes the next Count, indexer or enumerator access
					// run Initialize again.
					bInit = false;
				}
			}
		}
		[DefaultValue(false)]
		[LocalizedCategory("Data")]
		[LocalizedDescription("C1DataTableSource.UpdateLeavingRow", "Gets or sets a value indicating whether modified rows are immediately updated to the database when the end user leaves the row.")]
		public bool UpdateLeavingRow
		{
			// Read by OnFormClosed and RequestNavigation to decide whether to update when a row or
			// form is left.
			get{return updateLeavingRow;}
			set{updateLeavingRow = value;}
		}

		protected internal override bool UpdatingLeavingRow
		{
			// Exposes the same flag to the base component.
			get{return updateLeavingRow;}
		}
		/// <summary>
		/// Gets the data table object containing the data rows.
		/// </summary>
		[Browsable(false)]
		[LocalizedCategory("Data")] 
		[LocalizedDescription("C1DataTableSource.DataTable", "Gets the data table object containing the data rows.")]
		public override C1DataTable DataTable
		{
			get 
			{
				// Stays null until the dataset has been filled with schema.
				if(InternalDataSet == null || !InternalDataSet.FilledWithSchema)
					return null;
				return InternalDataSet.GetDataTable(this.tableViewName); 
			}
		}
		/// <summary>
		/// Gets the C1DataRow object representing the current row.
		/// </summary>
		[LocalizedDescription("C1DataTableSource.CurrentRow", "Gets the C1DataRow object representing the current row.")]
		[LocalizedCategory("Data")]
		[Browsable(false)]
		public C1DataRow CurrentRow
		{
			get
			{
				// Returns null when there are no rows. With an extra view, CurrentRowNum indexes
				// the view and the view item is unwrapped to its row object.
				if(this.Count <= 0)
					return null;
				if(InternalAdditionalView != null)
					return ((DataItem)InternalAdditionalView[CurrentRowNum]).UserRowObj;
				C1DataTable table = this.DataTable;
				if(table == null)
					return null;
				return table.Rows[this.CurrentRowNum];
			}
		}

		internal C1.Data.SchemaObjects.TableView DiagramEntity
		{
			get
			{
				if(InternalDataSet == null)
					return null;
				// Looked up by name on every access, so it follows later TableView changes.
				return InternalDataSet.FindTableView(tableViewName);
			}
		}
		internal VirtualDataSource VirtualCache
		{
			get
			{
				// Null when there is no table or the rowset has no segments. Non-null selects the
				// virtual paths in Move, FindRow and RaiseListChanged.
				C1DataTable table = this.DataTable;
				if(table == null)
					return null;
				RowsetBase local = table.InternalRowset;
				return local.GetSegments();
			}
		}

		internal int InitialVisibleRowCount
		{
			get { return this.visibleRowCount; }
		}
		#endregion

		#region data properties management
		/// <summary>
		/// Data table name to be accessed within the source.
		/// </summary>
		protected string DiagramEntityName
		{
			get
			{
				return this.tableViewName;
			}
			set
			{
				// Goes through the TableView setter, so its release and reinitialization rules
				// apply.
				this.TableView = value;
			}
		}
		#endregion
	}
}
