/*
 * Turns arrow-key presses in the browser into a rectangular block of selected table cells, drawn
 * through a shared ElementHighlighter. On the first key, a single text range inside a table part
 * is mapped to an anchor cell and a focus cell, and Active is set. Later keys while Active move
 * the focus one step and select the block between anchor and focus again. Markup pointers are
 * created on each document load, so HandleKeyDown needs a loaded document, and setting Active to
 * false resets every index to -1 and drops the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.NormeRel;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
    internal class TableKeyNavigator : IDisposable
    {
		/// <summary>
		/// Keyboard selection starts only when the range's parent element, compared in lower case,
		/// has one of these tags.
		/// </summary>
		private static List<string> tableTags = new List<string>(new string[] { "table", "tbody", "tfoot", "thead", "tr" });

		private C1WebBrowserBase browser;

		private ElementHighlighter highlighter;

		/// <summary>
		/// HandleKeyDown sets these from key codes 38, 40, 37 and 39, so at most one of them is
		/// true for any key.
		/// </summary>
		private bool keyUp = false;

		private bool keyDown = false;

		private bool keyLeft = false;

		private bool keyRight = false;

		private IHTMLTable table;

		private int columnCount = 0;

		private int rowCount = 0;

		/// <summary>
		/// While Active, the anchor stays fixed and only the focus moves; all four indices are -1
		/// after Active is cleared.
		/// </summary>
		private int anchorColumn = 0;

		private int anchorRow = 0;

		private int focusColumn = 0;

		private int focusRow = 0;

		private IMarkupServices markupServices;

		private IMarkupPointer startPointer;

		private IMarkupPointer endPointer;

		private bool active = false;

		public TableKeyNavigator(C1WebBrowserBase browser, ElementHighlighter highlighter)
		{
			this.browser = browser;
			this.highlighter = highlighter;
			this.browser.OnDocumentLoaded += this.HandleDocumentLoaded;
		}

		/// <summary>
		/// Returns true and fills the table, counts, anchor and focus only when both ends of the
		/// range resolve to table cells; otherwise the state is left as it was.
		/// </summary>
		private bool SelectFromRange(IHTMLTxtRange range)
		{
			bool selected = false;
			IHTMLElement parent = range.parentElement();
			bool isTablePart = tableTags.Contains(parent.tagName.ToLowerInvariant());
			ComHelper.b(parent);
			if (!isTablePart)
			{
				return selected;
			}
			this.markupServices.MovePointersToRange(range, this.startPointer, this.endPointer);
			IHTMLElement startScope;
			this.startPointer.CurrentScope(out startScope);
			IHTMLElement endScope;
			this.endPointer.CurrentScope(out endScope);
			IHTMLTableCell startCell = this.FindCell(startScope);
			IHTMLTableCell endCell = this.FindCell(endScope);
			// The scope goes to ComHelper.b only when FindCell walked past it, because when the
			// scope is itself the cell it is still used as startCell below.
			if ((object)startScope != (object)startCell)
			{
				ComHelper.b(startScope);
			}
			if ((object)endScope != (object)endCell)
			{
				ComHelper.b(endScope);
			}
			if (startCell != null && endCell != null)
			{
				IHTMLTableRow startRow = (startCell as IHTMLElement).parentElement as IHTMLTableRow;
				IHTMLTableRow endRow = (endCell as IHTMLElement).parentElement as IHTMLTableRow;
				this.table = this.FindTable(startCell);
				IHTMLElementCollection rows = this.table.rows;
				this.rowCount = rows.length;
				ComHelper.b(rows);
				IHTMLElementCollection cells = startRow.cells;
				// ExtendSelection limits focusColumn to the cell count of the start row.
				this.columnCount = cells.length;
				ComHelper.b(cells);
				// The focus takes the edge the key points toward. Example: start cell (row 1, col
				// 3), end cell (row 2, col 1), Right pressed: anchorColumn 1 and focusColumn 3;
				// keyDown is false, so anchorRow 2 and focusRow 1.
				this.anchorColumn = (this.keyRight ? Math.Min(startCell.cellIndex, endCell.cellIndex) : Math.Max(startCell.cellIndex, endCell.cellIndex));
				this.anchorRow = (this.keyDown ? Math.Min(startRow.rowIndex, endRow.rowIndex) : Math.Max(startRow.rowIndex, endRow.rowIndex));
				this.focusColumn = (this.keyRight ? Math.Max(startCell.cellIndex, endCell.cellIndex) : Math.Min(startCell.cellIndex, endCell.cellIndex));
				this.focusRow = (this.keyDown ? Math.Max(startRow.rowIndex, endRow.rowIndex) : Math.Min(startRow.rowIndex, endRow.rowIndex));
				ComHelper.b(startRow);
				ComHelper.b(endRow);
				// Each cell is passed to ComHelper.b only after SetSelection has highlighted it.
				List<IHTMLElement> selectedCells = this.CollectCells(this.anchorRow, this.anchorColumn, this.focusRow, this.focusColumn, this.table);
				this.highlighter.SetSelection(selectedCells);
				foreach (IHTMLElement cell in selectedCells)
				{
					ComHelper.b(cell);
				}
				selected = true;
			}
			if (startCell != null)
			{
				ComHelper.b(startCell);
			}
			if (endCell != null)
			{
				ComHelper.b(endCell);
			}
			return selected;
		}

		/// <summary>
		/// Only one axis moves per key, checked in the order right, left, down, up; at an edge the
		/// focus stays put. Example: with columnCount 4 and focusColumn 3, Right changes nothing
		/// and the same block is collected again. ClearAll runs first so that cells which left the
		/// block lose their highlight.
		/// </summary>
		private bool ExtendSelection(IHTMLTxtRangeCollection ranges)
		{
			bool extended = false;
			if (this.Active)
			{
				if (this.keyRight && this.focusColumn < this.columnCount - 1)
				{
					this.focusColumn++;
				}
				else if (this.keyLeft && this.focusColumn > 0)
				{
					this.focusColumn--;
				}
				else if (this.keyDown && this.focusRow < this.rowCount - 1)
				{
					this.focusRow++;
				}
				else if (this.keyUp && this.focusRow > 0)
				{
					this.focusRow--;
				}
				List<IHTMLElement> cells = this.CollectCells(this.anchorRow, this.anchorColumn, this.focusRow, this.focusColumn, this.table);
				this.highlighter.ClearAll();
				this.highlighter.SetSelection(cells);
				extended = true;
			}
			return extended;
		}

		/// <summary>
		/// Returns true when keyboard selection starts or is extended. Any key code is accepted, so
		/// a non-arrow key while Active sets no direction flag, and ExtendSelection selects the
		/// same block again and still reports it as handled.
		/// </summary>
		public bool HandleKeyDown(IHTMLEventObj eventObj)
		{
			bool handled = false;
			object rangeCollection = (this.browser.Document.selection as IHTMLSelectionObject2).createRangeCollection();
			if (rangeCollection != null)
			{
				IHTMLTxtRangeCollection ranges = rangeCollection as IHTMLTxtRangeCollection;
				if (ranges != null)
				{
					this.keyUp = (eventObj.keyCode == 38);
					this.keyDown = (eventObj.keyCode == 40);
					this.keyLeft = (eventObj.keyCode == 37);
					this.keyRight = (eventObj.keyCode == 39);
					// Active starts only with exactly one range; the loop reads the first range
					// and breaks.
					if (!this.Active && ranges.length == 1)
					{
						foreach (IHTMLTxtRange range in ranges)
						{
							this.Active = this.SelectFromRange(range);
							handled = this.Active;
							ComHelper.b(range);
							break;
						}
					}
					else if (this.Active && ranges.length >= 1)
					{
						handled = this.ExtendSelection(ranges);
					}
				}
				ComHelper.b(rangeCollection);
			}
			return handled;
		}

		/// <summary>
		/// Only a change to false resets state; SelectFromRange fills the indices and table before
		/// Active is set to true in HandleKeyDown.
		/// </summary>
		public bool Active
		{
			get
			{
				return this.active;
			}
			set
			{
				if (this.active != value)
				{
					this.active = value;
					if (!this.active)
					{
						this.columnCount = (this.rowCount = -1);
						this.anchorColumn = (this.anchorRow = (this.focusColumn = (this.focusRow = -1)));
						if (this.table != null)
						{
							ComHelper.b(this.table);
						}
						this.table = null;
					}
				}
			}
		}

		/// <summary>
		/// The two pointers are created again on each load and are moved by MovePointersToRange in
		/// SelectFromRange.
		/// </summary>
		private void HandleDocumentLoaded(object sender, EventArgs e)
		{
			this.markupServices = ((object)this.browser.Document as IMarkupServices);
			this.markupServices.CreateMarkupPointer(out this.startPointer);
			this.markupServices.CreateMarkupPointer(out this.endPointer);
		}

		/// <summary>
		/// Walks up the parents to the nearest table, or returns null if there is none; every
		/// element passed except the starting cell goes to ComHelper.b, and the cell is left to the
		/// caller.
		/// </summary>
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

		private IHTMLTableCell FindCell(IHTMLElement start)
		{
			IHTMLElement element = start;
			while (element != null && !(element is IHTMLTableCell))
			{
				IHTMLElement previous = element;
				element = element.parentElement;
				if ((object)previous != (object)start)
				{
					ComHelper.b(previous);
				}
			}
			return element as IHTMLTableCell;
		}

		/// <summary>
		/// (i - a) * (i - b) &lt;= 0 holds exactly when i lies between a and b inclusive, in either
		/// order. Example: a = 3, b = 1 gives i = 2 → -1 (kept) and i = 4 → 3 (skipped). Kept cells
		/// go to the caller, and the rest go to ComHelper.b.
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

		/// <summary>
		/// Unsubscribing stops later document loads from creating pointers for this instance.
		/// </summary>
		public void Dispose()
		{
			if (this.startPointer != null)
			{
				ComHelper.b(this.startPointer);
			}
			if (this.endPointer != null)
			{
				ComHelper.b(this.endPointer);
			}
			if (this.table != null)
			{
				ComHelper.b(this.table);
			}
			if (this.browser != null)
			{
				this.browser.OnDocumentLoaded -= this.HandleDocumentLoaded;
			}
		}
	}
}
