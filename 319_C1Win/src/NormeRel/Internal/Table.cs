/*
 * Keeps a rectangular grid view of one XHTML table and edits the table through it. Rows come from
 * the tr elements. Each spanning cell is padded with DummyTableCell entries that share its node,
 * and short rows are filled with NullTableCell, so after a rebuild every row has ColumnCount
 * entries and a grid index maps straight to a column. Columns come from the col elements, one
 * entry per unit of span. Editing methods change the XML and patch the grid to match, while
 * RecalculateTable rebuilds both lists from the XML.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using C1.Util.Core;
using C1.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
	internal class Table
	{
		private XmlNode _node;
		/// <summary>
		/// Grid rows in document order; entry j of each row is grid column j, placeholders
		/// included.
		/// </summary>
		private List<TableRow> _rows;
		/// <summary>
		/// One entry per unit of col span, so a col with span 3 yields three entries wrapping the
		/// same node.
		/// </summary>
		private List<TableColumn> _columns;
		/// <summary>
		/// Binds the xhtml prefix used by every XPath query in this class to the table element's
		/// own namespace.
		/// </summary>
		private XmlNamespaceManager _namespaceManager;

		public Table(XmlNode node)
		{
			_rows = new List<TableRow>();
			_columns = new List<TableColumn>();
			_node = node;

			// Climbs from any node inside the table, such as a cell or a paragraph, to the nearest
			// ancestor named table, ignoring case; with no such ancestor the constructor throws
			// ArgumentException.
			while (_node != null && string.Compare(_node.Name, "table", true) != 0)
				_node = _node.ParentNode;

			if (_node == null)
				throw new ArgumentException();

			_namespaceManager = new XmlNamespaceManager(_node.OwnerDocument.NameTable);
			_namespaceManager.AddNamespace("xhtml", _node.NamespaceURI);

			// Builds the grid without rewriting the col elements.
			RecalculateTable(false);
		}

		public TableCell this[int rowIndex, int colIndex]
		{
			get
			{
				// May return a DummyTableCell or a NullTableCell, so callers check IsReal before
				// treating the entry as a cell of its own.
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

		public TableCell GetCell(XmlNode cell)
		{
			// Any failure, whether a null node or one that is not a real cell of this table,
			// yields null instead of an exception.
			try
			{
				int colIndex = -1, rowIndex = -1;
				GetCellPlacement(cell, ref colIndex, ref rowIndex);
				return this[rowIndex, colIndex];
			}
			catch
			{
				return null;
			}
		}

		public int ColumnCount
		{
			get
			{
				int colCount = 0;
				for (int index = 0; index < _rows.Count; index++)
				{
					// Width of the widest row.
					colCount = Math.Max(colCount, _rows[index].Count);
				}

				return colCount;
			}
		}

		public int RowCount
		{
			get { return _rows.Count; }
		}

		#region Найти номер строки и колонки, где располагается данный элемент

		public void GetCellPlacement(XmlNode cell, ref int col, ref int row)
		{
			if (cell != null)
			{
				row = 0;
				while (row < _rows.Count)
				{
					col = 0;
					while (col < _rows[row].Count)
					{
						// Placeholders share their owner's node, so only real entries are tested,
						// and the result is the top-left grid position of a spanning cell.
						if (this[row, col].IsReal && this[row, col].IsNodeView(cell))
							return;
						col++;
					}
					row++;
				}
				// The node is not a cell of this table; a null node gives ArgumentNullException
				// below instead.
				throw new ArgumentOutOfRangeException();
			}

			throw new ArgumentNullException();
		}

		public int GetCellRowIndex(XmlNode cell)
		{
			int cellIdx = -1, rowIdx = -1;
			GetCellPlacement(cell, ref cellIdx, ref rowIdx);
			return rowIdx;
		}

		public int GetCellColumnIndex(XmlNode cell)
		{
			int cellIdx = -1, rowIdx = -1;
			GetCellPlacement(cell, ref cellIdx, ref rowIdx);
			return cellIdx;
		}

		#endregion

		#region Пересоздать информацию о таблице

		public void RecalculateTable(bool withFixColumns)
		{
			_rows.Clear();
			_columns.Clear();

			RecalculateRows();

			// The rows come first because the grid width they produce decides how the col
			// definitions are fixed.
			int colCount = ColumnCount;

            // With withFixColumns the col elements are trimmed or extended to the grid width
            // before the column list is read from them.
            if (withFixColumns)
                FixColumnDefinition(colCount);

			List<XmlNode> nodeColumns = GetColumnsList();
			for (int index = 0; index < nodeColumns.Count; index++)
			{
				_columns.Add(new TableColumn(this, nodeColumns[index]));
			}
		}

		#endregion

		#region Вставить строку

		public void InsertRow(int rowIndex, bool before)
		{
			// CreateNewRow adds the tr beside this row in the XML and fills its grid entries; the
			// grid insert index mirrors the side chosen.
			TableRow newRow = Row(rowIndex).CreateNewRow(before);
			_rows.Insert(before ? rowIndex : rowIndex + 1, newRow);
		}

		#endregion

		#region Вставить колонку

		public void InsertColumn(int columnIndex, bool before)
		{
			// TableColumn.InsertColumn edits both the XML and the grid entries of every row.
			Column(columnIndex).InsertColumn(before);
		}

		#endregion

		#region Расщепить ячейку

		public void SplitCell(int rowIndex, int columnIndex)
		{
			TableCell cell = this[rowIndex, columnIndex];
			int rowSpan = cell.RowSpan;
			int colSpan = cell.ColSpan;

			// A 1x1 cell has nothing to split.
			if (rowSpan == 1 && colSpan == 1)
				return;

			// The placeholders are removed while the old spans can still be read, since
			// ClearSpansFrom counts them from the cell.
			ClearSpansFrom(rowIndex, columnIndex);
			cell.ColSpan = 1;
			cell.RowSpan = 1;

			// создаем ячейки в текущей строчке, чтобы заполнить добавленные при colspan колонки
			for (int index = 1; index < colSpan; index++)
			{
				// Each copy lands right after the cell and fills one of the colSpan - 1 positions
				// freed in the first row.
				Row(rowIndex)
					.Insert(columnIndex + 1, cell.CreateInXml(false) as TableCell);
			}

			// для последующих строк добавляем ячейки в соответствии с cell
			for (int index = 1; index < rowSpan; index++)
			{
				// In each later row the new cells go after the nearest real cell on the left, else
				// before the nearest real cell at or right of the column, else at the end of the
				// tr. Example: a 2x2 cell at (0,0) has no left neighbour in row 1, so two cells
				// are created before that row's next real cell.
				TableCell prevCell = FindFirstPreviousNeighbour(rowIndex + index, columnIndex - 1);
				TableCell nextCell = FindFirstNextNeighbour(rowIndex + index, columnIndex);
				for (int index2 = 0; index2 < colSpan; index2++)
				{
					TableCell newCell = null;
					if (prevCell != null)
						newCell = prevCell.CreateInXml(false) as TableCell;
					else if (nextCell != null)
						newCell = nextCell.CreateInXml(true) as TableCell;
					else
						newCell = Row(rowIndex + index).CreateNewCell();

					Row(rowIndex + index).Insert(columnIndex, newCell);
				}
			}
		}

		#endregion

		#region Удалить текущую таблицу

		public void Delete()
		{
			// Detaches only the table element; the grid still describes the removed table.
			if (_node.ParentNode != null)
				_node.ParentNode.RemoveChild(_node);
		}

		#endregion

		#region Удалить строку

		public void DeleteRow(int rowIndex)
		{
			TableRow row = Row(rowIndex);
			// Every entry is visited, since a cell's dummies need not follow it directly (another
			// cell's dummy can sit between them), and each spanning cell has its RowSpan reduced once.
			List<XmlNode> reduced = new List<XmlNode>();
			for (int index = 0; index < row.Count; index++)
			{
				TableCell cell = row[index];
				// A placeholder's RowSpan reads its owner's attribute, so spans that come down
				// from rows above shrink as well.
				if (cell.RowSpan > 1 && !reduced.Contains(cell.Node))
				{
					reduced.Add(cell.Node);
					cell.RowSpan -= 1;
				}
			}

			// The tr leaves the XML first, then its grid row is dropped.
			row.RemoveFromXml();
			_rows.Remove(row);
		}

		#endregion

		#region Удалить колонку

		public void DeleteColumn(int columnIndex)
		{
			// Column.Delete fixes the cells of every row and removes the col node; the column
			// entry is dropped afterwards.
			Column(columnIndex).Delete();
			_columns.RemoveAt(columnIndex);
		}

		#endregion

		#region Член 1.

		public void AddRows(int count)
		{
			int rowIndex = -1;
			TableRow rowOriginal = null;
			
			for (int index = RowCount - 1; index >= 0; index--)
			{
				// Only rows placed directly in table or tbody can be the template, so new rows
				// never go into thead or tfoot; the last such row is used.
				if (string.Compare(Row(index).ParentName, "table", true) == 0 ||
					string.Compare(Row(index).ParentName, "tbody", true) == 0)
				{
					rowIndex = index;
					break;
				}
			}

			// With no such row, rowIndex stays -1 and Row throws ArgumentOutOfRangeException.
			rowOriginal = Row(rowIndex);
			for (int index = 0; index < count; index++)
			{
				TableRow newRow = rowOriginal.CreateNewRow(false);
				// Each new row is inserted directly after the template, ahead of the rows added
				// earlier.
				_rows.Insert(rowIndex + 1, newRow);
			}
		}

		#endregion

		#region Член 2.

		public void AddColumns(int count)
		{
			// The column at grid width minus one is the template; each new column goes after it in
			// the XML and at the end of the column list.
			TableColumn refColumn = Column(ColumnCount - 1);
			for (int index = 0; index < count; index++)
			{
				TableColumn newColumn = refColumn.InsertColumn(false);
				_columns.Add(newColumn);
			}
		}

		#endregion

		#region Объединить ячейки

		/// <summary>
		/// Объединить ячейки, ограниченные указанными индексами рядов и колонок.
		/// </summary>
		public void MergeCells(int startRowIndex, int startColumnIndex, int endRowIndex, int endColumnIndex)
		{
			TableCell startCell = this[startRowIndex, startColumnIndex];
			TableCell endCell = this[endRowIndex, endColumnIndex];
			// The area reaches the far edge of the end cell's own span. Example: start (0,0) and
			// end (1,1) with ColSpan 2 give rowCount 2 and colCount 3.
			int rowCount = endRowIndex - startRowIndex + 1 + endCell.RowSpan - 1;
			int colCount = endColumnIndex - startColumnIndex + 1 + endCell.ColSpan - 1;
			startCell.RowSpan = rowCount;
			startCell.ColSpan = colCount;

			// The start cell's own content is wrapped in a paragraph before the other contents are
			// appended after it.
			startCell.FixParagraph(_namespaceManager);

			for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
			{
				for (int colIndex = 0; colIndex < colCount; colIndex++)
				{
					TableCell cell = this[startRowIndex + rowIndex, startColumnIndex + colIndex];
					// Placeholders have no content of their own, so only real cells are merged.
					if (cell != startCell && cell.IsReal)
					{
						startCell.Merge(cell, _namespaceManager);
					}
				}
			}

			for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
			{
				// Columns are walked right to left so that removing an entry does not shift the
				// ones still to visit; the start cell's old placeholders are removed here too.
				for (int colIndex = colCount - 1; colIndex >= 0; colIndex--)
				{
					TableCell cell = this[startRowIndex + rowIndex, startColumnIndex + colIndex];
					if (cell != startCell)
					{
						if (cell.IsReal)
							cell.RemoveFromXml();

						Row(startRowIndex + rowIndex).Remove(startColumnIndex + colIndex);
					}
				}
			}

			// Re-inserts placeholders for the new span, which restores each row's entry count.
			PurgeRecord(startRowIndex, startColumnIndex);
		}

		#endregion

        #region Применить стиль

        public void ApplyStyle(string styleClassName)
        {
            // Sets the table's class attribute, creating it if missing; nothing changes when
            // CanApply is false.
            if (_node != null && CanApply(styleClassName))
            {
                XmlAttribute attr = _node.Attributes["class"];
                if (attr == null)
                {
                    attr = _node.OwnerDocument.CreateAttribute("class");
                    _node.Attributes.Append(attr);
                }
                attr.Value = styleClassName;
            }
        }

        public bool CanApply(string styleClassName)
        {
            if (_node != null)
            {
                XmlAttribute attr = _node.Attributes["class"];
                // A style applies unless the class already equals the name exactly, case included.
                return attr == null ||
                    !string.Equals(attr.Value, styleClassName, StringComparison.Ordinal);             
            }
            return false;            
        }

        #endregion

        #region Очистить

        public void ClearFormat()
        {
            if (_node != null)
            {
                // Drops the class attribute, if any, from the table element.
                _node.Attributes.RemoveNamedItem("class");
            }
        }

        #endregion

        #region Найти первую ячейку слева

        private TableCell FindFirstPreviousNeighbour(int rowIndex, int colIndex)
        {
            // Scans left from colIndex inclusive; a negative start returns null at once.
            for (; colIndex >= 0; colIndex--)
            {
                if (this[rowIndex, colIndex].IsReal)
                    return this[rowIndex, colIndex];
            }

            return null;
        }

        #endregion

        #region Найти первую ячейку справа

        private TableCell FindFirstNextNeighbour(int rowIndex, int colIndex)
        {
            TableRow row = Row(rowIndex);
            // Scans right from colIndex inclusive to the end of the row.
            for (; colIndex < row.Count; colIndex++)
            {
                if (this[rowIndex, colIndex].IsReal)
                    return this[rowIndex, colIndex];
            }

            return null;
        }

        #endregion

		#region Создать новый элемент

		private XmlNode CreateElement(string elementName)
		{
			// Creates an element in the table's namespace without attaching it.
			return _node.OwnerDocument.CreateElement(elementName, _node.NamespaceURI);
		}

		#endregion

		#region Получить список элементов Column/ColumnGroup

		private List<XmlNode> GetColumnsList()
		{
			List<XmlNode> list = new List<XmlNode>();

			// Matches col elements directly under the table and one level down, as inside
			// colgroup, in document order.
			XmlNodeList columns = _node.SelectNodes("*/xhtml:col | xhtml:col", _namespaceManager);
			for (int colIndex = 0; colIndex < columns.Count; colIndex++)
			{
				// A missing span, or one below 1, counts as 1.
				int spanCount = Math.Max(columns[colIndex].Attributes.ReadIntAttribute("span", 1), 1);
				for (int index = 0; index < spanCount; index++)
				{
					list.Add(columns[colIndex]);
				}
			}

			return list;
		}

		#endregion

		#region Добавить/удалить товар колонки:

		/// <summary>
		/// Trims or extends the col definitions so their total span equals colCount. Example: spans
		/// 2 and 3 with colCount 4 leave the second col at span 2 and drop every later col in the
		/// same parent.
		/// </summary>
		private void FixColumnDefinition(int colCount)
		{
		    XmlNodeList nodes = _node.SelectNodes("*/xhtml:col | xhtml:col", _namespaceManager);

		    int index = 0;
			for (int i = 0; i < nodes.Count; i++)
			{
				XmlNode node = nodes[i];
				int span = Math.Max(node.Attributes.ReadIntAttribute("span", 1), 1);

				// index is the running total of spans; the first col that reaches colCount is
				// trimmed and ends the scan.
				index += span;

			    if (index < colCount)
			        continue;

			    int newSpan = span - (index - colCount);
			    if (newSpan != span)
			        node.SetAttribute("span", newSpan == 1 ? "" : newSpan.ToString());

                for (int j = i + 1; j < nodes.Count; j++)
                    if (nodes[j].ParentNode == node.ParentNode)
                        node.ParentNode.RemoveChild(nodes[j]);

			    break;
			}

            // If the total stays short, new col elements fill the gap after the last one; for
            // example, spans 1 and 1 with colCount 4 add two. After a trim, index is at least
            // colCount, so this loop does nothing.
            XmlNode last = nodes[nodes.Count - 1];
            for (int i = 0; i < colCount - index; i++)
            {
                last.ParentNode.InsertAfter(CreateElement("col"), last);
            }
		}

		#endregion

		#region Перестроить колонки и строки:

		private void RecalculateRows()
		{
			// Selects tr elements directly under the table and one level down, as in thead, tbody
			// or tfoot.
			XmlNodeList rows = _node.SelectNodes("*/xhtml:tr | xhtml:tr", _namespaceManager);
			for (int index = 0; index < rows.Count; index++)
			{
				TableRow row = new TableRow(rows[index]);

				// Skips children that are not cells, such as whitespace text, and keeps only nodes
				// that pass IsTableCellTag.
				for (XmlNode cell = GetRealCell(rows[index].FirstChild); cell != null; cell = GetRealCell(cell.NextSibling))
				{
					row.Add(new TableCell(cell));
				}

				_rows.Add(row);
			}

			// Rows are visited top to bottom, so placeholders from spans above are already in
			// place and are skipped one at a time.
			for (int index = 0; index < RowCount; index++)
			{

				TableRow row = _rows[index];

				int indexCell = 0;
				while (indexCell < row.Count)
				{

					TableCell cell = row[indexCell];
					if (cell.IsDummy || (cell.RowSpan == 1 && cell.ColSpan == 1))
					{
						indexCell++;
						continue;
					}

					PurgeRecord(index, indexCell);
					// Steps over the cell and the placeholders just inserted after it.
					indexCell += cell.ColSpan;
				}
			}

			// Rows shorter than the widest one are padded at the end with NullTableCell.
			int colCount = ColumnCount;
			for (int index = 0; index < RowCount; index++)
			{

				TableRow row = _rows[index];
				while (row.Count < colCount)
				{
					row.Add(new NullTableCell());
				}
			}
		}

		/// <summary>
		/// Inserts the placeholders of the spanning cell at (rowIndex, colIndex): colSpan - 1 after
		/// it in its own row and colSpan at colIndex in each later row, stopping at the last row.
		/// Example: a 2x2 cell at (0,1) gets one placeholder at (0,2) and two more at (1,1) and
		/// (1,2).
		/// </summary>
		private void PurgeRecord(int rowIndex, int colIndex)
		{
			TableCell cell = this[rowIndex, colIndex];
			int colSpan = cell.ColSpan;
			int rowSpan = cell.RowSpan;

			for (int index = 0; index < rowSpan; index++)
			{
				if (rowIndex + index >= RowCount)
					break;

				TableRow row = _rows[rowIndex + index];
				int idx = index == 0 ? colIndex + 1 : colIndex;

				// Clamping lets placeholders be appended to a row that is still shorter than the
				// span position.
				if (row.Count < idx)
					idx = row.Count;

				for (int i = index == 0 ? 1 : 0; i < colSpan; i++)
				{
					// A placeholder of another spanning cell keeps its position; the insert point
					// moves past it and the same placeholder is tried again.
					if (IsSpanedRec(row, idx, cell))
					{
						idx++;
						i--;
						continue;
					}

					row.Insert(idx, new DummyTableCell(cell));
				}
			}
		}

		private bool IsSpanedRec(TableRow row, int idx, TableCell cell)
		{
			// True only for a placeholder whose owner is a different cell.
			if (row.Count <= idx)
				return false;

			DummyTableCell span = row[idx] as DummyTableCell;
			if (span == null)
				return false;

			return span.Node != cell.Node;
		}

		/// <summary>
		/// Removes the placeholders of one spanning cell by position alone: colSpan - 1 entries
		/// after the cell in its own row and colSpan entries at colIndex in each later row.
		/// </summary>
		private void ClearSpansFrom(int rowIndex, int colIndex)
		{
			TableCell cell = this[rowIndex, colIndex];
			int colSpan = cell.ColSpan;
			int rowSpan = cell.RowSpan;

			for (int index = 0; index < rowSpan; index++)
			{
				if (rowIndex + index >= RowCount)
					break;

				TableRow row = _rows[rowIndex + index];
				if (index == 0)
				{
					for (int i = 1; i < colSpan; i++)
					{
						row.Remove(colIndex + 1);
					}
				}
				else
				{
					for (int i = 0; i < colSpan; i++)
					{
						row.Remove(colIndex);
					}
				}
			}
		}

		/// <summary>
		/// Returns the node itself or the first following sibling that passes IsTableCellTag, or
		/// null when none is left.
		/// </summary>
		private XmlNode GetRealCell(XmlNode node)
		{
			while (node != null && !node.IsTableCellTag())
			{
				node = node.NextSibling;
			}

			return node;
		}

		#endregion

        #region Операции синхронизации

        /// <summary>
        /// Moves the given range onto the table element and selects it.
        /// </summary>
        public void Select(Range range)
        {
            if (_node != null)
            {
                range.MoveToNode(_node);
                range.Select();
            }
        }

        #endregion
	}
}
