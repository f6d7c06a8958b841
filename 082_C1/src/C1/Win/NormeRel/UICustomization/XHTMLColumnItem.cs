using System;
using System.Windows.Forms;

namespace C1.Win.NormeRel.UICustomization
{
	/// <summary>
	/// Describes XHTML table column html element object proporties
	/// </summary>
	public class XHTMLColumnItem : XHTMLItemBase
	{
		#region Fields
		private VerticalAlignment _vertAlign;
		private HorizontalAlignment _horAlign;
		private int _span = 1;
		private SizeType _widthType;
		private int _widthValue;
		private bool _useWidth;
		/// <summary>
		/// -1 until the node is resolved from a merged-cell col group; GetColumn then receives -1.
		/// </summary>
		private int _colIndex = -1;
		private TableGrid _obj;
		#endregion

		#region Constructor
		/// <summary>
		/// Constructor of XHTMLColumnItem
		/// </summary>
		internal XHTMLColumnItem(NormeRel editor)
			: base(editor)
		{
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
		/// Number of columns to span
		/// </summary>
		public int Span
		{
			get { return _span; }
			set { _span = value; }
		}
		/// <summary>
		/// Width type of the column
		/// </summary>
		public SizeType WidthType
		{
			get { return _widthType; }
			set { _widthType = value; }
		}
		/// <summary>
		/// Width value of the column
		/// </summary>
		public int WidthValue
		{
			get { return _widthValue; }
			set { _widthValue = value; }
		}

		/// <summary>
		/// Set whether the column has certain width or it's has the widt by default
		/// </summary>
		public bool UseWidth
		{
			get { return _useWidth; }
			set { _useWidth = value; }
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
			XHTMLColumnItem causalItem = item as XHTMLColumnItem;
			return (HorizontalAlignment == causalItem.HorizontalAlignment &&
				VerticalAlignment == causalItem.VerticalAlignment && Span == causalItem.Span && UseWidth == causalItem.UseWidth) &&
				(!UseWidth || (WidthType == causalItem.WidthType && WidthValue == causalItem.WidthValue));
		}

		/// <summary>
		/// Parse the col source node
		/// </summary>
		/// <exception cref="Exception"/>
		protected override void ParseSourceNode()
		{
			base.ParseSourceNode();
			// When the node sits on a first merged cell, it is swapped for the real col node of
			// that column.
			if (DomHelper.IsColGroupOnFirstMergedCell(_sourceNode))
			{
				_colIndex = Table.GetColumnIndex(_sourceNode);
				_sourceNode = Table.GetColumn(_colIndex).ColumnNode;
			}
			// Anything other than a col element cannot be edited here and aborts parsing with an
			// exception.
			if (_sourceNode == null || !_sourceNode.Name.Equals("col"))
				throw new Exception();

			// retrieve horizontal alignment
			TableColumn tableCol = Table.GetColumn(_colIndex);
			if (tableCol != null)
			{
				_horAlign = tableCol.HorizontalAlign;
				_vertAlign = ((TableElement)tableCol).VerticalAlign;
				_span = tableCol.Span;
			}
			// retrive size attributes:
			ReadSizeAttribute(_sourceNode.Attributes, "width", ref _useWidth, ref _widthType, ref _widthValue);
			// A negative width read from the attribute is clamped to 0.
			CheckMinValue(ref _widthValue, 0);
		}
		/// <summary>
		/// Build col node
		/// </summary>
		protected override void BuildXml()
		{
			base.BuildXml();

			//Build the col and set it's styles
			TableColumn tableCol = Table.GetColumn(_colIndex);
			if (tableCol != null)
			{
				bool spanChanged = (_span != tableCol.Span);
				tableCol.HorizontalAlign = _horAlign;
				((TableElement)tableCol).VerticalAlign = _vertAlign;
				tableCol.Span = _span;
				if (spanChanged)
					Table.Reload(true);
			}
			// When width is turned off the attribute is removed; otherwise it is written, e.g. 30
			// Percent gives "30%" and 200 Pixel gives "200".
			WriteAttribute("width", string.Format("{0:d}{1:s}", _widthValue, (_widthType == SizeType.Percent ? "%" : "")),
				!_useWidth);
		}

		private TableGrid Table
		{
			get
			{
				if (_obj == null)
				{
					_obj = new TableGrid(_sourceNode);
				}
				return _obj;
			}
		}

		#endregion
	}

}
