using System;
using System.Collections.Generic;
using System.Text;
using C1.Win.NormeRel.Internal;
using HTML = C1.Win.NormeRel.Internal.HTML;

/// <summary>
/// Highlights the table cells covered by the selection in a C1WebBrowserBase element
/// </summary>
internal class TableHighlighter : IDisposable
{
	#region ** fields

	private C1WebBrowserBase _owner;
	private List<string> _selElements;
	private HTML.IMarkupServices _ms;
	private HTML.IHTMLDocument3 _doc;
	private HTML.IMarkupPointer _mstart;
	private HTML.IMarkupPointer _mend;
	private HTML.IMarkupPointer _tempStarter;
	private HTML.IMarkupPointer _tempEnder;
	private int _result;

	#endregion

	#region ** ctor

	/// <summary>
	/// Initializes a new instance of the <see cref="TableHighlighter"/> class.
	/// </summary>
	/// <param name="owner">Parent element</param>
	public TableHighlighter(C1WebBrowserBase owner)
	{
		// The markup pointers are only created when the owner raises DocumentCompleted, so
		// ProcessSelection relies on a document having finished loading before it runs.
		_owner = owner;
		_selElements = new List<string>();
		_owner.DocumentCompleted += this.BrowserDocumentCompleted;
	}

	#endregion

	#region ** public

	/// <summary>
	/// Highlights all cells of the given tables.
	/// </summary>
	/// <param name="currentUserContentElements">List of tables to highlight</param>
	public void UpdateFromElements(List<HTML.IHTMLElement> currentUserContentElements)
	{
		// The previous ids are snapshotted before clearing so RestoreSelection can compare old and
		// new sets and skip reassigning LastSelectionId when nothing changed.
		string[] oldTables = _selElements.ToArray();
		_selElements.Clear();

		currentUserContentElements.ForEach(e => this.AddTable(e));

		this.RestoreSelection(oldTables);
	}

	/// <summary>
	/// Get selection from document and call its processing.
	/// </summary>
	public void UpdateFromSelection()
	{
		object selection = null;
		object range = null;
		try
		{
			if (_owner.Document == null)
			{
				return;
			}

			selection = _owner.Document.selection;
			if (selection == null)
			{
				return;
			}

			HTML.IHTMLSelectionObject2 selObj = selection as HTML.IHTMLSelectionObject2;
			if (selObj == null)
			{
				return;
			}

			range = selObj.createRangeCollection();
			if (range == null)
			{
				return;
			}

			HTML.IHTMLTxtRangeCollection txtrng = range as HTML.IHTMLTxtRangeCollection;
			// Only a single text range is processed; multi-range selections leave the highlight as
			// it was.
			if (txtrng != null && txtrng.length == 1)
			{
				foreach (HTML.IHTMLTxtRange selRange in txtrng)
				{
					// Snapshot, clear, rebuild and compare must happen in this order, because
					// RestoreSelection reads the freshly filled _selElements against the snapshot.
					string[] oldTables = _selElements.ToArray();
					_selElements.Clear();
					this.ProcessSelection(selRange);
					this.RestoreSelection(oldTables);
					ComHelper.ReleaseComObject(selRange);
					return;
				}
			}
			else if (txtrng == null && range is HTML.IHTMLControlRange)
			{
				string[] oldTables = _selElements.ToArray();
				_selElements.Clear();
				this.RestoreSelection(oldTables);
			}
		}
		finally
		{
			if (selection != null)
			{
				ComHelper.ReleaseComObject(selection);
			}

			if (range != null)
			{
				ComHelper.ReleaseComObject(range);
			}
		}
	}

	#endregion

	#region ** private

	/// <summary>
	/// Creates the markup pointers when the document is loaded.
	/// </summary>
	/// <param name="sender">The sender.</param>
	/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
	private void BrowserDocumentCompleted(object sender, EventArgs e)
	{
		_doc = _owner.Document as HTML.IHTMLDocument3;
		_ms = _doc as HTML.IMarkupServices;
		// The HRESULT is stored but not checked; a failure leaves the pointer null, and Dispose
		// tolerates that.
		_result = _ms.CreateMarkupPointer(out _mstart);
		_result = _ms.CreateMarkupPointer(out _mend);
		_result = _ms.CreateMarkupPointer(out _tempStarter);
		_result = _ms.CreateMarkupPointer(out _tempEnder);
	}

