// Written from the callers (078's DocumentObject, DictionaryItem, Dictionary, DocumentObjectCollection; 443's Parameter,
// ParameterCollection, Layout's PageLayout and PageLayouts): objects that belong to one owner, objects with a name
// their owner keeps unique, and the collections that own them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace C1.Win.BeldaTor
{
    /// <summary>An object with one owner; a derived class may refuse an owner in <see cref="SetOwner"/>.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class OwnedObject : IOwnedObject, ICloneableObject
    {
        object _owner;

        public object Owner
        {
            get { return _owner; }
            internal set
            {
                if (_owner != value)
                    SetOwner(value);
            }
        }

        protected virtual void SetOwner(object value)
        {
            _owner = value;
        }

        // the owning collections set the owner through the interface, past SetOwner's checks
        object IOwnedObject.Owner { get { return _owner; } set { _owner = value; } }

        public abstract object CreateSame();
        public abstract void AssignFrom(object source);
    }

    /// <summary>An owned object with a name; its owner, if it keeps names, checks a new one first.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class NamedObject : OwnedObject, INamedObject
    {
        string _name;

        protected virtual void SetName(string value)
        {
            var owner = Owner as INamedObjectOwner;
            if (owner != null)
                owner.CheckName(this, _name, value);
            _name = value;
        }

        /// <summary>A copy of the object made through CreateSame and AssignFrom.</summary>
        public NamedObject Clone()
        {
            var result = (NamedObject)CreateSame();
            result.AssignFrom(this);
            return result;
        }

        [DefaultValue(null)]
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                    SetName(value);
            }
        }
    }

    /// <summary>A collection that owns its items: an item can be in one collection at a time.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OwnedCollection<TItem> : Collection<TItem>, IOwnedObject, ICloneableObject
        where TItem : IOwnedObject, ICloneableObject
    {
        object _owner;

        public object Owner
        {
            get { return _owner; }
            internal set
            {
                if (_owner != value)
                    SetOwner(value);
            }
        }

        protected virtual void SetOwner(object value)
        {
            _owner = value;
        }

        object IOwnedObject.Owner { get { return _owner; } set { _owner = value; } }

        protected override void ClearItems()
        {
            foreach (var item in this)
                if (item != null)
                    item.Owner = null;
            base.ClearItems();
        }

        protected override void InsertItem(int index, TItem item)
        {
            CheckFree(item);
            base.InsertItem(index, item);
            if (item != null)
                item.Owner = this;
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            if (item != null)
                item.Owner = null;
        }

        protected override void SetItem(int index, TItem item)
        {
            CheckFree(item);
            var old = this[index];
            base.SetItem(index, item);
            if (item != null)
                item.Owner = this;
            if (old != null)
                old.Owner = null;
        }

        static void CheckFree(TItem item)
        {
            if (item != null && item.Owner != null)
                throw new Exception(DevStrings.ItemAlreadyHasOwner);
        }

        public virtual object CreateSame()
        {
            return Activator.CreateInstance(GetType(), true);
        }

        /// <summary>Replaces the items with copies of <paramref name="source"/>'s.</summary>
        public virtual void AssignFrom(object source)
        {
            Clear();
            foreach (var item in (OwnedCollection<TItem>)source)
                Add(CopyOf(item));
        }

        internal static TItem CopyOf(TItem item)
        {
            var dest = (TItem)item.CreateSame();
            dest.AssignFrom(item);
            return dest;
        }
    }

    /// <summary>An owned collection whose items' names are unique; items without a name are allowed.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class NamedCollection<TItem> : OwnedCollection<TItem>, INamedObjectOwner
        where TItem : INamedObject, IOwnedObject, ICloneableObject
    {
        readonly Dictionary<string, TItem> _names = new Dictionary<string, TItem>();

        protected override void ClearItems()
        {
            base.ClearItems();
            _names.Clear();
        }

        protected override void InsertItem(int index, TItem item)
        {
            if (item != null && item.Owner == null)
                CheckName(item, null, item.Name);
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            if (item != null && !string.IsNullOrEmpty(item.Name))
                _names.Remove(item.Name);
        }

        protected override void SetItem(int index, TItem item)
        {
            var old = this[index];
            if (old != null && !string.IsNullOrEmpty(old.Name))
                _names.Remove(old.Name);
            if (item != null && item.Owner == null)
                CheckName(item, null, item.Name);
            base.SetItem(index, item);
        }

        /// <summary>Refuses a name another item has; else records it in place of the old one.</summary>
        public virtual void CheckName(INamedObject item, string oldName, string newName)
        {
            if (!string.IsNullOrEmpty(newName))
            {
                TItem other;
                if (_names.TryGetValue(newName, out other) && !ReferenceEquals(other, item))
                    throw new Exception(string.Format(DevStrings.NameAlreadyExists, newName));
                _names[newName] = (TItem)item;
            }
            if (!string.IsNullOrEmpty(oldName))
                _names.Remove(oldName);
        }

        public int IndexOfName(string name)
        {
            var item = FindByName(name);
            return item == null ? -1 : IndexOf(item);
        }

        public TItem FindByName(string name)
        {
            TItem item;
            if (string.IsNullOrEmpty(name) || !_names.TryGetValue(name, out item))
                return default(TItem);
            return item;
        }

        public override void AssignFrom(object source)
        {
            Clear();
            foreach (var item in (NamedCollection<TItem>)source)
            {
                var dest = CopyOf(item);
                dest.Name = item.Name;
                Add(dest);
            }
        }

        public TItem this[string name]
        {
            get { return FindByName(name); }
        }
    }
}
