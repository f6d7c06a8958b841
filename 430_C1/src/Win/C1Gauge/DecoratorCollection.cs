using System;
using System.ComponentModel;
using System.Collections;
using C1.Win.C1Gauge.Localization;
using Diag = System.Diagnostics;
using System.Security.Permissions;

namespace C1.Win.C1Gauge
{
    /// <summary>
    /// Represents the collection of <see cref="C1GaugeDecorator"/> objects.
    /// </summary>
    [ListBindable(false)]
    [Editor(typeof(C1.Win.C1Gauge.Design.DecoratorCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class DecoratorCollection : CollectionBase
    {
        #region Fields

        /// <summary>
        /// The gauge that owns the decorators. It becomes each decorator's Owner and is asked to
        /// redraw on every change.
        /// </summary>
        private C1GaugeBase _gauge;

        #endregion
        /// <summary>Initializes a new instance of the <see cref="DecoratorCollection"/> class.</summary>
        internal DecoratorCollection(C1GaugeBase gauge)
        {
            _gauge = gauge;
        }

        internal C1GaugeBase Gauge
        {
            get
            {
                return _gauge;
            }
        }

        /// <summary>
        /// Gets or sets member at a specified index.
        /// </summary>
        public C1GaugeDecorator this[int index]
        {
            // The getter bypasses the CollectionBase hooks. The setter uses List, so OnSetComplete
            // detaches the old decorator and attaches the new one.
            get { return (C1GaugeDecorator)InnerList[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Gets member with specified name.
        /// </summary>
        public C1GaugeDecorator this[string name]
        {
            get
            {
                int index = IndexOf(name);
                return index >= 0 ? (C1GaugeDecorator)InnerList[index] : null;
            }
        }
        /// <summary>
        /// First decorator with the given ViewTag, or null when none matches.
        /// </summary>
        internal C1GaugeDecorator FindByViewTag(long viewTag)
        {
            foreach (C1GaugeDecorator current in InnerList)
            {
                if (current.ViewTag == viewTag)
                    return current;
            }

            return null;
        }

        #region Collection interface simulation

        /// <summary>
        /// Returns a value which indicates whether the collection contains the specified item.
        /// </summary>
        /// <param name="decorator"></param>
        /// <returns></returns>
        public bool Contains(C1GaugeDecorator decorator)
        {
            return List.Contains (decorator);
        }


        /// <summary>
        /// Returns a value indicting whether decorator with specifed name is one of the items of collection.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool Contains(string name)
        {
            // A null or empty name never matches, even if a decorator has an empty name.
            if (!string.IsNullOrEmpty(name))
            {
                ArrayList inner = InnerList;
                int count = inner.Count;
                for (int i = 0; i < count; i++)
                {
                    // The comparison is ordinal and case-sensitive, and the first match wins when
                    // names repeat.
                    if (string.Equals(name, ((C1GaugeDecorator)inner[i]).Name))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the index of the specified element in the collection.
        /// </summary>
        /// <param name="decorator"></param>
        /// <returns></returns>
        public int IndexOf(C1GaugeDecorator decorator)
        {
            return InnerList.IndexOf(decorator);
        }


        /// <summary>
        /// Returns the index of the specified named element in the collection.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int IndexOf(string name)
        {
            // Returns -1 for null or empty names. The string indexer turns -1 into null.
            if (!string.IsNullOrEmpty(name))
            {
                ArrayList inner = InnerList;
                int count = inner.Count;
                for (int i = 0; i < count; i++)
                {
                    if (string.Equals(name, ((C1GaugeDecorator)inner[i]).Name))
                        return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Adds an item to the list.
        /// </summary>
        /// <param name="decorator">The item to add to the list.</param>
        /// <returns></returns>
        public int Add(C1GaugeDecorator decorator)
        {
            return List.Add (decorator);
        }


        /// <summary>
        /// Adds an range of items.
        /// </summary>
        /// <param name="decorators">to add to the list.</param>
        public void AddRange(C1GaugeDecorator[] decorators)
        {
            // Bypasses the Insert hooks. Each decorator is validated, owned, and then stored.
            // DoAdd throws if the decorator already has an owner, before it is stored.
            ArrayList inner = InnerList;

            foreach (C1GaugeDecorator m in decorators)
            {
                OnValidate(m);
                DoAdd(m);
                inner.Add(m);
            }

            // One full invalidation for the batch.
            _gauge.InvalidateGauge(true);
        }


        /// <summary>
        /// Inserts an item to the list at the specified position.
        /// </summary>
        /// <param name="index">The zero-based index at which decorator should be inserted. </param>
        /// <param name="decorator">The item to be inserted.</param>
        public void Insert(int index, C1GaugeDecorator decorator)
        {
            List.Insert(index, decorator);
        }


        /// <summary>
        /// Removes the first occurrence of a specific item from the collection.
        /// </summary>
        /// <param name="decorator">The item to remove from the list.</param>
        public void Remove(C1GaugeDecorator decorator)
        {
            List.Remove(decorator);
        }

        
        /// <summary>
        /// Disposes all decorators before remove from collection.
        /// </summary>
        public void ClearAndDispose()
        {
            if (Count > 0)
            {
                // The items are copied before Clear, because Clear empties InnerList and OnClear
                // detaches every owner. Each decorator is then disposed after it has left the
                // collection.
                ArrayList items = (ArrayList)InnerList.Clone();
                Clear();
                for (int i = 0; i < items.Count; i++)
                { 
                    ((C1GaugeDecorator)items[i]).Dispose();
                }
            }
        }

        /// <summary>
        /// Moves the specified item to the specified position.
        /// </summary>
        /// <param name="fromIndex"></param>
        /// <param name="toIndex"></param>
        public void Move(int fromIndex, int toIndex)
        {
            ArrayList _inner = InnerList;
            // fromIndex must be a valid index even when no move is needed.
            if (fromIndex < 0 || fromIndex >= _inner.Count)
            {
                throw new ArgumentOutOfRangeException("fromIndex");
            }

            if (fromIndex != toIndex)
            {
                // toIndex is only checked when it differs from fromIndex, so Move(i, i) with a
                // valid i does nothing.
                if (toIndex < 0 || toIndex >= _inner.Count)
                {
                    throw new ArgumentOutOfRangeException("toIndex");
                }

                C1GaugeDecorator m = (C1GaugeDecorator)_inner[fromIndex];
                // After removal the list is one shorter, so inserting at toIndex places the item
                // at exactly toIndex in the final order. For example, Move(0, 2) on [a,b,c] gives
                // [b,c,a].
                _inner.RemoveAt(fromIndex);
                _inner.Insert(toIndex, m);
                // The direct InnerList edits fire no hooks, so the owner is notified explicitly.
                m.NotifyOwner();
            }
        }

        #endregion

        #region Private/Protected

        /// <summary>
        /// Performs additional custom processes after inserting a new element into the collection.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        protected override void OnInsertComplete(int index, object value)
        {
            DoAdd(value);
            _gauge.InvalidateGauge(true);
        }
        /// <summary>
        /// Performs additional custom processes after removing a value from the collection.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        protected override void OnRemoveComplete(int index, object value)
        {
            DoRemove(value);
            _gauge.InvalidateGauge(true);
        }

        /// <summary>
        /// Performs additional custom processes after setting a value in the collection.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            // Detaching the old value first means a decorator put back into the same slot finds no
            // owner and does not throw.
            DoRemove(oldValue);
            try
            {
                DoAdd(newValue);
            }
            catch
            {
                ((C1GaugeDecorator)oldValue).SetOwner(_gauge);
                throw;
            }
            _gauge.InvalidateGauge(true);
        }


        /// <summary>
        /// Performs an additional custom processes when
        /// clearing the contents of the CollectionBase instance.
        /// </summary>
        protected override void OnClear()
        {
            // OnClear runs before the list is emptied, so every decorator is still present and
            // gets detached.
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
            _gauge.InvalidateGauge(true);
        }

        /// <summary>
        /// Performs additional custom processes when validating
        ///  a value.
        /// </summary>
        /// <param name="value">The object to validate.</param>
        protected override void OnValidate(object value)
        {
            if (!(value is C1GaugeDecorator))
                GaugeUtils.ThrowNotDerivedFromX("C1GaugeDecorator");
        }
       
        private void DoRemove(object item)
        {
            C1GaugeDecorator m = (C1GaugeDecorator)item;
            // Clearing the owner lets the decorator be added to another gauge later.
            m.SetOwner(null);
        }

        private void DoAdd(object item)
        {
            C1GaugeDecorator m = (C1GaugeDecorator)item;
            // A decorator can belong to only one gauge at a time. Adding it twice, even to the
            // same gauge, throws.
            if (m.Owner != null)
            {
                GaugeUtils.ThrowItemAlreadyAdded("C1GaugeDecorator");
            }

            m.SetOwner(_gauge);
        }


        #endregion
    }
}
