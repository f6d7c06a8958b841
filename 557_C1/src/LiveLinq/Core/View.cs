// Written from its callers (557's client views, loaders, data source and control handlers; 592's data-binding list):
// LiveLinq's public live view. It shows the items of its operator (RootOp), filtered and sorted where a Filter or
// SortDescriptions are set, as a collection view (current item, editing) and as a list for Windows Forms binding
// (through the data-binding list). The library stands in no part; only what the callers use is here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using C1.LiveLinq.Metadata;
using C1.LiveLinq.Utils;
using C1.LiveLinq.Utils.DataBinding;

namespace C1.LiveLinq.LiveViews
{
	public abstract class View : ICollectionView, IEditableCollectionView, IList, ITypedList, IBindingListView, ICancelAddNew, INotifyPropertyChanged
	{
		public abstract Type ItemType { get; }

		/// <summary>Orders the items, as they are read from the operator, by a view source's sort descriptions
		/// (property paths, an entity by its display property) where the view has no sort descriptions of its own;
		/// items added later come last.</summary>
		internal abstract void OrderBy(IEnumerable<SortDescription> sorts, CultureInfo culture);

		/// <summary>Whether the first item becomes current when the view is reset.</summary>
		public bool MoveToFirstOnReset { get; set; }

		#region ICollectionView

		public abstract IEnumerable SourceCollection { get; }
		public abstract bool Contains(object item);
		public CultureInfo Culture { get; set; }
		public abstract Predicate<object> Filter { get; set; }
		public bool CanFilter { get { return true; } }
		public bool CanSort { get { return true; } }
		public bool CanGroup { get { return false; } }
		public abstract SortDescriptionCollection SortDescriptions { get; }

		// held as object: GroupDescription is no type the view itself needs
		object _groupDescriptions;

		public ObservableCollection<GroupDescription> GroupDescriptions
		{
			get { return (ObservableCollection<GroupDescription>)(_groupDescriptions ?? (_groupDescriptions = new ObservableCollection<GroupDescription>())); }
		}

		public ReadOnlyObservableCollection<object> Groups { get { return null; } }
		public abstract bool IsEmpty { get; }
		public abstract void Refresh();
		public abstract IDisposable DeferRefresh();
		public abstract object CurrentItem { get; }
		public abstract int CurrentPosition { get; }
		public bool IsCurrentAfterLast { get { return CurrentPosition >= Count; } }
		public bool IsCurrentBeforeFirst { get { return CurrentPosition < 0; } }
		public bool MoveCurrentToFirst() { return MoveCurrentToPosition(0); }
		public bool MoveCurrentToLast() { return MoveCurrentToPosition(Count - 1); }
		public bool MoveCurrentToNext() { return CurrentPosition < Count && MoveCurrentToPosition(CurrentPosition + 1); }
		public bool MoveCurrentToPrevious() { return CurrentPosition >= 0 && MoveCurrentToPosition(CurrentPosition - 1); }
		public bool MoveCurrentTo(object item) { return MoveCurrentToPosition(item == null ? -1 : IndexOf(item)); }
		public abstract bool MoveCurrentToPosition(int position);
		public event CurrentChangingEventHandler CurrentChanging;
		public event EventHandler CurrentChanged;
		public event NotifyCollectionChangedEventHandler CollectionChanged;

		protected bool OnCurrentChanging()
		{
			var handler = CurrentChanging;
			if (handler == null)
				return true;
			var e = new CurrentChangingEventArgs(true);
			handler(this, e);
			return !e.Cancel;
		}

		protected void OnCurrentChanged()
		{
			var handler = CurrentChanged;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		protected void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			var handler = CollectionChanged;
			if (handler != null)
				handler(this, e);
		}

		public abstract IEnumerator GetEnumerator();

		#endregion

		#region IEditableCollectionView

