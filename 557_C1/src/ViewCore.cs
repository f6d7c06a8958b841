// Written from its callers (VirtualView.cs, ClientViewLoader2.cs, RangeRequestArgs.cs): the base of the views of
// virtual mode. Such a view knows how many items its query has, but holds only the pages of them that were asked
// for (LoadItems); the other positions are empty (null) until their page is loaded. A page no longer asked for is
// released unless a handler of LoadedIndicesChanged keeps its range. The class stands in no part; only what its
// callers use is here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using C1.Data;
using C1.Data.ClientDb;
using C1.LiveLinq.Threading;
using C1.LiveLinq.Utils;

internal abstract class ViewCore : ICollectionView, IList, ITypedList, INotifyPropertyChanged, IDisposable
{
	/// <summary>A range of rows asked for (those shown); a handler may cancel it.</summary>
	internal class RangeRequest
	{
		public RangeRequest(int start, int count)
		{
			FirstVisibleItemIndex = start;
			VisibleItemCount = count;
		}

		public int FirstVisibleItemIndex { get; private set; }
		public int VisibleItemCount { get; private set; }
		public bool Cancel { get; set; }
	}

	protected ConstructorInfo _defaultCtor;
	readonly ClientScope _scope;
	readonly Synced _synced = new Synced();
	readonly Dictionary<int, ViewPage> _pages = new Dictionary<int, ViewPage>();
	readonly SortDescriptionCollection _sortDescriptions = new SortDescriptionCollection();
	object[] _buffer = new object[0];
	int _pageSize;
	int _current = -1;
	RangeRequest _lastRange;
	IDisposable _autoRefresh = Disposable.Empty;
	TimeSpan _autoRefreshInterval;
	bool _disposed;

	protected ViewCore(ClientScope scope, int pageSize, bool useBackgroundThread)
	{
		_scope = scope;
		_pageSize = pageSize > 0 ? pageSize : 20;
		// a background thread's results come back through the synchronization context either way
		UsesBackgroundThread = useBackgroundThread;
		ViewRegistry.Register(this);
	}

	protected bool UsesBackgroundThread { get; private set; }

	protected abstract Type ItemType { get; }
	protected abstract ClientTable BackingTable { get; }
	protected abstract ViewPage CreatePage(int index, int size);
	internal abstract void ApplyRangeRequest(RangeRequest args);
	protected abstract void AddItem(object entity);
	public abstract void RemoveItem(object entity);

	internal ClientScope Scope
	{
		get { return _scope; }
	}

	public int PageSize
	{
		get { return _pageSize; }
		set
		{
			if (value <= 0 || value == _pageSize)
				return;
			_pageSize = value;
			_pages.Clear();
			OnPropertyChanged("PageSize");
		}
	}

	public virtual bool IsLoading
	{
		get { return false; }
	}

	/// <summary>The period after which the cache is checked for entities no view needs, and the rows asked for
	/// last are loaded again.</summary>
	public TimeSpan AutofreshInterval
	{
		get { return _autoRefreshInterval; }
		set
		{
			_autoRefreshInterval = value;
			_autoRefresh.Dispose();
			if (value > TimeSpan.Zero)
				_autoRefresh = _synced.StartTimer(value, () =>
				{
					if (_lastRange != null)
						ApplyRangeRequest(new RangeRequest(_lastRange.FirstVisibleItemIndex, _lastRange.VisibleItemCount));
				});
		}
	}

	/// <summary>Asks for the rows from first on: their pages are loaded, the others released.</summary>
	public void LoadItems(int first, int count)
	{
		_lastRange = new RangeRequest(first, count);
		ApplyRangeRequest(_lastRange);
	}

	/// <summary>Raised before pages are released: a handler adds the ranges of rows to keep.</summary>
	public event Action<RangeRequestArgs> LoadedIndicesChanged;

	/// <summary>Whether a handler of LoadedIndicesChanged keeps the page's rows.</summary>
	internal bool IsKept(ViewPage page)
	{
		var handler = LoadedIndicesChanged;
		if (handler == null)
			return false;
		var args = new RangeRequestArgs();
		handler(args);
		int first = page.Index * PageSize, last = first + PageSize - 1;
		return args.ranges.Any(r => r.FirstVisibleItemIndex <= last && r.FirstVisibleItemIndex + r.VisibleItemCount - 1 >= first);
	}

	protected ViewPage GetPage(int index, bool create)
	{
		ViewPage page;
		if (!_pages.TryGetValue(index, out page) && create)
			_pages[index] = page = CreatePage(index, PageSize);
		return page;
	}

