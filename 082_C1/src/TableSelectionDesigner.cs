/*
 * Turns MSHTML edit-designer events into table editing: dragging a cell's right border resizes a
 * column or table, pressing at the top or left edge of a first cell selects whole lines, and plain
 * drags or Shift and Ctrl clicks select cell ranges. PreHandleEvent routes presses, moves and
 * releases to OnMouseDown, which picks a DragMode and caches the cell, then to OnMouseMove for
 * cursors and live selection, then to OnMouseUp, which applies the result. TranslateAccelerator
 * applies Delete and arrow keys to the selected cells. HighlightManager holds those cells for
 * CellSelector and KeyboardCellNavigator, and TableHighlighter mirrors them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using C1.Win.NormeRel;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.NormeRel.Resources;
using C1.Win.NormeRel.Internal;

//Allows editing content in tables using the mouse.
internal class TableSelectionDesigner : IDisposable, IHTMLEditDesigner
{
	/// <summary>
	/// Dispatch ids compared against dispId in PreHandleEvent and TranslateAccelerator to tell key
	/// and mouse events apart.
	/// </summary>
	private const int DispIdKeyDown = -602;
	private const int DispIdKeyUp = -604;
	private const int DispIdMouseDown = -605;
	private const int DispIdMouseMove = -606;
	private const int DispIdMouseUp = -607;

	private NormeRel editor;
	private C1WebBrowserBase browser;
	/// <summary>
	/// Measured in pixels. With a cell whose right edge is at 200, any X of 195 or more counts as
	/// the resize zone.
	/// </summary>
	private int borderSensitivity = 5; //defines the sensitivity of the mouse to the borders of the cells
	private IHTMLElement currentCell = null; //cell under mouse pointer
	/// <summary>
	/// Captured in OnMouseDown and used by ResizeColumn as the column's original extent. It is
	/// released and replaced on each new press over a cell.
	/// </summary>
	private IHTMLRect currentCellRect; // Bounding box of cell under the mouse
	/// <summary>
	/// Chosen once per press by OnMouseDown and read by OnMouseMove and OnMouseUp. It is reset to
	/// None after a mouse-up when a cell was found at the press, and also by a drop.
	/// </summary>
	private enum DragMode { None, ResizeColumn, ResizeTable, SelectRow, SelectColumn, SelectCells };
	private DragMode dragMode = DragMode.None; //mouse state
	private int mouseX, mouseY; //current X,Y position
	/// <summary>
	/// Set only by a left press without Shift. Row and column drags pass them to CellSelector as
	/// the fixed start of the line selection.
	/// </summary>
	private int downX, downY; //position where the mouse has been depressed
	/// <summary>
	/// Attached to the body as a behavior in OnDocumentReady. It is visible only while a resize
	/// drag is active, and its offsets are updated on every mouse move.
	/// </summary>
	private DashedLinePainter slider; //simple behavior that handles mouse events
	private HighlightManager highlightManager; //manages selection of cells
	private CellSelector cellSelector; //manages actions that can be performed on tables and thier cells
	private KeyboardCellNavigator keyboardNavigator; //keyboard handler
	private TableHighlighter tableHighlighter; //highlights the selected table
	private bool showSideBar; //Indicates wheter the table side-bar should shown - used when selecting a column/row
	private bool isMouseDown; // Whether the mouse button is pressed
	/// <summary>
	/// Recomputed on each press. While the button stays down over such an element, OnMouseMove does
	/// nothing and the slider line is not moved.
	/// </summary>
	private bool overNonFocusable; // Whether the MouseMove is over an non-focus-able element (img etc..)
	/// <summary>
	/// Set when a pressed drag enters a table, so that the next move outside any table restores the
	/// IBeam cursor exactly once.
	/// </summary>
	private bool textCursorSet; //Whether the cursor has been setto text.
	/// <summary>
	/// Mapped to a concrete Cursor by SetCursor. The custom entries are built from embedded
	/// resource handles.
	/// </summary>
	private enum CursorType : int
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
	/// highlightManager must be built before CellSelector and KeyboardCellNavigator, because both
	/// are constructed with it. Its SelectionChanged feeds TableHighlighter. Dispose detaches the
	/// same editor and browser handlers.
	/// </summary>
	public TableSelectionDesigner(NormeRel owner)
	{
		editor = owner;
		editor.SelectionChanged += new EventHandler(this.OnEditorSelectionChanged);
		editor.DocumentChanged += new EventHandler(OnEditorDocumentChanged);
		browser = editor.DesignBrowser;
		browser.DocumentReady += new EventHandler(OnDocumentReady);
		browser.BeforeDrop += new BeforeDropEventHandler(OnBrowserBeforeDrop);
		browser.HtmlEventRaised += new HtmlEventEventHandler(OnBrowserHtmlEvent);
		currentCell = null;
		currentCellRect = null;
		this.dragMode = DragMode.None;
		this.slider = new DashedLinePainter();
		this.slider.Horizontal = false;
		this.highlightManager = new HighlightManager(browser);
		this.highlightManager.SelectionChanged += new SelectionTrackerHandler(this.OnHighlightSelectionChanged);
		this.cellSelector = new CellSelector(browser, highlightManager);
		this.keyboardNavigator = new KeyboardCellNavigator(browser, highlightManager);
		this.tableHighlighter = new TableHighlighter(browser);
		this.showSideBar = false;
		this.isMouseDown = false;
		this.overNonFocusable = false;
		this.textCursorSet = false;
	}

	/// <summary>
	/// Releases the cached cell COM objects, disposes the helpers, then unhooks the handlers the
	/// constructor added. Unsubscribing with a new delegate works because delegates to the same
	/// method and target compare equal. The instance cannot be used afterwards, since browser and
	/// editor are set to null.
	/// </summary>
	public void Dispose()
	{
		if (currentCell != null)
			ComHelper.ReleaseComObject(currentCell);
		if (currentCellRect != null)
			ComHelper.ReleaseComObject(currentCellRect);
		slider.Dispose();
		tableHighlighter.Dispose();
		keyboardNavigator.Dispose();
		highlightManager.SelectionChanged -= new SelectionTrackerHandler(this.OnHighlightSelectionChanged);
		highlightManager.Dispose();
		if (browser != null)
		{
			browser.DocumentReady -= new EventHandler(OnDocumentReady);
			browser.BeforeDrop -= new BeforeDropEventHandler(OnBrowserBeforeDrop);
			browser.HtmlEventRaised -= new HtmlEventEventHandler(OnBrowserHtmlEvent);
			browser = null;
		}
		editor.SelectionChanged -= new EventHandler(this.OnEditorSelectionChanged);
		editor.DocumentChanged -= new EventHandler(OnEditorDocumentChanged);
		editor = null;
	}

	/// <summary>
	/// A value outside the enum throws ArgumentOutOfRangeException. A new custom cursor is created
	/// from its resource handle on every call.
	/// </summary>
	private void SetCursor(CursorType cursorType)
	{
		switch (cursorType)
		{
			case CursorType.Text:
				browser.Cursor = new Cursor(C1.Win.NormeRel.Resources.Resources.Text.Handle);
				break;
			case CursorType.Arrow:
				browser.Cursor = Cursors.Arrow;
				break;
			case CursorType.ChangeColumnWidth:
				browser.Cursor = Cursors.VSplit;
				break;
			case CursorType.ChangeTableWidth:
				browser.Cursor = Cursors.SizeWE;
				break;
			case CursorType.AddCell:
				browser.Cursor = new Cursor(C1.Win.NormeRel.Resources.Resources.AddCell.Handle);
				break;
			case CursorType.ArrowDown:
				browser.Cursor = new Cursor(C1.Win.NormeRel.Resources.Resources.ArrowDown.Handle);
				break;
			case CursorType.ArrowRight:
				browser.Cursor = new Cursor(C1.Win.NormeRel.Resources.Resources.ArrowRight.Handle);
				break;
			case CursorType.IBeam:
				browser.Cursor = Cursors.IBeam;
				break;

			default:
				throw new ArgumentOutOfRangeException(cursorType.ToString());
		}
	}

	/// <summary>
	/// Returns only the first rectangle from getClientRects. The collection is released here, but
	/// the returned rectangle is left for the caller to release.
	/// </summary>
	private IHTMLRect GetBoundingRect(IHTMLElement element)
	{
		IHTMLRectCollection rects = (element as IHTMLElement2).getClientRects();
		try
		{
			System.Collections.IEnumerator enumerator = rects.GetEnumerator();
			enumerator.MoveNext();
			return enumerator.Current as IHTMLRect;
		}
		finally
		{
			ComHelper.ReleaseComObject(rects);
		}
	}

	//Retrieves the element position relative to the top-left corner of the document body
	private void UpdateSliderPosition(IHTMLEventObj eventObj)
	{
		// Sums offsetLeft and offsetTop up the offsetParent chain until it reaches body or null,
		// then adds the event's offset inside the source element. For example, an element at
		// offset 30 inside a parent at 100, clicked 5 pixels in, puts the line at 135.
		// Intermediate parents are released; the event's own source is not.
		int l = 0, t = 0;
		IHTMLElement e = eventObj.SrcElement;
		while (e != null && string.Compare(e.tagName, "body", true) != 0)
		{
			l += e.offsetLeft;
			t += e.offsetTop;
			IHTMLElement lastElement = e;
			e = e.offsetParent;
			if (lastElement != eventObj.SrcElement)
				ComHelper.ReleaseComObject(lastElement);
		}
		slider.LineOffset = l + eventObj.OffsetX;
		slider.HorizontalLineOffset = t + eventObj.OffsetY;
	}

	//Determines the cell under the mouse
	private void FindCellUnderMouse()
	{
		// Replaces currentCell with the cell at mouseX/mouseY, and releases the previous one
		// first.
		if (currentCell != null)
			ComHelper.ReleaseComObject(currentCell);
		currentCell = null;
		IHTMLElement element = browser.Document.elementFromPoint(mouseX, mouseY);
		if (element == null)
			currentCell = null;
		else if (element is IHTMLTableCell)
			currentCell = element;
		else if (element is IHTMLTable)
		{
			// A hit on the table itself means the pointer is in the spacing between cells. The
			// code therefore probes 2×cellspacing pixels to the left to find the cell whose border
			// is being grabbed. With no attribute, spacing is taken as 2, so the probe lands 4
			// pixels left.
			object ob = element.getAttribute("cellspacing", 0);
			int spacing = ob == null ? 2 : Convert.ToInt32(ob);
			IHTMLElement cell = browser.Document.elementFromPoint(mouseX - 2 * spacing, mouseY);
			currentCell = cell is IHTMLTableCell ? cell : null;
			if (cell != currentCell)
				ComHelper.ReleaseComObject(cell);
		}
		else
			currentCell = GetParentCell(element);

		// The hit element is released unless it became currentCell, which must stay alive until
		// the next call or Dispose.
		if (element != currentCell)
			ComHelper.ReleaseComObject(element);
	}

	/// <summary>
	/// Walks parentElement upward and returns the element itself if it is already a table. It
	/// returns null for null input or when no table encloses the element. Intermediate ancestors
	/// are released but the starting element never is, so the caller owns the result only when it
	/// differs from the input.
	/// </summary>
	private IHTMLElement GetParentTable(IHTMLElement element)
	{
		IHTMLElement current = element;
		while (current != null && !(current is IHTMLTable))
		{
			IHTMLElement old = current;
			current = current.parentElement;
			if (old != element)
				ComHelper.ReleaseComObject(old);
		}
		return current;
	}

	//returns the first parent of the specified element which is a table cell.
	private IHTMLElement GetParentCell(IHTMLElement element)
	{
		// Uses the same walk and release rule as GetParentTable, but stops at the first table
		// cell.
		IHTMLElement current = element;
		while (current != null && !(current is IHTMLTableCell))
		{
			IHTMLElement old = current;
			current = current.parentElement;
			if (old != element)
				ComHelper.ReleaseComObject(old);
		}
		return current;
	}

	/// <summary>
	/// Runs at mouse-up with the release X and does nothing if the pointer never moved from the
	/// press point. The new width is the distance from the cell's left edge, at least 1. It is
	/// written to the col element whose span covers the cell's index, inside one undo transaction.
	/// Without a matching col, the transaction commits with no change.
	/// </summary>
	private void ResizeColumn(int x)
	{
		IHTMLTableCell cell = currentCell as IHTMLTableCell;
		if (mouseX == downX || cell == null)
			return;

		int newWidth = Math.Max(x - currentCellRect.left, 1);
		int oldWidth = Math.Max(currentCellRect.right - currentCellRect.left, 1);
		IHTMLElement table = GetParentTable(currentCell);
		browser.Editor.DesignHistory.BeginTransaction(LocalizedStrings.TransactionTableColumnResize);
		int cindex = cell.cellIndex;
		int index = 0;
		IHTMLElementCollection tagCol = (table as IHTMLElement2).getElementsByTagName("col");
		foreach (IHTMLElement col in tagCol)
		{
			int span = 1;
			object ob = col.getAttribute("span", 0);
			if (ob != null)
			{
				int.TryParse(ob.ToString(), out span);
			}
			// Cols cover consecutive index ranges: a col at index 2 with span 3 covers cells 2 to
			// 4, and the next col starts at 5. A span that does not parse makes TryParse set span
			// to 0, so that col matches nothing and does not advance index.
			if (index <= cindex && cindex <= index + span - 1)
			{
				string width = ScaleWidth(col, oldWidth, newWidth);
				col.setAttribute("width", width, 0);
				ComHelper.ReleaseComObject(col);
				break;
			}
			index += 1 + (span - 1);
			ComHelper.ReleaseComObject(col);
		}
		ComHelper.ReleaseComObject(tagCol);

		browser.Editor.DesignHistory.CommitTransaction();
		ComHelper.ReleaseComObject(table);
	}

	/// <summary>
	/// Uses the same guard as ResizeColumn, but measures the table's first client rectangle and
	/// writes the new width to the table element itself.
	/// </summary>
	private void ResizeTable(int x)
	{
		IHTMLTableCell cell = currentCell as IHTMLTableCell;
		if (mouseX == downX || cell == null)
			return;

		IHTMLElement table = GetParentTable(currentCell);
		IHTMLRect tRect = GetBoundingRect(table);
		int newWidth = Math.Max(x - tRect.left, 1);
		int oldWidth = Math.Max(tRect.right - tRect.left, 1);
		ComHelper.ReleaseComObject(tRect);
		browser.Editor.DesignHistory.BeginTransaction(LocalizedStrings.TransactionTableResize);
		string width = ScaleWidth(table, oldWidth, newWidth);
		table.setAttribute("width", width, 0);
		browser.Editor.DesignHistory.CommitTransaction();
		ComHelper.ReleaseComObject(table);
	}

	/// <summary>
	/// Returns the new pixel width as a bare number, unless the current width attribute is a
	/// percentage. In that case the percentage is scaled by newWidth/oldWidth with integer
	/// division: 50% at 400 pixels dragged to 300 gives 50*300/400 = 37%. Callers pass oldWidth of
	/// at least 1. Any exception while reading the attribute falls back to the pixel value.
	/// </summary>
	private string ScaleWidth(IHTMLElement element, int oldWidth, int newWidth)
	{
		string nval = newWidth.ToString();
		try
		{
			string val = (element.getAttribute("width", 0) ?? string.Empty).ToString();
			if (val.EndsWith("%"))
			{
				val = val.Replace("%", "");
				int wi;
				if (int.TryParse(val, out wi))
				{
					nval = string.Format("{0}%", wi * newWidth / oldWidth);
				}
			}
		}
		catch { }
		return nval;
	}

	//Determines if the specified cell is the last one in its row
	private bool IsLastCellInRow(IHTMLElement element)
	{
		// Tests only whether the cell's DOM node has a next sibling of any kind. Elements that are
		// not table cells return false.
		bool result = false;
		if (element is IHTMLTableCell)
		{
			IHTMLDOMNode cell = element as IHTMLDOMNode;
			result = cell != null ? cell.nextSibling == null : false;
		}
		return result;
	}

	//Retrieves the cursor to be show, based on the position of the cursor within a cell.
	private void UpdateCellCursor(IHTMLElement cell, bool modifierPressed)
	{
		// Tests zones in priority order: right border for table or column resize, top edge of a
		// first-row cell for ArrowDown, left edge of a row's first cell for ArrowRight, then
		// AddCell while a modifier is held, then Arrow over an already selected cell. Otherwise
		// the cursor is left unchanged. These zones match the ones OnMouseDown uses to choose a
		// DragMode.
		IHTMLRect cellRect = GetBoundingRect(cell);
		IHTMLTableCell tableCell = cell as IHTMLTableCell;
		IHTMLTableRow row = cell.parentElement as IHTMLTableRow;
		if (mouseX >= cellRect.right - borderSensitivity)
		{
			bool isLast = this.IsLastCellInRow(cell);
			this.SetCursor(isLast ? //can't be column just when it's last
				CursorType.ChangeTableWidth :
				CursorType.ChangeColumnWidth);
		}
		else if (mouseY <= cellRect.top + borderSensitivity && row.rowIndex == 0) //up
			SetCursor(CursorType.ArrowDown);
		else if (mouseX <= cellRect.left + borderSensitivity && tableCell.cellIndex == 0) //left
			SetCursor(CursorType.ArrowRight);
		else if (currentCell != null & modifierPressed)
			SetCursor(CursorType.AddCell);
		else if (this.highlightManager.SelectedElements.Contains(cell))
			SetCursor(CursorType.Arrow);
		ComHelper.ReleaseComObject(cellRect);
		ComHelper.ReleaseComObject(row);
	}

	//Determine if the key sequence wants to extend the select row/column
	private bool IsShiftArrow(IHTMLEventObj eventObj)
	{
		// True only when Shift is held without Ctrl or Alt and the key is one of the four codes
		// OnKeyDown also uses for moving.
		bool shiftOnly = ((eventObj.ShiftKey && !eventObj.CtrlKey) && !eventObj.AltKey);
		bool isArrow = (eventObj.keyCode == 38 || eventObj.keyCode == 40 || eventObj.keyCode == 37 || eventObj.keyCode == 39);
		return shiftOnly && isArrow;
	}

	/// <summary>
	/// On Shift+arrow, clears the text selection and lets KeyboardCellNavigator move the cell
	/// selection; returning 0 marks the key handled. SelectionChanged is raised when the navigator
	/// did not handle the key, and after any non-Shift key release while the navigator is active.
	/// </summary>
	private int OnKeyUp(IHTMLEventObj eventObj)
	{
		int result = 1;
		if (this.IsShiftArrow(eventObj))
		{
			editor.ClearSelection();
			bool handled = keyboardNavigator.HandleKeyDown(eventObj);
			if (!handled)
				NotifySelectionChanged(true);

			result = handled ? 0 : 1;
		}
		if (keyboardNavigator.IsActive && !eventObj.ShiftKey)
			NotifySelectionChanged(true);
		return result;
	}

	/// <summary>
	/// With cells highlighted and no Shift+arrow, turns the highlight back into a caret. Backward
	/// keys and typed characters collapse to the start of the first selected element; forward keys
	/// collapse to the end of the last one. Returning 0 for backward keys stops MSHTML's own
	/// handling, while 1 lets characters and forward keys also act at the new caret. Other keys
	/// leave the highlight alone.
	/// </summary>
	private int OnKeyDown(IHTMLEventObj eventObj)
	{
		int result = 1;
		if (this.IsShiftArrow(eventObj)) // Shift arrow
			return result;
		if (this.highlightManager.IsEmpty) // no selection
			return result;
		bool moveBackward = eventObj.keyCode == 38 || eventObj.keyCode == 37;
		bool moveForward = eventObj.keyCode == 39 || eventObj.keyCode == 40;
		// Because of the grouping, the no-modifier test applies only to letters. Digits, keypad
		// digits and space count as characters even with Shift, Ctrl or Alt held.
		bool isCharacter = (((((!eventObj.ShiftKey && !eventObj.CtrlKey) &&
			!eventObj.AltKey) &&
			eventObj.keyCode >= 65
			&& eventObj.keyCode <= 90) || //A - Z
			(eventObj.keyCode >= 48 && eventObj.keyCode <= 57) || //0 -9
			(eventObj.keyCode >= 96 && eventObj.keyCode <= 105)) || //Keypad 0 - 9
			(eventObj.keyCode == 32)); //Space
		List<IHTMLElement> selected = this.highlightManager.SelectedElements;
		IHTMLElement target = null;
		if (moveBackward || isCharacter)
			target = selected[0];
		else if (moveForward)
			target = selected[selected.Count - 1];
		if (target != null)
		{
			IHTMLBodyElement el_body = browser.Document.body as IHTMLBodyElement;
			IHTMLTxtRange range = el_body.createTextRange();
			ComHelper.ReleaseComObject(el_body);
			range.moveToElementText(target);
			if (moveBackward || isCharacter)
			{
				range.collapse(true);
			}
			else if (moveForward)
			{
				range.collapse(false);
			}
			// The navigator and highlights are reset before the range is selected, so the designer
			// leaves cell-selection mode before the caret moves.
			keyboardNavigator.IsActive = false;
			highlightManager.ClearAll();
			tableHighlighter.UpdateFromSelection();

			range.select();
			ComHelper.ReleaseComObject(range);
			result = isCharacter || moveForward ? 1 : 0;
		}
		return result;
	}

	//Deletes the content of the cells currently selected
	private int DeleteSelectedCellsContent()
	{
		// Works on the editor's XML document, not the browser DOM. Each selected cell is found by
		// id, emptied, and given one paragraph holding ComHelper.EmptyCellText, all in one undo
		// transaction. Non-cells and cells without an XML node are skipped. Success returns 0; an
		// exception rolls back and returns 1, so Delete gets default handling.
		this.editor.BeginTransaction(LocalizedStrings.TransactionDeleteTableCellsRangeContent);
		try
		{
			List<IHTMLElement> selectedElements = this.highlightManager.SelectedElements;
			XmlElement rootCell = null;
			foreach (IHTMLElement elem in selectedElements)
			{
				if (elem is IHTMLTableCell)
				{
					//Get the corresponding xml
					XmlElement goodNode = DocumentElements.FindElementById(this.editor.Document, elem.id);
					if (goodNode != null)
					{
						// The first cell that has an XML node becomes the caret target after the
						// delete.
						if (rootCell == null) rootCell = goodNode;
						//Get the xml and remove all childs
						for (int i = goodNode.ChildNodes.Count - 1; i >= 0; i--)
						{
							// Children are removed from last to first so that each removal does
							// not shift the indexes still to be visited.
							goodNode.RemoveChild(goodNode.ChildNodes[i]);
						}
						XmlElement paragraph = editor.Document.CreateElement("p", goodNode.NamespaceURI);
						paragraph.AppendChild(this.editor.Document.CreateTextNode(ComHelper.EmptyCellText));
						goodNode.AppendChild(paragraph);
					}
				}
			}

			this.cellSelector.ClearHighlights();
			keyboardNavigator.IsActive = false;
			this.editor.CommitTransaction();


			// Places the caret at the start of the first emptied cell's new paragraph after the
			// commit. Failures here are swallowed locally, so they never reach the outer catch and
			// never roll back the committed delete.
			if (rootCell != null)
			{
				try
				{
					EditorSelectionRange context = new EditorSelectionRange(this.editor);

					context.SelectNode(rootCell.FirstChild);
					context.Refresh();
					context.SelectContents(rootCell.FirstChild);
					context.Collapse(true);
					context.Refresh();
				}
				catch
				{
				}
			}
			return 0;
		}
		catch
		{
			this.editor.RollbackTransaction();
			return 1;
		}
	}

	//Indicates whether the side-bar should be enabled.
	//When the mouse is pressed over a cell, and the cursor shows that a row or column
	//will be selcted.
	//Setting this value to true, hides the markup in the bar
	private bool SideBarEnabled
	{
		get { return showSideBar; }
		set
		{
			// The command runs only when the value actually changes, so the repeated assignments
			// from PreHandleEvent do nothing extra.
			if (showSideBar != value)
			{
				showSideBar = value;
				ComHelper.ExecuteCommand(this.browser.Document, StatusCode.Value2420, showSideBar);
			}
		}
	}

	//When false, the user is making a selection, and the selection events
	//should not be passed to this designer
	private void NotifySelectionChanged(bool includeSelf)
	{
		// When includeSelf is false, this designer's own handler is detached while the event is
		// raised and restored in finally. This way TableHighlighter is not refreshed from the text
		// selection right after a line or programmatic selection.
		if (includeSelf)
			editor.RaiseSelectionChanged();
		else
		{
			editor.SelectionChanged -= new EventHandler(this.OnEditorSelectionChanged);
			try
			{
				editor.RaiseSelectionChanged();
			}
			finally
			{
				editor.SelectionChanged += new EventHandler(this.OnEditorSelectionChanged);
			}
		}
	}

	private void OnBrowserBeforeDrop(object sender, BeforeDropEventArgs e)
	{
		// A drop ends any drag in progress, so the next mouse-up applies no resize or selection,
		// and the side bar is switched off.
		if (this.dragMode != DragMode.None)
		{
			dragMode = DragMode.None;
			SideBarEnabled = false;
		}
	}

	//Code that will register our behavior - beware not to call this multiple times
	private void OnDocumentReady(object sender, EventArgs e)
	{
		// Attaches the slider as a named behavior on the new document's body and stores the cookie
		// returned by addBehavior in slider.Depth.
		IHTMLElement2 body = browser.Document.body as IHTMLElement2;
		if (body != null)
		{
			object behavior = this.slider;
			this.slider.Depth = body.addBehavior("TableSlider", ref behavior);
		}
	}

	//Perform the required actions in reaction to a mouse-up event
	private void OnMouseUp(IHTMLEventObj eventObj)
	{
		mouseX = eventObj.X;
		mouseY = eventObj.Y;

		// A plain drag selects the rectangle between the press cell and the release cell.
		// Releasing in the same cell clears the highlight. Releasing outside any cell keeps
		// whatever the last move selected.
		if (this.dragMode == DragMode.SelectCells) //free resize
		{
			this.dragMode = DragMode.None;
			IHTMLTableCell tgt = currentCell as IHTMLTableCell;
			IHTMLTableCell dst = eventObj.SrcElement as IHTMLTableCell;
			// when the mouse is released over content inside a cell, use the enclosing cell
			if (dst == null)
				dst = GetParentCell(eventObj.SrcElement) as IHTMLTableCell;
			editor.ClearSelection();
			if (tgt != dst && tgt != null && dst != null)
			{
				this.cellSelector.ClearHighlights();
				cellSelector.SelectBetweenCells(tgt, dst);
			}
			else if (tgt == dst)
			{
				this.cellSelector.ClearHighlights();
			}
			// dst is released unless it is the event's own source element.
			if (dst != null && dst != eventObj.SrcElement)
				ComHelper.ReleaseComObject(dst);
		}
		else if (this.dragMode == DragMode.SelectRow)
		{
			// Row and column drags finish with the release coordinate as the moving end, and the
			// Ctrl state is passed through to CellSelector.
			this.cellSelector.SelectColumns(downX, downY, mouseX, eventObj.CtrlKey);
		}
		else if (this.dragMode == DragMode.SelectColumn)
		{
			this.cellSelector.SelectRows(downX, downY, mouseY, eventObj.CtrlKey);
		}
		else if (this.dragMode == DragMode.ResizeColumn)
		{
			this.ResizeColumn(eventObj.X);
		}
		else if (this.dragMode == DragMode.ResizeTable)
		{
			this.ResizeTable(eventObj.X);
		}
		else if (eventObj.ShiftKey || eventObj.CtrlKey) //to skip the firstly selected cell
		{
			// A Shift-click selects from CellSelector.AnchorCell, set by the last plain press, to
			// the clicked cell. A Ctrl-click first adds the anchor to the selection if it is not
			// already there, then toggles the clicked cell.
			if (this.dragMode == DragMode.None)
			{
				editor.ClearSelection();
				IHTMLTableCell dst;
				if (eventObj.ShiftKey)
				{
					dst = GetParentCell(eventObj.SrcElement) as IHTMLTableCell;
					this.cellSelector.ClearHighlights();
					if (this.cellSelector.AnchorCell != null && dst != null)
						cellSelector.SelectBetweenCells(this.cellSelector.AnchorCell, dst);
					if (dst != null && (object)dst != (object)eventObj.SrcElement)
						ComHelper.ReleaseComObject(dst);
				}
				else if (eventObj.CtrlKey)
				{
					//trace multiselection
					if (this.cellSelector.AnchorCell != null)
						if (!this.cellSelector.IsCellSelected(this.cellSelector.AnchorCell))
							this.cellSelector.ToggleSelection(this.cellSelector.AnchorCell as IHTMLElement);

					if (eventObj.SrcElement != null)
					{
						IHTMLElement elem = GetParentCell(eventObj.SrcElement);
						if (elem != null)
						{
							this.cellSelector.ToggleSelection(elem);
							if (elem != eventObj.SrcElement)
								ComHelper.ReleaseComObject(elem);
						}
					}
				}
			}
		}
		else
		{
			// Any other click without a drag mode or modifier clears the cell highlight.
			this.cellSelector.ClearHighlights();
		}
	}

	//Perform the required actions during a mouse move event
	private void OnMouseMove(IHTMLEventObj eventObj)
	{
		mouseX = eventObj.X;
		mouseY = eventObj.Y;

		// While pressed with no drag mode, the browser is selecting text. Inside a table the Text
		// cursor is shown, and the first move outside a table afterwards restores IBeam.
		if (this.dragMode == DragMode.None && isMouseDown == true)
		{
			if (overNonFocusable)
				return;
			IHTMLElement table = GetParentTable(eventObj.SrcElement);
			if (table != null)
			{
				SetCursor(CursorType.Text);
				if (table != eventObj.SrcElement)
					ComHelper.ReleaseComObject(table);
				textCursorSet = true;
				return;
			}
			if (textCursorSet)
			{
				SetCursor(CursorType.IBeam);
				textCursorSet = false;
				return;
			}
		}
		else if (this.dragMode == DragMode.None && isMouseDown == false)
		{
			// When not pressed, only a hover cursor is set. Over the table element itself, the
			// cell found spacing pixels to the left (2 by default) decides between a table resize
			// and a column resize.
			IHTMLElement src = eventObj.SrcElement;
			if (src is IHTMLTable)
			{
				object ob = src.getAttribute("cellspacing", 0);
				int spacing = ob == null ? 2 : Convert.ToInt32(ob);
				IHTMLElement cell = browser.Document.elementFromPoint(mouseX - spacing, mouseY);
				if (cell is IHTMLTableCell)
				{
					bool last = this.IsLastCellInRow(cell);
					this.SetCursor(last ? //can't be column just when it's last
						CursorType.ChangeTableWidth :
						CursorType.ChangeColumnWidth);
				}
				else
					this.SetCursor(CursorType.Arrow);
				ComHelper.ReleaseComObject(cell);
				return;
			}

			if (src is IHTMLTableCell)
			{
				this.UpdateCellCursor(src, eventObj.CtrlKey || eventObj.ShiftKey);
				return;
			}

			// For content inside a cell, the enclosing cell decides the cursor. Outside any table
			// the cursor is left unchanged.
			IHTMLElement ancestor = GetParentCell(src);
			if (ancestor is IHTMLTableCell)
			{
				this.UpdateCellCursor(ancestor, eventObj.CtrlKey || eventObj.ShiftKey);
				ComHelper.ReleaseComObject(ancestor);
				return;
			}
		}
		else
		{
			// During a drag, SelectCells reselects the rectangle from the press cell to the cell
			// under the pointer on every move. Row and column drags recompute the line selection,
			// and the resize modes only keep their cursor; PreHandleEvent moves the slider line.
			IHTMLTableCell tgt = currentCell as IHTMLTableCell;

			//Check for free resize
			if (this.dragMode == DragMode.SelectCells)
			{
				IHTMLTableCell dst = this.GetParentCell(eventObj.SrcElement) as IHTMLTableCell;
				if (dst != tgt && dst != null && tgt != null)
				{
					cellSelector.ClearHighlights();
					cellSelector.SelectBetweenCells(dst, tgt);
					SetCursor(CursorType.Text);
					return;
				}
			}
			else if (this.dragMode == DragMode.SelectRow)
			{
				cellSelector.SelectColumns(downX, downY, mouseX, eventObj.CtrlKey);
				SetCursor(CursorType.ArrowDown);
			}
			else if (this.dragMode == DragMode.SelectColumn)
			{
				cellSelector.SelectRows(downX, downY, mouseY, eventObj.CtrlKey);
				SetCursor(CursorType.ArrowRight);
			}
			else if (this.dragMode == DragMode.ResizeColumn)
				SetCursor(CursorType.ChangeColumnWidth);
			else if (this.dragMode == DragMode.ResizeTable)
				SetCursor(CursorType.ChangeTableWidth);
		}
	}

	//Perform the needed actions when the mouse has been depressed
	private void OnMouseDown(IHTMLEventObj eventObj)
	{
		// Shift presses are ignored, so the Shift-click in OnMouseUp uses the anchor from an
		// earlier press, and downX/downY keep their old values.
		if (eventObj.ShiftKey)
			return;

		this.dragMode = DragMode.None;
		mouseX = downX = eventObj.X;
		mouseY = downY = eventObj.Y;

		// Don't try to resize anything when the pointer is over
		// an image/object/input
		string srcTagName = eventObj.SrcElement != null ? eventObj.SrcElement.tagName.ToLowerInvariant() : string.Empty;
		overNonFocusable = (srcTagName == "img" || srcTagName == "object" || srcTagName == "input" || srcTagName == "iframe");
		if (overNonFocusable)
			return;

		// Only a press over a table cell can start a drag mode; anywhere else dragMode stays None.
		FindCellUnderMouse();
		if (currentCell != null)
		{
			if (currentCellRect != null)
				ComHelper.ReleaseComObject(currentCellRect);
			// The rectangle captured here is the one ResizeColumn measures from at mouse-up.
			currentCellRect = this.GetBoundingRect(currentCell);
			IHTMLTableCell tableCell = currentCell as IHTMLTableCell;
			IHTMLTableRow row = currentCell.parentElement as IHTMLTableRow;
			if (mouseX >= currentCellRect.right - borderSensitivity)
			{
				if (this.IsLastCellInRow(currentCell))
				{
					this.dragMode = DragMode.ResizeTable;
					this.SetCursor(CursorType.ChangeTableWidth);
				}
				else
				{
					this.dragMode = DragMode.ResizeColumn;
					this.SetCursor(CursorType.ChangeColumnWidth);
				}
			}
			else if (mouseY <= currentCellRect.top + borderSensitivity && row.rowIndex == 0) //up
			{
				this.dragMode = DragMode.SelectRow;
				editor.ClearSelection();
				// Passes the press point as both the start and the end of the initial line
				// selection.
				this.cellSelector.SelectColumns(mouseX, mouseY, mouseX, eventObj.CtrlKey);
				this.SetCursor(CursorType.ArrowDown);
			}
			else if (mouseX <= currentCellRect.left + borderSensitivity && tableCell.cellIndex == 0) //left
			{
				this.dragMode = DragMode.SelectColumn;
				editor.ClearSelection();
				this.cellSelector.SelectRows(mouseX, mouseY, mouseY, eventObj.CtrlKey);
				this.SetCursor(CursorType.ArrowRight);
			}
			else
			{
				// A plain press anchors a cell-range drag. A Ctrl press leaves dragMode at None so
				// that OnMouseUp toggles cells instead. The text selection is cleared except when
				// Ctrl is held and no cell is highlighted.
				if (!eventObj.CtrlKey)
				{
					this.dragMode = DragMode.SelectCells; //free resize
					this.cellSelector.AnchorCell = tableCell;
				}
				if (!eventObj.CtrlKey || this.highlightManager.SelectedElements.Count > 0)
					editor.ClearSelection(); //reset an existing selection
			}
			ComHelper.ReleaseComObject(row);
		}
	}

	private void OnHighlightSelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		// Keeps TableHighlighter in step with the elements HighlightManager reports.
		tableHighlighter.UpdateFromElements(e.Elements);
	}

	//Sets a flag that tells us that the editor selection should not be affected
	//for the time the grid selection exists
	private void OnEditorSelectionChanged(object sender, EventArgs e)
	{
		// In design mode, and only while keyboard navigation is inactive, the table highlight
		// follows the editor's text selection.
		if (this.editor.Mode == EditMode.Design && !keyboardNavigator.IsActive)
			tableHighlighter.UpdateFromSelection();
	}

	//Check to see if we need to remove the grid selection
	private void OnBrowserHtmlEvent(object sender, HtmlEventEventArgs e)
	{
		// While cells are highlighted, compares the table holding the first highlighted element
		// with the table under the event's client point. If they differ, including when the point
		// is outside any table, the highlight is cleared.
		if (!highlightManager.IsEmpty)
		{
			IHTMLElement sta = null;
			foreach (IHTMLElement element in highlightManager.SelectedElements)
			{
				sta = element;
				break;
			}
			IHTMLElement oldTable = this.GetParentTable(sta);
			IHTMLElement aux = browser.Document.elementFromPoint(e.HTMLEventObj.ClientX, e.HTMLEventObj.ClientY);
			IHTMLElement newTable = this.GetParentTable(aux);
			bool diff = oldTable != newTable;
			// aux is released on its own only when it is not itself the table, because newTable is
			// released below.
			if (aux != newTable)
				ComHelper.ReleaseComObject(aux);
			if (oldTable != null)
				ComHelper.ReleaseComObject(oldTable);
			if (newTable != null)
				ComHelper.ReleaseComObject(newTable);
			if (e == null || diff)
				this.highlightManager.ClearAll();
		}
	}

	private void OnEditorDocumentChanged(object sender, EventArgs e)
	{
		if (this.editor.Mode == EditMode.Design && !keyboardNavigator.IsActive)
			this.tableHighlighter.UpdateFromSelection();
	}

	int IHTMLEditDesigner.PreHandleEvent(int dispId, IHTMLEventObj eventObj)
	{
		// Returning 0 tells MSHTML the event was handled and suppresses its default processing;
		// returning 1 lets it continue. Exceptions from the handlers are swallowed, and whatever
		// result was set so far is returned.
		int result = 1;
		try
		{
			if (dispId == DispIdMouseDown && eventObj.Button == 1)
			{
				OnMouseDown(eventObj);
				isMouseDown = true;
				SideBarEnabled = this.dragMode != DragMode.None;
				bool resizing = this.dragMode == DragMode.ResizeColumn || this.dragMode == DragMode.ResizeTable;
				this.slider.Visible = resizing;
				// Default handling is suppressed for resize and line drags, and for any press on
				// the table element itself. It is kept for plain cell presses and presses outside
				// tables. For example, ResizeColumn gives 0, while SelectCells or None over a cell
				// gives 1.
				result = this.dragMode != DragMode.None && this.dragMode != DragMode.SelectCells || eventObj.SrcElement is IHTMLTable ? 0 : 1;
			}
			else if (dispId == DispIdMouseMove)
			{
				OnMouseMove(eventObj);
				// The slider line is not moved while pressing over an image-like element.
				if (!(overNonFocusable && isMouseDown))
					this.UpdateSliderPosition(eventObj);
			}
			else if (dispId == DispIdMouseUp && eventObj.Button == 1)
			{
				this.slider.Visible = false;
				keyboardNavigator.IsActive = false;

				// The cleanup runs in finally, so flags, the side bar and SelectionChanged are
				// reset even if OnMouseUp throws. After a line selection, the event is raised
				// without this designer's own handler.
				try
				{
					OnMouseUp(eventObj);
				}
				finally
				{
					this.isMouseDown = false;
					this.SideBarEnabled = false;
					// This is read before dragMode is reset below, since that reset would turn it
					// false.
					bool selectingLines = this.dragMode == DragMode.SelectRow || this.dragMode == DragMode.SelectColumn;
					if (this.currentCell != null)
					{
						this.dragMode = DragMode.None;
						this.SetCursor(CursorType.Arrow);
					}
					this.NotifySelectionChanged(!selectingLines);
				}
			}
			else if (dispId == DispIdMouseDown && eventObj.Button == 2)
			{
				// A right press is consumed, and a right release passes through to MSHTML.
				result = 0;
			}
			else if (dispId == DispIdMouseUp && eventObj.Button == 2)
			{
				result = 1;
			}
		}
		catch { }
		return result;
	}

	int IHTMLEditDesigner.PostHandleEvent(int dispId, IHTMLEventObj eventObj)
	{
		// No post-processing is done; every event continues to default handling.
		return 1;
	}

	int IHTMLEditDesigner.TranslateAccelerator(int dispId, IHTMLEventObj eventObj)
	{
		int result = 1;

		// Key releases go to OnKeyUp. Delete without Alt, while cells are highlighted, empties
		// them with editor selection tracking off, restored in finally. Every other key press goes
		// to OnKeyDown.
		if (dispId == DispIdKeyUp)
		{
			result = this.OnKeyUp(eventObj);
		}
		else if (dispId == DispIdKeyDown)
		{
			if (!eventObj.AltKey && eventObj.keyCode == (int)Keys.Delete && !this.highlightManager.IsEmpty)
			{
				editor.Selection.TrackingEnabled = false;
				try
				{
					result = this.DeleteSelectedCellsContent();
				}
				finally
				{
					editor.Selection.TrackingEnabled = true;
				}
			}
			else
				result = this.OnKeyDown(eventObj);
		}
		return result;
	}

	int IHTMLEditDesigner.PostEditorEventNotify(int dispId, IHTMLEventObj eventObj)
	{
		return 1;
	}

	public void SelectElementsById(List<XmlNode> nodes)
	{
		// Maps XML nodes to browser elements by their id attribute, skipping nodes without an id
		// or without a matching element. It then replaces the text selection with a cell highlight
		// of the elements found. SelectionChanged is raised without this designer's own handler,
		// so the highlight is not immediately recomputed from the text selection.
		IHTMLDocument3 la3 = browser.Document as IHTMLDocument3;
		List<IHTMLElement> treated = new List<IHTMLElement>();
		for (int i = 0; i < nodes.Count; i++)
		{
			XmlAttribute att = nodes[i].Attributes["id"];
			if (att != null)
			{
				IHTMLElement goodResult = la3.getElementById(att.Value);
				if (goodResult != null)
					treated.Add(goodResult);
			}
		}
		la3 = null;
		this.editor.ClearSelection();
		try
		{
			this.highlightManager.SelectElements(treated);
		}
		finally
		{
			this.NotifySelectionChanged(false);
		}
	}

	//Removes the selection border added by the designer
	internal void Refresh()
	{
		// Only the highlight is cleared; dragMode and the cached cell are left as they are.
		highlightManager.ClearAll();
	}
}
