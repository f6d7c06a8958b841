/*
 * Takes an editor text range, finds the table that holds both of its ends, maps the end cells to
 * grid positions and keeps a normalized rectangle of rows and columns. The public members then
 * report what that rectangle allows (actions, alignment, styles) and carry it out through the
 * Table grid indexer and its Row and Column accessors. The rectangle, the table and the end cells
 * are all set once in the constructor, and no member recomputes them after the XML changes.
 * Effective alignments are read lazily and cached in nullable fields.
 */
using System;
using System.Linq;
using System.Web;
using System.Xml;
using System.Collections.Generic;

using C1.Win.NormeRel.UICustomization;
using C1.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
    internal class XHTMLTableHelper
    {
        /// <summary>
        /// Element names that ApplyStyle and CanApply match case-insensitively against the caller's
        /// tag argument.
        /// </summary>
        internal static class Tags
		{
			internal const string ColGroup = "colgroup";
			internal const string Col = "col";
			internal const string Table = "table";
			internal const string Body = "tbody";
			internal const string Row = "tr";
			internal const string CellData = "td";
			internal const string CellHeader = "th";
		}

		internal static class Path
		{
			/// <summary>
			/// XPath expressions with an "xhtml" prefix, which needs a namespace binding; the row
			/// and col forms match both direct children and children one level down, such as rows
			/// inside tbody.
			/// </summary>
			internal const string SelectAllRows = "*/xhtml:tr | xhtml:tr";
            internal const string SelectAllColGroups = "xhtml:colgroup";
            internal const string SelectAllCols = "*/xhtml:col | xhtml:col";
		}

		private Table _table;
		private List<XmlNode> _caption = new List<XmlNode>();
		private C1TextRange _range;
		/// <summary>
		/// Cache for HAlign and VAlign: null until first read under a cell selection, and nothing
		/// in the class clears it, so later reads return the first computed value.
		/// </summary>
		private HorizontalAlignment? _hAlignment;
		private VerticalAlignment? _vAlignment;
		/// <summary>
		/// Cell elements that hold the start and end of the range; either is null when that end
		/// lies outside a cell.
		/// </summary>
		private XmlNode _firstNode;
		private XmlNode _lastNode;
		/// <summary>
		/// Bounding box kept normalized so that _firstRow &lt;= _lastRow and _leftColumn &lt;=
		/// _rightColumn; all four stay 0 when there is no cell selection.
		/// </summary>
		private int _firstRow;
		private int _lastRow;
		private int _leftColumn;
		private int _rightColumn;
		/// <summary>
		/// _showCellSel is true only when both range ends are inside cells; _showFullTableSel is
		/// set when the table has a caption child and is exposed as HasCaption.
		/// </summary>
		private bool _showCellSel;
		private bool _showFullTableSel;

		public XHTMLTableHelper(C1TextRange ranges)
		{
            _range = ranges;
			_showCellSel = false;
			_showFullTableSel = false;
			
			// The null check comes after the assignment, but it still runs before anything reads
			// _range.
			if (_range == null)
			{
				throw new ArgumentNullException();
			}

			// An empty range is rejected, because the bounding box needs both a start node and an
			// end node.
			if (_range.Count == 0)
			{
			    throw new ArgumentOutOfRangeException();
			}
			
			// calculate bounding box
			XmlNode startNode = _range.Start.Node;
			XmlNode endNode = _range.End.Node;
			// Each end climbs to its nearest table ancestor, itself included, so with nested
			// tables both ends must resolve to the same innermost table; otherwise _table stays
			// null and SelectionInsideTable is false.
			XmlNode startTable = GetNearestTable(startNode);
			XmlNode endTable = GetNearestTable(endNode);

			// all cells are located into the same table tag
			if (startTable == endTable && startTable != null)
			{
				// looking for assigned caption-tags
				foreach (XmlNode childNode in startTable.ChildNodes)
				{
					// Case-insensitive match; one caption child or several set the same flag.
					if (string.Compare(childNode.Name, "caption", true) == 0)
					{
						_showFullTableSel = true;
					}
				}
				    
				_table = new Table(startTable);
				
				_firstNode = XmlNodeHelper.GetTableCell(startNode);
				_lastNode = XmlNodeHelper.GetTableCell(endNode);

				int r1 = -1;
				int c1 = -1;
				int r2 = -1;
				int c2 = -1;				

				// show cell selection only when both ends are inside cells
				_showCellSel = _firstNode != null && _lastNode != null;

				if (_showCellSel)
				{
					try
					{
						// GetCellPlacement fills the column first and then the row. Example: start
						// at row 3, column 1 and end at row 1, column 2 give rows 1..3 and columns
						// 1..2, whichever way the range was dragged.
						_table.GetCellPlacement(_firstNode, ref c1, ref r1);
						_table.GetCellPlacement(_lastNode, ref c2, ref r2);					
						
						_firstRow = Math.Min(r1, r2);
						_lastRow = Math.Max(r1, r2);
						_leftColumn = Math.Min(c1, c2);
						_rightColumn = Math.Max(c1, c2);
					}
					catch
					{
						// If either placement throws, the table is dropped, so
						// SelectionInsideTable becomes false and every action and style check is
						// refused.
						_table = null;
					}
				}
			}
        }

		//-----------------------------------------------------------------------
		private XmlNode GetNearestTable(XmlNode node)
		{
			// Walks up the parents, comparing names case-insensitively; returns the node itself if
			// it is a table, or null at the root.
			while (node != null && string.Compare(node.Name, "table", true) != 0)
			{
				node = node.ParentNode;
			}
			return node;			
		}
		
		//-----------------------------------------------------------------------
		private void SetAlignment(HorizontalAlignment hAlign, VerticalAlignment vAlign, IEnumerable<TableItemBase> cells)
		{
			// Writes both alignments to each item; Default is written as an empty attribute value
			// by the TableItemBase setters.
			foreach (TableItemBase cell in cells)
			{
				cell.HAlignment = hAlign;
				cell.VAlignment = vAlign;
			}
		}

		//-----------------------------------------------------------------------
		private HorizontalAlignment GetCellHAlignment(TableCell cell)
		{
			// The effective horizontal alignment is the cell's own value, then the column's, then
			// the row's, and falls back to Left.
			int c = -1, r = -1;
			_table.GetCellPlacement(cell.Node, ref c, ref r);
			TableRow row = _table.Row(r);
			TableColumn col = _table.Column(c);

			if (cell.HAlignment != HorizontalAlignment.Default)
			{
				return cell.HAlignment;
			}
			if (col.HAlignment != HorizontalAlignment.Default)
			{
				return col.HAlignment;
			}
			if (row.HAlignment != HorizontalAlignment.Default)
			{
				return row.HAlignment;
			}

			return HorizontalAlignment.Left;
		}

		//-----------------------------------------------------------------------
		private VerticalAlignment GetCellVAlignment(TableCell cell)
		{
			// The vertical order differs from the horizontal one: cell, then row, then column,
			// falling back to Middle.
			int c = -1, r = -1;
			_table.GetCellPlacement(cell.Node, ref c, ref r);
			TableRow row = _table.Row(r);
			TableColumn col = _table.Column(c);

			if (cell.VAlignment != VerticalAlignment.Default)
			{
				return cell.VAlignment;
			}
			if (row.VAlignment != VerticalAlignment.Default)
			{
				return row.VAlignment;
			}
			if (col.VAlignment != VerticalAlignment.Default)
			{
				return col.VAlignment;
			}

			return VerticalAlignment.Middle;
		}
		
		//-----------------------------------------------------------------------
		private IEnumerable<TableItemBase> EnumerateSelectedCells()
		{
			// Yields every grid position in row-major order, including positions covered by spans;
			// a 2x3 box yields 6 items.
			for (int r = _firstRow; r <= _lastRow; r++)
			{
				for (int c = _leftColumn; c <= _rightColumn; c++)
				{
					yield return _table[r, c];
				}
			}
		}

		//-----------------------------------------------------------------------
		private IEnumerable<TableItemBase> GetSelectedRows()
		{
			for (int r = _firstRow; r <= _lastRow; r++)
			{
				yield return _table.Row(r);
			}
		}

		//-----------------------------------------------------------------------
		private IEnumerable<TableItemBase> GetSelectedColumns()
		{
			for (int c = _leftColumn; c <= _rightColumn; c++)
			{
				yield return _table.Column(c);
			}
		}

		//-----------------------------------------------------------------------
		private XmlNode DeleteColumns()
		{
			// When the box covers all columns, the whole table is removed and null is returned.
			// Otherwise columns are deleted right to left so that the indices still to be deleted
			// stay valid, and the cell to select is clamped. Example: with 5 columns, deleting
			// 3..4 leaves 3, and Min(3, 2) picks column 2.
			XmlNode cellForSelection = null;
			if (_rightColumn - _leftColumn + 1 == _table.ColumnCount)
			{
				_table.Delete();
			}
			else
			{
				for (int c = _rightColumn; c >= _leftColumn; c--)
				{
					_table.DeleteColumn(c);
				}

				cellForSelection = _table[_firstRow, Math.Min(_leftColumn, _table.ColumnCount - 1)].Node;
			}

			return cellForSelection;
		}

		//-----------------------------------------------------------------------
		private XmlNode DeleteRows()
		{
			// Works like DeleteColumns. Example: with 4 rows, deleting rows 2..3 leaves 2, and
			// Min(2, 1) selects row 1.
			XmlNode cellForSelection = null;
			if (_lastRow - _firstRow + 1 == _table.RowCount)
			{
				_table.Delete();
			}
			else
			{
				for (int r = _lastRow; r >= _firstRow; r--)
				{
					_table.DeleteRow(r);
				}

				cellForSelection = _table[Math.Min(_firstRow, _table.RowCount - 1), _leftColumn].Node;
			}

			return cellForSelection;
		}

		//-----------------------------------------------------------------------
		private TableSelectionType SetCellVAlignment(HorizontalAlignment hAlign, VerticalAlignment vAlign)
		{
			// Toggles alignment: when the selection already has the requested pair, it is reset to
			// Default. A single cell compares its own attributes; a range compares the effective,
			// cached HAlign and VAlign.
			bool singleCell = _leftColumn == _rightColumn && _firstRow == _lastRow;
			bool wholeRow = _rightColumn - _leftColumn + 1 == _table.ColumnCount;
			bool wholeColumn = _lastRow - _firstRow + 1 == _table.RowCount;

			if (singleCell)
			{
				TableCell cell = _table[_firstRow, _leftColumn];
				bool res = cell.HAlignment == hAlign && cell.VAlignment == vAlign;
				cell.HAlignment = res ? HorizontalAlignment.Default : hAlign;
				cell.VAlignment = res ? VerticalAlignment.Default : vAlign;
			}
			else
			{
				bool res = HAlign == hAlign && VAlign == vAlign;
				SetAlignment(res ? HorizontalAlignment.Default : hAlign, 
					res ? VerticalAlignment.Default : vAlign,
					EnumerateSelectedCells()
					);
			}

			// The whole-table test runs first, so a 1x1 table reports Table, not SingleCell;
			// ExecuteAlign discards this result.
			if (wholeRow && wholeColumn)
			{
				return TableSelectionType.Table;
			}
			if (singleCell)
			{
				return TableSelectionType.SingleCell;
			}
			else if (_firstRow == _lastRow)
			{
				return wholeRow ? TableSelectionType.WholeRow : TableSelectionType.CellsWithinRow;
			}
			else if (_leftColumn == _rightColumn)
			{
				return wholeColumn ? TableSelectionType.WholeColumn : TableSelectionType.CellsWithinColumn;
			}
			else if (wholeRow)
			{
				return TableSelectionType.RowsRange;
			}
			else if (wholeColumn)
			{
				return TableSelectionType.ColumnsRange;
			}
			else
			{
				return TableSelectionType.CellsRange;
			}
		}

		//-----------------------------------------------------------------------
		private HorizontalAlignment GetSelectionHAlignment()
		{
			// Collects the distinct effective alignments; a selection with more than one returns
			// Default to signal mixed values.
			List<HorizontalAlignment> hAlign = new List<HorizontalAlignment>();
			
			foreach (TableCell cell in EnumerateSelectedCells())
			{
				HorizontalAlignment cellHAlign = GetCellHAlignment(cell);
				if (hAlign.IndexOf(cellHAlign) < 0)
				{
					hAlign.Add(cellHAlign);
				}
			}
			
			if (hAlign.Count != 1)
			{
				return HorizontalAlignment.Default;
			}

			return hAlign[0];
		}
		
		//-----------------------------------------------------------------------
		private VerticalAlignment GetSelectionVAlignment()
		{
			List<VerticalAlignment> vAlign = new List<VerticalAlignment>();
			
			foreach (TableCell cell in EnumerateSelectedCells())
			{
				VerticalAlignment cellVAlign = GetCellVAlignment(cell);
				if (vAlign.IndexOf(cellVAlign) < 0)
				{
					vAlign.Add(cellVAlign);
				}
			}
			
			if (vAlign.Count != 1)
			{
				return VerticalAlignment.Default;
			}

			return vAlign[0];
		}
		
		//-----------------------------------------------------------------------
		private XmlNode GetCellNodeOrAny(XmlNode node)
		{
			// Walks forward through siblings to the first td or th node, returning null if none
			// follows.
			while (node != null && !XmlNodeHelper.IsTableCellTag(node))
			{
				node = node.NextSibling;
			}
			return node;
		}

		//-----------------------------------------------------------------------
		#region Public interface

		public bool CanExecute(TableAction action)
		{
			// Table deletion needs only a resolved table; structural edits and merging need both
			// ends in cells; splitting needs exactly one grid position.
			switch (action)
			{
				case TableAction.DeleteTable:
					return SelectionInsideTable;
				case TableAction.DeleteRows:
				case TableAction.DeleteColumns:
				case TableAction.InsertBefore:
				case TableAction.InsertAfter:
				case TableAction.InsertAbove:
				case TableAction.InsertBelow:
				case TableAction.Merge:
					return OnlyCellsSelected;
				case TableAction.Split:
					return SingleCellSelected;
			}
			return false;
		}

		//-----------------------------------------------------------------------		
		public bool Execute(TableAction action, out XmlNode cellForSelection)
		{
			// The out node stays null unless the action supplies one. Any exception returns false
			// with no rollback of XML changes already made.
			cellForSelection = null;
			
			try
			{
				switch (action)
				{
					case TableAction.DeleteTable:
						_table.Delete();
						break;
					case TableAction.DeleteRows:
						cellForSelection = DeleteRows();
						break;
					case TableAction.DeleteColumns:
						cellForSelection = DeleteColumns();
						break;
					case TableAction.InsertAbove:
						// The end cell nodes are captured so the editor can select the original
						// cell after the new row or column is inserted next to it.
						cellForSelection = _firstNode;
						_table.InsertRow(_firstRow, true);
						break;
					case TableAction.InsertBelow:
						cellForSelection = _lastNode;
						_table.InsertRow(_lastRow, false);
						break;
					case TableAction.InsertBefore:
						cellForSelection = _firstNode;
						_table.InsertColumn(_leftColumn, true);
						break;
					case TableAction.InsertAfter:
						cellForSelection = _lastNode;
						_table.InsertColumn(_rightColumn, false);
						break;
					case TableAction.Merge:
						// The top-left cell node is read before merging, because MergeCells
						// changes the grid.
						cellForSelection = _table[_firstRow, _leftColumn].Node;
						_table.MergeCells(_firstRow, _leftColumn, _lastRow, _rightColumn);
						break;
					case TableAction.Split:
						// Split leaves cellForSelection null.
						_table.SplitCell(_firstRow, _leftColumn);
						break;
					default:
						return false;
				}
			}
			catch
			{
				return false;
			}
			
			return true;
		}
		
		//-----------------------------------------------------------------------
		public bool CanExecuteAlign()
		{
			return OnlyCellsSelected;
		}

		//-----------------------------------------------------------------------
		public bool ExecuteAlign(HorizontalAlignment hAlignment, VerticalAlignment vAlignment,
			out XmlNode cellForSelection)
		{
			// cellForSelection is always null here; the result is true unless setting the
			// alignment throws.
			cellForSelection = null;
			
			try
			{
				SetCellVAlignment(hAlignment, vAlignment);
			}
			catch
			{
				return false;
			}

			return true;
		}
		
		//-----------------------------------------------------------------------
		public void ApplyStyle(string tag, string styleClassName)
		{
			// Table styles apply to the table element, col to the selected columns, tr to the
			// selected rows, and td or th to every grid position in the box; any other tag does
			// nothing. This method checks neither SelectionInsideTable nor OnlyCellsSelected.
			if (string.Compare(tag, Tags.Table, true) == 0)
			{
				_table.ApplyStyle(styleClassName);
				return;
			}

			IEnumerable<TableItemBase> items;
			if (string.Compare(tag, Tags.Col, true) == 0)
			{
				items = GetSelectedColumns();
			}
			else if (string.Compare(tag, Tags.Row, true) == 0)
			{
				items = GetSelectedRows();
			}
			else if (
					string.Compare(tag, Tags.CellData, true) == 0 ||
					string.Compare(tag, Tags.CellHeader, true) == 0
					)
			{
				items = EnumerateSelectedCells();
			}
			else return;

			foreach (TableItemBase item in items)
			{
				item.ApplyStyle(styleClassName);
			}
		}

		//-----------------------------------------------------------------------
		public bool CanApply(string tag, string styleClassName)
		{
			// A table style needs only a resolved table; the other tags also require a cell
			// selection.
			if (!SelectionInsideTable)
			{
				return false;
			}

			if (string.Compare(tag, Tags.Table, true) == 0)
			{
				return _table.CanApply(styleClassName);
			}

			if (!OnlyCellsSelected)
			{
				return false;
			}

			IEnumerable<TableItemBase> items;
			if (string.Compare(tag, Tags.Col, true) == 0)
			{
				items = GetSelectedColumns();
			}
			else if (string.Compare(tag, Tags.Row, true) == 0)
			{
				items = GetSelectedRows();
			}
			else if (
					  string.Compare(tag, Tags.CellData, true) == 0 ||
					  string.Compare(tag, Tags.CellHeader, true) == 0
					)
			{
				items = EnumerateSelectedCells();
			}
			else return false;

			// True as soon as one target item does not already carry the class.
			foreach (TableItemBase item in items)
			{
				if (item.CanApply(styleClassName))
				{
					return true;
				}
			}

			return false;
		}

		//-----------------------------------------------------------------------
		public void ClearFormat()
		{
			// Removes class attributes from the real cells in the box, from rows when every column
			// is covered, from columns when every row is covered, and from the table when both are
			// covered.
			if (_table == null || !_showCellSel)
			{
				return;
			}

			bool wholeRow = _rightColumn - _leftColumn + 1 == _table.ColumnCount;
			bool wholeCol = _lastRow - _firstRow + 1 == _table.RowCount;
			bool wholeTable = wholeRow && wholeCol;

			for (int r = _firstRow; r <= _lastRow; r++)
			{
				for (int c = _leftColumn; c <= _rightColumn; c++)
				{
					// IsReal skips grid positions that a spanning cell covers, since they have no
					// element of their own.
					if (_table[r, c].IsReal)
					{
						_table[r, c].ClearFormat();
					}
				}
			}
			
			if (wholeRow)
			{
				for (int r = _firstRow; r <= _lastRow; r++)
				{
					_table.Row(r).ClearFormat();
				}
			}

			if (wholeCol)
			{
				for (int c = _leftColumn; c <= _rightColumn; c++)
				{
					_table.Column(c).ClearFormat();
				}
			}

			if (wholeTable)
			{
				_table.ClearFormat();
			}
		}

		//-----------------------------------------------------------------------
		public bool SelectionInsideTable
		{
			get { return _table != null; }
		}
		
		//-----------------------------------------------------------------------
		public bool OnlyCellsSelected
		{
			// True only when the table resolved and both range ends were in cells.
			get { return SelectionInsideTable && _showCellSel; }
		}
		
		//-----------------------------------------------------------------------
		public bool SingleColumnSelected
		{
			get { return OnlyCellsSelected && _leftColumn == _rightColumn; }
		}

		//-----------------------------------------------------------------------
		public bool SingleRowSelected
		{
			get { return OnlyCellsSelected && _firstRow == _lastRow; }
		}

		//-----------------------------------------------------------------------
		public bool SingleCellSelected
		{
			get { return SingleColumnSelected && SingleRowSelected; }
		}

		//-----------------------------------------------------------------------
		public bool SingleSpanedCellSelected
		{
			get
			{
				if (SingleCellSelected)
				{
					TableCell cell = _table[_firstRow, _leftColumn];
					// A single grid position counts as spanned when its cell covers more than one
					// row or column.
					return cell.RowSpan > 1 || cell.ColSpan > 1;
				}
				return false;
			}
		}

		//-----------------------------------------------------------------------
		public bool WholeTableSelected
		{
			// The box must cover every column and every row of the grid.
			get { return OnlyCellsSelected && _rightColumn - _leftColumn + 1 == _table.ColumnCount && _lastRow - _firstRow + 1 == _table.RowCount; }
		}

		//-----------------------------------------------------------------------
		public bool HasCaption
		{
			get { return _showFullTableSel; }
		}

		//-----------------------------------------------------------------------
		public HorizontalAlignment HAlign
		{
			get
			{
				if (OnlyCellsSelected)
				{
					if (_hAlignment == null)
					{
						// Computed on the first read only, and reused afterwards from the cached
						// field.
						_hAlignment = GetSelectionHAlignment();
					}
					return (HorizontalAlignment)_hAlignment;
				}

				return HorizontalAlignment.Default;
			}
		}

		//-----------------------------------------------------------------------
		public VerticalAlignment VAlign
		{
			get
			{
				if (OnlyCellsSelected)
				{
					if (_vAlignment == null)
					{
						_vAlignment = GetSelectionVAlignment();
					}
					return (VerticalAlignment)_vAlignment;
				}

				return VerticalAlignment.Default;
			}
		}
		
		//-----------------------------------------------------------------------
		public void SelectTable(NormeRel editor)
		{
			if (SelectionInsideTable)
			{
				// Selects the whole table element through a new Range bound to the editor.
				_table.Select(new Range(editor));
			}
		}

		//-----------------------------------------------------------------------
		public void SelectColumn(NormeRel editor)
		{
			if (SingleColumnSelected)
			{
                // Gathers the real cells of the column across all rows; span-covered positions are
                // skipped so each element appears once.
                List<XmlNode> nodes = new List<XmlNode>();
				for (int r = 0; r < _table.RowCount; r++)
				{
					if (_table[r, _leftColumn].IsReal)
					{
						nodes.Add(_table[r, _leftColumn].Node);
					}
				}
				editor.Selection.SelectTableCells(nodes);
			}
		}

		//-----------------------------------------------------------------------
		public void SelectRow(NormeRel editor)
		{
			if (SingleRowSelected)
			{
				// Gathers the real cells of the first selected row across all columns.
				List<XmlNode> nodes = new List<XmlNode>();
				for (int c = 0; c < _table.ColumnCount; c++)
				{
					if (_table[_firstRow, c].IsReal)
					{
						nodes.Add(_table[_firstRow, c].Node);
					}
				}
				editor.Selection.SelectTableCells(nodes);
			}
		}

		//-----------------------------------------------------------------------
		public void SelectCell(NormeRel editor)
		{
			if (SingleCellSelected)
			{
				List<XmlNode> nodes = new List<XmlNode>();
				nodes.Add(_table[_firstRow, _leftColumn].Node);
				editor.Selection.SelectTableCells(nodes);
			}
		}

		//-----------------------------------------------------------------------
		public List<XmlNode> GetSelectedCells()
		{
			// Returns the real cell nodes inside the box in row-major order, without checking
			// whether a cell selection exists.
			List<XmlNode> nodes = new List<XmlNode>();
			for (int r = _firstRow; r <= _lastRow; r++)
			{
				for (int c = _leftColumn; c <= _rightColumn; c++)
				{
					if (_table[r, c].IsReal)
					{
						nodes.Add(_table[r, c].Node);
					}
				}
			}
			return nodes;
		}

		#endregion
	}
}