	/// <summary>The first page has come: the view holds the query's number of rows, that page's among them.</summary>
	protected void SetupPage(ViewPage page, int totalCount, bool moveToFirst)
	{
		_buffer = new object[Math.Max(totalCount, 0)];
		CopyRows(page.Index * PageSize, page.GetRows());
		OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		OnPropertyChanged("Count");
		if (moveToFirst && _buffer.Length > 0)
			MoveCurrentToPosition(0);
	}

	/// <summary>Puts a loaded page's rows in their places, telling of each row replaced.</summary>
	protected void SetBufferRange(int start, IList rows)
	{
		for (int i = 0; i < rows.Count && start + i < _buffer.Length; i++)
		{
			var old = _buffer[start + i];
			if (ReferenceEquals(old, rows[i]))
				continue;
			_buffer[start + i] = rows[i];
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, rows[i], old, start + i));
		}
	}

	void CopyRows(int start, IList rows)
	{
		for (int i = 0; i < rows.Count && start + i < _buffer.Length; i++)
			_buffer[start + i] = rows[i];
	}

	/// <summary>A released page's rows are emptied.</summary>
	internal void ClearBufferRange(int start, int count)
	{
		for (int i = start; i < start + count && i < _buffer.Length; i++)
		{
			var old = _buffer[i];
			if (old == null)
				continue;
			_buffer[i] = null;
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, null, old, i));
		}
	}

	internal bool IsValidPage(int index)
	{
		return index >= 0 && (_buffer.Length == 0 || index * PageSize < _buffer.Length);
	}

	#region ICollectionView, IList

	public event NotifyCollectionChangedEventHandler CollectionChanged;
	public event PropertyChangedEventHandler PropertyChanged;
	public event EventHandler CurrentChanged;
	public event CurrentChangingEventHandler CurrentChanging;

	protected void OnPropertyChanged(string name)
	{
		var handler = PropertyChanged;
		if (handler != null)
			handler(this, new PropertyChangedEventArgs(name));
	}

	void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
	{
		var handler = CollectionChanged;
		if (handler != null)
			handler(this, e);
	}

	public IEnumerator GetEnumerator()
	{
		return ((IEnumerable)_buffer.Clone()).GetEnumerator();
	}

	public int Count { get { return _buffer.Length; } }
	public object this[int index] { get { return _buffer[index]; } set { throw new NotSupportedException(); } }
	public int IndexOf(object value) { return value == null ? -1 : Array.IndexOf(_buffer, value); }
	public bool Contains(object item) { return IndexOf(item) >= 0; }
	public int Add(object value) { AddItem(value); return -1; }
	public void Remove(object value) { RemoveItem(value); }
	public void RemoveAt(int index) { RemoveItem(_buffer[index]); }
	public void Insert(int index, object value) { throw new NotSupportedException(); }
	public void Clear() { throw new NotSupportedException(); }
	public bool IsReadOnly { get { return false; } }
	public bool IsFixedSize { get { return false; } }
	public void CopyTo(Array array, int index) { _buffer.CopyTo(array, index); }
	public object SyncRoot { get { return _buffer; } }
	public bool IsSynchronized { get { return false; } }

	public IEnumerable SourceCollection { get { return this; } }
	public CultureInfo Culture { get; set; }
	public bool CanFilter { get { return false; } }
	public bool CanSort { get { return false; } }
	public bool CanGroup { get { return false; } }
	public SortDescriptionCollection SortDescriptions { get { return _sortDescriptions; } }
	public ObservableCollection<GroupDescription> GroupDescriptions { get { return null; } }
	public ReadOnlyObservableCollection<object> Groups { get { return null; } }
	public bool IsEmpty { get { return _buffer.Length == 0; } }

	/// <summary>A virtual view is filtered on the server only.</summary>
	public Predicate<object> Filter
	{
		get { return null; }
		set { if (value != null) throw new NotSupportedException(EMData.VirtualView_InvalidFilter); }
	}

	/// <summary>Loads the rows asked for last again.</summary>
	public void Refresh()
	{
		if (_lastRange != null)
			ApplyRangeRequest(new RangeRequest(_lastRange.FirstVisibleItemIndex, _lastRange.VisibleItemCount));
	}

	public IDisposable DeferRefresh()
	{
		return Disposable.Create(Refresh);
	}

	public object CurrentItem { get { return _current >= 0 && _current < _buffer.Length ? _buffer[_current] : null; } }
	public int CurrentPosition { get { return _current; } }
	public bool IsCurrentAfterLast { get { return _current >= _buffer.Length; } }
	public bool IsCurrentBeforeFirst { get { return _current < 0; } }
	public bool MoveCurrentTo(object item) { return MoveCurrentToPosition(IndexOf(item)); }
	public bool MoveCurrentToFirst() { return MoveCurrentToPosition(0); }
	public bool MoveCurrentToLast() { return MoveCurrentToPosition(_buffer.Length - 1); }
	public bool MoveCurrentToNext() { return MoveCurrentToPosition(_current + 1); }
	public bool MoveCurrentToPrevious() { return MoveCurrentToPosition(_current - 1); }

	public bool MoveCurrentToPosition(int position)
	{
		position = Math.Max(-1, Math.Min(position, _buffer.Length));
		if (position == _current)
			return CurrentItem != null;
		var changing = CurrentChanging;
		if (changing != null)
		{
			var e = new CurrentChangingEventArgs(true);
			changing(this, e);
			if (e.Cancel)
				return false;
		}
		_current = position;
		var changed = CurrentChanged;
		if (changed != null)
			changed(this, EventArgs.Empty);
		return CurrentItem != null;
	}

	public virtual PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
	{
		return TypeDescriptor.GetProperties(ItemType);
	}

	public string GetListName(PropertyDescriptor[] listAccessors)
	{
		return ItemType.Name;
	}

	#endregion

	public void Dispose()
	{
		if (_disposed)
			return;
		_disposed = true;
		_autoRefresh.Dispose();
		foreach (var page in _pages.Values)
			page.Release();
		ViewRegistry.Unregister(this);
	}
}

