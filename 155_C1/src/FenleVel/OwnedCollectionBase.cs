// OwnedCollectionBase, in no part under C1.FenleVel (the classic engine's is C1.FenleVelClient's): a collection
// whose items belong to an owner, which (where it is an ICollectionOwner) hears of every change; the base of 019's
// StyleCollection (a style's child styles: 015's Style registers itself with its owner's style, counts and walks
// them) and the collections the native readers refill (519's and 019's serializers add the items read straight to
// the list). Written from those callers.
using System.Collections;

namespace C1.FenleVel
{
    public class OwnedCollectionBase : CollectionBase
    {
        private object _owner;

        protected OwnedCollectionBase()
        {
        }

        public OwnedCollectionBase(object owner)
        {
            _owner = owner;
        }

        /// <summary>The object the items belong to.</summary>
        public object Owner
        {
            get { return _owner; }
            internal set { _owner = value; }
        }

        private ICollectionOwner CollectionOwner
        {
            get { return _owner as ICollectionOwner; }
        }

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

        protected override void OnSet(int index, object oldValue, object newValue)
        {
            if (CollectionOwner != null)
                CollectionOwner.OnSet(this, index, oldValue, newValue);
            base.OnSet(index, oldValue, newValue);
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            if (CollectionOwner != null)
                CollectionOwner.OnSetComplete(this, index, oldValue, newValue);
            base.OnSetComplete(index, oldValue, newValue);
        }

        /// <summary>Adds an item at the end, the owner told before and after; its index.</summary>
        protected int AddInt(object item)
        {
            OnInsert(Count, item);
            int index = InnerList.Add(item);
            OnInsertComplete(index, item);
            return index;
        }

        /// <summary>Adds an item at the end with no notice (an item read back, a style registering with its
        /// owner's style).</summary>
        internal void AppendInner(object item)
        {
            InnerList.Add(item);
        }

        /// <summary>019's readers' name of AppendInner.</summary>
        internal void AddToInnerList(object item)
        {
            AppendInner(item);
        }
    }
}
