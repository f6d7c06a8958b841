// Written from the callers (443's C1XmlNodeReader walks elements through it; 078's C1LinkTarget.Parse reads an encoded
// target through XDocumentWrapper.FromBase64): an XML element as the library's reader sees it, over System.Xml.Linq.
using System;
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
    }

    /// <summary>An XML document read into System.Xml.Linq; <see cref="Root"/> is the document node.</summary>
    internal sealed class XDocumentWrapper
    {
        readonly XDocument _doc;

        XDocumentWrapper(XDocument doc)
        {
            _doc = doc;
        }

        public static XDocumentWrapper FromBase64(string s)
        {
            using (var ms = new MemoryStream(Convert.FromBase64String(s)))
                return new XDocumentWrapper(XDocument.Load(ms));
        }

        public XmlNodeWrapperBase Root { get { return new Node(_doc); } }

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
