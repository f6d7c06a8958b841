using System;
using System.Collections.Generic;

using System.Xml;
using System.Windows.Forms;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Class contains unmanaged behaviours for interactive resize of editing table and
	/// custom implementation for ordinary selection of table elements.
	/// </summary>
	internal class HTMLTableBehaviours : IDisposable, IHTMLEditDesigner
	{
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

		private const int CELL_BORDER_OFFSET = 5;

		private const int KEYDOWN_EVENT_ID = -602;
		private const int KEYUP_EVENT_ID = -604;

		private enum EditState
		{
			Nothing,
			ChangeColumnWidth,
			ChangeTableWidth,
			ColumnSelection,
			RowSelection,
			RangeSelection
		}

		private int xResizeStatic;
		private int initialY;
		private int initialX;
		private int yResizeStatic;
		private TableSliderBehavior tableSliderBehaviour;
		private NormeRel editor;
		private IHTMLRect m_cellRect = null;
		private IHTMLElement resizeElement;
		private EditState m_editState = EditState.Nothing;
		protected C1WebBrowserBase _oeBrowser;

		bool isCursorOverride = false;
		bool _mouseDown = false;
		bool _notAllowEdit = false;
		bool _textCorsor = false;

		CustomSelectionSupport _selection;

		/// <summary>
		/// Custom visual support method
		/// </summary>
		MouseTableSelection _mouseSelection;

		/// <summary>
		/// Keyboard support for custom visual support method
		/// </summary>
		KeyboardTableSelection _keyboardSelection;

		/// <summary>
		/// Represent visual behavior of custom selection support
		/// </summary>
		CustomTableSelectionVisualizer _visualizer;

		/// <summary>
		/// Constructor
		/// </summary>
		public HTMLTableBehaviours( NormeRel editor )
		{
			this.editor = editor;
			editor.SelectionChanged += new EventHandler( OnEditorSelectionChanged );
			editor.DocumentChanged += new EventHandler( OnDocumentChanged );

			_oeBrowser = editor.Design;
			_oeBrowser.OnDocumentLoaded += new EventHandler( OnNavigateComplete2 );
			_oeBrowser.OnBeforeDrop += new NotifyDropEventHandler( OnBeforeDrop );
			_oeBrowser.OnSelectionChanged += new HtmlEventEventHandler( OnSelectionChanged );

			resizeElement = null;
			m_cellRect = null;
			m_editState = EditState.Nothing;

			tableSliderBehaviour = new TableSliderBehavior();
			tableSliderBehaviour.IsHorizontalSlider = false;

			_selection = new CustomSelectionSupport( _oeBrowser );
			_selection.OnSelectionChanged += new CustomSelectionChangeEventHandler( _selection_OnSelectionChanged );

			_mouseSelection = new MouseTableSelection( _oeBrowser, _selection );
			_keyboardSelection = new KeyboardTableSelection( _oeBrowser, _selection );

			_visualizer = new CustomTableSelectionVisualizer( _oeBrowser );

			isCursorOverride = false;
			_mouseDown = false;
			_notAllowEdit = false;
			_textCorsor = false;
		}

		/// <summary>
		/// Inner dispose function. Clean unmanaged resources.
		/// Release element reference using COM.
		/// </summary>
		public void Dispose()
		{
			if ( resizeElement != null )
				// Release element reference using COM component
				Common.ReleaseComObject( resizeElement );

			if ( m_cellRect != null )
				// Release rectangle reference using COM component
				Common.ReleaseComObject( m_cellRect );

			tableSliderBehaviour.Dispose();
			_visualizer.Dispose();
			_keyboardSelection.Dispose();

			_selection.OnSelectionChanged -= new CustomSelectionChangeEventHandler( _selection_OnSelectionChanged );
			_selection.Dispose();

			if ( _oeBrowser != null )
			{
				_oeBrowser.OnDocumentLoaded -= new EventHandler( OnNavigateComplete2 );
				_oeBrowser.OnBeforeDrop -= new NotifyDropEventHandler( OnBeforeDrop );
				_oeBrowser.OnSelectionChanged -= new HtmlEventEventHandler( OnSelectionChanged );
				_oeBrowser = null;
			}

			editor.SelectionChanged -= new EventHandler( OnEditorSelectionChanged );
			editor.DocumentChanged -= new EventHandler( OnDocumentChanged );
			editor = null;
		}

		/// <summary>
		/// Method set one from specific cursor to WinForm control cursor
		/// </summary>
		/// <param name="cursorType">Specific cursor</param>
		private void SetCursor( CursorType cursorType )
		{
			if ( cursorType == CursorType.Text )
			{
				_oeBrowser.Cursor = new Cursor( Resources.Resources.Text.Handle );
			}
			else if ( cursorType == CursorType.Arrow )
			{
				_oeBrowser.Cursor = Cursors.Arrow;
			}
			else if ( cursorType == CursorType.ChangeColumnWidth )
			{
				_oeBrowser.Cursor = Cursors.VSplit;
			}
			else if ( cursorType == CursorType.ChangeTableWidth )
			{
				_oeBrowser.Cursor = Cursors.SizeWE;
			}
			else if ( cursorType == CursorType.AddCell )
			{
				_oeBrowser.Cursor = new Cursor( Resources.Resources.AddCell.Handle );
			}
			else if ( cursorType == CursorType.ArrowDown )
			{
				_oeBrowser.Cursor = new Cursor( Resources.Resources.ArrowDown.Handle );
			}
			else if ( cursorType == CursorType.ArrowRight )
			{
				_oeBrowser.Cursor = new Cursor( Resources.Resources.ArrowRight.Handle );
			}
			else if ( cursorType == CursorType.IBeam )
			{
				_oeBrowser.Cursor = Cursors.IBeam;
			}
			else
				throw new ArgumentOutOfRangeException( cursorType.ToString() );
		}

		/// <summary>
		/// Get limited rectangle of specified element.
		/// </summary>
		/// <param name="element">The specified element object</param>
		/// <returns>Rectangle of specific element</returns>
		private IHTMLRect GetElementRect( IHTMLElement element )
		{
			IHTMLRectCollection rects = ( element as IHTMLElement2 ).getClientRects();
			try
			{
				System.Collections.IEnumerator enumerator = rects.GetEnumerator();
				// Only the first client rectangle is returned; on an empty collection MoveNext
				// returns false and reading Current throws.
				enumerator.MoveNext();
				return enumerator.Current as IHTMLRect;
			}
			finally
			{
				//Release rectangles reference using COM component
				Common.ReleaseComObject( rects );
			}
		}

		/// <summary>
		/// Method get mouse cursor position for the document
		/// </summary>
		/// <param name="eventObj">Current event object</param>
		private void SetCursorPosition( IHTMLEventObj eventObj )
		{
			int x, y;
			x = 0;
			y = 0;
			for ( IHTMLElement element = eventObj.SrcElement;
				element != null && string.Compare( element.tagName, "body", true ) != 0; )
			{
				x += element.offsetLeft;
				y += element.offsetTop;
				IHTMLElement prevElement = element;
				element = element.offsetParent;
				// The source element belongs to the event object, so only the parents fetched
				// during the walk are released.
				if ( ( object )prevElement != eventObj.SrcElement )
					// Release element reference using COM component
					Common.ReleaseComObject( prevElement );
			}
			// Offsets are summed up to the body, so the slider gets the cursor position in
			// document coordinates.
			tableSliderBehaviour.CursorX = x + eventObj.OffsetX;
			tableSliderBehaviour.CursorY = y + eventObj.OffsetY;
		}

		/// <summary>
		/// Function set resizeElement field and releases element reference using COM
		/// </summary>
		private void GetTableCellFromCoord()
		{
			//Release element reference using COM component
			if ( resizeElement != null )
				Common.ReleaseComObject( resizeElement );
			resizeElement = null;

			IHTMLElement element = _oeBrowser.Document.elementFromPoint( xResizeStatic, yResizeStatic );
			if ( element == null )
				resizeElement = null;
			else if ( element as IHTMLTableCell != null )
				resizeElement = element;
			else if ( element as IHTMLTable != null )
			{
				object cellSpacing = element.getAttribute( "cellspacing", 0 );
				// A missing cellspacing attribute is treated as 2 pixels, the value the code
				// assumes for the browser default.
				int iCellSpacing = ( cellSpacing == null ) ? 2 : Convert.ToInt32( cellSpacing );

				IHTMLElement elementSpacing = _oeBrowser.Document.elementFromPoint(
					xResizeStatic - ( 2 * iCellSpacing ), yResizeStatic );
				resizeElement = ( elementSpacing as IHTMLTableCell != null ) ? elementSpacing : null;

				if ( elementSpacing != resizeElement )
				{
					// Release element reference using COM component
					Common.ReleaseComObject( elementSpacing );
				}
			}
			else
				resizeElement = GetTableCellFromCell( element );

			// The element from the hit test is released unless it was kept as resizeElement, which
			// Dispose or the next hit test releases.
			if ( element != resizeElement )
			{
				// Release element reference using COM component
				Common.ReleaseComObject( element );
			}
		}

		/// <summary>
		/// Get table element from current element.
		/// </summary>
		/// <param name="element">The element which need to be a child of table</param>
		/// <returns>Table element or null</returns>
		private IHTMLElement GetTableFromCell( IHTMLElement element )
		{
			IHTMLElement parentElement;
			IHTMLElement parentElem = element;

			for ( ; ; )
			{
				if ( parentElem == null )
					break;
				if ( parentElem as IHTMLTable != null )
					break;

				parentElement = parentElem;
				parentElem = parentElem.parentElement;

				if ( parentElement != element )
					// Release element reference using COM component
					Common.ReleaseComObject( parentElement );
			}

			return parentElem;
		}

		/// <summary>
		/// Get table cell element from current element
		/// </summary>
		/// <param name="element">The element which need to be a child of cell</param>
		/// <returns>Cell element or null</returns>
		private IHTMLElement GetTableCellFromCell( IHTMLElement element )
		{
			IHTMLElement parentElement;
			IHTMLElement parentElem = element;

			for ( ; ; )
			{
				if ( parentElem == null )
					break;
				if ( parentElem as IHTMLTableCell != null )
					break;

				parentElement = parentElem;
				parentElem = parentElem.parentElement;

				if ( parentElement != element )
					// Release element reference using COM component
					Common.ReleaseComObject( parentElement );
			}

			return parentElem;
		}

		/// <summary>
		/// Method get overall limited rectangle of selected elements, change width of these elements
		/// </summary>
		/// <param name="x">Current x position of vertical border</param>
		private void ChangeColumnWidth( int x )
		{
			IHTMLTableCell tableCell = resizeElement as IHTMLTableCell;
			if ( xResizeStatic != initialX && tableCell != null )
			{
				// Width is measured from the left edge of the cell rectangle taken at mouse-down
				// to the release point, and is at least 1 so the division in GetWidth never
				// divides by zero.
				int deltaWidth = Math.Max( x - m_cellRect.left, 1 );
				int tableWidth = Math.Max( m_cellRect.right - m_cellRect.left, 1 );

				IHTMLElement table = GetTableFromCell( resizeElement );

				_oeBrowser.Editor.HistoryDesign.StartTransaction( StringResources.sTransactionTableColumnResize );

				int index = tableCell.cellIndex;
				int i = 0;

				IHTMLElementCollection colCollection = ( table as IHTMLElement2 ).getElementsByTagName( "col" );
				foreach ( IHTMLElement element in colCollection )
				{
					int span = 1;
					object tempSpan = element.getAttribute( "span", 0 );
					if ( tempSpan != null )
					{
						// On a failed parse TryParse sets span to 0, so that col is never matched
						// and i does not advance past it.
						int.TryParse( tempSpan.ToString(), out span );
					}

					// A col element with span covers cell indexes i through i+span-1; for example,
					// with i=2 and span=3 it matches cellIndex 2, 3 or 4.
					if ( i <= index && index <= i + span - 1 )
					{
						string width = GetWidth( element, tableWidth, deltaWidth );

						element.setAttribute( "width", width, 0 );
						//call release element
						Common.ReleaseComObject( element );
						break;
					}
					// Advances i to the first cell index that the next col element covers.
					i += 1 + ( span - 1 );

					//call release element
					Common.ReleaseComObject( element );
				}
				Common.ReleaseComObject( colCollection );

				_oeBrowser.Editor.HistoryDesign.EndTransaction();

				//call release element
				Common.ReleaseComObject( table );
			}
		}

		/// <summary>
		/// Method get overall limited rectangle of table, change width of table
		/// </summary>
		/// <param name="x">Current x position of vertical border</param>
		private void ChangeTableWidth( int x )
		{
			IHTMLTableCell tableCell = resizeElement as IHTMLTableCell;
			if ( xResizeStatic != initialX && tableCell != null )
			{
				IHTMLElement table = GetTableFromCell( resizeElement );
				IHTMLRect tableRect = GetElementRect( table );

				int deltaWidth = Math.Max( x - tableRect.left, 1 );
				int tableWidth = Math.Max( tableRect.right - tableRect.left, 1 );

				// Release element reference using COM component
				Common.ReleaseComObject( tableRect );

				_oeBrowser.Editor.HistoryDesign.StartTransaction( StringResources.sTransactionTableResize );

				string width = GetWidth( table, tableWidth, deltaWidth );

				table.setAttribute( "width", width, 0 );

				_oeBrowser.Editor.HistoryDesign.EndTransaction();

				//call release element
				Common.ReleaseComObject( table );
			}
		}

		/// <summary>
		/// Compose new string representing previous plus the difference
		/// </summary>
		/// <param name="table">Current object</param>
		/// <param name="tableWidth">Previous width</param>
		/// <param name="deltaWidth">Difference with previous width</param>
		/// <returns>New string or default</returns>
		private string GetWidth( IHTMLElement table, int tableWidth, int deltaWidth )
		{
			//Initialize default string
			string width = deltaWidth.ToString();
			try
			{
				//Getting current string value
				string current = ( table.getAttribute( "width", 0 ) ?? string.Empty ).ToString();
				if ( current.EndsWith( "%" ) )
				{
					//Remove symbol in sting
					current = current.Replace( "%", "" );
					int currentValue;
					//Check the input param
					if ( int.TryParse( current, out currentValue ) )
					{
						//Create new string for current element width with "%"
						width = string.Format( "{0}%", currentValue * deltaWidth / tableWidth );
					}
				}
			} //Nothing to do if an exception occurs, return default string
			catch { }
			return width;
		}

		/// <summary>
		/// Define state of cell element
		/// </summary>
		/// <param name="element">Element to define</param>
		/// <returns>True or false</returns>
		private bool GetTableCellState( IHTMLElement element )
		{
			bool isVerticalBorder = false;
			if ( element as IHTMLTableCell != null )
			{
				//Getting the DOM node of cell element
				IHTMLDOMNode node = ( element as IHTMLDOMNode );
				//Keep in variable the value of last cell in row
				isVerticalBorder = ( node != null ) ? ( node.nextSibling == null ) : false;
			}
			return isVerticalBorder;
		}

		/// <summary>
		/// Mouse over some cell selection methods
		/// </summary>
		/// <param name="element">Element for processing</param>
		/// <param name="isCtrlShiftPressed">If true some key is pressed</param>
		private void ProcessInResizeArea( IHTMLElement element, bool isCtrlShiftPressed )
		{
			//Get rectangle of element
			IHTMLRect rect = GetElementRect( element );
			//Get cell from element
			IHTMLTableCell tableCell = element as IHTMLTableCell;
			//Get row from parent element
			IHTMLTableRow tableRow = element.parentElement as IHTMLTableRow;
			//Test mouse position
			if ( xResizeStatic >= rect.right - CELL_BORDER_OFFSET )
			{
				bool isVerticalBorder = GetTableCellState( element );
				SetCursor( isVerticalBorder ? CursorType.ChangeTableWidth : CursorType.ChangeColumnWidth );
			}
			else if ( yResizeStatic <= rect.top + CELL_BORDER_OFFSET && tableRow.rowIndex == 0 )
			{
				SetCursor( CursorType.ArrowDown );
			}
			else if ( xResizeStatic <= rect.left + CELL_BORDER_OFFSET && tableCell.cellIndex == 0 )
			{
				SetCursor( CursorType.ArrowRight );
			}
			else if ( ( resizeElement != null ) & isCtrlShiftPressed )
			{
				SetCursor( CursorType.AddCell );
			}
			else if ( _selection.SelectedElements.Contains( element ) )
			{
				SetCursor( CursorType.Arrow );
			}
			//Call release element
			Common.ReleaseComObject( rect );
			Common.ReleaseComObject( tableRow );
		}

		/// <summary>
		/// Test the event object of keyboard KeyDown event. Determine that selection from current position with keyboard
		/// must be processed by custom selection.
		/// </summary>
		/// <param name="eventObj">KeyDown event object</param>
		/// <returns>True if selection must be processed by custom table selection</returns>
		private bool IsKeyDownInstanceOfSelection( IHTMLEventObj eventObj )
		{
			// Key codes 37 to 40 are the left, up, right and down arrows.
			bool isTableCellSelection = ( eventObj.keyCode == 38 ) || ( eventObj.keyCode == 40 ) ||
				( eventObj.keyCode == 37 ) || ( eventObj.keyCode == 39 );

			// Only Shift alone with an arrow extends the table selection; arrows with Ctrl or Alt
			// keep the default behaviour.
			bool isSelectionKeysPressed = eventObj.ShiftKey && !eventObj.CtrlKey && !eventObj.AltKey;

			return isSelectionKeysPressed && isTableCellSelection;
		}

		#region Keyboard Events for Custom Selection

		/// <summary>
		/// Process key events
		/// </summary>
		/// <param name="eventObj">Event object</param>
		/// <returns>HTML code of result</returns>
		private int ProcessCustomSelectionKeyDown( IHTMLEventObj eventObj )
		{
			int result = 1;

			if ( IsKeyDownInstanceOfSelection( eventObj ) )
			{
				// We must to lock automatic selection change handling until
				// custom selection will be setup
				editor.LockSelectionChanged();

				// If starting from current position we may to make valid range for
				// custom selection, make it
				bool haveValidRange = _keyboardSelection.SelectCellsRange( eventObj );

				// If we have no valid range - clear the custom selection and
				// use original selection support
				if ( !haveValidRange )
				{
					UnlockEditor( true );
				}

				// Result - we need to handle keyboard event or miss it
				result = ( haveValidRange ) ? 0 : 1;
			}

			// If custom table selection is active and we doesn't use
			// shift keys, we have cleared original selection (by real text selection),
			// so by this custom table selection also must be cleared
			if ( _keyboardSelection.IsActive && !eventObj.ShiftKey )
			{
				UnlockEditor( true );
			}

			return result;
		}

		/// <summary>
		/// Pre-Process key events
		/// </summary>
		/// <param name="eventObj">Event object</param>
		/// <returns>HTML code of result</returns>
		private int PreProcessCustomSelectionKeyDown( IHTMLEventObj eventObj )
		{
			int result = 1;

			if ( IsKeyDownInstanceOfSelection( eventObj ) )
			{
				return result;
			}

			// If we have no custom selection - exit from this event
			if ( _selection.IsEmpty )
			{
				return result;
			}

			bool isUpLeftArrows = ( eventObj.keyCode == 38 ) || ( eventObj.keyCode == 37 );
			bool isDownRightArrows = ( eventObj.keyCode == 39 ) || ( eventObj.keyCode == 40 );
			// The && binds tighter than ||, so the no-modifier check applies only to letters;
			// digits, keypad digits and Space match even with modifiers held.
			bool isAnyChar = !eventObj.ShiftKey && !eventObj.CtrlKey && !eventObj.AltKey &&
				( eventObj.keyCode >= 65 ) && ( eventObj.keyCode <= 90 ) ||
				( ( eventObj.keyCode >= 48 ) && ( eventObj.keyCode <= 57 ) ) ||
				( ( eventObj.keyCode >= 96 ) && ( eventObj.keyCode <= 105 ) ) ||
				( eventObj.keyCode == 32 ); // Space

			List<IHTMLElement> selectedCells = _selection.SelectedElements;

			IHTMLElement elementTotop = null;
			// Up or Left arrows and typed characters put the caret at the first selected cell;
			// Down or Right arrows put it at the last.
			if ( isUpLeftArrows || isAnyChar )
			{
				// The list is not empty here because the IsEmpty check above returned early.
				elementTotop = selectedCells[ 0 ];
			}
			else if ( isDownRightArrows )
			{
				elementTotop = selectedCells[ selectedCells.Count - 1 ];
			}

			if ( elementTotop != null )
			{
				IHTMLBodyElement body = _oeBrowser.Document.body as IHTMLBodyElement;
				IHTMLTxtRange textRange = body.createTextRange();
				//Release element reference using COM component
				Common.ReleaseComObject( body );

				textRange.moveToElementText( elementTotop );

				if ( isUpLeftArrows )
				{
					textRange.collapse( true );
				}
				else if ( isDownRightArrows )
				{
					textRange.collapse( false );
				}

				_keyboardSelection.IsActive = false;
				_selection.Clear();
				_visualizer.ProcessSimpleSelectionChanged();

				textRange.select();
				Common.ReleaseComObject( textRange );

				// Typed characters and Down or Right arrows still reach the editor after the caret
				// moves; Up and Left are consumed, so the collapse to the start is kept.
				result = ( isAnyChar || isDownRightArrows ) ? 1 : 0;
			}

			return result;
		}

		/// <summary>
		/// Method handle delete key for custom selection. Processing a content clearing in cells of selected range
		/// </summary>
		/// <returns>Return value</returns>
		private int ProcessCustomSelectionContentClear()
		{
			// Begin a undo transaction
			editor.BeginTransaction( StringResources.sTransactionDeleteTableCellsRangeContent );

			try
			{
				List<IHTMLElement> selectedCells = _selection.SelectedElements;
				XmlElement firstCell = null;
				foreach ( IHTMLElement element in selectedCells )
				{
					if ( element is IHTMLTableCell )
					{
						// Cells are matched to the XML document by id; cells without a matching
						// XML element are left unchanged.
						XmlElement xmlElement = Xhtml.Common.GetXmlElementById( editor.Document,
							element.id );
						if ( xmlElement != null )
						{
							if ( firstCell == null )
							{
								firstCell = xmlElement;
							}

							//Delete all child nodes
							for ( int i = xmlElement.ChildNodes.Count - 1; i >= 0; i-- )
							{
								xmlElement.RemoveChild( xmlElement.ChildNodes[ i ] );
							}

							//Add new <p>&nbsp;</p>
							XmlElement newParagraph = editor.Document.CreateElement( "p", xmlElement.NamespaceURI );
							newParagraph.AppendChild( editor.Document.CreateTextNode( Common.NBSP ) );
							xmlElement.AppendChild( newParagraph );
						}
					}
				}

				//don't need cancel this clearing, clear custom selection
				_mouseSelection.Clear();
				//and turn off keyboard support
				_keyboardSelection.IsActive = false;

				//commit of undo transaction
				editor.CommitTransaction();

				//and sets a selection to first deleted cell
				if ( firstCell != null )
				{
					try
					{
						Range range = new Range( editor );
						range.MoveToNode( firstCell.FirstChild );
						range.Select();
						range.MoveToNodeText( firstCell.FirstChild );
						range.Collapse( true );
						range.Select();
					}
					catch
					{
					}
				}

				return 0;
			}
			catch
			{
				//rollback of undo transaction for more safety deleting
				editor.RollbackTransaction();

				return 1;
			}
		}

		#endregion

		/// <summary>
		/// Change IsCursorOverride property
		/// </summary>
		private bool IsCursorOverride
		{
			get
			{
				return isCursorOverride;
			}
			set
			{
				// The override command is sent only when the value changes, so repeated mouse
				// events do not reissue it.
				if ( isCursorOverride != value )
				{
					isCursorOverride = value;
					Common.ExecuteCommand( _oeBrowser.Document, MSHTML_COMMAND_IDS.IDM_OVERRIDE_CURSOR,
						isCursorOverride );
				}
			}
		}

		/// <summary>
		/// Method remove handler to avoid recursive call on call editor.UnlockSelectionChanged
		/// </summary>
		/// <param name="isRemoveHandler">If false, method remove handler to avoid recursive call</param>
		private void UnlockEditor( bool isRemoveHandler )
		{
			// True unlocks normally; false removes the editor selection handler during the unlock
			// and always re-attaches it in the finally block.
			if ( isRemoveHandler )
			{
				editor.UnlockSelectionChanged();
				return;
			}

			editor.SelectionChanged -= new EventHandler( OnEditorSelectionChanged );
			try
			{
				editor.UnlockSelectionChanged();
			}
			finally
			{
				editor.SelectionChanged += new EventHandler( OnEditorSelectionChanged );
			}
		}

		/// <summary>
		/// Handling before drop event
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">Event argument</param>
		private void OnBeforeDrop( object sender, NotifyDropEventArgs e )
		{
			// A drop ends any resize or selection in progress and gives cursor control back to the
			// browser.
			if ( m_editState != EditState.Nothing )
			{
				m_editState = EditState.Nothing;
				this.IsCursorOverride = false;
			}
		}

		/// <summary>
		/// Prepare behavior object
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">Event argument</param>
		private void OnNavigateComplete2( object sender, EventArgs e )
		{
			IHTMLElement2 body = _oeBrowser.Document.body as IHTMLElement2;
			if ( body != null )
			{
				object progID = this.tableSliderBehaviour;
				// The slider behaviour is attached again for each loaded document because the body
				// element changes; the cookie is kept on the slider object.
				this.tableSliderBehaviour.Cookie = body.addBehavior(
					"TableSlider", ref progID );
			}
		}

		/// <summary>
		/// Handling of mouse up event
		/// </summary>
		/// <param name="eventObj">Current event object</param>
		private void ProcessMouseEnd( IHTMLEventObj eventObj )
		{
			xResizeStatic = eventObj.X;
			yResizeStatic = eventObj.Y;

			if ( m_editState == EditState.RangeSelection )
			{
				m_editState = EditState.Nothing;

				#region Pair of table cells for rectangular selection
				IHTMLTableCell tableCell1 = resizeElement as IHTMLTableCell;
				IHTMLTableCell tableCell2 = eventObj.SrcElement as IHTMLTableCell;
				if ( !( tableCell2 is IHTMLTableCell ) )
				{
					tableCell2 = GetTableCellFromCell( eventObj.SrcElement ) as IHTMLTableCell;
				}
				#endregion

				editor.LockSelectionChanged();

				// Releasing on another cell selects the rectangle between the two cells; releasing
				// on the start cell clears the custom selection.
				if ( !ReferenceEquals( tableCell1, tableCell2 ) && tableCell1 != null && tableCell2 != null )
				{
					_mouseSelection.Clear();
					_mouseSelection.SelectRectRange( tableCell1, tableCell2 );
				}
				else if ( ReferenceEquals( tableCell1, tableCell2 ) )
				{
					_mouseSelection.Clear();
				}

				// Releases the cell only when it was a parent fetched by the walk, not the event's
				// own source element.
				if ( tableCell2 != null && ( object )tableCell2 != ( object )eventObj.SrcElement )
				{
					Common.ReleaseComObject( tableCell2 );
				}
			}
			else if ( m_editState == EditState.ColumnSelection )
			{
				_mouseSelection.SelectColumns( initialX, initialY, xResizeStatic, eventObj.CtrlKey );
			}
			else if ( m_editState == EditState.RowSelection )
			{
				_mouseSelection.SelectRows( initialX, initialY, yResizeStatic, eventObj.CtrlKey );
			}
			else if ( m_editState == EditState.ChangeColumnWidth )
			{
				ChangeColumnWidth( eventObj.X );
			}
			else if ( m_editState == EditState.ChangeTableWidth )
			{
				ChangeTableWidth( eventObj.X );
			}
			// Ctrl or Shift pressed - it's discontiguous cells selection action
			else if ( eventObj.ShiftKey || eventObj.CtrlKey )
			{
				if ( m_editState == EditState.Nothing )
				{
					editor.LockSelectionChanged();

					if ( eventObj.ShiftKey )
					{
						// Shift pressed - it may be rectangular selection of table cells
						IHTMLTableCell tableCell2 = GetTableCellFromCell( eventObj.SrcElement ) as IHTMLTableCell;

						_mouseSelection.Clear();

						// Shift-click extends from the anchor set by the last plain mouse-down to
						// the clicked cell.
						if ( _mouseSelection.FirstCell != null && tableCell2 != null )
						{
							_mouseSelection.SelectRectRange( _mouseSelection.FirstCell, tableCell2 );
						}

						if ( tableCell2 != null && ( object )tableCell2 != ( object )eventObj.SrcElement )
						{
							Common.ReleaseComObject( tableCell2 );
						}
					}
					else if ( eventObj.CtrlKey )
					{
						// Ctrl pressed - it may be element selection continuance or all cells of selected table
						if ( _mouseSelection.FirstCell != null && !_mouseSelection.IsHighlight( _mouseSelection.FirstCell ) )
						{
							_mouseSelection.SelectElement( _mouseSelection.FirstCell as IHTMLElement );
						}

						if ( eventObj.SrcElement != null )
						{
							IHTMLElement cell = GetTableCellFromCell( eventObj.SrcElement );

							if ( cell != null )
							{
								_mouseSelection.SelectElement( cell );

								if ( ( object )cell != ( object )eventObj.SrcElement )
								{
									Common.ReleaseComObject( cell );
								}
							}
						}
					}

					// Returns without clearing, so the discontiguous selection just built is kept.
					return;
				}
			}
			// No key pressed. Clear custom selection anyway
			else
			{
				_mouseSelection.Clear();
			}
		}

		/// <summary>
		/// Handling of mouse move event
		/// </summary>
		/// <param name="eventObj">Current event object</param>
		private void ProcessInResizePoint( IHTMLEventObj eventObj )
		{
			xResizeStatic = eventObj.X;
			yResizeStatic = eventObj.Y;
			if ( m_editState == EditState.Nothing && _mouseDown )
			{
				// A drag that began on an image, object, input or iframe leaves the cursor alone.
				if ( _notAllowEdit )
					return;

				IHTMLElement parentTable = GetTableFromCell( eventObj.SrcElement );
				if ( parentTable != null )
				{
					SetCursor( CursorType.Text );
					if ( parentTable != eventObj.SrcElement )
						Common.ReleaseComObject( parentTable );
					_textCorsor = true;
					return;
				}
				else if ( _textCorsor )
				{
					SetCursor( CursorType.IBeam );
					_textCorsor = false;
					return;
				}

			}
			else if ( m_editState == EditState.Nothing && !_mouseDown )
			{
				IHTMLElement element = eventObj.SrcElement;

				if ( element as IHTMLTable != null )
				{
					object cellSpacing = element.getAttribute( "cellspacing", 0 );

					int i = ( cellSpacing == null ) ? 2 : Convert.ToInt32( cellSpacing );

					IHTMLElement elementSpacing = _oeBrowser.Document.elementFromPoint(
						xResizeStatic - i, yResizeStatic );
					if ( elementSpacing as IHTMLTableCell != null )
					{
						bool isVerticalBorder = GetTableCellState( elementSpacing );
						SetCursor( isVerticalBorder ? CursorType.ChangeTableWidth : CursorType.ChangeColumnWidth );
					}
					else
					{
						SetCursor( CursorType.Arrow );
					}

					//Call release element
					Common.ReleaseComObject( elementSpacing );
				}
				else if ( element as IHTMLTableCell != null )
				{
					ProcessInResizeArea( element, eventObj.CtrlKey || eventObj.ShiftKey );
				}
				else
				{
					IHTMLElement tableCell = GetTableCellFromCell( element );
					if ( tableCell as IHTMLTableCell != null )
					{
						ProcessInResizeArea( tableCell, eventObj.CtrlKey || eventObj.ShiftKey );
						Common.ReleaseComObject( tableCell );
					}
				}
			}
			else
			{
				#region Pair of table cells for rectangular selection
				IHTMLTableCell tableCell1 = resizeElement as IHTMLTableCell;
				#endregion

				if ( m_editState == EditState.RangeSelection )
				{
					IHTMLTableCell tableCell2 = GetTableCellFromCell( eventObj.SrcElement ) as IHTMLTableCell;
					if ( !ReferenceEquals( tableCell2, tableCell1 ) && tableCell2 != null && tableCell1 != null )
					{
						_mouseSelection.Clear();
						// The rectangle is rebuilt on every move, so dragging back shrinks the
						// selection.
						_mouseSelection.SelectRectRange( tableCell2, tableCell1 );
						SetCursor( CursorType.Text );
					}
				}
				else if ( m_editState == EditState.ColumnSelection )
				{
					_mouseSelection.SelectColumns( initialX, initialY, xResizeStatic, eventObj.CtrlKey );
					SetCursor( CursorType.ArrowDown );
				}
				else if ( m_editState == EditState.RowSelection )
				{
					_mouseSelection.SelectRows( initialX, initialY, yResizeStatic, eventObj.CtrlKey );
					SetCursor( CursorType.ArrowRight );
				}
				else if ( m_editState == EditState.ChangeColumnWidth )
				{
					SetCursor( CursorType.ChangeColumnWidth );
				}
				else if ( m_editState == EditState.ChangeTableWidth )
				{
					SetCursor( CursorType.ChangeTableWidth );
				}
			}
		}

		/// <summary>
		/// Handling of mouse down event
		/// </summary>
		/// <param name="eventObj">Event object</param>
		private void ProcessMouseStart( IHTMLEventObj eventObj )
		{
			//Skip processing of real selection by Shift
			if ( eventObj.ShiftKey )
			{
				return;
			}

			m_editState = EditState.Nothing;

			xResizeStatic = initialX = eventObj.X;
			yResizeStatic = initialY = eventObj.Y;

			_notAllowEdit = false;
			string srcElementTag = ( eventObj.SrcElement != null ) ?
				eventObj.SrcElement.tagName.ToLowerInvariant() : string.Empty;
			// Mouse-downs on embedded objects are left to the editor so they can still be selected
			// and resized.
			if ( srcElementTag == "img" || srcElementTag == "object" || srcElementTag == "input" ||
				srcElementTag == "iframe" )
			{
				_notAllowEdit = true;
				return;
			}

			GetTableCellFromCoord();

			if ( resizeElement != null )
			{
				// The earlier rectangle is released before the new one replaces it.
				if ( m_cellRect != null )
					Common.ReleaseComObject( m_cellRect );
				m_cellRect = GetElementRect( resizeElement );
				IHTMLTableCell tableCell = resizeElement as IHTMLTableCell;
				IHTMLTableRow tableRow = resizeElement.parentElement as IHTMLTableRow;

				// Mouse pointer in right cell bounds
				if ( xResizeStatic >= m_cellRect.right - CELL_BORDER_OFFSET )
				{
					if ( GetTableCellState( resizeElement ) )
					{
						m_editState = EditState.ChangeTableWidth;
						SetCursor( CursorType.ChangeTableWidth );
					}
					else
					{
						m_editState = EditState.ChangeColumnWidth;
						SetCursor( CursorType.ChangeColumnWidth );
					}
				}
				// Mouse pointer in upper cell bounds of first row
				else if ( yResizeStatic <= m_cellRect.top + CELL_BORDER_OFFSET && tableRow.rowIndex == 0 )
				{
					m_editState = EditState.ColumnSelection;
					editor.LockSelectionChanged();
					_mouseSelection.SelectColumns( xResizeStatic, yResizeStatic, xResizeStatic, eventObj.CtrlKey );
					SetCursor( CursorType.ArrowDown );
				}
				// Mouse pointer in left cell bounds of first column
				else if ( xResizeStatic <= m_cellRect.left + CELL_BORDER_OFFSET && tableCell.cellIndex == 0 )
				{
					m_editState = EditState.RowSelection;
					editor.LockSelectionChanged();
					_mouseSelection.SelectRows( xResizeStatic, yResizeStatic, yResizeStatic, eventObj.CtrlKey );
					SetCursor( CursorType.ArrowRight );
				}
				// Mouse pointer in some cell
				else
				{
					// Ctrl-click does not start range selection, so it can add single cells in
					// ProcessMouseEnd.
					if ( !eventObj.CtrlKey )
					{
						// Ctrl isn't pressed - start range selection
						m_editState = EditState.RangeSelection;
						_mouseSelection.FirstCell = tableCell;
					}

					// Ctrl-click with nothing selected leaves the editor unlocked, so the default
					// selection change still happens.
					if ( !eventObj.CtrlKey || _selection.SelectedElements.Count > 0 )
					{
						// Mouse pointer in some cell - it's custom selection
						// handling here - lock the editor
						editor.LockSelectionChanged();
					}
				}

				//Call release element
				Common.ReleaseComObject( tableRow );
			}
		}

		/// <summary>
		/// Handling of custom selection change event
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event arguments</param>
		private void _selection_OnSelectionChanged( object sender, CustomSelectionChangeEventArgs e )
		{
			_visualizer.ProcessCustomSelectionChanged( e.SelectedElements );
		}

		/// <summary>
		/// Handling of document change event
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event arguments</param>
		private void OnDocumentChanged( object sender, EventArgs e )
		{
			if ( editor.Mode == DesignModes.Html && !_keyboardSelection.IsActive )
			{
				_visualizer.ProcessSimpleSelectionChanged();
			}
		}

		/// <summary>
		/// Clear custom cells selection every time when selection change outside of any table cell
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event argument</param>
		private void OnSelectionChanged( object sender, HtmlEventEventArgs e )
		{
			if ( _selection.IsEmpty )
			{
				return;
			}

			// Get first element of table cells selection
			IHTMLElement element = null;
			foreach ( IHTMLElement prevElement in _selection.SelectedElements )
			{
				element = prevElement;
				break;
			}

			// Get parent table
			IHTMLElement parentTable = GetTableFromCell( element );

			// Get table under pointer position
			IHTMLElement tableUnderPointer = _oeBrowser.Document.elementFromPoint(
				e.HTMLEventObj.ClientX, e.HTMLEventObj.ClientY );

			// Get table from selected/underlying parent
			IHTMLElement otherTable = GetTableFromCell( tableUnderPointer );

			// True - table is not equal
			bool tablesNotEquals = !ReferenceEquals( parentTable, otherTable );

			// Relaese reference
			if ( !ReferenceEquals( tableUnderPointer, otherTable ) )
			{
				Common.ReleaseComObject( tableUnderPointer );
			}
			if ( parentTable != null )
			{
				Common.ReleaseComObject( parentTable );
			}
			if ( otherTable != null )
			{
				Common.ReleaseComObject( otherTable );
			}

			// Clear custom selection
			if ( ( e == null ) | tablesNotEquals )
			{
				_selection.Clear();
			}
		}

		/// <summary>
		/// Update visual of table selection every time when selection changing by user
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event argument</param>
		private void OnEditorSelectionChanged( object sender, EventArgs e )
		{
			if ( editor.Mode == DesignModes.Html && !_keyboardSelection.IsActive )
			{
				_visualizer.ProcessSimpleSelectionChanged();
			}
		}

		#region IHTMLEditDesigner Members

		int IHTMLEditDesigner.PreHandleEvent( int inEvtDispId, IHTMLEventObj pIEventObj )
		{
			int result = 1;

			try
			{
				if ( inEvtDispId == MouseEvent_Types.onmousedown &&
					pIEventObj.Button == MouseEvent_Button.Left )
				{
					ProcessMouseStart( pIEventObj );

					_mouseDown = true;
					this.IsCursorOverride = ( m_editState != EditState.Nothing );

					bool change = ( m_editState == EditState.ChangeColumnWidth ) || ( m_editState == EditState.ChangeTableWidth );
					tableSliderBehaviour.IsActive = change;

					// Returning 0 consumes the mouse-down so the editor does not start its own
					// selection or caret move; range selection and mouse-downs on something other
					// than a table element return 1 and pass through to the default handling.
					result = ( m_editState != EditState.Nothing && m_editState != EditState.RangeSelection ||
						( pIEventObj.SrcElement as IHTMLTable != null ) ) ? 0 : 1;
				}
				else if ( inEvtDispId == MouseEvent_Types.onmousemove )
				{
					ProcessInResizePoint( pIEventObj );

					if ( !_notAllowEdit || !_mouseDown )
					{
						SetCursorPosition( pIEventObj );
					}
				}
				else if ( inEvtDispId == MouseEvent_Types.onmouseup && pIEventObj.Button ==
					MouseEvent_Button.Left )
				{
					//Uninit tableSliderBehaviour
					tableSliderBehaviour.IsActive = false;

					// Uninit flag _keyboardSelection.IsActive
					_keyboardSelection.IsActive = false;

					try
					{
						ProcessMouseEnd( pIEventObj );
					}
					finally
					{
						_mouseDown = false;
						this.IsCursorOverride = false;

						bool isReadySelection = m_editState == EditState.ColumnSelection ||
							m_editState == EditState.RowSelection;

						if ( resizeElement != null )
						{
							m_editState = EditState.Nothing;
							SetCursor( CursorType.Arrow );
						}

						// Passing false after a column or row selection drops
						// OnEditorSelectionChanged while unlocking, so the simple-selection
						// visualizer does not immediately redraw over the custom selection just
						// made.
						UnlockEditor( !isReadySelection );
					}
				}
				else if ( inEvtDispId == MouseEvent_Types.onmousedown &&
					pIEventObj.Button == MouseEvent_Button.Right )
				{
					result = 0;
				}
				else if ( inEvtDispId == MouseEvent_Types.onmouseup &&
					pIEventObj.Button == MouseEvent_Button.Right )
				{
					result = 1;
				}
			}
			catch { }
			return result;
		}

		int IHTMLEditDesigner.PostHandleEvent( int inEvtDispId, IHTMLEventObj pIEventObj )
		{
			return 1;
		}

		int IHTMLEditDesigner.TranslateAccelerator( int inEvtDispId, IHTMLEventObj pIEventObj )
		{
			int result = 1;

			// The key-up id is routed to the method named for key-down; selection by Shift plus an
			// arrow key is set up only after the editor has moved the caret.
			if ( inEvtDispId == KEYUP_EVENT_ID )
			{
				result = ProcessCustomSelectionKeyDown( pIEventObj );
			}
			else if ( inEvtDispId == KEYDOWN_EVENT_ID )
			{
				if ( !pIEventObj.AltKey && pIEventObj.keyCode == KeyboardEvent_KeyCode.DELETE &&
					!_selection.IsEmpty )
				{
					// Restoring table selection is switched off while cells are cleared and always
					// switched back on in the finally block, even if clearing throws.
					editor.Selection.UseRestoreTableSelection = false;
					try
					{
						// Handling of delete key by pressing for custom selection
						result = ProcessCustomSelectionContentClear();
					}
					finally
					{
						editor.Selection.UseRestoreTableSelection = true;
					}
				}
				else
				{
					// Pre-Handling of keypress keys for custom selection
					result = PreProcessCustomSelectionKeyDown( pIEventObj );
				}
			}

			return result;
		}

		int IHTMLEditDesigner.PostEditorEventNotify( int inEvtDispId, IHTMLEventObj pIEventObj )
		{
			return 1;
		}

		#endregion IHTMLEditDesigner Members

		/// <summary>
		/// Select the table cells
		/// </summary>
		public void SelectCells(List<XmlNode> cells)
		{
			IHTMLDocument3 document3 = _oeBrowser.Document as IHTMLDocument3;
			
			List<IHTMLElement> elements = new List<IHTMLElement>(); 
			
			for (int i = 0; i < cells.Count; i++)
			{
				//Getting Id value
				XmlAttribute	attributeCell = cells[i].Attributes["id"];
				if (attributeCell != null)
				{
					IHTMLElement element = document3.getElementById(attributeCell.Value);
				
					if(element != null)
					{
						elements.Add(element);
					}
				}
			}
			
			document3 = null;

			editor.LockSelectionChanged();
			try
			{
				_selection.SelectElements( elements );
			}
			finally
			{
				// Unlocking without the editor handler keeps the simple-selection visualizer from
				// drawing over the cells just selected.
				UnlockEditor(false);
			}
		}

		/// <summary>
		/// Method clear custom selection when needed
		/// </summary>
		internal void ClearCustomSelection()
		{
			_selection.Clear();
		}
	}
}