		public NewItemPlaceholderPosition NewItemPlaceholderPosition
		{
			get { return NewItemPlaceholderPosition.None; }
			set
			{
				if (value != NewItemPlaceholderPosition.None)
					throw new NotSupportedException();
			}
		}

		public abstract bool CanAddNew { get; }
		public abstract object AddNew();
		public abstract void CommitNew();
		public abstract void CancelNew();
		public abstract bool IsAddingNew { get; }
		public abstract object CurrentAddItem { get; }
		public abstract bool CanRemove { get; }
		public abstract void Remove(object item);
		public void RemoveAt(int index) { Remove(this[index]); }
		public abstract void EditItem(object item);
		public abstract void CommitEdit();
		public abstract void CancelEdit();
		public abstract bool CanCancelEdit { get; }
		public abstract bool IsEditingItem { get; }
		public abstract object CurrentEditItem { get; }

		#endregion

		#region IList

		public abstract int Count { get; }
		public abstract object this[int index] { get; }
		object IList.this[int index] { get { return this[index]; } set { throw new NotSupportedException(); } }
		public abstract int IndexOf(object value);
		bool IList.IsReadOnly { get { return false; } }
		bool IList.IsFixedSize { get { return false; } }
		int IList.Add(object value) { throw new NotSupportedException(); }
		void IList.Insert(int index, object value) { throw new NotSupportedException(); }
		void IList.Clear() { throw new NotSupportedException(); }
		object ICollection.SyncRoot { get { return this; } }
		bool ICollection.IsSynchronized { get { return false; } }

		void ICollection.CopyTo(Array array, int index)
		{
			foreach (var item in this)
				array.SetValue(item, index++);
		}

		#endregion

		#region ITypedList

		public virtual PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			return ItemType.GetItemProperties(listAccessors);
		}

		public string GetListName(PropertyDescriptor[] listAccessors)
		{
			return ItemType.Name;
		}

		#endregion

		#region IBindingListView, through the data-binding list over this view

		CollectionViewBindingList _bindingList;

		CollectionViewBindingList BindingList
		{
			get { return _bindingList ?? (_bindingList = new CollectionViewBindingList(this, null, this)); }
		}

