using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>
    /// The collection of the bookmarks.
    /// </summary>
    public class RtfBookmarkCollection : IEnumerable
    {
        /// <summary>
        /// _list keeps document order, and _hash maps each start bookmark's name to its position in
        /// _list.
        /// </summary>
        internal RtfBookmarkCollection()
        {
            _list = new List<RtfBookmark>();
            _hash = new Dictionary<string, int>();
        }

        #region IEnumerable Members

        /// <summary>
        /// Returns a <see cref="System.Collections.IEnumerator">
        /// enumerator</see> that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="System.Collections.IEnumerator">
        /// enumerator</see> that iterates through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Gets or sets element by index.
        /// </summary>
        public virtual RtfBookmark this[int index]
        {
            get
            {
                return _list[index];
            }
            // The old item's name is unmapped and the new item's name is mapped to this index.
            set
            {
                if (_list[index] != value && this.Validate(value))
                {
                    _hash.Remove(_list[index].Name);
                    _hash[value.Name] = index;
                    _list[index] = value;
                }
            }
        }

        /// <summary>
        /// Gets the number of elements actually contained in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                return _list.Count;
            }
        }

        /// <summary>
        /// Gets element by name.
        /// </summary>
        public virtual RtfBookmark this[string name]
        {
            get
            {
                if (_hash.ContainsKey(name))
                    return _list[_hash[name]];
                return null;
            }
        }

        /// <summary>
        /// Adds an object to the end of the array list.
        /// </summary>
        /// <param name="obj">The bookmark to add.</param>
        /// <returns>Bookmark index in the collection.</returns>
        /// <seealso cref="RtfBookmark"/>
        public int Add(RtfBookmark obj)
        {
            // A duplicate start or any end bookmark is not stored. The index of the existing start
            // with that name is returned instead.
            if (!this.Validate(obj))
                return _hash[obj.Name];
            int index = (int)_list.Count;
            _list.Add(obj);
            _hash[obj.Name] = index;
            return index;
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        public void Clear()
        {
            _list.Clear();
            _hash.Clear();
        }

        /// <summary>
        /// Determines whether a bookmark is in the collection.
        /// </summary>
        /// <param name="obj">The bookmark to locate in the array list.</param>
        /// <returns>true, if the bookmark is found in the collection;
        /// otherwise, false.</returns>
        public bool Contains(RtfBookmark obj)
        {
            return _list.Contains(obj);
        }

        /// <summary>
        /// Determines whether a bookmark is in the collection.
        /// </summary>
        /// <param name="name">The bookmark name to locate in the array list.</param>
        /// <returns>true, if the bookmark is found in the collection;
        /// otherwise, false.</returns>
        public bool Contains(string name)
        {
            return _hash.ContainsKey(name);
        }

        /// <summary>
        /// Returns the zero-based index of obj.
        /// </summary>
        /// <param name="obj">The bookmark to locate in the array list.</param>
        /// <returns>The zero-based index of obj in the entire collection,
        /// if found; otherwise, -1.</returns>
        public int IndexOf(RtfBookmark obj)
        {
            return _list.IndexOf(obj);
        }

        /// <summary>
        /// Returns the zero-based index of bookmark.
        /// </summary>
        /// <param name="name">The bookmark name to locate in the
        /// array list.</param>
        /// <returns>The zero-based index of bookmark in the collection,
        /// if found; otherwise, -1.</returns>
        public int IndexOf(string name)
        {
            if (_hash.ContainsKey(name))
                return _hash[name];
            return -1;
        }

        /// <summary>
        /// Inserts bookmark into the collection at the specified
        /// index.
        /// </summary>
        /// <param name="index">The zero-based index at which bookmark
        /// should be inserted.</param>
        /// <param name="obj">The bookmark to insert.</param>
        /// <remarks>
        /// This method adds bookmark into the collection so that it
        /// appears in the collection at the specified index.
        /// </remarks>
        public void Insert(int index, RtfBookmark obj)
        {
            // Inserting shifts the indexes stored in _hash for the items after it.
            if (Validate(obj))
            {
                _list.Insert(index, obj);
                ShiftIndexes(index, 1);
                _hash[obj.Name] = index;
            }
        }

        /// <summary>
        /// Removes bookmark from the collection.
        /// </summary>
        /// <param name="obj">The bookmark to remove from the array list.</param>
        public void Remove(RtfBookmark obj)
        {
            // The name is removed from the map, and the indexes of the items after it are
            // shifted.
            int index = _list.IndexOf(obj);
            if (index >= 0)
                RemoveAt(index);
            else
                _hash.Remove(obj.Name);
        }

        /// <summary>
        /// Removes element from the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the element
        /// to remove.</param>
        public void RemoveAt(int index)
        {
            _hash.Remove(_list[index].Name);
            _list.RemoveAt(index);
            ShiftIndexes(index + 1, -1);
        }

        void ShiftIndexes(int from, int delta)
        {
            foreach (string key in new List<string>(_hash.Keys))
                if (_hash[key] >= from)
                    _hash[key] += delta;
        }

        /// <summary>
        /// Returns true only for a new start or another bookmark type. End bookmarks are never
        /// stored, and are instead linked as the Pair of their start.
        /// </summary>
        bool Validate(RtfBookmark value)
        {
            if (value is RtfBookmarkStart && _hash.ContainsKey(value.Name))
                return false;
            if (value is RtfBookmarkEnd)
            {
                // An end bookmark needs its start registered first, so start bookmarks must be
                // added before their matching ends.
                if (!_hash.ContainsKey(value.Name))
                    throw new FormatException("Try add end bookmark without start bookmark.");
                int index = _hash[value.Name];
                RtfBookmarkStart start = (RtfBookmarkStart)_list[index];
                if (start.Pair != value || value.Pair != start)
                {
                    // Re-linking is allowed while either side is still unpaired. Two different
                    // pairs that are both already set are rejected.
                    if (start.Pair != null && value.Pair != null)
                        throw new FormatException("Try add end bookmark some once.");
                    start.Pair = value;
                    value.Pair = start;
                }
                return false;
            }
            return true;
        }

        #region Object model

        List<RtfBookmark> _list;
        Dictionary<string, int> _hash;

        #endregion
    }

    /// <summary>
    /// Another the bookmark template.
    /// </summary>
    public abstract class RtfBookmark : RtfObject, IDocumentContent, IParagraphContent
    {
        string _name;

        internal RtfBookmark(string name)
        {
            _name = name;
        }

        internal RtfBookmark(RtfObject owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Gets or sets bookmark name.
        /// </summary>
        public string Name
        {
            get
            {
                // An unnamed bookmark reports an empty name, which counts as IsEmpty.
                if (_name == null)
                    return "";
                return _name;
            }

            internal set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Pair bookmark.
        /// </summary>
        public RtfBookmark Pair
        {
            get;
            internal set;
        }

        /// <summary>
        /// Identifier of the bookmark.
        /// </summary>
        internal int Identifier
        {
            get;
            set;
        }

        /// <summary>
        /// Determines empty bookmark.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                return this.Name.Length == 0;
            }
        }

        /// <summary>
        /// Reads until the group that was open at entry closes. The last non-empty text becomes the
        /// name, and formatting words are passed to the shared formatter.
        /// </summary>
        internal override void Read(RtfReader reader)
        {
            int depth = reader.Depth;
            while (reader.Read(false, false))
                switch (reader.ElementType)
                {
                    case RtfElementType.TextAttribute:
                        if (reader.Value != "")
                            _name = reader.Value;
                        break;

                    case RtfElementType.NameAttribure:
                        RtfInnerDocument.RtfFormat(reader);
                        break;

                    case RtfElementType.NumberAttribure:
                        {
                            RtfNumberElement element = (RtfNumberElement)reader.Element;
                            RtfInnerDocument.RtfFormat(reader);
                        }
                        break;

                    case RtfElementType.OrdinaryGroup:
                    case RtfElementType.SpecificGroup:
                        RtfGroupElement group = (RtfGroupElement)reader.Element;
                        if (depth > reader.Depth && group.Closed)
                            return;
                        break;

                    case RtfElementType.NewLine:
                    case RtfElementType.Semicolon:
                        break;

                    default:
                        RtfInnerDocument.RtfFormat(reader);
                        break;
                }
        }
    }

    /// <summary>
    /// Contains start bookmark object.
    /// </summary>
    public class RtfBookmarkStart : RtfBookmark
    {
        public RtfBookmarkStart(string name)
            : base(name)
        {
        }

        internal RtfBookmarkStart(RtfObject owner)
            : base(owner)
        {
        }

        internal override void Write(RtfWriter writer)
        {
            // Writes the ignorable destination {\*\bkmkstart name}.
            writer.WriteStartSpecificGroup();
            writer.WriteName("bkmkstart");
            writer.WriteText(this.Name);
            writer.WriteEndGroup();
        }

        internal override void Read(XmlReader reader)
        {
        }

        internal override void Write(XmlWriter writer)
        {
            string wordMLNamespace = "http://schemas.microsoft.com/office/word/2003/wordml";
            // The WordML id is one plus the start's index in the document list, so the start and
            // end elements of a pair share one id. A name not in the list gives 0.
            int id = 1 + this.Document.Inner.Bookmarks.IndexOf(this.Name);
            writer.WriteStartElement("aml", "annotation", wordMLNamespace);
            writer.WriteAttributeString("aml", "id", wordMLNamespace, id.ToString());
            writer.WriteAttributeString("w", "type", wordMLNamespace, "Word.Bookmark.Start");
            writer.WriteAttributeString("w", "name", wordMLNamespace, this.Name);
            writer.WriteEndElement();
        }

        internal override void Read(TextReader reader)
        {
        }

        internal override void Write(TextWriter writer)
        {
        }
    }

    /// <summary>
    /// Contains end bookmark object.
    /// </summary>
    public class RtfBookmarkEnd : RtfBookmark
    {
        public RtfBookmarkEnd(string name)
            : base(name)
        {
        }

        internal RtfBookmarkEnd(RtfObject owner)
            : base(owner)
        {
        }

        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartSpecificGroup();
            writer.WriteName("bkmkend");
            writer.WriteText(this.Name);
            writer.WriteEndGroup();
        }

        internal override void Read(XmlReader reader)
        {
        }

        internal override void Write(XmlWriter writer)
        {
            string wordMLNamespace = "http://schemas.microsoft.com/office/word/2003/wordml";
            int id = 1 + this.Document.Inner.Bookmarks.IndexOf(this.Name);
            writer.WriteStartElement("aml", "annotation", wordMLNamespace);
            writer.WriteAttributeString("aml", "id", wordMLNamespace, id.ToString());
            writer.WriteAttributeString("w", "type", wordMLNamespace, "Word.Bookmark.End");
            writer.WriteEndElement();
        }

        internal override void Read(TextReader reader)
        {
        }

        internal override void Write(TextWriter writer)
        {
        }
    }
}
