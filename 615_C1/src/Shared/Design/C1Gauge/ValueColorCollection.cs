/*
 * Ordered value colors under an IGaugeElementOwner, with the same owner bookkeeping and redraw
 * hooks as the other gauge collections. GetItemList builds the per-render list. Each item's
 * effective value is its fixed Value, or the current value of a pointer when Value is NaN and
 * PointerIndex is 0 or more. Items that cannot be resolved are dropped, and the rest are sorted by
 * value, then by collection position. The returned list is a reused field, so the next call
 * replaces its contents.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Shared.Design.C1Gauge
{
	internal class ValueColorCollection : CollectionBase, IComparer<C1GaugeValueColor>
	{
		#region Fields

		private IGaugeElementOwner _owner;
		private List<C1GaugeValueColor> _itemList = new List<C1GaugeValueColor>();

		#endregion

		#region Constructors

		internal ValueColorCollection(IGaugeElementOwner owner)
		{
			_owner = owner;
		}

		#endregion

		#region Properties

		public C1GaugeValueColor this[int index]
		{
			get { return ((C1GaugeValueColor)InnerList[index]); }
			// Writes go through List so that validation and the owner swap in OnSetComplete run.
			set { List[index] = value; }
		}

		#endregion

		#region Methods

		internal C1GaugeValueColor SearchByViewTag(long viewTag)
		{
			// Returns the first item whose view tag matches, or null; CommonColorMap.LoadView
			// relies on this lookup.
			foreach (C1GaugeValueColor item in this.InnerList)
			{
				if (item.ViewTag == viewTag)
				{
					return item;
				}
			}
			return null;
		}

		public bool Contains(C1GaugeValueColor item)
		{
			return InnerList.Contains(item);
		}

		public int IndexOf(C1GaugeValueColor item)
		{
			return InnerList.IndexOf(item);
		}

		public int Add(C1GaugeValueColor item)
		{
			return List.Add(item);
		}

		public void AddRange(C1GaugeValueColor[] items)
		{
			ArrayList list = InnerList;
			foreach (C1GaugeValueColor item in items)
			{
				// Items are validated, appended and claimed one by one, then a single redraw
				// follows.
				OnValidate(item);
				list.Add(item);
				SetItemOwner(item);
			}
			_owner.Redraw(true);
		}

		public void Insert(int index, C1GaugeValueColor item)
		{
			List.Insert(index, item);
		}

		public void Remove(C1GaugeValueColor item)
		{
			List.Remove(item);
		}

		public void Move(int fromIndex, int toIndex)
		{
			ArrayList list = InnerList;
			// Example: Move(1, 2) on [A, B, C] gives [A, C, B]; the moved item asks for the
			// redraw.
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
				C1GaugeValueColor item = (C1GaugeValueColor)list[fromIndex];
				list.RemoveAt(fromIndex);
				list.Insert(toIndex, item);
				item.Redraw();
			}
		}

		internal bool ContainsBoundColors()
		{
			foreach (C1GaugeValueColor colorMapItem in this.InnerList)
			{
				// An item counts as bound only when its Value is NaN; a fixed Value wins even if a
				// pointer index is set, as in GetItemList.
				if (colorMapItem.PointerIndex >= 0 && Double.IsNaN(colorMapItem.Value))
				{
					return true;
				}
			}
			return false;
		}

		int IComparer<C1GaugeValueColor>.Compare(C1GaugeValueColor x, C1GaugeValueColor y)
		{
			if (x.InnerValue < y.InnerValue)
			{
				return -1;
			}
			if (x.InnerValue > y.InnerValue)
			{
				return 1;
			}
			else
			{
				// Ties fall back to Position, the collection index, so List.Sort, which is
				// unstable, keeps collection order. Example: two items valued 5 at indices 2 and 0
				// sort as index 0, then index 2.
				return x.Position - y.Position;
			}
		}

		internal List<C1GaugeValueColor> GetItemList(C1GaugeDecorator decorator)
		{
			// The same list object is cleared and refilled on every call.
			_itemList.Clear();
			C1GaugeBase gauge = decorator.Owner;
			ArrayList list = InnerList;
			for (int i = 0; i < list.Count; i++)
			{
				C1GaugeValueColor ci = (C1GaugeValueColor)list[i];
				// Position is set on every item, including those dropped below.
				ci.Position = i;
				if (!Double.IsNaN(ci.Value))
				{
					ci.InnerValue = ci.Value;
					_itemList.Add(ci);
				}
				else if (ci.PointerIndex >= 0)
				{
					// Example: PointerIndex 1 with that pointer at 40 gives InnerValue 40. If the
					// pointer yields NaN, the item is left out, so NaN never reaches the comparer.
					ci.InnerValue = gauge.GetPointerValue(ci.PointerIndex, decorator.ShouldIgnoreSweepTime());
					if (!Double.IsNaN(ci.InnerValue))
						_itemList.Add(ci);
				}
			}
			_itemList.Sort(this);
			return _itemList;
		}

		#endregion

		#region Events

		protected override void OnInsertComplete(int index, object value)
		{
			SetItemOwner(value);
			_owner.Redraw(true);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			ClearItemOwner(value);
			_owner.Redraw(true);
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			ClearItemOwner(oldValue);
			SetItemOwner(newValue);
			_owner.Redraw(true);
		}

		protected override void OnClear()
		{
			ArrayList list = InnerList;
			for (int i = 0; i < list.Count; i++)
			{
				ClearItemOwner(list[i]);
			}
		}

		protected override void OnClearComplete()
		{
			_owner.Redraw(true);
		}

		protected override void OnValidate(object value)
		{
			if (!(value is C1GaugeValueColor))
			{
				throw new ArgumentException("Item does not derive from 'C1GaugeValueColor'.");
			}
		}

		private void ClearItemOwner(object value)
		{
			((C1GaugeValueColor)value).OwnerInner = null;
		}

		private void SetItemOwner(object value)
		{
			C1GaugeValueColor ci = (C1GaugeValueColor)value;
			// An item already owned by another collection is refused.
			if (ci.OwnerInner != null)
			{
				throw new ApplicationException("This C1GaugeValueColor has already been added to another collection.");
			}
			ci.OwnerInner = _owner;
		}

		#endregion
	}
}
