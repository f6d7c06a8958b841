using System;
using System.Text;

namespace C1.MisaVia
{
	/// <summary>
	/// Represents a list of scheduler objects.
	/// </summary>
	public class BaseList<T> : C1ObservableCollection<T> where T : BasePersistableObject
	{
		#region private fields
		private BaseCollection<T> _owner; // owner could be changed by ItemAdded [Range] event handlers
		#endregion
		internal BaseList(BaseCollection<T> owner)
		{
			_owner = owner;
		}
		/// <summary>
		/// The copy shares the source list's owner; each item goes through InsertItem and is kept
		/// only if that owner still contains it.
		/// </summary>
		internal BaseList(BaseList<T> list)
		{
			_owner = list._owner;
			foreach (T item in list)
			{
				Add(item);
			}
		}
		#region internal methods
		/// <summary>
		/// Resolves ids first, then indices; -1 marks an empty slot, and unresolved ids or indices
		/// are skipped without error.
		/// </summary>
		internal void AddItems(Guid[] ids, int[] indices)
		{
			// this list could be created without owning collection
			if (_owner == null) return;
			// first set items with specified id
			foreach (Guid id in ids)
			{
				if (_owner.Contains(id))
				{
					Add(_owner[id]);
				}
			}
			// then find items with particular index
			foreach (int index in indices)
			{
				if (index == -1) continue;
				T item = _owner.FindByIndex(index);
				if (item != null)
				{
					Add(item);
				}
			}
		}
		/// <summary>
		/// Null and empty lists count as equal; otherwise equal means same count and each item of
		/// list1 also in list2, regardless of order.
		/// </summary>
		internal static bool IsEquals(BaseList<T> list1, BaseList<T> list2)
		{
			if (list1 == list2) return true;
			if (list1 == null || list1.Count == 0)
			{
				if (list2 == null || list2.Count == 0)
				{
					return true;
				}
				return false;
			}
			if (list2 == null || list2.Count == 0)
			{
				return false;
			}
			if (list1.Count != list2.Count) return false;
			foreach(T item in list1)
			{
				if (!list2.Contains(item)) return false;
			}
			return true;
		}
		#endregion
		#region overrides
		/// <summary>
		/// Inserts the item in collection at a given index.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="item"></param>
		protected override void InsertItem(int index, T item)
		{
			// Keeps the list a duplicate-free subset of its owner; items the owner does not hold
			// are dropped silently.
			if ((_owner == null || _owner.Contains(item)) && !this.Contains(item)) base.InsertItem(index, item);
		}
		/// <summary>
		/// Replaces the item in collection by index.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="item"></param>
		protected override void SetItem(int index, T item)
		{
			if (_owner.Contains(item)) base.SetItem(index, item);
		}
		#endregion
		#region base members override
		public override string ToString()
		{
			StringBuilder ret = new StringBuilder();
			foreach (T item in this.Items)
			{
				ret.Append(item.ToString() + "; ");
			}
			return ret.ToString();
		}
		#endregion
		protected BaseCollection<T> Owner
		{
			get { return _owner; }
		}

	}
}
