// Written from its callers (557's entity view source, data source scope, control handlers and designer descriptor;
// 140's data source and view source properties): a data source's view of one query. It loads its base view (the
// client view of an entity set) with its includes, filter and sort descriptors, page size and load size applied
// (through the view loaders), and shows the loaded view through one lasting collection view (DataView). The class
// stands in no part; only what its callers use is here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.Metadata;
using C1.LiveLinq.Threading;
using C1.LiveLinq.Utils;

namespace C1.Data.DataSource
{
	public abstract class ClientViewSource : ISupportInitialize, INotifyPropertyChanged, IControlHandlerSource
	{
		string _nameOverride = string.Empty;
		bool _autoLoad = true;
		string _include = string.Empty;
		int _loadSize;
		int _pageSize;
		bool _moveToFirstOnLoad = true;
		VirtualModeKind _virtualMode;
		FilterDescriptorLogicalOperator _filterOperator;
		int _initDepth;
		bool _loadPending;
		View _baseView;
		ClientCollectionView _dataView;
		IBoundView _boundView;
		ICollectionView _loadedView;
		IDisposable _loading = Disposable.Empty;
		IDisposable _delayedLoad = Disposable.Empty;
		readonly Synced _synced = new Synced();

		protected ClientViewSource()
		{
			CacheTimeout = TimeSpan.FromSeconds(20);
			LoadDelay = TimeSpan.FromMilliseconds(250);
			FilterDescriptors = new FilterDescriptorCollection();
			SortDescriptors = new SortDescriptorCollection();
			FilterDescriptors.CollectionChanged += (s, e) => RebindViewSource(true);
			SortDescriptors.CollectionChanged += (s, e) => RebindViewSource(true);
		}

		#region Properties

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IC1DataSource DataSourceOwner { get; set; }

		[DefaultValue("")]
		public string NameOverride
		{
			get { return _nameOverride; }
			set
			{
				_nameOverride = value ?? string.Empty;
				OnPropertyChanged("NameOverride");
			}
		}

		public virtual string Name
		{
			get { return NameOverride; }
		}

		/// <summary>Whether the view loads by itself, at the start and when what it loads changes.</summary>
		[DefaultValue(true)]
		public bool AutoLoad
		{
			get { return _autoLoad; }
			set { Set(ref _autoLoad, value, "AutoLoad", false); }
		}

		/// <summary>How long entities loaded in virtual mode stay in the cache unchecked.</summary>
		public TimeSpan CacheTimeout { get; set; }

		/// <summary>Property paths of related entities loaded with the view, separated by commas.</summary>
		[DefaultValue("")]
		public string Include
		{
			get { return _include; }
			set { Set(ref _include, value ?? string.Empty, "Include", true); }
		}

		[DefaultValue(0)]
		public int LoadSize
		{
			get { return _loadSize; }
			set { Set(ref _loadSize, value, "LoadSize", true); }
		}

		[DefaultValue(true)]
		public bool MoveToFirstOnLoad
		{
			get { return _moveToFirstOnLoad; }
			set { Set(ref _moveToFirstOnLoad, value, "MoveToFirstOnLoad", false); }
		}

		/// <summary>The items on a page of the view, or 0 for no paging.</summary>
		[DefaultValue(0)]
		public int PageSize
		{
			get { return _pageSize; }
			set { Set(ref _pageSize, value, "PageSize", true); }
		}

		[DefaultValue(VirtualModeKind.None)]
		public VirtualModeKind VirtualMode
		{
			get { return _virtualMode; }
			set { Set(ref _virtualMode, value, "VirtualMode", true); }
		}

		[DefaultValue(FilterDescriptorLogicalOperator.And)]
		public FilterDescriptorLogicalOperator FilterOperator
		{
			get { return _filterOperator; }
			set { Set(ref _filterOperator, value, "FilterOperator", true); }
		}

		/// <summary>The delay before a load started by a change.</summary>
		public TimeSpan LoadDelay { get; set; }

		public FilterDescriptorCollection FilterDescriptors { get; private set; }

		public SortDescriptorCollection SortDescriptors { get; private set; }

		void Set<T>(ref T field, T value, string name, bool rebind)
		{
			if (EqualityComparer<T>.Default.Equals(field, value))
				return;
			field = value;
			OnPropertyChanged(name);
			if (rebind)
				RebindViewSource(true);
		}

		#endregion

		#region The views

