/*
 * Defines the typed collections that hold a gauge's cap circles, clippings and named shared items,
 * all built on CollectionBase. Each collection links an item to its owner when the item enters and
 * unlinks it when it leaves, and it refuses an item that already reports an owner. Changes made
 * through the standard List path reach the owner through the CollectionBase hooks. AddRange and
 * Move work on InnerList directly and notify the owner themselves. CommonItemCollection adds name
 * lookup, reordering and disposal, and its seven subclasses only add typed members and type
 * checks.
 */
using System;
using System.Collections;
using System.Resources;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using C1.Win.C1Gauge.Design;
using System.ComponentModel.Design;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// The collection of Cap circles.
	/// </summary>
	[ListBindable(false), Editor(typeof(CapCircleCollectionEditor), typeof(UITypeEditor))]
	public class CapCircleCollection : CollectionBase
	{
		/// <summary>
		/// Cap set as each circle's owner on attach, and told of every change via NotifyOwner.
		/// </summary>
		private C1GaugeCap _owner;

		internal CapCircleCollection(C1GaugeCap owner)
		{
			this._owner = owner;
		}

		public C1GaugeCapCircle this[int index]
		{
			// The getter reads InnerList directly. The setter goes through List so that OnValidate
			// and OnSetComplete run and the old circle is unlinked.
			get	{ return (C1GaugeCapCircle) InnerList[index]; }
			set { List[index] = value; }
		}

		public bool Contains(C1GaugeCapCircle item)
		{
			return InnerList.Contains(item);
		}

		public int IndexOf(C1GaugeCapCircle item)
		{
			return InnerList.IndexOf(item);
		}

		public int Add(C1GaugeCapCircle item)
		{
			return List.Add(item);
		}

		public void AddRange(C1GaugeCapCircle[] items)
		{
			// Fills InnerList directly so no per-item hooks fire, doing the validation and linking
			// by hand, then notifies the cap once for the whole batch. An empty array still
			// notifies.
			ArrayList thisList = InnerList;
			foreach (C1GaugeCapCircle item in items)
			{
				OnValidate(item);
				thisList.Add(item);
				AttachItem(item);
			}
			_owner.NotifyOwner();
		}

		public void Insert(int index, C1GaugeCapCircle item)
		{
			List.Insert(index, item);
		}

		public void Remove(C1GaugeCapCircle item)
		{
			List.Remove(item);
		}

		/// <summary>
		/// Moves the item from one list position to another one.
		/// </summary>
		/// <param name="fromIndex">Index of source item.</param>
		/// <param name="toIndex">Index of destination item.</param>
		public void Move(int fromIndex, int toIndex)
		{
			ArrayList list = InnerList;
			// fromIndex is always checked, but toIndex only when it differs, so Move(i, i) does
			// nothing for any valid i. Example: [a,b,c] with Move(0,2) removes a to give [b,c],
			// then inserts it at 2, giving [b,c,a].
			if (fromIndex<0 || fromIndex >= list.Count)
			{
				throw new ArgumentOutOfRangeException("fromIndex");
			}
			if (fromIndex != toIndex)
			{
				if (toIndex<0 || toIndex >= list.Count)
				{
					throw new ArgumentOutOfRangeException("toIndex");
				}
				C1GaugeCapCircle item = (C1GaugeCapCircle) list[fromIndex];
				// Removing and reinserting through InnerList skips the remove and insert hooks, so
				// the circle stays linked to the cap. Only the circle's NotifyOwnerChanged call
				// reports the new order.
				list.RemoveAt(fromIndex);
				list.Insert(toIndex, item);
				item.NotifyOwnerChanged();
			}
		}

		#region Overrides

		protected override void OnInsertComplete(int index, Object value)
		{
			AttachItem(value);
			_owner.NotifyOwner();
		}

		protected override void OnRemoveComplete(int index, Object value)
		{
			DetachItem(value);
			_owner.NotifyOwner();
		}

		protected override void OnSetComplete(int index, Object oldValue, Object newValue)
		{
			// Unlinking the old value before linking the new one lets a circle be assigned back to
			// its own slot; in the other order AttachItem would find it still owned and throw.
			DetachItem(oldValue);
			AttachItem(newValue);
			_owner.NotifyOwner();
		}

		protected override void OnClear()
		{
			// Runs before CollectionBase empties the list, while the items are still reachable, so
			// each circle is unlinked. The cap is notified once afterwards, in OnClearComplete.
			ArrayList thisList = InnerList;
			for (int i = 0; i < thisList.Count; ++i)
			{
				DetachItem(thisList[i]);
			}
		}

		protected override void OnClearComplete()
		{
			_owner.NotifyOwner();
		}

		protected override void OnValidate(Object value)
		{
			// CollectionBase calls this before inserts, sets and removes made through List;
			// AddRange calls it by hand.
			if (!(value is C1GaugeCapCircle))
			{
				GaugeUtils.ThrowNotDerivedFromX("C1GaugeCapCircle");
			}
		}
		#endregion Overrides

		private void DetachItem(Object value)
		{
			((C1GaugeCapCircle) value).SetOwnerCap(null);
		}

		private void AttachItem(Object value)
		{
			C1GaugeCapCircle item = (C1GaugeCapCircle) value;
			// A circle that already reports an owner is refused rather than moved from its current
			// cap.
			if (item.Owner != null)
			{
				GaugeUtils.ThrowItemAlreadyAdded("C1GaugeCapCircle");
			}
			item.SetOwnerCap(_owner);
		}
	}

	/// <summary>
	/// Collection of clippings.
	/// </summary>
	[ListBindable(false), Editor(typeof(ClippingCollectionEditor), typeof(UITypeEditor))]
	public class ClippingCollection : CollectionBase
	{
		/// <summary>
		/// Node the clippings are linked to through OwnerInner. SetVisible(true) is called on it
		/// after every change, where the cap list calls NotifyOwner.
		/// </summary>
		private IGaugeNode _owner;

		internal ClippingCollection(IGaugeNode owner)
		{
			_owner = owner;
		}

		public C1GaugeClipping this[int index]
		{
			get { return (C1GaugeClipping) InnerList[index]; }
			set { List[index] = value; }
		}

		public bool Contains(C1GaugeClipping item)
		{
			return InnerList.Contains(item);
		}

		public int IndexOf(C1GaugeClipping item)
		{
			return InnerList.IndexOf(item);
		}

		public int Add(C1GaugeClipping item)
		{
			return List.Add(item);
		}

		public void AddRange(C1GaugeClipping[] items)
		{
			ArrayList thisList = InnerList;
			// Same batch pattern as the cap circles: the hooks are bypassed and SetVisible(true)
			// is called once at the end.
			foreach (C1GaugeClipping item in items)
			{
				OnValidate(item);
				thisList.Add(item);
				AttachItem(item);
			}
			_owner.SetVisible(true);
		}

		public void Insert(int index, C1GaugeClipping item)
		{
			List.Insert(index, item);
		}

		public void Remove(C1GaugeClipping item)
		{
			List.Remove(item);
		}

		/// <summary>
		/// Moves the item from one list position to another one.
		/// </summary>
		/// <param name="fromIndex">Index of source item.</param>
		/// <param name="toIndex">Index of destination item.</param>
		public void Move(int fromIndex, int toIndex)
		{
			ArrayList list = InnerList;
			if (fromIndex<0 || fromIndex >= list.Count)
			{
				throw new ArgumentOutOfRangeException("fromIndex");
			}
			if (fromIndex != toIndex)
			{
				if (toIndex<0 || toIndex >= list.Count)
				{
					throw new ArgumentOutOfRangeException("toIndex");
				}
				// Reordering inside InnerList keeps the clipping linked, and Invalidate on the
				// moved item reports the change.
				C1GaugeClipping item = (C1GaugeClipping) list[fromIndex];
				list.RemoveAt(fromIndex);
				list.Insert(toIndex, item);
				item.Invalidate();
			}
		}

		#region Overrides

		protected override void OnInsertComplete(int index, Object value)
		{
			AttachItem(value);
			_owner.SetVisible(true);
		}

		protected override void OnRemoveComplete(int index, Object value)
		{
			DetachItem(value);
			_owner.SetVisible(true);
		}

		protected override void OnSetComplete(int index, Object oldValue, Object newValue)
		{
			// Detaches before attaching, for the same reason as in CapCircleCollection.
			DetachItem(oldValue);
			AttachItem(newValue);
			_owner.SetVisible(true);
		}

		protected override void OnClear()
		{
			// Unlinks every clipping before the list is emptied.
			ArrayList thisList = InnerList;
			for (int i = 0; i < thisList.Count; ++i)
			{
				DetachItem(thisList[i]);
			}
		}

		protected override void OnClearComplete()
		{
			_owner.SetVisible(true);
		}

		protected override void OnValidate(Object value)
		{
			if (!(value is C1GaugeClipping))
			{
				GaugeUtils.ThrowNotDerivedFromX("C1GaugeClipping");
			}
		}
		#endregion Overrides

		private void DetachItem(Object value)
		{
			((C1GaugeClipping) value).OwnerInner = null;
		}

		private void AttachItem(Object value)
		{
			C1GaugeClipping item = (C1GaugeClipping) value;
			// A clipping already linked to any node is refused instead of being moved.
			if (item.OwnerInner != null)
			{
				GaugeUtils.ThrowItemAlreadyAdded("C1GaugeClipping");
			}
			item.OwnerInner = _owner;
		}
	}

	/// <summary>
	/// Base for the named shared-item collections. It has no typed indexer and no OnValidate
	/// override, so each subclass supplies its own type check.
	/// </summary>
	[ListBindable(false)]
	public class CommonItemCollection : CollectionBase
	{
		private IGaugeNode _owner;

		internal CommonItemCollection(IGaugeNode owner)
		{
			_owner = owner;
		}

		public bool Contains(String name)
		{
			// A null or empty name never matches. string.Equals compares ordinally and
			// case-sensitively, and the first item with the name wins, so later duplicates cannot
			// be found by name.
			if (!String.IsNullOrEmpty(name))
			{
				ArrayList thisList = InnerList;
				for (int i = 0; i < thisList.Count; ++i)
				{
					if (string.Equals(name, ((CommonItem) thisList[i]).Name))
					{
						return true;
					}
				}
			}
			return false;
		}

		public int IndexOf(String name)
		{
			// Same matching rules as Contains(String); it returns -1 when nothing matches, which
			// the subclasses' name indexers turn into null.
			if (!String.IsNullOrEmpty(name))
			{
				ArrayList thisList = InnerList;
				for (int i = 0; i < thisList.Count; ++i)
				{
					if (string.Equals(name, ((CommonItem) thisList[i]).Name))
					{
						return i;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Removes all common items from collection and releases resources.
		/// </summary>
		public void ClearAndDispose()
		{
			if (Count > 0)
			{
				// The snapshot is needed because Clear empties InnerList and unlinks each item
				// through OnClear; the items are disposed only after they are detached.
				ArrayList items = (ArrayList) InnerList.Clone();
				Clear();
				for (int i = 0; i < items.Count; ++i)
				{
					((CommonItem) items[i]).Dispose();
				}
			}
		}

		/// <summary>
		/// Moves the item from one list position to another one.
		/// </summary>
		/// <param name="fromIndex">Index of source item.</param>
		/// <param name="toIndex">Index of destination item.</param>
		public void Move(int fromIndex, int toIndex)
		{
			ArrayList list = InnerList;
			if (fromIndex<0 || fromIndex >= list.Count)
			{
				throw new ArgumentOutOfRangeException("fromIndex");
			}
			if (fromIndex != toIndex)
			{
				if (toIndex<0 || toIndex >= list.Count)
				{
					throw new ArgumentOutOfRangeException("toIndex");
				}
				// Reordering inside InnerList leaves the item linked, and the item's own
				// NotifyOwner reports the move.
				CommonItem item = (CommonItem) list[fromIndex];
				list.RemoveAt(fromIndex);
				list.Insert(toIndex, item);
				item.NotifyOwner();
			}
		}

		#region Overrides

		protected override void OnInsertComplete(int index, Object value)
		{
			AttachItem(value);
			_owner.SetVisible(true);
		}

		protected override void OnRemoveComplete(int index, Object value)
		{
			DetachItem(value);
			_owner.SetVisible(true);
		}

		protected override void OnSetComplete(int index, Object oldValue, Object newValue)
		{
			DetachItem(oldValue);
			AttachItem(newValue);
			_owner.SetVisible(true);
		}

		protected override void OnClear()
		{
			ArrayList thisList = InnerList;
			// Detaches every item before CollectionBase clears them, which ClearAndDispose relies
			// on.
			for (int i = 0; i < thisList.Count; ++i)
			{
				DetachItem(thisList[i]);
			}
		}

		protected override void OnClearComplete()
		{
			_owner.SetVisible(true);
		}
		#endregion Overrides

		/// <summary>
		/// Exposes the owner node so that the subclasses' AddRange methods can notify it.
		/// </summary>
		internal IGaugeNode OwnerInner
		{
			get { return _owner; }
		}

		internal void DetachItem(Object item)
		{
			((CommonItem) item).OwnerInner = null;
		}

		/// <summary>
		/// AttachItem and DetachItem are internal so that subclass AddRange methods can link items
		/// by hand. An item already linked to any node is refused.
		/// </summary>
		internal void AttachItem(Object item)
		{
			CommonItem ci = (CommonItem) item;
			if (ci.OwnerInner != null)
			{
				GaugeUtils.ThrowItemAlreadyAdded("CommonItem");
			}
			ci.OwnerInner = _owner;
		}

		internal void CopyNamesTo(IList names)
		{
			ArrayList thisList = InnerList;
			for (int i = 0; i < thisList.Count; ++i)
			{
				CommonItem item = (CommonItem) thisList[i];
				// Items with empty names are skipped. Duplicate names are added as often as they
				// occur, after whatever the list already holds.
				if (item.Name.Length > 0)
				{
					names.Add(item.Name);
				}
			}
		}
	}

	/// <summary>
	/// Collection of borders.
	/// </summary>
	[ListBindable(false),
	Editor(typeof(CommonBorderCollectionEditor), typeof(UITypeEditor))]
	public class CommonBorderCollection : CommonItemCollection
	{
		internal CommonBorderCollection(IGaugeNode owner)
			: base(owner)
		{
		}

		/// <summary>
		/// The getter reads InnerList; the setter goes through List so that OnValidate and the base
		/// class's detach and attach hooks run.
		/// </summary>
		public CommonBorder this[int index]
		{
			get { return (CommonBorder) InnerList[index]; }
			set { List[index] = value; }
		}

		/// <summary>
		/// Returns the first border with this name, or null when nothing matches or the name is
		/// null or empty.
		/// </summary>
		public CommonBorder this[String name]
		{
			get
			{
				int i = IndexOf(name);
				return i >= 0 ? (CommonBorder) InnerList[i] : null;
			}
		}

		public bool Contains(CommonBorder item)
		{
			return InnerList.Contains(item);
		}

		public int IndexOf(CommonBorder item)
		{
			return InnerList.IndexOf(item);
		}

		/// <summary>
		/// Add, Insert and Remove go through List, so the base hooks link or unlink the border and
		/// call SetVisible(true).
		/// </summary>
		public int Add(CommonBorder item)
		{
			return List.Add(item);
		}

		public void AddRange(CommonBorder[] items)
		{
			// Batch add on InnerList with manual validation and linking, then a single
			// SetVisible(true) on the owner.
			ArrayList thisList = InnerList;
			foreach (CommonBorder item in items)
			{
				OnValidate(item);
				thisList.Add(item);
				AttachItem(item);
			}
			OwnerInner.SetVisible(true);
		}

		public void Insert(int index, CommonBorder item)
		{
			List.Insert(index, item);
		}

		public void Remove(CommonBorder item)
		{
			List.Remove(item);
		}

		protected override void OnValidate(Object value)
		{
			// Rejects anything that is not a CommonBorder, using the wrong-type helper rather than
			// the not-derived helper used by the cap and clipping lists.
			if (!(value is CommonBorder))
			{
				GaugeUtils.ThrowWrongTypeOfValue("CommonBorder");
			}
		}
	}

	/// <summary>
	/// Collection of fillings.
	/// </summary>
	[ListBindable(false),
	Editor(typeof(CommonFillingCollectionEditor), typeof(UITypeEditor))]
	public class CommonFillingCollection : CommonItemCollection
	{
		internal CommonFillingCollection(IGaugeNode owner)
			: base(owner)
		{
		}

		public CommonFilling this[int index]
		{
			get { return (CommonFilling) InnerList[index]; }
			set { List[index] = value; }
		}

		/// <summary>
		/// Name lookup through IndexOf(String); null when no filling has the name.
		/// </summary>
		public CommonFilling this[String name]
		{
			get
			{
				int i = IndexOf(name);
				return i >= 0 ? (CommonFilling) InnerList[i] : null;
			}
		}

		public bool Contains(CommonFilling item)
		{
			return InnerList.Contains(item);
		}

		public int IndexOf(CommonFilling item)
		{
			return InnerList.IndexOf(item);
		}

		public int Add(CommonFilling item)
		{
			return List.Add(item);
		}

		public void AddRange(CommonFilling[] items)
		{
			ArrayList thisList = InnerList;
			foreach (CommonFilling item in items)
			{
				// Each element is type-checked before it is stored and linked.
				OnValidate(item);
				thisList.Add(item);
				AttachItem(item);
			}
			OwnerInner.SetVisible(true);
		}

		public void Insert(int index, CommonFilling item)
		{
			List.Insert(index, item);
		}

		public void Remove(CommonFilling item)
		{
			List.Remove(item);
		}

		protected override void OnValidate(Object value)
		{
			// Only CommonFilling instances pass, so any other item type inserted here throws.
			if (!(value is CommonFilling))
			{
				GaugeUtils.ThrowWrongTypeOfValue("CommonFilling");
			}
		}
	}

	/// <summary>
	/// Collection of fonts.
	/// </summary>
	[ListBindable(false),
	Editor(typeof(CommonFontCollectionEditor), typeof(UITypeEditor))]
	public class CommonFontCollection : CommonItemCollection
	{
		internal CommonFontCollection(IGaugeNode owner)
			: base(owner)
		{
		}

		public CommonFont this[int index]
		{
			get { return (CommonFont) InnerList[index]; }
			set { List[index] = value; }
		}

		/// <summary>
		/// Null for a missing, null or empty name; otherwise the first font with that name.
		/// </summary>
		public CommonFont this[String name]
		{
			get
			{
				int i = IndexOf(name);
				return i >= 0 ? (CommonFont) InnerList[i] : null;
			}
		}

		public bool Contains(CommonFont item)
		{
			return InnerList.Contains(item);
		}

		public int IndexOf(CommonFont item)
		{
			return InnerList.IndexOf(item);
		}

		public int Add(CommonFont item)
		{
			return List.Add(item);
		}

		public void AddRange(CommonFont[] items)
		{
			ArrayList thisList = InnerList;
			foreach (CommonFont item in items)
			{
				OnValidate(item);
				thisList.Add(item);
				AttachItem(item);
			}
			// One owner notification for the whole batch, even when the array is empty.
			OwnerInner.SetVisible(true);
		}

		public void Insert(int index, CommonFont item)
		{
			List.Insert(index, item);
		}

		public void Remove(CommonFont item)
		{
			List.Remove(item);
		}

		protected override void OnValidate(Object value)
		{
			if (!(value is CommonFont))
			{
				// Only CommonFont instances pass.
				GaugeUtils.ThrowWrongTypeOfValue("CommonFont");
			}
		}
	}

	/// <summary>
	/// Collection of gradients.
	/// </summary>
	[ListBindable(false),
	Editor(typeof(CommonGradientCollectionEditor), typeof(UITypeEditor))]
	public class CommonGradientCollection : CommonItemCollection
	{
		internal CommonGradientCollection(IGaugeNode owner)
			: base(owner)
		{
		}

		public CommonGradient this[int index]
		{
			get { return (CommonGradient) InnerList[index]; }
			set { List[index] = value; }
		}

		public CommonGradient this[String name]
		{
			get
			{
				// First gradient whose name matches ordinally, or null.
				int i = IndexOf(name);
				return i >= 0 ? (CommonGradient) InnerList[i] : null;
			}
		}

		public bool Contains(CommonGradient item)
		{
			return InnerList.Contains(item);
		}

		public int IndexOf(CommonGradient item)
		{
			return InnerList.IndexOf(item);
		}

		public int Add(CommonGradient item)
		{
			return List.Add(item);
		}

		public void AddRange(CommonGradient[] items)
		{
			ArrayList thisList = InnerList;
			foreach (CommonGradient item in items)
			{
				OnValidate(item);
				thisList.Add(item);
				AttachItem(item);
			}
			// Single SetVisible(true) after all gradients are stored and linked.
			OwnerInner.SetVisible(true);
		}

		public void Insert(int index, CommonGradient item)
		{
			List.Insert(index, item);
		}

		public void Remove(CommonGradient item)
		{
			List.Remove(item);
		}

		protected override void OnValidate(Object value)
		{
			if (!(value is CommonGradient))
			{
				// Only CommonGradient instances pass.
				GaugeUtils.ThrowWrongTypeOfValue("CommonGradient");
			}
		}
	}

	/// <summary>
	/// Collection of images.
	/// </summary>
	[ListBindable(false),
	Editor(typeof(CommonImageCollectionEditor), typeof(UITypeEditor))]
	public class CommonImageCollection : CommonItemCollection
	{
		internal CommonImageCollection(IGaugeNode owner)
			: base(owner)
		{
		}

		public CommonImage this[int index]
		{
			get { return (CommonImage) InnerList[index]; }
			set { List[index] = value; }
		}

		public CommonImage this[String name]
		{
			get
			{
				// First image whose name matches, or null when none does.
				int i = IndexOf(name);
				return i >= 0 ? (CommonImage) InnerList[i] : null;
			}
		}

		public bool Contains(CommonImage item)
		{
			return InnerList.Contains(item);
		}

		public int IndexOf(CommonImage item)
		{
			return InnerList.IndexOf(item);
		}

		public int Add(CommonImage item)
		{
			return List.Add(item);
		}

		public void AddRange(CommonImage[] items)
		{
			ArrayList thisList = InnerList;
			foreach (CommonImage item in items)
			{
				OnValidate(item);
				thisList.Add(item);
				AttachItem(item);
			}
			// Single owner notification after the batch.
			OwnerInner.SetVisible(true);
		}

		public void Insert(int index, CommonImage item)
		{
			List.Insert(index, item);
		}

		public void Remove(CommonImage item)
		{
			List.Remove(item);
		}

		protected override void OnValidate(Object value)
		{
			if (!(value is CommonImage))
			{
				// Only CommonImage instances pass.
				GaugeUtils.ThrowWrongTypeOfValue("CommonImage");
			}
		}
	}

	/// <summary>
	/// Collection of shadows.
	/// </summary>
	[ListBindable(false),
	Editor(typeof(CommonShadowCollectionEditor), typeof(UITypeEditor))]
	public class CommonShadowCollection : CommonItemCollection
	{
		internal CommonShadowCollection(IGaugeNode owner)
			: base(owner)
		{
		}

		public CommonShadow this[int index]
		{
			get { return (CommonShadow) InnerList[index]; }
			set { List[index] = value; }
		}

		public CommonShadow this[String name]
		{
			get
			{
				// First shadow with that name, or null.
				int i = IndexOf(name);
				return i >= 0 ? (CommonShadow) InnerList[i] : null;
			}
		}

		public bool Contains(CommonShadow item)
		{
			return InnerList.Contains(item);
		}

		public int IndexOf(CommonShadow item)
		{
			return InnerList.IndexOf(item);
		}

		public int Add(CommonShadow item)
		{
			return List.Add(item);
		}

		public void AddRange(CommonShadow[] items)
		{
			ArrayList thisList = InnerList;
			foreach (CommonShadow item in items)
			{
				OnValidate(item);
				thisList.Add(item);
				AttachItem(item);
			}
			// Single SetVisible(true) after all shadows are linked.
			OwnerInner.SetVisible(true);
		}

		public void Insert(int index, CommonShadow item)
		{
			List.Insert(index, item);
		}

		public void Remove(CommonShadow item)
		{
			List.Remove(item);
		}

		protected override void OnValidate(Object value)
		{
			if (!(value is CommonShadow))
			{
				// Only CommonShadow instances pass.
				GaugeUtils.ThrowWrongTypeOfValue("CommonShadow");
			}
		}
	}

	/// <summary>
	/// Collection of shapes.
	/// </summary>
	[ListBindable(false),
	Editor(typeof(CommonShapeCollectionEditor), typeof(UITypeEditor))]
	public class CommonShapeCollection : CommonItemCollection
	{
		internal CommonShapeCollection(IGaugeNode owner)
			: base(owner)
		{
		}

		public CommonShape this[int index]
		{
			get { return (CommonShape) InnerList[index]; }
			set { List[index] = value; }
		}

		public CommonShape this[String name]
		{
			get
			{
				// First shape with that name, or null for a missing, null or empty name.
				int i = IndexOf(name);
				return i >= 0 ? (CommonShape) InnerList[i] : null;
			}
		}

		public bool Contains(CommonShape item)
		{
			return InnerList.Contains(item);
		}

		public int IndexOf(CommonShape item)
		{
			return InnerList.IndexOf(item);
		}

		public int Add(CommonShape item)
		{
			return List.Add(item);
		}

		public void AddRange(CommonShape[] items)
		{
			ArrayList thisList = InnerList;
			foreach (CommonShape item in items)
			{
				OnValidate(item);
				thisList.Add(item);
				AttachItem(item);
			}
			// Single owner notification once the whole batch is linked.
			OwnerInner.SetVisible(true);
		}

		public void Insert(int index, CommonShape item)
		{
			List.Insert(index, item);
		}

		public void Remove(CommonShape item)
		{
			List.Remove(item);
		}

		protected override void OnValidate(Object value)
		{
			if (!(value is CommonShape))
			{
				// Only CommonShape instances pass.
				GaugeUtils.ThrowWrongTypeOfValue("CommonShape");
			}
		}
	}
}
