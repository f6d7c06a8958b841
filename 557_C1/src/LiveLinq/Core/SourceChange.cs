// Written from its callers (557's client tables and sources, 592's group-by manager and aggregation views): LiveLinq's
// observable source, the change it reports and a set that reports its changes. The library stands in no part.
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.LiveLinq
{
	/// <summary>
	/// What happened to a source. The callers name the same kinds two ways (Add and Added, ...).
	/// </summary>
	public enum SourceChangeType
	{
		Add,
		Remove,
		Change,
		Reset,
		Added = Add,
		Removed = Remove,
		Modify = Change,
		Updated = Change,
	}

	public class SourceChangeEventArgs<T> : EventArgs
	{
		public SourceChangeEventArgs(T item, SourceChangeType changeType, int ordinal)
			: this(item, changeType, ordinal, null)
		{
		}

		public SourceChangeEventArgs(T item, SourceChangeType changeType, int ordinal, string propertyName)
		{
			Item = item;
			ChangeType = changeType;
			Ordinal = ordinal;
			PropertyName = propertyName;
		}

		public T Item { get; private set; }
		public SourceChangeType ChangeType { get; private set; }
		/// <summary>The item's position in the source, or -1 where the source has no order.</summary>
		public int Ordinal { get; private set; }
		/// <summary>For a change of one property, its name; else null.</summary>
		public string PropertyName { get; private set; }
	}

	/// <summary>
	/// A collection that tells of every change to it.
	/// </summary>
	public interface IObservableSource<T> : IEnumerable<T>
	{
		event EventHandler<SourceChangeEventArgs<T>> Changed;
	}

	/// <summary>
	/// A set of items (by their Equals) that reports each add, remove, change and reset.
	/// </summary>
	public class ObservableSet<T> : IObservableSource<T>, ICollection<T>
	{
		readonly HashSet<T> _items = new HashSet<T>();
		// the items in the order they came, so enumeration and ordinals are stable
		readonly List<T> _order = new List<T>();

		/// <summary>
		/// When false, changes to the items' own properties are not followed (the owner reports them).
		/// </summary>
		internal bool c;

		public ObservableSet(bool trackItemChanges)
		{
			c = trackItemChanges;
		}

		public event EventHandler<SourceChangeEventArgs<T>> Changed;

		protected void OnChanged(T item, SourceChangeType changeType, object propertyName)
		{
			var changed = Changed;
			if (changed != null)
				changed(this, new SourceChangeEventArgs<T>(item, changeType, changeType == SourceChangeType.Reset ? -1 : _order.IndexOf(item), propertyName as string));
		}

		public int Count { get { return _items.Count; } }

		bool ICollection<T>.IsReadOnly { get { return false; } }

		public bool Contains(T item)
		{
			return item != null && _items.Contains(item);
		}

		/// <summary>Adds the item; false if it was there already.</summary>
		public bool Add(T item)
		{
			if (!_items.Add(item))
				return false;
			_order.Add(item);
			OnChanged(item, SourceChangeType.Add, null);
			return true;
		}

		void ICollection<T>.Add(T item)
		{
			Add(item);
		}

		public bool Remove(T item)
		{
			if (item == null || !_items.Contains(item))
				return false;
			// the ordinal reported is the one the item had
			int ordinal = _order.IndexOf(item);
			_items.Remove(item);
			_order.RemoveAt(ordinal);
			var changed = Changed;
			if (changed != null)
				changed(this, new SourceChangeEventArgs<T>(item, SourceChangeType.Remove, ordinal));
			return true;
		}

		public void Clear()
		{
			_items.Clear();
			_order.Clear();
			OnChanged(default(T), SourceChangeType.Reset, null);
		}

		/// <summary>
		/// Makes the set hold exactly the given items: those missing are removed, the new ones added.
		/// </summary>
		public void SyncOnce(IEnumerable<T> items)
		{
			items = items as ICollection<T> ?? new List<T>(items);
			var wanted = new HashSet<T>(items);
			foreach (var item in _order.ToArray())
				if (!wanted.Contains(item))
					Remove(item);
			foreach (var item in items)
				Add(item);
		}

		public void UnionWith(IEnumerable<T> items)
		{
			foreach (var item in items)
				Add(item);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			_order.CopyTo(array, arrayIndex);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return _order.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
