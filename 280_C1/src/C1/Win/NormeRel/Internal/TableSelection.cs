/*
 * Maps a text range in the editor onto a rectangular block of cells in an XHTML table and runs
 * table commands on that block. The constructor finds the table that encloses both range ends and
 * builds an HtmlTable grid model over it. When both ends sit inside cells, it also records the
 * inclusive row and column bounds of the block. The query properties report what was found, and
 * CanExecute gates commands on them. TryExecute, the alignment and class methods and the selection
 * helpers act on the model through those bounds, and TryExecute and TrySetAlignment turn model
 * exceptions into a false result.
 */
using C1.Win.NormeRel;
using C1.Win.NormeRel.UICustomization;
using Presentation.Win.Xhtml;
using System;
using System.Collections.Generic;
using System.Xml;

namespace C1.Win.NormeRel.Internal
{
	#region TableSelection
	internal class TableSelection
	{
		internal static class XPathQueries
		{
			/// <summary>
			/// Each query matches tr or col elements that are direct children of the context node
			/// or one level below it, as inside tbody. The xhtml prefix must be bound in the
			/// namespace manager used to evaluate them.
			/// </summary>
			internal const string RowsXPath = "*/xhtml:tr | xhtml:tr";
			internal const string ColGroupXPath = "xhtml:colgroup";
			internal const string ColsXPath = "*/xhtml:col | xhtml:col";
		}

		internal static class HtmlTags
		{
			internal const string ColGroupTag = "colgroup";
			internal const string ColTag = "col";
			internal const string TableTag = "table";
			internal const string TBodyTag = "tbody";
			internal const string RowTag = "tr";
			internal const string CellTag = "td";
			internal const string HeaderCellTag = "th";
		}

		private HtmlTable _model;
		private C1TextRange _range;
		/// <summary>
		/// Cached results of CommonHAlign and CommonVAlign, null until first read.
		/// </summary>
		private HorizontalAlignment? _curHAlign;
		private VerticalAlignment? _curVAlign;
		private XmlNode _start, _end;
		/// <summary>
		/// Inclusive grid bounds of the selected block, ordered so that min never exceeds max. They
		/// only mean something when _isLimited is true.
		/// </summary>
		private int _minC, _maxC, _minR, _maxR;
		/// <summary>
		/// True when both ends of the range lie inside cells of the same table, which means the
		/// bounds above were set.
		/// </summary>
		private bool _isLimited;
		private bool _hasCaption;

		public TableSelection(C1TextRange range)
		{
			_range = range;
			_isLimited = false;
			_hasCaption = false;
			// A null range or a range with no items throws, so a constructed instance always
			// starts from at least one range item.
			if (_range == null) { throw new ArgumentNullException(); }
			if (_range.Count == 0) { throw new ArgumentOutOfRangeException(); }

			var start = _range.Start.Node;
			var end = _range.End.Node;
			var table = GetEnclosingTable(start);
			// Both ends must be inside the same table. Otherwise _model stays null and every query
			// reports no table.
			if ((table == GetEnclosingTable(end)) && table != null)
			{
				foreach (XmlNode child in table.ChildNodes)
				{
					// Only direct children of the table are checked for a caption, and the name is
					// compared ignoring case.
					if (string.Compare(child.Name, "caption", true) == 0)
					{
						_hasCaption = true;
					}
				}

				_model = new HtmlTable(table);
				_start = XhtmlDomHelpers.GetEnclosingCell(start);
				_end = XhtmlDomHelpers.GetEnclosingCell(end);
				_isLimited = _start != null && _end != null;
				if (_isLimited)
				{
					var startRow = -1;
					var startCol = -1;
					var endRow = -1;
					var endCol = -1;
					try
					{
						// LocateCell fills column and row through ref. The two corners may come in
						// any order, so Min and Max give the block. If either lookup throws, the
						// model is discarded and HasTable becomes false.
						_model.LocateCell(_start, ref startCol, ref startRow);
						_model.LocateCell(_end, ref endCol, ref endRow);
						_minR = Math.Min(startRow, endRow);
						_maxR = Math.Max(startRow, endRow);
						_minC = Math.Min(startCol, endCol);
						_maxC = Math.Max(startCol, endCol);
					}
					catch
					{
						_model = null;
					}
				}
			}
		}

