/*
 * Models an XHTML table in an XmlDocument as a rectangular grid, and edits the table through it.
 * Each tr becomes a TableRow of TableCell entries. A position covered by another cell's rowspan or
 * colspan holds a SpannedCell sharing that cell's td, and short rows are padded with EmptyCell.
 * Columns come from col elements, repeated by their span. Insert, remove, split and merge change
 * both the XML nodes and the grid in place, and they rely on the grid matching the DOM; Reload
 * rebuilds it from the DOM. TableElement is the shared base for rows, cells and columns: it wraps
 * one node and provides align, class and clone-beside-the-node helpers.
 */
using System; 
using System.Xml;
using System.Collections.Generic;
using C1.Win.NormeRel.UICustomization;

internal class TableGrid
{
	/// <summary>
	/// The table element itself, found by walking up from the node given to the constructor.
	/// </summary>
	private XmlNode _node;
	private List<TableRow> _rows;
	private List<TableColumn> _columns;
	/// <summary>
	/// Maps the prefix "xhtml" to the table's namespace. XPath cannot select namespaced elements by
	/// unprefixed name, so every query below uses this prefix.
	/// </summary>
	private XmlNamespaceManager _nsmgr;

	/// <summary>
	/// Initializes a new instance of TableGrid class for the specified table node.
	/// </summary>
	/// <param name="node"></param>
	public TableGrid(XmlNode node)
	{
		_rows = new List<TableRow>();
		_columns = new List<TableColumn>();

		_node = node;
		// The given node may be any descendant, such as a td or text inside it; names are compared
		// case-insensitively. ArgumentException is thrown if no table ancestor exists.
		while (_node != null && string.Compare(_node.Name, "table", true) != 0)
			_node = _node.ParentNode;
		if (_node == null)
			throw new ArgumentException();

		_nsmgr = new XmlNamespaceManager(_node.OwnerDocument.NameTable);
		_nsmgr.AddNamespace("xhtml", _node.NamespaceURI);

		// Passing false leaves the col elements untouched while loading.
		Reload(false);
	}
	/// <summary>
	/// Returns the node itself or the first following sibling that DomHelper.IsRealNode accepts, or
	/// null.
	/// </summary>
	private XmlNode GetNextRealNode(XmlNode node)
	{
		while (node != null && !DomHelper.IsRealNode(node))
			node = node.NextSibling;
		return node;
	}
	/// <summary>
	/// Gets a cell at a specified row and column.
	/// </summary>
	[System.Runtime.CompilerServices.IndexerName("cell")]
	public TableCell this[int rowIndex, int colIndex]
	{
		get
		{
			// Indexes are grid positions, not td ordinals. In a row holding td colspan=2 followed
			// by td, the second td is at column 2, and column 1 is a SpannedCell.
			return _rows[rowIndex][colIndex];
		}
	}
	/// <summary>
	/// Gets a row at the specified index.
	/// </summary>
	public TableRow GetRow(int index)
	{
		return _rows[index];
	}
	/// <summary>
	/// Gets a columnat the specified index.
	/// </summary>
	public TableColumn GetColumn(int index)
	{
		return _columns[index];
	}
	/// <summary>
	/// Gets a Cell from the specified TD node.
	/// </summary>
	public TableCell FindCell(XmlNode node)
	{
		// Any failure, including a node not found as a content cell, yields null instead of an
		// exception.
		try
		{
			int rowIndex = -1, colIndex = -1;
			FindCellPosition(node, ref colIndex, ref rowIndex);
			return this[rowIndex, colIndex];
		}
		catch
		{
			return null;
		}
	}
	/// <summary>
	/// Gets the number of columns in a table.
	/// </summary>
	public int MaxColumnCount
	{
		// After BuildCellModel pads the rows, every row has exactly this many positions.
		get
		{
			int count = 0;
			for (int rowIndex = 0; rowIndex < _rows.Count; rowIndex++)
				count = Math.Max(count, _rows[rowIndex].CellCount);
			return count;
		}
	}
	/// <summary>
	/// Gets the number of rows in a table.
	/// </summary>
	public int RowCount
	{
		get
		{
			return _rows.Count;
		}
	}
	/// <summary>
	/// Gets a row and column index for the specified TD node.
	/// </summary>
	public void FindCellPosition(XmlNode node, ref int colIndex, ref int rowIndex)
	{
		// Scans row by row and compares only content cells, so a node is found at its top-left
		// position, never at a covered one. ArgumentOutOfRangeException is thrown when no cell
		// wraps the node.
		if (node == null)
			throw new ArgumentNullException();
		rowIndex = 0;
		while (rowIndex < _rows.Count)
		{
			colIndex = 0;
			while (colIndex < _rows[rowIndex].CellCount)
			{
				if (this[rowIndex, colIndex].IsContent && this[rowIndex, colIndex].IsElement(node))
					return;
				++colIndex;
			}
			++rowIndex;
		}
		throw new ArgumentOutOfRangeException();
	}
	/// <summary>
	/// Gets a row index for a specified TD node.
	/// </summary>
	public int GetRowIndex(XmlNode node)
	{
		int colIndex = -1, rowIndex = -1;
		FindCellPosition(node, ref colIndex, ref rowIndex);
		return rowIndex;
	}
	/// <summary>
	/// Gets a column index for a specified TD node.
	/// </summary>
	public int GetColumnIndex(XmlNode node)
	{
		int colIndex = -1, rowIndex = -1;
		FindCellPosition(node, ref colIndex, ref rowIndex);
		return colIndex;
	}
	/// <summary>
	/// Rescans all rows and columns of table, analizing spans values and actual table state.
	/// </summary>
	/// <param name="alignColumns">Determines whether to align the col elements with the number of columns or not.</param>
	public void Reload(bool alignColumns)
	{
		// Order matters: the grid must exist before MaxColumnCount is read, and AlignColsCount
		// must edit the col elements before they are read into _columns.
		_rows.Clear();
		_columns.Clear();
		BuildCellModel();
		int columnCount = MaxColumnCount;
		if (alignColumns)
			AlignColsCount(columnCount);
		
		// col nodes
		List<XmlNode> cols = BuildColumnNodesModel();
		for (int i = 0; i < cols.Count; i++)
			_columns.Add(new TableColumn(this, cols[i]));
	}

