using System;
using System.Collections;
using C1.FenleVel.Serialization;

namespace C1.FenleVel
{
    /// <summary>
    /// Collection of <see cref="RenderFragment" /> objects.
    /// </summary>
    /// <seealso cref="RenderFragment" />
    public class RenderFragmentCollection : CollectionBase
    {
        /// <summary>
        /// Whoever owns this collection, such as a C1Page. It is notified of changes only if it
        /// implements ICollectionOwner.
        /// </summary>
        [C1ParentReference] private object _owner = null;

        #region ** ctor
        internal RenderFragmentCollection() {}
        internal RenderFragmentCollection(object owner)
        {
            _owner = owner;
        }
        #endregion

        #region ** private

        /// <summary>
        /// Returns the insertion index that keeps the list sorted by ascending ZOrder. It scans
        /// from the end and stops at the first fragment whose ZOrder is less than or equal to the
        /// new one. Example: with ZOrders [0, 5, 5, 9] and a new fragment of ZOrder 5, the result
        /// is 3, after the existing fives. Later items draw over earlier ones.
        /// </summary>
        private int FindFragmentIndex(RenderFragment rf)
        {
            // Z-ordering: we should add a fragment to its right position.
            if (InnerList.Count == 0)
                return 0;
            // We should use this trick to support ">" rather than ">=" in 
            // comparison of Z orders. This allows to place a new object 
            // "below" the page header, if this object is on the same Z order. 
            for (int i = InnerList.Count - 1; i >= 0; i--)
            {
                RenderFragment rf2 = this[i];
                if (rf.RenderObject.ZOrder >= rf2.RenderObject.ZOrder)
                    return i + 1;
            }
            return 0;
        }

        // Collection owner.
        private ICollectionOwner CollectionOwner { get { return _owner as ICollectionOwner; } }

        #endregion

        #region ** protected overrides

        protected override void OnClear()
        {
            if (CollectionOwner != null)
                CollectionOwner.OnClear(this);
            base.OnClear();
        }
        protected override void OnClearComplete()
        {
            if (CollectionOwner != null)
                CollectionOwner.OnClearComplete(this);
            base.OnClearComplete();
        }

        protected override void OnInsert(int index, object value)
        {
            if (CollectionOwner != null)
                CollectionOwner.OnInsert(this, index, value);
            base.OnInsert(index, value);
        }
        protected override void OnInsertComplete(int index, object value)
        {
            if (CollectionOwner != null)
                CollectionOwner.OnInsertComplete(this, index, value);
            base.OnInsertComplete(index, value);
        }

        protected override void OnRemove(int index, object value)
        {
            if (CollectionOwner != null)
                CollectionOwner.OnRemove(this, index, value);
            base.OnRemove(index, value);
        }
        protected override void OnRemoveComplete(int index, object value)
        {
            if (CollectionOwner != null)
                CollectionOwner.OnRemoveComplete(this, index, value);
            base.OnRemoveComplete(index, value);
        }
        /// <summary>
        /// Replacing an item by index is rejected, because it would bypass the Z-order placement
        /// done in Add.
        /// </summary>
        protected override void OnSet(int index, object oldValue, object newValue)
        {
            throw new NotSupportedException();
        }
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            if (CollectionOwner != null)
                CollectionOwner.OnSetComplete(this, index, oldValue, newValue);
            base.OnSetComplete(index, oldValue, newValue);
        }

        #endregion

        #region ** quick and hidden

        /// <summary>
        /// Inserts at the Z-order position rather than at the end, raising the insert notifications
        /// by hand because InnerList bypasses CollectionBase's hooks. The returned index is where
        /// the fragment actually landed.
        /// </summary>
        internal int Add(RenderFragment rf)
        {
            int index = FindFragmentIndex(rf);

            OnInsert(index, rf);
            InnerList.Insert(index, rf);
            OnInsertComplete(index, rf);

            return index;
        }

