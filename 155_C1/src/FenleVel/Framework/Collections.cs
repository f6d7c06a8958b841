// Written from its callers (the RDL object model of C1.FendaRio.Rdl2008): the owned and named collections of the
// print-document framework, which stand in none of this engine's parts.
using System;
using System.Collections;
using System.ComponentModel;
using C1.FenleVel.Serialization;

namespace C1.FenleVel
{
    /// <summary>
    /// The owner of an <see cref="OwnedCollection"/>: told before and after each change of the collection.
    /// </summary>
    public interface ICollectionOwner
    {
        void OnClear(object sender);
        void OnClearComplete(object sender);
        void OnInsert(object sender, int index, object item);
        void OnInsertComplete(object sender, int index, object item);
        void OnRemove(object sender, int index, object item);
        void OnRemoveComplete(object sender, int index, object item);
        void OnSet(object sender, int index, object oldValue, object newValue);
        void OnSetComplete(object sender, int index, object oldValue, object newValue);
    }

    /// <summary>
    /// An item that knows the collection holding it; the collection sets <see cref="Owner"/>.
    /// </summary>
    public interface IOwnedCollectionItem
    {
        object Owner { get; set; }
    }

    /// <summary>
    /// An item found by its name.
    /// </summary>
    public interface INamedItem
    {
        string Name { get; set; }
    }

    /// <summary>
    /// A collection whose items belong to it: an item is in one collection at most, of the type the collection
    /// allows, and the owner hears of every change.
    /// </summary>
    public class OwnedCollection : CollectionBase
    {
        [C1ParentReference]
        private object _owner;

        protected OwnedCollection()
        {
        }

        public OwnedCollection(ICollectionOwner owner)
        {
            _owner = owner;
        }

        [Browsable(false)]
        public ICollectionOwner Owner
        {
            get { return (ICollectionOwner)_owner; }
            internal set { _owner = value; }
        }

        protected internal virtual Type GetItemType()
        {
            return null;
        }

        private void CheckItem(object value)
        {
            IOwnedCollectionItem item = value as IOwnedCollectionItem;
            if (item != null && item.Owner != null)
                throw new Exception("The added item already has the owner.");
            CheckItemType(value);
        }

        private void CheckItemType(object value)
        {
            Type itemType = GetItemType();
            if (itemType != null && !itemType.IsInstanceOfType(value))
                throw new Exception(string.Format("Item of type [{0}] can't be added to the collection, item must be derived from [{1}].",
                    value == null ? "null" : value.GetType().FullName, itemType.FullName));
        }

        protected override void OnClear()
        {
            foreach (object value in InnerList)
            {
                IOwnedCollectionItem item = value as IOwnedCollectionItem;
                if (item != null)
                    item.Owner = null;
            }
            if (Owner != null)
                Owner.OnClear(this);
            base.OnClear();
        }

        protected override void OnClearComplete()
        {
            if (Owner != null)
                Owner.OnClearComplete(this);
            base.OnClearComplete();
        }

        protected override void OnInsert(int index, object value)
        {
            CheckItem(value);
            if (Owner != null)
                Owner.OnInsert(this, index, value);
            base.OnInsert(index, value);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            IOwnedCollectionItem item = value as IOwnedCollectionItem;
            if (item != null)
                item.Owner = this;
            if (Owner != null)
                Owner.OnInsertComplete(this, index, value);
            base.OnInsertComplete(index, value);
        }

        protected override void OnRemove(int index, object value)
        {
            if (Owner != null)
                Owner.OnRemove(this, index, value);
            base.OnRemove(index, value);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            IOwnedCollectionItem item = value as IOwnedCollectionItem;
            if (item != null)
                item.Owner = null;
            if (Owner != null)
                Owner.OnRemoveComplete(this, index, value);
            base.OnRemoveComplete(index, value);
        }

        protected override void OnSet(int index, object oldValue, object newValue)
        {
            CheckItem(newValue);
            if (Owner != null)
                Owner.OnSet(this, index, oldValue, newValue);
            base.OnSet(index, oldValue, newValue);
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            IOwnedCollectionItem item = oldValue as IOwnedCollectionItem;
            if (item != null)
                item.Owner = null;
            item = newValue as IOwnedCollectionItem;
            if (item != null)
                item.Owner = this;
            if (Owner != null)
                Owner.OnSetComplete(this, index, oldValue, newValue);
            base.OnSetComplete(index, oldValue, newValue);
        }

        protected object GetByIndex(int index)
        {
            return InnerList[index];
        }

        protected void SetByIndex(int index, object value)
        {
            List[index] = value;
        }

        public int Add(object item)
        {
            return List.Add(item);
        }

        /// <summary>The typed collections' Add and Remove (017's) go through these.</summary>
        protected int AddInt(object item)
        {
            return List.Add(item);
        }

        protected void RemoveInt(object item)
        {
            Remove(item);
        }

        protected void InsertInt(int index, object item)
        {
            List.Insert(index, item);
        }

        /// <summary>Appends a read item as it is, without the checks and owner notices (019's native reading).</summary>
        internal void AddToInnerList(object item)
        {
            InnerList.Add(item);
        }

        public void Insert(int index, object item)
        {
            List.Insert(index, item);
        }

        public void Remove(object item)
        {
            int index = IndexOf(item);
            if (index >= 0)
                RemoveAt(index);
        }

        public int IndexOf(object item)
        {
            return InnerList.IndexOf(item);
        }

        public bool Contains(object item)
        {
            return InnerList.Contains(item);
        }

        public void Exchange(int index1, int index2)
        {
            object tmp = InnerList[index1];
            InnerList[index1] = InnerList[index2];
            InnerList[index2] = tmp;
        }

