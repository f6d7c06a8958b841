/*
 * Models an XHTML table as a rectangular grid over its XML, so editing commands can work by row
 * and column index. Parse reads each tr into a TableRow of TableCell objects. Every slot covered
 * by a rowspan or colspan holds a DummyTableCell sharing the spanning cell's node, and short rows
 * are padded with NullTableCell. Columns come from col elements, one TableColumn per spanned
 * column. Insert, delete, split and merge operations update the XML and the grid together, and
 * RecalculateTable rebuilds the grid from the XML. TableItemBase gives rows, cells and columns
 * shared attribute, style and sibling-creation helpers.
 */
using System;
using System.Xml;
using C1.Win.Xhtml;
using System.Collections.Generic;
using C1.Win.NormeRel.UICustomization;

namespace C1.Win.NormeRel.Internal
{
	internal class Table
	{
		// fields
		private XmlNode _node;          // reference to H:tabel node
		private List<TableRow> _rows;   // list of rows
		private List<TableColumn> _columns; // list of columns

		private XmlNamespaceManager _nsManager;

		//-----------------------------------------------------------------------
		#region constructor

		public Table(XmlNode node)
		{
			_rows = new List<TableRow>();
			_columns = new List<TableColumn>();

                
			// Any node inside a table may be passed. The walk climbs to the nearest
			// ancestor-or-self named table, compared without case, and throws ArgumentException
			// when there is none.
			_node = node;
			while (_node != null &&
				string.Compare(_node.Name, "table", true) != 0)
			{
				_node = _node.ParentNode;
			}

			if (_node == null)
            {
				throw new ArgumentException();
            }

			// The xhtml prefix is bound to the table's own namespace URI so the XPath queries
			// below match rows and col elements in that namespace.
			_nsManager = new XmlNamespaceManager(_node.OwnerDocument.NameTable);
			_nsManager.AddNamespace("xhtml", _node.NamespaceURI);

			// The first build leaves the col elements as they are.
			RecalculateTable(false);
		}

		#endregion

		#region private

		/// <summary>
		/// Move to next td|th node.
		/// </summary>
		/// <returns>If has not td|th node returned null, else return this node</returns>
		private XmlNode GetNextCell(XmlNode node)
		{
			// Skips siblings that XmlNodeHelper.IsTableCellTag rejects, such as whitespace between
			// cells. Returns null past the last cell.
			while (node != null && !XmlNodeHelper.IsTableCellTag(node))
            {
				node = node.NextSibling;
            }
			return node;
		}

		/// <summary>
		/// Allow create _rows|_cells collection
		/// </summary>
		private void Parse()
		{
			// Takes tr elements that are direct children of the table and those one element down,
			// e.g. inside tbody.
			XmlNodeList list = _node.SelectNodes("*/xhtml:tr | xhtml:tr", _nsManager);

			for (int i = 0; i < list.Count; i++)
			{
				TableRow row = new TableRow(list[i]);

				for (XmlNode node = GetNextCell(list[i].FirstChild);
					node != null;
					node = GetNextCell(node.NextSibling))
				{
					row.Add(new TableCell(node));
				}
				_rows.Add(row);
			}

			// Second pass, giving each real spanning cell its dummies. After the call the cell's
			// own row holds ColSpan-1 dummies right after it, so j jumps by ColSpan. Dummies are
			// skipped so no span is expanded twice. Example: a cell at (0,0) with colspan 2 and
			// rowspan 2 leaves row 0 as [cell, dummy] and puts two dummies at the front of row 1.
			for (int i = 0; i < RowCount; i++)
			{
				TableRow row = _rows[i];

				for (int j = 0; j < row.Count; )
				{
					TableCell cell = row[j];
					if (!cell.IsDummy &&
						(cell.RowSpan != 1 || cell.ColSpan != 1))
					{
						ExpandSpanedCell(i, j);
						j += cell.ColSpan;
					}
					else
                    {
						j++;
                    }
				}
			}

			//add in rows empty cells if need
			int count = ColumnCount;
			// The padding uses ColumnCount read once before this loop. Afterwards every row has
			// that many entries, which the index arithmetic elsewhere relies on.
			for (int i = 0; i < RowCount; i++)
			{
				TableRow row = _rows[i];

				while (row.Count < count)
					row.Add(new NullTableCell());
			}
		}

