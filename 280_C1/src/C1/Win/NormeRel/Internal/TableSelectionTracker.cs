/*
 * Highlights the parts of tables that fall inside the browser's selection. It collects the ids of
 * the affected cells, tables and captions and sets the browser's CustomSelectionCSS to a rule that
 * greys them. The constructor subscribes to the document-loaded event, whose handler fetches
 * document interfaces and creates four markup pointers. UpdateSelection uses those pointers to map
 * a single text range onto each table, choosing whole tables, runs of cells or nothing;
 * ApplyElementSelection takes elements chosen by the caller. Both rebuild _selectedIDs from
 * scratch and reassign the CSS only when the ids change, and Dispose releases the pointers and
 * detaches the handler.
 */
using C1.Win.NormeRel.Internal.HTML;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Presentation.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// Highlights selected table cells, tables and table captions.
    /// </summary>
    internal class TableSelectionTracker : IDisposable
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="browser">C1WebBrowserBase that we want to start supporting selection highlighting for.</param>
        public TableSelectionTracker(C1WebBrowserBase browser)
        {
            _c1wb = browser;
            _selectedIDs = new List<string>();
            // UpdateSelection relies on the document interfaces and markup pointers that this
            // handler sets, so the event must have fired before it is called.
            _c1wb.OnDocumentLoaded += new EventHandler(OnDocumentLoaded);
        }

        /// <summary>
        /// Adds IHTMLElement objects for selected objects to the list of IDs for 
        /// additional CSS highlighting via <see cref="C1WebBrowserBase"/>'s CustomSelectionCSS.
        /// </summary>
        /// <param name="selectedElems">IHTMLElement objects for Table, Caption and TableCell selected.</param>
        public void ApplyElementSelection(List<IHTMLElement> selectedElems)
        {
            // The previous ids are captured before clearing so that SetCustomSelectionCSS can skip
            // reassigning the CSS when the new set matches.
            string[] prev = _selectedIDs.ToArray();
            _selectedIDs.Clear();

            // Each element contributes its own id plus the ids of any td, th and caption
            // descendants.
            foreach (IHTMLElement elem in selectedElems)
                ProcessSelectedElem(elem);

            SetCustomSelectionCSS(prev);
        }

        /// <summary>
        /// Adds IHTMLElement objects for the current selection to the list of IDs for 
        /// additional CSS highlighting via <see cref="C1WebBrowserBase"/>'s CustomSelectionCSS.
        /// </summary>
        public void UpdateSelection()
        {
            object selection = null;
            object range = null;

            try
            {
                // Each early return leaves the current highlighting and id list unchanged, and the
                // finally block still releases whatever selection and range objects were obtained.
                if (_c1wb.Document == null)
                    return;

                selection = _c1wb.Document.selection;

                if (selection == null)
                    return;

                IHTMLSelectionObject2 selObj = selection as IHTMLSelectionObject2;
                if (selObj == null)
                    return;

                range = selObj.createRangeCollection();
                if (range == null)
                    return;

                IHTMLTxtRangeCollection textRangeCollection = range as IHTMLTxtRangeCollection;
                // Only a collection holding exactly one text range is processed; with several
                // ranges nothing changes.
                if (textRangeCollection != null && textRangeCollection.length == 1)
                {
                    foreach (IHTMLTxtRange textRange in textRangeCollection)
                    {
                        string[] prev = _selectedIDs.ToArray();
                        _selectedIDs.Clear();

                        ProcessSelectedRange(textRange);
                        SetCustomSelectionCSS(prev);
                        ComHelper.DisposeIfIComObject(textRange);
                        return; //should only be one
                    }
                }
                else if (textRangeCollection == null && range is IHTMLControlRange)
                {
                    // A control selection, where an object rather than text is selected, clears
                    // all highlighting.
                    string[] prev = _selectedIDs.ToArray();
                    _selectedIDs.Clear();
                    SetCustomSelectionCSS(prev);
                }
            }
            finally
            {
                if (selection != null)
                    ComHelper.DisposeIfIComObject(selection);
                if (range != null)
                    ComHelper.DisposeIfIComObject(range);
            }
        }

        private void OnDocumentLoaded(object sender, EventArgs args)
        {
            // The document is queried for IHTMLDocument3, used for tag lookups, and for
            // IMarkupServices, which creates the four reusable pointers; _cpInit only receives the
            // returned status codes.
            _hdoc3 = _c1wb.Document as IHTMLDocument3;
            _markupServices = _hdoc3 as IMarkupServices;
            _cpInit =_markupServices.CreateMarkupPointer(out _cpStart);
            _cpInit =_markupServices.CreateMarkupPointer(out _cpBottom);
            _cpInit =_markupServices.CreateMarkupPointer(out _cpScopeStart);
            _cpInit =_markupServices.CreateMarkupPointer(out _cpScopeBottom);
        }

        /// <summary>
        /// Compares the current ids with the snapshot by count and then by membership; for example,
        /// [a, b] against [b, a] counts as unchanged, while [a] against [a, b] differs.
        /// </summary>
        private bool IsDifferent(string[] toCompare)
        {
            if (_selectedIDs.Count != toCompare.Length)
                return true;

            for (int i = 0; i < toCompare.Length; i++)
            {
                if (!_selectedIDs.Contains(toCompare[i]))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Builds one CSS rule with an id selector per collected id and assigns it only when the
        /// ids changed. For example, ids c1 and c2 give #c1, #c2 {background-color:gray;}, and an
        /// empty list assigns an empty string.
        /// </summary>
        private void SetCustomSelectionCSS(string[] prev)
        {
            if (IsDifferent(prev))
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i < _selectedIDs.Count; ++i)
                    sb.AppendFormat(((i == _selectedIDs.Count - 1) ? "#{0:s}" : "#{0:s}, "), _selectedIDs[i]);
                if (_selectedIDs.Count > 0)
                    sb.Append(" {background-color:gray;}");

                _c1wb.CustomSelectionCSS = sb.ToString();
            }
        }

        private void ProcessSelectedRange(IHTMLTxtRange selRange)
        {
            // An empty range leaves the freshly cleared id list empty, so the caller's CSS update
            // drops any earlier highlight.
            if (String.IsNullOrEmpty(selRange.htmlText))
                return;

            #region Check to see if selection is within a HEADER tag
            IHTMLElement parElem = selRange.parentElement();
            string parTag = (parElem != null) ? parElem.tagName.ToLowerInvariant() : String.Empty;
            ComHelper.DisposeIfIComObject(parElem);
            // When the range's parent tag, lowercased, is listed in
            // PathResolver.SelectionChangeJumpTags, nothing is highlighted.
            if (PathResolver.SelectionChangeJumpTags.Contains(parTag))
                return;
            #endregion

            #region Currently this is only about [TABLE] elements
            // check if any [TABLE] included..
            // since unsure if IE returns CAPTION as TABLE selected via IE.
            object objTables = _hdoc3.getElementsByTagName("table");
            if (objTables == null)
                return;

            IHTMLElementCollection tablesCollection = objTables as IHTMLElementCollection;
            if (tablesCollection != null && tablesCollection.length > 0)
            {
                // selection range
                _markupServices.MovePointersToRange(selRange, _cpStart, _cpBottom);
                // _cpStart and _cpBottom now mark the selection's ends. selStart means the
                // selection starts at or before the table's start, and selEnd that it ends at or
                // after the table's end. scopeStart means it starts before the table's end, and
                // scopeEnd that it ends after the table's start.
                bool selStart, selEnd;
                bool scopeStart, scopeEnd;

                //loop over all [TABLE] objects in the document
                // for each overlapped [TABLE]
                //      - if include start & end - highlight whole table (selection is ignored)
                //      - else if include start but not end - highlight table cells from start of table
                //            to the selection end
                //      - else if include end but not start - highlight table cells from the selection start
                //            to the end of table
                //      - else include none - highlight cells from the selection start to the selection end

                // separete check so selection is does not change during check
                List<IHTMLElement> listTables = new List<IHTMLElement>();
                // The tables are copied in reverse document order, so a nested table, which comes
                // after its parent, is tested before the table containing it.
                foreach (IHTMLElement tableElem in tablesCollection)
                {
                    listTables.Insert(0, tableElem);
                }

                foreach (IHTMLElement tableElem in listTables)
                {
                    _cpInit =_cpScopeStart.MoveAdjacentToElement(tableElem, _ELEMENT_ADJACENCY.ELEM_ADJ_BeforeBegin);
                    _cpInit =_cpScopeBottom.MoveAdjacentToElement(tableElem, _ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd);

                    _cpStart.IsLeftOfOrEqualTo(_cpScopeStart, out selStart);
                    _cpBottom.IsRightOfOrEqualTo(_cpScopeBottom, out selEnd);

                    _cpBottom.IsRightOf(_cpScopeStart, out scopeEnd);
                    _cpStart.IsLeftOf(_cpScopeBottom, out scopeStart);

                    // True when the selection lies inside this table: it is handled as a cell
                    // range and the loop then stops, so the innermost containing table is used and
                    // outer tables are skipped.
                    bool bContinue = !selStart && !selEnd;

                    // A fully covered table selects every cell and the caption. A selection
                    // starting inside and ending after selects from the start cell to the table's
                    // end, and one starting before and ending inside selects from the table's
                    // start to the end cell. A table outside the selection matches no branch.
                    if (bContinue)
                        ProcessTable(tableElem, _cpStart, _cpBottom);
                    else if (selStart && selEnd)
                        ProcessTableSelected(tableElem);
                    else if (!selStart && selEnd && scopeStart)
                        ProcessTableSelected(tableElem, _cpStart);
                    else if (selStart && !selEnd && scopeEnd)
                        ProcessTableAll(tableElem, _cpBottom);

                    ComHelper.DisposeIfIComObject(tableElem);

                    if (bContinue) break;
                }
            }
            #endregion

            ComHelper.DisposeIfIComObject(objTables);
        }

        /// <summary>
        /// Selects every cell of the table, then adds the caption's id when the caption has a
        /// non-empty one.
        /// </summary>
        private void ProcessTableSelected(IHTMLElement table)
        {
            //all the table cells that should be selected
            List<IHTMLElement> tableCells = GetAllTableCells(table);
            foreach (IHTMLElement tableCell in tableCells)
            {
                ProcessSelectedElem(tableCell);
                ComHelper.DisposeIfIComObject(tableCell);
            }

            object oCap = ((IHTMLTable)table).caption;
            if (oCap != null)
            {
                IHTMLElement elemCap = oCap as IHTMLElement;
                if (elemCap != null && !String.IsNullOrEmpty(elemCap.id)) _selectedIDs.Add(elemCap.id);
                ComHelper.DisposeIfIComObject(oCap);
            }
        }

        /// <summary>
        /// Selects cells in row order from the table's first cell up to and including the cell
        /// holding firstPtr; with cells A, B, C and D and the pointer in C, this gives A, B and C.
        /// When the pointer is in no cell, nothing is selected.
        /// </summary>
        private void ProcessTableAll(IHTMLElement table, IMarkupPointer firstPtr)
        {
            IHTMLElement firstScope;
            _cpInit =firstPtr.CurrentScope(out firstScope);
            IHTMLTableCell firstCell = GetTableCell(firstScope);
            // The scope element is released only when GetTableCell returned a different object, so
            // the returned cell stays usable.
            if (!Object.ReferenceEquals(firstScope, firstCell))
            {
                ComHelper.DisposeIfIComObject(firstScope);
            }
            if (firstCell != null)
            {
                bool bStart = false;
                //all the table cells that should be selected
                List<IHTMLElement> tableCells = GetAllTableCells(table);
                foreach (IHTMLElement tableCell in tableCells)
                {
                    if (!bStart)
                        ProcessSelectedElem(tableCell);
                    bStart |= (Object.ReferenceEquals(tableCell, firstCell));

                    ComHelper.DisposeIfIComObject(tableCell);
                }
                ComHelper.DisposeIfIComObject(firstCell);
            }
        }

        /// <summary>
        /// Selects cells from the one holding the pointer through the table's last cell; with cells
        /// A, B, C and D and the pointer in B, this gives B, C and D.
        /// </summary>
        private void ProcessTableSelected(IHTMLElement table, IMarkupPointer firstOrLast)
        {
            IHTMLElement firstScope;
            _cpInit =firstOrLast.CurrentScope(out firstScope);
            IHTMLTableCell firstCell = GetTableCell(firstScope);
            if (!Object.ReferenceEquals(firstScope, firstCell))
                ComHelper.DisposeIfIComObject(firstScope);

            if (firstCell != null)
            {
                //include the selection
                bool bStart = false;
                //all the table cells that should be selected
                List<IHTMLElement> tableCells = GetAllTableCells(table);
                foreach (IHTMLElement tableCell in tableCells)
                {
                    bStart |= Object.ReferenceEquals(tableCell, firstCell);
                    if (bStart)
                        ProcessSelectedElem(tableCell);
                    ComHelper.DisposeIfIComObject(tableCell);
                }
                ComHelper.DisposeIfIComObject(firstCell);
            }
        }

        /// <summary>
        /// Selects cells in row order from the one holding firstPtr through the one holding
        /// lastPtr; pointers in B and C of cells A, B, C and D give B and C. A selection inside a
        /// single cell, or with an end outside every cell, selects nothing.
        /// </summary>
        private void ProcessTable(IHTMLElement table, IMarkupPointer firstPtr, IMarkupPointer lastPtr)
        {
            IHTMLElement firstScope;
            _cpInit =firstPtr.CurrentScope(out firstScope);
            IHTMLTableCell firstCell = GetTableCell(firstScope);

            IHTMLElement lastScope;
            _cpInit =lastPtr.CurrentScope(out lastScope);
            IHTMLTableCell lastCell = GetTableCell(lastScope);

            if (!Object.ReferenceEquals(firstScope, firstCell))
            {
                ComHelper.DisposeIfIComObject(firstScope);
            }
            if (!Object.ReferenceEquals(lastScope, lastCell))
            {
                ComHelper.DisposeIfIComObject(lastScope);
            }

            if (firstCell != null && lastCell != null)
            {
                if (!Object.ReferenceEquals(firstCell, lastCell))
                {
                    //include the selection
                    bool bStart = false;
                    bool bProcessedCap = false;
                    //all the table cells that should be selected
                    List<IHTMLElement> tableCells = GetAllTableCells(table);
                    foreach (IHTMLElement tableCell in tableCells)
                    {
                        bStart |= Object.ReferenceEquals(tableCell, firstCell);
                        if (bStart && !bProcessedCap)
                            ProcessSelectedElem(tableCell);
                        // The end flag is set after processing, so the end cell itself is included
                        // and every later cell is skipped.
                        bProcessedCap |= Object.ReferenceEquals(tableCell, lastCell);
                        ComHelper.DisposeIfIComObject(tableCell);
                    }

                    // When the number of collected ids equals the number of the table's cells, the
                    // whole table counts as selected and its caption is added too.
                    if (_selectedIDs.Count == tableCells.Count)
                    {
                        // all table cells included selection
                        // Select the Caption if any
                        object oCap = ((IHTMLTable)table).caption;
                        if (oCap != null)
                        {
                            IHTMLElement elemCap = oCap as IHTMLElement;
                            if (elemCap != null && !String.IsNullOrEmpty(elemCap.id)) _selectedIDs.Add(elemCap.id);
                            ComHelper.DisposeIfIComObject(oCap);
                        }
                    }
                }
            }

            if (firstCell != null)
                ComHelper.DisposeIfIComObject(firstCell);
            if (lastCell != null)
                ComHelper.DisposeIfIComObject(lastCell);
        }

        /// <summary>
        /// Collects the table's cells row by row in document order, one entry per cell element
        /// whatever its row or column span; the caller releases each returned element.
        /// </summary>
        private List<IHTMLElement> GetAllTableCells(IHTMLElement table)
        {
            List<IHTMLElement> ret = new List<IHTMLElement>();
            IHTMLTable hTable = table as IHTMLTable;
            if (hTable != null)
            {
                IHTMLElementCollection rows = hTable.rows;
                foreach (IHTMLTableRow row in rows) // NOT checking RowSpan for rows
                {
                    IHTMLElementCollection cells = row.cells;
                    foreach (IHTMLElement cell in cells) // NOT checking ColSpan for cells
                    {
                        ret.Add(cell);
                    }
                    ComHelper.DisposeIfIComObject(cells);
                    ComHelper.DisposeIfIComObject(row);
                }
                ComHelper.DisposeIfIComObject(rows);
            }
            return ret;
        }

        /// <summary>
        /// Walks up from elem to the nearest enclosing table cell and returns it, or null when
        /// there is none. Reaching a caption first substitutes the first cell of the caption's
        /// table, so a position in the caption counts as the table's start. Intermediate elements
        /// are released, but elem itself never is, since it stays with the caller.
        /// </summary>
        private IHTMLTableCell GetTableCell(IHTMLElement elem)
        {
            IHTMLElement el = elem;
            while (el != null && !(el is IHTMLTableCell))
            {
                if (IsCaptionElement(el))
                {
                    // need to find TD to highlight
                    IHTMLTable elemTbl = (el.parentElement as IHTMLTable);
                    if (!ReferenceEquals(el, elem)) ComHelper.DisposeIfIComObject(el);
                    el = GetFirstCellFromTable(elemTbl);
                    ComHelper.DisposeIfIComObject(elemTbl);
                    break;
                }
                else
                {
                    IHTMLElement oldEl = el;
                    el = el.parentElement;
                    if (!ReferenceEquals(oldEl, elem)) ComHelper.DisposeIfIComObject(oldEl);
                }
            }

            return el as IHTMLTableCell;
        }

        private bool IsCaptionElement(IHTMLElement elem)
        {
            if (elem == null)
                return false;

            return String.Equals(elem.tagName, "caption", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the IHTMLElement of the first cell in the first row of the table.
        /// </summary>
        /// <returns>
        /// Returns the IHTMLElement of the first cell in the first row of the table. 
        /// Else null.
        /// </returns>
        /// <param name="tbl">The table to search.</param>
        private IHTMLElement GetFirstCellFromTable(IHTMLTable tbl)
        {
            IHTMLElement ret = null;
            if (tbl != null)
            {
                IHTMLElementCollection rows = tbl.rows;
                // Both loops break after their first item, so only the first row and its first
                // cell are read; an empty first row yields null.
                foreach (IHTMLTableRow row in rows)
                {
                    IHTMLElementCollection cells = row.cells;
                    foreach (IHTMLElement cell in cells)
                    {
                        ret = cell;
                        break;
                    }
                    ComHelper.DisposeIfIComObject(cells);
                    break;
                }
                ComHelper.DisposeIfIComObject(rows);
            }
            return ret;
        }

        /// <summary>
        /// Adds the non-empty ids of every descendant of el with this tag, at any depth, and
        /// releases each element and the collection.
        /// </summary>
        private void ProcessTags(string tag, IHTMLElement2 el)
        {
            IHTMLElementCollection tableCells = el.getElementsByTagName(tag);
            foreach (IHTMLElement cell in tableCells)
            {
                if (!String.IsNullOrEmpty(cell.id))
                    _selectedIDs.Add(cell.id);
                ComHelper.DisposeIfIComObject(cell);
            }
            ComHelper.DisposeIfIComObject(tableCells);
        }

        /// <summary>
        /// Adds the element's own id, then the ids of its td, th and caption descendants, so a
        /// selected table, or a cell containing a nested table, also highlights the inner cells.
        /// </summary>
        private void ProcessSelectedElem(IHTMLElement elem)
        {
            _selectedIDs.Add(elem.id);
            IHTMLElement2 hEl = elem as IHTMLElement2;
            ProcessTags("td", hEl);
            ProcessTags("th", hEl);
            ProcessTags("caption", hEl);
        }

        #region IDisposable pattern
        /// <summary>
        /// Releases the four markup pointers and detaches from the document-loaded event;
        /// unsubscribing with a new delegate works because delegates compare by target and method.
        /// </summary>
        public void Dispose()
        {
            if (_cpStart != null)
                ComHelper.DisposeIfIComObject(_cpStart);
            if (_cpBottom != null)
                ComHelper.DisposeIfIComObject(_cpBottom);
            if (_cpScopeStart != null)
                ComHelper.DisposeIfIComObject(_cpScopeStart);
            if (_cpScopeBottom != null)
                ComHelper.DisposeIfIComObject(_cpScopeBottom);

            if (_c1wb != null)
                _c1wb.OnDocumentLoaded -= new EventHandler(OnDocumentLoaded);
        }
        #endregion

        private C1WebBrowserBase _c1wb;
        /// <summary>
        /// Ids of the elements to highlight, rebuilt on every selection change and compared with
        /// the previous snapshot.
        /// </summary>
        private List<string> _selectedIDs;
        private IMarkupServices _markupServices;
        private IHTMLDocument3 _hdoc3;
        /// <summary>
        /// Reused pointers: _cpStart and _cpBottom hold the selection's ends, and _cpScopeStart and
        /// _cpScopeBottom sit just outside the table under test.
        /// </summary>
        IMarkupPointer _cpStart, _cpBottom, _cpScopeStart, _cpScopeBottom;
        private int _cpInit;
    }
}
