/*
 * Highlights the table cells covered by the current selection in a browser-hosted HTML document by
 * writing a CSS rule that gives their ids a gray background. There are two entry points:
 * ProcessCustomSelectionChanged takes an explicit list of elements, while
 * ProcessSimpleSelectionChanged reads the document's text selection and compares markup pointers
 * against each table's boundaries to decide which cells it covers. Both save the previous id list,
 * rebuild m_selectedIds and then call UpdateCustomSelectionCSS, which writes the browser's
 * CustomSelectionCSS only when the set of ids has changed. The markup pointers used for those
 * comparisons are created in the DocumentLoaded handler, so the table logic needs a loaded
 * document first. Dispose releases the pointers and unsubscribes from the browser.
 */
using C1.Win.Xhtml;
using System;
using System.Collections.Generic;
using System.Text;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
    internal class CustomTableSelectionVisualizer : IDisposable
    {
        #region Fields
        /// <summary>
        /// Browser whose document is inspected and whose CustomSelectionCSS receives the generated
        /// rule.
        /// </summary>
        private C1WebBrowserBase m_browser;
        private IMarkupServices m_markupServices;
        private IHTMLDocument3 m_document;
        /// <summary>
        /// m_d1Start and m_d1End mark the two ends of the selected text range while tables are
        /// being compared against it.
        /// </summary>
        private IMarkupPointer m_d1Start;
        private IMarkupPointer m_d1End;
        /// <summary>
        /// m_tmpStart and m_tmpEnd are reused for each table, placed just before and just after
        /// that table's element.
        /// </summary>
        private IMarkupPointer m_tmpStart;
        private IMarkupPointer m_tmpEnd;
        /// <summary>
        /// Receives the return codes of the markup pointer calls.
        /// </summary>
        private int m_tmpResult;
        /// <summary>
        /// Ids to highlight, in the order they were collected; the same id can appear more than
        /// once when nested elements are added.
        /// </summary>
        private List<string> m_selectedIds;
        #endregion

        /// <summary>
        /// The subscription made here is what creates the markup pointers on each document load,
        /// and Dispose removes it.
        /// </summary>
        public CustomTableSelectionVisualizer(C1WebBrowserBase browser)
        {
            m_browser = browser;

            m_selectedIds = new List<string>();

            m_browser.OnDocumentLoaded += M_browser_DocumentLoaded;
        }

        /// <summary>
        /// Each element is added along with the ids of every td, th and caption nested inside it,
        /// so selecting a cell that contains a table highlights that inner table too.
        /// </summary>
        public void ProcessCustomSelectionChanged(List<IHTMLElement> selectedElements)
        {
            // The snapshot must be taken before clearing, because Changed compares the rebuilt
            // list against it to decide whether the CSS needs rewriting.
            string[] prev = m_selectedIds.ToArray();
            m_selectedIds.Clear();
            foreach (IHTMLElement el in selectedElements)
            {
                Add(el);
            }
            UpdateCustomSelectionCSS(prev);
        }

        /// <summary>
        /// Reacts to a change in the ordinary selection. When there is no document, no selection or
        /// no range collection, it returns without touching the highlight. A single text range is
        /// mapped to table cells, and a control range clears the highlight. Text selections with
        /// several ranges leave the current highlight as it is.
        /// </summary>
        public void ProcessSimpleSelectionChanged()
        {
            object selectionObject = null;
            object range = null;
            try
            {
                if (m_browser.Document == null)
                {
                    return;
                }
                selectionObject = m_browser.Document.selection;
                if (selectionObject == null)
                {
                    return;
                }

                IHTMLSelectionObject2 sel = selectionObject as IHTMLSelectionObject2;
                if (sel == null)
                {
                    return;
                }

                range = sel.createRangeCollection(); //an object is either text range or control range
                if (range == null)
                {
                    return;
                }

                IHTMLTxtRangeCollection selectedRanges = range as IHTMLTxtRangeCollection;
                if (selectedRanges != null && selectedRanges.length == 1)
                {
                    // The collection has exactly one entry here, so the loop body runs once and
                    // breaks after processing and releasing that range.
                    foreach (IHTMLTxtRange r in selectedRanges)
                    {
                        string[] prev = m_selectedIds.ToArray();
                        m_selectedIds.Clear();
                        ProcessSelectedText(r);
                        UpdateCustomSelectionCSS(prev);
                        Common.ReleaseComObject(r);
                        break;
                    }
                }
                else if (selectedRanges == null && range is IHTMLControlRange)
                {
                    // A control range (for example a selected image) is not mapped to cells;
                    // emptying the list clears any existing cell highlight.
                    string[] prev = m_selectedIds.ToArray();
                    m_selectedIds.Clear();
                    UpdateCustomSelectionCSS(prev);
                }
            }

            finally
            {
                // Runs on the early returns as well, so the selection and range COM objects are
                // released on every path.
                if (selectionObject != null)
                {
                    Common.ReleaseComObject(selectionObject);
                }
                if (range != null)
                {
                    Common.ReleaseComObject(range);
                }
            }
        }
        /// <summary>
        /// Handles the DocumentLoaded event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void M_browser_DocumentLoaded(object sender, EventArgs e)
        {
            // The same document object is used both as IHTMLDocument3, for getElementsByTagName,
            // and as IMarkupServices, for creating and positioning pointers.
            m_document = m_browser.Document as IHTMLDocument3;
            m_markupServices = m_document as IMarkupServices;
            // Four fresh pointers are created on every load; ProcessSelectedText and the Add...
            // helpers reuse them instead of creating pointers per call.
            m_tmpResult = m_markupServices.CreateMarkupPointer(out m_d1Start);
            m_tmpResult = m_markupServices.CreateMarkupPointer(out m_d1End);
            m_tmpResult = m_markupServices.CreateMarkupPointer(out m_tmpStart);
            m_tmpResult = m_markupServices.CreateMarkupPointer(out m_tmpEnd);
        }

        /// <summary>
        /// Order-insensitive comparison. It first compares counts, then checks that each previous
        /// id is still present. For example, previous [a, b] against current [b, a] returns false,
        /// so the CSS is left untouched.
        /// </summary>
        private bool Changed(string[] prevSelectedIds)
        {
            if (m_selectedIds.Count != prevSelectedIds.Length)
            {
                return true;
            }
            for (int i = 0; i < prevSelectedIds.Length; i++)
            {
                if (!m_selectedIds.Contains(prevSelectedIds[i]))
                {
                    return true;
                }
            }
            return false;
        }

        private void UpdateCustomSelectionCSS(string[] prevSelectedIds)
        {
            if (this.Changed(prevSelectedIds))
            {
                // Builds a comma-separated id selector list. For example, ids c1 and c2 give "#c1,
                // #c2 {background-color:gray;}", while an empty list gives an empty string, which
                // removes the highlight.
                StringBuilder selectionStyle = new StringBuilder();
                for (int i = 0; i < m_selectedIds.Count; i++)
                {
                    selectionStyle.AppendFormat(i == m_selectedIds.Count - 1 ? "#{0:s}" : "#{0:s}, ", m_selectedIds[i]);
                }
                if (m_selectedIds.Count > 0)
                {
                    selectionStyle.Append(" {background-color:gray;}");
                }
                m_browser.CustomSelectionCSS = selectionStyle.ToString();
            }
        }

        /// <summary>
        /// Maps one text range to table cells. Empty ranges and ranges whose parent is a standard
        /// inline element are ignored. Otherwise each table is classified by how the selection
        /// overlaps it, and the matching Add... helper records cell ids.
        /// </summary>
        private void ProcessSelectedText(IHTMLTxtRange range)
        {
            if (String.IsNullOrEmpty(range.htmlText))
            {
                // Empty selection
                return;
            }
            IHTMLElement parentElement = range.parentElement();
            string parentTagName = parentElement != null ? parentElement.tagName.ToLowerInvariant() : string.Empty;
            Common.ReleaseComObject(parentElement);
            if (C1.Win.Xhtml.Common.StandardInlineXHTMLElements.Contains(parentTagName))
            {
                // The selection is within an inline element
                return;
            }

            // Every table in the document is a candidate, including nested ones.
            object tables = m_document.getElementsByTagName("table");
            if (tables == null)
            {
                return;
            }
            IHTMLElementCollection tableCollection = tables as IHTMLElementCollection;
            if (tableCollection != null && tableCollection.length > 0)
            {
                // Places m_d1Start and m_d1End at the range's ends so they can be compared with
                // each table's outer boundaries.
                m_markupServices.MovePointersToRange(range, m_d1Start, m_d1End);
                bool selectionBeforeOrEqualsTableStart;
                bool selectionAfterOrEqualsTableEnd;
                bool tableStartIsBeforeEnd;
                bool tableEndIsAfterStart;

                // Inserting at index 0 reverses document order, so tables are scanned from last to
                // first. Nested tables follow their outer table in document order, so an inner
                // table is examined before the table that contains it.
                List<C1.Win.NormeRel.Internal.HTML.IHTMLElement> tableList = new List<IHTMLElement>();
                foreach (IHTMLElement table in tableCollection)
                {
                    tableList.Insert(0, table);
                }

                foreach (IHTMLElement table in tableList)
                {
                    // Boundaries just outside the table, so a selection starting exactly at the
                    // table's edge counts as starting before it.
                    m_tmpResult = m_tmpStart.MoveAdjacentToElement(table, ELEMENT_ADJACENCY.ELEM_ADJ_BeforeBegin);
                    m_tmpResult = m_tmpEnd.MoveAdjacentToElement(table, ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd);

                    // The first two tests say whether the selection reaches past each edge of the
                    // table. The last two say whether the selection actually enters the table from
                    // one side, so tables lying wholly outside the selection match none of the
                    // branches below.
                    m_d1Start.IsLeftOfOrEqualTo(m_tmpStart, out selectionBeforeOrEqualsTableStart);
                    m_d1End.IsRightOfOrEqualTo(m_tmpEnd, out selectionAfterOrEqualsTableEnd);
                    m_d1End.IsRightOf(m_tmpStart, out tableEndIsAfterStart);
                    m_d1Start.IsLeftOf(m_tmpEnd, out tableStartIsBeforeEnd);
                    // True only when both selection ends lie strictly inside the table. Because
                    // tables are scanned innermost-last-first, this is the deepest enclosing
                    // table, and the scan stops after it.
                    bool lookupFinished = !selectionBeforeOrEqualsTableStart && !selectionAfterOrEqualsTableEnd;
                    if (lookupFinished)
                    {
                        // the selection is within the table
                        AddCellOrDescendants(table, m_d1Start, m_d1End);
                    }
                    else if (selectionBeforeOrEqualsTableStart && selectionAfterOrEqualsTableEnd)
                    {
                        // the selection contains the whole table
                        AddTable(table);
                    }
                    else if (selectionBeforeOrEqualsTableStart && !selectionAfterOrEqualsTableEnd && tableEndIsAfterStart)
                    {
                        // selection starts before the table and ends within the table
                        AddTableFromFirstCellTillCellContainingEndOfSelection(table, m_d1End);
                    }
                    else if (!selectionBeforeOrEqualsTableStart && selectionAfterOrEqualsTableEnd && tableStartIsBeforeEnd)
                    {
                        // selection starts within the table and ends after the of the table
                        AddTableFromCellContainingStartOfSelectionTillTheEnd(table, m_d1Start);

                    }
                    // Each table from the collection is released after it has been classified,
                    // whichever branch ran.
                    Common.ReleaseComObject(table);
                    if (lookupFinished)
                    {
                        // no more tables on the left side
                        break;
                    }
                }
            }
            Common.ReleaseComObject(tables);
        }

        /// <summary>
        /// Adds the table caption and all cells to m_selectedIds
        /// </summary>
        /// <param name="table">the table element</param>
        private void AddTable(IHTMLElement table)
        {
            // Cells are added row by row, followed by the caption's id if it has one.
            List<IHTMLElement> cells = FindCellsInTable(table);
            foreach (IHTMLElement el in cells)
            {
                Add(el);
                Common.ReleaseComObject(el);
            }
            AddCaption(table);
        }

        /// <summary>
        /// Adds the id of the table caption to m_selectedIds, only when it is not empty, like the
        /// ids collected through AddElementsByTagName.
        /// </summary>
        /// <param name="table">the table element</param>
        private void AddCaption(IHTMLElement table)
        {
            // The cast assumes the element is a table; only a caption with a non-empty id is
            // recorded.
            object captionObj = (table as IHTMLTable).caption;
            if (captionObj != null)
            {
                IHTMLElement captionElement = captionObj as IHTMLElement;
                if (captionElement != null && !String.IsNullOrEmpty(captionElement.id))
                {
                    m_selectedIds.Add(captionElement.id);
                }
                Common.ReleaseComObject(captionObj);
            }
        }

        /// <summary>
        /// Selects everything from the first cell of the table to the cell containing pointerInEndCell.
        /// </summary>
        /// <param name="table">the table element</param>
        /// <param name="pointerInEndCell">Pointer to selection end</param>
        private void AddTableFromFirstCellTillCellContainingEndOfSelection(IHTMLElement table, IMarkupPointer pointerInEndCell)
        {
            C1.Win.NormeRel.Internal.HTML.IHTMLElement currentScopeTmp;
            // CurrentScope yields the element containing the pointer; GetTableCell walks up from
            // it to the enclosing cell.
            m_tmpResult = pointerInEndCell.CurrentScope(out currentScopeTmp);
            C1.Win.NormeRel.Internal.HTML.IHTMLTableCell endCell = GetTableCell(currentScopeTmp);
            // The scope element is released only when it is not itself the cell, so the returned
            // cell stays usable until it is released at the end.
            if (currentScopeTmp != endCell)
            {
                Common.ReleaseComObject(currentScopeTmp);
            }
            if (endCell != null)
            {
                bool isEndCell = false;
                // The flag is set after Add, so the end cell itself is included. For cells A, B,
                // C, D with the selection ending in C, the ids added are A, B and C.
                foreach (IHTMLElement el in FindCellsInTable(table))
                {
                    if (!isEndCell)
                    {
                        Add(el);
                    }
                    // Identity comparison of the wrapper returned for the end cell against each
                    // enumerated cell.
                    isEndCell |= (el == endCell);
                    Common.ReleaseComObject(el);
                }
                Common.ReleaseComObject(endCell);
            }
        }

        /// <summary>
        /// Selects all cells in the table starting from the cell containing pointerInStartCell.
        /// </summary>
        /// <param name="table">the table element</param>
        /// <param name="pointerInStartCell">Pointer to selection start</param>
        private void AddTableFromCellContainingStartOfSelectionTillTheEnd(IHTMLElement table, IMarkupPointer pointerInStartCell)
        {
            C1.Win.NormeRel.Internal.HTML.IHTMLElement currentScopeTmp;
            m_tmpResult = pointerInStartCell.CurrentScope(out currentScopeTmp);
            C1.Win.NormeRel.Internal.HTML.IHTMLTableCell startCell = GetTableCell(currentScopeTmp);
            if (currentScopeTmp != startCell)
            {
                Common.ReleaseComObject(currentScopeTmp);
            }
            if (startCell != null)
            {
                bool isStartCell = false;
                foreach (IHTMLElement el in FindCellsInTable(table))
                {
                    // The flag is set before Add, so the start cell and every later cell in row
                    // order are added.
                    isStartCell |= (el == startCell);
                    if (isStartCell)
                    {
                        Add(el);
                    }
                    Common.ReleaseComObject(el);
                }
                Common.ReleaseComObject(startCell);
            }
        }

        /// <summary>
        /// Selects all cells in the table starting from the cell containing pointerInStartCell and ending at the cell containing pointerInEndCell.
        /// </summary>
        /// <param name="table">the table element</param>
        /// <param name="pointerInStartCell">Pointer to selection start</param>
        /// <param name="pointerInEndCell">Pointer to selection end</param>
        private void AddCellOrDescendants(IHTMLElement table, IMarkupPointer pointerInStartCell, IMarkupPointer pointerInEndCell)
        {
            C1.Win.NormeRel.Internal.HTML.IHTMLElement currentScopeTmp;
            m_tmpResult = pointerInStartCell.CurrentScope(out currentScopeTmp);
            C1.Win.NormeRel.Internal.HTML.IHTMLElement endScopeTmp;
            C1.Win.NormeRel.Internal.HTML.IHTMLTableCell startCell = GetTableCell(currentScopeTmp);
            C1.Win.NormeRel.Internal.HTML.IHTMLTableCell endCell;
            m_tmpResult = pointerInEndCell.CurrentScope(out endScopeTmp);
            endCell = GetTableCell(endScopeTmp);
            if (currentScopeTmp != startCell)
            {
                Common.ReleaseComObject(currentScopeTmp);
            }
            if (endScopeTmp != endCell)
            {
                Common.ReleaseComObject(endScopeTmp);
            }
            // When both ends lie in the same cell, or either end is not inside a cell, no ids are
            // added and only the release steps run.
            if (startCell != null && endCell != null && startCell != endCell)
            {
                bool isStartCell = false;
                bool isEndCell = false;
                List<IHTMLElement> cellsInTable = FindCellsInTable(table);
                // Adds cells from the start cell through the end cell in row order. If the end
                // cell comes before the start cell in that order, the end flag is already set when
                // the start is reached, and nothing is added.
                foreach (IHTMLElement el in cellsInTable)
                {
                    if (el == startCell)
                    {
                        isStartCell = true;
                    }
                    if (isStartCell && !isEndCell)
                    {
                        Add(el);
                    }
                    if (el == endCell)
                    {
                        isEndCell = true;
                    }
                    Common.ReleaseComObject(el);
                }
                // The caption is added only when the number of ids collected equals the table's
                // cell count, as when the range spans every cell.
                if (m_selectedIds.Count == cellsInTable.Count)
                {
                    AddCaption(table);
                }
            }

            if (startCell != null)
            {
                Common.ReleaseComObject(startCell);
            }
            if (endCell != null)
            {
                Common.ReleaseComObject(endCell);
            }
        }

        /// <summary>
        /// Gets the table cells.
        /// </summary>
        /// <param name="table">The table element.</param>
        /// <returns>The cells of all rows of the table.</returns>
        private List<IHTMLElement> FindCellsInTable(IHTMLElement table)
        {
            // Lists cells row by row via the rows and cells collections, in each row's order. Rows
            // and collections are released here, but the caller must release each returned cell. A
            // non-table element yields an empty list.
            List<IHTMLElement> s = new List<IHTMLElement>();
            IHTMLTable hTMLTable = table as IHTMLTable;

            if (hTMLTable != null)
            {
                IHTMLElementCollection rows = hTMLTable.rows;
                foreach (IHTMLTableRow row in rows)
                {
                    IHTMLElementCollection cells = row.cells;
                    foreach (IHTMLElement cell in cells)
                    {
                        s.Add(cell);
                    }
                    Common.ReleaseComObject(cells);
                    Common.ReleaseComObject(row);
                }
                Common.ReleaseComObject(rows);
            }
            return s;
        }

        /// <summary>
        /// Gets the <see cref="IHTMLTable"/> element for the specified table cell .
        /// </summary>
        /// <param name="cell">The table cell.</param>
        /// <returns><see cref="IHTMLTable"/> element</returns>
        private IHTMLTable GetHTMLTable(IHTMLElement cell)
        {
            // Walks up parentElement until a table is found, releasing the intermediate ancestors
            // but never the element passed in. Returns null when no ancestor is a table.
            IHTMLElement tmp = cell;
            while (tmp != null && !(tmp is IHTMLTable))
            {
                IHTMLElement t = tmp;
                tmp = tmp.parentElement;
                if (t != cell)
                {
                    Common.ReleaseComObject(t);
                }
            }
            return tmp as IHTMLTable;
        }

        /// <summary>
        /// Gets the first cell (<see cref="IHTMLTableCell"/> element) for the specified element.
        /// </summary>
        /// <param name="startElement">The element.</param>
        /// <returns><see cref="IHTMLTableCell"/> element</returns>
        private IHTMLTableCell GetTableCell(IHTMLElement startElement)
        {
            // Walks up from the element to the nearest cell, releasing intermediate ancestors
            // other than the start element. If a caption is reached first, the result becomes the
            // first cell of that caption's table, so a selection end inside a caption behaves like
            // one in the first cell. Returns null when neither is found.
            IHTMLElement tmp = startElement;
            while (tmp != null && !(tmp is IHTMLTableCell))
            {
                if (IsCaptionElement(tmp))
                {
                    IHTMLTable table = tmp.parentElement as IHTMLTable;
                    if (tmp != startElement)
                    {
                        Common.ReleaseComObject(tmp);
                    }
                    tmp = GetFirstCellOrCaption(table);
                    Common.ReleaseComObject(table);
                    break;
                }
                IHTMLElement t = tmp;
                tmp = tmp.parentElement;
                if (t != startElement)
                {
                    Common.ReleaseComObject(t);
                }
            }
            return tmp as IHTMLTableCell;
        }

        /// <summary>
        /// Determines whether the specified HTML element is table caption.
        /// </summary>
        /// <param name="captionElement">The HTML element.</param>
        /// <returns>
        ///   <c>true</c> if the specified HTML element is caption element; otherwise, <c>false</c>.
        /// </returns>
        private bool IsCaptionElement(IHTMLElement captionElement)
        {
            if (captionElement == null)
            {
                return false;
            }
            // The tag name comparison ignores case, so CAPTION and caption both match.
            return String.Equals(captionElement.tagName, "caption", StringComparison.OrdinalIgnoreCase);
        }

        private IHTMLElement GetFirstCellOrCaption(IHTMLTable table)
        {
            IHTMLElement result = null;
            if (table != null)
            {
                IHTMLElementCollection rows = table.rows;
                // Both loops break after their first item: the result is the first cell of the
                // first row, or null if the table has no rows or the first row has no cells.
                foreach (IHTMLTableRow row in rows)
                {
                    IHTMLElementCollection cells = row.cells;
                    foreach (IHTMLElement cell in cells)
                    {
                        result = cell;
                        break;
                    }
                    Common.ReleaseComObject(cells);
                    break;
                }
                Common.ReleaseComObject(rows);
            }
            return result;
        }

        private void AddElementsByTagName(string tagName, IHTMLElement2 elem)
        {
            // getElementsByTagName on an element returns only its descendants, so the element's
            // own id is not added here.
            IHTMLElementCollection collection = elem.getElementsByTagName(tagName);

            foreach (IHTMLElement el in collection)
            {
                // Elements without an id cannot be targeted by the generated selector, so they are
                // skipped.
                if (!String.IsNullOrEmpty(el.id))
                {
                    m_selectedIds.Add(el.id);
                }
                Common.ReleaseComObject(el);
            }

            Common.ReleaseComObject(collection);
        }

        private void Add(IHTMLElement elem)
        {
            // The element's own id is recorded first, then the ids of the cells and captions
            // inside it.
            m_selectedIds.Add(elem.id);
            IHTMLElement2 elem2 = elem as IHTMLElement2;
            AddElementsByTagName("td", elem2);
            AddElementsByTagName("th", elem2);
            AddElementsByTagName("caption", elem2);
        }
        #region IDisposable Members

        /// <summary>
        /// Releases the four markup pointers and detaches from the browser's load event; the
        /// document and markup services references are not released here.
        /// </summary>
        public void Dispose()
        {
            if (m_d1Start != null)
            {
                Common.ReleaseComObject(m_d1Start);
            }
            if (m_d1End != null)
            {
                Common.ReleaseComObject(m_d1End);
            }
            if (m_tmpStart != null)
            {
                Common.ReleaseComObject(m_tmpStart);
            }
            if (m_tmpEnd != null)
            {
                Common.ReleaseComObject(m_tmpEnd);
            }
            if (m_browser != null)
            {
                m_browser.OnDocumentLoaded -= M_browser_DocumentLoaded;
            }
        }

        #endregion
    }
}