		/// <summary>
		/// Create dummy cells for other rows.
		/// </summary>
		private void ExpandSpanedCell(int rowIndex, int cellIndex)
		{
			TableCell cell = this[rowIndex, cellIndex];

			int colSpan = cell.ColSpan;
			int rowSpan = cell.RowSpan;

			for (int i = 0; i < rowSpan; i++)
			{
				// Rows past the table end are ignored, so an oversized rowspan only covers
				// existing rows.
				if (rowIndex + i >= RowCount)
					break;

				//insert dummy cells including current
				TableRow row = _rows[rowIndex + i];
				// In the first row the cell itself holds cellIndex, so dummies start one slot to
				// its right and one fewer is inserted. In lower rows all colSpan dummies go at
				// cellIndex, clamped to the row length.
				int col = i == 0 ? cellIndex + 1 : cellIndex;

				if (row.Count < col)
					col = row.Count;

				int start = i == 0 ? 1 : 0;
				for (int j = start; j < colSpan; j++)
				{
					// A slot already holding another cell's dummy is stepped over: col moves right
					// and j-- repeats the same dummy at the next slot.
					if (RowHasForeignDummyCell(row, col, cell))
					{
						col++;
						j--;
					}
					else
						row.Insert(col, new DummyTableCell(cell));
				}
			}
		}

		#region insert and delete column|row support

		#region helper methods for working with TableCell

		/// <summary>
		/// True only when the slot exists and holds a dummy of a different node. The cell's own
		/// dummies and real cells don't count.
		/// </summary>
		private bool RowHasForeignDummyCell(TableRow row, int col, TableCell currentCell)
		{
			if (row.Count <= col)
				return false;

			DummyTableCell dummy = row[col] as DummyTableCell;
			if (dummy == null)
				return false;

			return dummy.Node != currentCell.Node;
		}

		/// <summary>
		/// Reverse of <see cref="ExpandSpanedCell"/>.
		/// </summary>
		private void CollapseSpanedCell(int rowIndex, int cellIndex)
		{
			// Assumes the dummies sit where ExpandSpanedCell put them: ColSpan-1 right after the
			// cell in its row, and ColSpan starting at cellIndex in each lower row.
			TableCell cell = this[rowIndex, cellIndex];

			int colSpan = cell.ColSpan;
			int rowSpan = cell.RowSpan;

			for (int i = 0; i < rowSpan; i++)
			{
				if (rowIndex + i >= RowCount)
					break;

				TableRow row = _rows[rowIndex + i];

				if (i == 0)
				{
					for (int j = 1; j < colSpan; j++)
						row.Remove(cellIndex + 1);
				}
				else
				{
					for (int j = 0; j < colSpan; j++)
						row.Remove(cellIndex);
				}
			}
		}

		// support for SplitCell

		private TableCell LeftNeighbourRealCell(int rowIndex, int cellIndex)
		{
			// Scans leftward from cellIndex inclusive. A start of -1 returns null at once.
			for (; cellIndex >= 0; cellIndex--)
			{
				if (this[rowIndex, cellIndex].IsReal)
					return this[rowIndex, cellIndex];
			}
			return null;
		}

		/// <summary>
		/// Scans rightward from cellIndex inclusive. Returns null when only dummy or null cells
		/// remain.
		/// </summary>
		private TableCell RightNeighbourRealCell(int rowIndex, int cellIndex)
		{
			TableRow row = Row(rowIndex);
			for (; cellIndex < row.Count; cellIndex++)
			{
				if (this[rowIndex, cellIndex].IsReal)
					return this[rowIndex, cellIndex];
			}
			return null;
		}

		#endregion

		#region Support

		private XmlNode CreateElement(string tag)
		{
			// New elements take the table's namespace, so later xhtml-prefixed queries match them.
			return _node.OwnerDocument.CreateElement(tag, _node.NamespaceURI);
		}

		private List<XmlNode> GetColumnNodes()
		{
			List<XmlNode> result = new List<XmlNode>();
			XmlNodeList listColumns = _node.SelectNodes("*/xhtml:col | xhtml:col", _nsManager);

			for (int i = 0; i < listColumns.Count; i++)
			{
				// A col with span 3 adds three entries for the same node, and spans under 1 count
				// as 1. The list thus holds one entry per grid column covered.
				int span = Math.Max(XmlNodeHelper.ReadIntAttribute(listColumns[i].Attributes, "span", 1), 1);
				for (int j = 0; j < span; j++)
					result.Add(listColumns[i]);
			}
			return result;
		}


