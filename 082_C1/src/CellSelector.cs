/*
 * Selects table cells in the browser's document and hands each resulting cell list to a
 * HighlightManager. A selection can be the rectangle between two cells, a span of columns, or a
 * span of rows. The spans are found by hit-testing screen points through elementFromPoint and
 * walking up the parent chain to the enclosing cell or table. Every public selection method
 * follows the same order: build a list of cells by row and cell index, pass the list to the
 * highlight manager, then call ComHelper.ac on each element in the list.
 */
using System;
using System.Collections.Generic;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;

internal class CellSelector
{
    /// <summary>
    /// Its Document is hit-tested with elementFromPoint to turn x/y coordinates into cells and
    /// tables.
    /// </summary>
    private C1WebBrowserBase _webBrowser;
    /// <summary>
    /// Only stored and returned through AnchorCell; no method in this class reads it.
    /// </summary>
    private IHTMLTableCell _anchorCell;
    private HighlightManager _highlightController;

    internal CellSelector(C1WebBrowserBase webBrowser, HighlightManager highlightController)
    {
        _webBrowser = webBrowser;
        _highlightController = highlightController;
    }

    public void ClearHighlights()
    {
        _highlightController.ClearAll();
    }

    /// <summary>
    /// The two cells may be given in either order. The range test in the indexed
    /// GetSelectableElementRange accepts both directions. SelectElements empties the document's
    /// native selection but keeps highlights already held by the manager.
    /// </summary>
    public void SelectBetweenCells(IHTMLTableCell fromCell, IHTMLTableCell toCell)
    {
        List<IHTMLElement> list = GetSelectableElementRange(fromCell, toCell);
        _highlightController.SelectElements(list);

        foreach (IHTMLElement element in list)
        {
            ComHelper.ac(element);
        }
    }

    /// <summary>
    /// fromX and toX are x coordinates on the row at height y. If toX hits no cell, to becomes
    /// int.MaxValue when dragging right or 0 when dragging left. For example, starting on cell
    /// index 2 and dragging past the table's right edge selects cells 2 through MaxValue, which is
    /// every cell from index 2 on in each row.
    /// </summary>
    public void SelectColumns(int fromX, int y, int toX, bool keepPrevSelection)
    {
        if (!keepPrevSelection)
            _highlightController.ClearAll();

        int from = GetCellIndex(fromX, y);
        int to = GetCellIndex(toX, y);

        if (to == -1)
            to = toX > fromX ? int.MaxValue : 0;

        // The start point is expected to lie inside a table, because GetColumnCells reads
        // table.rows directly.
        IHTMLTable table = GetTable(fromX, y);
        List<IHTMLElement> list = GetColumnCells(from, to, table);
        ComHelper.ac(table);
        _highlightController.SelectElementsAndRefresh(list, keepPrevSelection);

        foreach (IHTMLElement element in list)
        {
            ComHelper.ac(element);
        }
    }

    /// <summary>
    /// Works like SelectColumns but with row indexes. If toY hits no cell, to becomes int.MaxValue
    /// when dragging down or 0 when dragging up.
    /// </summary>
    public void SelectRows(int x, int fromY, int toY, bool keepPrevSelection)
    {
        if (!keepPrevSelection)
            _highlightController.ClearAll();

        int from = GetRowIndex(x, fromY);
        int to = GetRowIndex(x, toY);

        if (to == -1)
            to = toY > fromY ? int.MaxValue : 0;

        IHTMLTable table = GetTable(x, fromY);
        List<IHTMLElement> list = GetRowCells(from, to, table);
        ComHelper.ac(table);
        _highlightController.SelectElementsAndRefresh(list, keepPrevSelection);

        foreach (IHTMLElement element in list)
        {
            ComHelper.ac(element);
        }
    }

    public bool IsCellSelected(IHTMLTableCell cell)
    {
        return _highlightController.IsHighlighted(cell as IHTMLElement);
    }

