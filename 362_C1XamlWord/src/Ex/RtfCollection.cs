// The base of the object model's collections (RtfContent, RtfCellCollection, RtfRowCollection,
// RtfColorCollection): an RtfObject that holds an ordered list of objects, owns each object added to it and
// remembers the last one touched. No UWP part declares it (types.tsv); written from its subclasses and callers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Xaml.Word.Objects
{
    /// <summary>
    /// The base of the model's objects that have an RTF form only (fonts, styles, lists, columns, summary
    /// information, headers and footers): their XML and plain-text forms are empty.
    /// </summary>
    public abstract class RtfModelObject : RtfObject
    {
        internal RtfModelObject()
        {
        }

        internal RtfModelObject(RtfObject owner)
            : base(owner)
        {
        }

        internal override void Read(System.Xml.XmlReader reader)
        {
        }

        internal override void Write(System.Xml.XmlWriter writer)
        {
        }

        internal override void Read(System.IO.TextReader reader)
        {
        }

        internal override void Write(System.IO.TextWriter writer)
        {
        }
    }

    /// <summary>
    /// An ordered collection of <see cref="RtfObject"/> items that owns its items.
    /// </summary>
    public abstract class RtfCollection : RtfObject, IEnumerable
    {
        readonly List<RtfObject> _list = new List<RtfObject>();
        RtfObject _current;

        internal RtfCollection(RtfObject owner)
            : base(owner)
        {
        }

        /// <summary>Gets the number of items.</summary>
        public int Count
        {
            get { return _list.Count; }
        }

        /// <summary>Gets the item last added or read by index; the owner while none was.</summary>
        public RtfObject Current
        {
            get { return _current ?? Owner; }
        }

        /// <summary>Gets or sets the item at an index.</summary>
        public virtual RtfObject this[int index]
        {
            get
            {
                var item = _list[index];
                if (item != null)
                    _current = item;
                return item;
            }
            set
            {
                if (_list[index] != value && OnValidate(value))
                {
                    _list[index] = value;
                    OnAdded(value);
                    _current = value;
                }
            }
        }

        internal List<RtfObject> List
        {
            get { return _list; }
        }

        /// <summary>Adds an item at the end; the collection becomes its owner.</summary>
        public void Add(RtfObject obj)
        {
            if (OnValidate(obj))
            {
                _list.Add(obj);
                OnAdded(obj);
                _current = obj;
            }
        }

        /// <summary>Inserts an item at an index; the collection becomes its owner.</summary>
        public void Insert(int index, RtfObject obj)
        {
            if (OnValidate(obj))
            {
                _list.Insert(index, obj);
                OnAdded(obj);
                _current = obj;
            }
        }

        /// <summary>Removes all items.</summary>
        public virtual void Clear()
        {
            _list.Clear();
            _current = null;
        }

        public bool Contains(RtfObject obj)
        {
            return _list.Contains(obj);
        }

        public int IndexOf(RtfObject obj)
        {
            return _list.IndexOf(obj);
        }

        public void Remove(RtfObject obj)
        {
            if (_list.Remove(obj))
                OnRemoved(obj);
        }

        public void RemoveAt(int index)
        {
            var obj = _list[index];
            _list.RemoveAt(index);
            OnRemoved(obj);
        }

        public IEnumerator GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        /// <summary>Copies the collection and its items for another owner.</summary>
        public abstract RtfCollection Clone(RtfObject owner);

        /// <summary>Copies the collection for the same owner.</summary>
        public override RtfObject Clone()
        {
            return Clone(Owner);
        }

        /// <summary>A collection with no items is empty.</summary>
        public override bool IsEmpty
        {
            get { return _list.Count == 0; }
        }

        /// <summary>Checks an item before it is added and makes the collection its owner; null is refused.</summary>
        internal virtual bool OnValidate(RtfObject obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj", "Need a real RTF object.");
            obj.Owner = this;
            return true;
        }

        // A collection has no XML or plain-text form of its own unless a subclass gives it one.
        internal override void Read(System.Xml.XmlReader reader)
        {
        }

        internal override void Write(System.Xml.XmlWriter writer)
        {
        }

        internal override void Read(System.IO.TextReader reader)
        {
        }

        internal override void Write(System.IO.TextWriter writer)
        {
        }

        /// <summary>
        /// Reads a table group whose entries are groups of their own ({\fonttbl{...}{...}}, {\stylesheet{...}}): at
        /// each entry's opening brace <paramref name="readEntry"/> reads it to its end and gives the item to add.
        /// </summary>
        internal void ReadEntries(RtfReader reader, Func<RtfReader, RtfObject> readEntry)
        {
            int depth = reader.Depth;
            while (reader.Read(true))
            {
                var group = reader.Element as RtfGroupElement;
                if (group == null)
                    continue;
                if (group.Closed)
                {
                    if (depth > reader.Depth)
                        return;
                    continue;
                }
                var entry = readEntry(reader);
                if (entry != null)
                    Add(entry);
            }
        }

        /// <summary>Prepares the items for writing (their fonts and colours join the document's tables).</summary>
        internal override void BeforeWrite(ElbeLioDocument document)
        {
            foreach (RtfObject obj in _list)
                obj.BeforeWrite(document);
        }

        internal virtual void OnAdded(RtfObject obj)
        {
        }

        internal virtual void OnRemoved(RtfObject obj)
        {
            if (obj != null && obj.Owner == this)
                obj.Owner = null;
            if (_current == obj)
                _current = null;
        }
    }
}
