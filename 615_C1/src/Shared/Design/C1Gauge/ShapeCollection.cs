/*
 * Ordered list of shapes owned by an IFaceCoverOwner and rendered as a single item. Render passes
 * the whole collection to the owner's DrawFaceCover, ignores the shadow flag and reports no
 * shadow. Inserting, removing, replacing or clearing through CollectionBase.List attaches or
 * detaches each shape's owner and redraws with true. A shape that already has an owner cannot be
 * added.
 */
using System;
using System.Collections;
using System.Drawing;

namespace C1.Shared.Design.C1Gauge
{
	internal class ShapeCollection : CollectionBase, IRenderableItem
	{
		#region Fields

		private IFaceCoverOwner _owner;

		#endregion

		#region Constructors

		internal ShapeCollection(IFaceCoverOwner owner)
		{
			_owner = owner;
		}

		#endregion

		#region IRenderableItem implementation

		void IRenderableItem.Render(Graphics g, bool shadow)
		{
			// The shadow pass and the normal pass draw the same thing, but HasShadow returning
			// false may keep the shadow pass from being requested.
			_owner.DrawFaceCover(g, this);
		}

		bool IRenderableItem.HasShadow()
		{
			return false;
		}

		#endregion

		#region Properties

		public C1GaugeBaseShape this[int index]
		{
			get { return ((C1GaugeBaseShape)InnerList[index]); }
			set { List[index] = value; }
		}

		public C1GaugeBaseShape this[string name]
		{
			get
			{
				int i = IndexOf(name);
				// Returns null for a null or empty name or no match; the comparison is ordinal.
				return i >= 0 ? (C1GaugeBaseShape)InnerList[i] : null;
			}
		}

		#endregion

		#region Methods

		public bool Contains(C1GaugeBaseShape item)
		{
			return InnerList.Contains(item);
		}

		public bool Contains(string name)
		{
			if (!string.IsNullOrEmpty(name))
			{
				ArrayList list = InnerList;
				for (int i = 0; i < list.Count; i++)
				{
					if (string.Equals(name, ((C1GaugeBaseShape)list[i]).Name))
						return true;
				}
			}
			return false;
		}

		public int IndexOf(C1GaugeBaseShape item)
		{
			return InnerList.IndexOf(item);
		}

		public int IndexOf(string name)
		{
			if (!string.IsNullOrEmpty(name))
			{
				ArrayList list = InnerList;
				for (int i = 0; i < list.Count; i++)
				{
					if (string.Equals(name, ((C1GaugeBaseShape)list[i]).Name))
						return i;
				}
			}
			return -1;
		}

		public int Add(C1GaugeBaseShape item)
		{
			return List.Add(item);
		}

		public void AddRange(C1GaugeBaseShape[] items)
		{
			ArrayList list = InnerList;
			foreach (C1GaugeBaseShape item in items)
			{
				// Each shape is validated, appended and claimed in turn, with one redraw after the
				// loop rather than one per item.
				OnValidate(item);
				list.Add(item);
				SetShapeOwner(item);
			}
			_owner.Redraw(true);
		}

		public void Insert(int index, C1GaugeBaseShape item)
		{
			List.Insert(index, item);
		}

		public void Remove(C1GaugeBaseShape item)
		{
			List.Remove(item);
		}

		public void ClearAndDispose()
		{
			if (Count > 0)
			{
				// The snapshot outlives Clear, which detaches the shapes through OnClear; they are
				// then disposed.
				ArrayList list = (ArrayList)InnerList.Clone();
				Clear();
				for (int i = 0; i < list.Count; i++)
				{
					((C1GaugeBaseShape)list[i]).Dispose();
				}
			}
		}

		public void Move(int fromIndex, int toIndex)
		{
			ArrayList list = InnerList;
			// Example: Move(2, 0) on [A, B, C] removes C and reinserts it at 0, giving [C, A, B];
			// the moved shape triggers the redraw.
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
				C1GaugeBaseShape item = (C1GaugeBaseShape)list[fromIndex];
				list.RemoveAt(fromIndex);
				list.Insert(toIndex, item);
				item.Redraw();
			}
		}

		#endregion

		#region Events

		protected override void OnInsertComplete(int index, object value)
		{
			SetShapeOwner(value);
			_owner.Redraw(true);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			ClearShapeOwner(value);
			_owner.Redraw(true);
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			// The old shape is released before the new one is claimed.
			ClearShapeOwner(oldValue);
			SetShapeOwner(newValue);
			_owner.Redraw(true);
		}

		protected override void OnClear()
		{
			ArrayList list = InnerList;
			for (int i = 0; i < list.Count; i++)
			{
				ClearShapeOwner(list[i]);
			}
		}

		protected override void OnClearComplete()
		{
			_owner.Redraw(true);
		}

		protected override void OnValidate(object value)
		{
			if (!(value is C1GaugeBaseShape))
			{
				throw new ArgumentException("Item does not derive from 'C1GaugeBaseShape'.");
			}
		}

		private void ClearShapeOwner(object value)
		{
			((C1GaugeBaseShape)value).OwnerInner = null;
		}

		private void SetShapeOwner(object value)
		{
			C1GaugeBaseShape s = (C1GaugeBaseShape)value;
			// A shape can sit in only one collection at a time, because the owner slot must be
			// empty.
			if (s.OwnerInner != null)
			{
				throw new ApplicationException("This C1GaugeBaseShape has already been added to another collection.");
			}
			s.OwnerInner = _owner;
		}

		#endregion
	}
}
