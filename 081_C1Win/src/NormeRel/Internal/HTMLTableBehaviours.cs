/*
 * Adds table-aware mouse and keyboard behaviour to an HTML design surface by plugging into the
 * MSHTML edit-designer pipeline. PreHandleEvent sends left-button down, move and up events to
 * handlers that pick a cursor, resize a column or a whole table, or build rectangle, column and
 * row cell selections. TranslateAccelerator sends key events to Shift+arrow range extension, to
 * Delete clearing the selected cells, and to collapsing the selection back to a caret. A small
 * state machine is set on mouse down, read on mouse move, and acted on and reset on mouse up; it
 * is made of _state, the start coordinates and the cell under the press. Selected cells live in
 * one CustomSelectionSupport shared by the mouse and keyboard selectors, and its change event
 * drives a visualizer. The editor's selection-changed notifications are locked while a gesture
 * runs and unlocked when it ends.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Win.NormeRel.Internal.HTML;
using System.Xml;
using DispId = C1.Win.NormeRel.Internal.HTML.DispId_Const;

namespace C1.Win.NormeRel.Internal
{
  /// <summary>
  /// Takes part in MSHTML event routing as an edit designer and keeps per-gesture state between the
  /// mouse events of one drag.
  /// </summary>
  internal class HTMLTableBehaviours : IDisposable, IHTMLEditDesigner
  {

    #region ** Additional types

    /// <summary>
    /// Cursor shapes that SetCurrentCursor can install. Text, AddCell, ArrowDown and ArrowRight
    /// come from embedded resources; the others are stock Windows Forms cursors.
    /// </summary>
    private enum CursorType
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
    /// The gesture begun by the last left-button press. OnDocumentMouseDown sets it, mouse moves
    /// update the live selection or cursor from it, and mouse up applies it before it returns to
    /// Nothing.
    /// </summary>
    private enum EditState
    {
      Nothing,
      ChangeColumnWidth,
      ChangeTableWidth,
      ColumnSelection,
      RowSelection,
      RangeSelection
    }

    #endregion

    #region ** Field Declaration

    private NormeRel _editor;
    private C1WebBrowserBase _browser;

    /// <summary>
    /// Table cell under the last press, as found by SetCurrentCell. This COM reference is owned
    /// here and is released when it is replaced and in Dispose.
    /// </summary>
    private IHTMLElement _currentCell;
    /// <summary>
    /// Client rectangle of _currentCell taken at press time. The new width of a column drag is
    /// measured from its left edge.
    /// </summary>
    private IHTMLRect _currentCellRect;

    private EditState _state;
    /// <summary>
    /// Latest mouse position in client coordinates; every mouse handler updates it.
    /// </summary>
    private int _currX;
    private int _currY;
    /// <summary>
    /// Position of the press. It is the start of column and row selections, and a resize is skipped
    /// when X has not changed since the press.
    /// </summary>
    private int _initialX;
    private int _initialY;

    /// <summary>
    /// Element behaviour attached to the document body on load that follows the pointer during a
    /// drag. It is switched on only for column and table width gestures.
    /// </summary>
    private TableSliderBehavior _tableSliderBehavior;

    /// <summary>
    /// Shared store of the selected cells. The mouse and keyboard selectors both write to it, and
    /// its change event feeds the visualizer.
    /// </summary>
    private CustomSelectionSupport _customSelection;
    private MouseTableSelection _mouseTableSelection;
    private KeyboardTableSelection _keyboardTableSelection;
    private CustomTableSelectionVisualizer _tableSelectionVisualizer;

    /// <summary>
    /// Backing field that lets IsCursorOverride run the MSHTML command only when the value really
    /// changes.
    /// </summary>
    private bool _isCursorOverride;
    /// <summary>
    /// True from a left-button press until its release. Mouse moves in that span count as dragging.
    /// </summary>
    private bool _isLeftBottonDown;
    /// <summary>
    /// Set when the press landed on an img, object, input or iframe. Table handling then stays out
    /// of the drag until the next press.
    /// </summary>
    private bool _isSpecialElementSelected;

    /// <summary>
    /// Records that a drag over a table switched the cursor to Text, so that IBeam is restored only
    /// once, on leaving the table.
    /// </summary>
    private bool _isCursorOverTable;

    // Constants

    private int _tolerance = 5;

    #endregion

    #region ** Constructors

    /// <summary>
    /// Hooks editor and browser events and builds the selection helpers. Both the mouse and the
    /// keyboard selector receive the same CustomSelectionSupport, so they see one set of selected
    /// cells. The slider is attached to a document only when _browser_OnDocumentLoaded runs.
    /// </summary>
    public HTMLTableBehaviours(NormeRel editor)
    {
      _editor = editor;
      _editor.SelectionChanged += OnSimpleSelectionChanged;
      _editor.DocumentChanged += OnDocumentChanged;

      _browser = _editor.Design;
      _browser.OnDocumentLoaded += _browser_OnDocumentLoaded;
      _browser.OnBeforeDrop += OnBrowserBeforeDrop;
      _browser.OnSelectionChanged +=OnBrowserSelectionChanged;

      _currentCell = null;
      _currentCellRect = null;

      _state = EditState.Nothing;

      _tableSliderBehavior = new TableSliderBehavior();
      _tableSliderBehavior.IsHorizontalSlider = false;

      _customSelection = new CustomSelectionSupport(_browser);
      _customSelection.OnSelectionChanged += OnCustomSelectionChanged;

      _mouseTableSelection = new MouseTableSelection(_browser, _customSelection);
      _keyboardTableSelection = new KeyboardTableSelection(_browser, _customSelection);

      _tableSelectionVisualizer = new CustomTableSelectionVisualizer(_browser);

      _isCursorOverride = false;
      _isLeftBottonDown = false;
      _isSpecialElementSelected = false;
      _isCursorOverTable = false;
    }

    #endregion

    #region IDisposable members

    /// <summary>
    /// Releases the held cell and rectangle COM references and the helpers, and detaches every
    /// handler the constructor added. _editor and _browser are set to null at the end.
    /// </summary>
    public void Dispose()
    {
      if (_currentCell != null)
        Common.ReleaseComObject(_currentCell);
      if (_currentCellRect != null)
        Common.ReleaseComObject(_currentCellRect);

      _tableSliderBehavior.Dispose();
      _tableSelectionVisualizer.Dispose();

      _keyboardTableSelection.Dispose();

      _customSelection.OnSelectionChanged -= OnCustomSelectionChanged;
      _customSelection.Dispose();

      if (_browser != null)
      {
        _browser.OnDocumentLoaded -= _browser_OnDocumentLoaded;
        _browser.OnBeforeDrop -= OnBrowserBeforeDrop;
        _browser.OnSelectionChanged -= OnBrowserSelectionChanged;
        _browser = null;
      }
      _editor.SelectionChanged -= OnSimpleSelectionChanged;
      _editor.DocumentChanged -= OnDocumentChanged;
      _editor = null;
    }

    #endregion

    #region ** Private Methods

    /// <summary>
    /// Maps each CursorType to a cursor on the browser control. Resource-based shapes build a new
    /// Cursor from the icon handle on every call, and a value outside the enum throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private void SetCurrentCursor(CursorType type)
    {
      if (type == CursorType.Text)
        _browser.Cursor = new Cursor(Resources.Resources.Text.Handle);
      else if (type == CursorType.Arrow)
        _browser.Cursor = Cursors.Arrow;
      else if (type == CursorType.ChangeColumnWidth)
        _browser.Cursor = Cursors.VSplit;
      else if (type == CursorType.ChangeTableWidth)
        _browser.Cursor = Cursors.SizeWE;
      else if (type == CursorType.AddCell)
        _browser.Cursor = new Cursor(Resources.Resources.AddCell.Handle);
      else if (type == CursorType.ArrowDown)
        _browser.Cursor = new Cursor(Resources.Resources.ArrowDown.Handle);
      else if (type == CursorType.ArrowRight)
        _browser.Cursor = new Cursor(Resources.Resources.ArrowRight.Handle);
      else if (type == CursorType.IBeam)
        _browser.Cursor = Cursors.IBeam;
      else
        throw new ArgumentOutOfRangeException(type.ToString());
    }

    /// <summary>
    /// Returns the first rectangle from getClientRects, which is the element's box in client
    /// coordinates. The collection is released here, but the caller owns the returned rectangle and
    /// must release it.
    /// </summary>
    private IHTMLRect GetElementRect(IHTMLElement element)
    {
      IHTMLRectCollection rects = ((IHTMLElement2)element).getClientRects();
      try
      {
        System.Collections.IEnumerator ie = rects.GetEnumerator();
        ie.MoveNext();

        return ie.Current as IHTMLRect;
      }
      finally
      {
        Common.ReleaseComObject(rects);
      }
    }

    /// <summary>
    /// Converts the mouse position to body coordinates for the slider. It sums offsetLeft and
    /// offsetTop along the offsetParent chain, stopping at body, and then adds the event's offset
    /// inside the source element. For example, a cell at offsetLeft 10 inside a table at offsetLeft
    /// 30, with OffsetX 4, gives CursorX 44.
    /// </summary>
    private void SetSliderCoordinate(IHTMLEventObj e)
    {
      // Calculate reference point
      int x = 0;
      int y = 0;
      IHTMLElement parent = e.SrcElement;
      // Skip body and some elements that may not contain offsetParent
      while (parent != null && string.Compare(parent.tagName, "body", true) != 0)
      {
        x += parent.offsetLeft;
        y += parent.offsetTop;

        IHTMLElement toRelease = parent;
        parent = parent.offsetParent;

        // The source element belongs to the event object, so only the ancestors reached by the
        // walk are released.
        if (!object.ReferenceEquals(toRelease, e.SrcElement))
          Common.ReleaseComObject(toRelease);
      }

      _tableSliderBehavior.CursorX = x + e.OffsetX;
      _tableSliderBehavior.CursorY = y + e.OffsetY;
    }

    /// <summary>
    /// Replaces _currentCell with the cell under (_currX, _currY). A hit on a plain element walks
    /// up to its enclosing cell. A hit on the table element itself means the point lies in the
    /// spacing between cells, so the point is probed again further left.
    /// </summary>
    private void SetCurrentCell()
    {
      if (_currentCell != null)
        Common.ReleaseComObject(_currentCell);

      _currentCell = null;

      IHTMLElement elemFromPoint = _browser.Document.elementFromPoint(_currX, _currY);
      if (elemFromPoint == null)
        _currentCell = null;

      else if (elemFromPoint is IHTMLTableCell)
        _currentCell = elemFromPoint;

      else if (elemFromPoint is IHTMLTable)
      {
        object val = elemFromPoint.getAttribute("cellspacing", 0);
        int cellSpacing = val != null ? Convert.ToInt32(val) : 2;

        // The second probe lands 2 × cellspacing pixels to the left. A missing attribute counts as
        // 2, giving 4 pixels; cellspacing 3 gives 6. If that probe also misses a cell,
        // _currentCell stays null.
        IHTMLElement elem = _browser.Document.elementFromPoint(_currX - 2 * cellSpacing, _currY);
        _currentCell = (elem is IHTMLTableCell) ? elem : null;

        if (!object.ReferenceEquals(elem, _currentCell))
          Common.ReleaseComObject(elem);
      }
      else
        _currentCell = GetTableCellElement(elemFromPoint);

      // The first hit is released unless it became _currentCell, which keeps that reference.
      if (!object.ReferenceEquals(elemFromPoint, _currentCell))
        Common.ReleaseComObject(elemFromPoint);
    }

    /// <summary>
    /// Walks parentElement up to the first table and returns it; it returns the element itself if
    /// that is a table, and null when no table encloses it. Intermediate ancestors are released,
    /// but the start element never is.
    /// </summary>
    private IHTMLElement GetTableElement(IHTMLElement element)
    {
      IHTMLElement parent = element;
      while (parent != null && !(parent is IHTMLTable))
      {
        IHTMLElement oldParent = parent;
        parent = parent.parentElement;

        if (!object.ReferenceEquals(oldParent, element))
          Common.ReleaseComObject(oldParent);
      }

      return parent;
    }

    /// <summary>
    /// Walks parentElement up to the first table cell, returning the element itself if it is a cell
    /// and null outside any cell. It releases the ancestors it passes but never the start element.
    /// </summary>
    private IHTMLElement GetTableCellElement(IHTMLElement element)
    {
      IHTMLElement parent = element;
      while (parent != null && ! (parent is IHTMLTableCell))
      {
        IHTMLElement oldParent = parent;
        parent = parent.parentElement;

        if (!object.ReferenceEquals(oldParent, element))
          Common.ReleaseComObject(oldParent);
      }

      return parent;
    }

    /// <summary>
    /// Applies a column-width drag. The new width runs from the pressed cell's left edge to the
    /// release X, the old width is the cell's rectangle width, and both are at least 1. The value
    /// goes to the col element that covers the cell, inside one undo transaction. Nothing happens
    /// when X did not move or no cell was pressed.
    /// </summary>
    private void ChangeTableColumnWidth(int cursorX)
    {
      IHTMLTableCell cell = _currentCell as IHTMLTableCell;
      if (_currX != _initialX && cell != null)
      {
        // Calculate the size difference.
        int nCurrentWidth = Math.Max(cursorX - _currentCellRect.left, 1);
        int nInitialWidth = Math.Max(_currentCellRect.right - _currentCellRect.left, 1);

        IHTMLElement tableElement = GetTableElement(_currentCell);
        // Persist the new column widths.
        _browser.Editor.HistoryDesign.StartTransaction(StringResources.sTransactionTableColumnResize);

        // Each col covers indices colIndex to colIndex + span − 1, and a missing span counts as 1.
        // For example, spans 2 and 1 cover cells 0–1 and 2, so cellIndex 2 selects the second col.
        int cellIndex = cell.cellIndex;
        int colIndex = 0;
        IHTMLElementCollection cols = ((IHTMLElement2)tableElement).getElementsByTagName("col");
        foreach (IHTMLElement el in cols)
        {
          int span = 1;
          object spn = el.getAttribute("span", 0);
          if (spn != null)
            int.TryParse(spn.ToString(), out span);
          if (colIndex <= cellIndex && cellIndex <= (colIndex + span - 1))
          {
            string newValue = GetWidthValue(el, nInitialWidth, nCurrentWidth);
            el.setAttribute("width", newValue, 0);

            Common.ReleaseComObject(el);
            break;
          }
          // Moves the running index past every column this col spans.
          colIndex += (1 + (span - 1));
          Common.ReleaseComObject(el);
        }
        Common.ReleaseComObject(cols);
        _browser.Editor.HistoryDesign.EndTransaction();
        Common.ReleaseComObject(tableElement);
      }
    }

    /// <summary>
    /// Applies a table-width drag: the width from the table's left edge to the release X becomes
    /// its width attribute, inside one undo transaction. The same guards as the column resize
    /// apply.
    /// </summary>
    private void ChangeTableWidth(int cursorX)
    {
      IHTMLTableCell cell = _currentCell as IHTMLTableCell;
      if (_currX != _initialX && cell != null)
      {
        // Calculate the size difference.
        IHTMLElement tableElement = GetTableElement(_currentCell);
        IHTMLRect rect = GetElementRect(tableElement);

        int nCurrentWidth = Math.Max(cursorX - rect.left, 1);
        int nInitialWidth = Math.Max(rect.right - rect.left, 1);

        Common.ReleaseComObject(rect);

        // Persist the new table width.
        _browser.Editor.HistoryDesign.StartTransaction(StringResources.sTransactionTableResize);


        // Keeps the table's width in percent if it was given that way.
        string newValue = GetWidthValue(tableElement, nInitialWidth, nCurrentWidth);

        tableElement.setAttribute("width", newValue, 0);
        _browser.Editor.HistoryDesign.EndTransaction();
        Common.ReleaseComObject(tableElement);
      }
    }

    /// <summary>
    /// Returns the new width as a plain pixel number. If the element's current width attribute ends
    /// in "%", it returns that percentage scaled by newWidth / oldWidth with integer division
    /// instead. For example, "50%" with an old width of 200 and a new width of 300 gives "75%". An
    /// exception while reading the attribute leaves the pixel value.
    /// </summary>
    string GetWidthValue(IHTMLElement elem, int oldWidth, int newWidth)
    {
      string newValue = newWidth.ToString();
      try
      {
        string val = ((elem.getAttribute("width", 0) ?? string.Empty).ToString());

        if (val.EndsWith("%"))
        {
          val = val.Replace("%", "");
          int value;
          if (int.TryParse(val, out value))
          {
            newValue = string.Format("{0}%", (value * newWidth) / oldWidth);
          }
        }
      }
      catch
      { }

      return newValue;
    }

    /// <summary>
    /// A cell counts as last in its row when it has no next sibling node, and any element that is
    /// not a cell returns false. nextSibling also returns text nodes, so any node after the cell
    /// makes this false.
    /// </summary>
    private bool IsLastColumnCell(IHTMLElement element)
    {
      bool res = false;
      if (element is IHTMLTableCell)
      {
        IHTMLDOMNode intNode = element as IHTMLDOMNode;
        res = intNode != null ? intNode.nextSibling == null : false;
      }

      return res;
    }

    /// <summary>
    /// Chooses the hover cursor over a cell, testing in this order. Within _tolerance of the right
    /// edge gives a width cursor (table width for the last cell). Near the top of a first-row cell
    /// gives the column arrow, and near the left of a first-column cell gives the row arrow. Ctrl
    /// or Shift with a pressed cell gives AddCell, and an already selected cell gives Arrow.
    /// Otherwise the cursor is left as it was. For example, with rect.right 200, X 196 resizes.
    /// </summary>
    private void ProcessCursorInsideCell(IHTMLElement elem, bool withControlKey)
    {
      IHTMLRect rect = GetElementRect(elem);
      IHTMLTableCell cell = elem as IHTMLTableCell;
      IHTMLTableRow row = elem.parentElement as IHTMLTableRow;

      // detect a column resize cursor.
      if (_currX >= (rect.right - _tolerance))
      {
        bool isLastColumnCell = IsLastColumnCell(elem);
        SetCurrentCursor(isLastColumnCell ? CursorType.ChangeTableWidth : CursorType.ChangeColumnWidth);
      }

      // detect a all column selection cursor.
      else if (_currY <= (rect.top + _tolerance) && row.rowIndex == 0)
        SetCurrentCursor(CursorType.ArrowDown);

      // detect a row selection cursor.
      else if (_currX <= (rect.left + _tolerance) && cell.cellIndex == 0)
        SetCurrentCursor(CursorType.ArrowRight);

      else if (_currentCell != null & withControlKey)
        SetCurrentCursor(CursorType.AddCell);

      // default
      else if (_customSelection.SelectedElements.Contains(elem))
        SetCurrentCursor(CursorType.Arrow);

      // rect and row are owned here; elem belongs to the caller.
      Common.ReleaseComObject(rect);
      Common.ReleaseComObject(row);
    }


    private bool IsKeyboardCustomSelection(IHTMLEventObj pIEventObj)
    {
      // ignore modification keys after 'shift' was pressed, so that the replacement of the custom selection
      // in the table won't happen only with shift + one of the arrow keys
      bool isShift = pIEventObj.ShiftKey && !pIEventObj.CtrlKey && !pIEventObj.AltKey;
      bool isArrow = (pIEventObj.keyCode == (int)System.Windows.Forms.Keys.Up)
                    || (pIEventObj.keyCode == (int)System.Windows.Forms.Keys.Down)
                    || (pIEventObj.keyCode == (int)System.Windows.Forms.Keys.Left)
                    || (pIEventObj.keyCode == (int)System.Windows.Forms.Keys.Right);
      return isShift && isArrow;
    }

    /// <summary>
    /// Runs on key up. For Shift+arrow it locks selection notifications and asks the keyboard
    /// selector to extend the cell range. A built range cancels the key so MSHTML does not also
    /// move the caret; otherwise the lock is lifted at once. After Shift is released while keyboard
    /// selection is active, the lock is lifted so the pending selection handlers run.
    /// </summary>
    private int ProcessCustomSelectionFromKeyboard(IHTMLEventObj pIEventObj)
    {
      int retVal = (int)ReturnValue.ActionContinue;

      if (IsKeyboardCustomSelection(pIEventObj))
      {
        _editor.LockSelectionChanged();
        bool isSelected = _keyboardTableSelection.SelectCellsRange(pIEventObj);
        if (!isSelected)
        {
          UnlockSelectionChanged(true);
        }

        retVal = isSelected ? (int)ReturnValue.ActionCancel : (int)ReturnValue.ActionContinue;
      }

      if (_keyboardTableSelection.IsActive && !pIEventObj.ShiftKey)
      {
        // there could be a recursive call of this method so first unlock the selection
        UnlockSelectionChanged(true);
      }

      return retVal;
    }

    /// <summary>
    /// Runs on key down for keys other than Shift+arrow and collapses an existing cell selection
    /// back to ordinary editing. Up, Left, letters, digits and Space go to the first selected cell,
    /// and Right and Down go to the last. The selection is cleared and the visualizer refreshed
    /// before the text range is selected. Up and Left are then cancelled, while typing, Right and
    /// Down pass on to the editor; other keys leave the selection in place.
    /// </summary>
    private int ResetCustomSelectionFromKeyboard(IHTMLEventObj pIEventObj)
    {
      int retVal = (int)ReturnValue.ActionContinue;

      if (IsKeyboardCustomSelection(pIEventObj))
      {
        // this should not occur
        return retVal;
      }

      if (_customSelection.IsEmpty)
      {
        // nothing to do
        return retVal;
      }

      bool upLeftOrAlnum = (pIEventObj.keyCode == (int)System.Windows.Forms.Keys.Up)
                        || (pIEventObj.keyCode == (int)System.Windows.Forms.Keys.Left);
      bool downOrRight = (pIEventObj.keyCode == (int)System.Windows.Forms.Keys.Right)
                      || (pIEventObj.keyCode == (int)System.Windows.Forms.Keys.Down);
      bool modifiersIgnored = !pIEventObj.ShiftKey && !pIEventObj.CtrlKey && !pIEventObj.AltKey;
      // The no-modifier condition binds only to the A–Z range. Digits, numpad digits and Space
      // count whatever modifiers are held.
      bool alnum = (modifiersIgnored && (pIEventObj.keyCode >= (int)System.Windows.Forms.Keys.A
                                        && pIEventObj.keyCode <= (int)System.Windows.Forms.Keys.Z))
                                       || (pIEventObj.keyCode >= (int)System.Windows.Forms.Keys.D0
                                          && pIEventObj.keyCode <= (int)System.Windows.Forms.Keys.D9)
                                       || (pIEventObj.keyCode >= (int)System.Windows.Forms.Keys.NumPad0
                                          && pIEventObj.keyCode <= (int)System.Windows.Forms.Keys.NumPad9)
                                       || (pIEventObj.keyCode == (int)System.Windows.Forms.Keys.Space);

      List<IHTMLElement> elems = _customSelection.SelectedElements;
      IHTMLElement selectionBoundaryElem = null;
      if (upLeftOrAlnum || alnum)
      {
        selectionBoundaryElem = elems[0];  // first table cell
      }
      else if (downOrRight)
      {
        selectionBoundaryElem = elems[elems.Count - 1];  // last table cell
      }

      if (selectionBoundaryElem != null)
      {
        // select the boundary cell's content depending on the key pressed
        IHTMLBodyElement bodyElement = _browser.Document.body as IHTMLBodyElement;
        IHTMLTxtRange textRange = bodyElement.createTextRange();
        Common.ReleaseComObject(bodyElement);
        textRange.moveToElementText(selectionBoundaryElem);

        if (upLeftOrAlnum)
        {
          // Up or Left puts the caret at the start of the cell and Right or Down at its end.
          // Letters and digits leave the range uncollapsed, so the whole content of the first cell
          // stays selected.
          textRange.collapse(true);
        }
        else if (downOrRight)
        {
          textRange.collapse(false);
        }

        _keyboardTableSelection.IsActive = false;
        _customSelection.Clear();
        _tableSelectionVisualizer.ProcessSimpleSelectionChanged();

        textRange.select();
        Common.ReleaseComObject(textRange);

        retVal = (alnum || downOrRight) ? (int)ReturnValue.ActionContinue : (int)ReturnValue.ActionCancel;
      }

      return retVal;
    }

    /// <summary>
    /// Empties every selected cell in the XML document, matched by element id, and gives each one a
    /// single paragraph holding a non-breaking space, all in one editor transaction. Cells with no
    /// matching XML element are skipped. After the commit, mouse and keyboard selection are ended
    /// and the caret moves to the first emptied cell. The method returns ActionCancel so MSHTML
    /// does not also handle Delete; a failure before the commit rolls back and lets the key
    /// continue.
    /// </summary>
    private int DeleteTableCellsRangeContent()
    {
      _editor.BeginTransaction(StringResources.sTransactionDeleteTableCellsRangeContent);
      try
      {
        List<IHTMLElement> rangeElems = _customSelection.SelectedElements;
        XmlElement firstCell = null;
        foreach (IHTMLElement currentElem in rangeElems)
        {
          if (currentElem is IHTMLTableCell)
          {
            XmlElement cell = C1.Win.Xhtml.Common.GetXmlElementById(_editor.Document, currentElem.id);
            if (cell != null)
            {
              if (firstCell == null)
              {
                firstCell = cell;
              }

              // Children are removed from the end so the remaining indices stay valid.
              for (int i = cell.ChildNodes.Count - 1; i >= 0; --i)
              {
                cell.RemoveChild(cell.ChildNodes[i]);
              }

              // The paragraph is created in the cell's namespace so that it matches the
              // surrounding elements.
              XmlElement p = _editor.Document.CreateElement("p", cell.NamespaceURI);
              p.AppendChild(_editor.Document.CreateTextNode(Common.NBSP));
              cell.AppendChild(p);
            }
          }
        }

        _mouseTableSelection.Clear();
        _keyboardTableSelection.IsActive = false;

        _editor.CommitTransaction();

        // move the selection to the first deleted cell
        if (firstCell != null)
        {
          try
          {
            // Selecting the paragraph node and then its text, collapsed to the start, leaves the
            // caret at the start of the first emptied cell.
            Range range = new Range(_editor);
            range.MoveToNode(firstCell.FirstChild);
            range.Select();
            range.MoveToNodeText(firstCell.FirstChild);
            range.Collapse(true);
            range.Select();
          }
          catch // documentFromRange can throw an exception
          {}
        }
        return (int)ReturnValue.ActionCancel;
      }
      catch
      {
        _editor.RollbackTransaction();
        return (int)ReturnValue.ActionContinue;
      }
    }

    /// <summary>
    /// Runs IDM_OVERRIDE_CURSOR on the document only when the value changes. This switches MSHTML's
    /// own cursor handling off or back on, so the cursor set by SetCurrentCursor is the one shown
    /// during a gesture.
    /// </summary>
    private bool IsCursorOverride
    {
      get
      {
        return _isCursorOverride;
      }
      set
      {
        if (_isCursorOverride != value)
        {
          _isCursorOverride = value;
          Common.ExecuteCommand(_browser.Document, MSHTML_COMMAND_IDS.IDM_OVERRIDE_CURSOR, _isCursorOverride);
        }
      }
    }

    /// <summary>
    /// Unlock selection changed. It also performs all logic needed for simple selection change - table
    /// selection visualization e.g.
    /// </summary>
    /// <param name="handleSelectionChanged">true if this method should call MarkupEditor.UnlockSelectionChanged
    /// (so that the proper event handlers are invoked)
    /// false if this method should not call MarkupEditor.UnlockSelectionChanged (because the calling method
    /// performs that dutty)</param>
    private void UnlockSelectionChanged(bool handleSelectionChanged)
    {
      if (handleSelectionChanged)
      {
        _editor.UnlockSelectionChanged();
      }
      else
      {
        // On the false path OnSimpleSelectionChanged is detached for the unlock, so the visualizer
        // is not refreshed by it. The finally block reattaches the handler even if the unlock
        // throws.
        _editor.SelectionChanged -= OnSimpleSelectionChanged;
        try
        {
          _editor.UnlockSelectionChanged();
        }
        finally
        {
          _editor.SelectionChanged += OnSimpleSelectionChanged;
        }
      }
    }

    #endregion

    #region ** Event Handler
    /// <summary>
    /// A drop ends any gesture in progress: the state returns to Nothing and the cursor override is
    /// turned off.
    /// </summary>
    private void OnBrowserBeforeDrop(object sender, NotifyDropEventArgs e)
    {
      if (_state != EditState.Nothing)
      {
        _state = EditState.Nothing;
        IsCursorOverride = false;
      }
    }
    /// <summary>
    /// Attaches the slider behaviour to the body of each newly loaded document and keeps the
    /// returned cookie on the slider. It runs on every load because the behaviour belongs to that
    /// document's body.
    /// </summary>
    private void _browser_OnDocumentLoaded(object sender, EventArgs e)
    {
      IHTMLElement2 bodyElem = _browser.Document.body as IHTMLElement2;
      if (bodyElem != null)
      {
        object obj = _tableSliderBehavior;
        _tableSliderBehavior.Cookie = bodyElem.addBehavior("TableSlider", ref obj);
      }
    }

    /// <summary>
    /// Finishes the gesture started on mouse down, using the release position. A range selection
    /// builds the rectangle from the pressed cell to the release cell, or clears it when both are
    /// the same cell. Column and row selections take their final extent, and width states apply the
    /// resize. With no gesture, Shift selects from the mouse selector's FirstCell to the clicked
    /// cell, Ctrl adds the clicked cell (and FirstCell if it is not highlighted), and a plain click
    /// clears the selection.
    /// </summary>
    private void OnDocumentMouseUp(IHTMLEventObj e)
    {
      _currX = e.X;
      _currY = e.Y;
      if (_state == EditState.RangeSelection)
      {
        _state = EditState.Nothing;

        IHTMLTableCell startCell = _currentCell as IHTMLTableCell;
        IHTMLTableCell endCell = e.SrcElement as IHTMLTableCell;
        if (endCell == null)
          endCell = GetTableCellElement(e.SrcElement) as IHTMLTableCell;

        // Locked here and unlocked by PreHandleEvent after this method returns.
        _editor.LockSelectionChanged();

        if (startCell != endCell && startCell != null && endCell != null)
        {
          _mouseTableSelection.Clear();
          _mouseTableSelection.SelectRectRange(startCell, endCell);
        }
        else if (startCell == endCell)
        {
          _mouseTableSelection.Clear();
        }
        if (endCell != null && !object.ReferenceEquals(endCell, e.SrcElement))
          Common.ReleaseComObject(endCell);
      }
      else if (_state == EditState.ColumnSelection)
      {
        _mouseTableSelection.SelectColumns(_initialX, _initialY, _currX, e.CtrlKey);
      }
      else if (_state == EditState.RowSelection)
      {
        _mouseTableSelection.SelectRows(_initialX, _initialY, _currY, e.CtrlKey);
      }
      else if (_state == EditState.ChangeColumnWidth)
      {
        ChangeTableColumnWidth(e.X);
      }
      else if (_state == EditState.ChangeTableWidth)
      {
        ChangeTableWidth(e.X);
      }
      else if (e.ShiftKey || e.CtrlKey)
      {
        if (_state == EditState.Nothing)
        {
          _editor.LockSelectionChanged();
          if (e.ShiftKey)
          {
            IHTMLTableCell endCell = GetTableCellElement(e.SrcElement) as IHTMLTableCell;
            _mouseTableSelection.Clear();
            if (_mouseTableSelection.FirstCell != null && endCell != null)
            {
              _mouseTableSelection.SelectRectRange(_mouseTableSelection.FirstCell, endCell);
            }
            if (endCell != null && !object.ReferenceEquals(endCell, e.SrcElement))
              Common.ReleaseComObject(endCell);
          }
          else if (e.CtrlKey)
          {
            if (_mouseTableSelection.FirstCell != null && !_mouseTableSelection.IsHighlight(_mouseTableSelection.FirstCell))
            {
              _mouseTableSelection.SelectElement(_mouseTableSelection.FirstCell as IHTMLElement);
            }
            if (e.SrcElement != null)
            {
              IHTMLElement endCell = GetTableCellElement(e.SrcElement);
              if (endCell != null)
              {
                _mouseTableSelection.SelectElement(endCell);
                if (!object.ReferenceEquals(endCell, e.SrcElement))
                  Common.ReleaseComObject(endCell);
              }
            }
          }
        }
      }
      else
        _mouseTableSelection.Clear();
    }

    /// <summary>
    /// Handles three cases. A left-button drag with no table gesture is an ordinary text selection:
    /// it shows Text over tables and restores IBeam once after leaving them. Hovering with the
    /// button up chooses the cursor for what lies under the pointer. An active gesture updates the
    /// live selection or keeps the resize cursor.
    /// </summary>
    private void OnDocumentMouseMove(IHTMLEventObj e)
    {
      _currX = e.X;
      _currY = e.Y;
      if (_state == EditState.Nothing && _isLeftBottonDown)
      {
        if (_isSpecialElementSelected) 
          return;

        IHTMLElement element = GetTableElement(e.SrcElement);
        if (element != null)
        {
          SetCurrentCursor(CursorType.Text);
          if (!object.ReferenceEquals(element, e.SrcElement))
            Common.ReleaseComObject(element);

          _isCursorOverTable = true;
        }
        else if (_isCursorOverTable)
        {
          SetCurrentCursor(CursorType.IBeam);
          _isCursorOverTable = false;
        }
        return;
      }
      else if (_state == EditState.Nothing && !_isLeftBottonDown)
      {
        IHTMLElement elem = e.SrcElement;

        // branch to determine if cursor is over a table
        if (elem is IHTMLTable)
        {
          object val = elem.getAttribute("cellspacing", 0);
          int cellSpacing = val != null ? Convert.ToInt32(val) : 2;

          // A hit on the table element means the pointer is in the gap between cells. Probing
          // cellspacing pixels to the left finds the cell on the left side of that gap, and its
          // position decides which width cursor to show.
          IHTMLElement currElem = _browser.Document.elementFromPoint(_currX - cellSpacing, _currY);

          // determine if the cursor is over the last column
          if (currElem is IHTMLTableCell)
          {
            bool isLastColumnCell = IsLastColumnCell(currElem);
            SetCurrentCursor(isLastColumnCell ? CursorType.ChangeTableWidth : CursorType.ChangeColumnWidth);
          }

          // table frame
          else
            SetCurrentCursor(CursorType.Arrow);

          Common.ReleaseComObject(currElem);
          return;
        }
        // branch to deterime if cursor is over a cell
        else if (elem is IHTMLTableCell)
        {
          // determine if the cursor is over the current cell.
          ProcessCursorInsideCell(elem, e.CtrlKey || e.ShiftKey);
          return;
        }
        
        // branch to deterime if cursor is over an element object that is inside table cell
        else
        {
          IHTMLElement cell = GetTableCellElement(elem);
          if (cell is IHTMLTableCell)
          {
            // determine if the cursor is over the current cell.
            ProcessCursorInsideCell(cell, e.CtrlKey || e.ShiftKey);
            Common.ReleaseComObject(cell);
            return;
          }
        }
      }
      else
      {
        // During a range drag the rectangle is rebuilt on every move, between the pressed cell and
        // the cell under the pointer. Moving inside the pressed cell changes nothing.
        IHTMLTableCell endCell;
        IHTMLTableCell startCell = _currentCell as IHTMLTableCell;
        if (_state == EditState.RangeSelection)
        {
          endCell = GetTableCellElement(e.SrcElement) as IHTMLTableCell;

          if (endCell != startCell && endCell != null && startCell != null)
          {
            _mouseTableSelection.Clear();
            _mouseTableSelection.SelectRectRange(endCell, startCell);

            SetCurrentCursor(CursorType.Text);
            return;
          }
        }
        else if (_state == EditState.ColumnSelection)
        {
          _mouseTableSelection.SelectColumns(_initialX, _initialY, _currX, e.CtrlKey);
          SetCurrentCursor(CursorType.ArrowDown);
          return;
        }
        else if (_state == EditState.RowSelection)
        {
          _mouseTableSelection.SelectRows(_initialX, _initialY, _currY, e.CtrlKey);
          SetCurrentCursor(CursorType.ArrowRight);
          return;
        }
        else if (_state == EditState.ChangeColumnWidth)
        {
          SetCurrentCursor(CursorType.ChangeColumnWidth);
          return;
        }
        else if (_state == EditState.ChangeTableWidth)
        {
          SetCurrentCursor(CursorType.ChangeTableWidth);
        }
      }
    }

    /// <summary>
    /// Classifies a left press. A Shift press returns at once and keeps the earlier state, so mouse
    /// up can extend from FirstCell. A press on img, object, input or iframe is marked special and
    /// skipped. In a cell, the right edge starts a resize, the top edge of a first-row cell starts
    /// a column selection, and the left edge of a first-column cell starts a row selection.
    /// Otherwise it starts a range selection, unless Ctrl is held. A press outside any cell leaves
    /// the state Nothing.
    /// </summary>
    private void OnDocumentMouseDown(IHTMLEventObj e)
    {
      if (e.ShiftKey)
      {
        return;
      }
      _state = EditState.Nothing;

      // Save cursor position
      _currX = _initialX = e.X;
      _currY = _initialY = e.Y;

      string tagName = (e.SrcElement != null) ? e.SrcElement.tagName.ToLowerInvariant() : string.Empty;

      _isSpecialElementSelected = (tagName == "img" || tagName == "object" || tagName == "input" || tagName == "iframe");
      if(_isSpecialElementSelected) return;

      SetCurrentCell();

      if (_currentCell != null) 
      {
        // The previous press's rectangle is released before it is replaced.
        if (_currentCellRect != null)
          Common.ReleaseComObject(_currentCellRect);

        _currentCellRect = GetElementRect(_currentCell);

        IHTMLTableCell cell = _currentCell as IHTMLTableCell;
        IHTMLTableRow row = _currentCell.parentElement as IHTMLTableRow;
        // determine a column resize cursor.
        if (_currX >= (_currentCellRect.right - _tolerance))
        {
          bool isLastColumnCell = IsLastColumnCell(_currentCell);
          if (isLastColumnCell)
          {
            _state = EditState.ChangeTableWidth;
            SetCurrentCursor(CursorType.ChangeTableWidth);
          }
          else
          {
            _state = EditState.ChangeColumnWidth;
            SetCurrentCursor(CursorType.ChangeColumnWidth);
          }
        }

        // determine an all columns selection cursor.
        else if (_currY <= (_currentCellRect.top + _tolerance) && row.rowIndex == 0)
        {
          _state = EditState.ColumnSelection;
          _editor.LockSelectionChanged();
          // Start and end X are equal here, so the selection begins with the single column under
          // the pointer.
          _mouseTableSelection.SelectColumns(_currX, _currY, _currX, e.CtrlKey);
          SetCurrentCursor(CursorType.ArrowDown);
        }

        // determine a row selection cursor.
        else if (_currX <= (_currentCellRect.left + _tolerance) && cell.cellIndex == 0)
        {
          _state = EditState.RowSelection;
          _editor.LockSelectionChanged();
          // Start and end Y are equal here, so the selection begins with the single row under the
          // pointer.
          _mouseTableSelection.SelectRows(_currX, _currY, _currY, e.CtrlKey);
          SetCurrentCursor(CursorType.ArrowRight);
        }

        // default
        else
        {
          if (!e.CtrlKey)
          {
            _state = EditState.RangeSelection;
            _mouseTableSelection.FirstCell = cell;
          }

          // A plain click always locks notifications, while a Ctrl-click locks only when cells are
          // already selected. Mouse up then lifts the lock.
          if (!e.CtrlKey ||  _customSelection.SelectedElements.Count > 0)
          {
            _editor.LockSelectionChanged();
          }
        }

        Common.ReleaseComObject(row);
      }
    }

    /// <summary>
    /// Passes the new set of selected cells to the visualizer.
    /// </summary>
    private void OnCustomSelectionChanged(object sender, CustomSelectionChangeEventArgs e)
    {
      _tableSelectionVisualizer.ProcessCustomSelectionChanged(e.SelectedElements);
    }

    /// <summary>
    /// Refreshes the table highlighting after ordinary selection changes in design mode. It is
    /// skipped while a keyboard range is being built.
    /// </summary>
    private void OnSimpleSelectionChanged(object sender, EventArgs e)
    {
      if (_editor.Mode == EditorMode.Design && !_keyboardTableSelection.IsActive)
      {
        _tableSelectionVisualizer.ProcessSimpleSelectionChanged();
      }
    }
    /// <summary>
    /// Drops the cell selection when the browser selection moves into a different table from the
    /// one holding the first selected cell. The table under the event's client point is used for
    /// the comparison, and two null lookups (both outside any table) count as the same table.
    /// </summary>
    private void OnBrowserSelectionChanged(object sender, HtmlEventEventArgs e)
    {
      if(!_customSelection.IsEmpty)
      {
        IHTMLElement custElement = null;
        foreach(IHTMLElement el in _customSelection.SelectedElements)
        {
          custElement = el;
          break;
        }

        IHTMLElement custTableElem = GetTableElement(custElement);
        IHTMLElement pointElem = _browser.Document.elementFromPoint(e.HTMLEventObj.ClientX, e.HTMLEventObj.ClientY);
        IHTMLElement selTableElem = GetTableElement(pointElem);

        bool diffTable = false;
        if(!object.ReferenceEquals(custTableElem, selTableElem))
          diffTable = true;

        if (!object.ReferenceEquals(pointElem, selTableElem))
          Common.ReleaseComObject(pointElem);
        if (custTableElem != null)
          Common.ReleaseComObject(custTableElem);
        if (selTableElem != null)
          Common.ReleaseComObject(selTableElem);

        if(e == null | diffTable)
          _customSelection.Clear();

      }
    }
    /// <summary>
    /// Refreshes the table highlighting after document edits in design mode, under the same
    /// keyboard-range guard as OnSimpleSelectionChanged.
    /// </summary>
    private void OnDocumentChanged(object sender, EventArgs e)
    {
      if (_editor.Mode == EditorMode.Design && !_keyboardTableSelection.IsActive)
      {
        _tableSelectionVisualizer.ProcessSimpleSelectionChanged();
      }
    }
    #endregion

    #region IHTMLEditDesigner Members

    /// <summary>
    /// MSHTML calls this before its own event handling, and the return value decides whether that
    /// default handling continues. For a left press the method marks the button down, overrides the
    /// cursor for any gesture and turns the slider on only for width drags. Any exception is
    /// swallowed, and the result stays ActionContinue unless it was already changed.
    /// </summary>
    int IHTMLEditDesigner.PreHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
    {
      int retVal = (int)ReturnValue.ActionContinue;
      try
      {
        // mouse down && left button pressed?
        if (inEvtDispId == (int)DispId.MouseDown && pIEventObj.Button == 1)
        {
          OnDocumentMouseDown(pIEventObj);

          _isLeftBottonDown = true;
          IsCursorOverride = (_state != EditState.Nothing);
          bool bNeedsSliderAction = (_state == EditState.ChangeColumnWidth || _state == EditState.ChangeTableWidth);

          // Do an action with the slider based on the editor state.
          _tableSliderBehavior.IsActive = bNeedsSliderAction;

          // The press is cancelled for every gesture except a range selection, and also when it
          // lands directly on a table element, so that MSHTML does not start its own selection
          // there.
          retVal = ((_state != EditState.Nothing && _state != EditState.RangeSelection) || pIEventObj.SrcElement is IHTMLTable) ? (int)ReturnValue.ActionCancel : (int)ReturnValue.ActionContinue;
        }

        // mouse move
        else if (inEvtDispId == (int)DispId.MouseMove)
        {
          OnDocumentMouseMove(pIEventObj);
          // Slider coordinates follow every move except during a drag that began on a special
          // element.
          if(!(_isSpecialElementSelected && _isLeftBottonDown))
          {
            SetSliderCoordinate(pIEventObj);
          }
        }

        // mouse up && left button pressed?
        else if (inEvtDispId == (int)DispId.MouseUp && pIEventObj.Button == 1)
        {
          // The slider and keyboard range mode end before the release is handled.
          _tableSliderBehavior.IsActive = false;
          _keyboardTableSelection.IsActive = false;

          try
          {
            OnDocumentMouseUp(pIEventObj);
          }
          finally
          {
            _isLeftBottonDown = false;
            IsCursorOverride = false;
            // This is read before the state is reset below. Column and row selections unlock
            // without triggering OnSimpleSelectionChanged.
            bool handleSelectionChanged = _state != EditState.ColumnSelection && _state != EditState.RowSelection;
            // Reset post-operation state.
            if (_currentCell != null)
            {
              _state = EditState.Nothing;
              SetCurrentCursor(CursorType.Arrow);
            }

            // Lifts the lock taken on mouse down or mouse up, even when OnDocumentMouseUp threw.
            UnlockSelectionChanged(handleSelectionChanged);
          }
        }

        // mouse down && right button pressed?
        else if (inEvtDispId == (int)DispId.MouseDown && pIEventObj.Button == 2)
        {
          retVal = 0;
        }

        // mouse up && right button pressed
        else if (inEvtDispId == (int)DispId.MouseUp && pIEventObj.Button == 2)
        {
          // Allow "Cut/Paste" context menu to appear over table.
          retVal = 1;
        }
      }
      catch { }

      return retVal;
    }

    /// <summary>
    /// No work is done after MSHTML's own handling; the event always continues.
    /// </summary>
    int IHTMLEditDesigner.PostHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
    {
      return (int)ReturnValue.ActionContinue;
    }

    /// <summary>
    /// Key up goes to Shift+arrow range extension. On key down, Delete without Alt, with cells
    /// selected, empties those cells, and every other key may collapse the cell selection.
    /// </summary>
    int IHTMLEditDesigner.TranslateAccelerator(int inEvtDispId, IHTMLEventObj pIEventObj)
    {
      int retVal = (int)ReturnValue.ActionContinue;
      if (inEvtDispId == (int)DispId.KeyUp)
      {
        retVal = ProcessCustomSelectionFromKeyboard(pIEventObj);
      }
      else if (inEvtDispId == (int)DispId.KeyDown)
      {
        if (!pIEventObj.AltKey && pIEventObj.keyCode == (int)System.Windows.Forms.Keys.Delete && !_customSelection.IsEmpty)
        {
          // Kept off while the cells are emptied and turned back on in finally, even if the
          // deletion throws.
          _editor.Selection.UseRestoreTableSelection = false;
          try
          {
            retVal = DeleteTableCellsRangeContent();
          }
          finally
          {
            _editor.Selection.UseRestoreTableSelection = true;
          }
        }
        else
        {
          retVal = ResetCustomSelectionFromKeyboard(pIEventObj);
        }
      }

      return retVal;
    }

    /// <summary>
    /// Editor notifications are not used here; the event always continues.
    /// </summary>
    int IHTMLEditDesigner.PostEditorEventNotify(int inEvtDispId, IHTMLEventObj pIEventObj)
    {
      return (int)ReturnValue.ActionContinue;
    }
    #endregion

    /// <summary>
    /// Selects cells given as XML nodes by looking up each node's id attribute in the HTML
    /// document. Nodes without an id, or with no matching element, are skipped. The selection
    /// change runs under a notification lock that is lifted without OnSimpleSelectionChanged, so
    /// only the custom-selection handler updates the visualizer.
    /// </summary>
    public void SelectCells(List<XmlNode> cells)
    {
      IHTMLDocument3 doc = _browser.Document as IHTMLDocument3;

      List<IHTMLElement> selectedCells = new List<IHTMLElement>();
      for (int i = 0; i < cells.Count; i++)
      {
        XmlAttribute id = cells[i].Attributes["id"];
        if (id != null)
        {
          IHTMLElement elem = doc.getElementById(id.Value);
          if (elem != null)
          {
            selectedCells.Add(elem);
          }
        }
      }
      doc = null;
      _editor.LockSelectionChanged();
      try
      {
        _customSelection.SelectElements(selectedCells);
      }
      finally
      {
        UnlockSelectionChanged(false);
      }
    }

    /// <summary>
    /// Empties the shared cell selection, which raises its change event for the visualizer.
    /// </summary>
    internal void ClearCustomSelection()
    {
      _customSelection.Clear();
    }

  }

}