		internal abstract View CreateView(out ClientViewSourceException error);

		/// <summary>The view of all the query's items, before the view source's descriptors apply.</summary>
		[Browsable(false)]
		public View BaseView
		{
			get { return _baseView; }
			set
			{
				if (value != null && !(value is IClientView))
					throw new ArgumentException(EMData.ClientViewSource_BaseViewMustBeClientView);
				if (_baseView == value)
					return;
				_loading.Dispose();
				_baseView = value;
				_loadedView = null;
				_boundView = null;
				if (_dataView != null)
					_dataView.ChangeView(null);
				OnPropertyChanged("BaseView");
			}
		}

		/// <summary>Makes the base view again from the owner's scope, where there is one and none is made yet.</summary>
		internal void ComputeIsClientView(bool throwOnError)
		{
			if (_baseView != null)
				return;
			ClientViewSourceException error;
			var view = CreateView(out error);
			if (error != null && throwOnError)
				throw error;
			BaseView = view;
		}

		/// <summary>The type of the view's items.</summary>
		internal virtual Type GetElementType()
		{
			return _baseView != null ? _baseView.ItemType : typeof(object);
		}

		internal Type GetDataType()
		{
			return GetElementType();
		}

		/// <summary>The properties of the items a grid shows.</summary>
		internal virtual IEnumerable<ItemPropertyInfo> GetBrowsableProperties(IEnumerable<ItemPropertyInfo> props)
		{
			return props;
		}

		/// <summary>The loaded view: the base view with the descriptors applied; the base view before a load.</summary>
		public ICollectionView View
		{
			get { return _loadedView ?? _baseView; }
		}

		/// <summary>The lasting collection view that shows whichever view is loaded.</summary>
		public ClientCollectionView DataView
		{
			get { return _dataView ?? (_dataView = new ClientCollectionView(this)); }
		}

		#endregion

		#region Loading

		/// <summary>Loads the view: the base view with the includes, filter and sort descriptors, paging and load
		/// size applied, through the loader of the view source's mode.</summary>
		public void Load()
		{
			LoadCore(false);
		}

		internal void LoadCore(bool refresh)
		{
			_delayedLoad.Dispose();
			_loadPending = false;
			ComputeIsClientView(true);
			if (_baseView == null)
				throw new InvalidOperationException(EMData.ClientViewSource_NoBaseView);
			var filters = FilterDescriptors.Where(f => !Equals(f.Value, f.IgnoredValue)).ToList();
			var sorts = SortDescriptors.Select(s => new SortDescription(s.PropertyPath, s.Direction)).ToList();
			var parameters = new ViewLoaderBase.LoadParameters(_baseView, PageSize, CurrentPageIndex, LoadSize, 0,
				DataExtensions.SplitNames(Include), filters, FilterOperator, sorts, MoveToFirstOnLoad, CultureInfo.CurrentCulture);
			parameters.AdvanceLoad = refresh;
			ViewLoaderBase loader = VirtualMode == VirtualModeKind.None
				? (ViewLoaderBase)new ClientViewLoader()
				: new ClientViewLoader2(VirtualMode == VirtualModeKind.Managed);
			_loading.Dispose();
			View view;
			ClientViewSourceException error;
			_loading = loader.Load(parameters, OnViewLoaded, e => OnPropertyChanged("View"), out view, out error);
			if (error != null)
				throw error;
			if (view != null && _boundView == null)
				OnViewLoaded(new LoadedView(parameters, view));
		}

		int CurrentPageIndex
		{
			get { return _dataView != null && _loadedView is IPaginator ? _dataView.PageIndex : 0; }
		}

		void OnViewLoaded(IBoundView bound)
		{
			_boundView = bound;
			_loadedView = bound.View;
			if (_dataView != null)
				_dataView.ChangeView(bound.View);
			// a page comes from the database in the sort descriptors' order; rows loaded all (or by load size)
			// come in the cache's order, so the loaded view orders them by the descriptors
			var loaded = _loadedView as View;
			if (loaded != null && bound.Schema.PageSize == 0 && VirtualMode == VirtualModeKind.None && bound.Schema.Sorts.Count > 0)
				loaded.OrderBy(bound.Schema.Sorts, bound.Schema.Culture);
			OnPropertyChanged("View");
		}

