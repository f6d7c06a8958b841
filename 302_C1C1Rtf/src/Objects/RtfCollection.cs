using System;
using System.Collections;
using System.Collections.Generic;

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
{
    using C1RtfDocument = C1.Xaml.Word.ElbeLioDocument;
#elif ELBELIO
namespace C1.ElbeLio.Objects
{
    using C1RtfDocument = C1.ElbeLio.ElbeLioDocument;
#else
namespace C1.C1Rtf.Objects
{
#endif
    /// <summary>
    /// Ordered child list that sets each item's owner and tracks the last item touched as Current.
    /// </summary>
    public abstract class RtfCollection : RtfObject, IEnumerable
    {
        #region ** fields

        private List<RtfObject> _list;
        private RtfObject _current;

        #endregion

        #region ** object creator

        // prevent to crate instanse out of namespace
        internal RtfCollection(RtfObject owner)
            : base(owner)
        {
            _list = new List<RtfObject>();
        }

        #endregion

        #region ** object model

        public int Count
        {
            get { return _list.Count; }
        }

        public RtfObject Current
        {
            // Before any item is touched, Current is the collection's owner.
            get { return _current == null ? this.Owner : _current; }
        }

        public virtual RtfObject this[int index]
        {
            get
            {
                // Reading an item by index also moves Current to it.
                var item = _list[index];
                if (item != null)
                    _current = item;
                return item;
            }
            set
            {
                var item = _list[index];
                if (item != null)
                    _current = item;

                if (item != value)
                 if (this.OnValidate(value))
                            _current = _list[index] = value;
            }
        }

        internal List<RtfObject> List
        {
            get { return _list; }
        }

        #endregion

        #region ** object operations

        public void Add(RtfObject obj)
        {
            if (this.OnValidate(obj))
            {
                _list.Add(obj);
                this.OnAdded(obj);
                _current = obj;
            }
        }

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

        public void Insert(int index, RtfObject obj)
        {
            if (this.OnValidate(obj))
            {
                _list.Insert(index, obj);
                this.OnAdded(obj);
                _current = obj;
            }
        }

        public void Remove(RtfObject obj)
        {
            _list.Remove(obj);
            this.OnRemoved(obj);
        }

        public void RemoveAt(int index)
        {
            // The indexer is used on purpose so Current moves to the removed item. Current still
            // points at that item after removal.
            var obj = this[index];
            _list.RemoveAt(index);
            this.OnRemoved(obj);
        }

        public IEnumerator GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        public abstract RtfCollection Clone(RtfObject owner);
#if WINDOWS_UWP || ELBELIO

        /// <summary>Copies the collection for the same owner.</summary>
        public override RtfObject Clone()
        {
            return Clone(Owner);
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
#endif

        #endregion

        #region ** object operations

        public override bool IsEmpty
        {
            get { return _list.Count == 0; }
        }

        internal virtual bool OnValidate(RtfObject obj)
        {
            if (obj == null)
                throw new ArgumentException("Need real RTF object.");

            // Validation sets the owner of obj, so this side effect happens even if a subclass
            // then rejects it.
            obj.Owner = this;
            return true;
        }

        internal virtual void OnAdded(RtfObject obj)
        {
        }

        internal virtual void OnRemoved(RtfObject obj)
        {
        }

        internal override void Reset()
        {
            base.Reset();
            this.Clear();
        }

        internal override void BeforeWrite(C1RtfDocument document)
        {
            foreach (var item in _list)
            {
                item.BeforeWrite(document);
                // Bookmarks are collected into the document list before writing; the XML ids are
                // derived from this list.
                if (item is RtfBookmark)
                    document.Inner.Bookmarks.Add((RtfBookmark)item);
            }
        }

        #endregion
    }
}