		/// <summary>
		/// Makes the col elements cover exactly columnCount grid columns. Example: spans 2 and 3
		/// with columnCount 4. The first col brings the total to 2 and is kept. The second reaches
		/// 5, so its span becomes 3-(5-4)=2 and later cols in the same parent are removed.
		/// </summary>
		private void FixColumnsNode(int columnCount)
		{
			XmlNodeList listColumns = _node.SelectNodes("*/xhtml:col | xhtml:col", _nsManager);

			int currentCount = 0;
			for (int i = 0; i < listColumns.Count; i++)
			{
				XmlNode column = listColumns[i];
				int span = Math.Max(XmlNodeHelper.ReadIntAttribute(column.Attributes, "span", 1), 1);
				currentCount = currentCount + span;

				if (currentCount < columnCount)
					continue;

				int validSpanValue = span - (currentCount - columnCount);
				if (validSpanValue != span)
				{
					// A span of 1 is written as an empty value rather than "1".
					XmlNodeHelper.SetAttribute(column, "span",
						validSpanValue == 1 ? "" :
						validSpanValue.ToString());
				}

				// The col elements after the last one kept in its parent are removed.
				for (int j = listColumns.Count - 1; j > i; j--)
					if (listColumns[j].ParentNode == column.ParentNode)
						column.ParentNode.RemoveChild(listColumns[j]);
				break;
			}

			// Extra col elements are added after the last existing one until the column count
			// matches.
			// With no col element they go first in the table, after its caption.
			XmlNode lastColumn = listColumns.Count > 0 ? listColumns[listColumns.Count - 1] : _node.SelectSingleNode("xhtml:caption", _nsManager);
			XmlNode columnParent = listColumns.Count > 0 ? lastColumn.ParentNode : _node;
			// After the trim branch currentCount can exceed columnCount, making this count
			// negative and the loop empty. Each added col goes directly after the same reference
			// node.
			for (int i = 0; i < columnCount - currentCount; i++)
				columnParent.InsertAfter(CreateElement("col"), lastColumn);
		}

		#endregion

		#endregion

		#endregion

		//-----------------------------------------------------------------------
		#region public

		#region properties
		public TableCell this[int rowIndex, int colIndex]
		{
			get
            {
				// Indexes are grid positions, not XML child positions.
				return _rows[rowIndex][colIndex];
            }
		}

		public TableRow Row(int rowIndex)
		{
			return _rows[rowIndex];
		}

		public TableColumn Column(int columnIndex)
		{
			return _columns[columnIndex];
		}

		/// <summary>Receive cell info from node.</summary>
		public TableCell GetCell(XmlNode cell)
		{
			// Any failure, including a null node or a node not found as a real cell, yields null
			// instead of an exception.
			try
			{
				int rowIndex = -1;
				int colIndex = -1;
				GetCellPlacement(cell, ref colIndex, ref rowIndex);
				return this[rowIndex, colIndex];
			}
			catch
			{
				return null;
			}
		}

		/// <summary>Max column count.</summary>
		public int ColumnCount
		{
			get
			{
				// Returns the longest row, or 0 for a table with no rows. After Parse every row
				// has this length.
				int max = 0;
				for (int i = 0; i < _rows.Count; i++)
					max = Math.Max(max, _rows[i].Count);
				return max;
			}
		}

		/// <summary>Count of rows.</summary>
		public int RowCount
		{
			get
			{
				return _rows.Count;
			}
		}
		#endregion

		#region public methods

		public void GetCellPlacement(XmlNode cell, ref int col, ref int row)
		{
			if (cell == null)
				throw new ArgumentNullException();

			// Only real cells match, because dummies share their owner's node. A spanning cell is
			// therefore reported at its top-left slot. A node not in the grid throws
			// ArgumentOutOfRangeException.
			for (row = 0; row < _rows.Count; row++)
			{
				for (col = 0; col < _rows[row].Count; col++)
				{
					if (this[row, col].IsReal && this[row, col].IsNodeView(cell))
						return;
				}
			}

			throw new ArgumentOutOfRangeException();
		}

		public int GetCellRowIndex(XmlNode cell)
		{
			int col = -1;
			int row = -1;
			GetCellPlacement(cell, ref col, ref row);
			return row;
		}

		public int GetCellColumnIndex(XmlNode cell)
		{
			int col = -1;
			int row = -1;
			GetCellPlacement(cell, ref col, ref row);
			return col;
		}

		/// <summary>
		/// Discards the current model and rebuilds the grid and column list from the XML. With
		/// withFixColumns the col elements are first made to match the grid width, before the
		/// column list is read from them.
		/// </summary>
		public void RecalculateTable(bool withFixColumns)
		{
			_rows.Clear();
			_columns.Clear();

			Parse();

			int columnCount = this.ColumnCount;

			if (withFixColumns)
			{
				FixColumnsNode(columnCount);
			}

			List<XmlNode> listColumnNode = GetColumnNodes(); 
			for (int i = 0; i < listColumnNode.Count; i++)
			{
				_columns.Add(new TableColumn(this, listColumnNode[i]));
			}
		}

		#region insert and delete column|row support

		/// <summary>Insert new row before or after <c>rowIndex</c>.</summary>
		public void InsertRow(int rowIndex, bool before)
		{
			// CreateNewRow places the tr next to this one in the XML and builds its cell list, so
			// the grid index matches that side.
			TableRow newRow = (Row(rowIndex).CreateNewRow(before) as TableRow);
			_rows.Insert(before ? rowIndex : rowIndex + 1, newRow);
		}