		bool IBindingList.AllowNew { get { return BindingList.AllowNew; } }
		object IBindingList.AddNew() { return BindingList.AddNew(); }
		bool IBindingList.AllowEdit { get { return BindingList.AllowEdit; } }
		bool IBindingList.AllowRemove { get { return BindingList.AllowRemove; } }
		bool IBindingList.SupportsChangeNotification { get { return true; } }
		bool IBindingList.SupportsSearching { get { return true; } }
		bool IBindingList.SupportsSorting { get { return true; } }
		bool IBindingList.IsSorted { get { return BindingList.IsSorted; } }
		PropertyDescriptor IBindingList.SortProperty { get { return BindingList.SortProperty; } }
		ListSortDirection IBindingList.SortDirection { get { return BindingList.SortDirection; } }
		void IBindingList.AddIndex(PropertyDescriptor property) { }
		void IBindingList.RemoveIndex(PropertyDescriptor property) { }
		void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction) { BindingList.ApplySort(property, direction); }
		void IBindingList.RemoveSort() { BindingList.RemoveSort(); }
		int IBindingList.Find(PropertyDescriptor property, object key) { return BindingList.Find(property, key); }
		void IBindingListView.ApplySort(ListSortDescriptionCollection sorts) { BindingList.ApplySort(sorts); }
		string IBindingListView.Filter { get { return BindingList.Filter; } set { BindingList.Filter = value; } }
		void IBindingListView.RemoveFilter() { BindingList.RemoveFilter(); }
		ListSortDescriptionCollection IBindingListView.SortDescriptions { get { return BindingList.SortDescriptions; } }
		bool IBindingListView.SupportsAdvancedSorting { get { return true; } }
		bool IBindingListView.SupportsFiltering { get { return true; } }
		void ICancelAddNew.EndNew(int itemIndex) { BindingList.EndNew(itemIndex); }
		void ICancelAddNew.CancelNew(int itemIndex) { BindingList.CancelNew(itemIndex); }

		event ListChangedEventHandler IBindingList.ListChanged
		{
			add { BindingList.ListChanged += value; }
			remove { BindingList.ListChanged -= value; }
		}

		#endregion

		#region INotifyPropertyChanged

		PropertyChangedEventHandler _propertyChangedHandlers;

		public event PropertyChangedEventHandler PropertyChanged
		{
			add { _propertyChangedHandlers += value; }
			remove { _propertyChangedHandlers -= value; }
		}

		/// <summary>Raises PropertyChanged with the given sender.</summary>
		protected void _propertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var handler = _propertyChangedHandlers;
			if (handler != null)
				handler(sender, e);
		}

		protected void OnPropertyChanged(string propertyName)
		{
			_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion
	}

	/// <summary>
	/// The live view of an operator's items.
	/// </summary>
	public class View<T> : View, IList<T>, IObservableSource<T>
	{
		readonly ViewImpl<T> _root;
		readonly List<T> _items = new List<T>();
		readonly SortDescriptionCollection _sortDescriptions = new SortDescriptionCollection();
		Predicate<object> _filter;
		IComparer<T> _order;
		int _current = -1;
		int _deferLevel;
		bool _read;
		ViewFrontEnd<T> _frontEnd;
		ViewRowCollection<T> _rows;
		ViewImpl.ItemAddingOutput _addOutput;
		object _addItem;
		object _editItem;

		protected internal View(ViewImpl<T> root)
		{
			Argument.NotNull(root, "root");
			_root = root;
			_root.Changed += OnRootChanged;
			((INotifyCollectionChanged)_sortDescriptions).CollectionChanged += (s, e) => Refresh();
			Build();
		}

		/// <summary>The operator this view shows.</summary>
		public ViewImpl<T> RootOp
		{
			get { return _root; }
		}

		public override Type ItemType
		{
			get { return typeof(T); }
		}

		/// <summary>Tells of each change of the operator's items.</summary>
		public event EventHandler<SourceChangeEventArgs<T>> Changed
		{
			add { _root.Changed += value; }
			remove { _root.Changed -= value; }
		}

		/// <summary>Calls the handler on each change of the view's items until disposed.</summary>
		public IDisposable Bind(Action<SourceChangeEventArgs<object>> handler)
		{
			EventHandler<SourceChangeEventArgs<T>> onChanged = (s, e) => handler(new SourceChangeEventArgs<object>(e.Item, e.ChangeType, e.Ordinal, e.PropertyName));
			_root.Changed += onChanged;
			return Disposable.Create(() => _root.Changed -= onChanged);
		}

		/// <summary>Another collection view of the same items, with its own current item, filter and sort.</summary>
		public ICollectionView CreateCollectionView()
		{
			return new View<T>(_root);
		}

		public ViewFrontEnd<T> FrontEnd
		{
			get { return _frontEnd ?? (_frontEnd = new ViewFrontEnd<T>(this)); }
		}

		public ViewRowCollection<T> Rows
		{
			get { return _rows ?? (_rows = CreateRowCollection()); }
		}

		public virtual ViewRowCollection<T> CreateRowCollection()
		{
			return new ViewRowCollection<T>(FrontEnd);
		}

		#region Items

		/// <summary>Before the view is first read, its operator is told (it may load its items then).</summary>
		void EnsureRead()
		{
			if (_read)
				return;
			_read = true;
			_root.OnExpectedToBeLoaded();
		}

		bool Passes(T item)
		{
			return _filter == null || _filter(item);
		}

		internal override void OrderBy(IEnumerable<SortDescription> sorts, CultureInfo culture)
		{
			C1.Data.DataSource.ClientViewSourceException error;
			var strings = StringComparer.Create(culture ?? CultureInfo.CurrentCulture, false);
			_order = new C1.LiveLinq.Comparers.ComparerExtensions.CompositeComparer<T>(FilterExpressionBuilder.GetOrderKeys<T>(sorts, out error)
				.Select(RemoteQueryExtensions.EnsureComparable).Select(key =>
				{
					// the key's property path read member by member: a null on the way (no related entity) is a null key
					var path = new List<System.Reflection.MemberInfo>();
					for (var m = key.KeySelector.Body as System.Linq.Expressions.MemberExpression; m != null; m = m.Expression as System.Linq.Expressions.MemberExpression)
						path.Insert(0, m.Member);
					Func<T, object> value = x => path.Aggregate((object)x, (o, m) => o == null ? null
						: m is System.Reflection.PropertyInfo ? ((System.Reflection.PropertyInfo)m).GetValue(o) : ((System.Reflection.FieldInfo)m).GetValue(o));
					int sign = key.Order == Order.Ascending ? 1 : -1;
					return Comparer<T>.Create((x, y) =>
					{
						object a = value(x), b = value(y);
						return sign * (a is string && b is string ? strings.Compare(a, b) : Comparer.Default.Compare(a, b));
					});
				}).ToArray());
			Refresh();
		}

		IComparer<T> CreateComparer()
		{
			if (_sortDescriptions.Count == 0)
				return null;
			var properties = TypeDescriptor.GetProperties(typeof(T));
			var culture = Culture ?? CultureInfo.CurrentCulture;
			var keys = _sortDescriptions.Select(sd =>
			{
				var property = properties.Find(sd.PropertyName, false);
				int sign = sd.Direction == ListSortDirection.Ascending ? 1 : -1;
				return new { property, sign };
			}).Where(k => k.property != null).ToList();
			return Comparer<T>.Create((x, y) =>
			{
				foreach (var key in keys)
				{
					object a = key.property.GetValue(x), b = key.property.GetValue(y);
					int c = a is string && b is string
						? string.Compare((string)a, (string)b, culture, CompareOptions.None)
						: Comparer.Default.Compare(a, b);
					if (c != 0)
						return key.sign * c;
				}
				return 0;
			});
		}

		void Build()
		{
			_items.Clear();
			_items.AddRange(_root.Where(Passes));
			var comparer = CreateComparer() ?? _order;
			if (comparer != null)
			{
				// a stable sort: equal items keep the operator's order
				var sorted = _items.Select((item, index) => new { item, index })
					.OrderBy(x => x.item, comparer).ThenBy(x => x.index).Select(x => x.item).ToList();
				_items.Clear();
				_items.AddRange(sorted);
			}
		}

		int InsertionIndex(T item)
		{
			var comparer = CreateComparer();
			if (comparer == null)
				return _items.Count;
			int index = 0;
			while (index < _items.Count && comparer.Compare(_items[index], item) <= 0)
				index++;
			return index;
		}

		void OnRootChanged(object sender, SourceChangeEventArgs<T> e)
		{
			if (_deferLevel > 0)
				return;
			switch (e.ChangeType)
			{
				case SourceChangeType.Add:
					if (Passes(e.Item))
						InsertItem(e.Item);
					break;
				case SourceChangeType.Remove:
					RemoveItem(e.Item);
					break;
				case SourceChangeType.Change:
					int index = _items.IndexOf(e.Item);
					if (!Passes(e.Item))
						RemoveItem(e.Item);
					else if (index < 0)
						InsertItem(e.Item);
					else if (_sortDescriptions.Count > 0 && !ReferenceEquals(e.Item, _editItem))
					{
						// the item moves where its new values sort it
						_items.RemoveAt(index);
						int newIndex = InsertionIndex(e.Item);
						_items.Insert(newIndex, e.Item);
						if (newIndex != index)
							OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, e.Item, newIndex, index));
					}
					break;
				default:
					Reset();
					break;
			}
		}

		void InsertItem(T item)
		{
			int index = InsertionIndex(item);
			_items.Insert(index, item);
			if (_current >= index)
				_current++;
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
		}

		void RemoveItem(T item)
		{
			int index = _items.IndexOf(item);
			if (index < 0)
				return;
			_items.RemoveAt(index);
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
			if (_current > index || _current >= _items.Count)
				SetCurrent(Math.Min(_current > index ? _current - 1 : _current, _items.Count - 1));
			else if (_current == index)
				OnCurrentChanged();
		}

		void Reset()
		{
			var current = CurrentItem;
			Build();
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			int position = current == null ? -1 : _items.IndexOf((T)current);
			if (position < 0 && (MoveToFirstOnReset || current != null) && _items.Count > 0)
				position = 0;
			SetCurrent(position);
		}

		void SetCurrent(int position)
		{
			if (position == _current)
				return;
			_current = position;
			OnCurrentChanged();
			OnPropertyChanged("CurrentItem");
			OnPropertyChanged("CurrentPosition");
		}

		public override IEnumerable SourceCollection
		{
			get { return _root; }
		}

		public override bool Contains(object item)
		{
			EnsureRead();
			return item is T && _items.Contains((T)item);
		}

		public override Predicate<object> Filter
		{
			get { return _filter; }
			set
			{
				var previous = _filter;
				_filter = value;
				try
				{
					Refresh();
				}
				catch
				{
					// a filter refused by a row (one naming no property of the items) leaves the view as it was:
					// its previous filter (a binding list's filter text too) and rows
					_filter = previous;
					var text = value == null ? null : value.Target as StringFilter;
					if (text != null)
						text.Revert();
					Refresh();
					throw;
				}
			}
		}

		public override SortDescriptionCollection SortDescriptions
		{
			get { return _sortDescriptions; }
		}

		public override bool IsEmpty
		{
			get { return Count == 0; }
		}

		public override void Refresh()
		{
			if (_deferLevel == 0)
				Reset();
		}

		public override IDisposable DeferRefresh()
		{
			_deferLevel++;
			return Disposable.Create(() =>
			{
				if (--_deferLevel == 0)
					Reset();
			});
		}

		public override object CurrentItem
		{
			get { return _current >= 0 && _current < _items.Count ? (object)_items[_current] : null; }
		}

		public override int CurrentPosition
		{
			get { return _current; }
		}

		public override bool MoveCurrentToPosition(int position)
		{
			if (position < -1 || position > Count)
				throw new ArgumentOutOfRangeException("position");
			if (position != _current && OnCurrentChanging())
				SetCurrent(position);
			return CurrentItem != null;
		}

		public override int Count
		{
			get
			{
				EnsureRead();
				return _items.Count;
			}
		}

		public override object this[int index]
		{
			get
			{
				EnsureRead();
				return _items[index];
			}
		}

		public override int IndexOf(object value)
		{
			EnsureRead();
			return value is T ? _items.IndexOf((T)value) : -1;
		}

		public override IEnumerator GetEnumerator()
		{
			return ((IEnumerable<T>)this).GetEnumerator();
		}

		IEnumerator<T> IEnumerable<T>.GetEnumerator()
		{
			EnsureRead();
			return _items.ToList().GetEnumerator();
		}

		// as a read-only list of its items
		T IList<T>.this[int index] { get { return (T)this[index]; } set { throw new NotSupportedException(); } }
		int IList<T>.IndexOf(T item) { return IndexOf(item); }
		bool ICollection<T>.Contains(T item) { return Contains(item); }
		bool ICollection<T>.IsReadOnly { get { return true; } }
		void ICollection<T>.CopyTo(T[] array, int arrayIndex) { EnsureRead(); _items.CopyTo(array, arrayIndex); }
		void IList<T>.Insert(int index, T item) { throw new NotSupportedException(); }
		void IList<T>.RemoveAt(int index) { throw new NotSupportedException(); }
		void ICollection<T>.Add(T item) { throw new NotSupportedException(); }
		void ICollection<T>.Clear() { throw new NotSupportedException(); }
		bool ICollection<T>.Remove(T item) { throw new NotSupportedException(); }

		#endregion

		#region Editing

		public override bool CanAddNew
		{
			get { return !IsEditingItem && _root.CanAddNew; }
		}

		/// <summary>Adds an item through the operator (the item the operator gets) and makes it current.</summary>
		public override object AddNew()
		{
			CommitEdit();
			CommitNew();
			var output = new ViewImpl.ItemAddingOutput();
			object added = null;
			bool found = false;
			EventHandler<SourceChangeEventArgs<T>> onAdded = (s, e) =>
			{
				if (!found && e.ChangeType == SourceChangeType.Add)
				{
					added = e.Item;
					found = true;
				}
			};
			_root.Changed += onAdded;
			try
			{
				_root.AddNew(output);
			}
			finally
			{
				_root.Changed -= onAdded;
			}
			_addOutput = output;
			_addItem = added;
			if (added != null && !_items.Contains((T)added))
				InsertItem((T)added);
			MoveCurrentTo(added);
			return added;
		}

		public override void CommitNew()
		{
			if (_addOutput == null)
				return;
			var output = _addOutput;
			_addOutput = null;
			_addItem = null;
			if (output.Commit != null)
				output.Commit();
		}

		public override void CancelNew()
		{
			if (_addOutput == null)
				return;
			var output = _addOutput;
			var item = _addItem;
			_addOutput = null;
			_addItem = null;
			if (output.Cancel != null)
				output.Cancel();
			else if (item != null)
				_root.Delete(new ViewRow(item));
			if (item != null)
				RemoveItem((T)item);
		}

		public override bool IsAddingNew
		{
			get { return _addOutput != null; }
		}

		public override object CurrentAddItem
		{
			get { return _addItem; }
		}

		public override bool CanRemove
		{
			get { return !IsEditingItem && !IsAddingNew && _root.CanDelete; }
		}

		public override void Remove(object item)
		{
			_root.Delete(new ViewRow(item));
			if (item is T)
				RemoveItem((T)item);
		}

		public override void EditItem(object item)
		{
			if (ReferenceEquals(item, _addItem))
				return;
			CommitEdit();
			_editItem = item;
			var editable = item as IEditableObject;
			if (editable != null)
				editable.BeginEdit();
		}

		public override void CommitEdit()
		{
			var item = _editItem;
			if (item == null)
				return;
			_editItem = null;
			var editable = item as IEditableObject;
			if (editable != null)
				editable.EndEdit();
			if (item is T)
				OnRootChanged(_root, new SourceChangeEventArgs<T>((T)item, SourceChangeType.Change, -1));
		}

		public override void CancelEdit()
		{
			var editable = _editItem as IEditableObject;
			if (editable == null)
				throw new InvalidOperationException();
			_editItem = null;
			editable.CancelEdit();
		}

		public override bool CanCancelEdit
		{
			get { return _editItem is IEditableObject; }
		}

		public override bool IsEditingItem
		{
			get { return _editItem != null; }
		}

		public override object CurrentEditItem
		{
			get { return _editItem; }
		}

		#endregion
	}

	/// <summary>What stands in front of a view's rows: the view whose items they are.</summary>
	public class ViewFrontEnd<T>
	{
		public ViewFrontEnd(View<T> view)
		{
			ItemWrapper = view;
		}

		public View<T> ItemWrapper { get; private set; }
	}

	/// <summary>The rows of a view: its items, edited through it.</summary>
	public class ViewRowCollection<T> : IEditableCollectionView, IEnumerable
	{
		readonly View<T> _view;

		public ViewRowCollection(ViewFrontEnd<T> frontEnd)
		{
			_view = frontEnd.ItemWrapper;
		}

		/// <summary>A collection view of the rows.</summary>
		public virtual RowCollectionView<T> CreateCollectionView()
		{
			return new RowCollectionView<T>(this);
		}

		internal View<T> View
		{
			get { return _view; }
		}

		public IEnumerator GetEnumerator() { return _view.GetEnumerator(); }
		public NewItemPlaceholderPosition NewItemPlaceholderPosition { get { return _view.NewItemPlaceholderPosition; } set { _view.NewItemPlaceholderPosition = value; } }
		public bool CanAddNew { get { return _view.CanAddNew; } }
		public object AddNew() { return _view.AddNew(); }
		public void CommitNew() { _view.CommitNew(); }
		public void CancelNew() { _view.CancelNew(); }
		public bool IsAddingNew { get { return _view.IsAddingNew; } }
		public object CurrentAddItem { get { return _view.CurrentAddItem; } }
		public bool CanRemove { get { return _view.CanRemove; } }
		public void RemoveAt(int index) { _view.RemoveAt(index); }
		public void Remove(object item) { _view.Remove(item); }
		public void EditItem(object item) { _view.EditItem(item); }
		public void CommitEdit() { _view.CommitEdit(); }
		public void CancelEdit() { _view.CancelEdit(); }
		public bool CanCancelEdit { get { return _view.CanCancelEdit; } }
		public bool IsEditingItem { get { return _view.IsEditingItem; } }
		public object CurrentEditItem { get { return _view.CurrentEditItem; } }
	}

	/// <summary>A collection view of a view's rows: filtered through the view.</summary>
	public class RowCollectionView<T>
	{
		readonly ViewRowCollection<T> _parent;

		public RowCollectionView(ViewRowCollection<T> parent)
		{
			_parent = parent;
		}

		public virtual bool CanFilter
		{
			get { return _parent.View.CanFilter; }
		}

		public virtual Predicate<object> Filter
		{
			get { return _parent.View.Filter; }
			set { _parent.View.Filter = value; }
		}
	}
}

