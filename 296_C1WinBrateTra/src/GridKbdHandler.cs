namespace C1.Win.BrateTra
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.ComponentModel;
	using C1.Util.Win;

	/// <summary>
	/// Handles keyboard commands and navigation such as arrows, tab, enter, escape, etc.
	/// </summary>
	internal class GridKbdHandler : IDisposable
	{
		
		#region ** constants
		internal const double AUTOSEARCHDELAY_DEFAULT = 1;
		#endregion

		#region ** fields
		// state
		bool _disposed = false;

		// back references
		internal BrateTraBase _view;		// "this" reference
		internal GridModel _grid;			// model

		// property values
		internal AutoSearchEnum _autoSearch;// incremental search on/off
		internal double _autoSearchDelay = AUTOSEARCHDELAY_DEFAULT; 	// maximum time to delay between key strokes a search
        internal System.Windows.Forms.Timer _autoSearchTimer;
		internal KeyActionEnum _actionEnter;// action on [Enter] key
		internal KeyActionEnum _actionTab;	// action on [Tab] key
        internal string _searchBuffer;		// keys stored in the search buffer
		bool _sendingKeys;

        #endregion

        internal GridKbdHandler(BrateTraBase view)
		{
			_view = view;
			_grid = view.GridModel;

            _autoSearchTimer = new System.Windows.Forms.Timer();
            _autoSearchTimer.Tick += new System.EventHandler(TimerTick);
            
            _actionEnter = KeyActionEnum.MoveDown;
			_actionTab	 = KeyActionEnum.None;
			_searchBuffer = string.Empty;
			AutoSearchDelay = AUTOSEARCHDELAY_DEFAULT;

			ResetSearch();
		}
        ~GridKbdHandler()
		{
			Dispose(false);
		}
        public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
        protected virtual void Dispose(bool disposing)
		{
			// Dispose may run more than once; only the first call takes effect.
			if (_disposed)
				return;
			// The timer is a managed object, so it is only touched on explicit disposal and never
			// from the finalizer.
			if (disposing)
			{
				// dispose managed resources
				if (_autoSearchTimer != null) 
				{
					_autoSearchTimer.Dispose();
				}
			}

			_disposed = true;
		}

        #region ** properties

        internal AutoSearchEnum AutoSearch
        {
            get { return _autoSearch; }
            set
            {
                if (value != _autoSearch)
                {
                    _autoSearch = value;
                    ResetSearch();
                }
            }
		}

        internal double AutoSearchDelay
        {
            get { return _autoSearchDelay; }
            set
            {
                // Zero and negative delays throw; the timer interval is given in milliseconds, so
                // 1.5 seconds becomes 1500.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(RuntimeStrings.Errors.AutoSearchDelayMustBePositive);
                }
                _autoSearchDelay = Math.Max(0, value);
                _autoSearchTimer.Interval = (int)(_autoSearchDelay * 1000.0);
            }
        }
        #endregion

        /// <summary>
        /// True for keys that cause the control to return True from IsInputKey.
        /// </summary>
        internal bool IsInputKey(Keys keyData)
		{
			// split out modifier keys
			bool isAltPressed		= (keyData & Keys.Alt) != 0;
			bool isControlPressed	= (keyData & Keys.Control) != 0;
			bool isShiftPressed		= (keyData & Keys.Shift) != 0;
			// The modifiers are removed so each case matches the bare key.
			keyData &= ~(Keys.Alt | Keys.Control | Keys.Shift);

			// process keys
			switch (keyData)
			{
				case Keys.PageUp:	// these keys are handled
				case Keys.PageDown:	// in code, so we return true.
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
				case Keys.F2:
				case Keys.F4:
					return true;

				case Keys.Enter:
					return (_actionEnter != KeyActionEnum.None);

				case Keys.Tab:
					if (isAltPressed || isControlPressed)
						return false;
					// This must match GetTabMovementCursorType: at the edge cell Tab is not
					// claimed as an input key, so the form moves focus away from the grid.
					if (_actionTab == KeyActionEnum.MoveAcrossOut)
					{
						// ensure that we're inside the grid
						if (_view.Row < _view.Rows.Fixed || _view.Col < _view.Cols.Fixed)
							return false;
						// if at the first/last cell, return to the form
						if (isShiftPressed)
						{
							if (_view.Row == _view.Rows.GetFirst() && 
								_view.Col == _view.Cols.GetFirst())
								return false;
						}
						else
						{
							if (_view.Row == _view.Rows.GetLast() && 
								_view.Col == _view.Cols.GetLast())
								return false;
						}

					}
					return (_actionTab != KeyActionEnum.None);
			}
			return false;
		}

        internal bool OnKeyDown(KeyEventArgs e)
		{
			// The new-row handler gets the key first and can consume it before any navigation is
			// done.
			if (_grid._addNewHandler.OnKeyDown(_view, e))
				return true;
			if (!_view.HasCursor())
				return false;
			bool isShiftPressed		= (Control.ModifierKeys & Keys.Shift) != 0;
			bool isControlPressed	= (Control.ModifierKeys & Keys.Control) != 0;
			bool isAltPressed		= (Control.ModifierKeys & Keys.Alt) != 0;

			if (HandleClipboard(e.KeyCode, isControlPressed, isShiftPressed))
				return true;
			bool startedEditing;
			// When the key is recognized here, its result is whether an editor actually started,
			// not whether the key was handled.
			if (HandleStartEditing(e.KeyCode, isAltPressed, out startedEditing))
				return startedEditing;
			if (HandleAutoSearch(e.KeyCode))
				return true;
			if (HandleCancelEdit(e.KeyCode))
				return true;
			MoveCursorEnum moveCursorType = GetMovementCursorType(e.KeyCode, isControlPressed, isShiftPressed, isAltPressed);
			if (moveCursorType != MoveCursorEnum.None)
			{
				// no need to search for keys we recognize (this avoids the
				// thunking that happens if searching is off)
				ResetSearch();

				// use grid's sel mode to figure out whether to extend the selection
				bool extend = isShiftPressed && _view.SelHandler.CanExtend() && !(e.KeyCode == Keys.Tab);
				// In MultiRange mode, a plain move drops the existing ranges; Ctrl keeps them.
				if (_view.SelectionMode == SelectionModeEnum.MultiRange && !extend && !isControlPressed)
				{
					_view.SelHandler.ClearRanges();
				}

				// move selection
				_view.MoveSelection(moveCursorType, extend);
				// With PreserveEditMode and an editor that was open before the move, the editor is
				// reopened on the new cell.
				return !_view.PreserveEditMode || !_view.EditHandler._startEditAfterMovingSelection || StartEditing('\r');
			}
			HandleSearchCriterion(e.KeyCode, e.Shift);
			return false;
		}

        private bool HandleClipboard(Keys keyCode, bool controlKeyPressed, bool shiftKeyPressed)
		{
			if (_view.AutoClipboard)
			{
				if (controlKeyPressed &&
					(keyCode == Keys.C || keyCode == Keys.Insert))
				{
					_view.Copy();
					return true;
				}
				if ((controlKeyPressed && keyCode == Keys.X) ||
					(shiftKeyPressed && keyCode == Keys.Delete))
				{
					_view.Cut();
					return true;
				}
				if ((controlKeyPressed && keyCode == Keys.V) ||
					(shiftKeyPressed && keyCode == Keys.Insert))
				{
					// Paste keys are eaten even when editing is disabled, so they never fall
					// through to other handling.
					if (_view.AllowEditing)
						_view.Paste();
					return true;
				}
				// Delete clears only when the top-left cell of the selection has no checkbox. The
				// key is eaten even when nothing is cleared.
				if (!controlKeyPressed && !shiftKeyPressed && keyCode == Keys.Delete)
				{
					CellRange sel = _view.Selection;
					if (_view.AllowEditing && sel.IsValid && _view.GetCellCheck(sel.TopRow, sel.LeftCol) == CheckEnum.None)
					{
						_view.Selection.ClearDataContent();
					}
					return true;
				}
			}
			return false;
		}

        private bool HandleStartEditing(Keys keyCode, bool altKeyPressed, out bool startedEditing)
		{
			startedEditing = false;
			// start editing if F2 is pressed
			if (keyCode == Keys.F2)
			{
				startedEditing = StartEditing('\n');
				return true;
			}
			// dropdown if F4 or Alt+Down is pressed
			if ((Control.ModifierKeys == Keys.None && keyCode == Keys.F4) ||
				(altKeyPressed && keyCode == Keys.Down))
			{
				int r = _view.Row;
				int c = _view.Col;
				EditorTypeEnum etype = _view._editHandler.GetEditorType(r, c);
				if (etype == EditorTypeEnum.DropDown || etype == EditorTypeEnum.DropDownCheck ||
					etype == EditorTypeEnum.MultiColumnDropDown)
				{
					startedEditing = StartEditing('\n');
					return true;
				}
			}
			// start edit + dropdown if we got a ProcessKey message
			// (this will happen if there's an IME and a key such as '4' is pressed)
			if (keyCode == Keys.ProcessKey)
			{
				if (_view.Editor == null)
				{
					// note: if SPACE key is pressed start with Space, else start with Enter
					// so DropDownCheck editors show the dropdown button
					bool isSpacePressed = (Win32.GetKeyState((int)Keys.Space) < 0);
					StartEditing(isSpacePressed ? ' ' : '\r');
				}
				startedEditing = true;
				return true;
			}
			return false;
		}

        private bool HandleAutoSearch(Keys keyCode)
		{
			// [Down] goes to navigation only when the search finds no next match.
			if (keyCode == Keys.Down && IsSearching())
			{
				// [Down] while searching looks for the next match of the
				// current search buffer.
				if (SearchCharacter('\0'))
					return true;
			}
			return false;
		}

        private bool HandleCancelEdit(Keys keyCode)
		{
			// commit/cancel changes to current row
			if (keyCode == Keys.Escape && _view.DataSource != null && _view.Row > -1)
			{
				// Escape cancels pending changes of a bound row whose data item is an
				// IEditableObject, then repaints that row.
				IEditableObject edo = _view.Rows[_view.Row].DataSource as IEditableObject;
				if (edo != null)
				{
					edo.CancelEdit();
					_view.Invalidate(_view.Row, -1);
					return true;
				}
			}
			return false;
		}

        private MoveCursorEnum GetMovementCursorType(Keys keyCode, bool controlKeyPressed, bool shiftKeyPressed, bool altKeyPressed)
		{
			MoveCursorEnum moveCursorType = MoveCursorEnum.None;
			switch (keyCode)
			{
				case Keys.Tab:
					moveCursorType = GetTabMovementCursorType(controlKeyPressed, shiftKeyPressed, altKeyPressed);
					break;
				case Keys.Down:
					moveCursorType = controlKeyPressed ? MoveCursorEnum.LastCell : MoveCursorEnum.CellDown;
					break;
				case Keys.Next:
					moveCursorType = MoveCursorEnum.PageDown;
					break;
				case Keys.Up:
					moveCursorType = controlKeyPressed ? MoveCursorEnum.FirstCell : MoveCursorEnum.CellUp;
					break;
				case Keys.Prior:
					moveCursorType = MoveCursorEnum.PageUp;
					break;
				case Keys.Right:
					moveCursorType = _view.Rtl ? 
						(controlKeyPressed ? MoveCursorEnum.LineStart : MoveCursorEnum.CellLeft) : 
						(controlKeyPressed ? MoveCursorEnum.LineEnd : MoveCursorEnum.CellRight);
					break;
				case Keys.Left:
					moveCursorType = _view.Rtl ? 
						(controlKeyPressed ? MoveCursorEnum.LineEnd : MoveCursorEnum.CellRight) :
						(controlKeyPressed ? MoveCursorEnum.LineStart : MoveCursorEnum.CellLeft);
					break;
				case Keys.Home:
					moveCursorType = controlKeyPressed ? MoveCursorEnum.FirstCell : MoveCursorEnum.LineStart;
					break;
				case Keys.End:
					moveCursorType = controlKeyPressed ? MoveCursorEnum.LastCell : MoveCursorEnum.LineEnd; 
					break;
				case Keys.Back:
					break;
			}
			return moveCursorType;
		}

        private MoveCursorEnum GetTabMovementCursorType(bool controlKeyPressed, bool shiftKeyPressed, bool altKeyPressed)
		{
			MoveCursorEnum moveCursorType = MoveCursorEnum.None;
			KeyActionEnum action = _actionTab;
			if (action == KeyActionEnum.MoveAcrossOut)
			{
				// at the first/last cell, leave the grid; otherwise move across
				bool atEdge = shiftKeyPressed ? 
					_view.Row == _view.Rows.GetFirst() && _view.Col == _view.Cols.GetFirst() : 
					_view.Row == _view.Rows.GetLast() && _view.Col == _view.Cols.GetLast();
				// MoveAcrossOut acts like MoveAcross except at the edge cell for the direction
				// given by Shift, where it acts like None and leaves the grid.
				action = atEdge ? KeyActionEnum.None : KeyActionEnum.MoveAcross;
			}
            switch (action)
			{
				case KeyActionEnum.None:
					// When Tab is not handled here, a Tab keystroke is sent so focus moves on to
					// the next control. _sendingKeys blocks re-entry in case that Tab is routed
					// back to this grid.
					if (_view.Focused &&
						Application.MessageLoop &&				// sendkeys will fail if not called from the message loop (ie, if UICues = focused and you use shift+tab to enter the control)
						!controlKeyPressed && !altKeyPressed &&
						!_sendingKeys)
					{
						_sendingKeys = true;
						SendKeys.SendWait("{tab}");
						_sendingKeys = false;
					}
					break;
				case KeyActionEnum.MoveDown:
					moveCursorType = shiftKeyPressed ? MoveCursorEnum.CellUp : MoveCursorEnum.CellDown;
					break;
				case KeyActionEnum.MoveAcross:
					moveCursorType = shiftKeyPressed ? MoveCursorEnum.CellPrev : MoveCursorEnum.CellNext;
					break;
			}
			return moveCursorType;
		}

        private void HandleSearchCriterion(Keys keyCode, bool shiftKeyPressed)
		{
			if (keyCode == Keys.F3 && _view.SearchCriterion != null)
			{
				int startRow = _view.Row;
				int startColumn = _view.Col;
				int row = startRow;
				int column = startColumn;
				// The first step is taken before the loop so the search begins at the neighbouring
				// cell. Forward, it wraps from the last cell to the first scrollable cell;
				// backward, it wraps from the first scrollable cell to the last cell.
				if (!shiftKeyPressed)
				{
					if (column == _view.Cols.Count - 1 && row == _view.Rows.Count - 1)
					{
						row = _view.Rows.Fixed;
						column = _view.Cols.Fixed;
					}
					else if (column == _view.Cols.Count - 1)
					{
						++row;
						column = _view.Cols.Fixed;
					}
					else
					{
						++column;
					}
				}
                else
				{
					if (column == _view.Cols.Fixed && row == _view.Rows.Fixed)
					{
						row = _view.Rows.Count - 1;
						column = _view.Cols.Count - 1;
					}
					else if (column == _view.Cols.Fixed)
					{
						--row;
						column = _view.Cols.Count - 1;
					}
					else
					{
						--column;
					}
				}
				// The walk stops when it wraps back to the starting cell, so the current cell
				// itself is never tested, and a grid with no match leaves the cursor where it was.
				while (row != startRow || column != startColumn)
				{
					string display = _view.GetDataDisplay(row, column);
					if (_view.GetSearchDisplay(display, row, column).Count > 0)
					{
						_view.Row = row;
						_view.Col = column;
						_view.ShowCell(row, column);
						break;
					}
					if (!shiftKeyPressed)
					{
						if (column == _view.Cols.Count - 1 && row == _view.Rows.Count - 1)
						{
							row = _view.Rows.Fixed;
							column = _view.Cols.Fixed;
						}
						else if (column == _view.Cols.Count - 1)
						{
							++row;
							column = _view.Cols.Fixed;
						}
						else
						{
							++column;
						}
					}
					else
					{
						if (column == _view.Cols.Fixed && row == _view.Rows.Fixed)
						{
							row = _view.Rows.Count - 1;
							column = _view.Cols.Count - 1;
						}
						else if (column == _view.Cols.Fixed)
						{
							--row;
							column = _view.Cols.Count - 1;
						}
						else
						{
							--column;
						}
					}
				}
			}
		}

        internal bool OnKeyPress(KeyPressEventArgs e)
		{
			if (!_view.HasCursor())
				return false;
			if (e.KeyChar == 27) // ESC
			{
				ResetSearch(); // abort incremental search
				return true; // eat char
			} 
			if (SearchCharacter(e.KeyChar))
				return true;
			if (StartEditing(e.KeyChar))
				return true;
			if (e.KeyChar == '\r')
			{
                switch(_actionEnter)
				{
					case KeyActionEnum.MoveDown:
						_view.MoveSelection(MoveCursorEnum.CellDown, false);
						return true;
					case KeyActionEnum.MoveAcross:
					case KeyActionEnum.MoveAcrossOut:
						_view.MoveSelection(MoveCursorEnum.CellNext, false);
						return true;
				}
			}
			return false;
		}

        internal bool StartEditing(char key)
		{
			// don't start editor if we're about to start auto-search
			if (key < ' ' && key != '\r' && key != '\n')
				return false;
			// ignore ideographic space
			if (key == 0x3000)
				return false;
			Control ed = _view.Editor;
			if (ed != null)
			{
				// When an editor is already open, the key is forwarded to it as typed input. Key 0
				// only confirms that an editor exists.
				if (key != 0)
				{
					GridEditorTextBox gedt = ed as GridEditorTextBox;
					if (gedt != null) gedt.SendMessage(Win32.WM_CHAR, key);
					GridEditorComboBox cedt = ed as GridEditorComboBox;
					if (cedt != null) cedt.SendMessage(Win32.WM_CHAR, key);
					if (gedt == null && cedt == null)
					{
						// Editors that reject text assignment are left with their current text.
						try { ed.Text += key; }	// attempt to set edit starting data
						catch {}
					}
				}
			}
			else
			{
				if (!_view.AllowEditing || !_view.HasCursor())
					return false;
				Point cedt = _view.SelHandler.GetCursor();
				if (cedt.X < 0 || cedt.Y < 0)
					return false;
				// Both the column and the row must allow editing and be visible before an editor
				// opens at the cursor.
				if (!_view.Cols[cedt.X].AllowEditing || !_view.Rows[cedt.Y].AllowEditing)
					return false;
				if (!_view.Cols[cedt.X].IsVisible || !_view.Rows[cedt.Y].IsVisible)
					return false;
				ResetSearch();
				_view.StartEditing(cedt.Y, cedt.X, key, false);
			}
			return true;
		}

        internal void HandleEditorKey(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				switch (_actionEnter)
				{
					case KeyActionEnum.MoveDown:
						// Shift+Enter reverses the direction set by the Enter action.
						_view.MoveSelection(e.Shift ? MoveCursorEnum.CellUp : MoveCursorEnum.CellDown, false);
						break;
					case KeyActionEnum.MoveAcross:
					case KeyActionEnum.MoveAcrossOut:
						_view.MoveSelection(e.Shift ? MoveCursorEnum.CellPrev : MoveCursorEnum.CellNext, false);
						break;
				}
			}
			else
			{
				// Any other key from the editor goes through normal grid key handling.
				OnKeyDown(e);
			}
		}

        internal bool IsSearching()
		{
			return _searchBuffer.Length > 0;
		}

        internal bool SearchCharacter(char key)
		{
			Point cursorCell = _view.SelHandler.GetCursor();

			// no search if disabled or if keystroke is a control key
			if (_autoSearch == AutoSearchEnum.Off || (key > 0 && key < ' '))
			{
				ResetSearch();
				return false;
			}

			// if we're on a checkbox, a space starting a search is left to the checkbox
			// (if not checkbox, a space key is like any other search key)
			if (key == ' ' && !IsSearching() && _view.AllowEditing)
			{
				if (_view.EditHandler.GetEditorType(cursorCell.Y, cursorCell.X) == EditorTypeEnum.Checkbox)
					return false;
			}

			// starting a new search, reset the search state
			if (!IsSearching() && key > ' ')
			{
				ResetSearch();
			}

			// start timer that decides if we have a new search
			_autoSearchTimer.Stop();
			_autoSearchTimer.Start();

			// handle character or search for repeating characters 'aaaa'
			if (key > ' ' || (key == ' ' && _searchBuffer.Length > 0))
			{
				_searchBuffer += key;
			}

			// search on!
			int r0 = cursorCell.Y;
			// A one-character buffer starts a new search, so matching begins on the row below the
			// cursor; key 0 comes from [Down] while searching and also skips the current row to
			// reach the next match.
			if (_searchBuffer.Length == 1 || key == 0) r0++; // new search, or missed [down] key
			// FromTop restarts each typed search at the first scrollable row, but [Down] (key 0)
			// still continues from the row below the cursor.
			if (_autoSearch == AutoSearchEnum.FromTop && key != 0) r0 = _view.Rows.Fixed;
            r0 = _view.FindRow(_searchBuffer, r0, cursorCell.X, false, false, true, true);

			if (r0 >= 0)
			{
				_view.Select(r0, cursorCell.X, true);
				return true;
			}

			// A space that matches nothing is not eaten, so it can still reach the editor or a
			// checkbox.
			if (key == ' ')
				return false;

			// multiple character search failed, try searching only last typed character
			if (key > ' ' && _searchBuffer.Length > 1)
			{
				_searchBuffer = string.Empty;
				return SearchCharacter(key);
			}

			// single character search failed, reset
			ResetSearch();
            // Returning true after a failed search eats the key, so a printable key that matched
            // nothing does not go on to start the editor.
            return true;
		}

        internal void ResetSearch()
		{
			if (_autoSearchTimer.Enabled)
			{
                _autoSearchTimer.Enabled = false;
			}
			// The buffer is cleared only while a search is active, and the cursor cell is
			// repainted to drop any search highlight.
			if (IsSearching() && _view.SelHandler != null)
			{
				_searchBuffer = string.Empty;
				Point cursorCell = _view.SelHandler.GetCursor();
				_view.Invalidate(cursorCell);
			}
		}

        internal void TimerTick(Object sender, EventArgs e)
		{
			// reset search
			ResetSearch();
		}

	}
}
