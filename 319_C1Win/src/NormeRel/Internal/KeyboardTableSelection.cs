/*
 * Grows a rectangular block of table cells from arrow-key events and draws it through the shared
 * CustomSelectionSupport. The first call that sees a single text range enclosed by table structure
 * records the rectangle spanned by the range's two end cells and marks the instance active. While
 * active, each later call moves one corner by one cell and selects the block again. The anchor
 * corner is stored in the left and top indices and the moving corner in the right and bottom ones.
 * The table reference and row and column bounds are kept until IsActive is set false.
 */
using System;
using System.Collections.Generic;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
    internal class KeyboardTableSelection : IDisposable
    {
        #region Fields (17)

        private C1WebBrowserBase browser;
        private CustomSelectionSupport customSelection;
        private bool down;
        private bool isActive;
        private bool left;
        private int w3cBottomRowIndex;
        private bool right;
        /// <summary>
        /// Shared by every call; both pointers are created in browser_OnDocumentLoaded.
        /// </summary>
        private IMarkupPointer startPointer;
        private IHTMLTable table;
        /// <summary>
        /// Bounds that the moving corner is clamped to; set to -1 whenever IsActive becomes false.
        /// </summary>
        private int tableColCount;
        private int tableRowCount;
        private IMarkupServices tableService;
        private bool up;
        private int w3cLeftCellIndex;
        private int w3cRightCellIndex;
        private int w3cTopRowIndex;
        private IMarkupPointer endPointer;

        #endregion Fields

        public KeyboardTableSelection(C1WebBrowserBase browser, CustomSelectionSupport customSelection)
        {            
            this.browser = browser;
            this.customSelection = customSelection;
            this.browser.OnDocumentLoaded += browser_OnDocumentLoaded;
        }

        /// <summary>
        /// Returns true when cells were selected. A range collection whose length is not one never
        /// starts a block, while an active block is extended for any non-empty collection.
        /// </summary>
        public bool SelectCellsRange(IHTMLEventObj pIEventObj)
        {
            bool result = false;
            object ranges = (browser.Document.selection as IHTMLSelectionObject2).createRangeCollection();
            if (ranges != null)
            {
                var selRange = ranges as IHTMLTxtRangeCollection;
                if (selRange != null)
                {
                    // Arrow key codes: 37 left, 38 up, 39 right, 40 down. Both branches read these
                    // flags, so they are set first.
                    up = pIEventObj.keyCode == 38;
                    down = pIEventObj.keyCode == 40;
                    left = pIEventObj.keyCode == 37;
                    right = pIEventObj.keyCode == 39;
                    if (!IsActive && selRange.length == 1)
                    {
                        // Takes the single range and releases it whether or not a block starts.
                        foreach (IHTMLTxtRange range in selRange)
                        {
                            IsActive = SelectCellsWithShiftKey(range);
                            result = IsActive;
                            Common.ReleaseComObject(range);
                            break;
                        }
                    }
                    else if (IsActive && selRange.length >= 1)
                    {
                        result = SelectCellWithKeyboard(selRange);
                    }
                }
                Common.ReleaseComObject(ranges);
            }
            return result;
        }

        #region Properties (1)

        /// <summary>
        /// Gets a value indicating whether this instance is active.
        /// </summary>
        /// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
        public bool IsActive
        {
            get
            { 
                return isActive;
            }
            // Deactivating resets the counts and indices to -1 and releases the table, so the next
            // block reads them afresh; activating changes nothing else.
            set
            {
                if (isActive != value)
                {
                    isActive = value;
                    if (!isActive)
                    {
                        tableColCount = tableRowCount = -1;
                        w3cBottomRowIndex = w3cLeftCellIndex = w3cRightCellIndex = w3cTopRowIndex = -1;
                        if (table != null)
                        {
                            Common.ReleaseComObject(table);
                        }
                        table = null;
                    }
                }
            }
        }

        #endregion Properties

        #region Methods (6)

        // Private Methods (6)
        private void browser_OnDocumentLoaded(object sender, EventArgs e)
        {
            // SelectCellsWithShiftKey moves these two pointers onto each range instead of creating
            // new ones.
            tableService = browser.Document as IMarkupServices;
            tableService.CreateMarkupPointer(out startPointer);
            tableService.CreateMarkupPointer(out endPointer);
        }

        /// <summary>
        /// Walks parents from the cell to the nearest table, releasing each intermediate element
        /// but not the cell, which the caller still owns. Returns null when no ancestor is a table;
        /// the returned table belongs to the caller.
        /// </summary>
        private IHTMLTable GetTable(IHTMLTableCell cell)
        {
            IHTMLElement el = cell as IHTMLElement;
            while (el != null && !(el is IHTMLTable))
            {
                IHTMLElement temp = el;
                el = el.parentElement;
                if (temp != cell)
                {
                    Common.ReleaseComObject(temp);
                }
            }
            return el as IHTMLTable;
        }

        /// <summary>
        /// An element that is itself a cell is returned unchanged, so the caller must compare the
        /// two before releasing both.
        /// </summary>
        private IHTMLTableCell GetCell(IHTMLElement element)
        {
            IHTMLElement el = element;
            while (el != null && !(el is IHTMLTableCell))
            {
                IHTMLElement temp = el;
                el = el.parentElement;
                if (temp != element)
                {
                    Common.ReleaseComObject(temp);
                }
            }
            return el as IHTMLTableCell;
        }

        /// <summary>
        /// Keeps cells whose row index lies between row1 and row2 and whose cellIndex lies between
        /// col1 and col2, inclusive and in either order: (i - a) * (i - b) &lt;= 0 holds exactly
        /// when i is between a and b. For a=3, b=1, i=2 gives -1 and is kept, while i=4 gives 3 and
        /// is skipped. Kept cells go to the caller unreleased; every other cell, row and collection
        /// is released here.
        /// </summary>
        private List<IHTMLElement> GetElementsInRect(int row1, int col1, int row2, int col2, IHTMLTable table)
        {
            List<IHTMLElement> list = new List<IHTMLElement>();
            IHTMLElementCollection rows = table.rows;
            foreach (IHTMLTableRow row in rows)
            {
                if ((row.rowIndex - row1) * (row.rowIndex - row2) <= 0)
                {

                    IHTMLElementCollection cells = row.cells;
                    foreach (IHTMLTableCell cell in cells)
                    {
                        if ((cell.cellIndex - col1) * (cell.cellIndex - col2) <= 0)
                        {
                            list.Add(cell as IHTMLElement);
                        }
                        else
                        {
                            Common.ReleaseComObject(cell);
                        }
                    }
                    Common.ReleaseComObject(cells);
                }
                Common.ReleaseComObject(row);
            }
            Common.ReleaseComObject(rows);
            return list;
        }

        /// <summary>
        /// A block starts only when the smallest element enclosing the range is one of validTags,
        /// that is, table structure rather than a cell or its content.
        /// </summary>
        private bool SelectCellsWithShiftKey(IHTMLTxtRange range)
        {
            bool result = false;
            IHTMLElement parent = range.parentElement();
            bool isPara = validTags.Contains(parent.tagName.ToLowerInvariant());
            Common.ReleaseComObject(parent);
            if (!isPara)
            {
                return result;
            }
            // Places the shared pointers at the range's ends so each one's scope gives the element
            // at that end, which GetCell then walks up to a cell.
            tableService.MovePointersToRange(range, startPointer, endPointer);
            IHTMLElement startElement;
            startPointer.CurrentScope(out startElement);
            IHTMLElement endElement;
            endPointer.CurrentScope(out endElement);
            IHTMLTableCell leftCell = GetCell(startElement);
            IHTMLTableCell rightCell = GetCell(endElement);

            // GetCell does not release the element it starts from, so it is released here unless
            // it is the cell itself, which is released at the end.
            if (startElement != leftCell)
            {
                Common.ReleaseComObject(startElement);
            }

            if (endElement != rightCell)
            {
                Common.ReleaseComObject(endElement);
            }

            if (leftCell != null && rightCell != null)
            {
                IHTMLTableRow leftRow = (leftCell as IHTMLElement).parentElement as IHTMLTableRow;
                IHTMLTableRow rightRow = (rightCell as IHTMLElement).parentElement as IHTMLTableRow;
                table = GetTable(leftCell);

                IHTMLElementCollection rows = table.rows;
                // The row bound counts the whole table, while the column bound comes only from the
                // start cell's row.
                tableRowCount = rows.length;
                Common.ReleaseComObject(rows);

                IHTMLElementCollection cols = leftRow.cells;
                tableColCount = cols.length;
                Common.ReleaseComObject(cols);

                // Each axis is ordered by the key. The left and top fields take the corner away
                // from the key's direction, so the right and bottom fields hold the corner that
                // later keys move. For cells 1 and 3 with the left key, w3cLeftCellIndex is 3 and
                // w3cRightCellIndex is 1, and a further left key moves the right index to 0.
                w3cLeftCellIndex = right
                                       ? Math.Min(leftCell.cellIndex, rightCell.cellIndex)
                                       : Math.Max(leftCell.cellIndex, rightCell.cellIndex);

                w3cTopRowIndex = down
                                     ? Math.Min(leftRow.rowIndex, rightRow.rowIndex)
                                     : Math.Max(leftRow.rowIndex, rightRow.rowIndex);

                w3cRightCellIndex = right
                                        ? Math.Max(leftCell.cellIndex, rightCell.cellIndex)
                                        : Math.Min(leftCell.cellIndex, rightCell.cellIndex);

                w3cBottomRowIndex = down
                                     ? Math.Max(leftRow.rowIndex, rightRow.rowIndex)
                                     : Math.Min(leftRow.rowIndex, rightRow.rowIndex);

                Common.ReleaseComObject(leftRow);
                Common.ReleaseComObject(rightRow);
                // select cells between
                List<IHTMLElement> list = GetElementsInRect(w3cTopRowIndex, w3cLeftCellIndex, w3cBottomRowIndex,
                                                            w3cRightCellIndex, table);

                // The list's references are released after SelectElements, which keeps its own key
                // for each newly added cell.
                customSelection.SelectElements(list);
                foreach (var element in list)
                {
                    Common.ReleaseComObject(element);
                }
                result = true;
            }

            if (leftCell != null)
            {
                Common.ReleaseComObject(leftCell);
            }
            if (rightCell != null)
            {
                Common.ReleaseComObject(rightCell);
            }
            return result;
        }

        /// <summary>
        /// Moves only the moving corner, one cell per call, checking right, left, down and up in
        /// that order and clamping between 0 and the stored counts. At an edge the corner stays and
        /// the same block is selected again: with tableColCount 4 and w3cRightCellIndex 3, a right
        /// key changes nothing.
        /// </summary>
        private bool SelectCellWithKeyboard(IHTMLTxtRangeCollection range)
        {
            bool result = false;
            if (IsActive)
            {
                if (right && w3cRightCellIndex < tableColCount - 1)
                {
                    w3cRightCellIndex++;
                }
                else if (left && w3cRightCellIndex > 0)
                {
                    w3cRightCellIndex--;
                }
                else if (down && w3cBottomRowIndex < tableRowCount - 1)
                {
                    w3cBottomRowIndex++;
                }
                else if (up && w3cBottomRowIndex > 0)
                {
                    w3cBottomRowIndex--;
                }
                List<IHTMLElement> list = GetElementsInRect(w3cTopRowIndex, w3cLeftCellIndex, w3cBottomRowIndex,
                                                            w3cRightCellIndex, table);
                // Clears first because SelectElements leaves existing entries in place, so cells
                // that dropped out of the block would stay highlighted.
                customSelection.Clear();
                customSelection.SelectElements(list);
                result = true;
            }
            return result;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases the shared pointers and any held table, and stops listening for document loads.
        /// </summary>
        public void Dispose()
        {
            if (startPointer != null)
            {
                Common.ReleaseComObject(startPointer);
            }
            if (endPointer != null)
            {
                Common.ReleaseComObject(endPointer);
            }
            if (table != null)
            {
                Common.ReleaseComObject(table);
            }
            if (browser != null)
            {
                browser.OnDocumentLoaded -= browser_OnDocumentLoaded;
            }
        }
        /// <summary>
        /// Tag names, compared in lowercase, that may enclose a range for a block to start.
        /// </summary>
        private static List<string> validTags = new List<string>(new[] { "table", "tbody", "tfoot", "thead", "tr" });

        #endregion

    }
}
