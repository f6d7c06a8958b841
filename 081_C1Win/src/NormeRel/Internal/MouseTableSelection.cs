/*
 * Selects table cells in the hosted HTML document from mouse input and hands the result to the
 * shared CustomSelectionSupport. Supported selections are a rectangle between two cells, whole
 * columns, whole rows, and toggling a single element. Column and row selection take client
 * coordinates: elementFromPoint finds what lies under a point, and walking its parent elements
 * finds the cell and table, which give an index range. Rectangle selection works from two cell
 * objects and uses the same in-between index test as the keyboard selection. Each collecting
 * method returns cell elements that its caller passes to SelectElements and then releases.
 * FirstCell only stores a cell for callers; no method here reads it.
 */
using System;
using System.Collections.Generic;
using C1.Win.NormeRel.Internal.HTML;
 
namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// Selection of cell's range in table with mouse.
    /// </summary>
    class MouseTableSelection
    {
        #region Fields
 
        C1WebBrowserBase _browser;
        private IHTMLTableCell _firstCell;
        private CustomSelectionSupport _customSelection;
 
        #endregion
 
        #region Construction
 
        /// <summary>
        /// Initializes a new instance of the <see cref="MouseTableSelection" /> class.
        /// </summary>
        /// <param name="browser">HTML <see cref="C1WebBrowserBase" />.</param>
        /// <param name="customSelection">The <see cref="CustomSelectionSupport" /> object.</param>
        internal MouseTableSelection(C1WebBrowserBase browser, CustomSelectionSupport customSelection)
        {
            _browser = browser;
            _customSelection = customSelection;
        }
        #endregion
 
        /// <summary>
        /// Clear current table selection.
        /// </summary>
        public void Clear()
        {
            _customSelection.Clear();
        }
 
        /// <summary>
        /// Selection table cells rectangle area
        /// </summary>
        /// <param name="cell1">Firts table cell</param>
        /// <param name="cell2">Second table cell</param>
        public void SelectRectRange(IHTMLTableCell cell1, IHTMLTableCell cell2)
        {
            // The returned cells belong to this method, so they are released once the selection
            // support has them.
            var elements = GetRectRange(cell1, cell2);
            _customSelection.SelectElements(elements);
            foreach (var item in elements)
            {
                Common.ReleaseComObject(item);
            }
        }
 
        /// <summary>
        /// Selection table columns
        /// </summary>
        /// <param name="x">Start mouse pointer</param>
        /// <param name="y">Start mouse pointer</param>
        /// <param name="curX">Current mouse pointer</param>
        /// <param name="keepCurrentSelection">Keep current selection</param>
        public void SelectColumns(int x, int y, int curX, bool keepCurrentSelection)
        {
            // Without keepCurrentSelection the previous selection is cleared first; with it, the
            // new cells are added through the same flag.
            if (!keepCurrentSelection)
                _customSelection.Clear();
            var startIndex = GetColumn(x, y);
            var currenIndex = GetColumn(curX, y);
            // When the pointer is over no cell, the range runs to the edge it was dragged toward.
            // Past the start on the right, int.MaxValue takes every column up to the last;
            // otherwise it goes to column 0. Example: start in column 2 and drag left of the
            // table, and columns 0 to 2 are selected.
            if (currenIndex == -1)
                currenIndex = curX > x ? int.MaxValue : 0;
            // The rows come from the table under the start point, not under the current pointer.
            var table = GetTable(x, y);
            var columns = GetColumns(startIndex, currenIndex, table);
            Common.ReleaseComObject(table);
            _customSelection.SelectElements(columns, keepCurrentSelection);
            foreach (var item in columns)
            {
                Common.ReleaseComObject(item);
            }
        }
 
        /// <summary>
        /// Selection table rows
        /// </summary>
        /// <param name="x">Start mouse pointer</param>
        /// <param name="y">Start mouse pointer</param>
        /// <param name="curY">Current mouse pointer</param>
        /// <param name="keepCurrentSelection">Keep current selection</param>
        public void SelectRows(int x, int y, int curY, bool keepCurrentSelection)
        {
            if (!keepCurrentSelection)
                _customSelection.Clear();
            var startIndex = GetRow(x, y);
            var currenIndex = GetRow(x, curY);
            // As for columns: dragging below the start with no row under the pointer reaches the
            // last row via int.MaxValue, and otherwise the range reaches row 0.
            if (currenIndex == -1)
                currenIndex = curY > y ? int.MaxValue : 0;
            var table = GetTable(x, y);
            var rows = GetRows(startIndex, currenIndex, table);
            Common.ReleaseComObject(table);
            _customSelection.SelectElements(rows, keepCurrentSelection);
            foreach (var item in rows)
            {
                Common.ReleaseComObject(item);
            }
        }
 
        /// <summary>
        /// Determines whether cell is hightlighted.
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <returns>
        ///   <c>true</c> if the cell is hightlighted; otherwise, <c>false</c>.
        /// </returns>
        public bool IsHighlight(IHTMLTableCell cell)
        {
            // Asks the shared selection support, so cells highlighted by keyboard selection are
            // reported as well.
            return _customSelection.ElementSelected(cell as IHTMLElement);
        }
 
        /// <summary>
        /// Selects the element.
        /// </summary>
        /// <param name="element">The element.</param>
        public void SelectElement(IHTMLElement element)
        {
            // Toggles the one element, then reapplies the whole selected set so the highlight
            // matches it.
            _customSelection.ToggleSelection(element);
            _customSelection.SelectElements(_customSelection.SelectedElements);
        }
 
        /// <summary>
        /// Gets or sets the first table cell.
        /// </summary>
        public IHTMLTableCell FirstCell
        {
            get { return _firstCell; }
            set { _firstCell = value; }
        }
 
        /// <summary>
        /// Returns <see cref="IHTMLTable" /> object. Param (X, Y)
        /// </summary>
        private IHTMLTable GetTable(int currX, int currY)
        {
            // Every element visited below the table, including the one under the point, was
            // obtained here and so is released during the walk. Returns null when the point is not
            // inside a table.
            IHTMLElement element = _browser.Document.elementFromPoint(currX, currY);
            while (element != null && !(element is IHTMLTable))
            {
                var temp = element;
                element = element.parentElement;
                Common.ReleaseComObject(temp);
            }
            return element as IHTMLTable;
        }
 
        /// <summary>
        /// Returns <see cref="IHTMLTableCell" /> object. Param (X, Y)
        /// </summary>
        private IHTMLTableCell GetTableCell(int currX, int currY)
        {
            IHTMLElement element = _browser.Document.elementFromPoint(currX, currY);
            while (element != null && !(element is IHTMLTableCell))
            {
                var temp = element;
                element = element.parentElement;
                Common.ReleaseComObject(temp);
            }
            return element as IHTMLTableCell;
        }
 
        /// <summary>
        /// Returns cell's index. Param (X, Y)
        /// </summary>
        private int GetColumn(int currX, int currY)
        {
            // When no cell is under the point but a table is, for example on a border or in the
            // spacing between cells, the point is probed again 3 pixels plus the table's border
            // width lower. The border value is parsed as an integer; a non-numeric value leaves 0.
            // Example: border "2" probes y + 5. Returns -1 if no cell is found.
            int col = -1;
            var cell = GetTableCell(currX, currY);
            if (cell == null)
            {
                var table = GetTable(currX, currY);
                if (table != null)
                {
                    int border;
                    Int32.TryParse(table.border as string, out border);
                    cell = GetTableCell(currX, currY + 3 + border);
                    Common.ReleaseComObject(table);
                }
            }
            if (cell != null)
            {
                col = cell.cellIndex;
                Common.ReleaseComObject(cell);
            }
            return col;
        }
 
        /// <summary>
        /// Returns row's index. Param (X, Y)
        /// </summary>
        private int GetRow(int currX, int currY)
        {
            // Uses the same lower probe as GetColumn, then takes the index from the cell's parent
            // row. Returns -1 when no cell is found or the parent is not a row.
            int row = -1;
            var cell = GetTableCell(currX, currY);
            if (cell == null)
            {
                var table = GetTable(currX, currY);
                if (table != null)
                {
                    int border;
                    Int32.TryParse(table.border as string, out border);
                    cell = GetTableCell(currX, currY + 3 + border);
                    Common.ReleaseComObject(table);
                }
            }
            if (cell != null)
            {
                var parent = (cell as IHTMLElement).parentElement as IHTMLTableRow;
                Common.ReleaseComObject(cell);
                if (parent != null)
                {
                    row = parent.rowIndex;
                    Common.ReleaseComObject(parent);
                }
            }
            return row;
        }
 
        /// <summary>
        /// Returns <see cref="IHTMLTable" /> object. <see cref="IHTMLTableCell" />.
        /// </summary>
        private IHTMLTable GetTable(IHTMLTableCell cell)
        {
            // The walk starts from a cell the caller owns, so that cell is never released here.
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
        /// Returns list of columns. Params (IndexColumn1, IndexColumn2, <see cref="IHTMLTable" />).
        /// </summary>
        private List<IHTMLElement> GetColumns(int col1Index, int col2Index, IHTMLTable table)
        {
            // Selects cells whose cellIndex lies within the inclusive range from the smaller to
            // the larger index. cellIndex is a position within its row, so spanned cells are
            // matched by position rather than by visual column. Example: indexes int.MaxValue and
            // 1 select every cell from index 1 to the row's end.
            List<IHTMLElement> cells = new List<IHTMLElement>();
            int startIndex = Math.Min(col1Index, col2Index);
            int endIndex = Math.Max(col1Index, col2Index);
            var rows = table.rows;
            foreach (IHTMLTableRow row in rows)
            {
                var collCells = row.cells;
                Common.ReleaseComObject(row);
                foreach (IHTMLTableCell item in collCells)
                {
                    if (item.cellIndex >= startIndex && item.cellIndex <= endIndex)
                    {
                        cells.Add(item as IHTMLElement);
                    }
                    else
                    {
                        Common.ReleaseComObject(item);
                    }
                }
                Common.ReleaseComObject(collCells);
            }
            Common.ReleaseComObject(rows);
            return cells;
        }
 
        /// <summary>
        /// Returns list of row. Params (IndexRow1, IndexRow2, <see cref="IHTMLTable" />).
        /// </summary>
        private List<IHTMLElement> GetRows(int row1Index, int row2Index, IHTMLTable table)
        {
            // Every cell of each row within the inclusive range is returned, none released here;
            // the caller releases them.
            List<IHTMLElement> cells = new List<IHTMLElement>();
            int startIndex = Math.Min(row1Index, row2Index);
            int endIndex = Math.Max(row1Index, row2Index);
            var rows = table.rows;
            foreach (IHTMLTableRow row in rows)
            {
                if (row.rowIndex >= startIndex && row.rowIndex <= endIndex)
                {
                    var rowCells = row.cells;
                    foreach (IHTMLTableCell item in rowCells)
                    {
                        cells.Add(item as IHTMLElement);
                    }
                    Common.ReleaseComObject(rowCells);
                }
                Common.ReleaseComObject(row);
            }
            Common.ReleaseComObject(rows);
            return cells;
        }
 
        /// <summary>
        /// Returns list rectange. Params (<see cref="IHTMLTableCell" />, <see cref="IHTMLTableCell" />).
        /// </summary>
        private List<IHTMLElement> GetRectRange(IHTMLTableCell cell1, IHTMLTableCell cell2)
        {
            // The two rows supply the row indexes. The index pairs may come in either order,
            // because the in-between test accepts both.
            var row = (cell1 as IHTMLElement).parentElement as IHTMLTableRow;
            var row1 = (cell2 as IHTMLElement).parentElement as IHTMLTableRow;
            var table = GetTable(cell1);
            // The finally block releases the rows and the table even if collecting the cells
            // throws; the returned cells are not released.
            try
            {
                return GetRectRange(row.rowIndex, cell1.cellIndex, row1.rowIndex, cell2.cellIndex, table);
            }
            finally
            {
                Common.ReleaseComObject(row);
                Common.ReleaseComObject(row1);
                Common.ReleaseComObject(table);
            }
        }
 
        /// <summary>
        /// Returns list rectange. Params (row1Index, col1Index, row2Index, col2Index, <see cref="IHTMLTable" />).
        /// </summary>
        private List<IHTMLElement> GetRectRange(int row1Index, int col1Index, int row2Index, int col2Index, IHTMLTable table)
        {
 
            // The product test keeps index i when (i - a) * (i - b) <= 0, that is, when i lies
            // between the two bounds inclusive in either order. Example: rows 4 and 2 keep rows 2,
            // 3 and 4. Unmatched cells and all rows are released, and the matched cells go to the
            // caller.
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
    }
}