		/// <summary>Insert new column before or after <c>columnIndex</c>.</summary>
		public void InsertColumn(int columnIndex, bool before)
		{
			// TableColumn.InsertColumn also inserts a slot into the grid rows. The column list is
			// then updated at the matching index.
			TableColumn newColumn = Column(columnIndex).InsertColumn(before);
			_columns.Insert(before ? columnIndex : columnIndex + 1, newColumn);
		}

		/// <summary>
		/// Split cell on one row&lt;-&gt;one col cells. Make dummy cells out this cell.
		/// </summary>
		public void SplitCell(int rowIndex, int columnIndex)
		{
			TableCell cell = this[rowIndex, columnIndex];

			int rowSpan = cell.RowSpan;
			int colSpan = cell.ColSpan;

			if (rowSpan == 1 && colSpan == 1)
				return;

			// The cell's dummies are removed first, so the inserts below start from its collapsed
			// layout.
			CollapseSpanedCell(rowIndex, columnIndex);

			cell.ColSpan = 1;
			cell.RowSpan = 1;

			// Each extra cell is created after the original in the XML and placed at columnIndex+1
			// in the grid, giving colSpan cells in the first row.
			for (int i = 1; i < colSpan; i++)
				Row(rowIndex).Insert(columnIndex + 1, cell.CreateInXml(false) as TableCell);

			for (int i = 1; i < rowSpan; i++)
			{
				// Lower rows lost the cell's dummies, so each slot needs a new cell. In the XML it
				// goes after the nearest real cell to the left, else before the nearest to the
				// right, else at the end of the tr. In the grid it goes at columnIndex.
				TableCell left = LeftNeighbourRealCell(rowIndex + i, columnIndex - 1);
				TableCell right = RightNeighbourRealCell(rowIndex + i, columnIndex);

				for (int j = 0; j < colSpan; j++)
				{
					TableCell newCell = null;
					if (left != null)
						newCell = left.CreateInXml(false) as TableCell;
					else if (right != null)
						newCell = right.CreateInXml(true) as TableCell; 
					else
						newCell = Row(rowIndex + i).CreateNewCell();

					Row(rowIndex + i).Insert(columnIndex, newCell);
				}
			}
		}

		/// <summary>Delete full table.</summary>
		public void Delete()
		{
			// Only the XML element is detached; the grid model is unchanged.
			if (_node.ParentNode != null)
				_node.ParentNode.RemoveChild(_node);
		}

		/// <summary>Delete one specific row.</summary>
		/// <param name="rowIndex">Row index in the current table.</param>
		public void DeleteRow(int rowIndex)
		{
			//recalculate spans
			TableRow row = Row(rowIndex);
			// Every entry is visited, since a cell's dummies need not follow it directly (another
			// cell's dummy can sit between them), and each spanning cell is shortened once.
			List<XmlNode> reduced = new List<XmlNode>();
			for (int j = 0; j < row.Count; j++)
			{
				TableCell cell = row[j];
				if (cell.RowSpan > 1 && !reduced.Contains(cell.Node))
				{
					reduced.Add(cell.Node);
					cell.RowSpan = cell.RowSpan - 1;
				}
			}

			// The tr leaves its parent, then its grid row is dropped.
			row.RemoveFromXml();
			_rows.Remove(row);
		}

		/// <summary>Delete one specific column.</summary>
		/// <param name="columnIndex">Column index in the current table.</param>
		public void DeleteColumn(int columnIndex)
		{
			// columnIndex indexes the list built from col elements, so that column must have a col
			// entry. Delete adjusts every row's slots before removing the col.
			Column(columnIndex).Delete();
			_columns.RemoveAt(columnIndex);
		}

		public void AddRows(int count)
		{
			int index = -1;
			// Searches from the bottom for the last row whose parent is table or tbody, so a row
			// in thead is not used as the template. At least one such row is required, since
			// Row(-1) throws.
			for(int i = RowCount - 1;i >= 0; i--)
            {
				if (string.Compare(Row(i).ParentName, "table", true) == 0 ||
					 string.Compare(Row(i).ParentName, "tbody", true) == 0)
				{
					index = i;
					break;
				}
            }

			TableRow editRow = Row(index);
			// Each new tr goes right after editRow and its grid row at index+1, so later additions
			// sit above earlier ones in both XML and grid.
			for (int i = 0; i < count; i++)
			{
				TableRow newRow = editRow.CreateNewRow(false);
				_rows.Insert(index + 1, newRow);
			}
		}

		public void AddColumns(int count)
		{
			// The last grid column is the template for every new column.
			TableColumn editColumn = Column(ColumnCount - 1);
			for (int i = 0; i < count; i++)
			{
				TableColumn newColumn = editColumn.InsertColumn(false);
				_columns.Add(newColumn);
			}
		}

		#endregion

