/*
 * Selects table cells in the browser by whole columns, whole rows or a rectangular range, working
 * from mouse coordinates or from a pair of cells, and hands the result to a shared
 * ElementHighlighter. A point is resolved with elementFromPoint, then by walking parents up to the
 * nearest cell or table, and indices come from cellIndex and rowIndex. Each Select method collects
 * the matching cells, passes them to SetSelection and then passes each one to ComHelper.b.
 * CurrentCell is only stored and returned here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using C1.Win.NormeRel;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
    internal class TableSelectionHandler
	{
		private C1WebBrowserBase browser;
		private IHTMLTableCell currentCell;
		private ElementHighlighter highlighter;

		internal TableSelectionHandler(C1WebBrowserBase browser, ElementHighlighter highlighter) : base()
		{
			this.browser = browser;
			this.highlighter = highlighter;
		}

		public void ClearSelection()
		{
			this.highlighter.ClearAll();
		}

		public void SelectCellRange(IHTMLTableCell startCell, IHTMLTableCell endCell)
		{
			List<IHTMLElement> cells = this.CollectCellRange(startCell, endCell);
			this.highlighter.SetSelection(cells);
			foreach (IHTMLElement cell in cells)
			{
				ComHelper.b(cell);
			}
		}

		/// <summary>
		/// With append false, existing highlights are cleared and SetSelection also empties the
		/// document's selection; with append true they are kept and the new cells are added. When
		/// the end point has no column, endColumn becomes int.MaxValue for a drag to the right, or
		/// 0 otherwise. Example: start column 2 with the end off the table to the right selects
		/// column 2 through the last. The table is taken from the start point.
		/// </summary>
		public void SelectColumns(int startX, int y, int endX, bool append)
		{
			if (!append)
			{
				this.highlighter.ClearAll();
			}
			int startColumn = this.GetColumnIndexAt(startX, y);
			int endColumn = this.GetColumnIndexAt(endX, y);
			if (endColumn == -1)
			{
				endColumn = endX > startX ? int.MaxValue : 0;
			}
			IHTMLTable table = this.GetTableAt(startX, y);
			List<IHTMLElement> cells = this.CollectColumnCells(startColumn, endColumn, table);
			ComHelper.b(table);
			this.highlighter.SetSelection(cells, append);
			foreach (IHTMLElement cell in cells)
			{
				ComHelper.b(cell);
			}
		}

		/// <summary>
		/// Works like SelectColumns on rows: an end point with no row extends the range to the last
		/// row when dragging down, or back to row 0 otherwise.
		/// </summary>
		public void SelectRows(int x, int startY, int endY, bool append)
		{
			if (!append)
			{
				this.highlighter.ClearAll();
			}
			int startRow = this.GetRowIndexAt(x, startY);
			int endRow = this.GetRowIndexAt(x, endY);
			if (endRow == -1)
			{
				endRow = endY > startY ? int.MaxValue : 0;
			}
			IHTMLTable table = this.GetTableAt(x, startY);
			List<IHTMLElement> cells = this.CollectRowCells(startRow, endRow, table);
			ComHelper.b(table);
			this.highlighter.SetSelection(cells, append);
			foreach (IHTMLElement cell in cells)
			{
				ComHelper.b(cell);
			}
		}

		public bool IsCellSelected(IHTMLTableCell cell)
		{
			return this.highlighter.IsHighlighted(cell as IHTMLElement);
		}

		/// <summary>
		/// The highlighter's ToggleElement raises no event, so SetSelection is called with the
		/// current keys to raise SelectionChanged; this also empties the document's selection and
		/// highlights the remaining elements again.
		/// </summary>
		public void ToggleElement(IHTMLElement element)
		{
			this.highlighter.ToggleElement(element);
			this.highlighter.SetSelection(this.highlighter.GetHighlightedElements());
		}

		public IHTMLTableCell CurrentCell
		{
			get
			{
				return this.currentCell;
			}
			set
			{
				this.currentCell = value;
			}
		}

		/// <summary>
		/// Unlike FindTable, every element walked past goes to ComHelper.b, including the first one
		/// from elementFromPoint, since no caller holds it.
		/// </summary>
		private IHTMLTable GetTableAt(int x, int y)
		{
			IHTMLElement element = this.browser.Document.elementFromPoint(x, y);
			while (element != null && !(element is IHTMLTable))
			{
				IHTMLElement previous = element;
				element = element.parentElement;
				ComHelper.b(previous);
			}
			return element as IHTMLTable;
		}

		private IHTMLTableCell GetCellAt(int x, int y)
		{
			IHTMLElement element = this.browser.Document.elementFromPoint(x, y);
			while (element != null && !(element is IHTMLTableCell))
			{
				IHTMLElement previous = element;
				element = element.parentElement;
				ComHelper.b(previous);
			}
			return element as IHTMLTableCell;
		}

		/// <summary>
		/// When the point is on a table but not on a cell, one retry is made 3 pixels plus the
		/// border width lower. The border is parsed only if it is a string holding an integer;
		/// otherwise TryParse leaves 0. Example: border "2" gives y + 5. Returns -1 if there is
		/// still no cell.
		/// </summary>
		private int GetColumnIndexAt(int x, int y)
		{
			int columnIndex = -1;
			IHTMLTableCell cell = this.GetCellAt(x, y);
			if (cell == null)
			{
				IHTMLTable table = this.GetTableAt(x, y);
				if (table != null)
				{
					int border;
					int.TryParse(table.border as string, NumberStyles.Integer, CultureInfo.InvariantCulture, out border);
					cell = this.GetCellAt(x, y + 3 + border);
					ComHelper.b(table);
				}
			}
			if (cell != null)
			{
				columnIndex = cell.cellIndex;
				ComHelper.b(cell);
			}
			return columnIndex;
		}

		/// <summary>
		/// Uses the same fallback as GetColumnIndexAt; the row index is read from the cell's
		/// parent, and the result is -1 when that parent is not a table row.
		/// </summary>
		private int GetRowIndexAt(int x, int y)
		{
			int rowIndex = -1;
			IHTMLTableCell cell = this.GetCellAt(x, y);
			if (cell == null)
			{
				IHTMLTable table = this.GetTableAt(x, y);
				if (table != null)
				{
					int border;
					int.TryParse(table.border as string, NumberStyles.Integer, CultureInfo.InvariantCulture, out border);
					cell = this.GetCellAt(x, y + 3 + border);
					ComHelper.b(table);
				}
			}
			if (cell != null)
			{
				IHTMLTableRow row = (cell as IHTMLElement).parentElement as IHTMLTableRow;
				ComHelper.b(cell);
				if (row != null)
				{
					rowIndex = row.rowIndex;
					ComHelper.b(row);
				}
			}
			return rowIndex;
		}

		private IHTMLTable FindTable(IHTMLTableCell cell)
		{
			IHTMLElement element = cell as IHTMLElement;
			while (element != null && !(element is IHTMLTable))
			{
				IHTMLElement previous = element;
				element = element.parentElement;
				if ((object)previous != (object)cell)
				{
					ComHelper.b(previous);
				}
			}
			return element as IHTMLTable;
		}

		/// <summary>
		/// The range is inclusive and ordered with Min and Max, so the argument order does not
		/// matter; every row is scanned and each row goes to ComHelper.b as soon as its cells are
		/// read.
		/// </summary>
		private List<IHTMLElement> CollectColumnCells(int startColumn, int endColumn, IHTMLTable table)
		{
			List<IHTMLElement> result = new List<IHTMLElement>();
			int minColumn = Math.Min(startColumn, endColumn);
			int maxColumn = Math.Max(startColumn, endColumn);
			IHTMLElementCollection rows = table.rows;
			foreach (IHTMLTableRow row in rows)
			{
				IHTMLElementCollection cells = row.cells;
				ComHelper.b(row);
				foreach (IHTMLTableCell cell in cells)
				{
					if (cell.cellIndex >= minColumn && cell.cellIndex <= maxColumn)
					{
						result.Add(cell as IHTMLElement);
					}
					else
					{
						ComHelper.b(cell);
					}
				}
				ComHelper.b(cells);
			}
			ComHelper.b(rows);
			return result;
		}

		/// <summary>
		/// Takes every cell of each row whose rowIndex lies in the inclusive range, with either
		/// argument order.
		/// </summary>
		private List<IHTMLElement> CollectRowCells(int startRow, int endRow, IHTMLTable table)
		{
			List<IHTMLElement> result = new List<IHTMLElement>();
			int minRow = Math.Min(startRow, endRow);
			int maxRow = Math.Max(startRow, endRow);
			IHTMLElementCollection rows = table.rows;
			foreach (IHTMLTableRow row in rows)
			{
				if (row.rowIndex >= minRow && row.rowIndex <= maxRow)
				{
					IHTMLElementCollection cells = row.cells;
					foreach (IHTMLTableCell cell in cells)
					{
						result.Add(cell as IHTMLElement);
					}
					ComHelper.b(cells);
				}
				ComHelper.b(row);
			}
			ComHelper.b(rows);
			return result;
		}

		/// <summary>
		/// The finally block hands the rows and table to ComHelper.b after CollectCells returns, or
		/// if it throws.
		/// </summary>
		private List<IHTMLElement> CollectCellRange(IHTMLTableCell startCell, IHTMLTableCell endCell)
		{
			IHTMLTableRow startRow = (startCell as IHTMLElement).parentElement as IHTMLTableRow;
			IHTMLTableRow endRow = (endCell as IHTMLElement).parentElement as IHTMLTableRow;
			IHTMLTable table = this.FindTable(startCell);
			try
			{
				return this.CollectCells(startRow.rowIndex, startCell.cellIndex, endRow.rowIndex, endCell.cellIndex, table);
			}
			finally
			{
				ComHelper.b(startRow);
				ComHelper.b(endRow);
				ComHelper.b(table);
			}
		}

		/// <summary>
		/// Uses the same inclusive between-test as TableKeyNavigator.CollectCells, so the two
		/// corners can be given in either order.
		/// </summary>
		private List<IHTMLElement> CollectCells(int startRow, int startColumn, int endRow, int endColumn, IHTMLTable table)
		{
			List<IHTMLElement> result = new List<IHTMLElement>();
			IHTMLElementCollection rows = table.rows;
			foreach (IHTMLTableRow row in rows)
			{
				if ((row.rowIndex - startRow) * (row.rowIndex - endRow) <= 0)
				{
					IHTMLElementCollection cells = row.cells;
					foreach (IHTMLTableCell cell in cells)
					{
						if ((cell.cellIndex - startColumn) * (cell.cellIndex - endColumn) <= 0)
						{
							result.Add(cell as IHTMLElement);
						}
						else
						{
							ComHelper.b(cell);
						}
					}
					ComHelper.b(cells);
				}
				ComHelper.b(row);
			}
			ComHelper.b(rows);
			return result;
		}
    }
}