	private void BuildCellModel()
	{
		// build cell matrix
		XmlNodeList rowNodes = _node.SelectNodes("*/xhtml:tr | xhtml:tr", _nsmgr);
		for (int i = 0; i < rowNodes.Count; i++)
		{
			TableRow layoutRow = new TableRow(rowNodes[i]);
			// Every real child of the tr becomes a cell; the element name is not checked.
			for (XmlNode tdNode = GetNextRealNode(rowNodes[i].FirstChild); tdNode != null; tdNode = GetNextRealNode(tdNode.NextSibling))
				layoutRow.AddCell(new TableCell(tdNode));
			_rows.Add(layoutRow);
		}

		// fill null's with virtually merged cells
		for (int i = 0; i < RowCount; i++)
		{
			TableRow row = _rows[i];
			int j = 0;
			while (j < row.CellCount)
			{
				TableCell cell = row[j];
				// Covered and 1x1 cells are stepped over. A spanning cell gets its placeholders,
				// and the index jumps past its colspan so they are not revisited. Rows go
				// top-down, so placeholders pushed into lower rows shift those rows' cells right
				// before they are scanned. For example, td(rowspan=2), td over td gives a second
				// row of [Spanned, td].
				if (cell.IsCovered || (cell.ColumnSpan == 1 && cell.RowSpan == 1))
					++j;
				else
				{
					ProcessCellSpan(i, j);
					j += cell.ColumnSpan;
				}
			}
		}
		// fill rows end
		int colCount = MaxColumnCount;
		// Pads short rows with EmptyCell, so any column below MaxColumnCount is valid in every
		// row; rows of 3 and 2 positions leave the second with one EmptyCell.
		for (int rowIndex = 0; rowIndex < RowCount; rowIndex++)
		{
			TableRow row = _rows[rowIndex];
			while (row.CellCount < colCount)
				row.AddCell(new EmptyCell());
		}
	}
	/// <summary>
	/// Inserts SpannedCell entries for the cell at (rowIndex, colIndex). In its own row they fill
	/// the remaining colspan to the right; in each lower row within the rowspan they fill colspan
	/// positions starting at colIndex. Rows past the table end are ignored. A cell at (0,1) with
	/// colspan 2 and rowspan 2 adds (0,2), (1,1) and (1,2).
	/// </summary>
	private void ProcessCellSpan(int rowIndex, int colIndex)
	{
		TableCell srcCell = this[rowIndex, colIndex];

		int colSpan = srcCell.ColumnSpan;
		for (int i = srcCell.RowSpan, rowOffset = 0; rowOffset < i; rowOffset++)
		{
			if ((rowIndex + rowOffset) >= RowCount)
				break;

			TableRow row = _rows[rowIndex + rowOffset];
			int indent = rowOffset == 0 ? colIndex + 1 : colIndex;
			// A row too short for the target position receives the placeholders at its end.
			if (row.CellCount < indent)
				indent = row.CellCount;
			for (int colOffset = rowOffset == 0 ? 1 : 0; colOffset < colSpan; colOffset++)
			{
				// A position already holding another cell's placeholder is stepped over. The
				// decrement cancels the loop's increment, so this cell still gets its full count
				// of placeholders.
				if (CellsAtPosAlreadyMerged(row, indent, srcCell))
				{
					indent++;
					colOffset--;
					continue;
				}
				else
					row.InsertCell(indent, new SpannedCell(srcCell));
			}
		}
	}
	private bool CellsAtPosAlreadyMerged(TableRow row, int indent, TableCell srcCell)
	{
		if (row.CellCount <= indent)
			return false;

		SpannedCell imCell = row[indent] as SpannedCell;
		if (imCell == null)
			return false;

		return !(imCell.Node == srcCell.Node);
	}
	/// <summary>
	/// Undoes ProcessCellSpan's insertions for one cell. It removes colspan-1 entries right of the
	/// cell in its own row and colspan entries at colIndex in each lower covered row, and it
	/// expects the placeholders at those positions.
	/// </summary>
	private void ProcessRowSpan(int rowIndex, int colIndex)
	{
		TableCell srcCell = this[rowIndex, colIndex];

		int colSpan = srcCell.ColumnSpan;
		for (int i = srcCell.RowSpan, rowOffset = 0; rowOffset < i; rowOffset++)
		{
			if ((rowIndex + rowOffset) >= RowCount)
				break;

			TableRow row = _rows[rowIndex + rowOffset];
			if (rowOffset == 0)
				for (int index = 1; index < colSpan; index++)
					row.RemoveCellAt(colIndex + 1);
			else
				for (int index = 0; index < colSpan; index++)
					row.RemoveCellAt(colIndex);
		}
	}
	/// <summary>
	/// Searches leftward from colIndex inclusive for a content cell; returns null if there is none
	/// or colIndex is negative.
	/// </summary>
	private TableCell GetLeftCell(int rowIndex, int colIndex)
	{
		while (colIndex >= 0)
		{
			if (this[rowIndex, colIndex].IsContent)
				return this[rowIndex, colIndex];
			--colIndex;
		}
		return null;
	}
	/// <summary>
	/// Searches rightward from colIndex inclusive; returns null when the row end is reached.
	/// </summary>
	private TableCell GetRightCell(int rowIndex, int colIndex)
	{
		TableRow row = GetRow(rowIndex);
		while (colIndex < row.CellCount)
		{
			if (this[rowIndex, colIndex].IsContent)
				return this[rowIndex, colIndex];
			++colIndex;
		}
		return null;
	}
	private XmlNode CreateNode(string nodeName)
	{
		// Uses the table's namespace so the new element is matched by the xhtml-prefixed queries.
		return _node.OwnerDocument.CreateElement(nodeName, _node.NamespaceURI);
	}
	/// <summary>
	/// Repeats each col by its span, with a missing or sub-1 span taken as 1. Spans 3 and 1 give
	/// [A, A, A, B], so a grid column index maps to the col node covering it.
	/// </summary>
	private List<XmlNode> BuildColumnNodesModel()
	{
		List<XmlNode> actualCols = new List<XmlNode>();
		// build cols model
		XmlNodeList colNodes = _node.SelectNodes("*/xhtml:col | xhtml:col", _nsmgr);
		for (int curColGroup = 0; curColGroup < colNodes.Count; curColGroup++)
		{
			int span = Math.Max(DomHelper.GetAttributeInt(colNodes[curColGroup].Attributes, "span", 1), 1);
			for (int i = 0; i < span; i++)
				actualCols.Add(colNodes[curColGroup]);
		}
		return actualCols;
	}
	/// <summary>
	/// Makes the col spans total exactly colCount. Spans are summed until the total reaches
	/// colCount; that col's span is cut to fit and the nodes after it under the same parent are
	/// removed. Spans 2 and 3 with colCount 4 sum to 2, then 5; the second col gets 3 - (5 - 4) =
	/// 2.
	/// </summary>
	private void AlignColsCount(int colCount)
	{
		XmlNodeList colNodes = _node.SelectNodes("*/xhtml:col | xhtml:col", _nsmgr);
		int curCol = 0;
		for (int curGroupIndex = 0; curGroupIndex < colNodes.Count; curGroupIndex++)
		{
			XmlNode curGroup = colNodes[curGroupIndex];
			int span = Math.Max(DomHelper.GetAttributeInt(curGroup.Attributes, "span", 1), 1);
			curCol += span;
			if (curCol < colCount)
				continue;
			int newSpanValue = span - (curCol - colCount);
			if (newSpanValue != span)
				DomHelper.SetAttribute(curGroup, "span", newSpanValue == 1 ? "" : newSpanValue.ToString());
			XmlNode removeFrom = curGroup.NextSibling;
			while (removeFrom != null)
			{
				curGroup.ParentNode.RemoveChild(removeFrom);
				removeFrom = curGroup.NextSibling;
			}
			break;
		}
		// With no col node they go first in the table, after its caption.
		XmlNode lastColGroup = colNodes.Count > 0 ? colNodes[colNodes.Count - 1] : _node.SelectSingleNode("xhtml:caption", _nsmgr);
		XmlNode colParent = colNodes.Count > 0 ? lastColGroup.ParentNode : _node;
		// Runs only when all spans summed short of colCount, because the early break leaves curCol
		// at or above it. Each new col goes directly after the same reference node; spans
		// totalling 3 with colCount 5 add two cols.
		for (int i = 0; i < colCount - curCol; i++)
			colParent.InsertAfter(CreateNode("col"), lastColGroup);
	}