		#region Alignment
		/// <summary>
		/// Yields the item at every grid position of the block, row by row. For rows 1..2 and
		/// columns 0..1, that is (1,0), (1,1), (2,0), (2,1).
		/// </summary>
		private IEnumerable<TableItem> AllCells
		{
			get
			{
				for (int r = _minR; r <= _maxR; r++)
				{
					for (int c = _minC; c <= _maxC; c++)
					{
						yield return _model.GetCell(r, c);
					}
				}
			}
		}

		private IEnumerable<TableItem> AllRows
		{
			get
			{
				for (int r = _minR; r <= _maxR; r++)
				{
					yield return _model.GetRow(r);
				}
			}
		}

		private IEnumerable<TableItem> AllCols
		{
			get
			{
				for (int c = _minC; c <= _maxC; c++)
				{
					yield return _model.GetColumn(c);
				}
			}
		}

		private void SetAlignment(HorizontalAlignment hAlign, VerticalAlignment vAlign, IEnumerable<TableItem> cells)
		{
			foreach (var cell in cells)
			{
				cell.HorizontalAlign = hAlign;
				cell.VerticalAlign = vAlign;
			}
		}

		/// <summary>
		/// Resolves the alignment actually in effect. The cell's own value wins, then its column's,
		/// then its row's, and Left is the fallback.
		/// </summary>
		private HorizontalAlignment GetCellHAlign(TableCell cell)
		{
			int row = -1;
			int col = -1;
			_model.LocateCell(cell.GetNode(), ref col, ref row);
			TableRow rowItem = _model.GetRow(row);
			TableColumn colItem = _model.GetColumn(col);

			if (cell.HorizontalAlign != HorizontalAlignment.Default)
			{
				return cell.HorizontalAlign;
			}

			if (colItem.HorizontalAlign != HorizontalAlignment.Default)
			{
				return colItem.HorizontalAlign;
			}

			if (rowItem.HorizontalAlign != HorizontalAlignment.Default)
			{
				return rowItem.HorizontalAlign;
			}

			//Default settings
			return HorizontalAlignment.Left;
		}

		/// <summary>
		/// Same lookup as GetCellHAlign, except that the row is checked before the column and the
		/// fallback is Middle.
		/// </summary>
		private VerticalAlignment GetCellVAlign(TableCell cell)
		{
			int row = -1;
			int col = -1;
			_model.LocateCell(cell.GetNode(), ref col, ref row);
			TableRow rowItem = _model.GetRow(row);
			TableColumn colItem = _model.GetColumn(col);

			if (cell.VerticalAlign != VerticalAlignment.Default)
			{
				return cell.VerticalAlign;
			}

			if (rowItem.VerticalAlign != VerticalAlignment.Default)
			{
				return rowItem.VerticalAlign;
			}

			if (colItem.VerticalAlign != VerticalAlignment.Default)
			{
				return colItem.VerticalAlign;
			}

			//Default
			return VerticalAlignment.Middle;
		}
		#endregion

		/// <summary>
		/// Columns are removed from the highest index down, so each removal leaves the indices
		/// still to be removed unchanged. Focus moves to the first selected row at the old left
		/// column, clamped to the last remaining column: deleting columns 3..4 of 5 leaves 3
		/// columns and focuses column 2. Selecting every column removes the whole table and returns
		/// null.
		/// </summary>
		private XmlNode DeleteColumns()
		{
			XmlNode newFocus = null;
			if (_maxC - _minC + 1 == _model.ColumnCount) //All cols selected
			{
				_model.Remove();
			}
			else
			{
				for (int c = _maxC; c >= _minC; c--)
				{
					_model.RemoveColumn(c);
				}
				newFocus = _model.GetCell(_minR, Math.Min(_minC, _model.ColumnCount - 1)).GetNode();
			}
			return newFocus;
		}

		/// <summary>
		/// Same scheme as DeleteColumns, applied to rows. Deleting rows 0..1 of 4 leaves two rows
		/// and focuses row 0 at the first selected column.
		/// </summary>
		private XmlNode DeleteRows()
		{
			XmlNode newFocus = null;
			if (_maxR - _minR + 1 == _model.RowCount) //All rows selected
			{
				_model.Remove();
			}
			else
			{
				for (int r = _maxR; r >= _minR; r--)
				{
					_model.RemoveRow(r);
				}
				newFocus = _model.GetCell(Math.Min(_minR, _model.RowCount - 1), _minC).GetNode();
			}
			return newFocus;
		}

