/*
 * Typed list of pointers for one gauge. Add, Insert, Remove, indexer set and Clear go through
 * CollectionBase.List, whose hooks set or clear each pointer's owner and ask the gauge to redraw.
 * A pointer that already has an owner is refused. AddRange and Move work on InnerList directly, so
 * they handle owners themselves and redraw once. Name lookups use ordinal equality and return the
 * first match.
 */
using System;
using System.Collections;

namespace C1.Shared.Design.C1Gauge
{
	internal class PointerCollection : CollectionBase
	{
		#region Fields

		private C1GaugeBase _owner;

		#endregion

		#region Constructors

		internal PointerCollection(C1GaugeBase owner)
		{
			_owner = owner;
		}

		#endregion

		#region Properties

		internal C1GaugeBase Gauge
		{
			get { return _owner; }
		}

		public C1GaugePointer this[int index]
		{
			// The getter reads InnerList directly, while the setter goes through List so that
			// OnValidate and OnSetComplete run.
			get { return ((C1GaugePointer)InnerList[index]); }
			set { List[index] = value; }
		}

		public C1GaugePointer this[string name]
		{
			get
			{
				int i = IndexOf(name);
				// Returns null for a null or empty name, or when no pointer has that name.
				return i >= 0 ? (C1GaugePointer)InnerList[i] : null;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Linear scan that returns the first pointer with the tag, or null.
		/// </summary>
		internal C1GaugePointer SearchByViewTag(long viewTag)
		{
			foreach (C1GaugePointer item in this.InnerList)
			{
				if (item.ViewTag == viewTag)
				{
					return item;
				}
			}
			return null;
		}

		public bool Contains(C1GaugePointer pointer)
		{
			return InnerList.Contains(pointer);
		}

		public bool Contains(string name)
		{
			if (!string.IsNullOrEmpty(name))
			{
				ArrayList list = InnerList;
				for (int i = 0; i < list.Count; i++)
				{
					if (string.Equals(name, ((C1GaugePointer)list[i]).Name))
						return true;
				}
			}
			return false;
		}

		public int IndexOf(C1GaugePointer pointer)
		{
			return InnerList.IndexOf(pointer);
		}

		public int IndexOf(string name)
		{
			if (!string.IsNullOrEmpty(name))
			{
				ArrayList list = InnerList;
				for (int i = 0; i < list.Count; i++)
				{
					if (string.Equals(name, ((C1GaugePointer)list[i]).Name))
						return i;
				}
			}
			return -1;
		}

		public int Add(C1GaugePointer pointer)
		{
			return List.Add(pointer);
		}

		public void AddRange(C1GaugePointer[] pointers)
		{
			ArrayList list = InnerList;
			foreach (C1GaugePointer pointer in pointers)
			{
				// Each pointer is validated and claimed before it is added. If one fails, the
				// earlier ones stay added and the final redraw does not happen.
				OnValidate(pointer);
				SetItemOwner(pointer);
				list.Add(pointer);
			}
			_owner.Redraw(true);
		}

		public void Insert(int index, C1GaugePointer pointer)
		{
			List.Insert(index, pointer);
		}

		public void Remove(C1GaugePointer pointer)
		{
			List.Remove(pointer);
		}

		public void ClearAndDispose()
		{
			if (Count > 0)
			{
				// A snapshot is taken because Clear empties InnerList; OnClear detaches every
				// pointer before each one is disposed.
				ArrayList list = (ArrayList)InnerList.Clone();
				Clear();
				for (int i = 0; i < list.Count; i++)
				{
					((C1GaugePointer)list[i]).Dispose();
				}
			}
		}

		public void Move(int fromIndex, int toIndex)
		{
			ArrayList list = InnerList;
			// Example: Move(0, 2) on [A, B, C] removes A to give [B, C], then inserts it at 2 to
			// give [B, C, A]. Equal indices change nothing.
			if (fromIndex < 0 || fromIndex >= list.Count)
			{
				throw new ArgumentOutOfRangeException("fromIndex");
			}
			if (fromIndex != toIndex)
			{
				if (toIndex < 0 || toIndex >= list.Count)
				{
					throw new ArgumentOutOfRangeException("toIndex");
				}
				C1GaugePointer pointer = (C1GaugePointer)list[fromIndex];
				list.RemoveAt(fromIndex);
				list.Insert(toIndex, pointer);
				pointer.Redraw();
			}
		}

		#endregion

		#region Events

		protected override void OnInsertComplete(int index, object value)
		{
			SetItemOwner(value);
			// The pointer collection passes false here, while the other collections in this
			// namespace pass true.
			_owner.Redraw(false);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			ClearItemOwner(value);
			_owner.Redraw(false);
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			ClearItemOwner(oldValue);
			// If the new pointer is already owned, the old pointer is reattached before
			// rethrowing; CollectionBase also puts the old value back in the list.
			try
			{
				SetItemOwner(newValue);
			}
			catch
			{
				((C1GaugePointer)oldValue).SetOwner(_owner);
				throw;
			}
			_owner.Redraw(false);
		}

		protected override void OnClear()
		{
			// Runs before the list is emptied, so every pointer is still reachable and can be
			// detached.
			ArrayList list = InnerList;
			for (int i = 0; i < list.Count; i++)
			{
				ClearItemOwner(list[i]);
			}
		}

		protected override void OnClearComplete()
		{
			_owner.Redraw(false);
		}

		protected override void OnValidate(object value)
		{
			if (!(value is C1GaugePointer))
			{
				throw new ArgumentException("Item does not derive from 'C1GaugePointer'.");
			}
		}

		private void ClearItemOwner(object value)
		{
			((C1GaugePointer)value).SetOwner(null);
		}

		private void SetItemOwner(object value)
		{
			C1GaugePointer c1GaugePointer = (C1GaugePointer)value;
			// A pointer can belong to only one gauge at a time.
			if (c1GaugePointer.Owner != null)
			{
				throw new ApplicationException("This C1GaugePointer is already used in some Gauge.");
			}
			c1GaugePointer.SetOwner(_owner);
		}

		#endregion
	}
}
