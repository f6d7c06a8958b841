/*
 * Ordered value images under an IGaugeElementOwner, with owner bookkeeping and redraw hooks for
 * every change made through CollectionBase.List. GetItemList prepares a render list. For each item
 * it picks the image to draw and an effective value: the fixed Value, or a pointer's current value
 * when Value is NaN and PointerIndex is 0 or more. Items without a value are dropped, and the rest
 * are sorted by value, then by original index. The returned list is a reused field whose contents
 * change on the next call.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Shared.Design.C1Gauge
{
	internal class ValueImageCollection : CollectionBase, IComparer<C1GaugeValueImage>
	{
		#region Fields

		private IGaugeElementOwner _owner;
		private List<C1GaugeValueImage> _itemList = new List<C1GaugeValueImage>();

		#endregion

		#region Constructors

		internal ValueImageCollection(IGaugeElementOwner owner)
		{
			_owner = owner;
		}

		#endregion

		#region Properties

		public C1GaugeValueImage this[int index]
		{
			get { return ((C1GaugeValueImage)InnerList[index]); }
			// The setter goes through List so that OnValidate and OnSetComplete run.
			set { List[index] = value; }
		}

		#endregion

		#region Methods

		internal C1GaugeValueImage SearchByViewTag(long viewTag)
		{
			// Linear scan returning the first image with the tag, or null.
			foreach (C1GaugeValueImage item in this.InnerList)
			{
				if (item.ViewTag == viewTag)
				{
					return item;
				}
			}
			return null;
		}

		public bool Contains(C1GaugeValueImage item)
		{
			return InnerList.Contains(item);
		}

		public int IndexOf(C1GaugeValueImage item)
		{
			return InnerList.IndexOf(item);
		}

		public int Add(C1GaugeValueImage item)
		{
			return List.Add(item);
		}

		public void AddRange(C1GaugeValueImage[] items)
		{
			ArrayList list = InnerList;
			foreach (C1GaugeValueImage item in items)
			{
				// Validation and claiming happen per item, with one redraw at the end.
				OnValidate(item);
				list.Add(item);
				SetItemOwner(item);
			}
			_owner.Redraw(true);
		}

		public void Insert(int index, C1GaugeValueImage item)
		{
			List.Insert(index, item);
		}

		public void Remove(C1GaugeValueImage item)
		{
			List.Remove(item);
		}

		public void ClearAndDispose()
		{
			if (Count > 0)
			{
				// A copy is kept because Clear empties the list and detaches the images through
				// OnClear; each copied image is then disposed.
				ArrayList list = (ArrayList)InnerList.Clone();
				Clear();
				for (int i = 0; i < list.Count; i++)
				{
					((C1GaugeValueImage)list[i]).Dispose();
				}
			}
		}

		public void Move(int fromIndex, int toIndex)
		{
			ArrayList list = InnerList;
			// Example: Move(0, 1) on [A, B] gives [B, A]. An out-of-range fromIndex throws even
			// when it equals toIndex.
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
				C1GaugeValueImage item = (C1GaugeValueImage)list[fromIndex];
				list.RemoveAt(fromIndex);
				list.Insert(toIndex, item);
				item.Redraw();
			}
		}

		internal bool ContainsBoundImages()
		{
			foreach (C1GaugeValueImage imageMapItem in this.InnerList)
			{
				// Bound means the value comes from a pointer: PointerIndex is 0 or more and no
				// fixed Value is set.
				if (imageMapItem.PointerIndex >= 0 && Double.IsNaN(imageMapItem.Value))
				{
					return true;
				}
			}
			return false;
		}

		int IComparer<C1GaugeValueImage>.Compare(C1GaugeValueImage x, C1GaugeValueImage y)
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
				// Position breaks ties between equal values, so items with the same value keep
				// collection order despite the unstable List.Sort.
				return x.Position - y.Position;
			}
		}

		internal List<C1GaugeValueImage> GetItemList(C1GaugeDecorator decorator)
		{
			// The cached list is reused, so callers must finish with it before the next call.
			_itemList.Clear();
			C1GaugeBase gauge = decorator.Owner;
			ArrayList list = InnerList;
			for (int i = 0; i < list.Count; i++)
			{
				C1GaugeValueImage ci = (C1GaugeValueImage)list[i];
				// If the gauge has a common image named by the item's CustomImage.CommonImageName,
				// that shared image is drawn; otherwise the item's own image is used. This runs
				// for every item, including ones dropped later.
				CommonImage commonImage = gauge.GetCommonImage(ci.CustomImage.CommonImageName);
				ci.InnerCustomImage = commonImage != null ? commonImage.CustomImage : ci.CustomImage;
				ci.Position = i;
				if (!Double.IsNaN(ci.Value))
				{
					ci.InnerValue = ci.Value;
					_itemList.Add(ci);
				}
				else if (ci.PointerIndex >= 0)
				{
					// Example: PointerIndex 0 with that pointer at 12.5 gives InnerValue 12.5. A
					// NaN result keeps the item out of the list.
					ci.InnerValue = gauge.GetPointerValue(ci.PointerIndex, decorator.ShouldIgnoreSweepTime());
					if (!Double.IsNaN(ci.InnerValue))
						_itemList.Add(ci);
				}
			}
			// Sorting uses this collection's Compare, by InnerValue, then by Position.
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
			if (!(value is C1GaugeValueImage))
			{
				throw new ArgumentException("Item does not derive from 'C1GaugeValueImage'.");
			}
		}

		private void ClearItemOwner(object value)
		{
			((C1GaugeValueImage)value).OwnerInner = null;
		}

		private void SetItemOwner(object value)
		{
			C1GaugeValueImage ci = (C1GaugeValueImage)value;
			// An image that already has an owner cannot join a second collection.
			if (ci.OwnerInner != null)
			{
				throw new ApplicationException("This C1GaugeValueImage has already been added to another collection.");
			}
			ci.OwnerInner = _owner;
		}

		#endregion
	}
}
