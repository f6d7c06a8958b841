/*
 * Edits the attributes of one table cell element. ParseSourceNode reads alignment and spans from
 * the Table model's entry for the source node, and reads header status from the tag name. BuildXml
 * writes those values back into the model. When header status has changed, it swaps the element
 * between th and td by building a replacement element, and it recalculates the table when spans or
 * the tag changed. StateEqual compares the cell fields after the base comparison. The Table model
 * is built from the source node on first use and then cached.
 */
using System;
using C1.Win.NormeRel.Internal;
namespace C1.Win.NormeRel.UICustomization
{
	using Table = C1.Win.NormeRel.Internal.Table;

	/// <summary>
	/// Tag attributes common to every table cell item.
	/// </summary>
	public class XHTMLCellItem : XHTMLItemBase
	{
		#region Instance Data

		private VerticalAlignment _verticalAlignment;
		private HorizontalAlignment _horizontalAlignment;
		/// <summary>
		/// Spans start at 1 and keep that value when GetCell finds no cell for the node.
		/// </summary>
		private int _rowSpan = 1;
		private int _colSpan = 1;
		private bool _isHeader;
		private Table _table;
		#endregion
		internal XHTMLCellItem(NormeRel editor)
			: base(editor)
		{
		}

		protected override bool StateEqual(XHTMLItemBase item)
		{
			if (!base.StateEqual(item))
				return false;

			XHTMLCellItem cellItem = (XHTMLCellItem)item;
			return this.RowSpan == cellItem.RowSpan
				&& this.ColSpan == cellItem.ColSpan
				&& this.IsHeader == cellItem.IsHeader
				&& this.VerticalAlignment == cellItem.VerticalAlignment
				&& this.HorizontalAlignment == cellItem.HorizontalAlignment;
		}

		protected override void ParseSourceNode()
		{
			base.ParseSourceNode();

			// Only an element named exactly "th" (case-sensitive) counts as a header.
			_isHeader = _sourceNode.Name.Equals("th");

			TableCell cell = this.Table.GetCell(_sourceNode);
			if (cell != null)
			{
				_horizontalAlignment = cell.HAlignment;
				_verticalAlignment = cell.VAlignment;
				_colSpan = cell.ColSpan;
				_rowSpan = cell.RowSpan;
			}				
		}

		protected override void BuildXml()
		{
			base.BuildXml();

			bool needRecalculate = false;
			TableCell cell = this.Table.GetCell(_sourceNode);
			if (cell != null)
			{
				// Measured before the spans are overwritten below, since afterwards the model
				// would always match.
				needRecalculate = (cell.ColSpan != _colSpan || cell.RowSpan != _rowSpan);
				cell.HAlignment = _horizontalAlignment;
				cell.VAlignment = _verticalAlignment;
				cell.ColSpan = _colSpan;
				cell.RowSpan= _rowSpan;
			}

			bool wasHeader = _sourceNode.Name.Equals("th");

			if (IsHeader != wasHeader)
			{
				// changing to and from header cells requires creating a new element 				
				System.Xml.XmlNode newElement = CreateElement(_isHeader ? "th" : "td");
				C1.Win.Xhtml.XmlNodeHelper.SetNodeContent(_sourceNode, newElement, false);
				// Each attribute is cloned onto the new element, so the replacement keeps the old
				// element's attributes.
				for (int i = 0; i < _sourceNode.Attributes.Count; i++)
					newElement.Attributes.Append((System.Xml.XmlAttribute)_sourceNode.Attributes[i].Clone());

				_sourceNode.ParentNode.ReplaceChild(newElement, _sourceNode);
				// Later steps in this call, and later calls, work on the new element rather than
				// the detached one.
				_sourceNode = newElement;
			}

			// A span change or a th/td swap alters the table layout, so the model is rebuilt.
			if (needRecalculate || IsHeader != wasHeader)
			{
				this.Table.RecalculateTable(true);
			}
		}

		public VerticalAlignment VerticalAlignment
		{
			get { return _verticalAlignment; }
			set { _verticalAlignment = value; }
		}
		public HorizontalAlignment HorizontalAlignment
		{
			get { return _horizontalAlignment; }
			set { _horizontalAlignment = value; }
		}
		public int RowSpan
		{
			get { return _rowSpan; }
			set { _rowSpan = value; }
		}
		public int ColSpan
		{
			get { return _colSpan; }
			set { _colSpan = value; }
		}
		public bool IsHeader
		{
			get { return _isHeader; }
			set { _isHeader = value; }
		}
		private Table Table
		{
			get
			{
				// Built once from the source node at that moment; replacing _sourceNode in
				// BuildXml does not rebuild it.
				if (_table == null)
					_table = new Table(_sourceNode);
				return _table;
			}
		}
	}
}