		/// <summary>
		/// A single cell toggles: applying the alignment it already has clears both attributes to
		/// Default, otherwise both are set. A larger block is cleared when its common alignment
		/// already equals the request, and otherwise every cell is set.
		/// </summary>
		private CellSpanKind SetAlignment(HorizontalAlignment hAlign, VerticalAlignment vAlign)
		{
			bool single = _minC == _maxC && _minR == _maxR;
			bool wholeRow = _maxC - _minC + 1 == _model.ColumnCount;
			bool wholeCol = _maxR - _minR + 1 == _model.RowCount;
			//如果是一个单元格，那么应该是这个单元格要设置的对齐方式和它原来的相同的话才去掉设置，否则就只设置成指定的对齐方式
			if (single)
			{
				TableCell theCell = _model.GetCell(_minR, _minC);
				bool same = theCell.HorizontalAlign == hAlign && theCell.VerticalAlign == vAlign;
				theCell.HorizontalAlign = same ? HorizontalAlignment.Default : hAlign;
				theCell.VerticalAlign = same ? VerticalAlignment.Default : vAlign;
			}
			else
			{
				bool needCancel = this.CommonHAlign == hAlign && this.CommonVAlign == vAlign;
				SetAlignment(needCancel ? HorizontalAlignment.Default : hAlign, needCancel ? VerticalAlignment.Default : vAlign, AllCells);
			}

			// Classifies the block for the caller. In a 3x4 table, row 1 across columns 0..3 gives
			// Row, rows 0..2 in column 1 give Col, and rows 0..1 by columns 0..1 give MultiCells.
			if (wholeRow && wholeCol) return CellSpanKind.Table;
			if (single) return CellSpanKind.Cell;
			if (_minR == _maxR)
			{
				return wholeRow ? CellSpanKind.Row : CellSpanKind.MultiCellHorN;
			}
			if (_minC == _maxC)
			{
				return wholeCol ? CellSpanKind.Col : CellSpanKind.MultiCellVerN;
			}
			return wholeRow ? CellSpanKind.MultiRows : (wholeCol ? CellSpanKind.MultiCols : CellSpanKind.MultiCells);
		}

		/// <summary>
		/// Collects the distinct effective alignments in the block. If all cells agree, that single
		/// value is returned; if there is more than one, Default is returned. The foreach casts
		/// each item to TableCell.
		/// </summary>
		private HorizontalAlignment GetHAlign()
		{
			List<HorizontalAlignment> aligns = new List<HorizontalAlignment>();
			foreach (TableCell cell in AllCells)
			{
				HorizontalAlignment align = GetCellHAlign(cell);
				if (aligns.IndexOf(align) < 0)
					aligns.Add(align);
			}
			return (aligns.Count == 1) ? aligns[0] : HorizontalAlignment.Default;

		}

		private VerticalAlignment GetVAlign()
		{
			List<VerticalAlignment> aligns = new List<VerticalAlignment>();
			foreach (TableCell cell in AllCells)
			{
				VerticalAlignment align = GetCellVAlign(cell);
				if (aligns.IndexOf(align) < 0)
					aligns.Add(align);
			}
			return (aligns.Count == 1) ? aligns[0] : VerticalAlignment.Default;
		}

		/// <summary>
		/// Walks up the parent chain to the first element named table, ignoring case. It returns
		/// null when there is no such element, including when the start node is null.
		/// </summary>
		private XmlNode GetEnclosingTable(XmlNode node)
		{
			while (node != null && string.Compare(node.Name, "table", true) != 0)
			{
				node = node.ParentNode;
			}
			return node;
		}

		#region IO for public method
		/// <summary>
		/// Deleting the table needs only a table. Row, column, insert and merge commands also need
		/// the range ends inside cells, and splitting needs exactly one cell.
		/// </summary>
		public bool CanExecute(TableAction id)
		{
			switch (id)
			{
				case TableAction.DeleteTable:
					return HasTable;
				case TableAction.DeleteRows:
				case TableAction.DeleteColumns:
				case TableAction.InsertColumnLeft:
				case TableAction.InsertColumnRight:
				case TableAction.InsertRowAbove:
				case TableAction.InsertRowBelow:
				case TableAction.MergeCells:
					return HasCells;
				case TableAction.SplitCell:
					return IsSingleCell;
				default:
					return false;
			}
		}

