/*
 * Edits a table element: width, cell spacing, padding, border, summary, caption, and the numbers
 * of rows and columns. ParseSourceNode takes the counts from the Table model and records them as
 * initial values. BuildXml writes the attributes, adds, updates or removes the caption child, and
 * grows or shrinks the table by comparing the requested counts with those initial values.
 * SetDefaults and GetNodeTemplate together describe a new 2x2 table at 100 percent width. The
 * Table model is built from the source node on first use and then cached.
 */
using System;
using System.Xml;
using C1.Win.NormeRel.Internal;

namespace C1.Win.NormeRel.UICustomization
{
	using Table = C1.Win.NormeRel.Internal.Table;

	/// <summary>
	/// Represents the attributes of the actual table tag
	/// </summary>
	public class XHTMLTableItem : XHTMLItemBase
	{
		internal XHTMLTableItem(NormeRel editor) : base(editor)
		{			
		}

		#region HTML Tags

		private static class NodePath
		{
			public const string Caption = "child::xhtml:caption";
		}
		#endregion

		#region Instance Data

		/// <summary>
		/// Counts as of parse or defaults; BuildXml measures requested changes against these, not
		/// against the live table.
		/// </summary>
		private int _columnCountInitial;
        private int _rowCountInitial;
        private int _columnCount;
        private int _rowCount;
		private SizeType _widthType = SizeType.Percent;
		private int _widthValue;
		private bool _useWidth;
		private string _caption = string.Empty;
		private string _summary = string.Empty;
		private int _cellSpacing;
		private int _cellPadding;
		private int _border;
		/// <summary>
		/// Caption text as parsed; RaiseItemPropertiesChanged compares its length with the current
		/// caption.
		/// </summary>
		private string _captionOriginal = string.Empty;
		/// <summary>
		/// Serve both as the values read when the attribute is absent and as the values that cause
		/// the attribute to be omitted on write.
		/// </summary>
		private static int _cellSpacingDefault = 1;
		private static int _cellPaddingDefault = 2;

		private Table _table;

		#endregion

		public int ColumnCountInitial
		{
			get { return _columnCountInitial; }
		}

		public int RowCountInitial
		{
			get { return _rowCountInitial; }
		}

		public int ColumnCount
		{
			get { return _columnCount; }
			set { _columnCount = value; }
		}

