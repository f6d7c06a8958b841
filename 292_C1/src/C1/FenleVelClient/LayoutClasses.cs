/*
 * Collections that report every clear, insert, remove and replace to an owner object, both before
 * and after the change. The owner only hears of it if it implements ICollectionOwner. One family
 * is built on CollectionBase and a parallel one on FastList. The derived Owned variants also keep
 * a back-reference on items that implement IOwnedCollectionItem, so that an item belongs to at
 * most one such collection. LayoutChangeBase is the abstract root for layout changes that are
 * written and read through ILayoutChangeTarget and cloned by reflection.
 */
namespace C1.FenleVelClient {
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Drawing.Printing;

    using App.Attributes;
    using App.Serialization;
    using Reporting.Serialization.Pairs;
    using C1.FenleVelClient.Util;

    /// <summary>
    /// Base collection that forwards the CollectionBase change hooks to its owner. Each hook
    /// notifies the owner first and then calls the base hook, so the owner sees every change before
    /// and after it happens.
    /// </summary>
    [Singleton]
    internal class OwnedCollectionBase : CollectionBase {
        /// <summary>
        /// Stored as a plain object. Any object can be the owner, but only an ICollectionOwner
        /// receives notifications.
        /// </summary>
        [InternalMarker]
        private object owner;

        /// <summary>
        /// Leaves the owner null, so no notifications are sent until Owner is assigned.
        /// </summary>
        protected OwnedCollectionBase() {
        }

        public OwnedCollectionBase(object owner) {
            this.owner = owner;
        }

        /// <summary>
        /// Clear is reported as a bracketed batch: BeginCollectionUpdate here and
        /// EndCollectionUpdate in OnClearComplete, rather than as one removal per item.
        /// </summary>
        protected override void OnClear() {
            if (CollectionOwner != null) {
                CollectionOwner.BeginCollectionUpdate(this);
            }
            base.OnClear();
        }

        protected override void OnClearComplete() {
            if (CollectionOwner != null) {
                CollectionOwner.EndCollectionUpdate(this);
            }
            base.OnClearComplete();
        }

        protected override void OnInsert(int index, object value) {
            if (CollectionOwner != null) {
                CollectionOwner.OnItemInserting(this, index, value);
            }
            base.OnInsert(index, value);
        }

        protected override void OnInsertComplete(int index, object value) {
            if (CollectionOwner != null) {
                CollectionOwner.OnItemInserted(this, index, value);
            }
            base.OnInsertComplete(index, value);
        }

        protected override void OnRemove(int index, object value) {
            if (CollectionOwner != null) {
                CollectionOwner.OnItemRemoving(this, index, value);
            }
            base.OnRemove(index, value);
        }

        protected override void OnRemoveComplete(int index, object value) {
            if (CollectionOwner != null) {
                CollectionOwner.OnItemRemoved(this, index, value);
            }
            base.OnRemoveComplete(index, value);
        }

        protected override void OnSet(int index, object oldValue, object newValue) {
            if (CollectionOwner != null) {
                CollectionOwner.OnItemChanging(this, index, oldValue, newValue);
            }
            base.OnSet(index, oldValue, newValue);
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue) {
            if (CollectionOwner != null) {
                CollectionOwner.OnItemChanged(this, index, oldValue, newValue);
            }
            base.OnSetComplete(index, oldValue, newValue);
        }

        /// <summary>
        /// Adds through InnerList, which skips CollectionBase's own hook calls, so both hooks are
        /// raised here by hand. OnInsert receives Count because ArrayList.Add appends at that
        /// index. For example, with 3 items OnInsert(3, item) runs and Add returns 3. If OnInsert
        /// throws, nothing is added.
        /// </summary>
        protected int AddItem(object item) {
            OnInsert(Count, item);
            int index = InnerList.Add(item);
            OnInsertComplete(index, item);
            return index;
        }

        /// <summary>
        /// Goes through List, so CollectionBase itself raises OnValidate, OnInsert and
        /// OnInsertComplete around the insert.
        /// </summary>
        protected void InsertItem(int index, object item) {
            List.Insert(index, item);
        }

        /// <summary>
        /// Finds the first equal item by IndexOf and removes only that occurrence. An item that is
        /// not present is ignored silently, with no notifications.
        /// </summary>
        protected void RemoveItem(object item) {
            int index = this.IndexOfItem(item);
            if (index == -1) {
                return;
            }
            OnRemove(index, item);
            InnerList.RemoveAt(index);
            OnRemoveComplete(index, item);
        }

        protected object GetItem(int index) {
            return InnerList[index];
        }

