/*
 * Extends a selection of table cells in the hosted HTML document as the user presses arrow keys.
 * SelectCellsRange handles each key event. When no keyboard selection is active and the document
 * holds exactly one text range inside table structure, StartSelection finds the cells at both ends
 * of that range through markup pointers, records a fixed corner (first) and a moving corner
 * (last), and highlights the rectangle between them. While the selection is active,
 * ContinueSelection moves the last corner one step in the arrow's direction and reselects. The
 * markup pointers are created when a document loads, so a document must be loaded before key
 * handling.
 */
using System;
using System.Collections.Generic;
using C1.Win.NormeRel.Internal.HTML;
 
namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// Selection the range of cells in a table using the keyboard.
    /// </summary>
    class KeyboardTableSelection : IDisposable
    {
        private C1WebBrowserBase _browser;
        private CustomSelectionSupport _customSelection;
        /// <summary>
        /// Direction flags taken from the latest key event; at most one is true, and none is true
        /// when the key is not an arrow.
        /// </summary>
        bool _toUp, _toDown, _toLeft, _toRight;
 
        IHTMLTable _currentTable;
        /// <summary>
        /// Table size and the two selection corners: first is the anchor, and last is the corner
        /// moved by the arrow keys. All are reset to -1 whenever IsActive turns false.
        /// </summary>
        int _columnCount, _rowCount, _firstColIndex, _firstRowIndex, _lastColIndex, _lastRowIndex;
        IMarkupServices _markupServices;
        /// <summary>
        /// Reused by StartSelection to locate the ends of the text range; they are recreated on
        /// every document load.
        /// </summary>
        IMarkupPointer _startMarkupPointer;
        IMarkupPointer _endMarkupPointer;
 
        private bool _isActive;
 
        /// <summary>
        /// Lower-case tag names that the text range's parent element must have for StartSelection
        /// to treat the range as lying across table structure.
        /// </summary>
        private static List<string> _tableTags = new List<string>
        {
            "table",
            "tbody",
            "tfoot",
            "thead",
            "tr"
        };
 
        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardTableSelection" /> class.
        /// </summary>
        /// <param name="browser">HTML <see cref="C1WebBrowserBase" />.</param>
        /// <param name="customSelection">The <see cref="CustomSelectionSupport" /> object.</param>
        public KeyboardTableSelection(C1WebBrowserBase browser, CustomSelectionSupport customSelection)
        {
            _browser = browser;
            _customSelection = customSelection;
 
            // Subscribed so that markup pointers exist for each loaded document; Dispose
            // unsubscribes.
            _browser.OnDocumentLoaded += OnDocumentLoaded;
        }
 
        /// <summary>
        /// Selects the cells range.
        /// </summary>
        /// <param name="pIEventObj">The event object.</param>
        /// <returns></returns>
        public bool SelectCellsRange(IHTMLEventObj pIEventObj)
        {
            bool isHandle = false;
            // The selection is read as a collection of text ranges, so both a single range and
            // several ranges can be handled.
            var range = _browser.Document.selection as IHTMLSelectionObject2;
            var ranges = range.createRangeCollection();
            if (ranges != null)
            {
                var colRange = ranges as IHTMLTxtRangeCollection;
                if (colRange != null)
                {
                    // Standard DOM key codes: 37 left, 38 up, 39 right, 40 down.
                    _toUp = pIEventObj.keyCode == 38;
                    _toDown = pIEventObj.keyCode == 40;
                    _toLeft = pIEventObj.keyCode == 37;
                    _toRight = pIEventObj.keyCode == 39;
                    // A selection starts only from exactly one range; once it is active, any
                    // non-empty collection continues it.
                    if (!IsActive && colRange.length == 1)
                    {
                        foreach (IHTMLTxtRange item in colRange)
                        {
                            IsActive = StartSelection(item);
                            isHandle = IsActive;
                            // Only the first range is used; the loop breaks after releasing it.
                            Common.ReleaseComObject(item);
                            break;
                        }
                    }
                    else if (IsActive && colRange.length >= 1)
                    {
                        isHandle = ContinueSelection(colRange);
                    }
                }
                Common.ReleaseComObject(ranges);
            }
            return isHandle;
        }
 
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                // Only a change to false resets the state; setting true just flips the flag.
                if (_isActive != value)
                {
                    _isActive = value;
                    if (!_isActive)
                    {
                        _columnCount = _rowCount = -1;
                        _firstColIndex = _firstRowIndex = _lastColIndex = _lastRowIndex = -1;
                        if (_currentTable != null)
                            Common.ReleaseComObject(_currentTable);
                        _currentTable = null;
                    }
                }
 
            }
        }
 
        void OnDocumentLoaded(object sender, EventArgs e)
        {
            _markupServices = _browser.Document as IMarkupServices;
            _markupServices.CreateMarkupPointer(out _startMarkupPointer);
            _markupServices.CreateMarkupPointer(out _endMarkupPointer);
        }
 
        /// <summary>
        /// Walks parent elements from the cell up to the enclosing table and releases the elements
        /// in between. The cell itself is not released because the caller owns it. Returns null
        /// when no ancestor is a table.
        /// </summary>
        IHTMLTable GetTable(IHTMLTableCell cell)
        {
            IHTMLElement element = cell as IHTMLElement;
            while (element != null && !(element is IHTMLTable))
            {
                var temp = element;
                element = element.parentElement;
                if (temp != cell)
                {
                    Common.ReleaseComObject(temp);
                }
            }
            return element as IHTMLTable;
        }
 
        /// <summary>
        /// Returns the element itself when it is already a cell, so callers compare references
        /// before releasing their original element. Returns null when no ancestor is a cell.
        /// </summary>
        IHTMLTableCell GetTableCell(IHTMLElement element)
        {
            IHTMLElement ie = element;
            while (ie != null && !(ie is IHTMLTableCell))
            {
                var temp = ie;
                ie = ie.parentElement;
                if (temp != element)
                {
                    Common.ReleaseComObject(temp);
                }
            }
            return ie as IHTMLTableCell;
        }
 
        /// <summary>
        /// Keeps cells whose rowIndex and cellIndex each lie between two bounds given in either
        /// order: (i - a) * (i - b) &lt;= 0 holds exactly when i is between a and b inclusive. For
        /// example, with a = 3 and b = 1, i = 2 gives -1 and is kept, while i = 4 gives 3 and is
        /// skipped. The caller must release the returned cells.
        /// </summary>
        List<IHTMLElement> GetRectRange(int row1Index, int col1Index, int row2Index, int col2Index, IHTMLTable table)
        {
 
            List<IHTMLElement> cells = new List<IHTMLElement>();
            var rows = table.rows;
            foreach (IHTMLTableRow row in rows)
            {
                if ((row.rowIndex - row1Index) * (row.rowIndex - row2Index) <= 0)
                {
                    var rowCells = row.cells;
                    foreach (IHTMLTableCell item in rowCells)
                    {
                        if ((item.cellIndex - col1Index) * (item.cellIndex - col2Index) <= 0)
                        {
                            cells.Add(item as IHTMLElement);
                        }
                        else
                        {
                            Common.ReleaseComObject(item);
                        }
                    }
                    Common.ReleaseComObject(rowCells);
                }
                Common.ReleaseComObject(row);
            }
            Common.ReleaseComObject(rows);
            return cells;
        }
 
        bool StartSelection(IHTMLTxtRange range)
        {
            bool isHandle = false;
            var parentElement = range.parentElement();
            // A range whose parent is a cell or an ordinary element returns false here, and no
            // selection starts.
            bool isTableTextRange = _tableTags.Contains(parentElement.tagName.ToLowerInvariant());
            Common.ReleaseComObject(parentElement);
            if (!isTableTextRange)
            {
                return isHandle;
            }
            // Places the pointers at the range's two ends; CurrentScope then gives the element
            // containing each end.
            _markupServices.MovePointersToRange(range, _startMarkupPointer, _endMarkupPointer); 
            IHTMLElement startCell;
            _startMarkupPointer.CurrentScope(out startCell);
            IHTMLElement endCell;
            _endMarkupPointer.CurrentScope(out endCell);
            IHTMLTableCell st = GetTableCell(startCell);
            IHTMLTableCell end = GetTableCell(endCell);
            // GetTableCell may return the very same reference, so a scope element is released only
            // when it differs from the cell found.
            if (startCell != st)
            {
                Common.ReleaseComObject(startCell);
            }
            if (endCell != end)
            {
                Common.ReleaseComObject(endCell);
            }
            if (st != null && end != null)
            {
                IHTMLTableRow rowStart = (st as IHTMLElement).parentElement as IHTMLTableRow;
                IHTMLTableRow rowEnd = (end as IHTMLElement).parentElement as IHTMLTableRow;
 
                _currentTable = GetTable(st);
                var rows = _currentTable.rows;
                _rowCount = rows.length;
                Common.ReleaseComObject(rows);
                var cols = rowStart.cells;
                // The column bound comes from the start row's cell count, so rows with a different
                // number of cells are still limited by that count.
                _columnCount = cols.length;
                Common.ReleaseComObject(cols);
 
                // Moving right or down makes the smaller index the anchor and the larger index the
                // moving corner; any other key does the reverse. Example: the range spans cells 2
                // and 4 and Left is pressed, so first is 4 and last is 2, and the next Left moves
                // last to 1 while column 4 stays fixed.
                _firstColIndex = _toRight ? Math.Min(st.cellIndex, end.cellIndex) : Math.Max(st.cellIndex, end.cellIndex);
                _firstRowIndex = _toDown ? Math.Min(rowStart.rowIndex, rowEnd.rowIndex) : Math.Max(rowStart.rowIndex, rowEnd.rowIndex);
                _lastColIndex = _toRight ? Math.Max(st.cellIndex, end.cellIndex) : Math.Min(st.cellIndex, end.cellIndex);
                _lastRowIndex = _toDown ? Math.Max(rowStart.rowIndex, rowEnd.rowIndex) : Math.Min(rowStart.rowIndex, rowEnd.rowIndex);
 
                Common.ReleaseComObject(rowStart);
                Common.ReleaseComObject(rowEnd);
 
                var elements = GetRectRange(_firstRowIndex, _firstColIndex, _lastRowIndex, _lastColIndex, _currentTable);
                // SelectElements receives the cells, and the cell references are released
                // afterwards.
                _customSelection.SelectElements(elements);
                foreach (var item in elements)
                {
                    Common.ReleaseComObject(item);
                }
                isHandle = true;
            }
            if (st != null)
                Common.ReleaseComObject(st);
            if (end != null)
                Common.ReleaseComObject(end);
            return isHandle;
        }
 
        bool ContinueSelection(IHTMLTxtRangeCollection ranges)
        {
            bool isHandle = false;
            if (IsActive)
            {
                // Only one axis moves per key. At the table edge the corner stays where it is and
                // the same rectangle is reselected; for example, with 5 columns and last at 4,
                // Right changes nothing.
                if (_toRight && _lastColIndex < _columnCount - 1)
                {
                    _lastColIndex++;
                }
                else if (_toLeft && _lastColIndex > 0)
                {
                    _lastColIndex--;
                }
                else if (_toDown && _lastRowIndex < _rowCount - 1)
                {
                    _lastRowIndex++;
                }
                else if (_toUp && _lastRowIndex > 0)
                {
                    _lastRowIndex--;
                }
 
                List<IHTMLElement> elements = GetRectRange(_firstRowIndex, _firstColIndex, _lastRowIndex, _lastColIndex, _currentTable);
                // The previous highlight is cleared before the whole new rectangle is applied, so
                // cells left outside it are deselected.
                _customSelection.Clear();
                _customSelection.SelectElements(elements);
                isHandle = true;
            }
            return isHandle;
        }
 
        #region IDisposable Members
 
        /// <summary>
        /// Releases the markup pointers and the tracked table, then detaches from the browser's
        /// load event.
        /// </summary>
        public void Dispose()
        {
            if (_startMarkupPointer != null)
            {
                Common.ReleaseComObject(_startMarkupPointer);
            }
            if (_endMarkupPointer != null)
            {
                Common.ReleaseComObject(_endMarkupPointer);
            }
            if (_currentTable != null)
            {
                Common.ReleaseComObject(_currentTable);
            }
            if (_browser != null)
            {
                _browser.OnDocumentLoaded -= OnDocumentLoaded;
            }
        }
 
        #endregion
    }
}