	/// <summary>
	/// Check if last selection very differ to old one
	/// </summary>
	/// <param name="oldTables">Old tables.</param>
	/// <returns>True/False</returns>
	private bool IsDifferentSelection(string[] oldTables)
	{
		// Different counts mean a different selection; equal counts fall through to a membership
		// check, which ignores order but not duplicates being swapped for other ids.
		if (_selElements.Count != oldTables.Length)
		{
			return true;
		}

		for (int i = 0; i < oldTables.Length; i++)
		{
			if (!_selElements.Contains(oldTables[i]))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Restore selection
	/// </summary>
	/// <param name="oldTables">All tables to process.</param>
	private void RestoreSelection(string[] oldTables)
	{
		if (this.IsDifferentSelection(oldTables))
		{
			StringBuilder styleString = new StringBuilder();
			for (int i = 0; i < _selElements.Count; i++)
			{
				// Builds a CSS selector list such as "#c1, #c2 {background-color:gray;}"; with no
				// ids the result is an empty string, which clears the highlight.
				styleString.AppendFormat(i == _selElements.Count - 1 ? "#{0:s}" : "#{0:s}, ", _selElements[i]);
			}

			if (_selElements.Count > 0)
			{
				styleString.Append(" {background-color:gray;}");
			}

			_owner.LastSelectionId = styleString.ToString();
		}
	}

	/// <summary>
	/// Collects the table cells covered by the text range.
	/// </summary>
	/// <param name="range">Current selection.</param>
	private void ProcessSelection(HTML.IHTMLTxtRange range)
	{
		// An empty range (a caret with no selected text) never changes the highlight.
		if (string.IsNullOrEmpty(range.htmlText))
		{
			return;
		}

		HTML.IHTMLElement pe = range.parentElement();
		string tag = pe != null ? pe.tagName.ToLowerInvariant() : string.Empty;
		ComHelper.ReleaseComObject(pe);

		if (DocumentElements.IgnoredSelectionTags.Contains(tag))
		{
			return;
		}

		object allTables = _doc.getElementsByTagName("table");
		if (allTables == null)
		{
			return;
		}

		HTML.IHTMLElementCollection HTMLallTables = allTables as HTML.IHTMLElementCollection;

		// Found tables in selection range
		if (HTMLallTables != null && HTMLallTables.length > 0)
		{
			_ms.MovePointersToRange(range, _mstart, _mend);

			bool startsBeforeTable, endsAfterTable, endsInsideTable, startsInsideTable;

			var tableList = new List<HTML.IHTMLElement>();
			// Tables come in document order, so inserting at the front reverses them; nested
			// tables, which follow their parent, are therefore tested before their container.
			foreach (HTML.IHTMLElement table in HTMLallTables)
			{
				tableList.Insert(0, table);
			}

			foreach (HTML.IHTMLElement table in tableList)
			{
				_result = _tempStarter.MoveAdjacentToElement(table, (int)HTML.ElementAdjacency.ELEM_ADJ_BeforeBegin);
				_result = _tempEnder.MoveAdjacentToElement(table, (int)HTML.ElementAdjacency.ELEM_ADJ_AfterEnd);

				// Each table is bracketed by pointers just before its start tag and just after its
				// end tag, and the selection ends are compared against them.
				_mstart.IsLeftOfOrEqualTo(_tempStarter, out startsBeforeTable);
				_mend.IsRightOfOrEqualTo(_tempEnder, out endsAfterTable);

				_mend.IsRightOf(_tempStarter, out endsInsideTable);
				_mstart.IsLeftOf(_tempEnder, out startsInsideTable);

				// Both selection ends lie inside this table, so its cells are collected and the
				// loop stops; with reversed order the innermost table holding the whole selection
				// wins.
				bool breaking = !startsBeforeTable && !endsAfterTable;
				if (breaking)
				{
					this.AddWholeTable(table, _mstart, _mend);
				}
				else if (startsBeforeTable && endsAfterTable)
				{
					this.AddTable(table);
				}
				else if (startsBeforeTable && !endsAfterTable && endsInsideTable)
				{
					// The selection starts before the table and ends inside it: cells from the
					// first through the cell holding the end are taken.
					this.AddTablePartLeft(table, _mend);
				}
				else if (!startsBeforeTable && endsAfterTable && startsInsideTable)
				{
					// The selection starts inside the table and ends after it: cells from the one
					// holding the start through the last are taken.
					this.AddTablePartRight(table, _mstart);
				}

				ComHelper.ReleaseComObject(table);
				if (breaking)
				{
					break;
				}
			}
		}

		ComHelper.ReleaseComObject(allTables);
	}

	/// <summary>
	/// Adds the table.
	/// </summary>
	/// <param name="table">The table.</param>
	private void AddTable(HTML.IHTMLElement table)
	{
		// Traverse each row and put every cell id into list
		foreach (HTML.IHTMLElement cell in this.GetVisibleCellsInTable(table))
		{
			this.AddCell(cell);
			ComHelper.ReleaseComObject(cell);
		}

		// The caption id is added after the cells.
		this.AddCaption(table);
	}

	/// <summary>
	/// Adds the caption id of the table, only when the caption is a real element with a non-empty id.
	/// </summary>
	/// <param name="table">The table.</param>
	private void AddCaption(HTML.IHTMLElement table)
	{
		object tableCaption = ((HTML.IHTMLTable)table).caption;
		if (tableCaption != null)
		{
			HTML.IHTMLElement tableCaptionElement = tableCaption as HTML.IHTMLElement;
			if (tableCaptionElement != null && !string.IsNullOrEmpty(tableCaptionElement.id))
			{
				// Add caption id
				_selElements.Add(tableCaptionElement.id);
			}

			ComHelper.ReleaseComObject(tableCaption);
		}
	}

	/// <summary>
	/// Adds left part of table.
	/// </summary>
	/// <param name="table">The table.</param>
	/// <param name="mp">The markup pointer.</param>
	private void AddTablePartLeft(HTML.IHTMLElement table, HTML.IMarkupPointer mp)
	{
		HTML.IHTMLElement curScope;
		_result = mp.CurrentScope(out curScope);
		HTML.IHTMLTableCell curCell = this.GetParentTableCell(curScope);
		// GetParentTableCell may return the scope element itself; releasing it in that case would
		// release the cell still used below.
		if (!object.ReferenceEquals(curScope, curCell))
		{
			ComHelper.ReleaseComObject(curScope);
		}

		if (curCell != null)
		{
			bool after = false;
			foreach (HTML.IHTMLElement cell in this.GetVisibleCellsInTable(table))
			{
				if (!after)
				{
					this.AddCell(cell);
				}

				// The flag is raised after the add, so the cell holding the end pointer is itself
				// included.
				after |= object.ReferenceEquals(cell, curCell);

				ComHelper.ReleaseComObject(cell);
			}

			ComHelper.ReleaseComObject(curCell);
		}
	}

	/// <summary>
	/// Adds right part of table
	/// </summary>
	/// <param name="table">The table.</param>
	/// <param name="mp">The markup pointer.</param>
	private void AddTablePartRight(HTML.IHTMLElement table, HTML.IMarkupPointer mp)
	{
		HTML.IHTMLElement curScope;
		_result = mp.CurrentScope(out curScope);
		HTML.IHTMLTableCell curCell = this.GetParentTableCell(curScope);
		if (!object.ReferenceEquals(curScope, curCell))
		{
			ComHelper.ReleaseComObject(curScope);
		}

		if (curCell != null)
		{
			bool after = false;

			// Traverse each row and put every cell id into list
			foreach (HTML.IHTMLElement cell in this.GetVisibleCellsInTable(table))
			{
				// The flag is raised before the add, so the cell holding the start pointer is
				// itself included.
				after |= object.ReferenceEquals(cell, curCell);

				if (after)
				{
					this.AddCell(cell);
				}

				ComHelper.ReleaseComObject(cell);
			}

			ComHelper.ReleaseComObject(curCell);
		}
	}

	/// <summary>
	/// Adds the cells of the table between the start and end pointers.
	/// </summary>
	/// <param name="table">The table.</param>
	/// <param name="mpStart">The markup pointer start.</param>
	/// <param name="mpEnd">The markup pointer end.</param>
	private void AddWholeTable(HTML.IHTMLElement table, HTML.IMarkupPointer mpStart, HTML.IMarkupPointer mpEnd)
	{
		HTML.IHTMLElement startScope;
		_result = mpStart.CurrentScope(out startScope);
		HTML.IHTMLTableCell startCell = this.GetParentTableCell(startScope);
		HTML.IHTMLElement endScope;
		_result = mpEnd.CurrentScope(out endScope);
		HTML.IHTMLTableCell endCell = this.GetParentTableCell(endScope);

		if (!object.ReferenceEquals(startScope, startCell))
		{
			ComHelper.ReleaseComObject(startScope);
		}

		if (!object.ReferenceEquals(endScope, endCell))
		{
			ComHelper.ReleaseComObject(endScope);
		}

		// Selection spans several cells of the table
		if (startCell != null && endCell != null && !object.ReferenceEquals(startCell, endCell))
		{
			bool visible = false, passed = false;

			List<HTML.IHTMLElement> tableCells = this.GetVisibleCellsInTable(table);
			foreach (HTML.IHTMLElement cell in tableCells)
			{
				// Cells are added from startCell through endCell in row-major order, so a
				// rectangular drag adds every cell in between, not just a block.
				if (object.ReferenceEquals(cell, startCell))
				{
					visible = true;
				}

				if (visible && !passed)
				{
					this.AddCell(cell);
				}

				if (object.ReferenceEquals(cell, endCell))
				{
					passed = true;
				}

				ComHelper.ReleaseComObject(cell);
			}

			// if all cells are selected then add the caption
			if (_selElements.Count == tableCells.Count)
			{
				this.AddCaption(table);
			}
		}

		if (startCell != null)
		{
			ComHelper.ReleaseComObject(startCell);
		}

		if (endCell != null)
		{
			ComHelper.ReleaseComObject(endCell);
		}
	}

	/// <summary>
	/// Gets the visible cells from current table (cell merging no support)
	/// </summary>
	/// <param name="table">The table.</param>
	/// <returns>List of HTML tables cells</returns>
	private List<HTML.IHTMLElement> GetVisibleCellsInTable(HTML.IHTMLElement table)
	{
		// Cells are listed row by row as they appear in the markup; spanned cells are not expanded
		// into grid positions.
		var visibleCells = new List<HTML.IHTMLElement>();

		HTML.IHTMLTable HTMLtable = table as HTML.IHTMLTable;
		if (HTMLtable != null)
		{
			HTML.IHTMLElementCollection rows = HTMLtable.rows;
			foreach (HTML.IHTMLTableRow row in rows)
			{
				HTML.IHTMLElementCollection cells = row.cells;
				foreach (HTML.IHTMLElement cell in cells)
				{
					visibleCells.Add(cell);
				}

				ComHelper.ReleaseComObject(cells);
				ComHelper.ReleaseComObject(row);
			}

			ComHelper.ReleaseComObject(rows);
		}

		return visibleCells;
	}

	/// <summary>
	/// Gets the table that contains the element.
	/// </summary>
	/// <param name="element">The table element.</param>
	/// <returns>IHTMLTable object</returns>
	private HTML.IHTMLTable GetParentTable(HTML.IHTMLElement element)
	{
		HTML.IHTMLElement result = element;
		// Ancestors walked past are released, but never the element passed in, which still belongs
		// to the caller.
		while (result != null && !(result is HTML.IHTMLTable))
		{
			HTML.IHTMLElement toRelease = result;
			result = result.parentElement;
			if (!object.ReferenceEquals(toRelease, element))
			{
				ComHelper.ReleaseComObject(toRelease);
			}
		}

		return result as HTML.IHTMLTable;
	}

	/// <summary>
	/// Gets the parent table cell.
	/// </summary>
	/// <param name="element">The element.</param>
	/// <returns>IHTMLTableCell object</returns>
	private HTML.IHTMLTableCell GetParentTableCell(HTML.IHTMLElement element)
	{
		HTML.IHTMLElement result = element;
		while (result != null && !(result is HTML.IHTMLTableCell))
		{
			HTML.IHTMLElement toRelease;
			// A caption has no parent cell, so the selection is treated as if it were in the
			// table's first cell.
			if (this.IsCaption(result))
			{
				HTML.IHTMLTable resultTParent = result.parentElement as HTML.IHTMLTable;
				if (!object.ReferenceEquals(result, element))
				{
					ComHelper.ReleaseComObject(result);
				}

				result = this.GetTableFirstCell(resultTParent);
				ComHelper.ReleaseComObject(resultTParent);
				break;
			}
			else
			{
				toRelease = result;
				result = result.parentElement;
				if (!object.ReferenceEquals(toRelease, element))
				{
					ComHelper.ReleaseComObject(toRelease);
				}
			}
		}

		return result as HTML.IHTMLTableCell;
	}

	/// <summary>
	/// Determines whether the specified element is caption.
	/// </summary>
	/// <param name="element">The element.</param>
	/// <returns>true/false</returns>
	private bool IsCaption(HTML.IHTMLElement element)
	{
		if (element == null)
		{
			return false;
		}

		return string.Equals(element.tagName, "caption", StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>
	/// Gets the first cell in table.
	/// </summary>
	/// <param name="table">The table.</param>
	/// <returns>IHTMLElement object</returns>
	private HTML.IHTMLElement GetTableFirstCell(HTML.IHTMLTable table)
	{
		HTML.IHTMLElement result = null;

		if (table != null)
		{
			HTML.IHTMLElementCollection rows = table.rows;
			// Only the first cell of the first row is taken; the cell itself is returned
			// unreleased for the caller to release.
			foreach (HTML.IHTMLTableRow row in rows)
			{
				HTML.IHTMLElementCollection cells = row.cells;
				foreach (HTML.IHTMLElement cell in cells)
				{
					result = cell;
					break;
				}

				ComHelper.ReleaseComObject(cells);
				break;
			}

			ComHelper.ReleaseComObject(rows);
		}

		return result;
	}

	/// <summary>
	/// Adds the cell.
	/// </summary>
	/// <param name="cell">The cell.</param>
	private void AddCell(HTML.IHTMLElement cell)
	{
		// The cell id is added even when empty, unlike nested elements, whose empty ids are
		// skipped.
		_selElements.Add(cell.id);
		HTML.IHTMLElement2 HTMLCell = cell as HTML.IHTMLElement2;
		// Nested tables' cells and captions inside this cell are highlighted too.
		this.AddChildCell("td", HTMLCell);
		this.AddChildCell("th", HTMLCell);
		this.AddChildCell("caption", HTMLCell);
	}

	/// <summary>
	/// Adds the child cell.
	/// </summary>
	/// <param name="name">The name.</param>
	/// <param name="parent">The parent.</param>
	private void AddChildCell(string name, HTML.IHTMLElement2 parent)
	{
		object tdsInCell = parent.getElementsByTagName(name);
		foreach (HTML.IHTMLElement cellPart in (HTML.IHTMLElementCollection)tdsInCell)
		{
			if (!string.IsNullOrEmpty(cellPart.id))
			{
				_selElements.Add(cellPart.id);
			}

			ComHelper.ReleaseComObject(cellPart);
		}

		ComHelper.ReleaseComObject(tdsInCell);
	}

	/// <summary>
	/// Releases unmanaged and - optionally - managed resources.
	/// </summary>
	public void Dispose()
	{
		if (_mstart != null)
		{
			ComHelper.ReleaseComObject(_mstart);
		}

		if (_mend != null)
		{
			ComHelper.ReleaseComObject(_mend);
		}

		if (_tempStarter != null)
		{
			ComHelper.ReleaseComObject(_tempStarter);
		}

		if (_tempEnder != null)
		{
			ComHelper.ReleaseComObject(_tempEnder);
		}

		if (_owner != null)
		{
			_owner.DocumentCompleted -= this.BrowserDocumentCompleted;
		}
	}
	#endregion
}