        /// <summary>
        /// Replaces a slot through InnerList and raises OnSet and OnSetComplete explicitly. An
        /// index outside 0 to Count-1 throws from the ArrayList indexer before any hook runs.
        /// </summary>
        protected void SetItem(int index, object item) {
            object oldItem = InnerList[index];
            OnSet(index, oldItem, item);
            InnerList[index] = item;
            OnSetComplete(index, oldItem, item);
        }

        /// <summary>
        /// Null when the owner is missing or does not implement ICollectionOwner. Every hook checks
        /// for null, so such owners are simply not notified.
        /// </summary>
        private ICollectionOwner CollectionOwner {
            get {
                return owner as ICollectionOwner;
            }
        }

        /// <summary>
        /// Appends straight to InnerList with no hooks. The owner is not notified, and in derived
        /// classes no ownership check or back-reference is applied.
        /// </summary>
        internal virtual int AppendItem(object item) {
            return InnerList.Add(item);
        }

        /// <summary>
        /// Clears this collection first, with the usual clear notifications, and then adds a Clone
        /// of each source item through AddItem, so every insert is reported. A source item that is
        /// not ICloneable throws; items cloned before it stay in the collection.
        /// </summary>
        public virtual void CopyFrom(OwnedCollectionBase source) {
            Clear();
            foreach (object item in source.InnerList) {
                ICloneable cloneable = item as ICloneable;
                if (cloneable != null) {
                    AddItem(cloneable.Clone());
                } else {
                    throw new Exception("Item of OwnedCollection does not support ICloneable interface.");
                }
            }
        }

        public int IndexOfItem(object item) {
            return InnerList.IndexOf(item);
        }

        /// <summary>
        /// Exchanges two slots directly in InnerList. No hooks run and the owner is not notified.
        /// </summary>
        public void SwapItems(int first, int second) {
            object item = InnerList[first];
            InnerList[first] = InnerList[second];
            InnerList[second] = item;
        }

        [Browsable(false)]
        public object Owner {
            get {
                return owner;
            }
            internal set {
                owner = value;
            }
        }
    }

    /// <summary>
    /// Collection that enforces single ownership. An item implementing IOwnedCollectionItem is
    /// rejected if it already has an owner, and its Owner is set to this collection (not to the
    /// collection's owner) once inserted. It is cleared again when the item leaves.
    /// </summary>
    [Singleton]
    internal class OwnedCollection : OwnedCollectionBase {
        protected OwnedCollection() {
        }

        public OwnedCollection(ICollectionOwner owner) : base(owner) {
        }

        /// <summary>
        /// Detaches every item before the base raises BeginCollectionUpdate, so the owner sees
        /// items that already have no owner.
        /// </summary>
        protected override void OnClear() {
            foreach (object item in InnerList) {
                IOwnedCollectionItem ownedItem = item as IOwnedCollectionItem;
                if (ownedItem != null) {
                    ownedItem.Owner = null;
                }
            }
            base.OnClear();
        }

        /// <summary>
        /// Checks run before base.OnInsert, so a rejected item never reaches the owner's
        /// OnItemInserting or the list. GetItemType returning null disables the type check.
        /// </summary>
        protected override void OnInsert(int index, object value) {
            IOwnedCollectionItem ownedItem = value as IOwnedCollectionItem;
            if (ownedItem != null && ownedItem.Owner != null) {
                throw new Exception("The added item already has the owner.");
            }
            Type itemType = this.GetItemType();
            if (itemType != null && !itemType.IsInstanceOfType(value)) {
                throw new Exception(string.Format("Item of type [{0}] can't be added to the collection, item must be derived from [{1}].", value.GetType().FullName, itemType.FullName));
            }
            base.OnInsert(index, value);
        }

        /// <summary>
        /// Ownership is set only after the item is actually stored, so a failed insert leaves the
        /// item unowned.
        /// </summary>
        protected override void OnInsertComplete(int index, object value) {
            IOwnedCollectionItem ownedItem = value as IOwnedCollectionItem;
            if (ownedItem != null) {
                ownedItem.Owner = this;
            }
            base.OnInsertComplete(index, value);
        }

        /// <summary>
        /// The item keeps this collection as its owner during OnRemove and is detached only after
        /// removal completes.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value) {
            IOwnedCollectionItem ownedItem = value as IOwnedCollectionItem;
            if (ownedItem != null) {
                ownedItem.Owner = null;
            }
            base.OnRemoveComplete(index, value);
        }

