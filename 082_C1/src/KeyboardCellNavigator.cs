/*
 * Turns a text selection inside a table into a rectangular cell selection that arrow keys can grow
 * or shrink. On a key down with no active selection and exactly one text range whose parent
 * element is a table, section or row, two markup pointers locate the cells at the range's two
 * ends. The code then records a fixed "from" corner and a moving "to" corner, learns the table's
 * row and column counts, and highlights that rectangle. Later key downs while IsActive is true
 * move the "to" corner one cell within the table and rebuild the highlights. The markup pointers
 * are created by the handler for the browser's f event, so that event must fire before
 * HandleKeyDown can start a selection. Setting IsActive to false resets all corner and size state
 * to -1.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;

internal class KeyboardCellNavigator : IDisposable
{
    private C1WebBrowserBase _webBrowser;
    private HighlightManager _highlightController;
    private bool _tableSelectorOn = false;
    /// <summary>
    /// The four arrow flags are overwritten on every HandleKeyDown. TryToFindTable reads them to
    /// orient the corners, and UpdateTableSelection reads them to choose the move.
    /// </summary>
    private bool _wasUpArrowPressed = false;
    private bool _wasDownArrowPressed = false;
    private bool _wasLeftArrowPressed = false;
    private bool _wasRightArrowPressed = false;
    private IHTMLTable _activeTable;
    /// <summary>
    /// Row count of the whole table and cell count of the starting row. Both bound how far the "to"
    /// corner may move, and both are -1 while inactive.
    /// </summary>
    private int _tableRowCount;
    private int _tableColCount;
    /// <summary>
    /// "from" is the fixed corner and "to" is the corner the arrows move. All four are -1 while
    /// inactive.
    /// </summary>
    private int _fromRowIndex;
    private int _fromColIndex;
    private int _toRowIndex;
    private int _toColIndex;
    /// <summary>
    /// Both pointers are created once per document initialization and reused for every selection
    /// start.
    /// </summary>
    private IMarkupServices _markupServices;
    private IMarkupPointer _menuPointer;
    private IMarkupPointer _ierPointer;

    /// <summary>
    /// Tag names a range's parent element may have for a cell selection to start. The tag is
    /// lowercased before lookup.
    /// </summary>
    private static ReadOnlyCollection<string> _validTags = new ReadOnlyCollection<string>(new List<string>(new string[] { "table", "tbody", "tfoot", "thead", "tr" }));

    public KeyboardCellNavigator(C1WebBrowserBase webBrowser, HighlightManager highlightController)
    {
        _webBrowser = webBrowser;
        _highlightController = highlightController;
        _webBrowser.f += DocumentInitializedHandler;
    }

    /// <summary>
    /// Returns true when a cell selection starts or is updated. Key codes 37–40 are Left, Up, Right
    /// and Down. Any other key clears all four flags. While active, such a key still rebuilds the
    /// current rectangle and returns true.
    /// </summary>
    public bool HandleKeyDown(IHTMLEventObj e)
    {
        bool result = false;

        object o = (_webBrowser.Document.selection as IHTMLSelectionObject2).createRangeCollection();
        if (o != null)
        {
            IHTMLTxtRangeCollection ranges = o as IHTMLTxtRangeCollection;
            if (ranges != null)
            {
                _wasUpArrowPressed = e.keyCode == 38;
                _wasDownArrowPressed = e.keyCode == 40;
                _wasLeftArrowPressed = e.keyCode == 37;
                _wasRightArrowPressed = e.keyCode == 39;

                // start selecting, only one range
                if (!IsActive && ranges.length == 1)
                {
                    foreach (IHTMLTxtRange range in ranges)
                    {
                        IsActive = TryToFindTable(range);
                        result = IsActive; //true when starting selection
                        ComHelper.ac(range);
                        break;
                    }
                }
                // activate new cells
                else if (IsActive && ranges.length >= 1)
                {
                    //release and recreate
                    result = UpdateTableSelection(ranges);
                }

            }
            ComHelper.ac(o);
        }

        return result;
    }

    public bool IsActive
    {
        get
        {
            return _tableSelectorOn;
        }
        // Acts only when the value changes. Turning off resets counts and corners to -1, calls
        // ComHelper.ac on the table and drops it.
        set
        {
            if (_tableSelectorOn != value)
            {
                _tableSelectorOn = value;
                if (!_tableSelectorOn)
                {
                    _tableColCount = _tableRowCount = -1;
                    _fromColIndex = _fromRowIndex = _toColIndex = _toRowIndex = -1;
                    if (_activeTable != null)
                        ComHelper.ac(_activeTable);
                    _activeTable = null;
                }
            }
        }
    }

    /// <summary>
    /// Runs when the browser raises f. It takes the document's markup services and creates the two
    /// pointers that TryToFindTable moves.
    /// </summary>
    private void DocumentInitializedHandler(object sender, EventArgs e)
    {
        _markupServices = _webBrowser.Document as IMarkupServices;

        _markupServices.CreateMarkupPointer(out _menuPointer);
        _markupServices.CreateMarkupPointer(out _ierPointer);
    }

    /// <summary>
    /// Walks up from the cell to its table. ComHelper.ac is called on intermediate ancestors but
    /// not on the starting cell, which the caller still holds.
    /// </summary>
    private IHTMLTable FindTableElement(IHTMLTableCell cell)
    {
        IHTMLElement element = cell as IHTMLElement;
        while (element != null && !(element is IHTMLTable))
        {
            IHTMLElement old = element;
            element = element.parentElement;
            if (old != cell)
                ComHelper.ac(old);
        }
        return element as IHTMLTable;
    }

    /// <summary>
    /// Returns the element itself when it is already a cell. Otherwise it walks up, calling
    /// ComHelper.ac on each ancestor passed over except the starting element.
    /// </summary>
    private IHTMLTableCell FindCellElement(IHTMLElement element)
    {
        IHTMLElement oldElement = element;
        while (element != null && !(element is IHTMLTableCell))
        {
            IHTMLElement old = element;
            element = element.parentElement;
            if (old != oldElement)
                ComHelper.ac(old);
        }
        return element as IHTMLTableCell;
    }

    private List<IHTMLElement> GetSelectableElementRange(int fromRowIndex, int fromColumnIndex, int toRowIndex, int toColumnIndex, IHTMLTable table)
    {
        List<IHTMLElement> cells = new List<IHTMLElement>();

        IHTMLElementCollection rows = table.rows;
        foreach (IHTMLTableRow row in rows)
        {
            if ((row.rowIndex - fromRowIndex) * (row.rowIndex - toRowIndex) <= 0)
            {
                IHTMLElementCollection cols = row.cells;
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

    /// <summary>
    /// First checks that the range's parent element is a table, section or row. It then moves
    /// _menuPointer and _ierPointer to the range's start and end and takes the element in scope at
    /// each. From those it finds the enclosing cells. A selection starts only when both ends are in
    /// cells.
    /// </summary>
    private bool TryToFindTable(IHTMLTxtRange range)
    {
        bool result = false;

        IHTMLElement element = range.parentElement();
        bool valid = _validTags.Contains(element.tagName.ToLowerInvariant());
        ComHelper.ac(element);
        if (!valid)
        {
            return result;
        }

        _markupServices.MovePointersToRange(range, _menuPointer, _ierPointer);
        IHTMLElement menuElement;
        _menuPointer.CurrentScope(out menuElement);
        IHTMLElement ierElement;
        _ierPointer.CurrentScope(out ierElement);

        IHTMLTableCell menuCell = FindCellElement(menuElement);
        IHTMLTableCell ierCell = FindCellElement(ierElement);

        // A scope element that is itself the found cell is skipped here, because the cell gets
        // ComHelper.ac later in this method.
        if (menuElement != menuCell)
            ComHelper.ac(menuElement);
        if (ierElement != ierCell)
            ComHelper.ac(ierElement);

        if (menuCell != null && ierCell != null)
        {
            IHTMLTableRow menuRow = (menuCell as IHTMLElement).parentElement as IHTMLTableRow;
            IHTMLTableRow ierRow = (ierCell as IHTMLElement).parentElement as IHTMLTableRow;

            _activeTable = FindTableElement(menuCell);

            IHTMLElementCollection tableRows = _activeTable.rows;
            _tableRowCount = tableRows.length;
            ComHelper.ac(tableRows);

            // The column limit comes from the row holding the _menuPointer cell. Moves are
            // therefore bounded by that row's cell count even when other rows have more or fewer
            // cells.
            IHTMLElementCollection rowCols = menuRow.cells;
            _tableColCount = rowCols.length;
            ComHelper.ac(rowCols);

            // Orients the rectangle so that the arrow's direction grows it. For example, with
            // cells at columns 1 and 3, Right gives from 1 and to 3. Any other key gives from 3
            // and to 1, so a later Left moves toward column 0. Rows follow the same rule with
            // Down.
            _fromColIndex = (_wasRightArrowPressed) ? Math.Min(menuCell.cellIndex, ierCell.cellIndex) : Math.Max(menuCell.cellIndex, ierCell.cellIndex);
            _fromRowIndex = (_wasDownArrowPressed) ? Math.Min(menuRow.rowIndex, ierRow.rowIndex) : Math.Max(menuRow.rowIndex, ierRow.rowIndex);
            _toColIndex = (_wasRightArrowPressed) ? Math.Max(menuCell.cellIndex, ierCell.cellIndex) : Math.Min(menuCell.cellIndex, ierCell.cellIndex);
            _toRowIndex = (_wasDownArrowPressed) ? Math.Max(menuRow.rowIndex, ierRow.rowIndex) : Math.Min(menuRow.rowIndex, ierRow.rowIndex);

            ComHelper.ac(menuRow);
            ComHelper.ac(ierRow);

            var list = GetSelectableElementRange(_fromRowIndex, _fromColIndex, _toRowIndex, _toColIndex, _activeTable);

            _highlightController.SelectElements(list);
            foreach (IHTMLElement value in list)
            {
                ComHelper.ac(value);
            }
            result = true;
        }

        if (menuCell != null)
            ComHelper.ac(menuCell);
        if (ierCell != null)
            ComHelper.ac(ierCell);

        return result;
    }

    /// <summary>
    /// Moves the "to" corner one step, checking Right, Left, Down, then Up. It does not move past
    /// the table edges. For example, with 4 columns and _toColIndex 3, Right leaves it at 3. The
    /// old highlights are then cleared and the new rectangle is selected.
    /// </summary>
    private bool UpdateTableSelection(IHTMLTxtRangeCollection ranges)
    {
        bool result = false;
        if (IsActive)
        {
            if ((_wasRightArrowPressed && _toColIndex < _tableColCount - 1))
                _toColIndex++;
            else if (_wasLeftArrowPressed && _toColIndex > 0)
                _toColIndex--;
            else if (_wasDownArrowPressed && _toRowIndex < _tableRowCount - 1)
                _toRowIndex++;
            else if (_wasUpArrowPressed && _toRowIndex > 0)
                _toRowIndex--;

            var list = GetSelectableElementRange(_fromRowIndex, _fromColIndex, _toRowIndex, _toColIndex, _activeTable);

            _highlightController.ClearAll();
            _highlightController.SelectElements(list);
            result = true;
        }
        return result;
    }

    /// <summary>
    /// ComHelper.ac is called on the two pointers and the active table. The handler is then
    /// detached so that a later f event no longer recreates pointers.
    /// </summary>
    public void Dispose()
    {
        if (_menuPointer != null)
            ComHelper.ac(_menuPointer);

        if (_ierPointer != null)
            ComHelper.ac(_ierPointer);

        if (_activeTable != null)
            ComHelper.ac(_activeTable);

        if (_webBrowser != null)
            _webBrowser.f -= DocumentInitializedHandler;
    }
}
