using System;
using System.ComponentModel;
using System.Collections;
using C1.Win.C1Gauge.Localization;
using Diag = System.Diagnostics;
using System.Security.Permissions;

namespace C1.Win.C1Gauge
{
    /// <summary>
    /// Represents the collection of <see cref="C1GaugePointer"/> objects.
    /// </summary>
    [ListBindable(false)]
	[Editor(typeof(C1.Win.C1Gauge.Design.PointerCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class PointerCollection : CollectionBase
    {
        #region Fields

        /// <summary>
        /// The gauge that owns these pointers. Pointer changes redraw it with
        /// InvalidateGauge(false), while decorator changes use true.
        /// </summary>
        private C1GaugeBase _gauge;

        #endregion
        /// <summary>Initializes a new instance of the <see cref="PointerCollection"/> class.</summary>
        internal PointerCollection(C1GaugeBase gauge)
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
        public C1GaugePointer this[int index]
        {
            // Reads skip the hooks. The setter uses List, so the replaced pointer is detached and
            // the new one attached.
            get { return (C1GaugePointer)InnerList[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Gets member with specified name.
        /// </summary>
        public C1GaugePointer this[string name]
        {
            get
            {
                int index = IndexOf(name);
                return index >= 0 ? (C1GaugePointer)InnerList[index] : null;
            }
        }
        /// <summary>
        /// Returns the first pointer whose ViewTag matches, or null.
        /// </summary>
        internal C1GaugePointer FindByViewTag(long viewTag)
        {
            foreach (C1GaugePointer current in InnerList)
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
        /// <param name="pointer"></param>
        /// <returns></returns>
        public bool Contains(C1GaugePointer pointer)
        {
            return List.Contains (pointer);
        }


        /// <summary>
        /// Returns a value indicting whether pointer with specifed name is one of the items of collection.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool Contains(string name)
        {
            // A null or empty name returns false. Names are compared ordinally.
            if (!string.IsNullOrEmpty(name))
            {
                ArrayList inner = InnerList;
                int count = inner.Count;
                for (int i = 0; i < count; i++)
                {
                    if (string.Equals(name, ((C1GaugePointer)inner[i]).Name))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the index of the specified element in the collection.
        /// </summary>
        /// <param name="pointer"></param>
        /// <returns></returns>
        public int IndexOf(C1GaugePointer pointer)
        {
            return InnerList.IndexOf(pointer);
        }


        /// <summary>
        /// Returns the index of the specified named element in the collection.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int IndexOf(string name)
        {
            // The first pointer with an equal Name wins, and -1 means not found.
            if (!string.IsNullOrEmpty(name))
            {
                ArrayList inner = InnerList;
                int count = inner.Count;
                for (int i = 0; i < count; i++)
                {
                    if (string.Equals(name, ((C1GaugePointer)inner[i]).Name))
                        return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Adds an item to the list.
        /// </summary>
        /// <param name="pointer">The item to add to the list.</param>
        /// <returns></returns>
        public int Add(C1GaugePointer pointer)
        {
            return List.Add (pointer);
        }


        /// <summary>
        /// Adds an range of items.
        /// </summary>
        /// <param name="pointers">to add to the list.</param>
        public void AddRange(C1GaugePointer[] pointers)
        {
            ArrayList inner = InnerList;

            // The same manual add as Insert, with the hooks bypassed. If a pointer already has an
            // owner, the add throws before it is stored.
            foreach (C1GaugePointer m in pointers)
            {
                OnValidate(m);
                DoAdd(m);
                inner.Add(m);
            }

            // The batch redraw here passes true, while the single-item hooks pass false.
            _gauge.InvalidateGauge(true);
        }


        /// <summary>
        /// Inserts an item to the list at the specified position.
        /// </summary>
        /// <param name="index">The zero-based index at which pointer should be inserted. </param>
        /// <param name="pointer">The item to be inserted.</param>
        public void Insert(int index, C1GaugePointer pointer)
        {
            List.Insert(index, pointer);
        }


        /// <summary>
        /// Removes the first occurrence of a specific item from the collection.
        /// </summary>
        /// <param name="pointer">The item to remove from the list.</param>
        public void Remove(C1GaugePointer pointer)
        {
            List.Remove(pointer);
        }

        /// <summary>
        /// Dispose all pointers before remove from collection.
        /// </summary>
        public void ClearAndDispose()
        {
            if (Count > 0)
            {
                // The list is copied because Clear detaches the pointers before the loop visits
                // them.
                ArrayList items = (ArrayList)InnerList.Clone();
                Clear();
				for(int i = 0; i < items.Count; i++)
				{
					((C1GaugePointer)items[i]).GetHost();
				}
            }			
        }

        /// <summary>
        /// Moves the specified pointer to the specified position.
        /// </summary>
        /// <param name="fromIndex"></param>
        /// <param name="toIndex"></param>
        public void Move(int fromIndex, int toIndex)
        {
            ArrayList _inner = InnerList;
                // fromIndex is validated even when fromIndex equals toIndex.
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

                C1GaugePointer m = (C1GaugePointer)_inner[fromIndex];
                // Remove then insert leaves the pointer at toIndex in the final list. For example,
                // Move(1, 0) on [a,b] gives [b,a].
                _inner.RemoveAt(fromIndex);
                _inner.Insert(toIndex, m);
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
            // Pointer inserts, removes, and clears all redraw with false.
            _gauge.InvalidateGauge(false);
        }
        /// <summary>
        /// Performs additional custom processes after removing a value from the collection.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        protected override void OnRemoveComplete(int index, object value)
        {
            DoRemove(value);
            _gauge.InvalidateGauge(false);
        }

        /// <summary>
        /// Performs additional custom processes after setting a value in the collection.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            // The old pointer is detached first, so the same pointer can be set back into its
            // slot.
            DoRemove(oldValue);
            try
            {
                DoAdd(newValue);
            }
            catch
            {
                ((C1GaugePointer)oldValue).AttachOwner(_gauge);
                throw;
            }
            _gauge.InvalidateGauge(false);
        }


        /// <summary>
        /// Performs an additional custom processes when
        /// clearing the contents of the CollectionBase instance.
        /// </summary>
        protected override void OnClear()
        {
            // Runs while the items are still in InnerList, so each pointer can be detached.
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
            _gauge.InvalidateGauge(false);
        }

        /// <summary>
        /// Performs additional custom processes when validating
        ///  a value.
        /// </summary>
        /// <param name="value">The object to validate.</param>
        protected override void OnValidate(object value)
        {
            if (!(value is C1GaugePointer))
                GaugeUtils.ThrowNotDerivedFromX("C1GaugePointer");
        }
       
        private void DoRemove(object item)
        {
            C1GaugePointer m = (C1GaugePointer)item;
			m.AttachOwner(null);
        }

        private void DoAdd(object item)
        {
            C1GaugePointer m = (C1GaugePointer)item;
            // A pointer may have only one owning gauge, so adding it a second time throws.
            if (m.Owner != null)
            {
                throw new ApplicationException(Strings.Common.PointerAlreadyUsed);
            }

            m.AttachOwner(_gauge);
        }


        #endregion
    }
}
