// Written from their callers (557's client views, client tables, scopes and entity extensions): LiveLinq's live view
// operators. An operator (ViewImpl<T>) holds the items of its source that it lets through, keeps them as the source
// changes and tells of each change; a base data view follows a collection, a selection view its source's items that
// pass a predicate, a proxy the items of the operator it stands for. The library stands in no part; only what the
// callers use is here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Listeners;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.LiveViews.Relation;
using C1.LiveLinq.Utils;

namespace C1.LiveLinq
{
	/// <summary>Makes the new items of a view.</summary>
	public abstract class ItemFactory<T>
	{
		public virtual bool CanCreate
		{
			get { return true; }
		}

		public abstract T Create();
	}

	/// <summary>Makes items by the type's constructor without arguments, where it has one.</summary>
	internal class DefaultItemFactory<T> : ItemFactory<T>
	{
		public override bool CanCreate
		{
			get { return !typeof(T).IsAbstract && (typeof(T).IsValueType || typeof(T).GetConstructor(Type.EmptyTypes) != null); }
		}

		public override T Create()
		{
			return Activator.CreateInstance<T>();
		}
	}

	/// <summary>Gives the item factory for the items of a type (null: the default one).</summary>
	public interface IItemFactoryProvider
	{
		ItemFactory<T> Provide<T>();
	}

	public static class LiveLinqExtensions
	{
		/// <summary>A live view of a binding list: it follows the list's changes, and its new and removed items go to
		/// the list.</summary>
		public static View<T> AsLive<T>(this IBindingList list)
		{
			Argument.NotNull(list, "list");
			var op = new BaseDataSetView<T>(new BindingListSource<T>(list), false);
			op._updater = new BaseDataView<T>.BindingListUpdater(op, list);
			return op.Wrapper;
		}
	}

	/// <summary>An observable source over a binding list's ListChanged.</summary>
	internal class BindingListSource<T> : IObservableSource<T>
	{
		readonly IBindingList _list;
		readonly List<T> _items;

		public BindingListSource(IBindingList list)
		{
			_list = list;
			_items = list.Cast<T>().ToList();
			list.ListChanged += OnListChanged;
		}

		public event EventHandler<SourceChangeEventArgs<T>> Changed;

		void Raise(T item, SourceChangeType type, int ordinal)
		{
			var changed = Changed;
			if (changed != null)
				changed(this, new SourceChangeEventArgs<T>(item, type, ordinal));
		}

		void OnListChanged(object sender, ListChangedEventArgs e)
		{
			switch (e.ListChangedType)
			{
				case ListChangedType.ItemAdded:
					var added = (T)_list[e.NewIndex];
					_items.Insert(e.NewIndex, added);
					Raise(added, SourceChangeType.Add, e.NewIndex);
					break;
				case ListChangedType.ItemDeleted:
					var removed = _items[e.NewIndex];
					_items.RemoveAt(e.NewIndex);
					Raise(removed, SourceChangeType.Remove, e.NewIndex);
					break;
				case ListChangedType.ItemChanged:
					Raise(_items[e.NewIndex], SourceChangeType.Change, e.NewIndex);
					break;
				default:
					_items.Clear();
					_items.AddRange(_list.Cast<T>());
					Raise(default(T), SourceChangeType.Reset, -1);
					break;
			}
		}

		public IEnumerator<T> GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

}

namespace C1.WPF.LiveLinq
{
	using C1.LiveLinq.Listeners;

	/// <summary>An observable source over an observable collection.</summary>
	internal class IndexedObservableCollection<T> : C1.LiveLinq.Collections.Adapters.NotifyCollectionChangedToObservableAdapter<T>
	{
		public IndexedObservableCollection(System.Collections.ObjectModel.ObservableCollection<T> collection)
			: base(collection, PropertyChangeListener<T>.CreateDefault())
		{
		}
	}
}

namespace C1.LiveLinq.LiveViews
{
	/// <summary>A row of a view: the item it shows.</summary>
	public class ViewRow
	{
		public ViewRow(object value)
		{
			Value = value;
		}

