// Written from its one caller, XmlExt.SelectNodes (the part names the class but holds none): the nodes that
// a child-name path matched, in document order, handed back as an XmlNodeList.
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace C1.Xaml.Document
{
    internal class XmlNodeListWrapper : XmlNodeList
    {
        private readonly List<XmlNode> _nodes;

        public XmlNodeListWrapper(List<XmlNode> nodes)
        {
            _nodes = nodes ?? new List<XmlNode>();
        }

        public override int Count => _nodes.Count;

        public override XmlNode Item(int index)
        {
            return index >= 0 && index < _nodes.Count ? _nodes[index] : null;
        }

        public override IEnumerator GetEnumerator()
        {
            return _nodes.GetEnumerator();
        }
    }
}
