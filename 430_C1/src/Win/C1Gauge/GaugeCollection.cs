using System;
using System.ComponentModel;
using System.Collections;
using C1.Win.C1Gauge.Localization;
using Diag = System.Diagnostics;
using System.Security.Permissions;

namespace C1.Win.C1Gauge
{
    /// <summary>
    /// Represents the collection of <see cref="C1GaugeBase"/> objects.
    /// </summary>
    [ListBindable(false)]
    [Editor(typeof(C1.Win.C1Gauge.Design.GaugeCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class GaugeCollection : CollectionBase
    {
        #region Fields

        /// <summary>
        /// The container control that owns the gauges. Each gauge's GaugeContainer points back to
        /// it.
        /// </summary>
        private GaugeContainer2 _gaugeContainer;
        #endregion
        /// <summary>Initializes a new instance of the <see cref="GaugeCollection"/> class.</summary>
        internal GaugeCollection(GaugeContainer2 gaugeContainer)
        {
            _gaugeContainer = gaugeContainer;
        }

        internal GaugeContainer2 GaugeContainer
        {
            get
            {
                return _gaugeContainer;
            }
        }

        /// <summary>
        /// Gets or sets member at a specified index.
        /// </summary>
        public C1GaugeBase this[int index]
        {
            // Reads bypass the hooks. Setting through List replaces the item and moves the
            // container link from the old gauge to the new one.
            get { return (C1GaugeBase)InnerList[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Gets member with specified name.
        /// </summary>
        public C1GaugeBase this[string name]
        {
            get
            {
                int index = IndexOf(name);
                return index >= 0 ? (C1GaugeBase)InnerList[index] : null;
            }
        }
        /// <summary>
        /// Linear search by ViewTag that returns the first match, or null.
        /// </summary>
        internal C1GaugeBase FindByViewTag(long viewTag)
        {
            foreach (C1GaugeBase current in InnerList)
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
        /// <param name="gauge"></param>
        /// <returns></returns>
        public bool Contains(C1GaugeBase gauge)
        {
            return List.Contains (gauge);
        }


        /// <summary>
        /// Returns a value indicting whether gauge with specifed name is one of the items of collection.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool Contains(string name)
        {
            // Null or empty names never match. The match is the first gauge whose Name is equal by
            // ordinal comparison.
            if (!string.IsNullOrEmpty(name))
            {
                ArrayList inner = InnerList;
                int count = inner.Count;
                for (int i = 0; i < count; i++)
                {
                    if (string.Equals(name, ((C1GaugeBase)inner[i]).Name))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the index of the specified element in the collection.
        /// </summary>
        /// <param name="gauge"></param>
        /// <returns></returns>
        public int IndexOf(C1GaugeBase gauge)
        {
            return InnerList.IndexOf(gauge);
        }


        /// <summary>
        /// Returns the index of the specified named element in the collection.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int IndexOf(string name)
        {
            // Ordinal search that returns the first index with an equal Name, or -1.
            if (!string.IsNullOrEmpty(name))
            {
                ArrayList inner = InnerList;
                int count = inner.Count;
                for (int i = 0; i < count; i++)
                {
                    if (string.Equals(name, ((C1GaugeBase)inner[i]).Name))
                        return i;
                }                
            }
            return -1;
        }

        /// <summary>
        /// Adds an item to the list.
        /// </summary>
        /// <param name="gauge">The item to add to the list.</param>
        /// <returns></returns>
        public int Add(C1GaugeBase gauge)
        {
            return List.Add (gauge);
        }


        /// <summary>
        /// Adds an range of items.
        /// </summary>
        /// <param name="gauges">to add to the list.</param>
        public void AddRange(C1GaugeBase[] gauges)
        {
            // Skips the Insert hooks. Each gauge is validated and linked by hand, and the
            // container is invalidated once at the end.
            ArrayList inner = InnerList;

            foreach (C1GaugeBase m in gauges)
            {
                OnValidate(m);
                // This throws if the gauge is already in a container, before it is stored.
                DoAdd(m);
                inner.Add(m);
            }

            _gaugeContainer.Invalidate(true);
        }


        /// <summary>
        /// Inserts an item to the list at the specified position.
        /// </summary>
        /// <param name="index">The zero-based index at which gauge should be inserted. </param>
        /// <param name="gauge">The item to be inserted.</param>
        public void Insert(int index, C1GaugeBase gauge)
        {
            List.Insert(index, gauge);
        }


        /// <summary>
        /// Removes the first occurrence of a specific item from the collection.
        /// </summary>
        /// <param name="gauge">The item to remove from the list.</param>
        public void Remove(C1GaugeBase gauge)
        {
            List.Remove(gauge);
        }

        
        /// <summary>
        /// Disposes all gauges before remove from collection.
        /// </summary>
        public void ClearAndDispose()
        {
            if (Count > 0)
            {
                // The list is copied first because Clear detaches every gauge. The copies are
                // disposed only after they are out of the container.
                ArrayList items = (ArrayList)InnerList.Clone();
                Clear();
                for (int i = 0; i < items.Count; i++)
                { 
                    ((C1GaugeBase)items[i]).Dispose();
                }
            }
        }

        /// <summary>
        /// Moves the specified gauge to the specified position.
        /// </summary>
        /// <param name="fromIndex"></param>
        /// <param name="toIndex"></param>
        public void Move(int fromIndex, int toIndex)
        {
            ArrayList _inner = InnerList;
            // fromIndex is always checked. toIndex is only checked when a real move is requested.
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

                C1GaugeBase m = (C1GaugeBase)_inner[fromIndex];
                // Remove then insert, so toIndex is the final position. For example, Move(2, 0) on
                // [a,b,c] gives [c,a,b].
                _inner.RemoveAt(fromIndex);
                _inner.Insert(toIndex, m);
                // The direct list edit raises no events, so the moved gauge is invalidated here.
                m.InvalidateGauge(true);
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
            _gaugeContainer.Invalidate(true);
        }
        /// <summary>
        /// Performs additional custom processes after removing a value from the collection.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        protected override void OnRemoveComplete(int index, object value)
        {
            DoRemove(value);
            _gaugeContainer.Invalidate(true);
        }

        /// <summary>
        /// Performs additional custom processes after setting a value in the collection.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            // Unlinking before linking lets a gauge be reassigned to its own slot without hitting
            // the already-added check.
            DoRemove(oldValue);
            try
            {
                DoAdd(newValue);
            }
            catch
            {
                ((C1GaugeBase)oldValue).GaugeContainer = _gaugeContainer;
                throw;
            }
            _gaugeContainer.Invalidate(true);
        }


        /// <summary>
        /// Performs an additional custom processes when
        /// clearing the contents of the CollectionBase instance.
        /// </summary>
        protected override void OnClear()
        {
            // Runs before the items are removed, so every gauge can still be unlinked.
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
            _gaugeContainer.Invalidate(true);
        }

        /// <summary>
        /// Performs additional custom processes when validating
        ///  a value.
        /// </summary>
        /// <param name="value">The object to validate.</param>
        protected override void OnValidate(object value)
        {
            if (!(value is C1GaugeBase))
                GaugeUtils.ThrowNotDerivedFromX("C1GaugeBase");
        }
       
        private void DoRemove(object item)
        {
            C1GaugeBase m = (C1GaugeBase)item;
            m.GaugeContainer = null;
        }

        private void DoAdd(object item)
        {
            C1GaugeBase m = (C1GaugeBase)item;
            // A gauge that already has a container is refused, including this same container.
            if (m.GaugeContainer != null)
                throw new ApplicationException(Strings.Common.GaugeAlreadyAdded);

            m.GaugeContainer = _gaugeContainer;

            // Only unsited gauges are registered, and only when repaint is disabled on the
            // container. They go into the container's component container under a unique name
            // derived from StoredName.
            if (m.Site == null && !_gaugeContainer.IsRepaintEnabled())
            {
                // No registration happens when the container has no owning component container.
                System.ComponentModel.IContainer container = _gaugeContainer.OwnerContainer();
                if (container != null)
                {
                    container.Add(m, GaugeUtils.MakeUniqueName(container, m.StoredName));
                }
            }
        }


        #endregion
    }
}
