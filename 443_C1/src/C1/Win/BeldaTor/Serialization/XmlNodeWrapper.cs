// Written from the callers (443's C1XmlNodeReader walks elements through it; 078's C1LinkTarget.Parse reads an encoded
// target through XDocumentWrapper.FromBase64; 371's BraneLia finds a file's reports by element paths and 476's
// BraneLia reads a definition from a stream, a string or a file): an XML element as the library's reader sees it, over
// System.Xml.Linq, and the document it is in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace C1.Win.BeldaTor.Serialization
{
    /// <summary>A node of an XML tree: its name, attributes, text and element neighbours.</summary>
    public abstract class XmlNodeWrapperBase
    {
        public abstract string GetName();
        /// <summary>The attribute's value, or null.</summary>
        public abstract string GetAttr(string name);
        public abstract string GetInnerText();
        /// <summary>The parent element, or null at the top.</summary>
        public abstract XmlNodeWrapperBase GetParent();
        /// <summary>The first child element, or null.</summary>
        public abstract XmlNodeWrapperBase GetFirstChild();
        /// <summary>The next sibling element, or null.</summary>
        public abstract XmlNodeWrapperBase GetNextSibling();

        /// <summary>The elements at a path of child element names ("Reports/Report/Name"), in document order.</summary>
        public IList<XmlNodeWrapperBase> SelectNodes(string path)
        {
            var level = new List<XmlNodeWrapperBase> { this };
            foreach (var name in path.Split('/'))
            {
                var next = new List<XmlNodeWrapperBase>();
                foreach (var n in level)
                    for (var c = n.GetFirstChild(); c != null; c = c.GetNextSibling())
                        if (c.GetName() == name)
                            next.Add(c);
                level = next;
            }
            return level;
        }

        /// <summary>The first element at a path of child element names, or null.</summary>
        public XmlNodeWrapperBase SelectSingleNode(string path)
        {
            var nodes = SelectNodes(path);
            return nodes.Count == 0 ? null : nodes[0];
        }
    }

    /// <summary>An XML document: its document node and the file it was read from, if any.</summary>
    public abstract class XmlDocumentWrapperBase
    {
        /// <summary>The document node (its first child is the root element).</summary>
        public abstract XmlNodeWrapperBase Root { get; }

        /// <summary>The file the document was read from, or null.</summary>
        public string FileName { get; protected set; }

        /// <summary>Where the document came from (its file name), for messages.</summary>
        public string BaseURI { get { return FileName ?? string.Empty; } }
    }

    /// <summary>An XML document read with System.Xml's DOM, read into System.Xml.Linq.</summary>
    public static class XmlDocumentWrapper
    {
        public static XmlDocumentWrapperBase FromXmlDocument(System.Xml.XmlDocument doc)
        {
            if (doc == null)
                throw new ArgumentNullException("doc");
            using (var reader = new System.Xml.XmlNodeReader(doc))
                return XDocumentWrapper.FromXDocument(XDocument.Load(reader));
        }
    }

    /// <summary>An XML document read into System.Xml.Linq; <see cref="Root"/> is the document node.</summary>
    public sealed class XDocumentWrapper : XmlDocumentWrapperBase
    {
        readonly XDocument _doc;

        XDocumentWrapper(XDocument doc)
        {
            _doc = doc;
        }

        public static XDocumentWrapper FromXDocument(XDocument doc)
        {
            if (doc == null)
                throw new ArgumentNullException("doc");
            return new XDocumentWrapper(doc);
        }

        /// <summary>Reads the document from the stream's current position.</summary>
        public static XDocumentWrapper FromStream(Stream stream)
        {
            return new XDocumentWrapper(XDocument.Load(stream));
        }

        public static XDocumentWrapper FromString(string s)
        {
            return new XDocumentWrapper(XDocument.Parse(s));
        }

        public static XDocumentWrapper FromFile(string fileName)
        {
            return new XDocumentWrapper(XDocument.Load(fileName)) { FileName = fileName };
        }

        public static XDocumentWrapper FromBase64(string s)
        {
            using (var ms = new MemoryStream(Convert.FromBase64String(s)))
                return new XDocumentWrapper(XDocument.Load(ms));
        }

        public override XmlNodeWrapperBase Root { get { return new Node(_doc); } }

        sealed class Node : XmlNodeWrapperBase
        {
            readonly XContainer _c;

            public Node(XContainer c)
            {
                _c = c;
            }

            static Node Wrap(XContainer c) { return c == null ? null : new Node(c); }

            XElement Element { get { return _c as XElement; } }

            public override string GetName() { return Element == null ? string.Empty : Element.Name.LocalName; }

            public override string GetAttr(string name)
            {
                var a = Element == null ? null : Element.Attribute(name);
                return a == null ? null : a.Value;
            }

            public override string GetInnerText() { return Element == null ? string.Empty : Element.Value; }

            public override XmlNodeWrapperBase GetParent() { return Wrap(_c.Parent); }

            public override XmlNodeWrapperBase GetFirstChild() { return Wrap(_c.Elements().FirstOrDefault()); }

            public override XmlNodeWrapperBase GetNextSibling()
            {
                return Element == null ? null : Wrap(Element.ElementsAfterSelf().FirstOrDefault());
            }
        }
    }
}
