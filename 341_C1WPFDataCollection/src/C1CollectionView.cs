/*
 * Presents an IDataCollection<object> as a WPF ICollectionView and editable list. View positions
 * map onto the source items plus an optional new-item placeholder and an uncommitted added item.
 * Sort, group and filter settings live in the view's own collections, whose change hooks call
 * Refresh unless a DeferRefresh deferral is open. Refresh pushes only the differences to the data
 * collection through its async methods. When grouping is active, the view indexes a flattened
 * sequence of group leaves, while Groups exposes a CollectionViewGroup tree. Change events from
 * the indexed items are shifted by the placeholder offset, update CurrentPosition and are
 * re-raised as the view's own CollectionChanged events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Data;
using C1.DataCollection;
using C1.WPF.Core;

using SortDescription = C1.DataCollection.SortDescription;
using GroupDescription = System.ComponentModel.GroupDescription;

namespace C1.WPF.DataCollection
{
	/// <summary>
	/// Represents a WPF-compatible view for a data collection.
	/// </summary>
	public class C1CollectionView : ICollectionView, IItemProperties, IEditableCollectionViewAddNewItem, IList
	{
		/// <summary>
		/// Non-null while a DeferRefresh scope is open; the sort, group and filter hooks skip
		/// Refresh while it is set, and only one scope may exist at a time.
		/// </summary>
		private C1CollectionViewDeferral? _deferral;
		/// <summary>
		/// Shared group list that RefreshAsync repopulates; Groups hands out a new read-only
		/// wrapper over it on each call.
		/// </summary>
		private C1CollectionViewGroups? _groups;
		private C1SortDescriptionCollection _sortDescriptionCollection;
		private C1GroupDescriptionCollection _groupDescriptionCollection;
		/// <summary>
		/// Lazily built instance of the item type, returned by the indexer for every null source
		/// item while UseNullSentinel is true, and cached once non-null.
		/// </summary>
		private object _nullSentinel = null;
		/// <summary>
		/// View-level predicate; while it is null, the Filter getter falls back to the data
		/// collection's own filter expression.
		/// </summary>
		private Predicate<object> _filter = null;
		/// <summary>
		/// Set by OnItemsChanged whenever it forwards an event, so Refresh raises its own Reset
		/// only when nothing was forwarded during the refresh.
		/// </summary>
		private bool _notificationRaised = false;
		/// <summary>
		/// True while RefreshAsync regroups; OnItemsChanged ignores events in that window and one
		/// Reset is raised afterwards.
		/// </summary>
		private bool _disableNotifications = false;

		/// <summary>
		/// View position of the item under edit, including the placeholder offset; CommitEdit
		/// converts it back to an Items index.
		/// </summary>
		private int? _editingIndex = null;
		private object? _editingItem = null;
		/// <summary>
		/// Item from AddNew/AddNewItem that has not been committed; Count and the indexer include
		/// it next to the placeholder, but it is not in the source until CommitNew.
		/// </summary>
		private object? _addingItem = null;

		/// <summary>
		/// Indicates whether the collection view converts <c>null</c> data items to sentinel items.
		/// </summary>
		public bool UseNullSentinel { get; private set; } = true;

		/// <inheritdoc />
		public NewItemPlaceholderPosition NewItemPlaceholderPosition { get; set; } = NewItemPlaceholderPosition.AtEnd;

		/// <summary>
		/// Initializes an instance of the <see cref="C1CollectionView" /> class by using the specified data collection.
		/// </summary>
		/// <param name="dataCollection">The list of items that you want to view.</param>
		public C1CollectionView(IDataCollection<object> dataCollection)
		{
			DataCollection = dataCollection;
			_sortDescriptionCollection = new C1SortDescriptionCollection(this);
			_groupDescriptionCollection = new C1GroupDescriptionCollection(this);
			_groups = new C1CollectionViewGroups(this);
			UpdateItems();
		}

		/// <summary>
		/// The data collection that this instances wraps.
		/// </summary>
		public IDataCollection<object> DataCollection { get; private set; }

		/// <summary>
		/// Collection the view indexes: DataCollection itself when ungrouped, or the flattened
		/// leaves of the groups when grouped; replaced only by UpdateItems.
		/// </summary>
		private IDataCollection<object> Items
		{
			get;
			set;
		}

		/// <inheritdoc />
		public ReadOnlyCollection<ItemPropertyInfo> ItemProperties => new ReadOnlyCollection<ItemPropertyInfo>(
			DataCollection.GetItemType().GetProperties().Select(p => new ItemPropertyInfo(p.Name, p.PropertyType, p)).ToArray()
		);

		/// <inheritdoc />
		public CultureInfo Culture
		{
			get => CultureInfo.CurrentCulture;
			set => throw new NotImplementedException();
		}

		/// <inheritdoc />
		public IEnumerable SourceCollection => DataCollection;

		/// <inheritdoc />
		public bool IsEmpty => DataCollection?.Count == 0;

		/// <inheritdoc />
		public event NotifyCollectionChangedEventHandler? CollectionChanged;

		/// <summary>
		/// Raises the <see cref="CollectionChanged" /> event.
		/// </summary>
		/// <param name="e">The event data for this event.</param>
		protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e) => CollectionChanged?.Invoke(this, e);

		/// <inheritdoc />
		public bool Contains(object item) => IndexOf(item) >= 0;

		/// <inheritdoc />
		public IEnumerator GetEnumerator()
		{
			return GetItems().GetEnumerator();
		}

		/// <summary>
		/// Goes through the indexer, so enumeration follows view order, including the placeholder,
		/// the pending add and null substitution.
		/// </summary>
		private IEnumerable GetItems()
		{
			for (int i = 0; i < Count; i++)
			{
				yield return this[i];
			}
		}

		private object NullSentinel
		{
			get
			{
				if (_nullSentinel == null)
				{
					_nullSentinel = DataCollection.GetItemType().New();
				}

				return _nullSentinel;
			}
		}

		#region IList, ICollection

		/// <inheritdoc />
		public int Count => (Items?.Count ?? 0) + (IsAddingNew ? 1 : 0) + (NewItemPlaceholderPosition == NewItemPlaceholderPosition.None ? 0 : 1);

		/// <inheritdoc />
		public object this[int index]
		{
			// View layout example with 3 items and a pending add: with AtBeginning, index 0 is the
			// placeholder, index 1 is the new item and indices 2 to 4 are data; with AtEnd,
			// indices 0 to 2 are data, index 3 is the new item and index 4 is the placeholder.
			get
			{
				var offset = DataOffset;

				if (index < 0)
				{
					throw new IndexOutOfRangeException();
				}

				// Slots below the offset exist only with AtBeginning: slot 0 is the placeholder
				// and slot 1 is the pending item.
				if (index < offset)
				{
					if (index == 0)
					{
						return System.Windows.Data.CollectionView.NewItemPlaceholder;
					}

					return CurrentAddItem!;
				}

				if (index < offset + Items!.Count)
				{
					// Data. Look up out of source collection.
					var raw = Items![index - offset];
					if (raw == null)
					{
						if (!UseNullSentinel)
						{
							return null!;
						}
						raw = NullSentinel!;
					}

					return raw;
				}

				// With AtEnd, 3 items and a pending add, last is 4: index 3 is the new item, index
				// 4 passes the check as the placeholder, and index 5 throws.
				var last = offset + Items!.Count + (IsAddingNew ? 1 : 0);
				if (index < last + (NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtEnd ? 1 : 0))
				{
					if (IsAddingNew && index == offset + Items!.Count)
					{
						return CurrentAddItem!;
					}

					return System.Windows.Data.CollectionView.NewItemPlaceholder;
				}

				throw new IndexOutOfRangeException();
			}
			set => throw new NotImplementedException();
		}

		/// <summary>
		/// Number of view slots before the first data item: 0 for None and AtEnd, and 1 or 2 for
		/// AtBeginning depending on a pending add.
		/// </summary>
		private int DataOffset
		{
			get
			{
				switch (NewItemPlaceholderPosition)
				{
					case NewItemPlaceholderPosition.AtBeginning:
						return IsAddingNew ? 2 : 1;
					default: // None, AtEnd
						return 0;
				}
			}
		}

		/// <inheritdoc />
		public bool IsReadOnly
		{
			get => throw new NotImplementedException();
		}

		/// <inheritdoc />
		public bool IsFixedSize 
		{
			get => throw new NotImplementedException();
		}

		/// <inheritdoc />
		public object SyncRoot 
		{
			get => throw new NotImplementedException();
		}

		/// <inheritdoc />
		public bool IsSynchronized
		{
			get => throw new NotImplementedException();
		}

		/// <inheritdoc />
		public int Add(object value)
		{
			throw new NotImplementedException();
		}

		/// <inheritdoc />
		public void Clear()
		{
			throw new NotImplementedException();
		}

		/// <inheritdoc />
		int IList.IndexOf(object value)
		{
			throw new NotImplementedException();
		}

		/// <inheritdoc />
		public void Insert(int index, object value)
		{
			throw new NotImplementedException();
		}

		/// <inheritdoc />
		public void CopyTo(Array array, int index)
		{
			throw new NotImplementedException();
		}

		#endregion

		#region Filtering, Grouping, Sorting

		/// <inheritdoc />
		public bool CanFilter => DataCollection.CanFilter(new FilterPredicateExpression((Func<object, bool>)null!));

		/// <inheritdoc />
		public Predicate<object> Filter
		{
			get
			{
				if (_filter != null)
				{
					return _filter;
				}

				if (DataCollection.GetFilterExpression() is FilterPredicateExpression fpe)
				{
					// a view predicate sees no index: the source predicate is asked with none (-1)
					return o => fpe.Predicate((object)o, -1);
				}

				return null!;
			}
			set
			{
				_filter = value;
				// Within a deferral, the new predicate is only stored and takes effect when the
				// deferral is disposed.
				if (_deferral == null)
				{
					Refresh();
				}
			}
		}

		/// <inheritdoc />
		public bool CanSort => DataCollection.CanSort("");

		/// <inheritdoc />
		public SortDescriptionCollection SortDescriptions => _sortDescriptionCollection;

		/// <summary>
		/// Called by C1SortDescriptionCollection after every insert, set, remove or clear.
		/// </summary>
		internal void OnSortChanged()
		{
			if (_deferral == null)
			{
				Refresh();
			}
		}

		/// <inheritdoc />
		public bool CanGroup => DataCollection.CanGroup("");

		/// <inheritdoc />
		public ObservableCollection<GroupDescription> GroupDescriptions => _groupDescriptionCollection;

		/// <inheritdoc />
		public ReadOnlyObservableCollection<object> Groups
		{
			// Reads the data collection's group descriptions, not the view's GroupDescriptions, to
			// decide whether groups exist.
			get
			{
				if (DataCollection.GetGroupDescriptions().Count == 0)
					return null!;
				return new ReadOnlyObservableCollection<object>(_groups!);
			}
		}

		internal void OnGroupDesciptorsChanged()
		{
			if (_deferral == null)
			{
				Refresh();
			}
		}

		#endregion

		#region Current Item Management

		/// <inheritdoc />
		public object? CurrentItem => (CurrentPosition - DataOffset >= 0 && CurrentPosition - DataOffset < Items!.Count) ? Items![CurrentPosition - DataOffset] : null;

		/// <inheritdoc />
		public int CurrentPosition { get; private set; }

		/// <inheritdoc />
		public bool IsCurrentAfterLast { get => throw new NotImplementedException(); }

		/// <inheritdoc />
		public bool IsCurrentBeforeFirst { get => throw new NotImplementedException(); }

		/// <inheritdoc />
		public event CurrentChangingEventHandler? CurrentChanging;

		/// <inheritdoc />
		public event EventHandler? CurrentChanged;

		/// <inheritdoc />
		public bool MoveCurrentTo(object? item)
		{
			// IndexOf only searches loaded items, so an item that is not loaded returns false
			// without raising events.
			int index = IndexOf(item);
			if (index < 0)
				return false;
			return MoveCurrentToPosition(index);
		}

		/// <inheritdoc />
		public bool MoveCurrentToPosition(int position)
		{
			// Position -1 is accepted, and placeholder slots count because Count includes them.
			if (position < -1 || position >= Count)
				throw new ArgumentOutOfRangeException("index");

			// If any CurrentChanging handler cancels, the position stays unchanged and false is
			// returned.
			var args = new CurrentChangingEventArgs(true);
			OnCurrentChanging(args);
			if (!args.Cancel)
			{
				CurrentPosition = position;
				OnCurrentChanged(new EventArgs());
				return true;
			}

			return false;
		}

		/// <inheritdoc />
		public bool MoveCurrentToFirst() => MoveCurrentToPosition(0);

		/// <inheritdoc />
		public bool MoveCurrentToLast() => MoveCurrentToPosition(DataOffset + Items!.Count - 1);

		/// <inheritdoc />
		public bool MoveCurrentToNext() => MoveCurrentToPosition(CurrentPosition + 1);

		/// <inheritdoc />
		public bool MoveCurrentToPrevious() => MoveCurrentToPosition(CurrentPosition - 1);

		/// <summary>
		/// Raises the <see cref="CurrentChanging" /> event.
		/// </summary>
		/// <param name="e">The event data for this event.</param>
		protected virtual void OnCurrentChanging(CurrentChangingEventArgs e) => CurrentChanging?.Invoke(this, e);

		/// <summary>
		/// Raises the <see cref="CurrentChanged" /> event.
		/// </summary>
		/// <param name="e">The event data for this event.</param>
		protected virtual void OnCurrentChanged(EventArgs e) => CurrentChanged?.Invoke(this, e);

		#endregion

		#region Refreshing

		/// <inheritdoc />
		public IDisposable DeferRefresh()
		{
			// A nested DeferRefresh call throws instead of stacking scopes.
			if (_deferral != null)
				throw new InvalidOperationException();
			// Disposing the returned object calls FinishDeferRefresh, which clears the scope and
			// refreshes once for all changes made inside it.
			_deferral = new C1CollectionViewDeferral(this);
			return _deferral;
		}

		internal void FinishDeferRefresh()
		{
			_deferral = null;
			Refresh();
		}

		/// <inheritdoc />
		public void Refresh()
		{
			// The flag is cleared, RefreshAsync runs to completion through
			// WaitWithNestedMessageLoop, and then the flag shows whether OnItemsChanged forwarded
			// anything meanwhile.
			_notificationRaised = false;
			RefreshAsync().WaitWithNestedMessageLoop();
			if (!_notificationRaised)
			{
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			}
			_notificationRaised = true;
		}

		private async Task RefreshAsync()
		{
			// Determine the changes
			var sortDescriptions = _sortDescriptionCollection.Select(sd => new C1.DataCollection.SortDescription(sd.PropertyName, sd.Direction == System.ComponentModel.ListSortDirection.Ascending ? SortDirection.Ascending : SortDirection.Descending)).ToArray();
			// Sort descriptions are compared in order using element equality; for example, view
			// [Name ascending] against collection [Name ascending] skips SortAsync.
			var needRefreshSort = !sortDescriptions.SequenceEqual(DataCollection.GetSortDescriptions());
			// Only PropertyGroupDescription entries are translated; any other GroupDescription
			// type in the view collection is ignored.
			var groupDescriptions = _groupDescriptionCollection.OfType<PropertyGroupDescription>().Select(gd => new C1.DataCollection.GroupDescription(gd.PropertyName)).ToArray();
			var needsRefreshGroup = !groupDescriptions.SequenceEqual(DataCollection.GetGroupDescriptions());

			// perform updates
			if (_filter == null && DataCollection.GetFilterExpression() != null || _filter != null)
			{
				if (_filter != null)
				{
					// The lambda reads _filter each time it is evaluated, so it uses the field's
					// value at that moment.
					await DataCollection.FilterAsync(new FilterPredicateExpression(o => _filter((object)o)));
				}
				else
				{
					await DataCollection.RemoveFilterAsync();
				}
			}

			if (needRefreshSort)
			{
				await DataCollection.SortAsync(sortDescriptions);
			}

			if (needsRefreshGroup)
			{
				// Regrouping changes the shape of what the view indexes, so events are muted while
				// Items and the groups are rebuilt, and a single Reset replaces them.
				_disableNotifications = true;

				await DataCollection.GroupAsync(groupDescriptions);
				// UpdateItems must follow GroupAsync so that IsGrouping sees the new descriptions.
				UpdateItems();
				_groups!.Update();

				_disableNotifications = false;
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			}
		}

		#endregion

		#region Editing

		/// <inheritdoc/>
		public bool CanAddNew => !IsGrouping && DataCollection.CanInsert(0, null);

		/// <inheritdoc />
		public bool CanAddNewItem => !IsGrouping && DataCollection.CanInsert(0, null);

		/// <inheritdoc/>
		public bool IsAddingNew => _addingItem != null;

		/// <inheritdoc />
		public object? CurrentAddItem => _addingItem;

		/// <inheritdoc />
		public bool CanRemove
			=> !IsGrouping && DataCollection.CanRemove(0);

		/// <inheritdoc />
		public bool CanCancelEdit => _editingItem is IEditableObject;

		/// <inheritdoc />
		public bool IsEditingItem => _editingIndex.HasValue;

		/// <inheritdoc />
		public object? CurrentEditItem => _editingItem;

		/// <inheritdoc />
		public object AddNew()
		{
			// Builds a fresh instance of the collection's item type and stages it through
			// AddNewItem.
			return AddNewItem(DataCollection.GetItemType().New());
		}

		/// <inheritdoc />
		public object AddNewItem(object newItem)
		{
			// The item is only staged here, and the source is untouched. The reported index is 1
			// with AtBeginning, otherwise DataCollection.Count; for example, 5 items with AtEnd
			// report Add at 5.
			_addingItem = newItem;

			var index = NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtBeginning ? 1 : DataCollection.Count;

			// report addition
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, _addingItem, index));

			return _addingItem;
		}

		/// <inheritdoc />
		public void CommitNew()
		{
			// The Remove event for the staged slot is raised and _addingItem is cleared before
			// InsertAsync. Any events that OnItemsChanged forwards for the insert then see a Count
			// and indexer without the staged slot.
			int index = NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtBeginning ? 1 : DataCollection.Count;

			// Report removal of discriminator at staging position
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, _addingItem, index));
			var newItem = _addingItem;
			_addingItem = null;

			// Report insert of data
			Items.InsertAsync(NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtBeginning ? 0 : DataCollection.Count, newItem!).WaitWithNestedMessageLoop();
		}

		/// <inheritdoc />
		public void CancelNew()
		{
			// Uses the same index that AddNewItem reported; the staged item is dropped and the
			// source is never touched.
			int index = NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtBeginning ? 1 : DataCollection.Count;

			// Report removal of discriminator
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, _addingItem, index));
			_addingItem = null;
		}

		/// <inheritdoc />
		public void Remove(object item)
		{
			// IndexOf returns a view position; RemoveAt converts it, and unloaded or unknown items
			// are ignored.
			var index = IndexOf(item);
			if (index >= 0)
			{
				RemoveAt(index);
			}
		}

		/// <inheritdoc />
		public void RemoveAt(int index)
		{
			// Converts a view position to an Items index: with AtBeginning and no pending add, the
			// offset is 1, so view 3 maps to Items 2.
			Items.RemoveAsync(index - DataOffset).WaitWithNestedMessageLoop();
		}

		/// <inheritdoc />
		public void EditItem(object item)
		{
			// Editing is ignored while an add is pending.
			if (IsAddingNew)
				return;
			// Items that are not loaded are not found, and then an InvalidOperationException is
			// thrown.
			int index = IndexOf(item);
			if (index < 0)
			{
				throw new InvalidOperationException();
			}

			_editingIndex = index;
			_editingItem = item;
			if (_editingItem is IEditableObject editable)
			{
				editable.BeginEdit();
			}
		}

		/// <inheritdoc />
		public void CommitEdit()
		{
			if (_editingItem is IEditableObject editable)
			{
				editable.EndEdit();
			}

			// The offset is read now, so the stored position assumes the placeholder layout has
			// not changed since EditItem; the edit state clears only after the replace finishes.
			Items.ReplaceAsync(_editingIndex!.Value - DataOffset, _editingItem!).WaitWithNestedMessageLoop();

			_editingIndex = null;
			_editingItem = null;
		}

		/// <inheritdoc />
		public void CancelEdit()
		{
			// Only IEditableObject items can roll back; for other items, changes already made
			// stay, and nothing is written to Items.
			var editable = _editingItem as IEditableObject;
			if (editable != null)
			{
				editable.CancelEdit();
			}

			_editingIndex = null;
			_editingItem = null;
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Based on the data collection's applied descriptions, which can differ from
		/// GroupDescriptions until a refresh runs.
		/// </summary>
		private bool IsGrouping => DataCollection.GetGroupDescriptions().Count > 0;

		/// <summary>
		/// Detaches from the previous Items before replacing it, so the old collection's events no
		/// longer reach OnItemsChanged; Items must implement INotifyCollectionChanged or the cast
		/// throws.
		/// </summary>
		private void UpdateItems()
		{
			if (Items != null)
			{
				((INotifyCollectionChanged)Items).CollectionChanged -= OnItemsChanged;
			}

			if (!IsGrouping)
			{
				Items = DataCollection;
			}
			else
			{
				// The view's GroupDescriptions count sets how many group levels are flattened.
				Items = GetPlainGroupItems(DataCollection, GroupDescriptions.Count);
			}

			((INotifyCollectionChanged)Items).CollectionChanged += OnItemsChanged;
		}

		/// <summary>
		/// Builds nested C1SelectManyDataCollection instances: at level 1, each element maps to its
		/// group; at deeper levels, each group maps to the collection built for the next level
		/// down. With two levels, top groups map to collections over their subgroups.
		/// </summary>
		private static IDataCollection<object> GetPlainGroupItems(IDataCollection<object> dataCollection, int level)
		{
			if (level == 1)
			{
				return new C1SelectManyDataCollection<object, object>(dataCollection, (items, index) => items[index] as IDataCollectionGroup<object, object>);
			}
			else
			{
				return new C1SelectManyDataCollection<object, object>(dataCollection, (items, index) => GetPlainGroupItems(items[index] as IDataCollectionGroup<object, object>, level - 1));
			}
		}

		/// <summary>
		/// The pending item gets the slot that AddNewItem reported. Otherwise only loaded items are
		/// searched, compared by reference, and their index is shifted by DataOffset.
		/// </summary>
		private int IndexOf(object item)
		{
			if (item == _addingItem)
			{
				return NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtBeginning ? 1 : DataCollection.Count;
			}
			else
			{
				var loadedItem = Items.GetLoadedItems().FirstOrDefault(li => li.Item == item);
				if (loadedItem != null)
				{
					return DataOffset + loadedItem.Index;
				}
				else
				{
					return -1;
				}
			}
		}

		/// <summary>
		/// Adjusts CurrentPosition first and then forwards the change. Example: offset 1, current
		/// 4, 2 items added at Items index 2: 3 &lt;= 4, so current becomes 6.
		/// </summary>
		private void OnItemsChanged(object? sender, NotifyCollectionChangedEventArgs e)
		{
			if (_disableNotifications)
				return;

			_notificationRaised = true;
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					if (DataOffset + e.NewStartingIndex <= CurrentPosition)
					{
						CurrentPosition += e.NewItems!.Count;
						OnCurrentChanged(new EventArgs());
					}
					break;
				case NotifyCollectionChangedAction.Remove:
					if (DataOffset + e.OldStartingIndex <= CurrentPosition)
					{
						CurrentPosition -= e.OldItems!.Count;
						OnCurrentChanged(new EventArgs());
					}
					break;
				case NotifyCollectionChangedAction.Reset:
					// Clamps the current position to the last view slot after a reset.
					CurrentPosition = Math.Min(Count - 1, CurrentPosition);
					OnCurrentChanged(new EventArgs());
					break;
			}

			// Each item is forwarded as its own event, with its index shifted by DataOffset into
			// view coordinates.
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					for (int i = 0; i < e.NewItems!.Count; i++)
					{
						OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, e.NewItems[i], DataOffset + e.NewStartingIndex + i));
					}

					break;
				case NotifyCollectionChangedAction.Remove:
					// Removals are reported from the highest index down, so each reported index
					// stays valid as listeners apply them one by one.
					for (int i = e.OldItems!.Count - 1; i >= 0; i--)
					{
						OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, e.OldItems[i], DataOffset + e.OldStartingIndex + i));
					}

					break;
				// Replace and Move are not mapped item by item; listeners get a Reset instead.
				case NotifyCollectionChangedAction.Replace:
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
					break;
				case NotifyCollectionChangedAction.Move:
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
					break;
				case NotifyCollectionChangedAction.Reset:
					OnCollectionChanged(e);
					break;
			}
		}

		#endregion
	}

	/// <summary>
	/// Mirrors the data collection's group descriptions at construction with _initializing set, so
	/// filling it does not trigger Refresh while the view is still being built; later changes of
	/// any kind call OnGroupDesciptorsChanged.
	/// </summary>
	internal class C1GroupDescriptionCollection : ObservableCollection<GroupDescription>
	{
		private C1CollectionView _collectionView;
		private bool _initializing;

		public C1GroupDescriptionCollection(C1CollectionView collectionView)
		{
			_collectionView = collectionView;
			_initializing = true;
			foreach (var gd in _collectionView.DataCollection.GetGroupDescriptions())
			{
				// Each existing description becomes a PropertyGroupDescription on its GroupPath.
				Add(new PropertyGroupDescription(gd.GroupPath));
			}
			_initializing = false;
		}

		protected override void InsertItem(int index, GroupDescription item)
		{
			base.InsertItem(index, item);
			if (!_initializing)
			{
				_collectionView.OnGroupDesciptorsChanged();
			}
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			_collectionView.OnGroupDesciptorsChanged();
		}

		protected override void SetItem(int index, GroupDescription item)
		{
			base.SetItem(index, item);
			_collectionView.OnGroupDesciptorsChanged();
		}

		protected override void MoveItem(int oldIndex, int newIndex)
		{
			base.MoveItem(oldIndex, newIndex);
			_collectionView.OnGroupDesciptorsChanged();
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			_collectionView.OnGroupDesciptorsChanged();
		}
	}

	/// <summary>
	/// Starts empty, without copying the data collection's current sort, so the first Refresh finds
	/// a difference whenever the data collection is already sorted; every change calls
	/// OnSortChanged.
	/// </summary>
	internal class C1SortDescriptionCollection : SortDescriptionCollection
	{
		private C1CollectionView _collectionView;

		public C1SortDescriptionCollection(C1CollectionView collectionView)
		{
			_collectionView = collectionView;
		}

		protected override void InsertItem(int index, System.ComponentModel.SortDescription item)
		{
			base.InsertItem(index, item);
			_collectionView.OnSortChanged();
		}

		protected override void SetItem(int index, System.ComponentModel.SortDescription item)
		{
			base.SetItem(index, item);
			_collectionView.OnSortChanged();
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			_collectionView.OnSortChanged();
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			_collectionView.OnSortChanged();
		}
	}

	/// <summary>
	/// Each Dispose call ends the deferral and triggers a refresh through FinishDeferRefresh.
	/// </summary>
	internal class C1CollectionViewDeferral : IDisposable
	{
		private C1CollectionView _collectionView;

		public C1CollectionViewDeferral(C1CollectionView collectionView)
		{
			_collectionView = collectionView;
		}

		public void Dispose()
		{
			_collectionView.FinishDeferRefresh();
		}
	}

	/// <summary>
	/// Holds one C1CollectionViewGroup for each top-level element of DataCollection that is a
	/// group; Update clears the list and rebuilds it from scratch.
	/// </summary>
	internal class C1CollectionViewGroups : ObservableCollection<object>
	{
		private C1CollectionView _collectionView;

		public C1CollectionViewGroups(C1CollectionView collectionView)
		{
			_collectionView = collectionView;
			if (_collectionView.GroupDescriptions?.Count > 0)
			{
				Update();
			}
		}

		internal void Update()
		{
			Clear();
			foreach (var group in _collectionView.DataCollection.OfType<IDataCollectionGroup<object, object>>())
			{
				var g = new C1CollectionViewGroup(group);
				Add(g);
			}
		}
	}

	/// <summary>
	/// Wraps a data-collection group for WPF, recursively wrapping subgroups and copying leaf items
	/// as they are; ProtectedItemCount is taken from the group's Count.
	/// </summary>
	internal class C1CollectionViewGroup : CollectionViewGroup
	{
		public C1CollectionViewGroup(IDataCollectionGroup<object, object> group) : base(group.Group)
		{
			ProtectedItemCount = group.Count;
			ProtectedItems.Clear();
			foreach (var item in group)
			{
				if (item is IDataCollectionGroup<object, object> subGroup)
				{
					ProtectedItems.Add(new C1CollectionViewGroup(subGroup));
				}
				else
				{
					ProtectedItems.Add(item);
				}
			}
		}

		/// <summary>
		/// A group is bottom-level when none of its children is a wrapped subgroup.
		/// </summary>
		public override bool IsBottomLevel => Items.All(item => !(item is C1CollectionViewGroup));
	}
}
