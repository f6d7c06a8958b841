using System.Text;
using System;
using System.Collections.Generic;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// In contrast to WebBrowser, C1WebBrowser by it's own replaces selection for HTML tables with selection of the whole table.
    /// This can be nice when using HTML editor, when table is selected, "Insert row before" menu item gets active and so on.
    /// But, in some scenarios user need to have no clear visualization of selection i.e. to get precise results in some postprocessing tasks.
    /// C1WebBrowser must be changed to not to get different selection to browser - in this case final selection will be fully controlled from WebBrowserBase.
    /// So extra element selection visualization mechanism must be implemented in WebBrowserBase. This class performs built-in visualization.
    /// </summary>
    internal class CustomTableSelectionVisualizer : IDisposable
    {
        private C1WebBrowserBase _browser;
        private List<string> _ids;
        private IMarkupServices _markupServices;
        private IHTMLDocument3 _htmlDocument3;
        private IMarkupPointer _startSelectionPointer;
        private IMarkupPointer _endSelectionPointer;
        private IMarkupPointer _tablePointer1;
        private IMarkupPointer _tablePointer2;
        /// <summary>
        /// Holds the result code of the most recent markup call. It is kept but never checked.
        /// </summary>
        private int _hResult;

        public CustomTableSelectionVisualizer(C1WebBrowserBase browser)
        {
            _browser = browser;
            _ids = new List<string>();
            _browser.OnDocumentLoaded += OnDocumentLoaded;
        }

        /// <summary>
        /// Triggered in the end of custom selection (i.e. end of mouse drag)
        /// </summary>
        /// <param name="selectedElements"></param>
        public void ProcessCustomSelectionChanged(List<IHTMLElement> selectedElements)
        {
            // The previous ids are copied before _ids is rebuilt, so VisualizeSelection can tell
            // whether anything changed and skip resetting the CSS when it has not.
            string[] prevIds = _ids.ToArray();
            _ids.Clear();
            foreach(IHTMLElement element in selectedElements)
            {
                AddCellWithChildTagsIds(element);
            }
            VisualizeSelection(prevIds);
        }

        /// <summary>
        /// Triggers on every selected simple change - selection update is performed when there is only one text range
        /// </summary>
        public void ProcessSimpleSelectionChanged()
        {
            object selectionDispatch = null;
            object selectionObject = null;

            try
            {
                // IHTMLDocument2.
                if (_browser.Document == null) return;
                // IHTMLDocument2.
                selectionDispatch = _browser.Document.selection;
                if (selectionDispatch == null) return;

                // IHTMLSelectionObject2. It should be supported by any modern browser.
                IHTMLSelectionObject2 selection = selectionDispatch as IHTMLSelectionObject2;
                if (selection == null) return;

                selectionObject = selection.createRangeCollection();
                if (selectionObject == null) return;

                IHTMLTxtRangeCollection txtRangeCollection = selectionObject as IHTMLTxtRangeCollection;
                // Shading is recomputed only for a single text range. Multi-range text selections
                // leave the current shading unchanged.
                if (txtRangeCollection != null && txtRangeCollection.length == 1)
                {
                    // This is the most often case when user had selected arbitrary plain text
                    // (including the whole document - ctrl + A, it was also accepted).
                    foreach (IHTMLTxtRange range in txtRangeCollection)
                    {
                        string[] prevIds = _ids.ToArray();
                        _ids.Clear();
                        ProcessSimpleSelection(range);
                        VisualizeSelection(prevIds);
                        // Dirty trick (actually, it COM specific) - wrap COM pointer and release it immediately.
                        Common.ReleaseComObject(range);
                        // Only the first range is needed. break stops the enumeration once that
                        // range has been released.
                        break;
                    }
                }
                else if (txtRangeCollection == null && selectionObject as IHTMLControlRange != null)
                {
                    //Control selected HTML table
                    string[] prevIds = _ids.ToArray();
                    _ids.Clear();
                    VisualizeSelection(prevIds);
                }
            }
            finally
            {

                // The selection and range collection are released in finally, so early returns and
                // exceptions do not leak them.
                if (selectionDispatch != null) Common.ReleaseComObject(selectionDispatch);
                if (selectionObject != null) Common.ReleaseComObject(selectionObject);
            }
        }

        /// <summary>
        /// The four markup pointers are created once per document and reused for every selection
        /// change, so they are not allocated on each mouse move.
        /// </summary>
        private void OnDocumentLoaded(object sender, EventArgs e)
        {
            _htmlDocument3 = _browser.Document as IHTMLDocument3;
            _markupServices = _htmlDocument3 as IMarkupServices;       
            _hResult = _markupServices.CreateMarkupPointer(out _startSelectionPointer);
            _hResult = _markupServices.CreateMarkupPointer(out _endSelectionPointer);
            _hResult = _markupServices.CreateMarkupPointer(out _tablePointer1);
            _hResult = _markupServices.CreateMarkupPointer(out _tablePointer2);
        }

        /// <summary>
        /// Compares the lists as sets of ids. Duplicates can make two different lists look equal
        /// only when their lengths also match.
        /// </summary>
        private bool IsSelectionChanged(string[] prevIds)
        {
            if(_ids.Count != prevIds.Length)
            {
                return true;
            }
            for (int i = 0; i < prevIds.Length; i++)
            {
                if (!_ids.Contains(prevIds[i]))
                {
                    return true;
                }
            }
            return false;
        }

        private void VisualizeSelection(string[] prevIds)
        {
            if (IsSelectionChanged(prevIds))
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < _ids.Count; i++)
                {
                    // Builds a selector group such as "#c1, #c2". A comma goes after every id
                    // except the last.
                    sb.AppendFormat(i == _ids.Count - 1 ? "#{0:s}" : "#{0:s}, ", _ids[i]);
                }
                // With no ids the CSS string stays empty, which removes any earlier shading.
                if (_ids.Count > 0)
                {
                    sb.Append(" {background-color:gray;}");
                }
                _browser.CustomSelectionCSS = sb.ToString();
            }
        }

        private void ProcessSimpleSelection(IHTMLTxtRange txtRange)
        {
            if(string.IsNullOrEmpty(txtRange.htmlText))
            {
                return;
            }
            IHTMLElement parentElement = txtRange.parentElement();//Check for inline XHTML element - image, br, b etc.
            string elementName = parentElement != null ? parentElement.tagName.ToLowerInvariant() : string.Empty;
            Common.ReleaseComObject(parentElement);
            // Selections whose parent is an inline element, such as an image or a bold run, get no
            // table shading at all.
            if (Xhtml.Common.StandardInlineXHTMLElements.Contains(elementName))
            {
                return;
            }
            object htmlTablesObject = _htmlDocument3.getElementsByTagName("table");
            if (htmlTablesObject == null)
            {
                return;
            }
            IHTMLElementCollection htmlTables = htmlTablesObject as IHTMLElementCollection;
            if (htmlTables != null && htmlTables.length > 0)
            {
                _markupServices.MovePointersToRange(txtRange, _startSelectionPointer, _endSelectionPointer);
                List<IHTMLElement> tables = new List<IHTMLElement>();
                foreach (IHTMLElement table in htmlTables)
                {
                    // Inserting at index 0 reverses document order, so inner tables, which come
                    // after their outer table, are checked first.
                    tables.Insert(0, table);
                }
                foreach (IHTMLElement table in tables)//All tables are checked to be able to highlight nested table fully or partially
                {
                    _hResult = _tablePointer1.MoveAdjacentToElement(table, (int)ELEMENT_ADJACENCY.ELEM_ADJ_BeforeBegin);
                    _hResult = _tablePointer2.MoveAdjacentToElement(table, (int)ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd);
                    bool startBeforeTable, endAfterTable, endAfterTableStart, startBeforeTableEnd;
                    _startSelectionPointer.IsLeftOfOrEqualTo(_tablePointer1, out startBeforeTable);
                    _endSelectionPointer.IsRightOfOrEqualTo(_tablePointer2, out endAfterTable);
                    _endSelectionPointer.IsRightOf(_tablePointer1, out endAfterTableStart);
                    _startSelectionPointer.IsLeftOf(_tablePointer2, out startBeforeTableEnd);
                    // Neither selection end is outside the table. Both lie within it or somewhere
                    // else, so at most a partial shading is possible.
                    bool partialHighlight = !startBeforeTable && !endAfterTable;
                    if (partialHighlight)
                    {//partial highlight of table
                        HighlightPartialTable(table, _startSelectionPointer, _endSelectionPointer);
                    }
                    else if (startBeforeTable && endAfterTable)
                    {//selection covers the whole table
                        HighlightWholeTable(table);
                    }
                    else if (startBeforeTable && !endAfterTable 
                        && endAfterTableStart)
                    {//selection starts before table and ends inside table
                        HighlightPartialTableFromStart(table, _endSelectionPointer);
                    }
                    else if (!startBeforeTable && endAfterTable 
                        && startBeforeTableEnd)
                    {//selection starts inside table and ends after table
                        HighlightPartialTableToEnd(table, _startSelectionPointer); 
                    }
                    // Tables reached after the break are never released here.
                    Common.ReleaseComObject(table);
                    if(partialHighlight)
                    {// partial highlight is already applied + other check can produce mistakes - work should be stopped.
                        // Once a partial match is applied, the loop stops. The outer tables around
                        // a nested one would otherwise also count as partially selected, and their
                        // cells would be added as well.
                        break;
                    }
                }
            }
            Common.ReleaseComObject(htmlTablesObject);
        }

        //Highlight whole HTML table
        private void HighlightWholeTable(IHTMLElement table)
        {
            List<IHTMLElement> cells = GetTableCells(table);
            foreach (IHTMLElement cell in cells)
            {
                AddCellWithChildTagsIds(cell);
                Common.ReleaseComObject(cell);
            }
            AddCaptionId(table);
        }

        //Add the id of the HTML table's caption, if it has a non-empty one
        private void AddCaptionId(IHTMLElement table)
        {
            object captionObject = (table as IHTMLTable).caption;
            if (captionObject != null)
            {
                IHTMLElement captionElement = captionObject as IHTMLElement;
                if (captionElement != null && !string.IsNullOrEmpty(captionElement.id))
                {
                    _ids.Add(captionElement.id);
                }
                Common.ReleaseComObject(captionObject);
            }
        }

        //Highlight partial HTML table with start fixed (selection to the end of table)
        private void HighlightPartialTableFromStart(IHTMLElement table, IMarkupPointer pointer)
        {
            IHTMLElement foundElement;
            _hResult = pointer.CurrentScope(out foundElement);
            IHTMLTableCell foundCell = GetTableCell(foundElement);
            // CurrentScope gives a reference that GetTableCell may return unchanged. It is
            // released only when a different cell object was found, so the returned cell is never
            // released twice.
            if (foundElement != foundCell)
            {
                Common.ReleaseComObject(foundElement);
            }
            if (foundCell != null)
            {
                bool foundCellReached = false;
                foreach (IHTMLElement cell in GetTableCells(table))
                {
                    if (!foundCellReached)//highlight should be done from first cell
                    {
                        AddCellWithChildTagsIds(cell);
                    }
                    // The flag is set after the check, so the cell holding the selection end is
                    // shaded too. For cells a, b, c with the end in b, a and b are shaded.
                    foundCellReached |= cell == foundCell;
                    Common.ReleaseComObject(cell);
                }
                Common.ReleaseComObject(foundCell);
            }
        }

        //Highlight partial HTML table with end fixed (selection starts before table)
        private void HighlightPartialTableToEnd(IHTMLElement table, IMarkupPointer pointer)
        {
            IHTMLElement foundElement;
            _hResult = pointer.CurrentScope(out foundElement);
            IHTMLTableCell foundCell = GetTableCell(foundElement);
            if (foundElement != foundCell)
            {
                Common.ReleaseComObject(foundElement);
            }
            if (foundCell != null)
            {
                bool foundCellReached = false;
                foreach (IHTMLElement cell in GetTableCells(table))
                {
                    // The flag is set before the check, so the cell holding the selection start is
                    // included. For cells a, b, c with the start in b, b and c are shaded.
                    foundCellReached |= cell == foundCell;
                    if (foundCellReached)//highlight should be done to the end
                    {
                        AddCellWithChildTagsIds(cell);
                    }
                    Common.ReleaseComObject(cell);
                }
                Common.ReleaseComObject(foundCell);
            }            
        }

        //Highlight partial HTML table with both ends are known
        private void HighlightPartialTable(IHTMLElement table, IMarkupPointer start, IMarkupPointer end)
        {
            IHTMLElement startElement;
            _hResult = start.CurrentScope(out startElement);
            IHTMLElement endElement;
            IHTMLTableCell startCell = GetTableCell(startElement);
            _hResult = end.CurrentScope(out endElement);
            IHTMLTableCell endCell = GetTableCell(endElement);
            if (startElement != startCell)
            {
                Common.ReleaseComObject(startElement);
            }
            if (endElement != endCell)
            {
                Common.ReleaseComObject(endElement);
            }
            // A selection inside a single cell gives no shading, so plain text editing within a
            // cell stays unmarked.
            if (startCell != null && endCell != null && startCell != endCell)
            {
                bool startCellReached = false;
                bool endCellReached = false;
                List<IHTMLElement> cells = GetTableCells(table);
                foreach (IHTMLElement cell in cells)
                {
                    if(cell == startCell)
                    {
                        startCellReached = true;
                    }
                    if (startCellReached && !endCellReached)
                    {
                        AddCellWithChildTagsIds(cell);
                    }
                    if (cell == endCell)
                    {
                        endCellReached = true;
                    }
                    Common.ReleaseComObject(cell);
                }
                // Assumes _ids holds only cells of this table. Child cells of nested tables add
                // extra ids, so this count can differ from the table's own cell count.
                if (_ids.Count == cells.Count)
                {//highlight whole table, not partial, add caption
                    AddCaptionId(table);
                }
            }
            if(startCell != null)
            {
                Common.ReleaseComObject(startCell);
            }
            if(endCell != null)
            {
                Common.ReleaseComObject(endCell);
            }
        }

        //Return collection of table cells (TD, TH)
        private List<IHTMLElement> GetTableCells(IHTMLElement tableElement)
        {
            List<IHTMLElement> cells = new List<IHTMLElement>();
            IHTMLTable table = tableElement as IHTMLTable;
            if (table != null)
            {
                IHTMLElementCollection rows = table.rows;
                foreach (IHTMLTableRow row in rows)
                {
                    IHTMLElementCollection rowCells = row.cells;
                    foreach (IHTMLElement cell in rowCells)
                    {
                        cells.Add(cell);
                    }
                    Common.ReleaseComObject(rowCells);
                    Common.ReleaseComObject(row);
                }
                Common.ReleaseComObject(rows);
            }
            return cells;
        }

        //Return table from any element - element itself if it is table or first parent table element
        private IHTMLTable GetTable(IHTMLElement element)
        {
            IHTMLElement foundElement = element;
            // Walks up through parentElement until a table is found. Every ancestor in between is
            // released, except the element that was passed in.
            while (foundElement != null && !(foundElement is IHTMLTable))
            {
                IHTMLElement oldFoundElement = foundElement;
                foundElement = foundElement.parentElement;
                if (oldFoundElement != element)
                {
                    Common.ReleaseComObject(oldFoundElement);
                }
            }
            return foundElement as IHTMLTable;
        }

        //Return table cell from element
        private IHTMLTableCell GetTableCell(IHTMLElement element)
        {
            IHTMLElement foundElement = element;
            while (foundElement != null && !(foundElement is IHTMLTableCell))
            {
                if (IsTableCaption(foundElement))
                {
                    IHTMLTable table = foundElement.parentElement as IHTMLTable;
                    if (foundElement != element)
                    {
                        Common.ReleaseComObject(foundElement);
                    }
                    // A caption has no enclosing cell, so the table's first cell stands in for it.
                    // A selection end in the caption then counts from the start of the table.
                    foundElement = GetFirstTableCell(table);
                    Common.ReleaseComObject(table);
                    break;//otherwise final foundElement will be captionElement.parentElement element 
                }
                else
                {
                    IHTMLElement oldFoundElement = foundElement;
                    foundElement = foundElement.parentElement;
                    if (oldFoundElement != element)
                    {
                        Common.ReleaseComObject(oldFoundElement);
                    }
                }
            }
            return foundElement as IHTMLTableCell;
        }

        //Return true if element is table caption
        private bool IsTableCaption(IHTMLElement element)
        {
            if(element == null)
            {
                return false;
            }
            return string.Equals(element.tagName, "caption", StringComparison.OrdinalIgnoreCase);
        }

        //Return first table cell - if we have clicked on table caption
        private IHTMLElement GetFirstTableCell(IHTMLTable table)
        {
            IHTMLElement foundCell = null;
            if (table != null)
            {
                IHTMLElementCollection rows = table.rows;
                foreach (IHTMLTableRow row in rows)
                {
                    IHTMLElementCollection rowCells = row.cells;
                    foreach (IHTMLElement cell in rowCells)
                    {
                        // Only the first cell of the first row is kept. Both loops break at once,
                        // so no other rows or cells are touched.
                        foundCell = cell;
                        break;
                    }
                    Common.ReleaseComObject(rowCells);
                    break;
                }
                Common.ReleaseComObject(rows);
            }
            return foundCell;
        }

        //Add children HTML reference
        private void AddChildTagsId(string tagName, IHTMLElement2 htmlElement2)
        {
            IHTMLElementCollection collection = htmlElement2.getElementsByTagName(tagName);
            foreach (IHTMLElement element in collection)
            {
                // Ids are needed because the shading is an id-selector rule. Elements without an
                // id cannot be matched, so they are skipped.
                if(!string.IsNullOrEmpty(element.id))//Add only elements that can be referenced
                {
                    _ids.Add(element.id);
                }
                Common.ReleaseComObject(element);
            }
            Common.ReleaseComObject(collection);
        }


        //Table cell is a compound object (<td></td></caption></th>, so all child TD, TH and caption should be highlighted
        private void AddCellWithChildTagsIds(IHTMLElement htmlElement)
        {
            // The cell's own id is added only when it is not empty, like the child ids added below.
            if (!string.IsNullOrEmpty(htmlElement.id))
            {
                _ids.Add(htmlElement.id);
            }
            IHTMLElement2 htmlElement2 = htmlElement as IHTMLElement2;
            AddChildTagsId("td", htmlElement2);
            AddChildTagsId("th", htmlElement2);
            AddChildTagsId("caption", htmlElement2);
        }

        public void Dispose()
        {
            if (_startSelectionPointer != null)
                Common.ReleaseComObject(_startSelectionPointer);
            if (_endSelectionPointer != null)
                Common.ReleaseComObject(_endSelectionPointer);
            if (_tablePointer1 != null)
                Common.ReleaseComObject(_tablePointer1);
            if (_tablePointer2 != null)
                Common.ReleaseComObject(_tablePointer2);
            if (_browser != null)
            {
                _browser.OnDocumentLoaded -= OnDocumentLoaded;
            }
        }
    }
}