		/// <summary>
		/// Any exception from the model, including the one thrown when there is no model, becomes
		/// false. For inserts and merge, newFocus is assigned before the model call, so it can
		/// still hold a node when false is returned. DeleteTable and SplitCell leave it null.
		/// </summary>
		public bool TryExecute(TableAction id, out XmlNode newFocus)
		{
			newFocus = null;
			try
			{
				switch (id)
				{
					case TableAction.DeleteTable:
						_model.Remove();
						return true;
					case TableAction.DeleteRows:
						newFocus = DeleteRows();
						return true;
					case TableAction.DeleteColumns:
						newFocus = DeleteColumns();
						return true;
					case TableAction.InsertRowAbove:
						newFocus = this._start;
						_model.InsertRowCopy(_minR, true);
						return true;
					case TableAction.InsertRowBelow:
						newFocus = this._end;
						_model.InsertRowCopy(_maxR, false);
						return true;
					case TableAction.InsertColumnLeft:
						newFocus = this._start;
						_model.InsertColumnCopy(_minC, true);
						return true;
					case TableAction.InsertColumnRight:
						newFocus = this._end;
						_model.InsertColumnCopy(_maxC, false);
						return true;
					case TableAction.MergeCells:
						newFocus = this._start;
						_model.MergeCells(_minR, _minC, _maxR, _maxC);
						return true;
					case TableAction.SplitCell:
						_model.SplitCell(_minR, _minC);
						return true;
					default:
						return false;
				}
			}
			catch
			{
				return false;
			}
		}

		public bool IsCellSelectionValid()
		{
			return HasCells;
		}

