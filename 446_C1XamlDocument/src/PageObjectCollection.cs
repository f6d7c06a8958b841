using System;
using System.Linq;
using System.Collections.ObjectModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Represents collection of the children of particular type as a part of the C1XBook document.
    /// </summary>
    public abstract class PageObjectCollection<TItem> : Collection<TItem>, ICloneableObject
        where TItem : PageObject
    {
        private IPageObject _owner;

        //make the method abstract to protect user from forgetting override it
        //in the derived class where the collection has send new properties
        /// <summary>
        /// Override method to return collection with the same portoerties as the current one.
        /// </summary>
        /// <returns>Created clone.</returns>
        public abstract object CreateSame();

        /// <summary>
        /// Creates new instance of the PageObjectCollection.
        /// </summary>
        public PageObjectCollection()
        {
        }

        #region Collection<TItem> override/implementation

        protected override void ClearItems()
        {
            // Parent and index are reset before the base call empties the list, because afterwards
            // the items can no longer be enumerated.
            foreach (TItem item in this)
            {
                item.Parent = null;
                item.Index = -1;
            }
            base.ClearItems();
        }

        protected override void InsertItem(int index, TItem item)
        {
            // The item gets the index it was inserted at; siblings after it are renumbered.
            base.InsertItem(index, item);
            for (int i = index + 1; i < Count; i++)
                this[i].Index = i;
            item.Parent = _owner;
            item.Index = index;
        }

        protected override void RemoveItem(int index)
        {
            TItem item = this[index];
            base.RemoveItem(index);
            item.Parent = null;
            item.Index = -1;
        }

        protected override void SetItem(int index, TItem item)
        {
            // The replaced item is read before the base call overwrites the slot, and detached
            // only after the new item is attached.
            TItem oldItem = this[index];
            base.SetItem(index, item);
            item.Parent = _owner;
            item.Index = index;
            oldItem.Parent = null;
            oldItem.Index = -1;
        }
        #endregion

        /// <summary>
        /// Copies properties and contents from the source.
        /// </summary>
        /// <param name="source">Collection to copy from.</param>
        public void AssignFrom(PageObjectCollection<TItem> source)
        {
            // Clearing detaches the current items, and each new one is built with CreateSame and
            // filled with AssignFrom, so the target never shares child objects with the source.
            Clear();
            foreach (TItem astyle in source)
            {
                TItem astyle2 = (TItem)astyle.CreateSame();
                astyle2.AssignFrom(astyle);
                Add(astyle2);
            }
        }

        internal static PageObjectCollection<TItem> Assign(IPageObject owner, PageObjectCollection<TItem> dst, PageObjectCollection<TItem> src)
        {
            // A null source detaches and drops the existing target; the caller must store the
            // returned value, which is null here.
            if (src == null)
            {
                if (dst != null)
                    dst.Owner = null;
                return null;
            }
            if (dst == null)
            {
                // A new target is made only when none exists; an existing target is reused and
                // refilled, keeping its current owner.
                dst = (PageObjectCollection<TItem>)src.CreateSame();
                dst.Owner = owner;
            }
            dst.AssignFrom(src);
            return dst;
        }

        /// <summary>
        /// ICloneableObjeciCollection implementor.
        /// Set or get owner page object - parent that contains 
        /// the collection as member.
        /// Sets Parent property of the each child element.
        /// </summary>
        public IPageObject Owner
        {
            get { return _owner; }
            set
            {
                // Setting the owner updates every contained item's Parent but not its Index.
                _owner = value;
                foreach (TItem item in this)
                    item.Parent = _owner;
            }
        }

        #region ICloneableObject Members

        object ICloneableObject.CreateSame()
        {
            return CreateSame();
        }

        void ICloneableObject.AssignFrom(object source)
        {
            AssignFrom((PageObjectCollection<TItem>)source);
        }
        #endregion
    }
}