        /// <summary>
        /// Adds an item read by the serializer, which has set the item's parent reference (this collection) already:
        /// with the checks and owner notices of <see cref="Add"/>; an item that registers itself once read (an
        /// <see cref="IC1SerializableObject"/>: an RDL report item adds itself to its report in AfterDeserialization) is
        /// appended without the owner's insert notices, its type checked.
        /// </summary>
        internal virtual int AddWhenDeserialize(object item)
        {
            IOwnedCollectionItem owned = item as IOwnedCollectionItem;
            if (item is IC1SerializableObject)
            {
                CheckItemType(item);
                int index = InnerList.Add(item);
                if (owned != null && owned.Owner == null)
                    owned.Owner = this;
                return index;
            }
            if (owned != null && owned.Owner == this)
                owned.Owner = null;
            return Add(item);
        }

        /// <summary>
        /// Replaces the items by clones of the source's items (each item must be <see cref="ICloneable"/>).
        /// </summary>
        public virtual void AssignFrom(OwnedCollection source)
        {
            Clear();
            foreach (object o in source.InnerList)
            {
                ICloneable c = o as ICloneable;
                if (c == null)
                    throw new Exception("Item of OwnedCollection does not support ICloneable interface.");
                Add(c.Clone());
            }
        }
    }

    /// <summary>
    /// An item of a <see cref="NamedCollection"/>: its name is unique in the collection. (017_C1's LayoutChange.cs
    /// holds an older copy of this class and of NamedCollection, without FindByName; this one joins its members.)
    /// </summary>
    public abstract class NamedCollectionItem : IOwnedCollectionItem, INamedItem, ICloneable
    {
        [System.Xml.Serialization.XmlAttribute("Name")]
        private string _name;
        private NamedCollection _collection;

        protected NamedCollectionItem()
        {
        }

        protected NamedCollectionItem(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
            set { SetName(value); }
        }

        /// <summary>Sets the name without the check for a name already used.</summary>
        protected void SetNameInt(string newName)
        {
            _name = newName;
        }

        protected virtual void SetName(string newName)
        {
            if (_name == newName)
                return;
            if (_collection != null && !string.IsNullOrEmpty(newName))
            {
                NamedCollectionItem other = _collection.FindByName(newName);
                if (other != null && other != this)
                    throw new Exception(string.Format("An item with the name \"{0}\" already exists.", newName));
            }
            _name = newName;
        }

        [Browsable(false)]
        public NamedCollection Collection
        {
            get { return _collection; }
        }

        [Browsable(false)]
        public NamedCollection Owner
        {
            get { return _collection; }
        }

        /// <summary>
        /// Copies the properties (not the name) of the source item.
        /// </summary>
        public virtual void AssignFrom(NamedCollectionItem source)
        {
        }

        public virtual object Clone()
        {
            NamedCollectionItem result = (NamedCollectionItem)Activator.CreateInstance(GetType(), true);
            result._name = _name;
            result.AssignFrom(this);
            return result;
        }

        public override string ToString()
        {
            return _name ?? base.ToString();
        }

        object IOwnedCollectionItem.Owner
        {
            get { return _collection; }
            set { _collection = (NamedCollection)value; }
        }
    }

    /// <summary>
    /// An owned collection of named items; names are compared without case.
    /// </summary>
    public class NamedCollection : OwnedCollection
    {
        protected NamedCollection()
        {
        }

        public NamedCollection(ICollectionOwner owner)
            : base(owner)
        {
        }

        protected internal override Type GetItemType()
        {
            return typeof(NamedCollectionItem);
        }

        protected override void OnInsert(int index, object value)
        {
            CheckNameFree(value);
            base.OnInsert(index, value);
        }

        /// <summary>A read item is refused when its name is taken, as <see cref="OnInsert"/> refuses it.</summary>
        internal override int AddWhenDeserialize(object item)
        {
            CheckNameFree(item);
            return base.AddWhenDeserialize(item);
        }

        private void CheckNameFree(object value)
        {
            NamedCollectionItem item = value as NamedCollectionItem;
            if (item != null && !string.IsNullOrEmpty(item.Name) && FindByName(item.Name) != null)
                throw new Exception(string.Format("An item with the name \"{0}\" already exists.", item.Name));
        }

        public NamedCollectionItem this[int index]
        {
            get { return (NamedCollectionItem)GetByIndex(index); }
            set { SetByIndex(index, value); }
        }

        public NamedCollectionItem this[string name]
        {
            get { return FindByName(name); }
        }

        public NamedCollectionItem FindByName(string name)
        {
            foreach (NamedCollectionItem item in InnerList)
                if (string.Compare(item.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
                    return item;
            return null;
        }

        public int IndexOfName(string name)
        {
            return string.IsNullOrEmpty(name) ? -1 : IndexOf(name);
        }

        public int IndexOf(string name)
        {
            for (int i = 0; i < InnerList.Count; i++)
                if (string.Compare(((NamedCollectionItem)InnerList[i]).Name, name, StringComparison.OrdinalIgnoreCase) == 0)
                    return i;
            return -1;
        }

        public bool Contains(string name)
        {
            return FindByName(name) != null;
        }

        /// <summary>
        /// A name not yet used in the collection: the prefix followed by the first free number.
        /// </summary>
        public string GetUniqueName(string prefix)
        {
            for (int i = 1; ; i++)
            {
                string name = prefix + i.ToString(System.Globalization.CultureInfo.InvariantCulture);
                if (FindByName(name) == null)
                    return name;
            }
        }
    }
}