        /// <summary>
        /// A fragment that is not in the collection is ignored instead of causing an error.
        /// </summary>
        internal void Remove(RenderFragment rf)
        {
            int index = IndexOf(rf);
            if (index != -1)
                RemoveAt(index);
        }

        #endregion

        #region ** internal

        // Finds fragment by specified position.
        internal RenderFragment FindByPosition(PointD pt)
        {
            // Reverse order is most suitable for searching topmost hyperlinks.
            for (int i = Count - 1; i >= 0; i--)
            {
                // Scans from last to first, so the topmost fragment in Z order wins where
                // fragments overlap.
                RenderFragment rf = this[i];
                RectangleD rect = rf.Bounds;
                if (rect.Contains(pt.X, pt.Y))
                {
                    // First look within subtemplates:
                    if (rf.HasChildren)
                    {
                        // Child fragments use coordinates relative to their parent's inner area,
                        // so the point is shifted by the parent's bounds plus its inner left/top
                        // offsets before searching the children.
                        PointD relPos = new PointD(pt.X - rf.Bounds.Left - rf.InnerLeft, pt.Y - rf.Bounds.Top - rf.InnerTop);
                        RenderFragment rf2 = rf.Children.FindByPosition(relPos);
                        if (rf2 != null)
                            return rf2;
                        // No child contains the point, so the containing parent itself is the hit.
                        return rf;
                    }
                    return rf;
                }
            }
            return null;
        }

        #endregion

        #region ** public
        /// <summary>
        /// Index of specified fragment in the collection.
        /// </summary>
        /// <param name="rf">Fragment.</param>
        /// <returns>Fragment's index</returns>
        public int IndexOf(RenderFragment rf)
        {
            return InnerList.IndexOf(rf);
        }

        /// <summary>
        /// Returns fragment by specified render object.
        /// </summary>
        /// <param name="ro">Render object which was already resolved.</param>
        /// <returns>Found fragment or null reference.</returns>
        public RenderFragment FindByObject(RenderObject ro)
        {
            // Searches only this level and does not descend into child fragments. It returns the
            // first match.
            foreach (RenderFragment rf in this)
            {
                if (rf.RenderObject == ro)
                    return rf;
            }
            return null;
        }

        /// <summary>
        /// Returns fragment by specified render object.
        /// </summary>
        /// <param name="renderObjectName">Render object  name to lookup for. 
        /// If a render object does not have a name assigned to it, the name of the original
        /// element is used in a search operation.</param>
        /// <returns>Render fragment for the specified render object name; or null reference
        /// of no fragment can be found.</returns>
        public RenderFragment FindByObjectName(string renderObjectName)
        {
            string objName;
            foreach (RenderFragment rf in this) {
                if (rf.RenderObject != null) {
                    objName = rf.RenderObject.Name;
                    // Render objects with a null or empty name are matched by their Original's
                    // name instead. The comparison is case-sensitive and culture-sensitive.
                    if (objName == null || objName.Length <= 0) {
                        if (rf.RenderObject.Original != null && string.Compare(rf.RenderObject.Original.Name, renderObjectName) == 0)
                            return rf;
                    }
                    else if (string.Compare(objName, renderObjectName) == 0)
                        return rf;
                }
            }
            return null;
        }

        /// <summary>
        /// Top-level fragments only. Fragments with a null RenderObject are skipped.
        /// </summary>
        public RenderFragment FindByObjectId(int renderObjectId)
        {
            foreach (RenderFragment rf in this) {
                if (rf.RenderObject != null && rf.RenderObject.Id == renderObjectId)
                    return rf;
            }
            return null;
        }

        public void Insert(int index, RenderFragment rf)
        {
            // Writes directly to InnerList at the given index. It applies no Z-order lookup and
            // sends no owner notifications.
            InnerList.Insert(index, rf);           
        }

        /// <summary>
        /// Collection owner.
        /// </summary>
        public object Owner { get { return _owner; } }

        public RenderFragment this[int index]
        {
            get
            {
                return (RenderFragment)InnerList[index];
            }
        }
        #endregion
    }
}