namespace C1.LiveLinq.Utils.DataBinding
{
	using C1.LiveLinq;
	using C1.LiveLinq.LiveViews;
	using C1.LiveLinq.LiveViews.Relation;

	/// <summary>A live collection view over an observable source; new items come from the factory given.</summary>
	public class C1CollectionView<T> : View<T>
	{
		public C1CollectionView(IObservableSource<T> source, ItemFactory<T> itemFactory)
			: base(CreateRoot(source, itemFactory))
		{
		}

		static ViewImpl<T> CreateRoot(IObservableSource<T> source, ItemFactory<T> itemFactory)
		{
			var root = new BaseDataSetView<T>(source, false);
			var collection = source as ICollection<T>;
			if (collection != null)
				root._updater = new CollectionUpdater(root, collection, itemFactory);
			return root;
		}

		/// <summary>Carries adds and removes to the source where it is a collection.</summary>
		class CollectionUpdater : BaseDataView<T>.SourceUpdater
		{
			readonly ICollection<T> _collection;
			readonly ItemFactory<T> _itemFactory;

			public CollectionUpdater(BaseDataView<T> owner, ICollection<T> collection, ItemFactory<T> itemFactory)
				: base(owner)
			{
				_collection = collection;
				_itemFactory = itemFactory ?? owner.ItemFactory;
			}

			public override bool CanAddNew { get { return !_collection.IsReadOnly && _itemFactory.CanCreate; } }

			public override void AddNew(ViewImpl.ItemAddingOutput output)
			{
				var item = _itemFactory.Create();
				_collection.Add(item);
				output.Cancel = () => _collection.Remove(item);
			}

			public override bool CanDelete { get { return !_collection.IsReadOnly; } }

			public override void Delete(ViewRow row)
			{
				_collection.Remove((T)row.Value);
			}
		}
	}
}
