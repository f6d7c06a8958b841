/*
 * A typed list of gauge pointers tied to one gauge. The CollectionBase hooks keep each pointer's
 * owner in step with membership: inserting or setting attaches the pointer to the gauge, removing
 * or clearing detaches it, and each change asks the gauge to redraw without invalidating its
 * cache. A pointer that already has an owner is refused, so a pointer belongs to at most one
 * gauge. AddRange and Move work on InnerList directly and skip those hooks, so they do the owner
 * and redraw steps themselves.
 */
namespace C1.Shared.Design.C1Gauge
{
    using System;
    using System.ComponentModel.Design;
    using System.Collections;
    using C1.Win.C1Gauge;

    internal class PointerCollection : System.Collections.CollectionBase
    {
        private C1GaugeBase _owner;

        internal PointerCollection(C1GaugeBase owner)
        {
            _owner = owner;
        }

        internal C1GaugeBase Gauge
        {
            get
            {
                return _owner;
            }
        }

        public C1GaugePointer this[int index]
        {
            get
            {
                return (C1GaugePointer)InnerList[index];
            }

            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Name lookups use a case-sensitive ordinal comparison and return the first match. A null
        /// or empty name never matches, so in that case this returns null.
        /// </summary>
        public C1GaugePointer this[string name]
        {
            get
            {
                int index = IndexOf(name);
                if (index >= 0)
                {
                    return (C1GaugePointer)InnerList[index];
                }
                return null;
            }
        }

        /// <summary>
        /// Linear scan that returns the first pointer with the given view tag, or null.
        /// </summary>
        internal C1GaugePointer SearchByViewTag(long viewTag)
        {
            foreach (C1GaugePointer pointer in InnerList)
            {
                if (pointer.ViewTag == viewTag)
                {
                    return pointer;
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
                ArrayList items = InnerList;
                for (int i = 0; i < items.Count; i++)
                {
                    if (string.Equals(name, ((C1GaugePointer)items[i]).Name))
                    {
                        return true;
                    }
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
                ArrayList items = InnerList;
                for (int i = 0; i < items.Count; i++)
                {
                    if (string.Equals(name, ((C1GaugePointer)items[i]).Name))
                    {
                        return i; //found
                    }
                }
            }
            return -1;
        }

        public int Add(C1GaugePointer pointer)
        {
            return List.Add(pointer);
        }

        /// <summary>
        /// The owner is attached before the pointer goes into InnerList, so an already-owned
        /// pointer throws without being added. Pointers added earlier from the array stay in the
        /// list, and the finally block still redraws with cache invalidation.
        /// </summary>
        public void AddRange(C1GaugePointer[] pointers)
        {
            ArrayList items = InnerList;
            try
            {
                foreach (C1GaugePointer pointer in pointers)
                {
                    OnValidate(pointer);
                    SetItemOwner(pointer);
                    items.Add(pointer);
                }
            }
            finally
            {
                _owner.Redraw(true);
            }
        }

        public void Insert(int index, C1GaugePointer pointer)
        {
            List.Insert(index, pointer);
        }

        public void Remove(C1GaugePointer pointer)
        {
            List.Remove(pointer);
        }

        /// <summary>
        /// Clear runs OnClear, which detaches every pointer, and then empties InnerList, so the
        /// copy taken first is the only way to reach the pointers to dispose them. Each one is
        /// disposed after losing its owner.
        /// </summary>
        public void ClearAndDispose()
        {
            if (Count > 0)
            {
                ArrayList itemList = (ArrayList)InnerList.Clone();
                Clear();
                for (int i = 0; i < itemList.Count; i++)
                {
                    ((C1GaugePointer)itemList[i]).Dispose();
                }
            }
        }

        /// <summary>
        /// fromIndex is always checked, but toIndex only when it differs, so Move(2, 2) on three
        /// pointers does nothing. Example with [A, B, C]: Move(0, 2) removes A to give [B, C], then
        /// inserts it at 2 to give [B, C, A]. Owners are untouched because the pointer never leaves
        /// the gauge, and only the moved pointer redraws.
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
                C1GaugePointer pointer = (C1GaugePointer)items[fromIndex];
                items.RemoveAt(fromIndex);
                items.Insert(toIndex, pointer);
                pointer.Redraw();
            }
        }

        /// <summary>
        /// If this throws because the pointer is already owned, CollectionBase removes the pointer
        /// from the list again and the exception surfaces from Add or Insert.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            SetItemOwner(value);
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
            SetItemOwner(newValue);
            _owner.Redraw(false);
        }

        /// <summary>
        /// Runs before the list is emptied, which is why InnerList still holds the pointers to
        /// detach. The redraw waits for OnClearComplete.
        /// </summary>
        protected override void OnClear()
        {
            ArrayList items = InnerList;
            for (int i = 0; i < items.Count; i++)
            {
                ClearItemOwner(items[i]);
            }
        }

        protected override void OnClearComplete()
        {
            _owner.Redraw(false);
        }

        /// <summary>
        /// Calls GaugeUtil.ThrowNotDerivedFrom for anything that is not a C1GaugePointer, including
        /// null.
        /// </summary>
        protected override void OnValidate(object value)
        {
            if (!(value is C1GaugePointer))
            {
                GaugeUtil.ThrowNotDerivedFrom("C1GaugePointer");
            }
        }

        private void ClearItemOwner(object value)
        {
            ((C1GaugePointer)value).SetOwner(null);
        }

        private void SetItemOwner(object value)
        {
            C1GaugePointer pointer = (C1GaugePointer)value;
            if (pointer.Owner != null)
            {
                throw new ApplicationException(C1.Win.C1Gauge.Localization.DesignStrings.Common.PointerAlreadyUsed);
            }
            pointer.SetOwner(_owner);
        }

    }
}