		public object Value { get; private set; }
	}

	public abstract class ViewImpl : IDisposable
	{
		/// <summary>What adding an item gives back: how to undo the add (Cancel) and what to do once it is kept
		/// (Commit); either may stay null.</summary>
		public class ItemAddingOutput
		{
			public Action Cancel;
			public Action Commit;
		}

		public abstract Type ItemType { get; }

		/// <summary>Takes the item factory of the view's items from the provider.</summary>
		internal abstract void UseItemFactory(IItemFactoryProvider provider);

		bool _disposing;

		public bool IsDisposedOrDisposing
		{
			get { return _disposing; }
		}

		public void Dispose()
		{
			if (_disposing)
				return;
			_disposing = true;
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}

	/// <summary>
	/// A live view operator: its items, kept as its source changes, with a Changed event for each change.
	/// </summary>
	public abstract class ViewImpl<T> : ViewImpl, IObservableSource<T>
	{
		readonly List<T> _items = new List<T>();
		View<T> _wrapperView;
		ItemFactory<T> _itemFactory;
		int _deferLevel;
		bool _pendingRebuild;
		bool _attemptedToLoad;

		public override Type ItemType
		{
			get { return typeof(T); }
		}

		public event EventHandler<SourceChangeEventArgs<T>> Changed;

		/// <summary>The items the operator lets through, read from its source(s).</summary>
		protected abstract IEnumerable<T> ComputeItems();

		internal IList<T> Items
		{
			get { return _items; }
		}

		protected void RaiseChanged(T item, SourceChangeType type, int ordinal, string propertyName = null)
		{
			var changed = Changed;
			if (changed != null)
				changed(this, new SourceChangeEventArgs<T>(item, type, ordinal, propertyName));
		}

		protected bool IsDeferred
		{
			get
			{
				if (_deferLevel > 0)
					_pendingRebuild = true;
				return _deferLevel > 0;
			}
		}

		/// <summary>Reads the items again from the source and tells of a reset.</summary>
		public virtual void Rebuild()
		{
			_items.Clear();
			_items.AddRange(ComputeItems());
			RaiseChanged(default(T), SourceChangeType.Reset, -1);
		}

		/// <summary>Applies no source changes until disposed; then, if there were any, builds the items again.</summary>
		public IDisposable DeferMaintenance()
		{
			_deferLevel++;
			return Disposable.Create(() =>
			{
				if (--_deferLevel == 0 && _pendingRebuild)
				{
					_pendingRebuild = false;
					Rebuild();
				}
			});
		}

		protected void AddItem(T item)
		{
			_items.Add(item);
			RaiseChanged(item, SourceChangeType.Add, _items.Count - 1);
		}

		protected void RemoveItem(T item)
		{
			int index = _items.IndexOf(item);
			if (index < 0)
				return;
			_items.RemoveAt(index);
			RaiseChanged(item, SourceChangeType.Remove, index);
		}

		/// <summary>The public view over this operator (made once, by CreateWrapper).</summary>
		public View<T> Wrapper
		{
			get
			{
				if (_wrapperView == null)
					_wrapperView = CreateWrapper();
				return _wrapperView;
			}
		}

		internal View<T> _wrapper
		{
			get { return _wrapperView; }
			set
			{
				_wrapperView = value;
				OnWrapperSet(value);
			}
		}

		internal virtual void OnWrapperSet(View<T> wrapper)
		{
		}

		public virtual View<T> CreateWrapper()
		{
			return new View<T>(this);
		}

		/// <summary>This operator as the source of another.</summary>
		public ViewArgument<T> MakeUnaryViewArgs()
		{
			return new ViewArgument<T>(this);
		}

		#region Loading

		/// <summary>Loads the items where they come from elsewhere; a plain operator has nothing to load.</summary>
		public virtual void Load(bool forceLoad = false)
		{
		}