    /// <summary>
    /// ToggleElement raises no event. Re-selecting the full current set re-adds segments for every
    /// remaining element and raises SelectionChanged with the updated list.
    /// </summary>
    public void ToggleSelection(IHTMLElement currentCell)
    {
        _highlightController.ToggleElement(currentCell);
        _highlightController.SelectElements(_highlightController.SelectedElements);
    }

    public IHTMLTableCell AnchorCell
    {
        get
        {
            return _anchorCell;
        }
        set
        {
            _anchorCell = value;
        }
    }

    /// <summary>
    /// Walks from the element under the point up through its ancestors until it reaches a table.
    /// ComHelper.ac is called on each element passed over. Returns null when the point is not
    /// inside any table.
    /// </summary>
    private IHTMLTable GetTable(int x, int y)
    {
        IHTMLElement element = _webBrowser.Document.elementFromPoint(x, y);
        while (element != null && !(element is IHTMLTable))
        {
            IHTMLElement parentElement = element;
            element = element.parentElement;
            ComHelper.ac(parentElement);
        }
        return element as IHTMLTable;
    }

    /// <summary>
    /// Same walk as GetTable(int, int), but it stops at the nearest enclosing cell. Returns null if
    /// there is none.
    /// </summary>
    private IHTMLTableCell FindCellAt(int x, int y)
    {
        IHTMLElement element = _webBrowser.Document.elementFromPoint(x, y);
        while (element != null && !(element is IHTMLTableCell))
        {
            IHTMLElement parentElement = element;
            element = element.parentElement;
            ComHelper.ac(parentElement);
        }
        return element as IHTMLTableCell;
    }

    /// <summary>
    /// Returns the cellIndex of the cell under the point, or -1. If the point lies in a table but
    /// between cells, it retries 3 pixels plus the table's border width lower. For example, border
    /// "2" retries at y + 5. A border that is not a plain integer string parses as 0, giving y + 3.
    /// </summary>
    private int GetCellIndex(int x, int y)
    {
        int index = -1;
        IHTMLTableCell cell = FindCellAt(x, y);
        if (cell == null)
        {
            IHTMLTable table = GetTable(x, y);
            if (table != null)
            {
                int borderWidth;
                int.TryParse(table.border as string, out borderWidth);
                cell = FindCellAt(x, y + 3 + borderWidth);
                ComHelper.ac(table);
            }
        }
        if (cell != null)
        {
            index = cell.cellIndex;
            ComHelper.ac(cell);
        }
        return index;
    }

    /// <summary>
    /// Uses the same retry as GetCellIndex, then takes rowIndex from the cell's parent row. Returns
    /// -1 when no cell is found or the parent is not a row.
    /// </summary>
    private int GetRowIndex(int x, int y)
    {
        int index = -1;
        IHTMLTableCell cell = FindCellAt(x, y);
        if (cell == null)
        {
            IHTMLTable table = GetTable(x, y);
            if (table != null)
            {
                int borderWidth;
                int.TryParse(table.border as string, out borderWidth);
                cell = FindCellAt(x, y + 3 + borderWidth);
                ComHelper.ac(table);
            }
        }
        if (cell != null)
        {
            IHTMLTableRow row = (cell as IHTMLElement).parentElement as IHTMLTableRow;
            ComHelper.ac(cell);
            if (row != null)
            {
                index = row.rowIndex;
                ComHelper.ac(row);
            }
        }
        return index;
    }

    /// <summary>
    /// Starts from a cell that belongs to the caller, so ComHelper.ac is called on every ancestor
    /// passed over except that starting cell.
    /// </summary>
    private IHTMLTable GetTable(IHTMLTableCell cell)
    {
        IHTMLElement parent = cell as IHTMLElement;
        while (parent != null && !(parent is IHTMLTable))
        {
            IHTMLElement element = parent;
            parent = parent.parentElement;
            if (element != cell)
                ComHelper.ac(element);
        }
        return parent as IHTMLTable;
    }