		/// <summary>The loaded view as a bound view, until the loader tells of its own.</summary>
		class LoadedView : IBoundView
		{
			public LoadedView(ViewLoaderBase.LoadParameters parameters, View view)
			{
				Schema = parameters;
				View = view;
			}

			public ViewLoaderBase.LoadParameters Schema { get; private set; }
			public ICollectionView View { get; private set; }
			public void SetPosition(int position) { }
			public void SetReadOnly(bool readOnly) { }
		}

		/// <summary>Loads again: always where asked explicitly, else where the view loads by itself.</summary>
		internal void RefreshCore(bool isExplicit)
		{
			if (isExplicit || AutoLoad && _loadedView != null)
				LoadCore(true);
		}

		/// <summary>What the view loads has changed: a loaded (or self-loading) view loads again after the load
		/// delay; with rebuild, the base view is made again too.</summary>
		internal void RebindViewSource(bool keepBaseView)
		{
			if (!keepBaseView)
				BaseView = null;
			if (_initDepth > 0)
			{
				_loadPending = true;
				return;
			}
			if (!AutoLoad || DataSourceOwner == null || DataSourceOwner.ClientScope == null || DesignTimeMode)
				return;
			_delayedLoad.Dispose();
			if (LoadDelay <= TimeSpan.Zero)
				Load();
			else
				_delayedLoad = _synced.Post(Load, LoadDelay);
		}

		static bool DesignTimeMode
		{
			get { return C1.Data.Util.DesignTime.IsInDesignMode; }
		}

		/// <summary>Whether another view source of the owner has this one's name.</summary>
		internal bool VerifyDuplicateName()
		{
			if (DataSourceOwner == null || string.IsNullOrEmpty(Name))
				return true;
			return !DataSourceOwner.ViewSources.Cast<ClientViewSource>()
				.Any(vs => !ReferenceEquals(vs, this) && string.Equals(vs.Name, Name, StringComparison.OrdinalIgnoreCase));
		}

		void ISupportInitialize.BeginInit()
		{
			_initDepth++;
		}

		void ISupportInitialize.EndInit()
		{
			if (_initDepth > 0 && --_initDepth == 0 && (_loadPending || AutoLoad && _loadedView == null))
			{
				_loadPending = false;
				if (AutoLoad && DataSourceOwner != null && DataSourceOwner.ClientScope != null && !DesignTimeMode)
					Load();
			}
		}

		#endregion

		#region Virtual mode

		/// <summary>Whether the view in virtual mode waits for the rows to show.</summary>
		public bool IsReset
		{
			get { return _boundView is IScheduledView; }
		}

		/// <summary>Loads the rows from first on, in virtual mode.</summary>
		public void LoadRange(int first, int count)
		{
			var scheduled = _boundView as IScheduledView;
			if (VirtualMode == VirtualModeKind.None || scheduled == null)
				throw new InvalidOperationException(EMData.ClientViewSource_OnlyInVirtualMode);
			scheduled.SetRange(first, count);
		}

		/// <summary>Raised in virtual mode before loaded rows are released: the handler adds the ranges to keep.</summary>
		internal event Action<RangeRequestArgs> ItemsReleasing
		{
			add
			{
				var scheduled = _boundView as IScheduledView;
				if (scheduled != null)
					scheduled.ValueChanged += value;
			}
			remove
			{
				var scheduled = _boundView as IScheduledView;
				if (scheduled != null)
					scheduled.ValueChanged -= value;
			}
		}

		#endregion

		#region IControlHandlerSource

		public ClientScope Scope
		{
			get { return DataSourceOwner != null ? DataSourceOwner.ClientScope : null; }
		}

		public LookupInfo GetLookupInfo(string propertyName)
		{
			var source = View as IControlHandlerSource;
			if (source != null)
				return source.GetLookupInfo(propertyName);
			return Scope == null ? null : LookupInfo.GetFrom(Scope, GetElementType(), propertyName);
		}

		public IDisposable AttachControlHandler(object control, BaseControlHandler handler)
		{
			var source = View as IControlHandlerSource;
			return source != null ? source.AttachControlHandler(control, handler) : Disposable.Empty;
		}