		/// <summary>Called when the view is about to be read for the first time.</summary>
		public virtual void OnExpectedToBeLoaded()
		{
		}

		protected void MarkLoadAttempt()
		{
			_attemptedToLoad = true;
		}

		public bool WasAttemptedToLoad
		{
			get { return _attemptedToLoad; }
		}

		public void EnsureLoaded()
		{
			if (!_attemptedToLoad)
				Load();
		}

		#endregion

		#region Editing

		public ItemFactory<T> ItemFactory
		{
			get { return _itemFactory ?? (_itemFactory = new DefaultItemFactory<T>()); }
		}

		internal override void UseItemFactory(IItemFactoryProvider provider)
		{
			_itemFactory = provider.Provide<T>();
		}

		public virtual bool CanAddNew
		{
			get { return false; }
		}

		public virtual void AddNew(ViewImpl.ItemAddingOutput output)
		{
			throw new NotSupportedException();
		}

		public virtual bool CanDelete
		{
			get { return false; }
		}

		public virtual void Delete(ViewRow row)
		{
			throw new NotSupportedException();
		}

		public virtual bool CanClear
		{
			get { return false; }
		}

		public virtual void Clear()
		{
			throw new NotSupportedException();
		}

		#endregion

		public IEnumerator<T> GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>
	/// An operator that stands for another (Real): it has Real's items and tells of Real's changes. Real may be
	/// replaced; the items then follow the new one.
	/// </summary>
	public abstract class ProxyViewImpl<T> : ViewImpl<T>
	{
		ViewImpl<T> _real;

		protected ProxyViewImpl(ViewImpl<T> real)
		{
			Real = real;
		}

		protected ViewImpl<T> Real
		{
			get { return _real; }
			set
			{
				if (_real == value)
					return;
				if (_real != null)
					_real.Changed -= OnRealChanged;
				_real = value;
				if (_real != null)
				{
					_real.Changed += OnRealChanged;
					if (ChangeWrapper && _wrapper != null)
						_real._wrapper = _wrapper;
				}
				base.Rebuild();
			}
		}

		/// <summary>Whether the operator it stands for takes this one's view as its own.</summary>
		protected virtual bool ChangeWrapper
		{
			get { return false; }
		}

		internal override void OnWrapperSet(View<T> wrapper)
		{
			if (ChangeWrapper && _real != null)
				_real._wrapper = wrapper;
		}

		/// <summary>A copy of this operator over another.</summary>
		protected abstract ViewImpl<T> Clone(ViewImpl<T> source);

		protected override IEnumerable<T> ComputeItems()
		{
			return _real ?? Enumerable.Empty<T>();
		}

		public override void Rebuild()
		{
			if (_real != null)
				_real.Rebuild();
			else
				base.Rebuild();
		}

		void OnRealChanged(object sender, SourceChangeEventArgs<T> e)
		{
			if (IsDeferred)
				return;
			switch (e.ChangeType)
			{
				case SourceChangeType.Add:
					AddItem(e.Item);
					break;
				case SourceChangeType.Remove:
					RemoveItem(e.Item);
					break;
				case SourceChangeType.Change:
					RaiseChanged(e.Item, SourceChangeType.Change, Items.IndexOf(e.Item), e.PropertyName);
					break;
				default:
					base.Rebuild();
					break;
			}
		}

		public override bool CanAddNew { get { return _real != null && _real.CanAddNew; } }
		public override void AddNew(ViewImpl.ItemAddingOutput output) { _real.AddNew(output); }
		public override bool CanDelete { get { return _real != null && _real.CanDelete; } }
		public override void Delete(ViewRow row) { _real.Delete(row); }
		public override bool CanClear { get { return _real != null && _real.CanClear; } }
		public override void Clear() { _real.Clear(); }

		internal override void UseItemFactory(IItemFactoryProvider provider)
		{
			base.UseItemFactory(provider);
			if (_real != null)
				_real.UseItemFactory(provider);
		}