        /// <summary>
        /// The same checks as for insert. Setting a slot to the item it already holds also throws,
        /// because that item is already owned.
        /// </summary>
        protected override void OnSet(int index, object oldValue, object newValue) {
            IOwnedCollectionItem ownedItem = newValue as IOwnedCollectionItem;
            if (ownedItem != null && ownedItem.Owner != null) {
                throw new Exception("The added item already has the owner.");
            }
            Type itemType = this.GetItemType();
            if (itemType != null && !itemType.IsInstanceOfType(newValue)) {
                throw new Exception(string.Format("Item of type [{0}] can't be added to the collection, item must be derived from [{1}].", newValue.GetType().FullName, itemType.FullName));
            }
            base.OnSet(index, oldValue, newValue);
        }

        /// <summary>
        /// Attaches the new item and then detaches the old one, after the replacement has been
        /// stored.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue) {
            IOwnedCollectionItem ownedItem = newValue as IOwnedCollectionItem;
            if (ownedItem != null) {
                ownedItem.Owner = this;
            }
            ownedItem = oldValue as IOwnedCollectionItem;
            if (ownedItem != null) {
                ownedItem.Owner = null;
            }
            base.OnSetComplete(index, oldValue, newValue);
        }

        /// <summary>
        /// Subclasses return a required base type to restrict what may be inserted or set; null
        /// accepts any type.
        /// </summary>
        protected internal virtual Type GetItemType() {
            return null;
        }

        /// <summary>
        /// Typed view of the base owner. The cast throws if the stored owner is neither null nor an
        /// ICollectionOwner.
        /// </summary>
        [Browsable(false)]
        public new ICollectionOwner Owner {
            get {
                return (ICollectionOwner)base.Owner;
            }
            internal set {
                base.Owner = value;
            }
        }
    }

    /// <summary>
    /// FastList counterpart of OwnedCollectionBase. Change reporting goes through the virtual
    /// Notify methods called around InsertItem, RemoveItemAt and ClearItems.
    /// </summary>
    [Singleton]
    internal class OwnedFastListBase : FastList {
        [InternalMarker]
        private object owner;

        protected OwnedFastListBase() {
        }

        public OwnedFastListBase(object owner) {
            this.owner = owner;
        }

        private ICollectionOwner CollectionOwner {
            get {
                return owner as ICollectionOwner;
            }
        }

        /// <summary>
        /// Each Notify method forwards to the owner only if the owner implements ICollectionOwner.
        /// Subclasses override them to add checks or to track ownership.
        /// </summary>
        protected virtual void NotifyRemoving(int index, object item) {
            if (CollectionOwner != null) {
                CollectionOwner.OnItemRemoving(this, index, item);
            }
        }

        protected virtual void NotifyRemoved(int index, object item) {
            if (CollectionOwner != null) {
                CollectionOwner.OnItemRemoved(this, index, item);
            }
        }

        protected virtual void NotifyInserting(int index, object item) {
            if (CollectionOwner != null) {
                CollectionOwner.OnItemInserting(this, index, item);
            }
        }

        protected virtual void NotifyInserted(int index, object item) {
            if (CollectionOwner != null) {
                CollectionOwner.OnItemInserted(this, index, item);
            }
        }

        protected virtual void NotifyClearing() {
            if (CollectionOwner != null) {
                CollectionOwner.BeginCollectionUpdate(this);
            }
        }

        protected virtual void NotifyCleared() {
            if (CollectionOwner != null) {
                CollectionOwner.EndCollectionUpdate(this);
            }
        }

        /// <summary>
        /// The item is read before removal so that both notifications receive the removed item and
        /// its former index.
        /// </summary>
        protected override void RemoveItemAt(int index) {
            object item = InnerList[index];
            NotifyRemoving(index, item);
            base.RemoveItemAt(index);
            NotifyRemoved(index, item);
        }

        protected override void InsertItem(int index, object item) {
            this.NotifyInserting(index, item);
            base.InsertItem(index, item);
            this.NotifyInserted(index, item);
        }

        /// <summary>
        /// As in OwnedCollectionBase, a clear is reported as one Begin/End update pair rather than
        /// as per-item removals.
        /// </summary>
        public override void ClearItems() {
            NotifyClearing();
            base.ClearItems();
            NotifyCleared();
        }

        [Browsable(false)]
        public object Owner {
            get {
                return owner;
            }
            internal set {
                owner = value;
            }
        }
    }

    /// <summary>
    /// FastList counterpart of OwnedCollection with the same single-owner and item-type rules. It
    /// has no replace hook, so only insert, remove and clear maintain the item back-references.
    /// </summary>
    [Singleton]
    internal class OwnedFastList : OwnedFastListBase {
        protected OwnedFastList() {
        }

        public OwnedFastList(ICollectionOwner owner) : base(owner) {
        }

        /// <summary>
        /// Detaches all items before the owner is told that the clear begins.
        /// </summary>
        protected override void NotifyClearing() {
            foreach (object item in InnerList) {
                IOwnedCollectionItem ownedItem = item as IOwnedCollectionItem;
                if (ownedItem != null) {
                    ownedItem.Owner = null;
                }
            }
            base.NotifyClearing();
        }

        /// <summary>
        /// Throwing here happens before base.InsertItem, so a rejected item is neither stored nor
        /// reported to the owner.
        /// </summary>
        protected override void NotifyInserting(int index, object item) {
            IOwnedCollectionItem ownedItem = item as IOwnedCollectionItem;
            if (ownedItem != null && ownedItem.Owner != null) {
                throw new Exception("The added item already has the owner.");
            }
            Type itemType = this.GetItemType();
            if (itemType != null && !itemType.IsInstanceOfType(item)) {
                throw new Exception(string.Format("Item of type [{0}] can't be added to the collection, item must be derived from [{1}].", item.GetType().FullName, itemType.FullName));
            }
            base.NotifyInserting(index, item);
        }

        protected override void NotifyInserted(int index, object item) {
            IOwnedCollectionItem ownedItem = item as IOwnedCollectionItem;
            if (ownedItem != null) {
                ownedItem.Owner = this;
            }
            base.NotifyInserted(index, item);
        }

        protected override void NotifyRemoved(int index, object item) {
            IOwnedCollectionItem ownedItem = item as IOwnedCollectionItem;
            if (ownedItem != null) {
                ownedItem.Owner = null;
            }
            base.NotifyRemoved(index, item);
        }

        /// <summary>
        /// Null accepts any item type; subclasses return a base type to restrict inserts.
        /// </summary>
        protected internal virtual Type GetItemType() {
            return null;
        }

        [Browsable(false)]
        public new ICollectionOwner Owner {
            get {
                return (ICollectionOwner)base.Owner;
            }
            internal set {
                base.Owner = value;
            }
        }
    }

    /// <summary>
    /// Abstract root of layout changes. Writing goes through ApplyChange and reading through
    /// ApplyAll; the other virtual members do nothing until a subclass overrides them.
    /// </summary>
    [ClassOptions(true)]
    [Singleton]
    internal abstract class LayoutChangeBase : ICloneable, ILayoutChangeTarget {
        /// <summary>
        /// Fixed state version number for layout changes.
        /// </summary>
        [EditorBrowsable ( EditorBrowsableState.Never )]
internal const int StateVersion  =  1;
        internal virtual void ApplyChange(ObjectWriter writer) {
        }

        /// <summary>
        /// Reads a sequence of flagged change sets. Each true flag is followed by one change set,
        /// and false ends the sequence. For example, the sequence true, set, true, set, false gives
        /// two ApplyChangeSet calls.
        /// </summary>
        internal virtual void ApplyAll(ReaderBase reader) {
            while (reader.ReadBool()) {
                this.ApplyChangeSet(reader);
            }
        }

        internal virtual void ApplyChangeSet(ReaderBase reader) {
        }

        internal virtual void ApplyToDocument(C1PrintDocument document) {
        }

        internal virtual void ApplyToDocumentPart(C1PrintDocument.PrintDocumentPart part) {
        }

        public virtual void CopyStateFrom(LayoutChangeBase source) {
        }

        /// <summary>
        /// Builds a new instance of the runtime type through its parameterless instance constructor
        /// of any visibility, then copies the state across. A subclass without such a constructor
        /// makes GetConstructor return null, and Invoke then throws.
        /// </summary>
        public LayoutChangeBase CloneChange() {
            LayoutChangeBase layoutChangeBase = (LayoutChangeBase) base.GetType().GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(null);
            layoutChangeBase.CopyStateFrom(this);
            return layoutChangeBase;
        }

        object ICloneable.Clone() {
            return this.CloneChange();
        }

        /// <summary>
        /// Serializing through the interface runs ApplyChange, and reading runs ApplyAll.
        /// </summary>
        void ILayoutChangeTarget.Write(ObjectWriter writer) {
            this.ApplyChange(writer);
        }

        void ILayoutChangeTarget.Read(ReaderBase reader) {
            this.ApplyAll(reader);
        }

        /// <summary>
        /// Protected, but still reachable by CloneChange because it searches non-public
        /// constructors.
        /// </summary>
        protected LayoutChangeBase() {
        }
    }
}