	/// <summary>
	/// CloneRow adds the tr in the DOM next to the source and builds its positions; the model row
	/// is inserted at the matching index without a reload.
	/// </summary>
	public void InsertRow(int nrowIndex, bool before)
	{
		TableRow sourceRow = GetRow(nrowIndex);
		TableRow row = sourceRow.CloneRow(before);
		this._rows.Insert(before ? nrowIndex : nrowIndex + 1, row);
	}
	/// <summary>
	/// Needs a TableColumn at ncolumnIndex, which exists only if col elements cover it.
	/// DuplicateColumn inserts a position into every row.
	/// </summary>
	public void InsertColumn(int ncolumnIndex, bool before)
	{
		TableColumn column = GetColumn(ncolumnIndex);
		_columns.Insert(before ? ncolumnIndex : ncolumnIndex + 1, column.DuplicateColumn(before));
	}
	/// <summary>
	/// Turns a spanning cell back into single cells. First its placeholders are removed and its
	/// spans reset to 1. Then colspan-1 new tds are added after it in its own row, and colspan new
	/// cells are added at colIndex in each lower row. A 2x2 cell at (0,0) gains (0,1) in row 0,
	/// plus two cells at column 0 in row 1.
	/// </summary>
	public void SplitCell(int rowIndex, int colIndex)
	{
		TableCell cell = this[rowIndex, colIndex];
		int rowSpan = cell.RowSpan;
		int colSpan = cell.ColumnSpan;
		if (rowSpan == 1 && colSpan == 1)
			return;
		ProcessRowSpan(rowIndex, colIndex);
		cell.ColumnSpan = 1;
		cell.RowSpan = 1;
		for (int i = 1; i < colSpan; i++)
			GetRow(rowIndex).InsertCell(colIndex + 1, cell.Clone(false) as TableCell);
		for (int i = 1; i < rowSpan; i++)
		{
			// In lower rows the placeholders are already removed, so colIndex now holds whatever
			// was right of the span. A new td goes after the nearest content cell to the left,
			// else before the nearest one to the right, else at the tr's end.
			TableCell leftPartnerCell = GetLeftCell(rowIndex + i, colIndex - 1); // after
			TableCell rightPartnerCell = GetRightCell(rowIndex + i, colIndex); // before
			for (int j = 0; j < colSpan; j++)
			{
				TableCell newCell = null;
				if (leftPartnerCell != null)
					newCell = leftPartnerCell.Clone(false) as TableCell;
				else if (rightPartnerCell != null)
					newCell = rightPartnerCell.Clone(true) as TableCell;
				else
					newCell = GetRow(rowIndex + i).AppendEmptyCell();
				GetRow(rowIndex + i).InsertCell(colIndex, newCell);
			}
		}
	}
	public void Remove()
	{
		// Detaches the table from the document; the grid model is left as it is.
		if (_node.ParentNode != null)
			_node.ParentNode.RemoveChild(_node);
	}
	/// <summary>
	/// Steps by ColumnSpan, so a span covering several positions is visited once. A placeholder
	/// shares its spanning cell's td, so decrementing through it shortens a cell from an upper row
	/// that reaches into this one. The tr is then detached and dropped from the grid.
	/// </summary>
	public void RemoveRow(int rowIndex)
	{
		TableRow removeRow = GetRow(rowIndex);
		for (int colIndex = 0; colIndex < removeRow.CellCount; )
		{
			TableCell cell = removeRow[colIndex];
			if (cell.RowSpan > 1)
				cell.RowSpan--;
			int incstep = cell.ColumnSpan;
			colIndex += incstep;
		}
		removeRow.Remove();
		_rows.Remove(removeRow);
	}
	public void RemoveColumn(int colIndex)
	{
		// TableColumn.Remove hides the base method; it is reached here because removeCol is typed
		// as TableColumn, so the cells are adjusted as well as the col node.
		TableColumn removeCol = GetColumn(colIndex);
		removeCol.Remove();
		_columns.RemoveAt(colIndex);
	}
	/// <summary>
	/// The source is the last row whose tr sits directly in table or tbody, so rows in other
	/// sections are skipped; with none, GetRow(-1) throws. Every clone is inserted right after the
	/// source, giving count new rows there.
	/// </summary>
	public void AppendRows(int count)
	{
		int sourceIndex = -1;
		for (int i = RowCount - 1; i >= 0; i--)
		{
			if (string.Compare(GetRow(i).ParentName, "table", true) == 0 || string.Compare(GetRow(i).ParentName, "tbody", true) == 0)
			{
				sourceIndex = i;
				break;
			}
		}
		TableRow secondRow = GetRow(sourceIndex);
		for (int i = 0; i < count; i++)
		{
			TableRow newRow = secondRow.CloneRow(false);
			_rows.Insert(sourceIndex + 1, newRow);
		}
	}
	public void AppendColumns(int count)
	{
		// Duplicates the last grid column count times; this requires a TableColumn at that index.
		TableColumn secondCol = GetColumn(MaxColumnCount - 1);
		for (int i = 0; i < count; i++)
		{
			TableColumn newCol = secondCol.DuplicateColumn(false);
			_columns.Add(newCol);
		}
	}
	/// <summary>
	/// The new spans include the bottom-right cell's own span. With first at (0,0) and last at
	/// (1,2) with colspan 2: rowspan 2, colspan 3 + 1 = 4. Other content in the block is appended
	/// into first, and its tds and grid entries are removed. ProcessCellSpan then re-inserts
	/// placeholders for the enlarged cell.
	/// </summary>
	public void MergeRange(int firstRow, int firstColumn, int lastRow, int lastColumn)
	{
		TableCell first = this[firstRow, firstColumn];
		TableCell last = this[lastRow, lastColumn];

		int newRowSpan = lastRow - firstRow + 1 + (last.RowSpan - 1);
		int newColSpan = lastColumn - firstColumn + 1 + (last.ColumnSpan - 1);

		first.RowSpan = newRowSpan;
		first.ColumnSpan = newColSpan;
		first.EnsureParagraph(_nsmgr);
		// copy contents
		for (int rowIndex = 0; rowIndex < newRowSpan; rowIndex++)
		{
			for (int colIndex = 0; colIndex < newColSpan; colIndex++)
			{
				TableCell removeCell = this[firstRow + rowIndex, firstColumn + colIndex];
				if (removeCell != first && removeCell.IsContent)
					first.MergeContent(removeCell, _nsmgr);
			}
		}
		// remove cells
		for (int rowIndex = 0; rowIndex < newRowSpan; rowIndex++)
		{
			// Walks right to left so each RemoveCellAt shifts only positions already handled.
			for (int jointColIndex = newColSpan - 1; jointColIndex >= 0; jointColIndex--)
			{
				TableCell removeCell = this[firstRow + rowIndex, firstColumn + jointColIndex];
				if (removeCell != first)
				{
					if (removeCell.IsContent)
						removeCell.Remove();
					_rows[firstRow + rowIndex].RemoveCellAt(firstColumn + jointColIndex);
				}
			}
		}
		ProcessCellSpan(firstRow, firstColumn);
	}