		protected override void Dispose(bool disposing)
		{
			if (_real != null)
				_real.Changed -= OnRealChanged;
			base.Dispose(disposing);
		}
	}
}

namespace C1.LiveLinq.LiveViews.Relation
{
	/// <summary>
	/// An operator over a collection that tells of its changes: it has the collection's items. What is added to or
	/// removed from the view goes to the collection through the updater.
	/// </summary>
	public abstract class BaseDataView<T> : ViewImpl<T>
	{
		internal SourceUpdater _updater;
		readonly IObservableSource<T> _source;
		readonly PropertyChangeListener<T> _itemListener;

		protected BaseDataView(IObservableSource<T> source, bool trackItemChanges)
		{
			Argument.NotNull(source, "source");
			_source = source;
			if (trackItemChanges)
			{
				_itemListener = PropertyChangeListener<T>.CreateDefault();
				_itemListener.PropertyChanged += (s, e) => OnSourceChanged(this, new SourceChangeEventArgs<T>((T)s, SourceChangeType.Change, -1, e.PropertyName));
			}
			_source.Changed += OnSourceChanged;
			base.Rebuild();
			Listen(Items);
		}

		void Listen(IEnumerable<T> items)
		{
			if (_itemListener != null)
				foreach (var item in items)
					_itemListener.StartListening(item);
		}

		protected override IEnumerable<T> ComputeItems()
		{
			return _source;
		}

		public override void Rebuild()
		{
			if (_itemListener != null)
				_itemListener.Clear();
			base.Rebuild();
			Listen(Items);
		}

		void OnSourceChanged(object sender, SourceChangeEventArgs<T> e)
		{
			if (IsDeferred)
				return;
			switch (e.ChangeType)
			{
				case SourceChangeType.Add:
					if (_itemListener != null)
						_itemListener.StartListening(e.Item);
					AddItem(e.Item);
					break;
				case SourceChangeType.Remove:
					if (_itemListener != null)
						_itemListener.StopListening(e.Item);
					RemoveItem(e.Item);
					break;
				case SourceChangeType.Change:
					RaiseChanged(e.Item, SourceChangeType.Change, Items.IndexOf(e.Item), e.PropertyName);
					break;
				default:
					Rebuild();
					break;
			}
		}

		public override bool CanAddNew { get { return _updater != null && _updater.CanAddNew; } }

		public override void AddNew(ViewImpl.ItemAddingOutput output)
		{
			if (_updater == null)
				throw new NotSupportedException();
			_updater.PrepareForAdd();
			_updater.AddNew(output);
		}

		public override bool CanDelete { get { return _updater != null && _updater.CanDelete; } }

		public override void Delete(ViewRow row)
		{
			if (_updater == null)
				throw new NotSupportedException();
			_updater.Delete(row);
		}

		public override bool CanClear { get { return _updater != null && _updater.CanClear; } }

		public override void Clear()
		{
			if (_updater == null)
				throw new NotSupportedException();
			_updater.Clear();
		}

		protected override void Dispose(bool disposing)
		{
			_source.Changed -= OnSourceChanged;
			if (_itemListener != null)
				_itemListener.Clear();
			base.Dispose(disposing);
		}

		/// <summary>Carries the view's adds, deletes and clears to where its items come from.</summary>
		public abstract class SourceUpdater
		{
			protected readonly BaseDataView<T> _owner;

			protected SourceUpdater(BaseDataView<T> owner)
			{
				_owner = owner;
			}

			public virtual bool CanAddNew { get { return false; } }

			/// <summary>Runs before an add, to make the source ready for it.</summary>
			public virtual void PrepareForAdd()
			{
			}

			public virtual void AddNew(ViewImpl.ItemAddingOutput output)
			{
				throw new NotSupportedException();
			}

			public virtual bool CanDelete { get { return false; } }