		#endregion

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}
	}

	/// <summary>
	/// The lasting collection view of a view source: it shows the view source's loaded view, whichever it is, and
	/// keeps its sort, filter, current item and page as loads replace it.
	/// </summary>
	public class ClientCollectionView : ICollectionView, IEditableCollectionView, IList, ITypedList, IBindingListView, ICancelAddNew, INotifyPropertyChanged
	{
		readonly ClientViewSource _source;
		readonly CollectionViewWrapper _view;

		internal ClientCollectionView(ClientViewSource source)
		{
			_source = source;
			_view = new CollectionViewWrapper(this);
			if (source.View != null)
				ChangeView(source.View);
		}

		internal void ChangeView(ICollectionView view)
		{
			_view.ChangeView(view, view as IPaginator);
		}

		/// <summary>The view source this view shows.</summary>
		public IControlHandlerSource UnderlyingCollection
		{
			get { return _source; }
		}

		public void Load()
		{
			_source.Load();
		}

		public int PageIndex { get { return _view.PageIndex; } }
		public int PageSize { get { return _view.PageSize; } set { _view.PageSize = value; } }
		public int PageCount { get { return _view.PageCount; } }
		public int TotalItemCount { get { return _view.TotalItemCount; } }
		public bool MoveToPage(int index) { return _view.MoveToPage(index); }

		#region ICollectionView

		public IDisposable DeferRefresh() { return _view.DeferRefresh(); }
		public bool CanFilter { get { return _view.CanFilter; } }
		public bool CanGroup { get { return _view.CanGroup; } }
		public bool CanSort { get { return _view.CanSort; } }
		public bool Contains(object item) { return _view.Contains(item); }
		public CultureInfo Culture { get { return _view.Culture; } set { _view.Culture = value; } }
		public object CurrentItem { get { return _view.CurrentItem; } }
		public int CurrentPosition { get { return _view.CurrentPosition; } }
		public Predicate<object> Filter { get { return _view.Filter; } set { _view.Filter = value; } }
		public ObservableCollection<GroupDescription> GroupDescriptions { get { return _view.GroupDescriptions; } }
		public ReadOnlyObservableCollection<object> Groups { get { return _view.Groups; } }
		public bool IsCurrentAfterLast { get { return _view.IsCurrentAfterLast; } }
		public bool IsCurrentBeforeFirst { get { return _view.IsCurrentBeforeFirst; } }
		public bool IsEmpty { get { return _view.IsEmpty; } }
		public bool MoveCurrentTo(object item) { return _view.MoveCurrentTo(item); }
		public bool MoveCurrentToFirst() { return _view.MoveCurrentToFirst(); }
		public bool MoveCurrentToLast() { return _view.MoveCurrentToLast(); }
		public bool MoveCurrentToNext() { return _view.MoveCurrentToNext(); }
		public bool MoveCurrentToPosition(int position) { return _view.MoveCurrentToPosition(position); }
		public bool MoveCurrentToPrevious() { return _view.MoveCurrentToPrevious(); }
		public void Refresh() { _view.Refresh(); }
		public SortDescriptionCollection SortDescriptions { get { return _view.SortDescriptions; } }
		public IEnumerable SourceCollection { get { return _view.SourceCollection; } }
		public IEnumerator GetEnumerator() { return _view.GetEnumerator(); }
		public event EventHandler CurrentChanged { add { _view.CurrentChanged += value; } remove { _view.CurrentChanged -= value; } }
		public event CurrentChangingEventHandler CurrentChanging { add { _view.CurrentChanging += value; } remove { _view.CurrentChanging -= value; } }
		public event NotifyCollectionChangedEventHandler CollectionChanged { add { _view.CollectionChanged += value; } remove { _view.CollectionChanged -= value; } }
		public event PropertyChangedEventHandler PropertyChanged { add { _view.PropertyChanged += value; } remove { _view.PropertyChanged -= value; } }

		#endregion

		#region IEditableCollectionView

		public object AddNew() { return _view.AddNew(); }
		public void CommitNew() { _view.CommitNew(); }
		public void CancelNew() { _view.CancelNew(); }
		public void RemoveAt(int index) { _view.RemoveAt(index); }
		public void Remove(object item) { _view.Remove(item); }
		public void EditItem(object item) { _view.EditItem(item); }
		public void CommitEdit() { _view.CommitEdit(); }
		public void CancelEdit() { _view.CancelEdit(); }
		public NewItemPlaceholderPosition NewItemPlaceholderPosition { get { return _view.NewItemPlaceholderPosition; } set { _view.NewItemPlaceholderPosition = value; } }
		public bool CanAddNew { get { return _view.CanAddNew; } }
		public bool IsAddingNew { get { return _view.IsAddingNew; } }
		public object CurrentAddItem { get { return _view.CurrentAddItem; } }
		public bool CanRemove { get { return _view.CanRemove; } }
		public bool CanCancelEdit { get { return _view.CanCancelEdit; } }
		public bool IsEditingItem { get { return _view.IsEditingItem; } }
		public object CurrentEditItem { get { return _view.CurrentEditItem; } }

		#endregion

		#region IList, ITypedList

		public int Count { get { return _view.Count; } }
		public int IndexOf(object value) { return _view.IndexOf(value); }
		public object this[int index] { get { return _view[index]; } set { _view[index] = value; } }
		int IList.Add(object value) { return _view.Add(value); }
		void IList.Clear() { _view.Clear(); }
		void IList.Insert(int index, object value) { _view.Insert(index, value); }
		bool IList.IsReadOnly { get { return _view.IsReadOnly; } }
		bool IList.IsFixedSize { get { return _view.IsFixedSize; } }
		void ICollection.CopyTo(Array array, int index) { _view.CopyTo(array, index); }
		object ICollection.SyncRoot { get { return _view.SyncRoot; } }
		bool ICollection.IsSynchronized { get { return _view.IsSynchronized; } }

		/// <summary>The properties of the view's items that the view source shows.</summary>
		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			var properties = _view.GetItemProperties(listAccessors);
			if (listAccessors != null && listAccessors.Length > 0)
				return properties;
			var infos = properties.Cast<PropertyDescriptor>().Select(p => new ItemPropertyInfo(p.Name, p.PropertyType, p));
			var names = new HashSet<string>(_source.GetBrowsableProperties(infos).Select(i => i.Name));
			return new PropertyDescriptorCollection(properties.Cast<PropertyDescriptor>().Where(p => names.Contains(p.Name)).ToArray());
		}

		public string GetListName(PropertyDescriptor[] listAccessors) { return _source.Name; }

		#endregion

		#region IBindingListView

		IBindingListView BindingList { get { return _view; } }
		bool IBindingList.AllowNew { get { return BindingList.AllowNew; } }
		object IBindingList.AddNew() { return BindingList.AddNew(); }
		bool IBindingList.AllowEdit { get { return BindingList.AllowEdit; } }
		bool IBindingList.AllowRemove { get { return BindingList.AllowRemove; } }
		bool IBindingList.SupportsChangeNotification { get { return BindingList.SupportsChangeNotification; } }
		bool IBindingList.SupportsSearching { get { return BindingList.SupportsSearching; } }
		bool IBindingList.SupportsSorting { get { return BindingList.SupportsSorting; } }
		bool IBindingList.IsSorted { get { return BindingList.IsSorted; } }
		PropertyDescriptor IBindingList.SortProperty { get { return BindingList.SortProperty; } }
		ListSortDirection IBindingList.SortDirection { get { return BindingList.SortDirection; } }
		void IBindingList.AddIndex(PropertyDescriptor property) { BindingList.AddIndex(property); }
		void IBindingList.RemoveIndex(PropertyDescriptor property) { BindingList.RemoveIndex(property); }
		void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction) { BindingList.ApplySort(property, direction); }
		void IBindingList.RemoveSort() { BindingList.RemoveSort(); }
		int IBindingList.Find(PropertyDescriptor property, object key) { return BindingList.Find(property, key); }
		void IBindingListView.ApplySort(ListSortDescriptionCollection sorts) { BindingList.ApplySort(sorts); }
		string IBindingListView.Filter { get { return BindingList.Filter; } set { BindingList.Filter = value; } }
		void IBindingListView.RemoveFilter() { BindingList.RemoveFilter(); }
		ListSortDescriptionCollection IBindingListView.SortDescriptions { get { return BindingList.SortDescriptions; } }
		bool IBindingListView.SupportsAdvancedSorting { get { return BindingList.SupportsAdvancedSorting; } }
		bool IBindingListView.SupportsFiltering { get { return BindingList.SupportsFiltering; } }
		void ICancelAddNew.EndNew(int itemIndex) { ((ICancelAddNew)_view).EndNew(itemIndex); }
		void ICancelAddNew.CancelNew(int itemIndex) { ((ICancelAddNew)_view).CancelNew(itemIndex); }
		event ListChangedEventHandler IBindingList.ListChanged { add { BindingList.ListChanged += value; } remove { BindingList.ListChanged -= value; } }

		#endregion
	}
}