	public void SetClass(string className) 
	{
		if (_node != null && HasDifferentClass(className))
		{
			XmlAttribute attr = _node.Attributes["class"];
			if (attr == null)
			{
				attr = _node.OwnerDocument.CreateAttribute("class");
				_node.Attributes.Append(attr);
			}
			attr.Value = className;
		}
	}

	public bool HasDifferentClass(string className)
	{
		if (_node != null)
		{
			XmlAttribute attr = _node.Attributes["class"];
			return attr == null || !string.Equals(attr.Value, className, StringComparison.Ordinal);
		}

		return false;
	}

	public void ClearClass()
	{
		if (_node != null)
			_node.Attributes.RemoveNamedItem("class");
	}

	public void ApplyStyle(EditorSelectionRange range)
	{
		if (_node != null)
		{
			range.SelectNode(_node);
			range.Refresh();
		}
	}
}

/// <summary>
/// Wraps one td. The SpannedCell and EmptyCell subclasses mark positions with no td of their own,
/// and the type alone decides IsCovered and IsEmpty.
/// </summary>
internal class TableCell : TableElement
{
	public TableCell(XmlNode cellNode)
		: base(cellNode)
	{
	}
	public int ColumnSpan
	{
		get
		{
			// A missing, invalid or sub-1 colspan reads as 1, as does a cell with no node
			// (EmptyCell). A SpannedCell reads and writes the spanning td's attribute, since it
			// shares that node.
			if (element != null)
				return Math.Max(DomHelper.GetAttributeInt(this.element.Attributes, "colspan", 1), 1);
			return 1;
		}
		set
		{
			// A value of 1 or less is written as an empty value.
			if (element != null)
				DomHelper.SetAttribute(this.element, "colspan", value > 1 ? value.ToString() : string.Empty);
		}
	}
	public int RowSpan
	{
		get
		{
			if (element != null)
				return Math.Max(DomHelper.GetAttributeInt(this.element.Attributes, "rowspan", 1), 1);
			return 1;
		}
		set
		{
			if (element != null)
				DomHelper.SetAttribute(this.element, "rowspan", value > 1 ? value.ToString() : string.Empty);
		}
	}
	public XmlNode Node
	{
		get
		{
			return element;
		}
	}
	public bool IsCovered
	{
		get
		{
			return (this is SpannedCell);
		}
	}
	public bool IsEmpty
	{
		get
		{
			return (this is EmptyCell);
		}
	}
	public bool IsContent
	{
		get
		{
			return !IsCovered && !IsEmpty;
		}
	}
	public void EnsureParagraph(XmlNamespaceManager nsmgr) // add p for text nodes
	{
		// Only when no p exists anywhere inside, the entire inner XML is wrapped in one p.
		if (element.SelectNodes(".//xhtml:p", nsmgr).Count == 0)
			element.InnerXml = string.Format("<p>{0:s}</p>", element.InnerXml);
	}
	public void MergeContent(TableCell cell, XmlNamespaceManager nsmgr)
	{
		// Blank content is skipped. The source td is not removed here; MergeRange removes it
		// afterwards.
		if (!string.IsNullOrEmpty(cell.element.InnerXml)
			&& cell.element.InnerXml.Trim().Length > 0)
			element.InnerXml += cell.element.InnerXml;
	}
	protected override TableElement CreateEmptyCopy()
	{
		// The new td holds a p containing a no-break space (char 160). It stays detached until
		// Clone inserts it.
		XmlNode newNode = CreateChild("td");
		XmlNode p = CreateChild("p");
		p.AppendChild(p.OwnerDocument.CreateTextNode(Char.ConvertFromUtf32(160)));
		newNode.AppendChild(p);
		return new TableCell(newNode);
	}
}
/// <summary>
/// Placeholder for a position covered by another cell; it wraps that cell's node. CreateEmptyCopy
/// returns null, and the callers here clone content cells only.
/// </summary>
internal class SpannedCell : TableCell
{
	public SpannedCell(TableCell cell)
		: base(cell.Node)
	{
	}
	protected override TableElement CreateEmptyCopy()
	{
		return null;
	}
}
internal class EmptyCell : TableCell
{
	/// <summary>
	/// Padding at a row's end with no node: its spans read 1 and it never matches a td.
	/// </summary>
	public EmptyCell()
		: base(null)
	{
	}
	protected override TableElement CreateEmptyCopy()
	{
		return null;
	}
}
internal class TableColumn : TableElement
{
	/// <summary>
	/// The owning grid, needed to find this column's index and to edit every row.
	/// </summary>
	private TableGrid tableControl;
	public TableColumn(TableGrid tableControl, XmlNode colNode)
		: base(colNode)
	{
		this.tableControl = tableControl;
	}
	public TableColumn DuplicateColumn(bool before)
	{
		// Clones the col node and copies its alignment, then walks down this column, stepping by
		// each cell's rowspan. A span crossing the insertion point grows by one column and gets
		// placeholders in every row it covers. A content cell gets a clone with the same rowspan
		// and alignment, and an EmptyCell gets an EmptyCell.
		int curCol = this.doindex;
		TableColumn newNode = Clone(before) as TableColumn;
		newNode.HorizontalAlign = HorizontalAlign;
		newNode.VerticalAlign = VerticalAlign;
		bool doinsert = !before;
		for (int curRow = 0; curRow < tableControl.RowCount; )
		{
			TableCell curCell = tableControl[curRow, curCol];
			int cspan = curCell.ColumnSpan;
			// When inserting before, only a placeholder (a position inside a span) widens the
			// span; before a span's first column, the content branch adds a new cell. E.g. column
			// 1 under a td colspan=2 at column 0, inserting after, gives colspan 3.
			if (cspan > 1 && (doinsert || (before && curCell.IsCovered)))
			{
				curCell.ColumnSpan = curCell.ColumnSpan + 1;
				for (int i = curRow; i < curRow + curCell.RowSpan && i < tableControl.RowCount; i++)
					tableControl.GetRow(i).InsertCell(before ? curCol : curCol + 1, new SpannedCell(curCell));
			}
			else if (curCell.IsContent)
			{
				TableCell c = curCell.Clone(before) as TableCell;
				c.RowSpan = curCell.RowSpan;
				c.HorizontalAlign = curCell.HorizontalAlign;
				c.VerticalAlign = curCell.VerticalAlign;
				tableControl.GetRow(curRow).InsertCell(before ? curCol : curCol + 1, c);
			}
			else if (curCell.IsEmpty)
				tableControl.GetRow(curRow).InsertCell(before ? curCol : curCol + 1, new EmptyCell());
			curRow += curCell.RowSpan;
		}
		return newNode;
	}
	public new void Remove()
	{
		// For each cell down this column: a spanning cell loses one column of span, and a single
		// content cell loses its td. Then one grid entry is removed from every row the cell
		// covers, and finally the col node goes.
		int curCol = this.doindex;
		for (int curRow = 0; curRow < tableControl.RowCount; )
		{
			TableCell curCell = tableControl[curRow, curCol];
			int cspan = curCell.ColumnSpan;
			if (cspan > 1)
				curCell.ColumnSpan -= 1;
			else if (curCell.IsContent)
				curCell.Remove();
			// For a content cell that spans columns, the entry to its right (a placeholder) is
			// removed, so the cell stays at its position; a placeholder is removed in place.
			int indent = cspan > 1 && !curCell.IsCovered ? curCol + 1 : curCol;
			tableControl.GetRow(curRow).RemoveCellAt(indent);
			for (int rowOffset = curCell.RowSpan, i = curRow + 1; i < curRow + rowOffset && i < tableControl.RowCount; i++)
				tableControl.GetRow(i).RemoveCellAt(curCol);
			curRow += curCell.RowSpan;
		}
		if (element != null)
			base.Remove();
	}
	public int Span
	{
		get
		{
			if (element != null)
				return Math.Max(DomHelper.GetAttributeInt(element.Attributes, "span", 1), 1);
			return 1;
		}
		set
		{
			if (element != null)
				DomHelper.SetAttribute(element, "span", value > 1 ? value.ToString() : string.Empty);
		}
	}
	public XmlNode ColumnNode
	{
		get
		{
			return element;
		}
	}
	protected override TableElement CreateEmptyCopy()
	{
		return new TableColumn(tableControl, CreateChild("col"));
	}
	/// <summary>
	/// Gets the index of current column
	/// </summary>
	private int doindex
	{
		// Searches by reference: a col with span > 1 backs several TableColumn objects, and only
		// this one matches. The search covers indexes below MaxColumnCount, and -1 means not
		// found.
		get
		{
			for (int i = tableControl.MaxColumnCount - 1; i >= 0; i--)
			{
				if (tableControl.GetColumn(i) == this)
					return i;
			}
			return -1;
		}
	}
}
/// <summary>
/// Shared base: wraps one XML node, which is null for EmptyCell. Subclasses supply CreateEmptyCopy
/// for Clone.
/// </summary>
internal abstract class TableElement
{
	protected XmlNode element;