			public virtual void Delete(ViewRow row)
			{
				throw new NotSupportedException();
			}

			public virtual bool CanClear { get { return false; } }

			public virtual void Clear()
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>Carries the changes to a binding list.</summary>
		public class BindingListUpdater : SourceUpdater
		{
			protected readonly IBindingList _list;

			public BindingListUpdater(BaseDataView<T> source, IBindingList target)
				: base(source)
			{
				_list = target;
			}

			public override bool CanAddNew { get { return _list.AllowNew; } }

			public override void AddNew(ViewImpl.ItemAddingOutput output)
			{
				var item = _list.AddNew();
				var cancelAddNew = _list as ICancelAddNew;
				int index = _list.IndexOf(item);
				if (cancelAddNew != null)
				{
					output.Cancel = () => cancelAddNew.CancelNew(_list.IndexOf(item));
					output.Commit = () => cancelAddNew.EndNew(_list.IndexOf(item));
				}
				else
					output.Cancel = () => _list.Remove(item);
			}

			public override bool CanDelete { get { return _list.AllowRemove; } }

			public override void Delete(ViewRow row)
			{
				_list.Remove(row.Value);
			}

			public override bool CanClear { get { return _list.AllowRemove; } }

			public override void Clear()
			{
				_list.Clear();
			}
		}
	}

	/// <summary>A data view over a set of items.</summary>
	public class BaseDataSetView<T> : BaseDataView<T>
	{
		public BaseDataSetView(IObservableSource<T> source, bool trackItemChanges)
			: base(source, trackItemChanges)
		{
		}
	}
}

namespace C1.LiveLinq.LiveViews.Selection
{
	/// <summary>The items of the source that pass the predicate, kept as the source and its items change.</summary>
	public class SelectionSetView<T> : ViewImpl<T>
	{
		readonly IObservableSource<T> _source;
		readonly Func<T, bool> _predicate;

		public SelectionSetView(ViewArgument<T> source, Function<T, bool> predicate)
		{
			_source = source.Source;
			_predicate = predicate.AsDelegate();
			_source.Changed += OnSourceChanged;
			base.Rebuild();
		}

		ViewImpl<T> SourceView
		{
			get { return _source as ViewImpl<T>; }
		}

		protected override IEnumerable<T> ComputeItems()
		{
			return _source.Where(_predicate);
		}

		public override void Rebuild()
		{
			// the source's items are current: only this selection is made again
			base.Rebuild();
		}

		void OnSourceChanged(object sender, SourceChangeEventArgs<T> e)
		{
			if (IsDeferred)
				return;
			switch (e.ChangeType)
			{
				case SourceChangeType.Add:
					if (_predicate(e.Item))
						AddItem(e.Item);
					break;
				case SourceChangeType.Remove:
					RemoveItem(e.Item);
					break;
				case SourceChangeType.Change:
					bool passes = _predicate(e.Item);
					bool present = Items.Contains(e.Item);
					if (passes && !present)
						AddItem(e.Item);
					else if (!passes && present)
						RemoveItem(e.Item);
					else if (present)
						RaiseChanged(e.Item, SourceChangeType.Change, Items.IndexOf(e.Item), e.PropertyName);
					break;
				default:
					base.Rebuild();
					break;
			}
		}

		public override bool CanAddNew { get { return SourceView != null && SourceView.CanAddNew; } }
		public override void AddNew(ViewImpl.ItemAddingOutput output) { SourceView.AddNew(output); }
		public override bool CanDelete { get { return SourceView != null && SourceView.CanDelete; } }
		public override void Delete(ViewRow row) { SourceView.Delete(row); }

		internal override void UseItemFactory(IItemFactoryProvider provider)
		{
			base.UseItemFactory(provider);
			if (SourceView != null)
				SourceView.UseItemFactory(provider);
		}

		protected override void Dispose(bool disposing)
		{
			_source.Changed -= OnSourceChanged;
			base.Dispose(disposing);
		}
	}
}