    /// <summary>
    /// Math.Min and Math.Max let the bounds come in either order. Every row is scanned, and cells
    /// whose cellIndex falls in the range are kept. Cells outside the range and each row's cell
    /// collection are passed to ComHelper.ac.
    /// </summary>
    List<IHTMLElement> GetColumnCells(int first, int last, IHTMLTable table)
    {
        List<IHTMLElement> cells = new List<IHTMLElement>();
        int fromIndex = Math.Min(first, last);
        int toIndex = Math.Max(first, last);

        IHTMLElementCollection rows = table.rows;
        foreach (IHTMLTableRow row in rows)
        {
            IHTMLElementCollection cols = row.cells;
            ComHelper.ac(row);

            foreach (IHTMLTableCell element in cols)
            {
                if (element.cellIndex >= fromIndex && element.cellIndex <= toIndex)
                {
                    cells.Add(element as IHTMLElement);
                }
                else
                {
                    ComHelper.ac(element);
                }
            }
            ComHelper.ac(cols);
        }

        ComHelper.ac(rows);
        return cells;
    }

    /// <summary>
    /// Keeps every cell of each row whose rowIndex falls between the bounds, in either order.
    /// ComHelper.ac is called on every row whether it matched or not.
    /// </summary>
    List<IHTMLElement> GetRowCells(int first, int last, IHTMLTable table)
    {
        var cells = new List<IHTMLElement>();
        int fromIndex = Math.Min(first, last);
        int toIndex = Math.Max(first, last);

        var rows = table.rows;
        foreach (IHTMLTableRow row in rows)
        {
            if (row.rowIndex >= fromIndex && row.rowIndex <= toIndex)
            {
                var cols = row.cells;
                foreach (IHTMLTableCell element in cols)
                {
                    cells.Add(element as IHTMLElement);
                }
                ComHelper.ac(cols);
            }
            ComHelper.ac(row);
        }
        ComHelper.ac(rows);
        return cells;
    }


    /// <summary>
    /// The cells' rows and indexes are read inside try so that the finally block calls ComHelper.ac
    /// on both rows and the table even if reading an index throws.
    /// </summary>
    List<IHTMLElement> GetSelectableElementRange(IHTMLTableCell startCell, IHTMLTableCell endCell)
    {
        IHTMLTableRow startRow = (startCell as IHTMLElement).parentElement as IHTMLTableRow;
        IHTMLTableRow endRow = (endCell as IHTMLElement).parentElement as IHTMLTableRow;
        IHTMLTable table = GetTable(startCell);

        try
        {
            int startRowIndex = startRow.rowIndex;
            int startCellIndex = startCell.cellIndex;
            int endRowIndex = endRow.rowIndex;
            int endCellIndex = endCell.cellIndex;
            return GetSelectableElementRange(startRowIndex, startCellIndex, endRowIndex, endCellIndex, table);
        }
        finally
        {
            ComHelper.ac(startRow);
            ComHelper.ac(endRow);
            ComHelper.ac(table);
        }
    }

    List<IHTMLElement> GetSelectableElementRange(int fromRowIndex, int fromColumnIndex, int toRowIndex, int toColumnIndex, IHTMLTable table)
    {
        var cells = new List<IHTMLElement>();

        var rows = table.rows;
        foreach (IHTMLTableRow row in rows)
        {
            // The product (i − from)(i − to) is zero or negative only when i lies between from and
            // to inclusive, whichever is larger. For example, from 5 to 2: i = 3 gives (−2)(1) =
            // −2 and is kept, while i = 6 gives (1)(4) = 4 and is skipped. The same test is
            // applied to cellIndex below.
            if ((row.rowIndex - fromRowIndex) * (row.rowIndex - toRowIndex) <= 0)
            {
                var cols = row.cells;
                foreach (IHTMLTableCell cell in cols)
                {
                    if ((cell.cellIndex - fromColumnIndex) * (cell.cellIndex - toColumnIndex) <= 0)
                    {
                        cells.Add(cell as IHTMLElement);
                    }
                    else
                    {
                        ComHelper.ac(cell);
                    }
                }
                ComHelper.ac(cols);
            }
            ComHelper.ac(row);
        }

        ComHelper.ac(rows);

        return cells;
    }
}
