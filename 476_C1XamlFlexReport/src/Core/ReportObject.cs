// Written from its callers: the base of the report's objects (fields, sections, groups, data sources, paragraph
// items) and the collections that hold them; no file of this part declares them. Only the members the callers use.
using System;
using System.Collections;
using System.Collections.Generic;
#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
#else
using C1.Xaml.Document;
using C1.Xaml.Document.Serialization;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// The base class of the objects a report definition is made of: a name, the report it belongs to, a table of
    /// the properties it saves, and the change notification that marks the report definition as changed.
    /// </summary>
    public abstract class ReportObject : IC1Serializable
    {
        internal string _name;

        /// <summary>Gets or sets the name of the object.</summary>
        public virtual string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                    return;
                INamedList list = Collection;
                if (list != null)
                    list.CheckName(this, _name, value);
                _name = value;
                OnPropertyChanged();
            }
        }

        /// <summary>Gets the report the object belongs to.</summary>
        public virtual BraneLia ParentReport
        {
            get { return null; }
            internal set { }
        }

        /// <summary>The list whose names must stay unique (null where there is none).</summary>
        internal virtual INamedList Collection
        {
            get { return null; }
        }

        /// <summary>The table of the properties the object saves.</summary>
        internal abstract IC1PropsTable GetPropsTable();

#if WINFORMS
        /// <summary>The text a C1Report (legacy) definition keeps with the object (its Tag element).</summary>
        internal string _tag;

        /// <summary>Reads the object from a C1Report (legacy) definition's node; each kind reads what it has.</summary>
        internal virtual void Import(C1.Win.BeldaTor.Serialization.XmlNodeWrapperBase node)
        {
        }
