/*
 * Grid entries used by Table. TableCell wraps a cell node and reads its spans. DummyTableCell
 * reuses a spanning cell's node to fill the grid positions that span covers, and NullTableCell has
 * no node and pads short rows.
 */
using System;
using System.Xml;
using C1.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
    internal class TableCell : TableItemBase
    {
		public TableCell(XmlNode node)
			: base(node)
		{
		}

		public int ColSpan
		{
			// A dummy reads its owner's attribute because it holds the same node; a missing value
			// or one below 1 gives 1, and a NullTableCell always gives 1.
			get
			{
				if (_node != null)
				{
					return Math.Max(_node.Attributes.ReadIntAttribute("colspan", 1), 1);
				}

				return 1;
			}
			set
			{
				// Values of 1 or less are written as an empty string; setting the span through a
				// dummy changes its owner's span, and on a NullTableCell the value is dropped.
				if (_node != null)
				{
					_node.SetAttribute("colspan", value > 1 ? value.ToString() : string.Empty);
				}
			}
		}

		public int RowSpan
		{
			get
			{
				if (_node != null)
				{
					return Math.Max(_node.Attributes.ReadIntAttribute("rowspan", 1), 1);
				}

				return 1;
			}
			set
			{
				if (_node != null)
				{
					_node.SetAttribute("rowspan", value > 1 ? value.ToString() : string.Empty);
				}
			}
		}

        public XmlNode Node
        {
            get { return _node; }
        }

        public bool IsDummy
        {
            // The entry kind is decided by runtime type; a real cell is neither kind of
            // placeholder.
            get { return this is DummyTableCell; }
        }

        public bool IsNull
        {
            get { return this is NullTableCell; }
        }

        public bool IsReal
        {
            get { return !IsDummy && !IsNull; }
        }

        public void FixParagraph(XmlNamespaceManager nsManager)
        {
            XmlNodeList list = _node.SelectNodes(".//xhtml:p", nsManager);
            // Wraps the cell's whole content in a single p when it has none; for example, the text
            // abc becomes a p element holding abc.
            if (list.Count == 0)
                _node.InnerXml = string.Format("<p>{0:s}</p>", _node.InnerXml);
        }

        public void Merge(TableCell cell, XmlNamespaceManager nsManager)
        {
            // Content that is empty or only whitespace is not appended; other content goes after
            // this cell's own.
            if (!string.IsNullOrEmpty(cell._node.InnerXml) && cell._node.InnerXml.Trim().Length > 0)
            {
                _node.InnerXml += cell._node.InnerXml;
            }
        }

        protected override TableItemBase CreateNew()
        {
            XmlNode node = CreateElement("td");
            XmlNode child = CreateElement("p");
            // The new td holds one paragraph with a single no-break space (U+00A0).
            child.AppendChild(child.OwnerDocument.CreateTextNode(char.ConvertFromUtf32(160)));
            node.AppendChild(child);
            return new TableCell(node);
        }
    }

    internal class DummyTableCell : TableCell
    {
        public DummyTableCell(TableCell cell) 
            : base(cell.Node) 
        {
        }

        protected override TableItemBase CreateNew()
        {
            // A placeholder returns no template node.
            return null;
        }
    }

    internal class NullTableCell : TableCell
    {
        public NullTableCell() : base(null) {}

        protected override TableItemBase CreateNew()
        {
            return null;
        }
    }
}
