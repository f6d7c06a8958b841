/*
 * Turns MSHTML editing events in a design-mode browser into table editing. Dragging a cell border
 * resizes a column or the table, and dragging along the first row or the first column selects
 * lines. Dragging between cells selects a range, Shift+arrow selects by keyboard, and Delete
 * clears the highlighted cells. PreHandleEvent and TranslateAccelerator are the entry points.
 * Mouse down picks m_tableOperation by hit-testing the pointer against the edges of the cell under
 * it, mouse move gives live feedback for that mode, and a left mouse up applies the result and,
 * when a cell was captured, returns to Idle. The handlers share the captured cell and its
 * rectangle, the start and current pointer coordinates, and the editor's selection lock, which
 * several mouse-down and keyboard paths take and the left mouse up and navigation paths release.
 */
using System;
using System.Xml;
using C1.Win.NormeRel.Internal.HTML;
using System.Resources;
using C1.Win.NormeRel.Internal;
using Presentation.Win.Xhtml;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// MSHTML calls the IHTMLEditDesigner methods around its own handling of editing events, and
    /// their return value decides whether its default handling still runs. The helpers built in the
    /// constructor are disposed together in Dispose.
    /// </summary>
    internal class HtmlTableEditDesigner : IDisposable, IHTMLEditDesigner
    {
        /// <summary>
        /// SetHtmlElementCursor maps each value to a system cursor or to a cursor built from a
        /// resource handle, and throws for any value it does not list.
        /// </summary>
        enum CursorType
        {
            ChangeColumnWidth,
            ChangeTableWidth,
            Text,
            Arrow,
            AddCell,
            ArrowDown,
            ArrowRight,
            IBeam
        }

        /// <summary>
        /// Chosen at mouse down and kept until mouse up. SelectRows is entered from the top edge of
        /// the first row and drives TableSelectionHandler.SelectColumns. SelectColumns is entered
        /// from the left edge of a row's first cell and drives SelectRows.
        /// </summary>
        enum DragMode
        {
            Idle,
            ResizeColumn,
            ResizeTable,
            SelectRows,
            SelectColumns,
            SelectCells
        }

        /// <summary>
        /// Width in pixels of the band inside a cell edge that counts as the border. With a cell
        /// right edge at 200, any x from 195 up is a right-border hit.
        /// </summary>
        const int cTableBorderRange = 5;
        /// <summary>
        /// Dispatch IDs compared with inEvtDispId in PreHandleEvent and TranslateAccelerator.
        /// </summary>
        const int EventKeyDown = -602;
        const int EventKeyUp = -604;
        const int EventMouseDown = -605;
        const int EventMouseMove = -606;
        const int EventMouseUp = -607;
        /// <summary>
        /// Values of IHTMLEventObj.Button for the left and right mouse buttons.
        /// </summary>
        const int LeftButton = 1;
        const int RightButton = 2;

        private NormeRel m_editor;
        /// <summary>
        /// Cell found under the pointer at the last mouse down that was not Shift-modified and not
        /// on an embedded object. The resizes use it at mouse up, and it is one corner of a dragged
        /// range selection.
        /// </summary>
        private IHTMLElement m_movingTableCell;
        /// <summary>
        /// Client rectangle of m_movingTableCell taken at mouse down. Hit tests and column resize
        /// math use its left, right and top edges.
        /// </summary>
        private IHTMLRect m_movingTableCellRect;
        /// <summary>
        /// Pointer position of the latest event. m_startMouseX and m_startMouseY keep the press
        /// point, and a resize only applies if the current x differs from the start x.
        /// </summary>
        private int m_mouseX;
        private int m_mouseY;
        /// <summary>
        /// Current drag mode. Set to Idle at each unmodified mouse down, at a drop, and at mouse up
        /// when a cell was captured.
        /// </summary>
        private DragMode m_tableOperation;
        private int m_startMouseX;
        private int m_startMouseY;

        /// <summary>
        /// Attached as the "TableSlider" behavior on the body at each document load. PreHandleEvent
        /// enables it only while resizing and feeds it the pointer position on mouse moves.
        /// </summary>
        InsertLinePainter m_move;

        /// <summary>
        /// The highlighted cell set. Mouse selection (m_tableEditor) and keyboard selection
        /// (m_cursorManager) share this one instance.
        /// </summary>
        ElementHighlighter m_tableSelection;
        TableSelectionHandler m_tableEditor;
        TableKeyNavigator m_cursorManager;
        /// <summary>
        /// Receives highlight changes through TableSelection_OnselectionChange and resyncs on
        /// editor selection and document changes.
        /// </summary>
        TableSelectionTracker m_selectionManager;
        
        C1WebBrowserBase m_webBrowser;

        bool m_inTableOperation;
        /// <summary>
        /// True when the last mouse down hit an img, object, input or iframe. Then no table
        /// operation starts, and the mouse-move handling is cut short while the button is down.
        /// </summary>
        bool m_anywhereObj;
        /// <summary>
        /// True from a left mouse down until the left mouse up. While it is set and the mode is
        /// Idle, mouse move only swaps the Text and IBeam cursors.
        /// </summary>
        bool m_startMoving;
        /// <summary>
        /// Remembers that the Text cursor was shown over a table during an idle drag, so IBeam is
        /// set once, when the pointer leaves the table.
        /// </summary>
        bool m_stateChanged;

        /// <summary>
        /// Wires browser and editor events and builds the helpers. TableSelectionHandler and
        /// TableKeyNavigator both receive m_tableSelection, so mouse and keyboard selection edit
        /// the same highlight set.
        /// </summary>
        public HtmlTableEditDesigner(NormeRel editor)
        {
            m_editor = editor;
            m_webBrowser = m_editor.Design;
            m_webBrowser.OnDocumentLoaded += new EventHandler(Design_OnDocumentLoaded);
            m_webBrowser.OnBeforeDrop += new BeforeDropHandler(Designer_OnBeforeDrop);
            m_movingTableCell = null;
            m_movingTableCellRect = null;
            m_tableOperation = DragMode.Idle;
            m_move = new InsertLinePainter();
            m_move.SetHorizontal(false);

            m_tableSelection = new ElementHighlighter(m_webBrowser);
            // Every highlight change is forwarded to TableSelectionTracker.
            m_tableSelection.SelectionChanged += new SelectionCallback(this.TableSelection_OnselectionChange);

            m_tableEditor = new TableSelectionHandler(m_webBrowser, m_tableSelection);

            m_cursorManager = new TableKeyNavigator(m_webBrowser, m_tableSelection);

            m_selectionManager = new TableSelectionTracker(m_webBrowser);

            m_webBrowser.OnSelectionChanged += new HtmlEventEventHandler(m_webBrowser_OnSelectionChanged);
            m_editor.SelectionChanged += new EventHandler(m_editor_SelectionChanged);
            m_editor.DocumentChanged += new EventHandler(m_editor_DocumentChanged);

            m_inTableOperation = false;
            m_anywhereObj = false;
            m_startMoving = false;
            m_stateChanged = false;
        }

        /// <summary>
        /// Hands the held cell and rectangle to ComHelper.b when present, disposes the helpers, and
        /// detaches the three browser event handlers when a browser exists.
        /// </summary>
        public void Dispose()
        {
            if (m_movingTableCell != null)
            {
                ComHelper.b(m_movingTableCell);
            }
            if (m_movingTableCellRect != null)
            {
                ComHelper.b(m_movingTableCellRect);
            }
            m_move.Dispose();
            m_selectionManager.Dispose();
            m_cursorManager.Dispose();
            m_tableSelection.Dispose();
            if (m_webBrowser != null)
            {
                m_webBrowser.OnDocumentLoaded -= new EventHandler(Design_OnDocumentLoaded);
                m_webBrowser.OnBeforeDrop -= new BeforeDropHandler(Designer_OnBeforeDrop);
                m_webBrowser.OnSelectionChanged -= new HtmlEventEventHandler(m_webBrowser_OnSelectionChanged);
            }
        }

        /// <summary>
        /// Cursor is set on the browser control itself. Text, AddCell, ArrowDown and ArrowRight are
        /// built from resource handles, and the other values use system cursors.
        /// </summary>
        private void SetHtmlElementCursor(CursorType cursor)
        {
            if (cursor == CursorType.Text)
            {
                m_webBrowser.Cursor = new Cursor(C1.Win.NormeRel.Resources.Resources.Text.Handle);
            }
            else if (cursor == CursorType.Arrow)
            {
                m_webBrowser.Cursor = Cursors.Arrow;
            }
            else if (cursor == CursorType.ChangeColumnWidth)
            {
                m_webBrowser.Cursor = Cursors.VSplit;
            }
            else if (cursor == CursorType.ChangeTableWidth)
            {
                m_webBrowser.Cursor = Cursors.SizeWE;
            }
            else if (cursor == CursorType.AddCell)
            {
                m_webBrowser.Cursor = new Cursor(C1.Win.NormeRel.Resources.Resources.AddCell.Handle);
            }
            else if (cursor == CursorType.ArrowDown)
            {
                m_webBrowser.Cursor = new Cursor(C1.Win.NormeRel.Resources.Resources.ArrowDown.Handle);
            }
            else if (cursor == CursorType.ArrowRight)
            {
                m_webBrowser.Cursor = new Cursor(C1.Win.NormeRel.Resources.Resources.ArrowRight.Handle);
            }
            else if (cursor == CursorType.IBeam)
            {
                m_webBrowser.Cursor = Cursors.IBeam;
            }
            else
            {
                throw new ArgumentOutOfRangeException(cursor.ToString());
            }
        }

        /// <summary>
        /// Uses only the first rectangle from getClientRects as the element's box for hit tests and
        /// resize math. The element must implement IHTMLElement2. The collection goes to
        /// ComHelper.b in finally even when enumeration throws.
        /// </summary>
        private IHTMLRect GetElementRect(IHTMLElement element)
        {
            IHTMLRectCollection tc = (element as IHTMLElement2).getClientRects();
            try
            {
                IEnumerator ie = tc.GetEnumerator();
                ie.MoveNext();
                return ie.Current as IHTMLRect;
            }
            finally
            {
                ComHelper.b(tc);
            }
        }

        /// <summary>
        /// Makes the pointer position relative to the body by adding offsetLeft and offsetTop up
        /// the offsetParent chain, then the event's OffsetX and OffsetY. Example: a cell at
        /// offsetLeft 10 in a table at offsetLeft 40, with OffsetX 7, gives a column offset of 57.
        /// </summary>
        private void SynchronizeCurrentMousePosition(IHTMLEventObj evtObj)
        {
            int x = 0;
            int y = 0;
            IHTMLElement e = evtObj.SrcElement;
            // The case-insensitive compare stops at BODY or body, so the body's own offsets are
            // not added.
            while (e != null && string.Compare(e.tagName, "body", true) != 0)
            {
                x += e.offsetLeft;
                y += e.offsetTop;
                IHTMLElement temp = e;
                e = e.offsetParent;
                if (temp != evtObj.SrcElement)
                {
                    ComHelper.b(temp);
                }
            }
            m_move.SetColumnOffset(x + evtObj.OffsetX);
            m_move.SetRowOffset(y + evtObj.OffsetY);
        }

        /// <summary>
        /// Resolves the cell at m_mouseX and m_mouseY into m_movingTableCell. A cell hit is taken
        /// directly. A hit on the table element itself, meaning the spacing between cells, probes
        /// two cellspacings to the left. Any other hit walks up the parents. Example: with
        /// cellspacing 3 and the pointer at x 120 on the table, the probe is at x 114.
        /// </summary>
        private void UpdateTableCellInfo()
        {
            if (m_movingTableCell != null)
            {
                ComHelper.b(m_movingTableCell);
            }
            m_movingTableCell = null;
            IHTMLElement e = m_webBrowser.Document.elementFromPoint(m_mouseX, m_mouseY);

            if (e == null)
            {
                m_movingTableCell = null;
            }
            else if (e is IHTMLTableCell)
            {
                m_movingTableCell = e;
            }
            else if (e is IHTMLTable)
            {
                object o = e.getAttribute("cellspacing", 0);
                // A missing cellspacing attribute falls back to 2 for the probe distance.
                int cellSpacing = (o == null) ? 2 : Convert.ToInt32(o);
                IHTMLElement other = m_webBrowser.Document.elementFromPoint(m_mouseX - 2 * cellSpacing, m_mouseY);
                m_movingTableCell = other is IHTMLTableCell ? other : null;
                if (other != m_movingTableCell)
                {
                    ComHelper.b(other);
                }
            }
            else
            {
                m_movingTableCell = IterateFindTableCell(e);
            }
            // Only elements that were not kept as m_movingTableCell go to ComHelper.b.
            if (e != m_movingTableCell)
            {
                ComHelper.b(e);
            }
        }

        /// <summary>
        /// Returns the element itself if it is a table, otherwise the nearest table ancestor, or
        /// null if there is none.
        /// </summary>
        private IHTMLElement IterateFindTable(IHTMLElement element)
        {
            IHTMLElement elem = element;
            while (elem != null && !(elem is IHTMLTable))
            {
                IHTMLElement e = elem;
                elem = elem.parentElement;
                if (e != element)
                {
                    ComHelper.b(e);
                }
            }
            return elem;
        }

        /// <summary>
        /// Returns the element itself if it is a cell, otherwise the nearest cell ancestor, or null
        /// if there is none.
        /// </summary>
        private IHTMLElement IterateFindTableCell(IHTMLElement element)
        {
            IHTMLElement elem = element;
            while (elem != null && !(elem is IHTMLTableCell))
            {
                IHTMLElement e = elem;
                elem = elem.parentElement;
                if (e != element)
                {
                    ComHelper.b(e);
                }
            }
            return elem;
        }

        /// <summary>
        /// Applies a column resize at mouse up. It finds the col element whose span covers the
        /// cell's cellIndex and writes a width based on x minus the cell's left edge. The write
        /// happens between the HistoryDesign.a calls. Nothing happens if the pointer did not move
        /// horizontally, if no cell was captured, or if the table has no col elements.
        /// </summary>
        private void ResizeCellWidth(int x)
        {
            IHTMLTableCell cell = (this.m_movingTableCell as IHTMLTableCell);//确定移动的列.

            if (this.m_mouseX != this.m_startMouseX && cell != null)
            {

                // Both values are clamped to at least 1. Dragging left of the cell gives 1, and
                // width stays nonzero as the divisor in getTableWidth.
                int px = Math.Max(x - this.m_movingTableCellRect.left, 1);//这两行代码是getTableWidth作的准备.
                int width = Math.Max(this.m_movingTableCellRect.right - this.m_movingTableCellRect.left, 1);

                IHTMLElement table = this.IterateFindTable(this.m_movingTableCell);
                
                this.m_webBrowser.Editor.HistoryDesign.a(StringResources.bw);
                
                int colIndex = cell.cellIndex;
                int colPos = 0;
                IHTMLElementCollection cols = (table as IHTMLElement2).getElementsByTagName("col");
                foreach (IHTMLElement col in cols)
                {
                    int span = 1;
                    object attribute = col.getAttribute("span", 0);
                    if (attribute != null)
                    {
                        // A col without a span attribute covers one column.
                        Int32.TryParse(attribute.ToString(), out span);
                    }

                    // Example: cols with spans 1 and 2, and cellIndex 2. The first col covers
                    // position 0, colPos moves to 1, and the second col covers positions 1 to 2,
                    // so it matches.
                    if (colIndex >= colPos && colIndex <= colPos + span - 1)
                    {//调整宽度.
                        string width2 = this.getTableWidth(col, width, px);
                        col.setAttribute("width", width2, 0);

                        ComHelper.b(col);
                        break;
                    }
                    // Moves colPos to the first column covered by the next col.
                    colPos += 1 + (span - 1);
                    ComHelper.b(col);
                }

                ComHelper.b(cols);

                this.m_webBrowser.Editor.HistoryDesign.a();

                ComHelper.b(table);
            }
        }

        /// <summary>
        /// Applies a table resize at mouse up. The new width is x minus the table's left edge.
        /// Example: table from 50 to 450 and release at x 350 gives px 300 and width 400. A width
        /// of "80%" becomes "60%", and a pixel width becomes "300".
        /// </summary>
        private void ResizeTableWidth(int x)
        {
            IHTMLTableCell cell = (this.m_movingTableCell as IHTMLTableCell);

            if (this.m_mouseX != this.m_startMouseX && cell != null)
            {
                IHTMLElement table = this.IterateFindTable(this.m_movingTableCell);
                IHTMLRect rect = this.GetElementRect(table);
                int px = Math.Max(x - rect.left, 1);
                int width = Math.Max(rect.right - rect.left, 1);
                ComHelper.b(rect);

                this.m_webBrowser.Editor.HistoryDesign.a(StringResources.bx);
                string width2 = this.getTableWidth(table, width, px);
                table.setAttribute("width", width2, 0);
                this.m_webBrowser.Editor.HistoryDesign.a();

                ComHelper.b(table);
            }
        }

        /// <summary>
        /// Returns newWidth as a pixel string unless the current width attribute ends in % with an
        /// integer before it. In that case it scales the percent by newWidth/oldWidth with integer
        /// division, so 33% at 100 of 301 pixels gives 10%. Any exception keeps the pixel result.
        /// </summary>
        private string getTableWidth(IHTMLElement element, int oldWidth, int newWidth)
        {
            string result = Convert.ToString(newWidth);
            try
            {
                string width = (element.getAttribute("width", 0) ?? string.Empty).ToString();
                if (width.EndsWith("%"))
                {
                    width = width.Replace("%", "");
                    int percent = 0;
                    if (Int32.TryParse(width, out percent))
                    {
                        result = String.Format("{0}%", percent * newWidth / oldWidth);
                    }
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// True only for a table cell whose DOM node has no next sibling. The mouse handlers use it
        /// to decide between resizing the table and resizing a column.
        /// </summary>
        private bool IsLastCellInRow(IHTMLElement element)
        {
            bool result = false;
            if (element is IHTMLTableCell)
            {
                IHTMLDOMNode cell = element as IHTMLDOMNode;
                result = (cell != null) ? cell.nextSibling == null : false;
            }
            return result;
        }

        /// <summary>
        /// Hover version of the mouse-down hit test. It checks the same edge bands in the same
        /// order but only sets the cursor. Order: right border, top edge of row 0, left edge of
        /// cell 0, AddCell while Ctrl or Shift is held with a captured cell, then Arrow over a
        /// highlighted cell. With no match the cursor is left as it was. The element's parent must
        /// be a table row.
        /// </summary>
        private void CalculateTableOperation(IHTMLElement element, bool multiSelection)
        {
            IHTMLRect elementRect = this.GetElementRect(element);
            IHTMLTableCell cell = element as IHTMLTableCell;
            IHTMLTableRow row = element.parentElement as IHTMLTableRow;
            if (this.m_mouseX >= elementRect.right - cTableBorderRange)
            {
                bool isLastCellInRow = IsLastCellInRow(element);

                SetHtmlElementCursor(isLastCellInRow == true ? CursorType.ChangeTableWidth : CursorType.ChangeColumnWidth);
            }
            else if (this.m_mouseY <= elementRect.top + cTableBorderRange && row.rowIndex == 0)
            {
                SetHtmlElementCursor(CursorType.ArrowDown);
            }
            else if (this.m_mouseX <= elementRect.left + cTableBorderRange && cell.cellIndex == 0)
            {
                SetHtmlElementCursor(CursorType.ArrowRight);
            }
            else if (this.m_movingTableCell != null && multiSelection)
            {
                SetHtmlElementCursor(CursorType.AddCell);
            }
            else if (this.m_tableSelection.GetHighlightedElements().Contains(element))
            {
                SetHtmlElementCursor(CursorType.Arrow);
            }
            ComHelper.b(elementRect);
            ComHelper.b(row);
        }

        /// <summary>
        /// Shift alone, without Ctrl or Alt, together with key codes 37 to 40 (left, up, right,
        /// down arrows).
        /// </summary>
        private bool IsArrowNavigationKeyWithShift(IHTMLEventObj evtObj)
        {
            bool bIsFlagKeyPressed = evtObj.ShiftKey && !evtObj.CtrlKey && !evtObj.AltKey;
            bool bIsArrowKeyPressed = (evtObj.keyCode == 38) || (evtObj.keyCode == 40)
                || (evtObj.keyCode == 37) || (evtObj.keyCode == 39);
            bool result = bIsFlagKeyPressed && bIsArrowKeyPressed;
            return result;
        }

        /// <summary>
        /// Runs on key up. For Shift+arrow it locks editor selection notifications and lets
        /// TableKeyNavigator act. It returns 0 (S_OK, event handled) when the navigator took the
        /// key, and otherwise unlocks with notification and returns 1 (S_FALSE) so MSHTML
        /// continues.
        /// </summary>
        private int PreCodeTableCursorNavigation(IHTMLEventObj evtObj)
        {
            int result = 1; //means success

            if (IsArrowNavigationKeyWithShift(evtObj))
            {
                m_editor.LockSelectionChanged();
                bool bIsPressed = m_cursorManager.HandleKeyDown(evtObj);
                if (!bIsPressed)
                {
                    UnlockSelection(true);
                }
                result = bIsPressed == true ? 0 : 1;
            }

            // Releasing Shift while keyboard selection is active ends the lock and notifies the
            // editor.
            if (m_cursorManager.Active && !evtObj.ShiftKey)
            {
                UnlockSelection(true);
            }
            return result;
        }

        /// <summary>
        /// Runs on key down when cells are highlighted and the key is not Shift+arrow. It turns the
        /// cell selection into a text selection. Up and Left put the caret at the start of the
        /// first highlighted cell, Right and Down at the end of the last one, and typing keys
        /// select the first cell's text without collapsing.
        /// </summary>
        private int PostCodeTableCursorNavigation(IHTMLEventObj evtObj)
        {
            int result = 1; //means success

            if (IsArrowNavigationKeyWithShift(evtObj))
            {
                return result;
            }

            if (this.m_tableSelection.IsEmpty())
            {
                return result;
            }

            bool bIsUpArrowKey = (evtObj.keyCode == 38) || (evtObj.keyCode == 37);
            bool bIsDownArrowKey = (evtObj.keyCode == 39) || (evtObj.keyCode == 40);
            // && binds tighter than ||, so the no-modifier check covers only letters 65 to 90.
            // Digits 48 to 57, keypad digits 96 to 105 and space (32) count whatever modifiers are
            // held.
            bool bIsTypingInsert = !evtObj.ShiftKey && !evtObj.CtrlKey && !evtObj.AltKey
                && (evtObj.keyCode >= 65 && evtObj.keyCode <= 90) //a~z键
                || (evtObj.keyCode >= 48 && evtObj.keyCode <= 57) //0~9键 
                || (evtObj.keyCode >= 96 && evtObj.keyCode <= 105) //小键盘0~9键
                || (evtObj.keyCode == 32); //空格键

            //收集被选择的单元格.
            List<IHTMLElement> selectedElems = m_tableSelection.GetHighlightedElements();

            //(1) 确定新的插入点.
            IHTMLElement newpos = null; // to be inserted point
            // The order of GetHighlightedElements decides which cell is first and which is last.
            if (bIsUpArrowKey || bIsTypingInsert)
            {
                newpos = selectedElems[0];
            }
            else if (bIsDownArrowKey)
            {
                newpos = selectedElems[selectedElems.Count - 1];
            }

            //(2) 插入点的插入过程.
            if (newpos != null)
            {
                IHTMLBodyElement curbody = m_webBrowser.Document.body as IHTMLBodyElement;
                IHTMLTxtRange curSelect = curbody.createTextRange();
                ComHelper.b(curbody);

                curSelect.moveToElementText(newpos);
                if (bIsUpArrowKey)
                {
                    curSelect.collapse(true);
                }
                else if (bIsDownArrowKey)
                {
                    curSelect.collapse(false);
                }

                // Highlights are cleared before select(), so a browser selection change raised by
                // it finds an empty set in m_webBrowser_OnSelectionChanged and returns early.
                m_cursorManager.Active = false;
                m_tableSelection.ClearAll();
                m_selectionManager.UpdateSelection();

                curSelect.select();
                ComHelper.b(curSelect);

                // Only Up and Left return 0 and consume the key. Right, Down and typing keys
                // return 1, so the browser still processes them against the new selection.
                result = bIsTypingInsert || bIsDownArrowKey ? 1 : 0;
            }

            return result;
        }

        /// <summary>
        /// Inside an editor transaction, it maps each highlighted cell through PathResolver.a by
        /// its HTML id to its XML element. Each cell's content is replaced by one p holding a text
        /// node of ComHelper.byd. Non-cell elements and unresolved ids are skipped. It returns 0 on
        /// success, and after any exception it rolls back and returns 1.
        /// </summary>
        private int HandleDeleteOperation()
        {
            m_editor.BeginTransaction(StringResources.bl);
            try
            {
                List<IHTMLElement> selectedElements = m_tableSelection.GetHighlightedElements();

                XmlElement singleSelectedElement = null;

                foreach (IHTMLElement selectedElement in selectedElements)
                {
                    if (selectedElement is IHTMLTableCell)
                    {
                        XmlElement cellElement = PathResolver.a(m_editor.Document, selectedElement.id);
                        if (cellElement != null)
                        {
                            if (singleSelectedElement == null)
                            {
                                singleSelectedElement = cellElement;
                            }
                            // Removes the children backwards, so the indices stay valid as
                            // ChildNodes shrinks.
                            for (int jdx = cellElement.ChildNodes.Count - 1; jdx >= 0; jdx--)
                            {
                                cellElement.RemoveChild(cellElement.ChildNodes[jdx]);
                            }
                            XmlElement paragraphElement = m_editor.Document.CreateElement("p", cellElement.NamespaceURI);
                            paragraphElement.AppendChild(m_editor.Document.CreateTextNode(ComHelper.byd));
                            cellElement.AppendChild(paragraphElement);
                        }
                    }
                }

                m_tableEditor.ClearSelection();
                m_cursorManager.Active = false;

                m_editor.CommitTransaction();

                if (singleSelectedElement != null)
                {
                    try
                    {
                        // Places the caret at the start of the first cleared cell's new paragraph.
                        // It selects the node, then its contents collapsed to the start, pushing
                        // each step to the editor. Failures here are swallowed because the
                        // transaction has already been committed.
                        TextRangeStyler range = new TextRangeStyler(m_editor);
                        range.SelectNode(singleSelectedElement.FirstChild);
                        range.SelectInEditor();
                        range.SelectNodeContents(singleSelectedElement.FirstChild);
                        range.Collapse(true);
                        range.SelectInEditor();
                    }
                    catch { } //guarantee delete will not thrown failure.
                }
                return 0;
            }
            catch
            {
                m_editor.RollbackTransaction();
                return 1;
            }
        }

        /// <summary>
        /// Runs on key down. Delete (46) without Alt clears the highlighted cells when there are
        /// any. UseRestoreTableSelection is off during the delete and is restored in finally. All
        /// other keys go to PostCodeTableCursorNavigation.
        /// </summary>
        private int PostCodeTableDelete(IHTMLEventObj evtObj)
        {
            if (!evtObj.AltKey && evtObj.keyCode == 46 && !m_tableSelection.IsEmpty())
            {
                m_editor.Selection.UseRestoreTableSelection = false;
                try
                {
                    return HandleDeleteOperation();
                }
                finally
                {
                    m_editor.Selection.UseRestoreTableSelection = true;
                }
            }
            return PostCodeTableCursorNavigation(evtObj);
        }

        /// <summary>
        /// The setter only acts when the value changes, passing the new value to ComHelper.a with
        /// ResourceId.V2420. Setting the same value again does nothing.
        /// </summary>
        private bool InTableOperation
        {
            get
            {
                return m_inTableOperation;
            }
            set
            {
                if (m_inTableOperation != value)
                {
                    m_inTableOperation = value;
                    ComHelper.a(m_webBrowser.Document, ResourceId.V2420, m_inTableOperation);
                }
            }
        }

        /// <summary>
        /// With notify, this only unlocks. Without notify, m_editor_SelectionChanged is detached
        /// while unlocking and reattached in finally, so a SelectionChanged raised during the
        /// unlock does not resync TableSelectionTracker.
        /// </summary>
        void UnlockSelection(bool notify)
        {
            if (notify)
            {
                m_editor.UnlockSelectionChanged();
                return;
            }
            m_editor.SelectionChanged -= new EventHandler(m_editor_SelectionChanged);
            try
            {
                m_editor.UnlockSelectionChanged();
            }
            finally
            {
                m_editor.SelectionChanged += new EventHandler(m_editor_SelectionChanged);
            }
        }

        /// <summary>
        /// A drop ends any table drag, so the next mouse events start from Idle and
        /// InTableOperation is false.
        /// </summary>
        private void Designer_OnBeforeDrop(object designer, DropContext dbdea)
        {
            if (this.m_tableOperation != DragMode.Idle)
            {
                this.m_tableOperation = DragMode.Idle;
                this.InTableOperation = false;
            }
        }

        /// <summary>
        /// Runs on every document load, because the behavior lives on the new body. addBehavior
        /// takes the painter by ref as an object, hence the local, and its returned cookie goes to
        /// SetSpacing.
        /// </summary>
        void Design_OnDocumentLoaded(object sender, EventArgs e)
        {
            IHTMLElement2 bodyEle = this.m_webBrowser.Document.body as IHTMLElement2;
            if (bodyEle != null)
            {
                object m_move2 = m_move;
                this.m_move.SetSpacing(bodyEle.addBehavior("TableSlider", ref m_move2));
            }
        }

        /// <summary>
        /// Finishes the mouse operation by mode. SelectCells selects the range from the captured
        /// cell to the cell under the release. SelectRows and SelectColumns make a final update.
        /// The resize modes apply widths. With Idle, Shift and Ctrl clicks extend or toggle the
        /// selection, and a plain click clears it.
        /// </summary>
        private void OnMouseUp(IHTMLEventObj evtObj)
        {
            m_mouseX = evtObj.X;
            m_mouseY = evtObj.Y;

            if (this.m_tableOperation == DragMode.SelectCells)
            {
                this.m_tableOperation = DragMode.Idle;

                // Despite the variable names, this is the cell captured at mouse down, and the
                // next one is the cell under the release.
                IHTMLTableCell mouseUpTableCell = this.m_movingTableCell as IHTMLTableCell;

                IHTMLTableCell mouseDownTableCell = evtObj.SrcElement as IHTMLTableCell;
                if (mouseDownTableCell == null)
                {
                    mouseDownTableCell = this.IterateFindTableCell(evtObj.SrcElement) as IHTMLTableCell;
                }

                m_editor.LockSelectionChanged();
                if (mouseDownTableCell != mouseUpTableCell && mouseUpTableCell != null && mouseDownTableCell != null)
                {
                    m_tableEditor.ClearSelection();
                    m_tableEditor.SelectCellRange(mouseUpTableCell, mouseDownTableCell);
                }
                else if (mouseDownTableCell == mouseUpTableCell)
                {
                    m_tableEditor.ClearSelection();
                }
                if (mouseDownTableCell != null && mouseDownTableCell != evtObj.SrcElement)
                {
                    ComHelper.b(mouseDownTableCell);
                }
            }
            else if (m_tableOperation == DragMode.SelectRows)
            {
                this.m_tableEditor.SelectColumns(m_startMouseX, m_startMouseY, m_mouseX, evtObj.CtrlKey);
                return;
            }
            else if (m_tableOperation == DragMode.SelectColumns)
            {
                this.m_tableEditor.SelectRows(m_startMouseX, m_startMouseY, m_mouseY, evtObj.CtrlKey);
                return;
            }
            else if (m_tableOperation == DragMode.ResizeColumn)
            {
                ResizeCellWidth(evtObj.X);
            }
            else if (m_tableOperation == DragMode.ResizeTable)
            {
                ResizeTableWidth(evtObj.X);
            }
            else if (evtObj.ShiftKey || evtObj.CtrlKey)
            {
                if (this.m_tableOperation == DragMode.Idle)
                {
                    m_editor.LockSelectionChanged();
                    if (evtObj.ShiftKey)
                    {
                        // Shift-click: a range from CurrentCell, set by an earlier plain mouse
                        // down, to the clicked cell. It needs both cells, otherwise the selection
                        // is just cleared.
                        IHTMLTableCell currentCell = this.IterateFindTableCell(evtObj.SrcElement) as IHTMLTableCell;
                        this.m_tableEditor.ClearSelection();

                        if (this.m_tableEditor.CurrentCell != null && currentCell != null)
                        {
                            this.m_tableEditor.SelectCellRange(this.m_tableEditor.CurrentCell, currentCell);
                        }
                        if (currentCell != null && (object)currentCell != (object)evtObj.SrcElement)
                        {
                            ComHelper.b(currentCell);
                        }
                    }
                    else if (evtObj.CtrlKey)
                    {
                        // Ctrl-click: CurrentCell is added first if it is not yet selected, so
                        // Ctrl-clicking from a caret cell selects both cells. Then the clicked
                        // cell is toggled.
                        if (this.m_tableEditor.CurrentCell != null && !this.m_tableEditor.IsCellSelected(this.m_tableEditor.CurrentCell))
                        {
                            this.m_tableEditor.ToggleElement(this.m_tableEditor.CurrentCell as IHTMLElement);
                        }
                        if (evtObj.SrcElement != null)
                        {
                            IHTMLElement element = this.IterateFindTableCell(evtObj.SrcElement);
                            if (element != null)
                            {
                                this.m_tableEditor.ToggleElement(element);
                                if (element != evtObj.SrcElement)
                                {
                                    ComHelper.b(element);
                                }
                            }
                        }
                    }
                }
                else
                {
                    this.m_tableEditor.ClearSelection();
                }
            }
            else
            {
                this.m_tableEditor.ClearSelection();
            }
        }


        /// <summary>
        /// Runs in three regimes. Idle with the button down gives only cursor feedback. Idle with
        /// the button up does hover hit testing. An active mode updates the live selection or the
        /// resize cursor. Widths change only at mouse up.
        /// </summary>
        private void LDHB_TableSlider_OnMouseMove(IHTMLEventObj evtObj)
        {
            m_mouseX = evtObj.X;
            m_mouseY = evtObj.Y;

            if (m_tableOperation == DragMode.Idle && m_startMoving)
            {
                // A drag begun on an embedded object gets no table cursor feedback.
                if (m_anywhereObj)
                {
                    return;
                }

                IHTMLElement eParent = IterateFindTable(evtObj.SrcElement);
              
                if (eParent != null)
                {
                    SetHtmlElementCursor(CursorType.Text);
                    if (eParent != evtObj.SrcElement)
                    {
                        ComHelper.b(eParent);
                    }
                    m_stateChanged = true;
                }
                else
                {
                    if (m_stateChanged == true)
                    {
                        SetHtmlElementCursor(CursorType.IBeam);
                        m_stateChanged = false;
                    }
                }
            }
            else if (m_tableOperation == DragMode.Idle)
            {
                IHTMLElement htmlEle = evtObj.SrcElement;
                //确定鼠标的位置.
                if (htmlEle is IHTMLTable)
                {
                    // Over the gap between cells, it probes one cellspacing to the left. A cell
                    // there means the pointer is on its right border.
                    object o = htmlEle.getAttribute("cellspacing", 0);
                    int cellSpacing = (o == null) ? 2 : Convert.ToInt32(o);

                    IHTMLElement elem = m_webBrowser.Document.elementFromPoint(m_mouseX - cellSpacing, m_mouseY);
                    if (elem is IHTMLTableCell)
                    {
                        bool isLastCellInRow = this.IsLastCellInRow(elem);
                        this.SetHtmlElementCursor(isLastCellInRow == true ? CursorType.ChangeTableWidth : CursorType.ChangeColumnWidth);
                    }
                    else
                    {
                        this.SetHtmlElementCursor(CursorType.Arrow);
                    }
                    ComHelper.b(elem);
                }
                else if (htmlEle is IHTMLTableCell)
                {
                    this.CalculateTableOperation(htmlEle, evtObj.CtrlKey || evtObj.ShiftKey);
                    return;
                }
                else
                {
                    IHTMLElement element = this.IterateFindTableCell(htmlEle);
                    if (element is IHTMLTableCell)
                    {
                        this.CalculateTableOperation(element, evtObj.CtrlKey || evtObj.ShiftKey);
                        ComHelper.b(element);
                    }
                    return;
                }
            }
            else
            {
                // m_movingTableCell is the cell pressed at mouse down. The range is redrawn on
                // each move, so the highlight follows the pointer.
                IHTMLTableCell mouseUpTableCell = this.m_movingTableCell as IHTMLTableCell;
                if (m_tableOperation == DragMode.SelectCells)
                {
                    IHTMLTableCell mouseDownTableCell = this.IterateFindTableCell(evtObj.SrcElement) as IHTMLTableCell;
                    if (mouseDownTableCell != mouseUpTableCell && mouseDownTableCell != null && mouseUpTableCell != null)
                    {
                        this.m_tableEditor.ClearSelection();
                        this.m_tableEditor.SelectCellRange(mouseDownTableCell, mouseUpTableCell);
                        this.SetHtmlElementCursor(CursorType.Text);
                    }
                }
                else if (this.m_tableOperation == DragMode.SelectRows)
                {
                    this.m_tableEditor.SelectColumns(this.m_startMouseX, this.m_startMouseY, this.m_mouseX, evtObj.CtrlKey);
                    this.SetHtmlElementCursor(CursorType.ArrowDown);
                }
                else if (this.m_tableOperation == DragMode.SelectColumns)
                {
                    this.m_tableEditor.SelectRows(this.m_startMouseX, this.m_startMouseY, this.m_mouseY, evtObj.CtrlKey);
                    this.SetHtmlElementCursor(CursorType.ArrowRight);
                }
                else if (this.m_tableOperation == DragMode.ResizeColumn)
                {
                    SetHtmlElementCursor(CursorType.ChangeColumnWidth);
                }
                else if (this.m_tableOperation == DragMode.ResizeTable)
                {
                    SetHtmlElementCursor(CursorType.ChangeTableWidth);
                }
            }
        }

        /// <summary>
        /// Shift presses return at once and leave m_tableOperation unchanged. Otherwise it records
        /// the press point and skips embedded objects. It then captures the cell and its rectangle
        /// and picks the mode with the same edge order as CalculateTableOperation. With no cell
        /// under the pointer, the mode stays Idle.
        /// </summary>
        private void LDHB_TableSlider_OnMouseDown(IHTMLEventObj evtObj)
        {
            if (evtObj.ShiftKey)
            {// 当Shift按键按下时将不开启表格选择功能;
                return;
            }

            this.m_tableOperation = DragMode.Idle;

            m_mouseX = m_startMouseX = evtObj.X;
            m_mouseY = m_startMouseY = evtObj.Y;

            string tagName = evtObj.SrcElement != null ? evtObj.SrcElement.tagName.ToLowerInvariant() : string.Empty;
            this.m_anywhereObj = tagName == "img" || tagName == "object" || tagName == "input" || tagName == "iframe";
            if (this.m_anywhereObj)
            {
                return;
            }

            //获取表格单元格的信息.
            this.UpdateTableCellInfo();
            if (this.m_movingTableCell != null)
            {
                if (this.m_movingTableCellRect != null)
                {
                    ComHelper.b(this.m_movingTableCellRect);
                }
                this.m_movingTableCellRect = GetElementRect(this.m_movingTableCell);
                
                IHTMLTableCell cell = this.m_movingTableCell as IHTMLTableCell;
                IHTMLTableRow row = this.m_movingTableCell.parentElement as IHTMLTableRow;

                if (m_mouseX >= m_movingTableCellRect.right - cTableBorderRange)
                {
                    // IMPORTANT: if the operation is changing table width,
                    // then the new width should be between the left of the
                    // table and the moust x position.
                    bool isLastCellInRow = IsLastCellInRow(this.m_movingTableCell);

                    if (isLastCellInRow)
                    {
                        this.m_tableOperation = DragMode.ResizeTable;
                        this.SetHtmlElementCursor(CursorType.ChangeTableWidth);
                    }
                    else
                    {
                        this.m_tableOperation = DragMode.ResizeColumn;
                        this.SetHtmlElementCursor(CursorType.ChangeColumnWidth);
                    }
                }
                else if (this.m_mouseY <= this.m_movingTableCellRect.top + cTableBorderRange && row.rowIndex == 0)
                {
                    this.m_tableOperation = DragMode.SelectRows;
                    this.m_editor.LockSelectionChanged();
                    // Start and current x are both the press point for the first line-selection
                    // update.
                    this.m_tableEditor.SelectColumns(m_mouseX, m_mouseY, m_mouseX, evtObj.CtrlKey);
                    this.SetHtmlElementCursor(CursorType.ArrowDown);
                }
                else if (this.m_mouseX <= this.m_movingTableCellRect.left + cTableBorderRange && cell.cellIndex == 0)
                {
                    this.m_tableOperation = DragMode.SelectColumns;
                    this.m_editor.LockSelectionChanged();

                    this.m_tableEditor.SelectRows(m_mouseX, m_mouseY, m_mouseY, evtObj.CtrlKey);
                    this.SetHtmlElementCursor(CursorType.ArrowRight);
                }
                else
                {
                    // Only a plain press starts a cell-range drag and records CurrentCell. A Ctrl
                    // press leaves the mode Idle, so OnMouseUp toggles cells instead.
                    if (!evtObj.CtrlKey)
                    {
                        this.m_tableOperation = DragMode.SelectCells;
                        this.m_tableEditor.CurrentCell = cell;
                    }
                    // A Ctrl press locks selection notifications only when cells are already
                    // highlighted.
                    if (!evtObj.CtrlKey || this.m_tableSelection.GetHighlightedElements().Count > 0)
                    {
                        this.m_editor.LockSelectionChanged();
                    }
                }
                ComHelper.b(row);
            }
        }

        void TableSelection_OnselectionChange(object sender, SelectionChangedEventArgs e)
        {
            m_selectionManager.ApplyElementSelection(e.Elements);
        }

        /// <summary>
        /// Editor selection changes resync the tracker only in Design mode and not while keyboard
        /// navigation is active.
        /// </summary>
        void m_editor_SelectionChanged(object sender, EventArgs e)
        {
            if (this.m_editor.Mode == EditMode.Design && !this.m_cursorManager.Active)
            {
                this.m_selectionManager.UpdateSelection();
            }
        }

        /// <summary>
        /// While cells are highlighted, it compares the table holding the first highlighted cell
        /// with the table under the event's client point. If they differ, including when the point
        /// is outside any table, all highlights are cleared.
        /// </summary>
        void m_webBrowser_OnSelectionChanged(object sender, HtmlEventEventArgs arg07)
        {
            if (m_tableSelection.IsEmpty())
            {
                return;
            }

            IHTMLElement rowEle1 = null;
            foreach (IHTMLElement element in m_tableSelection.GetHighlightedElements())
            {//获取选中表格中的一个单元格 
                rowEle1 = element;
                break;
            }

            IHTMLElement parent = IterateFindTable(rowEle1);
           
            IHTMLElement oldSrcElement = m_webBrowser.Document.elementFromPoint(arg07.HTMLEventObj.ClientX, arg07.HTMLEventObj.ClientY);
            IHTMLElement newSrcElement = IterateFindTable(oldSrcElement);
            
            bool bNotEqual = parent != newSrcElement;
            
            if (oldSrcElement != newSrcElement)
            {
                ComHelper.b(oldSrcElement);
            }

            if (parent != null)
            {
                ComHelper.b(parent);
            }

            if (newSrcElement != null)
            {
                ComHelper.b(newSrcElement);
            }

            if (arg07 == null || bNotEqual)
            {
                m_tableSelection.ClearAll();
            }
        }

        /// <summary>
        /// Handled like a selection change: it resyncs in Design mode unless keyboard navigation is
        /// active.
        /// </summary>
        void m_editor_DocumentChanged(object sender, EventArgs e)
        {
            if (this.m_editor.Mode == EditMode.Design && !this.m_cursorManager.Active)
            {
                this.m_selectionManager.UpdateSelection();
            }
        }

        /// <summary>
        /// Returns 0 to consume an event and 1 to let MSHTML continue. Resize and line-selection
        /// presses, and presses on the table element, are consumed. SelectCells and Idle presses
        /// pass through, so the browser still places the caret. Right presses are consumed and
        /// right releases pass. Exceptions are swallowed and the current result is returned.
        /// </summary>
        int IHTMLEditDesigner.PreHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
        {
            int result = 1;
            try
            {
                if (inEvtDispId == EventMouseDown && pIEventObj.Button == LeftButton)
                {
                    LDHB_TableSlider_OnMouseDown(pIEventObj);
                    m_startMoving = true;
                    InTableOperation = m_tableOperation != DragMode.Idle;
                    bool resizing = m_tableOperation == DragMode.ResizeColumn || m_tableOperation == DragMode.ResizeTable;
                    ((ElementPainterBase)m_move).SetEnabled(resizing);
                    result = (m_tableOperation != DragMode.Idle && m_tableOperation != DragMode.SelectCells) || pIEventObj.SrcElement is IHTMLTable ? 0 : 1;
                }
                else if (inEvtDispId == EventMouseMove)
                {
                    LDHB_TableSlider_OnMouseMove(pIEventObj);
                    // Pointer sync is skipped while dragging from an embedded object.
                    if (!(m_anywhereObj && m_startMoving))
                    {
                        SynchronizeCurrentMousePosition(pIEventObj);
                    }
                }
                else if (inEvtDispId == EventMouseUp && pIEventObj.Button == LeftButton)
                {
                    ((ElementPainterBase)m_move).SetEnabled(false);
                    // Mouse up always ends keyboard navigation before the mouse operation is
                    // finished.
                    m_cursorManager.Active = false;
                    try
                    {
                        OnMouseUp(pIEventObj);
                    }
                    finally
                    {
                        m_startMoving = false;
                        InTableOperation = false;
                        // Read before m_tableOperation is reset, so it reflects the drag that just
                        // ended. Row and column drags unlock without reaching
                        // m_editor_SelectionChanged.
                        bool selectingLines = m_tableOperation == DragMode.SelectRows || m_tableOperation == DragMode.SelectColumns;
                        if (m_movingTableCell != null)
                        {
                            m_tableOperation = DragMode.Idle;
                            SetHtmlElementCursor(CursorType.Arrow);
                        }
                        UnlockSelection(!selectingLines);
                    }
                }
                else if (inEvtDispId == EventMouseDown && pIEventObj.Button == RightButton)
                {
                    result = 0;
                }
                else if (inEvtDispId == EventMouseUp && pIEventObj.Button == RightButton)
                {
                    result = 1;
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Always returns 1, so no event is consumed after MSHTML's handling.
        /// </summary>
        int IHTMLEditDesigner.PostHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
        {
            return 1;
        }

        /// <summary>
        /// Key up goes to PreCodeTableCursorNavigation and key down to PostCodeTableDelete. Other
        /// events return 1.
        /// </summary>
        int IHTMLEditDesigner.TranslateAccelerator(int inEvtDispId, IHTMLEventObj pIEventObj)
        {
            int result = 1;
            if (inEvtDispId == EventKeyUp)
            {
                result = PreCodeTableCursorNavigation(pIEventObj);
            }
            else if (inEvtDispId == EventKeyDown)
            {
                result = PostCodeTableDelete(pIEventObj);
            }
            return result;
        }

        int IHTMLEditDesigner.PostEditorEventNotify(int inEvtDispId, IHTMLEventObj pIEventObj)
        {
            return 1;
        }

        /// <summary>
        /// Maps XML nodes to HTML elements through their id attribute, skipping nodes without an id
        /// or without a matching element. The highlights are set under the lock, and the unlock
        /// does not notify m_editor_SelectionChanged.
        /// </summary>
        public void RestoreSelectionFromXml(List<XmlNode> nodes)
        {
            IHTMLDocument3 document = m_webBrowser.Document as IHTMLDocument3;
            List<IHTMLElement> elements = new List<IHTMLElement>();
            for (int idx = 0; idx < nodes.Count; idx++)
            {
                XmlAttribute idAttribute = nodes[idx].Attributes["id"];
                if (idAttribute != null)
                {
                    IHTMLElement element = document.getElementById(idAttribute.Value);
                    if (element != null)
                    {
                        elements.Add(element);
                    }
                }
            }
            m_editor.LockSelectionChanged();
            try
            {
                m_tableSelection.SetSelection(elements);
            }
            finally
            {
                UnlockSelection(false);
            }
        }

        /// <summary>
        /// Clears only the highlighted set. The editor's selection lock is not touched.
        /// </summary>
        internal void ClearSelection()
        {
            m_tableSelection.ClearAll();
        }
    }
}
