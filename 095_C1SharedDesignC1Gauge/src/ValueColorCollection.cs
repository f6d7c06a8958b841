/*
 * A typed list of value colors for one owner that can also build, on demand, a sorted list of the
 * colors that have a usable value. Membership hooks attach and detach each color's owner and ask
 * the owner to redraw with cache invalidation; a color that already has an owner is refused.
 * GetItemList resolves each color's value into InnerValue, either a fixed number or a reading from
 * a gauge pointer. It drops colors with no value and sorts the rest with this class's comparer, by
 * value and then by original position.
 */
namespace C1.Shared.Design.C1Gauge
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using C1.Win.C1Gauge;

    internal class ValueColorCollection : System.Collections.CollectionBase, IComparer<C1GaugeValueColor>
    {
        /// <summary>
        /// Reused by every GetItemList call. The list returned there is this same instance, and the
        /// next call clears and refills it.
        /// </summary>
        private List<C1GaugeValueColor> _itemList = new List<C1GaugeValueColor>();
        private IGaugeElementOwner _owner;

        internal ValueColorCollection(IGaugeElementOwner owner)
        {
            _owner = owner;
        }

        public C1GaugeValueColor this[int index]
        {
            get
            {
                return (C1GaugeValueColor)InnerList[index];
            }

            set
            {
                List[index] = value;
            }
        }
        
        /// <summary>
        /// Returns the first color whose view tag matches, or null. CommonColorMap.LoadView uses it
        /// to apply view data to colors that already exist.
        /// </summary>
        internal C1GaugeValueColor SearchByViewTag(long viewTag)
        {
            foreach (C1GaugeValueColor element in InnerList)
            {
                if (element.ViewTag == viewTag)
                {
                    return element;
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

        /// <summary>
        /// Writes to InnerList directly, so it validates, adds and sets the owner itself, then
        /// redraws once at the end.
        /// </summary>
        public void AddRange(C1GaugeValueColor[] items)
        {
            ArrayList itemList = InnerList;
            foreach (C1GaugeValueColor item in items)
            {
                OnValidate(item);
                itemList.Add(item);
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

        /// <summary>
        /// fromIndex is always checked, toIndex only when it differs. With [A, B, C], Move(1, 0)
        /// gives [B, A, C]. No owner hook runs, and only the moved color redraws.
        /// </summary>
        public void Move(int fromIndex, int toIndex)
        {
            ArrayList itemList = InnerList;
            if (fromIndex < 0 || fromIndex >= itemList.Count)
            {
                throw new ArgumentOutOfRangeException("fromIndex");
            }
            if (fromIndex != toIndex)
            {
                if (toIndex < 0 || toIndex >= itemList.Count)
                {
                    throw new ArgumentOutOfRangeException("toIndex");
                }
                C1GaugeValueColor item = (C1GaugeValueColor)itemList[fromIndex];
                itemList.RemoveAt(fromIndex);
                itemList.Insert(toIndex, item);
                item.Redraw();
            }
        }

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
            ArrayList itemList = InnerList;
            for (int i = 0; i < itemList.Count; i++)
            {
                ClearItemOwner(itemList[i]);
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
                GaugeUtil.ThrowNotDerivedFrom("C1GaugeValueColor");
            }
        }

        private void ClearItemOwner(object value)
        {
            ((C1GaugeValueColor)value).OwnerInner = null;
        }

        private void SetItemOwner(object value)
        {
            C1GaugeValueColor item = (C1GaugeValueColor)value;
            if (item.OwnerInner != null)
            {
                GaugeUtil.ThrowAlreadyAdded("C1GaugeValueColor");
            }
            item.OwnerInner = _owner;
        }

        /// <summary>
        /// True when any color takes its value from a pointer, meaning its Value is NaN and its
        /// PointerIndex is zero or more. A color with a fixed Value counts as unbound even when
        /// PointerIndex is set.
        /// </summary>
        internal bool ContainsBoundColors()
        {
            foreach (C1GaugeValueColor element in InnerList)
            {
                if (element.PointerIndex >= 0 && double .IsNaN(element.Value))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Orders by resolved value, then by position in the collection. The position tie-break
        /// gives a fixed order for equal values, which List.Sort alone does not guarantee. NaN
        /// values never reach this comparer because GetItemList drops them.
        /// </summary>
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
            return x.Position - y.Position;
        }

        /// <summary>
        /// Each color's Position is set to its current index. A fixed Value takes priority;
        /// otherwise a PointerIndex of zero or more reads that pointer's value from the decorator's
        /// gauge, passing the decorator's ShouldIgnoreSweepTime result. Colors with neither, or
        /// whose pointer returns NaN, are left out. Example: Value 5 at index 0, a pointer-bound
        /// color at 1 reading 3, and Value 5 at 2 sort into the order of positions 1, 0, 2.
        /// </summary>
        internal List<C1GaugeValueColor> GetItemList(C1GaugeDecorator decorator)
        {
            _itemList.Clear();
            C1GaugeBase gauge = decorator.Owner;
            ArrayList originalList = InnerList;
            for (int i = 0; i < originalList.Count; i++)
            {
                C1GaugeValueColor item = (C1GaugeValueColor)originalList[i];
                item.Position = i;
                if (!double.IsNaN(item.Value))
                {
                    item.InnerValue = item.Value;
                    _itemList.Add(item);
                }
                else if (item.PointerIndex >= 0)
                {
                    item.InnerValue = gauge.GetPointerValue(item.PointerIndex, decorator.ShouldIgnoreSweepTime());
                    if (!double.IsNaN(item.InnerValue))
                    {
                        _itemList.Add(item);
                    }
                }
            }
            _itemList.Sort(this);    
            return _itemList;
        }

    }
}
