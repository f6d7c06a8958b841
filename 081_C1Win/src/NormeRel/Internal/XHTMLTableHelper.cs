/*
 * Maps an editor text range onto an XHTML table and runs table commands on the selected block of
 * cells. The constructor does all the setup once. It finds the table that holds both ends of the
 * range and the cells at each end. It then normalizes them into a min/max row and column rectangle
 * within a Table model. Properties classify that rectangle, for example as a single cell, a row, a
 * column or the whole table. The action, alignment, style, clear and select methods then work
 * through the Table's indexer, Row and Column accessors. Indices are never recomputed after an
 * edit, so each instance describes the table as it was when built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using C1.Win.Xhtml;
using C1.Win.NormeRel.UICustomization;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Summary description for XHTMLTableHelper.
	/// </summary>
	internal class XHTMLTableHelper
	{
		/// <summary>
		/// Stays null when the range ends lie in different tables or outside any table, or when
		/// cell placement fails; SelectionInsideTable and every property built on it depend on
		/// this.
		/// </summary>
		private Table _tableStructure;
		private C1TextRange			_ranges;
		private HorizontalAlignment?	_hAlign;
		private VerticalAlignment?		_vAlign;
		/// <summary>
		/// Table cells that hold the range start and end; either is null when that end is outside a
		/// cell, such as inside a caption.
		/// </summary>
		private XmlNode			_startCell, 
			_endCell;
		/// <summary>
		/// Normalized bounds of the selected rectangle, valid only when both end cells were found;
		/// min and max hold whichever end came first or last.
		/// </summary>
		private int				_minRowIndex,
			_maxRowIndex,
			_minColumnIndex,
			_maxColumnIndex;
		private bool			_onlyCellsSelected;
		private bool			_hasCaption;
		#region Paths

		/// <summary>
		/// Each row and column path matches elements directly under the table and also one level
		/// down, such as rows inside tbody.
		/// </summary>
		internal static class Path
		{
			internal const string SelectAllRows = "*/xhtml:tr | xhtml:tr";
			internal const string SelectAllColGroups = "xhtml:colgroup";
			internal const string SelectAllCols = "*/xhtml:col | xhtml:col";
		}
		internal static class Tags
		{
			internal const string ColGroup  = "colgroup";
			internal const string Col       = "col";
			internal const string Table     = "table";
			internal const string Body      = "tbody";
			internal const string Row       = "tr";
			internal const string CellData  = "td";
			internal const string CellHeader = "th";
		}				
		#endregion

		private List<XmlNode>	_selectedCells = new List<XmlNode>();

		/// <summary>
		/// Throws on a null or empty range; a range spanning two tables or none still builds a
		/// helper that reports no table selection.
		/// </summary>
		public XHTMLTableHelper(C1TextRange ranges)
		{
			_ranges = ranges;
			_onlyCellsSelected = false;
			_hasCaption = false;
			if (_ranges == null)
				throw new System.ArgumentNullException();

			if (_ranges.Count == 0)
				throw new System.ArgumentOutOfRangeException();

			XmlNode startNode = _ranges.Start.Node, endNode = _ranges.End.Node;
			XmlNode tableNode = GetTableNode(startNode), endTableNode = GetTableNode(endNode);
			if (tableNode != endTableNode || tableNode == null)
				return;

			// Caption is detected case-insensitively among direct children of the table only.
			foreach (XmlNode node in tableNode.ChildNodes)
				if (String.Compare(node.Name, "caption", true) == 0)
					_hasCaption = true;

			_tableStructure = new Table(tableNode);
			_startCell = XmlNodeHelper.GetTableCell(startNode);
			_endCell = XmlNodeHelper.GetTableCell(endNode);

			// A cell rectangle exists only when both ends sit in cells; otherwise only whole-table
			// operations apply.
			_onlyCellsSelected = _startCell != null && _endCell != null;

			if (_onlyCellsSelected)
			{
				int minRowIndex = -1, maxRowIndex = -1, minColumnIndex = -1, maxColumnIndex = -1;
				try
				{
					// GetCellPlacement fills column then row through ref. For example, start at
					// row 3, column 1 and end at row 1, column 4 gives rows 1..3 and columns 1..4.
					// Any exception here discards the table, so the selection is treated as
					// outside a table.
					_tableStructure.GetCellPlacement(_startCell, ref minColumnIndex, ref minRowIndex);
					_tableStructure.GetCellPlacement(_endCell, ref maxColumnIndex, ref maxRowIndex);

					_minRowIndex = Math.Min(minRowIndex, maxRowIndex);
					_maxRowIndex = Math.Max(minRowIndex, maxRowIndex);
					_minColumnIndex = Math.Min(minColumnIndex, maxColumnIndex);
					_maxColumnIndex = Math.Max(minColumnIndex, maxColumnIndex);
				}
				catch
				{ _tableStructure = null; }
			}
		}

		#region Internal methods

		/// <summary>
		/// Walks up from the node itself through its ancestors and returns the first element named
		/// table, ignoring case, or null at the root.
		/// </summary>
		private XmlNode GetTableNode(XmlNode node)
		{
			while (node != null && String.Compare(node.Name, "table", true) != 0)
				node = node.ParentNode;
			return node;
		}
		private void SetAlignment(HorizontalAlignment hAlignment, VerticalAlignment vAlignment, IEnumerable<TableItemBase> enumerator)
		{
			foreach (TableItemBase item in enumerator)
			{
				item.HAlignment = hAlignment;
				item.VAlignment = vAlignment;
			}
		}

		/// <summary>
		/// When the selection covers every column, the whole table is removed and null is returned.
		/// Otherwise columns are deleted right to left so the lower indices still point at the same
		/// columns. The cell to select is then clamped to the last surviving column. For example,
		/// with 5 columns, deleting 3..4 leaves 3, and Math.Min(3, 2) selects column 2.
		/// </summary>
		private XmlNode DeleteColumns()
		{
			XmlNode nodeForSelect = null;
			// the whole table deleting
			if (_maxColumnIndex - _minColumnIndex + 1 == _tableStructure.ColumnCount)
			{
				_tableStructure.Delete();
			}
			else
			{
				for (int i = _maxColumnIndex; i >= _minColumnIndex; --i)
					_tableStructure.DeleteColumn(i);
				nodeForSelect = _tableStructure[_minRowIndex,
					Math.Min(_minColumnIndex, _tableStructure.ColumnCount - 1)].Node;
			}
			return nodeForSelect;
		}

		/// <summary>
		/// Same scheme as DeleteColumns for rows. For example, with 4 rows, deleting 1..3 leaves
		/// one row, and Math.Min(1, 0) selects row 0.
		/// </summary>
		private XmlNode DeleteRows()
		{
			XmlNode nodeForSelect = null;
			// the whole table deleting
			if (_maxRowIndex - _minRowIndex + 1 == _tableStructure.RowCount)
			{
				_tableStructure.Delete();
			}
			else
			{
				for (int i = _maxRowIndex; i >= _minRowIndex; --i)
					_tableStructure.DeleteRow(i);

				nodeForSelect = _tableStructure[
						Math.Min(_minRowIndex, _tableStructure.RowCount - 1), _minColumnIndex].Node;
			}
			return nodeForSelect;
		}

		/// <summary>
		/// Works as a toggle. If the target already has both requested alignments, they reset to
		/// Default; otherwise they are applied. A single cell is compared by its own attributes. A
		/// block is compared by its effective common alignment from HAlign/VAlign, which also fills
		/// their cache. The returned classification checks the whole table first. For example, one
		/// row across all columns yields WholeRow.
		/// </summary>
		private TableSelectionType AlignCells(HorizontalAlignment hAlignment, VerticalAlignment vAlignment)
		{
			bool oneCellSelected = _minColumnIndex == _maxColumnIndex && _minRowIndex == _maxRowIndex;
			bool allColumnsSelected = _maxColumnIndex - _minColumnIndex + 1 == _tableStructure.ColumnCount;
			bool allRowsSelected = _maxRowIndex - _minRowIndex + 1 == _tableStructure.RowCount;
			if (oneCellSelected)
			{
				TableCell cell = _tableStructure[_minRowIndex, _minColumnIndex];
				bool dissarrangement = cell.HAlignment == hAlignment && cell.VAlignment == vAlignment;
				cell.HAlignment = dissarrangement ? HorizontalAlignment.Default : hAlignment;
				cell.VAlignment = dissarrangement ? VerticalAlignment.Default : vAlignment;
			}
			else
			{
				bool dissarrangement = HAlign == hAlignment && VAlign == vAlignment;
				SetAlignment(dissarrangement ? HorizontalAlignment.Default : hAlignment,
					dissarrangement ? VerticalAlignment.Default : vAlignment, Cells());
			}
			if (allColumnsSelected && allRowsSelected)
				return TableSelectionType.Table;
			if (oneCellSelected)
				return TableSelectionType.SingleCell;
			if (_minRowIndex == _maxRowIndex)
				return allColumnsSelected ? TableSelectionType.WholeRow : TableSelectionType.CellsWithinRow;
			if (_minColumnIndex == _maxColumnIndex)
				return allRowsSelected ? TableSelectionType.WholeColumn : TableSelectionType.CellsWithinColumn;
			if (allColumnsSelected)
				return TableSelectionType.RowsRange;
			if (allRowsSelected)
				return TableSelectionType.ColumnsRange;
			return TableSelectionType.CellsRange;
		}
		#endregion //Internal methods

		#region Public properties

		/// <summary>
		/// True whenever a table model exists, even if the range ends are not both in cells.
		/// </summary>
		public bool SelectionInsideTable
		{
			get
			{
				return _tableStructure != null;
			}
		}
		public bool OnlyCellsSelected
		{
			get { return SelectionInsideTable && _onlyCellsSelected; }
		}
		public bool SingleColumnSelected
		{
			get { return OnlyCellsSelected && _minColumnIndex == _maxColumnIndex; }
		}
		public bool SingleRowSelected
		{
			get { return OnlyCellsSelected && _minRowIndex == _maxRowIndex; }
		}
		public bool SingleCellSelected
		{
			get { return SingleColumnSelected && SingleRowSelected; }
		}
		/// <summary>
		/// Reads the top-left grid entry, so a cell counts as spanned when its rowspan or colspan
		/// exceeds 1.
		/// </summary>
		public bool SingleSpanedCellSelected
		{
			get
			{
				if (SingleCellSelected)
				{
					TableCell cell = _tableStructure[_minRowIndex, _minColumnIndex];
					return cell.RowSpan > 1 || cell.ColSpan > 1;
				}
				return false;
			}
		}
		/// <summary>
		/// Example: in a 3x4 table, rows 0..2 and columns 0..3 give 3 == RowCount and 4 ==
		/// ColumnCount, so the result is true.
		/// </summary>
		public bool WholeTableSelected
		{
			get
			{
				return OnlyCellsSelected && _maxColumnIndex - _minColumnIndex + 1 == _tableStructure.ColumnCount
					&& _maxRowIndex - _minRowIndex + 1 == _tableStructure.RowCount;
			}
		}
		public bool HasCaption
		{
			get { return _hasCaption; }
		}
		/// <summary>
		/// Computed on first read from the selected cells and cached for the life of the instance.
		/// It is Default with no cell selection or when the cells disagree.
		/// </summary>
		public HorizontalAlignment HAlign
		{
			get
			{
				if (OnlyCellsSelected)
				{
					if (!_hAlign.HasValue)
						_hAlign = GetHAlign();
					return _hAlign.Value;
				}
				return HorizontalAlignment.Default;
			}
		}
		public VerticalAlignment VAlign
		{
			get
			{
				if (OnlyCellsSelected)
				{
					if (!_vAlign.HasValue)
						_vAlign = GetVAlign();
					return _vAlign.Value;
				}
				return VerticalAlignment.Default;
			}
		}
		#endregion //Public properties

		#region Public methods

		/// <summary>
		/// DeleteTable needs only a table. Structural edits need a cell rectangle. Split needs
		/// exactly one cell. Any other action returns false.
		/// </summary>
		public bool CanExecute(TableAction action)
		{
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

		/// <summary>
		/// Any exception from the table model is swallowed and reported as false. For insertions
		/// and Merge, cellForSelection is assigned before the edit runs, so it can be set even on
		/// failure. DeleteTable, Split and unknown actions leave it null.
		/// </summary>
		public bool Execute(TableAction action, out XmlNode cellForSelection)
		{
			cellForSelection = null;
			try
			{
				switch (action)
				{
					case TableAction.DeleteTable:
						_tableStructure.Delete();
						break;
					case TableAction.DeleteRows:
						cellForSelection = DeleteRows();
						break;
					case TableAction.DeleteColumns:
						cellForSelection = DeleteColumns();
						break;
					case TableAction.InsertAbove:
						// For insertions, the original start or end cell is returned so the caret
						// stays on existing content.
						cellForSelection = _startCell;
						// The flag separates inserting above the top selected row from inserting
						// below the bottom one, which uses the max index with false.
						_tableStructure.InsertRow(_minRowIndex, true);
						break;
					case TableAction.InsertBelow:
						cellForSelection = _endCell;
						_tableStructure.InsertRow(_maxRowIndex, false);
						break;
					case TableAction.InsertBefore:
						cellForSelection = _startCell;
						_tableStructure.InsertColumn(_minColumnIndex, true);
						break;
					case TableAction.InsertAfter:
						cellForSelection = _endCell;
						_tableStructure.InsertColumn(_maxColumnIndex, false);
						break;
					case TableAction.Merge:
						// The top-left cell is the one the merge keeps.
						cellForSelection = _tableStructure[_minRowIndex, _minColumnIndex].Node;
						_tableStructure.MergeCells(_minRowIndex, _minColumnIndex, _maxRowIndex, _maxColumnIndex);
						break;
					case TableAction.Split:
						_tableStructure.SplitCell(_minRowIndex, _minColumnIndex);
						break;
					default:
						return false;
				}
			}
			catch
			{ return false; }
			return true;
		}
		public bool CanExecuteAlign()
		{
			return OnlyCellsSelected;
		}
		/// <summary>
		/// cellForSelection is always null, and the selection classification from AlignCells is
		/// discarded.
		/// </summary>
		public bool ExecuteAlign(HorizontalAlignment hAlignment, VerticalAlignment vAlignment, 
			out XmlNode cellForSelection)
		{
			cellForSelection = null;
			try
			{
				AlignCells(hAlignment, vAlignment);
			}
			catch
			{ return false; }
			return true;
		}

		/// <summary>
		/// The tag is matched case-insensitively. Table styles the table element. Col, tr, td and
		/// th style every column, row or grid entry in the rectangle. Other tags are ignored.
		/// </summary>
		public void ApplyStyle(string tag, string styleClassName)
		{
			if (String.Compare(tag, Tags.Table, true) == 0)
			{
				_tableStructure.ApplyStyle(styleClassName);
			}
			else
			{
				IEnumerable<TableItemBase> enumerator;
				if (String.Compare(tag, Tags.Col, true) == 0)
				{
					enumerator = Columns();
				}
				else if (String.Compare(tag, Tags.Row, true) == 0)
				{
					enumerator = Rows();
				}
				else if (String.Compare(tag, Tags.CellData, true) == 0 || String.Compare(tag, Tags.CellHeader, true) == 0)
				{
					enumerator = Cells();
				}
				else
				{
					return;
				}
				foreach (TableItemBase item in enumerator)
				{
					item.ApplyStyle(styleClassName);
				}
			}
		}
		/// <summary>
		/// For rows, columns or cells, this returns true as soon as any one item in the rectangle
		/// accepts the class. An unknown tag gives false.
		/// </summary>
		public bool CanApply(string tag, string styleClassName)
		{
			if (!SelectionInsideTable)
				return false;
			if (String.Compare(tag, Tags.Table, true) == 0)
			{
				return _tableStructure.CanApply(styleClassName);
			}
			else if (!OnlyCellsSelected)
			{
				return false;
			}
			else
			{
				IEnumerable<TableItemBase> enumerator;
				if (String.Compare(tag, Tags.Col, true) == 0)
				{
					enumerator = Columns();
				}
				else if (String.Compare(tag, Tags.Row, true) == 0)
				{
					enumerator = Rows();
				}
				else if (String.Compare(tag, Tags.CellData, true) == 0 || String.Compare(tag, Tags.CellHeader, true) == 0)
				{
					enumerator = Cells();
				}
				else
				{
					// signal of  undefined condition
					return false;
				}
				foreach (TableItemBase item in enumerator)
				{
					if (item.CanApply(styleClassName))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Clears real cells first, then rows only if every column is covered, columns only if
		/// every row is covered, and the table only if both are. For example, rows 2..3 across all
		/// columns clear those cells and rows 2 and 3, but no column.
		/// </summary>
		public void ClearFormat()
		{
			if (_tableStructure == null || !_onlyCellsSelected)
				return;
			bool
				fullColumns = (_maxColumnIndex - _minColumnIndex + 1 == _tableStructure.ColumnCount),
				fullRows = (_maxRowIndex - _minRowIndex + 1 == _tableStructure.RowCount),
				fullTable = fullColumns && fullRows;

			for (int rowIndex = _minRowIndex; rowIndex <= _maxRowIndex; rowIndex++)
			{
				for (int columnIndex = _minColumnIndex; columnIndex <= _maxColumnIndex; columnIndex++)
				{
					if (!_tableStructure[rowIndex, columnIndex].IsReal) // skip redundant insertion caused by spanning cell
						continue;
					_tableStructure[rowIndex, columnIndex].ClearFormat();
				}
			}
			if (fullColumns)
			{
				for (int rowIndex = _minRowIndex; rowIndex <= _maxRowIndex; rowIndex++)
					_tableStructure.Row(rowIndex).ClearFormat();
			}
			if (fullRows)
			{
				for (int columnIndex = _minColumnIndex; columnIndex <= _maxColumnIndex; columnIndex++)
					_tableStructure.Column(columnIndex).ClearFormat();
			}
			if (fullTable)
				_tableStructure.ClearFormat();
			
		}

		#endregion //Public methods
		#region Enumerators

		/// <summary>
		/// Yields grid entries row by row, including placeholder entries created by spanning cells;
		/// callers that need only real cells filter on IsReal.
		/// </summary>
		private IEnumerable<TableItemBase> Cells()
		{
			for (int rowIndex = _minRowIndex; rowIndex <= _maxRowIndex; rowIndex++)
				for (int columnIndex = _minColumnIndex; columnIndex <= _maxColumnIndex; columnIndex++)
					yield return _tableStructure[rowIndex, columnIndex];
		}
		private IEnumerable<TableItemBase> Rows()
		{
			for (int rowIndex = _minRowIndex; rowIndex <= _maxRowIndex; rowIndex++)
				yield return _tableStructure.Row(rowIndex);
		}
		private IEnumerable<TableItemBase> Columns()
		{
			for (int columnIndex = _minColumnIndex; columnIndex <= _maxColumnIndex; columnIndex++)
				yield return _tableStructure.Column(columnIndex);
		}
		#endregion //Enumerators
		#region Internal methods
		/// <summary>
		/// Gathers the distinct effective alignments of the selected cells. For example, Left, Left
		/// and Center give two distinct values, so the result is Default; all Left gives Left.
		/// </summary>
		private HorizontalAlignment GetHAlign()
		{
			List<HorizontalAlignment> hAlignments = new List<HorizontalAlignment>();
			foreach (TableItemBase item in Cells())
			{
				HorizontalAlignment itemHAlign = GetCellHAlign((TableCell)item);
				if (hAlignments.IndexOf(itemHAlign) < 0)
					hAlignments.Add(itemHAlign);
			}
			return hAlignments.Count == 1 ? hAlignments[0] : HorizontalAlignment.Default;
		}
		/// <summary>
		/// Position is looked up again from the cell node. Precedence is cell, then column, then
		/// row, with Left when none is set.
		/// </summary>
		private HorizontalAlignment GetCellHAlign(TableCell cell)
		{
			int rowIndex = -1, columnIndex = -1;
			_tableStructure .GetCellPlacement(cell.Node, ref columnIndex, ref rowIndex);
			TableRow row = _tableStructure.Row(rowIndex);
			TableColumn column = _tableStructure.Column(columnIndex);
			if (cell.HAlignment != HorizontalAlignment.Default)
				return cell.HAlignment;
			if (column.HAlignment != HorizontalAlignment.Default)
				return column.HAlignment;
			if (row.HAlignment != HorizontalAlignment.Default)
				return row.HAlignment;
			return HorizontalAlignment.Left;
		}
		private VerticalAlignment GetVAlign()
		{
			List<VerticalAlignment> vAlignments = new List<VerticalAlignment>();
			foreach (TableItemBase item in Cells())
			{
				VerticalAlignment itemVAlign = GetCellVAlign((TableCell)item);
				if (vAlignments.IndexOf(itemVAlign) < 0)
					vAlignments.Add(itemVAlign);
			}
			return vAlignments.Count == 1 ? vAlignments[0] : VerticalAlignment.Default;

		}
		/// <summary>
		/// Unlike the horizontal lookup, the row wins over the column here; Middle applies when
		/// nothing is set.
		/// </summary>
		private VerticalAlignment GetCellVAlign(TableCell cell)
		{
			int rowIndex = -1, columnIndex = -1;
			_tableStructure .GetCellPlacement(cell.Node, ref columnIndex, ref rowIndex);

			TableRow row = _tableStructure.Row(rowIndex);
			TableColumn column = _tableStructure.Column(columnIndex);
			if (cell.VAlignment != VerticalAlignment.Default)
				return cell.VAlignment;
			if (row.VAlignment != VerticalAlignment.Default)
				return row.VAlignment;
			if (column.VAlignment != VerticalAlignment.Default)
				return column.VAlignment;
			return VerticalAlignment.Middle;
		}

		/// <summary>
		/// Returns the node itself if it is a table cell, else the next sibling that is one, or
		/// null if none follow.
		/// </summary>
		private XmlNode GetNextCell(XmlNode node)
		{
			while (node != null && !XmlNodeHelper.IsTableCellTag(node))
				node = node.NextSibling;
			return node;
		}
		private void FillSelectedCells()
		{
		}

		/// <summary>
		/// Builds a Range on the editor and lets the table model select itself in it.
		/// </summary>
		public void SelectTable(NormeRel editor)
		{
			if (SelectionInsideTable)
				_tableStructure.Select(new Range(editor));
		}

		/// <summary>
		/// Requires the selection to stay within one column. It then gathers the real cells of that
		/// column across every row, skipping span placeholders, and passes them to the editor
		/// selection.
		/// </summary>
		public void SelectColumn(NormeRel editor)
		{
			if (SingleColumnSelected)
			{
				List<XmlNode> selectedCells = new List<XmlNode>();
				for (int rowIndex = 0; rowIndex < _tableStructure.RowCount; rowIndex++)
				{
					if (_tableStructure[rowIndex, _minColumnIndex].IsReal)
						selectedCells.Add(_tableStructure[rowIndex, _minColumnIndex].Node);
				}
				editor.Selection.SelectTableCells(selectedCells);
			}
		}
		/// <summary>
		/// Same as SelectColumn, across every column of the single selected row.
		/// </summary>
		public void SelectRow(NormeRel editor)
		{
			if (SingleRowSelected)
			{
				List<XmlNode> selectedCells = new List<XmlNode>();
				for (int columnIndex = 0; columnIndex < _tableStructure.ColumnCount; columnIndex++)
				{
					if (_tableStructure[_minRowIndex, columnIndex].IsReal)
						selectedCells.Add(_tableStructure[_minRowIndex, columnIndex].Node);
				}
				editor.Selection.SelectTableCells(selectedCells);
			}
		}
		public void SelectCell(NormeRel editor)
		{
			if (SingleCellSelected)
			{
				List<XmlNode> selectedCells = new List<XmlNode>();
				selectedCells.Add(_tableStructure[_minRowIndex, _minColumnIndex].Node);
				editor.Selection.SelectTableCells(selectedCells);
			}
		}

		/// <summary>
		/// Returns the real cell nodes of the rectangle in row-major order, leaving out placeholder
		/// entries from spans so each spanning cell appears once.
		/// </summary>
		public List<XmlNode> GetSelectedCells()
		{
			List<XmlNode> selection = new List<XmlNode>();
			for (int rowIndex = _minRowIndex; rowIndex <= _maxRowIndex; rowIndex++)
			{
				for (int columnIndex = _minColumnIndex; columnIndex <= _maxColumnIndex; columnIndex++)
				{
					if (_tableStructure[rowIndex, columnIndex].IsReal)
						selection.Add(_tableStructure[rowIndex, columnIndex].Node);
				}
			}
			return selection;
		}
		#endregion //Intemal methods
	}
}
