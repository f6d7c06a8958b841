/*
 * Base of the RTF object tree. Each object keeps a link to its owner, and the properties here walk
 * that chain upward to find the document, the enclosing cell, shape or paragraph, or an owner of
 * an exact type. Subclasses supply four Read/Write methods, for RTF and for XML, and may extend
 * Reset and BeforeWrite. ToString renders an object as RTF by writing it into a memory buffer.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace C1.C1Rtf.Objects
{
    public abstract class RtfObject : ICloneable
    {
        private RtfObject _owner;

        #region ** object creator

        // prevent to crate instanse out of namespace
        internal RtfObject() : this(null) { }
        internal RtfObject(RtfObject owner)
        {
            _owner = owner;
        }

        #endregion

        #region ** interface implementations

        // ICloneable
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion

        #region ** object model

        public virtual bool IsEmpty
        {
            get { return false; }
        }

        public RtfObject Owner
        {
            get { return _owner; }
            internal set { _owner = value; }
        }

        public virtual C1RtfDocument Document
        {
            get
            {
                // Starts at the owner, not the object itself; with no RtfInnerDocument above, the
                // shared C1RtfDocument.DefaultDocument is returned.
                for (var item = _owner; item != null; item = item._owner)
                    if (item is RtfInnerDocument)
                        return ((RtfInnerDocument)item).Document;

                return C1RtfDocument.DefaultDocument;
            }
        }

        public bool BreakLine
        {
            get
            {
                // Depends only on type: true for RtfParagraph and RtfTable, including subclasses.
                return (this is RtfParagraph) || (this is RtfTable);
            }
        }

        public RtfCell CellOwner
        {
            get
            {
                for (var item = _owner; item != null; item = item._owner)
                {
                    if (item is RtfCell)
                        return (RtfCell)item;

                    // A section ends the search, so a cell above a section is never returned.
                    if (item is RtfSection)
                        break;
                }

                return null;
            }
        }

        public RtfShape ShapeOwner
        {
            get
            {
                for (var item = _owner; item != null; item = item._owner)
                    if (item is RtfShape)
                        return (RtfShape)item;

                return null;
            }
        }

        public RtfParagraph ParagraphOwner
        {
            get
            {
                for (var item = _owner; item != null; item = item._owner)
                {
                    if (item is RtfParagraph)
                        return (RtfParagraph)item;

                    // A cell or section ends the search, so a paragraph above either of them is
                    // not returned.
                    if (item is RtfCell || item is RtfSection)
                        break;
                }

                return null;
            }
        }

        public virtual RtfObject Clone()
        {
            var obj = (RtfObject)this.MemberwiseClone();
            // MemberwiseClone is shallow, so reference fields stay shared with the source.
            // Clearing the owner leaves the copy detached until a collection sets it again.
            obj._owner = null;
            return obj;
        }

        #endregion

        #region ** object operations

        abstract internal void Read(RtfReader reader);
        abstract internal void Write(RtfWriter writer);
        abstract internal void Read(XmlReader reader);
        abstract internal void Write(XmlWriter writer);

        virtual internal void Reset()
        {
        }

        internal RtfObject GetNearOwner(Type type)
        {
            if (type == null)
                return null;

            // GetType is compared exactly, so owners of a subclass of type do not match.
            for (var item = _owner; item != null; item = item._owner)
                if (item.GetType() == type)
                    return item;

            return null;
        }

        internal int GetCountOwners(Type type)
        {
            int count = 0;
            // A null type counts every owner: an object with three owners above it gives 3.
            for (var item = _owner; item != null; item = item._owner)
                if (type == null || item.GetType() == type)
                    count++;
            return count;
        }

        virtual internal void BeforeWrite(C1RtfDocument document)
        {
        }

        public override string ToString()
        {
            var document = this.Document;

            if (document == null)
                return base.ToString();

            using (var ms = new MemoryStream())
            using (var rw = new RtfWriter(document, ms))
            {
                this.Write(rw);
                // Bytes are decoded as ASCII, so any byte above 127 becomes '?'.
                return new string(Encoding.ASCII.GetChars(ms.ToArray()));
            }
        }

        #endregion
    }
}