	protected abstract TableElement CreateEmptyCopy();

	public TableElement(XmlNode node)
	{
		this.element = node;
	}
	public bool IsElement(XmlNode node)
	{
		return (this.element == node);
	}
	public HorizontalAlignment HorizontalAlign
	{
		get
		{
			// An absent align attribute is parsed from an empty string, the same as a node-less
			// element.
			XmlAttribute attrAlign = this.element != null ? this.element.Attributes["align"] : null;
			return XHTMLItemBase.StringToHAlign(attrAlign != null ? attrAlign.Value : string.Empty);
		}
		set
		{
			// The lower-cased enum name is written; the enum's default value is written as an
			// empty value.
			if (element != null)
				DomHelper.SetAttribute(element, "align", value != default(HorizontalAlignment) ? value.ToString().ToLowerInvariant() : string.Empty);
		}
	}
	public VerticalAlignment VerticalAlign
	{
		get
		{
			XmlAttribute attrVAlign = this.element != null ? this.element.Attributes["valign"] : null;
			return XHTMLItemBase.StringToVAlign(attrVAlign != null ? attrVAlign.Value : string.Empty);
		}
		set
		{
			if (element != null)
				DomHelper.SetAttribute(element, "valign", value != default(VerticalAlignment) ? value.ToString().ToLowerInvariant() : string.Empty);
		}
	}

