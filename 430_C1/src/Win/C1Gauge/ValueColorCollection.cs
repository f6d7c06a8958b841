using System;
using System.Collections;
using System.ComponentModel;
using Diag = System.Diagnostics;
using Drawing = System.Drawing;
using Drawing2D = System.Drawing.Drawing2D;
using Imaging = System.Drawing.Imaging;
using System.Collections.Generic;

namespace C1.Win.C1Gauge
{
    /// <summary>
    /// Represents the collection of <see cref="C1GaugeValueColor"/> objects.
    /// </summary>
    [ListBindable(false)]
    [Editor(typeof(C1.Win.C1Gauge.Design.ValueColorCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class ValueColorCollection : CollectionBase, IComparer<C1GaugeValueColor>
    {
        #region fields

        /// <summary>
        /// The node that owns the value colors. It is redrawn through SetVisible(true) after every
        /// change.
        /// </summary>
        private IGaugeNode _owner;
        /// <summary>
        /// A list reused by GetSortedColors. Each call overwrites it, so callers must not keep the
        /// returned list across calls.
        /// </summary>
        private List<C1GaugeValueColor> _cachedValueColors = new List<C1GaugeValueColor>();

        #endregion

        #region constructors

        internal ValueColorCollection(IGaugeNode owner)
        {
            _owner = owner;
        }
        #endregion

        #region public methods
        /// <summary>Gets the member at a specified index.</summary>
        public C1GaugeValueColor this[int index]
        {
            // Reads skip the hooks. The setter goes through List so ownership moves from the old
            // entry to the new one.
            get { return (C1GaugeValueColor)InnerList[index]; }
            set { List[index] = value; }
        }
        
        /// <summary>
        /// First entry with a matching ViewTag, or null.
        /// </summary>
        internal C1GaugeValueColor FindByViewTag(long viewTag)
        {
            foreach (C1GaugeValueColor current in InnerList)
            {
                if (current.ViewTag == viewTag)
                    return current;
            }

            return null;
        }
        /// <summary>
        /// Returns a value which indicates whether the collection contains the specified item. 
        /// </summary>
        /// <param name="item">The item to locate in the collection.</param>
        /// <returns></returns>
        public bool Contains(C1GaugeValueColor item)
        {
            return InnerList.Contains(item);
        }

        /// <summary>
        /// Returns the index of the specified element in the collection.
        /// </summary>
        /// <param name="item">The item to locate in the collection.</param>
        /// <returns></returns>
        public int IndexOf(C1GaugeValueColor item)
        {
            return InnerList.IndexOf(item);
        }

        /// <summary>
        /// Adds an item to the list.
        /// </summary>
        /// <param name="item">The item to add to the list.</param>
        /// <returns></returns>
        public int Add(C1GaugeValueColor item)
        {
            return List.Add(item);
        }

        /// <summary>
        /// Adds an range of items.
        /// </summary>
        /// <param name="items">The items which should be added.</param>
        public void AddRange(C1GaugeValueColor[] items)
        {
            // Bypasses the Insert hooks. Each entry is validated and owned manually, and there is
            // one SetVisible at the end.
            ArrayList inner = InnerList;

            foreach (C1GaugeValueColor v in items)
            {
                OnValidate(v);
                DoAdd(v);
                inner.Add(v);
            }

            _owner.SetVisible(true);
        }

        /// <summary>
        /// Inserts an item to the list at the specified position.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted. </param>
        /// <param name="item">The item to be inserted.</param>
        public void Insert(int index, C1GaugeValueColor item)
        {
            List.Insert(index, item);
        }

        /// <summary>
        /// Removes the first occurrence of a specific item.
        /// </summary>
        /// <param name="item">The item to remove from the list.</param>
        public void Remove(C1GaugeValueColor item)
        {
            List.Remove(item);
        }
        /// <summary>
        /// Moves the specified item to the specified position.
        /// </summary>
        /// <param name="fromIndex"></param>
        /// <param name="toIndex"></param>
        public void Move(int fromIndex, int toIndex)
        {
            ArrayList _inner = InnerList;
            // fromIndex is always checked. toIndex is checked only when it differs from fromIndex.
            if (fromIndex < 0 || fromIndex >= _inner.Count)
            {
                throw new ArgumentOutOfRangeException("fromIndex");
            }

            if (fromIndex != toIndex)
            {
                if (toIndex < 0 || toIndex >= _inner.Count)
                {
                    throw new ArgumentOutOfRangeException("toIndex");
                }

                C1GaugeValueColor m = (C1GaugeValueColor)_inner[fromIndex];
                // Remove then insert, so the entry ends at toIndex. The list order also breaks
                // ties between equal values in the sort.
                _inner.RemoveAt(fromIndex);
                _inner.Insert(toIndex, m);
                m.InvalidateOwner();
            }
        }

        #endregion

        #region protected methods
        /// <summary>
        /// Performs additional custom processes after inserting a new element into the collection.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        protected override void OnInsertComplete(int index, object value)
        {
            DoAdd(value);
            _owner.SetVisible(true);
        }
        /// <summary>
        /// Performs additional custom processes after removing a value from the collection.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        protected override void OnRemoveComplete(int index, object value)
        {
            DoRemove(value);
            _owner.SetVisible(true);
        }

        /// <summary>
        /// Performs additional custom processes after setting a value in the collection.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            // Detaching before attaching lets the same entry be set back into its own slot.
            DoRemove(oldValue);
            try
            {
                DoAdd(newValue);
            }
            catch
            {
                ((C1GaugeValueColor)oldValue).OwnerInner = _owner;
                throw;
            }
            _owner.SetVisible(true);
        }

        /// <summary>
        /// Performs an additional custom processes when
        /// clearing the contents of the CollectionBase instance.
        /// </summary>
        protected override void OnClear()
        {
            ArrayList items = InnerList;
            int count = items.Count;

            for (int i = 0; i < count; i++)
            {
                DoRemove(items[i]);
            }
        }

        /// <summary>
        /// Performs additional custom processes after
        /// clearing the contents of the CollectionBase instance.
        /// </summary>
        protected override void OnClearComplete()
        {
            _owner.SetVisible(true);
        }

        /// <summary>
        /// Performs additional custom processes when validating
        ///  a value.
        /// </summary>
        /// <param name="value">The object to validate.</param>
        protected override void OnValidate(object value)
        {
            if (!(value is C1GaugeValueColor))
                GaugeUtils.ThrowNotDerivedFromX("C1GaugeValueColor");
        }
        #endregion

        #region private methods
        private void DoRemove(object item)
        {
            C1GaugeValueColor m = (C1GaugeValueColor)item;
            m.OwnerInner = null;
        }

        private void DoAdd(object item)
        {
            C1GaugeValueColor m = (C1GaugeValueColor)item;
            // An entry may belong to only one owner, so adding it twice throws.
            if (m.OwnerInner != null)
            {
                GaugeUtils.ThrowItemAlreadyAdded("C1GaugeValueColor");
            }

            m.OwnerInner = _owner;
        }

        #endregion

        #region internal methods

        /// <summary>
        /// True when some entry takes its value from a pointer because its own Value is NaN.
        /// </summary>
        internal bool HasPendingPointerValue()
        {
            foreach (C1GaugeValueColor v in InnerList)
            {
                if (v.PointerIndex >= 0 && double.IsNaN(v.Value))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Orders entries by resolved value, with equal values kept in list order. For example,
        /// values 5 and 5 at positions 3 and 1 sort as position 1 first.
        /// </summary>
        int IComparer<C1GaugeValueColor>.Compare(C1GaugeValueColor x, C1GaugeValueColor y)
        {
            if (x.InnerValue < y.InnerValue)
                return -1;
            if (x.InnerValue > y.InnerValue)
                return 1;
            // Position is a small non-negative list index, so the subtraction cannot overflow.
            return x.Position - y.Position;
        }

        /// <summary>
        /// Rebuilds and sorts the shared cache. Entries whose value cannot be resolved are left
        /// out.
        /// </summary>
        internal List<C1GaugeValueColor> GetSortedColors(C1GaugeDecorator target)
        {
            _cachedValueColors.Clear();
            C1GaugeBase owner = target.Owner;
            ArrayList inner = InnerList;
            for (int i = 0; i < inner.Count; i++)
            {
                C1GaugeValueColor vc = (C1GaugeValueColor)inner[i];
                // Recording the index here is what makes the sort stable, since List.Sort is not.
                vc.Position = i;

                // A fixed Value takes priority over PointerIndex.
                if (!double.IsNaN(vc.Value))
                {
                    vc.InnerValue = vc.Value;
                    _cachedValueColors.Add(vc);
                }
                else if (vc.PointerIndex >= 0)
                {
                    // The value comes from the pointer at PointerIndex on the decorator's gauge. A
                    // NaN result drops the entry.
                    vc.InnerValue = owner.GetPointerValue(vc.PointerIndex, target.ShouldIgnoreSweepTime());
                    if (!double.IsNaN(vc.InnerValue))
                        _cachedValueColors.Add(vc);
                }
            }
            // The collection itself is the comparer.
            _cachedValueColors.Sort(this);
            return _cachedValueColors;
        }
        #endregion
    }
}
