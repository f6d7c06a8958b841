/*
 * A typed list of value images for one owner. It works like the value color collection and also
 * picks the picture to draw for each item. Membership hooks attach and detach each image's owner
 * and ask for a redraw with cache invalidation, refusing images that already have an owner.
 * GetItemList chooses each item's picture, using a shared one from the gauge by name when it
 * exists. It then resolves the item's value from a fixed number or a pointer, drops items with no
 * value, and sorts the rest by value and then by original position.
 */
namespace C1.Shared.Design.C1Gauge
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using C1.Win.C1Gauge;

    internal class ValueImageCollection : System.Collections.CollectionBase, IComparer<C1GaugeValueImage>
    {
        /// <summary>
        /// Result buffer shared by GetItemList calls. Callers get this same instance back, and the
        /// next call clears it.
        /// </summary>
        private List<C1GaugeValueImage> _itemList = new List<C1GaugeValueImage>();
        private IGaugeElementOwner _owner;

        internal ValueImageCollection(IGaugeElementOwner owner)
        {
            _owner = owner;
        }

        public C1GaugeValueImage this[int index]
        {
            get
            {
                return (C1GaugeValueImage)InnerList[index];
            }

            set
            {
                List[index] = value;
            }
        }
        
        /// <summary>
        /// Linear scan for the first image with the given view tag; returns null when none matches.
        /// </summary>
        internal C1GaugeValueImage SearchByViewTag(long viewTag)
        {
            foreach (C1GaugeValueImage element in InnerList)
            {
                if (element.ViewTag == viewTag)
                {
                    return element;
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

        /// <summary>
        /// Skips the List hooks, so it validates, adds and attaches each image itself, then redraws
        /// once after the loop.
        /// </summary>
        public void AddRange(C1GaugeValueImage[] items)
        {
            ArrayList itemList = InnerList;
            foreach (C1GaugeValueImage item in items)
            {
                OnValidate(item);
                itemList.Add(item);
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

        /// <summary>
        /// The list is copied first because Clear detaches every image in OnClear and then empties
        /// InnerList. The copies are disposed afterward, when they no longer have an owner.
        /// </summary>
        public void ClearAndDispose()
        {
            if (Count > 0)
            {
                ArrayList itemList = (ArrayList)InnerList.Clone();
                Clear();
                for (int i = 0; i < itemList.Count; i++)
                {
                    ((C1GaugeValueImage)itemList[i]).Dispose();
                }
            }
        }

        /// <summary>
        /// Moves the item within InnerList without firing owner hooks; fromIndex is checked first
        /// and toIndex only when it differs. With [A, B, C, D], Move(3, 1) gives [A, D, B, C], and
        /// only D redraws.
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
                C1GaugeValueImage item = (C1GaugeValueImage)itemList[fromIndex];
                itemList.RemoveAt(fromIndex);
                itemList.Insert(toIndex, item);
                item.Redraw();
            }
        }
        
        /// <summary>
        /// If the image already has an owner, the throw here makes CollectionBase take it back out
        /// of the list.
        /// </summary>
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
            if (!(value is C1GaugeValueImage))
            {
                GaugeUtil.ThrowNotDerivedFrom("C1GaugeValueImage");
            }
        }

        private void ClearItemOwner(object value)
        {
            ((C1GaugeValueImage)value).OwnerInner = null;
        }

        private void SetItemOwner(object value)
        {
            C1GaugeValueImage item = (C1GaugeValueImage)value;
            if (item.OwnerInner != null)
            {
                GaugeUtil.ThrowAlreadyAdded("C1GaugeValueImage");
            }
            item.OwnerInner = _owner;
        }

        /// <summary>
        /// True if any image is driven by a pointer, meaning its Value is NaN and its PointerIndex
        /// is zero or more.
        /// </summary>
        internal bool ContainsBoundImages()
        {
            foreach (C1GaugeValueImage element in InnerList)
            {
                if (element.PointerIndex >= 0 && double .IsNaN(element.Value))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// When InnerValue ties, the comparer falls back to the original index. Images with equal
        /// values therefore keep their collection order even though List.Sort is unstable.
        /// </summary>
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
            return x.Position - y.Position;
        }

        internal List<C1GaugeValueImage> GetItemList(C1GaugeDecorator decorator)
        {
            _itemList.Clear();
            C1GaugeBase gauge = decorator.Owner;
            ArrayList originalList = InnerList;
            for (int i = 0; i < originalList.Count; i++)
            {
                C1GaugeValueImage item = (C1GaugeValueImage)originalList[i];
                // If the gauge has a common image named by the item's CommonImageName, that
                // image's CustomImage is drawn; otherwise the item's own is used. This runs for
                // every item, including ones dropped below for lack of a value.
                CommonImage commonImage = gauge.GetCommonImage(item.CustomImage.CommonImageName);
                item.InnerCustomImage = commonImage != null ? commonImage.CustomImage : item.CustomImage;
                item.Position = i;
                // A fixed Value takes priority over a pointer binding. A NaN Value with a
                // PointerIndex of zero or more reads the pointer, passing the decorator's
                // ShouldIgnoreSweepTime result, and a NaN pointer reading leaves the item out.
                // Example: Value 7, a NaN bound to a pointer reading 2, and a NaN with
                // PointerIndex -1 give the order [pointer item, 7], and the third is dropped.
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