		public int RowCount
		{
			get { return _rowCount; }
			set { _rowCount = value; }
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

		/// <summary>
		///  Specifies the space between the cells of a table.
		/// </summary>
		public int CellSpacing
		{
			get { return _cellSpacing; }
			set { _cellSpacing = value; }
		}

		/// <summary>
		/// Specifies the space between the cells in a table and the cell border.
		/// </summary>
		public int CellPadding
		{
			get { return _cellPadding; }
			set { _cellPadding = value; }
		}

		/// <summary>
		/// Sets the size of the border (in pixels) along the outside of a table.
		/// </summary>
		public int Border
		{
			get { return _border; }
			set { _border = value; }
		}

		public string Caption
		{
			get { return _caption; }
			set { _caption = value; }
		}

		public string Summary
		{
			get { return _summary; }
			set { _summary = value; }
		}

		protected override void SetDefaults()
		{
			_useWidth = true;
			_widthType = SizeType.Percent;
			_widthValue = 100;

			// Match the 2x2 grid built by GetNodeTemplate, so a new table needs no rows or columns
			// added or removed.
			_rowCount = 2;
			_columnCount = 2;

			_rowCountInitial = 2;
			_columnCountInitial = 2;

			_cellSpacing = _cellSpacingDefault;
			_cellPadding = _cellPaddingDefault;
			_border = 1;
			base.SetDefaults();
		}

		protected override bool StateEqual(XHTMLItemBase item)
		{
			if (!base.StateEqual(item))
				return false;

			XHTMLTableItem tableItem = (XHTMLTableItem)item;
			return
				this.Caption == tableItem.Caption
				&& this.Summary == tableItem.Summary
				&& this.Border == tableItem.Border
				&& this.CellPadding == tableItem.CellPadding
				&& this.CellSpacing == tableItem.CellSpacing
			    && this.RowCount == tableItem.RowCount
				&& this.ColumnCount == tableItem.ColumnCount
				&& this.UseWidth == tableItem.UseWidth
				&& (!this.UseWidth || (this.WidthType == tableItem.WidthType && this.WidthValue == tableItem.WidthValue));
		}
		
		protected override void ParseSourceNode()
		{
			base.ParseSourceNode();
			ColumnCount = this.Table.ColumnCount;
			RowCount = this.Table.RowCount;

			_rowCountInitial = RowCount;
			_columnCountInitial = ColumnCount;
			
			XmlAttributeCollection attributes = _sourceNode.Attributes;
			ReadSizeAttribute(attributes, "width", ref _useWidth, ref _widthType, ref _widthValue);
			_cellPadding = C1.Win.Xhtml.XmlNodeHelper.ReadIntAttribute(attributes, "cellpadding", _cellPaddingDefault);
			_cellSpacing = C1.Win.Xhtml.XmlNodeHelper.ReadIntAttribute(attributes, "cellspacing", _cellSpacingDefault);
			// A missing border reads as 0, while SetDefaults gives new tables a border of 1.
			_border = C1.Win.Xhtml.XmlNodeHelper.ReadIntAttribute(attributes, "border", 0);
			_summary = C1.Win.Xhtml.XmlNodeHelper.ReadStringAttribute(attributes, "summary", string.Empty);
            XmlNode captionNode = SelectSingleNode(NodePath.Caption);            
            if (captionNode != null)
				_caption = captionNode.InnerText;

			_captionOriginal = _caption;
			CheckMinValue(ref _widthValue, 0);
			CheckMinValue(ref _cellPadding, 0);
			CheckMinValue(ref _cellSpacing, 0);
			CheckMinValue(ref _border, 0);
		}

		protected override void BuildXml()
		{
			base.BuildXml();
			WriteAttribute("width", string.Format("{0:d}{1:s}", WidthValue, (WidthType == SizeType.Percent ? "%" : "")), !UseWidth);			
			// A value equal to the default is dropped. For example, CellSpacing 1 removes
			// cellspacing, while 3 writes "3".
			WriteAttribute("cellspacing", CellSpacing.ToString(), CellSpacing == _cellSpacingDefault);
			WriteAttribute("cellpadding", CellPadding.ToString(), CellPadding == _cellPaddingDefault);
			WriteAttribute("border", Border.ToString(), Border == 0);

			WriteAttribute("summary", Summary, string.IsNullOrEmpty(Summary));
			
			XmlNode captionNode = SelectSingleNode(NodePath.Caption);
			if (!string.IsNullOrEmpty(Caption))
			{
				if (captionNode == null)
				{
					captionNode = CreateElement("caption");
					captionNode.InnerText = Caption;
					// Prepended because caption must be the table's first child in HTML.
					_sourceNode.PrependChild(captionNode);
				}
				else if (captionNode.InnerText != Caption)
				{
					captionNode.InnerText = Caption;
				}
			}
			else if (captionNode != null)
			{
				_sourceNode.RemoveChild(captionNode);
			}
			if (ColumnCount > ColumnCountInitial)
			{
				// For example, an initial count of 2 with ColumnCount 5 adds 3 columns.
				Table.AddColumns(ColumnCount - ColumnCountInitial);
			}
            else if (ColumnCount < ColumnCountInitial)
            {
                // Removes the last column until the live count equals the request; for example,
                // going from 4 to 2 deletes index 3 and then index 2. The loop relies on each
                // delete lowering Table.ColumnCount.
                while (this.ColumnCount != this.Table.ColumnCount)
                    this.Table.DeleteColumn(this.Table.ColumnCount - 1);
            }

			if (this.RowCount > this.RowCountInitial)
            {
                this.Table.AddRows(this.RowCount - this.RowCountInitial);
            }
            else if (this.RowCount < this.RowCountInitial)
            {
                while (this.RowCount != this.Table.RowCount)
                    this.Table.DeleteRow(this.Table.RowCount - 1);
            }
		}
		protected override System.Xml.XmlNode GetNodeTemplate()
		{
            System.Xml.XmlDocument doc = _editor.Document;
            string nameSpace = doc.DocumentElement == null ? null : doc.DocumentElement.NamespaceURI;             
            XmlNode retval = doc.CreateElement("table", nameSpace);            
            // Builds a colgroup with two col elements, then a tbody with two rows of two cells
            // each.
            XmlNode colgroup =
                retval.AppendChild(doc.CreateElement("colgroup", nameSpace)) as XmlElement;
            colgroup.AppendChild(doc.CreateElement("col", nameSpace));
            colgroup.AppendChild(doc.CreateElement("col", nameSpace));
            XmlNode tbody = retval.AppendChild(doc.CreateElement("tbody", nameSpace));
            for (int i = 0; i < 2; ++i)
            {
                XmlNode row = tbody.AppendChild(doc.CreateElement("tr", nameSpace));
                for (int j = 0; j < 2; ++j)
                {
                    XmlNode cell = doc.CreateElement("td", nameSpace);
                    //setting space symbol NBSP (http://www.fileformat.info/info/unicode/char/a0/index.htm) gave save 
                    // performance on documents that contains many created tables. It's due to Word HTML filter
                    //does not recognize empty cells and spend lot of time to work with such cells.
                    XmlNode paragraph = doc.CreateElement("p", nameSpace);
                    paragraph.AppendChild(doc.CreateTextNode(char.ConvertFromUtf32(160)));
                    cell.AppendChild(paragraph);                    
                    row.AppendChild(cell);
                }
            }
            return retval; 
		}

		protected override void SetCustomSelection(C1TextRange range)
		{
			if (range != null)
			{
				try
				{
					// A fresh model is built from the range's node and the caret is placed at the
					// start of the first cell; any failure is ignored.
					Table table = new Table(range.Node);
					range.MoveTo(table[0, 0].Node);
                    range.End.MoveTo(range.Start);
					range.Select();
				}
				catch (Exception)
				{
				}
			}
		}

		protected override void RaiseItemPropertiesChanged()
		{
			const char c = ' ';
			string forEmpty = new string(c, 0);
			int newLength = (_caption ?? forEmpty).Length;
			int initLength = (_captionOriginal ?? forEmpty).Length;

			// Only caption lengths are compared. Changing "A" to "B" moves nothing, while adding
			// or clearing a caption selects a collapsed range at the first cell.
			if (newLength != initLength)
			{
				try
				{
					Range range = new Range(_editor);
					range.MoveToNode(Table[0, 0].Node);
					range.Collapse(true);
					range.Select();
				}
				catch (Exception)
				{
				}
			}
			// The base notification runs whether or not the selection was moved.
			base.RaiseItemPropertiesChanged();
		}

		/// <summary>
		/// The underlying Table object accessor
		/// </summary>
		private Table Table
		{
			get
			{
				// Built from _sourceNode on first use and reused for all later table operations on
				// this item.
				if (_table == null)
					_table = new Table(_sourceNode);
				return _table;
			}
		}
    }
}