		/// <summary>Merge cells.</summary>
		public void MergeCells(int startRowIndex, int startColumnIndex,
			int endRowIndex, int endColumnIndex)
		{
			TableCell startCell = this[startRowIndex, startColumnIndex];
			TableCell endCell = this[endRowIndex, endColumnIndex];

			// The spans include the end cell's own extent. Example: start (0,0) and end (1,2) with
			// an end colspan of 2 gives rowSpan 2 and colSpan 2-0+1+1=4.
			int rowSpan = endRowIndex - startRowIndex + 1 + (endCell.RowSpan - 1);
			int colSpan = endColumnIndex - startColumnIndex + 1 + (endCell.ColSpan - 1);

			startCell.RowSpan = rowSpan;
			startCell.ColSpan = colSpan;
			// The start cell's content is wrapped in a paragraph if it has none, before other
			// content is appended.
			startCell.FixParagraph(_nsManager);

			// expand rows and cells
			for (int i = 0; i < rowSpan; i++)
				for (int j = 0; j < colSpan; j++)
				{
					TableCell tableCell = this[startRowIndex + i, startColumnIndex + j];
					// Dummy and null slots are skipped, so each real cell's content is appended
					// once.
					if (tableCell != startCell && tableCell.IsReal)
						startCell.Merge(tableCell, _nsManager);
				}

			// remove unnecessary cells from rows
			for (int i = 0; i < rowSpan; i++)
				for (int j = colSpan - 1; j >= 0; j--)
				{
					// Columns are visited right to left so a removal doesn't shift the slots still
					// to visit in the row. Real cells are also removed from the XML.
					TableCell cell = this[startRowIndex + i, startColumnIndex + j];
					if (cell != startCell)
					{
						if (cell.IsReal)
							cell.RemoveFromXml();

						Row(startRowIndex + i).Remove(startColumnIndex + j);
					}
				}

			// The rectangle now holds only the start cell, so dummies are created for the merged
			// span.
			ExpandSpanedCell(startRowIndex, startColumnIndex);
		}

		/// <summary>Allow apply style as class name.</summary>
		public void ApplyStyle(string styleClassName)
		{
			// The class is written only when CanApply reports a difference, creating the attribute
			// if it is missing.
			if (_node != null && CanApply(styleClassName))
			{
				XmlAttribute attribute = _node.Attributes["class"];
				if (attribute == null)
				{
					attribute = _node.OwnerDocument.CreateAttribute("class");
					_node.Attributes.Append(attribute);
				}

				attribute.Value = styleClassName;
			}
		}

		/// <summary>Is apply style place.</summary>
		public bool CanApply(string styleClassName)
		{
			if (_node != null)
			{
				XmlAttribute attribute = _node.Attributes["class"];
				// True when there is no class attribute or its value differs under ordinal
				// comparison.
				return attribute == null ? true :
					string.Equals(attribute.Value, styleClassName, StringComparison.Ordinal) == false;
			}

			return false;
		}

		/// <summary>Remove style from node.</summary>
		public void ClearFormat()
		{
			if (_node != null)
				_node.Attributes.RemoveNamedItem("class");
		}

		/// <summary>Method allow select range.</summary>
		public void Select(Range range)
		{
			if (_node != null)
			{
				// Hands the table node to the range, then selects it.
				range.MoveToNode(_node);
				range.Select();
			}
		}

		#endregion

		#endregion
	}

	//-------------------------------------------------------------------------
	//-------------------------------------------------------------------------
	internal class TableCell : TableItemBase
	{
		public TableCell(XmlNode node)
			: base(node)
		{
		}

		/// <summary> Property wrap of attribute "colspan" of xml node.</summary>
		public int ColSpan
		{
			get
			{
				// A null cell has no node and reports 1, and read values below 1 are raised to 1.
				// The setter writes an empty value for 1 or less. RowSpan follows the same rules.
				return _node != null ?
					Math.Max(XmlNodeHelper.ReadIntAttribute(_node.Attributes, "colspan", 1), 1) : 1;
			}
			set
			{
				if (_node != null)
					XmlNodeHelper.SetAttribute(_node, "colspan",
						value > 1 ? value.ToString() : string.Empty);
			}
		}

		/// <summary>Property wrap of attribute "rowspan" of xml node.</summary>
		public int RowSpan
		{
			get
			{
				return _node != null ?
					Math.Max(XmlNodeHelper.ReadIntAttribute(_node.Attributes, "rowspan", 1), 1) : 1;
			}
			set
			{
				if (_node != null)
					XmlNodeHelper.SetAttribute(_node, "rowspan",
						value > 1 ? value.ToString() : string.Empty);
			}
		}

		/// <summary>Xml node.</summary>
		public XmlNode Node
		{
			get
			{
				return _node;
			}
		}

		/// <summary>Is is generate cell.</summary>
		public bool IsDummy
		{
			// The kind is decided by runtime type. A dummy shares its owner's node, so IsReal is
			// needed to tell the two apart.
			get { return this is DummyTableCell; }
		}

