/*
 * Turns mouse positions and cells into table-cell selections drawn through the shared
 * CustomSelectionSupport: a rectangle between two cells, whole columns or rows spanning a drag,
 * and single-element toggles. Points are resolved with the document's elementFromPoint and walked
 * up to the enclosing cell or table. Cell and row indices then pick cells from the table's rows
 * collection. The public methods release the references in each list once they have handed it to
 * CustomSelectionSupport.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
    internal class MouseTableSelection
    {
        private C1WebBrowserBase browser;
        private IHTMLTableCell firstCell;
        private CustomSelectionSupport customSelection;

        internal MouseTableSelection(C1WebBrowserBase browser, CustomSelectionSupport customSelection)
        {
            this.browser = browser;
            this.customSelection = customSelection;
        }

        public void Clear()
        {
            customSelection.Clear();
        }

        /// <summary>
        /// The table comes from cell1, so both cells are expected to sit in the same table. The
        /// browser's own selection is emptied, but existing custom entries stay because this does
        /// not call Clear.
        /// </summary>
        public void SelectRectRange(IHTMLTableCell cell1, IHTMLTableCell cell2)
        {
            List<IHTMLElement> elements = GetElementsInRect(cell1, cell2);
            customSelection.SelectElements(elements);
            foreach (var element in elements)
            {
                Common.ReleaseComObject(element);
            }
        }

        /// <summary>
        /// x, y is the anchor and curX the current horizontal position, both probed at the anchor's
        /// y. When the current point is not over a cell, the range runs to the far side:
        /// int.MaxValue when dragging right, 0 when dragging left. For an anchor in column 2
        /// dragged past the right edge, every cell with index 2 or more is selected.
        /// </summary>
        public void SelectColumns(int x, int y, int curX, bool keepCurrentSelection)
        {
            // The custom entries are dropped first, because SelectElements would otherwise leave
            // them in place.
            if (!keepCurrentSelection)
            {
                customSelection.Clear();
            }
            int rangeStart = GetCellIndex(x, y);
            int rangeEnd = GetCellIndex(curX, y);
            if (rangeEnd == -1)
            {
                rangeEnd = curX > x ? int.MaxValue : 0;
            }
            IHTMLTable table = GetTable(x, y);
            List<IHTMLElement> elements = GetElementsInColRange(rangeStart, rangeEnd, table);
            Common.ReleaseComObject(table);
            customSelection.SelectElements(elements, keepCurrentSelection);
            foreach (var element in elements)
            {
                Common.ReleaseComObject(element);
            }
        }

        /// <summary>
        /// Same steps as SelectColumns applied to rows, probing the current y at the anchor's x.
        /// When curY is off the rows, rangeEnd becomes int.MaxValue or 0 by drag direction.
        /// </summary>
        public void SelectRows(int x, int y, int curY, bool keepCurrentSelection)
        {
            if (!keepCurrentSelection)
            {
                customSelection.Clear();
            }
            int rangeStart = GetRowIndex(x, y);
            int rangeEnd = GetRowIndex(x, curY);
            if (rangeEnd == -1)
            {
                rangeEnd = curY > y ? int.MaxValue : 0;
            }
            IHTMLTable table = GetTable(x, y);
            List<IHTMLElement> elements = GetElementsInRowRange(rangeStart, rangeEnd, table);
            Common.ReleaseComObject(table);
            customSelection.SelectElements(elements, keepCurrentSelection);
            foreach (var element in elements)
            {
                Common.ReleaseComObject(element);
            }
        }

        public bool IsHighlight(IHTMLTableCell cell)
        {
            return customSelection.ElementSelected(cell as IHTMLElement);
        }

        /// <summary>
        /// ToggleSelection does not raise the change event. Every remaining selected element is
        /// therefore passed back to SelectElements, which refreshes their segments, empties the
        /// browser selection and raises OnSelectionChanged once.
        /// </summary>
        public void SelectElement(IHTMLElement element)
        {
            customSelection.ToggleSelection(element);
            customSelection.SelectElements(customSelection.SelectedElements);
        }

        public IHTMLTableCell FirstCell
        {
            get
            {
                return firstCell;
            }
            set
            {
                firstCell = value;
            }
        }

        #region Private Methods

        /// <summary>
        /// Unlike GetTable(cell), this releases every element it walks, including the one
        /// elementFromPoint returned, since this method obtained it. Returns null when the point is
        /// outside any table.
        /// </summary>
        private IHTMLTable GetTable(int x, int y)
        {
            IHTMLElement el = browser.Document.elementFromPoint(x, y);
            while (el != null && !(el is IHTMLTable))
            {
                IHTMLElement temp = el;
                el = el.parentElement;
                Common.ReleaseComObject(temp);
            }
            return el as IHTMLTable;
        }

        /// <summary>
        /// Same walk, stopping at the first cell; returns null when the point is not inside one.
        /// </summary>
        private IHTMLTableCell GetCell(int x, int y)
        {
            IHTMLElement el = browser.Document.elementFromPoint(x, y);
            while (el != null && !(el is IHTMLTableCell))
            {
                IHTMLElement temp = el;
                el = el.parentElement;
                Common.ReleaseComObject(temp);
            }
            return el as IHTMLTableCell;
        }

        /// <summary>
        /// Returns -1 when no cell is found. A point inside a table but not inside a cell, such as
        /// on a border, is retried 3 pixels plus the table's border width lower. TryParse leaves 0
        /// unless border is a parsable string, so border "2" probes y + 5 and no border probes y +
        /// 3.
        /// </summary>
        private int GetCellIndex(int x, int y)
        {
            int cellIndex = -1;
            IHTMLTableCell cell = GetCell(x, y);
            if (cell == null)
            {
                IHTMLTable table = GetTable(x, y);
                if (table != null)
                {
                    int borderWidth;
                    int.TryParse(table.border as string, out borderWidth);
                    cell = GetCell(x, y + 3 + borderWidth);
                    Common.ReleaseComObject(table);
                }
            }
            if (cell != null)
            {
                cellIndex = cell.cellIndex;
                Common.ReleaseComObject(cell);
            }
            return cellIndex;
        }

        /// <summary>
        /// Same probing as GetCellIndex, but returns the rowIndex of the cell's parent row. Returns
        /// -1 when no cell is found or the parent is not a row.
        /// </summary>
        private int GetRowIndex(int x, int y)
        {
            int rowIndex = -1;
            IHTMLTableCell cell = GetCell(x, y);
            if (cell == null)
            {
                IHTMLTable table = GetTable(x, y);
                if (table != null)
                {
                    int borderWidth;
                    int.TryParse(table.border as string, out borderWidth);
                    cell = GetCell(x, y + 3 + borderWidth);
                    Common.ReleaseComObject(table);
                }
            }
            if (cell != null)
            {
                IHTMLTableRow row = (cell as IHTMLElement).parentElement as IHTMLTableRow;
                Common.ReleaseComObject(cell);
                if (row != null)
                {
                    rowIndex = row.rowIndex;
                    Common.ReleaseComObject(row);
                }
            }
            return rowIndex;
        }

        /// <summary>
        /// Walks up from the cell, releasing intermediate elements but not the cell, which the
        /// caller still owns.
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
        /// Keeps cells from every row whose cellIndex lies in the inclusive range between col1 and
        /// col2, in either order. cellIndex is a cell's position within its own row, so rows with
        /// fewer cells contribute fewer. Each row is released as soon as its cells collection is
        /// taken.
        /// </summary>
        private List<IHTMLElement> GetElementsInColRange(int col1, int col2, IHTMLTable table)
        {
            List<IHTMLElement> list = new List<IHTMLElement>();
            int start = Math.Min(col1, col2);
            int end = Math.Max(col1, col2);
            IHTMLElementCollection rows = table.rows;
            foreach (IHTMLTableRow row in rows)
            {
                IHTMLElementCollection cells = row.cells;
                Common.ReleaseComObject(row);
                foreach (IHTMLTableCell cell in cells)
                {
                    if (cell.cellIndex >= start && cell.cellIndex <= end)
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
            Common.ReleaseComObject(rows);
            return list;
        }

        /// <summary>
        /// Takes every cell of each row whose rowIndex lies in the inclusive range, so an
        /// int.MaxValue end from SelectRows covers all rows after the start.
        /// </summary>
        private List<IHTMLElement> GetElementsInRowRange(int row1, int row2, IHTMLTable table)
        {
            List<IHTMLElement> list = new List<IHTMLElement>();
            int start = Math.Min(row1, row2);
            int end = Math.Max(row1, row2);
            IHTMLElementCollection rows = table.rows;
            foreach (IHTMLTableRow row in rows)
            {
                if (row.rowIndex >= start && row.rowIndex <= end)
                {
                    IHTMLElementCollection cells = row.cells;
                    foreach (IHTMLTableCell cell in cells)
                    {
                        list.Add(cell as IHTMLElement);
                    }
                    Common.ReleaseComObject(cells);
                }
                Common.ReleaseComObject(row);
            }
            Common.ReleaseComObject(rows);
            return list;
        }

        /// <summary>
        /// Resolves both rows and the table from the cells, then delegates; the finally block
        /// releases them even if an index lookup throws.
        /// </summary>
        private List<IHTMLElement> GetElementsInRect(IHTMLTableCell cell1, IHTMLTableCell cell2)
        {
            IHTMLTableRow row1 = (cell1 as IHTMLElement).parentElement as IHTMLTableRow;
            IHTMLTableRow row2 = (cell2 as IHTMLElement).parentElement as IHTMLTableRow;

            IHTMLTable table = GetTable(cell1);

            try
            {
                return GetElementsInRect(row1.rowIndex, cell1.cellIndex, row2.rowIndex, cell2.cellIndex, table);
            }
            finally
            {
                Common.ReleaseComObject(row1);
                Common.ReleaseComObject(row2);
                Common.ReleaseComObject(table);
            }
        }

        /// <summary>
        /// Uses the same inclusive between-test as the keyboard version, where (i - a) * (i - b)
        /// &lt;= 0 keeps i between a and b in either order. Kept cells are left for the caller to
        /// release.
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
        #endregion
    }
}