/// <summary>
/// The live views of virtual mode. Activate (after a view's pages are loaded) has the cache of each live view's
/// scope cleaned of the entities no view needs, once that view's refresh interval has passed.
/// </summary>
internal static class ViewRegistry
{
	static readonly List<WeakReference> _views = new List<WeakReference>();
	static IDisposable _pending = Disposable.Empty;

	public static void Register(ViewCore view)
	{
		_views.Add(new WeakReference(view));
	}

	public static void Unregister(ViewCore view)
	{
		_views.RemoveAll(r => !r.IsAlive || ReferenceEquals(r.Target, view));
	}

	public static void Activate()
	{
		_views.RemoveAll(r => !r.IsAlive);
		var live = _views.Select(r => r.Target as ViewCore).Where(v => v != null && v.AutofreshInterval > TimeSpan.Zero).ToList();
		if (live.Count == 0)
			return;
		_pending.Dispose();
		_pending = new Synced().Post(() =>
		{
			foreach (var cache in live.Select(v => v.Scope.ClientCache).Distinct())
				cache.CleanupCache();
		}, live.Min(v => v.AutofreshInterval));
	}
}

/// <summary>A page of a virtual view: its rows once its query result has come.</summary>
internal abstract class ViewPage
{
	readonly ViewCore _owner;
	IList _rows;
	IDisposable _result;

	protected ViewPage(ViewCore owner, int index, int size)
	{
		_owner = owner;
		Index = index;
		Size = size;
	}

	public int Index { get; private set; }
	public int Size { get; private set; }

	/// <summary>Whether the page lies within the view's rows.</summary>
	public bool IsValid
	{
		get { return _owner.IsValidPage(Index); }
	}

	public bool IsLoaded
	{
		get { return _rows != null; }
	}

	protected abstract IList RowsOf(object result);

	/// <summary>Takes the page's rows from the result when it succeeds.</summary>
	public void Load<T>(ClientQueryResult<T> result)
	{
		_result = result;
		result.Finished += () =>
		{
			if (result.IsSuccess)
				_rows = RowsOf(result);
		};
	}

	public IList GetRows()
	{
		return _rows ?? new object[0];
	}

	/// <summary>Drops the page's rows, unless a handler keeps them.</summary>
	public void Release()
	{
		if (_owner.IsKept(this))
			return;
		_rows = null;
		if (_result != null)
		{
			_result.Dispose();
			_result = null;
		}
		_owner.ClearBufferRange(Index * Size, Size);
	}
}

internal class ViewPage2<T> : ViewPage
{
	public ViewPage2(ViewCore owner, int index, int size)
		: base(owner, index, size)
	{
	}

	protected override IList RowsOf(object result)
	{
		return ((ClientQueryResult<T>)result).Items.ToList();
	}
}
