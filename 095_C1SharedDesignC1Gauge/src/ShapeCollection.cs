/*
 * A typed list of gauge shapes that belongs to a face-cover owner and can be rendered as one item,
 * which it does by handing itself to the owner's DrawFaceCover. CollectionBase hooks attach each
 * inserted or set shape to the owner and detach removed or cleared ones. Every change requests a
 * redraw with cache invalidation. A shape that already has an owner is refused through
 * GaugeUtil.ThrowAlreadyAdded. AddRange and Move change InnerList directly, so they do their own
 * owner and redraw steps instead of relying on the hooks.
 */
namespace C1.Shared.Design.C1Gauge
{
    using System;
    using System.Collections;
    using System.Drawing;
    using C1.Win.C1Gauge;

    internal class ShapeCollection : System.Collections.CollectionBase, IRenderableItem
    {
        private IFaceCoverOwner _owner;

        internal ShapeCollection(IFaceCoverOwner owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// The shadow flag is not used here, and HasShadow reports false for the collection.
        /// </summary>
        void IRenderableItem.Render(System.Drawing.Graphics g, bool shadow)
        {
            _owner.DrawFaceCover(g, this);
        }

        bool IRenderableItem.HasShadow()
        {
            return false;
        }

        public C1GaugeBaseShape this[int index]
        {
            get
            {
                return (C1GaugeBaseShape)InnerList[index];
            }

            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Returns the first shape whose Name matches the argument by case-sensitive ordinal
        /// comparison. It returns null when none matches or when the name is null or empty.
        /// </summary>
        public C1GaugeBaseShape this[string name]
        {
            get
            {
                int index = IndexOf(name);
                if (index >= 0)
                {
                    return (C1GaugeBaseShape)InnerList[index];
                }
                return null;
            }
        }

        public bool Contains(C1GaugeBaseShape item)
        {
            return InnerList.Contains(item);
        }

        public bool Contains(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                ArrayList items = InnerList;
                for (int i = 0; i < items.Count; i++)
                {
                    if (string.Equals(name, ((C1GaugeBaseShape)items[i]).Name))
                    {
                        return true;
                    }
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
                ArrayList items = InnerList;
                for (int i = 0; i < items.Count; i++)
                {
                    if (string.Equals(name, ((C1GaugeBaseShape)items[i]).Name))
                    {
                        return i; //found
                    }
                }
            }
            return -1;
        }

        public int Add(C1GaugeBaseShape item)
        {
            return List.Add(item);
        }

        /// <summary>
        /// Each shape is put into InnerList before its owner is checked and set. A single redraw
        /// with cache invalidation follows the loop.
        /// </summary>
        public void AddRange(C1GaugeBaseShape[] items)
        {
            ArrayList temp = InnerList;
            foreach (C1GaugeBaseShape item in items)
            {
                OnValidate(item);
                temp.Add(item);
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

        /// <summary>
        /// The list is copied before Clear because Clear empties InnerList after OnClear has
        /// detached every shape. The copied shapes are then disposed in their old order.
        /// </summary>
        public void ClearAndDispose()
        {
            if (Count > 0)
            {
                ArrayList itemList = (ArrayList)InnerList.Clone();
                Clear();
                for (int i = 0; i < itemList.Count; i++)
                {
                    ((C1GaugeBaseShape)itemList[i]).Dispose();
                }
            }
        }

        /// <summary>
        /// A same-index call does nothing after the fromIndex check; otherwise both indices must
        /// lie in 0..Count-1. With [A, B, C], Move(2, 0) removes C and reinserts it at 0, giving
        /// [C, A, B]. No owner hook runs, and only the moved shape redraws.
        /// </summary>
        public void Move(int fromIndex, int toIndex)
        {
            ArrayList items = InnerList;
            if (fromIndex < 0 || fromIndex >= items.Count)
            {
                throw new ArgumentOutOfRangeException("fromIndex");
            }
            if (fromIndex != toIndex)
            {
                if (toIndex < 0 || toIndex >= items.Count)
                {
                    throw new ArgumentOutOfRangeException("toIndex");
                }
                C1GaugeBaseShape pointer = (C1GaugeBaseShape)items[fromIndex];
                items.RemoveAt(fromIndex);
                items.Insert(toIndex, pointer);
                pointer.Redraw();
            }
        }

        /// <summary>
        /// If SetShapeOwner throws here, CollectionBase removes the shape again before the
        /// exception reaches the caller.
        /// </summary>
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
            ClearShapeOwner(oldValue);
            SetShapeOwner(newValue);
            _owner.Redraw(true);
        }

        /// <summary>
        /// Called before InnerList is emptied, so every shape can still be detached;
        /// OnClearComplete then redraws once.
        /// </summary>
        protected override void OnClear()
        {
            ArrayList items = InnerList;
            for (int i = 0; i < items.Count; i++)
            {
                ClearShapeOwner(items[i]);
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
                GaugeUtil.ThrowNotDerivedFrom("C1GaugeBaseShape");
            }
        }

        private void ClearShapeOwner(object value)
        {
            ((C1GaugeBaseShape)value).OwnerInner = null;
        }

        /// <summary>
        /// The owner check stops one shape from being attached to two owners. Detaching in
        /// ClearShapeOwner is what lets a removed shape be added somewhere else.
        /// </summary>
        private void SetShapeOwner(object value)
        {
            C1GaugeBaseShape shape = (C1GaugeBaseShape)value;
            if (shape.OwnerInner != null)
            {
                GaugeUtil.ThrowAlreadyAdded("C1GaugeBaseShape");
            }
            shape.OwnerInner = _owner;
        }
    }
}