	public void Remove()
	{
		// A node that is already detached is left as it is.
		if (element.ParentNode != null)
			element.ParentNode.RemoveChild(this.element);
	}
	public TableElement Clone(bool before) // if not before -> after
	{
		// Only the DOM placement is done here. Callers position the returned element in the grid
		// themselves.
		TableElement newNode = CreateEmptyCopy();
		if (before)
			element.ParentNode.InsertBefore(newNode.element, element);
		else
			element.ParentNode.InsertAfter(newNode.element, element);
		return newNode;
	}

	public void SetClass(string className) 
	{
		if (element != null && IsClassDifferent(className))
		{
			XmlAttribute attr = element.Attributes["class"];
			if (attr == null)
			{
				attr = element.OwnerDocument.CreateAttribute("class");
				element.Attributes.Append(attr);
			}
			attr.Value = className;
		}
	}

	public bool IsClassDifferent(string className)
	{
		if (element != null)
		{
			XmlAttribute attr = element.Attributes["class"];
			return attr == null || !string.Equals(attr.Value, className, StringComparison.Ordinal);
		}

		return false;
	}

	public void ClearClass()
	{
		if (element != null)
			element.Attributes.RemoveNamedItem("class");
	}

	public void ApplyStyle(EditorSelectionRange range)
	{
		if (element != null)
		{
			range.SelectNode(element);
			range.Refresh();
		}
	}