		/// <summary>Is it is null (table spans fail and rows contains different count of cells).</summary>
		public bool IsNull
		{
			get { return this is NullTableCell; }
		}

		/// <summary>Is it is real cell.</summary>
		public bool IsReal
		{
			get { return !IsDummy && !IsNull; }
		}

		/// <summary>Wraps the cell content in a paragraph when the cell has none.</summary>
		public void FixParagraph(XmlNamespaceManager nsManager)
		{
			// Searches descendants for a p in the xhtml namespace. When there is none, the whole
			// inner XML is wrapped in one p.
			XmlNodeList paragraph = _node.SelectNodes(".//xhtml:p", nsManager);
			if (paragraph.Count == 0)
				_node.InnerXml = string.Format("<p>{0:s}</p>", _node.InnerXml);
		}

		/// <summary>Appends the content of cell <c>cell</c> to this cell.</summary>
		public void Merge(TableCell cell, XmlNamespaceManager nsManager)
		{
			// Empty or whitespace-only content is not appended. Removing the source cell's XML is
			// left to the caller.
			if ((string.IsNullOrEmpty(cell._node.InnerXml) != true &&
				cell._node.InnerXml.Trim().Length > 0))
			{
				_node.InnerXml += cell._node.InnerXml;
			}
		}


		protected override TableItemBase CreateNew()
		{
			// The new td holds one paragraph with a U+00A0 character.
			XmlNode tdNode = CreateElement("td");
			XmlNode pNode = CreateElement("p");
			pNode.AppendChild(pNode.OwnerDocument.CreateTextNode(char.ConvertFromUtf32( 160 )));
			tdNode.AppendChild(pNode);

			return new TableCell(tdNode);
		}
	}

	/// <summary>Represent boring cell, cell created for hold space on table(span).</summary>
	internal class DummyTableCell : TableCell
	{
		/// <summary>
		/// Shares the spanning cell's node, so its span and alignment properties read and write
		/// that cell's attributes.
		/// </summary>
		public DummyTableCell(TableCell cell)
			: base(cell.Node)
		{
		}

		protected override TableItemBase CreateNew()
		{
			// Returns null, so CreateInXml must not be called on a dummy.
			return null;
		}
	}

	/// <summary>Represent dummy cell which is need for fixed support of table.</summary>
	internal class NullTableCell : TableCell
	{
		/// <summary>
		/// No node, so spans read as 1 and the attribute setters do nothing.
		/// </summary>
		public NullTableCell()
			: base(null)
		{
		}

		protected override TableItemBase CreateNew()
		{
			return null;
		}
	}

	//-------------------------------------------------------------------------
	//-------------------------------------------------------------------------
	internal class TableColumn : TableItemBase
	{
		private Table _owner;

		public TableColumn(Table owner, XmlNode node)
			: base(node)
		{
			_owner = owner;
		}

		public TableColumn InsertColumn(bool before)
		{
			// Grid index of this column, found by reference in the owner's column list.
			int currentIndex = ColumnIndex;
			TableColumn newColumn = CreateInXml(before) as TableColumn;

			newColumn.HAlignment = this.HAlignment;
			newColumn.VAlignment = this.VAlignment;

			bool after = before == false;
			// Rows advance by the current cell's rowspan, so slots under a vertical span are
			// handled together with its top cell.
			for (int i = 0; i < _owner.RowCount; )
			{
				TableCell cell = _owner[i, currentIndex];
				int colSpan = cell.ColSpan;
				int rowSpan = cell.RowSpan;

				// A horizontal span is widened instead of gaining a cell when inserting after, or
				// before a slot that isn't its left edge. Example: a cell spanning columns 0-2,
				// inserting after column 1, gets colspan 4 and one dummy per covered row at column
				// 2.
				if (colSpan > 1 && (after || (before && cell.IsDummy)))
				{
					cell.ColSpan = colSpan + 1;

					for (int j = i; j < i + rowSpan && j < _owner.RowCount;)
					{
						_owner.Row(j).Insert(before ? currentIndex : currentIndex + 1,
							new DummyTableCell(cell));

						int step = 1;
						j += step;
					}
				}
				else if (cell.IsReal)
				{
					// Otherwise a new XML cell is made beside this one, copying rowspan and
					// alignment, with dummies below for its rowspan.
					TableCell newCell = cell.CreateInXml(before) as TableCell;
					newCell.RowSpan = rowSpan;
					newCell.HAlignment = cell.HAlignment;
					newCell.VAlignment = cell.VAlignment;
					_owner.Row(i).Insert(before ? currentIndex : currentIndex + 1, newCell);
					for (int j = i + 1; j < i + rowSpan && j < _owner.RowCount; j++)
						_owner.Row(j).Insert(before ? currentIndex : currentIndex + 1, new DummyTableCell(newCell));
				}
				else if (cell.IsNull)
				{
					// A null slot gets a null slot in the new column.
					_owner.Row(i).Insert(before ? currentIndex : currentIndex + 1, new NullTableCell());
				}

				i += rowSpan;
			}

			return newColumn;
		}