		/// <summary>
		/// Failures while setting alignment are reported as false rather than thrown.
		/// </summary>
		public bool TrySetAlignment(HorizontalAlignment hAlign, VerticalAlignment vAlign, out XmlNode child)
		{
			child = null;
			try
			{
				this.SetAlignment(hAlign, vAlign);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// The tag name picks the target, compared ignoring case. table sets the class on the table
		/// element itself, col on each selected column, tr on each selected row, and td or th on
		/// each cell position in the block. Any other tag does nothing.
		/// </summary>
		public void ApplyClass(string xhtmlTagName, string className)
		{
			if (!HasTable) return;
			//Update Table Properties
			if (string.Compare(xhtmlTagName, HtmlTags.TableTag, true) == 0)
			{
				_model.SetClass(className);
				return;
			}
			//Update Cell/Row/Col 
			if (!HasCells) return;
			IEnumerable<TableItem> cells;
			if (string.Compare(xhtmlTagName, "col", true) == 0) cells = AllCols;
			else if (string.Compare(xhtmlTagName, "tr", true) == 0) cells = AllRows;
			else if (string.Compare(xhtmlTagName, "td", true) == 0
				|| string.Compare(xhtmlTagName, "th", true) == 0) cells = AllCells;
			else return;

			foreach (TableItem cell in cells)
			{
				cell.SetClass(className);
			}
		}

		/// <summary>
		/// Uses the same tag mapping as ApplyClass and returns true as soon as any targeted item
		/// lacks the class attribute or holds a different value. The table case defers to
		/// ClassDiffers on the model.
		/// </summary>
		public bool HasClass(string xhtmlTagName, string className)
		{
			if (!HasTable) return false;
			//Update Table Properties
			if (string.Compare(xhtmlTagName, HtmlTags.TableTag, true) == 0)
			{
				return _model.ClassDiffers(className);
			}

			//Update Cell/Row/Col 
			if (!HasCells) return false;
			IEnumerable<TableItem> cells;
			if (string.Compare(xhtmlTagName, "col", true) == 0) cells = AllCols;
			else if (string.Compare(xhtmlTagName, "tr", true) == 0) cells = AllRows;
			else if (string.Compare(xhtmlTagName, "td", true) == 0
				|| string.Compare(xhtmlTagName, "th", true) == 0) cells = AllCells;
			else return false;

			foreach (TableItem cell in cells)
			{
				if (cell.HasClass(className)) return true;
			}
			return false;
		}

		/// <summary>
		/// Cell classes are cleared for each real cell in the block. Row classes are cleared only
		/// when the block spans every column, column classes only when it spans every row, and the
		/// table class only when both hold.
		/// </summary>
		public void ClearClasses()
		{
			if (_model == null) return;
			bool wholeRow = (_maxC - _minC + 1) == _model.ColumnCount;
			bool wholeCol = (_maxR - _minR + 1) == _model.RowCount;
			bool wholeTable = wholeRow && wholeCol;

			for (int r = _minR; r <= _maxR; r++)
			{
				for (int c = _minC; c <= _maxC; c++)
				{
					if (_model.GetCell(r, c).IsRealCell())
					{
						_model.GetCell(r, c).ClearClass();
					}
				}
			}

			if (wholeRow)
			{
				for (int r = _minR; r <= _maxR; r++)
				{
					_model.GetRow(r).ClearClass();
				}
			}

			if (wholeCol)
			{
				for (int c = _minC; c <= _maxC; c++)
				{
					_model.GetColumn(c).ClearClass();
				}
			}

			if (wholeTable)
			{
				_model.ClearClass();
			}
		}

		public void SelectCells(NormeRel editor)
		{
			if (HasTable)
			{
				_model.ApplyTo(new TextRangeStyler(editor));
			}
		}

		/// <summary>
		/// Selects the real cells of the whole column at _minC, across all table rows and not just
		/// the selected ones. SelectRow below does the same along a row.
		/// </summary>
		public void SelectColumn(NormeRel editor)
		{
			if (IsSingleColumn)
			{
				List<XmlNode> nodes = new List<XmlNode>();
				for (int r = 0; r < _model.RowCount; r++)
				{
					if (_model.GetCell(r, _minC).IsRealCell())
					{
						nodes.Add(_model.GetCell(r, _minC).GetNode());
					}
				}
				editor.Selection.SetSelection(nodes);
			}
		}

		public void SelectRow(NormeRel editor)
		{
			if (IsSingleRow)
			{
				List<XmlNode> nodes = new List<XmlNode>();
				for (int c = 0; c < _model.ColumnCount; c++)
				{
					if (_model.GetCell(_minR, c).IsRealCell())
					{
						nodes.Add(_model.GetCell(_minR, c).GetNode());
					}
				}
				editor.Selection.SetSelection(nodes);
			}
		}

		public void SelectCell(NormeRel editor)
		{
			if (IsSingleCell)
			{
				List<XmlNode> nodes = new List<XmlNode>();
				nodes.Add(_model.GetCell(_minR, _minC).GetNode());
				editor.Selection.SetSelection(nodes);
			}
		}

		/// <summary>
		/// Requires a model and a cell block, since _model and the bounds are used without a check.
		/// Positions where IsRealCell is false are skipped.
		/// </summary>
		public List<XmlNode> GetSelectedNodes()
		{
			List<XmlNode> nodes = new List<XmlNode>();
			for (int r = _minR; r <= _maxR; r++)
			{
				for (int c = _minC; c <= _maxC; c++)
				{
					if (_model.GetCell(r, c).IsRealCell())
					{
						nodes.Add(_model.GetCell(r, c).GetNode());
					}
				}
			}
			return nodes;
		}
		#endregion

		#region QueryStatus
		public bool HasTable
		{
			get { return _model != null; }
		}

		/// <summary>
		/// Cell-level commands need both a model and range ends inside cells.
		/// </summary>
		public bool HasCells
		{
			get { return HasTable && _isLimited; }
		}

		public bool IsSingleColumn
		{
			get { return HasCells && _minC == _maxC; }
		}

		public bool IsSingleRow
		{
			get { return HasCells && _minR == _maxR; }
		}

		public bool IsSingleCell
		{
			get { return IsSingleColumn && IsSingleRow; }
		}

		public bool IsSpannedCell
		{
			get
			{
				if (IsSingleCell)
				{
					TableCell cell = _model.GetCell(_minR, _minC);
					return cell.RowSpan > 1 || cell.ColSpan > 1;
				}
				return false;
			}
		}

		public bool IsWholeTable
		{
			get { return HasCells && _maxC - _minC + 1 == _model.ColumnCount && _maxR - _minR + 1 == _model.RowCount; }
		}

		public bool HasCaption
		{
			get { return _hasCaption; }
		}

		/// <summary>
		/// Computed on first read and then cached for the life of this object. It is Default both
		/// when the block has mixed alignments and when there are no cells.
		/// </summary>
		public HorizontalAlignment CommonHAlign
		{
			get
			{
				if (HasCells)
				{
					if (!_curHAlign.HasValue)
					{
						_curHAlign = GetHAlign();
					}
					return _curHAlign.Value;
				}
				return HorizontalAlignment.Default;
			}
		}

		public VerticalAlignment CommonVAlign
		{
			get
			{
				if (HasCells)
				{
					if (!_curVAlign.HasValue)
					{
						_curVAlign = GetVAlign();
					}
					return _curVAlign.Value;
				}
				return VerticalAlignment.Default;
			}
		}
		#endregion
	}
	#endregion
}
