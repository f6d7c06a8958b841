using System;
using System.Windows.Forms;
using System.Xml;

namespace C1.Win.NormeRel.UICustomization
{
	/// <summary>
	/// Describes XHTML table cell html element object proporties
	/// </summary>
	public class XHTMLCellItem : XHTMLItemBase
	{
		#region Fields
		
		private VerticalAlignment _vertAlign;
		private HorizontalAlignment _horAlign;
		private int _rowSpan = 1;
		private int _colSpan = 1;
		private bool _isHeader;
		private TableGrid _obj;
		#endregion
		#region Constructor
		/// <summary>
		/// Constructor of XHTMLCellItem
		/// </summary>
		internal XHTMLCellItem(NormeRel editor)
			: base(editor)
		{
		}
		#endregion

		#region Internal/Protected members

		/// <summary>
		/// Get whether the item state is equals to other item state
		/// </summary>
		/// <param name="item">item to compare state</param>
		/// <returns>true if state equals; otherswise return false.</returns>
		protected override bool StateEqual(XHTMLItemBase item)
		{
			if (!base.StateEqual(item))
				return false;
			XHTMLCellItem causalItem = item as XHTMLCellItem;
			return (RowSpan == causalItem.RowSpan && ColSpan == causalItem.ColSpan && IsHeader == causalItem.IsHeader && VerticalAlignment == causalItem.VerticalAlignment && HorizontalAlignment == causalItem.HorizontalAlignment);
		}

		/// <summary>
		/// Parse table cell node
		/// </summary>
		protected override void ParseSourceNode()
		{
			base.ParseSourceNode();
			// The header flag comes from the element name, so only "th" counts as a header.
			_isHeader = _sourceNode.Name.Equals("th");

			// retrieve horizontal alignment
			TableCell tableCell = this.Table.FindCell(_sourceNode);
			if (tableCell != null)
			{
				_horAlign = ((TableElement)tableCell).HorizontalAlign;
				_vertAlign = ((TableElement)tableCell).VerticalAlign;
				_colSpan = tableCell.ColumnSpan;
				_rowSpan = tableCell.RowSpan;
			}
		}
		/// <summary>
		/// Builds table cell node
		/// </summary>
		/// <exception cref="System.Exception"/>
		protected override void BuildXml()
		{
			base.BuildXml();

			//Build Table and set its alignment
			TableCell tableCell = this.Table.FindCell(_sourceNode);
			bool spanChanged = false;

			// apply span changes
			if (tableCell != null)
			{
				// Span change is measured before the new spans are assigned.
				spanChanged = ((tableCell.ColumnSpan != _colSpan) || (tableCell.RowSpan != _rowSpan));
				((TableElement)tableCell).HorizontalAlign = _horAlign;
				((TableElement)tableCell).VerticalAlign = _vertAlign;
				tableCell.ColumnSpan = _colSpan;
				tableCell.RowSpan = _rowSpan;
			}


			// Read before any replacement, so it reflects the element type currently in the
			// document.
			bool prevIsHeader = _sourceNode.Name.Equals("th");

			// Change cell type if need:
			if (_isHeader != prevIsHeader)
			{
				// back up attributes:
				XmlNode nodeReplacement = CreateElement(_isHeader ? "th" : "td");

				// Copy the collapsed of styles
				DomHelper.CopyLocalAndClonedStyles(_sourceNode, nodeReplacement, false);

				// Copy attributes:
				for (int j = 0; j < _sourceNode.Attributes.Count; j++)
					nodeReplacement.Attributes.Append((XmlAttribute)_sourceNode.Attributes[j].Clone());
				// Replace:
				_sourceNode.ParentNode.ReplaceChild(nodeReplacement, _sourceNode);

				_sourceNode = nodeReplacement;
			}

			//If there were cell spanning changes then the local _Obj must be updated
			if (spanChanged || _isHeader != prevIsHeader)
				this.Table.Reload(true);

		}

		#endregion

		#region Public members
		/// <summary>
		/// Vertical alignment of the cell content
		/// </summary>
		public VerticalAlignment VerticalAlignment
		{
			get { return _vertAlign; }
			set { _vertAlign = value; }
		}
		/// <summary>
		/// Horizontal alignment of the cell content
		/// </summary>
		public HorizontalAlignment HorizontalAlignment
		{
			get { return _horAlign; }
			set { _horAlign = value; }
		}
		/// <summary>
		/// Number of rows joined by a merged cell
		/// </summary>
		public int RowSpan
		{
			get { return _rowSpan; }
			set { _rowSpan = value; }
		}
		/// <summary>
		/// Number of columns joined by a merged cell
		/// </summary>
		public int ColSpan
		{
			get { return _colSpan; }
			set { _colSpan = value; }
		}
		/// <summary>
		/// Switch between td and th html elements
		/// </summary>
		public bool IsHeader
		{
			get { return _isHeader; }
			set { _isHeader = value; }
		}
		/// <summary>
		/// Table objecto of the current item
		/// </summary>
		private TableGrid Table
		{
			get
			{
				if (_obj == null)
				{
					// Built lazily from whatever node is current on first use and then cached.
					_obj = new TableGrid(_sourceNode);
				}
				return _obj;
			}
		}
		#endregion
	}

}