		public void Delete()
		{
			int currentIndex = ColumnIndex;

			for (int i = 0; i < _owner.RowCount; )
			{
				TableCell cell = _owner[i, currentIndex];
				int colSpan = cell.ColSpan;
				// A spanning cell loses one column instead of being removed. A single-column real
				// cell is removed from the XML.
				if (colSpan > 1)
					cell.ColSpan = cell.ColSpan - 1;
				else if (cell.IsReal)
					cell.RemoveFromXml();

				// When a span's real left edge is at this index, the dummy to its right is dropped
				// so the real cell keeps its slot. Otherwise the entry at this index goes.
				int tableColOffset = colSpan > 1 && cell.IsDummy == false ?
					currentIndex + 1 : currentIndex;
				_owner.Row(i).Remove(tableColOffset);

				int rowSpan = cell.RowSpan;
				// Lower rows covered by the rowspan drop their entry at this index.
				for (int j = i + 1; j < i + rowSpan && j < _owner.RowCount; j++)
					_owner.Row(j).Remove(currentIndex);

				i += cell.RowSpan;
			}

			// The col element itself is removed last.
			if (_node != null)
				RemoveFromXml();
		}

		public XmlNode Node
		{
			get { return _node; }
		}

		public int Span
		{
			get
			{
				return _node != null ?
					Math.Max(XmlNodeHelper.ReadIntAttribute(_node.Attributes, "span", 1), 1) : 1;
			}
			set
			{
				if (_node != null)
					XmlNodeHelper.SetAttribute(_node, "span",
						value > 1 ? value.ToString() : string.Empty);
			}
		}

		protected override TableItemBase CreateNew()
		{
			return new TableColumn(_owner, CreateElement("col"));
		}

		private int ColumnIndex
		{
			get
			{
				for (int i = _owner.ColumnCount - 1; i >= 0; i--)
					if (_owner.Column(i) == this)
						return i;
				// -1 when this column isn't in the owner's list.
				return -1;
			}
		}
	}

	/// <summary>Base class for work with table structure.</summary>
	internal abstract class TableItemBase
	{
		protected XmlNode _node;
		protected abstract TableItemBase CreateNew();
		/// <summary>ctor.</summary>
		public TableItemBase(XmlNode node)
		{
			_node = node;
		}

		/// <summary>Is this node view.</summary>
		public bool IsNodeView(XmlNode node)
		{
			// Compares nodes by reference.
			return _node == node;
		}

		/// <summary>Horisonatal align (align attribute of node)</summary>
		public HorizontalAlignment HAlignment
		{
			get
			{
				// A missing align attribute is passed to XHTMLItemBase.StringToHAlign as an empty
				// string. The setter writes the enum name lower-cased, or an empty value for
				// Default.
				XmlAttribute attribute = _node == null ? null : _node.Attributes["align"];
				return XHTMLItemBase.StringToHAlign(attribute != null ? attribute.Value : string.Empty);
			}
			set
			{
				if (_node != null)
					XmlNodeHelper.SetAttribute(_node, "align",
						value != HorizontalAlignment.Default ? value.ToString().ToLowerInvariant() : string.Empty);
			}
		}

		/// <summary>Vertical align (valign attribute of node)</summary>
		public VerticalAlignment VAlignment
		{
			get
			{
				XmlAttribute attribute = _node == null ? null : _node.Attributes["valign"];
				return XHTMLItemBase.StringToVAlign(attribute != null ? attribute.Value : string.Empty);
			}
			set
			{
				if (_node != null)
					XmlNodeHelper.SetAttribute(_node, "valign",
						value != VerticalAlignment.Default ? value.ToString().ToLowerInvariant() : string.Empty);
			}
		}

		/// <summary>Allow remove node from parent.</summary>
		public void RemoveFromXml()
		{
			// Does nothing for a node that already has no parent. The item must have a node.
			if (_node.ParentNode != null)
				_node.ParentNode.RemoveChild(_node);
		}

		/// <summary>Create new item.</summary>
		public TableItemBase CreateInXml(bool before)
		{
			// The subclass supplies the new item, and its node becomes a sibling of this one, so
			// this node must have a parent.
			TableItemBase item = CreateNew();
			if (before)
				_node.ParentNode.InsertBefore(item._node, _node);
			else
				_node.ParentNode.InsertAfter(item._node, _node);
			return item;
		}

		#region Style support