	protected XmlNode CreateChild(string nodeName)
	{
		// Same document and namespace as this element; the node is returned unattached.
		return element.OwnerDocument.CreateElement(nodeName, element.NamespaceURI);
	}
}
internal class TableRow : TableElement
{
	/// <summary>
	/// One entry per grid position, including placeholders and padding, so indexes line up across
	/// rows.
	/// </summary>
	private List<TableCell> _cells;

	public TableRow(XmlNode node)
		: base(node)
	{
		_cells = new List<TableCell>();
	}
	public string ParentName
	{
		get
		{
			// For example tbody; AppendRows uses it to pick its source row.
			return element.ParentNode.Name;
		}
	}

	public int CellCount
	{
		get
		{
			return _cells.Count;
		}
	}
	[System.Runtime.CompilerServices.IndexerName("cell")]
	public TableCell this[int columnIndex]
	{
		get
		{
			return _cells[columnIndex];
		}
	}
	public void AddCell(TableCell cell)
	{
		_cells.Add(cell);
	}
	public void InsertCell(int columnIndex, TableCell cell)
	{
		// An index past the end appends instead of throwing.
		_cells.Insert((_cells.Count >= columnIndex ? columnIndex : _cells.Count), cell);
	}
	public void RemoveCellAt(int columnIndex)
	{
		_cells.RemoveAt(columnIndex);
	}

