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
    /// Represents the collection of <see cref="C1GaugeValueImage"/> objects.
    /// </summary>
    [ListBindable(false)]
    [Editor(typeof(C1.Win.C1Gauge.Design.ValueImageCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class ValueImageCollection : CollectionBase, IComparer<C1GaugeValueImage>
    {
        #region fields

        /// <summary>
        /// The node that owns the value images. It is redrawn through SetVisible(true) after every
        /// change.
        /// </summary>
        private IGaugeNode _owner;
        /// <summary>
        /// A list reused by GetSortedImages, so each call overwrites the previous result.
        /// </summary>
        private List<C1GaugeValueImage> _cachedValueImages = new List<C1GaugeValueImage>();

        #endregion

        #region constructors

        internal ValueImageCollection(IGaugeNode owner)
        {
            _owner = owner;
        }
        #endregion

        #region public methods
        /// <summary>Gets the member at a specified index.</summary>
        public C1GaugeValueImage this[int index]
        {
            // Reads bypass the hooks. The setter runs OnSetComplete for the replaced entry.
            get { return (C1GaugeValueImage)InnerList[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Returns item of the collection by the specified viewTag parameter
        /// </summary>
        /// <param name="viewTag"></param>
        /// <returns></returns>
        internal C1GaugeValueImage FindByViewTag(long viewTag)
        {
            // Returns the first entry with the given ViewTag, or null.
            foreach (C1GaugeValueImage current in InnerList)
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
        public bool Contains(C1GaugeValueImage item)
        {
            return InnerList.Contains(item);
        }

        /// <summary>
        /// Returns the index of the specified element in the collection.
        /// </summary>
        /// <param name="item">The item to locate in the collection.</param>
        /// <returns></returns>
        public int IndexOf(C1GaugeValueImage item)
        {
            return InnerList.IndexOf(item);
        }

        /// <summary>
        /// Adds an item to the list.
        /// </summary>
        /// <param name="item">The item to add to the list.</param>
        /// <returns></returns>
        public int Add(C1GaugeValueImage item)
        {
            return List.Add(item);
        }

        /// <summary>
        /// Adds an range of items.
        /// </summary>
        /// <param name="items">The items which should be added.</param>
        public void AddRange(C1GaugeValueImage[] items)
        {
            // Bypasses the Insert hooks and calls SetVisible once. An entry that already has an
            // owner throws before it is stored.
            ArrayList inner = InnerList;

            foreach (C1GaugeValueImage v in items)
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
        public void Insert(int index, C1GaugeValueImage item)
        {
            List.Insert(index, item);
        }

        /// <summary>
        /// Removes the first occurrence of a specific item.
        /// </summary>
        /// <param name="item">The item to remove from the list.</param>
        public void Remove(C1GaugeValueImage item)
        {
            List.Remove(item);
        }

        /// <summary>
        ///  Dispose all images before remove from collection 
        /// </summary>
        public void ClearAndDispose()
        {
            if (Count > 0)
            {
                // The list is copied before Clear detaches the entries. Only each entry's image is
                // disposed, not the entry itself.
                ArrayList items = (ArrayList)InnerList.Clone();
                Clear();
                for (int i = 0; i < items.Count; i++)
                {
                    ((C1GaugeValueImage)items[i]).DisposeImage();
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
            // fromIndex is validated first, and toIndex only when a move happens.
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

                C1GaugeValueImage m = (C1GaugeValueImage)_inner[fromIndex];
                // Remove then insert puts the entry at toIndex, which also changes its
                // tie-breaking Position in later sorts.
                _inner.RemoveAt(fromIndex);
                _inner.Insert(toIndex, m);
                m.NotifyOwner();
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
            // The old entry is released before the new one is owned, so reassigning the same entry
            // works.
            DoRemove(oldValue);
            try
            {
                DoAdd(newValue);
            }
            catch
            {
                ((C1GaugeValueImage)oldValue).OwnerInner = _owner;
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
            if (!(value is C1GaugeValueImage))
                GaugeUtils.ThrowNotDerivedFromX("C1GaugeValueImage");
        }
        #endregion

        #region private methods
        private void DoRemove(object item)
        {
            C1GaugeValueImage m = (C1GaugeValueImage)item;
            m.OwnerInner = null;
        }

        private void DoAdd(object item)
        {
            C1GaugeValueImage m = (C1GaugeValueImage)item;
            // An entry can have only one owner, so adding it twice throws.
            if (m.OwnerInner != null)
            {
                GaugeUtils.ThrowItemAlreadyAdded("C1GaugeValueImage");
            }


            m.OwnerInner = _owner;
        }

        #endregion

        #region internal methods
        /// <summary>
        /// True if any pointer-bound entry still has a NaN Value.
        /// </summary>
        internal bool HasPendingPointerValue()
        {
            foreach (C1GaugeValueImage v in InnerList)
            {
                if (v.PointerIndex >= 0 && double.IsNaN(v.Value))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Sorts by resolved value, with ties broken by list position. Position is a small index,
        /// so the difference is safe.
        /// </summary>
        int IComparer<C1GaugeValueImage>.Compare(C1GaugeValueImage x, C1GaugeValueImage y)
        {
            if (x.InnerValue < y.InnerValue)
                return -1;
            if (x.InnerValue > y.InnerValue)
                return 1;
            return x.Position - y.Position;
        }

        /// <summary>
        /// Resolves each entry's image and value, keeps only the entries with a resolved value, and
        /// sorts them into the shared cache.
        /// </summary>
        internal List<C1GaugeValueImage> GetSortedImages(C1GaugeDecorator target)
        {
            _cachedValueImages.Clear();
            C1GaugeBase owner = target.Owner;
            ArrayList inner = InnerList;
            for (int i = 0; i < inner.Count; i++)
            {
                C1GaugeValueImage vi = (C1GaugeValueImage)inner[i];
                // A shape on the gauge named by CommonImageName overrides the entry's own image.
                // Otherwise the entry's own image is used.
                CommonImage image = owner.FindShape(vi.CustomImage.CommonImageName);
                vi.InnerCustomImage = image != null ? image.CustomImage : vi.CustomImage;
                vi.Position = i;
                // A fixed Value is used before the pointer. A NaN pointer value drops the entry.
                if (!double.IsNaN(vi.Value))
                {
                    vi.InnerValue = vi.Value;
                    _cachedValueImages.Add(vi);
                }
                else if (vi.PointerIndex >= 0)
                {
                    vi.InnerValue = owner.GetPointerValue(vi.PointerIndex, target.ShouldIgnoreSweepTime());
                    if (!double.IsNaN(vi.InnerValue))
                        _cachedValueImages.Add(vi);
                }
            }
            // Position was set above, so entries with equal values keep their list order.
            _cachedValueImages.Sort(this);
            return _cachedValueImages;
        }
        #endregion
    }
}