		/// <summary>Allow apply style as class name.</summary>
		public void ApplyStyle(string styleClassName)
		{
			if (_node != null && CanApply(styleClassName))
			{
				XmlAttribute attribute = _node.Attributes["class"];
				if (attribute == null)
				{
					attribute = _node.OwnerDocument.CreateAttribute("class");
					_node.Attributes.Append(attribute);
				}

				attribute.Value = styleClassName;
			}
		}

		/// <summary>Is apply style place.</summary>
		public bool CanApply(string styleClassName)
		{
			if (_node != null)
			{
				XmlAttribute attribute = _node.Attributes["class"];
				return attribute == null ? true :
					string.Equals(attribute.Value, styleClassName, StringComparison.Ordinal) == false;
			}

			return false;
		}

		/// <summary>Remove style from node.</summary>
		public void ClearFormat()
		{
			if (_node != null)
				_node.Attributes.RemoveNamedItem("class");
		}

		/// <summary>Method allow select range.</summary>
		public void Select(Range range)
		{
			if (_node != null)
			{
				range.MoveToNode(_node);
				range.Select();
			}
		}
		#endregion

		protected XmlNode CreateElement(string tag)
		{
			// Uses this node's document and namespace, so _node must not be null.
			return _node.OwnerDocument.CreateElement(tag, _node.NamespaceURI);
		}
	}

	internal class TableRow : TableItemBase
	{
		private List<TableCell> _cells;

		public TableRow(XmlNode node)
			: base(node)
		{
			_cells = new List<TableCell>();
		}

		/// <summary>Get xml node parent name.</summary>
		public string ParentName
		{
			get
            {
				// Name of the tr's parent element, such as table, tbody or thead. AddRows uses it
				// to choose a template row.
				return _node.ParentNode.Name;
            }
		}

		/// <summary>Cell count of row.</summary>
		public int Count
		{
			get
            {
				return _cells.Count;
            }
		}

		/// <summary>Get TableCell of column wiht index <c>columnIndex</c></summary>
		public TableCell this[int columnIndex]
		{
			get
			{
				return _cells[columnIndex];
			}
		}

		/// <summary>Add cell in collection.</summary>
		public void Add(TableCell cell)
		{
			_cells.Add(cell);
		}

		/// <summary>Insert cell in collection.</summary>
		public void Insert(int index, TableCell cell)
		{
			// An index past the end appends instead of throwing.
			_cells.Insert(_cells.Count >= index ? index : _cells.Count, cell);
		}

		/// <summary>Remove cell from collection.</summary>
		public void Remove(int columnIndex)
		{
			_cells.RemoveAt(columnIndex);
		}

		//-------------------------------------------------------------------------
		public TableRow CreateNewRow(bool before)
		{
			// The new tr is created beside this one. Its cell list is then built to match this
			// row's layout, stepping by each cell's colspan.
			TableRow row = CreateInXml(before) as TableRow;

			row.HAlignment = this.HAlignment;
			row.VAlignment = this.VAlignment;

			bool after = before == false;
			for (int i = 0; i < _cells.Count; )
			{
				TableCell cell = this[i];
				int colSpan = cell.ColSpan;

				// A vertical span that continues into the new row is lengthened and covered with
				// dummies. This always happens when inserting after, and when inserting before
				// only if this slot is a dummy, i.e. not the span's top row.
				if (cell.RowSpan > 1 && (after || (before && cell.IsDummy)))
				{
					cell.RowSpan = cell.RowSpan + 1;

					for (int j = 0; j < colSpan; j++)
						row._cells.Add(new DummyTableCell(cell));
				}
				else if (cell.IsReal)
				{
					// Otherwise a new td with the same colspan and alignment is added, followed by
					// its dummies.
					TableCell newCell = row.CreateNewCell();
					newCell.ColSpan = colSpan;
					newCell.HAlignment = cell.HAlignment;
					newCell.VAlignment = cell.VAlignment;

					row._cells.Add(newCell);
					for (int j = 1; j < colSpan; j++)
						row._cells.Add(new DummyTableCell(newCell));
				}
				else if (cell.IsNull)
				{
					row._cells.Add(new NullTableCell());
				}

				i += colSpan;
			}

			return row;
		}

		/// <summary>
		/// Create new td node holding a paragraph and append it to the current row node.
		/// </summary>
		public TableCell CreateNewCell()
		{
			// The td is appended at the end of the row element; the caller decides its grid
			// position.
			XmlNode tdNode = CreateElement("td");
			XmlNode pNode = CreateElement("p");
			pNode.AppendChild(pNode.OwnerDocument.CreateTextNode(char.ConvertFromUtf32(160)));
			tdNode.AppendChild(pNode);

			return new TableCell(_node.AppendChild(tdNode));
		}

		protected override TableItemBase CreateNew()
		{
			// An empty tr; CreateNewRow fills in its cells.
			return new TableRow(CreateElement("tr"));
		}
	}
}