	public TableRow CloneRow(bool before)
	{
		// Creates the new tr beside this one and fills its grid positions, stepping by colspan. A
		// rowspan crossing the new row's boundary grows by one and gets placeholders. Otherwise a
		// content cell gets a fresh td with the same colspan and alignment, and an EmptyCell stays
		// empty. Inserting after a td with rowspan 2 gives it rowspan 3.
		TableRow newRow = base.Clone(before) as TableRow;
		newRow.HorizontalAlign = HorizontalAlign;
		newRow.VerticalAlign = VerticalAlign;
		bool doInsertEmpty = !before;
		int colIndex = 0;
		while (colIndex < _cells.Count)
		{
			TableCell cell = this[colIndex];
			int curColSpan = cell.ColumnSpan;
			if (cell.RowSpan > 1 && (doInsertEmpty || (before && cell.IsCovered)))
			{
				cell.RowSpan = cell.RowSpan + 1;
				for (int i = 0; i < curColSpan; i++)
					newRow._cells.Add(new SpannedCell(cell));
			}
			else if (cell.IsContent)
			{
				// AppendEmptyCell only attaches the td to the new tr, so it is added to the grid
				// here. Columns are visited left to right, so td order matches the grid.
				TableCell newCell = newRow.AppendEmptyCell();
				newCell.ColumnSpan = curColSpan;
				newCell.HorizontalAlign = cell.HorizontalAlign;
				newCell.VerticalAlign = cell.VerticalAlign;
				newRow._cells.Add(newCell);
				for (int i = 1; i < curColSpan; i++)
					newRow._cells.Add(new SpannedCell(newCell));
			}
			else if (cell.IsEmpty)
				newRow._cells.Add(new EmptyCell());
			colIndex += curColSpan;
		}
		return newRow;
	}

	/// <summary>
	/// Builds a td holding a p with a no-break space and appends it to this tr in the DOM. It does
	/// not add the cell to this row's grid positions.
	/// </summary>
	public TableCell AppendEmptyCell()
	{
		XmlNode tdNode = CreateChild("td");
		XmlNode pNode = CreateChild("p");
		pNode.AppendChild(pNode.OwnerDocument.CreateTextNode(Char.ConvertFromUtf32(160)));
		tdNode.AppendChild(pNode);
		return new TableCell(element.AppendChild(tdNode));
	}
	protected override TableElement CreateEmptyCopy()
	{
		return new TableRow(CreateChild("tr"));
	}
}
