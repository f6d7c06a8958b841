/*
 * Edits a table column's col element: alignment, span and width. ParseSourceNode accepts either a
 * col or a table cell. For a cell, it looks up the cell's column index and switches the source to
 * that column's col node, and it throws when no col results. BuildXml writes alignment and span
 * into the Table model, recalculates the table when the span changed, and writes the width
 * attribute directly.
 */
using System;
using C1.Win.NormeRel.Internal;
namespace C1.Win.NormeRel.UICustomization
{
	using Table = C1.Win.NormeRel.Internal.Table;

	public class XHTMLColumnItem : XHTMLItemBase
	{
		#region Instance Data

		private int _span = 1;
		private VerticalAlignment _verticalAlignment;
		private HorizontalAlignment _horizontalAlignment;
		private SizeType _widthType;
		private int _widthValue;
		private bool _useWidth;
		private Table _table;
		/// <summary>
		/// Stays -1 when the source node is already a col; it is set only when a table cell is
		/// resolved to its column.
		/// </summary>
		private int _columnIndex = -1;

		#endregion
		internal XHTMLColumnItem(NormeRel editor)
			: base(editor)
		{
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

		public int Span
		{
			get { return _span; }
			set { _span = value; }
		}

		public SizeType WidthType
		{
			get { return _widthType; }
			set { _widthType = value; }
		}

		public int WidthValue
		{
			get { return _widthValue; }
			set { _widthValue = value; }
		}

		public bool UseWidth
		{
			get { return _useWidth; }
			set { _useWidth = value; }
		}

		protected override bool StateEqual(XHTMLItemBase item)
		{
			if (!base.StateEqual(item))
				return false;

			XHTMLColumnItem toCompare = (XHTMLColumnItem)item;
			return
				this.HorizontalAlignment == toCompare.HorizontalAlignment
				&& this.VerticalAlignment == toCompare.VerticalAlignment
				&& this.Span == toCompare.Span
				&& this.UseWidth == toCompare.UseWidth
				&& (!this.UseWidth || (this.WidthType == toCompare.WidthType && this.WidthValue == toCompare.WidthValue));
		}

		protected override void ParseSourceNode()
		{
			base.ParseSourceNode();

			if (C1.Win.Xhtml.XmlNodeHelper.IsTableCellTag(_sourceNode))
			{
				_columnIndex = this.Table.GetCellColumnIndex(_sourceNode);
				_sourceNode = this.Table.Column(_columnIndex).Node;
			}
			// Any node that is not a col after resolution, or a column with no node, ends parsing
			// with a plain Exception.
			if (_sourceNode == null || !_sourceNode.Name.Equals("col"))
				throw new Exception();

			TableColumn column = this.Table.Column(_columnIndex);
			if (column != null)
			{
				_horizontalAlignment = column.HAlignment;
				_verticalAlignment = column.VAlignment;
				_span = column.Span;
			}
			System.Xml.XmlAttributeCollection attributes = _sourceNode.Attributes;

			ReadSizeAttribute(attributes, "width", ref _useWidth, ref _widthType, ref _widthValue);
			CheckMinValue(ref _widthValue, 0);
		}

		protected override void BuildXml()
		{
			base.BuildXml();
			TableColumn column = this.Table.Column(_columnIndex);
			if (column != null)
			{
				// Compared before assignment so the recalculation runs only for a real span
				// change.
				bool needRecalculate = _span != column.Span;
				column.HAlignment = _horizontalAlignment;
				column.VAlignment = _verticalAlignment;
				column.Span = _span;
				if (needRecalculate)
				{
					this.Table.RecalculateTable(true);
				}
			}
			// For example, 50 with Percent gives "50%" and 120 with Pixel gives "120". The third
			// argument is !_useWidth, so UseWidth false asks for the width attribute to be left
			// out.
			WriteAttribute("width", String.Format("{0:d}{1:s}", _widthValue, (WidthType == SizeType.Percent ? "%" : "")), !_useWidth);
			
		}

		private Table Table
		{
			get
			{
				if (_table == null)
					_table = new Table(_sourceNode);
				return _table;
			}
		}
	}
}