#endif

        /// <summary>Marks the report definition as changed.</summary>
        public virtual void OnPropertyChanged()
        {
            BraneLia report = ParentReport;
            if (report != null)
                report.OnReportDefinitionChanged();
        }

        /// <summary>Creates an object of the same type.</summary>
        protected internal virtual ReportObject CreateSame()
        {
            return (ReportObject)Activator.CreateInstance(GetType());
        }

        /// <summary>Copies the properties of another object, the name too when <paramref name="assignName"/> is set.</summary>
        public virtual void AssignFrom(ReportObject source, bool assignName)
        {
            if (assignName && source != null)
                _name = source._name;
        }

        /// <summary>Returns the name.</summary>
        public override string ToString()
        {
            return _name ?? string.Empty;
        }

        #region IC1Serializable

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            GetPropsTable().Serialize(writer, this);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            GetPropsTable().Deserialize(reader, this);
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
            ReadProp(reader);
        }

        /// <summary>Reads a property the table does not know: it is skipped.</summary>
        internal virtual void ReadProp(C1ReaderBase reader)
        {
            // an unknown property is left unread, as the report objects do
        }

        #endregion

        /// <summary>The properties every report object saves: its name.</summary>
        internal class PropsTable<T> : C1PropsTable<T> where T : ReportObject
        {
            private const string c_Name = "Name";

            public PropsTable()
            {
                RegisterProp(c_Name,
                    (w, o) => w.WriteString(c_Name, o._name, null),
                    (r, o) => o._name = r.ReadString());
            }
        }
    }

    /// <summary>A report object whose name is unique in the list that holds it.</summary>
    public abstract class StrongNamedReportObject : ReportObject
    {
    }

    /// <summary>A list whose items are known by unique names.</summary>
    internal interface INamedList
    {
        /// <summary>Throws when <paramref name="newName"/> is taken by another item.</summary>
        void CheckName(object item, string oldName, string newName);
    }

    /// <summary>
    /// The base of the report's object collections: the report they belong to, and the internal add, remove,
    /// move and clear that each kind of collection implements over its own list.
    /// </summary>
    public abstract class ReportObjectCollection<TItem> : IEnumerable<TItem>, IList, IC1SerializableCollection
        where TItem : ReportObject
    {
        /// <summary>Gets the report the collection belongs to.</summary>
        public abstract BraneLia Report { get; }

        /// <summary>Gets the number of items.</summary>
        public abstract int Count { get; }

        /// <summary>Gets an item by index.</summary>
        public abstract TItem this[int index] { get; }

        /// <summary>Gets an item by name (null if there is none).</summary>
        public TItem this[string name]
        {
            get
            {
                int i = IndexOf(name);
                return i < 0 ? null : this[i];
            }
        }

        internal abstract bool InternalIsReadOnly();
        internal abstract void AddInt(TItem item);
        internal abstract void RemoveAtInt(int index);
        internal abstract void ClearInt();

        internal virtual void MoveInt(int index, int newIndex)
        {
            throw new NotSupportedException();
        }

        /// <summary>Adds an item read from a saved definition.</summary>
        internal virtual void SerializeAdd(object obj)
        {
            AddInt((TItem)obj);
        }

        void IC1SerializableCollection.Add(object obj)
        {
            SerializeAdd(obj);
        }

        internal virtual void InternalAdd(TItem item)
        {
            CheckReadOnly();
            AddInt(item);
            OnChanged();
        }

        internal void InternalRemoveAt(int index)
        {
            CheckReadOnly();
            RemoveAtInt(index);
            OnChanged();
        }

        internal void InternalClear()
        {
            CheckReadOnly();
            ClearInt();
            OnChanged();
        }

        internal void InternalMove(int index, int newIndex)
        {
            CheckReadOnly();
            MoveInt(index, newIndex);
            OnChanged();
        }

        private void CheckReadOnly()
        {
            if (InternalIsReadOnly())
                throw new NotSupportedException(Strings.CollectionIsReadOnly);
        }

        private void OnChanged()
        {
            BraneLia report = Report;
            if (report != null)
                report.OnReportDefinitionChanged();
        }

        /// <summary>Gets the index of the item with the name (case-insensitive), or -1.</summary>
        public int IndexOf(string name)
        {
            for (int i = 0; i < Count; i++)
                if (string.Equals(this[i].Name, name, StringComparison.OrdinalIgnoreCase))
                    return i;
            return -1;
        }

        /// <summary>Gets the index of the item with the name (case-insensitive), or -1.</summary>
        public int IndexByName(string name)
        {
            return IndexOf(name);
        }

        /// <summary>Gets the item with the name (case-insensitive), or null.</summary>
        public TItem FindByName(string name)
        {
            int i = IndexOf(name);
            return i < 0 ? null : this[i];
        }

        /// <summary>Gets the index of the item, or -1.</summary>
        public int IndexOf(TItem item)
        {
            for (int i = 0; i < Count; i++)
                if (this[i] == item)
                    return i;
            return -1;
        }

        /// <summary>Tells whether the collection holds the item.</summary>
        public bool Contains(TItem item)
        {
            return IndexOf(item) >= 0;
        }

        /// <summary>Replaces the items with copies of another collection's.</summary>
        internal void AssignFrom(ReportObjectCollection<TItem> source)
        {
            ClearInt();
            foreach (var item in source)
            {
                var copy = (TItem)item.CreateSame();
                copy.AssignFrom(item, true);
                AddInt(copy);
            }
        }

        #region IList (the serializer writes and reads the collection through it)

        bool IList.IsReadOnly { get { return InternalIsReadOnly(); } }
        bool IList.IsFixedSize { get { return false; } }
        object IList.this[int index] { get { return this[index]; } set { throw new NotSupportedException(); } }
        int IList.Add(object value) { SerializeAdd(value); return Count - 1; }
        void IList.Clear() { ClearInt(); }
        bool IList.Contains(object value) { return value is TItem item && Contains(item); }
        int IList.IndexOf(object value) { return value is TItem item ? IndexOf(item) : -1; }
        void IList.Insert(int index, object value) { throw new NotSupportedException(); }
        void IList.Remove(object value) { int i = ((IList)this).IndexOf(value); if (i >= 0) RemoveAtInt(i); }
        void IList.RemoveAt(int index) { RemoveAtInt(index); }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return this; } }
        void ICollection.CopyTo(Array array, int index)
        {
            for (int i = 0; i < Count; i++)
                array.SetValue(this[i], index + i);
        }

        #endregion

        /// <summary>Enumerates the items.</summary>
        public IEnumerator<TItem> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A list of report objects whose names are unique.</summary>
    public abstract class ReportObjectNamedList<TItem> : ReportObjectList<TItem>, INamedList where TItem : ReportObject
    {
        void INamedList.CheckName(object item, string oldName, string newName)
        {
            for (int i = 0; i < Count; i++)
                if (!ReferenceEquals(this[i], item) && string.Equals(this[i].Name, newName, StringComparison.OrdinalIgnoreCase))
                    throw new ArgumentException(string.Format(Strings.DuplicateName, newName));
        }
    }

    /// <summary>An owned collection of a report's items, which knows the report it belongs to.</summary>
    public abstract class ReportOwnedCollection<TItem> : OwnedCollection<TItem> where TItem : IOwnedObject, ICloneableObject
    {
        /// <summary>Gets the report the collection belongs to.</summary>
        public abstract BraneLia Report { get; }
    }

    /// <summary>A collection of a report's named items, which knows the report it belongs to.</summary>
    public abstract class ReportNamedCollection<TItem> : NamedCollection<TItem> where TItem : NamedObject
    {
        /// <summary>Gets the report the collection belongs to.</summary>
        public abstract BraneLia Report { get; }
    }
}
