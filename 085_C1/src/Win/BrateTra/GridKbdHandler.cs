namespace C1.Win.BrateTra
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using C1.Util.Localization;

	internal class GridKbdHandler
	{
		internal BrateTraBase _view;
		internal GridModel _grid;

		internal AutoSearchEnum _autoSearch;
		internal double _autoSearchDelay;
		internal System.Windows.Forms.Timer _autoSearchTimer;
		internal KeyActionEnum _actionEnter;
		internal KeyActionEnum _actionTab;
		internal string _searchBuffer;

		private bool _sendingKeys;
		internal const double AUTOSEARCHDELAY_DEFAULT = 1.0f;

		private const int WM_CHAR = 0x0102;

		// ** functions
		internal GridKbdHandler(BrateTraBase view)
		{
			// save parameters
			_view = view;
			_grid = view._grid;
			// initialize state
			_autoSearchTimer = new System.Windows.Forms.Timer();
			_autoSearchTimer.Tick += new EventHandler(TimerTick);
			_actionEnter = KeyActionEnum.MoveDown;
			_actionTab = KeyActionEnum.None;
			_searchBuffer = string.Empty;
			AutoSearchDelay = AUTOSEARCHDELAY_DEFAULT;
			ResetSearch();
		}
		internal void Dispose()
		{
			if (_autoSearchTimer != null)
				_autoSearchTimer.Dispose();
		}

		internal AutoSearchEnum AutoSearch
		{
			get { return _autoSearch; }
			set { _autoSearch = value; }
		}
		internal double AutoSearchDelay
		{
			get { return _autoSearchDelay; }
			set
			{
				if (value <= 0)
				{
					string s = C1Localizer.GetString("AutoSearchDelay must be > 0.");
					throw new ArgumentOutOfRangeException(s);
				}
				_autoSearchDelay = Math.Max(0, value);
				// Interval is in milliseconds: a delay of 1.5 seconds gives 1500. Values at or
				// below zero are rejected above, so Math.Max never changes the value.
				_autoSearchTimer.Interval = (int)(_autoSearchDelay * 1000);
			}
		}

		// return true if the handler needs a keydown event
		internal bool IsInputKey(Keys keyData)
		{
			// get state and strip it off
			bool alt = (keyData & Keys.Alt) != 0;
			bool ctrl = (keyData & Keys.Control) != 0;
			bool shift = (keyData & Keys.Shift) != 0;
			// Modifiers are stripped so the switch below matches the bare key; the flags saved
			// above still decide the Tab case.
			keyData &= ~(Keys.Alt | Keys.Control | Keys.Shift);

			// process input keys
			bool b;
			switch (keyData)
			{
				case Keys.Return:
					return _actionEnter != KeyActionEnum.None;

				case Keys.Tab:
					if (alt || ctrl) return false;
					// In MoveAcrossOut mode Tab is left to the form when the cursor is on a fixed
					// cell, or on the last cell (first cell with Shift), so focus can leave the
					// grid.
					if (_actionTab == KeyActionEnum.MoveAcrossOut)
					{
						// A cursor on a fixed row or column also gives Tab back to the form.
						if (_view.Row < _view.Rows.Fixed || _view.Col < _view.Cols.Fixed)
							return false;
						b = shift
							? _view.Row == _view.Rows.GetFirst() && _view.Col == _view.Cols.GetFirst()
							: _view.Row == _view.Rows.GetLast() && _view.Col == _view.Cols.GetLast();
						if (b) return false;
					}
					return _actionTab != KeyActionEnum.None;

				case Keys.Down:
				case Keys.Left:
				case Keys.Next:
				case Keys.Prior:
				case Keys.Right:
				case Keys.Up:
				case Keys.F2:
				case Keys.F4:
					return true;
			}
			return false;
		}
		internal bool OnKeyDown(KeyEventArgs e)
		{
			// fire event, allow customization
			if (_grid._addNewHandler.OnKeyDown(_view, e)) return true; // AddNew mode

			// handle keys
			if (!_view.HasCursor()) return false;
			bool shift = (Control.ModifierKeys & Keys.Shift) != 0;
			bool ctrl = (Control.ModifierKeys & Keys.Control) != 0;
			bool alt = (Control.ModifierKeys & Keys.Alt) != 0;

			// check for autoclipboard commands
			if (_view.AutoClipboard)
			{
				if (ctrl && (e.KeyCode == Keys.C || e.KeyCode == Keys.Insert))
				{
					// The copied text always ends with a line break; paste strips one trailing
					// "\r\n" so a copy and paste round trip gives back the same block.
					string text = _view.Clip + "\r\n";
					Clipboard.SetDataObject(text);
					return true;
				}
				if (ctrl && e.KeyCode == Keys.X || shift && e.KeyCode == Keys.Delete)
				{
					string text = _view.Clip + "\r\n";
					Clipboard.SetDataObject(text);
					// Cut clears the selection only after the clipboard has been set.
					if (_view.AllowEditing)
						_view.Selection.ClearDataContent();
					return true;
				}
				if (ctrl && e.KeyCode == Keys.V || shift && e.KeyCode == Keys.Insert)
				{
					if (_view.AllowEditing)
					{
						IDataObject data = Clipboard.GetDataObject();
						if (data.GetDataPresent(typeof(string)))
						{
							string text = (string)data.GetData(typeof(string));
							if (text.EndsWith("\r\n"))
								text = text.Substring(0, text.Length - 2);
							int row = _view.Row;
							int col = _view.Col;
							// Paste targets the range from the cursor to the grid's last row and
							// column. The size returned is how much was pasted, and the selection
							// is set to that block: a 2x3 paste at (5,1) selects (5,1)-(6,3).
							CellRange rg = _view.GetCellRange(row, col, _view.Rows.Count - 1, _view.Cols.Count - 1);
							Size sz = _view.SetClipRange(rg, text, true, false);
							_view.Select(row, col, row + sz.Height - 1, col + sz.Width - 1, false);
						}
					}
					// Paste consumes the key even when editing is off or the clipboard holds no
					// text.
					return true;
				}
				// Delete without modifiers clears the selection
				if (!ctrl && !shift && e.KeyCode == Keys.Delete)
				{
					// clear cell data
					if (_view.AllowEditing)
						_view.Selection.ClearDataContent();
					return true;
				}
			}

            //F2 keypress cause cell to go into edit mode
			if (e.KeyCode == Keys.F2) 
			{
				// '\r' opens the editor without typing a character into it.
				return StartEditing ('\r');
			}

			// F4 or Alt+Down: start editing and drop down the editor
			if ( Control.ModifierKeys == Keys.None && e.KeyCode == Keys.F4 ||
				alt && e.KeyCode == Keys.Down)
			{
				// get cell type and check for dropdown
				int r = _view.Row;
				int c = _view.Col;
				var et = _view._editHandler.GetEditorType(r, c);
				switch (et)
				{
					case EditorTypeEnum.DropDown:
					case EditorTypeEnum.DatePicker:
                        // '\n' opens the editor and drops it down. Other editor types leave F4 and
                        // Alt+Down unhandled.
                        return StartEditing('\n');
				}
				return false;
			}

			// IME key: start editing
			if (e.KeyCode == Keys.ProcessKey)
			{
				if (_view.Editor == null)
				{
					// An IME key starts editing so the IME can send its text to the editor; the
					// key counts as handled even when an editor is already open.
					StartEditing('\r');
				}
				return true;
			}

			// handling of search down
			if (e.KeyCode == Keys.Down && IsSearching())
			{
				// Down while a search is pending looks for the next row that matches the same
				// text. The cursor moves normally only when no match is found.
				if (SearchCharacter('\0'))
					return true;
			}

			// handling of cursor movement
			bool extend = shift && _view.SelHandler.CanExtend();
			MoveCursorEnum move = MoveCursorEnum.None;
			switch (e.KeyCode)
			{
				case Keys.Tab:
					// Tab never extends the selection, even with Shift held.
					extend = false;
					switch (_actionTab) {
						case KeyActionEnum.None:
							// _sendingKeys stops the tab sent here from coming back into this
							// branch. Focus and a running message loop are needed for SendWait to
							// reach the form.
							if (_view.Focused && Application.MessageLoop && !ctrl && !alt && !_sendingKeys)
							{
								// we don't handle tabs: send them up (this allows tabbing to work)
								_sendingKeys = true;
								SendKeys.SendWait(shift ? "+{tab}" : "{tab}");
								_sendingKeys = false;
							}
							break;

						case KeyActionEnum.MoveDown: 
							move = shift ? MoveCursorEnum.CellUp : MoveCursorEnum.CellDown;
							break;

						case KeyActionEnum.MoveAcross: 
							move = shift ? MoveCursorEnum.CellPrevious : MoveCursorEnum.CellNext;
							break;

						case KeyActionEnum.MoveAcrossOut:
							bool stopTabbing = shift ? _view.Row == _view.Rows.GetFirst() && _view.Col == _view.Cols.GetFirst()
								                     : _view.Row == _view.Rows.GetLast() && _view.Col == _view.Cols.GetLast();
							// Inside the grid MoveAcrossOut moves like MoveAcross; at the last
							// cell (first cell with Shift) it passes the tab on like None.
							if (!stopTabbing) goto case KeyActionEnum.MoveAcross;
							goto case KeyActionEnum.None;
					}
					break;

				case Keys.Down:  
					move = ctrl? MoveCursorEnum.DataDown : MoveCursorEnum.CellDown;
					break;

				case Keys.Next: move = MoveCursorEnum.PageDown; break;

				case Keys.Up:  
					move = ctrl? MoveCursorEnum.DataUp : MoveCursorEnum.CellUp; 
					break;

				case Keys.Prior: move = MoveCursorEnum.PageUp; break;

				case Keys.Right:move = (_view.RightToLeft == RightToLeft.Yes)? ctrl? MoveCursorEnum.DataLeft: MoveCursorEnum.CellLeft:
					                                                               ctrl? MoveCursorEnum.DataRight: MoveCursorEnum.CellRight; break;

				case Keys.Left:  move = (_view.RightToLeft == RightToLeft.Yes)? ctrl? MoveCursorEnum.DataRight: MoveCursorEnum.CellRight:
					                                                               ctrl? MoveCursorEnum.DataLeft: MoveCursorEnum.CellLeft; break;

				case Keys.Home:  move = ctrl ? MoveCursorEnum.DataUp : MoveCursorEnum.DataLeft; break;
				case Keys.End:   move = ctrl ? MoveCursorEnum.DataDown : MoveCursorEnum.DataRight; break;
				case Keys.Back: break;
			}

			// handle cursor movement (unless we're starting to edit)
			if (move != MoveCursorEnum.None)
			{
				// Any cursor move ends a pending type-ahead search.
				ResetSearch(); _view.MoveSelection(move, extend);
				return true;
			}
			return false;
		}
		internal bool OnKeyPress(KeyPressEventArgs e)
		{
			// handle keys
			if (!_view.HasCursor()) return false;

			// handle escape
			if (e.KeyChar == 27)
			{
				// Escape only clears the search buffer and takes no further action.
				ResetSearch();
				return true;
			}

			// handle autosearch
			if (SearchCharacter(e.KeyChar))
				return true;

			// can we edit?
			if (StartEditing(e.KeyChar))
				return true;

			// handle 'Enter' semantics (unless we're editing)
			if (e.KeyChar == '\r')
			{
				// Enter moves the cursor only when editing could not start, for example when
				// AllowEditing is off.
				switch (_actionEnter)
				{
					case KeyActionEnum.MoveAcross:
					case KeyActionEnum.MoveAcrossOut:
						_view.MoveSelection(MoveCursorEnum.CellNext, false);
						return true;

					case KeyActionEnum.MoveDown:
						_view.MoveSelection(MoveCursorEnum.CellDown, false);
						return true;
				}
			}

			// no more ways to deal with this character
			return false;
		}

		// start editing a cell
		internal bool StartEditing(char key)
		{
			// ignore control characters other than Enter and line feed
			if (key < ' ' && key != '\r' && key != '\n')
				return false;

			// if we're editing already, pass the key and return
			var ctl = _view.Editor;
			if (ctl != null)
			{
				// When an editor is open the key is forwarded as typed input; '\0' only confirms
				// that editing is active.
				if (key != '\0')
                {
                    var edit = ctl as GridEditorTextBox;
                    if (edit != null)
                    {
                        edit.SendMessage(WM_CHAR, (int)key);
                    }
                    var combo = ctl as GridEditorComboBox;
                    if (combo != null)
                    {
                        combo.SendMessage(WM_CHAR, key);
                    }
                    if (edit==null && combo==null) 
                        ctl.Text += key;
                }

				return true;
			}

			// can't start editing?
			if (!_view.AllowEditing || !_view.HasCursor()) return false;

            // get cursor, can't start editing in fixed or row col
		    var pt = _view.SelHandler.GetCursor();
            // A negative coordinate means there is no cursor cell.
            if (pt.X < 0 || pt.Y < 0) return false;
            if (!_view.Cols[pt.X].AllowEditing || !_view.Rows[pt.Y].AllowEditing)
                return false;

            // start caret editing
			ResetSearch();	// clear any pending search
			// Pending search is cleared before the editor opens so typed keys no longer go to
			// search.
			_view.StartEditing(pt.Y, pt.X, key, false);
			return true;
		}
		// handle keydown on embedded editor control
		internal void HandleEditorKey(KeyEventArgs e)
		{
			// the 'Enter' key requires handling by grid (in some situations)
			if (e.KeyCode == Keys.Return)
			{
				// Enter in an open editor moves the cursor here, following _actionEnter; Shift
				// reverses the direction. With None the key is dropped.
				switch (_actionEnter)
				{
					case KeyActionEnum.MoveAcross:
					case KeyActionEnum.MoveAcrossOut:
						_view.MoveSelection(e.Shift? MoveCursorEnum.CellPrevious: MoveCursorEnum.CellNext, false);
						return;
					case KeyActionEnum.MoveDown: 
						_view.MoveSelection(e.Shift ? MoveCursorEnum.CellUp : MoveCursorEnum.CellDown, false);
						return;
					default:
						return;
				}
			}
			// fire the event
			OnKeyDown(e);
		}

		// autosearch support
		internal bool IsSearching()
		{
			return _searchBuffer.Length > 0;
		}
		internal bool SearchCharacter(char key)
		{
			// get cursor (to search from where it is)
			var cursor = _view.SelHandler.GetCursor();

			// turned off?
			if (_autoSearch == AutoSearchEnum.None || key > '\0' && key < ' ')
			{ // reset all state variables except row (will search from there)
				ResetSearch();
				return false;
			}

			// we need to reset _searchBuffer at some time...
			if (!IsSearching())
			{
				// A new search begins only on a printable character; space alone does not start
				// one.
				if (key > ' ')	// only when search string is reset
					ResetSearch();
			}

			// reset timer
			_autoSearchTimer.Stop();
			// The timer restarts on each key, so the buffer clears only after AutoSearchDelay
			// seconds with no typing.
			_autoSearchTimer.Start();

			// add to string and search
			if (key == 8 && _searchBuffer.Length > 0)
				_searchBuffer = _searchBuffer.Substring(_searchBuffer.Length - 1);
			if (key >= ' ')
				_searchBuffer += key;

			// figure out where to start searching
			int start = cursor.Y;	// is there a cursor set?
			// A new search or search-next starts one row below the cursor; later characters
			// re-check the current row so the match can grow in place: "a" then "ab".
			if ((_searchBuffer.Length == 1) || (key == '\0'))
				start++;						// for down or transition to searchstate: move on
			// FromTop searches from the first non-fixed row for every new character, but
			// search-next still continues from the cursor.
			if (_autoSearch == AutoSearchEnum.FromTop && key != '\0') 
				start = _view.Rows.Fixed;		// search from the top

			// search through non-fixed cells for a match (case-insensitive)
			start = _view.FindRow(_searchBuffer, start, cursor.X, false, false, true);
			if (start < 0)
			{
				// not found
				if (key == ' ')
				{
					// A space that finds nothing returns false so it can go on to start editing.
					return false;	// space bar always adds itself to _searchBuffer
				}
				if (key > ' ' && _searchBuffer.Length > 1)
				{ // normal search gives no match: restart with only new character
					_searchBuffer = string.Empty;
					// After a miss with a longer buffer the search restarts with only the new
					// character: "ab" missing, then "b".
					return SearchCharacter(key);
				}
				// if no characters found: end search
				ResetSearch(); 
				return true;
			}		
			// found match: select matched cell
			_view.Select(start, cursor.X, true);			// select and scroll into view
			return true;
		}
		internal void ResetSearch()
		{
			// kill timer
			if (_autoSearchTimer.Enabled)
				_autoSearchTimer.Enabled = false;

			// The timer is stopped even when there is nothing to clear.
			if (!IsSearching() || _view.SelHandler == null)
			{
				return;
			}

			// reset all state variables except row (will search from there)
			_searchBuffer = string.Empty;
			// refresh cell
            var cursor = _view.SelHandler.GetCursor();
			// The cursor cell is repainted so it no longer shows search state.
			_view.Invalidate(cursor);
		}
		internal void TimerTick(object sender, EventArgs e)
		{
			ResetSearch();
		}

		// ** implementation
		private void ClipboardCopy()
		{
		}

		private void ClipboardDelete()
		{
		}

		private void ClipboardPaste()
		{
		}
	}
}
